// Stand-in for System.Data.SqlClient: SQL Server (and Windows authentication) can't be had off
// Windows. Only what Model calls, handed to SQLite through Mono.Data.Sqlite: the file
// <Initial Catalog>.db in the current folder, attached as schema dbo.
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlClient
{
    public class SqlException : DbException
    {
        public SqlException(Exception e) : base(e.Message, e) { }
    }

    public class SqlConnection : IDisposable
    {
        internal readonly SqliteConnection Db = new SqliteConnection("Data Source=:memory:");
        readonly string file;

        public SqlConnection(string cnnStr) => file = Regex.Match(cnnStr, "Initial Catalog=([^;]*)").Groups[1].Value + ".db";

        public void Open()
        {
            if (Db.State == ConnectionState.Open) return;
            Db.Open();
            var attach = new SqlCommand("ATTACH @file AS dbo", this);
            attach.Parameters.AddWithValue("@file", Path.GetFullPath(file));
            attach.ExecuteNonQuery();
        }

        public void Close() => Db.Close();
        public void Dispose() => Db.Dispose();
    }

    public class SqlCommand : IDisposable
    {
        internal readonly SqliteCommand Cmd;
        readonly SqlConnection conn;

        // SQL Server joins strings with +; SQLite with ||.
        public SqlCommand(string sql, SqlConnection conn)
        {
            this.conn = conn;
            // Unlike SqlClient, which sends the text as written, this stub rewrites a + that sits
            // beside a quoted literal into ||.
            Cmd = new SqliteCommand(Regex.Replace(sql, @"\+\s*(?=')|(?<=')\s*\+", "||"), conn.Db);
        }

        public SqliteParameterCollection Parameters => Cmd.Parameters;

        public int ExecuteNonQuery() => Run(() => Cmd.ExecuteNonQuery());

        internal T Run<T>(Func<T> work)
        {
            try
            {
                // A real SqlCommand throws on a closed connection, whereas this stub opens it
                // itself.
                conn.Open();
                return work();
            }
            catch (SqliteException e)
            {
                throw new SqlException(e);
            }
        }

        public void Dispose() => Cmd.Dispose();
    }

    public class SqlDataAdapter
    {
        public SqlDataAdapter(string sql, SqlConnection conn) => SelectCommand = new SqlCommand(sql, conn);

        public SqlCommand SelectCommand { get; }

        public int Fill(DataTable table) => SelectCommand.Run(() => new SqliteDataAdapter(SelectCommand.Cmd).Fill(table));
    }

    public static class SqlParameterCollectionExtensions
    {
        public static SqliteParameter Add(this SqliteParameterCollection parameters, string name, SqlDbType type) =>
            parameters.Add(name, DbType.String);
    }
}
