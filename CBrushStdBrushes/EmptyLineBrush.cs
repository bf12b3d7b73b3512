/*
 * Copies the lines and keeps at most one blank line from each run. A run is dropped when it
 * follows a line ending in "{" or precedes a line starting with "}". A run is written only when a
 * non-blank line follows it, so blank lines at the end of the list are dropped.
 */
using System;
using System.Collections.Generic;

namespace Melnovan.CBrush
{
    ///
    public class
    EmptyLineBrush : IBrush
    {
	List<Line> lines;

	///
	public string
	GetDescription()
	{
	    return "2行以上の空行を1行にまとめます。\r\n" +
		"また、「{」の次の空行を除きます。" +
		"「}」の前の空行を除きます。\r\n" +
		"また、リストの末尾の空行を除きます。";
	}

	///
	public List<Line>
	Exec(List<Line> lines, Environment env)
	{
	    this.lines = new List<Line>();

	    Line empty = null;
	    bool inBlock = false;
	    bool inBlockEnd = false;
	    foreach (Line line in lines) {
		if (line.IsEmpty) {
		    // Only the last blank line of a run is kept for output.
		    empty = line;
		    continue;
		}

		// Preprocessor lines never count as opening or closing a block.
		if (line.Body != null &&
		    line.IsPreprocess == false &&
		    line.Body[0] == '}') {
		    inBlockEnd = true;
		}

		if (empty != null) {
		    if (inBlock == false && inBlockEnd == false) {
			this.lines.Add(empty);
		    }
		    empty = null;
		}

		inBlock = inBlockEnd = false;
		this.lines.Add(line);

		if (line.Body != null &&
		    line.IsPreprocess == false &&
		    line.Body[line.Body.Length-1] == '{') {
		    inBlock = true;
		}
	    }

	    return this.lines;
	}
    }
}
