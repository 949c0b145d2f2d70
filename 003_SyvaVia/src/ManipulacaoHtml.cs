/*
 * Cleans an HTML text and rewrites its image references to bare file names, recording each
 * distinct name in oDtImagens. FormatarHtml removes line breaks and tabs and decodes &lt; and
 * &gt;. Only when the text then holds both <html and </html> plus an <img does it run
 * LerImagensHtml. That method runs three passes in a fixed order: embedded data:image sources
 * become quoted imageN.ext names, each <img src is extracted, and each local path is replaced by
 * its file name. Because the first pass runs before extraction, the generated names are the ones
 * later listed in the table.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Data;

public class ManipulacaoHtml
{
    /// <summary>
    /// Replaced by a new table on each SetarReferenciaImagem call, with one row per distinct local
    /// image file name and true passed for obrigatorio. It stays null until that method runs.
    /// </summary>
    public DataTable oDtImagens;

    private static DataTable DefineDataTable() {
        DataTable oDtLocal = new DataTable();
        oDtLocal.Columns.Add("nomeImg", typeof(string));
        oDtLocal.Columns.Add("obrigatorio", typeof(string));
        return oDtLocal;
    }
    
    
    public string FormatarHtml(string arquivoHtml)
    {
        bool podeFormatar = false;

        arquivoHtml = Regex.Replace(arquivoHtml, @"\r\n", "");
        arquivoHtml = Regex.Replace(arquivoHtml, @"\t", "");
        // Decoding &lt; and &gt; before the checks below lets an escaped document be recognised as
        // HTML and its <img tags be found.
        arquivoHtml = Regex.Replace(arquivoHtml, @"&lt;", "<");
        arquivoHtml = Regex.Replace(arquivoHtml, @"&gt;", ">");

        if (arquivoHtml.Contains("<html") && arquivoHtml.Contains("</html>")) { podeFormatar = true; }

        if (podeFormatar && arquivoHtml.Contains("<img"))
        {
            arquivoHtml = LerImagensHtml(arquivoHtml);
        }

        return arquivoHtml;
    }

    public string LerImagensHtml(string arquivoHtml)
    {
        try
        {
            arquivoHtml = AtualizaCaminhoImagens(arquivoHtml);
            string[] caminhoCompletoImagens = GetCaminhoImagens(arquivoHtml);
            arquivoHtml = SetarReferenciaImagem(arquivoHtml, caminhoCompletoImagens);
            return arquivoHtml;
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    public string[] GetCaminhoImagens(string arquivoHtml)
    {
        try
        {
            int inicioProcura = 0;
            int caminhoImagemInicio = 0;

            // The array length is the count of "<img" in the text; a tag whose src has none of the
            // listed extensions leaves its slot null, and that slot is skipped further down.
            int ocorrenciasImagem = CountRepeticaoOcorrencia(arquivoHtml, "<img");
            string[] caminhoCompletoImagens = new string[ocorrenciasImagem];

            for (int i = 0; i < ocorrenciasImagem; i++)
            {
                // Takes the tag text from "<img" up to but excluding the next ">". inicioProcura
                // then moves four past that "<img", so the next pass finds the following tag.
                string src = arquivoHtml.Substring(arquivoHtml.IndexOf("<img", inicioProcura), (arquivoHtml.Substring(arquivoHtml.IndexOf("<img", inicioProcura)).IndexOf(">")));
                inicioProcura = (arquivoHtml.IndexOf("<img", inicioProcura)) + 4;
                // Points at the character after "src=", normally the opening quote; with no src=
                // in the tag, IndexOf gives -1 and this becomes 3.
                caminhoImagemInicio = (src.IndexOf("src=")) + 4;

                #region tipos de imagens

                // Each extension test overwrites the slot when it matches, so the last listed
                // extension found in the tag wins. Example: tag text <img src="img/a.png" yields
                // "img/a.png (with the leading quote), which the cleanup below turns into
                // img/a.png by changing quotes to spaces and trimming.
                if (src.Contains(".jpg"))
                {
                    caminhoCompletoImagens[i] = src.Substring(caminhoImagemInicio, (src.IndexOf(".jpg") - caminhoImagemInicio + 4));
                }

                if (src.Contains(".jpeg"))
                {
                    caminhoCompletoImagens[i] = src.Substring(caminhoImagemInicio, (src.IndexOf(".jpeg") - caminhoImagemInicio + 5));
                }

                if (src.Contains(".gif"))
                {
                    caminhoCompletoImagens[i] = src.Substring(caminhoImagemInicio, (src.IndexOf(".gif") - caminhoImagemInicio + 4));
                }

                if (src.Contains(".png"))
                {
                    caminhoCompletoImagens[i] = src.Substring(caminhoImagemInicio, (src.IndexOf(".png") - caminhoImagemInicio + 4));
                }

                if (src.Contains(".bmp"))
                {
                    caminhoCompletoImagens[i] = src.Substring(caminhoImagemInicio, (src.IndexOf(".bmp") - caminhoImagemInicio + 4));
                }

                #endregion

                if (caminhoCompletoImagens[i] != null)
                    caminhoCompletoImagens[i] = caminhoCompletoImagens[i].Replace("src=", "").Replace('"', ' ').Trim();
            }
            return caminhoCompletoImagens;
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

	public string SetarReferenciaImagem(string arquivoHtml, string[] caminhoImagens)
	{
        try
        {
        oDtImagens = DefineDataTable();
			
        foreach (string src in caminhoImagens)
        {
            // Absolute web URLs are left untouched and not recorded; only relative or local paths
            // are reduced to file names.
            if (src != null && !src.Contains("http://") && !src.Contains("https://"))
            {
                string nomeArquivoImagem = GetNomeArquivo(src);
                // A file name already in the table is neither added again nor substituted.
                // String.Replace changes every copy of the path at once, so a path repeated in
                // several tags is handled on its first visit.
                if (!oDtImagens.Select("nomeImg = '" + nomeArquivoImagem.Replace("'", "''") + "'").Any())
                    {
                        oDtImagens.Rows.Add(nomeArquivoImagem, true);
                        arquivoHtml = arquivoHtml.Replace(src, nomeArquivoImagem);
                }
            }
        }

        return arquivoHtml;
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }
	public string GetNomeArquivo(string caminhoArquivo)
	{
		string nomeArquivo = string.Empty;
		int firstOccurrence = 0;

		try
		{
			// Both separators are unified so the loop only has to cut at backslashes. Example:
			// "img/sub/a.png" loses "img\" and then "sub\" and returns "a.png"; a name with no
			// separator comes back unchanged.
			caminhoArquivo = caminhoArquivo.Replace("/", @"\");

			while (firstOccurrence != -1)
			{
				if (caminhoArquivo.Contains(@"\"))
				{
					firstOccurrence = caminhoArquivo.IndexOf(@"\");
				}
				else
				{
					firstOccurrence = -1;
				}

				if (firstOccurrence != -1)
				{
					caminhoArquivo = caminhoArquivo.Substring(firstOccurrence + 1);
				}
				else
				{
					nomeArquivo = caminhoArquivo.Replace(@"\", "");
					break;
				}
			}
			return nomeArquivo;
		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message);
		}
	}

	public int CountRepeticaoOcorrencia(string texto, string ocorrencia)
	{
		int pos = -1;
		int count = 0;
		while (true)
		{
			// The search restarts one character past the last hit, so overlapping matches are
			// counted: "aa" occurs twice in "aaa".
			pos = texto.IndexOf(ocorrencia, (pos + 1));

			if (pos == -1)
			{
				break;
			}
			count++;
		}
		return count;
	}

    public string AtualizaCaminhoImagens(string arquivoHtml)
    {
        try
        {
            int inicioProcura = 0;
            int caminhoImagemInicio = 0;
            // The loop count is the number of data URIs, and each pass moves to the "<img" tag
            // that holds the next one.
            int ocorrenciasImagem = CountRepeticaoOcorrencia(arquivoHtml, "src=\"data:image/");
            string caminhoCompletoImagens = string.Empty;
            int posDados = -1;

            for (int i = 0; i < ocorrenciasImagem; i++)
            {
                // Identical data URIs are all replaced in one pass, so fewer may remain than were
                // counted; the -1 break then ends the loop early.
                posDados = arquivoHtml.IndexOf("src=\"data:image/", posDados + 1);
                if (posDados == -1) { break; }
                // Steps back to the <img tag that owns this data URI, so that the tag's own text
                // is checked for the image type.
                inicioProcura = arquivoHtml.LastIndexOf("<img", posDados);
                string src = arquivoHtml.Substring(arquivoHtml.IndexOf("<img", inicioProcura), (arquivoHtml.Substring(arquivoHtml.IndexOf("<img", inicioProcura)).IndexOf(">")));
                inicioProcura = (arquivoHtml.IndexOf("<img", inicioProcura)) + 4;
                caminhoImagemInicio = (src.IndexOf("src=")) + 4;

                #region tipos de imagens

                // The type tests look at the whole tag text, not only the MIME part. Example: for
                // i = 1 with src="data:image/png;base64,...", the quoted value, both quotes
                // included, is replaced everywhere by "image1.png". GetCaminhoImagens later
                // extracts that as a plain file name.
                if (src.Contains("/jpg") || src.Contains("/jpeg") || src.Contains("/gif") || src.Contains("/png") || src.Contains("/bmp"))
                {
                    // The captured text runs from the value's opening quote to its closing quote.
                    caminhoCompletoImagens = src.Substring(caminhoImagemInicio, (src.IndexOf('"', caminhoImagemInicio + 1) - caminhoImagemInicio + 1));
                }

                if (src.Contains("/jpg"))
                {
                    arquivoHtml = arquivoHtml.Replace(caminhoCompletoImagens.ToString(), "\"image" + i.ToString() + ".jpg\"").Trim();
                }
                if (src.Contains("/jpeg"))
                {
                    arquivoHtml = arquivoHtml.Replace(caminhoCompletoImagens.ToString(), "\"image" + i.ToString() + ".jpeg\"").Trim();
                }
                if (src.Contains("/gif"))
                {
                    arquivoHtml = arquivoHtml.Replace(caminhoCompletoImagens.ToString(), "\"image" + i.ToString() + ".gif\"").Trim();
                }
                if (src.Contains("/png"))
                {
                    arquivoHtml = arquivoHtml.Replace(caminhoCompletoImagens.ToString(), "\"image" + i.ToString() + ".png\"").Trim();

                }
                if (src.Contains("/bmp"))
                {
                    arquivoHtml = arquivoHtml.Replace(caminhoCompletoImagens.ToString(), "\"image" + i.ToString() + ".bmp\"").Trim();
                }
                #endregion
            }
            return arquivoHtml;
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }
}
