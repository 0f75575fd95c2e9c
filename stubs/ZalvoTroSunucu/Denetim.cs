/*
 * The audit log. Every service call that changes saved data writes one entry with Denetim.Yaz,
 * inside the same depo.Yaz that makes the change: who called, the kind of change (1 added,
 * 2 updated, 3 deleted), the record's entity name (Product, Partner, Invoice, User, ...) and uid,
 * and the changed fields as {"Field": {"old": ..., "new": ...}} under the contract's property
 * names (camelCase JSON names for baskets and voided basket lines), the form the program's audit
 * log screen reads. YonetimServisi.DenetimKaydiListele and
 * RaporServisi.DenetimKayitlariListele list the entries. The entity name is the key the program's
 * audit screen knows for the record (CashAccount, BankAccount, ...), a name of its own only where
 * the screen has none (StockVoucher, Counter, ...).
 */
using System.Text.Json.Nodes;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using ZalvoTro.Sozlesme.V1;

namespace ZalvoTroSunucu;

/// <summary>Veriyi değiştiren çağrıların denetim kaydı.</summary>
public static class Denetim
{
    /// <summary>Değişiklik türleri (AuditLog.rev_type).</summary>
    public const int Ekleme = 1, Guncelleme = 2, Silme = 3;

    /// <summary>Kullanıcı kayıtlarının varlık adı; bunların kayıt türü kullanıcı kapsamıdır.</summary>
    public const string Kullanici = "User";

    private static readonly JsonFormatter Bicim = new(JsonFormatter.Settings.Default.WithFormatDefaultValues(false));

    /// <summary>
    /// Bir değişikliği kaydeder; değişikliği yapan <c>depo.Yaz</c> içinde çağrılır. Eklemede
    /// <paramref name="eski"/>, silmede <paramref name="yeni"/> null'dır; güncellemede eski, kaydın
    /// değişiklikten önce alınmış kopyasıdır ve yalnız değişen alanlar yazılır (hiçbiri değişmediyse
    /// kayıt düşülmez).
    /// </summary>
    public static void Yaz(Veri v, ServerCallContext baglam, int islem, string varlik, string kayitUid, IMessage? eski, IMessage? yeni)
    {
        var jsonAdi = varlik is "Basket" or "PosLineVoid";
        var onceki = Alanlar(eski, jsonAdi);
        var sonraki = Alanlar(yeni, jsonAdi);
        var degisiklik = new JsonObject();
        foreach (var ad in onceki.Select(p => p.Key).Union(sonraki.Select(p => p.Key)).ToList())
        {
            var o = onceki[ad];
            var n = sonraki[ad];
            if (!JsonNode.DeepEquals(o, n))
                degisiklik[ad] = new JsonObject { ["old"] = o?.DeepClone(), ["new"] = n?.DeepClone() };
        }
        if (islem == Guncelleme && degisiklik.Count == 0) return;
        var k = Yetki.Cagiran(baglam).Kullanici;
        v.DenetimKayitlari.Add(new AuditLog
        {
            Uid = Guid.NewGuid().ToString(),
            CreatedAt = Timestamp.FromDateTime(DateTime.UtcNow),
            RevType = islem,
            RecordType = varlik == Kullanici ? AuditScope.User : AuditScope.Product,
            RecordUid = kayitUid,
            EntityName = varlik,
            UserId = k.Id,
            UserName = k.HasUsername ? k.Username : k.FullName,
            ChangesJson = degisiklik.ToJsonString(),
        });
    }

    /// <summary>İletinin dolu alanları, sözleşmedeki özellik adlarıyla ya da JSON adlarıyla.</summary>
    private static JsonObject Alanlar(IMessage? ileti, bool jsonAdi)
    {
        var sonuc = new JsonObject();
        if (ileti is null) return sonuc;
        var json = JsonNode.Parse(Bicim.Format(ileti))!.AsObject();
        foreach (var alan in ileti.Descriptor.Fields.InDeclarationOrder())
            if (json[alan.JsonName] is { } deger)
                sonuc[jsonAdi ? alan.JsonName : alan.PropertyName] = deger.DeepClone();
        return sonuc;
    }
}

public sealed partial class Veri
{
    public List<AuditLog> DenetimKayitlari { get; set; } = [];
}
