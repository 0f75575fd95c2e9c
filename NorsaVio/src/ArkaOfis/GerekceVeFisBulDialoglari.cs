/*
 * Two modal dialogs for cancelling and returning receipts. GerekceDialog will not accept until a
 * non-blank reason is typed, then exposes it trimmed. FisBulDialog searches by document number
 * when Enter is pressed or when it opens pre-filled. It shows either a candidate list or the
 * matching invoice's lines, and only one grid is visible at a time. On OK it stores the chosen
 * lines in Secilenler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Layout;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.DataGrid;
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Satis;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.ArkaOfis;

public sealed class GerekceDialog : TbDialogWindow
{
    private readonly TextBox _kutu;

    public GerekceDialog(string soru)
    {
        var kutu = new TextBox { AcceptsReturn = true };
        kutu.Height = 80;
        _kutu = kutu;
        Title = Loc.Get("PosEvraki.Iptal");
        Description = soru;
        Width = 420;
        SizeToContent = SizeToContent.Height;
        Buttons = DialogButtons.OKCancel;
        var panel = new StackPanel { Spacing = 6 };
        panel.Children.Add(new TextBlock { Text = Loc.Get("PosEvraki.Gerekce") });
        panel.Children.Add(_kutu);
        Content = panel;
        Accepting += (_, e) =>
        {
            // Cancelling acceptance keeps the dialog open, so OK does nothing while the box is
            // empty or whitespace.
            if (string.IsNullOrWhiteSpace(_kutu.Text)) e.Cancel = true;
        };
        Opened += (_, _) => _kutu.Focus();
    }

    /// <summary>
    /// A null text gives an empty string; surrounding spaces and newlines are stripped.
    /// </summary>
    public string Gerekce => (_kutu.Text ?? "").Trim();
}

/// <summary>Belge no ile fiş bulur ve satırlarını ızgarada gösterir; seçilen satırlar
/// (seçim yoksa tüm satırlar) iade için <see cref="Secilenler"/> olarak döner.</summary>
/// <remarks>Aynı belge no birden fazla fişle eşleşince aday ızgarası gösterilir; bir aday
/// seçilince o fiş getirilip satırları yüklenir.</remarks>
public sealed class FisBulDialog : ArkaOfisDialog
{
    private readonly TextBox _belgeNo;
    private readonly TbDataGrid _izgara;
    private readonly TbDataGrid _adaylar;
    private Invoice? _fatura;

    /// <summary><paramref name="belgeNo"/> doluysa pencere açılır açılmaz o belge aranır.</summary>
    public FisBulDialog(Kabuk kabuk, string? belgeNo = null) : base(kabuk, "FisBul.Baslik", 820, 600)
    {
        Buttons = DialogButtons.OKCancel;
        IsOKEnabled = false;
        _belgeNo = new TextBox { Text = belgeNo ?? "", Width = 240, PlaceholderText = Loc.Get("Ekstre.BelgeNo") };
        _izgara = new TbDataGrid { IsReadOnly = true, ShowFooter = false, SelectionMode = GridSelectionMode.Multiple, ShowSelectionBoxes = true };
        _izgara.Columns = new[]
        {
            BilesenSeti.DataGrid.Columns.GridColumnFactory.For<SepetSatiri>("kod", Loc.Get("Urun.Kod"), s => s.Kod, width: 120),
            BilesenSeti.DataGrid.Columns.GridColumnFactory.For<SepetSatiri>("ad", Loc.Get("Urun.Ad"), s => s.Ad, width: 300),
            BilesenSeti.DataGrid.Columns.GridColumnFactory.For<SepetSatiri>("miktar", Loc.Get("Satis.Sutun.Miktar"), s => s.Miktar, BilesenSeti.DataGrid.Columns.ColumnKind.Number, 90, decimals: 3),
            BilesenSeti.DataGrid.Columns.GridColumnFactory.For<SepetSatiri>("fiyat", Loc.Get("StokFis.Sutun.Fiyat"), s => s.Fiyat, BilesenSeti.DataGrid.Columns.ColumnKind.Money, 110),
        };
        _adaylar = new TbDataGrid { IsReadOnly = true, ShowFooter = false, IsVisible = false };
        _adaylar.Columns = new[]
        {
            BilesenSeti.DataGrid.Columns.GridColumnFactory.For<InvoiceListItem>("no", Loc.Get("Ekstre.BelgeNo"), a => a.DocNum, width: 150),
            BilesenSeti.DataGrid.Columns.GridColumnFactory.For<InvoiceListItem>("tarih", Loc.Get("Ekstre.Tarih"), a => a.IssueDate + " " + a.IssueTime, width: 160),
            BilesenSeti.DataGrid.Columns.GridColumnFactory.For<InvoiceListItem>("cari", Loc.Get("Rapor.Cari"), a => a.PartnerName, width: 300),
        };
        _adaylar.RowActivated += AdaySec;
        var ust = Satir(_belgeNo, Dugme("FisBul.Bul", BulAsync, "accent"));
        ust.Margin = new Avalonia.Thickness(0, 0, 0, 8);
        DockPanel.SetDock(ust, Dock.Top);
        Govde.Content = new DockPanel { Children = { ust, new Panel { Children = { _izgara, _adaylar } } } };
        _belgeNo.KeyDown += EnterIleBul;
        Accepting += Tamam;
        Opened += Acik;
    }

    public TbDataGrid Izgara => _izgara;
    public TbDataGrid Adaylar => _adaylar;

    /// <summary>
    /// No invoice is loaded while candidates are shown, so OK stays disabled until one is picked.
    /// </summary>
    public void AdaylariGoster(IReadOnlyList<InvoiceListItem> adaylar)
    {
        _izgara.ItemsSource = null;
        _izgara.IsVisible = false;
        _adaylar.ItemsSource = adaylar;
        _adaylar.IsVisible = true;
        IsOKEnabled = false;
        Band.Show(Loc.Format("FisBul.Adaylar", adaylar.Count), MessageSeverity.Info);
    }

    private async Task AdaySecAsync(InvoiceListItem? aday)
    {
        // Nothing happens for a null candidate or when CevrimiciMi returns false.
        if (aday is null || !CevrimiciMi()) return;
        await CalistirAsync(async () =>
        {
            var fatura = await Islemler.FaturaGetirAsync(aday.Uid);
            // The fetch by Uid can return null; the warning then names the candidate's document
            // number.
            if (fatura is null)
            {
                Band.Show(Loc.Format("FisBul.Yok", aday.DocNum), MessageSeverity.Warning);
                return;
            }
            FaturaYukle(fatura);
        });
    }

    public TextBox BelgeNoKutu => _belgeNo;

    public IReadOnlyList<SepetSatiri>? Secilenler { get; private set; }

    public void FaturaYukle(Invoice fatura)
    {
        _fatura = fatura;
        _adaylar.IsVisible = false;
        _adaylar.ItemsSource = null;
        _izgara.IsVisible = true;
        var satirlar = FistenIade.Satirlar(fatura);
        _izgara.ItemsSource = satirlar;
        // An invoice with no returnable lines leaves OK disabled.
        IsOKEnabled = satirlar.Count > 0;
        var baslik = fatura.Header;
        // Without a Header the description is blanked rather than keeping the previous invoice's
        // text.
        Description = baslik is null ? "" : $"{baslik.DocNum} · {baslik.IssueDate} · {baslik.PartnerName}";
    }

    private async Task BulAsync()
    {
        var no = (_belgeNo.Text ?? "").Trim();
        if (no.Length == 0 || !CevrimiciMi()) return;
        await CalistirAsync(async () =>
        {
            var (fatura, adaylar) = await Islemler.FaturaBelgeNoAdaylarAsync(no);
            // Several candidates take precedence over any single invoice returned, so two matches
            // always show the candidate grid.
            if (adaylar.Count > 1)
            {
                AdaylariGoster(adaylar);
                return;
            }
            if (fatura is null)
            {
                _adaylar.IsVisible = false;
                _adaylar.ItemsSource = null;
                _izgara.ItemsSource = null;
                _izgara.IsVisible = true;
                IsOKEnabled = false;
                Band.Show(Loc.Format("FisBul.Yok", no), MessageSeverity.Warning);
                return;
            }
            FaturaYukle(fatura);
        });
    }

    /// <summary>
    /// The second argument is cast. Anything other than an InvoiceListItem becomes null and is
    /// ignored, and the task is not awaited.
    /// </summary>
    private void AdaySec(object? _, object? number) =>
        _ = AdaySecAsync(number as InvoiceListItem);

    private void Tamam(object? _, CancelEventArgs e)
    {
        var secili = _izgara.SelectedItems.OfType<SepetSatiri>().ToList();
        // With no selection every row is taken; for example, three lines and none selected returns
        // all three.
        if (secili.Count == 0)
            secili = _izgara.ItemsSource?.OfType<SepetSatiri>().ToList() ?? new List<SepetSatiri>();
        if (secili.Count == 0)
        {
            // An empty grid keeps the dialog open and leaves Secilenler null.
            e.Cancel = true;
            return;
        }
        Secilenler = secili;
    }

    private void EnterIleBul(object? _, KeyEventArgs e)
    {
        if (e.Key == Key.Enter)
            _ = BulAsync();
    }

    private void Acik(object? _, EventArgs __)
    {
        _belgeNo.Focus();
        // A number entered beforehand is searched at once, so the dialog opens already showing its
        // result.
        if (!string.IsNullOrWhiteSpace(_belgeNo.Text))
            _ = BulAsync();
    }
}
