// Stand-in for Mono.Data.Sqlite, the SQLite ADO.NET provider that Unity ships: the game opens its
// databases with `new Mono.Data.Sqlite.SqliteConnection("URI=file:" + path)` and then works through
// the System.Data interfaces. The connection is handed on to Microsoft.Data.Sqlite; only the
// Mono-style connection string is read here, and a close is logged.
namespace Mono.Data.Sqlite
{
    public class SqliteConnection : Microsoft.Data.Sqlite.SqliteConnection
    {
        public SqliteConnection(string connectionString)
            : base(ToDataSource(connectionString))
        {
        }

        // "URI=file:PATH" (Mono) becomes "Data Source=PATH"; other strings pass unchanged.
        static string ToDataSource(string connectionString)
        {
            const string uri = "URI=file:";
            if (connectionString != null && connectionString.StartsWith(uri, System.StringComparison.OrdinalIgnoreCase))
            {
                var builder = new Microsoft.Data.Sqlite.SqliteConnectionStringBuilder();
                builder.DataSource = connectionString.Substring(uri.Length);
                return builder.ToString();
            }
            return connectionString;
        }

        // A closed database is logged, so a run shows when the game lets go of its files.
        public override void Close()
        {
            bool open = State == System.Data.ConnectionState.Open;
            base.Close();
            if (open) UnityEngine.Debug.Log("SQLite: " + System.IO.Path.GetFileName(DataSource) + " closed");
        }
    }
}
