using System.Collections;
using UnityEngine;

namespace Minonix.Client.Utils
{
    /// <summary>
    /// Runs an enumerator on the owner's coroutine and keeps its latest yielded value in Result.
    /// </summary>
    public class CoroutineWithData
    {
        private IEnumerator _target;
        public Coroutine Coroutine { get; private set; }
        public System.Object Result;            

        public CoroutineWithData(MonoBehaviour owner, IEnumerator target)
        {
            _target = target;
            Coroutine = owner.StartCoroutine(Run());
        }

        private IEnumerator Run()
        {
            // After the loop ends Result keeps the final yield; it stays null if the target yields
            // nothing.
            while (_target.MoveNext())
            {
                Result = _target.Current;
                yield return Result;
            }
        }
    }
}
