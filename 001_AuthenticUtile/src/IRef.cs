/*
 * Extends a read-only value into a reference that can be set from a value, a function or another
 * value, plus a variant that exposes an owner.
 */
using System;

namespace Authentic.Utile
{
    public interface IRef<T> : IVal<T>
    {
        IRef<T> Set(T val);
        IRef<T> Set(Func<T> val);
        IRef<T> Set(IVal<T> val);
    }
    public interface IRef<T, out O> : IRef<T>, IVal<T>
    {
        O Owner { get; }
    }
    public interface IVal<out T>
    {
        T Value { get; }
    }
}
