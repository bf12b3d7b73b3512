/*
 * Removes empty block comments with EmptyBlockCommentBrush, places comments with
 * LocateCommentBrush, and then clears empty line comments. A line's empty comment is cleared only
 * when its position lies right of the line's indent. Comment-only lines and comments at or left of
 * the indent keep their comment.
 */
using System;
using System.Collections.Generic;

namespace Melnovan.CBrush
{
	////////////////////////////////////////////////////////////////
	/// <summary>
	/// 空行コメントブラシ
	/// </summary>
	public class EmptyCommentBrush
		: IBrush 
	{
		private readonly IBrush locateCommentBrush = new LocateCommentBrush();
		private readonly IBrush emptyBlockCommentBrush = new EmptyBlockCommentBrush();

		public string GetDescription()
		{
			return "空のコメントを削除します。\r\n" +
				"ただし、左出や単独の行コメントは、そのままにします。";
		}

		////////////////////////////////////////////////////////////
		public List<Line> Exec(List<Line> lines, Environment env)
		{
			lines = this.emptyBlockCommentBrush.Exec(lines, env);	//	空ブロックコメント
			lines = this.locateCommentBrush.Exec(lines, env);	//	コメント定位置
			for (int i = 0; i < lines.Count; i++) {
				Line line = lines[i];
				// Comment is non-null but empty, and CommentPos > Indent. The line is rebuilt with
				// the same indent and body and no comment.
				if (line.Comment != null && line.Comment.Length <= 0
						&& line.Indent < line.CommentPos) {
					line = new Line(line.Indent, line.Body);
					lines[i] = line;
				}
			}
			return lines;
		}
	}
}
