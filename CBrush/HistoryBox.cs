/*
 * List box that holds an undo history of line lists: an entry for the original source, then one
 * entry per applied step. Selecting an entry, directly or through Undo and Redo, raises
 * IndexChanged, so a listener can show that entry's lines through Selected. Add first drops every
 * entry after the current one, so a new step replaces the redo part.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Melnovan.CBrush {

	internal class HistoryBox : ListBox {

		private class Entry {
			public readonly List<Line> Lines;
			public readonly bool Changed;
			public readonly string Name;
			public Entry(List<Line> lines, bool changed, string name) {
				Lines = lines;
				Changed = changed;
				Name = name;
			}
			public override string ToString() { return Name; }
		}
		public event EventHandler IndexChanged;
		/// <summary>
		/// Set while Clear rebuilds the list, so the reset raises no IndexChanged.
		/// </summary>
		private bool clearing = false;

		public HistoryBox() {
			BorderStyle = BorderStyle.None;
			DrawMode = DrawMode.OwnerDrawFixed;
			IntegralHeight = false;
		}
		public int Index { get { return SelectedIndex; } }
		public int Length { get { return Items.Count; } }
		/// <summary>
		/// Needs a selection; with none, SelectedItem is null and reading Lines throws.
		/// </summary>
		public List<Line> Selected { get { return ((Entry)SelectedItem).Lines; } }

		public void Clear(List<Line> lines) {
			clearing = true;
			try {
				Items.Clear();
				Items.Add(new Entry(lines, true, "(元のソース)"));
				SelectedIndex = 0;
			} finally {
				clearing = false;
			}
		}
		public void Add(List<Line> lines, bool changed, IBrush brush, string name) {
			while(Items.Count > SelectedIndex + 1) Items.RemoveAt(Items.Count - 1);
			Items.Add(new Entry(lines, changed, name));
			SelectedIndex = Items.Count - 1;
		}
		public void Undo() {
			if(SelectedIndex > 0) SelectedIndex--;
		}
		public void Redo() {
			if(SelectedIndex + 1 < Items.Count) SelectedIndex++;
		}
		public MacroBrush CreateMacro(Dictionary<string, IBrush> brushes) {
			// Entry 0 is the original source, so the steps start at 1. With entries original, A,
			// B, C and B selected, the macro is A then B. Returns null when nothing is selected or
			// only the original is.
			if(SelectedIndex <= 0) return null;
			MacroBrush macro = new MacroBrush(brushes);
			for(int i = 1;i <= SelectedIndex;i++) macro.Add(((Entry)Items[i]).Name);
			return macro;
		}
		protected override void OnSelectedIndexChanged(EventArgs arg) {
			base.OnSelectedIndexChanged(arg);
			if(!clearing && IndexChanged != null) IndexChanged(this, arg);
		}
		protected override void OnDrawItem(DrawItemEventArgs arg) {
			arg.DrawBackground();
			if(arg.Index < 0 || arg.Index >= Items.Count) return;
			Entry entry = (Entry)Items[arg.Index];
			Color color = (arg.State & DrawItemState.Selected) != 0 ? SystemColors.HighlightText : ForeColor;
			// Entries with Changed false are drawn in grey, even when they are selected.
			if(!entry.Changed) color = SystemColors.GrayText;
			TextRenderer.DrawText(arg.Graphics, entry.Name, Font, arg.Bounds, color, TextFormatFlags.Left | TextFormatFlags.NoPrefix);
		}
	}
}
