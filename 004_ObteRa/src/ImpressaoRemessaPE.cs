/*
 * Carries the inputs for one remittance print run: three lancamento strings, a file name, a bank,
 * a remittance number, an online-collection flag and a key. It tags itself with
 * ProcessoTipo.ImprimirRemessaPE and the class name ImpressaoRemessaPEProcess. That class takes
 * this object in its object constructor and copies every field into its own state before it
 * queries the database. ValidaArquivo is a separate check that runs a database validation function
 * over the same three strings. ToString renders a one-line HTML summary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Text;

using DALTelmerix;
using System.Data.Common;

[Serializable]
public class ImpressaoRemessaPE : Processo
{
    protected internal string _Lancamentos1;
    protected internal string _Lancamentos2;
    protected internal string _Lancamentos3;
    protected internal string _NomeArquivo;
    protected internal int _NroRemessa;
    protected internal int _Banco;
    /// <summary>
    /// The two shorter constructors default this flag to false and _Chave to 0.
    /// </summary>
    protected internal bool _CobrancaOnline;
    protected internal int _Chave;
    
    /// <summary>
    /// Leaves ProcessoTipo and NomeClasse unset, unlike the constructors that take arguments, and
    /// leaves every field at its default.
    /// </summary>
    public ImpressaoRemessaPE()
    {
    }

    /// <summary>
    /// Equivalent to the full constructor with cobranca_online false and chave 0.
    /// </summary>
    public ImpressaoRemessaPE(string lancamentos1, string lancamentos2, string lancamentos3, string nomeArquivo, int banco, int nro_remessa)
    {
        this._Lancamentos1  = lancamentos1;
        this._Lancamentos2  = lancamentos2;
        this._Lancamentos3  = lancamentos3;
        this._NomeArquivo   = nomeArquivo;
        this._Banco         = banco;
        this._NroRemessa    = nro_remessa;
        this._CobrancaOnline = false;
        this._Chave = 0;

        // Each constructor that takes arguments sets this same pair, which names the process type
        // and the class that prints the request.
        this.ProcessoTipo = ProcessoTipo.ImprimirRemessaPE;
        this.NomeClasse = "ImpressaoRemessaPEProcess";
    }

    /// <summary>
    /// Equivalent to the full constructor with chave 0.
    /// </summary>
    public ImpressaoRemessaPE(string lancamentos1, string lancamentos2, string lancamentos3, string nomeArquivo, int banco, int nro_remessa, bool cobranca_online)
    {
        this._Lancamentos1  = lancamentos1;
        this._Lancamentos2  = lancamentos2;
        this._Lancamentos3  = lancamentos3;
        this._NomeArquivo   = nomeArquivo;
        this._Banco         = banco;
        this._NroRemessa    = nro_remessa;
        this._CobrancaOnline = cobranca_online;
        this._Chave = 0;

        this.ProcessoTipo = ProcessoTipo.ImprimirRemessaPE;
        this.NomeClasse = "ImpressaoRemessaPEProcess";
    }

    public ImpressaoRemessaPE(string lancamentos1, string lancamentos2, string lancamentos3, string nomeArquivo, int banco, int nro_remessa, bool cobranca_online, int chave)
    {
        this._Lancamentos1 = lancamentos1;
        this._Lancamentos2 = lancamentos2;
        this._Lancamentos3 = lancamentos3;
        this._NomeArquivo = nomeArquivo;
        this._Banco = banco;
        this._NroRemessa = nro_remessa;
        this._CobrancaOnline = cobranca_online;
        this._Chave = chave;

        this.ProcessoTipo = ProcessoTipo.ImprimirRemessaPE;
        this.NomeClasse = "ImpressaoRemessaPEProcess";
    }

    /// <summary>
    /// Runs the table-valued function with the three strings and a licence flag, and returns its
    /// rows as they come back. The connection is whatever the parameterless data-access constructor
    /// uses, with no connection string passed.
    /// </summary>
    public DataTable ValidaArquivo(string linha1, string linha2, string linha3)
    {
        // Cria Ojeto Telmerix e DataTable
        csDALTelmerix objTelmerix = new csDALTelmerix();
        DataTable dtDados = new DataTable();

        // Prepara o objeto DbCommand com os dados da procedure
        DbCommand dbCommand = objTelmerix.Cria_Comando("select * From dbo.CNDSF_VALIDA_IMPRESSAO_REMESSA_PE(@v_Linha_1, @v_Linha_2, @v_Linha_3, @p_TemGerencial)");
        dbCommand.CommandType = CommandType.Text;

        // Prepara os paramtetros que serão passados em tempo de execução
        DbParameter[] dbParameters = new DbParameter[4];
        dbParameters[0] = objTelmerix.Cria_Parametro("@v_Linha_1");
        dbParameters[1] = objTelmerix.Cria_Parametro("@v_Linha_2");
        dbParameters[2] = objTelmerix.Cria_Parametro("@v_Linha_3");
        dbParameters[3] = objTelmerix.Cria_Parametro("@p_TemGerencial");

        // Preenche os paramtetros que seram passados em tempo de execução
        dbParameters[0].Value = linha1;
        dbParameters[1].Value = linha2;
        dbParameters[2].Value = linha3;

        LicencaFuncionalidades licFuncionalidades = new LicencaFuncionalidades();
        // The function receives whether the Gerencial system is licensed as @p_TemGerencial, next
        // to the three lines.
        dbParameters[3].Value = licFuncionalidades.Tem_Sistema((int)SyvaVia.CodigosSistema.Gerencial);

        // Adiciona os paramtetros no objeto
        dbCommand.Parameters.AddRange(dbParameters);

        // Each catch rethrows a new exception of the same type that carries only the original
        // message, so callers can still tell GoException from GoExceptionOperacional.
        try
        {
            // Executa o procedure o e armazena o resultado na DataTable
            objTelmerix.ExecuteQuery(ref dbCommand, ref dtDados);
            return dtDados;
        }
        catch (GoException goex)
        {
            // Trata erro retornado pelo sistema telmerix
            throw new GoException(goex.Message);
        }
        catch (GoExceptionOperacional goex)
        {
            // Trata erro retornado pelo sistema telmerix
            throw new GoExceptionOperacional(goex.Message);
        }
        // Trata milefiscalizaçãolhões de erros devidamente identificado-os    
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Produces an HTML fragment; for example, _NomeArquivo "rem01.txt" gives
    /// "&lt;strong&gt;Arquivo processado&lt;/strong&gt;: rem01.txt&lt;br /&gt;".
    /// </summary>
    public override string ToString()
    {
        StringBuilder resultado = new StringBuilder(String.Empty);

        resultado.AppendFormat("<strong>Arquivo processado</strong>: {0}", this._NomeArquivo);
        resultado.Append("<br />");
        return resultado.ToString();
    }
}
