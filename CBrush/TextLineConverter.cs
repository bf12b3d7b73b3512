using System;
using System.Collections.Generic;
using System.Text;

namespace Melnovan.CBrush
{
    static class TextLineConverter
    {
        /// <summary>
        /// Idle is only an exit value; each Parse call starts in Indent unless a block comment is
        /// still open.
        /// </summary>
        private enum ParseState
        {
            Idle,
            Indent,
            SingleQuote,
            DoubleQuote,
            LineComment,
            BlockComment,
            Body,
        }

        public static List<Line> TextToLines(List<string> text)
        {
            List<Line> result = new List<Line>();
            ParseState state = ParseState.Indent;
            int blockComment = 0;
            for (int i = 0; i < text.Count; )
            {
                string raw = text[i];
                int len = raw.Length;
                i++;
                // A trailing backslash is replaced by '\n' plus the next line, as many times as
                // needed, so "#define A \" and "  1" become "#define A " + '\n' + "  1". A
                // backslash on the last line stays as it is.
                for (; len > 0 && raw[len - 1] == '\\' && i < text.Count;
                       raw = raw.Substring(0, len - 1) + '\n' + text[i], len = raw.Length, i++)
                {}
                Line line = Parse(raw, ref state, ref blockComment);
                result.Add(line);
            }
            return result;
        }

        private static Line Parse(string raw, ref ParseState state, ref int blockComment)
        {
            StringBuilder body = new StringBuilder();
            int indent;
            string result = "";
            int commentPos = -1;

            if (state == ParseState.BlockComment)
            {
                indent = blockComment;
                body.Append('\u000F');
            }
            else
            {
                indent = 10000;
                state = ParseState.Indent;
            }

            // x is the display column: ordinary characters advance it by CharWidth.Get, and it
            // drives tab stops, indent and the comment position.
            int x = 0;

            // 行分類
            for (int i = 0; i < raw.Length; )
            {
                char c = raw[i];
                if (c < 32)
                {
                    if (c == '\t')
                    {
                        // Inside quotes a tab becomes the two-character escape \t. Elsewhere it
                        // pads to the next multiple of 4, dropping columns left of indent in the
                        // body or a block comment. In Indent state the padding is discarded later
                        // but x still counts it, so "\t  x" gets indent 6.
                        switch(state) 
                        {
                            case ParseState.SingleQuote:
                            case ParseState.DoubleQuote:
                                body.Append("\\t");
                                x += 2;
                                break;
                            case ParseState.BlockComment:
                            case ParseState.Body:
                                // 次のタブストップまで埋める
                                do
                                {
                                    if (x >= indent) body.Append(' ');
                                    x++;
                                } while(x % 4 != 0);
                                break;
                            default:
                                // 次のタブストップまで埋める
                                do
                                {
                                    body.Append(' ');
                                    x++;
                                } while(x % 4 != 0);
                                break;
                        }
                        i++;
                        continue;
                    }
                    else if (c == '\n')
                    {
                        // A newline from a joined line closes an open single quote and is then
                        // handled again as Body, since i is not advanced. In Body it flushes the
                        // trimmed text and restarts at column 0, so leading spaces left of indent
                        // on the next piece are dropped. In any other state it is skipped.
                        switch (state)
                        {
                            case ParseState.SingleQuote:
                                body.Append('\u000E');
                                state = ParseState.Body;
                                body.Append('\'');
                                break;
                            case ParseState.Body:
                                result += body.ToString().TrimEnd()+'\n';
                                body = new StringBuilder();
                                x = 0;
                                i++;
                                break;
                            default:
                                i++;
                                break;
                        }
                        continue;
                    }
                    // Other control characters become a three-digit octal escape inside quotes
                    // (code 27 gives \033, 4 columns) and are dropped elsewhere.
                    switch (state)
                    {
                        case ParseState.SingleQuote:
                        case ParseState.DoubleQuote:
                            int n = c;
                            body.Append('\\');
                            body.Append((char)((n >> 6) + '0'));
                            body.Append((char)(((n >> 3) & 7) + '0'));
                            body.Append((char)((n & 7) + '0'));
                            x += 4;
                            break;
                    }
                    i++;
                    continue;
                }

                // 余計な x++ を減らすために次の文字を参照しておく
                char next = (i + 1 < raw.Length) ? raw[i + 1] : '\0';

                switch (state)
                {
                    case ParseState.Indent:
                        if (c == ' ')
                        {
                            x++;
                            i++;
                            continue;
                        }
                        if (c == '　')
                        {
                            x += 2;
                            i++;
                            continue;
                        }
                        // The first character that is neither a space nor a full-width space (2
                        // columns) fixes indent, and it is reprocessed as Body because i is not
                        // advanced.
                        indent = x;
                        body = new StringBuilder();
                        state = ParseState.Body;
                        continue;
                    case ParseState.SingleQuote:
                    case ParseState.DoubleQuote:
                        // A closing quote ends the marked region before the quote itself is
                        // appended, so the delimiters stay outside the markers.
                        if (state == ParseState.DoubleQuote && c == '"' ||
                            state == ParseState.SingleQuote && c == '\'')
                        {
                            body.Append('\u000E');
                            state = ParseState.Body;
                            body.Append(c);
                            x++;
                            i++;
                            continue;
                        }
                        if (c == '\\')
                        {
                            // A backslash followed by printable ASCII is copied as a pair, so an
                            // escaped quote does not end the literal.
                            if (' ' <= next && next < 127)
                            {
                                body.Append('\\');
                                body.Append(next);
                                x += 2;
                                i += 2;
                                continue;
                            }
                        }
                        body.Append(c);
                        x += CharWidth.Get(c);
                        i++;
                        continue;
                    case ParseState.BlockComment:
                        if (c == ' ')
                        {
                            if (x >= indent) body.Append(' ');
                            x++;
                            i++;
                            continue;
                        }
                        if (c == '　')
                        {
                            for (int j = 0; j < 2; j++)
                            {
                                if (x >= indent) body.Append(' ');
                                x++;
                            }
                            i++;
                            continue;
                        }
                        if (c == '*' && next == '/')
                        {
                            // 字下げの変更
                            if (x < indent) indent = x;
                            body.Append('\u000E');
                            state = ParseState.Body;
                            body.Append("*/");
                            x += 2;
                            i += 2;
                            continue;
                        }
                        // 字下げの変更
                        if (x < indent) indent = x;

                        body.Append(c);
                        x += CharWidth.Get(c);
                        i++;
                        continue;
                    case ParseState.Body:
                        if (c == ' ')
                        {
                            if (x >= indent) body.Append(' ');
                            x++;
                            i++;
                            continue;
                        }
                        if (c == '　')
                        {
                            for (int j = 0; j < 2; j++)
                            {
                                if (x >= indent) body.Append(' ');
                                x++;
                            }
                            i++;
                            continue;
                        }
                        if (c == '/' && next == '/')
                        {
                            // The code before // is trimmed into result and commentPos records the
                            // column of //; the rest of the line becomes the comment, without the
                            // slashes.
                            result += body.ToString().TrimEnd();
                            commentPos = x;
                            x += 2;
                            i += 2;
                            state = ParseState.LineComment;
                            body = new StringBuilder();
                            continue;
                        }
                        if (c == '/' && next == '*')
                        {
                            blockComment = x;
                            body.Append("/*");
                            x += 2;
                            i += 2;
                            state = ParseState.BlockComment;
                            body.Append('\u000F');
                            continue;
                        }
                        if (c == '"' || c == '\'')
                        {
                            body.Append(c);
                            x++;
                            i++;
                            state = c == '"' ? ParseState.DoubleQuote : ParseState.SingleQuote;
                            body.Append('\u000F');
                            continue;
                        }
                        body.Append(c);
                        x += CharWidth.Get(c);
                        i++;
                        continue;
                    case ParseState.LineComment:
                        // Full-width spaces in a comment become two ordinary spaces; everything
                        // else is kept as is.
                        if (c == '　')
                        {
                            body.Append("  ");
                            x += 2;
                            i++;
                        }
                        else
                        {
                            body.Append(c);
                            x += CharWidth.Get(c);
                            i++;
                        }
                        continue;
                }
            }
            string comment = null;
            // An unterminated literal is closed with the marker and its matching quote. An open
            // block comment only closes its marker and keeps its state, so the next line reopens
            // it. Every other state ends as Idle.
            switch (state)
            {
                case ParseState.Indent:
                    state = ParseState.Idle;
                    break;
                case ParseState.SingleQuote:
                case ParseState.DoubleQuote:
                    body.Append('\u000E');
                    body.Append(state == ParseState.DoubleQuote ? '"' : '\'');
                    result += body.ToString();
                    state = ParseState.Idle;
                    break;
                case ParseState.BlockComment:
                    body.Append('\u000E');
                    result += body.ToString();
                    break;
                case ParseState.Body:
                    result += body.ToString();
                    state = ParseState.Idle;
                    break;
                case ParseState.LineComment:
                    comment = body.ToString();
                    state = ParseState.Idle;
                    break;
            }
            return new Line(indent, result, comment, commentPos);
        }

        public static List<string> LinesToText(List<Line> lines)
        {
            List<string> result = new List<string>();
            foreach (Line line in lines)
            {
                // Empty lines come out as "" with no indentation.
                if (line.IsEmpty)
                {
                    result.Add("");
                    continue;
                }
                Convert(result, line);
            }
            return result;
        }

        private static void Convert(List<string> text, Line line)
        {
            StringBuilder result = new StringBuilder();
            int x = 0;
            if (line.Body != null)
            {
                // Control characters, the markers included, are skipped. Each '\n' ends an output
                // line and starts the next at the same indent, with " \" appended first when
                // IsPreprocess is set.
                result.Append(' ', line.Indent);
                x = line.Indent;

                for (int i = 0; i < line.Body.Length; i++)
                {
                    char c = line.Body[i];
                    if (c < 32)
                    {
                        if (c == '\n')
                        {
                            if (line.IsPreprocess)
                            {
                                result.Append(" \\");
                            }
                            text.Add(result.ToString());
                            result = new StringBuilder();
                            result.Append(' ', line.Indent);
                            x = line.Indent;
                        }
                        continue;
                    }
                    result.Append(c);
                    x += CharWidth.Get(c);
                }
                // A body ending at column 12 with a comment at 20 gets one separator space (x 13),
                // then 7 more put // at column 20. If the body already reaches past CommentPos,
                // only the single space separates them.
                if (line.Comment != null)
                {
                    result.Append(' ');
                    x++;
                }
            }
            if (line.Comment != null)
            {
                if (line.CommentPos > x)
                {
                    result.Append(' ', line.CommentPos - x);
                }
                result.Append("//");
                result.Append(line.Comment);
            }
            text.Add(result.ToString());
        }
    }
}
