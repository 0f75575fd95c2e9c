/*
 * Immutable table column description in which Name, Label and Kind must be set. Visible defaults
 * to true, and sorting and grouping are optional.
 */
namespace BilesenSeti.Controls.Surface;

public sealed record ColumnDescription
{
    public required string Name { get; init; }
    public required string Label { get; init; }
    public required string Kind { get; init; }
    public bool Visible { get; init; } = true;
    public string? Sort { get; init; }
    public bool Grouped { get; init; }
}
