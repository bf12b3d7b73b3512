/*
 * Splits a labelled line after its label's colon so that the following statement starts on its own
 * line. This repeats while the remaining text still counts as labelled, as in "case 1: case 2:
 * x;".
 */
using System;

namespace Melnovan.CBrush
{
    public class LabelBrush : BaseBrush
    {
        public override string GetDescription()
        {
            return "「case x:」などの「:」の次で改行します。";
        }

        protected override bool ProcessLine(Line line)
        {
            while (line.IsLabeled)
            {
                string body = line.Body;
                int sep = SearchColon(body);
                if (sep < 0)
                {
                    break;
                }
                string left = body.Substring(0, sep);
                string right = body.Substring(sep).TrimStart(' ', '\n');
                // A colon at the very end leaves the line whole.
                if (right.Length <= 0)
                {
                    break;
                }
                this.lines.Add(new Line(line.Indent, left));
                // The comment stays with the last piece; the label parts are emitted without one.
                line = new Line(line.Indent, right, line.Comment, line.CommentPos);
            }
            this.lines.Add(line);
            return true;
        }

        /// <summary>
        /// Returns the index just past the first single ':', skipping "::" pairs and characters
        /// after an ignore token, or -1 when there is none.
        /// </summary>
        private static int SearchColon(string body)
        {
            bool uni = false;
            for (int i = 0; i < body.Length; i++)
            {
                char c = body[i];
                char d = (uni && c >= ' ') ? '\r' : c;
                switch (d)
                {
                    case ':':
                        i++;
                        if (i < body.Length && body[i] == ':')
                        { // ::
                            break;
                        }
                        return i;
                    case CStyle.ignoreToken:
                        uni = true;
                        break;
                    case CStyle.viewToken:
                        uni = false;
                        break;
                }
            }
            return -1;
        }
    }
}
