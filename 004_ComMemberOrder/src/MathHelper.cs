using System.Text.RegularExpressions;

namespace Com_MemberOrder
{
    /// <summary>
    /// Checks of money amounts.
    /// </summary>
    public static class MathHelper
    {
        /// <summary>
        /// Whether the text is an amount of money: digits with at most two decimals (e.g. "12", "12.5", "12.05").
        /// </summary>
        public static bool IsRightAmount(string amount)
        {
            return !string.IsNullOrEmpty(amount) && Regex.IsMatch(amount, @"^[0-9]+(\.[0-9]{1,2})?$");
        }
    }
}
