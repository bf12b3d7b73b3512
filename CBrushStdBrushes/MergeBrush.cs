/*
 * Joins lines that carry on a statement into the line before them, after MergeParenthesisBrush2
 * has run. Exec keeps an accumulated prev line. For each next line, Check decides from the bracket
 * and punctuation characters at the join whether to merge. Merge builds one Line whose body holds
 * both rows, split by '\n'. The result is a new list held in the lines field.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace Melnovan.CBrush
{
	////////////////////////////////////////////////////////////////
	/// <summary>
	/// 結合ブラシ
	/// </summary>
	public class MergeBrush
		: IBrush 
	{
		private readonly IBrush mergeParenthesisBrush = new MergeParenthesisBrush2();
		private List<Line> lines;

		public string GetDescription()
		{
			return "何行かに跨る文をできるだけ1行にまとめます。";
		}

		////////////////////////////////////////////////////////////
		public List<Line> Exec(List<Line> lines, Environment env)
		{
			lines = this.mergeParenthesisBrush.Exec(lines, env);	//	かっこ内を1行にまとめる
			this.lines = new List<Line>();
			// prev holds the merged result, so a run of deeper-indented lines keeps joining into
			// the same line until Check refuses.
			Line prev = null;
			foreach (Line line in lines) {
				if (prev == null) {
					prev = line;
					continue;
				}

				if (Check(prev, line)) {
					prev = Merge(prev, line);
				}
				else {
					this.lines.Add(prev);
					prev = line;
				}
			}
			if (prev != null) {
				this.lines.Add(prev);
			}
			return this.lines;
		}

		////////////////////////////////////////////////////////////
		private static bool Check(Line line1, Line line2)
		{
			// Comment-only lines (null body) and preprocessor lines are never joined.
			if (line1.Body == null || line1.IsPreprocess) {
				return false;
			}
			if (line2.Body == null || line2.IsPreprocess) {
				return false;
			}
			// A line is joined only when it is indented deeper than the one before it.
			if (line1.Indent >= line2.Indent) {
				return false;
			}

			char e0 = (line1.Body.Length < 2) ? ' ' : line1.Body[line1.Body.Length - 2];
			char e  = line1.Body[line1.Body.Length - 1];

			char s  = line2.Body[0];
			char s1 = (line2.Body.Length < 2) ? ' ' : line2.Body[1];

			//	トークン途中で区切らない
			if (e == CStyle.viewToken ||
					s == CStyle.ignoreToken) {
				return false;
			}

			//	かっこで繋げる
			if (e == '[' || e == '(' ||
					s == ']' || s == ')') {
				// The order of the tests sets priority. An open bracket at the end, or a closing
				// bracket at the start, joins the lines before any of the later refusals is
				// checked.
				return true;
			}

			//	かっこで始まる行は繋げない
			if (e == '{') {
				return false;
			}

			//	ラベル行は繋げない
			if (e == ':' && line1.IsLabeled) {
				return false;
			}

			//	文末では繋げない
			if (e == ';' || e == ',') {
				return false;
			}

			//	ブロックコメント行末で繋げない
			if (e == '/' && e0 == '*') {
				return false;
			}

			//	2行目行頭であら終わり
			if (s == ';' || s == ',') {
				// A line that starts with ';' or ',' is joined even if the earlier line ends with
				// ')' or another token that the later tests would refuse.
				return true;
			}

			//	行末かっこでは繋げない
			if (e == '}') {
				return false;
			}

			//	行頭かっこでは繋げない
			if (s == '{' || s == '}') {
				return false;
			}

			//	ブロックコメント行頭で繋げない
			if (s == '/' && s1 == '*') {
				return false;
			}

			return true;
		}

		////////////////////////////////////////////////////////////
		private static Line Merge(Line line1, Line line2)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(line1.Body);
			// The first line's comment is kept inside the body as a block comment that wraps a
			// hidden span, so later scanners pass over its text.
			if (line1.Comment != null && line1.Comment.Length > 0) {
				sb.Append(" /*");
				sb.Append(CStyle.ignoreToken);
				sb.Append(line1.Comment);
				sb.Append(CStyle.viewToken);
				sb.Append("*/");
			}
			sb.Append('\n');
			string tab = "";
			// The extra indent of the second line is kept as spaces after the newline. With
			// indents 4 and 8, a 4-space tab is used.
			if (line2.Indent > line1.Indent) {
				tab = new string(' ', line2.Indent - line1.Indent);
				sb.Append(tab);
			}
			// Newlines already in the second body get the same tab, so a body with several rows
			// keeps its relative layout.
			sb.Append(line2.Body.Replace("\n", '\n' + tab));
			// The merged line takes the first line's indent and the second line's comment.
			return new Line(line1.Indent, sb.ToString(), line2.Comment, line2.CommentPos);
		}
	}
}
