using System;

namespace Authentic.Utile
{
    /// <summary>
    /// Valeur optionnelle : soit None (sans valeur), soit Some(valeur). Créée par la classe Option.
    /// </summary>
    public struct Optional<T>
    {
        private readonly T _value;

        public Optional(T value)
        {
            _value = value;
            HasValue = true;
        }

        /// <summary>
        /// default(Optional&lt;T&gt;) is None.
        /// </summary>
        public static Optional<T> None => default(Optional<T>);

        public static Optional<T> Some(T value)
        {
            return new Optional<T>(value);
        }

        public bool HasValue { get; }

        /// <summary>
        /// Throws InvalidOperationException on None, like Nullable&lt;T&gt;.Value.
        /// </summary>
        public T Value
        {
            get
            {
                if (!HasValue)
                    throw new InvalidOperationException("L'option n'a pas de valeur.");
                return _value;
            }
        }
    }
}
