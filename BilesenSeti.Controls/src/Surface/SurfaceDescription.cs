/*
 * Immutable snapshot of one form or table surface, combining field and column descriptions with
 * filters, search text, counts and notes. Every list defaults to an empty array, so readers need
 * no null checks, and the counts stay null when not set.
 */
using System;
using System.Collections.Generic;

namespace BilesenSeti.Controls.Surface;

public sealed record SurfaceDescription
{
    public required SurfaceKind Kind { get; init; }
    public required string Name { get; init; }
    public IReadOnlyList<FieldDescription> Fields { get; init; } = Array.Empty<FieldDescription>();
    public IReadOnlyList<ColumnDescription> Columns { get; init; } = Array.Empty<ColumnDescription>();
    public IReadOnlyList<string> Filters { get; init; } = Array.Empty<string>();
    public string? Search { get; init; }
    public int? RowCount { get; init; }
    public int? SelectedCount { get; init; }
    public string? Step { get; init; }
    public IReadOnlyList<string> Notes { get; init; } = Array.Empty<string>();
}
