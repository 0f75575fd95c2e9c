/*
 * Collects one account movement from the form and saves it once through the back-office
 * operations. Girdi turns the amount, description, date, account and, for a transfer, the chosen
 * target into one of two input records. KaydetAsync commits the typed amount, builds that record
 * and sends it to the matching save call inside TekYazimAsync, keeping the returned number in
 * BelgeNo. _kaydedildi is set only after success, so later calls return at once.
 */
using BilesenSeti.Controls;
using NorsaVio.AnaEkran;
using NorsaVio.Bilesenler;
using NorsaVio.Uygulama;
using NorsaVio.Uygulama.Senkron;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using NorsaVio.Uygulama.ArkaOfis;
using System.Threading.Tasks;
using BilesenSeti.Controls.Localization;

namespace NorsaVio.ArkaOfis;

/// <summary>
/// Bir hesabın (kasa / banka) para girişi, para çıkışı ya da başka bir hesaba
/// virman dekontunu toplayan pencere.
/// </summary>
public sealed class HesapHareketDialog : ArkaOfisDialog
{
    /// <summary>Kayıt sonucunda dönen dekont numarası</summary>
    public string? BelgeNo { get; private set; }

    private readonly HesaplarDialog.HesapSatiri _hesap;
    private readonly HesapHareketi _tur;
    private readonly ComboBox _hedef;
    private readonly TbMoneyBox _tutar;
    private readonly TarihKutusu _tarih;
    private readonly TextBox _aciklama;

    // Kayıt tamamlandı mı; kapanırken ikinci kez yazılmasını engeller.
    private bool _kaydedildi;

    public HesapHareketDialog(Kabuk kabuk, HesaplarDialog.HesapSatiri hesap, HesapHareketi tur)
        : base(kabuk, "HesapHareket.Tur." + tur, 520, 420)
    {
        _hesap = hesap;
        _tur = tur;
        Title = TurAdi(tur) + " · " + hesap.Ad;
        _tutar = new TbMoneyBox();
        _tarih = new TarihKutusu { Tarih = DateOnly.FromDateTime(DateTime.Today) };
        _aciklama = new TextBox();
        // Virmanın hedefi, öteki etkin kasa ve banka hesaplarıdır (kasadan bankaya da geçilir).
        _hedef = new ComboBox
        {
            HorizontalAlignment = Avalonia.Layout.HorizontalAlignment.Stretch,
            ItemsSource = (kabuk?.Katalog.Hesaplar() ?? [])
                .Where(h => h.Aktif && h.Uid != hesap.Uid)
                .Select(h => new HedefSecenegi(h, h.Kod.Length > 0 ? h.Kod + " · " + h.Ad : h.Ad))
                .ToList(),
            DisplayMemberBinding = new Avalonia.Data.Binding(nameof(HedefSecenegi.Etiket)),
        };
        var alanlar = Sutun(
            Alan("Hesaplar.Sutun.Ad", new TextBlock { Text = hesap.Ad }),
            Alan("StokFis.Tarih", _tarih),
            Alan("StokFis.Sutun.Tutar", _tutar, true),
            Alan("Hesaplar.Sutun.Aciklama", _aciklama));
        if (tur == HesapHareketi.Virman)
            alanlar.Children.Insert(1, Alan("Rapor.Hesap", _hedef, true));
        Govde.Content = alanlar;
        Buttons = DialogButtons.OKCancel;
        OKText = Loc.Get("Common.Save");
        // Kayıt bitene kadar pencere kapanmaz; başarılı kayıt Accept ile kapatır.
        Accepting += (_, e) =>
        {
            if (_kaydedildi) return;
            e.Cancel = true;
            _ = KaydetAsync();
        };
    }

    internal TbMoneyBox TutarKutusu => _tutar;

    internal ComboBox HedefKutusu => _hedef;


    /// <summary>Dekontun türünün ekrandaki adı: para girişi, para çıkışı ya da virman</summary>
    public static string TurAdi(HesapHareketi tur) => Loc.Get("HesapHareket.Tur." + tur);

    /// <summary>Dekontun türünü anlatan simge adı</summary>
    public static string Simge(HesapHareketi tur) => tur switch
    {
        HesapHareketi.Giris => "Download",
        HesapHareketi.Cikis => "Upload",
        _ => "SwapHorizontal",
    };

    /// <summary>
    /// Formda toplanan bilgiler: hesap dekontu ya da virman
    /// (virman, iki hesap arası geçiş).
    /// </summary>
    public object Girdi()
    {
        // An empty amount box gives zero rather than null, and a missing description becomes an
        // empty string after trimming.
        var tutar = _tutar.Value ?? 0m;
        var aciklama = (_aciklama.Text ?? "").Trim();

        if (_tur == HesapHareketi.Virman)
        {
            // With no target selected, or an item that is not a HedefSecenegi, the target uid is
            // an empty string.
            var hedef = (_hedef.SelectedItem as HedefSecenegi)?.Hesap.Uid ?? "";
            return new VirmanGirdisi(_hesap.Uid, hedef, tutar, aciklama, _tarih.Tarih,
                                     _hesap.ParaKodu);
        }

        // Every type other than Virman ends here, and only Giris passes true, so Cikis is recorded
        // with false.
        return new HesapDekontuGirdisi(_hesap.Uid, _tur == HesapHareketi.Giris, tutar, aciklama,
                                       _tarih.Tarih, _hesap.ParaKodu);
    }

    private async Task KaydetAsync()
    {
        // Nothing is written once a save has succeeded or while the session is offline.
        if (_kaydedildi || !CevrimiciMi())
            return;

        // Kutuda yazılı ama henüz işlenmemiş tutar, girdi toplanmadan önce değere işlenir.
        _tutar.Commit();

        var girdi = Girdi();
        var oldu = await TekYazimAsync(async () =>
        {
            switch (girdi)
            {
                case VirmanGirdisi v:
                    BelgeNo = await Islemler.VirmanKaydetAsync(v);
                    break;
                case HesapDekontuGirdisi d:
                    BelgeNo = await Islemler.HesapDekontuKaydetAsync(d);
                    break;
            }
        });
        // On a false result the dialog stays open with _kaydedildi unset, so saving can be tried
        // again.
        if (!oldu)
            return;

        _kaydedildi = true;
        Accept();
    }

    private static Button FormDugmesi(string metin, string simge, bool onay = false)
    {
        // The fixed height and minimum width give every form button the same size.
        var dugme = KasaKaynak.EylemDugmesi(metin, simge, onay);
        dugme.Height = 44;
        dugme.MinWidth = 120;
        return dugme;
    }

    /// <summary>
    /// Virmanın hedef hesap listesindeki bir satır: hesap ve ekranda görünen etiketi.
    /// </summary>
    private sealed record HedefSecenegi(HesapOzeti Hesap, string Etiket);
}
