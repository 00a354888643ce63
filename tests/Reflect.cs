/*
 * Lets the tests drive Windows Forms code from outside. Reflect finds private methods, fields and
 * properties by name and invokes or reads them, builds file-drop event data and makes scratch
 * folders. Dialogs.Run answers the modal dialogs opened by the action it runs, using a UI timer
 * that keeps ticking inside a dialog's message loop. It uses Reflect.Get to reach a file dialog's
 * inner controls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

// Reaches the forms' private handlers and controls the way their Designer wiring does.
static class Reflect
{
    /// <summary>
    /// Instance and static, public and non-public members are all searched.
    /// </summary>
    const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

    public static object Call(object o, string name, params object[] args)
    {
        // The first method whose name, argument count and argument types fit is invoked, in the
        // order GetMethods returns them.
        foreach (MethodInfo m in o.GetType().GetMethods(All))
            if (m.Name == name && m.GetParameters().Length == args.Length && Fits(m, args))
                try { return m.Invoke(m.IsStatic ? null : o, args); }
                catch (TargetInvocationException e) { throw e.InnerException; }
        throw new MissingMethodException(name);
    }

    static bool Fits(MethodInfo m, object[] args)
    {
        ParameterInfo[] p = m.GetParameters();
        for (int i = 0; i < args.Length; i++)
            if (args[i] != null && !p[i].ParameterType.IsInstanceOfType(args[i])) return false;
        return true;
    }

    public static T Get<T>(object o, string name)
    {
        // Base types are walked because a search on a derived type does not return private members
        // of its bases; at each level a field wins over a property, and the cast throws if T does
        // not match.
        for (System.Type t = o.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, All);
            if (f != null) return (T)f.GetValue(f.IsStatic ? null : o);
            PropertyInfo p = t.GetProperty(name, All);
            if (p != null) return (T)p.GetValue(o);
        }
        throw new MissingFieldException(name);
    }

    public static void Set(object o, string name, object value)
    {
        // Only the object's own type is searched, not its bases.
        FieldInfo f = o.GetType().GetField(name, All);
        f.SetValue(f.IsStatic ? null : o, value);
    }

    public static DragEventArgs Drop(params string[] files)
    {
        return new DragEventArgs(new DataObject(DataFormats.FileDrop, files), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy);
    }

    public static string TempDir()
    {
        // Each call makes a new randomly named folder under the temp path.
        string d = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(d);
        return d;
    }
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
        // A Windows Forms timer ticks on the UI thread, also inside the message loop of a modal
        // dialog, so it can answer while action is still blocked.
        var timer = new Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            // A snapshot is taken because closing a form changes OpenForms during the loop.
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
                    // For "x.mqo|2" the second file type, index 1, is selected.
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
