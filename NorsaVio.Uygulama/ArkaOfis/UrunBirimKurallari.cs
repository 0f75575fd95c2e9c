/*
 * Groups a product's unit rows into tabs, merges extra barcodes and barcoded unit rows into one
 * list, offers the company units the product does not use yet, and builds the save request for
 * adding or clearing a unit barcode. Unit names are compared through a trimmed key lowercased with
 * Turkish rules, so grouping, lookup and filtering agree on which names are the same unit. The
 * tabs returned by Gruplar are the input for DigerBirimler, Grup, BarkodIstegi and
 * BarkodSilIstegi. A null request means there is nothing to send.
 */
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.ArkaOfis;

/// <summary>
/// Ürün kaydındaki birim denetçisinin kuralları.
///
/// Ağ çağrısı yapılmaz: kurallar yapılacak işi
/// (<see cref="ZalvoTro.Sozlesme.V1.ProductUnitSaveRequest"/>) döndürür,
/// çağıran onu sunucuya iletir.
/// </summary>
public static class UrunBirimKurallari
{
    /// <summary>Türkçe küçük harf karşılaştırması için kültür.</summary>
    private static readonly System.Globalization.CultureInfo Tr =
        System.Globalization.CultureInfo.GetCultureInfo("tr-TR");

    /// <summary>
    /// Karşılaştırma anahtarı.
    /// </summary>
    /// <param name="s">Birim adı veya taban birimi (null olabilir).</param>
    /// <returns>Türkçe kurallarıyla küçültülmüş, kırpılmış anahtar.</returns>
    private static string Anahtar(string s) => (s ?? "").Trim().ToLower(Tr);

    /// <summary>
    /// Birim satırlarından sekme şeridi.
    /// </summary>
    /// <remarks>Birimi boş olan satırlar bu şeridin dışındadır.</remarks>
    /// <param name="birimler">Ürünün birim satırları.</param>
    /// <returns>Sekmeler ilk görüldükleri sırayla.</returns>
    public static IReadOnlyList<UrunBirimGrubu> Gruplar(IEnumerable<UrunBirimi> birimler)
    {
        // A null sequence throws here, while null elements would fail later at b.Birim.
        ArgumentNullException.ThrowIfNull(birimler);

        // siralar records each key in first-seen order, so the tab order does not depend on the
        // dictionary's enumeration order.
        var siralar = new List<string>();
        // Each key keeps the display name and multiplier of its first row. Later rows are only
        // appended, so " koli " ×24 after "Koli" ×12 joins the tab shown as "Koli" with ×12.
        var harita = new Dictionary<string, (string Goruntulenen, decimal Carpan, List<UrunBirimi> Satirlar)>();
        foreach (var b in birimler)
        {
            // Anahtar turns a null unit into an empty key, so null units are skipped here as well.
            var a = Anahtar(b.Birim);
            // Boş birimli satır taban birimdir, sekme değil.
            if (a.Length == 0)
                continue;

            // The tuple holds a reference to the list, so adding through the copy in g updates the
            // stored group.
            if (harita.TryGetValue(a, out var g))
            {
                g.Satirlar.Add(b);
                continue;
            }
            // The display name is trimmed but keeps its original case, unlike the key.
            harita[a] = (b.Birim.Trim(), b.Carpan, new List<UrunBirimi> { b });
            siralar.Add(a);
        }

        var cikti = new List<UrunBirimGrubu>();
        cikti.AddRange(siralar.Select(k =>
            new UrunBirimGrubu(harita[k].Goruntulenen, harita[k].Carpan, harita[k].Satirlar)));
        return [.. cikti];
    }

    /// <summary>
    /// Barkod satırlarını tek listede toplar: önce ek barkodlar (çarpan 1),
    /// sonra yalnız barkodu dolu olan birim satırları (kendi çarpanıyla).
    /// </summary>
    /// <param name="yardimcilar">Ek barkodlar.</param>
    /// <param name="birimler">Ürünün birim satırları.</param>
    /// <returns>Barkod satırları.</returns>
    public static IReadOnlyList<BarkodSatiri> BarkodSatirlari(
        IEnumerable<YardimciBarkod> yardimcilar,
        IEnumerable<UrunBirimi> birimler)
    {
        var cikti = new List<BarkodSatiri>();
        // Extra barcodes get an empty unit and a multiplier of 1. BarkodSilIstegi relies on that
        // empty unit to recognise them.
        cikti.AddRange(yardimcilar.Select(b => new BarkodSatiri(b.Uid, b.Barkod, "", 1)));
        cikti.AddRange(
            birimler.Where(b => b.Barkod.Length > 0)
                    .Select(b => new BarkodSatiri(b.Uid, b.Barkod, b.Birim, b.Carpan)));
        return [.. cikti];
    }

    /// <summary>
    /// Firmanın tanımladığı birimlerden, ürünün taban birimi ve sekmeleri dışında
    /// kalanlar. Boş birimler atlanır, tekrarlar Türkçe küçük-harf duyarsız elenir.
    /// </summary>
    /// <param name="firmaBirimleri">Firmanın tanımladığı birimler.</param>
    /// <param name="tabanBirim">Ürünün mevcut taban birimi.</param>
    /// <param name="gruplar">Ürünün mevcut sekmeleri.</param>
    /// <returns>Sunulacak diğer birimler.</returns>
    public static IReadOnlyList<string> DigerBirimler(
        IEnumerable<string> firmaBirimleri,
        string tabanBirim,
        IEnumerable<UrunBirimGrubu> gruplar)
    {
        // dolu is seeded with every tab key plus the base unit's key. HashSet.Add returns false
        // for a key that is already there, so the filter below both drops taken units and removes
        // later duplicates.
        var dolu = new HashSet<string>(gruplar.Select(g => Anahtar(g.Birim))) { Anahtar(tabanBirim) };
        var cikti = new List<string>();
        // For example, with company units "Paket", "PAKET" and "Koli", and a tab "koli", the
        // result is only "Paket", spelled as it was first seen.
        cikti.AddRange(firmaBirimleri.Where(b => !string.IsNullOrWhiteSpace(b) && dolu.Add(Anahtar(b))));
        return [.. cikti];
    }

    /// <summary>
    /// Verilen birimin sekmesi (büyük-küçük harf önemsiz).
    /// </summary>
    public static UrunBirimGrubu Grup(IEnumerable<UrunBirimGrubu> gruplar, string birim) =>
        birim is null ? null : gruplar.FirstOrDefault(g => Anahtar(g.Birim) == Anahtar(birim));

    /// <summary>
    /// "Barkod ekle" kuralları: barkod girilmemişse hata; birim yoksa istek yok;
    /// birim sekmelerden birininki ise o sekmenin çarpanıyla barkod isteği;
    /// değilse yeni birim + barkod satırı (<see cref="UrunBirimi.Girdi"/>).
    /// </summary>
    public static ProductUnitSaveRequest BarkodIstegi(
        string urunUid, string barkod, string birim,
        IReadOnlyList<UrunBirimGrubu> gruplar, string yeniCarpan, string tabanBirim)
    {
        // This check comes before the null-unit check, so an empty barcode throws even when no
        // unit was chosen.
        if (string.IsNullOrWhiteSpace(barkod))
            throw new ArgumentException("Barkod boş olamaz.");
        // An empty but non-null unit matches no tab, because tabs never have an empty key, and
        // falls through to the new-unit path.
        if (birim is null)
            return null;

        var grup = Grup(gruplar, birim);
        // When a tab matches, its own name and multiplier are used and yeniCarpan is ignored.
        if (grup is not null)
        {
            // Barkodsuz bir mevcut satır varsa barkod ona yazılır; değilse aynı
            // birimden yeni barkod satırı.
            var bosSatir = grup.Satirlar.FirstOrDefault(s => s.Barkod.Length == 0);
            // Uid is empty when every row in the tab already has a barcode. The barcode is sent
            // trimmed.
            return new ProductUnitSaveRequest
            {
                ProductUid = urunUid,
                Uid = bosSatir?.Uid ?? "",
                Unit = grup.Birim,
                Multiply = Para.Yaz(grup.Carpan),
                Barcode = barkod.Trim(),
            };
        }

        // Yeni birim.
        return UrunBirimi.Girdi(urunUid, birim, yeniCarpan, barkod, tabanBirim, null);
    }

    /// <summary>
    /// Bir birim satırının barkodunu boşaltan istek.
    ///
    /// <para>Ek barkodlar için, satırın sekmesi bulunamazsa ya da sekmede birden
    /// çok satır varsa null döner.</para>
    /// </summary>
    public static ProductUnitSaveRequest BarkodSilIstegi(
        string urunUid, BarkodSatiri satir, IReadOnlyList<UrunBirimGrubu> gruplar)
    {
        ArgumentNullException.ThrowIfNull(satir);
        // Rows with an empty unit are the ones BarkodSatirlari built from extra barcodes.
        if (satir.Birim.Length == 0)
            return null; // yardımcı barkod

        // The tab is found by the row's Uid, not by its unit name.
        var grup = gruplar.FirstOrDefault(x => x.Satirlar.Any(s => s.Uid == satir.Uid));
        // The pattern rejects both a missing tab and a tab with more than one row.
        if (grup is not { Satirlar.Count: 1 })
            return null;

        // Sending the row's own Uid with an empty barcode updates that row in place.
        return new ProductUnitSaveRequest
        {
            ProductUid = urunUid,
            Uid = satir.Uid,
            Unit = grup.Birim,
            Multiply = Para.Yaz(grup.Carpan),
            Barcode = "", // birim satırı kalır, barkodu boşalır
        };
    }

    /// <summary>
    /// Çarpanı biçimlendirir: "×12".
    /// Üç ondalığa kadar, gereksiz sıfırlar kırpılmış.
    /// </summary>
    public static string Carpim(decimal c) =>
        "×" + c.ToString("0.###", Tr);
}
