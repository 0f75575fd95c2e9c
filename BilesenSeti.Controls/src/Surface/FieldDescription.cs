/*
 * Immutable description of one form field: its required name and label, required and filled flags,
 * and optional error and note.
 */
namespace BilesenSeti.Controls.Surface;

public sealed record FieldDescription
{
    public required string Name { get; init; }
    public required string Label { get; init; }
    public bool Required { get; init; }
    public bool Filled { get; init; }
    public string? Error { get; init; }
    public string? Note { get; init; }
}
