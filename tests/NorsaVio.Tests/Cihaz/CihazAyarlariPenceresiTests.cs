/*
 * The device settings window: the register address typed in is saved to the local store, the
 * save button on its card reads in the accent colour on the card's surface, and a client the bridge
 * refuses shows in the log as an error; the log lists earlier lines oldest first, then new ones.
 */
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Media;
using Avalonia.Threading;
using Avalonia.VisualTree;
using BilesenSeti.Controls;
using NorsaVio.Cihaz;
using NorsaVio.Kopru;
using NorsaVio.Uygulama.Depo;

namespace NorsaVio.Tests.Cihaz;

/// <summary>
/// Each test gets its own temporary database file, opens a YerelDepo on it, builds the window over
/// AppServices.Create of that store, and lets the UI dispatcher run pending jobs before finding
/// controls by name. Monitor lines are logged through the same services object the window was
/// given, so the window's list can show them. Dispose closes the store, clears the SQLite
/// connection pools, then deletes the file, in that order.
/// </summary>
public class CihazAyarlariPenceresiTests : IDisposable
{
    /// <summary>
    /// A fresh GUID in the name keeps parallel or repeated runs from sharing one database file.
    /// </summary>
    private readonly string _yol = Path.Combine(Path.GetTempPath(), $"norsavio-cihaz-{Guid.NewGuid():N}.db");
    private readonly YerelDepo _depo;

    public CihazAyarlariPenceresiTests() => _depo = new YerelDepo(_yol);

    public void Dispose()
    {
        _depo.Dispose();
        // Pooled SQLite connections can keep the file open, so the pools are cleared before the
        // file is deleted.
        Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
        File.Delete(_yol);
    }

    [AvaloniaFact]
    public void Saves_the_register_settings_typed_in()
    {
        // The window is built here with kopruKipi false; the other tests pass true.
        var pencere = new CihazAyarlariPenceresi(AppServices.Create(_depo), kopruKipi: false);
        pencere.Show();
        // Running the dispatcher's jobs after Show lets the window finish loading before its named
        // controls are looked up and used.
        Dispatcher.UIThread.RunJobs();

        pencere.FindControl<TextBox>("OkcIpBox")!.Text = "127.0.0.1";
        pencere.FindControl<NumericUpDown>("OkcPortBox")!.Value = 9200;
        // Executing the button's command directly saves without simulating a click; the values
        // read back must come from the store, not from the window.
        pencere.FindControl<Button>("KaydetDugme")!.Command!.Execute(null);

        // Reading through DeviceConfig.Yukle on the same store checks what was persisted, not what
        // the text boxes hold.
        var ayar = DeviceConfig.Yukle(_depo);
        Assert.Equal(("127.0.0.1", 9200), (ayar.YazarkasaIp, ayar.YazarkasaPort));
        pencere.Close();
    }

    [AvaloniaFact]
    public void The_save_button_stays_flat_with_its_label_in_the_accent_colour()
    {
        var pencere = new CihazAyarlariPenceresi(AppServices.Create(_depo), kopruKipi: true);
        pencere.Show();
        Dispatcher.UIThread.RunJobs();

        var kaydet = pencere.FindControl<TbToolBarButton>("KaydetDugme")!;
        // The background must be a solid brush whose colour is Transparent; any other brush type
        // fails the IsAssignableFrom check.
        Assert.Equal(Colors.Transparent, Assert.IsAssignableFrom<ISolidColorBrush>(kaydet.Background).Color);
        // The foreground is compared with the accent brush resolved for the window's current theme
        // variant.
        Assert.Equal(pencere.FindResource(pencere.ActualThemeVariant, "Tb.Brush.Accent"), kaydet.Foreground);
        pencere.Close();
    }

    [AvaloniaFact]
    public void A_client_the_bridge_refuses_shows_in_the_log_as_an_error()
    {
        var servisler = AppServices.Create(_depo);
        var pencere = new CihazAyarlariPenceresi(servisler, kopruKipi: true);
        pencere.Show();
        Dispatcher.UIThread.RunJobs();

        // The line is logged after the window is open, and jobs are run again so the window's list
        // can pick it up.
        servisler.Monitor.Log("Yazarkasa (/okc): bağlantı REDDEDİLDİ — lisans AnahtarYok");
        Dispatcher.UIThread.RunJobs();

        // Log entries are collected from every ListBox in the visual tree; Single fails if no
        // entry or more than one entry holds the marker text.
        var kayit = pencere.GetVisualDescendants().OfType<ListBox>()
            .SelectMany(l => l.Items.OfType<LogEntry>()).Single(k => k.Message.Contains("REDDEDİLDİ"));
        Assert.Equal(DiagnosticSeverity.Error, kayit.Severity);
        pencere.Close();
    }

    [AvaloniaFact]
    public void The_log_lists_earlier_lines_oldest_first_and_new_lines_after_them()
    {
        var servisler = AppServices.Create(_depo);
        // These two lines are logged before the window exists; the third is logged after it opens.
        servisler.Monitor.Log("bir");
        servisler.Monitor.Log("iki");
        var pencere = new CihazAyarlariPenceresi(servisler, kopruKipi: true);
        pencere.Show();
        Dispatcher.UIThread.RunJobs();

        servisler.Monitor.Log("üç");
        Dispatcher.UIThread.RunJobs();

        var satirlar = pencere.GetVisualDescendants().OfType<ListBox>()
            .SelectMany(l => l.Items.OfType<LogEntry>()).Select(k => k.Message).ToList();
        // The expected order has the two earlier lines first and the later line after them.
        Assert.Equal(["bir", "iki", "üç"], satirlar);
        pencere.Close();
    }
}
