/*
 * Drives the CBrush main window in-process through its private controls and protected event
 * handlers, and checks the resulting text, history, files and child processes. Each test gets its
 * own form and its own temporary copy of a small C source file. The form's brush tree is loaded
 * from the test output folder. Pieces of the drawn map are turned back into strings with Painted
 * and Highlighted, so tests can assert on what the panel would show.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Melnovan.CBrush;
using Xunit;

// CBrush.exe のメインウィンドウ: メニュー、ツールバー、キーとクリックから各ジョブを動かします
public class MainWindowTests : IDisposable
{
    /// <summary>
    /// Four lines with no trailing newline; the file gets a newline appended, and Painted yields
    /// exactly these four rows, so the final newline never becomes a shown row.
    /// </summary>
    const string Source = "int main(){\nx=1;\nreturn (0);\n}";
    /// <summary>
    /// TempDir returns a new folder on each call, so every test instance writes into its own
    /// folder.
    /// </summary>
    readonly string path = Path.Combine(Run.TempDir(), "m.c");
    readonly MainForm form = new MainForm();
    readonly BrushBox box;

    public MainWindowTests()
    {
        File.WriteAllText(path, Source + "\n");
        box = Run.Field<BrushBox>(form, "brushBox");
        // LoadBrushes returns null on success and an error message otherwise, so a non-null value
        // fails the setup.
        Assert.Null(box.LoadBrushes(Run.Menu));
        box.ClearSave();
        form.Show();
    }

    public void Dispose()
    {
        form.Dispose();
    }

    /// <summary>
    /// Reads a private instance field of the form by name through Run.Field.
    /// </summary>
    T Item<T>(string name) { return Run.Field<T>(form, name); }
    HistoryBox History { get { return Item<HistoryBox>("historyBox"); } }
    SourcePanel Panel { get { return Item<SourcePanel>("panel"); } }
    TreeView Tree { get { return Run.Field<TreeView>(box, "treeView"); } }

    TreeNode Node(string text)
    {
        // Searches only the second level (group, then brush) and returns the first node whose text
        // matches; First throws if there is none.
        return Tree.Nodes.Cast<TreeNode>().SelectMany(g => g.Nodes.Cast<TreeNode>()).First(n => n.Text == text);
    }

    void Click(string brush)
    {
        // Calls the protected handler directly with a single left click, instead of sending real
        // mouse input.
        Run.Raise(Tree, "OnNodeMouseClick", new TreeNodeMouseClickEventArgs(Node(brush), MouseButtons.Left, 1, 0, 0));
    }

    // SourcePanel が描く行を、各片を Left の桁に置いて文字列にします
    string Painted()
    {
        // Pads each piece with spaces up to its Left column. For example, "x" at 0 and "=" at 2
        // give "x =".
        ColorStrMap map = Run.Field<ColorStrMap>(Panel, "map");
        List<string> rows = new List<string>();
        for (int row = 0; row < map.Count; row++) {
            StringBuilder sb = new StringBuilder();
            foreach (ColorStr p in map[row]) {
                sb.Append(' ', p.Left - sb.Length).Append(p.Str);
            }
            rows.Add(sb.ToString());
        }
        return string.Join("\n", rows);
    }

    int[] Highlighted()
    {
        ColorStrMap map = Run.Field<ColorStrMap>(Panel, "map");
        // Row indexes (from 0) where any piece has a background colour set.
        return Enumerable.Range(0, map.Count).Where(row => map[row].Any(p => p.Back != null)).ToArray();
    }

    [Fact]
    public void Start_LoadsTheBrushTree_AndReportsAMissingMenu()
    {
        // Top-level nodes are the groups in menu order, and their children are the brushes.
        Assert.Equal(new[] { "改行", "結合", "空白", "字下げ", "文", "コメント" }, Tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
        Assert.Equal(50, Tree.Nodes.Cast<TreeNode>().Sum(n => n.Nodes.Count));
        Assert.Equal("「if」の右に空白を入れます。\r\n「for」、「while」、「switch」の右にも空白を入れます。", Node("ifの空白").ToolTipText);
        // テストホストのフォルダには CBrushMenu.xml が無い
        using (MainForm other = new MainForm()) {
            Assert.Equal(Path.Combine(Application.StartupPath, "CBrushMenu.xml") + "が見つかりません!", other.LoadMenu());
        }
    }

    [Fact]
    public void Start_FromTheCommandLine_KeepsTheWindowOpen()
    {
        // WaitForExit returning false means the process is still alive after 5 seconds; it is then
        // killed.
        using (Process process = Process.Start(Run.Mono("CBrush.exe", path))) {
            Assert.False(process.WaitForExit(5000));
            process.Kill();
        }
    }

    [Fact]
    public void Open_FromTheToolbarAndByDrop_ShowsTheNumberedText()
    {
        OpenFileDialog dialog = Item<OpenFileDialog>("openFileDialog");
        dialog.InitialDirectory = Path.GetDirectoryName(path);
        // Registered before the click, because the dialog blocks until closed; its private file
        // name box and open button are filled in and pressed through reflection.
        Run.OnDialog(f => {
            Run.Field<ComboBox>(dialog, "fileNameComboBox").Text = path;
            Run.Field<Button>(dialog, "openSaveButton").PerformClick();
        });
        Item<ToolStripButton>("openButton").PerformClick();
        Assert.Equal("m.c - CBrush", form.Text);
        Assert.Equal(Source, Painted());
        // GetNo maps rows 0 to 3 to line numbers 1 to 4.
        Assert.Equal(new[] { 1, 2, 3, 4 }, Enumerable.Range(0, 4).Select(Run.Field<ColorStrMap>(Panel, "map").GetNo));

        string other = Path.Combine(Path.GetDirectoryName(path), "n.c");
        // A backslash-continued #define, plus a string literal holding an ESC character.
        File.WriteAllText(other, "#define A \\\n  1\ns = \"\x1b\";\n");
        Run.Raise(Panel, "OnDragDrop", new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { other }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
        Assert.Equal("n.c - CBrush", form.Text);
        // The control character is shown as the octal escape \033.
        Assert.Equal("#define A \\\n  1\ns = \"\\033\";", Painted());
        // The continuation row of the #define gets number 0, not a line number of its own.
        Assert.Equal(0, Run.Field<ColorStrMap>(Panel, "map").GetNo(1));

        bool shown = false;
        Run.OnDialog(f => { shown = true; f.Close(); });
        // A path that does not exist should raise an error dialog and leave the title unchanged.
        Run.Raise(Panel, "OnDragDrop", new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { path + ".none" }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
        Assert.True(shown);     // 読めないファイルはエラーを出し、表示はそのまま
        Assert.Equal("n.c - CBrush", form.Text);
    }

    [Fact]
    public void Apply_ChangesTheSource_HighlightsAndAddsHistory()
    {
        form.Open(path);
        Click("代入の空白");
        Assert.Equal("int main(){\nx = 1;\nreturn (0);\n}", Painted());
        // Only row 1, the line the brush changed, is highlighted.
        Assert.Equal(new[] { 1 }, Highlighted());
        Tree.SelectedNode = Node("returnの括弧除去");
        // Enter on the selected node applies that brush, just as a click does.
        Run.Raise(Tree, "OnKeyDown", new KeyEventArgs(Keys.Return));
        Assert.Equal("int main(){\nx = 1;\nreturn 0;\n}", Painted());
        Assert.Equal(new[] { 2 }, Highlighted());
        // The first history entry always stands for the source as opened.
        Assert.Equal(new[] { "(元のソース)", "代入の空白", "returnの括弧除去" }, History.Items.Cast<object>().Select(o => o.ToString()));
    }

    [Fact]
    public void Apply_ABrushThatFails_ShowsTheErrorAndChangesNothing()
    {
        // A lone closing brace makes the indent brush fail.
        File.WriteAllText(path, "x;\n}\n");
        form.Open(path);
        bool shown = false;
        Run.OnDialog(f => { shown = true; f.Close(); });
        Click("字下げの統一");
        Assert.True(shown);
        Assert.Equal("x;\n}", Painted());
        // Only the original-source entry remains, because a failed brush adds no history.
        Assert.Equal(1, History.Length);
    }

    [Fact]
    public void History_UndoRedoPickAndClear()
    {
        form.Open(path);
        Click("代入の空白");
        Click("連続空白の縮小");     // 何も変えないので灰色の項目
        Click("returnの括弧除去");
        // Three applies make entries 0 to 3; one undo from the menu and one from the toolbar leave
        // index 1.
        Item<ToolStripMenuItem>("undoItem").PerformClick();
        Item<ToolStripButton>("undoButton").PerformClick();
        Assert.Equal(1, History.Index);
        Assert.Equal("int main(){\nx = 1;\nreturn (0);\n}", Painted());
        // Toolbar redo and menu redo both return to the last entry.
        Item<ToolStripButton>("redoButton").PerformClick();
        Item<ToolStripMenuItem>("redoItem").PerformClick();
        Assert.Equal("int main(){\nx = 1;\nreturn 0;\n}", Painted());
        // Redo is disabled once the last entry is current.
        Assert.False(Item<ToolStripMenuItem>("redoItem").Enabled);

        History.SelectedIndex = 0;      // 項目のクリック
        Assert.Equal(Source, Painted());
        Click("ifの空白");             // 選んだ項目の後の履歴は捨てられる
        // The original plus the new entry.
        Assert.Equal(2, History.Length);

        Item<ToolStripMenuItem>("redoItem").PerformClick();
        // Clearing leaves a single entry and no highlighted rows.
        Item<ToolStripMenuItem>("clearHistoryItem").PerformClick();
        Assert.Equal(1, History.Length);
        Assert.Equal(Source, Painted());
        Assert.Empty(Highlighted());
    }

    [Fact]
    public void Save_WritesTheShownText_AndKeepsABackup()
    {
        form.Open(path);
        ToolStripButton save = Item<ToolStripButton>("saveButton");
        // Save is disabled until a brush has changed the text.
        Assert.False(save.Enabled);
        Click("returnの括弧除去");
        Assert.True(save.Enabled);
        Item<ToolStripMenuItem>("saveItem").PerformClick();
        // TrimStart drops a byte-order mark in case the writer adds one; the saved text ends with
        // a newline again.
        Assert.Equal("int main(){\nx=1;\nreturn 0;\n}\n", File.ReadAllText(path).TrimStart('\uFEFF'));
        // The backup holds the file's previous bytes.
        Assert.Equal(Source + "\n", File.ReadAllText(path + ".bak"));
        Assert.False(save.Enabled);

        Click("代入の空白");
        File.Delete(path);      // 開いた後で消されたファイルにも保存できる
        Assert.True(form.Save());
        Assert.Equal("int main(){\nx = 1;\nreturn 0;\n}\n", File.ReadAllText(path).TrimStart('\uFEFF'));
    }

    [Fact]
    public void Display_OverviewNormalKeysAndDragScrolling()
    {
        // 300 long lines give the panel room to scroll in both directions.
        File.WriteAllText(path, string.Concat(Enumerable.Repeat("x = 1; // 用紙を広げるために長くした行コメントです\n", 300)));
        form.Open(path);
        SourcePanel panel = Panel;
        Item<ToolStripMenuItem>("概観ToolStripMenuItem").PerformClick();
        Assert.True(panel.Overview);
        Item<ToolStripMenuItem>("普通ToolStripMenuItem").PerformClick();
        Assert.False(panel.Overview);
        // Enter turns the overview on, and a right click turns it off again.
        Run.Raise(panel, "OnKeyDown", new KeyEventArgs(Keys.Return));
        Assert.True(panel.Overview);
        Run.Raise(panel, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, 50, 50, 0));
        Assert.False(panel.Overview);

        // Page Down scrolls down; AutoScrollPosition is negative, so it is negated.
        Run.Raise(panel, "OnPreviewKeyDown", new PreviewKeyDownEventArgs(Keys.Next));
        int y = -panel.AutoScrollPosition.Y;
        Assert.True(y > 0);
        // The Hand cursor appears while hovering, before any button is pressed.
        Run.Raise(panel, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 100, 100, 0));
        Assert.Equal(Cursors.Hand, panel.Cursor);
        Run.Raise(panel, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 100, 100, 0));
        // Dragging up by 30 pixels, from y 100 to 70, scrolls the content down by 30.
        Run.Raise(panel, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 100, 70, 0));
        Assert.Equal(y + 30, -panel.AutoScrollPosition.Y);
    }

    [Fact]
    public void Macro_RegisterApplyEditDeleteAndKeep()
    {
        form.Open(path);
        Click("代入の空白");
        Click("returnの括弧除去");
        ToolStripMenuItem menu = Item<ToolStripMenuItem>("マクロMToolStripMenuItem");
        // The drop-down handler runs before the macro items are used.
        Run.Raise(menu, "OnDropDownShow", EventArgs.Empty);
        Run.OnDialog(f => { Run.Control<TextBox>(f, "nameBox").Text = "整形"; f.AcceptButton.PerformClick(); });
        Item<ToolStripMenuItem>("addMacroItem").PerformClick();
        // New macros appear in the last group of the tree.
        Assert.Equal(new[] { "整形" }, Tree.Nodes.Cast<TreeNode>().Last().Nodes.Cast<TreeNode>().Select(n => n.Text));

        // Reopening restores the original file, so the macro alone must produce both changes.
        form.Open(path);
        Click("整形");
        Assert.Equal("int main(){\nx = 1;\nreturn 0;\n}", Painted());

        string xml = Path.Combine(Path.GetDirectoryName(path), "CBrushMacro.xml");
        Tree.SelectedNode = Node("整形");
        Run.Raise(menu, "OnDropDownShow", EventArgs.Empty);
        Run.OnDialog(f => {
            // Deletes the first step, the assignment spacing, and renames the macro.
            Run.Control<ListBox>(f, "stepList").SelectedIndex = 0;
            Run.Control<Button>(f, "deleteButton").PerformClick();
            Run.Control<TextBox>(f, "nameBox").Text = "return";
            f.AcceptButton.PerformClick();
        });
        Item<ToolStripMenuItem>("editMacroItem").PerformClick();
        Assert.Null(box.SaveMacros(xml));
        // Line endings are normalized to CRLF first, so the match does not depend on how the file
        // was written.
        Assert.Contains("<macro name=\"return\">\r\n    <apply name=\"returnの括弧除去\" />\r\n  </macro>", File.ReadAllText(xml).Replace("\r", "").Replace("\n", "\r\n"));

        // The delete confirmation is answered OK.
        Run.OnDialog(f => f.DialogResult = DialogResult.OK);
        Item<ToolStripMenuItem>("deleteMacroItem").PerformClick();
        Assert.False(box.Brushes.ContainsKey("return"));

        // A fresh form rebuilds the macro from the saved XML once the menu brushes are loaded.
        using (MainForm next = new MainForm()) {
            BrushBox nextBox = Run.Field<BrushBox>(next, "brushBox");
            nextBox.LoadBrushes(Run.Menu);
            nextBox.LoadMacros(xml);
            Assert.True(nextBox.Brushes["return"] is MacroBrush);
        }
    }

    [Fact]
    public void DropXmlOnTheBrushPane_AddsBrushesAndMacros()
    {
        string xml = Path.Combine(Path.GetDirectoryName(path), "more.xml");
        // Declares a group, a brush with no group or name, a named brush in that group, and a
        // macro using it.
        File.WriteAllText(xml, "<configuration><group name=\"追加\" />"
            + "<brush assembly=\"CBrushStdBrushes\" class=\"Melnovan.CBrush.EqualBrush\" />"
            + "<brush assembly=\"CBrushStdBrushes\" class=\"Melnovan.CBrush.SpaceBrush\" group=\"追加\" name=\"空白\" />"
            + "<macro name=\"m\"><apply name=\"空白\" /></macro></configuration>");
        SplitContainer split = Item<SplitContainer>("vSplit");
        Run.Raise(split.Panel2, "OnDragDrop", new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { xml }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
        Assert.Equal("空白", Tree.Nodes.Cast<TreeNode>().First(n => n.Text == "追加").Nodes[0].Text);
        Assert.Equal("m", Tree.Nodes.Cast<TreeNode>().First(n => n.Text == "マクロ").Nodes[0].Text);
        form.Open(path);    // 名前の無いブラシは開く時にかかる
        // Only the assignment spacing is applied; the return parentheses stay.
        Assert.Equal("int main(){\nx = 1;\nreturn (0);\n}", Painted());
    }

    [Fact]
    public void FileChangedOnDisk_AsksAndReopens()
    {
        form.Open(path);
        File.WriteAllText(path, "y=2;\n");
        // Moves the write time away from the one recorded at open, so the change is seen even
        // within the same clock tick.
        File.SetLastWriteTime(path, DateTime.Now.AddSeconds(10));
        Run.OnDialog(f => f.DialogResult = DialogResult.Yes);
        // Waits for the form to notice the change, ask, and reload.
        Run.Pump(() => Painted() == "y=2;");
    }

    [Fact]
    public void Tools_StartsTheBatchTool()
    {
        string cwd = System.Environment.CurrentDirectory;
        // The current directory is the output folder only during the click and is restored
        // afterwards.
        System.Environment.CurrentDirectory = Run.Bin;
        try {
            Item<ToolStripMenuItem>("一括整形ToolStripMenuItem").PerformClick();
        } finally {
            System.Environment.CurrentDirectory = cwd;
        }
        Process batch = null;
        // Polls until a process whose command line contains CBrushBatch.exe appears.
        Run.Pump(() => (batch = Run.Started("CBrushBatch.exe")) != null);
        batch.Kill();
    }

    [Fact]
    public void Help_ShowsAbout()
    {
        string title = null;
        // Records the dialog title and the label text, then closes the dialog.
        Run.OnDialog(f => { title = f.Text + "|" + f.Controls.Find("label", true)[0].Text; f.Close(); });
        Item<ToolStripMenuItem>("バージョン情報AToolStripMenuItem").PerformClick();
        Assert.Equal("バージョン情報|CBrush\r\nバージョン 1.0.0.0", title);
    }
}
