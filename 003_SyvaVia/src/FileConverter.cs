/*
 * Copies an ExcelLibrary worksheet into a DataTable, taking the cell values of row index 0 as
 * column names and each later row as a data row.
 */
using System.Data;
using ExcelLibrary.SpreadSheet;
using Telerik.Web.UI;

public class FileConverter
{
    public static DataTable SheetToTable(Worksheet sheet)
    {
        DataTable ret = new DataTable();
        int firstRowIdx = sheet.Cells.FirstRowIndex;
        int lastRowIdx = sheet.Cells.LastRowIndex;
        for (int r = firstRowIdx; r <= lastRowIdx; r++)
        {
            Row row = sheet.Cells.GetRow(r);
            // The array is sized by the row's last column index, so positions before FirstColIndex
            // stay null. For example, a row with cells in columns 2 to 4 gives five values, the
            // first two null.
            object[] arList = new object[row.LastColIndex + 1];
            for (int c = row.FirstColIndex; c <= row.LastColIndex; c++)
            {
                Cell cell = row.GetCell(c);
                arList[c] = cell.Value;
            }

            if (r == 0)
            {
                foreach (object column in arList)
                {
                    // A null header cell is added with an empty string as its name.
                    ret.Columns.Add(column == null ? string.Empty : column.ToString());
                }
            }
            else
            {
                ret.Rows.Add(arList);
            }
        }
        return ret;
    }
}
