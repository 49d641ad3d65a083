/*
 * Lists invoices in a read-only grid and acts on the selected row. Send signs the invoice built
 * from its body rows with SHA256withRSA, posts it to the tax API and keeps the uid that comes
 * back; Inquiry fetches the verdict for that uid. LoadFactors runs on Load and fills the static
 * API, clientID, CompanyFa and CompanyCode fields that other forms read. Report shows each
 * action's result or its exception message.
 */
using Dapper;
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.Windows.Forms;
using Convertor;
using System.Data;
using System.Net;
using System.Text;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;
namespace Moadian_Win
{
    public partial class MainFrm : Form
    {
        public MainFrm()
        {
            InitializeComponent();
        }

        internal void LoadFactors()
        {
            DataRow head = Model.GetHead().Rows[0];
            API = head["moadianapi"].ToString();
            clientID = head["clientid"].ToString();
            CompanyFa = head["nameco"].ToString();
            CompanyCode = head["codemeli"].ToString();
            Text = CompanyFa;
            grid.DataSource = Model.GetFactors();
        }

        /// <summary>
        /// Signs the invoice with company.privatekey, sends it and stores the uid that comes back.
        /// </summary>
        internal string Send(string factorcode, string factortype)
        {
            string invoice = Invoice.FromRows(Model.Getbody(factorcode));
            byte[] data = Encoding.UTF8.GetBytes(invoice);
            // ReadObject returns a key pair for an RSA PRIVATE KEY block and a single key for a
            // PKCS#8 PRIVATE KEY block, so the signer takes the private half of a pair or else the
            // key itself.
            object key = new PemReader(new StringReader(Model.GetHead().Rows[0]["privatekey"].ToString())).ReadObject();
            ISigner signer = SignerUtilities.GetSigner("SHA256withRSA");
            signer.Init(true, key is AsymmetricCipherKeyPair pair ? pair.Private : (AsymmetricKeyParameter)key);
            signer.BlockUpdate(data, 0, data.Length);
            // The signature covers the UTF-8 bytes of exactly the invoice string placed in the
            // JSON, and it is sent as Base64.
            string request = JsonConvert.SerializeObject(new { clientId = clientID, invoice, signature = Convert.ToBase64String(signer.GenerateSignature()) });
            // Only the uid property of the reply is read, and a reply without one leaves uid null.
            string uid = JsonConvert.DeserializeAnonymousType(Web().UploadString(API + "/send", request), new { uid = "" }).uid;
            Model.set_Uid(factorcode, uid, factortype);
            grid.DataSource = Model.GetFactors();
            return uid;
        }

        /// <summary>
        /// The tax system's verdict on an invoice: its confirmationReferenceId, then each error and warning.
        /// </summary>
        internal string Inquiry(string salesNo)
        {
            var result = JsonConvert.DeserializeObject<Result>(Web().DownloadString(API + "/inquiry?uid=" + Uri.EscapeDataString(Model.Getuid(salesNo))));
            // Null error or warning arrays, and a null detail array, count as empty, so a reply
            // with neither still yields the reference id alone.
            IEnumerable<string> List(string kind, Error_details[] items) =>
                (items ?? new Error_details[0]).Select(d => $"{kind} {d.code}: {d.msg} {string.Join(", ", d.detail ?? new string[0])}");
            return string.Join("\n", List("Error", result.error).Concat(List("Warning", result.warning)).Prepend(result.confirmationReferenceId));
        }

        private static WebClient Web()
        {
            var web = new WebClient { Encoding = Encoding.UTF8 };
            web.Headers[HttpRequestHeader.ContentType] = "application/json";
            return web;
        }

        private string Cell(int column) => grid.CurrentRow.Cells[column].Value.ToString();

        private static void Report(Func<string> work)
        {
            try
            {
                MessageBox.Show(work());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void InitializeComponent()
        {
            grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 35 };
            foreach (var (text, click) in new (string, EventHandler)[]
            {
                ("Send", (s, e) => Report(() => Send(Cell(0), Cell(4)))),
                ("Inquiry", (s, e) => Report(() => Inquiry(Cell(1)))),
                ("Settings", (s, e) => new SettingFrm().ShowDialog()),
                ("Public key", (s, e) => new GenPublicKey().ShowDialog()),
                ("OpenSSL", (s, e) => new GenOpensslFrm().ShowDialog()),
            })
            {
                var button = new Button { Text = text, AutoSize = true };
                button.Click += click;
                buttons.Controls.Add(button);
            }
            Controls.Add(grid);
            Controls.Add(buttons);
            Load += (s, e) => LoadFactors();
            Width = 900;
            Height = 500;
        }

        internal DataGridView grid;
    }
}
