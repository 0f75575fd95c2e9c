namespace BilesenSeti.Controls;

/// <summary>
/// Bu aracın ifade metnindeki otomatik tamamlama isteği.
/// </summary>
public readonly record struct ExpressionCompletionQuery(int Start, int Length, string Prefix, bool InBracket);

/// <summary>
/// Bu aracın işlev imzası yardımı.
/// </summary>
public readonly record struct ExpressionSignatureHelp(ExpressionFunction Descriptor, int ArgumentIndex);
