/*
 * Defines two protobuf messages for the admin service: an SMS provider account record
 * (GsmProvider) and a filtered, paged audit-log query (AuditLogListRequest). Each keeps its values
 * in private backing fields behind properties. InternalWriteTo emits them in field-number order,
 * CalculateSize predicts the byte count of that output, and InternalMergeFrom reads tags back
 * through the static Parser. Both types also support deep copies, value equality and field-wise
 * merging. Values at their default are left off the wire, except GsmProvider's username, title and
 * subtitle, whose presence is tracked by a null backing field. Tags that neither type recognises
 * are kept in _unknownFields and written back out, so they survive a read and rewrite.
 */
using System;
using Google.Protobuf;

#nullable enable
namespace ZalvoTro.Sozlesme.V1;

/// <summary>
/// Protobuf message for one SMS provider account. It mixes implicit-presence fields (Id, Uid,
/// ProviderType, Password, HasPassword), which are sent only when non-default, with
/// explicit-presence fields (Username, Title, Subtitle), which are sent whenever set, even if
/// empty.
/// </summary>
[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class GsmProvider : IMessage<GsmProvider>, IMessage, IEquatable<GsmProvider>, IDeepCloneable<GsmProvider>, IBufferMessage
{
    /// <summary>
    /// The shared parser builds each message from an empty instance and then fills it through
    /// InternalMergeFrom.
    /// </summary>
    private static readonly MessageParser<GsmProvider> _parser = new MessageParser<GsmProvider>(() => new GsmProvider());
    /// <summary>
    /// Stays null until a tag that matches no case is read or merged in; every method checks for
    /// null before using it.
    /// </summary>
    private UnknownFieldSet? _unknownFields;
    /// <summary>
    /// Field numbers fix the wire tags: a tag is the field number shifted left three bits OR the
    /// wire type, so field 1 as a varint gives 8.
    /// </summary>
    public const int IdFieldNumber = 1;
    private long id_;
    public const int UidFieldNumber = 2;
    private string uid_ = "";
    public const int ProviderTypeFieldNumber = 3;
    private int providerType_;
    public const int UsernameFieldNumber = 4;
    /// <summary>
    /// Null means the field was never set. This is what lets HasUsername tell an unset username
    /// apart from one set to an empty string.
    /// </summary>
    private string? username_;
    public const int PasswordFieldNumber = 5;
    /// <summary>
    /// Unlike username_, this never holds null, so an empty password and an absent one cannot be
    /// told apart.
    /// </summary>
    private string password_ = "";
    public const int TitleFieldNumber = 6;
    private string? title_;
    public const int SubtitleFieldNumber = 7;
    private string? subtitle_;
    public const int HasPasswordFieldNumber = 8;
    /// <summary>
    /// Ordinary boolean field number 8. It is not a presence flag for password_.
    /// </summary>
    private bool hasPassword_;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static MessageParser<GsmProvider> Parser
    {
        get { return _parser; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor
    {
        // Index 13 selects this message's entry in the file descriptor held by YonetimReflection,
        // so it must follow the declaration order there.
        get { return global::ZalvoTro.Sozlesme.V1.YonetimReflection.Descriptor.MessageTypes[13]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    global::Google.Protobuf.Reflection.MessageDescriptor IMessage.Descriptor
    {
        get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GsmProvider()
    {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GsmProvider(GsmProvider other)
        : this()
    {
        // Strings are immutable, so the copy can share the same references without risk.
        id_ = other.id_;
        uid_ = other.uid_;
        providerType_ = other.providerType_;
        username_ = other.username_;
        password_ = other.password_;
        title_ = other.title_;
        subtitle_ = other.subtitle_;
        hasPassword_ = other.hasPassword_;
        // Unknown fields go through UnknownFieldSet.Clone, so the copy does not share the source's
        // mutable set.
        _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GsmProvider Clone()
    {
        return new GsmProvider(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long Id
    {
        get { return id_; }
        set { id_ = value; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Uid
    {
        get { return uid_; }
        // ProtoPreconditions.CheckNotNull throws ArgumentNullException for null; an empty string
        // is the way to set the value to its default.
        set { uid_ = global::Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int ProviderType
    {
        get { return providerType_; }
        set { providerType_ = value; }
    }

    /// <summary>
    /// Returned when username_ is null, so callers of Username never get null.
    /// </summary>
    private static readonly string UsernameDefaultValue = "";

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Username
    {
        // An unset field reads as an empty string, just like one set to an empty string; use
        // HasUsername to tell the two apart.
        get { return username_ ?? UsernameDefaultValue; }
        set { username_ = global::Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    /// <summary>Gets whether the "username" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasUsername
    {
        // True after any assignment, including an empty string, and false again only after
        // ClearUsername.
        get { return username_ != null; }
    }

    /// <summary>Clears the value of the "username" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearUsername()
    {
        // Resetting to null makes InternalWriteTo and CalculateSize skip field 4 entirely.
        username_ = null;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Password
    {
        get { return password_; }
        // Setting an empty string leaves the field off the wire, because InternalWriteTo writes it
        // only when its length is non-zero.
        set { password_ = global::Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    private static readonly string TitleDefaultValue = "";

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Title
    {
        get { return title_ ?? TitleDefaultValue; }
        set { title_ = global::Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    /// <summary>Gets whether the "title" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasTitle
    {
        get { return title_ != null; }
    }

    /// <summary>Clears the value of the "title" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearTitle()
    {
        title_ = null;
    }

    private static readonly string SubtitleDefaultValue = "";

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Subtitle
    {
        get { return subtitle_ ?? SubtitleDefaultValue; }
        set { subtitle_ = global::Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    /// <summary>Gets whether the "subtitle" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasSubtitle
    {
        get { return subtitle_ != null; }
    }

    /// <summary>Clears the value of the "subtitle" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearSubtitle()
    {
        subtitle_ = null;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasPassword
    {
        // A plain settable field, not derived from Password. Assigning a non-empty Password leaves
        // this false unless it is set separately.
        get { return hasPassword_; }
        set { hasPassword_ = value; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object? other)
    {
        // Returns false for null and for any object that is not a GsmProvider, because the as-cast
        // turns those into null.
        return Equals(other as GsmProvider);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(GsmProvider? other)
    {
        if (ReferenceEquals(other, null))
        {
            return false;
        }
        if (ReferenceEquals(other, this))
        {
            return true;
        }
        // Fields are compared through their public getters, in field-number order, stopping at the
        // first difference.
        if (Id != other.Id) return false;
        if (Uid != other.Uid) return false;
        if (ProviderType != other.ProviderType) return false;
        // Uses the getter, so an unset username and one set to an empty string compare as equal
        // here.
        if (Username != other.Username) return false;
        if (Password != other.Password) return false;
        if (Title != other.Title) return false;
        if (Subtitle != other.Subtitle) return false;
        if (HasPassword != other.HasPassword) return false;
        // Unknown fields count too, so two messages with equal known values but different
        // unrecognised tags are not equal.
        return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        // Starts at 1 and XORs in only the non-default fields, so a freshly constructed message
        // always hashes to 1.
        int hash = 1;
        if (Id != 0L) hash ^= Id.GetHashCode();
        if (Uid.Length != 0) hash ^= Uid.GetHashCode();
        if (ProviderType != 0) hash ^= ProviderType.GetHashCode();
        if (HasUsername) hash ^= Username.GetHashCode();
        if (Password.Length != 0) hash ^= Password.GetHashCode();
        if (HasTitle) hash ^= Title.GetHashCode();
        if (HasSubtitle) hash ^= Subtitle.GetHashCode();
        // Runs only when the flag is true, so this always XORs in the hash of true.
        if (HasPassword) hash ^= HasPassword.GetHashCode();
        if (_unknownFields != null)
        {
            hash ^= _unknownFields.GetHashCode();
        }
        return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString()
    {
        return global::Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(global::Google.Protobuf.CodedOutputStream output)
    {
        // WriteRawMessage sends the output back into InternalWriteTo below through IBufferMessage.
        output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void global::Google.Protobuf.IBufferMessage.InternalWriteTo(ref global::Google.Protobuf.WriteContext output)
    {
        // Fields are written in ascending field-number order, each behind the same default or
        // presence check that CalculateSize uses, so the two must change together.
        if (Id != 0L)
        {
            // Tag 8 is (1 << 3) | 0: field 1 with varint wire type 0.
            output.WriteRawTag(8);
            output.WriteInt64(Id);
        }
        if (Uid.Length != 0)
        {
            // Tag 18 is (2 << 3) | 2: field 2 with the length-delimited wire type, followed by the
            // UTF-8 length and the bytes.
            output.WriteRawTag(18);
            output.WriteString(Uid);
        }
        if (ProviderType != 0)
        {
            output.WriteRawTag(24);
            output.WriteInt32(ProviderType);
        }
        // Presence-based, so a username set to an empty string is still written, as tag 34
        // followed by length 0.
        if (HasUsername)
        {
            output.WriteRawTag(34);
            output.WriteString(Username);
        }
        // Length-based, so an empty password produces no bytes at all.
        if (Password.Length != 0)
        {
            output.WriteRawTag(42);
            output.WriteString(Password);
        }
        if (HasTitle)
        {
            output.WriteRawTag(50);
            output.WriteString(Title);
        }
        if (HasSubtitle)
        {
            output.WriteRawTag(58);
            output.WriteString(Subtitle);
        }
        if (HasPassword)
        {
            // Tag 64 is (8 << 3) | 0. It is reached only when the flag is true, so the value
            // written is always 1.
            output.WriteRawTag(64);
            output.WriteBool(HasPassword);
        }
        if (_unknownFields != null)
        {
            // Unknown fields are appended after all known ones, whatever their original position
            // in the input.
            _unknownFields.WriteTo(ref output);
        }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        // Must match InternalWriteTo byte for byte, since callers size buffers from this result
        // before writing.
        int size = 0;
        if (Id != 0L)
        {
            // Each tag takes one byte because every field number is at most 15. For Id 300 the
            // varint takes 2 bytes, giving 1 + 2 = 3.
            size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeInt64Size(Id);
        }
        if (Uid.Length != 0)
        {
            size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeStringSize(Uid);
        }
        if (ProviderType != 0)
        {
            // A negative ProviderType is sign-extended to a 10-byte varint, so it costs 11 bytes
            // in total.
            size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeInt32Size(ProviderType);
        }
        if (HasUsername)
        {
            size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeStringSize(Username);
        }
        if (Password.Length != 0)
        {
            size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeStringSize(Password);
        }
        if (HasTitle)
        {
            size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeStringSize(Title);
        }
        if (HasSubtitle)
        {
            size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeStringSize(Subtitle);
        }
        if (HasPassword)
        {
            // One tag byte plus one byte for the value true.
            size += 2;
        }
        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(GsmProvider? other)
    {
        // Merging null leaves the message unchanged.
        if (other == null)
        {
            return;
        }
        // Only non-default values overwrite, so a merge can never reset Id, Uid, ProviderType,
        // Password or HasPassword back to zero, empty or false.
        if (other.Id != 0L)
        {
            Id = other.Id;
        }
        if (other.Uid.Length != 0)
        {
            Uid = other.Uid;
        }
        if (other.ProviderType != 0)
        {
            ProviderType = other.ProviderType;
        }
        // Copied whenever the source has it set, even as an empty string, which also marks it as
        // present here.
        if (other.HasUsername)
        {
            Username = other.Username;
        }
        if (other.Password.Length != 0)
        {
            Password = other.Password;
        }
        if (other.HasTitle)
        {
            Title = other.Title;
        }
        if (other.HasSubtitle)
        {
            Subtitle = other.Subtitle;
        }
        if (other.HasPassword)
        {
            HasPassword = other.HasPassword;
        }
        // Unknown fields from both messages are combined rather than replaced.
        _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(global::Google.Protobuf.CodedInputStream input)
    {
        // ReadRawMessage hands parsing to InternalMergeFrom below; values already present are kept
        // unless a read tag overwrites them.
        input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void global::Google.Protobuf.IBufferMessage.InternalMergeFrom(ref global::Google.Protobuf.ParseContext input)
    {
        uint tag;
        // ReadTag returns 0 once the input or the current message limit is used up, which ends the
        // loop.
        while ((tag = input.ReadTag()) != 0)
        {
            if ((tag & 7) == 4)
            {
                // Abort on any end group tag.
                return;
            }
            // Cases match the full tag, so field number and wire type must both agree. If the same
            // field appears twice, the later value wins.
            switch (tag)
            {
                default:
                    // A tag with a known field number but an unexpected wire type also ends up
                    // here and is kept as an unknown field.
                    _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                case 8:
                    {
                        Id = input.ReadInt64();
                        break;
                    }
                case 18:
                    {
                        Uid = input.ReadString();
                        break;
                    }
                case 24:
                    {
                        ProviderType = input.ReadInt32();
                        break;
                    }
                case 34:
                    {
                        // Assigning through the property marks the field as present, even when the
                        // value read is empty.
                        Username = input.ReadString();
                        break;
                    }
                case 42:
                    {
                        Password = input.ReadString();
                        break;
                    }
                case 50:
                    {
                        Title = input.ReadString();
                        break;
                    }
                case 58:
                    {
                        Subtitle = input.ReadString();
                        break;
                    }
                case 64:
                    {
                        HasPassword = input.ReadBool();
                        break;
                    }
            }
        }
    }
}

/// <summary>
/// Protobuf request for one page of audit-log entries. All of its fields use implicit presence, so
/// zero or empty values are never sent and arrive as defaults.
/// </summary>
[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class AuditLogListRequest : IMessage<AuditLogListRequest>, IMessage, IEquatable<AuditLogListRequest>, IDeepCloneable<AuditLogListRequest>, IBufferMessage
{
    private static readonly MessageParser<AuditLogListRequest> _parser = new MessageParser<AuditLogListRequest>(() => new AuditLogListRequest());
    private UnknownFieldSet? _unknownFields;
    /// <summary>
    /// Tags follow from these numbers; for example Actor is (8 &lt;&lt; 3) | 2 = 66.
    /// </summary>
    public const int ScopeFieldNumber = 1;
    private int scope_;
    public const int RevTypeFieldNumber = 2;
    private int revType_;
    public const int SearchFieldNumber = 3;
    /// <summary>
    /// Starts empty and never becomes null, because every setter rejects null.
    /// </summary>
    private string search_ = "";
    public const int StartDateFieldNumber = 4;
    /// <summary>
    /// Dates are plain strings. Nothing in this class parses them or checks their format or order.
    /// </summary>
    private string startDate_ = "";
    public const int EndDateFieldNumber = 5;
    private string endDate_ = "";
    public const int PageFieldNumber = 6;
    /// <summary>
    /// A page or page size of 0 is left off the wire, so the receiver cannot tell it from an unset
    /// value.
    /// </summary>
    private int page_;
    public const int PageSizeFieldNumber = 7;
    private int pageSize_;
    public const int ActorFieldNumber = 8;
    private string actor_ = "";

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static MessageParser<AuditLogListRequest> Parser
    {
        get { return _parser; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor
    {
        // Index 14 is the next descriptor entry after GsmProvider's 13, so it depends on the
        // declaration order in YonetimReflection.
        get { return global::ZalvoTro.Sozlesme.V1.YonetimReflection.Descriptor.MessageTypes[14]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    global::Google.Protobuf.Reflection.MessageDescriptor IMessage.Descriptor
    {
        get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public AuditLogListRequest()
    {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public AuditLogListRequest(AuditLogListRequest other)
        : this()
    {
        // Every field is a value type or an immutable string, so copying fields directly gives an
        // independent copy.
        scope_ = other.scope_;
        revType_ = other.revType_;
        search_ = other.search_;
        startDate_ = other.startDate_;
        endDate_ = other.endDate_;
        page_ = other.page_;
        pageSize_ = other.pageSize_;
        actor_ = other.actor_;
        _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public AuditLogListRequest Clone()
    {
        return new AuditLogListRequest(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int Scope
    {
        get { return scope_; }
        set { scope_ = value; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int RevType
    {
        get { return revType_; }
        set { revType_ = value; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Search
    {
        get { return search_; }
        // Rejects null with ArgumentNullException; an empty string means no search filter is sent.
        set { search_ = global::Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string StartDate
    {
        // Any non-null text is accepted, and it is sent whenever it is non-empty.
        get { return startDate_; }
        set { startDate_ = global::Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string EndDate
    {
        get { return endDate_; }
        set { endDate_ = global::Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int Page
    {
        // Any int is stored, including a negative one, which is then encoded as a 10-byte varint.
        get { return page_; }
        set { page_ = value; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int PageSize
    {
        get { return pageSize_; }
        set { pageSize_ = value; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Actor
    {
        get { return actor_; }
        set { actor_ = global::Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object? other)
    {
        return Equals(other as AuditLogListRequest);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(AuditLogListRequest? other)
    {
        if (ReferenceEquals(other, null))
        {
            return false;
        }
        if (ReferenceEquals(other, this))
        {
            return true;
        }
        if (Scope != other.Scope) return false;
        if (RevType != other.RevType) return false;
        // Strings are compared with ordinal equality, so differences in case count as a mismatch.
        if (Search != other.Search) return false;
        if (StartDate != other.StartDate) return false;
        if (EndDate != other.EndDate) return false;
        if (Page != other.Page) return false;
        if (PageSize != other.PageSize) return false;
        if (Actor != other.Actor) return false;
        return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        int hash = 1;
        // As in GsmProvider, only non-default fields are XORed in. Two requests that differ only
        // by swapping equal Scope and RevType values get the same hash, but Equals still tells
        // them apart.
        if (Scope != 0) hash ^= Scope.GetHashCode();
        if (RevType != 0) hash ^= RevType.GetHashCode();
        if (Search.Length != 0) hash ^= Search.GetHashCode();
        if (StartDate.Length != 0) hash ^= StartDate.GetHashCode();
        if (EndDate.Length != 0) hash ^= EndDate.GetHashCode();
        if (Page != 0) hash ^= Page.GetHashCode();
        if (PageSize != 0) hash ^= PageSize.GetHashCode();
        if (Actor.Length != 0) hash ^= Actor.GetHashCode();
        if (_unknownFields != null)
        {
            hash ^= _unknownFields.GetHashCode();
        }
        return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString()
    {
        return global::Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(global::Google.Protobuf.CodedOutputStream output)
    {
        output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void global::Google.Protobuf.IBufferMessage.InternalWriteTo(ref global::Google.Protobuf.WriteContext output)
    {
        // The guards here must stay in step with CalculateSize and MergeFrom, which use the same
        // zero and empty checks.
        if (Scope != 0)
        {
            output.WriteRawTag(8);
            output.WriteInt32(Scope);
        }
        if (RevType != 0)
        {
            // Tag 16 is (2 << 3) | 0, a varint for field 2.
            output.WriteRawTag(16);
            output.WriteInt32(RevType);
        }
        if (Search.Length != 0)
        {
            output.WriteRawTag(26);
            output.WriteString(Search);
        }
        if (StartDate.Length != 0)
        {
            output.WriteRawTag(34);
            output.WriteString(StartDate);
        }
        if (EndDate.Length != 0)
        {
            output.WriteRawTag(42);
            output.WriteString(EndDate);
        }
        if (Page != 0)
        {
            output.WriteRawTag(48);
            output.WriteInt32(Page);
        }
        if (PageSize != 0)
        {
            output.WriteRawTag(56);
            output.WriteInt32(PageSize);
        }
        if (Actor.Length != 0)
        {
            // Actor is the last known field, so unknown fields are written after it.
            output.WriteRawTag(66);
            output.WriteString(Actor);
        }
        if (_unknownFields != null)
        {
            _unknownFields.WriteTo(ref output);
        }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        // Every field number is at most 15, so every known tag costs exactly one byte.
        int size = 0;
        if (Scope != 0)
        {
            size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeInt32Size(Scope);
        }
        if (RevType != 0)
        {
            size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeInt32Size(RevType);
        }
        if (Search.Length != 0)
        {
            // For Search "abc": one tag byte, one length byte and three UTF-8 bytes make 5.
            size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeStringSize(Search);
        }
        if (StartDate.Length != 0)
        {
            size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeStringSize(StartDate);
        }
        if (EndDate.Length != 0)
        {
            size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeStringSize(EndDate);
        }
        if (Page != 0)
        {
            // For Page 1: one tag byte and one varint byte make 2. A page of 128 or more needs a
            // second varint byte.
            size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeInt32Size(Page);
        }
        if (PageSize != 0)
        {
            size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeInt32Size(PageSize);
        }
        if (Actor.Length != 0)
        {
            size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeStringSize(Actor);
        }
        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(AuditLogListRequest? other)
    {
        if (other == null)
        {
            return;
        }
        // Only non-default values are copied across, so merging cannot clear a filter that is
        // already set.
        if (other.Scope != 0)
        {
            Scope = other.Scope;
        }
        if (other.RevType != 0)
        {
            RevType = other.RevType;
        }
        if (other.Search.Length != 0)
        {
            Search = other.Search;
        }
        if (other.StartDate.Length != 0)
        {
            StartDate = other.StartDate;
        }
        if (other.EndDate.Length != 0)
        {
            EndDate = other.EndDate;
        }
        if (other.Page != 0)
        {
            Page = other.Page;
        }
        if (other.PageSize != 0)
        {
            PageSize = other.PageSize;
        }
        if (other.Actor.Length != 0)
        {
            Actor = other.Actor;
        }
        // Keeps this message's unknown fields and adds the source's.
        _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(global::Google.Protobuf.CodedInputStream input)
    {
        input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void global::Google.Protobuf.IBufferMessage.InternalMergeFrom(ref global::Google.Protobuf.ParseContext input)
    {
        uint tag;
        // The loop ends on a 0 tag; an end-group tag returns early.
        while ((tag = input.ReadTag()) != 0)
        {
            if ((tag & 7) == 4)
            {
                // Abort on any end group tag.
                return;
            }
            // Reading the same field again replaces the earlier value, so the last occurrence
            // wins.
            switch (tag)
            {
                default:
                    _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                case 8:
                    {
                        Scope = input.ReadInt32();
                        break;
                    }
                case 16:
                    {
                        RevType = input.ReadInt32();
                        break;
                    }
                case 26:
                    {
                        // Assigning an empty string read from the wire still leaves the value
                        // empty, so it is not written back out.
                        Search = input.ReadString();
                        break;
                    }
                case 34:
                    {
                        StartDate = input.ReadString();
                        break;
                    }
                case 42:
                    {
                        EndDate = input.ReadString();
                        break;
                    }
                case 48:
                    {
                        // ReadInt32 takes the low 32 bits of the varint, so a 10-byte negative
                        // value is read back as the same int.
                        Page = input.ReadInt32();
                        break;
                    }
                case 56:
                    {
                        PageSize = input.ReadInt32();
                        break;
                    }
                case 66:
                    {
                        // Field 8 is the highest known field; any higher tag goes to the default
                        // branch.
                        Actor = input.ReadString();
                        break;
                    }
            }
        }
    }
}
