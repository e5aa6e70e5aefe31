// Stand-in for the WPF Toolkit, which no package registry here serves: only the two calendar
// types that the kiosk names.
using System;

namespace Microsoft.Windows.Controls
{
    public enum CalendarMode
    {
        Month,
        Year,
        Decade
    }

    public class CalendarDateRange
    {
        public CalendarDateRange(DateTime start, DateTime end)
        {
            Start = start;
            End = end;
        }

        public DateTime Start { get; }
        public DateTime End { get; }
    }
}
