namespace NorsaVio.Uygulama.Satis;

/// <summary>
/// Ekspres barkod komutunun tek karakteri: karakter + aktif işareti.
/// </summary>
/// <param name="Karakter">Komut karakteri.</param>
/// <param name="Aktif">Aktif mi.</param>
public sealed record EkspresKarakter(string Karakter, bool Aktif);

/// <summary>
/// Ekspres barkod karakterleri (FirmaDemeti.posBarkodKarakterleri):
/// + müşteri çağır · * çarpım · / askıdan çağır · ! askıya al · - ürün kodu · # fiş çağır.
/// Her biri karakter + aktif işareti.
/// </summary>
/// <param name="MusteriCagir">‘+’ müşteri çağır.</param>
/// <param name="Carpim">‘*’ çarpım.</param>
/// <param name="AskidanCagir">‘/’ askıdan çağır.</param>
/// <param name="AskiyaAl">‘!’ askıya al.</param>
/// <param name="UrunKoduCagir">‘-’ ürün kodu/barkodu çağır.</param>
/// <param name="FisCagir">‘#’ fiş çağır.</param>
public sealed record EkspresKarakterleri(
    EkspresKarakter MusteriCagir,
    EkspresKarakter Carpim,
    EkspresKarakter AskidanCagir,
    EkspresKarakter AskiyaAl,
    EkspresKarakter UrunKoduCagir,
    EkspresKarakter FisCagir)
{
    /// <summary>Demette hiç yokken: +, *, /, !, -, # hepsi aktif.</summary>
    public static readonly EkspresKarakterleri Varsayilan = new(
        MusteriCagir: new EkspresKarakter("+", true),
        Carpim: new EkspresKarakter("*", true),
        AskidanCagir: new EkspresKarakter("/", true),
        AskiyaAl: new EkspresKarakter("!", true),
        UrunKoduCagir: new EkspresKarakter("-", true),
        FisCagir: new EkspresKarakter("#", true));
}
