/*
 * Builds the JSON for one invoice from a table of its rows. Each row becomes a body line with
 * amounts worked out from quantity, fee, discount and rate. The first row alone supplies the
 * header fields. The header totals are sums over the finished body lines, so header and body
 * always agree.
 */
using System.Data;
using Moadian_Win;
using Newtonsoft.Json;

namespace Convertor
{
    /// <summary>
    /// Turns one invoice's rows of the view moadian into the invoice JSON sent to the tax system.
    /// </summary>
    public static class Invoice
    {
        public static string FromRows(DataTable rows)
        {
            decimal Num(DataRow r, string column) => Convert.ToDecimal(r[column]);
            var body = rows.Rows.Cast<DataRow>().Select(r =>
            {
                // For example, with am × fee = 1,000,000 and dis 100,000, adis is 900,000. With
                // vra 9, vam is 81,000 and tsstam is 981,000.
                decimal prdis = Num(r, "am") * Num(r, "fee"), adis = prdis - Num(r, "dis"), vam = adis * Num(r, "vra") / 100;
                return new { sstid = r["sstid"].ToString(), sstt = r["sstt"].ToString(), am = Num(r, "am"), fee = Num(r, "fee"), prdis, dis = Num(r, "dis"), adis, vra = Num(r, "vra"), vam, tsstam = adis + vam };
            }).ToList();
            // An empty table gets through the body step with no lines but fails here, because the
            // header needs a first row.
            var h = rows.Rows[0];
            decimal tadis = body.Sum(b => b.adis), tvam = body.Sum(b => b.vam);
            var header = new
            {
                inno = h["inno"].ToString(),
                indatim = new DateTimeOffset(new Tools().JoinDateTime(h["fdate"].ToString(), h["ftime"].ToString())).ToUnixTimeMilliseconds(),
                inty = 1,
                inp = 1,
                ins = Convert.ToInt32(h["ins"]),
                tins = MainFrm.CompanyCode,
                tob = Convert.ToInt32(h["tob"]),
                tinb = h["tinb"].ToString(),
                tprdis = body.Sum(b => b.prdis),
                tdis = body.Sum(b => b.dis),
                tadis,
                tvam,
                tbill = tadis + tvam
            };
            return JsonConvert.SerializeObject(new { header, body });
        }
    }
}
