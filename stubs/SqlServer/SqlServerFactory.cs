// Stand-in for SQL Server (plain stand-in): an ADO.NET provider that takes
// the place of the invariant name "System.Data.SqlClient". Connection string "Data Source=<folder>".
// Every command is appended to <folder>/commands.log; a query answers with the tables of
// <folder>/<procedure>.xml (DataSet XML with schema), a text command with the file named after the
// first table after FROM/INTO/UPDATE; no file: no rows. No SQL is interpreted.
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;

namespace SqlServer
{
    public sealed partial class SqlServerFactory : DbProviderFactory
    {
        public const string InvariantName = "System.Data.SqlClient";

        // DbProviderFactories.GetFactory reads this static field.
        public static readonly SqlServerFactory Instance = new SqlServerFactory();

        public override DbConnection CreateConnection() { return new SqlServerConnection(); }
        public override DbCommand CreateCommand() { return new SqlServerCommand(); }
        public override DbParameter CreateParameter() { return new SqlServerParameter(); }
        public override DbDataAdapter CreateDataAdapter() { return new SqlServerDataAdapter(); }
        public override DbConnectionStringBuilder CreateConnectionStringBuilder() { return new DbConnectionStringBuilder(); }

        /// <summary>
        /// Points the System.Data.SqlClient row of DbProviderFactories' provider table at this
        /// factory (Mono rebuilds its built-in rows after reading the configuration, so the row is
        /// changed in place). Call once before the product code asks for the provider.
        /// </summary>
        public static void Registrar()
        {
            DbProviderFactories.GetFactoryClasses();
            FieldInfo campo = typeof(DbProviderFactories).GetField("_providerTable", BindingFlags.NonPublic | BindingFlags.Static);
            DataTable tabela = campo != null ? campo.GetValue(null) as DataTable : null;
            if (tabela == null)
                throw new InvalidOperationException("DbProviderFactories._providerTable not found");
            lock (tabela)
            {
                foreach (DataColumn coluna in tabela.Columns)
                    coluna.ReadOnly = false;
                DataRow linha = tabela.Rows.Cast<DataRow>().FirstOrDefault(r => string.Equals(Convert.ToString(r["InvariantName"]), InvariantName, StringComparison.OrdinalIgnoreCase));
                if (linha == null)
                {
                    linha = tabela.NewRow();
                    linha["InvariantName"] = InvariantName;
                    linha["Name"] = "SqlClient Data Provider";
                    linha["Description"] = ".Net Framework Data Provider for SqlServer";
                    tabela.Rows.Add(linha);
                }
                linha["AssemblyQualifiedName"] = typeof(SqlServerFactory).AssemblyQualifiedName;
                tabela.AcceptChanges();
            }
        }
    }
}
