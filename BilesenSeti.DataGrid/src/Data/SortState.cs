namespace BilesenSeti.DataGrid.Data;

/// <summary>Kolon sıralaması: <see cref="Column"/> kolon adı, <see cref="Descending"/> true ise azalan, false ise artan.</summary>
public sealed record SortState(string Column, bool Descending);
