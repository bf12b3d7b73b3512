/*
 * Splits a line body just before the first "else" that is not at index 0, outside square brackets
 * and hidden spans. Both parts keep the indent, and only the second part keeps the line comment.
 */
namespace Melnovan.CBrush
{
	////////////////////////////////////////////////////////////////
	/// <summary>
	/// else前改行ブラシ
	/// </summary>
	public class ElseHeadBrush
		: BaseBrush
	{
		public override string GetDescription()
		{
			return "「else」の前で改行します。";
		}

		////////////////////////////////////////////////////////////
		protected override bool ProcessLine(Line line)
		{
			string body = line.Body;
			int i = CStyle.SearchWord(body, "else");
			if (i <= 0) return false;
			string head = body.Substring(0, i);
			string foot = body.Substring(i);
			lines.Add(new Line(line.Indent, head));
			lines.Add(new Line(line.Indent, foot, line.Comment, line.CommentPos));
			return true;
		}
	}
}
