/*
 * Pool that stops building items past a cap: Create declines once the built count InitItem exceeds
 * maxItem, and GetItem on an empty capped pool then returns null.
 */
using Minonix.Client.Core.Pool.Strategies;
using UnityEngine;

namespace Minonix.Client.Core.Pool
{
    public class NonExpandablePoolItems<T> : ExpandablePoolItems<T> where T : Component, IItemPool<T>
    {
        private readonly int _maxItem;

        /// <summary>
        /// This overload ends with maxItem 0 through the three-argument overload.
        /// </summary>
        public NonExpandablePoolItems(CreatorDelegate itemCreator, object[] parameters) : this(itemCreator, parameters, null)
        {
        }

        public NonExpandablePoolItems(CreatorDelegate itemCreator, object[] parameters, IPoolItemStrategy<T> strategy)
            : this(itemCreator, parameters, strategy, 0, 0)
        {
        }

        public NonExpandablePoolItems(CreatorDelegate itemCreator, object[] parameters, IPoolItemStrategy<T> strategy, int preCreation, int maxItem)
            : base(itemCreator, parameters, strategy, CheckCount(preCreation, maxItem))
        {
            _maxItem = maxItem;
        }

        protected override void Create()
        {
            // Only Reset lowers InitItem, so the cap counts items created, not items in the queue.
            if (_maxItem < InitItem)
            {
                return;
            }
            base.Create();
        }

        private static int CheckCount(int preCreation, int maxItem)
        {
            return preCreation > maxItem ? maxItem : preCreation;
        }
    }
}
