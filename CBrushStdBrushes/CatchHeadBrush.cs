/*
 * Splits a line body just before the first "catch" or "finally" that is not at index 0, outside
 * square brackets and hidden spans. The head takes no line comment, and the foot keeps the
 * original comment and its position.
 */
namespace Melnovan.CBrush
{
	////////////////////////////////////////////////////////////////
	/// <summary>
	/// catch前改行ブラシ
	/// </summary>
	public class CatchHeadBrush
		: BaseBrush
	{
		private static string[] words = { "catch", "finally" };

		public override string GetDescription()
		{
			return "「catch」の前で改行します。\r\n" +
				"「finally」の前でも改行します。";
		}

		////////////////////////////////////////////////////////////
		protected override bool ProcessLine(Line line)
		{
			string body = line.Body;
			int i = CStyle.SearchWord(body, words);
			// i <= 0 covers both "keyword absent" and "keyword already starts the body". In both
			// cases nothing is added and false is returned.
			if (i <= 0) return false;
			string head = body.Substring(0, i);
			string foot = body.Substring(i);
			lines.Add(new Line(line.Indent, head));
			lines.Add(new Line(line.Indent, foot, line.Comment, line.CommentPos));
			return true;
		}
	};
}
