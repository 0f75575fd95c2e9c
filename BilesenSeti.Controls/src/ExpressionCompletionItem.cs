namespace BilesenSeti.Controls;

/// <summary>
/// Bu aracın otomatik tamamlama listesindeki bir öğe.
/// </summary>
public sealed record ExpressionCompletionItem(
    string Label,
    string InsertText,
    ExpressionCompletionKind Kind,
    string? Signature = null,
    string? Description = null)
{
    /// <summary>Bu aracın IconKey özelliği.</summary>
    public string IconKey => Kind switch
    {
        ExpressionCompletionKind.Field => "field",
        ExpressionCompletionKind.Parameter => "parameter",
        ExpressionCompletionKind.CalculatedField => "calculated-field",
        ExpressionCompletionKind.ReportItem => "control-label",
        ExpressionCompletionKind.Variable => "variable",
        _ => "expression"
    };
    /// <summary>Bu aracın IsBracketed özelliği.</summary>
    public bool IsBracketed => InsertText.StartsWith('[');
}
