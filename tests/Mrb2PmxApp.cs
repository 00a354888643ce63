using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MRB2PMX;

// MRB2PMX's main window, made and shown as Program.Main does, on the stand-in game folder of
// stubs/GameFolder. The program keeps its files beside its exe (Application.StartupPath, the
// test host's folder here), so its data folder is laid there and what it writes is removed.
sealed class Mrb2PmxApp : IDisposable
{
    public static readonly string Game = Path.Combine(Reflect.TempDir(), "game");
    static readonly string[] Written = { "Mrb2Pmx.xml", "EcoView.csv", "Ecoキャラ初期.xml", "ecoinitemp.ini" };

    public readonly MainForm Form;
    public readonly string Out = Reflect.TempDir();

    static bool laid;

    static Mrb2PmxApp()
    {
        GameFolder.Make(Game);
        string own = AppDomain.CurrentDomain.BaseDirectory;
        laid = Path.GetFullPath(own).TrimEnd('/') != Startup;
        if (laid)
        {
            Directory.CreateDirectory(Path.Combine(Startup, "data"));
            foreach (string f in Directory.GetFiles(Path.Combine(own, "data")))
                File.Copy(f, Path.Combine(Startup, "data", Path.GetFileName(f)), true);
        }
    }

    // After the last test: what was laid beside the exe and what the program wrote there.
    public static void Remove()
    {
        Clean();
        File.Delete(Path.Combine(Startup, "MRB2PMX.log"));
        if (laid) Directory.Delete(Path.Combine(Startup, "data"), true);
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
        Call("listView1_DoubleClick", list, EventArgs.Empty);
    }

    public void Choose(string combo, int index) { Get<ComboBox>(combo).SelectedIndex = index; }
    public string Output { get { return Get<TextBox>("OutputBox").Text; } }
}

// The MRB2PMX tests share the program's folder, so they run one after another in one collection,
// which removes what they left there at its end.
[Xunit.CollectionDefinition("MRB2PMX")]
public class Mrb2PmxCollection : Xunit.ICollectionFixture<Mrb2PmxCollection.Host>
{
    public class Host : IDisposable
    {
        public void Dispose() { Mrb2PmxApp.Remove(); }
    }
}
