/*
 * Two protocol buffers message classes carry a price-list row change between client and service,
 * and both follow one pattern. Each keeps its fields in private members and exposes them through
 * properties that reject null. Outgoing data takes CalculateSize and then WriteTo, which passes
 * control to InternalWriteTo; incoming data goes through Parser or MergeFrom(CodedInputStream)
 * into InternalMergeFrom, which sets properties by tag. Fields at their default value (an empty
 * string or zero) are never written, hashed or merged, so a zero or empty value looks the same as
 * an absent one. Tags that match no field are kept and written back out, so they survive a
 * parse-and-write round trip.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace ZalvoTro.Sozlesme.V1
{
    [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class PriceListRowSaveRequest : pb::IMessage<PriceListRowSaveRequest>, pb::IBufferMessage
    {
        /// <summary>
        /// One parser is shared by all callers; its factory lambda gives every parse a fresh, empty
        /// instance, so parsed messages never share state.
        /// </summary>
        private static readonly pb::MessageParser<PriceListRowSaveRequest> _parser = new pb::MessageParser<PriceListRowSaveRequest>(() => new PriceListRowSaveRequest());
        /// <summary>
        /// Holds wire tags that match no known field. It stays null until the first such tag
        /// arrives, which is why every use below either checks for null or passes it to a helper
        /// that accepts null.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<PriceListRowSaveRequest> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor
        {
            // Takes entry 10 of the file's message descriptor list. This index must match the
            // message's position in that list, and entry 11 is used by the delete request below.
            get { return SatisReflection.Descriptor.MessageTypes[10]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public PriceListRowSaveRequest()
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public PriceListRowSaveRequest(PriceListRowSaveRequest other) : this()
        {
            // Strings are immutable, so copying references is enough. Only the unknown-field set
            // is cloned, so the copy and its source can each be changed without affecting the
            // other.
            listUid_ = other.listUid_;
            productId_ = other.productId_;
            kind_ = other.kind_;
            value_ = other.value_;
            formula_ = other.formula_;
            minQuantity_ = other.minQuantity_;
            validFrom_ = other.validFrom_;
            validTo_ = other.validTo_;
            compareAtPrice_ = other.compareAtPrice_;
            entryCurCode_ = other.entryCurCode_;
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public PriceListRowSaveRequest Clone()
        {
            return new PriceListRowSaveRequest(this);
        }

        /// <summary>
        /// Field number 1. Combined with wire type 2 (length-delimited) it gives tag 10, which is
        /// used by both the writer and the parser.
        /// </summary>
        public const int ListUidFieldNumber = 1;
        private string listUid_ = "";
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string ListUid
        {
            get { return listUid_; }
            // CheckNotNull throws on null, so no string field is ever null and later code can test
            // Length without a null check. To clear a field, assign the empty string.
            set { listUid_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        /// <summary>
        /// Field number 2, sent as a varint, so its tag is (2 &lt;&lt; 3) | 0 = 16.
        /// </summary>
        public const int ProductIdFieldNumber = 2;
        private long productId_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long ProductId
        {
            get { return productId_; }
            set { productId_ = value; }
        }

        public const int KindFieldNumber = 3;
        private string kind_ = "";
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string Kind
        {
            get { return kind_; }
            set { kind_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        public const int ValueFieldNumber = 4;
        /// <summary>
        /// Value, formula, quantity and dates are all carried as plain text. This class does no
        /// parsing or format checking, so the receiver decides how text such as "10" or an empty
        /// string is read.
        /// </summary>
        private string value_ = "";
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string Value
        {
            get { return value_; }
            set { value_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        public const int FormulaFieldNumber = 5;
        private string formula_ = "";
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string Formula
        {
            get { return formula_; }
            set { formula_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        public const int MinQuantityFieldNumber = 6;
        private string minQuantity_ = "";
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string MinQuantity
        {
            get { return minQuantity_; }
            set { minQuantity_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        public const int ValidFromFieldNumber = 7;
        private string validFrom_ = "";
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string ValidFrom
        {
            get { return validFrom_; }
            set { validFrom_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        public const int ValidToFieldNumber = 8;
        private string validTo_ = "";
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string ValidTo
        {
            get { return validTo_; }
            set { validTo_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        /// <summary>
        /// Field 11 is declared here ahead of field 10, but writing and sizing go by field number,
        /// so EntryCurCode is written before CompareAtPrice.
        /// </summary>
        public const int CompareAtPriceFieldNumber = 11;
        private string compareAtPrice_ = "";
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string CompareAtPrice
        {
            get { return compareAtPrice_; }
            set { compareAtPrice_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        public const int EntryCurCodeFieldNumber = 10;
        /// <summary>
        /// A plain int with a default of 0. Because zero is never written, a code of 0 cannot be
        /// told apart from an unset one.
        /// </summary>
        private int entryCurCode_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int EntryCurCode
        {
            get { return entryCurCode_; }
            set { entryCurCode_ = value; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as PriceListRowSaveRequest);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(PriceListRowSaveRequest other)
        {
            // The reference checks come first: null is never equal, and the same instance is equal
            // without comparing any fields.
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(other, this)) return true;
            // Strings are compared by content and ordinally, so "A" and "a" count as different.
            if (ListUid != other.ListUid) return false;
            if (ProductId != other.ProductId) return false;
            if (Kind != other.Kind) return false;
            if (Value != other.Value) return false;
            if (Formula != other.Formula) return false;
            if (MinQuantity != other.MinQuantity) return false;
            if (ValidFrom != other.ValidFrom) return false;
            if (ValidTo != other.ValidTo) return false;
            if (CompareAtPrice != other.CompareAtPrice) return false;
            if (EntryCurCode != other.EntryCurCode) return false;
            // The unknown-field sets must match as well, so two messages with the same known
            // fields but different extra tags are unequal.
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            // Each non-default field is XORed into a start value of 1. Skipping defaults keeps the
            // hash consistent with Equals, because a field left at its default adds nothing to
            // either.
            int hash = 1;
            if (ListUid.Length != 0) hash ^= ListUid.GetHashCode();
            if (ProductId != 0L) hash ^= ProductId.GetHashCode();
            if (Kind.Length != 0) hash ^= Kind.GetHashCode();
            if (Value.Length != 0) hash ^= Value.GetHashCode();
            if (Formula.Length != 0) hash ^= Formula.GetHashCode();
            if (MinQuantity.Length != 0) hash ^= MinQuantity.GetHashCode();
            if (ValidFrom.Length != 0) hash ^= ValidFrom.GetHashCode();
            if (ValidTo.Length != 0) hash ^= ValidTo.GetHashCode();
            if (CompareAtPrice.Length != 0) hash ^= CompareAtPrice.GetHashCode();
            if (EntryCurCode != 0) hash ^= EntryCurCode.GetHashCode();
            if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString()
        {
            // Renders the message as JSON for diagnostics; the DebuggerDisplay attribute on the
            // class shows this same text.
            return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output)
        {
            // WriteRawMessage calls back into InternalWriteTo below through the IBufferMessage
            // interface.
            output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
        {
            // Each present field is written as a one-byte tag, (field number << 3) | wire type,
            // followed by its payload. For ListUid, 10 = (1 << 3) | 2, so the string is written as
            // a varint length prefix and then its UTF-8 bytes.
            if (ListUid.Length != 0)
            {
                output.WriteRawTag(10);
                output.WriteString(ListUid);
            }
            if (ProductId != 0L)
            {
                // Tag 16 is a varint. A negative ProductId is sign-extended and takes ten bytes.
                output.WriteRawTag(16);
                output.WriteInt64(ProductId);
            }
            if (Kind.Length != 0)
            {
                output.WriteRawTag(26);
                output.WriteString(Kind);
            }
            if (Value.Length != 0)
            {
                output.WriteRawTag(34);
                output.WriteString(Value);
            }
            if (Formula.Length != 0)
            {
                output.WriteRawTag(42);
                output.WriteString(Formula);
            }
            if (MinQuantity.Length != 0)
            {
                output.WriteRawTag(50);
                output.WriteString(MinQuantity);
            }
            if (ValidFrom.Length != 0)
            {
                output.WriteRawTag(58);
                output.WriteString(ValidFrom);
            }
            if (ValidTo.Length != 0)
            {
                output.WriteRawTag(66);
                output.WriteString(ValidTo);
            }
            // Tag 80 = (10 << 3) | 0. It is written before tag 90 so that fields stay in ascending
            // field-number order.
            if (EntryCurCode != 0)
            {
                output.WriteRawTag(80);
                output.WriteInt32(EntryCurCode);
            }
            if (CompareAtPrice.Length != 0)
            {
                output.WriteRawTag(90);
                output.WriteString(CompareAtPrice);
            }
            if (_unknownFields != null)
            {
                // Unknown fields are written last, after every known field, in the order they were
                // read.
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            // The result must equal exactly what InternalWriteTo writes, since buffers are sized
            // from it. Every tag here fits in one byte because the largest is 90. For example, a
            // ListUid of "ab" adds 1 tag + 1 length + 2 bytes = 4, and a ProductId of 300 adds 1 +
            // 2 = 3, giving 7 for a message with only those two fields.
            int size = 0;
            if (ListUid.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(ListUid);
            if (ProductId != 0L) size += 1 + pb::CodedOutputStream.ComputeInt64Size(ProductId);
            if (Kind.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(Kind);
            if (Value.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(Value);
            if (Formula.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(Formula);
            if (MinQuantity.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(MinQuantity);
            if (ValidFrom.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(ValidFrom);
            if (ValidTo.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(ValidTo);
            if (CompareAtPrice.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(CompareAtPrice);
            // ComputeInt32Size counts ten bytes for a negative value, because the int32 is
            // sign-extended to 64 bits on the wire.
            if (EntryCurCode != 0) size += 1 + pb::CodedOutputStream.ComputeInt32Size(EntryCurCode);
            if (_unknownFields != null) size += _unknownFields.CalculateSize();
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(PriceListRowSaveRequest other)
        {
            // Merging null leaves this message unchanged.
            if (other == null) return;
            // Only non-default values overwrite, so a merge can never reset a field to empty or
            // zero. For example, merging a message whose Kind is "" into one whose Kind is "X"
            // keeps "X".
            if (other.ListUid.Length != 0) ListUid = other.ListUid;
            if (other.ProductId != 0L) ProductId = other.ProductId;
            if (other.Kind.Length != 0) Kind = other.Kind;
            if (other.Value.Length != 0) Value = other.Value;
            if (other.Formula.Length != 0) Formula = other.Formula;
            if (other.MinQuantity.Length != 0) MinQuantity = other.MinQuantity;
            if (other.ValidFrom.Length != 0) ValidFrom = other.ValidFrom;
            if (other.ValidTo.Length != 0) ValidTo = other.ValidTo;
            if (other.CompareAtPrice.Length != 0) CompareAtPrice = other.CompareAtPrice;
            if (other.EntryCurCode != 0) EntryCurCode = other.EntryCurCode;
            // Unknown fields from the other message are added to this message's set rather than
            // replacing it.
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input)
        {
            // ReadRawMessage drives InternalMergeFrom below; the input stream decides where the
            // message ends.
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
        {
            uint tag;
            // ReadTag returns 0 at the end of the input, and that ends the loop.
            while ((tag = input.ReadTag()) != 0)
            {
                // Wire type 4 marks the end of a group. Returning here hands control back to the
                // caller that opened the group instead of reading it as a field.
                if ((tag & 7) == 4) return;
                switch (tag)
                {
                    default:
                        // Any tag not listed is stored in the unknown-field set instead of being
                        // dropped. This includes a known field number sent with a different wire
                        // type, such as field 1 as a varint (tag 8).
                        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 10:
                        // If a tag appears more than once, each read overwrites the previous
                        // value, so the last occurrence wins.
                        ListUid = input.ReadString();
                        break;
                    case 16:
                        ProductId = input.ReadInt64();
                        break;
                    case 26:
                        Kind = input.ReadString();
                        break;
                    case 34:
                        Value = input.ReadString();
                        break;
                    case 42:
                        Formula = input.ReadString();
                        break;
                    case 50:
                        MinQuantity = input.ReadString();
                        break;
                    case 58:
                        ValidFrom = input.ReadString();
                        break;
                    case 66:
                        ValidTo = input.ReadString();
                        break;
                    case 80:
                        // Tag 80 is field 10 as a varint. It is placed ahead of tag 90 only to
                        // follow field-number order; the order of cases does not affect matching.
                        EntryCurCode = input.ReadInt32();
                        break;
                    case 90:
                        CompareAtPrice = input.ReadString();
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Identifies one price-list row to delete, by list, product and row identifier. It follows the
    /// same write, read, merge and equality rules as the save request above.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class PriceListRowDeleteRequest : pb::IMessage<PriceListRowDeleteRequest>, pb::IBufferMessage
    {
        /// <summary>
        /// A shared parser whose factory gives each parse a new, empty instance.
        /// </summary>
        private static readonly pb::MessageParser<PriceListRowDeleteRequest> _parser = new pb::MessageParser<PriceListRowDeleteRequest>(() => new PriceListRowDeleteRequest());
        /// <summary>
        /// Stays null until an unrecognised tag is read; the code below handles that null case.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<PriceListRowDeleteRequest> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor
        {
            // Entry 11 of the same descriptor list, directly after the save request's entry 10;
            // both indexes depend on the order of that list.
            get { return SatisReflection.Descriptor.MessageTypes[11]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public PriceListRowDeleteRequest()
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public PriceListRowDeleteRequest(PriceListRowDeleteRequest other) : this()
        {
            // Reference copies are enough for the immutable strings and the long. The
            // unknown-field set is cloned so the two instances do not share it.
            listUid_ = other.listUid_;
            productId_ = other.productId_;
            rowUid_ = other.rowUid_;
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public PriceListRowDeleteRequest Clone()
        {
            return new PriceListRowDeleteRequest(this);
        }

        public const int ListUidFieldNumber = 1;
        private string listUid_ = "";
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string ListUid
        {
            get { return listUid_; }
            // Throws on null, like the other string setters, so Length checks elsewhere never meet
            // a null.
            set { listUid_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        public const int ProductIdFieldNumber = 2;
        private long productId_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long ProductId
        {
            get { return productId_; }
            set { productId_ = value; }
        }

        /// <summary>
        /// Field 3 is a string with tag 26, the same tag the save request uses for Kind. The two
        /// messages share tag numbers but not meaning, so delete-request bytes parsed as a save
        /// request would put RowUid into Kind.
        /// </summary>
        public const int RowUidFieldNumber = 3;
        private string rowUid_ = "";
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string RowUid
        {
            get { return rowUid_; }
            set { rowUid_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as PriceListRowDeleteRequest);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(PriceListRowDeleteRequest other)
        {
            // Null is never equal, and the same instance is always equal without comparing any
            // fields.
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(other, this)) return true;
            if (ListUid != other.ListUid) return false;
            if (ProductId != other.ProductId) return false;
            if (RowUid != other.RowUid) return false;
            // Extra tags kept from parsing must also match for two delete requests to count as
            // equal.
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            // Starts at 1 and XORs in only non-default fields, so equal messages always produce
            // the same hash.
            int hash = 1;
            if (ListUid.Length != 0) hash ^= ListUid.GetHashCode();
            if (ProductId != 0L) hash ^= ProductId.GetHashCode();
            if (RowUid.Length != 0) hash ^= RowUid.GetHashCode();
            if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString()
        {
            return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
        {
            // The same tags as the save request's first three fields: 10 (length-delimited), 16
            // (varint) and 26 (length-delimited), written in that order.
            if (ListUid.Length != 0)
            {
                output.WriteRawTag(10);
                output.WriteString(ListUid);
            }
            if (ProductId != 0L)
            {
                output.WriteRawTag(16);
                output.WriteInt64(ProductId);
            }
            if (RowUid.Length != 0)
            {
                output.WriteRawTag(26);
                output.WriteString(RowUid);
            }
            if (_unknownFields != null)
            {
                // Unrecognised tags are written back unchanged after the known fields.
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            // Must match InternalWriteTo byte for byte. For example, a RowUid of "r1" adds 1 tag +
            // 1 length + 2 = 4 bytes, and a ProductId of 0 adds nothing.
            int size = 0;
            if (ListUid.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(ListUid);
            if (ProductId != 0L) size += 1 + pb::CodedOutputStream.ComputeInt64Size(ProductId);
            if (RowUid.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(RowUid);
            if (_unknownFields != null) size += _unknownFields.CalculateSize();
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(PriceListRowDeleteRequest other)
        {
            // A null source leaves this message as it is. Otherwise only non-empty or non-zero
            // fields are copied over, so a merge cannot clear a field.
            if (other == null) return;
            if (other.ListUid.Length != 0) ListUid = other.ListUid;
            if (other.ProductId != 0L) ProductId = other.ProductId;
            if (other.RowUid.Length != 0) RowUid = other.RowUid;
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input)
        {
            // Hands the stream to InternalMergeFrom below through ReadRawMessage.
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                // An end-group tag (wire type 4) stops the loop so the enclosing reader can
                // continue.
                if ((tag & 7) == 4) return;
                switch (tag)
                {
                    default:
                        // Tags other than 10, 16 and 26 are kept, not discarded, and are written
                        // back out on the next write.
                        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 10:
                        ListUid = input.ReadString();
                        break;
                    case 16:
                        ProductId = input.ReadInt64();
                        break;
                    case 26:
                        // A repeated tag 26 overwrites the earlier value, so the last RowUid read
                        // is the one kept.
                        RowUid = input.ReadString();
                        break;
                }
            }
        }
    }
}
