/*
 * A single left-to-right walk over SQL text classifies each run of characters as a string literal,
 * quoted name, comment, placeholder, number or word. It feeds up to three optional collectors:
 * placeholders, string literals that hold placeholders, and highlight spans. Scan, StringLiterals
 * and Highlight each call Walk with one collector, and Names deduplicates Scan's output. Rewrite
 * combines Scan and StringLiterals and splices replacement text into a copy of the input.
 * Everything is static with no shared state, and all positions are indices into the original
 * string. Rewrite relies on placeholders and literals both arriving in ascending start order.
 */
using System.Text;

namespace BilesenSeti.Controls;

/// <summary>
/// SQL'deki bir <c>:parametre</c> placeholder'ı: ad, başlangıç, uzunluk, dizge içinde olup olmadığı
/// ve <c>:ad?</c> biçiminde yanıt sorgusu olup olmadığı.
/// </summary>
public readonly record struct SqlPlaceholder(string Name, int Start, int Length, bool InLiteral = false, bool AsksIfAnswered = false);

/// <summary>
/// İçinde en az bir placeholder bulunan tek tırnaklı dizge.
/// </summary>
public readonly record struct SqlStringLiteral(int Start, int Length, IReadOnlyList<SqlPlaceholder> Placeholders);

/// <summary>
/// Sözdizimi renklendirmesi için bir token aralığı.
/// </summary>
public readonly record struct SqlSpan(int Start, int Length, SqlSpanKind Kind);

/// <summary>
/// SQL'deki <c>:parametre</c> placeholder'larını bulur, adlarını çıkarır ve
/// değerlerle değiştirir.
///
/// <para>
/// Basit bir <c>Regex.Replace(@":(?&lt;name&gt;\w+)", ...)</c> üç şeyi kaçırır ve
/// sessizce yanlış sorgu üretir:
/// </para>
/// <list type="bullet">
///   <item><description>
///     Tek tırnaklı dizge içindeki <c>:zaman</c>'ı parametre sanar;
///     <c>'10:25'</c> bozulur.
///   </description></item>
///   <item><description>
///     PostgreSQL'in tür dönüşüm operatörü <c>::</c>'yi tanımaz;
///     <c>x::int</c> sonrasındaki tür adını parametre olarak yakalar.
///   </description></item>
///   <item><description>
///     Yorum içindeki <c>:not</c>'u parametre olarak yakalar.
///   </description></item>
/// </list>
///
/// <para>
/// Bu sınıf statik ve yan etkisizdir; UI'dan bağımsız test edilebilir.
/// </para>
/// </summary>
public static class SqlParameterScanner
{
	/// <summary>
	/// İsteğe bağlı filtre için örnek SQL.
	/// </summary>
	public const string OptionalFilterExample = "WHERE (NOT :Ulkeler? OR Ulke IN (:Ulkeler))";

	/// <summary>
	/// SQL'de görünüm sırasıyla parametre placeholder'larını döndürür.
	/// </summary>
	public static IReadOnlyList<SqlPlaceholder> Scan(string? sql)
	{
		// The list includes placeholders inside string literals, flagged InLiteral, in text order.
		// ReadLiteral appends them before the walk moves past the literal.
		var placeholders = new List<SqlPlaceholder>();
		Walk(sql, placeholders, null, null);
		return placeholders;
	}

	/// <summary>
	/// SQL metnini sözdizimi renklendirme için token aralıklarına ayırır. Tanınmayan token
	/// için aralık üretilmez; varsayılan renkle kalır.
	/// </summary>
	public static IReadOnlyList<SqlSpan> Highlight(string? sql)
	{
		// Spans come in ascending start order and never overlap. Whitespace, operators and
		// unrecognised identifiers get no span.
		var spans = new List<SqlSpan>();
		Walk(sql, null, null, spans);
		return spans;
	}

	/// <summary>
	/// SQL'deki placeholder içeren tek tırnaklı dizgeleri sırasıyla döndürür. Bir dizge
	/// <c>'x = :deger'</c> olabilir.
	/// </summary>
	public static IReadOnlyList<SqlStringLiteral> StringLiterals(string? sql)
	{
		// Only literals holding at least one placeholder are reported. For "SELECT ':a', 'b'" only
		// the first literal is returned.
		var literals = new List<SqlStringLiteral>();
		Walk(sql, null, literals, null);
		return literals;
	}

	// Parametreleri, dizge paketlerini ve sözdizimi token aralıklarını tek geçişte toplar;
	// üçü de aynı ayrıştırma kurallarına bağlıdır. Herhangi biri null ise o toplam atlanır.
	private static void Walk(
		string? sql,
		List<SqlPlaceholder>? placeholders,
		List<SqlStringLiteral>? literals,
		List<SqlSpan>? spans)
	{
		// Null or empty text leaves every collector empty.
		if (string.IsNullOrEmpty(sql)) return;
		int i = 0;
		while (i < sql.Length)
		{
			char c = sql[i];
			int end;
			switch (c)
			{
				case '\'':
					// ReadLiteral returns the index after the closing quote, or the text length
					// when the literal is unterminated.
					i = ReadLiteral(sql, i, placeholders, literals, spans);
					continue;
				case '"':
					// An unterminated quoted name runs to the end of the text, so nothing after it
					// is scanned.
					end = SkipQuoted(sql, i, '"');
					spans?.Add(new SqlSpan(i, end - i, SqlSpanKind.QuotedName));
					i = end;
					continue;
				case '`':
					end = SkipQuoted(sql, i, '`');
					spans?.Add(new SqlSpan(i, end - i, SqlSpanKind.QuotedName));
					i = end;
					continue;
				case '[':
					end = SkipBracketed(sql, i);
					spans?.Add(new SqlSpan(i, end - i, SqlSpanKind.QuotedName));
					i = end;
					continue;
				case '-' when i + 1 < sql.Length && sql[i + 1] == '-':
					// Yorum satırı sonundaki CR/LF yorum aralığına katılmaz.
					end = SkipLineComment(sql, i);
					// For "-- x\r\n" at 0, SkipLineComment returns 6 but the span length is 4.
					spans?.Add(new SqlSpan(i, Trimmed(sql, i, end), SqlSpanKind.Comment));
					i = end;
					continue;
				case '/' when i + 1 < sql.Length && sql[i + 1] == '*':
					// Blok yorum içindeki tırnaklar dizge başlatmaz; yorum tek bir aralık olur.
					end = SkipBlockComment(sql, i);
					spans?.Add(new SqlSpan(i, end - i, SqlSpanKind.Comment));
					i = end;
					continue;
				// This guarded case must stay before the plain ':' case; when TryReadPlaceholder
				// fails, control falls to the next case.
				case ':' when TryReadPlaceholder(sql, i, false, out var placeholder):
					placeholders?.Add(placeholder);
					spans?.Add(new SqlSpan(placeholder.Start, placeholder.Length, SqlSpanKind.Placeholder));
					i += placeholder.Length;
					continue;
				case ':':
					// ::tür dönüşüm operatörü iki karakter olarak atlanır; tek iki nokta bir karakter.
					i += i + 1 < sql.Length && sql[i + 1] == ':' ? 2 : 1;
					continue;
			}

			// Words are consumed whole only when highlighting. Otherwise letters advance one at a
			// time, and a colon right after them is still rejected by the preceding-character
			// check in TryReadPlaceholder.
			if (spans is not null && (IsIdentifierStart(c) || char.IsDigit(c)))
			{
				i = ReadWord(sql, i, spans);
				continue;
			}

			// Whitespace, operators and punctuation advance by one character and get no span.
			i++;
		}
	}

	// Yorum aralığının sonundaki satır sonu karakterlerini çıkarıp uzunluğu döndürür.
	private static int Trimmed(string sql, int start, int end)
	{
		// Walks back from end over any trailing '\n' and '\r', but never past start.
		int length = end;
		while (length > start && (sql[length - 1] is '\n' or '\r')) length--;
		return length - start;
	}

	/// <summary>
	/// Requires sql[start] to be a digit or identifier start. Adds at most one span and returns the
	/// index just after the token.
	/// </summary>
	private static int ReadWord(string sql, int start, List<SqlSpan> spans)
	{
		int end = start;
		if (char.IsDigit(sql[start]))
		{
			// Sayı; ondalık parçayı da içerir (1.5).
			while (end < sql.Length && (char.IsDigit(sql[end]) || sql[end] == '.')) end++;
			spans.Add(new SqlSpan(start, end - start, SqlSpanKind.Number));
			return end;
		}

		while (end < sql.Length && IsIdentifierPart(sql[end])) end++;
		string word = sql[start..end];
		// Yazma fiilleri ayrı bir sınıftır; sıradan anahtar kelime renginde kaybolmazlar.
		if (WritingVerbs.Contains(word))
		{
			spans.Add(new SqlSpan(start, end - start, SqlSpanKind.Writing));
			return end;
		}

		// Both sets ignore case, and verbs are checked first, so a word in both would be coloured
		// as Writing.
		if (Keywords.Contains(word))
		{
			spans.Add(new SqlSpan(start, end - start, SqlSpanKind.Keyword));
			return end;
		}

		// Ardından '(' gelen kelime işlev çağrısı olarak işaretlenir.
		int after = end;
		while (after < sql.Length && char.IsWhiteSpace(sql[after])) after++;
		// Whitespace between the word and '(' is allowed, so "count (" is still a function. A word
		// that is neither keyword nor call gets no span.
		if (after < sql.Length && sql[after] == '(')
		{
			spans.Add(new SqlSpan(start, end - start, SqlSpanKind.Function));
		}

		return end;
	}

	/// <summary>
	/// start points at the opening quote. Placeholders inside are read with inLiteral true, so
	/// ':ad?' in a string is a plain placeholder and the '?' stays text. In "'10:25'" the colon
	/// follows '0', an identifier character, so no placeholder is found.
	/// </summary>
	private static int ReadLiteral(
		string sql,
		int start,
		List<SqlPlaceholder>? placeholders,
		List<SqlStringLiteral>? literals,
		List<SqlSpan>? spans)
	{
		// Created only on the first placeholder, so literals without placeholders allocate nothing
		// and are not reported.
		List<SqlPlaceholder>? inside = null;
		int i = start + 1;
		while (i < sql.Length)
		{
			char c = sql[i];
			if (c == '\'')
			{
				// '' dizge içinde kaçışlı tek tırnaktır.
				if (i + 1 < sql.Length && sql[i + 1] == '\'')
				{
					// In "'it''s'" the doubled quote is skipped and the literal continues.
					i += 2;
					continue;
				}

				i++;
				break;
			}

			if (c == ':' && TryReadPlaceholder(sql, i, true, out var placeholder))
			{
				(inside ??= new List<SqlPlaceholder>()).Add(placeholder);
				i += placeholder.Length;
			}
			else
			{
				i++;
			}
		}

		// Placeholders are added only after the whole literal is read, which keeps the overall
		// list in text order.
		placeholders?.AddRange(inside ?? Enumerable.Empty<SqlPlaceholder>());
		if (inside is not null)
		{
			// Length covers both quotes, or runs to the text end when unterminated.
			literals?.Add(new SqlStringLiteral(start, i - start, inside));
		}

		// Dizge aralığı, içindeki placeholder'larla parçalara bölünür.
		if (spans is not null)
		{
			// For "'x = :d'" at 0 this yields String(0,5), Placeholder(5,2), String(7,1).
			int segmentStart = start;
			foreach (var p in inside ?? new List<SqlPlaceholder>())
			{
				if (p.Start > segmentStart)
					spans.Add(new SqlSpan(segmentStart, p.Start - segmentStart, SqlSpanKind.String));
				spans.Add(new SqlSpan(p.Start, p.Length, SqlSpanKind.Placeholder));
				segmentStart = p.Start + p.Length;
			}

			if (i > segmentStart)
				spans.Add(new SqlSpan(segmentStart, i - segmentStart, SqlSpanKind.String));
		}

		return i;
	}


	/// <summary>Parametre adlarını ilk görünüm sırasıyla, büyük/küçük harf duyarsız tekil olarak döndürür.</summary>
	public static IReadOnlyList<string> Names(string? sql)
	{
		// Matching ignores case and keeps the first spelling: ":Id … :ID" gives ["Id"]. ':ad?' and
		// ':ad' share a name, so OptionalFilterExample yields "Ulkeler" once.
		var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		var result = new List<string>();
		foreach (var p in Scan(sql))
		{
			if (names.Add(p.Name)) result.Add(p.Name);
		}

		return result;
	}

	/// <summary>
	/// Her parametre placeholder'ını <paramref name="replace"/> sonucuyla değiştirir.
	///
	/// <para>
	/// Dizge içindeki placeholder'lar için, verilmişse <paramref name="rewriteLiteral"/> dizgenin
	/// tamamını yeniden yazar; verilmemişse dizge olduğu gibi kalır.
	/// </para>
	/// <para>
	/// <c>:ad?</c> referansları <paramref name="answered"/> ile değiştirilir; verilmemişse ya da
	/// null dönerse özgün metin kalır.
	/// </para>
	/// </summary>
	public static string Rewrite(
		string? sql,
		Func<string, string> replace,
		Func<SqlStringLiteral, Func<string, string>, string>? rewriteLiteral = null,
		Func<string, string>? answered = null)
	{
		// replace is checked even for empty text. Empty or null text yields an empty string, not
		// null.
		ArgumentNullException.ThrowIfNull(replace);
		if (string.IsNullOrEmpty(sql)) return string.Empty;
		var placeholders = Scan(sql);
		if (placeholders.Count == 0) return sql;

		// Without rewriteLiteral the list is empty, so in-literal placeholders are skipped and
		// their literal is copied unchanged by later appends.
		var literals = rewriteLiteral is null ? Array.Empty<SqlStringLiteral>() : StringLiterals(sql);
		var sb = new StringBuilder(sql.Length + placeholders.Count * 8);
		// Index in sql up to which text has already been copied or replaced.
		int written = 0;
		int literalCursor = 0;
		foreach (var placeholder in placeholders)
		{
			// Later placeholders of a literal that was already rewritten lie before written and
			// are skipped.
			if (placeholder.Start < written) continue;
			if (placeholder.InLiteral)
			{
				// Dizge içindeki placeholder'lar, ait oldukları dizge bütün olarak yeniden yazılırken değişir.
				while (literalCursor < literals.Count && literals[literalCursor].Start + literals[literalCursor].Length <= placeholder.Start)
				{
					literalCursor++;
				}

				if (literalCursor < literals.Count && literals[literalCursor].Start <= placeholder.Start)
				{
					var literal = literals[literalCursor];
					sb.Append(sql, written, literal.Start - written);
					// The callback's result replaces the whole literal, quotes included, and
					// receives replace so it can substitute values inside.
					sb.Append(rewriteLiteral!(literal, replace));
					written = literal.Start + literal.Length;
				}

				continue;
			}

			sb.Append(sql, written, placeholder.Start - written);
			// replace is never called for ':ad?'. With OptionalFilterExample, answered returning
			// "false" and replace returning "'TR'" give "WHERE (NOT false OR Ulke IN ('TR'))".
			string? value = placeholder.AsksIfAnswered
				? answered?.Invoke(placeholder.Name) ?? sql.Substring(placeholder.Start, placeholder.Length)
				: replace(placeholder.Name);
			sb.Append(value);
			written = placeholder.Start + placeholder.Length;
		}

		// Copies the text after the last placeholder or rewritten literal.
		sb.Append(sql, written, sql.Length - written);
		return sb.ToString();
	}

	/// <summary>
	/// Adın geçerli bir parametre adı olup olmadığını döndürür: harf ya da alt çizgiyle başlar,
	/// harf, rakam ya da alt çizgiyle sürer.
	/// </summary>
	public static bool IsValidName(string? name)
	{
		// Uses the same rules as placeholder names, so any letter counts, Turkish letters
		// included.
		if (string.IsNullOrEmpty(name) || !IsIdentifierStart(name![0])) return false;
		for (int i = 1; i < name.Length; i++)
		{
			if (!IsIdentifierPart(name[i])) return false;
		}

		return true;
	}

	private static bool TryReadPlaceholder(
		string sql,
		int colon,
		bool inLiteral,
		out SqlPlaceholder placeholder)
	{
		placeholder = default;
		// ":1" and ": x" are not placeholders; the colon must be directly followed by a letter or
		// underscore.
		if (colon + 1 >= sql.Length || !IsIdentifierStart(sql[colon + 1])) return false;

		// ::dönüşüm ya da bir tanımlayıcıya bitişik iki nokta parametre sayılmaz.
		if (colon > 0 && (sql[colon - 1] == ':' || IsIdentifierPart(sql[colon - 1]))) return false;

		int end = colon + 1;
		while (end < sql.Length && IsIdentifierPart(sql[end])) end++;
		string name = sql[(colon + 1)..end];

		// :ad? — dizge dışında, parametrenin yanıtlanıp yanıtlanmadığını soran biçim.
		if (!inLiteral && end < sql.Length && sql[end] == '?')
		{
			// Length includes the '?': ":Ulkeler?" has length 9.
			placeholder = new SqlPlaceholder(name, colon, end + 1 - colon, inLiteral, true);
			return true;
		}

		placeholder = new SqlPlaceholder(name, colon, end - colon, inLiteral);
		return true;
	}

	private static bool IsIdentifierStart(char c) => char.IsLetter(c) || c == '_';

	private static bool IsIdentifierPart(char c) => char.IsLetterOrDigit(c) || c == '_';

	// Tırnaklı ad; çift yazılan tırnak kaçış sayılır.
	private static int SkipQuoted(string sql, int start, char quote)
	{
		// Returns the index after the closing quote, or the text length when unterminated.
		// "\"a\"\"b\"" is one name.
		int i = start + 1;
		while (i < sql.Length)
		{
			if (sql[i] == quote)
			{
				if (i + 1 < sql.Length && sql[i + 1] == quote) { i += 2; continue; }
				return i + 1;
			}

			i++;
		}

		return sql.Length;
	}

	private static int SkipBracketed(string sql, int start)
	{
		// Brackets have no escape; the first ']' closes the name.
		int close = sql.IndexOf(']', start + 1);
		return close < 0 ? sql.Length : close + 1;
	}

	private static int SkipLineComment(string sql, int start)
	{
		// The returned end includes the newline, so the walk resumes on the next line.
		int end = sql.IndexOf('\n', start);
		return end < 0 ? sql.Length : end + 1;
	}

	private static int SkipBlockComment(string sql, int start)
	{
		int end = sql.IndexOf("*/", start + 2, StringComparison.Ordinal);
		return end < 0 ? sql.Length : end + 2;
	}

	private static readonly HashSet<string> WritingVerbs = new(StringComparer.OrdinalIgnoreCase)
	{
		"INSERT", "UPDATE", "DELETE", "MERGE", "CREATE", "ALTER", "DROP", "TRUNCATE",
		"GRANT", "REVOKE", "VACUUM", "REINDEX", "ATTACH", "DETACH", "PRAGMA", "COPY",
		"LOCK", "LISTEN", "NOTIFY", "PREPARE", "DEALLOCATE", "REFRESH"
	};

	private static readonly HashSet<string> Keywords = new(StringComparer.OrdinalIgnoreCase)
	{
		"select", "distinct", "all", "as", "from", "where", "group", "by", "having",
		"order", "asc", "desc", "limit", "offset", "fetch", "first", "next", "rows",
		"only", "union", "intersect", "except", "join", "inner", "left", "right", "full",
		"outer", "cross", "lateral", "natural", "on", "using", "and", "or", "not", "in",
		"exists", "between", "like", "ilike", "similar", "is", "null", "nulls", "case",
		"when", "then", "else", "end", "cast", "collate", "escape", "with", "recursive",
		"over", "partition", "window", "filter", "within", "true", "false", "unknown",
		"default", "interval", "at", "time", "zone", "range", "unbounded", "preceding",
		"following", "current", "row", "groups", "ties", "tablesample"
	};
}
