/*
 * Writes a minimal xlsx package into a MemoryStream for the import tests: the content types, the
 * root relationship, the workbook, the workbook relationships and one worksheet part per sheet
 * given. One pass over the sheets fills three StringBuilders with an entry per sheet and writes
 * each worksheet at once, and the shared parts are closed and written after the loop. Every
 * non-empty cell becomes an inline string with its text XML-escaped. The stream comes back rewound
 * and open.
 */
using System.IO;
using System.IO.Compression;
using System.Security;
using System.Text;

namespace ObteRa.Tests
{
    /// <summary>Planilha xlsx mínima (células de texto), escrita para os testes de importação.</summary>
    public static class Planilha
    {
        /// <summary>
        /// Each tuple is a sheet name and its rows of cell texts. Sheet f becomes sheet(f+1).xml,
        /// referenced from the workbook as rId(f+1) with sheetId f+1.
        /// </summary>
        public static MemoryStream Xlsx(params (string nome, string[][] linhas)[] folhas)
        {
            var ms = new MemoryStream();
            // With leaveOpen set to true, disposing the archive finishes writing it into ms
            // without closing ms, which the method returns.
            using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
            {
                var tipos = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/>");
                var livro = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\"?><workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"><sheets>");
                var rels = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">");
                for (int f = 0; f < folhas.Length; f++)
                {
                    int n = f + 1;
                    tipos.Append("<Override PartName=\"/xl/worksheets/sheet" + n + ".xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/>");
                    livro.Append("<sheet name=\"" + folhas[f].nome + "\" sheetId=\"" + n + "\" r:id=\"rId" + n + "\"/>");
                    rels.Append("<Relationship Id=\"rId" + n + "\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet" + n + ".xml\"/>");
                    var folha = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\"?><worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>");
                    for (int r = 0; r < folhas[f].linhas.Length; r++)
                    {
                        // Row numbers in the sheet are 1-based, so row r of the input is written
                        // as r + 1.
                        folha.Append("<row r=\"" + (r + 1) + "\">");
                        // Empty strings write no cell, so the row keeps its number but has a gap.
                        // The cell reference is the column letter plus the row, so c = 2 in r = 0
                        // gives "C1".
                        for (int c = 0; c < folhas[f].linhas[r].Length; c++)
                            if (folhas[f].linhas[r][c] != "")
                                folha.Append("<c r=\"" + Coluna(c) + (r + 1) + "\" t=\"inlineStr\"><is><t>" + SecurityElement.Escape(folhas[f].linhas[r][c]) + "</t></is></c>");
                        folha.Append("</row>");
                    }
                    folha.Append("</sheetData></worksheet>");
                    Gravar(zip, "xl/worksheets/sheet" + n + ".xml", folha.ToString());
                }
                // The content types can be closed only here, because each sheet added its own
                // Override entry in the loop.
                Gravar(zip, "[Content_Types].xml", tipos.Append("</Types>").ToString());
                Gravar(zip, "_rels/.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
                Gravar(zip, "xl/workbook.xml", livro.Append("</sheets></workbook>").ToString());
                Gravar(zip, "xl/_rels/workbook.xml.rels", rels.Append("</Relationships>").ToString());
            }
            // The position is rewound so the reader starts at the beginning of the archive.
            ms.Position = 0;
            return ms;
        }

        /// <summary>
        /// Turns a 0-based column index into letters. Below 26 it gives one letter (0 → "A", 25 →
        /// "Z"). Otherwise it gives two: c = 27 gives 'A' + 27/26 - 1 = 'A' and 'A' + 27%26 = 'B',
        /// so "AB". Two letters reach up to c = 701, which is "ZZ".
        /// </summary>
        private static string Coluna(int c)
        {
            return c < 26 ? ((char)('A' + c)).ToString() : ((char)('A' + c / 26 - 1)).ToString() + (char)('A' + c % 26);
        }

        private static void Gravar(ZipArchive zip, string nome, string conteudo)
        {
            // UTF8Encoding(false) writes no byte-order mark, which matches the UTF-8 declarations.
            // Disposing the writer closes the entry stream before the next entry is created.
            using (var w = new StreamWriter(zip.CreateEntry(nome).Open(), new UTF8Encoding(false)))
                w.Write(conteudo);
        }
    }
}
