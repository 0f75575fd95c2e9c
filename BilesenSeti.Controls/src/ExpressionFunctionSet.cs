/*
 * Indexes functions by name without regard to case, for lookup during signature help, and exposes
 * a name-sorted list for building completion candidates; both are fixed at construction.
 */
namespace BilesenSeti.Controls;

/// <summary>
/// Otomatik tamamlama ve imza yardımının kaynağı olan işlev listesi: ada göre harf
/// duyarsız arama ve ada göre sıralı salt okunur liste sunar.
/// </summary>
public sealed class ExpressionFunctionSet
{
    private readonly Dictionary<string, ExpressionFunction> _byName;

    public ExpressionFunctionSet(IEnumerable<ExpressionFunction> functions)
    {
        ArgumentNullException.ThrowIfNull(functions);
        _byName = new Dictionary<string, ExpressionFunction>(StringComparer.OrdinalIgnoreCase);
        foreach (ExpressionFunction function in functions)
        {
            // Indexer assignment lets a later function with the same name, in any case, replace
            // the earlier one instead of throwing.
            _byName[function.Name] = function;
        }

        var all = new List<ExpressionFunction>();
        // The sorted snapshot is taken once, so All keeps only the surviving entry of each name.
        all.AddRange(_byName.Values.OrderBy(f => f.Name, StringComparer.OrdinalIgnoreCase));
        All = all.AsReadOnly();
    }

    public IReadOnlyList<ExpressionFunction> All { get; }

    public bool TryGet(string name, [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out ExpressionFunction? function)
        => _byName.TryGetValue(name, out function);
}
