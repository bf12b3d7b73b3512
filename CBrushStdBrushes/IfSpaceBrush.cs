/*
 * Leaves exactly one space between if, for, while, switch or foreach and its "(" and one space
 * after the matching ")" when text follows, so "if(x)y;" becomes "if (x) y;". The rest of the body
 * is then processed recursively, so later keywords are handled as well.
 */
using System;

namespace Melnovan.CBrush
{
    ///
    public class
    IfSpaceBrush : SimpleBrush
    {
	static readonly string[] words = {
	    "if", "for", "while", "switch", "foreach"
	};
	
	///
	public override string
	GetDescription()
	{
	    return "「if」の右に空白を入れます。\r\n" +
		"「for」、「while」、「switch」の右にも空白を入れます。";
	}

	///
	protected override string
	Convert(string body)
	{
	    int i, position;
	    if (CStyle.SearchWord(body, words, out position, out i) == false) { return null; }

	    // head ends right after the keyword. SkipSpace drops any spaces before "(", and exactly
	    // one space replaces them.
	    string head = body.Substring(0, i);
	    i = CStyle.SkipSpace(body, i);
	    // A keyword not followed by "(" leaves the body untouched.
	    if (i >= body.Length || body[i] != '(') { return null; }
	    int parenthesis = i;
	    i = CStyle.SearchRight(body, i, '(', ')');
	    if (i < 0) { return null; }
	    string bodyInParenthesis = body.Substring(parenthesis, i-parenthesis);
	    i = CStyle.SkipSpace(body, i);
	    string tail = body.Substring(i);

	    body = Convert(tail);
	    if (body != null) { tail = body; }
	    if (tail.Length > 0) { tail = ' ' + tail; }
	    return head + ' ' + bodyInParenthesis + tail;
	}
    }
}
