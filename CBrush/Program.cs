/*
 * Starts the application: it checks that CBrushLib loads, builds the main form and its menu, opens
 * a file named on the command line, then runs the message loop, aborting with a message box if
 * either check fails.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Reflection;

namespace Melnovan.CBrush
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            try
            {
                Assembly.Load("CBrushLib");
            }
            catch (Exception)
            {
                MessageBox.Show("CBrushLib.dllが見つかりません!\r\n起動を中止します。", "CBrush起動エラー");
                return;
            }
            MainForm form = new MainForm();
            string err = form.LoadMenu();
            if (err != null)
            {
                MessageBox.Show(err + "\r\n起動を中止します。", "CBrush起動エラー");
                return;
            }
            string arg = null;
            // Only the last argument is kept.
            foreach (string s in args)
            {
                arg = s;
            }
            if (arg != null) form.Open(arg);
            Application.Run(form);
        }
    }
}
