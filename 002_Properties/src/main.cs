using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Melnovan.CBrush.Properties;

namespace Melnovan.CBrush{
class MacroBrush : IBrush{
	public readonly Dictionary<string,IBrush> Brushes;
	private bool busy;
	private readonly List<string> list=new List<string>();

	public MacroBrush( Dictionary<string,IBrush> brushes ){
		Brushes=brushes;
	}
	public void Add( string name ){
		list.Add(name);
	}
	public int Length {
		get{return list.Count;}
	}
	public string this[ int n ]{
		get{ return list[n]; }
	}
	public string GetDescription(){
		return null;
	}
	public List<Line> Exec( List<Line> lines ,Environment env ){
		if( busy ) throw new Exception();
		busy=true;
		try{
			foreach( string name in list ){
				IBrush brush=Brushes[name];
				lines=brush.Exec(lines,env);
			}
		}catch( Exception e ){
			throw e;
		}finally{
			busy=false;
		}
		return lines;
	}
}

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
		foreach( string item in s.Split(new char[]{';',','}) ){
			string w=item.Trim();
			if( w.Length>0 ) wildcards.Add(w);
		}
		if( wildcards.Count<=0 ) wildcards.Add("*.*");
		Task task=new Task(root,wildcards);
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
		if( n<=0 ){ listView.Focus(); return; }
		ExecForm form=new ExecForm();
		form.Owner=this;
		form.Start(task);
		form.Show();
	}
}

partial class ExecForm : Form {
	public ExecForm(){
		InitializeComponent();
	}
	public void Start( Task task ){
		this.task=task;
		this.Text=task.Root.FullName+" - CBrush Batch";
		Put("開始。");
		backgroundWorker.RunWorkerAsync();
	}
	void OnClosing( object sender ,FormClosingEventArgs arg ){
		try{ backgroundWorker.CancelAsync(); }catch( Exception ){ }
	}
	void OnStart( object sender ,DoWorkEventArgs arg ){
		bool success=task.Exec(new Progress(OnProgress),new Check(CheckCancel));
		if( !success ){ arg.Cancel=true; }
	}
	void OnProgress( int progress ,Data data ){
		backgroundWorker.ReportProgress(progress,data);
	}
	void OnProgress( object sender ,ProgressChangedEventArgs arg ){
		progressBar.Value=arg.ProgressPercentage;
		Data data=arg.UserState as Data;
		if( data.Result==null ){ return; }
		Put( data.File.FullName.Substring(task.Root.FullName.Length+1) );
		if( data.Result=="" ){
			Put("整形しました。",Color.Blue);
			count++;
		}else{
			Put(data.Result,Color.DarkRed);
			errorCount++;
		}
	}
	void OnCompleted( object sender ,RunWorkerCompletedEventArgs arg ){
		if( arg.Cancelled ){
			Put("中止。",Color.DarkRed);
			return;
		}else{
			Put("終了。");
		}
		if( task.Count<=0 ){
			Put("ファイルが見つかりませんでした。",Color.DarkRed);
			return;
		}
		Put( task.Count+"個中"+count+"個のファイルを整形しました。" );
		if( errorCount<=0 ){
			Put("エラーはありませんでした。");
		}else{
			Put( errorCount+"個のファイルでエラーが発生しました!",Color.DarkRed );
		}
		panel.Visible=false;
	}
	bool CheckCancel(){
		return backgroundWorker.CancellationPending;
	}
	void Put(string text){
		textBox.AppendText(text);
		textBox.AppendText("\r\n");
	}
	void Put(string text,Color color){
		int s=textBox.TextLength;
		textBox.AppendText(text);
		int e=textBox.TextLength;
		textBox.Select(s,e-s);
		textBox.SelectionColor=color;
		textBox.AppendText("\r\n");
	}
	public int count;
	public int errorCount;
	Task task;
}

}
