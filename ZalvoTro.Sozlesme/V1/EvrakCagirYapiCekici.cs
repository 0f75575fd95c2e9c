/*
 * Client-side protobuf messages for asking the server to turn selected open records into draft
 * document lines, and for carrying the resulting lines back. PullDraftRequest holds a source name,
 * an integer transaction type and a list of OpenLinePick entries, each a line uid with a double
 * quantity. PullDraftResponse holds only a list of PullDraftLine messages. Each class writes
 * itself through InternalWriteTo and reads through InternalMergeFrom, and keeps unrecognised
 * fields in an UnknownFieldSet so they are written back out unchanged. Fields left at their
 * defaults (empty string or zero) are never written, so a reader sees the same default.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

namespace ZalvoTro.Sozlesme.V1
{
    // EvrakCagir.proto mesajlarinin istemci tarafi siniflari.
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class PullDraftRequest : IMessage<PullDraftRequest>, IEquatable<PullDraftRequest>, IDeepCloneable<PullDraftRequest>, IBufferMessage
    {
        /// <summary>
        /// Each wire tag is (field number &lt;&lt; 3) | wire type, so field 1 as a string gives tag
        /// 10, field 2 as a varint gives 16, and field 3 as an embedded message gives 26.
        /// </summary>
        public const int SourceFieldNumber = 1;
        public const int TransTypeFieldNumber = 2;
        public const int PicksFieldNumber = 3;

        private static readonly MessageParser<PullDraftRequest> _parser = new MessageParser<PullDraftRequest>(() => new PullDraftRequest());
        /// <summary>
        /// This one codec, bound to tag 26, both writes and reads the picks list, so its tag must
        /// agree with case 26 in InternalMergeFrom.
        /// </summary>
        private static readonly FieldCodec<OpenLinePick> _repeated_picks_codec = FieldCodec.ForMessage(26u, OpenLinePick.Parser);

        /// <summary>
        /// Stays null until a field with an unknown number or wire type is read, and is written
        /// after the known fields so data from newer senders survives a read-and-rewrite.
        /// </summary>
        private UnknownFieldSet _unknownFields;
        private string source_ = "";
        private int transType_;
        /// <summary>
        /// Readonly: callers fill the list that Picks returns and cannot swap it for another list.
        /// </summary>
        private readonly RepeatedField<OpenLinePick> picks_ = new RepeatedField<OpenLinePick>();

        public static MessageParser<PullDraftRequest> Parser => _parser;

        /// <summary>
        /// Looked up by position 3 in the reflection descriptor's message list, so it depends on
        /// the order of messages in that list.
        /// </summary>
        public static MessageDescriptor Descriptor => EvrakCagirReflection.Descriptor.MessageTypes[3];

        MessageDescriptor IMessage.Descriptor => Descriptor;

        public PullDraftRequest()
        {
        }

        /// <summary>
        /// The picks list is cloned rather than shared, so adding to or removing from the copy's
        /// list leaves the source's list unchanged.
        /// </summary>
        public PullDraftRequest(PullDraftRequest other) : this()
        {
            source_ = other.source_;
            transType_ = other.transType_;
            picks_ = other.picks_.Clone();
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        public PullDraftRequest Clone() => new PullDraftRequest(this);

        public string Source
        {
            get => source_;
            // Null is rejected with an exception; an empty string is how the field is cleared.
            set => source_ = ProtoPreconditions.CheckNotNull(value, "value");
        }

        public int TransType
        {
            get => transType_;
            set => transType_ = value;
        }

        public RepeatedField<OpenLinePick> Picks => picks_;

        public override bool Equals(object other) => Equals(other as PullDraftRequest);

        public bool Equals(PullDraftRequest other)
        {
            if (other == null) return false;
            if (ReferenceEquals(other, this)) return true;
            if (Source != other.Source) return false;
            if (TransType != other.TransType) return false;
            // List equality goes element by element in order, so the same picks in a different
            // order make the requests unequal.
            if (!picks_.Equals(other.picks_)) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        public override int GetHashCode()
        {
            int hash = 1;
            // Default values are skipped here, which keeps the hash consistent with Equals because
            // equal messages have the same defaults.
            if (Source.Length != 0) hash ^= Source.GetHashCode();
            if (TransType != 0) hash ^= TransType.GetHashCode();
            hash ^= picks_.GetHashCode();
            if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
            return hash;
        }

        public override string ToString() => JsonFormatter.ToDiagnosticString(this);

        public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            // The empty source is not written at all, so a decoded message reads back "" for it,
            // exactly as if it had been set.
            if (Source.Length != 0)
            {
                output.WriteRawTag(10);
                output.WriteString(Source);
            }
            if (TransType != 0)
            {
                // A negative TransType is still written, as a ten-byte varint.
                output.WriteRawTag(16);
                output.WriteInt32(TransType);
            }
            // Each pick becomes tag 26, then a length, then the pick's bytes; an empty list writes
            // nothing.
            picks_.WriteTo(ref output, _repeated_picks_codec);
            _unknownFields?.WriteTo(ref output);
        }

        public int CalculateSize()
        {
            int size = 0;
            // One tag byte plus the length prefix plus the UTF-8 bytes: Source "ABC" gives 1 + 1 +
            // 3 = 5.
            if (Source.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Source);
            // TransType 5 gives 1 + 1 = 2 bytes, while -1 gives 1 + 10 = 11.
            if (TransType != 0) size += 1 + CodedOutputStream.ComputeInt32Size(TransType);
            size += picks_.CalculateSize(_repeated_picks_codec);
            if (_unknownFields != null) size += _unknownFields.CalculateSize();
            return size;
        }

        public void MergeFrom(PullDraftRequest other)
        {
            if (other == null) return;
            // A scalar is overwritten only when the other value is not the default, so merging a
            // request whose TransType is 0 cannot reset this one to 0.
            if (other.Source.Length != 0) Source = other.Source;
            if (other.TransType != 0) TransType = other.TransType;
            // Picks are appended, not replaced, so merging the same request twice leaves each of
            // its picks in the list twice.
            picks_.Add((IEnumerable<OpenLinePick>)other.picks_);
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            uint tag;
            // ReadTag returns 0 at the end of the input or the current length limit, which ends
            // the loop.
            while ((tag = input.ReadTag()) != 0u)
            {
                // Wire type 4 marks the end of a group, so parsing stops there when this message
                // was read as a group.
                if ((tag & 7u) == 4u) return;
                switch (tag)
                {
                    case 10:
                        // If field 1 appears more than once, the last value wins.
                        Source = input.ReadString();
                        break;
                    case 16:
                        TransType = input.ReadInt32();
                        break;
                    case 26:
                        // Each tag 26 adds one pick, so repeated occurrences keep their order.
                        picks_.AddEntriesFrom(ref input, _repeated_picks_codec);
                        break;
                    default:
                        // A known field number that arrives with another wire type, such as field
                        // 3 as a varint, ends up here too.
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// One selected open record, given by its line uid, with the quantity to take from it.
    /// </summary>
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class OpenLinePick : IMessage<OpenLinePick>, IEquatable<OpenLinePick>, IDeepCloneable<OpenLinePick>, IBufferMessage
    {
        public const int LineUidFieldNumber = 1;
        public const int QuantityFieldNumber = 2;

        private static readonly MessageParser<OpenLinePick> _parser = new MessageParser<OpenLinePick>(() => new OpenLinePick());

        private UnknownFieldSet _unknownFields;
        private string lineUid_ = "";
        private double quantity_;

        public static MessageParser<OpenLinePick> Parser => _parser;

        /// <summary>
        /// Position 4 in the same descriptor list.
        /// </summary>
        public static MessageDescriptor Descriptor => EvrakCagirReflection.Descriptor.MessageTypes[4];

        MessageDescriptor IMessage.Descriptor => Descriptor;

        public OpenLinePick()
        {
        }

        public OpenLinePick(OpenLinePick other) : this()
        {
            lineUid_ = other.lineUid_;
            quantity_ = other.quantity_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        public OpenLinePick Clone() => new OpenLinePick(this);

        public string LineUid
        {
            get => lineUid_;
            set => lineUid_ = ProtoPreconditions.CheckNotNull(value, "value");
        }

        public double Quantity
        {
            get => quantity_;
            set => quantity_ = value;
        }

        public override bool Equals(object other) => Equals(other as OpenLinePick);

        public bool Equals(OpenLinePick other)
        {
            if (other == null) return false;
            if (ReferenceEquals(other, this)) return true;
            if (LineUid != other.LineUid) return false;
            // Bitwise comparison treats a NaN as equal to a NaN with the same bits, and treats 0.0
            // and -0.0 as different.
            if (!ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Quantity, other.Quantity)) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        public override int GetHashCode()
        {
            int hash = 1;
            if (LineUid.Length != 0) hash ^= LineUid.GetHashCode();
            // -0.0 also compares equal to 0d here and adds nothing to the hash, which is allowed
            // because unequal messages may share a hash.
            if (Quantity != 0d) hash ^= ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(Quantity);
            if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
            return hash;
        }

        public override string ToString() => JsonFormatter.ToDiagnosticString(this);

        public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            if (LineUid.Length != 0)
            {
                output.WriteRawTag(10);
                output.WriteString(LineUid);
            }
            // Because -0.0 != 0d is false, a quantity of -0.0 is not written and is decoded as 0.
            if (Quantity != 0d)
            {
                // Tag 17 is field 2 with wire type 1, a fixed 64-bit value.
                output.WriteRawTag(17);
                output.WriteDouble(Quantity);
            }
            _unknownFields?.WriteTo(ref output);
        }

        public int CalculateSize()
        {
            int size = 0;
            if (LineUid.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(LineUid);
            // A double always takes the tag byte plus 8 fixed bytes: Quantity 2.5 adds 9.
            if (Quantity != 0d) size += 1 + 8;
            if (_unknownFields != null) size += _unknownFields.CalculateSize();
            return size;
        }

        public void MergeFrom(OpenLinePick other)
        {
            if (other == null) return;
            if (other.LineUid.Length != 0) LineUid = other.LineUid;
            // NaN is not equal to 0d, so a NaN quantity in other is copied over.
            if (other.Quantity != 0d) Quantity = other.Quantity;
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0u)
            {
                if ((tag & 7u) == 4u) return;
                switch (tag)
                {
                    case 10:
                        LineUid = input.ReadString();
                        break;
                    // Only the fixed 64-bit form is read as Quantity; field 2 in any other wire
                    // type is kept as an unknown field.
                    case 17:
                        Quantity = input.ReadDouble();
                        break;
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Carries only the list of draft lines the server produced for a request.
    /// </summary>
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class PullDraftResponse : IMessage<PullDraftResponse>, IEquatable<PullDraftResponse>, IDeepCloneable<PullDraftResponse>, IBufferMessage
    {
        public const int LinesFieldNumber = 1;

        private static readonly MessageParser<PullDraftResponse> _parser = new MessageParser<PullDraftResponse>(() => new PullDraftResponse());
        /// <summary>
        /// Tag 10 is field 1, length-delimited, one per line.
        /// </summary>
        private static readonly FieldCodec<PullDraftLine> _repeated_lines_codec = FieldCodec.ForMessage(10u, PullDraftLine.Parser);

        private UnknownFieldSet _unknownFields;
        private readonly RepeatedField<PullDraftLine> lines_ = new RepeatedField<PullDraftLine>();

        public static MessageParser<PullDraftResponse> Parser => _parser;

        /// <summary>
        /// Position 5 in the same descriptor list.
        /// </summary>
        public static MessageDescriptor Descriptor => EvrakCagirReflection.Descriptor.MessageTypes[5];

        MessageDescriptor IMessage.Descriptor => Descriptor;

        public PullDraftResponse()
        {
        }

        public PullDraftResponse(PullDraftResponse other) : this()
        {
            // The lines list is cloned, so edits to the copy's list do not reach the original.
            lines_ = other.lines_.Clone();
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        public PullDraftResponse Clone() => new PullDraftResponse(this);

        public RepeatedField<PullDraftLine> Lines => lines_;

        public override bool Equals(object other) => Equals(other as PullDraftResponse);

        public bool Equals(PullDraftResponse other)
        {
            if (other == null) return false;
            if (ReferenceEquals(other, this)) return true;
            if (!lines_.Equals(other.lines_)) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        public override int GetHashCode()
        {
            int hash = 1;
            hash ^= lines_.GetHashCode();
            if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
            return hash;
        }

        public override string ToString() => JsonFormatter.ToDiagnosticString(this);

        public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            // Lines are written in list order, and the reader appends them in that same order.
            lines_.WriteTo(ref output, _repeated_lines_codec);
            _unknownFields?.WriteTo(ref output);
        }

        public int CalculateSize()
        {
            int size = 0;
            size += lines_.CalculateSize(_repeated_lines_codec);
            if (_unknownFields != null) size += _unknownFields.CalculateSize();
            return size;
        }

        public void MergeFrom(PullDraftResponse other)
        {
            if (other == null) return;
            // Appending means a response merged into a non-empty one keeps the earlier lines
            // first.
            lines_.Add((IEnumerable<PullDraftLine>)other.lines_);
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0u)
            {
                if ((tag & 7u) == 4u) return;
                // Tag 10 is the only known tag; every other field is kept as unknown.
                if (tag == 10u)
                {
                    lines_.AddEntriesFrom(ref input, _repeated_lines_codec);
                }
                else
                {
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                }
            }
        }
    }
}
