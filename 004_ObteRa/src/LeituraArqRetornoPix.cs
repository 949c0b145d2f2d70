/*
 * Describes one PIX return-file read request, which LeituraArqRetornoPixProcess consumes through
 * the protected internal fields. One constructor takes the file content and its metadata directly.
 * The other takes only an acompanhamento id, and DownloadArquivo later fills the content and
 * metadata from the stored record. Both constructors set the same process type, the class name
 * "LeituraArqRetornoPixProcess" and zipping on the Processo base, and ToString renders the request
 * as an HTML fragment.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using BancosTelmerix;

#pragma warning disable CS1591

[Serializable]
public class LeituraArqRetornoPix : Processo
{
    #region Atributos Protegidos
    protected internal string _Nome_Arquivo;
    protected internal string _BancoLog;
    protected internal string _ConteudoArquivo;
    protected internal string _Usuario;
    protected internal DateTime _DataArquivo;
    protected internal int _CodBanco;
    protected internal int _TamanhoLinha;
    /// <summary>
    /// Null when the request is built with file content. Having a value is what makes
    /// ProcessaRelatorios re-read a stored file instead of recording a new one.
    /// </summary>
    protected internal int? _IdAcompanhamento;
    /// <summary>
    /// Only the id constructor sets this. ResumoRetornoPixProcess receives it when the summary
    /// report is built.
    /// </summary>
    protected internal bool _SomenteOcorrencias;
    #endregion

    #region Construtor
    public LeituraArqRetornoPix
    (
        string nome_arquivo, 
        DateTime data_arquivo, 
        int cod_banco, 
        string banco_log, 
        int tamanho_linha, 
        string usuario, 
        string conteudo_arquivo
    ) 
    {
        _Nome_Arquivo = nome_arquivo;
        _DataArquivo = data_arquivo;
        _CodBanco = cod_banco;
        _BancoLog = banco_log;
        _TamanhoLinha = tamanho_linha;
        _Usuario = usuario;
        _ConteudoArquivo = conteudo_arquivo;
        this.ProcessoTipo = ProcessoTipo.RelatorioExcecoesRecebimentoCobranca;
        this.Zipar = true;
        this.NomeClasse = "LeituraArqRetornoPixProcess";
    }

    /// <summary>
    /// Leaves name, date, bank and line length at their defaults until DownloadArquivo fills them
    /// from the stored record.
    /// </summary>
    public LeituraArqRetornoPix(int id_acompanhamento, string banco_log, string usuario, bool somenteOcorrencias)
    {
        _IdAcompanhamento = id_acompanhamento;
        _BancoLog = banco_log;
        _Usuario = usuario;
        _SomenteOcorrencias = somenteOcorrencias;
        this.ProcessoTipo = ProcessoTipo.RelatorioExcecoesRecebimentoCobranca;
        this.Zipar = true;
        this.NomeClasse = "LeituraArqRetornoPixProcess";
    }
    #endregion

    #region Métodos Públicos
    /// <summary>
    /// Monta informações
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        // Builds lines of the form "<strong>Arquivo:</strong> name<br />", with the file date
        // written as dd/MM/yyyy.
        StringBuilder sb = new StringBuilder(String.Empty);

        sb.AppendFormat("<strong>Arquivo:</strong> {0}", _Nome_Arquivo);
        sb.Append("<br />");

        sb.AppendFormat("<strong>Banco:</strong> {0}", _BancoLog);
        sb.Append("<br />");

        sb.AppendFormat("<strong>Data do arquivo:</strong> {0}", Convert.ToDateTime(_DataArquivo).ToString("dd/MM/yyyy"));
        sb.Append("<br />");

        return sb.ToString();
    }

    public string DownloadArquivo(int idAcompanhamento)
    {
        DataTable Dt = null;

        try
        {
            ArquivosRetornoBancos oAc = new ArquivosRetornoBancos();

            // Only the first returned row is used. It also overwrites name, date, bank and line
            // length on this instance, and the reader and the summary report then use those
            // values.
            Dt = oAc.Acomp_Arq_Retorno_Lista(idAcompanhamento);
            // If the lookup returns no rows, the method returns null and leaves the fields
            // unchanged.
            if (Dt.Rows.Count > 0)
            {
                DataRow Dr = Dt.Rows[0];
                _Nome_Arquivo = Dr["arquivo"].ToString();
                _DataArquivo = Convert.ToDateTime(Dr["data_arquivo"]);
                _CodBanco = Int32.Parse(Dr["banco"].ToString());
                _TamanhoLinha = Int32.Parse(Dr["tamanho_linha"].ToString());

                ASCIIEncoding ascii = new ASCIIEncoding();

                // Decodes the stored bytes as ASCII, so any byte above 127 comes out as '?'.
                return new StringBuilder(ascii.GetString((byte[])Dr["Conteudo_Arquivo"])).ToString();
            }
            else
                return null;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            if (Dt != null)
            {
                Dt.Dispose();
            }
        }
    }
    #endregion
}
