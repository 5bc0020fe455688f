/*
 * Wraps a private Proxy<T> and adds two optional callbacks: reading Value runs the getter action
 * before reading the proxy, and Set stores the function in the proxy before passing it to the
 * setter.
 */
using System;

namespace Authentic.Utile
{
 /// <summary>
 /// A Simple Link proxy to other instance.
 /// </summary>
 public class Association<T>
 {
    private Proxy<T> Proxy = new Proxy<T>();

    public Association()
    {
       Getter = null;
       Setter = null;
    }
    public Association(Action getter, Action<Func<T>> setter)
    {
       Getter = getter;
       Setter = setter;
    }
    private Action Getter { get; }
    private Action<Func<T>> Setter { get; }

    public T Value 
    { get {
         Getter?.Invoke();
         return Proxy.Value;
      }
    }
    
    public Association<T> Set(Func<T> val)
    { 
       Proxy.Set(val);
       // The setter gets the same function object, not its result, so it runs no computation here.
       Setter?.Invoke(val);
       return this;
    }
 }
}
