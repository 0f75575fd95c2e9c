/*
 * Opens or closes a register shift, depending on whether the server reports one as open. When the
 * dialog is shown and online, YukleAsync either builds the opening form or fetches the shift's Z
 * summary and builds the closing form through KapatmaFormunuKur. The OK button never closes the
 * dialog directly: Accepting cancels it and starts AcAsync or KapatAsync. Those methods set _bitti
 * and call Accept again only after their server write succeeds. _acik and _anlik are shared state
 * that choose the active form and feed the cash difference band.
 */
using Avalonia.Controls;
using Avalonia.Layout;
using Avalonia.Media;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.DataGrid.Columns;
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Senkron;

namespace NorsaVio.ArkaOfis;

/// <summary>
/// Vardiya (Z raporu) diyaloğu. Açık vardiya varsa <b>kapatma formu</b>: Z'nin özeti
/// ve kasa hareketleri gösterilir, <b>sayılan nakit</b> ile <b>beklenen nakit</b>
/// karşılaştırılır. Açık vardiya yoksa <b>açılış formu</b>: kasa seçilir, açıklama girilir.
/// </summary>
public sealed class VardiyaDialog : ArkaOfisDialog
{
    readonly ComboBox _kasa = new() { MinWidth = 220 };
    readonly TbMoneyBox _sayilan = new();
    readonly TbMessageBar _fark = new() { IsOpen = false, IsClosable = false };
    readonly TextBox _not = new();
    readonly TextBlock _ozet = new()
    {
        TextWrapping = TextWrapping.Wrap,
        FontFamily = new FontFamily("Cascadia Mono, Consolas, Menlo, monospace"),
    };
    readonly BilesenSeti.DataGrid.TbDataGrid _hareketler = new()
    {
        ShowFooter = true,
        IsReadOnly = true,
        Density = BilesenSeti.DataGrid.GridDensity.Comfortable,
        Height = 150,
    };

    /// <summary>
    /// Null means the opening form is active, and non-null means the closing form is active; the OK
    /// handler branches on this.
    /// </summary>
    ZalvoTro.Sozlesme.V1.PosSession? _acik;
    /// <summary>
    /// Z snapshot of the open shift, used for the expected cash in the difference band, the closing
    /// question and the X report.
    /// </summary>
    VardiyaOzeti? _anlik;
    /// <summary>
    /// Set only after a successful open or close, so the Accept that follows passes through the
    /// Accepting handler instead of being cancelled again.
    /// </summary>
    bool _bitti;

    public VardiyaDialog(Kabuk kabuk)
        : base(kabuk, "Vardiya.Baslik", 560, 640)
    {
        Buttons = DialogButtons.OKCancel;

        // Only active accounts with Tip 1 are offered. A null kabuk gives an empty list and no
        // selection, and AcAsync then sends account id 0.
        var kasalar = kabuk?.Katalog.Hesaplar().Where(h => h.Tip == 1 && h.Aktif).ToList() ?? [];
        _kasa.ItemsSource = kasalar;
        _kasa.DisplayMemberBinding = new Avalonia.Data.Binding(nameof(HesapOzeti.Ad));
        _kasa.SelectedIndex = kasalar.Count > 0 ? 0 : -1;

        Accepting += (_, e) =>
        {
            if (_bitti) return;
            // Cancelling before the async work keeps the dialog open while the server call runs
            // and if it fails.
            e.Cancel = true;
            // The branch is decided by _acik at click time, and the returned task is discarded.
            _ = _acik is null ? AcAsync() : KapatAsync();
        };
        Opened += (_, _) => _ = YukleAsync();
    }

    public VardiyaOzeti? Z { get; private set; }

    /// <summary>Açılışta: çevrimiçiyse aktif vardiya sorgulanır; açık vardiya yoksa
    /// açılış formu, varsa vardiyanın Z'si alınıp kapatma formu kurulur.</summary>
    async Task YukleAsync()
    {
        // When offline nothing is queried, so the body keeps whatever the base dialog put there.
        if (!CevrimiciMi()) return;
        await CalistirAsync(async () =>
        {
            var aktif = await Islemler.VardiyaAktifAsync();
            // A session in any status other than Open is treated as no open shift.
            _acik = aktif is { Status: ZalvoTro.Sozlesme.V1.PosSessionStatus.Open } ? aktif : null;
            if (_acik is null)
            {
                OKText = Loc.Get("Vardiya.Ac");
                Description = Loc.Get("Vardiya.AcAciklama");
                Govde.Content = Sutun(
                    Alan("Vardiya.Kasa", _kasa, zorunlu: true),
                    Alan("Aski.Aciklama", _not));
                return;
            }
            var acik = _acik;
            var z = await Islemler.VardiyaZAsync(_acik.Uid);
            KapatmaFormunuKur(acik, z);
        });
    }

    /// <summary>Kapatma formunu kurar: özet, kasa hareketleri, sayılan nakit ve fark.</summary>
    internal void KapatmaFormunuKur(ZalvoTro.Sozlesme.V1.PosSession acik, VardiyaOzeti z)
    {
        // Assigned again here because callers may pass a session directly instead of going through
        // YukleAsync.
        _acik = acik;
        OKText = Loc.Get("Vardiya.Kapat");
        Description = Loc.Get("Vardiya.KapatAciklama");
        _anlik = z;
        _ozet.Text = Ozet(z);
        _hareketler.Columns =
        [
            GridColumnFactory.For<VardiyaHareketi>("evrak", Loc.Get("Rapor.KasaHareketleri"), h => h.Ad, ColumnKind.Text, 260,
                ColumnFreeze.None, ColumnAggregate.None, 2),
            GridColumnFactory.For<VardiyaHareketi>("adet", Loc.Get("Rapor.BelgeAdedi"), h => (decimal)h.Adet, ColumnKind.Number, 70,
                ColumnFreeze.None, ColumnAggregate.None, 0),
            GridColumnFactory.For<VardiyaHareketi>("tutar", Loc.Get("Satis.Toplam"), h => h.Tutar, ColumnKind.Money, 120,
                ColumnFreeze.None, ColumnAggregate.Sum, 2),
        ];
        // The money column has a Sum aggregate, so the grid footer shows the total of all
        // movements.
        _hareketler.ItemsSource = z.Hareketler;
        FooterContent = Satir(
            Dugme("Vardiya.XRaporu", XRaporuAsync));
        Govde.Content = Sutun(
            _ozet,
            _hareketler,
            Alan("Vardiya.SayilanNakit", _sayilan, zorunlu: true),
            _fark,
            Alan("Aski.Aciklama", _not));
        _sayilan.PropertyChanged += (_, e) =>
        {
            if (e.Property == TextBox.TextProperty) FarkiGoster();
        };
        // Called once right away so OK is disabled whenever the box does not yet hold a parsable
        // amount.
        FarkiGoster();
        _sayilan.Focus();
    }

    /// <summary>Z'nin özet satırları.</summary>
    public static string Ozet(VardiyaOzeti z)
    {
        // Builds five newline-joined lines: opening time and cash, sale and return counts,
        // gross/returns/net, the split by payment type, and expected cash.
        ArgumentNullException.ThrowIfNull(z);
        const char n = '\n';
        return string.Join(n,
            $"{Loc.Get("Vardiya.Acilis")}: {z.Acilis:dd.MM.yyyy HH:mm}  ({Loc.Get("Vardiya.AcilisNakit")} {ArkaOfisDialog.Para(z.AcilisNakit)})",
            $"{Loc.Get("PosEvraki.Satis")}: {z.SatisAdedi}  {Loc.Get("PosEvraki.Iade")}: {z.IadeAdedi}",
            $"{Loc.Get("Vardiya.BrutSatis")}: {ArkaOfisDialog.Para(z.BrutSatis)}   {Loc.Get("Vardiya.Iadeler")}: {ArkaOfisDialog.Para(z.Iadeler)}   {Loc.Get("Vardiya.Net")}: {ArkaOfisDialog.Para(z.Net)}",
            $"{Loc.Get("Tahsilat.Nakit")}: {ArkaOfisDialog.Para(z.Nakit)}   {Loc.Get("Tahsilat.Kart")}: {ArkaOfisDialog.Para(z.Kart)}   {Loc.Get("Tahsilat.Havale")}: {ArkaOfisDialog.Para(z.Havale)}",
            $"{Loc.Get("Vardiya.BeklenenNakit")}: {ArkaOfisDialog.Para(z.BeklenenNakit)}");
    }

    /// <summary>Kapanış onayı; atanmamışsa onay kutusu gösterilir.</summary>
    internal Func<string, string, Task<bool>>? KapanisOnayi { get; set; }

    /// <summary>Kapanış sorusunun metni; beklenen nakit bilinmiyorsa fark verilmez.</summary>
    public static string KapanisSorusu(decimal sayilan, decimal? beklenen) => beklenen is { } b
        ? Loc.Format("Vardiya.KapanisSoru", Para(sayilan), Para(b), FarkMetni(sayilan - b))
        : Loc.Format("Vardiya.KapanisSoruKisa", Para(sayilan));

    /// <summary>Girilen sayılan nakit; çözümlenemezse null.</summary>
    public decimal? Sayilan => MoneyParsing.Parse(_sayilan.Text);
    public TbMoneyBox SayilanKutu => _sayilan;

    /// <summary>Sayılan ile beklenen nakit arasındaki farkı gösteren bant.</summary>
    public TbMessageBar FarkBandi => _fark;

    /// <summary>
    /// Recomputes the band on every text change in the counted-cash box. OK is enabled only while
    /// the text parses, and an unparsable entry hides the band.
    /// </summary>
    void FarkiGoster()
    {
        if (_acik is null || _anlik is null) return;
        var s = Sayilan;
        IsOKEnabled = s is not null;
        if (s is not { } x) { _fark.IsOpen = false; return; }
        // For example, counted 1,050 against expected 1,000 gives 50, shown with a warning;
        // counted exactly 1,000 gives 0, shown as success.
        var fark = x - _anlik.BeklenenNakit;
        _fark.Show(FarkMetni(fark),
            fark == 0 ? MessageSeverity.Success : MessageSeverity.Warning);
    }

    public static string FarkMetni(decimal fark)
    {
        // The label is chosen by the sign: zero is exact, positive is surplus and negative is
        // shortage.
        var etiket = fark == 0 ? Loc.Get("Vardiya.FarkTam") : fark > 0 ? Loc.Get("Vardiya.FarkFazla") : Loc.Get("Vardiya.FarkAcik");
        var govde = $"{Loc.Get("Vardiya.Fark")}: {ArkaOfisDialog.Para(fark)} ({etiket})";
        // A nonzero difference adds a second line formatted from Vardiya.FarkFisi, with a
        // different code argument for surplus and for shortage.
        return fark == 0 ? govde : govde + "\n" + Loc.Format("Vardiya.FarkFisi", fark > 0 ? "397" : "197");
    }

    /// <summary>
    /// Returns an empty string when kabuk is null or no account has that id.
    /// </summary>
    public static string KasaAdi(Kabuk? kabuk, long hesapId) =>
        kabuk?.Katalog.Hesaplar().FirstOrDefault(h => h.Id == hesapId)?.Ad ?? "";

    async Task XRaporuAsync()
    {
        if (_anlik is null || _acik is null || Kabuk is null) return;
        await CalistirAsync(async () =>
        {
            // The interim report prints from the loaded Z snapshot without closing the shift. A
            // null result shows the printed message, otherwise the returned path is shown.
            var yol = await Kabuk.Tamamlayici().ZFisiBasAsync(_anlik, false, KasaAdi(Kabuk, _acik.PayAccountId));
            Band.Show(yol is null ? Loc.Get("Satis.FisBasildi") : Loc.Format("Satis.FisDosya", yol));
        });
    }

    /// <summary>Kapanan vardiyanın kasa hesabı.</summary>
    public long KapananKasaId { get; private set; }

    async Task AcAsync()
    {
        if (!CevrimiciMi() || Kabuk is null) return;
        // With no selection the id falls back to 0.
        var kasa = (_kasa.SelectedItem as HesapOzeti)?.Id ?? 0L;
        if (!await TekYazimAsync(async () =>
        {
            // A null result is thrown with the localized "could not open" text, so the settings
            // below are not written.
            var acik = await Islemler.VardiyaAcAsync(kasa, _not.Text ?? "")
                       ?? throw new ArgumentException(Loc.Get("Vardiya.Acilamadi"));
            // The new shift's id, uid and cash account are stored and then saved to Kabuk.Depo.
            Kabuk.Ayar.VardiyaId = acik.Id; Kabuk.Ayar.VardiyaUid = acik.Uid;
            Kabuk.Ayar.VardiyaKasaId = acik.PayAccountId;
            Kabuk.Ayar.Kaydet(Kabuk.Depo);
        })) return;
        // If TekYazimAsync reports failure, the method has already returned, and the dialog stays
        // open.
        _bitti = true;
        Accept();
    }

    async Task KapatAsync()
    {
        if (!CevrimiciMi() || Kabuk is null || _acik is null) return;
        // Without a parsable count the close is refused with a warning band.
        if (Sayilan is not { } sayilan) { Band.Show(Loc.Get("Vardiya.SayimGirin"), MessageSeverity.Warning); return; }
        // Returns while Yaziyor is set, so a second click cannot raise another confirmation while
        // a close is underway.
        if (Yaziyor) return;
        // If no Z snapshot was loaded, the question omits expected cash and the difference.
        var soru = KapanisSorusu(sayilan, _anlik?.BeklenenNakit);
        // Uses KapanisOnayi when assigned, and otherwise a warning confirmation box owned by this
        // dialog; a negative answer leaves the shift open.
        if (!await (KapanisOnayi ?? ((b, m) => TbMessageBox.ConfirmAsync(this, b, m, MessageSeverity.Warning)))(
                Loc.Get("Vardiya.KapanisBaslik"), soru)) return;
        if (!await TekYazimAsync(async () =>
        {
            var z = await Islemler.VardiyaKapatAsync(_acik.Uid, sayilan, _not.Text ?? "");
            // Z and KapananKasaId are set before the dialog closes so the caller can read the
            // final report and account afterwards.
            Z = z; KapananKasaId = _acik.PayAccountId;
            // Clearing the stored shift id, uid and account marks in the settings that no shift is
            // open.
            Kabuk.Ayar.VardiyaId = 0; Kabuk.Ayar.VardiyaUid = ""; Kabuk.Ayar.VardiyaKasaId = 0;
            Kabuk.Ayar.Kaydet(Kabuk.Depo);
        })) return;
        _bitti = true;
        Accept();
    }
}
