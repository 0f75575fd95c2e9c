/*
 * Compiles a formula string into an immutable tree of constants, field references and binary
 * operations, then evaluates that tree against values supplied by a caller's resolver. Compile
 * drives the work in a fixed order: Tokenize splits the text, Reader parses the tokens by
 * precedence, ExpectEnd rejects leftover tokens, and Collect gathers the field names. An instance
 * can only come from Compile, so Evaluate always runs on a tree that parsed fully. PivotNames
 * separately maps pivot enums to localized display text.
 */
using BilesenSeti.Controls.Localization;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace BilesenSeti.DataGrid.Pivot;

/// <summary>
/// Calculated field formülleri için minimal aritmetik ifadesi.
/// [Alan] referansları, sayılar ve + - * / operatörleriyle deterministiktir.
/// Eval/dynamic/reflection yok.
/// </summary>
public sealed class PivotExpression
{
    /// <summary>
    /// Distinct field names in first-seen, left-to-right order; only Compile sets this list.
    /// </summary>
    public IReadOnlyList<string> References { get; private init; } = Array.Empty<string>();
    private readonly Node _root;

    private PivotExpression(Node root)
    {
        _root = root;
    }

    /// <summary>Formülü derler; söz dizimi hatasında FormatException.</summary>
    public static PivotExpression Compile(string formula)
    {
        // Tokenize throws on an empty or whitespace-only formula and on unknown characters.
        // Expression can stop early, so ExpectEnd is what rejects inputs like "1 2" or "[A])".
        var reader = new Reader(Tokenize(formula));
        var root = reader.Expression();
        reader.ExpectEnd();

        var references = new List<string>();
        // For example, "[A]+[B]*[A]" yields ["A", "B"].
        Collect(root, references);

        return new PivotExpression(root) { References = references };
    }

    /// <summary>Hatasıysa kullanıcı mesajı, geçerliyse null.</summary>
    public static string? Validate(string formula)
    {
        // Only FormatException is turned into a message; any other exception from Compile reaches
        // the caller.
        try
        {
            Compile(formula);
            return null;
        }
        catch (FormatException exception)
        {
            return exception.Message;
        }
    }

    /// <summary>
    /// Değeri çözümler. null atomu ifadeyi de null kılar (boş hücre ile anlamsız).
    /// Sıfıra bölme null döner.
    /// </summary>
    public decimal? Evaluate(Func<string, decimal?> resolve)
    {
        return Evaluate(_root, resolve);
    }

    /// <summary>
    /// Both operands are evaluated before the null check, so resolve is called for every field even
    /// after one returns null. For example, with A null, "[A]+5" gives null.
    /// </summary>
    private static decimal? Evaluate(Node node, Func<string, decimal?> resolve)
    {
        switch (node)
        {
            case Constant constant:
                return constant.Value;

            case Field field:
                return resolve(field.Name);

            case Operation operation:
            {
                var left = Evaluate(operation.Left, resolve);
                var right = Evaluate(operation.Right, resolve);
                if (!left.HasValue || !right.HasValue)
                {
                    return null;
                }

                // Decimal results outside the decimal range throw OverflowException, and nothing
                // here catches it.
                return operation.Sign switch
                {
                    '+' => left.Value + right.Value,
                    '-' => left.Value - right.Value,
                    '*' => left.Value * right.Value,
                    '/' => right.Value == 0 ? null : left.Value / right.Value,
                    _ => null,
                };
            }

            default:
                return null;
        }
    }

    /// <summary>
    /// Constants add nothing. List.Contains compares strings ordinally, so "[a]" and "[A]" are
    /// listed as two fields.
    /// </summary>
    private static void Collect(Node node, List<string> target)
    {
        switch (node)
        {
            case Field field:
                if (!target.Contains(field.Name))
                {
                    target.Add(field.Name);
                }

                break;

            case Operation operation:
                Collect(operation.Left, target);
                Collect(operation.Right, target);
                break;
        }
    }

    private enum TokenKind
    {
        Number,
        Field,
        Operator,
        Open,
        Close,
    }

    /// <summary>
    /// Number is used only for Number tokens. Text holds the field name, operator or parenthesis.
    /// </summary>
    private readonly record struct Token(TokenKind Kind, string Text, decimal Number);

    private abstract record Node;

    private sealed record Constant(decimal Value) : Node;

    private sealed record Field(string Name) : Node;

    /// <summary>
    /// Unary minus is also stored here, as 0 minus the operand.
    /// </summary>
    private sealed record Operation(char Sign, Node Left, Node Right) : Node;

    private static List<Token> Tokenize(string formula)
    {
        var tokens = new List<Token>();
        var i = 0;
        while (i < formula.Length)
        {
            var character = formula[i];
            if (char.IsWhiteSpace(character))
            {
                i++;
                continue;
            }

            if (character == '[')
            {
                // The first ']' ends the field, so a name cannot contain ']'. The inner text is
                // trimmed, so "[ Sales ]" becomes "Sales", and "[]" gives an empty name without an
                // error.
                var close = formula.IndexOf(']', i);
                if (close < 0)
                {
                    throw new FormatException(Loc.Get("Pivot.Expression.UnclosedField"));
                }

                tokens.Add(new Token(TokenKind.Field, formula[(i + 1)..close].Trim(), 0));
                i = close + 1;
                continue;
            }

            if (character is '(')
            {
                tokens.Add(new Token(TokenKind.Open, "(", 0));
                i++;
                continue;
            }

            if (character is ')')
            {
                tokens.Add(new Token(TokenKind.Close, ")", 0));
                i++;
                continue;
            }

            if (character is '+' or '-' or '*' or '/')
            {
                tokens.Add(new Token(TokenKind.Operator, character.ToString(), 0));
                i++;
                continue;
            }

            // Dot and comma are both decimal separators. "1,5" becomes "1.5", which is 1.5, while
            // "1,000.5" becomes "1.000.5" and fails as InvalidNumber. No sign or exponent is read
            // here, because '-' becomes an operator token.
            if (char.IsDigit(character) || character is '.' or ',')
            {
                var start = i;
                while (i < formula.Length &&
                       (char.IsDigit(formula[i]) || formula[i] is '.' or ','))
                {
                    i++;
                }

                var text = formula[start..i].Replace(',', '.');
                if (!decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out var number))
                {
                    throw new FormatException(Loc.Format("Pivot.Expression.InvalidNumber", text));
                }

                tokens.Add(new Token(TokenKind.Number, text, number));
                continue;
            }

            throw new FormatException(Loc.Format("Pivot.Expression.UnexpectedChar", character));
        }

        // Reached when the formula is empty or holds only whitespace.
        if (tokens.Count == 0)
        {
            throw new FormatException(Loc.Get("Pivot.Expression.Empty"));
        }

        return tokens;
    }

    /// <summary>
    /// Recursive-descent parser. Each level calls the next tighter one, and _position only moves
    /// forward across the shared token list.
    /// </summary>
    private sealed class Reader
    {
        private readonly List<Token> _tokens;
        private int _position;

        public Reader(List<Token> tokens)
        {
            _tokens = tokens;
        }

        /// <summary>
        /// Null means every token has been consumed.
        /// </summary>
        private Token? Peek => _position < _tokens.Count ? _tokens[_position] : null;

        private Token Take()
        {
            // No bounds check. Callers only Take after Peek has confirmed a token.
            return _tokens[_position++];
        }

        public void ExpectEnd()
        {
            if (_position < _tokens.Count)
            {
                throw new FormatException(Loc.Get("Pivot.Expression.Trailing"));
            }
        }

        /// expression := term (('+'|'-') term)*
        public Node Expression()
        {
            var node = Term();
            // This loop makes the operators left-associative: "8-3-2" parses as (8-3)-2, which is
            // 3.
            while (Peek is { Kind: TokenKind.Operator, Text: "+" or "-" })
            {
                var sign = Take().Text[0];
                node = new Operation(sign, node, Term());
            }

            return node;
        }

        /// term := factor (('*'|'/') factor)*
        private Node Term()
        {
            var node = Factor();
            // Term sits below Expression, so "1+2*3" parses as 1+(2*3), which is 7.
            while (Peek is { Kind: TokenKind.Operator, Text: "*" or "/" })
            {
                var sign = Take().Text[0];
                node = new Operation(sign, node, Factor());
            }

            return node;
        }

        /// factor := number | field | '(' expression ')' | '-' factor
        private Node Factor()
        {
            // Reached when an operand is still required at the end, for example after "1+" or "(".
            if (Peek is not { } token)
            {
                throw new FormatException(Loc.Get("Pivot.Expression.UnexpectedEnd"));
            }

            switch (token.Kind)
            {
                case TokenKind.Number:
                    Take();
                    return new Constant(token.Number);

                case TokenKind.Field:
                    Take();
                    return new Field(token.Text);

                case TokenKind.Open:
                {
                    Take();
                    var inner = Expression();
                    // For example, "(1+2" fails here because no closing token follows.
                    if (Peek is not { Kind: TokenKind.Close })
                    {
                        throw new FormatException(Loc.Get("Pivot.Expression.UnclosedParen"));
                    }

                    Take();
                    return inner;
                }

                // This recurses into Factor only, so "-2*3" parses as (0-2)*3 and "--5" as
                // 0-(0-5), which is 5. A leading '+' is not accepted.
                case TokenKind.Operator when token.Text == "-":
                    Take();
                    return new Operation('-', new Constant(0), Factor());
            }

            // Reached when a token cannot start an operand, such as ')' or '*', for example in
            // "(*2" or "1+)".
            throw new FormatException(Loc.Format("Pivot.Expression.InvalidExpression", token.Text));
        }
    }
}

/// <summary>Pivot tarafından gösterilen her enum için Avalonia'dan bağımsız insan adı.</summary>
public static class PivotNames
{
    /// <summary>
    /// Values without a case fall back to the enum member name, or to an empty string for an
    /// undefined numeric value.
    /// </summary>
    public static string NameOf(PivotValueDisplay mode)
    {
        return mode switch
        {
            PivotValueDisplay.Value => Loc.Get("Pivot.Display.Value"),
            PivotValueDisplay.PercentOfTotal => Loc.Get("Pivot.Display.PercentOfTotal"),
            PivotValueDisplay.PercentOfRow => Loc.Get("Pivot.Display.PercentOfRow"),
            PivotValueDisplay.PercentOfColumn => Loc.Get("Pivot.Display.PercentOfColumn"),
            PivotValueDisplay.DifferenceFromPrevious => Loc.Get("Pivot.Display.DifferenceFromPrevious"),
            PivotValueDisplay.PercentDifferenceFromPrevious => Loc.Get("Pivot.Display.PercentDifferenceFromPrevious"),
            _ => Enum.GetName(mode) ?? string.Empty,
        };
    }

    /// <summary>
    /// Unlike the other overloads, every value not listed, including undefined ones, shows the
    /// localized "None" text.
    /// </summary>
    public static string NameOf(Columns.ColumnAggregate aggregate)
    {
        return aggregate switch
        {
            Columns.ColumnAggregate.Sum => Loc.Get("Pivot.Aggregate.Sum"),
            Columns.ColumnAggregate.Average => Loc.Get("Pivot.Aggregate.Average"),
            Columns.ColumnAggregate.Count => Loc.Get("Pivot.Aggregate.Count"),
            Columns.ColumnAggregate.Min => Loc.Get("Pivot.Aggregate.Min"),
            Columns.ColumnAggregate.Max => Loc.Get("Pivot.Aggregate.Max"),
            _ => Loc.Get("Pivot.Aggregate.None"),
        };
    }

    /// <summary>
    /// Not-listed values fall back to the member name, or to an empty string, as in the
    /// value-display overload.
    /// </summary>
    public static string NameOf(PivotDateGrouping grouping)
    {
        return grouping switch
        {
            PivotDateGrouping.None => Loc.Get("Pivot.DateGrouping.None"),
            PivotDateGrouping.Year => Loc.Get("Pivot.DateGrouping.Year"),
            PivotDateGrouping.Quarter => Loc.Get("Pivot.DateGrouping.Quarter"),
            PivotDateGrouping.Month => Loc.Get("Pivot.DateGrouping.Month"),
            PivotDateGrouping.Day => Loc.Get("Pivot.DateGrouping.Day"),
            _ => Enum.GetName(grouping) ?? string.Empty,
        };
    }

    /// <summary>
    /// Same fallback: the member name, or an empty string for a value with no defined name.
    /// </summary>
    public static string NameOf(PivotRole role)
    {
        return role switch
        {
            PivotRole.Unused => Loc.Get("Pivot.Role.Unused"),
            PivotRole.Row => Loc.Get("Pivot.Role.Row"),
            PivotRole.Column => Loc.Get("Pivot.Role.Column"),
            PivotRole.Value => Loc.Get("Pivot.Role.Value"),
            _ => Enum.GetName(role) ?? string.Empty,
        };
    }
}
