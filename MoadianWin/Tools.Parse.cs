using System;

namespace Moadian_Win
{
    public class Tools
    {

        public DateTime JoinDateTime(string dateValue, string timeValue)
        {
            return DateTime.Parse(dateValue + " " + timeValue);
        }
        /// <summary>
        /// این فانکشن تاریخ شمسی هشت رقمی را به قالب yyyy/MM/dd در می آورد
        /// </summary>
        /// <param name="date">تاریخ به صورت رشته 8 کاراکتری</param>
        /// <returns>تاریخ به فرمت رشته yyyy/MM/dd مثل  1400/11/02</returns>
        public string PersianToDate(string date)
        {
            var _pcCalendar = new System.Globalization.PersianCalendar();

            int year = int.Parse(date.Substring(0, 4));
            int month = int.Parse(date.Substring(4, 2));
            int day = int.Parse(date.Substring(6, 2));

            DateTime dateTime;
            try
            {
                dateTime = _pcCalendar.ToDateTime(year, month, day, 0, 0, 0, 0);
            }
            catch (System.Exception)
            {

                dateTime = _pcCalendar.ToDateTime(year, month - 1, day, 0, 0, 0, 0);
            }

            return $"{_pcCalendar.GetYear(dateTime)}/{_pcCalendar.GetMonth(dateTime).ToString().PadLeft(2, '0')}/{_pcCalendar.GetDayOfMonth(dateTime).ToString().PadLeft(2, '0')}";
        }
    }
}
