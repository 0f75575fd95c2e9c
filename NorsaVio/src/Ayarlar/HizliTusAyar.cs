/*
 * Turns a quick-sale button style into an editable object for a property grid and back again, and
 * provides two dialogs around it. Kur copies a HizliTusStili and palette id into StilNesnesi.
 * HizliTusStilDialog edits that object, offering palette choices from the shell's catalog, and
 * checks it on save by rebuilding the style with Stil. UrunSecDialog lists only active products
 * and accepts only once a row is selected.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Controls.Primitives;
using BilesenSeti.Controls.Properties;
using BilesenSeti.DataGrid;
using BilesenSeti.DataGrid.Columns;
using NorsaVio.Uygulama.Ayarlar;
using NorsaVio.Uygulama.Senkron;

namespace NorsaVio.Ayarlar;

/// <summary>Denetçiye verilen nesne: hızlı tuş stilini düzenlenebilir özellikler olarak taşır.</summary>
public sealed class StilNesnesi
{
    [GridProperty(DisplayNameKey = "HizliTus.Ad", Category = "Tus", Order = 1)]
    public string Ad { get; set; } = "";

    /// <summary>
    /// Kept as text because the "Palet" value provider, registered in Host under the same key,
    /// supplies string choices; "0" is the general choice.
    /// </summary>
    [GridProperty(DisplayNameKey = "HizliTus.Palet", Category = "Tus", Order = 2, ValueProviderKey = "Palet")]
    public string Palet { get; set; } = "0";

    [GridProperty(DisplayNameKey = "HizliTus.YaziRengi", Category = "Appearance", Order = 3)]
    public ReportColor? YaziRengi { get; set; }

    [GridProperty(DisplayNameKey = "HizliTus.ZeminRengi", Category = "Appearance", Order = 4)]
    public ReportColor? ZeminRengi { get; set; }

    [GridProperty(DisplayNameKey = "HizliTus.YaziBoyu", Category = "Appearance", Order = 5, DescriptionKey = "HizliTus.YaziBoyu.Aciklama")]
    public double YaziBoyu { get; set; }

    [GridProperty(DisplayNameKey = "HizliTus.Kalin", Category = "Appearance", Order = 6)]
    public bool Kalin { get; set; }

    [GridProperty(DisplayNameKey = "HizliTus.DetayMetin", Category = "Detay", Order = 7, DescriptionKey = "HizliTus.DetayMetin.Aciklama")]
    public string DetayMetin { get; set; } = "";

    [GridProperty(DisplayNameKey = "HizliTus.DetayRengi", Category = "Detay", Order = 8)]
    public ReportColor? DetayRengi { get; set; }

    [GridProperty(DisplayNameKey = "HizliTus.DetayBoyu", Category = "Detay", Order = 9)]
    public double DetayBoyu { get; set; }

    [GridProperty(DisplayNameKey = "HizliTus.DetayKalin", Category = "Detay", Order = 10)]
    public bool DetayKalin { get; set; }

    /// <summary>
    /// Null or unparseable text becomes null, so the grid shows no colour instead of failing.
    /// </summary>
    private static ReportColor? Renk(string? s)
        => ReportColor.TryParse(s, out var r) ? r : null;

    /// <summary>
    /// Null and transparent colours are both written back as an empty string, so transparency is
    /// never stored as a colour value.
    /// </summary>
    private static string Metin(ReportColor? r) => r is { IsTransparent: false } c ? c.ToString() : "";

    public static StilNesnesi Kur(HizliTusStili s, long paletId) => new()
    {
        Ad = s.Ad,
        Palet = paletId.ToString(CultureInfo.InvariantCulture),
        YaziRengi = Renk(s.YaziRengi),
        ZeminRengi = Renk(s.ZeminRengi),
        YaziBoyu = s.YaziBoyu,
        Kalin = s.Kalin,
        DetayMetin = s.DetayMetin,
        DetayRengi = Renk(s.DetayRengi),
        DetayBoyu = s.DetayBoyu,
        DetayKalin = s.DetayKalin,
    };

    /// <summary>
    /// Kur never copies the style's Resim, so a caller that wants to keep an image must pass it
    /// here; the default leaves it empty.
    /// </summary>
    public HizliTusStili Stil(string resim = "") => new()
    {
        Ad = Ad,
        YaziRengi = Metin(YaziRengi),
        ZeminRengi = Metin(ZeminRengi),
        YaziBoyu = YaziBoyu,
        Kalin = Kalin,
        Resim = resim,
        DetayMetin = DetayMetin,
        DetayRengi = Metin(DetayRengi),
        DetayBoyu = DetayBoyu,
        DetayKalin = DetayKalin,
    };

    /// <summary>
    /// Any text that fails to parse, including an empty one, yields 0, the same as the general
    /// choice: "12" gives 12, "abc" gives 0.
    /// </summary>
    public long PaletId => long.TryParse(Palet, NumberStyles.Integer,
        CultureInfo.InvariantCulture, out var id) ? id : 0;
}

/// <summary>
/// Hızlı satış düğmesi/kılavuzu düzenleme ekranı — stil ve içerik tek bir denetçide.
/// </summary>
public sealed class HizliTusStilDialog : OzellikDialog<StilNesnesi>
{
    /// <summary>
    /// Chooses which check runs on save: the category check or the button check.
    /// </summary>
    private readonly bool _kategori;

    public HizliTusStilDialog(Kabuk kabuk, string baslikAnahtari, StilNesnesi nesne, bool kategori)
        : base(kabuk, baslikAnahtari, nesne, Host(kabuk), 480, 560)
    {
        _kategori = kategori;
    }

    private static DefaultPropertyGridHost Host(Kabuk? kabuk)
    {
        var host = new DefaultPropertyGridHost();
        // The general entry "0" always comes first, followed by one entry per catalog palette
        // keyed by its invariant id text. With no shell, or a null palette list, only the general
        // entry is offered.
        host.ChoiceProviders["Palet"] = _ => new[] { new ValueChoice("0", Loc.Get("HizliTus.Genel")) }
            .Concat((kabuk?.Katalog.HizliTusPaletleri() ?? [])
                .Select(p => new ValueChoice(p.Id.ToString(CultureInfo.InvariantCulture), p.Ad)))
            .ToList();
        return host;
    }

    /// <summary>
    /// The style's input methods are called only for their checks: they reject bad entries by
    /// throwing ArgumentException, and their results are discarded. A button is checked with the
    /// fixed arguments 1, 1.
    /// </summary>
    protected override Task<bool> KaydetIsiAsync()
    {
        try
        {
            var stil = Nesne.Stil();
            if (_kategori) stil.KategoriGirdisi(Nesne.PaletId);
            else stil.TusGirdisi(1, 1);
            return Task.FromResult(true);
        }
        catch (ArgumentException ex)
        {
            HataKaydi.Yakala(ex, "KaydetIsiAsync");
            // The exception text is shown to the user as a warning, and false reports that the
            // save failed.
            Band.Show(ex.Message, MessageSeverity.Warning);
            return Task.FromResult(false);
        }
    }
}

/// <summary>Düğme bir stoğa bağlanırken ürün araması.</summary>
public sealed class UrunSecDialog : TbDialogWindow
{
    private readonly TbDataGrid _izgara = new()
    {
        IsReadOnly = true,
        ShowFooter = false,
        ShowSearchPanel = true,
        Density = GridDensity.Compact,
    };

    public UrunSecDialog(IReadOnlyList<UrunOzeti> urunler)
    {
        Title = Loc.Get("HizliTus.UrunSec");
        Width = 720;
        Height = 480;
        Buttons = DialogButtons.OKCancel;

        _izgara.Columns =
        [
            GridColumnFactory.For<UrunOzeti>("kod", Loc.Get("Urun.Kod"), u => u.Kod, width: 110),
            GridColumnFactory.For<UrunOzeti>("ad", Loc.Get("Urun.Ad"), u => u.Ad, width: 300),
            GridColumnFactory.For<UrunOzeti>("barkod", Loc.Get("Urun.Barkod"), u => u.Barkod, width: 140),
            GridColumnFactory.For<UrunOzeti>("fiyat", Loc.Get("Urun.SatisFiyati"), u => u.Fiyat,
                ColumnKind.Money, width: 100),
        ];
        // Inactive products are filtered out, and the list is copied, so later changes to urunler
        // are not shown.
        _izgara.ItemsSource = urunler.Where(u => u.Aktif).ToList();
        // Activating a row is the same as pressing OK, so it goes through the Accepting check
        // below.
        _izgara.RowActivated += (_, _) => TryAccept();

        Content = _izgara;
        // Cancels acceptance while no product is selected, so neither OK nor row activation can
        // close the dialog with nothing chosen.
        Accepting += (_, e) => e.Cancel = Secilen == null;
    }

    public TbDataGrid Izgara => _izgara;

    /// <summary>
    /// Null whenever nothing is selected or the selected item is not a UrunOzeti.
    /// </summary>
    public UrunOzeti? Secilen => _izgara.SelectedItem as UrunOzeti;
}
