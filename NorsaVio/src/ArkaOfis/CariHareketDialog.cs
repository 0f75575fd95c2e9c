/*
 * Posts a single customer account transaction of a fixed document type for one customer. Girdi
 * collects the selected account, amount, trimmed description and date. KaydetAsync commits the
 * typed amount, sends the entry through the base class's single-write guard, stores the returned
 * document number, marks the dialog as saved and accepts it. Until that succeeds, Kapaniyor cancels
 * its event and starts a save instead.
 */
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using NorsaVio.AnaEkran;
using NorsaVio.Bilesenler;
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Senkron;
using System.ComponentModel;
using System.Globalization;

namespace NorsaVio.ArkaOfis;

/// <summary>
/// Cari hesap hareketi girme penceresi: tutar, hesap, tarih ve açıklama alınıp
/// sunucuya kaydedilir; dönen belge numarası <see cref="BelgeNo"/>'da tutulur.
/// </summary>
public sealed class CariHareketDialog : ArkaOfisDialog
{
    private readonly MusteriOzeti _musteri;
    private readonly int _tur;
    private readonly ComboBox _hesap;
    private readonly TbMoneyBox _tutar;
    private readonly TarihKutusu _tarih;
    private readonly TextBox _aciklama;
    private readonly Button _kaydet;
    /// <summary>
    /// Becomes true only after a successful server write. It stops repeat saves and lets Kapaniyor
    /// pass.
    /// </summary>
    private bool _kaydedildi;

    public CariHareketDialog(Kabuk kabuk, MusteriOzeti musteri, int tur)
        : base(kabuk, "CariHareket.Tur." + tur.ToString(CultureInfo.InvariantCulture), 560, 440)
    {
        _musteri = musteri;
        _tur = tur;
        Title = TurAdi(tur) + " · " + musteri.Ad;
        // Nakit evraklar kasaya, kart ve havale evrakları bankaya yazılır; borç/alacak dekontu hesapsızdır.
        int? hesapTipi = CariHareketTuru.HesapTipi(tur) is var t and not 0 ? t : null;
        var hesaplar = hesapTipi is { } tip
            ? (kabuk?.Katalog.Hesaplar() ?? []).Where(h => h.Aktif && h.Tip == tip).ToList()
            : [];
        _hesap = new ComboBox
        {
            ItemsSource = hesaplar,
            DisplayMemberBinding = new Avalonia.Data.Binding(nameof(HesapOzeti.Ad)),
            SelectedIndex = hesaplar.Count > 0 ? 0 : -1,
            IsEnabled = hesapTipi is not null,
            HorizontalAlignment = Avalonia.Layout.HorizontalAlignment.Stretch,
        };
        _tutar = new TbMoneyBox();
        _tarih = new TarihKutusu { Tarih = DateOnly.FromDateTime(DateTime.Today) };
        _aciklama = new TextBox();
        _kaydet = FormDugmesi(Loc.Get("Common.Save"), "ContentSaveOutline", onay: true);
        var iptal = FormDugmesi(Loc.Get("Common.Cancel"), "Close");
        _kaydet.Click += Kaydet;
        iptal.Click += Iptal;

        Govde.Content = Sutun(
            Alan("MusteriKarti.Unvan", new TextBlock { Text = musteri.Ad }),
            Alan("Rapor.Hesap", _hesap, hesapTipi is not null),
            Alan("StokFis.Tarih", _tarih),
            Alan("StokFis.Sutun.Tutar", _tutar, true),
            Alan("Hesaplar.Sutun.Aciklama", _aciklama));
        Buttons = DialogButtons.None;
        FooterContent = Satir(iptal, _kaydet);
        _tutar.KeyDown += Tusla;
        KeyDown += EscIleKapat;
        Accepting += Kapaniyor;
        Opened += Acildi;
    }

    public string? BelgeNo { get; private set; }

    public int EvrakTuru => _tur;

    internal TbMoneyBox TutarKutusu => _tutar;

    internal ComboBox HesapKutusu => _hesap;

    /// <summary>Evrak türünün yerelleştirilmiş adı.</summary>
    public static string TurAdi(int tur) => Loc.Get("CariHareket.Tur." + tur.ToString(CultureInfo.InvariantCulture));

    /// <summary>Evrak türüne göre simge adı.</summary>
    public static string Simge(int tur) => tur switch
    {
        1047 or 1049 => "WalletOutline",
        1048 or 1050 => "CreditCardOutline",
        1052 => "ArrowBottomLeft",
        1051 => "ArrowTopRight",
        _ => "ReceiptTextOutline",
    };

    /// <summary>
    /// Missing values fall back rather than fail: no selected account gives 0, an empty amount
    /// gives 0, and a null description gives "". For example, " nakit " becomes "nakit".
    /// </summary>
    public CariHareketGirdisi Girdi() => new(
        _musteri.Id,
        _tur,
        (_hesap.SelectedItem as HesapOzeti)?.Id ?? 0,
        _tutar.Value ?? 0,
        (_aciklama.Text ?? "").Trim(),
        _tarih.Tarih);

    private async Task KaydetAsync()
    {
        // An already-saved dialog returns silently, and an offline one returns after CevrimiciMi
        // shows its warning.
        if (_kaydedildi || !CevrimiciMi()) return;
        // Commits the amount being typed, so that Girdi reads the edited amount through Value.
        _tutar.Commit();
        // On a rejected or failed write the dialog stays open with the error in the band, and
        // _kaydedildi stays false.
        if (!await TekYazimAsync(async () =>
        {
            var belge = await Islemler.CariHareketKaydetAsync(Girdi());
            BelgeNo = belge;
        })) return;
        // Set before Accept, so from here on Kapaniyor no longer cancels.
        _kaydedildi = true;
        Accept();
    }

    private static Button FormDugmesi(string metin, string simge, bool onay = false)
    {
        var dugme = KasaKaynak.EylemDugmesi(metin, simge, onay);
        dugme.Height = 44;
        dugme.MinWidth = 120;
        return dugme;
    }

    private void Tusla(object? sender, KeyEventArgs e)
    {
        // Only a plain Enter counts; Enter with any modifier is left to other handlers.
        if (e.Key != Key.Enter || e.KeyModifiers != KeyModifiers.None) return;
        e.Handled = true;
        // Yazılmakta olan tutar kabul etmeden önce işlenir.
        _tutar.Commit();
        TryAccept();
    }

    /// <summary>
    /// Closes without saving.
    /// </summary>
    private void Iptal(object? sender, RoutedEventArgs e) => Dismiss();

    private void Kaydet(object? sender, RoutedEventArgs e) => TryAccept();

    private void EscIleKapat(object? sender, KeyEventArgs e)
    {
        // Değiştiricisiz Esc pencereyi kapatır.
        if (e.Key != Key.Escape || e.KeyModifiers != KeyModifiers.None) return;
        e.Handled = true;
        Dismiss();
    }

    private void Kapaniyor(object? sender, CancelEventArgs e)
    {
        // Kaydedilmemişse kapatma durdurulur ve kaydetme denenir.
        if (_kaydedildi) return;
        e.Cancel = true;
        // Not awaited; KaydetAsync reports its own outcome through the band via CalistirAsync.
        _ = KaydetAsync();
    }

    /// <summary>
    /// Puts the cursor in the amount box first.
    /// </summary>
    private void Acildi(object? sender, EventArgs e) => _tutar.Focus(NavigationMethod.Unspecified);
}
