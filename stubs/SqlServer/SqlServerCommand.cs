// Stand-in for SQL Server: a command is logged and answered from the folder's XML files.
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServer
{
    public partial class SqlServerCommand : DbCommand
    {
        private readonly SqlServerParameterCollection _parameters = new SqlServerParameterCollection();

        public override string CommandText { get; set; }
        /// <summary>
        /// The timeout is only stored and nothing reads it, so a command here never times out,
        /// unlike SqlClient, which throws once the time runs out.
        /// </summary>
        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection { get; set; }
        protected override DbParameterCollection DbParameterCollection { get { return _parameters; } }
        protected override DbTransaction DbTransaction { get; set; }

        /// <summary>
        /// Cancel and Prepare do nothing here, while in SqlClient Cancel tries to stop a running
        /// command and Prepare makes a prepared form of it on the server.
        /// </summary>
        public override void Cancel() { }
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() { return new SqlServerParameter(); }

        /// <summary>Name of the answer file: the procedure, the first table after FROM/INTO/UPDATE, or the function a SELECT without FROM calls.</summary>
        public string NomeArquivo()
        {
            string texto = (CommandText ?? string.Empty).Trim();
            if (CommandType == CommandType.StoredProcedure)
                return Limpar(texto);
            Match m = Regex.Match(texto, @"\b(?:FROM|INTO|UPDATE)\s+([\[\]\w\.#@]+)", RegexOptions.IgnoreCase);
            if (m.Success)
                return Limpar(m.Groups[1].Value);
            Match exec = Regex.Match(texto, @"^\s*(?:EXEC(?:UTE)?\s+([\[\]\w\.]+)|SELECT\s+([\[\]\w]+\.[\[\]\w]+)\s*\()", RegexOptions.IgnoreCase);
            return exec.Success ? Limpar(exec.Groups[1].Success ? exec.Groups[1].Value : exec.Groups[2].Value) : null;
        }

        private static string Limpar(string nome)
        {
            nome = nome.Replace("[", "").Replace("]", "");
            int ponto = nome.LastIndexOf('.');
            return ponto >= 0 ? nome.Substring(ponto + 1) : nome;
        }

        private SqlServerConnection Conexao
        {
            get
            {
                var conexao = DbConnection as SqlServerConnection;
                if (conexao == null || conexao.State != ConnectionState.Open)
                    throw new InvalidOperationException("SQL Server stand-in: the command needs an open connection");
                return conexao;
            }
        }

        /// <summary>Logs the command and returns the answer tables (empty DataSet when no file).</summary>
        internal DataSet Executar()
        {
            SqlServerConnection conexao = Conexao;
            var linha = new StringBuilder();
            linha.Append(CommandType == CommandType.StoredProcedure ? "EXEC " : "SQL ").Append(CommandText);
            foreach (DbParameter p in _parameters)
            {
                if (p.Direction == ParameterDirection.Output || p.Direction == ParameterDirection.ReturnValue)
                    linha.Append(" | ").Append(p.ParameterName).Append(" OUTPUT");
                else
                    linha.Append(" | ").Append(p.ParameterName).Append('=').Append(Texto(p.Value));
            }
            conexao.Registrar(linha.ToString().Replace("\r", " ").Replace("\n", " "));

            var ds = new DataSet();
            string nome = NomeArquivo();
            if (nome != null)
            {
                string arquivo = Path.Combine(conexao.Pasta, nome + ".xml");
                if (File.Exists(arquivo))
                    ds.ReadXml(arquivo, XmlReadMode.ReadSchema);
            }

            // Output parameters take the same-named column of the first row of the last table.
            DataTable ultima = ds.Tables.Count > 0 ? ds.Tables[ds.Tables.Count - 1] : null;
            foreach (DbParameter p in _parameters)
            {
                if (p.Direction == ParameterDirection.Input)
                    continue;
                string coluna = p.ParameterName.TrimStart('@');
                if (ultima != null && ultima.Rows.Count > 0 && ultima.Columns.Contains(coluna))
                    p.Value = ultima.Rows[0][coluna];
            }
            return ds;
        }

        private static string Texto(object valor)
        {
            if (valor == null)
                return "";
            if (valor == DBNull.Value)
                return "NULL";
            if (valor is DateTime d)
                return d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            if (valor is byte[] b)
                return "0x" + BitConverter.ToString(b).Replace("-", "");
            return Convert.ToString(valor, CultureInfo.InvariantCulture);
        }

        public override int ExecuteNonQuery()
        {
            DataSet ds = Executar();
            // Gives the row count of the first answer table, or -1 when there is none, whereas
            // SqlClient gives the rows that an INSERT, UPDATE or DELETE changed.
            return ds.Tables.Count > 0 ? ds.Tables[0].Rows.Count : -1;
        }

        public override object ExecuteScalar()
        {
            DataSet ds = Executar();
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 && ds.Tables[0].Columns.Count > 0)
                return ds.Tables[0].Rows[0][0];
            return null;
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            DataSet ds = Executar();
            if (ds.Tables.Count == 0)
                ds.Tables.Add(new DataTable());
            return ds.CreateDataReader();
        }
    }

    public partial class SqlServerDataAdapter : DbDataAdapter
    {
        public SqlServerDataAdapter() { }
        public SqlServerDataAdapter(DbCommand selectCommand) { SelectCommand = selectCommand; }
    }
}
