/*
 * Copies each table of type TABLE in the Access database named by the first argument into its own
 * semicolon-separated .csv file in the directory named by the second. Each table is read whole
 * with SELECT * and written one line per row.
 */
using System;
using System.Data.OleDb;
using System.Data;
using System.IO;

namespace MDBtoCSB
{
    class Program
    {
        static void Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("Not enouth arguments passed example : MDBtoCSv.exe srcMDB dstDirectory");
                return;
            }
            string srcMDB = args[0];
            string dstDirectory = args[1];

            string connectionStringAccess = @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + srcMDB + ";Jet OLEDB:Database Password=MyDbPassword";
            OleDbConnection myAccessConn2 = new OleDbConnection(connectionStringAccess);
            myAccessConn2.Open();
            // The fourth restriction filters on table type, so views and system tables are left
            // out.
            DataTable schemaTable = myAccessConn2.GetOleDbSchemaTable(OleDbSchemaGuid.Tables,
                     new object[] { null, null, null, "TABLE" });
            myAccessConn2.Close();

            for (int i = 0; i < schemaTable.Rows.Count; i++)
            {
                Console.WriteLine("TablesFound:");
                Console.WriteLine(schemaTable.Rows[i]["TABLE_NAME"].ToString());

                DataSet ds = new DataSet();
                // Doubling any ] keeps a table name that contains ] inside its bracket quotes.
                String StrSql = "SELECT * FROM [" + schemaTable.Rows[i]["TABLE_NAME"].ToString().Replace("]", "]]") + "]";
                OleDbDataAdapter oleDa = new OleDbDataAdapter(StrSql, myAccessConn2);
                myAccessConn2.Open();
                oleDa.Fill(ds);
                myAccessConn2.Close();

                // Append mode means a second run adds rows after those already in the file.
                var csv = File.Open(Path.Combine(dstDirectory, schemaTable.Rows[i]["TABLE_NAME"].ToString() + ".csv"), FileMode.Append, FileAccess.Write);
                var writer = new StreamWriter(csv);

                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    string chaine = "";
                    for (int j = 0; j < ds.Tables[0].Columns.Count; j++)
                    {                        
                        // An empty value is written as a single space, so its field reads " ;"
                        // rather than ";".
                        if (row[j].ToString()== "") 
                            chaine = chaine + " ";
                        // A value holding ;, a quote, CR or LF is quoted with inner quotes
                        // doubled, so a"b becomes "a""b". Every field, the last included, ends
                        // with ;.
                        chaine = chaine + (row[j].ToString().AsSpan().ContainsAny(";\"\r\n") ? '"' + row[j].ToString().Replace("\"", "\"\"") + '"' : row[j]) + ";";

                    }
                        writer.WriteLine(chaine);
                }
                writer.Close();
                ds.Clear();
                //Libérer la mémoire occupée par l'objet ds
            }
        }
    }
}
