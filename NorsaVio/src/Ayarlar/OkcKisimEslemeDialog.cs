/*
 * Maps each cloud VAT department to a department number on one fiscal register, identified by its
 * serial. The left grid lists the register's departments: read from the device when the device
 * offers a department reader, otherwise typed in by hand. The right grid shows one row per cloud
 * department with its chosen number. The mapping grid is refreshed after any edit in either grid,
 * since its third column is computed from both collections. On save the mapping is validated, only
 * the differences from the stored mappings are written or deleted, and then a sync is requested.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Layout;
using Avalonia.Media;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.DataGrid;
using BilesenSeti.DataGrid.Columns;
using NorsaVio.ArkaOfis;
using NorsaVio.Cihaz.Abstractions;
using NorsaVio.Kopru;
using NorsaVio.Uygulama;
using NorsaVio.Uygulama.Okc;
using NorsaVio.Uygulama.Senkron;

namespace NorsaVio.Ayarlar;

/// <summary>
/// OKC'deki kısımlarla buluttaki KDV departmanlarının eşlemesi
/// (bkz. <see cref="OkcKisimEslemesi"/>).
/// </summary>
public sealed class OkcKisimEslemeDialog : ArkaOfisDialog
{
    private readonly TbDataGrid _kisimIzgara;
    private readonly ObservableCollection<KisimSatiri> _kisimlar = new();
    private readonly ObservableCollection<EslemeSatiri> _satirlar = new();
    private readonly TbDataGrid _eslemeIzgara = new()
    {
        IsReadOnly = false,
        ShowFooter = false,
        Density = GridDensity.Compact,
    };
    /// <summary>
    /// Null when no device resolves or the resolved slot cannot list departments; that switches the
    /// dialog to manual entry.
    /// </summary>
    private readonly IOkcKisimlar? _okuyucu;
    private readonly string _marka;
    private readonly string _sicil;
    private IReadOnlyList<OkcKisimEslemesi> _mevcut = [];
    /// <summary>
    /// Set only after a successful save, so the next Accept is no longer intercepted.
    /// </summary>
    private bool _bitti;

    public OkcKisimEslemeDialog(Kabuk kabuk, IOkcDevice? cihaz = null,
        string? marka = null, string? sicil = null)
        : base(kabuk, "OkcEsleme.Baslik", 880, 540)
    {
        // An explicitly passed device wins over the shell's device; the brand and serial below
        // fall back the same way.
        IOkcDevice? okc = cihaz ?? kabuk?.Cihazlar.Okc;
        _okuyucu = okc == null ? null : OkcYuvasi.Coz(okc) as IOkcKisimlar;
        _marka = marka ?? kabuk?.Cihazlar.Lisans.OkcAdi ?? "";
        // An empty serial means no register is known: loading and saving both stop early on it.
        _sicil = (sicil ?? kabuk?.Cihazlar.Lisans.OkcSerial ?? "").Trim();
        Description = _sicil.Length == 0
            ? Loc.Get("OkcEsleme.CihazYok")
            : Loc.Format("OkcEsleme.Cihaz", _marka, _sicil);

        // Editable only in manual mode, because device-read departments come from the register
        // itself.
        _kisimIzgara = new TbDataGrid
        {
            IsReadOnly = !Elle,
            ShowFilterRow = false,
            ShowSearchPanel = false,
            ShowFooter = false,
            Density = GridDensity.Compact,
        };
        _kisimIzgara.Columns =
        [
            GridColumnFactory.For<KisimSatiri>("no", Loc.Get("OkcEsleme.No"),
                k => k.No, ColumnKind.Number, 60),
            GridColumnFactory.For<KisimSatiri>("ad", Loc.Get("OkcEsleme.KisimAdi"),
                k => k.Ad, ColumnKind.Text, 150,
                setter: Elle ? (k, m) => { k.Ad = m.Trim(); return true; } : null),
            GridColumnFactory.For<KisimSatiri>("oran", Loc.Get("Kdv.Oran"),
                k => k.Oran, ColumnKind.Number, 70,
                setter: Elle ? (k, m) => Sayi(m, 0, 100, v => k.Oran = v) : null),
        ];
        _kisimIzgara.ItemsSource = _kisimlar;

        var eslemeKolonlari = new[]
        {
            GridColumnFactory.For<EslemeSatiri>("departman", Loc.Get("OkcEsleme.Departman"),
                s => s.Departman.Etiket, ColumnKind.Text, 200),
            GridColumnFactory.For<EslemeSatiri>("kisimNo", Loc.Get("OkcEsleme.KisimNo"),
                s => s.KisimNo, ColumnKind.Number, 80,
                setter: (s, m) => (m.Trim().Length == 0) ? Ata(s, 0)
                    : Sayi(m, 0, 99, v => s.KisimNo = v)),
            GridColumnFactory.For<EslemeSatiri>("kisim", Loc.Get("OkcEsleme.Kisim"),
                s => KisimMetni(s), ColumnKind.Text, 180),
        };
        _eslemeIzgara.Columns = eslemeKolonlari;
        _eslemeIzgara.ItemsSource = _satirlar;
        // The third column depends on both the number typed here and the left grid's rows, so
        // edits on either side must redraw it.
        _eslemeIzgara.CellEdited += (_, _) => _eslemeIzgara.Refresh();
        _kisimIzgara.CellEdited += (_, _) => _eslemeIzgara.Refresh();

        var sol = Baslikli("OkcEsleme.Kisimlar", _kisimIzgara);
        if (Elle)
        {
            var ipucu = new TextBlock
            {
                Text = Loc.Get("OkcEsleme.ElleIpucu"),
                TextWrapping = TextWrapping.Wrap,
                Opacity = 0.75,
                Margin = new Thickness(0, 6, 0, 0),
            };
            DockPanel.SetDock(ipucu, Dock.Bottom);
            // Inserted at index 1, after the title and before the grid, so the grid stays the
            // panel's last child and fills the remaining space.
            sol.Children.Insert(1, ipucu);
        }

        DockPanel? sagStanza = new();
        sagStanza.Children.Add(Baslikli("OkcEsleme.Departmanlar", _eslemeIzgara));

        var govde = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("320,12,*"),
        };
        Grid.SetColumn(sagStanza, 2);
        govde.Children.Add(sol);
        govde.Children.Add(sagStanza);
        Govde.Content = govde;

        Buttons = DialogButtons.OKCancel;
        OKText = Loc.Get("Common.Save");

        if (!Elle)
        {
            // The device-read button exists only when a reader is available.
            FooterContent = Satir(Dugme("OkcEsleme.CihazdanOku", CihazdanOkuAsync));
        }

        // Kayıt bitmeden diyalog kapanmasın; geçersiz eşlemede açık kalır.
        Accepting += (_, e) =>
        {
            if (!_bitti)
            {
                e.Cancel = true;
                // The first Accept is cancelled and the save runs in the background; the dialog
                // closes only if KabulAsync succeeds.
                _ = KabulAsync();
            }
        };
        Opened += (_, _) => _ = YukleAsync();
    }

    /// <summary>Cihazdan kısım okunamıyorsa kısımlar elle tanımlanır.</summary>
    public bool Elle => _okuyucu == null;

    internal IList<KisimSatiri> Kisimlar => _kisimlar;
    internal TbDataGrid KisimIzgarasi => _kisimIzgara;
    internal IList<EslemeSatiri> Satirlar => _satirlar;

    /// <summary>Bantta açık olan mesaj; bant kapalıysa boş.</summary>
    internal string BandMesaji => Band.IsOpen ? Band.Message ?? "" : "";

    private static bool Ata(EslemeSatiri s, int v)
    {
        s.KisimNo = v;
        return true;
    }

    /// <summary>
    /// Parses invariant-culture integers; for example " 7 " with range 0..99 writes 7 and returns
    /// true, while "120" or "a" returns false and leaves the target unchanged.
    /// </summary>
    private static bool Sayi(string metin, int alt, int ust, Action<int> yaz)
    {
        if (!int.TryParse(metin.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture,
            out int v) || v < alt || v > ust)
        {
            return false;
        }
        yaz(v);
        return true;
    }

    private static DockPanel Baslikli(string anahtar, Control icerik)
    {
        var baslik = new TextBlock
        {
            Text = Loc.Get(anahtar),
            FontWeight = FontWeight.SemiBold,
            Margin = new Thickness(0, 0, 0, 6),
        };
        DockPanel.SetDock(baslik, Dock.Top);
        DockPanel? panel = new();
        panel.Children.Add(baslik);
        panel.Children.Add(icerik);
        return panel;
    }

    /// <summary>Sağ ızgarada yazılan numaraya karşılık düşen kısmın etiketi; oranı
    /// departmanınkinden farklıysa uyarıyla.</summary>
    private string KisimMetni(EslemeSatiri s)
    {
        // Zero or negative means no mapping.
        if (s.KisimNo <= 0)
        {
            return "—";
        }
        KisimSatiri? kisim = _kisimlar.FirstOrDefault(k => k.No == s.KisimNo);
        if (kisim == null)
        {
            return Loc.Get("OkcEsleme.KisimYok");
        }
        // For example, department rate 10 mapped to a department whose rate is 8 shows the label
        // followed by the rate-mismatch warning.
        return kisim.Oran == s.Departman.Oran
            ? kisim.Kisim().Etiket
            : kisim.Kisim().Etiket + " — " + Loc.Get("OkcEsleme.OranFarkli");
    }

    internal async Task YukleAsync()
    {
        if (!CevrimiciMi())
        {
            return;
        }
        // Without a serial no mapping can be scoped to a register, so saving is disabled.
        if (_sicil.Length == 0)
        {
            IsOKEnabled = false;
            Band.Show(Loc.Get("OkcEsleme.CihazYok"), MessageSeverity.Warning);
            return;
        }

        await CalistirAsync(async () =>
        {
            var depLar = (await Islemler.KdvDepartmanListeleAsync())
                .Select(c => KdvDepartmanSatiri.Oku(c).Departman())
                .ToList();
            // All stored mappings are fetched and then narrowed to this register's serial.
            IEnumerable<OkcKisimEslemesi> tumu =
                (await Islemler.KdvOkcEslemeListeleAsync())
                .Select(m => new OkcKisimEslemesi(
                    m.Uid, m.DeviceType, m.DeviceSerialNo,
                    m.VatDepartmentId, m.OkcDepartmentNo, m.OkcVatRate));
            _mevcut = OkcKisimEslemesi.Cihazin(tumu, _sicil).ToList();

            _satirlar.Clear();
            foreach (var d in depLar)
            {
                _satirlar.Add(new EslemeSatiri
                {
                    Departman = d,
                    KisimNo = _mevcut.FirstOrDefault(m => m.DepartmanId == d.Id)?.KisimNo ?? 0,
                });
            }
            KayitliKisimlariGoster();
        }, null);

        // In device mode the device read runs after the stored departments are shown, and on
        // success replaces them.
        if (!Elle)
        {
            await CihazdanOkuAsync();
        }
        _eslemeIzgara.Refresh();
    }

    /// <summary>Bulutta kayıtlı kısımları gösterir; elle modda 1..8 de listelenir.</summary>
    private void KayitliKisimlariGoster()
    {
        _kisimlar.Clear();
        // When several stored mappings share a department number, the first one's rate is used.
        var kayitli = _mevcut.GroupBy(m => m.KisimNo)
            .ToDictionary(g => g.Key, g => g.First().KisimOrani);
        // For example, stored numbers 3 and 12 give 1..8 plus 12 in manual mode, but only 3 and 12
        // in device mode; numbers without a stored mapping get rate 0.
        foreach (int no in Elle
            ? Enumerable.Range(1, 8).Union(kayitli.Keys).Order()
            : kayitli.Keys.Order())
        {
            _kisimlar.Add(new KisimSatiri { No = no, Oran = kayitli.GetValueOrDefault(no) });
        }
    }

    private async Task CihazdanOkuAsync()
    {
        if (_okuyucu == null)
        {
            return;
        }
        Mesgul.IsBusy = true;
        try
        {
            // The device read is run through Task.Run so it stays off the UI thread.
            var okuma = await Task.Run(_okuyucu.KisimlariOku);
            if (!okuma.Ok)
            {
                // On failure the previously shown stored departments are kept and a warning is
                // shown.
                Band.Show(Loc.Format("OkcEsleme.OkunamadiKayitli", okuma.Message ?? ""),
                    MessageSeverity.Warning);
                return;
            }
            _kisimlar.Clear();
            foreach (var k in okuma.Kisimlar)
            {
                _kisimlar.Add(new KisimSatiri { No = k.No, Ad = k.Ad, Oran = k.Oran });
            }
            Band.Show(Loc.Format("OkcEsleme.Okundu", okuma.Kisimlar.Count));
        }
        finally
        {
            // The busy state is cleared and the mapping grid redrawn on every path, including the
            // early return.
            Mesgul.IsBusy = false;
            _eslemeIzgara.Refresh();
        }
    }

    /// <summary>Önce denetler (hata varsa kaydetmeden diyaloğu açık bırakır), sonra
    /// yalnızca değişen eşlemeleri yazar ve silinenleri siler.</summary>
    internal async Task<bool> KaydetDeneAsync()
    {
        // Offline or without a serial nothing is validated or written, and the dialog stays open.
        if (!CevrimiciMi() || _sicil.Length == 0)
        {
            return false;
        }
        var depLar = _satirlar.Select(s => s.Departman).ToList();
        var eslemeKisimlari = _satirlar.ToDictionary(s => s.Departman.Id, s => s.KisimNo);
        var kisimlar = _kisimlar.Select(k => k.Kisim()).ToList();

        IReadOnlyList<string> hatalar = OkcKisimEslemesi.Denetle(depLar, eslemeKisimlari, kisimlar);
        if (hatalar.Count > 0)
        {
            // Only the first four errors are shown; with six errors the band shows four lines and
            // "(+2)".
            Band.Show(string.Join("\n", hatalar.Take(4))
                + (hatalar.Count > 4 ? $"\n(+{hatalar.Count - 4})" : ""),
                MessageSeverity.Warning);
            return false;
        }

        (IReadOnlyList<OkcKisimEslemesi> yaz, IReadOnlyList<string> sil) = OkcKisimEslemesi.Planla(
            depLar, eslemeKisimlari, kisimlar, _mevcut,
            OkcKisimEslemesi.CihazTipiKodu(_marka), _sicil);

        return await CalistirAsync(async () =>
        {
            foreach (var m in yaz)
            {
                // Each write also gets the cloud department's uid, found by the department id.
                await Islemler.KdvOkcEslemeKaydetAsync(m,
                    depLar.First(d => d.Id == m.DepartmanId).Uid);
            }
            foreach (string uid in sil)
            {
                await Islemler.KdvOkcEslemeSilAsync(uid);
            }
            // A sync is requested only after all writes and deletes; without a sync service the
            // step is skipped.
            await (Kabuk?.Senkron?.SimdiAsync() ?? Task.CompletedTask);
        }, null);
    }

    private async Task KabulAsync()
    {
        // A failed validation or save leaves _bitti false, so the dialog stays open and the next
        // Save tries again.
        if (!await KaydetDeneAsync())
        {
            return;
        }
        _bitti = true;
        Accept();
    }
}
