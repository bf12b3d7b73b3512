using System;
using System.Collections.Generic;

namespace Melnovan.CBrush
{
	/// <summary>
	/// ブラシ
	/// </summary>
	public interface IBrush
	{
		/// <summary>
		/// 実行します
		/// </summary>
		/// <param name="lines">行</param>
		/// <param name="env">環境</param>
		List<Line> Exec(List<Line> lines, Environment env);
		
		/// <summary>
		/// 名前と説明を簡単に返します
		/// </summary>
		string GetDescription();
	}
}
