/*
 * Each class pairs properties tagged with GridProperty with a static Oku, which builds an editable
 * instance from stored settings, and a Yaz, which writes the instance back. TemelAyarlar,
 * MagazaAyarlari and BarkodKarakterleri work on sections of a shared JsonObject root. TeraziSatiri
 * rebuilds the scaleBarcodeDefs array on a store root, and YerelAyarlar copies values to and from
 * a KasaAyarlari object. Oku supplies a fallback for every value it reads. Each Yaz that validates
 * runs every check before its first write, so an ArgumentException leaves the target as it was.
 */
using BilesenSeti.Controls.Properties;
using NorsaVio.Uygulama.Ayarlar;
using NorsaVio.Uygulama.Depo;
using NorsaVio.Uygulama.Kuyruk;
using NorsaVio.Uygulama.Satis;
using NorsaVio.Uygulama.Tema;

namespace NorsaVio.Ayarlar;

/// <summary>
/// Firma bilgisi — ayarların "Temel" bölümü.
/// </summary>
public sealed class TemelAyarlar
{
    [GridProperty(DisplayNameKey = "Ayar.FirmaAdi", Category = "Firma", Order = 1)]
    public string FirmaAdi { get; set; } = "";

    [GridProperty(DisplayNameKey = "Ayar.VergiNo", Category = "Firma", Order = 2)]
    public string VergiNo { get; set; } = "";

    [GridProperty(DisplayNameKey = "Ayar.VergiDairesi", Category = "Firma", Order = 3)]
    public string VergiDairesi { get; set; } = "";

    [GridProperty(DisplayNameKey = "Ayar.Telefon", Category = "Iletisim", Order = 4)]
    public string Telefon { get; set; } = "";

    [GridProperty(DisplayNameKey = "Ayar.Gsm", Category = "Iletisim", Order = 5)]
    public string Gsm { get; set; } = "";

    [GridProperty(DisplayNameKey = "Ayar.Email", Category = "Iletisim", Order = 6)]
    public string Email { get; set; } = "";

    [GridProperty(DisplayNameKey = "Ayar.Adres", Category = "Adres", Order = 7,
        EditorKey = "MultilineText")]
    public string Adres { get; set; } = "";

    [GridProperty(DisplayNameKey = "Ayar.Il", Category = "Adres", Order = 8)]
    public string Il { get; set; } = "";

    [GridProperty(DisplayNameKey = "Ayar.Ilce", Category = "Adres", Order = 9)]
    public string Ilce { get; set; } = "";

    /// <summary>
    /// Every field falls back to an empty string, so a root without usable Temel values yields a
    /// blank model. Yaz rejects that model until the required fields are filled in.
    /// </summary>
    public static TemelAyarlar Oku(System.Text.Json.Nodes.JsonObject kok)
    {
        var t = Demet.Bolum(kok, "Temel");
        return new TemelAyarlar
        {
            FirmaAdi = Demet.Metin(t, "FirmaAdi", ""),
            VergiNo = Demet.Metin(t, "VergiNo", ""),
            VergiDairesi = Demet.Metin(t, "VergiDairesi", ""),
            Telefon = Demet.Metin(t, "Telefon", ""),
            Gsm = Demet.Metin(t, "Gsm", ""),
            Email = Demet.Metin(t, "Email", ""),
            Adres = Demet.Metin(t, "Adres", ""),
            Il = Demet.Metin(t, "Il", ""),
            Ilce = Demet.Metin(t, "Ilce", ""),
        };
    }

    /// <summary>Yalnız kendi bölümünü değiştirir.</summary>
    public void Yaz(System.Text.Json.Nodes.JsonObject kok)
    {
        // Required are the firm name, the tax number, the e-mail, and at least one of Telefon or
        // Gsm. The tax office, address, Il and Ilce may stay empty. Whitespace-only text counts as
        // empty, so a FirmaAdi of "  " throws here.
        if (string.IsNullOrWhiteSpace(FirmaAdi))
            throw new ArgumentException("Firma adı boş olamaz.");
        if (string.IsNullOrWhiteSpace(VergiNo))
            throw new ArgumentException("Vergi numarası boş olamaz.");
        if (string.IsNullOrWhiteSpace(Telefon) && string.IsNullOrWhiteSpace(Gsm))
            throw new ArgumentException("Telefon ya da GSM girilmeli.");
        if (string.IsNullOrWhiteSpace(Email))
            throw new ArgumentException("E-posta boş olamaz.");

        // This point is reached only after every check has passed. Each value is trimmed as it is
        // written, so " Kasa 1 " is stored as "Kasa 1".
        var t = Demet.Bolum(kok, "Temel");
        Demet.Koy(t, "FirmaAdi", FirmaAdi.Trim());
        Demet.Koy(t, "VergiNo", VergiNo.Trim());
        Demet.Koy(t, "VergiDairesi", VergiDairesi.Trim());
        Demet.Koy(t, "Telefon", Telefon.Trim());
        Demet.Koy(t, "Gsm", Gsm.Trim());
        Demet.Koy(t, "Email", Email.Trim());
        Demet.Koy(t, "Adres", Adres.Trim());
        Demet.Koy(t, "Il", Il.Trim());
        Demet.Koy(t, "Ilce", Ilce.Trim());
    }
}

/// <summary>Mağaza ayarları — ayarların "Magaza" bölümü.</summary>
public sealed class MagazaAyarlari
{
    [GridProperty(DisplayNameKey = "Ayar.MagazaKodu", Category = "Magaza", Order = 1)]
    public string MagazaKodu { get; set; } = "";

    [GridProperty(DisplayNameKey = "Ayar.MagazaAdi", Category = "Magaza", Order = 2)]
    public string MagazaAdi { get; set; } = "";

    [GridProperty(DisplayNameKey = "Ayar.Yetkili", Category = "Magaza", Order = 3)]
    public string Yetkili { get; set; } = "";

    [GridProperty(DisplayNameKey = "Ayar.Telefon", Category = "Iletisim", Order = 4,
        DescriptionKey = "Ayar.MagazaTelefon.Aciklama")]
    public string Telefon { get; set; } = "";

    [GridProperty(DisplayNameKey = "Ayar.Adres", Category = "Iletisim", Order = 5,
        EditorKey = "MultilineText",
        DescriptionKey = "Ayar.MagazaAdres.Aciklama")]
    public string Adres { get; set; } = "";

    [GridProperty(DisplayNameKey = "Ayar.NegatifStokIzin", Category = "Politika", Order = 6)]
    public bool NegatifStokIzin { get; set; }

    // Departman sayı olarak saklanır; düzenleyicide metin (ValueProvider) olarak seçilir.
    [GridProperty(DisplayNameKey = "Ayar.VarsayilanKdvDepartmani", Category = "Politika",
        Order = 7, ValueProviderKey = "KdvDepartmani")]
    public string VarsayilanKdvDepartmani { get; set; } = "";

    [GridProperty(DisplayNameKey = "Ayar.AskiDirekYazdir", Category = "Politika", Order = 8)]
    public bool AskiDirekYazdir { get; set; }

    public static MagazaAyarlari Oku(System.Text.Json.Nodes.JsonObject kok)
    {
        var m = Demet.Bolum(kok, "Magaza");
        var s = new MagazaAyarlari
        {
            MagazaKodu = Demet.Metin(m, "MagazaKodu", ""),
            MagazaAdi = Demet.Metin(m, "MagazaAdi", ""),
            Yetkili = Demet.Metin(m, "Yetkili", ""),
            Telefon = Demet.Metin(m, "Telefon", ""),
            Adres = Demet.Metin(m, "Adres", ""),
            NegatifStokIzin = Demet.Bayrak(m, "NegatifStokIzin", false),
        };
        // The explicit decimal-to-long cast drops any fraction, so 3.7 becomes 3, and it throws
        // OverflowException for a value outside long's range. Zero, negatives and the fallback 0
        // for a missing key all become an empty string. Invariant culture keeps positive values as
        // plain digits.
        long dep = (long)Demet.Sayi(m, "VarsayilanKdvDepartmani", 0m);
        s.VarsayilanKdvDepartmani = dep > 0
            ? dep.ToString(System.Globalization.CultureInfo.InvariantCulture) : "";
        s.AskiDirekYazdir = Demet.Bayrak(m, "AskiDirekYazdir", false);
        return s;
    }

    /// <summary>
    /// This method writes without rejecting any value. Text fields are only trimmed, and the
    /// department text is the one field converted to a number.
    /// </summary>
    public void Yaz(System.Text.Json.Nodes.JsonObject kok)
    {
        var m = Demet.Bolum(kok, "Magaza");
        Demet.Koy(m, "MagazaKodu", MagazaKodu.Trim());
        Demet.Koy(m, "MagazaAdi", MagazaAdi.Trim());
        Demet.Koy(m, "Yetkili", Yetkili.Trim());
        Demet.Koy(m, "Telefon", Telefon.Trim());
        Demet.Koy(m, "Adres", Adres.Trim());
        Demet.Koy(m, "NegatifStokIzin", NegatifStokIzin);
        // Parsing uses NumberStyles.Integer and invariant culture, so surrounding spaces and a
        // sign are accepted. " 12 " stores 12, while "abc", "" or "-5" store 0, which Oku reads
        // back as an empty string.
        Demet.Koy(m, "VarsayilanKdvDepartmani",
            (decimal)(long.TryParse(VarsayilanKdvDepartmani,
                System.Globalization.NumberStyles.Integer,
                System.Globalization.CultureInfo.InvariantCulture, out long dep) && dep > 0 ? dep : 0));
        Demet.Koy(m, "AskiDirekYazdir", AskiDirekYazdir);
    }
}

/// <summary>Barkod özel karakterleri — posBarkodKarakterleri.</summary>
public sealed class BarkodKarakterleri
{
    /// <summary>
    /// This root key is addressed directly on kok, not through Demet.Bolum as the Temel and Magaza
    /// sections are.
    /// </summary>
    private const string Kok = "posBarkodKarakterleri";

    [GridProperty(DisplayNameKey = "Ayar.Carpim", Category = "Barkod", Order = 1,
        DescriptionKey = "Ayar.Carpim.Aciklama")]
    public string Carpim { get; set; } = "*";

    /// <summary>
    /// Each character property is followed by its own Aktif flag in Order. The flags share the
    /// Ayar.Aktif display key and differ only in Category and Order.
    /// </summary>
    [GridProperty(DisplayNameKey = "Ayar.Aktif", Category = "Barkod", Order = 2)]
    public bool CarpimAktif { get; set; } = true;

    [GridProperty(DisplayNameKey = "Ayar.MusteriCagir", Category = "Onek", Order = 3,
        DescriptionKey = "Ayar.MusteriCagir.Aciklama")]
    public string MusteriCagir { get; set; } = "+";

    [GridProperty(DisplayNameKey = "Ayar.Aktif", Category = "Onek", Order = 4)]
    public bool MusteriCagirAktif { get; set; } = true;

    [GridProperty(DisplayNameKey = "Ayar.UrunKoduCagir", Category = "Onek", Order = 5)]
    public string UrunKoduCagir { get; set; } = "-";

    [GridProperty(DisplayNameKey = "Ayar.Aktif", Category = "Onek", Order = 6)]
    public bool UrunKoduCagirAktif { get; set; } = true;

    [GridProperty(DisplayNameKey = "Ayar.AskiyaAl", Category = "Aski", Order = 7)]
    public string AskiyaAl { get; set; } = "!";

    [GridProperty(DisplayNameKey = "Ayar.Aktif", Category = "Aski", Order = 8)]
    public bool AskiyaAlAktif { get; set; } = true;

    [GridProperty(DisplayNameKey = "Ayar.AskidanCagir", Category = "Aski", Order = 9)]
    public string AskidanCagir { get; set; } = "/";

    [GridProperty(DisplayNameKey = "Ayar.Aktif", Category = "Aski", Order = 10)]
    public bool AskidanCagirAktif { get; set; } = true;

    [GridProperty(DisplayNameKey = "Ayar.FisCagir", Category = "Onek", Order = 11,
        DescriptionKey = "Ayar.FisCagir.Aciklama")]
    public string FisCagir { get; set; } = "#";

    [GridProperty(DisplayNameKey = "Ayar.Aktif", Category = "Onek", Order = 12)]
    public bool FisCagirAktif { get; set; } = true;

    /// <summary>
    /// Fallbacks come from EkspresKarakterleri.Varsayilan, not from the property initializers
    /// above. A missing or non-object group is replaced by a fresh JsonObject that is never
    /// attached to kok, so reading does not change the root.
    /// </summary>
    public static BarkodKarakterleri Oku(System.Text.Json.Nodes.JsonObject kok)
    {
        var varsayilan = EkspresKarakterleri.Varsayilan;
        var g = kok[Kok] as System.Text.Json.Nodes.JsonObject ?? new();
        var o = new BarkodKarakterleri();
        (o.Carpim, o.CarpimAktif) = Al(g, "carpim", varsayilan.Carpim);
        (o.MusteriCagir, o.MusteriCagirAktif) = Al(g, "musteriCagir", varsayilan.MusteriCagir);
        (o.UrunKoduCagir, o.UrunKoduCagirAktif) = Al(g, "urunKoduCagir", varsayilan.UrunKoduCagir);
        (o.AskiyaAl, o.AskiyaAlAktif) = Al(g, "askiyaAl", varsayilan.AskiyaAl);
        (o.AskidanCagir, o.AskidanCagirAktif) = Al(g, "askidanCagir", varsayilan.AskidanCagir);
        (o.FisCagir, o.FisCagirAktif) = Al(g, "fisCagir", varsayilan.FisCagir);
        return o;
    }

    private static (string Karakter, bool Aktif) Al(System.Text.Json.Nodes.JsonObject g, string ad,
                                                   EkspresKarakter varsayilan)
    {
        // An entry that is absent or not a JSON object yields both fallback values. When the
        // object exists, karakter and aktif fall back separately, so an entry holding only aktif
        // false keeps the fallback character but disables it.
        if (g[ad] is not System.Text.Json.Nodes.JsonObject n)
            return (varsayilan.Karakter, varsayilan.Aktif);
        return (Demet.Metin(n, "karakter", varsayilan.Karakter),
                Demet.Bayrak(n, "aktif", varsayilan.Aktif));
    }

    public void Yaz(System.Text.Json.Nodes.JsonObject kok)
    {
        if (kok is null) throw new ArgumentNullException(nameof(kok));

        // Sıra önemli: önce doğrulayıp sonra yazıyoruz — yarım yazılmış bir
        // ayar, yalnız değişmesi gerekenlerinki olsa bile kasayı bozardı.
        foreach (var (ad, deger) in new[]
        {
            ("carpim", Carpim), ("musteriCagir", MusteriCagir), ("urunKoduCagir", UrunKoduCagir),
            ("askiyaAl", AskiyaAl), ("askidanCagir", AskidanCagir), ("fisCagir", FisCagir),
        })
        {
            // Length is checked after trimming, so " * " passes as "*", while "" or "**" throws.
            // The message names the JSON key, for example "fisCagir".
            if (deger.Trim().Length != 1)
                throw new ArgumentException(ad + ": tek karakter olmalı.");
        }
        var karakterler = new[] { Carpim, MusteriCagir, UrunKoduCagir, AskiyaAl, AskidanCagir, FisCagir }
            .Select(k => k.Trim()).ToList();
        // Uniqueness is compared ordinally over the trimmed characters and ignores the Aktif
        // flags. Two entries sharing "*" are therefore rejected even when one of them is inactive.
        if (karakterler.Distinct(StringComparer.Ordinal).Count() != karakterler.Count)
            throw new ArgumentException("Aynı karakter iki işe verilemez.");

        // A group entry that is missing or not an object is replaced by a new object. Each of the
        // six entries is then overwritten whole, while any other keys already in the group are
        // kept.
        var g = kok[Kok] as System.Text.Json.Nodes.JsonObject;
        if (g is null) kok[Kok] = g = new System.Text.Json.Nodes.JsonObject();
        g["carpim"] = Nesne(Carpim, CarpimAktif);
        g["musteriCagir"] = Nesne(MusteriCagir, MusteriCagirAktif);
        g["urunKoduCagir"] = Nesne(UrunKoduCagir, UrunKoduCagirAktif);
        g["askiyaAl"] = Nesne(AskiyaAl, AskiyaAlAktif);
        g["askidanCagir"] = Nesne(AskidanCagir, AskidanCagirAktif);
        g["fisCagir"] = Nesne(FisCagir, FisCagirAktif);
    }

    /// <summary>
    /// The characters are trimmed again here because the properties still hold their untrimmed
    /// text. The length check above guarantees that exactly one character remains.
    /// </summary>
    private static System.Text.Json.Nodes.JsonObject Nesne(string karakter, bool aktif)
        => new() { ["karakter"] = karakter.Trim(), ["aktif"] = aktif };
}

/// <summary>Terazi barkodu bayrak tanımı — scaleBarcodeDefs (satır başına nesne,
/// aralık doğrulamalı).</summary>
public sealed class TeraziSatiri
{
    public string Bayrak { get; set; } = "28";

    /// <summary>
    /// All row defaults fall inside the ranges Yaz enforces, so a newly added row can be saved
    /// unchanged.
    /// </summary>
    public int BarkodHane { get; set; } = 5;

    public int TamHane { get; set; } = 2;

    public int OndalikHane { get; set; } = 3;

    /// <summary>Satırı okuyucunun tanımına çevirir.</summary>
    public TeraziBarkodTanim Tanim() => new(Bayrak.Trim(), BarkodHane, TamHane, OndalikHane);

    /// <summary>
    /// Rows come from BarkodAyarlariOkuyucu.Terazi, which is given what Demet.Yaz returns for the
    /// store root, rather than from reading scaleBarcodeDefs here. Each definition is copied field
    /// by field into an editable row.
    /// </summary>
    public static List<TeraziSatiri> Oku(System.Text.Json.Nodes.JsonObject magazaKok)
        => BarkodAyarlariOkuyucu.Terazi(Demet.Yaz(magazaKok))
            .Select(t => new TeraziSatiri
            {
                Bayrak = t.Bayrak, BarkodHane = t.BarkodHane, TamHane = t.TamHane,
                OndalikHane = t.OndalikHane,
            })
            .ToList();

    public static void Yaz(System.Text.Json.Nodes.JsonObject magazaKok,
                           IEnumerable<TeraziSatiri> satirlar)
    {
        if (magazaKok is null) throw new ArgumentNullException(nameof(magazaKok));

        // The new array is assigned only after every row has passed its checks. One bad row throws
        // and leaves the stored scaleBarcodeDefs unchanged, while an empty sequence replaces it
        // with an empty array.
        var liste = new System.Text.Json.Nodes.JsonArray();
        foreach (var s in satirlar)
        {
            string bayrak = s.Bayrak.Trim();
            // After trimming, the flag must be exactly two ASCII digits 0 to 9. " 29 " is stored
            // as "29", while "2" or "2A" throws, and the message quotes the untrimmed input.
            if (bayrak.Length != 2 || !bayrak.All(char.IsAsciiDigit))
                throw new ArgumentException("Bayrak 2 rakam olmalı: '" + s.Bayrak + "'.");
            // The allowed ranges are 3 to 8 barcode digits, 1 to 4 integer digits and 0 to 4
            // decimal digits. For example, TamHane 5 throws, while OndalikHane 0 is accepted.
            if (s.BarkodHane is < 3 or > 8 || s.TamHane is < 1 or > 4 || s.OndalikHane is < 0 or > 4)
                throw new ArgumentException(bayrak + ": hane sayıları aralık dışında.");

            liste.Add(new System.Text.Json.Nodes.JsonObject
            {
                ["flag"] = bayrak,
                ["barcodeDigits"] = s.BarkodHane,
                ["integerDigits"] = s.TamHane,
                ["decimalDigits"] = s.OndalikHane,
            });
        }
        magazaKok["scaleBarcodeDefs"] = liste;
    }
}

/// <summary>Bu kasaya özgü ayarlar (KasaAyarlari).</summary>
public sealed class YerelAyarlar
{
    /// <summary>
    /// These initializers apply only to instances created directly, because Oku sets every property
    /// from KasaAyarlari.
    /// </summary>
    [GridProperty(DisplayNameKey = "Ayar.CalismaModu", Category = "Kasa", Order = 1,
        DescriptionKey = "Ayar.CalismaModu.Aciklama")]
    public CalismaModu CalismaModu { get; set; } = CalismaModu.Cevrimici;

    [GridProperty(DisplayNameKey = "Ayar.Gorunum", Category = "Appearance", Order = 2)]
    public Mod Gorunum { get; set; } = Mod.Sistem;

    [GridProperty(DisplayNameKey = "Ayar.Palet", Category = "Appearance", Order = 3,
        ValueProviderKey = "Palet")]
    public string Palet { get; set; } = "";

    [GridProperty(DisplayNameKey = "Ayar.FisYazicisi", Category = "Fis", Order = 4,
        DescriptionKey = "Ayar.FisYazicisi.Aciklama")]
    public string FisYazicisi { get; set; } = "";

    // İki yol: Windows yazıcı adı (FisYazicisi) ya da doğrudan ağ adresi + port.
    [GridProperty(DisplayNameKey = "Ayar.FisYaziciAdresi", Category = "Fis", Order = 5,
        DescriptionKey = "Ayar.FisYaziciAdresi.Aciklama")]
    public string FisYaziciAdresi { get; set; } = "";

    [GridProperty(DisplayNameKey = "Ayar.FisYaziciPort", Category = "Fis", Order = 6)]
    public int FisYaziciPort { get; set; } = 9100;

    [GridProperty(DisplayNameKey = "Ayar.FisOtomatikBas", Category = "Fis", Order = 7)]
    public bool FisOtomatikBas { get; set; } = true;

    [GridProperty(DisplayNameKey = "Ayar.FisGenislikMm", Category = "Fis", Order = 8)]
    public int FisGenislikMm { get; set; } = 80;

    [GridProperty(DisplayNameKey = "Ayar.AskiFisiYazdir", Category = "Fis", Order = 9)]
    public bool AskiFisiYazdir { get; set; }

    [GridProperty(DisplayNameKey = "Ayar.DegisimFisiBas", Category = "Fis", Order = 10,
        DescriptionKey = "Ayar.DegisimFisiBas.Aciklama")]
    public bool DegisimFisiOtomatikBas { get; set; }

    /// <summary>
    /// Fields are copied one to one except Gorunum, whose stored text becomes the Mod enum. Only
    /// the exact, case-sensitive strings aydinlik and karanlik are recognized. Anything else,
    /// including an empty string, becomes Mod.Sistem.
    /// </summary>
    public static YerelAyarlar Oku(KasaAyarlari a)
    {
        if (a is null) throw new ArgumentNullException(nameof(a));

        return new YerelAyarlar
        {
            CalismaModu = a.CalismaModu,
            Gorunum = a.Gorunum switch
            {
                "aydinlik" => Mod.Aydinlik,
                "karanlik" => Mod.Karanlik,
                _ => Mod.Sistem,
            },
            Palet = a.Palet,
            FisYazicisi = a.FisYazicisi,
            FisYaziciAdresi = a.FisYaziciAdresi,
            FisYaziciPort = a.FisYaziciPort,
            FisOtomatikBas = a.FisOtomatikBas,
            FisGenislikMm = a.FisGenislikMm,
            AskiFisiYazdir = a.AskiFisiYazdir,
            DegisimFisiOtomatikBas = a.DegisimFisiOtomatikBas,
        };
    }

    public void Yaz(KasaAyarlari a)
    {
        if (a is null) throw new ArgumentNullException(nameof(a));

        // Only the widths 58 and 80 are accepted. Any other value, for example 76, throws before
        // anything is assigned.
        if (FisGenislikMm is not (58 or 80))
            throw new ArgumentException("Fiş genişliği 58 ya da 80 mm olmalı.");

        // Ağ adresi: girilmişse geçerliliği denetlenir, girilmemişse boşalır.
        // İkisi birden (yazıcı adı + adresi) kafa karıştırır; adresi öncelikli
        // saymak yerine ikisini birden girmeyi engelliyoruz — operatör hangisinin
        // geçerli olduğunu tahmin etmek zorunda kalmamalı.
        string adres = FisYaziciAdresi.Trim();
        // Whitespace-only text counts as empty for both fields. A printer name of "  " together
        // with an address is therefore allowed, and the name is stored as empty.
        if (adres.Length > 0 && FisYazicisi.Trim().Length > 0)
            throw new ArgumentException(
                "Fiş yazıcısı ya Windows yazıcı adıyla ya ağ adresiyle tanımlanır; birini boşaltın.");
        // AgFisYazicisi.AdresGecerliMi decides whether the address is valid. An empty address
        // skips this check and is stored as empty.
        if (adres.Length > 0 && !NorsaVio.Uygulama.Fis.AgFisYazicisi.AdresGecerliMi(adres))
            throw new ArgumentException(
                "Ağ yazıcısı adresi geçersiz: '" + adres + "' (örn. 192.168.1.50).");
        // The port is range-checked even when no network address is set, because it is stored in
        // either case.
        if (FisYaziciPort is < 1 or > 65535)
            throw new ArgumentException("Yazıcı portu 1-65535 arasında olmalı (çoğu yazıcıda 9100).");

        // All checks run before this first assignment, so a rejected save leaves a unchanged.
        a.CalismaModu = CalismaModu;
        // Mod.Sistem and any other value are saved as an empty string, which Oku maps back to
        // Mod.Sistem. An unrecognized stored string therefore becomes empty after one read and
        // save.
        a.Gorunum = Gorunum switch
        {
            Mod.Aydinlik => "aydinlik",
            Mod.Karanlik => "karanlik",
            _ => "",
        };
        // Palet is copied as it is, without trimming or validation, unlike the printer name and
        // address.
        a.Palet = Palet;
        a.FisYazicisi = FisYazicisi.Trim();
        a.FisYaziciAdresi = adres;
        a.FisYaziciPort = FisYaziciPort;
        a.FisOtomatikBas = FisOtomatikBas;
        a.FisGenislikMm = FisGenislikMm;
        a.AskiFisiYazdir = AskiFisiYazdir;
        a.DegisimFisiOtomatikBas = DegisimFisiOtomatikBas;
    }
}
