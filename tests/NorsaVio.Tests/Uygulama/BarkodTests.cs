/*
 * Barcode reading of the sales screen: GS1 application identifiers.
 */
using NorsaVio.Uygulama.Satis;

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
}
