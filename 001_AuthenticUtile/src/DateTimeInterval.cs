/*
 * An immutable pair of start and end DateTime values: Until and From return new intervals with one
 * bound replaced, and Every wraps the interval in a DateTimeSeries.
 */
using System;

namespace Authentic.Utile {
    public struct DateTimeInterval {
        public DateTimeInterval(DateTime _start, DateTime _end) {
            this.Start = _start;
            this.End = _end;
        }

        public DateTime Start { get; }
        public DateTime End { get; }

        public DateTimeInterval Until(DateTime newEnd) {
            return new DateTimeInterval(this.Start, newEnd);
        }
        public DateTimeInterval From(DateTime newStart) {
            return new DateTimeInterval(newStart, this.End);
        }

        public DateTimeSeries Every {
            get {
                return new DateTimeSeries(this);
            }
        }
    }
}
