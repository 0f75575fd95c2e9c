/*
 * Holds one invoice row as a protobuf message. The row carries identifiers, issue and due dates as
 * text, customer data, an invoice and a despatch address block, currency and exchange rate,
 * payment term, sales channel, labels, money totals kept as strings, and a repeated list of
 * DocumentPayment messages. Values come in two ways: through property setters, which reject null
 * strings, or through MergeFrom(CodedInputStream), which hands off to InternalMergeFrom and routes
 * each wire tag to its property. Output goes the other way: WriteTo hands off to InternalWriteTo,
 * which emits only non-default fields in field-number order, and CalculateSize must count exactly
 * those bytes. The copy constructor, Equals, GetHashCode and MergeFrom all walk the same field
 * list, so a field added to one must be added to all of them, and unknown fields are carried
 * through every path.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
using st = global::System.IO;

namespace ZalvoTro.Sozlesme.V1;

#region Messages

/// <summary>
/// Fatura listesi satiri.
///
/// Bu DTO tutar degerlerini STRING olarak verir (double precision kaybi onlemi).
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed partial class InvoiceListItem : pb::IMessage<InvoiceListItem>
    , pb::IBufferMessage
{
  /// <summary>
  /// One parser instance is shared by every caller. Its factory lambda builds an empty item, and
  /// parsing fills that item through MergeFrom, so each parse starts from all-default values rather
  /// than from an earlier result.
  /// </summary>
  private static readonly pb::MessageParser<InvoiceListItem> _parser = new pb::MessageParser<InvoiceListItem>(() => new InvoiceListItem());
  /// <summary>
  /// Keeps fields read from the wire whose tags the switch in InternalMergeFrom does not know. It
  /// stays null until the first such field arrives, so null means "none"; Equals, GetHashCode,
  /// InternalWriteTo and CalculateSize either check for null or pass it on.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;
  /// <summary>
  /// Entry point for decoding. For example, InvoiceListItem.Parser.ParseFrom(bytes) returns a new
  /// item built by the factory above and filled by InternalMergeFrom.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<InvoiceListItem> Parser { get { return _parser; } }

  /// <summary>
  /// Looks up the schema description by its position, 67, in the message-type list of
  /// EvrakReflection.Descriptor. That position has to match this message's place in the schema,
  /// because descriptor-driven code such as the JSON formatting behind ToString reads field names
  /// and numbers from the descriptor, not from this class.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    get { return global::ZalvoTro.Sozlesme.V1.EvrakReflection.Descriptor.MessageTypes[67]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    // Returns the same static descriptor, so a lookup through the IMessage interface agrees with
    // the type-level Descriptor property.
    get { return Descriptor; }
  }

  /// <summary>
  /// Creates an item with every scalar at its zero value, every string empty and an empty payments
  /// list, then runs the OnConstruction hook.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public InvoiceListItem() {
    OnConstruction();
  }

  /// <summary>
  /// Partial hook with no body here. If no other part of the partial class implements it, the calls
  /// in both constructors do nothing.
  /// </summary>
  partial void OnConstruction();

  /// <summary>
  /// Copy constructor. It chains to this(), so OnConstruction runs before any field is copied.
  /// Strings are assigned by reference, which is enough because a .NET string cannot change after
  /// creation.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public InvoiceListItem(InvoiceListItem other) : this() {
    id_ = other.id_;
    uid_ = other.uid_;
    docNum_ = other.docNum_;
    issueDate_ = other.issueDate_;
    issueTime_ = other.issueTime_;
    dueDate_ = other.dueDate_;
    transType_ = other.transType_;
    partnerId_ = other.partnerId_;
    partnerName_ = other.partnerName_;
    compName_ = other.compName_;
    taxNumber_ = other.taxNumber_;
    taxOffice_ = other.taxOffice_;
    phone_ = other.phone_;
    email_ = other.email_;
    invoiceAddress_ = other.invoiceAddress_;
    invoiceDistrict_ = other.invoiceDistrict_;
    invoiceCity_ = other.invoiceCity_;
    invoiceCountry_ = other.invoiceCountry_;
    invoicePostalCode_ = other.invoicePostalCode_;
    despatchAddress_ = other.despatchAddress_;
    despatchDistrict_ = other.despatchDistrict_;
    despatchCity_ = other.despatchCity_;
    despatchCountry_ = other.despatchCountry_;
    despatchPostalCode_ = other.despatchPostalCode_;
    despatchName_ = other.despatchName_;
    curCode_ = other.curCode_;
    exchRate_ = other.exchRate_;
    vatIncluded_ = other.vatIncluded_;
    paymentTermId_ = other.paymentTermId_;
    paymentTermName_ = other.paymentTermName_;
    salesChannelId_ = other.salesChannelId_;
    salesChannelName_ = other.salesChannelName_;
    orderingId_ = other.orderingId_;
    posSessionId_ = other.posSessionId_;
    docNote_ = other.docNote_;
    shipperCompName_ = other.shipperCompName_;
    trackingCode_ = other.trackingCode_;
    shippingNote_ = other.shippingNote_;
    personnelId_ = other.personnelId_;
    partnerLabel_ = other.partnerLabel_;
    generalLabel_ = other.generalLabel_;
    responsibilityCenter_ = other.responsibilityCenter_;
    projectCode_ = other.projectCode_;
    taxExcTotalAmount_ = other.taxExcTotalAmount_;
    taxIncTotalAmount_ = other.taxIncTotalAmount_;
    discountAmount_ = other.discountAmount_;
    taxExcAmount_ = other.taxExcAmount_;
    taxAmount_ = other.taxAmount_;
    taxIncAmount_ = other.taxIncAmount_;
    docAmount_ = other.docAmount_;
    // The payments list is cloned rather than shared. Adding to or removing from the copy's list
    // therefore leaves the source untouched, and because the elements are protobuf messages the
    // clone copies each payment as well.
    payments_ = other.payments_.Clone();
    partnerCode_ = other.partnerCode_;
    payableAmount_ = other.payableAmount_;
    chargeAmount_ = other.chargeAmount_;
    calcVersion_ = other.calcVersion_;
    priceListUid_ = other.priceListUid_;
    priceListName_ = other.priceListName_;
    // Unknown fields are cloned too, so a copy of a parsed item writes back the same unrecognised
    // data as the original.
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public InvoiceListItem Clone() {
    // Delegates to the copy constructor, so the result is independent of this instance, including
    // its payments and unknown fields.
    return new InvoiceListItem(this);
  }

  /// <summary>Field number for the "id" field.</summary>
  public const int IdFieldNumber = 1;
  /// <summary>
  /// Zero doubles as "not set": when Id is 0 it is skipped by InternalWriteTo, CalculateSize and
  /// GetHashCode, and a 0 in another item never overwrites it in MergeFrom.
  /// </summary>
  private long id_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long Id {
    get { return id_; }
    set {
      id_ = value;
    }
  }

  /// <summary>Field number for the "uid" field.</summary>
  public const int UidFieldNumber = 2;
  /// <summary>
  /// Starts as an empty string, not null, and the setter keeps it non-null. That is what lets the
  /// Length checks in the rest of the class run without null guards. The same holds for every
  /// string field below.
  /// </summary>
  private string uid_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string Uid {
    get { return uid_; }
    set {
      // A null value throws ArgumentNullException through ProtoPreconditions.CheckNotNull. An
      // empty string is accepted and is treated as unset, so it is never written to the wire.
      uid_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "doc_num" field.</summary>
  public const int DocNumFieldNumber = 3;
  private string docNum_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string DocNum {
    get { return docNum_; }
    set {
      docNum_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "issue_date" field.</summary>
  public const int IssueDateFieldNumber = 4;
  private string issueDate_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string IssueDate {
    get { return issueDate_; }
    set {
      issueDate_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "issue_time" field.</summary>
  public const int IssueTimeFieldNumber = 5;
  private string issueTime_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string IssueTime {
    get { return issueTime_; }
    set {
      issueTime_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "due_date" field.</summary>
  public const int DueDateFieldNumber = 6;
  private string dueDate_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string DueDate {
    get { return dueDate_; }
    set {
      dueDate_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "trans_type" field.</summary>
  public const int TransTypeFieldNumber = 7;
  /// <summary>
  /// Written as an int32 varint. A negative value is sign-extended on the wire and takes ten bytes,
  /// so TransType = -1 costs 1 tag byte plus 10 value bytes, while TransType = 3 costs 2 bytes.
  /// </summary>
  private int transType_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int TransType {
    get { return transType_; }
    set {
      transType_ = value;
    }
  }

  /// <summary>Field number for the "partner_id" field.</summary>
  public const int PartnerIdFieldNumber = 8;
  /// <summary>
  /// Field 8. Its tag is (8 &lt;&lt; 3) | 0 = 64, which still fits in one byte, so CalculateSize
  /// counts a single tag byte for it.
  /// </summary>
  private long partnerId_;
  /// <summary>
  ///Cari FK.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long PartnerId {
    get { return partnerId_; }
    set {
      partnerId_ = value;
    }
  }

  /// <summary>Field number for the "partner_name" field.</summary>
  public const int PartnerNameFieldNumber = 9;
  private string partnerName_ = "";
  /// <summary>
  ///Cari ad soyad.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string PartnerName {
    get { return partnerName_; }
    set {
      partnerName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "comp_name" field.</summary>
  public const int CompNameFieldNumber = 10;
  private string compName_ = "";
  /// <summary>
  ///Cari firma/unvan (CompName).
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string CompName {
    get { return compName_; }
    set {
      compName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "tax_number" field.</summary>
  public const int TaxNumberFieldNumber = 11;
  private string taxNumber_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string TaxNumber {
    get { return taxNumber_; }
    set {
      taxNumber_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "tax_office" field.</summary>
  public const int TaxOfficeFieldNumber = 12;
  private string taxOffice_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string TaxOffice {
    get { return taxOffice_; }
    set {
      taxOffice_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "phone" field.</summary>
  public const int PhoneFieldNumber = 13;
  private string phone_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string Phone {
    get { return phone_; }
    set {
      phone_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "email" field.</summary>
  public const int EmailFieldNumber = 14;
  private string email_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string Email {
    get { return email_; }
    set {
      email_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "invoice_address" field.</summary>
  public const int InvoiceAddressFieldNumber = 15;
  /// <summary>
  /// Field 15 is the last field whose tag fits one byte: (15 &lt;&lt; 3) | 2 = 122, below 128.
  /// Every field from 16 on needs a two-byte tag, which is why CalculateSize switches from 1 to 2
  /// there.
  /// </summary>
  private string invoiceAddress_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string InvoiceAddress {
    get { return invoiceAddress_; }
    set {
      invoiceAddress_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "invoice_district" field.</summary>
  public const int InvoiceDistrictFieldNumber = 16;
  private string invoiceDistrict_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string InvoiceDistrict {
    get { return invoiceDistrict_; }
    set {
      invoiceDistrict_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "invoice_city" field.</summary>
  public const int InvoiceCityFieldNumber = 17;
  private string invoiceCity_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string InvoiceCity {
    get { return invoiceCity_; }
    set {
      invoiceCity_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "invoice_country" field.</summary>
  public const int InvoiceCountryFieldNumber = 18;
  private string invoiceCountry_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string InvoiceCountry {
    get { return invoiceCountry_; }
    set {
      invoiceCountry_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "invoice_postal_code" field.</summary>
  public const int InvoicePostalCodeFieldNumber = 19;
  private string invoicePostalCode_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string InvoicePostalCode {
    get { return invoicePostalCode_; }
    set {
      invoicePostalCode_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "despatch_address" field.</summary>
  public const int DespatchAddressFieldNumber = 20;
  private string despatchAddress_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string DespatchAddress {
    get { return despatchAddress_; }
    set {
      despatchAddress_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "despatch_district" field.</summary>
  public const int DespatchDistrictFieldNumber = 21;
  private string despatchDistrict_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string DespatchDistrict {
    get { return despatchDistrict_; }
    set {
      despatchDistrict_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "despatch_city" field.</summary>
  public const int DespatchCityFieldNumber = 22;
  private string despatchCity_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string DespatchCity {
    get { return despatchCity_; }
    set {
      despatchCity_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "despatch_country" field.</summary>
  public const int DespatchCountryFieldNumber = 23;
  private string despatchCountry_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string DespatchCountry {
    get { return despatchCountry_; }
    set {
      despatchCountry_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "despatch_postal_code" field.</summary>
  public const int DespatchPostalCodeFieldNumber = 24;
  private string despatchPostalCode_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string DespatchPostalCode {
    get { return despatchPostalCode_; }
    set {
      despatchPostalCode_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "despatch_name" field.</summary>
  public const int DespatchNameFieldNumber = 25;
  private string despatchName_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string DespatchName {
    get { return despatchName_; }
    set {
      despatchName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "cur_code" field.</summary>
  public const int CurCodeFieldNumber = 26;
  /// <summary>
  /// A plain int32, with zero meaning not set. A CurCode of 0 therefore cannot be told apart from
  /// an absent one after a round trip.
  /// </summary>
  private int curCode_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CurCode {
    get { return curCode_; }
    set {
      curCode_ = value;
    }
  }

  /// <summary>Field number for the "exch_rate" field.</summary>
  public const int ExchRateFieldNumber = 27;
  /// <summary>
  /// The only floating-point field; it goes on the wire as a fixed 8-byte double. Equals and
  /// GetHashCode compare its bit pattern instead of using ==, so a NaN equals a NaN with the same
  /// bits, and 0.0 and -0.0 count as different.
  /// </summary>
  private double exchRate_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public double ExchRate {
    get { return exchRate_; }
    set {
      exchRate_ = value;
    }
  }

  /// <summary>Field number for the "vat_included" field.</summary>
  public const int VatIncludedFieldNumber = 28;
  /// <summary>
  /// Only true is ever written, as the single varint byte 1. False is the default: it is not
  /// encoded, and in MergeFrom it never overwrites.
  /// </summary>
  private bool vatIncluded_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool VatIncluded {
    get { return vatIncluded_; }
    set {
      vatIncluded_ = value;
    }
  }

  /// <summary>Field number for the "payment_term_id" field.</summary>
  public const int PaymentTermIdFieldNumber = 29;
  private long paymentTermId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long PaymentTermId {
    get { return paymentTermId_; }
    set {
      paymentTermId_ = value;
    }
  }

  /// <summary>Field number for the "payment_term_name" field.</summary>
  public const int PaymentTermNameFieldNumber = 30;
  private string paymentTermName_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string PaymentTermName {
    get { return paymentTermName_; }
    set {
      paymentTermName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "sales_channel_id" field.</summary>
  public const int SalesChannelIdFieldNumber = 31;
  private long salesChannelId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long SalesChannelId {
    get { return salesChannelId_; }
    set {
      salesChannelId_ = value;
    }
  }

  /// <summary>Field number for the "sales_channel_name" field.</summary>
  public const int SalesChannelNameFieldNumber = 32;
  private string salesChannelName_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string SalesChannelName {
    get { return salesChannelName_; }
    set {
      salesChannelName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "ordering_id" field.</summary>
  public const int OrderingIdFieldNumber = 33;
  private long orderingId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long OrderingId {
    get { return orderingId_; }
    set {
      orderingId_ = value;
    }
  }

  /// <summary>Field number for the "pos_session_id" field.</summary>
  public const int PosSessionIdFieldNumber = 34;
  private long posSessionId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long PosSessionId {
    get { return posSessionId_; }
    set {
      posSessionId_ = value;
    }
  }

  /// <summary>Field number for the "doc_note" field.</summary>
  public const int DocNoteFieldNumber = 35;
  private string docNote_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string DocNote {
    get { return docNote_; }
    set {
      docNote_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "shipper_comp_name" field.</summary>
  public const int ShipperCompNameFieldNumber = 36;
  private string shipperCompName_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string ShipperCompName {
    get { return shipperCompName_; }
    set {
      shipperCompName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "tracking_code" field.</summary>
  public const int TrackingCodeFieldNumber = 37;
  private string trackingCode_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string TrackingCode {
    get { return trackingCode_; }
    set {
      trackingCode_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "shipping_note" field.</summary>
  public const int ShippingNoteFieldNumber = 38;
  private string shippingNote_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string ShippingNote {
    get { return shippingNote_; }
    set {
      shippingNote_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "personnel_id" field.</summary>
  public const int PersonnelIdFieldNumber = 39;
  private long personnelId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long PersonnelId {
    get { return personnelId_; }
    set {
      personnelId_ = value;
    }
  }

  /// <summary>Field number for the "partner_label" field.</summary>
  public const int PartnerLabelFieldNumber = 40;
  private string partnerLabel_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string PartnerLabel {
    get { return partnerLabel_; }
    set {
      partnerLabel_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "general_label" field.</summary>
  public const int GeneralLabelFieldNumber = 41;
  private string generalLabel_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string GeneralLabel {
    get { return generalLabel_; }
    set {
      generalLabel_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "responsibility_center" field.</summary>
  public const int ResponsibilityCenterFieldNumber = 42;
  private string responsibilityCenter_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string ResponsibilityCenter {
    get { return responsibilityCenter_; }
    set {
      responsibilityCenter_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "project_code" field.</summary>
  public const int ProjectCodeFieldNumber = 43;
  private string projectCode_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string ProjectCode {
    get { return projectCode_; }
    set {
      projectCode_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "tax_exc_total_amount" field.</summary>
  public const int TaxExcTotalAmountFieldNumber = 44;
  /// <summary>
  /// Money values are carried as text exactly as given. This class neither parses nor validates
  /// them, so "10.0" and "10.00" are different values to Equals and GetHashCode, and an empty
  /// string means absent.
  /// </summary>
  private string taxExcTotalAmount_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string TaxExcTotalAmount {
    get { return taxExcTotalAmount_; }
    set {
      taxExcTotalAmount_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "tax_inc_total_amount" field.</summary>
  public const int TaxIncTotalAmountFieldNumber = 45;
  private string taxIncTotalAmount_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string TaxIncTotalAmount {
    get { return taxIncTotalAmount_; }
    set {
      taxIncTotalAmount_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "discount_amount" field.</summary>
  public const int DiscountAmountFieldNumber = 46;
  private string discountAmount_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string DiscountAmount {
    get { return discountAmount_; }
    set {
      discountAmount_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "tax_exc_amount" field.</summary>
  public const int TaxExcAmountFieldNumber = 47;
  private string taxExcAmount_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string TaxExcAmount {
    get { return taxExcAmount_; }
    set {
      taxExcAmount_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "tax_amount" field.</summary>
  public const int TaxAmountFieldNumber = 48;
  private string taxAmount_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string TaxAmount {
    get { return taxAmount_; }
    set {
      taxAmount_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "tax_inc_amount" field.</summary>
  public const int TaxIncAmountFieldNumber = 49;
  private string taxIncAmount_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string TaxIncAmount {
    get { return taxIncAmount_; }
    set {
      taxIncAmount_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "doc_amount" field.</summary>
  public const int DocAmountFieldNumber = 50;
  private string docAmount_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string DocAmount {
    get { return docAmount_; }
    set {
      docAmount_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "payments" field.</summary>
  public const int PaymentsFieldNumber = 51;
  /// <summary>
  /// Codec for the payments list. Its tag is 410 = (51 &lt;&lt; 3) | 2, meaning field 51 with a
  /// length prefix, and DocumentPayment.Parser decodes the body of each entry.
  /// </summary>
  private static readonly pb::FieldCodec<global::ZalvoTro.Sozlesme.V1.DocumentPayment> _repeated_payments_codec
      = pb::FieldCodec.ForMessage(410, global::ZalvoTro.Sozlesme.V1.DocumentPayment.Parser);
  /// <summary>
  /// Readonly and created once, so Payments is never null. With no setter, callers change the
  /// contents instead of replacing the list.
  /// </summary>
  private readonly pbc::RepeatedField<global::ZalvoTro.Sozlesme.V1.DocumentPayment> payments_ = new pbc::RepeatedField<global::ZalvoTro.Sozlesme.V1.DocumentPayment>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public pbc::RepeatedField<global::ZalvoTro.Sozlesme.V1.DocumentPayment> Payments {
    // Returns the live list, not a copy, so changes made through this getter appear in the next
    // WriteTo, Equals and GetHashCode.
    get { return payments_; }
  }

  /// <summary>Field number for the "partner_code" field.</summary>
  public const int PartnerCodeFieldNumber = 52;
  private string partnerCode_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string PartnerCode {
    get { return partnerCode_; }
    set {
      partnerCode_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "payable_amount" field.</summary>
  public const int PayableAmountFieldNumber = 53;
  private string payableAmount_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string PayableAmount {
    get { return payableAmount_; }
    set {
      payableAmount_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "charge_amount" field.</summary>
  public const int ChargeAmountFieldNumber = 54;
  private string chargeAmount_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string ChargeAmount {
    get { return chargeAmount_; }
    set {
      chargeAmount_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "calc_version" field.</summary>
  public const int CalcVersionFieldNumber = 55;
  /// <summary>
  /// A plain int32 like TransType. It is field 55, so its tag (55 &lt;&lt; 3) | 0 = 440 is written
  /// as the two bytes 184, 3.
  /// </summary>
  private int calcVersion_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalcVersion {
    get { return calcVersion_; }
    set {
      calcVersion_ = value;
    }
  }

  /// <summary>Field number for the "price_list_uid" field.</summary>
  public const int PriceListUidFieldNumber = 56;
  private string priceListUid_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string PriceListUid {
    get { return priceListUid_; }
    set {
      priceListUid_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "price_list_name" field.</summary>
  public const int PriceListNameFieldNumber = 57;
  /// <summary>
  /// The highest field number here, 57. A new field has to take a number not used above, and it
  /// must be added to the copy constructor, Equals, GetHashCode, InternalWriteTo, CalculateSize,
  /// both MergeFrom paths and the switch.
  /// </summary>
  private string priceListName_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string PriceListName {
    get { return priceListName_; }
    set {
      priceListName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>
  /// The as-cast yields null for any object that is not an InvoiceListItem, so such comparisons
  /// reach the null check below and return false.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    return Equals(other as InvoiceListItem);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(InvoiceListItem other) {
    // A null argument is never equal, even to an item with all fields at their defaults.
    if (ReferenceEquals(other, null)) {
      return false;
    }
    // The same reference is equal to itself, which skips the field-by-field walk.
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Fields are compared in field-number order and the first difference returns false. String
    // fields use ordinal ==, so "ABC" and "abc" differ, and so do " 5" and "5".
    if (Id != other.Id) return false;
    if (Uid != other.Uid) return false;
    if (DocNum != other.DocNum) return false;
    if (IssueDate != other.IssueDate) return false;
    if (IssueTime != other.IssueTime) return false;
    if (DueDate != other.DueDate) return false;
    if (TransType != other.TransType) return false;
    if (PartnerId != other.PartnerId) return false;
    if (PartnerName != other.PartnerName) return false;
    if (CompName != other.CompName) return false;
    if (TaxNumber != other.TaxNumber) return false;
    if (TaxOffice != other.TaxOffice) return false;
    if (Phone != other.Phone) return false;
    if (Email != other.Email) return false;
    if (InvoiceAddress != other.InvoiceAddress) return false;
    if (InvoiceDistrict != other.InvoiceDistrict) return false;
    if (InvoiceCity != other.InvoiceCity) return false;
    if (InvoiceCountry != other.InvoiceCountry) return false;
    if (InvoicePostalCode != other.InvoicePostalCode) return false;
    if (DespatchAddress != other.DespatchAddress) return false;
    if (DespatchDistrict != other.DespatchDistrict) return false;
    if (DespatchCity != other.DespatchCity) return false;
    if (DespatchCountry != other.DespatchCountry) return false;
    if (DespatchPostalCode != other.DespatchPostalCode) return false;
    if (DespatchName != other.DespatchName) return false;
    if (CurCode != other.CurCode) return false;
    // Bitwise comparison keeps Equals consistent with the bitwise hash at the ExchRate line of
    // GetHashCode. A plain == would call NaN unequal to itself, and would treat 0.0 and -0.0 as
    // equal.
    if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(ExchRate, other.ExchRate)) return false;
    if (VatIncluded != other.VatIncluded) return false;
    if (PaymentTermId != other.PaymentTermId) return false;
    if (PaymentTermName != other.PaymentTermName) return false;
    if (SalesChannelId != other.SalesChannelId) return false;
    if (SalesChannelName != other.SalesChannelName) return false;
    if (OrderingId != other.OrderingId) return false;
    if (PosSessionId != other.PosSessionId) return false;
    if (DocNote != other.DocNote) return false;
    if (ShipperCompName != other.ShipperCompName) return false;
    if (TrackingCode != other.TrackingCode) return false;
    if (ShippingNote != other.ShippingNote) return false;
    if (PersonnelId != other.PersonnelId) return false;
    if (PartnerLabel != other.PartnerLabel) return false;
    if (GeneralLabel != other.GeneralLabel) return false;
    if (ResponsibilityCenter != other.ResponsibilityCenter) return false;
    if (ProjectCode != other.ProjectCode) return false;
    if (TaxExcTotalAmount != other.TaxExcTotalAmount) return false;
    if (TaxIncTotalAmount != other.TaxIncTotalAmount) return false;
    if (DiscountAmount != other.DiscountAmount) return false;
    if (TaxExcAmount != other.TaxExcAmount) return false;
    if (TaxAmount != other.TaxAmount) return false;
    if (TaxIncAmount != other.TaxIncAmount) return false;
    if (DocAmount != other.DocAmount) return false;
    // Payments compare equal only when both lists have the same count and each element equals its
    // counterpart at the same index. The same payments in a different order make the items
    // unequal.
    if(!payments_.Equals(other.payments_)) return false;
    if (PartnerCode != other.PartnerCode) return false;
    if (PayableAmount != other.PayableAmount) return false;
    if (ChargeAmount != other.ChargeAmount) return false;
    if (CalcVersion != other.CalcVersion) return false;
    if (PriceListUid != other.PriceListUid) return false;
    if (PriceListName != other.PriceListName) return false;
    // The static object.Equals treats two null unknown-field sets as equal and a null against a
    // non-null set as unequal. Otherwise it uses the set's own Equals.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    // XORs together the hash of every non-default field, starting from 1. Default fields are
    // skipped, which keeps the hash consistent with Equals. .NET randomizes string hashes per
    // process, so these values should not be stored or compared across runs.
    int hash = 1;
    if (Id != 0L) hash ^= Id.GetHashCode();
    if (Uid.Length != 0) hash ^= Uid.GetHashCode();
    if (DocNum.Length != 0) hash ^= DocNum.GetHashCode();
    if (IssueDate.Length != 0) hash ^= IssueDate.GetHashCode();
    if (IssueTime.Length != 0) hash ^= IssueTime.GetHashCode();
    if (DueDate.Length != 0) hash ^= DueDate.GetHashCode();
    if (TransType != 0) hash ^= TransType.GetHashCode();
    if (PartnerId != 0L) hash ^= PartnerId.GetHashCode();
    if (PartnerName.Length != 0) hash ^= PartnerName.GetHashCode();
    if (CompName.Length != 0) hash ^= CompName.GetHashCode();
    if (TaxNumber.Length != 0) hash ^= TaxNumber.GetHashCode();
    if (TaxOffice.Length != 0) hash ^= TaxOffice.GetHashCode();
    if (Phone.Length != 0) hash ^= Phone.GetHashCode();
    if (Email.Length != 0) hash ^= Email.GetHashCode();
    if (InvoiceAddress.Length != 0) hash ^= InvoiceAddress.GetHashCode();
    if (InvoiceDistrict.Length != 0) hash ^= InvoiceDistrict.GetHashCode();
    if (InvoiceCity.Length != 0) hash ^= InvoiceCity.GetHashCode();
    if (InvoiceCountry.Length != 0) hash ^= InvoiceCountry.GetHashCode();
    if (InvoicePostalCode.Length != 0) hash ^= InvoicePostalCode.GetHashCode();
    if (DespatchAddress.Length != 0) hash ^= DespatchAddress.GetHashCode();
    if (DespatchDistrict.Length != 0) hash ^= DespatchDistrict.GetHashCode();
    if (DespatchCity.Length != 0) hash ^= DespatchCity.GetHashCode();
    if (DespatchCountry.Length != 0) hash ^= DespatchCountry.GetHashCode();
    if (DespatchPostalCode.Length != 0) hash ^= DespatchPostalCode.GetHashCode();
    if (DespatchName.Length != 0) hash ^= DespatchName.GetHashCode();
    if (CurCode != 0) hash ^= CurCode.GetHashCode();
    // Uses the bitwise comparer's hash to match the bitwise test in Equals. Two equal ExchRate
    // values then always contribute the same bits.
    if (ExchRate != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(ExchRate);
    if (VatIncluded != false) hash ^= VatIncluded.GetHashCode();
    if (PaymentTermId != 0L) hash ^= PaymentTermId.GetHashCode();
    if (PaymentTermName.Length != 0) hash ^= PaymentTermName.GetHashCode();
    if (SalesChannelId != 0L) hash ^= SalesChannelId.GetHashCode();
    if (SalesChannelName.Length != 0) hash ^= SalesChannelName.GetHashCode();
    if (OrderingId != 0L) hash ^= OrderingId.GetHashCode();
    if (PosSessionId != 0L) hash ^= PosSessionId.GetHashCode();
    if (DocNote.Length != 0) hash ^= DocNote.GetHashCode();
    if (ShipperCompName.Length != 0) hash ^= ShipperCompName.GetHashCode();
    if (TrackingCode.Length != 0) hash ^= TrackingCode.GetHashCode();
    if (ShippingNote.Length != 0) hash ^= ShippingNote.GetHashCode();
    if (PersonnelId != 0L) hash ^= PersonnelId.GetHashCode();
    if (PartnerLabel.Length != 0) hash ^= PartnerLabel.GetHashCode();
    if (GeneralLabel.Length != 0) hash ^= GeneralLabel.GetHashCode();
    if (ResponsibilityCenter.Length != 0) hash ^= ResponsibilityCenter.GetHashCode();
    if (ProjectCode.Length != 0) hash ^= ProjectCode.GetHashCode();
    if (TaxExcTotalAmount.Length != 0) hash ^= TaxExcTotalAmount.GetHashCode();
    if (TaxIncTotalAmount.Length != 0) hash ^= TaxIncTotalAmount.GetHashCode();
    if (DiscountAmount.Length != 0) hash ^= DiscountAmount.GetHashCode();
    if (TaxExcAmount.Length != 0) hash ^= TaxExcAmount.GetHashCode();
    if (TaxAmount.Length != 0) hash ^= TaxAmount.GetHashCode();
    if (TaxIncAmount.Length != 0) hash ^= TaxIncAmount.GetHashCode();
    if (DocAmount.Length != 0) hash ^= DocAmount.GetHashCode();
    // The payments list always contributes its hash, even when empty. That is consistent, because
    // two empty lists hash the same.
    hash ^= payments_.GetHashCode();
    if (PartnerCode.Length != 0) hash ^= PartnerCode.GetHashCode();
    if (PayableAmount.Length != 0) hash ^= PayableAmount.GetHashCode();
    if (ChargeAmount.Length != 0) hash ^= ChargeAmount.GetHashCode();
    if (CalcVersion != 0) hash ^= CalcVersion.GetHashCode();
    if (PriceListUid.Length != 0) hash ^= PriceListUid.GetHashCode();
    if (PriceListName.Length != 0) hash ^= PriceListName.GetHashCode();
    // Unknown fields contribute only when present, matching Equals, where two null sets compare
    // equal.
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString() {
    // Produces the JSON diagnostic text. The DebuggerDisplay attribute on the class shows this
    // same string in the debugger.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    // WriteRawMessage routes back into InternalWriteTo through the IBufferMessage interface, so
    // all byte layout lives in that one method.
    output.WriteRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Each field is written only when it is not at its default. Id has tag (1 << 3) | 0 = 8. For
    // example, Id = 300 writes the bytes 8, 172, 2, because 300 as a varint is 172 (low seven bits
    // plus the continuation bit) followed by 2.
    if (Id != 0L) {
      output.WriteRawTag(8);
      output.WriteInt64(Id);
    }
    if (Uid.Length != 0) {
      // Tag 18 is (2 << 3) | 2, a length-delimited field. WriteString emits the UTF-8 byte count
      // and then the bytes, so "abc" becomes 18, 3, 'a', 'b', 'c'.
      output.WriteRawTag(18);
      output.WriteString(Uid);
    }
    if (DocNum.Length != 0) {
      output.WriteRawTag(26);
      output.WriteString(DocNum);
    }
    if (IssueDate.Length != 0) {
      output.WriteRawTag(34);
      output.WriteString(IssueDate);
    }
    if (IssueTime.Length != 0) {
      output.WriteRawTag(42);
      output.WriteString(IssueTime);
    }
    if (DueDate.Length != 0) {
      output.WriteRawTag(50);
      output.WriteString(DueDate);
    }
    if (TransType != 0) {
      output.WriteRawTag(56);
      output.WriteInt32(TransType);
    }
    if (PartnerId != 0L) {
      output.WriteRawTag(64);
      output.WriteInt64(PartnerId);
    }
    if (PartnerName.Length != 0) {
      output.WriteRawTag(74);
      output.WriteString(PartnerName);
    }
    if (CompName.Length != 0) {
      output.WriteRawTag(82);
      output.WriteString(CompName);
    }
    if (TaxNumber.Length != 0) {
      output.WriteRawTag(90);
      output.WriteString(TaxNumber);
    }
    if (TaxOffice.Length != 0) {
      output.WriteRawTag(98);
      output.WriteString(TaxOffice);
    }
    if (Phone.Length != 0) {
      output.WriteRawTag(106);
      output.WriteString(Phone);
    }
    if (Email.Length != 0) {
      output.WriteRawTag(114);
      output.WriteString(Email);
    }
    if (InvoiceAddress.Length != 0) {
      output.WriteRawTag(122);
      output.WriteString(InvoiceAddress);
    }
    if (InvoiceDistrict.Length != 0) {
      // From field 16 on the tag needs two varint bytes. (16 << 3) | 2 = 130 is written as 130, 1,
      // because 130 & 127 = 2 with the continuation bit gives 130, and 130 >> 7 gives 1.
      // InternalMergeFrom sees this pair as the single value 130.
      output.WriteRawTag(130, 1);
      output.WriteString(InvoiceDistrict);
    }
    if (InvoiceCity.Length != 0) {
      output.WriteRawTag(138, 1);
      output.WriteString(InvoiceCity);
    }
    if (InvoiceCountry.Length != 0) {
      output.WriteRawTag(146, 1);
      output.WriteString(InvoiceCountry);
    }
    if (InvoicePostalCode.Length != 0) {
      output.WriteRawTag(154, 1);
      output.WriteString(InvoicePostalCode);
    }
    if (DespatchAddress.Length != 0) {
      output.WriteRawTag(162, 1);
      output.WriteString(DespatchAddress);
    }
    if (DespatchDistrict.Length != 0) {
      output.WriteRawTag(170, 1);
      output.WriteString(DespatchDistrict);
    }
    if (DespatchCity.Length != 0) {
      output.WriteRawTag(178, 1);
      output.WriteString(DespatchCity);
    }
    if (DespatchCountry.Length != 0) {
      output.WriteRawTag(186, 1);
      output.WriteString(DespatchCountry);
    }
    if (DespatchPostalCode.Length != 0) {
      output.WriteRawTag(194, 1);
      output.WriteString(DespatchPostalCode);
    }
    if (DespatchName.Length != 0) {
      output.WriteRawTag(202, 1);
      output.WriteString(DespatchName);
    }
    if (CurCode != 0) {
      // Tag (26 << 3) | 0 = 208, written as 208, 1. Negative currency codes cost ten value bytes,
      // as with TransType.
      output.WriteRawTag(208, 1);
      output.WriteInt32(CurCode);
    }
    if (ExchRate != 0D) {
      // Tag (27 << 3) | 1 = 217 marks a fixed 64-bit value, written as 217, 1. The double then
      // goes out as 8 little-endian bytes regardless of its value, which matches the 2 + 8 in
      // CalculateSize.
      output.WriteRawTag(217, 1);
      output.WriteDouble(ExchRate);
    }
    if (VatIncluded != false) {
      // Tag (28 << 3) | 0 = 224. Only true reaches this point, so the value byte is always 1.
      output.WriteRawTag(224, 1);
      output.WriteBool(VatIncluded);
    }
    if (PaymentTermId != 0L) {
      output.WriteRawTag(232, 1);
      output.WriteInt64(PaymentTermId);
    }
    if (PaymentTermName.Length != 0) {
      output.WriteRawTag(242, 1);
      output.WriteString(PaymentTermName);
    }
    if (SalesChannelId != 0L) {
      output.WriteRawTag(248, 1);
      output.WriteInt64(SalesChannelId);
    }
    if (SalesChannelName.Length != 0) {
      // Field 32 crosses into the next second tag byte: (32 << 3) | 2 = 258, written as 130, 2.
      // Every field from 32 to 63 uses 2 as its second tag byte.
      output.WriteRawTag(130, 2);
      output.WriteString(SalesChannelName);
    }
    if (OrderingId != 0L) {
      output.WriteRawTag(136, 2);
      output.WriteInt64(OrderingId);
    }
    if (PosSessionId != 0L) {
      output.WriteRawTag(144, 2);
      output.WriteInt64(PosSessionId);
    }
    if (DocNote.Length != 0) {
      output.WriteRawTag(154, 2);
      output.WriteString(DocNote);
    }
    if (ShipperCompName.Length != 0) {
      output.WriteRawTag(162, 2);
      output.WriteString(ShipperCompName);
    }
    if (TrackingCode.Length != 0) {
      output.WriteRawTag(170, 2);
      output.WriteString(TrackingCode);
    }
    if (ShippingNote.Length != 0) {
      output.WriteRawTag(178, 2);
      output.WriteString(ShippingNote);
    }
    if (PersonnelId != 0L) {
      output.WriteRawTag(184, 2);
      output.WriteInt64(PersonnelId);
    }
    if (PartnerLabel.Length != 0) {
      output.WriteRawTag(194, 2);
      output.WriteString(PartnerLabel);
    }
    if (GeneralLabel.Length != 0) {
      output.WriteRawTag(202, 2);
      output.WriteString(GeneralLabel);
    }
    if (ResponsibilityCenter.Length != 0) {
      output.WriteRawTag(210, 2);
      output.WriteString(ResponsibilityCenter);
    }
    if (ProjectCode.Length != 0) {
      output.WriteRawTag(218, 2);
      output.WriteString(ProjectCode);
    }
    if (TaxExcTotalAmount.Length != 0) {
      output.WriteRawTag(226, 2);
      output.WriteString(TaxExcTotalAmount);
    }
    if (TaxIncTotalAmount.Length != 0) {
      output.WriteRawTag(234, 2);
      output.WriteString(TaxIncTotalAmount);
    }
    if (DiscountAmount.Length != 0) {
      output.WriteRawTag(242, 2);
      output.WriteString(DiscountAmount);
    }
    if (TaxExcAmount.Length != 0) {
      output.WriteRawTag(250, 2);
      output.WriteString(TaxExcAmount);
    }
    if (TaxAmount.Length != 0) {
      // Field 48: (48 << 3) | 2 = 386, written as 130, 3. The second byte becomes 3 from field 48
      // on.
      output.WriteRawTag(130, 3);
      output.WriteString(TaxAmount);
    }
    if (TaxIncAmount.Length != 0) {
      output.WriteRawTag(138, 3);
      output.WriteString(TaxIncAmount);
    }
    if (DocAmount.Length != 0) {
      output.WriteRawTag(146, 3);
      output.WriteString(DocAmount);
    }
    // Each payment is written with tag 410, then its length, then its encoded body. An empty list
    // writes nothing. Placing the list between DocAmount (50) and PartnerCode (52) keeps the
    // output in field-number order.
    payments_.WriteTo(ref output, _repeated_payments_codec);
    if (PartnerCode.Length != 0) {
      output.WriteRawTag(162, 3);
      output.WriteString(PartnerCode);
    }
    if (PayableAmount.Length != 0) {
      output.WriteRawTag(170, 3);
      output.WriteString(PayableAmount);
    }
    if (ChargeAmount.Length != 0) {
      output.WriteRawTag(178, 3);
      output.WriteString(ChargeAmount);
    }
    if (CalcVersion != 0) {
      // Tag 440 for field 55, written as 184, 3. Zero is skipped, as it is for the other numeric
      // fields.
      output.WriteRawTag(184, 3);
      output.WriteInt32(CalcVersion);
    }
    if (PriceListUid.Length != 0) {
      output.WriteRawTag(194, 3);
      output.WriteString(PriceListUid);
    }
    if (PriceListName.Length != 0) {
      output.WriteRawTag(202, 3);
      output.WriteString(PriceListName);
    }
    if (_unknownFields != null) {
      // Unknown fields go out last, after all known fields. This lets data from a newer schema
      // survive a read-then-write pass through this class.
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    // Must give exactly the byte count that InternalWriteTo produces, using the same skip
    // conditions and the same tag widths. If the two disagree, writing into a buffer sized from
    // this result fails or leaves bytes unused.
    int size = 0;
    if (Id != 0L) {
      // One tag byte plus the varint size. For Id = 300 that is 1 + 2 = 3, matching the three
      // bytes written. A negative Id takes 1 + 10 = 11.
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(Id);
    }
    if (Uid.Length != 0) {
      // ComputeStringSize counts the length prefix plus the UTF-8 bytes. "abc" gives 1 + 3 = 4, so
      // with the tag the field costs 5. A string with 200 UTF-8 bytes needs a two-byte length
      // prefix, for 1 + 2 + 200 = 203.
      size += 1 + pb::CodedOutputStream.ComputeStringSize(Uid);
    }
    if (DocNum.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(DocNum);
    }
    if (IssueDate.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(IssueDate);
    }
    if (IssueTime.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(IssueTime);
    }
    if (DueDate.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(DueDate);
    }
    if (TransType != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(TransType);
    }
    if (PartnerId != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(PartnerId);
    }
    if (PartnerName.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(PartnerName);
    }
    if (CompName.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(CompName);
    }
    if (TaxNumber.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(TaxNumber);
    }
    if (TaxOffice.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(TaxOffice);
    }
    if (Phone.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(Phone);
    }
    if (Email.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(Email);
    }
    if (InvoiceAddress.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(InvoiceAddress);
    }
    if (InvoiceDistrict.Length != 0) {
      // Two tag bytes from field 16 on, matching the 130, 1 style pairs written in
      // InternalWriteTo.
      size += 2 + pb::CodedOutputStream.ComputeStringSize(InvoiceDistrict);
    }
    if (InvoiceCity.Length != 0) {
      size += 2 + pb::CodedOutputStream.ComputeStringSize(InvoiceCity);
    }
    if (InvoiceCountry.Length != 0) {
      size += 2 + pb::CodedOutputStream.ComputeStringSize(InvoiceCountry);
    }
    if (InvoicePostalCode.Length != 0) {
      size += 2 + pb::CodedOutputStream.ComputeStringSize(InvoicePostalCode);
    }
    if (DespatchAddress.Length != 0) {
      size += 2 + pb::CodedOutputStream.ComputeStringSize(DespatchAddress);
    }
    if (DespatchDistrict.Length != 0) {
      size += 2 + pb::CodedOutputStream.ComputeStringSize(DespatchDistrict);
    }
    if (DespatchCity.Length != 0) {
      size += 2 + pb::CodedOutputStream.ComputeStringSize(DespatchCity);
    }
    if (DespatchCountry.Length != 0) {
      size += 2 + pb::CodedOutputStream.ComputeStringSize(DespatchCountry);
    }
    if (DespatchPostalCode.Length != 0) {
      size += 2 + pb::CodedOutputStream.ComputeStringSize(DespatchPostalCode);
    }
    if (DespatchName.Length != 0) {
      size += 2 + pb::CodedOutputStream.ComputeStringSize(DespatchName);
    }
    if (CurCode != 0) {
      size += 2 + pb::CodedOutputStream.ComputeInt32Size(CurCode);
    }
    if (ExchRate != 0D) {
      // The fixed64 double always takes 8 bytes, plus its two tag bytes, so the value does not
      // change the size.
      size += 2 + 8;
    }
    if (VatIncluded != false) {
      // Two tag bytes plus one value byte, since only true is written and it is encoded as 1.
      size += 2 + 1;
    }
    if (PaymentTermId != 0L) {
      size += 2 + pb::CodedOutputStream.ComputeInt64Size(PaymentTermId);
    }
    if (PaymentTermName.Length != 0) {
      size += 2 + pb::CodedOutputStream.ComputeStringSize(PaymentTermName);
    }
    if (SalesChannelId != 0L) {
      size += 2 + pb::CodedOutputStream.ComputeInt64Size(SalesChannelId);
    }
    if (SalesChannelName.Length != 0) {
      size += 2 + pb::CodedOutputStream.ComputeStringSize(SalesChannelName);
    }
    if (OrderingId != 0L) {
      size += 2 + pb::CodedOutputStream.ComputeInt64Size(OrderingId);
    }
    if (PosSessionId != 0L) {
      size += 2 + pb::CodedOutputStream.ComputeInt64Size(PosSessionId);
    }
    if (DocNote.Length != 0) {
      size += 2 + pb::CodedOutputStream.ComputeStringSize(DocNote);
    }
    if (ShipperCompName.Length != 0) {
      size += 2 + pb::CodedOutputStream.ComputeStringSize(ShipperCompName);
    }
    if (TrackingCode.Length != 0) {
      size += 2 + pb::CodedOutputStream.ComputeStringSize(TrackingCode);
    }
    if (ShippingNote.Length != 0) {
      size += 2 + pb::CodedOutputStream.ComputeStringSize(ShippingNote);
    }
    if (PersonnelId != 0L) {
      size += 2 + pb::CodedOutputStream.ComputeInt64Size(PersonnelId);
    }
    if (PartnerLabel.Length != 0) {
      size += 2 + pb::CodedOutputStream.ComputeStringSize(PartnerLabel);
    }
    if (GeneralLabel.Length != 0) {
      size += 2 + pb::CodedOutputStream.ComputeStringSize(GeneralLabel);
    }
    if (ResponsibilityCenter.Length != 0) {
      size += 2 + pb::CodedOutputStream.ComputeStringSize(ResponsibilityCenter);
    }
    if (ProjectCode.Length != 0) {
      size += 2 + pb::CodedOutputStream.ComputeStringSize(ProjectCode);
    }
    if (TaxExcTotalAmount.Length != 0) {
      size += 2 + pb::CodedOutputStream.ComputeStringSize(TaxExcTotalAmount);
    }
    if (TaxIncTotalAmount.Length != 0) {
      size += 2 + pb::CodedOutputStream.ComputeStringSize(TaxIncTotalAmount);
    }
    if (DiscountAmount.Length != 0) {
      size += 2 + pb::CodedOutputStream.ComputeStringSize(DiscountAmount);
    }
    if (TaxExcAmount.Length != 0) {
      size += 2 + pb::CodedOutputStream.ComputeStringSize(TaxExcAmount);
    }
    if (TaxAmount.Length != 0) {
      size += 2 + pb::CodedOutputStream.ComputeStringSize(TaxAmount);
    }
    if (TaxIncAmount.Length != 0) {
      size += 2 + pb::CodedOutputStream.ComputeStringSize(TaxIncAmount);
    }
    if (DocAmount.Length != 0) {
      size += 2 + pb::CodedOutputStream.ComputeStringSize(DocAmount);
    }
    // The codec adds tag, length prefix and body size for each payment. Three payments of 10 body
    // bytes each give 3 × (2 + 1 + 10) = 39.
    size += payments_.CalculateSize(_repeated_payments_codec);
    if (PartnerCode.Length != 0) {
      size += 2 + pb::CodedOutputStream.ComputeStringSize(PartnerCode);
    }
    if (PayableAmount.Length != 0) {
      size += 2 + pb::CodedOutputStream.ComputeStringSize(PayableAmount);
    }
    if (ChargeAmount.Length != 0) {
      size += 2 + pb::CodedOutputStream.ComputeStringSize(ChargeAmount);
    }
    if (CalcVersion != 0) {
      size += 2 + pb::CodedOutputStream.ComputeInt32Size(CalcVersion);
    }
    if (PriceListUid.Length != 0) {
      size += 2 + pb::CodedOutputStream.ComputeStringSize(PriceListUid);
    }
    if (PriceListName.Length != 0) {
      size += 2 + pb::CodedOutputStream.ComputeStringSize(PriceListName);
    }
    if (_unknownFields != null) {
      // Adds the exact bytes the unknown fields will re-emit at the end of InternalWriteTo.
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(InvoiceListItem other) {
    // Merging from null leaves this item unchanged instead of throwing.
    if (other == null) {
      return;
    }
    // A value from other is taken only when it is non-default. A 0 or an empty string in other
    // never clears a value here. For example, merging an item with Id 0 into one with Id 5 keeps
    // 5, while Id 7 replaces it.
    if (other.Id != 0L) {
      Id = other.Id;
    }
    if (other.Uid.Length != 0) {
      Uid = other.Uid;
    }
    if (other.DocNum.Length != 0) {
      DocNum = other.DocNum;
    }
    if (other.IssueDate.Length != 0) {
      IssueDate = other.IssueDate;
    }
    if (other.IssueTime.Length != 0) {
      IssueTime = other.IssueTime;
    }
    if (other.DueDate.Length != 0) {
      DueDate = other.DueDate;
    }
    if (other.TransType != 0) {
      TransType = other.TransType;
    }
    if (other.PartnerId != 0L) {
      PartnerId = other.PartnerId;
    }
    if (other.PartnerName.Length != 0) {
      PartnerName = other.PartnerName;
    }
    if (other.CompName.Length != 0) {
      CompName = other.CompName;
    }
    if (other.TaxNumber.Length != 0) {
      TaxNumber = other.TaxNumber;
    }
    if (other.TaxOffice.Length != 0) {
      TaxOffice = other.TaxOffice;
    }
    if (other.Phone.Length != 0) {
      Phone = other.Phone;
    }
    if (other.Email.Length != 0) {
      Email = other.Email;
    }
    if (other.InvoiceAddress.Length != 0) {
      InvoiceAddress = other.InvoiceAddress;
    }
    if (other.InvoiceDistrict.Length != 0) {
      InvoiceDistrict = other.InvoiceDistrict;
    }
    if (other.InvoiceCity.Length != 0) {
      InvoiceCity = other.InvoiceCity;
    }
    if (other.InvoiceCountry.Length != 0) {
      InvoiceCountry = other.InvoiceCountry;
    }
    if (other.InvoicePostalCode.Length != 0) {
      InvoicePostalCode = other.InvoicePostalCode;
    }
    if (other.DespatchAddress.Length != 0) {
      DespatchAddress = other.DespatchAddress;
    }
    if (other.DespatchDistrict.Length != 0) {
      DespatchDistrict = other.DespatchDistrict;
    }
    if (other.DespatchCity.Length != 0) {
      DespatchCity = other.DespatchCity;
    }
    if (other.DespatchCountry.Length != 0) {
      DespatchCountry = other.DespatchCountry;
    }
    if (other.DespatchPostalCode.Length != 0) {
      DespatchPostalCode = other.DespatchPostalCode;
    }
    if (other.DespatchName.Length != 0) {
      DespatchName = other.DespatchName;
    }
    if (other.CurCode != 0) {
      CurCode = other.CurCode;
    }
    // Any non-zero rate, including NaN, replaces the current rate. A rate of 0 leaves the current
    // one in place.
    if (other.ExchRate != 0D) {
      ExchRate = other.ExchRate;
    }
    // Only a true value is copied, so merging can turn VatIncluded on but never off.
    if (other.VatIncluded != false) {
      VatIncluded = other.VatIncluded;
    }
    if (other.PaymentTermId != 0L) {
      PaymentTermId = other.PaymentTermId;
    }
    if (other.PaymentTermName.Length != 0) {
      PaymentTermName = other.PaymentTermName;
    }
    if (other.SalesChannelId != 0L) {
      SalesChannelId = other.SalesChannelId;
    }
    if (other.SalesChannelName.Length != 0) {
      SalesChannelName = other.SalesChannelName;
    }
    if (other.OrderingId != 0L) {
      OrderingId = other.OrderingId;
    }
    if (other.PosSessionId != 0L) {
      PosSessionId = other.PosSessionId;
    }
    if (other.DocNote.Length != 0) {
      DocNote = other.DocNote;
    }
    if (other.ShipperCompName.Length != 0) {
      ShipperCompName = other.ShipperCompName;
    }
    if (other.TrackingCode.Length != 0) {
      TrackingCode = other.TrackingCode;
    }
    if (other.ShippingNote.Length != 0) {
      ShippingNote = other.ShippingNote;
    }
    if (other.PersonnelId != 0L) {
      PersonnelId = other.PersonnelId;
    }
    if (other.PartnerLabel.Length != 0) {
      PartnerLabel = other.PartnerLabel;
    }
    if (other.GeneralLabel.Length != 0) {
      GeneralLabel = other.GeneralLabel;
    }
    if (other.ResponsibilityCenter.Length != 0) {
      ResponsibilityCenter = other.ResponsibilityCenter;
    }
    if (other.ProjectCode.Length != 0) {
      ProjectCode = other.ProjectCode;
    }
    if (other.TaxExcTotalAmount.Length != 0) {
      TaxExcTotalAmount = other.TaxExcTotalAmount;
    }
    if (other.TaxIncTotalAmount.Length != 0) {
      TaxIncTotalAmount = other.TaxIncTotalAmount;
    }
    if (other.DiscountAmount.Length != 0) {
      DiscountAmount = other.DiscountAmount;
    }
    if (other.TaxExcAmount.Length != 0) {
      TaxExcAmount = other.TaxExcAmount;
    }
    if (other.TaxAmount.Length != 0) {
      TaxAmount = other.TaxAmount;
    }
    if (other.TaxIncAmount.Length != 0) {
      TaxIncAmount = other.TaxIncAmount;
    }
    if (other.DocAmount.Length != 0) {
      DocAmount = other.DocAmount;
    }
    // Payments are appended, not replaced. If this item has 2 payments and other has 3, the result
    // has 5, in that order.
    payments_.Add(other.payments_);
    if (other.PartnerCode.Length != 0) {
      PartnerCode = other.PartnerCode;
    }
    if (other.PayableAmount.Length != 0) {
      PayableAmount = other.PayableAmount;
    }
    if (other.ChargeAmount.Length != 0) {
      ChargeAmount = other.ChargeAmount;
    }
    if (other.CalcVersion != 0) {
      CalcVersion = other.CalcVersion;
    }
    if (other.PriceListUid.Length != 0) {
      PriceListUid = other.PriceListUid;
    }
    if (other.PriceListName.Length != 0) {
      PriceListName = other.PriceListName;
    }
    // Unknown fields from both items are combined, so neither side's unrecognised data is lost.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    // ReadRawMessage routes into InternalMergeFrom. Values read from the stream are merged into
    // the existing state, so reading into a used instance keeps its old values and adds to its
    // payments; a new instance or Parser gives a fresh result.
    input.ReadRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag returns 0 at the end of the input or of the current length limit, which ends the
    // loop. That is how the body of a nested or top-level message ends.
    while ((tag = input.ReadTag()) != 0) {
      // The low three bits of a tag give the wire type, and 4 marks an end group. Returning here
      // hands that tag back to whoever is parsing the enclosing group.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      // Each case is a full tag value, combining field number and wire type. A known field number
      // sent with another wire type does not match any case. For example, field 1 sent
      // length-delimited arrives as tag 10 and falls to default.
      switch(tag) {
          default:
            // Unrecognised tags are read and stored in the unknown-field set rather than skipped.
            // InternalWriteTo later writes them back unchanged. Listing default first has no
            // effect on which case matches.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // If a scalar field appears more than once in the stream, each read overwrites the
            // last, so the final occurrence wins.
            Id = input.ReadInt64();
            break;
          }
          case 18: {
            // ReadString decodes the UTF-8 bytes, and the value goes through the Uid setter. The
            // reader never returns null, so the setter's null check does not fire during parsing.
            Uid = input.ReadString();
            break;
          }
          case 26: {
            DocNum = input.ReadString();
            break;
          }
          case 34: {
            IssueDate = input.ReadString();
            break;
          }
          case 42: {
            IssueTime = input.ReadString();
            break;
          }
          case 50: {
            DueDate = input.ReadString();
            break;
          }
          case 56: {
            TransType = input.ReadInt32();
            break;
          }
          case 64: {
            PartnerId = input.ReadInt64();
            break;
          }
          case 74: {
            PartnerName = input.ReadString();
            break;
          }
          case 82: {
            CompName = input.ReadString();
            break;
          }
          case 90: {
            TaxNumber = input.ReadString();
            break;
          }
          case 98: {
            TaxOffice = input.ReadString();
            break;
          }
          case 106: {
            Phone = input.ReadString();
            break;
          }
          case 114: {
            Email = input.ReadString();
            break;
          }
          case 122: {
            InvoiceAddress = input.ReadString();
            break;
          }
          // Tag 130 is the decoded value of the two bytes 130, 1, meaning field 16
          // length-delimited. Cases from here on all come from two-byte tags.
          case 130: {
            InvoiceDistrict = input.ReadString();
            break;
          }
          case 138: {
            InvoiceCity = input.ReadString();
            break;
          }
          case 146: {
            InvoiceCountry = input.ReadString();
            break;
          }
          case 154: {
            InvoicePostalCode = input.ReadString();
            break;
          }
          case 162: {
            DespatchAddress = input.ReadString();
            break;
          }
          case 170: {
            DespatchDistrict = input.ReadString();
            break;
          }
          case 178: {
            DespatchCity = input.ReadString();
            break;
          }
          case 186: {
            DespatchCountry = input.ReadString();
            break;
          }
          case 194: {
            DespatchPostalCode = input.ReadString();
            break;
          }
          case 202: {
            DespatchName = input.ReadString();
            break;
          }
          case 208: {
            CurCode = input.ReadInt32();
            break;
          }
          case 217: {
            // Tag 217 is field 27 with wire type 1. ReadDouble takes the next 8 bytes as a
            // little-endian double.
            ExchRate = input.ReadDouble();
            break;
          }
          case 224: {
            // Reads a varint, and any non-zero value becomes true. A sender that writes 2 still
            // yields true, and re-encoding then writes 1.
            VatIncluded = input.ReadBool();
            break;
          }
          case 232: {
            PaymentTermId = input.ReadInt64();
            break;
          }
          case 242: {
            PaymentTermName = input.ReadString();
            break;
          }
          case 248: {
            SalesChannelId = input.ReadInt64();
            break;
          }
          case 258: {
            SalesChannelName = input.ReadString();
            break;
          }
          case 264: {
            OrderingId = input.ReadInt64();
            break;
          }
          case 272: {
            PosSessionId = input.ReadInt64();
            break;
          }
          case 282: {
            DocNote = input.ReadString();
            break;
          }
          case 290: {
            ShipperCompName = input.ReadString();
            break;
          }
          case 298: {
            TrackingCode = input.ReadString();
            break;
          }
          case 306: {
            ShippingNote = input.ReadString();
            break;
          }
          case 312: {
            PersonnelId = input.ReadInt64();
            break;
          }
          case 322: {
            PartnerLabel = input.ReadString();
            break;
          }
          case 330: {
            GeneralLabel = input.ReadString();
            break;
          }
          case 338: {
            ResponsibilityCenter = input.ReadString();
            break;
          }
          case 346: {
            ProjectCode = input.ReadString();
            break;
          }
          case 354: {
            TaxExcTotalAmount = input.ReadString();
            break;
          }
          case 362: {
            TaxIncTotalAmount = input.ReadString();
            break;
          }
          case 370: {
            DiscountAmount = input.ReadString();
            break;
          }
          case 378: {
            TaxExcAmount = input.ReadString();
            break;
          }
          case 386: {
            TaxAmount = input.ReadString();
            break;
          }
          case 394: {
            TaxIncAmount = input.ReadString();
            break;
          }
          case 402: {
            DocAmount = input.ReadString();
            break;
          }
          case 410: {
            // Each tag-410 occurrence decodes one DocumentPayment and appends it. Payments spread
            // across several places in the stream therefore all end up in the list, in arrival
            // order.
            payments_.AddEntriesFrom(ref input, _repeated_payments_codec);
            break;
          }
          case 418: {
            PartnerCode = input.ReadString();
            break;
          }
          case 426: {
            PayableAmount = input.ReadString();
            break;
          }
          case 434: {
            ChargeAmount = input.ReadString();
            break;
          }
          case 440: {
            // The last field read as an int32 varint. A value encoded in ten bytes, as a negative
            // int32 is on the wire, is read back to the same negative number.
            CalcVersion = input.ReadInt32();
            break;
          }
          case 450: {
            PriceListUid = input.ReadString();
            break;
          }
          case 458: {
            // The highest known tag. Anything above it, or any tag not listed, goes through the
            // default branch into the unknown fields.
            PriceListName = input.ReadString();
            break;
          }
        }
    }
  }
}

#endregion


#endregion Designer generated code
