using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.ArkaOfis;

/// <summary>
/// Bir ürüne tanımlı ek (yardımcı) barkod.
/// </summary>
public sealed record YardimciBarkod(string Uid, string Barkod)
{
}
