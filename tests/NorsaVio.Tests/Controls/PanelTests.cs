/*
 * The chat panel, drag and drop, the dock layout, the string table's culture switch and a log
 * filled before it is shown.
 */
using System.Globalization;
using System.Resources;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.LogicalTree;
using Avalonia.Threading;
using Avalonia.VisualTree;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Chat;
using BilesenSeti.Controls.Docking;
using BilesenSeti.Controls.Input;
using BilesenSeti.Controls.Localization;

namespace NorsaVio.Tests.Controls;

/// <summary>
/// Covers several standalone panels, each in its own headless window. The tests check the chat
/// panel's send path and its running and CanSend gates, and pointer-driven drag and drop through
/// the shared TbDragManager. They also check a dock layout's state round trip through JSON, live
/// culture switching of a LocExtension binding, and a log view filled before it is laid out. The
/// drag and localization tests use process-wide instances and put back the registration or culture
/// they change in finally blocks.
/// </summary>
public class PanelTests
{
    [AvaloniaFact]
    public void Chat_panel_shows_a_sent_message_and_hands_it_to_the_host()
    {
        var chat = new TbChatPanel();
        Ui.Show(chat);
        ChatSendEventArgs? sent = null;
        chat.SendRequested += (_, e) => sent = e;

        // Send hands both the attachment and the composer text to SendRequested. It then empties
        // the composer and the attachment list and adds one bubble to the transcript.
        chat.Attach(new ChatAttachment("fis.png", "image/png", new byte[] { 1, 2 }));
        chat.Composer.Text = "Bu fişi açıkla";
        chat.Send();

        Assert.Equal("Bu fişi açıkla", sent?.Text);
        Assert.Single(sent!.Attachments);
        Assert.Empty(chat.Attachments);
        Assert.Equal(string.Empty, chat.Composer.Text);
        var bubble = Assert.IsType<Border>(Assert.Single(chat.Transcript.Children));
        Assert.Contains(bubble.GetLogicalDescendants().OfType<SelectableTextBlock>(), t => t.Text == "Bu fişi açıkla");

        // While a run is going, Send adds nothing to the transcript.
        chat.IsRunning = true;
        chat.Composer.Text = "ikinci";
        chat.Send();
        Assert.Single(chat.Transcript.Children);
    }

    [AvaloniaFact]
    public void Chat_panel_stays_closed_to_sending_after_a_run_when_the_host_turned_sending_off()
    {
        var chat = new TbChatPanel();
        Ui.Show(chat);
        ChatSendEventArgs? sent = null;
        chat.SendRequested += (_, e) => sent = e;

        // CanSend is turned off before a run starts and ends; the end of the run does not turn
        // sending back on, so Send raises nothing.
        chat.CanSend = false;
        chat.IsRunning = true;
        chat.IsRunning = false;
        chat.Composer.Text = "merhaba";
        chat.Send();

        Assert.Null(sent);
        Assert.Empty(chat.Transcript.Children);
    }

    /// <summary>
    /// Accepts only field payloads, offering a copy, and records each dropped payload in order.
    /// </summary>
    private sealed class Target(Control control) : IDragDropTarget
    {
        public List<DragPayload> Dropped { get; } = new();
        public Control TargetControl => control;
        public DragEffect DragOver(DragContext context) => context.Payload.Is(DragPayload.Field) ? DragEffect.Copy : DragEffect.None;
        public void DragLeave() { }
        public void Drop(DragContext context) => Dropped.Add(context.Payload);
    }

    [AvaloniaFact]
    public void Drag_and_drop_delivers_the_payload_to_the_target_under_the_pointer()
    {
        var source = new Border { Width = 100, Height = 40, HorizontalAlignment = Avalonia.Layout.HorizontalAlignment.Left, Background = Avalonia.Media.Brushes.Red };
        var drop = new Border { Width = 100, Height = 40, HorizontalAlignment = Avalonia.Layout.HorizontalAlignment.Left, Background = Avalonia.Media.Brushes.Blue };
        var panel = new StackPanel { Children = { source, drop } };
        // Both borders are 40 high and stacked, so the source covers y 0 to 40 and the drop target
        // y 40 to 80, each 100 wide from the left edge.
        var window = Ui.Show(panel, 300, 200);
        var target = new Target(drop);
        TbDragManager.Instance.RegisterTarget(target);
        var payload = new DragPayload(DragPayload.Field, "Tutar", "Tutar", "field");
        // The drag is armed on press; the assertion below shows it is dragging after a move of 10
        // pixels in each direction.
        source.PointerPressed += (_, e) => TbDragManager.Instance.Arm(source, e, payload);
        try
        {
            window.MouseDown(new Point(20, 20), MouseButton.Left);
            window.MouseMove(new Point(30, 30));
            Assert.True(TbDragManager.Instance.IsDragging);
            // (20, 60) lies inside the drop border, so releasing there hands the same payload
            // object to the target and ends the drag.
            window.MouseMove(new Point(20, 60));
            window.MouseUp(new Point(20, 60), MouseButton.Left);
            Assert.Same(payload, Assert.Single(target.Dropped));
            Assert.False(TbDragManager.Instance.IsDragging);

            window.MouseDown(new Point(20, 20), MouseButton.Left);
            window.MouseMove(new Point(20, 60));
            // Escape during the drag cancels it, so the release over the target adds no second
            // drop.
            window.KeyPressQwerty(PhysicalKey.Escape, RawInputModifiers.None);
            window.MouseUp(new Point(20, 60), MouseButton.Left);
            Assert.Single(target.Dropped);
        }
        finally
        {
            // The drag manager is a shared instance, so the target is removed even when an
            // assertion fails.
            TbDragManager.Instance.UnregisterTarget(target);
        }
    }

    [AvaloniaFact]
    public void Dock_layout_saves_and_restores_its_state()
    {
        var layout = new TbDockLayout { Content = new TextBlock { Text = "orta" } };
        var log = new TbDockPanelItem("gunluk") { Title = "Günlük", Region = DockRegion.Bottom, Content = new TextBlock() };
        var tools = new TbDockPanelItem("araclar") { Title = "Araçlar", Region = DockRegion.Left, Content = new TextBlock() };
        layout.Panels.Add(log);
        layout.Panels.Add(tools);
        Ui.Show(layout);
        int changes = 0;
        layout.LayoutChanged += (_, _) => changes++;

        // In this test, moving a panel and then setting a width raise LayoutChanged once in all.
        tools.Region = DockRegion.Right;
        layout.RightWidth = 333;
        Assert.Equal(1, changes);
        // The state is saved as JSON here, before the changes below, so the restored layout must
        // not show those changes.
        var saved = System.Text.Json.JsonSerializer.Serialize(layout.GetState());

        tools.Region = DockRegion.Hidden;
        log.Region = DockRegion.Left;
        layout.RightWidth = 200;

        // A fresh layout whose panels are new objects with the same ids takes the saved regions
        // and width from the JSON.
        var other = new TbDockLayout();
        other.Panels.Add(new TbDockPanelItem("gunluk"));
        other.Panels.Add(new TbDockPanelItem("araclar"));
        other.ApplyState(System.Text.Json.JsonSerializer.Deserialize<DockLayoutState>(saved)!);
        Assert.Equal(DockRegion.Bottom, other.Panels[0].Region);
        Assert.Equal(DockRegion.Right, other.Panels[1].Region);
        Assert.Equal(333, other.RightWidth);
    }

    /// <summary>A host table with an English text for one key.</summary>
    private sealed class EnglishTable() : ResourceManager(typeof(PanelTests))
    {
        /// <summary>
        /// Answers only the English text for Common.Cancel and returns null for every other key or
        /// culture; the Turkish text below still comes back.
        /// </summary>
        public override string? GetString(string name, CultureInfo? culture) =>
            name == "Common.Cancel" && culture?.TwoLetterISOLanguageName == "en" ? "Cancel" : null;
    }

    [AvaloniaFact]
    public void Localization_switches_bound_text_with_the_culture()
    {
        var service = LocalizationService.Current;
        var before = service.Culture;
        service.AddResources(new EnglishTable());
        try
        {
            service.Culture = CultureInfo.GetCultureInfo("tr-TR");
            var text = new TextBlock();
            // The extension yields a binding, applied to Text by hand; it works here with no
            // service provider.
            text.Bind(TextBlock.TextProperty, (Avalonia.Data.BindingBase)new LocExtension("Common.Cancel").ProvideValue(null!));
            Ui.Show(text);
            Assert.Equal("İptal", text.Text);
            // A key with no text anywhere comes back as the key in square brackets.
            Assert.Equal("[Yok.Boyle.Anahtar]", Loc.Get("Yok.Boyle.Anahtar"));

            service.Culture = CultureInfo.GetCultureInfo("en-US");
            // The bound text follows the culture change once queued UI work has run.
            Dispatcher.UIThread.RunJobs();
            Assert.Equal("Cancel", text.Text);
            Assert.Equal("Cancel", Loc.Get("Common.Cancel"));
        }
        finally
        {
            // The service is shared, so its culture is put back for later tests.
            service.Culture = before;
        }
    }

    [AvaloniaFact]
    public void A_log_filled_before_it_is_shown_opens_on_its_newest_entry()
    {
        var log = new TbLogView();
        // A hundred entries are added while the view has no window, so nothing is laid out yet.
        log.AddRange(Enumerable.Range(1, 100).Select(i => new LogEntry(DateTime.Today, DiagnosticSeverity.Info, $"satır {i}")));
        var window = Ui.Show(log, height: 200);
        Dispatcher.UIThread.RunJobs();

        var liste = log.GetVisualDescendants().OfType<ListBox>().Single();
        // In a 200-high window only a few rows are realised, so finding the hundredth among them
        // shows the list opened scrolled to its end.
        Assert.Contains(liste.GetRealizedContainers(), c => c.DataContext is LogEntry { Message: "satır 100" });
        window.Close();
    }
}
