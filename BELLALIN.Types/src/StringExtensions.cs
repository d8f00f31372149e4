/*
 * A string extension that deletes every Unicode control character (category Cc) using one static
 * regex created once. Null input throws ArgumentNullException.
 */
using System;
using System.Text.RegularExpressions;

namespace BELLALIN.Types
{
    public static class StringExtensions
    {
        private static readonly Regex controlCharactersRegex = new Regex(@"\p{Cc}");

        public static string RemoveControlCharacters(this string input)
        {
            if (input == null) throw new ArgumentNullException("input");
            return controlCharactersRegex.Replace(input, string.Empty);
        }
    }
}
