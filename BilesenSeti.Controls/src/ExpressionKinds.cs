/*
 * The token kinds ExpressionLexer produces, the kinds of completion candidates, and the span kinds
 * SqlParameterScanner highlights SQL with.
 */
namespace BilesenSeti.Controls;

/// <summary>A lexical token of an expression.</summary>
public enum ExpressionTokenKind
{
    End,
    Identifier,
    Number,
    String,
    Date,
    Field,
    Parameter,
    LParen,
    RParen,
    LBracket,
    RBracket,
    Comma,
    Dot,
    Plus,
    Minus,
    Star,
    Slash,
    Percent,
    Equal,
    NotEqual,
    Less,
    LessOrEqual,
    Greater,
    GreaterOrEqual,
}

/// <summary>What a completion candidate inserts.</summary>
public enum ExpressionCompletionKind
{
    Field,
    Parameter,
    CalculatedField,
    ReportItem,
    Variable,
    Function,
}

/// <summary>A highlighted stretch of SQL text.</summary>
public enum SqlSpanKind
{
    Comment,
    String,
    QuotedName,
    Placeholder,
    Keyword,
    Writing,
    Function,
    Number,
}
