/*
 * Shape and checksum tests for Turkish identity numbers, tax numbers, IBANs and phone numbers,
 * plus a routine that computes an identity number's two check digits. The bool methods take plain
 * strings and keep no state. The four Func properties wrap them through Message, which turns a
 * pass into null and a fail into a localized message looked up by key; that is the shape
 * TbMaskedBox.Validate expects. The Iban function puts TR in front of the value, because the box
 * reports only the digits after the country code.
 */
using System;
using System.Globalization;
using System.Linq;
using BilesenSeti.Controls.Localization;

namespace BilesenSeti.Controls;

/// <summary>
/// Check functions for the digits a <see cref="TbMaskedBox" /> reports as its
/// <see cref="TbMaskedBox.Value" />, ready to become a <c>Validate</c> assignment:
/// <code>
/// &lt;TbMaskedBox Mask="(999) 999 99 99" Value="{Binding Phone}" Validate="{x:Static c:MaskValidators.Phone}" /&gt;
/// </code>
/// The functions take the raw digits; a miss yields the bundled invalid message, a hit <see langword="null" />.
/// </summary>
public static class MaskValidators
{
    /// <summary>Checks a Turkish identity number's eleven digits and its two check digits.</summary>
    public static bool IsValidTckn(string digits)
    {
        // Null, any length other than eleven, a leading zero or any non-ASCII digit is rejected
        // before the sums, so the arithmetic below only meets digit values 0 to 9.
        if (digits is not { Length: 11 } || digits[0] == '0' || !digits.All(char.IsAsciiDigit))
        {
            return false;
        }

        var oddSum = 0;
        var evenSum = 0;

        // Indexes 0, 2, 4, 6 and 8 feed oddSum and indexes 1, 3, 5 and 7 feed evenSum. Only the
        // first nine digits take part.
        for (var index = 0; index < 9; index++)
        {
            var digit = digits[index] - '0';

            if (index % 2 == 0)
            {
                oddSum += digit;
            }
            else
            {
                evenSum += digit;
            }
        }

        // The difference can be negative, and C# % keeps the sign of the left operand, so adding
        // 10 and taking % 10 again brings it into 0..9. For example, oddSum 1 and evenSum 36 give
        // -29 % 10 = -9, which becomes 1. For 100000001: oddSum is 2, evenSum is 0, tenth is 4 and
        // eleventh is 6.
        var tenth = ((oddSum * 7 - evenSum) % 10 + 10) % 10;
        var eleventh = (oddSum + evenSum + tenth) % 10;

        return digits[9] - '0' == tenth && digits[10] - '0' == eleventh;
    }

    /// <summary>Checks a Turkish tax number's ten digits and its check digit.</summary>
    public static bool IsValidVkn(string digits)
    {
        if (digits is not { Length: 10 } || !digits.All(char.IsAsciiDigit))
        {
            return false;
        }

        var sum = 0;

        for (var index = 0; index < 9; index++)
        {
            // Each digit is shifted by 9 minus its index, modulo 10, so index 0 adds 9 and index 8
            // adds 1.
            var transformed = (digits[index] - '0' + 9 - index) % 10;

            // The weights are powers of two from 2^9 down to 2^1, and each product is reduced mod
            // 9. A transformed 9 is kept as 9, because 9 times any weight would reduce to 0. The
            // largest product is 8 * 512, far inside int.
            sum += transformed == 9
                ? 9
                : transformed * (1 << (9 - index)) % 9;
        }

        // The check digit tops the sum up to the next multiple of ten. The outer % 10 turns a sum
        // that already ends in 0 into check digit 0 rather than 10.
        return digits[9] - '0' == (10 - sum % 10) % 10;
    }

    /// <summary>Checks a Turkish IBAN, in its twenty-six character form tag included.</summary>
    public static bool IsValidIban(string iban)
    {
        if (string.IsNullOrEmpty(iban))
        {
            return false;
        }

        // Separators are dropped and letters are upper-cased, so grouped or lowercase input
        // reduces to the same 26 characters.
        var normalized = new string(iban
            .Where(char.IsAsciiLetterOrDigit)
            .Select(char.ToUpperInvariant)
            .ToArray());

        if (normalized.Length != 26
            || !normalized.StartsWith("TR", StringComparison.Ordinal)
            || !normalized[2..].All(char.IsAsciiDigit))
        {
            return false;
        }

        // Moves the country code and its two check digits to the end, the order the mod 97 test
        // reads.
        var rearranged = string.Concat(normalized.AsSpan(4), normalized.AsSpan(0, 4));
        var remainder = 0;

        foreach (var character in rearranged)
        {
            var value = char.IsAsciiDigit(character)
                ? character - '0'
                : character - 'A' + 10;

            // The remainder is built piece by piece, so no big integer is needed. A letter becomes
            // a two-digit value (T is 29, R is 27) and therefore shifts the remainder by 100
            // instead of 10.
            remainder = value < 10
                ? (remainder * 10 + value) % 97
                : (remainder * 100 + value) % 97;
        }

        // A valid IBAN leaves a remainder of exactly 1 under mod 97.
        return remainder == 1;
    }

    /// <summary>Checks a telephone number's ten digits.</summary>
    public static bool IsValidPhone(string digits) =>
        digits is { Length: 10 } && digits[0] != '0' && digits.All(char.IsAsciiDigit);

    /// <summary>
    /// Returns the full identity number for a nine digit beginning.
    /// </summary>
    /// <exception cref="ArgumentException"><paramref name="firstNine" /> is not nine digits not starting with zero.</exception>
    public static string CompleteTckn(string firstNine)
    {
        // Null gets ArgumentNullException here, ahead of the ArgumentException the shape check
        // throws for every other bad input.
        ArgumentNullException.ThrowIfNull(firstNine);

        if (firstNine is not { Length: 9 }
            || firstNine[0] == '0'
            || !firstNine.All(char.IsAsciiDigit))
        {
            throw new ArgumentException("Nine digits not starting with zero are required.", nameof(firstNine));
        }

        var oddSum = 0;
        var evenSum = 0;

        for (var index = 0; index < 9; index++)
        {
            var digit = firstNine[index] - '0';

            if (index % 2 == 0)
            {
                oddSum += digit;
            }
            else
            {
                evenSum += digit;
            }
        }

        // This is the same formula as IsValidTckn, so the result always passes that check;
        // 100000001 completes to 10000000146.
        var tenth = ((oddSum * 7 - evenSum) % 10 + 10) % 10;
        var eleventh = (oddSum + evenSum + tenth) % 10;

        // The invariant culture renders the two ints as plain ASCII digits.
        return string.Create(CultureInfo.InvariantCulture, $"{firstNine}{tenth}{eleventh}");
    }

    /// <summary>
    /// Null stands for valid, which is how RunValidation reads the answer.
    /// </summary>
    private static string? Message(bool valid, string key) => valid ? null : Loc.Get(key);

    /// <summary>Eleven digits with both check digits.</summary>
    public static Func<string, string?> Tckn { get; } = value => Message(IsValidTckn(value), "Mask.Invalid.Tckn");

    /// <summary>Ten digits with its check digit.</summary>
    public static Func<string, string?> Vkn { get; } = value => Message(IsValidVkn(value), "Mask.Invalid.Vkn");

    /// <summary>The twenty-four digits following the TR country code, check digits included.</summary>
    public static Func<string, string?> Iban { get; } = value => Message(IsValidIban("TR" + value), "Mask.Invalid.Iban");

    /// <summary>Ten digits whose first one is not a zero.</summary>
    public static Func<string, string?> Phone { get; } = value => Message(IsValidPhone(value), "Mask.Invalid.Phone");
}
