/*
 * Defines two wire messages for stock reporting: a ledger line with product, warehouse, movement,
 * document, counterparty, a double quantity and three price-like values carried as text, and a
 * valuation request with a warehouse id and an in-stock switch. Each type encodes itself through
 * the Google.Protobuf buffer interfaces, where WriteTo and MergeFrom(CodedInputStream) hand off to
 * InternalWriteTo and InternalMergeFrom. Those two methods map every field to a fixed wire tag.
 * CalculateSize must agree exactly with InternalWriteTo, because the library sizes its buffer from
 * it before writing. Scalars left at zero or empty are never sent, except only_in_stock, whose
 * presence is tracked in a bit so that an explicit false still travels.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace ZalvoTro.Sozlesme.V1 {

  #region Messages
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class StockLedgerLine : pb::IMessage<StockLedgerLine>
      , pb::IBufferMessage
  {
    /// <summary>
    /// One parser instance serves every parse, and its factory builds a fresh empty StockLedgerLine
    /// for each message, so parsed results never share state.
    /// </summary>
    private static readonly pb::MessageParser<StockLedgerLine> _parser = new pb::MessageParser<StockLedgerLine>(() => new StockLedgerLine());
    /// <summary>
    /// Holds wire data whose tag this type does not recognise. It stays null until such data is
    /// seen and is written back after the known fields, so the data survives a parse-and-write
    /// round trip.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<StockLedgerLine> Parser { get { return _parser; } }

    /// <summary>
    /// Resolves the schema by position 48 in the RaporReflection descriptor's message list.
    /// Reflection and JSON formatting go through it, so the index must match this message's place
    /// in that list.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::ZalvoTro.Sozlesme.V1.RaporReflection.Descriptor.MessageTypes[48]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public StockLedgerLine() {
      // Calls the partial OnConstruction hook. Under C# partial-method rules the call does nothing
      // unless another declaration of this partial class implements it.
      OnConstruction();
    }

    partial void OnConstruction();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public StockLedgerLine(StockLedgerLine other) : this() {
      // Strings are immutable in .NET, so sharing their references gives an independent copy. The
      // unknown-field set is mutable and is cloned instead.
      uid_ = other.uid_;
      productId_ = other.productId_;
      stockStoreId_ = other.stockStoreId_;
      stockStoreName_ = other.stockStoreName_;
      productName_ = other.productName_;
      transType_ = other.transType_;
      transTypeName_ = other.transTypeName_;
      transUid_ = other.transUid_;
      docNum_ = other.docNum_;
      issueDate_ = other.issueDate_;
      partnerName_ = other.partnerName_;
      quantity_ = other.quantity_;
      price_ = other.price_;
      purchasePriceStamp_ = other.purchasePriceStamp_;
      unitCost_ = other.unitCost_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public StockLedgerLine Clone() {
      // Edits to the clone cannot reach this instance, because the copy constructor clones the
      // only mutable member and every other field is a value or an immutable string.
      return new StockLedgerLine(this);
    }

    /// <summary>Field number for the "uid" field.</summary>
    public const int UidFieldNumber = 1;
    /// <summary>
    /// Every string field starts empty rather than null, and every setter rejects null, so the
    /// Length checks in the sizing, writing, hashing and merging code never meet a null.
    /// </summary>
    private string uid_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Uid {
      get { return uid_; }
      set {
        // CheckNotNull throws ArgumentNullException on null. To clear a string field, assign an
        // empty string, which counts as unset and is left off the wire.
        uid_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "product_id" field.</summary>
    public const int ProductIdFieldNumber = 2;
    /// <summary>
    /// Zero doubles as "not set": a ProductId of 0 is never serialized, and the receiver reads 0
    /// back either way.
    /// </summary>
    private long productId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long ProductId {
      get { return productId_; }
      set {
        productId_ = value;
      }
    }

    /// <summary>Field number for the "stock_store_id" field.</summary>
    public const int StockStoreIdFieldNumber = 14;
    /// <summary>
    /// This is field 14 although it is declared third. The wire order follows field numbers, so
    /// InternalWriteTo emits it after Quantity, which is field 12.
    /// </summary>
    private long stockStoreId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long StockStoreId {
      get { return stockStoreId_; }
      set {
        stockStoreId_ = value;
      }
    }

    /// <summary>Field number for the "stock_store_name" field.</summary>
    public const int StockStoreNameFieldNumber = 15;
    private string stockStoreName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string StockStoreName {
      get { return stockStoreName_; }
      set {
        stockStoreName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "product_name" field.</summary>
    public const int ProductNameFieldNumber = 5;
    private string productName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ProductName {
      get { return productName_; }
      set {
        productName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "trans_type" field.</summary>
    public const int TransTypeFieldNumber = 6;
    /// <summary>
    /// This is a plain int32 with no enum type, so any value is accepted and kept. A negative value
    /// costs ten bytes on the wire, because protobuf sign-extends int32 negatives to 64-bit
    /// varints.
    /// </summary>
    private int transType_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int TransType {
      get { return transType_; }
      set {
        transType_ = value;
      }
    }

    /// <summary>Field number for the "trans_type_name" field.</summary>
    public const int TransTypeNameFieldNumber = 7;
    private string transTypeName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string TransTypeName {
      get { return transTypeName_; }
      set {
        transTypeName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "trans_uid" field.</summary>
    public const int TransUidFieldNumber = 8;
    private string transUid_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string TransUid {
      get { return transUid_; }
      set {
        transUid_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "doc_num" field.</summary>
    public const int DocNumFieldNumber = 9;
    private string docNum_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string DocNum {
      get { return docNum_; }
      set {
        docNum_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "issue_date" field.</summary>
    public const int IssueDateFieldNumber = 10;
    /// <summary>
    /// The date is free text. Nothing here parses or validates it, so whatever format the sender
    /// uses passes through unchanged.
    /// </summary>
    private string issueDate_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string IssueDate {
      get { return issueDate_; }
      set {
        issueDate_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "partner_name" field.</summary>
    public const int PartnerNameFieldNumber = 11;
    private string partnerName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string PartnerName {
      get { return partnerName_; }
      set {
        partnerName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "quantity" field.</summary>
    public const int QuantityFieldNumber = 12;
    /// <summary>
    /// No range or sign check is made on the quantity. The zero test used for skipping it treats
    /// -0.0 as zero.
    /// </summary>
    private double quantity_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public double Quantity {
      get { return quantity_; }
      set {
        quantity_ = value;
      }
    }

    /// <summary>Field number for the "price" field.</summary>
    public const int PriceFieldNumber = 18;
    /// <summary>
    /// Price, PurchasePriceStamp and UnitCost are strings, so no parsing or rounding happens in
    /// this type, and an empty string is their unset value.
    /// </summary>
    private string price_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Price {
      get { return price_; }
      set {
        price_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "purchase_price_stamp" field.</summary>
    public const int PurchasePriceStampFieldNumber = 16;
    private string purchasePriceStamp_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string PurchasePriceStamp {
      get { return purchasePriceStamp_; }
      set {
        purchasePriceStamp_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "unit_cost" field.</summary>
    public const int UnitCostFieldNumber = 17;
    private string unitCost_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string UnitCost {
      get { return unitCost_; }
      set {
        unitCost_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>
    /// The as-cast yields null for any object that is not a StockLedgerLine, and the typed overload
    /// turns that null into false.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as StockLedgerLine);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(StockLedgerLine other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // The != operator compares strings ordinally by content, so a difference in case or Unicode
      // normalization makes two lines unequal.
      if (Uid != other.Uid) return false;
      if (ProductId != other.ProductId) return false;
      if (StockStoreId != other.StockStoreId) return false;
      if (StockStoreName != other.StockStoreName) return false;
      if (ProductName != other.ProductName) return false;
      if (TransType != other.TransType) return false;
      if (TransTypeName != other.TransTypeName) return false;
      if (TransUid != other.TransUid) return false;
      if (DocNum != other.DocNum) return false;
      if (IssueDate != other.IssueDate) return false;
      if (PartnerName != other.PartnerName) return false;
      // The doubles are compared by raw bits, so NaN equals NaN while 0.0 and -0.0 differ, unlike
      // with the == operator.
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Quantity, other.Quantity)) return false;
      if (Price != other.Price) return false;
      if (PurchasePriceStamp != other.PurchasePriceStamp) return false;
      if (UnitCost != other.UnitCost) return false;
      // Lines that differ only in unrecognised wire data are still unequal. Two null sets compare
      // equal through the static object.Equals.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // The hash starts at 1 and XORs in the hash of each non-default field. A default field adds
      // nothing, which keeps the hash in step with Equals. Because XOR ignores order, equal
      // strings swapped between two fields, such as ProductName and PartnerName, give the same
      // hash.
      int hash = 1;
      if (Uid.Length != 0) hash ^= Uid.GetHashCode();
      if (ProductId != 0L) hash ^= ProductId.GetHashCode();
      if (StockStoreId != 0L) hash ^= StockStoreId.GetHashCode();
      if (StockStoreName.Length != 0) hash ^= StockStoreName.GetHashCode();
      if (ProductName.Length != 0) hash ^= ProductName.GetHashCode();
      if (TransType != 0) hash ^= TransType.GetHashCode();
      if (TransTypeName.Length != 0) hash ^= TransTypeName.GetHashCode();
      if (TransUid.Length != 0) hash ^= TransUid.GetHashCode();
      if (DocNum.Length != 0) hash ^= DocNum.GetHashCode();
      if (IssueDate.Length != 0) hash ^= IssueDate.GetHashCode();
      if (PartnerName.Length != 0) hash ^= PartnerName.GetHashCode();
      // Here -0.0 tests equal to 0D and is skipped, while Equals treats it as distinct from 0.0.
      // Unequal objects may share a hash, so the contract still holds.
      if (Quantity != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(Quantity);
      if (Price.Length != 0) hash ^= Price.GetHashCode();
      if (PurchasePriceStamp.Length != 0) hash ^= PurchasePriceStamp.GetHashCode();
      if (UnitCost.Length != 0) hash ^= UnitCost.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Renders the message as JSON text for diagnostics. The class's DebuggerDisplay shows this
      // same text in the debugger.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// WriteRawMessage routes through the IBufferMessage interface into InternalWriteTo, so the
    /// actual encoding lives in that method.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are written in ascending field-number order, not declaration order. Each tag is
      // (field number << 3) | wire type; for example, Uid is field 1 with length-delimited type 2,
      // which gives 1*8+2 = 10.
      if (Uid.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(Uid);
      }
      // ProductId is field 2 with varint wire type 0, so its tag is 2*8+0 = 16.
      if (ProductId != 0L) {
        output.WriteRawTag(16);
        output.WriteInt64(ProductId);
      }
      if (ProductName.Length != 0) {
        output.WriteRawTag(42);
        output.WriteString(ProductName);
      }
      if (TransType != 0) {
        output.WriteRawTag(48);
        output.WriteInt32(TransType);
      }
      if (TransTypeName.Length != 0) {
        output.WriteRawTag(58);
        output.WriteString(TransTypeName);
      }
      if (TransUid.Length != 0) {
        output.WriteRawTag(66);
        output.WriteString(TransUid);
      }
      if (DocNum.Length != 0) {
        output.WriteRawTag(74);
        output.WriteString(DocNum);
      }
      if (IssueDate.Length != 0) {
        output.WriteRawTag(82);
        output.WriteString(IssueDate);
      }
      if (PartnerName.Length != 0) {
        output.WriteRawTag(90);
        output.WriteString(PartnerName);
      }
      // Quantity uses wire type 1 (fixed 64-bit), so its tag is 12*8+1 = 97 and the value always
      // takes eight bytes. A -0.0 fails the != 0D test, is dropped, and arrives as 0.
      if (Quantity != 0D) {
        output.WriteRawTag(97);
        output.WriteDouble(Quantity);
      }
      // StockStoreId is field 14 with varint type, so its tag is 14*8 = 112, which still fits in
      // one byte because it is below 128.
      if (StockStoreId != 0L) {
        output.WriteRawTag(112);
        output.WriteInt64(StockStoreId);
      }
      if (StockStoreName.Length != 0) {
        output.WriteRawTag(122);
        output.WriteString(StockStoreName);
      }
      // From field 16 on, the tag exceeds 127 and needs a two-byte varint. For example, 16*8+2 =
      // 130 is written as its low seven bits (2) with the continuation bit set (130), followed by
      // the remaining 1.
      if (PurchasePriceStamp.Length != 0) {
        output.WriteRawTag(130, 1);
        output.WriteString(PurchasePriceStamp);
      }
      // Field 17 gives 17*8+2 = 138, which encodes as the low seven bits 10 plus the continuation
      // bit (138), then 1.
      if (UnitCost.Length != 0) {
        output.WriteRawTag(138, 1);
        output.WriteString(UnitCost);
      }
      // Field 18 gives 18*8+2 = 146, which is written as the two bytes 146 and 1.
      if (Price.Length != 0) {
        output.WriteRawTag(146, 1);
        output.WriteString(Price);
      }
      // Unknown fields come last, after every known field, so unrecognised data from the sender
      // reappears in the output.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // The skip conditions and tag lengths here must mirror InternalWriteTo exactly, or the
      // library's preallocated buffer will be the wrong size. The order of the additions does not
      // matter, because only the total is used.
      int size = 0;
      if (Uid.Length != 0) {
        // This is one tag byte plus ComputeStringSize, which already counts the UTF-8 byte length
        // and its varint length prefix. For example, Uid "ab" costs 1 + (1 + 2) = 4 bytes.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Uid);
      }
      if (ProductId != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(ProductId);
      }
      if (StockStoreId != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(StockStoreId);
      }
      if (StockStoreName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(StockStoreName);
      }
      if (ProductName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ProductName);
      }
      if (TransType != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(TransType);
      }
      if (TransTypeName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(TransTypeName);
      }
      if (TransUid.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(TransUid);
      }
      if (DocNum.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(DocNum);
      }
      if (IssueDate.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(IssueDate);
      }
      if (PartnerName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(PartnerName);
      }
      if (Quantity != 0D) {
        // Quantity always costs one tag byte plus eight value bytes, whatever its value.
        size += 1 + 8;
      }
      // Fields 16, 17 and 18 take two tag bytes each, matching the two-byte tags written in
      // InternalWriteTo.
      if (Price.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(Price);
      }
      if (PurchasePriceStamp.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(PurchasePriceStamp);
      }
      if (UnitCost.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(UnitCost);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(StockLedgerLine other) {
      // Merging a null source does nothing instead of throwing.
      if (other == null) {
        return;
      }
      // Only non-default source values overwrite this message. A source field left at zero or
      // empty keeps the current value, so a merge can set fields but never clear them.
      if (other.Uid.Length != 0) {
        Uid = other.Uid;
      }
      if (other.ProductId != 0L) {
        ProductId = other.ProductId;
      }
      if (other.StockStoreId != 0L) {
        StockStoreId = other.StockStoreId;
      }
      if (other.StockStoreName.Length != 0) {
        StockStoreName = other.StockStoreName;
      }
      if (other.ProductName.Length != 0) {
        ProductName = other.ProductName;
      }
      if (other.TransType != 0) {
        TransType = other.TransType;
      }
      if (other.TransTypeName.Length != 0) {
        TransTypeName = other.TransTypeName;
      }
      if (other.TransUid.Length != 0) {
        TransUid = other.TransUid;
      }
      if (other.DocNum.Length != 0) {
        DocNum = other.DocNum;
      }
      if (other.IssueDate.Length != 0) {
        IssueDate = other.IssueDate;
      }
      if (other.PartnerName.Length != 0) {
        PartnerName = other.PartnerName;
      }
      // A source Quantity of -0.0 tests equal to zero and is not copied.
      if (other.Quantity != 0D) {
        Quantity = other.Quantity;
      }
      if (other.Price.Length != 0) {
        Price = other.Price;
      }
      if (other.PurchasePriceStamp.Length != 0) {
        PurchasePriceStamp = other.PurchasePriceStamp;
      }
      if (other.UnitCost.Length != 0) {
        UnitCost = other.UnitCost;
      }
      // The unknown fields of both messages are combined rather than replaced.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Parses into this existing instance through InternalMergeFrom. Current values remain unless
    /// the input carries the field.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or the current length limit, which ends the
      // loop. Each tag arrives as the full decoded varint, so the two-byte tags appear as 130, 138
      // and 146.
      while ((tag = input.ReadTag()) != 0) {
      // The low three bits hold the wire type. Type 4 cannot start a field, so it is checked
      // before the switch.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Any tag not listed is kept verbatim in _unknownFields instead of causing a failure.
            // This includes a known field number sent with a different wire type, such as Uid as a
            // varint (tag 8).
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // If a field occurs more than once in the input, the last occurrence wins, because each
          // case simply assigns through the setter.
          case 10: {
            Uid = input.ReadString();
            break;
          }
          case 16: {
            ProductId = input.ReadInt64();
            break;
          }
          case 42: {
            ProductName = input.ReadString();
            break;
          }
          case 48: {
            TransType = input.ReadInt32();
            break;
          }
          case 58: {
            TransTypeName = input.ReadString();
            break;
          }
          case 66: {
            TransUid = input.ReadString();
            break;
          }
          case 74: {
            DocNum = input.ReadString();
            break;
          }
          case 82: {
            IssueDate = input.ReadString();
            break;
          }
          case 90: {
            PartnerName = input.ReadString();
            break;
          }
          // Tag 97 is field 12 with fixed 64-bit type, so exactly eight bytes are read as a
          // double.
          case 97: {
            Quantity = input.ReadDouble();
            break;
          }
          case 112: {
            StockStoreId = input.ReadInt64();
            break;
          }
          case 122: {
            StockStoreName = input.ReadString();
            break;
          }
          // Tags 130, 138 and 146 are the decoded two-byte tags for fields 16, 17 and 18.
          case 130: {
            PurchasePriceStamp = input.ReadString();
            break;
          }
          case 138: {
            UnitCost = input.ReadString();
            break;
          }
          case 146: {
            Price = input.ReadString();
            break;
          }
        }
      }
    }
  }

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class StockValuationRequest : pb::IMessage<StockValuationRequest>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<StockValuationRequest> _parser = new pb::MessageParser<StockValuationRequest>(() => new StockValuationRequest());
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Bit 0 (value 1) records whether OnlyInStock has been assigned, and it is the only bit this
    /// type uses.
    /// </summary>
    private int _hasBits0;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<StockValuationRequest> Parser { get { return _parser; } }

    /// <summary>
    /// Resolves the schema by position 49 in the same RaporReflection descriptor list.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::ZalvoTro.Sozlesme.V1.RaporReflection.Descriptor.MessageTypes[49]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public StockValuationRequest() {
      OnConstruction();
    }

    partial void OnConstruction();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public StockValuationRequest(StockValuationRequest other) : this() {
      // The presence bits are copied together with the values, so a clone keeps the same
      // HasOnlyInStock.
      _hasBits0 = other._hasBits0;
      stockStoreId_ = other.stockStoreId_;
      onlyInStock_ = other.onlyInStock_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public StockValuationRequest Clone() {
      return new StockValuationRequest(this);
    }

    /// <summary>Field number for the "stock_store_id" field.</summary>
    public const int StockStoreIdFieldNumber = 3;
    /// <summary>
    /// StockStoreId has no presence bit: 0 is both its default and its "not sent" value. A request
    /// naming id 0 and a request naming no warehouse are therefore identical on the wire.
    /// </summary>
    private long stockStoreId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long StockStoreId {
      get { return stockStoreId_; }
      set {
        stockStoreId_ = value;
      }
    }

    /// <summary>Field number for the "only_in_stock" field.</summary>
    public const int OnlyInStockFieldNumber = 2;
    private readonly static bool OnlyInStockDefaultValue = false;

    /// <summary>
    /// The backing value is read only while bit 0 of _hasBits0 is set, so a stale value left here
    /// by ClearOnlyInStock stays hidden.
    /// </summary>
    private bool onlyInStock_;
    /// <summary>
    /// true => yalnızca güncel mevcut miktarı olan stoklar (envanter).
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool OnlyInStock {
      get { if ((_hasBits0 & 1) != 0) { return onlyInStock_; } else { return OnlyInStockDefaultValue; } }
      set {
        // Any assignment, false included, sets the presence bit. An explicit false is therefore
        // serialized, while an untouched field is not.
        _hasBits0 |= 1;
        onlyInStock_ = value;
      }
    }
    /// <summary>Gets whether the "only_in_stock" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasOnlyInStock {
      get { return (_hasBits0 & 1) != 0; }
    }
    /// <summary>Clears the value of the "only_in_stock" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearOnlyInStock() {
      // Only the presence bit is cleared. onlyInStock_ keeps its old value, but the getter falls
      // back to OnlyInStockDefaultValue.
      _hasBits0 &= ~1;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as StockValuationRequest);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(StockValuationRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (StockStoreId != other.StockStoreId) return false;
      // Compares the getter's values, not presence, so an unset field and an explicit false are
      // equal.
      if (OnlyInStock != other.OnlyInStock) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      if (StockStoreId != 0L) hash ^= StockStoreId.GetHashCode();
      // The field is hashed only when present. In .NET, true hashes to 1 and false to 0, so an
      // explicit false leaves the hash as if unset, which agrees with Equals.
      if (HasOnlyInStock) hash ^= OnlyInStock.GetHashCode();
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
      // Fields are written in number order: only_in_stock is field 2 (2*8+0 = 16) and StockStoreId
      // is field 3 (3*8+0 = 24). Presence, not value, decides whether OnlyInStock is written.
      if (HasOnlyInStock) {
        output.WriteRawTag(16);
        output.WriteBool(OnlyInStock);
      }
      if (StockStoreId != 0L) {
        output.WriteRawTag(24);
        output.WriteInt64(StockStoreId);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (StockStoreId != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(StockStoreId);
      }
      if (HasOnlyInStock) {
        // One tag byte plus one value byte, since protobuf encodes a bool as the varint 0 or 1.
        size += 1 + 1;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(StockValuationRequest other) {
      if (other == null) {
        return;
      }
      // A zero StockStoreId in the source leaves this request's id unchanged.
      if (other.StockStoreId != 0L) {
        StockStoreId = other.StockStoreId;
      }
      // The value is copied whenever the source has it set, so an explicit false overwrites a
      // true. This differs from the zero-skipping rule used for StockStoreId.
      if (other.HasOnlyInStock) {
        OnlyInStock = other.OnlyInStock;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 16: {
            // Reading through the setter marks the field present, so a parsed false keeps
            // HasOnlyInStock true and is written again on re-serialization.
            OnlyInStock = input.ReadBool();
            break;
          }
          case 24: {
            // Tag 24 is field 3 as a varint, read as a signed 64-bit id.
            StockStoreId = input.ReadInt64();
            break;
          }
        }
      }
    }
  }
  #endregion

}

#endregion Designer generated code
