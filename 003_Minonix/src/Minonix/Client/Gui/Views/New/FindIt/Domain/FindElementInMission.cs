using System.Collections.Generic;
using Motor.Model;

namespace Minonix.Client.Gui.Views.New.FindIt.Domain
{
    /// <summary>
    /// Данные принимаемые [Всплывающей Кнопкой] <see cref="FindInMission"/> для отображения данных в фабрике <see cref="FindElementFactory"/>.
    /// </summary>
    public sealed class FindElementInMission : IFindElementIn
    {
        /// <summary>
        /// Campaign, quest and the missions within it that offer the element, plus whether that
        /// content is still locked.
        /// </summary>
        public Campaign Campaign { get; set; }
        public Quest Quest { get; set; }
        public List<Mission> Missions { get; set; }
        public bool Locked { get; set; }
        public string LocalizedKey { get; set; }
    }
}
