/*
 * The contract's file descriptors: every *Reflection class builds its descriptor at run time, and
 * every message of it writes and reads JSON through the property names its table gives.
 */
using System.Reflection;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Tests.Sozlesme;

public class DescriptorTests
{
    [Fact]
    public void Every_descriptor_builds_and_every_message_round_trips_through_json()
    {
        var yazici = new JsonFormatter(JsonFormatter.Settings.Default.WithFormatDefaultValues(true));
        var dosyalar = typeof(AkisReflection).Assembly.GetTypes()
            .Where(t => t.IsAbstract && t.IsSealed && t.Name.EndsWith("Reflection", StringComparison.Ordinal))
            .Select(t => (FileDescriptor)t.GetProperty("Descriptor", BindingFlags.Public | BindingFlags.Static)!.GetValue(null)!)
            .ToList();
        Assert.Contains(dosyalar, d => d.Name == "ticari/v1/evrak.proto");
        foreach (var dosya in dosyalar)
            foreach (var mesaj in dosya.MessageTypes)
            {
                Assert.True(mesaj.ClrType is not null, $"{dosya.Name}: {mesaj.Name} has no class");
                var json = yazici.Format((IMessage)Activator.CreateInstance(mesaj.ClrType)!);
                Assert.Equal(json, yazici.Format(JsonParser.Default.Parse(json, mesaj)));
            }
    }
}
