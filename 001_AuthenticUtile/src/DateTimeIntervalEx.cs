/*
 * Builds a DateTimeInterval from a DateTime. From treats the receiver as the end and Until treats
 * it as the start. After and Before leave the other bound open, at DateTime.MaxValue or
 * DateTime.MinValue.
 */
using System;

namespace Authentic.Utile
{
    public static class DateTimeIntervalEx
    {
        public static DateTimeInterval From(this DateTime current, DateTime start)
        {
            return new DateTimeInterval(start, current);
        }

        public static DateTimeInterval Until(this DateTime current, DateTime end)
        {
            return new DateTimeInterval(current, end);
        }

        public static DateTimeInterval After(this DateTime start)
        {
            return new DateTimeInterval(start, DateTime.MaxValue);
        }

        public static DateTimeInterval Before(this DateTime end)
        {
            return new DateTimeInterval(DateTime.MinValue, end);
        }
    }
}
