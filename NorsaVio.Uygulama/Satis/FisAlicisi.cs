/*
 * Holds invoice recipient details as free text that defaults to empty. Bos is true when every
 * field is empty or whitespace, as in a default instance.
 */
namespace NorsaVio.Uygulama.Satis;

/// <summary>Satışta resmi belgenin düzenleneceği alıcının bilgileri; tüm alanlar serbest metindir.</summary>
public sealed record FisAlicisi(
    string Ad = "", string Unvan = "", string VergiNo = "", string VergiDairesi = "",
    string Telefon = "", string Email = "", string Adres = "")
{
    public bool Bos => new[] { Ad, Unvan, VergiNo, VergiDairesi, Telefon, Email, Adres }
        .All(string.IsNullOrWhiteSpace);
}
