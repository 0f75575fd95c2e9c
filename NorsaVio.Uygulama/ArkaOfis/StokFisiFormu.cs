/*
 * Holds a stock in/out voucher while it is being created or edited, and turns it into a
 * StockVoucherInput request. Yeni starts an empty form, and Duzelt rebuilds one from a saved
 * voucher by matching its lines to catalogue cards by product id. Products found with Bul enter
 * through UrunEkle, which merges repeats. KayitHatasi reports lines that have no product Uid,
 * which Girdi would otherwise send with an empty ProductUid.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.ArkaOfis;

/// <summary>Stok giriş/çıkış fişi formu.</summary>
public sealed class StokFisiFormu
{
    /// <summary>
    /// The Turkish culture is used only for the case-insensitive match in Bul, so dotted and
    /// dotless i follow Turkish casing.
    /// </summary>
    private static readonly CultureInfo Tr = CultureInfo.GetCultureInfo("tr-TR");

    /// <summary>Düzeltilen fişin Uid'i; null = yeni fiş.</summary>
    public string? DuzeltilenUid { get; private init; }

    public bool Duzeltme => DuzeltilenUid is not null;

    public string DuzeltilenNo { get; private init; } = "";

    /// <summary>true=Giriş (TransType 1090), false=Çıkış.</summary>
    public bool Giris { get; set; } = true;

    public DateOnly Tarih { get; set; }

    /// <summary>Depo/stok yeri. 0 = gönderilmedi.</summary>
    public long StokYeriId { get; set; }

    public string Not { get; set; } = "";

    public ObservableCollection<StokFisiSatiri> Satirlar { get; } = new();

    public static StokFisiFormu Yeni(DateOnly bugun) => new() { Tarih = bugun };

    public static StokFisiFormu Duzelt(StockVoucher tam, IReadOnlyList<StokFisiUrunu> katalog, DateOnly bugun)
    {
        ArgumentNullException.ThrowIfNull(tam);
        ArgumentNullException.ThrowIfNull(katalog);
        // The store id is taken from the first line only, so a voucher with no lines gets 0; an
        // issue date that cannot be read falls back to bugun.
        var f = new StokFisiFormu
        {
            DuzeltilenUid = tam.Uid,
            DuzeltilenNo = tam.DocNum,
            Giris = tam.TransType == 1090,  // 1090 = Giriş
            Tarih = TarihOku(tam.IssueDate) ?? bugun,
            Not = tam.DocNote,
            StokYeriId = tam.Lines.Count > 0 ? tam.Lines[0].StockStoreId : 0,
        };
        foreach (var l in tam.Lines)
        {
            // A line whose product id has no catalogue card keeps an empty UrunUid and Barkod, and
            // KayitHatasi later reports it as unresolved.
            var u = katalog.FirstOrDefault(x => x.Id == l.ProductId);
            f.Satirlar.Add(new StokFisiSatiri
            {
                UrunUid = u?.Uid ?? "",
                UrunKod = l.ProductCode,
                UrunAd = l.ProductName,
                Barkod = u?.Barkod ?? "",
                Birim = l.Unit,
                Miktar = Para.Oku(l.Quantity),
                Fiyat = Para.OkuIsteğeBagli(l.Price) is { } p && p != 0 ? p : null,  // "0" boş sayılır
                SatirNotu = l.LineNote,
            });
        }
        return f;
    }

    /// <summary>Aynı ürün tekrar eklenince yeni satır açılmaz, mevcut satırın miktarı artar.</summary>
    public StokFisiSatiri UrunEkle(StokFisiUrunu u)
    {
        ArgumentNullException.ThrowIfNull(u);
        // Lines are matched by product Uid, so scanning the same product twice turns a quantity of
        // 1 into 2 instead of opening a second line.
        var mevcut = Satirlar.FirstOrDefault(s => s.UrunUid == u.Uid);
        if (mevcut is not null)
        {
            mevcut.Miktar += 1;
            return mevcut;
        }
        // A purchase price of zero is treated as no price, so the line's Tutar stays 0.
        var satir = new StokFisiSatiri
        {
            UrunUid = u.Uid,
            UrunKod = u.Kod,
            UrunAd = u.Ad,
            Barkod = u.Barkod,
            Birim = u.Birim,
            Miktar = 1,
            Fiyat = u.AlisFiyati == 0 ? null : u.AlisFiyati,
        };
        Satirlar.Add(satir);
        return satir;
    }

    // Katalogda seçilen alana göre tam eşleşme arar; null = katalogda yok.
    public static StokFisiUrunu? Bul(IEnumerable<StokFisiUrunu> katalog, StokFisAramaAlani alan, string metin)
    {
        ArgumentNullException.ThrowIfNull(katalog);
        // Null or blank text returns null without searching, and surrounding spaces are ignored.
        var q = (metin ?? "").Trim();
        if (q.Length == 0)
            return null;
        // Returns the first card whose chosen field equals the text, ignoring case; any field
        // value other than UrunKodu or UreticiKodu searches the barcode.
        return katalog.FirstOrDefault(u =>
            string.Compare(alan switch
            {
                StokFisAramaAlani.UrunKodu => u.Kod,
                StokFisAramaAlani.UreticiKodu => u.UreticiKodu,
                _ => u.Barkod,
            }, q, Tr, CompareOptions.IgnoreCase) == 0);
    }

    /// <summary>Kaydı engelleyen hata metni; null = kaydedilebilir.</summary>
    public string? KayitHatasi()
    {
        // Only the first unresolved line is named in the message; e.g. three unresolved lines give
        // the count 3 plus that one name.
        var cozulmeyen = Satirlar.Where(s => s.UrunUid.Length == 0).ToList();
        if (cozulmeyen.Count != 0)
            return string.Create(CultureInfo.InvariantCulture,
                $"{cozulmeyen.Count} satırın ürün kartı çözülemedi ({cozulmeyen[0].UrunAd}) — satırı silip yeniden okutun.");
        return null;
    }

    public ZalvoTro.Sozlesme.V1.StockVoucherInput Girdi()
    {
        // The date is written as yyyy-MM-dd in the invariant culture, so local settings cannot
        // change it; the note is trimmed.
        var girdi = new ZalvoTro.Sozlesme.V1.StockVoucherInput
        {
            IssueDate = Tarih.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
            StockStoreId = StokYeriId,
            DocNote = Not.Trim(),
        };
        foreach (var s in Satirlar)
        {
            // A line with no price sends an empty Price string rather than zero.
            girdi.Lines.Add(new ZalvoTro.Sozlesme.V1.StockVoucherLineInput
            {
                ProductUid = s.UrunUid,
                Quantity = Para.Yaz(s.Miktar),
                Price = s.Fiyat is { } p ? Para.Yaz(p) : ""
                , LineNote = s.SatirNotu.Trim()});
        }
        return girdi;
    }

    /// <summary>
    /// Both totals are recomputed from the lines on every read; GenelToplam adds up the already
    /// rounded line amounts.
    /// </summary>
    public decimal ToplamMiktar => Satirlar.Sum(s => s.Miktar);
    public decimal GenelToplam => Satirlar.Sum(s => s.Tutar);

    /// <summary>ISO "yyyy-MM-dd" tarih okur; ilk 10 karakterden sonrası (saat vb.) yok sayılır.</summary>
    public static DateOnly? TarihOku(string? ham)
    {
        var s = (ham ?? "").Trim();
        // Text shorter than ten characters is left whole, cannot match the exact format, and
        // yields null.
        if (s.Length >= 10) s = s[..10];
        return DateOnly.TryParseExact(s, "yyyy-MM-dd", CultureInfo.InvariantCulture,
            DateTimeStyles.None, out var d) ? d : null;
    }
}
