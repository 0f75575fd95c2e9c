/*
 * Holds one dispatch-note line as a protobuf message and converts it to and from the protobuf wire
 * format. Each property wraps a private field, and string setters reject null, so every string is
 * at least empty and the write, size, hash and merge code can test Length without null checks.
 * Writing runs WriteTo → InternalWriteTo and parsing runs MergeFrom(CodedInputStream) →
 * InternalMergeFrom, and CalculateSize must count exactly the bytes InternalWriteTo emits. Default
 * values are skipped on write and never overwrite on merge, and tags the parser does not recognise
 * are kept in _unknownFields and written back out.
 */
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
#pragma warning disable 1591, 0612, 3021, 8981
namespace ZalvoTro.Sozlesme.V1 {

  /// <summary>
  /// The debugger shows the JSON text from ToString, so an empty line shows as {} rather than a
  /// list of zero fields.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  public sealed class DespatchLineInput : pb::IMessage<DespatchLineInput>, pb::IMessage, global::System.IEquatable<DespatchLineInput>, pb::IDeepCloneable<DespatchLineInput>, pb::IBufferMessage {
    /// <summary>
    /// One shared parser for all callers; its factory gives every parse a fresh empty instance, so
    /// parsed messages never share state.
    /// </summary>
    private static readonly pb::MessageParser<DespatchLineInput> _parser = new pb::MessageParser<DespatchLineInput>(() => new DespatchLineInput());
    /// <summary>
    /// Stays null until an unrecognised tag is read or merged in, which is why the hash, write and
    /// size code check it for null before use.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<DespatchLineInput> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // The descriptor is taken by position from EvrakReflection's message list, so this index
      // must match the position of this message there.
      get { return global::ZalvoTro.Sozlesme.V1.EvrakReflection.Descriptor.MessageTypes[99]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DespatchLineInput() {
    }

    /// <summary>
    /// Makes a copy that can be changed without touching the source: scalars and strings are
    /// assigned directly, since strings are immutable, while each list and the unknown-field set is
    /// cloned.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DespatchLineInput(DespatchLineInput other) : this() {
      productId_ = other.productId_;
      stockStoreId_ = other.stockStoreId_;
      barcode_ = other.barcode_;
      productName_ = other.productName_;
      brandName_ = other.brandName_;
      modelName_ = other.modelName_;
      mfrCode_ = other.mfrCode_;
      specialCode1_ = other.specialCode1_;
      specialCode2_ = other.specialCode2_;
      specialCode3_ = other.specialCode3_;
      quantity_ = other.quantity_;
      unit_ = other.unit_;
      multiply_ = other.multiply_;
      price_ = other.price_;
      vatIncPrice_ = other.vatIncPrice_;
      curCode_ = other.curCode_;
      exchRate_ = other.exchRate_;
      amount_ = other.amount_;
      discountAmount_ = other.discountAmount_;
      taxExclAmount_ = other.taxExclAmount_;
      taxAmount_ = other.taxAmount_;
      taxInclAmount_ = other.taxInclAmount_;
      lineNote_ = other.lineNote_;
      // Clone gives the copy its own list, so adding or removing serial numbers on one instance
      // does not change the other.
      serialNos_ = other.serialNos_.Clone();
      lotAllocs_ = other.lotAllocs_.Clone();
      orderLineUid_ = other.orderLineUid_;
      params_ = other.params_.Clone();
      bundleUid_ = other.bundleUid_;
      bundleProductId_ = other.bundleProductId_;
      vatRate_ = other.vatRate_;
      allowanceCharges_ = other.allowanceCharges_.Clone();
      taxes_ = other.taxes_.Clone();
      withholdingCode_ = other.withholdingCode_;
      exemptionCode_ = other.exemptionCode_;
      payableAmount_ = other.payableAmount_;
      chargeAmount_ = other.chargeAmount_;
      // The unknown-field set is cloned too, so tags that are not understood survive in the copy
      // and are written out again by InternalWriteTo.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    /// <summary>
    /// Clone is the same as the copy constructor, so both give the same independence from the
    /// source.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DespatchLineInput Clone() {
      return new DespatchLineInput(this);
    }

    /// <summary>
    /// Field numbers give the wire tags as (number &lt;&lt; 3) | wire type; for ProductId, 1
    /// &lt;&lt; 3 | 0 (varint) gives tag 8, the value InternalWriteTo writes and InternalMergeFrom
    /// switches on.
    /// </summary>
    public const int ProductIdFieldNumber = 1;
    private long productId_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long ProductId {
      get { return productId_; }
      set { productId_ = value; }
    }

    /// <summary>
    /// StockStoreId is declared second but has field number 30, so its tag is 30 &lt;&lt; 3 | 0 =
    /// 240; that does not fit in one varint byte and is written as 240, 1, which is why
    /// CalculateSize adds 2 for it.
    /// </summary>
    public const int StockStoreIdFieldNumber = 30;
    private long stockStoreId_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long StockStoreId {
      get { return stockStoreId_; }
      set { stockStoreId_ = value; }
    }

    public const int BarcodeFieldNumber = 3;
    /// <summary>
    /// An empty string is the default, so "" and a field that was never set look the same on the
    /// wire and to Equals.
    /// </summary>
    private string barcode_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Barcode {
      get { return barcode_; }
      // CheckNotNull throws ArgumentNullException on null, which keeps the invariant that no
      // string field is ever null; use "" to clear a value.
      set { barcode_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    public const int ProductNameFieldNumber = 4;
    private string productName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ProductName {
      get { return productName_; }
      set { productName_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    public const int BrandNameFieldNumber = 5;
    private string brandName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string BrandName {
      get { return brandName_; }
      set { brandName_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    public const int ModelNameFieldNumber = 6;
    private string modelName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ModelName {
      get { return modelName_; }
      set { modelName_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    public const int MfrCodeFieldNumber = 7;
    private string mfrCode_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string MfrCode {
      get { return mfrCode_; }
      set { mfrCode_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    public const int SpecialCode1FieldNumber = 8;
    private string specialCode1_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string SpecialCode1 {
      get { return specialCode1_; }
      set { specialCode1_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    public const int SpecialCode2FieldNumber = 9;
    private string specialCode2_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string SpecialCode2 {
      get { return specialCode2_; }
      set { specialCode2_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    public const int SpecialCode3FieldNumber = 10;
    private string specialCode3_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string SpecialCode3 {
      get { return specialCode3_; }
      set { specialCode3_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    public const int QuantityFieldNumber = 11;
    /// <summary>
    /// A double uses the fixed 64-bit wire type: 11 &lt;&lt; 3 | 1 gives tag 89, followed by eight
    /// bytes.
    /// </summary>
    private double quantity_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public double Quantity {
      get { return quantity_; }
      set { quantity_ = value; }
    }

    public const int UnitFieldNumber = 12;
    private string unit_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Unit {
      get { return unit_; }
      set { unit_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    /// <summary>
    /// Multiply uses the same fixed eight-byte encoding as Quantity, with tag 13 &lt;&lt; 3 | 1 =
    /// 105.
    /// </summary>
    public const int MultiplyFieldNumber = 13;
    private double multiply_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public double Multiply {
      get { return multiply_; }
      set { multiply_ = value; }
    }

    public const int PriceFieldNumber = 14;
    /// <summary>
    /// Price and the amount fields below are kept as text, so Equals compares them character by
    /// character: "10" and "10.00" count as different values.
    /// </summary>
    private string price_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Price {
      get { return price_; }
      set { price_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    public const int VatIncPriceFieldNumber = 15;
    private string vatIncPrice_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string VatIncPrice {
      get { return vatIncPrice_; }
      set { vatIncPrice_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    /// <summary>
    /// Field 16 is the first whose tag needs two bytes: 16 &lt;&lt; 3 = 128 is written as bytes
    /// 128, 1 and read back as the single tag value 128.
    /// </summary>
    public const int CurCodeFieldNumber = 16;
    private int curCode_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CurCode {
      get { return curCode_; }
      set { curCode_ = value; }
    }

    public const int ExchRateFieldNumber = 17;
    /// <summary>
    /// ExchRate has field number 17, so its tag 137, 1 also takes two bytes, and CalculateSize adds
    /// 2 + 8 for it.
    /// </summary>
    private double exchRate_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public double ExchRate {
      get { return exchRate_; }
      set { exchRate_ = value; }
    }

    public const int AmountFieldNumber = 18;
    /// <summary>
    /// Every field from 16 onward pays two tag bytes, so each non-empty amount string costs 2 bytes
    /// plus its length prefix and UTF-8 bytes.
    /// </summary>
    private string amount_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Amount {
      get { return amount_; }
      set { amount_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    public const int DiscountAmountFieldNumber = 19;
    private string discountAmount_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string DiscountAmount {
      get { return discountAmount_; }
      set { discountAmount_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    public const int TaxExclAmountFieldNumber = 20;
    private string taxExclAmount_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string TaxExclAmount {
      get { return taxExclAmount_; }
      set { taxExclAmount_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    public const int TaxAmountFieldNumber = 21;
    private string taxAmount_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string TaxAmount {
      get { return taxAmount_; }
      set { taxAmount_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    public const int TaxInclAmountFieldNumber = 22;
    private string taxInclAmount_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string TaxInclAmount {
      get { return taxInclAmount_; }
      set { taxInclAmount_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    public const int LineNoteFieldNumber = 23;
    private string lineNote_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string LineNote {
      get { return lineNote_; }
      set { lineNote_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    public const int SerialNosFieldNumber = 24;
    /// <summary>
    /// The codec carries the full tag 194 = 24 &lt;&lt; 3 | 2 (length-delimited), and each serial
    /// number is written as its own tagged entry.
    /// </summary>
    private static readonly pb::FieldCodec<string> _repeated_serialNos_codec
        = pb::FieldCodec.ForString(194);
    /// <summary>
    /// The list fields are readonly and have no setter: callers change the contents in place, and
    /// the copy constructor and MergeFrom rely on that same instance.
    /// </summary>
    private readonly pbc::RepeatedField<string> serialNos_ = new pbc::RepeatedField<string>();
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<string> SerialNos {
      get { return serialNos_; }
    }

    public const int LotAllocsFieldNumber = 26;
    /// <summary>
    /// Each lot allocation is a nested message with tag 26 &lt;&lt; 3 | 2 = 210, parsed with
    /// LotAllocInput's own parser.
    /// </summary>
    private static readonly pb::FieldCodec<global::ZalvoTro.Sozlesme.V1.LotAllocInput> _repeated_lotAllocs_codec
        = pb::FieldCodec.ForMessage(210, global::ZalvoTro.Sozlesme.V1.LotAllocInput.Parser);
    private readonly pbc::RepeatedField<global::ZalvoTro.Sozlesme.V1.LotAllocInput> lotAllocs_ = new pbc::RepeatedField<global::ZalvoTro.Sozlesme.V1.LotAllocInput>();
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::ZalvoTro.Sozlesme.V1.LotAllocInput> LotAllocs {
      get { return lotAllocs_; }
    }

    /// <summary>
    /// OrderLineUid is declared after LotAllocs but has field number 25, so on the wire it falls
    /// between serial numbers (24) and lot allocations (26).
    /// </summary>
    public const int OrderLineUidFieldNumber = 25;
    private string orderLineUid_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string OrderLineUid {
      get { return orderLineUid_; }
      set { orderLineUid_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    public const int ParamsFieldNumber = 27;
    /// <summary>
    /// Line parameters are nested InvoiceLineParamInput messages with tag 27 &lt;&lt; 3 | 2 = 218.
    /// </summary>
    private static readonly pb::FieldCodec<global::ZalvoTro.Sozlesme.V1.InvoiceLineParamInput> _repeated_params_codec
        = pb::FieldCodec.ForMessage(218, global::ZalvoTro.Sozlesme.V1.InvoiceLineParamInput.Parser);
    private readonly pbc::RepeatedField<global::ZalvoTro.Sozlesme.V1.InvoiceLineParamInput> params_ = new pbc::RepeatedField<global::ZalvoTro.Sozlesme.V1.InvoiceLineParamInput>();
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::ZalvoTro.Sozlesme.V1.InvoiceLineParamInput> Params {
      get { return params_; }
    }

    public const int BundleUidFieldNumber = 28;
    /// <summary>
    /// Like the other strings, BundleUid is written only when it is not empty, and an empty value
    /// never overwrites during MergeFrom.
    /// </summary>
    private string bundleUid_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string BundleUid {
      get { return bundleUid_; }
      set { bundleUid_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    public const int BundleProductIdFieldNumber = 29;
    /// <summary>
    /// BundleProductId is treated as unset when zero: zero is not written, and MergeFrom cannot
    /// copy a zero over an existing value.
    /// </summary>
    private long bundleProductId_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long BundleProductId {
      get { return bundleProductId_; }
      set { bundleProductId_ = value; }
    }

    public const int VatRateFieldNumber = 31;
    /// <summary>
    /// VatRate is also text, so "18" and "18.0" are different values to Equals and GetHashCode.
    /// </summary>
    private string vatRate_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string VatRate {
      get { return vatRate_; }
      set { vatRate_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    public const int AllowanceChargesFieldNumber = 32;
    /// <summary>
    /// Allowance and charge entries use tag 32 &lt;&lt; 3 | 2 = 256 + 2 = 258, which also takes two
    /// bytes on the wire.
    /// </summary>
    private static readonly pb::FieldCodec<global::ZalvoTro.Sozlesme.V1.AllowanceChargeInput> _repeated_allowanceCharges_codec
        = pb::FieldCodec.ForMessage(258, global::ZalvoTro.Sozlesme.V1.AllowanceChargeInput.Parser);
    private readonly pbc::RepeatedField<global::ZalvoTro.Sozlesme.V1.AllowanceChargeInput> allowanceCharges_ = new pbc::RepeatedField<global::ZalvoTro.Sozlesme.V1.AllowanceChargeInput>();
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::ZalvoTro.Sozlesme.V1.AllowanceChargeInput> AllowanceCharges {
      get { return allowanceCharges_; }
    }

    public const int TaxesFieldNumber = 33;
    /// <summary>
    /// Tax entries use tag 33 &lt;&lt; 3 | 2 = 266.
    /// </summary>
    private static readonly pb::FieldCodec<global::ZalvoTro.Sozlesme.V1.TaxInput> _repeated_taxes_codec
        = pb::FieldCodec.ForMessage(266, global::ZalvoTro.Sozlesme.V1.TaxInput.Parser);
    private readonly pbc::RepeatedField<global::ZalvoTro.Sozlesme.V1.TaxInput> taxes_ = new pbc::RepeatedField<global::ZalvoTro.Sozlesme.V1.TaxInput>();
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::ZalvoTro.Sozlesme.V1.TaxInput> Taxes {
      get { return taxes_; }
    }

    public const int WithholdingCodeFieldNumber = 34;
    /// <summary>
    /// From field 34 on the second tag byte becomes 2: 34 &lt;&lt; 3 | 2 = 274 is written as 146,
    /// 2.
    /// </summary>
    private string withholdingCode_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string WithholdingCode {
      get { return withholdingCode_; }
      set { withholdingCode_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    public const int ExemptionCodeFieldNumber = 35;
    private string exemptionCode_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ExemptionCode {
      get { return exemptionCode_; }
      set { exemptionCode_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    public const int PayableAmountFieldNumber = 36;
    /// <summary>
    /// PayableAmount (field 36, tag 290) and ChargeAmount (field 37, tag 298) are written last,
    /// ahead of only the unknown fields.
    /// </summary>
    private string payableAmount_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string PayableAmount {
      get { return payableAmount_; }
      set { payableAmount_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    public const int ChargeAmountFieldNumber = 37;
    private string chargeAmount_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ChargeAmount {
      get { return chargeAmount_; }
      set { chargeAmount_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    /// <summary>
    /// The as cast gives null for any other type, so comparing with a different class returns false
    /// instead of throwing.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as DespatchLineInput);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(DespatchLineInput other) {
      // A null argument is never equal, which also keeps the member accesses below from throwing.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // Comparing an instance with itself skips the field checks below.
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Fields are compared in declaration order and the first difference returns false; every
      // field here must also appear in GetHashCode, or equal messages could hash differently.
      if (ProductId != other.ProductId) return false;
      if (StockStoreId != other.StockStoreId) return false;
      if (Barcode != other.Barcode) return false;
      if (ProductName != other.ProductName) return false;
      if (BrandName != other.BrandName) return false;
      if (ModelName != other.ModelName) return false;
      if (MfrCode != other.MfrCode) return false;
      if (SpecialCode1 != other.SpecialCode1) return false;
      if (SpecialCode2 != other.SpecialCode2) return false;
      if (SpecialCode3 != other.SpecialCode3) return false;
      // Doubles are compared by their bit pattern, so NaN equals NaN while 0.0 and -0.0 are
      // different.
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Quantity, other.Quantity)) return false;
      if (Unit != other.Unit) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Multiply, other.Multiply)) return false;
      // String comparison here is ordinal, so case and trailing zeros in the price text both
      // count.
      if (Price != other.Price) return false;
      if (VatIncPrice != other.VatIncPrice) return false;
      if (CurCode != other.CurCode) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(ExchRate, other.ExchRate)) return false;
      if (Amount != other.Amount) return false;
      if (DiscountAmount != other.DiscountAmount) return false;
      if (TaxExclAmount != other.TaxExclAmount) return false;
      if (TaxAmount != other.TaxAmount) return false;
      if (TaxInclAmount != other.TaxInclAmount) return false;
      if (LineNote != other.LineNote) return false;
      // List equality is element by element in order, so the same serial numbers in another order
      // make the messages unequal.
      if (!serialNos_.Equals(other.serialNos_)) return false;
      if (!lotAllocs_.Equals(other.lotAllocs_)) return false;
      if (OrderLineUid != other.OrderLineUid) return false;
      if (!params_.Equals(other.params_)) return false;
      if (BundleUid != other.BundleUid) return false;
      if (BundleProductId != other.BundleProductId) return false;
      if (VatRate != other.VatRate) return false;
      if (!allowanceCharges_.Equals(other.allowanceCharges_)) return false;
      if (!taxes_.Equals(other.taxes_)) return false;
      if (WithholdingCode != other.WithholdingCode) return false;
      if (ExemptionCode != other.ExemptionCode) return false;
      if (PayableAmount != other.PayableAmount) return false;
      if (ChargeAmount != other.ChargeAmount) return false;
      // The static object Equals treats two null unknown-field sets as equal and one null against
      // one non-null as different.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // The hash starts at 1 and XORs in each non-default field, so a message with every field at
      // its default hashes to 1.
      int hash = 1;
      // Default values are left out of the hash as they are left out of the wire form; this keeps
      // the hash stable whether a field was set to its default or never set.
      if (ProductId != 0L) hash ^= ProductId.GetHashCode();
      if (StockStoreId != 0L) hash ^= StockStoreId.GetHashCode();
      if (Barcode.Length != 0) hash ^= Barcode.GetHashCode();
      if (ProductName.Length != 0) hash ^= ProductName.GetHashCode();
      if (BrandName.Length != 0) hash ^= BrandName.GetHashCode();
      if (ModelName.Length != 0) hash ^= ModelName.GetHashCode();
      if (MfrCode.Length != 0) hash ^= MfrCode.GetHashCode();
      if (SpecialCode1.Length != 0) hash ^= SpecialCode1.GetHashCode();
      if (SpecialCode2.Length != 0) hash ^= SpecialCode2.GetHashCode();
      if (SpecialCode3.Length != 0) hash ^= SpecialCode3.GetHashCode();
      // Doubles are hashed with the same bitwise comparer Equals uses, so values that compare
      // equal give the same hash.
      if (Quantity != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(Quantity);
      if (Unit.Length != 0) hash ^= Unit.GetHashCode();
      if (Multiply != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(Multiply);
      if (Price.Length != 0) hash ^= Price.GetHashCode();
      if (VatIncPrice.Length != 0) hash ^= VatIncPrice.GetHashCode();
      if (CurCode != 0) hash ^= CurCode.GetHashCode();
      if (ExchRate != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(ExchRate);
      if (Amount.Length != 0) hash ^= Amount.GetHashCode();
      if (DiscountAmount.Length != 0) hash ^= DiscountAmount.GetHashCode();
      if (TaxExclAmount.Length != 0) hash ^= TaxExclAmount.GetHashCode();
      if (TaxAmount.Length != 0) hash ^= TaxAmount.GetHashCode();
      if (TaxInclAmount.Length != 0) hash ^= TaxInclAmount.GetHashCode();
      if (LineNote.Length != 0) hash ^= LineNote.GetHashCode();
      // Lists are always mixed in, because an empty list has its own fixed hash and needs no
      // default check.
      hash ^= serialNos_.GetHashCode();
      hash ^= lotAllocs_.GetHashCode();
      if (OrderLineUid.Length != 0) hash ^= OrderLineUid.GetHashCode();
      hash ^= params_.GetHashCode();
      if (BundleUid.Length != 0) hash ^= BundleUid.GetHashCode();
      if (BundleProductId != 0L) hash ^= BundleProductId.GetHashCode();
      if (VatRate.Length != 0) hash ^= VatRate.GetHashCode();
      hash ^= allowanceCharges_.GetHashCode();
      hash ^= taxes_.GetHashCode();
      if (WithholdingCode.Length != 0) hash ^= WithholdingCode.GetHashCode();
      if (ExemptionCode.Length != 0) hash ^= ExemptionCode.GetHashCode();
      if (PayableAmount.Length != 0) hash ^= PayableAmount.GetHashCode();
      if (ChargeAmount.Length != 0) hash ^= ChargeAmount.GetHashCode();
      // Unknown fields count toward the hash only when present, in the same way Equals compares
      // them.
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // The diagnostic JSON formatter turns the message into text; the debugger display relies on
      // this.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage passes the stream's buffer to InternalWriteTo below, so both write paths
      // emit the same bytes.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are written in ascending field-number order, not declaration order, and each
      // non-default scalar is written as its tag followed by its value.
      if (ProductId != 0L) {
        // Tag 8 is 1 << 3 | 0; a negative ProductId takes the full ten-byte varint.
        output.WriteRawTag(8);
        output.WriteInt64(ProductId);
      }
      if (Barcode.Length != 0) {
        output.WriteRawTag(26);
        output.WriteString(Barcode);
      }
      if (ProductName.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(ProductName);
      }
      if (BrandName.Length != 0) {
        output.WriteRawTag(42);
        output.WriteString(BrandName);
      }
      if (ModelName.Length != 0) {
        output.WriteRawTag(50);
        output.WriteString(ModelName);
      }
      if (MfrCode.Length != 0) {
        output.WriteRawTag(58);
        output.WriteString(MfrCode);
      }
      if (SpecialCode1.Length != 0) {
        output.WriteRawTag(66);
        output.WriteString(SpecialCode1);
      }
      if (SpecialCode2.Length != 0) {
        output.WriteRawTag(74);
        output.WriteString(SpecialCode2);
      }
      if (SpecialCode3.Length != 0) {
        output.WriteRawTag(82);
        output.WriteString(SpecialCode3);
      }
      if (Quantity != 0D) {
        // Tag 89 is followed by the eight raw bytes of the double, with no length prefix.
        output.WriteRawTag(89);
        output.WriteDouble(Quantity);
      }
      if (Unit.Length != 0) {
        output.WriteRawTag(98);
        output.WriteString(Unit);
      }
      if (Multiply != 0D) {
        output.WriteRawTag(105);
        output.WriteDouble(Multiply);
      }
      if (Price.Length != 0) {
        output.WriteRawTag(114);
        output.WriteString(Price);
      }
      if (VatIncPrice.Length != 0) {
        output.WriteRawTag(122);
        output.WriteString(VatIncPrice);
      }
      if (CurCode != 0) {
        // WriteRawTag(128, 1) writes the two-byte varint for tag 128, that is field 16 with varint
        // type.
        output.WriteRawTag(128, 1);
        output.WriteInt32(CurCode);
      }
      if (ExchRate != 0D) {
        output.WriteRawTag(137, 1);
        output.WriteDouble(ExchRate);
      }
      if (Amount.Length != 0) {
        output.WriteRawTag(146, 1);
        output.WriteString(Amount);
      }
      if (DiscountAmount.Length != 0) {
        output.WriteRawTag(154, 1);
        output.WriteString(DiscountAmount);
      }
      if (TaxExclAmount.Length != 0) {
        output.WriteRawTag(162, 1);
        output.WriteString(TaxExclAmount);
      }
      if (TaxAmount.Length != 0) {
        output.WriteRawTag(170, 1);
        output.WriteString(TaxAmount);
      }
      if (TaxInclAmount.Length != 0) {
        output.WriteRawTag(178, 1);
        output.WriteString(TaxInclAmount);
      }
      if (LineNote.Length != 0) {
        output.WriteRawTag(186, 1);
        output.WriteString(LineNote);
      }
      // An empty list writes nothing; each serial number gets its own tag 194 and length prefix.
      serialNos_.WriteTo(ref output, _repeated_serialNos_codec);
      // OrderLineUid is written here to keep field 25 between fields 24 and 26.
      if (OrderLineUid.Length != 0) {
        output.WriteRawTag(202, 1);
        output.WriteString(OrderLineUid);
      }
      // Lot allocations and params follow as separate length-delimited messages, each sized by its
      // own CalculateSize.
      lotAllocs_.WriteTo(ref output, _repeated_lotAllocs_codec);
      params_.WriteTo(ref output, _repeated_params_codec);
      if (BundleUid.Length != 0) {
        output.WriteRawTag(226, 1);
        output.WriteString(BundleUid);
      }
      if (BundleProductId != 0L) {
        output.WriteRawTag(232, 1);
        output.WriteInt64(BundleProductId);
      }
      // StockStoreId is written here, after field 29, because its number is 30 even though it is
      // declared second.
      if (StockStoreId != 0L) {
        output.WriteRawTag(240, 1);
        output.WriteInt64(StockStoreId);
      }
      if (VatRate.Length != 0) {
        output.WriteRawTag(250, 1);
        output.WriteString(VatRate);
      }
      allowanceCharges_.WriteTo(ref output, _repeated_allowanceCharges_codec);
      taxes_.WriteTo(ref output, _repeated_taxes_codec);
      if (WithholdingCode.Length != 0) {
        // Tag 274 (field 34) as a varint is the bytes 146, 2, and the next three fields go up by
        // 8: 154, 162, 170.
        output.WriteRawTag(146, 2);
        output.WriteString(WithholdingCode);
      }
      if (ExemptionCode.Length != 0) {
        output.WriteRawTag(154, 2);
        output.WriteString(ExemptionCode);
      }
      if (PayableAmount.Length != 0) {
        output.WriteRawTag(162, 2);
        output.WriteString(PayableAmount);
      }
      if (ChargeAmount.Length != 0) {
        output.WriteRawTag(170, 2);
        output.WriteString(ChargeAmount);
      }
      // Unrecognised fields kept from parsing or merging are written after all known fields, so
      // they are passed on unchanged.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Sums the byte count InternalWriteTo will emit; if a field is added to one method and not
      // the other, length prefixes for this message in an enclosing one will be wrong.
      int size = 0;
      if (ProductId != 0L) {
        // One tag byte plus the varint size; for ProductId 300 that is 1 + 2 = 3 bytes.
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(ProductId);
      }
      if (StockStoreId != 0L) {
        // Two bytes for tag 240, 1 plus the varint, and StockStoreId is counted here even though
        // it is written later in InternalWriteTo.
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(StockStoreId);
      }
      if (Barcode.Length != 0) {
        // ComputeStringSize counts the length prefix and the UTF-8 bytes, so Barcode "ABC" costs 1
        // + 1 + 3 = 5.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Barcode);
      }
      if (ProductName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ProductName);
      }
      if (BrandName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(BrandName);
      }
      if (ModelName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ModelName);
      }
      if (MfrCode.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(MfrCode);
      }
      if (SpecialCode1.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(SpecialCode1);
      }
      if (SpecialCode2.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(SpecialCode2);
      }
      if (SpecialCode3.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(SpecialCode3);
      }
      if (Quantity != 0D) {
        // A double always takes 1 tag byte and 8 value bytes, whatever its value, once it is
        // non-zero.
        size += 1 + 8;
      }
      if (Unit.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Unit);
      }
      if (Multiply != 0D) {
        size += 1 + 8;
      }
      if (Price.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Price);
      }
      if (VatIncPrice.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(VatIncPrice);
      }
      if (CurCode != 0) {
        // CurCode is a signed int32, so a negative code takes the full ten-byte varint after the
        // two tag bytes.
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(CurCode);
      }
      if (ExchRate != 0D) {
        size += 2 + 8;
      }
      if (Amount.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(Amount);
      }
      if (DiscountAmount.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(DiscountAmount);
      }
      if (TaxExclAmount.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(TaxExclAmount);
      }
      if (TaxAmount.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(TaxAmount);
      }
      if (TaxInclAmount.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(TaxInclAmount);
      }
      if (LineNote.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(LineNote);
      }
      // The list codec includes each entry's tag and length, so three serial numbers of 5
      // characters add 3 × (2 + 1 + 5) = 24 bytes.
      size += serialNos_.CalculateSize(_repeated_serialNos_codec);
      size += lotAllocs_.CalculateSize(_repeated_lotAllocs_codec);
      if (OrderLineUid.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(OrderLineUid);
      }
      size += params_.CalculateSize(_repeated_params_codec);
      if (BundleUid.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(BundleUid);
      }
      if (BundleProductId != 0L) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(BundleProductId);
      }
      if (VatRate.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(VatRate);
      }
      size += allowanceCharges_.CalculateSize(_repeated_allowanceCharges_codec);
      size += taxes_.CalculateSize(_repeated_taxes_codec);
      if (WithholdingCode.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(WithholdingCode);
      }
      if (ExemptionCode.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(ExemptionCode);
      }
      if (PayableAmount.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(PayableAmount);
      }
      if (ChargeAmount.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(ChargeAmount);
      }
      // Unknown fields add their stored byte size, since they are written out as they were read.
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(DespatchLineInput other) {
      // Merging null leaves this message unchanged.
      if (other == null) {
        return;
      }
      // A scalar or string overwrites only when the other message's value is not the default; with
      // this Quantity at 5 and the other at 0, Quantity stays 5, so a merge cannot reset a field
      // to zero or empty.
      if (other.ProductId != 0L) {
        ProductId = other.ProductId;
      }
      if (other.StockStoreId != 0L) {
        StockStoreId = other.StockStoreId;
      }
      if (other.Barcode.Length != 0) {
        Barcode = other.Barcode;
      }
      if (other.ProductName.Length != 0) {
        ProductName = other.ProductName;
      }
      if (other.BrandName.Length != 0) {
        BrandName = other.BrandName;
      }
      if (other.ModelName.Length != 0) {
        ModelName = other.ModelName;
      }
      if (other.MfrCode.Length != 0) {
        MfrCode = other.MfrCode;
      }
      if (other.SpecialCode1.Length != 0) {
        SpecialCode1 = other.SpecialCode1;
      }
      if (other.SpecialCode2.Length != 0) {
        SpecialCode2 = other.SpecialCode2;
      }
      if (other.SpecialCode3.Length != 0) {
        SpecialCode3 = other.SpecialCode3;
      }
      if (other.Quantity != 0D) {
        Quantity = other.Quantity;
      }
      if (other.Unit.Length != 0) {
        Unit = other.Unit;
      }
      if (other.Multiply != 0D) {
        Multiply = other.Multiply;
      }
      if (other.Price.Length != 0) {
        Price = other.Price;
      }
      if (other.VatIncPrice.Length != 0) {
        VatIncPrice = other.VatIncPrice;
      }
      if (other.CurCode != 0) {
        CurCode = other.CurCode;
      }
      if (other.ExchRate != 0D) {
        ExchRate = other.ExchRate;
      }
      if (other.Amount.Length != 0) {
        Amount = other.Amount;
      }
      if (other.DiscountAmount.Length != 0) {
        DiscountAmount = other.DiscountAmount;
      }
      if (other.TaxExclAmount.Length != 0) {
        TaxExclAmount = other.TaxExclAmount;
      }
      if (other.TaxAmount.Length != 0) {
        TaxAmount = other.TaxAmount;
      }
      if (other.TaxInclAmount.Length != 0) {
        TaxInclAmount = other.TaxInclAmount;
      }
      if (other.LineNote.Length != 0) {
        LineNote = other.LineNote;
      }
      // Lists are appended, not replaced: merging two lines that each have serial "A" leaves two
      // "A" entries.
      serialNos_.Add(other.serialNos_);
      lotAllocs_.Add(other.lotAllocs_);
      if (other.OrderLineUid.Length != 0) {
        OrderLineUid = other.OrderLineUid;
      }
      params_.Add(other.params_);
      if (other.BundleUid.Length != 0) {
        BundleUid = other.BundleUid;
      }
      if (other.BundleProductId != 0L) {
        BundleProductId = other.BundleProductId;
      }
      if (other.VatRate.Length != 0) {
        VatRate = other.VatRate;
      }
      // Allowance/charge and tax entries are appended the same way, so repeated merges keep adding
      // entries.
      allowanceCharges_.Add(other.allowanceCharges_);
      taxes_.Add(other.taxes_);
      if (other.WithholdingCode.Length != 0) {
        WithholdingCode = other.WithholdingCode;
      }
      if (other.ExemptionCode.Length != 0) {
        ExemptionCode = other.ExemptionCode;
      }
      if (other.PayableAmount.Length != 0) {
        PayableAmount = other.PayableAmount;
      }
      if (other.ChargeAmount.Length != 0) {
        ChargeAmount = other.ChargeAmount;
      }
      // Unknown fields from both sides are combined, so neither side's unrecognised tags are lost.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage passes the stream to InternalMergeFrom below; reading into an instance that
      // already has values merges into them rather than clearing them first.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or the current length limit, which ends the
      // loop.
      while ((tag = input.ReadTag()) != 0) {
        // Wire type 4 is an end-group marker, so parsing stops here and leaves the marker to the
        // caller.
        if ((tag & 7) == 4) {
          return;
        }
        switch(tag) {
          // Any tag not listed below, including a known field number with an unexpected wire type,
          // is kept in _unknownFields and not dropped.
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // Each case matches the full tag value, field number and wire type together, so a field
          // sent with a different wire type ends up in the default branch.
          case 8: {
            ProductId = input.ReadInt64();
            break;
          }
          case 26: {
            Barcode = input.ReadString();
            break;
          }
          case 34: {
            ProductName = input.ReadString();
            break;
          }
          case 42: {
            BrandName = input.ReadString();
            break;
          }
          case 50: {
            ModelName = input.ReadString();
            break;
          }
          case 58: {
            MfrCode = input.ReadString();
            break;
          }
          case 66: {
            SpecialCode1 = input.ReadString();
            break;
          }
          case 74: {
            SpecialCode2 = input.ReadString();
            break;
          }
          case 82: {
            SpecialCode3 = input.ReadString();
            break;
          }
          case 89: {
            // A later occurrence of the same scalar tag replaces the earlier one, so the last
            // value in the stream wins.
            Quantity = input.ReadDouble();
            break;
          }
          case 98: {
            Unit = input.ReadString();
            break;
          }
          case 105: {
            Multiply = input.ReadDouble();
            break;
          }
          case 114: {
            Price = input.ReadString();
            break;
          }
          case 122: {
            VatIncPrice = input.ReadString();
            break;
          }
          // The stream holds bytes 128, 1, but ReadTag decodes them to the single value 128, so
          // the case label differs from the bytes in InternalWriteTo.
          case 128: {
            CurCode = input.ReadInt32();
            break;
          }
          case 137: {
            ExchRate = input.ReadDouble();
            break;
          }
          case 146: {
            Amount = input.ReadString();
            break;
          }
          case 154: {
            DiscountAmount = input.ReadString();
            break;
          }
          case 162: {
            TaxExclAmount = input.ReadString();
            break;
          }
          case 170: {
            TaxAmount = input.ReadString();
            break;
          }
          case 178: {
            TaxInclAmount = input.ReadString();
            break;
          }
          case 186: {
            LineNote = input.ReadString();
            break;
          }
          case 194: {
            // Each occurrence of tag 194 appends one more serial number to what is already in the
            // list.
            serialNos_.AddEntriesFrom(ref input, _repeated_serialNos_codec);
            break;
          }
          case 202: {
            OrderLineUid = input.ReadString();
            break;
          }
          case 210: {
            lotAllocs_.AddEntriesFrom(ref input, _repeated_lotAllocs_codec);
            break;
          }
          case 218: {
            params_.AddEntriesFrom(ref input, _repeated_params_codec);
            break;
          }
          case 226: {
            BundleUid = input.ReadString();
            break;
          }
          case 232: {
            BundleProductId = input.ReadInt64();
            break;
          }
          // StockStoreId comes back through tag 240 (field 30), wherever it appears in the stream.
          case 240: {
            StockStoreId = input.ReadInt64();
            break;
          }
          case 250: {
            VatRate = input.ReadString();
            break;
          }
          case 258: {
            // Allowance and charge entries are parsed with their message parser and appended, as
            // with lot allocations and params.
            allowanceCharges_.AddEntriesFrom(ref input, _repeated_allowanceCharges_codec);
            break;
          }
          case 266: {
            taxes_.AddEntriesFrom(ref input, _repeated_taxes_codec);
            break;
          }
          case 274: {
            // Tag 274 is the decoded value of bytes 146, 2 for WithholdingCode; tags 282, 290 and
            // 298 follow in steps of 8 for fields 35 to 37.
            WithholdingCode = input.ReadString();
            break;
          }
          case 282: {
            ExemptionCode = input.ReadString();
            break;
          }
          case 290: {
            PayableAmount = input.ReadString();
            break;
          }
          case 298: {
            ChargeAmount = input.ReadString();
            break;
          }
        }
      }
    }

  }
}
