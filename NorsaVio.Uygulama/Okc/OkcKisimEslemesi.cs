/*
 * Resolves sale lines to the sections of a fiscal register and checks department-to-section
 * assignments, using pure functions over in-memory lists. Cihazin narrows all mappings to one
 * register's serial number. Coz uses that subset to pick a section for each basket line, or
 * returns a reason when it cannot, and EngelMesaji condenses those reasons into one message.
 * Denetle checks a proposed assignment, and Planla turns an assignment that passed the check into
 * records to save and Uids to delete.
 */
namespace NorsaVio.Uygulama.Okc;

using System.Globalization;
using NorsaVio.Uygulama.Satis;
using NorsaVio.Uygulama.Senkron;

/// <summary>
/// Yazarkasa kısım eşleştirmesi: <b>KDV departmanı → yazarkasa kısmı</b>. Her kayıt bir
/// cihazda (sicil no) bir KDV departmanını o cihazdaki kısmın numarası ve oranıyla birleştirir.
/// Yalnız saf kurallar; veri erişimi içermez.
/// </summary>
public sealed record OkcKisimEslemesi(string Uid, int CihazTipi, string SicilNo, long DepartmanId, int KisimNo,
                                      int KisimOrani)
{
    public const int ElleKisimSayisi = 8;

    /// <summary>Cihaz tipi kodu: 1 Hugin, 2 InPos, 3 TokenX30; 0 = bilinmiyor.</summary>
    public static int CihazTipiKodu(string marka) => (marka ?? "").Trim().ToLowerInvariant() switch
    {
        "hugin" => 1,
        "inpos" => 2,
        "tokenx30" => 3,
        _ => 0,
    };

    /// <summary>Bu cihaza ait eşlemeler (SicilNo, büyük/küçük harf duyarsız).</summary>
    public static IReadOnlyList<OkcKisimEslemesi> Cihazin(IEnumerable<OkcKisimEslemesi> hepsi, string sicilNo)
    {
        ArgumentNullException.ThrowIfNull(hepsi);
        var sn = (sicilNo ?? "").Trim();
        // A blank or null serial number returns an empty result without scanning, so records with
        // a blank SicilNo never match.
        if (sn.Length == 0) return Array.Empty<OkcKisimEslemesi>();
        var liste = new List<OkcKisimEslemesi>();
        // Both sides are trimmed and compared ignoring case, so a stored " ab12 " matches "AB12".
        liste.AddRange(hepsi.Where(e => string.Equals(e.SicilNo.Trim(), sn, StringComparison.OrdinalIgnoreCase)));
        return liste;
    }

    /// <summary>
    /// Satırı cihazın kısmına çözer. Departmanlı satırda departmanın eşlendiği kısım bulunur ve
    /// kısmın oranı satırın KDV oranıyla aynı olmalıdır; departmansız satırda aynı orandaki en
    /// küçük numaralı kısım seçilir. Çözülemezse kısım yerine neden döner.
    /// </summary>
    public static (int? KisimNo, string? Neden) Coz(
        SepetSatiri satir, IReadOnlyList<OkcKisimEslemesi> cihazin, IReadOnlyList<KdvDepartmani> departmanlar)
    {
        ArgumentNullException.ThrowIfNull(satir);
        ArgumentNullException.ThrowIfNull(cihazin);
        ArgumentNullException.ThrowIfNull(departmanlar);

        // Departmanlı satır: eşlenen kısmın oranı satırın oranıyla aynı olmalı
        int? dep = satir.KdvDepartmani;
        // Only a positive department id takes this path. A null or zero id falls through to the
        // rate-based search below.
        if (dep is > 0 and var depId)
        {
            var eslesmis = cihazin.FirstOrDefault(x => x.DepartmanId == depId);
            var etiket = departmanlar.FirstOrDefault(d => d.Id == depId)?.Etiket
                         ?? string.Create(CultureInfo.InvariantCulture, $"#{depId}");
            if (eslesmis is null) return ((int?)null, $"“{etiket}” departmanı bu yazarkasada bir kısma eşlenmemiş");
            // A department line never falls back to matching by rate. For example, a line at 18
            // mapped to section 2 at 20 returns no section and a reason.
            if (eslesmis.KisimOrani != satir.KdvOrani)
                return ((int?)null, string.Create(CultureInfo.InvariantCulture, $"“{etiket}” departmanının oranı (%{satir.KdvOrani:0.##}) yazarkasadaki {eslesmis.KisimNo}. kısmın oranından (%{eslesmis.KisimOrani}) farklı"));
            return (eslesmis.KisimNo, null);
        }
        // Departmansız satır: yazarkasada aynı orandaki ilk kısım aranır
        var oranliKisim = cihazin.Where(x => x.KisimOrani == satir.KdvOrani).OrderBy(x => x.KisimNo).FirstOrDefault();
        // When several sections share a rate, the lowest number wins: if sections 3 and 5 are both
        // at 10, a 10% line resolves to 3.
        if (oranliKisim is not null)
            return (oranliKisim.KisimNo, null);
        return ((int?)null, string.Create(CultureInfo.InvariantCulture, $"%{satir.KdvOrani:0.##} oranı bu yazarkasada hiçbir kısma eşlenmemiş"));
    }

    /// <summary>Eşleştirme eksikliği mesajı: ilk üç neden ve kalan neden sayısı.</summary>
    public static string EngelMesaji(IReadOnlyList<string> nedenler)
    {
        ArgumentNullException.ThrowIfNull(nedenler);
        // Repeated reasons from many lines collapse to one before they are counted.
        var liste = nedenler.Distinct().ToList();
        // With five distinct reasons, the first three are joined and the suffix reports the
        // remaining two. With three or fewer reasons there is no suffix.
        var sonEk = liste.Count > 3 ? $" (ve {liste.Count - 3} neden daha)" : "";
        return "Yazarkasa KDV eşleştirmesi eksik: " + string.Join("; ", liste.Take(3)) + sonEk +
               ". KDV Departmanları → Yazarkasa Eşleştirme penceresinden eşleştirin.";
    }

    /// <summary>
    /// Atama denetimi: her departman bir kısma atanmış mı, atanan kısım yazarkasada var mı ve
    /// oranı departmanın oranıyla eşit mi? Boş liste = sorun yok; aksi her sorun için ayrı bir neden.
    /// </summary>
    public static IReadOnlyList<string> Denetle(
        IReadOnlyList<KdvDepartmani> departmanlar, IReadOnlyDictionary<long, int> atama,
        IReadOnlyList<OkcKisim> kisimlar)
    {
        ArgumentNullException.ThrowIfNull(departmanlar);
        ArgumentNullException.ThrowIfNull(atama);
        ArgumentNullException.ThrowIfNull(kisimlar);
        var nedenler = new List<string>();
        // An empty section list is reported once, but the loop still runs, so every assigned
        // department also gets a missing-section reason.
        if (kisimlar.Count == 0) nedenler.Add("Yazarkasanın kısımları okunmadı ya da girilmedi.");
        foreach (var d in departmanlar)
        {
            // A missing key and a section number of zero or below both count as unassigned, and no
            // further checks run for that department.
            if (!atama.TryGetValue(d.Id, out var no) || no <= 0)
            {
                nedenler.Add($"“{d.Etiket}” bir kısma atanmadı.");
                continue;
            }
            var k = kisimlar.FirstOrDefault(x => x.No == no);
            if (k is null) nedenler.Add(string.Create(CultureInfo.InvariantCulture, $"“{d.Etiket}”: yazarkasada {no}. kısım yok."));
            else if (k.Oran != d.Oran) nedenler.Add(string.Create(CultureInfo.InvariantCulture, $"“{d.Etiket}”: {no}. kısmın oranı %{k.Oran}, departmanın oranı %{d.Oran} — oranlar eşit olmalı."));
        }
        return nedenler;
    }

    /// <summary>Kaydetme planı: atama → kayıt listesi (mevcut kaydın Uid'si korunur); artık listede olmayan departmanların eski kayıtlarının Uid'leri silinir.</summary>
    public static (IReadOnlyList<OkcKisimEslemesi> Kayit, IReadOnlyList<string> Silinen) Planla(
        IReadOnlyList<KdvDepartmani> departmanlar, IReadOnlyDictionary<long, int> atama, IReadOnlyList<OkcKisim> kisimlar,
        IReadOnlyList<OkcKisimEslemesi> cihazinMevcut, int cihazTipi, string sicilNo)
    {
        ArgumentNullException.ThrowIfNull(departmanlar);
        ArgumentNullException.ThrowIfNull(atama);
        ArgumentNullException.ThrowIfNull(kisimlar);
        ArgumentNullException.ThrowIfNull(cihazinMevcut);
        var kayit = departmanlar.Select(d => {
            // Every department must be in atama and point at an existing section, which an empty
            // result from Denetle ensures. Otherwise the indexer throws KeyNotFoundException or
            // First throws InvalidOperationException.
            var k = kisimlar.First(x => x.No == atama[d.Id]);
            var mevcut = cihazinMevcut.FirstOrDefault(m => m.DepartmanId == d.Id);
            // A department already mapped on this register keeps its Uid, and one without a
            // mapping gets an empty Uid. The saved rate is taken from the section, not from the
            // department.
            return new OkcKisimEslemesi(mevcut?.Uid ?? "", cihazTipi, sicilNo.Trim(), d.Id, k.No, k.Oran);
        }).ToList();
        var ids = departmanlar.Select(d => d.Id).ToHashSet();
        var silinen = new List<string>();
        // Only records whose department has left the list are deleted. Remaining departments carry
        // their Uid into the save list instead.
        silinen.AddRange(cihazinMevcut.Where(m => !ids.Contains(m.DepartmanId)).Select(m => m.Uid));
        return (kayit, silinen);
    }
}
