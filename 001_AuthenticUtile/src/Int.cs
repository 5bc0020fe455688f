using System;

namespace Authentic.Utile
{
    /// <summary>
    /// Helpers for the CLR's Int32 (int). To be used as extension.
    /// </summary>
    public static class Int
    {
        public static int Add(this int g, int d) {
            return g + d;
        }

        /// <summary>
        /// The sum sits in a lambda handed to Ref.For, so g and d are read when that lambda runs,
        /// not here.
        /// </summary>
        public static Ref<int> Add(this Ref<int> g, Ref<int> d)
        {
            return Ref.For<int>(() => g.Value + d.Value);
        }

        public static Ref<int> Add(ref Ref<int> to, Ref<int> g, Ref<int> d)
        {
            return to = Ref.For<int>(() => g.Value + d.Value);
        }
    }
}
