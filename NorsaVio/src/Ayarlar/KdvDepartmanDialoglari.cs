/*
 * Back-office dialogs that list, add, edit and delete VAT departments on the server and collect
 * one line of text. The list dialog loads rows through Islemler when online and opens
 * KdvDepartmanKartiDialog for a new or selected row. After a save or delete it reloads the grid,
 * runs a sync, and records Degisti and Eklenen for the caller. The card dialog builds the save
 * request, confirms a rate change first, then stores the server's reply in Kaydedilen. KisimSatiri
 * and EslemeSatiri are editable rows for register sections and department-to-section mappings.
 */
using Avalonia.Controls;
using Avalonia.Layout;
using BilesenSeti.DataGrid;
using BilesenSeti.DataGrid.Columns;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using NorsaVio.ArkaOfis;
using NorsaVio.Uygulama;
using NorsaVio.Uygulama.Okc;
using NorsaVio.Uygulama.Senkron;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Ayarlar;

/// <summary>Tek satırlık metin isteyen küçük dialog; boş metinle onaylanmaz.</summary>
public sealed class MetinDialog : TbDialogWindow
{
    private readonly TextBox _kutu = new();

    public MetinDialog(string baslik, string etiket, string deger)
    {
        Title = baslik;
        Width = 380;
        SizeToContent = SizeToContent.Height;
        Buttons = DialogButtons.OKCancel;
        _kutu.Text = deger;

        var panel = new StackPanel { Spacing = 6 };
        panel.Children.Add(new TextBlock { Text = etiket });
        panel.Children.Add(_kutu);
        Content = panel;

        // OK is refused while the box is empty or whitespace, so Metin is never blank after
        // acceptance.
        Accepting += (_, e) => e.Cancel = string.IsNullOrWhiteSpace(_kutu.Text);
        Opened += (_, _) => _kutu.Focus();
    }

    /// <summary>
    /// A null Text reads as empty, and surrounding spaces are dropped, so " KDV 10 " becomes "KDV
    /// 10".
    /// </summary>
    public string Metin => (_kutu.Text ?? "").Trim();
}

/// <summary>
/// Kdv departmanları listesi. ÖKC kısımlarıyla eşleme
/// <see cref="OkcKisimEslemeDialog"/> ile açılır.
/// </summary>
public sealed class KdvDepartmanlariDialog : ArkaOfisDialog
{
    public KdvDepartmanlariDialog(Kabuk kabuk) : base(kabuk, "Kdv.Baslik", 640, 460)
    {
        Description = Loc.Get("Kdv.Aciklama");

        // Empty names and codes show as a dash so blank cells stay visibly distinct.
        Izgara.Columns =
        [
            GridColumnFactory.For<KdvDepartmanSatiri>(
                "ad", Loc.Get("Kdv.Ad"), d => d.Ad.Length > 0 ? d.Ad : "—", width: 220),
            GridColumnFactory.For<KdvDepartmanSatiri>(
                "kod", Loc.Get("Kdv.Kod"), d => d.Kod.Length > 0 ? d.Kod : "—", width: 110),
            GridColumnFactory.For<KdvDepartmanSatiri>(
                "oran", Loc.Get("Kdv.Oran"), d => d.OranMetni, width: 80),
            GridColumnFactory.For<KdvDepartmanSatiri>(
                "kullanim", Loc.Get("Kdv.Kullanim"), d => d.KullanimMetni, width: 100),
        ];
        Govde.Content = Izgara;

        // Edit does nothing without a selection, and the mapping dialog opens only when online.
        FooterContent = Satir(
            Dugme("Kdv.Yeni", () => KartAsync(new KdvDepartmanSatiri()), "accent"),
            Dugme("Kdv.Duzelt", () => SecimVarMi(Izgara.SelectedItem)
                ? KartAsync((KdvDepartmanSatiri)Izgara.SelectedItem!) : Task.CompletedTask),
            Dugme("Kdv.Sil", SilAsync, "danger"),
            Dugme("OkcEsleme.Ac", () => CevrimiciMi()
                ? new OkcKisimEslemeDialog(Kabuk).ShowDialogAsync(this) : Task.CompletedTask));
        // An activated row that is not a KdvDepartmanSatiri arrives as null, and KartAsync then
        // returns at once.
        Izgara.RowActivated += (_, r) => _ = KartAsync(r as KdvDepartmanSatiri);
        Opened += (_, _) => _ = YukleAsync();
    }

    /// <summary>Test otomasyonu için veri ızgarası.</summary>
    public TbDataGrid Izgara { get; } = new()
    {
        IsReadOnly = true, ShowFooter = false, Density = GridDensity.Compact,
    };

    /// <summary>
    /// Gives an empty string whenever the band is closed, even if it still holds an old message.
    /// </summary>
    internal string BandMesaji => Band.IsOpen ? Band.Message ?? "" : "";

    /// <summary>Eklenen departman (Sunucu Ayarları'nda giriş departmanı olarak
    /// atanır). Vazgeçilirse veya yalnız güncelleme yapılırsa boş.</summary>
    public KdvDepartmani? Eklenen { get; private set; }

    /// <summary>Departman dizisi değiştiyse — çağıran ayarı kaydeder.</summary>
    public bool Degisti { get; private set; }

    /// <summary>Izgaradaki departmanlar.</summary>
    public IReadOnlyList<KdvDepartmani> Departmanlar =>
        [..((Izgara.ItemsSource as IEnumerable<KdvDepartmanSatiri>) ?? [])
            .Select(s => s.Departman())];

    internal async Task YukleAsync()
    {
        if (!CevrimiciMi()) return;
        await CalistirAsync(async () =>
        {
            var liste = await Islemler.KdvDepartmanListeleAsync();
            Izgara.ItemsSource = liste.Select(KdvDepartmanSatiri.Oku).ToList();
        });
    }

    /// <summary>
    /// An empty Uid marks a new department, which alone sets Eklenen. Leaving the card or getting
    /// no server reply changes nothing. The band message is chosen in order: added, then
    /// updated-and-spread when the rate changed on a department with usage, then plain updated.
    /// </summary>
    private async Task KartAsync(KdvDepartmanSatiri? d)
    {
        if (d is null || !CevrimiciMi()) return;
        var kart = new KdvDepartmanKartiDialog(Kabuk, d);
        if (!await kart.ShowDialogAsync(this) || kart.Kaydedilen is null) return;
        Degisti = true;
        if (d.Uid.Length == 0)
        {
            Eklenen = KdvDepartmanSatiri.Oku(kart.Kaydedilen).Departman();
        }
        // The grid is reloaded before the message appears, so the shown rows already include the
        // change.
        await TazeleAsync();
        Band.Show(d.Uid.Length == 0
            ? Loc.Get("Kdv.Eklendi")
            : d.OranDegisiyor && d.Kullanim > 0
                ? Loc.Format("Kdv.GuncellendiYayildi", d.Kullanim, kart.Kaydedilen.VatRate)
                : Loc.Get("Kdv.Guncellendi"));
    }

    /// <summary>
    /// Deletion needs a selected department row and a live connection. The question and the final
    /// message both mention the usage count when the department is in use.
    /// </summary>
    private async Task SilAsync()
    {
        if (!SecimVarMi(Izgara.SelectedItem) ||
            Izgara.SelectedItem is not KdvDepartmanSatiri d || !CevrimiciMi()) return;
        var soru = d.Kullanim > 0
            ? Loc.Format("Kdv.SilSoruKullanimli", d.Etiket, d.Kullanim)
            : Loc.Format("Kdv.SilSoru", d.Etiket);
        if (!await TbMessageBox.ConfirmAsync(this, Loc.Get("Kdv.SilBaslik"), soru))
            return;
        // If CalistirAsync reports failure, Degisti, Eklenen and the grid stay as they were.
        if (!await CalistirAsync(() => Islemler.KdvDepartmanSilAsync(d.Uid))) return;
        Degisti = true;
        // Silinen departmanı az önce seçili sanıp geri dönersek bilerek olmayan
        // departmanı Sunucu Ayarları'nda giriş departmanı yapacaktık.
        if (Eklenen?.Uid == d.Uid) Eklenen = null;
        await TazeleAsync();
        Band.Show(d.Kullanim > 0
            ? Loc.Format("Kdv.SilindiKullanimli", d.Etiket, d.Kullanim)
            : Loc.Format("Kdv.Silindi", d.Etiket));
    }

    /// <summary>
    /// Reloads the grid and then starts a sync. The sync step is skipped when Kabuk or its Senkron
    /// is null.
    /// </summary>
    private async Task TazeleAsync()
    {
        await CalistirAsync(async () =>
        {
            var liste = await Islemler.KdvDepartmanListeleAsync();
            Izgara.ItemsSource = liste.Select(KdvDepartmanSatiri.Oku).ToList();
            await (Kabuk?.Senkron?.SimdiAsync() ?? Task.CompletedTask);
        });
    }
}

/// <summary>Tek departmanı düzenlemek veya yeni ekletmek için küçük dialog.</summary>
public sealed class KdvDepartmanKartiDialog : OzellikDialog<KdvDepartmanSatiri>
{
    /// <summary>
    /// An empty Uid selects the "new" title and text here and the "Add" label for OK.
    /// </summary>
    public KdvDepartmanKartiDialog(Kabuk kabuk, KdvDepartmanSatiri d)
        : base(kabuk,
               d.Uid.Length == 0 ? "Kdv.YeniBaslik" : "Kdv.DuzeltBaslik",
               d, null, 460, 420)
    {
        Description = d.Uid.Length == 0
            ? Loc.Get("Kdv.YeniAciklama")
            : d.Kullanim > 0
                ? Loc.Format("Kdv.KullanimVar", d.Etiket, d.Kullanim)
                : Loc.Format("Kdv.KullanimYok", d.Etiket);
        OKText = Loc.Get(d.Uid.Length == 0 ? "Kdv.Ekle" : "Common.Save");
    }

    internal string BandMesaji => Band.IsOpen ? Band.Message ?? "" : "";

    /// <summary>Test otomasyonu — kaydetmeyi programdan başlatır.</summary>
    internal Task<bool> KaydetDeneAsync() => KaydetIsiAsync();

    /// <summary>Sunucunun geri yazdığı departman.</summary>
    public VatDepartment? Kaydedilen { get; private set; }

    /// <summary>
    /// Steps run in order: connection check, building the request, rate confirmation, then the
    /// server call. Any stop before the call returns false and leaves Kaydedilen unset.
    /// </summary>
    protected override async Task<bool> KaydetIsiAsync()
    {
        if (!CevrimiciMi()) return false;
        VatDepartmentSaveRequest girdi;
        // Invalid input from Girdi comes as an ArgumentException. It is logged and shown in the
        // band instead of being thrown.
        try { girdi = Nesne.Girdi(); }
        catch (ArgumentException ex)
        {
            HataKaydi.Yakala(ex);
            Band.Show(ex.Message, MessageSeverity.Error);
            return false;
        }

        // The user confirms the old and new rate before saving. The usage count is added when the
        // department is in use, and declining cancels the save.
        if (Nesne.OranDegisiyor)
        {
            var soru = Nesne.Kullanim > 0
                ? Loc.Format("Kdv.OranSoruKullanimli", Nesne.IlkOran, Nesne.Oran, Nesne.Kullanim)
                : Loc.Format("Kdv.OranSoru", Nesne.IlkOran, Nesne.Oran);
            if (!await TbMessageBox.ConfirmAsync(this, Loc.Get("Kdv.OranBaslik"), soru))
                return false;
        }
        return await CalistirAsync(async () =>
        {
            Kaydedilen = await Islemler.KdvDepartmanKaydetAsync(girdi);
        });
    }
}

/// <summary>Bir ÖKC kısmı — Ad + Oran düzenlenebilir.</summary>
public sealed class KisimSatiri
{
    public int No { get; init; }
    public string Ad { get; set; } = "";
    public int Oran { get; set; }

    /// <summary>
    /// Builds the register section from its number, name and rate, in that order.
    /// </summary>
    public OkcKisim Kisim() => new(No, Ad, Oran);
}

/// <summary>Bir departman–kısım eşlemesi.</summary>
public sealed class EslemeSatiri
{
    public required KdvDepartmani Departman { get; init; }
    /// <summary>
    /// Settable so a mapping grid can change the section number while the department stays fixed.
    /// </summary>
    public int KisimNo { get; set; }
}
