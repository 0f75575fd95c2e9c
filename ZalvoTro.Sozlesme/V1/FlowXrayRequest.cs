/*
 * Carries the request to trace one invoice through the flow, with two optional strings: an invoice
 * uid and a document number. Nothing here requires exactly one of them; both may be set or both
 * left empty, and each is sent only when non-empty. Serialising, sizing and parsing follow the
 * same tag scheme as the flow branch and edge messages.
 */
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace ZalvoTro.Sozlesme.V1;

[System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class FlowXrayRequest : IMessage<FlowXrayRequest>, System.IEquatable<FlowXrayRequest>, IDeepCloneable<FlowXrayRequest>, IBufferMessage
{
    /// <summary>
    /// InvoiceUid uses tag 10 (field 1, length-delimited) and DocNum uses tag 18 (field 2).
    /// </summary>
    public const int InvoiceUidFieldNumber = 1;
    public const int DocNumFieldNumber = 2;

    private static readonly MessageParser<FlowXrayRequest> _parser = new MessageParser<FlowXrayRequest>(() => new FlowXrayRequest());

    private UnknownFieldSet _unknownFields;
    /// <summary>
    /// Both strings default to empty, which the write path treats as absent.
    /// </summary>
    private string invoiceUid_ = "";
    private string docNum_ = "";

    public static MessageParser<FlowXrayRequest> Parser => _parser;

    /// <summary>
    /// The descriptor is looked up by position in AkisReflection's message list, so this index must
    /// match this message's place there.
    /// </summary>
    public static MessageDescriptor Descriptor => AkisReflection.Descriptor.MessageTypes[14];

    MessageDescriptor IMessage.Descriptor => Descriptor;

    public FlowXrayRequest()
    {
    }

    /// <summary>
    /// Copies both strings and clones the unknown fields, so the copy is independent of the source.
    /// </summary>
    public FlowXrayRequest(FlowXrayRequest other) : this()
    {
        invoiceUid_ = other.invoiceUid_;
        docNum_ = other.docNum_;
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    public FlowXrayRequest Clone()
    {
        return new FlowXrayRequest(this);
    }

    public string InvoiceUid
    {
        get => invoiceUid_;
        // A null value throws ArgumentNullException, so callers leave this field unset by
        // assigning "" or not touching it.
        set => invoiceUid_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    public string DocNum
    {
        get => docNum_;
        set => docNum_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    public override bool Equals(object other)
    {
        return Equals(other as FlowXrayRequest);
    }

    public bool Equals(FlowXrayRequest other)
    {
        if (other is null)
            return false;
        if (ReferenceEquals(other, this))
            return true;
        // Two requests are equal only when both keys and any unknown fields match.
        return InvoiceUid == other.InvoiceUid
            && DocNum == other.DocNum
            && Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Empty strings add nothing to the hash, so a fresh request hashes to 1.
    /// </summary>
    public override int GetHashCode()
    {
        int hash = 1;
        if (InvoiceUid.Length != 0) hash ^= InvoiceUid.GetHashCode();
        if (DocNum.Length != 0) hash ^= DocNum.GetHashCode();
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
    /// With InvoiceUid empty and DocNum "A1", the output is only the bytes 18, 2, 'A', '1'.
    /// </summary>
    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        if (InvoiceUid.Length != 0)
        {
            output.WriteRawTag(10);
            output.WriteString(InvoiceUid);
        }
        if (DocNum.Length != 0)
        {
            output.WriteRawTag(18);
            output.WriteString(DocNum);
        }
        _unknownFields?.WriteTo(ref output);
    }

    /// <summary>
    /// For DocNum "A1" alone this gives 1 + 1 + 2 = 4, matching the bytes InternalWriteTo writes.
    /// </summary>
    public int CalculateSize()
    {
        int size = 0;
        if (InvoiceUid.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(InvoiceUid);
        if (DocNum.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(DocNum);
        if (_unknownFields != null) size += _unknownFields.CalculateSize();
        return size;
    }

    /// <summary>
    /// A non-empty key in the other request overwrites this one, but an empty one never clears an
    /// existing value.
    /// </summary>
    public void MergeFrom(FlowXrayRequest other)
    {
        if (other == null)
            return;
        if (other.InvoiceUid.Length != 0) InvoiceUid = other.InvoiceUid;
        if (other.DocNum.Length != 0) DocNum = other.DocNum;
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(CodedInputStream input)
    {
        input.ReadRawMessage(this);
    }

    /// <summary>
    /// Reads until ReadTag returns 0; a repeated key tag overwrites the earlier value.
    /// </summary>
    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            // An end-group tag stops the read so the enclosing parser can continue.
            if ((tag & 7) == 4)
                return;
            switch (tag)
            {
                case 10:
                    InvoiceUid = input.ReadString();
                    break;
                case 18:
                    DocNum = input.ReadString();
                    break;
                // Unknown tags are kept so they can be written back out unchanged.
                default:
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
            }
        }
    }
}
