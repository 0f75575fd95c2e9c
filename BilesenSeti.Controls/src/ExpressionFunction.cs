namespace BilesenSeti.Controls;

/// <summary>
/// Otomatik tamamlama ve imza yardımında gösterilen bir işlevin tanımı.
/// </summary>
/// <param name="Name">İşlev adı (<c>Topla</c>).</param>
/// <param name="Signature">İşlev imzası (<c>Topla(sayı1, sayı2, ...sayıN)</c>).</param>
/// <param name="Description">Kısa açıklama; isteğe bağlı.</param>
public sealed record ExpressionFunction(string Name, string Signature, string? Description = null);
