using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Melnovan.CBrush {
	partial class MainForm {
		private System.ComponentModel.IContainer components;
		protected override void Dispose( bool disposing ) {
			if( disposing && (components != null) ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#region UI defined by WYSIWYG	
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.redoItem = new System.Windows.Forms.ToolStripMenuItem();
			this.split = new System.Windows.Forms.SplitContainer();
			this.vSplit = new System.Windows.Forms.SplitContainer();
			this.historyLabel = new System.Windows.Forms.Label();
			this.treeLabel = new System.Windows.Forms.Label();
			this.menuStrip = new System.Windows.Forms.MenuStrip();
			this.ファイルFToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ソースファイルを開くOToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.終了XToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.編集EToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.undoItem = new System.Windows.Forms.ToolStripMenuItem();
			this.clearHistoryItem = new System.Windows.Forms.ToolStripMenuItem();
			this.表示VToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.普通ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.概観ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.マクロMToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.addMacroItem = new System.Windows.Forms.ToolStripMenuItem();
			this.editMacroItem = new System.Windows.Forms.ToolStripMenuItem();
			this.deleteMacroItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ツールTToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ヘルプHToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ホームページを開くHToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.バージョン情報AToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.toolStrip = new System.Windows.Forms.ToolStrip();
			this.openButton = new System.Windows.Forms.ToolStripButton();
			this.saveButton = new System.Windows.Forms.ToolStripButton();
			this.undoButton = new System.Windows.Forms.ToolStripButton();
			this.redoButton = new System.Windows.Forms.ToolStripButton();
			this.timer = new System.Windows.Forms.Timer(this.components);
			this.panel = new SourcePanel();
			this.historyBox = new HistoryBox();
			this.brushBox = new BrushBox();
			this.一括整形ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.split.Panel1.SuspendLayout();
			this.split.Panel2.SuspendLayout();
			this.split.SuspendLayout();
			this.vSplit.Panel1.SuspendLayout();
			this.vSplit.Panel2.SuspendLayout();
			this.vSplit.SuspendLayout();
			this.menuStrip.SuspendLayout();
			this.toolStrip.SuspendLayout();
			this.SuspendLayout();
			//
			// redoItem
			//
			this.redoItem.Enabled = false;
			this.redoItem.Name = "redoItem";
			this.redoItem.ShortcutKeys = ((Keys)((Keys.Control | Keys.Y)));
			this.redoItem.Size = new System.Drawing.Size( 190, 22 );
			this.redoItem.Text = "やり直し(R)";
			this.redoItem.Click += new System.EventHandler( OnRedoClick );
			//
			// panel
			//
			this.panel.AllowDrop = true;
			this.panel.AutoScroll = true;
			this.panel.BackColor = System.Drawing.SystemColors.ControlDark;
			this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel.Font = new System.Drawing.Font( "ＭＳ ゴシック", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)) );
			this.panel.Location = new System.Drawing.Point( 0, 0 );
			this.panel.Name = "panel";
			this.panel.Overview = false;
			this.panel.Size = new System.Drawing.Size( 306, 273 );
			this.panel.TabIndex = 0;
			this.panel.DragDrop += new System.Windows.Forms.DragEventHandler( OnDragDrop );
			this.panel.DragEnter += new System.Windows.Forms.DragEventHandler( OnDragEnter );
			//
			// split
			//
			this.split.Dock = System.Windows.Forms.DockStyle.Fill;
			this.split.Location = new System.Drawing.Point( 0, 51 );
			this.split.Name = "split";
			this.split.Panel1.Controls.Add( this.panel );
			this.split.Panel2.Controls.Add( this.vSplit );
			this.split.Size = new System.Drawing.Size( 447, 273 );
			this.split.SplitterDistance = 306;
			this.split.TabIndex = 1;
			//
			// vSplit
			//
			this.vSplit.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vSplit.Location = new System.Drawing.Point(0, 0);
			this.vSplit.Name = "vSplit";
			this.vSplit.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.vSplit.Panel1.Controls.Add( this.historyLabel );
			this.vSplit.Panel1.Controls.Add( this.historyBox );
			this.vSplit.Panel2.AllowDrop = true;
			this.vSplit.Panel2.Controls.Add( this.treeLabel );
			this.vSplit.Panel2.Controls.Add( this.brushBox );
			this.vSplit.Panel2.DragDrop += new System.Windows.Forms.DragEventHandler( this.OnDragDropConf );
			this.vSplit.Panel2.DragEnter += new System.Windows.Forms.DragEventHandler( this.OnDragEnterConf );
			this.vSplit.Size = new System.Drawing.Size( 137, 273 );
			this.vSplit.SplitterDistance = 89;
			this.vSplit.TabIndex = 2;
			//
			// historyLabel
			//
			this.historyLabel.AutoSize = true;
			this.historyLabel.Location = new System.Drawing.Point( 0, 3 );
			this.historyLabel.Name = "historyLabel";
			this.historyLabel.Size = new System.Drawing.Size( 29, 12 );
			this.historyLabel.TabIndex = 1;
			this.historyLabel.Text = "履歴";
			this.historyLabel.Visible = false;
			//
			// historyBox
			//
			this.historyBox.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
			this.historyBox.BackColor = System.Drawing.Color.LightYellow;
			this.historyBox.Location = new System.Drawing.Point( 3, 18 );
			this.historyBox.Name = "historyBox";
			this.historyBox.Size = new System.Drawing.Size( 131, 71 );
			this.historyBox.TabIndex = 0;
			this.historyBox.Visible = false;
			this.historyBox.IndexChanged += new System.EventHandler( OnIndexChange );
			//
			// treeLabel
			//
			this.treeLabel.AutoSize = true;
			this.treeLabel.Location = new System.Drawing.Point( 0, 9 );
			this.treeLabel.Name = "treeLabel";
			this.treeLabel.Size = new System.Drawing.Size( 32, 12 );
			this.treeLabel.TabIndex = 2;
			this.treeLabel.Text = "ブラシ";
			//
			// brushBox
			//
			this.brushBox.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
			this.brushBox.Location = new System.Drawing.Point( 0, 24 );
			this.brushBox.Name = "brushBox";
			this.brushBox.Size = new System.Drawing.Size( 134, 156 );
			this.brushBox.TabIndex = 1;
			this.brushBox.BrushClick += new Melnovan.CBrush.BrushListEventHandler( OnBrushClick );
			//
			// menuStrip
			//
			this.menuStrip.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.ファイルFToolStripMenuItem,
            this.編集EToolStripMenuItem,
	    this.表示VToolStripMenuItem,
	    this.マクロMToolStripMenuItem,
	    this.ツールTToolStripMenuItem,
            this.ヘルプHToolStripMenuItem} );
			this.menuStrip.Location = new System.Drawing.Point( 0, 0 );
			this.menuStrip.Name = "menuStrip";
			this.menuStrip.Size = new System.Drawing.Size( 447, 26 );
			this.menuStrip.TabIndex = 2;
			this.menuStrip.Text = "menuStrip1";
			//
			// ファイルFToolStripMenuItem
			//
			this.ファイルFToolStripMenuItem.DropDownItems.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.ソースファイルを開くOToolStripMenuItem,
            this.saveItem,
	    this.toolStripSeparator1,
            this.終了XToolStripMenuItem} );
			this.ファイルFToolStripMenuItem.Name = "ファイルFToolStripMenuItem";
			this.ファイルFToolStripMenuItem.Size = new System.Drawing.Size( 85, 22 );
			this.ファイルFToolStripMenuItem.Text = "ファイル(&F)";
			//
			// ソースファイルを開くOToolStripMenuItem
			//
			this.ソースファイルを開くOToolStripMenuItem.Name = "ソースファイルを開くOToolStripMenuItem";
			this.ソースファイルを開くOToolStripMenuItem.ShortcutKeys = ((Keys)((Keys.Control | Keys.O)));
			this.ソースファイルを開くOToolStripMenuItem.Size = new System.Drawing.Size( 263, 22 );
			this.ソースファイルを開くOToolStripMenuItem.Text = "ソースファイルを開く(&O)";
			this.ソースファイルを開くOToolStripMenuItem.Click += new System.EventHandler( OnOpenClick );
			//
			// saveItem
			//
			this.saveItem.Enabled = false;
			this.saveItem.Name = "saveItem";
			this.saveItem.ShortcutKeys = ((Keys)((Keys.Control | Keys.S)));
			this.saveItem.Size = new System.Drawing.Size( 263, 22 );
			this.saveItem.Text = "上書き保存(&S)";
			this.saveItem.Click += new System.EventHandler( OnSaveClick );
			//
			// toolStripSeparator1
			//
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(260, 6);
			//
			// 終了XToolStripMenuItem
			//
			this.終了XToolStripMenuItem.Name = "終了XToolStripMenuItem";
			this.終了XToolStripMenuItem.Size = new System.Drawing.Size( 263, 22 );
			this.終了XToolStripMenuItem.Text = "終了(&X)";
			this.終了XToolStripMenuItem.Click += new System.EventHandler( OnExitClick );
			//
			// 編集EToolStripMenuItem
			//
			this.編集EToolStripMenuItem.DropDownItems.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.undoItem,
            this.redoItem,
	    this.clearHistoryItem} );
			this.編集EToolStripMenuItem.Name = "編集EToolStripMenuItem";
			this.編集EToolStripMenuItem.Size = new System.Drawing.Size( 61, 22 );
			this.編集EToolStripMenuItem.Text = "編集(&E)";
			//
			// undoItem
			//
			this.undoItem.Enabled = false;
			this.undoItem.Name = "undoItem";
			this.undoItem.ShortcutKeys = ((Keys)((Keys.Control | Keys.Z)));
			this.undoItem.Size = new System.Drawing.Size( 190, 22 );
			this.undoItem.Text = "元に戻す(&U)";
			this.undoItem.Click += new System.EventHandler( OnUndoClick );
			//
			// clearHistoryItem
			//
			this.clearHistoryItem.Enabled = false;
			this.clearHistoryItem.Name = "clearHistoryItem";
			this.clearHistoryItem.Size = new System.Drawing.Size( 190, 22 );
			this.clearHistoryItem.Text = "履歴を削除する(&D)";
			this.clearHistoryItem.Click += new System.EventHandler( OnClearClick );
			//
			// 表示VToolStripMenuItem
			//
			this.表示VToolStripMenuItem.DropDownItems.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.普通ToolStripMenuItem,
            this.概観ToolStripMenuItem} );
			this.表示VToolStripMenuItem.Name = "表示VToolStripMenuItem";
			this.表示VToolStripMenuItem.Size = new System.Drawing.Size( 62, 22 );
			this.表示VToolStripMenuItem.Text = "表示(&V)";
			//
			// 普通ToolStripMenuItem
			//
			this.普通ToolStripMenuItem.Name = "普通ToolStripMenuItem";
			this.普通ToolStripMenuItem.Size = new System.Drawing.Size( 119, 22 );
			this.普通ToolStripMenuItem.Text = "普通(&N)";
			this.普通ToolStripMenuItem.Click += new System.EventHandler( OnNormalView );
			//
			// 概観ToolStripMenuItem
			//
			this.概観ToolStripMenuItem.Name = "概観ToolStripMenuItem";
			this.概観ToolStripMenuItem.Size = new System.Drawing.Size( 119, 22 );
			this.概観ToolStripMenuItem.Text = "概観(&O)";
			this.概観ToolStripMenuItem.Click += new System.EventHandler( OnOverview );
			//
			// マクロMToolStripMenuItem
			//
			this.マクロMToolStripMenuItem.DropDownItems.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.addMacroItem,
            this.editMacroItem,
	    this.deleteMacroItem} );
			this.マクロMToolStripMenuItem.Name = "マクロMToolStripMenuItem";
			this.マクロMToolStripMenuItem.Size = new System.Drawing.Size( 76, 22 );
			this.マクロMToolStripMenuItem.Text = "マクロ(&M)";
			this.マクロMToolStripMenuItem.DropDownOpening += new System.EventHandler( OnMacroOpen );
			//
			// addMacroItem
			//
			this.addMacroItem.Enabled = false;
			this.addMacroItem.Name = "addMacroItem";
			this.addMacroItem.Size = new System.Drawing.Size( 250, 22 );
			this.addMacroItem.Text = "履歴をマクロとして登録する(&A)";
			this.addMacroItem.Click += new System.EventHandler( OnMacroAdd );
			//
			// editMacroItem
			//
			this.editMacroItem.Enabled = false;
			this.editMacroItem.Name = "editMacroItem";
			this.editMacroItem.Size = new System.Drawing.Size( 250, 22 );
			this.editMacroItem.Text = "マクロを修正する(&E)";
			this.editMacroItem.Click += new System.EventHandler( OnMacroEdit );
			//
			// deleteMacroItem
			//
			this.deleteMacroItem.Enabled = false;
			this.deleteMacroItem.Name = "deleteMacroItem";
			this.deleteMacroItem.Size = new System.Drawing.Size( 250, 22 );
			this.deleteMacroItem.Text = "マクロを削除する(&D)";
			this.deleteMacroItem.Click += new System.EventHandler( OnMacroDelete );
			//
			// ツールTToolStripMenuItem
			//
			this.ツールTToolStripMenuItem.DropDownItems.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.一括整形ToolStripMenuItem} );
			this.ツールTToolStripMenuItem.Name = "ツールTToolStripMenuItem";
			this.ツールTToolStripMenuItem.Size = new System.Drawing.Size( 74, 22 );
			this.ツールTToolStripMenuItem.Text = "ツール(&T)";
			//
			// 一括整形ToolStripMenuItem
			//
			this.一括整形ToolStripMenuItem.Name = "一括整形ToolStripMenuItem";
			this.一括整形ToolStripMenuItem.Size = new System.Drawing.Size( 152, 22 );
			this.一括整形ToolStripMenuItem.Text = "一括整形";
			this.一括整形ToolStripMenuItem.Click += new System.EventHandler( OnBatchClick );
			//
			// ヘルプHToolStripMenuItem
			//
			this.ヘルプHToolStripMenuItem.DropDownItems.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.ホームページを開くHToolStripMenuItem,
            this.バージョン情報AToolStripMenuItem} );
			this.ヘルプHToolStripMenuItem.Name = "ヘルプHToolStripMenuItem";
			this.ヘルプHToolStripMenuItem.Size = new System.Drawing.Size( 75, 22 );
			this.ヘルプHToolStripMenuItem.Text = "ヘルプ(&H)";
			//
			// ホームページを開くHToolStripMenuItem
			//
			this.ホームページを開くHToolStripMenuItem.Name = "ホームページを開くHToolStripMenuItem";
			this.ホームページを開くHToolStripMenuItem.Size = new System.Drawing.Size( 203, 22 );
			this.ホームページを開くHToolStripMenuItem.Text = "ホームページを開く(&H)";
			this.ホームページを開くHToolStripMenuItem.Click += new System.EventHandler( OnHomeClick );
			//
			// バージョン情報AToolStripMenuItem
			//
			this.バージョン情報AToolStripMenuItem.Name = "バージョン情報AToolStripMenuItem";
			this.バージョン情報AToolStripMenuItem.Size = new System.Drawing.Size( 203, 22 );
			this.バージョン情報AToolStripMenuItem.Text = "バージョン情報(&A)";
			this.バージョン情報AToolStripMenuItem.Click += new System.EventHandler( OnAboutClick );
			//
			// openFileDialog
			//
			this.openFileDialog.Filter = "C/C++/C#ソースファイル|*.c;*.h;*.cpp;*.cs|Javaファイル|*.java|すべてのファイル|*.*";
			//
			// toolStrip
			//
			this.toolStrip.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.openButton,
            this.saveButton,
            this.undoButton,
            this.redoButton} );
			this.toolStrip.Location = new System.Drawing.Point( 0, 26 );
			this.toolStrip.Name = "toolStrip";
			this.toolStrip.Size = new System.Drawing.Size( 447, 25 );
			this.toolStrip.TabIndex = 3;
			this.toolStrip.Text = "toolStrip1";
			//
			// openButton
			//
			this.openButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.openButton.Image = ((System.Drawing.Image)(resources.GetObject( "openButton.Image" )));
			this.openButton.ImageTransparentColor = System.Drawing.Color.Red;
			this.openButton.Name = "openButton";
			this.openButton.Size = new System.Drawing.Size(23, 22);
			this.openButton.Text = "ソースファイルを開く";
			this.openButton.Click += new System.EventHandler(OnOpenClick);
			//
			// saveButton
			//
			this.saveButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.saveButton.Enabled = false;
			this.saveButton.Image = ((System.Drawing.Image)(resources.GetObject( "saveButton.Image" )));
			this.saveButton.ImageTransparentColor = System.Drawing.Color.Red;
			this.saveButton.Name = "saveButton";
			this.saveButton.Size = new System.Drawing.Size(23, 22);
			this.saveButton.Text = "上書き保存";
			this.saveButton.Click += new System.EventHandler(this.OnSaveClick);
			//
			// undoButton
			//
			this.undoButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.undoButton.Enabled = false;
			this.undoButton.Image = ((System.Drawing.Image)(resources.GetObject( "undoButton.Image" )));
			this.undoButton.ImageTransparentColor = System.Drawing.Color.Red;
			this.undoButton.Name = "undoButton";
			this.undoButton.Size = new System.Drawing.Size(23, 22);
			this.undoButton.Text = "元に戻す";
			this.undoButton.Click += new System.EventHandler(this.OnUndoClick);
			//
			// redoButton
			//
			this.redoButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.redoButton.Enabled = false;
			this.redoButton.Image = ((System.Drawing.Image)(resources.GetObject( "redoButton.Image" )));
			this.redoButton.ImageTransparentColor = System.Drawing.Color.Red;
			this.redoButton.Name = "redoButton";
			this.redoButton.Size = new System.Drawing.Size(23, 22);
			this.redoButton.Text = "やり直し";
			this.redoButton.Click += new System.EventHandler(this.OnRedoClick);
			//
			// timer
			//
			this.timer.Enabled = true;
			this.timer.Interval = 1000;
			this.timer.Tick += new System.EventHandler( OnTick );
			//
			// MainForm
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 12F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size( 447, 324 );
			this.Controls.Add( this.split );
			this.Controls.Add( this.toolStrip );
			this.Controls.Add( this.menuStrip );
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size( 240, 240 );
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "CBrush";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler( OnClosing );
			this.split.Panel1.ResumeLayout( false );
			this.split.Panel2.ResumeLayout( false );
			this.split.ResumeLayout( false );
			this.vSplit.Panel1.ResumeLayout( false );
			this.vSplit.Panel1.PerformLayout();
			this.vSplit.Panel2.ResumeLayout( false );
			this.vSplit.Panel2.PerformLayout();
			this.vSplit.ResumeLayout( false );
			this.menuStrip.ResumeLayout( false );
			this.menuStrip.PerformLayout();
			this.toolStrip.ResumeLayout( false );
			this.toolStrip.PerformLayout();
			this.ResumeLayout( false );
			this.PerformLayout();
		}
		private System.Windows.Forms.SplitContainer split;
		private BrushBox brushBox;
		private System.Windows.Forms.MenuStrip menuStrip;
		private System.Windows.Forms.ToolStripMenuItem ファイルFToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem ソースファイルを開くOToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem 終了XToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem ヘルプHToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem バージョン情報AToolStripMenuItem;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.SplitContainer vSplit;
		private System.Windows.Forms.ToolStripMenuItem 編集EToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem undoItem;
		private System.Windows.Forms.ToolStrip toolStrip;
		private HistoryBox historyBox;
		private SourcePanel panel;
		private System.Windows.Forms.Label historyLabel;
		private System.Windows.Forms.Label treeLabel;
		private System.Windows.Forms.ToolStripMenuItem マクロMToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem 表示VToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem 普通ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem 概観ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem addMacroItem;
		private System.Windows.Forms.ToolStripMenuItem editMacroItem;
		private System.Windows.Forms.ToolStripMenuItem deleteMacroItem;
		private System.Windows.Forms.ToolStripMenuItem ホームページを開くHToolStripMenuItem;
		private System.Windows.Forms.ToolStripButton openButton;
		private System.Windows.Forms.ToolStripButton saveButton;
		private System.Windows.Forms.ToolStripButton undoButton;
		private System.Windows.Forms.ToolStripButton redoButton;
		private System.Windows.Forms.ToolStripMenuItem clearHistoryItem;
		private System.Windows.Forms.ToolStripMenuItem redoItem;
		private System.Windows.Forms.Timer timer;
		private System.Windows.Forms.ToolStripMenuItem ツールTToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem 一括整形ToolStripMenuItem;
		#endregion
	}
}
