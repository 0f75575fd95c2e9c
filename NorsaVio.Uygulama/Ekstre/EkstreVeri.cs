/*
 * Defines the partner header record and the ledger line record that statement data is built from.
 * Coz maps one ledger entry message into a line and reads debit, credit and running balance
 * through Sunucu.Para.Oku.
 */
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.Ekstre;

public sealed record EkstreCari(long Id, string Kod, string Unvan, string VergiNo = "", string Adres = "", string Telefon = "", string Eposta = "");

public sealed record EkstreHareketi(
    DateOnly? Tarih,
    string EvrakNo,
    string YevmiyeNo,
    string Aciklama,
    string CariAdi,
    decimal Borc,
    decimal Alacak,
    decimal YuruyenBakiye)
{
    public static EkstreHareketi Coz(LedgerEntry e)
    {
        ArgumentNullException.ThrowIfNull(e);
        // The timestamp is converted to local time before the date is taken, so an entry near
        // midnight UTC can land on another calendar day. A missing timestamp gives a null date.
        DateTime? t = e.IssueDate?.ToDateTime().ToLocalTime();
        return new EkstreHareketi(
            t.HasValue ? DateOnly.FromDateTime(t.Value) : null,
            e.DocNum,
            e.EntryNo,
            e.HasDescription ? e.Description : "",
            e.HasPartnerName ? e.PartnerName : "",
            Sunucu.Para.Oku(e.Debit),
            Sunucu.Para.Oku(e.Credit),
            Sunucu.Para.Oku(e.RunningBalance));
    }
}
