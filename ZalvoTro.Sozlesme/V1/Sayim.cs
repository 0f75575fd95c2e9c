/*
 * Holds two protobuf message types for stock counts: InventoryListResponse wraps one optional
 * InventoryList, and InventoryList carries header text fields, a line count and a repeated
 * collection of InventoryListLine entries. Each type reads and writes its own wire fields through
 * the IBufferMessage internals, which the public WriteTo and MergeFrom(CodedInputStream) route
 * into. CalculateSize must agree byte for byte with InternalWriteTo, because the output stream
 * relies on the computed length of nested messages. Merging follows proto3 rules: non-default
 * scalars overwrite, nested messages merge recursively and repeated lines are appended. Tags this
 * code does not recognise are kept in an unknown-field set and written back out.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace ZalvoTro.Sozlesme.V1 {
  #region Messages

  /// <summary>
  /// İlgili protokol mesajı.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class InventoryListResponse : pb::IMessage<InventoryListResponse>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser whose factory creates a fresh empty message for every parse, so parsed
    /// instances never share state.
    /// </summary>
    private static readonly pb::MessageParser<InventoryListResponse> _parser = new pb::MessageParser<InventoryListResponse>(() => new InventoryListResponse());
    /// <summary>
    /// Stays null until an unrecognised tag is read or merged in; every method null-checks it
    /// before use.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    /// <summary>Alan numarası LIST.</summary>
    public const int ListFieldNumber = 1;
    /// <summary>
    /// Null means the nested list was never set, and a null field is skipped entirely when writing
    /// and sizing.
    /// </summary>
    private ZalvoTro.Sozlesme.V1.InventoryList list_;

    /// <summary>
    /// Ayrıştırıcı (parser).
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<InventoryListResponse> Parser { get { return _parser; } }

    /// <summary>
    /// Descriptor.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Looked up by position in SayimReflection's descriptor, which is what the reflection-based
      // JSON formatting in ToString walks.
      get { return SayimReflection.Descriptor.MessageTypes[26]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Descriptor; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public InventoryListResponse() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public InventoryListResponse(InventoryListResponse other) : this() {
      // Clones the nested list rather than sharing it, so editing the copy's List leaves the
      // original untouched; a null stays null.
      list_ = other.list_ != null ? other.list_.Clone() : null;
      // Clone of a null set gives null, which keeps the "no unknown fields" state intact.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public InventoryListResponse Clone() {
      return new InventoryListResponse(this);
    }

    /// <summary>Alan "list" (field number 1).</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ZalvoTro.Sozlesme.V1.InventoryList List {
      get { return list_; }
      // Unlike the string properties of InventoryList, this setter accepts null, which clears the
      // field so it is no longer written.
      set {
        list_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as InventoryListResponse);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(InventoryListResponse other) {
      // A null argument is never equal, and the same instance is equal without any field
      // comparison.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals treats two null lists as equal and otherwise defers to InventoryList.Equals,
      // which compares field by field.
      if (!object.Equals(List, other.List)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // Combined with XOR only when present, so two messages that Equals accepts also produce the
      // same hash.
      if (list_ != null) hash ^= List.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces JSON text for debugging, which is also what the DebuggerDisplay attribute shows.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Delegates to InternalWriteTo through the stream's buffer-based writer.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (list_ != null) {
        // Tag 10 is field 1 shifted left by three with wire type 2 (length-delimited), i.e. (1 <<
        // 3) | 2.
        output.WriteRawTag(10);
        output.WriteMessage(List);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (list_ != null) {
        // One byte for the tag plus the nested message's length prefix and body; this must match
        // what InternalWriteTo emits.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(List);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(InventoryListResponse other) {
      if (other == null) {
        return;
      }
      // A set list in other is merged into this one field by field, and a local list is created
      // first if none exists; a null list in other changes nothing.
      if (other.list_ != null) {
        if (list_ == null) {
          List = new global::ZalvoTro.Sozlesme.V1.InventoryList();
        }
        List.MergeFrom(other.List);
      }
      // Unknown fields from both sides are combined rather than replaced.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Routes to InternalMergeFrom, so reading into an existing message merges into it instead of
      // resetting it.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 marks the end of a group; returning here hands control back to the enclosing
      // reader.
      if ((tag & 7) == 4) {
        // Must not be a group end tag
        return;
      }
      switch(tag) {
          default:
            // Any tag other than 10 is kept as an unknown field so it survives a later write.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // A second occurrence of field 1 in the same input merges into the list already read
            // instead of replacing it.
            if (list_ == null) {
              List = new global::ZalvoTro.Sozlesme.V1.InventoryList();
            }
            input.ReadMessage(List);
            break;
          }
        }
      }
    }
  }

  /// <summary>
  /// İlgili protokol mesajı.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class InventoryList : pb::IMessage<InventoryList>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<InventoryList> _parser = new pb::MessageParser<InventoryList>(() => new InventoryList());
    private pb::UnknownFieldSet _unknownFields;

    /// <summary>Alan numarası DOC_NUM.</summary>
    public const int DocNumFieldNumber = 1;
    /// <summary>
    /// Strings start as empty rather than null, and the property setters refuse null, so the Length
    /// checks elsewhere never meet a null.
    /// </summary>
    private string docNum_ = "";

    /// <summary>
    /// Ayrıştırıcı (parser).
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<InventoryList> Parser { get { return _parser; } }

    /// <summary>
    /// Descriptor.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return SayimReflection.Descriptor.MessageTypes[27]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Descriptor; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public InventoryList() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public InventoryList(InventoryList other) : this() {
      // Strings are immutable, so assigning them across is enough for an independent copy.
      docNum_ = other.docNum_;
      stockStoreName_ = other.stockStoreName_;
      countDate_ = other.countDate_;
      approvedAt_ = other.approvedAt_;
      lineCount_ = other.lineCount_;
      totalAmount_ = other.totalAmount_;
      // The lines are copied through RepeatedField.Clone, so the copy does not share the
      // collection with the original.
      lines_ = other.lines_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public InventoryList Clone() {
      return new InventoryList(this);
    }

    /// <summary>Alan "doc_num" (field number 1).</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string DocNum {
      get { return docNum_; }
      set {
        // CheckNotNull throws on null, which keeps the empty-string default as the only "unset"
        // value.
        docNum_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Alan numarası STOCK_STORE_NAME.</summary>
    public const int StockStoreNameFieldNumber = 8;
    private string stockStoreName_ = "";
    /// <summary>Alan "stock_store_name" (field number 8).</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string StockStoreName {
      get { return stockStoreName_; }
      set {
        stockStoreName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Alan numarası COUNT_DATE.</summary>
    public const int CountDateFieldNumber = 3;
    private string countDate_ = "";
    /// <summary>Alan "count_date" (field number 3).</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string CountDate {
      get { return countDate_; }
      set {
        countDate_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Alan numarası APPROVED_AT.</summary>
    public const int ApprovedAtFieldNumber = 4;
    private string approvedAt_ = "";
    /// <summary>Alan "approved_at" (field number 4).</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ApprovedAt {
      get { return approvedAt_; }
      set {
        approvedAt_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Alan numarası LINE_COUNT.</summary>
    public const int LineCountFieldNumber = 5;
    private int lineCount_;
    /// <summary>Alan "line_count" (field number 5).</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int LineCount {
      get { return lineCount_; }
      set {
        // Any int is accepted; zero is the unset value and is never written.
        lineCount_ = value;
      }
    }

    /// <summary>Alan numarası TOTAL_AMOUNT.</summary>
    public const int TotalAmountFieldNumber = 6;
    private string totalAmount_ = "";
    /// <summary>Alan "total_amount" (field number 6).</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string TotalAmount {
      get { return totalAmount_; }
      set {
        totalAmount_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Alan numarası LINES.</summary>
    public const int LinesFieldNumber = 7;
    /// <summary>
    /// Tag 58 is field 7 with wire type 2, i.e. (7 &lt;&lt; 3) | 2; the codec writes this tag
    /// before each line and parses each line with InventoryListLine's parser.
    /// </summary>
    private static readonly pb::FieldCodec<global::ZalvoTro.Sozlesme.V1.InventoryListLine> _repeated_lines_codec
        = pb::FieldCodec.ForMessage(58, global::ZalvoTro.Sozlesme.V1.InventoryListLine.Parser);
    /// <summary>
    /// Read-only with no setter, so callers add, remove or clear lines on this collection in place.
    /// </summary>
    private readonly pbc::RepeatedField<global::ZalvoTro.Sozlesme.V1.InventoryListLine> lines_ = new pbc::RepeatedField<global::ZalvoTro.Sozlesme.V1.InventoryListLine>();
    /// <summary>Alan "lines" (field number 7).</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::ZalvoTro.Sozlesme.V1.InventoryListLine> Lines {
      get { return lines_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as InventoryList);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(InventoryList other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // String fields are compared with ordinal equality, so a case difference makes two lists
      // unequal.
      if (DocNum != other.DocNum) return false;
      if (StockStoreName != other.StockStoreName) return false;
      if (CountDate != other.CountDate) return false;
      if (ApprovedAt != other.ApprovedAt) return false;
      if (LineCount != other.LineCount) return false;
      if (TotalAmount != other.TotalAmount) return false;
      // Lines must match element by element in the same order; the same lines in a different order
      // are unequal.
      if(!lines_.Equals(other.lines_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // Empty or zero fields are skipped, matching the rule that default values are not written.
      if (DocNum.Length != 0) hash ^= DocNum.GetHashCode();
      if (StockStoreName.Length != 0) hash ^= StockStoreName.GetHashCode();
      if (CountDate.Length != 0) hash ^= CountDate.GetHashCode();
      if (ApprovedAt.Length != 0) hash ^= ApprovedAt.GetHashCode();
      if (LineCount != 0) hash ^= LineCount.GetHashCode();
      if (TotalAmount.Length != 0) hash ^= TotalAmount.GetHashCode();
      hash ^= lines_.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are written in ascending field-number order (1, 3, 4, 5, 6, 7, 8), each only when
      // it differs from its default.
      if (DocNum.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(DocNum);
      }
      if (CountDate.Length != 0) {
        output.WriteRawTag(26);
        output.WriteString(CountDate);
      }
      if (ApprovedAt.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(ApprovedAt);
      }
      // Tag 40 is field 5 with wire type 0 (varint).
      if (LineCount != 0) {
        output.WriteRawTag(40);
        output.WriteInt32(LineCount);
      }
      if (TotalAmount.Length != 0) {
        output.WriteRawTag(50);
        output.WriteString(TotalAmount);
      }
      // Writes one tag-58 entry per line; an empty collection writes nothing.
      lines_.WriteTo(ref output, _repeated_lines_codec);
      // Field 8 comes last because it has the highest number; tag 66 is (8 << 3) | 2.
      if (StockStoreName.Length != 0) {
        output.WriteRawTag(66);
        output.WriteString(StockStoreName);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (DocNum.Length != 0) {
        // For example a DocNum of "ABC" takes 1 tag byte + 1 length byte + 3 bytes = 5 bytes.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(DocNum);
      }
      if (StockStoreName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(StockStoreName);
      }
      if (CountDate.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(CountDate);
      }
      if (ApprovedAt.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ApprovedAt);
      }
      if (LineCount != 0) {
        // A LineCount of 300 needs a two-byte varint, so it adds 1 + 2 = 3 bytes; a negative value
        // is sign-extended to a ten-byte varint.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(LineCount);
      }
      if (TotalAmount.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(TotalAmount);
      }
      // Adds the tag, length prefix and body size of every line.
      size += lines_.CalculateSize(_repeated_lines_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(InventoryList other) {
      if (other == null) {
        return;
      }
      // Empty strings and a zero count in other count as unset and never overwrite values already
      // held here.
      if (other.DocNum.Length != 0) {
        DocNum = other.DocNum;
      }
      if (other.StockStoreName.Length != 0) {
        StockStoreName = other.StockStoreName;
      }
      if (other.CountDate.Length != 0) {
        CountDate = other.CountDate;
      }
      if (other.ApprovedAt.Length != 0) {
        ApprovedAt = other.ApprovedAt;
      }
      if (other.LineCount != 0) {
        LineCount = other.LineCount;
      }
      if (other.TotalAmount.Length != 0) {
        TotalAmount = other.TotalAmount;
      }
      // Lines from other are appended after the existing ones, never deduplicated or replaced.
      lines_.Add(other.lines_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // Fields may arrive in any order and be repeated; for a scalar field the last value read
      // wins.
      while ((tag = input.ReadTag()) != 0) {
      if ((tag & 7) == 4) {
        // Must not be a group end tag
        return;
      }
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // Each case tag is the field number shifted left by three plus wire type 2 for strings
          // and messages, or 0 for the int32 at tag 40.
          case 10: {
            DocNum = input.ReadString();
            break;
          }
          case 26: {
            CountDate = input.ReadString();
            break;
          }
          case 34: {
            ApprovedAt = input.ReadString();
            break;
          }
          case 40: {
            // Read as a varint, so a ten-byte negative encoding comes back as the same negative
            // int.
            LineCount = input.ReadInt32();
            break;
          }
          case 50: {
            TotalAmount = input.ReadString();
            break;
          }
          case 58: {
            // Appends one parsed line per tag-58 occurrence, so lines accumulate across repeated
            // reads.
            lines_.AddEntriesFrom(ref input, _repeated_lines_codec);
            break;
          }
          case 66: {
            // Tag 66 is recognised wherever it appears in the input, even though it is written
            // last.
            StockStoreName = input.ReadString();
            break;
          }
        }
      }
    }
  }

  #endregion Messages
}

#endregion Designer generated code
