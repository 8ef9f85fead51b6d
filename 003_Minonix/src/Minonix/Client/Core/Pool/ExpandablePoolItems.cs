/*
 * Pool of Unity components kept in a queue that grows on demand: GetItem builds a new item through
 * the creator delegate when the queue is empty, and PutBack returns items to the queue. An
 * optional strategy runs on every push and pop, and because Create goes through PutBack, new items
 * get the push treatment too. InitItem counts the items built, which subclasses use to cap growth.
 */
using System.Collections.Generic;
using Minonix.Client.Core.Pool.Strategies;
using UnityEngine;

namespace Minonix.Client.Core.Pool
{
    public class ExpandablePoolItems<T> where T : Component, IItemPool<T>
    {
        public delegate T CreatorDelegate(object[] parameters);

        private readonly CreatorDelegate _itemCreator;
        private readonly object[] _parameters;
        private readonly IPoolItemStrategy<T> _strategy;

        public ExpandablePoolItems(CreatorDelegate itemCreator, object[] parameters) : this(itemCreator, parameters, null, 0)
        {
        }

        public ExpandablePoolItems(CreatorDelegate itemCreator, object[] parameters, IPoolItemStrategy<T> strategy) : this(itemCreator, parameters, strategy, 0)
        {
        }

        public ExpandablePoolItems(CreatorDelegate itemCreator, object[] parameters, IPoolItemStrategy<T> strategy, int preCreation)
        {
            Container = new Queue<T>();
            _itemCreator = itemCreator;
            _parameters = parameters;
            _strategy = strategy;

            // Zero or negative pre-creation builds nothing up front.
            if (preCreation <= 0)
            {
                return;
            }

            for (int i = 0; i < preCreation; i++)
            {
                Create();
            }
        }

        protected Queue<T> Container { get; private set; }

        protected int InitItem { get; set; }

        public int Size
        {
            get { return Container.Count; }
        }

        public virtual void PutBack(T item)
        {
            if (_strategy != null)
            {
                _strategy.PushItem(item);
            }
            Container.Enqueue(item);
        }

        public virtual T GetItem()
        {
            if (Size == 0)
            {
                Create();
            }

            // The queue is still empty only if an overriding Create declined to build, as a capped
            // subclass can; callers then get null.
            if (Size <= 0)
            {
                return null;
            }

            T item = Container.Dequeue();
            if (_strategy != null)
            {
                _strategy.PopItem(item);
            }
            // Init runs on every hand-out, after the pop strategy.
            item.Init();

            return item;
        }

        public void Reset()
        {
            Container.Clear();
            InitItem = default(int);
        }

        protected virtual void Create()
        {
            T item = _itemCreator(_parameters);
            // The back-reference to this pool is set before PutBack runs the push strategy.
            item.ExpandablePool = this;
            PutBack(item);
            InitItem++;
        }
    }
}
