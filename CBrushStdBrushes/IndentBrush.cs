/*
 * Recomputes every line's indent as the Indent setting times its brace depth. LocateCommentBrush
 * runs first. Lines are then visited in order: Scan moves the depth field across each body and
 * returns the shallowest depth reached on it, and Adjust applies the result. Empty and
 * preprocessor lines are neither changed nor scanned. Unbalanced braces throw, either when "}"
 * drops depth below zero or when depth is not zero at the end.
 */
using System;
using System.Collections.Generic;

namespace Melnovan.CBrush
{
    ///
    public class
    IndentBrush : IBrush
    {
	readonly IBrush locateCommentBrush = new LocateCommentBrush();

	int indent;
	int depth;				// 現在の入れ子の深さ。

	///
	public string
	GetDescription()
	{
	    return "字下げの幅を統一します。\r\n" +
		"ラベルは、前に出します。";
	}

	///
	public List<Line>
	Exec(List<Line> lines, Environment env)
	{
	    indent = env.GetInt("Indent", 4);
	    if (indent < 1) { indent = 1; }

	    lines = locateCommentBrush.Exec(lines, env);
	    depth = 0;
	    for (int i = 0; i < lines.Count; i++) {
		Line line = lines[i];

		if (line.IsEmpty || line.IsPreprocess) {
		    continue;
		}

		// A comment-only line takes the current depth.
		int n = depth;
		if (line.Body != null) {
		    n = Scan(line.Body);
		}

		lines[i] = Adjust(line, n * indent);
	    }

	    if (depth != 0) {
		throw new Exception();
	    }

	    return lines;
	}

	Line Adjust(Line line, int indent)
	{
	    // A comment-only line keeps its side relative to the code. A comment to the right of the
	    // old indent stays at least one column right of the new one: with old indent 8, CommentPos
	    // 10 and new indent 12, it moves to 13. A comment to the left stays left, and one exactly
	    // at the indent follows it.
	    if (line.Body == null) {
		int i = line.CommentPos;
		if (i > line.Indent) {
		    if (i <= indent) { i = indent + 1; }
		}else if (i < line.Indent) {
		    if (i >= indent) { i = indent - 1; }
		}else if (i != indent) {
		    i = indent;
		}

		if (line.CommentPos != i) {
		    line = new Line(indent, null,
				    line.Comment, i);
		}
	    }else{
		// Labeled lines move out by one indent step.
		if (line.IsLabeled) { indent -= this.indent; }

		if (line.Indent != indent) {
		    line = new Line(indent, line.Body,
				    line.Comment, line.CommentPos);
		}
	    }

	    return line;
	}

	///
	public int Scan(string body)
	{
	    // Returning the minimum places "} else {" at the outer level: depth 1 drops to 0 and then
	    // rises back to 1, and 0 is returned. A line ending in "{" keeps its starting depth.
	    int expandedDepth = depth;
	    bool ignore = false;

	    foreach (char c0 in body) {
		char c = ignore && ' ' <= c0 ? '\r' : c0;
		switch (c) {
		case '|':
		    break;
		case '{':
		    depth++;
		    break;
		case '}':
		    depth--;
		    if (depth < 0) { throw new Exception(); }
		    if (expandedDepth > depth) {
			expandedDepth = depth;
		    }
		    break;
		case CStyle.ignoreToken:
		    ignore = true;
		    break;
		case CStyle.viewToken:
		    ignore = false;
		    break;
		}
	    }

	    return expandedDepth;
	}
    }
}
