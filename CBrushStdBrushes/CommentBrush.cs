/*
 * Text rewriters that each work on one part of a line. CommentBrush and its subclass ZenkakuBrush
 * pass each line's comment through Convert. ReturnValueBrush and AndOrBrush derive from
 * SimpleBrush and rewrite code bodies. A line is replaced only when the converted text differs,
 * and its indent and comment position are kept.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Melnovan.CBrush
{
    public class CommentBrush : IBrush
    {
        protected Environment env;

        public virtual string GetDescription()
        {
            return null;
        }

        public List<Line> Exec(List<Line> lines, Environment env)
        {
            this.env = env;
            for (int i = 0; i < lines.Count; i++)
            {
                Line line = lines[i];
                if (line.Comment != null)
                {
                    string comment = this.Convert(line.Comment);
                    if (line.Comment != comment)
                    {
                        lines[i] = new Line(line.Indent, line.Body, comment,
                            line.CommentPos);
                    }
                }
            }
            return lines;
        }

        /// <summary>
        /// Identity by default, so the base brush changes nothing.
        /// </summary>
        protected virtual string Convert(string comment)
        {
            return comment;
        }
    }

    public class ZenkakuBrush : CommentBrush
    {
        public override string GetDescription()
        {
            return "行コメントの中の英数字の全角を半角に変えます。";
        }

        /// <summary>
        /// Turns fullwidth characters from U+FF01 through U+FF5D into their ASCII counterparts by
        /// subtracting 0xFEE0. Each conversion makes the text one column narrower, so diff counts
        /// them and the next run of spaces is widened by that amount to keep later text in its
        /// column. For example, "ＡＢ c" becomes "AB", then 1 + 2 = 3 spaces, then "c". Spaces at the
        /// very end are dropped, and narrowing after the last space is not compensated.
        /// </summary>
        protected override string Convert(string comment)
        {
            StringBuilder newComment = new StringBuilder();
            int space = 0;
            int diff = 0;
            foreach (char c in comment)
            {
                if (c == ' ')
                {
                    space++;
                }
                else
                {
                    if (space > 0)
                    {
                        space += diff;
                        diff = 0;
                        newComment.Append(' ', space);
                        space = 0;
                    }
                    char d = c;
                    if (0xff01 <= d && d < 0xff5e)
                    { // 記号・英数字
                        d = (char)(d - 0xff01 + 0x21);
                        diff++;
                    }
                    newComment.Append(d);
                }
            }
            return newComment.ToString();
        }
    }

    public class ReturnValueBrush : SimpleBrush
    {
        public override string GetDescription()
        {
            return "「return ( );」の括弧を除きます。";
        }

        /// <summary>
        /// Drops the parentheses around a returned expression, but only when the statement is
        /// return, optional spaces, a bracketed expression, then optional spaces before ';'. The
        /// substring arithmetic takes SearchRight's result as the index just past the matching ')'.
        /// For "return (a + b);" the '(' is at 7 and the result is 14, so middle is the 5
        /// characters "a + b" and the output is "return a + b;". Any other shape returns null,
        /// leaving the line as it was.
        /// </summary>
        protected override string Convert(string body)
        {
            int begin;
            int end;
            if (!CStyle.SearchWord(body, "return", out begin, out end))
            {
                return null;
            }
            int pos = end;
            string left = body.Substring(0, pos);
            pos = CStyle.SkipSpace(body, pos);
            if (pos >= body.Length || body[pos] != '(')
            {
                return null;
            }
            int end0 = pos;
            pos = CStyle.SearchRight(body, pos, '(', ')');
            if (pos < 0)
            {
                return null;
            }
            string middle = body.Substring(end0 + 1, pos - end0 - 2).Trim(' ', '\n');
            string right = body.Substring(pos);
            pos = CStyle.SkipSpace(body, pos);
            if (pos >= body.Length || body[pos] != ';')
            {
                return null;
            }
            // right starts just after the ')', so any spaces before ';' are kept.
            return left + " " + middle + right;
        }
    }

    public class AndOrBrush : SimpleBrush
    {
        public override string GetDescription()
        {
            return "「&&」と「||」の左右に空白を入れます。";
        }

        /// <summary>
        /// Ensures a space on each side of "&amp;&amp;" and "||". last is '\n' at the start of a
        /// physical line, where no space is added before an operator. It is '\0' just after an
        /// operator, so the next visible character gets a space if none was pending. Spaces before
        /// a line break or at the end are dropped. Example: "a&amp;&amp;b" becomes "a &amp;&amp;
        /// b".
        /// </summary>
        protected override string Convert(string body)
        {
            StringBuilder newBody = new StringBuilder();
            int space = 0;
            char last = '\n';
            bool uni = false;
            for (int i = 0; i < body.Length; i++)
            {
                char c = body[i];
                char d = (uni && c >= ' ') ? '\r' : c;
                switch (d)
                {
                    case ' ':
                        space++;
                        break;
                    case '\n':
                        space = 0;
                        newBody.Append(d);
                        last = d;
                        break;
                    case '&':
                    case '|':
                        // A single '&' or '|' is copied as is, but still gets a space if it
                        // directly follows an operator pair.
                        if (i + 1 < body.Length && body[i + 1] == d)
                        {
                            i++;
                            if (space > 0)
                            {
                                newBody.Append(' ', space);
                                space = 0;
                            }
                            else if (last != '\n')
                            {
                                newBody.Append(' ');
                            }
                            newBody.Append(d, 2);
                            last = '\0';
                        }
                        else
                        {
                            if (space > 0)
                            {
                                newBody.Append(' ', space);
                                space = 0;
                            }
                            else if (last == '\0')
                            {
                                newBody.Append(' ');
                            }
                            newBody.Append(d);
                            last = d;
                        }
                        break;
                    default:
                        if (space > 0)
                        {
                            newBody.Append(' ', space);
                            space = 0;
                        }
                        else if (last == '\0')
                        {
                            newBody.Append(' ');
                        }
                        newBody.Append(c);
                        switch (d)
                        { // 多バイト処理
                            case CStyle.ignoreToken:
                                uni = true;
                                break;
                            case CStyle.viewToken:
                                uni = false;
                                break;
                        }
                        last = d;
                        break;
                }
            }
            return newBody.ToString();
        }
    }
}
