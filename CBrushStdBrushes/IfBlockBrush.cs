/*
 * Puts the single statement after if, else, for, foreach or while inside "{ }". Convert finds the
 * first keyword and skips its parenthesised condition and any block comments. It follows an inner
 * "if", as in "else if", and then reads the statement up to ';'. It returns null (no change) when
 * there is no keyword, brackets do not balance, a brace appears or no ';' is found. Only a
 * "complicated" statement is wrapped, and the rest of the body after ';' is converted the same
 * way.
 */
using System;

namespace Melnovan.CBrush
{
	////////////////////////////////////////////////////////////////
	/// <summary>
	/// Ifブロックブラシ
	/// </summary>
	public class IfBlockBrush
		: SimpleBrush
	{
		private static readonly string[] words = { "if", "else", "for", "foreach", "while" };

		public override string GetDescription()
		{
			return "if文、for文などの実行部を「{ }」で括ります。\r\n" +
				"ただし、「if ( ) break;」のように単純な分岐は、除きます。\r\n" +
				"また、「for ( ) if ( ) ;」のように実行部がif文の場合も、除きます。";
		}

		////////////////////////////////////////////////////////////
		protected override string Convert(string body)
		{
			int i;
			int w0, w1;
			if (!CStyle.SearchWord(body, words, out w0, out w1)) {
				return null;
			}
			i = CStyle.SkipSpace(body, w1);
			while (true) {
				// "else" has no condition. Every other keyword must be followed by a balanced "(
				// )".
				if (body.Substring(w0, w1 - w0) != "else") {
					i = CStyle.SearchRight(body, i, '(', ')');
					if (i < 0) return null;
					i = CStyle.SkipSpace(body, i);
				}
				while (i + 2 <= body.Length && body[i] == '/' && body[i + 1] == '*') {
					i = CStyle.SkipComment(body, i);
					if (i < 0) return null;
					i = CStyle.SkipSpace(body, i);
				}
				// If an "if" follows as a whole word, the loop starts again at its condition. For
				// "else if (a) x = 1;", only the inner body is wrapped.
				if (i + 3 < body.Length && body[i] == 'i' && body[i + 1] == 'f') {
					char c = body[i + 2];
					if (!(char.IsLetterOrDigit(c) || c == '_')) {
						w0 = i;
						i += 2;
						w1 = i;
						i = CStyle.SkipSpace(body, i);
						continue;
					}
				}
				break;
			}

			int bi = i;

			bool isComplicated = false;
			bool ignore = false;
			bool exit = false;
			while (!exit) {
				// Reaching the end with no ';' leaves the body unchanged.
				if (i >= body.Length) return null;
				char c1 = body[i];
				char c = (ignore && c1 >= ' ') ? '\r' : c1;
				switch (c) {
				case '\n':
				case ' ':
					isComplicated = true;
					i++;
					break;
				case CStyle.ignoreToken:
					ignore = true;
					i++;
					break;
				case CStyle.viewToken:
					ignore = false;
					i++;
					break;

				case ';':
					exit = true;
					i++;
					break;

				case '{':
				case '}':
					// A brace means the statement is already a block, or the text is too complex
					// for this pass, so nothing is changed.
					return null;

				case '(':
					isComplicated = true;
					i = CStyle.SearchRight(body, i, '(', ')');
					if (i < 0) return null;
					break;

				default:
					// Any character outside 'a' to 'z', or any space or parenthesis, makes the
					// statement complicated. "break;" stays bare, but "x = 1;" is wrapped.
					if (c < 'a' || 'z' < c) {
						isComplicated = true;
					}
					i++;
					break;
				}
			}

			string head = body.Substring(0, bi).TrimEnd(' ', '\n');
			string body1 = body.Substring(bi, i - bi);
			string tail = body.Substring(i).TrimStart(' ', '\n');
			// The text after ';' is converted recursively, so several statements on one body are
			// each handled.
			string s = Convert(tail);
			if (s != null) {
				tail = s;
			}

			head += ' ';
			if (tail.Length > 0) {
				tail = ' ' + tail;
			}
			if (isComplicated) {
				return head + "{ " + body1 + " }" + tail;
			}
			else {
				return head + body1 + tail;
			}
		}
	}
}
