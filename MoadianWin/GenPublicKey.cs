/*
 * Generates an RSA 2048 key pair in process with BouncyCastle and writes both halves as PEM text
 * into the ssl folder. It shows the public key in a read-only box, then calls
 * Model.set_PrivateKey, and the result of that call decides whether the button confirms.
 */
using System.Windows.Forms;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;

namespace Moadian_Win
{
    public partial class GenPublicKey : Form
    {
        public GenPublicKey()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Writes a new RSA 2048 key pair to ssl\private.txt and ssl\public.txt, shows the public key
        /// to register with the tax system and stores the private key in the company row.
        /// </summary>
        internal bool Generate()
        {
            var generator = new RsaKeyPairGenerator();
            generator.Init(new KeyGenerationParameters(new SecureRandom(), 2048));
            var pair = generator.GenerateKeyPair();
            Directory.CreateDirectory("ssl");
            // GenOpensslFrm writes its key to the same ssl\private.txt path, so this file replaces
            // whichever key was there.
            File.WriteAllText(Path.Combine("ssl", "private.txt"), Pem(pair.Private));
            txtPublicKey.Text = Pem(pair.Public);
            File.WriteAllText(Path.Combine("ssl", "public.txt"), txtPublicKey.Text);
            return Model.set_PrivateKey();
        }

        private static string Pem(AsymmetricKeyParameter key)
        {
            var text = new StringWriter();
            var pem = new PemWriter(text);
            pem.WriteObject(key);
            // Flushing the PemWriter's writer pushes its buffered text into the StringWriter
            // before it is read.
            pem.Writer.Flush();
            return text.ToString();
        }

        private void btnGenerate_Click(object sender, EventArgs e)
        {
            if (Generate()) MessageBox.Show("Private key stored. Register the public key shown with the tax system.");
        }

        private void InitializeComponent()
        {
            txtPublicKey = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill };
            btnGenerate = new Button { Text = "Generate", Dock = DockStyle.Top };
            btnGenerate.Click += btnGenerate_Click;
            Controls.Add(txtPublicKey);
            Controls.Add(btnGenerate);
            Text = "Public key";
            Width = 520;
            Height = 400;
        }

        internal TextBox txtPublicKey;
        private Button btnGenerate;
    }
}
