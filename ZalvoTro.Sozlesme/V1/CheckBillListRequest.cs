/*
 * Holds the filter and paging request for listing cheques and notes, and converts it to and from
 * the Protocol Buffers binary format. Callers set the properties and fill States, then call
 * WriteTo; reading goes through Parser or MergeFrom, which run InternalMergeFrom tag by tag. Every
 * scalar is written only when it differs from its default (0, false or an empty string), so on the
 * wire an unset filter and a filter set to its default look the same. Equals, GetHashCode, the
 * copy constructor and MergeFrom all walk the same sixteen fields, plus any unknown fields kept
 * from parsing.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace ZalvoTro.Sozlesme.V1 {
#region Designer generated code

/// <summary>
/// The debugger shows the ToString output, which is the JSON diagnostic text, instead of the type
/// name.
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class CheckBillListRequest : pb::IMessage<CheckBillListRequest>
    , pb::IBufferMessage
{
  /// <summary>
  /// The parser is shared, and its factory makes an empty request for each parse to fill, so every
  /// parse starts from default values.
  /// </summary>
  private static readonly pb::MessageParser<CheckBillListRequest> _parser = new pb::MessageParser<CheckBillListRequest>(() => new CheckBillListRequest());
  /// <summary>
  /// Stays null until parsing meets a tag with no case below. Such fields are kept here and written
  /// back out, so data from a wider schema survives a read and write round trip.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<CheckBillListRequest> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // The descriptor is picked by position 7 in the CekSenetReflection message list, so it depends
    // on that list's order.
    get { return global::ZalvoTro.Sozlesme.V1.CekSenetReflection.Descriptor.MessageTypes[7]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public CheckBillListRequest() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public CheckBillListRequest(CheckBillListRequest other) : this() {
    state_ = other.state_;
    direction_ = other.direction_;
    query_ = other.query_;
    kind_ = other.kind_;
    states_ = other.states_.Clone();
    partnerId_ = other.partnerId_;
    accountId_ = other.accountId_;
    dueFrom_ = other.dueFrom_;
    dueTo_ = other.dueTo_;
    issueFrom_ = other.issueFrom_;
    issueTo_ = other.issueTo_;
    includeVoided_ = other.includeVoided_;
    page_ = other.page_;
    pageSize_ = other.pageSize_;
    legalActionOnly_ = other.legalActionOnly_;
    withTotals_ = other.withTotals_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public CheckBillListRequest Clone() {
    return new CheckBillListRequest(this);
  }

  /// <summary>Field number for the "state" field.</summary>
  public const int StateFieldNumber = 1;
  /// <summary>
  /// This is a plain int with no range check. Zero is the default and is never written, so a reader
  /// cannot tell zero from unset.
  /// </summary>
  private int state_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int State {
    get { return state_; }
    set {
      state_ = value;
    }
  }

  /// <summary>Field number for the "direction" field.</summary>
  public const int DirectionFieldNumber = 2;
  private int direction_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int Direction {
    get { return direction_; }
    set {
      direction_ = value;
    }
  }

  /// <summary>Field number for the "query" field.</summary>
  public const int QueryFieldNumber = 3;
  private string query_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string Query {
    get { return query_; }
    set {
      // CheckNotNull rejects null with an ArgumentNullException. Use an empty string to mean no
      // text; an empty string is also never written.
      query_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "kind" field.</summary>
  public const int KindFieldNumber = 4;
  private int kind_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int Kind {
    get { return kind_; }
    set {
      kind_ = value;
    }
  }

  /// <summary>Field number for the "states" field.</summary>
  public const int StatesFieldNumber = 5;
  /// <summary>
  /// The codec uses tag 42, which is field 5 with wire type 2. The list is therefore written
  /// packed: one tag, one byte length, then every value as a varint.
  /// </summary>
  private static readonly pb::FieldCodec<int> _repeated_states_codec
      = pb::FieldCodec.ForInt32(42);
  /// <summary>
  /// The field is read-only, so callers change the list through States and never replace it. An
  /// empty list writes nothing.
  /// </summary>
  private readonly pbc::RepeatedField<int> states_ = new pbc::RepeatedField<int>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public pbc::RepeatedField<int> States {
    get { return states_; }
  }

  /// <summary>Field number for the "partner_id" field.</summary>
  public const int PartnerIdFieldNumber = 6;
  private long partnerId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long PartnerId {
    get { return partnerId_; }
    set {
      partnerId_ = value;
    }
  }

  /// <summary>Field number for the "account_id" field.</summary>
  public const int AccountIdFieldNumber = 7;
  private long accountId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long AccountId {
    get { return accountId_; }
    set {
      accountId_ = value;
    }
  }

  /// <summary>Field number for the "due_from" field.</summary>
  public const int DueFromFieldNumber = 8;
  /// <summary>
  /// The date bounds are free-form strings. This class checks no format, and an empty string means
  /// not set.
  /// </summary>
  private string dueFrom_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string DueFrom {
    get { return dueFrom_; }
    set {
      dueFrom_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "due_to" field.</summary>
  public const int DueToFieldNumber = 9;
  private string dueTo_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string DueTo {
    get { return dueTo_; }
    set {
      dueTo_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "issue_from" field.</summary>
  public const int IssueFromFieldNumber = 10;
  private string issueFrom_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string IssueFrom {
    get { return issueFrom_; }
    set {
      issueFrom_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "issue_to" field.</summary>
  public const int IssueToFieldNumber = 11;
  private string issueTo_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string IssueTo {
    get { return issueTo_; }
    set {
      issueTo_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "include_voided" field.</summary>
  public const int IncludeVoidedFieldNumber = 12;
  private bool includeVoided_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool IncludeVoided {
    get { return includeVoided_; }
    set {
      includeVoided_ = value;
    }
  }

  /// <summary>Field number for the "page" field.</summary>
  public const int PageFieldNumber = 13;
  /// <summary>
  /// Page and PageSize are plain ints with no range checks here. Zero is the default and is left
  /// out of the output.
  /// </summary>
  private int page_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int Page {
    get { return page_; }
    set {
      page_ = value;
    }
  }

  /// <summary>Field number for the "page_size" field.</summary>
  public const int PageSizeFieldNumber = 14;
  private int pageSize_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int PageSize {
    get { return pageSize_; }
    set {
      pageSize_ = value;
    }
  }

  /// <summary>Field number for the "legal_action_only" field.</summary>
  public const int LegalActionOnlyFieldNumber = 15;
  private bool legalActionOnly_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool LegalActionOnly {
    get { return legalActionOnly_; }
    set {
      legalActionOnly_ = value;
    }
  }

  /// <summary>Field number for the "with_totals" field.</summary>
  public const int WithTotalsFieldNumber = 16;
  /// <summary>
  /// Field 16 is the first field whose tag needs two bytes, which is why it gets different write
  /// and size code below.
  /// </summary>
  private bool withTotals_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool WithTotals {
    get { return withTotals_; }
    set {
      withTotals_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    // The as cast turns any object that is not a CheckBillListRequest, including null, into null,
    // which then compares unequal.
    return Equals(other as CheckBillListRequest);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(CheckBillListRequest other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (State != other.State) return false;
    if (Direction != other.Direction) return false;
    if (Query != other.Query) return false;
    if (Kind != other.Kind) return false;
    if(!states_.Equals(other.states_)) return false;
    if (PartnerId != other.PartnerId) return false;
    if (AccountId != other.AccountId) return false;
    if (DueFrom != other.DueFrom) return false;
    if (DueTo != other.DueTo) return false;
    if (IssueFrom != other.IssueFrom) return false;
    if (IssueTo != other.IssueTo) return false;
    if (IncludeVoided != other.IncludeVoided) return false;
    if (Page != other.Page) return false;
    if (PageSize != other.PageSize) return false;
    if (LegalActionOnly != other.LegalActionOnly) return false;
    if (WithTotals != other.WithTotals) return false;
    // Unknown fields count too. Two requests with identical known fields are unequal if only one
    // kept extra unknown data from parsing.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    // Starts at 1 and XORs in the hash of each non-default field. Default fields add nothing, and
    // equal messages give equal hashes.
    int hash = 1;
    if (State != 0) hash ^= State.GetHashCode();
    if (Direction != 0) hash ^= Direction.GetHashCode();
    if (Query.Length != 0) hash ^= Query.GetHashCode();
    if (Kind != 0) hash ^= Kind.GetHashCode();
    // The list's hash is mixed in even when the list is empty, unlike the guarded scalars.
    hash ^= states_.GetHashCode();
    if (PartnerId != 0L) hash ^= PartnerId.GetHashCode();
    if (AccountId != 0L) hash ^= AccountId.GetHashCode();
    if (DueFrom.Length != 0) hash ^= DueFrom.GetHashCode();
    if (DueTo.Length != 0) hash ^= DueTo.GetHashCode();
    if (IssueFrom.Length != 0) hash ^= IssueFrom.GetHashCode();
    if (IssueTo.Length != 0) hash ^= IssueTo.GetHashCode();
    if (IncludeVoided != false) hash ^= IncludeVoided.GetHashCode();
    if (Page != 0) hash ^= Page.GetHashCode();
    if (PageSize != 0) hash ^= PageSize.GetHashCode();
    if (LegalActionOnly != false) hash ^= LegalActionOnly.GetHashCode();
    if (WithTotals != false) hash ^= WithTotals.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString() {
    // Produces JSON text for diagnostics only; it is not the wire format.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    // Hands off to InternalWriteTo through the buffer-based writer.
    output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Each field writes a fixed tag byte, (field number << 3) | wire type, then its value. State
    // is field 1 with varint type, which gives 8. Fields go out in field-number order.
    if (State != 0) {
      output.WriteRawTag(8);
      output.WriteInt32(State);
    }
    if (Direction != 0) {
      output.WriteRawTag(16);
      output.WriteInt32(Direction);
    }
    // Tag 26 is field 3 with wire type 2, so a byte length follows, then the UTF-8 bytes.
    if (Query.Length != 0) {
      output.WriteRawTag(26);
      output.WriteString(Query);
    }
    if (Kind != 0) {
      output.WriteRawTag(32);
      output.WriteInt32(Kind);
    }
    // Writes nothing when States is empty. Otherwise it writes tag 42, the byte length and the
    // packed varints.
    states_.WriteTo(ref output, _repeated_states_codec);
    if (PartnerId != 0L) {
      output.WriteRawTag(48);
      output.WriteInt64(PartnerId);
    }
    if (AccountId != 0L) {
      output.WriteRawTag(56);
      output.WriteInt64(AccountId);
    }
    if (DueFrom.Length != 0) {
      output.WriteRawTag(66);
      output.WriteString(DueFrom);
    }
    if (DueTo.Length != 0) {
      output.WriteRawTag(74);
      output.WriteString(DueTo);
    }
    if (IssueFrom.Length != 0) {
      output.WriteRawTag(82);
      output.WriteString(IssueFrom);
    }
    if (IssueTo.Length != 0) {
      output.WriteRawTag(90);
      output.WriteString(IssueTo);
    }
    if (IncludeVoided != false) {
      output.WriteRawTag(96);
      output.WriteBool(IncludeVoided);
    }
    if (Page != 0) {
      output.WriteRawTag(104);
      output.WriteInt32(Page);
    }
    if (PageSize != 0) {
      output.WriteRawTag(112);
      output.WriteInt32(PageSize);
    }
    if (LegalActionOnly != false) {
      output.WriteRawTag(120);
      output.WriteBool(LegalActionOnly);
    }
    if (WithTotals != false) {
      // Field 16 with varint type gives tag 128, which as a varint takes two bytes: 0x80, then
      // 0x01.
      output.WriteRawTag(128, 1);
      output.WriteBool(WithTotals);
    }
    if (_unknownFields != null) {
      // Unknown fields are written last, after all known fields.
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    // The output is sized from this result before writing, so it must match exactly what
    // InternalWriteTo emits. A field added to one method needs the same guard in the other.
    int size = 0;
    if (State != 0) {
      // Each field costs one tag byte plus the varint length of its value. For example, State 5
      // costs 1 + 1 = 2 bytes. A negative int32 is sign-extended to 10 value bytes, giving 11.
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(State);
    }
    if (Direction != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Direction);
    }
    if (Query.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(Query);
    }
    if (Kind != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Kind);
    }
    size += states_.CalculateSize(_repeated_states_codec);
    if (PartnerId != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(PartnerId);
    }
    if (AccountId != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(AccountId);
    }
    if (DueFrom.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(DueFrom);
    }
    if (DueTo.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(DueTo);
    }
    if (IssueFrom.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(IssueFrom);
    }
    if (IssueTo.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(IssueTo);
    }
    if (IncludeVoided != false) {
      // A bool costs one tag byte and one value byte.
      size += 1 + 1;
    }
    if (Page != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Page);
    }
    if (PageSize != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(PageSize);
    }
    if (LegalActionOnly != false) {
      size += 1 + 1;
    }
    if (WithTotals != false) {
      // Two tag bytes for field 16 plus one value byte, 3 in all.
      size += 2 + 1;
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(CheckBillListRequest other) {
    // A null source is ignored, and this message stays unchanged.
    if (other == null) {
      return;
    }
    // Only non-default values overwrite, so merging can never reset a field to 0, false or an
    // empty string. To clear a filter, set the property directly.
    if (other.State != 0) {
      State = other.State;
    }
    if (other.Direction != 0) {
      Direction = other.Direction;
    }
    if (other.Query.Length != 0) {
      Query = other.Query;
    }
    if (other.Kind != 0) {
      Kind = other.Kind;
    }
    // States are appended, not replaced: merging [1] into [2] gives [2,1].
    states_.Add(other.states_);
    if (other.PartnerId != 0L) {
      PartnerId = other.PartnerId;
    }
    if (other.AccountId != 0L) {
      AccountId = other.AccountId;
    }
    if (other.DueFrom.Length != 0) {
      DueFrom = other.DueFrom;
    }
    if (other.DueTo.Length != 0) {
      DueTo = other.DueTo;
    }
    if (other.IssueFrom.Length != 0) {
      IssueFrom = other.IssueFrom;
    }
    if (other.IssueTo.Length != 0) {
      IssueTo = other.IssueTo;
    }
    if (other.IncludeVoided != false) {
      IncludeVoided = other.IncludeVoided;
    }
    if (other.Page != 0) {
      Page = other.Page;
    }
    if (other.PageSize != 0) {
      PageSize = other.PageSize;
    }
    if (other.LegalActionOnly != false) {
      LegalActionOnly = other.LegalActionOnly;
    }
    if (other.WithTotals != false) {
      WithTotals = other.WithTotals;
    }
    // Unknown fields from both messages are combined.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    // Reads from the stream through the buffer-based parser, which calls InternalMergeFrom. Fields
    // already set are overwritten only by values present in the input.
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag returns 0 at the end of the input, which ends the loop.
    while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 marks the end of a group, so reaching one ends this message's parse right
      // there.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Tags with no case are stored as unknown fields, not rejected. This includes a known
            // field number that arrives with a different wire type.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // If a scalar appears more than once, each read overwrites the last, so the final
            // value wins.
            State = input.ReadInt32();
            break;
          }
          case 16: {
            Direction = input.ReadInt32();
            break;
          }
          case 26: {
            Query = input.ReadString();
            break;
          }
          case 32: {
            Kind = input.ReadInt32();
            break;
          }
          // Both forms of field 5 are accepted: 42 for a packed run and 40 for a single unpacked
          // value. Either sender style fills the same list.
          case 42:
          case 40: {
            states_.AddEntriesFrom(ref input, _repeated_states_codec);
            break;
          }
          case 48: {
            PartnerId = input.ReadInt64();
            break;
          }
          case 56: {
            AccountId = input.ReadInt64();
            break;
          }
          case 66: {
            DueFrom = input.ReadString();
            break;
          }
          case 74: {
            DueTo = input.ReadString();
            break;
          }
          case 82: {
            IssueFrom = input.ReadString();
            break;
          }
          case 90: {
            IssueTo = input.ReadString();
            break;
          }
          case 96: {
            IncludeVoided = input.ReadBool();
            break;
          }
          case 104: {
            Page = input.ReadInt32();
            break;
          }
          case 112: {
            PageSize = input.ReadInt32();
            break;
          }
          case 120: {
            LegalActionOnly = input.ReadBool();
            break;
          }
          // 128 is the two-byte tag of field 16, read back as one number.
          case 128: {
            WithTotals = input.ReadBool();
            break;
          }
        }
    }
  }

}

#endregion
}
