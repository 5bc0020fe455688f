/*
 * Static factories that build Optional<T> from plain or nullable values. Create maps null to
 * Optional<T>.None, while Some throws ArgumentNullException on null input.
 */
using System;

namespace Authentic.Utile
{
 public sealed class Option // non generic class for factory method
 {
   // disable C# creation of default constructor
   private Option() { }

   // factory method
   public static Optional<T> Create<T>(T value) => value == null ? Optional<T>.None : new Optional<T>(value);

   public static Optional<T> Create<T>(T? value) where T : struct => !value.HasValue ? Optional<T>.None : new Optional<T>(value.Value);

   public static Optional<T> Some<T>(T value)
   {
      if (value == null) throw new ArgumentNullException(nameof(value));

      return Optional<T>.Some(value);
   }

   /// <summary>
   /// A nullable struct without a value is rejected like null, and the value is unwrapped first.
   /// </summary>
   public static Optional<T> Some<T>(T? value) where T : struct
   {
      if (!value.HasValue) throw new ArgumentNullException(nameof(value));

      return Optional<T>.Some(value.Value);
   }

   public static Option None => _none;
   private static Option _none = null;
 };
}
