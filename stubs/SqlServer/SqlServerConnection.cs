// Stand-in for SQL Server: the connection names the folder holding the answer files and commands.log.
using System;
using System.Data;
using System.Data.Common;
using System.IO;

namespace SqlServer
{
    public partial class SqlServerConnection : DbConnection
    {
        private string _connectionString = string.Empty;
        private ConnectionState _state = ConnectionState.Closed;
        private string _database = string.Empty;

        public SqlServerConnection() { }
        public SqlServerConnection(string connectionString) { ConnectionString = connectionString; }

        public override string ConnectionString
        {
            get { return _connectionString; }
            set { _connectionString = value ?? string.Empty; }
        }

        /// <summary>
        /// Folder from "Data Source=" (or "Server="); "|DataDirectory|" is the application domain's
        /// DataDirectory, as with SqlClient's file names.
        /// </summary>
        public string Pasta
        {
            get
            {
                var builder = new DbConnectionStringBuilder { ConnectionString = _connectionString };
                object valor;
                if (builder.TryGetValue("Data Source", out valor) || builder.TryGetValue("Server", out valor))
                    return Convert.ToString(valor).Replace("|DataDirectory|", Convert.ToString(AppDomain.CurrentDomain.GetData("DataDirectory")));
                return string.Empty;
            }
        }

        public override string Database
        {
            get
            {
                if (!string.IsNullOrEmpty(_database))
                    return _database;
                var builder = new DbConnectionStringBuilder { ConnectionString = _connectionString };
                object valor;
                return builder.TryGetValue("Initial Catalog", out valor) ? Convert.ToString(valor) : string.Empty;
            }
        }

        public override string DataSource { get { return Pasta; } }
        /// <summary>
        /// A fixed text, where SqlClient gives the server's version string.
        /// </summary>
        public override string ServerVersion { get { return "stand-in"; } }
        public override ConnectionState State { get { return _state; } }

        public override void ChangeDatabase(string databaseName) { _database = databaseName; }

        /// <summary>
        /// Only checks that the folder exists, where SqlClient logs in to a server and throws
        /// SqlException on failure.
        /// </summary>
        public override void Open()
        {
            if (!Directory.Exists(Pasta))
                throw new InvalidOperationException("SQL Server stand-in: folder not found: '" + Pasta + "'");
            _state = ConnectionState.Open;
        }

        public override void Close() { _state = ConnectionState.Closed; }

        /// <summary>
        /// Allows a second open transaction, which SqlClient refuses because it has no parallel
        /// transactions.
        /// </summary>
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            if (_state != ConnectionState.Open)
                throw new InvalidOperationException("SQL Server stand-in: connection is not open");
            return new SqlServerTransaction(this, isolationLevel);
        }

        protected override DbCommand CreateDbCommand() { return new SqlServerCommand { Connection = this }; }

        /// <summary>Appends one line to commands.log.</summary>
        internal void Registrar(string linha)
        {
            lock (typeof(SqlServerConnection))
            {
                File.AppendAllText(Path.Combine(Pasta, "commands.log"), linha + Environment.NewLine);
            }
        }
    }

    public partial class SqlServerTransaction : DbTransaction
    {
        private readonly SqlServerConnection _connection;
        private readonly IsolationLevel _isolationLevel;

        internal SqlServerTransaction(SqlServerConnection connection, IsolationLevel isolationLevel)
        {
            _connection = connection;
            _isolationLevel = isolationLevel;
            _connection.Registrar("BEGIN TRANSACTION");
        }

        public override IsolationLevel IsolationLevel { get { return _isolationLevel; } }
        protected override DbConnection DbConnection { get { return _connection; } }
        /// <summary>
        /// Each call only logs a line, even after the transaction has ended, where SqlClient
        /// throws.
        /// </summary>
        public override void Commit() { _connection.Registrar("COMMIT"); }
        public override void Rollback() { _connection.Registrar("ROLLBACK"); }
    }
}
