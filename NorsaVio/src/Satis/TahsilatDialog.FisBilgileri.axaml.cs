/*
 * Builds the dialog's receipt-details section in code: seven labelled fields in a two-column grid,
 * with the staff picker shown only when ModAynasi reports the staff-service mode on. Setting
 * FisBilgileriAcik shows or hides the section body, flips the chevron and refreshes the fill
 * badge, and opening it starts a staff-list load that runs once. Edits to the name, the note or
 * the staff selection also refresh the badge. Callers read the entered buyer through Alici and the
 * chosen staff id through PersonelId, and OnClosing refuses to close while Mesgul is busy.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Theme;
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Sunucu;
using NorsaVio.Uygulama.Satis;
using ZalvoTro.Sozlesme.V1;
using Avalonia.Controls.Primitives;

namespace NorsaVio.Satis;

/// <summary>
/// Mağaza satış uygulamasının tahsilat penceresi: müşteri kartı,
/// ödeme satırları ve açılır Fiş Bilgileri bölümü (alıcı/personel).
/// </summary>
public partial class TahsilatDialog : TbDialogWindow
{
    private static readonly System.Globalization.CultureInfo Tr =
        System.Globalization.CultureInfo.GetCultureInfo("tr-TR");

    private void FisBilgileriniKur()
    {
        // FieldName reuses the localization key, so each field is identified by the same key its
        // label text comes from.
        TbFormField Alan(string anahtar, Control d) =>
            new() { Label = Loc.Get(anahtar), Content = d, FieldName = anahtar };

        _aliciAd.PlaceholderText = Loc.Get("Tahsilat.FisBilgileri.PerakendeAd");

        _personelAlani = Alan("Tahsilat.FisBilgileri.Personel", _personel);
        // Personel kutusu yalnız Personel Servisi MODU AÇIKSA görünür
        // (ModAynasi tek doğruluk kaynağı).
        var personelModAcik = ModAynasi.ModServisAcik(
            _kabuk?.Baglam.Programlar, "PersonelServisi",
            _kabuk?.Baglam.Moduller);
        // PersonelleriYukleAsync checks this same IsVisible flag, so while the picker is hidden
        // the staff list is never requested.
        _personelAlani.IsVisible = personelModAcik;
        _personel.PlaceholderText = Loc.Get("Tahsilat.FisBilgileri.PersonelYok");

        // 7 alan: ad, vergi no/TC, telefon, e-posta, adres, personel, açıklama.
        var izgara = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("*,12,*"),
            RowDefinitions = new RowDefinitions("Auto,12,Auto,12,Auto,12,Auto"),
        };
        // Rows 1, 3 and 5 and column 1 are the 12-wide gaps, so fields go only in even rows and in
        // column 0 or 2. A span of 3 covers both columns and the gap between them.
        void Yerlestir(Control d, int satir, int sutun, int yayilim)
        {
            Grid.SetRow(d, satir);
            Grid.SetColumn(d, sutun);
            Grid.SetColumnSpan(d, yayilim);
            izgara.Children.Add(d);
        }
        Yerlestir(Alan("Tahsilat.FisBilgileri.MusteriAdi", _aliciAd), 0, 0, 1);
        Yerlestir(Alan("Tahsilat.FisBilgileri.VergiNo", _aliciVergiNo), 0, 2, 1);
        Yerlestir(Alan("Tahsilat.FisBilgileri.Telefon", _aliciTelefon), 2, 0, 1);
        Yerlestir(Alan("Tahsilat.FisBilgileri.Email", _aliciEmail), 2, 2, 1);
        Yerlestir(Alan("Tahsilat.FisBilgileri.Adres", _aliciAdres), 4, 0, 3);
        Yerlestir(_personelAlani, 6, 0, 1);
        // Personel kutusu saklanırken açıklama tüm genişliği alır.
        var aciklamaAlani = Alan("Tahsilat.FisBilgileri.Aciklama", _aciklama);
        // With the staff picker shown, the note sits in column 2 beside it. Otherwise the note
        // spans columns 0 to 2, so the bottom row has no empty half.
        if (personelModAcik) Yerlestir(aciklamaAlani, 6, 2, 1);
        else Yerlestir(aciklamaAlani, 6, 0, 3);

        FisBilgileriGovde.Content = izgara;
        FisBilgileriBasligi.Click += (_, _) => FisBilgileriAcik = !FisBilgileriAcik;
        _aliciAd.TextChanged += (_, _) => DoluRozetiniYaz();
        _aciklama.TextChanged += (_, _) => DoluRozetiniYaz();
        _personel.SelectionChanged += (_, _) => DoluRozetiniYaz();
    }

    /// <summary>
    /// Fiş Bilgileri açılır bölümü; açıkken özet rozeti gizlenir,
    /// kapalıyken doluluğa göre gösterilir.
    /// </summary>
    public bool FisBilgileriAcik
    {
        get => FisBilgileriIcerik.IsVisible;
        set
        {
            // Returning on an unchanged value makes repeated sets no-ops, so setting true twice
            // does not start a second load.
            if (FisBilgileriIcerik.IsVisible == value) return;
            FisBilgileriIcerik.IsVisible = value;
            FisBilgileriOk.IconKey = value ? "ChevronUp" : "ChevronDown";
            DoluRozetiniYaz();
            // The task is discarded, so its failures must be caught inside PersonelleriYukleAsync.
            if (value) _ = PersonelleriYukleAsync();
        }
    }

    private void DoluRozetiniYaz()
    {
        // The badge shows only while the section is collapsed, and only name, note or staff count
        // as filled. A tax number, phone, email or address entered alone leaves the badge hidden.
        FisBilgileriDolu.IsVisible = !FisBilgileriIcerik.IsVisible && (
            !string.IsNullOrWhiteSpace(_aliciAd.Text) ||
            !string.IsNullOrWhiteSpace(_aciklama.Text) ||
            _personel.SelectedItem is not null);
    }

    /// <summary>
    /// Personel listesi bölüm açılınca, personel kutusu görünürse bir kez
    /// yüklenir; hata olursa bant gösterilir ve sonraki açılışta yeniden denenir.
    /// </summary>
    private async Task PersonelleriYukleAsync()
    {
        if (_personelYuklendi
            || _personelAlani is not { IsVisible: true }
            || _kabuk?.Islemler is not { } islemler) return;
        // The flag is set before the await, so closing and reopening the section during the
        // request does not start a second fetch.
        _personelYuklendi = true;
        try
        {
            IReadOnlyList<Partner> kayitlar = await islemler.PersonellerAsync();
            // When Name is null or empty the Code is shown instead, so a Name of "" with a Code of
            // "P01" is listed as P01.
            _personel.ItemsSource = kayitlar.Select(p => new PersonelSecenegi(
                p.Id, p.Name is { Length: > 0 } ad ? ad : p.Code)).ToList();
        }
        catch (Exception hata) when (hata is not OutOfMemoryException)
        {
            HataKaydi.Yakala(hata, nameof(PersonelleriYukleAsync));
            _personelYuklendi = false; // yeniden dene imkânı kalsın
            HataBandi.Show(Loc.Get("Tahsilat.FisBilgileri.PersonelHatasi"),
                MessageSeverity.Error);
        }
    }

    /// <summary>
    /// Seçilen personelin Partner id'si (seçili değilse 0).
    /// </summary>
    public long PersonelId => (_personel.SelectedItem as PersonelSecenegi)?.Id ?? 0L;

    /// <summary>
    /// Fiş alıcısı — alanların hepsi boşsa null.
    /// </summary>
    public FisAlicisi? Alici()
    {
        // Null texts become empty strings, and the second and fourth constructor arguments are
        // always empty. Whether the buyer counts as empty is decided by FisAlicisi.Bos.
        var vergiNo = _aliciVergiNo.Text ?? "";
        var alici = new FisAlicisi(
            _aliciAd.Text ?? "", "", vergiNo,
            "", _aliciTelefon.Text ?? "",
            _aliciEmail.Text ?? "", _aliciAdres.Text ?? "");
        return alici.Bos ? null : alici;
    }

    /// <summary>
    /// These return the text boxes themselves, so callers can read or set their contents directly.
    /// </summary>
    public TextBox AliciAdKutu => _aliciAd;
    public TextBox AliciVergiNoKutu => _aliciVergiNo;
    public TextBox AciklamaKutu => _aciklama;

    protected override void OnClosing(WindowClosingEventArgs e)
    {
        // Meşgulken pencere kapatılamaz.
        if (Mesgul.IsBusy)
        {
            // Cancel is set before the base override runs, so the base sees a request that is
            // already cancelled.
            e.Cancel = true;
        }
        base.OnClosing(e);
    }
}
