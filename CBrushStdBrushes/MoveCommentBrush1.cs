/*
 * MoveCommentBrush1 runs LocateCommentBrush, then pulls trailing comments that would pass the
 * configured width back to the left. When even that cannot fit beside the body, the comment moves
 * onto its own line. MoveCommentBrush2 instead puts the comment of any wrapped body onto a
 * separate line below it.
 */
using System;
using System.Collections.Generic;

namespace Melnovan.CBrush
{
    public class MoveCommentBrush1 : IBrush
    {
        private readonly IBrush locateCommentBrush = new LocateCommentBrush();
        private int width;
        private List<Line> lines;

        public string GetDescription()
        {
            return "右に出すぎた行コメントを左へ移動します。\r\n"
            + "本体に当たって移動できないような場合には、改行します。";
        }

        public List<Line> Exec(List<Line> lines, Environment env)
        {
            width = env.GetInt("Width", 80);
            if (width < 10)
            {
                width = 10;
            }
            lines = locateCommentBrush.Exec(lines, env);

            this.lines = new List<Line>();
            foreach (Line line in lines)
            {
                if (line.Comment != null)
                {
                    this.ProcessLine(line);
                }
                else
                {
                    this.lines.Add(line);
                }
            }
            return this.lines;
        }

        /// <summary>
        /// size is the comment's width plus two columns. Example with Width 80: a comment 20 wide
        /// (size 22) at column 70 would end at 92, so it moves to 58. If its body ends at column
        /// 60, then 60 + 1 + 22 = 83 still overflows. The body is emitted alone, and the comment
        /// follows on a comment-only line with the same indent at column 58.
        /// </summary>
        private void ProcessLine(Line line)
        {
            int size = CharWidth.Get(line.Comment) + 2;
            int pos = line.CommentPos;
            if (pos > line.Indent && pos + size > width)
            {
                pos = width - size;
                // The comment never goes at or left of the indent, even if it then overflows.
                if (pos <= line.Indent)
                {
                    pos = line.Indent + 1;
                }
            }
            if (line.Body != null && line.Indent + CharWidth.Get(line.Body) + 1 + size > width)
            {
                this.lines.Add(new Line(line.Indent, line.Body));
                line = new Line(line.Indent, null,
                    line.Comment, pos);
            }
            if (line.CommentPos != pos)
            {
                line = new Line(line.Indent, line.Body, line.Comment, pos);
            }
            this.lines.Add(line);
        }
    }

    public class MoveCommentBrush2 : IBrush
    {
        private List<Line> lines;

        public string GetDescription()
        {
            return "折り返しがあり、かつ、コメントの付いている行について、「//」の前で改行します。";
        }

        public List<Line> Exec(List<Line> lines, Environment env)
        {
            this.lines = new List<Line>();
            foreach (Line line in lines)
            {
                if (line.Body == null || line.Comment == null || !this.ProcessLine(line))
                {
                    this.lines.Add(line);
                }
            }
            return this.lines;
        }

        private bool ProcessLine(Line line)
        {
            if (line.Body.IndexOf('\n') < 0)
            { // 折り返しなし
                return false;
            }
            else
            {
                // The separate comment line keeps the original comment position.
                this.lines.Add(new Line(line.Indent, line.Body));
                this.lines.Add(new Line(line.Indent, null, line.Comment, line.CommentPos));
                return true;
            }
        }
    }
}
