/*
 * Turns spreadsheet rows into card and product import messages for the back-office service.
 * Per-type field tables drive three things: header suggestions (an exact alias match on the
 * simplified header, then a keyword chain over a folded header), required-column checks, and cell
 * reads. All three go through a map from field key to zero-based column index. Card and
 * new-product rows are parsed offline into queue rows that carry a serialized request, a status of
 * "bekliyor" or "hata", a message and an optional warning. Update rows become partial product
 * updates in which an empty cell leaves the field untouched, and server results are mapped back to
 * spreadsheet row numbers by index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Google.Protobuf;
using NorsaVio.Uygulama.Satis;
using NorsaVio.Uygulama.Senkron;
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.Aktarim;

/// <summary>
/// Excel'den gelen cari/ürün kartlarını Ticari'ye taşır. 1 satır = 1 istek;
/// sütun başlığı eşleme arayüzüne öneri kaynağıdır.
/// </summary>
public static partial class KartAktarimi
{
    /// <summary>Toplu istekte paket boyu.</summary>
    public const int PaketBoyu = 100;

    /// <summary>
    /// UrunGirdisi returns this as the row warning, not as an error, whenever no VAT department
    /// matched; the card is still built, with VatRate 0 and no department.
    /// </summary>
    public const string KdvEslesmediUyarisi = "KDV eşleşmedi — departmansız açıldı, yazarkasada satılamaz";

    /// <summary>
    /// A makes an optional field and Z a required one; the boolean is what ZorunluAnahtarlar
    /// filters on. Each takes the field key, the display label and then the header aliases that
    /// Oneri compares against.
    /// </summary>
    private static AktarimAlani A(string anahtar, string etiket, params string[] esler)
        => new(anahtar, etiket, false, esler);

    /// <summary>
    /// Same as A but with the required flag set, so the key appears in ZorunluAnahtarlar and an
    /// empty cell lists the row in EksikZorunlular.
    /// </summary>
    private static AktarimAlani Z(string anahtar, string etiket, params string[] esler)
        => new(anahtar, etiket, true, esler);

    /// <summary>
    /// The third argument is the tur tag, not an alias: in T("girisTarihi", "Giriş Tarihi",
    /// "tarih", "giris", ...) the alias list starts at "giris".
    /// </summary>
    private static AktarimAlani T(string anahtar, string etiket, string tur, params string[] esler)
        => new(anahtar, etiket, false, esler, tur);

    /// <summary>Bir türün eşlenebilir alanları (sırasıyla eşleme tablosu; Zorunlu × işaretli).</summary>
    public static IReadOnlyList<AktarimAlani> Alanlar(AktarimTuru tur) => tur switch
    {
        AktarimTuru.UrunGuncelleme => UrunGuncelleAlanlari,
        AktarimTuru.UrunKodu => UrunKoduAlanlari,
        AktarimTuru.Barkod => BarkodAlanlari,
        AktarimTuru.UreticiKodu => UreticiKoduAlanlari,
        AktarimTuru.YeniUrun => UrunAlanlari,
        AktarimTuru.Pazaryeri => PazaryeriAlanlari,
        AktarimTuru.Personel => PersonelAlanlari,
        _ => CariAlanlari,
    };

    /// <summary>Kuyruk satırının tür adı.</summary>
    public static string TipAdi(AktarimTuru tur) => tur switch
    {
        AktarimTuru.Musteri => "musteri",
        AktarimTuru.Tedarikci => "tedarikci",
        AktarimTuru.Personel => "personel",
        AktarimTuru.Bayi => "bayi",
        AktarimTuru.Pazaryeri => "pazaryeri",
        AktarimTuru.YeniUrun => "urun",
        AktarimTuru.UrunGuncelleme => "urunGuncelle",
        AktarimTuru.UrunKodu => "urunKodu",
        AktarimTuru.Barkod => "barkod",
        _ => "ureticiKodu",
    };

    /// <summary>Başlık eşleme anahtarı (sadeleştirilmiş başlık).</summary>
    public static string Normalize(string? s) => UrunTanimCozucu.Sadelestir(s ?? "");

    /// <summary>
    /// Başlıktan alan önerisi (öneridir; otorite değil): önce eş adlarıyla tam eşleşme,
    /// yoksa aday zincirinde türün alanlarından ilk geçerli olan; yoksa "".
    /// </summary>
    public static string Oneri(string baslik, AktarimTuru tur)
    {
        // The exact pass compares this whole simplified string against each field's EsAdlari; no
        // partial matching happens at this stage.
        var norm = Normalize(baslik);
        // A header that simplifies to nothing gets no suggestion and stays unmapped.
        if (norm.Length == 0) return "";
        var alanlar = Alanlar(tur);
        // The table order breaks ties: if two fields of a type shared an alias, the earlier one
        // would always win.
        var tam = alanlar.FirstOrDefault(a => a.EsAdlari.Contains(norm));
        if (tam is not null) return tam.Anahtar;
        // The fallback text is only trimmed, lower-cased and stripped of Turkish letters. Spaces
        // and punctuation stay in, because Adaylar looks for phrases such as "vergi no" and "ad
        // soyad" and compares "tc" and "ad" to the whole header.
        var duz = (baslik ?? "").Trim().ToLowerInvariant()
            .Replace('ı', 'i').Replace('ş', 's').Replace('ğ', 'g')
            .Replace('ü', 'u').Replace('ö', 'o').Replace('ç', 'c');
        // Adaylar yields keys without regard to type. Only keys present in this type's table
        // count, so for example "yeniKod" is skipped for a customer import and "aciklama" for a
        // card import.
        var gecerli = alanlar.Select(a => a.Anahtar).ToHashSet(StringComparer.Ordinal);
        // Example, assuming no exact alias matched: "Cep Tel No" folds to "cep tel no", and the
        // first candidate is "gsm" (it contains "tel" and "cep"), which is returned because every
        // card table has a gsm field.
        return Adaylar(duz, tur).FirstOrDefault(gecerli.Contains) ?? "";
    }

    /// <summary>
    /// Lazy keyword chain over the folded header: each rule that matches yields its key, and Oneri
    /// stops at the first key that the type knows, so later rules are not evaluated once a valid
    /// key is found.
    /// </summary>
    private static IEnumerable<string> Adaylar(string b, AktarimTuru tur)
    {
        // The order of the yields is the priority: specific phrases come before the generic words
        // they contain, so "yeni barkod" yields yeniBarkod before barkod, and "kdv kodu" yields
        // kdvDeptKod before kdvOrani and before the generic kod.
        var yeni = b.Contains("yeni");
        if (yeni && b.Contains("barkod")) yield return "yeniBarkod";
        if (yeni && b.Contains("uretici")) yield return "yeniUreticiKodu";
        if (yeni && b.Contains("kod")) yield return "yeniKod";
        if (b.Contains("barkod")) yield return "barkod";
        if (b.Contains("uretici") || b.Contains("oem")) yield return "ureticiKodu";
        // Abbreviations are matched as substrings, except "tc", which must be the whole header, so
        // that longer words containing those two letters are not taken as tax numbers.
        if (b.Contains("vergi no") || b.Contains("vkn") || b.Contains("tckn") || b.Contains("vergino") || b == "tc")
            yield return "vergiNo";
        if (b.Contains("daire")) yield return "vergiDairesi";
        if (b.Contains("mail") || b.Contains("e-posta") || b.Contains("eposta")) yield return "email";
        // "tel" also matches "telefon", so a plain phone header falls to gsm here; the separate
        // telefon field is never yielded by this chain and can only be reached through an exact
        // alias.
        if (b.Contains("gsm") || b.Contains("tel") || b.Contains("cep")) yield return "gsm";
        // Opening-balance headers are recognised by either "bakiye" or "devir" anywhere in the
        // text.
        if (b.Contains("bakiye") || b.Contains("devir")) yield return "devirBakiye";
        if (b.Contains("kdv") && (b.Contains("departman") || b.Contains("kod"))) yield return "kdvDeptKod";
        if (b.Contains("kdv") && (b.Contains("durum") || b.Contains("dahil") || b.Contains("haric"))) yield return "kdvDurumu";
        // Any header mentioning kdv that was not a department code or an included/excluded status
        // falls to the rate field.
        if (b.Contains("kdv")) yield return "kdvOrani";
        if (b.Contains("kategori") || b.Contains("katagori") || b.Contains("stok grubu")) yield return "kategori";
        if (b.Contains("birim")) yield return "birim";
        if (b.Contains("alis")) yield return "alisFiyati";
        // A purchase price header such as "alış fiyatı" already yielded alisFiyati on the line
        // before, so it is not taken as the sale price even though it contains "fiyat".
        if (b.Contains("satis") || b.Contains("fiyat")) yield return "satisFiyati";
        if (b.Contains("marka")) yield return "marka";
        if (b.Contains("model")) yield return "model";
        if (b.Contains("uretim yeri") || b.Contains("mense")) yield return "uretimYeri";
        // Scale-item headers map to tartili, which is only in the new-product table, so card
        // imports ignore it.
        if (b.Contains("tarti") || b.Contains("terazi")) yield return "tartili";
        if (b.Contains("aciklama")) yield return "aciklama";
        // "aciklama" yields both keys. Product tables only have aciklama and card tables only have
        // not, so the validity filter in Oneri keeps the right one for each type.
        if (b.Contains("not") || b.Contains("aciklama")) yield return "not";
        // Generic kod comes after every more specific code phrase and before the name words, so
        // "ürün kodu" becomes kod rather than ad.
        if (b.Contains("kod")) yield return "kod";
        // Name words resolve to "ad" for product types and to "unvan" for card types. "ad" must be
        // the whole header, because as a substring it would match words like "adres".
        if (b.Contains("unvan") || b.Contains("isim") || b == "ad" || b.Contains("ad soyad")
            || b.Contains("adi") || b.Contains("musteri") || b.Contains("cari") || b.Contains("urun"))
            yield return UrunMu(tur) ? "ad" : "unvan";
    }

    /// <summary>Sıfır tabanlı sütun indeksinden Excel harfi (0 → A, 26 → AA).</summary>
    public static string KolonHarfi(int i)
    {
        // This is bijective base 26, where subtracting 1 after each division makes Z roll over to
        // AA. Example i = 27: 27 % 26 = 1 gives "B", then n = 27 / 26 − 1 = 0; 0 % 26 = 0 gives
        // "AB", then n = −1 ends the loop.
        var n = i;
        var harf = "";
        do
        {
            harf = (char)('A' + n % 26) + harf;
            n = n / 26 - 1;
        } while (n >= 0);
        return harf;
    }

    /// <summary>Excel sütun harfinden sıfır tabanlı indeks; geçersizse -1.</summary>
    public static int HarfIndeksi(string? harf)
    {
        // Accepts one to three letters after trimming and upper-casing; anything with digits or
        // other characters gives -1. Three letters reach up to ZZZ, which is index 18277.
        var h = (harf ?? "").Trim().ToUpperInvariant();
        if (h.Length < 1 || h.Length > 3 || h.Any(c => c < 'A' || c > 'Z')) return -1;
        var indeks = 0;
        // Example "AB": 0 × 26 + 1 = 1, then 1 × 26 + 2 = 28, minus 1 gives 27, which is the
        // inverse of KolonHarfi(27).
        foreach (var c in h) indeks = indeks * 26 + (c - 'A' + 1);
        return indeks - 1;
    }

    /// <summary>Girdiden yalnız A–Z harflerini bırakır (en çok 3).</summary>
    public static string HarfSuz(string? girdi)
    {
        // Non-letters are dropped rather than rejected, so "a1b" becomes "AB". The result can be
        // empty, and HarfIndeksi then returns -1 for it.
        var harfler = new string((girdi ?? "").ToUpperInvariant().Where(c => c >= 'A' && c <= 'Z').ToArray());
        return harfler.Length <= 3 ? harfler : harfler[..3];
    }

    /// <summary>Seçilebilir aktarım türleri; grup üyesinde ürün açma ve kod/barkod değiştirme yoktur.</summary>
    public static IReadOnlyList<AktarimTuru> Turler(bool grupUyesi, Func<string, bool>? servisAcik = null)
        => Enum.GetValues<AktarimTuru>()
            .Where(t => !grupUyesi || t is not (AktarimTuru.YeniUrun or AktarimTuru.UrunKodu or AktarimTuru.Barkod))
            .Where(t => servisAcik is null || servisAcik(Servisi(t)))
            .ToList();

    /// <summary>
    /// Every product type, the update types included, maps to UrunServisi, so Turler shows or hides
    /// them all together according to that one service.
    /// </summary>
    public static string Servisi(AktarimTuru tur) => tur switch
    {
        AktarimTuru.Musteri => "MusteriServisi",
        AktarimTuru.Tedarikci => "TedarikciServisi",
        AktarimTuru.Personel => "PersonelServisi",
        AktarimTuru.Bayi => "BayiServisi",
        AktarimTuru.Pazaryeri => "PazaryeriServisi",
        _ => "UrunServisi",
    };

    /// <summary>
    /// Only these four types build ProductUpdateImportRow messages through UrunGuncelleme, and only
    /// these four get a match column from EslesmeSutunu.
    /// </summary>
    public static bool GuncellemeMi(AktarimTuru tur)
        => tur is AktarimTuru.UrunGuncelleme or AktarimTuru.UrunKodu or AktarimTuru.Barkod or AktarimTuru.UreticiKodu;

    /// <summary>
    /// For product types, header suggestions prefer ad over unvan, the match options become
    /// barcode, code or manufacturer code, and labels say "Ürün Kodu".
    /// </summary>
    public static bool UrunMu(AktarimTuru tur) => tur == AktarimTuru.YeniUrun || GuncellemeMi(tur);

    /// <summary>Karşılaştırma alanı seçenekleri (alan, metin anahtarı).</summary>
    public static IReadOnlyList<(string Alan, string Etiket)> EslesmeSecenekleri(AktarimTuru tur)
    {
        // Each pair is a request field name and a text key for the selector. Card types can be
        // matched by code or tax number, product types by barcode, code or manufacturer code.
        if (!UrunMu(tur))
            return [("code", "Aktar.Eslesme.Kod"), ("tax_number", "Aktar.Eslesme.VergiNo")];
        return [("barcode", "Aktar.Eslesme.Barkod"), ("code", "Aktar.Eslesme.UrunKodu"), ("mfr_code", "Aktar.Eslesme.UreticiKodu")];
    }

    /// <summary>
    /// A code or barcode change defaults to matching by code, so the product is found by the kod
    /// column while the yeni* column carries the new value. A manufacturer-code change matches by
    /// the old manufacturer code, and new or updated products match by barcode.
    /// </summary>
    public static string VarsayilanEslesme(AktarimTuru tur) => tur switch
    {
        AktarimTuru.UrunKodu or AktarimTuru.Barkod => "code",
        AktarimTuru.UreticiKodu => "mfr_code",
        AktarimTuru.YeniUrun or AktarimTuru.UrunGuncelleme => "barcode",
        _ => "code",
    };

    /// <summary>Karşılaştırma alanının excel alan anahtarı.</summary>
    public static string KarsilastirmaAnahtari(string eslesmeAlani) => eslesmeAlani switch
    {
        "barcode" => "barkod",
        "mfr_code" => "ureticiKodu",
        "tax_number" => "vergiNo",
        _ => "kod",
    };

    /// <summary>
    /// This label appears in the row error when the match column is empty, for example "Barkod boş
    /// — ...". For cards the code label is "Kod", and for products it is "Ürün Kodu".
    /// </summary>
    public static string KarsilastirmaEtiketi(AktarimTuru tur, string eslesmeAlani) => eslesmeAlani switch
    {
        "barcode" => "Barkod",
        "mfr_code" => "Üretici Kodu",
        "tax_number" => "Vergi No / TC",
        _ => UrunMu(tur) ? "Ürün Kodu" : "Kod",
    };

    /// <summary>
    /// Lower-case noun for the match field; like the other mappings, any unknown value falls back
    /// to "kod".
    /// </summary>
    public static string MevcutEtiketi(string eslesmeAlani) => eslesmeAlani switch
    {
        "tax_number" => "vergi no",
        "barcode" => "barkod",
        "mfr_code" => "üretici kodu",
        _ => "kod",
    };

    /// <summary>Güncelleme türlerinde eşleme sütununun alan anahtarı; diğerlerinde null.</summary>
    public static string? EslesmeSutunu(AktarimTuru tur, string eslesmeAlani)
        => GuncellemeMi(tur) ? KarsilastirmaAnahtari(eslesmeAlani) : null;

    /// <summary>
    /// For update types the match column is put first. Example: Barkod with "code" gives ["kod",
    /// "yeniBarkod"]. Card and new-product types get only the required fields of their table (unvan
    /// or ad), without a match column.
    /// </summary>
    public static IReadOnlyList<string> ZorunluAnahtarlar(AktarimTuru tur, string eslesmeAlani = "code")
    {
        var zorunlu = Alanlar(tur).Where(a => a.Zorunlu).Select(a => a.Anahtar).ToList();
        var sutun = EslesmeSutunu(tur, eslesmeAlani);
        if (sutun is not null) zorunlu.Insert(0, sutun);
        return zorunlu;
    }

    /// <summary>Eşlenmiş hücre değeri (kırpılmış); eşlenmemiş ya da satır dışı ise "".</summary>
    public static string Deger(string[] satir, IReadOnlyDictionary<string, int> eslestirme, string anahtar)
    {
        ArgumentNullException.ThrowIfNull(satir);
        ArgumentNullException.ThrowIfNull(eslestirme);
        // A missing key, a negative index and an index beyond the end of a short row all read as
        // "", so rows of uneven length need no padding.
        if (!eslestirme.TryGetValue(anahtar, out var i) || i < 0 || i >= satir.Length) return "";
        return satir[i].Trim();
    }

    /// <summary>Zorunlu alanı boş olan satırların 1 tabanlı numaraları.</summary>
    public static IReadOnlyList<int> EksikZorunlular(AktarimTuru tur, IReadOnlyList<string[]> satirlar, IReadOnlyDictionary<string, int> eslestirme, string eslesmeAlani = "code")
    {
        ArgumentNullException.ThrowIfNull(satirlar);
        // The required keys are computed once for all rows rather than once per row.
        var zorunlu = ZorunluAnahtarlar(tur, eslesmeAlani);
        var eksik = new List<int>();
        for (var i = 0; i < satirlar.Count; i++)
        {
            var satir = satirlar[i];
            // A row is listed once, however many of its required cells are empty. The number is
            // its position in satirlar plus one, so any header-row offset has to be added by the
            // caller.
            if (zorunlu.Any(z => Deger(satir, eslestirme, z).Length == 0)) eksik.Add(i + 1);
        }
        return eksik;
    }

    /// <summary>Para metni: "1.234,56", "1,234.56", "12,5" biçimlerini okur; boş → 0.</summary>
    public static decimal ParaCoz(string metin)
    {
        ArgumentNullException.ThrowIfNull(metin);
        // All whitespace, including spaces used as thousands separators, is removed first, so "1
        // 234,5" reads as 1234.5.
        var s = string.Concat(metin.Where(c => !char.IsWhiteSpace(c)));
        if (s.Length == 0) return 0;
        var virgul = s.LastIndexOf(',');
        var nokta = s.LastIndexOf('.');
        string sade;
        if (virgul >= 0 && nokta >= 0)
        {
            // When both separators appear, the one that occurs last is the decimal mark and the
            // other is dropped as a thousands separator. "1.234,56": the last ',' (index 5) comes
            // after the last '.' (index 1), giving "1234.56"; "1,234.56" also gives "1234.56".
            var (ondalik, binlik) = virgul > nokta ? (',', '.') : ('.', ',');
            sade = s.Replace(binlik.ToString(), "", StringComparison.Ordinal).Replace(ondalik, '.');
        }
        else if (virgul >= 0)
        {
            // With commas only, a single comma is a decimal comma ("12,5" gives 12.5) and several
            // commas are thousands separators ("1,234,567" gives 1234567). A single comma before
            // three digits is still read as a decimal, so "1,234" gives 1.234.
            sade = s.Count(c => c == ',') > 1 ? s.Replace(",", "", StringComparison.Ordinal) : s.Replace(',', '.');
        }
        else if (nokta >= 0 && s.Count(c => c == '.') > 1)
        {
            // Several dots are thousands separators ("1.234.567" gives 1234567). A single dot
            // falls through to the plain branch and stays a decimal point, so "1.234" gives 1.234.
            sade = s.Replace(".", "", StringComparison.Ordinal);
        }
        else
        {
            sade = s;
        }
        // Only a leading sign and a decimal point are allowed, so currency symbols, letters, a
        // trailing minus or a lone "." throw. Callers turn that exception into a field-specific
        // row error.
        if (!decimal.TryParse(sade, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out var sonuc))
            throw new ArgumentException($"Sayı okunamadı: '{metin}'.");
        return sonuc;
    }

    /// <summary>"g.a.yyyy" / "g/a/yyyy" → "yyyy-aa-gg"; diğer biçimler olduğu gibi.</summary>
    public static string TarihNormalize(string? v)
    {
        var s = (v ?? "").Trim();
        // Only the day-first shape is rewritten, with either '.' or '/' in each position and a
        // four-digit year; for example, day "5" and month "3" become "05" and "03", written after
        // the year. ISO text, two-digit years and anything else pass through trimmed.
        var m = TarihDeseni().Match(s);
        if (!m.Success) return s;
        return $"{m.Groups[3].Value}-{m.Groups[2].Value.PadLeft(2, '0')}-{m.Groups[1].Value.PadLeft(2, '0')}";
    }

    [GeneratedRegex(@"^(\d{1,2})[./](\d{1,2})[./](\d{4})$", RegexOptions.CultureInvariant)]
    private static partial Regex TarihDeseni();

    /// <summary>1–31 arası tam sayı günü sadeleştirir; diğerleri olduğu gibi.</summary>
    public static string GunNormalize(string? v)
    {
        var s = (v ?? "").Trim();
        // A comma is accepted as the decimal mark, so "15,0" parses as 15, equals its truncation,
        // and comes back as "15". Fractions, text and numbers outside 1–31 return the trimmed
        // input unchanged.
        if (!decimal.TryParse(s.Replace(',', '.'), NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out var gun)
            || gun != decimal.Truncate(gun) || gun < 1 || gun > 31)
            return s;
        return ((int)gun).ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>Döviz kodu: USD → 2, EUR → 3, diğerleri TL (1).</summary>
    public static int DovizKodu(string? v) => (v ?? "").Trim().ToUpper(Tr) switch
    {
        "USD" or "DOLAR" or "$" or "2" => 2,
        "EUR" or "EURO" or "3" or "€" => 3,
        _ => 1,
    };

    /// <summary>
    /// Only yes-like values set the flag; anything else, including "H", "HAYIR" and an empty cell,
    /// means no.
    /// </summary>
    private static bool BayrakCoz(string metin)
    {
        var s = metin.Trim().ToUpperInvariant();
        return s is "E" or "EVET" or "1" or "TRUE" or "X";
    }

    /// <summary>
    /// Turns an empty cell into null so that callers can either skip setting a field or supply a
    /// default with ??.
    /// </summary>
    private static string? Bos(string s) => s.Length != 0 ? s : null;

    /// <summary>
    /// Writes invariant text without grouping or trailing zeros: 1500.50m gives "1500.5" and
    /// 1500.00m gives "1500".
    /// </summary>
    private static string Sade(decimal d) => d.ToString("0.############################", CultureInfo.InvariantCulture);

    // Cari ailesine göre grup adı, firma cinsi ve fiyat seçeneği varsayılanları.
    private static (string MusteriCinsi, string PartnerCinsi, string FiyatSecenegi) AileVarsayilani(AktarimTuru tur) => tur switch
    {
        AktarimTuru.Tedarikci => ("Tedarikçiler", "Satıcı", "Toptan Fiyatı"),
        AktarimTuru.Personel => ("Personel", "Alıcı", "Perakende Fiyatı"),
        _ => ("Müşteriler", "Alıcı", "Perakende Fiyatı"),
    };

    /// <summary>
    /// Cari (müşteri/tedarikçi/bayi/personel/pazaryeri) kart girdisi; alanlar mesaj tanımından adlarıyla atanır.
    /// Pazaryeri kartı için yalnız kimlik, vergi ve açıklama alanları yazılır.
    /// </summary>
    private static IMessage CariGirdisi(AktarimTuru tur, Func<string, string> d)
    {
        // Each card type has its own message class. Fields are then set by their proto field names
        // through the descriptor, so one body serves all five classes, and a name that a message
        // lacks throws InvalidOperationException instead of being skipped.
        IMessage girdi = tur switch
        {
            AktarimTuru.Tedarikci => new SupplierCardInput(),
            AktarimTuru.Personel => new PersonnelCardInput(),
            AktarimTuru.Bayi => new DealerCardInput(),
            AktarimTuru.Pazaryeri => new MarketplaceCardInput(),
            _ => new CustomerCardInput(),
        };
        var alanlar = girdi.Descriptor;

        // Ata fails loudly on an unknown field name. Metin skips empty text, so unfilled optional
        // strings keep their message defaults. Liste exposes a repeated field as a list to append
        // to.
        void Ata(string ad, object deger)
            => (alanlar.FindFieldByName(ad) ?? throw new InvalidOperationException($"{alanlar.Name}.{ad} yok")).Accessor.SetValue(girdi, deger);
        void Metin(string ad, string deger) { if (deger.Length > 0) Ata(ad, deger); }
        IList Liste(string ad) => (IList)alanlar.FindFieldByName(ad).Accessor.GetValue(girdi);
        bool Dolu(string k) => d(k).Length > 0;

        // The code is upper-cased with Turkish rules ("i" becomes "İ"), the same casing
        // CariKuyrukSatiri uses for its match value. Code and name are set even when empty, and
        // every imported card is active.
        Ata("code", d("kod").ToUpper(Tr));
        Ata("name", d("unvan"));
        Ata("status", true);
        Metin("comp_name", d("firmaAdi"));
        Metin("tax_number", d("vergiNo"));
        Metin("tax_office", d("vergiDairesi"));

        // Marketplace cards stop here with currency 0 and an empty data string. The authority,
        // group, phone, address, risk and personnel steps below apply only to the other card
        // types.
        if (tur == AktarimTuru.Pazaryeri)
        {
            Metin("description", d("not"));
            Ata("cur_code", 0);
            Ata("data", "");
            return girdi;
        }

        var (musteriCinsi, partnerCinsi, fiyatSecenegi) = AileVarsayilani(tur);
        Metin("authority_name", d("yetkili"));
        Ata("region", "Merkez");
        // An empty group cell falls back to the family default; for example, a supplier row
        // without Grup Adı goes into "Tedarikçiler".
        Ata("group_name", Bos(d("grupAdi")) ?? musteriCinsi);
        Metin("email", d("email"));
        Metin("note", d("not"));
        Metin("warning_message", d("uyariMesaji"));
        Ata("cur_code", DovizKodu(d("doviz")));
        var ham = d("riskLimiti");
        decimal risk;
        // An empty risk limit reads as 0 through ParaCoz. Bad text is rethrown with a message
        // naming the risk limit, which CariKuyrukSatiri records as the row error.
        try { risk = ParaCoz(ham); }
        catch (ArgumentException) { throw new ArgumentException($"risk limiti geçersiz: '{ham}'"); }

        // The data field carries further card settings as a JSON string with fixed keys. Only
        // firma_cinsi, fiyat_secenegi and risk_limiti vary; for example, a risk cell of "1.500,00"
        // parses to 1500 and is stored as "1500". DemetYazimi keeps Turkish letters unescaped.
        Ata("data", new JsonObject
        {
            ["web_site"] = "",
            ["firma_cinsi"] = partnerCinsi,
            ["fiyat_secenegi"] = fiyatSecenegi,
            ["personel"] = "",
            ["siniflandirma"] = "A Sınıfı",
            ["risk_limiti"] = Sade(risk),
        }.ToJsonString(DemetYazimi));

        // Landline and mobile become separate phone entries, landline first, told apart by their
        // Note; an empty cell adds no entry.
        var telefon = Bos(d("telefon"));
        if (telefon != null) Liste("phones").Add(new PartnerPhoneInput { Phone = telefon, Note = "Telefon" });
        var gsm = Bos(d("gsm"));
        if (gsm != null) Liste("phones").Add(new PartnerPhoneInput { Phone = gsm, Note = "Cep Tel" });

        // An address entry is created only when address, city, district or postal code is filled;
        // a country alone does not create one. It is always the default address, and the country
        // falls back to "Türkiye".
        if (new[] { "adres", "sehir", "ilce", "postaKodu" }.Any(Dolu))
        {
            var adres = new PartnerAddressInput { Id = 0, AddressType = 0, IsDefault = true, Country = Bos(d("ulke")) ?? "Türkiye" };
            var adr = Bos(d("adres")); if (adr != null) adres.Address = adr;
            var ilce = Bos(d("ilce")); if (ilce != null) adres.District = ilce;
            var il = Bos(d("sehir")); if (il != null) adres.City = il;
            var posta = Bos(d("postaKodu")); if (posta != null) adres.PostalCode = posta;
            Liste("addresses").Add(adres);
        }
        // Personnel dates are always set, as empty strings when the cells are empty. The pay day
        // is 0 when the cell is empty or does not parse as an integer after GunNormalize, for
        // example "12,5".
        if (tur == AktarimTuru.Personel)
        {
            Metin("department", d("departman"));
            Ata("hire_date", TarihNormalize(d("girisTarihi")));
            Ata("leave_date", TarihNormalize(d("cikisTarihi")));
            Ata("date_of_birth", TarihNormalize(d("dogumGunu")));
            Ata("payment_day", int.TryParse(GunNormalize(d("odemeGunu")), NumberStyles.Integer, CultureInfo.InvariantCulture, out var gun) ? gun : 0);
        }
        return girdi;
    }

    /// <summary>
    /// Returns the opening balance as text: "" for an empty cell or a zero value, otherwise the
    /// signed amount rounded by SepetHesap.Yuvarla and formatted by Para.Yaz. A parse failure is
    /// rethrown with a fixed message that leaves out the cell text.
    /// </summary>
    private static string Devir(string ham)
    {
        if (ham.Length == 0) return "";
        decimal v;
        try { v = ParaCoz(ham); }
        catch (ArgumentException) { throw new ArgumentException("devir tutarı geçersiz"); }
        return v == 0 ? "" : Para.Yaz(SepetHesap.Yuvarla(v));
    }

    /// <summary>
    /// The arguments are checked once, up front; the returned reader is closed over the row and the
    /// map, so builders read each field as d("key"), trimmed and "" when unmapped.
    /// </summary>
    private static Func<string, string> Okuyucu(string[] satir, IReadOnlyDictionary<string, int> e)
    {
        ArgumentNullException.ThrowIfNull(satir);
        ArgumentNullException.ThrowIfNull(e);
        return k => Deger(satir, e, k);
    }

    /// <summary>
    /// Each public card builder pairs a card input with its opening balance and can throw
    /// ArgumentException from the risk limit or the balance; the five builders differ only in their
    /// message types.
    /// </summary>
    public static CustomerCardImportRow Musteri(string[] satir, IReadOnlyDictionary<string, int> e)
    {
        var d = Okuyucu(satir, e);
        return new CustomerCardImportRow { Input = (CustomerCardInput)CariGirdisi(AktarimTuru.Musteri, d), OpeningBalance = Devir(d("devirBakiye")) };
    }

    public static SupplierCardImportRow Tedarikci(string[] satir, IReadOnlyDictionary<string, int> e)
    {
        var d = Okuyucu(satir, e);
        return new SupplierCardImportRow { Input = (SupplierCardInput)CariGirdisi(AktarimTuru.Tedarikci, d), OpeningBalance = Devir(d("devirBakiye")) };
    }

    public static PersonnelCardImportRow Personel(string[] satir, IReadOnlyDictionary<string, int> e)
    {
        var d = Okuyucu(satir, e);
        return new PersonnelCardImportRow { Input = (PersonnelCardInput)CariGirdisi(AktarimTuru.Personel, d), OpeningBalance = Devir(d("devirBakiye")) };
    }

    public static DealerCardImportRow Bayi(string[] satir, IReadOnlyDictionary<string, int> e)
    {
        var d = Okuyucu(satir, e);
        return new DealerCardImportRow { Input = (DealerCardInput)CariGirdisi(AktarimTuru.Bayi, d), OpeningBalance = Devir(d("devirBakiye")) };
    }

    public static MarketplaceCardImportRow Pazaryeri(string[] satir, IReadOnlyDictionary<string, int> e)
    {
        var d = Okuyucu(satir, e);
        return new MarketplaceCardImportRow { Input = (MarketplaceCardInput)CariGirdisi(AktarimTuru.Pazaryeri, d), OpeningBalance = Devir(d("devirBakiye")) };
    }

    /// <summary>
    /// Builds the full import-row message for a type so that it can be serialized; any type not
    /// listed falls back to a customer row.
    /// </summary>
    private static IMessage CariSatiri(AktarimTuru tur, string[] satir, IReadOnlyDictionary<string, int> e) => tur switch
    {
        AktarimTuru.Tedarikci => Tedarikci(satir, e),
        AktarimTuru.Personel => Personel(satir, e),
        AktarimTuru.Bayi => Bayi(satir, e),
        AktarimTuru.Pazaryeri => Pazaryeri(satir, e),
        _ => Musteri(satir, e),
    };

    /// <summary>Cari kuyruk satırı — ağsız ayrıştırma; hatalı satır durumuyla döner, boş unvanlı satır → null.</summary>
    public static KuyrukSatiri? CariKuyrukSatiri(AktarimTuru tur, int satirNo, string[] satir, IReadOnlyDictionary<string, int> e, string eslesmeAlani)
    {
        var d = Okuyucu(satir, e);
        var ad = d("unvan");
        if (ad.Length == 0) return null;                    // boş-Ad satırı (bölüm başlığı/gürültü)
        // The status stays "bekliyor" until the first problem. Later checks run only while it is
        // still "bekliyor", so the message always reports the first failure.
        var durum = "bekliyor"; var mesaj = "";
        string devir = "";
        // The balance is parsed here on its own because it is also stored as text on the queue
        // row; a bad balance marks the row and stops the other checks.
        try { devir = Devir(d("devirBakiye")); }
        catch (ArgumentException x) { HataKaydi.Yakala(x); mesaj = x.Message; durum = "hata"; }
        // The match value is the tax number, or else the code upper-cased the same way CariGirdisi
        // writes it.
        var anahtar = eslesmeAlani == "tax_number" ? d("vergiNo") : d("kod").ToUpper(Tr);
        // An empty match value is rejected here for bulk import even though EksikZorunlular does
        // not include a match column for card types.
        if (durum == "bekliyor" && anahtar.Length == 0)
        { mesaj = KarsilastirmaEtiketi(tur, eslesmeAlani) + " boş — toplu aktarımda karşılaştırma alanı zorunlu"; durum = "hata"; }
        var blob = System.Array.Empty<byte>();
        // Only a row that is still waiting is serialized; a failed row keeps an empty Girdi.
        // Serializing builds the message from scratch, so the balance and the risk limit are
        // parsed a second time, and a risk limit error surfaces only at this step.
        if (durum == "bekliyor")
        {
            try { blob = CariSatiri(tur, satir, e).ToByteArray(); }
            catch (ArgumentException x) { HataKaydi.Yakala(x); mesaj = x.Message; durum = "hata"; }
        }
        return new KuyrukSatiri
        {
            Tip = TipAdi(tur), SatirNo = satirNo, Ad = ad, Karsilastirma = eslesmeAlani,
            Girdi = blob, Devir = devir, Durum = durum, Mesaj = mesaj
        };
    }

    private static (ProductCardInput Girdi, string Hata, string Uyari) UrunGirdisi(Func<string, string> d, long kategoriId, decimal varsayilanKdv, IReadOnlyList<KdvDepartmani> departmanlar)
    {
        var hata = "";
        // Fiyat never throws. An empty cell gives 0, and a bad or negative price gives 0 and
        // stores a message in hata, so both prices are always checked and a sale-price error
        // overwrites a purchase-price error.
        decimal Fiyat(string alan, string etiket)
        {
            var ham = d(alan);
            if (ham.Length == 0) return 0;
            try
            {
                var f = ParaCoz(ham);
                if (f >= 0) return f;
                hata = $"{etiket} fiyatı geçersiz";
            }
            catch (ArgumentException) { hata = $"{etiket} fiyatı geçersiz: '{ham}'"; }
            return 0;
        }

        var alis = Fiyat("alisFiyati", "alış");
        var satis = Fiyat("satisFiyati", "satış");
        var kdvOrani = d("kdvOrani");
        var kdvDeptKod = d("kdvDeptKod");
        // The default rate is used only when both VAT cells are empty, formatted invariantly (20m
        // gives "20"). A filled department code with an empty rate is passed on as it is.
        if (kdvOrani.Length == 0 && kdvDeptKod.Length == 0) kdvOrani = varsayilanKdv.ToString(CultureInfo.InvariantCulture);
        // A null result here leaves the card without a VAT department and with VatRate 0, and
        // produces KdvEslesmediUyarisi instead of an error.
        var kdvDep = UrunTanimCozucu.KdvBul(departmanlar, kdvOrani, kdvDeptKod);
        // Defaults for a new card are unit "Adet", tracking method 0, minimum stock "0" and no
        // image. Prices are rounded with SepetHesap.Yuvarla before formatting, and prices count as
        // VAT-included unless the simplified kdvDurumu text starts with 'h'.
        var girdi = new ProductCardInput
        {
            CategoryId = kategoriId,
            Code = d("kod"),
            Name = d("ad"),
            Status = true,
            Unit = Bos(d("birim")) ?? "Adet",
            CurCode = DovizKodu(d("doviz")),
            VatRate = (double)(kdvDep?.Oran ?? 0m),
            TrackMethod = 0,
            MainImageUrl = "",
            PriceVatIncluded = !UrunTanimCozucu.Sadelestir(d("kdvDurumu")).StartsWith('h'),
            IsScale = BayrakCoz(d("tartili")),
            PurchasePrice = Para.Yaz(SepetHesap.Yuvarla(alis)),
            SalePrice = Para.Yaz(SepetHesap.Yuvarla(satis)),
            MinStock = "0",
        };
        // The department Id is narrowed to int for the message field; optional text fields below
        // are set only when their cells are filled.
        if (kdvDep is not null) girdi.VatDepartment = (int)kdvDep.Id;
        var barkod = Bos(d("barkod")); if (barkod is not null) girdi.Barcode = barkod;
        var mfr = Bos(d("ureticiKodu")); if (mfr is not null) girdi.MfrCode = mfr;
        var marka = Bos(d("marka")); if (marka is not null) girdi.BrandName = marka;
        var model = Bos(d("model")); if (model is not null) girdi.ModelName = model;
        var mense = Bos(d("uretimYeri")); if (mense is not null) girdi.ProductionLocation = mense;
        var aciklama = Bos(d("aciklama")); if (aciklama is not null) girdi.Description = aciklama;
        // Eşleşmeyen KDV hata değil uyarıdır — kart departmansız açılır.
        return (girdi, hata, kdvDep is null ? KdvEslesmediUyarisi : "");
    }

    /// <summary>
    /// Strict single-row variant: an empty name or any price error throws ArgumentException, while
    /// an unmatched VAT only comes back as the warning.
    /// </summary>
    public static (ProductImportRow Satir, string Uyari) Urun(string[] satir, IReadOnlyDictionary<string, int> e, long kategoriId, decimal varsayilanKdv, IReadOnlyList<KdvDepartmani> departmanlar)
    {
        ArgumentNullException.ThrowIfNull(departmanlar);
        var d = Okuyucu(satir, e);
        if (d("ad").Length == 0) throw new ArgumentException("Ürün adı boş olamaz.");
        var (girdi, hata, uyari) = UrunGirdisi(d, kategoriId, varsayilanKdv, departmanlar);
        if (hata.Length > 0) throw new ArgumentException(hata);
        return (new ProductImportRow { Input = girdi }, uyari);
    }

    /// <summary>Ürün kuyruk satırı — kategori adı verilmişse çözücüyle bulunur/açılır; boş adlı satır → null.</summary>
    public static async Task<KuyrukSatiri?> UrunKuyrukSatiriAsync(int satirNo, string[] satir, IReadOnlyDictionary<string, int> e, string eslesmeAlani, long varsayilanKategoriId, decimal varsayilanKdv, IReadOnlyList<KdvDepartmani> departmanlar, UrunTanimCozucu? cozucu)
    {
        ArgumentNullException.ThrowIfNull(departmanlar);
        var d = Okuyucu(satir, e);
        var ad = d("ad");
        if (ad.Length == 0) return null;                    // boş-Ad satırı (bölüm başlığı/gürültü)
        var durum = "bekliyor"; var mesaj = "";
        // The match column is required for every product row. This check stops the category steps
        // but not UrunGirdisi below, so a price error found there replaces this message.
        if (d(KarsilastirmaAnahtari(eslesmeAlani)).Length == 0)
        {
            mesaj = KarsilastirmaEtiketi(AktarimTuru.YeniUrun, eslesmeAlani) + " boş — toplu aktarımda zorunlu";
            durum = "hata";
        }
        var kategoriId = varsayilanKategoriId;
        var kategori = d("kategori");
        // A category name is resolved only for a row that is still waiting and only when a
        // resolver is given; otherwise the default id is used. Only the three listed exception
        // types become row errors, and others propagate. ConfigureAwait(true) resumes on the
        // caller's context.
        if (durum == "bekliyor" && kategori.Length > 0 && cozucu is not null)
        {
            try { kategoriId = await cozucu.KategoriAsync(kategori).ConfigureAwait(true); }
            catch (Exception x) when (x is TicariHatasi or ArgumentException or InvalidOperationException)
            { HataKaydi.Yakala(x); mesaj = $"kategori oluşturulamadı: {x.Message}"; durum = "hata"; }
        }
        // When neither the cell nor the default gives an id above 0, the row fails, because a
        // product card needs a category.
        if (durum == "bekliyor" && kategoriId <= 0) { durum = "hata"; mesaj = "kategori boş — Kategori kolonunu eşleyin ya da Varsayılan Kategori seçin"; }
        // The input is built even for failed rows, so price errors and the VAT warning are still
        // reported; the serialized input is stored only when the status is still "bekliyor".
        var (girdi, hata, uyari) = UrunGirdisi(d, kategoriId, varsayilanKdv, departmanlar);
        if (hata.Length > 0) { mesaj = hata; durum = "hata"; }
        return new KuyrukSatiri
        {
            Tip = TipAdi(AktarimTuru.YeniUrun),
            SatirNo = satirNo,
            Ad = ad,
            Karsilastirma = eslesmeAlani,
            Girdi = durum == "bekliyor" ? new ProductImportRow { Input = girdi }.ToByteArray() : System.Array.Empty<byte>(),
            Durum = durum,
            Mesaj = mesaj,
            Uyari = uyari,
        };
    }

    /// <summary>
    /// Excel satırı → tek ürün güncellemesi: boş hücre ilgili alanı değiştirmez. Geçersiz satır
    /// hata mesajıyla döner (istisna atılmaz) — toplu akışta satır bazlı sonuçla görünür.
    /// </summary>
    public static async Task<GuncellemeSatiri> UrunGuncelleme(int sira, string[] satir, IReadOnlyDictionary<string, int> e, AktarimTuru tur, string eslesmeAlani, UrunTanimCozucu? cozucu)
    {
        ArgumentNullException.ThrowIfNull(satir);
        // Only the four update types are accepted; for them EslesmeSutunu never returns null,
        // which the ! relies on.
        if (!GuncellemeMi(tur)) throw new ArgumentException("Güncelleme başlığı değil: " + tur, nameof(tur));
        // The match value is read from the column of the match field, for example "kod" when
        // matching by code. This method does not reject an empty value; EksikZorunlular covers
        // that case.
        var anahtar = Deger(satir, e, EslesmeSutunu(tur, eslesmeAlani)!);
        // Hatali keeps the row number and the match value but no input, and GuncellemeKuyrukSatiri
        // turns a row without input into a "hata" row with this message.
        GuncellemeSatiri Hatali(string mesaj) => new(sira, anahtar, null, mesaj, "");
        var girdi = new ProductUpdateImportRow { MatchValue = anahtar };
        switch (tur)
        {
            // Single-field changes copy the new value as read, even when it is empty; the required
            // flag on yeniKod, yeniBarkod and yeniUreticiKodu is what flags empty cells.
            case AktarimTuru.UrunKodu: girdi.NewCode = Deger(satir, e, "yeniKod"); break;
            case AktarimTuru.Barkod: girdi.NewBarcode = Deger(satir, e, "yeniBarkod"); break;
            case AktarimTuru.UreticiKodu: girdi.NewMfrCode = Deger(satir, e, "yeniUreticiKodu"); break;
            default:
                // Boş hücre → girdide alan yok (mevcut değer korunur).
                var uyari = "";
                var ad = Bos(Deger(satir, e, "ad")); if (ad is not null) girdi.Name = ad;
                var katAdi = Bos(Deger(satir, e, "kategori"));
                // The category changes only when a resolver is given, and without one the cell is
                // ignored. A failure to resolve it ends the row before the remaining fields are
                // read.
                if (katAdi is not null && cozucu is not null)
                {
                    try { girdi.CategoryId = await cozucu.KategoriAsync(katAdi).ConfigureAwait(false); }
                    catch (Exception x) when (x is TicariHatasi or ArgumentException or InvalidOperationException)
                    { HataKaydi.Yakala(x); return Hatali($"kategori oluşturulamadı: {x.Message}"); }
                }
                var birim = Bos(Deger(satir, e, "birim")); if (birim is not null) girdi.Unit = birim;
                var kdvOran = Deger(satir, e, "kdvOrani");
                var kdvDeptKod = Deger(satir, e, "kdvDeptKod");
                // VAT changes also need the resolver. A match sets the department and the rate
                // together, and no match keeps the product's current VAT and only records a
                // warning.
                if ((kdvOran.Length > 0 || kdvDeptKod.Length > 0) && cozucu is not null)
                {
                    var kdvDep = cozucu.Kdv(kdvOran, kdvDeptKod);
                    if (kdvDep is not null) { girdi.VatDepartment = (int)kdvDep.Id; girdi.VatRate = kdvDep.Oran; }
                    else uyari = "KDV eşleşmedi — mevcut değer korundu";
                }
                var kdvDurum = Bos(Deger(satir, e, "kdvDurumu"));
                // The same 'h' rule as for new cards applies, but here only when the cell is
                // filled, so an empty cell leaves the flag unchanged.
                if (kdvDurum is not null) girdi.PriceVatIncluded = !UrunTanimCozucu.Sadelestir(kdvDurum).StartsWith('h');
                // Purchase is checked before sale, and the first bad or negative price ends the
                // row with its own message. Unlike new cards, prices are formatted without
                // SepetHesap.Yuvarla.
                foreach (var (alan, etiket) in new[] { ("alisFiyati", "alış"), ("satisFiyati", "satış") })
                {
                    var ham = Deger(satir, e, alan);
                    if (ham.Length == 0) continue;
                    decimal f;
                    try { f = ParaCoz(ham); }
                    catch (ArgumentException) { return Hatali($"{etiket} fiyatı geçersiz: '{ham}'"); }
                    if (f < 0) return Hatali($"{etiket} fiyatı eksi olamaz");
                    if (alan == "alisFiyati") girdi.PurchasePrice = Para.Yaz(f); else girdi.SalePrice = Para.Yaz(f);
                }
                var marka = Bos(Deger(satir, e, "marka")); if (marka is not null) girdi.BrandName = marka;
                var model = Bos(Deger(satir, e, "model")); if (model is not null) girdi.ModelName = model;
                var mense = Bos(Deger(satir, e, "uretimYeri")); if (mense is not null) girdi.ProductionLocation = mense;
                var aciklama = Bos(Deger(satir, e, "aciklama")); if (aciklama is not null) girdi.Description = aciklama;
                return new GuncellemeSatiri(sira, anahtar, girdi, "", uyari);
        }
        // Single-field updates reach this point with no warning and no error.
        return new GuncellemeSatiri(sira, anahtar, girdi, "", "");
    }

    /// <summary>Güncelleme kuyruk satırı — ad yoksa eşleme değeri; girdisiz satır hata durumundadır.</summary>
    public static KuyrukSatiri GuncellemeKuyrukSatiri(AktarimTuru tur, GuncellemeSatiri s, string ad, string eslesmeAlani) => new()
    {
        Tip = TipAdi(tur),
        SatirNo = s.Sira,
        Ad = string.IsNullOrEmpty(ad) ? s.Anahtar : ad,
        Karsilastirma = eslesmeAlani,
        Girdi = s.Girdi?.ToByteArray() ?? System.Array.Empty<byte>(),
        Durum = s.Girdi is null ? "hata" : "bekliyor",
        Mesaj = s.Girdi is null ? s.Hata : "",
        Uyari = s.Uyari,
    };

    /// <summary>Yanıt indeksinden satır numarası — `siralar` tablosundan çözülür, tablo dışıysa indeks + 1.</summary>
    public static IEnumerable<AktarimSatirSonucu> Sonuclar(CardImportResponse yanit, IReadOnlyList<int> siralar)
    {
        ArgumentNullException.ThrowIfNull(yanit);
        ArgumentNullException.ThrowIfNull(siralar);
        // siralar holds the spreadsheet row number of each sent row in send order, so siralar [4,
        // 7, 9] with Index 1 gives row 7. A negative index, or one past the end of the list, falls
        // back to Index + 1.
        return yanit.Results.Select(r => new AktarimSatirSonucu(r.Index >= 0 && r.Index < siralar.Count ? siralar[r.Index] : r.Index + 1, r.Outcome, r.Error, r.Code));
    }

    /// <summary>Yanıt indeksinden satır numarası — ofset + indeks + 1.</summary>
    public static IEnumerable<AktarimSatirSonucu> Sonuclar(CardImportResponse yanit, int ofset)
    {
        ArgumentNullException.ThrowIfNull(yanit);
        // For rows sent in order without gaps: with ofset 200, Index 0 maps to row 201.
        return yanit.Results.Select(r => new AktarimSatirSonucu(ofset + r.Index + 1, r.Outcome, r.Error, r.Code));
    }

    /// <summary>
    /// Turkish culture for upper-casing codes and currency text, so that "i" becomes "İ" rather
    /// than "I".
    /// </summary>
    private static readonly CultureInfo Tr = CultureInfo.GetCultureInfo("tr-TR");

    /// <summary>
    /// The order here is the order of the mapping table and the tie-break in Oneri.
    /// PazaryeriAlanlari picks its entries by index (0, 1, 2, 5, 6, 17, 19), so inserting or moving
    /// a field here changes the marketplace table.
    /// </summary>
    private static readonly AktarimAlani[] CariAlanlari =
    {
        A("kod", "Kod", "kod", "kodu", "carikod", "carikodu", "hesapkodu", "personelkodu"),
        Z("unvan", "Ünvan", "unvan", "unvani", "ad", "adi", "adsoyad", "cariadi", "firmaunvani"),
        A("firmaAdi", "Ünvan 2 / Firma Adı", "unvan2", "unvani2", "firmaadi", "firma"),
        A("yetkili", "Yetkili Kişi", "yetkili", "yetkilikisi", "ilgili", "ilgilikisi"),
        A("grupAdi", "Grup Adı", "grup", "grupadi", "grubu", "carigrubu"),
        A("vergiNo", "Vergi No / TC", "vergino", "verginumarasi", "tc", "tckimlik", "tckimlikno", "tcknvkn", "vkn"),
        A("vergiDairesi", "Vergi Dairesi", "vergidairesi", "vd"),
        A("telefon", "Telefon", "telefon", "telefon1", "tel", "tel1", "sabittelefon"),
        A("gsm", "Cep Telefonu", "cep", "ceptel", "ceptelefonu", "gsm", "telefon2", "mobil"),
        A("email", "E-posta", "email", "eposta", "mail", "e-posta"),
        A("adres", "Adres", "adres", "acikadres"),
        A("ilce", "İlçe", "ilce"),
        A("sehir", "İl / Şehir", "sehir", "il"),
        A("ulke", "Ülke", "ulke"),
        A("postaKodu", "Posta Kodu", "postakodu", "pk", "zip"),
        A("doviz", "Döviz (TL/USD/EUR)", "doviz", "parabirimi", "kur"),
        A("riskLimiti", "Risk Limiti", "risklimiti", "risk", "limit"),
        A("not", "Açıklama", "aciklama", "not", "notlar"),
        A("uyariMesaji", "Uyarı Mesajı", "uyari", "uyarimesaji"),
        A("devirBakiye", "Devir Bakiye (+borç/−alacak)", "devir", "devirbakiye", "acilisbakiye", "acilis"),
    };

    // Pazaryeri mağaza kartı: kod, ünvan, firma adı, vergi no/dairesi, açıklama, devir.
    private static readonly AktarimAlani[] PazaryeriAlanlari =
    {
        CariAlanlari[0], CariAlanlari[1], CariAlanlari[2], CariAlanlari[5], CariAlanlari[6],
        CariAlanlari[17], CariAlanlari[19],
    };

    /// <summary>
    /// Personnel reuse the card keys so that CariGirdisi can read them: unvan holds the full name,
    /// vergiNo the identity number, and yetkili the job title, written to authority_name. There is
    /// no telefon key, so the "telefon" alias goes to gsm and only one phone is imported.
    /// </summary>
    private static readonly AktarimAlani[] PersonelAlanlari =
    {
        A("kod", "Kod", "kod", "kodu", "personelkodu", "sicilno", "sicil"),
        Z("unvan", "Adı Soyadı", "adsoyad", "adisoyadi", "adsoyadi", "ad", "adi", "personeladi", "unvan"),
        A("vergiNo", "TC Kimlik No", "tc", "tckimlik", "tckimlikno", "tcno", "kimlikno", "vergino"),
        A("vergiDairesi", "Vergi Dairesi", "vergidairesi", "vd"),
        A("gsm", "Cep Telefonu", "cep", "ceptel", "ceptelefonu", "gsm", "telefon", "mobil"),
        A("email", "E-posta", "email", "eposta", "mail", "e-posta"),
        A("yetkili", "Görevi", "gorev", "gorevi", "pozisyon", "unvani"),
        A("departman", "Departman", "departman", "bolum", "birim"),
        T("girisTarihi", "Giriş Tarihi", "tarih", "giris", "giristarihi", "isegiris", "isegiristarihi", "isbaslangici"),
        T("cikisTarihi", "Çıkış Tarihi", "tarih", "cikis", "cikistarihi", "istenayrilis"),
        T("dogumGunu", "Doğum Günü", "tarih", "dogum", "dogumgunu", "dogumtarihi"),
        T("odemeGunu", "Ödeme Günü (1-31)", "gun", "odemegunu", "maasgunu", "odeme"),
        A("adres", "Adres", "adres", "acikadres"),
        A("sehir", "İl / Şehir", "sehir", "il"),
        A("ilce", "İlçe", "ilce"),
        A("ulke", "Ülke", "ulke"),
        A("postaKodu", "Posta Kodu", "postakodu", "pk", "zip"),
        A("not", "Açıklama", "aciklama", "not", "notlar"),
        A("devirBakiye", "Devir Bakiye (+borç/−alacak)", "devir", "devirbakiye", "acilisbakiye", "acilis"),
    };

    /// <summary>
    /// Only ad is marked required. The queue builder still requires whichever column is the match
    /// field, which is barcode by default for new products.
    /// </summary>
    private static readonly AktarimAlani[] UrunAlanlari =
    {
        A("kod", "Ürün Kodu", "urunkodu", "stokkodu", "kod", "kodu"),
        Z("ad", "Ürün Adı", "urunadi", "stokadi", "urunismi", "ad", "adi"),
        A("barkod", "Barkod", "barkod", "barcode", "barkodno"),
        A("ureticiKodu", "Üretici Kodu", "ureticikodu", "ureticifirmakodu", "oemkodu", "oem"),
        A("kategori", "Kategori (Üst>Alt)", "kategori", "katagori", "kategoritext", "katagoritext", "stokgrubu"),
        A("birim", "Birim", "birim", "birimi", "olcubirimi"),
        A("kdvOrani", "KDV Oranı", "kdv", "kdvoran", "kdvorani"),
        A("kdvDeptKod", "KDV Departman Kodu", "kdvdepartman", "kdvdepartmankodu", "kdvkodu", "kdvdep"),
        A("kdvDurumu", "KDV Dahil/Hariç", "kdvdurumu", "kdvdahil"),
        A("alisFiyati", "Alış Fiyatı", "alisfiyati", "alis"),
        A("satisFiyati", "Satış Fiyatı", "satisfiyati", "satis", "fiyat", "fiyati"),
        A("doviz", "Döviz (TL/USD/EUR)", "doviz", "parabirimi"),
        A("marka", "Marka", "marka", "brand"),
        A("model", "Model", "model", "modeladi"),
        A("uretimYeri", "Üretim Yeri", "uretimyeri", "mensei", "mense"),
        A("aciklama", "Açıklama", "aciklama", "not", "notlar"),
        A("tartili", "Tartılı (E/H)", "tartili", "terazi"),
    };

    // Ürün güncelle: eşleme alanları + isteğe bağlı her alan (hücreyi boş bırakmak = değişmez).
    private static readonly AktarimAlani[] UrunGuncelleAlanlari =
    {
        A("barkod", "Barkod", "barkod", "barcode", "barkodno"),
        A("kod", "Ürün Kodu", "urunkodu", "stokkodu", "kod", "kodu"),
        A("ureticiKodu", "Üretici Kodu", "ureticikodu", "ureticifirmakodu", "oemkodu", "oem"),
        A("ad", "Ürün Adı", "urunadi", "stokadi", "urunismi", "ad", "adi"),
        A("kategori", "Kategori (Üst>Alt)", "kategori", "katagori", "kategoritext", "katagoritext", "stokgrubu"),
        A("birim", "Birim", "birim", "birimi", "olcubirimi"),
        A("kdvOrani", "KDV Oranı", "kdv", "kdvoran", "kdvorani"),
        A("kdvDeptKod", "KDV Departman Kodu", "kdvdepartman", "kdvdepartmankodu", "kdvkodu", "kdvdep"),
        A("kdvDurumu", "KDV Dahil/Hariç", "kdvdurumu", "kdvdahil"),
        A("alisFiyati", "Alış Fiyatı", "alisfiyati", "alis"),
        A("satisFiyati", "Satış Fiyatı", "satisfiyati", "satis", "fiyat", "fiyati"),
        A("marka", "Marka", "marka", "brand"),
        A("model", "Model", "model", "modeladi"),
        A("uretimYeri", "Üretim Yeri", "uretimyeri", "mensei", "mense"),
        A("aciklama", "Açıklama", "aciklama", "not", "notlar"),
    };

    // Tek-alan ürün güncelle (ürün kodu / barkod / üretici kodu): eşleme alanları + zorunlu yeni değer.
    private static readonly AktarimAlani[] UrunKoduAlanlari =
    {
        A("barkod", "Barkod", "barkod", "barcode"),
        A("kod", "Eski Ürün Kodu", "eskikod", "eskiurunkodu", "urunkodu", "stokkodu", "kod", "kodu"),
        A("ureticiKodu", "Üretici Kodu", "ureticikodu", "ureticifirmakodu"),
        Z("yeniKod", "Yeni Ürün Kodu", "yenikod", "yeniurunkodu", "yenistokkodu"),
    };

    /// <summary>
    /// The old value keeps the key barkod under the label "Eski Barkod", so matching by barcode
    /// reads the current barcode while yeniBarkod holds the replacement.
    /// </summary>
    private static readonly AktarimAlani[] BarkodAlanlari =
    {
        A("barkod", "Eski Barkod", "eskibarkod", "barkod", "barcode"),
        A("kod", "Ürün Kodu", "urunkodu", "stokkodu", "kod", "kodu"),
        A("ureticiKodu", "Üretici Kodu", "ureticikodu", "ureticifirmakodu"),
        Z("yeniBarkod", "Yeni Barkod", "yenibarkod"),
    };

    /// <summary>
    /// As with barcodes, the old manufacturer code keeps the key ureticiKodu, which the "mfr_code"
    /// match reads, while yeniUreticiKodu is the required new value.
    /// </summary>
    private static readonly AktarimAlani[] UreticiKoduAlanlari =
    {
        A("barkod", "Barkod", "barkod", "barcode"),
        A("kod", "Ürün Kodu", "urunkodu", "stokkodu", "kod", "kodu"),
        A("ureticiKodu", "Eski Üretici Kodu", "eskiureticikodu", "ureticikodu", "ureticifirmakodu"),
        Z("yeniUreticiKodu", "Yeni Üretici Kodu", "yeniureticikodu", "yeniureticifirmakodu"),
    };

    /// <summary>Kart "data" alanının JSON yazımı — Türkçe karakterler kaçışsız.</summary>
    private static readonly JsonSerializerOptions DemetYazimi = new() { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
}
