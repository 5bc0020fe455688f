using System;

namespace Authentic.Utile {
  /// <summary>
  /// Classe représentant un proxy de données.
  /// </summary>
  /// <typeparam name="T">Type du proxy de données</typeparam>
  /// <typeparam name="O">Type du propriétaire du proxy de données</typeparam>
  public class Proxy<T, O>
    : Proxy<T>, IProxy<T, O> {
    /// <summary>
    /// Separate from the base class counter; each level of the hierarchy counts its own instances.
    /// </summary>
    private static ulong InstanceCount = 0;

    private ulong InstanceId = 0;
    
    /// <summary>
    /// Définition du propriétaire du proxy (utilisée par le getter avant évaluation du propriétaire).
    /// </summary>
    private Func<O> _funcOwner;
    
    /// <summary>
    /// Définition du propriétaire du proxy.
    /// </summary>
    private O _owner;

    /// <summary>
    /// Initialise un nouveau proxy de données.
    /// </summary>
    public Proxy() {
      InstanceCount++;
      InstanceId = InstanceCount;
      _owner = default(O);
    }

    /// <summary>
    /// Initialise un nouveau proxy de données rattaché au propriétaire que donne owner
    /// (évalué à la première lecture de Owner).
    /// </summary>
    public Proxy(Func<O> owner)
      : this() {
      _funcOwner = owner;
    }

    /// <summary>
    /// Caste implicite d'un proxy vers la valeur qu'il contient, lève une exception
    /// si la valeur du proxy est null en cas de type valeur.
    /// </summary>
    public static implicit operator T(Proxy<T, O> val) {
      // For a value type a null proxy cannot convert to null, so it throws instead of returning
      // default(T).
      if(val == null) {
        if(typeof(T).IsClass)
          return default(T);
        throw new NullReferenceException("La référence est null.");
      }
      return val.Value;
    }
    
    /// <summary>
    /// Indique s'il est rattaché à un propriétaire.
    /// </summary>
    public bool HasOwner {
      // With a value-type O this is always true, since a value type never compares equal to null.
      get { return Owner != null; }
    }

    /// <summary>
    /// Propriétaire du proxy.
    /// </summary>
    public O Owner {
      get {
        if(_funcOwner != null) {
          _owner = _funcOwner();
          _funcOwner = null;
        }
        return _owner;
      }
    }
  }
}
