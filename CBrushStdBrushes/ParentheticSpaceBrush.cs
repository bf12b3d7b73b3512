/*
 * Removes spaces just inside "( )" and then "[ ]". Spaces are counted, and the next visible
 * character decides what happens to them. They are dropped right after the opening bracket or
 * right before the closing bracket. Next to ',' or ';', one space is kept. For example, "( a, b )"
 * becomes "(a, b)", while "( ; )" stays as it is.
 */
using System.Text;

namespace Melnovan.CBrush
{
	////////////////////////////////////////////////////////////////
	/// <summary>
	/// かっこ内空白ブラシ
	/// </summary>
	public class ParentheticSpaceBrush
		: SimpleBrush
	{
		public override string GetDescription()
		{
			return "「( )」や「[ ]」の内側の空白を除きます。\r\n" +
				"ただし、内側が「,」や「;」であった場合は、そのままにします。";
		}

		////////////////////////////////////////////////////////////
		protected override string Convert(string body)
		{
			body = Convert(body, '(', ')');
			body = Convert(body, '[', ']');
			return body;
		}

		////////////////////////////////////////////////////////////
		private static string Convert(string body, char left, char right)
		{
			StringBuilder sb = new StringBuilder();
			bool ignore = false;
			int space = 0;
			char prev = '\n';
			foreach (char c0 in body) {
				// Inside a hidden span, characters are read as ignoreToken and go to the last
				// branch, so their spaces and brackets are copied unchanged.
				char c = (ignore && c0 >= ' ') ? CStyle.ignoreToken : c0;
				if (c == ' ') {
					space++;
				}
				else if (c == '\n') {
					// A newline throws away pending spaces, so trailing spaces on a row are
					// removed.
					space = 0;
					sb.Append(c);
					prev = c;
				}
				else if (c == right) {
					if (space > 0) {
						// Before a closing bracket, the spaces collapse to one only when the
						// previous character was ',' or ';'. Otherwise they are dropped.
						if (prev == ',' || prev == ';') {
							sb.Append(' ');
							prev = c;
						}
						space = 0;
					}
					sb.Append(c);
					prev = c;
				}
				else if (c == ',' || c == ';') {
					if (space > 0) {
						// Spaces between the opening bracket and ',' or ';' collapse to one.
						// Spaces elsewhere before them are kept in full.
						if (prev == left) {
							sb.Append(' ');
							prev = c;
						}
						else {
							sb.Append(' ', space);
						}
						space = 0;
					}
					sb.Append(c);
					prev = c;
				}
				else {
					if (space > 0)  {
						if (prev != left) {
							sb.Append(' ', space);
						}
						space = 0;
					}
					sb.Append(c0);
					switch (c) {
					case CStyle.ignoreToken: ignore = true ; break;
					case CStyle.viewToken  : ignore = false; break;
					}
					prev = c;
				}
			}
			return sb.ToString();
		}
	}
}
