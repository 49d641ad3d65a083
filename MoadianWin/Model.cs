/*
 * Reads and writes the sales database behind the Moadian forms through static helpers: company
 * settings, invoice lists and lines, tracking UIDs, the private key and user logins. Every method
 * rebuilds its connection string from the first two lines of ..\sales.ini, read as the server and
 * the database, and uses Windows integrated security. Errors are shown in a MessageBox instead of
 * being thrown, so callers must check for a null or false result.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;
namespace Moadian_Win
{
    class Model
    {
        /// <summary>
        /// Returns the company table's private key, client id, API setting, name and national code.
        /// The update methods below change every company row, so callers normally read the first
        /// row.
        /// </summary>
        public static DataTable GetHead()
        {
            try
            {
                DataTable Data = new DataTable();

                // The path is relative to the working directory. If the file is missing or has
                // fewer than two lines, an exception is thrown, caught below, and null is
                // returned.
                string[] ini = File.ReadAllLines(@"..\sales.ini");

                String cnnStr = @"Data Source=" + ini[0] + ";Initial Catalog=" + ini[1] + ";Integrated Security=True";


                SqlConnection conn = new SqlConnection(cnnStr);
                SqlDataAdapter da = new SqlDataAdapter("SELECT privatekey  , clientid,moadianapi,nameco,codemeli   from company", conn);
                // Fill opens and closes the connection itself when it is closed, so no explicit
                // Open is needed.
                da.Fill(Data);
                conn.Close();
                return Data;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return null;
            }
        }



        /// <summary>
        /// Lists invoices joined to their customers, keeping only rows where salescode or
        /// bsalescode is positive.
        /// </summary>
        public static DataTable GetFactors()
        {
            try
            {
                DataTable Data = new DataTable();

                string[] ini = File.ReadAllLines(@"..\sales.ini");

                String cnnStr = @"Data Source=" + ini[0] + ";Initial Catalog=" + ini[1] + ";Integrated Security=True";


                SqlConnection conn = new SqlConnection(cnnStr);
                // The date is rebuilt from the digits of fdate, for example 14020315 becomes
                // "1402/03/15". Rows with no matching customer are dropped by the inner join.
                SqlDataAdapter da = new SqlDataAdapter("SELECT   dbo.hfactor.factorcode,hfactor.salescode+ hfactor.bsalescode,SUBSTRING( CAST(dbo.hfactor.fdate as nvarchar(10)),1,4)+'/'+SUBSTRING( CAST(dbo.hfactor.fdate as nvarchar(10)),5,2)+'/'+SUBSTRING( CAST(dbo.hfactor.fdate as nvarchar(10)),7,2) as fdate, dbo.customer.customername as customername ,hfactor.factortype as factortype ,hfactor.MoadianUID as MoadianUID  FROM            dbo.hfactor INNER JOIN     dbo.customer ON dbo.hfactor.customercode = dbo.customer.customercode where hfactor.salescode>0 or hfactor.bsalescode>0 order by fdate desc", conn);
                da.Fill(Data);
                conn.Close();
                return Data;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Returns the rows of the moadian source for one invoice code. A null id is sent as
        /// DBNull, and since = NULL matches nothing, the table comes back empty.
        /// </summary>
        public static DataTable Getbody(String id)
        {
            try
            {

                DataTable Data = new DataTable();

                string[] ini = File.ReadAllLines(@"..\sales.ini");

                String cnnStr = @"Data Source=" + ini[0] + ";Initial Catalog=" + ini[1] + ";Integrated Security=True";


                SqlConnection conn = new SqlConnection(cnnStr);
                SqlDataAdapter da = new SqlDataAdapter("SELECT * from moadian WHERE(factorcode = @id)", conn);
                da.SelectCommand.Parameters.AddWithValue("@id", (object)id ?? DBNull.Value);
                da.Fill(Data);
                conn.Close();
                return Data;
                }
            catch (Exception ex)
            {
                MessageBox.Show("Get Moadian View Error: "+ex.Message);
                return null;
            }
        }


        /// <summary>
        /// Stores the tracking UID on the hfactor rows with this factor code. It returns true even
        /// when no row matched, and the factortype argument plays no part in the query.
        /// </summary>
        public static bool set_Uid(String id,String uid,String  factortype="فروش"  )
        {


            try
            {
                string[] ini = File.ReadAllLines(@"..\sales.ini");

                String cnnStr = @"Data Source=" + ini[0] + ";Initial Catalog=" + ini[1] + ";Integrated Security=True";

                using SqlConnection conn = new SqlConnection(cnnStr);
                conn.Open();
                SqlCommand sql = new SqlCommand("Update dbo.hfactor set  moadianuid = @uid where factorcode=@id", conn);
                sql.Parameters.AddWithValue("@uid", uid);
                sql.Parameters.AddWithValue("@id", id);
                sql.ExecuteNonQuery();
                conn.Close();
                return true;
            
            }
            catch (Exception ex)
            {
                MessageBox.Show("خطا در ذخیره کلید شناسه پیگیری"+ex.Message);
                return false;
            }
        }


        /// <summary>
        /// Copies the text of ssl\private.txt under the current directory into privatekey on every
        /// company row. It returns false and shows a message when the table has no rows.
        /// </summary>
        public static bool set_PrivateKey()  
        {

            try
            { 

                string[] ini = File.ReadAllLines(@"..\sales.ini");

                

                String cnnStr = @"Data Source=" + ini[0] + ";Initial Catalog=" + ini[1] + ";Integrated Security=True";
       
                using (SqlConnection conn = new SqlConnection(cnnStr))
                {
                    conn.Open();

                    using (SqlCommand sql = new SqlCommand("Update dbo.company set privatekey = @privatekey", conn))
                    {
                        // استفاده از SqlDbType برای تعیین نوع داده
                        sql.Parameters.Add("@privatekey", SqlDbType.NVarChar).Value = File.ReadAllText(Environment.CurrentDirectory + @"\ssl\private.txt");

                        // اجرای دستور و بررسی تعداد ردیف‌های تأثیر یافته
                        int rowsAffected = sql.ExecuteNonQuery();

                        // Because the UPDATE has no WHERE clause, zero rows means the company
                        // table is empty.
                        if (rowsAffected == 0)
                        {
                            MessageBox.Show("خطا در به‌روزرسانی کلید خصوصی: هیچ ردیفی یافت نشد.");
                            return false;
                        }
                    }
                }
                return true;
            }
            catch (FileNotFoundException)
            {
                MessageBox.Show("فایل کلید خصوصی یافت نشد.");
                return false;
            }
            catch (SqlException ex)
            {
                MessageBox.Show("خطا در اتصال به پایگاه داده یا اجرای دستور SQL: " + ex.Message);
                return false;
            }

        }



        /// <summary>
        /// Writes the API setting and client id to every company row, the same columns GetHead
        /// reads back.
        /// </summary>
        public static bool set_Setting(String moadianapi, String clientid)
        {

            try
            {
                string[] ini = File.ReadAllLines(@"..\sales.ini");

                String cnnStr = @"Data Source=" + ini[0] + ";Initial Catalog=" + ini[1] + ";Integrated Security=True";

                using SqlConnection conn = new SqlConnection(cnnStr);
                conn.Open();
                SqlCommand sql = new SqlCommand("Update dbo.company set moadianapi = @moadianapi,clientid = @clientid", conn);
                sql.Parameters.AddWithValue("@moadianapi", moadianapi);
                sql.Parameters.AddWithValue("@clientid", clientid);
                sql.ExecuteNonQuery();
                conn.Close();
                return true;

            }
            catch (Exception ex)
            {
                MessageBox.Show("خطا در ذخیره تنظیمات" + ex.Message);
                return false;
            }
        }


        /// <summary>
        /// Looks up the stored UID by salescode, not factorcode, and returns the first match's
        /// value as a string.
        /// </summary>
        public static String Getuid(String id)

        {
            try
            {

                DataTable Data = new DataTable();

                string[] ini = File.ReadAllLines(@"..\sales.ini");

                String cnnStr = @"Data Source=" + ini[0] + ";Initial Catalog=" + ini[1] + ";Integrated Security=True";


                SqlConnection conn = new SqlConnection(cnnStr);
                SqlDataAdapter da = new SqlDataAdapter("SELECT dbo.hfactor.moadianuid FROM dbo.hfactor  WHERE (dbo.hfactor.salescode = @id)", conn);
                da.SelectCommand.Parameters.AddWithValue("@id", (object)id ?? DBNull.Value);
                da.Fill(Data);
                conn.Close();
                // With no matching row, Rows[0] throws, the message is shown and null is returned.
                // A database NULL comes back as an empty string.
                return Data.Rows[0][0].ToString();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Getuid Error: " + ex);
                return null;
            }
        }

        /// <summary>
        /// Returns true only when a user row matches both the user code and the password exactly. A
        /// null argument becomes DBNull, which matches nothing and so gives false.
        /// </summary>
        public static bool Getuser(String uname, String pass)
        {
            try
            {

                DataTable Data = new DataTable();

                string[] ini = File.ReadAllLines(@"..\sales.ini");

                String cnnStr = @"Data Source=" + ini[0] + ";Initial Catalog=" + ini[1] + ";Integrated Security=True";


                SqlConnection conn = new SqlConnection(cnnStr);
                SqlDataAdapter da = new SqlDataAdapter("SELECT dbo.[user].usercode from dbo.[user] where usercode=@uname and password=@pass", conn);
                da.SelectCommand.Parameters.AddWithValue("@uname", (object)uname ?? DBNull.Value);
                da.SelectCommand.Parameters.AddWithValue("@pass", (object)pass ?? DBNull.Value);
                da.Fill(Data);
                conn.Close();
                if (Data.Rows.Count > 0) return true; else return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return false;
            }
        }

    }




}
