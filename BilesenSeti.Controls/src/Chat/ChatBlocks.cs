/*
 * The pieces TbChatPanel builds its transcript from: an attachment queued on a user message, the
 * arguments of a send, the reasoning block, the group of consecutive tool calls and the question
 * card. Each block is an ordinary control the panel adds to its transcript; the host fills them
 * through the panel's methods and the blocks' own.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Layout;
using Avalonia.Media;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Theme;

namespace BilesenSeti.Controls.Chat;

/// <summary>A file or image sent with a user message.</summary>
public sealed record ChatAttachment(string Caption, string MediaType, ReadOnlyMemory<byte> Data)
{
    public bool IsImage => MediaType.StartsWith("image/", StringComparison.OrdinalIgnoreCase);
}

/// <summary>What the user sent: the text and the attachments that went with it.</summary>
public sealed class ChatSendEventArgs(string text, IReadOnlyList<ChatAttachment> attachments) : EventArgs
{
    public string Text { get; } = text;
    public IReadOnlyList<ChatAttachment> Attachments { get; } = attachments;
}

/// <summary>
/// The model's reasoning as it streams: an expander that starts collapsed, or nothing visible at
/// all when thinking is not shown.
/// </summary>
public sealed class TbChatReasoningBlock : UserControl
{
    private readonly TextBlock _text = new() { TextWrapping = TextWrapping.Wrap, FontSize = 11.5, Opacity = 0.8 };

    public TbChatReasoningBlock(bool show)
    {
        IsVisible = show;
        Content = new Expander
        {
            Header = Loc.Get("Ai.Reasoning"),
            Content = _text,
            HorizontalAlignment = HorizontalAlignment.Stretch,
        };
    }

    /// <summary>Adds a streamed piece of reasoning.</summary>
    public void Append(string text) => _text.Text += text;
}

/// <summary>
/// Consecutive tool calls under one header: each call shows a running line that Finish turns into
/// its summary, with the detail on hover. Settle collapses the group to its header.
/// </summary>
public sealed class TbChatStepGroup : UserControl
{
    private readonly StackPanel _steps = new() { Spacing = 3, Margin = new Thickness(18, 4, 0, 0) };
    private readonly Expander _expander;
    private readonly List<(string Name, TextBlock Line, TbIcon Icon)> _open = new();
    private int _count;

    public TbChatStepGroup()
    {
        _expander = new Expander { IsExpanded = true, Content = _steps, HorizontalAlignment = HorizontalAlignment.Stretch };
        UpdateHeader();
        Content = _expander;
    }

    /// <summary>Opens a call of the tool <paramref name="name"/>.</summary>
    public void Start(string name)
    {
        var icon = new TbIcon { IconKey = "DotsHorizontal", Size = 12, VerticalAlignment = VerticalAlignment.Center };
        var line = new TextBlock { Text = name, FontSize = 11.5, TextWrapping = TextWrapping.Wrap };
        _steps.Children.Add(new StackPanel { Orientation = Orientation.Horizontal, Spacing = 6, Children = { icon, line } });
        _open.Add((name, line, icon));
        _count++;
        UpdateHeader();
    }

    /// <summary>Closes the earliest open call of <paramref name="name"/> with its outcome.</summary>
    public void Finish(string name, string summary, string? detail = null, bool succeeded = true, bool truncated = false)
    {
        int i = _open.FindIndex(o => o.Name == name);
        if (i < 0)
            return;
        var (_, line, icon) = _open[i];
        _open.RemoveAt(i);
        line.Text = truncated ? $"{name}: {summary} …" : $"{name}: {summary}";
        icon.IconKey = succeeded ? "Check" : "Close";
        if (!string.IsNullOrEmpty(detail))
            ToolTip.SetTip(line, detail);
    }

    /// <summary>The run moved on: the group folds to its header.</summary>
    public void Settle()
    {
        _open.Clear();
        _expander.IsExpanded = false;
    }

    private void UpdateHeader() => _expander.Header = Loc.Format("Ai.Steps", _count);
}

/// <summary>
/// A question put to the user: the text, a button per option and a field for an answer of one's
/// own. The first answer given goes to the callback; Settle then shows it and locks the card.
/// </summary>
public sealed class TbChatQuestionBlock : UserControl
{
    private readonly StackPanel _body = new() { Spacing = 6 };
    private readonly WrapPanel _options = new() { ItemSpacing = 6, LineSpacing = 6 };
    private readonly TextBox _own = new() { PlaceholderText = Loc.Get("Ai.Ask.Own") };

    public TbChatQuestionBlock(string question, IReadOnlyList<string>? options, Action<string> answer)
    {
        ArgumentNullException.ThrowIfNull(answer);
        _body.Children.Add(new TbIcon { IconKey = "HelpCircleOutline", Size = 16, HorizontalAlignment = HorizontalAlignment.Left });
        _body.Children.Add(new SelectableTextBlock { Text = question, TextWrapping = TextWrapping.Wrap, FontWeight = FontWeight.SemiBold });
        foreach (var option in options ?? [])
        {
            var button = new Button { Content = option };
            button.Click += (_, _) => answer(option);
            _options.Children.Add(button);
        }
        if (_options.Children.Count > 0)
        {
            _own.KeyDown += (_, e) =>
            {
                if (e.Key == Avalonia.Input.Key.Enter && !string.IsNullOrWhiteSpace(_own.Text))
                {
                    e.Handled = true;
                    answer(_own.Text!);
                }
            };
            _body.Children.Add(_options);
            _body.Children.Add(_own);
        }
        Content = new Border { Classes = { "tb-chat-question" }, Padding = new Thickness(10, 8), Child = _body };
    }

    /// <summary>Shows the answer and takes the card out of use; null marks it unanswered.</summary>
    public void Settle(string? answer)
    {
        _options.IsEnabled = false;
        _own.IsEnabled = false;
        _body.Children.Add(new TextBlock { Text = answer ?? Loc.Get("Ai.Ask.NoAnswer"), Classes = { "secondary" }, TextWrapping = TextWrapping.Wrap });
    }
}
