/*
 * Clears line comments with RemoveLineCommentBrush and then block comments with
 * RemoveBlockCommentBrush. Because line comments go first, the lines that the block pass joins
 * carry no line comment.
 */
using System;
using System.Collections.Generic;

namespace Melnovan.CBrush
{
	////////////////////////////////////////////////////////////////
	/// <summary>
	/// コメント消去ブラシ
	/// </summary>
	public class RemoveCommentBrush
		: IBrush
	{
		private readonly IBrush lineCommentBrush = new RemoveLineCommentBrush ();
		private readonly IBrush blockCommentBrush = new RemoveBlockCommentBrush();

		public string GetDescription()
		{
			return "全ての行コメントとブロックコメントを削除します。";
		}

		////////////////////////////////////////////////////////////
		public List<Line> Exec(List<Line> lines, Environment env)
		{
			lines = this.lineCommentBrush.Exec (lines, env);	//	行コメント消去
			lines = this.blockCommentBrush.Exec(lines, env);	//	ブロックコメント消去
			return lines;
		}
	}
}
