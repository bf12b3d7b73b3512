/*
 * Puts one space just inside the parentheses that follow for or foreach, so "for(i=0;i<n;i++)"
 * becomes "for( i=0;i<n;i++ )". The method then repeats on the rest of the body.
 */
using System;

namespace Melnovan.CBrush
{
    ///
    public class
    ForBrush : SimpleBrush
    {
	static readonly string[] words = {
	    "for", "foreach"
	};

	///
	public override string
	GetDescription()
	{
	    return "「for( )」の括弧の内側に空白を入れます。";
	}

	///
	protected override string
	Convert(string body)
	{
	    int i, position;
	    if (CStyle.SearchWord(body, words, out position, out i) == false) { return null; }

	    i = CStyle.SkipSpace(body, i);
	    int ii = i;
	    i = CStyle.SearchRight(body, i, '(', ')');
	    if (i < 0) { return null; }

	    // head runs through index ii, the first non-space character after the keyword. Judging by
	    // the slicing, SearchRight returns one past the closer, so tail starts at the closer
	    // itself.
	    string head = body.Substring(0, ii+1);
	    string body2 = body.Substring(ii+1, i-ii-2).Trim(' ', '\n');
	    string tail = body.Substring(i-1);

	    // Recurses on the tail so that a later for in the same body is handled too; null leaves
	    // the tail unchanged.
	    body = Convert(tail);
	    if (body != null) {
		tail = body;
	    }
	    return head + ' ' + body2 + ' ' + tail;
	}
    }
}
