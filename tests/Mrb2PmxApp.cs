using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MRB2PMX;

// MRB2PMX's main window, made and shown as Program.Main does, on the stand-in game folder of
// stubs/GameFolder. The program keeps its files beside its exe (Application.StartupPath, the
// test host's folder here), so its data folder is laid there and what it writes is removed.
sealed class Mrb2PmxApp : IDisposable
{
    public static readonly string Game = Path.Combine(Reflect.TempDir(), "game");
    static readonly string[] Written = { "Mrb2Pmx.xml", "MRB2PMX.log", "EcoView.csv", "Ecoキャラ初期.xml", "ecoinitemp.ini" };

    public readonly MainForm Form;
    public readonly string Out = Reflect.TempDir();

    static Mrb2PmxApp()
    {
        GameFolder.Make(Game);
        string data = Path.Combine(Startup, "data");
        string own = AppDomain.CurrentDomain.BaseDirectory;
        if (Path.GetFullPath(own).TrimEnd('/') != Startup)
        {
            Directory.CreateDirectory(data);
            foreach (string f in Directory.GetFiles(Path.Combine(own, "data")))
                File.Copy(f, Path.Combine(data, Path.GetFileName(f)), true);
        }
        AppDomain.CurrentDomain.ProcessExit += (s, e) => Clean();
    }

    public static string Startup { get { return Application.StartupPath; } }

    static void Clean()
    {
        foreach (string f in Written) File.Delete(Path.Combine(Startup, f));
    }

    // fresh: without what an earlier window left beside the exe.
    public Mrb2PmxApp(bool settings = true, bool fresh = true)
    {
        if (fresh) Clean();
        if (settings) File.WriteAllText(Path.Combine(Startup, "Mrb2Pmx.xml"), GameFolder.Settings(Game, Out));
        Form = new MainForm();
        Form.Show();
        Application.DoEvents();
    }

    public void Dispose()
    {
        if (!Form.IsDisposed) Form.Close();
        Form.Dispose();
    }

    public T Get<T>(string name) { return Reflect.Get<T>(Form, name); }
    public object Call(string name, params object[] args) { return Reflect.Call(Form, name, args); }
    public void Click(string button) { Call(button + "_Click", Form, EventArgs.Empty); }
    public EcoView Ev { get { return Form.Ev; } }
    public Pmx ViewPmx(ModelType slot) { return ((Pmx[])Reflect.Get<Pmx[]>(Ev, "pmx"))[(int)slot]; }

    public string[] ListedIds()
    {
        return Get<ListViewItem[]>("ListViewItem").Select(i => i.Text).ToArray();
    }

    // Picks a row of the list and double-clicks it, as the user equips an item.
    public void Equip(string id)
    {
        ListView list = Get<ListView>("listView1");
        int row = Array.IndexOf(ListedIds(), id);
        list.Items[row].Focused = true;
        list.FocusedItem = list.Items[row];
        Call("listView1_MouseClick", list, EventArgs.Empty);
    }

    public void Choose(string combo, int index) { Get<ComboBox>(combo).SelectedIndex = index; }
    public string Output { get { return Get<TextBox>("OutputBox").Text; } }
}

// Answers the dialogs that a handler opens, as the user would: message boxes are closed and
// their text kept; a file dialog or an input box gets the next of the given answers, a file
// dialog is cancelled when none is left.
static class Dialogs
{
    public static List<string> Run(Action action, params string[] answers)
    {
        var said = new List<string>();
        var paths = new Queue<string>(answers);
        var timer = new Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
            {
                if (f.GetType().Name == "MessageBoxForm")
                {
                    said.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f));
                    f.Close();
                }
                else if (f.Modal && f.AcceptButton != null && f.Controls.OfType<TextBox>().Any())
                {
                    // An input box: the next answer is typed in.
                    f.Controls.OfType<TextBox>().First().Text = paths.Dequeue();
                    ((Button)f.AcceptButton).PerformClick();
                }
                else if (f.GetType().Name == "DialogForm" && f.Visible)
                {
                    FileDialog d = FindDialog(f);
                    if (d == null) continue;
                    if (paths.Count == 0)
                    {
                        Reflect.Get<Button>(d, "cancelButton").PerformClick();
                        continue;
                    }
                    // "path|n" also picks the n-th file type.
                    string[] answer = paths.Dequeue().Split('|');
                    if (answer.Length > 1) Reflect.Get<ComboBox>(d, "fileTypeComboBox").SelectedIndex = int.Parse(answer[1]) - 1;
                    Reflect.Get<ComboBox>(d, "fileNameComboBox").Text = answer[0];
                    Reflect.Get<Button>(d, "openSaveButton").PerformClick();
                }
            }
        };
        timer.Start();
        try { action(); }
        finally { timer.Stop(); timer.Dispose(); }
        return said;
    }

    // The file dialog whose form this is.
    static FileDialog FindDialog(Form f)
    {
        return Reflect.Get<CommonDialog>(f, "owner") as FileDialog;
    }
}
