/*
 * A read-only list that never holds a null: the items it is built from are copied once, nulls
 * left out, so readers of a value list need no null checks.
 */
using System.Collections.ObjectModel;

namespace BilesenSeti.DataGrid.Data;

/// <summary>Boş (null) öğe taşımayan salt okunur liste.</summary>
public sealed class NonNullList<T>(IEnumerable<T?> items) : ReadOnlyCollection<T>(items.Where(i => i is not null).Select(i => i!).ToList())
    where T : class;
