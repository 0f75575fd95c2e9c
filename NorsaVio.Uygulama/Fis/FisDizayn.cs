/*
 * Holds one receipt design as an immutable record. Its defaults (80 mm width, font size 12, empty
 * header text) seed new designs. FisDizaynDepo fills it from a stored envelope and writes it back
 * inside one, replacing Uid on every save.
 */
namespace NorsaVio.Uygulama.Fis;

/// <summary>Fiş tasarımı; depoda zarflanmış JSON olarak saklanan saf veri taşıyıcısı.</summary>
public sealed record FisDizayn
{
    /// <summary>Boş: ekle. Dolu: düzenle (<see cref="FisDizaynDepo.KaydetAsync"/>'de eşleşmezse ekle).</summary>
    public string Uid { get; init; } = "";
    public string Ad { get; init; } = "Yeni Tasarım";
    public bool Varsayilan { get; init; }
    /// <summary>Kağıt genişliği (mm).</summary>
    public int GenislikMm { get; init; } = 80;
    public int FontBoyutu { get; init; } = 12;
    public bool LogoGoster { get; init; }
    public string UstYazi { get; init; } = "";
    public string AltYazi { get; init; } = "Teşekkür ederiz!";
    /// <summary><see cref="FisSablonJson"/> ile yazılan ham şablon JSON'u.</summary>
    public string LayoutJson { get; init; } = "";
}
