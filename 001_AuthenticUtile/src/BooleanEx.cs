/*
 * Extension methods that give boolean tests readable names. On plain bool, IsTrue and IsNotFalse
 * return the value, while IsNotTrue and IsFalse negate it. On bool?, the nullable overloads decide
 * where null falls: IsTrue and IsFalse count it as a failure, and the four other tests count it as
 * a success. Not negates a nullable value and keeps null as null.
 */
using System.Runtime.CompilerServices;

namespace Authentic.Utile
{
    public static class BooleanEx
    {
        public static bool IsTrue(this bool b)
        {
            return b;
        }

        public static bool IsNotTrue(this bool b)
        {
            return !b;
        }

        public static bool IsFalse(this bool b)
        {
            return !b;
        }

        public static bool IsNotFalse(this bool b)
        {
            return b;
        }



        public static bool IsTrue(this bool? b)
        {
            return b.HasValue && b.Value == true;
        }

        public static bool IsTrueOrNull(this bool? b)
        {
            // Gives the same result as IsNotFalse for every input.
            return !b.HasValue || b.Value == true;
        }

        public static bool IsNotTrue(this bool? b)
        {
            // Gives the same result as IsFalseOrNull for every input.
            return !b.HasValue || b.Value == false;
        }

        public static bool IsFalse(this bool? b)
        {
            return b.HasValue && b.Value == false;
        }

        public static bool IsFalseOrNull(this bool? b)
        {
            return !b.HasValue || b.Value == false;
        }

        public static bool IsNotFalse(this bool? b)
        {
            return !b.HasValue || b.Value == true;
        }

        /// <summary>
        /// Lacks the this modifier, so it is called as BooleanEx.Not(b) rather than as an
        /// extension.
        /// </summary>
        public static bool? Not(bool? b)
        {
            if (b.HasValue)
                return !b;
            return null;
        }
    }
}
