/*
 * Runs LocateCommentBrush and then builds a new list without the lines that hold only a line
 * comment placed left of their indent.
 */
using System;
using System.Collections.Generic;

namespace Melnovan.CBrush
{
	////////////////////////////////////////////////////////////////
	/// <summary>
	/// 左出しコメント消去ブラシ
	/// </summary>
	public class RemoveLeftCommentBrush
		: IBrush 
	{
		private readonly IBrush locateCommentBrush = new LocateCommentBrush();
		private List<Line> lines;

		public string GetDescription()
		{
			return "左出の行コメントを削除します。";
		}

		////////////////////////////////////////////////////////////
		public List<Line> Exec(List<Line> lines, Environment env)
		{
			lines = this.locateCommentBrush.Exec (lines, env);	//	コメント定位置
			this.lines = new List<Line>();
			foreach (Line line in lines) {
				// A line is kept when it has no comment, has a body, or has its comment at or
				// right of its indent.
				if (line.Comment == null || line.Body != null ||
						line.CommentPos >= line.Indent) {
					this.lines.Add(line);
				}
			}
			return this.lines;
		}
	}
}
