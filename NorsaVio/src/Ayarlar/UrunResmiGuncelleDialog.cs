/*
 * Collects local image paths from a multi-file picker or a recursive folder scan, passes them to
 * UrunResmiAktarimi.Hazirla, and shows each prepared file as a grid row. GuncelleAsync runs
 * UrunResmiAktarimi.KosturAsync, which is given an upload delegate that sends each file's bytes
 * through the shell's loader and a bulk-update delegate that uses Islemler with the chosen match
 * field. Two Progress callbacks move the progress bar and refresh the per-row results. All views
 * derive from the shared fields _dosyalar, _sonuclar and _kosuyor: Listele rebuilds the rows and
 * Ozetle the texts and button states, so both follow every change. While a run is active, clearing
 * and closing are blocked, and stopping only raises a flag that is handed to KosturAsync.
 */
using Avalonia.Controls;
using Avalonia.Input.Platform;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Platform.Storage;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.DataGrid;
using BilesenSeti.DataGrid.Columns;
using NorsaVio.ArkaOfis;
using NorsaVio.Uygulama.Aktarim;
using NorsaVio.Uygulama.Sunucu;
using System.ComponentModel;

namespace NorsaVio.Ayarlar;

/// <summary>
/// Yerele indirilen ürün görsellerini arka ofise aktarır.
/// </summary>
public sealed class UrunResmiGuncelleDialog : ArkaOfisDialog
{
    /// <summary>
    /// The combo box lists these entries in the same order, so its SelectedIndex indexes this array
    /// directly. Anahtar is the match field sent to the server and Kaynak is the localization key
    /// shown to the user. A SelectedIndex of -1 is clamped to the first entry.
    /// </summary>
    private static readonly (string Anahtar, string Kaynak)[] Eslesmeler =
    {
        ("code", "Aktar.Eslesme.UrunKodu"),
        ("barcode", "Aktar.Eslesme.Barkod"),
        ("mfr_code", "Aktar.Eslesme.UreticiKodu"),
    };

    private readonly ComboBox _eslesme;
    private readonly TbDataGrid _izgara;
    private readonly TextBlock _ozet;
    private readonly TextBlock _sonuc;
    private readonly ProgressBar _ilerleme;
    private readonly TextBlock _ilerlemeMetni;
    private readonly StackPanel _kosum;
    private readonly TextBlock _kosumNotu;
    private readonly Button _guncelle;
    private readonly Button _temizle;
    private readonly Button _durdur;
    private readonly Button _kopyala;

    /// <summary>
    /// Prepared files for the current selection. Each selection replaces it as a whole.
    /// </summary>
    private IReadOnlyList<ResimDosyasi> _dosyalar;
    /// <summary>
    /// Results of the latest or running upload. An empty list means no run yet, which hides the
    /// result line and the copy button.
    /// </summary>
    private IReadOnlyList<AktarimSatirSonucu> _sonuclar;
    /// <summary>
    /// True from the start of GuncelleAsync until its finally block, and gates clearing, closing
    /// and re-entry.
    /// </summary>
    private bool _kosuyor;
    /// <summary>
    /// Reset at the start of every run and read by KosturAsync through the durdur delegate.
    /// </summary>
    private bool _durdurIstendi;

    public UrunResmiGuncelleDialog(Kabuk kabuk)
        : base(kabuk, "UrunResmi.Baslik", 820, 560)
    {
        _eslesme = new ComboBox { MinWidth = 180 };

        _izgara = new TbDataGrid { IsReadOnly = true, Density = GridDensity.Normal };
        _ozet = new TextBlock { TextWrapping = TextWrapping.Wrap };
        _sonuc = new TextBlock { FontWeight = FontWeight.SemiBold, VerticalAlignment = VerticalAlignment.Center, IsVisible = false };

        _ilerleme = new ProgressBar { Minimum = 0, Height = 6, Width = 240, VerticalAlignment = VerticalAlignment.Center };
        _ilerlemeMetni = new TextBlock { VerticalAlignment = VerticalAlignment.Center, Opacity = 0.8 };
        _kosum = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 10, IsVisible = false };
        _kosumNotu = new TextBlock { Opacity = 0.7, IsVisible = false, TextWrapping = TextWrapping.Wrap };
        // Starting empty lets the Ozetle call at the end of the constructor work before any
        // selection.
        _dosyalar = [];
        _sonuclar = [];

        Description = Loc.Get("UrunResmi.Aciklama");
        _eslesme.ItemsSource = Eslesmeler.Select(e => Loc.Get(e.Kaynak)).ToList();
        // Selecting the first item makes "code" the default match field.
        _eslesme.SelectedIndex = 0;

        // The durum and mesaj columns share Ton, so a failed row is colored in both columns.
        _izgara.Columns =
        [
            GridColumnFactory.For<ResimSatiri>("sira", Loc.Get("Aktar.Satir"), s => (decimal)s.Sira, ColumnKind.Number, 60, ColumnFreeze.None, ColumnAggregate.None, 0),
            GridColumnFactory.For<ResimSatiri>("dosya", Loc.Get("UrunResmi.Dosya"), s => s.Dosya, ColumnKind.Text, 220),
            GridColumnFactory.For<ResimSatiri>("kimlik", Loc.Get("UrunResmi.Kimlik"), s => s.Kimlik, ColumnKind.Text, 150),
            GridColumnFactory.For<ResimSatiri>("durum", Loc.Get("UrunResmi.Durum"), s => s.Durum, conditional: Ton),
            GridColumnFactory.For<ResimSatiri>("mesaj", Loc.Get("Aktar.Aciklama"), s => s.Mesaj, ColumnKind.Text, 260, conditional: Ton),
        ];

        _guncelle = Dugme("UrunResmi.Guncelle", GuncelleAsync, "accent");
        _guncelle.IsEnabled = false;
        // The synchronous handlers return a completed task to match the callback shape of the
        // async ones.
        _temizle = Dugme("Aktar.Temizle", () => { Temizle(); return Task.CompletedTask; });
        _durdur = Dugme("Aktar.Durdur", () => { Durdur(); return Task.CompletedTask; });
        _kopyala = Dugme("Aktar.HatalariKopyala", HatalariKopyalaAsync);
        // Stays hidden until Ozetle counts at least one failed row.
        _kopyala.IsVisible = false;

        _kosum.Children.Add(_ilerleme);
        _kosum.Children.Add(_ilerlemeMetni);
        _kosum.Children.Add(_durdur);
        _kosumNotu.Text = Loc.Get("UrunResmi.KosumNotu");

        var ust = new StackPanel { Spacing = 8 };
        ust.Children.Add(Satir(Alan("UrunResmi.Eslesme", _eslesme),
                               Dugme("UrunResmi.GorselSec", GorselSecAsync),
                               Dugme("UrunResmi.KlasorSec", KlasorSecAsync)));
        ust.Children.Add(_ozet);
        ust.Children.Add(_kosum);
        ust.Children.Add(_kosumNotu);
        ust.Children.Add(new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 10,
            Children = { _sonuc, _kopyala },
        });

        // The top block is docked and the grid is the last child, so the grid takes the remaining
        // height.
        DockPanel.SetDock(ust, Dock.Top);
        ust.Margin = new Avalonia.Thickness(0, 0, 0, 8);
        Govde.Content = new DockPanel
        {
            Children = { ust, _izgara },
        };

        FooterContent = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 8,
            Children = { _temizle, _guncelle },
        };

        // Fills the hint text, sets the button label for zero files and disables the buttons.
        Ozetle();
    }

    internal IReadOnlyList<ResimDosyasi> Dosyalar => _dosyalar;
    internal TbDataGrid Izgara => _izgara;
    /// <summary>
    /// The result text is appended only after a run has produced results.
    /// </summary>
    internal string OzetMetni => _ozet.Text + (_sonuc.IsVisible ? " " + _sonuc.Text : "");
    internal bool GuncelleAcik => _guncelle.IsEnabled;
    internal string GuncelleMetni => _guncelle.Content as string ?? "";
    internal bool KopyalaAcik => _kopyala.IsVisible;

    /// <summary>
    /// Hedef kartta hangi sütunun aranacağını döndürür.
    /// </summary>
    public string EslesmeAlani => Eslesmeler[Math.Clamp(_eslesme.SelectedIndex, 0, Eslesmeler.Length - 1)].Anahtar;

    /// <summary>
    /// Only failed rows carry a message, so a message means error. Success is detected by comparing
    /// with the same localized text that Listele writes, and pending rows get no tone.
    /// </summary>
    private static CellFormat Ton(ResimSatiri s)
        => s.Mesaj.Length > 0 ? new CellFormat { Tone = CellTone.Danger }
            : s.Durum == Loc.Get("UrunResmi.Guncellendi") ? new CellFormat { Tone = CellTone.Success }
            : null;

    internal void DosyalariAl(IEnumerable<string> yollar)
    {
        // A selection made during a run would replace the list that the upload still relies on.
        if (_kosuyor)
        {
            return;
        }
        // A new pick replaces the previous selection instead of adding to it, and it discards old
        // results.
        _dosyalar = UrunResmiAktarimi.Hazirla(yollar);
        _sonuclar = [];
        Listele();
        Ozetle();
        if (_dosyalar.Count == 0)
        {
            Band.Show(Loc.Get("UrunResmi.GorselYok"), MessageSeverity.Warning);
            return;
        }
        // Closes any earlier warning or error once usable files exist.
        Band.IsOpen = false;
    }

    internal void Temizle()
    {
        // Clearing during a run would replace the list that the upload and progress text still
        // rely on.
        if (_kosuyor)
        {
            return;
        }
        _dosyalar = [];
        _sonuclar = [];
        Band.IsOpen = false;
        Listele();
        Ozetle();
    }

    internal void Durdur()
    {
        // The run is not interrupted here. The button stays disabled until the next run re-enables
        // it.
        _durdurIstendi = true;
        _durdur.IsEnabled = false;
    }

    private void Listele()
    {
        // If several results share a Sira, the last one wins, and ToDictionary gets no duplicate
        // keys. For example, results "error" then "updated" for row 3 show row 3 as updated.
        var sonuc = _sonuclar.GroupBy(s => s.Sira).ToDictionary(g => g.Key, g => g.Last());
        _izgara.ItemsSource = _dosyalar.Select(d =>
        {
            // A file with no result yet shows as pending.
            if (!sonuc.TryGetValue(d.Sira, out var s))
            {
                return new ResimSatiri(d.Sira, d.Ad, d.Kimlik, Loc.Get("UrunResmi.Bekliyor"), "");
            }
            // Any outcome other than "updated" is shown as an error with its Hata text.
            return new ResimSatiri(d.Sira, d.Ad, d.Kimlik,
                Loc.Get(s.Sonuc == "updated" ? "UrunResmi.Guncellendi" : "Aktar.Hata"),
                s.Sonuc == "updated" ? "" : s.Hata);
        }).ToList();
    }

    private void Ozetle()
    {
        _ozet.Text = _dosyalar.Count == 0 ? Loc.Get("UrunResmi.Ipucu")
            : Loc.Format("UrunResmi.Secildi", _dosyalar.Count);
        // The label carries the count, for example a label for 12 files after 12 are picked.
        _guncelle.Content = Loc.Format("UrunResmi.Guncelle", _dosyalar.Count);
        _guncelle.IsEnabled = !_kosuyor && _dosyalar.Count > 0;
        _temizle.IsEnabled = !_kosuyor && _dosyalar.Count > 0;

        // Ozetle computes the summary even with no results, but the line is shown only once
        // results exist.
        var ozet = AktarimOzeti.Kur(_sonuclar);
        _sonuc.IsVisible = _sonuclar.Count > 0;
        _sonuc.Text = Loc.Format("UrunResmi.Sonuc", ozet.Guncellenen, ozet.Hatali);
        _kopyala.IsVisible = ozet.Hatali > 0;
    }

    private async Task GorselSecAsync()
    {
        var dosyalar = await StorageProvider.OpenFilePickerAsync(new FilePickerOpenOptions
        {
            AllowMultiple = true,
            FileTypeFilter =
            [
                new FilePickerFileType(Loc.Get("UrunResmi.Gorseller"))
                {
                    Patterns = ["*.jpg", "*.jpeg", "*.png", "*.webp", "*.gif"],
                },
            ],
        });
        if (dosyalar.Count == 0)
        {
            return;
        }
        // Picks that have no local path are dropped by OfType<string>.
        DosyalariAl(dosyalar.Select(f => f.TryGetLocalPath()).OfType<string>());
    }

    private async Task KlasorSecAsync()
    {
        // Cancelling yields an empty list, and FirstOrDefault then returns null.
        var klasor = (await StorageProvider.OpenFolderPickerAsync(new FolderPickerOpenOptions
        {
            AllowMultiple = false,
        })).FirstOrDefault()?.TryGetLocalPath();
        if (klasor is null)
        {
            return;
        }
        try
        {
            // Every file in every subfolder is passed on, whatever its extension. Enumeration is
            // lazy, so IO errors appear while Hazirla iterates and are still caught here.
            DosyalariAl(Directory.EnumerateFiles(klasor, "*", new EnumerationOptions
            {
                RecurseSubdirectories = true,
                IgnoreInaccessible = true,
            }));
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException)
        {
            HataKaydi.Yakala(e);
            Band.Show(e.Message, MessageSeverity.Error);
        }
    }

    internal async Task GuncelleAsync()
    {
        // Returns without a message when a run is active, nothing is selected, CevrimiciMi is
        // false or there is no loader.
        if (_kosuyor || _dosyalar.Count == 0 || !CevrimiciMi() || Kabuk?.Yukleyici is not { } yukleyici)
        {
            return;
        }
        var islemler = Islemler;
        _kosuyor = true;
        _durdurIstendi = false;
        _durdur.IsEnabled = true;
        // Clearing results first shows every row as pending and hides the copy button. With
        // _kosuyor set, Ozetle disables update and clear.
        _sonuclar = [];
        Listele();
        Ozetle();
        _ilerleme.Maximum = _dosyalar.Count;
        _ilerleme.Value = 0;
        _ilerlemeMetni.Text = $"0/{_dosyalar.Count}";
        _kosum.IsVisible = true;
        _kosumNotu.IsVisible = true;
        Band.IsOpen = false;

        try
        {
            // Each file is read fully into memory and then uploaded under its name with the "urun"
            // category. The rows are then bulk-updated by the selected match field.
            var ara = await UrunResmiAktarimi.KosturAsync(
                _dosyalar,
                EslesmeAlani,
                async (d, ct) => await yukleyici.YukleAsync(d.Ad, await File.ReadAllBytesAsync(d.Yol, ct), "urun", iptal: ct),
                (satirlar, eslesmeAlani, ct) => islemler.TopluGuncelleAsync(satirlar, eslesmeAlani, ct: ct),
                new Progress<int>(n =>
                {
                    // Progress<T> runs its callback on the context where it was created, here the
                    // UI thread, so controls can be updated directly.
                    _ilerleme.Value = n;
                    _ilerlemeMetni.Text = $"{n}/{_dosyalar.Count}";
                }),
                durdur: () => _durdurIstendi,
                paketSonucu: new Progress<IReadOnlyList<AktarimSatirSonucu>>(ara =>
                {
                    // Intermediate results refresh only the grid. The summary waits until the run
                    // ends.
                    _sonuclar = ara;
                    Listele();
                }));
            _sonuclar = ara;
        }
        catch (Exception e) when (e is TicariHatasi or ArgumentException or IOException or InvalidOperationException)
        {
            // After a caught error, _sonuclar keeps the last intermediate list, so rows already
            // finished still show their outcome.
            HataKaydi.Yakala(e);
            Band.Show(e.Message, MessageSeverity.Error);
        }
        finally
        {
            // Resetting here allows clearing and closing again even after a failed run.
            _kosuyor = false;
            _kosum.IsVisible = false;
            _kosumNotu.IsVisible = false;
        }
        // Runs after both success and caught errors, and re-enables the buttons now that _kosuyor
        // is false.
        Listele();
        Ozetle();
    }

    internal string HataMetni()
    {
        // Maps Sira to file name, so Sira must be unique across the files. A result with no
        // matching file falls back to its Kod.
        var adlar = _dosyalar.ToDictionary(d => d.Sira, d => d.Ad);
        // Produces one line per failed row, name then tab then message, for example "a.jpg"
        // followed by a tab and the error text.
        return string.Join('\n', _sonuclar
            .Where(s => s.Sonuc == "error")
            .Select(s => adlar.GetValueOrDefault(s.Sira, s.Kod) + "\t" + s.Hata));
    }

    private async Task HatalariKopyalaAsync()
    {
        try
        {
            // The clipboard comes from the window's top level.
            if (TopLevel.GetTopLevel(this)?.Clipboard is { } pano)
            {
                await pano.SetTextAsync(HataMetni());
            }
            Band.Show(Loc.Get("Aktar.HatalarKopyalandi"), MessageSeverity.Success);
        }
        catch (Exception e) when (e is InvalidOperationException or NotSupportedException or IOException or UnauthorizedAccessException)
        {
            HataKaydi.Yakala(e);
            Band.Show(Loc.Get("Aktar.PanoErisilemedi"), MessageSeverity.Error);
        }
    }

    protected override void OnClosing(WindowClosingEventArgs e)
    {
        if (_kosuyor)
        {
            // The window stays open while a run is active. The user has to stop the run and wait
            // for the finally block.
            e.Cancel = true;
        }
        base.OnClosing(e);
    }
}
