/*
 * Defines the marker characters placed in line bodies around literal and block-comment interiors,
 * plus the integer codes for tokens.
 */
namespace Melnovan.CBrush
{
	////////////////////////////////////////////////////////////////
	/// <summary>
	/// C言語スタイル (リテラルとコメントの印)
	/// </summary>
	partial class CStyle
	{
		/// <summary>
		/// 無視の始まり。リテラルやブロックコメントの内側の始まり
		/// </summary>
		public const char ignoreToken = '\x0f';

		/// <summary>
		/// 無視の終わり。リテラルやブロックコメントの内側の終わり
		/// </summary>
		public const char viewToken = '\x0e';
	}

	////////////////////////////////////////////////////////////////
	/// <summary>
	/// CStyle.GetToken の返すトークン。2文字のトークンは (1文字目 &lt;&lt; 8) | 2文字目
	/// </summary>
	static class Token
	{
		public const int end = -1;
		public const int comment = CStyle.ignoreToken;
		public const int stringConst = '"';
		public const int numberConst = '0';
		/// <summary>
		/// The three-character token is packed with a 16-bit shift: '.' is 46, so the code is
		/// 46·65536 + 46·256 + 46 = 3026478.
		/// </summary>
		public const int varParameter = ('.' << 16) | ('.' << 8) | '.';
		public const int rarrow = ('-' << 8) | '>';
		public const int lblockComment = ('/' << 8) | '*';
		public const int rblockComment = ('*' << 8) | '/';
	}
}
