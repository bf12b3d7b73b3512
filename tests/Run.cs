/*
 * Shared helpers for the tests. Paths are built from the output folder. Brushes are applied
 * through the batch assembly's converter. Modal dialogs are answered with a polling timer. Waiting
 * is done by pumping the message loop. Private fields and protected handlers are reached by
 * reflection. Running processes are found through /proc. Test parallelization is turned off for
 * the assembly, so forms and the static Lines field are not shared between tests running at once.
 */
extern alias batch;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Melnovan.CBrush;
using Xunit;
using BrushUtility = batch::Melnovan.CBrush.BrushUtility;
using TextLineConverter = batch::Melnovan.CBrush.TextLineConverter;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// テストの共通部分。Application.StartupPath はテストホストの場所なので、XML はテストの出力フォルダから読みます
static class Run
{
    public static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
    public static readonly string Menu = Path.Combine(Bin, "CBrushMenu.xml");

    /// <summary>
    /// Holds the lines from the most recent Brush call, so callers can inspect them beyond the
    /// joined text.
    /// </summary>
    public static List<Line> Lines;

    // CBrushMenu.xml の名前で作ったブラシを、プログラムと同じ変換を通してかけます
    public static string Brush(string name, string text)
    {
        BrushUtility utility = new BrushUtility();
        Assert.Null(utility.LoadBrushes(Menu));
        // Splits on '\n' only, so a trailing newline gives a final empty line.
        List<Line> lines = TextLineConverter.TextToLines(new List<string>(text.Split('\n')));
        Lines = utility.Brushes[name].Exec(lines, new Melnovan.CBrush.Environment());
        return string.Join("\n", TextLineConverter.LinesToText(Lines));
    }

    public static string TempDir()
    {
        // The "N" format gives 32 hex digits, so each call creates a new folder.
        string dir = Path.Combine(Path.GetTempPath(), "cbrush-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    // 次に開くモーダルなダイアログに act をします
    public static void OnDialog(Action<Form> act)
    {
        // A WinForms timer ticks on the UI thread, including inside a modal loop, so act runs on
        // the thread that owns the dialog.
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        timer.Interval = 50;
        timer.Tick += delegate {
            foreach (Form form in Application.OpenForms) {
                if (form.Modal && form.Visible) {
                    // Stopped before act, so act runs only once, on the first visible modal form
                    // found.
                    timer.Stop();
                    act(form);
                    return;
                }
            }
        };
        timer.Start();
    }

    public static void Pump(Func<bool> done)
    {
        // At most 400 rounds of 25 ms, about 10 seconds, pumping messages between checks; done is
        // checked once more for the assertion.
        for (int i = 0; i < 400 && !done(); i++) {
            Application.DoEvents();
            Thread.Sleep(25);
        }
        Assert.True(done());
    }

    public static T Field<T>(object owner, string name)
    {
        // Walks up the base types until a private instance field with that name is found.
        for (Type type = owner.GetType(); ; type = type.BaseType) {
            System.Reflection.FieldInfo field = type.GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            if (field != null) {
                return (T)field.GetValue(owner);
            }
        }
    }

    public static T Control<T>(Control owner, string name) where T : Control
    {
        // Searches child controls recursively and takes the first match.
        return (T)owner.Controls.Find(name, true)[0];
    }

    public static void Raise(object control, string method, EventArgs arg)
    {
        // Looks up the overload by the exact runtime type of arg, then invokes it on the control.
        control.GetType().GetMethod(method, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance,
                                    null, new[] { arg.GetType() }, null).Invoke(control, new object[] { arg });
    }

    // コマンド行に exe を含む、動いているプロセス
    public static System.Diagnostics.Process Started(string exe)
    {
        foreach (string dir in Directory.GetDirectories("/proc")) {
            int pid;
            try {
                // A process can exit between listing and reading; its read then fails, and that
                // directory is skipped.
                if (int.TryParse(Path.GetFileName(dir), out pid) && File.ReadAllText(Path.Combine(dir, "cmdline")).Contains(exe)) {
                    return System.Diagnostics.Process.GetProcessById(pid);
                }
            } catch (IOException) {
            }
        }
        return null;
    }

    // テストの出力フォルダにある exe を、利用者と同じく mono で起動する準備
    public static System.Diagnostics.ProcessStartInfo Mono(string exe, params string[] args)
    {
        // Each argument is wrapped in double quotes. For example, Mono("CBrush.exe", "/t/m.c")
        // runs mono with `CBrush.exe "/t/m.c"`.
        System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo("mono", exe + " \"" + string.Join("\" \"", args) + "\"");
        // Relative exe names resolve against the test output folder.
        info.WorkingDirectory = Bin;
        info.UseShellExecute = false;
        return info;
    }
}
