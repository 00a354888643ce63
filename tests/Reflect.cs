using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

// Reaches the forms' private handlers and controls the way their Designer wiring does.
static class Reflect
{
    const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

    public static object Call(object o, string name, params object[] args)
    {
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
        FieldInfo f = o.GetType().GetField(name, All);
        f.SetValue(f.IsStatic ? null : o, value);
    }

    public static DragEventArgs Drop(params string[] files)
    {
        return new DragEventArgs(new DataObject(DataFormats.FileDrop, files), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy);
    }

    public static string TempDir()
    {
        string d = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(d);
        return d;
    }
}
