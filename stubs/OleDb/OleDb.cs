// Stand-in for System.Data.OleDb and Jet 4.0: hands the work on to Debian's mdbtools.
using System.Data.Common;
using System.Diagnostics;

namespace System.Data.OleDb
{
    public static class OleDbSchemaGuid
    {
        public static readonly Guid Tables;
    }

    public class OleDbConnection
    {
        internal readonly string File;

        public OleDbConnection(string connectionString)
        {
            File = new DbConnectionStringBuilder { ConnectionString = connectionString }["Data Source"].ToString();
        }

        public void Open()
        {
            Run("mdb-ver", File);
        }

        /// <summary>
        /// Empty here; the real Close releases the connection.
        /// </summary>
        public void Close()
        {
        }

        /// <summary>
        /// Ignores both arguments and gives only TABLE_NAME; the real method filters by
        /// restrictions and adds TABLE_TYPE and more.
        /// </summary>
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            var table = new DataTable();
            table.Columns.Add("TABLE_NAME");
            foreach (string name in Run("mdb-tables", "-1", File).Split('\n', StringSplitOptions.RemoveEmptyEntries))
            {
                table.Rows.Add(name);
            }
            return table;
        }

        internal static string Run(string command, params string[] arguments)
        {
            var start = new ProcessStartInfo(command, arguments) { RedirectStandardOutput = true, RedirectStandardError = true };
            using var process = Process.Start(start);
            var error = process.StandardError.ReadToEndAsync();
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            if (process.ExitCode != 0)
            {
                throw new InvalidOperationException(error.Result);
            }
            return output;
        }
    }

    public class OleDbDataAdapter
    {
        private const string DateFormat = "%m/%d/%Y %H:%M:%S";
        private readonly string sql;
        private readonly OleDbConnection connection;

        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
        {
            sql = selectCommandText;
            connection = selectConnection;
        }

        /// <summary>
        /// Runs no SQL but exports the bracketed table, all columns as text, unlike the real
        /// adapter.
        /// </summary>
        public void Fill(DataSet dataSet)
        {
            string name = sql[(sql.IndexOf('[') + 1)..^1].Replace("]]", "]");
            string[] records = OleDbConnection.Run("mdb-export", "-Q", "-d", "\x1f", "-R", "\x1e", "-b", "hex",
                "-D", DateFormat, "-T", DateFormat, connection.File, name).Split('\x1e');
            DataTable table = dataSet.Tables.Add();
            foreach (string column in records[0].Split('\x1f'))
            {
                table.Columns.Add(column);
            }
            for (int i = 1; i < records.Length - 1; i++)
            {
                table.Rows.Add(records[i].Split('\x1f'));
            }
        }
    }
}
