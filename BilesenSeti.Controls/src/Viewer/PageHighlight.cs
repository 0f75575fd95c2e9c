using BilesenSeti.Controls.Primitives;

namespace BilesenSeti.Controls.Viewer;

/// <summary>
/// Bir sayfa üzerinde vurgulanacak dikdörtgen (arama sonucu ya da
/// gezinti işareti).
/// </summary>
public sealed record PageHighlight(int PageIndex, ReportRect Bounds, bool IsCurrent);
