/*
 * Builds a Gregorian DateTime from a Persian calendar date in yyyyMMdd form and a time string,
 * filling in today's Persian date or the current time when either is empty. JoinDateTime passes
 * the date through PersianToDate, which returns Gregorian yyyy-MM-dd text, then parses it and adds
 * hours, minutes and seconds.
 */
using System;
using System.Globalization;
using System.Threading;

namespace Moadian_Win
{
    public class Tools
    {
        public DateTime JoinDateTime(string dateValue, string timeValue)

        {
            if (string.IsNullOrEmpty(dateValue))
            {
                var now = DateTime.Now;
                var persianCalendar = new PersianCalendar();
                // Zero padding keeps PersianToDate's fixed offsets aligned, e.g. year 1402, month
                // 5, day 3 gives "14020503".
                dateValue = persianCalendar.GetYear(now).ToString("0000") + persianCalendar.GetMonth(now).ToString("00") + persianCalendar.GetDayOfMonth(now).ToString("00");
            }

            if (string.IsNullOrEmpty(timeValue))
                timeValue = DateTime.Now.ToString("HH:mm:ss");

            dateValue = PersianToDate(dateValue);
            DateTime dateTime = DateTime.ParseExact(dateValue, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            string[] timeParts = timeValue.Split(' ');
            // Takes the text after the first space, so "2024-01-01 10:20:30" yields "10:20:30".
            string tempTime = timeParts.Length > 1 ? timeParts[1] : timeParts[0];
            int h = int.Parse(tempTime.Split(':')[0]);
            int m = int.Parse(tempTime.Split(':')[1]);
            int s = int.Parse(tempTime.Split(':')[2]);


            return new(dateTime.Year, dateTime.Month, dateTime.Day, h, m, s);
        }

        public string PersianToDate(string date)
        {
            // The culture change stays on the calling thread after this returns.
            Thread.CurrentThread.CurrentCulture = new("en-GB");
            if (date == null || date == "")
                return "";

            var persianCalendar = new PersianCalendar();
            string year_date = date.Substring(0, 4);
            string month_date = date.Substring(4, 2);
            string day_date = date.Substring(6);
            return new DateTime(int.Parse(year_date),
                int.Parse(month_date),
                int.Parse(day_date), persianCalendar).ToString("yyyy-MM-dd");
        }

    }
}
