/*
 * Turns the server's flat category list into indented display rows and safe parent choices.
 * Satirlar builds an id-to-parent map once, filters by status and search text, and derives each
 * row's depth from that map. UstSecenekleri filters the same list by each category's ParentStr.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace NorsaVio.Uygulama.ArkaOfis;

/// <summary>Kategori ağacı işlemleri.</summary>
public static partial class KategoriAgaci
{
    /// <summary>
    /// Lowercasing with Turkish rules maps "I" to "ı" and "İ" to "i", on both the search text and
    /// the fields.
    /// </summary>
    private static readonly CultureInfo Tr = CultureInfo.GetCultureInfo("tr-TR");

    /// <summary>Tam yol adı; yoksa kategorinin kendi adı.</summary>
    public static string TamAd(ZalvoTro.Sozlesme.V1.ProductCategory k)
    {
        ArgumentNullException.ThrowIfNull(k);
        return k.HasFullName && k.FullName.Length > 0 ? k.FullName : k.Name;
    }

    /// <summary>Servisteki alan senkronu ve seçim kutuları için küçük özet.</summary>
    public static Senkron.UrunKategorisi Ozet(ZalvoTro.Sozlesme.V1.ProductCategory k)
    {
        ArgumentNullException.ThrowIfNull(k);
        return new Senkron.UrunKategorisi(k.Uid, k.Id, k.HasParentId ? k.ParentId : 0L, k.Code, k.Name,
            k.HasFullName ? k.FullName : k.Name);
    }

    /// <summary>Sunucudan gelen düz listeyi ağaç olarak numaralar; arama düz listeye iner.</summary>
    public static IReadOnlyList<KategoriSatiri> Satirlar(IReadOnlyList<ZalvoTro.Sozlesme.V1.ProductCategory> liste,
        string? arama, KategoriDurumSuzgeci durum)
    {
        ArgumentNullException.ThrowIfNull(liste);
        var ustler = new Dictionary<long, long>();
        foreach (var c in liste) ustler[c.Id] = c.HasParentId ? c.ParentId : 0L;
        var q = (arama ?? "").Trim().ToLower(Tr);

        int Derinlik(long id)
        {
            int d = 0;
            // Walks up through parents that are present in the list. With A(1, root), B(2, parent
            // 1) and C(3, parent 2), Derinlik(3) visits 2 and then 1, and returns 2. A parent
            // missing from the list ends the walk, and the cap of 20 stops it when parent ids form
            // a cycle.
            for (var p = ustler.GetValueOrDefault(id); p > 0 && ustler.ContainsKey(p) && d < 20; d++, p = ustler.GetValueOrDefault(p)) { }
            return d;
        }

        bool Durum(ZalvoTro.Sozlesme.V1.ProductCategory c) => durum switch
        {
            KategoriDurumSuzgeci.Aktif => c.Status,
            KategoriDurumSuzgeci.Pasif => !c.Status,
            _ => true
        };

        bool Uyar(ZalvoTro.Sozlesme.V1.ProductCategory c) =>
            q.Length == 0 ||
            c.Name.ToLower(Tr).Contains(q, StringComparison.Ordinal) ||
            c.Code.ToLower(Tr).Contains(q, StringComparison.Ordinal) ||
            (c.HasFullName ? c.FullName : "").ToLower(Tr).Contains(q, StringComparison.Ordinal);

        // List order is kept. While searching, every row gets depth 0, so matches show flat.
        return liste
            .Where(Durum)
            .Where(Uyar)
            .Select(c => new KategoriSatiri(c, q.Length > 0 ? 0 : Derinlik(c.Id)))
            .ToList();
    }

    /// <summary>Düzeltilen kategorinin üstü seçilecek kategoriler; alt ağaç erişilmez (döngü önlenir).</summary>
    public static IReadOnlyList<ZalvoTro.Sozlesme.V1.ProductCategory> UstSecenekleri(
        IReadOnlyList<ZalvoTro.Sozlesme.V1.ProductCategory> liste, ZalvoTro.Sozlesme.V1.ProductCategory? duzeltilen)
    {
        ArgumentNullException.ThrowIfNull(liste);
        if (duzeltilen is null) return liste;
        // The pipes around the id keep id 7 ("|7|") from matching "|17|". The edited category
        // itself is removed by the separate Id check.
        var altAgac = "|" + duzeltilen.Id.ToString(CultureInfo.InvariantCulture) + "|";
        return liste.Where(c => c.Id != duzeltilen.Id &&
            !(c.HasParentStr ? c.ParentStr : "").Contains(altAgac, StringComparison.Ordinal)).ToList();
    }
}
