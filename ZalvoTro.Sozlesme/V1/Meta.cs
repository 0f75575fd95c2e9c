namespace ZalvoTro.Sozlesme.V1;

[System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class LotCommitmentWarning : Google.Protobuf.IMessage<LotCommitmentWarning>, Google.Protobuf.IMessage, System.IEquatable<LotCommitmentWarning>, Google.Protobuf.IDeepCloneable<LotCommitmentWarning>, Google.Protobuf.IBufferMessage
{
    private static readonly Google.Protobuf.MessageParser<LotCommitmentWarning> _parser = new Google.Protobuf.MessageParser<LotCommitmentWarning>(() => new LotCommitmentWarning());
    private Google.Protobuf.UnknownFieldSet _unknownFields;

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static Google.Protobuf.MessageParser<LotCommitmentWarning> Parser
    {
        get { return _parser; }
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static Google.Protobuf.Reflection.MessageDescriptor Descriptor
    {
        get { return StokReflection.Descriptor.MessageTypes[65]; }
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor
    {
        get { return Descriptor; }
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public LotCommitmentWarning()
    {
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public LotCommitmentWarning(LotCommitmentWarning other) : this()
    {
        orderLineUid_ = other.orderLineUid_;
        productId_ = other.productId_;
        productName_ = other.productName_;
        lotId_ = other.lotId_;
        lotNo_ = other.lotNo_;
        miktar_ = other.miktar_;
        sebep_ = other.sebep_;
        kritik_ = other.kritik_;
        _unknownFields = Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public LotCommitmentWarning Clone()
    {
        return new LotCommitmentWarning(this);
    }

    /// <summary>Field number for the "order_line_uid" field.</summary>
    public const int OrderLineUidFieldNumber = 1;
    /// <summary>Field number for the "product_id" field.</summary>
    public const int ProductIdFieldNumber = 2;
    private long productId_;

    /// <summary>Field number for the "product_name" field.</summary>
    public const int ProductNameFieldNumber = 3;
    /// <summary>Field number for the "lot_id" field.</summary>
    public const int LotIdFieldNumber = 4;
    private long lotId_;

    /// <summary>Field number for the "lot_no" field.</summary>
    public const int LotNoFieldNumber = 5;
    /// <summary>Field number for the "miktar" field.</summary>
    public const int MiktarFieldNumber = 6;
    private string orderLineUid_ = "";

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string OrderLineUid
    {
        get { return orderLineUid_; }
        set { orderLineUid_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long ProductId
    {
        get { return productId_; }
        set { productId_ = value; }
    }

    private string productName_ = "";

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ProductName
    {
        get { return productName_; }
        set { productName_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long LotId
    {
        get { return lotId_; }
        set { lotId_ = value; }
    }

    private string lotNo_ = "";

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string LotNo
    {
        get { return lotNo_; }
        set { lotNo_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    private string miktar_ = "";

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Miktar
    {
        get { return miktar_; }
        set { miktar_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    /// <summary>Field number for the "sebep" field.</summary>
    public const int SebepFieldNumber = 7;
    private string sebep_ = "";

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Sebep
    {
        get { return sebep_; }
        set { sebep_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    /// <summary>Field number for the "kritik" field.</summary>
    public const int KritikFieldNumber = 8;
    private bool kritik_;

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Kritik
    {
        get { return kritik_; }
        set { kritik_ = value; }
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other)
    {
        return Equals(other as LotCommitmentWarning);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(LotCommitmentWarning other)
    {
        if (ReferenceEquals(other, null))
        {
            return false;
        }
        if (ReferenceEquals(other, this))
        {
            return true;
        }
        if (OrderLineUid != other.OrderLineUid) return false;
        if (ProductId != other.ProductId) return false;
        if (ProductName != other.ProductName) return false;
        if (LotId != other.LotId) return false;
        if (LotNo != other.LotNo) return false;
        if (Miktar != other.Miktar) return false;
        if (Sebep != other.Sebep) return false;
        if (Kritik != other.Kritik) return false;
        return Equals(_unknownFields, other._unknownFields);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        int hash = 1;
        if (OrderLineUid.Length != 0) hash ^= OrderLineUid.GetHashCode();
        if (ProductId != 0L) hash ^= ProductId.GetHashCode();
        if (ProductName.Length != 0) hash ^= ProductName.GetHashCode();
        if (LotId != 0L) hash ^= LotId.GetHashCode();
        if (LotNo.Length != 0) hash ^= LotNo.GetHashCode();
        if (Miktar.Length != 0) hash ^= Miktar.GetHashCode();
        if (Sebep.Length != 0) hash ^= Sebep.GetHashCode();
        if (Kritik != false) hash ^= Kritik.GetHashCode();
        if (_unknownFields != null)
        {
            hash ^= _unknownFields.GetHashCode();
        }
        return hash;
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString()
    {
        return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(Google.Protobuf.CodedOutputStream output)
    {
        output.WriteRawMessage(this);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void Google.Protobuf.IBufferMessage.InternalWriteTo(ref Google.Protobuf.WriteContext output)
    {
        if (OrderLineUid.Length != 0)
        {
            output.WriteRawTag(10);
            output.WriteString(OrderLineUid);
        }
        if (ProductId != 0L)
        {
            output.WriteRawTag(16);
            output.WriteInt64(ProductId);
        }
        if (ProductName.Length != 0)
        {
            output.WriteRawTag(26);
            output.WriteString(ProductName);
        }
        if (LotId != 0L)
        {
            output.WriteRawTag(32);
            output.WriteInt64(LotId);
        }
        if (LotNo.Length != 0)
        {
            output.WriteRawTag(42);
            output.WriteString(LotNo);
        }
        if (Miktar.Length != 0)
        {
            output.WriteRawTag(50);
            output.WriteString(Miktar);
        }
        if (Sebep.Length != 0)
        {
            output.WriteRawTag(58);
            output.WriteString(Sebep);
        }
        if (Kritik != false)
        {
            output.WriteRawTag(64);
            output.WriteBool(Kritik);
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
        if (OrderLineUid.Length != 0)
        {
            size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(OrderLineUid);
        }
        if (ProductId != 0L)
        {
            size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt64Size(ProductId);
        }
        if (ProductName.Length != 0)
        {
            size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(ProductName);
        }
        if (LotId != 0L)
        {
            size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt64Size(LotId);
        }
        if (LotNo.Length != 0)
        {
            size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(LotNo);
        }
        if (Miktar.Length != 0)
        {
            size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(Miktar);
        }
        if (Sebep.Length != 0)
        {
            size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(Sebep);
        }
        if (Kritik != false)
        {
            size += 1 + 1;
        }
        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(LotCommitmentWarning other)
    {
        if (other == null)
        {
            return;
        }
        if (other.OrderLineUid.Length != 0)
        {
            OrderLineUid = other.OrderLineUid;
        }
        if (other.ProductId != 0L)
        {
            ProductId = other.ProductId;
        }
        if (other.ProductName.Length != 0)
        {
            ProductName = other.ProductName;
        }
        if (other.LotId != 0L)
        {
            LotId = other.LotId;
        }
        if (other.LotNo.Length != 0)
        {
            LotNo = other.LotNo;
        }
        if (other.Miktar.Length != 0)
        {
            Miktar = other.Miktar;
        }
        if (other.Sebep.Length != 0)
        {
            Sebep = other.Sebep;
        }
        if (other.Kritik != false)
        {
            Kritik = other.Kritik;
        }
        _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(Google.Protobuf.CodedInputStream input)
    {
        input.ReadRawMessage(this);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void Google.Protobuf.IBufferMessage.InternalMergeFrom(ref Google.Protobuf.ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            if ((tag & 7) == 4)
            {
                // Abort on any end group tag.
                return;
            }
            switch (tag)
            {
                default:
                    _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                case 10:
                    {
                        OrderLineUid = input.ReadString();
                        break;
                    }
                case 16:
                    {
                        ProductId = input.ReadInt64();
                        break;
                    }
                case 26:
                    {
                        ProductName = input.ReadString();
                        break;
                    }
                case 32:
                    {
                        LotId = input.ReadInt64();
                        break;
                    }
                case 42:
                    {
                        LotNo = input.ReadString();
                        break;
                    }
                case 50:
                    {
                        Miktar = input.ReadString();
                        break;
                    }
                case 58:
                    {
                        Sebep = input.ReadString();
                        break;
                    }
                case 64:
                    {
                        Kritik = input.ReadBool();
                        break;
                    }
            }
        }
    }

}
[System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class LotReallocateRequest : Google.Protobuf.IMessage<LotReallocateRequest>, Google.Protobuf.IMessage, System.IEquatable<LotReallocateRequest>, Google.Protobuf.IDeepCloneable<LotReallocateRequest>, Google.Protobuf.IBufferMessage
{
    private static readonly Google.Protobuf.MessageParser<LotReallocateRequest> _parser = new Google.Protobuf.MessageParser<LotReallocateRequest>(() => new LotReallocateRequest());
    private Google.Protobuf.UnknownFieldSet _unknownFields;

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static Google.Protobuf.MessageParser<LotReallocateRequest> Parser
    {
        get { return _parser; }
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static Google.Protobuf.Reflection.MessageDescriptor Descriptor
    {
        get { return StokReflection.Descriptor.MessageTypes[66]; }
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor
    {
        get { return Descriptor; }
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public LotReallocateRequest()
    {
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public LotReallocateRequest(LotReallocateRequest other) : this()
    {
        orderLineUid_ = other.orderLineUid_;
        _unknownFields = Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public LotReallocateRequest Clone()
    {
        return new LotReallocateRequest(this);
    }

    /// <summary>Field number for the "order_line_uid" field.</summary>
    public const int OrderLineUidFieldNumber = 1;
    private string orderLineUid_ = "";

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string OrderLineUid
    {
        get { return orderLineUid_; }
        set { orderLineUid_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other)
    {
        return Equals(other as LotReallocateRequest);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(LotReallocateRequest other)
    {
        if (ReferenceEquals(other, null))
        {
            return false;
        }
        if (ReferenceEquals(other, this))
        {
            return true;
        }
        if (OrderLineUid != other.OrderLineUid) return false;
        return Equals(_unknownFields, other._unknownFields);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        int hash = 1;
        if (OrderLineUid.Length != 0) hash ^= OrderLineUid.GetHashCode();
        if (_unknownFields != null)
        {
            hash ^= _unknownFields.GetHashCode();
        }
        return hash;
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString()
    {
        return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(Google.Protobuf.CodedOutputStream output)
    {
        output.WriteRawMessage(this);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void Google.Protobuf.IBufferMessage.InternalWriteTo(ref Google.Protobuf.WriteContext output)
    {
        if (OrderLineUid.Length != 0)
        {
            output.WriteRawTag(10);
            output.WriteString(OrderLineUid);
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
        if (OrderLineUid.Length != 0)
        {
            size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(OrderLineUid);
        }
        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(LotReallocateRequest other)
    {
        if (other == null)
        {
            return;
        }
        if (other.OrderLineUid.Length != 0)
        {
            OrderLineUid = other.OrderLineUid;
        }
        _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(Google.Protobuf.CodedInputStream input)
    {
        input.ReadRawMessage(this);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void Google.Protobuf.IBufferMessage.InternalMergeFrom(ref Google.Protobuf.ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            if ((tag & 7) == 4)
            {
                // Abort on any end group tag.
                return;
            }
            switch (tag)
            {
                default:
                    _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                case 10:
                    {
                        OrderLineUid = input.ReadString();
                        break;
                    }
            }
        }
    }

}
[System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class LotReallocateResponse : Google.Protobuf.IMessage<LotReallocateResponse>, Google.Protobuf.IMessage, System.IEquatable<LotReallocateResponse>, Google.Protobuf.IDeepCloneable<LotReallocateResponse>, Google.Protobuf.IBufferMessage
{
    private static readonly Google.Protobuf.MessageParser<LotReallocateResponse> _parser = new Google.Protobuf.MessageParser<LotReallocateResponse>(() => new LotReallocateResponse());
    private Google.Protobuf.UnknownFieldSet _unknownFields;

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static Google.Protobuf.MessageParser<LotReallocateResponse> Parser
    {
        get { return _parser; }
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static Google.Protobuf.Reflection.MessageDescriptor Descriptor
    {
        get { return StokReflection.Descriptor.MessageTypes[67]; }
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor
    {
        get { return Descriptor; }
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public LotReallocateResponse()
    {
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public LotReallocateResponse(LotReallocateResponse other) : this()
    {
        allocations_ = other.allocations_.Clone();
        _unknownFields = Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public LotReallocateResponse Clone()
    {
        return new LotReallocateResponse(this);
    }

    /// <summary>Field number for the "allocations" field.</summary>
    public const int AllocationsFieldNumber = 1;
    private static readonly Google.Protobuf.FieldCodec<LotAllocation> _repeated_allocations_codec
        = Google.Protobuf.FieldCodec.ForMessage(10, LotAllocation.Parser);
    private readonly Google.Protobuf.Collections.RepeatedField<LotAllocation> allocations_ = new Google.Protobuf.Collections.RepeatedField<LotAllocation>();

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Google.Protobuf.Collections.RepeatedField<LotAllocation> Allocations
    {
        get { return allocations_; }
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other)
    {
        return Equals(other as LotReallocateResponse);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(LotReallocateResponse other)
    {
        if (ReferenceEquals(other, null))
        {
            return false;
        }
        if (ReferenceEquals(other, this))
        {
            return true;
        }
        if (!allocations_.Equals(other.allocations_)) return false;
        return Equals(_unknownFields, other._unknownFields);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        int hash = 1;
        hash ^= allocations_.GetHashCode();
        if (_unknownFields != null)
        {
            hash ^= _unknownFields.GetHashCode();
        }
        return hash;
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString()
    {
        return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(Google.Protobuf.CodedOutputStream output)
    {
        output.WriteRawMessage(this);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void Google.Protobuf.IBufferMessage.InternalWriteTo(ref Google.Protobuf.WriteContext output)
    {
        allocations_.WriteTo(ref output, _repeated_allocations_codec);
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
        size += allocations_.CalculateSize(_repeated_allocations_codec);
        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(LotReallocateResponse other)
    {
        if (other == null)
        {
            return;
        }
        allocations_.Add(other.allocations_);
        _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(Google.Protobuf.CodedInputStream input)
    {
        input.ReadRawMessage(this);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void Google.Protobuf.IBufferMessage.InternalMergeFrom(ref Google.Protobuf.ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            if ((tag & 7) == 4)
            {
                // Abort on any end group tag.
                return;
            }
            switch (tag)
            {
                default:
                    _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                case 10:
                    {
                        allocations_.AddEntriesFrom(ref input, _repeated_allocations_codec);
                        break;
                    }
            }
        }
    }

}
