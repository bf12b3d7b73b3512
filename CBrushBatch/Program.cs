/*
 * Runs a text-formatting tool either as a console batch or as a Windows Forms window, depending on
 * the command line. Main parses the arguments; with a folder, at least one -e pattern and at least
 * one -b brush it calls Batch, otherwise it opens MainForm. Batch has BrushUtility load brushes
 * and macros from XML beside the executable and hands them to a Task. Task walks the folder tree
 * and runs the brushes in order over each matching file. It reports each outcome through the
 * Progress callback, which tallies successes and errors in static counters.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Xml;

namespace Melnovan.CBrush {
	static class Program {
		[STAThread]
		static void Main(string[] args) {
			string folder = null;
			List<string> ext = new List<string>();
			List<string> list = new List<string>();
			
			for(int i= 0; i< args.Length; ++i) {
				string v = args[i];
				// An argument starting with '-' is an option; unknown options are ignored, and -e
				// or -b with no value after it is skipped. Any other argument sets the folder, so
				// the last one wins.
				if(v.Length > 0 && v[0] == '-') {
					switch(v) {
					case "-e":
						if(i + 1 >= args.Length) {
							continue;
						}
						++i;
						ext.Add(args[i]);
						break;

					case "-b":
						if(i + 1 >= args.Length) {
							continue;
						}
						++i;
						list.Add(args[i]);
						break;
					}
				} else {
					folder = v;
				}
			}

			// All three are needed for batch mode, e.g. 'src -e *.cs -b Indent' runs without a
			// window, while 'src -e *.cs' opens the form with those values filled in.
			if(folder != null && ext.Count > 0 && list.Count > 0) {
				Batch(folder, ext, list);
				return;
			}
			
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			// A failed load of CBrushLib shows an error box and exits before any form is built.
			try {
				Assembly.Load("CBrushLib");
			} catch(Exception) {
				MessageBox.Show("CBrushLib.dllが見つかりません!\r\n起動を中止します。", "CBrush起動エラー");
				return;
			}

			MainForm form = new MainForm();

			if(folder != null) {
				form.Folder = folder;
			}
			if(ext.Count > 0) {
				// Patterns are joined with '; ', e.g. -e *.cs -e *.h gives '*.cs; *.h'.
				string s = "";
				foreach(string v in ext) {
					if(s.Length > 0) {
						s += "; ";
					}
					s += v;
				}
				form.Extension = s;
			}

			Application.Run(form);
		}

		static void Batch(string path, List<string> ext, List<string> list) {
			Task task = new Task(path, ext);
			// Root is null only when the DirectoryInfo constructor threw for the given path.
			if(task.Root == null) {
				Console.WriteLine("指定のフォルダが正しくありません!");
				return;
			}
			BrushUtility utl = new BrushUtility();
			string s = utl.Load();
			if(s != null) {
				Console.WriteLine(s);
				return;
			}

			// Unnamed brushes run first, then named ones in command-line order; one unknown name
			// stops the batch before any file is touched.
			foreach(IBrush b in utl.AnonymousBrush) {
				task.Add(b);
			}
			foreach(string v in list) {
				if(utl.Brushes.ContainsKey(v)) {
					task.Add(utl.Brushes[v]);
				} else {
					Console.WriteLine("指定のブラシが見つかりませんでした!");
					return;
				}
			}

			Console.WriteLine("開始。");
			// No cancel check is passed, so Exec goes through every file.
			if(!task.Exec(OnProgress, null)) {
				Console.WriteLine("中止。"); return;
			}
			Console.WriteLine("終了。");

			if(task.Count <= 0) {
				Console.WriteLine("ファイルが見つかりませんでした。");
			} else {
				// Files left unchanged count in task.Count but in neither tally.
				Console.WriteLine(task.Count + "個中" + count + "個のファイルを整形しました。");

				if(errorCount <= 0) {
					Console.WriteLine("エラーはありませんでした。");
				} else {
					Console.WriteLine(errorCount + "個のファイルでエラーが発生しました!");
				}
			}
		}

		/// <summary>
		/// Static tallies filled by OnProgress and never reset.
		/// </summary>
		static int count, errorCount;

		static void OnProgress(int progress, Data data) {
			// Null Result means the output matched the input, so nothing is printed; empty means
			// the file was rewritten; other text is an error message.
			if(data.Result != null) {
				Console.WriteLine(data.File.FullName);
				if(data.Result == "") {
					Console.WriteLine("整形しました。"); ++count;
				} else {
					Console.WriteLine(data.Result); ++errorCount;
				}
			}
		}
	}

	class Task {
		public readonly DirectoryInfo Root;
		readonly List<string> ext;
		readonly List<IBrush> brushes = new List<IBrush>();
		readonly Environment env;
		List<FileInfo> files;

		public Task(string path, List<string> ext) {
			try {
				// If this throws, Root stays null and ext and env are never set, so callers must
				// check Root first.
				Root = new DirectoryInfo(path);
			} catch(Exception) {
				return;
			}
			this.ext = ext;
			env = CreateEnv();
		}

		public void Add(IBrush brush) {
			brushes.Add(brush);
		}

		public bool Exec(Progress progress, Check check) {
			files = new List<FileInfo>();
			Scan(Root, files);

			// Cancellation is polled before each file; the integer percentage for 3 files runs 33,
			// 66, 100.
			for(int i = 0; i < files.Count; ++i) {
				if(check != null && check()) {
					return false;
				}

				FileInfo file = files[i];
				string result = Process(file);
				Data data = new Data(file, result);
				progress((i + 1) * 100 / files.Count, data);
			}

			return true;
		}

		void Scan(DirectoryInfo folder, List<FileInfo> files) {
			// Any failure, such as a folder that can't be listed, is swallowed, dropping that
			// folder's remaining files or subfolders while the scan goes on elsewhere.
			try {
				// Keyed by file name so a file matched by several patterns, such as *.cs and *.*,
				// is listed once.
				Dictionary<string, FileInfo> dic = new Dictionary<string, FileInfo>();
				foreach(string pat in ext) {
					foreach(FileInfo file in folder.GetFiles(pat)) {
						dic[file.Name] = file;
					}
				}
				files.AddRange(dic.Values);

				foreach(DirectoryInfo sub in folder.GetDirectories()) {
					Scan(sub, files);
				}
			} catch(Exception) {
			}
		}

		public int Count {
			get { return files.Count; }
		}

		/// <summary>
		/// Returns null when the formatted text equals the original so nothing is written, "" after
		/// a successful write, or a message for a failed read, brush run or write.
		/// </summary>
		string Process(FileInfo file) {
			List<string> text, dst;
			try {
				text = TextUtility.Read(file.FullName);
			} catch(Exception) {
				return "ファイルから読み込めませんでした!";
			}
			// env is shared across files, so these keys overwrite the previous file's values
			// before the brushes run.
			env["File"] = file;
			env["FileExt"] = file.Extension;

			try {
				List<Line> lines = TextLineConverter.TextToLines(text);
				// Each brush receives the previous brush's output, so the order in brushes
				// matters.
				foreach(IBrush brush in brushes) {
					lines = brush.Exec(lines, env);
				}
				dst = TextLineConverter.LinesToText(lines);
			} catch(Exception) {
				return "整形でエラーが発生しました!";
			}

			if(TextUtility.Compare(text, dst)) {
				return null;
			}

			try {
				TextUtility.Write(dst, file.FullName);
			} catch(Exception) {
				return "ファイルに書き出せませんでした!";
			}

			return "";
		}

		/// <summary>
		/// Blank names are skipped, a repeated name keeps its last value, and a missing or
		/// unreadable file leaves these entries out.
		/// </summary>
		static Environment CreateEnv() {
			Environment env = new Environment();
			try {
				string fname = Path.Combine(Application.StartupPath, "CBrushEnv.xml");
				XmlDocument doc = new XmlDocument();
				// A null resolver stops the loader fetching external DTDs or entities.
				doc.XmlResolver = null;
				doc.Load(fname);
				XmlElement docelem = doc.DocumentElement;

				foreach(XmlElement elem in docelem.GetElementsByTagName("env")) {
					string s = elem.GetAttribute("name").Trim();
					if(s.Length > 0) env[s] = elem.GetAttribute("value").Trim();
				}

			} catch(Exception) {
			}
			return env;
		}
	}

	class Data {
		public readonly FileInfo File;
		public readonly string Result;

		public Data(FileInfo file, string result) {
			File = file;
			Result = result;
		}
	}

	class BrushUtility {
		/// <summary>
		/// Batch attaches no handlers, so raising these throws and the surrounding catches let
		/// loading continue.
		/// </summary>
		public event AddGroup AddGroup;
		public event AddBrush AddBrush;

		public readonly Dictionary<string, IBrush> Brushes = new Dictionary<string, IBrush>();
		public readonly List<IBrush> AnonymousBrush = new List<IBrush>();

		/// <summary>
		/// The macro result is discarded; only the brush file's error is returned, and a brush
		/// named like a macro replaces it.
		/// </summary>
		public string Load() {
			string fname = Path.Combine(Application.StartupPath, "CBrushMacro.xml");
			LoadMacros(fname);

			fname = Path.Combine(Application.StartupPath, "CBrushMenu.xml");
			return LoadBrushes(fname);
		}

		public string LoadBrushes(string path) {
			if(!File.Exists(path)) {
				return path + "が見つかりません!";
			}

			XmlElement docelem = null;
			try {
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.Load(path);
				docelem = doc.DocumentElement;
			} catch(Exception) {
			}
			if(docelem == null) {
				return path + "から読み込めません!";
			}

			foreach(XmlElement elem in docelem.GetElementsByTagName("group")) {
				string s = elem.GetAttribute("name").Trim();
				if(s.Length > 0) {
					try {
						AddGroup(elem.GetAttribute("group").Trim(), s);
					} catch(Exception) {
					}
				}
			}

			foreach(XmlElement elem in docelem.GetElementsByTagName("brush")) {
				try {
					// A missing assembly or a class that isn't an IBrush throws and skips only
					// this element; an unknown class name yields null.
					Assembly asm = Assembly.Load(elem.GetAttribute("assembly"));
					IBrush brush = (IBrush)asm.CreateInstance(elem.GetAttribute("class"));
					if(brush == null) continue;

					string s = elem.GetAttribute("name").Trim();
					// Nameless brushes never enter Brushes, so -b can't select them.
					if(s.Length <= 0) {
						AnonymousBrush.Add(brush);
						continue;
					}
					
					Brushes[s] = brush;
					try {
						AddBrush(elem.GetAttribute("group").Trim(),
							brush, s);
					} catch(Exception) {
					}
				} catch(Exception) {
				}
			}

			// Macros already in Brushes count here, so this error needs no macros and no named
			// brushes.
			if(Brushes.Count <= 0) {
				return "ブラシが読み込めません!";
			}

			return null;
		}

		public string LoadMacros(string path) {
			if(!File.Exists(path)) {
				return path + "が見つかりません!";
			}

			XmlElement docelem = null;
			try {
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.Load(path);
				docelem = doc.DocumentElement;
			} catch(Exception) {
			}
			if(docelem == null) {
				return path + "から読み込めません!";
			}

			foreach(XmlElement elem in docelem.GetElementsByTagName("macro")) {
				string nm = elem.GetAttribute("name").Trim();

				// Each macro gets the same Brushes dictionary that LoadBrushes fills afterwards.
				MacroBrush brush = new MacroBrush(Brushes);
				// GetElementsByTagName searches all descendants, not only direct children.
				foreach(XmlElement sub in elem.GetElementsByTagName("apply")) {
					string s = sub.GetAttribute("name").Trim();
					if(s.Length > 0) {
						brush.Add(s);
					}
				}

				Brushes[nm] = brush;
				try {
					AddGroup("", "マクロ");
				} catch(Exception) {
				}
				try {
					AddBrush("マクロ", brush, nm);
				} catch(Exception) {
				}
			}

			return null;
		}
	}

	/// <summary>
	/// Check returning true makes Exec stop and return false.
	/// </summary>
	delegate void AddGroup(string group, string name);
	delegate void AddBrush(string group, IBrush brush, string name);
	delegate void Progress(int progress, Data data);
	delegate bool Check();
}
