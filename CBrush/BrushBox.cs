/*
 * Shows brushes in a tree of named groups, builds that tree from an XML brush file and an XML
 * macro file, and writes both back when they have changed. Brushes are created by reflection from
 * assembly and class names and kept in the public Brushes dictionary, which every MacroBrush is
 * given. The groups map links each group name to its tree node so later entries can be placed
 * under it. Left-clicking or pressing Enter on a brush leaf raises BrushClick, and right-clicking
 * a macro leaf opens a menu that edits or deletes it. Loads and edits set the dirty flags, and a
 * successful save or ClearSave clears them.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using System.Collections.Generic;

namespace Melnovan.CBrush {

	using Dictionary = System.Collections.Generic.Dictionary<string, IBrush>;

	internal class BrushBox : UserControl {

		private System.ComponentModel.IContainer components;
		private TreeView treeView;
		private ContextMenuStrip contextMenuStrip;
		private ToolStripMenuItem マクロの修正ToolStripMenuItem;
		private ToolStripMenuItem マクロの削除ToolStripMenuItem;

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) components.Dispose();
			base.Dispose(disposing);
		}
		private void InitializeComponent() {
			components = new System.ComponentModel.Container();
			treeView = new TreeView();
			contextMenuStrip = new ContextMenuStrip(components);
			マクロの修正ToolStripMenuItem = new ToolStripMenuItem();
			マクロの削除ToolStripMenuItem = new ToolStripMenuItem();
			contextMenuStrip.SuspendLayout();
			SuspendLayout();
			// 
			// treeView
			// 
			treeView.BackColor = SystemColors.Control;
			treeView.BorderStyle = BorderStyle.None;
			treeView.Dock = DockStyle.Fill;
			treeView.HideSelection = false;
			treeView.Indent = 14;
			treeView.Location = new Point(0, 0);
			treeView.Name = "treeView";
			treeView.Scrollable = false;
			treeView.ShowLines = false;
			treeView.ShowNodeToolTips = true;
			treeView.Size = new Size(150, 150);
			treeView.TabIndex = 2;
			treeView.NodeMouseHover += new TreeNodeMouseHoverEventHandler(OnHover);
			treeView.NodeMouseClick += new TreeNodeMouseClickEventHandler(OnNodeClick);
			treeView.KeyDown += new KeyEventHandler(OnKeyDown);
			// 
			// contextMenuStrip
			// 
			contextMenuStrip.Items.AddRange(new ToolStripItem[] { マクロの修正ToolStripMenuItem, マクロの削除ToolStripMenuItem });
			contextMenuStrip.Name = "contextMenuStrip";
			contextMenuStrip.Size = new Size(149, 48);
			// 
			// マクロの修正ToolStripMenuItem
			// 
			マクロの修正ToolStripMenuItem.Name = "マクロの修正ToolStripMenuItem";
			マクロの修正ToolStripMenuItem.Size = new Size(148, 22);
			マクロの修正ToolStripMenuItem.Text = "マクロの修正";
			マクロの修正ToolStripMenuItem.Click += new EventHandler(OnEditClick);
			// 
			// マクロの削除ToolStripMenuItem
			// 
			マクロの削除ToolStripMenuItem.Name = "マクロの削除ToolStripMenuItem";
			マクロの削除ToolStripMenuItem.Size = new Size(148, 22);
			マクロの削除ToolStripMenuItem.Text = "マクロの削除";
			マクロの削除ToolStripMenuItem.Click += new EventHandler(OnDeleteClick);
			// 
			// BrushBox
			// 
			AutoScaleDimensions = new SizeF(6F, 12F);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(treeView);
			Name = "BrushBox";
			contextMenuStrip.ResumeLayout(false);
			ResumeLayout(false);
		}
		public event BrushListEventHandler BrushClick;
		/// <summary>
		/// Each loaded brush sets this, so the next SaveBrushes rewrites the file even after a load
		/// with no edits.
		/// </summary>
		private bool brushDirty = false;
		/// <summary>
		/// Set when macros are loaded, added, edited or deleted; SaveMacros writes nothing while it
		/// is false.
		/// </summary>
		private bool macroDirty = false;
		public readonly Dictionary Brushes = new Dictionary();
		/// <summary>
		/// Brushes whose XML entry has no name; they get no tree node and are saved without name or
		/// group attributes.
		/// </summary>
		public readonly List<IBrush> AnonymousBrush = new List<IBrush>();
		private readonly System.Collections.Generic.Dictionary<string, MacroBrush> macros = new System.Collections.Generic.Dictionary<string, MacroBrush>();
		/// <summary>
		/// Maps a group name to its tree node, including the fallback その他 node; names are global,
		/// so two groups with the same name share one node.
		/// </summary>
		private readonly System.Collections.Generic.Dictionary<string, TreeNode> groups = new System.Collections.Generic.Dictionary<string, TreeNode>();

		public BrushBox() {
			InitializeComponent();
		}
		/// <summary>
		/// Returns null on success or an error message. If the file fails, the .org copy made by
		/// SaveBrushes is tried; a good load from it counts as success, otherwise the first message
		/// is returned.
		/// </summary>
		public string LoadBrushes(string path) {
			string s = LoadBrushes0(path);
			if(s != null) {
				path = Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path) + ".org");
				if(File.Exists(path) && LoadBrushes0(path) == null) s = null;
			}
			return s;
		}
		private string LoadBrushes0(string path) {
			if(!File.Exists(path)) return path + "が見つかりません!";
			XmlElement root = null;
			try {
				XmlDocument doc = new XmlDocument();
				// With no resolver, the parser does not fetch external DTDs or entities referenced
				// by the file.
				doc.XmlResolver = null;
				doc.Load(path);
				root = doc.DocumentElement;
			} catch(Exception) { }
			if(root == null) return path + "から読み込めません!";

			// Groups are read before brushes so brush entries find their group node; a group whose
			// parent is not yet registered becomes a top-level node.
			foreach(XmlElement elem in root.GetElementsByTagName("group")) {
				string name = elem.GetAttribute("name").Trim();
				if(name.Length > 0) AddGroup(elem.GetAttribute("group").Trim(), name);
			}
			foreach(XmlElement elem in root.GetElementsByTagName("brush")) {
				try {
					// A failure to load the assembly, create the object or cast it to IBrush skips
					// only this entry.
					Assembly assembly = Assembly.Load(elem.GetAttribute("assembly"));
					IBrush brush = (IBrush)assembly.CreateInstance(elem.GetAttribute("class"));
					if(brush == null) continue;

					string name = elem.GetAttribute("name").Trim();
					if(name.Length > 0) {
						Brushes[name] = brush;
						AddBrush(elem.GetAttribute("group").Trim(), brush, name);
					} else {
						AnonymousBrush.Add(brush);
					}
					brushDirty = true;
				} catch(Exception) { }
			}
			// Success means the dictionary holds at least one named brush, which may include
			// brushes from earlier loads.
			return Brushes.Count > 0 ? null : "ブラシが読み込めません!";
		}
		public string SaveBrushes(string path) {
			if(!brushDirty) return null;

			// The list grows while it is scanned, giving a breadth-first walk of every node below
			// the non-macro roots, so parents come before their children.
			List<TreeNode> nodes = new List<TreeNode>();
			foreach(TreeNode item in treeView.Nodes) {
				if(item.Text != "マクロ") nodes.Add(item);
			}
			for(int i = 0;i < nodes.Count;i++) {
				foreach(TreeNode node in nodes[i].Nodes) nodes.Add(node);
			}
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("configuration");
			doc.AppendChild(root);

			foreach(TreeNode node in nodes) {
				// Only group nodes have a null Tag; writing them in breadth-first order lets
				// AddGroup find each parent when the file is read back.
				if(node.Tag != null) continue;

				XmlElement group = doc.CreateElement("group");
				XmlAttribute attr = doc.CreateAttribute("name");
				attr.Value = node.Text;
				group.Attributes.Append(attr);
				if(node.Parent != null) {
					attr = doc.CreateAttribute("group");
					attr.Value = node.Parent.Text;
					group.Attributes.Append(attr);
				}
				root.AppendChild(group);
			}
			foreach(IBrush item in AnonymousBrush) {
				XmlElement elem = doc.CreateElement("brush");
				XmlAttribute attr = doc.CreateAttribute("assembly");
				attr.Value = System.Reflection.Assembly.GetAssembly(item.GetType()).GetName().Name;
				elem.Attributes.Append(attr);
				attr = doc.CreateAttribute("class");
				attr.Value = item.GetType().ToString();
				elem.Attributes.Append(attr);
				root.AppendChild(elem);
			}
			foreach(TreeNode node in nodes) {
				IBrush item = node.Tag as IBrush;
				if(item == null) continue;

				XmlElement elem = doc.CreateElement("brush");
				XmlAttribute attr = doc.CreateAttribute("assembly");
				attr.Value = System.Reflection.Assembly.GetAssembly(item.GetType()).GetName().Name;
				elem.Attributes.Append(attr);
				attr = doc.CreateAttribute("class");
				attr.Value = item.GetType().ToString();
				elem.Attributes.Append(attr);
				if(node.Parent != null) {
					attr = doc.CreateAttribute("group");
					attr.Value = node.Parent.Text;
					elem.Attributes.Append(attr);
				}
				attr = doc.CreateAttribute("name");
				attr.Value = node.Text;
				elem.Attributes.Append(attr);
				root.AppendChild(elem);
			}

			// The .org file keeps the first file replaced: it is made only when absent, and a
			// failed move, such as when no file exists yet, is ignored.
			string bak = Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path) + ".org");
			if(!File.Exists(bak)) {
				try {
					File.Move(path, bak);
				} catch(Exception) { }
			}
			try {
				doc.Save(path);
				brushDirty = false;
				return null;
			} catch(Exception) {
				return path + "に書き出せません!";
			}
		}
		/// <summary>
		/// Each macro element becomes a MacroBrush given the Brushes dictionary and the names from
		/// its apply children. A repeated macro name replaces the dictionary entries and reuses the
		/// same tree leaf. Returns null even when no macro is found.
		/// </summary>
		public string LoadMacros(string path) {
			if(!File.Exists(path)) return path + "が見つかりません!";
			XmlElement root = null;
			try {
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.Load(path);
				root = doc.DocumentElement;
			} catch(Exception) { }
			if(root == null) return path + "から読み込めません!";

			foreach(XmlElement macro in root.GetElementsByTagName("macro")) {
				string macroName = macro.GetAttribute("name").Trim();
				MacroBrush macroBrush = new MacroBrush(Brushes);
				foreach(XmlElement elem in macro.GetElementsByTagName("apply")) {
					string name = elem.GetAttribute("name").Trim();
					if(name.Length > 0) macroBrush.Add(name);
				}
				Brushes[macroName] = macroBrush;
				macros[macroName] = macroBrush;
				macroDirty = true;

				// AddGroup ignores this call once the マクロ group exists.
				AddGroup("", "マクロ");
				AddBrush("マクロ", macroBrush, macroName);
			}
			return null;
		}
		/// <summary>
		/// Rewrites the whole macro file from the macros map, with no backup copy; apply names are
		/// written in index order.
		/// </summary>
		public string SaveMacros(string path) {
			if(!macroDirty) return null;

			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("configuration");
			doc.AppendChild(root);

			foreach(string macroName in macros.Keys) {
				MacroBrush macroBrush = macros[macroName];
				XmlElement macroElem = doc.CreateElement("macro");
				XmlAttribute attr = doc.CreateAttribute("name");
				attr.Value = macroName;
				macroElem.Attributes.Append(attr);
				for(int i = 0;i < macroBrush.Length;i++) {
					XmlElement elem = doc.CreateElement("apply");
					attr = doc.CreateAttribute("name");
					attr.Value = macroBrush[i];
					elem.Attributes.Append(attr);
					macroElem.AppendChild(elem);
				}
				root.AppendChild(macroElem);
			}
			try {
				doc.Save(path);
				macroDirty = false;
				return null;
			} catch(Exception) {
				return path + "に書き出せません!";
			}
		}
		/// <summary>
		/// Marks both files as saved without writing, so later save calls do nothing until
		/// something changes again.
		/// </summary>
		public void ClearSave() {
			brushDirty = false;
			macroDirty = false;
		}
		/// <summary>
		/// One dialog shared by every BrushBox; MacroName and SetMacro reset it before each use.
		/// </summary>
		private static readonly MacroForm macroForm = new MacroForm();

		public void AddMacro(MacroBrush macro) {
			macroForm.MacroName = "マクロ";
			macroForm.SetMacro(macro);
			if(macroForm.ShowDialog(this) != DialogResult.OK) return;
			macro = macroForm.GetMacro();
			if(macro == null) return;
			string name = macroForm.MacroName;
			if(name.Length <= 0) name = "マクロ";
			// Example: if マクロ is taken this gives マクロ(2), or マクロ(3) when that is taken too.
			name = CheckName(name, Brushes);
			Brushes[name] = macro;
			macros[name] = macro;
			macroDirty = true;

			AddGroup("", "マクロ");
			AddBrush("マクロ", macro, name);
		}
		public void EditMacro() {
			if(treeView.SelectedNode == null) return;
			TreeNode treeNode = treeView.SelectedNode;
			if(!(treeNode.Tag is MacroBrush)) return;
			MacroBrush macro = ((MacroBrush)treeNode.Tag);
			string oldName = treeNode.Text;
			macroForm.MacroName = oldName;
			macroForm.SetMacro(macro);
			if(macroForm.ShowDialog(this) != DialogResult.OK) return;
			macro = macroForm.GetMacro();
			if(macro == null) return;
			string name = macroForm.MacroName;
			// On rename the old keys are dropped first so the old name is free again, then the new
			// name is made unique and shown on the node; an empty or unchanged name keeps the old
			// one.
			if(name.Length > 0 && name != oldName) {
				macroDirty = true;
				macros.Remove(oldName);
				Brushes.Remove(oldName);
				oldName = CheckName(name, Brushes);
				treeNode.Text = oldName;
			}
			// The dialog may return a different MacroBrush object, so both maps and the node Tag
			// are pointed at it.
			Brushes[oldName] = macro;
			macros[oldName] = macro;
			macroDirty = true;
			treeNode.Tag = macro;
		}
		public void DeleteMacro() {
			if(treeView.SelectedNode == null) return;
			TreeNode treeNode = treeView.SelectedNode;
			if(!(treeNode.Tag is MacroBrush)) return;
			string oldName = treeNode.Text;
			string message = "「" + oldName + "」を削除しますか?";
			if(MessageBox.Show(this, message, "削除の確認", MessageBoxButtons.OKCancel) != DialogResult.OK) return;
			macroDirty = true;
			macros.Remove(oldName);
			Brushes.Remove(oldName);
			treeView.Nodes.Remove(treeNode);
		}
		/// <summary>
		/// True when the selected node is a macro leaf, the same test EditMacro and DeleteMacro
		/// make.
		/// </summary>
		public bool MacroSelected {
			get {
				if(treeView.SelectedNode == null) return false;
				TreeNode treeNode = treeView.SelectedNode;
				return treeNode.Tag is MacroBrush;
			}
		}
		private void OnKeyDown(object sender, KeyEventArgs arg) {
			Keys key = arg.KeyData;
			switch(key) {
			case Keys.Return:
				// Handled stays false when nothing is selected or the selection is a group node,
				// so Enter passes on.
				if(Notify(treeView.SelectedNode)) arg.Handled = true;
				break;
			}
		}
		private void OnHover(object sender, TreeNodeMouseHoverEventArgs arg) { }
		private void OnNodeClick(object sender, TreeNodeMouseClickEventArgs arg) {
			switch(arg.Button) {
			case MouseButtons.Left:
				Notify(arg.Node);
				break;
			case MouseButtons.Right:
				// Selecting the node first makes the menu's edit and delete act on it, since both
				// read SelectedNode; the menu opens only for macro leaves.
				treeView.SelectedNode = arg.Node;
				if(arg.Node.Tag is MacroBrush) contextMenuStrip.Show(treeView, arg.Node.Bounds.Location);
				break;
			}
		}
		private void OnEditClick(object sender, EventArgs arg) { EditMacro(); }
		private void OnDeleteClick(object sender, EventArgs arg) { DeleteMacro(); }
		/// <summary>
		/// Returns false for no node or a group node (null Tag); otherwise raises BrushClick with
		/// the leaf text as the name and returns true, swallowing any exception thrown while
		/// raising it.
		/// </summary>
		private bool Notify(TreeNode node) {
			try {
				if(node == null) return false;
				IBrush brush = (IBrush)node.Tag;
				if(brush == null) return false;
				string name = node.Text;
				BrushClick(this, new BrushListEventArgs(brush, name));
			} catch(Exception) { }
			return true;
		}
		/// <summary>
		/// Does nothing when the name is already registered; the group goes under its parent only
		/// if that parent name is already in groups, otherwise at the top level.
		/// </summary>
		private void AddGroup(string group, string name) {
			if(groups.ContainsKey(name)) return;
			TreeNode groupNode;
			if(groups.ContainsKey(group)) {
				TreeNode parent = groups[group];
				groupNode = parent.Nodes.Add(name);
			} else {
				groupNode = treeView.Nodes.Add(name);
			}
			groups[name] = groupNode;
		}
		/// <summary>
		/// A group name not in groups, including an empty one, sends the brush to a その他 node made
		/// at the top level when first needed. A leaf with the same text is reused and its Tag
		/// replaced, so one name keeps one node.
		/// </summary>
		private void AddBrush(string group, IBrush brush, string name) {
			TreeNode groupNode = null;
			if(groups.ContainsKey(group)) {
				groupNode = groups[group];
			} else {
				group = "その他";
				if(groups.ContainsKey(group)) {
					groupNode = groups[group];
				} else {
					groupNode = treeView.Nodes.Add(group);
					groups[group] = groupNode;
				}
			}
			TreeNode leaf = null;
			foreach(TreeNode item in groupNode.Nodes) {
				if(item.Text == name) leaf = item;
			}
			if(leaf == null) leaf = groupNode.Nodes.Add(name);
			leaf.Tag = brush;
			string toolTip = brush.GetDescription();
			if(toolTip != null) {
				toolTip = toolTip.Trim();
				// Collapsing CRLF to LF first makes lone LFs and CRLFs both end as a single CRLF;
				// for example a\r\nb\nc becomes a\r\nb\r\nc.
				toolTip = toolTip.Replace("\r\n", "\n").Replace("\n", "\r\n");
			}
			leaf.ToolTipText = toolTip;
		}
		/// <summary>
		/// Tries name(2), name(3) and so on until a key is free; returns name unchanged when it is
		/// unused.
		/// </summary>
		private static string CheckName(string name, Dictionary brushes) {
			if(!brushes.ContainsKey(name)) return name;
			for(int i = 2;;i++) {
				string result = name + "(" + i.ToString() + ")";
				if(!brushes.ContainsKey(result)) return result;
			}
		}
	}
}
