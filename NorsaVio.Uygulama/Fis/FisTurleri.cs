/*
 * The receipt designer's value sets and the two outlets it writes to. FisSatirTipi and
 * FisHizalama are stored by number in the template JSON, with Metin and Sol as the defaults of a
 * line. FisTuru picks which design list (and which cached template) a receipt uses. A receipt
 * printer takes encoded bytes; the key/value store keeps the design lists on the server.
 */
namespace NorsaVio.Uygulama.Fis;

/// <summary>Fişin türü; her tür kendi tasarım listesini kullanır.</summary>
public enum FisTuru
{
    Satis,
    Iade,
    Aski,
    Degisim,
}

/// <summary>Şablonun bantları, yukarıdan aşağıya.</summary>
public enum FisBantTuru
{
    Baslik,
    Kalemler,
    Alt,
}

/// <summary>Satırın sol ya da sağ metni.</summary>
public enum FisAlan
{
    Sol,
    Sag,
}

/// <summary>Fiş satırının türü.</summary>
public enum FisSatirTipi
{
    Metin,
    Ayrac,
    Bosluk,
    Barkod,
}

/// <summary>Fiş satırının hizası.</summary>
public enum FisHizalama
{
    Sol,
    Orta,
    Sag,
}

/// <summary>Kodlanmış fiş baytlarını bir yazıcıya ya da dosyaya gönderir.</summary>
public interface IFisYazicisi
{
    /// <summary>Kullanıcıya gösterilen yazıcı adı.</summary>
    string Ad { get; }

    Task YazAsync(byte[] veri, CancellationToken iptal = default);
}

/// <summary>Tür numarasına bağlı metin listelerini tutan depo.</summary>
public interface IAnahtarDegerDepo
{
    Task<IReadOnlyList<string>> ListeleAsync(int tip, CancellationToken iptal = default);

    Task EkleAsync(int tip, string hamValue, CancellationToken iptal = default);

    Task SilAsync(int tip, string hamValue, CancellationToken iptal = default);
}
