/*
 * The offline sales queue's value sets and its send hook. CalismaModu is a terminal setting and
 * KuyrukDurumu the state column of a queued sale; both are stored by name. SatisYazici is the
 * call that hands one queued sale to the server, given by whoever owns the server connection.
 */
namespace NorsaVio.Uygulama.Kuyruk;

/// <summary>Kasanın satışları sunucuya nasıl yazdığı.</summary>
public enum CalismaModu
{
    /// <summary>Satış doğrudan sunucuya yazılır; kuyruk kullanılmaz.</summary>
    Cevrimici,
    /// <summary>Satış hiç denenmeden kuyruğa yazılır.</summary>
    Cevrimdisi,
    /// <summary>Önce sunucu denenir; ağ hatasında satış kuyruğa düşer.</summary>
    Hibrit,
}

/// <summary>Kuyruktaki satışın durumu.</summary>
public enum KuyrukDurumu
{
    Bekliyor,
    Gonderildi,
    Basarisiz,
}

/// <summary>Kuyruktaki bir satışı sunucuya yazar.</summary>
public delegate Task<GonderimSonucu> SatisYazici(KuyrukKaydi kayit, CancellationToken iptal);
