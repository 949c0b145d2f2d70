/*
 * Exposes an in-memory sequence of objects as a forward-only IDataReader, so code that consumes
 * data readers can read plain objects. Each element of the sequence is a row and each public
 * instance property of T is a column. The constructor captures the properties and a
 * name-to-ordinal map once, and every getter reads the current element through reflection. Callers
 * advance with Read before reading values, and disposing the reader disposes the underlying
 * enumerator.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace SyvaVia.BLL_GLOBAL
{
    public sealed class ObjectDataReader<T> : IDataReader
    {
        private readonly IEnumerator<T> _enumerator;
        /// <summary>
        /// Public instance properties of T, read once. Their positions in this array are the column
        /// ordinals, so column order is the order reflection returns them in.
        /// </summary>
        private readonly System.Reflection.PropertyInfo[] _properties;
        /// <summary>
        /// Case-insensitive name-to-ordinal map. If T has two properties whose names differ only by
        /// case, ToDictionary throws ArgumentException in the constructor.
        /// </summary>
        private readonly Dictionary<string, int> _ordinalLookup;
        private bool _isDisposed;

        public ObjectDataReader(IEnumerable<T> data)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            // The enumerator is taken here but not advanced, so Read must be called before the
            // first row's values exist.
            _enumerator = data.GetEnumerator();
            _properties = typeof(T).GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
            _ordinalLookup = _properties.Select((p, i) => new { p.Name, Index = i })
                                       .ToDictionary(x => x.Name, x => x.Index, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Each call moves to the next element and returns false once the sequence is exhausted.
        /// </summary>
        public bool Read()
        {
            if (_isDisposed) throw new ObjectDisposedException(nameof(ObjectDataReader<T>));
            return _enumerator.MoveNext();
        }

        public int FieldCount => _properties.Length;

        public object GetValue(int ordinal)
        {
            ValidateOrdinal(ordinal);
            // Null property values come back as DBNull.Value, which IsDBNull relies on.
            return _properties[ordinal].GetValue(_enumerator.Current) ?? DBNull.Value;
        }

        public string GetName(int ordinal)
        {
            ValidateOrdinal(ordinal);
            return _properties[ordinal].Name;
        }

        public int GetOrdinal(string name)
        {
            if (_isDisposed) throw new ObjectDisposedException(nameof(ObjectDataReader<T>));
            if (name == null) throw new ArgumentNullException(nameof(name));

            // The lookup ignores case, so "nome" and "Nome" resolve to the same ordinal. Unknown
            // names throw IndexOutOfRangeException.
            if (_ordinalLookup.TryGetValue(name, out int ordinal)) return ordinal;
            throw new IndexOutOfRangeException($"Column '{name}' not found.");
        }

        public Type GetFieldType(int ordinal)
        {
            ValidateOrdinal(ordinal);
            Type type = _properties[ordinal].PropertyType;
            // Nullable wrappers are unwrapped: an int? property reports Int32, matching DataType
            // in GetSchemaTable.
            return Nullable.GetUnderlyingType(type) ?? type;
        }

        public object this[int ordinal] => GetValue(ordinal);
        public object this[string name] => GetValue(GetOrdinal(name));

        /// <summary>
        /// Calling this more than once does nothing extra. After the first call, Read, GetOrdinal
        /// and every ordinal-based getter throw ObjectDisposedException; Close and IsClosed share
        /// the same flag.
        /// </summary>
        public void Dispose()
        {
            if (!_isDisposed)
            {
                _enumerator.Dispose();
                _isDisposed = true;
            }
        }

        public void Close() => Dispose();
        public bool IsClosed => _isDisposed;

        // Metadados
        public int Depth => 0;

        /// <summary>
        /// Only one result set exists, so there is never a next one.
        /// </summary>
        public bool NextResult() => false;

        public int RecordsAffected => -1;

        public DataTable GetSchemaTable()
        {
            DataTable schemaTable = new DataTable();
            schemaTable.Columns.Add("ColumnName", typeof(string));
            schemaTable.Columns.Add("ColumnOrdinal", typeof(int));
            schemaTable.Columns.Add("DataType", typeof(Type));
            schemaTable.Columns.Add("AllowDBNull", typeof(bool));

            for (int i = 0; i < _properties.Length; i++)
            {
                var prop = _properties[i];
                DataRow row = schemaTable.NewRow();
                row["ColumnName"] = prop.Name;
                row["ColumnOrdinal"] = i;
                row["DataType"] = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
                // AllowDBNull is true for reference types and Nullable<T>: string and int? give
                // true, int gives false.
                row["AllowDBNull"] = !prop.PropertyType.IsValueType ||
                                    Nullable.GetUnderlyingType(prop.PropertyType) != null;
                schemaTable.Rows.Add(row);
            }

            return schemaTable;
        }

        // Métodos tipados
        public bool GetBoolean(int ordinal) => Convert.ToBoolean(GetValue(ordinal));
        public byte GetByte(int ordinal) => Convert.ToByte(GetValue(ordinal));
        public char GetChar(int ordinal) => Convert.ToChar(GetValue(ordinal));
        public DateTime GetDateTime(int ordinal) => Convert.ToDateTime(GetValue(ordinal));
        public decimal GetDecimal(int ordinal) => Convert.ToDecimal(GetValue(ordinal));
        public double GetDouble(int ordinal) => Convert.ToDouble(GetValue(ordinal));
        public float GetFloat(int ordinal) => Convert.ToSingle(GetValue(ordinal));
        /// <summary>
        /// Guid is cast rather than converted, so a DBNull or non-Guid value throws
        /// InvalidCastException; the other getters follow Convert's conversion rules.
        /// </summary>
        public Guid GetGuid(int ordinal) => (Guid)GetValue(ordinal);
        public short GetInt16(int ordinal) => Convert.ToInt16(GetValue(ordinal));
        public int GetInt32(int ordinal) => Convert.ToInt32(GetValue(ordinal));
        public long GetInt64(int ordinal) => Convert.ToInt64(GetValue(ordinal));
        public string GetString(int ordinal) => Convert.ToString(GetValue(ordinal));

        public int GetValues(object[] values)
        {
            if (values == null) throw new ArgumentNullException(nameof(values));
            // Copies only as many values as both the array and the row hold: a 3-slot array with 5
            // properties fills 3 and returns 3.
            int count = Math.Min(values.Length, _properties.Length);
            for (int i = 0; i < count; i++) values[i] = GetValue(i);
            return count;
        }

        public bool IsDBNull(int ordinal)
        {
            ValidateOrdinal(ordinal);
            // Compares against the DBNull.Value that GetValue substitutes for null.
            return GetValue(ordinal) == DBNull.Value;
        }

        /// <summary>
        /// Chunked byte and character reads and nested readers are not supported.
        /// </summary>
        public long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
            => throw new NotSupportedException();

        public long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
            => throw new NotSupportedException();

        public IDataReader GetData(int ordinal) => throw new NotSupportedException();

        public string GetDataTypeName(int ordinal)
        {
            ValidateOrdinal(ordinal);
            return this.GetFieldType(ordinal).Name;
        }

        /// <summary>
        /// Shared guard for ordinal-based members. Disposal is checked before range, and valid
        /// ordinals run from 0 to FieldCount - 1.
        /// </summary>
        private void ValidateOrdinal(int ordinal)
        {
            if (_isDisposed) throw new ObjectDisposedException(nameof(ObjectDataReader<T>));
            if (ordinal < 0 || ordinal >= _properties.Length)
                throw new IndexOutOfRangeException($"Invalid ordinal: {ordinal}");
        }
    }
}
