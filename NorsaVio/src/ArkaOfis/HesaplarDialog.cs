/*
 * Shows the shop's cash or bank accounts of one type in a filterable grid, loading them from the
 * server when the window opens and rebuilding rows from the local catalogue on request. Both
 * sources end in Doldur, which keeps the unfiltered rows in _tumu and calls Goster. Goster applies
 * the status filter and the search text, swaps the grid's source, toggles the empty-state panel
 * and refreshes the Delete and Edit buttons. Commands for a single account go through Tek, which
 * rejects multi-selection, while delete acts on every selected row. After a card is saved or a
 * delete succeeds, the list is reloaded from the server after a sync, and the selection is
 * restored by uid.
 */
using System.Globalization;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.VisualTree;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.DataGrid;
using BilesenSeti.DataGrid.Columns;
using NorsaVio.AnaEkran;
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.ArkaOfis;

/// <summary>
/// Banka / Kasa hesap listesi penceresi. Liste yerel katalogdan
/// (<see cref="Yenile"/>) ya da çevrimiçiyken sunucudan canlı olarak gelir;
/// satırlar sunucudaki <see cref="ZalvoTro.Sozlesme.V1.PayAccount"/>
/// kayıtlarının istemci izdüşümüdür. Listede çok seçim ve toplu silme,
/// tek seçimde kart düzeltme, para hareketi ve ekstre vardır.
/// </summary>
public sealed class HesaplarDialog : ListePenceresi
{
    /// <summary>
    /// The status column has a fixed width of 90, and its localized Active or Passive text sits on
    /// a filled success or danger tone.
    /// </summary>
    private readonly TbDataGrid _izgara = TabloKaynak.Esnek<HesapSatiri>(
        TabloKaynak.Metin<HesapSatiri>("Hesaplar.Sutun.Kod", h => h.Kod),
        TabloKaynak.Metin<HesapSatiri>("Hesaplar.Sutun.Ad", h => h.Ad),
        TabloKaynak.Metin<HesapSatiri>("Hesaplar.Sutun.Grup", h => h.Grup),
        TabloKaynak.Metin<HesapSatiri>("Hesaplar.Sutun.Aciklama", h => h.Aciklama),
        TabloKaynak.Metin<HesapSatiri>("Hesaplar.Sutun.Durum",
            h => Loc.Get(h.Aktif ? "Hesaplar.Aktif" : "Hesaplar.Pasif"),
            GenislikKurali.Sabit(90),
            hucre: h => new CellFormat
            {
                Tone = h.Aktif ? CellTone.Success : CellTone.Danger,
                FillBackground = true,
            }));

    private readonly TextBox _arama = new()
    {
        Watermark = Loc.Get("Hesaplar.Ara"),
        Width = 260,
        VerticalAlignment = VerticalAlignment.Center,
    };

    /// <summary>
    /// Goster's switch reads the selected value; Tumu falls into the default branch and keeps every
    /// row.
    /// </summary>
    private readonly HapSecici _durum = KasaKaynak.Sec(
        new(Loc.Get("Hesaplar.Durum.Tumu"), HesapDurumu.Tumu),
        new(Loc.Get("Hesaplar.Durum.Aktif"), HesapDurumu.Aktif),
        new(Loc.Get("Hesaplar.Durum.Pasif"), HesapDurumu.Pasif));

    /// <summary>
    /// Goster shows this panel in place of the grid whenever filtering leaves zero rows.
    /// </summary>
    private readonly StackPanel _bos = KasaKaynak.BosDurum(
        Loc.Get("Hesaplar.Bos.Baslik"), Loc.Get("Hesaplar.Bos.Ipucu"));

    /// <summary>
    /// SecimEylemleriniYaz rewrites the second child of this button's content panel with the
    /// selected count.
    /// </summary>
    private readonly Button _sil = KasaKaynak.EylemDugmesi(
        Loc.Get("Hesaplar.Sil"), "DeleteOutline", false);

    private readonly Button _duzelt = KasaKaynak.IkincilNesne(
        Loc.Get("Hesaplar.Duzelt"), "PencilOutline");

    /// <summary>
    /// Compared with each catalogue account's Tip in Yenile and sent with every server call; the
    /// value 1 picks the cash subtitle, and any other value picks the bank subtitle.
    /// </summary>
    private readonly int _tip;

    /// <summary>
    /// The unfiltered rows from the last load, so search and status changes can refilter them
    /// without going back to the source.
    /// </summary>
    private List<HesapSatiri> _tumu = [];

    /// <summary><paramref name="tip"/>: 1 kasa, 2 banka hesapları.</summary>
    public HesaplarDialog(Kabuk? kabuk, int tip)
        : base(kabuk!, tip == 1 ? "Hesaplar.Baslik.Kasa" : "Hesaplar.Baslik.Banka", tip == 1 ? "CashRegister" : "Bank")
    {
        _tip = tip;
        var yeni = KasaKaynak.EylemDugmesi(Loc.Get("Hesaplar.Yeni"), "Plus", onay: true);
        var yenile = CubukDugmesi(Loc.Get("Hesaplar.Yenile"), "Refresh", null);
        yeni.Click += YeniTiklandi;
        yenile.Click += YenileTiklandi;
        BaslikEylemleri.Children.Add(yeni);
        BaslikEylemleri.Children.Add(yenile);

        var giris = CubukDugmesi(HesapHareketDialog.TurAdi(HesapHareketi.Giris), HesapHareketDialog.Simge(HesapHareketi.Giris), "Kasa.EylemYesil");
        var cikis = CubukDugmesi(HesapHareketDialog.TurAdi(HesapHareketi.Cikis), HesapHareketDialog.Simge(HesapHareketi.Cikis), "Kasa.Kirmizi");
        var virman = CubukDugmesi(HesapHareketDialog.TurAdi(HesapHareketi.Virman), HesapHareketDialog.Simge(HesapHareketi.Virman), null);
        var ekstre = CubukDugmesi(Loc.Get("Hesaplar.Ekstre"), "FileDocumentOutline", null);
        _sil.Height = _duzelt.Height = 44;
        _sil.MinWidth = _duzelt.MinWidth = 0;
        giris.Click += GirisTiklandi;
        cikis.Click += CikisTiklandi;
        virman.Click += VirmanTiklandi;
        ekstre.Click += EkstreTiklandi;
        _sil.Click += SilTiklandi;
        _duzelt.Click += DuzeltTiklandi;
        var eylemler = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8, Children = { giris, cikis, virman, ekstre, _duzelt, _sil } };
        DockPanel.SetDock(eylemler, Dock.Right);
        var suzgec = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 12, VerticalAlignment = VerticalAlignment.Center, Children = { _arama, _durum } };
        AracCubugu = new DockPanel { Children = { eylemler, suzgec } };
        Govde.Content = new Panel { Children = { _izgara, _bos } };

        _arama.PropertyChanged += AramaDegisti;
        _durum.Degisti += Goster;
        _izgara.RowActivated += SatirAcildi;
        _izgara.SelectionChanged += SecimDegisti;
        // Tunnelling lets the window see Down and Enter before the search box or the grid uses them.
        AddHandler(KeyDownEvent, TusaBasildi, Avalonia.Interactivity.RoutingStrategies.Tunnel);
        Opened += Acildi;
        Goster();
    }

    private void Acildi(object? sender, EventArgs e)
    {
        _arama.Focus();
        // Starts the first load without waiting for it and without a sync beforehand.
        _ = SunucudanYukleAsync(esitle: false);
    }

    /// <summary>
    /// Klavye: Esc pencereyi kapatır; aramadayken aşağı ok ya da Enter
    /// listeye geçirir; listedeyken Enter seçili hesabın ekstresini açar.
    /// </summary>
    private void TusaBasildi(object? sender, KeyEventArgs e)
    {
        // Any modifier, such as Ctrl+Enter, lets the key pass unhandled.
        if (e.KeyModifiers != KeyModifiers.None)
        {
            return;
        }
        switch (e.Key)
        {
            case Key.Escape:
                e.Handled = true;
                Close();
                break;
            // Handled takes ListeyeGec's result, so on an empty list Down and Enter stay
            // unhandled.
            case Key.Down or Key.Enter
                when OdakIcinde(_arama):
                e.Handled = ListeyeGec();
                break;
            case Key.Enter when OdakIcinde(_izgara):
                e.Handled = true;
                _ = EkstreAsync();
                break;
        }
    }

    /// <summary>
    /// Arama → liste: seçim yoksa ilk satır seçilir, odak satırlara geçer.
    /// Satır yoksa (boş ya da durum süzgeciyle hepsi elenmiş) tuş işlenmez.
    /// </summary>
    internal bool ListeyeGec()
    {
        // Goster always assigns a List<HesapSatiri>; the check fails only while no source has been
        // set yet.
        if (_izgara.ItemsSource is not IEnumerable<HesapSatiri> satirlar || !satirlar.Any())
        {
            return false;
        }
        // An existing selection is kept; the first row is picked only when nothing is selected.
        _izgara.SelectedItem ??= satirlar.First();
        _izgara.FocusRows();
        return true;
    }

    private bool OdakIcinde(Visual kap)
    {
        // A focused cell inside the grid counts as focus in the grid, because its ancestors are
        // checked as well.
        return FocusManager?.GetFocusedElement() is Visual odak
            && (odak == kap || kap.IsVisualAncestorOf(odak));
    }

    // Sınama erişimi.
    internal TextBox AramaKutusu => _arama;

    internal HapSecici DurumSuzgeci => _durum;

    internal Button SilDugmesi => _sil;

    internal Button DuzeltDugmesi => _duzelt;

    public TbDataGrid Izgara => _izgara;

    /// <summary>
    /// Açık işaretliler: tablonun kendi çok-seçimi
    /// (<see cref="TbDataGrid.SelectedItems"/>).
    /// </summary>
    internal IReadOnlyList<HesapSatiri> Isaretliler
    {
        get
        {
            // A new list is built, so callers hold a snapshot that later selection changes and
            // reloads don't alter.
            List<HesapSatiri> liste = [];
            liste.AddRange(_izgara.SelectedItems.OfType<HesapSatiri>());
            return liste;
        }
    }

    /// <summary>
    /// Tek satırlık işlemlerde (düzelt, hareket, ekstre) çoklu seçim
    /// reddedilir ve bildirilir.
    /// </summary>
    private HesapSatiri? Tek()
    {
        IReadOnlyList<HesapSatiri> isaretli = Isaretliler;
        // For example, with three rows selected the band reports 3 and no row is returned.
        if (isaretli.Count > 1)
        {
            Band.Show(Loc.Format("Hesaplar.TekSatir", isaretli.Count), MessageSeverity.Info);
            return null;
        }
        HesapSatiri? secili = isaretli.Count == 1 ? isaretli[0] : null;
        // The single row, or null, still has to pass SecimVarMi before it is returned.
        return SecimVarMi(secili) ? secili : null;
    }

    internal void Doldur(IReadOnlyList<HesapSatiri> satirlar)
    {
        _tumu = satirlar.ToList();
        Goster();
    }

    private void Goster()
    {
        CultureInfo trKulturu = CultureInfo.GetCultureInfo("tr-TR");
        // Lowercasing with Turkish rules maps "İ" to "i" and "I" to "ı" on both sides, so the
        // ordinal Contains compares like with like; for example, "İSTANBUL" becomes "istanbul".
        string sorgu = (_arama.Text ?? "").Trim().ToLower(trKulturu);
        // The status filter runs first. The search checks only Kod and Ad, and an empty query
        // keeps every row.
        List<HesapSatiri> satirlar = _tumu
            .Where(h => (HesapDurumu)_durum.Secili switch
            {
                HesapDurumu.Aktif => h.Aktif,
                HesapDurumu.Pasif => !h.Aktif,
                _ => true,
            })
            .Where(h => sorgu.Length == 0
                || h.Kod.ToLower(trKulturu).Contains(sorgu, StringComparison.Ordinal)
                || h.Ad.ToLower(trKulturu).Contains(sorgu, StringComparison.Ordinal))
            .ToList();
        _izgara.ItemsSource = satirlar;
        _bos.IsVisible = satirlar.Count == 0;
        _izgara.IsVisible = satirlar.Count > 0;
        // The subtitle count is the number of filtered rows, not the total in _tumu.
        AltBaslikYaz(
            Loc.Get(_tip == 1 ? "Hesaplar.AltBaslik.Kasa" : "Hesaplar.AltBaslik.Banka"),
            satirlar.Count);
        // Runs after every refill, so the buttons follow whatever selection remains once the new
        // source is set.
        SecimEylemleriniYaz();
    }

    /// <summary>
    /// Sil düğmesi seçim varken, Düzelt yalnız tek seçimde görünür;
    /// Sil düğmesinin yazısı seçili satır sayısını gösterir.
    /// </summary>
    private void SecimEylemleriniYaz()
    {
        // With a count of 0 both buttons hide, with 1 both show, and with 2 or more only Delete
        // shows.
        int adet = Isaretliler.Count;
        _sil.IsVisible = adet > 0;
        _duzelt.IsVisible = adet == 1;
        // If the content lacks that shape, only the label update is skipped; visibility is already
        // set.
        if (_sil.Content is StackPanel yuva
            && yuva.Children is { Count: >= 2 } icerik
            && icerik[1] is TextBlock yazi)
        {
            yazi.Text = Loc.Format("Hesaplar.SilSayili", adet);
        }
    }

    /// <summary>Yerel katalogdan liste.</summary>
    public void Yenile()
    {
        // Tip süzgeci burada.
        List<HesapSatiri> satirlar = [];
        // Without Kabuk the list is empty. Catalogue accounts carry no group or description, so
        // these rows get empty strings and currency code 0.
        satirlar.AddRange((Kabuk?.Katalog.Hesaplar() ?? [])
            .Where(h => h.Tip == _tip)
            .Select(h => new HesapSatiri(h.Uid, h.Id, h.Kod, h.Ad, "", "", h.Aktif, 0)));
        Doldur(satirlar);
    }

    /// <summary>
    /// Sunucudan canlı liste; istenirse önce senkron çalıştırılır. Seçim
    /// yeni listede uid ile geri kurulur.
    /// </summary>
    private async Task SunucudanYukleAsync(bool esitle)
    {
        // Without Islemler nothing is loaded and the current rows stay.
        if (Islemler is null)
        {
            return;
        }
        if (esitle)
        {
            // With no Kabuk or Senkron the completed task makes this await a no-op.
            await (Kabuk?.Senkron?.SimdiAsync() ?? Task.CompletedTask);
        }
        IReadOnlyList<PayAccount> hesaplar = [];
        // The lambda stores its result through the captured variable; on failure the current list
        // and selection are left as they were.
        if (!await CalistirAsync(async () => hesaplar =
            await Islemler.HesapListeleAsync(_tip)))
        {
            return;
        }
        // Seçili satırlar yeni listede aynı uid'le geri bulunur.
        HashSet<string> secili = Isaretliler.Select(h => h.Uid).ToHashSet();
        List<HesapSatiri> satirlar = [];
        satirlar.AddRange(hesaplar.Select(p => new HesapSatiri(
            p.Uid,
            p.Id,
            p.Code,
            p.Name,
            p.GroupName,
            p.Description,
            p.Status,
            p.CurCode)));
        Doldur(satirlar);
        if (secili.Count > 0)
        {
            // Only uids still present are reselected, so deleted accounts drop out of the
            // selection.
            _izgara.SelectWhere(o => o is HesapSatiri s && secili.Contains(s.Uid));
        }
    }

    /// <summary>
    /// A null row opens an empty card for a new account. Otherwise the full server record is
    /// fetched again, because the row holds only the list fields.
    /// </summary>
    private async Task KartAsync(HesapSatiri? secili)
    {
        if (!CevrimiciMi() || Kabuk is null)
        {
            return;
        }
        HesapKarti ilk = new();
        if (secili is not null)
        {
            ZalvoTro.Sozlesme.V1.PayAccount? p = null;
            if (!await CalistirAsync(async () =>
                p = (await Islemler!.HesapListeleAsync(_tip))
                    .FirstOrDefault(h => h.Uid == secili.Uid))) // uid eşleme
            {
                return;
            }
            // The account vanished on the server between listing and editing.
            if (p is null)
            {
                Band.Show(Loc.Get("Hesaplar.Bulunamadi"), MessageSeverity.Error);
                return;
            }
            ilk = HesapKarti.Coz(p);
        }
        // A cancelled dialog shows no message and skips the reload.
        if (!await new HesapKartiDialog(Kabuk, _tip, ilk).ShowDialogAsync(this))
        {
            return;
        }
        Band.Show(Loc.Get("Hesaplar.Kaydedildi"), MessageSeverity.Success);
        await SunucudanYukleAsync(esitle: true);
    }

    /// <summary>
    /// Listede işaretli hesap(lar)ı onayla sil: tek tek silinir, hata veren
    /// hesap atlanır ve kalanlar sürer; sonuç tek bildirimde toplanır.
    /// </summary>
    private async Task SilAsync()
    {
        IReadOnlyList<HesapSatiri> liste = Isaretliler;
        // Only the first selected row is passed to SecimVarMi; being offline or having no Kabuk
        // stops the delete before the prompt.
        if (!SecimVarMi(liste.FirstOrDefault()) || !CevrimiciMi() || Kabuk is null)
        {
            return;
        }
        // One row is named in the question; several are reported by count.
        string baslik = liste.Count == 1
            ? Loc.Format("Hesaplar.SilSoru", liste[0].Ad)
            : Loc.Format("Hesaplar.TopluSilSoru", liste.Count);
        if (!await TbMessageBox.ConfirmAsync(this, Loc.Get("Hesaplar.Sil"), baslik,
            MessageSeverity.Warning))
        {
            return;
        }
        int silinen = 0;
        List<string> hatalar = [];
        // Per-row errors are caught inside the loop, so CalistirAsync's result is not needed here.
        await CalistirAsync(async () =>
        {
            foreach (HesapSatiri h in liste)
            {
                try
                {
                    await Islemler!.HesapSilAsync(_tip, h.Uid);
                    silinen++;
                }
                catch (Exception e) when (e is not OutOfMemoryException) // zincirin kalanı sürsün
                {
                    if (e is not TicariHatasi)
                    {
                        HataKaydi.Yakala(e);
                    }
                    hatalar.Add(h.Ad + ": " + e.Message);
                }
            }
        });
        // For example, with five selected, three deleted and two failed, a warning lists 3 and 2
        // and then two "Name: message" lines.
        if (hatalar.Count == 0)
        {
            Band.Show(liste.Count == 1
                ? Loc.Format("Hesaplar.Silindi", liste[0].Ad)
                : Loc.Format("Hesaplar.TopluSilindi", silinen),
                MessageSeverity.Success);
        }
        else
        {
            Band.Show(string.Join(Environment.NewLine,
                new[] { Loc.Format("Hesaplar.TopluSilKismi", silinen, hatalar.Count) }.Concat(hatalar)),
                MessageSeverity.Warning);
        }
        // If every delete failed, the list and selection are kept without a reload.
        if (silinen > 0)
        {
            await SunucudanYukleAsync(esitle: true);
        }
    }

    /// <summary>
    /// Seçili hesaba para hareketi; pencere akışı HesapHareketDialog'da.
    /// Kayıttan sonra senkron çalıştırılır.
    /// </summary>
    private async Task HareketAsync(HesapHareketi tur)
    {
        // The list is not reloaded after a movement; only a sync runs once the dialog succeeds.
        HesapSatiri? secili = Tek();
        if (secili is null || !CevrimiciMi())
        {
            return;
        }
        HesapHareketDialog pencere = new(Kabuk, secili, tur);
        if (!await pencere.ShowDialogAsync(this))
        {
            return;
        }
        Band.Show(Loc.Format("Hesaplar.HareketKaydedildi",
            HesapHareketDialog.TurAdi(tur), pencere.BelgeNo), MessageSeverity.Success);
        await (Kabuk?.Senkron?.SimdiAsync() ?? Task.CompletedTask);
    }

    /// <summary>
    /// Seçili hesabın hareket ekstresi (EkstreDialog).
    /// </summary>
    private async Task EkstreAsync()
    {
        HesapSatiri? secili = Tek();
        if (secili is null || !CevrimiciMi())
        {
            return;
        }
        // The statement callback uses the row's numeric Id, not its Uid, and passes b and s
        // through unchanged.
        await new EkstreDialog(
            Kabuk,
            Loc.Format("Ekstre.Hesap", secili.Ad),
            (b, s) => Islemler!.KasaBankaEkstreAsync(secili.Id, b, s))
            .ShowDialogAsync(this);
    }

    /// <summary>
    /// A null colour keeps the default look; otherwise foreground and border are bound to the named
    /// resource.
    /// </summary>
    private static Button CubukDugmesi(string metin, string simge, string? renk)
    {
        Button dugme = KasaKaynak.EylemDugmesi(metin, simge, false);
        // MinWidth 0 lets the bar shrink these buttons to their content.
        dugme.Height = 44; // dokunmatik hedef; cubugun yuksekligi sarar
        dugme.MinWidth = 0;
        if (renk is not null)
        {
            KasaKaynak.Bagla(dugme, TemplatedControl.ForegroundProperty, renk);
            KasaKaynak.Bagla(dugme, TemplatedControl.BorderBrushProperty, renk);
        }
        return dugme;
    }

    /// <summary>
    /// Opens the statement exactly as Enter does in the grid.
    /// </summary>
    private void SatirAcildi(object? sender, object e)
    {
        _ = EkstreAsync();
    }

    private void SecimDegisti(object? sender, EventArgs e)
    {
        SecimEylemleriniYaz();
    }

    private async void YeniTiklandi(object? sender, RoutedEventArgs e)
    {
        await KartAsync(null);
    }

    /// <summary>
    /// The handler receives every property change, but only a Text change refilters.
    /// </summary>
    private void AramaDegisti(object? sender, AvaloniaPropertyChangedEventArgs e)
    {
        if (e.Property == TextBox.TextProperty)
        {
            Goster();
        }
    }

    private async void YenileTiklandi(object? sender, RoutedEventArgs e)
    {
        await SunucudanYukleAsync(esitle: true);
    }

    private async void SilTiklandi(object? sender, RoutedEventArgs e)
    {
        await SilAsync();
    }

    /// <summary>
    /// Going through Tek means a multi-selection is reported instead of opening a card.
    /// </summary>
    private async void DuzeltTiklandi(object? sender, RoutedEventArgs e)
    {
        HesapSatiri? secili = Tek();
        if (secili is not null)
        {
            await KartAsync(secili);
        }
    }

    /// <summary>
    /// The three movement handlers differ only in the HesapHareketi value passed on.
    /// </summary>
    private async void VirmanTiklandi(object? sender, RoutedEventArgs e)
    {
        await HareketAsync(HesapHareketi.Virman);
    }

    private async void GirisTiklandi(object? sender, RoutedEventArgs e)
    {
        await HareketAsync(HesapHareketi.Giris);
    }

    private async void CikisTiklandi(object? sender, RoutedEventArgs e)
    {
        await HareketAsync(HesapHareketi.Cikis);
    }

    private async void EkstreTiklandi(object? sender, RoutedEventArgs e)
    {
        await EkstreAsync();
    }

    /// <summary>
    /// Banka/Kasa listesindeki bir hesap satırı — izdüşüm; veri sunucuda
    /// (<see cref="ZalvoTro.Sozlesme.V1.PayAccount"/>), burada yalnız
    /// ekranın beş sütunluk görünümü tutulur. Uid seçimi yeniden kurmak için.
    /// </summary>
    public sealed record HesapSatiri(
        string Uid,
        long Id,
        string Kod,
        string Ad,
        string Grup,
        string Aciklama,
        bool Aktif,
        int ParaKodu);
}
