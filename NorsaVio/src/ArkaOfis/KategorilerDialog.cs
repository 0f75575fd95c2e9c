/*
 * Shows product categories as a tree-shaped grid that can be narrowed by search text and an
 * all/active/passive pill filter. It also opens a card dialog to add or edit a category and
 * deletes one after confirmation. Every search keystroke or pill change goes through Goster, which
 * rebuilds the rows from the cached _liste. Loading, saving and deleting all replace _liste from
 * the server and then call Goster, so the grid, description and empty message always come from the
 * same list. The Eklenen, Degisti and Kategoriler properties report the outcome to whoever opened
 * the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.VisualTree;
using BilesenSeti.Controls;
using BilesenSeti.DataGrid;
using BilesenSeti.DataGrid.Columns;
using BilesenSeti.Theme;
using NorsaVio.AnaEkran;
using NorsaVio.Uygulama.ArkaOfis;
using ZalvoTro.Sozlesme.V1;
using Loc = BilesenSeti.Controls.Localization.Loc;

namespace NorsaVio.ArkaOfis;

/// <summary>
/// Ürün kategorileri yönetimi: ağaç biçiminde liste, arama ve durum süzgeci,
/// ekleme, düzeltme ve silme.
/// </summary>
public sealed class KategorilerDialog : ArkaOfisDialog
{
    private readonly TextBox _arama;
    private readonly HapSecici _durum;
    private readonly TbDataGrid _izgara;
    private readonly TextBlock _bosMetin;
    private readonly StackPanel _bos;

    /// <summary>
    /// Whole server list, unfiltered. It is replaced, never mutated, on each load or refresh, and
    /// Kategoriler exposes the current instance.
    /// </summary>
    private List<ProductCategory> _liste = new();
    /// <summary>
    /// Becomes true the first time a load reports success and never goes back, so the empty message
    /// cannot appear before any data has arrived.
    /// </summary>
    private bool _yuklendi;

    public KategorilerDialog(Kabuk kabuk) : base(kabuk, "Kategoriler.Baslik", 900, 640)
    {
        _arama = new TextBox { PlaceholderText = Loc.Get("Kategoriler.AraIpucu"), Padding = new Avalonia.Thickness(0) };
        _durum = new HapSecici([Loc.Get("Kategoriler.Tumu"), Loc.Get("Kategoriler.Aktif"), Loc.Get("Kategoriler.Pasif")], true);

        _izgara = new TbDataGrid { IsReadOnly = true, ShowFooter = false, Density = GridDensity.Comfortable, AutoWidth = true };
        _bosMetin = new TextBlock { Opacity = 0.7, HorizontalAlignment = HorizontalAlignment.Center, TextAlignment = TextAlignment.Center };

        // Shows a count of 0 until the first load; Goster rewrites it with the real count.
        Description = Loc.Format("Kategoriler.Aciklama", 0);
        IsFooterVisible = false;
        MinWidth = 700;
        MinHeight = 480;

        _arama.Classes.Add("kasaAlan");
        _arama.InnerLeftContent = KasaKaynak.Bagla(new TbIcon { IconKey = "Magnify", Size = 20, Margin = new Avalonia.Thickness(14, 0, 8, 0), IsHitTestVisible = false }, TbIcon.ForegroundProperty, "Kasa.MetinIkincil");
        // Filtering is recomputed on every text change, with no delay, from the cached list and
        // not from the server.
        _arama.PropertyChanged += (_, e) => { if (e.Property == TextBox.TextProperty) Goster(); };
        _durum.Degisti += Goster;

        var yeni = KasaKaynak.EylemDugmesi(Loc.Get("Kategoriler.Yeni"), "Plus", true);
        yeni.Click += async (_, _) => await KartAsync(null, yeni: true);

        var araç = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto,Auto"), ColumnSpacing = 8, Margin = new Avalonia.Thickness(0, 0, 0, 12) };
        Grid.SetColumn(_durum, 1);
        Grid.SetColumn(yeni, 2);
        araç.Children.Add(_arama);
        araç.Children.Add(_durum);
        araç.Children.Add(yeni);
        DockPanel.SetDock(araç, Dock.Top);

        _izgara.Columns =
        [
            GridColumnFactory.For<NorsaVio.Uygulama.ArkaOfis.KategoriSatiri>("ad", Loc.Get("Kategoriler.Ad"), s => s.AdGorunumu,
                width: 400, conditional: s => s.Derinlik == 0 ? new CellFormat { IsBold = true } : null),
            GridColumnFactory.For<NorsaVio.Uygulama.ArkaOfis.KategoriSatiri>("kod", Loc.Get("Kategoriler.Kod"), s => s.Kod, width: 190),
            GridColumnFactory.For<NorsaVio.Uygulama.ArkaOfis.KategoriSatiri>("durum", Loc.Get("Kategoriler.Durum"), s => s.DurumMetni,
                width: 110, conditional: s => new CellFormat { Tone = s.Aktif ? CellTone.Success : CellTone.Danger }),
        ];
        _izgara.Resources["Tb.FontSize.M"] = 15.0;
        // A row with no backing category passes null, and KartAsync then returns without opening
        // anything because yeni is false.
        _izgara.RowActivated += (_, r) => _ = KartAsync((r as NorsaVio.Uygulama.ArkaOfis.KategoriSatiri)?.Kategori, yeni: false);

        var bos = new StackPanel { Spacing = 10, IsVisible = false, IsHitTestVisible = false,
            HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
        bos.Children.Add(new TbIcon { IconKey = "FileTreeOutline", Size = 40, HorizontalAlignment = HorizontalAlignment.Center, Opacity = 0.5 });
        bos.Children.Add(_bosMetin);
        _bos = bos;

        var tablo = new Border { BorderThickness = new Avalonia.Thickness(1), CornerRadius = new Avalonia.CornerRadius(10), ClipToBounds = true };
        var icerik = new Panel();
        icerik.Children.Add(_izgara);
        icerik.Children.Add(_bos);
        tablo.Child = icerik;
        // Dynamic resources make the border and surface follow theme changes while the dialog is
        // open.
        tablo[!Border.BorderBrushProperty] = new DynamicResourceExtension("Tb.Brush.Border");
        tablo[!Border.BackgroundProperty] = new DynamicResourceExtension("Tb.Brush.Grid.Surface");

        var duzelt = KasaKaynak.EylemDugmesi(Loc.Get("Kategoriler.Duzelt"), "PencilOutline", false);
        duzelt.Click += async (_, _) => await DuzeltAsync();
        var sil = KasaKaynak.EylemDugmesi(Loc.Get("Kategoriler.Sil"), "TrashCanOutline", false);
        sil.Classes.Remove("kenarli");
        KasaKaynak.Bagla(sil, Avalonia.Controls.Primitives.TemplatedControl.BackgroundProperty, "Kasa.DegradeKirmizi");
        KasaKaynak.Bagla(sil, Avalonia.Controls.Primitives.TemplatedControl.ForegroundProperty, "Kasa.Beyaz");
        sil.Click += async (_, _) => await SilAsync();
        var kapat = KasaKaynak.EylemDugmesi(Loc.Get("Common.Close"), "Close", false);
        kapat.Click += (_, _) => Close();

        var alt = new TextBlock { Text = Loc.Get("Kategoriler.KlavyeIpucu"), Opacity = 0.6, FontSize = 12, VerticalAlignment = VerticalAlignment.Center };
        var ipucu = new Grid { ColumnDefinitions = new ColumnDefinitions("Auto,Auto,*,Auto,Auto"), ColumnSpacing = 8, Margin = new Avalonia.Thickness(0, 14, 0, 0) };
        Grid.SetColumn(sil, 1);
        Grid.SetColumn(alt, 3);
        Grid.SetColumn(kapat, 4);
        ipucu.Children.Add(duzelt);
        ipucu.Children.Add(sil);
        ipucu.Children.Add(alt);
        ipucu.Children.Add(kapat);
        DockPanel.SetDock(ipucu, Dock.Bottom);

        // The toolbar and hint row are added before the table, so as the last child the table
        // fills the space between them.
        Govde.Content = new DockPanel { Children = { araç, ipucu, tablo } };

        // Tunnel routing lets the dialog see keys before the text box or grid handles them, so
        // Escape and Enter are caught here first.
        AddHandler(KeyDownEvent, TusaBasildi, RoutingStrategies.Tunnel);
        Opened += (_, _) =>
        {
            // Focus and loading wait for Opened; the load is not awaited, so the window shows
            // before data arrives.
            _arama.Focus();
            _ = YukleAsync();
        };
    }

    private void TusaBasildi(object? _, KeyEventArgs e)
    {
        // Any modifier, for example Shift+Enter, skips all shortcuts and leaves the key to the
        // focused control.
        if (e.KeyModifiers != KeyModifiers.None) return;
        switch (e.Key)
        {
            case Key.Escape: e.Handled = true; Close(); break;
            // Handled is set only when rows exist, so Enter or Down in an empty search keeps its
            // normal text box behaviour.
            case Key.Down or Key.Enter when OdakIcinde(_arama): e.Handled = ListeyeGec(); break;
            // Enter inside the grid edits the selected row instead of activating it through the
            // grid.
            case Key.Enter when OdakIcinde(_izgara): e.Handled = true; _ = DuzeltAsync(); break;
        }
    }

    /// <summary>Arama kutusundan satırlara geçirir; hiç satır yoksa geçmez.</summary>
    internal bool ListeyeGec()
    {
        // With no rows, for example when a search matches nothing, it returns false and focus
        // stays in the search box.
        if (_izgara.ItemsSource is not IEnumerable<NorsaVio.Uygulama.ArkaOfis.KategoriSatiri> satirlar || !satirlar.Any()) return false;
        // An existing selection is kept; only when none exists is the first row selected.
        if (_izgara.SelectedItem is null) _izgara.SelectedItem = satirlar.First();
        _izgara.FocusRows();
        return true;
    }

    private bool OdakIcinde(Visual kap)
    {
        // True when the focused element is the container itself or anywhere inside it, such as a
        // cell inside the grid.
        return FocusManager?.GetFocusedElement() is Visual odak && (odak == kap || kap.IsVisualAncestorOf(odak));
    }

    private Task DuzeltAsync()
    {
        // The cast runs only after SecimVarMi accepts the selection; otherwise a completed task is
        // returned and nothing opens.
        return SecimVarMi(_izgara.SelectedItem) ? KartAsync(((NorsaVio.Uygulama.ArkaOfis.KategoriSatiri)_izgara.SelectedItem!).Kategori, yeni: false) : Task.CompletedTask;
    }

    /// <summary>Görsel testler için.</summary>
    internal TextBox AramaKutusu => _arama;

    /// <summary>Görsel testler için.</summary>
    public TbDataGrid Izgara => _izgara;

    /// <summary>Görsel testler için: görünen pankart iletisi.</summary>
    internal string BandMesaji => Band.IsOpen ? Band.Message ?? "" : "";

    /// <summary>Görünür boş liste iletisi.</summary>
    internal string BosMetni => _bos.IsVisible ? _bosMetin.Text ?? "" : "";

    #region Diyalog çıkışı

    /// <summary>
    /// Holds the most recently added category, or null again if that category was later deleted in
    /// this dialog.
    /// </summary>
    public ProductCategory? Eklenen { get; private set; }
    public bool Degisti { get; private set; }

    public IReadOnlyList<ProductCategory> Kategoriler => _liste;

    #endregion

    internal async Task YukleAsync()
    {
        if (!CevrimiciMi()) return;
        // CalistirAsync's bool result is OR-ed in, so a later failed load cannot reset an earlier
        // success.
        _yuklendi |= await CalistirAsync(async () =>
        {
            var k = await Islemler.UrunKategorileriAsync(default);
            _liste = k.ToList();
        });
        // Goster runs even when the load fails, so the grid still shows the previous list.
        Goster();
    }

    internal void Suz(string arama, KategoriDurumSuzgeci durum)
    {
        _arama.Text = arama;
        // The enum value is written as the pill index, mirroring the cast in Goster, so the pill
        // order and the enum values must stay aligned.
        _durum.Secili = (int)durum;
        Goster();
    }

    private void Goster()
    {
        // A negative pill index is clamped to 0, so -1 becomes the first option, Tumu.
        var durum = (KategoriDurumSuzgeci)Math.Max(0, _durum.Secili);
        var arama = _arama.Text ?? "";
        var satirlar = KategoriAgaci.Satirlar(_liste, arama, durum);
        _izgara.ItemsSource = satirlar;
        Description = Loc.Format("Kategoriler.Aciklama", _liste.Count);

        // The text depends on whether the server list itself is empty or only the filter removed
        // every row; for example 5 categories with a search matching none gives AramaBos.
        _bosMetin.Text = _liste.Count == 0 ? Loc.Get("Kategoriler.Bos") : Loc.Get("Kategoriler.AramaBos");
        // The grid and the empty panel are shown exclusively: exactly one of the two is visible.
        _bos.IsVisible = satirlar.Count == 0 && _yuklendi;
        _izgara.IsVisible = !_bos.IsVisible;
    }

    /// <summary>
    /// Ekleme ve düzeltme aynı kart diyaloğunu kullanır; kaydedilen kategori
    /// `Eklenen` / `Degisti` sonucuna yansır.
    /// </summary>
    private async Task KartAsync(ProductCategory? k, bool yeni)
    {
        // Read as (k is null && !yeni) || offline. An edit request without a category is ignored,
        // and nothing opens while offline.
        if (k is null && !yeni || !CevrimiciMi()) return;
        // The current list goes to the card dialog together with the category being edited, or
        // null for a new one.
        var kart = new KategoriKartiDialog(Kabuk!, k, _liste);
        // Returns when the card is cancelled or reports no saved category.
        if (!await kart.ShowDialogAsync(this) || kart.Kaydedilen is not { } kayit) return;
        // Whether this was an addition is decided from k being null, not from the yeni argument.
        await KaydedildiAsync(kayit, yeni: k is null);
    }

    internal async Task KaydedildiAsync(ProductCategory kayit, bool yeni)
    {
        Degisti = true;
        if (yeni) Eklenen = kayit;
        await TazeleAsync();
        // The success banner is shown only after the refresh, so it appears over the updated list.
        Band.Show(Loc.Get(yeni ? "Kategoriler.Eklendi" : "Kategoriler.Guncellendi"), MessageSeverity.Success);
    }

    /// <summary>Seçili kategoriyi onay aldıktan sonra siler.</summary>
    private async Task SilAsync()
    {
        if (!(SecimVarMi(_izgara.SelectedItem) && _izgara.SelectedItem is NorsaVio.Uygulama.ArkaOfis.KategoriSatiri satir && CevrimiciMi())) return;
        // Cancelling the confirmation leaves everything unchanged.
        if (!await TbMessageBox.ConfirmAsync(this, Loc.Get("Kategoriler.SilBaslik"), Loc.Format("Kategoriler.SilSoru", satir.TamAd), MessageSeverity.Warning))
            return;
        await SilOnayliAsync(satir.Kategori);
    }

    /// <summary>Onay diyaloğundan sonra silmeyi gerçekleştirir.</summary>
    internal async Task<bool> SilOnayliAsync(ProductCategory k)
    {
        if (!CevrimiciMi()) return false;
        // The busy indicator is cleared in finally, so it is reset after both success and failure.
        Mesgul.IsBusy = true;
        try
        {
            await Islemler.KategoriSilAsync(k.Id);
        }
        catch (Exception e) when (e is not OutOfMemoryException)
        {
            HataKaydi.Yakala(e);
            Band.Show(Loc.Format("Kategoriler.Silinemedi", e.Message), MessageSeverity.Error);
            return false;
        }
        finally { Mesgul.IsBusy = false; }
        Degisti = true;
        // If the deleted category is the one added in this session, Eklenen is cleared so the
        // caller is not handed a deleted record.
        if (Eklenen?.Id == k.Id) Eklenen = null;
        await TazeleAsync();
        Band.Show(Loc.Format("Kategoriler.Silindi", k.Name), MessageSeverity.Success);
        return true;
    }

    private async Task TazeleAsync()
    {
        // The reload and the sync run inside one CalistirAsync call. A missing Kabuk or Senkron
        // skips the sync, and unlike YukleAsync this path never sets _yuklendi.
        await CalistirAsync(async () =>
        {
            var k = await Islemler.UrunKategorileriAsync(default);
            _liste = k.ToList();
            await (Kabuk?.Senkron?.SimdiAsync() ?? Task.CompletedTask);
        });
        // Called after the attempt whether or not it succeeded, so the view shows whatever _liste
        // holds at that point.
        Goster();
    }

}
