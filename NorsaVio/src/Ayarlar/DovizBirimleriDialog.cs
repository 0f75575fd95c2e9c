/*
 * Loads the currency list from the server into an editable grid, lets the user tick rows, and
 * saves the ticks back. Loading starts when the dialog opens, and Save is enabled only after a
 * successful load that returned at least one row. Pressing Save cancels the Accepting event and
 * runs the save asynchronously. Only a successful save sets the flag that lets the following
 * Accept call close the dialog.
 */
global using BilesenSeti.Controls;
global using BilesenSeti.Controls.Badge;
global using BilesenSeti.Theming;
global using BilesenSeti.Theming.Forms;
global using BilesenSeti.DataGrid;
global using BilesenSeti.DataGrid.Columns;
global using BilesenSeti.Theme;
global using BilesenSeti.Controls.Localization;
global using NorsaVio.ArkaOfis;

using System.Collections.ObjectModel;

namespace NorsaVio.Ayarlar;

/// <summary>Döviz kurlarından hangi birimlerin çekileceği.</summary>
public sealed class DovizBirimleriDialog : ArkaOfisDialog
{
    private readonly ObservableCollection<DovizSatiri> _satirlar = new();
    /// <summary>
    /// Set only after a successful save, so the Accepting handler stops intercepting and the dialog
    /// can close.
    /// </summary>
    private bool _bitti;
    /// <summary>
    /// Overlapping load requests share this running task instead of clearing and refilling the rows
    /// at the same time.
    /// </summary>
    private Task? _yukleme;

    public DovizBirimleriDialog(Kabuk kabuk) : base(kabuk, "Doviz.BirimlerBaslik", 560, 540)
    {
        Description = Loc.Get("Doviz.BirimlerAciklama");

        Izgara = new TbDataGrid
        {
            IsReadOnly = false,
            ShowFooter = false,
            Density = GridDensity.Compact,
            ItemsSource = _satirlar,
            Columns = new GridColumn[]
            {
                GridColumnFactory.For<DovizSatiri>("secili", Loc.Get("Doviz.Secili"),
                    d => d.Secili, ColumnKind.Boolean, 56, setter: (d, m) => d.SecimYaz(m == "true")),
                GridColumnFactory.For<DovizSatiri>("no", "#",
                    d => d.Kod, ColumnKind.Number, 48),
                GridColumnFactory.For<DovizSatiri>("kod", Loc.Get("Doviz.Kod"),
                    d => d.KodAdi, ColumnKind.Text, 64, conditional: _ => new CellFormat { IsBold = true }),
                GridColumnFactory.For<DovizSatiri>("simge", Loc.Get("Doviz.Simge"),
                    d => d.Simge.Length > 0 ? d.Simge : "—", ColumnKind.Text, 60),
                GridColumnFactory.For<DovizSatiri>("ad", Loc.Get("Doviz.BirimAdi"),
                    d => d.Kilitli ? Loc.Format("Doviz.AdVarsayilan", d.Ad) : d.Ad, ColumnKind.Text, 260,
                    conditional: d => d.Kilitli ? new CellFormat { Tone = CellTone.Muted } : null),
            },
        };
        Govde.Content = Izgara;

        Buttons = DialogButtons.OKCancel;
        OKText = Loc.Get("Common.Save");
        IsOKEnabled = false;

        // When saving fails, KabulAsync never calls Accept, so the dialog stays open for another
        // try.
        Accepting += (_, e) =>
        {
            if (_bitti) return;
            e.Cancel = true;
            _ = KabulAsync();
        };
        Opened += (_, _) => _ = YukleAsync();
    }

    public TbDataGrid Izgara { get; }

    /// <summary>Kaydedilebilecek birimler.</summary>
    public IReadOnlyList<DovizSatiri> Satirlar => _satirlar;
    internal string BandMesaji => Band.IsOpen ? Band.Message ?? "" : "";

    internal Task YukleAsync()
    {
        // A missing or finished load is started again, while a load still running is returned
        // unchanged.
        if (_yukleme is null || _yukleme.IsCompleted)
            _yukleme = YukleIcAsync();
        return _yukleme;
    }

    private async Task YukleIcAsync()
    {
        // When offline, the rows and IsOKEnabled are left as they were.
        if (!CevrimiciMi()) return;
        var ok = await CalistirAsync(async () =>
        {
            var kayit = await Islemler.DovizListeleAsync();
            // The rows are cleared only after the new list has arrived, so a failed fetch leaves
            // the previous rows in place.
            _satirlar.Clear();
            foreach (var s in kayit)
                _satirlar.Add(DovizSatiri.Oku(s));
        });
        // For example, a successful load with zero rows still keeps Save disabled.
        IsOKEnabled = ok && _satirlar.Count > 0;
    }

    internal async Task<bool> KaydetDeneAsync()
    {
        if (!CevrimiciMi() || _satirlar.Count == 0) return false;
        return await CalistirAsync(async () =>
        {
            await Islemler.DovizSecimKaydetAsync(
                _satirlar.Select(d => (d.Kod, d.Secili || d.Kilitli)).ToList());
            // The sync runs only after the selection is stored, and it completes at once when
            // Kabuk or Senkron is null.
            await (Kabuk?.Senkron?.SimdiAsync() ?? Task.CompletedTask);
        });
    }

    private async Task KabulAsync()
    {
        if (!await KaydetDeneAsync()) return;
        _bitti = true;
        Accept();
    }
}
