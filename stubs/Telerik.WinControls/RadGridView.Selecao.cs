// Replacement for Telerik's RadGridView control (see RadGridView.cs): when it raises SelectionChanged
// (not on first draw nor when disposed; once after a new binding; once when the current cell moves to another row),
// and RowValidating for the current row before the current cell moves to another row.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    public partial class RadGridView
    {
        private int selecaoSuspensa;

        /// <summary>
        /// Mono's grid binds its data source again when its handle is created (first draw): it clears the
        /// selection and selects its first row anew, raising SelectionChanged on the way, once with no row
        /// selected. Telerik's grid keeps the rows selected before it is drawn and raises nothing then.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            // The rows are made again from the same data: they are compared by position.
            int[] antes = Selecao().Select(r => r.Index).ToArray();
            selecaoSuspensa++;
            try
            {
                base.OnHandleCreated(e);
                if (antes.Length > 0)
                {
                    ClearSelection();
                    foreach (int i in antes)
                        if (i < base.Rows.Count) base.Rows[i].Selected = true;
                }
            }
            finally { selecaoSuspensa--; }
            if (selecaoSuspensa == 0 && !Selecao().Select(r => r.Index).SequenceEqual(antes)) base.OnSelectionChanged(EventArgs.Empty);
        }

        /// <summary>Mono's grid clears its selection when it is disposed; Telerik's raises no SelectionChanged then.</summary>
        protected override void Dispose(bool disposing)
        {
            selecaoSuspensa++;
            base.Dispose(disposing);
        }

        /// <summary>The selection reported when the current cell last moved to another row, while Mono's grid may select that row anew.</summary>
        private DataGridViewRow[] selecaoDoMovimento;

        /// <summary>
        /// Mono's grid, when the current cell moves to another row (a key, CurrentCell set), deselects the old row
        /// and selects the new one in steps, raising SelectionChanged with no row selected, then clears and selects
        /// the new row once more. Telerik's grid raises it once, with the new row selected.
        /// </summary>
        protected override bool SetCurrentCellAddressCore(int columnIndex, int rowIndex, bool setAnchorCellAddress, bool validateCurrentCell, bool throughMouseClick)
        {
            // Moving to another row validates the current one first (RadGridView.cs); cancelled, nothing moves.
            if (rowIndex >= 0 && CurrentCellAddress.Y >= 0 && rowIndex != CurrentCellAddress.Y && !ValidaLinhaAtual())
            {
                movimentoRecusado = true;
                return false;
            }
            if (selecaoSuspensa > 0 || rowIndex < 0 || rowIndex == CurrentCellAddress.Y)
                return base.SetCurrentCellAddressCore(columnIndex, rowIndex, setAnchorCellAddress, validateCurrentCell, throughMouseClick);
            bool movida = false;
            SemAvisoDeSelecao(() => movida = base.SetCurrentCellAddressCore(columnIndex, rowIndex, setAnchorCellAddress, validateCurrentCell, throughMouseClick), Selecao());
            selecaoDoMovimento = movida ? Selecao() : null;
            return movida;
        }

        protected override void OnSelectionChanged(EventArgs e)
        {
            if (selecaoSuspensa > 0) return;
            if (selecaoDoMovimento != null)
            {
                // A step of selecting the new current row: it is not (alone) selected yet.
                if (base.CurrentRow != null && (!base.CurrentRow.Selected || (!MultiSelect && base.SelectedRows.Count > 1))) return;
                bool mesma = Selecao().SequenceEqual(selecaoDoMovimento);
                selecaoDoMovimento = null;
                if (mesma) return;
            }
            base.OnSelectionChanged(e);
        }

        /// <summary>Set when RowValidating kept the current row during a click.</summary>
        private bool movimentoRecusado;

        /// <summary>
        /// A click selects its row (and each of its cells, each raising SelectionChanged in Mono's grid) in one go.
        /// Mono's grid selects the clicked row even when the current row stays (RowValidating cancelled); Telerik's
        /// keeps the current row selected then.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            movimentoRecusado = false;
            HitTestInfo alvo = HitTest(e.X, e.Y);
            System.Drawing.Rectangle antes = AreaDaCelula(alvo);
            SemAvisoDeSelecao(() =>
            {
                base.OnMouseDown(e);
                if (movimentoRecusado && base.CurrentRow != null)
                {
                    ClearSelection();
                    base.CurrentRow.Selected = true;
                }
            }, Selecao());
            System.Drawing.Rectangle depois = AreaDaCelula(alvo);
            deslocamentoDoClique = antes.IsEmpty || depois.IsEmpty ? System.Drawing.Size.Empty : new System.Drawing.Size(depois.X - antes.X, depois.Y - antes.Y);
        }

        private System.Drawing.Rectangle AreaDaCelula(HitTestInfo h)
        {
            return h.Type == DataGridViewHitTestType.Cell ? GetCellDisplayRectangle(h.ColumnIndex, h.RowIndex, false) : System.Drawing.Rectangle.Empty;
        }

        /// <summary>
        /// Runs a change of the grid's rows (binding) whose steps would each raise SelectionChanged; the event is
        /// raised once afterwards, if the selected rows are not the ones selected before.
        /// </summary>
        private void SemAvisoDeSelecao(Action mudanca, DataGridViewRow[] antes)
        {
            selecaoSuspensa++;
            try { mudanca(); }
            finally { selecaoSuspensa--; }
            if (selecaoSuspensa == 0 && !Selecao().SequenceEqual(antes)) base.OnSelectionChanged(EventArgs.Empty);
        }

        private DataGridViewRow[] Selecao()
        {
            return base.SelectedRows.Cast<DataGridViewRow>().OrderBy(r => r.Index).ToArray();
        }
    }
}
