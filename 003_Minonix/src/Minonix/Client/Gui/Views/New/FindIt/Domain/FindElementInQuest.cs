using Motor.Model;

namespace Minonix.Client.Gui.Views.New.FindIt.Domain
{
    /// <summary>
    /// Данные принимаемые [Всплывающей Кнопкой] <see cref="FindInQuest"/> для отображения данных в фабрике <see cref="FindElementFactory"/>.
    /// </summary>
    public sealed class FindElementInQuest : IFindElementIn
    {
        /// <summary>
        /// Campaign and quest that reward the element, plus whether the quest is still locked.
        /// </summary>
        public Campaign Campaign { get; set; }
        public Quest Quest { get; set; }
        public bool Locked { get; set; }
        public string LocalizedKey { get; set; }
    }
}
