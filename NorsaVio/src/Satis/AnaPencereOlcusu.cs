/*
 * Sizes and places a child window relative to the root of its owner chain: Oturt matches the
 * root's client height and centres the window horizontally on the root's frame; Kapla matches both
 * client dimensions and the root's position. Both switch startup location to manual so the
 * assigned Position is used.
 */
using System;
using Avalonia;
using Avalonia.Controls;

namespace NorsaVio.Satis;

// Yan/alt pencereleri zincirin kokundeki ana pencereye gore boyutlandirir ve konumlandirir.
internal static class AnaPencereOlcusu
{
    // Yukseklik ana pencerenin istemci yuksekligine esitlenir; pencere ana pencerenin
    // dis cercevesi uzerinde yatayda ortalanir, ust kenari ana pencereyle ayni hizadadir.
    public static void Oturt(Window pencere, Window owner)
    {
        ArgumentNullException.ThrowIfNull(pencere);
        ArgumentNullException.ThrowIfNull(owner);

        Window ana = owner;
        // Following Owner links to the top means nested dialogs align with the main window rather
        // than their immediate parent.
        while (ana.Owner is Window ust)
        {
            ana = ust;
        }

        pencere.Height = Math.Max(pencere.MinHeight, ana.ClientSize.Height);
        // FrameSize can be null, so the client width is used instead.
        double cerceveGenisligi = ana.FrameSize?.Width ?? ana.ClientSize.Width;

        pencere.WindowStartupLocation = WindowStartupLocation.Manual;
        // Sizes are device-independent but Position is in pixels, hence the RenderScaling factor.
        // For example, frame 1200, window 400 and scaling 1.5 give an offset of 600 pixels.
        pencere.Position = new PixelPoint(
            ana.Position.X + (int)Math.Round(
                (cerceveGenisligi - pencere.Width) * ana.RenderScaling / 2),
            ana.Position.Y);
    }

    // Pencere ana pencerenin istemci alanini kaplar (minimum boyutlarin altina inmeden);
    // konum ana pencereyle aynidir.
    public static void Kapla(Window pencere, Window owner)
    {
        ArgumentNullException.ThrowIfNull(pencere);
        ArgumentNullException.ThrowIfNull(owner);

        Window ana = owner;
        while (ana.Owner is Window ust)
        {
            ana = ust;
        }

        pencere.Width = Math.Max(pencere.MinWidth, ana.ClientSize.Width);
        pencere.Height = Math.Max(pencere.MinHeight, ana.ClientSize.Height);
        pencere.WindowStartupLocation = WindowStartupLocation.Manual;
        pencere.Position = ana.Position;
    }
}
