/*
 * Extracts the text of a PDF with PdfPig into one list of lines per page, joining words that share
 * the same bottom coordinate into one line. The byte-array overload copies the bytes into a memory
 * stream and hands it to the stream overload.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Linq;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;

public class LeitorPDF
{
    public ModelLeitorPdf ExtrairTexto(byte[] byteArray)
    {
        using (MemoryStream ms = new MemoryStream())
        {
            ms.Write(byteArray, 0, byteArray.Length);
            ms.Position = 0;
            return ExtrairTexto(ms);
        }
    }

    public ModelLeitorPdf ExtrairTexto(Stream stream)
    {
        ModelLeitorPdf model = new ModelLeitorPdf();
        StringBuilder texto = new StringBuilder();
        // Rewinds the stream so one the caller has already read is parsed from its start; this
        // requires a seekable stream.
        stream.Position = 0;

        using (PdfDocument document = PdfDocument.Open(stream))
        {
            foreach (Page page in document.GetPages())
            {
                texto.Clear();

                // Words go on the same line only when their bottom edges are exactly equal, so a
                // tiny vertical offset splits a line in two.
                foreach (var linha in page.GetWords().GroupBy(x => x.BoundingBox.Bottom))
                {
                    foreach (var palavra in linha)
                    {
                        // Se precisar mais espaços você pode ajustar de acordo com a necessidade
                        texto.Append(palavra.Text + " ");
                    }

                    texto.AppendLine();
                }

                // Converte para uma lista de string onde cada linha = uma item
                List<string> linhasDaPagina =
                    texto.ToString()
                            .Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None)
                            .ToList();

                // Every line ends with a newline, so each page's list ends with an empty string,
                // and each kept line ends with a space.
                model.Paginas.Add(linhasDaPagina);
            }
        }

        return model;
    }
}
public class ModelLeitorPdf
{
    public ModelLeitorPdf()
    {
        Paginas = new List<List<string>>();
    }

    public List<List<string>> Paginas { get; set; }
}
