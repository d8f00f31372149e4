using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BELLALIN.Types.Common;

namespace BELLALIN.Types
{
    public static class CommonExtensions
    {
        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
            {
                action(item);
            }
        }

        public static bool IsEmptyOrNull<T>(this T[] array) => array == null || array.Length == 0;

        public static string AsString(this Enum value) => value.ToString();

        public static Type GetDeclaredType(this object value) => value.GetType();

        /// <summary>Seconds since 1970-01-01 UTC; a time outside the uint range throws ConversionException.</summary>
        public static uint ConvertToTimeT(this DateTime dateTime)
        {
            double seconds = (dateTime.ToUniversalTime() - UnixEpoch).TotalSeconds;
            if (seconds < 0 || seconds > uint.MaxValue)
            {
                throw new ConversionException(string.Format("{0} cannot be represented as time_t", dateTime));
            }
            return (uint)seconds;
        }

        public static DateTime ConvertFromTimeT(this uint timeT) => UnixEpoch.AddSeconds(timeT).ToLocalTime();

        /// <summary>Splits a multi-line text (such as a stack trace) into lines, each formatted with format.</summary>
        public static string[] AsFormattedArray(this string text, string format) =>
            (text ?? string.Empty).Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries)
                .Select(line => string.Format(format, line)).ToArray();

        public static string[] StackTraceAsFormattedArray(this Exception ex, string format) => ex.StackTrace.AsFormattedArray(format);

        public static string[] ToFormattedException(this Exception ex, string title) => ExceptionFormatter.Format(title, ex)?.ToArray();

        public static bool IsGenericList(this Type type) =>
            type.IsGenericType && typeof(IList).IsAssignableFrom(type);

        public static IList<object> ToObjectsList(this Array array) => array.Cast<object>().ToList();
    }
}
