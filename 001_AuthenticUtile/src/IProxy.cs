/*
 * Describes a settable value that can delegate to a reference, a proxy, a factory for either, or a
 * getter with a setter; each overload returns a proxy, and a second variant also exposes an owner.
 */
using System;

namespace Authentic.Utile
{
    public interface IProxy<T> : IRef<T>, IVal<T>
    {
        IProxy<T> Delegate(IRef<T> val);
        IProxy<T> Delegate(IProxy<T> val);
        IProxy<T> Delegate(Func<IProxy<T>> val);
        IProxy<T> Delegate(Func<IRef<T>> val);
        IProxy<T> Delegate(Func<T> getVal, Action<Func<T>> setVal);
    }
    public interface IProxy<T, out O> : IProxy<T>, IRef<T>, IVal<T>
    {
        O Owner { get; }
    }
}
