using Minonix.Client.Gui.Core.tk2d;
using UnityEngine;
namespace Minonix.Client.Gui.Widgets.tk2d.ScrollView {
    [RequireComponent(typeof(tk2dUILayout), typeof(tk2dUIItem))]
    public abstract class BaseScrollViewPoolItem<U> : BaseScrollViewItem {
        /// <summary>
        /// Метод, в котором помещаем в компонент ColumnListViewItem данные объекта типа U.
        /// </summary>
        /// <param name="valueObject">Value object.</param>
        public abstract void Initialize (U valueObject);
    }
}
