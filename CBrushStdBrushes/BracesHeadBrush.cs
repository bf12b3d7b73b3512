/*
 * Breaks lines around braces. BracesHeadBrush runs BreakBlockBrush and then BraceHeadBrush0.
 * BraceHeadBrush0 walks each code line character by character. It splits before and after an
 * opening brace when its block does not close in the same body, and before a closing brace whose
 * opening brace was emitted on an earlier line. A stack of output positions and indents, shared
 * across lines, pairs each '}' with its '{' so the closing line takes the opening line's indent.
 */
using System;
using System.Collections.Generic;

namespace Melnovan.CBrush
{
    public class BracesHeadBrush : IBrush
    {
        private readonly IBrush breakBlockBrush = new BreakBlockBrush();
        private readonly IBrush braceHeadBrush = new BraceHeadBrush0();

        public string GetDescription()
        {
            return "「{」や「}」の前で改行します。「{」の次でも改行します。\r\n"
            + "ただし、「{ }」が1行内に収まっていて、かつ、「;」を含まないような場合には、改行しません。";
        }

        public List<Line> Exec(List<Line> lines, Environment env)
        {
            lines = this.breakBlockBrush.Exec(lines, env);
            lines = this.braceHeadBrush.Exec(lines, env);
            return lines;
        }
    }

    class BraceHeadBrush0 : BaseBrush
    {
        private int indent;
        private List<Position> stack;

        public override string GetDescription()
        {
            return "「{」や「}」の前で改行します。「{」の次でも改行します。\r\n"
            + "ただし、「{ }」が1行内に収まっている場合には、改行しません。";
        }

        protected override List<Line> PreProcess(List<Line> lines)
        {
            // Defaults to 4 and is at least 1; it is the extra indent given to text that follows a
            // split-off '{'.
            this.indent = this.env.GetInt("Indent", 4);
            if (this.indent < 1)
            {
                this.indent = 1;
            }
            this.stack = new List<Position>();
            return lines;
        }

        protected override bool ProcessLine(Line line)
        {
            string body = line.Body;
            bool uni = false;
            int i = 0;
            while (i < body.Length)
            {
                char c = body[i];
                char d = (uni && c >= ' ') ? '\r' : c;
                switch (d)
                { // 分割
                    case '{':
                        // open is true when SearchRight reports no matching '}' later in this
                        // body, so a brace pair closed within one body is left intact.
                        bool open = CStyle.SearchRight(body, i, '{', '}') < 0;
                        if (open && i > 0)
                        { // 先頭が「{」でない場合には手前で改行
                            string left = body.Substring(0, i);
                            string right = body.Substring(i);
                            // The text before the brace keeps the line's comment; the brace part
                            // continues without one.
                            this.lines.Add(new Line(line.Indent, left,
                                line.Comment, line.CommentPos));
                            line = new Line(line.Indent, right);
                            body = right;
                            i = 0;
                        }
                        // Records the output index this '{' line will get. A later '}' is split
                        // and re-indented only if that index has already been emitted.
                        Position pos = new Position(this.lines.Count, line.Indent);
                        this.stack.Insert(0, pos);
                        i++;
                        if (open && i < body.Length)
                        { // 末尾が「{」でない場合には奥で改行
                            string left = body.Substring(0, i);
                            string right = body.Substring(i).TrimStart(' ', '\n');
                            this.lines.Add(new Line(line.Indent, left));
                            // Text after the '{' moves to a new line one indent step deeper and
                            // takes over the comment.
                            line = new Line(line.Indent + this.indent, right,
                                line.Comment, line.CommentPos);
                            body = right;
                            i = 0;
                        }
                        break;
                    case '}':
                        int indent = -1;
                        if (this.stack.Count > 0)
                        {
                            pos = this.stack[0];
                            this.stack.RemoveAt(0);
                            // Equal means the '{' is still on the line being built, as in "{ a;
                            // }", so indent stays -1 and nothing changes.
                            if (pos.Line < this.lines.Count)
                            { // 一致
                                indent = pos.Indent;
                            }
                        }
                        // An unmatched '}' (empty stack) also keeps indent -1 and is neither split
                        // nor re-indented.
                        if (indent >= 0 && i > 0)
                        { // 判定可で先頭が「}」でない場合には手前で改行
                            string left = body.Substring(0, i);
                            string right = body.Substring(i);
                            this.lines.Add(new Line(line.Indent, left));
                            // The '}' part takes the indent recorded for its '{' and keeps the
                            // comment; the text before it is emitted without one.
                            line = new Line(indent, right, line.Comment, line.CommentPos);
                            body = right;
                            i = 0;
                        }
                        if (indent >= 0 && line.Indent != indent)
                        { // 判定可で合っていない場合には修正
                            line = new Line(indent, body, line.Comment, line.CommentPos);
                        }
                        i++;
                        break;
                    case CStyle.ignoreToken:
                        uni = true;
                        i++;
                        break;
                    case CStyle.viewToken:
                        uni = false;
                        i++;
                        break;
                    default:
                        i++;
                        break;
                }
            }
            // Whatever remains after the last split is appended; returning true stops BaseBrush
            // from also copying the original.
            this.lines.Add(line);
            return true;
        }

        class Position
        {
            public readonly int Line;
            public readonly int Indent;

            public Position(int line, int indent)
            {
                this.Line = line;
                this.Indent = indent;
            }
        }
    }
}
