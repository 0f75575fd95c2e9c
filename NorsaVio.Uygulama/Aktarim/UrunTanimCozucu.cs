/*
 * Resolves the category path and VAT field of import rows against definitions loaded once at
 * construction. Paths and names are compared through one normalised key. A path that is missing is
 * built one level at a time through the creation callback. New categories and codes are added to
 * the instance's dictionaries, so later rows in the same import reuse them instead of creating
 * them again.
 */
using System.Globalization;
using System.Text;
using ZalvoTro.Sozlesme.V1;
using NorsaVio.Uygulama.Senkron;

namespace NorsaVio.Uygulama.Aktarim;

/// <summary>
/// Aktarım satırındaki kategori yolunu (">" ile ayrılmış yol, ör. "Ev>Banyo>Lavabo") ve
/// KDV alanını çözen terimsiz çözücü.
/// </summary>
/// <remarks>
/// Yol ağaçta aranır, yoksa eksik parçalar sırayla oluşturulur ve o kategori kullanılır; aynı
/// aktarımdaki satırlar çözücünün kendi önbelleğini paylaşır. KDV önce koda, sonra orana göre
/// çözülür; tanımda yoksa çözülemez sayılır.
/// </remarks>
public sealed class UrunTanimCozucu
{
    /// <summary>
    /// Maps a normalised full path such as "ev&gt;banyo" to a category id.
    /// </summary>
    private readonly Dictionary<string, long> _yollar = new(StringComparer.Ordinal);
    /// <summary>
    /// Maps a normalised single name to an id, or to -1 when more than one category has that name.
    /// </summary>
    private readonly Dictionary<string, long> _adlar = new(StringComparer.Ordinal);
    /// <summary>
    /// Holds every code in use, compared without regard to case, so that KodUret never hands out a
    /// code twice.
    /// </summary>
    private readonly HashSet<string> _kodlar = new(StringComparer.OrdinalIgnoreCase);
    private readonly IReadOnlyList<KdvDepartmani> _kdvler;
    private readonly Func<ProductCategoryInput, Task<long>> _olustur;

    /// <summary>
    /// Var olan kategoriler tam yol anahtarıyla ve adla önbelleğe alınır; kodları da tutulur ki
    /// yeni kod üretilirken çakışmasın.
    /// </summary>
    public UrunTanimCozucu(
        IEnumerable<ProductCategory> kategoriler,
        IEnumerable<KdvDepartmani> kdvler,
        Func<ProductCategoryInput, Task<long>> olustur)
    {
        ArgumentNullException.ThrowIfNull(kategoriler);
        ArgumentNullException.ThrowIfNull(kdvler);
        ArgumentNullException.ThrowIfNull(olustur);

        _kdvler = kdvler.ToList();
        _olustur = olustur;
        foreach (ProductCategory c in kategoriler)
        {
            // When FullName is missing or empty, the bare name is used as the key, so that
            // category is treated as a top-level path.
            _yollar[YolAnahtari(c.HasFullName && c.FullName.Length > 0 ? c.FullName : c.Name)] = c.Id;
            Ad(Sadelestir(c.Name), c.Id);
            _kodlar.Add(c.Code);
        }
    }

    /// <summary>
    /// Karşılaştırma anahtarı: Türkçe kurala göre küçük harfe çevirir, Türkçe harfleri sadeleştirir
    /// ve yalnız a-z ile 0-9 karakterlerini bırakır.
    /// </summary>
    public static string Sadelestir(string s)
    {
        // The tr-TR rules lower "I" to "ı" and "İ" to "i" before mapping. For example "İstanbul
        // Çarşı" becomes "istanbulcarsi"; spaces and any other characters are dropped.
        var sb = new StringBuilder(s?.Length ?? 0);
        string ham = (s ?? "").ToLower(CultureInfo.GetCultureInfo("tr-TR"));
        foreach (char ch in ham)
        {
            char c = ch switch
            {
                'ı' => 'i', 'ğ' => 'g', 'ü' => 'u', 'ş' => 's', 'ö' => 'o', 'ç' => 'c',
                _ => ch,
            };
            if ((c >= 'a' && c <= 'z') || (c >= '0' && c <= '9')) sb.Append(c);
        }
        return sb.ToString();
    }

    /// <summary>
    /// Parts are trimmed and empty ones are removed, so " Ev &gt; &gt; Banyo" gives "Ev" and
    /// "Banyo".
    /// </summary>
    private static string[] Parcalar(string yol) =>
        yol.Split(['>'], StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);

    private static string YolAnahtari(string yol) =>
        string.Join('>', Parcalar(yol).Select(Sadelestir).Where(p => p.Length > 0));

    /// <summary>
    /// The second occurrence of a name sets -1, and any later ones keep it at -1, because the key
    /// already exists.
    /// </summary>
    private void Ad(string ad, long id) =>
        _adlar[ad] = _adlar.ContainsKey(ad) ? -1 : id; // çakışan ad = belirsiz, bilerek atlanır

    /// <summary>
    /// Kategori yolunu çözer: tam yol önbellekte varsa o, tek parçalı yolda ad benzersizse o
    /// kategori döner; yoksa parçalar sırayla aranır, bulunmayan parça bir üstündekinin altına
    /// oluşturulur. Boş ya da çözülemeyen yol ArgumentException fırlatır.
    /// </summary>
    public async Task<long> KategoriAsync(string yol)
    {
        string[] parcalar = Parcalar(yol ?? "");
        if (parcalar.Length == 0) throw new ArgumentException("Kategori yolu boş.", nameof(yol));

        // Tam yol önbellekte varsa doğrudan döner.
        if (_yollar.TryGetValue(YolAnahtari(yol), out long hazir)) return hazir;

        // Tek parçalı yol: ad benzersizse o kategori.
        if (parcalar.Length == 1 && _adlar.TryGetValue(Sadelestir(parcalar[0]), out long tek) && tek > 0)
            return tek;

        // A parent id of 0 means the category is created at the top level.
        long ust = 0;
        string biriken = "";
        foreach (string parca in parcalar)
        {
            string sade = Sadelestir(parca);
            // Parts that normalise to nothing are skipped here in the same way as in YolAnahtari,
            // so the prefixes built here line up with the cached keys.
            if (sade.Length == 0) continue;
            biriken = biriken.Length == 0 ? sade : biriken + ">" + sade;

            if (_yollar.TryGetValue(biriken, out long var)) { ust = var; continue; }

            // The new category keeps the part's original text as its name; only the lookup key is
            // normalised.
            long h = await _olustur(new ProductCategoryInput
            {
                ParentId = ust, Scope = 0, Code = KodUret(parca), Name = parca, Status = true,
            }).ConfigureAwait(false);
            // A non-positive id from the callback is treated as a failed creation.
            if (h <= 0) throw new InvalidOperationException($"'{parca}' kategorisi oluşturulamadı.");
            // Caching the new prefix lets later rows reuse it. Adding its name can make a
            // previously unique name ambiguous.
            _yollar[biriken] = h; Ad(sade, h); ust = h;
        }

        // This is reached when every part normalises to empty, for example "???".
        if (ust <= 0) throw new ArgumentException($"Kategori yolu çözülemedi: '{yol}'.", nameof(yol));
        return ust;
    }

    private string KodUret(string ad)
    {
        // For example "Banyo Aksesuarları" becomes "BANYOAKSESUARLARI", then "BANYOAKSESUA" after
        // trimming to 12 characters; if that code is taken, "-2", "-3" and so on are tried.
        string taban = Sadelestir(ad).ToUpperInvariant();
        if (taban.Length > 12) taban = taban.Substring(0, 12);
        if (taban.Length == 0) taban = "KTG";
        string kod = taban;
        for (int i = 2; _kodlar.Contains(kod); i++) kod = $"{taban}-{i}";
        // The code is reserved as soon as it is produced, even if the creation that uses it later
        // fails.
        _kodlar.Add(kod);
        return kod;
    }

    /// <summary>Satırın KDV alanını çözer (kod önce, sonra oran). Tanımda yoksa null (çözülemedi).</summary>
    public KdvDepartmani? Kdv(string oranHam, string kodHam) => KdvBul(_kdvler, oranHam, kodHam);

    /// <summary>
    /// Saf KDV çözücü (önbellek/sunucu bağı yok, doğrudan test edilir): önce koda, sonra orana göre
    /// arar; oran "%20" gibi gelirse % işareti atılıp çözülür.
    /// </summary>
    public static KdvDepartmani? KdvBul(
        IEnumerable<KdvDepartmani> kdvler, string oranHam, string kodHam)
    {
        ArgumentNullException.ThrowIfNull(kdvler);
        // The input is copied to a list only when it is not one already, so the lookups below do
        // not enumerate it again.
        IReadOnlyList<KdvDepartmani> liste = kdvler as IReadOnlyList<KdvDepartmani> ?? kdvler.ToList();

        string kod = Sadelestir(kodHam ?? "");
        if (kod.Length > 0)
        {
            // Codes are compared in their normalised form, and the first match wins over any rate
            // match.
            KdvDepartmani? bulunan = liste.FirstOrDefault(d => Sadelestir(d.Kod) == kod);
            if (bulunan != null) return bulunan;
        }

        // "%20" and " 20 % " both become "20".
        string ham = (oranHam ?? "").Trim().Trim('%').Trim();
        if (ham.Length == 0) return null;
        decimal oran;
        // Text that fails to parse with an ArgumentException means no VAT match; other exceptions
        // are passed on.
        try { oran = KartAktarimi.ParaCoz(ham); }
        catch (ArgumentException) { return null; }
        // Rates are compared exactly as decimals, and the first matching definition is returned.
        return liste.FirstOrDefault(d => d.Oran == oran);
    }
}
