/*
 * Reads and updates municipality data held in table ilmunic. ListarMunicipios runs
 * CNDSP_MUNICIPIOS_LISTA with six filters, and AllMunicipios calls it with no code, IBGE or SRF
 * filter and with empty city and state strings. ListarCidade, ListarCidadeEstado and
 * ListarMunicipiosCodigosIbge run parameterized SQL text directly against ilmunic. Alterar and
 * ExcluirBrasao both go through Operacao, which sends an operation letter to
 * CNDSP_MUNICIPIOS_OPERACAO and attaches a ParamLog entry keyed by the running system. Every
 * method builds its own csDALTelmerix and command, so calls share no state.
 */
using System.Collections;
using System.Data;
using System.Data.Common;
using DALTelmerix;
using System;

using System.Web;
using SyvaVia;

public class Municipios
{
    public Municipios() { }

    public DataTable AllMunicipios()
    {
        try
        {
            // cidade and estado are sent as empty strings rather than null, while the other four
            // filters are null.
            return ListarMunicipios(null, null, "", "", null, null);
        }
        catch (GoException oGoEx) { throw new GoException(oGoEx.Message); }
        catch (GoExceptionOperacional oGoExOperacional) { throw new GoExceptionOperacional(oGoExOperacional.Message); }
        catch (Exception e) { throw new Exception(e.Message); }
    }


    /// <summary>
    /// Listar municípios
    /// </summary>
    public DataTable ListarMunicipios(int? codigo_inicial, int? codigo_final, string cidade, string estado, int? ibge, int? srf)
    {
        DataTable oDataTable = new DataTable();
        csDALTelmerix oDalTelmerix = new csDALTelmerix();

        DbCommand oCmd = oDalTelmerix.Cria_Comando("CNDSP_MUNICIPIOS_LISTA");
        oCmd.CommandType = CommandType.StoredProcedure;

        // The parameter order follows the method's arguments: code range start and end, city,
        // state, IBGE, SRF.
        DbParameter[] oParam = new DbParameter[6];
        oParam[0] = oDalTelmerix.Cria_Parametro("@p_Codigo_Inicial");
        oParam[1] = oDalTelmerix.Cria_Parametro("@p_Codigo_Final");
        oParam[2] = oDalTelmerix.Cria_Parametro("@p_Cidade");
        oParam[3] = oDalTelmerix.Cria_Parametro("@p_Estado");
        oParam[4] = oDalTelmerix.Cria_Parametro("@p_IBGE");
        oParam[5] = oDalTelmerix.Cria_Parametro("@p_SRF");

        oParam[0].Value = codigo_inicial;
        oParam[1].Value = codigo_final;
        oParam[2].Value = cidade;
        oParam[3].Value = estado;
        oParam[4].Value = ibge;
        oParam[5].Value = srf;


        oCmd.Parameters.AddRange(oParam);
        // The known exception types are rethrown as new instances with the same message, and any
        // other exception becomes a plain Exception.
        try
        {
            oDalTelmerix.ExecuteQuery(ref oCmd, ref oDataTable);
            return oDataTable;
        }
        catch (GoException oGoEx) { throw new GoException(oGoEx.Message); }
        catch (GoExceptionOperacional oGoExOperacional) { throw new GoExceptionOperacional(oGoExOperacional.Message); }
        catch (Exception e) { throw new Exception(e.Message); }
    }

    /// <summary>
    /// Obter a Cidade.
    /// </summary>
    public string ListarCidade(int codigoMunicipio)
    {
        string sCidade = "";
        csDALTelmerix oDalTelmerix = new csDALTelmerix();

        // This is plain SQL text with only @p_Codigo bound as a parameter; the string overload of
        // ExecuteQuery fills sCidade, which starts empty.
        DbCommand oCmd = oDalTelmerix.Cria_Comando("Select cidade from ilmunic where codigo = @p_Codigo");
        oCmd.CommandType = CommandType.Text;
        DbParameter[] oParam = new DbParameter[1];
        oParam[0] = oDalTelmerix.Cria_Parametro("@p_Codigo");
        oParam[0].Value = codigoMunicipio;
        oCmd.Parameters.AddRange(oParam);

        try
        {
            oDalTelmerix.ExecuteQuery(ref oCmd, ref sCidade);
            return sCidade;
        }
        catch (GoException oGoEx) { throw new GoException(oGoEx.Message); }
        catch (GoExceptionOperacional oGoExOperacional) { throw new GoExceptionOperacional(oGoExOperacional.Message); }
        catch (Exception e) { throw new Exception(e.Message); }
    }
    /// <summary>
    /// Obter Cidade e Estado (UF) a partir do código do município
    /// </summary>
    /// <param name="codigoMunicipio">Código do Município</param>
    /// <returns>Cidade e UF (Estado), ambos em string</returns>
    public string[] ListarCidadeEstado(int codigoMunicipio)
    {
        ArrayList cidadeUF = new ArrayList();
        csDALTelmerix oDalTelmerix = new csDALTelmerix();
        // This selects two columns, and the ArrayList overload of ExecuteQuery collects the values
        // read into cidadeUF.
        DbCommand oCmd = oDalTelmerix.Cria_Comando("Select cidade,estado from ilmunic where codigo = @p_Codigo");
        oCmd.CommandType = CommandType.Text;
        DbParameter[] oParam = new DbParameter[1];
        oParam[0] = oDalTelmerix.Cria_Parametro("@p_Codigo");
        oParam[0].Value = codigoMunicipio;
        oCmd.Parameters.AddRange(oParam);

        try
        {
            oDalTelmerix.ExecuteQuery(ref oCmd, ref cidadeUF,true);
            // The method returns null when the list is null or holds fewer than two values;
            // otherwise the first two items, converted with ToString, become the city and state in
            // that order.
            if (cidadeUF == null || cidadeUF.Count<2)
                return null;
            else
                return new string[] {cidadeUF[0].ToString(),cidadeUF[1].ToString()};
        }
        catch (GoException oGoEx) { throw new GoException(oGoEx.Message); }
        catch (GoExceptionOperacional oGoExOperacional) { throw new GoExceptionOperacional(oGoExOperacional.Message); }
        catch (Exception e) { throw new Exception(e.Message); }
    }

    /// <summary>
    /// Obter Cidade e Estado (UF) a partir do código do município IBGE
    /// </summary>
    /// <param name="codigosIbge">Código do Município IBGE</param>
    /// <returns>Cidade e UF (Estado), ambos no datatable</returns>
    public DataTable ListarMunicipiosCodigosIbge(string codigosIbge)
    {
        // Matching is by substring: a row is returned when its cod_ibge, converted to VARCHAR(10),
        // occurs anywhere inside the argument, so several codes can be passed in one string.
        string consulta = "SELECT cidade, estado, cod_ibge FROM ilmunic WHERE @p_Codigos_Ibge LIKE '%' + CONVERT(VARCHAR(10),cod_ibge) + '%'";
        csDALTelmerix oDalTelmerix = new csDALTelmerix();
        DbCommand oCmd = oDalTelmerix.Cria_Comando(consulta);
        oCmd.CommandType = CommandType.Text;
        DbParameter[] oParam = new DbParameter[1];
        oParam[0] = oDalTelmerix.Cria_Parametro("@p_Codigos_Ibge");
        oParam[0].Value = codigosIbge;
        oCmd.Parameters.AddRange(oParam);

        // This method has no catch blocks, so exceptions propagate unchanged, and the finally
        // block disposes the command in both outcomes.
        try
        {
            DataTable oDataTable = new DataTable();
            oDalTelmerix.ExecuteQuery(ref oCmd, ref oDataTable);
            return oDataTable;
        }
        finally
        {
            oCmd?.Dispose();
        }
    }

    /// <summary>
    /// Alterar Municipios
    /// </summary>
    public void Alterar(int Codigo, byte[] logo, bool? validar_retorno, string outras_informacoes, int? dia_vcto_iss, bool? consinderar_dia_util)
    {
        try
        {
            // Sends operation 'U' with every field exactly as given, including nulls for the
            // optional ones.
            Operacao('U', Codigo, logo, validar_retorno, outras_informacoes, dia_vcto_iss, consinderar_dia_util);
        }
        catch (GoException oGoEx) { throw new GoException(oGoEx.Message); }
        catch (GoExceptionOperacional oGoExOperacional) { throw new GoExceptionOperacional(oGoExOperacional.Message); }
        catch (Exception e) { throw new Exception(e.Message); }
    }

    public void ExcluirBrasao(int Codigo)
    {
        try
        {
            // For 'B' no logo is sent, outras_informacoes is an empty string and the remaining
            // optional fields are null.
            Operacao('B', Codigo, null, null, "", null, null);
        }
        catch (GoException oGoEx) { throw new GoException(oGoEx.Message); }
        catch (GoExceptionOperacional oGoExOperacional) { throw new GoExceptionOperacional(oGoExOperacional.Message); }
        catch (Exception e) { throw new Exception(e.Message); }
    }
    /// <summary>
    /// Operação (U = alteração, B = exclusão do brasão)
    /// </summary>
    /// <param name="cTp"></param>
    /// <param name="Codigo"></param>
    /// <param name="logo"></param>
    public void Operacao(char cTp, int Codigo, byte[] logo, bool? validar_retorno, string outras_informacoes, int? dia_vcto_iss, bool? consinderar_dia_util)
    {
        DALTelmerix.csDALTelmerix oDalTelmerix = new csDALTelmerix();
        System.Data.Common.DbCommand oCmd = oDalTelmerix.Cria_Comando("CNDSP_MUNICIPIOS_OPERACAO");
        oCmd.CommandType = System.Data.CommandType.StoredProcedure;

        // There are seven parameters, all marked nullable by the loop below, so a null logo or
        // optional field can be sent.
        System.Data.Common.DbParameter[] oParam = new System.Data.Common.DbParameter[7];
        oParam[0] = oDalTelmerix.Cria_Parametro("@p_Tp");
        oParam[1] = oDalTelmerix.Cria_Parametro("@p_Codigo");
        oParam[2] = oDalTelmerix.Cria_Parametro("@p_Logo");
        oParam[3] = oDalTelmerix.Cria_Parametro("@p_Validar_Retorno");
        oParam[4] = oDalTelmerix.Cria_Parametro("@p_Outras_Informacoes");
        oParam[5] = oDalTelmerix.Cria_Parametro("@p_Dia_Vcto_Iss");
        oParam[6] = oDalTelmerix.Cria_Parametro("@p_Considerar_dia_Util");

        for (int i = 0; i < oParam.Length; i++)
        {
            oParam[i].IsNullable = true;
        }

        // cTp is bound as a char, so the procedure receives the single letter U or B passed by the
        // wrappers.
        oParam[0].Value = cTp;
        oParam[1].Value = Codigo;
        oParam[2].Value = logo;
        oParam[3].Value = validar_retorno;
        oParam[4].Value = outras_informacoes;
        oParam[5].Value = dia_vcto_iss;
        oParam[6].Value = consinderar_dia_util;

        oCmd.Parameters.AddRange(oParam);

        try
        {
            DALTelmerix.ParamLog[] plog = new DALTelmerix.ParamLog[1];
            string chave = string.Empty;
            // The log key is chosen per running system; an unmatched system falls back to
            // NFS@Municipios, so chave is never left empty here.
            if (BaseUtility.GetCodigoSistema() == (int)ESistemas.CondoMaster)
            {
                chave = "CND@Municipios";
            }
            else if (BaseUtility.GetCodigoSistema() == (int)ESistemas.Lutar)
            {
                chave = "GER@Municipios";
            }
            else if (BaseUtility.GetCodigoSistema() == (int)ESistemas.ECO)
            {
                chave = "IMV@Municipios";
            }
            else if (BaseUtility.GetCodigoSistema() == (int)ESistemas.Departamento)
            {
                chave = "FOL@Municipios";
            }
            else
            {
                chave = "NFS@Municipios";
            }
            // The entry targets table ilmunic with the template "codigo = {0}"; a 'B' operation is
            // logged as 'U', and any other letter is logged unchanged.
            plog[0] = new DALTelmerix.ParamLog("ilmunic", "codigo = {0}", "*", chave, cTp==Convert.ToChar("B")?Convert.ToChar("U"):cTp,"1","1");
            oDalTelmerix.ParamLog = plog;
            // The command runs only after ParamLog has been set on the same data-access object.
            oDalTelmerix.ExecuteNonQuery(ref oCmd);
        }
        catch (GoException oGoEx) { throw new GoException(oGoEx.Message); }
        catch (GoExceptionOperacional oGoExOperacional) { throw new GoExceptionOperacional(oGoExOperacional.Message); }
        catch (Exception e) { throw new Exception(e.Message); }
        finally
        {
            // References are cleared in every case; nothing is disposed here.
            oParam = null;
            oDalTelmerix = null;
            oCmd = null;
        }
    }
}
