using System;

namespace Authentic.Utile {
  /// <summary>
  /// Every factory below takes the value as is or wraps a function; the names differ only to read
  /// better at the call site.
  /// </summary>
  public static class Ref {
    /// <summary>
    /// Retourne une nouvelle référence de type T.
    /// </summary>
    public static Ref<V> Const<V>(V obj) {
      return new Ref<V>(obj);
    }

    /// <summary>
    /// Retourne une nouvelle référence de type T.
    /// </summary>
    public static Ref<V> Of<V>(V obj) {
      return new Ref<V>(obj);
    }
    
    /// <summary>
    /// Retourne une nouvelle référence de type T.
    /// </summary>
    public static Ref<V> Define<V>(V obj) {
      return new Ref<V>(obj);
    }
    
    /// <summary>
    /// Retourne une nouvelle référence de type T.
    /// </summary>
    public static Ref<V> Def<V>(V obj) {
      return new Ref<V>(obj);
    }

    /// <summary>
    /// Retourne une nouvelle référence de type T.
    /// </summary>
    public static Ref<V> Eval<V>(V obj) {
      return new Ref<V>(obj);
    }
    
    /// <summary>
    /// Retourne une nouvelle référence de type T.
    /// </summary>
    public static Ref<V> Value<V>(V obj) {
      return new Ref<V>(obj);
    }
    
    /// <summary>
    /// Retourne une nouvelle référence de type T.
    /// </summary>
    public static Ref<V> Immut<V>(V obj) {
      return new Ref<V>(obj);
    }
    
    /// <summary>
    /// Retourne une nouvelle référence de type T.
    /// </summary>
    public static Ref<V> Immov<V>(V obj) {
      return new Ref<V>(obj);
    }
    
    /// <summary>
    /// Retourne une nouvelle référence de type T.
    /// </summary>
    public static Ref<V> Steady<V>(V obj) {
      return new Ref<V>(obj);
    }
    
    /// <summary>
    /// Retourne une nouvelle référence de type T.
    /// </summary>
    public static Ref<V> Root<V>(V obj) {
      return new Ref<V>(obj);
    }
    
    /// <summary>
    /// Retourne une nouvelle référence de type T.
    /// </summary>
    public static Ref<V> Fixed<V>(V obj) {
      return new Ref<V>(obj);
    }
    
    /// <summary>
    /// Retourne une nouvelle référence de type T.
    /// </summary>
    public static Ref<V> For<V>(Func<V> f) {
      // A live reference: the function runs again on every read, with no caching.
      return new Ref<V>(f, false);
    }
    
    /// <summary>
    /// Retourne une nouvelle référence de type T.
    /// </summary>
    public static Ref<V> Lazy<V>(Func<V> f) {
      // The Lazy<V> keeps the first result, so the function runs at most once even if the
      // reference is later copied.
      return new Ref<V>(new Lazy<V>(f));
    }
        
    /// <summary>
    /// Retourne une nouvelle référence de type T.
    /// </summary>
    public static Ref<V> Defer<V>(Func<V> f) {
      // Same behaviour as Lazy; it is kept as a second name.
      return new Ref<V>(new Lazy<V>(f));
    }
    
    /// <summary>
    /// Retourne une nouvelle référence de type T.
    /// </summary>
    public static Ref<V> Init<V>(Func<V> f) {
      // Same behaviour as Lazy; it is kept as a second name.
      return new Ref<V>(new Lazy<V>(f));
    }
    
    /// <summary>
    /// Retourne une nouvelle référence de type T.
    /// </summary>
    public static Ref<V> Once<V>(Func<V> f) {
      // Same behaviour as Lazy; it is kept as a second name.
      return new Ref<V>(new Lazy<V>(f));
    }
  }
  
  /// <summary>
  /// Short-named copy of Ref with two extra aliases; each method builds the same kind of reference
  /// as its namesake there.
  /// </summary>
  public static class rf {
    /// <summary>
    /// Retourne une nouvelle référence de type T.
    /// </summary>
    public static Ref<V> Const<V>(V obj) {
      return new Ref<V>(obj);
    }

    /// <summary>
    /// Retourne une nouvelle référence de type T.
    /// </summary>
    public static Ref<V> Of<V>(V obj) {
      return new Ref<V>(obj);
    }

    /// <summary>
    /// Retourne une nouvelle référence de type T.
    /// </summary>
    public static Ref<V> Define<V>(V obj) {
      return new Ref<V>(obj);
    }
    
    /// <summary>
    /// Retourne une nouvelle référence de type T.
    /// </summary>
    public static Ref<V> dfn<V>(V obj) {
      return new Ref<V>(obj);
    }
    
    /// <summary>
    /// Retourne une nouvelle référence de type T.
    /// </summary>
    public static Ref<V> Def<V>(V obj) {
      return new Ref<V>(obj);
    }

    /// <summary>
    /// Retourne une nouvelle référence de type T.
    /// </summary>
    public static Ref<V> Eval<V>(V obj) {
      return new Ref<V>(obj);
    }
    
    /// <summary>
    /// Retourne une nouvelle référence de type T.
    /// </summary>
    public static Ref<V> Value<V>(V obj) {
      return new Ref<V>(obj);
    }
    
    /// <summary>
    /// Retourne une nouvelle référence de type T.
    /// </summary>
    public static Ref<V> Immut<V>(V obj) {
      return new Ref<V>(obj);
    }
    
    /// <summary>
    /// Retourne une nouvelle référence de type T.
    /// </summary>
    public static Ref<V> Immov<V>(V obj) {
      return new Ref<V>(obj);
    }
    
    /// <summary>
    /// Retourne une nouvelle référence de type T.
    /// </summary>
    public static Ref<V> Steady<V>(V obj) {
      return new Ref<V>(obj);
    }
    
    /// <summary>
    /// Retourne une nouvelle référence de type T.
    /// </summary>
    public static Ref<V> Root<V>(V obj) {
      return new Ref<V>(obj);
    }
    
    /// <summary>
    /// Retourne une nouvelle référence de type T.
    /// </summary>
    public static Ref<V> Fixed<V>(V obj) {
      return new Ref<V>(obj);
    }
    
    /// <summary>
    /// Retourne une nouvelle référence de type T.
    /// </summary>
    public static Ref<V> For<V>(Func<V> f) {
      // Not cached: the function is evaluated again on every read of Value.
      return new Ref<V>(f, false);
    }
    
    /// <summary>
    /// Retourne une nouvelle référence de type T.
    /// </summary>
    public static Ref<V> Lazy<V>(Func<V> f) {
      return new Ref<V>(new Lazy<V>(f));
    }
        
    /// <summary>
    /// Retourne une nouvelle référence de type T.
    /// </summary>
    public static Ref<V> Defer<V>(Func<V> f) {
      return new Ref<V>(new Lazy<V>(f));
    }
        
    /// <summary>
    /// Retourne une nouvelle référence de type T.
    /// </summary>
    public static Ref<V> dfr<V>(Func<V> f) {
      // Same behaviour as Lazy; it is kept as a second name.
      return new Ref<V>(new Lazy<V>(f));
    }
    
    /// <summary>
    /// Retourne une nouvelle référence de type T.
    /// </summary>
    public static Ref<V> Init<V>(Func<V> f) {
      return new Ref<V>(new Lazy<V>(f));
    }
    
    /// <summary>
    /// Retourne une nouvelle référence de type T.
    /// </summary>
    public static Ref<V> Once<V>(Func<V> f) {
      return new Ref<V>(new Lazy<V>(f));
    }
  }
}
