// Stand-in for SQL Server: command parameters.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace SqlServer
{
    public partial class SqlServerParameter : DbParameter
    {
        public override DbType DbType { get; set; } = DbType.String;
        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; } = string.Empty;
        public override int Size { get; set; }
        public override string SourceColumn { get; set; } = string.Empty;
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;
        public override object Value { get; set; }
        /// <summary>
        /// DbType stays String unless it is set, where SqlClient infers it from Value when it is
        /// not set.
        /// </summary>
        public override void ResetDbType() { DbType = DbType.String; }
    }

    public partial class SqlServerParameterCollection : DbParameterCollection
    {
        private readonly List<DbParameter> _itens = new List<DbParameter>();

        public override int Count { get { return _itens.Count; } }
        public override object SyncRoot { get { return ((ICollection)_itens).SyncRoot; } }

        /// <summary>
        /// Takes null, any DbParameter and one already in another collection, where SqlClient
        /// throws for each.
        /// </summary>
        public override int Add(object value) { _itens.Add((DbParameter)value); return _itens.Count - 1; }
        public override void AddRange(Array values) { foreach (object v in values) Add(v); }
        public override void Clear() { _itens.Clear(); }
        public override bool Contains(object value) { return _itens.Contains((DbParameter)value); }
        public override bool Contains(string value) { return IndexOf(value) >= 0; }
        public override void CopyTo(Array array, int index) { ((ICollection)_itens).CopyTo(array, index); }
        public override IEnumerator GetEnumerator() { return _itens.GetEnumerator(); }
        public override int IndexOf(object value) { return _itens.IndexOf((DbParameter)value); }
        public override int IndexOf(string parameterName)
        {
            return _itens.FindIndex(p => string.Equals(p.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase));
        }
        public override void Insert(int index, object value) { _itens.Insert(index, (DbParameter)value); }
        public override void Remove(object value) { _itens.Remove((DbParameter)value); }
        public override void RemoveAt(int index) { _itens.RemoveAt(index); }
        public override void RemoveAt(string parameterName) { RemoveAt(IndexOf(parameterName)); }
        protected override DbParameter GetParameter(int index) { return _itens[index]; }
        /// <summary>
        /// A missing name gives null here, while SqlClient's indexer throws
        /// IndexOutOfRangeException.
        /// </summary>
        protected override DbParameter GetParameter(string parameterName)
        {
            int i = IndexOf(parameterName);
            return i >= 0 ? _itens[i] : null;
        }
        protected override void SetParameter(int index, DbParameter value) { _itens[index] = value; }
        protected override void SetParameter(string parameterName, DbParameter value) { _itens[IndexOf(parameterName)] = value; }
    }
}
