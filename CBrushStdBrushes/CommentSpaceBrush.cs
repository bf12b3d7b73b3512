/*
 * Shrinks runs of spaces inside right-hand line comments to one space while keeping the comment
 * text at the same column. LocateCommentBrush runs first. Convert then handles only comments whose
 * CommentPos lies beyond the line's indent.
 */
using System.Collections.Generic;

namespace Melnovan.CBrush
{
    ///
    public class
    CommentSpaceBrush : IBrush
    {
	readonly IBrush locateCommentBrush = new LocateCommentBrush();

	///
	public string
	GetDescription()
	{
	    return "右付の行コメントの中の空白を減らします。";
	}

	///
	public List<Line>
	Exec(List<Line> lines, Environment env)
	{
	    lines = locateCommentBrush.Exec(lines, env);

	    for (int i = 0; i < lines.Count; i++) {
		Line line = lines[i];
		if (line.Comment != null &&
		    line.CommentPos > line.Indent) {
		    lines[i] = Convert(line);
		}
	    }

	    return lines;
	}

	static Line
	Convert(Line line)
	{
	    // The earliest allowed start is one column past the body's display width.
	    int width = line.Indent;
	    if (line.Body != null) {
		width += CharWidth.Get(line.Body);
	    }
	    width++;
	    if (width < line.CommentPos) {
		width = line.CommentPos;
	    }

	    string comment = line.Comment;
	    System.Text.StringBuilder sb = new System.Text.StringBuilder();
	    int n = 0;
	    foreach (char c in comment) {
		switch (c) {
		case ' ':
		    n++;
		    break;

		default:
		    // Leading spaces before the first word are reduced to one, and the position moves
		    // right by the spaces removed. With CommentPos 20 and comment "   abc", the result is
		    // position 22 and " abc". Trailing spaces are dropped.
		    if (n > 0) {
			if (sb.Length <= 0) {
			    width += n-1;
			}
			sb.Append(' ');
			n = 0;
		    }
		    sb.Append(c);
		    break;
		}
	    }
	    comment = sb.ToString();

	    if (line.CommentPos != width ||
		line.Comment != comment) {
		line = new Line(line.Indent, line.Body,
				comment, width);
	    }

	    return line;
	}
    }
}
