/*
 * Shifts every labelled line one column right of its indent; other lines come back unchanged
 * through BaseBrush.
 */
namespace Melnovan.CBrush
{
    public class LabelIndentBrush : BaseBrush
    {
        public override string GetDescription()
        {
            return "ラベルを1字文だけ右へ移動します。";
        }

        protected override bool ProcessLine(Line line)
        {
            if (!line.IsLabeled)
            {
                return false;
            }
            line = new Line(line.Indent + 1, line.Body, line.Comment, line.CommentPos);
            this.lines.Add(line);
            return true;
        }
    }
}
