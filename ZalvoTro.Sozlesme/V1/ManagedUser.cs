using System;
using Google.Protobuf;

namespace ZalvoTro.Sozlesme.V1
{
    [System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class ManagedUser : Google.Protobuf.IMessage<ManagedUser>, Google.Protobuf.IMessage, System.IEquatable<ManagedUser>, Google.Protobuf.IDeepCloneable<ManagedUser>, Google.Protobuf.IBufferMessage
    {
        private static readonly Google.Protobuf.MessageParser<ManagedUser> _parser = new Google.Protobuf.MessageParser<ManagedUser>(() => new ManagedUser());
        private Google.Protobuf.UnknownFieldSet _unknownFields;
        private int _hasBits0;

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static Google.Protobuf.MessageParser<ManagedUser> Parser { get { return _parser; } }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static Google.Protobuf.Reflection.MessageDescriptor Descriptor
        {
            get { return YonetimReflection.Descriptor.MessageTypes[2]; }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ManagedUser()
        {
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ManagedUser(ManagedUser other) : this()
        {
            _hasBits0 = other._hasBits0;
            uid_ = other.uid_;
            id_ = other.id_;
            tenantId_ = other.tenantId_;
            storeId_ = other.storeId_;
            username_ = other.username_;
            email_ = other.email_;
            fullName_ = other.fullName_;
            roleType_ = other.roleType_;
            partnerId_ = other.partnerId_;
            permissions_ = other.permissions_;
            reasonPermissions_ = other.reasonPermissions_;
            mobileDeviceId_ = other.mobileDeviceId_;
            defaultPayAccountId_ = other.defaultPayAccountId_;
            status_ = other.status_;
            lastLogin_ = other.lastLogin_ != null ? other.lastLogin_.Clone() : null;
            passwordChangedAt_ = other.passwordChangedAt_ != null ? other.passwordChangedAt_.Clone() : null;
            dataJson_ = other.dataJson_;
            createdAt_ = other.createdAt_ != null ? other.createdAt_.Clone() : null;
            updatedAt_ = other.updatedAt_ != null ? other.updatedAt_.Clone() : null;
            _unknownFields = Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ManagedUser Clone()
        {
            return new ManagedUser(this);
        }

        public const int UidFieldNumber = 1;
        private string uid_ = "";
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string Uid
        {
            get { return uid_; }
            set { uid_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        public const int IdFieldNumber = 2;
        private long id_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long Id
        {
            get { return id_; }
            set { id_ = value; }
        }

        public const int TenantIdFieldNumber = 3;
        private long tenantId_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long TenantId
        {
            get { return tenantId_; }
            set { tenantId_ = value; }
        }

        public const int StoreIdFieldNumber = 4;
        private static readonly long StoreIdDefaultValue = 0L;
        private long storeId_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long StoreId
        {
            get { if ((_hasBits0 & 1) != 0) { return storeId_; } else { return StoreIdDefaultValue; } }
            set
            {
                _hasBits0 |= 1;
                storeId_ = value;
            }
        }
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasStoreId
        {
            get { return (_hasBits0 & 1) != 0; }
        }
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearStoreId()
        {
            _hasBits0 &= ~1;
        }

        public const int UsernameFieldNumber = 5;
        private static readonly string UsernameDefaultValue = "";
        private string username_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string Username
        {
            get { return username_ ?? UsernameDefaultValue; }
            set { username_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value"); }
        }
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasUsername
        {
            get { return username_ != null; }
        }
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearUsername()
        {
            username_ = null;
        }

        public const int EmailFieldNumber = 6;
        private static readonly string EmailDefaultValue = "";
        private string email_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string Email
        {
            get { return email_ ?? EmailDefaultValue; }
            set { email_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value"); }
        }
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasEmail
        {
            get { return email_ != null; }
        }
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearEmail()
        {
            email_ = null;
        }

        public const int FullNameFieldNumber = 7;
        private string fullName_ = "";
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string FullName
        {
            get { return fullName_; }
            set { fullName_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        public const int RoleTypeFieldNumber = 8;
        private int roleType_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int RoleType
        {
            get { return roleType_; }
            set { roleType_ = value; }
        }

        public const int PartnerIdFieldNumber = 18;
        private static readonly long PartnerIdDefaultValue = 0L;
        private long partnerId_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long PartnerId
        {
            get { if ((_hasBits0 & 4) != 0) { return partnerId_; } else { return PartnerIdDefaultValue; } }
            set
            {
                _hasBits0 |= 4;
                partnerId_ = value;
            }
        }
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasPartnerId
        {
            get { return (_hasBits0 & 4) != 0; }
        }
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearPartnerId()
        {
            _hasBits0 &= ~4;
        }

        public const int PermissionsFieldNumber = 9;
        private static readonly string PermissionsDefaultValue = "";
        private string permissions_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string Permissions
        {
            get { return permissions_ ?? PermissionsDefaultValue; }
            set { permissions_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value"); }
        }
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasPermissions
        {
            get { return permissions_ != null; }
        }
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearPermissions()
        {
            permissions_ = null;
        }

        public const int ReasonPermissionsFieldNumber = 19;
        private static readonly string ReasonPermissionsDefaultValue = "";
        private string reasonPermissions_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string ReasonPermissions
        {
            get { return reasonPermissions_ ?? ReasonPermissionsDefaultValue; }
            set { reasonPermissions_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value"); }
        }
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasReasonPermissions
        {
            get { return reasonPermissions_ != null; }
        }
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearReasonPermissions()
        {
            reasonPermissions_ = null;
        }

        public const int MobileDeviceIdFieldNumber = 10;
        private static readonly string MobileDeviceIdDefaultValue = "";
        private string mobileDeviceId_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string MobileDeviceId
        {
            get { return mobileDeviceId_ ?? MobileDeviceIdDefaultValue; }
            set { mobileDeviceId_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value"); }
        }
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasMobileDeviceId
        {
            get { return mobileDeviceId_ != null; }
        }
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearMobileDeviceId()
        {
            mobileDeviceId_ = null;
        }

        public const int DefaultPayAccountIdFieldNumber = 11;
        private static readonly long DefaultPayAccountIdDefaultValue = 0L;
        private long defaultPayAccountId_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long DefaultPayAccountId
        {
            get { if ((_hasBits0 & 2) != 0) { return defaultPayAccountId_; } else { return DefaultPayAccountIdDefaultValue; } }
            set
            {
                _hasBits0 |= 2;
                defaultPayAccountId_ = value;
            }
        }
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasDefaultPayAccountId
        {
            get { return (_hasBits0 & 2) != 0; }
        }
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearDefaultPayAccountId()
        {
            _hasBits0 &= ~2;
        }

        public const int StatusFieldNumber = 12;
        private bool status_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Status
        {
            get { return status_; }
            set { status_ = value; }
        }

        public const int LastLoginFieldNumber = 13;
        private Google.Protobuf.WellKnownTypes.Timestamp lastLogin_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Google.Protobuf.WellKnownTypes.Timestamp LastLogin
        {
            get { return lastLogin_; }
            set { lastLogin_ = value; }
        }

        public const int PasswordChangedAtFieldNumber = 14;
        private Google.Protobuf.WellKnownTypes.Timestamp passwordChangedAt_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Google.Protobuf.WellKnownTypes.Timestamp PasswordChangedAt
        {
            get { return passwordChangedAt_; }
            set { passwordChangedAt_ = value; }
        }

        public const int DataJsonFieldNumber = 15;
        private string dataJson_ = "";
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string DataJson
        {
            get { return dataJson_; }
            set { dataJson_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        public const int CreatedAtFieldNumber = 16;
        private Google.Protobuf.WellKnownTypes.Timestamp createdAt_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Google.Protobuf.WellKnownTypes.Timestamp CreatedAt
        {
            get { return createdAt_; }
            set { createdAt_ = value; }
        }

        public const int UpdatedAtFieldNumber = 17;
        private Google.Protobuf.WellKnownTypes.Timestamp updatedAt_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Google.Protobuf.WellKnownTypes.Timestamp UpdatedAt
        {
            get { return updatedAt_; }
            set { updatedAt_ = value; }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as ManagedUser);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(ManagedUser other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(other, this)) return true;
            if (Uid != other.Uid) return false;
            if (Id != other.Id) return false;
            if (TenantId != other.TenantId) return false;
            if (StoreId != other.StoreId) return false;
            if (Username != other.Username) return false;
            if (Email != other.Email) return false;
            if (FullName != other.FullName) return false;
            if (RoleType != other.RoleType) return false;
            if (PartnerId != other.PartnerId) return false;
            if (Permissions != other.Permissions) return false;
            if (ReasonPermissions != other.ReasonPermissions) return false;
            if (MobileDeviceId != other.MobileDeviceId) return false;
            if (DefaultPayAccountId != other.DefaultPayAccountId) return false;
            if (Status != other.Status) return false;
            if (!object.Equals(LastLogin, other.LastLogin)) return false;
            if (!object.Equals(PasswordChangedAt, other.PasswordChangedAt)) return false;
            if (DataJson != other.DataJson) return false;
            if (!object.Equals(CreatedAt, other.CreatedAt)) return false;
            if (!object.Equals(UpdatedAt, other.UpdatedAt)) return false;
            return object.Equals(_unknownFields, other._unknownFields);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            if (Uid.Length != 0) hash ^= Uid.GetHashCode();
            if (Id != 0L) hash ^= Id.GetHashCode();
            if (TenantId != 0L) hash ^= TenantId.GetHashCode();
            if (HasStoreId) hash ^= StoreId.GetHashCode();
            if (HasUsername) hash ^= Username.GetHashCode();
            if (HasEmail) hash ^= Email.GetHashCode();
            if (FullName.Length != 0) hash ^= FullName.GetHashCode();
            if (RoleType != 0) hash ^= RoleType.GetHashCode();
            if (HasPartnerId) hash ^= PartnerId.GetHashCode();
            if (HasPermissions) hash ^= Permissions.GetHashCode();
            if (HasReasonPermissions) hash ^= ReasonPermissions.GetHashCode();
            if (HasMobileDeviceId) hash ^= MobileDeviceId.GetHashCode();
            if (HasDefaultPayAccountId) hash ^= DefaultPayAccountId.GetHashCode();
            if (Status) hash ^= Status.GetHashCode();
            if (lastLogin_ != null) hash ^= LastLogin.GetHashCode();
            if (passwordChangedAt_ != null) hash ^= PasswordChangedAt.GetHashCode();
            if (DataJson.Length != 0) hash ^= DataJson.GetHashCode();
            if (createdAt_ != null) hash ^= CreatedAt.GetHashCode();
            if (updatedAt_ != null) hash ^= UpdatedAt.GetHashCode();
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString()
        {
            return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(Google.Protobuf.CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void Google.Protobuf.IBufferMessage.InternalWriteTo(ref Google.Protobuf.WriteContext output)
        {
            if (Uid.Length != 0)
            {
                output.WriteRawTag(10);
                output.WriteString(Uid);
            }
            if (Id != 0L)
            {
                output.WriteRawTag(16);
                output.WriteInt64(Id);
            }
            if (TenantId != 0L)
            {
                output.WriteRawTag(24);
                output.WriteInt64(TenantId);
            }
            if (HasStoreId)
            {
                output.WriteRawTag(32);
                output.WriteInt64(StoreId);
            }
            if (HasUsername)
            {
                output.WriteRawTag(42);
                output.WriteString(Username);
            }
            if (HasEmail)
            {
                output.WriteRawTag(50);
                output.WriteString(Email);
            }
            if (FullName.Length != 0)
            {
                output.WriteRawTag(58);
                output.WriteString(FullName);
            }
            if (RoleType != 0)
            {
                output.WriteRawTag(64);
                output.WriteInt32(RoleType);
            }
            if (HasPermissions)
            {
                output.WriteRawTag(74);
                output.WriteString(Permissions);
            }
            if (HasMobileDeviceId)
            {
                output.WriteRawTag(82);
                output.WriteString(MobileDeviceId);
            }
            if (HasDefaultPayAccountId)
            {
                output.WriteRawTag(88);
                output.WriteInt64(DefaultPayAccountId);
            }
            if (Status)
            {
                output.WriteRawTag(96);
                output.WriteBool(Status);
            }
            if (lastLogin_ != null)
            {
                output.WriteRawTag(106);
                output.WriteMessage(LastLogin);
            }
            if (passwordChangedAt_ != null)
            {
                output.WriteRawTag(114);
                output.WriteMessage(PasswordChangedAt);
            }
            if (DataJson.Length != 0)
            {
                output.WriteRawTag(122);
                output.WriteString(DataJson);
            }
            if (createdAt_ != null)
            {
                output.WriteRawTag(130, 1);
                output.WriteMessage(CreatedAt);
            }
            if (updatedAt_ != null)
            {
                output.WriteRawTag(138, 1);
                output.WriteMessage(UpdatedAt);
            }
            if (HasPartnerId)
            {
                output.WriteRawTag(144, 1);
                output.WriteInt64(PartnerId);
            }
            if (HasReasonPermissions)
            {
                output.WriteRawTag(154, 1);
                output.WriteString(ReasonPermissions);
            }
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int size = 0;
            if (Uid.Length != 0) size += (1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(Uid));
            if (Id != 0L) size += (1 + Google.Protobuf.CodedOutputStream.ComputeInt64Size(Id));
            if (TenantId != 0L) size += (1 + Google.Protobuf.CodedOutputStream.ComputeInt64Size(TenantId));
            if (HasStoreId) size += (1 + Google.Protobuf.CodedOutputStream.ComputeInt64Size(StoreId));
            if (HasUsername) size += (1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(Username));
            if (HasEmail) size += (1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(Email));
            if (FullName.Length != 0) size += (1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(FullName));
            if (RoleType != 0) size += (1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(RoleType));
            if (HasPartnerId) size += (2 + Google.Protobuf.CodedOutputStream.ComputeInt64Size(PartnerId));
            if (HasPermissions) size += (1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(Permissions));
            if (HasReasonPermissions) size += (2 + Google.Protobuf.CodedOutputStream.ComputeStringSize(ReasonPermissions));
            if (HasMobileDeviceId) size += (1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(MobileDeviceId));
            if (HasDefaultPayAccountId) size += (1 + Google.Protobuf.CodedOutputStream.ComputeInt64Size(DefaultPayAccountId));
            if (Status) size += (1 + 1);
            if (lastLogin_ != null) size += (1 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(LastLogin));
            if (passwordChangedAt_ != null) size += (1 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(PasswordChangedAt));
            if (DataJson.Length != 0) size += (1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(DataJson));
            if (createdAt_ != null) size += (2 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(CreatedAt));
            if (updatedAt_ != null) size += (2 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(UpdatedAt));
            if (_unknownFields != null) size += _unknownFields.CalculateSize();
            return size;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(ManagedUser other)
        {
            if (other == null)
            {
                return;
            }
            if (other.Uid.Length != 0)
            {
                Uid = other.Uid;
            }
            if (other.Id != 0L)
            {
                Id = other.Id;
            }
            if (other.TenantId != 0L)
            {
                TenantId = other.TenantId;
            }
            if (other.HasStoreId)
            {
                StoreId = other.StoreId;
            }
            if (other.HasUsername)
            {
                Username = other.Username;
            }
            if (other.HasEmail)
            {
                Email = other.Email;
            }
            if (other.FullName.Length != 0)
            {
                FullName = other.FullName;
            }
            if (other.RoleType != 0)
            {
                RoleType = other.RoleType;
            }
            if (other.HasPartnerId)
            {
                PartnerId = other.PartnerId;
            }
            if (other.HasPermissions)
            {
                Permissions = other.Permissions;
            }
            if (other.HasReasonPermissions)
            {
                ReasonPermissions = other.ReasonPermissions;
            }
            if (other.HasMobileDeviceId)
            {
                MobileDeviceId = other.MobileDeviceId;
            }
            if (other.HasDefaultPayAccountId)
            {
                DefaultPayAccountId = other.DefaultPayAccountId;
            }
            if (other.Status)
            {
                Status = other.Status;
            }
            if (other.lastLogin_ != null)
            {
                if (lastLogin_ == null)
                {
                    LastLogin = new Google.Protobuf.WellKnownTypes.Timestamp();
                }
                LastLogin.MergeFrom(other.LastLogin);
            }
            if (other.passwordChangedAt_ != null)
            {
                if (passwordChangedAt_ == null)
                {
                    PasswordChangedAt = new Google.Protobuf.WellKnownTypes.Timestamp();
                }
                PasswordChangedAt.MergeFrom(other.PasswordChangedAt);
            }
            if (other.DataJson.Length != 0)
            {
                DataJson = other.DataJson;
            }
            if (other.createdAt_ != null)
            {
                if (createdAt_ == null)
                {
                    CreatedAt = new Google.Protobuf.WellKnownTypes.Timestamp();
                }
                CreatedAt.MergeFrom(other.CreatedAt);
            }
            if (other.updatedAt_ != null)
            {
                if (updatedAt_ == null)
                {
                    UpdatedAt = new Google.Protobuf.WellKnownTypes.Timestamp();
                }
                UpdatedAt.MergeFrom(other.UpdatedAt);
            }
            _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(Google.Protobuf.CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void Google.Protobuf.IBufferMessage.InternalMergeFrom(ref Google.Protobuf.ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                if ((tag & 7) == 4)
                {
                    return;
                }
                switch (tag)
                {
                    default:
                        _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 10:
                        Uid = input.ReadString();
                        break;
                    case 16:
                        Id = input.ReadInt64();
                        break;
                    case 24:
                        TenantId = input.ReadInt64();
                        break;
                    case 32:
                        StoreId = input.ReadInt64();
                        break;
                    case 42:
                        Username = input.ReadString();
                        break;
                    case 50:
                        Email = input.ReadString();
                        break;
                    case 58:
                        FullName = input.ReadString();
                        break;
                    case 64:
                        RoleType = input.ReadInt32();
                        break;
                    case 74:
                        Permissions = input.ReadString();
                        break;
                    case 82:
                        MobileDeviceId = input.ReadString();
                        break;
                    case 88:
                        DefaultPayAccountId = input.ReadInt64();
                        break;
                    case 96:
                        Status = input.ReadBool();
                        break;
                    case 106:
                        if (lastLogin_ == null)
                        {
                            LastLogin = new Google.Protobuf.WellKnownTypes.Timestamp();
                        }
                        input.ReadMessage(LastLogin);
                        break;
                    case 114:
                        if (passwordChangedAt_ == null)
                        {
                            PasswordChangedAt = new Google.Protobuf.WellKnownTypes.Timestamp();
                        }
                        input.ReadMessage(PasswordChangedAt);
                        break;
                    case 122:
                        DataJson = input.ReadString();
                        break;
                    case 130:
                        if (createdAt_ == null)
                        {
                            CreatedAt = new Google.Protobuf.WellKnownTypes.Timestamp();
                        }
                        input.ReadMessage(CreatedAt);
                        break;
                    case 138:
                        if (updatedAt_ == null)
                        {
                            UpdatedAt = new Google.Protobuf.WellKnownTypes.Timestamp();
                        }
                        input.ReadMessage(UpdatedAt);
                        break;
                    case 144:
                        PartnerId = input.ReadInt64();
                        break;
                    case 154:
                        ReasonPermissions = input.ReadString();
                        break;
                }
            }
        }
    }
}
