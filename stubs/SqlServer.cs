// A plain stand-in for SQL Server, the host of the CLR procedures, which these machines lack.
// One SQLite in-memory database, kept open for the process, is the server's database: every
// connection string reaches it. Publish does the host's part: it runs an assembly's embedded .sql
// scripts and makes each of its public static [SqlProcedure] methods a stored procedure.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace Microsoft.SqlServer.Server
{
    public class SqlProcedureAttribute : Attribute
    {
    }

    public static class SqlContext
    {
        public static SqlPipe Pipe { get; } = new SqlPipe();
    }

    public class SqlPipe
    {
        internal DataTable Sent;

        public void ExecuteAndSend(SqlCommand command)
        {
            Sent = new DataTable();
            Sent.Load(command.ExecuteReader());
        }
    }

    public static class SqlServer
    {
        internal static readonly SqliteConnection Database = new SqliteConnection("Data Source=:memory:");
        internal static readonly Dictionary<string, MethodInfo> Procedures = new Dictionary<string, MethodInfo>();

        static SqlServer() => Database.Open();

        public static void Publish(Assembly assembly)
        {
            foreach (var name in assembly.GetManifestResourceNames().Where(n => n.EndsWith(".sql")))
            {
                using var reader = new StreamReader(assembly.GetManifestResourceStream(name));
                using var command = new SqlCommand(reader.ReadToEnd(), new SqlConnection());
                command.ExecuteNonQuery();
            }
            foreach (var method in assembly.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static)))
                if (method.IsDefined(typeof(SqlProcedureAttribute)))
                    Procedures[method.Name] = method;
        }
    }
}

namespace System.Data.SqlClient
{
    using Microsoft.SqlServer.Server;

    public class SqlConnection : IDisposable
    {
        public SqlConnection() { }
        /// <summary>
        /// The connection string is ignored and Open does nothing, unlike SqlClient, which connects
        /// to the named server; every command here runs on the one in-memory SQLite database.
        /// </summary>
        public SqlConnection(string connectionString) { }
        public void Open() { }
        public void Close() { }
        public void Dispose() { }
    }

    public class SqlCommand : IDisposable
    {
        private readonly SqliteCommand command = SqlServer.Database.CreateCommand();

        public SqlCommand() { }

        public SqlCommand(string cmdText, SqlConnection connection) => CommandText = cmdText;

        public string CommandText { get; set; }
        public CommandType CommandType { get; set; }
        public SqliteParameterCollection Parameters => command.Parameters;

        public DbDataReader ExecuteReader()
        {
            if (CommandType != CommandType.StoredProcedure)
            {
                // This stub removes each bracketed name followed by a dot and each IDENTITY(n, n)
                // before running the text on SQLite, whereas SqlClient sends the text unchanged.
                command.CommandText = Regex.Replace(CommandText, @"\[\w+\]\.|IDENTITY\(\d+,\s*\d+\)", "");
                return command.ExecuteReader();
            }
            // Each argument is the value added under "@" plus the CLR method's parameter name, and
            // a missing one throws.
            var method = SqlServer.Procedures[CommandText];
            var arguments = method.GetParameters()
                .Select(p => Convert.ChangeType(Parameters["@" + p.Name].Value, p.ParameterType)).ToArray();
            SqlContext.Pipe.Sent = new DataTable();
            method.Invoke(null, BindingFlags.DoNotWrapExceptions, null, arguments, null);
            return SqlContext.Pipe.Sent.CreateDataReader();
        }

        public int ExecuteNonQuery()
        {
            using var reader = ExecuteReader();
            return reader.RecordsAffected;
        }

        public void Dispose() => command.Dispose();
    }
}
