using Motor.Model;

namespace Minonix.Client.Gui.Views.New.FindIt.Domain
{
    /// <summary>
    /// Данные принимаемые [Всплывающей Кнопкой] <see cref="FindInPvp"/> для отображения данных в фабрике <see cref="FindElementFactory"/>.
    /// </summary>
    public sealed class FindElementInPvp : IFindElementIn
    {
        /// <summary>
        /// The PvP league in which the element can be won.
        /// </summary>
        public PvpLeague League { get; set; }
        public string LocalizedKey { get; set; }
    }
}
