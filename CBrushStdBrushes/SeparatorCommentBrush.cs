/*
 * Resizes comment-only lines that look like separator rows so that they end near the Width
 * setting. Width defaults to 80 and is raised to 10 if lower. Check accepts comments of at least
 * 30 characters that end in a run of one repeated character, where the total width is within 20
 * columns of Width. Adjust then adds or removes copies of that last character.
 */
using System.Collections.Generic;

namespace Melnovan.CBrush
{
	////////////////////////////////////////////////////////////////
	/// <summary>
	/// 区切りコメントブラシ
	/// </summary>
	public class SeparatorCommentBrush
		: IBrush
	{
		private int width;

		public string GetDescription()
		{
			return "区切りコメントの長さを揃えます。\r\n" +
				"区切りコメントとは、「//********」のような行コメントです。\r\n" +
				"文字を並べた区切り線です。";
		}

		////////////////////////////////////////////////////////////
		public List<Line> Exec(List<Line> lines, Environment env)
		{
			this.width = env.GetInt("Width", 80);
			if (this.width < 10) this.width = 10;

			for (int i = 0; i < lines.Count; i++) {
				Line line = lines[i];
				if (line.Body == null && line.Comment != null) {
					string comment = line.Comment;
					if (Check(line.CommentPos, comment)) {
						comment = Adjust(line.CommentPos, comment);
						if (line.Comment != comment) {
							lines[i] = new Line(line.Indent, null, comment, line.CommentPos);
						}
					}
				}
			}
			return lines;
		}

		////////////////////////////////////////////////////////////
		private bool Check(int pos, string comment)
		{
			if (comment.Length < 30) {
				return false;
			}
			char c = comment[comment.Length - 1];
			// For a two-column character, the last 15 characters must all be that character. For a
			// one-column character, the last 30 may mix it with '+'.
			if (CharWidth.Get(c) == 2) {
				for (int i = comment.Length - 15; i < comment.Length; i++) {	//	日本語文字系は15文字以上繋げる
					if (comment[i] != c) return false;
				}
			}
			else {
				for (int i = comment.Length - 30; i < comment.Length; i++) {
					if (comment[i] != '+' && comment[i] != c) return false;
				}
			}
			// w is the end column, counting two columns before the comment text. With Width 80,
			// only w from 60 to 100 is accepted.
			int w = pos + 2 + CharWidth.Get(comment);
			if (w < this.width - 20 || this.width + 20 < w) {
				return false;
			}
			return true;
		}

		////////////////////////////////////////////////////////////
		private string Adjust(int pos, string comment)
		{
			int w = CharWidth.Get(comment);
			// d is the overrun in columns. With pos 4, a text width of 66 and Width 80, d = -8, so
			// 8 one-column characters are added, or 4 two-column ones.
			int d = pos + 2 + w - this.width;
			char c = comment[comment.Length - 1];
			int wc = CharWidth.Get(c);
			// Padding rounds down and trimming rounds up, so the result never passes Width. With
			// wc = 2, d = -1 is left as it is, and d = 3 removes 2 characters.
			if (d <= -wc) {		//	足りない
				return comment + new string(c, -d / wc);
			}
			else if (d > 0) {	//	余る
				return comment.Substring(0, comment.Length - (d + wc - 1) / wc);
			}
			else {	//	許容範囲
				return comment;
			}
		}
	}
}
