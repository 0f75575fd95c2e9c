/*
 * The places a dock panel can stand in a TbDockLayout; Hidden keeps it out of view.
 */
namespace BilesenSeti.Controls.Docking;

/// <summary>A region of the dock layout around its centre content.</summary>
public enum DockRegion
{
    Left,
    Right,
    Bottom,
    Hidden,
}
