/*
 * Moves a line that begins with the word else up onto a preceding line ending in "}", giving "}
 * else ...". Exec keeps one pending line and tries Merge with each following line. A merged result
 * becomes the new pending line, so merging can continue; otherwise the pending line is emitted.
 * The last pending line is always flushed.
 */
using System.Collections.Generic;

namespace
Melnovan.CBrush
{
    class BraceElseBrush : IBrush
    {
	List<Line> lines;

	public string
	GetDescription()
	{
	    return "「else」を「}」の右に移動します。";
	}

	public List<Line>
	Exec(List<Line> lines, Environment env)
	{
	    this.lines = new List<Line>();

	    Line pre = null;
	    foreach (Line line in lines) {
		if (pre == null) {
		    pre = line;
		    continue;
		}

		Line post = Merge(pre, line);
		if (post == null) {
		    this.lines.Add(pre);
		    pre = line;
		    continue;
		}

		pre = post;
	    }
	    if (pre != null) {
		this.lines.Add(pre);
	    }

	    return this.lines;
	}

	Line
	Merge(Line line1, Line line2)
	{
	    if (line2.Body == null || line2.Body.StartsWith("else") == false) {
		return null;
	    }
	    // StartsWith also accepts longer words such as elseValue; the head comparison requires the
	    // leading word to be exactly else.
	    if (CStyle.GetHead(line2.Body) != "else") {
		return null;
	    }

	    if (line1.Body == null || line1.Body.EndsWith("}") == false) {
		return null;
	    }

	    if (line1.IsPreprocess) {
		return null;
	    }

	    // A Line holds only one comment, so two lines that both carry comments are left separate.
	    if (line1.Comment != null && line2.Comment != null) {
		return null;
	    }

	    int indent = line1.Indent;
	    string body = line1.Body + ' ' + line2.Body;
	    string comment = null;
	    int commentPos = -1;
	    if (line1.Comment != null) {
		comment = line1.Comment;
		commentPos = line1.CommentPos;
	    }
	    else if (line2.Comment != null) {
		comment = line2.Comment;
		commentPos = line2.CommentPos;
	    }

	    return new Line(indent, body, comment, commentPos);
	}
    }
}
