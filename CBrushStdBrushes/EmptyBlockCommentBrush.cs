using System;
using System.Text;

namespace Melnovan.CBrush
{
	////////////////////////////////////////////////////////////////
	/// <summary>
	/// 空ブロックコメントブラシ
	/// </summary>
	class EmptyBlockCommentBrush
		: SimpleBrush
	{
		public override string GetDescription()
		{
			return "空のブロックコメントを削除します。";
		}

		////////////////////////////////////////////////////////////
		protected override string Convert(string body)
		{
			StringBuilder sb = new StringBuilder();
			bool ignore = false;
			StringBuilder sc = null;
			bool empty = true;
			int space = 0;
			for (int i = 0; i < body.Length; i++) {
				char c0 = body[i];
				// Characters inside a hidden span are read as '\r' so they cannot start or end a
				// comment. The original c0 is what gets copied.
				char c = (ignore && c0 >= ' ') ? '\r' : c0;
				// Past the end, the next character is taken as '\n', so a final '/' or '*' never
				// pairs with anything.
				char c1 = i + 1 < body.Length ? body[i + 1] : '\n';
				if (sc == null) {
					if (c == ' ') {
						space++; continue;
					}
					if (c == '\n') {
						sb.Append(c); space = 0; continue;
					}
					if (c == '/' && c1 == '*') {
						sc = new StringBuilder("/*");
						empty = true;
						i++;
						continue;
					}
					// Pending spaces are written only before visible text. Spaces before a
					// newline, including the width of a removed comment, are dropped.
					if (space > 0) {
						sb.Append(' ', space); space = 0;
					}
					sb.Append(c0);
					switch (c) {
					case CStyle.ignoreToken: ignore = true ; break;
					case CStyle.viewToken  : ignore = false; break;
					}
					continue;
				}
				if (c == '*' && c1 == '/') {
					sc.Append("*/");
					if (empty) {
						space += CharWidth.Get(sc.ToString());
					}
					else {
						if (space > 0) {
							sb.Append(' ', space); space = 0;
						}
						sb.Append(sc.ToString());
					}
					sc = null;
					i++;
				}
				else {
					sc.Append(c0);
					switch (c) {
					case CStyle.ignoreToken: ignore = true ; break;
					case CStyle.viewToken  : ignore = false; break;
					default:
						// Any character other than a space, including hidden-span text read as
						// '\r', marks the comment as not empty.
						if (c0 != ' ') empty = false;
						break;
					}
				}
			}
			// A comment still open at the end of the body is written back unchanged.
			if (sc != null) {
				sb.Append(sc.ToString());
			}
			return sb.ToString();
		}
	}
}
