/*
 * Shows a customer's account movements for a date range in a grid, and turns the same range into a
 * statement through a selectable HTML template, either for preview or as a PDF. When the window
 * opens it fills the grid through the injected source. If a customer is set, it also loads the
 * templates from the server and selects the default one. CiktiHazirlaAsync is the shared step
 * behind both preview and PDF: it checks the range, fetches the customer, firm name and statement
 * data, and renders either the chosen template or the built-in one. Deleting a row's voucher
 * reloads the grid and then runs sync.
 */
using Avalonia;
using Avalonia.Controls;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Ekstre;
using NorsaVio.Uygulama.Senkron;

namespace NorsaVio.ArkaOfis;

/// <summary>Cari ekstresi — tarih aralığı + hareket ızgarası + HTML → PDF çıktısı.</summary>
public sealed class EkstreDialog : ArkaOfisDialog
{
    /// <summary>
    /// Row source for the grid: it is called with the start and end dates and its result becomes
    /// the grid's ItemsSource.
    /// </summary>
    private readonly Func<DateOnly, DateOnly, Task<IReadOnlyList<EkstreSatiri>>> _kaynak;
    private readonly TarihAraligiKutusu _aralik;
    private readonly BilesenSeti.DataGrid.TbDataGrid _izgara;
    /// <summary>
    /// When this is null, statement output and template loading are both skipped; only the grid
    /// works.
    /// </summary>
    private readonly MusteriOzeti? _cari;
    private readonly ComboBox _sablon;
    private readonly Button _sil;

    /// <summary>
    /// Ekstre penceresini kurar. <paramref name="baslik"/> hazır pencere başlığıdır;
    /// <paramref name="cari"/> verilmezse yalnız hareket ızgarası çalışır, çıktı düğmeleri gizlenir.
    /// </summary>
    public EkstreDialog(Kabuk kabuk, string baslik,
        Func<DateOnly, DateOnly, Task<IReadOnlyList<EkstreSatiri>>> kaynak, MusteriOzeti? cari = null)
        : base(kabuk, "Ekstre.Cari", 1100, 680)
    {
        Title = baslik;
        _kaynak = kaynak;
        _cari = cari;
        Acici = yol => new NorsaVio.Uygulama.Etiket.SistemGoruntuleyici().Ac(yol);

        _aralik = new TarihAraligiKutusu { Width = 320, VerticalAlignment = Avalonia.Layout.VerticalAlignment.Bottom };
        _aralik.Degisti += Yenile;
        _sablon = new ComboBox { MinWidth = 200, DisplayMemberBinding = new Avalonia.Data.Binding(nameof(SablonSecenegi.Metin)) };
        SablonlariDoldur();
        _sil = Dugme("Ekstre.BelgeSil", SilAsync, "danger");
        _sil.IsEnabled = false;
        _izgara = new BilesenSeti.DataGrid.TbDataGrid
        {
            IsReadOnly = true,
            ShowFooter = true,
            Density = BilesenSeti.DataGrid.GridDensity.Compact,
            Columns =
            [
                GridColumnFactory.For<EkstreSatiri>("tarih", Loc.Get("Ekstre.Tarih"), s => s.Tarih, ColumnKind.Date, 110),
                GridColumnFactory.For<EkstreSatiri>("belgeNo", Loc.Get("Ekstre.BelgeNo"), s => s.BelgeNo, width: 130),
                GridColumnFactory.For<EkstreSatiri>("aciklama", Loc.Get("Ekstre.Aciklama"), s => s.Aciklama, width: 320),
                GridColumnFactory.For<EkstreSatiri>("borc", Loc.Get("Ekstre.Borc"), s => s.Borc, ColumnKind.Money, 120, aggregate: ColumnAggregate.Sum),
                GridColumnFactory.For<EkstreSatiri>("alacak", Loc.Get("Ekstre.Alacak"), s => s.Alacak, ColumnKind.Money, 120, aggregate: ColumnAggregate.Sum),
                GridColumnFactory.For<EkstreSatiri>("bakiye", Loc.Get("Ekstre.Bakiye"), s => s.Bakiye, ColumnKind.Money, 120),
            ],
        };
        _izgara.SelectionChanged += Izgara_SecimDegisti;

        // Çıktı (şablon, önizleme, PDF) yalnız bir cari için anlamlı.
        var cikti = Satir(Alan("Ekstre.Sablon", _sablon), Dugme("Ekstre.Onizle", OnizleAsync),
            Dugme("Ekstre.Pdf", YazdirAsync));
        cikti.IsVisible = cari is not null;
        var ust = Satir(_aralik, Dugme("Ekstre.Getir", YukleAsync, "primary"), cikti, _sil);
        ust.Spacing = 12;
        ust.Margin = new Thickness(0, 0, 0, 8);
        DockPanel.SetDock(ust, Dock.Top);
        Govde.Content = new DockPanel { Children = { ust, _izgara } };
        Opened += Pencere_Acildi;
    }

    /// <summary>Seçili şablonun uid'i — <c>null</c> sistem şablonu.</summary>
    internal string? SeciliSablonUid => (_sablon.SelectedItem as SablonSecenegi)?.Uid;

    /// <summary>Yüklenmiş şablonlar (önizlemeye geçirilir).</summary>
    internal IReadOnlyList<EkstreSablonu> Sablonlar => _sablonlar;

    /// <summary>Üstteki mesaj bandının metni; band açık değilken <c>null</c>.</summary>
    internal string? BandMesaji => Band.IsOpen ? Band.Message : null;

    /// <summary>Üst satırdaki "Şablon" seçimini ayarlar.</summary>
    internal void SablonSec(string uid)
    {
        // Does nothing when no option has this uid, so the current selection stays as it is.
        if (_sablon.ItemsSource is IEnumerable<SablonSecenegi> secimler
            && secimler.FirstOrDefault(s => s.Uid == uid) is { } bulunan)
            _sablon.SelectedItem = bulunan;
    }

    /// <summary>Tarih aralığı kutusuna başlangıç ve bitiş tarihini yazar.</summary>
    internal void TarihAraligi(DateTime? baslangic, DateTime? bitis) => _aralik.Yaz(
        baslangic is { } b ? DateOnly.FromDateTime(b) : null,
        bitis is { } e ? DateOnly.FromDateTime(e) : null);

    /// <summary>Üretilen PDF dosyasını açan eylem.</summary>
    internal Action<string>? Acici { get; set; }

    /// <summary>
    /// Uid is null only for the built-in system entry.
    /// </summary>
    private sealed record SablonSecenegi(string? Uid, string Metin);

    private void SablonlariDoldur(string? secili = null)
    {
        // The system entry always comes first with a null Uid, so a null selection matches it
        // directly.
        List<SablonSecenegi> secenekler = [new(null, Loc.Get("Ekstre.SistemSablonu"))];
        secenekler.AddRange(_sablonlar.Select(s => new SablonSecenegi(
            s.Uid, s.Varsayilan ? s.Ad + Loc.Get("Ekstre.VarsayilanRozet") : s.Ad)));
        _sablon.ItemsSource = secenekler;
        // If no option has the requested uid, the first (system) entry is selected instead.
        _sablon.SelectedItem = secenekler.FirstOrDefault(s => s.Uid == secili) ?? secenekler[0];
    }

    /// <summary>Şablon listesini sunucudan yükler, varsayılan şablonu seçer.</summary>
    internal async Task SablonlariYukleAsync()
    {
        // Without operations or a channel the list is left as it was and the combo box is not
        // refilled.
        if (Islemler is null || Kabuk?.Kanal is not { } kanal) return;
        try
        {
            _sablonlar = await new EkstreIslemleri(kanal).SablonlariListeleAsync();
        }
        catch (Uygulama.Sunucu.TicariHatasi) { _sablonlar = Array.Empty<EkstreSablonu>(); }
        // Selects the default template if there is one; otherwise null falls through to the system
        // entry.
        SablonlariDoldur(_sablonlar.FirstOrDefault(s => s.Varsayilan)?.Uid);
    }

    private IReadOnlyList<EkstreSablonu> _sablonlar = Array.Empty<EkstreSablonu>();

    /// <summary>Şablon seçilmediğinde kullanılan yerleşik ekstre şablonu.</summary>
    private const string SistemSablonuHtml = "<div style=\"font-family: sans-serif; padding: 24px; color: #1e293b; max-width: 860px; margin: auto;\">\n  <!-- BAŞLIK -->\n  <div style=\"display: flex; justify-content: space-between; align-items: flex-start; border-bottom: 3px solid #16a34a; padding-bottom: 16px; margin-bottom: 20px;\">\n    <div>\n      <h1 style=\"margin: 0; color: #16a34a; font-size: 22px; font-weight: 800;\">CARİ HESAP EKSTRESİ</h1>\n      <p style=\"margin: 6px 0 0 0; font-size: 12px; color: #64748b;\">Dönem: <strong style=\"color:#0f172a;\">{BaslangicTarih} – {BitisTarih}</strong></p>\n      <p style=\"margin: 2px 0 0 0; font-size: 11px; color: #94a3b8;\">Basım: {Tarih}</p>\n    </div>\n    <div style=\"text-align: right;\">\n      <h3 style=\"margin: 0; font-size: 15px; color: #0f172a; font-weight: 700;\">{FirmaAdi}</h3>\n    </div>\n  </div>\n\n  <!-- CARİ BİLGİLERİ -->\n  <div style=\"background: #f8fafc; border: 1px solid #e2e8f0; border-radius: 8px; padding: 14px 16px; margin-bottom: 20px; display: flex; justify-content: space-between; gap: 16px;\">\n    <div>\n      <div style=\"font-size: 10px; font-weight: 700; color: #94a3b8; text-transform: uppercase;\">Cari</div>\n      <div style=\"margin-top: 4px; font-size: 14px; font-weight: 700; color: #0f172a;\">{CariAd} <span style=\"font-weight:400;color:#64748b;\">({CariKod})</span></div>\n      <div style=\"margin-top: 2px; font-size: 11px; color: #475569;\">Vergi No: {CariVergiNo}</div>\n      <div style=\"margin-top: 2px; font-size: 11px; color: #475569;\">{CariAdres}</div>\n    </div>\n    <div style=\"text-align: right;\">\n      <div style=\"font-size: 10px; font-weight: 700; color: #94a3b8; text-transform: uppercase;\">Dönem Sonu Bakiye</div>\n      <div style=\"margin-top: 4px; font-size: 20px; font-weight: 800; color: #0f172a;\">{Bakiye}</div>\n      <div style=\"margin-top: 2px; font-size: 10px; color: #94a3b8;\">Devir: {DevirBakiye}</div>\n    </div>\n  </div>\n\n  <!-- HAREKETLER -->\n  <h2 style=\"font-size: 14px; font-weight: 700; color: #0f172a; margin: 0 0 8px 0;\">Hesap Hareketleri</h2>\n  {HareketTablosu}\n\n  <!-- ÖZET -->\n  <div style=\"display:flex; justify-content: flex-end; gap: 24px; margin-top: 12px; font-size: 12px;\">\n    <div>Toplam Borç: <b>{ToplamBorc}</b></div>\n    <div>Toplam Alacak: <b>{ToplamAlacak}</b></div>\n    <div>Bakiye: <b>{Bakiye}</b></div>\n  </div>\n\n  <!-- ALT NOT -->\n  <div style=\"border-top: 1px solid #e2e8f0; padding-top: 12px; margin-top: 28px; font-size: 10px; color: #94a3b8; text-align: center;\">\n    Bu ekstre bilgilendirme amaçlıdır. Uyuşmazlık hâlinde lütfen firmamızla irtibata geçiniz. — {FirmaAdi}\n  </div>\n</div>";

    /// <summary>HTML belgesi + başlık + sayfa metni — önizleme ve PDF çıktısının ortak girdisi.</summary>
    internal async Task<(HtmlBelgesi Belge, string Baslik, string Sayfa)?> CiktiHazirlaAsync()
    {
        // These three cases return null without any band message.
        if (_cari is null || !CevrimiciMi() || Kabuk?.Kanal is not { } kanal) return null;
        if (_aralik.Baslangic is not { } baslangic || _aralik.Bitis is not { } bitis)
        {
            Band.Show(Loc.Get("Ekstre.TarihSec"), MessageSeverity.Warning);
            return null;
        }
        // Example: a start of 10 March with an end of 1 March is rejected here before any server
        // call.
        if (baslangic > bitis)
        {
            Band.Show(Loc.Get("Ekstre.TarihSirasi"), MessageSeverity.Warning);
            return null;
        }
        (HtmlBelgesi Belge, string Baslik, string Sayfa)? sonuc = null;
        // The finally block clears the busy flag whether the fetch succeeds or fails.
        Mesgul.IsBusy = true;
        try
        {
            var musteri = await Islemler!.MusteriGetirAsync(_cari.Uid);
            // If the customer record is not found, the summary fields are used and the two
            // address-type fields are left empty.
            EkstreCari cariEkstre = musteri is null
                ? new EkstreCari(_cari.Id, _cari.Kod, _cari.Ad, "", "", _cari.Telefon, _cari.Email)
                : EkstreIslemleri.Cari(musteri, _cari.Id);
            string firmaAdi = await new NorsaVio.Uygulama.Etiket.EtiketIslemleri(kanal).FirmaAdiAsync() ?? "Firma";
            EkstreVerisi veri = await new EkstreIslemleri(kanal).VeriGetirAsync(cariEkstre, firmaAdi, baslangic, bitis);
            // When the selected uid matches no loaded template, including the system entry's null,
            // the built-in HTML is used.
            string html = _sablonlar.FirstOrDefault(s => s.Uid == SeciliSablonUid)?.Html
                          ?? SistemSablonuHtml;
            // The same date goes to both Belge and Sayfa, so the document and the page text show
            // one print date.
            DateOnly bugun = DateOnly.FromDateTime(DateTime.Today);
            var belge = EkstreRender.Belge(html, veri, bugun);
            sonuc = (belge, EkstreRender.Baslik(veri), EkstreRender.Sayfa(html, veri, bugun));
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            HataKaydi.Yakala(ex, nameof(CiktiHazirlaAsync));
            Band.Show(Loc.Format("Ekstre.Uretilemedi", ex.Message), MessageSeverity.Warning);
        }
        finally { Mesgul.IsBusy = false; }
        return sonuc;
    }

    /// <summary>Önizleme penceresini kurar.</summary>
    internal async Task<EkstreOnizlemeDialog?> OnizlemeKurAsync()
    {
        if (await CiktiHazirlaAsync() is not { } cikti) return null;
        // Passes the opener on so the preview can open the file it writes.
        return new EkstreOnizlemeDialog(cikti.Belge, cikti.Baslik, cikti.Sayfa) { Acici = Acici };
    }

    /// <summary>Ayrı bir <see cref="EkstreOnizlemeDialog"/> penceresini modal açar.</summary>
    private async Task OnizleAsync()
    {
        // Nothing opens when preparation failed or was refused.
        if (await OnizlemeKurAsync() is { } pencere) await pencere.ShowDialog(this);
    }

    /// <summary>PDF'i yazıp <see cref="Acici"/> ile açar, banda bilgi mesajı düşer;
    /// yazılan dosyanın yolunu döndürür.</summary>
    internal async Task<string?> YazdirAsync()
    {
        if (await CiktiHazirlaAsync() is not { } cikti) return null;
        try
        {
            // Only the exception types caught below are handled here; any other exception reaches
            // the caller.
            string yol = EkstreDosyasi.PdfYaz(cikti.Belge, cikti.Baslik);
            Acici!(yol);
            Band.Show(Loc.Format("Ekstre.PdfAcildi", yol), MessageSeverity.Info);
            return yol;
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or InvalidOperationException)
        {
            // Disk dolu / izin yok / PDF üretilemedi.
            HataKaydi.Yakala(ex, nameof(YazdirAsync));
            // The exception's own message is shown as is, not a localized text.
            Band.Show(ex.Message, MessageSeverity.Warning);
            return null;
        }
    }

    /// <summary>Hareket ızgarası.</summary>
    public BilesenSeti.DataGrid.TbDataGrid Izgara => _izgara;

    /// <summary>Satır silme butonunun durumu.</summary>
    internal bool SilmeAcik => _sil.IsEnabled;

    /// <summary>
    /// Null when nothing is selected or the selected item is not a statement row.
    /// </summary>
    private EkstreSatiri? Secili => _izgara.SelectedItem as EkstreSatiri;

    /// <summary>Seçili hareket satırının belgesini onay alarak siler, ardından listeyi
    /// yeniler ve senkronu tetikler.</summary>
    private async Task SilAsync()
    {
        // Only rows marked Yok are refused here; the button itself is enabled only for Fis and
        // Tahsilat rows.
        if (Secili is not { } satir || satir.SilmeTuru == HareketSilmeTuru.Yok
            || !CevrimiciMi()) return;
        bool onay = await TbMessageBox.ConfirmAsync(
            this,
            title: Loc.Get("Ekstre.BelgeSil"),
            message: Loc.Format("Ekstre.BelgeSil.Soru", satir.BelgeNo),
            severity: MessageSeverity.Warning);
        if (!onay) return;
        // Stops here when the delete fails, so the grid is not reloaded and sync is not run.
        if (!await CalistirAsync(() => Islemler.HareketBelgesiSilAsync(satir), Loc.Format("Ekstre.BelgeSilindi", satir.BelgeNo))) return;
        await YukleAsync();
        // Silinen belge yerel özete de yansısın diye senkron hemen çalıştırılıyor.
        if (Kabuk?.Senkron is { } senkron) await senkron.SimdiAsync();
    }

    private async Task YukleAsync()
    {
        if (!CevrimiciMi()) return;
        // Tarih seçilmemişse bu yılın ilk gününden bugüne kadar alınır.
        DateOnly baslangic = _aralik.Baslangic ?? new DateOnly(DateTime.Today.Year, 1, 1);
        DateOnly bitis = _aralik.Bitis ?? DateOnly.FromDateTime(DateTime.Today);
        // The grid is replaced only if the source call succeeds inside CalistirAsync.
        await CalistirAsync(async () => _izgara.ItemsSource = await _kaynak(baslangic, bitis));
        // The selection may change after the reload, so the delete button state is worked out
        // again.
        _sil.IsEnabled = Secili?.SilmeTuru is HareketSilmeTuru.Dekont or HareketSilmeTuru.Odeme;
    }

    /// <summary>
    /// Fire-and-forget: the caller does not wait for the reload.
    /// </summary>
    private void Yenile() => _ = YukleAsync();

    /// <summary>
    /// The delete button is enabled only for voucher (Fis) and collection (Tahsilat) rows.
    /// </summary>
    private void Izgara_SecimDegisti(object? sender, System.EventArgs e) => _sil.IsEnabled = Secili?.SilmeTuru is HareketSilmeTuru.Dekont or HareketSilmeTuru.Odeme;

    private void Pencere_Acildi(object? sender, System.EventArgs e)
    {
        _ = YukleAsync();
        // Templates are only needed for output, which itself requires a customer.
        if (_cari is not null) _ = SablonlariYukleAsync();
    }
}
