/*
 * Holds the designer-side halves of the application's forms; each keeps a components container and
 * disposes of it along with the form. MainFrm also holds static settings shared by every form in
 * the process, namely the API address, client id, company name and company code. These are filled
 * when MainFrm loads, replaced by SettingFrm when it saves, and read elsewhere, for example by
 * Invoice for the tins field. It also holds the classes that a tax API reply is read into.
 */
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
    public partial class Login : Form
    {
        private System.ComponentModel.IContainer components = null;
        protected override void Dispose(bool disposing)
        {
            // components stays null unless designer code added a component. When disposing is
            // false the call comes from the finalizer, where other managed objects must not be
            // touched.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
    public partial class SettingFrm : Form
    {
        private System.ComponentModel.IContainer components = null;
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
        private System.ComponentModel.IContainer components = null;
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
        private System.ComponentModel.IContainer components = null;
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
        /// <summary>
        /// These statics live for the whole process and are not tied to any one MainFrm instance,
        /// so a second MainFrm or a saved setting overwrites them for every reader.
        /// </summary>
        public static string API ;
        public static string clientID ;
        public static string CompanyFa ;
        /// <summary>
        /// Invoice.FromRows copies this into the header's tins, so it has to be set before invoices
        /// are converted.
        /// </summary>
        public static string CompanyCode ;
        private System.ComponentModel.IContainer components = null;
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
            /// <summary>
            /// Each property is matched by name to a key of the reply JSON.
            /// </summary>
            public string confirmationReferenceId { get; set; }
            /// <summary>
            /// error and warning stay null when the reply has no such key, so readers must handle
            /// null as well as empty arrays.
            /// </summary>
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
