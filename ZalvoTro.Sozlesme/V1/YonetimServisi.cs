#pragma warning disable 0414, 1591, 8981
#region Designer generated code

using grpc = global::Grpc.Core;

namespace ZalvoTro.Sozlesme.V1 {
  public static partial class YonetimServisi
  {
    /// <summary>
    /// Service part of every call path: the Method constructor joins it with a method name as "/" +
    /// service + "/" + name, so KullaniciListele travels as
    /// /ticari.v1.YonetimServisi/KullaniciListele. Client and server must use the same string,
    /// because gRPC routes a call by that path alone. Being declared first, it is set before any
    /// Method field below reads it; a Method field placed above it would read null, which the
    /// Method constructor rejects with an exception during type initialization, making the whole
    /// class unusable.
    /// </summary>
    static readonly string __ServiceName = "ticari.v1.YonetimServisi";

    /// <summary>
    /// Marshaller for UserListRequest, used only as the request side of __Method_KullaniciListele.
    /// Serialization goes through the shared __Helper_SerializeMessage method group, while the
    /// lambda reads UserListRequest.Parser only when a message arrives. The GeneratedCode attribute
    /// on this and every later field just tags the member for tools and has no effect at run time.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.UserListRequest> __Marshaller_ticari_v1_UserListRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.UserListRequest.Parser));
    /// <summary>
    /// Response marshaller of __Method_KullaniciListele; no other descriptor here returns
    /// UserListResponse, so changes to that message touch only this one call.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.UserListResponse> __Marshaller_ticari_v1_UserListResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.UserListResponse.Parser));
    /// <summary>
    /// Request marshaller for __Method_YetkiKatalogListele only; like every marshaller here it is
    /// created once, holds no per-call state and is reused by every call through that descriptor.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.PermissionCatalogRequest> __Marshaller_ticari_v1_PermissionCatalogRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.PermissionCatalogRequest.Parser));
    /// <summary>
    /// Reply marshaller for __Method_YetkiKatalogListele. Malformed reply bytes make the protobuf
    /// Parser throw InvalidProtocolBufferException during deserialization rather than yield a
    /// half-filled message.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.PermissionCatalogResponse> __Marshaller_ticari_v1_PermissionCatalogResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.PermissionCatalogResponse.Parser));
    /// <summary>
    /// Request side of __Method_DenetimKaydiListele and of no other descriptor. An instance with no
    /// fields set serializes to zero bytes and parses back to an all-default instance, so an
    /// all-default request is still a well-formed call.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.AuditLogListRequest> __Marshaller_ticari_v1_AuditLogListRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.AuditLogListRequest.Parser));
    /// <summary>
    /// Response side of __Method_DenetimKaydiListele; the lambda reads AuditLogListResponse.Parser
    /// at call time, not when this field is initialized.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.AuditLogListResponse> __Marshaller_ticari_v1_AuditLogListResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.AuditLogListResponse.Parser));
    /// <summary>
    /// Request marshaller for __Method_HataKaydiListele. The other error-log calls send different
    /// types: ErrorLogUpdateRequest for HataKaydiGuncelle and YonetimUidRequest for HataKaydiSil.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.ErrorLogListRequest> __Marshaller_ticari_v1_ErrorLogListRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.ErrorLogListRequest.Parser));
    /// <summary>
    /// Response marshaller for __Method_HataKaydiListele only; HataKaydiGuncelle returns
    /// ErrorLogSaveResponse instead, so the list reply and the update reply can change
    /// independently.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.ErrorLogListResponse> __Marshaller_ticari_v1_ErrorLogListResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.ErrorLogListResponse.Parser));
    /// <summary>
    /// Request side of __Method_GirisKaydiListele, the only descriptor here that uses the LoginLog
    /// types.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.LoginLogListRequest> __Marshaller_ticari_v1_LoginLogListRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.LoginLogListRequest.Parser));
    /// <summary>
    /// Response side of __Method_GirisKaydiListele; its type argument must equal that Method's
    /// TResponse, otherwise the constructor call below does not compile.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.LoginLogListResponse> __Marshaller_ticari_v1_LoginLogListResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.LoginLogListResponse.Parser));
    /// <summary>
    /// Request marshaller for __Method_OdemeSaglayiciListele; the other OdemeSaglayici descriptors
    /// send PaymentProviderSaveRequest, PaymentProviderUpdateRequest or YonetimUidRequest.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.PaymentProviderListRequest> __Marshaller_ticari_v1_PaymentProviderListRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.PaymentProviderListRequest.Parser));
    /// <summary>
    /// Response marshaller for __Method_OdemeSaglayiciListele only, separate from
    /// PaymentProviderSaveResponse returned by the create and update calls.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.PaymentProviderListResponse> __Marshaller_ticari_v1_PaymentProviderListResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.PaymentProviderListResponse.Parser));
    /// <summary>
    /// Request side of __Method_MagazaListele; MagazaGetir takes YonetimUidRequest instead of this
    /// type.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.StoreListRequest> __Marshaller_ticari_v1_StoreListRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.StoreListRequest.Parser));
    /// <summary>
    /// Response side of __Method_MagazaListele; every other Magaza descriptor replies with
    /// StoreSaveResponse or YonetimBosYanit.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.StoreListResponse> __Marshaller_ticari_v1_StoreListResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.StoreListResponse.Parser));
    /// <summary>
    /// Most shared request marshaller: 23 descriptors send YonetimUidRequest, among them
    /// MagazaGetir, every ...Sil call except EvrakSablonSil, KoleksiyonSil and CariEtiketSil, and
    /// many Entegrator and Webhook calls. A change to that message's fields alters the request of
    /// all 23 at once.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest> __Marshaller_ticari_v1_YonetimUidRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.YonetimUidRequest.Parser));
    /// <summary>
    /// Response marshaller shared by MagazaGetir, MagazaOlustur and MagazaGuncelle, so all three
    /// calls reply with one StoreSaveResponse type.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.StoreSaveResponse> __Marshaller_ticari_v1_StoreSaveResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.StoreSaveResponse.Parser));
    /// <summary>
    /// Request side of __Method_KdvDepartmanListele; the Okc variants use their own
    /// VatDepartmentOkc types, so the two lists never share a message.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.VatDepartmentListRequest> __Marshaller_ticari_v1_VatDepartmentListRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.VatDepartmentListRequest.Parser));
    /// <summary>
    /// Response side of __Method_KdvDepartmanListele only; KdvDepartmanKaydet replies with
    /// VatDepartmentSaveResponse, a separate type.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.VatDepartmentListResponse> __Marshaller_ticari_v1_VatDepartmentListResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.VatDepartmentListResponse.Parser));
    /// <summary>
    /// Request marshaller for __Method_KdvDepartmanOkcListele, kept apart from
    /// VatDepartmentListRequest even though both calls go through the same service.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.VatDepartmentOkcListRequest> __Marshaller_ticari_v1_VatDepartmentOkcListRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.VatDepartmentOkcListRequest.Parser));
    /// <summary>
    /// Response marshaller for __Method_KdvDepartmanOkcListele; KdvDepartmanOkcKaydet answers with
    /// VatDepartmentOkcSaveResponse instead.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.VatDepartmentOkcListResponse> __Marshaller_ticari_v1_VatDepartmentOkcListResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.VatDepartmentOkcListResponse.Parser));
    /// <summary>
    /// Request side of __Method_GenelAyarOku only; GenelAyarYaz sends GeneralSettingsSetRequest yet
    /// gets the same response type back.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.GeneralSettingsRequest> __Marshaller_ticari_v1_GeneralSettingsRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.GeneralSettingsRequest.Parser));
    /// <summary>
    /// Response marshaller shared by GenelAyarOku and GenelAyarYaz, so the read call and the write
    /// call return one message type and a field added to it appears in both replies.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.GeneralSettingsResponse> __Marshaller_ticari_v1_GeneralSettingsResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.GeneralSettingsResponse.Parser));
    /// <summary>
    /// Request side of __Method_GsmSaglayiciListele; the Gsm create, update, delete and test calls
    /// each send a different request type.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.GsmProviderListRequest> __Marshaller_ticari_v1_GsmProviderListRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.GsmProviderListRequest.Parser));
    /// <summary>
    /// Response side of __Method_GsmSaglayiciListele; no other descriptor returns
    /// GsmProviderListResponse.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.GsmProviderListResponse> __Marshaller_ticari_v1_GsmProviderListResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.GsmProviderListResponse.Parser));
    /// <summary>
    /// Request side of __Method_EvrakSablonListele only; EtiketSablonListele sends
    /// LabelTemplateListRequest even though it shares this call's response type.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.DocTemplateListRequest> __Marshaller_ticari_v1_DocTemplateListRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.DocTemplateListRequest.Parser));
    /// <summary>
    /// Response marshaller shared by EvrakSablonListele and EtiketSablonListele, so a field added
    /// to DocTemplateListResponse shows up in the replies of both calls.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.DocTemplateListResponse> __Marshaller_ticari_v1_DocTemplateListResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.DocTemplateListResponse.Parser));
    /// <summary>
    /// Request side of __Method_RaporSablonListele; report-template create and update have their
    /// own request types, while RaporSablonVarsayilanYap and RaporSablonSil send YonetimUidRequest.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.ReportTemplateListRequest> __Marshaller_ticari_v1_ReportTemplateListRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.ReportTemplateListRequest.Parser));
    /// <summary>
    /// Response side of __Method_RaporSablonListele; unlike DocTemplateListResponse, no second
    /// descriptor reuses this type.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.ReportTemplateListResponse> __Marshaller_ticari_v1_ReportTemplateListResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.ReportTemplateListResponse.Parser));
    /// <summary>
    /// Request marshaller for __Method_EtiketSablonListele, whose replies go through the
    /// DocTemplateListResponse marshaller rather than a label-specific one.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.LabelTemplateListRequest> __Marshaller_ticari_v1_LabelTemplateListRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.LabelTemplateListRequest.Parser));
    /// <summary>
    /// Request side of __Method_EtiketListem; the add, quantity and remove calls that return the
    /// same LabelQueueResponse each send their own request type.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.LabelQueueGetRequest> __Marshaller_ticari_v1_LabelQueueGetRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.LabelQueueGetRequest.Parser));
    /// <summary>
    /// Response marshaller shared by EtiketListem, EtiketListemeEkle, EtiketListemAdet and
    /// EtiketListemdenSil, so all four label-queue calls return one message type and a change to it
    /// reaches all of them.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.LabelQueueResponse> __Marshaller_ticari_v1_LabelQueueResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.LabelQueueResponse.Parser));
    /// <summary>
    /// Request side of __Method_SaglayiciKodListele, the only descriptor that uses the ProviderCode
    /// types.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.ProviderCodeListRequest> __Marshaller_ticari_v1_ProviderCodeListRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.ProviderCodeListRequest.Parser));
    /// <summary>
    /// Response side of __Method_SaglayiciKodListele and of nothing else in this class.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.ProviderCodeListResponse> __Marshaller_ticari_v1_ProviderCodeListResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.ProviderCodeListResponse.Parser));
    /// <summary>
    /// Request marshaller for __Method_KoleksiyonListele; KoleksiyonSil, KoleksiyonHesapla and
    /// KoleksiyonSirala send CollectionIdRequest or CollectionSortRequest instead.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.CollectionListRequest> __Marshaller_ticari_v1_CollectionListRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.CollectionListRequest.Parser));
    /// <summary>
    /// Response marshaller for __Method_KoleksiyonListele; create and update answer with
    /// CollectionSaveResponse, while KoleksiyonSil, KoleksiyonSirala and KoleksiyonHesapla answer
    /// with YonetimBosYanit.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.CollectionListResponse> __Marshaller_ticari_v1_CollectionListResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.CollectionListResponse.Parser));
    /// <summary>
    /// Request side of __Method_KoleksiyonUrunListele, the only descriptor using the
    /// CollectionProduct types.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.CollectionProductListRequest> __Marshaller_ticari_v1_CollectionProductListRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.CollectionProductListRequest.Parser));
    /// <summary>
    /// Response side of __Method_KoleksiyonUrunListele. Protobuf bytes carry field numbers and no
    /// type name, so this marshaller reads whatever bytes arrive against
    /// CollectionProductListResponse's own field numbering.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.CollectionProductListResponse> __Marshaller_ticari_v1_CollectionProductListResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.CollectionProductListResponse.Parser));
    /// <summary>
    /// Request marshaller for __Method_PromosyonListele only; PromosyonOlustur and
    /// PromosyonGuncelle send PromotionSaveRequest and PromotionUpdateRequest.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.PromotionListRequest> __Marshaller_ticari_v1_PromotionListRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.PromotionListRequest.Parser));
    /// <summary>
    /// Response marshaller for __Method_PromosyonListele; PromotionSaveResponse serves the create
    /// and update calls.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.PromotionListResponse> __Marshaller_ticari_v1_PromotionListResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.PromotionListResponse.Parser));
    /// <summary>
    /// Request side of __Method_CariEtiketListele only; CariEtiketEkle and CariEtiketSil both send
    /// PartnerLabelSaveRequest.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.PartnerLabelListRequest> __Marshaller_ticari_v1_PartnerLabelListRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.PartnerLabelListRequest.Parser));
    /// <summary>
    /// Response marshaller shared by CariEtiketListele, CariEtiketEkle and CariEtiketSil, so the
    /// two changing calls reply with the same type as the list call.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.PartnerLabelListResponse> __Marshaller_ticari_v1_PartnerLabelListResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.PartnerLabelListResponse.Parser));
    /// <summary>
    /// Request side of __Method_ListeOdemeKosuluListele; ListeOdemeKosuluKaydet sends
    /// PriceListTermSaveRequest.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.PriceListTermListRequest> __Marshaller_ticari_v1_PriceListTermListRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.PriceListTermListRequest.Parser));
    /// <summary>
    /// Response side of __Method_ListeOdemeKosuluListele only, distinct from
    /// PriceListTermSaveResponse.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.PriceListTermListResponse> __Marshaller_ticari_v1_PriceListTermListResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.PriceListTermListResponse.Parser));
    /// <summary>
    /// Request marshaller for __Method_EvrakSablonOlustur; EvrakSablonGuncelle sends
    /// DocTemplateUpdateRequest, but both calls share DocTemplateSaveResponse.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.DocTemplateCreateRequest> __Marshaller_ticari_v1_DocTemplateCreateRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.DocTemplateCreateRequest.Parser));
    /// <summary>
    /// Response marshaller shared by EvrakSablonOlustur and EvrakSablonGuncelle, so creation and
    /// update reply with one message type.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.DocTemplateSaveResponse> __Marshaller_ticari_v1_DocTemplateSaveResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.DocTemplateSaveResponse.Parser));
    /// <summary>
    /// Request marshaller for __Method_EvrakSablonGuncelle only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.DocTemplateUpdateRequest> __Marshaller_ticari_v1_DocTemplateUpdateRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.DocTemplateUpdateRequest.Parser));
    /// <summary>
    /// Request marshaller shared by EvrakSablonVarsayilanYap and EvrakSablonSil; the matching
    /// report-template calls send YonetimUidRequest instead, so the two template kinds are
    /// addressed by different message types.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.DocTemplateRefRequest> __Marshaller_ticari_v1_DocTemplateRefRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.DocTemplateRefRequest.Parser));
    /// <summary>
    /// Most shared response marshaller: 27 descriptors reply with YonetimBosYanit, from the
    /// template default and delete calls through KullaniciSifreSifirla to WebhookYenidenGonder.
    /// When no field of it is set, its payload is zero bytes and parses back to an all-default
    /// instance.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> __Marshaller_ticari_v1_YonetimBosYanit = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit.Parser));
    /// <summary>
    /// Request side of __Method_RaporSablonOlustur only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.ReportTemplateCreateRequest> __Marshaller_ticari_v1_ReportTemplateCreateRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.ReportTemplateCreateRequest.Parser));
    /// <summary>
    /// Response marshaller shared by RaporSablonOlustur and RaporSablonGuncelle.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.ReportTemplateSaveResponse> __Marshaller_ticari_v1_ReportTemplateSaveResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.ReportTemplateSaveResponse.Parser));
    /// <summary>
    /// Request side of __Method_RaporSablonGuncelle only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.ReportTemplateUpdateRequest> __Marshaller_ticari_v1_ReportTemplateUpdateRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.ReportTemplateUpdateRequest.Parser));
    /// <summary>
    /// Request side of __Method_EtiketListemeEkle, whose reply shares LabelQueueResponse with the
    /// other three label-queue calls.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.LabelQueueAddRequest> __Marshaller_ticari_v1_LabelQueueAddRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.LabelQueueAddRequest.Parser));
    /// <summary>
    /// Request side of __Method_EtiketListemAdet only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.LabelQueueQuantityRequest> __Marshaller_ticari_v1_LabelQueueQuantityRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.LabelQueueQuantityRequest.Parser));
    /// <summary>
    /// Request side of __Method_EtiketListemdenSil; unlike most ...Sil calls it does not send
    /// YonetimUidRequest.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.LabelQueueRemoveRequest> __Marshaller_ticari_v1_LabelQueueRemoveRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.LabelQueueRemoveRequest.Parser));
    /// <summary>
    /// Request marshaller for __Method_KoleksiyonOlustur only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.CollectionCreateRequest> __Marshaller_ticari_v1_CollectionCreateRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.CollectionCreateRequest.Parser));
    /// <summary>
    /// Response marshaller shared by KoleksiyonOlustur and KoleksiyonGuncelle.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.CollectionSaveResponse> __Marshaller_ticari_v1_CollectionSaveResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.CollectionSaveResponse.Parser));
    /// <summary>
    /// Request marshaller for __Method_KoleksiyonGuncelle only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.CollectionUpdateRequest> __Marshaller_ticari_v1_CollectionUpdateRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.CollectionUpdateRequest.Parser));
    /// <summary>
    /// Request marshaller shared by KoleksiyonSil and KoleksiyonHesapla; both send this type and
    /// both reply with YonetimBosYanit, so only the method name in the call path tells the two
    /// apart.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.CollectionIdRequest> __Marshaller_ticari_v1_CollectionIdRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.CollectionIdRequest.Parser));
    /// <summary>
    /// Request marshaller for __Method_KoleksiyonSirala only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.CollectionSortRequest> __Marshaller_ticari_v1_CollectionSortRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.CollectionSortRequest.Parser));
    /// <summary>
    /// Request side of __Method_OdemeSaglayiciOlustur only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.PaymentProviderSaveRequest> __Marshaller_ticari_v1_PaymentProviderSaveRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.PaymentProviderSaveRequest.Parser));
    /// <summary>
    /// Response marshaller shared by OdemeSaglayiciOlustur and OdemeSaglayiciGuncelle.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.PaymentProviderSaveResponse> __Marshaller_ticari_v1_PaymentProviderSaveResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.PaymentProviderSaveResponse.Parser));
    /// <summary>
    /// Request side of __Method_OdemeSaglayiciGuncelle only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.PaymentProviderUpdateRequest> __Marshaller_ticari_v1_PaymentProviderUpdateRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.PaymentProviderUpdateRequest.Parser));
    /// <summary>
    /// Request side of __Method_GsmSaglayiciOlustur only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.GsmProviderSaveRequest> __Marshaller_ticari_v1_GsmProviderSaveRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.GsmProviderSaveRequest.Parser));
    /// <summary>
    /// Response marshaller shared by GsmSaglayiciOlustur and GsmSaglayiciGuncelle.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.GsmProviderSaveResponse> __Marshaller_ticari_v1_GsmProviderSaveResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.GsmProviderSaveResponse.Parser));
    /// <summary>
    /// Request side of __Method_GsmSaglayiciGuncelle only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.GsmProviderUpdateRequest> __Marshaller_ticari_v1_GsmProviderUpdateRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.GsmProviderUpdateRequest.Parser));
    /// <summary>
    /// Request side of __Method_GsmSaglayiciTest, the only Gsm call with a request and response
    /// pair of its own.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.GsmProviderTestRequest> __Marshaller_ticari_v1_GsmProviderTestRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.GsmProviderTestRequest.Parser));
    /// <summary>
    /// Response side of __Method_GsmSaglayiciTest; unlike WebhookAboneligiTest, which replies with
    /// YonetimBosYanit, this test call has its own reply type.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.GsmProviderTestResponse> __Marshaller_ticari_v1_GsmProviderTestResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.GsmProviderTestResponse.Parser));
    /// <summary>
    /// Request marshaller for __Method_HataKaydiGuncelle only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.ErrorLogUpdateRequest> __Marshaller_ticari_v1_ErrorLogUpdateRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.ErrorLogUpdateRequest.Parser));
    /// <summary>
    /// Response marshaller for __Method_HataKaydiGuncelle, the single descriptor that uses
    /// ErrorLogSaveResponse.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.ErrorLogSaveResponse> __Marshaller_ticari_v1_ErrorLogSaveResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.ErrorLogSaveResponse.Parser));
    /// <summary>
    /// Request marshaller for __Method_HataBildir, which replies with YonetimBosYanit.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.FrontendErrorReportRequest> __Marshaller_ticari_v1_FrontendErrorReportRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.FrontendErrorReportRequest.Parser));
    /// <summary>
    /// Request side of __Method_KayitlariTemizle only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.CleanupRequest> __Marshaller_ticari_v1_CleanupRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.CleanupRequest.Parser));
    /// <summary>
    /// Response side of __Method_KayitlariTemizle, which has its own reply type instead of
    /// YonetimBosYanit.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.CleanupResponse> __Marshaller_ticari_v1_CleanupResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.CleanupResponse.Parser));
    /// <summary>
    /// Request side of __Method_GenelAyarYaz; its reply reuses GeneralSettingsResponse from
    /// GenelAyarOku.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.GeneralSettingsSetRequest> __Marshaller_ticari_v1_GeneralSettingsSetRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.GeneralSettingsSetRequest.Parser));
    /// <summary>
    /// Request marshaller shared by CariEtiketEkle and CariEtiketSil, the same message for both
    /// directions of change.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.PartnerLabelSaveRequest> __Marshaller_ticari_v1_PartnerLabelSaveRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.PartnerLabelSaveRequest.Parser));
    /// <summary>
    /// Request side of __Method_OdemeKosuluOlustur only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.PaymentTermCreateRequest> __Marshaller_ticari_v1_PaymentTermCreateRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.PaymentTermCreateRequest.Parser));
    /// <summary>
    /// Response marshaller shared by OdemeKosuluOlustur and OdemeKosuluGuncelle.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.PaymentTermSaveResponse> __Marshaller_ticari_v1_PaymentTermSaveResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.PaymentTermSaveResponse.Parser));
    /// <summary>
    /// Request side of __Method_OdemeKosuluGuncelle only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.PaymentTermUpdateRequest> __Marshaller_ticari_v1_PaymentTermUpdateRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.PaymentTermUpdateRequest.Parser));
    /// <summary>
    /// Request side of __Method_CariOdemeKosuluAta, which replies with YonetimBosYanit.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.PartnerTermSetRequest> __Marshaller_ticari_v1_PartnerTermSetRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.PartnerTermSetRequest.Parser));
    /// <summary>
    /// Request side of __Method_ListeOdemeKosuluKaydet; this record kind has a single Kaydet
    /// descriptor rather than an Olustur and Guncelle pair.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.PriceListTermSaveRequest> __Marshaller_ticari_v1_PriceListTermSaveRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.PriceListTermSaveRequest.Parser));
    /// <summary>
    /// Response side of __Method_ListeOdemeKosuluKaydet only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.PriceListTermSaveResponse> __Marshaller_ticari_v1_PriceListTermSaveResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.PriceListTermSaveResponse.Parser));
    /// <summary>
    /// Request side of __Method_CariGrupOlustur only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.PartnerGroupSaveRequest> __Marshaller_ticari_v1_PartnerGroupSaveRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.PartnerGroupSaveRequest.Parser));
    /// <summary>
    /// Response marshaller shared by CariGrupOlustur and CariGrupGuncelle.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.PartnerGroupSaveResponse> __Marshaller_ticari_v1_PartnerGroupSaveResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.PartnerGroupSaveResponse.Parser));
    /// <summary>
    /// Request side of __Method_CariGrupGuncelle only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.PartnerGroupUpdateRequest> __Marshaller_ticari_v1_PartnerGroupUpdateRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.PartnerGroupUpdateRequest.Parser));
    /// <summary>
    /// Request side of __Method_MagazaOlustur; its reply marshaller, StoreSaveResponse, sits higher
    /// up and is already initialized when the Method fields are built.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.StoreSaveRequest> __Marshaller_ticari_v1_StoreSaveRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.StoreSaveRequest.Parser));
    /// <summary>
    /// Request side of __Method_MagazaGuncelle only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.StoreUpdateRequest> __Marshaller_ticari_v1_StoreUpdateRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.StoreUpdateRequest.Parser));
    /// <summary>
    /// Request side of __Method_KullaniciOlustur only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.UserCreateRequest> __Marshaller_ticari_v1_UserCreateRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.UserCreateRequest.Parser));
    /// <summary>
    /// Response marshaller shared by KullaniciOlustur and KullaniciGuncelle.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.UserSaveResponse> __Marshaller_ticari_v1_UserSaveResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.UserSaveResponse.Parser));
    /// <summary>
    /// Request side of __Method_KullaniciGuncelle only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.UserUpdateRequest> __Marshaller_ticari_v1_UserUpdateRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.UserUpdateRequest.Parser));
    /// <summary>
    /// Request side of __Method_KullaniciSifreSifirla, which replies with YonetimBosYanit.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.UserPasswordResetRequest> __Marshaller_ticari_v1_UserPasswordResetRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.UserPasswordResetRequest.Parser));
    /// <summary>
    /// Request side of __Method_PromosyonOlustur only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.PromotionSaveRequest> __Marshaller_ticari_v1_PromotionSaveRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.PromotionSaveRequest.Parser));
    /// <summary>
    /// Response marshaller shared by PromosyonOlustur and PromosyonGuncelle.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.PromotionSaveResponse> __Marshaller_ticari_v1_PromotionSaveResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.PromotionSaveResponse.Parser));
    /// <summary>
    /// Request side of __Method_PromosyonGuncelle only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.PromotionUpdateRequest> __Marshaller_ticari_v1_PromotionUpdateRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.PromotionUpdateRequest.Parser));
    /// <summary>
    /// Request side of __Method_KdvDepartmanKaydet, a single Kaydet descriptor with no separate
    /// Guncelle call.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.VatDepartmentSaveRequest> __Marshaller_ticari_v1_VatDepartmentSaveRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.VatDepartmentSaveRequest.Parser));
    /// <summary>
    /// Response side of __Method_KdvDepartmanKaydet only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.VatDepartmentSaveResponse> __Marshaller_ticari_v1_VatDepartmentSaveResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.VatDepartmentSaveResponse.Parser));
    /// <summary>
    /// Request side of __Method_KdvDepartmanOkcKaydet only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.VatDepartmentOkcSaveRequest> __Marshaller_ticari_v1_VatDepartmentOkcSaveRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.VatDepartmentOkcSaveRequest.Parser));
    /// <summary>
    /// Response side of __Method_KdvDepartmanOkcKaydet only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.VatDepartmentOkcSaveResponse> __Marshaller_ticari_v1_VatDepartmentOkcSaveResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.VatDepartmentOkcSaveResponse.Parser));
    /// <summary>
    /// Request side of __Method_KanalFiyatOnbellegiListele, the only user of the ChannelPrice
    /// types.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.ChannelPriceListRequest> __Marshaller_ticari_v1_ChannelPriceListRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.ChannelPriceListRequest.Parser));
    /// <summary>
    /// Response side of __Method_KanalFiyatOnbellegiListele only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.ChannelPriceListResponse> __Marshaller_ticari_v1_ChannelPriceListResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.ChannelPriceListResponse.Parser));
    /// <summary>
    /// Request side of __Method_FiyatOnbellekYenile only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.PriceCacheRebuildRequest> __Marshaller_ticari_v1_PriceCacheRebuildRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.PriceCacheRebuildRequest.Parser));
    /// <summary>
    /// Response side of __Method_FiyatOnbellekYenile, which has its own reply type instead of
    /// YonetimBosYanit.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.PriceCacheRebuildResponse> __Marshaller_ticari_v1_PriceCacheRebuildResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.PriceCacheRebuildResponse.Parser));
    /// <summary>
    /// Request side of __Method_McpAnahtarListele only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.McpKeyListRequest> __Marshaller_ticari_v1_McpKeyListRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.McpKeyListRequest.Parser));
    /// <summary>
    /// Response side of __Method_McpAnahtarListele only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.McpKeyListResponse> __Marshaller_ticari_v1_McpKeyListResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.McpKeyListResponse.Parser));
    /// <summary>
    /// Request side of __Method_McpAnahtarOlustur only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.McpKeyCreateRequest> __Marshaller_ticari_v1_McpKeyCreateRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.McpKeyCreateRequest.Parser));
    /// <summary>
    /// Response side of __Method_McpAnahtarOlustur; McpAnahtarIptal replies with YonetimBosYanit
    /// instead.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.McpKeyCreateResponse> __Marshaller_ticari_v1_McpKeyCreateResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.McpKeyCreateResponse.Parser));
    /// <summary>
    /// Request side of __Method_EntegratorAnahtarListele only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.IntegrationKeyListRequest> __Marshaller_ticari_v1_IntegrationKeyListRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.IntegrationKeyListRequest.Parser));
    /// <summary>
    /// Response side of __Method_EntegratorAnahtarListele only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.IntegrationKeyListResponse> __Marshaller_ticari_v1_IntegrationKeyListResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.IntegrationKeyListResponse.Parser));
    /// <summary>
    /// Request side of __Method_EntegratorAnahtarOlustur only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.IntegrationKeyCreateRequest> __Marshaller_ticari_v1_IntegrationKeyCreateRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.IntegrationKeyCreateRequest.Parser));
    /// <summary>
    /// Response marshaller shared by EntegratorAnahtarOlustur and EntegratorAnahtarDondur, so both
    /// calls reply with the same message type.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.IntegrationKeyCreateResponse> __Marshaller_ticari_v1_IntegrationKeyCreateResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.IntegrationKeyCreateResponse.Parser));
    /// <summary>
    /// Request side of __Method_EntegratorAnahtarYetkiGuncelle only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.IntegrationKeyPermissionsRequest> __Marshaller_ticari_v1_IntegrationKeyPermissionsRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.IntegrationKeyPermissionsRequest.Parser));
    /// <summary>
    /// Marshaller for IntegrationKey itself, used as the reply of EntegratorAnahtarYetkiGuncelle,
    /// so that call returns the key message directly rather than a wrapper response.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.IntegrationKey> __Marshaller_ticari_v1_IntegrationKey = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.IntegrationKey.Parser));
    /// <summary>
    /// Request side of __Method_EntegratorAnahtarDondur only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.IntegrationKeyRotateRequest> __Marshaller_ticari_v1_IntegrationKeyRotateRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.IntegrationKeyRotateRequest.Parser));
    /// <summary>
    /// Request side of __Method_EntegratorAnahtarKullanim only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.IntegrationKeyUsageRequest> __Marshaller_ticari_v1_IntegrationKeyUsageRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.IntegrationKeyUsageRequest.Parser));
    /// <summary>
    /// Response side of __Method_EntegratorAnahtarKullanim only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.IntegrationKeyUsageResponse> __Marshaller_ticari_v1_IntegrationKeyUsageResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.IntegrationKeyUsageResponse.Parser));
    /// <summary>
    /// Request side of __Method_EntegratorBaglantiListele only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.IntegrationConnectionListRequest> __Marshaller_ticari_v1_IntegrationConnectionListRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.IntegrationConnectionListRequest.Parser));
    /// <summary>
    /// Response side of __Method_EntegratorBaglantiListele only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.IntegrationConnectionListResponse> __Marshaller_ticari_v1_IntegrationConnectionListResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.IntegrationConnectionListResponse.Parser));
    /// <summary>
    /// Request side of __Method_EntegratorBaglantiOlustur only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.IntegrationConnectionSaveRequest> __Marshaller_ticari_v1_IntegrationConnectionSaveRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.IntegrationConnectionSaveRequest.Parser));
    /// <summary>
    /// Marshaller for IntegrationConnection, the reply type shared by EntegratorBaglantiOlustur and
    /// EntegratorBaglantiGuncelle.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.IntegrationConnection> __Marshaller_ticari_v1_IntegrationConnection = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.IntegrationConnection.Parser));
    /// <summary>
    /// Request side of __Method_EntegratorBaglantiGuncelle only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.IntegrationConnectionUpdateRequest> __Marshaller_ticari_v1_IntegrationConnectionUpdateRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.IntegrationConnectionUpdateRequest.Parser));
    /// <summary>
    /// Reply marshaller of __Method_EntegratorBaglantiDurumu, the only descriptor returning
    /// IntegrationConnectionStatus.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.IntegrationConnectionStatus> __Marshaller_ticari_v1_IntegrationConnectionStatus = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.IntegrationConnectionStatus.Parser));
    /// <summary>
    /// Reply marshaller of __Method_EntegratorGelenSiparisListele; that call has no matching
    /// list-request type and sends YonetimUidRequest instead.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.IntegrationIncomingOrderListResponse> __Marshaller_ticari_v1_IntegrationIncomingOrderListResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.IntegrationIncomingOrderListResponse.Parser));
    /// <summary>
    /// Request side of __Method_EntegratorBekleyenSiparisListele only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.IntegrationHeldOrderListRequest> __Marshaller_ticari_v1_IntegrationHeldOrderListRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.IntegrationHeldOrderListRequest.Parser));
    /// <summary>
    /// Response side of __Method_EntegratorBekleyenSiparisListele only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.IntegrationHeldOrderListResponse> __Marshaller_ticari_v1_IntegrationHeldOrderListResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.IntegrationHeldOrderListResponse.Parser));
    /// <summary>
    /// Reply marshaller of __Method_EntegratorBekleyenSiparisYenidenDene, which pairs it with
    /// YonetimUidRequest.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.IntegrationHeldOrderRetryResponse> __Marshaller_ticari_v1_IntegrationHeldOrderRetryResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.IntegrationHeldOrderRetryResponse.Parser));
    /// <summary>
    /// Request side of __Method_WebhookAboneligiListele only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.WebhookSubscriptionListRequest> __Marshaller_ticari_v1_WebhookSubscriptionListRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.WebhookSubscriptionListRequest.Parser));
    /// <summary>
    /// Response side of __Method_WebhookAboneligiListele only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.WebhookSubscriptionListResponse> __Marshaller_ticari_v1_WebhookSubscriptionListResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.WebhookSubscriptionListResponse.Parser));
    /// <summary>
    /// Request side of __Method_WebhookAboneligiOlustur only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.WebhookSubscriptionCreateRequest> __Marshaller_ticari_v1_WebhookSubscriptionCreateRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.WebhookSubscriptionCreateRequest.Parser));
    /// <summary>
    /// Response marshaller shared by WebhookAboneligiOlustur and WebhookAboneligiSirDondur, so both
    /// calls return one message type.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.WebhookSubscriptionSecretResponse> __Marshaller_ticari_v1_WebhookSubscriptionSecretResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.WebhookSubscriptionSecretResponse.Parser));
    /// <summary>
    /// Request side of __Method_WebhookAboneligiGuncelle only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.WebhookSubscriptionUpdateRequest> __Marshaller_ticari_v1_WebhookSubscriptionUpdateRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.WebhookSubscriptionUpdateRequest.Parser));
    /// <summary>
    /// Marshaller for WebhookSubscription, used as the reply of WebhookAboneligiGuncelle, which
    /// returns that message directly.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.WebhookSubscription> __Marshaller_ticari_v1_WebhookSubscription = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.WebhookSubscription.Parser));
    /// <summary>
    /// Request side of __Method_WebhookTeslimatListele only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.WebhookDeliveryListRequest> __Marshaller_ticari_v1_WebhookDeliveryListRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.WebhookDeliveryListRequest.Parser));
    /// <summary>
    /// Response side of __Method_WebhookTeslimatListele only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.WebhookDeliveryListResponse> __Marshaller_ticari_v1_WebhookDeliveryListResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.WebhookDeliveryListResponse.Parser));
    /// <summary>
    /// Request side of __Method_WebhookYenidenGonder, which replies with YonetimBosYanit.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.WebhookRedeliverRequest> __Marshaller_ticari_v1_WebhookRedeliverRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.WebhookRedeliverRequest.Parser));
    /// <summary>
    /// Request side of __Method_WebhookOlayKatalogListele only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.WebhookEventCatalogRequest> __Marshaller_ticari_v1_WebhookEventCatalogRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.WebhookEventCatalogRequest.Parser));
    /// <summary>
    /// Response side of __Method_WebhookOlayKatalogListele; it is the last marshaller, so every
    /// Method field below finds all of its marshallers already set.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.WebhookEventCatalogResponse> __Marshaller_ticari_v1_WebhookEventCatalogResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::ZalvoTro.Sozlesme.V1.WebhookEventCatalogResponse.Parser));

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/KullaniciListele. The name string, not the C# field
    /// name, goes into the call path, so renaming the field changes nothing on the wire while
    /// editing the string makes client and server stop matching.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.UserListRequest, global::ZalvoTro.Sozlesme.V1.UserListResponse> __Method_KullaniciListele = new grpc::Method<global::ZalvoTro.Sozlesme.V1.UserListRequest, global::ZalvoTro.Sozlesme.V1.UserListResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "KullaniciListele",
        __Marshaller_ticari_v1_UserListRequest,
        __Marshaller_ticari_v1_UserListResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/YetkiKatalogListele. MethodType.Unary means exactly one
    /// PermissionCatalogRequest per call and one PermissionCatalogResponse or an error status back,
    /// with no streaming in either direction.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.PermissionCatalogRequest, global::ZalvoTro.Sozlesme.V1.PermissionCatalogResponse> __Method_YetkiKatalogListele = new grpc::Method<global::ZalvoTro.Sozlesme.V1.PermissionCatalogRequest, global::ZalvoTro.Sozlesme.V1.PermissionCatalogResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "YetkiKatalogListele",
        __Marshaller_ticari_v1_PermissionCatalogRequest,
        __Marshaller_ticari_v1_PermissionCatalogResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/DenetimKaydiListele, pairing AuditLogListRequest with
    /// AuditLogListResponse; neither type is used by any other descriptor here.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.AuditLogListRequest, global::ZalvoTro.Sozlesme.V1.AuditLogListResponse> __Method_DenetimKaydiListele = new grpc::Method<global::ZalvoTro.Sozlesme.V1.AuditLogListRequest, global::ZalvoTro.Sozlesme.V1.AuditLogListResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "DenetimKaydiListele",
        __Marshaller_ticari_v1_AuditLogListRequest,
        __Marshaller_ticari_v1_AuditLogListResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/HataKaydiListele; HataKaydiGuncelle and HataKaydiSil
    /// come much later with their own request types.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.ErrorLogListRequest, global::ZalvoTro.Sozlesme.V1.ErrorLogListResponse> __Method_HataKaydiListele = new grpc::Method<global::ZalvoTro.Sozlesme.V1.ErrorLogListRequest, global::ZalvoTro.Sozlesme.V1.ErrorLogListResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "HataKaydiListele",
        __Marshaller_ticari_v1_ErrorLogListRequest,
        __Marshaller_ticari_v1_ErrorLogListResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/GirisKaydiListele. The request marshaller must come
    /// before the response marshaller; swapping them does not compile, because the two generic
    /// arguments differ.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.LoginLogListRequest, global::ZalvoTro.Sozlesme.V1.LoginLogListResponse> __Method_GirisKaydiListele = new grpc::Method<global::ZalvoTro.Sozlesme.V1.LoginLogListRequest, global::ZalvoTro.Sozlesme.V1.LoginLogListResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GirisKaydiListele",
        __Marshaller_ticari_v1_LoginLogListRequest,
        __Marshaller_ticari_v1_LoginLogListResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/OdemeSaglayiciListele. Its list reply type differs from
    /// PaymentProviderSaveResponse used by OdemeSaglayiciOlustur and OdemeSaglayiciGuncelle, so
    /// list and save replies can change separately.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.PaymentProviderListRequest, global::ZalvoTro.Sozlesme.V1.PaymentProviderListResponse> __Method_OdemeSaglayiciListele = new grpc::Method<global::ZalvoTro.Sozlesme.V1.PaymentProviderListRequest, global::ZalvoTro.Sozlesme.V1.PaymentProviderListResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "OdemeSaglayiciListele",
        __Marshaller_ticari_v1_PaymentProviderListRequest,
        __Marshaller_ticari_v1_PaymentProviderListResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/MagazaListele; StoreListRequest and StoreListResponse
    /// appear in no other descriptor.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.StoreListRequest, global::ZalvoTro.Sozlesme.V1.StoreListResponse> __Method_MagazaListele = new grpc::Method<global::ZalvoTro.Sozlesme.V1.StoreListRequest, global::ZalvoTro.Sozlesme.V1.StoreListResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "MagazaListele",
        __Marshaller_ticari_v1_StoreListRequest,
        __Marshaller_ticari_v1_StoreListResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/MagazaGetir. It sends the shared YonetimUidRequest and
    /// replies with StoreSaveResponse, the type MagazaOlustur and MagazaGuncelle also return, so a
    /// field added to that response also appears in this call's reply.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.StoreSaveResponse> __Method_MagazaGetir = new grpc::Method<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.StoreSaveResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "MagazaGetir",
        __Marshaller_ticari_v1_YonetimUidRequest,
        __Marshaller_ticari_v1_StoreSaveResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/KdvDepartmanListele; the descriptor carries no deadline
    /// or headers, which come with each call's options instead.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.VatDepartmentListRequest, global::ZalvoTro.Sozlesme.V1.VatDepartmentListResponse> __Method_KdvDepartmanListele = new grpc::Method<global::ZalvoTro.Sozlesme.V1.VatDepartmentListRequest, global::ZalvoTro.Sozlesme.V1.VatDepartmentListResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "KdvDepartmanListele",
        __Marshaller_ticari_v1_VatDepartmentListRequest,
        __Marshaller_ticari_v1_VatDepartmentListResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/KdvDepartmanOkcListele, fully separate in message types
    /// from KdvDepartmanListele above.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.VatDepartmentOkcListRequest, global::ZalvoTro.Sozlesme.V1.VatDepartmentOkcListResponse> __Method_KdvDepartmanOkcListele = new grpc::Method<global::ZalvoTro.Sozlesme.V1.VatDepartmentOkcListRequest, global::ZalvoTro.Sozlesme.V1.VatDepartmentOkcListResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "KdvDepartmanOkcListele",
        __Marshaller_ticari_v1_VatDepartmentOkcListRequest,
        __Marshaller_ticari_v1_VatDepartmentOkcListResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/GenelAyarOku; its response type is the same one
    /// GenelAyarYaz returns.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.GeneralSettingsRequest, global::ZalvoTro.Sozlesme.V1.GeneralSettingsResponse> __Method_GenelAyarOku = new grpc::Method<global::ZalvoTro.Sozlesme.V1.GeneralSettingsRequest, global::ZalvoTro.Sozlesme.V1.GeneralSettingsResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GenelAyarOku",
        __Marshaller_ticari_v1_GeneralSettingsRequest,
        __Marshaller_ticari_v1_GeneralSettingsResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/GsmSaglayiciListele, the list entry of the five Gsm
    /// descriptors.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.GsmProviderListRequest, global::ZalvoTro.Sozlesme.V1.GsmProviderListResponse> __Method_GsmSaglayiciListele = new grpc::Method<global::ZalvoTro.Sozlesme.V1.GsmProviderListRequest, global::ZalvoTro.Sozlesme.V1.GsmProviderListResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GsmSaglayiciListele",
        __Marshaller_ticari_v1_GsmProviderListRequest,
        __Marshaller_ticari_v1_GsmProviderListResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/EvrakSablonListele; its response marshaller is the same
    /// instance EtiketSablonListele uses.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.DocTemplateListRequest, global::ZalvoTro.Sozlesme.V1.DocTemplateListResponse> __Method_EvrakSablonListele = new grpc::Method<global::ZalvoTro.Sozlesme.V1.DocTemplateListRequest, global::ZalvoTro.Sozlesme.V1.DocTemplateListResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "EvrakSablonListele",
        __Marshaller_ticari_v1_DocTemplateListRequest,
        __Marshaller_ticari_v1_DocTemplateListResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/RaporSablonListele, pairing ReportTemplateListRequest
    /// with ReportTemplateListResponse.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.ReportTemplateListRequest, global::ZalvoTro.Sozlesme.V1.ReportTemplateListResponse> __Method_RaporSablonListele = new grpc::Method<global::ZalvoTro.Sozlesme.V1.ReportTemplateListRequest, global::ZalvoTro.Sozlesme.V1.ReportTemplateListResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "RaporSablonListele",
        __Marshaller_ticari_v1_ReportTemplateListRequest,
        __Marshaller_ticari_v1_ReportTemplateListResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/EtiketSablonListele. It sends LabelTemplateListRequest
    /// but replies with DocTemplateListResponse, the same type as EvrakSablonListele, so one reply
    /// type serves both template lists.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.LabelTemplateListRequest, global::ZalvoTro.Sozlesme.V1.DocTemplateListResponse> __Method_EtiketSablonListele = new grpc::Method<global::ZalvoTro.Sozlesme.V1.LabelTemplateListRequest, global::ZalvoTro.Sozlesme.V1.DocTemplateListResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "EtiketSablonListele",
        __Marshaller_ticari_v1_LabelTemplateListRequest,
        __Marshaller_ticari_v1_DocTemplateListResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/EtiketListem; the three EtiketListem... calls below
    /// return the same LabelQueueResponse type as this one.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.LabelQueueGetRequest, global::ZalvoTro.Sozlesme.V1.LabelQueueResponse> __Method_EtiketListem = new grpc::Method<global::ZalvoTro.Sozlesme.V1.LabelQueueGetRequest, global::ZalvoTro.Sozlesme.V1.LabelQueueResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "EtiketListem",
        __Marshaller_ticari_v1_LabelQueueGetRequest,
        __Marshaller_ticari_v1_LabelQueueResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/SaglayiciKodListele, pairing ProviderCodeListRequest
    /// with ProviderCodeListResponse.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.ProviderCodeListRequest, global::ZalvoTro.Sozlesme.V1.ProviderCodeListResponse> __Method_SaglayiciKodListele = new grpc::Method<global::ZalvoTro.Sozlesme.V1.ProviderCodeListRequest, global::ZalvoTro.Sozlesme.V1.ProviderCodeListResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "SaglayiciKodListele",
        __Marshaller_ticari_v1_ProviderCodeListRequest,
        __Marshaller_ticari_v1_ProviderCodeListResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/KoleksiyonListele, the list entry of the seven
    /// Koleksiyon descriptors.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.CollectionListRequest, global::ZalvoTro.Sozlesme.V1.CollectionListResponse> __Method_KoleksiyonListele = new grpc::Method<global::ZalvoTro.Sozlesme.V1.CollectionListRequest, global::ZalvoTro.Sozlesme.V1.CollectionListResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "KoleksiyonListele",
        __Marshaller_ticari_v1_CollectionListRequest,
        __Marshaller_ticari_v1_CollectionListResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/KoleksiyonUrunListele, pairing
    /// CollectionProductListRequest with CollectionProductListResponse.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.CollectionProductListRequest, global::ZalvoTro.Sozlesme.V1.CollectionProductListResponse> __Method_KoleksiyonUrunListele = new grpc::Method<global::ZalvoTro.Sozlesme.V1.CollectionProductListRequest, global::ZalvoTro.Sozlesme.V1.CollectionProductListResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "KoleksiyonUrunListele",
        __Marshaller_ticari_v1_CollectionProductListRequest,
        __Marshaller_ticari_v1_CollectionProductListResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/PromosyonListele, pairing PromotionListRequest with
    /// PromotionListResponse.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.PromotionListRequest, global::ZalvoTro.Sozlesme.V1.PromotionListResponse> __Method_PromosyonListele = new grpc::Method<global::ZalvoTro.Sozlesme.V1.PromotionListRequest, global::ZalvoTro.Sozlesme.V1.PromotionListResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "PromosyonListele",
        __Marshaller_ticari_v1_PromotionListRequest,
        __Marshaller_ticari_v1_PromotionListResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/CariEtiketListele; CariEtiketEkle and CariEtiketSil
    /// return the same PartnerLabelListResponse type.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.PartnerLabelListRequest, global::ZalvoTro.Sozlesme.V1.PartnerLabelListResponse> __Method_CariEtiketListele = new grpc::Method<global::ZalvoTro.Sozlesme.V1.PartnerLabelListRequest, global::ZalvoTro.Sozlesme.V1.PartnerLabelListResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "CariEtiketListele",
        __Marshaller_ticari_v1_PartnerLabelListRequest,
        __Marshaller_ticari_v1_PartnerLabelListResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/ListeOdemeKosuluListele, pairing
    /// PriceListTermListRequest with PriceListTermListResponse.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.PriceListTermListRequest, global::ZalvoTro.Sozlesme.V1.PriceListTermListResponse> __Method_ListeOdemeKosuluListele = new grpc::Method<global::ZalvoTro.Sozlesme.V1.PriceListTermListRequest, global::ZalvoTro.Sozlesme.V1.PriceListTermListResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "ListeOdemeKosuluListele",
        __Marshaller_ticari_v1_PriceListTermListRequest,
        __Marshaller_ticari_v1_PriceListTermListResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/EvrakSablonOlustur; DocTemplateCreateRequest in,
    /// DocTemplateSaveResponse out.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.DocTemplateCreateRequest, global::ZalvoTro.Sozlesme.V1.DocTemplateSaveResponse> __Method_EvrakSablonOlustur = new grpc::Method<global::ZalvoTro.Sozlesme.V1.DocTemplateCreateRequest, global::ZalvoTro.Sozlesme.V1.DocTemplateSaveResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "EvrakSablonOlustur",
        __Marshaller_ticari_v1_DocTemplateCreateRequest,
        __Marshaller_ticari_v1_DocTemplateSaveResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/EvrakSablonGuncelle; only the request type differs from
    /// EvrakSablonOlustur, both reply with DocTemplateSaveResponse.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.DocTemplateUpdateRequest, global::ZalvoTro.Sozlesme.V1.DocTemplateSaveResponse> __Method_EvrakSablonGuncelle = new grpc::Method<global::ZalvoTro.Sozlesme.V1.DocTemplateUpdateRequest, global::ZalvoTro.Sozlesme.V1.DocTemplateSaveResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "EvrakSablonGuncelle",
        __Marshaller_ticari_v1_DocTemplateUpdateRequest,
        __Marshaller_ticari_v1_DocTemplateSaveResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/EvrakSablonVarsayilanYap. It has exactly the same
    /// request and response types as EvrakSablonSil, so a message sent under the other name still
    /// deserializes; only the path separates the two operations.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.DocTemplateRefRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> __Method_EvrakSablonVarsayilanYap = new grpc::Method<global::ZalvoTro.Sozlesme.V1.DocTemplateRefRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit>(
        grpc::MethodType.Unary,
        __ServiceName,
        "EvrakSablonVarsayilanYap",
        __Marshaller_ticari_v1_DocTemplateRefRequest,
        __Marshaller_ticari_v1_YonetimBosYanit);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/EvrakSablonSil, addressed by DocTemplateRefRequest,
    /// unlike RaporSablonSil, which sends YonetimUidRequest.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.DocTemplateRefRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> __Method_EvrakSablonSil = new grpc::Method<global::ZalvoTro.Sozlesme.V1.DocTemplateRefRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit>(
        grpc::MethodType.Unary,
        __ServiceName,
        "EvrakSablonSil",
        __Marshaller_ticari_v1_DocTemplateRefRequest,
        __Marshaller_ticari_v1_YonetimBosYanit);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/RaporSablonOlustur; ReportTemplateCreateRequest in,
    /// ReportTemplateSaveResponse out.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.ReportTemplateCreateRequest, global::ZalvoTro.Sozlesme.V1.ReportTemplateSaveResponse> __Method_RaporSablonOlustur = new grpc::Method<global::ZalvoTro.Sozlesme.V1.ReportTemplateCreateRequest, global::ZalvoTro.Sozlesme.V1.ReportTemplateSaveResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "RaporSablonOlustur",
        __Marshaller_ticari_v1_ReportTemplateCreateRequest,
        __Marshaller_ticari_v1_ReportTemplateSaveResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/RaporSablonGuncelle, sharing its reply type with
    /// RaporSablonOlustur.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.ReportTemplateUpdateRequest, global::ZalvoTro.Sozlesme.V1.ReportTemplateSaveResponse> __Method_RaporSablonGuncelle = new grpc::Method<global::ZalvoTro.Sozlesme.V1.ReportTemplateUpdateRequest, global::ZalvoTro.Sozlesme.V1.ReportTemplateSaveResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "RaporSablonGuncelle",
        __Marshaller_ticari_v1_ReportTemplateUpdateRequest,
        __Marshaller_ticari_v1_ReportTemplateSaveResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/RaporSablonVarsayilanYap. One of 18 descriptors pairing
    /// YonetimUidRequest with YonetimBosYanit, whose payloads are identical in type, so only the
    /// method name routes it.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> __Method_RaporSablonVarsayilanYap = new grpc::Method<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit>(
        grpc::MethodType.Unary,
        __ServiceName,
        "RaporSablonVarsayilanYap",
        __Marshaller_ticari_v1_YonetimUidRequest,
        __Marshaller_ticari_v1_YonetimBosYanit);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/RaporSablonSil, with the same message pair as
    /// RaporSablonVarsayilanYap directly above.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> __Method_RaporSablonSil = new grpc::Method<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit>(
        grpc::MethodType.Unary,
        __ServiceName,
        "RaporSablonSil",
        __Marshaller_ticari_v1_YonetimUidRequest,
        __Marshaller_ticari_v1_YonetimBosYanit);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/EtiketListemeEkle; LabelQueueAddRequest in, the shared
    /// LabelQueueResponse out.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.LabelQueueAddRequest, global::ZalvoTro.Sozlesme.V1.LabelQueueResponse> __Method_EtiketListemeEkle = new grpc::Method<global::ZalvoTro.Sozlesme.V1.LabelQueueAddRequest, global::ZalvoTro.Sozlesme.V1.LabelQueueResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "EtiketListemeEkle",
        __Marshaller_ticari_v1_LabelQueueAddRequest,
        __Marshaller_ticari_v1_LabelQueueResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/EtiketListemAdet; LabelQueueQuantityRequest in, the
    /// shared LabelQueueResponse out.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.LabelQueueQuantityRequest, global::ZalvoTro.Sozlesme.V1.LabelQueueResponse> __Method_EtiketListemAdet = new grpc::Method<global::ZalvoTro.Sozlesme.V1.LabelQueueQuantityRequest, global::ZalvoTro.Sozlesme.V1.LabelQueueResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "EtiketListemAdet",
        __Marshaller_ticari_v1_LabelQueueQuantityRequest,
        __Marshaller_ticari_v1_LabelQueueResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/EtiketListemdenSil; it replies with LabelQueueResponse
    /// rather than YonetimBosYanit, unlike most ...Sil descriptors.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.LabelQueueRemoveRequest, global::ZalvoTro.Sozlesme.V1.LabelQueueResponse> __Method_EtiketListemdenSil = new grpc::Method<global::ZalvoTro.Sozlesme.V1.LabelQueueRemoveRequest, global::ZalvoTro.Sozlesme.V1.LabelQueueResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "EtiketListemdenSil",
        __Marshaller_ticari_v1_LabelQueueRemoveRequest,
        __Marshaller_ticari_v1_LabelQueueResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/KoleksiyonOlustur; CollectionCreateRequest in,
    /// CollectionSaveResponse out.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.CollectionCreateRequest, global::ZalvoTro.Sozlesme.V1.CollectionSaveResponse> __Method_KoleksiyonOlustur = new grpc::Method<global::ZalvoTro.Sozlesme.V1.CollectionCreateRequest, global::ZalvoTro.Sozlesme.V1.CollectionSaveResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "KoleksiyonOlustur",
        __Marshaller_ticari_v1_CollectionCreateRequest,
        __Marshaller_ticari_v1_CollectionSaveResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/KoleksiyonGuncelle, sharing CollectionSaveResponse with
    /// KoleksiyonOlustur.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.CollectionUpdateRequest, global::ZalvoTro.Sozlesme.V1.CollectionSaveResponse> __Method_KoleksiyonGuncelle = new grpc::Method<global::ZalvoTro.Sozlesme.V1.CollectionUpdateRequest, global::ZalvoTro.Sozlesme.V1.CollectionSaveResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "KoleksiyonGuncelle",
        __Marshaller_ticari_v1_CollectionUpdateRequest,
        __Marshaller_ticari_v1_CollectionSaveResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/KoleksiyonSil; identical in message types to
    /// KoleksiyonHesapla, so the path alone distinguishes them.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.CollectionIdRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> __Method_KoleksiyonSil = new grpc::Method<global::ZalvoTro.Sozlesme.V1.CollectionIdRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit>(
        grpc::MethodType.Unary,
        __ServiceName,
        "KoleksiyonSil",
        __Marshaller_ticari_v1_CollectionIdRequest,
        __Marshaller_ticari_v1_YonetimBosYanit);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/KoleksiyonSirala, the only user of
    /// CollectionSortRequest; it replies with YonetimBosYanit.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.CollectionSortRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> __Method_KoleksiyonSirala = new grpc::Method<global::ZalvoTro.Sozlesme.V1.CollectionSortRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit>(
        grpc::MethodType.Unary,
        __ServiceName,
        "KoleksiyonSirala",
        __Marshaller_ticari_v1_CollectionSortRequest,
        __Marshaller_ticari_v1_YonetimBosYanit);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/KoleksiyonHesapla, reusing the CollectionIdRequest and
    /// YonetimBosYanit marshallers of KoleksiyonSil.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.CollectionIdRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> __Method_KoleksiyonHesapla = new grpc::Method<global::ZalvoTro.Sozlesme.V1.CollectionIdRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit>(
        grpc::MethodType.Unary,
        __ServiceName,
        "KoleksiyonHesapla",
        __Marshaller_ticari_v1_CollectionIdRequest,
        __Marshaller_ticari_v1_YonetimBosYanit);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/OdemeSaglayiciOlustur; PaymentProviderSaveRequest in,
    /// PaymentProviderSaveResponse out.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.PaymentProviderSaveRequest, global::ZalvoTro.Sozlesme.V1.PaymentProviderSaveResponse> __Method_OdemeSaglayiciOlustur = new grpc::Method<global::ZalvoTro.Sozlesme.V1.PaymentProviderSaveRequest, global::ZalvoTro.Sozlesme.V1.PaymentProviderSaveResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "OdemeSaglayiciOlustur",
        __Marshaller_ticari_v1_PaymentProviderSaveRequest,
        __Marshaller_ticari_v1_PaymentProviderSaveResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/OdemeSaglayiciGuncelle, sharing
    /// PaymentProviderSaveResponse with OdemeSaglayiciOlustur.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.PaymentProviderUpdateRequest, global::ZalvoTro.Sozlesme.V1.PaymentProviderSaveResponse> __Method_OdemeSaglayiciGuncelle = new grpc::Method<global::ZalvoTro.Sozlesme.V1.PaymentProviderUpdateRequest, global::ZalvoTro.Sozlesme.V1.PaymentProviderSaveResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "OdemeSaglayiciGuncelle",
        __Marshaller_ticari_v1_PaymentProviderUpdateRequest,
        __Marshaller_ticari_v1_PaymentProviderSaveResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/OdemeSaglayiciSil, one of the 18 YonetimUidRequest to
    /// YonetimBosYanit descriptors.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> __Method_OdemeSaglayiciSil = new grpc::Method<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit>(
        grpc::MethodType.Unary,
        __ServiceName,
        "OdemeSaglayiciSil",
        __Marshaller_ticari_v1_YonetimUidRequest,
        __Marshaller_ticari_v1_YonetimBosYanit);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/GsmSaglayiciOlustur; GsmProviderSaveRequest in,
    /// GsmProviderSaveResponse out.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.GsmProviderSaveRequest, global::ZalvoTro.Sozlesme.V1.GsmProviderSaveResponse> __Method_GsmSaglayiciOlustur = new grpc::Method<global::ZalvoTro.Sozlesme.V1.GsmProviderSaveRequest, global::ZalvoTro.Sozlesme.V1.GsmProviderSaveResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GsmSaglayiciOlustur",
        __Marshaller_ticari_v1_GsmProviderSaveRequest,
        __Marshaller_ticari_v1_GsmProviderSaveResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/GsmSaglayiciGuncelle, sharing GsmProviderSaveResponse
    /// with GsmSaglayiciOlustur.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.GsmProviderUpdateRequest, global::ZalvoTro.Sozlesme.V1.GsmProviderSaveResponse> __Method_GsmSaglayiciGuncelle = new grpc::Method<global::ZalvoTro.Sozlesme.V1.GsmProviderUpdateRequest, global::ZalvoTro.Sozlesme.V1.GsmProviderSaveResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GsmSaglayiciGuncelle",
        __Marshaller_ticari_v1_GsmProviderUpdateRequest,
        __Marshaller_ticari_v1_GsmProviderSaveResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/GsmSaglayiciSil, using the shared YonetimUidRequest and
    /// YonetimBosYanit marshallers.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> __Method_GsmSaglayiciSil = new grpc::Method<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GsmSaglayiciSil",
        __Marshaller_ticari_v1_YonetimUidRequest,
        __Marshaller_ticari_v1_YonetimBosYanit);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/GsmSaglayiciTest; the only Gsm descriptor whose request
    /// and reply types are used nowhere else.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.GsmProviderTestRequest, global::ZalvoTro.Sozlesme.V1.GsmProviderTestResponse> __Method_GsmSaglayiciTest = new grpc::Method<global::ZalvoTro.Sozlesme.V1.GsmProviderTestRequest, global::ZalvoTro.Sozlesme.V1.GsmProviderTestResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GsmSaglayiciTest",
        __Marshaller_ticari_v1_GsmProviderTestRequest,
        __Marshaller_ticari_v1_GsmProviderTestResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/HataKaydiGuncelle; ErrorLogUpdateRequest in,
    /// ErrorLogSaveResponse out.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.ErrorLogUpdateRequest, global::ZalvoTro.Sozlesme.V1.ErrorLogSaveResponse> __Method_HataKaydiGuncelle = new grpc::Method<global::ZalvoTro.Sozlesme.V1.ErrorLogUpdateRequest, global::ZalvoTro.Sozlesme.V1.ErrorLogSaveResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "HataKaydiGuncelle",
        __Marshaller_ticari_v1_ErrorLogUpdateRequest,
        __Marshaller_ticari_v1_ErrorLogSaveResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/HataKaydiSil, using the shared YonetimUidRequest and
    /// YonetimBosYanit marshallers.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> __Method_HataKaydiSil = new grpc::Method<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit>(
        grpc::MethodType.Unary,
        __ServiceName,
        "HataKaydiSil",
        __Marshaller_ticari_v1_YonetimUidRequest,
        __Marshaller_ticari_v1_YonetimBosYanit);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/HataBildir; FrontendErrorReportRequest in,
    /// YonetimBosYanit out.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.FrontendErrorReportRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> __Method_HataBildir = new grpc::Method<global::ZalvoTro.Sozlesme.V1.FrontendErrorReportRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit>(
        grpc::MethodType.Unary,
        __ServiceName,
        "HataBildir",
        __Marshaller_ticari_v1_FrontendErrorReportRequest,
        __Marshaller_ticari_v1_YonetimBosYanit);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/KayitlariTemizle, pairing CleanupRequest with
    /// CleanupResponse.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.CleanupRequest, global::ZalvoTro.Sozlesme.V1.CleanupResponse> __Method_KayitlariTemizle = new grpc::Method<global::ZalvoTro.Sozlesme.V1.CleanupRequest, global::ZalvoTro.Sozlesme.V1.CleanupResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "KayitlariTemizle",
        __Marshaller_ticari_v1_CleanupRequest,
        __Marshaller_ticari_v1_CleanupResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/GenelAyarYaz; it sends GeneralSettingsSetRequest and
    /// gets back the same GeneralSettingsResponse type that GenelAyarOku returns.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.GeneralSettingsSetRequest, global::ZalvoTro.Sozlesme.V1.GeneralSettingsResponse> __Method_GenelAyarYaz = new grpc::Method<global::ZalvoTro.Sozlesme.V1.GeneralSettingsSetRequest, global::ZalvoTro.Sozlesme.V1.GeneralSettingsResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GenelAyarYaz",
        __Marshaller_ticari_v1_GeneralSettingsSetRequest,
        __Marshaller_ticari_v1_GeneralSettingsResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/CariEtiketEkle. Its request and reply types equal those
    /// of CariEtiketSil, so a payload sent under the wrong name parses without error and only the
    /// path decides which operation runs.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.PartnerLabelSaveRequest, global::ZalvoTro.Sozlesme.V1.PartnerLabelListResponse> __Method_CariEtiketEkle = new grpc::Method<global::ZalvoTro.Sozlesme.V1.PartnerLabelSaveRequest, global::ZalvoTro.Sozlesme.V1.PartnerLabelListResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "CariEtiketEkle",
        __Marshaller_ticari_v1_PartnerLabelSaveRequest,
        __Marshaller_ticari_v1_PartnerLabelListResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/CariEtiketSil, reusing both marshallers of
    /// CariEtiketEkle.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.PartnerLabelSaveRequest, global::ZalvoTro.Sozlesme.V1.PartnerLabelListResponse> __Method_CariEtiketSil = new grpc::Method<global::ZalvoTro.Sozlesme.V1.PartnerLabelSaveRequest, global::ZalvoTro.Sozlesme.V1.PartnerLabelListResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "CariEtiketSil",
        __Marshaller_ticari_v1_PartnerLabelSaveRequest,
        __Marshaller_ticari_v1_PartnerLabelListResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/OdemeKosuluOlustur; PaymentTermCreateRequest in,
    /// PaymentTermSaveResponse out.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.PaymentTermCreateRequest, global::ZalvoTro.Sozlesme.V1.PaymentTermSaveResponse> __Method_OdemeKosuluOlustur = new grpc::Method<global::ZalvoTro.Sozlesme.V1.PaymentTermCreateRequest, global::ZalvoTro.Sozlesme.V1.PaymentTermSaveResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "OdemeKosuluOlustur",
        __Marshaller_ticari_v1_PaymentTermCreateRequest,
        __Marshaller_ticari_v1_PaymentTermSaveResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/OdemeKosuluGuncelle, sharing PaymentTermSaveResponse
    /// with OdemeKosuluOlustur.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.PaymentTermUpdateRequest, global::ZalvoTro.Sozlesme.V1.PaymentTermSaveResponse> __Method_OdemeKosuluGuncelle = new grpc::Method<global::ZalvoTro.Sozlesme.V1.PaymentTermUpdateRequest, global::ZalvoTro.Sozlesme.V1.PaymentTermSaveResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "OdemeKosuluGuncelle",
        __Marshaller_ticari_v1_PaymentTermUpdateRequest,
        __Marshaller_ticari_v1_PaymentTermSaveResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/OdemeKosuluSil, using the shared YonetimUidRequest and
    /// YonetimBosYanit marshallers.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> __Method_OdemeKosuluSil = new grpc::Method<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit>(
        grpc::MethodType.Unary,
        __ServiceName,
        "OdemeKosuluSil",
        __Marshaller_ticari_v1_YonetimUidRequest,
        __Marshaller_ticari_v1_YonetimBosYanit);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/CariOdemeKosuluAta; PartnerTermSetRequest in,
    /// YonetimBosYanit out.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.PartnerTermSetRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> __Method_CariOdemeKosuluAta = new grpc::Method<global::ZalvoTro.Sozlesme.V1.PartnerTermSetRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit>(
        grpc::MethodType.Unary,
        __ServiceName,
        "CariOdemeKosuluAta",
        __Marshaller_ticari_v1_PartnerTermSetRequest,
        __Marshaller_ticari_v1_YonetimBosYanit);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/ListeOdemeKosuluKaydet, pairing PriceListTermSaveRequest
    /// with PriceListTermSaveResponse.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.PriceListTermSaveRequest, global::ZalvoTro.Sozlesme.V1.PriceListTermSaveResponse> __Method_ListeOdemeKosuluKaydet = new grpc::Method<global::ZalvoTro.Sozlesme.V1.PriceListTermSaveRequest, global::ZalvoTro.Sozlesme.V1.PriceListTermSaveResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "ListeOdemeKosuluKaydet",
        __Marshaller_ticari_v1_PriceListTermSaveRequest,
        __Marshaller_ticari_v1_PriceListTermSaveResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/CariGrupOlustur; PartnerGroupSaveRequest in,
    /// PartnerGroupSaveResponse out.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.PartnerGroupSaveRequest, global::ZalvoTro.Sozlesme.V1.PartnerGroupSaveResponse> __Method_CariGrupOlustur = new grpc::Method<global::ZalvoTro.Sozlesme.V1.PartnerGroupSaveRequest, global::ZalvoTro.Sozlesme.V1.PartnerGroupSaveResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "CariGrupOlustur",
        __Marshaller_ticari_v1_PartnerGroupSaveRequest,
        __Marshaller_ticari_v1_PartnerGroupSaveResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/CariGrupGuncelle, sharing PartnerGroupSaveResponse with
    /// CariGrupOlustur.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.PartnerGroupUpdateRequest, global::ZalvoTro.Sozlesme.V1.PartnerGroupSaveResponse> __Method_CariGrupGuncelle = new grpc::Method<global::ZalvoTro.Sozlesme.V1.PartnerGroupUpdateRequest, global::ZalvoTro.Sozlesme.V1.PartnerGroupSaveResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "CariGrupGuncelle",
        __Marshaller_ticari_v1_PartnerGroupUpdateRequest,
        __Marshaller_ticari_v1_PartnerGroupSaveResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/CariGrupSil, using the shared YonetimUidRequest and
    /// YonetimBosYanit marshallers.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> __Method_CariGrupSil = new grpc::Method<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit>(
        grpc::MethodType.Unary,
        __ServiceName,
        "CariGrupSil",
        __Marshaller_ticari_v1_YonetimUidRequest,
        __Marshaller_ticari_v1_YonetimBosYanit);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/MagazaOlustur; StoreSaveRequest in, StoreSaveResponse
    /// out, the same reply type as MagazaGetir.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.StoreSaveRequest, global::ZalvoTro.Sozlesme.V1.StoreSaveResponse> __Method_MagazaOlustur = new grpc::Method<global::ZalvoTro.Sozlesme.V1.StoreSaveRequest, global::ZalvoTro.Sozlesme.V1.StoreSaveResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "MagazaOlustur",
        __Marshaller_ticari_v1_StoreSaveRequest,
        __Marshaller_ticari_v1_StoreSaveResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/MagazaGuncelle, the third descriptor replying with
    /// StoreSaveResponse.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.StoreUpdateRequest, global::ZalvoTro.Sozlesme.V1.StoreSaveResponse> __Method_MagazaGuncelle = new grpc::Method<global::ZalvoTro.Sozlesme.V1.StoreUpdateRequest, global::ZalvoTro.Sozlesme.V1.StoreSaveResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "MagazaGuncelle",
        __Marshaller_ticari_v1_StoreUpdateRequest,
        __Marshaller_ticari_v1_StoreSaveResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/MagazaSil, using the shared YonetimUidRequest and
    /// YonetimBosYanit marshallers.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> __Method_MagazaSil = new grpc::Method<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit>(
        grpc::MethodType.Unary,
        __ServiceName,
        "MagazaSil",
        __Marshaller_ticari_v1_YonetimUidRequest,
        __Marshaller_ticari_v1_YonetimBosYanit);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/KullaniciOlustur; UserCreateRequest in, UserSaveResponse
    /// out.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.UserCreateRequest, global::ZalvoTro.Sozlesme.V1.UserSaveResponse> __Method_KullaniciOlustur = new grpc::Method<global::ZalvoTro.Sozlesme.V1.UserCreateRequest, global::ZalvoTro.Sozlesme.V1.UserSaveResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "KullaniciOlustur",
        __Marshaller_ticari_v1_UserCreateRequest,
        __Marshaller_ticari_v1_UserSaveResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/KullaniciGuncelle, sharing UserSaveResponse with
    /// KullaniciOlustur.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.UserUpdateRequest, global::ZalvoTro.Sozlesme.V1.UserSaveResponse> __Method_KullaniciGuncelle = new grpc::Method<global::ZalvoTro.Sozlesme.V1.UserUpdateRequest, global::ZalvoTro.Sozlesme.V1.UserSaveResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "KullaniciGuncelle",
        __Marshaller_ticari_v1_UserUpdateRequest,
        __Marshaller_ticari_v1_UserSaveResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/KullaniciSil, using the shared YonetimUidRequest and
    /// YonetimBosYanit marshallers.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> __Method_KullaniciSil = new grpc::Method<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit>(
        grpc::MethodType.Unary,
        __ServiceName,
        "KullaniciSil",
        __Marshaller_ticari_v1_YonetimUidRequest,
        __Marshaller_ticari_v1_YonetimBosYanit);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/KullaniciSifreSifirla; UserPasswordResetRequest in,
    /// YonetimBosYanit out.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.UserPasswordResetRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> __Method_KullaniciSifreSifirla = new grpc::Method<global::ZalvoTro.Sozlesme.V1.UserPasswordResetRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit>(
        grpc::MethodType.Unary,
        __ServiceName,
        "KullaniciSifreSifirla",
        __Marshaller_ticari_v1_UserPasswordResetRequest,
        __Marshaller_ticari_v1_YonetimBosYanit);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/PromosyonOlustur; PromotionSaveRequest in,
    /// PromotionSaveResponse out.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.PromotionSaveRequest, global::ZalvoTro.Sozlesme.V1.PromotionSaveResponse> __Method_PromosyonOlustur = new grpc::Method<global::ZalvoTro.Sozlesme.V1.PromotionSaveRequest, global::ZalvoTro.Sozlesme.V1.PromotionSaveResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "PromosyonOlustur",
        __Marshaller_ticari_v1_PromotionSaveRequest,
        __Marshaller_ticari_v1_PromotionSaveResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/PromosyonGuncelle, sharing PromotionSaveResponse with
    /// PromosyonOlustur.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.PromotionUpdateRequest, global::ZalvoTro.Sozlesme.V1.PromotionSaveResponse> __Method_PromosyonGuncelle = new grpc::Method<global::ZalvoTro.Sozlesme.V1.PromotionUpdateRequest, global::ZalvoTro.Sozlesme.V1.PromotionSaveResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "PromosyonGuncelle",
        __Marshaller_ticari_v1_PromotionUpdateRequest,
        __Marshaller_ticari_v1_PromotionSaveResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/PromosyonSil, using the shared YonetimUidRequest and
    /// YonetimBosYanit marshallers.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> __Method_PromosyonSil = new grpc::Method<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit>(
        grpc::MethodType.Unary,
        __ServiceName,
        "PromosyonSil",
        __Marshaller_ticari_v1_YonetimUidRequest,
        __Marshaller_ticari_v1_YonetimBosYanit);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/KdvDepartmanKaydet, pairing VatDepartmentSaveRequest
    /// with VatDepartmentSaveResponse.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.VatDepartmentSaveRequest, global::ZalvoTro.Sozlesme.V1.VatDepartmentSaveResponse> __Method_KdvDepartmanKaydet = new grpc::Method<global::ZalvoTro.Sozlesme.V1.VatDepartmentSaveRequest, global::ZalvoTro.Sozlesme.V1.VatDepartmentSaveResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "KdvDepartmanKaydet",
        __Marshaller_ticari_v1_VatDepartmentSaveRequest,
        __Marshaller_ticari_v1_VatDepartmentSaveResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/KdvDepartmanSil, using the shared YonetimUidRequest and
    /// YonetimBosYanit marshallers.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> __Method_KdvDepartmanSil = new grpc::Method<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit>(
        grpc::MethodType.Unary,
        __ServiceName,
        "KdvDepartmanSil",
        __Marshaller_ticari_v1_YonetimUidRequest,
        __Marshaller_ticari_v1_YonetimBosYanit);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/KdvDepartmanOkcKaydet, pairing
    /// VatDepartmentOkcSaveRequest with VatDepartmentOkcSaveResponse.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.VatDepartmentOkcSaveRequest, global::ZalvoTro.Sozlesme.V1.VatDepartmentOkcSaveResponse> __Method_KdvDepartmanOkcKaydet = new grpc::Method<global::ZalvoTro.Sozlesme.V1.VatDepartmentOkcSaveRequest, global::ZalvoTro.Sozlesme.V1.VatDepartmentOkcSaveResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "KdvDepartmanOkcKaydet",
        __Marshaller_ticari_v1_VatDepartmentOkcSaveRequest,
        __Marshaller_ticari_v1_VatDepartmentOkcSaveResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/KdvDepartmanOkcSil, with the same message pair as
    /// KdvDepartmanSil, so the path alone tells the two apart.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> __Method_KdvDepartmanOkcSil = new grpc::Method<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit>(
        grpc::MethodType.Unary,
        __ServiceName,
        "KdvDepartmanOkcSil",
        __Marshaller_ticari_v1_YonetimUidRequest,
        __Marshaller_ticari_v1_YonetimBosYanit);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/KanalFiyatOnbellegiListele, pairing
    /// ChannelPriceListRequest with ChannelPriceListResponse.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.ChannelPriceListRequest, global::ZalvoTro.Sozlesme.V1.ChannelPriceListResponse> __Method_KanalFiyatOnbellegiListele = new grpc::Method<global::ZalvoTro.Sozlesme.V1.ChannelPriceListRequest, global::ZalvoTro.Sozlesme.V1.ChannelPriceListResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "KanalFiyatOnbellegiListele",
        __Marshaller_ticari_v1_ChannelPriceListRequest,
        __Marshaller_ticari_v1_ChannelPriceListResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/FiyatOnbellekYenile, pairing PriceCacheRebuildRequest
    /// with PriceCacheRebuildResponse.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.PriceCacheRebuildRequest, global::ZalvoTro.Sozlesme.V1.PriceCacheRebuildResponse> __Method_FiyatOnbellekYenile = new grpc::Method<global::ZalvoTro.Sozlesme.V1.PriceCacheRebuildRequest, global::ZalvoTro.Sozlesme.V1.PriceCacheRebuildResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "FiyatOnbellekYenile",
        __Marshaller_ticari_v1_PriceCacheRebuildRequest,
        __Marshaller_ticari_v1_PriceCacheRebuildResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/McpAnahtarListele, pairing McpKeyListRequest with
    /// McpKeyListResponse.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.McpKeyListRequest, global::ZalvoTro.Sozlesme.V1.McpKeyListResponse> __Method_McpAnahtarListele = new grpc::Method<global::ZalvoTro.Sozlesme.V1.McpKeyListRequest, global::ZalvoTro.Sozlesme.V1.McpKeyListResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "McpAnahtarListele",
        __Marshaller_ticari_v1_McpKeyListRequest,
        __Marshaller_ticari_v1_McpKeyListResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/McpAnahtarOlustur, pairing McpKeyCreateRequest with
    /// McpKeyCreateResponse.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.McpKeyCreateRequest, global::ZalvoTro.Sozlesme.V1.McpKeyCreateResponse> __Method_McpAnahtarOlustur = new grpc::Method<global::ZalvoTro.Sozlesme.V1.McpKeyCreateRequest, global::ZalvoTro.Sozlesme.V1.McpKeyCreateResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "McpAnahtarOlustur",
        __Marshaller_ticari_v1_McpKeyCreateRequest,
        __Marshaller_ticari_v1_McpKeyCreateResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/McpAnahtarIptal, using the shared YonetimUidRequest and
    /// YonetimBosYanit marshallers.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> __Method_McpAnahtarIptal = new grpc::Method<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit>(
        grpc::MethodType.Unary,
        __ServiceName,
        "McpAnahtarIptal",
        __Marshaller_ticari_v1_YonetimUidRequest,
        __Marshaller_ticari_v1_YonetimBosYanit);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/EntegratorAnahtarListele, pairing
    /// IntegrationKeyListRequest with IntegrationKeyListResponse.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.IntegrationKeyListRequest, global::ZalvoTro.Sozlesme.V1.IntegrationKeyListResponse> __Method_EntegratorAnahtarListele = new grpc::Method<global::ZalvoTro.Sozlesme.V1.IntegrationKeyListRequest, global::ZalvoTro.Sozlesme.V1.IntegrationKeyListResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "EntegratorAnahtarListele",
        __Marshaller_ticari_v1_IntegrationKeyListRequest,
        __Marshaller_ticari_v1_IntegrationKeyListResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/EntegratorAnahtarOlustur; its reply type is shared with
    /// EntegratorAnahtarDondur.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.IntegrationKeyCreateRequest, global::ZalvoTro.Sozlesme.V1.IntegrationKeyCreateResponse> __Method_EntegratorAnahtarOlustur = new grpc::Method<global::ZalvoTro.Sozlesme.V1.IntegrationKeyCreateRequest, global::ZalvoTro.Sozlesme.V1.IntegrationKeyCreateResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "EntegratorAnahtarOlustur",
        __Marshaller_ticari_v1_IntegrationKeyCreateRequest,
        __Marshaller_ticari_v1_IntegrationKeyCreateResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/EntegratorAnahtarYetkiGuncelle; it replies with the
    /// IntegrationKey message itself, not a dedicated response wrapper.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.IntegrationKeyPermissionsRequest, global::ZalvoTro.Sozlesme.V1.IntegrationKey> __Method_EntegratorAnahtarYetkiGuncelle = new grpc::Method<global::ZalvoTro.Sozlesme.V1.IntegrationKeyPermissionsRequest, global::ZalvoTro.Sozlesme.V1.IntegrationKey>(
        grpc::MethodType.Unary,
        __ServiceName,
        "EntegratorAnahtarYetkiGuncelle",
        __Marshaller_ticari_v1_IntegrationKeyPermissionsRequest,
        __Marshaller_ticari_v1_IntegrationKey);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/EntegratorAnahtarDondur; IntegrationKeyRotateRequest in,
    /// the same IntegrationKeyCreateResponse type as EntegratorAnahtarOlustur out.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.IntegrationKeyRotateRequest, global::ZalvoTro.Sozlesme.V1.IntegrationKeyCreateResponse> __Method_EntegratorAnahtarDondur = new grpc::Method<global::ZalvoTro.Sozlesme.V1.IntegrationKeyRotateRequest, global::ZalvoTro.Sozlesme.V1.IntegrationKeyCreateResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "EntegratorAnahtarDondur",
        __Marshaller_ticari_v1_IntegrationKeyRotateRequest,
        __Marshaller_ticari_v1_IntegrationKeyCreateResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/EntegratorAnahtarKullanim, pairing
    /// IntegrationKeyUsageRequest with IntegrationKeyUsageResponse.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.IntegrationKeyUsageRequest, global::ZalvoTro.Sozlesme.V1.IntegrationKeyUsageResponse> __Method_EntegratorAnahtarKullanim = new grpc::Method<global::ZalvoTro.Sozlesme.V1.IntegrationKeyUsageRequest, global::ZalvoTro.Sozlesme.V1.IntegrationKeyUsageResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "EntegratorAnahtarKullanim",
        __Marshaller_ticari_v1_IntegrationKeyUsageRequest,
        __Marshaller_ticari_v1_IntegrationKeyUsageResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/EntegratorAnahtarIptal, with the same message pair as
    /// McpAnahtarIptal.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> __Method_EntegratorAnahtarIptal = new grpc::Method<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit>(
        grpc::MethodType.Unary,
        __ServiceName,
        "EntegratorAnahtarIptal",
        __Marshaller_ticari_v1_YonetimUidRequest,
        __Marshaller_ticari_v1_YonetimBosYanit);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/EntegratorBaglantiListele, pairing
    /// IntegrationConnectionListRequest with IntegrationConnectionListResponse.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.IntegrationConnectionListRequest, global::ZalvoTro.Sozlesme.V1.IntegrationConnectionListResponse> __Method_EntegratorBaglantiListele = new grpc::Method<global::ZalvoTro.Sozlesme.V1.IntegrationConnectionListRequest, global::ZalvoTro.Sozlesme.V1.IntegrationConnectionListResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "EntegratorBaglantiListele",
        __Marshaller_ticari_v1_IntegrationConnectionListRequest,
        __Marshaller_ticari_v1_IntegrationConnectionListResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/EntegratorBaglantiOlustur; it replies with the
    /// IntegrationConnection message directly.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.IntegrationConnectionSaveRequest, global::ZalvoTro.Sozlesme.V1.IntegrationConnection> __Method_EntegratorBaglantiOlustur = new grpc::Method<global::ZalvoTro.Sozlesme.V1.IntegrationConnectionSaveRequest, global::ZalvoTro.Sozlesme.V1.IntegrationConnection>(
        grpc::MethodType.Unary,
        __ServiceName,
        "EntegratorBaglantiOlustur",
        __Marshaller_ticari_v1_IntegrationConnectionSaveRequest,
        __Marshaller_ticari_v1_IntegrationConnection);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/EntegratorBaglantiGuncelle, sharing the
    /// IntegrationConnection reply with EntegratorBaglantiOlustur.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.IntegrationConnectionUpdateRequest, global::ZalvoTro.Sozlesme.V1.IntegrationConnection> __Method_EntegratorBaglantiGuncelle = new grpc::Method<global::ZalvoTro.Sozlesme.V1.IntegrationConnectionUpdateRequest, global::ZalvoTro.Sozlesme.V1.IntegrationConnection>(
        grpc::MethodType.Unary,
        __ServiceName,
        "EntegratorBaglantiGuncelle",
        __Marshaller_ticari_v1_IntegrationConnectionUpdateRequest,
        __Marshaller_ticari_v1_IntegrationConnection);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/EntegratorBaglantiKapat, using the shared
    /// YonetimUidRequest and YonetimBosYanit marshallers.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> __Method_EntegratorBaglantiKapat = new grpc::Method<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit>(
        grpc::MethodType.Unary,
        __ServiceName,
        "EntegratorBaglantiKapat",
        __Marshaller_ticari_v1_YonetimUidRequest,
        __Marshaller_ticari_v1_YonetimBosYanit);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/EntegratorBaglantiDurumu; YonetimUidRequest in,
    /// IntegrationConnectionStatus out.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.IntegrationConnectionStatus> __Method_EntegratorBaglantiDurumu = new grpc::Method<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.IntegrationConnectionStatus>(
        grpc::MethodType.Unary,
        __ServiceName,
        "EntegratorBaglantiDurumu",
        __Marshaller_ticari_v1_YonetimUidRequest,
        __Marshaller_ticari_v1_IntegrationConnectionStatus);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/EntegratorGelenSiparisListele. Its request is the shared
    /// YonetimUidRequest, so any extra input for this list would change that message for all 23
    /// descriptors that send it.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.IntegrationIncomingOrderListResponse> __Method_EntegratorGelenSiparisListele = new grpc::Method<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.IntegrationIncomingOrderListResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "EntegratorGelenSiparisListele",
        __Marshaller_ticari_v1_YonetimUidRequest,
        __Marshaller_ticari_v1_IntegrationIncomingOrderListResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/EntegratorBekleyenSiparisListele, pairing
    /// IntegrationHeldOrderListRequest with IntegrationHeldOrderListResponse.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.IntegrationHeldOrderListRequest, global::ZalvoTro.Sozlesme.V1.IntegrationHeldOrderListResponse> __Method_EntegratorBekleyenSiparisListele = new grpc::Method<global::ZalvoTro.Sozlesme.V1.IntegrationHeldOrderListRequest, global::ZalvoTro.Sozlesme.V1.IntegrationHeldOrderListResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "EntegratorBekleyenSiparisListele",
        __Marshaller_ticari_v1_IntegrationHeldOrderListRequest,
        __Marshaller_ticari_v1_IntegrationHeldOrderListResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/EntegratorBekleyenSiparisYenidenDene; YonetimUidRequest
    /// in, IntegrationHeldOrderRetryResponse out.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.IntegrationHeldOrderRetryResponse> __Method_EntegratorBekleyenSiparisYenidenDene = new grpc::Method<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.IntegrationHeldOrderRetryResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "EntegratorBekleyenSiparisYenidenDene",
        __Marshaller_ticari_v1_YonetimUidRequest,
        __Marshaller_ticari_v1_IntegrationHeldOrderRetryResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/EntegratorBekleyenSiparisVazgec, using the shared
    /// YonetimUidRequest and YonetimBosYanit marshallers.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> __Method_EntegratorBekleyenSiparisVazgec = new grpc::Method<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit>(
        grpc::MethodType.Unary,
        __ServiceName,
        "EntegratorBekleyenSiparisVazgec",
        __Marshaller_ticari_v1_YonetimUidRequest,
        __Marshaller_ticari_v1_YonetimBosYanit);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/WebhookAboneligiListele, pairing
    /// WebhookSubscriptionListRequest with WebhookSubscriptionListResponse.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.WebhookSubscriptionListRequest, global::ZalvoTro.Sozlesme.V1.WebhookSubscriptionListResponse> __Method_WebhookAboneligiListele = new grpc::Method<global::ZalvoTro.Sozlesme.V1.WebhookSubscriptionListRequest, global::ZalvoTro.Sozlesme.V1.WebhookSubscriptionListResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "WebhookAboneligiListele",
        __Marshaller_ticari_v1_WebhookSubscriptionListRequest,
        __Marshaller_ticari_v1_WebhookSubscriptionListResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/WebhookAboneligiOlustur; its reply type,
    /// WebhookSubscriptionSecretResponse, is shared with WebhookAboneligiSirDondur.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.WebhookSubscriptionCreateRequest, global::ZalvoTro.Sozlesme.V1.WebhookSubscriptionSecretResponse> __Method_WebhookAboneligiOlustur = new grpc::Method<global::ZalvoTro.Sozlesme.V1.WebhookSubscriptionCreateRequest, global::ZalvoTro.Sozlesme.V1.WebhookSubscriptionSecretResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "WebhookAboneligiOlustur",
        __Marshaller_ticari_v1_WebhookSubscriptionCreateRequest,
        __Marshaller_ticari_v1_WebhookSubscriptionSecretResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/WebhookAboneligiGuncelle; it replies with the
    /// WebhookSubscription message directly.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.WebhookSubscriptionUpdateRequest, global::ZalvoTro.Sozlesme.V1.WebhookSubscription> __Method_WebhookAboneligiGuncelle = new grpc::Method<global::ZalvoTro.Sozlesme.V1.WebhookSubscriptionUpdateRequest, global::ZalvoTro.Sozlesme.V1.WebhookSubscription>(
        grpc::MethodType.Unary,
        __ServiceName,
        "WebhookAboneligiGuncelle",
        __Marshaller_ticari_v1_WebhookSubscriptionUpdateRequest,
        __Marshaller_ticari_v1_WebhookSubscription);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/WebhookAboneligiSil, using the shared YonetimUidRequest
    /// and YonetimBosYanit marshallers.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> __Method_WebhookAboneligiSil = new grpc::Method<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit>(
        grpc::MethodType.Unary,
        __ServiceName,
        "WebhookAboneligiSil",
        __Marshaller_ticari_v1_YonetimUidRequest,
        __Marshaller_ticari_v1_YonetimBosYanit);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/WebhookAboneligiSirDondur; YonetimUidRequest in, the
    /// same reply type as WebhookAboneligiOlustur out.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.WebhookSubscriptionSecretResponse> __Method_WebhookAboneligiSirDondur = new grpc::Method<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.WebhookSubscriptionSecretResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "WebhookAboneligiSirDondur",
        __Marshaller_ticari_v1_YonetimUidRequest,
        __Marshaller_ticari_v1_WebhookSubscriptionSecretResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/WebhookAboneligiTest, with the same message pair as
    /// WebhookAboneligiSil, so only the path routes it.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> __Method_WebhookAboneligiTest = new grpc::Method<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit>(
        grpc::MethodType.Unary,
        __ServiceName,
        "WebhookAboneligiTest",
        __Marshaller_ticari_v1_YonetimUidRequest,
        __Marshaller_ticari_v1_YonetimBosYanit);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/WebhookTeslimatListele, pairing
    /// WebhookDeliveryListRequest with WebhookDeliveryListResponse.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.WebhookDeliveryListRequest, global::ZalvoTro.Sozlesme.V1.WebhookDeliveryListResponse> __Method_WebhookTeslimatListele = new grpc::Method<global::ZalvoTro.Sozlesme.V1.WebhookDeliveryListRequest, global::ZalvoTro.Sozlesme.V1.WebhookDeliveryListResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "WebhookTeslimatListele",
        __Marshaller_ticari_v1_WebhookDeliveryListRequest,
        __Marshaller_ticari_v1_WebhookDeliveryListResponse);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/WebhookYenidenGonder; WebhookRedeliverRequest in,
    /// YonetimBosYanit out.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.WebhookRedeliverRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> __Method_WebhookYenidenGonder = new grpc::Method<global::ZalvoTro.Sozlesme.V1.WebhookRedeliverRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit>(
        grpc::MethodType.Unary,
        __ServiceName,
        "WebhookYenidenGonder",
        __Marshaller_ticari_v1_WebhookRedeliverRequest,
        __Marshaller_ticari_v1_YonetimBosYanit);

    /// <summary>
    /// Full path /ticari.v1.YonetimServisi/WebhookOlayKatalogListele. As the last static field it
    /// is initialized last; a new descriptor can go anywhere below the marshallers, but a new
    /// marshaller must stay above every Method field that uses it.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.WebhookEventCatalogRequest, global::ZalvoTro.Sozlesme.V1.WebhookEventCatalogResponse> __Method_WebhookOlayKatalogListele = new grpc::Method<global::ZalvoTro.Sozlesme.V1.WebhookEventCatalogRequest, global::ZalvoTro.Sozlesme.V1.WebhookEventCatalogResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "WebhookOlayKatalogListele",
        __Marshaller_ticari_v1_WebhookEventCatalogRequest,
        __Marshaller_ticari_v1_WebhookEventCatalogResponse);
  }

}
#endregion
