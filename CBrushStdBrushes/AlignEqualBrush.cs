/*
 * Lines up the '=' of consecutive simple assignment lines. Exec runs through the lines and uses
 * Check to parse each body into left side, operator and right side, plus the display column of the
 * '='. It collects runs of lines that share an indent and whose '=' columns stay within 7 of the
 * previous line's. When a run ends, Align rebuilds those bodies with padding so every operator
 * ends in the same column.
 */
using System;
using System.Collections.Generic;

namespace Melnovan.CBrush
{
    public class AlignEqualBrush : IBrush
    {
        /// <summary>
        /// Bodies whose leading word, as CStyle.GetHead returns it, is one of these are never
        /// treated as assignments.
        /// </summary>
        private static readonly string[] words = new string[]{
	    "if", "else", "return", "for", "foreach", "while", };

        public string GetDescription()
        {
            return "「=」の位置をできるだけ揃えます。";
        }

        public List<Line> Exec(List<Line> lines, Environment env)
        {
            List<Expression> list = null;
            int minPos = 0;
            int indent = 0;
            for (int line = 0; line < lines.Count; line++)
            {
                Line x = lines[line];
                Expression e = null;
                if (x.Body != null && !x.IsPreprocess)
                {
                    e = Check(x.Body);
                }
                // A run closes on any line that is not an assignment, changes indent, or moves the
                // '=' by 8 or more columns from the previous line. minPos holds the previous
                // line's column, not the smallest, so a run can drift gradually.
                if (list != null && (x.Indent != indent || e == null
                        || e.Pos <= minPos - 8 || e.Pos >= minPos + 8))
                {
                    // Runs are contiguous and end just before this line, so the first one sits at
                    // line - list.Count.
                    Align(lines, line - list.Count, list);
                    list = null;
                }
                if (e != null)
                {
                    if (list == null)
                    {
                        list = new List<Expression>();
                        indent = x.Indent;
                    }
                    list.Add(e);
                    minPos = e.Pos;
                }
            }
            if (list != null)
            {
                Align(lines, lines.Count - list.Count, list);
            }
            return lines;
        }

        /// <summary>
        /// Returns null unless the body is one physical line with a top-level '=' that has a space
        /// on each side, optionally preceded by one compound operator character. Pos is the 1-based
        /// display column of that '='. For "x += 1" it counts x, the space and '+' as one each,
        /// then one for '=', giving 4. Left is "x", Operator "+=" and Right "1".
        /// </summary>
        private static Expression Check(string body)
        {
            if (body.IndexOf('\n') >= 0)
            { // 折り返しがある文は対象外
                return null;
            }

            foreach (string word in words)
            {
                if (CStyle.GetHead(body) == word)
                {
                    return null;
                }
            }

            int paren = 0;
            bool uni = false;
            int pos = 0;
            for (int i = 0; i < body.Length; i++)
            {
                char c = body[i];
                char d = (uni && c >= ' ') ? '\r' : c;
                switch (d)
                {
                    // Meeting a statement end or brace before any top-level '=' rules the line
                    // out; text after that '=' is never scanned.
                    case ';':
                    case '{':
                    case '}':
                    case '\n':
                        return null;
                    case CStyle.ignoreToken:
                        uni = true;
                        break;
                    case CStyle.viewToken:
                        uni = false;
                        break;
                    case '=':
                        // The '=' counts one column even inside brackets, where it is not the
                        // assignment being looked for.
                        pos++;
                        if (paren > 0)
                        { // 括弧の内部
                            break;
                        }
                        int cur = i;
                        i++;
                        // This rejects "==", and the space check below rejects "<=", ">=" and
                        // "!=".
                        if (i >= body.Length || body[i] != ' ')
                        {
                            return null;
                        }
                        if (cur <= 0)
                        {
                            return null;
                        }
                        c = body[cur - 1];
                        if ("+-*/%&|^".IndexOf(c) >= 0)
                        {
                            cur--;
                            if (cur <= 0)
                            {
                                return null;
                            }
                            c = body[cur - 1];
                        }
                        if (c != ' ')
                        {
                            return null;
                        }
                        string left = body.Substring(0, cur).TrimEnd(' ');
                        string op = body.Substring(cur, i - cur);
                        string right = body.Substring(i).TrimStart(' ');
                        return new Expression(left, op, pos, right);
                    case '(':
                    case '[':
                        pos++;
                        paren++;
                        break;
                    case ')':
                    case ']':
                        paren--;
                        if (paren < 0)
                        {
                            return null;
                        }
                        pos++;
                        break;
                    default:
                        // Characters hidden by the ignore token still count their real width,
                        // since c rather than d is measured.
                        pos += CharWidth.Get(c);
                        break;
                }
            }
            return null;
        }

        /// <summary>
        /// Pads each body so its operator ends at the largest Pos. Example: with "x = 1" (Pos 3)
        /// and "longer += 2" (Pos 9), the first becomes "x", then 9 - 1 - 1 = 7 spaces, then "= 1",
        /// so its '=' is in column 9 too. Runs of one line are left untouched, and rebuilt bodies
        /// get exactly one space after the operator.
        /// </summary>
        private static void Align(List<Line> lines, int begin, List<Expression> list)
        {
            if (list.Count < 2)
            {
                return;
            }
            int maxPos = 0;
            int minPos = 10000;
            foreach (Expression e in list)
            {
                if (minPos > e.Pos)
                {
                    minPos = e.Pos;
                }
                if (maxPos < e.Pos)
                {
                    maxPos = e.Pos;
                }
            }
            int line = begin;
            foreach (Expression e in list)
            {
                int space = maxPos - CharWidth.Get(e.Left)
                    - CharWidth.Get(e.Operator);
                string body = e.Left + new string(' ', space) + e.Operator + ' ' + e.Right;
                Line x = lines[line];
                if (x.Body != body)
                {
                    lines[line] = new Line(x.Indent, body,
                        x.Comment, x.CommentPos);
                }
                line++;
            }
        }

        class Expression
        {
            public readonly string Left;
            public readonly string Operator;
            public readonly int Pos;
            public readonly string Right;

            public Expression(string left, string op, int pos, string right)
            {
                this.Left = left;
                this.Operator = op;
                this.Pos = pos;
                this.Right = right;
            }
        }
    }
}
