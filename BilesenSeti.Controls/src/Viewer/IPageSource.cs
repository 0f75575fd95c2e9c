/*
 * Defines what a paged report source supplies to a viewer: a page count, each page's size and
 * drawing into a DrawingContext. It also has outline, search and tooltip members whose default
 * bodies return empty lists or null, so a simple source needs to implement only the first three.
 */
using System.Collections.Generic;

using Avalonia.Media;

using BilesenSeti.Controls.Primitives;

namespace BilesenSeti.Controls.Viewer;

/// <summary>
/// Sayfalı kaynak sözleşmesi (render + başlıklar + arama + araç ipucu).
/// Sayfa dizini [0, PageCount) aralığındadır; isteğe bağlı üyeler varsayılan
/// gövdelidir.
/// </summary>
public interface IPageSource
{
	public int PageCount
	{
		get;
	}

	public ReportSize GetPageSize(int pageIndex);
	public void RenderPage(DrawingContext context, int pageIndex);

	/// <summary>Belge başlıkları (ana hat); varsayılan boş.</summary>
	public IReadOnlyList<PageOutlineNode> Outline => [];

	/// <summary>
	/// Metni tüm sayfalarda sırayla arar. Varsayılan boş.
	/// </summary>
	public IReadOnlyList<PageSearchHit> Search(string query, bool matchCase, bool wholeWord) => [];

	/// <summary>Sayfa içindeki noktaya ait araç ipucu; varsayılan null (araç ipucu
	/// yok).</summary>
	public string? GetToolTip(int pageIndex, ReportPoint pointInPage) => null;
}
