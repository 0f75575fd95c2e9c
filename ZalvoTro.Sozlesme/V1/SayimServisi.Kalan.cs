/*
 * The server side of the stock count service that SayimServisi.cs leaves out: a base class with the calls the
 * program makes and the BindService methods that register an implementation of it.
 */
#pragma warning disable 0414, 1591, 8981
#region Designer generated code

using grpc = global::Grpc.Core;

namespace ZalvoTro.Sozlesme.V1 {
  public static partial class SayimServisi
  {
    /// <summary>Base class for server-side implementations of SayimServisi</summary>
    [grpc::BindServiceMethod(typeof(SayimServisi), "BindService")]
    public abstract partial class SayimServisiBase
    {
      /// <summary>
      /// Each call in this base class by default throws an RpcException with status Unimplemented,
      /// so a client calling a method the derived server class does not override gets that status
      /// back instead of a result. Baslat takes a StockCountUidRequest and answers with a
      /// StockCountGetResponse.
      /// </summary>
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.StockCountGetResponse> Baslat(global::ZalvoTro.Sozlesme.V1.StockCountUidRequest request, grpc::ServerCallContext context)
      {
        // The throw happens synchronously inside the method, not as a faulted Task. The status
        // detail string is left empty, so the client sees only the Unimplemented code.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
      /// <summary>
      /// Getir takes its own StockCountGetRequest rather than the uid request, but returns the same
      /// StockCountGetResponse type as Baslat.
      /// </summary>
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.StockCountGetResponse> Getir(global::ZalvoTro.Sozlesme.V1.StockCountGetRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
      /// <summary>
      /// Incele, Iptal, Onayla, YenidenAc and Baslat all share the StockCountUidRequest to
      /// StockCountGetResponse signature, so the types alone cannot tell them apart. Only the
      /// method name in each __Method_ descriptor decides which override a request reaches.
      /// </summary>
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.StockCountGetResponse> Incele(global::ZalvoTro.Sozlesme.V1.StockCountUidRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
      /// <summary>
      /// Iptal keeps the uid-in, full-count-out signature, so an override can return the updated
      /// count to the caller.
      /// </summary>
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.StockCountGetResponse> Iptal(global::ZalvoTro.Sozlesme.V1.StockCountUidRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
      /// <summary>
      /// Listele is the only call here that answers with a StockCountListResponse.
      /// </summary>
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.StockCountListResponse> Listele(global::ZalvoTro.Sozlesme.V1.StockCountListRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
      /// <summary>
      /// Okut uses the entry request and entry response types, which no other call in this class
      /// shares.
      /// </summary>
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.StockCountEntryResponse> Okut(global::ZalvoTro.Sozlesme.V1.StockCountEntryRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
      /// <summary>
      /// OkutmaGeriAl pairs the scan cancel request with its own scan cancel response.
      /// </summary>
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.StockCountScanCancelResponse> OkutmaGeriAl(global::ZalvoTro.Sozlesme.V1.StockCountScanCancelRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
      /// <summary>
      /// OkutmaListele answers a scan list request with a scan list response.
      /// </summary>
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.StockCountScanListResponse> OkutmaListele(global::ZalvoTro.Sozlesme.V1.StockCountScanListRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
      /// <summary>
      /// Olustur takes a create request, yet returns the same StockCountGetResponse type as the
      /// uid-based calls.
      /// </summary>
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.StockCountGetResponse> Olustur(global::ZalvoTro.Sozlesme.V1.StockCountCreateRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
      /// <summary>
      /// Onayla shares Baslat's signature, as described above Incele.
      /// </summary>
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.StockCountGetResponse> Onayla(global::ZalvoTro.Sozlesme.V1.StockCountUidRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
      /// <summary>
      /// YenidenAc shares Baslat's signature, as described above Incele.
      /// </summary>
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.StockCountGetResponse> YenidenAc(global::ZalvoTro.Sozlesme.V1.StockCountUidRequest request, grpc::ServerCallContext context)
      {
        // This is the same Unimplemented throw used by every default in this class.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
    }

    /// <summary>Creates service definition that can be registered with a server</summary>
    /// <param name="serviceImpl">An object implementing the server-side handling logic.</param>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    public static grpc::ServerServiceDefinition BindService(SayimServisiBase serviceImpl)
    {
      // Each AddMethod pairs a descriptor from SayimServisi.cs, which carries the service name,
      // method name and marshallers, with a delegate to the matching virtual method, so overrides
      // in the derived class run. Eleven methods are bound, and Build freezes the definition.
      // Forming serviceImpl.Baslat on a null serviceImpl throws NullReferenceException, so this
      // overload needs a real instance.
      return grpc::ServerServiceDefinition.CreateBuilder()
          .AddMethod(__Method_Baslat, serviceImpl.Baslat)
          .AddMethod(__Method_Getir, serviceImpl.Getir)
          .AddMethod(__Method_Incele, serviceImpl.Incele)
          .AddMethod(__Method_Iptal, serviceImpl.Iptal)
          .AddMethod(__Method_Listele, serviceImpl.Listele)
          .AddMethod(__Method_Okut, serviceImpl.Okut)
          .AddMethod(__Method_OkutmaGeriAl, serviceImpl.OkutmaGeriAl)
          .AddMethod(__Method_OkutmaListele, serviceImpl.OkutmaListele)
          .AddMethod(__Method_Olustur, serviceImpl.Olustur)
          .AddMethod(__Method_Onayla, serviceImpl.Onayla)
          .AddMethod(__Method_YenidenAc, serviceImpl.YenidenAc).Build();
    }

    /// <summary>Register service method with a service binder with or without implementation.</summary>
    /// <param name="serviceBinder">Service methods will be bound by calling <c>AddMethod</c> on this object.</param>
    /// <param name="serviceImpl">An object implementing the server-side handling logic.</param>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    public static void BindService(grpc::ServiceBinderBase serviceBinder, SayimServisiBase serviceImpl)
    {
      // Unlike the builder overload, this one accepts a null serviceImpl and then registers each
      // descriptor with a null handler. Constructing the UnaryServerMethod explicitly gives both
      // branches of the conditional the same delegate type.
      serviceBinder.AddMethod(__Method_Baslat, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.StockCountUidRequest, global::ZalvoTro.Sozlesme.V1.StockCountGetResponse>(serviceImpl.Baslat));
      // Getir's handler type uses StockCountGetRequest, matching the request marshaller in
      // __Method_Getir.
      serviceBinder.AddMethod(__Method_Getir, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.StockCountGetRequest, global::ZalvoTro.Sozlesme.V1.StockCountGetResponse>(serviceImpl.Getir));
      // Incele's handler type must match the uid-in, get-out types of __Method_Incele, or the call
      // will not compile.
      serviceBinder.AddMethod(__Method_Incele, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.StockCountUidRequest, global::ZalvoTro.Sozlesme.V1.StockCountGetResponse>(serviceImpl.Incele));
      // Iptal is registered with the same generic arguments as Baslat and Incele.
      serviceBinder.AddMethod(__Method_Iptal, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.StockCountUidRequest, global::ZalvoTro.Sozlesme.V1.StockCountGetResponse>(serviceImpl.Iptal));
      // Listele's handler uses the list request and list response types.
      serviceBinder.AddMethod(__Method_Listele, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.StockCountListRequest, global::ZalvoTro.Sozlesme.V1.StockCountListResponse>(serviceImpl.Listele));
      // Okut's handler uses the entry request and entry response types.
      serviceBinder.AddMethod(__Method_Okut, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.StockCountEntryRequest, global::ZalvoTro.Sozlesme.V1.StockCountEntryResponse>(serviceImpl.Okut));
      // OkutmaGeriAl's handler uses the scan cancel request and response types.
      serviceBinder.AddMethod(__Method_OkutmaGeriAl, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.StockCountScanCancelRequest, global::ZalvoTro.Sozlesme.V1.StockCountScanCancelResponse>(serviceImpl.OkutmaGeriAl));
      // OkutmaListele's handler uses the scan list request and response types.
      serviceBinder.AddMethod(__Method_OkutmaListele, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.StockCountScanListRequest, global::ZalvoTro.Sozlesme.V1.StockCountScanListResponse>(serviceImpl.OkutmaListele));
      // Olustur's handler takes a create request but returns StockCountGetResponse, just as
      // __Method_Olustur declares.
      serviceBinder.AddMethod(__Method_Olustur, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.StockCountCreateRequest, global::ZalvoTro.Sozlesme.V1.StockCountGetResponse>(serviceImpl.Olustur));
      // Onayla is registered with the uid-in, get-out pair.
      serviceBinder.AddMethod(__Method_Onayla, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.StockCountUidRequest, global::ZalvoTro.Sozlesme.V1.StockCountGetResponse>(serviceImpl.Onayla));
      // YenidenAc is the last of the eleven registrations. They follow the same order as the
      // builder overload above.
      serviceBinder.AddMethod(__Method_YenidenAc, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.StockCountUidRequest, global::ZalvoTro.Sozlesme.V1.StockCountGetResponse>(serviceImpl.YenidenAc));
    }
  }
}
#endregion
