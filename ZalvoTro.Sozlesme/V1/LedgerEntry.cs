/*
 * Holds one account statement line as a protobuf message and converts it to and from the protobuf
 * binary wire format. Values live in private backing fields behind properties. Six of the text
 * fields keep a null backing field to record whether they were set at all, while the other strings
 * treat an empty string as absent. Writing goes through WriteTo into InternalWriteTo, and
 * CalculateSize must predict exactly the bytes that method emits, since both test the same
 * conditions field by field. Reading goes through Parser or MergeFrom into InternalMergeFrom,
 * which dispatches on each tag and keeps unrecognised fields in _unknownFields so they are written
 * back out.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;
using pbwkt = global::Google.Protobuf.WellKnownTypes;

namespace ZalvoTro.Sozlesme.V1;

/// <summary>
/// Debugger windows show the JSON text from ToString instead of the type name. Implementing
/// IBufferMessage lets the library write and read this message through span-based contexts as well
/// as streams.
/// </summary>
[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class LedgerEntry : pb::IMessage<LedgerEntry>, pb::IBufferMessage
{
    /// <summary>
    /// The factory lambda gives each parse its own new empty LedgerEntry, which InternalMergeFrom
    /// then fills, so parsed messages never share field state.
    /// </summary>
    private static readonly pb::MessageParser<LedgerEntry> _parser = new pb::MessageParser<LedgerEntry>(() => new LedgerEntry());
    /// <summary>
    /// Holds fields read off the wire whose tags this message does not know. It stays null until
    /// such a field appears, and every method below checks for null before using it.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<LedgerEntry> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor
    {
        // The descriptor is picked by position, index 11 in the message list of the
        // MuhasebeReflection file descriptor, so it follows the order in which messages are
        // declared there rather than the message name.
        get { return MuhasebeReflection.Descriptor.MessageTypes[11]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor
    {
        get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public LedgerEntry()
    {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public LedgerEntry(LedgerEntry other) : this()
    {
        // Timestamp is a mutable message, so it is cloned to keep the copy independent; the
        // strings and the int are immutable and can be shared. Copying the raw backing fields, not
        // the properties, keeps null in the six presence-tracked strings, so the Has* answers stay
        // the same on the copy.
        issueDate_ = other.issueDate_ != null ? other.issueDate_.Clone() : null;
        entryNo_ = other.entryNo_;
        docNum_ = other.docNum_;
        description_ = other.description_;
        partnerName_ = other.partnerName_;
        debit_ = other.debit_;
        credit_ = other.credit_;
        runningBalance_ = other.runningBalance_;
        transUid_ = other.transUid_;
        transType_ = other.transType_;
        remainingAmount_ = other.remainingAmount_;
        partnerLabel_ = other.partnerLabel_;
        generalLabel_ = other.generalLabel_;
        responsibilityCenter_ = other.responsibilityCenter_;
        projectCode_ = other.projectCode_;
        // Unknown fields are cloned too, so a copy serializes with the same extra fields as its
        // source.
        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public LedgerEntry Clone()
    {
        // Deep copy through the copy constructor: changing the clone's IssueDate does not touch
        // this entry's date.
        return new LedgerEntry(this);
    }

    /// <summary>
    /// Each field number fixes the wire tag used further down, computed as field number times eight
    /// plus the wire type; field 1 sent as length-delimited data (type 2) gives tag 10.
    /// </summary>
    public const int IssueDateFieldNumber = 1;
    private pbwkt::Timestamp issueDate_;
    /// <summary>
    /// The setter takes null without a check; null means no date, and then the field is neither
    /// hashed, sized nor written.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbwkt::Timestamp IssueDate
    {
        get { return issueDate_; }
        set { issueDate_ = value; }
    }

    public const int EntryNoFieldNumber = 2;
    /// <summary>
    /// Plain string field: it starts empty and can never be null, so an empty string counts as
    /// unset and is not sent.
    /// </summary>
    private string entryNo_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string EntryNo
    {
        get { return entryNo_; }
        // CheckNotNull throws ArgumentNullException on null, so callers must pass an empty string
        // to blank this field.
        set { entryNo_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    public const int DocNumFieldNumber = 3;
    private string docNum_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string DocNum
    {
        get { return docNum_; }
        set { docNum_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    public const int DescriptionFieldNumber = 4;
    /// <summary>
    /// Presence-tracked field: the backing field stays null while unset and the getter falls back
    /// to this empty default, so readers never see null.
    /// </summary>
    private static readonly string DescriptionDefaultValue = "";
    private string description_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Description
    {
        get { return description_ ?? DescriptionDefaultValue; }
        set { description_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
    }
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasDescription
    {
        // True once any value, even an empty string, has been assigned or parsed; only
        // ClearDescription makes it false again. An explicitly set empty description is still
        // written as tag 34 with length 0, unlike an empty EntryNo.
        get { return description_ != null; }
    }
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearDescription()
    {
        // Clearing is the only way back to the unset state, because the setter refuses null.
        description_ = null;
    }

    public const int PartnerNameFieldNumber = 5;
    /// <summary>
    /// Same presence rules as Description: HasPartnerName and ClearPartnerName work on whether
    /// partnerName_ is null.
    /// </summary>
    private static readonly string PartnerNameDefaultValue = "";
    private string partnerName_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string PartnerName
    {
        get { return partnerName_ ?? PartnerNameDefaultValue; }
        set { partnerName_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
    }
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasPartnerName
    {
        get { return partnerName_ != null; }
    }
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearPartnerName()
    {
        partnerName_ = null;
    }

    public const int DebitFieldNumber = 6;
    /// <summary>
    /// Debit, Credit, RunningBalance and RemainingAmount hold amounts as text, so this class does
    /// no parsing, rounding or sign check on them, and equality is textual: "10.0" and "10.00" are
    /// different values here.
    /// </summary>
    private string debit_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Debit
    {
        get { return debit_; }
        set { debit_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    public const int CreditFieldNumber = 7;
    private string credit_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Credit
    {
        get { return credit_; }
        set { credit_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    public const int RunningBalanceFieldNumber = 8;
    private string runningBalance_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string RunningBalance
    {
        get { return runningBalance_; }
        set { runningBalance_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    public const int TransUidFieldNumber = 9;
    private string transUid_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string TransUid
    {
        get { return transUid_; }
        set { transUid_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    public const int TransTypeFieldNumber = 10;
    /// <summary>
    /// Plain int32 with zero as default; zero is never written, so a receiver reads a zero and an
    /// absent TransType alike.
    /// </summary>
    private int transType_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int TransType
    {
        get { return transType_; }
        set { transType_ = value; }
    }

    public const int RemainingAmountFieldNumber = 11;
    private string remainingAmount_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string RemainingAmount
    {
        get { return remainingAmount_; }
        set { remainingAmount_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    public const int PartnerLabelFieldNumber = 12;
    /// <summary>
    /// PartnerLabel, GeneralLabel, ResponsibilityCenter and ProjectCode follow the Description
    /// pattern: null backing field while unset, empty default in the getter, and Has* and Clear*
    /// members for presence.
    /// </summary>
    private static readonly string PartnerLabelDefaultValue = "";
    private string partnerLabel_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string PartnerLabel
    {
        get { return partnerLabel_ ?? PartnerLabelDefaultValue; }
        set { partnerLabel_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
    }
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasPartnerLabel
    {
        get { return partnerLabel_ != null; }
    }
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearPartnerLabel()
    {
        partnerLabel_ = null;
    }

    public const int GeneralLabelFieldNumber = 13;
    private static readonly string GeneralLabelDefaultValue = "";
    private string generalLabel_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string GeneralLabel
    {
        get { return generalLabel_ ?? GeneralLabelDefaultValue; }
        set { generalLabel_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
    }
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasGeneralLabel
    {
        get { return generalLabel_ != null; }
    }
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearGeneralLabel()
    {
        generalLabel_ = null;
    }

    public const int ResponsibilityCenterFieldNumber = 14;
    private static readonly string ResponsibilityCenterDefaultValue = "";
    private string responsibilityCenter_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ResponsibilityCenter
    {
        get { return responsibilityCenter_ ?? ResponsibilityCenterDefaultValue; }
        set { responsibilityCenter_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
    }
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasResponsibilityCenter
    {
        get { return responsibilityCenter_ != null; }
    }
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearResponsibilityCenter()
    {
        responsibilityCenter_ = null;
    }

    public const int ProjectCodeFieldNumber = 15;
    private static readonly string ProjectCodeDefaultValue = "";
    private string projectCode_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ProjectCode
    {
        get { return projectCode_ ?? ProjectCodeDefaultValue; }
        set { projectCode_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
    }
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasProjectCode
    {
        get { return projectCode_ != null; }
    }
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearProjectCode()
    {
        projectCode_ = null;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other)
    {
        // Any object that is not a LedgerEntry, including null, becomes null through the cast and
        // so compares unequal.
        return Equals(other as LedgerEntry);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(LedgerEntry other)
    {
        if (ReferenceEquals(other, null))
        {
            return false;
        }
        if (ReferenceEquals(other, this))
        {
            return true;
        }
        // object.Equals treats two null dates as equal and otherwise uses the Timestamp's value
        // comparison, so two separate instances with the same seconds and nanos match.
        if (!object.Equals(IssueDate, other.IssueDate)) return false;
        if (EntryNo != other.EntryNo) return false;
        if (DocNum != other.DocNum) return false;
        if (Description != other.Description) return false;
        if (PartnerName != other.PartnerName) return false;
        if (Debit != other.Debit) return false;
        if (Credit != other.Credit) return false;
        if (RunningBalance != other.RunningBalance) return false;
        if (TransUid != other.TransUid) return false;
        if (TransType != other.TransType) return false;
        if (RemainingAmount != other.RemainingAmount) return false;
        if (PartnerLabel != other.PartnerLabel) return false;
        if (GeneralLabel != other.GeneralLabel) return false;
        if (ResponsibilityCenter != other.ResponsibilityCenter) return false;
        if (ProjectCode != other.ProjectCode) return false;
        // Unknown fields count too, so two entries with equal known fields still differ if one
        // carried fields this message does not recognise.
        return object.Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        // Starts at 1 and XORs in the hash of every field that would be written, so default-valued
        // fields leave the result unchanged. XOR ignores order, so DocNum "A" with TransUid "B"
        // hashes the same as DocNum "B" with TransUid "A".
        int hash = 1;
        if (issueDate_ != null) hash ^= IssueDate.GetHashCode();
        if (EntryNo.Length != 0) hash ^= EntryNo.GetHashCode();
        if (DocNum.Length != 0) hash ^= DocNum.GetHashCode();
        if (HasDescription) hash ^= Description.GetHashCode();
        if (HasPartnerName) hash ^= PartnerName.GetHashCode();
        if (Debit.Length != 0) hash ^= Debit.GetHashCode();
        if (Credit.Length != 0) hash ^= Credit.GetHashCode();
        if (RunningBalance.Length != 0) hash ^= RunningBalance.GetHashCode();
        if (TransUid.Length != 0) hash ^= TransUid.GetHashCode();
        if (TransType != 0) hash ^= TransType.GetHashCode();
        if (RemainingAmount.Length != 0) hash ^= RemainingAmount.GetHashCode();
        if (HasPartnerLabel) hash ^= PartnerLabel.GetHashCode();
        if (HasGeneralLabel) hash ^= GeneralLabel.GetHashCode();
        if (HasResponsibilityCenter) hash ^= ResponsibilityCenter.GetHashCode();
        if (HasProjectCode) hash ^= ProjectCode.GetHashCode();
        if (_unknownFields != null)
        {
            hash ^= _unknownFields.GetHashCode();
        }
        return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString()
    {
        // Renders the message as JSON text through JsonFormatter; the DebuggerDisplay attribute on
        // the class shows this same text.
        return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output)
    {
        // WriteRawMessage hands control to InternalWriteTo below with a write context over the
        // stream.
        output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
    {
        // Fields go out in field-number order, each as a one-byte tag followed by its value; the
        // tag is field number times eight plus wire type, for example 18 for field 2 and 122 for
        // field 15, both strings.
        if (issueDate_ != null)
        {
            output.WriteRawTag(10);
            // WriteMessage puts the Timestamp's length before its own bytes, which is why field 1
            // uses the length-delimited tag 10.
            output.WriteMessage(IssueDate);
        }
        if (EntryNo.Length != 0)
        {
            output.WriteRawTag(18);
            output.WriteString(EntryNo);
        }
        if (DocNum.Length != 0)
        {
            output.WriteRawTag(26);
            output.WriteString(DocNum);
        }
        // Presence-tracked strings are written whenever they are set, even if empty, while plain
        // strings such as EntryNo are written only when non-empty.
        if (HasDescription)
        {
            output.WriteRawTag(34);
            output.WriteString(Description);
        }
        if (HasPartnerName)
        {
            output.WriteRawTag(42);
            output.WriteString(PartnerName);
        }
        if (Debit.Length != 0)
        {
            output.WriteRawTag(50);
            output.WriteString(Debit);
        }
        if (Credit.Length != 0)
        {
            output.WriteRawTag(58);
            output.WriteString(Credit);
        }
        if (RunningBalance.Length != 0)
        {
            output.WriteRawTag(66);
            output.WriteString(RunningBalance);
        }
        if (TransUid.Length != 0)
        {
            output.WriteRawTag(74);
            output.WriteString(TransUid);
        }
        if (TransType != 0)
        {
            // Tag 80 is field 10 with wire type 0, a varint; a negative TransType is sign-extended
            // and takes ten bytes.
            output.WriteRawTag(80);
            output.WriteInt32(TransType);
        }
        if (RemainingAmount.Length != 0)
        {
            output.WriteRawTag(90);
            output.WriteString(RemainingAmount);
        }
        if (HasPartnerLabel)
        {
            output.WriteRawTag(98);
            output.WriteString(PartnerLabel);
        }
        if (HasGeneralLabel)
        {
            output.WriteRawTag(106);
            output.WriteString(GeneralLabel);
        }
        if (HasResponsibilityCenter)
        {
            output.WriteRawTag(114);
            output.WriteString(ResponsibilityCenter);
        }
        if (HasProjectCode)
        {
            output.WriteRawTag(122);
            output.WriteString(ProjectCode);
        }
        if (_unknownFields != null)
        {
            // Unknown fields are emitted after all known fields.
            _unknownFields.WriteTo(ref output);
        }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        // Must count exactly what InternalWriteTo writes, condition for condition, because the
        // total is used for buffer sizes and length prefixes; a field added to one method and not
        // the other corrupts the output.
        int size = 0;
        if (issueDate_ != null)
        {
            // The leading 1 is the tag byte: every tag here is at most 122, below 128, so it fits
            // in one varint byte.
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(IssueDate);
        }
        if (EntryNo.Length != 0)
        {
            // ComputeStringSize counts the UTF-8 bytes plus their length prefix: EntryNo "A-17" is
            // 4 bytes plus 1 length byte, so this field adds 1 + 5 = 6 bytes.
            size += 1 + pb::CodedOutputStream.ComputeStringSize(EntryNo);
        }
        if (DocNum.Length != 0)
        {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(DocNum);
        }
        if (HasDescription)
        {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Description);
        }
        if (HasPartnerName)
        {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(PartnerName);
        }
        if (Debit.Length != 0)
        {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Debit);
        }
        if (Credit.Length != 0)
        {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Credit);
        }
        if (RunningBalance.Length != 0)
        {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(RunningBalance);
        }
        if (TransUid.Length != 0)
        {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(TransUid);
        }
        if (TransType != 0)
        {
            // A TransType of 3 adds 1 + 1 = 2 bytes; a TransType of -1 adds 1 + 10 = 11.
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(TransType);
        }
        if (RemainingAmount.Length != 0)
        {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(RemainingAmount);
        }
        if (HasPartnerLabel)
        {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(PartnerLabel);
        }
        if (HasGeneralLabel)
        {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(GeneralLabel);
        }
        if (HasResponsibilityCenter)
        {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(ResponsibilityCenter);
        }
        if (HasProjectCode)
        {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(ProjectCode);
        }
        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(LedgerEntry other)
    {
        // A null source is ignored, so merging null leaves this entry unchanged.
        if (other == null)
        {
            return;
        }
        // The date is merged into the Timestamp already held, not replaced, and a new one is
        // created only if none exists. Its non-zero parts overwrite: seconds 100 and nanos 5
        // merged with seconds 200 and nanos 0 give seconds 200 and nanos 5.
        if (other.issueDate_ != null)
        {
            if (issueDate_ == null)
            {
                IssueDate = new pbwkt::Timestamp();
            }
            IssueDate.MergeFrom(other.IssueDate);
        }
        // Plain fields copy only non-empty or non-zero values, so an empty EntryNo or a TransType
        // of 0 in the source never clears a value here.
        if (other.EntryNo.Length != 0)
        {
            EntryNo = other.EntryNo;
        }
        if (other.DocNum.Length != 0)
        {
            DocNum = other.DocNum;
        }
        // Presence-tracked fields copy whenever set, so an explicit empty Description in the
        // source does overwrite this one.
        if (other.HasDescription)
        {
            Description = other.Description;
        }
        if (other.HasPartnerName)
        {
            PartnerName = other.PartnerName;
        }
        if (other.Debit.Length != 0)
        {
            Debit = other.Debit;
        }
        if (other.Credit.Length != 0)
        {
            Credit = other.Credit;
        }
        if (other.RunningBalance.Length != 0)
        {
            RunningBalance = other.RunningBalance;
        }
        if (other.TransUid.Length != 0)
        {
            TransUid = other.TransUid;
        }
        if (other.TransType != 0)
        {
            TransType = other.TransType;
        }
        if (other.RemainingAmount.Length != 0)
        {
            RemainingAmount = other.RemainingAmount;
        }
        if (other.HasPartnerLabel)
        {
            PartnerLabel = other.PartnerLabel;
        }
        if (other.HasGeneralLabel)
        {
            GeneralLabel = other.GeneralLabel;
        }
        if (other.HasResponsibilityCenter)
        {
            ResponsibilityCenter = other.ResponsibilityCenter;
        }
        if (other.HasProjectCode)
        {
            ProjectCode = other.ProjectCode;
        }
        // Unknown fields from both sides are combined instead of the source replacing them.
        _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input)
    {
        // ReadRawMessage drives InternalMergeFrom below; reading merges into the existing values
        // and does not reset them first.
        input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
    {
        uint tag;
        // ReadTag returns 0 at the end of the input or of the current length limit, which ends the
        // loop.
        while ((tag = input.ReadTag()) != 0)
        {
            // Wire type 4 marks the end of a group; returning here lets the reader stop when this
            // message is read as a group.
            if ((tag & 7) == 4)
            {
                return;
            }
            // Cases match the whole tag, field number and wire type together, so a known field
            // sent with another wire type, such as 82 for field 10 as length-delimited data, falls
            // to default and is kept as an unknown field.
            switch (tag)
            {
                default:
                    // Unknown fields are saved rather than dropped, so they survive a
                    // read-and-write round trip through WriteTo.
                    _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                case 10:
                {
                    // A repeated tag 10 merges into the same Timestamp instead of replacing it.
                    if (issueDate_ == null)
                    {
                        IssueDate = new pbwkt::Timestamp();
                    }
                    input.ReadMessage(IssueDate);
                    break;
                }
                case 18:
                {
                    // For a repeated string tag the last value read wins; ReadString never returns
                    // null, so the setter's null check does not fire here.
                    EntryNo = input.ReadString();
                    break;
                }
                case 26:
                {
                    DocNum = input.ReadString();
                    break;
                }
                case 34:
                {
                    // Even an empty string read here sets HasDescription, matching how
                    // InternalWriteTo sends a set but empty value.
                    Description = input.ReadString();
                    break;
                }
                case 42:
                {
                    PartnerName = input.ReadString();
                    break;
                }
                case 50:
                {
                    Debit = input.ReadString();
                    break;
                }
                case 58:
                {
                    Credit = input.ReadString();
                    break;
                }
                case 66:
                {
                    RunningBalance = input.ReadString();
                    break;
                }
                case 74:
                {
                    TransUid = input.ReadString();
                    break;
                }
                case 80:
                {
                    // ReadInt32 reads a varint and keeps its low 32 bits, so the ten-byte form of
                    // a negative number comes back as the same negative value.
                    TransType = input.ReadInt32();
                    break;
                }
                case 90:
                {
                    RemainingAmount = input.ReadString();
                    break;
                }
                case 98:
                {
                    PartnerLabel = input.ReadString();
                    break;
                }
                case 106:
                {
                    GeneralLabel = input.ReadString();
                    break;
                }
                case 114:
                {
                    ResponsibilityCenter = input.ReadString();
                    break;
                }
                case 122:
                {
                    ProjectCode = input.ReadString();
                    break;
                }
            }
        }
    }
}
