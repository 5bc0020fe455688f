using System;

namespace Authentic.Utile {
  /// <summary>
  /// Extensions techniques sur les types.
  /// </summary>
  public static class TypeExtension {
    /// <summary>
    /// Indique si un type implémente une interface.
    /// </summary>
    /// <param name="type">Type à tester</param>
    /// <param name="interface">Interface implémentée par this</param>
    public static bool Implements(this Type type, Type @interface) {
      // A class or other non-interface type is rejected up front, so the answer is never false
      // merely because the type was wrong.
      if(!@interface.IsInterface)
        throw new ArgumentException("L'argument n'est pas une interface.", "interface");
        
      var intfs = type.GetInterfaces();
      
      // An open generic such as IList<> matches any closed form the type implements, as in
      // List<int> for IList<>.
      if(@interface.IsGenericTypeDefinition) {
        // A closed generic type is also checked through its open definition, so List<int> is
        // tested the way List<> is.
        if(type.IsGenericType && !type.IsGenericTypeDefinition) {
          var td = type.GetGenericTypeDefinition();
          
          if(td == @interface)
            return true;
          if(Implements(td, @interface))
            return true;
        }
        
        foreach(var intf in intfs) {
          if(intf.IsGenericType) {
            var gintf = intf.GetGenericTypeDefinition();
            if(gintf == @interface)
              return true;
          }
        }
      } else {
        // A closed interface must match exactly, so IList<int> does not match IList<long>.
        foreach(var intf in intfs) {
          if(intf == @interface)
            return true;
        }
      }
      return false;
    }
  }
}
