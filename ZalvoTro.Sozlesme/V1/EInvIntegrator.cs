using System.CodeDom.Compiler;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace ZalvoTro.Sozlesme.V1
{
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class EInvIntegrator : IMessage<EInvIntegrator>, IBufferMessage
    {
        private static readonly MessageParser<EInvIntegrator> _parser = new MessageParser<EInvIntegrator>(() => new EInvIntegrator());
        private UnknownFieldSet _unknownFields;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageParser<EInvIntegrator> Parser { get { return _parser; } }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor
        {
            get { return EbelgeReflection.Descriptor.MessageTypes[48]; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public EInvIntegrator()
        {
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public EInvIntegrator(EInvIntegrator other) : this()
        {
            uid_ = other.uid_;
            integratorType_ = other.integratorType_;
            title_ = other.title_;
            companyName_ = other.companyName_;
            taxNumber_ = other.taxNumber_;
            taxOffice_ = other.taxOffice_;
            telephone_ = other.telephone_;
            email_ = other.email_;
            address_ = other.address_;
            district_ = other.district_;
            city_ = other.city_;
            country_ = other.country_;
            postalCode_ = other.postalCode_;
            website_ = other.website_;
            username_ = other.username_;
            useDespatch_ = other.useDespatch_;
            useVoucher_ = other.useVoucher_;
            defaultIntegrator_ = other.defaultIntegrator_;
            sourceApp_ = other.sourceApp_;
            senderAliasInvoice_ = other.senderAliasInvoice_;
            senderAliasDespatch_ = other.senderAliasDespatch_;
            status_ = other.status_;
            isTest_ = other.isTest_;
            sendParamsJson_ = other.sendParamsJson_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public EInvIntegrator Clone()
        {
            return new EInvIntegrator(this);
        }

        public const int UidFieldNumber = 1;
        private string uid_ = "";
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string Uid
        {
            get { return uid_; }
            set { uid_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        public const int IntegratorTypeFieldNumber = 2;
        private int integratorType_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int IntegratorType
        {
            get { return integratorType_; }
            set { integratorType_ = value; }
        }

        public const int TitleFieldNumber = 3;
        private static readonly string TitleDefaultValue = "";
        private string title_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string Title
        {
            get { return title_ ?? TitleDefaultValue; }
            set { title_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool HasTitle
        {
            get { return title_ != null; }
        }
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void ClearTitle()
        {
            title_ = null;
        }

        public const int CompanyNameFieldNumber = 4;
        private static readonly string CompanyNameDefaultValue = "";
        private string companyName_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string CompanyName
        {
            get { return companyName_ ?? CompanyNameDefaultValue; }
            set { companyName_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool HasCompanyName
        {
            get { return companyName_ != null; }
        }
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void ClearCompanyName()
        {
            companyName_ = null;
        }

        public const int TaxNumberFieldNumber = 5;
        private static readonly string TaxNumberDefaultValue = "";
        private string taxNumber_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string TaxNumber
        {
            get { return taxNumber_ ?? TaxNumberDefaultValue; }
            set { taxNumber_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool HasTaxNumber
        {
            get { return taxNumber_ != null; }
        }
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void ClearTaxNumber()
        {
            taxNumber_ = null;
        }

        public const int TaxOfficeFieldNumber = 6;
        private static readonly string TaxOfficeDefaultValue = "";
        private string taxOffice_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string TaxOffice
        {
            get { return taxOffice_ ?? TaxOfficeDefaultValue; }
            set { taxOffice_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool HasTaxOffice
        {
            get { return taxOffice_ != null; }
        }
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void ClearTaxOffice()
        {
            taxOffice_ = null;
        }

        public const int TelephoneFieldNumber = 7;
        private static readonly string TelephoneDefaultValue = "";
        private string telephone_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string Telephone
        {
            get { return telephone_ ?? TelephoneDefaultValue; }
            set { telephone_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool HasTelephone
        {
            get { return telephone_ != null; }
        }
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void ClearTelephone()
        {
            telephone_ = null;
        }

        public const int EmailFieldNumber = 8;
        private static readonly string EmailDefaultValue = "";
        private string email_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string Email
        {
            get { return email_ ?? EmailDefaultValue; }
            set { email_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool HasEmail
        {
            get { return email_ != null; }
        }
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void ClearEmail()
        {
            email_ = null;
        }

        public const int AddressFieldNumber = 9;
        private static readonly string AddressDefaultValue = "";
        private string address_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string Address
        {
            get { return address_ ?? AddressDefaultValue; }
            set { address_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool HasAddress
        {
            get { return address_ != null; }
        }
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void ClearAddress()
        {
            address_ = null;
        }

        public const int DistrictFieldNumber = 10;
        private static readonly string DistrictDefaultValue = "";
        private string district_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string District
        {
            get { return district_ ?? DistrictDefaultValue; }
            set { district_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool HasDistrict
        {
            get { return district_ != null; }
        }
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void ClearDistrict()
        {
            district_ = null;
        }

        public const int CityFieldNumber = 11;
        private static readonly string CityDefaultValue = "";
        private string city_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string City
        {
            get { return city_ ?? CityDefaultValue; }
            set { city_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool HasCity
        {
            get { return city_ != null; }
        }
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void ClearCity()
        {
            city_ = null;
        }

        public const int CountryFieldNumber = 12;
        private static readonly string CountryDefaultValue = "";
        private string country_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string Country
        {
            get { return country_ ?? CountryDefaultValue; }
            set { country_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool HasCountry
        {
            get { return country_ != null; }
        }
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void ClearCountry()
        {
            country_ = null;
        }

        public const int PostalCodeFieldNumber = 13;
        private static readonly string PostalCodeDefaultValue = "";
        private string postalCode_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string PostalCode
        {
            get { return postalCode_ ?? PostalCodeDefaultValue; }
            set { postalCode_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool HasPostalCode
        {
            get { return postalCode_ != null; }
        }
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void ClearPostalCode()
        {
            postalCode_ = null;
        }

        public const int WebsiteFieldNumber = 14;
        private static readonly string WebsiteDefaultValue = "";
        private string website_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string Website
        {
            get { return website_ ?? WebsiteDefaultValue; }
            set { website_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool HasWebsite
        {
            get { return website_ != null; }
        }
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void ClearWebsite()
        {
            website_ = null;
        }

        public const int UsernameFieldNumber = 15;
        private static readonly string UsernameDefaultValue = "";
        private string username_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string Username
        {
            get { return username_ ?? UsernameDefaultValue; }
            set { username_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool HasUsername
        {
            get { return username_ != null; }
        }
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void ClearUsername()
        {
            username_ = null;
        }

        public const int UseDespatchFieldNumber = 16;
        private bool useDespatch_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool UseDespatch
        {
            get { return useDespatch_; }
            set { useDespatch_ = value; }
        }

        public const int UseVoucherFieldNumber = 17;
        private bool useVoucher_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool UseVoucher
        {
            get { return useVoucher_; }
            set { useVoucher_ = value; }
        }

        public const int DefaultIntegratorFieldNumber = 18;
        private bool defaultIntegrator_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool DefaultIntegrator
        {
            get { return defaultIntegrator_; }
            set { defaultIntegrator_ = value; }
        }

        public const int SourceAppFieldNumber = 19;
        private static readonly string SourceAppDefaultValue = "";
        private string sourceApp_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string SourceApp
        {
            get { return sourceApp_ ?? SourceAppDefaultValue; }
            set { sourceApp_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool HasSourceApp
        {
            get { return sourceApp_ != null; }
        }
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void ClearSourceApp()
        {
            sourceApp_ = null;
        }

        public const int SenderAliasInvoiceFieldNumber = 20;
        private static readonly string SenderAliasInvoiceDefaultValue = "";
        private string senderAliasInvoice_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string SenderAliasInvoice
        {
            get { return senderAliasInvoice_ ?? SenderAliasInvoiceDefaultValue; }
            set { senderAliasInvoice_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool HasSenderAliasInvoice
        {
            get { return senderAliasInvoice_ != null; }
        }
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void ClearSenderAliasInvoice()
        {
            senderAliasInvoice_ = null;
        }

        public const int SenderAliasDespatchFieldNumber = 21;
        private static readonly string SenderAliasDespatchDefaultValue = "";
        private string senderAliasDespatch_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string SenderAliasDespatch
        {
            get { return senderAliasDespatch_ ?? SenderAliasDespatchDefaultValue; }
            set { senderAliasDespatch_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool HasSenderAliasDespatch
        {
            get { return senderAliasDespatch_ != null; }
        }
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void ClearSenderAliasDespatch()
        {
            senderAliasDespatch_ = null;
        }

        public const int StatusFieldNumber = 22;
        private bool status_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Status
        {
            get { return status_; }
            set { status_ = value; }
        }

        public const int IsTestFieldNumber = 23;
        private bool isTest_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool IsTest
        {
            get { return isTest_; }
            set { isTest_ = value; }
        }

        public const int SendParamsJsonFieldNumber = 24;
        private string sendParamsJson_ = "";
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string SendParamsJson
        {
            get { return sendParamsJson_; }
            set { sendParamsJson_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as EInvIntegrator);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(EInvIntegrator other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(other, this)) return true;
            if (Uid != other.Uid) return false;
            if (IntegratorType != other.IntegratorType) return false;
            if (Title != other.Title) return false;
            if (CompanyName != other.CompanyName) return false;
            if (TaxNumber != other.TaxNumber) return false;
            if (TaxOffice != other.TaxOffice) return false;
            if (Telephone != other.Telephone) return false;
            if (Email != other.Email) return false;
            if (Address != other.Address) return false;
            if (District != other.District) return false;
            if (City != other.City) return false;
            if (Country != other.Country) return false;
            if (PostalCode != other.PostalCode) return false;
            if (Website != other.Website) return false;
            if (Username != other.Username) return false;
            if (UseDespatch != other.UseDespatch) return false;
            if (UseVoucher != other.UseVoucher) return false;
            if (DefaultIntegrator != other.DefaultIntegrator) return false;
            if (SourceApp != other.SourceApp) return false;
            if (SenderAliasInvoice != other.SenderAliasInvoice) return false;
            if (SenderAliasDespatch != other.SenderAliasDespatch) return false;
            if (Status != other.Status) return false;
            if (IsTest != other.IsTest) return false;
            if (SendParamsJson != other.SendParamsJson) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            if (Uid.Length != 0) hash ^= Uid.GetHashCode();
            if (IntegratorType != 0) hash ^= IntegratorType.GetHashCode();
            if (HasTitle) hash ^= Title.GetHashCode();
            if (HasCompanyName) hash ^= CompanyName.GetHashCode();
            if (HasTaxNumber) hash ^= TaxNumber.GetHashCode();
            if (HasTaxOffice) hash ^= TaxOffice.GetHashCode();
            if (HasTelephone) hash ^= Telephone.GetHashCode();
            if (HasEmail) hash ^= Email.GetHashCode();
            if (HasAddress) hash ^= Address.GetHashCode();
            if (HasDistrict) hash ^= District.GetHashCode();
            if (HasCity) hash ^= City.GetHashCode();
            if (HasCountry) hash ^= Country.GetHashCode();
            if (HasPostalCode) hash ^= PostalCode.GetHashCode();
            if (HasWebsite) hash ^= Website.GetHashCode();
            if (HasUsername) hash ^= Username.GetHashCode();
            if (UseDespatch) hash ^= UseDespatch.GetHashCode();
            if (UseVoucher) hash ^= UseVoucher.GetHashCode();
            if (DefaultIntegrator) hash ^= DefaultIntegrator.GetHashCode();
            if (HasSourceApp) hash ^= SourceApp.GetHashCode();
            if (HasSenderAliasInvoice) hash ^= SenderAliasInvoice.GetHashCode();
            if (HasSenderAliasDespatch) hash ^= SenderAliasDespatch.GetHashCode();
            if (Status) hash ^= Status.GetHashCode();
            if (IsTest) hash ^= IsTest.GetHashCode();
            if (SendParamsJson.Length != 0) hash ^= SendParamsJson.GetHashCode();
            if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
            return hash;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override string ToString()
        {
            return JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void WriteTo(CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            if (Uid.Length != 0)
            {
                output.WriteRawTag(10);
                output.WriteString(Uid);
            }
            if (IntegratorType != 0)
            {
                output.WriteRawTag(16);
                output.WriteInt32(IntegratorType);
            }
            if (HasTitle)
            {
                output.WriteRawTag(26);
                output.WriteString(Title);
            }
            if (HasCompanyName)
            {
                output.WriteRawTag(34);
                output.WriteString(CompanyName);
            }
            if (HasTaxNumber)
            {
                output.WriteRawTag(42);
                output.WriteString(TaxNumber);
            }
            if (HasTaxOffice)
            {
                output.WriteRawTag(50);
                output.WriteString(TaxOffice);
            }
            if (HasTelephone)
            {
                output.WriteRawTag(58);
                output.WriteString(Telephone);
            }
            if (HasEmail)
            {
                output.WriteRawTag(66);
                output.WriteString(Email);
            }
            if (HasAddress)
            {
                output.WriteRawTag(74);
                output.WriteString(Address);
            }
            if (HasDistrict)
            {
                output.WriteRawTag(82);
                output.WriteString(District);
            }
            if (HasCity)
            {
                output.WriteRawTag(90);
                output.WriteString(City);
            }
            if (HasCountry)
            {
                output.WriteRawTag(98);
                output.WriteString(Country);
            }
            if (HasPostalCode)
            {
                output.WriteRawTag(106);
                output.WriteString(PostalCode);
            }
            if (HasWebsite)
            {
                output.WriteRawTag(114);
                output.WriteString(Website);
            }
            if (HasUsername)
            {
                output.WriteRawTag(122);
                output.WriteString(Username);
            }
            if (UseDespatch)
            {
                output.WriteRawTag(128, 1);
                output.WriteBool(UseDespatch);
            }
            if (UseVoucher)
            {
                output.WriteRawTag(136, 1);
                output.WriteBool(UseVoucher);
            }
            if (DefaultIntegrator)
            {
                output.WriteRawTag(144, 1);
                output.WriteBool(DefaultIntegrator);
            }
            if (HasSourceApp)
            {
                output.WriteRawTag(154, 1);
                output.WriteString(SourceApp);
            }
            if (HasSenderAliasInvoice)
            {
                output.WriteRawTag(162, 1);
                output.WriteString(SenderAliasInvoice);
            }
            if (HasSenderAliasDespatch)
            {
                output.WriteRawTag(170, 1);
                output.WriteString(SenderAliasDespatch);
            }
            if (Status)
            {
                output.WriteRawTag(176, 1);
                output.WriteBool(Status);
            }
            if (IsTest)
            {
                output.WriteRawTag(184, 1);
                output.WriteBool(IsTest);
            }
            if (SendParamsJson.Length != 0)
            {
                output.WriteRawTag(194, 1);
                output.WriteString(SendParamsJson);
            }
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int size = 0;
            if (Uid.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Uid);
            if (IntegratorType != 0) size += 1 + CodedOutputStream.ComputeInt32Size(IntegratorType);
            if (HasTitle) size += 1 + CodedOutputStream.ComputeStringSize(Title);
            if (HasCompanyName) size += 1 + CodedOutputStream.ComputeStringSize(CompanyName);
            if (HasTaxNumber) size += 1 + CodedOutputStream.ComputeStringSize(TaxNumber);
            if (HasTaxOffice) size += 1 + CodedOutputStream.ComputeStringSize(TaxOffice);
            if (HasTelephone) size += 1 + CodedOutputStream.ComputeStringSize(Telephone);
            if (HasEmail) size += 1 + CodedOutputStream.ComputeStringSize(Email);
            if (HasAddress) size += 1 + CodedOutputStream.ComputeStringSize(Address);
            if (HasDistrict) size += 1 + CodedOutputStream.ComputeStringSize(District);
            if (HasCity) size += 1 + CodedOutputStream.ComputeStringSize(City);
            if (HasCountry) size += 1 + CodedOutputStream.ComputeStringSize(Country);
            if (HasPostalCode) size += 1 + CodedOutputStream.ComputeStringSize(PostalCode);
            if (HasWebsite) size += 1 + CodedOutputStream.ComputeStringSize(Website);
            if (HasUsername) size += 1 + CodedOutputStream.ComputeStringSize(Username);
            if (UseDespatch) size += 2 + 1;
            if (UseVoucher) size += 2 + 1;
            if (DefaultIntegrator) size += 2 + 1;
            if (HasSourceApp) size += 2 + CodedOutputStream.ComputeStringSize(SourceApp);
            if (HasSenderAliasInvoice) size += 2 + CodedOutputStream.ComputeStringSize(SenderAliasInvoice);
            if (HasSenderAliasDespatch) size += 2 + CodedOutputStream.ComputeStringSize(SenderAliasDespatch);
            if (Status) size += 2 + 1;
            if (IsTest) size += 2 + 1;
            if (SendParamsJson.Length != 0) size += 2 + CodedOutputStream.ComputeStringSize(SendParamsJson);
            if (_unknownFields != null) size += _unknownFields.CalculateSize();
            return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(EInvIntegrator other)
        {
            if (other == null) return;
            if (other.Uid.Length != 0) Uid = other.Uid;
            if (other.IntegratorType != 0) IntegratorType = other.IntegratorType;
            if (other.HasTitle) Title = other.Title;
            if (other.HasCompanyName) CompanyName = other.CompanyName;
            if (other.HasTaxNumber) TaxNumber = other.TaxNumber;
            if (other.HasTaxOffice) TaxOffice = other.TaxOffice;
            if (other.HasTelephone) Telephone = other.Telephone;
            if (other.HasEmail) Email = other.Email;
            if (other.HasAddress) Address = other.Address;
            if (other.HasDistrict) District = other.District;
            if (other.HasCity) City = other.City;
            if (other.HasCountry) Country = other.Country;
            if (other.HasPostalCode) PostalCode = other.PostalCode;
            if (other.HasWebsite) Website = other.Website;
            if (other.HasUsername) Username = other.Username;
            if (other.UseDespatch) UseDespatch = other.UseDespatch;
            if (other.UseVoucher) UseVoucher = other.UseVoucher;
            if (other.DefaultIntegrator) DefaultIntegrator = other.DefaultIntegrator;
            if (other.HasSourceApp) SourceApp = other.SourceApp;
            if (other.HasSenderAliasInvoice) SenderAliasInvoice = other.SenderAliasInvoice;
            if (other.HasSenderAliasDespatch) SenderAliasDespatch = other.SenderAliasDespatch;
            if (other.Status) Status = other.Status;
            if (other.IsTest) IsTest = other.IsTest;
            if (other.SendParamsJson.Length != 0) SendParamsJson = other.SendParamsJson;
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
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
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 10:
                        Uid = input.ReadString();
                        break;
                    case 16:
                        IntegratorType = input.ReadInt32();
                        break;
                    case 26:
                        Title = input.ReadString();
                        break;
                    case 34:
                        CompanyName = input.ReadString();
                        break;
                    case 42:
                        TaxNumber = input.ReadString();
                        break;
                    case 50:
                        TaxOffice = input.ReadString();
                        break;
                    case 58:
                        Telephone = input.ReadString();
                        break;
                    case 66:
                        Email = input.ReadString();
                        break;
                    case 74:
                        Address = input.ReadString();
                        break;
                    case 82:
                        District = input.ReadString();
                        break;
                    case 90:
                        City = input.ReadString();
                        break;
                    case 98:
                        Country = input.ReadString();
                        break;
                    case 106:
                        PostalCode = input.ReadString();
                        break;
                    case 114:
                        Website = input.ReadString();
                        break;
                    case 122:
                        Username = input.ReadString();
                        break;
                    case 128:
                        UseDespatch = input.ReadBool();
                        break;
                    case 136:
                        UseVoucher = input.ReadBool();
                        break;
                    case 144:
                        DefaultIntegrator = input.ReadBool();
                        break;
                    case 154:
                        SourceApp = input.ReadString();
                        break;
                    case 162:
                        SenderAliasInvoice = input.ReadString();
                        break;
                    case 170:
                        SenderAliasDespatch = input.ReadString();
                        break;
                    case 176:
                        Status = input.ReadBool();
                        break;
                    case 184:
                        IsTest = input.ReadBool();
                        break;
                    case 194:
                        SendParamsJson = input.ReadString();
                        break;
                }
            }
        }
    }
}
