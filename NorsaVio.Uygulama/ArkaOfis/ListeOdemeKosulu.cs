/*
 * Copies one price-list payment term from the gRPC message into a plain record, field for field,
 * so UI code never handles the generated type; a null message throws ArgumentNullException.
 */
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.ArkaOfis;

/// <summary>Bir fiyat listesinde seçilebilir ödeme koşulu — <c>PriceListTerm</c>'ün sade hali.</summary>
public sealed record ListeOdemeKosulu(string KosulUid, long KosulId, string Kod, string Ad, int VadeGun, int Sira, bool Varsayilan, string Formul, string Ornek)
{
    public static ListeOdemeKosulu Coz(PriceListTerm k)
    {
        ArgumentNullException.ThrowIfNull(k);
        return new ListeOdemeKosulu(k.PaymentTermUid, k.PaymentTermId, k.Code, k.Name, k.DueDays, k.SortOrder, k.IsDefault, k.Formula, k.Sample);
    }
}
