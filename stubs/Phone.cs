// Stand-in for Windows Phone 7.1: the phone itself and its XAML reader. The phone runs the app's
// UI thread on input lines, one for each touch, key, sensor change or pause, and after each line
// prints what the screen shows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using Microsoft.Devices.Sensors;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework;

public static class Phone
{
    /// <summary>How the phone is held, in g: lying flat until moved.</summary>
    internal static Vector3 Acceleration = new Vector3(0, 0, -1);
    /// <summary>Set when the user leaves the app with Back on its first page.</summary>
    internal static bool Closed;

    /// <summary>Runs the phone on standard input until it ends or the app is left.</summary>
    public static void Run()
    {
        Deployment.Current.Dispatcher.RunQueued();
        ShowScreen();
        string line;
        while (!Closed && (line = Console.ReadLine()) != null)
        {
            Guard(() => Do(line.Trim()));
            Deployment.Current.Dispatcher.RunQueued();
            ShowScreen();
        }
    }

    /// <summary>One input line: press, release or tap NAME-OR-TEXT, type NAME TEXT, slide NAME VALUE,
    /// back, move X Y Z, wait SECONDS.</summary>
    internal static void Do(string line)
    {
        var words = line.Split(' ', 2);
        var rest = words.Length > 1 ? words[1] : "";
        var args = rest.Split(' ', 2);
        switch (words[0])
        {
            case "press": Find(rest)?.Press(); break;
            case "release": Find(rest)?.Release(); break;
            case "tap":
                var tapped = Find(rest);
                tapped?.Press();
                tapped?.Release();
                break;
            case "type": ((TextBox)Find(args[0])).Text = args.Length > 1 ? args[1] : ""; break;
            case "slide":
                var slider = (Slider)Find(args[0]);
                slider.Press();
                slider.Value = double.Parse(args[1], CultureInfo.InvariantCulture);
                slider.Release();
                break;
            case "back":
                if (Application.Current.RootVisual is PhoneApplicationFrame frame)
                    frame.BackKey();
                else
                    Closed = true;
                break;
            case "move":
                var g = rest.Split(' ').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                Acceleration = new Vector3(g[0], g[1], g[2]);
                // Until the sensor's next reading.
                Deployment.Current.Dispatcher.Wait(Accelerometer.Period);
                break;
            case "wait": Deployment.Current.Dispatcher.Wait(TimeSpan.FromSeconds(double.Parse(rest, CultureInfo.InvariantCulture))); break;
            case "": break;
            default: Console.WriteLine("(the phone has no input \"" + line + "\")"); break;
        }
    }

    /// <summary>The element and all inside it; visibleOnly leaves collapsed ones out.</summary>
    internal static IEnumerable<UIElement> Tree(UIElement e, bool visibleOnly = false) =>
        e == null || (visibleOnly && e.Visibility == Visibility.Collapsed) ? Enumerable.Empty<UIElement>()
            : e.Parts().SelectMany(p => Tree(p, visibleOnly)).Prepend(e);

    /// <summary>The topmost element on the screen with that name or showing that text.</summary>
    static UIElement Find(string target)
    {
        var found = Tree(Application.Current.RootVisual, true).LastOrDefault(e => (e as FrameworkElement)?.Name == target || e.ScreenText == target);
        if (found == null)
            Console.WriteLine("(nothing on the screen is named or shows \"" + target + "\")");
        return found;
    }

    static void ShowScreen()
    {
        var root = Application.Current.RootVisual;
        Console.WriteLine("--- " + ((root as ContentControl)?.Content ?? root)?.GetType().Name + " ---");
        foreach (var e in Tree(root, true).Where(e => e.ScreenText != null))
            Console.WriteLine("  " + e.GetType().Name + ((e as FrameworkElement).Name is string name ? " " + name : "") + ": " + e.ScreenText);
    }

    /// <summary>Runs app code on the UI thread; what it throws goes to Application.UnhandledException.</summary>
    internal static void Guard(Action action)
    {
        try
        {
            action();
        }
        catch (Exception ex) when (Application.Current != null)
        {
            var e = new ApplicationUnhandledExceptionEventArgs(ex);
            Application.Current.OnUnhandledException(e);
            if (!e.Handled)
                throw;
        }
    }

    /// <summary>A launcher opens a phone page over the app; the user then comes back to it.</summary>
    internal static void Open(string page)
    {
        Console.WriteLine("(the phone opens: " + page + ")");
        PhoneApplicationService.Current?.LeaveAndReturn();
    }
}

/// <summary>Reads a .xaml embedded in its assembly into the element tree it describes.</summary>
static class Xaml
{
    internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
    const string Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

    internal static XElement Read(Assembly assembly, string name)
    {
        using var stream = assembly.GetManifestResourceStream(name) ?? throw new InvalidOperationException("No page " + name);
        return XElement.Load(stream);
    }

    internal static void Load(object root, string name) => Fill(root, Read(root.GetType().Assembly, name), root);

    /// <summary>Sets the attributes on obj (an event names root's handler) and adds its children.</summary>
    static void Fill(object obj, XElement xml, object root)
    {
        var type = obj.GetType();
        foreach (var a in xml.Attributes().Where(a => !a.IsNamespaceDeclaration))
        {
            if (a.Name == X + "Name")
                ((FrameworkElement)obj).Name = a.Value;
            else if (a.Name.Namespace == X)
                continue;
            else if (type.GetEvent(a.Name.LocalName) is EventInfo ev)
                ev.AddEventHandler(obj, Delegate.CreateDelegate(ev.EventHandlerType, root, a.Value));
            else
            {
                var p = type.GetProperty(a.Name.LocalName);
                p.SetValue(obj, Value(p.PropertyType, a.Value));
            }
        }
        foreach (var child in xml.Elements())
        {
            if (child.Name.LocalName.Contains('.'))
                foreach (var item in child.Elements())
                    ((IList)type.GetProperty(child.Name.LocalName.Split('.')[1]).GetValue(obj)).Add(Create(item, root));
            else if (obj is Panel panel)
                panel.Children.Add((UIElement)Create(child, root));
            else
                ((ContentControl)obj).Content = Create(child, root);
        }
    }

    static object Create(XElement xml, object root)
    {
        var ns = xml.Name.NamespaceName;
        var name = (ns == Presentation ? "System.Windows.Controls" : ns.Substring("clr-namespace:".Length).Split(';')[0]) + "." + xml.Name.LocalName;
        var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).First(t => t != null);
        var obj = Activator.CreateInstance(type);
        Fill(obj, xml, root);
        return obj;
    }

    static object Value(Type type, string text) =>
        type == typeof(ImageSource) ? new BitmapImage(new Uri(text, UriKind.Relative))
        : type == typeof(object) ? text
        : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
}
