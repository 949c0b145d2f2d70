/*
 * Keeps a per-feature, per-client file cache on disk under the application's "temp" folder and
 * expires old entries. Each stored name carries a yyyyMMddHHmmss stamp, so readers search with a
 * "_*" wildcard and Limpar can read the stamp back to judge age. For ControleDocumentos the stamp
 * goes on the first folder of the relative path; for the other features it goes on the file name.
 * CaminhoCache builds the root every other method starts from, and MontarCaminhoArquivo adds the
 * stamp or the wildcard. Excluir and ExcluirDiretoriosVazios remove entries together with folders
 * left holding nothing else. LimparArquivos reads expiry days through ParamSistema, calls Limpar
 * per feature and records each run with GravaParametros.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Web;

public class ControleCache
{
    #region Variáveis
    /// <summary>
    /// Default feature, used whenever a call passes null; when both are null, CaminhoCache throws.
    /// </summary>
    private readonly Funcionalidade? _funcionalidade;
    /// <summary>
    /// Client folder name; when null, CaminhoCache falls back to DadosLicenca.IdentifCliente and
    /// then to an empty string.
    /// </summary>
    private readonly string _identificacaoCliente;
    /// <summary>
    /// Lets relative paths be split on either '\' or '/', so callers may use both styles.
    /// </summary>
    private static readonly char[] _directorySeparators = new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
    #endregion
    #region Construtores
    /// <summary>
    /// Both arguments are optional; without a feature here, every call must pass one or
    /// CaminhoCache throws ArgumentException.
    /// </summary>
    public ControleCache(Funcionalidade? funcionalidade = default(Funcionalidade?), string identificacaoCliente = default(string))
    {
        _funcionalidade = funcionalidade;
        _identificacaoCliente = identificacaoCliente;
    }
    #endregion
    #region Enumerações
    /// <summary>
    /// Each value selects a subfolder through GetNomePastaFuncionalidade; ControleDocumentos also
    /// changes how names are stamped and resolved.
    /// </summary>
    public enum Funcionalidade
    {
        ControleDocumentos,
        eSocial,
        Reinf
    }
    #endregion
    #region Métodos Públicos
    /// <summary>
    /// ignorarIdentifCliente stops the path at the feature folder, which Limpar uses to sweep every
    /// client folder at once.
    /// </summary>
    public string CaminhoCache(Funcionalidade? funcionalidade = default(Funcionalidade?), bool ignorarIdentifCliente = false)
    {
        funcionalidade = funcionalidade ?? _funcionalidade;

        if (!funcionalidade.HasValue)
        {
            throw new ArgumentException("A funcionalidade não foi informada");
        }

        var identificacaoCliente = string.Empty;
        if (!ignorarIdentifCliente)
        {
            identificacaoCliente = _identificacaoCliente ?? DadosLicenca.IdentifCliente ?? string.Empty;
        }
        // The whole result, base directory included, is lowercased to match the lowercased names
        // from MontarCaminhoArquivo. Example: feature eSocial and client "ABC" give
        // <base>\temp\esocial\abc; with the client ignored, Path.Combine skips the empty last
        // segment and the path ends at \esocial.
        return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "temp", GetNomePastaFuncionalidade(funcionalidade.Value), identificacaoCliente).ToLower();
    }
    #endregion

/// <summary>
/// Pairs of keys per feature: the _DIAS key is read for the number of days to keep, and the other
/// is written with the date of the last cleanup.
/// </summary>
private const string _chaveControleDoctosCache = "CD@CACHE";
private const string _chaveControleDoctosCacheDias = "CD@CACHE_DIAS";
private const string _chaveeSocialCache = "ES@CACHE";
private const string _chaveeSocialCacheDias = "ES@CACHE_DIAS";
private const string _chaveReinfCache = "RE@CACHE";
private const string _chaveReinfCacheDias = "RE@CACHE_DIAS";
public void LimparArquivos(int? sys = null, string stringConexao = null)
    {
        var chaveCache = _chaveControleDoctosCache;
        var exceptions = new List<Exception>();
        try
        {

            // If the system code can't be obtained, 50 is used and the ControleDocumentos record
            // key gets the "@GP" suffix.
            sys = sys ?? BaseUtility.GetCodigoSistema();

        }
        catch
        {
            sys = 50;
            chaveCache += "@GP";
        }
        try {

        // Skips all work when all three last-cleanup dates in DadosLicenca are today or later;
        // otherwise each section below checks its own date.
        if ((DadosLicenca.DataCacheControleDoctos.HasValue && DadosLicenca.DataCacheControleDoctos.Value.Date >= DateTime.Now.Date) && (DadosLicenca.DataCacheeSocial.HasValue && DadosLicenca.DataCacheeSocial.Value.Date >= DateTime.Now.Date) && (DadosLicenca.DataCacheReinf.HasValue && DadosLicenca.DataCacheReinf.Value.Date >= DateTime.Now.Date)) 
        {
            return;
        }

        IEnumerator eParam = null;
        var param = new ParamSistema(stringConexao);
        // Starts at 0, which makes Limpar do nothing, and the same variable is shared by all three
        // sections.
        byte diasExpiracao = 0;
            // Today's date at midnight, so the time part is always 00:00:00; this is the value
            // recorded as the last cleanup.
            var dataHoraLimpeza = DateTime.Today.ToString("dd/MM/yyyy HH:mm:ss");
            if (!DadosLicenca.DataCacheControleDoctos.HasValue || DadosLicenca.DataCacheControleDoctos.Value.Date < DateTime.Now.Date)
            {
                try
                {

                    // The list is walked as alternating key and value: on a match the next item is
                    // the day count, and the extra MoveNext skips past it. Example: items
                    // "CD@CACHE_DIAS", "7" give diasExpiracao 7. Values that aren't numbers or
                    // exceed 255 make Convert.ToByte throw. The system code here is the literal
                    // 50, not sys.
                    eParam = param.ListaParametrosValor(0, BaseUtility.SQLKey(_chaveControleDoctosCacheDias), 50).GetEnumerator();
                    while (eParam.MoveNext())
                    {
                        if (Convert.ToString(eParam.Current) == _chaveControleDoctosCacheDias)
                        {
                            eParam.MoveNext();
                            diasExpiracao = Convert.ToByte(eParam.Current);
                            eParam.MoveNext();
                        }
                    }
                    // The record is updated only when Limpar reports that it ran: days were
                    // positive, the last cleanup was absent or no later than the start of
                    // yesterday, and the folder existed.
                    if (Limpar(DadosLicenca.DataCacheControleDoctos, diasExpiracao, Funcionalidade.ControleDocumentos))
                    {
                        param.GravaParametros("U", 0, chaveCache, dataHoraLimpeza, (byte[])null, sys.Value);
                    }
                }
                catch (Exception ex)
                {
                    // Failures are collected so the other sections still run; only the first is
                    // rethrown at the end.
                    exceptions.Add(ex);
                }
            }


            // At most one of the eSocial or Reinf sections runs, chosen by system code: 82 for
            // eSocial, and 85, 88 or 90 for Reinf. Other codes clean ControleDocumentos only.
            if (sys == 82)
            {
                if (!DadosLicenca.DataCacheeSocial.HasValue || DadosLicenca.DataCacheeSocial.Value.Date < DateTime.Now.Date)
                {
                try
                {
                    // Same key/value walk as above, but the list is fetched for the current system
                    // code.
                    eParam = param.ListaParametrosValor(0, BaseUtility.SQLKey(_chaveeSocialCacheDias), sys.Value).GetEnumerator();
                    while (eParam.MoveNext())
                    {
                        if (Convert.ToString(eParam.Current) == _chaveeSocialCacheDias)
                        {
                            eParam.MoveNext();
                            diasExpiracao = Convert.ToByte(eParam.Current);
                            eParam.MoveNext();
                        }
                    }
                    if (Limpar(DadosLicenca.DataCacheeSocial, diasExpiracao, Funcionalidade.eSocial))
                    {
                        param.GravaParametros("U", 0, _chaveeSocialCache, dataHoraLimpeza, (byte[])null, sys.Value);
                    }
                }
                catch (Exception ex)
                {
                    exceptions.Add(ex);
                }
                }
            }
            else if (sys == 85 || sys == 90 || sys == 88)
            {
                if (!DadosLicenca.DataCacheReinf.HasValue || DadosLicenca.DataCacheReinf.Value.Date < DateTime.Now.Date)
                {
                try
                {
                    eParam = param.ListaParametrosValor(0, BaseUtility.SQLKey(_chaveReinfCacheDias), sys.Value).GetEnumerator();
                    while (eParam.MoveNext())
                    {
                        if (Convert.ToString(eParam.Current) == _chaveReinfCacheDias)
                        {
                            eParam.MoveNext();
                            diasExpiracao = Convert.ToByte(eParam.Current);
                            eParam.MoveNext();
                        }
                    }
                    if (Limpar(DadosLicenca.DataCacheReinf, diasExpiracao, Funcionalidade.Reinf))
                    {
                        param.GravaParametros("U", 0, _chaveReinfCache, dataHoraLimpeza, (byte[])null, sys.Value);
                    }
                }
                catch (Exception ex)
                {
                    exceptions.Add(ex);
                }
                }
            }
            // Goes to the outer catch, so callers see it only when debugging is enabled.
            if (exceptions.Count > 0) throw exceptions.First();
        }
        catch (Exception ex)
        {
            // Decided by the current HTTP request's debugging flag; otherwise every error caught
            // here is dropped and the method returns normally.
            if (HttpContext.Current.IsDebuggingEnabled)
            {
                throw ex;
            }
        }
    }
#region Métodos Públicos

/// <summary>
/// Returns true once past the guards with an existing folder, even if nothing matched; a missing
/// folder is created and false returned.
/// </summary>
public bool Limpar(DateTime? dataLimpeza, byte diasExpiracao, Funcionalidade? funcionalidade = default, bool todosExpirados = false)
    {
        var caminhoCache = CaminhoCache(funcionalidade, todosExpirados);

        // A null dataLimpeza compares false and lets cleanup proceed. Example: a cleanup dated
        // yesterday at midnight is not greater than Today minus one day, so it proceeds; one dated
        // today returns false.
        if (diasExpiracao <= 0 || (dataLimpeza > DateTime.Today.AddDays(-1))) return false;

        if (!Directory.Exists(caminhoCache))
        {
            Directory.CreateDirectory(caminhoCache);
            return false;
        }

        // Example: 30 days gives a cutoff 30 days before now, time of day included.
        var dataLimite = DateTime.Now.AddDays(-diasExpiracao);
        var arquivoLength = 14;
        IEnumerable<string> resultado = null;
        switch (funcionalidade)
        {
            case Funcionalidade.ControleDocumentos:
                resultado = todosExpirados
                    ? Directory.EnumerateDirectories(caminhoCache).SelectMany(p => Directory.EnumerateDirectories(p))
                    : Directory.EnumerateDirectories(caminhoCache);
                break;
            default:
                // Other features stamp file names, so every file at any depth is a candidate, and
                // full paths shorter than 50 characters are deleted without reading a stamp.
                arquivoLength = 50;
                resultado = Directory.EnumerateFiles(caminhoCache, "*", SearchOption.AllDirectories);
                break;
        }

        // Anything whose stamp can't be read counts as expired: paths shorter than arquivoLength,
        // names under 14 characters, or last 14 characters that don't parse as yyyyMMddHHmmss.
        // Otherwise the stamp is compared with the cutoff. The extension is dropped first, so
        // "recibo_<stamp>.xml" yields the stamp. With 30 days kept, a stamp 40 days old is deleted
        // and one 10 days old stays.
        resultado = resultado.Where(c =>
        {
            if (c.Length < arquivoLength) return true;
            var caminhoRelativo = Path.GetFileNameWithoutExtension(c);
            if (caminhoRelativo.Length < 14) return true;
            if (!DateTime.TryParseExact(caminhoRelativo.Substring(caminhoRelativo.Length - 14),
                                        "yyyyMMddHHmmss",
                                        DateTimeFormatInfo.CurrentInfo,
                                        DateTimeStyles.None,
                                        out DateTime dataUltimoAcesso))
            {
                return true;
            }
            return dataUltimoAcesso < dataLimite;
        });
        // The lazy query runs twice, once for Count and again for ToArray.
        if (resultado.Count() > 0)
        {
            var arquivos = resultado.ToArray();
            for (int i = 0; i < arquivos.Length; i++)
            {
                // Excluir swallows its own errors, so one entry that fails doesn't stop the loop.
                Excluir(arquivos[i], true, funcionalidade);
            }
        }
        return true;

    }

    /// <summary>
    /// Sweeps all three features across every client folder with a fixed 30 days and no
    /// last-cleanup date, so the date guard in Limpar never blocks it. The calls run in order, and
    /// an exception in one skips the remaining ones; it is rethrown only when debugging is enabled.
    /// </summary>
    public void LimparArquivosExpirados(int? sys = null)
    {
        try
        {
            // A failure to read the system code is ignored.
            sys = sys ?? BaseUtility.GetCodigoSistema();
        }
        catch
        {
        }
        try
        {

            Limpar(null, 30, Funcionalidade.ControleDocumentos, true);
            Limpar(null, 30, Funcionalidade.eSocial, true);
            Limpar(null, 30, Funcionalidade.Reinf, true);
        }

        catch (Exception ex)
        {

            if (HttpContext.Current.IsDebuggingEnabled)
            {
                throw ex;
            }
        }
    }
    /// <summary>
    /// Returns the full path of the first folder named caminhoPasta plus "_" and anything after it.
    /// It returns null when none matches or when the enumeration throws, such as for a missing
    /// cache folder. Feature errors from CaminhoCache are thrown before the try.
    /// </summary>
    public string RecuperarPasta(string caminhoPasta, Funcionalidade? funcionalidade = default)
    {
        var caminhoCache = CaminhoCache(funcionalidade);
        try {


        return Directory.EnumerateDirectories(caminhoCache, caminhoPasta + "_*")?.FirstOrDefault();
    }
        catch {
            return null;
        }
}

    /// <summary>
    /// Reads a cached entry's bytes and returns null when nothing matches, the file is empty, or
    /// any I/O error occurs.
    /// </summary>
    public byte[] RecuperarArquivo(string caminhoArquivo, string extensao = null, Funcionalidade? funcionalidade = default)
    {
        funcionalidade = funcionalidade ?? _funcionalidade;
        var caminhoBase = CaminhoCache(funcionalidade);
        // In read mode the stamp becomes a wildcard: "doc1/a.pdf" becomes "doc1_*\a.pdf", and for
        // other features "recibo" with extension "xml" becomes "recibo_*.xml".
        caminhoArquivo = MontarCaminhoArquivo(caminhoBase, caminhoArquivo, false, extensao, funcionalidade);

        try
        {
            if (funcionalidade == Funcionalidade.ControleDocumentos)
            {
                var diretorio = caminhoArquivo.Split(_directorySeparators)[0];
                // The first folder still holds the "_*" pattern, so this resolves it to the real
                // stamped folder name before searching inside it.
                diretorio = Directory.EnumerateDirectories(caminhoBase, diretorio).FirstOrDefault();
                if (string.IsNullOrEmpty(diretorio))
                {
                    return null;
                }
                // Rebuilds the relative path with the resolved name, so doc1_*\a.pdf becomes
                // doc1_<stamp>\a.pdf, still relative to caminhoBase.
                caminhoArquivo = Path.Combine(Path.GetFileName(diretorio), caminhoArquivo.Substring(caminhoArquivo.IndexOfAny(_directorySeparators) + 1));

            }

            // With no match FirstOrDefault yields null, the FileInfo constructor then throws, and
            // the catch turns that into a null result.
            caminhoArquivo = Directory.EnumerateFiles(caminhoBase, caminhoArquivo).FirstOrDefault();
            var arquivo = new FileInfo(caminhoArquivo);
            if (arquivo.Exists && arquivo.Length > 0)
            {
                return File.ReadAllBytes(caminhoArquivo);


            }
        }
        catch
        {
            // Continua o fluxo
        }

        return null;
    }

    /// <summary>
    /// Same lookup as the byte overload, but copies into the caller's stream, which must allow
    /// writing and seeking; otherwise the exception is caught and false returned.
    /// </summary>
    public bool RecuperarArquivo(string caminhoArquivo, Stream stream, string extensao = null, Funcionalidade? funcionalidade = default)
    {
        funcionalidade = funcionalidade ?? _funcionalidade;
        var caminhoBase = CaminhoCache(funcionalidade);
        caminhoArquivo = MontarCaminhoArquivo(caminhoBase, caminhoArquivo, false, extensao, funcionalidade);

        try
        {
            if (funcionalidade == Funcionalidade.ControleDocumentos)
            {
                var diretorio = caminhoArquivo.Split(_directorySeparators)[0];
                diretorio = Directory.EnumerateDirectories(caminhoBase, diretorio).FirstOrDefault();
                if (string.IsNullOrEmpty(diretorio))
                {
                    return false;
                }
                caminhoArquivo = Path.Combine(Path.GetFileName(diretorio), caminhoArquivo.Substring(caminhoArquivo.IndexOfAny(_directorySeparators) + 1));
            }

            caminhoArquivo = Directory.EnumerateFiles(caminhoBase, caminhoArquivo).FirstOrDefault();
            var arquivo = new FileInfo(caminhoArquivo);
            if (arquivo.Exists && arquivo.Length > 0)
            {
                using (var streamArquivo = arquivo.OpenRead())
                {
                    streamArquivo.Position = 0;
                    streamArquivo.CopyTo(stream);
                    // Rewound so the caller can read the copied content from the start.
                    stream.Position = 0;
                    return true;
                }
            }
        }
        catch
        {
            // Continua o fluxo
        }

        return false;
    }

    /// <summary>
    /// Realiza a obtenção do caminho de um determinado arquivo armazenado no cache.
    /// </summary>
    /// <param name="caminhoRelativo">Caminho relativo do arquivo sendo recuperado.</param>
    /// <param name="extensao">Extensão do arquivo que está sendo recuperado.</param>
    /// <param name="funcionalidade">Funcionalidade que o arquivo será recuperado do cache. Caso seja null, o parâmetro utilizado na construção do objeto é controlado.</param>
    public string RecuperarCaminhoArquivo(string caminhoRelativo, string extensao = null, Funcionalidade? funcionalidade = default)
    {
        // Returns the matching non-empty file's path rather than its contents; feature resolution
        // also sits inside the try, so every failure here yields null.
        try
        {
            funcionalidade = funcionalidade ?? _funcionalidade;
            var caminhoBase = CaminhoCache(funcionalidade);
            var caminhoCompleto = MontarCaminhoArquivo(caminhoBase, caminhoRelativo, false, extensao, funcionalidade);

            if (funcionalidade == Funcionalidade.ControleDocumentos)
            {
                var diretorio = caminhoCompleto.Split(_directorySeparators)[0];
                diretorio = Directory.EnumerateDirectories(caminhoBase, diretorio).FirstOrDefault();
                if (string.IsNullOrEmpty(diretorio))
                {
                    return null;
                }
                caminhoCompleto = Path.Combine(Path.GetFileName(diretorio), caminhoCompleto.Substring(caminhoCompleto.IndexOfAny(_directorySeparators) + 1));
            }

            caminhoCompleto = Directory.EnumerateFiles(caminhoBase, caminhoCompleto).FirstOrDefault();

            var arquivo = new FileInfo(caminhoCompleto);
            if (arquivo.Exists && arquivo.Length > 0)
            {
                return caminhoCompleto;
            }
        }
        catch
        {
            // Continua o fluxo
        }

        return null;
    }

    /// <summary>
    /// Writes the bytes and overwrites any file of the same name. Other features get a file stamped
    /// with the current second, so a save in a later second leaves the earlier file in place.
    /// </summary>
    public void SalvarArquivo(string caminhoRelativo, byte[] conteudoArquivo, string extensao = null, Funcionalidade? funcionalidade = default)
    {
        var caminhoBase = CaminhoCache(funcionalidade);
        var caminhoCompleto = MontarCaminhoArquivo(caminhoBase, caminhoRelativo, true, extensao, funcionalidade);
        // MontarCaminhoArquivo returns a relative path, so it is joined to the root here.
        caminhoCompleto = Path.Combine(caminhoBase, caminhoCompleto);

        var diretorio = Path.GetDirectoryName(caminhoCompleto);
        if (!string.IsNullOrEmpty(diretorio))
        {
            // Creates the stamped folder and any missing parents, root included.
            Directory.CreateDirectory(diretorio);
        }
        File.WriteAllBytes(caminhoCompleto, conteudoArquivo);
    }

    /// <summary>
    /// Same placement as the byte overload; the source is rewound to 0 first, so it must be
    /// seekable, and FileMode.Create replaces a file with the same name.
    /// </summary>
    public void SalvarArquivo(string caminhoRelativo, Stream streamArquivo, string extensao = null, Funcionalidade? funcionalidade = default)
    {
        var caminhoBase = CaminhoCache(funcionalidade);
        caminhoRelativo = MontarCaminhoArquivo(caminhoBase, caminhoRelativo, true, extensao, funcionalidade);
        caminhoRelativo = Path.Combine(caminhoBase, caminhoRelativo);
        var diretorio = Path.GetDirectoryName(caminhoRelativo);
        if (!string.IsNullOrEmpty(diretorio))
        {
            Directory.CreateDirectory(diretorio);
        }

        using (var file = new FileStream(caminhoRelativo, FileMode.Create))
        {
            streamArquivo.Position = 0;
            streamArquivo.CopyTo(file);
        }
    }

    /// <summary>
    /// Looks only at files directly in the feature root, not in subfolders; a missing root returns
    /// quietly.
    /// </summary>
    public void ExcluirArquivo(string caminhoArquivo, string extensao = null, Funcionalidade? funcionalidade = default)
    {
        var caminhoBase = CaminhoCache(funcionalidade);
        if (!Directory.Exists(caminhoBase))
        {
            return;
        }

        // "recibo" matches "recibo_<stamp>.xml". EnumerateFiles returns full paths, so the later
        // Path.Combine keeps that rooted path unchanged.
        caminhoArquivo = Directory.EnumerateFiles(caminhoBase, caminhoArquivo + "_*").FirstOrDefault();
        caminhoArquivo = MontarNomeArquivo(caminhoArquivo, extensao);
        caminhoArquivo = Path.Combine(caminhoBase, caminhoArquivo);

        // Excluir swallows errors, including a path that doesn't exist.
        Excluir(caminhoArquivo, funcionalidade: funcionalidade);
    }

    /// <summary>
    /// Removes the stamped folder and everything under it; when nothing matches, RecuperarPasta
    /// gives null and Excluir does nothing.
    /// </summary>
    public void ExcluirPasta(string caminhoPasta, Funcionalidade? funcionalidade = default)
    {
        var caminhoCompleto = RecuperarPasta(caminhoPasta, funcionalidade);
        Excluir(caminhoCompleto, true, funcionalidade);
    }

    /// <summary>
    /// Deletes every file under the stamped folder one by one and keeps the folder tree, since
    /// onlyFiles stops ExcluirDiretoriosVazios from removing folders.
    /// </summary>
    public void ExcluirConteudoPasta(string caminhoPasta, Funcionalidade? funcionalidade = default)
    {
        var caminhoCompleto = RecuperarPasta(caminhoPasta, funcionalidade);
        Excluir(caminhoCompleto, true, funcionalidade, true);
    }
    #endregion

    #region Métodos Privados

    /// <summary>
    /// Produces a lowercased path relative to caminhoCache, stamped with the current time when
    /// gravar is set and wildcarded otherwise.
    /// </summary>
    private string MontarCaminhoArquivo(string caminhoCache, string caminhoRelativo, bool gravar = false, string extensao = null, Funcionalidade? funcionalidade = default)
    {
        funcionalidade = funcionalidade ?? _funcionalidade;
        if (funcionalidade == Funcionalidade.ControleDocumentos)
        {
            // Only the first segment is stamped; deeper folders and the file name keep their
            // names.
            var pastas = caminhoRelativo.Split(_directorySeparators);
            if (gravar)
            {
                //Recupera a pasta referente aos documentos
                string pastaDocumentos = null;
                if (Directory.Exists(caminhoCache))
                {
                    pastaDocumentos = Directory.EnumerateDirectories(caminhoCache, pastas[0] + "_*")?.FirstOrDefault();
                }

                //Caso a pasta ainda não tenha sido criada para o documento, cria um nome novo (caso contrário, mantém o existente), usando a data atual no nome.
                if (string.IsNullOrEmpty(pastaDocumentos))
                {
                    pastas[0] = $"{pastas[0]}_{DateTime.Now:yyyyMMddHHmmss}";
                }
                else
                {
                    // Reusing the folder keeps its first stamp, so Limpar ages a document folder
                    // from its first save, not its latest.
                    pastas[0] = Path.GetFileName(pastaDocumentos);
                }
            }
            else
            {
                pastas[0] += "_*";
            }

            caminhoRelativo = Path.Combine(pastas);
        }
        else
        {
            // The stamp or wildcard follows the whole relative path, so an extension already
            // present ends up before it: "a.xml" becomes "a.xml_*". MontarNomeArquivo then adds
            // nothing, since the extension read back is ".xml_*".
            caminhoRelativo = string.Format("{0}_{1}", caminhoRelativo, (gravar ? DateTime.Now.ToString("yyyyMMddHHmmss") : "*"));
        }

        caminhoRelativo = MontarNomeArquivo(caminhoRelativo, extensao);
        return caminhoRelativo.ToLower();
    }


    /// <summary>
    /// Adds the extension only when the name has none and one is given, prefixing a dot if missing:
    /// ("recibo_*", "xml") gives "recibo_*.xml", while ("a.pdf", "xml") stays "a.pdf".
    /// </summary>
    private string MontarNomeArquivo(string nomeArquivo, string extensao)
    {
        if (string.IsNullOrEmpty(Path.GetExtension(nomeArquivo)) && !string.IsNullOrWhiteSpace(extensao))
        {
            if (extensao[0] != '.')
            {
                extensao = "." + extensao;
            }
            nomeArquivo += extensao;
        }
        return nomeArquivo;
    }

    /// <summary>
    /// Returns true after handling a non-blank path and false for a blank one or any exception. A
    /// missing path makes GetAttributes throw, so it ends in false.
    /// </summary>
    private bool Excluir(string caminho, bool recursive = false, Funcionalidade? funcionalidade = default, bool onlyFiles = false)
    {
        try
        {
        if (!string.IsNullOrWhiteSpace(caminho))
        {
            if ((File.GetAttributes(caminho) & FileAttributes.Directory) == FileAttributes.Directory)
            {
                if (onlyFiles)
                {
                    // Each file goes back through Excluir with onlyFiles set, so
                    // ExcluirDiretoriosVazios removes only the file itself.
                    var arquivos = Directory.EnumerateFiles(caminho, "*", SearchOption.AllDirectories);
                    foreach (var item in arquivos)
                    {
                        Excluir(item, recursive, funcionalidade, onlyFiles);
                    }
                }
                else
                {
                    // Without recursive, a non-empty folder makes Directory.Delete throw and the
                    // catch returns false.
                    Directory.Delete(caminho, recursive);
                }
            }
            else
            {
                // The root is recomputed with the instance's client, and walking up stops when it
                // reaches that folder.
                var caminhoBase = CaminhoCache(funcionalidade);
                ExcluirDiretoriosVazios(caminho, caminhoBase, funcionalidade, onlyFiles);
            }
            return true;
        }
        }
        catch
        {
        }
        return false;
    }

    private bool ExcluirDiretoriosVazios(string arquivo, string caminhoBase = null, Funcionalidade? funcionalidade = default, bool onlyFiles = false)
    {
        caminhoBase = caminhoBase ?? CaminhoCache(funcionalidade);
        var caminhoArquivo = Path.GetDirectoryName(arquivo);
        // A file sitting directly in the cache folder is deleted alone, and no folder is removed.
        if (NormalizePath(caminhoArquivo) != NormalizePath(caminhoBase))
        {
            var pathParaExclusao = string.Empty;
            // Counts files at every depth, so a folder whose only file is the target counts as
            // holding nothing else, even with empty subfolders.
            var diretorios = Directory.EnumerateFiles(caminhoArquivo, "*", SearchOption.AllDirectories);
            // Climbs while the current folder's only file is the target, keeping the highest such
            // folder and stopping at the root. Example: if root\a\b\f.txt is the only file under
            // a, pathParaExclusao becomes root\a\b, then root\a; the next parent is the root, so
            // root\a is removed. If a held another file, only root\a\b is removed.
            while (diretorios.Count() == 1 && NormalizePath(diretorios.FirstOrDefault()) == NormalizePath(arquivo))
            {
                pathParaExclusao = caminhoArquivo;
                caminhoArquivo = Path.GetDirectoryName(caminhoArquivo);

                if (NormalizePath(caminhoArquivo) == NormalizePath(caminhoBase))
                {
                    break;
                }

                diretorios = Directory.EnumerateFiles(caminhoArquivo, "*", SearchOption.AllDirectories);
            }

            // With onlyFiles, or when the parent folder held other files, only the file is
            // deleted.
            if (!string.IsNullOrWhiteSpace(pathParaExclusao) && !onlyFiles)
            {
                Directory.Delete(pathParaExclusao, true);
                return true;
            }
            else
            {
                File.Delete(arquivo);
                return true;
            }
        }
        File.Delete(arquivo);
        return true;
    }
    /// <summary>
    /// Needs an absolute path for the Uri. Comparing full paths in upper case without trailing
    /// separators makes "C:\x\" and "c:\X" equal.
    /// </summary>
    public string NormalizePath(string path)
    {
        return Path.GetFullPath(new Uri(path).LocalPath)
                   .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                   .ToUpperInvariant();
    }

    /// <summary>
    /// Only ControleDocumentos gets the short name; the others use the enum name, which
    /// CaminhoCache later lowercases.
    /// </summary>
    private string GetNomePastaFuncionalidade(Funcionalidade funcionalidade)
    {
        if (funcionalidade == Funcionalidade.ControleDocumentos)
        {
            return "cd";
        }
        return funcionalidade.ToString();
    }

    #endregion
}
