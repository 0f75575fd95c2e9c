/*
 * Holds the string keys shared by stored designs and server requests (document kinds, page sizes,
 * alignments and band names), along with the field lists that the designer's menus offer. Lookups
 * by kind have fallbacks: an unknown kind gets no extra fields, its own key as display name, and
 * "BELGE" as document title.
 */
namespace NorsaVio.Uygulama.Evrak;

/// <summary>
/// Evrak tasarımcısının sabitleri ve alan katalogları.
/// </summary>
public static class EvrakSabitleri
{
    public const string Fatura = "invoice";
    public const string Irsaliye = "despatch";
    public const string Siparis = "order";
    public const string Teklif = "offer";

    public const string SayfaA4 = "A4";
    public const string SayfaA5 = "A5";

    public const string HizaSol = "sol";
    public const string HizaOrta = "orta";
    public const string HizaSag = "sag";

    public const string BantBaslik = "baslik";
    public const string BantToplam = "toplam";
    public const string BantDipnot = "dipnot";

    /// <summary>Ortak alanlara ek olarak tipe özel gelen alanlar.</summary>
    public static IReadOnlyList<(string Anahtar, string Etiket)> OzelAlanlar(string tip) => tip switch
    {
        Fatura => [("odenen", "Ödenen (Peşin)"), ("kalan", "Kalan Bakiye")],
        Irsaliye => [("plaka", "Araç Plakası"), ("sofor", "Şoför"), ("sevkAdresi", "Sevk Adresi")],
        _ => []
    };

    /// <summary>Alan menüsü: önce ortak alanlar, sonra tipe özel alanlar. Kalem alanları ayrı listededir.</summary>
    public static IReadOnlyList<(string Anahtar, string Etiket)> Alanlar(string tip)
    {
        var ortak = OrtakAlanlar;
        var ozel = OzelAlanlar(tip);
        // The array is sized exactly and filled with common fields first: a despatch gets 18
        // common and 3 extra fields, 21 in all.
        var liste = new (string, string)[ortak.Count + ozel.Count];
        var i = 0;
        foreach (var a in ortak) liste[i++] = a;
        foreach (var a in ozel) liste[i++] = a;
        return liste;
    }

    /// <summary>Sayfa boyutu milimetre cinsinden; hepsi düşey.</summary>
    public static (double W, double H) SayfaBoyutu(string sayfaTipi)
        => sayfaTipi == SayfaA5 ? (148, 210) : (210, 297);

    /// <summary>(anahtar, ad, belge başlığı)</summary>
    public static readonly IReadOnlyList<(string Anahtar, string Ad, string BelgeAdi)> Tipler =
    [
        (Fatura,  "Fatura",   "FATURA"),
        (Irsaliye, "İrsaliye", "SEVK İRSALİYESİ"),
        (Siparis, "Sipariş",  "SİPARİŞ FORMU"),
        (Teklif,  "Teklif",   "FİYAT TEKLİFİ")
    ];

    public static readonly IReadOnlyList<(string Anahtar, string Etiket)> OrtakAlanlar =
    [
        ("firmaAdi", "Firma Adı"), ("belgeAdi", "Belge Adı (FATURA…)"), ("belgeNo", "Belge No"),
        ("tarih", "Tarih"), ("vade", "Vade / Geçerlilik"),
        ("cariUnvan", "Cari Ünvan"), ("cariVkn", "Vergi No / TC"), ("cariVergiDairesi", "Vergi Dairesi"),
        ("cariAdres", "Cari Adres"), ("cariTel", "Cari Telefon"), ("cariEposta", "Cari E-posta"),
        ("belgeNotu", "Belge Notu"), ("araToplam", "Ara Toplam"), ("iskonto", "İskonto"),
        ("kdv", "KDV Toplamı"), ("genelToplam", "Genel Toplam"), ("genelToplamYaziyla", "Genel Toplam (Yazıyla)"),
        ("sayfa", "Sayfa X / Y")
    ];

    /// <summary>Kalem satır alanları (tablo kolonu başlığı ya da kolon menüsü)</summary>
    public static readonly IReadOnlyList<(string Anahtar, string Etiket, bool SayiMi)> KalemAlanlari =
    [
        ("sira", "Sıra", false), ("kod", "Ürün Kodu", false), ("barkod", "Barkod", false),
        ("ad", "Ürün / Açıklama", false), ("miktar", "Miktar", true), ("birim", "Birim", false),
        ("birimFiyat", "Birim Fiyat", true), ("iskonto", "İskonto", true), ("kdvOran", "KDV %", true),
        ("kdvTutar", "KDV Tutarı", true), ("tutar", "Tutar (KDV Hariç)", true),
        ("tutarKdvli", "Tutar (KDV Dahil)", true)
    ];

    public static readonly IReadOnlyList<(string Anahtar, string Etiket)> Bantlar =
    [
        (BantBaslik, "Belge Başlığı"), (BantToplam, "Toplamlar"), (BantDipnot, "Dipnot")
    ];

    /// <summary>
    /// FirstOrDefault on this tuple list returns a tuple with null members when no key matches,
    /// which is why ?? supplies the fallback.
    /// </summary>
    public static string TipAdi(string tip) => Tipler.FirstOrDefault(t => t.Anahtar == tip).Ad ?? tip;
    public static string BelgeAdi(string tip) => Tipler.FirstOrDefault(t => t.Anahtar == tip).BelgeAdi ?? "BELGE";
    public static bool Tanir(string tip) => Tipler.Any(t => t.Anahtar == tip);
}
