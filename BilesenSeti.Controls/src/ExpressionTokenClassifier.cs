/*
 * Turns expression text into colored spans for the editor. Classify runs the lexer in
 * error-tolerant mode and maps each token kind to an ExpressionTokenClass, looking one token ahead
 * to tell function calls from plain names. Everything from a lexing error onward becomes a single
 * Error span. An optional ExpressionVocabulary, built by From from the picker's offerings and a
 * function set, lets Classify flag field references and calls it does not know; Knows and Calls
 * answer those checks case-insensitively.
 */
namespace BilesenSeti.Controls;

/// <summary>
/// How a span of an expression should be colored by the editor. Resolving the appearance of a
/// class to actual colors — and adapting it to the theme — is the control's job.
/// </summary>
public enum ExpressionTokenClass
{
    /// <summary>Plain text: identifiers that are neither keywords nor function calls.</summary>
    Default,
    /// <summary>Operators, parentheses, brackets, dots and commas.</summary>
    Operator,
    /// <summary>String and date literals.</summary>
    String,
    /// <summary>Numeric literals.</summary>
    Number,
    /// <summary>Keywords such as And, Or, Not, True, False and Null — not function names.</summary>
    Keyword,
    /// <summary>A function name — an identifier directly followed by '('.</summary>
    Function,
    /// <summary>A bracketed field reference.</summary>
    Field,
    /// <summary>A query-parameter reference.</summary>
    Parameter,
    /// <summary>A span that failed to lex, or a reference the vocabulary doesn't know.</summary>
    Error,
    /// <summary>A comment (SQL text).</summary>
    Comment,
}

/// <summary>One classified slice of the source text, with <see cref="Start"/> and
/// <see cref="End"/> as finite indices. Token kinds surface as the coarser
/// <see cref="ExpressionTokenClass"/>.</summary>
public readonly record struct ExpressionTokenSpan(int Start, int Length, ExpressionTokenClass Class)
{
    public int End => Start + Length;
}

/// <summary>
/// What an expression's authoring surface knows: the names behind the field picker and the
/// registry's functions. Bound references outside it classify as errors; with no
/// vocabulary — the default — every bound name classifies as valid.
/// </summary>
public sealed record ExpressionVocabulary(IReadOnlySet<string> Names, IReadOnlySet<string> Functions)
{
    /// <summary>The vocabulary of a picker <paramref name="offerings"/> list offering names for
    /// its references to resolve into and <paramref name="functions"/> for its calls — or
    /// <see langword="null"/> when empty, so plain text and references into the body outside
    /// the authoring surface stay unflagged.</summary>
    public static ExpressionVocabulary? From(
        IReadOnlyList<ExpressionCompletionItem> offerings,
        ExpressionFunctionSet? functions)
    {
        // Without offerings there is no vocabulary at all, so Classify skips every name check
        // rather than flagging every reference.
        if (offerings is null || offerings.Count == 0)
        {
            return null;
        }

        var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        var callable = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        foreach (var offering in offerings)
        {
            // The label '[DataSets.First]' becomes DataSets.First with the root DataSets; both are
            // added so either form resolves.
            var label = offering.Label.Trim('[', ']');
            // A reference resolves through its root ('DataSets' for 'DataSets.First'); a
            // function call is checked at its name.
            var root = label.Split('.')[0];
            if (offering.Kind == ExpressionCompletionKind.Function)
            {
                // A function offering is stored by the text before '(', so the label 'Sum(expr)'
                // registers Sum.
                callable.Add(label.Split('(')[0]);
            }
            else
            {
                names.Add(root);
                names.Add(label);
            }
        }

        // Names from the function set join the callable set; a null set adds nothing.
        foreach (var function in functions?.All ?? Array.Empty<ExpressionFunction>())
        {
            callable.Add(function.Name);
        }

        return new ExpressionVocabulary(names, callable.Count == 0
            ? new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            : callable);
    }

    /// <summary>Whether <paramref name="token"/> — a bracketed reference's inner text —
    /// resolves inside the vocabulary.</summary>
    public bool Knows(string token)
    {
        ArgumentNullException.ThrowIfNull(token);

        // For 'Parameters.Year.Value', the whole reference or Parameters.Year is looked up in Names. Any 'Arguments.' reference
        // counts as known without a lookup. Other names, such as 'Fields.Amount', resolve through
        // their first segment, Fields.
        var name = token.Trim('[', ']');
        foreach (var scope in new[] { "Parameters.", "ReportItems.", "Variables.", "Arguments." })
        {
            if (name.StartsWith(scope, StringComparison.OrdinalIgnoreCase))
            {
                return scope == "Arguments."
                    ? true
                    : Names.Contains(name) || Names.Contains(scope + name[scope.Length..].Split('.')[0]);
            }
        }

        return Names.Contains(name.Split('.')[0]);
    }

    /// <summary>Whether <paramref name="name"/> is a function the vocabulary knows; an empty
    /// function set knows every name.</summary>
    public bool Calls(string name) => Functions.Count == 0 || Functions.Contains(name);
}

/// <summary>
/// Lexer-driven highlighting of RDL expressions: maps each token the lexer returns to the
/// <see cref="ExpressionTokenClass"/> the editor colors it by. An in-progress expression that
/// fails to lex keeps every token before the failure, so a trailing typo never dims the whole
/// expression, and the trailing broken remainder comes back as one
/// <see cref="ExpressionTokenClass.Error"/> span. Given a <see cref="ExpressionVocabulary"/>,
/// bound references and calls outside it become errors, too; without one nothing bound is flagged.
/// </summary>
public static class ExpressionTokenizer
{
    /// <summary>
    /// Matching ignores case, so 'and' and 'AND' both color as keywords; the Not that the lexer
    /// emits for '!' is found here too.
    /// </summary>
    private static readonly HashSet<string> Keywords = new(StringComparer.OrdinalIgnoreCase)
    {
        "And", "Or", "Not", "In", "Between", "Like", "Is", "True", "False", "Null",
    };

    public static IReadOnlyList<ExpressionTokenSpan> Classify(string text) => Classify(text, null);

    public static IReadOnlyList<ExpressionTokenSpan> Classify(string text, ExpressionVocabulary? known)
    {
        if (string.IsNullOrEmpty(text))
        {
            return Array.Empty<ExpressionTokenSpan>();
        }

        // Tokens read before a lexing error are still returned, and error holds that failure.
        var tokens = ExpressionLexer.TokenizeWithErrors(text, out var error);
        var spans = new List<ExpressionTokenSpan>(tokens.Count + 1);
        for (var i = 0; i < tokens.Count; i++)
        {
            var token = tokens[i];
            // The End token and any zero-length token produce no span.
            if (token.Kind == ExpressionTokenKind.End || token.Span.Length == 0)
            {
                continue;
            }

            // Lookahead for the call check: an identifier right before '(' is a function, even
            // with spaces between, since the lexer drops whitespace.
            var next = i + 1 < tokens.Count ? tokens[i + 1] : default;
            // Arms are tried in order. The vocabulary check comes before the parameter test, so an
            // unknown Parameters reference colors as Error. Keywords are tested before the call
            // check, so 'Not (' stays a keyword.
            var kind = token.Kind switch
            {
                ExpressionTokenKind.Number => ExpressionTokenClass.Number,
                ExpressionTokenKind.String or ExpressionTokenKind.Date => ExpressionTokenClass.String,
                ExpressionTokenKind.Field when known is not null && !known.Knows(token.Text) => ExpressionTokenClass.Error,
                ExpressionTokenKind.Field when IsParameterReference(token) => ExpressionTokenClass.Parameter,
                ExpressionTokenKind.Field => ExpressionTokenClass.Field,
                ExpressionTokenKind.Parameter => ExpressionTokenClass.Parameter,
                ExpressionTokenKind.Identifier when Keywords.Contains(token.Text) => ExpressionTokenClass.Keyword,
                ExpressionTokenKind.Identifier when next.Kind == ExpressionTokenKind.LParen && known is not null && !known.Calls(token.Text) => ExpressionTokenClass.Error,
                ExpressionTokenKind.Identifier when next.Kind == ExpressionTokenKind.LParen => ExpressionTokenClass.Function,
                ExpressionTokenKind.Identifier => ExpressionTokenClass.Default,
                _ => ExpressionTokenClass.Operator,
            };
            spans.Add(new ExpressionTokenSpan(token.Span.Start, token.Span.Length, kind));
        }

        if (error is not null)
        {
            // In 1 + 'abc the unterminated string's span starts at 4, so every span from 4 on is
            // dropped and [4..8) becomes one Error span. An error without a span starts at 0, so
            // the whole text becomes one Error span.
            var start = Math.Clamp(error.Span.Start, 0, text.Length);
            var length = Math.Min(error.Span.Length, text.Length - start);
            if (Math.Max(1, length) > 0 && start < text.Length)
            {
                spans.RemoveAll(s => s.Start >= start);
                spans.Add(new ExpressionTokenSpan(start, text.Length - start, ExpressionTokenClass.Error));
            }
        }

        return spans;
    }

    private static bool IsParameterReference(ExpressionToken token)
    {
        // Uses the lexer's trimmed name when there is one, otherwise strips the brackets from the
        // text; '[Parameters.Year]' counts as a parameter.
        var name = token.Value as string ?? token.Text.Trim('[', ']');
        return name.StartsWith("Parameters.", StringComparison.OrdinalIgnoreCase);
    }
}
