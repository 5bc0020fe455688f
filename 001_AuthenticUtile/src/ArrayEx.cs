/*
 * Supplies one shared zero-length array for each element type T.
 */
namespace Authentic.Utile {
    public static class ArrayEx<T> {
        public static readonly T[] Empty = new T[0];
    }
}
