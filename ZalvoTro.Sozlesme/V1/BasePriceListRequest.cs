using System;
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace ZalvoTro.Sozlesme.V1
{
    [System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class BasePriceListRequest : IMessage<BasePriceListRequest>, IMessage, IEquatable<BasePriceListRequest>, IDeepCloneable<BasePriceListRequest>, IBufferMessage
    {
        private static readonly MessageParser<BasePriceListRequest> _parser = new MessageParser<BasePriceListRequest>(() => new BasePriceListRequest());

        private UnknownFieldSet _unknownFields;

        public const int QueryFieldNumber = 1;
        public const int CategoryIdFieldNumber = 2;
        public const int BrandFieldNumber = 3;
        public const int PageFieldNumber = 4;
        public const int PageSizeFieldNumber = 5;

        private string query_ = "";
        private long categoryId_;
        private string brand_ = "";
        private int page_;
        private int pageSize_;

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static MessageParser<BasePriceListRequest> Parser => _parser;

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor => SatisReflection.Descriptor.MessageTypes[60];

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor => Descriptor;

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public BasePriceListRequest()
        {
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public BasePriceListRequest(BasePriceListRequest other) : this()
        {
            query_ = other.query_;
            categoryId_ = other.categoryId_;
            brand_ = other.brand_;
            page_ = other.page_;
            pageSize_ = other.pageSize_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public BasePriceListRequest Clone() => new BasePriceListRequest(this);

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string Query
        {
            get => query_;
            set => query_ = ProtoPreconditions.CheckNotNull(value, "value");
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long CategoryId
        {
            get => categoryId_;
            set => categoryId_ = value;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string Brand
        {
            get => brand_;
            set => brand_ = ProtoPreconditions.CheckNotNull(value, "value");
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int Page
        {
            get => page_;
            set => page_ = value;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int PageSize
        {
            get => pageSize_;
            set => pageSize_ = value;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) => Equals(other as BasePriceListRequest);

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(BasePriceListRequest other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(other, this)) return true;
            if (Query != other.Query) return false;
            if (CategoryId != other.CategoryId) return false;
            if (Brand != other.Brand) return false;
            if (Page != other.Page) return false;
            if (PageSize != other.PageSize) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            if (Query.Length != 0) hash ^= Query.GetHashCode();
            if (CategoryId != 0L) hash ^= CategoryId.GetHashCode();
            if (Brand.Length != 0) hash ^= Brand.GetHashCode();
            if (Page != 0) hash ^= Page.GetHashCode();
            if (PageSize != 0) hash ^= PageSize.GetHashCode();
            if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
            return hash;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() => JsonFormatter.ToDiagnosticString(this);

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            if (Query.Length != 0)
            {
                output.WriteRawTag(10);
                output.WriteString(Query);
            }
            if (CategoryId != 0L)
            {
                output.WriteRawTag(16);
                output.WriteInt64(CategoryId);
            }
            if (Brand.Length != 0)
            {
                output.WriteRawTag(26);
                output.WriteString(Brand);
            }
            if (Page != 0)
            {
                output.WriteRawTag(32);
                output.WriteInt32(Page);
            }
            if (PageSize != 0)
            {
                output.WriteRawTag(40);
                output.WriteInt32(PageSize);
            }
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int size = 0;
            if (Query.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Query);
            if (CategoryId != 0L) size += 1 + CodedOutputStream.ComputeInt64Size(CategoryId);
            if (Brand.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Brand);
            if (Page != 0) size += 1 + CodedOutputStream.ComputeInt32Size(Page);
            if (PageSize != 0) size += 1 + CodedOutputStream.ComputeInt32Size(PageSize);
            if (_unknownFields != null) size += _unknownFields.CalculateSize();
            return size;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(BasePriceListRequest other)
        {
            if (other == null) return;
            if (other.Query.Length != 0) Query = other.Query;
            if (other.CategoryId != 0L) CategoryId = other.CategoryId;
            if (other.Brand.Length != 0) Brand = other.Brand;
            if (other.Page != 0) Page = other.Page;
            if (other.PageSize != 0) PageSize = other.PageSize;
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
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
                        Query = input.ReadString();
                        break;
                    case 16:
                        CategoryId = input.ReadInt64();
                        break;
                    case 26:
                        Brand = input.ReadString();
                        break;
                    case 32:
                        Page = input.ReadInt32();
                        break;
                    case 40:
                        PageSize = input.ReadInt32();
                        break;
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                }
            }
        }
    }
}
