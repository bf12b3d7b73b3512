/*
 * Joins the rows of a multi-row body into a single row. Convert returns null for a body with no
 * newline, meaning no change. Unfold turns each newline into one space and drops the spaces on
 * both sides of it. Other runs of spaces are kept as they are. For example, "a +\n    b" becomes
 * "a + b".
 */
using System;
using System.Text;

namespace Melnovan.CBrush
{
	////////////////////////////////////////////////////////////////
	/// <summary>
	/// 展開ブラシ
	/// </summary>
	public class UnfoldBrush
		: SimpleBrush
	{
		public override string GetDescription()
		{
			return "折り返しを延ばします。\r\n" +
				"ただし、プリプロセッサ行は除きます。";
		}

		////////////////////////////////////////////////////////////
		protected override string Convert(string body)
		{
			if (!body.Contains("\n")) {
				return null;
			}
			return Unfold(body);
		}

		////////////////////////////////////////////////////////////
		public static string Unfold(string body)
		{
			StringBuilder sb = new StringBuilder();
			bool ignore = false;
			int space = 0;
			foreach (char c0 in body) {
				char c = (ignore && c0 >= ' ') ? CStyle.ignoreToken : c0;
				switch (c) {
				case ' ':
					space ++;
					continue;
				case '\n':
					sb.Append(' ');
					// The large negative count swallows the indent spaces after a newline, so no
					// extra spaces are written before the next visible character.
					space = -10000;
					continue;
				}
				// Spaces pending when a newline arrives are never written, because the newline
				// case resets the count.
				if (space > 0) {
					sb.Append(' ', space);
				}
				space = 0;
				sb.Append(c0);
				switch (c) {
				case CStyle.ignoreToken: ignore = true ; break;
				case CStyle.viewToken  : ignore = false; break;
				}
			}
			return sb.ToString();
		}
	}
}
