using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GameCommon
{
    public static class CoroutineUtils
    {
        /// <summary>
        /// Runs routine, and the enumerators it yields, as one coroutine on owner. An exception
        /// thrown at any depth is handed to onException and ends the coroutine.
        /// </summary>
        public static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, Action<Exception> onException)
        {
            return owner.StartCoroutine(Run(routine, onException));
        }

        private static IEnumerator Run(IEnumerator routine, Action<Exception> onException)
        {
            var stack = new Stack<IEnumerator>();
            stack.Push(routine);
            while (stack.Count > 0)
            {
                object current;
                try
                {
                    if (!stack.Peek().MoveNext())
                    {
                        stack.Pop();
                        continue;
                    }
                    current = stack.Peek().Current;
                }
                catch (Exception exception)
                {
                    onException(exception);
                    yield break;
                }

                if (current is IEnumerator nested)
                {
                    stack.Push(nested);
                }
                else
                {
                    yield return current;
                }
            }
        }
    }
}
