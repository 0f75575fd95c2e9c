/*
 * Holds the request that creates a product variant under a parent product, and converts it to and
 * from the Protocol Buffers binary format. Values come in through the property setters or through
 * parsing, where InternalMergeFrom reads each tag and routes it to a setter. They go out through
 * CalculateSize and InternalWriteTo, which walk the fields in field-number order. Plain string
 * fields count as absent when empty. Sort order and status record presence in the _hasBits0 bit
 * mask, and the other string fields record it by holding null. Clone and MergeFrom carry presence
 * across, and fields matched by no case are kept and written back out.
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
  /// Varyant oluşturma isteği.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  public sealed partial class ProductVariantCreateRequest : pb::IMessage<ProductVariantCreateRequest>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser. Its factory makes an empty instance, which parsing then fills through
    /// InternalMergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<ProductVariantCreateRequest> _parser = new pb::MessageParser<ProductVariantCreateRequest>(() => new ProductVariantCreateRequest());
    /// <summary>
    /// Holds fields read from the wire whose tag matches no case below. It stays null until one
    /// arrives, and it is written after the known fields, so those fields survive a parse-and-write
    /// round trip.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Presence bits for the two optional non-string fields: the value 1 marks sort_order as set
    /// and 2 marks status. Example: setting SortOrder and then Status makes this 3, and
    /// ClearSortOrder then leaves 2.
    /// </summary>
    private int _hasBits0;

    /// <summary>Field number for the "parent_uid" field.</summary>
    public const int ParentUidFieldNumber = 1;

    /// <summary>Field number for the "code" field.</summary>
    public const int CodeFieldNumber = 2;

    /// <summary>Field number for the "sort_order" field.</summary>
    public const int SortOrderFieldNumber = 8;
    private readonly static int SortOrderDefaultValue = 0;

    private int sortOrder_;

    /// <summary>Field number for the "status" field.</summary>
    public const int StatusFieldNumber = 9;
    private readonly static bool StatusDefaultValue = false;

    /// <summary>
    /// Keeps its last value after ClearStatus; only bit 2 of _hasBits0 decides whether Status
    /// returns it or false.
    /// </summary>
    private bool status_;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<ProductVariantCreateRequest> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Looks up this message's descriptor by its position in the file's message list, so the
      // index must match the order of message types in the UrunDetayReflection descriptor.
      get { return global::ZalvoTro.Sozlesme.V1.UrunDetayReflection.Descriptor.MessageTypes[31]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      // Lets code that holds only the IMessage interface reach the same static descriptor.
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ProductVariantCreateRequest() {
      OnConstruction();
    }

    /// <summary>
    /// Declared without a body here, so the call in the constructor does nothing unless another
    /// part of this partial class implements it.
    /// </summary>
    partial void OnConstruction();

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ProductVariantCreateRequest(ProductVariantCreateRequest other) : this() {
      // Copies both presence bits at once, so the copy gives the same HasSortOrder and HasStatus
      // answers even where the stored value equals the default.
      _hasBits0 = other._hasBits0;
      parentUid_ = other.parentUid_;
      code_ = other.code_;
      // The option list is cloned rather than shared, so adding to or removing from the copy's
      // list leaves the original's list unchanged. The strings can be shared because strings are
      // immutable.
      optionValues_ = other.optionValues_.Clone();
      name_ = other.name_;
      subCode_ = other.subCode_;
      mfrCode_ = other.mfrCode_;
      description_ = other.description_;
      sortOrder_ = other.sortOrder_;
      status_ = other.status_;
      // Null is copied as it is, so a cleared optional string stays absent in the copy instead of
      // becoming an empty but present value.
      contentsJson_ = other.contentsJson_;
      barcode_ = other.barcode_;
      purchasePrice_ = other.purchasePrice_;
      purchaseFormula_ = other.purchaseFormula_;
      salePrice_ = other.salePrice_;
      saleFormula_ = other.saleFormula_;
      // Unknown fields are cloned too, so each message writes its own set back out.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ProductVariantCreateRequest Clone() {
      return new ProductVariantCreateRequest(this);
    }

    /// <summary>Field number for the "option_values" field.</summary>
    public const int OptionValuesFieldNumber = 3;
    /// <summary>
    /// Codec for option_values entries. 26 is the tag for field 3 with the length-delimited wire
    /// type, (3 &lt;&lt; 3) | 2, and each entry is read with ProductVariantOptionValue.Parser.
    /// </summary>
    private static readonly pb::FieldCodec<global::ZalvoTro.Sozlesme.V1.ProductVariantOptionValue> _repeated_optionValues_codec
        = pb::FieldCodec.ForMessage(26, global::ZalvoTro.Sozlesme.V1.ProductVariantOptionValue.Parser);
    /// <summary>
    /// Readonly and never null, so callers change the list through OptionValues rather than
    /// replacing it, and an empty list writes nothing.
    /// </summary>
    private readonly pbc::RepeatedField<global::ZalvoTro.Sozlesme.V1.ProductVariantOptionValue> optionValues_ = new pbc::RepeatedField<global::ZalvoTro.Sozlesme.V1.ProductVariantOptionValue>();

    /// <summary>Field number for the "name" field.</summary>
    public const int NameFieldNumber = 4;

    /// <summary>Field number for the "sub_code" field.</summary>
    public const int SubCodeFieldNumber = 5;

    /// <summary>Field number for the "mfr_code" field.</summary>
    public const int MfrCodeFieldNumber = 6;

    /// <summary>Field number for the "description" field.</summary>
    public const int DescriptionFieldNumber = 7;

    /// <summary>Field number for the "contents_json" field.</summary>
    public const int ContentsJsonFieldNumber = 10;
    /// <summary>
    /// Returned by ContentsJson while contentsJson_ is null. The five nullable string fields below
    /// follow the same pattern with their own defaults.
    /// </summary>
    private readonly static string ContentsJsonDefaultValue = "";

    /// <summary>
    /// Null means not set, and HasContentsJson tests for it. An explicitly assigned empty string
    /// still counts as set and is written to the wire.
    /// </summary>
    private string contentsJson_;

    /// <summary>Field number for the "barcode" field.</summary>
    public const int BarcodeFieldNumber = 11;
    private readonly static string BarcodeDefaultValue = "";

    private string barcode_;

    /// <summary>Field number for the "purchase_price" field.</summary>
    public const int PurchasePriceFieldNumber = 12;
    private readonly static string PurchasePriceDefaultValue = "";

    private string purchasePrice_;

    /// <summary>Field number for the "purchase_formula" field.</summary>
    public const int PurchaseFormulaFieldNumber = 13;
    private readonly static string PurchaseFormulaDefaultValue = "";

    private string purchaseFormula_;

    /// <summary>Field number for the "sale_price" field.</summary>
    public const int SalePriceFieldNumber = 14;
    private readonly static string SalePriceDefaultValue = "";

    private string salePrice_;

    /// <summary>Field number for the "sale_formula" field.</summary>
    public const int SaleFormulaFieldNumber = 15;
    private readonly static string SaleFormulaDefaultValue = "";

    private string saleFormula_;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ParentUid {
      get { return parentUid_; }
      set {
        // Rejects null with an exception, so this field always holds a string and an empty one
        // means absent. The same check guards every string setter in the class.
        parentUid_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>
    /// Starts empty, and an empty value is not written, so a request left without a parent uid
    /// carries no field 1 on the wire.
    /// </summary>
    private string parentUid_ = "";

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Code {
      get { return code_; }
      set {
        code_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    private string code_ = "";

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::ZalvoTro.Sozlesme.V1.ProductVariantOptionValue> OptionValues {
      // Getter only: callers add, remove or clear entries on the returned list in place.
      get { return optionValues_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Name {
      get { return name_; }
      set {
        name_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    private string name_ = "";

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string SubCode {
      get { return subCode_; }
      set {
        subCode_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    private string subCode_ = "";

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string MfrCode {
      get { return mfrCode_; }
      set {
        mfrCode_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    private string mfrCode_ = "";

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Description {
      get { return description_; }
      set {
        description_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    private string description_ = "";

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int SortOrder {
      // Reads the stored value only when bit 1 is set. Otherwise it returns 0, even if sortOrder_
      // still holds a value from before ClearSortOrder.
      get { if ((_hasBits0 & 1) != 0) { return sortOrder_; } else { return SortOrderDefaultValue; } }
      set {
        // Setting any value, including 0, marks the field present, so an explicit 0 is still
        // written as field 8.
        _hasBits0 |= 1;
        sortOrder_ = value;
      }
    }
    /// <summary>Gets whether the "sort_order" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasSortOrder {
      get { return (_hasBits0 & 1) != 0; }
    }
    /// <summary>Clears the value of the "sort_order" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearSortOrder() {
      // Clears only the presence bit. sortOrder_ keeps its old value, but the getter hides it and
      // writing skips it.
      _hasBits0 &= ~1;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Status {
      // Uses the same scheme as SortOrder with bit 2: an unset status reads false, and an explicit
      // false still counts as present.
      get { if ((_hasBits0 & 2) != 0) { return status_; } else { return StatusDefaultValue; } }
      set {
        _hasBits0 |= 2;
        status_ = value;
      }
    }
    /// <summary>Gets whether the "status" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasStatus {
      get { return (_hasBits0 & 2) != 0; }
    }
    /// <summary>Clears the value of the "status" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearStatus() {
      _hasBits0 &= ~2;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ContentsJson {
      // Null falls back to the empty default, so callers never see null even when the field is
      // absent.
      get { return contentsJson_ ?? ContentsJsonDefaultValue; }
      set {
        contentsJson_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "contents_json" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasContentsJson {
      // Example: a fresh request gives false; after ContentsJson = "" it gives true, and the empty
      // string is written as field 10.
      get { return contentsJson_ != null; }
    }
    /// <summary>Clears the value of the "contents_json" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearContentsJson() {
      // Clearing stores null rather than an empty string, because an empty string would still
      // count as set.
      contentsJson_ = null;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Barcode {
      get { return barcode_ ?? BarcodeDefaultValue; }
      set {
        barcode_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "barcode" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasBarcode {
      get { return barcode_ != null; }
    }
    /// <summary>Clears the value of the "barcode" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearBarcode() {
      barcode_ = null;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string PurchasePrice {
      // Prices travel as strings, so any numeric parsing or formatting is left to the code at each
      // end. An absent price reads as an empty string.
      get { return purchasePrice_ ?? PurchasePriceDefaultValue; }
      set {
        purchasePrice_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "purchase_price" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasPurchasePrice {
      get { return purchasePrice_ != null; }
    }
    /// <summary>Clears the value of the "purchase_price" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearPurchasePrice() {
      purchasePrice_ = null;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string PurchaseFormula {
      get { return purchaseFormula_ ?? PurchaseFormulaDefaultValue; }
      set {
        purchaseFormula_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "purchase_formula" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasPurchaseFormula {
      get { return purchaseFormula_ != null; }
    }
    /// <summary>Clears the value of the "purchase_formula" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearPurchaseFormula() {
      purchaseFormula_ = null;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string SalePrice {
      get { return salePrice_ ?? SalePriceDefaultValue; }
      set {
        salePrice_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "sale_price" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasSalePrice {
      get { return salePrice_ != null; }
    }
    /// <summary>Clears the value of the "sale_price" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearSalePrice() {
      salePrice_ = null;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string SaleFormula {
      get { return saleFormula_ ?? SaleFormulaDefaultValue; }
      set {
        saleFormula_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "sale_formula" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasSaleFormula {
      get { return saleFormula_ != null; }
    }
    /// <summary>Clears the value of the "sale_formula" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearSaleFormula() {
      saleFormula_ = null;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // Any other type, or null, becomes null through the cast and so compares unequal.
      return Equals(other as ProductVariantCreateRequest);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(ProductVariantCreateRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Compares values through the getters, so an unset optional field is compared as its default
      // value.
      if (ParentUid != other.ParentUid) return false;
      if (Code != other.Code) return false;
      // RepeatedField equality compares entries in order, so the same option values in a different
      // order make the requests unequal.
      if(!optionValues_.Equals(other.optionValues_)) return false;
      if (Name != other.Name) return false;
      if (SubCode != other.SubCode) return false;
      if (MfrCode != other.MfrCode) return false;
      if (Description != other.Description) return false;
      if (SortOrder != other.SortOrder) return false;
      if (Status != other.Status) return false;
      if (ContentsJson != other.ContentsJson) return false;
      if (Barcode != other.Barcode) return false;
      if (PurchasePrice != other.PurchasePrice) return false;
      if (PurchaseFormula != other.PurchaseFormula) return false;
      if (SalePrice != other.SalePrice) return false;
      if (SaleFormula != other.SaleFormula) return false;
      // Unknown fields take part too, so two requests parsed from bytes with different
      // unrecognised fields are not equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in each field's hash. Plain strings contribute only when non-empty,
      // and optional fields only when present.
      int hash = 1;
      if (ParentUid.Length != 0) hash ^= ParentUid.GetHashCode();
      if (Code.Length != 0) hash ^= Code.GetHashCode();
      // The option list is always mixed in, whether or not it is empty.
      hash ^= optionValues_.GetHashCode();
      if (Name.Length != 0) hash ^= Name.GetHashCode();
      if (SubCode.Length != 0) hash ^= SubCode.GetHashCode();
      if (MfrCode.Length != 0) hash ^= MfrCode.GetHashCode();
      if (Description.Length != 0) hash ^= Description.GetHashCode();
      if (HasSortOrder) hash ^= SortOrder.GetHashCode();
      if (HasStatus) hash ^= Status.GetHashCode();
      if (HasContentsJson) hash ^= ContentsJson.GetHashCode();
      if (HasBarcode) hash ^= Barcode.GetHashCode();
      if (HasPurchasePrice) hash ^= PurchasePrice.GetHashCode();
      if (HasPurchaseFormula) hash ^= PurchaseFormula.GetHashCode();
      if (HasSalePrice) hash ^= SalePrice.GetHashCode();
      if (HasSaleFormula) hash ^= SaleFormula.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Gives a JSON-like text of the fields, which the DebuggerDisplay attribute on the class
      // shows in the debugger.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Goes through the stream's buffer-based writer, which ends up in InternalWriteTo below.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are written in ascending field-number order, each as a tag followed by a value. A
      // tag is the field number shifted left by three plus the wire type, so 10 here is field 1
      // with wire type 2, length-delimited.
      if (ParentUid.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(ParentUid);
      }
      if (Code.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(Code);
      }
      // Writes one tag-26 record per entry, and nothing when the list is empty.
      optionValues_.WriteTo(ref output, _repeated_optionValues_codec);
      if (Name.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(Name);
      }
      if (SubCode.Length != 0) {
        output.WriteRawTag(42);
        output.WriteString(SubCode);
      }
      if (MfrCode.Length != 0) {
        output.WriteRawTag(50);
        output.WriteString(MfrCode);
      }
      if (Description.Length != 0) {
        output.WriteRawTag(58);
        output.WriteString(Description);
      }
      if (HasSortOrder) {
        // 64 is field 8 with wire type 0, a varint.
        output.WriteRawTag(64);
        output.WriteInt32(SortOrder);
      }
      if (HasStatus) {
        output.WriteRawTag(72);
        // 72 is field 9 as a varint; the bool is written as a single byte, 0 or 1.
        output.WriteBool(Status);
      }
      // From here on, presence rather than emptiness decides whether an optional string is
      // written. An empty but set value goes out as its tag followed by a length of 0.
      if (HasContentsJson) {
        output.WriteRawTag(82);
        output.WriteString(ContentsJson);
      }
      if (HasBarcode) {
        output.WriteRawTag(90);
        output.WriteString(Barcode);
      }
      if (HasPurchasePrice) {
        output.WriteRawTag(98);
        output.WriteString(PurchasePrice);
      }
      if (HasPurchaseFormula) {
        output.WriteRawTag(106);
        output.WriteString(PurchaseFormula);
      }
      if (HasSalePrice) {
        output.WriteRawTag(114);
        output.WriteString(SalePrice);
      }
      if (HasSaleFormula) {
        output.WriteRawTag(122);
        output.WriteString(SaleFormula);
      }
      // Unrecognised fields go last, in the form they were read.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must agree byte for byte with InternalWriteTo, because callers use this size for buffers
      // and length prefixes before writing.
      int size = 0;
      if (ParentUid.Length != 0) {
        // One byte for the tag, since every field number here is below 16, plus the length varint
        // and the UTF-8 bytes. Example: Code "AB12" adds 1 + 1 + 4 = 6.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ParentUid);
      }
      if (Code.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Code);
      }
      // Counts one tag byte plus the length-prefixed size of each entry.
      size += optionValues_.CalculateSize(_repeated_optionValues_codec);
      if (Name.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Name);
      }
      if (SubCode.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(SubCode);
      }
      if (MfrCode.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(MfrCode);
      }
      if (Description.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Description);
      }
      if (HasSortOrder) {
        // The value is a varint: 5 takes 1 byte, 300 takes 2, and any negative number takes 10,
        // because an int32 is sign-extended to 64 bits.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(SortOrder);
      }
      if (HasStatus) {
        // The tag byte plus a single bool byte, whatever the value.
        size += 1 + 1;
      }
      if (HasContentsJson) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ContentsJson);
      }
      if (HasBarcode) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Barcode);
      }
      if (HasPurchasePrice) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(PurchasePrice);
      }
      if (HasPurchaseFormula) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(PurchaseFormula);
      }
      if (HasSalePrice) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(SalePrice);
      }
      if (HasSaleFormula) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(SaleFormula);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(ProductVariantCreateRequest other) {
      // Merging from null leaves this request unchanged.
      if (other == null) {
        return;
      }
      // Plain strings overwrite only when non-empty, so a merge cannot blank out a value already
      // held here.
      if (other.ParentUid.Length != 0) {
        ParentUid = other.ParentUid;
      }
      if (other.Code.Length != 0) {
        Code = other.Code;
      }
      // Entries from other are appended after this request's entries, not merged by position, so
      // merging the same request twice doubles the list.
      optionValues_.Add(other.optionValues_);
      if (other.Name.Length != 0) {
        Name = other.Name;
      }
      if (other.SubCode.Length != 0) {
        SubCode = other.SubCode;
      }
      if (other.MfrCode.Length != 0) {
        MfrCode = other.MfrCode;
      }
      if (other.Description.Length != 0) {
        Description = other.Description;
      }
      // Optional fields are copied whenever they are present in other, even as 0, false or an
      // empty string, and they then become present here too.
      if (other.HasSortOrder) {
        SortOrder = other.SortOrder;
      }
      if (other.HasStatus) {
        Status = other.Status;
      }
      if (other.HasContentsJson) {
        ContentsJson = other.ContentsJson;
      }
      if (other.HasBarcode) {
        Barcode = other.Barcode;
      }
      if (other.HasPurchasePrice) {
        PurchasePrice = other.PurchasePrice;
      }
      if (other.HasPurchaseFormula) {
        PurchaseFormula = other.PurchaseFormula;
      }
      if (other.HasSalePrice) {
        SalePrice = other.SalePrice;
      }
      if (other.HasSaleFormula) {
        SaleFormula = other.SaleFormula;
      }
      // Unknown fields from both sides are combined rather than replaced.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Reads to the end of the input through InternalMergeFrom. Existing values stay unless a
      // field in the input replaces or extends them.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // A tag of 0 means the input is used up and ends the loop. A field seen twice is simply set
      // twice, so the last value wins for single fields.
      while ((tag = input.ReadTag()) != 0) {
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            // Tags not matched below are kept rather than dropped, including a known field number
            // that arrives with an unexpected wire type.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            ParentUid = input.ReadString();
            break;
          }
          case 18: {
            Code = input.ReadString();
            break;
          }
          case 26: {
            // Each tag-26 record adds one ProductVariantOptionValue to the end of the list.
            optionValues_.AddEntriesFrom(ref input, _repeated_optionValues_codec);
            break;
          }
          case 34: {
            Name = input.ReadString();
            break;
          }
          case 42: {
            SubCode = input.ReadString();
            break;
          }
          case 50: {
            MfrCode = input.ReadString();
            break;
          }
          case 58: {
            Description = input.ReadString();
            break;
          }
          case 64: {
            // Assigning through the setter also sets the presence bit, so a parsed 0 still makes
            // HasSortOrder true.
            SortOrder = input.ReadInt32();
            break;
          }
          case 72: {
            // Goes through the setter, so a parsed false still makes HasStatus true.
            Status = input.ReadBool();
            break;
          }
          case 82: {
            // Goes through the setter, so even an empty string read here makes HasContentsJson
            // true; the same holds for the string cases that follow.
            ContentsJson = input.ReadString();
            break;
          }
          case 90: {
            Barcode = input.ReadString();
            break;
          }
          case 98: {
            PurchasePrice = input.ReadString();
            break;
          }
          case 106: {
            PurchaseFormula = input.ReadString();
            break;
          }
          case 114: {
            SalePrice = input.ReadString();
            break;
          }
          case 122: {
            SaleFormula = input.ReadString();
            break;
          }
        }
      }
    }
  }

  #endregion

}

#endregion Designer generated code
