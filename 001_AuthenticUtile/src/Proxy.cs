/*
 * A forwarding cell for a value of T. It holds either a local value or one delegate target at a
 * time: another proxy, a reference, a factory for either, a getter/setter pair or a value
 * function. Delegate calls reset every source and install exactly one. Value reads the first
 * non-null source in a fixed order. Set writes the local or function value and also pushes the new
 * value to each delegated target, so both ends stay in step. A reentry flag stops a chain of
 * proxies that loops back to this one from recursing forever.
 */
using System;

namespace Authentic.Utile
{
/// <summary>
/// A simple Link proxy to other instance.
/// </summary>
 public class Proxy<T> : IProxy<T>, IRef<T>, IVal<T>
 {
   #region "The instance description"

   /// <summary>
   /// Being static in a generic class, the counter is separate for each closed T. Ids start at 1
   /// and follow the order of construction.
   /// </summary>
   static ulong InstanceCount = 0;
   ulong InstanceId = 0;

   /// <summary>
   /// Default constructor 
   /// </summary>
   public Proxy() 
   {
      InstanceCount++;
      InstanceId = InstanceCount;
      _value = default(T);
   }

   /// <summary>
   /// Return a new instance of proxy
   /// </summary>
   /// <returns>a valid proxy with null content</returns>
   public static Proxy<T> Default() 
         { return new Proxy<T>(); }

   #endregion

   /// <summary>
   /// Set while Value is being resolved, so a read that reaches this same instance again through a
   /// delegation chain is detected.
   /// </summary>
   bool _gettingValue = false;
   /// <summary>
   /// Checks only the local _value, not delegated sources, and a stored default counts as empty:
   /// after Set(0) on an int proxy this returns false.
   /// </summary>
   public bool HasValue { get { return !System.Collections.Generic.EqualityComparer<T>.Default.Equals(_value, default(T)); } }

   public T Value {
         get 
         {         
             // Throws when Value is re-entered on this instance. For example, if A delegates to B
             // and B to A, reading A reaches A again through B.
             if (_gettingValue)
                throw new InvalidStateException("Référence circulaire de proxies.");
             _gettingValue = true;
             try
             {
                 // The priority order matters because Set(Func) and Set(IVal) store _funcValue
                 // while keeping any delegate target, and the delegate target wins. After
                 // Delegate(other) then Set(() => 5), Value reads other, which Set also updated.
                 if (_proxyValue != null)
                    return _proxyValue.Value;
                 else if (_proxyFuncValue != null)
                 {
                    // Each factory is called again on every read, so the target can change between
                    // reads; a null result yields default(T).
                    var p = _proxyFuncValue();
                    return (p != null) ? p.Value : default(T);
                 }
                 else if (_refFuncValue != null)
                 {
                    var r = _refFuncValue();
                    return (r != null) ? r.Value : default(T);
                 }
                 else if (_getsetProxyValue != null)
                    return _getsetProxyValue.GetValue();
                 else if (_roProxyValue != null)
                    return _roProxyValue.Value;
                 else if (_refValue != null)
                    return _refValue.Value;
                 else if (_funcValue != null)
                    return _funcValue();
                 else if (_value != null)
                    return _value;
                 else // (_value == null)
                    return _value;
             }
             finally
             {
                 // Cleared in finally so that an exception from a target does not leave the proxy
                 // permanently reporting a circular reference.
                 _gettingValue = false;
             }
         }
      }

   private Func<T> _funcValue = null;
   private IProxy<T> _roProxyValue = null;

   IProxy<T> _proxyValue = null;
   Func<IProxy<T>> _proxyFuncValue = null;
   Func<IRef<T>> _refFuncValue = null;
   GetSetProxy _getsetProxyValue; 
   T _value = default(T);
   IRef<T> _refValue = null;
   
   IRef<T> IRef<T>.Set(T val) { return Set(val);  }
   /// <summary>
   /// Clears _funcValue so the stored constant takes effect, forwards val to every delegate target
   /// present, and keeps a local copy. Factory targets are evaluated once here and skipped if they
   /// return null.
   /// </summary>
   public Proxy<T> Set(T val) 
   {
      _funcValue = null;
      _roProxyValue = null;
      if (_proxyValue != null)
         _proxyValue.Set(val);
      if (_proxyFuncValue != null)
      {
         IProxy<T> p = _proxyFuncValue();
         if (p != null)
            p.Set(val);
      }
      if (_refFuncValue != null)
      {
         IRef<T> r = _refFuncValue();
         if (r != null)
            r.Set(val);
      }
      if (_getsetProxyValue != null)
         _getsetProxyValue.SetValue(() => val);
      if (_refValue != null)
         _refValue.Set(val);
      _value = val;
      return this;
   }
   IRef<T> IRef<T>.Set(Func<T> val) { return Set(val); }
   /// <summary>
   /// Keeps the function rather than its result, so Value re-runs it on each read; _value is reset
   /// so HasValue and Get report empty.
   /// </summary>
   public Proxy<T> Set(Func<T> val)
   {
      _funcValue = val;
      _roProxyValue = null;
      if (_proxyValue != null)
         _proxyValue.Set(val);
      if (_proxyFuncValue != null)
      {
         IProxy<T> p = _proxyFuncValue();
         if (p != null)
            p.Set(val);
      }
      if (_refFuncValue != null)
      {
         IRef<T> r = _refFuncValue();
         if (r != null)
            r.Set(val);
      }
      if (_getsetProxyValue != null)
         _getsetProxyValue.SetValue(val);
      if (_refValue != null)
         _refValue.Set(val);
      _value = default(T);
      return this;
   }
   IRef<T> IRef<T>.Set(IVal<T> val) { return Set(val); }
   public Proxy<T> Set(IVal<T> val)
   {
      // Binding to itself would make every read recurse, so it is rejected at once.
      if (ReferenceEquals(val, this))
         throw new ArgumentException("Référence circulaire","val");
      // Captures val itself, so later changes in val show through, and a null val reads as
      // default(T).
      _funcValue = () => { return val != null ? val.Value : default(T); };
      _roProxyValue = null;
      if (_proxyValue != null)
         _proxyValue.Set(val);
      if (_proxyFuncValue != null)
      {
         IProxy<T> p = _proxyFuncValue();
         if (p != null)
            p.Set(val);
      }
      if (_refFuncValue != null)
      {
         IRef<T> r = _refFuncValue();
         if (r != null)
            r.Set(val);
      }
      if (_getsetProxyValue != null)
         _getsetProxyValue.SetValue(() => val != null ? val.Value : default(T));
      if (_refValue != null)
         _refValue.Set(val);
      _value = default(T);
      return this;
   }
   
   IProxy<T> IProxy<T>.Delegate(IRef<T> val) { return Delegate(val); }
   /// <summary>
   /// Unlike Delegate(IProxy), this overload does not check for this instance; a loop is caught
   /// later by the reentry flag in Value.
   /// </summary>
   public Proxy<T> Delegate(IRef<T> val)
   {
      _value = default(T);
      _funcValue = null;
      _roProxyValue = null;
      _proxyValue = null;
      _proxyFuncValue = null;
      _refFuncValue = null;
      _getsetProxyValue = null;
      _refValue = val;
      return this;
   }

   IProxy<T> IProxy<T>.Delegate(IProxy<T> val) { return Delegate(val); }
   public Proxy<T> Delegate(IProxy<T> val)
   {
      if (ReferenceEquals(val, this))
         throw new ArgumentException("Référence circulaire", "val");
      _value = default(T);
      _funcValue = null;
      _roProxyValue = null;
      _proxyValue = val;
      _proxyFuncValue = null;
      _refFuncValue = null;
      _getsetProxyValue = null;
      _refValue = null;
      return this;
   }

   IProxy<T> IProxy<T>.Delegate(Func<IRef<T>> val) { return Delegate(val); }
   public Proxy<T> Delegate(Func<IRef<T>> val)
   {
      _value = default(T);
      _funcValue = null;
      _roProxyValue = null;
      _proxyValue = null;
      _proxyFuncValue = null;
      _refFuncValue = val;
      _getsetProxyValue = null;
      _refValue = null;
      return this;
   }

   IProxy<T> IProxy<T>.Delegate(Func<IProxy<T>> val) { return Delegate(val); }
   public Proxy<T> Delegate(Func<IProxy<T>> val)
   {
      _value = default(T);
      _funcValue = null;
      _roProxyValue = null;
      _proxyValue = null;
      _proxyFuncValue = val;
      _refFuncValue = null;
      _getsetProxyValue = null;
      _refValue = null;
      return this;
   }
   
   IProxy<T> IProxy<T>.Delegate(Func<T> getVal, Action<Func<T>> setVal) { return Delegate(getVal, setVal); }
   /// <summary>
   /// The setter receives functions: Set(T) wraps the constant in a closure, and Set(IVal) wraps a
   /// read of the source.
   /// </summary>
   public Proxy<T> Delegate(Func<T> getVal, Action<Func<T>> setVal)
   {
      _value = default(T);
      _funcValue = null;
      _roProxyValue = null;
      _proxyValue = null;
      _proxyFuncValue = null;
      _refFuncValue = null;
      _refValue = null;
      
      _getsetProxyValue = new GetSetProxy();
      _getsetProxyValue.GetValue = getVal;
      _getsetProxyValue.SetValue = setVal;

      return this;
   }

   /// <summary>
   /// Returns only the local value and skips all delegation, so it can differ from Value.
   /// </summary>
   public T Get() { return _value; }

   public override string ToString() 
   { 
      var val = Value;
      return (val != null) ? val.ToString() : null; 
   }

   /// <summary>
   /// Pairs the getter and setter given to Delegate so that a single field marks that mode.
   /// </summary>
   class GetSetProxy
   {
      public Func<T> GetValue { get; set; }
      public Action<Func<T>> SetValue { get; set; }
   }
 }
}
