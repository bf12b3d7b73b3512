namespace Melnovan.CBrush {

partial class ExecForm {
	private System.ComponentModel.IContainer components=null;

	protected override void Dispose( bool disposing ){
		if( disposing && components!=null ){
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent(){
		System.ComponentModel.ComponentResourceManager resources=new System.ComponentModel.ComponentResourceManager(typeof(ExecForm));
		this.backgroundWorker=new System.ComponentModel.BackgroundWorker();
		this.textBox=new System.Windows.Forms.RichTextBox();
		this.progressBar=new System.Windows.Forms.ProgressBar();
		this.panel=new System.Windows.Forms.Panel();
		this.panel.SuspendLayout();
		this.SuspendLayout();
		//
		// backgroundWorker
		//
		this.backgroundWorker.WorkerReportsProgress=true;
		this.backgroundWorker.WorkerSupportsCancellation=true;
		this.backgroundWorker.DoWork+=new System.ComponentModel.DoWorkEventHandler(this.OnStart);
		this.backgroundWorker.RunWorkerCompleted+=new System.ComponentModel.RunWorkerCompletedEventHandler(this.OnCompleted);
		this.backgroundWorker.ProgressChanged+=new System.ComponentModel.ProgressChangedEventHandler(this.OnProgress);
		//
		// textBox
		//
		this.textBox.AcceptsTab=true;
		this.textBox.AutoWordSelection=true;
		this.textBox.BackColor=System.Drawing.SystemColors.Window;
		this.textBox.BorderStyle=System.Windows.Forms.BorderStyle.None;
		this.textBox.Dock=System.Windows.Forms.DockStyle.Fill;
		this.textBox.Location=new System.Drawing.Point(0,0);
		this.textBox.Name="textBox";
		this.textBox.ReadOnly=true;
		this.textBox.Size=new System.Drawing.Size(384,223);
		this.textBox.TabIndex=1;
		this.textBox.Text="";
		this.textBox.WordWrap=false;
		//
		// progressBar
		//
		this.progressBar.Anchor=System.Windows.Forms.AnchorStyles.Top|System.Windows.Forms.AnchorStyles.Bottom|System.Windows.Forms.AnchorStyles.Left|System.Windows.Forms.AnchorStyles.Right;
		this.progressBar.Location=new System.Drawing.Point(12,12);
		this.progressBar.Name="progressBar";
		this.progressBar.Size=new System.Drawing.Size(360,16);
		this.progressBar.TabIndex=2;
		//
		// panel
		//
		this.panel.Controls.Add(this.progressBar);
		this.panel.Dock=System.Windows.Forms.DockStyle.Bottom;
		this.panel.Location=new System.Drawing.Point(0,223);
		this.panel.Name="panel";
		this.panel.Size=new System.Drawing.Size(384,40);
		this.panel.TabIndex=3;
		//
		// ExecForm
		//
		this.AutoScaleDimensions=new System.Drawing.SizeF(6F,12F);
		this.AutoScaleMode=System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize=new System.Drawing.Size(384,263);
		this.Controls.Add(this.textBox);
		this.Controls.Add(this.panel);
		this.Icon=((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
		this.MaximizeBox=false;
		this.MinimizeBox=false;
		this.Name="ExecForm";
		this.StartPosition=System.Windows.Forms.FormStartPosition.CenterScreen;
		this.FormClosing+=new System.Windows.Forms.FormClosingEventHandler(this.OnClosing);
		this.panel.ResumeLayout(false);
		this.ResumeLayout(false);
	}

	private System.ComponentModel.BackgroundWorker backgroundWorker;
	private System.Windows.Forms.RichTextBox textBox;
	private System.Windows.Forms.ProgressBar progressBar;
	private System.Windows.Forms.Panel panel;
}
}
