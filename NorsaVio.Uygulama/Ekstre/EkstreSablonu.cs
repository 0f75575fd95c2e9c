/*
 * Copies a server report-template message, field for field, into an immutable local record.
 */
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.Ekstre;

/// <summary>Sunucudan gelen rapor şablonu kaydı.</summary>
public sealed record EkstreSablonu(string Uid, string Ad, string RaporTuru, bool Varsayilan, string Html, string Guncelleme)
{
    public static EkstreSablonu Coz(ReportTemplate t)
    {
        ArgumentNullException.ThrowIfNull(t);
        return new(t.Uid, t.Name, t.ReportType, t.IsDefault, t.Html, t.UpdatedAt);
    }
}
