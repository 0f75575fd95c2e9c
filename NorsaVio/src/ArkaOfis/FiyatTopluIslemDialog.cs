/*
 * Lets the user describe a bulk price change for one price list, sends it first as a preview
 * request and only then as a queued job. Form reads the controls into a new FiyatTopluFormu each
 * time it is read, and Imza flattens that snapshot into a string. The preview stores the signature
 * it was computed for, so Bayatlat drops the preview after any edit that changes the signature.
 * SonucuGoster works out the button states, the apply caption and the result box from the current
 * preview and the busy flag. KabulAsync blocks a second acceptance and closes the dialog only
 * after UygulaDeneAsync reports success.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.DataGrid;
using BilesenSeti.DataGrid.Columns;
using NorsaVio.Uygulama.ArkaOfis;

namespace NorsaVio.ArkaOfis;

/// <summary>
/// Seçili ürünlerin yahut bir kategorinin fiyatını formülle veya yüzdeyle toplu değiştirir.
/// Uygulamadan önce etkilenecek ürünler önizlenir.
/// </summary>
public sealed class FiyatTopluIslemDialog : ArkaOfisDialog
{
    private readonly ComboBox _kapsam;
    private readonly ComboBox _kategori;
    private readonly ComboBox _islem;
    private readonly TextBox _formul;
    private readonly ComboBox _degerTuru;
    private readonly TextBox _deger;
    private readonly ComboBox _yuvarlama;
    private readonly Control _kategoriAlani;
    private readonly Control _formulAlani;
    private readonly Control _sabitleAlani;
    private readonly Control _sabitleUyari;
    private readonly TextBlock _sonucBaslik;
    private readonly TextBlock _ornekNotu;
    private readonly TbDataGrid _ornekler;
    private readonly Control _sonucKutusu;
    private readonly Button _onizle;
    private readonly FiyatListesiTanimi _liste;
    private readonly IReadOnlyList<long> _secili;
    /// <summary>
    /// Runs in step with the items of _kategori: the combo box's selected index picks the id at the
    /// same position, so both must stay in the same order.
    /// </summary>
    private readonly List<long> _kategoriKimlikleri;
    private FiyatTopluSonucu? _sonuc;
    /// <summary>
    /// Signature of the form that _sonuc was previewed for; UygulaDeneAsync refuses to apply unless
    /// it matches the live form.
    /// </summary>
    private string _onizlemeImzasi = "";
    /// <summary>
    /// Set once a successful apply has accepted the dialog, so later clicks do nothing.
    /// </summary>
    private bool _bitti;

    /// <summary><paramref name="secili"/>: çalışma ızgarasında seçili ürünlerin kimlikleri (boş olabilir).</summary>
    public FiyatTopluIslemDialog(Kabuk kabuk, FiyatListesiTanimi liste, IReadOnlyList<long> secili)
        : base(kabuk, "FiyatCalisma.TopluIslem", 640, 720)
    {
        ArgumentNullException.ThrowIfNull(liste);
        _liste = liste;
        _secili = secili ?? [];
        Description = liste.Ad;
        Buttons = DialogButtons.OKCancel;
        IsAraligi = TimeSpan.FromSeconds(1);
        // Index 0 stands for "no category" (id 0), so Form always finds an id and stays invalid in
        // category scope until a real category is picked; the rest arrive when the dialog opens.
        _kategoriKimlikleri = [0];
        var kategoriAdlari = new List<string> { Loc.Get("FiyatToplu.KategoriSecin") };

        _kapsam = Secim(Loc.Get("FiyatToplu.Kapsam.Tumu"), Loc.Get("FiyatToplu.Kapsam.Kategori"),
            Loc.Format("FiyatToplu.Kapsam.Secili", _secili.Count.ToString(CultureInfo.InvariantCulture)));
        _kategori = Secim([.. kategoriAdlari]);
        _islem = Secim(Loc.Get("FiyatToplu.Islem.Formul"), Loc.Get("FiyatToplu.Islem.Sabitle"), Loc.Get("FiyatToplu.Islem.Miras"));
        _formul = new TextBox { PlaceholderText = Loc.Get("FiyatSatiri.IfadeIpucu"), FontFamily = new FontFamily("Consolas, Menlo, monospace") };
        _degerTuru = Secim(Loc.Get("FiyatToplu.Yuzde"), Loc.Get("FiyatToplu.Tutar"));
        _deger = new TextBox { PlaceholderText = "0", TextAlignment = TextAlignment.Right };
        _yuvarlama = Secim([.. FiyatTopluFormu.Yuvarlamalar.Select(y => y.Etiket)]);
        // A selection passed in from the worksheet makes "selected products" the starting scope.
        _kapsam.SelectedIndex = _secili.Count > 0 ? (int)FiyatTopluKapsami.Secili : (int)FiyatTopluKapsami.Tumu;

        _kategoriAlani = Alan("FiyatToplu.Kategori", _kategori);
        _formulAlani = Sutun(Alan("FiyatToplu.Formul", _formul), Not("FiyatSatiri.IfadeNotu"));
        var deger = new Grid { ColumnDefinitions = new ColumnDefinitions("*,12,*") };
        var tur = Alan("FiyatToplu.DegerTuru", _degerTuru);
        Grid.SetColumn(tur, 2);
        deger.Children.Add(Alan("FiyatToplu.Deger", _deger));
        deger.Children.Add(tur);
        _sabitleAlani = deger;
        _sabitleUyari = new TbMessageBar { IsOpen = true, IsClosable = false, Severity = MessageSeverity.Warning, Message = Loc.Get("FiyatToplu.SabitleUyari") };

        _sonucBaslik = new TextBlock { FontWeight = FontWeight.SemiBold };
        _ornekNotu = new TextBlock { FontSize = 11, Opacity = 0.7, TextWrapping = TextWrapping.Wrap };
        _ornekler = new TbDataGrid { IsReadOnly = true, ShowFooter = false, Density = GridDensity.Compact, MaxHeight = 240 };
        _ornekler.Columns = new GridColumn[]
        {
            GridColumnFactory.For<FiyatTopluOrnegi>("kod", Loc.Get("FiyatCalisma.Sutun.Kod"), o => o.Kod, ColumnKind.Text, 110),
            GridColumnFactory.For<FiyatTopluOrnegi>("ad", Loc.Get("FiyatCalisma.Sutun.UrunAdi"), o => o.Ad, ColumnKind.Text, 220),
            GridColumnFactory.For<FiyatTopluOrnegi>("eski", Loc.Get("FiyatToplu.EskiFiyat"), o => o.EskiFiyat, ColumnKind.Money, 110),
            GridColumnFactory.For<FiyatTopluOrnegi>("yeni", Loc.Get("FiyatToplu.YeniFiyat"), o => o.YeniFiyat, ColumnKind.Money, 110,
                conditional: _ => new CellFormat { IsBold = true }),
        };
        _sonucKutusu = Sutun(_sonucBaslik, _ornekNotu, _ornekler);
        _onizle = Dugme("FiyatToplu.Onizle", OnizleAsync);
        FooterContent = _onizle;

        Govde.Content = new ScrollViewer
        {
            Content = new StackPanel
            {
                Spacing = 10,
                Margin = new Thickness(0, 0, 4, 0),
                Children =
                {
                    Alan("FiyatToplu.KapsamEtiket", _kapsam), _kategoriAlani, Alan("FiyatToplu.IslemEtiket", _islem),
                    _formulAlani, _sabitleAlani, _sabitleUyari, Alan("FiyatToplu.Yuvarlama", _yuvarlama), _sonucKutusu,
                },
            },
        };

        foreach (var k in new[] { _kapsam, _kategori, _islem, _degerTuru, _yuvarlama })
            k.SelectionChanged += (_, _) => Bayatlat();
        _formul.TextChanged += (_, _) => Bayatlat();
        _deger.TextChanged += (_, _) => Bayatlat();
        Accepting += (_, e) =>
        {
            // Closing waits for the queued job; KabulAsync accepts again once it has succeeded.
            if (_bitti) return;
            e.Cancel = true;
            _ = KabulAsync();
        };
        Opened += async (_, _) =>
        {
            Bayatlat();
            if (Islemler == null) return;
            try
            {
                foreach (var k in await Islemler.UrunKategorileriAsync())
                {
                    _kategoriKimlikleri.Add(k.Id);
                    kategoriAdlari.Add(k.Name);
                }
                _kategori.ItemsSource = kategoriAdlari.ToList();
                _kategori.SelectedIndex = 0;
            }
            catch (Exception ex) when (ex is not OutOfMemoryException)
            {
                HataKaydi.Yakala(ex);
                Band.Show(ex.Message, MessageSeverity.Error);
            }
        };
    }

    private static ComboBox Secim(params string[] ogeler)
        => new() { ItemsSource = ogeler, SelectedIndex = 0, HorizontalAlignment = HorizontalAlignment.Stretch };

    /// <summary>Denetim için: üstbandda gösterilen uyarı.</summary>
    internal string BandMesaji => Band.IsOpen ? Band.Message ?? "" : "";

    /// <summary>Denetim için: Ön izle düğmesi yalnız form geçerli ve meşgul değilken etkin olur.</summary>
    internal bool OnizleEtkin => _onizle.IsEnabled;

    /// <summary>Denetim için: Uygula düğmesi önizleme olmadan etkinleşmez.</summary>
    internal bool UygulaEtkin => IsOKEnabled;

    /// <summary>Denetim için: Uygula düğmesinin metni.</summary>
    internal string UygulaMetni => OKText ?? "";

    /// <summary>Denetim için: sonuç kutusu görünüyorsa başlığı.</summary>
    internal string SonucBasligi => _sonucKutusu.IsVisible ? _sonucBaslik.Text ?? "" : "";

    /// <summary>Denetim için: geçerli son önizleme.</summary>
    internal FiyatTopluSonucu? OnizlemeSonucu => _sonuc;

    /// <summary>Denetim için: işin bitmesini yoklama aralığı.</summary>
    internal TimeSpan IsAraligi { get; set; }

    /// <summary>Başarılı uygulamadan sonra gösterilecek mesaj.</summary>
    public string? Sonuc { get; private set; }

    /// <summary>
    /// A SelectedIndex of -1 (nothing selected) is clamped to 0, so an empty selection reads as the
    /// first option. Tutar is true only when the second value type is chosen.
    /// </summary>
    internal FiyatTopluFormu Form => new()
    {
        Kapsam = (FiyatTopluKapsami)Math.Max(0, _kapsam.SelectedIndex),
        KategoriId = _kategoriKimlikleri[Math.Max(0, _kategori.SelectedIndex)],
        SeciliUrunler = _secili,
        Islem = (FiyatTopluIslemi)Math.Max(0, _islem.SelectedIndex),
        Formul = _formul.Text ?? "",
        Tutar = _degerTuru.SelectedIndex == 1,
        Deger = _deger.Text ?? "",
        Yuvarlama = FiyatTopluFormu.Yuvarlamalar[Math.Max(0, _yuvarlama.SelectedIndex)].Item1,
    };

    internal void Doldur(
        FiyatTopluKapsami kapsam,
        FiyatTopluIslemi islem,
        string formul = "",
        long kategoriId = 0,
        bool tutar = false,
        string deger = "",
        int yuvarlama = 0)
    {
        _kapsam.SelectedIndex = (int)kapsam;
        // IndexOf returns -1 for an unknown id, which Math.Max turns into the first category; the
        // rounding lookup below falls back the same way for a value not in Yuvarlamalar.
        _kategori.SelectedIndex = Math.Max(0, _kategoriKimlikleri.IndexOf(kategoriId));
        _islem.SelectedIndex = (int)islem;
        _formul.Text = formul;
        _degerTuru.SelectedIndex = tutar ? 1 : 0;
        _deger.Text = deger;
        _yuvarlama.SelectedIndex = Math.Max(0, FiyatTopluFormu.Yuvarlamalar.ToList().FindIndex(y => y.Item1 == yuvarlama));
        // Runs after every control is set, so the visibility and the preview check see the whole
        // new form.
        Bayatlat();
    }

    /// <summary>Form değişince eski önizlemeyi geçersiz kılar ve alanların görünürlüğünü günceller.</summary>
    private void Bayatlat()
    {
        var form = Form;
        // Only a real change in the signature drops the preview; an edit that adds only
        // surrounding whitespace to the formula or value trims to the same signature and keeps it.
        if (_onizlemeImzasi != Imza(form))
        {
            _sonuc = null;
        }

        _kategoriAlani.IsVisible = form.Kapsam == FiyatTopluKapsami.Kategori;
        _formulAlani.IsVisible = form.Islem == FiyatTopluIslemi.Formul;
        // The field and its warning share one visibility, and both show only for the Sabitle
        // operation.
        _sabitleAlani.IsVisible = _sabitleUyari.IsVisible = form.Islem == FiyatTopluIslemi.Sabitle;
        SonucuGoster();
    }

    private void SonucuGoster()
    {
        var gecerli = Form.Gecerli;
        var mesgul = Mesgul.IsBusy;
        _onizle.IsEnabled = gecerli && !mesgul;
        // Apply needs a preview rather than a finished result, and that preview must touch at
        // least one product; a preview with Etkilenen 0 leaves the button disabled.
        IsOKEnabled = gecerli && !mesgul && _sonuc is { Onizleme: true, Etkilenen: > 0 };
        // The caption carries the previewed count, for example 12 for a preview of 12 products,
        // and 0 when there is no preview.
        OKText = Loc.Format("FiyatToplu.Uygula",
            (_sonuc is { Onizleme: true } ? _sonuc.Etkilenen : 0).ToString(CultureInfo.InvariantCulture));
        _sonucKutusu.IsVisible = _sonuc is not null;
        if (_sonuc is not { } s)
        {
            return;
        }

        var baslik = Loc.Format(s.Onizleme ? "FiyatToplu.OnizlemeBaslik" : "FiyatToplu.SonucBaslik",
            s.Etkilenen.ToString(CultureInfo.InvariantCulture));
        if (s.Atlanan > 0)
        {
            baslik += Loc.Format("FiyatToplu.Atlandi", s.Atlanan.ToString(CultureInfo.InvariantCulture));
        }

        _sonucBaslik.Text = baslik;
        // The note appears only when fewer samples than affected products came back, for example
        // 20 samples for 350 products; otherwise it is cleared.
        _ornekNotu.Text = s.Ornekler.Count < s.Etkilenen
            ? Loc.Format("FiyatToplu.IlkOrnek", s.Ornekler.Count.ToString(CultureInfo.InvariantCulture)) : "";
        _ornekler.ItemsSource = s.Ornekler;
        _ornekler.IsVisible = s.Ornekler.Count > 0;
    }

    /// <summary>Değişiklik yapmadan etkilenecek ürünleri hesaplar.</summary>
    internal async Task<bool> OnizleAsync()
    {
        if (!CevrimiciMi())
        {
            return false;
        }

        var form = Form;
        if (!form.Gecerli)
        {
            return false;
        }

        FiyatTopluSonucu? sonuc = null;
        // Passes true to Istek, while apply passes false. If CalistirAsync reports failure or no
        // result arrives, the old _sonuc is kept and only the display is refreshed.
        if (!await CalistirAsync(async () => sonuc = await Islemler.FiyatTopluOnizleAsync(form.Istek(_liste.Uid, true)), null)
            || sonuc is null)
        {
            SonucuGoster();
            return false;
        }

        _sonuc = sonuc;
        // The signature is stored with the result so later edits can be detected against it.
        _onizlemeImzasi = Imza(form);
        SonucuGoster();
        Band.Show(sonuc.Atlanan > 0
            ? Loc.Format("FiyatToplu.EtkilenecekAtlanacak",
                sonuc.Etkilenen.ToString(CultureInfo.InvariantCulture),
                sonuc.Atlanan.ToString(CultureInfo.InvariantCulture))
            : Loc.Format("FiyatToplu.Etkilenecek", sonuc.Etkilenen.ToString(CultureInfo.InvariantCulture)));
        return true;
    }

    /// <summary>Önizlenmiş isteği kuyruğa alır ve işin bitmesini bekler.</summary>
    internal async Task<bool> UygulaDeneAsync()
    {
        if (!CevrimiciMi())
        {
            return false;
        }

        var form = Form;
        // A form edited after its preview, or a preview with no affected products, is rejected
        // with a warning instead of being queued.
        if (!form.Gecerli || _sonuc is not { Onizleme: true, Etkilenen: > 0 } || _onizlemeImzasi != Imza(form))
        {
            Band.Show(Loc.Get("FiyatToplu.OnceOnizle"), MessageSeverity.Warning);
            return false;
        }

        // Busy is set before queueing so that SonucuGoster disables both buttons while the job
        // runs; the finally block clears it even on failure.
        Mesgul.IsBusy = true;
        SonucuGoster();
        try
        {
            var id = await Islemler.FiyatTopluKuyruklaAsync(form.Istek(_liste.Uid, false));
            var son = await Islemler.IsBekleAsync(id, IsAraligi);
            // A Durum of 3 is shown as a failure with the job's error text, or with a generic
            // message when that text is empty.
            if (son.Durum == 3)
            {
                Band.Show(Loc.Format("FiyatToplu.Basarisiz",
                    son.Hata.Length > 0 ? son.Hata : Loc.Get("FiyatToplu.BilinmeyenHata")), MessageSeverity.Error);
                return false;
            }

            Sonuc = Loc.Format("FiyatToplu.Guncellendi", son.Etkilenen().ToString(CultureInfo.InvariantCulture));
            return true;
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            // Any exception other than OutOfMemoryException is logged and shown in the band
            // instead of being thrown on, and the method returns false.
            HataKaydi.Yakala(ex);
            Band.Show(Loc.Format("FiyatToplu.Basarisiz", ex.Message), MessageSeverity.Error);
            return false;
        }
        finally
        {
            Mesgul.IsBusy = false;
            SonucuGoster();
        }
    }

    private async Task KabulAsync()
    {
        // The order of the checks matters: a finished or busy dialog never starts another apply.
        if (_bitti || Mesgul.IsBusy || !await UygulaDeneAsync())
        {
            return;
        }

        _bitti = true;
        Accept();
    }

    /// <summary>
    /// Joins the form fields with '|' in a fixed order, trims the text fields and lists the
    /// selected product ids comma-separated, so ids 3 and 8 end the signature as 3,8.
    /// </summary>
    private static string Imza(FiyatTopluFormu f) => string.Join('|',
        f.Kapsam, f.KategoriId.ToString(CultureInfo.InvariantCulture), f.Islem, f.Formul.Trim(), f.Tutar,
        f.Deger.Trim(), f.Yuvarlama.ToString(CultureInfo.InvariantCulture),
        string.Join(',', f.SeciliUrunler));

    /// <summary>
    /// Builds small, wrapped, dimmed helper text from a localization key.
    /// </summary>
    private static TextBlock Not(string anahtar) => new()
    {
        Text = Loc.Get(anahtar),
        FontSize = 11,
        Opacity = 0.7,
        TextWrapping = TextWrapping.Wrap,
    };

    private static DynamicResourceExtension Kaynak(string anahtar) => new(anahtar);
}
