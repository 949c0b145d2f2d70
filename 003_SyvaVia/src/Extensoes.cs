/*
 * Extension helpers that turn strings and nullable values into SQL literal text, block on
 * HttpContent reads, find the next unused integer, and convert between a yyyyMM integer and an
 * MM/yyyy label. The SQL helpers share one rule: a null input becomes the bare keyword NULL, and
 * the Quoted variants wrap every other value in single quotes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

public static class Extensoes
{
    #region Strings
    public static string ToDbQuotedString(this string value)
    {
        if (value == null)
            return "NULL";

        if (value == string.Empty)
            return "''";

        // Each single quote is doubled so the value stays one literal: O'Brien becomes 'O''Brien'.
        return "'" + value.Replace("'", "''") + "'";
    }

    public static string ToDbString(this string value)
    {
        if (value == null)
            return "NULL";

        if (value == string.Empty)
            return string.Empty;

        return value.Replace("'", "''");
    }
    #endregion

    #region Nullable primitives
    public static string ToDbQuotedString<T>(this T? value)
        where T : struct
    {
        if (value == null)
            return "NULL";

        // string.Format with no provider uses the current culture, so a decimal 1.5 may render as
        // '1,5' under a comma-decimal culture.
        return string.Format("'{0}'", value);
    }

    public static string ToDbString<T>(this T? value)
        where T : struct
    {
        if (value == null)
            return "NULL";

        return string.Format("{0}", value);
    }

    public static string ToDbQuotedString<T>(this T? value, string format)
        where T : struct, IFormattable
    {
        if (value == null)
            return "NULL";

        return "'" + value.Value.ToString(format, NumberFormatInfo.CurrentInfo) + "'";
    }

    public static string ToDbString<T>(this T? value, string format)
        where T : struct, IFormattable
    {
        if (value == null)
            return "NULL";

        return value.Value.ToString(format, NumberFormatInfo.CurrentInfo);
    }

    public static string ToDbQuotedString<T>(this T? value, IFormatProvider format)
        where T : struct, IConvertible
    {
        if (value == null)
            return "NULL";

        return "'" + value.Value.ToString(format) + "'";
    }

    public static string ToDbString<T>(this T? value, IFormatProvider format)
        where T : struct, IConvertible
    {
        if (value == null)
            return "NULL";

        return value.Value.ToString(format);
    }

    public static string ToDateTimeDbQuotedString(this DateTime? value, string format)
    {
        if (value == null)
            return "NULL";

        return "'" + value.Value.ToString(format, DateTimeFormatInfo.CurrentInfo) + "'";
    }

    #endregion

    #region Http
    public static byte[] ReadAsByteArray(this HttpContent httpContent)
    {
        // The read runs on the thread pool before blocking, so its continuation does not need the
        // caller's synchronization context; GetResult rethrows the original exception rather than
        // an AggregateException.
        Task<byte[]> task = Task.Run<byte[]>(async () => await httpContent.ReadAsByteArrayAsync()	
        );

        return task.GetAwaiter().GetResult();
    }

    public static string ReadAsString(this HttpContent httpContent)
    {
        Task<string> task = Task.Run<string>(async () => await httpContent.ReadAsStringAsync()
        );

        return task.GetAwaiter().GetResult();
    }

    public static Stream ReadAsStream(this HttpContent httpContent)
    {
        Task<Stream> task = Task.Run<Stream>(async () => await httpContent.ReadAsStreamAsync()
        );

        return task.GetAwaiter().GetResult();
    }
    #endregion Http

    #region Enumerable
    public static int? NextAvailable(this IEnumerable<int> intList)
    {
        // Starts from the first element, not the smallest, or from 0 when empty, then steps up to
        // the first absent number: {5,6,8} gives 7, and an empty list gives 1.
        int value = intList.Count() > 0 ? intList.First() : 0;

        while (value < int.MaxValue)
        {
            if (!intList.Contains(++value))
                return value;
        }

        // Null when every number after the start, up to int.MaxValue, is taken.
        return null;
    }
    #endregion

    #region Competencia

    public static string ToCompetenceString(this int value)
    {
        // The last two digits are the month and the rest is the year: 202403 gives 03/2024.
        int competenciaMes = (value % 100);
        int competenciaAno = (value / 100);

        return competenciaMes.ToString().PadLeft(2, '0') + "/" + competenciaAno.ToString();
    }

    public static int ToYearMonth(this DateTime value)
    {
        // Inverse of the ToCompetenceString layout: March 2024 becomes 202403.
        return value.Year * 100 + value.Month;
    }
    #endregion


}
