/*
 * Finds basket lines without a positive VAT department and fills them in before a fiscal register
 * sale. The basket-level Tamamla loads the department list once and runs the line-level Tamamla on
 * each line. It finds the product card by Uid when one is present, otherwise by product id. Lines
 * still left at 0 are returned again by Satilamayanlar, and EngelMesaji turns that list into the
 * blocking message.
 */
using NorsaVio.Uygulama.Senkron;

namespace NorsaVio.Uygulama.Satis;

/// <summary>Yazarkasa (ÖKC) satışında sepet satırlarının KDV departmanı denetimi ve tamamlanması.</summary>
public static class OkcKdv
{
    /// <summary>Sepetteki KDV departmanı eksik satırlar — yazarkasadan satılamazlar.</summary>
    public static IReadOnlyList<SepetSatiri> Satilamayanlar(IEnumerable<SepetSatiri> satirlar)
    {
        var liste = new List<SepetSatiri>();
        // Null, zero and negative all count as missing. The result is a new read-only list,
        // detached from the source sequence.
        liste.AddRange(satirlar.Where(s => s.KdvDepartmani is null or <= 0));
        return liste.AsReadOnly();
    }

    /// <summary>Engel mesajı: ilk üç ürünün adı, kalanların sayısı ve çözüm yolu.</summary>
    public static string EngelMesaji(IReadOnlyList<SepetSatiri> satirlar)
    {
        ArgumentNullException.ThrowIfNull(satirlar);
        string adlar = string.Join(", ", satirlar.Take(3).Select(s => s.Ad));
        // With five lines, the message names the first three and adds " ve 2 ürün daha". An empty
        // list yields a message that names nothing.
        string kalan = satirlar.Count > 3 ? $" ve {satirlar.Count - 3} ürün daha" : "";
        return "KDV departmanı olmayan satır yazarkasadan satılamaz: " + adlar + kalan +
            ". Ürün kartında KDV departmanı seçin ya da satırı sepetten çıkarın.";
    }

    /// <summary>Satırın KDV departmanı yoksa önce ürün kartından, o da yoksa KDV oranından
    /// türetilir; oranla eşleşen departman yoksa 0 yazılır.</summary>
    public static SepetSatiri Tamamla(SepetSatiri satir, Func<SepetSatiri, int?> kartDepartmani,
        IReadOnlyList<KdvDepartmani> departmanlar)
    {
        ArgumentNullException.ThrowIfNull(satir);
        ArgumentNullException.ThrowIfNull(kartDepartmani);
        ArgumentNullException.ThrowIfNull(departmanlar);
        if (satir.KdvDepartmani is > 0)
        {
            return satir;
        }
        // A line with a product id or a Uid asks the card first. Without a card department, it
        // uses the rate. A line with neither goes straight to the rate.
        if (satir.UrunId > 0 || satir.Uid.Length > 0)
        {
            int? kart = kartDepartmani(satir);
            if (kart is > 0)
            {
                return satir with { KdvDepartmani = kart.Value };
            }
            return satir with { KdvDepartmani = OranaGore(departmanlar) };
        }
        return satir with { KdvDepartmani = OranaGore(departmanlar) };

        // Takes the first department whose rate, as a decimal, exactly equals the line rate. A
        // line at 20 with a department of rate 20 and Id 3 gets 3, and no match gives 0.
        int OranaGore(IReadOnlyList<KdvDepartmani> degerler) =>
            (int)(degerler.FirstOrDefault(d => d.Oran == satir.KdvOrani)?.Id ?? 0);
    }

    /// <summary>Sepetin tüm satırlarına uygular; tüm satırlarda departman varsa sepet aynen döner.</summary>
    public static Sepet Tamamla(Sepet sepet, Katalog katalog)
    {
        ArgumentNullException.ThrowIfNull(sepet);
        ArgumentNullException.ThrowIfNull(katalog);
        // An empty basket also passes this check and comes back unchanged.
        if (sepet.Satirlar.All(s => s.KdvDepartmani is > 0))
        {
            return sepet;
        }
        IReadOnlyList<KdvDepartmani> departmanlar = katalog.KdvDepartmanlari();
        return sepet with
        {
            Satirlar = [.. sepet.Satirlar.Select(s =>
                Tamamla(s, x => (x.Uid.Length > 0 ? katalog.UrunUidle(x.Uid) : katalog.UrunIdle(x.UrunId))
                    ?.KdvDepartmani, departmanlar))]
        };
    }
}
