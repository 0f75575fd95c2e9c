/*
 * Holds the server's basket price quote as immutable records. Oku turns the protobuf
 * PosBasketPriceResponse into a FiyatTeklifi whose lines can be found by key or scanned for the
 * first one carrying a Neden. SatirFiyati pairs a price with its source, and FiyatUygulamaSonucu
 * reports applying a price list: success with Uygulanan and KapsamDisi counts, or a FiyatHataTuru
 * with reason, message and line name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.Satis;

/// <summary>Sunucunun değerlendirilmiş hâli — satıra satır karşılık gelen fiyatlar.</summary>
/// <remarks>
/// <para>Değer nesnesi; sunucunun sepet fiyatı cevabından <see cref="FiyatTeklifi.Oku"/> ile kurulur.</para>
/// </remarks>
public sealed record FiyatTeklifi(
    string SepetAnahtari,
    long Revizyon,
    string ListeUid,
    string ListeAdi,
    bool Uygulanabilir,
    string Neden,
    string Mesaj,
    IReadOnlyList<FiyatTeklifSatiri> Satirlar,
    int ListedenSayisi,
    int TemeldenSayisi)
{
    /// <summary>Anahtara göre satır; yoksa <c>null</c>.</summary>
    public FiyatTeklifSatiri? Satir(string anahtar)
        => Satirlar.FirstOrDefault(s => s.Anahtar == anahtar);

    /// <summary>Hatalı (Neden'i olan) ilk satır; yoksa <c>null</c>.</summary>
    public FiyatTeklifSatiri? IlkHataliSatir() => Satirlar.FirstOrDefault(s => s.Neden.Length > 0);

    /// <summary>Ağ cevabından teklif nesnesi kurar.</summary>
    public static FiyatTeklifi Oku(PosBasketPriceResponse y)
    {
        // A null response fails at once with ArgumentNullException rather than on a member access.
        ArgumentNullException.ThrowIfNull(y);

        // Response fields map one-to-one in declaration order; each response line becomes a
        // FiyatTeklifSatiri whose nullable Fiyat comes from Para.OkuIsteğeBagli. The spread builds
        // the list once, so Satir and IlkHataliSatir scan stored rows.
        return new FiyatTeklifi(
            y.BasketKey,
            y.Revision,
            y.PriceListUid,
            y.PriceListName,
            y.Applicable,
            y.Reason,
            y.Message,
            [.. y.Lines.Select(l => new FiyatTeklifSatiri(
                l.Key, l.ProductId, Para.OkuIsteğeBagli(l.Price), l.Source, l.Reason, l.Message))],
            y.FromListCount,
            y.FromBaseCount);
    }
}

/// <summary>Teklifin bir satırı.</summary>
public sealed record FiyatTeklifSatiri(
    string Anahtar,
    long UrunId,
    decimal? Fiyat,
    string Kaynak,
    string Neden,
    string Mesaj);

/// <summary>Bir satıra verilecek fiyat ve nereden geldiği.</summary>
public sealed record SatirFiyati(decimal Fiyat, string Kaynak);

/// <summary>Fiyat uygulamasının sonucu: başarı ya da hata türü ve ayrıntısı.</summary>
public sealed record FiyatUygulamaSonucu(
    FiyatHataTuru Tur,
    string Neden = "",
    string Mesaj = "",
    string SatirAdi = null!,
    int Uygulanan = 0,
    int KapsamDisi = 0)
{
    /// <summary>
    /// Success depends only on Tur being FiyatHataTuru.Yok; Neden and Mesaj are not consulted.
    /// </summary>
    public bool Basarili => Tur == FiyatHataTuru.Yok;

    /// <summary>
    /// Tamam leaves Neden and Mesaj empty and SatirAdi null.
    /// </summary>
    public static FiyatUygulamaSonucu Tamam(int uygulanan = 0, int kapsamDisi = 0)
        => new(FiyatHataTuru.Yok, Uygulanan: uygulanan, KapsamDisi: kapsamDisi);

    /// <summary>
    /// Hata never sets the counts, so Uygulanan and KapsamDisi stay 0 on any error.
    /// </summary>
    public static FiyatUygulamaSonucu Hata(FiyatHataTuru tur, string neden = "", string mesaj = "", string satirAdi = null!)
        => new(tur, neden, mesaj, satirAdi);
}
