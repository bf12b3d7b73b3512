/*
 * Loads a source file, runs it through brushes that rewrite its lines, and keeps each result as a
 * history step that can be undone, redone, saved or turned into a macro. Open reads the file,
 * applies the anonymous brushes once, and makes the result the history base. Apply then adds one
 * history entry per brush click, using Compare to mark lines that differ. The fields file,
 * original, lines and text hold the loaded file, its text as read or last saved, the shown history
 * entry and that entry's text. Save, OnTick and SetCurrent compare against these fields.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Xml;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Melnovan.CBrush {
	internal partial class MainForm : Form {
		/// <summary>
		/// Null until a file opens. OnTick uses null as "nothing to watch".
		/// </summary>
		private FileInfo file;
		/// <summary>
		/// Last write time seen by this program. OnTick compares it with the file on disk to detect
		/// outside changes.
		/// </summary>
		private DateTime fileTime;
		private List<string> original;
		private List<Line> lines;
		private List<string> text;
		private Environment env;
		/// <summary>
		/// Sizes the window to 2/3 by 3/4 of the working area and centres it. For a 1200x900 area
		/// at (0,0) this gives 800x675 at (200,112). It then gives the source panel 3/4 of the
		/// width and the history box 1/3 of the right column.
		/// </summary>
		public MainForm() {
			InitializeComponent();
			Rectangle rect = Screen.GetWorkingArea(this);
			Width = rect.Width * 2 / 3;
			Height = rect.Height * 3 / 4;
			Left = (rect.Left + rect.Right - Width) / 2;
			Top = (rect.Top + rect.Bottom - Height) / 2;
			split.SplitterDistance = (split.Width - split.SplitterWidth) * 3 / 4;
			vSplit.SplitterDistance = (vSplit.Height - vSplit.SplitterWidth) / 3;
		}
		/// <summary>
		/// Returns whatever LoadBrushes returns for the menu file. Macros load from a second file
		/// beside the executable.
		/// </summary>
		public string LoadMenu() {
			string st, path;
			path = Path.Combine(Application.StartupPath, "CBrushMenu.xml");
			st = brushBox.LoadBrushes(path);
			path = Path.Combine(Application.StartupPath, "CBrushMacro.xml");
			brushBox.LoadMacros(path);
			brushBox.ClearSave();
			return st;
		}
		private void SaveMenu() {
			string path;
			path = Path.Combine(Application.StartupPath, "CBrushMenu.xml");
			brushBox.SaveBrushes(path);
			path = Path.Combine(Application.StartupPath, "CBrushMacro.xml");
			brushBox.SaveMacros(path);
			brushBox.ClearSave();
		}
		/// <summary>
		/// A missing or unreadable CBrushEnv.xml is swallowed, giving an empty Environment. Entries
		/// whose trimmed name is blank are skipped.
		/// </summary>
		private static Environment CreateEnv() {
			Environment env = new Environment();
			try {
				string path = Path.Combine(Application.StartupPath, "CBrushEnv.xml");
				XmlDocument doc = new XmlDocument();
				doc.Load(path);
				XmlElement doce = doc.DocumentElement;
				foreach (XmlElement e in doce.GetElementsByTagName("env")) {
					string name = e.GetAttribute("name").Trim();
					if (name.Length > 0) {
						env[name] = e.GetAttribute("value").Trim();
					}
				}
			} catch (Exception) {
			}
			return env;
		}
		public bool Open(string path) {
			FileInfo file;
			List<string> list;
			// A failed read returns false before any form state is touched, so the previous file
			// stays open.
			try {
				file = new FileInfo(path);
				list = TextUtility.Read(file.FullName);
			} catch (Exception) {
				return false;
			}
			Environment env = CreateEnv();
			env["File"] = file;
			env["FileExt"] = file.Extension;
			List<Line> lines = TextLineConverter.TextToLines(list);
			// A brush that throws is skipped, and lines keeps the result of the previous brush.
			foreach (IBrush brush in brushBox.AnonymousBrush) {
				try {
					lines = brush.Exec(lines, env);
				} catch (Exception) {
				}
			}
			// Resets every command and hides the history before the new file becomes the history
			// base.
			saveItem.Enabled = saveButton.Enabled = false;
			undoItem.Enabled = undoButton.Enabled = false;
			redoItem.Enabled = redoButton.Enabled = false;
			clearHistoryItem.Enabled = false;
			addMacroItem.Enabled = false;
			text = null;
			this.lines = null;
			historyLabel.Visible = false;
			historyBox.Visible = false;
			panel.Clear();
			Text = file.Name+" - CBrush";
			this.file = file;
			fileTime = file.LastWriteTime;
			original = list;
			this.env = env;
			historyBox.Clear(lines);
			SetCurrent(lines);
			return true;
		}
		public bool Save() {
			// Null text means no file is loaded, which counts as success.
			if (text == null) {
				return true;
			}
			try {
				TextUtility.Write(text, file.FullName);
			} catch (Exception) {
				return false;
			} finally {
				file.Refresh();
				fileTime = file.LastWriteTime;
			}
			// Only after a successful write does the saved text become the new baseline, so save
			// stays enabled when the write fails.
			original = text;
			saveItem.Enabled = saveButton.Enabled = false;
			return true;
		}
		private void OnClosing(object sender, FormClosingEventArgs arg) {
			SaveMenu();
		}
		private void OnExitClick(object sender, EventArgs arg) {
			Close();
		}
		private void OnAboutClick(object sender, EventArgs arg) {
			Form form = new AboutForm();
			form.ShowDialog(this);
		}
		private void OnBatchClick(object sender, EventArgs arg) {
			// Writes the brush and macro files before starting the separate batch program.
			SaveMenu();
			try {
				Process.Start("CBrushBatch.exe");
			} catch (Exception) {
			}
		}
		private void OnSaveClick(object sender, EventArgs arg) {
			if (!Save()) {
				MessageBox.Show("ソースファイルへの保存でエラーが発生しました!");
			}
		}
		private void OnOpenClick(object sender, EventArgs arg) {
			if (openFileDialog.ShowDialog(this) != DialogResult.OK) {
				return;
			}
			if (!Open(openFileDialog.FileName)) {
				MessageBox.Show("ソースファイルからの読み込みでエラーが発生しました!");
			}
		}
		private void OnDragEnter(object sender, DragEventArgs arg) {
			try {
				string[] filenames = (string[])arg.Data.GetData("FileDrop");
				arg.Effect = DragDropEffects.Copy;
			} catch (Exception) {
			}
		}
		private void OnDragDrop(object sender, DragEventArgs arg) {
			try {
				string[] files = (string[])arg.Data.GetData("FileDrop");
				// Only the first dropped path is opened. A drop without file data throws inside
				// the try and is ignored.
				if (!Open(files[0])) {
					MessageBox.Show("ソースファイルからの読み込みでエラーが発生しました!");
				}
			} catch (Exception) {
			}
		}
		private void OnDragEnterConf(object sender, DragEventArgs arg) {
			try {
				string[] files = (string[])arg.Data.GetData("FileDrop");
				foreach (string file in files) {
					// Accepts the drop if at least one path ends in ".xml". The string comparison
					// is case-sensitive.
					if (Path.GetExtension(file) == ".xml") {
						arg.Effect = DragDropEffects.Copy;
					}
				}
			} catch (Exception) {
			}
		}
		private void OnDragDropConf(object sender, DragEventArgs arg) {
			try {
				string[] files = (string[])arg.Data.GetData("FileDrop");
				foreach (string file in files) {
					if (Path.GetExtension(file) == ".xml") {
						brushBox.LoadBrushes(file);
						brushBox.LoadMacros(file);
					}
				}
			} catch (Exception) {
			}
		}
		/// <summary>
		/// Runs on the timer. Polls the open file's write time and offers to reload it.
		/// </summary>
		private void OnTick(object sender, EventArgs arg) {
			if (file == null) {
				return;
			}
			file.Refresh();
			if (fileTime == file.LastWriteTime) {
				return;
			}
			// The new time is stored before asking, so answering No does not bring the prompt back
			// on the next tick.
			fileTime = file.LastWriteTime;
			string st = file.Name+"が外部で変更されました。\r\n再度読み込みますか?";
			DialogResult ret = MessageBox.Show(this, st, "警告", MessageBoxButtons.YesNo);
			if (ret != DialogResult.Yes) {
				return;
			}
			if (!Open(file.FullName)) {
				MessageBox.Show("ソースファイルからの読み込みでエラーが発生しました!");
			}
		}
		private void OnIndexChange(object sender, EventArgs arg) {
			List<Line> lines = historyBox.Selected;
			SetCurrent(lines);
			// Undo needs an entry before the current one; redo needs one after it.
			undoItem.Enabled = undoButton.Enabled = historyBox.Index > 0;
			redoItem.Enabled = redoButton.Enabled = historyBox.Index + 1 < historyBox.Length;
		}
		private void OnUndoClick(object sender, EventArgs arg) {
			if (lines != null) {
				historyBox.Undo();
			}
		}
		private void OnRedoClick(object sender, EventArgs arg) {
			if (lines != null) {
				historyBox.Redo();
			}
		}
		private void OnClearClick(object sender, EventArgs arg) {
			if (lines == null) {
				return;
			}
			saveItem.Enabled = saveButton.Enabled = false;
			undoItem.Enabled = undoButton.Enabled = false;
			redoItem.Enabled = redoButton.Enabled = false;
			clearHistoryItem.Enabled = false;
			addMacroItem.Enabled = false;
			// Mark -1 clears each line's change mark, so the current lines become a fresh history
			// base.
			foreach (Line line in lines) {
				line.Mark = -1;
			}
			historyLabel.Visible = false;
			historyBox.Visible = false;
			historyBox.Clear(lines);
			SetCurrent(lines);
		}
		private void OnBrushClick(object sender, BrushListEventArgs arg) {
			Apply(arg.Brush, arg.Name);
		}
		private void OnNormalView(object sender, EventArgs arg) {
			panel.Overview = false;
		}
		private void OnOverview(object sender, EventArgs arg) {
			panel.Overview = true;
		}
		private void OnMacroAdd(object sender, EventArgs arg) {
			MacroBrush brush = historyBox.CreateMacro(brushBox.Brushes);
			if (brush == null) {
				return;
			}
			brushBox.AddMacro(brush);
		}
		private void OnMacroEdit(object sender, EventArgs arg) {
			brushBox.EditMacro();
		}
		private void OnMacroDelete(object sender, EventArgs arg) {
			brushBox.DeleteMacro();
		}
		private void OnMacroOpen(object sender, EventArgs arg) {
			// A macro can be built only once history has moved past its base entry (Index > 0).
			addMacroItem.Enabled = historyBox.Index > 0;
			editMacroItem.Enabled = deleteMacroItem.Enabled = brushBox.MacroSelected;
		}
		private void OnHomeClick(object sender, EventArgs arg) {
			Process.Start("http://www.brushtools.example/cbrush");
		}
		private void Apply(IBrush brush, string name) {
			if (this.lines == null) {
				return;
			}
			List<Line> lines;
			// The list is copied so the brush cannot add or remove entries in the list of the
			// shown history step.
			try {
				lines = new List<Line>();
				foreach (Line line in this.lines) {
					lines.Add(line);
				}
				lines = brush.Exec(lines, env);
			} catch (Exception) {
				MessageBox.Show("ブラシに不具合が発生しました。");
				return;
			}
			// Lines that differ from the current step are marked with Index + 1, the position one
			// past the current history step.
			bool changed = !Compare(lines, this.lines, historyBox.Index + 1);
			historyBox.Add(lines, changed, brush, name);
			historyBox.Visible = true;
			historyLabel.Visible = true;
			clearHistoryItem.Enabled = true;
		}
		private void SetCurrent(List<Line> lines) {
			// Builds the panel's colour map from the lines and the current history index. Save is
			// enabled whenever the text differs from the last read or saved text.
			panel.SetMap(new ColorStrMap(lines, historyBox.Index));
			this.lines = lines;
			text = TextLineConverter.LinesToText(lines);
			saveItem.Enabled = saveButton.Enabled = !TextUtility.Compare(text, original);
		}
		/// <summary>
		/// Runs a weighted longest-common-subsequence table. A matching line scores 1, plus 1 for a
		/// non-null Body and 1 for a non-null Comment. It then walks back from the end and marks
		/// each left line not in the match with m. It returns true only when every step was a
		/// match. Example: left [A,X], right [A], where A has only a Body: d[1,1]=2 and d[2,1]=2.
		/// Walking back, X is marked and A matches, so the result is false.
		/// </summary>
		private static bool Compare(List<Line> left, List<Line> right, int m) {
			int[,] d = new int[left.Count+1,right.Count+1];
			int i, j, k;
			for (i=0; i<left.Count; i++) {
				for (j=0; j<right.Count; j++) {
					if (Line.Compare(left[i], right[j])) {
						k = 1;
						if (left[i].Body != null) {
							k++;
						}
						if (left[i].Comment != null) {
							k++;
						}
						d[i+1,j+1] = d[i,j] + k;
					} else if (d[i,j+1] > d[i+1,j]) {
						d[i+1,j+1] = d[i,j+1];
					} else {
						d[i+1,j+1] = d[i+1,j];
					}
				}	
			}
			bool ret = false;
			i = left.Count - 1;
			j = right.Count - 1;
			while (i >= 0 || j >= 0) {
				// Once j is below zero, every remaining left line is marked. Once i is below zero,
				// the remaining right lines are skipped.
				if (i >= 0 && d[i+1,j+1] == d[i,j+1]) {
					left[i].Mark = m;
					--i;
					ret = true;
				} else if (j >= 0 && d[i+1,j+1] == d[i+1,j]) {
					--j;
					ret = true;
				} else {
					--i;
					--j;
				}
			}
			return !ret;
		}
	}
}
