/*
 * Lists saved cash-register reports: the constructor defines the read-only grid's columns and
 * hands the grid to GovdeKur, and YukleAsync refills it from Islemler.KasaRaporuArsiviAsync for
 * the Baslangic–Bitis range.
 */
using BilesenSeti.Controls.Localization;
using BilesenSeti.DataGrid;
using BilesenSeti.DataGrid.Columns;
using NorsaVio.Uygulama.ArkaOfis;

namespace NorsaVio.ArkaOfis;

/// <summary>Kaydedilmiş kasa raporları arşivi.</summary>
public sealed class KasaRaporuArsiviDialog : RaporDialog
{
    private readonly TbDataGrid _izgara = RaporDialog.IzgaraKur();

    public KasaRaporuArsiviDialog(Kabuk kabuk) : base(kabuk, "Rapor.KasaRaporuArsivi", 30, true)
    {
        _izgara.Columns =
        [
            GridColumnFactory.For<KasaRaporuKaydi>("gun", Loc.Get("Ekstre.Tarih"), k => k.Gun.ToDateTime(TimeOnly.MinValue), ColumnKind.Date, 110),
            GridColumnFactory.For<KasaRaporuKaydi>("kasiyer", Loc.Get("PosEvraki.Kasiyer"), k => k.Kasiyer, ColumnKind.Text, 170),
            GridColumnFactory.For<KasaRaporuKaydi>("kaydeden", Loc.Get("Rapor.Kaydeden"), k => k.Kaydeden, ColumnKind.Text, 170),
            GridColumnFactory.For<KasaRaporuKaydi>("an", Loc.Get("Rapor.KayitAni"), k => k.KayitAni.LocalDateTime, ColumnKind.Date, 140),
            GridColumnFactory.For<KasaRaporuKaydi>("pos", Loc.Get("Rapor.PosGunSonu"), k => k.PosSayimi, ColumnKind.Number, 130),
            GridColumnFactory.For<KasaRaporuKaydi>("not", Loc.Get("Rapor.Aciklama"), k => k.Not, ColumnKind.Text, 260)
        ];
        GovdeKur(_izgara);
    }

    public TbDataGrid Izgara => _izgara;
    protected override TbDataGrid AktifIzgara => _izgara;
    protected override string DosyaAdi => "kaydedilmis-kasa-raporu";

    protected override async Task YukleAsync()
    {
        // Offline, ItemsSource is left untouched, so the grid keeps the rows it already had.
        if (!CevrimiciMi())
            return;
        // ItemsSource is replaced only after the query completes, so a failed query never reaches
        // the assignment.
        await CalistirAsync(async () => _izgara.ItemsSource = await Islemler.KasaRaporuArsiviAsync(Baslangic, Bitis));
    }
}
