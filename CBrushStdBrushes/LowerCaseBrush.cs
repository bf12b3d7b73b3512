/*
 * Lower-cases the tokens that CStyle.GetToken reports with a value between '0' and '9', so "0xFF"
 * becomes "0xff". Returns null when the body has no such token.
 */
using System.Text;

namespace Melnovan.CBrush
{
    ///
    public class
    LowerCaseBrush : SimpleBrush
    {
	///
	public override string
	GetDescription()
	{
	    return "リテラル中の英字を大文字から小文字に変えます。\r\n" +
		"例えば、「0xFF」を「0xff」に変えます。";
	}

	///
	protected override string
	Convert(string body)
	{
	    StringBuilder sb = new StringBuilder();
	    int i = 0;
	    while (i < body.Length) {
		int i0 = i;
		int token = CStyle.GetToken(body, ref i);
		if ('0' <= token && token <= '9') {
		    // sb.Length doubles as the position in body copied so far, which holds as long as
		    // lowering keeps each token's length. Each step copies the gap before the token and
		    // then the lowered token.
		    sb.Append(body.Substring(sb.Length, i0 - sb.Length));
		    sb.Append(body.Substring(i0, i-i0).ToLower());
		}
	    }
	    if (sb.Length <= 0) { return null; }
	    // The remainder after the last such token is copied unchanged.
	    sb.Append(body.Substring(sb.Length));

	    return sb.ToString();
	}
    }
}
