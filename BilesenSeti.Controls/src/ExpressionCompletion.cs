/*
 * Computes completion and signature help as pure functions with no shared state. Describe turns
 * the text and caret into a query holding the span to replace, the prefix and whether the caret is
 * inside a bracket. BuildItems assembles the candidates, and Filter narrows and ranks them against
 * that query. FindSignature tokenizes the text and tracks parentheses on a stack, using
 * PrecedingFunction to resolve names through ExpressionFunctionSet. SplitSignature then splits the
 * found signature so the active argument can be highlighted.
 */
namespace BilesenSeti.Controls;

/// <summary>
/// İfade düzenleyicisinin otomatik tamamlama ilkelleri (saf hesap, arayüzsüz test edilir):
/// sorgu çıkarma, aday listesi kurma, önek süzme ve sıralama (başı tutanlar önce,
/// harf duyarsız) ve imza yardımı çözümü.
/// </summary>
public static class ExpressionCompletion
{
    /// <summary>
    /// Caret konumuna göre tamamlama sorgusunu çıkarır. Caret açık bir [ grubunun
    /// içindeyse dilim [ ile başlar, caret'ten hemen sonra gelen ] de dilime katılır ve
    /// önek [ ile caret arasındaki metindir; değilse önek caret'in solundaki harf,
    /// rakam ve _ dizisidir. Boş metin için de çalışır (caret 0).
    /// </summary>
    public static ExpressionCompletionQuery Describe(string text, int caret)
    {
        text ??= string.Empty;
        // Null text counts as empty, and the caret is clamped so later indexing cannot throw: -3
        // becomes 0, and 99 on "abc" becomes 3.
        caret = Math.Clamp(caret, 0, text.Length);

        // geriye doğru [ aranır; satır sonu ya da ] görülürse köşeli grubun içinde değiliz
        int open = -1;
        // Stopping at a line break or ']' means a closed group or a previous line never counts; in
        // "[A] + B" with the caret at the end, ']' is met first, so the caret is not in a bracket.
        for (int i = caret - 1; i >= 0; i--)
        {
            char c = text[i];
            if (c is '\n' or '\r' or ']')
            {
                break;
            }

            if (c == '[')
            {
                open = i;
                break;
            }
        }

        if (open >= 0)
        {
            // Example: with "x+[Na]" and the caret at 5, open is 2 and partLength is 3; text[5] is
            // ']', so it becomes 4 and the replace span covers all of "[Na]".
            int partLength = caret - open;
            if (caret < text.Length && text[caret] == ']')
            {
                partLength++; // caret'ten sonraki kapanış ] de değiştirilir
            }
            // The prefix leaves out the '[' itself, so "[Na" gives the prefix "Na" with InBracket
            // set.
            return new ExpressionCompletionQuery(open, partLength, text[(open + 1)..caret], true);
        }

        int start = caret;
        // Example: in "Topla(ab" with the caret at 8, start walks back to 6 and stops at '(',
        // giving span (6, 2) and prefix "ab"; char.IsLetterOrDigit also accepts non-ASCII letters.
        while (start > 0 && (char.IsLetterOrDigit(text[start - 1]) || text[start - 1] == '_'))
        {
            start--;
        }

        return new ExpressionCompletionQuery(start, caret - start, text[start..caret], false);
    }

    /// <summary>
    /// Adayları öneke göre süzer ve sıralar: önek geçenler kalır, başı önekle tutanlar
    /// en üstte, harf duyarsız; [ içindeyken yalnızca köşeli parantezli adaylar
    /// (<see cref="ExpressionCompletionItem.IsBracketed"/>) listelenir; ikincil kriter aday adı.
    /// </summary>
    public static IReadOnlyList<ExpressionCompletionItem> Filter(
        IEnumerable<ExpressionCompletionItem> items,
        ExpressionCompletionQuery query
    )
    {
        ArgumentNullException.ThrowIfNull(items);
        // Leading spaces are trimmed, so "[ Na" still matches as "Na".
        string prefix = query.Prefix.TrimStart();
        var matched = new List<ExpressionCompletionItem>();

        foreach (ExpressionCompletionItem item in items)
        {
            if (query.InBracket && !item.IsBracketed)
            {
                continue;
            }
            // Contains rather than StartsWith, so "la" keeps "Topla"; an empty prefix keeps every
            // item that passes the bracket check.
            if (prefix.Length != 0 && !item.Label.Contains(prefix, StringComparison.CurrentCultureIgnoreCase))
            {
                continue;
            }
            matched.Add(item);
        }

        // With no prefix the input order is kept; otherwise OrderByDescending on a bool puts items
        // whose label starts with the prefix first (prefix "to": "Topla" before "Oto"), and the
        // label breaks ties.
        return prefix.Length == 0
            ? matched
            : [.. matched.OrderByDescending(i =>
                i.Label.StartsWith(prefix, StringComparison.CurrentCultureIgnoreCase)).ThenBy(i => i.Label, StringComparer.CurrentCultureIgnoreCase)];
    }

    /// <summary>
    /// Alanlar (<c>[Alan]</c>), parametreler (<c>[Parameters.Ad]</c>), işlevler ve ek
    /// adaylardan aday listesi kurar; aynı <see cref="ExpressionCompletionItem.InsertText"/>
    /// (harf duyarsız) yalnızca ilk kez eklenir.
    /// Sıra: alanlar, parametreler, işlevler, ek adaylar.
    /// </summary>
    public static IReadOnlyList<ExpressionCompletionItem> BuildItems(
        IEnumerable<string> fields,
        IEnumerable<string> parameters,
        ExpressionFunctionSet functions,
        IEnumerable<ExpressionCompletionItem> additional = null
    )
    {
        var items = new List<ExpressionCompletionItem>();
        // Duplicates are detected on InsertText with ordinal case-insensitive comparison, and the
        // first one wins; an additional item is dropped if an earlier candidate has the same
        // insert text.
        var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        // A null collection counts as empty, and null or empty names are skipped.
        foreach (string field in fields ?? [])
        {
            if (string.IsNullOrEmpty(field))
            {
                continue;
            }
            // The label is the bare field name, while the candidate carries the bracketed form
            // that is inserted.
            Add(items, seen, new ExpressionCompletionItem(field, "[" + field + "]", ExpressionCompletionKind.Field, "[" + field + "]"));
        }

        foreach (string parameter in parameters ?? [])
        {
            if (string.IsNullOrEmpty(parameter))
            {
                continue;
            }
            // The label keeps the "Parameters." prefix, so a bracket query such as "Parameters.A"
            // matches it by Contains.
            Add(items, seen, new ExpressionCompletionItem("Parameters." + parameter, "[Parameters." + parameter + "]", ExpressionCompletionKind.Parameter, "[Parameters." + parameter + "]"));
        }

        foreach (ExpressionFunction function in functions?.All ?? [])
        {
            // A function inserts "Name()" and shows its signature and description; functions.All
            // is already sorted by name.
            Add(items, seen, new ExpressionCompletionItem(function.Name, function.Name + "()", ExpressionCompletionKind.Function, function.Signature, function.Description));
        }

        foreach (ExpressionCompletionItem item in additional ?? [])
        {
            Add(items, seen, item);
        }

        return items;
    }

    /// <summary>
    /// Caret'i içine alan en içteki bilinen işlev çağrısını bulur; etkin argümanın sırası
    /// virgüllerle sayılır ve <see cref="ExpressionSignatureHelp"/> olarak döner.
    /// Bilinen bir çağrının içinde değilse null.
    /// </summary>
    public static ExpressionSignatureHelp? FindSignature(string text, int caret, ExpressionFunctionSet functions)
    {
        if (functions == null || string.IsNullOrEmpty(text))
        {
            return null;
        }

        caret = Math.Clamp(caret, 0, text.Length);
        // Lexer errors are discarded so that half-typed text still yields tokens.
        IReadOnlyList<ExpressionToken> tokens = ExpressionLexer.TokenizeWithErrors(text, out _);
        var stack = new Stack<(ExpressionFunction Function, int Argument)>();

        foreach (ExpressionToken token in tokens)
        {
            // Only tokens that start before the caret count: in "Topla(1, |)" the ')' starts at
            // the caret, so the call stays open and the argument index is 1.
            if (token.Kind == ExpressionTokenKind.End || token.Span.Start >= caret)
            {
                break;
            }

            switch (token.Kind)
            {
                case ExpressionTokenKind.LParen:
                    // Every '(' is pushed, including grouping ones whose function is null, so that
                    // each ')' pops its own frame.
                    stack.Push((PrecedingFunction(tokens, token, functions), 0));
                    break;
                case ExpressionTokenKind.RParen:
                    if (stack.Count > 0)
                    {
                        stack.Pop();
                    }
                    break;
                // A comma only advances the innermost frame, so a comma inside a grouping
                // parenthesis does not move the outer call's argument.
                case ExpressionTokenKind.Comma:
                    if (stack.Count > 0)
                    {
                        (ExpressionFunction function, int argument) = stack.Pop();
                        stack.Push((function, argument + 1));
                    }
                    break;
            }
        }

        // A Stack is enumerated from top to bottom, so the innermost call is found first; null
        // frames are skipped, and "Topla((1, 2" reports Topla at argument 0.
        foreach ((ExpressionFunction function, int argument) in stack)
        {
            if (function != null)
            {
                return new ExpressionSignatureHelp(function, argument);
            }
        }

        return null;
    }

    /// <summary>
    /// Bir imzayı ad ve açılış parantezi, argüman listesi ve kapanış parantezinden başlayan
    /// son ek olarak böler (etkin argüman vurgulaması için); iç içe parantez ya da köşeli
    /// parantez içindeki virgüller argüman ayırmaz.
    /// </summary>
    public static (string Name, IReadOnlyList<string> Arguments, string Suffix) SplitSignature(string signature)
    {
        signature ??= string.Empty;
        int open = signature.IndexOf('(');
        // Example: "Topla(sayı1, sayı2)" yields the name "Topla(", the arguments ["sayı1", "
        // sayı2"] and the suffix ")"; arguments keep their leading spaces.
        int close = signature.LastIndexOf(')');

        if (open < 0 || close < open)
        {
            // With no '(', or with ')' before it, the whole signature becomes the name and there
            // are no arguments.
            return (signature, [], string.Empty);
        }

        string inner = signature[(open + 1)..close];
        // Without this check "F()" would yield one empty argument instead of none.
        List<string> arguments = inner.Length == 0 ? [] : SplitArguments(inner);
        return (signature[..(open + 1)], arguments, signature[close..]);
    }

    /// <summary>
    /// Argüman listesini yalnızca en dış düzeydeki virgüllerden böler.
    /// </summary>
    private static List<string> SplitArguments(string inner)
    {
        var parts = new List<string>();
        int depth = 0;
        int start = 0;

        for (int i = 0; i < inner.Length; i++)
        {
            char c = inner[i];
            // Opening brackets of both kinds raise the depth, so "A[x,y], B" splits into "A[x,y]"
            // and " B".
            if (c is '(' or '[')
            {
                depth++;
                continue;
            }

            if (c is ')' or ']')
            {
                depth--;
                continue;
            }

            if (c == ',' && depth == 0)
            {
                parts.Add(inner[start..i]);
                start = i + 1;
            }
        }

        // The text after the last comma is always added, so a trailing comma produces an empty
        // final part.
        parts.Add(inner[start..]);
        return parts;
    }

    /// <summary>
    /// Açılış parantezinden hemen önce bilinen bir işlev adı varsa o işlevi, yoksa null döndürür.
    /// </summary>
    private static ExpressionFunction PrecedingFunction(
        IReadOnlyList<ExpressionToken> tokens,
        ExpressionToken paren,
        ExpressionFunctionSet functions
    )
    {
        // Only the token is passed in, so its index is recovered by matching the span start and
        // the LParen kind.
        for (int i = 0; i < tokens.Count; i++)
        {
            if (tokens[i].Span.Start != paren.Span.Start || tokens[i].Kind != ExpressionTokenKind.LParen)
            {
                continue;
            }

            // The identifier must be the token directly before the parenthesis; a parenthesis at
            // index 0 yields null.
            if (i > 0
                && tokens[i - 1].Kind == ExpressionTokenKind.Identifier
                && functions.TryGet(tokens[i - 1].Text, out ExpressionFunction function))
            {
                return function;
            }

            return null;
        }

        return null;
    }

    private static void Add(List<ExpressionCompletionItem> items, HashSet<string> seen, ExpressionCompletionItem item)
    {
        // HashSet.Add returns false on a duplicate, which keeps the first item that was seen.
        if (seen.Add(item.InsertText))
        {
            items.Add(item);
        }
    }
}
