/*
 * Builds a chat panel in code, with a message bar at the top, a scrolling transcript over an
 * empty-state placeholder, and a footer holding a tool row, attachment chips, the composer and the
 * buttons. The panel runs nothing itself. It raises events for send, stop, attach, scope and
 * reset, and the host fills the transcript back through the Add… and tool methods. Send is the
 * hub: it either answers the question parked in _pending or hands the text and queued attachments
 * to SendRequested. AskAsync parks a completion that Send, the question card or cancellation
 * resolves, and FreshAsync reuses AskAsync to confirm a reset before wiping. _steps keeps
 * consecutive tool calls in one group until another block is added or IsRunning turns false.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Theme;

namespace BilesenSeti.Controls.Chat;

/// <summary>
/// The assistant panel as a control: a transcript of block controls, a scope selector, an attachment
/// strip, a composer and the send / cancel buttons.
/// </summary>
public sealed class TbChatPanel : UserControl
{
    private readonly StackPanel _transcript;
    private readonly ScrollViewer _scroller;
    private readonly TextBox _composer;
    private readonly Button _send, _stop, _attach, _fresh;
    private readonly ComboBox _scope;
    private readonly TextBlock _ledger, _agent;
    private readonly TbMessageBar _message;
    private readonly StackPanel _empty;
    /// <summary>
    /// Queued for the next user message; Send moves them into the bubble and the event args, and
    /// ShowClips mirrors them as chips in _clips.
    /// </summary>
    private readonly List<ChatAttachment> _attachments = [];
    private readonly WrapPanel _clips;

    /// <summary>
    /// Set only while AskAsync waits. While it is set, Send completes it with the composer text
    /// instead of raising SendRequested. Reset drops the reference.
    /// </summary>
    private TaskCompletionSource<string> _pending;
    /// <summary>
    /// The tool-call group that BeginTool extends, but only while it is still the transcript's last
    /// child.
    /// </summary>
    private TbChatStepGroup _steps;
    /// <summary>
    /// Backing field for IsRunning; Send and CanSend read it directly as well as through the button
    /// state.
    /// </summary>
    private bool _isRunning;

    public TbChatPanel()
    {
        _transcript = new StackPanel { Spacing = 10, Margin = new Thickness(10) };
        _scope = new ComboBox { MinWidth = 120, FontSize = 11, VerticalAlignment = VerticalAlignment.Center };
        _ledger = new TextBlock { FontSize = 11, Opacity = 0.75, VerticalAlignment = VerticalAlignment.Center };
        _agent = new TextBlock { FontSize = 11, Opacity = 0.75, VerticalAlignment = VerticalAlignment.Center };
        _message = new TbMessageBar { IsClosable = true, IsOpen = false };
        _clips = new WrapPanel { ItemSpacing = 6, LineSpacing = 6, IsVisible = false };

        // The placeholder and _transcript share one Panel, so they overlap. Add hides the
        // placeholder on the first block, and Reset shows it again.
        _empty = new StackPanel
        {
            Classes = { "tb-chat-empty" },
            Spacing = 8,
            Margin = new Thickness(18, 28, 18, 18),
            VerticalAlignment = VerticalAlignment.Center,
            Children =
            {
                new TbIcon { IconKey = "robot", Size = 28, HorizontalAlignment = HorizontalAlignment.Center, Opacity = 0.4 },
                new TextBlock { Text = Loc.Get("Ai.Panel.EmptyTitle"), FontWeight = FontWeight.SemiBold, HorizontalAlignment = HorizontalAlignment.Center, TextAlignment = TextAlignment.Center },
                new TextBlock { Text = Loc.Get("Ai.Panel.EmptyBody"), FontSize = 11.5, HorizontalAlignment = HorizontalAlignment.Center, TextAlignment = TextAlignment.Center, },
            },
        };

        _scroller = new ScrollViewer
        {
            Content = new Panel
            {
                Children =
                {
                    _empty, _transcript,
                },
            },
            HorizontalScrollBarVisibility = Avalonia.Controls.Primitives.ScrollBarVisibility.Disabled,
            VerticalScrollBarVisibility = Avalonia.Controls.Primitives.ScrollBarVisibility.Auto,
        };

        _composer = new TextBox
        {
            AcceptsReturn = true,
            TextWrapping = TextWrapping.Wrap,
            MinHeight = 62,
            MaxHeight = 160,
            PlaceholderText = Loc.Get("Ai.Panel.Watermark"),
        };
        ToolTip.SetTip(_composer, Loc.Get("Ai.Panel.SendHint"));
        // Tunnel routing sees Enter before the TextBox does, and with AcceptsReturn the TextBox
        // would insert a newline. Marking the event handled stops that. Shift+Enter is left
        // unhandled, so it still breaks the line.
        _composer.AddHandler(InputElement.KeyDownEvent, (_, e) =>
        {
            if (e.Key == Key.Enter && !e.KeyModifiers.HasFlag(KeyModifiers.Shift))
            {
                e.Handled = true;
                Send();
            }
        }, Avalonia.Interactivity.RoutingStrategies.Tunnel);

        _send = new Button { Classes = { "accent" }, Content = Loc.Get("Ai.Panel.Send") };
        _send.Click += (_, _) => Send();
        _stop = new Button { Content = Loc.Get("Common.Cancel"), IsVisible = false };
        _stop.Click += (_, _) => StopRequested?.Invoke(this, EventArgs.Empty);
        _attach = new Button { Classes = { "subtle" }, Padding = new Thickness(7, 4), Content = new TbIcon { IconKey = "file-image", Size = 15 } };
        ToolTip.SetTip(_attach, Loc.Get("Ai.Attach.Hint"));
        _attach.Click += (_, _) => AttachRequested?.Invoke(this, EventArgs.Empty);

        // Column 1 is an empty star column that pushes Cancel and Send to the right edge and
        // leaves the attach button at the left.
        var buttons = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("Auto,*,Auto,Auto"),
            Children =
            {
                _attach, _stop, _send,
            },
        };
        Grid.SetColumn(_attach, 0);
        Grid.SetColumn(_stop, 2);
        Grid.SetColumn(_send, 3);
        _send.Margin = new Thickness(6, 0, 0, 0);

        _fresh = new Button
        {
            Classes = { "subtle" },
            Padding = new Thickness(5, 1),
            Content = new TbIcon { IconKey = "chat-new", Size = 14 },
            IsEnabled = false,
            VerticalAlignment = VerticalAlignment.Center,
        };
        ToolTip.SetTip(_fresh, Loc.Get("Ai.Panel.Fresh"));
        // The returned task is discarded; the click only starts the confirm-and-reset flow.
        _fresh.Click += (_, _) => _ = FreshAsync();

        ToolTip.SetTip(_scope, Loc.Get("Ai.Panel.Scope"));
        // Stays hidden until ScopeItems gets more than one entry.
        _scope.IsVisible = false;
        _scope.SelectionChanged += (_, _) => ScopeChanged?.Invoke(this, EventArgs.Empty);

        // Agent and scope at the left, the ledger and the fresh-conversation button at the right —
        // a tool bar above the composer.
        var meta = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("Auto,Auto,*,Auto,Auto"),
        };
        Grid.SetColumn(_agent, 0);
        Grid.SetColumn(_scope, 1);
        Grid.SetColumn(_ledger, 3);
        Grid.SetColumn(_fresh, 4);
        _scope.Margin = new Thickness(8, 0, 0, 0);
        _fresh.Margin = new Thickness(8, 0, 0, 0);
        meta.Children.Add(_agent);
        meta.Children.Add(_scope);
        meta.Children.Add(_ledger);
        meta.Children.Add(_fresh);
        _ledger.Text = Loc.Get("Ai.Panel.NoUsage");

        var footer = new Border
        {
            Classes = { "tb-chat-status" },
            Padding = new Thickness(10, 8),
            Child = new StackPanel
            {
                Spacing = 6,
                Children =
                {
                    meta, _clips, _composer, buttons,
                },
            },
        };

        // The DockPanel's last child fills what is left, so _scroller takes the space between the
        // message bar on top and the footer below.
        var root = new DockPanel { Children = { _message, footer, _scroller } };
        DockPanel.SetDock(_message, Dock.Top);
        DockPanel.SetDock(footer, Dock.Bottom);
        Content = root;
    }

    /// <summary>A run is asked for: the composer's text and the attachments—host-agnostic.</summary>
    public event EventHandler<ChatSendEventArgs> SendRequested;

    /// <summary>The stop button was pressed while a run was going.</summary>
    public event EventHandler StopRequested;

    /// <summary>The attach button was pressed — file, bundle member or picked image, per the host.</summary>
    /// <remarks>The panel reads nothing itself: it needs an editor and the filesystem, which stay the host's.</remarks>
    public event EventHandler AttachRequested;

    /// <summary>The conversation was reset — from the button, after a confirmed prompt.</summary>
    public event EventHandler ConversationReset;

    /// <summary>The selected scope changed.</summary>
    public event EventHandler ScopeChanged;

    /// <summary>The agent indicator's text.</summary>
    public string AgentText { get => _agent.Text; set => _agent.Text = value; }

    /// <summary>The token ledger's text, as the last call actually sent measured it.</summary>
    public string LedgerText { get => _ledger.Text; set => _ledger.Text = value; }

    /// <summary>The scopes <see cref="SelectedScope"/> can be set to; empty or single is no choice at all.</summary>
    public IReadOnlyList<string> ScopeItems
    {
        get => _scope.ItemsSource as IReadOnlyList<string>;
        set
        {
            _scope.ItemsSource = value;
            // Null, empty or single lists hide the combo box. For example, ["A"] hides it and
            // ["A","B"] shows it.
            _scope.IsVisible = value is { Count: > 1 };
        }
    }

    /// <summary>The chosen scope, when there is a choice to make.</summary>
    public string SelectedScope
    {
        get => _scope.SelectedItem as string;
        set => _scope.SelectedItem = value;
    }

    /// <summary>Whether a run is going: shows the Cancel button and disables Send.</summary>
    public bool IsRunning
    {
        get => _isRunning;
        set
        {
            _isRunning = value;
            _stop.IsVisible = value;
            // Send also checks _isRunning itself, so a disabled button is not its only guard.
            _send.IsEnabled = !value && _composer.IsEnabled;

            // Settling here keeps the steps group's writers from having to know about the ends of a run.
            if (!value) SettleSteps();
        }
    }

    /// <summary>Whether the composer and the send button take input at all.</summary>
    public bool CanSend { get => _composer.IsEnabled; set { _composer.IsEnabled = value; _send.IsEnabled = value && !_isRunning; } }

    /// <summary>The pending attachments, oldest first.</summary>
    public IReadOnlyList<ChatAttachment> Attachments => _attachments;

    /// <summary>The composer's text box, for hosts that manage its text directly.</summary>
    public TextBox Composer => _composer;

    /// <summary>The transcript's stack of blocks.</summary>
    public StackPanel Transcript => _transcript;

    /// <summary>Queues an attachment onto the next user message.</summary>
    /// <exception cref="ArgumentNullException"><paramref name="attachment"/> is <c>null</c>.</exception>
    public void Attach(ChatAttachment attachment)
    {
        // Duplicates are allowed: the same attachment added twice shows two chips and is sent
        // twice.
        ArgumentNullException.ThrowIfNull(attachment);

        _attachments.Add(attachment);
        ShowClips();
    }

    /// <summary>Removes a queued attachment, if it is there.</summary>
    public void Detach(ChatAttachment attachment)
    {
        // List.Remove drops only the first equal entry and does nothing when the attachment is
        // absent, but the strip is rebuilt either way.
        _attachments.Remove(attachment);
        ShowClips();
    }

    /// <summary>Shows a message, of the given severity, in the message bar. Replaces the previous one.</summary>
    public void ShowMessage(MessageSeverity severity, string text)
    {
        // Each call overwrites the severity and text; the user can close the bar with its close
        // button.
        _message.Severity = severity;
        _message.Message = text;
        _message.IsOpen = true;
    }

    /// <summary>
    /// Puts a suggestion pill's text in the composer and gives it the keyboard, with the caret at the end.
    /// Nothing is sent — the user has to press Send, the way typing a prompt does.
    /// </summary>
    public void Prompt(string text)
    {
        _composer.Text = text;
        _composer.Focus();
        // With null text the caret goes to 0, matching the now empty box.
        _composer.CaretIndex = text?.Length ?? 0;
    }

    /// <summary>
    /// Sends what is in the composer, with the attachments queued; a question pending parks the text
    /// as its answer instead. Nothing happens when the text is blank and nothing is attached.
    /// </summary>
    public void Send()
    {
        var text = _composer.Text;

        // Whitespace-only text with no attachments does nothing. The same text with one attachment
        // goes on, and the canned instruction below replaces it.
        if (string.IsNullOrWhiteSpace(text) && _attachments.Count == 0) return;

        // An attachment with nothing to say draws a canned instruction.
        text = string.IsNullOrWhiteSpace(text) ? Loc.Get("Ai.Attach.Alone") : text;

        // A question on the transcript takes precedence — a run cannot take a turn while it waits on one.
        var pending = _pending;

        // This branch runs even while a run is going, because that run is waiting on this answer.
        // Queued attachments stay queued and SendRequested is not raised.
        if (pending is not null)
        {
            if (string.IsNullOrWhiteSpace(_composer.Text)) return;

            _composer.Text = string.Empty;
            AddUserMessage(text);
            pending.TrySetResult(text);

            return;
        }

        // For example, Enter pressed during a run is swallowed here and the typed text stays in
        // the composer.
        if (_isRunning || !_send.IsEnabled) return;

        _composer.Text = string.Empty;

        // The attachments are copied before the list is cleared, so the bubble and the event args
        // keep what was sent while the queue empties for the next message.
        var sent = _attachments.ToArray();
        _attachments.Clear();
        ShowClips();

        AddUserMessage(text, sent);
        // The user bubble goes in before the event, so the user's turn sits above anything the
        // host adds in response.
        SendRequested?.Invoke(this, new ChatSendEventArgs(text, sent));
    }

    /// <summary>Wipes the transcript and the bookkeeping with it; <see cref="ConversationReset"/> is not raised.</summary>
    public void Reset()
    {
        // The steps group is dropped without Settle, since clearing the children removes it
        // anyway.
        _steps = null;
        _pending = null;
        _transcript.Children.Clear();
        _empty.IsVisible = true;
        // Restores the placeholder in case AskAsync had switched it to the answer prompt.
        _composer.PlaceholderText = Loc.Get("Ai.Panel.Watermark");
        _fresh.IsEnabled = false;
        _ledger.Text = Loc.Get("Ai.Panel.NoUsage");
    }

    /// <summary>Confirms the reset with a prompt, then wipes the transcript; nothing while a run is going.</summary>
    public async Task FreshAsync()
    {
        // Matches _fresh being disabled: there is nothing to confirm on an empty transcript, and
        // no reset happens mid-run.
        if (_isRunning || _transcript.Children.Count == 0) return;

        var yes = Loc.Get("Ai.Panel.Fresh.Yes");

        // The confirmation is an ordinary question block on the transcript. Only an ordinal match
        // with the yes label goes on, so the No option, any other typed text, or a null answer
        // leaves the conversation as it is.
        if (!string.Equals(await AskAsync(Loc.Get("Ai.Panel.Fresh.Ask"), [yes, Loc.Get("Ai.Panel.Fresh.No")], CancellationToken.None), yes, StringComparison.Ordinal)) return;

        // Reset itself stays silent, so ConversationReset is raised only on this confirmed path.
        Reset();
        ConversationReset?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Adds a user turn's bubble, with its attachments' chips below the text.</summary>
    public void AddUserMessage(string text, IReadOnlyList<ChatAttachment> attached = null)
    {
        var stack = new StackPanel { Spacing = 6 };
        stack.Children.Add(new SelectableTextBlock { Text = text, TextWrapping = TextWrapping.Wrap, FontSize = 12.5 });

        // A null list is treated as empty, as when the pending-question branch of Send adds a
        // plain answer bubble.
        foreach (var attachment in attached ?? [])
        {
            stack.Children.Add(new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Spacing = 5,
                Opacity = 0.75,
                Children =
                {
                    new TbIcon { IconKey = attachment.IsImage ? "file-image" : "file-lines", Size = 12 },
                    new TextBlock { Text = attachment.Caption, FontSize = 11, VerticalAlignment = VerticalAlignment.Center },
                },
            });
        }

        // Goes through Add, which hides the empty state and enables the fresh-conversation button.
        Add(new Border { Classes = { "tb-chat-user" }, Padding = new Thickness(10, 7), Margin = new Thickness(0, 4, 0, 0), HorizontalAlignment = HorizontalAlignment.Left, Child = stack });
    }

    /// <summary>Adds an assistant turn: a markdown block the panel fills as the response streams.</summary>
    public TbMarkdownView AddAssistantMessage(string markdown = null)
    {
        // Added first, then filled; a null markdown is passed on to the view as it is.
        var view = Add(new TbMarkdownView());
        view.Markdown = markdown;

        return view;
    }

    /// <summary>Adds a reasoning block — a silent one when thinking is not shown.</summary>
    public TbChatReasoningBlock AddReasoning(bool show) => Add(new TbChatReasoningBlock(show));

    /// <summary>Opens a consecutive tool call, under an existing steps group or under a new one.</summary>
    public void BeginTool(string name)
    {
        // A new group starts when none is open, when the transcript is empty, or when another
        // block came after the group. For example, tools A and B share one group; tool A, then
        // assistant text, then tool C settles A's group and opens a new one for C.
        if (_steps is null || _transcript.Children.Count == 0 || !ReferenceEquals(_transcript.Children[^1], _steps))
        {
            _steps?.Settle();
            _steps = Add(new TbChatStepGroup());
        }

        // A null name becomes an empty string before it reaches the group.
        _steps.Start(name ?? string.Empty);
    }

    /// <summary>Finishes the consecutive tool call; without a matching one there is nothing to finish.</summary>
    public void FinishTool(string name, string summary, string detail = null, bool succeeded = true, bool truncated = false) =>
        _steps?.Finish(name, summary, detail, succeeded, truncated);

    /// <summary>Collapses the open consecutive-tool-call group — the run has ended.</summary>
    public void SettleSteps()
    {
        // Settled and then dropped, so the next BeginTool opens a fresh group instead of reopening
        // this one.
        _steps?.Settle();
        _steps = null;
    }

    /// <summary>
    /// Parks a question on the transcript and returns its answer — one of <paramref name="options"/>,
    /// something the user typed, or <c>null</c> when the wait is cancelled.
    /// </summary>
    /// <remarks>
    /// With options, the question has a card with the options plus a free-text field; without, typing
    /// and Send in the composer is the answer, exactly as for the first message. Cancelling the run
    /// ends the wait here, so a question nobody answers does not hold the run forever.
    /// </remarks>
    /// <exception cref="ArgumentNullException"><paramref name="question"/> is <c>null</c>.</exception>
    public async Task<string> AskAsync(string question, IReadOnlyList<string> options, CancellationToken cancellationToken)
    {
        ArgumentNullException.ThrowIfNull(question);

        // RunContinuationsAsynchronously keeps the awaiting code from running inline inside
        // TrySetResult, for example inside Send's call or inside the card's callback.
        var completion = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
        // The card, the composer and cancellation all race to complete the same source.
        // TrySetResult keeps the first answer and ignores the later ones.
        var block = Add(new TbChatQuestionBlock(question, options, answer => completion.TrySetResult(answer)));
        ScrollToEnd();

        // The card takes one answer the first time; the composer takes any later one, and says where it goes.
        _pending = completion;
        _composer.PlaceholderText = Loc.Get("Ai.Ask.Composer");
        _composer.Focus();

        // Cancellation completes with null instead of cancelling the task, so the await never
        // throws OperationCanceledException. With CancellationToken.None the registration never
        // fires. The registration is disposed when the method leaves.
        await using var registration = cancellationToken.Register(() => completion.TrySetResult(null));

        try
        {
            // The continuation resumes on the captured context, which lets it touch controls such
            // as the block and the composer.
            var answer = await completion.Task.ConfigureAwait(true);
            block.Settle(answer);

            return answer;
        }
        finally
        {
            // Runs after any outcome, so the composer stops routing text to a question that is no
            // longer waiting and gets its normal placeholder back.
            _pending = null;
            _composer.PlaceholderText = Loc.Get("Ai.Panel.Watermark");
        }
    }

    /// <summary>Scrolls the transcript to its end — a streaming response keeps following itself this way.</summary>
    public void ScrollToEnd() => _scroller.ScrollToEnd();

    /// <summary>
    /// Every transcript block goes through here. It keeps the empty state hidden and the fresh
    /// button enabled for as long as the transcript has content.
    /// </summary>
    private T Add<T>(T block) where T : Control
    {
        _empty.IsVisible = false;
        _transcript.Children.Add(block);
        _fresh.IsEnabled = true;

        return block;
    }

    /// <summary>
    /// Rebuilds the whole strip from _attachments on every change instead of patching it, so the
    /// chips always match the queue's order.
    /// </summary>
    private void ShowClips()
    {
        _clips.Children.Clear();

        foreach (var attachment in _attachments)
        {
            var remove = new Button { Classes = { "subtle" }, Content = "×", Padding = new Thickness(4, 0), FontSize = 13 };
            // Each remove button closes over its own attachment, so a click detaches that one
            // entry, and Detach then rebuilds the strip.
            var clip = attachment;
            remove.Click += (_, _) => Detach(clip);
            ToolTip.SetTip(remove, Loc.Get("Ai.Attach.Remove"));

            _clips.Children.Add(new Border
            {
                Classes = { "tb-chat-clip" },
                Padding = new Thickness(7, 2, 2, 2),
                Child = new StackPanel
                {
                    Orientation = Orientation.Horizontal,
                    Spacing = 5,
                    Children =
                    {
                        new TbIcon { IconKey = attachment.IsImage ? "file-image" : "file-lines", Size = 12 },
                        new TextBlock { Text = attachment.Caption, FontSize = 11, VerticalAlignment = VerticalAlignment.Center },
                        remove,
                    },
                },
            });
        }

        // The strip is hidden when empty, so it takes no space in the footer's stack.
        _clips.IsVisible = _attachments.Count > 0;
    }
}
