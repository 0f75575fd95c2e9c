/*
 * Colours SQL by turning the scanner's highlight spans into the base text box's token classes. Tab
 * inserts two spaces instead of leaving the box.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Media;

namespace BilesenSeti.Controls;

public class TbSqlTextBox : TbExpressionTextBox
{
	public TbSqlTextBox()
	{
		// SQL çok satırlıdır ve satırlar sarılmaz.
		AcceptsReturn = true;
		TextWrapping = TextWrapping.NoWrap;
	}

	/// <summary>
	/// Each scanner span maps one-to-one to a token span with the same start and length. Text
	/// outside spans gets no span.
	/// </summary>
	protected override IReadOnlyList<ExpressionTokenSpan> Classify(string text)
	{
		if (string.IsNullOrEmpty(text)) return [];
		var spans = SqlParameterScanner.Highlight(text);
		var result = new List<ExpressionTokenSpan>(spans.Count);
		foreach (var span in spans)
			result.Add(new ExpressionTokenSpan(span.Start, span.Length, Paint(span.Kind)));
		return result;
	}

	// SQL token sınıfını ifade kutusunun renk sınıfına eşler.
	private static ExpressionTokenClass Paint(SqlSpanKind kind) => kind switch
	{
		SqlSpanKind.Comment => ExpressionTokenClass.Comment,
		SqlSpanKind.String => ExpressionTokenClass.String,
		SqlSpanKind.QuotedName => ExpressionTokenClass.Field,
		SqlSpanKind.Placeholder => ExpressionTokenClass.Parameter,
		SqlSpanKind.Keyword => ExpressionTokenClass.Keyword,
		// Yazma fiilleri dikkat çeksin diye hata rengiyle boyanır.
		SqlSpanKind.Writing => ExpressionTokenClass.Error,
		SqlSpanKind.Function => ExpressionTokenClass.Function,
		SqlSpanKind.Number => ExpressionTokenClass.Number,
		_ => ExpressionTokenClass.Default,
	};

	protected override void OnKeyDown(KeyEventArgs e)
	{
		// Only an unmodified Tab in an editable box is intercepted. Shift+Tab, other keys and
		// read-only boxes go to base handling.
		if (e.Key == Key.Tab && e.KeyModifiers == KeyModifiers.None && !IsReadOnly)
		{
			InsertText(Indent);
			e.Handled = true;
			return;
		}

		base.OnKeyDown(e);
	}

	public const string Indent = "  ";
}
