using Dapper;
using Microsoft.Extensions.Primitives;
using Microsoft.VisualBasic.ApplicationServices;
using System;
using System.ComponentModel.Design;
using System.Security.Cryptography;
using System.Text.Json;
using System.Windows.Forms;
using static System.Net.WebRequestMethods;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.Window;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.TreeView;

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
    public partial class Login : Form
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
    public partial class SettingFrm : Form
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
    public partial class GenPublicKey : Form
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
    public partial class GenOpensslFrm : Form
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
    public partial class MainFrm : Form
    {
        public static string API ;
        public static string cliectID ;
        public static string CompanyFa ;
        public static string CompanyCode ;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        class Result
        {
            public string confirmationReferenceId { get; set; }
            public Error_details[] error { get; set; }
            public Error_details[] warning { get; set; }
        }
        class Error_details
        {
            public string code { get; set; }
            public string msg { get; set; }
            public string[] detail { get; set; }
        }
    }
}
