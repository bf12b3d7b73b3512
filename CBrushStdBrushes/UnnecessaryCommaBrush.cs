/*
 * Removes a comma whose next visible character is '}', even when the brace is on a later line.
 * Exec walks the lines from last to first, and Convert walks each body from right to left. The
 * field prev therefore holds the nearest non-space character already seen to the right. Spaces,
 * line breaks and comment-only lines leave it unchanged, and a preprocessor line resets it.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Melnovan.CBrush
{
    public class UnnecessaryCommaBrush : IBrush
    {
        private char prev;

        public string GetDescription()
        {
            return "「}」の前の「,」を除きます。";
        }

        public List<Line> Exec(List<Line> lines, Environment env)
        {
            this.prev = '\0';
            for (int i = lines.Count - 1; i >= 0; i--)
            {
                Line line = lines[i];
                if (line.Body != null)
                {
                    if (line.IsPreprocess)
                    {
                        this.prev = '\0';
                    }
                    else
                    {
                        string body = this.Convert(line.Body);
                        if (line.Body != body)
                        {
                            lines[i] = new Line(line.Indent, body, line.Comment, line.CommentPos);
                        }
                    }
                }
            }
            return lines;
        }

        private string Convert(string body)
        {
            StringBuilder newBody = new StringBuilder();
            char newLast = '\n';
            int newSpace = 0;
            bool inner = false;
            // Scanning backwards meets the view token first, so it opens the hidden span and the
            // ignore token closes it.
            for (int i = body.Length - 1; i >= 0; i--)
            {
                char c = body[i];
                char d = (inner && c >= ' ') ? '\r' : c;
                bool add;
                switch (d)
                {
                    case ' ':
                        newSpace++;
                        add = false;
                        break;
                    case '\n':
                        add = true;
                        break;
                    case ',':
                        // Example: "{1, 2, }" yields "{1, 2 }", with the dropped comma's pending
                        // space kept before the '}'.
                        if (this.prev == '}')
                        {
                            add = false;
                        }
                        else
                        {
                            add = true;
                            this.prev = d;
                        }
                        break;
                    default:
                        add = true;
                        this.prev = d;
                        switch (d)
                        {
                            case CStyle.viewToken:
                                inner = true;
                                break;
                            case CStyle.ignoreToken:
                                inner = false;
                                break;
                        }
                        break;
                }
                if (add)
                {
                    // Spaces with a line break or the end of the body on their right are dropped.
                    if (newSpace > 0 && newLast != '\n')
                    {
                        newBody.Insert(0, new string(' ', newSpace));
                    }
                    newSpace = 0;
                    newBody.Insert(0, c);
                    newLast = d;
                }
            }
            return newBody.ToString();
        }
    }
}
