using System;

namespace Authentic.Utile {
  /// <summary>
  /// Classe représentant une référence vers une propriété interne qui peut changer dans le temps.
  /// </summary>
  /// <typeparam name="T">Type de l'objet pointé</typeparam>
  /// <typeparam name="O">Type du possesseur de l'objet</typeparam>
  public class Ref<T, O>
    : Ref<T>, IRef<T, O> {
    /// <summary>
    /// Separate from the counter in Ref&lt;T&gt;, which also ticks for every Ref&lt;T, O&gt; built.
    /// </summary>
    private static ulong InstanceCount = 0;

    private ulong InstanceId = 0;
    
    /// <summary>
    /// La donnée appartient à O.
    /// </summary>
    private O _owner;

    /// <summary>
    /// Initialise un nouveau Ref&lt;T, O&gt;.
    /// </summary>
    public Ref() {
      InstanceCount++;
      InstanceId = InstanceCount;
      
      _owner = default(O);
    }
    
    /// <summary>
    /// Initialise un nouveau Ref&lt;T, O&gt;.
    /// </summary>
    /// <param name="obj">Valeur pointée en direct</param>
    /// <param name="own">Possesseur de l'objet pointé</param>
    public Ref(T obj, O own)
      : base(obj) {
      InstanceCount++;
      InstanceId = InstanceCount;
      
      _owner = own;
    }

    /// <summary>
    /// Indique si l'objet pointé a un possesseur interne au programme.
    /// </summary>
    public bool HasOwner {
      // With a value-type O this is always true.
      get { return _owner != null; }
    }

    /// <summary>
    /// Possesseur de l'objet pointé.
    /// </summary>
    public O Owner {
      get { return _owner; }
    }
  }
}
