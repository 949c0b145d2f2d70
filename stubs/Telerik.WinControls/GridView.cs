// Replacement for Telerik's RadGridView (Telerik.WinControls.GridView): the grid is a Windows Forms
// DataGridView; the Telerik column types are DataGridViewColumns, rows and cells are reached through
// Telerik-shaped wrappers (GridViewRowInfo, GridViewCellInfo) and the grid's events are raised with the
// Telerik argument types.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Telerik.WinControls.Data;
using Telerik.WinControls.Enumerations;

namespace Telerik.Collections.Generic
{
    public partial class NotifyCollection<T> : System.Collections.ObjectModel.Collection<T>
    {
        public void AddRange(IEnumerable<T> items) { foreach (T item in items) Add(item); }
    }
}

namespace Telerik.WinControls.Data
{
    public partial class SortDescriptor
    {
        public SortDescriptor() { }
        public SortDescriptor(string propertyName, ListSortDirection direction) { PropertyName = propertyName; Direction = direction; }
        public string PropertyName { get; set; }
        public ListSortDirection Direction { get; set; }
    }
}

namespace Telerik.WinControls.UI
{
    public enum SystemRowPosition { Top, Bottom }
    public enum RadSortOrder { None, Ascending, Descending }

    public partial class TableViewDefinition { }

    #region Columns

    public partial class GridViewColumn : DataGridViewColumn
    {
        private int maxWidth;
        public GridViewColumn() : this(new DataGridViewTextBoxCell()) { }
        public GridViewColumn(DataGridViewCell cellTemplate) : base(cellTemplate) { }
        public string FieldName { get { return DataPropertyName; } set { DataPropertyName = value; } }
        public bool IsVisible { get { return Visible; } set { Visible = value; } }
        /// <summary>
        /// Values below 2 are raised to 2, the least that DataGridView's MinimumWidth accepts (it
        /// throws below that), whereas Telerik takes smaller minimums, including 0, as given.
        /// </summary>
        public int MinWidth { get { return MinimumWidth; } set { MinimumWidth = Math.Max(2, value); } }
        public int MaxWidth { get { return maxWidth; } set { maxWidth = value; if (value > 0 && Width > value) Width = value; } }
        public bool AllowResize { get { return Resizable != DataGridViewTriState.False; } set { Resizable = value ? DataGridViewTriState.True : DataGridViewTriState.False; } }
        public bool AllowSort { get { return SortMode != DataGridViewColumnSortMode.NotSortable; } set { SortMode = value ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable; } }
        public bool AllowGroup { get; set; }
        public bool VisibleInColumnChooser { get; set; }
        public bool EnableExpressionEditor { get; set; }
        public bool StretchVertically { get; set; }
        public int RowSpan { get; set; }
        public string Expression { get; set; }
        public RadSortOrder SortOrder { get; set; }
        public bool WrapText { get { return DefaultCellStyle.WrapMode == DataGridViewTriState.True; } set { DefaultCellStyle.WrapMode = value ? DataGridViewTriState.True : DataGridViewTriState.False; } }
        public ContentAlignment TextAlignment { get { return ToContent(DefaultCellStyle.Alignment); } set { DefaultCellStyle.Alignment = ToCell(value); } }
        public ContentAlignment HeaderTextAlignment { get { return ToContent(HeaderCell.Style.Alignment); } set { HeaderCell.Style.Alignment = ToCell(value); } }

        /// <summary>Telerik formats are composite ("{0:N2}"); DataGridView wants the inner format.</summary>
        public string FormatString
        {
            // The getter gives back the inner format, so after setting "{0:N2}" it returns "N2",
            // whereas Telerik's FormatString returns the composite string as it was set.
            get { return DefaultCellStyle.Format; }
            set
            {
                string f = value ?? string.Empty;
                // For "{0:N2}" the length is 6, so Substring(3, 2) leaves "N2"; "{0}" carries no
                // format and becomes empty; any other string, such as a bare "N2", is passed
                // through unchanged.
                if (f.StartsWith("{0:") && f.EndsWith("}")) f = f.Substring(3, f.Length - 4);
                else if (f == "{0}") f = string.Empty;
                DefaultCellStyle.Format = f;
            }
        }

        public Type DataType { get { return ValueType; } set { ValueType = value; } }

        private static DataGridViewContentAlignment ToCell(ContentAlignment a)
        {
            return (DataGridViewContentAlignment)Enum.Parse(typeof(DataGridViewContentAlignment), a.ToString());
        }

        private static ContentAlignment ToContent(DataGridViewContentAlignment a)
        {
            return a == DataGridViewContentAlignment.NotSet ? ContentAlignment.MiddleLeft : (ContentAlignment)Enum.Parse(typeof(ContentAlignment), a.ToString());
        }
    }

    public partial class GridViewDataColumn : GridViewColumn
    {
        public GridViewDataColumn() { }
        public GridViewDataColumn(DataGridViewCell cellTemplate) : base(cellTemplate) { }
    }

    public partial class GridViewTextBoxColumn : GridViewDataColumn
    {
        public GridViewTextBoxColumn() { }
        public GridViewTextBoxColumn(string fieldName) { FieldName = fieldName; Name = fieldName; }
        public GridViewTextBoxColumn(string uniqueName, string fieldName) { Name = uniqueName; FieldName = fieldName; }
        public int MaxLength { get; set; }
        public bool Multiline { get; set; }
    }

    public partial class GridViewDecimalColumn : GridViewDataColumn
    {
        private int decimalPlaces = 2;
        public GridViewDecimalColumn() { DefaultCellStyle.Format = "N2"; }
        public GridViewDecimalColumn(string fieldName) : this() { FieldName = fieldName; Name = fieldName; }
        public int DecimalPlaces { get { return decimalPlaces; } set { decimalPlaces = value; DefaultCellStyle.Format = "N" + value; } }
        public decimal Minimum { get; set; }
        public decimal Maximum { get; set; }
    }

    public partial class GridViewCheckBoxColumn : GridViewDataColumn
    {
        public GridViewCheckBoxColumn() : base(new DataGridViewCheckBoxCell()) { }
        public GridViewCheckBoxColumn(string fieldName) : this() { FieldName = fieldName; Name = fieldName; }
        public bool EnableHeaderCheckBox { get; set; }
    }

    public partial class GridViewImageColumn : GridViewDataColumn
    {
        public GridViewImageColumn() : base(new DataGridViewImageCell { ValueIsIcon = false }) { DefaultCellStyle.NullValue = null; }
        public GridViewImageColumn(string fieldName) : this() { FieldName = fieldName; Name = fieldName; }
        public ImageLayout ImageLayout { get; set; }
    }

    public partial class GridViewComboBoxColumn : GridViewDataColumn
    {
        public GridViewComboBoxColumn() : base(new DataGridViewComboBoxCell()) { }
        private DataGridViewComboBoxCell Combo { get { return (DataGridViewComboBoxCell)CellTemplate; } }
        /// <summary>
        /// Only the cell template takes the source, display member and value member, so rows
        /// already in the grid keep the lists their cells were made with, whereas Telerik's combo
        /// box column applies these settings to every row.
        /// </summary>
        public object DataSource { get { return Combo.DataSource; } set { Combo.DataSource = value; } }
        public string DisplayMember { get { return Combo.DisplayMember; } set { Combo.DisplayMember = value; } }
        public string ValueMember { get { return Combo.ValueMember; } set { Combo.ValueMember = value; } }
    }

    /// <summary>Telerik's column collection over the grid's own columns.</summary>
    public partial class GridViewColumnCollection : IEnumerable<GridViewDataColumn>
    {
        private readonly RadGridView grid;
        internal GridViewColumnCollection(RadGridView grid) { this.grid = grid; }
        private DataGridViewColumnCollection Inner { get { return ((DataGridView)grid).Columns; } }
        public int Count { get { return Inner.Count; } }
        public GridViewDataColumn this[int index] { get { return (GridViewDataColumn)Inner[index]; } }
        public GridViewDataColumn this[string name] { get { return (GridViewDataColumn)Inner[name]; } }
        public void Add(GridViewDataColumn column) { Inner.Add(column); }
        public GridViewDataColumn Add(string fieldName) { GridViewTextBoxColumn c = new GridViewTextBoxColumn(fieldName); Inner.Add(c); return c; }
        public void AddRange(params GridViewDataColumn[] columns) { Inner.AddRange(columns); }
        public bool Contains(string name) { return Inner.Contains(name); }
        public bool Contains(GridViewDataColumn column) { return Inner.Contains(column); }
        public void Remove(GridViewDataColumn column) { Inner.Remove(column); }
        public void Remove(string name) { Inner.Remove(name); }
        public void Clear() { Inner.Clear(); }
        public IEnumerator<GridViewDataColumn> GetEnumerator() { foreach (DataGridViewColumn c in Inner) yield return (GridViewDataColumn)c; }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    #endregion

    #region Rows and cells

    public partial class GridViewRowInfo
    {
        private static readonly ConditionalWeakTable<DataGridViewRow, GridViewRowInfo> wrappers = new ConditionalWeakTable<DataGridViewRow, GridViewRowInfo>();
        private readonly DataGridViewRow row;

        protected GridViewRowInfo(DataGridViewRow row) { this.row = row; }

        internal static GridViewRowInfo From(DataGridViewRow row)
        {
            if (row == null) return null;
            return wrappers.GetValue(row, r => new GridViewDataRowInfo(r));
        }

        public DataGridViewRow BaseRow { get { return row; } }
        public GridViewCellInfoCollection Cells { get { return new GridViewCellInfoCollection(this); } }
        public int Index { get { return row.Index; } }
        public bool IsVisible { get { return row.Visible; } set { row.Visible = value; } }
        public int Height { get { return row.Height; } set { row.Height = value; } }
        public object Tag { get { return row.Tag; } set { row.Tag = value; } }

        /// <summary>As Telerik's, a row bound to a data item deletes the item (Mono's grid would only drop the row).</summary>
        public void Delete()
        {
            DataGridView grid = row.DataGridView;
            if (grid == null || row.Index < 0) return;
            if (row.DataBoundItem != null) ((CurrencyManager)grid.BindingContext[grid.DataSource, grid.DataMember]).List.Remove(row.DataBoundItem);
            else grid.Rows.Remove(row);
        }
    }

    public partial class GridViewDataRowInfo : GridViewRowInfo
    {
        internal GridViewDataRowInfo(DataGridViewRow row) : base(row) { }
    }

    public partial class GridViewCellInfo
    {
        private readonly GridViewRowInfo row;
        private readonly DataGridViewCell cell;
        internal GridViewCellInfo(GridViewRowInfo row, DataGridViewCell cell) { this.row = row; this.cell = cell; }
        /// <summary>As Telerik's, null on a row bound to a data item is stored as DBNull.</summary>
        public object Value { get { return cell.Value; } set { cell.Value = value ?? (cell.OwningRow.DataBoundItem != null ? DBNull.Value : null); } }
        public GridViewRowInfo RowInfo { get { return row; } }
        public GridViewDataColumn ColumnInfo { get { return cell.OwningColumn as GridViewDataColumn; } }
        public bool ReadOnly { get { return cell.ReadOnly; } set { cell.ReadOnly = value; } }
    }

    public partial class GridViewCellInfoCollection : IEnumerable<GridViewCellInfo>
    {
        private readonly GridViewRowInfo row;
        internal GridViewCellInfoCollection(GridViewRowInfo row) { this.row = row; }
        public int Count { get { return row.BaseRow.Cells.Count; } }
        public GridViewCellInfo this[int index] { get { return new GridViewCellInfo(row, row.BaseRow.Cells[index]); } }
        public GridViewCellInfo this[string name] { get { return new GridViewCellInfo(row, row.BaseRow.Cells[name]); } }
        public IEnumerator<GridViewCellInfo> GetEnumerator() { for (int i = 0; i < Count; i++) yield return this[i]; }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public partial class GridViewRowCollection : IEnumerable<GridViewRowInfo>
    {
        private readonly DataGridView grid;
        internal GridViewRowCollection(DataGridView grid) { this.grid = grid; }

        private IEnumerable<DataGridViewRow> DataRows()
        {
            foreach (DataGridViewRow r in grid.Rows) if (!r.IsNewRow) yield return r;
        }

        /// <summary>The new-row placeholder of DataGridView is not a row in Telerik's Rows.</summary>
        public int Count { get { return grid.Rows.Count - (grid.AllowUserToAddRows && grid.Rows.Count > 0 && grid.Rows[grid.Rows.Count - 1].IsNewRow ? 1 : 0); } }
        public GridViewRowInfo this[int index] { get { return GridViewRowInfo.From(grid.Rows[index]); } }
        public GridViewRowInfo Add(params object[] values) { return this[grid.Rows.Add(values)]; }
        public void Clear() { grid.Rows.Clear(); }
        public void Remove(GridViewRowInfo row) { grid.Rows.Remove(row.BaseRow); }
        public IEnumerator<GridViewRowInfo> GetEnumerator() { foreach (DataGridViewRow r in DataRows()) yield return GridViewRowInfo.From(r); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public partial class GridViewSelectedRowsCollection : IEnumerable<GridViewRowInfo>
    {
        private readonly List<GridViewRowInfo> rows = new List<GridViewRowInfo>();

        /// <summary>
        /// The rows are gathered once, here, so a kept instance does not follow later selection
        /// changes, whereas Telerik's SelectedRows reflects the grid's current selection.
        /// </summary>
        internal GridViewSelectedRowsCollection(DataGridView grid)
        {
            // Telerik keeps selection in row order; a cell selection selects its row.
            foreach (DataGridViewRow r in grid.Rows)
                if (!r.IsNewRow && (r.Selected || (grid.SelectionMode != DataGridViewSelectionMode.FullRowSelect && RowHasSelectedCell(r))))
                    rows.Add(GridViewRowInfo.From(r));
        }

        private static bool RowHasSelectedCell(DataGridViewRow r)
        {
            foreach (DataGridViewCell c in r.Cells) if (c.Selected) return true;
            return false;
        }

        public int Count { get { return rows.Count; } }
        public GridViewRowInfo this[int index] { get { return rows[index]; } }
        public IEnumerator<GridViewRowInfo> GetEnumerator() { return rows.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    #endregion

    #region Template

    public partial class GridViewTemplate : ISupportInitialize
    {
        private readonly RadGridView grid;
        private readonly Telerik.Collections.Generic.NotifyCollection<SortDescriptor> sortDescriptors = new Telerik.Collections.Generic.NotifyCollection<SortDescriptor>();
        internal GridViewTemplate(RadGridView grid) { this.grid = grid; }

        public GridViewColumnCollection Columns { get { return grid.Columns; } }
        public bool AllowAddNewRow { get { return grid.AllowUserToAddRows; } set { grid.AllowUserToAddRows = value; } }
        public bool AllowDeleteRow { get { return grid.AllowUserToDeleteRows; } set { grid.AllowUserToDeleteRows = value; } }
        public bool AllowEditRow { get { return grid.AllowEditRow; } set { grid.AllowEditRow = value; } }
        public bool AllowColumnReorder { get { return grid.AllowUserToOrderColumns; } set { grid.AllowUserToOrderColumns = value; } }
        public bool AllowColumnResize { get { return grid.AllowUserToResizeColumns; } set { grid.AllowUserToResizeColumns = value; } }
        public bool AllowRowResize { get { return grid.AllowUserToResizeRows; } set { grid.AllowUserToResizeRows = value; } }
        public bool AutoGenerateColumns { get { return grid.AutoGenerateColumns; } set { grid.AutoGenerateColumns = value; } }
        public bool AllowDragToGroup { get; set; }
        public bool AllowColumnChooser { get; set; }
        public bool AllowCellContextMenu { get; set; }
        public bool AllowColumnHeaderContextMenu { get; set; }
        public bool EnableGrouping { get; set; }
        public bool EnableSorting { get; set; }
        public bool AutoExpandGroups { get; set; }
        public string Caption { get; set; }
        public SystemRowPosition AddNewRowPosition { get; set; }
        public TableViewDefinition ViewDefinition { get; set; }
        public Telerik.Collections.Generic.NotifyCollection<SortDescriptor> SortDescriptors { get { return sortDescriptors; } }
        public void BeginInit() { }
        public void EndInit() { }
    }

    #endregion

    #region Events

    public partial class GridViewCellEventArgs : EventArgs
    {
        public GridViewCellEventArgs(GridViewRowInfo row, GridViewColumn column, int rowIndex, int columnIndex, object value)
        { Row = row; Column = column; RowIndex = rowIndex; ColumnIndex = columnIndex; Value = value; }
        public GridViewRowInfo Row { get; private set; }
        public GridViewColumn Column { get; private set; }
        public int RowIndex { get; private set; }
        public int ColumnIndex { get; private set; }
        public object Value { get; private set; }
    }

    public partial class GridViewCellCancelEventArgs : GridViewCellEventArgs
    {
        public GridViewCellCancelEventArgs(GridViewRowInfo row, GridViewColumn column, int rowIndex, int columnIndex, object value) : base(row, column, rowIndex, columnIndex, value) { }
        public bool Cancel { get; set; }
    }

    public partial class GridViewRowEventArgs : EventArgs
    {
        public GridViewRowEventArgs(GridViewRowInfo row) { Row = row; }
        public GridViewRowInfo Row { get; private set; }
    }

    public partial class RowValidatingEventArgs : CancelEventArgs
    {
        public RowValidatingEventArgs(GridViewRowInfo row) { Row = row; }
        public GridViewRowInfo Row { get; private set; }
    }

    /// <summary>The visual cell being formatted: Text, Image and ToolTipText set by handlers are shown.</summary>
    public partial class GridCellElement
    {
        internal GridCellElement(GridViewRowInfo row, GridViewColumn column, object value)
        { RowInfo = row; ColumnInfo = column; Value = value; Text = value == null ? string.Empty : Convert.ToString(value); }
        public GridViewRowInfo RowInfo { get; private set; }
        public GridViewColumn ColumnInfo { get; private set; }
        public object Value { get; private set; }
        public string Text { get; set; }
        public Image Image { get; set; }
        public string ToolTipText { get; set; }
        public int ColumnIndex { get { return ColumnInfo == null ? -1 : ColumnInfo.Index; } }
    }

    /// <summary>The header cell of a check-box column whose header check box was toggled.</summary>
    public partial class GridCheckBoxHeaderCellElement : GridCellElement
    {
        internal GridCheckBoxHeaderCellElement(GridViewColumn column, bool isChecked) : base(null, column, null) { CheckBox = new CheckBox { Checked = isChecked }; }
        public CheckBox CheckBox { get; private set; }
    }

    public partial class CellFormattingEventArgs : EventArgs
    {
        public CellFormattingEventArgs(GridCellElement cellElement) { CellElement = cellElement; }
        public GridCellElement CellElement { get; private set; }
        public GridViewRowInfo Row { get { return CellElement.RowInfo; } }
        public GridViewColumn Column { get { return CellElement.ColumnInfo; } }
    }

    public partial class GridRowElement
    {
        internal GridRowElement(GridViewRowInfo row) { RowInfo = row; }
        public GridViewRowInfo RowInfo { get; private set; }
    }

    public partial class RowFormattingEventArgs : EventArgs
    {
        public RowFormattingEventArgs(GridRowElement rowElement) { RowElement = rowElement; }
        public GridRowElement RowElement { get; private set; }
    }

    public partial class GridViewHeaderCellEventArgs : EventArgs
    {
        public GridViewHeaderCellEventArgs(GridViewColumn column, ToggleState state) { Column = column; State = state; }
        public GridViewColumn Column { get; private set; }
        public ToggleState State { get; private set; }
    }

    public delegate void GridViewCellEventHandler(object sender, GridViewCellEventArgs e);
    public delegate void GridViewCellCancelEventHandler(object sender, GridViewCellCancelEventArgs e);
    public delegate void GridViewRowEventHandler(object sender, GridViewRowEventArgs e);
    public delegate void RowValidatingEventHandler(object sender, RowValidatingEventArgs e);
    public delegate void CellFormattingEventHandler(object sender, CellFormattingEventArgs e);
    public delegate void RowFormattingEventHandler(object sender, RowFormattingEventArgs e);
    public delegate void HeaderCellToggleStateChangedEventHandler(object sender, GridViewHeaderCellEventArgs e);

    #endregion
}
