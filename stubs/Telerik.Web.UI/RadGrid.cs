// Replacement for Telerik UI for ASP.NET AJAX (Telerik.Web.UI): RadGrid over System.Web's GridView.
// The master table view maps to the GridView itself (paging, page size, empty-data template), grid
// items are GridView rows, and GridView's RowCommand is raised as ItemCommand.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public partial class RadGrid : GridView
    {
        public const string PageCommandName = "Page";

        private readonly GridTableView _masterTableView;

        public RadGrid()
        {
            _masterTableView = new GridTableView(this);
            SortingSettings = new GridSortingSettings();
            HierarchySettings = new GridHierarchySettings();
            ClientSettings = new GridClientSettings();
            AutoGenerateColumns = false;
            AllowPaging = true;
            // Pager rows are always created at the top and the bottom, so the control tree (and the
            // posted names) stay the same from one request to the next; PagerStyle.Position only
            // chooses which of them is shown.
            base.PagerSettings.Position = PagerPosition.TopAndBottom;
        }

        public string Skin { get; set; }
        public RenderMode RenderMode { get; set; }
        /// <summary>
        /// Only stored. Telerik's grid shows a context menu on the column headers when this is set.
        /// </summary>
        public bool EnableHeaderContextMenu { get; set; }
        public GridTableView MasterTableView { get { return _masterTableView; } }
        public new GridPagerStyle PagerStyle { get { return _masterTableView.PagerStyle; } }
        public GridSortingSettings SortingSettings { get; private set; }
        public GridHierarchySettings HierarchySettings { get; private set; }
        public GridClientSettings ClientSettings { get; private set; }

        /// <summary>The data rows (GridView rows) as grid items.</summary>
        public IList<GridViewRow> Items { get { return Rows.Cast<GridViewRow>().ToList(); } }

        public event GridCommandEventHandler ItemCommand;

        /// <summary>Row commands are raised as ItemCommand first; a cancelled command goes no further.</summary>
        protected override bool OnBubbleEvent(object source, EventArgs e)
        {
            var comando = e as GridViewCommandEventArgs;
            if (comando != null)
            {
                var control = comando.CommandSource as Control;
                GridItem item = null;
                while (control != null && item == null)
                {
                    item = control as GridItem;
                    control = control.Parent;
                }
                var args = new GridCommandEventArgs(item ?? new GridItem(this, -1, -1, DataControlRowType.Pager, DataControlRowState.Normal), comando.CommandSource, comando);
                ItemCommand?.Invoke(this, args);
                if (args.Canceled)
                    return true;
            }
            return base.OnBubbleEvent(source, e);
        }

        protected override void InitializeRow(GridViewRow row, DataControlField[] fields)
        {
            if (row.RowType != DataControlRowType.Header)
            {
                base.InitializeRow(row, fields);
                return;
            }
            foreach (DataControlField campo in fields)
            {
                var celula = new GridTableHeaderCell(campo);
                campo.InitializeCell(celula, DataControlCellType.Header, row.RowState, row.RowIndex);
                row.Cells.Add(celula);
            }
        }

        protected override void OnPageIndexChanging(GridViewPageEventArgs e)
        {
            base.OnPageIndexChanging(e);
            PageIndex = e.NewPageIndex;
        }

        protected override GridViewRow CreateRow(int rowIndex, int dataSourceIndex, DataControlRowType rowType, DataControlRowState rowState)
        {
            if (rowType == DataControlRowType.Header)
                return new GridHeaderItem(this, rowIndex, dataSourceIndex, rowType, rowState);
            return new GridItem(this, rowIndex, dataSourceIndex, rowType, rowState);
        }

        protected override void OnPreRender(EventArgs e)
        {
            GridPagerPosition posicao = _masterTableView.PagerStyle.Position;
            if (TopPagerRow != null)
                TopPagerRow.Visible = posicao != GridPagerPosition.Bottom;
            if (BottomPagerRow != null)
                BottomPagerRow.Visible = posicao != GridPagerPosition.Top;
            if (!string.IsNullOrEmpty(Skin) && !CssClass.Contains("RadGrid_" + Skin))
                CssClass = (CssClass + " RadGrid RadGrid_" + Skin).Trim();
            base.OnPreRender(e);
        }
    }

    public partial class GridTableView
    {
        private readonly RadGrid _grid;

        public GridTableView(RadGrid grid)
        {
            _grid = grid;
            PagerStyle = new GridPagerStyle();
            ExpandCollapseColumn = new GridExpandColumn();
            RowIndicatorColumn = new GridRowIndicatorColumn();
        }

        /// <summary>Shown when the grid has no rows (the GridView's empty-data template).</summary>
        public ITemplate NoRecordsTemplate
        {
            get { return _grid.EmptyDataTemplate; }
            set { _grid.EmptyDataTemplate = value; }
        }
        public GridColumn ExpandCollapseColumn { get; private set; }
        public GridColumn RowIndicatorColumn { get; private set; }
        public GridPagerStyle PagerStyle { get; private set; }
        public RadGrid OwnerGrid { get { return _grid; } }

        public int CurrentPageIndex
        {
            get { return _grid.PageIndex; }
            set { _grid.PageIndex = value; }
        }

        public int PageSize
        {
            get { return _grid.PageSize; }
            set { _grid.PageSize = value; }
        }

        public int PageCount { get { return _grid.PageCount; } }

        /// <summary>
        /// This only calls DataBind. Telerik's Rebind raises NeedDataSource to fetch the data
        /// again, and this grid has no such event.
        /// </summary>
        public void Rebind()
        {
            _grid.DataBind();
        }

        /// <summary>
        /// Any type other than Header returns every data row, whatever type was asked for. Telerik
        /// returns only the items of that type, such as Pager or Footer.
        /// </summary>
        public GridItem[] GetItems(GridItemType tipo)
        {
            if (tipo == GridItemType.Header)
                return _grid.HeaderRow is GridItem cabecalho ? new[] { cabecalho } : new GridItem[0];
            return _grid.Rows.Cast<GridViewRow>().OfType<GridItem>().ToArray();
        }
    }

    public partial class GridPagerStyle : TableItemStyle
    {
        /// <summary>
        /// Only stored. Telerik shows the pager even when there is only one page.
        /// </summary>
        public bool AlwaysVisible { get; set; }
        public GridPagerPosition Position { get; set; } = GridPagerPosition.Bottom;
        public bool IsPagerOnBottom { get { return Position != GridPagerPosition.Top; } }
    }

    public partial class GridSortingSettings
    {
        public string SortToolTip { get; set; }
        public string SortedAscToolTip { get; set; }
        public string SortedDescToolTip { get; set; }
    }

    public partial class GridHierarchySettings
    {
        public string ExpandTooltip { get; set; }
        public string CollapseTooltip { get; set; }
    }

    public partial class GridClientSettings
    {
        public GridSelectingSettings Selecting { get; } = new GridSelectingSettings();
    }

    public partial class GridSelectingSettings
    {
        /// <summary>
        /// Only stored. Telerik lets the user select rows on the client when this is true.
        /// </summary>
        public bool AllowRowSelect { get; set; }
    }

    /// <summary>A grid column: a GridView field with Telerik's UniqueName and Display.</summary>
    public partial class GridColumn : BoundField
    {
        private string _uniqueName;

        /// <summary>
        /// Only stored, so the column is still rendered. Telerik hides a column whose Display is
        /// false.
        /// </summary>
        public bool Display { get; set; } = true;

        public string UniqueName
        {
            get { return _uniqueName ?? DataField; }
            set { _uniqueName = value; }
        }

        protected override DataControlField CreateField()
        {
            return new GridColumn();
        }
    }

    public partial class GridBoundColumn : GridColumn
    {
    }

    public partial class GridExpandColumn : GridColumn
    {
    }

    public partial class GridRowIndicatorColumn : GridColumn
    {
    }

    public partial class GridItem : GridViewRow
    {
        private readonly RadGrid _grid;

        public GridItem(RadGrid grid, int rowIndex, int dataItemIndex, DataControlRowType rowType, DataControlRowState rowState)
            : base(rowIndex, dataItemIndex, rowType, rowState)
        {
            _grid = grid;
        }

        public GridTableView OwnerTableView { get { return _grid.MasterTableView; } }
    }

    public partial class GridHeaderItem : GridItem
    {
        public GridHeaderItem(RadGrid grid, int rowIndex, int dataItemIndex, DataControlRowType rowType, DataControlRowState rowState)
            : base(grid, rowIndex, dataItemIndex, rowType, rowState)
        {
        }

        /// <summary>The header cell of the column with that UniqueName.</summary>
        public TableCell this[string uniqueName]
        {
            get
            {
                var grid = (RadGrid)OwnerTableView.OwnerGrid;
                for (int i = 0; i < grid.Columns.Count && i < Cells.Count; i++)
                {
                    if (grid.Columns[i] is GridColumn coluna && coluna.UniqueName == uniqueName)
                        return Cells[i];
                }
                throw new ArgumentOutOfRangeException(nameof(uniqueName));
            }
        }
    }

    public partial class GridTableHeaderCell : DataControlFieldHeaderCell
    {
        public GridTableHeaderCell(DataControlField field) : base(field)
        {
        }
    }

    public delegate void GridCommandEventHandler(object sender, GridCommandEventArgs e);

    public partial class GridCommandEventArgs : CommandEventArgs
    {
        public GridCommandEventArgs(GridItem item, object commandSource, CommandEventArgs originalArgs)
            : base(originalArgs)
        {
            Item = item;
            CommandSource = commandSource;
        }

        public GridItem Item { get; private set; }
        public object CommandSource { get; private set; }
        public bool Canceled { get; set; }
    }
}
