/*
 * Holds the bulk price bar's form and turns it into a PriceListBulkRequest. Gecerli checks that
 * scope and operation are complete, and Istek parses Deger and maps the enums to wire strings.
 * FiyatTopluSonucu.Coz maps the response back into counts plus sample rows with old and new
 * prices.
 */
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.ArkaOfis;

/// <summary>
/// Toplu fiyat çıtasının salt mantığı: işlem wire karşılığı (<c>miras|sabitle|formul</c>),
/// istek çevirisi ve doğrulama. Geçersiz form istek kurmadan hata verir.
/// </summary>
public sealed class FiyatTopluFormu
{
    public FiyatTopluKapsami Kapsam { get; set; } = FiyatTopluKapsami.Tumu;
    public long KategoriId { get; set; }
    /// <summary>Kapsam Seçili'deyken hedef ürün kimlikleri.</summary>
    public IReadOnlyList<long> SeciliUrunler { get; set; } = Array.Empty<long>();
    public FiyatTopluIslemi Islem { get; set; }
    public string Formul { get; set; } = "";
    public bool Tutar { get; set; }
    public string Deger { get; set; } = "";
    public int Yuvarlama { get; set; }

    /// <summary>
    /// Each clause binds only in its own case: a non-empty formula only for Formul, at least one
    /// product only for Secili, and a positive category only for Kategori. Tumu needs none of them.
    /// </summary>
    public bool Gecerli =>
        (Islem != FiyatTopluIslemi.Formul || Formul.Trim().Length > 0) &&
        (Kapsam != FiyatTopluKapsami.Secili || SeciliUrunler.Count > 0) &&
        (Kapsam != FiyatTopluKapsami.Kategori || KategoriId > 0);

    /// <summary>
    /// Any value other than Sabitle or Miras, including undefined enum values, maps to "formul".
    /// </summary>
    public static string IslemTeli(FiyatTopluIslemi i) => i switch
    {
        FiyatTopluIslemi.Sabitle => "sabitle",
        FiyatTopluIslemi.Miras => "miras",
        _ => "formul",
    };

    public PriceListBulkRequest Istek(string listeUid, bool onizle)
    {
        ArgumentNullException.ThrowIfNull(listeUid);
        if (!Gecerli)
            throw new ArgumentException("Toplu işlem eksik: kapsamı ve işlemi tamamlayın.");
        decimal deger;
        // Deger is parsed for every operation, so unparseable text blocks even Miras or formula
        // requests.
        try { deger = Aktarim.KartAktarimi.ParaCoz(Deger); }
        catch (ArgumentException) { throw new ArgumentException("Geçerli bir sayı girin."); }
        var istek = new PriceListBulkRequest
        {
            ListUid = listeUid,
            CategoryId = Kapsam == FiyatTopluKapsami.Kategori ? KategoriId : 0,
            Operation = IslemTeli(Islem),
            Formula = Formul.Trim(),
            ValueKind = Tutar ? "tutar" : "yuzde",
            Value = Para.Yaz(deger),
            Rounding = Yuvarlama,
            Preview = onizle,
        };
        // Product ids are added only in Secili scope. In other scopes the list stays empty even if
        // SeciliUrunler holds ids.
        if (Kapsam == FiyatTopluKapsami.Secili)
            istek.ProductIds.AddRange(SeciliUrunler);
        return istek;
    }

    /// <summary>
    /// Tel is the integer sent as Rounding, and Etiket is the text shown for it. 0 means no
    /// rounding.
    /// </summary>
    public static readonly IReadOnlyList<(int Tel, string Etiket)> Yuvarlamalar =
    [
        (0, "— Yok —"),
        (90, ",90'a bitir"),
        (99, ",99'a bitir"),
        (50, ",50'ye bitir"),
        (100, "Tam sayıya yuvarla"),
    ];
}

/// <summary>Toplu çıta sonucu (önizleme/uygula) + değişen örnek satırlar.</summary>
public sealed record FiyatTopluSonucu(
    int Etkilenen, int Atlanan, bool Onizleme, IReadOnlyList<FiyatTopluOrnegi> Ornekler)
{
    public static FiyatTopluSonucu Coz(PriceListBulkResponse y)
    {
        ArgumentNullException.ThrowIfNull(y);
        var ornekler = new List<FiyatTopluOrnegi>();
        // Prices go through the optional reader, so a sample's old or new price may be null.
        ornekler.AddRange(y.Samples.Select(o => new FiyatTopluOrnegi(
            o.ProductId, o.Code, o.Name,
            NorsaVio.Uygulama.Sunucu.Para.OkuIsteğeBagli(o.OldPrice),
            NorsaVio.Uygulama.Sunucu.Para.OkuIsteğeBagli(o.NewPrice))));
        // Affected, skipped and preview flags are copied unchanged, and samples keep the response
        // order.
        return new FiyatTopluSonucu(y.Affected, y.Skipped, y.Preview,
            ornekler.AsReadOnly());
    }
}

/// <summary>Toplu işlemde örnek satır: ürün, eski ve yeni fiyat.</summary>
public sealed record FiyatTopluOrnegi(long UrunId, string Kod, string Ad,
    decimal? EskiFiyat, decimal? YeniFiyat);
