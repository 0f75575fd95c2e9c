/*
 * Holds one entry of a page outline: its text, the page index, a rectangle on that page and its
 * child entries, which together form a tree. The text also serves as the node's string form.
 */
using System;
using System.Collections.Generic;
using BilesenSeti.Controls.Primitives;

namespace BilesenSeti.Controls.Viewer;

public sealed class PageOutlineNode
{
    public PageOutlineNode(string text, int pageIndex, ReportRect bounds, IReadOnlyList<PageOutlineNode>? children = null)
    {
        Text = text;
        PageIndex = pageIndex;
        Bounds = bounds;
        // A missing child list becomes an empty array, so code walking the tree never meets a null
        // Children.
        Children = children ?? Array.Empty<PageOutlineNode>();
    }

    public string Text { get; }
    public int PageIndex { get; }
    public ReportRect Bounds { get; }
    public IReadOnlyList<PageOutlineNode> Children { get; }
    public override string ToString() => Text;
}
