/*
 * Lets staff edit a customer card and its address list in a two-tab dialog, then sends the card to
 * the server when Kaydet is pressed. The constructor fills the controls from a given card, or
 * from an empty one, and keeps that card so Kart() can build the result with a record copy.
 * Addresses are edited on a local list through the nested address dialog, which never changes
 * existing address records in place. Every Kaydet is first cancelled and turned into a save, and
 * the dialog closes accepted only after the save succeeds; İptal closes it without saving. For a
 * new card, a code can be taken from an active customer counter that is loaded when the dialog
 * opens.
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
using Avalonia.Media;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.DataGrid;
using BilesenSeti.DataGrid.Columns;
using NorsaVio.Uygulama;
using NorsaVio.Uygulama.ArkaOfis;
using ZalvoTro.Sozlesme.V1;
using static BilesenSeti.DataGrid.Columns.GridColumnFactory;

namespace NorsaVio.ArkaOfis;

/// <summary>Müşteri kartı — cari hesabın ticari/kimlik alanları ve adresleri. Kapanırken doğrudan kaydedilir.</summary>
public sealed class MusteriKartiDialog : ArkaOfisDialog
{
    /// <summary>
    /// The first option is the default price choice when the card has none; the class list has no
    /// default.
    /// </summary>
    private static readonly string[] FiyatSecenekleri = ["Perakende Fiyatı", "Toptan Fiyatı", "Özel Fiyat"];
    private static readonly string[] Siniflar = ["A Sınıfı", "B Sınıfı", "C Sınıfı"];

    /// <summary>
    /// Free-text fields of the card; each is filled from the card and read back in Kart().
    /// </summary>
    private readonly TextBox _kod, _unvan, _firmaAdi, _yetkiliKisi, _telefon, _cepTelefonu, _email, _webAdresi, _vergiNo,
        _vergiDairesi, _eFaturaEtiketi, _bolge, _grupAdi, _araGrupAdi, _altGrupAdi;

    private readonly ComboBox _fiyatSecenegi, _siniflandirma;
    private readonly TextBox _ilgiliPersonel;
    private readonly TbMoneyBox _riskLimiti;
    private readonly TextBox _uyariMesaji, _not;
    private readonly CheckBox _aktif;
    private readonly TbDataGrid _adresler;
    private readonly List<MusteriAdresi> _adresListesi;
    private readonly Button _kodUret;
    private readonly ComboBox _kodOneki;
    /// <summary>
    /// Filled only for a new card once the dialog opens; until then the prefix combo is empty.
    /// </summary>
    private List<SayacSecenegi> _sayaclar = [];
    /// <summary>
    /// Counter type that SayaclariYukleAsync filters on and KodUretAsync consumes.
    /// </summary>
    private const int CariSayacTuru = 1; // SayacTurleri.Cari

    /// <summary>Kaydedildiğinde sunucunun döndürdüğü kayıt.</summary>
    public Partner? Sonuc { get; private set; }

    private readonly MusteriKarti _kart;
    /// <summary>
    /// Set only after a successful save; the Accepting handler checks it to let the final accept
    /// through.
    /// </summary>
    private bool _kaydedildi;

    /// <summary>
    /// Null when no row is selected or the selected item is not an address.
    /// </summary>
    private MusteriAdresi? SeciliAdres => _adresler.SelectedItem as MusteriAdresi;

    internal TextBox UnvanKutusu => _unvan;

    public MusteriKartiDialog(Kabuk kabuk, MusteriKarti? mevcut = null) : base(kabuk, "MusteriKarti.YeniBaslik", 920, 720)
    {
        // The original card is kept so Kart() copies the fields this dialog does not show, such as
        // Uid, into the result.
        var m = _kart = mevcut ?? new MusteriKarti { Unvan = "" };
        var baslik = Loc.Get(m.Uid.Length == 0 ? "MusteriKarti.YeniBaslik" : "MusteriKarti.DuzenleBaslik");
        Title = baslik;

        // Yeni kartta kod, seçilen sayaçtan üretilebilir.
        _kod = Metin(Loc.Get("MusteriKarti.Kod"), false, m.Kod ?? "");
        // An empty Uid marks a new card, and only then are the prefix picker and generate button
        // shown.
        _kodOneki = new ComboBox { MinWidth = 90, IsVisible = m.Uid.Length == 0 };
        _kodUret = new Button { Content = Loc.Get("MusteriKarti.KodUret"), IsVisible = m.Uid.Length == 0 };
        _kodUret.Click += async (_, _) => await KodUretAsync();
        // Started without awaiting, so the dialog opens before the counter list arrives.
        Opened += (_, _) => _ = SayaclariYukleAsync();

        _unvan = Metin(Loc.Get("MusteriKarti.Unvan"), true, m.Unvan);
        _not = Metin(Loc.Get("Cari.Not"), true, m.Not, 3);
        _telefon = Metin(Loc.Get("MusteriKarti.Telefon"), false, m.Telefon);
        _email = Metin(Loc.Get("MusteriKarti.Email"), false, m.Email);
        _vergiNo = Metin(Loc.Get("MusteriKarti.VergiNo"), false, m.VergiNo);
        _vergiDairesi = Metin(Loc.Get("MusteriKarti.VergiDairesi"), false, m.VergiDairesi);

        // A copy of the card's address list, so adding or removing rows does not change the
        // passed-in card's list before saving.
        _adresListesi = [.. m.Adresler];
        _adresler = new TbDataGrid();
        AdresIzgarasiniKur();

        _fiyatSecenegi = new ComboBox();
        // Secenekleri selects the stored value if there is one, otherwise the given default.
        Secenekleri(_fiyatSecenegi, FiyatSecenekleri, m.FiyatSecenegi, FiyatSecenekleri[0]);
        _siniflandirma = new ComboBox();
        Secenekleri(_siniflandirma, Siniflar, m.Siniflandirma, "");
        _ilgiliPersonel = Metin(Loc.Get("MusteriKarti.IlgiliPersonel"), false, m.IlgiliPersonel);
        _aktif = Onay(Loc.Get("MusteriKarti.Aktif"), m.Aktif);

        _firmaAdi = Metin(Loc.Get("MusteriKarti.FirmaAdi"), false, m.FirmaAdi);
        _yetkiliKisi = Metin(Loc.Get("MusteriKarti.YetkiliKisi"), false, m.YetkiliKisi);
        _cepTelefonu = Metin(Loc.Get("MusteriKarti.CepTelefonu"), false, m.CepTelefonu);
        _eFaturaEtiketi = Metin(Loc.Get("MusteriKarti.EFaturaEtiketi"), false, m.EFaturaEtiketi);
        _webAdresi = Metin(Loc.Get("MusteriKarti.WebAdresi"), false, m.WebAdresi);
        _bolge = Metin(Loc.Get("MusteriKarti.Bolge"), false, m.Bolge);
        _grupAdi = Metin(Loc.Get("MusteriKarti.GrupAdi"), false, m.GrupAdi);
        _araGrupAdi = Metin(Loc.Get("MusteriKarti.AraGrupAdi"), false, m.AraGrupAdi);
        _altGrupAdi = Metin(Loc.Get("MusteriKarti.AltGrupAdi"), false, m.AltGrupAdi);
        // The limit is stored as invariant-culture text; empty or unparsable text leaves the box
        // blank.
        _riskLimiti = new TbMoneyBox { PlaceholderText = Loc.Get("MusteriKarti.RiskLimiti"), Value = decimal.TryParse(m.RiskLimiti, NumberStyles.Number, CultureInfo.InvariantCulture, out var rl) ? rl : null };
        _uyariMesaji = Metin(Loc.Get("MusteriKarti.UyariMesaji"), false, m.UyariMesaji);

        var kimlikAlanlari = new WrapPanel { Margin = new Thickness(0, 8), ItemWidth = 210 };
        // Controls are laid out in this order in a wrap panel with 210-wide cells, so the list
        // order is the visual order.
        foreach (Control alan in new Control[] { _kod, _kodOneki, _kodUret, _unvan, _bolge, _firmaAdi, _yetkiliKisi, _telefon, _cepTelefonu, _email, _grupAdi, _araGrupAdi, _altGrupAdi, _webAdresi, _fiyatSecenegi, _siniflandirma, _ilgiliPersonel, _riskLimiti, _uyariMesaji, _aktif })
            kimlikAlanlari.Children.Add(alan);

        var adresAraclari = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 6, Margin = new Thickness(0, 8, 0, 4) };
        adresAraclari.Children.Add(AracDugmesi(Loc.Get("Common.Add"), () => AdresFormuAsync(null)));
        adresAraclari.Children.Add(AracDugmesi(Loc.Get("Common.Edit"), () => AdresFormuAsync(SeciliAdres)));
        adresAraclari.Children.Add(AracDugmesi(Loc.Get("Common.Delete"), AdresSilAsync));
        adresAraclari.Children.Add(AracDugmesi(Loc.Get("Common.MakeDefault"), VarsayilanYapAsync));

        var temelIcerik = new StackPanel();
        temelIcerik.Children.Add(kimlikAlanlari);
        temelIcerik.Children.Add(Baslik("MusteriKarti.Adresler"));
        temelIcerik.Children.Add(adresAraclari);
        temelIcerik.Children.Add(_adresler);

        var gelismisIcerik = new StackPanel();
        gelismisIcerik.Children.Add(Baslik("MusteriKarti.VergiBolumu"));
        gelismisIcerik.Children.Add(Ikili(_vergiNo, _vergiDairesi));
        gelismisIcerik.Children.Add(_eFaturaEtiketi);
        gelismisIcerik.Children.Add(Baslik("MusteriKarti.NotBolumu"));
        gelismisIcerik.Children.Add(_not);

        var sekmeler = new TabControl { Margin = new Thickness(0, 8) };
        sekmeler.Items.Add(new TabItem { Header = Loc.Get("MusteriKarti.TemelBolumu"), Content = temelIcerik });
        sekmeler.Items.Add(new TabItem { Header = Loc.Get("MusteriKarti.GelismisBolumu"), Content = gelismisIcerik });
        Govde.Content = sekmeler;

        // Kaydet becomes a save. Before a successful save the accept is cancelled and KaydetAsync
        // runs. If the save fails or the app is offline, the dialog stays open and the next Kaydet
        // tries again; İptal closes it without saving.
        Buttons = DialogButtons.OKCancel;
        OKText = Loc.Get("Common.Save");
        Accepting += (_, e) =>
        {
            if (_kaydedildi) return;
            e.Cancel = true;
            _ = KaydetAsync();
        };
        Opened += (_, _) => _unvan.Focus();
    }

    /// <summary>Yeni kartta cari kod sayaçlarını yükler.</summary>
    private async Task SayaclariYukleAsync()
    {
        // Existing cards keep their code, so counters are loaded only for new cards and only when
        // Islemler is set.
        if (Islemler is null || _kart.Uid.Length > 0) return;
        try
        {
            var tum = await Islemler.SayacListeleAsync();
            // Only active counters of the customer type are kept. A counter without a prefix, or
            // with an empty one, is labelled with the localized no-prefix text, so two such
            // counters show the same label.
            _sayaclar = [.. tum.Where(c => c.CounterType == CariSayacTuru && c.Active).Select(c => new SayacSecenegi(c.Uid, c.HasPrefix && c.Prefix.Length > 0 ? c.Prefix : Loc.Get("UrunKarti.Oneksiz")))];
            _kodOneki.ItemsSource = _sayaclar;
            // With no matching counters the selection stays null and KodUretAsync later sends an
            // empty uid.
            _kodOneki.SelectedItem = _sayaclar.FirstOrDefault();
        }
        catch (Exception ex) when (ex is not OutOfMemoryException) { HataKaydi.Yakala(ex, nameof(SayaclariYukleAsync)); }
    }

    /// <summary>Seçili sayaçtan yeni cari kodu üretir.</summary>
    internal async Task KodUretAsync()
    {
        if (!CevrimiciMi()) return;
        // A missing selection becomes an empty uid rather than null.
        var uid = (_kodOneki.SelectedItem as SayacSecenegi)?.Uid ?? "";
        string? kod = null;
        // The lambda stores the consumed code in kod. If CalistirAsync reports failure, the code
        // box is left unchanged.
        if (!await CalistirAsync(async () => kod = await Islemler.SayacTuketAsync(uid, CariSayacTuru))) return;
        _kod.Text = kod;
        Band.Show(Loc.Format("MusteriKarti.KodUretildi", kod ?? ""), BilesenSeti.Controls.MessageSeverity.Success);
    }

    /// <summary>Adres ızgarasının sütunlarını kurar.</summary>
    private void AdresIzgarasiniKur()
    {
        // Three columns: a star for the default address, the type (Tur 1 shows as shipping, any
        // other value as invoice), and the address summary.
        _adresler.Columns =
        [
            BilesenSeti.DataGrid.Columns.GridColumnFactory.For<NorsaVio.Uygulama.ArkaOfis.MusteriAdresi>("varsayilan", "★", a => a.Varsayilan ? "★" : "", BilesenSeti.DataGrid.Columns.ColumnKind.Text, 40),
            BilesenSeti.DataGrid.Columns.GridColumnFactory.For<NorsaVio.Uygulama.ArkaOfis.MusteriAdresi>("tur", Loc.Get("MusteriKarti.AdresTuru"), a => Loc.Get(a.Tur == 1 ? "MusteriKarti.Sevk" : "MusteriKarti.Fatura"), BilesenSeti.DataGrid.Columns.ColumnKind.Text, 80),
            BilesenSeti.DataGrid.Columns.GridColumnFactory.For<NorsaVio.Uygulama.ArkaOfis.MusteriAdresi>("ozet", Loc.Get("MusteriKarti.AdresOzeti"), a => a.Ozet, BilesenSeti.DataGrid.Columns.ColumnKind.Text, 420)
        ];
        // Activating a row opens it for editing; the task is not awaited.
        _adresler.RowActivated += (_, r) => _ = AdresFormuAsync(r as NorsaVio.Uygulama.ArkaOfis.MusteriAdresi);
        AdresleriGoster();
    }

    /// <summary>
    /// Rebinds the grid to a fresh copy of the list so changes show up, then restores the selection
    /// by reference. If the selected record was replaced by a new instance, it is no longer in the
    /// list and the selection is cleared.
    /// </summary>
    private void AdresleriGoster()
    {
        var secili = SeciliAdres;
        _adresler.ItemsSource = _adresListesi.ToList();
        if (secili is not null) _adresler.SelectedItem = _adresListesi.FirstOrDefault(a => ReferenceEquals(a, secili));
    }

    private async Task AdresFormuAsync(MusteriAdresi? mevcut)
    {
        var diyalog = new MusteriAdresiDialog(Kabuk, mevcut);
        // Nothing changes if the address dialog is dismissed without confirming.
        if (!await diyalog.ShowDialogAsync(this)) return;
        var adres = diyalog.Adres();
        // An edit replaces the old record at its position, so row order is kept.
        if (mevcut is null) _adresListesi.Add(adres); else _adresListesi[_adresListesi.IndexOf(mevcut)] = adres;
        // Only a new default triggers clearing; saving a non-default address leaves other defaults
        // alone.
        VarsayilanTekle(adres.Varsayilan ? adres : null);
        AdresleriGoster();
    }

    private Task AdresSilAsync()
    {
        var secili = SeciliAdres;
        // With no selection this only refreshes the grid. Deleting the default leaves that type
        // without a default.
        if (secili is not null) _adresListesi.Remove(secili);
        AdresleriGoster();
        return Task.CompletedTask;
    }

    private Task VarsayilanYapAsync()
    {
        var secili = SeciliAdres;
        if (secili is null) return Task.CompletedTask;
        // A new instance is needed so VarsayilanTekle can tell the winner from the others by
        // reference.
        var varsayilan = secili with { Varsayilan = true };
        // The winner goes into the list before clearing, so the loop sees it and skips it.
        _adresListesi[_adresListesi.IndexOf(secili)] = varsayilan;
        VarsayilanTekle(varsayilan);
        AdresleriGoster();
        // Re-selects the new instance, because AdresleriGoster could not find the replaced one.
        _adresler.SelectedItem = varsayilan;
        return Task.CompletedTask;
    }

    /// <summary>Aynı adres türü için en fazla bir varsayılan kalır; kazanan dışındakilerin işareti kaldırılır.</summary>
    private void VarsayilanTekle(MusteriAdresi? kazanan)
    {
        // Example: invoice A is default and invoice B is chosen. Slot B holds B' with Varsayilan
        // true, the loop replaces A with a copy whose flag is false, and a default shipping
        // address stays untouched.
        if (kazanan is null) return;
        for (var i = 0; i < _adresListesi.Count; i++)
        {
            var a = _adresListesi[i];
            if (a.Tur == kazanan.Tur && a.Varsayilan && !ReferenceEquals(a, kazanan))
                _adresListesi[i] = a with { Varsayilan = false };
        }
    }

    /// <summary>
    /// İpucu yazılı metin kutusu; <paramref name="uzun"/> uzun metni satıra sarar, birden çok satır
    /// istenirse satır sonu da kabul edilir.
    /// </summary>
    private static TextBox Metin(string ipucu, bool uzun, string? deger, int satir = 1) => new()
    {
        Text = deger ?? "", PlaceholderText = ipucu, UseFloatingPlaceholder = true,
        AcceptsReturn = satir > 1, TextWrapping = uzun || satir > 1 ? TextWrapping.Wrap : TextWrapping.NoWrap,
        MinHeight = satir > 1 ? satir * 24 : 0, Margin = new Thickness(0, 0, 8, 8),
    };

    private static CheckBox Onay(string metin, bool deger) => new() { Content = metin, IsChecked = deger };

    private static Button AracDugmesi(string metin, Func<Task> tik)
    {
        var dugme = new Button { Content = metin };
        dugme.Click += async (_, _) => await tik();
        return dugme;
    }

    /// <summary>Kalın bölüm başlığı.</summary>
    private static Control Baslik(string anahtar) => new TextBlock { Text = Loc.Get(anahtar), FontWeight = FontWeight.Bold, Margin = new Thickness(0, 8, 0, 2) };

    /// <summary>İki denetimi yan yana dizen iki sütunlu (*/12/*) ızgara.</summary>
    private static Control Ikili(Control sol, Control sag)
    {
        // The left control stays in column 0 by default, and the 12-wide middle column is the gap.
        var satir = new Grid { ColumnDefinitions = new ColumnDefinitions("*,12,*") };
        Grid.SetColumn(sag, 2);
        satir.Children.Add(sol);
        satir.Children.Add(sag);
        return satir;
    }

    private static void Secenekleri(ComboBox kutu, IReadOnlyList<string> secenekler, string deger, string onDeger)
    {
        // Serbest alan da (seçenekler dışındaysa) listede gösterilir — mevcut değer kaybolmasın.
        var liste = secenekler.ToList();
        // Example: a stored value "VIP" not in the class list is appended, so it stays selectable.
        // The check is case-sensitive, so "a Sınıfı" would also be appended.
        if (deger.Length > 0 && !liste.Contains(deger, StringComparer.Ordinal)) liste.Add(deger);
        kutu.ItemsSource = liste;
        // An empty stored value with an empty default leaves nothing selected, which Kart() reads
        // back as an empty string.
        kutu.SelectedItem = deger.Length > 0 ? deger : (onDeger.Length > 0 ? onDeger : null);
    }

    public MusteriKarti Kart()
    {
        // A record copy of the original card, with each text field read back and null turned into
        // an empty string.
        var kart = _kart with
        {
            Kod = _kod.Text ?? "", Unvan = _unvan.Text ?? "", Telefon = _telefon.Text ?? "", Email = _email.Text ?? "",
            VergiNo = _vergiNo.Text ?? "", VergiDairesi = _vergiDairesi.Text ?? "", Not = _not.Text ?? "",
            FirmaAdi = _firmaAdi.Text ?? "", YetkiliKisi = _yetkiliKisi.Text ?? "", CepTelefonu = _cepTelefonu.Text ?? "",
            EFaturaEtiketi = _eFaturaEtiketi.Text ?? "", Bolge = _bolge.Text ?? "", GrupAdi = _grupAdi.Text ?? "",
            AraGrupAdi = _araGrupAdi.Text ?? "", AltGrupAdi = _altGrupAdi.Text ?? "", UyariMesaji = _uyariMesaji.Text ?? "",
            WebAdresi = _webAdresi.Text ?? "",
            FiyatSecenegi = _fiyatSecenegi.SelectedItem as string ?? "", Siniflandirma = _siniflandirma.SelectedItem as string ?? "",
            IlgiliPersonel = _ilgiliPersonel.Text ?? "",
        };
        var limit = _riskLimiti.Value ?? 0;
        // Zero, negative or empty limits are stored as empty text; 1500.5 becomes "1500.5".
        // The card takes the dialog's working address list, including default flags already made
        // unique per type.
        return kart with { RiskLimiti = limit > 0 ? limit.ToString(CultureInfo.InvariantCulture) : "",
            Aktif = _aktif.IsChecked.GetValueOrDefault(), Adresler = _adresListesi };
    }

    private async Task KaydetAsync()
    {
        // Guards against a second save while an earlier one has already succeeded.
        if (_kaydedildi || !CevrimiciMi()) return;
        // Sonuc is set only when the write succeeds; on failure the method returns with
        // _kaydedildi still false.
        if (!await TekYazimAsync(async () => Sonuc = await Islemler.MusteriKaydetAsync(Kart()))) return;
        _kaydedildi = true;
        // Called only after _kaydedildi is set, so the Accepting handler lets this accept through.
        base.Accept();
    }

    /// <summary>
    /// ToString returns the prefix so the combo box shows it as the item text.
    /// </summary>
    public sealed record SayacSecenegi(string Uid, string Onek)
    {
        public override string ToString() => Onek;
    }
}

/// <summary>Müşteri adresi ekleme/düzenleme — il/ilçe serbest metin.</summary>
public sealed class MusteriAdresiDialog : ArkaOfisDialog
{
    private readonly ComboBox _tur;
    private readonly TextBox _baslik, _unvan, _adres, _ilce, _sehir, _ulke, _postaKodu, _not;
    private readonly CheckBox _varsayilan;
    /// <summary>
    /// Kept so Adres() can copy the record and carry over the fields this form does not show.
    /// </summary>
    private readonly MusteriAdresi? _mevcut;
    private readonly TbFormField _unvanAlani;

    public MusteriAdresiDialog(Kabuk kabuk, MusteriAdresi? mevcut = null) : base(kabuk, "MusteriKarti.AdresEklemeBaslik", 480, 680)
    {
        _mevcut = mevcut;
        Title = Loc.Get(mevcut is null ? "MusteriKarti.AdresEklemeBaslik" : "MusteriKarti.AdresDuzenleBaslik");

        // Index 0 is invoice and 1 is shipping, matching Tur; a new address starts as invoice.
        _tur = new ComboBox { ItemsSource = new[] { Loc.Get("MusteriKarti.Fatura"), Loc.Get("MusteriKarti.Sevk") }, SelectedIndex = mevcut?.Tur == 1 ? 1 : 0, PlaceholderText = Loc.Get("MusteriKarti.AdresTuru") };
        _tur.SelectionChanged += delegate { UnvaniGoster(); };
        _baslik = new TextBox { Text = mevcut?.Baslik ?? "", Watermark = Loc.Get("MusteriKarti.AdresBaslik"), MinWidth = 340 };
        ToolTip.SetTip(_baslik, Baglam("MusteriKarti.AdresBaslik.Tip"));
        _unvan = new TextBox { Text = mevcut?.Unvan ?? "", Watermark = Loc.Get("MusteriKarti.AdresUnvan"), MinWidth = 340 };
        ToolTip.SetTip(_unvan, Baglam("MusteriKarti.AdresUnvan.Tip"));
        // The title box is wrapped in a form field so the whole captioned field can be hidden for
        // invoice addresses.
        _unvanAlani = new TbFormField { Content = _unvan };
        _unvanAlani.Label = Loc.Get("MusteriKarti.AdresUnvan");
        _adres = new TextBox { Text = mevcut?.Adres ?? "", Watermark = Loc.Get("MusteriKarti.AcikAdres"), AcceptsReturn = true, TextWrapping = TextWrapping.Wrap, MinWidth = 340, MinHeight = 64 };
        _ilce = new TextBox { Text = mevcut?.Ilce ?? "", Watermark = Loc.Get("MusteriKarti.Ilce") };
        _ulke = new TextBox { Text = mevcut?.Ulke ?? "", Watermark = Loc.Get("MusteriKarti.Ulke") };
        _sehir = new TextBox { Text = mevcut?.Sehir ?? "", Watermark = Loc.Get("MusteriKarti.Sehir") };
        _postaKodu = new TextBox { Text = mevcut?.PostaKodu ?? "", Watermark = Loc.Get("MusteriKarti.PostaKodu") };
        _not = new TextBox { Text = mevcut?.Not ?? "", Watermark = Loc.Get("MusteriKarti.AdresNot"), AcceptsReturn = true, TextWrapping = TextWrapping.Wrap, MinWidth = 340 };
        _varsayilan = new CheckBox { Content = Loc.Get("MusteriKarti.VarsayilanAdres"), IsChecked = mevcut?.Varsayilan ?? false };

        Govde.Content = Sutun([_tur, _unvanAlani, _baslik, _varsayilan, _adres, _ilce, _sehir, _ulke, _postaKodu, _not]);
        Buttons = DialogButtons.OKCancel;
        UnvaniGoster();
        // Tamam is blocked while the address text is empty or only whitespace, and a warning is
        // shown instead; İptal still closes.
        Accepting += (_, e) => { if ((_adres.Text ?? "").Trim().Length == 0) { e.Cancel = true; Band.Show(Loc.Get("MusteriKarti.AdresBos"), BilesenSeti.Controls.MessageSeverity.Warning); } };
        Opened += delegate { _baslik.Focus(); };
    }

    /// <summary>Alanın ne için olduğunu anlatan ipucu metni.</summary>
    private static string Baglam(string anahtar) => Loc.Get(anahtar);

    /// <summary>
    /// The title field is shown only for shipping addresses.
    /// </summary>
    private void UnvaniGoster() => _unvanAlani.IsVisible = _tur.SelectedIndex == 1;

    public MusteriAdresi Adres()
    {
        // Any index other than 1, including no selection, maps to invoice (0).
        var tur = _tur.SelectedIndex == 1 ? 1 : 0;
        // Editing copies the existing record, so the caller's instance is never changed and the
        // grid's reference checks still work.
        // For an invoice address the title is cleared, even if text was typed while shipping was
        // selected.
        return (_mevcut ?? new MusteriAdresi()) with { Tur = tur,
            Baslik = _baslik.Text ?? "", Unvan = tur == 1 ? (_unvan.Text ?? "") : "", Adres = _adres.Text ?? "",
            Ilce = _ilce.Text ?? "", Sehir = _sehir.Text ?? "", Ulke = _ulke.Text ?? "", PostaKodu = _postaKodu.Text ?? "", Not = _not.Text ?? "",
            Varsayilan = _varsayilan.IsChecked.GetValueOrDefault() };
    }
}
