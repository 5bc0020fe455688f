/*
 * Collects callbacks and runs each through Try.Once, in registration order, whenever Complete is
 * called; the generic form passes the completion value to each.
 */
using System;
using System.Collections.Generic;

namespace Authentic.Utile
{
    public class SimpleCompletion : ICompletion
    {
        IList<Action> _completions = new List<Action>();

        public void Complete()
        {
            // The list is never cleared, so every later Complete runs all callbacks again.
            foreach (var action in _completions)
            {
                Try.Once(action);
            }
        }

        public void OnCompleted(Action onCompleted)
        {
            _completions.Add(onCompleted);
        }
    }

    public class SimpleCompletion<R> : ICompletion<R>
    {


        IList<Action<R>> _completions = new List<Action<R>>();

        public void Complete(R r)
        {
            foreach (var action in _completions)
            {
                Try.Once(action, r);
            }
        }

        public void OnCompleted(Action<R> onCompleted)
        {
            _completions.Add(onCompleted);
        }
    }
}
