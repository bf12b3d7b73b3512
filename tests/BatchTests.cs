/*
 * Tests the batch program in two ways: as a command-line process and as a window built in-process.
 * Each test formats a temporary folder and checks the rewritten files, the .bak copies and the
 * reported messages. The batch assembly is referenced under the extern alias batch, so its
 * MainForm and BrushUtility can be named directly.
 */
extern alias batch;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using BatchForm = batch::Melnovan.CBrush.MainForm;
using BrushUtility = batch::Melnovan.CBrush.BrushUtility;

// CBrushBatch.exe のコマンドラインとウィンドウ
public class BatchTests
{
    /// <summary>
    /// Starts the program with the given arguments and returns everything it printed. The output is
    /// read to the end before WaitForExit, so a full pipe cannot stall the child.
    /// </summary>
    static string Batch(params string[] args)
    {
        ProcessStartInfo info = Run.Mono("CBrushBatch.exe", args);
        info.RedirectStandardOutput = true;
        using (Process process = Process.Start(info)) {
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output;
        }
    }

    /// <summary>
    /// Two .c files, one of them in a subfolder, plus c.txt, so a *.c pattern must reach into sub
    /// and leave c.txt alone.
    /// </summary>
    static string Folder()
    {
        string dir = Run.TempDir();
        Directory.CreateDirectory(Path.Combine(dir, "sub"));
        File.WriteAllText(Path.Combine(dir, "a.c"), "int main(){\nx=1;\nreturn (0);\n}\n");
        File.WriteAllText(Path.Combine(dir, "sub", "b.c"), "int f(){return (1);}\n");
        File.WriteAllText(Path.Combine(dir, "c.txt"), "x=1;\n");
        return dir;
    }

    [Fact]
    public void CommandLine_FormatsMatchingFilesInPlace()
    {
        string dir = Folder();
        // b.c now holds a raw \x1b character inside a string literal, which must come back as the
        // escape \033.
        File.WriteAllText(Path.Combine(dir, "sub", "b.c"), "int f(){return (\"\x1b\");}\n");
        string output = Batch(dir, "-e", "*.c", "-b", "returnの括弧除去", "-b", "代入の空白");
        Assert.Equal("int main(){\nx = 1;\nreturn 0;\n}\n", File.ReadAllText(Path.Combine(dir, "a.c")).TrimStart('\uFEFF'));
        Assert.Equal("int f(){return \"\\033\";}\n", File.ReadAllText(Path.Combine(dir, "sub", "b.c")).TrimStart('\uFEFF'));
        // The .bak file keeps the original bytes, so it is compared without trimming a byte order
        // mark.
        Assert.Equal("int main(){\nx=1;\nreturn (0);\n}\n", File.ReadAllText(Path.Combine(dir, "a.c.bak")));
        Assert.Equal("x=1;\n", File.ReadAllText(Path.Combine(dir, "c.txt")));
        Assert.Contains(Path.Combine(dir, "a.c") + "\n整形しました。", output);
        Assert.Contains("2個中2個のファイルを整形しました。\nエラーはありませんでした。", output);
    }

    [Fact]
    public void CommandLine_Errors_ChangeNoFile()
    {
        string dir = Folder();
        // Each bad input (an unknown brush, an empty folder, a missing menu file) prints a single
        // message. a.c is checked at the end to show that no run wrote anything.
        Assert.Equal("指定のブラシが見つかりませんでした!\n", Batch(dir, "-e", "*.c", "-b", "代入の空白", "-b", "無いブラシ"));
        Assert.Equal("指定のフォルダが正しくありません!\n", Batch("", "-e", "*.c", "-b", "代入の空白"));
        // The menu file is moved aside and restored in finally, so later tests still find it.
        File.Move(Run.Menu, Run.Menu + ".off");
        try {
            Assert.Equal(Run.Menu + "が見つかりません!\n", Batch(dir, "-e", "*.c", "-b", "代入の空白"));
        } finally {
            File.Move(Run.Menu + ".off", Run.Menu);
        }
        Assert.Equal("int main(){\nx=1;\nreturn (0);\n}\n", File.ReadAllText(Path.Combine(dir, "a.c")));
    }

    [Fact]
    public void CommandLine_ReadsWidthAndIndentFromEnvXml()
    {
        string dir = Run.TempDir();
        File.WriteAllText(Path.Combine(dir, "a.c"), "int f() {\n x;\n}\n//****************************************\n");
        string env = Path.Combine(Run.Bin, "CBrushEnv.xml");
        // CBrushEnv.xml is written beside the binaries to set indent 2 and width 30, and it is
        // deleted in finally so other runs use the defaults.
        File.WriteAllText(env, "<configuration><env name=\"Indent\" value=\"2\" /><env name=\"Width\" value=\"30\" /></configuration>");
        try {
            Batch(dir, "-e", "*.c", "-b", "字下げの統一", "-b", "区切りコメントの長さ揃え");
        } finally {
            File.Delete(env);
        }
        // The one-space indent becomes two, and the separator comment is shortened to fit width
        // 30.
        Assert.Equal("int f() {\n  x;\n}\n//****************************\n", File.ReadAllText(Path.Combine(dir, "a.c")).TrimStart('\uFEFF'));
    }

    [Fact]
    public void Window_RunsCheckedBrushesOverTheFolder()
    {
        string dir = Folder();
        using (BatchForm form = new BatchForm()) {
            Run.Field<BrushUtility>(form, "utility").LoadBrushes(Run.Menu);
            Run.Field<BrushUtility>(form, "utility").LoadBrushes(Run.Menu);     // 同じ名前は項目を置き換える
            ListView list = Run.Control<ListView>(form, "listView");
            Assert.Equal(50, list.Items.Count);
            ListViewItem equal = list.Items.Cast<ListViewItem>().First(item => item.Text == "代入の空白");
            Assert.Equal(new[] { "改行", "結合", "空白", "字下げ", "文", "コメント" }, list.Groups.Cast<ListViewGroup>().Select(g => g.Header));
            Assert.Equal("空白", equal.Group.Header);
            form.Show();
            Button exec = Run.Control<Button>(form, "execButton");

            exec.PerformClick();    // フォルダが空
            // No run window is opened while the folder or the brush choice is missing.
            Assert.Empty(form.OwnedForms);

            form.Folder = dir;
            form.Extension = "*.c";
            exec.PerformClick();    // ブラシが無い
            Assert.Empty(form.OwnedForms);

            equal.Checked = true;
            exec.PerformClick();
            Form execForm = form.OwnedForms[0];
            RichTextBox text = Run.Control<RichTextBox>(execForm, "textBox");
            // Pumps messages until the final summary appears, since progress reaches the log
            // through the UI thread.
            Run.Pump(() => text.Text.Contains("エラーはありませんでした。"));
            Assert.Contains("a.c\n整形しました。", text.Text.Replace("\r", ""));
            // Only a.c has an assignment, so one of the two matched files is formatted; b.c has
            // nothing to change.
            Assert.Contains("2個中1個のファイルを整形しました。", text.Text);
            Assert.Equal(100, Run.Control<ProgressBar>(execForm, "progressBar").Value);
            // return (0) stays because only the assignment brush was checked.
            Assert.Equal("int main(){\nx = 1;\nreturn (0);\n}\n", File.ReadAllText(Path.Combine(dir, "a.c")).TrimStart('\uFEFF'));
            execForm.Dispose();
        }
    }
}
