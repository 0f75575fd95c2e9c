/*
 * Holds the till's settings dialogs. The basic, store and barcode-character dialogs only say how
 * their settings object is parsed from a JSON root and written back into it, and the DemetDialog
 * base does the loading and saving. The local-settings dialog writes into the Kabuk's KasaAyarlari
 * and saves it to Depo. The scale-barcode dialog edits rules from the store settings JSON in a
 * grid, saves two device-local checkboxes on its own, and sends the rules to the server only when
 * online. The counters dialog lists counters of type 20 and reloads after each successful create,
 * edit or delete.
 */
using NorsaVio.Ayarlar;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Layout;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Controls.Properties;
using BilesenSeti.DataGrid;
using BilesenSeti.DataGrid.Columns;
using NorsaVio.ArkaOfis;
using NorsaVio.Uygulama.Ayarlar;
using NorsaVio.Uygulama.Depo;
using NorsaVio.Uygulama.Senkron;
using NorsaVio.Uygulama.Satis;
using NorsaVio.Uygulama.Tema;

namespace NorsaVio.Ayarlar;

/// <summary>
/// <c>D02-Z52-A</c> · Temel ayarlar: tek nesne, tek demet.
/// </summary>
public sealed class TemelAyarlarDialog : DemetDialog<TemelAyarlar>
{
    /// <summary><paramref name="kabuk"/> nullable: testler kabuksuz açabilir.</summary>
    public TemelAyarlarDialog(Kabuk kabuk) : base(kabuk, "Ayar.Temel", new TemelAyarlar(), false) { }

    /// <inheritdoc/>
    protected override TemelAyarlar Cozumle(JsonObject kok) => TemelAyarlar.Oku(kok);

    /// <inheritdoc/>
    protected override void Uygula(TemelAyarlar nesne, JsonObject kok) => nesne.Yaz(kok);
}

/// <summary>
/// <c>D02-Z52-A</c> · Mağaza ayarları: KDV seçimi KDV departmanlarından gelen seçeneklerden.
/// </summary>
public sealed class MagazaAyarlariDialog : DemetDialog<MagazaAyarlari>
{
    /// <summary><paramref name="kabuk"/> nullable: testler kabuksuz açabilir.</summary>
    public MagazaAyarlariDialog(Kabuk kabuk) : base(kabuk, "Ayar.Magaza", new MagazaAyarlari(), false, Host(kabuk)) { }

    /// <summary>
    /// The KdvDepartmani choice lists the catalogue's KDV departments, using each Id in invariant
    /// culture as the value so the stored text does not depend on the current culture. Without a
    /// Kabuk the list is empty.
    /// </summary>
    private static DefaultPropertyGridHost Host(Kabuk kabuk) => new()
    {
        ChoiceProviders = { ["KdvDepartmani"] = _ => (kabuk?.Katalog.KdvDepartmanlari()
            ?? System.Array.Empty<KdvDepartmani>())
            .Select(k => new ValueChoice(k.Id.ToString(CultureInfo.InvariantCulture), k.Etiket)).ToList() },
    };

    /// <inheritdoc/>
    protected override MagazaAyarlari Cozumle(JsonObject kok) => MagazaAyarlari.Oku(kok);

    /// <inheritdoc/>
    protected override void Uygula(MagazaAyarlari nesne, JsonObject kok) => nesne.Yaz(kok);
}

/// <summary>
/// <c>D02-Z52-A</c> · Barkod karakterleri: demetten okunur, demete yazılır.
/// </summary>
public sealed class BarkodKarakterleriDialog : DemetDialog<BarkodKarakterleri>
{
    /// <summary><paramref name="kabuk"/> nullable: testler kabuksuz açabilir.</summary>
    public BarkodKarakterleriDialog(Kabuk kabuk) : base(kabuk, "Ayar.BarkodKarakterleri", new BarkodKarakterleri(), false) { }

    /// <inheritdoc/>
    protected override BarkodKarakterleri Cozumle(JsonObject kok) => BarkodKarakterleri.Oku(kok);

    /// <inheritdoc/>
    protected override void Uygula(BarkodKarakterleri nesne, JsonObject kok) => nesne.Yaz(kok);
}

/// <summary>
/// <c>D02-Z52-A</c> · Yerel kasa ayarları: merkeze yazılmaz, kaydet yerel ayarı günceller.
/// Kaydetten sonra tema <c>TemayiUygula</c> üzerinden yeniden uygulanır.
/// </summary>
public sealed class YerelAyarlarDialog : OzellikDialog<YerelAyarlar>
{
    /// <summary><paramref name="kabuk"/> nullable: testler kabuksuz açabilir.</summary>
    public YerelAyarlarDialog(Kabuk kabuk)
        : base(kabuk, "Ayar.Yerel", YerelAyarlar.Oku(kabuk?.Ayar ?? new KasaAyarlari()), Host(), 540, 560) { }

    /// <summary>
    /// The empty-code entry always comes first, followed by every palette in Paletler.Hepsi order,
    /// each using its Kod as the value.
    /// </summary>
    private static DefaultPropertyGridHost Host() => new()
    {
        // "" = marka paleti.
        ChoiceProviders = { ["Palet"] = _ =>
            new[] { new ValueChoice("", Loc.Get("Ayar.PaletMarka")) }
                .Concat(Paletler.Hepsi.Select(p => new ValueChoice(p.Kod, p.Etiket))).ToList() },
    };

    /// <inheritdoc/>
    protected override Task<bool> KaydetIsiAsync()
    {
        // With no Kabuk there is nothing to write to, so saving reports success without storing
        // anything.
        if (Kabuk == null)
        {
            return Task.FromResult(true);
        }

        // An ArgumentException from Yaz is logged and shown as a warning, and false is returned.
        // Nothing is then saved to Depo and the theme is not reapplied.
        try
        {
            Nesne.Yaz(Kabuk.Ayar);
        }
        catch (System.ArgumentException e)
        {
            HataKaydi.Yakala(e);
            Band.Show(e.Message, MessageSeverity.Warning);
            return Task.FromResult(false);
        }
        // Saving to Depo happens only after Yaz succeeds. The theme is reapplied after that, so a
        // new palette takes effect at once.
        Kabuk.Ayar.Kaydet(Kabuk.Depo);
        // The theme needs a running Application, so this step is skipped when there is none.
        if (Application.Current is { } app)
        {
            Kabuk.TemayiUygula(app);
        }
        return Task.FromResult(true);
    }
}

/// <summary>
/// <c>D02-Z52-A</c> · Terazi barkodu: mağaza demetindeki kural listesi + cihaz-yerel ara ayarlar
/// (<c>BarkodKodArama</c>, <c>TeraziBayrakBarkod</c>).
/// </summary>
public sealed class TeraziBarkoduDialog : NorsaVio.ArkaOfis.ArkaOfisDialog
{
    /// <summary>
    /// Rows are bound directly to the grid. Cell edits change these objects in place, and the add
    /// and delete buttons change the collection. Nothing reaches the server until KaydetAsync runs.
    /// </summary>
    private readonly ObservableCollection<TeraziSatiri> _satirlar = new();
    private readonly TbDataGrid _izgara = new()
    {
        IsReadOnly = false, ShowFooter = false, Density = GridDensity.Compact,
    };
    /// <summary>
    /// These two options are device-local. They are stored in Kabuk.Ayar, never in the store
    /// settings JSON.
    /// </summary>
    private readonly CheckBox _kodArama = new();
    private readonly CheckBox _bayrakBarkod = new();

    /// <summary><paramref name="kabuk"/> nullable: testler kabuksuz açabilir.</summary>
    public TeraziBarkoduDialog(Kabuk kabuk) : base(kabuk, "Ayar.Terazi", 620, 440)
    {
        Description = Loc.Get("Terazi.Aciklama");
        // Bayrak is trimmed on edit. The three digit-count columns go through Sayi, so text that
        // is not an integer is rejected and the old value stays. The example column has no setter
        // and is recomputed by Ornek.
        _izgara.Columns = new[]
        {
            GridColumnFactory.For<TeraziSatiri>("bayrak", Loc.Get("Terazi.Bayrak"), t => t.Bayrak, width: 90, setter: (t, m) => { t.Bayrak = m.Trim(); return true; }),
            GridColumnFactory.For<TeraziSatiri>("barkod", Loc.Get("Terazi.BarkodHane"), t => t.BarkodHane, ColumnKind.Number, 120, ColumnFreeze.None, ColumnAggregate.None, 0, setter: (t, m) => Sayi(m, v => t.BarkodHane = v)),
            GridColumnFactory.For<TeraziSatiri>("tam", Loc.Get("Terazi.TamHane"), t => t.TamHane, ColumnKind.Number, 120, ColumnFreeze.None, ColumnAggregate.None, 0, setter: (t, m) => Sayi(m, v => t.TamHane = v)),
            GridColumnFactory.For<TeraziSatiri>("ondalik", Loc.Get("Terazi.OndalikHane"), t => t.OndalikHane, ColumnKind.Number, 120, ColumnFreeze.None, ColumnAggregate.None, 0, setter: (t, m) => Sayi(m, v => t.OndalikHane = v)),
            GridColumnFactory.For<TeraziSatiri>("ornek", Loc.Get("Terazi.Ornek"), t => Ornek(t), width: 150),
        };
        _izgara.ItemsSource = _satirlar;

        // Without a Kabuk, the defaults are code search on and flag barcode off.
        _kodArama.IsChecked = kabuk?.Ayar.BarkodKodArama ?? true;
        _kodArama.Content = Loc.Get("Terazi.KodArama");
        _bayrakBarkod.IsChecked = kabuk?.Ayar.TeraziBayrakBarkod ?? false;
        _bayrakBarkod.Content = Loc.Get("Terazi.BayrakBarkod");

        // The device-local block is docked at the bottom. The grid is added last, so the DockPanel
        // gives it the remaining space.
        var ara = new StackPanel { Spacing = 4, Margin = new Avalonia.Thickness(0, 8, 0, 0) };
        ara.Children.Add(new TextBlock { Text = Loc.Get("Terazi.CihazYerel"), Opacity = 0.75 });
        ara.Children.Add(_kodArama);
        ara.Children.Add(_bayrakBarkod);
        DockPanel.SetDock(ara, global::Avalonia.Controls.Dock.Bottom);
        Govde.Content = new DockPanel { Children = { ara, _izgara } };

        // Ekle appends a blank rule. Sil acts only when a row is selected. Neither button saves
        // anything; only the accent Save button does.
        FooterContent = Satir(
            Dugme("Terazi.Ekle", () => { _satirlar.Add(new TeraziSatiri()); return Task.CompletedTask; }),
            Dugme("Terazi.Sil", () =>
            {
                if (_izgara.SelectedItem is TeraziSatiri satir)
                {
                    _satirlar.Remove(satir);
                }
                return Task.CompletedTask;
            }),
            Dugme("Common.Save", KaydetAsync, "accent"));
        Opened += (_, _) => YukleAsync();
    }

    /// <summary>Testler üzerinden satır değeri okur.</summary>
    public IReadOnlyList<TeraziSatiri> Satirlar => _satirlar;

    /// <summary>
    /// The text is trimmed and parsed as an invariant-culture integer. For example, " 5 " writes 5,
    /// while "5.0" or "" returns false without calling yaz.
    /// </summary>
    private static bool Sayi(string metin, Action<int> yaz)
    {
        if (!int.TryParse(metin.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var sayi))
        {
            return false;
        }

        yaz(sayi);
        return true;
    }

    /// <summary>Kuralın örnek etiketi (önizleme).</summary>
    public static string Ornek(TeraziSatiri t)
    {
        // Each count is clamped at zero before repeating its letter, and "C" is always appended.
        // For example, Bayrak "27" with counts 5, 2 and 3 gives "27UUUUUKKgggC".
        ArgumentNullException.ThrowIfNull(t);
        return t.Bayrak + new string('U', Math.Max(0, t.BarkodHane)) + new string('K', Math.Max(0, t.TamHane))
            + new string('g', Math.Max(0, t.OndalikHane)) + "C";
    }

    private async Task YukleAsync()
    {
        // The rows are cleared first, so reopening the window does not duplicate the rules.
        _satirlar.Clear();
        // Without Islemler, the rules come from the locally cached store settings in the
        // catalogue.
        if (Islemler == null)
        {
            Oku(Demet.Ac(Kabuk?.Katalog.MagazaAyarlari()?.MagazaDemeti));
            CevrimiciMi();
            return;
        }
        // With Islemler, the store settings JSON is read from the server inside CalistirAsync.
        await CalistirAsync(async () => Oku(Demet.Ac(await Islemler.MagazaAyarDemetiOkuAsync())));

        void Oku(JsonObject kok)
        {
            foreach (var satir in TeraziSatiri.Oku(kok))
            {
                _satirlar.Add(satir);
            }
        }
    }

    private async Task KaydetAsync()
    {
        // The device-local options are saved first, so they are kept even when the dialog is
        // offline and the server step is skipped.
        if (Kabuk != null)
        {
            Kabuk.Ayar.BarkodKodArama = _kodArama.IsChecked == true;
            Kabuk.Ayar.TeraziBayrakBarkod = _bayrakBarkod.IsChecked == true;
            Kabuk.Ayar.Kaydet(Kabuk.Depo);
        }

        if (!CevrimiciMi())
        {
            return;
        }

        // Güncel demet okunur, terazi kuralları yazılır, demet geri gönderilir.
        await CalistirAsync(async () =>
        {
            // The current JSON is re-read just before writing, so other settings changed since
            // loading are kept. TeraziSatiri.Yaz replaces only the scale rules in it.
            var kok = Demet.Ac(await Islemler!.MagazaAyarDemetiOkuAsync());
            TeraziSatiri.Yaz(kok, _satirlar);
            await Islemler.MagazaAyarDemetiYazAsync(Demet.Yaz(kok));
            // After the JSON is sent, a sync is started when Senkron exists, so local data picks
            // up the change. On success, Ayar.Kaydedildi is shown.
            await (Kabuk?.Senkron?.SimdiAsync() ?? Task.CompletedTask);
        }, Loc.Get("Ayar.Kaydedildi"));
    }
}

/// <summary>
/// <c>D02-Z52-A</c> · Sayaçlar: satış sayaçlarının (<c>CounterType == 20</c>) listesi; yeni, düzenle, sil.
/// </summary>
public sealed class SayaclarDialog : ArkaOfisDialog
{
    /// <summary>
    /// The grid is read-only. All edits go through SayacKartiDialog.
    /// </summary>
    private readonly TbDataGrid _izgara = new()
    {
        IsReadOnly = true, ShowFooter = false, Density = GridDensity.Compact,
    };

    /// <summary><paramref name="kabuk"/> nullable: testler kabuksuz açabilir.</summary>
    public SayaclarDialog(Kabuk kabuk) : base(kabuk, "Ayar.Sayaclar", 640, 440)
    {
        // Sonraki is cast to decimal so it can use the Number column kind.
        _izgara.Columns = new[]
        {
            GridColumnFactory.For<SayacSatiri>("ad", Loc.Get("Ayar.SayacAd"), s => s.Ad, width: 200),
            GridColumnFactory.For<SayacSatiri>("onek", Loc.Get("Ayar.SayacOnek"), s => s.Onek, width: 80),
            GridColumnFactory.For<SayacSatiri>("sonraki", Loc.Get("Ayar.SayacSonraki"), s => (decimal)s.Sonraki, ColumnKind.Number, 100, ColumnFreeze.None, ColumnAggregate.None, 0),
            GridColumnFactory.For<SayacSatiri>("ornek", Loc.Get("Terazi.Ornek"), s => s.Ornek, width: 120),
            GridColumnFactory.For<SayacSatiri>("aktif", Loc.Get("Urun.Aktif"), s => s.Aktif, ColumnKind.Boolean, width: 60),
        };
        Govde.Content = _izgara;

        // Duzenle with no selection passes null, and KartAsync ignores it. Activating a row opens
        // the same card.
        FooterContent = Satir(
            Dugme("Sayac.Yeni", () => KartAsync(new SayacSatiri()), "accent"),
            Dugme("Sayac.Duzenle", () => KartAsync(_izgara.SelectedItem as SayacSatiri)),
            Dugme("Sayac.Sil", SilAsync, "danger"));
        _izgara.RowActivated += (_, r) => _ = KartAsync(r as SayacSatiri);
        Opened += (_, _) => YukleAsync();
    }

    /// <summary>Liste (testler için).</summary>
    public TbDataGrid Izgara => _izgara;

    /// <summary>
    /// When online, the list is reloaded from the server and replaced as a whole. Only counters
    /// with CounterType 20 are kept, each mapped by SayacSatiri.Oku.
    /// </summary>
    private async Task YukleAsync()
    {
        if (!CevrimiciMi())
        {
            return;
        }
        await CalistirAsync(async () =>
            _izgara.ItemsSource = (await Islemler!.SayacListeleAsync())
                .Where(c => c.CounterType == 20).Select(SayacSatiri.Oku).ToList());
    }

    private async Task KartAsync(SayacSatiri? s)
    {
        // A null row or being offline makes this a no-op.
        if (s == null || !CevrimiciMi())
        {
            return;
        }
        // The list is reloaded only when the card dialog returns true.
        if (await new SayacKartiDialog(Kabuk!, s).ShowDialogAsync(this))
        {
            await YukleAsync();
        }
    }

    private async Task SilAsync()
    {
        // Deleting needs a selected row, an online connection and the user's confirmation.
        if (_izgara.SelectedItem is not SayacSatiri s || !CevrimiciMi())
        {
            return;
        }
        if (!await TbMessageBox.ConfirmAsync(this, Loc.Get("Sayac.Sil"),
            Loc.Format("Sayac.SilSoru", s.Ad), MessageSeverity.Warning))
        {
            return;
        }
        // The list is reloaded only when CalistirAsync reports that SayacSilAsync succeeded.
        if (await CalistirAsync(() => Islemler!.SayacSilAsync(s.Uid)))
        {
            await YukleAsync();
        }
    }
}

/// <summary>
/// <c>D02-Z52-A</c> · Sayaç kartı (V9 alan şeması).
/// </summary>
public sealed class SayacKartiDialog : OzellikDialog<SayacSatiri>
{
    /// <summary>Kayıt, uid boşsa oluştur; dolu değeri olan kart düzenle girişidir.</summary>
    public SayacKartiDialog(Kabuk kabuk, SayacSatiri s)
        : base(kabuk, s.Uid.Length == 0 ? "Sayac.Yeni" : "Sayac.Duzenle", s, null, 440, 380) { }

    /// <inheritdoc/>
    protected override async Task<bool> KaydetIsiAsync()
    {
        // When offline, false is returned and nothing is sent.
        if (!CevrimiciMi())
        {
            return false;
        }
        // Nesne.Uid selects the record and Nesne.Girdi() supplies the field values. The result of
        // CalistirAsync becomes the save result.
        return await CalistirAsync(() => Islemler!.SayacKaydetAsync(Nesne.Uid, Nesne.Girdi()));
    }
}
