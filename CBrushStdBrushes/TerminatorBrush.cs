/*
 * Breaks a body after each ';' that is outside parentheses. The part up to and including ';'
 * becomes a line with the original comment, and scanning starts again on the rest. Inside
 * parentheses there is no break. Instead, the space after ';' is set to exactly one, unless a ')'
 * follows straight after. A ';' followed only by space ends the scan without a break.
 */
namespace Melnovan.CBrush
{
	////////////////////////////////////////////////////////////////
	/// <summary>
	/// 終止改行ブラシ
	/// </summary>
	public class TerminatorBrush
		: BaseBrush
	{
		public override string GetDescription()
		{
			return "「;」の次で改行します。\r\n" +
				"ただし、「( )」の中では改行しません。";
		}

		////////////////////////////////////////////////////////////
		protected override bool ProcessLine(Line line)
		{
			string body = line.Body;
			int level = 0;
			int i = 0;
			bool ignore = false;
			while (i < body.Length) {
				char c0 = body[i];
				char c = (ignore && c0 >= ' ') ? CStyle.ignoreToken : c0;
				if (c == ';') {
					i ++;
					int bi = i;
					i = CStyle.SkipSpace(body, i);
					// When only spaces or newlines follow the ';', the line is kept whole.
					if (i >= body.Length) {
						break;
					}
					string head = body.Substring(0, bi);
					string body1 = body.Substring(i);
					// At depth 0 the head is emitted and the rest is rescanned from 0. The depth
					// count is not reset, so only parentheses in the rest change it.
					if (level <= 0) {
						lines.Add(new Line(line.Indent, head, line.Comment, line.CommentPos));
						line = new Line(line.Indent, body1);
						body = body1;
						i = 0;
					}
					else if (( i != bi     || body[bi] != ')') &&
							 (i != bi + 1 || body[bi] != ' ') ) {
						body = head + ' ' + body1;
						line = new Line(line.Indent, body, line.Comment, line.CommentPos);
						i = bi + 1;
					}
					continue;
				}

				switch (c) {
				case '(' : level++; break;
				case ')' : level--; break;
				case CStyle.ignoreToken: ignore = true ; break;
				case CStyle.viewToken  : ignore = false; break;
				}
				i ++;
			}
			// The remaining text after the last break goes out as the final line.
			lines.Add(line);
			return true;
		}
	}
}
