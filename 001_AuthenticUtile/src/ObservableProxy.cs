using System;

namespace Authentic.Utile {
  /// <summary>
  /// Classe représentant un proxy de données avec notification de sa mise à jour.
  /// </summary>
  /// <typeparam name="T">Type du proxy de données</typeparam>
  public class ObservableProxy<T>
    : IProxy<T> {

    /// <summary>
    /// Shared by all ObservableProxy&lt;T&gt; instances with the same T, and incremented without
    /// locking, so ids are unique only while proxies are built on one thread.
    /// </summary>
    private static ulong InstanceCount = 0;

    private ulong InstanceId = 0;
    
    private Func<T> _funcValue;
    /// <summary>
    /// La valeur est délégué par un UnboundProxy.
    /// </summary>
    private IProxy<T> _roProxyValue;
    /// <summary>
    /// La valeur est délégué par un BoundProxy.
    /// </summary>
    private IProxy<T> _proxyValue;
    /// <summary>
    /// La valeur est délégué par un GetSetProxy&lt;T&gt;.
    /// </summary>
    private GetSetProxy _getsetProxyValue;
    /// <summary>
    /// La valeur est délégué par une fonction retournant un BoundProxy&lt;T&gt;.
    /// </summary>
    private Func<IProxy<T>> _proxyFuncValue;
    /// <summary>
    /// La valeur est délégué par une fonction retournant un Ref&lt;T&gt;.
    /// </summary>
    private Func<IRef<T>> _refFuncValue;
    /// <summary>
    /// La valeur est délégué par un Ref&lt;T&gt;.
    /// </summary>
    private IRef<T> _refValue;
    /// <summary>
    /// La valeur a été définie directement pour ce proxy.
    /// </summary>
    private T _value;

    /// <summary>
    /// Initialise un nouveau ObservableProxy.
    /// </summary>
    public ObservableProxy(Action onGetter, Action<Func<T>> onSetter) {
      InstanceCount++;
      // The id is the count after the increment, so the first proxy of a given T gets 1 and 0 is
      // never handed out.
      InstanceId = InstanceCount;
      
      OnGetter = onGetter;
      OnSetter = onSetter;
      _value = default(T);
    }

    /// <summary>
    /// Retourne un proxy adapté à la classe
    /// </summary>
    public static Proxy<T> Default() {
      return new Proxy<T>();
    }
    
    /// <summary>
    /// Evénement correspondant au get de la valeur du proxy.
    /// </summary>
    private Action OnGetter {
      get;
    }

    /// <summary>
    /// Evénement correspondant à la définition de la valeur du proxy.
    /// </summary>
    private Action<Func<T>> OnSetter {
      get;
    }

    /// <summary>
    /// Indique si une valeur est assignée à ce proxy directement (pas de délégation
    /// ou de valorisation automatique depuis un Func&lt;T&gt;).
    /// </summary>
    public bool HasValue {
      // Only the directly stored value counts, so a delegated proxy reports false even when its
      // source holds a value; a value type reports false while its value is the default.
      get { return !System.Collections.Generic.EqualityComparer<T>.Default.Equals(_value, default(T)); }
    }

    /// <summary>
    /// Per-instance flag that makes a proxy read back into itself while it is already being read
    /// throw instead of recursing until the stack overflows.
    /// </summary>
    private bool _gettingValue = false;
    /// <summary>
    /// Valeur courante de ce proxy
    /// </summary>
    public T Value {
      get {
        // A cycle such as A delegating to B and B delegating back to A is caught here on the
        // second entry into A.
        if(_gettingValue)
          throw new InvalidStateException("Référence circulaire de proxies.");
        _gettingValue = true;
        try {
          // The getter callback runs before any source is read, so it fires on every read,
          // including reads that then throw.
          OnGetter?.Invoke();
          // Sources are tried in a fixed order and the first non-null one wins, so the order
          // decides which source answers if several are set at once.
          if(_proxyValue != null)
            return _proxyValue.Value;
          if(_proxyFuncValue != null) {
            var p = _proxyFuncValue();
            // A factory that returns null is read as default(T) rather than failing.
            return p == null ? default(T) : p.Value;
          }
          if(_refFuncValue != null) {
            var p = _refFuncValue();
            return p == null ? default(T) : p.Value;
          }
          if(_getsetProxyValue != null)
            return _getsetProxyValue.GetValue();
          if(_roProxyValue != null)
            return _roProxyValue.Value;
          if(_refValue != null)
            return _refValue.Value;
          if(_funcValue != null)
            return _funcValue();
          // Both branches return _value; a value type never compares equal to null, so its default
          // is returned like any other value.
          if(_value != null)
            return _value;
          return _value;
        } finally {
          // The flag is cleared in finally, so an exception from a source does not leave the proxy
          // locked for later reads.
          _gettingValue = false;
        }
      }
    }
    
    IRef<T> IRef<T>.Set(T val) {
      return Set(val);
    }

    /// <summary>
    /// Assigne une valeur à this.
    /// </summary>
    public ObservableProxy<T> Set(T val) {
      // A direct value clears the function and read-only sources, then pushes the value to every
      // writable source still attached.
      _funcValue = null;
      _roProxyValue = null;
      _proxyValue?.Set(val);
      if(_proxyFuncValue != null) {
        // The factory is called again on each write, so the write reaches whatever object it
        // returns at that moment.
        var p = _proxyFuncValue();
        p?.Set(val);
      }
      if(_refFuncValue != null) {
        var p = _refFuncValue();
        p?.Set(val);
      }
      _getsetProxyValue?.SetValue(() => val);
      _refValue?.Set(val);
      // The value is also kept locally, so Get() returns it even when a delegated source answers
      // Value.
      _value = val;
      OnSetter?.Invoke(() => val);
      return this;
    }
    
    IRef<T> IRef<T>.Set(Func<T> val) {
      return Set(val);
    }
    
    /// <summary>
    /// Assigne une valeur à this.
    /// </summary>
    public ObservableProxy<T> Set(Func<T> val) {
      // Keeping the function means Value re-evaluates it on every read unless a source earlier in
      // the read order is set.
      _funcValue = val;
      _roProxyValue = null;
      _proxyValue?.Set(val);
      if(_proxyFuncValue != null) {
        var p = _proxyFuncValue();
        p?.Set(val);
      }
      if(_refFuncValue != null) {
        var p = _refFuncValue();
        p?.Set(val);
      }
      _getsetProxyValue?.SetValue(val);
      _refValue?.Set(val);
      // The stored value is reset, so Get() returns default(T) after a function is assigned.
      _value = default(T);
      OnSetter?.Invoke(val);
      return this;
    }
    
    IRef<T> IRef<T>.Set(IVal<T> val) {
      return Set(val);
    }
    
    /// <summary>
    /// Assigne une valeur à this.
    /// </summary>
    public ObservableProxy<T> Set(IVal<T> val) {
      // Only assigning the proxy to itself is caught here; longer cycles surface later through the
      // reentrancy check in Value.
      if(val == this)
        throw new ArgumentException("Référence circulaire", "val");

      // The wrapper reads val.Value at each read, so later changes to val show through this proxy.
      _funcValue = () => val.Value;
      _roProxyValue = null;
      _proxyValue?.Set(val);
      if(_proxyFuncValue != null) {
        var p = _proxyFuncValue();
        p?.Set(val);
      }
      if(_refFuncValue != null) {
        var p = _refFuncValue();
        p?.Set(val);
      }
      _getsetProxyValue?.SetValue(() => val.Value);
      _refValue?.Set(val);
      _value = default(T);
      OnSetter?.Invoke(() => val.Value);
      return this;
    }
        
    IProxy<T> IProxy<T>.Delegate(IRef<T> val) {
      return Delegate(val);
    }
    
    /// <summary>
    /// Spécifie que le proxy a une délégation de valeur, et que this peut être modifié en
    /// même temps que la délégation.
    /// </summary>
    public ObservableProxy<T> Delegate(IRef<T> val) {
      // Each Delegate overload clears every other source first, so exactly one delegation is
      // active afterwards.
      _value = default(T);
      _funcValue = null;
      _roProxyValue = null;
      _proxyValue = null;
      _proxyFuncValue = null;
      _refFuncValue = null;
      _getsetProxyValue = null;
      _refValue = val;
      // The setter callback gets a function that reads the delegate lazily rather than a snapshot
      // of its value.
      OnSetter?.Invoke(() => val.Value);
      return this;
    }
    
    IProxy<T> IProxy<T>.Delegate(IProxy<T> val) {
      return Delegate(val);
    }
    
    /// <summary>
    /// Spécifie que le proxy a une délégation de valeur, et que this peut être modifié en
    /// même temps que la délégation.
    /// </summary>
    public ObservableProxy<T> Delegate(IProxy<T> val) {
      if(val == this)
        throw new ArgumentException("Référence circulaire", "val");
      
      _value = default(T);
      _funcValue = null;
      _roProxyValue = null;
      _proxyValue = val;
      _proxyFuncValue = null;
      _refFuncValue = null;
      _getsetProxyValue = null;
      _refValue = null; 
      OnSetter?.Invoke(() => val.Value);
      return this;
    }
    
    IProxy<T> IProxy<T>.Delegate(Func<IRef<T>> val) {
      return Delegate(val);
    }
    
    /// <summary>
    /// Spécifie que le proxy a une délégation de valeur, et que this peut être modifié en
    /// même temps que la délégation.
    /// L'objet de délégation est un BoundProxy.
    /// </summary>
    public ObservableProxy<T> Delegate(Func<IRef<T>> val) {
      _value = default(T);
      _funcValue = null;
      _roProxyValue = null;
      _proxyValue = null;
      _proxyFuncValue = null;
      _refFuncValue = val;
      _getsetProxyValue = null;
      _refValue = null;
      // The callback calls the factory again when invoked, so it can see a different target from
      // the one current here.
      OnSetter?.Invoke(() => val().Value);
      return this;
    }
    
    IProxy<T> IProxy<T>.Delegate(Func<IProxy<T>> val) {
      return Delegate(val);
    }
    
    /// <summary>
    /// Spécifie que le proxy a une délégation de valeur, et que this peut être modifié en
    /// même temps que la délégation.
    /// L'objet de délégation est un BoundProxy.
    /// </summary>
    public ObservableProxy<T> Delegate(Func<IProxy<T>> val) {
      _value = default(T);
      _funcValue = null;
      _roProxyValue = null;
      _proxyValue = null;
      _proxyFuncValue = val;
      _refFuncValue = null;
      _getsetProxyValue = null;
      _refValue = null;
      OnSetter?.Invoke(() => val().Value);
      return this;
    }
    
    IProxy<T> IProxy<T>.Delegate(Func<T> getVal, Action<Func<T>> setVal) {
      return Delegate(getVal, setVal);
    }
    
    /// <summary>
    /// Spécifie que le proxy a une délégation de valeur, et que this peut être modifié en
    /// même temps que la délégation.
    /// </summary>
    public ObservableProxy<T> Delegate(Func<T> getVal, Action<Func<T>> setVal) {
      _value = default(T);
      _funcValue = null;
      _roProxyValue = null;
      _proxyValue = null;
      _proxyFuncValue = null;
      _refFuncValue = null;
      // A fresh holder is built for each call, so passing null for getVal or setVal only fails
      // when that function is first used.
      _getsetProxyValue = new GetSetProxy();
      _getsetProxyValue.GetValue = getVal;
      _getsetProxyValue.SetValue = setVal;
      _refValue = null;
      OnSetter?.Invoke(getVal);
      return this;
    }

    /// <summary>
    /// Retourne la valeur du proxy telle qu'elle aurait dû être rempli. Attention,
    /// si la valeur n'a jamais été lue ou écrite elle sera nulle, et si le proxy est
    /// délégué la méthode retourne également null, l'appel de HasValue permet de déterminer
    /// si le proxy a été délégué ou non.
    /// </summary>
    public T Get() {
      // Returns only the local field without reading any source and without firing the getter
      // callback.
      return _value;
    }

    /// <summary>
    /// Retourne une chaîne de caractère représentative de la valeur du proxy, chaîne nulle
    /// si le proxy est null.
    /// </summary>
    public override string ToString() {
      // Reads through Value, so ToString fires the getter callback and can throw on a cycle.
      var v = Value;
      if(v != null)
        return v.ToString();
      return null;
    }

    /// <summary>
    /// Classe interne permettant de stocker une propriété de l'extérieur.
    /// </summary>
    private class GetSetProxy {
      /// <summary>
      /// Fonction d'appel lors du get de la propriété.
      /// </summary>
      public Func<T> GetValue { get; set; }
      
      /// <summary>
      /// Fonction d'appel lors du set de la propriété.
      /// </summary>
      public Action<Func<T>> SetValue { get; set; }
    }
  }
}
