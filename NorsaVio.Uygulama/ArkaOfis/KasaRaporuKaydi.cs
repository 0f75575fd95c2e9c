/*
 * Maps one server report-list entry to an immutable record, parsing the report date with invariant
 * culture and converting the save time and batch total through shared helpers.
 */
using Sozlesme = ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.ArkaOfis;

public sealed record KasaRaporuKaydi(
    string Uid,
    DateOnly Gun,
    long KullaniciId,
    string Kasiyer,
    string Kaydeden,
    DateTimeOffset KayitAni,
    string? Not,
    decimal? PosSayimi,
    bool PdfVar)
{
    public static KasaRaporuKaydi Coz(Sozlesme.DailyCashReportItem e)
    {
        // A null entry throws ArgumentNullException before any field is read.
        ArgumentNullException.ThrowIfNull(e);

        // An unparsable ReportDate does not throw; it becomes default(DateOnly), that is
        // DateOnly.MinValue.
        return new KasaRaporuKaydi(
            e.Uid,
            DateOnly.TryParse(
                e.ReportDate,
                System.Globalization.CultureInfo.InvariantCulture,
                System.Globalization.DateTimeStyles.None,
                out var d)
                ? d
                : default,
            e.UserId,
            e.Cashier,
            e.SavedBy,
            SatisOzetiFis.ZamanCoz(e.SavedAt),
            e.Note,
            SatisOzetiHesap.BosDegilse(e.PosBatchTotal),
            e.HasPdf);
    }
}
