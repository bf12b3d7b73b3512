using System;
using System.Text;
using System.Collections.Generic;

namespace Melnovan.CBrush
{
	////////////////////////////////////////////////////////////////
	/// <summary>
	/// ブロックコメント消去ブラシ
	/// </summary>
	public class RemoveBlockCommentBrush
		: BaseBrush 
	{
		private bool comment;
		private Line buffer;

		public override string GetDescription()
		{
			return "全てのブロックコメントを削除します。";
		}

		////////////////////////////////////////////////////////////
		protected override List<Line> PreProcess(List<Line> lines)
		{
			this.comment = false;
			this.buffer = null;
			return lines;
		}

		////////////////////////////////////////////////////////////
		protected override bool ProcessLine(Line line)
		{
			// The local copy records whether the previous line ended inside a comment. Convert may
			// change the field for this line.
			bool comment = this.comment;
			string b = Convert(line.Body);
			if (line.Body != b) {
				line = new Line(line.Indent, b, line.Comment, line.CommentPos);
			}
			if (comment) {
				int indent = this.buffer.Indent;
				string body = this.buffer.Body;
				this.buffer = null;
				if (b.Length > 0) {
					body += ' ' + b;
				}
				// The joined line keeps the buffered line's indent but takes this line's trailing
				// comment and its position.
				line = new Line(indent, body, line.Comment, line.CommentPos);
			}
			// If a comment is still open after this line, the line is held rather than added.
			if (this.comment) {
				this.buffer = line;
			}
			else {
				lines.Add(line);
			}
			return true;
		}

		////////////////////////////////////////////////////////////
		protected override List<Line> PostProcess(List<Line> lines)
		{
			if (this.buffer != null) {
				lines.Add(this.buffer);
			}
			return lines;
		}

		////////////////////////////////////////////////////////////
		private string Convert(string body)
		{
			StringBuilder sb = new StringBuilder();
			int space = 0;
			bool ignore = false;
			for (int i = 0; i < body.Length; i++) {
				char c0 = body[i];
				char c = (ignore && c0 >= ' ') ? CStyle.ignoreToken : c0;
				// A '\0' sentinel past the end means a last '/' or '*' never completes a marker.
				char c1 = i + 1 < body.Length ? body[i + 1] : '\0';
				if (this.comment) {
					if (c == '*' && c1 == '/') {
						this.comment = false;
						i ++;
					}
				}
				else if (c == ' ') {
					space ++;
				}
				else if (c == '\n') {
					space = 0;
					sb.Append(c);
				}
				else if (c == '/' && c1 == '*') {
					this.comment = true;
					i ++;
				}
				else {
					if (space > 0) {
						sb.Append(' ', space);
						space = 0;
					}
					sb.Append(c0);
				}
				switch (c) {
				case CStyle.ignoreToken: ignore = true ; break;
				case CStyle.viewToken  : ignore = false; break;
				}
			}
			return sb.ToString();
		}
	}
}
