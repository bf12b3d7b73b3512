/*
 * Carries the brush and its tree-node text that BrushBox reports through BrushClick.
 */
using System.Windows.Forms;

namespace Melnovan.CBrush {
	internal class BrushListEventArgs {
		public readonly IBrush Brush;
		public readonly string Name;
		public BrushListEventArgs(IBrush brush, string name) {
			Brush = brush;
			Name = name;
		}
	}
}
