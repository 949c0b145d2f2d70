/*
 * Maintains the bank table through the FOLSP_TABELA_BANCOS procedures and lists banks with flags
 * for stored cheque layouts. AllBancos and BancosLista query the table, and the insert, update and
 * delete wrappers pass 'I', 'U' or 'D' to BancoOperacao. For bank code 237, BancoOperacao also
 * keeps a system parameter in step. Unexpected exceptions surface as plain Exception, while
 * GoException and GoExceptionOperacional are rethrown carrying only their message.
 */
using DALTelmerix;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;

public class TabelaBancos
{

    public TabelaBancos()
    {
    }

    public DataTable AllBancos()
    {
        // Sends bounds 0 and 0 and an empty name to BancosLista. Which banks that returns depends
        // on how the procedure treats those values.
        return this.BancosLista(0,0,"");
    }

    public DataTable BancosLista(int? codbancoini, int? codbancofin, string nomebanco)
    {
        var oDB = new csDALTelmerix();
        var resXml = new DataTable();
        var oCmd = oDB.Cria_Comando("FOLSP_TABELA_BANCOS_LISTA");
        oCmd.CommandType = CommandType.StoredProcedure;

        var prms = new DbParameter[3];
        prms[0] = oDB.Cria_Parametro("@p_COD_INI");
        prms[1] = oDB.Cria_Parametro("@p_COD_FIN");
        prms[2] = oDB.Cria_Parametro("@p_NOME_BANCO");

        // Unlike the list methods of the insurer classes, these parameters are not marked nullable
        // before their values are set.
        prms[0].Value = codbancoini;
        prms[1].Value = codbancofin;
        prms[2].Value = nomebanco;

        oCmd.Parameters.AddRange(prms);

        try
        {
            oDB.ExecuteQuery(ref oCmd, ref resXml);
            return resXml;
        }
        catch (GoException goEx)
        {
            throw new GoException(goEx.Message);
        }
        catch (GoExceptionOperacional goOpeEx)
        {
            throw new GoExceptionOperacional(goOpeEx.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            prms = null;
            oDB = null;
            oCmd = null;
        }
    }

    public void InserirBanco(int codbanco, string nomebanco, bool? informadoDigAgencia)
    {
        try
        {
            BancoOperacao('I', codbanco, nomebanco, informadoDigAgencia);
        }
        catch (GoException goEx)
        {
            throw new GoException(goEx.Message);
        }
        catch (GoExceptionOperacional goOpeEx)
        {
            throw new GoExceptionOperacional(goOpeEx.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }
    public void AlterarBanco(int codbanco, string nomebanco, bool? informadoDigAgencia)
    {
        try
        {
            BancoOperacao('U', codbanco, nomebanco, informadoDigAgencia);
        }
        catch (GoException goEx)
        {
            throw new GoException(goEx.Message);
        }
        catch (GoExceptionOperacional goOpeEx)
        {
            throw new GoExceptionOperacional(goOpeEx.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    public void ExcluirBanco(int codbanco)
    {
        try
        {
            BancoOperacao('D', codbanco, "", null);
        }
        catch (GoException goEx)
        {
            throw new GoException(goEx.Message);
        }
        catch (GoExceptionOperacional goOpeEx)
        {
            throw new GoExceptionOperacional(goOpeEx.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// The bank row is written first. Only after that, and only for code 237, is
    /// CONTROLE_DIGITO_AGENCIA written through ParamSistema, so an exception there arrives after
    /// the bank change has already been sent.
    /// </summary>
    public void BancoOperacao(char cTp, int codbanco, string nomebanco, bool? informadoDigAgencia)
    {
        var oDB = new csDALTelmerix();
        ParamSistema paramSistema = null;

        var oCmd = oDB.Cria_Comando("FOLSP_TABELA_BANCOS_OPERACAO");
        oCmd.CommandType = CommandType.StoredProcedure;

        var prms = new DbParameter[3];
        prms[0] = oDB.Cria_Parametro("@p_Tp");
        prms[1] = oDB.Cria_Parametro("@p_codbanco");
        prms[2] = oDB.Cria_Parametro("@p_nomebanco");

        prms[0].Value = cTp;
        prms[1].Value = codbanco;
        prms[2].Value = nomebanco;

        oCmd.Parameters.AddRange(prms);

        try
        {
            oDB.ExecuteNonQuery(ref oCmd);

            if (codbanco == 237)
            {
                paramSistema = new ParamSistema();
                // Insert and update store "1" when informadoDigAgencia is true and "0" when it is
                // false or null. For any other bank code the flag is not stored at all.
                if (cTp != 'D') //Se não for exclusão
                    paramSistema.GravaParametros("U", codbanco, "CONTROLE_DIGITO_AGENCIA", informadoDigAgencia == true ? "1" : "0", null, 50);
                else
                    paramSistema.GravaParametros("D", codbanco, "CONTROLE_DIGITO_AGENCIA", "", null, 50); //Se exclusão de banco deleta o parametro de controle de dígitoagência banco BRADESCO
            }
        }
        catch (GoException goEx)
        {
            throw new GoException(goEx.Message);
        }
        catch (GoExceptionOperacional goOpeEx)
        {
            throw new GoExceptionOperacional(goOpeEx.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            prms = null;
            paramSistema = null;
            oDB = null;
            oCmd = null;
        }
    }

    /// <summary>
    /// Returns each bank in the inclusive code range with two 0/1 flags, one per cheque layout,
    /// telling whether an image is stored for it. For example, bounds 1 and 10 list banks 1 through
    /// 10, and a bank with only a laser image gets 1 and 0.
    /// </summary>
    public DataTable BancosListaModeloCheque(int codbancoini, int codbancofin)
    {
        var oDB = new csDALTelmerix();
        var resXml = new DataTable();
        // Each joined fragment starts with a tab, which keeps words such as modelo_matricial and
        // from apart once the pieces are concatenated. The left joins keep banks that have no
        // stored image.
        var oCmd = oDB.Cria_Comando(@"select codbanco,nomebanco,case when pl.imagem is null then 0 else 1 end as modelo_laser_jato,case when pm.imagem is null then 0 else 1 end as modelo_matricial" +
                                    "\tfrom atbancos as b " +
                                    "\tleft join paramsistema_adm as pl on pl.codigo = b.codbanco and pl.chave = 'MODELOCHEQUE_BANCO'" +
                                    "\tleft join paramsistema_adm as pm on pm.codigo = b.codbanco and pm.chave = 'MODELOCHEQUE_BANCO_MATRICIAL'" +
                                    "\twhere b.codbanco between @p_cod_ini and @p_cod_fin" +
                                    "\torder by b.codbanco");
        oCmd.CommandType = CommandType.Text;

        var prms = new DbParameter[2];
        prms[0] = oDB.Cria_Parametro("@p_COD_INI");
        prms[1] = oDB.Cria_Parametro("@p_COD_FIN");

        prms[0].Value = codbancoini;
        prms[1].Value = codbancofin;

        oCmd.Parameters.AddRange(prms);

        try
        {
            oDB.ExecuteQuery(ref oCmd, ref resXml);
            return resXml;
        }
        catch (GoException goEx)
        {
            throw new GoException(goEx.Message);
        }
        catch (GoExceptionOperacional goOpeEx)
        {
            throw new GoExceptionOperacional(goOpeEx.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            prms = null;
            oDB = null;
            oCmd = null;
        }
    }
}
