/*
 * Builds a receipt-correction dialog. When the dialog opens it fetches an invoice, or a caller can
 * pass one to Doldur; each invoice line gets a quantity box and a remove button, and each payment
 * gets an amount box. Every value change or removal rebuilds the correction from the current rows,
 * shows the sale, paid and difference figures, and enables OK only when the payment check passes.
 * Pressing OK is cancelled at first: the invoice is fetched again and the update sent, and only
 * after that succeeds does the dialog call Accept itself, with _kaydedildi letting that second
 * pass through.
 */
using Avalonia.Controls;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;
using ArkaOfisPara = NorsaVio.Uygulama.Sunucu.Para;

namespace NorsaVio.ArkaOfis;

/// <summary>POS fişi düzelt: kalemlerin miktarını ve ödemelerin tutarını değiştirir,
/// kalem silinebilir. Tahsilat toplamı yeni KDV dahil satış toplamıyla uyuşmazsa
/// kayda izin verilmez.</summary>
public sealed class PosFisiDuzeltDialog : ArkaOfisDialog
{
    private readonly string _uid;
    private readonly string _belgeNo;
    /// <summary>
    /// Set only after a successful server update. It lets the Accept call in KaydetAsync pass the
    /// Accepting handler and blocks a second save.
    /// </summary>
    private bool _kaydedildi;
    /// <summary>
    /// Records that the band is showing the payment error, so ToplamGoster closes the band only
    /// when it opened it.
    /// </summary>
    private bool _tahsilatUyarisi;
    private readonly List<KalemSatiri> _kalemler = [];
    private readonly List<OdemeSatiri> _odemeler = [];
    private readonly StackPanel _kalemPaneli = new() { Spacing = 4 };
    private readonly StackPanel _odemePaneli = new() { Spacing = 4 };
    private readonly TextBox _not = new();
    private readonly TextBlock _toplam = new() { FontWeight = Avalonia.Media.FontWeight.SemiBold };

    public PosFisiDuzeltDialog(Kabuk kabuk, string uid, string belgeNo) : base(kabuk, "PosDuzelt.Baslik", 720, 600)
    {
        _uid = uid;
        _belgeNo = belgeNo;
        Title = Loc.Format("PosDuzelt.BaslikNo", belgeNo);
        Description = Loc.Get("PosDuzelt.Aciklama");
        Buttons = DialogButtons.OKCancel;
        OKText = Loc.Get("Common.Save");
        Govde.Content = new ScrollViewer
        {
            Content = Sutun(
                new TextBlock { Text = Loc.Get("PosDuzelt.Kalemler"), FontWeight = Avalonia.Media.FontWeight.SemiBold },
                _kalemPaneli,
                new TextBlock { Text = Loc.Get("PosDuzelt.Odemeler"), FontWeight = Avalonia.Media.FontWeight.SemiBold },
                _odemePaneli,
                Alan("PosDuzelt.Not", _not, false),
                _toplam),
        };
        // Every OK press is cancelled until the save has succeeded. KaydetAsync then calls Accept,
        // which re-enters this handler with _kaydedildi true.
        Accepting += (_, e) =>
        {
            if (_kaydedildi) return;
            e.Cancel = true;
            _ = KaydetAsync();
        };
        // Rows are loaded only once the dialog has opened; the returned task is not awaited.
        Opened += (_, _) => _ = YukleAsync();
    }

    /// <summary>
    /// Kaynak keeps the original line for building the correction. Govde is kept so the remove
    /// button can take exactly this row out of the panel.
    /// </summary>
    private sealed record KalemSatiri(InvoiceLine Kaynak, TbMoneyBox Miktar, Grid Govde);
    private sealed record OdemeSatiri(DocumentPayment Kaynak, TbMoneyBox Tutar);

    /// <summary>Test: i'nci ödemenin tutar kutusu.</summary>
    public TbMoneyBox OdemeKutusu(int i) => _odemeler[i].Tutar;

    /// <summary>Diyalogdan çıkarılan düzeltme (test/çağıran tüketir).</summary>
    public (IReadOnlyList<DuzeltmeSatiri> Kalemler, IReadOnlyList<DuzeltmeOdemesi> Odemeler) Duzeltme() =>
        (_kalemler.Select(k => new DuzeltmeSatiri(k.Kaynak, k.Miktar.Value ?? 0)).ToList(),
            _odemeler.Select(o => new DuzeltmeOdemesi(o.Kaynak, o.Tutar.Value ?? 0)).ToList());

    /// <summary>Test: yüklemenin dolduracağı kalem ve ödeme satırlarını dışarıdan
    /// verilen belgeyle doldur.</summary>
    public void Doldur(Invoice f)
    {
        ArgumentNullException.ThrowIfNull(f);
        // Everything is cleared first, so calling this again replaces the rows instead of
        // appending to them.
        _kalemler.Clear();
        _odemeler.Clear();
        _kalemPaneli.Children.Clear();
        _odemePaneli.Children.Clear();
        _not.Text = f.Header?.DocNote ?? "";
        foreach (InvoiceLine l in f.Lines)
        {
            // Quantities allow three decimals; the line's Quantity is cast to decimal for the box.
            var kutu = new TbMoneyBox { Decimals = 3, Value = (decimal)l.Quantity, MinWidth = 100 };
            var sil = new Button { Content = "✕" };
            var govde = new Grid { ColumnDefinitions = new("*,110,120,Auto"), ColumnSpacing = 6 };
            var ad = new TextBlock { Text = l.ProductName, VerticalAlignment = Avalonia.Layout.VerticalAlignment.Center, TextTrimming = Avalonia.Media.TextTrimming.CharacterEllipsis };
            var fiyat = new TextBlock { Text = Para(ArkaOfisPara.Oku(l.VatIncPrice)), VerticalAlignment = Avalonia.Layout.VerticalAlignment.Center, HorizontalAlignment = Avalonia.Layout.HorizontalAlignment.Right };
            Grid.SetColumn(fiyat, 1);
            Grid.SetColumn(kutu, 2);
            Grid.SetColumn(sil, 3);
            govde.Children.Add(ad);
            govde.Children.Add(fiyat);
            govde.Children.Add(kutu);
            govde.Children.Add(sil);
            // The record is built before the handlers so the remove lambda can capture it and
            // remove this row from both the list and the panel.
            var satir = new KalemSatiri(l, kutu, govde);
            kutu.PropertyChanged += (_, e) =>
            {
                if (e.Property == TbMoneyBox.ValueProperty) ToplamGoster();
            };
            sil.Click += (_, _) =>
            {
                _kalemler.Remove(satir);
                _kalemPaneli.Children.Remove(govde);
                ToplamGoster();
            };
            _kalemler.Add(satir);
            _kalemPaneli.Children.Add(govde);
        }

        foreach (DocumentPayment o in f.Header?.Payments ?? [])
        {
            // Method 1 is shown as cash and 3 as transfer. Every other value is labelled as card.
            string yontem = o.Method switch
            {
                1 => "Tahsilat.Nakit",
                3 => "Tahsilat.Havale",
                _ => "Tahsilat.Kart",
            };
            // The local amount is used when it is present; Amount is read only when AmountLocal is
            // empty.
            var kutu = new TbMoneyBox { Value = ArkaOfisPara.Oku(o.AmountLocal.Length > 0 ? o.AmountLocal : o.Amount), MinWidth = 120 };
            var govde = new Grid { ColumnDefinitions = new("*,140"), ColumnSpacing = 6 };
            govde.Children.Add(new TextBlock { Text = Loc.Get(yontem), VerticalAlignment = Avalonia.Layout.VerticalAlignment.Center });
            Grid.SetColumn(kutu, 1);
            govde.Children.Add(kutu);
            kutu.PropertyChanged += (_, e) =>
            {
                if (e.Property == TbMoneyBox.ValueProperty) ToplamGoster();
            };
            _odemeler.Add(new OdemeSatiri(o, kutu));
            _odemePaneli.Children.Add(govde);
        }

        // Totals are computed once after filling, so the band and the OK state match the loaded
        // data before any edit.
        ToplamGoster();
    }

    private void ToplamGoster()
    {
        var (kalemler, odemeler) = Duzeltme();
        // Lines with a quantity of zero or less are excluded. If none remain, the sale total is 0
        // and Kirilimi is not called.
        decimal kdvDahil = kalemler.Any(k => k.Miktar > 0) ? FaturaDuzeltme.Kirilimi(kalemler.Where(k => k.Miktar > 0).ToList()).ToplamKdvDahil : 0;
        decimal toplamOdeme = odemeler.Sum(o => o.Tutar);
        // The difference is sale minus paid. For example, a sale of 120.00 with payments of 100.00
        // shows 20.00.
        _toplam.Text = Loc.Format("PosDuzelt.Toplam", Para(kdvDahil), Para(toplamOdeme), Para(kdvDahil - toplamOdeme));
        // When both the sale total and the payments are zero, no payment check runs and OK stays
        // enabled.
        string? tahsilatHatasi = kdvDahil > 0 || toplamOdeme != 0 ? FaturaDuzeltme.TahsilatHatasi(kdvDahil, toplamOdeme) : null;
        IsOKEnabled = tahsilatHatasi == null;
        if (tahsilatHatasi != null)
        {
            Band.Show(tahsilatHatasi, MessageSeverity.Error);
            _tahsilatUyarisi = true;
            return;
        }

        if (_tahsilatUyarisi)
        {
            Band.IsOpen = false;
            _tahsilatUyarisi = false;
        }
    }

    private async Task YukleAsync()
    {
        // While offline nothing is loaded and the panels stay empty.
        if (!CevrimiciMi()) return;
        await CalistirAsync(async () =>
        {
            // A missing invoice throws an ArgumentException inside CalistirAsync, so Doldur is not
            // reached.
            Invoice f = await Islemler.FaturaGetirAsync(_uid) ?? throw new ArgumentException(Loc.Get("PosEvraki.Bulunamadi"));
            Doldur(f);
        });
    }

    private async Task KaydetAsync()
    {
        if (_kaydedildi || !CevrimiciMi()) return;
        // The correction is captured before the await, so edits made while the save is running are
        // not sent.
        var (kalemler, odemeler) = Duzeltme();
        bool basarili = await CalistirAsync(async () =>
        {
            // The invoice is fetched again, and FaturaDuzeltme.Girdi combines it with the edited
            // rows and the note to build the update.
            Invoice f = await Islemler.FaturaGetirAsync(_uid) ?? throw new ArgumentException(Loc.Get("PosEvraki.Bulunamadi"));
            await Islemler.FaturaGuncelleAsync(_uid, FaturaDuzeltme.Girdi(f, kalemler, odemeler, _not.Text ?? ""));
        });
        // On failure the dialog stays open with the edits kept, and OK can be pressed again.
        if (!basarili) return;
        _kaydedildi = true;
        Accept();
    }

    /// <summary>Diyaloğun açıldığı belge numarası.</summary>
    public string BelgeNo => _belgeNo;
}
