using System;
using System.Collections.Generic;

namespace
Melnovan.CBrush
{
    ///
    public class
    DivideBlockCommentBrush : IBrush
    {
	int pos;

	///
	public string
	GetDescription()
	{
	    return "何行かに跨る「/* */」を1行ずつに分割します。";
	}

	///
	public List<Line>
	Exec(List<Line> lines, Environment env)
	{
	    // 閉じられていない「/*」の桁位置。
	    // 無い場合は -1。
	    pos = -1;

	    for (int i = 0; i < lines.Count; i++) {
		Line line = lines[i];
		// 自分の直前の「/*」の位置。無い場合は -1。
		int prev = pos;

		if (line.Body != null) {
		    Scan(line);
		}

		if (prev >= 0 || pos >= 0) {
		    lines[i] = Convert(line, prev, pos);
		}
	    }

	    return lines;
	}

	// 複数行コメントのインデントの調査。
	void Scan(Line line)
	{
	    string body = line.Body;
	    // col tracks the display column; a newline inside the body resets it to the line's indent.
	    int col = line.Indent;
	    bool ignore = false;

	    for (int i = 0; i < body.Length; i++) {
		char c0 = body[i];
		char c = ignore && ' ' <= c0 ? '\r' : c0;
		char c1 = i+1 < body.Length ? body[i+1] : '\0';
		if (c == '\n') {
		    col = line.Indent;
		    continue;
		}

		if (pos < 0 && c == '/' && c1 == '*') {
		    pos = col;
		    col += 2;
		    i++;
		    continue;
		}

		if (pos >= 0 && c == '*' && c1 == '/') {
		    pos = -1;
		    col += 2;
		    i++;
		    continue;
		}

		switch (c) {
		case CStyle.ignoreToken:
		    ignore = true;
		    break;
		case CStyle.viewToken:
		    ignore = false;
		    break;
		default:
		    col += CharWidth.Get(c0);
		    break;
		}
	    }
	}

	Line
	Convert(Line line, int prev, int next)
	{
	    string body = line.Body;
	    int indent = line.Indent;

	    if (body == null) {
		body = "";
	    }
	    if (prev >= 0) {
		if (indent >= prev) {
		    if (body[0] != CStyle.ignoreToken) {
			throw new Exception();
		    }
		    if (body.Length > 1 && body[1] == '*') {
			body = CStyle.ignoreToken + body.Substring(2);
		    }
		    else if (body.Length > 2 && body[1] == ' ' &&
			     body[2] == '*') {
			body = CStyle.ignoreToken + body.Substring(3);
		    }
		}
	    }

	    if (prev >= 0) {
		body = "/*" + body;
	    }
	    if (next >= 0) {
		body = body + "*/";
	    }

	    return new Line(indent, body, line.Comment, line.CommentPos);
	}
    }
}
