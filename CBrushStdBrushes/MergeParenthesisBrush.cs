/*
 * Joins lines lying between an opening and closing bracket into one Line whose body contains
 * newlines. The wrapper runs this for "( )" and then for "[ ]". For each opener, ProcessLine
 * pushes the count of lines emitted so far; at its closer, Merge removes the lines from that index
 * onward and puts their text in front of the current line. The stack field lives across lines and
 * is reset by PreProcess.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Melnovan.CBrush
{
    class
    MergeParenthesisBrush2 : IBrush
    {
	readonly IBrush brush1 = new MergeParenthesisBrush('(', ')');
	readonly IBrush brush2 = new MergeParenthesisBrush('[', ']');

	public string
	GetDescription()
	{
	    return "何行かに跨る「( )」を1行にまとめます。";
	}

	public List<Line>
	Exec(List<Line> lines, Environment env)
	{
	    lines = brush1.Exec(lines, env);
	    lines = brush2.Exec(lines, env);
	    return lines;
	}
    }

    class
    MergeParenthesisBrush : BaseBrush
    {
	readonly char left;
	readonly char right;

	List<int> stack;

	public
	MergeParenthesisBrush(char left, char right)
	{
	    this.left = left;
	    this.right = right;
	}

	protected override List<Line>
	PreProcess(List<Line> lines)
	{
	    stack = new List<int>();
	    return lines;
	}

	protected override bool
	ProcessLine(Line line)
	{
	    string body = line.Body;
	    bool ignore = false;

	    for (int i = 0; i < body.Length; i++) {
		char c0 = body[i];
		char c = ignore && ' ' <= c0 ? '\r' : c0;
		if (c == left) {
		    // lines.Count is the index the current line will take. An opener and closer on the
		    // same line therefore give n2 - n = 0, and nothing is merged.
		    stack.Insert(0, lines.Count);
		    continue;
		}
		if (c == right) {
		    // A closer with no opener uses the current count, which also blocks a merge.
		    int n = lines.Count;
		    if (stack.Count > 0) {
			n = stack[0];
			stack.RemoveAt(0);
		    }
		    // 最近の100行以内にある場合のみ「( )」を1行にまとめる。
		    int n2 = lines.Count;
		    int indent;
		    string body2;
		    if (0 < n2-n && n2-n < 100 && Merge(n, n2, out indent, out body2)) {
			string prefix = "";
			// If the current line is indented deeper than the merged block, spaces keep the
			// difference, including after each newline inside its body.
			if (line.Indent > indent) {
			    prefix = new string(' ', line.Indent - indent);
			    body2 += prefix;
			}
			body2 += line.Body.Replace("\n", '\n' + prefix);
			line = new Line(indent, body2, line.Comment, line.CommentPos);
		    }
		    continue;
		}
		if (c == CStyle.ignoreToken) {
		    ignore = true;
		    continue;
		}
		if (c == CStyle.viewToken) {
		    ignore = false;
		}
	    }

	    lines.Add(line);

	    return true;
	}

	/// <summary>
	/// Concatenates lines[begin..end) with newlines. Each line is indented relative to the first by
	/// leading spaces. A line comment becomes a block comment whose text is wrapped in ignoreToken
	/// and viewToken, so later brushes skip it. Empty lines are dropped. A preprocessor line
	/// returns false with the list untouched.
	/// </summary>
	bool Merge(int begin, int end, out int indent, out string body)
	{
	    body = null;
	    indent = lines[begin].Indent;
	    StringBuilder sb = new StringBuilder();
	    for (int i = begin; i < end; i++) {
		Line line = lines[i];

		if (line.IsEmpty) {
		    continue;
		}
		if (line.IsPreprocess) {
		    return false;
		}

		string prefix = "";
		if (line.Indent > indent) {
		    prefix = new string(' ', line.Indent - indent);
		    sb.Append(prefix);
		}
		if (line.Body != null) {
		    sb.Append(line.Body.Replace("\n", '\n' + prefix));
		}
		if (line.Comment != null && line.Comment.Length > 0) {
		    sb.Append(" /*");
		    sb.Append(CStyle.ignoreToken);
		    sb.Append(line.Comment);
		    sb.Append(CStyle.viewToken);
		    sb.Append("*/");
		}
		sb.Append('\n');
	    }

	    // Lines are removed only after every line has passed the checks.
	    lines.RemoveRange(begin, end-begin);
	    body = sb.ToString();
	    return true;
	}
    }
}
