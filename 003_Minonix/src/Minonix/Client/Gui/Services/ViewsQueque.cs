/*
 * Static name-to-value-object map, shared across the process, with count and clear helpers.
 * Despite its name, it keeps no order. Add throws on a name already present, and Remove on an
 * absent name does nothing.
 */
using System.Collections.Generic;

namespace Minonix.Client.Gui.Services
{
    public class ViewsQueque
    {
        private static Dictionary<string, IValueObject> _createdViews = new Dictionary<string, IValueObject>();

        public static Dictionary<string, IValueObject> CreatedViews
        {
            get { return ViewsQueque._createdViews; }
        }

        public static bool HasValues()
        {
            return !(_createdViews.Count == 0);
        }

        public static int QuequeLength()
        {
            return _createdViews.Count;
        }

        public static void Add(string viewName, IValueObject viewVO)
        {
            _createdViews.Add(viewName, viewVO);
        }

        public static void Remove(string viewName)
        {
            _createdViews.Remove(viewName);
        }

        public static void ClearQueque()
        {
            _createdViews.Clear();
        }
    }
}
