/*
 * Main batch window: the user picks a folder, file wildcards and brushes, and OnExec packs them
 * into a Task that runs in an ExecForm. The constructor subscribes AddBrush and AddGroup to the
 * utility before calling Load, so the brushes loaded then reach those handlers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Melnovan.CBrush{
partial class MainForm : Form {

	public MainForm(){
		InitializeComponent();
		utility.AddBrush+=AddBrush;
		utility.AddGroup+=AddGroup;
		utility.Load();
	}
	public string Folder{
		set{ this.pathBox.Text=value; }
		get{ return this.pathBox.Text; }
	}
	public string Extension{
		get{ return extBox.Text; }
		set{
			// Selects the matching entry if there is one; an unknown pattern is inserted at the
			// top and selected.
			for( int n=0; n < extBox.Items.Count; n++ ){
				string s=(string)extBox.Items[n];
				if( s==value ){
					extBox.SelectedIndex=n;
					return;
				}
			}
			extBox.Items.Insert(0,value);
			extBox.SelectedIndex=0;
		}
	}
	private void OnFolderClick(object sender, EventArgs arg){
		if( folderBrowserDialog.ShowDialog(this)!=DialogResult.OK )
			return;
		pathBox.Text=folderBrowserDialog.SelectedPath;
	}
	private void OnDragEnter( object sender, DragEventArgs arg ) {
		try{
			// A drop is accepted only when its first path is an existing directory. Data without a
			// file list throws, and the exception is ignored, leaving no drop effect.
			string[] files=(string[])arg.Data.GetData("FileDrop");
			if( Directory.Exists(files[0]) ){
				arg.Effect=DragDropEffects.Link;
			}
		}catch( Exception ){ }
	}
	private void OnDragDrop( object sender, DragEventArgs arg ) {
		try{
			string[] files=(string[])arg.Data.GetData("FileDrop");
			pathBox.Text=files[0];
		}catch( Exception ){ }
	}
	private void OnItemChecked( object sender, ItemCheckedEventArgs arg ) {
		int count=0;
		foreach( ListViewItem item in listView.Items ){
			if( item.Checked ){ count++; }
		}
		string text=((count<2)? "ブラシをかける。": count+"個のブラシをかける。");
		execButton.Text="フォルダ内のソースに一括して"+text;
	}
	private void OnExec(object sender, EventArgs arg){
		string root=pathBox.Text.Trim();
		if( root.Length<=0 ){ pathBox.Focus(); return; }
		List<string> wildcards=new List<string>();
		string s=extBox.Text;
		// For example, "*.c; *.h,," gives *.c and *.h. An empty field falls back to *.*.
		foreach( string item in s.Split(new char[]{';',','}) ){
			string w=item.Trim();
			if( w.Length>0 ) wildcards.Add(w);
		}
		if( wildcards.Count<=0 ) wildcards.Add("*.*");
		Task task=new Task(root,wildcards);
		if( task.Root==null ){ pathBox.Focus(); return; }
		foreach( IBrush brush in utility.AnonymousBrush ){
			task.Add(brush);
		}
		int n=0;
		foreach( ListViewItem item in listView.Items ){
			if( item.Checked ){
				task.Add(item.Tag as IBrush);
				n++;
			}
		}
		// n counts only checked items, so a run with nothing checked is refused even when
		// AnonymousBrush supplies brushes. Those brushes run first, then the checked ones in list
		// order.
		if( n<=0 ){ listView.Focus(); return; }
		ExecForm form=new ExecForm();
		form.Owner=this;
		form.Start(task);
		form.Show();
	}
}
}
