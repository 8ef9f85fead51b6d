using System.Globalization;
using UnityEngine;

namespace Braredex.Console.Commands
{
    /// <summary>
    /// Logs the device culture, which dates and numbers are formatted with.
    /// </summary>
    public class PrintLocaleInfoCommand : ConsoleCommand
    {
        public PrintLocaleInfoCommand() : base("PrintLocaleInfo")
        {
        }

        public override void Execute()
        {
            Debug.LogFormat("Culture: {0}, UI culture: {1}, date format: {2}",
                CultureInfo.CurrentCulture.Name, CultureInfo.CurrentUICulture.Name,
                CultureInfo.CurrentCulture.DateTimeFormat.FullDateTimePattern);
        }
    }
}
