/*
 * Spells whole numbers in French words by cutting them into groups of three digits and wording
 * each group through below1000 and below100. IntToFr adds the milliard, million and mille groups
 * in turn and joins the parts with spaces. The last flag tells the helpers whether a group ends
 * the number, which decides if cents and quatre-vingts keep their s.
 */
namespace Locations_api.Services.LmnpServices.Helpers;

/// <summary>
/// Whole numbers in French words, as a receipt writes its amount: 71 gives "soixante et onze",
/// 80 "quatre-vingts", 200 "deux cents", 1000 "mille".
/// </summary>
public static class NumberToText
{
    private static readonly string[] units =
    {
        "zéro", "un", "deux", "trois", "quatre", "cinq", "six", "sept", "huit", "neuf", "dix",
        "onze", "douze", "treize", "quatorze", "quinze", "seize"
    };

    private static readonly string[] tens =
    {
        "", "dix", "vingt", "trente", "quarante", "cinquante", "soixante", "", "quatre-vingt"
    };

    public static string IntToFr(int number)
    {
        if (number == 0)
        {
            return units[0];
        }

        var words = new List<string>();
        // For example, 1234567 gives milliards 0, millions 1, milliers 234 and 567 left over, so
        // the result is "un million deux cent trente-quatre mille cinq cent soixante-sept".
        int milliards = number / 1_000_000_000, millions = number / 1_000_000 % 1000, milliers = number / 1000 % 1000;
        if (milliards > 0)
        {
            words.Add(below1000(milliards, true) + (milliards > 1 ? " milliards" : " milliard"));
        }
        if (millions > 0)
        {
            words.Add(below1000(millions, true) + (millions > 1 ? " millions" : " million"));
        }
        if (milliers > 0)
        {
            // mille never takes an s, and cent and vingt lose theirs before it.
            words.Add(milliers == 1 ? "mille" : below1000(milliers, false) + " mille");
        }
        if (number % 1000 > 0)
        {
            words.Add(below1000(number % 1000, true));
        }
        return string.Join(" ", words);
    }

    private static string below1000(int number, bool last)
    {
        int hundreds = number / 100, rest = number % 100;
        if (hundreds == 0)
        {
            return below100(rest, last);
        }
        // 200 gives "deux cents", 201 gives "deux cent un", and 200000 gives "deux cent mille",
        // because last is false before mille.
        string cent = hundreds == 1 ? "cent" : units[hundreds] + " cent" + (rest == 0 && last ? "s" : "");
        return rest == 0 ? cent : cent + " " + below100(rest, last);
    }

    private static string below100(int number, bool last)
    {
        if (number < 17)
        {
            return units[number];
        }
        int ten = number / 10, unit = number % 10;
        // 70 to 79 and 90 to 99 count on from soixante and quatre-vingt with 10 to 19.
        if (ten == 7 || ten == 9)
        {
            ten--;
            unit += 10;
        }
        if (unit == 0)
        {
            return ten == 8 && last ? "quatre-vingts" : tens[ten];
        }
        // 71 reaches this point as ten 6 and unit 11 and gives "soixante et onze"; 81 and 91 skip
        // the "et" and fall through to "quatre-vingt-un" and "quatre-vingt-onze".
        if ((unit == 1 || unit == 11) && ten != 8)
        {
            return tens[ten] + " et " + units[unit];
        }
        // 79 arrives as ten 6 and unit 19, and the recursive call words 19 as "dix-neuf", which
        // gives "soixante-dix-neuf".
        return tens[ten] + "-" + below100(unit, last);
    }
}
