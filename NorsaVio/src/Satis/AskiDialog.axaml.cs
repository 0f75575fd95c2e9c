/*
 * Loads the held-sale summaries from the store server into an unfiltered list, filters them by the
 * search words and shows the result in the grid. Selecting a row fetches that sale's details once,
 * caches them by Uid and turns them into a text preview of items, payment plan and customer. The
 * footer buttons and the F5/F6 keys close the dialog with a payment method chosen, print the held
 * basket, or delete the sale. Goster always rebuilds the grid from _satirlar and the search text,
 * and each reload empties the detail cache. Tahsilat stays null when the dialog is accepted with
 * plain OK.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.DataGrid.Columns;
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Fis;
using NorsaVio.Uygulama.Satis;

namespace NorsaVio.Satis;

public partial class AskiDialog : TbDialogWindow
{
    /// <summary>
    /// Null when the parameterless constructor is used, so every use checks for null and the dialog
    /// then shows the offline state.
    /// </summary>
    private readonly Kabuk _kabuk;
    /// <summary>
    /// Full server list; the grid only ever gets a filtered copy from Suz.
    /// </summary>
    private readonly List<AskiSatiri> _satirlar = [];
    /// <summary>
    /// Keyed by Uid with ordinal comparison; it also holds null for failed fetches.
    /// </summary>
    private readonly Dictionary<string, SunucuAskiDetayi> _detaylar = new(StringComparer.Ordinal);
    /// <summary>
    /// True while the list request is pending, so Goster shows the loading text instead of the
    /// empty text.
    /// </summary>
    private bool _yukleniyor;

    public AskiDialog() : this(null) { }

    public AskiDialog(Kabuk kabuk)
    {
        _kabuk = kabuk;
        InitializeComponent();

        Izgara.Columns = new[]
        {
            GridColumnFactory.For<AskiSatiri>("no", Loc.Get("Aski.No"), a => a.No, width: 70),
            GridColumnFactory.For<AskiSatiri>("zaman", Loc.Get("Aski.Zaman"), a => a.Zaman.ToLocalTime().DateTime,
                ColumnKind.Date, width: 140),
            GridColumnFactory.For<AskiSatiri>("musteri", Loc.Get("Aski.Musteri"), a => a.Musteri, width: 160),
            GridColumnFactory.For<AskiSatiri>("aciklama", Loc.Get("Aski.Aciklama"), a => a.Aciklama, width: 170),
            GridColumnFactory.For<AskiSatiri>("toplam", Loc.Get("Satis.Toplam"), a => a.Toplam,
                ColumnKind.Money, width: 100),
            GridColumnFactory.For<AskiSatiri>("acik", Loc.Get("Aski.Acik"), a => a.AcikMi, ColumnKind.Boolean, width: 70),
        };

        // The delete button is added only for manager roles, and the role check runs once at
        // construction.
        var paneller = new StackPanel { Orientation = Avalonia.Layout.Orientation.Horizontal, Spacing = 8 };
        if (Yonetici) paneller.Children.Add(Dugme("Aski.Sil", SilAsync));
        paneller.Children.Add(Dugme("Aski.FisiYazdir", FisYazdirAsync));
        // The cash and card buttons wrap the synchronous call in a completed task to fit Dugme's
        // Func<Task>.
        paneller.Children.Add(Dugme("Aski.NakitF5", () =>
        {
            TahsilatlaCagir(OdemeYontemi.Nakit);
            return Task.CompletedTask;
        }));
        paneller.Children.Add(Dugme("Aski.KartF6", () =>
        {
            TahsilatlaCagir(OdemeYontemi.Kart);
            return Task.CompletedTask;
        }));
        FooterContent = paneller;

        Izgara.RowActivated += (_, _) => TryAccept();
        // The preview runs without being awaited; OnizleAsync discards its own results if they
        // arrive too late.
        Izgara.SelectionChanged += (_, _) => _ = OnizleAsync();
        AramaKutu.TextChanged += (_, _) => Goster();
        YenileDugmesi.Click += async (_, _) => await SunucudakileriYukleAsync();
        // F5 means cash and F6 means card, the same as the footer buttons; the key is marked
        // handled.
        KeyDown += (_, e) =>
        {
            if (e.Key is Key.F5 or Key.F6)
            {
                e.Handled = true;
                TahsilatlaCagir(e.Key == Key.F5 ? OdemeYontemi.Nakit : OdemeYontemi.Kart);
            }
        };
        // Accepting is cancelled when no row is selected.
        Accepting += (_, e) => { if (Secilen == null) e.Cancel = true; };
        // The first load starts once the window is open and is not awaited.
        Opened += (_, _) => _ = SunucudakileriYukleAsync();
    }

    /// <summary>Seçilen açık; Kabul tahsilat olmadan (ödendi yapmaz) kapansın diye.</summary>
    public AskiSatiri Secilen => Izgara.SelectedItem as AskiSatiri;

    public IReadOnlyList<AskiSatiri> Satirlar => _satirlar;

    /// <summary>Düğmeyle kapandıysa verilen ödeme yöntemi; normal kabulde null.</summary>
    public OdemeYontemi? Tahsilat { get; private set; }

    /// <summary>
    /// RoleType 1 or 2 counts as a manager; a null shell or user gives false.
    /// </summary>
    private bool Yonetici => _kabuk?.Kullanici?.RoleType is 1 or 2;

    private static Button Dugme(string anahtar, Func<Task> eylem)
    {
        var dugme = new Button { Content = Loc.Get(anahtar) };
        dugme.Click += async (_, _) => await eylem();
        return dugme;
    }

    /// <summary>Nakit/Kart'la tahsilat onaylayıp askıyı öde seçilmiş olarak kapatır.</summary>
    private void TahsilatlaCagir(OdemeYontemi yontem)
    {
        // Without a selection, Tahsilat is left unchanged and the dialog stays open.
        if (Secilen == null) return;
        Tahsilat = yontem;
        TryAccept();
    }

    /// <summary>Açık askıları (kendi sunucudaki Aski kayıtları) listeden alır.</summary>
    public async Task SunucudakileriYukleAsync()
    {
        // With no held-sale service, the list is emptied and the offline text is set after Goster,
        // so it replaces the empty-list message.
        if (_kabuk?.Askilar is not { } askilar)
        {
            _satirlar.Clear();
            Goster();
            Onizleme.Text = Loc.Get("Aski.Cevrimdisi");
            return;
        }

        // The refresh button is disabled during a load so loads cannot overlap.
        _yukleniyor = true;
        YenileDugmesi.IsEnabled = false;
        try
        {
            var ozetler = await askilar.ListeleAsync();
            // The list is cleared only after the await, so the old rows stay visible while loading
            // and remain if the request fails.
            _satirlar.Clear();
            _satirlar.AddRange(ozetler.Select(a => new AskiSatiri(
                a.No, a.Zaman, a.Musteri, a.Baslik, a.Tutar, a.AcikMi, a.Uid)));
            // Cached details are dropped because the reloaded sales may differ.
            _detaylar.Clear();
            _yukleniyor = false;
            Goster();
        }
        catch (Exception hata) when (hata is not OutOfMemoryException)
        {
            // A failed load leaves the list as it was and shows the error in the preview.
            HataKaydi.Yakala(hata);
            Onizleme.Text = Loc.Format("Aski.SunucuOkunamadi", hata.Message);
        }
        finally
        {
            _yukleniyor = false;
            YenileDugmesi.IsEnabled = true;
        }
    }

    /// <summary>Arama kutusunu uygular: ayırıcı boşluktur; her kelime hedefte geçmelidir.</summary>
    public static List<AskiSatiri> Suz(IReadOnlyList<AskiSatiri> satirlar, string arama)
    {
        ArgumentNullException.ThrowIfNull(satirlar);
        var tr = CultureInfo.GetCultureInfo("tr-TR");
        var kelimeler = (arama ?? "").Trim().ToLower(tr)
            .Split([' '], StringSplitOptions.RemoveEmptyEntries);
        // A null, empty or whitespace-only search returns a copy of all rows.
        return kelimeler.Length == 0
            ? satirlar.ToList()
            : satirlar.Where(a =>
            {
                var hedef = $"{a.No} {a.Aciklama} {a.Musteri}".ToLower(tr);
                return kelimeler.All(k => hedef.Contains(k, StringComparison.Ordinal));
            }).ToList();
    }

    private void Goster()
    {
        // The selection is captured before the source is replaced so it can be restored by Uid. If
        // the selected row was filtered out, the first row is selected instead.
        var secili = Secilen;
        var suzulmus = Suz(_satirlar, AramaKutu.Text ?? "");
        Izgara.ItemsSource = suzulmus;
        Izgara.SelectedItem = secili != null
            ? suzulmus.FirstOrDefault(a => a.Uid == secili.Uid) ?? suzulmus.FirstOrDefault()
            : suzulmus.FirstOrDefault();
        // OK is disabled when no row is visible.
        IsOKEnabled = suzulmus.Count > 0;
        // The message shows loading, no held sales at all, or no search match; otherwise the
        // preview is filled by the selection change.
        if (suzulmus.Count == 0)
            Onizleme.Text = Loc.Get(_yukleniyor ? "Aski.Yukleniyor"
                : _satirlar.Count == 0 ? "Aski.Bos" : "Aski.AramaBos");
    }

    private async Task OnizleAsync()
    {
        if (Secilen is not { } askiSatiri)
        {
            Onizleme.Text = Loc.Get("Aski.SecimYok");
            return;
        }

        var tr = CultureInfo.GetCultureInfo("tr-TR");
        // The fetch may show a loading text while it waits.
        var d = await DetayAsync(askiSatiri.Uid, "Aski.Yukleniyor");
        // If the selection changed during the await, the result is dropped so an older fetch
        // cannot overwrite a newer preview.
        if (!ReferenceEquals(Secilen, askiSatiri)) return; // imleç araya daldı

        if (d == null)
        {
            Onizleme.Text = Loc.Get("Aski.Okunamadi");
            return;
        }

        // Each item gives one line with name, quantity to at most three decimals in Turkish format
        // (1.5 becomes "1,5"), unit, price and line total.
        var satirlar = d.Sepet.Satirlar.Select(s =>
            $"{s.Ad} · {s.Miktar.ToString("0.###", tr)} {s.Birim} × {FisVerisi.Para(s.Fiyat)} = "
            + $"{FisVerisi.Para(SepetHesap.SatirTutar(s))}").ToList();
        // The payment-plan line appears only when payment intents exist, joined with " + ".
        if (d.OdemeNiyeti.Count > 0)
            satirlar.Add(Loc.Format("Aski.PlanSatiri",
                string.Join(" + ", d.OdemeNiyeti.Select(n =>
                    $"{NiyetAdi(n.Tur)} {FisVerisi.Para(n.Tutar)}"))));
        // The customer line is the title, or Ad when the title is null or empty, followed by the
        // phone; empty parts are dropped.
        var musteri = new[] { d.Musteri?.Unvan is { Length: > 0 } u ? u : d.Ad, d.Telefon }
            .Where(x => x.Length > 0).ToList();
        if (musteri.Count > 0) satirlar.Add(string.Join(" · ", musteri));
        Onizleme.Text = string.Join("\n", satirlar);
    }

    /// <summary>
    /// Known intent codes map to localized names, and unknown codes are shown unchanged.
    /// </summary>
    private static string NiyetAdi(string tur) => tur switch
    {
        "nakit" => Loc.Get("Tahsilat.Nakit"),
        "kart" => Loc.Get("Tahsilat.Kart"),
        "havale" => Loc.Get("Tahsilat.Havale"),
        _ => tur,
    };

    private async Task<SunucuAskiDetayi> DetayAsync(string uid, string beklerkenAnahtar)
    {
        // A cache hit returns at once, even when the cached value is null, with no request and no
        // loading text.
        if (_detaylar.TryGetValue(uid, out var d)) return d;
        // Without the service this returns null and caches nothing.
        if (_kabuk?.Askilar is not { } askilar) return null;
        Onizleme.Text = Loc.Get(beklerkenAnahtar);
        try { d = await askilar.GetirAsync(uid); }
        catch (Exception hata) when (hata is not OutOfMemoryException)
        {
            HataKaydi.Yakala(hata);
            d = null;
        }
        _detaylar[uid] = d; // hata da önbelleklenir: imleç gidip gelince yeniden denenmez
        return d;
    }

    /// <summary>Seçili askıda bekleyen sepetin fişini basar; pencereyi kapatmaz.</summary>
    private async Task FisYazdirAsync()
    {
        if (Secilen is not { } askiSatiri || _kabuk == null) return;
        var d = await DetayAsync(askiSatiri.Uid, "Aski.Yukleniyor");
        if (d == null)
        {
            Onizleme.Text = Loc.Get("Aski.Okunamadi");
            return;
        }
        try
        {
            // The receipt gets the held basket, the held sale's number and title, and the customer
            // block from AskiMusterisiFisi. Print errors are logged and shown in the preview.
            await _kabuk.Tamamlayici().FisBasAsync(
                d.Sepet, [], "", null, DateTimeOffset.Now, default,
                new FisAskiBilgisi(d.No, d.Baslik), null, AskiMusterisiFisi(d));
        }
        catch (Exception hata) when (hata is not OutOfMemoryException)
        {
            HataKaydi.Yakala(hata);
            Onizleme.Text = Loc.Format("Satis.FisHatasi", hata.Message);
        }
    }

    /// <summary>Aski fişindeki müşteri bloğu: Ünvan varsa o, yoksa Ad; Soyad/adres yok (tipte de yok).</summary>
    public static FisMusteriBilgisi AskiMusterisiFisi(SunucuAskiDetayi d)
    {
        ArgumentNullException.ThrowIfNull(d);
        // For example, an empty title with Ad "Ayşe" gives "Ayşe". When both name and phone are
        // empty the result is null, so the receipt has no customer block.
        var unvan = d.Musteri?.Unvan is { Length: > 0 } u ? u : d.Ad;
        return unvan.Length == 0 && d.Telefon.Length == 0 ? null
            : new FisMusteriBilgisi(unvan, "", d.Telefon, "", "");
    }

    private async Task SilAsync()
    {
        if (Secilen is not { } askiSatiri || _kabuk == null) return;
        // If the user does not confirm, nothing changes.
        if (!await TbMessageBox.ConfirmAsync(this, Loc.Get("Aski.Sil"),
                Loc.Format("Aski.SilSoru", askiSatiri.No), MessageSeverity.Warning)) return;
        try
        {
            // Without the service, the row is still removed locally. If the server delete throws,
            // the row stays and the error is shown.
            if (_kabuk.Askilar is { } askilar)
                await askilar.SilAsync(askiSatiri.Uid, "");
            // Removal is by reference; Goster then selects the first row that remains.
            _satirlar.Remove(askiSatiri);
            Goster();
        }
        catch (Exception hata) when (hata is not OutOfMemoryException)
        {
            HataKaydi.Yakala(hata);
            Onizleme.Text = hata.Message;
        }
    }
}
