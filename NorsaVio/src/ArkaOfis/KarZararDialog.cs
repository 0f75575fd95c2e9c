/*
 * Shows a per-channel profitability report for a cost basis chosen in a combo box, as a compact
 * grid with a summary strip docked above it. On load it checks the connection, maps the selected
 * combo index to a cost basis, fetches the report for the base dialog's date range, and passes it
 * to Goster, which binds the rows and fills the summary. The overrides give the base class this
 * grid and a file name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Layout;
using BilesenSeti.Controls.Localization;
using BilesenSeti.DataGrid;
using BilesenSeti.DataGrid.Columns;
using NorsaVio.Uygulama.ArkaOfis;

namespace NorsaVio.ArkaOfis;

/// <summary>
/// Kanal karlılığı dialogu — kanal/kaynak başına net ciro, seçilen maliyet tabanıyla SMM ve brüt
/// kâr/marj, maliyetsiz miktar.
/// </summary>
public sealed class KarZararDialog : RaporDialog
{
    private readonly ComboBox _taban;
    private readonly TbDataGrid _izgara;
    private readonly ContentControl _kpi;

    public KarZararDialog(Kabuk kabuk) : base(kabuk, "Rapor.KarZarar", 30, true, 980, 600)
    {
        _taban = new ComboBox { MinWidth = 170 };
        // Items are built in the same order as MaliyetTabani.Hepsi, so the selected index maps
        // straight back into Hepsi when loading.
        _taban.ItemsSource = MaliyetTabani.Hepsi.Select(MaliyetTabani.Ad).ToList();
        // Preselecting the first entry gives a basis before the user has picked one.
        _taban.SelectedIndex = 0;
        _izgara = IzgaraKur(altToplam: true, GridDensity.Compact);
        _kpi = new ContentControl();
        UstEkle(ArkaOfisDialog.Alan("Rapor.MaliyetTabani", _taban));
        // The integer counts are cast to decimal so they can use Number columns with summed
        // totals. Margin and uncosted quantity pass default for their aggregate.
        _izgara.Columns = new List<GridColumn>
        {
            GridColumnFactory.For<KanalKarSatiri>("kanal", Loc.Get("Rapor.Kanal"), r => r.Ad, width: 200),
            GridColumnFactory.For<KanalKarSatiri>("satis", Loc.Get("PosEvraki.Satis"), r => (decimal)r.SatisAdedi, ColumnKind.Number, 70, default, ColumnAggregate.Sum, 0),
            GridColumnFactory.For<KanalKarSatiri>("iade", Loc.Get("PosEvraki.Iade"), r => (decimal)r.IadeAdedi, ColumnKind.Number, 70, default, ColumnAggregate.Sum, 0),
            GridColumnFactory.For<KanalKarSatiri>("brut", Loc.Get("Vardiya.BrutSatis"), r => r.BrutCiro, ColumnKind.Money, 110, aggregate: ColumnAggregate.Sum),
            GridColumnFactory.For<KanalKarSatiri>("iadeler", Loc.Get("Vardiya.Iadeler"), r => r.Iadeler, ColumnKind.Money, 100, aggregate: ColumnAggregate.Sum),
            GridColumnFactory.For<KanalKarSatiri>("net", Loc.Get("Rapor.NetCiro"), r => r.NetCiro, ColumnKind.Money, 110, aggregate: ColumnAggregate.Sum),
            GridColumnFactory.For<KanalKarSatiri>("smm", Loc.Get("Rapor.Smm"), r => r.Smm, ColumnKind.Money, 110, aggregate: ColumnAggregate.Sum),
            GridColumnFactory.For<KanalKarSatiri>("kar", Loc.Get("Rapor.BrutKar"), r => r.BrutKar, ColumnKind.Money, 110, aggregate: ColumnAggregate.Sum),
            GridColumnFactory.For<KanalKarSatiri>("marj", Loc.Get("Rapor.Marj"), r => r.MarjYuzde, ColumnKind.Number, 80, default, default, 1),
            GridColumnFactory.For<KanalKarSatiri>("maliyetsiz", Loc.Get("Rapor.MaliyetsizMiktar"), r => r.MaliyetsizMiktar, ColumnKind.Number, 90, default, default, 3),
        };
        // The dock is set on the summary and it is added first, so the grid, added last, fills the
        // remaining space.
        DockPanel.SetDock(_kpi, Dock.Top);
        var ara = new DockPanel();
        ara.Children.Add(_kpi);
        ara.Children.Add(_izgara);
        GovdeKur(ara);
    }

    public TbDataGrid Izgara => _izgara;

    /// <inheritdoc/>
    protected override TbDataGrid AktifIzgara => _izgara;

    /// <inheritdoc/>
    protected override string DosyaAdi => "kar-zarar";

    /// <summary>Yüklenmiş sonucu göster (senkron).</summary>
    public void Goster(KanalKarRaporu r)
    {
        _izgara.ItemsSource = r.Satirlar;
        var t = r.Toplam;
        // A null total clears the summary, so values from an earlier load are not left on screen.
        _kpi.Content = t is null ? null : Kpi(
            ("Rapor.NetCiro", ArkaOfisDialog.Para(t.NetCiro)),
            ("Rapor.Smm", ArkaOfisDialog.Para(t.Smm)),
            ("Rapor.BrutKar", ArkaOfisDialog.Para(t.BrutKar)),
            ("Rapor.Marj", Yuzde(t.MarjYuzde)),
            ("Rapor.MaliyetTabani", MaliyetTabani.Ad(r.Taban)),
            ("Rapor.KdvRejimi", Loc.Get(r.KdvDahil ? "Rapor.KdvDahil" : "Rapor.KdvHaric")));
    }

    /// <inheritdoc/>
    protected override async Task YukleAsync()
    {
        // When offline, loading stops here, and the grid keeps whatever it last showed.
        if (!CevrimiciMi()) return;
        // With no selection (index -1) the basis falls back to 0. With index 2, it is Hepsi[2].
        var taban = _taban.SelectedIndex >= 0 ? MaliyetTabani.Hepsi[_taban.SelectedIndex] : 0;
        await CalistirAsync(async () =>
        {
            var r = await Islemler.KanalKarlilikAsync(Baslangic, Bitis, taban);
            Goster(r);
        });
    }
}
