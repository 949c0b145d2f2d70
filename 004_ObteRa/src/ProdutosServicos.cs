/*
 * Reads and maintains a products/services catalogue keyed by supplier and by condominium or
 * property code. It does this through three stored procedures run by csDALTelmerix. Two families
 * of public methods share the same procedures: the plain ones pass Sistema 85 and the "Locacao"
 * ones pass 90 and send the property code in the condominium slot. List calls funnel into
 * ListaProdutosServicos. Insert, update and delete funnel into OperacaoProdutosServicos with
 * operation code 'I', 'U' or 'D'. For non-administrators every call adds the logged-in Membership
 * user name. GoException and GoExceptionOperacional are rethrown as new instances of the same type
 * with only the message. Other exceptions become Exception in read methods and
 * GoExceptionOperacional in write methods.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DALTelmerix;
using System.Web.Security;
using SyvaVia;

public class ProdutosServicos
{
    public ProdutosServicos()
    {
    }

    /// <summary>
    /// Catalogue list for Sistema 85. All filters are passed through unchanged to
    /// ListaProdutosServicos.
    /// </summary>
    public DataTable ListarProdutosServicos(int? id, string CodFornecedor, int? CodCondominio, string Descricao, int? CodPlano)
    {
        try
        {
            return ListaProdutosServicos(id, CodFornecedor, CodCondominio, Descricao, CodPlano, 85);
        }
        catch (GoException e1)
        {
            throw new GoException(e1.Message);
        }
        catch (GoExceptionOperacional e2)
        {
            throw new GoExceptionOperacional(e2.Message);
        }
        catch (Exception e3)
        {
            throw new Exception(e3.Message);
        }
    }

    /// <summary>
    /// Shared list query. It builds seven nullable parameters, fills them from the filters and
    /// returns the DataTable filled by GLBSP_PRODUTOS_SERVICOS_LISTA. Sistema picks which catalogue
    /// the procedure reads.
    /// </summary>
    public DataTable ListaProdutosServicos(int? id, string CodFornecedor, int? CodCondominio, string Descricao, int? CodPlano, int? Sistema)
    {
        DataTable dt = new DataTable();
        csDALTelmerix dal = new csDALTelmerix();

        DbCommand myCommand = dal.Cria_Comando("GLBSP_PRODUTOS_SERVICOS_LISTA");

        myCommand.CommandType = CommandType.StoredProcedure;

        DbParameter[] prms = new DbParameter[7];
        prms[0] = dal.Cria_Parametro("@p_ID");
        prms[1] = dal.Cria_Parametro("@p_FORNECEDOR");
        prms[2] = dal.Cria_Parametro("@p_CONDOMINIO");
        prms[3] = dal.Cria_Parametro("@p_PRODUTO");
        prms[4] = dal.Cria_Parametro("@p_PLANO");
        prms[5] = dal.Cria_Parametro("@p_UserName");
        prms[6] = dal.Cria_Parametro("@p_SISTEMA");

        // Every parameter is marked nullable, because any filter may be left without a value.
        for (int i = 0; i < prms.Length; i++)
        {
            prms[i].IsNullable = true;
        }

        prms[0].Value = id;

        // Only the exact empty string skips the assignment; a null CodFornecedor is still assigned
        // as null. The same test applies to Descricao below.
        if (CodFornecedor != "")
            prms[1].Value = CodFornecedor;

        prms[2].Value = CodCondominio;

        if (Descricao != "")
            prms[3].Value = Descricao;

        prms[4].Value = CodPlano;

        // Administrators send no user name. Other users must be logged in, since the Membership
        // user returned by GetUser is dereferenced to read UserName.
        if (!BaseUtility.GetUsuarioAdministrador())
            prms[5].Value = Membership.GetUser().UserName.ToString();

        prms[6].Value = Sistema;

        myCommand.Parameters.AddRange(prms);

        try
        {
            // ExecuteQuery takes the command and table by ref and fills dt, which is then
            // returned.
            dal.ExecuteQuery(ref myCommand, ref dt);
            return dt;
        }
        catch (GoException e1)
        {
            throw new GoException(e1.Message);
        }
        catch (GoExceptionOperacional e2)
        {
            throw new GoExceptionOperacional(e2.Message);
        }
        catch (Exception e3)
        {
            throw new Exception(e3.Message);
        }
    }

    /// <summary>
    /// Insert for Sistema 85. id is null because the record does not exist yet, and the six
    /// trailing locação-only arguments are sent as null.
    /// </summary>
    public void Inserir(String codFornecedor, String Descricao, int? CodPlano, int? CodCondominio, int? ContaContabil, int? ContaAnlFinanceira,
        bool? bIncideTaxa, String Historico, char? TipoPagto, int? CodFavorecido, int? ContaBancaria)
    {
        try
        {
            OperacaoProdutosServicos('I', null, codFornecedor, Descricao, CodPlano, CodCondominio, ContaContabil, ContaAnlFinanceira, bIncideTaxa,
                Historico, TipoPagto, CodFavorecido, ContaBancaria, 85, null, null, null, null, null, null);

        }
        catch (GoException e1)
        {
            throw new GoException(e1.Message);
        }
        catch (GoExceptionOperacional e2)
        {
            throw new GoExceptionOperacional(e2.Message);
        }
        catch (Exception e3)
        {
            throw new GoExceptionOperacional(e3.Message);
        }
    }

    /// <summary>
    /// Update for Sistema 85. Same argument mapping as Inserir, but with operation 'U' and the
    /// existing id.
    /// </summary>
    public void Alterar(int id, String codFornecedor, String Descricao, int? CodPlano, int? CodCondominio, int? ContaContabil, int? ContaAnlFinanceira,
        bool? bIncideTaxa, String Historico, char? TipoPagto, int? CodFavorecido, int? ContaBancaria)
    {
        try
        {
            OperacaoProdutosServicos('U', id, codFornecedor, Descricao, CodPlano, CodCondominio, ContaContabil, ContaAnlFinanceira, bIncideTaxa,
            Historico, TipoPagto, CodFavorecido, ContaBancaria, 85, null, null, null, null, null, null);

        }
        catch (GoException e1)
        {
            throw new GoException(e1.Message);
        }
        catch (GoExceptionOperacional e2)
        {
            throw new GoExceptionOperacional(e2.Message);
        }
        catch (Exception e3)
        {
            throw new GoExceptionOperacional(e3.Message);
        }
    }

    /// <summary>
    /// Delete for Sistema 85. Only the operation code 'D', the id and the Sistema are sent; every
    /// other field is null.
    /// </summary>
    public void Excluir(int id)
    {
        try
        {
            OperacaoProdutosServicos('D', id, null, null, null, null, null, null, null,
                null, null, null, null, 85, null, null, null, null, null, null);
        }
        catch (GoException e1)
        {
            throw new GoException(e1.Message);
        }
        catch (GoExceptionOperacional e2)
        {
            throw new GoExceptionOperacional(e2.Message);
        }
        catch (Exception e3)
        {
            throw new GoExceptionOperacional(e3.Message);
        }
    }

    /// <summary>
    /// Suggestion lookup for a supplier and condominium through GLBSP_PRODUTOS_SERVICOS_SUGESTAO.
    /// Unlike the list query, CodFornecedor is assigned even when it is an empty string, and no
    /// Sistema is sent.
    /// </summary>
    public DataTable ListaSugestaoProdutosServicos(String CodFornecedor, int? CodCondominio)
    {
        DataTable dt = new DataTable();
        csDALTelmerix dal = new csDALTelmerix();

        DbCommand myCommand = dal.Cria_Comando("GLBSP_PRODUTOS_SERVICOS_SUGESTAO");

        myCommand.CommandType = CommandType.StoredProcedure;

        DbParameter[] prms = new DbParameter[3];
        prms[0] = dal.Cria_Parametro("@p_FORNECEDOR");
        prms[1] = dal.Cria_Parametro("@p_CONDOMINIO");
        prms[2] = dal.Cria_Parametro("@p_UserName");

        for (int i = 0; i < prms.Length; i++)
        {
            prms[i].IsNullable = true;
        }

        prms[0].Value = CodFornecedor;
        prms[1].Value = CodCondominio;

        if (!BaseUtility.GetUsuarioAdministrador())
            prms[2].Value = Membership.GetUser().UserName.ToString();

        myCommand.Parameters.AddRange(prms);

        try
        {
            dal.ExecuteQuery(ref myCommand, ref dt);
            return dt;
        }
        catch (GoException e1)
        {
            throw new GoException(e1.Message);
        }
        catch (GoExceptionOperacional e2)
        {
            throw new GoExceptionOperacional(e2.Message);
        }
        catch (Exception e3)
        {
            throw new Exception(e3.Message);
        }
    }

    public void OperacaoProdutosServicos(char cTp, int? id, String codFornecedor, String Descricao, int? CodPlano, int? CodCondominio, int? ContaContabil, int? ContaAnlFinanceira,
        bool? bIncideTaxa, String Historico, char? TipoPagto, int? CodFavorecido, int? ContaBancaria, int? Sistema, bool? Repassar, bool? Div_propriet, bool? Ger_Pag_CP, bool? incluir_no_recebimento, int? ContaReceita, String ComplHist)
    {
        csDALTelmerix dal = new csDALTelmerix();
        DbCommand myCommand = null;
        DbParameter[] prms = null;

        myCommand = dal.Cria_Comando("GLBSP_PRODUTOS_SERVICOS_OPERACAO");

        myCommand.CommandType = CommandType.StoredProcedure;

        prms = new DbParameter[22];
        prms[0] = dal.Cria_Parametro("@p_TP");
        prms[1] = dal.Cria_Parametro("@p_ID");
        prms[2] = dal.Cria_Parametro("@p_FORNECEDOR");
        prms[3] = dal.Cria_Parametro("@p_PRODUTO");
        prms[4] = dal.Cria_Parametro("@p_PLANO");
        prms[5] = dal.Cria_Parametro("@p_CODIGO");
        prms[6] = dal.Cria_Parametro("@p_CONTA_CONTABIL");
        prms[7] = dal.Cria_Parametro("@p_CONTA_ANL_FINANC");
        prms[8] = dal.Cria_Parametro("@p_INCIDE_TAXA");
        prms[9] = dal.Cria_Parametro("@p_HISTORICO");
        prms[10] = dal.Cria_Parametro("@p_TIPOPAGTO");
        prms[11] = dal.Cria_Parametro("@p_FAVORECIDO");
        prms[12] = dal.Cria_Parametro("@p_CONTA_BANCARIA");
        prms[13] = dal.Cria_Parametro("@p_username");
        prms[14] = dal.Cria_Parametro("@p_out");
        prms[15] = dal.Cria_Parametro("@p_SISTEMA");
        prms[16] = dal.Cria_Parametro("@p_REPASSAR");
        prms[17] = dal.Cria_Parametro("@p_DIV_PROPRIET");
        prms[18] = dal.Cria_Parametro("@p_GER_PAG_CP");
        prms[19] = dal.Cria_Parametro("@p_INCLUIR_NO_RECEBIMENTO");
        prms[20] = dal.Cria_Parametro("@p_CONTA_RECEITA");
        prms[21] = dal.Cria_Parametro("@p_COMP_HIST");

        for (int i = 0; i < prms.Length; i++)
        {
            prms[i].IsNullable = true;
        }

        prms[0].Value = cTp;
        prms[1].Value = id;

        // codFornecedor, Descricao and Historico are assigned only when they are not the empty
        // string. ComplHist is always assigned as given.
        if (codFornecedor != "")
            prms[2].Value = codFornecedor;

        if (Descricao != "")
            prms[3].Value = Descricao;

        prms[4].Value = CodPlano;
        prms[5].Value = CodCondominio;
        prms[6].Value = ContaContabil;
        prms[7].Value = ContaAnlFinanceira;
        prms[8].Value = bIncideTaxa;

        if (Historico != "")
            prms[9].Value = Historico;

        prms[10].Value = TipoPagto;
        prms[11].Value = CodFavorecido;
        prms[12].Value = ContaBancaria;

        if (!BaseUtility.GetUsuarioAdministrador())
            prms[13].Value = Membership.GetUser().UserName.ToString();

        // @p_out is declared as an Int32 output parameter; the only thing done with it is adding
        // it to the command.
        prms[14].Direction = ParameterDirection.Output;
        prms[14].DbType = DbType.Int32;
        prms[15].Value = Sistema;
        prms[16].Value = Repassar;
        prms[17].Value = Div_propriet;
        prms[18].Value = Ger_Pag_CP;
        prms[19].Value = incluir_no_recebimento;

        prms[20].Value = ContaReceita;
        prms[21].Value = ComplHist;

        myCommand.Parameters.AddRange(prms);

        try
        {
            String sRetGlb = String.Empty;
            String sAcao = String.Empty;
            sAcao = "Parâmetros de importação de contas a pagar";

            // The log table name follows Sistema: 85 gives glbProdutos_Fornecedores and 90 gives
            // glbProdutos_Fornecedores_Locacao. Any other value leaves the name empty.
            if (Sistema == 85)
                sRetGlb = "glbProdutos_Fornecedores";
            else if (Sistema == 90)
                sRetGlb = "glbProdutos_Fornecedores_Locacao";

            // ParamLog is set on dal before ExecuteNonQuery and carries the operation code cTp, an
            // "id = {0}" pattern and a fixed action description.
            dal.ParamLog = new ParamLog[] { new ParamLog(sRetGlb, "id = {0}", "*",
                    sAcao, cTp, "1", "14") };

            dal.ExecuteNonQuery(ref myCommand);
        }
        catch (GoException e1)
        {
            throw new GoException(e1.Message);
        }
        catch (GoExceptionOperacional e2)
        {
            throw new GoExceptionOperacional(e2.Message);
        }
        catch (Exception e3)
        {
            throw new GoExceptionOperacional(e3.Message);
        }
        finally
        {
            // This only drops the local references; nothing is disposed here.
            prms = null;
            dal = null;
            myCommand = null;
        }
    }

    /// <summary>
    /// Locação list: CodImovel travels in the condominium parameter, plano is null and Sistema is
    /// 90.
    /// </summary>
    public DataTable ListarProdutosServicosLocacao(int? id, string CodFornecedor, int? CodImovel, string Descricao)
    {
        try
        {
            return ListaProdutosServicos(id, CodFornecedor, CodImovel, Descricao, null, 90);
        }
        catch (GoException e1)
        {
            throw new GoException(e1.Message);
        }
        catch (GoExceptionOperacional e2)
        {
            throw new GoExceptionOperacional(e2.Message);
        }
        catch (Exception e3)
        {
            throw new Exception(e3.Message);
        }
    }

    public void InserirLocacao(String codFornecedor, String Descricao, int? CodImovel, int? ContaContabil,
        String Historico, char? TipoPagto, int? CodFavorecido, int? ContaBancaria, bool? Repassar, bool? Div_Propriet, bool? Ger_Pag_CP, bool? incluir_no_recebimento, int? ContaReceita, string ComplHist)
    {
        try
        {
            OperacaoProdutosServicos('I', null, codFornecedor, Descricao, null, CodImovel, ContaContabil, null, null,
                Historico, TipoPagto, CodFavorecido, ContaBancaria, 90, Repassar, Div_Propriet, Ger_Pag_CP, incluir_no_recebimento, ContaReceita, ComplHist);

        }
        catch (GoException e1)
        {
            throw new GoException(e1.Message);
        }
        catch (GoExceptionOperacional e2)
        {
            throw new GoExceptionOperacional(e2.Message);
        }
        catch (Exception e3)
        {
            throw new GoExceptionOperacional(e3.Message);
        }
    }

    /// <summary>
    /// Locação update: the same mapping as InserirLocacao, with operation 'U' and the existing id.
    /// </summary>
    public void AlterarLocacao(int id, String codFornecedor, String Descricao, int? CodImovel, int? ContaContabil,
        String Historico, char? TipoPagto, int? CodFavorecido, int? ContaBancaria, bool? Repassar, bool? Div_Propriet, bool? Ger_Pag_CP, bool? incluir_no_recebimento, int? ContaReceita, string ComplHist)
    {
        try
        {
            OperacaoProdutosServicos('U', id, codFornecedor, Descricao, null, CodImovel, ContaContabil, null, null,
                Historico, TipoPagto, CodFavorecido, ContaBancaria, 90, Repassar, Div_Propriet, Ger_Pag_CP, incluir_no_recebimento, ContaReceita, ComplHist);

        }
        catch (GoException e1)
        {
            throw new GoException(e1.Message);
        }
        catch (GoExceptionOperacional e2)
        {
            throw new GoExceptionOperacional(e2.Message);
        }
        catch (Exception e3)
        {
            throw new GoExceptionOperacional(e3.Message);
        }
    }

    /// <summary>
    /// Locação delete: only 'D', the id and Sistema 90 are sent; every other field is null.
    /// </summary>
    public void ExcluirLocacao(int id)
    {
        try
        {
            OperacaoProdutosServicos('D', id, null, null, null, null, null, null, null,
                null, null, null, null, 90, null, null, null, null, null, null);
        }
        catch (GoException e1)
        {
            throw new GoException(e1.Message);
        }
        catch (GoExceptionOperacional e2)
        {
            throw new GoExceptionOperacional(e2.Message);
        }
        catch (Exception e3)
        {
            throw new GoExceptionOperacional(e3.Message);
        }
    }
}
