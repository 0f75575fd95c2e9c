/*
 * Stand-in for the Inpos fiscal register's native library inposext (the vendor's library cannot be
 * had here). It exports the cdecl functions that NorsaVio/src/Cihaz/InposNative.cs declares,
 * with the same signatures and record layouts, and keeps the state of one register in memory:
 * connection, cashier login, key lock, paper, the open sale with its items, totals and payments,
 * the sale type, and the receipt and Z counters. Each call is answered from that state with the
 * InposExtError codes the driver expects, the state callback is called whenever the ECR or sale
 * state changes, and receipts, reports and the slip lines it is given are printed to stdout.
 * A card payment goes through one card step: the first state read after it reports the payment
 * application, the next one finds the card approved. INPOSEXT_NO_PAPER=1 starts without paper.
 * Built by .ci/run: gcc -shared -fPIC -o stubs/inposext/bin/inposext.dll.so stubs/inposext/inposext.c
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define EXPORT __attribute__((visibility("default")))

/* ---- codes: same order as the enums of InposNative.cs ---- */
enum { NoError, NotInitializedError, ConnectionError, NullArgumentError, InvalidArgumentError,
       MessageParsingError, InvalidEcrStateError, InvalidSaleStateError, InvalidOperationError,
       NoPrinterPaperError, Gmp3PairingError, Gmp3EncryptionError, Gmp3PacketError,
       Gmp3ApplicationHashError, ExternalPrinterError, ReportPrintingError, PayloadSizeError,
       TsmConnectionError };
enum { EcrInitialization, EcrIdle, EcrNotUsable, EcrError, EcrLogin, EcrSale, EcrSaleWithInvoice,
       EcrMainMenu, EcrReports, EcrZReportRequired, EcrPrintingMerchantSlip, EcrInsertedCardCheck,
       EcrPaymentApplicationActive, EcrSaleWithCardPaymentCanceled, EcrMealcardApplicationSelection };
enum { SaleIdle, SaleWaitingForInput, SaleWaitingCancelLastItemResponse, SaleWaitingCancelSaleResponse,
       SaleWaitingForSection, SaleWaitingForCustomerId, SaleWaitingForTransactionCompleted,
       SaleLimitReachedWithLastItem, SaleLimitReachedWithAddedAmount, SaleUndefinedPluItem,
       SaleInvalidSectionOfPluItem, SaleInvalidVatRateOfPluItem, SaleUndefinedSection,
       SaleUndefinedVatRate, SaleInvalidAmount, SaleDataFinalized };
enum { CreditCardPayment, CashPayment, MealCardPayment, CreditPayment, NoPayment, OpenAccount,
       MoneyTransfer, PaymentTypeCount };
enum { SaleWithReceiptType, SaleWithInvoiceType, SaleWithMealCardType, AdvancePaymentType,
       DelayedPaymentType, ReturnedItemsSlipType };
enum { IdNo, TaxNo };

/* ---- records: the layouts of InposNative.cs (Pack = 8) ---- */
typedef struct { uint64_t unitPrice; uint32_t multiplier; int32_t discountRate; uint64_t discountAmount;
                 uint8_t name[97]; uint8_t section; int32_t unit; } InposEcrSaleItem;
typedef struct { uint64_t totalAmount, totalVat, amountToPay, cashPaymentAmount, creditCardPaymentAmount;
                 uint32_t itemCount; } InposEcrSaleTotals;
typedef struct { uint32_t id; uint64_t amount; } InposAcquirerAmount;
typedef struct { uint64_t totalAmount; uint32_t totalCount; InposAcquirerAmount acquirers[8]; } InposEcrPayment;
typedef struct { int32_t type; uint64_t totalAmount; uint32_t totalCount; } InposEcrPaymentOther;
typedef struct { uint32_t itemCount; uint64_t totalAmount, totalVat, amountToPay, cashPaymentAmount;
                 InposEcrPayment creditCardPayment, mealCardPayment; InposEcrPaymentOther others[8]; } InposEcrSaleTotalsExt;
typedef struct { int32_t invoiceType; int32_t noType; uint8_t customerNo[12]; uint8_t invoiceNo[17];
                 uint32_t slipCount; uint32_t printDeliveryNote; } InposInvoiceData;
typedef struct { uint32_t receiptNo, zNo, eruNo, dateTime; } InposSaleReceipt;
typedef struct { int32_t alignment; uint8_t bold; uint8_t small; } TextFormat;
typedef void (*EcrStateChangeCallback)(int ecrState, int saleState);

_Static_assert(sizeof(InposEcrSaleItem) == 128, "item");
_Static_assert(sizeof(InposEcrSaleTotals) == 48, "totals");
_Static_assert(sizeof(InposEcrSaleTotalsExt) == 520, "totals ext");
_Static_assert(sizeof(InposInvoiceData) == 48, "invoice");

#define MAX_ITEMS 256
#define MAX_SLIP 64
#define WIDTH 40

/* VAT rate (percent) of sections 1 to 8 */
static const int vat_rates[8] = { 1, 10, 20, 0, 1, 10, 20, 0 };

typedef struct { InposEcrSaleItem item; uint64_t amount, vat; } Line;

static struct {
    int initialized, logged_in, keys_blocked, paper;
    int ecr, sale;
    EcrStateChangeCallback callback;
    char cashier[256];
    char encoding[32];
    uint32_t z_no, receipt_no, eru_no;   /* receipt_no: the last receipt given out in this Z */
    /* the open (or last) receipt */
    int open, sale_type;
    InposSaleReceipt receipt;
    Line lines[MAX_ITEMS];
    uint32_t line_count;
    uint64_t total, vat, paid[PaymentTypeCount];
    uint32_t paid_count[PaymentTypeCount];
    InposAcquirerAmount card_acq[8], meal_acq[8];
    /* a card payment in progress: amount, acquirer, whether the sale ends with it, reads seen */
    int card_pending, card_ends_sale, card_seen, card_ecr;
    uint64_t card_amount;
    uint32_t card_acquirer;
    /* slip lines waiting for print_slip, and whether they follow the sale */
    char slip[MAX_SLIP][WIDTH * 4 + 1];
    int slip_count, slip_after_sale;
    /* day totals for the X and Z reports */
    uint32_t day_receipts, day_cancelled, day_returns;
    uint64_t day_total, day_vat, day_paid[PaymentTypeCount];
} s = { .paper = 1, .z_no = 1, .eru_no = 1, .encoding = "UTF-8" };

static int last_detail;

/* ---- helpers ---- */

static void set_state(int ecr, int sale)
{
    if (s.ecr == ecr && s.sale == sale) return;
    s.ecr = ecr;
    s.sale = sale;
    if (s.callback) s.callback(ecr, sale);
}

static int fail(int code, int detail)
{
    last_detail = detail;
    return code;
}

static uint64_t remaining(void)
{
    uint64_t paid = 0;
    for (int t = 0; t < PaymentTypeCount; t++) paid += s.paid[t];
    return paid >= s.total ? 0 : s.total - paid;
}

static int in_sale(void) { return s.open && (s.ecr == EcrSale || s.ecr == EcrSaleWithInvoice); }

static const char *money(uint64_t kurus, char *buf)
{
    sprintf(buf, "%llu,%02llu", (unsigned long long) (kurus / 100), (unsigned long long) (kurus % 100));
    return buf;
}

/* Every printed line starts with the library's name; a text with line breaks gives several lines. */
static void out(const char *text)
{
    const char *end;
    while ((end = strchr(text, '\n'))) {
        printf("[inposext] %.*s\n", (int) (end - text), text);
        text = end + 1;
    }
    printf("[inposext] %s\n", text);
}

static void out_pair(const char *left, uint64_t kurus)
{
    char a[32], row[128];
    money(kurus, a);
    snprintf(row, sizeof row, "%-*s%s", WIDTH - (int) strlen(a), left, a);
    out(row);
}

static const char *payment_name(int t)
{
    static const char *names[] = { "KREDI KARTI", "NAKIT", "YEMEK KARTI", "KREDILI", "ODEMESIZ", "ACIK HESAP", "HAVALE" };
    return t >= 0 && t < PaymentTypeCount ? names[t] : "?";
}

static void add_acquirer(InposAcquirerAmount *slots, uint32_t id, uint64_t amount)
{
    for (int i = 0; i < 8; i++)
        if (slots[i].id == id || slots[i].id == 0) { slots[i].id = id; slots[i].amount += amount; return; }
}

static void record_payment(int type, uint64_t amount, uint32_t acquirer)
{
    s.paid[type] += amount;
    s.paid_count[type]++;
    if (type == CreditCardPayment) add_acquirer(s.card_acq, acquirer, amount);
    if (type == MealCardPayment) add_acquirer(s.meal_acq, acquirer, amount);
    set_state(s.ecr, remaining() == 0 ? SaleDataFinalized : SaleWaitingForInput);
}

static void print_slip_lines(void)
{
    for (int i = 0; i < s.slip_count; i++) out(s.slip[i]);
    s.slip_count = 0;
    s.slip_after_sale = 0;
}

/* Prints the receipt, adds it to the day totals and leaves the sale. */
static void finish_receipt(const char *title, int payment_type)
{
    char row[128];
    s.receipt.dateTime = (uint32_t) time(NULL);
    out("----------------------------------------");
    out(title);
    snprintf(row, sizeof row, "FIS NO: %04u  Z NO: %04u", s.receipt.receiptNo, s.receipt.zNo);
    out(row);
    for (uint32_t i = 0; i < s.line_count; i++) {
        Line *l = &s.lines[i];
        snprintf(row, sizeof row, "%.24s x%u,%03u %%%d", (const char *) l->item.name,
                 l->item.multiplier / 1000, l->item.multiplier % 1000, vat_rates[l->item.section - 1]);
        out_pair(row, l->amount);
    }
    out_pair("TOPKDV", s.vat);
    out_pair("TOPLAM", s.total);
    uint64_t paid = 0;
    for (int t = 0; t < PaymentTypeCount; t++)
        if (s.paid[t]) { out_pair(payment_name(t), s.paid[t]); paid += s.paid[t]; }
    if (payment_type >= 0 && paid == 0) out(payment_name(payment_type));
    if (paid > s.total) out_pair("PARA USTU", paid - s.total);
    if (s.cashier[0]) out(s.cashier);
    out("----------------------------------------");
    fflush(stdout);

    if (s.sale_type == ReturnedItemsSlipType) s.day_returns++;
    else {
        s.day_receipts++;
        s.day_total += s.total;
        s.day_vat += s.vat;
        for (int t = 0; t < PaymentTypeCount; t++) s.day_paid[t] += s.paid[t];
    }
    s.open = 0;
    set_state(EcrIdle, SaleIdle);
    if (s.slip_after_sale) print_slip_lines();
}

/* Moves a card payment on by one state read: first seen, then approved. */
static void card_step(void)
{
    if (!s.card_pending) return;
    if (!s.card_seen) { s.card_seen = 1; return; }
    s.card_pending = 0;
    set_state(s.card_ecr, SaleWaitingForInput);
    record_payment(CreditCardPayment, s.card_amount, s.card_acquirer);
    if (s.card_ends_sale) finish_receipt("MALI FIS", CreditCardPayment);
}

static void start_card(uint64_t amount, uint32_t acquirer, int ends_sale)
{
    s.card_pending = 1;
    s.card_seen = 0;
    s.card_amount = amount;
    s.card_acquirer = acquirer;
    s.card_ends_sale = ends_sale;
    s.card_ecr = s.ecr;
    set_state(EcrPaymentApplicationActive, SaleWaitingForTransactionCompleted);
}

static void fill_totals(InposEcrSaleTotals *t)
{
    if (!t) return;
    t->totalAmount = s.total;
    t->totalVat = s.vat;
    t->amountToPay = remaining();
    t->cashPaymentAmount = s.paid[CashPayment];
    t->creditCardPaymentAmount = s.paid[CreditCardPayment];
    t->itemCount = s.line_count;
}

static void recalc(void)
{
    s.total = s.vat = 0;
    for (uint32_t i = 0; i < s.line_count; i++) {
        s.total += s.lines[i].amount;
        s.vat += s.lines[i].vat;
    }
}

static int check_ready(void)
{
    if (!s.initialized) return fail(NotInitializedError, 0);
    return NoError;
}

static int begin_sale(int ecr, int type)
{
    int r = check_ready();
    if (r) return r;
    if (!s.logged_in || s.ecr != EcrIdle) return fail(InvalidEcrStateError, s.ecr);
    if (!s.paper) return fail(NoPrinterPaperError, 0);
    memset(s.lines, 0, sizeof s.lines);
    s.line_count = 0;
    s.total = s.vat = 0;
    memset(s.paid, 0, sizeof s.paid);
    memset(s.paid_count, 0, sizeof s.paid_count);
    memset(s.card_acq, 0, sizeof s.card_acq);
    memset(s.meal_acq, 0, sizeof s.meal_acq);
    s.open = 1;
    s.sale_type = type;
    s.receipt.receiptNo = ++s.receipt_no;
    s.receipt.zNo = s.z_no;
    s.receipt.eruNo = s.eru_no;
    s.receipt.dateTime = (uint32_t) time(NULL);
    set_state(ecr, SaleWaitingForInput);
    return NoError;
}

/* The sale can take an ending: open, with items, no card step running. */
static int can_end(void)
{
    int r = check_ready();
    if (r) return r;
    if (!in_sale()) return fail(InvalidEcrStateError, s.ecr);
    if (s.line_count == 0 || s.card_pending) return fail(InvalidSaleStateError, s.sale);
    if (!s.paper) return fail(NoPrinterPaperError, 0);
    return NoError;
}

static void report(const char *title)
{
    char row[64];
    out("----------------------------------------");
    out(title);
    snprintf(row, sizeof row, "Z NO: %04u  FIS SAYISI: %u", s.z_no, s.day_receipts);
    out(row);
    snprintf(row, sizeof row, "IPTAL: %u  GIDER PUSULASI: %u", s.day_cancelled, s.day_returns);
    out(row);
    out_pair("TOPKDV", s.day_vat);
    out_pair("TOPLAM", s.day_total);
    for (int t = 0; t < PaymentTypeCount; t++)
        if (s.day_paid[t]) out_pair(payment_name(t), s.day_paid[t]);
    out("----------------------------------------");
    fflush(stdout);
}

/* ---- exports ---- */

EXPORT const char *inposext_version(void) { return "inposext stand-in 1.0"; }

EXPORT int inposext_initialize(uint32_t applicationNo, const uint8_t *ecrSerialNo, const uint8_t *address,
                               uint16_t port, uint32_t timeout)
{
    (void) applicationNo; (void) address; (void) port; (void) timeout;
    if (!ecrSerialNo) return fail(NullArgumentError, 0);
    if (strlen((const char *) ecrSerialNo) != 12) return fail(InvalidArgumentError, 0);
    const char *no_paper = getenv("INPOSEXT_NO_PAPER");
    if (!s.initialized) s.paper = !(no_paper && strcmp(no_paper, "1") == 0);
    s.initialized = 1;
    set_state(s.open ? s.ecr : s.logged_in ? EcrIdle : EcrLogin, s.open ? s.sale : SaleIdle);
    return fail(NoError, 0);
}

EXPORT void inposext_close(void) { s.initialized = 0; }

EXPORT void inposext_close_all(void) { s.initialized = 0; }

EXPORT int inposext_login(uint32_t timeout)
{
    (void) timeout;
    int r = check_ready();
    if (r) return r;
    if (s.ecr != EcrLogin && s.ecr != EcrIdle) return fail(InvalidEcrStateError, s.ecr);
    s.logged_in = 1;
    set_state(EcrIdle, SaleIdle);
    return fail(NoError, 0);
}

EXPORT int inposext_logout(uint32_t timeout)
{
    (void) timeout;
    int r = check_ready();
    if (r) return r;
    if (s.ecr != EcrLogin && s.ecr != EcrIdle) return fail(InvalidEcrStateError, s.ecr);
    s.logged_in = 0;
    set_state(EcrLogin, SaleIdle);
    return fail(NoError, 0);
}

EXPORT int inposext_set_cashier_name(uint32_t timeout, const uint8_t *name)
{
    (void) timeout;
    int r = check_ready();
    if (r) return r;
    if (!name) return fail(NullArgumentError, 0);
    if (strlen((const char *) name) >= sizeof s.cashier) return fail(PayloadSizeError, 0);
    strcpy(s.cashier, (const char *) name);
    return fail(NoError, 0);
}

EXPORT int inposext_ecr_state(uint32_t timeout, int *ecrState)
{
    (void) timeout;
    int r = check_ready();
    if (r) return r;
    if (!ecrState) return fail(NullArgumentError, 0);
    card_step();
    *ecrState = s.ecr;
    return fail(NoError, 0);
}

EXPORT int inposext_ecr_sale_state(uint32_t timeout, int *ecrState, int *saleState)
{
    (void) timeout;
    int r = check_ready();
    if (r) return r;
    if (!ecrState || !saleState) return fail(NullArgumentError, 0);
    card_step();
    *ecrState = s.ecr;
    *saleState = s.sale;
    return fail(NoError, 0);
}

EXPORT void inposext_set_ecr_state_callback(EcrStateChangeCallback callbackFunction) { s.callback = callbackFunction; }

EXPORT int inposext_start_sale(uint32_t timeout)
{
    (void) timeout;
    return begin_sale(EcrSale, SaleWithReceiptType);
}

EXPORT int inposext_start_sale_with_invoice(uint32_t timeout)
{
    (void) timeout;
    return begin_sale(EcrSaleWithInvoice, SaleWithInvoiceType);
}

EXPORT int inposext_add_sale_item(uint32_t timeout, InposEcrSaleItem *item, InposEcrSaleTotals *totals)
{
    (void) timeout;
    int r = check_ready();
    if (r) return r;
    if (!item || !totals) return fail(NullArgumentError, 0);
    if (!in_sale()) return fail(InvalidEcrStateError, s.ecr);
    if (s.sale != SaleWaitingForInput) return fail(InvalidSaleStateError, s.sale);
    if (item->section < 1 || item->section > 8) return fail(InvalidArgumentError, SaleUndefinedSection);
    if (item->multiplier == 0 || item->discountRate < 0 || item->discountRate > 100)
        return fail(InvalidArgumentError, SaleInvalidAmount);
    if (s.line_count == MAX_ITEMS) return fail(PayloadSizeError, SaleLimitReachedWithLastItem);

    Line *l = &s.lines[s.line_count];
    l->item = *item;
    l->item.name[96] = 0;
    uint64_t amount = (item->unitPrice * item->multiplier + 500) / 1000;
    amount -= amount * (uint64_t) item->discountRate / 100;
    amount = amount > item->discountAmount ? amount - item->discountAmount : 0;
    int rate = vat_rates[item->section - 1];
    l->amount = amount;
    l->vat = (amount * rate + (100 + rate) / 2) / (100 + rate);
    s.line_count++;
    recalc();
    fill_totals(totals);
    return fail(NoError, 0);
}

EXPORT int inposext_delete_last_sale_item(uint32_t timeout, InposEcrSaleTotals *totals)
{
    (void) timeout;
    int r = check_ready();
    if (r) return r;
    if (!totals) return fail(NullArgumentError, 0);
    if (!in_sale()) return fail(InvalidEcrStateError, s.ecr);
    if (s.sale != SaleWaitingForInput || s.line_count == 0) return fail(InvalidSaleStateError, s.sale);
    for (int t = 0; t < PaymentTypeCount; t++)
        if (s.paid[t]) return fail(InvalidSaleStateError, s.sale);
    memset(&s.lines[--s.line_count], 0, sizeof(Line));
    recalc();
    fill_totals(totals);
    return fail(NoError, 0);
}

EXPORT int inposext_add_payment_ext(int paymentType, uint64_t amount, uint32_t acquirer, uint32_t issuer)
{
    (void) issuer;
    int r = check_ready();
    if (r) return r;
    if (!in_sale()) return fail(InvalidEcrStateError, s.ecr);
    if (s.sale != SaleWaitingForInput || s.line_count == 0 || s.sale_type == ReturnedItemsSlipType)
        return fail(InvalidSaleStateError, s.sale);
    if (paymentType < 0 || paymentType >= PaymentTypeCount || amount == 0) return fail(InvalidArgumentError, 0);
    /* only cash may be more than what is left: the rest is given back as change */
    if (paymentType != CashPayment && amount > remaining()) return fail(InvalidArgumentError, SaleInvalidAmount);
    if (paymentType == CreditCardPayment) start_card(amount, acquirer, 0);
    else record_payment(paymentType, amount, acquirer);
    return fail(NoError, 0);
}

EXPORT int inposext_add_payment(int paymentType, uint64_t amount)
{
    return inposext_add_payment_ext(paymentType, amount, 0, 0);
}

EXPORT int inposext_set_sale_type(uint32_t timeout, int to)
{
    (void) timeout;
    int r = check_ready();
    if (r) return r;
    if (!in_sale()) return fail(InvalidEcrStateError, s.ecr);
    if (to < SaleWithReceiptType || to > ReturnedItemsSlipType) return fail(InvalidArgumentError, 0);
    for (int t = 0; t < PaymentTypeCount; t++)
        if (s.paid[t]) return fail(InvalidSaleStateError, s.sale);
    s.sale_type = to;
    return fail(NoError, 0);
}

EXPORT int inposext_sale_type(uint32_t timeout, int *type)
{
    (void) timeout;
    int r = check_ready();
    if (r) return r;
    if (!type) return fail(NullArgumentError, 0);
    *type = s.open ? s.sale_type : SaleWithReceiptType;
    return fail(NoError, 0);
}

EXPORT int inposext_end_sale(int paymentType)
{
    int r = can_end();
    if (r) return r;
    if (s.ecr != EcrSale || s.sale_type == ReturnedItemsSlipType) return fail(InvalidEcrStateError, s.ecr);
    if (paymentType < 0 || paymentType >= PaymentTypeCount) return fail(InvalidArgumentError, 0);
    uint64_t rest = remaining();
    if (rest && paymentType == CreditCardPayment) { start_card(rest, 0, 1); return fail(NoError, 0); }
    if (rest) record_payment(paymentType, rest, 0);
    finish_receipt(s.sale_type == AdvancePaymentType ? "AVANS FISI"
                   : s.sale_type == DelayedPaymentType ? "CARI HESAP TAHSILAT FISI" : "MALI FIS", paymentType);
    return fail(NoError, 0);
}

EXPORT int inposext_end_sale_with_invoice(InposInvoiceData *invoiceData)
{
    int r = can_end();
    if (r) return r;
    if (!invoiceData) return fail(NullArgumentError, 0);
    /* An on-account sale starts as a plain sale of the delayed-payment type and ends here too. */
    int cari = s.ecr == EcrSale && s.sale_type == DelayedPaymentType;
    if (s.ecr != EcrSaleWithInvoice && !cari) return fail(InvalidEcrStateError, s.ecr);
    size_t no = strnlen((const char *) invoiceData->customerNo, sizeof invoiceData->customerNo);
    if (no != (invoiceData->noType == TaxNo ? 10u : 11u)
        || strnlen((const char *) invoiceData->invoiceNo, sizeof invoiceData->invoiceNo) == 0
        || invoiceData->slipCount < 1 || invoiceData->slipCount > 2)
        return fail(InvalidArgumentError, SaleWaitingForCustomerId);
    uint64_t rest = remaining();
    if (rest) record_payment(cari ? OpenAccount : CashPayment, rest, 0);
    char title[64];
    if (cari) snprintf(title, sizeof title, "CARI HESAP TAHSILAT FISI %.11s", (const char *) invoiceData->customerNo);
    else snprintf(title, sizeof title, "FATURA BILGI FISI %.16s / %.11s", (const char *) invoiceData->invoiceNo,
                  (const char *) invoiceData->customerNo);
    finish_receipt(title, cari ? OpenAccount : CashPayment);
    return fail(NoError, 0);
}

EXPORT int inposext_end_sale_with_returned_items_slip(int paymentType)
{
    int r = can_end();
    if (r) return r;
    if (s.ecr != EcrSale) return fail(InvalidEcrStateError, s.ecr);
    if (paymentType < 0 || paymentType >= PaymentTypeCount) return fail(InvalidArgumentError, 0);
    for (int t = 0; t < PaymentTypeCount; t++)
        if (s.paid[t]) return fail(InvalidSaleStateError, s.sale);
    s.sale_type = ReturnedItemsSlipType;
    finish_receipt("GIDER PUSULASI", paymentType);
    return fail(NoError, 0);
}

EXPORT int inposext_cancel_sale(uint32_t timeout)
{
    (void) timeout;
    int r = check_ready();
    if (r) return r;
    if (!s.open) return fail(InvalidEcrStateError, s.ecr);
    s.card_pending = 0;
    out("----------------------------------------");
    char row[64];
    snprintf(row, sizeof row, "FIS NO: %04u  *** IPTAL ***", s.receipt.receiptNo);
    out(row);
    out("----------------------------------------");
    fflush(stdout);
    s.day_cancelled++;
    s.open = 0;
    set_state(EcrIdle, SaleIdle);
    return fail(NoError, 0);
}

EXPORT int inposext_sale_state(uint32_t timeout, int *saleState, InposEcrSaleTotals *totals, InposSaleReceipt *receipt)
{
    (void) timeout;
    int r = check_ready();
    if (r) return r;
    if (!saleState || !totals || !receipt) return fail(NullArgumentError, 0);
    card_step();
    *saleState = s.sale;
    fill_totals(totals);
    *receipt = s.receipt;
    return fail(NoError, 0);
}

/* The receipt asked for must be the open or the last one; a zero receipt number means that one. */
static int known_receipt(InposSaleReceipt *receipt)
{
    if (!receipt) return fail(NullArgumentError, 0);
    if (receipt->receiptNo == 0 && s.receipt.receiptNo != 0) { *receipt = s.receipt; return NoError; }
    if (receipt->receiptNo == 0 || receipt->receiptNo != s.receipt.receiptNo
        || (receipt->zNo != 0 && receipt->zNo != s.receipt.zNo))
        return fail(InvalidArgumentError, 0);
    *receipt = s.receipt;
    return NoError;
}

EXPORT int inposext_receipt_data(uint32_t timeout, InposSaleReceipt *receipt, InposEcrSaleTotals *totals)
{
    (void) timeout;
    int r = check_ready();
    if (r) return r;
    if (!totals) return fail(NullArgumentError, 0);
    if ((r = known_receipt(receipt))) return r;
    fill_totals(totals);
    return fail(NoError, 0);
}

EXPORT int inposext_receipt_data_ext(uint32_t timeout, InposSaleReceipt *receipt, InposEcrSaleTotalsExt *totals)
{
    (void) timeout;
    int r = check_ready();
    if (r) return r;
    if (!totals) return fail(NullArgumentError, 0);
    if ((r = known_receipt(receipt))) return r;
    memset(totals, 0, sizeof *totals);
    totals->itemCount = s.line_count;
    totals->totalAmount = s.total;
    totals->totalVat = s.vat;
    totals->amountToPay = remaining();
    totals->cashPaymentAmount = s.paid[CashPayment];
    totals->creditCardPayment.totalAmount = s.paid[CreditCardPayment];
    totals->creditCardPayment.totalCount = s.paid_count[CreditCardPayment];
    memcpy(totals->creditCardPayment.acquirers, s.card_acq, sizeof s.card_acq);
    totals->mealCardPayment.totalAmount = s.paid[MealCardPayment];
    totals->mealCardPayment.totalCount = s.paid_count[MealCardPayment];
    memcpy(totals->mealCardPayment.acquirers, s.meal_acq, sizeof s.meal_acq);
    int n = 0;
    for (int t = CreditPayment; t < PaymentTypeCount; t++)
        if (s.paid[t]) {
            totals->others[n].type = t;
            totals->others[n].totalAmount = s.paid[t];
            totals->others[n].totalCount = s.paid_count[t];
            n++;
        }
    return fail(NoError, 0);
}

static int open_application(const char *name)
{
    int r = check_ready();
    if (r) return r;
    if (s.ecr != EcrIdle) return fail(InvalidEcrStateError, s.ecr);
    out(name);
    fflush(stdout);
    return fail(NoError, 0);
}

EXPORT int inposext_open_eftpos_application(uint32_t timeout) { (void) timeout; return open_application("EFT-POS UYGULAMASI"); }

EXPORT int inposext_open_mealcard_application(uint32_t timeout) { (void) timeout; return open_application("YEMEK KARTI UYGULAMASI"); }

EXPORT int inposext_x_report(void)
{
    int r = check_ready();
    if (r) return r;
    if (s.ecr != EcrIdle) return fail(InvalidEcrStateError, s.ecr);
    if (!s.paper) return fail(NoPrinterPaperError, 0);
    report("X RAPORU");
    return fail(NoError, 0);
}

EXPORT int inposext_z_report(void)
{
    int r = check_ready();
    if (r) return r;
    if (s.ecr != EcrIdle) return fail(InvalidEcrStateError, s.ecr);
    if (!s.paper) return fail(NoPrinterPaperError, 0);
    report("Z RAPORU");
    s.z_no++;
    s.receipt_no = 0;
    s.day_receipts = s.day_cancelled = s.day_returns = 0;
    s.day_total = s.day_vat = 0;
    memset(s.day_paid, 0, sizeof s.day_paid);
    return fail(NoError, 0);
}

EXPORT int inposext_check_printer_paper(uint32_t timeout)
{
    (void) timeout;
    int r = check_ready();
    if (r) return r;
    return fail(s.paper ? NoError : NoPrinterPaperError, 0);
}

EXPORT int inposext_current_z(uint32_t timeout, uint32_t *no)
{
    (void) timeout;
    int r = check_ready();
    if (r) return r;
    if (!no) return fail(NullArgumentError, 0);
    *no = s.z_no;
    return fail(NoError, 0);
}

EXPORT int inposext_current_slip_no(uint32_t timeout, uint32_t *no)
{
    (void) timeout;
    int r = check_ready();
    if (r) return r;
    if (!no) return fail(NullArgumentError, 0);
    *no = s.receipt_no;
    return fail(NoError, 0);
}

EXPORT int inposext_block_ecr_keys(void)
{
    int r = check_ready();
    if (r) return r;
    s.keys_blocked = 1;
    return fail(NoError, 0);
}

EXPORT int inposext_unblock_ecr_keys(void)
{
    int r = check_ready();
    if (r) return r;
    s.keys_blocked = 0;
    return fail(NoError, 0);
}

EXPORT int inposext_printer_set_encoding(const uint8_t *encoding)
{
    int r = check_ready();
    if (r) return r;
    if (!encoding) return fail(NullArgumentError, 0);
    if (strlen((const char *) encoding) >= sizeof s.encoding) return fail(InvalidArgumentError, 0);
    strcpy(s.encoding, (const char *) encoding);
    return fail(NoError, 0);
}

EXPORT int inposext_printer_add_text(const uint8_t *data, TextFormat *format)
{
    int r = check_ready();
    if (r) return r;
    if (!data || !format) return fail(NullArgumentError, 0);
    if (s.slip_count == MAX_SLIP) return fail(PayloadSizeError, 0);
    const char *text = (const char *) data;
    int len = (int) strlen(text);
    if (len > WIDTH * 4) return fail(PayloadSizeError, 0);
    int pad = format->alignment == 1 ? (WIDTH - len) / 2 : format->alignment == 2 ? WIDTH - len : 0;
    snprintf(s.slip[s.slip_count++], sizeof s.slip[0], "%*s%s", pad > 0 ? pad : 0, "", text);
    return fail(NoError, 0);
}

EXPORT int inposext_printer_add_line_feed(uint32_t lines)
{
    int r = check_ready();
    if (r) return r;
    if (s.slip_count + (int) lines > MAX_SLIP) return fail(PayloadSizeError, 0);
    while (lines--) s.slip[s.slip_count++][0] = 0;
    return fail(NoError, 0);
}

EXPORT int inposext_print_slip(uint32_t timeout, uint8_t printAfterSale)
{
    (void) timeout;
    int r = check_ready();
    if (r) return r;
    if (s.slip_count == 0) return fail(InvalidOperationError, 0);
    if (!s.paper) return fail(NoPrinterPaperError, 0);
    if (printAfterSale && s.open) { s.slip_after_sale = 1; return fail(NoError, 0); }
    print_slip_lines();
    fflush(stdout);
    return fail(NoError, 0);
}

EXPORT int inposext_error_detail(void) { return last_detail; }
