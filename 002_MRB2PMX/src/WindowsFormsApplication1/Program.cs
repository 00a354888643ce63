/*
 * Starts the Windows Forms application, shows a splash form while MainForm is constructed, then
 * closes it. Instead of Application.Run it drives its own loop, calling MainForm.mainLoop whenever
 * the elapsed time reaches the next due time and pumping messages until the main form is gone.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using MRB2PMX;

namespace WindowsFormsApplication1
{
    static class Program
    {
        public static MainForm Mf;

        [STAThread]
        static void Main()
        {
            Stopwatch Sw = Stopwatch.StartNew();

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            LogClass.InitLog();
            LogClass.AddLog("Ver " + Application.ProductVersion);
            LogClass.AddLog("起動開始\n");

            // スプラッシュフォーム表示
            SplashForm Fs = new SplashForm();
            Fs.Show();

            // Lets the splash form paint before the MainForm constructor blocks the thread.
            Application.DoEvents();

            LogClass.AddLog("スプラッシュ表示\n");

            // メインフォーム表示
            Mf = new MainForm();
            // A constructor that disposed the form ends the program before the loop starts.
            if (Mf.IsDisposed)
            {
                return;
            }
            LogClass.AddLog("メインフォーム準備\n");
            Mf.Show();
            LogClass.AddLog("メインフォーム準備OK\n");

            // スプラッシュフォーム消去
            Fs.Close();
            LogClass.AddLog("スプラッシュ消去\n");

            //アイドル時はCPU使用率を下げる
            double idelTime = Sw.ElapsedMilliseconds;
            LogClass.AddLog("準備OK\n");

            while (Mf.Created)
            {
                double ElapsedTime = Sw.ElapsedMilliseconds;
                if (ElapsedTime >= idelTime)
                {
                    Mf.mainLoop((long)ElapsedTime);
                    idelTime += Mf.waitTime;
                }
                Thread.Sleep(1);
                Application.DoEvents();
                // Once Mf.Ev is no longer created, the main form is closed, and the loop ends when
                // Mf.Created turns false.
                if (!Mf.Ev.Created)
                {
                    Mf.Close();
                }
            }
        }
    }
}
