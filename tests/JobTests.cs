using System.Data;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using Convertor;
using Moadian_Win;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MoadianWin.Tests
{
    /// <summary>The tax API stand-in on a free loopback port, with its folder of registered keys.</summary>
    public sealed class TaxApi : IDisposable
    {
        /// <summary>
        /// Goes four levels up from the build output folder, from
        /// tests/bin/Debug/&lt;framework&gt;/ to the repository root.
        /// </summary>
        public static readonly string Repo = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
        public readonly string Keys = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        public readonly int Port;
        readonly Process node;

        public TaxApi()
        {
            // Port 0 makes the OS pick a free port. The listener is stopped right away so that
            // node can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            node = Process.Start(new ProcessStartInfo("node", $"{Repo}/stubs/moadian-api.js {Port} {Keys}") { UseShellExecute = false });
            // Polls up to 100 times, 100 ms apart, which is about ten seconds. After that the
            // constructor returns anyway.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    new TcpClient("127.0.0.1", Port).Close();
                    return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// Ends node when the class's tests are done.
        /// </summary>
        public void Dispose() => node.Kill();
    }

    /// <summary>
    /// Each test runs in a new program folder: sales.ini beside it and a sales database made from
    /// stubs/sales.sql and moadian.sql, whose company points at the tax API stand-in.
    /// </summary>
    public class JobTests : IClassFixture<TaxApi>
    {
        readonly TaxApi api;

        public JobTests(TaxApi api)
        {
            this.api = api;
            string root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            File.WriteAllText(Path.Combine(root, "sales.ini"), "localhost\nsales\n");
            // sales.ini sits in root, one level above prog, which is the program's current folder.
            Directory.SetCurrentDirectory(Directory.CreateDirectory(Path.Combine(root, "prog")).FullName);
            Run("sqlite3", $"sales.db \".read {TaxApi.Repo}/stubs/sales.sql\" \".read {TaxApi.Repo}/MoadianWin/moadian.sql\" \"update company set moadianapi = 'http://127.0.0.1:{api.Port}'\"");
        }

        static string Run(string file, string arguments)
        {
            var process = Process.Start(new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            // stdout is read in full before stderr, and both are joined into one string for the
            // assertions.
            string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
            process.WaitForExit();
            return output;
        }

        /// <summary>
        /// Reads the private key stored on the first head row, to compare it with ssl/private.txt.
        /// </summary>
        static object PrivateKey => Model.GetHead().Rows[0]["privatekey"];

        static MainFrm LoadedMainFrm()
        {
            var main = new MainFrm();
            // LoadFactors fills the grid and the MainFrm statics that SettingFrm and Invoice
            // depend on, so tests call it first.
            main.LoadFactors();
            return main;
        }

        [Fact]
        public void Start_OpensLoginAndKeepsRunning()
        {
            var program = Process.Start(new ProcessStartInfo("mono", typeof(Login).Assembly.Location) { UseShellExecute = false });
            // A program still running after 5 s counts as started and waiting at Login. Exiting
            // within that time fails the test.
            bool ended = program.WaitForExit(5000);
            if (!ended) program.Kill();
            Assert.False(ended);
        }

        [Fact]
        public void Login_AcceptsRightPasswordOnly()
        {
            var login = new Login();
            login.txtUser.Text = "admin";
            login.txtPass.Text = "1234";
            Assert.True(login.CheckUser());
            login.txtPass.Text = "4321";
            Assert.False(login.CheckUser());
        }

        [Fact]
        public void MainFrm_ShowsCompanyAndInvoices()
        {
            var main = LoadedMainFrm();
            Assert.Equal(("شرکت نمونه", "A1B2C3", "10101234567"), (main.Text, MainFrm.clientID, MainFrm.CompanyCode));
            Assert.Equal($"http://127.0.0.1:{api.Port}", MainFrm.API);
            var invoices = ((DataTable)main.grid.DataSource).Rows;
            Assert.Equal(3, invoices.Count);
            // Column 1 of the third invoice holds its inno, 101.
            Assert.Equal(new object[] { "1402/03/15", "101" }, new[] { invoices[2]["fdate"], invoices[2][1].ToString() });
        }

        [Fact]
        public void Settings_SaveStoresAndMainFrmFollows()
        {
            LoadedMainFrm();
            var settings = new SettingFrm();
            settings.txtApi.Text = "http://localhost:8091";
            settings.txtClientId.Text = "NEWID1";
            Assert.True(settings.SaveSetting());
            Assert.Equal(("http://localhost:8091", "NEWID1"), (MainFrm.API, MainFrm.clientID));
            Assert.Equal("NEWID1", Model.GetHead().Rows[0]["clientid"]);
            // A fresh SettingFrm shows the id that was just saved.
            Assert.Equal("NEWID1", new SettingFrm().txtClientId.Text);
        }

        [Fact]
        public void Convertor_ComputesAmountsAndIndatim()
        {
            LoadedMainFrm();
            var invoice = JObject.Parse(Invoice.FromRows(Model.Getbody("1")));
            var line = invoice["body"][0];
            // Line one: prdis 1,000,000 less a discount of 100,000 gives adis 900,000. A 9% rate
            // gives vam 81,000 and tsstam 981,000.
            Assert.Equal(new[] { 1000000m, 900000m, 81000m, 981000m }, new[] { "prdis", "adis", "vam", "tsstam" }.Select(k => (decimal)line[k]));
            var header = invoice["header"];
            // The totals differ from line one by 1,200,000 in both prdis and adis, so the other
            // lines carry no discount and no vam. tbill is 2,100,000 + 81,000.
            Assert.Equal(new[] { 2200000m, 2100000m, 81000m, 2181000m }, new[] { "tprdis", "tadis", "tvam", "tbill" }.Select(k => (decimal)header[k]));
            Assert.Equal(("101", "10101234567", 1), ((string)header["inno"], (string)header["tins"], (int)header["ins"]));
            // Date 1402/03/15 at 10:30 is 2023-06-05 10:30, taken in local time on both sides.
            Assert.Equal(new DateTimeOffset(new DateTime(2023, 6, 5, 10, 30, 0)).ToUnixTimeMilliseconds(), (long)header["indatim"]);
            Assert.Equal(4, (int)JObject.Parse(Invoice.FromRows(Model.Getbody("3")))["header"]["ins"]);
        }

        [Fact]
        public void Tools_TurnsPersianDatesGregorian()
        {
            Assert.Equal("2023-06-05", new Tools().PersianToDate("14020315"));
            Assert.Equal(new DateTime(2024, 3, 19, 23, 59, 58), new Tools().JoinDateTime("14021229", "1402/12/29 23:59:58"));
            // An empty date gives today at the given time, here midnight.
            Assert.Equal(DateTime.Today, new Tools().JoinDateTime("", "00:00:00"));
        }

        [Fact]
        public void GenPublicKey_WritesPairAndStoresPrivateKey()
        {
            Assert.True(new GenPublicKey().Generate());
            Assert.Equal(File.ReadAllText("ssl/private.txt"), PrivateKey);
            // openssl's public key, derived from the stored private key, must begin with the text
            // of public.txt.
            Assert.StartsWith(File.ReadAllText("ssl/public.txt"), Run("openssl", "rsa -in ssl/private.txt -pubout"));
        }

        [Fact]
        public void GenOpensslFrm_WritesVerifiedRequest_OrShowsOpensslError()
        {
            LoadedMainFrm();
            var form = new GenOpensslFrm();
            form.txtNameEn.Text = "Sample/Co";
            // A slash in the name breaks openssl's subject parsing. Generate returns openssl's
            // error text and stores no key.
            Assert.Contains("Missing '='", form.Generate());
            Assert.Equal("", PrivateKey);
            form.txtNameEn.Text = "Sample Co";
            // A null result means success.
            Assert.Null(form.Generate());
            Assert.Equal(File.ReadAllText("ssl/private.txt"), PrivateKey);
            string request = Run("openssl", "req -in ssl/request.csr -verify -noout -subject -nameopt utf8");
            Assert.Contains("verify OK", request);
            Assert.Contains("C=IR, serialNumber=10101234567, O=شرکت نمونه, CN=Sample Co", request);
        }

        [Fact]
        public void SendAndInquiry_RegisteredKeyIsConfirmed()
        {
            var main = LoadedMainFrm();
            var openssl = new GenOpensslFrm();
            openssl.txtNameEn.Text = "Sample Co";
            openssl.Generate();
            // Registers the public key taken from the request under client id A1B2C3.
            File.WriteAllText(Path.Combine(api.Keys, "A1B2C3.pem"), Run("openssl", "req -in ssl/request.csr -pubkey -noout"));
            // Before invoice 102 has been sent, the inquiry throws.
            Assert.Throws<WebException>(() => main.Inquiry("102"));
            // Invoice id 2 has inno 102, and its uid is stored against that number.
            string uid = main.Send("2", "فروش");
            Assert.Equal(uid, Model.Getuid("102"));
            string[] verdict = main.Inquiry("102").Split('\n');
            // The first line is the confirmation reference, and each further line is one warning
            // written as "Warning CODE: msg ".
            Assert.Matches("^[0-9a-f-]{36}$", verdict[0]);
            Assert.Equal(new[] { "Warning TINB: buyer has no national id " }, verdict.Skip(1));
        }

        [Fact]
        public void SendAndInquiry_UnverifiedSignatureGetsError()
        {
            var main = LoadedMainFrm();
            new GenPublicKey().Generate();
            File.Copy("ssl/public.txt", Path.Combine(api.Keys, "A1B2C3.pem"), true);
            new GenPublicKey().Generate();
            main.Send("1", "فروش");
            // With no confirmation reference, the reply begins with an empty line followed by the
            // error.
            Assert.Equal("\nError SIGNATURE: signature does not verify ", main.Inquiry("101"));
        }
    }
}
