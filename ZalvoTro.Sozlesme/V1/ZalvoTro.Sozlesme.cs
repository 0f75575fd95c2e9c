/*
 * Carries one order-header update as twenty-four text fields and one 64-bit number, and converts
 * it to and from the Protocol Buffers binary format. Every string starts as "" and refuses null,
 * and PersonnelId starts at 0. These defaults count as "not set": the writer and the size
 * calculator skip them, the merge ignores them, and the hash leaves them out. Bytes come in
 * through Parser, which builds an empty instance and fills it through InternalMergeFrom, and
 * WriteTo goes out through InternalWriteTo, whose output CalculateSize must predict exactly. Tags
 * the reader does not recognise are kept in _unknownFields and written back after the known
 * fields.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace ZalvoTro.Sozlesme.V1;

#region Messages
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed partial class OrderHeaderUpdateInput : pb::IMessage<OrderHeaderUpdateInput>
    , pb::IBufferMessage
{
  /// <summary>
  /// Shared decoding entry point. Its factory gives the library a fresh empty instance each time,
  /// and the library then fills it through InternalMergeFrom, so two parsed messages never share
  /// state.
  /// </summary>
  private static readonly pb::MessageParser<OrderHeaderUpdateInput> _parser = new pb::MessageParser<OrderHeaderUpdateInput>(() => new OrderHeaderUpdateInput());
  /// <summary>
  /// Stays null until the reader meets a tag it does not map to a property. Null therefore means
  /// "nothing unknown", and it is checked before hashing, sizing and writing. Keeping these fields
  /// lets data from a sender with a wider schema pass through this type and be written out again
  /// without loss.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  /// <summary>
  /// Usual decoding path: Parser.ParseFrom on a byte array or stream returns a new message already
  /// filled from the input.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public static pb::MessageParser<OrderHeaderUpdateInput> Parser { get { return _parser; } }

  /// <summary>
  /// Looked up by index in the message list of the EvrakReflection file descriptor, not by name.
  /// Reflection-based tools such as JsonFormatter, used by ToString, read the field names and
  /// numbers from it.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public static pbr::MessageDescriptor Descriptor {
    get { return global::ZalvoTro.Sozlesme.V1.EvrakReflection.Descriptor.MessageTypes[90]; }
  }

  /// <summary>
  /// Explicit interface member, so that code holding only an IMessage reaches the same static
  /// descriptor.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  /// <summary>
  /// Leaves every string at "", PersonnelId at 0 and _unknownFields at null, so a new instance
  /// equals any other fresh instance and serialises to zero bytes.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public OrderHeaderUpdateInput() {
  }

  /// <summary>
  /// Used by Clone. Strings are immutable, so copying the references already gives an independent
  /// value. The unknown field set is mutable, so it is cloned instead of shared.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public OrderHeaderUpdateInput(OrderHeaderUpdateInput other) : this() {
    partnerName_ = other.partnerName_;
    compName_ = other.compName_;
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
    docNote_ = other.docNote_;
    shipperCompName_ = other.shipperCompName_;
    trackingCode_ = other.trackingCode_;
    shippingNote_ = other.shippingNote_;
    dueDate_ = other.dueDate_;
    partnerLabel_ = other.partnerLabel_;
    generalLabel_ = other.generalLabel_;
    responsibilityCenter_ = other.responsibilityCenter_;
    projectCode_ = other.projectCode_;
    personnelId_ = other.personnelId_;
    // A deep copy of the unknown set, so later merges into the copy do not reach back into the
    // source message.
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public OrderHeaderUpdateInput Clone() {
    // The result is equal to this message under Equals but is a separate object, and changing one
    // afterwards does not affect the other.
    return new OrderHeaderUpdateInput(this);
  }

  /// <summary>Field number for the "PartnerName" field.</summary>
  public const int PartnerNameFieldNumber = 1;
  /// <summary>
  /// Starts as "" rather than null, and the setter keeps it non-null. Because of this, every Length
  /// check in this class runs without a null test. The same rule holds for each string field below.
  /// </summary>
  private string partnerName_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public string PartnerName {
    get { return partnerName_; }
    set {
      // CheckNotNull throws ArgumentNullException for null, so a field is cleared by assigning "".
      // That empty value is then treated as absent when writing and merging.
      partnerName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "CompName" field.</summary>
  public const int CompNameFieldNumber = 2;
  private string compName_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public string CompName {
    get { return compName_; }
    set {
      compName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "Phone" field.</summary>
  public const int PhoneFieldNumber = 3;
  private string phone_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public string Phone {
    get { return phone_; }
    set {
      phone_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "Email" field.</summary>
  public const int EmailFieldNumber = 4;
  private string email_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public string Email {
    get { return email_; }
    set {
      email_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "InvoiceAddress" field.</summary>
  public const int InvoiceAddressFieldNumber = 5;
  private string invoiceAddress_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public string InvoiceAddress {
    get { return invoiceAddress_; }
    set {
      invoiceAddress_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "InvoiceDistrict" field.</summary>
  public const int InvoiceDistrictFieldNumber = 6;
  private string invoiceDistrict_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public string InvoiceDistrict {
    get { return invoiceDistrict_; }
    set {
      invoiceDistrict_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "InvoiceCity" field.</summary>
  public const int InvoiceCityFieldNumber = 7;
  private string invoiceCity_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public string InvoiceCity {
    get { return invoiceCity_; }
    set {
      invoiceCity_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "InvoiceCountry" field.</summary>
  public const int InvoiceCountryFieldNumber = 8;
  private string invoiceCountry_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public string InvoiceCountry {
    get { return invoiceCountry_; }
    set {
      invoiceCountry_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "InvoicePostalCode" field.</summary>
  public const int InvoicePostalCodeFieldNumber = 9;
  private string invoicePostalCode_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public string InvoicePostalCode {
    get { return invoicePostalCode_; }
    set {
      invoicePostalCode_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "DespatchAddress" field.</summary>
  public const int DespatchAddressFieldNumber = 10;
  private string despatchAddress_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public string DespatchAddress {
    get { return despatchAddress_; }
    set {
      despatchAddress_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "DespatchDistrict" field.</summary>
  public const int DespatchDistrictFieldNumber = 11;
  private string despatchDistrict_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public string DespatchDistrict {
    get { return despatchDistrict_; }
    set {
      despatchDistrict_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "DespatchCity" field.</summary>
  public const int DespatchCityFieldNumber = 12;
  private string despatchCity_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public string DespatchCity {
    get { return despatchCity_; }
    set {
      despatchCity_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "DespatchCountry" field.</summary>
  public const int DespatchCountryFieldNumber = 13;
  private string despatchCountry_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public string DespatchCountry {
    get { return despatchCountry_; }
    set {
      despatchCountry_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "DespatchPostalCode" field.</summary>
  public const int DespatchPostalCodeFieldNumber = 14;
  private string despatchPostalCode_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public string DespatchPostalCode {
    get { return despatchPostalCode_; }
    set {
      despatchPostalCode_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "DespatchName" field.</summary>
  public const int DespatchNameFieldNumber = 15;
  private string despatchName_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public string DespatchName {
    get { return despatchName_; }
    set {
      despatchName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "DocNote" field.</summary>
  public const int DocNoteFieldNumber = 16;
  /// <summary>
  /// Field 16 is the first number whose tag no longer fits in one byte, so this field and every
  /// later one cost two tag bytes on the wire.
  /// </summary>
  private string docNote_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public string DocNote {
    get { return docNote_; }
    set {
      docNote_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "ShipperCompName" field.</summary>
  public const int ShipperCompNameFieldNumber = 17;
  private string shipperCompName_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public string ShipperCompName {
    get { return shipperCompName_; }
    set {
      shipperCompName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "TrackingCode" field.</summary>
  public const int TrackingCodeFieldNumber = 18;
  private string trackingCode_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public string TrackingCode {
    get { return trackingCode_; }
    set {
      trackingCode_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "ShippingNote" field.</summary>
  public const int ShippingNoteFieldNumber = 19;
  private string shippingNote_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public string ShippingNote {
    get { return shippingNote_; }
    set {
      shippingNote_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "DueDate" field.</summary>
  public const int DueDateFieldNumber = 20;
  private string dueDate_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public string DueDate {
    get { return dueDate_; }
    set {
      // Kept as free text. The setter checks only for null, so no date format is enforced here,
      // and "2x" is stored and sent as given.
      dueDate_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "PartnerLabel" field.</summary>
  public const int PartnerLabelFieldNumber = 21;
  private string partnerLabel_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public string PartnerLabel {
    get { return partnerLabel_; }
    set {
      partnerLabel_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "GeneralLabel" field.</summary>
  public const int GeneralLabelFieldNumber = 22;
  private string generalLabel_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public string GeneralLabel {
    get { return generalLabel_; }
    set {
      generalLabel_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "ResponsibilityCenter" field.</summary>
  public const int ResponsibilityCenterFieldNumber = 23;
  private string responsibilityCenter_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public string ResponsibilityCenter {
    get { return responsibilityCenter_; }
    set {
      responsibilityCenter_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "ProjectCode" field.</summary>
  public const int ProjectCodeFieldNumber = 24;
  private string projectCode_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public string ProjectCode {
    get { return projectCode_; }
    set {
      projectCode_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "PersonnelId" field.</summary>
  public const int PersonnelIdFieldNumber = 25;
  /// <summary>
  /// Plain long with default 0 and no null check. Because the writer skips 0, an id of 0 cannot be
  /// told apart from an id that was never sent.
  /// </summary>
  private long personnelId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public long PersonnelId {
    get { return personnelId_; }
    set {
      // Any value is accepted, including negative ones, which cost ten bytes on the wire.
      personnelId_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public override bool Equals(object other) {
    // The as cast yields null both for null and for any other type, so the typed overload returns
    // false in both cases.
    return Equals(other as OrderHeaderUpdateInput);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public bool Equals(OrderHeaderUpdateInput other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    // Same-reference shortcut: a message always equals itself, without comparing its fields.
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // The string != operator compares ordinally and is case-sensitive, so "Abc" and "abc" differ.
    // The checks follow field-number order, and the first difference returns false.
    if (PartnerName != other.PartnerName) return false;
    if (CompName != other.CompName) return false;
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
    if (DocNote != other.DocNote) return false;
    if (ShipperCompName != other.ShipperCompName) return false;
    if (TrackingCode != other.TrackingCode) return false;
    if (ShippingNote != other.ShippingNote) return false;
    if (DueDate != other.DueDate) return false;
    if (PartnerLabel != other.PartnerLabel) return false;
    if (GeneralLabel != other.GeneralLabel) return false;
    if (ResponsibilityCenter != other.ResponsibilityCenter) return false;
    if (ProjectCode != other.ProjectCode) return false;
    if (PersonnelId != other.PersonnelId) return false;
    // The static object.Equals returns true when both sets are null and false when only one is.
    // Otherwise it uses UnknownFieldSet's own equality, so two messages that differ only in
    // unrecognised data are not equal.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public override int GetHashCode() {
    // Starts at 1 and XORs in the hash of each non-default field, so a message with all defaults
    // and no unknown fields hashes to 1. Skipping defaults stays consistent with Equals, because
    // equal messages have the same non-default fields. String hashes in .NET are randomised per
    // process, so this value must not be stored or sent elsewhere.
    int hash = 1;
    if (PartnerName.Length != 0) hash ^= PartnerName.GetHashCode();
    if (CompName.Length != 0) hash ^= CompName.GetHashCode();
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
    if (DocNote.Length != 0) hash ^= DocNote.GetHashCode();
    if (ShipperCompName.Length != 0) hash ^= ShipperCompName.GetHashCode();
    if (TrackingCode.Length != 0) hash ^= TrackingCode.GetHashCode();
    if (ShippingNote.Length != 0) hash ^= ShippingNote.GetHashCode();
    if (DueDate.Length != 0) hash ^= DueDate.GetHashCode();
    if (PartnerLabel.Length != 0) hash ^= PartnerLabel.GetHashCode();
    if (GeneralLabel.Length != 0) hash ^= GeneralLabel.GetHashCode();
    if (ResponsibilityCenter.Length != 0) hash ^= ResponsibilityCenter.GetHashCode();
    if (ProjectCode.Length != 0) hash ^= ProjectCode.GetHashCode();
    if (PersonnelId != 0L) hash ^= PersonnelId.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public override string ToString() {
    // Returns JSON text meant for reading while debugging. The class's DebuggerDisplay attribute
    // shows this string in the debugger.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public void WriteTo(pb::CodedOutputStream output) {
  // WriteRawMessage routes into InternalWriteTo through IBufferMessage, so the per-field writing
  // logic exists only in that one method.
  output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Fields are written in ascending number order, and only when non-default. Each tag is (field
    // number << 3) | wire type. Strings use wire type 2, length-delimited, so field 1 gives 1*8+2
    // = 10. WriteString then adds a varint byte length followed by the UTF-8 bytes.
    if (PartnerName.Length != 0) {
      output.WriteRawTag(10);
      output.WriteString(PartnerName);
    }
    if (CompName.Length != 0) {
      output.WriteRawTag(18);
      output.WriteString(CompName);
    }
    if (Phone.Length != 0) {
      output.WriteRawTag(26);
      output.WriteString(Phone);
    }
    if (Email.Length != 0) {
      output.WriteRawTag(34);
      output.WriteString(Email);
    }
    if (InvoiceAddress.Length != 0) {
      output.WriteRawTag(42);
      output.WriteString(InvoiceAddress);
    }
    if (InvoiceDistrict.Length != 0) {
      output.WriteRawTag(50);
      output.WriteString(InvoiceDistrict);
    }
    if (InvoiceCity.Length != 0) {
      output.WriteRawTag(58);
      output.WriteString(InvoiceCity);
    }
    if (InvoiceCountry.Length != 0) {
      output.WriteRawTag(66);
      output.WriteString(InvoiceCountry);
    }
    if (InvoicePostalCode.Length != 0) {
      output.WriteRawTag(74);
      output.WriteString(InvoicePostalCode);
    }
    if (DespatchAddress.Length != 0) {
      output.WriteRawTag(82);
      output.WriteString(DespatchAddress);
    }
    if (DespatchDistrict.Length != 0) {
      output.WriteRawTag(90);
      output.WriteString(DespatchDistrict);
    }
    if (DespatchCity.Length != 0) {
      output.WriteRawTag(98);
      output.WriteString(DespatchCity);
    }
    if (DespatchCountry.Length != 0) {
      output.WriteRawTag(106);
      output.WriteString(DespatchCountry);
    }
    if (DespatchPostalCode.Length != 0) {
      output.WriteRawTag(114);
      output.WriteString(DespatchPostalCode);
    }
    if (DespatchName.Length != 0) {
      output.WriteRawTag(122);
      output.WriteString(DespatchName);
    }
    if (DocNote.Length != 0) {
      // Field 16 gives 16*8+2 = 130, which needs two varint bytes. The first byte is 130 (the low
      // seven bits, 2, plus the continuation bit) and the second is 1 (130 >> 7). The reader
      // reassembles these two bytes into the single tag value 130.
      output.WriteRawTag(130, 1);
      output.WriteString(DocNote);
    }
    if (ShipperCompName.Length != 0) {
      output.WriteRawTag(138, 1);
      output.WriteString(ShipperCompName);
    }
    if (TrackingCode.Length != 0) {
      output.WriteRawTag(146, 1);
      output.WriteString(TrackingCode);
    }
    if (ShippingNote.Length != 0) {
      output.WriteRawTag(154, 1);
      output.WriteString(ShippingNote);
    }
    if (DueDate.Length != 0) {
      output.WriteRawTag(162, 1);
      output.WriteString(DueDate);
    }
    if (PartnerLabel.Length != 0) {
      output.WriteRawTag(170, 1);
      output.WriteString(PartnerLabel);
    }
    if (GeneralLabel.Length != 0) {
      output.WriteRawTag(178, 1);
      output.WriteString(GeneralLabel);
    }
    if (ResponsibilityCenter.Length != 0) {
      output.WriteRawTag(186, 1);
      output.WriteString(ResponsibilityCenter);
    }
    if (ProjectCode.Length != 0) {
      output.WriteRawTag(194, 1);
      output.WriteString(ProjectCode);
    }
    if (PersonnelId != 0L) {
      // Field 25 uses wire type 0, varint: 25*8+0 = 200, sent as the bytes 200, 1. WriteInt64
      // sign-extends negative ids to 64 bits, so they always take ten bytes.
      output.WriteRawTag(200, 1);
      output.WriteInt64(PersonnelId);
    }
    if (_unknownFields != null) {
      // Unknown fields are written last, after all known ones, so their original position among
      // the known fields is not kept. Readers of this format accept fields in any order.
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public int CalculateSize() {
    // Must agree byte for byte with InternalWriteTo, because the library sizes its output buffers
    // from this result before writing. Each string costs its tag bytes plus ComputeStringSize,
    // which counts the varint length prefix and the UTF-8 bytes. For example, PartnerName "abc"
    // gives 1 + (1 + 3) = 5 bytes, and empty fields add nothing.
    int size = 0;
    if (PartnerName.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(PartnerName);
    }
    if (CompName.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(CompName);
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
      size += 1 + pb::CodedOutputStream.ComputeStringSize(InvoiceDistrict);
    }
    if (InvoiceCity.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(InvoiceCity);
    }
    if (InvoiceCountry.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(InvoiceCountry);
    }
    if (InvoicePostalCode.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(InvoicePostalCode);
    }
    if (DespatchAddress.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(DespatchAddress);
    }
    if (DespatchDistrict.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(DespatchDistrict);
    }
    if (DespatchCity.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(DespatchCity);
    }
    if (DespatchCountry.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(DespatchCountry);
    }
    if (DespatchPostalCode.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(DespatchPostalCode);
    }
    if (DespatchName.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(DespatchName);
    }
    if (DocNote.Length != 0) {
      // The 2 covers the two-byte tags of fields 16 to 25. A DocNote of 200 ASCII characters costs
      // 2 + (2 + 200) = 204 bytes, because a length of 200 also needs two varint bytes.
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
    if (DueDate.Length != 0) {
      size += 2 + pb::CodedOutputStream.ComputeStringSize(DueDate);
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
    if (PersonnelId != 0L) {
      // ComputeInt64Size counts the varint bytes of the id. An id of 300 needs 2, giving 4 in
      // total with the tag, while any negative id needs 10, giving 12.
      size += 2 + pb::CodedOutputStream.ComputeInt64Size(PersonnelId);
    }
    if (_unknownFields != null) {
      // Adds the encoded size of the stored unknown fields, which InternalWriteTo emits unchanged
      // at the end.
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public void MergeFrom(OrderHeaderUpdateInput other) {
    // A null source makes the merge do nothing, rather than throwing an error.
    if (other == null) {
      return;
    }
    // Only non-empty values overwrite, so a merge can never clear a field. If this message's Phone
    // is "123" and other.Phone is "", Phone stays "123". Assigning through the property also keeps
    // the non-null rule.
    if (other.PartnerName.Length != 0) {
      PartnerName = other.PartnerName;
    }
    if (other.CompName.Length != 0) {
      CompName = other.CompName;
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
    if (other.DueDate.Length != 0) {
      DueDate = other.DueDate;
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
    // An id of 0 in the source is taken as absent, so the existing PersonnelId is kept.
    if (other.PersonnelId != 0L) {
      PersonnelId = other.PersonnelId;
    }
    // Combines the source's unknown fields into this message's set instead of replacing it, so
    // unrecognised data from both messages survives the merge.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public void MergeFrom(pb::CodedInputStream input) {
  // ReadRawMessage passes the stream on to InternalMergeFrom. Existing values stay unless the
  // input carries that field, so reading into a non-empty message merges rather than replaces.
  input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    // ReadTag returns 0 at the end of the input, or at the end of the current length-limited
    // message, which ends the loop.
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
    // Wire type 4 marks the end of a group. Returning here, without consuming anything more, hands
    // control back to the reader of the enclosing group.
    if ((tag & 7) == 4) {
      // Abort on any end group tag.
      return;
    }
    switch(tag) {
        default:
          // Every tag not matched below lands here. This includes a known field number sent with
          // an unexpected wire type: field 1 sent as a varint arrives as tag 8, not 10. Such a
          // field is kept as unknown data instead of being read into PartnerName.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 10: {
          // If field 1 appears more than once in the input, each occurrence overwrites the last,
          // so the final value wins.
          PartnerName = input.ReadString();
          break;
        }
        case 18: {
          CompName = input.ReadString();
          break;
        }
        case 26: {
          Phone = input.ReadString();
          break;
        }
        case 34: {
          Email = input.ReadString();
          break;
        }
        case 42: {
          InvoiceAddress = input.ReadString();
          break;
        }
        case 50: {
          InvoiceDistrict = input.ReadString();
          break;
        }
        case 58: {
          InvoiceCity = input.ReadString();
          break;
        }
        case 66: {
          InvoiceCountry = input.ReadString();
          break;
        }
        case 74: {
          InvoicePostalCode = input.ReadString();
          break;
        }
        case 82: {
          DespatchAddress = input.ReadString();
          break;
        }
        case 90: {
          DespatchDistrict = input.ReadString();
          break;
        }
        case 98: {
          DespatchCity = input.ReadString();
          break;
        }
        case 106: {
          DespatchCountry = input.ReadString();
          break;
        }
        case 114: {
          DespatchPostalCode = input.ReadString();
          break;
        }
        case 122: {
          DespatchName = input.ReadString();
          break;
        }
        // 130 is the decoded tag value for field 16, the same value that InternalWriteTo writes as
        // the two bytes 130, 1.
        case 130: {
          DocNote = input.ReadString();
          break;
        }
        case 138: {
          ShipperCompName = input.ReadString();
          break;
        }
        case 146: {
          TrackingCode = input.ReadString();
          break;
        }
        case 154: {
          ShippingNote = input.ReadString();
          break;
        }
        case 162: {
          DueDate = input.ReadString();
          break;
        }
        case 170: {
          PartnerLabel = input.ReadString();
          break;
        }
        case 178: {
          GeneralLabel = input.ReadString();
          break;
        }
        case 186: {
          ResponsibilityCenter = input.ReadString();
          break;
        }
        case 194: {
          ProjectCode = input.ReadString();
          break;
        }
        case 200: {
          // ReadInt64 reads a varint and reinterprets it as signed, so the ten-byte form of a
          // negative id comes back as the same negative number.
          PersonnelId = input.ReadInt64();
          break;
        }
      }
    }
  }
}

#endregion Messages
#endregion Designer generated code
