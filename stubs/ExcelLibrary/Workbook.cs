// Replacement for ExcelLibrary (ExcelLibrary.SpreadSheet): a workbook read with ExcelDataReader
// (xls and xlsx) exposed as worksheets, rows and cells. Called members only.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ExcelDataReader;

namespace ExcelLibrary.SpreadSheet
{
    public partial class Workbook
    {
        public List<Worksheet> Worksheets { get; } = new List<Worksheet>();

        public static Workbook Load(string file)
        {
            using (var fs = File.OpenRead(file))
                return Load(fs);
        }

        public static Workbook Load(Stream stream)
        {
            var livro = new Workbook();
            using (IExcelDataReader leitor = ExcelReaderFactory.CreateReader(stream))
            {
                do
                {
                    var folha = new Worksheet(leitor.Name);
                    int r = 0;
                    while (leitor.Read())
                    {
                        var linha = new Row();
                        for (int c = 0; c < leitor.FieldCount; c++)
                        {
                            object valor = leitor.GetValue(c);
                            if (valor != null)
                                linha.SetCell(c, new Cell(valor));
                        }
                        if (linha.Celulas.Count > 0)
                            folha.Cells.SetRow(r, linha);
                        r++;
                    }
                    livro.Worksheets.Add(folha);
                } while (leitor.NextResult());
            }
            return livro;
        }
    }

    public partial class Worksheet
    {
        public Worksheet(string name) { Name = name; }
        public string Name { get; set; }
        public CellCollection Cells { get; } = new CellCollection();
    }

    public partial class CellCollection
    {
        private readonly SortedDictionary<int, Row> _linhas = new SortedDictionary<int, Row>();

        public int FirstRowIndex { get { return _linhas.Count == 0 ? 0 : _linhas.Keys.First(); } }
        public int LastRowIndex { get { return _linhas.Count == 0 ? -1 : _linhas.Keys.Last(); } }

        public Row GetRow(int rowIndex)
        {
            Row linha;
            if (!_linhas.TryGetValue(rowIndex, out linha))
            {
                linha = new Row();
                _linhas[rowIndex] = linha;
            }
            return linha;
        }

        internal void SetRow(int rowIndex, Row row) { _linhas[rowIndex] = row; }
    }

    public partial class Row
    {
        internal readonly SortedDictionary<int, Cell> Celulas = new SortedDictionary<int, Cell>();

        public int FirstColIndex { get { return Celulas.Count == 0 ? 0 : Celulas.Keys.First(); } }
        public int LastColIndex { get { return Celulas.Count == 0 ? -1 : Celulas.Keys.Last(); } }

        public Cell GetCell(int colIndex)
        {
            Cell celula;
            return Celulas.TryGetValue(colIndex, out celula) ? celula : Cell.EmptyCell;
        }

        internal void SetCell(int colIndex, Cell cell) { Celulas[colIndex] = cell; }
    }

    public partial class Cell
    {
        public static readonly Cell EmptyCell = new Cell(null);
        public Cell(object value) { Value = value; }
        public object Value { get; set; }
        public bool IsEmpty { get { return Value == null; } }
    }
}
