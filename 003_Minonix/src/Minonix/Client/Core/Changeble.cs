/*
 * Holds a value and raises Changed with it on every Change call, even when the new value equals
 * the old one.
 */
namespace Minonix.Client.Core
{
    using System;

    public class Changeble<T>
    {
        public Changeble()
        {
        }

        public event Action<T> Changed;

        public T Value { get; private set; }

        public void Change(T value)
        {
            Value = value;
            if (Changed != null)
            {
                Changed(Value);
            }
        }
    }
}
