/*
 * Declares registration of a completion callback in five forms, taking zero to four values. Each
 * form is a separate interface with its own OnCompleted.
 */
using System;

namespace Authentic.Utile
{
    public interface ICompletion
    {
        void OnCompleted(Action onCompleted);
    }
    public interface ICompletion<R>
    {
        void OnCompleted(Action<R> onCompleted);
    }
    public interface ICompletion<R1, R2>
    {
        void OnCompleted(Action<R1, R2> onCompleted);
    }
    public interface ICompletion<R1, R2, R3>
    {
        void OnCompleted(Action<R1, R2, R3> onCompleted);
    }
    public interface ICompletion<R1, R2, R3, R4>
    {
        void OnCompleted(Action<R1, R2, R3, R4> onCompleted);
    }
}
