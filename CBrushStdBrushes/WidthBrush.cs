/*
 * Folds lines that are too wide. ProcessLine measures the widest row of a body in display columns
 * with CharWidth. If the indent plus that width reaches Width, Folder splits the body into rows.
 * The first row keeps the line's indent, the later rows are indented by the Indent setting, and
 * only the last row keeps the line comment. PostProcess then runs MergeBrush and MoveCommentBrush1
 * over the whole result.
 */
using System.Collections.Generic;

namespace Melnovan.CBrush
{
	////////////////////////////////////////////////////////////////
	/// <summary>
	/// 行幅ブラシ
	/// </summary>
	public class WidthBrush
		: BaseBrush
	{
		private readonly IBrush mergeBrush = new MergeBrush();
		private readonly IBrush moveCommentBrush = new MoveCommentBrush1();
		private int width;
		private int indent;

		public override string GetDescription()
		{
			return "長い行について、折り返したり、行コメントを動かしたりします。";
		}

		////////////////////////////////////////////////////////////
		protected override List<Line> PreProcess(List<Line> lines)
		{
			this.width = env.GetInt("Width", 80);
			if (this.width < 10) this.width = 10;

			this.indent = env.GetInt("Indent", 4);
			// Width is raised to at least 10 and Indent to at least 1, so the fold width and row
			// step cannot drop to zero or below.
			if (this.indent < 1) this.indent = 1;

			return lines;
		}

		////////////////////////////////////////////////////////////
		protected override bool ProcessLine(Line line)
		{
			string body = line.Body;
			int depth = 0;
			int len = 0;
			foreach (char c in body) {
				if (c == '\n') {
					// depth ends up as the widest row, not the total length, for a body that
					// already holds several rows.
					if (depth < len) {
						depth = len;
					}
					len = 0;
				}
				else {
					len += CharWidth.Get(c);
				}
			}
			if (depth < len) {
				depth = len;
			}
			// With Width 80, indent 8 and a widest row of 72, 8 + 72 is not below 80, so the line
			// is folded.
			if ((line.Indent + depth) < this.width) {
				return false;
			}
			// Folder is given the columns left after the indent, minus one.
			Folder folder = new Folder(body, this.width - line.Indent - 1, this.indent);
			string[] row = folder.Exec();
			// If Folder gives back the body unchanged as a single row, the line is treated as not
			// handled.
			if (row.Length == 1 && line.Body == row[0]) return false;
			int i = 0;
			int d = 0;
			// d starts at 0, so only the rows after the first are pushed right by the Indent
			// setting.
			for (; i < row.Length - 1; i++) {
				lines.Add(new Line(line.Indent + d, row[i]));
				d = this.indent;
			}
			lines.Add(new Line(line.Indent + d, row[i], line.Comment, line.CommentPos));
			return true;
		}

		////////////////////////////////////////////////////////////
		protected override List<Line> PostProcess(List<Line> lines)
		{
			lines = mergeBrush.Exec(lines, env);
			lines = moveCommentBrush.Exec(lines, env);	//	コメント位置修正後にコメントがはみ出た行をチェック
			return lines;
		}
	}
}
