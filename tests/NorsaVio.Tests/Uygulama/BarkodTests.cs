/*
 * Barcode reading of the sales screen: GS1 application identifiers, scale barcodes, quantity×code
 * and the express prefixes.
 */
using NorsaVio.Uygulama.Satis;
using NorsaVio.Uygulama.Senkron;

namespace NorsaVio.Tests.Uygulama;

public class BarkodTests
{
    [Fact]
    public void Gs1_reads_gtin_expiry_lot_and_quantity()
    {
        var v = Gs1Ayristirici.Ayristir("]C101086992111111121726063010ABC12\u001D3012", new DateTime(2026, 1, 1));
        Assert.NotNull(v);
        Assert.Equal("08699211111112", v!.Gtin);
        Assert.Equal("ABC12", v.Lot);
        Assert.Equal(12, v.Adet);
        Assert.Equal("2026-06-30", v.Skt);
        Assert.Null(Gs1Ayristirici.Ayristir("0108699211111112")); // one AI, no prefix: not GS1
    }

    [Fact]
    public void Gs1_reads_three_digit_order_number_and_two_digit_internal_ai()
    {
        var v = Gs1Ayristirici.Ayristir("]C10108699211111112400PO123\u001D91XYZ");
        Assert.NotNull(v);
        Assert.Equal("PO123", v!.Tumu["400"]);
        Assert.Equal("XYZ", v.Tumu["91"]);
    }

    [Fact]
    public void Barcode_settings_whose_json_root_is_null_fall_back()
    {
        var ayar = BarkodAyarlariOkuyucu.Oku(new MagazaAyarDemeti("null", "[]", 0, 0));
        Assert.Null(ayar.Ekspres);
        Assert.Empty(ayar.TeraziTanimlar);
    }

    [Fact]
    public void Scale_barcode_splits_into_product_code_and_weight()
    {
        var ayar = BarkodAyarlari.Varsayilan with { TeraziTanimlar = [new TeraziBarkodTanim("27", 5, 2, 3)] };
        var s = BarkodCozumleyici.Coz("2712345012507", ayar);
        Assert.Equal(BarkodTipi.Tarti, s.Tip);
        Assert.Equal("12345", s.Arama);
        Assert.Equal(1.250m, s.Miktar);
        // With the flag kept in the code the product is looked up under "2712345".
        Assert.Equal("2712345", BarkodCozumleyici.Coz("2712345012507", ayar with { BayrakBarkod = true }).Arama);
        // Another flag is an ordinary barcode.
        Assert.Equal(BarkodTipi.Normal, BarkodCozumleyici.Coz("8690000000011", ayar).Tip);
    }

    [Fact]
    public void Quantity_times_code_and_its_edge_cases()
    {
        var ayar = BarkodAyarlari.Varsayilan;
        var s = BarkodCozumleyici.Coz(" 3*8690000000011 ", ayar);
        Assert.Equal((BarkodTipi.Carpim, "8690000000011", 3m), (s.Tip, s.Arama, s.Miktar));
        Assert.Equal(1.5m, BarkodCozumleyici.Coz("1,5*ABC", ayar).Miktar);
        Assert.Equal(BarkodTipi.YokSay, BarkodCozumleyici.Coz("*123", ayar).Tip);
        Assert.Equal(BarkodTipi.Normal, BarkodCozumleyici.Coz("0*123", ayar).Tip);
        Assert.Equal(BarkodTipi.YokSay, BarkodCozumleyici.Coz("   ", ayar).Tip);
        // A GS1 code gives its GTIN and the quantity carried in AI 30.
        var g = BarkodCozumleyici.Coz("]C101086992111111123012", ayar, new DateTime(2026, 1, 1));
        Assert.Equal((BarkodTipi.Normal, "08699211111112", 12m), (g.Tip, g.Arama, g.Miktar));
    }
}
