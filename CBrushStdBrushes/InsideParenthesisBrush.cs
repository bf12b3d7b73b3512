/*
 * Makes sure a space follows each opening character and precedes each closing one: "(" and ")"
 * here, and "{" and "}" in InsideBraceBrush, whose constructor only swaps the fields. Runs of
 * spaces are held in extra and written just before the next character. Existing spacing therefore
 * survives, and a single space is added only where there was none.
 */
using System.Text;

namespace Melnovan.CBrush
{
    ///
    public class
    InsideParenthesisBrush : SimpleBrush
    {
	///
	public override string
	GetDescription()
	{
	    return "「" + left + " " + right + "」の内側に空白を入れます。";
	}

	///
	protected override string
	Convert(string body)
	{
	    StringBuilder sb = new StringBuilder();
	    bool ignore = false;
	    int extra = 0;
	    char prev = '\n';
	    foreach (char c0 in body) {
		// While ignoring, characters at or above space are masked, so brackets inside ignored text
		// are left alone while the original character is still written.
		char c = ignore && ' ' <= c0 ? '\r' : c0;
		if (c == ' ') {
		    extra++;
		    continue;
		}
		if (c == '\n') {
		    // Spaces right before a newline, and at the end of the body, are never written.
		    extra = 0;
		    sb.Append(c);
		    prev = c;
		    continue;
		}
		// "f(a)" becomes "f( a )" and "f()" becomes "f( )". A closer at the start of a line gets
		// no space.
		if (c == right) {
		    if (extra > 0) {
			sb.Append(' ', extra);
			extra = 0;
		    }
		    else if (prev != '\n') {
			sb.Append(' ');
		    }
		    sb.Append(c);
		    prev = c;
		    continue;
		}
		if (extra > 0) {
		    sb.Append(' ', extra);
		    extra = 0;
		}
		else if (prev == left) {
		    sb.Append(' ');
		}
		sb.Append(c0);
		switch (c) {
		case CStyle.ignoreToken:
		    ignore = true;
		    break;
		case CStyle.viewToken:
		    ignore = false;
		    break;
		}
		prev = c;
	    }
	    return sb.ToString();
	}

	protected char left = '(';
	protected char right = ')';
    }

    ///
    public class
    InsideBraceBrush : InsideParenthesisBrush
    {
	///
	public InsideBraceBrush()
	{
	    left = '{';
	    right = '}';
	}
    }
}
