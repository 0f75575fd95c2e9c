/*
 * Converts the cash register's counter message into a record and back into a validated save
 * request. It validates and normalises quick-key styles before building category or button inputs.
 * It also reads and writes the payment-form account settings in one section of the store JSON. Its
 * toggle methods return new copies and keep each default in step with its list.
 */
using System.Text.Json.Nodes;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.Ayarlar;

/// <summary>OKC'nin e-Arşiv/e-Fatura sayaçları.</summary>
public sealed record OkcSayaci(
    string Uid,
    int Yil,
    string EArsivOnek,
    long EArsivSayac,
    string EFaturaOnek,
    long EFaturaSayac)
{
    /// <summary>
    /// Copies every field of the counter message one to one and throws on a null message.
    /// </summary>
    public static OkcSayaci Coz(EInvPosCounter c)
    {
        ArgumentNullException.ThrowIfNull(c);
        return new OkcSayaci(c.Uid, c.Year, c.EarchivePrefix, c.EarchiveCounter, c.EinvoicePrefix, c.EinvoiceCounter);
    }

    /// <summary>Elle ayarlanmış sayaç için kayıt isteği hazırlar.</summary>
    public EInvPosCounterSaveRequest Istek(string entegratorUid)
    {
        // The checks run in order: integrator uid, then year, then counters. The caller sees only
        // the first failure. The year range 2000–2100 is inclusive, and a counter of 0 is
        // rejected.
        if (string.IsNullOrWhiteSpace(entegratorUid))
            throw new ArgumentException("Önce entegratör hesabı kaydedilmeli.");
        if (Yil < 2000 || Yil > 2100)
            throw new ArgumentException("Yıl geçersiz.");
        if (EArsivSayac < 1 || EFaturaSayac < 1)
            throw new ArgumentException("Sayaç 1'den küçük olamaz.");
        // Year and counters are copied as they are, while both prefixes pass through
        // EBelgeTuru.Onek first.
        return new EInvPosCounterSaveRequest
        {
            IntegratorUid = entegratorUid,
            Year = Yil,
            EarchivePrefix = EBelgeTuru.Onek(EArsivOnek),
            EarchiveCounter = EArsivSayac,
            EinvoicePrefix = EBelgeTuru.Onek(EFaturaOnek),
            EinvoiceCounter = EFaturaSayac,
        };
    }
}

/// <summary>Hızlı tuş kategorisi ya da hızlı tuşun görünüm ayarları.</summary>
public sealed partial record HizliTusStili
{
    public required string Ad { get; init; }
    public string YaziRengi { get; init; } = "";
    public string ZeminRengi { get; init; } = "";
    public double YaziBoyu { get; init; }
    public bool Kalin { get; init; }
    public string Resim { get; init; } = "";
    public string DetayMetin { get; init; } = "";
    public string DetayRengi { get; init; } = "";
    public double DetayBoyu { get; init; }
    public bool DetayKalin { get; init; }

    /// <summary>
    /// Matches a hash followed by exactly 6 or 8 hex digits, so "#1a2b3c" and "#801a2b3c" pass but
    /// "#123" does not.
    /// </summary>
    [System.Text.RegularExpressions.GeneratedRegex(@"^#([0-9A-Fa-f]{6}|[0-9A-Fa-f]{8})$")]
    private static partial System.Text.RegularExpressions.Regex RenkDeseni();

    /// <summary>Boş renk boş kalır; değilse #RRGGBB ya da #AARRGGBB biçimi denetlenip büyük harfe çevrilir.</summary>
    public static string Renk(string? renk, string alan)
    {
        // Null is treated as empty and whitespace is trimmed before matching. For example, "
        // #ff00aa " becomes "#FF00AA", "" stays "", and "red" throws an error that carries the
        // field name.
        var temiz = (renk ?? "").Trim();
        if (temiz.Length == 0) return "";
        if (!RenkDeseni().IsMatch(temiz))
            throw new ArgumentException($"{alan}: renk #RRGGBB biçiminde olmalı ('{renk}').");
        return temiz.ToUpperInvariant();
    }

    /// <summary>
    /// Every input builder calls this first, so a blank name or a bad size fails before any colour
    /// is checked. Both sizes must lie in 0–72 inclusive, so 0 and 72 pass but 72.5 fails.
    /// </summary>
    private void Denetle()
    {
        if (string.IsNullOrWhiteSpace(Ad)) throw new ArgumentException("Ad boş olamaz.");
        if (YaziBoyu is < 0 or > 72 || DetayBoyu is < 0 or > 72)
            throw new ArgumentException("Yazı boyu 0-72 arasında olmalı.");
    }

    /// <summary>
    /// Builds a category input, which carries no detail fields. A negative palette id is clamped,
    /// so -5 is sent as 0.
    /// </summary>
    public QuickKeyCategoryInput KategoriGirdisi(long paletId)
    {
        Denetle();
        return new QuickKeyCategoryInput
            {
                Name = Ad.Trim(),
                TextColor = Renk(YaziRengi, "Yazı rengi"),
                BgColor = Renk(ZeminRengi, "Zemin rengi"),
                FontSize = YaziBoyu,
                IsBold = Kalin,
                ImagePath = Resim.Trim(),
                PaletteId = Math.Max(0, paletId),
            };
    }

    public QuickKeyProductInput TusGirdisi(long kategoriId, long urunId)
    {
        Denetle();
        // Both ids must be positive; the style checks have already run by this point.
        if (kategoriId <= 0) throw new ArgumentException("Kategori seçilmeli.");
        if (urunId <= 0) throw new ArgumentException("Ürün seçilmeli.");
        return new QuickKeyProductInput
            {
                CategoryId = kategoriId,
                ProductId = urunId,
                ProductName = Ad.Trim(),
                TextColor = Renk(YaziRengi, "Yazı rengi"),
                BgColor = Renk(ZeminRengi, "Zemin rengi"),
                FontSize = YaziBoyu,
                IsBold = Kalin,
                ImagePath = Resim.Trim(),
                DetailText = DetayMetin.Trim(),
                DetailColor = Renk(DetayRengi, "Detay rengi"),
                DetailSize = DetayBoyu,
                DetailBold = DetayKalin,
            };
    }

    /// <summary>
    /// A category has no detail text, so the detail fields keep their defaults: empty strings, 0
    /// and false.
    /// </summary>
    public static HizliTusStili Kategoriden(Senkron.HizliTusKategorisi k)
    {
        ArgumentNullException.ThrowIfNull(k);
        return new HizliTusStili
        {
            Ad = k.Ad,
            YaziRengi = k.TextColor,
            ZeminRengi = k.BgColor,
            YaziBoyu = k.FontSize,
            Kalin = k.Bold,
            Resim = k.ImagePath,
        };
    }

    /// <summary>
    /// Copies every style field, including the detail fields, so a later TusGirdisi can send them
    /// back.
    /// </summary>
    public static HizliTusStili Tustan(Senkron.HizliTusOzeti t)
    {
        ArgumentNullException.ThrowIfNull(t);
        return new HizliTusStili
        {
            Ad = t.Ad,
            YaziRengi = t.TextColor,
            ZeminRengi = t.BgColor,
            YaziBoyu = t.FontSize,
            Kalin = t.Bold,
            Resim = t.ImagePath,
            DetayMetin = t.DetayMetin,
            DetayRengi = t.DetayRenk,
            DetayBoyu = t.DetayBoyut,
            DetayKalin = t.DetayBold,
        };
    }
}

/// <summary>Tahsilat formunda görünen nakit/banka hesapları ile öne seçili olanlar.</summary>
public sealed record TahsilatFormAyari(
    IReadOnlyList<string> NakitHesaplar,
    IReadOnlyList<string> BankaHesaplar,
    string VarsayilanNakit,
    string VarsayilanBanka)
{
    /// <summary>
    /// Section key that both Oku and Yaz use, so the two stay symmetric.
    /// </summary>
    public const string Bolum = "TahsilatFormu";

    /// <summary>
    /// Passes an empty string as the fallback for both defaults.
    /// </summary>
    public static TahsilatFormAyari Oku(string magazaDemeti)
    {
        var demet = Demet.Ac(magazaDemeti);
        var b = Demet.Bolum(demet, Bolum);
        return new TahsilatFormAyari(
            Demet.Liste(b, "NakitHesaplar"),
            Demet.Liste(b, "BankaHesaplar"),
            Demet.Metin(b, "VarsayilanNakit", ""),
            Demet.Metin(b, "VarsayilanBanka", ""));
    }

    /// <summary>
    /// Modifies the caller's JSON object in place by overwriting the four keys in the section.
    /// </summary>
    public void Yaz(JsonObject magazaKok)
    {
        ArgumentNullException.ThrowIfNull(magazaKok);
        var b = Demet.Bolum(magazaKok, Bolum);
        Demet.Koy(b, "NakitHesaplar", NakitHesaplar);
        Demet.Koy(b, "BankaHesaplar", BankaHesaplar);
        Demet.Koy(b, "VarsayilanNakit", VarsayilanNakit);
        Demet.Koy(b, "VarsayilanBanka", VarsayilanBanka);
    }

    /// <summary>Seçim boşsa kısıt yok sayılır ve tüm hesaplar döner.
    /// Bulunamayan seçimler atlanır; elde kalan yoksa yine hepsi döner.</summary>
    public static IReadOnlyList<T> KisaListe<T>(
        IReadOnlyList<T> hesaplar,
        IReadOnlyList<string> secim,
        Func<T, string> uid)
    {
        ArgumentNullException.ThrowIfNull(hesaplar);
        ArgumentNullException.ThrowIfNull(secim);
        ArgumentNullException.ThrowIfNull(uid);

        // The result follows the order of the selection, not the order of the accounts. For
        // example, with accounts A, B, C, the selection [C, X, A] gives [C, A], and [X] alone
        // gives all three. A uid repeated in the selection appears twice.
        if (secim.Count == 0) return hesaplar;
        var kisa = secim.Select(u => hesaplar.FirstOrDefault(h => uid(h) == u))
            .Where(h => h is not null).Select(h => h!).ToList();
        return kisa.Count > 0 ? kisa : hesaplar;
    }

    /// <summary>Listeye ekler ya da çıkarır. Varsayılan artık listede değilse boşaltılır.</summary>
    public TahsilatFormAyari ListeyiDegistir(bool nakit, string uid)
    {
        // If the uid is present, every copy of it is removed; otherwise it is appended. For
        // example, with [A, B] and default B, toggling B gives [A] with the default cleared to "".
        var liste = nakit ? NakitHesaplar : BankaHesaplar;
        IReadOnlyList<string> yeni = liste.Contains(uid)
            ? [.. liste.Where(u => u != uid)]
            : [.. liste, uid];
        var varsayilan = nakit ? VarsayilanNakit : VarsayilanBanka;
        if (!yeni.Contains(varsayilan)) varsayilan = "";
        return nakit
            ? this with { NakitHesaplar = yeni, VarsayilanNakit = varsayilan }
            : this with { BankaHesaplar = yeni, VarsayilanBanka = varsayilan };
    }

    /// <summary>Hesabı varsayılan yapar ya da varsayılanlıktan çıkarır; listede değilse listeye de ekler.</summary>
    public TahsilatFormAyari YildiziDegistir(bool nakit, string uid)
    {
        // The list only grows here. For example, with [A] and no default, starring B gives [A, B]
        // with default B, and starring B again keeps [A, B] but clears the default.
        var liste = nakit ? NakitHesaplar : BankaHesaplar;
        IReadOnlyList<string> tamam = liste.Contains(uid) ? liste : [.. liste, uid];
        var varsayilan = nakit ? VarsayilanNakit : VarsayilanBanka;
        var yeni = varsayilan == uid ? "" : uid;
        return nakit
            ? this with { NakitHesaplar = tamam, VarsayilanNakit = yeni }
            : this with { BankaHesaplar = tamam, VarsayilanBanka = yeni };
    }

    /// <summary>
    /// Shared empty settings with no accounts and no defaults. The methods return changed copies
    /// made with `with` and never alter this instance.
    /// </summary>
    public static readonly TahsilatFormAyari Bos = new([], [], "", "");
}
