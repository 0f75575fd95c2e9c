/*
 * The hook that asks the server to check a sale document without creating it, given by whoever
 * owns the server connection (SatisGonderici.Dogrulayici).
 */
using NorsaVio.Uygulama.Kuyruk;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.Satis;

/// <summary>Satış belgesini oluşturmadan sunucuda doğrular.</summary>
public delegate Task<GonderimSonucu> SatisDogrulayici(InvoiceInput girdi, CancellationToken iptal);
