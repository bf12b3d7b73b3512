/*
 * Lines up trailing comments (those whose CommentPos lies right of Indent) into shared columns.
 * Exec first runs MoveCommentBrush1, which pulls overlong comments back and splits lines. Scan
 * then builds a tree of brace blocks that contain trailing comments. Check walks that tree,
 * splitting it into sections at empty lines and child blocks. For each section, Analyze proposes
 * one column and reports whether it fits, and Align rewrites the comment positions. Every step
 * reads and replaces entries in the shared lines field, so Scan and Check rely on Exec having set
 * it and the stack first.
 */
using System;
using System.Collections.Generic;

namespace Melnovan.CBrush
{
    public class AlignCommentBrush : IBrush
    {
        /// <summary>
        /// Runs before the block scan, so comments that overflowed the width are already pulled
        /// back when Analyze averages their positions.
        /// </summary>
        private readonly IBrush moveCommentBrush = new MoveCommentBrush1();
        private int width;
        /// <summary>
        /// Open blocks with the innermost at index 0; the bottom entry is the whole-file block.
        /// </summary>
        private List<Block> stack;
		protected List<Line> lines;

        public string GetDescription()
        {
            return "右付の行コメントの位置をできるだけ揃えます。";
        }

        public List<Line> Exec(List<Line> lines, Environment env)
        {
            // Same setting and 10-column minimum as MoveCommentBrush1, so both brushes work to one
            // right margin.
            this.width = env.GetInt("Width", 80);
            if (this.width < 10)
            {
                this.width = 10;
            }
            this.lines = this.moveCommentBrush.Exec(lines, env);
            this.stack = new List<Block>();
            Block top = new Block(0);
            this.stack.Insert(0, top);
            for (int l = 0; l < this.lines.Count; l++)
            {
                Line line = this.lines[l];
                if (line.Body != null && !line.IsPreprocess)
                {
                    this.Scan(line, l);
                }
            }
            // Any block still open besides the whole-file one means unbalanced braces, and the
            // input is rejected.
            if (this.stack.Count != 1)
            {
                throw new Exception();
            }
            top.End = this.lines.Count;
            // The whole file is never aligned as one unit (allow is false); only its sections and
            // nested blocks are.
            this.Check(top, false);
            return this.lines;
        }

        /// <summary>
        /// Counts trailing comments for the innermost block and closes blocks at each '}'. A
        /// comment is counted after the braces on its line are handled. So on a line ending with
        /// '{' it counts for the new block, and on a '}' line it counts for the enclosing one.
        /// </summary>
        private void Scan(Line line, int l)
        {
            string body = line.Body;
            bool uni = false;
            foreach (char c in body)
            {
                // After an ignore token, printable characters become '\r', so braces inside such a
                // span are not seen until a view token.
                char d = (uni && c >= ' ') ? '\r' : c;
                switch (d)
                {
                    case '{':
                        // The block's range starts on the line after '{', so the opening line
                        // stays in the parent's range.
                        Block sub = new Block(l + 1);
                        this.stack.Insert(0, sub);
                        break;
                    case '}':
                        sub = this.stack[0];
                        this.stack.RemoveAt(0);
                        // End is the '}' line and is exclusive, so that line belongs to the parent
                        // too.
                        sub.End = l;
                        // Removing the whole-file block means a '}' had no matching '{'.
                        if (this.stack.Count <= 0)
                        {
                            throw new Exception();
                        }
                        // Only blocks holding comments become children, so Check never descends
                        // into comment-free blocks. The count still flows upward, so a parent
                        // knows about nested comments.
                        if (sub.Comment > 0)
                        {
                            this.stack[0].AddChild(sub);
                        }
                        this.stack[0].Comment += sub.Comment;
                        break;
                    case CStyle.ignoreToken:
                        uni = true;
                        break;
                    case CStyle.viewToken:
                        uni = false;
                        break;
                }
            }
            if (line.Comment != null && line.Indent < line.CommentPos)
            {
                this.stack[0].Comment++;
            }
        }

        /// <summary>
        /// With allow true and a fitting column for the whole block, aligns it in one go. Otherwise
        /// it walks the block's lines, treating each child block as a single unit. Each run of
        /// lines between empty lines, together with the children inside it, goes to the section
        /// overload.
        /// </summary>
        private void Check(Block block, bool allow)
        {
            int pos;
            if (allow && this.Analyze(block.Begin, block.End, out pos))
            {
                if (pos > 0)
                {
                    this.Align(block.Begin, block.End, pos);
                }
            }
            else
            {
                List<Block> blocks = block.GetChildren();
                int i = 0;
                int lineNo = block.Begin;
                int section = 0;
                int begin = -1;
                while (lineNo < block.End)
                {
                    Line line = this.lines[lineNo];
                    if (line.IsEmpty)
                    {
                        if (begin >= 0)
                        {
                            // A blank line closes the current section; GetRange picks the children
                            // that started inside it.
                            this.Check(begin, lineNo, blocks.GetRange(section,
                                i - section));
                        }
                        begin = -1;
                        lineNo++;
                    }
                    else if (i < blocks.Count && lineNo >= blocks[i].Begin)
                    {
                        if (begin < 0)
                        {
                            begin = lineNo;
                            section = i;
                        }
                        // Jumps to the child's End, its '}' line, leaving the child's inner lines
                        // to the recursive call.
                        lineNo = blocks[i].End;
                        i++;
                    }
                    else
                    {
                        if (begin < 0)
                        {
                            begin = lineNo;
                            section = i;
                        }
                        lineNo++;
                    }
                }
                if (begin >= 0)
                {
                    this.Check(begin, lineNo,
                        blocks.GetRange(section, i - section));
                }
            }
        }

        /// <summary>
        /// If one column fits the whole section, or the section holds no child blocks, it is
        /// aligned as a whole. With no children, the clamped column from a failed Analyze is still
        /// applied. Otherwise the stretches before, between and after the children are aligned
        /// separately. Each child is checked recursively, and whole-block alignment is allowed only
        /// for children of at most 100 lines.
        /// </summary>
        private void Check(int begin, int end, List<Block> blocks)
        {
            int pos;
            if (this.Analyze(begin, end, out pos) || blocks.Count <= 0)
            {
                if (pos > 0)
                {
                    this.Align(begin, end, pos);
                }
            }
            else
            {
                foreach (Block block in blocks)
                {
                    this.Analyze(begin, block.Begin, out pos);
                    if (pos > 0)
                    {
                        this.Align(begin, block.Begin, pos);
                    }
                    this.Check(block, block.Size <= 100);
                    begin = block.End;
                }
                this.Analyze(begin, end, out pos);
                if (pos > 0)
                {
                    this.Align(begin, end, pos);
                }
            }
        }

        /// <summary>
        /// Proposes a column for the trailing comments in lines [begin, end) and returns whether it
        /// clears every commented body. Example: bodies ending at columns 20 and 30 with comments
        /// at 40 and 35 give sum 75 and pos (75 + 1) / 2 = 38, which is above offset 30. With Width
        /// 80 and a widest comment of 14, the cap 80 - 16 = 64 is not hit, so it returns true with
        /// 38.
        /// </summary>
        private bool Analyze(int begin, int end, out int pos)
        {
            int commentCount = 0;
            int commentWidth = 0;
            for (int i = begin; i < end; i++)
            {
                Line line = this.lines[i];
                if (line.Comment != null && line.Indent < line.CommentPos)
                {
                    // Two columns are reserved beyond the text's width, the same size
                    // MoveCommentBrush1 uses.
                    int w = CharWidth.Get(line.Comment) + 2;
                    if (commentWidth < w)
                    {
                        commentWidth = w;
                    }
                    commentCount++;
                }
            }
            if (commentCount <= 0)
            {
                pos = 0;
                // No trailing comments means nothing to align; this counts as success with pos 0,
                // so callers skip Align.
                return true;
            }
            int sum = 0;
            int maxWidth = 0;
            int offset = 0;
            for (int i = begin; i < end; i++)
            {
                Line line = this.lines[i];
                int width = line.Indent;
                if (line.Body != null)
                {
                    // CharWidth counts only the last physical line of a wrapped body.
                    width += CharWidth.Get(line.Body);
                }
                if (maxWidth < width)
                {
                    maxWidth = width;
                }
                if (line.Comment != null && line.Indent < line.CommentPos)
                { // 行末コメント
                    if (offset < width)
                    {
                        offset = width;
                    }

                    // Each comment contributes its current column, but never less than one past
                    // the end of its body.
                    width++;
                    if (width < line.CommentPos)
                    {
                        width = line.CommentPos;
                    }
                    sum += width;
                }
            }
            // Rounded mean of those columns.
            pos = (sum + commentCount / 2) / commentCount;
            if (pos <= offset)
            {
                pos = offset + 1;
            }
            // Keeps the widest comment inside the configured width; if that pushes the column onto
            // a body, the result is false.
            if (pos > this.width - commentWidth)
            {
                pos = this.width - commentWidth;
            }
            if (pos <= offset)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Moves every trailing comment in [begin, end) to pos, but never to or left of its own
        /// indent. Lines already at that position keep their existing Line object.
        /// </summary>
        private void Align(int begin, int end, int pos)
        {
            for (int p = begin; p < end; p++)
            {
                Line line = this.lines[p];
                if (line.Comment != null && line.Indent < line.CommentPos)
                {
                    int pos1 = pos;
                    if (pos1 <= line.Indent)
                    {
                        pos1 = line.Indent + 1;
                    }
                    if (line.CommentPos != pos1)
                    {
                        this.lines[p] = new Line(line.Indent, line.Body,
                            line.Comment, pos1);
                    }
                }
            }
        }

        /// <summary>
        /// A brace block: Begin is the first line after '{', End is the '}' line (exclusive), and
        /// Comment is the number of trailing comments inside it, nested blocks included.
        /// </summary>
        class Block
        {
            public readonly int Begin;
            public int End;
            public int Comment;
            private List<Block> children;

            public Block(int begin)
            {
                this.Begin = begin;
            }

            public int Size
            {
                get
                {
                    return this.End - this.Begin;
                }
            }

            public void AddChild(Block child)
            {
                if (this.children == null)
                {
                    this.children = new List<Block>();
                }
                this.children.Add(child);
            }

            public List<Block> GetChildren()
            {
                // Returns a fresh empty list when there are no children, so callers can use
                // GetRange and Count without a null check.
                if (this.children == null)
                {
                    return new List<Block>();
                }
                else
                {
                    return this.children;
                }
            }
        }
    }
}
