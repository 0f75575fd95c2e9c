/*
 * Shows a product grid filtered by a search box, a three-way status pill and a category combo,
 * filled either from paged server queries or, when Islemler is null, from the local catalogue
 * filtered in memory. Every filter, pager or save action ends in Yenile, which bumps a load
 * counter so that only the newest server reply reaches the grid through Goster. Clicking a row
 * swaps the grid body for a detail panel and hides the toolbar and New button; ListeyeDon puts
 * them back. Adding, editing and deleting go through the card dialog or the server, then start a
 * sync and reload the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Threading;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.DataGrid;
using BilesenSeti.DataGrid.Columns;
using BilesenSeti.Theme;
using NorsaVio.AnaEkran;
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Senkron;
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.ArkaOfis;

/// <summary>Ürünler penceresi: arama, durum ve kategori süzgeçli sayfalı ürün
/// listesi; satırdan detay paneli, ürün kartıyla ekleme/düzeltme ve seçili
/// ürünleri silme. Çevrimdışıyken liste yerel katalogdan süzülür.</summary>
public sealed class UrunlerDialog : ListePenceresi
{
    private readonly WebIzgara _web;
    private readonly TextBox _arama;
    private readonly HapSecici _durum;
    private readonly ComboBox _kategori;
    /// <summary>
    /// Debounce for typing: each text change restarts it, and only a 300 ms pause fires a reload
    /// from page one.
    /// </summary>
    private readonly DispatcherTimer _aramaGecikmesi;
    private readonly Button _yeni;
    /// <summary>
    /// Kept so ListeyeDon can restore the same toolbar after DetayAc clears AracCubugu.
    /// </summary>
    private readonly Control _aracIcerik;
    /// <summary>
    /// The first entry carries a null category, so index 0 means no category filter.
    /// </summary>
    private readonly List<KategoriSecenegi> _kategoriler;
    private readonly UrunListesiSozlugu _sozluk;
    /// <summary>
    /// Non-null only while the detail panel fills the body; Escape handling, ListeyeDon and
    /// KartAsync use it to tell which view is showing.
    /// </summary>
    private UrunDetayPaneli? _detay;
    /// <summary>
    /// One-based page; set by the pager and reset to 1 by filter changes, offline loads and the
    /// empty-page retry.
    /// </summary>
    private int _sayfa;
    /// <summary>
    /// Row total of the last applied load, read by the pager and the subtitle.
    /// </summary>
    private long _toplam;
    /// <summary>Her yüklemede artar; geride kalan cevaplar düşürülür.</summary>
    private int _yuklemeNo;

    public UrunlerDialog(Kabuk kabuk)
        : base(kabuk, "Urunler.Baslik", "PackageVariantClosed", 1200, 760)
    {
        _arama = new TextBox
        {
            PlaceholderText = Loc.Get("UrunListe.Ara"),
            Padding = new Avalonia.Thickness(0),
            VerticalAlignment = VerticalAlignment.Center,
        };
        // The selected index is cast straight to UrunDurumSuzgeci in Yenile, so reordering these
        // labels changes which filter is sent.
        _durum = new HapSecici([Loc.Get("UrunListe.Tumu"), Loc.Get("UrunListe.Aktif"), Loc.Get("UrunListe.Pasif")], true);
        _kategori = new ComboBox { Width = 260, VerticalAlignment = VerticalAlignment.Center };
        _aramaGecikmesi = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(300) };
        _sayfa = 1;

        // Kabuk may be null; every catalogue lookup falls back to an empty list so the window
        // still builds.
        var c = kabuk?.Katalog;
        _sozluk = new UrunListesiSozlugu(c?.Kategoriler() ?? [], c?.KdvDepartmanlari() ?? [], c?.Dovizler() ?? []);
        // Labels prefer TamAd and fall back to Ad when TamAd is empty.
        _kategoriler =
        [
            new KategoriSecenegi(null, Loc.Get("UrunListe.TumKategoriler")),
            .. (c?.Kategoriler() ?? []).Select(k => new KategoriSecenegi(k, k.TamAd.Length > 0 ? k.TamAd : k.Ad)),
        ];
        _kategori.ItemsSource = _kategoriler;
        _kategori.SelectedIndex = 0;

        _web = new WebIzgara(excel => IzgarayiDisaAktarAsync(_web.Izgara, excel, "urunler"));
        _web.Izgara.Columns = Sutunlar();
        // A pager click keeps the filters and changes only the page, unlike filter changes, which
        // go through BastanYenile.
        _web.SayfaIstendi += s => { _sayfa = s; Yenile(); };

        _yeni = KasaKaynak.EylemDugmesi(Loc.Get("UrunListe.Yeni"), "Plus", true);
        _yeni.Click += async (_, _) => await KartAsync(null);
        // Hidden for group members; KartAsync repeats the check and refuses a new card for them.
        _yeni.IsVisible = kabuk?.Baglam.GrupUyesi != true;
        BaslikEylemleri.Children.Add(_yeni);

        _arama.Classes.Add("kasaAlan");
        _arama.InnerLeftContent = KasaKaynak.Bagla(new TbIcon { IconKey = "Magnify", Size = 20, Margin = new Avalonia.Thickness(14, 0, 8, 0), IsHitTestVisible = false }, TbIcon.ForegroundProperty, "Kasa.MetinIkincil");
        _kategori.Classes.Add("kasaAlan");
        var listele = KasaKaynak.EylemDugmesi(Loc.Get("UrunListe.Listele"), "Magnify");
        listele.Classes.Remove("kenarli");
        KasaKaynak.Bagla(listele, TemplatedControl.BackgroundProperty, "Kasa.DegradeMaviKoyu");
        KasaKaynak.Bagla(listele, TemplatedControl.ForegroundProperty, "Kasa.Beyaz");
        listele.Click += (_, _) => Yenile();
        var arac = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto,Auto,Auto"), ColumnSpacing = 8 };
        // The search box takes the star column and stretches; the other controls size to their
        // content.
        foreach (var (kontrol, sutun) in new (Control, int)[] { (_arama, 0), (_durum, 1), (_kategori, 2), (listele, 3) })
        {
            Grid.SetColumn(kontrol, sutun);
            arac.Children.Add(kontrol);
        }
        _aracIcerik = arac;
        AracCubugu = _aracIcerik;
        Govde.Content = _web;

        // Stopping inside the tick makes the timer fire once per pause.
        _aramaGecikmesi.Tick += (_, _) => { _aramaGecikmesi.Stop(); BastanYenile(); };
        _arama.PropertyChanged += (_, e) =>
        {
            if (e.Property != TextBox.TextProperty) return;
            _aramaGecikmesi.Stop();
            _aramaGecikmesi.Start();
        };
        // Enter skips the debounce and stops the pending timer so the same search is not run
        // twice.
        _arama.KeyDown += (_, e) =>
        {
            if (e.Key != Key.Enter) return;
            e.Handled = true;
            _aramaGecikmesi.Stop();
            BastanYenile();
        };
        // Stopped on close so a pending tick cannot reload a closed window.
        Closed += (_, _) => _aramaGecikmesi.Stop();
        Opened += (_, _) => _arama.Focus();
        _durum.Degisti += BastanYenile;
        _kategori.SelectionChanged += (_, _) => BastanYenile();

        _web.Izgara.SelectionChanged += (_, _) => SecimEylemleriniYaz();
        // Rows that are not UrunListeSatiri become null, which DetayAc ignores.
        _web.Izgara.RowClicked += (_, r) => DetayAc(r as UrunListeSatiri);
        _web.Izgara.RowActivated += (_, r) => DetayAc(r as UrunListeSatiri);

        // Clears the selection actions before the first load starts.
        SecimEylemleriniYaz();
        Yenile();
    }

    public TbDataGrid Izgara => _web.Izgara;

    internal TextBox AramaKutusu => _arama;

    internal WebIzgara WebIzgara => _web;

    internal UrunDetayPaneli? AcikDetay => _detay;

    internal object? GovdeIcerigi => Govde.Content;

    /// <summary>
    /// Copied into a new list so callers keep a fixed snapshot even if the grid selection changes
    /// later.
    /// </summary>
    private IReadOnlyList<UrunListeSatiri> Secililer => [.. _web.Izgara.SelectedItems.OfType<UrunListeSatiri>()];

    /// <summary>Kolonlar: ilk on kolon görünür, geri kalanlar gizli başlar.</summary>
    private static List<GridColumn> Sutunlar()
    {
        // Visible columns: kod shows a row count in the footer, mevcut turns amber when stock is
        // negative and kdvDep turns rose for rows without a department.
        List<GridColumn> sutunlar =
        [
            GridColumnFactory.For<UrunListeSatiri>("kod", Loc.Get("UrunListe.Kodu"), u => u.Kod, width: 88, aggregate: ColumnAggregate.Count),
            GridColumnFactory.For<UrunListeSatiri>("kategori", Loc.Get("UrunListe.Kategori"), u => u.Kategori, width: 112),
            GridColumnFactory.For<UrunListeSatiri>("barkod", Loc.Get("UrunListe.Barkod"), u => u.Barkod, width: 124),
            GridColumnFactory.For<UrunListeSatiri>("ad", Loc.Get("UrunListe.UrunAdi"), u => u.Ad, width: 168,
                conditional: _ => new CellFormat { Tone = CellTone.Info }),
            GridColumnFactory.For<UrunListeSatiri>("marka", Loc.Get("UrunListe.Marka"), u => u.Marka, width: 100),
            GridColumnFactory.For<UrunListeSatiri>("mevcut", Loc.Get("UrunListe.Mevcut"), u => u.Mevcut, ColumnKind.Number, 102, decimals: 3,
                conditional: u => u.Mevcut is < 0 ? new CellFormat { Tone = CellTone.Warning, FillBackground = true } : null),
            GridColumnFactory.For<UrunListeSatiri>("birim", Loc.Get("UrunListe.Birim"), u => u.Birim, width: 90),
            GridColumnFactory.For<UrunListeSatiri>("kdvDep", Loc.Get("UrunListe.KdvDep"), u => u.KdvDepartmanAdi, width: 116,
                conditional: u => u.Departmansiz ? new CellFormat { Tone = CellTone.Danger } : null),
            GridColumnFactory.For<UrunListeSatiri>("satisFiyati", Loc.Get("UrunListe.SatisFiyati"), u => u.SatisFiyati, ColumnKind.Money, 124),
            GridColumnFactory.For<UrunListeSatiri>("doviz", Loc.Get("UrunListe.Doviz"), u => u.Doviz, width: 92),
        ];
        // Hidden until the user shows them; kritikSeviye shows blank for zero or less, and the two
        // amount columns sum in the footer.
        foreach (var gizli in new GridColumn[]
        {
            GridColumnFactory.For<UrunListeSatiri>("ureticiKodu", Loc.Get("UrunListe.UreticiKodu"), u => u.UreticiKodu, width: 130),
            GridColumnFactory.For<UrunListeSatiri>("model", Loc.Get("UrunListe.Model"), u => u.Model, width: 120),
            GridColumnFactory.For<UrunListeSatiri>("durum", Loc.Get("UrunListe.Durumu"), u => u.DurumAdi, width: 86,
                conditional: u => u.Aktif ? new CellFormat { Tone = CellTone.Info } : null),
            GridColumnFactory.For<UrunListeSatiri>("kdvDurumu", Loc.Get("UrunListe.KdvDurumu"), u => u.KdvDurumu, width: 96),
            GridColumnFactory.For<UrunListeSatiri>("kartTipi", Loc.Get("UrunListe.KartTipi"), u => u.KartTipiAdi, width: 110),
            GridColumnFactory.For<UrunListeSatiri>("kritikMiktar", Loc.Get("UrunListe.KritikMiktar"), u => u.KritikMiktar, ColumnKind.Number, 100, decimals: 3,
                conditional: u => u.KritikMiktar.HasValue ? new CellFormat { Tone = CellTone.Warning, FillBackground = true } : null),
            GridColumnFactory.For<UrunListeSatiri>("kritikSeviye", Loc.Get("UrunListe.KritikSeviye"), u => u.KritikSeviye > 0 ? u.KritikSeviye : null, ColumnKind.Number, 100, decimals: 3),
            GridColumnFactory.For<UrunListeSatiri>("alisFiyati", Loc.Get("UrunListe.AlisFiyati"), u => u.AlisFiyati, ColumnKind.Money, 110),
            GridColumnFactory.For<UrunListeSatiri>("alisTutari", Loc.Get("UrunListe.AlisTutari"), u => u.AlisTutari, ColumnKind.Money, 120, aggregate: ColumnAggregate.Sum),
            GridColumnFactory.For<UrunListeSatiri>("satisTutari", Loc.Get("UrunListe.SatisTutari"), u => u.SatisTutari, ColumnKind.Money, 120, aggregate: ColumnAggregate.Sum),
            TarihSutunu("olusturma", "UrunListe.AcilisTarihi", u => u.Olusturma),
            TarihSutunu("duzeltme", "UrunListe.DuzeltmeTarihi", u => u.Duzeltme),
            GridColumnFactory.For<UrunListeSatiri>("uretimYeri", Loc.Get("UrunListe.UretimYeri"), u => u.UretimYeri, width: 130),
        })
        {
            gizli.IsVisible = false;
            sutunlar.Add(gizli);
        }
        return sutunlar;
    }

    /// <summary>
    /// Built by hand so the cell text uses Turkish date formatting while SortKey keeps the raw
    /// DateTime, making sorting chronological rather than by text; a null date gives an empty cell.
    /// </summary>
    private static GridColumn TarihSutunu(string ad, string baslik, Func<UrunListeSatiri, DateTime?> deger) => new()
    {
        Name = ad,
        Header = Loc.Get(baslik),
        Width = 130,
        Value = r =>
        {
            var d = deger((UrunListeSatiri)r);
            return d?.ToString("dd.MM.yyyy HH:mm", System.Globalization.CultureInfo.GetCultureInfo("tr-TR"));
        },
        SortKey = r => deger((UrunListeSatiri)r),
    };

    /// <summary>
    /// Filter changes restart at page 1, since the old page may not exist under the new filter.
    /// </summary>
    private void BastanYenile() { _sayfa = 1; Yenile(); }

    public void Yenile()
    {
        // Captured load number: a later call increments _yuklemeNo and SunucudanYukleAsync drops a
        // reply whose number no longer matches. Example: typing starts load 3, Enter starts load
        // 4; if load 3 answers last, it is discarded.
        var no = ++_yuklemeNo;
        var kategori = (_kategori.SelectedItem as KategoriSecenegi)?.Kategori;
        var durum = (UrunDurumSuzgeci)_durum.Secili;
        var arama = _arama.Text ?? "";
        // Offline path: filters every local product synchronously, shows them unpaged with the
        // total equal to the filtered count, and shows an info band. Categories match by Id here
        // but by Uid on the server.
        if (Islemler is null)
        {
            var satirlar = UrunListesi.YerelSuz(
                (Kabuk?.Katalog.Urunler() ?? []).Select(u => UrunListesi.Coz(u, _sozluk)),
                arama, durum, kategori?.Id ?? 0, Kabuk?.Katalog.Kategoriler() ?? []);
            _toplam = satirlar.Count;
            _sayfa = 1;
            Goster(satirlar, false);
            Band.Show(Loc.Get("UrunListe.Cevrimdisi"), MessageSeverity.Info);
            return;
        }
        // Not awaited, so the UI thread returns at once; staleness is handled by the load number.
        _ = SunucudanYukleAsync(no, arama, durum, kategori?.Uid ?? "");
    }

    private async Task SunucudanYukleAsync(int no, string arama, UrunDurumSuzgeci durum, string kategoriUid)
    {
        // These defaults stay if the delegate fails before assigning.
        IReadOnlyList<UrunListeSatiri> satirlar = [];
        long toplam = 0;
        // Results are applied only when CalistirAsync returns true and no newer load has started;
        // otherwise the grid keeps its previous rows.
        if (!await CalistirAsync(async () =>
            {
                var (urunler, adet) = await Islemler.UrunAraSayfaliAsync(arama, durum, kategoriUid, _sayfa);
                // Süzgeç daraldıysa istenen sayfa boş kalabilir: ilk sayfaya dön.
                if (urunler.Count == 0 && adet > 0 && _sayfa > 1)
                {
                    // Example: on page 5 a narrower search returns no rows but a count of 120, so
                    // the page resets to 1 and the query repeats once.
                    _sayfa = 1;
                    (urunler, adet) = await Islemler.UrunAraSayfaliAsync(arama, durum, kategoriUid, _sayfa);
                }
                toplam = adet;
                satirlar = [.. urunler.Select(p => UrunListesi.Coz(p, _sozluk))];
                // Stock totals are requested only for the ids on the current page, and skipped
                // when the page is empty.
                var kimlikler = satirlar.Select(r => r.Id).ToList();
                IReadOnlyDictionary<long, decimal> stoklar = new Dictionary<long, decimal>();
                if (kimlikler.Count > 0)
                {
                    try
                    {
                        // Only TicariHatasi is caught here, leaving stoklar empty; other
                        // exceptions leave the delegate.
                        stoklar = await Islemler.StokToplamlariAsync(kimlikler);
                    }
                    catch (TicariHatasi)
                    {
                        // Stok toplamları alınamazsa liste stoksuz gösterilir.
                    }
                }
                // Runs even with an empty dictionary, so rows pass through StokIsle whether or not
                // totals arrived.
                satirlar = UrunListesi.StokIsle(satirlar, stoklar);
            }) || no != _yuklemeNo)
            return;
        // Written only after the staleness check, so a discarded reply cannot change the pager
        // total.
        _toplam = toplam;
        Goster(satirlar, true);
    }

    private void Goster(IReadOnlyList<UrunListeSatiri> satirlar, bool sayfali)
    {
        _web.Izgara.ItemsSource = satirlar;
        // Page size is 100 for server results; 0 is passed for the unpaged offline list.
        _web.SayfalamaYaz(_sayfa, _toplam, sayfali ? 100 : 0);
        AltBaslikYaz(Loc.Get("UrunListe.AltBaslikMetni"), _toplam);
        // Called after replacing ItemsSource so the delete and edit buttons match the grid's
        // current selection.
        SecimEylemleriniYaz();
    }

    private void SecimEylemleriniYaz()
    {
        var secili = Secililer;
        var eylemler = _web.SecimEylemleri.Children;
        // Rebuilt on every call: nothing for no selection, a counted delete button for any
        // selection, and an edit button only for exactly one row.
        eylemler.Clear();
        if (secili.Count == 0) return;
        // The label is replaced by reaching into the button content; the casts expect a StackPanel
        // whose second child is a TextBlock and throw otherwise.
        var sil = UrunDetayPaneli.ListeDugmesi("TrashCanOutline", "UrunListe.SilBaslikKisa", null, () => _ = SilAsync());
        ((TextBlock)((StackPanel)sil.Content!).Children[1]).Text = Loc.Format("UrunListe.SilSayili", secili.Count);
        sil[!TemplatedControl.ForegroundProperty] = Kaynak("Tb.Brush.Danger");
        eylemler.Add(sil);
        // secili[0] is captured when the buttons are built, so edit opens the row selected at that
        // moment.
        if (secili.Count == 1)
            eylemler.Add(UrunDetayPaneli.ListeDugmesi("PencilOutline", "UrunListe.Duzelt", null, () => _ = KartAsync(secili[0])));
    }

    internal void DetayAc(UrunListeSatiri? satir)
    {
        if (satir is null) return;
        // The panel's header buttons are moved into the title bar; ListeyeDon removes them through
        // the same _detay instance, so _detay must be set before any later swap.
        var detay = new UrunDetayPaneli(this, satir.Ozet, satir.Kategori, true);
        detay.GeriIstendi += ListeyeDon;
        detay.DuzenleIstendi += () => _ = KartAsync(satir);
        _detay = detay;
        Govde.Content = detay;
        AracCubugu = null;
        _yeni.IsVisible = false;
        OzelBaslik = detay.BaslikBilgisi;
        foreach (var dugme in detay.BaslikDugmeleri)
            BaslikEylemleri.Children.Add(dugme);
        // The panel starts loading after it is shown, without being awaited.
        _ = detay.HepsiniYukleAsync();
    }

    internal void ListeyeDon()
    {
        if (_detay is null) return;
        // A sync starts, unawaited, only when the panel reports a change.
        if (_detay.Degisti) _ = Kabuk?.Senkron?.SimdiAsync();
        foreach (var dugme in _detay.BaslikDugmeleri)
            BaslikEylemleri.Children.Remove(dugme);
        OzelBaslik = null;
        _detay = null;
        Govde.Content = _web;
        AracCubugu = _aracIcerik;
        // Recomputed from group membership, matching the constructor's rule.
        _yeni.IsVisible = Kabuk?.Baglam.GrupUyesi != true;
        Band.IsOpen = false;
        _arama.Focus();
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        // Escape leaves the detail view only when one is open and Mesgul is not busy; every other
        // key goes to the base handler.
        if (e.Key == Key.Escape && _detay is not null && !Mesgul.IsBusy)
        {
            ListeyeDon();
            e.Handled = true;
            return;
        }
        base.OnKeyDown(e);
    }

    private async Task SilAsync()
    {
        var secili = Secililer;
        // Needs a selection, an online state and a Kabuk; otherwise nothing happens and no
        // question is asked.
        if (secili.Count == 0 || !CevrimiciMi() || Kabuk is null) return;
        var soru = secili.Count == 1
            ? Loc.Format("UrunListe.SilSoruTekil", secili[0].Ad)
            : Loc.Format("UrunListe.SilSoruCoklu", secili.Count);
        if (!await TbMessageBox.ConfirmAsync(this, Loc.Get("UrunListe.SilBaslik"), soru, MessageSeverity.Warning)) return;
        string? hata = null;
        await CalistirAsync(async () =>
        {
            // Deletes one row at a time; a failure does not stop the loop and only the last error
            // message is kept. Example: with three rows and the second failing, all three are
            // tried and the band shows the second's message.
            foreach (var satir in secili)
            {
                try
                {
                    await Islemler.UrunSilAsync(satir.Uid);
                }
                catch (TicariHatasi ex)
                {
                    hata = ex.Message;
                }
            }
        });
        if (hata is not null)
            Band.Show(Loc.Format("UrunListe.SilinemediBazi", hata), MessageSeverity.Error);
        else
            Band.Show(Loc.Format("UrunListe.Silindi", secili.Count), MessageSeverity.Success);
        // The sync and reload run after failures too, so the list reflects whatever was deleted.
        await (Kabuk.Senkron?.SimdiAsync() ?? Task.CompletedTask);
        Yenile();
    }

    private async Task KartAsync(UrunListeSatiri? secili)
    {
        if (!CevrimiciMi() || Kabuk is null) return;
        // Computed once and passed to both new and loaded cards.
        var fiyatYazilir = ModAynasi.PosYalniz(Kabuk.Baglam.Programlar);
        UrunKarti kart;
        if (secili is null)
        {
            if (Kabuk.Baglam.GrupUyesi)
            {
                Band.Show(Loc.Get("Urunler.GrupUyesi"), MessageSeverity.Warning);
                return;
            }
            // A new card defaults to the first catalogue category, or 0 when the catalogue has
            // none.
            kart = UrunKarti.Bos(Kabuk.Katalog.Kategoriler().FirstOrDefault()?.Id ?? 0) with { FiyatYazilir = fiyatYazilir };
        }
        else
        {
            Product? urun = null;
            // The product is fetched fresh from the server rather than built from the grid row; a
            // failed call returns silently and a null result shows a not-found band.
            if (!await CalistirAsync(async () =>
                {
                    urun = await Islemler.UrunGetirAsync(secili.Uid);
                }))
                return;
            if (urun is null)
            {
                Band.Show(Loc.Get("Urunler.Bulunamadi"), MessageSeverity.Error);
                return;
            }
            kart = UrunKarti.Coz(urun, fiyatYazilir);
        }
        var dialog = new UrunKartiDialog(Kabuk, kart);
        // Cancelling returns without a sync or reload.
        if (!await dialog.ShowDialogAsync(this)) return;
        Band.Show(Loc.Format("Urunler.Kaydedildi", dialog.Sonuc?.Name ?? ""), MessageSeverity.Success);
        await (Kabuk.Senkron?.SimdiAsync() ?? Task.CompletedTask);
        // When editing from the detail view, the panel is closed and reopened after the reload on
        // a row read from the saved product, so its name, code and category are the new ones.
        if (_detay is not null && secili is not null)
        {
            ListeyeDon();
            Yenile();
            DetayAc(dialog.Sonuc is { } kayitli ? UrunListesi.Coz(kayitli, _sozluk) : secili);
            return;
        }
        Yenile();
    }

    /// <summary>
    /// ToString returns Ad so the combo shows the label; a null Kategori is the all-categories
    /// entry.
    /// </summary>
    private sealed record KategoriSecenegi(UrunKategorisi? Kategori, string Ad)
    {
        public override string ToString() => Ad;
    }
}
