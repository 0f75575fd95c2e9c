/*
 * Maps an integer of licence bits to the services, operations, permission codes and add-on modules
 * a client may use. Kume builds a ModTanimi once per distinct bits value through Kur and keeps it
 * in a concurrent cache. The public checks first treat an unknown program as fully open, then
 * consult that cached set, and finally fall back to the add-on module tables in Moduller. A
 * module-gated item is open only when the set sells that module and, if a module list is passed,
 * the list also names it. KumeAdi and KumeEtiketi give a technical name and a display label for
 * the same bits.
 */
using System.Collections.Concurrent;

namespace NorsaVio.Uygulama.Sunucu;

/// <summary>
/// Program bitlerine göre açık servisleri, kapalı yöntemleri, yetkileri ve satılan EK modüllerini belirler.
/// </summary>
public static class ModAynasi
{
    /// <summary>
    /// The three low bits are the program flags and can be combined, so 3 means commercial plus
    /// point of sale and 7 means all three; several checks below test 0b111 for any program and
    /// 0b101 for commercial or API.
    /// </summary>
    public const int ProgramErp = 0b001;
    public const int ProgramPos = 0b010;
    public const int ProgramApi = 0b100;
    public const int ProgramHepsi = ProgramErp | ProgramPos | ProgramApi;
    /// <summary>
    /// When this bit is present, Kur and KumeAdi ignore every program bit and return the catalogue
    /// set.
    /// </summary>
    public const int Katalog = 256;
    /// <summary>
    /// The key bit changes nothing by itself: Kur only uses it to make API plus key count as
    /// commercial, and KumeAdi names it only when a program bit is also set.
    /// </summary>
    public const int Anahtar = 512;
    /// <summary>
    /// Zero carries neither a program bit nor the catalogue bit, so ProgramBilinmiyor treats it as
    /// unknown and every check lets it through.
    /// </summary>
    public const int ProgramYok = 0;

    /// <summary>Hızlı Satış modu (bits 010).</summary>
    public const int ModNorsaVio = 2;
    /// <summary>Ticari mod (bits 001).</summary>
    public const int ModTicari = 1;
    /// <summary>Mağaza modu (bits 011).</summary>
    public const int ModMagaza = 3;
    /// <summary>Katalog modu (256).</summary>
    public const int ModKatalog = 256;

    /// <summary>
    /// Module codes are dictionary keys and are matched with ordinal, case-sensitive comparison
    /// everywhere.
    /// </summary>
    public const string ModulYapayZeka = "YAPAYZEKA_MCP";
    public const string ModulWebYonetim = "WEB_YONETIM";
    public const string ModulMagaza = "MAGAZA";
    public const string ModulKullanici = "KULLANICI";

    /// <summary>
    /// Every set that has a program bit starts with these services, whatever the rest of its
    /// licence mix.
    /// </summary>
    static readonly string[] SrvAltyapi = ["SaglikServisi", "KimlikServisi", "YonetimServisi", "TanimServisi", "DosyaServisi", "MedyaServisi", "IsServisi", "YapayZekaServisi"];
    /// <summary>
    /// The lists nest: this one repeats SrvAltyapi and the next repeats this one, so a set that
    /// adds several of them gets duplicates, which Tekil later removes.
    /// </summary>
    static readonly string[] SrvSatilanOrtak = [.. SrvAltyapi, "OnayServisi", "BildirimServisi", "TaslakServisi", "FiyatServisi", "UrunServisi", "UrunDetayServisi", "CariServisi", "MusteriServisi", "StokServisi", "SayimServisi", "EvrakServisi", "EBelgeServisi", "EBelgeAyarServisi", "OdemeServisi", "RaporServisi", "AkisServisi", "DemoServisi", "AnaKatalogServisi", "MuhasebeServisi", "DekontServisi", "SatisYapisiServisi"];
    static readonly string[] SrvTicariGovde = [.. SrvSatilanOrtak, "TedarikciServisi", "PersonelServisi", "CekSenetServisi", "SiparisKapanisServisi", "EvrakCagirServisi", "DegisiklikServisi", "RandevuServisi", "ElTerminalServisi"];
    static readonly string[] SrvPos = ["PosServisi"];
    /// <summary>
    /// The catalogue set uses only this list and gets no infrastructure services beyond the ones
    /// named here.
    /// </summary>
    static readonly string[] SrvKatalog = ["SaglikServisi", "KimlikServisi", "YonetimServisi", "YapayZekaServisi", "UrunServisi", "UrunDetayServisi", "TanimServisi", "DosyaServisi", "MedyaServisi"];

    /// <summary>
    /// Entries in the Oz lists take the "service/method" form, because ModYontemAcik matches the
    /// closed list against the full string it is given.
    /// </summary>
    static readonly string[] OzVaryant = ["UrunDetayServisi/EksenKaydet", "UrunDetayServisi/VaryantUret", "UrunDetayServisi/VaryantEkle", "UrunDetayServisi/VaryantGuncelle", "UrunDetayServisi/VaryantSil"];
    static readonly string[] OzSetMto = ["UrunServisi/SetOlustur", "UrunServisi/SetGuncelle", "UrunServisi/SetSil", "UrunServisi/MtoOlustur", "UrunServisi/MtoGuncelle", "UrunServisi/MtoSil", "UrunServisi/BilesenKaydet", "StokServisi/UretimKes", "StokServisi/UretimGuncelle", "StokServisi/UretimSil"];
    static readonly string[] OzHizmetMasraf = ["UrunServisi/HizmetOlustur", "UrunServisi/HizmetGuncelle", "UrunServisi/HizmetSil", "UrunServisi/MasrafOlustur", "UrunServisi/MasrafGuncelle", "UrunServisi/MasrafSil"];
    static readonly string[] OzLot = ["StokServisi/SeriTopluEkle", "StokServisi/SeriGuncelle", "StokServisi/LotGuncelle", "StokServisi/LotYenidenTahsis"];
    static readonly string[] OzCokMagaza = ["YonetimServisi/MagazaOlustur", "StokServisi/TransferOlustur", "StokServisi/TransferSil"];
    static readonly string[] OzBelgeZinciri = ["EvrakServisi/SiparisOlustur", "EvrakServisi/SiparisAktar", "EvrakServisi/SiparisGuncelle", "EvrakServisi/SiparisSil", "EvrakServisi/SiparisOnayla", "EvrakServisi/SiparisIptal", "EvrakServisi/SiparisKapat", "EvrakServisi/SiparisSatirIptal", "EvrakServisi/SiparisMagazamaAl", "EvrakServisi/SiparisSatirFiyatOnayla", "EvrakServisi/SiparisBaslikGuncelle", "EvrakServisi/SiparisSevkDurumuYaz", "EvrakServisi/SiparisTopluAktar", "EvrakServisi/SiparistenFaturaKes", "EvrakServisi/TeklifOlustur", "EvrakServisi/TeklifGuncelle", "EvrakServisi/TeklifSil", "EvrakServisi/IrsaliyeOlustur", "EvrakServisi/IrsaliyeGuncelle", "EvrakServisi/IrsaliyeSil"];
    static readonly string[] OzEIrsaliye = ["EBelgeServisi/IrsaliyeGonder"];
    static readonly string[] OzDisKapi = ["YonetimServisi/EntegratorAnahtarListele", "YonetimServisi/EntegratorAnahtarOlustur", "YonetimServisi/EntegratorAnahtarYetkiGuncelle", "YonetimServisi/EntegratorAnahtarDondur", "YonetimServisi/EntegratorAnahtarKullanim", "YonetimServisi/EntegratorAnahtarIptal", "YonetimServisi/EntegratorBaglantiListele", "YonetimServisi/EntegratorBaglantiOlustur", "YonetimServisi/EntegratorBaglantiGuncelle", "YonetimServisi/EntegratorBaglantiKapat", "YonetimServisi/EntegratorBaglantiDurumu", "YonetimServisi/EntegratorGelenSiparisListele", "YonetimServisi/EntegratorBekleyenSiparisListele", "YonetimServisi/EntegratorBekleyenSiparisYenidenDene", "YonetimServisi/EntegratorBekleyenSiparisVazgec", "YonetimServisi/WebhookAboneligiListele", "YonetimServisi/WebhookAboneligiOlustur", "YonetimServisi/WebhookAboneligiGuncelle", "YonetimServisi/WebhookAboneligiSil", "YonetimServisi/WebhookAboneligiSirDondur", "YonetimServisi/WebhookAboneligiTest", "YonetimServisi/WebhookTeslimatListele", "YonetimServisi/WebhookYenidenGonder", "YonetimServisi/WebhookOlayKatalogListele"];
    static readonly string[] OzMuhasebe = ["MuhasebeServisi/Yevmiye", "MuhasebeServisi/Mizan", "MuhasebeServisi/HesapEkstre", "MuhasebeServisi/HesapPlaniListele", "MuhasebeServisi/DonemKilidiListele", "MuhasebeServisi/DonemKilitle", "MuhasebeServisi/DonemKilidiAc"];
    static readonly string[] OzKanal = ["SatisYapisiServisi/KanalOlustur", "SatisYapisiServisi/KanalGuncelle", "SatisYapisiServisi/KanalSil", "SatisYapisiServisi/IlanEkle", "SatisYapisiServisi/IlanSomutlastir", "SatisYapisiServisi/IlanGuncelle", "SatisYapisiServisi/IlanMirasaDondur", "SatisYapisiServisi/IlanCogalt", "SatisYapisiServisi/IlanKanalaKopyala", "SatisYapisiServisi/IlanYayinDegistir", "SatisYapisiServisi/IlanCikar", "SatisYapisiServisi/KategoriEslemeKaydet", "SatisYapisiServisi/BayiKanalAta", "SatisYapisiServisi/BayiKanalKaldir"];
    static readonly string[] OzKanalPromosyon = ["YonetimServisi/PromosyonOlustur", "YonetimServisi/PromosyonGuncelle", "YonetimServisi/PromosyonSil", "YonetimServisi/KoleksiyonOlustur", "YonetimServisi/KoleksiyonGuncelle", "YonetimServisi/KoleksiyonSil", "YonetimServisi/KoleksiyonSirala", "YonetimServisi/KoleksiyonHesapla", "YonetimServisi/KanalFiyatOnbellegiListele", "YonetimServisi/FiyatOnbellekYenile"];
    static readonly string[] OzMcp = ["YonetimServisi/McpAnahtarListele", "YonetimServisi/McpAnahtarOlustur", "YonetimServisi/McpAnahtarIptal"];
    /// <summary>
    /// Applied only to point of sale without commercial or API, so a POS-only licence keeps its
    /// services but loses these specific operations.
    /// </summary>
    static readonly string[] PosYalnizKapali = [.. OzVaryant, .. OzSetMto, .. OzHizmetMasraf, .. OzLot, .. OzCokMagaza, .. OzBelgeZinciri, .. OzEIrsaliye, .. OzMuhasebe];
    /// <summary>
    /// Closed in every program set that lacks the API bit, including commercial sets.
    /// </summary>
    static readonly string[] ApisizKapali = [.. OzDisKapi];
    static readonly string[] KatalogKapali = [.. OzCokMagaza, .. OzDisKapi];
    /// <summary>
    /// Shared permissions that both the commercial mix and the point-of-sale mix receive.
    /// </summary>
    static readonly string[] YetkiOrtak = ["account.write", "catalog.write", "draft.write", "einvoice.read", "einvoice.send", "file.write", "invoice.delete", "invoice.read", "invoice.write", "partner.balance", "partner.delete", "partner.read", "partner.write", "payment.delete", "payment.read", "payment.transfer", "payment.write", "product.cost", "product.delete", "product.price", "product.read", "product.write", "report.read", "report.save", "stock.count", "stock.delete", "stock.read", "stock.write"];
    static readonly string[] YetkiTicari = [.. YetkiOrtak, "appointment.write", "change.read", "channel.read", "channel.write", "check.read", "check.void", "check.write", "despatch.delete", "despatch.read", "despatch.write", "import.write", "integration.catalog.read", "integration.catalog.sync", "ledger.read", "ledger.write", "offer.delete", "offer.read", "offer.write", "order.delete", "order.read", "order.write", "webhook.write"];
    static readonly string[] YetkiPos = ["pos.delete", "pos.price_list.select", "pos.session", "pos.setup", "pos.void"];
    /// <summary>
    /// Granted only to API without key and without point of sale, where the set gets neither the
    /// commercial nor the shared permission lists.
    /// </summary>
    static readonly string[] YetkiApiYonetim = ["catalog.write", "file.write"];
    static readonly string[] YetkiKatalog = ["catalog.write", "file.write", "product.cost", "product.delete", "product.price", "product.read", "product.write"];
    /// <summary>
    /// Counter modules are sold to every program set, whereas the key modules below need the
    /// commercial or API bit; the catalogue set sells no module.
    /// </summary>
    static readonly string[] ModulSayaclar = [ModulKullanici, ModulMagaza];
    static readonly string[] ModulAnahtarlar = [ModulYapayZeka, ModulWebYonetim];

    /// <summary>Tanımlı program bitleri.</summary>
    public static readonly IReadOnlyList<int> TabloBitleri = [1, 2, 4, 516, 3, 5, 6, 518, 7, 256];

    /// <summary>
    /// Keyed by the raw bits value, so 256 and 257 are cached separately even though both build the
    /// same catalogue set.
    /// </summary>
    static readonly ConcurrentDictionary<int, ModTanimi> Kumeler = new();

    /// <summary>
    /// Drops repeated names produced by the nested lists, comparing ordinally.
    /// </summary>
    static string[] Tekil(IEnumerable<string> l) => l.Distinct(StringComparer.Ordinal).ToArray();

    /// <summary>Modülün adını verir; tanımsız kodda kodun kendisini döndürür.</summary>
    public static string ModulAdi(string kod) =>
        Moduller.TryGetValue(kod, out ModulTanimi? tanimi) ? tanimi.Ad : kod;

    /// <summary>
    /// Bits yok, negatif ya da ne program biti ne katalog biti taşıyorsa program bilinmiyor sayılır.
    /// </summary>
    public static bool ProgramBilinmiyor(int? bits) =>
        bits is null or < 0 || (bits.Value & 0b111) == 0 && (bits.Value & Katalog) == 0;

    /// <summary>Katalog biti taşıyan pozitif bits mi.</summary>
    public static bool KatalogMu(int? bits) =>
        bits is > 0 && (bits.Value & Katalog) != 0;

    /// <summary>ERP verisi görülür mü (bilinmeyen program ya da ERP/API biti).</summary>
    public static bool ErpVerisi(int? bits) => ProgramBilinmiyor(bits) || (bits!.Value & 0b101) != 0;

    /// <summary>POS var mı (bilinmeyen program ya da POS biti).</summary>
    public static bool PosluMu(int? bits) => ProgramBilinmiyor(bits) || (bits!.Value & 0b010) != 0;

    /// <summary>Yalnız POS mu (ERP ve API bitleri yokken).</summary>
    public static bool PosYalniz(int? bits) =>
        !ProgramBilinmiyor(bits) && (bits!.Value & 0b010) != 0 && (bits.Value & 0b101) == 0;

    /// <summary>Kümenin modülü satıp satmadığı.</summary>
    public static bool ModModulSatar(int? bits, string modul) =>
        ProgramBilinmiyor(bits) || Kume(bits!.Value).Moduller.Contains(modul, StringComparer.Ordinal);

    /// <summary>
    /// Bir yetki kodu bu kümede geçerli mi. Önce kümenin yetki listesine bakılır; listede olmayan ama
    /// bir EK modülüne bağlı yetki, o modül açıksa geçerlidir.
    /// </summary>
    /// <param name="moduller">Satılan modüller; null ise dikkate alınmaz.</param>
    public static bool ModYetkiGecerli(int? bits, string kod, IReadOnlyList<string>? moduller = null)
    {
        // An empty code or an unknown program always passes, so callers without a licence value
        // are never blocked here.
        if (string.IsNullOrEmpty(kod) || ProgramBilinmiyor(bits))
            return true;
        if (Kume(bits!.Value).Yetkiler.Contains(kod, StringComparer.Ordinal))
            return true;
        // Example: "ai.use" is in no set list but belongs to YAPAYZEKA_MCP; with bits 1 it is
        // valid when moduller is null or contains that code, and with bits 2 it is not, because
        // the module is not sold there.
        var modul = YetkiModulu(kod);
        return modul is not null && ModulAcik(bits.Value, moduller, modul);
    }

    /// <summary>
    /// Bir yöntem bu kümede açık mı: önce servisine, sonra kapalı yöntemlere, en son bağlı EK
    /// modülüne bakılır. <c>servis/yöntem</c> ya da yalın servis verilir.
    /// </summary>
    public static bool ModYontemAcik(int? bits, string yontem, IReadOnlyList<string>? moduller = null)
    {
        if (string.IsNullOrEmpty(yontem) || ProgramBilinmiyor(bits))
            return true;
        // A bare service name has no slash, so the whole string becomes the service and, since
        // closed and module lists hold only "service/method" entries, the result depends only on
        // the service check.
        var servis = yontem.Split('/')[0];
        // The service must be open first, so a method of a closed service stays closed even when
        // it is not in the closed list.
        if (!ModServisAcik(bits, servis, moduller))
            return false;
        // The closed list is checked before the module lookup, so a closed method cannot be
        // reopened by a module.
        if (Kume(bits!.Value).KapaliYontemler.Contains(yontem, StringComparer.Ordinal))
            return false;
        // Example: "YonetimServisi/McpAnahtarOlustur" with bits 1 passes the service and closed
        // checks, then needs YAPAYZEKA_MCP; with bits 2 that module is not sold and the method is
        // closed.
        var modul = YontemModulu(yontem);
        return modul is null || ModulAcik(bits.Value, moduller, modul);
    }

    /// <summary>
    /// Bir servis bu kümede açık mı.
    /// </summary>
    public static bool ModServisAcik(int? bits, string servis, IReadOnlyList<string>? moduller = null)
    {
        if (string.IsNullOrEmpty(servis) || ProgramBilinmiyor(bits))
            return true;
        if (Kume(bits!.Value).AcikServisler.Contains(servis, StringComparer.Ordinal))
            return true;
        // Services outside the set, such as PazaryeriServisi, are reachable only through a module
        // that lists them, here WEB_YONETIM.
        var modul = ServisModulu(servis);
        return modul is not null && ModulAcik(bits.Value, moduller, modul);
    }

    /// <summary>Modül kümede satılıyor ve verilen modüller arasında ise açıktır.</summary>
    static bool ModulAcik(int bits, IReadOnlyList<string>? moduller, string modul)
    {
        // Selling is decided by the set's module list, so a module the caller passes but the set
        // does not sell is still closed.
        if (!Kume(bits).Moduller.Contains(modul, StringComparer.Ordinal))
            return false;
        // A null list means the caller does not restrict modules, so every sold module counts as
        // open.
        return moduller is null || moduller.Contains(modul, StringComparer.Ordinal);
    }

    /// <summary>
    /// Servisi içeren ilk modülün kodu.
    /// </summary>
    static string? ServisModulu(string servis) =>
        Moduller.FirstOrDefault(m => m.Value.Servisler.Contains(servis, StringComparer.Ordinal)).Key;

    /// <summary>Yöntemi içeren ilk modülün kodu.</summary>
    static string? YontemModulu(string yontem) =>
        Moduller.FirstOrDefault(m => m.Value.Yontemler.Contains(yontem, StringComparer.Ordinal)).Key;

    /// <summary>Yetkiyi içeren ilk modülün kodu.</summary>
    static string? YetkiModulu(string kod) =>
        Moduller.FirstOrDefault(m => m.Value.Yetkiler.Contains(kod, StringComparer.Ordinal)).Key;

    /// <summary>
    /// Kümenin teknik adı.
    /// </summary>
    public static string KumeAdi(int bits)
    {
        // Example: 516 gives "api+anahtar", 7 gives "erp+pos+api", and 257 gives "katalog" because
        // the catalogue bit is tested before the program bits.
        if (bits < 0)
            return "bilinmiyor";
        if ((bits & Katalog) != 0)
            return "katalog";
        // With no program bit the key bit is not reported, so 512 is named "program yok".
        if ((bits & 0b111) == 0)
            return "program yok";
        var bolumler = new List<string>();
        if ((bits & ProgramErp) != 0) bolumler.Add("erp");
        if ((bits & ProgramPos) != 0) bolumler.Add("pos");
        if ((bits & ProgramApi) != 0) bolumler.Add("api");
        if ((bits & Anahtar) != 0) bolumler.Add("anahtar");
        return string.Join('+', bolumler);
    }

    /// <summary>Kümenin görünen etiketi.</summary>
    public static string KumeEtiketi(int bits)
    {
        // Example: 3 gives "Ticari + Hızlı Satış", and 0 or 512 give "program yok" because neither
        // adds a part.
        if ((bits & Katalog) != 0)
            return "Ana Katalog";
        var bolumler = new List<string>();
        if ((bits & ProgramErp) != 0) bolumler.Add("Ticari");
        if ((bits & ProgramPos) != 0) bolumler.Add("Hızlı Satış");
        if ((bits & ProgramApi) != 0) bolumler.Add("API");
        return bolumler.Count == 0 ? "program yok" : string.Join(" + ", bolumler);
    }

    /// <summary>
    /// Bitlere ait küme tanımı; bir kez kurulup saklanır.
    /// </summary>
    public static ModTanimi Kume(int bits) => Kumeler.GetOrAdd(bits, Kur);

    /// <summary>
    /// Under concurrent calls GetOrAdd may run this more than once for the same bits and keep one
    /// result; it depends only on its argument, so every run builds an equal set.
    /// </summary>
    static ModTanimi Kur(int bits)
    {
        // The catalogue set is fixed and stores Katalog rather than the given bits, so every
        // catalogue value gets identical content.
        if ((bits & Katalog) != 0)
            return new ModTanimi("katalog", Katalog, YetkiKatalog, KatalogKapali, SrvKatalog, []);
        if ((bits & 0b111) == 0)
            return new ModTanimi("program yok", bits, [], [], [], []);

        var erp = (bits & ProgramErp) != 0;
        var pos = (bits & ProgramPos) != 0;
        var api = (bits & ProgramApi) != 0;
        var anahtar = (bits & Anahtar) != 0;
        // API counts as commercial only together with the key bit, so 4 gets infrastructure
        // services and API-management permissions only, while 516 gets the full commercial body.
        var ticari = erp || (api && anahtar);
        // ortak decides both whether the POS-only operations stay open and whether the key modules
        // are sold.
        var ortak = erp || api;

        var servisler = new List<string>(SrvAltyapi);
        var yetki = new List<string>();
        if (ticari)
        {
            servisler.AddRange(SrvTicariGovde);
            yetki.AddRange(YetkiTicari);
        }
        // Point of sale adds the shared services and permissions on top of anything the commercial
        // block already added; for bits 3 both blocks run and Tekil removes the overlap.
        if (pos)
        {
            servisler.AddRange(SrvSatilanOrtak);
            servisler.AddRange(SrvPos);
            yetki.AddRange(YetkiOrtak);
            yetki.AddRange(YetkiPos);
        }
        if (api && !ticari && !pos)
            yetki.AddRange(YetkiApiYonetim);

        var kapali = new List<string>();
        // Example: bits 2 closes PosYalnizKapali and, lacking API, also ApisizKapali; bits 3
        // closes only ApisizKapali.
        if (pos && !ortak)
            kapali.AddRange(PosYalnizKapali);
        if (!api)
            kapali.AddRange(ApisizKapali);

        // The permission, closed-method and service lists are deduplicated before storing, and
        // modules come from ortak: every four module codes when commercial or API is present,
        // otherwise only the counters.
        return new ModTanimi(
            KumeAdi(bits),
            bits,
            Tekil(yetki),
            Tekil(kapali),
            Tekil(servisler),
            ortak ? [.. ModulSayaclar, .. ModulAnahtarlar] : ModulSayaclar);
    }

    /// <summary>
    /// EK modüllerinin tanımları.
    /// </summary>
    public static readonly IReadOnlyDictionary<string, ModulTanimi> Moduller =
        new Dictionary<string, ModulTanimi>(StringComparer.Ordinal)
        {
            [ModulYapayZeka] = new("Yapay Zekâ", [], OzMcp, ["ai.use"]),
            [ModulWebYonetim] = new(
                "Web Yönetim",
                ["PazaryeriServisi", "BayiServisi"],
                [.. OzKanal, .. OzKanalPromosyon],
                []),
            [ModulMagaza] = new("Mağaza / Şube", [], [], []),
            [ModulKullanici] = new("Kullanıcı", [], [], []),
        };
}
