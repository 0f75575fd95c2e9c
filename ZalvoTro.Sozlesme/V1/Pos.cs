/*
 * Defines three wire messages for the quick-key screen. QuickKeyCategory holds one category's id,
 * uid, name, colours, font size, bold flag, image path, palette id and layout JSON.
 * QuickKeyProductListRequest has no fields of its own, and QuickKeyProductListResponse holds a
 * repeated list of QuickKeyProduct entries. In each class a static parser creates empty instances,
 * InternalMergeFrom reads tags into fields, and InternalWriteTo writes only the fields that differ
 * from their defaults. CalculateSize must count exactly the bytes InternalWriteTo emits. Fields
 * with unrecognised tags are kept in _unknownFields, so they survive parsing, merging, cloning,
 * equality checks and re-encoding.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace ZalvoTro.Sozlesme.V1 {

  #region Messages

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  public sealed partial class QuickKeyCategory : pb::IMessage<QuickKeyCategory>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser whose factory returns an empty QuickKeyCategory; parsing then fills that
    /// instance through InternalMergeFrom, so every parsed message starts from all-default fields.
    /// </summary>
    private static readonly pb::MessageParser<QuickKeyCategory> _parser = new pb::MessageParser<QuickKeyCategory>(() => new QuickKeyCategory());
    /// <summary>
    /// Stays null until an unrecognised tag is read or merged in, which is why every member below
    /// checks for null before using it.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<QuickKeyCategory> Parser {
      get { return _parser; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // The descriptor is found by position in PosReflection's message list, so this index must
      // keep pointing at this message's entry there.
      get { return global::ZalvoTro.Sozlesme.V1.PosReflection.Descriptor.MessageTypes[40]; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public QuickKeyCategory() {
      // Partial hook with no body here; the copy constructor chains to this constructor, so the
      // hook runs for clones as well as for new instances.
      OnConstruction();
    }

    partial void OnConstruction();

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public QuickKeyCategory(QuickKeyCategory other) : this() {
      id_ = other.id_;
      uid_ = other.uid_;
      name_ = other.name_;
      textColor_ = other.textColor_;
      bgColor_ = other.bgColor_;
      fontSize_ = other.fontSize_;
      isBold_ = other.isBold_;
      imagePath_ = other.imagePath_;
      paletteId_ = other.paletteId_;
      layoutJson_ = other.layoutJson_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public QuickKeyCategory Clone() {
      return new QuickKeyCategory(this);
    }

    /// <summary>Field number for the "id" field.</summary>
    public const int IdFieldNumber = 1;
    /// <summary>
    /// Zero is the default and is never written to the wire, so an Id of 0 and a missing Id read
    /// back the same.
    /// </summary>
    private long id_;
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public long Id {
      get { return id_; }
      set {
        id_ = value;
      }
    }

    /// <summary>Field number for the "uid" field.</summary>
    public const int UidFieldNumber = 2;
    /// <summary>
    /// The string fields all start non-null and their setters pass through CheckNotNull, so a null
    /// assignment throws instead of being stored; the other members can therefore read Length
    /// without a null check.
    /// </summary>
    private string uid_ = "";
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public string Uid {
      get { return uid_; }
      set {
        uid_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "name" field.</summary>
    public const int NameFieldNumber = 3;
    private string name_ = "";
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public string Name {
      get { return name_; }
      set {
        name_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "text_color" field.</summary>
    public const int TextColorFieldNumber = 4;
    private string textColor_ = "";
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public string TextColor {
      get { return textColor_; }
      set {
        textColor_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "bg_color" field.</summary>
    public const int BgColorFieldNumber = 5;
    private string bgColor_ = "";
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public string BgColor {
      get { return bgColor_; }
      set {
        bgColor_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "font_size" field.</summary>
    public const int FontSizeFieldNumber = 6;
    /// <summary>
    /// Compared bitwise in Equals, so NaN equals a NaN with the same bits, while 0.0 and -0.0 count
    /// as different values.
    /// </summary>
    private double fontSize_;
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public double FontSize {
      get { return fontSize_; }
      set {
        fontSize_ = value;
      }
    }

    /// <summary>Field number for the "is_bold" field.</summary>
    public const int IsBoldFieldNumber = 7;
    private bool isBold_;
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public bool IsBold {
      get { return isBold_; }
      set {
        isBold_ = value;
      }
    }

    /// <summary>Field number for the "image_path" field.</summary>
    public const int ImagePathFieldNumber = 8;
    private string imagePath_ = "";
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public string ImagePath {
      get { return imagePath_; }
      set {
        imagePath_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "palette_id" field.</summary>
    public const int PaletteIdFieldNumber = 9;
    private long paletteId_;
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public long PaletteId {
      get { return paletteId_; }
      set {
        paletteId_ = value;
      }
    }

    /// <summary>Field number for the "layout_json" field.</summary>
    public const int LayoutJsonFieldNumber = 10;
    /// <summary>
    /// Kept as plain text; nothing in this class parses or checks the JSON, so malformed content
    /// round-trips unchanged.
    /// </summary>
    private string layoutJson_ = "";
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public string LayoutJson {
      get { return layoutJson_; }
      set {
        layoutJson_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public override bool Equals(object other) {
      // The as-cast turns any object that is not a QuickKeyCategory into null, which the typed
      // overload then reports as not equal.
      return Equals(other as QuickKeyCategory);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public bool Equals(QuickKeyCategory other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Fields are compared in declaration order and the method stops at the first difference;
      // strings are compared by value through the != operator.
      if (Id != other.Id) return false;
      if (Uid != other.Uid) return false;
      if (Name != other.Name) return false;
      if (TextColor != other.TextColor) return false;
      if (BgColor != other.BgColor) return false;
      // The bitwise comparer keeps Equals consistent with the hash code for NaN. A plain == would
      // make a NaN FontSize unequal to itself.
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(FontSize, other.FontSize)) return false;
      if (IsBold != other.IsBold) return false;
      if (ImagePath != other.ImagePath) return false;
      if (PaletteId != other.PaletteId) return false;
      if (LayoutJson != other.LayoutJson) return false;
      // The static object.Equals treats two null unknown-field sets as equal, so two messages
      // without unknown data compare by their declared fields alone.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public override int GetHashCode() {
      // Starts at 1 and XORs in only non-default fields, so a default field adds nothing. Equal
      // messages have the same non-default fields and therefore the same hash.
      int hash = 1;
      if (Id != 0L) hash ^= Id.GetHashCode();
      if (Uid.Length != 0) hash ^= Uid.GetHashCode();
      if (Name.Length != 0) hash ^= Name.GetHashCode();
      if (TextColor.Length != 0) hash ^= TextColor.GetHashCode();
      if (BgColor.Length != 0) hash ^= BgColor.GetHashCode();
      if (FontSize != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(FontSize);
      if (IsBold != false) hash ^= IsBold.GetHashCode();
      if (ImagePath.Length != 0) hash ^= ImagePath.GetHashCode();
      if (PaletteId != 0L) hash ^= PaletteId.GetHashCode();
      if (LayoutJson.Length != 0) hash ^= LayoutJson.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public override string ToString() {
      // Produces a JSON diagnostic string, which also feeds the DebuggerDisplay attribute on the
      // class.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage writes through the IBufferMessage path, which ends up in InternalWriteTo
      // below.
      output.WriteRawMessage(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each field is written only when it differs from its default, so a default value produces
      // no bytes at all and decodes to the same default.
      if (Id != 0L) {
        // A tag is the field number shifted left three bits, OR'd with the wire type: 8 is field 1
        // with wire type 0 (varint).
        output.WriteRawTag(8);
        output.WriteInt64(Id);
      }
      if (Uid.Length != 0) {
        // 18 is field 2 with wire type 2 (length-delimited); 26, 34, 42, 66 and 82 follow the same
        // rule for fields 3, 4, 5, 8 and 10.
        output.WriteRawTag(18);
        output.WriteString(Uid);
      }
      if (Name.Length != 0) {
        output.WriteRawTag(26);
        output.WriteString(Name);
      }
      if (TextColor.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(TextColor);
      }
      if (BgColor.Length != 0) {
        output.WriteRawTag(42);
        output.WriteString(BgColor);
      }
      if (FontSize != 0D) {
        // 49 is field 6 with wire type 1 (fixed 64-bit), which a double always uses.
        output.WriteRawTag(49);
        output.WriteDouble(FontSize);
      }
      if (IsBold != false) {
        // 56 is field 7 as a varint; true is written as the single byte 1.
        output.WriteRawTag(56);
        output.WriteBool(IsBold);
      }
      if (ImagePath.Length != 0) {
        output.WriteRawTag(66);
        output.WriteString(ImagePath);
      }
      if (PaletteId != 0L) {
        // 72 is field 9 as a varint, the same encoding as Id.
        output.WriteRawTag(72);
        output.WriteInt64(PaletteId);
      }
      if (LayoutJson.Length != 0) {
        output.WriteRawTag(82);
        output.WriteString(LayoutJson);
      }
      if (_unknownFields != null) {
        // Unknown fields are always written after all known fields, whatever their position in the
        // original input.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public int CalculateSize() {
      // Every condition here must match InternalWriteTo exactly. Each tag costs one byte because
      // all field numbers are 15 or less, so every tag value fits in seven bits.
      int size = 0;
      if (Id != 0L) {
        // Int64 uses a varint, so Id 300 needs 2 bytes plus 1 for the tag, 3 in all. A negative Id
        // always takes the full 10 varint bytes.
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(Id);
      }
      if (Uid.Length != 0) {
        // ComputeStringSize counts the length prefix plus the UTF-8 bytes, so a 4-character ASCII
        // Uid costs 1 + (1 + 4) = 6 bytes.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Uid);
      }
      if (Name.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Name);
      }
      if (TextColor.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(TextColor);
      }
      if (BgColor.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(BgColor);
      }
      if (FontSize != 0D) {
        // A double is always 8 fixed bytes, plus the 1-byte tag.
        size += 1 + 8;
      }
      if (IsBold != false) {
        // A true bool is a 1-byte varint, plus the 1-byte tag.
        size += 1 + 1;
      }
      if (ImagePath.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ImagePath);
      }
      if (PaletteId != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(PaletteId);
      }
      if (LayoutJson.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(LayoutJson);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(QuickKeyCategory other) {
      // A null source makes the merge a no-op instead of throwing.
      if (other == null) {
        return;
      }
      // Only non-default source values overwrite, so a merge can never reset a field to its
      // default. If this.IsBold is true and other.IsBold is false, the result stays true.
      if (other.Id != 0L) {
        Id = other.Id;
      }
      if (other.Uid.Length != 0) {
        Uid = other.Uid;
      }
      if (other.Name.Length != 0) {
        Name = other.Name;
      }
      if (other.TextColor.Length != 0) {
        TextColor = other.TextColor;
      }
      if (other.BgColor.Length != 0) {
        BgColor = other.BgColor;
      }
      if (other.FontSize != 0D) {
        FontSize = other.FontSize;
      }
      if (other.IsBold != false) {
        IsBold = other.IsBold;
      }
      if (other.ImagePath.Length != 0) {
        ImagePath = other.ImagePath;
      }
      if (other.PaletteId != 0L) {
        PaletteId = other.PaletteId;
      }
      if (other.LayoutJson.Length != 0) {
        LayoutJson = other.LayoutJson;
      }
      // Unknown fields from both messages are combined, not replaced.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(pb::CodedInputStream input) {
      // Reads fields into this instance without clearing it first, so values already set stay
      // unless the input carries the same field.
      input.ReadRawMessage(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or of the current length limit, which ends the
      // loop.
      while ((tag = input.ReadTag()) != 0) {
        // Wire type 4 ends a group; returning here leaves the rest of the input to whatever parser
        // called this one.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            // Any other tag goes into the unknown fields. That includes a known field number
            // arriving with an unexpected wire type, because the switch matches the whole tag
            // value.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // If a tag appears more than once, each read overwrites the last, so the final
            // occurrence wins.
            Id = input.ReadInt64();
            break;
          }
          case 18: {
            Uid = input.ReadString();
            break;
          }
          case 26: {
            Name = input.ReadString();
            break;
          }
          case 34: {
            TextColor = input.ReadString();
            break;
          }
          case 42: {
            BgColor = input.ReadString();
            break;
          }
          case 49: {
            FontSize = input.ReadDouble();
            break;
          }
          case 56: {
            IsBold = input.ReadBool();
            break;
          }
          case 66: {
            ImagePath = input.ReadString();
            break;
          }
          case 72: {
            PaletteId = input.ReadInt64();
            break;
          }
          case 82: {
            LayoutJson = input.ReadString();
            break;
          }
        }
      }
    }
  }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  public sealed partial class QuickKeyProductListRequest : pb::IMessage<QuickKeyProductListRequest>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser creating empty requests; because the message declares no fields, every parsed
    /// request differs only in its unknown fields.
    /// </summary>
    private static readonly pb::MessageParser<QuickKeyProductListRequest> _parser = new pb::MessageParser<QuickKeyProductListRequest>(() => new QuickKeyProductListRequest());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<QuickKeyProductListRequest> Parser {
      get { return _parser; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::ZalvoTro.Sozlesme.V1.PosReflection.Descriptor.MessageTypes[41]; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public QuickKeyProductListRequest() {
      OnConstruction();
    }

    partial void OnConstruction();

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public QuickKeyProductListRequest(QuickKeyProductListRequest other) : this() {
      // Only the unknown fields need copying, since there are no declared fields.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public QuickKeyProductListRequest Clone() {
      return new QuickKeyProductListRequest(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public override bool Equals(object other) {
      return Equals(other as QuickKeyProductListRequest);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public bool Equals(QuickKeyProductListRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // With no declared fields, equality depends only on the unknown fields, so any two freshly
      // built requests are equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public override int GetHashCode() {
      // The hash is 1 unless unknown fields are present, which matches Equals.
      int hash = 1;
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // A request with no unknown fields encodes to zero bytes, and CalculateSize below returns 0
      // to match.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public int CalculateSize() {
      int size = 0;
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(QuickKeyProductListRequest other) {
      // A null source is ignored, as in the other MergeFrom overloads.
      if (other == null) {
        return;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            // Every tag falls through to the unknown fields, so any data sent in a request is kept
            // and re-encoded unchanged.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
        }
      }
    }
  }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  public sealed partial class QuickKeyProductListResponse : pb::IMessage<QuickKeyProductListResponse>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<QuickKeyProductListResponse> _parser = new pb::MessageParser<QuickKeyProductListResponse>(() => new QuickKeyProductListResponse());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<QuickKeyProductListResponse> Parser {
      get { return _parser; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::ZalvoTro.Sozlesme.V1.PosReflection.Descriptor.MessageTypes[42]; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public QuickKeyProductListResponse() {
      OnConstruction();
    }

    partial void OnConstruction();

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public QuickKeyProductListResponse(QuickKeyProductListResponse other) : this() {
      // The list is cloned, not shared, so adding to or removing from the copy's Assignments
      // leaves the original's list as it was.
      assignments_ = other.assignments_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public QuickKeyProductListResponse Clone() {
      return new QuickKeyProductListResponse(this);
    }

    /// <summary>Field number for the "assignments" field.</summary>
    public const int AssignmentsFieldNumber = 1;
    /// <summary>
    /// Encodes each element under tag 10 (field 1, length-delimited) and decodes it with
    /// QuickKeyProduct's parser.
    /// </summary>
    private static readonly pb::FieldCodec<global::ZalvoTro.Sozlesme.V1.QuickKeyProduct> _repeated_assignments_codec
        = pb::FieldCodec.ForMessage(10, global::ZalvoTro.Sozlesme.V1.QuickKeyProduct.Parser);
    /// <summary>
    /// Read-only with no property setter. Callers fill or clear the list in place, and it can never
    /// be null or replaced.
    /// </summary>
    private readonly pbc::RepeatedField<global::ZalvoTro.Sozlesme.V1.QuickKeyProduct> assignments_ = new pbc::RepeatedField<global::ZalvoTro.Sozlesme.V1.QuickKeyProduct>();
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public pbc::RepeatedField<global::ZalvoTro.Sozlesme.V1.QuickKeyProduct> Assignments {
      get { return assignments_; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public override bool Equals(object other) {
      return Equals(other as QuickKeyProductListResponse);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public bool Equals(QuickKeyProductListResponse other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // RepeatedField equality compares count and then each element in order, so the same products
      // in another order make the responses unequal.
      if(!assignments_.Equals(other.assignments_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public override int GetHashCode() {
      int hash = 1;
      // The list's hash is always XOR'd in, even when the list is empty, because a repeated field
      // has no default to skip.
      hash ^= assignments_.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Writes one tag-10, length-prefixed record per element; an empty list writes nothing.
      assignments_.WriteTo(ref output, _repeated_assignments_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public int CalculateSize() {
      int size = 0;
      // Adds each element's tag, length prefix and encoded size, matching what WriteTo emits
      // above.
      size += assignments_.CalculateSize(_repeated_assignments_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(QuickKeyProductListResponse other) {
      if (other == null) {
        return;
      }
      // Merging appends instead of replacing: merging a response with 2 assignments into one
      // holding 3 leaves 5, duplicates included.
      assignments_.Add(other.assignments_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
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
            // Each occurrence of tag 10 appends the entries it holds, so assignments spread across
            // the input accumulate in the order they are read.
            assignments_.AddEntriesFrom(ref input, _repeated_assignments_codec);
            break;
          }
        }
      }
    }
  }

  #endregion

}

#endregion Designer generated code
