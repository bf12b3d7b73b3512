/*
 * Replaces half-width katakana in a line comment with full-width katakana and folds a following
 * half-width voicing mark into the kana before it. extra tracks how many more full-width
 * characters have been written so far. Later runs of spaces are shortened by that amount, keeping
 * at least one space, so the text after them stays roughly in its column.
 */
using System.Text;

namespace
Melnovan.CBrush
{
    ///
    public class
    KanaBrush : CommentBrush
    {
	static readonly string table =
	    "。「」、・ヲァィゥェォャュョッーアイウエオカキクケコサシス" +
	    "セソタチツテトナニヌネノハヒフヘホマミムメモヤユヨラリルレロワン゛゜";

	///
	public override string
	GetDescription()
	{
	    return "行コメントの中の半角ｶﾅを全角カナに変えます。\r\n" +
		"濁点も処理します。";
	}

	///
	protected override string
	Convert(string comment)
	{
	    StringBuilder sb = new StringBuilder();
	    int extra = 0;
	    int nspace = 0;

	    // prev is the character written on the previous step, already full-width, which is why the
	    // lists below hold full-width kana. It starts as ' ', so a mark at the very start is never
	    // combined.
	    char prev, c = ' ';
	    foreach (char cc in comment) {
		prev = c;
		c = cc;

		if (c == ' ') {
		    nspace++;
		    continue;
		}

		if (nspace > 0) {
		    int mn = extra;
		    // For two converted kana followed by three spaces, extra is 2, mn becomes min(2, 2) =
		    // 2, and one space is written.
		    if (mn >= nspace-1) {
			mn = nspace-1;
		    }
		    nspace -= mn;
		    extra -= mn;

		    sb.Append(' ', nspace);
		    nspace = 0;
		}

		if (0xff61 <= c && c < 0xff61+0x3f) {
		    // After a listed kana, the voiced form is the next code point; after ウ it is ヴ. The
		    // kana already written is replaced and extra drops by one, because two half-width
		    // characters became one full-width character. A mark after anything else becomes a
		    // standalone full-width mark.
		    if (c == 0xff9e) {
			if ("カキクケコサシスセソタチツテトハヒフヘホ".IndexOf(prev) >= 0) {
			    sb.Remove(sb.Length-1, 1);
			    c = (char) (prev + 1);
			    extra--;
			}
			else if (prev == 'ウ') {
			    sb.Remove(sb.Length-1, 1);
			    c = 'ヴ';
			    extra--;
			}
			else {
			    c = '゛';
			    extra++;
			}
		    }
		    else if (c == 0xff9F) {
			// After ハ through ホ, the semi-voiced form lies two code points higher.
			if ("ハヒフヘホ".IndexOf(prev) >= 0) {
			    sb.Remove(sb.Length-1, 1);
			    c = (char) (prev + 2);
			    extra--;
			}
			else {
			    c = '゜';
			    extra++;
			}
		    }
		    else {
			// Any other character in the range maps to the table entry at offset c - 0xFF61.
			c = table[c-0xff61];
			extra++;
		    }
		}
		sb.Append(c);
	    }

	    return sb.ToString();
	}
    }
}
