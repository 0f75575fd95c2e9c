/*
 * Builds a resizable, close-only dialog whose content is a diagnostic list view showing the given
 * findings below a summary line.
 */
using System.Collections.Generic;
using BilesenSeti.Controls.Localization;

namespace BilesenSeti.Controls;

// Code, severity, short message and (when present) the document path.
public sealed record DiagnosticEntry(
    DiagnosticSeverity Severity,
    string Code,
    string Message,
    string? Path = null,
    string? ElementName = null);

// A TbDialogWindow hosting the diagnostic list.
public sealed class TbDiagnosticListDialog : TbDialogWindow
{
    public TbDiagnosticListDialog(string title, string summary, IReadOnlyList<DiagnosticEntry> diagnostics)
    {
        // Only the list is checked for null, since it is what the view is given; title and summary
        // pass through as they are.
        ArgumentNullException.ThrowIfNull(diagnostics);
        Title = title;
        Width = 640;
        Height = 420;
        CanResize = true;
        Description = summary;
        OKText = Loc.Get("Common.Close");
        Buttons = DialogButtons.OK;
        List = new TbDiagnosticListView { Diagnostics = diagnostics };
        Content = List;
    }

    public TbDiagnosticListView List { get; }
}
