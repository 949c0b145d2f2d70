/*
 * Wraps the Telerik grid with defaults and custom paging. The constructor sets skin, sorting,
 * tooltips, a no-records template, narrow helper columns, row selection, and a page size read from
 * the user profile. After each data bind, pager placement depends on the item count, and the first
 * and last visible columns get marker CSS classes. ItemCommand handles two custom commands from
 * the page-number and page-size boxes in the pager item. A changed page size is saved back to the
 * profile, so the next grid constructed starts with it. A Next command past the last page is
 * cancelled.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;

namespace ControlesTelmerix
{
    [AspNetHostingPermission(System.Security.Permissions.SecurityAction.Demand, Level = System.Web.AspNetHostingPermissionLevel.Minimal)]
    [AspNetHostingPermission(System.Security.Permissions.SecurityAction.InheritanceDemand, Level = System.Web.AspNetHostingPermissionLevel.Minimal)]
    [ToolboxData("<{0}:RadGridGo ID='RadGridGo' runat=server></{0}:RadGridGo>")]
    public class RadGridGo : RadGrid
    {
        #region "Construtores"
        public RadGridGo()
        {
            // Skin comes from the "SkinGrid" app setting when present, otherwise "Material".
            this.Skin = ConfigurationManager.AppSettings["SkinGrid"] != null ? ConfigurationManager.AppSettings["SkinGrid"] : "Material";
            this.RenderMode = RenderMode.Classic;

            PagerStyle.AlwaysVisible = true;
            AllowSorting = true;
            EnableHeaderContextMenu = false;

            this.ItemCommand += RadGridGo_ItemCommand;
            this.DataBound += RadGridGo_DataBound;

            //Grid - Sorting
            this.SortingSettings.SortToolTip = "Clique aqui para ordenar";
            this.SortingSettings.SortedAscToolTip = "Ordem Crescente";
            this.SortingSettings.SortedDescToolTip = "Ordem Decrescente";

            //Grid - ExpandColapse
            this.HierarchySettings.ExpandTooltip = "Expandir";
            this.HierarchySettings.CollapseTooltip = "Recolher";
            
            //Grid - No Records
            this.MasterTableView.NoRecordsTemplate = new RadGridGoNoRecordsTemplate();

            //Grid - ExpandColapse - Header
            this.MasterTableView.ExpandCollapseColumn.HeaderStyle.Width = Unit.Pixel(20);
            // The expand/collapse and row-indicator header columns are fixed at 20px wide.
            this.MasterTableView.RowIndicatorColumn.HeaderStyle.Width = Unit.Pixel(20);

            //Grid - Habilitando seleção 
            this.ClientSettings.Selecting.AllowRowSelect = true;

            // Outside a request, or without a profile, the grid keeps its default page size. The
            // stored value is the string written by the CustomChangePageSize branch below; a blank
            // value is ignored.
            if (HttpContext.Current != null && HttpContext.Current.Profile != null)
            {
                string qtLines = HttpContext.Current.Profile.GetPropertyValue("PageSize").ToString();

                if (!string.IsNullOrWhiteSpace(qtLines))
                {
                    this.PageSize = Convert.ToInt32(qtLines);
                }
            }
        }
        #endregion

        #region "Eventos"

        /// <summary>
        /// With more than 5 items the pager appears above and below the rows; with 5 or fewer it
        /// appears only below.
        /// </summary>
        protected void RadGridGo_DataBound(object sender, EventArgs e)
        {
            if (Items.Count > 5)
            {
                MasterTableView.PagerStyle.Position = GridPagerPosition.TopAndBottom;
            }
            else
            {
                MasterTableView.PagerStyle.Position = GridPagerPosition.Bottom;
            }

            if (Columns != null)
            {
                // Slot 0 ends up holding the first column that is both visible and displayed. Slot
                // 1 holds the last such column, since every later match overwrites it. For
                // example, visible columns A, B, C give A and C, and a single visible column
                // leaves slot 1 null.
                GridColumn[] columns = new GridColumn[2];
                GridTableHeaderCell cell = null;
                GridItem[] headerItem = null;

                foreach (GridColumn col in Columns)
                {
                    if (col.Visible && col.Display)
                    {
                        if (columns[0] == null) { columns[0] = col; }
                        else { columns[1] = col; }
                    }
                }
                // The item-style marker classes are added only when IsPagerOnBottom reports false.
                if (!MasterTableView.PagerStyle.IsPagerOnBottom)
                {
                    if (columns[0] != null) { columns[0].ItemStyle.CssClass += " col-first"; }
                    if (columns[1] != null) { columns[1].ItemStyle.CssClass += " col-last"; }
                }
                cell = null;
                // Header cells of the first header item get the same markers, but only where no
                // BackColor is set on the cell. Exceptions from the lookup are caught and ignored,
                // so the bind continues.
                headerItem = MasterTableView.GetItems(GridItemType.Header);
                if (headerItem.Length > 0)
                {
                    if (columns[0] != null)
                    {
                        try
                        {
                            cell = (((GridHeaderItem)headerItem[0])[columns[0].UniqueName] as GridTableHeaderCell);
                            if (cell != null)
                            {
                                if (cell.BackColor.IsEmpty)
                                {
                                    cell.CssClass += " col-first";
                                    cell = null;
                                }
                            }
                        }
                        catch { }
                    }
                    if (columns[1] != null)
                    {
                        try
                        {
                            cell = (((GridHeaderItem)headerItem[0])[columns[1].UniqueName] as GridTableHeaderCell);
                            if (cell != null)
                            {
                                if (cell.BackColor.IsEmpty)
                                {
                                    cell.CssClass += " col-last";
                                }
                            }
                        }
                        catch { }
                    }
                }
            }
        }

        /// <summary>
        /// Each if tests a different command name, so at most one branch acts on a given event.
        /// </summary>
        private void RadGridGo_ItemCommand(object source, GridCommandEventArgs e)
        {
            // The page-number box holds a 1-based page, which is converted to the grid's 0-based
            // index; typing "3" selects index 2. An empty or missing box leaves the page
            // unchanged.
            if (e.CommandName == "CustomChangePage")
            {
                string paging = string.Empty;
                var tbPageNumber = ControlUtility.FindControl<RadMaskedTextBoxGo>(e.Item, "tbPageNumber");

                if (tbPageNumber != null)
                {
                    paging = tbPageNumber.Text.Trim();
                }

                if (!string.IsNullOrWhiteSpace(paging))
                {
                    var newPageNumber = e.Item.OwnerTableView.CurrentPageIndex;

                    if (paging.Trim() != string.Empty)
                    {
                        newPageNumber = int.Parse(paging) - 1;
                    }

                    if (e.Item.OwnerTableView.CurrentPageIndex != newPageNumber)
                    {
                        var tbPageSize = ControlUtility.FindControl<RadMaskedTextBoxGo>(e.Item, "tbPageSize");

                        // Typing 0 gives index -1. The command is then cancelled and focus moves
                        // to the page-size box.
                        if (newPageNumber < 0)
                        {
                            e.Canceled = true;
                            tbPageSize.Focus();
                            return;
                        }

                        // Setting CurrentPageIndex alone does not refresh the rows; Rebind reloads
                        // the data for the new page.
                        e.Item.OwnerTableView.CurrentPageIndex = newPageNumber;
                        e.Item.OwnerTableView.Rebind();

                        if (tbPageSize != null)
                        {
                            tbPageSize.Focus();
                        }
                    }
                }
            }

            // A zero or negative size cancels the command. Any other new size is saved to the
            // profile first, so the constructor picks it up on later requests, and is then applied
            // to the table and rebound.
            if (e.CommandName == "CustomChangePageSize")
            {
                string strPageSize = string.Empty;
                var tbPageSize = ControlUtility.FindControl<RadMaskedTextBoxGo>(e.Item, "tbPageSize");

                if (tbPageSize != null)
                {
                    strPageSize = tbPageSize.Text.Trim();
                }

                if (!string.IsNullOrWhiteSpace(strPageSize))
                {
                    var newPageSize = e.Item.OwnerTableView.PageSize;
                    if (strPageSize.Trim() != string.Empty)
                    {
                        newPageSize = int.Parse(strPageSize);
                    }

                    if (e.Item.OwnerTableView.PageSize != newPageSize)
                    {
                        if (newPageSize <= 0)
                        {
                            e.Canceled = true;
                            return;
                        }

                        HttpContext.Current.Profile.SetPropertyValue("PageSize", newPageSize.ToString());
                        HttpContext.Current.Profile.Save();

                        e.Item.OwnerTableView.PageSize = newPageSize;
                        e.Item.OwnerTableView.Rebind();
                    }
                }
            }

            // For the built-in Next command, the page-number box is read as the 1-based current
            // page. When it is at or past PageCount the move is cancelled; with 4 pages, a box
            // showing "4" blocks Next.
            if (e.CommandName == RadGrid.PageCommandName && e.CommandArgument.ToString() == "Next")
            {
                string pagingNext = "";
                var tbNext = ControlUtility.FindControl<RadMaskedTextBoxGo>(e.Item, "tbPageNumber");

                if (tbNext != null)
                {
                    pagingNext = tbNext.Text.Trim();
                }

                if (!string.IsNullOrWhiteSpace(pagingNext))
                {
                    var currentPage = e.Item.OwnerTableView.CurrentPageIndex;

                    if (pagingNext.Trim() != string.Empty)
                    {
                        currentPage = int.Parse(pagingNext);
                    }

                    if (currentPage >= e.Item.OwnerTableView.PageCount)
                    {
                        e.Canceled = true;
                    }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Fills the grid's empty state with a centred red "no records" message added as a single
    /// literal HTML block.
    /// </summary>
    public class RadGridGoNoRecordsTemplate : ITemplate
    {
        #region "ITemplate Members"

        public void InstantiateIn(Control container)
        {
            const string TEXT = "<div align='center' class='error'><span style='font-size: 12px; color: #ff3333'>Nenhum registro encontrado!</span></div>";
            LiteralControl ctrl = new LiteralControl(TEXT);
            container.Controls.Add(ctrl);
        }
        #endregion
    }
}
