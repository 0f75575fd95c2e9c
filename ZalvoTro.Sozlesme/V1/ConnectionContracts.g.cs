#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace ZalvoTro.Sozlesme.V1 {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class ExternalListing : pb::IMessage<ExternalListing>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<ExternalListing> _parser = new pb::MessageParser<ExternalListing>(() => new ExternalListing());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<ExternalListing> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::ZalvoTro.Sozlesme.V1.SatisReflection.Descriptor.MessageTypes[68]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ExternalListing() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ExternalListing(ExternalListing other) : this() {
      listingKey_ = other.listingKey_;
      channelUid_ = other.channelUid_;
      productUid_ = other.productUid_;
      listingUid_ = other.listingUid_;
      parentProductUid_ = other.parentProductUid_;
      kind_ = other.kind_;
      code_ = other.code_;
      name_ = other.name_;
      subtitle_ = other.subtitle_;
      description_ = other.description_;
      barcodes_ = other.barcodes_.Clone();
      externalId_ = other.externalId_;
      channelUrl_ = other.channelUrl_;
      unit_ = other.unit_;
      mfrCode_ = other.mfrCode_;
      brand_ = other.brand_;
      model_ = other.model_;
      imageUrl_ = other.imageUrl_;
      channelCategoryId_ = other.channelCategoryId_;
      channelCategoryName_ = other.channelCategoryName_;
      categoryName_ = other.categoryName_;
      attributesJson_ = other.attributesJson_;
      vatRate_ = other.vatRate_;
      curCode_ = other.curCode_;
      priceVatIncluded_ = other.priceVatIncluded_;
      priceExclVat_ = other.priceExclVat_;
      priceInclVat_ = other.priceInclVat_;
      compareAtPrice_ = other.compareAtPrice_;
      priceStatus_ = other.priceStatus_;
      availabilityKind_ = other.availabilityKind_;
      sellableQuantity_ = other.sellableQuantity_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ExternalListing Clone() {
      return new ExternalListing(this);
    }

    /// <summary>Field number for the "listing_key" field.</summary>
    public const int ListingKeyFieldNumber = 1;
    private string listingKey_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ListingKey {
      get { return listingKey_; }
      set {
        listingKey_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "channel_uid" field.</summary>
    public const int ChannelUidFieldNumber = 2;
    private string channelUid_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ChannelUid {
      get { return channelUid_; }
      set {
        channelUid_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "product_uid" field.</summary>
    public const int ProductUidFieldNumber = 3;
    private string productUid_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ProductUid {
      get { return productUid_; }
      set {
        productUid_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "listing_uid" field.</summary>
    public const int ListingUidFieldNumber = 4;
    private string listingUid_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ListingUid {
      get { return listingUid_; }
      set {
        listingUid_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "parent_product_uid" field.</summary>
    public const int ParentProductUidFieldNumber = 5;
    private string parentProductUid_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ParentProductUid {
      get { return parentProductUid_; }
      set {
        parentProductUid_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "kind" field.</summary>
    public const int KindFieldNumber = 6;
    private string kind_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Kind {
      get { return kind_; }
      set {
        kind_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "code" field.</summary>
    public const int CodeFieldNumber = 7;
    private string code_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Code {
      get { return code_; }
      set {
        code_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "name" field.</summary>
    public const int NameFieldNumber = 8;
    private string name_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Name {
      get { return name_; }
      set {
        name_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "subtitle" field.</summary>
    public const int SubtitleFieldNumber = 9;
    private string subtitle_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Subtitle {
      get { return subtitle_; }
      set {
        subtitle_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "description" field.</summary>
    public const int DescriptionFieldNumber = 10;
    private string description_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Description {
      get { return description_; }
      set {
        description_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "barcodes" field.</summary>
    public const int BarcodesFieldNumber = 11;
    private static readonly pb::FieldCodec<global::ZalvoTro.Sozlesme.V1.ExternalListingBarcode> _repeated_barcodes_codec
        = pb::FieldCodec.ForMessage(90, global::ZalvoTro.Sozlesme.V1.ExternalListingBarcode.Parser);
    private readonly pbc::RepeatedField<global::ZalvoTro.Sozlesme.V1.ExternalListingBarcode> barcodes_ = new pbc::RepeatedField<global::ZalvoTro.Sozlesme.V1.ExternalListingBarcode>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::ZalvoTro.Sozlesme.V1.ExternalListingBarcode> Barcodes {
      get { return barcodes_; }
    }

    /// <summary>Field number for the "external_id" field.</summary>
    public const int ExternalIdFieldNumber = 12;
    private string externalId_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ExternalId {
      get { return externalId_; }
      set {
        externalId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "channel_url" field.</summary>
    public const int ChannelUrlFieldNumber = 13;
    private string channelUrl_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ChannelUrl {
      get { return channelUrl_; }
      set {
        channelUrl_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "unit" field.</summary>
    public const int UnitFieldNumber = 14;
    private string unit_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Unit {
      get { return unit_; }
      set {
        unit_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "mfr_code" field.</summary>
    public const int MfrCodeFieldNumber = 15;
    private string mfrCode_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string MfrCode {
      get { return mfrCode_; }
      set {
        mfrCode_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "brand" field.</summary>
    public const int BrandFieldNumber = 16;
    private string brand_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Brand {
      get { return brand_; }
      set {
        brand_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "model" field.</summary>
    public const int ModelFieldNumber = 17;
    private string model_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Model {
      get { return model_; }
      set {
        model_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "image_url" field.</summary>
    public const int ImageUrlFieldNumber = 18;
    private string imageUrl_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ImageUrl {
      get { return imageUrl_; }
      set {
        imageUrl_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "channel_category_id" field.</summary>
    public const int ChannelCategoryIdFieldNumber = 19;
    private long channelCategoryId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long ChannelCategoryId {
      get { return channelCategoryId_; }
      set {
        channelCategoryId_ = value;
      }
    }

    /// <summary>Field number for the "channel_category_name" field.</summary>
    public const int ChannelCategoryNameFieldNumber = 20;
    private string channelCategoryName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ChannelCategoryName {
      get { return channelCategoryName_; }
      set {
        channelCategoryName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "category_name" field.</summary>
    public const int CategoryNameFieldNumber = 21;
    private string categoryName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string CategoryName {
      get { return categoryName_; }
      set {
        categoryName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "attributes_json" field.</summary>
    public const int AttributesJsonFieldNumber = 22;
    private string attributesJson_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string AttributesJson {
      get { return attributesJson_; }
      set {
        attributesJson_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "vat_rate" field.</summary>
    public const int VatRateFieldNumber = 23;
    private string vatRate_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string VatRate {
      get { return vatRate_; }
      set {
        vatRate_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "cur_code" field.</summary>
    public const int CurCodeFieldNumber = 24;
    private int curCode_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CurCode {
      get { return curCode_; }
      set {
        curCode_ = value;
      }
    }

    /// <summary>Field number for the "price_vat_included" field.</summary>
    public const int PriceVatIncludedFieldNumber = 25;
    private bool priceVatIncluded_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool PriceVatIncluded {
      get { return priceVatIncluded_; }
      set {
        priceVatIncluded_ = value;
      }
    }

    /// <summary>Field number for the "price_excl_vat" field.</summary>
    public const int PriceExclVatFieldNumber = 26;
    private string priceExclVat_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string PriceExclVat {
      get { return priceExclVat_; }
      set {
        priceExclVat_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "price_incl_vat" field.</summary>
    public const int PriceInclVatFieldNumber = 27;
    private string priceInclVat_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string PriceInclVat {
      get { return priceInclVat_; }
      set {
        priceInclVat_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "compare_at_price" field.</summary>
    public const int CompareAtPriceFieldNumber = 28;
    private string compareAtPrice_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string CompareAtPrice {
      get { return compareAtPrice_; }
      set {
        compareAtPrice_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "price_status" field.</summary>
    public const int PriceStatusFieldNumber = 29;
    private string priceStatus_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string PriceStatus {
      get { return priceStatus_; }
      set {
        priceStatus_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "availability_kind" field.</summary>
    public const int AvailabilityKindFieldNumber = 30;
    private string availabilityKind_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string AvailabilityKind {
      get { return availabilityKind_; }
      set {
        availabilityKind_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "sellable_quantity" field.</summary>
    public const int SellableQuantityFieldNumber = 31;
    private string sellableQuantity_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string SellableQuantity {
      get { return sellableQuantity_; }
      set {
        sellableQuantity_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as ExternalListing);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(ExternalListing other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ListingKey != other.ListingKey) return false;
      if (ChannelUid != other.ChannelUid) return false;
      if (ProductUid != other.ProductUid) return false;
      if (ListingUid != other.ListingUid) return false;
      if (ParentProductUid != other.ParentProductUid) return false;
      if (Kind != other.Kind) return false;
      if (Code != other.Code) return false;
      if (Name != other.Name) return false;
      if (Subtitle != other.Subtitle) return false;
      if (Description != other.Description) return false;
      if(!barcodes_.Equals(other.barcodes_)) return false;
      if (ExternalId != other.ExternalId) return false;
      if (ChannelUrl != other.ChannelUrl) return false;
      if (Unit != other.Unit) return false;
      if (MfrCode != other.MfrCode) return false;
      if (Brand != other.Brand) return false;
      if (Model != other.Model) return false;
      if (ImageUrl != other.ImageUrl) return false;
      if (ChannelCategoryId != other.ChannelCategoryId) return false;
      if (ChannelCategoryName != other.ChannelCategoryName) return false;
      if (CategoryName != other.CategoryName) return false;
      if (AttributesJson != other.AttributesJson) return false;
      if (VatRate != other.VatRate) return false;
      if (CurCode != other.CurCode) return false;
      if (PriceVatIncluded != other.PriceVatIncluded) return false;
      if (PriceExclVat != other.PriceExclVat) return false;
      if (PriceInclVat != other.PriceInclVat) return false;
      if (CompareAtPrice != other.CompareAtPrice) return false;
      if (PriceStatus != other.PriceStatus) return false;
      if (AvailabilityKind != other.AvailabilityKind) return false;
      if (SellableQuantity != other.SellableQuantity) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      if (ListingKey.Length != 0) hash ^= ListingKey.GetHashCode();
      if (ChannelUid.Length != 0) hash ^= ChannelUid.GetHashCode();
      if (ProductUid.Length != 0) hash ^= ProductUid.GetHashCode();
      if (ListingUid.Length != 0) hash ^= ListingUid.GetHashCode();
      if (ParentProductUid.Length != 0) hash ^= ParentProductUid.GetHashCode();
      if (Kind.Length != 0) hash ^= Kind.GetHashCode();
      if (Code.Length != 0) hash ^= Code.GetHashCode();
      if (Name.Length != 0) hash ^= Name.GetHashCode();
      if (Subtitle.Length != 0) hash ^= Subtitle.GetHashCode();
      if (Description.Length != 0) hash ^= Description.GetHashCode();
      hash ^= barcodes_.GetHashCode();
      if (ExternalId.Length != 0) hash ^= ExternalId.GetHashCode();
      if (ChannelUrl.Length != 0) hash ^= ChannelUrl.GetHashCode();
      if (Unit.Length != 0) hash ^= Unit.GetHashCode();
      if (MfrCode.Length != 0) hash ^= MfrCode.GetHashCode();
      if (Brand.Length != 0) hash ^= Brand.GetHashCode();
      if (Model.Length != 0) hash ^= Model.GetHashCode();
      if (ImageUrl.Length != 0) hash ^= ImageUrl.GetHashCode();
      if (ChannelCategoryId != 0L) hash ^= ChannelCategoryId.GetHashCode();
      if (ChannelCategoryName.Length != 0) hash ^= ChannelCategoryName.GetHashCode();
      if (CategoryName.Length != 0) hash ^= CategoryName.GetHashCode();
      if (AttributesJson.Length != 0) hash ^= AttributesJson.GetHashCode();
      if (VatRate.Length != 0) hash ^= VatRate.GetHashCode();
      if (CurCode != 0) hash ^= CurCode.GetHashCode();
      if (PriceVatIncluded != false) hash ^= PriceVatIncluded.GetHashCode();
      if (PriceExclVat.Length != 0) hash ^= PriceExclVat.GetHashCode();
      if (PriceInclVat.Length != 0) hash ^= PriceInclVat.GetHashCode();
      if (CompareAtPrice.Length != 0) hash ^= CompareAtPrice.GetHashCode();
      if (PriceStatus.Length != 0) hash ^= PriceStatus.GetHashCode();
      if (AvailabilityKind.Length != 0) hash ^= AvailabilityKind.GetHashCode();
      if (SellableQuantity.Length != 0) hash ^= SellableQuantity.GetHashCode();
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
      if (ListingKey.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(ListingKey);
      }
      if (ChannelUid.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(ChannelUid);
      }
      if (ProductUid.Length != 0) {
        output.WriteRawTag(26);
        output.WriteString(ProductUid);
      }
      if (ListingUid.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(ListingUid);
      }
      if (ParentProductUid.Length != 0) {
        output.WriteRawTag(42);
        output.WriteString(ParentProductUid);
      }
      if (Kind.Length != 0) {
        output.WriteRawTag(50);
        output.WriteString(Kind);
      }
      if (Code.Length != 0) {
        output.WriteRawTag(58);
        output.WriteString(Code);
      }
      if (Name.Length != 0) {
        output.WriteRawTag(66);
        output.WriteString(Name);
      }
      if (Subtitle.Length != 0) {
        output.WriteRawTag(74);
        output.WriteString(Subtitle);
      }
      if (Description.Length != 0) {
        output.WriteRawTag(82);
        output.WriteString(Description);
      }
      barcodes_.WriteTo(ref output, _repeated_barcodes_codec);
      if (ExternalId.Length != 0) {
        output.WriteRawTag(98);
        output.WriteString(ExternalId);
      }
      if (ChannelUrl.Length != 0) {
        output.WriteRawTag(106);
        output.WriteString(ChannelUrl);
      }
      if (Unit.Length != 0) {
        output.WriteRawTag(114);
        output.WriteString(Unit);
      }
      if (MfrCode.Length != 0) {
        output.WriteRawTag(122);
        output.WriteString(MfrCode);
      }
      if (Brand.Length != 0) {
        output.WriteRawTag(130, 1);
        output.WriteString(Brand);
      }
      if (Model.Length != 0) {
        output.WriteRawTag(138, 1);
        output.WriteString(Model);
      }
      if (ImageUrl.Length != 0) {
        output.WriteRawTag(146, 1);
        output.WriteString(ImageUrl);
      }
      if (ChannelCategoryId != 0L) {
        output.WriteRawTag(152, 1);
        output.WriteInt64(ChannelCategoryId);
      }
      if (ChannelCategoryName.Length != 0) {
        output.WriteRawTag(162, 1);
        output.WriteString(ChannelCategoryName);
      }
      if (CategoryName.Length != 0) {
        output.WriteRawTag(170, 1);
        output.WriteString(CategoryName);
      }
      if (AttributesJson.Length != 0) {
        output.WriteRawTag(178, 1);
        output.WriteString(AttributesJson);
      }
      if (VatRate.Length != 0) {
        output.WriteRawTag(186, 1);
        output.WriteString(VatRate);
      }
      if (CurCode != 0) {
        output.WriteRawTag(192, 1);
        output.WriteInt32(CurCode);
      }
      if (PriceVatIncluded != false) {
        output.WriteRawTag(200, 1);
        output.WriteBool(PriceVatIncluded);
      }
      if (PriceExclVat.Length != 0) {
        output.WriteRawTag(210, 1);
        output.WriteString(PriceExclVat);
      }
      if (PriceInclVat.Length != 0) {
        output.WriteRawTag(218, 1);
        output.WriteString(PriceInclVat);
      }
      if (CompareAtPrice.Length != 0) {
        output.WriteRawTag(226, 1);
        output.WriteString(CompareAtPrice);
      }
      if (PriceStatus.Length != 0) {
        output.WriteRawTag(234, 1);
        output.WriteString(PriceStatus);
      }
      if (AvailabilityKind.Length != 0) {
        output.WriteRawTag(242, 1);
        output.WriteString(AvailabilityKind);
      }
      if (SellableQuantity.Length != 0) {
        output.WriteRawTag(250, 1);
        output.WriteString(SellableQuantity);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (ListingKey.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ListingKey);
      }
      if (ChannelUid.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ChannelUid);
      }
      if (ProductUid.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ProductUid);
      }
      if (ListingUid.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ListingUid);
      }
      if (ParentProductUid.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ParentProductUid);
      }
      if (Kind.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Kind);
      }
      if (Code.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Code);
      }
      if (Name.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Name);
      }
      if (Subtitle.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Subtitle);
      }
      if (Description.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Description);
      }
      size += barcodes_.CalculateSize(_repeated_barcodes_codec);
      if (ExternalId.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ExternalId);
      }
      if (ChannelUrl.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ChannelUrl);
      }
      if (Unit.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Unit);
      }
      if (MfrCode.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(MfrCode);
      }
      if (Brand.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(Brand);
      }
      if (Model.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(Model);
      }
      if (ImageUrl.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(ImageUrl);
      }
      if (ChannelCategoryId != 0L) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(ChannelCategoryId);
      }
      if (ChannelCategoryName.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(ChannelCategoryName);
      }
      if (CategoryName.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(CategoryName);
      }
      if (AttributesJson.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(AttributesJson);
      }
      if (VatRate.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(VatRate);
      }
      if (CurCode != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(CurCode);
      }
      if (PriceVatIncluded != false) {
        size += 2 + 1;
      }
      if (PriceExclVat.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(PriceExclVat);
      }
      if (PriceInclVat.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(PriceInclVat);
      }
      if (CompareAtPrice.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(CompareAtPrice);
      }
      if (PriceStatus.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(PriceStatus);
      }
      if (AvailabilityKind.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(AvailabilityKind);
      }
      if (SellableQuantity.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(SellableQuantity);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(ExternalListing other) {
      if (other == null) {
        return;
      }
      if (other.ListingKey.Length != 0) {
        ListingKey = other.ListingKey;
      }
      if (other.ChannelUid.Length != 0) {
        ChannelUid = other.ChannelUid;
      }
      if (other.ProductUid.Length != 0) {
        ProductUid = other.ProductUid;
      }
      if (other.ListingUid.Length != 0) {
        ListingUid = other.ListingUid;
      }
      if (other.ParentProductUid.Length != 0) {
        ParentProductUid = other.ParentProductUid;
      }
      if (other.Kind.Length != 0) {
        Kind = other.Kind;
      }
      if (other.Code.Length != 0) {
        Code = other.Code;
      }
      if (other.Name.Length != 0) {
        Name = other.Name;
      }
      if (other.Subtitle.Length != 0) {
        Subtitle = other.Subtitle;
      }
      if (other.Description.Length != 0) {
        Description = other.Description;
      }
      barcodes_.Add(other.barcodes_);
      if (other.ExternalId.Length != 0) {
        ExternalId = other.ExternalId;
      }
      if (other.ChannelUrl.Length != 0) {
        ChannelUrl = other.ChannelUrl;
      }
      if (other.Unit.Length != 0) {
        Unit = other.Unit;
      }
      if (other.MfrCode.Length != 0) {
        MfrCode = other.MfrCode;
      }
      if (other.Brand.Length != 0) {
        Brand = other.Brand;
      }
      if (other.Model.Length != 0) {
        Model = other.Model;
      }
      if (other.ImageUrl.Length != 0) {
        ImageUrl = other.ImageUrl;
      }
      if (other.ChannelCategoryId != 0L) {
        ChannelCategoryId = other.ChannelCategoryId;
      }
      if (other.ChannelCategoryName.Length != 0) {
        ChannelCategoryName = other.ChannelCategoryName;
      }
      if (other.CategoryName.Length != 0) {
        CategoryName = other.CategoryName;
      }
      if (other.AttributesJson.Length != 0) {
        AttributesJson = other.AttributesJson;
      }
      if (other.VatRate.Length != 0) {
        VatRate = other.VatRate;
      }
      if (other.CurCode != 0) {
        CurCode = other.CurCode;
      }
      if (other.PriceVatIncluded != false) {
        PriceVatIncluded = other.PriceVatIncluded;
      }
      if (other.PriceExclVat.Length != 0) {
        PriceExclVat = other.PriceExclVat;
      }
      if (other.PriceInclVat.Length != 0) {
        PriceInclVat = other.PriceInclVat;
      }
      if (other.CompareAtPrice.Length != 0) {
        CompareAtPrice = other.CompareAtPrice;
      }
      if (other.PriceStatus.Length != 0) {
        PriceStatus = other.PriceStatus;
      }
      if (other.AvailabilityKind.Length != 0) {
        AvailabilityKind = other.AvailabilityKind;
      }
      if (other.SellableQuantity.Length != 0) {
        SellableQuantity = other.SellableQuantity;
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
          case 10: {
            ListingKey = input.ReadString();
            break;
          }
          case 18: {
            ChannelUid = input.ReadString();
            break;
          }
          case 26: {
            ProductUid = input.ReadString();
            break;
          }
          case 34: {
            ListingUid = input.ReadString();
            break;
          }
          case 42: {
            ParentProductUid = input.ReadString();
            break;
          }
          case 50: {
            Kind = input.ReadString();
            break;
          }
          case 58: {
            Code = input.ReadString();
            break;
          }
          case 66: {
            Name = input.ReadString();
            break;
          }
          case 74: {
            Subtitle = input.ReadString();
            break;
          }
          case 82: {
            Description = input.ReadString();
            break;
          }
          case 90: {
            barcodes_.AddEntriesFrom(ref input, _repeated_barcodes_codec);
            break;
          }
          case 98: {
            ExternalId = input.ReadString();
            break;
          }
          case 106: {
            ChannelUrl = input.ReadString();
            break;
          }
          case 114: {
            Unit = input.ReadString();
            break;
          }
          case 122: {
            MfrCode = input.ReadString();
            break;
          }
          case 130: {
            Brand = input.ReadString();
            break;
          }
          case 138: {
            Model = input.ReadString();
            break;
          }
          case 146: {
            ImageUrl = input.ReadString();
            break;
          }
          case 152: {
            ChannelCategoryId = input.ReadInt64();
            break;
          }
          case 162: {
            ChannelCategoryName = input.ReadString();
            break;
          }
          case 170: {
            CategoryName = input.ReadString();
            break;
          }
          case 178: {
            AttributesJson = input.ReadString();
            break;
          }
          case 186: {
            VatRate = input.ReadString();
            break;
          }
          case 192: {
            CurCode = input.ReadInt32();
            break;
          }
          case 200: {
            PriceVatIncluded = input.ReadBool();
            break;
          }
          case 210: {
            PriceExclVat = input.ReadString();
            break;
          }
          case 218: {
            PriceInclVat = input.ReadString();
            break;
          }
          case 226: {
            CompareAtPrice = input.ReadString();
            break;
          }
          case 234: {
            PriceStatus = input.ReadString();
            break;
          }
          case 242: {
            AvailabilityKind = input.ReadString();
            break;
          }
          case 250: {
            SellableQuantity = input.ReadString();
            break;
          }
        }
      }
    }
  }

}

#endregion Designer generated code
