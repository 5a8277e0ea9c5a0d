// Stand-in for the CMS core's SQLHandler, which is not part of this project: it runs the named
// stored procedure on MariaDB through MySqlConnector, with a new connection per call. The connection
// string comes from the environment variable POLLING_CONNECTION, else the local database that
// setup-db.sh creates.
using System;
using System.Collections.Generic;
using System.Data;
using MySqlConnector;
namespace FentaTix.Web.Utilities
{
    public class SQLHandler
    {
        private static readonly string connectionString = Environment.GetEnvironmentVariable("POLLING_CONNECTION")
            ?? "Server=localhost;Database=polling;User ID=polling;Password=polling";

        public T ExecuteAsScalar<T>(string procedure, List<KeyValuePair<string, object>> parameters)
        {
            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                object value = CreateCommand(conn, procedure, parameters).ExecuteScalar();
                return value == null ? default(T) : (T)value;
            }
        }

        public void ExecuteNonQuery(string procedure, List<KeyValuePair<string, object>> parameters)
        {
            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                CreateCommand(conn, procedure, parameters).ExecuteNonQuery();
            }
        }

        public DataSet ExecuteAsDataSet(string procedure, List<KeyValuePair<string, object>> parameters)
        {
            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                DataSet ds = new DataSet();
                new MySqlDataAdapter(CreateCommand(conn, procedure, parameters)).Fill(ds);
                return ds;
            }
        }

        private static MySqlCommand CreateCommand(MySqlConnection conn, string procedure, List<KeyValuePair<string, object>> parameters)
        {
            conn.Open();
            MySqlCommand cmd = new MySqlCommand(procedure, conn);
            cmd.CommandType = CommandType.StoredProcedure;
            foreach (KeyValuePair<string, object> param in parameters)
            {
                cmd.Parameters.AddWithValue(param.Key, param.Value);
            }
            return cmd;
        }
    }
}
