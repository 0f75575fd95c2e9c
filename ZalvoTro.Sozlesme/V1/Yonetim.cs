using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

namespace ZalvoTro.Sozlesme.V1;

[DebuggerDisplay("{ToString(),nq}")]
[DebuggerNonUserCode]
[GeneratedCode("protoc", null)]
public sealed class VatDepartmentListRequest : IMessage<VatDepartmentListRequest>, IBufferMessage
{
    private static readonly MessageParser<VatDepartmentListRequest> _parser =
        new MessageParser<VatDepartmentListRequest>(() => new VatDepartmentListRequest());

    private UnknownFieldSet _unknownFields;

    public static MessageParser<VatDepartmentListRequest> Parser => _parser;

    public static MessageDescriptor Descriptor => YonetimReflection.Descriptor.MessageTypes[6];

    MessageDescriptor IMessage.Descriptor => Descriptor;

    public VatDepartmentListRequest()
    {
    }

    public VatDepartmentListRequest(VatDepartmentListRequest other) : this()
    {
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    public VatDepartmentListRequest Clone() => new VatDepartmentListRequest(this);

    public override bool Equals(object other) => Equals(other as VatDepartmentListRequest);

    public bool Equals(VatDepartmentListRequest other)
    {
        if (other is null)
        {
            return false;
        }

        if (ReferenceEquals(other, this))
        {
            return true;
        }

        return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode()
    {
        var hash = 1;
        if (_unknownFields != null)
        {
            hash ^= _unknownFields.GetHashCode();
        }

        return hash;
    }

    public override string ToString() => JsonFormatter.ToDiagnosticString(this);

    public void WriteTo(CodedOutputStream output)
    {
        output.WriteRawMessage(this);
    }

    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        _unknownFields?.WriteTo(ref output);
    }

    public int CalculateSize()
    {
        var size = 0;
        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }

        return size;
    }

    public void MergeFrom(VatDepartmentListRequest other)
    {
        if (other is null)
        {
            return;
        }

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
            if ((tag & 7) == 4)
            {
                return;
            }

            _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
        }
    }
}

[DebuggerDisplay("{ToString(),nq}")]
[DebuggerNonUserCode]
[GeneratedCode("protoc", null)]
public sealed class VatDepartmentListResponse : IMessage<VatDepartmentListResponse>, IBufferMessage
{
    public const int DepartmentsFieldNumber = 1;

    private static readonly MessageParser<VatDepartmentListResponse> _parser =
        new MessageParser<VatDepartmentListResponse>(() => new VatDepartmentListResponse());

    private static readonly FieldCodec<VatDepartment> _repeated_departments_codec =
        FieldCodec.ForMessage(10, VatDepartment.Parser);

    private readonly RepeatedField<VatDepartment> departments_ = new RepeatedField<VatDepartment>();
    private UnknownFieldSet _unknownFields;

    public static MessageParser<VatDepartmentListResponse> Parser => _parser;

    public static MessageDescriptor Descriptor => YonetimReflection.Descriptor.MessageTypes[7];

    MessageDescriptor IMessage.Descriptor => Descriptor;

    public VatDepartmentListResponse()
    {
    }

    public VatDepartmentListResponse(VatDepartmentListResponse other) : this()
    {
        departments_ = other.departments_.Clone();
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    public VatDepartmentListResponse Clone() => new VatDepartmentListResponse(this);

    public RepeatedField<VatDepartment> Departments => departments_;

    public override bool Equals(object other) => Equals(other as VatDepartmentListResponse);

    public bool Equals(VatDepartmentListResponse other)
    {
        if (other is null)
        {
            return false;
        }

        if (ReferenceEquals(other, this))
        {
            return true;
        }

        if (!departments_.Equals(other.departments_))
        {
            return false;
        }

        return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode()
    {
        var hash = 1;
        hash ^= departments_.GetHashCode();
        if (_unknownFields != null)
        {
            hash ^= _unknownFields.GetHashCode();
        }

        return hash;
    }

    public override string ToString() => JsonFormatter.ToDiagnosticString(this);

    public void WriteTo(CodedOutputStream output)
    {
        output.WriteRawMessage(this);
    }

    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        departments_.WriteTo(ref output, _repeated_departments_codec);
        _unknownFields?.WriteTo(ref output);
    }

    public int CalculateSize()
    {
        var size = 0;
        size += departments_.CalculateSize(_repeated_departments_codec);
        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }

        return size;
    }

    public void MergeFrom(VatDepartmentListResponse other)
    {
        if (other is null)
        {
            return;
        }

        departments_.Add(other.departments_);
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
            if ((tag & 7) == 4)
            {
                return;
            }

            switch (tag)
            {
                case 10:
                    departments_.AddEntriesFrom(ref input, _repeated_departments_codec);
                    break;
                default:
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
            }
        }
    }
}

[DebuggerDisplay("{ToString(),nq}")]
[DebuggerNonUserCode]
[GeneratedCode("protoc", null)]
public sealed class VatDepartment : IMessage<VatDepartment>, IBufferMessage
{
    public const int IdFieldNumber = 1;
    public const int UidFieldNumber = 2;
    public const int VatNameFieldNumber = 3;
    public const int VatCodeFieldNumber = 4;
    public const int VatRateFieldNumber = 5;
    public const int StatusFieldNumber = 6;
    public const int UsageCountFieldNumber = 7;

    private static readonly MessageParser<VatDepartment> _parser =
        new MessageParser<VatDepartment>(() => new VatDepartment());

    private static readonly string VatCodeDefaultValue = "";

    private UnknownFieldSet _unknownFields;
    private long id_;
    private string uid_ = "";
    private string vatName_ = "";
    private string vatCode_;
    private int vatRate_;
    private bool status_;
    private long usageCount_;

    public static MessageParser<VatDepartment> Parser => _parser;

    public static MessageDescriptor Descriptor => YonetimReflection.Descriptor.MessageTypes[8];

    MessageDescriptor IMessage.Descriptor => Descriptor;

    public VatDepartment()
    {
    }

    public VatDepartment(VatDepartment other) : this()
    {
        id_ = other.id_;
        uid_ = other.uid_;
        vatName_ = other.vatName_;
        vatCode_ = other.vatCode_;
        vatRate_ = other.vatRate_;
        status_ = other.status_;
        usageCount_ = other.usageCount_;
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    public VatDepartment Clone() => new VatDepartment(this);

    public long Id
    {
        get => id_;
        set => id_ = value;
    }

    public string Uid
    {
        get => uid_;
        set => uid_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    public string VatName
    {
        get => vatName_;
        set => vatName_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    public string VatCode
    {
        get => vatCode_ ?? VatCodeDefaultValue;
        set => vatCode_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    public bool HasVatCode => vatCode_ != null;

    public void ClearVatCode()
    {
        vatCode_ = null;
    }

    public int VatRate
    {
        get => vatRate_;
        set => vatRate_ = value;
    }

    public bool Status
    {
        get => status_;
        set => status_ = value;
    }

    public long UsageCount
    {
        get => usageCount_;
        set => usageCount_ = value;
    }

    public override bool Equals(object other) => Equals(other as VatDepartment);

    public bool Equals(VatDepartment other)
    {
        if (other is null)
        {
            return false;
        }

        if (ReferenceEquals(other, this))
        {
            return true;
        }

        if (Id != other.Id) return false;
        if (Uid != other.Uid) return false;
        if (VatName != other.VatName) return false;
        if (VatCode != other.VatCode) return false;
        if (VatRate != other.VatRate) return false;
        if (Status != other.Status) return false;
        if (UsageCount != other.UsageCount) return false;

        return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode()
    {
        var hash = 1;
        if (Id != 0L) hash ^= Id.GetHashCode();
        if (Uid.Length != 0) hash ^= Uid.GetHashCode();
        if (VatName.Length != 0) hash ^= VatName.GetHashCode();
        if (HasVatCode) hash ^= VatCode.GetHashCode();
        if (VatRate != 0) hash ^= VatRate.GetHashCode();
        if (Status) hash ^= Status.GetHashCode();
        if (UsageCount != 0L) hash ^= UsageCount.GetHashCode();
        if (_unknownFields != null)
        {
            hash ^= _unknownFields.GetHashCode();
        }

        return hash;
    }

    public override string ToString() => JsonFormatter.ToDiagnosticString(this);

    public void WriteTo(CodedOutputStream output)
    {
        output.WriteRawMessage(this);
    }

    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        if (Id != 0L)
        {
            output.WriteRawTag(8);
            output.WriteInt64(Id);
        }

        if (Uid.Length != 0)
        {
            output.WriteRawTag(18);
            output.WriteString(Uid);
        }

        if (VatName.Length != 0)
        {
            output.WriteRawTag(26);
            output.WriteString(VatName);
        }

        if (HasVatCode)
        {
            output.WriteRawTag(34);
            output.WriteString(VatCode);
        }

        if (VatRate != 0)
        {
            output.WriteRawTag(40);
            output.WriteInt32(VatRate);
        }

        if (Status)
        {
            output.WriteRawTag(48);
            output.WriteBool(Status);
        }

        if (UsageCount != 0L)
        {
            output.WriteRawTag(56);
            output.WriteInt64(UsageCount);
        }

        _unknownFields?.WriteTo(ref output);
    }

    public int CalculateSize()
    {
        var size = 0;
        if (Id != 0L)
        {
            size += 1 + CodedOutputStream.ComputeInt64Size(Id);
        }

        if (Uid.Length != 0)
        {
            size += 1 + CodedOutputStream.ComputeStringSize(Uid);
        }

        if (VatName.Length != 0)
        {
            size += 1 + CodedOutputStream.ComputeStringSize(VatName);
        }

        if (HasVatCode)
        {
            size += 1 + CodedOutputStream.ComputeStringSize(VatCode);
        }

        if (VatRate != 0)
        {
            size += 1 + CodedOutputStream.ComputeInt32Size(VatRate);
        }

        if (Status)
        {
            size += 1 + 1;
        }

        if (UsageCount != 0L)
        {
            size += 1 + CodedOutputStream.ComputeInt64Size(UsageCount);
        }

        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }

        return size;
    }

    public void MergeFrom(VatDepartment other)
    {
        if (other is null)
        {
            return;
        }

        if (other.Id != 0L)
        {
            Id = other.Id;
        }

        if (other.Uid.Length != 0)
        {
            Uid = other.Uid;
        }

        if (other.VatName.Length != 0)
        {
            VatName = other.VatName;
        }

        if (other.HasVatCode)
        {
            VatCode = other.VatCode;
        }

        if (other.VatRate != 0)
        {
            VatRate = other.VatRate;
        }

        if (other.Status)
        {
            Status = other.Status;
        }

        if (other.UsageCount != 0L)
        {
            UsageCount = other.UsageCount;
        }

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
            if ((tag & 7) == 4)
            {
                return;
            }

            switch (tag)
            {
                case 8:
                    Id = input.ReadInt64();
                    break;
                case 18:
                    Uid = input.ReadString();
                    break;
                case 26:
                    VatName = input.ReadString();
                    break;
                case 34:
                    VatCode = input.ReadString();
                    break;
                case 40:
                    VatRate = input.ReadInt32();
                    break;
                case 48:
                    Status = input.ReadBool();
                    break;
                case 56:
                    UsageCount = input.ReadInt64();
                    break;
                default:
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
            }
        }
    }
}

[DebuggerDisplay("{ToString(),nq}")]
[DebuggerNonUserCode]
[GeneratedCode("protoc", null)]
public sealed class GeneralSettingsRequest : IMessage<GeneralSettingsRequest>, IBufferMessage
{
    private static readonly MessageParser<GeneralSettingsRequest> _parser =
        new MessageParser<GeneralSettingsRequest>(() => new GeneralSettingsRequest());

    private UnknownFieldSet _unknownFields;

    public static MessageParser<GeneralSettingsRequest> Parser => _parser;

    public static MessageDescriptor Descriptor => YonetimReflection.Descriptor.MessageTypes[9];

    MessageDescriptor IMessage.Descriptor => Descriptor;

    public GeneralSettingsRequest()
    {
    }

    public GeneralSettingsRequest(GeneralSettingsRequest other) : this()
    {
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    public GeneralSettingsRequest Clone() => new GeneralSettingsRequest(this);

    public override bool Equals(object other) => Equals(other as GeneralSettingsRequest);

    public bool Equals(GeneralSettingsRequest other)
    {
        if (other is null)
        {
            return false;
        }

        if (ReferenceEquals(other, this))
        {
            return true;
        }

        return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode()
    {
        var hash = 1;
        if (_unknownFields != null)
        {
            hash ^= _unknownFields.GetHashCode();
        }

        return hash;
    }

    public override string ToString() => JsonFormatter.ToDiagnosticString(this);

    public void WriteTo(CodedOutputStream output)
    {
        output.WriteRawMessage(this);
    }

    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        _unknownFields?.WriteTo(ref output);
    }

    public int CalculateSize()
    {
        var size = 0;
        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }

        return size;
    }

    public void MergeFrom(GeneralSettingsRequest other)
    {
        if (other is null)
        {
            return;
        }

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
            if ((tag & 7) == 4)
            {
                return;
            }

            _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
        }
    }
}
