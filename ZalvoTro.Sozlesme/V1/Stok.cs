/*
 * Defines three protocol buffer message classes for the stock contract: a balance row per product
 * and store with on-hand, reserved and incoming quantities, a voucher list request carrying a
 * limit and a from/to date pair, and a reconciliation repair result with a count and a job
 * identifier. All three follow the same cycle. The static Parser builds an empty instance and
 * feeds bytes to InternalMergeFrom. WriteTo hands the instance to the output stream, which calls
 * InternalWriteTo, and CalculateSize must give the exact byte count that write produces. Fields
 * equal to their default (zero or an empty string) are never written, so an absent field and a
 * default field read back the same. Tags a class doesn't recognise are kept in _unknownFields and
 * written back out, so they survive a pass through this client.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
namespace ZalvoTro.Sozlesme.V1 {

#region Messages
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed partial class StockBalance : pb::IMessage<StockBalance>
    , pb::IBufferMessage
{
  /// <summary>
  /// Shared parser whose factory gives each parse a fresh StockBalance, which is then filled
  /// through InternalMergeFrom.
  /// </summary>
  private static readonly pb::MessageParser<StockBalance> _parser = new pb::MessageParser<StockBalance>(() => new StockBalance());
  /// <summary>
  /// Holds wire fields that no case in InternalMergeFrom handles, such as field number 2 or 6. It
  /// stays null until such a field arrives, and the write, size and hash paths check for null
  /// before using it.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public static pb::MessageParser<StockBalance> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Finds the message by its position in the stock file descriptor's message list. The
    // descriptor supplies the field names that ToString and reflection use.
    get { return global::ZalvoTro.Sozlesme.V1.StokReflection.Descriptor.MessageTypes[28]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  /// <summary>Field number for the "product_id" field.</summary>
  public const int ProductIdFieldNumber = 1;
  /// <summary>
  /// Product key on field 1, written as a varint with tag 8 (1 &lt;&lt; 3 | 0).
  /// </summary>
  private long productId_;

  /// <summary>Field number for the "stockStoreId" field.</summary>
  public const int StockStoreIdFieldNumber = 10;
  /// <summary>
  /// Store key on field 10, so its tag is 80 (10 &lt;&lt; 3 | 0). It still fits in a one-byte tag
  /// because every field number in this file is 15 or less.
  /// </summary>
  private long stockStoreId_;

  /// <summary>Field number for the "product_code" field.</summary>
  public const int ProductCodeFieldNumber = 3;
  /// <summary>
  /// Strings start empty, never null, so the Length checks in the other methods need no null test.
  /// </summary>
  private string productCode_ = "";

  /// <summary>Field number for the "product_name" field.</summary>
  public const int ProductNameFieldNumber = 4;
  private string productName_ = "";

  /// <summary>Field number for the "unit" field.</summary>
  public const int UnitFieldNumber = 5;
  private string unit_ = "";

  /// <summary>Field number for the "stockStoreName" field.</summary>
  public const int StockStoreNameFieldNumber = 11;
  private string stockStoreName_ = "";

  /// <summary>Field number for the "quantity" field.</summary>
  public const int QuantityFieldNumber = 7;
  /// <summary>
  /// Quantities are doubles sent as fixed 64-bit values (wire type 1). Each one that is present
  /// costs exactly 9 bytes: one tag byte plus eight.
  /// </summary>
  private double quantity_;

  /// <summary>Field number for the "reserved" field.</summary>
  public const int ReservedFieldNumber = 8;
  private double reserved_;

  /// <summary>Field number for the "incoming" field.</summary>
  public const int IncomingFieldNumber = 9;
  private double incoming_;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public StockBalance() {
    // Partial hook that runs in every constructor, including the copy constructor through this(),
    // before any field is copied.
    OnConstruction();
  }

  partial void OnConstruction();

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public StockBalance(StockBalance other) : this() {
    // Copies field by field. The strings are shared, which is harmless because .NET strings are
    // immutable.
    productId_ = other.productId_;
    stockStoreId_ = other.stockStoreId_;
    productCode_ = other.productCode_;
    productName_ = other.productName_;
    unit_ = other.unit_;
    stockStoreName_ = other.stockStoreName_;
    quantity_ = other.quantity_;
    reserved_ = other.reserved_;
    incoming_ = other.incoming_;
    // Unknown fields are cloned rather than shared, so later merges into the copy leave the source
    // unchanged.
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public StockBalance Clone() {
    return new StockBalance(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public long ProductId {
    get { return productId_; }
    set {
      productId_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public long StockStoreId {
    get { return stockStoreId_; }
    set {
      stockStoreId_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public string ProductCode {
    get { return productCode_; }
    set {
      // A null value throws ArgumentNullException. Use an empty string to mean no value, which
      // also keeps the field off the wire.
      productCode_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public string ProductName {
    get { return productName_; }
    set {
      productName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public string Unit {
    get { return unit_; }
    set {
      unit_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public string StockStoreName {
    get { return stockStoreName_; }
    set {
      stockStoreName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public double Quantity {
    get { return quantity_; }
    set {
      quantity_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public double Reserved {
    get { return reserved_; }
    set {
      reserved_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public double Incoming {
    get { return incoming_; }
    set {
      incoming_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public override bool Equals(object other) {
    // A null or non-StockBalance argument becomes null through as, and the typed overload then
    // returns false.
    return Equals(other as StockBalance);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public bool Equals(StockBalance other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Compares every field, strings ordinally, and then the unknown fields. Two rows that differ
    // only in a field this class doesn't know are therefore still unequal.
    if (ProductId != other.ProductId) return false;
    if (StockStoreId != other.StockStoreId) return false;
    if (ProductCode != other.ProductCode) return false;
    if (ProductName != other.ProductName) return false;
    if (Unit != other.Unit) return false;
    if (StockStoreName != other.StockStoreName) return false;
    // Doubles are compared by bit pattern, so two NaN values with the same bits count as equal,
    // unlike with the == operator.
    if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Quantity, other.Quantity)) return false;
    if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Reserved, other.Reserved)) return false;
    if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Incoming, other.Incoming)) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public override int GetHashCode() {
    // XORs the hashes of non-default fields onto a seed of 1. Defaults add nothing, which keeps
    // equal messages on equal hashes.
    int hash = 1;
    if (ProductId != 0L) hash ^= ProductId.GetHashCode();
    if (StockStoreId != 0L) hash ^= StockStoreId.GetHashCode();
    if (ProductCode.Length != 0) hash ^= ProductCode.GetHashCode();
    if (ProductName.Length != 0) hash ^= ProductName.GetHashCode();
    if (Unit.Length != 0) hash ^= Unit.GetHashCode();
    if (StockStoreName.Length != 0) hash ^= StockStoreName.GetHashCode();
    // The bitwise comparer hashes the same bits it compares, so NaN values that are Equals also
    // hash alike.
    if (Quantity != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(Quantity);
    if (Reserved != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(Reserved);
    if (Incoming != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(Incoming);
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public override string ToString() {
    // Renders the message as JSON through the library's diagnostic formatter; the class's
    // DebuggerDisplay attribute shows this same text.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    // Hands this message to the stream, which calls InternalWriteTo below through IBufferMessage.
    output.WriteRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Writes fields in ascending field-number order (1, 3, 4, 5, 7, 8, 9, 10, 11), each only when
    // non-default. A raw tag is the field number shifted left three bits plus the wire type, e.g.
    // 8 = 1 << 3 | 0 for the varint ProductId.
    if (ProductId != 0L) {
      output.WriteRawTag(8);
      output.WriteInt64(ProductId);
    }
    if (ProductCode.Length != 0) {
      output.WriteRawTag(26);
      output.WriteString(ProductCode);
    }
    if (ProductName.Length != 0) {
      output.WriteRawTag(34);
      output.WriteString(ProductName);
    }
    if (Unit.Length != 0) {
      output.WriteRawTag(42);
      output.WriteString(Unit);
    }
    // A Quantity of 0 is skipped. Since -0.0 != 0D is false, a negative zero is skipped too and
    // parses back as 0.0. Tag 57 is 7 << 3 | 1, the fixed 64-bit type.
    if (Quantity != 0D) {
      output.WriteRawTag(57);
      output.WriteDouble(Quantity);
    }
    if (Reserved != 0D) {
      output.WriteRawTag(65);
      output.WriteDouble(Reserved);
    }
    if (Incoming != 0D) {
      output.WriteRawTag(73);
      output.WriteDouble(Incoming);
    }
    // StockStoreId and StockStoreName are written last because their field numbers, 10 and 11, are
    // the highest; their tags are 80 and 90.
    if (StockStoreId != 0L) {
      output.WriteRawTag(80);
      output.WriteInt64(StockStoreId);
    }
    if (StockStoreName.Length != 0) {
      output.WriteRawTag(90);
      output.WriteString(StockStoreName);
    }
    // Unknown fields are written after the known ones, so their bytes survive a read-write round
    // trip.
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public int CalculateSize() {
    // Must count exactly the bytes InternalWriteTo writes, using the same default checks for each
    // field. The order differs from the write order, but the sum doesn't depend on order.
    int size = 0;
    if (ProductId != 0L) {
      // One tag byte plus a varint. A ProductId of 300 needs two varint bytes, giving 3; any
      // negative long takes ten varint bytes, giving 11.
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(ProductId);
    }
    if (StockStoreId != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(StockStoreId);
    }
    if (ProductCode.Length != 0) {
      // ComputeStringSize counts the length prefix and the UTF-8 bytes, so a ProductCode of "AB12"
      // adds 1 + (1 + 4) = 6.
      size += 1 + pb::CodedOutputStream.ComputeStringSize(ProductCode);
    }
    if (ProductName.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(ProductName);
    }
    if (Unit.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(Unit);
    }
    if (StockStoreName.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(StockStoreName);
    }
    if (Quantity != 0D) {
      // A double is always 8 bytes on the wire, so no size call that depends on the value is
      // needed.
      size += 1 + 8;
    }
    if (Reserved != 0D) {
      size += 1 + 8;
    }
    if (Incoming != 0D) {
      size += 1 + 8;
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public void MergeFrom(StockBalance other) {
    // A null source is ignored rather than rejected.
    if (other == null) {
      return;
    }
    // Only non-default values overwrite, so a merge cannot reset a field. With this Quantity at 5
    // and other Quantity at 0, Quantity stays 5.
    if (other.ProductId != 0L) {
      ProductId = other.ProductId;
    }
    if (other.StockStoreId != 0L) {
      StockStoreId = other.StockStoreId;
    }
    if (other.ProductCode.Length != 0) {
      ProductCode = other.ProductCode;
    }
    if (other.ProductName.Length != 0) {
      ProductName = other.ProductName;
    }
    if (other.Unit.Length != 0) {
      Unit = other.Unit;
    }
    if (other.StockStoreName.Length != 0) {
      StockStoreName = other.StockStoreName;
    }
    if (other.Quantity != 0D) {
      Quantity = other.Quantity;
    }
    if (other.Reserved != 0D) {
      Reserved = other.Reserved;
    }
    if (other.Incoming != 0D) {
      Incoming = other.Incoming;
    }
    // Unknown fields from both sides are combined, not replaced.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    // Delegates to the stream, which runs InternalMergeFrom. Values read overwrite current ones,
    // so parsing into an instance already in use merges into it.
    input.ReadRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag gives 0 at the end of the input, which ends the loop. A field that appears twice
    // keeps the last value read.
    while ((tag = input.ReadTag()) != 0) {
    // Low three bits of 4 mark an end-group tag; returning leaves it to whoever is reading the
    // enclosing group.
    if ((tag & 7) == 4) {
      // Abort on any end group tag.
      return;
    }
    // Switches on the whole tag, not the field number. A known field number sent with an
    // unexpected wire type (e.g. field 1 as tag 10) therefore falls to default and is kept as an
    // unknown field.
    switch(tag) {
        default:
          // Anything unmatched, including field numbers 2 and 6, is stored rather than dropped.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 8: {
          ProductId = input.ReadInt64();
          break;
        }
        case 26: {
          ProductCode = input.ReadString();
          break;
        }
        case 34: {
          ProductName = input.ReadString();
          break;
        }
        case 42: {
          Unit = input.ReadString();
          break;
        }
        // Tag 57 is field 7 with wire type 1, read as eight little-endian bytes.
        case 57: {
          Quantity = input.ReadDouble();
          break;
        }
        case 65: {
          Reserved = input.ReadDouble();
          break;
        }
        case 73: {
          Incoming = input.ReadDouble();
          break;
        }
        // Field 10 is written after the quantities, but this reader accepts fields in any order.
        case 80: {
          StockStoreId = input.ReadInt64();
          break;
        }
        case 90: {
          StockStoreName = input.ReadString();
          break;
        }
      }
    }
  }
}

[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed partial class StockVoucherListRequest : pb::IMessage<StockVoucherListRequest>
    , pb::IBufferMessage
{
  /// <summary>
  /// Shared parser for requests. Each parse starts from an empty request whose Limit is 0 and whose
  /// dates are empty.
  /// </summary>
  private static readonly pb::MessageParser<StockVoucherListRequest> _parser = new pb::MessageParser<StockVoucherListRequest>(() => new StockVoucherListRequest());
  private pb::UnknownFieldSet _unknownFields;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public static pb::MessageParser<StockVoucherListRequest> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Finds this message by its position in the same stock descriptor's message list.
    get { return global::ZalvoTro.Sozlesme.V1.StokReflection.Descriptor.MessageTypes[29]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  /// <summary>Field number for the "limit" field.</summary>
  public const int LimitFieldNumber = 1;
  /// <summary>
  /// Limit is a signed 32-bit varint with tag 8. This class sets no range on it, and a Limit of 0
  /// is not sent at all.
  /// </summary>
  private int limit_;

  /// <summary>Field number for the "from_date" field.</summary>
  public const int FromDateFieldNumber = 2;
  /// <summary>
  /// Dates travel as plain strings. This class neither parses nor checks their format, and an empty
  /// string is not sent.
  /// </summary>
  private string fromDate_ = "";

  /// <summary>Field number for the "to_date" field.</summary>
  public const int ToDateFieldNumber = 3;
  private string toDate_ = "";

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public StockVoucherListRequest() {
    OnConstruction();
  }

  partial void OnConstruction();

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public StockVoucherListRequest(StockVoucherListRequest other) : this() {
    // Copy constructor used by Clone. The string copies are shared references, which is harmless
    // as strings are immutable, while unknown fields get their own clone.
    limit_ = other.limit_;
    fromDate_ = other.fromDate_;
    toDate_ = other.toDate_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public StockVoucherListRequest Clone() {
    return new StockVoucherListRequest(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public int Limit {
    get { return limit_; }
    set {
      limit_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public string FromDate {
    get { return fromDate_; }
    set {
      // A null value throws ArgumentNullException. Clear a date by setting an empty string, which
      // also keeps it off the wire.
      fromDate_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public string ToDate {
    get { return toDate_; }
    set {
      toDate_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public override bool Equals(object other) {
    return Equals(other as StockVoucherListRequest);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public bool Equals(StockVoucherListRequest other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Dates compare as ordinal strings, so two different spellings of the same date are unequal.
    if (Limit != other.Limit) return false;
    if (FromDate != other.FromDate) return false;
    if (ToDate != other.ToDate) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public override int GetHashCode() {
    int hash = 1;
    // Same seed-and-XOR scheme as the balance row: only non-default fields contribute.
    if (Limit != 0) hash ^= Limit.GetHashCode();
    if (FromDate.Length != 0) hash ^= FromDate.GetHashCode();
    if (ToDate.Length != 0) hash ^= ToDate.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    output.WriteRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // A negative Limit is written too. As an int32 varint it is sign-extended to ten bytes, so -1
    // costs 11 bytes with its tag.
    if (Limit != 0) {
      output.WriteRawTag(8);
      output.WriteInt32(Limit);
    }
    // Tag 18 is field 2 with wire type 2 (length-delimited); tag 26 below is field 3.
    if (FromDate.Length != 0) {
      output.WriteRawTag(18);
      output.WriteString(FromDate);
    }
    if (ToDate.Length != 0) {
      output.WriteRawTag(26);
      output.WriteString(ToDate);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public int CalculateSize() {
    int size = 0;
    if (Limit != 0) {
      // ComputeInt32Size follows the same sign extension: a Limit of 50 adds 1 + 1 = 2, but a
      // Limit of -1 adds 1 + 10 = 11.
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Limit);
    }
    if (FromDate.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(FromDate);
    }
    if (ToDate.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(ToDate);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public void MergeFrom(StockVoucherListRequest other) {
    if (other == null) {
      return;
    }
    // The merge keeps the receiver's Limit when the source's is 0, so a default request cannot
    // wipe a limit that was set.
    if (other.Limit != 0) {
      Limit = other.Limit;
    }
    // A non-empty date in the source replaces this one; an empty one leaves it as it is.
    if (other.FromDate.Length != 0) {
      FromDate = other.FromDate;
    }
    if (other.ToDate.Length != 0) {
      ToDate = other.ToDate;
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // Reads until the stream gives tag 0. Unknown tags, such as a date sent with a non-string wire
    // type, go to _unknownFields.
    while ((tag = input.ReadTag()) != 0) {
    if ((tag & 7) == 4) {
      // Abort on any end group tag.
      return;
    }
    switch(tag) {
        default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 8: {
          // ReadInt32 reads a varint and keeps the low 32 bits, so the ten-byte form written for a
          // negative Limit reads back as the same negative number.
          Limit = input.ReadInt32();
          break;
        }
        case 18: {
          FromDate = input.ReadString();
          break;
        }
        case 26: {
          ToDate = input.ReadString();
          break;
        }
      }
    }
  }
}

[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed partial class StockReconcileRepairResponse : pb::IMessage<StockReconcileRepairResponse>
    , pb::IBufferMessage
{
  /// <summary>
  /// Shared parser for repair results; each parse starts from Repaired 0 and an empty JobUid.
  /// </summary>
  private static readonly pb::MessageParser<StockReconcileRepairResponse> _parser = new pb::MessageParser<StockReconcileRepairResponse>(() => new StockReconcileRepairResponse());
  private pb::UnknownFieldSet _unknownFields;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public static pb::MessageParser<StockReconcileRepairResponse> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Index 27 puts this message before the other two in the descriptor's list, even though it is
    // declared last here.
    get { return global::ZalvoTro.Sozlesme.V1.StokReflection.Descriptor.MessageTypes[27]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  /// <summary>Field number for the "repaired" field.</summary>
  public const int RepairedFieldNumber = 1;
  /// <summary>
  /// Repaired is an int32 varint with tag 8. A value of 0 is not written, so a zero count and a
  /// missing field read back the same.
  /// </summary>
  private int repaired_;

  /// <summary>Field number for the "job_uid" field.</summary>
  public const int JobUidFieldNumber = 2;
  /// <summary>
  /// Job identifier string on tag 18 (field 2, length-delimited); an empty JobUid is not sent.
  /// </summary>
  private string jobUid_ = "";

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public StockReconcileRepairResponse() {
    OnConstruction();
  }

  partial void OnConstruction();

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public StockReconcileRepairResponse(StockReconcileRepairResponse other) : this() {
    // Copies both fields and clones the unknown fields, so the copy owns its own set.
    repaired_ = other.repaired_;
    jobUid_ = other.jobUid_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public StockReconcileRepairResponse Clone() {
    return new StockReconcileRepairResponse(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public int Repaired {
    get { return repaired_; }
    set {
      repaired_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public string JobUid {
    get { return jobUid_; }
    set {
      // A null value throws ArgumentNullException; clear the identifier with an empty string
      // instead.
      jobUid_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public override bool Equals(object other) {
    return Equals(other as StockReconcileRepairResponse);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public bool Equals(StockReconcileRepairResponse other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // The count and the identifier must both match, and then the unknown fields.
    if (Repaired != other.Repaired) return false;
    if (JobUid != other.JobUid) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public override int GetHashCode() {
    int hash = 1;
    // An int hashes to its own value, so Repaired 3 with an empty JobUid and no unknown fields
    // hashes to 1 ^ 3 = 2.
    if (Repaired != 0) hash ^= Repaired.GetHashCode();
    if (JobUid.Length != 0) hash ^= JobUid.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    output.WriteRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Writes the count and then the identifier, in field-number order, skipping defaults. An
    // all-default result writes no bytes beyond any unknown fields.
    if (Repaired != 0) {
      output.WriteRawTag(8);
      output.WriteInt32(Repaired);
    }
    if (JobUid.Length != 0) {
      output.WriteRawTag(18);
      output.WriteString(JobUid);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public int CalculateSize() {
    int size = 0;
    if (Repaired != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Repaired);
    }
    if (JobUid.Length != 0) {
      // Tag, length prefix and content: a JobUid of 36 ASCII characters adds 1 + 1 + 36 = 38
      // bytes.
      size += 1 + pb::CodedOutputStream.ComputeStringSize(JobUid);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public void MergeFrom(StockReconcileRepairResponse other) {
    // A null source is a no-op.
    if (other == null) {
      return;
    }
    // A later result with Repaired 0 leaves an earlier count in place. Counts are replaced, never
    // added together.
    if (other.Repaired != 0) {
      Repaired = other.Repaired;
    }
    if (other.JobUid.Length != 0) {
      JobUid = other.JobUid;
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // The loop ends when ReadTag gives 0 at the end of the input, and end-group tags return early,
    // as in the other two readers.
    while ((tag = input.ReadTag()) != 0) {
    if ((tag & 7) == 4) {
      // Abort on any end group tag.
      return;
    }
    switch(tag) {
        default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 8: {
          // A repeated tag 8 overwrites, so the last Repaired value in the input wins.
          Repaired = input.ReadInt32();
          break;
        }
        case 18: {
          JobUid = input.ReadString();
          break;
        }
      }
    }
  }
}

#endregion

}

#endregion Designer generated code
#pragma warning restore 1591, 0612, 3021, 8981
