/*
 * Describes one lexer token, with its kind, source text, span and optional parsed value; IsKeyword
 * matches identifiers case-insensitively, and ToString gives a short debug form such as
 * "Identifier 'Topla'".
 */
namespace BilesenSeti.Controls;

/// <summary>
/// Sözcüksel çözümleyicinin ürettiği tek bir kod birimi.
/// </summary>
/// <param name="Kind">Kod biriminin sınıfı.</param>
/// <param name="Text">Metindeki özgün karşılığı (kapsayan tırnaklar ve <c>[ ]</c> dahil).</param>
/// <param name="Span">Kod biriminin konumu.</param>
/// <param name="Value">Sayı değeri (<see cref="ExpressionTokenKind.Number"/>) ya da metni indirgenmiş
/// dize değeri (<see cref="ExpressionTokenKind.String"/>); diğer sınıflarda <see langword="null"/>.</param>
public readonly record struct ExpressionToken(
    ExpressionTokenKind Kind,
    string Text,
    ExpressionTextSpan Span,
    object? Value = null
)
{
    /// <summary>
    /// Bu kod birimi harf duyarsız olarak verilen anahtar sözcükse ve bir tanımlayıcı ise <see langword="true"/>.
    /// </summary>
    public bool IsKeyword(string keyword) =>
        Kind == ExpressionTokenKind.Identifier && string.Equals(Text, keyword, StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// The End token has no meaningful text, so it prints as "&lt;end&gt;" instead of its kind and
    /// text.
    /// </summary>
    public override string ToString() => Kind == ExpressionTokenKind.End ? "<end>" : $"{Kind} '{Text}'";
}
