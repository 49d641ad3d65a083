/*
 * Prefills a company's national id and Persian name from MainFrm's static fields, then runs the
 * openssl command line to write a new RSA 2048 key and a certificate signing request into an ssl
 * folder under the working directory. The button shows either openssl's error text or the
 * request's full path.
 */
using System.Diagnostics;
using System.Windows.Forms;

namespace Moadian_Win
{
    public partial class GenOpensslFrm : Form
    {
        public GenOpensslFrm()
        {
            InitializeComponent();
            txtNationalId.Text = MainFrm.CompanyCode;
            txtNameFa.Text = MainFrm.CompanyFa;
        }

        /// <summary>
        /// Runs openssl to write ssl\private.txt and ssl\request.csr, then stores the private key.
        /// Returns openssl's error text when it fails, else null.
        /// </summary>
        internal string Generate()
        {
            Directory.CreateDirectory("ssl");
            var subject = $"/C=IR/serialNumber={txtNationalId.Text}/O={txtNameFa.Text}/CN={txtNameEn.Text}";
            // The -nodes option writes the key unencrypted, and -utf8 lets the Persian name pass
            // as UTF-8.
            var info = new ProcessStartInfo("openssl", $"req -new -newkey rsa:2048 -nodes -utf8 -keyout ssl/private.txt -out ssl/request.csr -subj \"{subject}\"")
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardError = true
            };
            using var openssl = Process.Start(info);
            // Standard error is read to its end before WaitForExit, because waiting first can
            // block once openssl fills the redirected pipe.
            string error = openssl.StandardError.ReadToEnd();
            openssl.WaitForExit();
            // A nonzero exit code returns the captured text and skips set_PrivateKey.
            if (openssl.ExitCode != 0) return error;
            Model.set_PrivateKey();
            return null;
        }

        private void btnGenerate_Click(object sender, EventArgs e)
        {
            MessageBox.Show(Generate() ?? "Certificate request written to " + Path.GetFullPath(Path.Combine("ssl", "request.csr")));
        }

        private void InitializeComponent()
        {
            txtNationalId = new TextBox();
            txtNameFa = new TextBox();
            txtNameEn = new TextBox();
            btnGenerate = new Button { Text = "Generate", Left = 115, Top = FormFields.Add(this, ("National id", txtNationalId), ("Persian name", txtNameFa), ("English name", txtNameEn)) };
            btnGenerate.Click += btnGenerate_Click;
            Controls.Add(btnGenerate);
            Text = "OpenSSL";
        }

        internal TextBox txtNationalId;
        internal TextBox txtNameFa;
        internal TextBox txtNameEn;
        private Button btnGenerate;
    }
}
