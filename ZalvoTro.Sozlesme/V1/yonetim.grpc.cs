/*
 * Generated client calls for three unary RPCs on the management service: list webhook deliveries,
 * resend one delivery, and list the webhook event catalog. Each RPC has four entry points:
 * blocking or async, each taking either loose headers, deadline and cancellation token, or a ready
 * CallOptions. The loose-argument overloads only pack their values into a CallOptions and forward
 * to the matching CallOptions overload. That overload hands the RPC's method descriptor, a null
 * host and the request to the CallInvoker. No state is kept between calls beyond the invoker held
 * by the base client.
 */
#pragma warning disable 0414, 1591, 8981
#region Designer generated code

using grpc = global::Grpc.Core;

namespace ZalvoTro.Sozlesme.V1 {
  public static partial class YonetimServisi {
    public partial class YonetimServisiClient : grpc::ClientBase<YonetimServisiClient> {
      /// <summary>
      /// Blocking delivery list: builds CallOptions from the optional headers, deadline and token
      /// (a default token means the call cannot be cancelled from here), then forwards to the
      /// CallOptions overload below.
      /// </summary>
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::ZalvoTro.Sozlesme.V1.WebhookDeliveryListResponse WebhookTeslimatListele(global::ZalvoTro.Sozlesme.V1.WebhookDeliveryListRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        return WebhookTeslimatListele(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Blocking call: the calling thread waits until the service replies or the deadline passes,
      /// and a failed RPC surfaces as an exception from this call.
      /// </summary>
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::ZalvoTro.Sozlesme.V1.WebhookDeliveryListResponse WebhookTeslimatListele(global::ZalvoTro.Sozlesme.V1.WebhookDeliveryListRequest request, grpc::CallOptions options) {
        return CallInvoker.BlockingUnaryCall(__Method_WebhookTeslimatListele, null, options, request);
      }
      /// <summary>
      /// Async delivery list: same argument packing as the blocking form; the returned
      /// AsyncUnaryCall can be awaited for the response and should be disposed once the caller is
      /// done with it.
      /// </summary>
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.WebhookDeliveryListResponse> WebhookTeslimatListeleAsync(global::ZalvoTro.Sozlesme.V1.WebhookDeliveryListRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        return WebhookTeslimatListeleAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Passing null as the host makes the invoker use the channel's own target.
      /// </summary>
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.WebhookDeliveryListResponse> WebhookTeslimatListeleAsync(global::ZalvoTro.Sozlesme.V1.WebhookDeliveryListRequest request, grpc::CallOptions options) {
        return CallInvoker.AsyncUnaryCall(__Method_WebhookTeslimatListele, null, options, request);
      }
      /// <summary>
      /// Resend request with loose arguments; the reply type carries no payload, so success is the
      /// call finishing without an RpcException.
      /// </summary>
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::ZalvoTro.Sozlesme.V1.YonetimBosYanit WebhookYenidenGonder(global::ZalvoTro.Sozlesme.V1.WebhookRedeliverRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        return WebhookYenidenGonder(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Blocking resend: sends the request through the invoker and waits on the same thread for
      /// the empty reply.
      /// </summary>
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::ZalvoTro.Sozlesme.V1.YonetimBosYanit WebhookYenidenGonder(global::ZalvoTro.Sozlesme.V1.WebhookRedeliverRequest request, grpc::CallOptions options) {
        return CallInvoker.BlockingUnaryCall(__Method_WebhookYenidenGonder, null, options, request);
      }
      /// <summary>
      /// Async resend with loose arguments, packed into CallOptions the same way as the other entry
      /// points.
      /// </summary>
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> WebhookYenidenGonderAsync(global::ZalvoTro.Sozlesme.V1.WebhookRedeliverRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        return WebhookYenidenGonderAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Starts the resend without blocking; awaiting the returned call yields the empty reply or
      /// throws on failure.
      /// </summary>
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.YonetimBosYanit> WebhookYenidenGonderAsync(global::ZalvoTro.Sozlesme.V1.WebhookRedeliverRequest request, grpc::CallOptions options) {
        return CallInvoker.AsyncUnaryCall(__Method_WebhookYenidenGonder, null, options, request);
      }
      /// <summary>
      /// Blocking event catalog listing with loose arguments, forwarded as CallOptions.
      /// </summary>
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::ZalvoTro.Sozlesme.V1.WebhookEventCatalogResponse WebhookOlayKatalogListele(global::ZalvoTro.Sozlesme.V1.WebhookEventCatalogRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        return WebhookOlayKatalogListele(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Blocking catalog call through the invoker, keyed by its own method descriptor.
      /// </summary>
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::ZalvoTro.Sozlesme.V1.WebhookEventCatalogResponse WebhookOlayKatalogListele(global::ZalvoTro.Sozlesme.V1.WebhookEventCatalogRequest request, grpc::CallOptions options) {
        return CallInvoker.BlockingUnaryCall(__Method_WebhookOlayKatalogListele, null, options, request);
      }
      /// <summary>
      /// Async catalog listing with loose arguments, forwarded as CallOptions.
      /// </summary>
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.WebhookEventCatalogResponse> WebhookOlayKatalogListeleAsync(global::ZalvoTro.Sozlesme.V1.WebhookEventCatalogRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        return WebhookOlayKatalogListeleAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Starts the catalog call without blocking.
      /// </summary>
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.WebhookEventCatalogResponse> WebhookOlayKatalogListeleAsync(global::ZalvoTro.Sozlesme.V1.WebhookEventCatalogRequest request, grpc::CallOptions options) {
        return CallInvoker.AsyncUnaryCall(__Method_WebhookOlayKatalogListele, null, options, request);
      }
      /// <summary>Creates a new instance of client from given ClientBaseConfiguration.</summary>
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      protected override YonetimServisiClient NewInstance(ClientBaseConfiguration configuration) {
        // ClientBase calls this when deriving a client with changed settings, so the copy keeps
        // this concrete client type and all the methods above.
        return new YonetimServisiClient(configuration);
      }
    }

  }
}
#endregion
