/*
 * Carries the result of a cheque and note list query: a list of CheckBill items, a long Total and
 * a list of per-currency CheckBillCurrencyTotal entries, converted to and from Protocol Buffers
 * binary. Both lists hold messages, are read-only fields and are filled through Items and Totals.
 * Total is written only when it is nonzero. Parsing, merging, copying and equality follow the
 * request's pattern: scalars take the last non-default value, lists append, and unrecognised tags
 * are kept and written back.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace ZalvoTro.Sozlesme.V1 {
#region Designer generated code

[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class CheckBillListResponse : pb::IMessage<CheckBillListResponse>
    , pb::IBufferMessage
{
  private static readonly pb::MessageParser<CheckBillListResponse> _parser = new pb::MessageParser<CheckBillListResponse>(() => new CheckBillListResponse());
  /// <summary>
  /// Holds fields read under tags with no case below, so they are written back out unchanged.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<CheckBillListResponse> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Position 8 in the same reflection list, next after the request's 7.
    get { return global::ZalvoTro.Sozlesme.V1.CekSenetReflection.Descriptor.MessageTypes[8]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public CheckBillListResponse() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public CheckBillListResponse(CheckBillListResponse other) : this() {
    // Each list gets its own RepeatedField, so adding or removing entries on the copy does not
    // change the original's lists.
    items_ = other.items_.Clone();
    total_ = other.total_;
    totals_ = other.totals_.Clone();
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public CheckBillListResponse Clone() {
    return new CheckBillListResponse(this);
  }

  /// <summary>Field number for the "items" field.</summary>
  public const int ItemsFieldNumber = 1;
  /// <summary>
  /// Tag 10 is field 1 with wire type 2. Each CheckBill is written as its own tag, a length and its
  /// nested bytes, and is read back with CheckBill.Parser.
  /// </summary>
  private static readonly pb::FieldCodec<global::ZalvoTro.Sozlesme.V1.CheckBill> _repeated_items_codec
      = pb::FieldCodec.ForMessage(10, global::ZalvoTro.Sozlesme.V1.CheckBill.Parser);
  private readonly pbc::RepeatedField<global::ZalvoTro.Sozlesme.V1.CheckBill> items_ = new pbc::RepeatedField<global::ZalvoTro.Sozlesme.V1.CheckBill>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public pbc::RepeatedField<global::ZalvoTro.Sozlesme.V1.CheckBill> Items {
    get { return items_; }
  }

  /// <summary>Field number for the "total" field.</summary>
  public const int TotalFieldNumber = 2;
  private long total_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long Total {
    get { return total_; }
    set {
      total_ = value;
    }
  }

  /// <summary>Field number for the "totals" field.</summary>
  public const int TotalsFieldNumber = 3;
  /// <summary>
  /// Tag 26 is field 3 with wire type 2, so each currency total is one length-delimited entry.
  /// </summary>
  private static readonly pb::FieldCodec<global::ZalvoTro.Sozlesme.V1.CheckBillCurrencyTotal> _repeated_totals_codec
      = pb::FieldCodec.ForMessage(26, global::ZalvoTro.Sozlesme.V1.CheckBillCurrencyTotal.Parser);
  private readonly pbc::RepeatedField<global::ZalvoTro.Sozlesme.V1.CheckBillCurrencyTotal> totals_ = new pbc::RepeatedField<global::ZalvoTro.Sozlesme.V1.CheckBillCurrencyTotal>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public pbc::RepeatedField<global::ZalvoTro.Sozlesme.V1.CheckBillCurrencyTotal> Totals {
    get { return totals_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    return Equals(other as CheckBillListResponse);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(CheckBillListResponse other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Lists are compared element by element in order, using each element's own Equals.
    if(!items_.Equals(other.items_)) return false;
    if (Total != other.Total) return false;
    if(!totals_.Equals(other.totals_)) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    int hash = 1;
    hash ^= items_.GetHashCode();
    if (Total != 0L) hash ^= Total.GetHashCode();
    hash ^= totals_.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Writes Items, then Total, then Totals, in field-number order. Empty lists write nothing, so
    // a response with no items, a zero Total and no totals serialises to zero bytes.
    items_.WriteTo(ref output, _repeated_items_codec);
    if (Total != 0L) {
      output.WriteRawTag(16);
      output.WriteInt64(Total);
    }
    totals_.WriteTo(ref output, _repeated_totals_codec);
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    int size = 0;
    // Each list's size counts a tag and a length prefix for every element, matching what
    // InternalWriteTo writes.
    size += items_.CalculateSize(_repeated_items_codec);
    if (Total != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(Total);
    }
    size += totals_.CalculateSize(_repeated_totals_codec);
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(CheckBillListResponse other) {
    if (other == null) {
      return;
    }
    // Merging appends the other response's items and totals after the current ones. Total is
    // replaced only when the other's is nonzero.
    items_.Add(other.items_);
    if (other.Total != 0L) {
      Total = other.Total;
    }
    totals_.Add(other.totals_);
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 marks the end of a group, and reaching one stops this message's parse.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Each tag-10 occurrence parses one CheckBill and adds it to the end of Items, so
            // entries keep their wire order.
            items_.AddEntriesFrom(ref input, _repeated_items_codec);
            break;
          }
          case 16: {
            Total = input.ReadInt64();
            break;
          }
          case 26: {
            // Each tag-26 occurrence adds one currency total, in the order read.
            totals_.AddEntriesFrom(ref input, _repeated_totals_codec);
            break;
          }
        }
    }
  }

}

#endregion
}
