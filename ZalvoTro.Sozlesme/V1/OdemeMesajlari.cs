/*
 * Defines three wire messages for payment calls: a capture request and a refund request that share
 * one layout of three string fields (Uid, Amount, Senaryo), and a response holding one optional
 * PaymentSession. Each type writes itself as protobuf bytes through InternalWriteTo, measures
 * itself with CalculateSize, and rebuilds itself from bytes through InternalMergeFrom, which the
 * static Parser runs on a fresh instance. Fields at their default (an empty string or a null
 * session) are never written. Bytes with tags the type does not recognise are kept in
 * _unknownFields, so they survive equality checks, cloning and a read–write round trip. The write,
 * size and read paths must agree on the same tags, so any change to one field has to be made in
 * all three.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace ZalvoTro.Sozlesme.V1;

/// <summary>
/// Capture request: three string fields, each written to the wire only when it is non-empty.
/// </summary>
[DebuggerDisplay("{ToString(),nq}")]
public sealed class PaymentCaptureRequest : IMessage<PaymentCaptureRequest>, IEquatable<PaymentCaptureRequest>, IDeepCloneable<PaymentCaptureRequest>, IBufferMessage
{
    /// <summary>
    /// Every parse starts from a new, empty instance made by this factory and then merges the bytes
    /// into it.
    /// </summary>
    private static readonly MessageParser<PaymentCaptureRequest> _parser = new(() => new PaymentCaptureRequest());
    /// <summary>
    /// Holds wire fields that match none of the known cases; it stays null until such a field
    /// appears, and Equals, GetHashCode and CalculateSize all treat null as empty.
    /// </summary>
    private UnknownFieldSet _unknownFields;

    /// <summary>
    /// Field numbers fix the wire tags as (number &lt;&lt; 3) | 2 for a length-delimited string, so
    /// fields 1, 2 and 3 become the tags 10, 18 and 26 used in the write and read methods.
    /// </summary>
    public const int UidFieldNumber = 1;
    public const int AmountFieldNumber = 2;
    public const int SenaryoFieldNumber = 3;

    /// <summary>
    /// The empty string is the proto3 default and is what a missing field reads as; the setters
    /// keep these fields from ever being null.
    /// </summary>
    private string uid_ = "";
    private string amount_ = "";
    private string senaryo_ = "";

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public static MessageParser<PaymentCaptureRequest> Parser => _parser;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public static MessageDescriptor Descriptor => OdemeReflection.Descriptor.MessageTypes[13];

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    MessageDescriptor IMessage.Descriptor => Descriptor;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public PaymentCaptureRequest()
    {
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public PaymentCaptureRequest(PaymentCaptureRequest other) : this()
    {
        // Strings are immutable, so sharing references still gives an independent copy; only the
        // unknown field set needs its own clone.
        uid_ = other.uid_;
        amount_ = other.amount_;
        senaryo_ = other.senaryo_;
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public PaymentCaptureRequest Clone() => new(this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public string Uid
    {
        get => uid_;
        // Throws ArgumentNullException for null; to clear a field, assign an empty string.
        set => uid_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public string Amount
    {
        get => amount_;
        set => amount_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public string Senaryo
    {
        get => senaryo_;
        set => senaryo_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override bool Equals(object other) => Equals(other as PaymentCaptureRequest);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public bool Equals(PaymentCaptureRequest other)
    {
        if (ReferenceEquals(other, null)) return false;
        if (ReferenceEquals(other, this)) return true;
        // String == compares by ordinal value, so a field set to "" and a field never set compare
        // as equal.
        if (Uid != other.Uid) return false;
        if (Amount != other.Amount) return false;
        if (Senaryo != other.Senaryo) return false;
        // Static object.Equals treats two null sets as equal, and a null set against a non-null
        // one as different.
        return Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        int hash = 1;
        // Empty fields are skipped, as in Equals, so messages that are equal produce equal hashes.
        if (Uid.Length != 0) hash ^= Uid.GetHashCode();
        if (Amount.Length != 0) hash ^= Amount.GetHashCode();
        if (Senaryo.Length != 0) hash ^= Senaryo.GetHashCode();
        if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override string ToString() => JsonFormatter.ToDiagnosticString(this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        // Default values are left out, so a message with every field empty and no unknown fields
        // writes zero bytes.
        if (Uid.Length != 0)
        {
            output.WriteRawTag(10);
            output.WriteString(Uid);
        }
        if (Amount.Length != 0)
        {
            output.WriteRawTag(18);
            output.WriteString(Amount);
        }
        if (Senaryo.Length != 0)
        {
            output.WriteRawTag(26);
            output.WriteString(Senaryo);
        }
        // Unknown fields go last, after the known ones, so anything this type could not interpret
        // is passed on unchanged.
        _unknownFields?.WriteTo(ref output);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        int size = 0;
        // Each present field costs one tag byte plus its length-prefixed UTF-8 text; for example,
        // Amount "12.50" takes 1 + 1 + 5 = 7 bytes. This method must mirror InternalWriteTo
        // exactly.
        if (Uid.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Uid);
        if (Amount.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Amount);
        if (Senaryo.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Senaryo);
        if (_unknownFields != null) size += _unknownFields.CalculateSize();
        return size;
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void MergeFrom(PaymentCaptureRequest other)
    {
        if (other == null) return;
        // Only non-empty values overwrite, so a merge can set a field but never clear it: if this
        // Amount is "10" and other.Amount is "", the result keeps "10".
        if (other.Uid.Length != 0) Uid = other.Uid;
        if (other.Amount.Length != 0) Amount = other.Amount;
        if (other.Senaryo.Length != 0) Senaryo = other.Senaryo;
        // Unknown fields from both messages are combined, not replaced.
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        // ReadTag returns 0 at the end of the input, which ends the loop.
        while ((tag = input.ReadTag()) != 0)
        {
            // Wire type 4 marks the end of a group; returning here lets an enclosing group-encoded
            // read continue.
            if ((tag & 7) == 4) return;
            switch (tag)
            {
                case 10:
                    // If a tag appears more than once, the later value wins, because each read
                    // simply overwrites the field.
                    Uid = input.ReadString();
                    break;
                case 18:
                    Amount = input.ReadString();
                    break;
                case 26:
                    Senaryo = input.ReadString();
                    break;
                default:
                    // Any other tag is stored rather than dropped, including a known field number
                    // that arrives with an unexpected wire type.
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
            }
        }
    }
}

/// <summary>
/// Uses the same three fields, tags and rules as PaymentCaptureRequest; only the descriptor
/// differs, so identical bytes parse into either type.
/// </summary>
[DebuggerDisplay("{ToString(),nq}")]
public sealed class PaymentRefundRequest : IMessage<PaymentRefundRequest>, IEquatable<PaymentRefundRequest>, IDeepCloneable<PaymentRefundRequest>, IBufferMessage
{
    private static readonly MessageParser<PaymentRefundRequest> _parser = new(() => new PaymentRefundRequest());
    private UnknownFieldSet _unknownFields;

    public const int UidFieldNumber = 1;
    public const int AmountFieldNumber = 2;
    public const int SenaryoFieldNumber = 3;

    private string uid_ = "";
    private string amount_ = "";
    private string senaryo_ = "";

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public static MessageParser<PaymentRefundRequest> Parser => _parser;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public static MessageDescriptor Descriptor => OdemeReflection.Descriptor.MessageTypes[14];

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    MessageDescriptor IMessage.Descriptor => Descriptor;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public PaymentRefundRequest()
    {
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public PaymentRefundRequest(PaymentRefundRequest other) : this()
    {
        // Shares the string references, which is safe because strings are immutable, and clones
        // the unknown fields so the copy is independent.
        uid_ = other.uid_;
        amount_ = other.amount_;
        senaryo_ = other.senaryo_;
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public PaymentRefundRequest Clone() => new(this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public string Uid
    {
        get => uid_;
        // A null value throws; an empty string is how the field is left unset on the wire.
        set => uid_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public string Amount
    {
        get => amount_;
        set => amount_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public string Senaryo
    {
        get => senaryo_;
        set => senaryo_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override bool Equals(object other) => Equals(other as PaymentRefundRequest);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public bool Equals(PaymentRefundRequest other)
    {
        if (ReferenceEquals(other, null)) return false;
        if (ReferenceEquals(other, this)) return true;
        if (Uid != other.Uid) return false;
        if (Amount != other.Amount) return false;
        if (Senaryo != other.Senaryo) return false;
        // Two null unknown-field sets compare as equal.
        return Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        int hash = 1;
        if (Uid.Length != 0) hash ^= Uid.GetHashCode();
        if (Amount.Length != 0) hash ^= Amount.GetHashCode();
        if (Senaryo.Length != 0) hash ^= Senaryo.GetHashCode();
        if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override string ToString() => JsonFormatter.ToDiagnosticString(this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        // Written in field-number order; a message with only Uid "u1" produces the bytes 10, 2,
        // then the two characters.
        if (Uid.Length != 0)
        {
            output.WriteRawTag(10);
            output.WriteString(Uid);
        }
        if (Amount.Length != 0)
        {
            output.WriteRawTag(18);
            output.WriteString(Amount);
        }
        if (Senaryo.Length != 0)
        {
            output.WriteRawTag(26);
            output.WriteString(Senaryo);
        }
        _unknownFields?.WriteTo(ref output);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        int size = 0;
        // Must count exactly the bytes that InternalWriteTo emits: a tag byte, a length prefix and
        // the UTF-8 text for each non-empty field.
        if (Uid.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Uid);
        if (Amount.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Amount);
        if (Senaryo.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Senaryo);
        if (_unknownFields != null) size += _unknownFields.CalculateSize();
        return size;
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void MergeFrom(PaymentRefundRequest other)
    {
        if (other == null) return;
        // Empty source fields never overwrite values already set on this message.
        if (other.Uid.Length != 0) Uid = other.Uid;
        if (other.Amount.Length != 0) Amount = other.Amount;
        if (other.Senaryo.Length != 0) Senaryo = other.Senaryo;
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            // Stops at an end-group tag so that an enclosing group-encoded read can continue.
            if ((tag & 7) == 4) return;
            switch (tag)
            {
                case 10:
                    Uid = input.ReadString();
                    break;
                case 18:
                    Amount = input.ReadString();
                    break;
                case 26:
                    Senaryo = input.ReadString();
                    break;
                default:
                    // Unrecognised tags are kept and written back out by InternalWriteTo.
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
            }
        }
    }
}

/// <summary>
/// Wraps one optional PaymentSession; unlike the string fields of the requests, null here means the
/// field is absent.
/// </summary>
[DebuggerDisplay("{ToString(),nq}")]
public sealed class PaymentSessionResponse : IMessage<PaymentSessionResponse>, IEquatable<PaymentSessionResponse>, IDeepCloneable<PaymentSessionResponse>, IBufferMessage
{
    private static readonly MessageParser<PaymentSessionResponse> _parser = new(() => new PaymentSessionResponse());
    private UnknownFieldSet _unknownFields;

    public const int SessionFieldNumber = 1;

    /// <summary>
    /// Stays null until it is set or read from the wire; every path below checks it before touching
    /// Session.
    /// </summary>
    private PaymentSession session_;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public static MessageParser<PaymentSessionResponse> Parser => _parser;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public static MessageDescriptor Descriptor => OdemeReflection.Descriptor.MessageTypes[15];

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    MessageDescriptor IMessage.Descriptor => Descriptor;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public PaymentSessionResponse()
    {
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public PaymentSessionResponse(PaymentSessionResponse other) : this()
    {
        // Deep copy: the session is cloned, so changing the copy's session leaves the original
        // untouched.
        session_ = other.session_ != null ? other.session_.Clone() : null;
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public PaymentSessionResponse Clone() => new(this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public PaymentSession Session
    {
        get => session_;
        // Accepts null without a check, which clears the field so it is no longer written.
        set => session_ = value;
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override bool Equals(object other) => Equals(other as PaymentSessionResponse);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public bool Equals(PaymentSessionResponse other)
    {
        if (ReferenceEquals(other, null)) return false;
        if (ReferenceEquals(other, this)) return true;
        // Compares sessions through PaymentSession's own Equals; two null sessions count as equal.
        if (!Equals(Session, other.Session)) return false;
        return Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        int hash = 1;
        if (session_ != null) hash ^= Session.GetHashCode();
        if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override string ToString() => JsonFormatter.ToDiagnosticString(this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        if (session_ != null)
        {
            // Tag 10 is field 1 with wire type 2; WriteMessage writes the session's length before
            // its bytes.
            output.WriteRawTag(10);
            output.WriteMessage(Session);
        }
        _unknownFields?.WriteTo(ref output);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        int size = 0;
        // ComputeMessageSize includes the length prefix, so the total is the tag byte, the prefix
        // and the session bytes; a session whose own size is 0 still costs 2 bytes.
        if (session_ != null) size += 1 + CodedOutputStream.ComputeMessageSize(Session);
        if (_unknownFields != null) size += _unknownFields.CalculateSize();
        return size;
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void MergeFrom(PaymentSessionResponse other)
    {
        if (other == null) return;
        if (other.session_ != null)
        {
            // Merges into the existing session field by field instead of replacing it, creating a
            // session only when none exists; if other has no session, this one is left untouched.
            if (session_ == null) Session = new PaymentSession();
            Session.MergeFrom(other.Session);
        }
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            if ((tag & 7) == 4) return;
            switch (tag)
            {
                case 10:
                    // Repeated occurrences of field 1 merge into the same session instead of
                    // replacing it, following the protobuf rule for embedded messages.
                    if (session_ == null) Session = new PaymentSession();
                    input.ReadMessage(Session);
                    break;
                default:
                    // Unrecognised tags are kept so that re-serializing the message preserves
                    // them.
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
            }
        }
    }
}
