/*
 * Enumerates dates from an interval's start up to and including its end, stepping by days, weeks,
 * months, two-, three- or six-month spans, or years. Each member is a lazy iterator that rereads
 * the stored interval's Start and End every time it is enumerated, so nothing is computed until a
 * caller iterates. An interval whose start is after its end yields no dates.
 */
using System.Collections;
using System.Collections.Generic;

namespace Authentic.Utile {

    public sealed class DateTimeSeries {
        /// <summary>
        /// Internal, so instances are only made inside this assembly, each wrapping the interval it
        /// is given.
        /// </summary>
        internal DateTimeSeries(DateTimeInterval _interval) {
            this.Interval = _interval;
        }

        private DateTimeInterval Interval { get; }

        /// <summary>
        /// Day and Week add to the previous value, which cannot drift because adding a fixed number
        /// of days never clamps.
        /// </summary>
        public IEnumerable<System.DateTime> Day {
            get {
                for (var day = this.Interval.Start; day <= this.Interval.End; day = day.AddDays(1d))
                    yield return day;
            }
        }

        /// <summary>
        /// nth must be positive for the sequence to end; for example, Start Jan 1, End Jan 10 and
        /// nth 4 yield Jan 1, Jan 5 and Jan 9.
        /// </summary>
        public IEnumerable<System.DateTime> Days(int nth) {
            for (var day = this.Interval.Start; day <= this.Interval.End; day = day.AddDays(nth))
                yield return day;
        }

        public IEnumerable<System.DateTime> Week {
            get {
                for (var week = this.Interval.Start; week <= this.Interval.End; week = week.AddDays(7d))
                    yield return week;
            }
        }

        public IEnumerable<System.DateTime> Weeks(int nth) {
            for (var week = this.Interval.Start; week <= this.Interval.End; week = week.AddDays(nth * 7))
                yield return week;
        }

        /// <summary>
        /// Each date is Start plus a growing month count rather than the previous date plus one:
        /// from Jan 31, February clamps to Feb 28 in a non-leap year, yet March is still Mar 31
        /// instead of Mar 28.
        /// </summary>
        public IEnumerable<System.DateTime> Month {
            get {
                var step = 1;
                for (var month = this.Interval.Start;
                     month <= this.Interval.End;
                     month = this.Interval.Start.AddMonths(step++)) yield return month;
            }
        }

        /// <summary>
        /// The offset is step times nth months, computed in both the test and the yield; the first
        /// date past End is computed only to stop the loop.
        /// </summary>
        public IEnumerable<System.DateTime> Months(int nth) {
            for (var step = 0;
                 this.Interval.Start.AddMonths(step * nth) <= this.Interval.End;
                 step++) yield return this.Interval.Start.AddMonths(step * nth);
        }

        public IEnumerable<System.DateTime> Bimester {
            get {
                for (var step = 0;
                     this.Interval.Start.AddMonths(step * 2) <= this.Interval.End;
                     step++) yield return this.Interval.Start.AddMonths(step * 2);
            }
        }

        public IEnumerable<System.DateTime> Bimesters(int nth) {
            for (var step = 0;
                 this.Interval.Start.AddMonths(step * 2 * nth) <= this.Interval.End;
                 step++) yield return this.Interval.Start.AddMonths(step * 2 * nth);
        }

        /// <summary>
        /// Trimester and Trimesters simply forward to the quarter members, which step three months
        /// at a time.
        /// </summary>
        public IEnumerable<System.DateTime> Trimester => this.Quarter;

        public IEnumerable<System.DateTime> Quarter {
            get {
                for (var step = 0;
                     this.Interval.Start.AddMonths(step * 3) <= this.Interval.End;
                     step++) yield return this.Interval.Start.AddMonths(step * 3);
            }
        }

        public IEnumerable<System.DateTime> Trimesters(int nth) => this.Quarters(nth);

        public IEnumerable<System.DateTime> Quarters(int nth) {
            for (var step = 0;
                 this.Interval.Start.AddMonths(step * 3 * nth) <= this.Interval.End;
                 step++) yield return this.Interval.Start.AddMonths(step * 3 * nth);
        }

        public IEnumerable<System.DateTime> Semester {
            get {
                for (var step = 0;
                     this.Interval.Start.AddMonths(step * 6) <= this.Interval.End;
                     step++) yield return this.Interval.Start.AddMonths(step * 6);
            }
        }

        public IEnumerable<System.DateTime> Semesters(int nth) {
            for (var step = 0;
                 this.Interval.Start.AddMonths(step * 6 * nth) <= this.Interval.End;
                 step++) yield return this.Interval.Start.AddMonths(step * 6 * nth);
        }

        /// <summary>
        /// From Feb 29, AddYears gives Feb 28 in non-leap years, yet Feb 29 again four years on,
        /// since each date is an offset from Start.
        /// </summary>
        public IEnumerable<System.DateTime> Year {
            get {
                for (var step = 0;
                     this.Interval.Start.AddYears(step) <= this.Interval.End;
                     step++) yield return this.Interval.Start.AddYears(step);
            }
        }

        public IEnumerable<System.DateTime> Years(int nth) {
            for (var step = 0;
                 this.Interval.Start.AddYears(step * nth) <= this.Interval.End;
                 step++) yield return this.Interval.Start.AddYears(step * nth);
        }
    }

}
