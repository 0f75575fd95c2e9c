/*
 * The headless Avalonia application the UI tests run in: the Fluent theme and the libraries' themes,
 * no window system.
 */
using Avalonia;
using Avalonia.Headless;
using Avalonia.Markup.Xaml.Styling;
using Avalonia.Themes.Fluent;

[assembly: AvaloniaTestApplication(typeof(NorsaVio.Tests.TestApp))]

namespace NorsaVio.Tests;

public class TestApp : Application
{
    public static AppBuilder BuildAvaloniaApp() =>
        AppBuilder.Configure<TestApp>().UseHeadless(new AvaloniaHeadlessPlatformOptions());

    public override void Initialize()
    {
        Styles.Add(new FluentTheme());
        Styles.Add(new StyleInclude(new Uri("avares://NorsaVio.Tests/")) { Source = new Uri("avares://BilesenSeti.Controls/Themes/Controls.axaml") });
        Styles.Add(new StyleInclude(new Uri("avares://NorsaVio.Tests/")) { Source = new Uri("avares://BilesenSeti.DataGrid/Themes/TbDataGrid.axaml") });
    }
}
