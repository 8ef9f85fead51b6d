namespace Minonix.Client.Gui.Views.Screens.Clans
{
    /// <summary>
    /// The rules a clan name must meet: its length (surrounding spaces do not count) and its symbols.
    /// </summary>
    public static class NamingExtensions
    {
        public enum NameCheckStatus
        {
            None,
            Empty,
            MinLength,
            MaxLength,
            Ok
        }

        public static bool IsCorrectName(this string name, int minLength, int maxLength, out NameCheckStatus status)
        {
            var length = name == null ? 0 : name.Trim().Length;
            if (length == 0)
            {
                status = NameCheckStatus.Empty;
            }
            else if (length < minLength)
            {
                status = NameCheckStatus.MinLength;
            }
            else if (length > maxLength)
            {
                status = NameCheckStatus.MaxLength;
            }
            else
            {
                status = NameCheckStatus.Ok;
            }
            return status == NameCheckStatus.Ok;
        }

        /// <summary>
        /// A name may hold letters, digits and spaces.
        /// </summary>
        public static bool IsCorrectSymbol(this char symbol)
        {
            return char.IsLetterOrDigit(symbol) || symbol == ' ';
        }
    }
}
