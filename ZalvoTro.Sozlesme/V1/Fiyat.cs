/*
 * Defines three protocol-buffer messages exchanged with the back end: a per-product price row, a
 * response that carries a list of those rows, and a request asking for a set to be split by
 * quantity, gross total, sales channel and partner. Each class keeps its values in private fields
 * whose defaults (0, false, empty string) count as unset, so writing, sizing, hashing and merging
 * all skip default values alike. Serialization goes through WriteTo or MergeFrom, which hand off
 * to the buffer-based InternalWriteTo and InternalMergeFrom, and the static Parser builds a fresh
 * instance before merging into it. Fields the parser does not recognize are held in an
 * unknown-field set and written back out, so a message survives a round trip through a reader that
 * knows fewer fields. Prices, rates and quantities travel as strings and are not checked or
 * converted here.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

namespace ZalvoTro.Sozlesme.V1
{
    /// <summary>
    /// Per-product price row keyed by ProductId, with prices and VAT rate as plain text; Error is
    /// just another string field, and nothing here stops a row from carrying both prices and an
    /// error.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class DocumentPriceRow : pb::IMessage<DocumentPriceRow>, pb::IBufferMessage
    {
        /// <summary>
        /// Shared parser; its factory lambda gives every parse a new empty row, so parsed messages
        /// never share state with each other.
        /// </summary>
        private static readonly pb::MessageParser<DocumentPriceRow> _parser = new pb::MessageParser<DocumentPriceRow>(() => new DocumentPriceRow());
        /// <summary>
        /// Holds fields read from the wire that this class has no case for; stays null until the
        /// first such field arrives, which is why every use checks for null first.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<DocumentPriceRow> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor
        {
            // Looks up this message by its position in the file descriptor's message list; the
            // index has to follow the order in which the schema declares its messages, or
            // reflection and JSON formatting would describe the wrong type.
            get { return FiyatReflection.Descriptor.MessageTypes[10]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DocumentPriceRow()
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DocumentPriceRow(DocumentPriceRow other) : this()
        {
            // All known fields are longs, ints, bools or immutable strings, so plain assignment
            // gives an independent copy; only the unknown-field set needs its own clone.
            productId_ = other.productId_;
            docPrice_ = other.docPrice_;
            docVatIncPrice_ = other.docVatIncPrice_;
            vatRate_ = other.vatRate_;
            cardVatIncluded_ = other.cardVatIncluded_;
            cardCurCode_ = other.cardCurCode_;
            layer_ = other.layer_;
            error_ = other.error_;
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        /// <summary>
        /// Returns an independent copy through the copy constructor; changing the copy leaves this
        /// row untouched.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DocumentPriceRow Clone()
        {
            return new DocumentPriceRow(this);
        }

        /// <summary>
        /// Field numbers fix each value's identity on the wire; renumbering one breaks
        /// compatibility with already-serialized data and with the other side of the call, even if
        /// the property name stays the same.
        /// </summary>
        public const int ProductIdFieldNumber = 1;
        private long productId_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long ProductId
        {
            get { return productId_; }
            set { productId_ = value; }
        }

        public const int DocPriceFieldNumber = 2;
        private string docPrice_ = "";
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string DocPrice
        {
            get { return docPrice_; }
            // Null is rejected with an exception; an absent price is the empty string, which also
            // means the field is neither written nor hashed.
            set { docPrice_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        public const int DocVatIncPriceFieldNumber = 3;
        private string docVatIncPrice_ = "";
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string DocVatIncPrice
        {
            get { return docVatIncPrice_; }
            set { docVatIncPrice_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        public const int VatRateFieldNumber = 4;
        private string vatRate_ = "";
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string VatRate
        {
            get { return vatRate_; }
            set { vatRate_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        public const int CardVatIncludedFieldNumber = 5;
        /// <summary>
        /// False is the default, so a row whose flag is false and one where it was never set are
        /// indistinguishable on the wire.
        /// </summary>
        private bool cardVatIncluded_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool CardVatIncluded
        {
            get { return cardVatIncluded_; }
            set { cardVatIncluded_ = value; }
        }

        public const int CardCurCodeFieldNumber = 6;
        /// <summary>
        /// Sent as a plain integer; zero is the unset value and is omitted on write, so a real code
        /// of 0 cannot be told apart from no code.
        /// </summary>
        private int cardCurCode_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CardCurCode
        {
            get { return cardCurCode_; }
            set { cardCurCode_ = value; }
        }

        public const int LayerFieldNumber = 7;
        private string layer_ = "";
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string Layer
        {
            get { return layer_; }
            set { layer_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        public const int ErrorFieldNumber = 8;
        private string error_ = "";
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string Error
        {
            get { return error_; }
            set { error_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as DocumentPriceRow);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(DocumentPriceRow other)
        {
            // Fields are compared in declaration order and the first mismatch returns false;
            // strings compare ordinally, so a price of "10.0" and one of "10.00" make two
            // different rows.
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(other, this)) return true;
            if (ProductId != other.ProductId) return false;
            if (DocPrice != other.DocPrice) return false;
            if (DocVatIncPrice != other.DocVatIncPrice) return false;
            if (VatRate != other.VatRate) return false;
            if (CardVatIncluded != other.CardVatIncluded) return false;
            if (CardCurCode != other.CardCurCode) return false;
            if (Layer != other.Layer) return false;
            if (Error != other.Error) return false;
            // Unknown fields take part in equality, so two rows with identical known values can
            // still differ if one was parsed from data with extra fields.
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            // Starts at 1 and XORs in only non-default fields, matching Equals, which treats
            // default and unset as the same value; two equal rows therefore always hash alike.
            int hash = 1;
            if (ProductId != 0L) hash ^= ProductId.GetHashCode();
            if (DocPrice.Length != 0) hash ^= DocPrice.GetHashCode();
            if (DocVatIncPrice.Length != 0) hash ^= DocVatIncPrice.GetHashCode();
            if (VatRate.Length != 0) hash ^= VatRate.GetHashCode();
            // Only true contributes, since false is the default and is skipped like the other
            // unset values.
            if (CardVatIncluded) hash ^= CardVatIncluded.GetHashCode();
            if (CardCurCode != 0) hash ^= CardCurCode.GetHashCode();
            if (Layer.Length != 0) hash ^= Layer.GetHashCode();
            if (Error.Length != 0) hash ^= Error.GetHashCode();
            if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString()
        {
            // Renders the row as JSON for diagnostics; the DebuggerDisplay attribute on the class
            // shows this text in the debugger.
            return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output)
        {
            // Entry point for stream writing; the library routes it into InternalWriteTo below
            // with a buffer-backed context.
            output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
        {
            // Each present field is written as a tag followed by its value, in field-number order;
            // the tag is the field number shifted left three bits plus the wire type, so field 1
            // as a varint gives (1 << 3) | 0 = 8.
            if (ProductId != 0L)
            {
                output.WriteRawTag(8);
                output.WriteInt64(ProductId);
            }
            if (DocPrice.Length != 0)
            {
                // Field 2 as length-delimited text: (2 << 3) | 2 = 18; the string goes out as its
                // UTF-8 byte length followed by the bytes.
                output.WriteRawTag(18);
                output.WriteString(DocPrice);
            }
            if (DocVatIncPrice.Length != 0)
            {
                output.WriteRawTag(26);
                output.WriteString(DocVatIncPrice);
            }
            if (VatRate.Length != 0)
            {
                output.WriteRawTag(34);
                output.WriteString(VatRate);
            }
            // Field 5 as a varint: (5 << 3) | 0 = 40, and the bool is written only when true.
            if (CardVatIncluded)
            {
                output.WriteRawTag(40);
                output.WriteBool(CardVatIncluded);
            }
            if (CardCurCode != 0)
            {
                output.WriteRawTag(48);
                output.WriteInt32(CardCurCode);
            }
            if (Layer.Length != 0)
            {
                output.WriteRawTag(58);
                output.WriteString(Layer);
            }
            if (Error.Length != 0)
            {
                output.WriteRawTag(66);
                output.WriteString(Error);
            }
            // Unknown fields go out last, after all known ones, so data this class did not
            // understand is passed on.
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int size = 0;
            // Each present field costs one tag byte, enough for field numbers up to 15, plus its
            // value size; a ProductId of 300 needs a two-byte varint and so adds 3 bytes, while
            // any negative id takes a 10-byte varint.
            if (ProductId != 0L) size += 1 + pb::CodedOutputStream.ComputeInt64Size(ProductId);
            if (DocPrice.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(DocPrice);
            if (DocVatIncPrice.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(DocVatIncPrice);
            if (VatRate.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(VatRate);
            // A true bool is always one tag byte plus one value byte.
            if (CardVatIncluded) size += 1 + 1;
            // A negative int32 is sign-extended to 64 bits on the wire, so a code of -1 costs 1 +
            // 10 bytes.
            if (CardCurCode != 0) size += 1 + pb::CodedOutputStream.ComputeInt32Size(CardCurCode);
            if (Layer.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(Layer);
            if (Error.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(Error);
            if (_unknownFields != null) size += _unknownFields.CalculateSize();
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(DocumentPriceRow other)
        {
            // A null source is ignored rather than thrown on.
            if (other == null) return;
            // Only non-default source values overwrite, so merging can set fields but never clear
            // them: merging in a row whose Error is empty leaves this row's Error as it was.
            if (other.ProductId != 0L) ProductId = other.ProductId;
            if (other.DocPrice.Length != 0) DocPrice = other.DocPrice;
            if (other.DocVatIncPrice.Length != 0) DocVatIncPrice = other.DocVatIncPrice;
            if (other.VatRate.Length != 0) VatRate = other.VatRate;
            if (other.CardVatIncluded) CardVatIncluded = other.CardVatIncluded;
            if (other.CardCurCode != 0) CardCurCode = other.CardCurCode;
            if (other.Layer.Length != 0) Layer = other.Layer;
            if (other.Error.Length != 0) Error = other.Error;
            // Unknown fields from both rows are combined rather than replaced.
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input)
        {
            // Reads from the stream by way of InternalMergeFrom; values already set on this row
            // stay unless the input carries them again.
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
        {
            uint tag;
            // Reads tags until ReadTag returns 0, which marks the end of the input or of the
            // length limit set for this message.
            while ((tag = input.ReadTag()) != 0)
            {
                // Wire type 4 is an end-group tag; returning here stops reading this message when
                // an enclosing group ends.
                if ((tag & 7) == 4)
                {
                    return;
                }
                // Tags are matched as whole numbers, so a known field number arriving with an
                // unexpected wire type falls to default and is kept as an unknown field instead of
                // being read into the property.
                switch (tag)
                {
                    // A scalar field that appears more than once is overwritten each time, so the
                    // last value in the input wins.
                    case 8:
                        ProductId = input.ReadInt64();
                        break;
                    case 18:
                        DocPrice = input.ReadString();
                        break;
                    case 26:
                        DocVatIncPrice = input.ReadString();
                        break;
                    case 34:
                        VatRate = input.ReadString();
                        break;
                    case 40:
                        CardVatIncluded = input.ReadBool();
                        break;
                    case 48:
                        CardCurCode = input.ReadInt32();
                        break;
                    case 58:
                        Layer = input.ReadString();
                        break;
                    case 66:
                        Error = input.ReadString();
                        break;
                    default:
                        // Anything unrecognized is copied into the unknown-field set so that a
                        // later write sends it on unchanged.
                        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Response wrapping a list of price rows; Rows is its only field and has no setter, so callers
    /// fill the existing list instead of assigning a new one.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class DocumentPriceResponse : pb::IMessage<DocumentPriceResponse>, pb::IBufferMessage
    {
        private static readonly pb::MessageParser<DocumentPriceResponse> _parser = new pb::MessageParser<DocumentPriceResponse>(() => new DocumentPriceResponse());
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<DocumentPriceResponse> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor
        {
            get { return FiyatReflection.Descriptor.MessageTypes[11]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DocumentPriceResponse()
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DocumentPriceResponse(DocumentPriceResponse other) : this()
        {
            // The row list is cloned, so the copy and the original do not share one list; adding
            // to either leaves the other's Rows unchanged.
            rows_ = other.rows_.Clone();
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DocumentPriceResponse Clone()
        {
            return new DocumentPriceResponse(this);
        }

        public const int RowsFieldNumber = 1;
        /// <summary>
        /// Codec for field 1 with tag (1 &lt;&lt; 3) | 2 = 10: each row is written as its own
        /// length-delimited entry and parsed with DocumentPriceRow.Parser.
        /// </summary>
        private static readonly pb::FieldCodec<DocumentPriceRow> _repeated_rows_codec
            = pb::FieldCodec.ForMessage(10, DocumentPriceRow.Parser);
        /// <summary>
        /// Never null and starts empty; an empty list writes nothing and costs zero bytes.
        /// </summary>
        private readonly pbc::RepeatedField<DocumentPriceRow> rows_ = new pbc::RepeatedField<DocumentPriceRow>();
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public pbc::RepeatedField<DocumentPriceRow> Rows
        {
            get { return rows_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as DocumentPriceResponse);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(DocumentPriceResponse other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(other, this)) return true;
            // Lists are equal only with the same count and pairwise equal rows in the same order.
            if (!rows_.Equals(other.rows_)) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            // The list hash is always folded in, even when empty, because the list has no unset
            // state to skip.
            hash ^= rows_.GetHashCode();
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
            // Writes each row with tag 10, in list order, one after another; a response with three
            // rows emits three tagged entries.
            rows_.WriteTo(ref output, _repeated_rows_codec);
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int size = 0;
            // Size is the sum over rows of the tag byte, the length prefix and the row's own size.
            size += rows_.CalculateSize(_repeated_rows_codec);
            if (_unknownFields != null) size += _unknownFields.CalculateSize();
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(DocumentPriceResponse other)
        {
            if (other == null) return;
            // Rows are appended, never replaced: merging a response holding 2 rows into one
            // holding 3 leaves 5, duplicates included.
            rows_.Add(other.rows_);
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                if ((tag & 7) == 4)
                {
                    return;
                }
                switch (tag)
                {
                    case 10:
                        // Each tag-10 entry adds rows to the list; entries spread across the input
                        // all end up in the list in the order read.
                        rows_.AddEntriesFrom(ref input, _repeated_rows_codec);
                        break;
                    default:
                        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Request to preview how a set breaks down: SetUid names the set, Quantity and BrutToplam are
    /// passed as text, and SalesChannelId and PartnerId are numeric ids where 0 means not sent.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class SetExplodePreviewRequest : pb::IMessage<SetExplodePreviewRequest>, pb::IBufferMessage
    {
        private static readonly pb::MessageParser<SetExplodePreviewRequest> _parser = new pb::MessageParser<SetExplodePreviewRequest>(() => new SetExplodePreviewRequest());
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<SetExplodePreviewRequest> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor
        {
            get { return FiyatReflection.Descriptor.MessageTypes[12]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public SetExplodePreviewRequest()
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public SetExplodePreviewRequest(SetExplodePreviewRequest other) : this()
        {
            // All five fields are strings or longs, so assigning them gives a full, independent
            // copy of the values.
            setUid_ = other.setUid_;
            quantity_ = other.quantity_;
            brutToplam_ = other.brutToplam_;
            salesChannelId_ = other.salesChannelId_;
            partnerId_ = other.partnerId_;
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public SetExplodePreviewRequest Clone()
        {
            return new SetExplodePreviewRequest(this);
        }

        public const int SetUidFieldNumber = 1;
        /// <summary>
        /// Empty string is the unset value for the set id, so a request with no SetUid writes no
        /// field 1 at all.
        /// </summary>
        private string setUid_ = "";
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string SetUid
        {
            get { return setUid_; }
            set { setUid_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        public const int QuantityFieldNumber = 2;
        /// <summary>
        /// Quantity is text, not a number; no check of its content happens in this class.
        /// </summary>
        private string quantity_ = "";
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string Quantity
        {
            get { return quantity_; }
            set { quantity_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        public const int BrutToplamFieldNumber = 3;
        /// <summary>
        /// Gross total as text, unchecked here, under the same empty-means-unset rule.
        /// </summary>
        private string brutToplam_ = "";
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string BrutToplam
        {
            get { return brutToplam_; }
            set { brutToplam_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        public const int SalesChannelIdFieldNumber = 4;
        /// <summary>
        /// Zero is the unset value; a channel id of 0 is omitted on write and reads back as 0, the
        /// same as never set.
        /// </summary>
        private long salesChannelId_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long SalesChannelId
        {
            get { return salesChannelId_; }
            set { salesChannelId_ = value; }
        }

        public const int PartnerIdFieldNumber = 5;
        private long partnerId_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long PartnerId
        {
            get { return partnerId_; }
            set { partnerId_ = value; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as SetExplodePreviewRequest);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(SetExplodePreviewRequest other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(other, this)) return true;
            // Compared field by field in order, stopping at the first difference; text compares
            // ordinally, so a Quantity of "1" and one of "1.0" make different requests.
            if (SetUid != other.SetUid) return false;
            if (Quantity != other.Quantity) return false;
            if (BrutToplam != other.BrutToplam) return false;
            if (SalesChannelId != other.SalesChannelId) return false;
            if (PartnerId != other.PartnerId) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            if (SetUid.Length != 0) hash ^= SetUid.GetHashCode();
            if (Quantity.Length != 0) hash ^= Quantity.GetHashCode();
            if (BrutToplam.Length != 0) hash ^= BrutToplam.GetHashCode();
            if (SalesChannelId != 0L) hash ^= SalesChannelId.GetHashCode();
            if (PartnerId != 0L) hash ^= PartnerId.GetHashCode();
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
            // Fields 1 to 3 are length-delimited text with tags 10, 18 and 26; fields 4 and 5 are
            // varints with tags 32 and 40.
            if (SetUid.Length != 0)
            {
                output.WriteRawTag(10);
                output.WriteString(SetUid);
            }
            if (Quantity.Length != 0)
            {
                output.WriteRawTag(18);
                output.WriteString(Quantity);
            }
            if (BrutToplam.Length != 0)
            {
                output.WriteRawTag(26);
                output.WriteString(BrutToplam);
            }
            if (SalesChannelId != 0L)
            {
                output.WriteRawTag(32);
                output.WriteInt64(SalesChannelId);
            }
            if (PartnerId != 0L)
            {
                output.WriteRawTag(40);
                output.WriteInt64(PartnerId);
            }
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int size = 0;
            if (SetUid.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(SetUid);
            if (Quantity.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(Quantity);
            if (BrutToplam.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(BrutToplam);
            // Int64 ids are varints: an id of 127 fits one byte and 128 needs two, so a
            // SalesChannelId of 128 adds 3 bytes including the tag.
            if (SalesChannelId != 0L) size += 1 + pb::CodedOutputStream.ComputeInt64Size(SalesChannelId);
            if (PartnerId != 0L) size += 1 + pb::CodedOutputStream.ComputeInt64Size(PartnerId);
            if (_unknownFields != null) size += _unknownFields.CalculateSize();
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(SetExplodePreviewRequest other)
        {
            if (other == null) return;
            // As with the price row, only non-empty or non-zero source values overwrite, so
            // MergeFrom cannot reset a field to empty or zero.
            if (other.SetUid.Length != 0) SetUid = other.SetUid;
            if (other.Quantity.Length != 0) Quantity = other.Quantity;
            if (other.BrutToplam.Length != 0) BrutToplam = other.BrutToplam;
            if (other.SalesChannelId != 0L) SalesChannelId = other.SalesChannelId;
            if (other.PartnerId != 0L) PartnerId = other.PartnerId;
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                // An end-group tag ends this message's read without consuming further input.
                if ((tag & 7) == 4)
                {
                    return;
                }
                switch (tag)
                {
                    case 10:
                        SetUid = input.ReadString();
                        break;
                    case 18:
                        Quantity = input.ReadString();
                        break;
                    case 26:
                        BrutToplam = input.ReadString();
                        break;
                    // Tag 32 is field 4 as a varint; a negative id read here is accepted as is.
                    case 32:
                        SalesChannelId = input.ReadInt64();
                        break;
                    case 40:
                        PartnerId = input.ReadInt64();
                        break;
                    default:
                        // Unrecognized fields, including known numbers arriving with another wire
                        // type, are kept and written back out on the next write.
                        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                }
            }
        }
    }
}
