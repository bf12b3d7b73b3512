/*
 * SimpleBrush lets subclasses rewrite a code body as a string. CommaBrush normalises spacing
 * around a separator, and SemiColonBrush reuses it for ';'. CharWidth gives the display width the
 * brushes use for their column arithmetic.
 */
using System;
using System.Text;

namespace Melnovan.CBrush
{
    public class SimpleBrush : BaseBrush
    {
        /// <summary>
        /// A null or unchanged result from Convert returns false, so BaseBrush copies the original
        /// line.
        /// </summary>
        protected override bool ProcessLine(Line line)
        {
            string body = this.Convert(line.Body);
            if (body == null)
            {
                return false;
            }
            if (line.Body == body)
            {
                return false;
            }
            this.lines.Add(new Line(line.Indent, body,
                line.Comment, line.CommentPos));
            return true;
        }

        protected virtual string Convert(string body)
        {
            return body;
        }
    }

    public class CommaBrush : SimpleBrush
    {
        protected char comma = ',';

        public override string GetDescription()
        {
            string c = "「" + this.comma + "」";
            return c + "の右に空白を入れます。\r\n"
            + c + "の左から空白を除きます。\r\n"
            + "ただし、左括弧の右の場合には、空白を残します。\r\n"
            + "また、" + c + "が連続している場合にも、空白を残します。";
        }

        /// <summary>
        /// Moves spaces from before the separator to after it, and adds one space after when there
        /// is none: "a ,b" and "a,b" both become "a, b". Spaces before a separator at the start of
        /// a physical line stay in front of it. After another separator or an opening bracket, one
        /// space is placed before it. Spaces before a line break or at the end are dropped.
        /// </summary>
        protected override string Convert(string body)
        {
            StringBuilder newBody = new StringBuilder();

            bool uni = false;
            int space = 0;
            char last = '\n';
            foreach (char c in body)
            {
                char d = (uni && c >= ' ') ? '\r' : c;
                if (d == ' ')
                {
                    space++;
                }
                else if (d == '\n')
                {
                    space = 0;
                    newBody.Append(d);
                    last = d;
                }
                else if (d == this.comma)
                {
                    if (last == '\n')
                    {
                        if (space > 0)
                        {
                            newBody.Append(' ', space);
                            space = 0;
                        }
                    }
                    else if (last == this.comma
                        || "([{".IndexOf(last) >= 0)
                    {
                        // One pending space, if any, is used up here; the rest stay pending and
                        // land after the separator, so "f(  ,x)" becomes "f( , x)".
                        newBody.Append(' ');
                        if (space > 0)
                        {
                            space--;
                        }
                    }
                    newBody.Append(d);
                    last = d;
                }
                else
                {
                    if (space > 0)
                    {
                        newBody.Append(' ', space);
                        space = 0;
                    }
                    else if (last == this.comma)
                    {
                        newBody.Append(' ');
                    }
                    newBody.Append(c);
                    last = d;
                    switch (d)
                    { // 多バイト処理
                        case CStyle.ignoreToken:
                            uni = true;
                            break;
                        case CStyle.viewToken:
                            uni = false;
                            break;
                    }
                }
            }
            return newBody.ToString();
        }
    }

    public class SemiColonBrush : CommaBrush
    {
        public SemiColonBrush()
        {
            // Inherits every spacing rule, so "for (i = 0;i < n;i++)" gains a space after each
            // ';'.
            this.comma = ';';
        }
    }

    class CharWidth
    {
        /// <summary>
        /// Width of the last physical line only, counted from the end back to the last '\n': "ab",
        /// a line break and "cd" measure 2.
        /// </summary>
        public static int Get(string s)
        {
            int size = 0;
            for (int i = s.Length - 1; i >= 0; i--)
            {
                char c = s[i];
                if (c == '\n')
                {
                    break;
                }
                else
                {
                    size += Get(c);
                }
            }
            return size;
        }

        public static int Get(char c)
        {
            if (c < ' ')
            { // 制御文字
                return 0;
            }
            else if (c < 128)
            { // 半角
                return 1;
            }
            else if (c < 65377)
            { // 全角
                return 2;
            }
            else if (c < 65440)
            { // 半角 (カタカナ)
                return 1;
            }
            else if (c < 65512)
            { // 全角 (漢字)
                return 2;
            }
            else
            {
                return 1;
            }
        }
    }
}
