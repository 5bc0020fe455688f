using System;

namespace Authentic.Utile {
  /// <summary>
  /// Classe représentant une référence vers une propriété interne qui peut changer dans le temps.
  /// </summary>
  /// <typeparam name="T">Type de l'objet pointé</typeparam>
  public class Ref<T>
    : IRef<T>, IDisposable {
    /// <summary>
    /// Shared by every Ref&lt;T&gt; with the same T and not thread-safe, so ids may repeat under
    /// concurrent construction.
    /// </summary>
    private static ulong InstanceCount = 0;

    private ulong InstanceId = 0;
    
    /// <summary>
    /// Fonction de sortie de classe (évalué à l'utilisation de Value)
    /// </summary>
    private Func<T> _funcValue;
    
    /// <summary>
    /// Valeur de l'objet pointé.
    /// </summary>
    private T _value;
    
    private bool _isCached = false;
    
    /// <summary>
    /// Initialise un nouveau Ref&lt;T&gt;.
    /// </summary>
    public Ref() {
      InstanceCount++;
      InstanceId = InstanceCount;

      _value = default(T);
    }
    
    /// <summary>
    /// Initialise un nouveau Ref&lt;T&gt;.
    /// </summary>
    /// <param name="obj">Valeur pointée en direct</param>
    public Ref(T obj) {
      InstanceCount++;
      InstanceId = InstanceCount;
      
      _value = obj;
    }
    
    /// <summary>
    /// Initialise un nouveau Ref&lt;T&gt;.
    /// </summary>
    /// <param name="obj">Valeur pointé en lazy (valorisé une seule fois depuis la fonction)</param>
    public Ref(Lazy<T> obj) {
      InstanceCount++;
      InstanceId = InstanceCount;
      
      _funcValue = () => obj.Value;
      // Cached mode stores the first result, then drops the function, so the Lazy is read only
      // once through this reference.
      _isCached = true;
    }
    /// <summary>
    /// Initialise un nouveau Ref&lt;T&gt;.
    /// </summary>
    /// <param name="obj">Valeur pointé en délai</param>
    public Ref(Func<T> obj, bool cached = false) {
      InstanceCount++;
      InstanceId = InstanceCount;
      
      _funcValue = obj;
      _isCached = cached;
    }

    /// <summary>
    /// Retourne une référence adaptée au type.
    /// </summary>
    public static Ref<T> Default() {
      return new Ref<T>();
    }

    /// <summary>
    /// Retourne la valeur de l'objet pointé.
    /// </summary>
    public T Value {
      get {
        // A pending function takes precedence over the stored value; Set(T) clears the function so
        // that the stored value can show.
        if(_funcValue != null) {
          if(_isCached) {
            // If the function throws, it is kept, so the next read tries again.
            _value = _funcValue();
            _funcValue = null;
            return _value;
          } else
            return _funcValue();
        } else
          return _value;
      }
    }

    IRef<T> IRef<T>.Set(T val) {
      return Set(val);
    }

    /// <summary>
    /// Assigne une valeur à this.
    /// </summary>
    public Ref<T> Set(T val) {
      _funcValue = null;
      _value = val;
      return this;
    }

    IRef<T> IRef<T>.Set(Func<T> val) {
      return Set(val);
    }
    
    /// <summary>
    /// Assigne une valeur à this.
    /// </summary>
    public Ref<T> Set(Func<T> val) {
      _funcValue = val;
      // The stored value is reset, but _isCached is left as it was, so a reference built cached
      // also caches a later function.
      _value = default(T);
      return this;
    }
    
    IRef<T> IRef<T>.Set(IVal<T> val) {
      return Set(val);
    }
    
    /// <summary>
    /// Assigne une valeur à this.
    /// </summary>
    public Ref<T> Set(IVal<T> val) {
      // val is captured, not copied, so every read goes through to its current value.
      _funcValue = () => val.Value;
      _value = default(T);
      return this;
    }
    
    /// <summary>
    /// Retourne la valeur du pointeur telle qu'elle aurait dû être rempli. Attention,
    /// si la valeur n'a jamais été lue ou écrite elle sera nulle.
    /// </summary>
    public T Get() {
      // Unlike ObservableProxy.Get, this evaluates any pending function and so can run it.
      return Value;
    }

    /// <summary>
    /// Retourne une chaîne de caractère représentative de la valeur du pointeur, chaîne nulle
    /// si le pointeur est null.
    /// </summary>
    public override string ToString() {
      var v = Value;
      if(v != null)
        return v.ToString();
      return null;
    }

    /// <summary>
    /// Libère la valeur du pointeur
    /// </summary>
    public void Dispose() {
      // It only clears the reference; a value that is itself IDisposable is not disposed.
      _funcValue = null;
      _value = default(T);
    }
  }
}
