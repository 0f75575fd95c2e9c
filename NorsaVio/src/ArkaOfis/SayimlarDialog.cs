/*
 * Builds a dialog that lists stock counts in a grid, with a status filter, an empty-state panel
 * and open, approve and cancel buttons, all wired up in the constructor. Opening the dialog,
 * changing the filter or pressing refresh calls YukleAsync, which queries every status the filter
 * maps to, merges and sorts the results and passes them to Goster. Goster replaces the grid items,
 * switches between grid and empty panel and re-evaluates the buttons through DugmeleriYaz, which
 * also runs on every selection change. Each action works on the selected row and reloads the list
 * afterwards, keeping the previous selection by Uid when that row is still listed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using BilesenSeti.Controls.Localization;
using BilesenSeti.DataGrid;
using BilesenSeti.DataGrid.Columns;
using BilesenSeti.Theme;
using NorsaVio.AnaEkran;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.ArkaOfis;

/// <summary>
/// Sayımlar. Her sayım bir kayıt: ne yerde olduğu, ne durumda bulunduğu, kaç satırının sayıldığı.
/// Açık sayıma girip saymak için <see cref="SayimDialog"/>.
/// </summary>
public sealed class SayimlarDialog : ArkaOfisDialog
{
    private readonly TbDataGrid _izgara;
    /// <summary>
    /// The label order here must match the index switch in YukleAsync: 0 open, 1 posted, 2
    /// cancelled, 3 all.
    /// </summary>
    private readonly HapSecici _suzgec;
    private readonly TextBlock _sayac;
    /// <summary>
    /// Takes the grid's place when the list is empty; Goster keeps exactly one of the two visible.
    /// </summary>
    private readonly StackPanel _bos;
    private readonly Button _ac;
    private readonly Button _onayla;
    private readonly Button _iptal;

    public SayimlarDialog(Kabuk kabuk) : base(kabuk, "Sayimlar.Baslik", 1200, 720)
    {
        _izgara = new TbDataGrid
        {
            ShowFooter = false,
            IsReadOnly = true,
            Density = BilesenSeti.DataGrid.GridDensity.Compact,
            AutoWidth = true,
        };
        _suzgec = new HapSecici([
            Loc.Get("Sayimlar.Filtre.Acik"),
            Loc.Get("Sayimlar.Filtre.Fislenen"),
            Loc.Get("Sayimlar.Filtre.Iptal"),
            Loc.Get("Sayimlar.Filtre.Tumu"),
        ], true)
        {
            VerticalAlignment = VerticalAlignment.Center,
        };
        _sayac = new TextBlock { Opacity = 0.7, FontSize = 13, VerticalAlignment = VerticalAlignment.Center };

        Description = Loc.Get("Sayimlar.AltBaslik");
        IsFooterVisible = false;
        MinWidth = 900;
        MinHeight = 520;

        // Each column reads its value from a StockCount row; the status column gets its text from
        // SayimDialog.DurumAdi and its coloured cell from DurumTonu.
        _izgara.Columns =
        [
            GridColumnFactory.For<StockCount>("no", Loc.Get("Sayimlar.Sutun.BelgeNo"),
                s => s.DocNum, ColumnKind.Text, 170),
            GridColumnFactory.For<StockCount>("yer", Loc.Get("Sayimlar.Sutun.StokYeri"),
                s => s.StockStoreName, ColumnKind.Text, 150),
            GridColumnFactory.For<StockCount>(
                "durum", Loc.Get("Sayimlar.Sutun.Durum"),
                s => SayimDialog.DurumAdi(s.Status), ColumnKind.Text, 110,
                conditional: s => new CellFormat { Tone = DurumTonu(s.Status), FillBackground = true }),
            GridColumnFactory.For<StockCount>("baslama", Loc.Get("Sayimlar.Sutun.Baslama"),
                s => TarihYaz(s.StartedAt), ColumnKind.Text, 130),
            GridColumnFactory.For<StockCount>(
                "sayilan", Loc.Get("Sayimlar.Sutun.Sayilan"),
                s => string.Create(CultureInfo.InvariantCulture, $"{s.CountedLines} / {s.LineCount}"), ColumnKind.Text, 100),
            GridColumnFactory.For<StockCount>("onay", Loc.Get("Sayimlar.Sutun.Onay"),
                s => TarihYaz(s.ApprovedAt), ColumnKind.Text, 130),
            GridColumnFactory.For<StockCount>("not", Loc.Get("Sayimlar.Sutun.Aciklama"),
                s => s.DocNote, ColumnKind.Text, 150),
        ];
        _izgara.Resources["Tb.FontSize.M"] = 15.0;
        // Activating a row does the same as the open button; the returned task is discarded.
        _izgara.RowActivated += (_, _) => _ = AcAsync();
        // Only SelectedItem changes are acted on, so the buttons always follow the current
        // selection.
        _izgara.PropertyChanged += (_, e) =>
        {
            if (e.Property == TbDataGrid.SelectedItemProperty)
                DugmeleriYaz();
        };
        _suzgec.Degisti += () => _ = YukleAsync();

        var yenile = KasaKaynak.EylemDugmesi(Loc.Get("Sayimlar.Listele"), "Magnify");
        yenile.Classes.Remove("kenarli");
        KasaKaynak.Bagla(yenile, TemplatedControl.BackgroundProperty, "Kasa.DegradeMaviKoyu");
        KasaKaynak.Bagla(yenile, TemplatedControl.ForegroundProperty, "Kasa.Beyaz");
        yenile.Click += async (_, _) => await YukleAsync();

        // The filter and the refresh button sit in the two Auto columns, and the star column takes
        // the remaining width.
        var alt = new Grid { ColumnDefinitions = new("Auto,Auto,*"), ColumnSpacing = 8, Margin = new(0, 0, 0, 12) };
        alt.Children.Add(_suzgec);
        Grid.SetColumn(yenile, 1);
        alt.Children.Add(yenile);
        DockPanel.SetDock(alt, Dock.Top);

        _bos = new StackPanel
        {
            Spacing = 10,
            IsVisible = false,
            IsHitTestVisible = false,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
            Children =
            {
                new TbIcon
                {
                    IconKey = "ClipboardCheckOutline", Size = 40, Opacity = 0.5,
                    HorizontalAlignment = HorizontalAlignment.Center,
                },
                new TextBlock
                {
                    Text = Loc.Get("Sayimlar.Bos"), Opacity = 0.7, HorizontalAlignment = HorizontalAlignment.Center,
                },
            },
        };

        // The Panel stacks the grid and the empty panel in the same area, and Goster decides which
        // one is visible.
        var liste = new Border
        {
            BorderThickness = new(1), CornerRadius = new(10), ClipToBounds = true,
            [!Border.BorderBrushProperty] = new DynamicResourceExtension("Tb.Brush.Border"),
            [!Border.BackgroundProperty] = new DynamicResourceExtension("Tb.Brush.Grid.Surface"),
            Child = new Panel { Children = { _izgara, _bos } },
        };

        // Durumun sahibi sunucudur: Acik'ta saymak, Inceleme'de onaylamak/bırakmak, Bitti/Iptal'de
        // yalnız bakmak. Her düğme kendi koşuluyla pasifleşir.
        _ac = KasaKaynak.EylemDugmesi(Loc.Get("Sayimlar.Ac"), "FolderOpenOutline");
        _ac.Click += async (_, _) => await AcAsync();

        _onayla = KasaKaynak.EylemDugmesi(Loc.Get("Sayimlar.Onayla"), "CheckCircleOutline", onay: true);
        _onayla.Click += async (_, _) => await OnaylaAsync();

        _iptal = KasaKaynak.EylemDugmesi(Loc.Get("Sayimlar.IptalEt"), "CloseCircleOutline");
        _iptal.Classes.Remove("kenarli");
        KasaKaynak.Bagla(_iptal, TemplatedControl.BackgroundProperty, "Kasa.DegradeKirmizi");
        KasaKaynak.Bagla(_iptal, TemplatedControl.ForegroundProperty, "Kasa.Beyaz");
        _iptal.Click += async (_, _) => await IptalAsync();

        var kapat = KasaKaynak.EylemDugmesi(Loc.Get("Sayimlar.Kapat"), "Close");
        kapat.Click += (_, _) => Close();

        var cfg = new StackPanel { Spacing = 2, VerticalAlignment = VerticalAlignment.Center };
        cfg.Children.Add(_sayac);
        cfg.Children.Add(new TextBlock { Text = Loc.Get("Sayimlar.KlavyeIpucu"), Opacity = 0.6, FontSize = 12 });

        // The star column pushes the counter and the close button to the right edge, and the three
        // action buttons stay on the left.
        var dev = new Grid
        {
            ColumnDefinitions = new("Auto,Auto,Auto,*,Auto,Auto"),
            ColumnSpacing = 8,
            Margin = new(0, 14, 0, 0),
        };
        Grid.SetColumn(_onayla, 1);
        Grid.SetColumn(_iptal, 2);
        Grid.SetColumn(cfg, 4);
        Grid.SetColumn(kapat, 5);
        dev.Children.Add(_ac);
        dev.Children.Add(_onayla);
        dev.Children.Add(_iptal);
        dev.Children.Add(cfg);
        dev.Children.Add(kapat);
        DockPanel.SetDock(dev, Dock.Bottom);

        // alt is docked at the top and dev at the bottom; liste, added last, fills the space left
        // between them.
        Govde.Content = new DockPanel { Children = { alt, dev, liste } };
        // With tunnel routing the dialog sees Escape before the grid or any focused child does;
        // Escape with any modifier held is ignored.
        AddHandler(KeyDownEvent, (_, e) =>
        {
            if (e is not { KeyModifiers: KeyModifiers.None, Key: Key.Escape }) return;
            e.Handled = true;
            Close();
        }, RoutingStrategies.Tunnel);
        // Starts with an empty list, so the counter shows zero and every action button is disabled
        // until the first load.
        Goster([]);
        Opened += (_, _) => _ = YukleAsync();
    }

    /// <summary>Sayım listesi.</summary>
    public TbDataGrid Izgara => _izgara;

    /// <summary>Durum filtresi.</summary>
    internal HapSecici Suzgec => _suzgec;

    /// <summary>«Fişe çevir» düğmesi.</summary>
    public Button OnaylaDugmesi => _onayla;

    /// <summary>«İptal et» düğmesi.</summary>
    public Button IptalDugmesi => _iptal;

    /// <summary>
    /// Null when nothing is selected or when the selected item is not a StockCount.
    /// </summary>
    private StockCount? Secili => _izgara.SelectedItem as StockCount;

    /// <summary>Listeyi gösterir.</summary>
    public void Goster(IReadOnlyList<StockCount> sayimlar)
    {
        ArgumentNullException.ThrowIfNull(sayimlar);
        // The grid gets its own copy, so later changes to the caller's list do not reach it.
        _izgara.ItemsSource = sayimlar.ToList();
        _bos.IsVisible = sayimlar.Count == 0;
        _izgara.IsVisible = sayimlar.Count > 0;
        _sayac.Text = Loc.Format("Sayimlar.Sayac", sayimlar.Count);
        DugmeleriYaz();
    }

    /// <summary>
    /// With no selection the status is null, so all three buttons turn off. Open is allowed for any
    /// status, approve only for 2, and cancel for 0, 1 and 2.
    /// </summary>
    private void DugmeleriYaz()
    {
        var durum = Secili?.Status;
        _ac.IsEnabled = Secili is not null;
        _onayla.IsEnabled = durum == 2;
        _iptal.IsEnabled = durum is 0 or 1 or 2;
    }

    private async Task YukleAsync()
    {
        // When offline it returns early and the list currently shown stays as it is.
        if (!CevrimiciMi()) return;

        // Filter index 0 asks for statuses 0, 1 and 2 one at a time; index 3 or any other index
        // sends a single null status.
        var durumlar = _suzgec.Secili switch
        {
            0 => [0, 1, 2], // Açık
            1 => [(int?)3],
            2 => [(int?)9],
            _ => new int?[] { null },
        };
        // Keeps the Uid before Goster swaps the items, so the same count can be selected again
        // after the reload.
        var secili = Secili?.Uid;

        await CalistirAsync(async () =>
        {
            try
            {
                var hepsi = new List<StockCount>();
                // Runs one request per status in turn, so the open filter makes three calls.
                foreach (var durum in durumlar)
                    hepsi.AddRange(await Islemler.SayimListeleAsync(durum));

                // DistinctBy drops a count returned twice. Sorting compares the raw StartedAt
                // strings ordinally, newest first, and DocNum breaks ties.
                var liste = hepsi
                    .DistinctBy(s => s.Uid)
                    .OrderByDescending(s => s.StartedAt, StringComparer.Ordinal)
                    .ThenByDescending(s => s.DocNum, StringComparer.Ordinal)
                    .ToList();
                Goster(liste);
                // The selection comes back only if the same Uid is still in the filtered list;
                // otherwise nothing is selected.
                if (liste.FirstOrDefault(s => s.Uid == secili) is { } once)
                    _izgara.SelectedItem = once;
            }
            catch (Exception e) when (e is not OutOfMemoryException)
            {
                Goster([]);
                throw new InvalidOperationException(
                    Loc.Format("Sayimlar.ListeYuklenemedi", e.Message), e);
            }
        });
    }

    private async Task AcAsync()
    {
        if (!SecimVarMi(Secili) || !CevrimiciMi()) return;
        // The list reloads once the child dialog closes, whatever was done inside it.
        await new SayimDialog(Kabuk, Secili.Uid).ShowDialogAsync(this);
        await YukleAsync();
    }

    private async Task OnaylaAsync()
    {
        if (!SecimVarMi(Secili) || !CevrimiciMi()) return;
        // A local copy, so the confirmation and the server call keep using this row even after a
        // reload changes the selection.
        var secili = Secili;
        // Repeats the button rule for approving, because the method can run even when the button
        // state does not allow it.
        if (secili.Status != 2)
        {
            Band.Show(Loc.Get("Sayimlar.YalnizIncelemede"), BilesenSeti.Controls.MessageSeverity.Warning);
            return;
        }

        // The pending-lines sentence is added only when PendingLines is above zero. For example, 4
        // pending lines with CountPendingAsZero true appends BekleyenSifir formatted with 4, and
        // with 0 pending lines nothing is appended.
        var ileti = Loc.Format("Sayimlar.OnaySoru", secili.DocNum) +
                    (secili.PendingLines > 0
                        ? Loc.Format(
                            secili.CountPendingAsZero ? "Sayimlar.BekleyenSifir" : "Sayimlar.BekleyenKalir",
                            secili.PendingLines)
                        : "");
        if (!await BilesenSeti.Controls.TbMessageBox.ConfirmAsync(
                this, Loc.Get("Sayimlar.Onayla"), ileti, BilesenSeti.Controls.MessageSeverity.Warning))
            return;

        // The CountPendingAsZero value the user was warned about is sent with the approval, and
        // the list reloads only when CalistirAsync returns true.
        if (await CalistirAsync(() => Islemler.SayimOnaylaAsync(secili.Uid, secili.CountPendingAsZero),
                Loc.Format("Sayimlar.Onaylandi", secili.DocNum)))
            await YukleAsync();
    }

    private async Task IptalAsync()
    {
        if (!SecimVarMi(Secili) || !CevrimiciMi()) return;
        var secili = Secili;
        // Posted (3) and cancelled (9) counts are refused here; statuses 0, 1 and 2 go on to the
        // confirmation.
        if (secili.Status is 3 or 9) { Band.Show(Loc.Get("Sayimlar.Kapanmis"), BilesenSeti.Controls.MessageSeverity.Warning); return; }

        if (!await BilesenSeti.Controls.TbMessageBox.ConfirmAsync(
                this, Loc.Get("Sayimlar.IptalEt"),
                Loc.Format("Sayimlar.IptalSoru", secili.DocNum),
                BilesenSeti.Controls.MessageSeverity.Warning))
            return;

        if (await CalistirAsync(() => Islemler.SayimIptalAsync(secili.Uid),
                Loc.Format("Sayimlar.IptalEdildi", secili.DocNum)))
            await YukleAsync();
    }

    /// <summary>
    /// Status 0 and any unlisted value get the muted tone.
    /// </summary>
    private static CellTone DurumTonu(int durum) => durum switch
    {
        1 => CellTone.Info,     // Açık
        2 => CellTone.Primary,   // İncelemede
        3 => CellTone.Success,   // Bitti
        9 => CellTone.Danger,  // İptal
        _ => CellTone.Muted,
    };

    /// <summary>
    /// A null or unparsable value shows a dash. A parsed time is shown in local time, so 14:05 at
    /// offset +00:00 appears as 17:05 on a machine at +03:00.
    /// </summary>
    private static string TarihYaz(string? zaman)
        => DateTimeOffset.TryParse(zaman, CultureInfo.InvariantCulture, DateTimeStyles.None, out var t)
            ? t.ToLocalTime().ToString("dd.MM.yyyy HH:mm", CultureInfo.InvariantCulture)
            : "—";
}
