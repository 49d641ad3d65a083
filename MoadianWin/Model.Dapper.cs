/*
 * Static data access over Dapper. Each method opens its own connection from Connect.DB inside a
 * using and disposes it on return, so no connection is shared between calls.
 */
using Dapper;
using System.Data;
using System.Linq;

namespace Moadian_Win
{
    class Model
    {
        public static DataTable GetHead()
        {
            using var cn = Connect.DB();
            var re =  cn.Query<DataTable>("select * from head");
            return null;
        }
        public static DataTable GetFactors()
        {
            using var cn = Connect.DB();
            return null;

        }
        public static DataTable Getbody(string id , string factortype)
        {
            using var cn = Connect.DB();
            return null;

        }
        public static bool set_Uid(string id, string uid)
        {
            using var cn = Connect.DB();
            // Dapper binds @uid and @id from the anonymous object instead of pasting the values
            // into the SQL.
            cn.Execute("update Head set Uid = @uid where id = @id", new { uid, id });
            return true;
        }
        public static bool set_PrivateKey()
        {
            using var cn = Connect.DB();
            // The statement has no where clause, so every Setting row gets the same PrivateKey and
            // PublicKey values, both taken from Program.
            cn.Execute("update [Setting]  set PrivateKey = @PrivateKey , PublicKey = @PublicKey", new { PrivateKey = Program.PrivateKey, PublicKey = Program.PublicKey });
            return true;
        }
        public static bool set_Setting(string moadianapi , string clientid)
        {
            using var cn = Connect.DB();
            cn.Execute("update [Setting]  set  moadianapi = @moadianapi , clientid = @clientid", new { moadianapi, clientid });
            return true;
        }
        public static string Getuid(string  id)
        {
            using var cn = Connect.DB();
            string sql_1 = "select Uid from head where id = @id";
            // QuerySingle throws unless exactly one row matches, so an unknown or repeated id ends
            // in an exception rather than a null uid.
            var re =  cn.QuerySingle<string>(sql_1, new { id });
            return re;
        }
        public static bool Getuser(string uname, string pass)
        {
            using var cn = Connect.DB();
            string sql_1 = "select count(*) as  c  from users where username = @uname and pwd = @pass";
            // count(*) always yields exactly one row, so QuerySingle gets its single value, and
            // two matching users still count as a match.
            var c= cn.QuerySingle<int>(sql_1, new { uname, pass });
            if (c> 0) 
            {
                return true;
            }
            else return false;
        }
    }
}
