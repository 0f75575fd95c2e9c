/*
 * Holds one till session's end-of-day (Z) report as a protobuf message and converts it to and from
 * the protobuf wire format. Reading goes through InternalMergeFrom, which walks the input tag by
 * tag and fills the matching field. Writing goes through InternalWriteTo, which emits fields in
 * field-number order, and CalculateSize must add up exactly the bytes that InternalWriteTo emits.
 * Zero counts, empty strings, false flags and null nested messages count as unset: they are never
 * written, never merged over a set value, and left out of the hash. Clone and the copy constructor
 * copy the nested messages and the movement list deeply.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace ZalvoTro.Sozlesme.V1 {

  /// <summary>
  ///  Kasa oturumu gün sonu (Z) raporu.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  public sealed class PosSessionZ : pb::IMessage<PosSessionZ>
      , pb::IBufferMessage
  {
    /// <summary>
    /// The parser builds each result with the factory lambda, so every parse starts from a new,
    /// all-default instance.
    /// </summary>
    private static readonly pb::MessageParser<PosSessionZ> _parser = new pb::MessageParser<PosSessionZ>(() => new PosSessionZ());
    /// <summary>
    /// Collects fields whose tag this class has no case for, so they are written back out unchanged
    /// when the message is serialized again; it stays null until such a field is read or merged in.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public static pb::MessageParser<PosSessionZ> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public static pbr::MessageDescriptor Descriptor {
      // Looks up this message's descriptor by position in PosReflection's message list, so the
      // index has to match where this message sits in that list.
      get { return global::ZalvoTro.Sozlesme.V1.PosReflection.Descriptor.MessageTypes[55]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public PosSessionZ() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public PosSessionZ(PosSessionZ other) : this() {
      // Nested messages are cloned rather than shared, so changing the copy's Session or Report
      // cannot change the source; a null Session stays null.
      session_ = other.session_ != null ? other.session_.Clone() : null;
      salesCount_ = other.salesCount_;
      returnCount_ = other.returnCount_;
      grossSales_ = other.grossSales_;
      returnsTotal_ = other.returnsTotal_;
      netTotal_ = other.netTotal_;
      cashTotal_ = other.cashTotal_;
      cardTotal_ = other.cardTotal_;
      wireTotal_ = other.wireTotal_;
      expectedCash_ = other.expectedCash_;
      // movements_ is readonly, and the this() call has already filled it with an empty list; the
      // constructor replaces that list with a clone so the two messages never share one list.
      movements_ = other.movements_.Clone();
      report_ = other.report_ != null ? other.report_.Clone() : null;
      stamped_ = other.stamped_;
      hasPdf_ = other.hasPdf_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public PosSessionZ Clone() {
      return new PosSessionZ(this);
    }

    /// <summary>Field number for the "session" field.</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public const int SessionFieldNumber = 1;
    /// <summary>
    /// Null means the session is absent; unlike the string setters, this setter accepts null, and a
    /// null session is skipped when writing.
    /// </summary>
    private global::ZalvoTro.Sozlesme.V1.PosSession session_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public global::ZalvoTro.Sozlesme.V1.PosSession Session {
      get { return session_; }
      set {
        session_ = value;
      }
    }

    /// <summary>Field number for the "sales_count" field.</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public const int SalesCountFieldNumber = 2;
    private long salesCount_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public long SalesCount {
      get { return salesCount_; }
      set {
        salesCount_ = value;
      }
    }

    /// <summary>Field number for the "return_count" field.</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public const int ReturnCountFieldNumber = 3;
    private long returnCount_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public long ReturnCount {
      get { return returnCount_; }
      set {
        returnCount_ = value;
      }
    }

    /// <summary>Field number for the "gross_sales" field.</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public const int GrossSalesFieldNumber = 4;
    /// <summary>
    /// Money amounts are kept as text and are not parsed or checked here. The setter throws on
    /// null, so the field is never null and an empty string stands for unset.
    /// </summary>
    private string grossSales_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public string GrossSales {
      get { return grossSales_; }
      set {
        grossSales_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "returns_total" field.</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public const int ReturnsTotalFieldNumber = 5;
    private string returnsTotal_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public string ReturnsTotal {
      get { return returnsTotal_; }
      set {
        returnsTotal_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "net_total" field.</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public const int NetTotalFieldNumber = 6;
    private string netTotal_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public string NetTotal {
      get { return netTotal_; }
      set {
        netTotal_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "cash_total" field.</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public const int CashTotalFieldNumber = 7;
    private string cashTotal_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public string CashTotal {
      get { return cashTotal_; }
      set {
        cashTotal_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "card_total" field.</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public const int CardTotalFieldNumber = 8;
    private string cardTotal_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public string CardTotal {
      get { return cardTotal_; }
      set {
        cardTotal_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "wire_total" field.</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public const int WireTotalFieldNumber = 9;
    private string wireTotal_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public string WireTotal {
      get { return wireTotal_; }
      set {
        wireTotal_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "expected_cash" field.</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public const int ExpectedCashFieldNumber = 10;
    private string expectedCash_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public string ExpectedCash {
      get { return expectedCash_; }
      set {
        expectedCash_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "movements" field.</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public const int MovementsFieldNumber = 11;
    /// <summary>
    /// Tag 90 is (11 &lt;&lt; 3) | 2, field 11 with the length-delimited wire type; each movement
    /// is written as its own tagged, length-prefixed entry.
    /// </summary>
    private static readonly pb::FieldCodec<global::ZalvoTro.Sozlesme.V1.PosSessionMovement> _repeated_movements_codec
        = pb::FieldCodec.ForMessage(90, global::ZalvoTro.Sozlesme.V1.PosSessionMovement.Parser);
    /// <summary>
    /// There is no setter, so callers change the list in place with Add, Remove or Clear instead of
    /// assigning a new one.
    /// </summary>
    private readonly pbc::RepeatedField<global::ZalvoTro.Sozlesme.V1.PosSessionMovement> movements_ = new pbc::RepeatedField<global::ZalvoTro.Sozlesme.V1.PosSessionMovement>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public pbc::RepeatedField<global::ZalvoTro.Sozlesme.V1.PosSessionMovement> Movements {
      get { return movements_; }
    }

    /// <summary>Field number for the "report" field.</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public const int ReportFieldNumber = 12;
    /// <summary>
    /// Null means no sales summary is attached, and a null report adds nothing to the output or its
    /// size.
    /// </summary>
    private global::ZalvoTro.Sozlesme.V1.SalesSummaryResponse report_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public global::ZalvoTro.Sozlesme.V1.SalesSummaryResponse Report {
      get { return report_; }
      set {
        report_ = value;
      }
    }

    /// <summary>Field number for the "stamped" field.</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public const int StampedFieldNumber = 13;
    /// <summary>
    /// False is the default, so a false flag is not written and cannot be told apart from an absent
    /// one.
    /// </summary>
    private bool stamped_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public bool Stamped {
      get { return stamped_; }
      set {
        stamped_ = value;
      }
    }

    /// <summary>Field number for the "has_pdf" field.</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public const int HasPdfFieldNumber = 14;
    private bool hasPdf_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public bool HasPdf {
      get { return hasPdf_; }
      set {
        hasPdf_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public override bool Equals(object other) {
      return Equals(other as PosSessionZ);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public bool Equals(PosSessionZ other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!object.Equals(Session, other.Session)) return false;
      if (SalesCount != other.SalesCount) return false;
      if (ReturnCount != other.ReturnCount) return false;
      if (GrossSales != other.GrossSales) return false;
      if (ReturnsTotal != other.ReturnsTotal) return false;
      if (NetTotal != other.NetTotal) return false;
      if (CashTotal != other.CashTotal) return false;
      if (CardTotal != other.CardTotal) return false;
      if (WireTotal != other.WireTotal) return false;
      if (ExpectedCash != other.ExpectedCash) return false;
      if(!movements_.Equals(other.movements_)) return false;
      if (!object.Equals(Report, other.Report)) return false;
      if (Stamped != other.Stamped) return false;
      if (HasPdf != other.HasPdf) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public override int GetHashCode() {
      // XORs the hashes of the fields that hold non-default values and starts from 1. For example,
      // a message with only SalesCount = 3 hashes to 1 ^ 3L.GetHashCode() ^ the hash of the empty
      // movement list. Fields left out for being default are also equal under Equals, which keeps
      // hash and equality consistent.
      int hash = 1;
      if (session_ != null) hash ^= Session.GetHashCode();
      if (SalesCount != 0L) hash ^= SalesCount.GetHashCode();
      if (ReturnCount != 0L) hash ^= ReturnCount.GetHashCode();
      if (GrossSales.Length != 0) hash ^= GrossSales.GetHashCode();
      if (ReturnsTotal.Length != 0) hash ^= ReturnsTotal.GetHashCode();
      if (NetTotal.Length != 0) hash ^= NetTotal.GetHashCode();
      if (CashTotal.Length != 0) hash ^= CashTotal.GetHashCode();
      if (CardTotal.Length != 0) hash ^= CardTotal.GetHashCode();
      if (WireTotal.Length != 0) hash ^= WireTotal.GetHashCode();
      if (ExpectedCash.Length != 0) hash ^= ExpectedCash.GetHashCode();
      // The list is always hashed, even when empty, because RepeatedField supplies a hash for any
      // contents.
      hash ^= movements_.GetHashCode();
      if (report_ != null) hash ^= Report.GetHashCode();
      if (Stamped != false) hash ^= Stamped.GetHashCode();
      if (HasPdf != false) hash ^= HasPdf.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public override string ToString() {
      // Renders the message as JSON for logs and the debugger display; this string is not the wire
      // format.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage calls back into InternalWriteTo below, which does the actual field
      // encoding.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each raw tag is (field number << 3) | wire type. Here 10 = (1 << 3) | 2, so the session is
      // written as field 1 with a length prefix.
      if (session_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(Session);
      }
      // 16 = (2 << 3) | 0, so the count is written as field 2 in varint form; 24 for ReturnCount
      // is (3 << 3) | 0 in the same way.
      if (SalesCount != 0L) {
        output.WriteRawTag(16);
        output.WriteInt64(SalesCount);
      }
      if (ReturnCount != 0L) {
        output.WriteRawTag(24);
        output.WriteInt64(ReturnCount);
      }
      // The amount strings use the length-delimited wire type: 34 = (4 << 3) | 2, and the tags go
      // up by 8 per field through 82 = (10 << 3) | 2 for ExpectedCash.
      if (GrossSales.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(GrossSales);
      }
      if (ReturnsTotal.Length != 0) {
        output.WriteRawTag(42);
        output.WriteString(ReturnsTotal);
      }
      if (NetTotal.Length != 0) {
        output.WriteRawTag(50);
        output.WriteString(NetTotal);
      }
      if (CashTotal.Length != 0) {
        output.WriteRawTag(58);
        output.WriteString(CashTotal);
      }
      if (CardTotal.Length != 0) {
        output.WriteRawTag(66);
        output.WriteString(CardTotal);
      }
      if (WireTotal.Length != 0) {
        output.WriteRawTag(74);
        output.WriteString(WireTotal);
      }
      if (ExpectedCash.Length != 0) {
        output.WriteRawTag(82);
        output.WriteString(ExpectedCash);
      }
      // Writes one tagged entry per movement in list order, so an empty list writes nothing.
      movements_.WriteTo(ref output, _repeated_movements_codec);
      if (report_ != null) {
        // 98 = (12 << 3) | 2, so the report is written as field 12 with a length prefix.
        output.WriteRawTag(98);
        output.WriteMessage(Report);
      }
      if (Stamped != false) {
        // 104 = (13 << 3) | 0 and 112 = (14 << 3) | 0, so both flags are varints that take one
        // byte when true.
        output.WriteRawTag(104);
        output.WriteBool(Stamped);
      }
      if (HasPdf != false) {
        output.WriteRawTag(112);
        output.WriteBool(HasPdf);
      }
      // Unknown fields are written after all known fields, so their original order relative to the
      // known ones is not kept.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public int CalculateSize() {
      // Has to mirror InternalWriteTo condition for condition, or the buffer sized from this
      // result will not match what is written. Every tag here is below 128, so it takes one varint
      // byte, which is the leading 1 in each term.
      int size = 0;
      if (session_ != null) {
        // ComputeMessageSize counts the nested message's length prefix as well as its body.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Session);
      }
      if (SalesCount != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(SalesCount);
      }
      if (ReturnCount != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(ReturnCount);
      }
      if (GrossSales.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(GrossSales);
      }
      if (ReturnsTotal.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ReturnsTotal);
      }
      if (NetTotal.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(NetTotal);
      }
      if (CashTotal.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(CashTotal);
      }
      if (CardTotal.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(CardTotal);
      }
      if (WireTotal.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(WireTotal);
      }
      if (ExpectedCash.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ExpectedCash);
      }
      size += movements_.CalculateSize(_repeated_movements_codec);
      if (report_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Report);
      }
      if (Stamped != false) {
        // One tag byte plus one byte for the true value.
        size += 1 + 1;
      }
      if (HasPdf != false) {
        size += 1 + 1;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public void MergeFrom(PosSessionZ other) {
      // Merging null does nothing.
      if (other == null) {
        return;
      }
      // A nested message from the other side is merged into the existing one field by field
      // instead of replacing it, and an empty instance is created first when there is none yet.
      if (other.session_ != null) {
        if (session_ == null) {
          Session = new global::ZalvoTro.Sozlesme.V1.PosSession();
        }
        Session.MergeFrom(other.Session);
      }
      // Scalars are copied only when the other side holds a non-default value. So merging can
      // never reset a count to zero, a total to empty, or a flag to false. For example, merging
      // SalesCount 0 into 5 keeps 5.
      if (other.SalesCount != 0L) {
        SalesCount = other.SalesCount;
      }
      if (other.ReturnCount != 0L) {
        ReturnCount = other.ReturnCount;
      }
      if (other.GrossSales.Length != 0) {
        GrossSales = other.GrossSales;
      }
      if (other.ReturnsTotal.Length != 0) {
        ReturnsTotal = other.ReturnsTotal;
      }
      if (other.NetTotal.Length != 0) {
        NetTotal = other.NetTotal;
      }
      if (other.CashTotal.Length != 0) {
        CashTotal = other.CashTotal;
      }
      if (other.CardTotal.Length != 0) {
        CardTotal = other.CardTotal;
      }
      if (other.WireTotal.Length != 0) {
        WireTotal = other.WireTotal;
      }
      if (other.ExpectedCash.Length != 0) {
        ExpectedCash = other.ExpectedCash;
      }
      // Movements are appended, not replaced, so merging the same report twice lists each movement
      // twice.
      movements_.Add(other.movements_);
      if (other.report_ != null) {
        if (report_ == null) {
          Report = new global::ZalvoTro.Sozlesme.V1.SalesSummaryResponse();
        }
        Report.MergeFrom(other.Report);
      }
      if (other.Stamped != false) {
        Stamped = other.Stamped;
      }
      if (other.HasPdf != false) {
        HasPdf = other.HasPdf;
      }
      // Unknown fields from both messages are combined, so none of them are lost.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage calls back into InternalMergeFrom, so parsing adds to the current values
      // instead of clearing them first.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.1")]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 marks the end of a group. Returning here hands control back to the caller that
      // is reading the enclosing group.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Keeps every tag without a case below. This includes a known field number sent with
            // an unexpected wire type, such as field 2 arriving as length-delimited tag 18.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // If the session occurs more than once in the input, later occurrences are merged into
            // the same instance rather than replacing it.
            if (session_ == null) {
              Session = new global::ZalvoTro.Sozlesme.V1.PosSession();
            }
            input.ReadMessage(Session);
            break;
          }
          case 16: {
            // If a scalar field occurs more than once in the input, each later value overwrites
            // the earlier one, so the last one wins.
            SalesCount = input.ReadInt64();
            break;
          }
          case 24: {
            ReturnCount = input.ReadInt64();
            break;
          }
          case 34: {
            GrossSales = input.ReadString();
            break;
          }
          case 42: {
            ReturnsTotal = input.ReadString();
            break;
          }
          case 50: {
            NetTotal = input.ReadString();
            break;
          }
          case 58: {
            CashTotal = input.ReadString();
            break;
          }
          case 66: {
            CardTotal = input.ReadString();
            break;
          }
          case 74: {
            WireTotal = input.ReadString();
            break;
          }
          case 82: {
            ExpectedCash = input.ReadString();
            break;
          }
          case 90: {
            // Each tag-90 entry adds one movement to the end of the list, so movements keep their
            // input order.
            movements_.AddEntriesFrom(ref input, _repeated_movements_codec);
            break;
          }
          case 98: {
            // The report, like the session, is created on first sight, and any later occurrence is
            // merged into it.
            if (report_ == null) {
              Report = new global::ZalvoTro.Sozlesme.V1.SalesSummaryResponse();
            }
            input.ReadMessage(Report);
            break;
          }
          case 104: {
            // ReadBool treats any non-zero varint as true.
            Stamped = input.ReadBool();
            break;
          }
          case 112: {
            HasPdf = input.ReadBool();
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
