/*
 * Reads and changes manager records through stored procedures, using a new csDALTelmerix object in
 * each method, so calls share no state. ListarGerentes and the two CNDSP_GERENTES_CAD_LISTA
 * methods fill a DataTable from a query. Inserir, Alterar and Excluir each pass a one-letter
 * operation code to Operacao. Operacao sends that code and the record fields to
 * CNDSP_GERENTES_OPERACAO. Before it runs the command, it attaches a log descriptor chosen by the
 * system code.
 */
using DALTelmerix;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using SyvaVia;

public class Gerentes
{
    #region Construtor
    /// <summary>
    /// Construtor padrão
    /// </summary>
    public Gerentes()
    {
    }
    #endregion

    #region Métodos

    #region Listagem Gerentes

    public DataTable ListarTodosGerentes()
    {
        // Passes null for both code bounds and an empty name, so the procedure's own handling of
        // those values decides which rows come back.
        return ListarGerentes(null, null, "");
    }

    public DataTable ListarGerentes(int? Gerente_ini, int? Gerente_Fin, string nome)
    {
        DataTable dtb_Dados = new DataTable();
        csDALTelmerix cDal = new csDALTelmerix();
        DbCommand dbCmd = cDal.Cria_Comando("CNDSP_GERENTES_LISTA");
        dbCmd.CommandType = CommandType.StoredProcedure;

        // The array slots must line up with the Value assignments below, since each slot's name
        // and value are set apart.
        DbParameter[] arrParam = new DbParameter[3];
        arrParam[0] = cDal.Cria_Parametro("@p_GERENTE_INI");
        arrParam[1] = cDal.Cria_Parametro("@p_GERENTE_FIN");
        arrParam[2] = cDal.Cria_Parametro("@p_Nome");

        arrParam[0].Value = Gerente_ini;
        arrParam[1].Value = Gerente_Fin;
        arrParam[2].Value = nome;

        dbCmd.Parameters.AddRange(arrParam);
        // The table goes in by ref, so the caller gets whatever table the data layer leaves in
        // dtb_Dados.
        cDal.ExecuteQuery(ref dbCmd, ref dtb_Dados);
        return dtb_Dados;
    }

    #endregion


    /// <summary>
    /// Runs the same procedure as RetornarGerente, but filters by manager code and builds the
    /// condominium parameter with null and a true flag instead.
    /// </summary>
    public DataTable Cad_ListarGerente(int codigo)
    {
        csDALTelmerix cdal = new csDALTelmerix();
        DataTable dtb_gerentes = new DataTable();

        DbCommand dbCmd = cdal.Cria_Comando("CNDSP_GERENTES_CAD_LISTA");
        dbCmd.CommandType = CommandType.StoredProcedure;

        dbCmd.Parameters.AddRange(new DbParameter[] {
            cdal.Cria_Parametro("@p_Codigo",codigo),
            cdal.Cria_Parametro("@p_CodigoCondominio",null,true),
        });
        cdal.ExecuteQuery(ref dbCmd, ref dtb_gerentes);
        return dtb_gerentes;
    }


    /// <summary>
    /// Mirror of Cad_ListarGerente: the manager code parameter is built with null and a true flag,
    /// and only the condominium code is given.
    /// </summary>
    public DataTable RetornarGerente(int codigoCondominio)
    {
        csDALTelmerix cdal = new csDALTelmerix();
        DataTable dtb_gerentes = new DataTable();

        DbCommand dbCmd = cdal.Cria_Comando("CNDSP_GERENTES_CAD_LISTA");
        dbCmd.CommandType = CommandType.StoredProcedure;

        dbCmd.Parameters.AddRange(new DbParameter[] {
            cdal.Cria_Parametro("@p_Codigo",null,true),
            cdal.Cria_Parametro("@p_CodigoCondominio",codigoCondominio),
        });
        cdal.ExecuteQuery(ref dbCmd, ref dtb_gerentes);
        return dtb_gerentes;
    }

    /// <summary>
    /// Insere um novo registro na tabela Gerente
    /// </summary>
    public void Inserir(int Codigo, string Nome, string e_mail, string e_mail_paybox, string Telefone, string Cod_Integra, string Celular)
    {
        #region Inserir
        try
        {
            // 'I' reaches the procedure as @p_Tp and selects an insert.
            Operacao('I', Codigo, Nome, e_mail, e_mail_paybox, Telefone, Cod_Integra, Celular);
        }
        catch (GoException goex)
        {
            // Each catch rethrows a new exception of the caught type carrying only its message, so
            // callers can still catch by type.
            throw new GoException(goex.Message);
        }
        catch (GoExceptionOperacional goex)
        {
            throw new GoExceptionOperacional(goex.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        #endregion
    }

    public void Alterar(int Codigo, string Nome, string e_mail, string e_mail_paybox, string Telefone, string Cod_Integra, string Celular)
    {
        #region Alterar
        try
        {
            // 'U' selects an update of the row with this Codigo.
            Operacao('U', Codigo, Nome, e_mail, e_mail_paybox, Telefone, Cod_Integra, Celular);
        }
        catch (GoException goex)
        {
            throw new GoException(goex.Message);
        }
        catch (GoExceptionOperacional goex)
        {
            throw new GoExceptionOperacional(goex.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        #endregion
    }

    public void Excluir(int Codigo)
    {
        #region Excluir
        try
        {
            // 'D' sends only the code, and every other field goes as null.
            Operacao('D', Codigo, null, null, null, null, null, null);
        }
        catch (GoException goex)
        {
            throw new GoException(goex.Message);
        }
        catch (GoExceptionOperacional goex)
        {
            throw new GoExceptionOperacional(goex.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }

        #endregion
    }

    //FInalidade: executar a operacao escolhida
    public void Operacao(char cTp, int Codigo, string Nome, string e_mail, string e_mail_paybox, string Telefone, string Cod_Integra, string Celular)
    {
        // Builds eight parameters in a fixed order, sets their values from the arguments, attaches
        // log data and runs the command without reading rows.
        csDALTelmerix cDal = new csDALTelmerix();
        DbCommand dbCmd;
        dbCmd = cDal.Cria_Comando("CNDSP_GERENTES_OPERACAO");
        dbCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] arrParam = new DbParameter[8];
        arrParam[0] = cDal.Cria_Parametro("@p_Tp");
        arrParam[1] = cDal.Cria_Parametro("@p_CODIGO");
        arrParam[2] = cDal.Cria_Parametro("@p_NOME");
        arrParam[3] = cDal.Cria_Parametro("@p_E_MAIL");
        arrParam[4] = cDal.Cria_Parametro("@p_E_MAIL_PAYBOX");
        arrParam[5] = cDal.Cria_Parametro("@p_TELEFONE");
        arrParam[6] = cDal.Cria_Parametro("@p_COD_INTEGRA");
        arrParam[7] = cDal.Cria_Parametro("@p_CELULAR");

        // cTp is stored as a char. For example, Excluir sends 'D' here.
        arrParam[0].Value = cTp;
        arrParam[1].Value = Codigo;
        arrParam[2].Value = Nome;
        arrParam[3].Value = e_mail;
        arrParam[4].Value = e_mail_paybox;
        arrParam[5].Value = Telefone;
        arrParam[6].Value = Cod_Integra;
        arrParam[7].Value = Celular;

        dbCmd.Parameters.AddRange(arrParam);
        string paramLog ="";
        // The system code picks the log tag: 85 gives "CND@Gerentes" and 90 gives "IMV@Gerentes".
        // GetCodigoSistema may be called twice.
        if (BaseUtility.GetCodigoSistema() == 85)
        {
            paramLog = "CND@Gerentes";
        }
        else if (BaseUtility.GetCodigoSistema() == 90)
        {
            paramLog = "IMV@Gerentes";
        }

        // Set before ExecuteNonQuery so the data layer holds the descriptor when the command runs.
        // cTp is passed so the log entry carries the operation letter.
        cDal.ParamLog = new ParamLog[] { new ParamLog("cndgeren", "codigo = {0}", "*", paramLog, cTp, "1", "1") };
        cDal.ExecuteNonQuery(ref dbCmd);
    }
    #endregion //Métodos
}
