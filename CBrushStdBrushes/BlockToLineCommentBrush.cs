/*
 * Turns block comments at the very end of a line's body into that line's line comment. Exec first
 * runs DivideBlockCommentBrush so that no block comment spans several lines. It then hands each
 * line with a body to ProcessLine, which appends its result to the shared lines field. Lines
 * without a body, and lines ProcessLine rejects, are copied unchanged.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace
Melnovan.CBrush
{
    ///
    public class
    BlockToLineCommentBrush : IBrush
    {
	readonly IBrush commentDivideBrush = new DivideBlockCommentBrush();

	List<Line> lines;

	///
	public string
	GetDescription()
	{
	    return "「/* */」を「// 」に変えます。\r\n" +
		"ただし、行末の「/* */」に限ります。";
	}

	///
	public List<Line>
	Exec(List<Line> lines, Environment env)
	{
	    lines = commentDivideBrush.Exec(lines, env);

	    this.lines = new List<Line>();
	    foreach (Line line in lines) {
		if (line.Body == null || ProcessLine(line) == false) {
		    this.lines.Add(line);
		}
	    }

	    return this.lines;
	}

	bool ProcessLine(Line line)
	{
	    string body = line.Body;

	    // A comment that closes just before an embedded newline ends mid-body rather than at its
	    // end, so the line is passed through untouched.
	    if (body.Contains("*/\n")) {
		return false;
	    }

	    while (true) {
		int i = body.Length;
		if (i < 2 || body[i-1] != '/' || body[i-2] != '*') {
		    break;
		}
		i -= 2;

		StringBuilder sb = new StringBuilder();
		bool ignore = false;

		while (i > 0) {
		    char c0 = body[i-1];
		    char c = ignore && ' ' <= c0 ? '\r' : c0;
		    char c1 = i-2 >= 0 ? body[i-2] : '\n';

		    if (c == '*' && c1 == '/') {
			i -= 2;
			break;
		    }

		    switch (c) {
		    case CStyle.viewToken:
			ignore = true;
			break;
		    case CStyle.ignoreToken:
			ignore = false;
			break;
		    default:
			sb.Insert(0, c0);
			break;
		    }

		    i--;
		}

		body = body.Substring(0, i);

		// The comment keeps the column where it started: the indent plus the display width of the
		// body before trailing spaces are trimmed.
		int indent = line.Indent + CharWidth.Get(body);
		body = body.TrimEnd(null);
		if (line.Comment != null) {
		    sb.Append(' ');
		    sb.Append(line.Comment);
		}

		line =
		    new Line(line.Indent, body,
			     sb.ToString(), indent);
	    }

	    // ProcessLine adds the line itself; returning true stops Exec from adding it again.
	    lines.Add(line);
	    return true;
	}
    }
}
