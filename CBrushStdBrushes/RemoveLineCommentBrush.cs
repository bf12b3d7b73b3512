/*
 * Clears every line comment in place. Each affected entry is replaced by a Line with the same
 * indent and body, so comment-only lines stay as lines with a null body and no comment. The same
 * list is returned.
 */
using System;
using System.Collections.Generic;

namespace Melnovan.CBrush
{
	////////////////////////////////////////////////////////////////
	/// <summary>
	/// 行コメント消去ブラシ
	/// </summary>
	public class RemoveLineCommentBrush
		: IBrush
	{
		public string GetDescription()
		{
			return "全ての行コメントを削除します。";
		}

		////////////////////////////////////////////////////////////
		public List<Line> Exec(List<Line> lines, Environment env)
		{
			for (int i = 0; i < lines.Count; i++) {
				Line line = lines[i];
				if (line.Comment != null) {
					lines[i] = new Line(line.Indent, line.Body);
				}
			}
			return lines;
		}
	}
}
