/*
 * Defines two wire messages for the process flow: FlowBranch, a keyed, named branch with a target,
 * an active flag and a note, and FlowEdge, a labelled link of some kind between two points, with
 * its own active flag. Both types follow one pattern. Setters refuse null. InternalWriteTo emits
 * only non-default fields in field-number order, and CalculateSize must predict exactly those
 * bytes. InternalMergeFrom reads tags back into the same properties, and fields it does not
 * recognise are kept in _unknownFields and written out again, so all three paths must stay in step
 * with the field-number constants.
 */
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace ZalvoTro.Sozlesme.V1;

[System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class FlowBranch : IMessage<FlowBranch>, System.IEquatable<FlowBranch>, IDeepCloneable<FlowBranch>, IBufferMessage
{
    /// <summary>
    /// Each wire tag below is the field number shifted left three bits plus a wire type, so Key (1,
    /// length-delimited type 2) gives tag 10 and Active (4, varint type 0) gives tag 32; changing a
    /// number here means changing the matching tag in both InternalWriteTo and InternalMergeFrom.
    /// </summary>
    public const int KeyFieldNumber = 1;
    public const int NameFieldNumber = 2;
    public const int TargetFieldNumber = 3;
    public const int ActiveFieldNumber = 4;
    public const int NoteFieldNumber = 5;

    /// <summary>
    /// The shared parser builds every message from a fresh empty instance, so parsing starts from
    /// default values.
    /// </summary>
    private static readonly MessageParser<FlowBranch> _parser = new MessageParser<FlowBranch>(() => new FlowBranch());

    /// <summary>
    /// Holds fields read from the wire that have no case in the switch below; it stays null until
    /// one is seen, and every user checks for null first.
    /// </summary>
    private UnknownFieldSet _unknownFields;
    /// <summary>
    /// Strings start empty rather than null, and the setters keep them non-null, so the Length
    /// checks elsewhere never need a null test.
    /// </summary>
    private string key_ = "";
    private string name_ = "";
    private string target_ = "";
    private bool active_;
    private string note_ = "";

    public static MessageParser<FlowBranch> Parser => _parser;

    /// <summary>
    /// The descriptor is looked up by position in AkisReflection's message list, so this index must
    /// match the message's place in that list.
    /// </summary>
    public static MessageDescriptor Descriptor => AkisReflection.Descriptor.MessageTypes[12];

    MessageDescriptor IMessage.Descriptor => Descriptor;

    public FlowBranch()
    {
    }

    /// <summary>
    /// Strings are immutable, so copying the references is enough; only the unknown-field set is
    /// cloned, so that the copy does not share it with the source.
    /// </summary>
    public FlowBranch(FlowBranch other) : this()
    {
        key_ = other.key_;
        name_ = other.name_;
        target_ = other.target_;
        active_ = other.active_;
        note_ = other.note_;
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    public FlowBranch Clone()
    {
        return new FlowBranch(this);
    }

    public string Key
    {
        get => key_;
        // CheckNotNull throws ArgumentNullException on null, so assigning an empty string is the
        // only way to clear this field.
        set => key_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    public string Name
    {
        get => name_;
        set => name_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    public string Target
    {
        get => target_;
        set => target_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    public bool Active
    {
        get => active_;
        set => active_ = value;
    }

    public string Note
    {
        get => note_;
        set => note_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    public override bool Equals(object other)
    {
        return Equals(other as FlowBranch);
    }

    /// <summary>
    /// Compares every known field and the unknown fields too, so two branches that differ only in a
    /// field this class does not know are unequal.
    /// </summary>
    public bool Equals(FlowBranch other)
    {
        if (other is null)
            return false;
        if (ReferenceEquals(other, this))
            return true;
        return Key == other.Key
            && Name == other.Name
            && Target == other.Target
            && Active == other.Active
            && Note == other.Note
            && Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Starts from 1 and mixes in only fields that differ from their defaults; equal messages have
    /// equal fields, so they always get the same hash.
    /// </summary>
    public override int GetHashCode()
    {
        int hash = 1;
        if (Key.Length != 0) hash ^= Key.GetHashCode();
        if (Name.Length != 0) hash ^= Name.GetHashCode();
        if (Target.Length != 0) hash ^= Target.GetHashCode();
        if (Active) hash ^= Active.GetHashCode();
        if (Note.Length != 0) hash ^= Note.GetHashCode();
        if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    public override string ToString()
    {
        return JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(CodedOutputStream output)
    {
        output.WriteRawMessage(this);
    }

    /// <summary>
    /// Writes nothing for an empty string or a false Active, so a reader gets the same defaults
    /// back; unknown fields go last so they survive a round trip.
    /// </summary>
    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        if (Key.Length != 0)
        {
            output.WriteRawTag(10);
            output.WriteString(Key);
        }
        if (Name.Length != 0)
        {
            output.WriteRawTag(18);
            output.WriteString(Name);
        }
        if (Target.Length != 0)
        {
            output.WriteRawTag(26);
            output.WriteString(Target);
        }
        if (Active)
        {
            output.WriteRawTag(32);
            output.WriteBool(Active);
        }
        if (Note.Length != 0)
        {
            output.WriteRawTag(42);
            output.WriteString(Note);
        }
        _unknownFields?.WriteTo(ref output);
    }

    /// <summary>
    /// Must match InternalWriteTo byte for byte. Each string costs one tag byte plus its length
    /// prefix and UTF-8 bytes, so Key "abc" costs 1 + 1 + 3 = 5. A true Active costs one tag byte
    /// and one value byte, hence 2.
    /// </summary>
    public int CalculateSize()
    {
        int size = 0;
        if (Key.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Key);
        if (Name.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Name);
        if (Target.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Target);
        if (Active) size += 2;
        if (Note.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Note);
        if (_unknownFields != null) size += _unknownFields.CalculateSize();
        return size;
    }

    /// <summary>
    /// Copies only values the other message actually set, so a merge can never reset a field to
    /// empty or false; a null argument leaves this message unchanged.
    /// </summary>
    public void MergeFrom(FlowBranch other)
    {
        if (other == null)
            return;
        if (other.Key.Length != 0) Key = other.Key;
        if (other.Name.Length != 0) Name = other.Name;
        if (other.Target.Length != 0) Target = other.Target;
        if (other.Active) Active = other.Active;
        if (other.Note.Length != 0) Note = other.Note;
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(CodedInputStream input)
    {
        input.ReadRawMessage(this);
    }

    /// <summary>
    /// Reads tags until ReadTag returns 0 at the end of input; if a field appears twice, the later
    /// value overwrites the earlier, so the last one on the wire wins.
    /// </summary>
    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            // Wire type 4 marks the end of a group, so returning here hands control back to the
            // parser reading the enclosing group.
            if ((tag & 7) == 4)
                return;
            switch (tag)
            {
                case 10:
                    Key = input.ReadString();
                    break;
                case 18:
                    Name = input.ReadString();
                    break;
                case 26:
                    Target = input.ReadString();
                    break;
                case 32:
                    Active = input.ReadBool();
                    break;
                case 42:
                    Note = input.ReadString();
                    break;
                // Tags with no case are stored rather than dropped, so WriteTo can emit them again
                // unchanged.
                default:
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
            }
        }
    }
}

/// <summary>
/// Same pattern as FlowBranch, but here Label is field 4 (tag 34) and Active is field 5 (tag 40),
/// so this class's constants and both of its switch paths must agree with each other.
/// </summary>
[System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class FlowEdge : IMessage<FlowEdge>, System.IEquatable<FlowEdge>, IDeepCloneable<FlowEdge>, IBufferMessage
{
    public const int FromFieldNumber = 1;
    public const int ToFieldNumber = 2;
    public const int KindFieldNumber = 3;
    public const int LabelFieldNumber = 4;
    public const int ActiveFieldNumber = 5;

    private static readonly MessageParser<FlowEdge> _parser = new MessageParser<FlowEdge>(() => new FlowEdge());

    private UnknownFieldSet _unknownFields;
    private string from_ = "";
    private string to_ = "";
    private string kind_ = "";
    private string label_ = "";
    private bool active_;

    public static MessageParser<FlowEdge> Parser => _parser;

    /// <summary>
    /// Descriptor is taken by position in the same list, so this index must match this message's
    /// place there.
    /// </summary>
    public static MessageDescriptor Descriptor => AkisReflection.Descriptor.MessageTypes[13];

    MessageDescriptor IMessage.Descriptor => Descriptor;

    public FlowEdge()
    {
    }

    /// <summary>
    /// Copies all five fields and clones the unknown-field set, so later merges into the copy do
    /// not touch the source.
    /// </summary>
    public FlowEdge(FlowEdge other) : this()
    {
        from_ = other.from_;
        to_ = other.to_;
        kind_ = other.kind_;
        label_ = other.label_;
        active_ = other.active_;
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    public FlowEdge Clone()
    {
        return new FlowEdge(this);
    }

    public string From
    {
        get => from_;
        set => from_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    public string To
    {
        get => to_;
        set => to_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    public string Kind
    {
        get => kind_;
        set => kind_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    public string Label
    {
        get => label_;
        set => label_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    public bool Active
    {
        get => active_;
        set => active_ = value;
    }

    public override bool Equals(object other)
    {
        return Equals(other as FlowEdge);
    }

    public bool Equals(FlowEdge other)
    {
        if (other is null)
            return false;
        if (ReferenceEquals(other, this))
            return true;
        // A string field set to empty and one never set are the same value here, since both hold
        // "".
        return From == other.From
            && To == other.To
            && Kind == other.Kind
            && Label == other.Label
            && Active == other.Active
            && Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode()
    {
        int hash = 1;
        if (From.Length != 0) hash ^= From.GetHashCode();
        if (To.Length != 0) hash ^= To.GetHashCode();
        if (Kind.Length != 0) hash ^= Kind.GetHashCode();
        if (Label.Length != 0) hash ^= Label.GetHashCode();
        if (Active) hash ^= Active.GetHashCode();
        if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    public override string ToString()
    {
        return JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(CodedOutputStream output)
    {
        output.WriteRawMessage(this);
    }

    /// <summary>
    /// Fields go out in field order From, To, Kind, Label, Active, and each is skipped when it
    /// holds its default.
    /// </summary>
    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        if (From.Length != 0)
        {
            output.WriteRawTag(10);
            output.WriteString(From);
        }
        if (To.Length != 0)
        {
            output.WriteRawTag(18);
            output.WriteString(To);
        }
        if (Kind.Length != 0)
        {
            output.WriteRawTag(26);
            output.WriteString(Kind);
        }
        if (Label.Length != 0)
        {
            output.WriteRawTag(34);
            output.WriteString(Label);
        }
        if (Active)
        {
            output.WriteRawTag(40);
            output.WriteBool(Active);
        }
        _unknownFields?.WriteTo(ref output);
    }

    public int CalculateSize()
    {
        int size = 0;
        if (From.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(From);
        if (To.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(To);
        if (Kind.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Kind);
        if (Label.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Label);
        // A true Active adds the tag byte 40 and one value byte, the same 2 bytes as in
        // FlowBranch.
        if (Active) size += 2;
        if (_unknownFields != null) size += _unknownFields.CalculateSize();
        return size;
    }

    /// <summary>
    /// An edge cannot be deactivated through a merge: a false Active in the other message is
    /// skipped, just like an empty string.
    /// </summary>
    public void MergeFrom(FlowEdge other)
    {
        if (other == null)
            return;
        if (other.From.Length != 0) From = other.From;
        if (other.To.Length != 0) To = other.To;
        if (other.Kind.Length != 0) Kind = other.Kind;
        if (other.Label.Length != 0) Label = other.Label;
        if (other.Active) Active = other.Active;
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(CodedInputStream input)
    {
        input.ReadRawMessage(this);
    }

    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            // Ends the read at an end-group tag and leaves the rest of the input to the enclosing
            // parser.
            if ((tag & 7) == 4)
                return;
            switch (tag)
            {
                case 10:
                    From = input.ReadString();
                    break;
                case 18:
                    To = input.ReadString();
                    break;
                case 26:
                    Kind = input.ReadString();
                    break;
                case 34:
                    Label = input.ReadString();
                    break;
                case 40:
                    Active = input.ReadBool();
                    break;
                default:
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
            }
        }
    }
}
