using System;

namespace Melnovan.CBrush
{
	/// <summary>
	/// 一行
	/// </summary>
	public class Line
	{
		/// <summary>
		/// コード部分のインデント数
		/// </summary>
		public readonly int Indent;
		
		/// <summary>
		/// コード部分
		/// </summary>
		public readonly string Body;
		
		/// <summary>
		/// コメント部分
		/// </summary>
		public readonly string Comment;
		
		/// <summary>
		/// コメント部分の位置。インデント数
		/// </summary>
		public readonly int CommentPos;
		
		/// <summary>
		/// 印
		/// </summary>
		public int Mark = -1;
		
		/// <summary>
		/// 一行を生成します
		/// </summary>
		/// <param name="indent">インデント数</param>
		/// <param name="body">コード部分</param>
		/// <param name="comment">コメント部分</param>
		/// <param name="commentPos">コメントの位置</param>
		public Line(int indent, string body, string comment, int commentPos)
		{
			if (indent < 0) {
				indent = 0;
			}
			Indent = indent;
			
			// Only spaces and newlines are trimmed; a body left empty stays null, so a non-null
			// Body is never empty.
			if (body != null) { body=body.Trim(' ', '\n'); }
			if (body != null && body.Length > 0) {
				Body = body;
			}
			
			if (comment != null) {
				// An all-blank comment stays non-null, so the line still counts as non-empty.
				comment = comment.TrimEnd();
				Comment = comment;
				CommentPos = commentPos;
			}
		}
		
		/// <summary>
		/// 一行を生成します
		/// </summary>
		/// <param name="indent">インデント数</param>
		/// <param name="body">コード部分</param>
		public Line(int indent, string body)
		{
			if (indent < 0) {
				indent = 0;
			}
			Indent = indent;
			
			if (body != null) { body=body.Trim(' ', '\n'); }
			if (body != null && body.Length > 0) {
				Body = body;
			}
		}
		
		/// <summary>
		/// 空行かどうかを返します
		/// </summary>
		public bool IsEmpty
		{
			get {
				if (Body != null) { return false; }  // コードあり
				if (Comment != null) { return false; }  // コメントあり
				return true;
			}
		}
		
		/// <summary>
		/// プリプロセシング命令行かどうかを返します
		/// </summary>
		public bool IsPreprocess
		{
			get {
				if (Body == null) { return false; }  // コードなし
				// Body is never empty when non-null, so index 0 exists.
				return Body[0] == '#';
			}
		}
		
		/// <summary>
		/// 'ラベル:'または'case 定数式:'の形式ならtrue
		/// </summary>
		public bool IsLabeled
		{
			get {
				if (Body == null) { return false; }  // コードなし
				if (Body.StartsWith("case ")) { return true; }
				
				// Read identifier characters, then skip spaces; the next character must be a
				// single ':'. For example "end :" is a label, "std::cout" is not.
				int k = 0;
				char c = ' ';
				for ( ; k<Body.Length ; k++) {
					c = Body[k];
					if ( !(char.IsLetterOrDigit(c)||c=='_') ) { break; }
				}
				if (k == 0) { return false; }
				while (k < Body.Length) {
					c = Body[k];
					if (c != ' ') { break; }
					k++;
				}
				if (c != ':') { return false; }
				k++;
				if (k < Body.Length && Body[k]==':') { return false; }  // XXX::関数名
				return true;
			}
		}
		
		/// <summary>
		/// ２つの行が等しいか調べます
		/// </summary>
		/// <param name="left">調べる行</param>
		/// <param name="right">調べる行</param>
		public static bool Compare(Line left, Line right)
		{
			if (left == right) { return true; }  // 参照が同じ
			
			// Indent is compared only when both bodies exist, and CommentPos only when both
			// comments exist; a null argument throws unless both are the same reference.
			if (left.Body == null) {
				if (right.Body != null) { return false; }
			} else {
				if (left.Body != right.Body) { return false; }
				if (left.Indent != right.Indent) { return false; }
			}
			
			if (left.Comment == null) {
				if (right.Comment != null) { return false; }
			} else {
				if (left.Comment != right.Comment) { return false; }
				if (left.CommentPos != right.CommentPos) { return false; }
			}

			return true;
		}
	}
}
