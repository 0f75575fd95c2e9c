/*
 * The comparison a filter condition makes and the way a filter group joins its children.
 */
namespace BilesenSeti.DataGrid.Data;

/// <summary>Bir filtre koşulunun karşılaştırması.</summary>
public enum FilterOperator
{
    Contains,
    NotContains,
    Equals,
    NotEquals,
    StartsWith,
    EndsWith,
    Greater,
    GreaterOrEqual,
    Less,
    LessOrEqual,
    IsEmpty,
    IsNotEmpty
}

/// <summary>Bir grubun çocuklarını nasıl birleştirdiği: hepsi (<c>And</c>) ya da en az biri (<c>Or</c>).</summary>
public enum FilterJoin
{
    And,
    Or
}
