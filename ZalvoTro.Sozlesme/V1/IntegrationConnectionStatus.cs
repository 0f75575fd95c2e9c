/*
 * Holds one integration link's health snapshot as a protobuf message and moves it to and from the
 * wire format used with the management service. Values are set through properties. CalculateSize
 * sizes them and InternalWriteTo writes them in ascending field order. InternalMergeFrom reads
 * them back by dispatching on each wire tag. Fields equal to their default (empty string, false,
 * zero, null timestamp) are never written, so a receiver cannot tell an unset count from a zero
 * one. Tags the class does not recognise are kept in _unknownFields and written out again, so data
 * from newer peers survives a round trip.
 */
using System.Collections.Generic;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using Timestamp = Google.Protobuf.WellKnownTypes.Timestamp;

namespace ZalvoTro.Sozlesme.V1;

[System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class IntegrationConnectionStatus :
    IMessage<IntegrationConnectionStatus>,
    IMessage,
    System.IEquatable<IntegrationConnectionStatus>,
    IDeepCloneable<IntegrationConnectionStatus>,
    IBufferMessage
{
    /// <summary>
    /// Shared parser whose factory gives each parse a fresh empty instance, which InternalMergeFrom
    /// then fills.
    /// </summary>
    private static readonly MessageParser<IntegrationConnectionStatus> _parser =
        new MessageParser<IntegrationConnectionStatus>(() => new IntegrationConnectionStatus());

    /// <summary>
    /// Codec for the channel list. 90 is field 11 shifted left by three with wire type 2
    /// (length-delimited), the same tag that InternalMergeFrom matches and that is written before
    /// each element.
    /// </summary>
    private static readonly FieldCodec<IntegrationChannelStatus> _repeated_channels_codec =
        FieldCodec.ForMessage(90u, IntegrationChannelStatus.Parser);

    public const int ConnectionUidFieldNumber = 1;
    public const int ConnectionNameFieldNumber = 2;
    public const int ActiveFieldNumber = 3;
    public const int LastRequestDayFieldNumber = 4;
    public const int RequestsTodayFieldNumber = 5;
    public const int ErrorsTodayFieldNumber = 6;
    public const int HeldOrdersFieldNumber = 7;
    public const int OldestHeldAtFieldNumber = 8;
    public const int DeadWebhooks7DFieldNumber = 9;
    public const int Orders7DFieldNumber = 10;
    public const int ChannelsFieldNumber = 11;

    /// <summary>
    /// Stays null until a parse or merge meets a tag this class does not handle. While it is null,
    /// nothing extra is written, sized, hashed or compared.
    /// </summary>
    private UnknownFieldSet _unknownFields;
    private string connectionUid_ = "";
    private string connectionName_ = "";
    private bool active_;
    /// <summary>
    /// The two Timestamp fields have explicit presence: null means absent, and any non-null value
    /// is written, even one holding zero seconds and nanos.
    /// </summary>
    private Timestamp lastRequestDay_;
    private long requestsToday_;
    private long errorsToday_;
    private int heldOrders_;
    private Timestamp oldestHeldAt_;
    private int deadWebhooks7D_;
    private int orders7D_;
    /// <summary>
    /// Readonly and never null, so callers edit the list in place through Channels rather than
    /// replacing it.
    /// </summary>
    private readonly RepeatedField<IntegrationChannelStatus> channels_ = new RepeatedField<IntegrationChannelStatus>();

    public static MessageParser<IntegrationConnectionStatus> Parser => _parser;

    /// <summary>
    /// Resolved by position in the YonetimReflection message list, so this index must stay in step
    /// with that descriptor set.
    /// </summary>
    public static MessageDescriptor Descriptor => YonetimReflection.Descriptor.MessageTypes[157];

    MessageDescriptor IMessage.Descriptor => Descriptor;

    public IntegrationConnectionStatus()
    {
    }

    /// <summary>
    /// Strings and scalars are copied directly because they are immutable. Both timestamps, the
    /// channel list and the unknown fields get their own copies, so changing the clone leaves other
    /// untouched.
    /// </summary>
    public IntegrationConnectionStatus(IntegrationConnectionStatus other) : this()
    {
        connectionUid_ = other.connectionUid_;
        connectionName_ = other.connectionName_;
        active_ = other.active_;
        lastRequestDay_ = other.lastRequestDay_ != null ? other.lastRequestDay_.Clone() : null;
        requestsToday_ = other.requestsToday_;
        errorsToday_ = other.errorsToday_;
        heldOrders_ = other.heldOrders_;
        oldestHeldAt_ = other.oldestHeldAt_ != null ? other.oldestHeldAt_.Clone() : null;
        deadWebhooks7D_ = other.deadWebhooks7D_;
        orders7D_ = other.orders7D_;
        channels_ = other.channels_.Clone();
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    public IntegrationConnectionStatus Clone() => new IntegrationConnectionStatus(this);

    public string ConnectionUid
    {
        get => connectionUid_;
        // Null is rejected with an ArgumentNullException. An empty string means unset, and it is
        // also what keeps the field off the wire.
        set => connectionUid_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    public string ConnectionName
    {
        get => connectionName_;
        set => connectionName_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    public bool Active
    {
        get => active_;
        set => active_ = value;
    }

    public Timestamp LastRequestDay
    {
        get => lastRequestDay_;
        // Unlike the string setters, this one accepts null, which marks the timestamp as absent.
        set => lastRequestDay_ = value;
    }

    public long RequestsToday
    {
        get => requestsToday_;
        set => requestsToday_ = value;
    }

    public long ErrorsToday
    {
        get => errorsToday_;
        set => errorsToday_ = value;
    }

    public int HeldOrders
    {
        get => heldOrders_;
        set => heldOrders_ = value;
    }

    public Timestamp OldestHeldAt
    {
        get => oldestHeldAt_;
        set => oldestHeldAt_ = value;
    }

    public int DeadWebhooks7D
    {
        get => deadWebhooks7D_;
        set => deadWebhooks7D_ = value;
    }

    public int Orders7D
    {
        get => orders7D_;
        set => orders7D_ = value;
    }

    public RepeatedField<IntegrationChannelStatus> Channels => channels_;

    public override bool Equals(object other) => Equals(other as IntegrationConnectionStatus);

    /// <summary>
    /// Compares every known field plus the unknown fields, so two messages with the same visible
    /// values but different unrecognised data are unequal. object.Equals treats two null timestamps
    /// as equal, and channels are compared element by element.
    /// </summary>
    public bool Equals(IntegrationConnectionStatus other)
    {
        if (other is null) return false;
        if (ReferenceEquals(other, this)) return true;
        if (ConnectionUid != other.ConnectionUid) return false;
        if (ConnectionName != other.ConnectionName) return false;
        if (Active != other.Active) return false;
        if (!object.Equals(LastRequestDay, other.LastRequestDay)) return false;
        if (RequestsToday != other.RequestsToday) return false;
        if (ErrorsToday != other.ErrorsToday) return false;
        if (HeldOrders != other.HeldOrders) return false;
        if (!object.Equals(OldestHeldAt, other.OldestHeldAt)) return false;
        if (DeadWebhooks7D != other.DeadWebhooks7D) return false;
        if (Orders7D != other.Orders7D) return false;
        if (!channels_.Equals(other.channels_)) return false;
        return object.Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode()
    {
        // Starts at 1 and XORs in only non-default fields, matching the skips in InternalWriteTo.
        // An entirely empty message still mixes in the hash of its empty channel list.
        int hash = 1;
        if (ConnectionUid.Length != 0) hash ^= ConnectionUid.GetHashCode();
        if (ConnectionName.Length != 0) hash ^= ConnectionName.GetHashCode();
        if (Active) hash ^= Active.GetHashCode();
        if (lastRequestDay_ != null) hash ^= LastRequestDay.GetHashCode();
        if (RequestsToday != 0L) hash ^= RequestsToday.GetHashCode();
        if (ErrorsToday != 0L) hash ^= ErrorsToday.GetHashCode();
        if (HeldOrders != 0) hash ^= HeldOrders.GetHashCode();
        if (oldestHeldAt_ != null) hash ^= OldestHeldAt.GetHashCode();
        if (DeadWebhooks7D != 0) hash ^= DeadWebhooks7D.GetHashCode();
        if (Orders7D != 0) hash ^= Orders7D.GetHashCode();
        hash ^= channels_.GetHashCode();
        if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    /// <summary>
    /// Renders the message as JSON for diagnostics; the DebuggerDisplay attribute on the class
    /// shows this same text.
    /// </summary>
    public override string ToString() => JsonFormatter.ToDiagnosticString(this);

    public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        // Each raw tag is the field number times eight plus the wire type. For example, 10 is
        // field 1 length-delimited, 24 is field 3 varint and 34 is field 4 as an embedded message.
        if (ConnectionUid.Length != 0)
        {
            output.WriteRawTag(10);
            output.WriteString(ConnectionUid);
        }
        if (ConnectionName.Length != 0)
        {
            output.WriteRawTag(18);
            output.WriteString(ConnectionName);
        }
        if (Active)
        {
            output.WriteRawTag(24);
            output.WriteBool(Active);
        }
        if (lastRequestDay_ != null)
        {
            output.WriteRawTag(34);
            output.WriteMessage(LastRequestDay);
        }
        if (RequestsToday != 0L)
        {
            output.WriteRawTag(40);
            output.WriteInt64(RequestsToday);
        }
        if (ErrorsToday != 0L)
        {
            output.WriteRawTag(48);
            output.WriteInt64(ErrorsToday);
        }
        if (HeldOrders != 0)
        {
            output.WriteRawTag(56);
            output.WriteInt32(HeldOrders);
        }
        if (oldestHeldAt_ != null)
        {
            output.WriteRawTag(66);
            output.WriteMessage(OldestHeldAt);
        }
        if (DeadWebhooks7D != 0)
        {
            output.WriteRawTag(72);
            output.WriteInt32(DeadWebhooks7D);
        }
        if (Orders7D != 0)
        {
            output.WriteRawTag(80);
            output.WriteInt32(Orders7D);
        }
        // Each channel is written as its own tag-90 record, and any unknown fields are appended
        // after all known ones.
        channels_.WriteTo(ref output, _repeated_channels_codec);
        _unknownFields?.WriteTo(ref output);
    }

    public int CalculateSize()
    {
        int size = 0;
        // Every known tag is below 128, so its varint takes one byte, hence the leading 1. These
        // checks must mirror InternalWriteTo, or the declared length would disagree with the bytes
        // actually written.
        if (ConnectionUid.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(ConnectionUid);
        if (ConnectionName.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(ConnectionName);
        // One tag byte plus one byte for the bool, counted only when the value is true.
        if (Active) size += 2;
        if (lastRequestDay_ != null) size += 1 + CodedOutputStream.ComputeMessageSize(LastRequestDay);
        if (RequestsToday != 0L) size += 1 + CodedOutputStream.ComputeInt64Size(RequestsToday);
        if (ErrorsToday != 0L) size += 1 + CodedOutputStream.ComputeInt64Size(ErrorsToday);
        if (HeldOrders != 0) size += 1 + CodedOutputStream.ComputeInt32Size(HeldOrders);
        if (oldestHeldAt_ != null) size += 1 + CodedOutputStream.ComputeMessageSize(OldestHeldAt);
        if (DeadWebhooks7D != 0) size += 1 + CodedOutputStream.ComputeInt32Size(DeadWebhooks7D);
        if (Orders7D != 0) size += 1 + CodedOutputStream.ComputeInt32Size(Orders7D);
        size += channels_.CalculateSize(_repeated_channels_codec);
        if (_unknownFields != null) size += _unknownFields.CalculateSize();
        return size;
    }

    /// <summary>
    /// A null other is ignored. Scalars and strings are copied only when other holds a non-default
    /// value, so a merge cannot reset a field. For example, with HeldOrders 3 here and 0 in other,
    /// the result keeps 3.
    /// </summary>
    public void MergeFrom(IntegrationConnectionStatus other)
    {
        if (other is null) return;
        if (other.ConnectionUid.Length != 0) ConnectionUid = other.ConnectionUid;
        if (other.ConnectionName.Length != 0) ConnectionName = other.ConnectionName;
        if (other.Active) Active = other.Active;
        // Timestamps merge into the existing instance, which is created first if absent, so
        // seconds and nanos from other overwrite only where other's values are non-zero.
        if (other.lastRequestDay_ != null)
        {
            if (lastRequestDay_ == null) LastRequestDay = new Timestamp();
            LastRequestDay.MergeFrom(other.LastRequestDay);
        }
        if (other.RequestsToday != 0L) RequestsToday = other.RequestsToday;
        if (other.ErrorsToday != 0L) ErrorsToday = other.ErrorsToday;
        if (other.HeldOrders != 0) HeldOrders = other.HeldOrders;
        if (other.oldestHeldAt_ != null)
        {
            if (oldestHeldAt_ == null) OldestHeldAt = new Timestamp();
            OldestHeldAt.MergeFrom(other.OldestHeldAt);
        }
        if (other.DeadWebhooks7D != 0) DeadWebhooks7D = other.DeadWebhooks7D;
        if (other.Orders7D != 0) Orders7D = other.Orders7D;
        // Channels are appended, not replaced: merging two messages with two channels each yields
        // four.
        channels_.Add((IEnumerable<IntegrationChannelStatus>)other.channels_);
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        // ReadTag returns 0 at the end of the input, which ends the loop.
        while ((tag = input.ReadTag()) != 0)
        {
            // Wire type 4 marks the end of a group. Returning here lets an enclosing parser
            // consume that tag when this message is read as a group.
            if ((tag & 7) == 4) return;

            // When a scalar tag appears more than once, the last value read wins, while a repeated
            // timestamp tag merges into the same instance.
            switch (tag)
            {
                case 10:
                    ConnectionUid = input.ReadString();
                    break;
                case 18:
                    ConnectionName = input.ReadString();
                    break;
                case 24:
                    Active = input.ReadBool();
                    break;
                case 34:
                    if (lastRequestDay_ == null) LastRequestDay = new Timestamp();
                    input.ReadMessage(LastRequestDay);
                    break;
                case 40:
                    RequestsToday = input.ReadInt64();
                    break;
                case 48:
                    ErrorsToday = input.ReadInt64();
                    break;
                case 56:
                    HeldOrders = input.ReadInt32();
                    break;
                case 66:
                    if (oldestHeldAt_ == null) OldestHeldAt = new Timestamp();
                    input.ReadMessage(OldestHeldAt);
                    break;
                case 72:
                    DeadWebhooks7D = input.ReadInt32();
                    break;
                case 80:
                    Orders7D = input.ReadInt32();
                    break;
                case 90:
                    // Each tag-90 record adds one channel, so three such records append three
                    // entries after any already present.
                    channels_.AddEntriesFrom(ref input, _repeated_channels_codec);
                    break;
                default:
                    // Unrecognised tags, including known field numbers sent with an unexpected
                    // wire type, are stored with their raw data and written out again later.
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
            }
        }
    }
}
