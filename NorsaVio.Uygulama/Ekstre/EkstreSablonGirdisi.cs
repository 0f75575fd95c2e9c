/*
 * Validates template input from the editor and turns it into the single request payload used for
 * both create and update, with the report type always set to partner-statement.
 */
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.Ekstre;

public sealed record EkstreSablonGirdisi(string Ad, bool Varsayilan, string Html)
{
    public static EkstreSablonGirdisi Dogrula(string ad, bool varsayilan, string html)
    {
        // A null name counts as empty and the name is stored trimmed. The html is only checked for
        // whitespace and is kept as given.
        string adTemiz = (ad ?? "").Trim();
        if (adTemiz.Length == 0)
        {
            throw new ArgumentException("Şablon adı zorunludur.");
        }

        if (string.IsNullOrWhiteSpace(html))
        {
            throw new ArgumentException("HTML içeriği zorunludur.");
        }

        return new EkstreSablonGirdisi(adTemiz, varsayilan, html);
    }

    public ReportTemplateInput Tel() => new()
    {
        Name = Ad,
        ReportType = "partner-statement",
        IsDefault = Varsayilan,
        Html = Html,
    };
}
