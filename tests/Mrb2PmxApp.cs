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
