/*
 * The rest of the management service class that YonetimServisi.cs and yonetim.grpc.cs leave out: the
 * serialization helpers their marshallers use, the service descriptor, the client's constructors
 * and the calls the program makes, and a server base with BindService for those same calls. The
 * method descriptors themselves stay in YonetimServisi.cs.
 */
#pragma warning disable 0414, 1591, 8981
#region Designer generated code

using grpc = global::Grpc.Core;

namespace ZalvoTro.Sozlesme.V1 {
  public static partial class YonetimServisi
  {
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static void __Helper_SerializeMessage(global::Google.Protobuf.IMessage message, grpc::SerializationContext context)
    {
      #if !GRPC_DISABLE_FAST_SERIALIZATION
      if (message is global::Google.Protobuf.IBufferMessage)
      {
        context.SetPayloadLength(message.CalculateSize());
        global::Google.Protobuf.MessageExtensions.WriteTo(message, context.GetBufferWriter());
        context.Complete();
        return;
      }
      #endif
      context.Complete(global::Google.Protobuf.MessageExtensions.ToByteArray(message));
    }

    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static class __Helper_MessageCache<T>
    {
      public static readonly bool IsBufferMessage = global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(global::Google.Protobuf.IBufferMessage)).IsAssignableFrom(typeof(T));
    }

    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static T __Helper_DeserializeMessage<T>(grpc::DeserializationContext context, global::Google.Protobuf.MessageParser<T> parser) where T : global::Google.Protobuf.IMessage<T>
    {
      #if !GRPC_DISABLE_FAST_SERIALIZATION
      if (__Helper_MessageCache<T>.IsBufferMessage)
      {
        return parser.ParseFrom(context.PayloadAsReadOnlySequence());
      }
      #endif
      return parser.ParseFrom(context.PayloadAsNewBuffer());
    }

    /// <summary>Service descriptor</summary>
    public static global::Google.Protobuf.Reflection.ServiceDescriptor Descriptor
    {
      get { return global::ZalvoTro.Sozlesme.V1.YonetimReflection.Descriptor.Services[0]; }
    }

    /// <summary>Base class for server-side implementations of YonetimServisi</summary>
    [grpc::BindServiceMethod(typeof(YonetimServisi), "BindService")]
    public abstract partial class YonetimServisiBase
    {
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.AuditLogListResponse> DenetimKaydiListele(global::ZalvoTro.Sozlesme.V1.AuditLogListRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.LabelQueueResponse> EtiketListem(global::ZalvoTro.Sozlesme.V1.LabelQueueGetRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.LabelQueueResponse> EtiketListemAdet(global::ZalvoTro.Sozlesme.V1.LabelQueueQuantityRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.LabelQueueResponse> EtiketListemdenSil(global::ZalvoTro.Sozlesme.V1.LabelQueueRemoveRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.LabelQueueResponse> EtiketListemeEkle(global::ZalvoTro.Sozlesme.V1.LabelQueueAddRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.DocTemplateListResponse> EtiketSablonListele(global::ZalvoTro.Sozlesme.V1.LabelTemplateListRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.DocTemplateSaveResponse> EvrakSablonGuncelle(global::ZalvoTro.Sozlesme.V1.DocTemplateUpdateRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.DocTemplateListResponse> EvrakSablonListele(global::ZalvoTro.Sozlesme.V1.DocTemplateListRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.DocTemplateSaveResponse> EvrakSablonOlustur(global::ZalvoTro.Sozlesme.V1.DocTemplateCreateRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> EvrakSablonSil(global::ZalvoTro.Sozlesme.V1.DocTemplateRefRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> EvrakSablonVarsayilanYap(global::ZalvoTro.Sozlesme.V1.DocTemplateRefRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> HataBildir(global::ZalvoTro.Sozlesme.V1.FrontendErrorReportRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.VatDepartmentSaveResponse> KdvDepartmanKaydet(global::ZalvoTro.Sozlesme.V1.VatDepartmentSaveRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.VatDepartmentListResponse> KdvDepartmanListele(global::ZalvoTro.Sozlesme.V1.VatDepartmentListRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.VatDepartmentOkcSaveResponse> KdvDepartmanOkcKaydet(global::ZalvoTro.Sozlesme.V1.VatDepartmentOkcSaveRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.VatDepartmentOkcListResponse> KdvDepartmanOkcListele(global::ZalvoTro.Sozlesme.V1.VatDepartmentOkcListRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> KdvDepartmanOkcSil(global::ZalvoTro.Sozlesme.V1.YonetimUidRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> KdvDepartmanSil(global::ZalvoTro.Sozlesme.V1.YonetimUidRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.UserSaveResponse> KullaniciGuncelle(global::ZalvoTro.Sozlesme.V1.UserUpdateRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.UserListResponse> KullaniciListele(global::ZalvoTro.Sozlesme.V1.UserListRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.UserSaveResponse> KullaniciOlustur(global::ZalvoTro.Sozlesme.V1.UserCreateRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> KullaniciSifreSifirla(global::ZalvoTro.Sozlesme.V1.UserPasswordResetRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> KullaniciSil(global::ZalvoTro.Sozlesme.V1.YonetimUidRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.PriceListTermSaveResponse> ListeOdemeKosuluKaydet(global::ZalvoTro.Sozlesme.V1.PriceListTermSaveRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.PriceListTermListResponse> ListeOdemeKosuluListele(global::ZalvoTro.Sozlesme.V1.PriceListTermListRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.StoreListResponse> MagazaListele(global::ZalvoTro.Sozlesme.V1.StoreListRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.ReportTemplateSaveResponse> RaporSablonGuncelle(global::ZalvoTro.Sozlesme.V1.ReportTemplateUpdateRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.ReportTemplateListResponse> RaporSablonListele(global::ZalvoTro.Sozlesme.V1.ReportTemplateListRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.ReportTemplateSaveResponse> RaporSablonOlustur(global::ZalvoTro.Sozlesme.V1.ReportTemplateCreateRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> RaporSablonSil(global::ZalvoTro.Sozlesme.V1.YonetimUidRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> RaporSablonVarsayilanYap(global::ZalvoTro.Sozlesme.V1.YonetimUidRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.PermissionCatalogResponse> YetkiKatalogListele(global::ZalvoTro.Sozlesme.V1.PermissionCatalogRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
    }

    /// <summary>Client for YonetimServisi</summary>
    public partial class YonetimServisiClient
    {
      /// <summary>Creates a new client for YonetimServisi</summary>
      /// <param name="channel">The channel to use to make remote calls.</param>
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public YonetimServisiClient(grpc::ChannelBase channel) : base(channel)
      {
      }
      /// <summary>Creates a new client for YonetimServisi that uses a custom <c>CallInvoker</c>.</summary>
      /// <param name="callInvoker">The callInvoker to use to make remote calls.</param>
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public YonetimServisiClient(grpc::CallInvoker callInvoker) : base(callInvoker)
      {
      }
      /// <summary>Protected parameterless constructor to allow creation of test doubles.</summary>
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      protected YonetimServisiClient() : base()
      {
      }
      /// <summary>Protected constructor to allow creation of configured clients.</summary>
      /// <param name="configuration">The client configuration.</param>
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      protected YonetimServisiClient(ClientBaseConfiguration configuration) : base(configuration)
      {
      }

      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.AuditLogListResponse> DenetimKaydiListeleAsync(global::ZalvoTro.Sozlesme.V1.AuditLogListRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return CallInvoker.AsyncUnaryCall(__Method_DenetimKaydiListele, null, new grpc::CallOptions(headers, deadline, cancellationToken), request);
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.LabelQueueResponse> EtiketListemAsync(global::ZalvoTro.Sozlesme.V1.LabelQueueGetRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return CallInvoker.AsyncUnaryCall(__Method_EtiketListem, null, new grpc::CallOptions(headers, deadline, cancellationToken), request);
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.LabelQueueResponse> EtiketListemAdetAsync(global::ZalvoTro.Sozlesme.V1.LabelQueueQuantityRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return CallInvoker.AsyncUnaryCall(__Method_EtiketListemAdet, null, new grpc::CallOptions(headers, deadline, cancellationToken), request);
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.LabelQueueResponse> EtiketListemdenSilAsync(global::ZalvoTro.Sozlesme.V1.LabelQueueRemoveRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return CallInvoker.AsyncUnaryCall(__Method_EtiketListemdenSil, null, new grpc::CallOptions(headers, deadline, cancellationToken), request);
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.LabelQueueResponse> EtiketListemeEkleAsync(global::ZalvoTro.Sozlesme.V1.LabelQueueAddRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return CallInvoker.AsyncUnaryCall(__Method_EtiketListemeEkle, null, new grpc::CallOptions(headers, deadline, cancellationToken), request);
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.DocTemplateListResponse> EtiketSablonListeleAsync(global::ZalvoTro.Sozlesme.V1.LabelTemplateListRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return CallInvoker.AsyncUnaryCall(__Method_EtiketSablonListele, null, new grpc::CallOptions(headers, deadline, cancellationToken), request);
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.DocTemplateSaveResponse> EvrakSablonGuncelleAsync(global::ZalvoTro.Sozlesme.V1.DocTemplateUpdateRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return CallInvoker.AsyncUnaryCall(__Method_EvrakSablonGuncelle, null, new grpc::CallOptions(headers, deadline, cancellationToken), request);
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.DocTemplateListResponse> EvrakSablonListeleAsync(global::ZalvoTro.Sozlesme.V1.DocTemplateListRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return CallInvoker.AsyncUnaryCall(__Method_EvrakSablonListele, null, new grpc::CallOptions(headers, deadline, cancellationToken), request);
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.DocTemplateSaveResponse> EvrakSablonOlusturAsync(global::ZalvoTro.Sozlesme.V1.DocTemplateCreateRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return CallInvoker.AsyncUnaryCall(__Method_EvrakSablonOlustur, null, new grpc::CallOptions(headers, deadline, cancellationToken), request);
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> EvrakSablonSilAsync(global::ZalvoTro.Sozlesme.V1.DocTemplateRefRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return CallInvoker.AsyncUnaryCall(__Method_EvrakSablonSil, null, new grpc::CallOptions(headers, deadline, cancellationToken), request);
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> EvrakSablonVarsayilanYapAsync(global::ZalvoTro.Sozlesme.V1.DocTemplateRefRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return CallInvoker.AsyncUnaryCall(__Method_EvrakSablonVarsayilanYap, null, new grpc::CallOptions(headers, deadline, cancellationToken), request);
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> HataBildirAsync(global::ZalvoTro.Sozlesme.V1.FrontendErrorReportRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return CallInvoker.AsyncUnaryCall(__Method_HataBildir, null, new grpc::CallOptions(headers, deadline, cancellationToken), request);
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.VatDepartmentSaveResponse> KdvDepartmanKaydetAsync(global::ZalvoTro.Sozlesme.V1.VatDepartmentSaveRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return CallInvoker.AsyncUnaryCall(__Method_KdvDepartmanKaydet, null, new grpc::CallOptions(headers, deadline, cancellationToken), request);
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.VatDepartmentListResponse> KdvDepartmanListeleAsync(global::ZalvoTro.Sozlesme.V1.VatDepartmentListRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return CallInvoker.AsyncUnaryCall(__Method_KdvDepartmanListele, null, new grpc::CallOptions(headers, deadline, cancellationToken), request);
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.VatDepartmentOkcSaveResponse> KdvDepartmanOkcKaydetAsync(global::ZalvoTro.Sozlesme.V1.VatDepartmentOkcSaveRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return CallInvoker.AsyncUnaryCall(__Method_KdvDepartmanOkcKaydet, null, new grpc::CallOptions(headers, deadline, cancellationToken), request);
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.VatDepartmentOkcListResponse> KdvDepartmanOkcListeleAsync(global::ZalvoTro.Sozlesme.V1.VatDepartmentOkcListRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return CallInvoker.AsyncUnaryCall(__Method_KdvDepartmanOkcListele, null, new grpc::CallOptions(headers, deadline, cancellationToken), request);
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> KdvDepartmanOkcSilAsync(global::ZalvoTro.Sozlesme.V1.YonetimUidRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return CallInvoker.AsyncUnaryCall(__Method_KdvDepartmanOkcSil, null, new grpc::CallOptions(headers, deadline, cancellationToken), request);
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> KdvDepartmanSilAsync(global::ZalvoTro.Sozlesme.V1.YonetimUidRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return CallInvoker.AsyncUnaryCall(__Method_KdvDepartmanSil, null, new grpc::CallOptions(headers, deadline, cancellationToken), request);
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.UserSaveResponse> KullaniciGuncelleAsync(global::ZalvoTro.Sozlesme.V1.UserUpdateRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return CallInvoker.AsyncUnaryCall(__Method_KullaniciGuncelle, null, new grpc::CallOptions(headers, deadline, cancellationToken), request);
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.UserListResponse> KullaniciListeleAsync(global::ZalvoTro.Sozlesme.V1.UserListRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return CallInvoker.AsyncUnaryCall(__Method_KullaniciListele, null, new grpc::CallOptions(headers, deadline, cancellationToken), request);
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.UserSaveResponse> KullaniciOlusturAsync(global::ZalvoTro.Sozlesme.V1.UserCreateRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return CallInvoker.AsyncUnaryCall(__Method_KullaniciOlustur, null, new grpc::CallOptions(headers, deadline, cancellationToken), request);
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> KullaniciSifreSifirlaAsync(global::ZalvoTro.Sozlesme.V1.UserPasswordResetRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return CallInvoker.AsyncUnaryCall(__Method_KullaniciSifreSifirla, null, new grpc::CallOptions(headers, deadline, cancellationToken), request);
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> KullaniciSilAsync(global::ZalvoTro.Sozlesme.V1.YonetimUidRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return CallInvoker.AsyncUnaryCall(__Method_KullaniciSil, null, new grpc::CallOptions(headers, deadline, cancellationToken), request);
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.PriceListTermSaveResponse> ListeOdemeKosuluKaydetAsync(global::ZalvoTro.Sozlesme.V1.PriceListTermSaveRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return CallInvoker.AsyncUnaryCall(__Method_ListeOdemeKosuluKaydet, null, new grpc::CallOptions(headers, deadline, cancellationToken), request);
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.PriceListTermListResponse> ListeOdemeKosuluListeleAsync(global::ZalvoTro.Sozlesme.V1.PriceListTermListRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return CallInvoker.AsyncUnaryCall(__Method_ListeOdemeKosuluListele, null, new grpc::CallOptions(headers, deadline, cancellationToken), request);
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.StoreListResponse> MagazaListeleAsync(global::ZalvoTro.Sozlesme.V1.StoreListRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return CallInvoker.AsyncUnaryCall(__Method_MagazaListele, null, new grpc::CallOptions(headers, deadline, cancellationToken), request);
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.ReportTemplateSaveResponse> RaporSablonGuncelleAsync(global::ZalvoTro.Sozlesme.V1.ReportTemplateUpdateRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return CallInvoker.AsyncUnaryCall(__Method_RaporSablonGuncelle, null, new grpc::CallOptions(headers, deadline, cancellationToken), request);
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.ReportTemplateListResponse> RaporSablonListeleAsync(global::ZalvoTro.Sozlesme.V1.ReportTemplateListRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return CallInvoker.AsyncUnaryCall(__Method_RaporSablonListele, null, new grpc::CallOptions(headers, deadline, cancellationToken), request);
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.ReportTemplateSaveResponse> RaporSablonOlusturAsync(global::ZalvoTro.Sozlesme.V1.ReportTemplateCreateRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return CallInvoker.AsyncUnaryCall(__Method_RaporSablonOlustur, null, new grpc::CallOptions(headers, deadline, cancellationToken), request);
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> RaporSablonSilAsync(global::ZalvoTro.Sozlesme.V1.YonetimUidRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return CallInvoker.AsyncUnaryCall(__Method_RaporSablonSil, null, new grpc::CallOptions(headers, deadline, cancellationToken), request);
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> RaporSablonVarsayilanYapAsync(global::ZalvoTro.Sozlesme.V1.YonetimUidRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return CallInvoker.AsyncUnaryCall(__Method_RaporSablonVarsayilanYap, null, new grpc::CallOptions(headers, deadline, cancellationToken), request);
      }
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.PermissionCatalogResponse> YetkiKatalogListeleAsync(global::ZalvoTro.Sozlesme.V1.PermissionCatalogRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return CallInvoker.AsyncUnaryCall(__Method_YetkiKatalogListele, null, new grpc::CallOptions(headers, deadline, cancellationToken), request);
      }
    }

    /// <summary>Creates service definition that can be registered with a server</summary>
    /// <param name="serviceImpl">An object implementing the server-side handling logic.</param>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    public static grpc::ServerServiceDefinition BindService(YonetimServisiBase serviceImpl)
    {
      return grpc::ServerServiceDefinition.CreateBuilder()
          .AddMethod(__Method_DenetimKaydiListele, serviceImpl.DenetimKaydiListele)
          .AddMethod(__Method_EtiketListem, serviceImpl.EtiketListem)
          .AddMethod(__Method_EtiketListemAdet, serviceImpl.EtiketListemAdet)
          .AddMethod(__Method_EtiketListemdenSil, serviceImpl.EtiketListemdenSil)
          .AddMethod(__Method_EtiketListemeEkle, serviceImpl.EtiketListemeEkle)
          .AddMethod(__Method_EtiketSablonListele, serviceImpl.EtiketSablonListele)
          .AddMethod(__Method_EvrakSablonGuncelle, serviceImpl.EvrakSablonGuncelle)
          .AddMethod(__Method_EvrakSablonListele, serviceImpl.EvrakSablonListele)
          .AddMethod(__Method_EvrakSablonOlustur, serviceImpl.EvrakSablonOlustur)
          .AddMethod(__Method_EvrakSablonSil, serviceImpl.EvrakSablonSil)
          .AddMethod(__Method_EvrakSablonVarsayilanYap, serviceImpl.EvrakSablonVarsayilanYap)
          .AddMethod(__Method_HataBildir, serviceImpl.HataBildir)
          .AddMethod(__Method_KdvDepartmanKaydet, serviceImpl.KdvDepartmanKaydet)
          .AddMethod(__Method_KdvDepartmanListele, serviceImpl.KdvDepartmanListele)
          .AddMethod(__Method_KdvDepartmanOkcKaydet, serviceImpl.KdvDepartmanOkcKaydet)
          .AddMethod(__Method_KdvDepartmanOkcListele, serviceImpl.KdvDepartmanOkcListele)
          .AddMethod(__Method_KdvDepartmanOkcSil, serviceImpl.KdvDepartmanOkcSil)
          .AddMethod(__Method_KdvDepartmanSil, serviceImpl.KdvDepartmanSil)
          .AddMethod(__Method_KullaniciGuncelle, serviceImpl.KullaniciGuncelle)
          .AddMethod(__Method_KullaniciListele, serviceImpl.KullaniciListele)
          .AddMethod(__Method_KullaniciOlustur, serviceImpl.KullaniciOlustur)
          .AddMethod(__Method_KullaniciSifreSifirla, serviceImpl.KullaniciSifreSifirla)
          .AddMethod(__Method_KullaniciSil, serviceImpl.KullaniciSil)
          .AddMethod(__Method_ListeOdemeKosuluKaydet, serviceImpl.ListeOdemeKosuluKaydet)
          .AddMethod(__Method_ListeOdemeKosuluListele, serviceImpl.ListeOdemeKosuluListele)
          .AddMethod(__Method_MagazaListele, serviceImpl.MagazaListele)
          .AddMethod(__Method_RaporSablonGuncelle, serviceImpl.RaporSablonGuncelle)
          .AddMethod(__Method_RaporSablonListele, serviceImpl.RaporSablonListele)
          .AddMethod(__Method_RaporSablonOlustur, serviceImpl.RaporSablonOlustur)
          .AddMethod(__Method_RaporSablonSil, serviceImpl.RaporSablonSil)
          .AddMethod(__Method_RaporSablonVarsayilanYap, serviceImpl.RaporSablonVarsayilanYap)
          .AddMethod(__Method_YetkiKatalogListele, serviceImpl.YetkiKatalogListele).Build();
    }

    /// <summary>Register service method with a service binder with or without implementation. Useful when customizing the service binding logic.
    /// Note: this method is part of an experimental API that can change or be removed without any prior notice.</summary>
    /// <param name="serviceBinder">Service methods will be bound by calling <c>AddMethod</c> on this object.</param>
    /// <param name="serviceImpl">An object implementing the server-side handling logic.</param>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    public static void BindService(grpc::ServiceBinderBase serviceBinder, YonetimServisiBase serviceImpl)
    {
      serviceBinder.AddMethod(__Method_DenetimKaydiListele, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.AuditLogListRequest, global::ZalvoTro.Sozlesme.V1.AuditLogListResponse>(serviceImpl.DenetimKaydiListele));
      serviceBinder.AddMethod(__Method_EtiketListem, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.LabelQueueGetRequest, global::ZalvoTro.Sozlesme.V1.LabelQueueResponse>(serviceImpl.EtiketListem));
      serviceBinder.AddMethod(__Method_EtiketListemAdet, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.LabelQueueQuantityRequest, global::ZalvoTro.Sozlesme.V1.LabelQueueResponse>(serviceImpl.EtiketListemAdet));
      serviceBinder.AddMethod(__Method_EtiketListemdenSil, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.LabelQueueRemoveRequest, global::ZalvoTro.Sozlesme.V1.LabelQueueResponse>(serviceImpl.EtiketListemdenSil));
      serviceBinder.AddMethod(__Method_EtiketListemeEkle, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.LabelQueueAddRequest, global::ZalvoTro.Sozlesme.V1.LabelQueueResponse>(serviceImpl.EtiketListemeEkle));
      serviceBinder.AddMethod(__Method_EtiketSablonListele, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.LabelTemplateListRequest, global::ZalvoTro.Sozlesme.V1.DocTemplateListResponse>(serviceImpl.EtiketSablonListele));
      serviceBinder.AddMethod(__Method_EvrakSablonGuncelle, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.DocTemplateUpdateRequest, global::ZalvoTro.Sozlesme.V1.DocTemplateSaveResponse>(serviceImpl.EvrakSablonGuncelle));
      serviceBinder.AddMethod(__Method_EvrakSablonListele, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.DocTemplateListRequest, global::ZalvoTro.Sozlesme.V1.DocTemplateListResponse>(serviceImpl.EvrakSablonListele));
      serviceBinder.AddMethod(__Method_EvrakSablonOlustur, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.DocTemplateCreateRequest, global::ZalvoTro.Sozlesme.V1.DocTemplateSaveResponse>(serviceImpl.EvrakSablonOlustur));
      serviceBinder.AddMethod(__Method_EvrakSablonSil, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.DocTemplateRefRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit>(serviceImpl.EvrakSablonSil));
      serviceBinder.AddMethod(__Method_EvrakSablonVarsayilanYap, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.DocTemplateRefRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit>(serviceImpl.EvrakSablonVarsayilanYap));
      serviceBinder.AddMethod(__Method_HataBildir, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.FrontendErrorReportRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit>(serviceImpl.HataBildir));
      serviceBinder.AddMethod(__Method_KdvDepartmanKaydet, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.VatDepartmentSaveRequest, global::ZalvoTro.Sozlesme.V1.VatDepartmentSaveResponse>(serviceImpl.KdvDepartmanKaydet));
      serviceBinder.AddMethod(__Method_KdvDepartmanListele, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.VatDepartmentListRequest, global::ZalvoTro.Sozlesme.V1.VatDepartmentListResponse>(serviceImpl.KdvDepartmanListele));
      serviceBinder.AddMethod(__Method_KdvDepartmanOkcKaydet, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.VatDepartmentOkcSaveRequest, global::ZalvoTro.Sozlesme.V1.VatDepartmentOkcSaveResponse>(serviceImpl.KdvDepartmanOkcKaydet));
      serviceBinder.AddMethod(__Method_KdvDepartmanOkcListele, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.VatDepartmentOkcListRequest, global::ZalvoTro.Sozlesme.V1.VatDepartmentOkcListResponse>(serviceImpl.KdvDepartmanOkcListele));
      serviceBinder.AddMethod(__Method_KdvDepartmanOkcSil, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit>(serviceImpl.KdvDepartmanOkcSil));
      serviceBinder.AddMethod(__Method_KdvDepartmanSil, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit>(serviceImpl.KdvDepartmanSil));
      serviceBinder.AddMethod(__Method_KullaniciGuncelle, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.UserUpdateRequest, global::ZalvoTro.Sozlesme.V1.UserSaveResponse>(serviceImpl.KullaniciGuncelle));
      serviceBinder.AddMethod(__Method_KullaniciListele, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.UserListRequest, global::ZalvoTro.Sozlesme.V1.UserListResponse>(serviceImpl.KullaniciListele));
      serviceBinder.AddMethod(__Method_KullaniciOlustur, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.UserCreateRequest, global::ZalvoTro.Sozlesme.V1.UserSaveResponse>(serviceImpl.KullaniciOlustur));
      serviceBinder.AddMethod(__Method_KullaniciSifreSifirla, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.UserPasswordResetRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit>(serviceImpl.KullaniciSifreSifirla));
      serviceBinder.AddMethod(__Method_KullaniciSil, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit>(serviceImpl.KullaniciSil));
      serviceBinder.AddMethod(__Method_ListeOdemeKosuluKaydet, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.PriceListTermSaveRequest, global::ZalvoTro.Sozlesme.V1.PriceListTermSaveResponse>(serviceImpl.ListeOdemeKosuluKaydet));
      serviceBinder.AddMethod(__Method_ListeOdemeKosuluListele, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.PriceListTermListRequest, global::ZalvoTro.Sozlesme.V1.PriceListTermListResponse>(serviceImpl.ListeOdemeKosuluListele));
      serviceBinder.AddMethod(__Method_MagazaListele, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.StoreListRequest, global::ZalvoTro.Sozlesme.V1.StoreListResponse>(serviceImpl.MagazaListele));
      serviceBinder.AddMethod(__Method_RaporSablonGuncelle, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.ReportTemplateUpdateRequest, global::ZalvoTro.Sozlesme.V1.ReportTemplateSaveResponse>(serviceImpl.RaporSablonGuncelle));
      serviceBinder.AddMethod(__Method_RaporSablonListele, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.ReportTemplateListRequest, global::ZalvoTro.Sozlesme.V1.ReportTemplateListResponse>(serviceImpl.RaporSablonListele));
      serviceBinder.AddMethod(__Method_RaporSablonOlustur, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.ReportTemplateCreateRequest, global::ZalvoTro.Sozlesme.V1.ReportTemplateSaveResponse>(serviceImpl.RaporSablonOlustur));
      serviceBinder.AddMethod(__Method_RaporSablonSil, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit>(serviceImpl.RaporSablonSil));
      serviceBinder.AddMethod(__Method_RaporSablonVarsayilanYap, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.YonetimUidRequest, global::ZalvoTro.Sozlesme.V1.YonetimBosYanit>(serviceImpl.RaporSablonVarsayilanYap));
      serviceBinder.AddMethod(__Method_YetkiKatalogListele, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.PermissionCatalogRequest, global::ZalvoTro.Sozlesme.V1.PermissionCatalogResponse>(serviceImpl.YetkiKatalogListele));
    }
  }
}
#endregion
