/*
 * Shows a control in a headless window so its template applies, and finds template parts by name.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Threading;
using Avalonia.VisualTree;

namespace NorsaVio.Tests.Controls;

internal static class Ui
{
    public static Window Show(Control content, double width = 900, double height = 700)
    {
        var window = new Window { Width = width, Height = height, Content = content };
        window.Show();
        Dispatcher.UIThread.RunJobs();
        return window;
    }

    public static T Part<T>(Visual root, string name) where T : Control =>
        root.GetVisualDescendants().OfType<T>().First(c => c.Name == name);
}
