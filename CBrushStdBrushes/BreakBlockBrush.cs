/*
 * Splits a line whose braces enclose a complex block, meaning one holding ';' or a newline
 * directly inside it. The line becomes a head ending at "{", the inside indented one more step,
 * and a tail starting at "}". As a BaseBrush, PreProcess reads the Indent setting and ProcessLine
 * appends its output to the inherited lines list.
 */
using System;
using System.Collections.Generic;

namespace Melnovan.CBrush
{
    class BreakBlockBrush : BaseBrush
    {
	/// <summary>
	/// Left is the index just after "{", and Right is the index of the matching "}".
	/// </summary>
	class Block
	{
	    public int Left;
	    public int Right;
	    public bool Complex;
	    public Block(int left)
	    {
		Left = left;
	    }
	}

	int indent;

	public override string
	GetDescription()
	{
	    return "複雑な「{ }」を複数行に分割します。";
	}

	protected override List<Line>
	PreProcess(List<Line> lines)
	{
	    indent = env.GetInt("Indent", 4);
	    if (indent < 1) { indent = 1; }
	    return lines;
	}

	protected override bool
	ProcessLine(Line line)
	{
	    string body = line.Body;
	    bool ignore = false;

	    List<Block> stack = new List<Block>();
	    // The bottom entry stands for the whole line. The Count > 1 check stops an unmatched "}"
	    // from popping it.
	    stack.Add(new Block(0));

	    for (int i = 0; i < body.Length; i++) {
		char c0 = body[i];
		char c = ignore && ' ' <= c0 ? '\r' : c0;
		switch (c) {
		case '\n':
		    // Only the innermost open block is marked, so ';' inside an inner block does not make
		    // the outer one complex.
		    stack[0].Complex = true;
		    break;
		case ';':
		    stack[0].Complex = true;
		    break;
		case '|':
		    break;
		case CStyle.ignoreToken:
		    ignore = true;
		    break;
		case CStyle.viewToken:
		    ignore = false;
		    break;
		case '{':
		    stack.Insert(0, new Block(i + 1));
		    break;
		case '}':
		    Block block = null;
		    if (stack.Count > 1) {
			block = stack[0];
			block.Right = i;
			stack.RemoveAt(0);
		    }
		    if (block != null && block.Complex) {
			// With Indent 4, "if (x) { a; b; }" at indent 0 becomes "if (x) {", then "a; b;" at
			// indent 4, then "}" carrying the original comment.
			string head = body.Substring(0, block.Left);
			string inside = body.Substring(block.Left, block.Right - block.Left).Trim(' ', '\n');
			string tail = body.Substring(block.Right);

			lines.Add(new Line(line.Indent, head));
			if (inside.Length > 0) {
			    lines.Add(new Line(line.Indent + indent, inside));
			}
			line = new Line(line.Indent, tail,
					line.Comment, line.CommentPos);
			body = tail;

			stack = new List<Block>();
			stack.Add(new Block(0));
			// Scanning restarts on the tail. The loop's i++ moves to index 1, skipping the "}"
			// just handled.
			i = 0;
		    }
		    break;
		default:
		    break;
		}
	    }

	    lines.Add(line);
	    return true;
	}
    }
}
