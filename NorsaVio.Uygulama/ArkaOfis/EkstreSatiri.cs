/*
 * Converts server ledger entries into statement rows and works out how each row is treated on
 * deletion from its type code. It can also put an opening-balance row first and add that amount to
 * every period row's running balance. Coz runs on each entry first. Devirli then takes those rows
 * and returns a new list, leaving the input list unchanged.
 */
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.ArkaOfis;

/// <summary>
/// Cari ekstresinin bir satırı; sunucunun <see cref="LedgerEntry"/> mesajından çözülür.
/// </summary>
/// <param name="Aciklama">
/// Açıklama varsa o, yoksa cari adı, o da yoksa boş metin.
/// </param>
public sealed record EkstreSatiri(DateTime? Tarih, string BelgeNo, string Aciklama, decimal Borc, decimal Alacak, decimal Bakiye, int Tur, string TransUid)
{
    /// <summary>Silinirken ödeme olarak ele alınan evrak türleri.</summary>
    private static readonly HashSet<int> OdemeTurleri = [
        1047, 1048, 1049,
        1050, 1051, 1052,
        1053, 1054, 1055,
        1056, 1057,
    ];

    /// <summary>
    /// Checked only when the type is not in OdemeTurleri. A row with an empty TransUid never
    /// reaches either set.
    /// </summary>
    private static readonly HashSet<int> DekontTurleri = [
        1060, 1061, 1062,
        1063, 1064, 1122,
    ];

    /// <summary>Açılış bakiyesi satırının açıklaması (bkz. <see cref="Devirli"/>).</summary>
    public const string DevirAciklamasi = "Devir";

    /// <summary>
    /// Bu satır silinirken ödeme mi, senet/çek dekontu mu yoksa hiçbiri olarak mı ele alınacağı.
    /// </summary>
    public HareketSilmeTuru SilmeTuru => TransUid.Length == 0 ? HareketSilmeTuru.Yok
        : OdemeTurleri.Contains(Tur) ? HareketSilmeTuru.Odeme
        : DekontTurleri.Contains(Tur) ? HareketSilmeTuru.Dekont
        : HareketSilmeTuru.Yok;

    public static EkstreSatiri Coz(LedgerEntry e)
    {
        ArgumentNullException.ThrowIfNull(e);
        // A missing IssueDate gives a null Tarih; otherwise the protobuf timestamp is converted to
        // local time.
        return new EkstreSatiri(e.IssueDate?.ToDateTime().ToLocalTime(), e.DocNum,
            e.HasDescription ? e.Description : e.HasPartnerName ? e.PartnerName : "",
            Para.Oku(e.Debit), Para.Oku(e.Credit), Para.Oku(e.RunningBalance), e.TransType, e.TransUid);
    }

    /// <remarks>
    /// Başa <see cref="DevirAciklamasi"/> açıklamalı bir açılış bakiyesi satırı koyar ve
    /// dönem satırlarının bakiyesine devri ekler.
    /// </remarks>
    public static IReadOnlyList<EkstreSatiri> Devirli(decimal devir, DateOnly baslangic,
        IReadOnlyList<EkstreSatiri> donem)
    {
        ArgumentNullException.ThrowIfNull(donem);
        List<EkstreSatiri> liste = new(donem.Count + 1)
        {
            new(baslangic.ToDateTime(TimeOnly.MinValue), "", DevirAciklamasi, 0m, 0m, devir, 0, ""),
        };
        // Each row is copied with devir added to its server balance, e.g. devir 100 and a balance
        // of 40 give 140. The opening row holds devir with zero debit and credit and an empty
        // TransUid, so its SilmeTuru is always Yok.
        liste.AddRange(donem.Select(s => s with { Bakiye = s.Bakiye + devir }));
        return liste;
    }
}
