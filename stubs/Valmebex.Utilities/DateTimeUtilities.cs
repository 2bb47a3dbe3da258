// Stand-in for Valmebex.Utilities.DateTimeUtilities.
using System;

namespace Valmebex.Utilities {
    public static class DateTimeUtilities {
        /// <summary>
        /// The latest whole multiple of interval at or before time (counted from midnight when
        /// interval divides a day).
        /// </summary>
        public static DateTime RoundDateTimeDown(DateTime time, TimeSpan interval) {
            return new DateTime(time.Ticks - time.Ticks % interval.Ticks, time.Kind);
        }
    }
}
