/*
 * A search match: the page index and the matched area on that page.
 */
using BilesenSeti.Controls.Primitives;

namespace BilesenSeti.Controls.Viewer;

public sealed record PageSearchHit(int PageIndex, ReportRect Bounds);
