/*
 * Dialog for editing a macro. SetMacro fills the step list from a MacroBrush and keeps its brush
 * dictionary, and the user then renames the macro or deletes steps. GetMacro builds a new
 * MacroBrush from the remaining names over that same dictionary, or returns null when no steps
 * remain.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Melnovan.CBrush {

	using Dictionary = System.Collections.Generic.Dictionary<string, IBrush>;

	internal class MacroForm : Form {

		private Label nameLabel;
		private TextBox nameBox;
		private Label stepLabel;
		private ListBox stepList;
		private Button deleteButton;
		private Button okButton;
		private Button cancelButton;

		private void InitializeComponent() {
			nameLabel = new Label();
			nameBox = new TextBox();
			stepLabel = new Label();
			stepList = new ListBox();
			deleteButton = new Button();
			okButton = new Button();
			cancelButton = new Button();
			SuspendLayout();
			// 
			// nameLabel
			// 
			nameLabel.AutoSize = true;
			nameLabel.Location = new Point(12, 9);
			nameLabel.Name = "nameLabel";
			nameLabel.Text = "マクロ名";
			// 
			// nameBox
			// 
			nameBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			nameBox.Location = new Point(12, 24);
			nameBox.Name = "nameBox";
			nameBox.Size = new Size(260, 19);
			nameBox.TabIndex = 0;
			// 
			// stepLabel
			// 
			stepLabel.AutoSize = true;
			stepLabel.Location = new Point(12, 52);
			stepLabel.Name = "stepLabel";
			stepLabel.Text = "ブラシ (かける順)";
			// 
			// stepList
			// 
			stepList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			stepList.IntegralHeight = false;
			stepList.Location = new Point(12, 67);
			stepList.Name = "stepList";
			stepList.Size = new Size(260, 150);
			stepList.TabIndex = 1;
			// 
			// deleteButton
			// 
			deleteButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			deleteButton.Location = new Point(12, 226);
			deleteButton.Name = "deleteButton";
			deleteButton.Size = new Size(75, 23);
			deleteButton.TabIndex = 2;
			deleteButton.Text = "削除";
			deleteButton.Click += new EventHandler(OnDeleteClick);
			// 
			// okButton
			// 
			okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			okButton.DialogResult = DialogResult.OK;
			okButton.Location = new Point(116, 226);
			okButton.Name = "okButton";
			okButton.Size = new Size(75, 23);
			okButton.TabIndex = 3;
			okButton.Text = "OK";
			// 
			// cancelButton
			// 
			cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Location = new Point(197, 226);
			cancelButton.Name = "cancelButton";
			cancelButton.Size = new Size(75, 23);
			cancelButton.TabIndex = 4;
			cancelButton.Text = "キャンセル";
			// 
			// MacroForm
			// 
			AcceptButton = okButton;
			CancelButton = cancelButton;
			AutoScaleDimensions = new SizeF(6F, 12F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(284, 261);
			Controls.Add(nameLabel);
			Controls.Add(nameBox);
			Controls.Add(stepLabel);
			Controls.Add(stepList);
			Controls.Add(deleteButton);
			Controls.Add(okButton);
			Controls.Add(cancelButton);
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "MacroForm";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "マクロ";
			ResumeLayout(false);
			PerformLayout();
		}
		private Dictionary brushes;

		public MacroForm() {
			InitializeComponent();
		}
		public string MacroName {
			get { return nameBox.Text.Trim(); }
			set { nameBox.Text = value; }
		}
		public void SetMacro(MacroBrush macro) {
			brushes = macro.Brushes;
			stepList.Items.Clear();
			for(int i = 0;i < macro.Length;i++) stepList.Items.Add(macro[i]);
		}
		public MacroBrush GetMacro() {
			if(stepList.Items.Count <= 0) return null;
			MacroBrush macro = new MacroBrush(brushes);
			foreach(string name in stepList.Items) macro.Add(name);
			return macro;
		}
		private void OnDeleteClick(object sender, EventArgs arg) {
			int i = stepList.SelectedIndex;
			if(i < 0) return;
			stepList.Items.RemoveAt(i);
			// Keeps the selection at the same position, or moves it to the new last item. Deleting
			// the only item leaves -1, which clears the selection.
			if(i >= stepList.Items.Count) i--;
			stepList.SelectedIndex = i;
		}
	}
}
