/*
 * Defines three protobuf message classes for the service contract: a currency record, a
 * category-list request with an optional scope and sales-channel id, and a response holding a
 * repeated list of ProductCategory messages. Each class reads itself from a ParseContext tag by
 * tag, writes only fields that are set or non-default, and computes its byte size before writing,
 * so each class's size and write methods must stay in step. Fields the classes do not know are
 * kept in _unknownFields and written back out, so data sent from a newer schema survives a pass
 * through this code. Parsing goes through the static Parser, and copying goes through Clone or the
 * copy constructor.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace ZalvoTro.Sozlesme.V1
{
    /// <summary>
    /// Currency record in which Symbol tracks whether it was set, while the other five fields treat
    /// their default (empty string, 0, false) as absent and are never written when they hold it.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class Currency : pb::IMessage<Currency>, pb::IBufferMessage
    {
        /// <summary>
        /// Shared parser whose factory supplies a fresh Currency for each parse, which
        /// InternalMergeFrom then fills.
        /// </summary>
        private static readonly pb::MessageParser<Currency> _parser = new pb::MessageParser<Currency>(() => new Currency());
        /// <summary>
        /// Holds input fields that match no case in InternalMergeFrom; it stays null until one
        /// appears, and every null check below skips it until then.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCode]
        public static pb::MessageParser<Currency> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public static pbr::MessageDescriptor Descriptor
        {
            // Looks up the descriptor by a fixed position in the TanimReflection list, so the
            // index must match the order of message types there or reflection and JSON formatting
            // describe the wrong message.
            get { return TanimReflection.Descriptor.MessageTypes[56]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        pbr::MessageDescriptor pb::IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public Currency()
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public Currency(Currency other) : this()
        {
            // Strings are immutable, so copying references is enough; unknown fields are cloned
            // instead of shared.
            uid_ = other.uid_;
            curCode_ = other.curCode_;
            code_ = other.code_;
            symbol_ = other.symbol_;
            name_ = other.name_;
            isSelected_ = other.isSelected_;
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public Currency Clone()
        {
            return new Currency(this);
        }

        public const int UidFieldNumber = 1;
        /// <summary>
        /// Starts as an empty string and never becomes null because the setter rejects null; an
        /// empty Uid counts as unset and is left off the wire.
        /// </summary>
        private string uid_ = "";
        [global::System.Diagnostics.DebuggerNonUserCode]
        public string Uid
        {
            get { return uid_; }
            // CheckNotNull throws ArgumentNullException for null, so callers clear a string field
            // by assigning an empty string.
            set { uid_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        public const int CurCodeFieldNumber = 2;
        /// <summary>
        /// Written as a varint; zero is not written at all, and a negative value takes ten bytes on
        /// the wire.
        /// </summary>
        private int curCode_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        public int CurCode
        {
            get { return curCode_; }
            set { curCode_ = value; }
        }

        public const int CodeFieldNumber = 3;
        private string code_ = "";
        [global::System.Diagnostics.DebuggerNonUserCode]
        public string Code
        {
            get { return code_; }
            set { code_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        public const int SymbolFieldNumber = 4;
        private static readonly string SymbolDefaultValue = "";
        /// <summary>
        /// Null means the field was never set, which is how an unset Symbol is told apart from one
        /// set to an empty string, as HasSymbol reports.
        /// </summary>
        private string symbol_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        public string Symbol
        {
            // Reading an unset Symbol returns the empty default instead of null.
            get { return symbol_ ?? SymbolDefaultValue; }
            set { symbol_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public bool HasSymbol
        {
            get { return symbol_ != null; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public void ClearSymbol()
        {
            // Clearing drops presence, so WriteTo leaves out field 4 afterwards even if it once
            // held an empty string.
            symbol_ = null;
        }

        public const int NameFieldNumber = 5;
        private string name_ = "";
        [global::System.Diagnostics.DebuggerNonUserCode]
        public string Name
        {
            get { return name_; }
            set { name_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        public const int IsSelectedFieldNumber = 6;
        private bool isSelected_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        public bool IsSelected
        {
            get { return isSelected_; }
            set { isSelected_ = value; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public override bool Equals(object other)
        {
            return Equals(other as Currency);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public bool Equals(Currency other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(other, this)) return true;
            // Compares through the getters, so an unset Symbol reads as the empty default here.
            if (Uid != other.Uid) return false;
            if (CurCode != other.CurCode) return false;
            if (Code != other.Code) return false;
            if (Symbol != other.Symbol) return false;
            if (Name != other.Name) return false;
            if (IsSelected != other.IsSelected) return false;
            // Unknown fields take part in equality, so two messages that differ only in fields
            // this class does not know compare unequal.
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public override int GetHashCode()
        {
            // Each non-default field is XOR-ed into a seed of 1; fields at their default add
            // nothing.
            int hash = 1;
            if (Uid.Length != 0) hash ^= Uid.GetHashCode();
            if (CurCode != 0) hash ^= CurCode.GetHashCode();
            if (Code.Length != 0) hash ^= Code.GetHashCode();
            if (HasSymbol) hash ^= Symbol.GetHashCode();
            if (Name.Length != 0) hash ^= Name.GetHashCode();
            if (IsSelected) hash ^= IsSelected.GetHashCode();
            if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public override string ToString()
        {
            // Renders the message as JSON for debugging, which the DebuggerDisplay attribute on
            // the class also uses.
            return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public void WriteTo(pb::CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
        {
            // Fields are written in field-number order. Each tag byte is (field number << 3) |
            // wire type: 10 is field 1 length-delimited, 16 is field 2 varint, 26, 34 and 42 are
            // fields 3 to 5 as strings, and 48 is field 6 varint.
            if (Uid.Length != 0)
            {
                output.WriteRawTag(10);
                output.WriteString(Uid);
            }
            if (CurCode != 0)
            {
                output.WriteRawTag(16);
                output.WriteInt32(CurCode);
            }
            if (Code.Length != 0)
            {
                output.WriteRawTag(26);
                output.WriteString(Code);
            }
            if (HasSymbol)
            {
                output.WriteRawTag(34);
                output.WriteString(Symbol);
            }
            if (Name.Length != 0)
            {
                output.WriteRawTag(42);
                output.WriteString(Name);
            }
            if (IsSelected)
            {
                output.WriteRawTag(48);
                output.WriteBool(IsSelected);
            }
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public int CalculateSize()
        {
            // Must skip exactly the fields InternalWriteTo skips. Every tag fits in one byte,
            // hence the 1 + term. For example, a three-character ASCII Uid costs 1 tag + 1 length
            // + 3 = 5 bytes, and IsSelected true costs 1 tag + 1 value byte.
            int size = 0;
            if (Uid.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(Uid);
            if (CurCode != 0) size += 1 + pb::CodedOutputStream.ComputeInt32Size(CurCode);
            if (Code.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(Code);
            if (HasSymbol) size += 1 + pb::CodedOutputStream.ComputeStringSize(Symbol);
            if (Name.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(Name);
            if (IsSelected) size += 1 + 1;
            if (_unknownFields != null) size += _unknownFields.CalculateSize();
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public void MergeFrom(Currency other)
        {
            // A null message merges nothing.
            if (other == null) return;
            // Only non-default values overwrite, so a merge can never reset a field to empty, zero
            // or false; Symbol is copied whenever it is present, even as an empty string.
            if (other.Uid.Length != 0) Uid = other.Uid;
            if (other.CurCode != 0) CurCode = other.CurCode;
            if (other.Code.Length != 0) Code = other.Code;
            if (other.HasSymbol) Symbol = other.Symbol;
            if (other.Name.Length != 0) Name = other.Name;
            if (other.IsSelected) IsSelected = other.IsSelected;
            // Unknown fields from both messages are combined instead of replaced.
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public void MergeFrom(pb::CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
        {
            uint tag;
            // ReadTag returns 0 at the end of input, which ends the loop; if a field appears more
            // than once, each read overwrites the last, so the last value wins.
            while ((tag = input.ReadTag()) != 0)
            {
                // Wire type 4 marks the end of a group, and returning here hands control back to
                // the reader that opened the group.
                if ((tag & 7) == 4) return;
                switch (tag)
                {
                    default:
                        // Any tag not listed, including a known field number sent with an
                        // unexpected wire type, is kept as an unknown field instead of causing a
                        // failure.
                        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 10:
                        Uid = input.ReadString();
                        break;
                    case 16:
                        CurCode = input.ReadInt32();
                        break;
                    case 26:
                        Code = input.ReadString();
                        break;
                    case 34:
                        Symbol = input.ReadString();
                        break;
                    case 42:
                        Name = input.ReadString();
                        break;
                    case 48:
                        IsSelected = input.ReadBool();
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Request message whose two scalar fields both track presence, so a caller can send Scope 0 or
    /// channel id 0 explicitly and have it told apart from an omitted value.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class ProductCategoryListRequest : pb::IMessage<ProductCategoryListRequest>, pb::IBufferMessage
    {
        private static readonly pb::MessageParser<ProductCategoryListRequest> _parser = new pb::MessageParser<ProductCategoryListRequest>(() => new ProductCategoryListRequest());
        private pb::UnknownFieldSet _unknownFields;
        /// <summary>
        /// Presence bits, with 1 for Scope and 2 for SalesChannelId; the copy constructor copies
        /// them, so a clone keeps the same set or unset state.
        /// </summary>
        private int _hasBits0;

        [global::System.Diagnostics.DebuggerNonUserCode]
        public static pb::MessageParser<ProductCategoryListRequest> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public static pbr::MessageDescriptor Descriptor
        {
            get { return TanimReflection.Descriptor.MessageTypes[57]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        pbr::MessageDescriptor pb::IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public ProductCategoryListRequest()
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public ProductCategoryListRequest(ProductCategoryListRequest other) : this()
        {
            _hasBits0 = other._hasBits0;
            scope_ = other.scope_;
            salesChannelId_ = other.salesChannelId_;
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public ProductCategoryListRequest Clone()
        {
            return new ProductCategoryListRequest(this);
        }

        public const int ScopeFieldNumber = 1;
        private static readonly int ScopeDefaultValue = 0;
        private int scope_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        public int Scope
        {
            get
            {
                // An unset Scope reads as the default 0 even when scope_ still holds an old value.
                if ((_hasBits0 & 1) != 0) return scope_;
                return ScopeDefaultValue;
            }
            set
            {
                // Setting the field marks it present, so even an assignment of 0 gets written.
                _hasBits0 |= 1;
                scope_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public bool HasScope
        {
            get { return (_hasBits0 & 1) != 0; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public void ClearScope()
        {
            // Clears only the bit: scope_ keeps its old value, but the getter hides it and WriteTo
            // skips it.
            _hasBits0 &= ~1;
        }

        public const int SalesChannelIdFieldNumber = 2;
        private static readonly long SalesChannelIdDefaultValue = 0L;
        private long salesChannelId_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        public long SalesChannelId
        {
            get
            {
                // Follows the same presence rule as Scope, using bit 2.
                if ((_hasBits0 & 2) != 0) return salesChannelId_;
                return SalesChannelIdDefaultValue;
            }
            set
            {
                _hasBits0 |= 2;
                salesChannelId_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public bool HasSalesChannelId
        {
            get { return (_hasBits0 & 2) != 0; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public void ClearSalesChannelId()
        {
            _hasBits0 &= ~2;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public override bool Equals(object other)
        {
            return Equals(other as ProductCategoryListRequest);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public bool Equals(ProductCategoryListRequest other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(other, this)) return true;
            if (Scope != other.Scope) return false;
            if (SalesChannelId != other.SalesChannelId) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public override int GetHashCode()
        {
            int hash = 1;
            // Only present fields go into the hash, while Equals compares through the getters,
            // where an unset field reads as 0.
            if (HasScope) hash ^= Scope.GetHashCode();
            if (HasSalesChannelId) hash ^= SalesChannelId.GetHashCode();
            if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public override string ToString()
        {
            return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public void WriteTo(pb::CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
        {
            // Presence, not value, decides what is written: tag 8 is field 1 varint and tag 16 is
            // field 2 varint.
            if (HasScope)
            {
                output.WriteRawTag(8);
                output.WriteInt32(Scope);
            }
            if (HasSalesChannelId)
            {
                output.WriteRawTag(16);
                output.WriteInt64(SalesChannelId);
            }
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public int CalculateSize()
        {
            int size = 0;
            if (HasScope) size += 1 + pb::CodedOutputStream.ComputeInt32Size(Scope);
            // For example, SalesChannelId 300 needs a two-byte varint, so the field costs 1 + 2 =
            // 3 bytes; a field that is not present costs nothing.
            if (HasSalesChannelId) size += 1 + pb::CodedOutputStream.ComputeInt64Size(SalesChannelId);
            if (_unknownFields != null) size += _unknownFields.CalculateSize();
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public void MergeFrom(ProductCategoryListRequest other)
        {
            if (other == null) return;
            // A present field in other overwrites this one even when its value is 0, unlike the
            // default-as-absent rule in Currency.MergeFrom.
            if (other.HasScope) Scope = other.Scope;
            if (other.HasSalesChannelId) SalesChannelId = other.SalesChannelId;
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public void MergeFrom(pb::CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                // Uses the same group-end return and unknown-field handling as the Currency
                // parser.
                if ((tag & 7) == 4) return;
                switch (tag)
                {
                    default:
                        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 8:
                        Scope = input.ReadInt32();
                        break;
                    case 16:
                        SalesChannelId = input.ReadInt64();
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Response carrying the category list as a repeated ProductCategory field; an empty list
    /// writes nothing for field 1.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class ProductCategoryListResponse : pb::IMessage<ProductCategoryListResponse>, pb::IBufferMessage
    {
        private static readonly pb::MessageParser<ProductCategoryListResponse> _parser = new pb::MessageParser<ProductCategoryListResponse>(() => new ProductCategoryListResponse());
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCode]
        public static pb::MessageParser<ProductCategoryListResponse> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public static pbr::MessageDescriptor Descriptor
        {
            get { return TanimReflection.Descriptor.MessageTypes[58]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        pbr::MessageDescriptor pb::IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public ProductCategoryListResponse()
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public ProductCategoryListResponse(ProductCategoryListResponse other) : this()
        {
            // Gives the copy its own list, so adding to or removing from one response's Categories
            // leaves the other unchanged.
            categories_ = other.categories_.Clone();
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public ProductCategoryListResponse Clone()
        {
            return new ProductCategoryListResponse(this);
        }

        public const int CategoriesFieldNumber = 1;
        /// <summary>
        /// Codec for field 1 with tag 10 (length-delimited); writing, sizing and parsing all go
        /// through it, so it sets the wire layout of every element.
        /// </summary>
        private static readonly pb::FieldCodec<ProductCategory> _repeated_categories_codec
            = pb::FieldCodec.ForMessage(10, ProductCategory.Parser);
        /// <summary>
        /// Readonly and created up front, so Categories is never null; callers fill it through the
        /// property instead of assigning a new list.
        /// </summary>
        private readonly pbc::RepeatedField<ProductCategory> categories_ = new pbc::RepeatedField<ProductCategory>();
        [global::System.Diagnostics.DebuggerNonUserCode]
        public pbc::RepeatedField<ProductCategory> Categories
        {
            get { return categories_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public override bool Equals(object other)
        {
            return Equals(other as ProductCategoryListResponse);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public bool Equals(ProductCategoryListResponse other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(other, this)) return true;
            // Compares element by element in order, so the same categories in a different order
            // compare unequal.
            if (!categories_.Equals(other.categories_)) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public override int GetHashCode()
        {
            int hash = 1;
            // Always mixed into the hash, since even an empty list has a hash.
            hash ^= categories_.GetHashCode();
            if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public override string ToString()
        {
            return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public void WriteTo(pb::CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
        {
            // Writes one tag 10 and length prefix per element; an empty list writes nothing.
            categories_.WriteTo(ref output, _repeated_categories_codec);
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public int CalculateSize()
        {
            int size = 0;
            // Adds up each element's size with its tag and length prefix, plus unknown fields, and
            // must match what InternalWriteTo emits.
            size += categories_.CalculateSize(_repeated_categories_codec);
            if (_unknownFields != null) size += _unknownFields.CalculateSize();
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public void MergeFrom(ProductCategoryListResponse other)
        {
            if (other == null) return;
            // Appends the other message's categories after the existing ones instead of replacing
            // them, and keeps any duplicates.
            categories_.Add((scg::IEnumerable<ProductCategory>)other.categories_);
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public void MergeFrom(pb::CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                if ((tag & 7) == 4) return;
                switch (tag)
                {
                    default:
                        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 10:
                        // Each occurrence of tag 10 adds one element, so categories spread across
                        // the input build up in order.
                        categories_.AddEntriesFrom(ref input, _repeated_categories_codec);
                        break;
                }
            }
        }
    }
}
