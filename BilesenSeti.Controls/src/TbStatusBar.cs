using Avalonia.Controls;

namespace BilesenSeti.Controls;

/// <summary>
/// WinForms'taki <c>StatusStrip</c>'in yerine: ekranın altında durum öğelerini gösteren çubuk.
/// </summary>
public sealed class TbStatusBar : ItemsControl
{
}

/// <summary>
/// <see cref="TbStatusBar"/>'ın bir öğesi.
/// </summary>
public sealed class TbStatusBarItem : ContentControl
{
}
