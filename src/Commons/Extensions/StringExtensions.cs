using System.Text.RegularExpressions;

namespace Pelritro.Mobile.LorlaRex.Commons.Extensions
{
    public static class StringExtensions
    {
        public static bool IsValidEmail(this string email)
        {
            // Requires exactly one @, no whitespace anywhere, and a dot with text on both sides
            // after the @.
            return !string.IsNullOrWhiteSpace(email)
                && Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }
    }
}
