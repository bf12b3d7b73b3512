/*
 * Normalises comment placement in two passes. The forward pass gives each comment-only line the
 * indent of the last ordinary code line before it. It also moves a comment at or left of its own
 * line's indent to Indent + 1, making it a trailing comment. The backward pass then re-indents
 * comment-only lines to the next code line, except before a line starting with '}', where the
 * forward result stands.
 */
using System;
using System.Collections.Generic;

namespace Melnovan.CBrush
{
    public class LocateCommentBrush : IBrush
    {
        public string GetDescription()
        {
            return "各行コメントが右付か、単独か、左出かを調べます。";
        }

        public List<Line> Exec(List<Line> lines, Environment env)
        {
            int indent;
            int i;
            Line line;
            int mark;

            indent = 0;
            for (i = 0; i < lines.Count; i++)
            {
                line = lines[i];
                if (line.Body == null)
                {
                    if (line.Comment != null
                        && line.Indent != indent)
                    {
                        // Mark is carried over by hand onto each rebuilt Line.
                        mark = line.Mark;
                        line = new Line(indent, null,
                            line.Comment, line.CommentPos);
                        line.Mark = mark;
                        lines[i] = line;
                    }
                }
                else
                {
                    if (line.Comment != null && line.CommentPos <= line.Indent)
                    { // 左出しの行コメント
                        mark = line.Mark;
                        line = new Line(line.Indent, line.Body,
                            line.Comment, line.Indent + 1);
                        line.Mark = mark;
                        lines[i] = line;
                    }
                    // Preprocessor and labelled lines do not set the indent that following
                    // comments take.
                    if (!line.IsPreprocess && !line.IsLabeled)
                    {
                        indent = line.Indent;
                    }
                }
            }

            // Starting at 0 puts comment-only lines after the last code line at column 0.
            indent = 0;
            for (i = lines.Count - 1; i >= 0; i--)
            {
                line = lines[i];
                if (line.Body == null)
                {
                    if (line.Comment != null
                        && indent >= 0 && line.Indent != indent)
                    {
                        mark = line.Mark;
                        line = new Line(indent, null,
                            line.Comment, line.CommentPos);
                        line.Mark = mark;
                        lines[i] = line;
                    }
                }
                else if (!line.IsPreprocess && !line.IsLabeled)
                {
                    // A line starting with '}' sets the indent to unknown (-1), so comment-only
                    // lines just above it keep the indent from the forward pass.
                    if (line.Body[0] == '}')
                    {
                        indent = -1;
                    }
                    else
                    {
                        indent = line.Indent;
                    }
                }
            }

            return lines;
        }
    }
}
