using Motor.Model;

namespace Minonix.Client.Gui.Views.New.FindIt.Domain
{
    /// <summary>
    /// Данные принимаемые [Всплывающей Кнопкой] <see cref="FindInPvpChest"/> для отображения данных в фабрике <see cref="FindElementFactory"/>.
    /// </summary>
    public sealed class FindElementInPvpChest : IFindElementIn
    {
        /// <summary>
        /// Id of the chest; League is the league it is tied to.
        /// </summary>
        public int Id { get; set; }
        public PvpLeague League { get; set; }
        public string LocalizedKey { get; set; }
    }
}
