/*
 * How the page viewer lays pages out and how it chooses its zoom.
 */
namespace BilesenSeti.Controls.Viewer;

/// <summary>Page arrangement: one scrolling column, one page at a time, or facing pairs.</summary>
public enum ViewMode
{
    Continuous,
    SinglePage,
    TwoPages,
}

/// <summary>Zoom follows the user's value, the page width, or the whole page.</summary>
public enum ZoomMode
{
    Custom,
    FitWidth,
    WholePage,
}
