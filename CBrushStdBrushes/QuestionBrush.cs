/*
 * Puts spaces around the "?" and ":" of the conditional operator, so "a?b:c" becomes "a ? b : c".
 * nest counts pending "?". A ":" with none pending, such as in a label or a case, is copied
 * without a space, and "::" is copied whole. Existing space runs are held in extra and written
 * back unchanged before the next character.
 */
using System.Text;

namespace Melnovan.CBrush
{
    ///
    public class
    QuestionBrush : SimpleBrush
    {
	///
	public override string
	GetDescription()
	{
	    return "条件演算子の「?」と「:」の左右に空白を入れます。";
	}

	///
	protected override string
	Convert(string body)
	{
	    StringBuilder sb = new StringBuilder();
	    int extra = 0;
	    int nest = 0;
	    char prev = '\n';
	    bool ignore = false;

	    for (int i = 0; i < body.Length; i++) {
		char c0 = body[i];
		// Masked characters, including spaces inside ignored text, fall through to default and are
		// copied as they are.
		char c = ignore && ' ' <= c0 ? '\r' : c0;
		switch (c) {
		case ' ':
		    extra++;
		    break;
		case '\n':
		    // Spaces before a newline are dropped.
		    extra = 0;
		    sb.Append(c);
		    prev = c;
		    break;
		case '?':
		    if (extra > 0) {
			sb.Append(' ', extra);
			extra = 0;
		    }
		    else if (prev != '\n') {
			sb.Append(' ');
		    }
		    nest++;
		    sb.Append(c);
		    // prev = 0 marks that the next non-space character needs a space in front of it.
		    prev = (char) 0;
		    break;

		case ':':
		    if (i+1 < body.Length && body[i+1] == ':') {
			i++;
			if (extra > 0) {
			    sb.Append(' ', extra);
			    extra = 0;
			}
			else if (prev == 0) {
			    sb.Append(' ');
			}
			sb.Append("::");
			prev = c;
			break;
		    }

		    // A ":" outside a conditional gets a space only when it directly follows a "?" or a
		    // conditional ":".
		    if (nest <= 0) {
			if (extra > 0) {
			    sb.Append(' ', extra);
			    extra = 0;
			}
			else if (prev == 0) {
			    sb.Append(' ');
			}
			sb.Append(c);
			prev = c;
			break;
		    }
		    
		    if (extra > 0) {
			sb.Append(' ', extra);
			extra = 0;
		    }
		    else if (prev != '\n') {
			sb.Append(' ');
		    }
		    sb.Append(c);
		    nest--;
		    prev = (char) 0;
		    break;

		default:
		    if (extra > 0) {
			sb.Append(' ', extra);
			extra = 0;
		    }
		    else if (prev == 0) {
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
		    break;
		}
	    }

	    return sb.ToString();
	}
    }
}
