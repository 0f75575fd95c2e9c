/*
 * Turns expression text into typed tokens. Each token carries its raw text, a half-open source
 * span and, for literals and references, a parsed value. Scan looks at the first non-space
 * character and hands off to a ScanX method, which moves the shared cursor _pos and builds the
 * token. Next records each token's kind in _previous; together with _filterDepth, that decides
 * whether a '[' opens a field reference or a collection filter. Tokenize reads until End and lets
 * errors propagate, while TokenizeWithErrors keeps the tokens read before the first error.
 * Malformed input raises ExpressionParseException, usually with the span of the offending text.
 */
using System.Globalization;
using System.Text;

namespace BilesenSeti.Controls;

/// <summary>
/// Half-open range of source characters: Start is inclusive and End is exclusive, as ToString
/// prints it.
/// </summary>
public readonly record struct ExpressionTextSpan(int Start, int Length)
{
    public int End => Start + Length;

    /// <summary>
    /// A reversed range is clamped to zero length at start, so bounds 7 and 4 give Start 7 and
    /// Length 0.
    /// </summary>
    public static ExpressionTextSpan FromBounds(int start, int end) => new(start, Math.Max(0, end - start));

    public ExpressionTextSpan Union(ExpressionTextSpan other)
    {
        // Returns the smallest span covering both, including any gap between them: [2..4) united
        // with [6..9) gives [2..9).
        return FromBounds(Math.Min(Start, other.Start), Math.Max(End, other.End));
    }

    public override string ToString() => $"[{Start}..{End})";
}

public sealed class ExpressionParseException : Exception
{
    public ExpressionParseException()
        : base("Expression error.") { }

    public ExpressionParseException(string message)
        : base(message) { }

    public ExpressionParseException(string message, Exception innerException)
        : base(message, innerException) { }

    /// <summary>
    /// Only this constructor sets Span; the others leave it at the default, Start 0 and Length 0.
    /// </summary>
    public ExpressionParseException(string message, ExpressionTextSpan span)
        : base(message)
    {
        Span = span;
    }

    public ExpressionTextSpan Span { get; }
}

/// <summary>
/// Hand-written lexer for the expression syntax. It accepts the operators (&lt;&gt;, !=, ==,
/// &amp;&amp;, ||, !) and the literals (#date#, bracketed fields, ?parameters); names lex as
/// identifiers — they name fields, functions and keywords and are the parser's business.
/// Malformed input raises <see cref="ExpressionParseException"/>.
/// </summary>
public sealed class ExpressionLexer
{
    /// <summary>
    /// TryParseDate tries these formats first, exactly and with the invariant culture; text that
    /// none of them accepts falls back to a general invariant parse.
    /// </summary>
    private static readonly string[] DateFormats =
    {
        "yyyy-MM-dd",
        "yyyy-MM-dd HH:mm",
        "yyyy-MM-dd HH:mm:ss",
        "yyyy-MM-dd HH:mm:ss.FFFFFFF",
        "yyyy-MM-ddTHH:mm",
        "yyyy-MM-ddTHH:mm:ss",
        "yyyy-MM-ddTHH:mm:ss.FFFFFFF",
        "dd.MM.yyyy",
        "dd.MM.yyyy HH:mm",
        "dd.MM.yyyy HH:mm:ss",
        "yyyy/MM/dd",
        "MM/dd/yyyy",
        "MM/dd/yyyy HH:mm:ss",
    };

    private readonly string _text;
    /// <summary>
    /// Cursor into _text; every Scan method starts here and leaves it just past the token it
    /// returns.
    /// </summary>
    private int _pos;

    /// <summary>The previous token, which decides whether '[' starts a collection filter.</summary>
    private ExpressionTokenKind _previous = ExpressionTokenKind.End;

    /// <summary>How many collection-filter brackets are currently open, so ']' can close one.</summary>
    private int _filterDepth;

    public ExpressionLexer(string text)
    {
        // A null text lexes like empty text and yields only the End token.
        _text = text ?? string.Empty;
    }

    /// <summary>
    /// Reads tokens until End, which is always the last element; the first lexing error propagates
    /// and no list is returned.
    /// </summary>
    public static IReadOnlyList<ExpressionToken> Tokenize(string text)
    {
        var lexer = new ExpressionLexer(text);
        var tokens = new List<ExpressionToken>();
        ExpressionToken token;
        do
        {
            token = lexer.Next();
            tokens.Add(token);
        } while (token.Kind != ExpressionTokenKind.End);

        return tokens;
    }

    /// <summary>
    /// Tokenizes as far as the input allows: tokens produced before a syntax error stay in the
    /// returned list, and the error lands in <paramref name="error"/> instead of propagating.
    /// Used by the editor's highlighter, which colors whatever portion lexes cleanly while an
    /// expression is still being typed.
    /// </summary>
    public static IReadOnlyList<ExpressionToken> TokenizeWithErrors(string text, out ExpressionParseException? error)
    {
        error = null;
        var lexer = new ExpressionLexer(text);
        var tokens = new List<ExpressionToken>();
        try
        {
            ExpressionToken token;
            do
            {
                token = lexer.Next();
                tokens.Add(token);
            } while (token.Kind != ExpressionTokenKind.End);
        }
        catch (ExpressionParseException ex)
        {
            error = ex;
        }

        return tokens;
    }

    /// <summary>
    /// Every token must go through here so that _previous is updated; calling Scan directly would
    /// break the collection-filter decision for '['.
    /// </summary>
    public ExpressionToken Next()
    {
        var token = Scan();
        _previous = token.Kind;
        return token;
    }

    private ExpressionToken Scan()
    {
        SkipWhitespace();
        if (_pos >= _text.Length)
        {
            // End has zero length at the end of the text, and repeated calls keep returning it.
            return new ExpressionToken(ExpressionTokenKind.End, string.Empty, new ExpressionTextSpan(_text.Length, 0));
        }

        var start = _pos;
        var c = _text[_pos];

        // A dot starts a number only when a digit follows it, so '.5' lexes as the number 0.5,
        // while a dot before a name lexes as Dot.
        if (char.IsDigit(c) || (c == '.' && _pos + 1 < _text.Length && char.IsDigit(_text[_pos + 1])))
        {
            return ScanNumber();
        }

        if (c is '"' or '\'')
        {
            return ScanString(c);
        }

        if (c == '#')
        {
            return ScanDate();
        }

        if (c == '[')
        {
            // '[' right after a field reference or a closing ']' opens a collection filter,
            // e.g. [Lines][[Qty] > 1]. Anywhere else it opens a field reference.
            if (_previous is ExpressionTokenKind.Field or ExpressionTokenKind.RBracket)
            {
                _pos++;
                // After [Lines] this '[' opens a filter, so the next '[' follows an LBracket token
                // and scans [Qty] as a field; depth 1 lets the filter's final ']' close it.
                _filterDepth++;
                return new ExpressionToken(ExpressionTokenKind.LBracket, "[", new ExpressionTextSpan(start, 1));
            }

            return ScanField();
        }

        if (c == ']')
        {
            // Outside a filter a ']' has nothing to close, because ScanField consumes a field
            // reference's own closing bracket.
            if (_filterDepth == 0)
            {
                throw new ExpressionParseException("Unexpected ']'.", new ExpressionTextSpan(start, 1));
            }

            _pos++;
            _filterDepth--;
            return new ExpressionToken(ExpressionTokenKind.RBracket, "]", new ExpressionTextSpan(start, 1));
        }

        if (c == '?')
        {
            return ScanParameter();
        }

        if (char.IsLetter(c) || c == '_')
        {
            return ScanIdentifier();
        }

        // The cursor is already past c here, so Simple's text is one character unless a case
        // advances again for a two-character operator.
        _pos++;
        switch (c)
        {
            case '(':
                return Simple(ExpressionTokenKind.LParen, start);
            case ')':
                return Simple(ExpressionTokenKind.RParen, start);
            case ',':
                return Simple(ExpressionTokenKind.Comma, start);
            case '.':
                return Simple(ExpressionTokenKind.Dot, start);
            case '+':
                return Simple(ExpressionTokenKind.Plus, start);
            case '-':
                return Simple(ExpressionTokenKind.Minus, start);
            case '*':
                return Simple(ExpressionTokenKind.Star, start);
            case '/':
                return Simple(ExpressionTokenKind.Slash, start);
            case '%':
                return Simple(ExpressionTokenKind.Percent, start);
            case '=':
                if (Peek() == '=')
                {
                    _pos++; // C#-style equality alias
                }

                return Simple(ExpressionTokenKind.Equal, start);
            case '<':
                // '<>' and '!=' both produce NotEqual; they are checked before '<=' and the lone
                // '<'.
                if (Peek() == '>')
                {
                    _pos++;
                    return Simple(ExpressionTokenKind.NotEqual, start);
                }

                if (Peek() == '=')
                {
                    _pos++;
                    return Simple(ExpressionTokenKind.LessOrEqual, start);
                }

                return Simple(ExpressionTokenKind.Less, start);
            case '>':
                if (Peek() == '=')
                {
                    _pos++;
                    return Simple(ExpressionTokenKind.GreaterOrEqual, start);
                }

                return Simple(ExpressionTokenKind.Greater, start);
            case '!':
                if (Peek() == '=')
                {
                    _pos++;
                    return Simple(ExpressionTokenKind.NotEqual, start);
                }

                // a lone '!' is an alias for Not
                return new ExpressionToken(ExpressionTokenKind.Identifier, "Not", new ExpressionTextSpan(start, 1));
            case '&':
                if (Peek() == '&')
                {
                    _pos++;
                    // '&&' and '||' lex as the identifiers And and Or with a two-character span,
                    // so later stages see the same token as the word form.
                    return new ExpressionToken(ExpressionTokenKind.Identifier, "And", new ExpressionTextSpan(start, 2));
                }

                throw new ExpressionParseException("Unexpected '&'; use '&&' or 'And'.", new ExpressionTextSpan(start, 1));
            case '|':
                if (Peek() == '|')
                {
                    _pos++;
                    return new ExpressionToken(ExpressionTokenKind.Identifier, "Or", new ExpressionTextSpan(start, 2));
                }

                throw new ExpressionParseException("Unexpected '|'; use '||' or 'Or'.", new ExpressionTextSpan(start, 1));
            default:
                throw new ExpressionParseException($"Unexpected character '{c}'.", new ExpressionTextSpan(start, 1));
        }
    }

    private ExpressionToken Simple(ExpressionTokenKind kind, int start)
    {
        // The token text is the slice from start to the current cursor, covering one or two
        // characters.
        return new ExpressionToken(kind, _text.Substring(start, _pos - start), new ExpressionTextSpan(start, _pos - start));
    }

    private char Peek()
    {
        // Returns '\0' past the end, which matches none of the second characters that Scan tests
        // for.
        return _pos < _text.Length ? _text[_pos] : '\0';
    }

    private void SkipWhitespace()
    {
        while (_pos < _text.Length && char.IsWhiteSpace(_text[_pos]))
        {
            _pos++;
        }
    }

    private ExpressionToken ScanNumber()
    {
        var start = _pos;
        var hasDot = false;
        while (_pos < _text.Length && char.IsDigit(_text[_pos]))
        {
            _pos++;
        }

        // The fractional part needs a digit after the dot, so in '3.x' the number ends at 3 and
        // the dot lexes separately.
        if (_pos < _text.Length && _text[_pos] == '.' && _pos + 1 < _text.Length && char.IsDigit(_text[_pos + 1]))
        {
            hasDot = true;
            _pos++;
            while (_pos < _text.Length && char.IsDigit(_text[_pos]))
            {
                _pos++;
            }
        }

        // An exponent part is only consumed when it is well-formed (E, optional sign, digits), so
        // an identifier that happens to follow a number is never eaten as "1E". E-suffixed floats
        // (e.g. 2.5E+2) then parse as doubles.
        if (_pos < _text.Length && _text[_pos] is 'E' or 'e')
        {
            // Remembered so that an 'E' or 'E+' with no digits after it is handed back: '1E' lexes
            // as the number 1 followed by the identifier E.
            var exponentMark = _pos;
            _pos++;
            if (_pos < _text.Length && _text[_pos] is '+' or '-')
            {
                _pos++;
            }

            if (_pos < _text.Length && char.IsDigit(_text[_pos]))
            {
                // An exponent forces a double even without a dot, so '2E3' yields 2000.0 rather
                // than an int.
                hasDot = true;
                while (_pos < _text.Length && char.IsDigit(_text[_pos]))
                {
                    _pos++;
                }
            }
            else
            {
                _pos = exponentMark;
            }
        }

        // The digits exclude any suffix; the suffix only selects the parse target below.
        var digits = _text[start.._pos];
        char? suffix = null;
        // A numeric-type suffix (1.5F, 2D, 0.5M, 3L, 4I, 5S) is consumed only
        // when it stands alone — not glued to a following letter or digit — so an identifier can
        // never be mistaken for one.
        if (_pos < _text.Length && "mMdDfFlLiIsS".Contains(_text[_pos], StringComparison.Ordinal) &&
            (_pos + 1 >= _text.Length || !char.IsLetterOrDigit(_text[_pos + 1])))
        {
            // Upper-casing makes 'm' and 'M' choose the same branch. In '3days' the d is followed
            // by a letter, so it stays part of the next identifier.
            suffix = char.ToUpperInvariant(_text[_pos]);
            _pos++;
        }

        var span = new ExpressionTextSpan(start, _pos - start);
        var raw = _text[start.._pos];
        try
        {
            object value = suffix switch
            {
                'M' => decimal.Parse(digits, NumberStyles.Float, CultureInfo.InvariantCulture),
                'D' or 'F' => double.Parse(digits, NumberStyles.Float, CultureInfo.InvariantCulture),
                'L' => long.Parse(digits, NumberStyles.Integer, CultureInfo.InvariantCulture),
                'I' or 'S' => int.Parse(digits, NumberStyles.Integer, CultureInfo.InvariantCulture),
                _ => hasDot ? double.Parse(digits, NumberStyles.Float, CultureInfo.InvariantCulture) : ParseInteger(digits),
            };
            return new ExpressionToken(ExpressionTokenKind.Number, raw, span, value);
        }
        catch (FormatException ex)
        {
            // Number errors carry no span, so this exception keeps the default span at the start
            // of the text.
            throw new ExpressionParseException($"Invalid number '{raw}'.", ex);
        }
        catch (OverflowException ex)
        {
            throw new ExpressionParseException($"Number '{raw}' is out of range.", ex);
        }
    }

    /// <summary>
    /// Picks the narrowest type that holds the value: '42' gives int and '3000000000' gives long. A
    /// value past long's range gives decimal, and one past decimal's range gives double.
    /// </summary>
    private static object ParseInteger(string digits)
    {
        if (int.TryParse(digits, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i))
        {
            return i;
        }

        if (long.TryParse(digits, NumberStyles.Integer, CultureInfo.InvariantCulture, out var l))
        {
            return l;
        }

        if (decimal.TryParse(digits, NumberStyles.Integer, CultureInfo.InvariantCulture, out var d))
        {
            return d;
        }

        return double.Parse(digits, NumberStyles.Float, CultureInfo.InvariantCulture);
    }

    private ExpressionToken ScanString(char quote)
    {
        var start = _pos;
        _pos++;
        var value = new StringBuilder();
        while (true)
        {
            if (_pos >= _text.Length)
            {
                // The error span runs from the opening quote to the end of the text.
                throw new ExpressionParseException("Unterminated string literal.", new ExpressionTextSpan(start, _text.Length - start));
            }

            var c = _text[_pos];
            if (c == quote)
            {
                // doubled quote escapes an embedded quote: "" or ''
                if (_pos + 1 < _text.Length && _text[_pos + 1] == quote)
                {
                    value.Append(quote);
                    _pos += 2;
                    continue;
                }

                _pos++;
                break;
            }

            value.Append(c);
            _pos++;
        }

        // The token text keeps the quotes and any doubled quotes, while the value holds the
        // unescaped content: 'it''s' gives the value it's.
        return new ExpressionToken(ExpressionTokenKind.String, _text[start.._pos], new ExpressionTextSpan(start, _pos - start), value.ToString());
    }

    private ExpressionToken ScanDate()
    {
        var start = _pos;
        // The first '#' after the opener closes the literal, and the inner text is trimmed before
        // parsing.
        var close = _text.IndexOf('#', start + 1);
        if (close < 0)
        {
            throw new ExpressionParseException("Unterminated date literal; expected a closing '#'.", new ExpressionTextSpan(start, _text.Length - start));
        }

        var concept = _text[(start + 1)..close].Trim();
        // The cursor and span cover the whole literal before validation, so an invalid date
        // reports a span that includes both hashes.
        _pos = close + 1;
        var span = new ExpressionTextSpan(start, _pos - start);

        if (!TryParseDate(concept, out var value))
        {
            throw new ExpressionParseException($"Invalid date literal '#{concept}#'. Use #yyyy-MM-dd# or #yyyy-MM-dd HH:mm:ss#.", span);
        }

        return new ExpressionToken(ExpressionTokenKind.Date, _text[start.._pos], span, value);
    }

    private static bool TryParseDate(string text, out DateTime value)
    {
        return DateTime.TryParseExact(text, DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out value)
            || DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out value);
    }

    private ExpressionToken ScanField()
    {
        var start = _pos;
        // The first ']' ends the reference, so '[[Qty] > 1]' outside a filter captures '[Qty' and
        // is rejected below as nested.
        var close = _text.IndexOf(']', start + 1);
        if (close < 0)
        {
            throw new ExpressionParseException("Unterminated field reference; expected ']'.", new ExpressionTextSpan(start, _text.Length - start));
        }

        // Spaces inside the brackets are trimmed, so '[ Amount ]' gets the value Amount while the
        // token text keeps the brackets.
        var name = _text[(start + 1)..close].Trim();
        _pos = close + 1;
        var span = new ExpressionTextSpan(start, _pos - start);

        if (name.Length == 0)
        {
            throw new ExpressionParseException("Empty field reference '[]'.", span);
        }

        if (name.Contains('[', StringComparison.Ordinal))
        {
            throw new ExpressionParseException("Nested brackets are only allowed in a collection filter after a collection reference, e.g. [Lines][[Qty] > 1].", span);
        }

        return new ExpressionToken(ExpressionTokenKind.Field, _text[start.._pos], span, name);
    }

    private ExpressionToken ScanParameter()
    {
        var start = _pos;
        _pos++;
        var nameStart = _pos;
        while (_pos < _text.Length && (char.IsLetterOrDigit(_text[_pos]) || _text[_pos] == '_'))
        {
            _pos++;
        }

        // A '?' followed by a non-name character is an error whose span covers the '?' alone.
        if (_pos == nameStart)
        {
            throw new ExpressionParseException("Expected a parameter name after '?'.", new ExpressionTextSpan(start, 1));
        }

        var span = new ExpressionTextSpan(start, _pos - start);
        // The value is the name without '?': '?Year' has the text ?Year and the value Year.
        return new ExpressionToken(ExpressionTokenKind.Parameter, _text[start.._pos], span, _text[nameStart.._pos]);
    }

    private ExpressionToken ScanIdentifier()
    {
        var start = _pos;
        // Names continue over letters, digits and underscores; Scan has already checked that the
        // first character is a letter or underscore, so a name never starts with a digit.
        while (_pos < _text.Length && (char.IsLetterOrDigit(_text[_pos]) || _text[_pos] == '_'))
        {
            _pos++;
        }

        return new ExpressionToken(ExpressionTokenKind.Identifier, _text[start.._pos], new ExpressionTextSpan(start, _pos - start));
    }
}
