/*
 * Turns server protobuf records into immutable display rows for the back-office screens. Each Coz
 * method rejects null input, copies text fields across unchanged and passes every amount through
 * Para.Oku to get a decimal. The shift converter also turns timestamp text into local DateTime
 * values through Tarih, which returns null instead of throwing. The movement page record only
 * carries rows, a total and a cost-hiding flag.
 */
using System.Globalization;
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.ArkaOfis;

/// <summary>
/// Arka Ofis ekran modelleri ve satır çözücüleri (salt görünüm).
/// </summary>
public sealed record UrunOzetSatiri(
    string UrunUid,
    string Kod,
    string Ad,
    string StokGrubu,
    string Barkod,
    string UreticiKod,
    string Marka,
    string Birim,
    decimal Devir,
    decimal Giris,
    decimal Cikis,
    decimal DonemSonu,
    decimal GenelMevcut,
    decimal GirisTutar,
    decimal CikisTutar,
    decimal GirisNetTutar,
    decimal CikisNetTutar,
    decimal Deger)
{
    /// <summary>Proto satırı görünüm modeline çevirir.</summary>
    public static UrunOzetSatiri Coz(ProductSummaryRow r)
    {
        // Fails at the call with ArgumentNullException rather than with a NullReferenceException
        // partway through building the row.
        ArgumentNullException.ThrowIfNull(r);

        // Arguments are positional, so their order must match the record's parameters; SonBakiye
        // feeds DonemSonu and GuncelBakiye feeds GenelMevcut, and swapping two decimals would
        // still compile.
        return new UrunOzetSatiri(
            r.ProductUid,
            r.ProductCode,
            r.ProductName,
            r.Category,
            r.Barkod,
            r.MfrCode,
            r.BrandName,
            r.Unit,
            Para.Oku(r.Devir),
            Para.Oku(r.Giris),
            Para.Oku(r.Cikis),
            Para.Oku(r.SonBakiye),
            Para.Oku(r.GuncelBakiye),
            Para.Oku(r.GirisTutar),
            Para.Oku(r.CikisTutar),
            Para.Oku(r.GirisNetTutar),
            Para.Oku(r.CikisNetTutar),
            Para.Oku(r.Deger));
    }
}

/// <summary>Hareket sayfası + gösterim kuralı.</summary>
public sealed record UrunHareketSayfasi(
    IReadOnlyList<UrunHareketSatiri> Satirlar,
    long Toplam,
    bool MaliyetGizli);

/// <summary>PosSession → vardiya listesi satırı.</summary>
public sealed record VardiyaSatiri(
    string Uid,
    DateTime? Acilis,
    DateTime? Kapanis,
    string Kasa,
    string Kasiyer,
    decimal AcilisNakit,
    decimal Beklenen,
    decimal Sayilan,
    decimal Fark,
    bool Acik)
{
    /// <summary>Proto vardiya öğesini görünüm modeline çevirir.</summary>
    public static VardiyaSatiri Coz(PosSessionListItem v)
    {
        ArgumentNullException.ThrowIfNull(v);

        // A list item with no session still yields a row, built from a new PosSession's default
        // field values.
        var s = v.Session ?? new PosSession();

        // The closing time is parsed only when the message reports it as set, so an unclosed shift
        // gets a null Kapanis; Acik is true only for status Open.
        return new VardiyaSatiri(
            s.Uid,
            Tarih(s.OpenedAt),
            s.HasClosedAt ? Tarih(s.ClosedAt) : null,
            v.PayAccountName,
            v.UserName,
            Para.Oku(s.OpeningFloat),
            Para.Oku(s.ExpectedCash),
            Para.Oku(s.CountedCash),
            Para.Oku(s.CashDiff),
            s.Status == PosSessionStatus.Open);
    }

    /// <summary>Metin anı yerel saate çözer; parse edilemezse null.</summary>
    internal static DateTime? Tarih(string? ham)
    {
        // With RoundtripKind, a trailing Z or offset in the text fixes the instant; null or empty
        // input just fails the parse.
        if (!DateTimeOffset.TryParse(
                ham,
                CultureInfo.InvariantCulture,
                DateTimeStyles.RoundtripKind,
                out var dto))
        {
            // Returning null means one unreadable timestamp does not break the whole list.
            return null;
        }

        // Converts to the machine's local zone; .DateTime then drops the offset, leaving a plain
        // local clock time.
        return dto.ToLocalTime().DateTime;
    }
}
