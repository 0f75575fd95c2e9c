/*
 * An immutable customer address record whose Ozet joins the non-empty title, street and
 * district-city parts into one display line.
 */
using System.Linq;

namespace NorsaVio.Uygulama.ArkaOfis;

public sealed record MusteriAdresi
{
    /// <summary>
    /// Values stored in Tur.
    /// </summary>
    public const int Fatura = 0;
    public const int Sevk = 1;
    public const string VarsayilanUlke = "Türkiye";
    public long Id { get; init; }
    public int Tur { get; init; }
    public bool Varsayilan { get; init; }
    public string Unvan { get; init; } = "";
    public string Baslik { get; init; } = "";
    public string Adres { get; init; } = "";
    public string Ilce { get; init; } = "";
    public string Sehir { get; init; } = "";
    public string Ulke { get; init; } = "";
    public string PostaKodu { get; init; } = "";
    public string Not { get; init; } = "";
    /// <summary>
    /// Empty parts are skipped at both joins, so Baslik "Ev", Adres "", Ilce "" and Sehir "Ankara"
    /// give "Ev · Ankara".
    /// </summary>
    public string Ozet => string.Join(" · ", new[] { Baslik, Adres, string.Join(" ", new[] { Ilce, Sehir }.Where(x => x.Length > 0)) }.Where(x => x.Length > 0));
}
