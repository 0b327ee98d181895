namespace Charting
{
    /// <summary>
    /// Fields are plain ints and are never range-checked, so the constructors store whatever they
    /// are given. Add and Subtract carry overflowing parts into larger units.
    /// </summary>
    internal struct CivilDateTime
    {
        /// <summary>
        /// Initializes the date/time object using individual values.
        /// </summary>
        /// <param name="year">The year.</param>
        /// <param name="month">The month (Jan = 1).</param>
        /// <param name="day">The day (first day = 1).</param>
        /// <param name="hour">The hour component.</param>
        /// <param name="minute">The minute component.</param>
        /// <param name="second">The second component.</param>
        internal CivilDateTime(int year, int month, int day, int hour, int minute, int second)
        {
            this.year = year;
            this.month = month;
            this.day = day;
            this.hour = hour;
            this.minute = minute;
            this.second = second;
        }

        /// <summary>
        /// Initializes the date/time object using individual values.
        /// </summary>
        /// <param name="year">The year.</param>
        /// <param name="month">The month (Jan = 1).</param>
        /// <param name="day">The day (first day = 1).</param>
        internal CivilDateTime(int year, int month, int day)
            : this(year, month, day, 0, 0, 0)
        {
        }

        /// <summary>
        /// Initializes the date/time object using total seconds from the reference time.
        /// </summary>
        /// <param name="totalSeconds">Total seconds from the reference time (1 Jan 0001 00:00:00).</param>
        internal CivilDateTime(long totalSeconds)
        {
            // Seconds, minutes and hours are taken off first. From here on totalSeconds holds
            // whole days since 1 Jan 1.
            second = (int)(totalSeconds % 60);
            totalSeconds /= 60;

            minute = (int)(totalSeconds % 60);
            totalSeconds /= 60;

            hour = (int)(totalSeconds % 24);
            totalSeconds /= 24;

            // The average Gregorian year length gives a first guess that can be one year short,
            // which the step below corrects. Example: 365 days gives 365 / 365.2425 = 0.99, so
            // year 1. Subtracting 0 leaves 365, which is not below 365, so year becomes 2 with 0
            // days left, giving 1 Jan 2.
            year = (int)(totalSeconds / 365.2425) + 1;
            totalSeconds -= DaysSince1BC(year);
            if (IsLeapYear(year))
            {
                if (totalSeconds >= 366)
                {
                    year++;
                    totalSeconds -= 366;
                }
            }
            else if (totalSeconds >= 365)
            {
                year++;
                totalSeconds -= 365;
            }

            // The loop stops at 12 because DaysSince1BC(year, 13) would index past
            // DaysBeforeMonth. At this point totalSeconds is the zero-based day of the year.
            month = 1;
            while (month < 12)
            {
                if (totalSeconds < DaysSince1BC(year, month + 1))
                    break;
                ++month;
            }

            day = (int)(totalSeconds - DaysSince1BC(year, month)) + 1;
        }

        // Number of days in each month of a (non-leap) year
        private static readonly int[] MonthLengths =
            new int[] { 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };

        // Number of days in a (non-leap) year before the first of each month
        private static readonly int[] DaysBeforeMonth =
            new int[] { 0, 31, 59, 90, 120, 151, 181, 212, 243, 273, 304, 334 };

        /// <summary>
        /// Tests whether a year is a leap year.
        /// </summary>
        /// <param name="year">The year to test.</param>
        /// <returns>true for a leap year, false for a normal year.</returns>
        private static bool IsLeapYear(int year)
        {
            // The Gregorian rule is applied to every year, including years before it was adopted.
            return (year % 400 == 0) || ((year % 4 == 0) && (year % 100 != 0));
        }

        /// <summary>
        /// Get the number of days in a given month.
        /// </summary>
        /// <param name="year">The year.</param>
        /// <param name="month">The month for which to get the number of days (Jan = 1).</param>
        private static int DaysInMonth(int year, int month)
        {
            // month must be 1 to 12; any other value throws IndexOutOfRangeException.
            int result = MonthLengths[month - 1];
            if (month == 2 && IsLeapYear(year))
                ++result;
            return result;
        }

        /// <summary>
        /// Get the number of elapsed days since 1 Jan year 1 (first day of year) AD.
        /// </summary>
        /// <param name="year">The year to check.</param>
        private static int DaysSince1BC(int year)
        {
            // Counts the days before 1 Jan of year, including the leap days of all earlier years.
            // Example: year 2001 gives 2000 * 365 + 500 - 20 + 5 = 730485.
            --year;
            return year * 365 + year / 4 - year / 100 + year / 400;
        }

        /// <summary>
        /// Get the number of days from the beginning of a year to the beginning of a given month.
        /// </summary>
        /// <param name="year">The year to check.</param>
        /// <param name="month">The month to check (Jan = 1).</param>
        private static int DaysSince1BC(int year, int month)
        {
            // Returns the zero-based day of the year of the first of month. From March on, a leap
            // year adds 29 Feb.
            int result = DaysBeforeMonth[month - 1];
            if (month > 2 && IsLeapYear(year))
                ++result;
            return result;
        }

        /// <summary>
        /// Retrieves the year component of this date/time.
        /// </summary>
        /// <returns>The year component</returns>
        internal int Year()
        {
            return year;
        }

        /// <summary>
        /// Retrieves the month component of this date/time.
        /// </summary>
        /// <returns>The month component (Jan = 1).</returns>
        internal int Month()
        {
            return month;
        }

        /// <summary>
        /// Retrieves the day component of this date/time.
        /// </summary>
        /// <returns>The day component (first day = 1).</returns>
        internal int Day()
        {
            return day;
        }

        /// <summary>
        /// Get the day of the week of this date/time.
        /// </summary>
        /// <returns>The day of week (Sun = 0)</returns>
        internal int DayOfWeek()
        {
            // Day 0 (1 Jan 1) maps to 1, which is Monday when Sun = 0.
            return (int)((TotalSeconds() / 86400 + 1) % 7);
        }

        /// <summary>
        /// Retrieves the hour component of this date/time (in range 0 - 23).
        /// </summary>
        /// <returns>The hour component (0 - 23).</returns>
        internal int Hour()
        {
            return hour;
        }

        /// <summary>
        /// Retrieves the minute component of this date/time (in range 0 - 59).
        /// </summary>
        /// <returns>The minute component (0 - 59).</returns>
        internal int Minute()
        {
            return minute;
        }

        /// <summary>
        /// Retrieves the second component of this date/time (in range 0 - 59).
        /// </summary>
        /// <returns>The second component (0 - 59).</returns>
        internal int Second()
        {
            return second;
        }

        /// <summary>
        /// Retrieves the total number of seconds since the reference date. That is, the
        /// number of seconds that have elapsed since 1 Jan 1 AD.
        /// </summary>
        /// <returns>Total seconds since 1 Jan of Year 1.</returns>
        internal long TotalSeconds()
        {
            // The cast to long comes before the multiplication by 86400. Day counts near 730000
            // would overflow int, since 730000 * 86400 is about 6.3e10.
            return ((long)DaysSince1BC(year) + DaysSince1BC(year, month) + day - 1) * 86400L
                            + hour * 3600 + minute * 60 + second;
        }

        /// <summary>
        /// Adds the amount of time specified as parameters to the current date/time.
        /// </summary>
        internal void Add(int years, int months, int days, int hours, int minutes, int seconds)
        {
            // Months are folded into years before any days are added, so a day past the end of the
            // new month rolls forward. Example: 31 Jan 2001 plus one month gives 31 Feb, which the
            // loop below turns into 3 Mar.
            month += months;
            // This carry and the ones below act only on values that grow past their range.
            // Negative amounts are not normalized here.
            if (month > 12)
            {
                year += (month - 1) / 12;
                month = (month - 1) % 12 + 1;
            }

            year += years;

            // Seconds, minutes and hours carry in that order, so each overflow reaches the next
            // unit before that unit's own amount is added.
            second += seconds;
            if (second >= 60)
            {
                minute += second / 60;
                second %= 60;
            }

            minute += minutes;
            if (minute >= 60)
            {
                hour += minute / 60;
                minute %= 60;
            }

            hour += hours;
            if (hour >= 24)
            {
                day += hour / 24;
                hour %= 24;
            }

            day += days;
            // The loop uses the month and year after they were moved. It repeats, so a large day
            // count can cross several months and years.
            while (day > DaysInMonth(year, month))
            {
                int tmp = day - DaysInMonth(year, month);
                day = tmp;
                ++month;
                if (month > 12)
                {
                    ++year;
                    month = 1;
                }
            }
        }

        /// <summary>
        /// Adds the given years, months and days to the current date/time.
        /// </summary>
        internal void Add(int years, int months, int days)
        {
            Add(years, months, days, 0, 0, 0);
        }

        /// <summary>
        /// Subtracts the amount of time specified as parameters from the current date/time.
        /// </summary>
        internal void Subtract(int years, int months, int days, int hours, int minutes, int seconds)
        {
            // These borrow formulas keep the part in range for any negative value. Example: second
            // = -5 gives minute -= 4 / 60 + 1 = 1 and second = 59 - 4 = 55. second = -60 gives a
            // borrow of 1 and second 0.
            second -= seconds;
            if (second < 0)
            {
                minute -= (-second - 1) / 60 + 1;
                second = 59 - (-second - 1) % 60;
            }

            minute -= minutes;
            if (minute < 0)
            {
                hour -= (-minute - 1) / 60 + 1;
                minute = 59 - (-minute - 1) % 60;
            }

            hour -= hours;
            if (hour < 0)
            {
                day -= (-hour - 1) / 24 + 1;
                hour = 23 - (-hour - 1) % 24;
            }

            day -= days;
            // Each pass borrows the length of the preceding month, so 0 Mar in a leap year becomes
            // 29 Feb.
            while (day < 1)
            {
                --month;
                if (month < 1)
                {
                    --year;
                    month = 12;
                }

                day += DaysInMonth(year, month);
            }

            // Unlike Add, months are taken off after the days. Example: month = 0 gives year -= 1
            // and month 12; month = -12 gives year -= 2 and month 12.
            month -= months;
            if (month < 1)
            {
                year -= -month / 12 + 1;
                month = 12 - -month % 12;
            }

            year -= years;

            // A day past the end of the new month rolls forward, as in Add.
            while (month <= 12 && day > DaysInMonth(year, month))
            {
                day -= DaysInMonth(year, month);
                ++month;
                if (month > 12)
                {
                    ++year;
                    month = 1;
                }
            }
        }

        /// <summary>
        /// Subtracts the given years, months and days from the current date/time.
        /// </summary>
        internal void Subtract(int years, int months, int days)
        {
            Subtract(years, months, days, 0, 0, 0);
        }

        /// <summary>
        /// The year component (Eg. 2004) of the date/time.
        /// </summary>
        private int year;

        /// <summary>
        /// The month component (Jan = 1) of the date/time.
        /// </summary>
        private int month;

        /// <summary>
        /// The day component (First day = 1) of the date/time.
        /// </summary>
        private int day;

        /// <summary>
        /// The hour component (0 - 23) of the date/time.
        /// </summary>
        private int hour;

        /// <summary>
        /// The minute component (0 - 59) of the date/time.
        /// </summary>
        private int minute;

        /// <summary>
        /// The second component (0 - 59) of the date/time.
        /// </summary>
        private int second;
    }
}
