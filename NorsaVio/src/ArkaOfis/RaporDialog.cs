/*
 * Builds the shared frame for report dialogs. Constructor flags pick the top filter row: a
 * single-day picker with previous, next, today and yesterday buttons; start and end pickers with
 * period buttons; or one range box that has its own list button. CSV and Excel export buttons go
 * in the footer. Subclasses supply the grid, the file name and YukleAsync, which every filter
 * button and the dialog's Opened event call. Baslangic and Bitis read dates from whichever
 * controls are active, with fallbacks when empty. Here the filter row only enters the body through
 * GovdeKur.
 */
using Avalonia.Controls;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using BilesenSeti.Controls.Localization;

using BilesenSeti.DataGrid;
using BilesenSeti.DataGrid.Columns;
using System.Globalization;

namespace NorsaVio.ArkaOfis;

/// <summary>Rapor dialoglarının ortak kurgusu: üstte filtre satırı
/// (tarih seçimi + Listele), altta Excel/CSV dışa aktarma düğmeleri;
/// dosya adı "Ad-Başlangıç-Bitiş" biçimindedir.</summary>
public abstract class RaporDialog : ArkaOfisDialog
{
    private readonly StackPanel _ust;
    /// <summary>
    /// When set, Bitis always equals Baslangic, so loading and export cover exactly one day.
    /// </summary>
    private readonly bool _tekGun;
    /// <summary>
    /// Non-null only in range-box mode. It switches where Baslangic and Bitis read from and
    /// suppresses the generic fetch button.
    /// </summary>
    private readonly TarihAraligiKutusu? _aralik;
    protected abstract TbDataGrid AktifIzgara { get; }
    protected abstract string DosyaAdi { get; }

    protected abstract Task YukleAsync();

    private readonly CalendarDatePicker _baslangic = new();
    private readonly CalendarDatePicker _bitis =
        new() { SelectedDate = DateTime.Today };

    protected RaporDialog(
        Kabuk kabuk, string baslikAnahtari, int varsayilanGun = 30,
        bool tarihli = true, double genislik = 980, double yukseklik = 600,
        bool tekGun = false, bool aralikKutusu = false)
        : base(kabuk, baslikAnahtari, genislik, yukseklik)
    {
        _tekGun = tekGun;
        // Sets the picker default to today minus varsayilanGun; for example, with 30 on the 31st
        // of a month, the start lands 30 days earlier. In range-box mode the pickers are still set
        // but never read.
        _baslangic.SelectedDate = DateTime.Today.AddDays(-varsayilanGun);

        _ust = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 6,
            Margin = new Avalonia.Thickness(0, 0, 0, 8)
        };

        // tekGun takes precedence: a single-day dialog never gets the range box, even if
        // aralikKutusu is true.
        if (tarihli && aralikKutusu && !tekGun)
        {
            // Tek tarih aralığı kutusu; listeyi kendi "Listele" düğmesi getirir.
            _aralik = new TarihAraligiKutusu
            {
                Width = 256,
                YerTutucu = Loc.Get("TarihAraligi.Aralik"),
                VerticalAlignment = Avalonia.Layout.VerticalAlignment.Center
            };
            // The range box starts at the first of the current month and ends today, ignoring
            // varsayilanGun.
            _aralik.Yaz(new DateOnly(
                    DateTime.Today.Year, DateTime.Today.Month, 1),
                DateOnly.FromDateTime(DateTime.Today));
            _ust.Children.Add(_aralik);
            _ust.Children.Add(UrunDetayPaneli.ListeDugmesi(
                "Magnify", "UrunListe.Listele", "accent", () => YukleAsync()));
        }
        else if (tarihli)
        {
            // Captured once at construction, so the quick buttons use the day the dialog was
            // built, not the day they are clicked.
            DateTime bugun = DateTime.Today;
            if (tekGun)
            {
                _ust.Children.Add(Dugme("Rapor.OncekiGun",
                    () => GunKaydirAsync(-1)));
                _ust.Children.Add(Alan("Ekstre.Tarih", _baslangic));
                _ust.Children.Add(Dugme("Rapor.SonrakiGun",
                    () => GunKaydirAsync(1)));
                _ust.Children.Add(Dugme("Rapor.Bugun",
                    () => AralikAsync(bugun, bugun)));
                _ust.Children.Add(Dugme("Rapor.Dun", () => AralikAsync(
                    bugun.AddDays(-1), bugun.AddDays(-1))));
            }
            else
            {
                _ust.Children.Add(Alan("Ekstre.Baslangic", _baslangic));
                _ust.Children.Add(Alan("Ekstre.Bitis", _bitis));
                // Computes a Monday-based week start: Sunday (0) gives (0+6)%7 = 6 days back, and
                // Wednesday (3) gives 2 days back, landing on Monday.
                var haftaBasi = bugun.AddDays(-(((int)bugun.DayOfWeek + 6) % 7));
                _ust.Children.Add(Dugme("Rapor.Bugun",
                    () => AralikAsync(bugun, bugun)));
                _ust.Children.Add(Dugme("Rapor.Dun", () => AralikAsync(
                    bugun.AddDays(-1), bugun.AddDays(-1))));
                _ust.Children.Add(Dugme("Rapor.BuHafta",
                    () => AralikAsync(haftaBasi, bugun)));
                _ust.Children.Add(Dugme("Rapor.BuAy", () => AralikAsync(
                    new DateTime(bugun.Year, bugun.Month, 1), bugun)));
            }
        }
        // The range box already has its own list button. Every other mode gets this fetch button,
        // including undated dialogs, where it is the only control. It stays the last child.
        if (_aralik is null)
            _ust.Children.Add(Dugme("Ekstre.Getir", YukleAsync, "accent"));

        DockPanel.SetDock(_ust, Dock.Top);

        FooterContent = Satir(
            Dugme("Rapor.Csv", () => DisaAktarAsync(false)),
            Dugme("Rapor.Excel", () => DisaAktarAsync(true)));
        // Loads once when the dialog opens; the returned task is discarded.
        Opened += (_, _) => _ = YukleAsync();
    }
/// <summary>
/// Writes both pickers and the range box so that every date source agrees, then reloads.
/// </summary>
public Task AralikAsync(DateTime baslangic, DateTime bitis)
{
    _baslangic.SelectedDate = baslangic;
    _bitis.SelectedDate = bitis;
    _aralik?.Yaz(DateOnly.FromDateTime(baslangic), DateOnly.FromDateTime(bitis));
    return YukleAsync();
}

    /// <summary>Kabuk filtre satırına alan ekler (Listele'den hemen önce).</summary>
    protected void UstEkle(Control c) => _ust.Children.Insert(_ust.Children.Count - 1, c);

    /// <summary>Grid yerine kart/rapor içeriği — üst çubuk korunur.</summary>
    protected void GovdeKur(Control icerik)
    {
        // _ust was docked to the top in the constructor, so the supplied content fills the
        // remaining space below the filter row.
        Govde.Content = new DockPanel { Children = { _ust, icerik } };
    }

    public Task GunKaydirAsync(int fark)
    {
        // Shifts from the start picker, or from today if it is cleared, and sets both ends to that
        // one day.
        var t = (_baslangic.SelectedDate ?? DateTime.Today).AddDays(fark);
        return AralikAsync(t, t);
    }

    /// <summary>
    /// The fallbacks differ by mode: picker mode uses 30 days back whatever varsayilanGun was,
    /// while range-box mode uses the first of the current month.
    /// </summary>
    protected DateOnly Baslangic => _aralik is null
        ? DateOnly.FromDateTime(_baslangic.SelectedDate
            ?? DateTime.Today.AddDays(-30))
        : _aralik.Baslangic
            ?? new DateOnly(DateTime.Today.Year, DateTime.Today.Month, 1);

    /// <summary>
    /// In single-day mode the end mirrors the start, whatever _bitis holds.
    /// </summary>
    protected DateOnly Bitis => _tekGun ? Baslangic
        : _aralik is null
            ? DateOnly.FromDateTime(_bitis.SelectedDate ?? DateTime.Today)
            : _aralik.Bitis ?? DateOnly.FromDateTime(DateTime.Today);

    internal TarihAraligiKutusu? AralikKutusu => _aralik;

    /// <summary>
    /// Builds a read-only grid with a search panel; footer totals are on unless altToplam is false.
    /// </summary>
    protected static TbDataGrid IzgaraKur(bool altToplam = true,
        GridDensity yogunluk = GridDensity.Normal) => new()
    {
        ShowFooter = altToplam,
        IsReadOnly = true,
        Density = yogunluk,
        ShowSearchPanel = true
    };

    /// <summary>Verilen sütunları gizli olarak hedef listeye ekler.</summary>
    protected static void Gizli(List<GridColumn> hedef,
        params GridColumn[] sutunlar)
    {
        // Each column is hidden before it is added, so callers get columns that can be toggled on
        // later rather than dropped.
        ArgumentNullException.ThrowIfNull(hedef);
        ArgumentNullException.ThrowIfNull(sutunlar);
        foreach (var c in sutunlar)
        {
            c.IsVisible = false;
            hedef.Add(c);
        }
    }

    /// <summary>
    /// The file name is DosyaAdi followed by the start and end as eight-digit year-month-day
    /// stamps, so it follows the current filter, not the dates of the last load.
    /// </summary>
    protected Task DisaAktarAsync(bool excel) =>
        IzgarayiDisaAktarAsync(
            AktifIzgara, excel, $"{DosyaAdi}-{Baslangic:yyyyMMdd}-{Bitis:yyyyMMdd}");

    /// <summary>
    /// Uses one decimal and the Turkish comma separator with a trailing spaced percent sign, so
    /// 12.345 becomes "12,3 %".
    /// </summary>
    protected static string Yuzde(decimal v) =>
        v.ToString("0.0", CultureInfo.GetCultureInfo("tr-TR")) + " %";

    /// <summary>Üstteki KPI kartları (küçük etiket / kalın değer).</summary>
    protected static WrapPanel Kpi(params (string Etiket, string Deger)[] kutular)
    {
        var panel = new WrapPanel
        {
            Orientation = Orientation.Horizontal,
            Margin = new Avalonia.Thickness(0, 0, 0, 8)
        };
        // Adds one bordered card per tuple, wrapping to new rows as width allows.
        foreach (var (etiket, deger) in kutular)
        {
            panel.Children.Add(new Border
            {
                Padding = new Avalonia.Thickness(10, 6),
                Margin = new Avalonia.Thickness(0, 0, 8, 6),
                CornerRadius = new Avalonia.CornerRadius(6),
                Child = new StackPanel
                {
                    Children =
                    {
                        new TextBlock
                        {
                            // The label is treated as a localization key, while the value is shown
                            // exactly as passed.
                            Text = Loc.Get(etiket),
                            Opacity = 0.7,
                            FontSize = 11
                        },
                        new TextBlock
                        {
                            Text = deger,
                            FontWeight = Avalonia.Media.FontWeight.SemiBold,
                            FontSize = 16
                        }
                    }
                },
                [!Border.BackgroundProperty] = new DynamicResourceExtension("Tb.Brush.SurfaceSunken")
            });
        }

        return panel;
    }
}

/// <summary>
/// Holds a shared tr-TR culture for report number and date formatting.
/// </summary>
internal static class RaporBicimi
{
    internal static readonly CultureInfo Tr =
        CultureInfo.GetCultureInfo("tr-TR");
}
