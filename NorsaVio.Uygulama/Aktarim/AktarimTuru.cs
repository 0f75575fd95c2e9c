/*
 * The kinds of spreadsheet import. The first ten are the cards and product changes the import
 * wizard builds row by row; the rest are the list imports the product service takes whole. The
 * wizard shows each kind under the text key "Aktar.Tur." + its name, and a kind travels to the
 * server by its number (CardImportRequest.Type), so members are only ever added at the end.
 */
namespace NorsaVio.Uygulama.Aktarim;

/// <summary>Excel'den aktarım türü.</summary>
public enum AktarimTuru
{
    Musteri,
    Tedarikci,
    Personel,
    Bayi,
    Pazaryeri,
    YeniUrun,
    UrunGuncelleme,
    UrunKodu,
    Barkod,
    UreticiKodu,
    StokKarti,
    HizmetKarti,
    TasitModelKarti,
    MarkaModeli,
    PlasiyerAtama,
    TanimKalemi,
    KodListesi,
    BarkodListesi,
    MarkaTedarikci,
    ReyonStok,
    ReyonHizmet,
}
