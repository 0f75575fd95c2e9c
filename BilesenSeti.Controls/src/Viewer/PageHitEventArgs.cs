/*
 * Carries a click on a page: the page index, the click position already converted to page points,
 * and the original pointer event. Only this assembly can create it, because the constructor is
 * internal.
 */
using System;
using Avalonia.Input;
using BilesenSeti.Controls.Primitives;

namespace BilesenSeti.Controls.Viewer;

/// <summary>
/// <see cref="PdfViewer.PageClick"/>/<see cref="PdfViewer.PageDoubleClick"/>:
/// fare konumunun <see cref="PageLayoutEngine.HitTest"/> ile sayfa içi point
/// cinsine çevrildiği hali — tıklanan yer UI pikseli değil, sayfa içeriği
/// koordinatıdır; <see cref="Pointer"/> ise özgün fare olayıdır.
/// </summary>
public sealed class PageHitEventArgs : EventArgs
{
    internal PageHitEventArgs(int pageIndex, ReportPoint pointInPage, PointerPressedEventArgs pointer)
    {
        PageIndex = pageIndex;
        PointInPage = pointInPage;
        Pointer = pointer;
    }

    public int PageIndex { get; }

    /// <summary>Sayfa içeriği koordinatında (top-left orijin, point).</summary>
    public ReportPoint PointInPage { get; }

    public PointerPressedEventArgs Pointer { get; }
}
