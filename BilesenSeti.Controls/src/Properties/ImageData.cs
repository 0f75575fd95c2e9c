namespace BilesenSeti.Controls.Properties;

/// <summary>
/// A picked image: its media type and raw bytes. Produced by a
/// <see cref="IPropertyGridHost"/>.
/// </summary>
public sealed record ImageData(string MediaType, ReadOnlyMemory<byte> Data)
{
    /// <summary>The size of <see cref="Data"/>, in bytes.</summary>
    public int Length => Data.Length;
}
