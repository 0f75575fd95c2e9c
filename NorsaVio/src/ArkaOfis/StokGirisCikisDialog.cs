/*
 * Lists stock vouchers between two dates in a read-only grid, with buttons to list, create, edit
 * and delete them. Every load goes through YukleAsync, which passes the result to Goster. Loads
 * run when the window opens, when the date range changes, when the list button is clicked, and
 * after each successful save or delete. The grid and the empty-state panel share one Panel, and
 * Goster toggles them so only one is visible. Edit and delete both read the current grid selection
 * through Secili, and create and edit share FormAcAsync for refreshing and notifying.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.DataGrid;
using BilesenSeti.DataGrid.Columns;
using BilesenSeti.Theme;
using NorsaVio.AnaEkran;
using NorsaVio.Uygulama.Ortak;
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.ArkaOfis;

/// <summary>
/// Stok giriş-çıkış fişleri listesi — tarih aralığına göre listeleme, yeni fiş, düzeltme ve silme.
/// <para>
/// Satır etkinleştirildiğinde veya <b>Düzelt</b> ile seçili fiş açılır; <b>Sil</b>
/// fişi onay alarak siler. Esc pencereyi kapatır.
/// </para>
/// </summary>
public sealed class StokGirisCikisDialog : ArkaOfisDialog
{
    TbDataGrid _izgara;
    TarihAraligiKutusu _aralik;
    TextBlock _sayac;
    /// <summary>
    /// Empty-state hint layered over the grid in the same Panel; Goster shows it only when the
    /// loaded list is empty.
    /// </summary>
    StackPanel _bos;

    /// <summary>Stok giriş-çıkış ekranını kabuğu ile kurar.</summary>
    public StokGirisCikisDialog(Kabuk kabuk)
        : base(kabuk, "StokFis.Baslik", 1200, 720)
    {
        // The type column shows the numeric TransType, formatted with the invariant culture, when
        // TransTypeName is empty. It fills the cell with the danger tone for code 1090 and the
        // confirm tone for every other code. Quantities go through Uygulama.Sunucu.Para.OkuIsteğeBagli before
        // display.
        _izgara = new TbDataGrid
        {
            ShowFooter = false,
            IsReadOnly = true,
            Density = GridDensity.Comfortable,
            AutoWidth = true,
            Columns = new GridColumn[]
            {
                GridColumnFactory.For<StockVoucher>("no", Loc.Get("StokFis.Sutun.FisNo"),
                    v => v.DocNum, ColumnKind.Text, 220, decimals: 2),
                GridColumnFactory.For<StockVoucher>("tur", Loc.Get("StokFis.Sutun.Tur"),
                    v => v.TransTypeName.Length > 0
                        ? v.TransTypeName
                        : v.TransType.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    width: 160, decimals: 2, conditional: v => new CellFormat
                    {
                        Tone = v.TransType == 1090 ? CellTone.Success : CellTone.Danger,
                        FillBackground = true
                    }),
                GridColumnFactory.For<StockVoucher>("tarih", Loc.Get("StokFis.Sutun.Tarih"),
                    v => v.IssueDate, width: 120, decimals: 2),
                GridColumnFactory.For<StockVoucher>("satir", Loc.Get("StokFis.Sutun.Satir"),
                    v => v.LineCount, ColumnKind.Number, 80, decimals: 0),
                GridColumnFactory.For<StockVoucher>("miktar", Loc.Get("StokFis.Sutun.ToplamMiktar"),
                    v => Uygulama.Sunucu.Para.OkuIsteğeBagli(v.TotalQuantity), ColumnKind.Number, 140, decimals: 3),
                GridColumnFactory.For<StockVoucher>("not", Loc.Get("StokFis.Sutun.Not"),
                    v => v.DocNote, width: 280, decimals: 2)
            }
        };
        // Set on the grid's own resources, so the font size override applies inside the grid and
        // leaves the rest of the window unchanged.
        _izgara.Resources["Tb.FontSize.M"] = 15d;
        // Activating a row takes the same path as the edit button; the task is discarded because
        // the event handler is synchronous.
        _izgara.RowActivated += (_, _) => _ = DuzeltAsync();

        _aralik = new TarihAraligiKutusu { Width = 320, Buyuk = true, VerticalAlignment = VerticalAlignment.Center };
        _sayac = new TextBlock { Opacity = 0.7, FontSize = 13, VerticalAlignment = VerticalAlignment.Center };
        // The initial range is the last-eight-months preset ending today.
        var aralik = TarihAraliklari.OnAyar(TarihOnAyari.SonSekizAy, DateOnly.FromDateTime(DateTime.Today));
        // The range is written before Degisti is subscribed on the next line, so this setup does
        // not start a load; the first load comes from Opened.
        _aralik.Yaz(aralik.Baslangic, aralik.Bitis);
        // Any range change reloads at once, so the list button only re-runs the query for the
        // current range.
        _aralik.Degisti += () => _ = YukleAsync();

        var listele = KasaKaynak.EylemDugmesi(Loc.Get("StokFis.Listele"), "Magnify");
        listele.Classes.Remove("kenarli");
        KasaKaynak.Bagla(listele, BackgroundProperty, "Kasa.DegradeMaviKoyu");
        KasaKaynak.Bagla(listele, ForegroundProperty, "Kasa.Beyaz");
        listele.Click += async (_, _) => await YukleAsync();
        var yeni = KasaKaynak.EylemDugmesi(Loc.Get("StokFis.YeniFis"), "Plus", true);
        yeni.Click += async (_, _) => await YeniAsync();

        // The range box has no column set and stays in column 0, the list button sits in 1, and
        // the star column 2 pushes the new-voucher button to the right edge.
        var ust = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("Auto,Auto,*,Auto"),
            ColumnSpacing = 8,
            Margin = new Thickness(0, 0, 0, 12)
        };
        Grid.SetColumn(listele, 1);
        Grid.SetColumn(yeni, 3);
        ust.Children.Add(_aralik);
        ust.Children.Add(listele);
        ust.Children.Add(yeni);
        DockPanel.SetDock(ust, Dock.Top);

        // Not hit-testable, so the overlay never takes pointer input away from the grid area
        // beneath it.
        _bos = new StackPanel
        {
            Spacing = 10,
            IsVisible = false,
            IsHitTestVisible = false,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
            Children =
            {
                new TbIcon { IconKey = "SwapVertical", Size = 40, HorizontalAlignment = HorizontalAlignment.Center, Opacity = 0.5 },
                new TextBlock { Text = Loc.Get("StokFis.Bos"), Opacity = 0.7, HorizontalAlignment = HorizontalAlignment.Center }
            }
        };

        // ClipToBounds keeps the grid's square corners inside the rounded border.
        var cerceve = new Border
        {
            CornerRadius = new(10),
            ClipToBounds = true,
            BorderThickness = new(1),
            [!Border.BorderBrushProperty] = new DynamicResourceExtension("Tb.Brush.Border"),
            [!Border.BackgroundProperty] = new DynamicResourceExtension("Tb.Brush.Grid.Surface"),
            Child = new Panel
            {
                Children = { _izgara, _bos }
            }
        };

        // ── Alt çubuk ──
        var duzelt = KasaKaynak.EylemDugmesi(Loc.Get("StokFis.Duzelt"), "PencilOutline");
        duzelt.Click += async (_, _) => await DuzeltAsync();
        var sil = KasaKaynak.EylemDugmesi(Loc.Get("StokFis.Sil"), "TrashCanOutline");
        sil.Classes.Remove("kenarli");
        KasaKaynak.Bagla(sil, BackgroundProperty, "Kasa.DegradeKirmizi");
        KasaKaynak.Bagla(sil, ForegroundProperty, "Kasa.Beyaz");
        ToolTip.SetTip(sil, Loc.Get("StokFis.SilIpucu"));
        sil.Click += async (_, _) => await SilAsync();
        var kapat = KasaKaynak.EylemDugmesi(Loc.Get("Common.Close"), "Close");
        kapat.Click += (_, _) => Close();
        var ciz = new StackPanel
        {
            Spacing = 2,
            VerticalAlignment = VerticalAlignment.Center,
            Children =
            {
                _sayac,
                new TextBlock { Text = Loc.Get("StokFis.KlavyeIpucu"), Opacity = 0.6, FontSize = 12 }
            }
        };
        // Edit and delete sit on the left, and the star column pushes the counter and the close
        // button to the right.
        var alt = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("Auto,Auto,*,Auto,Auto"),
            ColumnSpacing = 8,
            Margin = new Thickness(0, 14, 0, 0)
        };
        Grid.SetColumn(sil, 1);
        Grid.SetColumn(ciz, 3);
        Grid.SetColumn(kapat, 4);
        alt.Children.Add(duzelt);
        alt.Children.Add(sil);
        alt.Children.Add(ciz);
        alt.Children.Add(kapat);
        DockPanel.SetDock(alt, Dock.Bottom);

        MinWidth = 900;
        MinHeight = 520;
        Description = Loc.Get("StokFis.AltBaslik");
        IsFooterVisible = false;

        // A DockPanel fills its last child into the remaining space, so cerceve must stay after
        // the top- and bottom-docked bars to take the middle.
        Govde.Content = new DockPanel
        {
            Children = { ust, alt, cerceve }
        };

        // Registered for the tunnel phase so Escape closes the window before a focused child such
        // as the grid can consume it.
        AddHandler(InputElement.KeyDownEvent, (_, e) =>
        {
            // Any modifier, for example Shift+Escape, leaves the key to normal handling.
            if (e.KeyModifiers != KeyModifiers.None)
            {
                return;
            }
            if (e.Key == Key.Escape)
            {
                e.Handled = true;
                Close();
            }
        }, RoutingStrategies.Tunnel);

        // The first load waits until the window has opened instead of running inside the
        // constructor.
        Opened += (_, _) => _ = YukleAsync();
    }

    /// <summary>Tarih aralığı denetimi — sınama ve toplu operasyonları için.</summary>
    internal TarihAraligiKutusu Aralik => _aralik;

    /// <summary>Fiş izgarası — sınama ve toplu operasyonları için.</summary>
    public TbDataGrid Izgara => _izgara;

    /// <summary>
    /// Null when nothing is selected or the selected item is not a StockVoucher.
    /// </summary>
    StockVoucher? Secili => _izgara.SelectedItem as StockVoucher;

    /// <summary>Sonuçları ızgaraya bağlar ve boş izini/sayacı günceller.</summary>
    public void Goster(IReadOnlyList<StockVoucher> fisler)
    {
        // ToList hands the grid its own list, separate from the caller's collection.
        _izgara.ItemsSource = fisler.ToList();
        // For an empty result the grid is hidden, the hint is shown and the counter still reads
        // zero.
        _bos.IsVisible = fisler.Count == 0;
        _izgara.IsVisible = fisler.Count > 0;
        _sayac.Text = Loc.Format("StokFis.Sayac", fisler.Count);
    }

    async Task YukleAsync()
    {
        // When CevrimiciMi is false nothing loads, and the rows already on screen stay.
        if (!CevrimiciMi())
        {
            return;
        }
        await CalistirAsync(async () =>
        {
            try
            {
                // The range is read when the call runs, so a reload always uses the latest dates.
                var fisler = await Islemler.StokFisListeleAsync(_aralik.Baslangic, _aralik.Bitis, 200);
                Goster(fisler);
            }
            catch (Exception hata) when (hata is not OutOfMemoryException)
            {
                // The grid is cleared first so rows from an earlier range are not left on screen.
                // The error is then rethrown with a localized message to CalistirAsync, while
                // OutOfMemoryException passes through unwrapped.
                Goster(Array.Empty<StockVoucher>());
                throw new InvalidOperationException(Loc.Format("StokFis.ListeYuklenemedi", hata.Message), hata);
            }
        });
    }

    async Task YeniAsync()
    {
        if (!CevrimiciMi())
        {
            return;
        }
        await FormAcAsync(new StokFisiFormDialog(this.Kabuk, null));
    }

    async Task DuzeltAsync()
    {
        if (!SecimVarMi(Secili) || !CevrimiciMi())
        {
            return;
        }
        // Secili is read again here, so the form receives the row selected at this moment.
        await FormAcAsync(new StokFisiFormDialog(this.Kabuk, Secili));
    }

    /// <summary>Formu açar; kaydedilince listeyi yenileyip bildirimi gösterir.</summary>
    async Task FormAcAsync(StokFisiFormDialog form)
    {
        // Refreshing and the notice happen only when the dialog returns true and Sonuc is set; a
        // cancelled form changes nothing.
        if (await form.ShowDialogAsync(this) && form.Sonuc is { } fis)
        {
            await YukleAsync();
            // form.Duzeltme selects the updated text for edits and the issued text for new
            // vouchers, both with the document number.
            var kip = Loc.Format(form.Duzeltme ? "StokFis.Guncellendi" : "StokFis.Kesildi", fis.DocNum);
            if (fis.Warnings.Count > 0)
            {
                // With two warnings the band shows three lines, the result text first and then
                // each warning, at warning severity instead of success.
                Band.Show(string.Join(Environment.NewLine, fis.Warnings.Prepend(kip)), MessageSeverity.Warning);
            }
            else
            {
                Band.Show(kip, MessageSeverity.Success);
            }
        }
    }

    async Task SilAsync()
    {
        if (!SecimVarMi(Secili) || !CevrimiciMi())
        {
            return;
        }
        // Captured once so the voucher named in the prompt is the same one passed to the delete
        // call.
        var fis = Secili;
        if (!await BilesenSeti.Controls.TbMessageBox.ConfirmAsync(this, Loc.Get("StokFis.Sil"),
                Loc.Format("StokFis.SilSoru", fis!.DocNum), MessageSeverity.Warning))
        {
            return;
        }
        // The list is reloaded only when TekYazimAsync returns true; the success text is passed to
        // it.
        var silindi = await TekYazimAsync(() => Islemler.StokFisSilAsync(fis.Uid),
            Loc.Format("StokFis.Silindi", fis.DocNum));
        if (silindi)
        {
            await YukleAsync();
        }
    }

}
