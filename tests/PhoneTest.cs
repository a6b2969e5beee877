using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using Burglar_Alarm;
using Microsoft.Phone.Marketplace;
using WP7X;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a new phone with an empty settings store. The phone runs one app per
/// process, so each launch first gives every static of the app, the library and the stand-in
/// what a new process would have, by running their static initializers again.
/// </summary>
public abstract class PhoneTest
{
    protected readonly StringWriter Output = new StringWriter();

    protected PhoneTest()
    {
        if (File.Exists(IsolatedStorageSettings.File))
            File.Delete(IsolatedStorageSettings.File);
        NewProcess();
    }

    protected void NewProcess(bool bought = false)
    {
        var types = new[] { typeof(Phone), typeof(WPLaunchers), typeof(App) }.SelectMany(t => t.Assembly.GetTypes()).Where(t => !t.ContainsGenericParameters);
        foreach (var field in types.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)).Where(f => !f.IsInitOnly && !f.IsLiteral))
            field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
        foreach (var type in types.Where(t => t.TypeInitializer != null))
        {
            // Reflection runs a type initializer only once; a call from IL runs it again.
            var again = new DynamicMethod("again", null, Type.EmptyTypes, type.Module, true);
            var il = again.GetILGenerator();
            il.Emit(OpCodes.Call, type.TypeInitializer);
            il.Emit(OpCodes.Ret);
            again.Invoke(null, null);
        }
        LicenseInformation.Trial = !bought;
        Console.SetOut(Output);
    }

    /// <summary>Starts the app as the phone does, with these input lines; returns what it printed.</summary>
    protected string Launch(string input, bool bought = false)
    {
        NewProcess(bought);
        Output.GetStringBuilder().Clear();
        Console.SetIn(new StringReader(input));
        Program.Main();
        return Output.ToString();
    }

    /// <summary>What the screen showed at start and after each input line, with what was said.</summary>
    protected static string[] Screens(string output) => output.Split("--- ").Skip(1).ToArray();

    protected static string LastScreen(string output) => Screens(output).Last();
}
