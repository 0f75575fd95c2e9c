/*
 * Loads the price lists from the back-office operations service into a combo box, then loads the
 * selected list's rows and filters them locally into a grid. Goster is the single refresh point:
 * list changes, reloads and every filter control end in it. It rewrites the header strip, the
 * counts, the grid source and the empty-state text. Edits, returns to the inherited price and bulk
 * actions run through child dialogs or service calls, then reload the rows from the server instead
 * of patching the local list. The _kuruluyor flag mutes the combo's change handler while its items
 * are being replaced, so the rows load only once.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.DataGrid;
using BilesenSeti.DataGrid.Columns;
using NorsaVio.Uygulama;
using NorsaVio.Uygulama.ArkaOfis;

namespace NorsaVio.ArkaOfis;

/// <summary>Fiyat Listeleri → "Çalışma". Seçilen listenin satırları; her satır miras alınan, formüllü
/// ya da özel durumlarından tam olarak birindedir.</summary>
public sealed class FiyatListesiCalismaDialog : ArkaOfisDialog
{
    private readonly ComboBox _liste = new() { MinWidth = 260, FontWeight = FontWeight.SemiBold, PlaceholderText = Loc.Get("FiyatCalisma.ListeIpucu") };
    private readonly TextBlock _ozet = new() { FontSize = 12, Opacity = 0.7, VerticalAlignment = Avalonia.Layout.VerticalAlignment.Center };
    private readonly TextBlock _donem = new() { FontSize = 12, VerticalAlignment = Avalonia.Layout.VerticalAlignment.Center };
    private readonly TextBlock _durumMetni = new() { FontSize = 12, VerticalAlignment = Avalonia.Layout.VerticalAlignment.Center };
    private readonly TextBlock _gecersiz = new() { FontSize = 12, VerticalAlignment = Avalonia.Layout.VerticalAlignment.Center, TextWrapping = Avalonia.Media.TextWrapping.Wrap, IsVisible = false };
    private readonly Border _serit;
    private readonly TbSearchBox _arama = new() { PlaceholderText = Loc.Get("FiyatCalisma.AraIpucu"), MinWidth = 260 };
    private readonly SecimSeridi _kdv;
    private readonly SecimSeridi _durum;
    private readonly TbDataGrid _izgara = new() { IsReadOnly = true, ShowFooter = false, Density = GridDensity.Normal, SelectionMode = GridSelectionMode.Multiple };
    /// <summary>
    /// Overlays the grid in the same Panel; IsHitTestVisible is false, so clicks still reach the
    /// grid underneath.
    /// </summary>
    private readonly TextBlock _bos = new() { HorizontalAlignment = Avalonia.Layout.HorizontalAlignment.Center, VerticalAlignment = Avalonia.Layout.VerticalAlignment.Center, TextAlignment = Avalonia.Media.TextAlignment.Center, Opacity = 0.7, IsVisible = false, IsHitTestVisible = false };
    private readonly Button _toplu;
    private readonly Button _miras;

    /// <summary>
    /// Only used when nothing is selected yet, because YukleAsync prefers the current selection's
    /// Uid over this value.
    /// </summary>
    private readonly string? _ilkListe;
    private List<FiyatListesiTanimi> _listeler = [];
    /// <summary>
    /// Holds every row of the selected list, unfiltered; the grid only ever receives the filtered
    /// copy made by FiyatCalismaSayfasi.Suz.
    /// </summary>
    private List<FiyatSatiri> _satirlar = [];
    /// <summary>
    /// True only while YukleAsync swaps the combo's items and selection, so the SelectionChanged
    /// handler skips loading and YukleAsync loads exactly once itself.
    /// </summary>
    private bool _kuruluyor;
    /// <summary>
    /// Stays false until a row load succeeds or finds no list selected; a failed load does not set
    /// it. This keeps the empty-state text hidden during startup.
    /// </summary>
    private bool _yuklendi;

    public FiyatListesiCalismaDialog(Kabuk kabuk, string? ilkListeUid = null)
        : base(kabuk, "FiyatCalisma.Baslik", 1180, 760)
    {
        _ilkListe = ilkListeUid;

        // A user-driven list change reloads rows from the server; a programmatic change during
        // setup is ignored.
        _liste.SelectionChanged += async (_, _) => { if (!_kuruluyor) await SatirlariYukleAsync(); };
        // Every text change re-filters the rows already loaded, with no server call.
        _arama.PropertyChanged += (_, e) => { if (e.Property == TbSearchBox.TextProperty) Goster(); };

        // The option order matters: KdvGorunumu casts the selected index straight to the enum, so
        // index 0, 1, 2 must match its values.
        _kdv = new SecimSeridi(Loc.Get("FiyatCalisma.Kdv"), [
            (Loc.Get("FiyatCalisma.KdvOrijinal"), Loc.Get("FiyatCalisma.KdvOrijinalIpucu")),
            (Loc.Get("FiyatCalisma.KdvDahil"), Loc.Get("FiyatCalisma.KdvDahilIpucu")),
            (Loc.Get("FiyatCalisma.KdvHaric"), Loc.Get("FiyatCalisma.KdvHaricIpucu"))]);
        _kdv.Degisti += Goster;
        // The four labels are filled in later by SayilariYaz with live counts. Index 0 means all
        // rows, and index n means FiyatSatirDurumu value n - 1.
        _durum = new SecimSeridi(null, [("", null), ("", null), ("", null), ("", null)]);
        _durum.Degisti += Goster;

        // The status column shows rows that could not be calculated in a warning tone, formula
        // rows as info, custom rows as accent and all other rows as secondary, and bolds every row
        // that is not inherited. The list-price column reads KdvGorunumu each time a cell is
        // produced, which is why the VAT strip's change handler re-runs Goster.
        _izgara.Columns =
        [
            GridColumnFactory.For<FiyatSatiri>("kod", Loc.Get("FiyatCalisma.Sutun.Kod"), s => s.Kod, width: 130),
            GridColumnFactory.For<FiyatSatiri>("ad", Loc.Get("FiyatCalisma.Sutun.UrunAdi"), s => s.Ad, width: 300),
            GridColumnFactory.For<FiyatSatiri>("kartFiyati", Loc.Get("FiyatCalisma.Sutun.KartFiyati"),
                s => s.KartFiyati, ColumnKind.Money, width: 120,
                conditional: _ => new CellFormat { Tone = CellTone.Muted }),
            GridColumnFactory.For<FiyatSatiri>("durum", Loc.Get("FiyatCalisma.Sutun.Durum"), s => s.DurumGorunumu, width: 140,
                conditional: s => new CellFormat { Tone = s.Hesaplanamadi ? CellTone.Warning : s.Durum switch { FiyatSatirDurumu.Formul => CellTone.Info, FiyatSatirDurumu.Ozel => CellTone.Primary, _ => CellTone.Muted }, IsBold = s.Durum != FiyatSatirDurumu.Miras }),
            GridColumnFactory.For<FiyatSatiri>("formul", Loc.Get("FiyatCalisma.Sutun.Formul"),
                s => s.Hesaplanamadi ? Loc.Format("FiyatCalisma.FormulHatasi", s.Formul, s.FormulHatasi) : s.Formul,
                width: 120,
                conditional: s => new CellFormat { Tone = s.Hesaplanamadi ? CellTone.Warning : CellTone.Info }),
            GridColumnFactory.For<FiyatSatiri>("listeFiyati", Loc.Get("FiyatCalisma.Sutun.ListeFiyati"),
                s => s.Gosterilen(KdvGorunumu), ColumnKind.Money, width: 130,
                conditional: s => s.SatirVar ? new CellFormat { IsBold = true } : new CellFormat { Tone = CellTone.Muted }),
            GridColumnFactory.For<FiyatSatiri>("ustuCizili", Loc.Get("FiyatCalisma.Sutun.UstuCizili"),
                s => s.KarsilastirmaFiyati, ColumnKind.Money, width: 110,
                conditional: _ => new CellFormat { Tone = CellTone.Muted }),
        ];
        // Activating a row opens the editor without awaiting it.
        _izgara.RowActivated += (_, r) => { if (r is FiyatSatiri s) _ = SatirDuzenleAsync(s); };
        // Keeps the bulk button's caption and the inherited-price button's state in step with the
        // selection.
        _izgara.SelectionChanged += (_, _) => SecimDurumu();

        // Refresh reloads only the rows of the current list, not the set of lists.
        var yenile = Dugme("FiyatListeleri.Yenile", SatirlariYukleAsync);
        _toplu = Dugme("FiyatCalisma.TopluIslem", TopluAsync, "accent");
        _toplu.MinWidth = 150;

        var ustDock = new DockPanel { LastChildFill = true, Margin = new Avalonia.Thickness(0, 0, 0, 8) };
        // Each button is docked right in turn, so _toplu ends up rightmost and the refresh button
        // sits to its left.
        foreach (var dugme in new[] { _toplu, yenile })
        {
            dugme.VerticalAlignment = Avalonia.Layout.VerticalAlignment.Center;
            dugme.Margin = new Avalonia.Thickness(8, 0, 0, 0);
            DockPanel.SetDock(dugme, Dock.Right);
            ustDock.Children.Add(dugme);
        }

        // As the last child, this panel fills the space the buttons leave.
        ustDock.Children.Add(new StackPanel
        {
            Orientation = Avalonia.Layout.Orientation.Horizontal,
            Spacing = 12,
            Children = { _liste, _ozet },
        });

        // Uses a dynamic resource binding, so the warning colour follows theme resource changes.
        _gecersiz[!TextBlock.ForegroundProperty] = Kaynak("Tb.Brush.Warning");
        _gecersiz.Text = "⚠ " + Loc.Get("FiyatCalisma.GecersizUyari");

        // Hidden until Goster finds a selected list.
        _serit = new Border
        {
            [!Border.BorderBrushProperty] = Kaynak("Tb.Brush.Border"),
            [!Border.BackgroundProperty] = Kaynak("Tb.Brush.SurfaceSunken"),
            CornerRadius = new Avalonia.CornerRadius(8),
            BorderThickness = new Avalonia.Thickness(1),
            Padding = new Avalonia.Thickness(12, 6),
            Margin = new Avalonia.Thickness(0, 0, 0, 8),
            IsVisible = false,
            Child = new WrapPanel { Children = { Aralikli(_donem), Aralikli(_durumMetni), _gecersiz } },
        };

        var filtreSatiri = new WrapPanel { Margin = new Avalonia.Thickness(0, 0, 0, 8) };
        foreach (var c in new Control[] { _arama, _kdv, _durum }) filtreSatiri.Children.Add(Aralikli(c, 16));

        // Header, strip and filter row stack at the top; the undocked grid panel added last fills
        // the rest.
        foreach (var c in new Control[] { ustDock, _serit, filtreSatiri }) DockPanel.SetDock(c, Dock.Top);
        Govde.Content = new DockPanel
        {
            Children = { ustDock, _serit, filtreSatiri, new Panel { Children = { _izgara, _bos } } },
        };

        _miras = Dugme("FiyatCalisma.MirasaDon", MirasaDonAsync);
        ToolTip.SetTip(_miras, Loc.Get("FiyatCalisma.MirasIpucu"));
        // Acts only on the single SelectedItem, not on the whole extended selection.
        var duzenle = Dugme("FiyatCalisma.FiyatiDuzenle",
            () => SecimVarMi(_izgara.SelectedItem) ? SatirDuzenleAsync((FiyatSatiri)_izgara.SelectedItem!) : Task.CompletedTask, "accent");
        ToolTip.SetTip(duzenle, Loc.Get("FiyatCalisma.DuzenleIpucu"));
        FooterContent = Satir(duzenle, _miras);

        // Writes zero counts and the initial button states before any data arrives.
        SayilariYaz();
        SecimDurumu();
        // Loading starts once the window is open and is not awaited.
        Opened += (_, _) => { _arama.Focus(); _ = YukleAsync(); };
    }

    public TbDataGrid Izgara => _izgara;

    internal async Task YukleAsync()
    {
        // When offline, leaves all state untouched.
        if (!CevrimiciMi()) return;
        Mesgul.IsBusy = true;
        try { _listeler = [.. await Islemler.FiyatListeleriAsync()]; }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            HataKaydi.Yakala(ex);
            Band.Show(Loc.Format("FiyatCalisma.Yuklenemedi", ex.Message), MessageSeverity.Error); return;
        }
        finally { Mesgul.IsBusy = false; }

        // On a reload the user's current list wins; the constructor's Uid only applies the first
        // time.
        var ilk = SeciliListe?.Uid ?? _ilkListe;
        _kuruluyor = true;
        _liste.ItemsSource = _listeler;
        // FiyatCalismaSayfasi.IlkSecim picks the item to select from the fresh lists and the
        // preferred Uid.
        _liste.SelectedItem = FiyatCalismaSayfasi.IlkSecim(_listeler, ilk);
        _kuruluyor = false;
        // The explicit load replaces the one the SelectionChanged handler skipped.
        await SatirlariYukleAsync();
    }

    /// <summary>Seçili listenin satırları; filtre yerelde kurulur.</summary>
    internal async Task SatirlariYukleAsync()
    {
        if (!CevrimiciMi()) return;
        var tanim = SeciliListe;
        // With no list selected, the rows are cleared and marked loaded, so the empty-state text
        // can appear.
        if (tanim is null) { _satirlar = []; _yuklendi = true; Goster(); return; }

        Mesgul.IsBusy = true;
        try
        {
            // Replaces the rows wholesale; edits and bulk actions rely on this to pick up
            // server-side changes.
            _satirlar = (await Islemler.FiyatSatirlariAsync(tanim.Uid)).ToList();
            _yuklendi = true;
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            HataKaydi.Yakala(ex);
            // Clears the rows, so the previous list's rows never show under a new selection;
            // _yuklendi keeps its old value.
            _satirlar = [];
            Band.Show(Loc.Format("FiyatCalisma.Yuklenemedi", ex.Message), MessageSeverity.Error);
        }
        finally { Mesgul.IsBusy = false; }
        // Runs after both success and failure, but not after the offline early return.
        Goster();
    }

    /// <summary>En üstteki şerit — dönem, durum, geçerli mi? — ve süzülen satırlar.</summary>
    private void Goster()
    {
        var tanim = SeciliListe;
        _serit.IsVisible = tanim is not null;
        if (tanim is not null)
        {
            _donem.Text = Loc.Format("FiyatCalisma.Donem", tanim.DonemEtiketi);
            _durumMetni.Text = Loc.Format("FiyatCalisma.Durum", tanim.DurumMetni);
            // Validity is checked against today's local date on every refresh, so even a filter
            // change re-evaluates the warning.
            _gecersiz.IsVisible = !tanim.Gecerli(DateOnly.FromDateTime(DateTime.Today));
        }
        // Counts come from all rows, so the status labels never shrink when a filter is applied.
        SayilariYaz();

        // Example: index 0 gives null (no status filter); index 2 gives FiyatSatirDurumu value 1.
        var durum = _durum.Secili == 0 ? null : (FiyatSatirDurumu?)_durum.Secili - 1;
        var gorunen = FiyatCalismaSayfasi.Suz(_satirlar, durum, _arama.Text);
        _izgara.ItemsSource = gorunen;

        // Shows the no-lists text only when there are no lists at all; an empty list or a search
        // with no match gets the search-empty text.
        _bos.Text = Loc.Get(_listeler.Count == 0 ? "FiyatCalisma.Bos" : "FiyatCalisma.AramaBos");
        // Hidden before the first successful load, even though the grid is empty then.
        _bos.IsVisible = gorunen.Count == 0 && _yuklendi;
        // The refiltered grid may no longer contain the selected row, so the button states are
        // recomputed.
        SecimDurumu();
    }

    /// <summary>
    /// These accessors return "" when the band is closed or the empty text is hidden, not stale
    /// text.
    /// </summary>
    internal string BandMesaji => Band.IsOpen ? Band.Message ?? "" : "";
    internal string BosMetni => _bos.IsVisible ? _bos.Text ?? "" : "";
    internal string Ozet => _ozet.Text ?? "";

    private void SayilariYaz()
    {
        // Counts are formatted with the invariant culture, so they don't depend on the user's
        // culture settings.
        static string S(int n) => n.ToString(System.Globalization.CultureInfo.InvariantCulture);
        var (miras, formulle, ozel) = FiyatCalismaSayfasi.Say(_satirlar);
        _ozet.Text = Loc.Format("FiyatCalisma.Ozet", S(_satirlar.Count), S(ozel), S(formulle), S(miras));
        // The labels follow the status strip's index order: all, inherited, formula, custom.
        _durum.Metinler =
        [
            Loc.Format("FiyatCalisma.Tumu", S(_satirlar.Count)),
            Loc.Format("FiyatCalisma.Miras", S(miras)),
            Loc.Format("FiyatCalisma.Formul", S(formulle)),
            Loc.Format("FiyatCalisma.Ozel", S(ozel)),
        ];
    }

    /// <summary>
    /// Returns a copy of what the grid currently shows, or an empty list if ItemsSource is not a
    /// FiyatSatiri sequence.
    /// </summary>
    internal IReadOnlyList<FiyatSatiri> Gorunen => _izgara.ItemsSource as IEnumerable<FiyatSatiri> is { } g ? [.. g] : [];

    private List<FiyatSatiri> Secililer => [.. _izgara.SelectedItems.OfType<FiyatSatiri>()];

    private void SecimDurumu()
    {
        var adet = Secililer.Count;
        // Example: with 3 rows selected, the caption becomes the selected-count text with "3".
        _toplu.Content = adet > 0
            ? Loc.Format("FiyatCalisma.TopluIslemSecili", adet.ToString(System.Globalization.CultureInfo.InvariantCulture))
            : Loc.Get("FiyatCalisma.TopluIslem");
        // Enabled whenever a list is selected, even with nothing selected; the bulk dialog then
        // gets an empty id list.
        _toplu.IsEnabled = SeciliListe is not null;
        // Disabled only when the selected row has no line in this list; with no selection it stays
        // enabled, but clicking it does nothing.
        _miras.IsEnabled = _izgara.SelectedItem is not FiyatSatiri s || s.SatirVar;
    }

    internal IReadOnlyList<string> DurumDugmeleri => _durum.Metinler;
    internal KdvGorunumu KdvGorunumu => (KdvGorunumu)_kdv.Secili;
    /// <summary>
    /// Also requires the strip to be visible, because _gecersiz keeps its last visibility after the
    /// list is cleared.
    /// </summary>
    internal bool GecersizUyarisi => _serit.IsVisible && _gecersiz.IsVisible;
    internal string TopluMetni => (_toplu.Content as string) ?? "";
    internal bool MirasEtkin => _miras.IsEnabled;
    internal FiyatListesiTanimi? SeciliListe => _liste.SelectedItem as FiyatListesiTanimi;

    /// <summary>
    /// Sets the filters from code, using the inverse of Goster's status mapping (null gives 0, d
    /// gives d + 1). The closing Goster call refreshes even if no setter raised a change event.
    /// </summary>
    internal void Suz(KdvGorunumu kdv, FiyatSatirDurumu? durum, string? arama)
    {
        _kdv.Secili = (int)kdv;
        _durum.Secili = durum is { } d ? (int)d + 1 : 0;
        _arama.Text = arama;
        Goster();
    }

    internal void TumunuSec() => _izgara.SelectAll();

    /// <summary>Mirasa dönmek: listedeki satır silinir, ürünün fiyatı yeniden miras alınır.</summary>
    internal async Task<bool> MirasaDonAsync(FiyatSatiri s)
    {
        var tanim = SeciliListe;
        // Returns false without a server call when no list is selected, the app is offline, or the
        // row has no line to delete.
        if (tanim is null || !CevrimiciMi() || !s.SatirVar) return false;
        Mesgul.IsBusy = true;
        try { await Islemler.FiyatSatirSilAsync(tanim.Uid, s.UrunId, ""); }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            HataKaydi.Yakala(ex);
            // On failure, returns false without reloading, so the grid keeps its current rows.
            Band.Show(Loc.Format("FiyatCalisma.MirasaDonulemedi", ex.Message), MessageSeverity.Error); return false;
        }
        finally { Mesgul.IsBusy = false; }

        // The reload brings the row back in its inherited state before the success message names
        // the product code.
        await SatirlariYukleAsync();
        Band.Show(Loc.Format("FiyatCalisma.MirasaDondu", s.Kod), MessageSeverity.Success);
        return true;
    }

    private async Task TopluAsync()
    {
        var tanim = SeciliListe;
        if (tanim is null || !CevrimiciMi()) return;
        // Passes the product ids of all selected rows, which may be none.
        var d = new FiyatTopluIslemDialog(Kabuk, tanim, [.. Secililer.Select(s => s.UrunId)]);
        // A cancelled or false result leaves the rows as they are.
        if (!await d.ShowDialogAsync(this)) return;
        // The selection is cleared before the reload replaces every row object.
        _izgara.SelectedItem = null;
        await SatirlariYukleAsync();
        if (d.Sonuc is { Length: > 0 } m) Band.Show(m, MessageSeverity.Success);
    }

    private async Task SatirDuzenleAsync(FiyatSatiri s)
    {
        var tanim = SeciliListe;
        if (tanim is null || !CevrimiciMi()) return;
        var d = new FiyatSatiriDialog(Kabuk, tanim, s);
        await d.ShowDialogAsync(this);
        // Reloads only when the editor reports a change, sparing a server round trip on cancel.
        if (!d.Degisti) return;
        await SatirlariYukleAsync();
        if (d.Sonuc is { Length: > 0 } m) Band.Show(m, MessageSeverity.Success);
    }

    /// <summary>
    /// The footer button's handler works on the single selected row and does nothing otherwise.
    /// </summary>
    private Task MirasaDonAsync() =>
        SecimVarMi(_izgara.SelectedItem) && _izgara.SelectedItem is FiyatSatiri s
            ? MirasaDonAsync(s) : Task.CompletedTask;

    /// <summary>
    /// Sets the right margin and vertical centring in place and returns the same control, so it can
    /// be used inline in collection initialisers. The default gap is 20; the filter row passes 16.
    /// </summary>
    private static Control Aralikli(Control c, double sag = 20)
    {
        c.Margin = new Avalonia.Thickness(0, 0, sag, 0);
        c.VerticalAlignment = Avalonia.Layout.VerticalAlignment.Center;
        return c;
    }

    /// <summary>
    /// Used with the [!Property] indexer to bind a property to a theme resource key, so the value
    /// follows resource changes.
    /// </summary>
    private static DynamicResourceExtension Kaynak(string anahtar) => new(anahtar);
}
