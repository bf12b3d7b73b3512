namespace Melnovan.CBrush {

partial class MainForm {
	private System.ComponentModel.IContainer components=null;

	protected override void Dispose( bool disposing ){
		if( disposing && components!=null ){
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent(){
		System.ComponentModel.ComponentResourceManager resources=new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
		this.execButton=new System.Windows.Forms.Button();
		this.pathLabel=new System.Windows.Forms.Label();
		this.pathBox=new System.Windows.Forms.TextBox();
		this.folderBrowserDialog=new System.Windows.Forms.FolderBrowserDialog();
		this.listLabel=new System.Windows.Forms.Label();
		this.folderButton=new System.Windows.Forms.Button();
		this.extLabel=new System.Windows.Forms.Label();
		this.extBox=new System.Windows.Forms.ComboBox();
		this.listView=new System.Windows.Forms.ListView();
		this.nameColumn=new System.Windows.Forms.ColumnHeader();
		this.SuspendLayout();
		//
		// execButton
		//
		this.execButton.Anchor=System.Windows.Forms.AnchorStyles.Bottom|System.Windows.Forms.AnchorStyles.Right;
		this.execButton.Location=new System.Drawing.Point(142,388);
		this.execButton.Name="execButton";
		this.execButton.Size=new System.Drawing.Size(150,43);
		this.execButton.TabIndex=7;
		this.execButton.Text="フォルダ内のソースに一括してブラシをかける。";
		this.execButton.UseVisualStyleBackColor=true;
		this.execButton.Click+=new System.EventHandler(this.OnExec);
		//
		// pathLabel
		//
		this.pathLabel.AutoSize=true;
		this.pathLabel.Location=new System.Drawing.Point(12,9);
		this.pathLabel.Name="pathLabel";
		this.pathLabel.Size=new System.Drawing.Size(68,12);
		this.pathLabel.TabIndex=0;
		this.pathLabel.Text="ソースフォルダ";
		//
		// pathBox
		//
		this.pathBox.AllowDrop=true;
		this.pathBox.Anchor=System.Windows.Forms.AnchorStyles.Top|System.Windows.Forms.AnchorStyles.Left|System.Windows.Forms.AnchorStyles.Right;
		this.pathBox.Location=new System.Drawing.Point(12,24);
		this.pathBox.Name="pathBox";
		this.pathBox.Size=new System.Drawing.Size(280,19);
		this.pathBox.TabIndex=1;
		this.pathBox.DragDrop+=new System.Windows.Forms.DragEventHandler(this.OnDragDrop);
		this.pathBox.DragEnter+=new System.Windows.Forms.DragEventHandler(this.OnDragEnter);
		//
		// folderBrowserDialog
		//
		this.folderBrowserDialog.ShowNewFolderButton=false;
		//
		// listLabel
		//
		this.listLabel.AutoSize=true;
		this.listLabel.Location=new System.Drawing.Point(10,117);
		this.listLabel.Name="listLabel";
		this.listLabel.Size=new System.Drawing.Size(32,12);
		this.listLabel.TabIndex=5;
		this.listLabel.Text="ブラシ";
		//
		// folderButton
		//
		this.folderButton.Anchor=System.Windows.Forms.AnchorStyles.Top|System.Windows.Forms.AnchorStyles.Right;
		this.folderButton.Location=new System.Drawing.Point(238,49);
		this.folderButton.Name="folderButton";
		this.folderButton.Size=new System.Drawing.Size(54,23);
		this.folderButton.TabIndex=2;
		this.folderButton.Text="参照";
		this.folderButton.UseVisualStyleBackColor=true;
		this.folderButton.Click+=new System.EventHandler(this.OnFolderClick);
		//
		// extLabel
		//
		this.extLabel.AutoSize=true;
		this.extLabel.Location=new System.Drawing.Point(12,63);
		this.extLabel.Name="extLabel";
		this.extLabel.Size=new System.Drawing.Size(41,12);
		this.extLabel.TabIndex=3;
		this.extLabel.Text="拡張子";
		//
		// extBox
		//
		this.extBox.Items.AddRange(new object[]{
			"*.c; *.h",
			"*.c; *.cpp; *.h",
			"*.cs",
			"*.java"});
		this.extBox.Location=new System.Drawing.Point(12,78);
		this.extBox.Name="extBox";
		this.extBox.Size=new System.Drawing.Size(151,20);
		this.extBox.TabIndex=4;
		this.extBox.Text="*.c; *.h";
		//
		// listView
		//
		this.listView.Anchor=System.Windows.Forms.AnchorStyles.Top|System.Windows.Forms.AnchorStyles.Bottom|System.Windows.Forms.AnchorStyles.Left|System.Windows.Forms.AnchorStyles.Right;
		this.listView.CheckBoxes=true;
		this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[]{
			this.nameColumn});
		this.listView.HeaderStyle=System.Windows.Forms.ColumnHeaderStyle.None;
		this.listView.Location=new System.Drawing.Point(12,132);
		this.listView.MultiSelect=false;
		this.listView.Name="listView";
		this.listView.Size=new System.Drawing.Size(280,239);
		this.listView.TabIndex=6;
		this.listView.UseCompatibleStateImageBehavior=false;
		this.listView.View=System.Windows.Forms.View.Details;
		this.listView.ItemChecked+=new System.Windows.Forms.ItemCheckedEventHandler(this.OnItemChecked);
		//
		// nameColumn
		//
		this.nameColumn.Width=256;
		//
		// MainForm
		//
		this.AutoScaleDimensions=new System.Drawing.SizeF(6F,12F);
		this.AutoScaleMode=System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize=new System.Drawing.Size(304,443);
		this.Controls.Add(this.listView);
		this.Controls.Add(this.extBox);
		this.Controls.Add(this.extLabel);
		this.Controls.Add(this.folderButton);
		this.Controls.Add(this.listLabel);
		this.Controls.Add(this.pathBox);
		this.Controls.Add(this.pathLabel);
		this.Controls.Add(this.execButton);
		this.Icon=((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
		this.Name="MainForm";
		this.StartPosition=System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text="CBrush Batch";
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	private System.Windows.Forms.Button execButton;
	private System.Windows.Forms.Label pathLabel;
	private System.Windows.Forms.TextBox pathBox;
	private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
	private System.Windows.Forms.Label listLabel;
	private System.Windows.Forms.Button folderButton;
	private System.Windows.Forms.Label extLabel;
	private System.Windows.Forms.ComboBox extBox;
	private System.Windows.Forms.ListView listView;
	private System.Windows.Forms.ColumnHeader nameColumn;
}
}
