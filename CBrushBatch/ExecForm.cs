/*
 * Shows the progress log of a batch run. Start stores the task and starts the background worker,
 * which runs Task.Exec off the UI thread with callbacks that report progress and poll for
 * cancellation. ReportProgress carries each report back to the UI thread, where the log and
 * counters are updated. Closing the window requests cancellation, and completion prints a summary
 * built from the counters.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Melnovan.CBrush{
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
		// A false return from Exec marks the run as cancelled, so OnCompleted prints the stop
		// message and no summary.
		bool success=task.Exec(new Progress(OnProgress),new Check(CheckCancel));
		if( !success ){ arg.Cancel=true; }
	}
	void OnProgress( int progress ,Data data ){
		backgroundWorker.ReportProgress(progress,data);
	}
	void OnProgress( object sender ,ProgressChangedEventArgs arg ){
		progressBar.Value=arg.ProgressPercentage;
		Data data=arg.UserState as Data;
		// A null Result only moves the bar. An empty Result means the file was formatted, and any
		// other value is the error text. The path is shown relative to Root by cutting off
		// Root.FullName and one separator.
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
		// Selects just the text appended here, so the colour applies to it.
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
