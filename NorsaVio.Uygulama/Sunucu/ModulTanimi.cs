/*
 * One add-on module the back office can sell beside a program set: its display name and the
 * services, methods and permissions it opens when the tenant has it.
 */
namespace NorsaVio.Uygulama.Sunucu;

/// <summary>Ek modülün adı ile açtığı servisler, yöntemler ve yetkiler.</summary>
public sealed record ModulTanimi(
    string Ad,
    IReadOnlyList<string> Servisler,
    IReadOnlyList<string> Yontemler,
    IReadOnlyList<string> Yetkiler);
