/*
 * Breaks one long code line into several lines that fit width. The constructor joins multi-line
 * bodies into one line, records each character's column span, and uses Analyze to rate every
 * position as a break point. Lower ratings are better, and ratings above 1000 forbid a break. Exec
 * asks the recursive Fold for the best 0, 1, 2 and more breaks, stops once an extra break no
 * longer raises the score, and cuts the body at the chosen indices.
 */
using System;
using System.Collections.Generic;

namespace
Melnovan.CBrush
{
    class Folder
    {
	/// <summary>
	/// Two-character tokens are packed with the first character in the high byte, so "&amp;&amp;"
	/// is 0x2626. They are compared against the values returned by CStyle.GetToken.
	/// </summary>
	const int LogicalAnd = '&' << 8 | '&';
	const int LogicalOr = '|' << 8 | '|';
	const int Scope = ':' << 8 | ':';
	const int Arrow = '-' << 8 | '>';
	const int Increment = '+' << 8 | '+';
	const int Decrement = '-' << 8 | '-';

	readonly int width;
	readonly int indent;
	readonly string body;
	readonly int[] left, right, strength;

	public Folder(string body, int width, int indent)
	{
	    this.width = width;
	    this.indent = indent;

	    if (body.Contains("\n")) {
		body = UnfoldBrush.Unfold(body);
	    }
	    this.body = body;

	    // left[i] is the column where character i starts. right[i+1] is the column just past the
	    // last non-space character in body[0..i]. For "a  b" with width-1 characters, right[3] is
	    // 1 and right[4] is 4, so right[end] - left[begin] measures a piece without its trailing
	    // spaces.
	    this.left = new int[body.Length];
	    this.right = new int[body.Length+1];
	    {
		int width1 = 0;
		int width2 = 0;

		for (int i = 0; i < body.Length; i++) {
		    char c = body[i];
		    left[i] = width1;
		    width1 += CharWidth.Get(c);
		    if (c != ' ') {
			width2 = width1;
		    }
		    right[i+1] = width2;
		}
	    }

	    this.strength = Analyze(this.body);
	}

	// 複数行に渡って折り畳みます。返り値は、折り畳んだ各行の文字列の配列。
	public string[] Exec()
	{
	    float origf = float.NegativeInfinity;
	    int[] history = new int[0];

	    int n;
	    // Tries at most eight break counts and stops at the first count that fails to improve f1 +
	    // f2.
	    for (n = 0; n < 8; n++) {
		float f1, f2;
		int[] h = Fold(0, this.body.Length, 0, n, out f1, out f2);
		if (origf >= f1+f2) {
		    break;
		}
		origf = f1+f2;
		history = h;
	    }

	    string[] result = new string[history.Length+1];
	    string body = this.body;
	    // Cuts from the last index backward so earlier indices still point into the shortened
	    // body; each piece is trimmed of spaces.
	    for (int i = history.Length-1; i >= 0; i--) {
		result[i+1] = body.Substring(history[i]).Trim(' ');
		body = body.Substring(0, history[i]);
	    }
	    result[0] = body.Trim(' ');

	    return result;
	}

	/// <summary>
	/// Picks n break indices in [begin, end) that maximize score1 + score2. score1 adds one term
	/// per resulting line and favours full lines. score2 is the lowest of the negated break
	/// ratings, so the worst chosen break dominates. Only the first piece uses the indent passed in
	/// (0 from Exec); later pieces use the continuation indent field.
	/// </summary>
	int[] Fold(int begin, int end, int indent, int n, out float score1, out float score2)
	{
	    int[] result = new int[n];

	    // 折り返さない場合
	    if (n <= 0) {
		// For w = 50 and width 40, score1 = -0.2 - 30 = -30.2; lines that overflow lose 3 per
		// extra column.
		int w = right[end] - left[begin] + indent;
		score1 = -10f / w;
		if (w > width) {
		    score1 -= (w - width) * 3;
		}
		score2 = 0f;

		return result;
	    }

	    // 候補点で分割して再帰する。
	    int b = n / 2;
	    // The n breaks are a before i, one at i, and b after it; for n = 3, a = 1 and b = 1. The
	    // loop bounds leave room for a breaks before i and b after it.
	    int a = n - b - 1;
	    score1 = float.NegativeInfinity;
	    score2 = 0f;
	    for (int i = begin+a+1; i < end-b; i++) {
		if (strength[i] > 1000) {
		    continue;
		}

		// 前部分を調べる。
		float score1a, score2a;
		int[] historyA = Fold(begin, i, indent, a, out score1a, out score2a);

		// 後部分を調べる。
		float score1b, score2b;
		int[] historyB = Fold(i, end, this.indent, b, out score1b, out score2b);

		// 折り返し候補点を落とす場合のスコア。
		float score1c = score1a + score1b;
		// Taking the minimum with both halves keeps score2 equal to the single worst break in the
		// whole choice.
		float score2c = - strength[i];
		if (score2c > score2a) { score2c = score2a; }
		if (score2c > score2b) { score2c = score2b; }

		if (score1+score2 < score1c+score2c) {
		    // いままでで一番よい結果を発見したので、そちらを採用する。
		    score1 = score1c;
		    score2 = score2c;
		    Array.Copy(historyA, 0, result, 0, a);
		    result[a] = i;
		    Array.Copy(historyB, 0, result, a+1, b);
		}
	    }

	    return result;
	}

	// 分割点の良さを解析する。
	static int[] Analyze(string body)
	{
	    int[] result = new int[body.Length];
	    List<Block> parenthesis = new List<Block>();
	    int pos = 0;			// 直前のトークンからの空白の数。
	    int c0 = '\n';			// 直前のトークン。
	    int j = 0;
	    while (j < body.Length) {
		int i = j;
		int c1 = CStyle.GetToken(body, ref j);

		if (c1 == ' ') {
		    // A break is never placed on a space; it goes on the token that follows.
		    result[i] = 10000;
		    pos++;
		}
		else {
		    result[i] += Analyze(c0, pos, c1);
		    // When a bracket pair closes, every position from just inside the opener through the
		    // closer gains 2. The first inside position and the closer gain one more. Nested
		    // brackets add up, so deeper breaks cost more.
		    Block block = CheckParenthesis(parenthesis, c1, i);
		    if (block != null) {
			result[block.Left+1]++;
			result[block.Right]++;
			for (int k = block.Left+1; k <= block.Right; k++) {
			    result[k] += 2;
			}
		    }
		    // "&&", "||", '&' or '|' discard open '<' entries, so a '<' that was really less-than
		    // does not stay open.
		    CheckParenthesis(parenthesis, c1);

		    pos = 0;
		    c0 = c1;
		}

		i++;
		// Positions inside a multi-character token are forbidden.
		while (i < j) {
		    result[i] = 10000;
		    i++;
		}
	    }

	    return result;
	}

	class Block
	{
	    public readonly int Type;
	    public readonly int Left;
	    public int Right;

	    public Block(int type, int left)
	    {
		Type = type;
		Left = left;
	    }
	}

	static Block CheckParenthesis(List<Block> stack, int c, int i)
	{
	    switch (c) {
	    case '(':
		stack.Insert(0, new Block(')', i));
		break;

	    case '<':
	    case '[':
	    case '{':
		// In ASCII, '>' ']' '}' sit two code points above '<' '[' '{', so c + 2 gives the expected
		// closer. ')' is only one above '(', hence the separate case.
		stack.Insert(0, new Block(c + 2, i));
		break;

	    case ')':
	    case ']':
	    case '}':
		// A closer discards any unmatched openers above its match. If nothing matches, the stack
		// empties and null is returned.
		while (stack.Count > 0) {
		    Block block = stack[0];
		    stack.RemoveAt(0);
		    if (block.Type == c) {
			block.Right = i;
			return block;
		    }
		}
		break;

	    case '>':
		if (stack.Count > 0) {
		    Block block = stack[0];
		    // '>' closes only when the innermost open entry is '<'; otherwise it is treated as a
		    // comparison.
		    if (block.Type == '>') {
			stack.RemoveAt(0);
			block.Right = i;
			return block;
		    }
		}
		break;

	    default:
		break;
	    }

	    return null;
	}

	static void CheckParenthesis(List<Block> stack, int c)
	{
	    while (stack.Count > 0) {
		switch (c & 0xff) {
		case '&':
		case '|':
		    {
			Block block = stack[0];
			if (block.Type != '>') {
			    return;
			}
			stack.RemoveAt(0);
		    }
		    break;

		default:
		    return;
		}
	    }
	}

	static int Analyze(int c0, int space, int c1)
	{
	    // A break right after ';' rates 0, the best value.
	    if (c0 == ';') {
		return 0;
	    }
	    if (c0 == Token.comment || c1 == Token.comment) {
		return 10000;
	    }
	    if (c1 == '{' || c1 == '}') {
		return 10000;
	    }

	    // Base 2, minus 1 after a space, minus 1 before "&&" or "||" or after ',', plus 5 before
	    // ',' or ';'. In "a, b", the break before b rates 2 - 1 - 1 = 0. In "a,", the break before
	    // ',' rates 7.
	    int result = 2;

	    if (space > 0) {
		result--;
	    }

	    if (c1 == LogicalAnd || c1 == LogicalOr) {
		result--;
	    }
	    else if (c0 == ',') {
		result--;
	    }
	    if (c1 == ',' || c1 == ';') {
		result += 5;
	    }

	    if (space <= 0) {
		// The checks below apply only when tokens touch: a break right after '@' is forbidden, and
		// splitting around "::", '.', "->", "++", "--", or before '(' or '[', costs extra.
		if (c0 == '@') {
		    return 10000;
		}
		if (c0 == Scope || c1 == Scope) {
		    result += 2;
		}
		if (c0 == '.' || c1 == '.') {
		    result++;
		}
		if (c0 == Arrow || c1 == Arrow) {
		    result++;
		}
		if (c0 == Increment || c0 == Decrement ||
		    c1 == Increment || c1 == Decrement) {
		    result++;
		}
		if (c1 == '(' || c1 == '[') {
		    result++;
		}
		if (")&*+-!~".IndexOf((char) c0) >= 0) {
		    result++;
		}
	    }

	    return result;
	}
    }
}
