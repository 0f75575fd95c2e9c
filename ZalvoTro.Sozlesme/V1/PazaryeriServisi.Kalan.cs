/*
 * The server side of the marketplace card service that PazaryeriServisi.cs leaves out: a base class with the calls the
 * program makes and the BindService methods that register an implementation of it.
 */
#pragma warning disable 0414, 1591, 8981
#region Designer generated code

using grpc = global::Grpc.Core;

namespace ZalvoTro.Sozlesme.V1 {
  public static partial class PazaryeriServisi
  {
    /// <summary>Base class for server-side implementations of PazaryeriServisi</summary>
    [grpc::BindServiceMethod(typeof(PazaryeriServisi), "BindService")]
    public abstract partial class PazaryeriServisiBase
    {
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.CardImportResponse> TopluEkle(global::ZalvoTro.Sozlesme.V1.MarketplaceCardImportRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
    }

    /// <summary>Creates service definition that can be registered with a server</summary>
    /// <param name="serviceImpl">An object implementing the server-side handling logic.</param>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    public static grpc::ServerServiceDefinition BindService(PazaryeriServisiBase serviceImpl)
    {
      return grpc::ServerServiceDefinition.CreateBuilder()
          .AddMethod(__Method_TopluEkle, serviceImpl.TopluEkle).Build();
    }

    /// <summary>Register service method with a service binder with or without implementation.</summary>
    /// <param name="serviceBinder">Service methods will be bound by calling <c>AddMethod</c> on this object.</param>
    /// <param name="serviceImpl">An object implementing the server-side handling logic.</param>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    public static void BindService(grpc::ServiceBinderBase serviceBinder, PazaryeriServisiBase serviceImpl)
    {
      serviceBinder.AddMethod(__Method_TopluEkle, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.MarketplaceCardImportRequest, global::ZalvoTro.Sozlesme.V1.CardImportResponse>(serviceImpl.TopluEkle));
    }
  }
}
#endregion
