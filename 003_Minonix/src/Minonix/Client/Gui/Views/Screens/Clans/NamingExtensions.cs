namespace Minonix.Client.Gui.Views.Screens.Clans
{
    /// <summary>
    /// The length rules a clan name must meet; surrounding spaces do not count.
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
    }
}
