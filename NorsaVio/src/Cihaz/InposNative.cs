/*
 * Declares the managed entry points into the native fiscal register library, the enums whose
 * integer values that library returns or expects, and the fixed-layout records exchanged for
 * items, totals, receipts, invoices and print formatting. Each import is a direct call with no
 * checks of its own. Most return InposExtError, and results come back through out or ref
 * arguments. Optional state notifications arrive through a registered callback as two raw
 * integers. The native library is resolved by name from the shared constant.
 */
using System.Runtime.InteropServices;

namespace NorsaVio.Cihaz;

internal static class InposNative
{
    /// <summary>
    /// Every import names this one library, which is loaded on first use, so a missing library
    /// surfaces as DllNotFoundException at the first call rather than at startup.
    /// </summary>
    private const string Dll = "inposext.dll";
    private const CallingConvention CC = CallingConvention.Cdecl;

    // ---- imzalar ----
    [DllImport(Dll, CallingConvention = CC)] public static extern nint inposext_version();
    /// <summary>
    /// The byte arrays are passed as pointers to their first byte with no text conversion, so the
    /// caller picks the encoding. A null address becomes a null pointer.
    /// </summary>
    [DllImport(Dll, CallingConvention = CC)] public static extern InposExtError inposext_initialize(uint applicationNo, byte[] ecrSerialNo, byte[]? address, ushort port, uint timeout);
    [DllImport(Dll, CallingConvention = CC)] public static extern void inposext_close();
    [DllImport(Dll, CallingConvention = CC)] public static extern void inposext_close_all();
    [DllImport(Dll, CallingConvention = CC)] public static extern InposExtError inposext_login(uint timeout);
    [DllImport(Dll, CallingConvention = CC)] public static extern InposExtError inposext_logout(uint timeout);
    [DllImport(Dll, CallingConvention = CC)] public static extern InposExtError inposext_set_cashier_name(uint timeout, byte[] name);
    [DllImport(Dll, CallingConvention = CC)] public static extern InposExtError inposext_ecr_state(uint timeout, out InposEcrState ecrState);
    [DllImport(Dll, CallingConvention = CC)] public static extern InposExtError inposext_ecr_sale_state(uint timeout, out InposEcrState ecrState, out InposEcrSaleState saleState);
    /// <summary>
    /// The native side keeps only a function pointer, so the caller must hold a reference to the
    /// delegate for as long as it stays registered or the garbage collector may reclaim it. The two
    /// ints carry the ordinals of InposEcrState and InposEcrSaleState.
    /// </summary>
    [DllImport(Dll, CallingConvention = CC)] public static extern void inposext_set_ecr_state_callback(EcrStateChangeCallback? callbackFunction);
    [DllImport(Dll, CallingConvention = CC)] public static extern InposExtError inposext_start_sale(uint timeout);
    /// <summary>
    /// Both records are ref, so the marshaller sends the item in and reads the updated totals back
    /// after the call returns.
    /// </summary>
    [DllImport(Dll, CallingConvention = CC)] public static extern InposExtError inposext_add_sale_item(uint timeout, ref InposEcrSaleItem item, ref InposEcrSaleTotals totals);
    [DllImport(Dll, CallingConvention = CC)] public static extern InposExtError inposext_delete_last_sale_item(uint timeout, ref InposEcrSaleTotals totals);
    /// <summary>
    /// Unlike most imports, the payment and end-sale calls take no timeout argument. Amounts are
    /// unsigned 64-bit values.
    /// </summary>
    [DllImport(Dll, CallingConvention = CC)] public static extern InposExtError inposext_add_payment(PaymentType paymentType, ulong amount);
    [DllImport(Dll, CallingConvention = CC)] public static extern InposExtError inposext_add_payment_ext(PaymentType paymentType, ulong amount, uint acquirer, uint issuer);
    [DllImport(Dll, CallingConvention = CC)] public static extern InposExtError inposext_set_sale_type(uint timeout, InposSaleType to);
    [DllImport(Dll, CallingConvention = CC)] public static extern InposExtError inposext_sale_type(uint timeout, out InposSaleType type);
    [DllImport(Dll, CallingConvention = CC)] public static extern InposExtError inposext_start_sale_with_invoice(uint timeout);
    [DllImport(Dll, CallingConvention = CC)] public static extern InposExtError inposext_end_sale_with_invoice(ref InposInvoiceData invoiceData);
    [DllImport(Dll, CallingConvention = CC)] public static extern InposExtError inposext_receipt_data(uint timeout, ref InposSaleReceipt receipt, ref InposEcrSaleTotals totals);
    /// <summary>
    /// Same call as the one above, but it fills the wider InposEcrSaleTotalsExt record with card,
    /// meal-card and other payment breakdowns.
    /// </summary>
    [DllImport(Dll, CallingConvention = CC)] public static extern InposExtError inposext_receipt_data_ext(uint timeout, ref InposSaleReceipt receipt, ref InposEcrSaleTotalsExt totals);
    [DllImport(Dll, CallingConvention = CC)] public static extern InposExtError inposext_open_eftpos_application(uint timeout);
    [DllImport(Dll, CallingConvention = CC)] public static extern InposExtError inposext_open_mealcard_application(uint timeout);
    [DllImport(Dll, CallingConvention = CC)] public static extern InposExtError inposext_x_report();
    [DllImport(Dll, CallingConvention = CC)] public static extern InposExtError inposext_z_report();
    [DllImport(Dll, CallingConvention = CC)] public static extern InposExtError inposext_end_sale(PaymentType paymentType);
    [DllImport(Dll, CallingConvention = CC)] public static extern InposExtError inposext_end_sale_with_returned_items_slip(PaymentType paymentType);
    [DllImport(Dll, CallingConvention = CC)] public static extern InposExtError inposext_cancel_sale(uint timeout);
    [DllImport(Dll, CallingConvention = CC)] public static extern InposExtError inposext_sale_state(uint timeout, out InposEcrSaleState saleState, ref InposEcrSaleTotals totals, ref InposSaleReceipt receipt);
    [DllImport(Dll, CallingConvention = CC)] public static extern InposExtError inposext_check_printer_paper(uint timeout);
    [DllImport(Dll, CallingConvention = CC)] public static extern InposExtError inposext_current_z(uint timeout, out uint no);
    [DllImport(Dll, CallingConvention = CC)] public static extern InposExtError inposext_current_slip_no(uint timeout, out uint no);
    [DllImport(Dll, CallingConvention = CC)] public static extern InposExtError inposext_block_ecr_keys();
    [DllImport(Dll, CallingConvention = CC)] public static extern InposExtError inposext_unblock_ecr_keys();
    [DllImport(Dll, CallingConvention = CC)] public static extern InposExtError inposext_printer_set_encoding(byte[] encoding);
    /// <summary>
    /// The text bytes are not converted, so they must already be in the encoding set through
    /// inposext_printer_set_encoding.
    /// </summary>
    [DllImport(Dll, CallingConvention = CC)] public static extern InposExtError inposext_printer_add_text(byte[] data, ref TextFormat format);
    [DllImport(Dll, CallingConvention = CC)] public static extern InposExtError inposext_printer_add_line_feed(uint lines);
    [DllImport(Dll, CallingConvention = CC)] public static extern InposExtError inposext_print_slip(uint timeout, byte printAfterSale);
    [DllImport(Dll, CallingConvention = CC)] public static extern int inposext_error_detail();

    // ---- enumlar ----
    public enum InposExtError
    {
        /// <summary>
        /// None of these enums has explicit values, so members number from 0 in declaration order.
        /// Reordering or inserting a member changes the integers exchanged with the library.
        /// InposExtErrorEnd therefore equals 18, the number of codes before it.
        /// </summary>
        InposNoError, InposNotInitializedError, InposConnectionError, InposNullArgumentError,
        InposInvalidArgumentError, InposMessageParsingError, InposInvalidEcrStateError,
        InposInvalidSaleStateError, InposInvalidOperationError, InposNoPrinterPaperError,
        InposGmp3PairingError, InposGmp3EncryptionError, InposGmp3PacketError, InposGmp3ApplicationHashError,
        InposExternalPrinterError, InposReportPrintingError, InposPayloadSizeError, InposTsmConnectionError,
        InposExtErrorEnd
    }
    public enum InposEcrState
    {
        InposEcrInitialization, InposEcrIdle, InposEcrNotUsable, InposEcrError, InposEcrLogin, InposEcrSale,
        InposEcrSaleWithInvoice, InposEcrMainMenu, InposEcrReports, InposEcrZReportRequired,
        InposEcrPrintingMerchantSlip, InposEcrInsertedCardCheck, InposEcrPaymentApplicationActive,
        InposEcrSaleWithCardPaymentCanceled, InposEcrMealcardApplicationSelection
    }
    public enum InposEcrSaleState
    {
        InposSaleIdle, InposSaleWaitingForInput, InposSaleWaitingCancelLastItemResponse,
        InposSaleWaitingCancelSaleResponse, InposSaleWaitingForSection, InposSaleWaitingForCustomerId,
        InposSaleWaitingForTransactionCompleted, InposSaleLimitReachedWithLastItem,
        InposSaleLimitReachedWithAddedAmount, InposSaleUndefinedPluItem, InposSaleInvalidSectionOfPluItem,
        InposSaleInvalidVatRateOfPluItem, InposSaleUndefinedSection, InposSaleUndefinedVatRate,
        InposSaleInvalidAmount, InposSaleDataFinalized
    }
    /// <summary>
    /// The order differs from OdemeTipi: CreditCardPayment is 0 and CashPayment is 1, while Nakit
    /// is 0 and KrediKarti is 1. Casting one enum to the other swaps cash and card, so map them by
    /// name.
    /// </summary>
    public enum PaymentType { CreditCardPayment, CashPayment, MealCardPayment, CreditPayment, NoPayment, OpenAccount, MoneyTransfer }
    /// <summary>
    /// The values line up with BelgeTipi only at 0 and 1. At 2, BelgeTipi has Avans while this enum
    /// has SaleWithMealCardType, so a direct cast is wrong from there on.
    /// </summary>
    public enum InposSaleType { SaleWithReceiptType, SaleWithInvoiceType, SaleWithMealCardType, AdvancePaymentType, DelayedPaymentType, ReturnedItemsSlipType }
    public enum InvoiceType { Invoice, EInvoice, EArchiveInvoice }
    public enum CustomerNoType { Id, TaxNo }
    /// <summary>
    /// Positions 0 to 8 match Birim one for one, so a cast between the two keeps the same unit.
    /// </summary>
    public enum Unit { Quantity, Gram, Kilogram, Tonne, Milliliter, Liter, Meter, Kilometer, Portion }
    public enum Alignment { AlignLeft, Centered, AlignRight }
    public enum Acquirer
    {
        /// <summary>
        /// Values 10001 to 10008 equal the YemekKartiSaglayici values, so a provider converts to an
        /// acquirer number by cast. Value 1 has no counterpart there.
        /// </summary>
        Merkez_Bankasi = 1, MetropolCard = 10001, Multinet = 10002, Setcard = 10003,
        Sodexo = 10004, Edenred = 10005, TokenFlex = 10006, Paycell = 10007, iWallet = 10008
    }

    // ---- structlar (Pack = 8) ----
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct InposEcrSaleItem
    {
        /// <summary>
        /// Under sequential layout the offsets are unitPrice 0, multiplier 8, discountRate 12,
        /// discountAmount 16, name 24 to 120 and section 121, then unit is aligned up to 124. The
        /// record is 128 bytes.
        /// </summary>
        public ulong unitPrice;
        public uint multiplier;
        public int discountRate;
        public ulong discountAmount;
        /// <summary>
        /// ByValArray expects the managed array to be allocated at exactly SizeConst elements, here
        /// 97. A shorter array makes marshaling fail.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 97)] public byte[] name;
        public byte section;
        public Unit unit;
    }

    /// <summary>
    /// Five ulongs take offsets 0 to 39 and itemCount sits at 40, so the record is padded to 48
    /// bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct InposEcrSaleTotals
    {
        public ulong totalAmount, totalVat, amountToPay, cashPaymentAmount, creditCardPaymentAmount;
        public uint itemCount;
    }

    /// <summary>
    /// A uint followed by a ulong leaves a 4-byte gap, so each entry is 16 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct InposAcquirerAmount { public uint id; public ulong amount; }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct InposEcrPayment
    {
        public ulong totalAmount;
        public uint totalCount;
        /// <summary>
        /// There are always eight acquirer slots, 128 bytes starting at offset 16, so the record is
        /// 144 bytes. totalCount is carried separately from the slots.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)] public InposAcquirerAmount[] acquirers;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct InposEcrPaymentOther { public PaymentType type; public ulong totalAmount; public uint totalCount; }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct InposEcrSaleTotalsExt
    {
        /// <summary>
        /// Here itemCount comes first and is followed by a 4-byte gap, unlike InposEcrSaleTotals
        /// where it comes last, so the two records cannot be converted by position. The full record
        /// is 520 bytes.
        /// </summary>
        public uint itemCount;
        public ulong totalAmount, totalVat, amountToPay, cashPaymentAmount;
        public InposEcrPayment creditCardPayment;
        public InposEcrPayment mealCardPayment;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)] public InposEcrPaymentOther[] others;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct InposInvoiceData
    {
        public InvoiceType invoiceType;
        public CustomerNoType noType;
        /// <summary>
        /// customerNo occupies offsets 8 to 19 and invoiceNo 20 to 36, so slipCount is aligned up
        /// to 40.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)] public byte[] customerNo;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 17)] public byte[] invoiceNo;
        public uint slipCount;
        public uint printDeliveryNote;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct InposSaleReceipt { public uint receiptNo, zNo, eruNo, dateTime; }

    /// <summary>
    /// bold and small are single bytes rather than marshaled bools, so they cross as given. With
    /// padding the record is 8 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct TextFormat { public Alignment alignment; public byte bold; public byte small; }

    // ---- callback ----
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate void EcrStateChangeCallback(int ecrState, int saleState);
}
