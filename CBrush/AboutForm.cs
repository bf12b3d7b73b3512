/*
 * Fixed-size dialog that shows the product name and assembly version and closes with its OK
 * button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Melnovan.CBrush {

	internal class AboutForm : Form {

		private Label label;
		private Button okButton;

		private void InitializeComponent() {
			label = new Label();
			okButton = new Button();
			SuspendLayout();
			// 
			// label
			// 
			label.Location = new Point(12, 12);
			label.Name = "label";
			label.Size = new Size(236, 48);
			label.Text = Application.ProductName + "\r\nバージョン " + typeof(AboutForm).Assembly.GetName().Version;
			// 
			// okButton
			// 
			okButton.DialogResult = DialogResult.OK;
			okButton.Location = new Point(173, 66);
			okButton.Name = "okButton";
			okButton.Size = new Size(75, 23);
			okButton.TabIndex = 0;
			okButton.Text = "OK";
			// 
			// AboutForm
			// 
			AcceptButton = okButton;
			CancelButton = okButton;
			AutoScaleDimensions = new SizeF(6F, 12F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(260, 101);
			Controls.Add(label);
			Controls.Add(okButton);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "AboutForm";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "バージョン情報";
			ResumeLayout(false);
		}

		public AboutForm() {
			InitializeComponent();
		}
	}
}
