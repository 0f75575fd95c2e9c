/*
 * Holds the icon keys the checkout view passes to TbIcon, as string constants. Hepsi lists them by
 * reflection, taking every public static literal string field, so adding a constant here adds it
 * to the list with no other change. The order follows GetFields, which .NET does not guarantee,
 * and values are not deduplicated.
 */
using System.Reflection;

namespace NorsaVio.AnaEkran;

/// <summary>Kasa görünümünün kullandığı Material Design yol simgeleri.</summary>
public static class KasaSimgeleri
{
    /// <summary>
    /// Keys for the top bar and navigation.
    /// </summary>
    public const string Menu = "Menu";
    public const string Pause = "Pause";
    public const string Arti = "Plus";
    public const string Iade = "UndoVariant";
    public const string Kapat = "Close";
    public const string Simsek = "LightningBolt";
    public const string SatisEkrani = "CartOutline";
    public const string SagOk = "ChevronRight";
    public const string SolOk = "ChevronLeft";

    /// <summary>
    /// Keys for menu entries covering documents, stock, reports and settings.
    /// </summary>
    public const string PosEvraki = "ReceiptTextOutline";
    public const string Urunler = "PackageVariantClosed";
    public const string Musteriler = "AccountMultipleOutline";
    /// <summary>
    /// Same key as Doviz, so Hepsi yields WalletOutline twice.
    /// </summary>
    public const string Kasalar = "WalletOutline";
    public const string Bankalar = "Bank";
    public const string Sayim = "ClipboardCheckOutline";
    public const string StokGirisCikis = "SwapVertical";
    public const string Kategoriler = "FileTreeOutline";
    public const string FiyatListeleri = "SaleOutline";
    public const string Etiket = "TagMultipleOutline";
    public const string Evrak = "FileDocumentOutline";
    public const string DosyadanAktar = "FileUploadOutline";
    public const string Barkod = "Barcode";
    public const string Grafik = "ChartBar";
    public const string Saat = "ClockOutline";
    public const string Hareket = "SwapHorizontal";
    public const string Liste = "FormatListNumbered";
    public const string Silinenler = "ShieldAlertOutline";
    public const string DenetimKayitlari = "History";
    public const string KarZarar = "TrendingUp";
    public const string Degerleme = "PackageVariant";
    /// <summary>
    /// Same key as Sistem, so Hepsi yields Monitor twice.
    /// </summary>
    public const string Ekran = "Monitor";
    public const string HizliTus = "ViewGridOutline";
    public const string Ayarlar = "CogOutline";
    public const string Magaza = "StorefrontOutline";
    public const string OnayKodu = "ShieldCheckOutline";
    public const string EBelge = "FileCheckOutline";
    public const string Sayac = "Grid";
    public const string Fis = "ReceiptOutline";
    /// <summary>
    /// Shares its value with Kasalar.
    /// </summary>
    public const string Doviz = "WalletOutline";
    public const string Terazi = "ScaleBalance";
    public const string YazarKasa = "Chip";
    public const string Kullanici = "AccountOutline";
    public const string Hesap = "Calculator";
    public const string Bilgi = "InformationOutline";
    public const string Gunes = "WhiteBalanceSunny";
    public const string Ay = "WeatherNight";
    public const string Sistem = "Monitor";

    /// <summary>
    /// Keys for checkout actions and keypad buttons.
    /// </summary>
    public const string Cikis = "Logout";
    public const string BarkodOku = "BarcodeScan";
    public const string Ara = "Magnify";
    public const string Sec = "Check";
    public const string Nakit = "Cash";
    public const string KrediKarti = "CreditCardOutline";
    public const string Yazici = "PrinterOutline";
    public const string Onizle = "EyeOutline";
    public const string Cop = "TrashCanOutline";
    public const string Yuzde = "Percent";
    public const string Bagla = "LinkVariant";
    public const string BagCoz = "LinkVariantOff";
    public const string Geri = "BackspaceOutline";
    public const string Nokta = "Circle";
    /// <summary>
    /// The About dialog uses this key for its download-and-install button and Esitle for its check
    /// button.
    /// </summary>
    public const string Kuyruk = "TrayArrowUp";
    public const string Esitle = "Refresh";

    /// <summary>Tanımlı tüm simge anahtarları.</summary>
    public static IEnumerable<string> Hepsi() =>
        typeof(KasaSimgeleri)
            .GetFields(BindingFlags.Public | BindingFlags.Static)
            .Where(f => f.IsLiteral && f.FieldType == typeof(string))
            .Select(f => (string)f.GetRawConstantValue()!);
}
