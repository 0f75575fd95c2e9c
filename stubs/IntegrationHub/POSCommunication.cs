/*
 * Stand-in for the Token X30 register's managed SDK (IntegrationHub.dll), which cannot be had here.
 * It holds only the members NorsaVio/src/Cihaz/TokenX30Device.cs calls and keeps the state of
 * one register in memory: the USB link and the receipt and Z numbers. getInstance
 * opens the link, and the device-state callback reports it from a pool thread as soon as it is
 * set; deleteCommunication drops it and reConnect opens it again. sendBasket takes the sale basket
 * as JSON, answers 1 when the register has it (0 while the link is down) and reports the outcome
 * through the serial-in callback: type 3 with the receipt result as JSON, or type 9 when the
 * basket cannot be processed. A basket whose payments fall short of its items is refused with a
 * non-zero status. Each printed receipt goes to standard output.
 */
using System.Text.Json;

namespace IntegrationHub;

/// <summary>One register on the USB link, shared by the whole process.</summary>
public sealed class POSCommunication
{
    public delegate void DeviceStateCallback(bool isConnected, string? fiscalId);
    public delegate void SerialInCallback(int type, string? value);

    /// <summary>The register's fiscal number, reported with the link state.</summary>
    private const string FiscalId = "TX3000000001";

    /// <summary>Sections 1 to 4 and their VAT in hundredths of a percent (2000 = %20).</summary>
    private static readonly (int No, string Name, int Tax)[] Sections =
        [(1, "KDV %1", 100), (2, "KDV %10", 1000), (3, "KDV %20", 2000), (4, "KDV %0", 0)];

    private static readonly JsonSerializerOptions Json = new()
    {
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
        PropertyNameCaseInsensitive = true,
    };

    private static readonly object InstanceGate = new();
    private static POSCommunication? _instance;

    private readonly object _gate = new();
    private DeviceStateCallback? _deviceState;
    private SerialInCallback? _serialIn;
    private bool _linked;
    private int _zNo = 1;
    private int _receiptNo;

    private POSCommunication() { }

    /// <summary>The register for this process; opens its link if it is down.</summary>
    public static POSCommunication getInstance(string companyName)
    {
        lock (InstanceGate)
        {
            _instance ??= new POSCommunication();
            lock (_instance._gate) _instance._linked = true;
            return _instance;
        }
    }

    public void setDeviceStateCallback(DeviceStateCallback callback)
    {
        bool linked;
        lock (_gate)
        {
            _deviceState = callback;
            linked = _linked;
        }
        if (linked) ReportLink();
    }

    public void setSerialInCallback(SerialInCallback callback)
    {
        lock (_gate) _serialIn = callback;
    }

    public void reConnect()
    {
        lock (_gate) _linked = true;
        ReportLink();
    }

    public void deleteCommunication()
    {
        DeviceStateCallback? callback;
        lock (_gate)
        {
            _linked = false;
            callback = _deviceState;
        }
        callback?.Invoke(false, null);
    }

    public int getActiveDeviceIndex()
    {
        lock (_gate) return _linked ? 0 : -1;
    }

    /// <summary>Fiscal number, counters and sections as JSON; empty while the link is down.</summary>
    public string getFiscalInfo()
    {
        lock (_gate)
        {
            if (!_linked) return "";
            return JsonSerializer.Serialize(new
            {
                fiscalId = FiscalId,
                zNo = _zNo,
                receiptNo = _receiptNo,
                sections = Sections.Select(s => new { sectionNo = s.No, name = s.Name, taxPercent = s.Tax }),
            }, Json);
        }
    }

    /// <summary>Hands the basket to the register: 1 when taken, 0 while the link is down.</summary>
    public int sendBasket(string basket)
    {
        lock (_gate)
        {
            if (!_linked) return 0;
        }
        Task.Run(() => Process(basket));
        return 1;
    }

    private void ReportLink()
    {
        DeviceStateCallback? callback;
        lock (_gate) callback = _deviceState;
        Task.Run(() =>
        {
            bool linked;
            lock (_gate) linked = _linked;
            callback?.Invoke(linked, linked ? FiscalId : null);
        });
    }

    /// <summary>Prints the receipt or refuses the basket, then reports through the serial-in callback.</summary>
    private void Process(string json)
    {
        Basket? basket = null;
        try { basket = JsonSerializer.Deserialize<Basket>(json, Json); }
        catch (JsonException) { }

        SerialInCallback? serialIn;
        int type;
        string value;
        lock (_gate)
        {
            serialIn = _serialIn;
            if (basket?.Items is not { Count: > 0 } items)
            {
                type = 9;
                value = "Sepet işlenemedi.";
            }
            else
            {
                type = 3;
                long total = items.Sum(i => (long) i.Price * i.Quantity / 1000L);
                long paid = basket.PaymentItems?.Sum(p => (long) p.Amount) ?? 0;
                var result = new Dictionary<string, object?>
                {
                    ["basketID"] = basket.BasketID,
                    ["documentType"] = basket.DocumentType,
                    ["zNo"] = _zNo,
                };
                if (!basket.IsVoid && paid < total)
                {
                    result["status"] = 1;
                    result["message"] = $"Ödeme eksik: toplam {total}, ödenen {paid}";
                }
                else
                {
                    result["status"] = 0;
                    result["receiptNo"] = ++_receiptNo;
                    Print(basket, total, paid);
                }
                value = JsonSerializer.Serialize(result, Json);
            }
        }
        serialIn?.Invoke(type, value);
    }

    private void Print(Basket basket, long total, long paid)
    {
        static string Money(long kurus) => $"{kurus / 100},{Math.Abs(kurus % 100):00}";
        void Line(string left, long kurus) =>
            Console.WriteLine($"[IntegrationHub] {left,-28}{Money(kurus),12}");

        Console.WriteLine("[IntegrationHub] ----------------------------------------");
        Console.WriteLine($"[IntegrationHub] {(basket.IsVoid ? "IADE FISI" : "MALI FIS")}  FIS NO: {_receiptNo:0000}  Z NO: {_zNo:0000}");
        long vat = 0;
        foreach (var item in basket.Items!)
        {
            long amount = (long) item.Price * item.Quantity / 1000L;
            vat += item.TaxPercent > 0 ? (amount * item.TaxPercent + (10000 + item.TaxPercent) / 2) / (10000 + item.TaxPercent) : 0;
            Line($"{item.Name} x{item.Quantity / 1000m:0.###} {item.Unit}", amount);
        }
        Line("TOPKDV", vat);
        Line("TOPLAM", total);
        foreach (var payment in basket.PaymentItems ?? [])
            Line(payment.Description ?? "ODEME", payment.Amount);
        if (paid > total) Line("PARA USTU", paid - total);
        if (!string.IsNullOrEmpty(basket.Note))
            foreach (var note in basket.Note.Split('\n'))
                Console.WriteLine("[IntegrationHub] " + note);
        Console.WriteLine("[IntegrationHub] ----------------------------------------");
    }

    private sealed class Basket
    {
        public string? BasketID { get; set; }
        public int DocumentType { get; set; }
        public bool IsVoid { get; set; }
        public string? Note { get; set; }
        public List<Item>? Items { get; set; }
        public List<Payment>? PaymentItems { get; set; }
    }

    private sealed class Item
    {
        public string? Name { get; set; }
        public int Price { get; set; }
        public int Quantity { get; set; }
        public string? Unit { get; set; }
        public int TaxPercent { get; set; }
    }

    private sealed class Payment
    {
        public int Amount { get; set; }
        public string? Description { get; set; }
    }
}
