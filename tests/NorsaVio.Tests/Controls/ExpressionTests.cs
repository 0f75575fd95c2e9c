/*
 * The expression editor's colouring and completion, and the SQL box's parameter scanning.
 */
using Avalonia.Headless.XUnit;
using Avalonia.Threading;
using BilesenSeti.Controls;

namespace NorsaVio.Tests.Controls;

/// <summary>
/// Drives a TbExpressionTextBox and a TbSqlTextBox in headless windows and reads back their Spans,
/// the classified stretches of text each box keeps for colouring. The expression test also asks the
/// box for completions at the caret and applies one, then checks the text and caret it leaves. The
/// SQL test first runs SqlParameterScanner on the raw text, then checks the box's colouring of the
/// same text.
/// </summary>
public class ExpressionTests
{
    [AvaloniaFact]
    public void Expression_box_classifies_its_text_and_completes_fields_and_functions()
    {
        // Only the names listed in Fields and Functions are known; the unknown field and function
        // further down are both classed as errors.
        var box = new TbExpressionTextBox
        {
            Fields = ["Tutar", "Tarih"],
            Functions = new ExpressionFunctionSet([new ExpressionFunction("Topla", "Topla(ifade)")]),
        };
        Ui.Show(box);

        box.Text = "Topla([Tutar]) + 'x";
        var spans = box.Spans;
        // "Topla" takes five characters from 0, so after its opening bracket the field span starts
        // at 6; the unclosed quote at the end makes the last span an error.
        Assert.Contains(spans, s => s is { Start: 0, Length: 5, Class: ExpressionTokenClass.Function });
        Assert.Contains(spans, s => s is { Start: 6, Class: ExpressionTokenClass.Field });
        Assert.Equal(ExpressionTokenClass.Error, spans[^1].Class);
        box.Text = "[Yok] + Bilinmez(1)";
        // Whitespace gives no span here, so the first three spans are the unknown field, the plus
        // and the unknown function.
        Assert.Equal([ExpressionTokenClass.Error, ExpressionTokenClass.Operator, ExpressionTokenClass.Error],
            box.Spans.Take(3).Select(s => s.Class));

        box.Text = "1 + [Ta";
        box.CaretIndex = box.Text.Length;
        var items = box.GetCompletions();
        // "Tutar" comes back for "[Ta" although it does not begin with it, and the list is in name
        // order rather than the order Fields gave.
        Assert.Equal(["Tarih", "Tutar"], items.Select(i => i.Label));
        Assert.True(box.OpenCompletion());
        // Completing replaces the partial "[Ta" with the whole bracketed field name.
        box.Complete(items[1]);
        Assert.Equal("1 + [Tutar]", box.Text);

        box.Text = "top";
        box.CaretIndex = 3;
        // A lower-case "top" still finds Topla; the function goes in with both brackets and the
        // caret lands between them, at 6.
        box.Complete(box.GetCompletions().Single());
        Assert.Equal("Topla()", box.Text);
        Assert.Equal(6, box.CaretIndex);
    }

    [AvaloniaFact]
    public void Sql_box_scans_parameters_outside_literals_and_comments_and_colours_them()
    {
        const string sql = "SELECT * FROM Satis -- :yorum\nWHERE Tarih > :bas AND Saat <> '10:25' AND x::int = :adet";
        // Placeholders inside the quoted '10:25' come back flagged InLiteral; once those are
        // dropped, the comment's :yorum and the x::int cast leave only bas and adet.
        var placeholders = SqlParameterScanner.Scan(sql);
        Assert.Equal(["bas", "adet"], placeholders.Where(p => !p.InLiteral).Select(p => p.Name));

        var box = new TbSqlTextBox { Text = sql };
        Ui.Show(box);
        // Runs queued UI work so the spans match the text before they are read.
        Dispatcher.UIThread.RunJobs();
        int at = sql.IndexOf(":bas", StringComparison.Ordinal);
        Assert.Contains(box.Spans, s => s.Start == at && s.Class == ExpressionTokenClass.Parameter);
        Assert.Contains(box.Spans, s => s.Class == ExpressionTokenClass.Comment);
        Assert.Contains(box.Spans, s => s.Class == ExpressionTokenClass.Keyword);
    }
}
