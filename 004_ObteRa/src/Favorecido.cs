/*
 * Reads and writes payee records through csDALTelmerix. There are two listings that call different
 * stored procedures with different filters, one write procedure that serves insert, update and
 * delete according to a one-letter code, and a text query that returns a payee's bank and
 * payment-key details. Each method creates its parameters in a fixed order, assigns their values
 * (C# nulls included), attaches them to a fresh command and executes it. Inserir, Alterar and
 * Excluir route through FavorecidosOperacao. Every method catches GoException,
 * GoExceptionOperacional and Exception and throws a new exception of the same kind carrying only
 * the message.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data;
using DALTelmerix;
using SyvaVia;

/// <summary>
/// Data access for payees. Every method builds its own csDALTelmerix, so no connection or command
/// is shared between calls.
/// </summary>
public class Favorecido
{
    /// <summary>
    /// Forwards to the eight-argument overload with bank, branch and account set to null, so only
    /// the code range, name, document number and supplier filters reach the procedure.
    /// </summary>
    public DataTable ListarFavorecidos(int? iCodigo_ini, int? iCodigo_fin, string sNome, decimal? cnpj_cpf, string fornecedor)
    {
        return ListarFavorecidos(iCodigo_ini, iCodigo_fin, sNome, cnpj_cpf, fornecedor, null, null, null);

    }
    public DataTable ListarFavorecidos(int? iCodigo_ini, int? iCodigo_fin, string sNome, decimal? cnpj_cpf, string fornecedor, 
        int? banco, int? agencia, string conta_corrente)
    {
        // The table starts empty here and is filled by ExecuteQuery through its ref argument
        // before being returned.
        DataTable dt = new DataTable();
        csDALTelmerix oDAL = new csDALTelmerix();
        DbCommand oComando = oDAL.Cria_Comando("CNDSP_FAVORECIDOS_LISTA_SEL");
        oComando.CommandType = CommandType.StoredProcedure;

        // The array index of each parameter matches the order in which values are assigned below,
        // and the names are the ones the stored procedure receives.
        DbParameter[] dbParams = new DbParameter[8];
        dbParams[0] = oDAL.Cria_Parametro("@p_codigo_ini");
        dbParams[1] = oDAL.Cria_Parametro("@p_codigo_fin");
        dbParams[2] = oDAL.Cria_Parametro("@p_nome");
        dbParams[3] = oDAL.Cria_Parametro("@p_cnpjcpf");
        dbParams[4] = oDAL.Cria_Parametro("@p_fornecedor");
        dbParams[5] = oDAL.Cria_Parametro("@p_banco");
        dbParams[6] = oDAL.Cria_Parametro("@p_agencia");
        dbParams[7] = oDAL.Cria_Parametro("@p_conta_corrente");

        //Segundo aplicação: colocar a propriedade IsNullable como true.
        foreach (DbParameter param in dbParams)
        {
            param.IsNullable = true;
        }

        // Nullable arguments are assigned as they arrive, so a null int?, decimal? or string is
        // stored in Value as null rather than a default such as 0.
        dbParams[0].Value = iCodigo_ini;
        dbParams[1].Value = iCodigo_fin;
        dbParams[2].Value = sNome;
        dbParams[3].Value = cnpj_cpf;
        dbParams[4].Value = fornecedor;
        dbParams[5].Value = banco;
        dbParams[6].Value = agencia;
        dbParams[7].Value = conta_corrente;

        oComando.Parameters.AddRange(dbParams);
        try
        {
            oDAL.ExecuteQuery(ref oComando, ref dt);
            return dt;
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
    }

    /// <summary>
    /// Unlike the overload above, this one calls CNDSP_FAVORECIDOS_LISTA, takes non-nullable code
    /// bounds, and adds person-type and operation-type filters.
    /// </summary>
    public DataTable ListarFavorecidos(int iCodigo_ini, int iCodigo_fin, string sNome, char Tp_pessoa, decimal? cnpjcpf, char Tp_Operacao)
    {
        DataTable dt = new DataTable();
        csDALTelmerix oDAL = new csDALTelmerix();
        DbCommand oComando = oDAL.Cria_Comando("CNDSP_FAVORECIDOS_LISTA");
        oComando.CommandType = CommandType.StoredProcedure;

        DbParameter[] dbParams = new DbParameter[6];
        dbParams[0] = oDAL.Cria_Parametro("@p_COD_INI");
        dbParams[1] = oDAL.Cria_Parametro("@p_COD_FIN");
        dbParams[2] = oDAL.Cria_Parametro("@p_NOME");
        dbParams[3] = oDAL.Cria_Parametro("@p_TP_PESSOA");
        dbParams[4] = oDAL.Cria_Parametro("@p_CNPJ_CPF");
        dbParams[5] = oDAL.Cria_Parametro("@p_TP_OPERACAO");

        //Segundo aplicação: colocar a propriedade IsNullable como true.
        foreach (DbParameter param in dbParams)
        {
            param.IsNullable = true;
        }

        dbParams[0].Value = iCodigo_ini;
        dbParams[1].Value = iCodigo_fin;
        dbParams[2].Value = sNome;
        // A person type of 'T' is sent as null instead of the letter. Any other char, for example
        // 'F', is sent unchanged.
        if (Tp_pessoa != 'T')
        {
            dbParams[3].Value = Tp_pessoa;
        }
        else
        {
            dbParams[3].Value = null;
        }
        dbParams[4].Value = cnpjcpf;
        dbParams[5].Value = Tp_Operacao;

        oComando.Parameters.AddRange(dbParams);
        try
        {
            oDAL.ExecuteQuery(ref oComando, ref dt);
            return dt;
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
    }

    public void FavorecidosOperacao(char cTp, int codigo, string nome, char tp_pessoa, decimal? cnpj_cpf, int? banco, int? agencia, string conta_corrente, 
        string dac_conta, char conta_poupanca, string tipoConta, string tipo_chave_pix, string chave_aleatoria_pix)
    {
        csDALTelmerix oDAL = new csDALTelmerix();
        DbCommand oComando = oDAL.Cria_Comando("CNDSP_FAVORECIDOS_OPERACAO");
        oComando.CommandType = CommandType.StoredProcedure;
      
        DbParameter[] dbParams = new DbParameter[13];

        dbParams[0] = oDAL.Cria_Parametro("@p_Tp");
        dbParams[1] = oDAL.Cria_Parametro("@p_CODIGO");
        dbParams[2] = oDAL.Cria_Parametro("@p_NOME");
        dbParams[3] = oDAL.Cria_Parametro("@p_TP_PESSOA");
        dbParams[4] = oDAL.Cria_Parametro("@p_CNPJ_CPF");
        dbParams[5] = oDAL.Cria_Parametro("@p_BANCO");
        dbParams[6] = oDAL.Cria_Parametro("@p_AGENCIA");
        dbParams[7] = oDAL.Cria_Parametro("@p_CONTA_CORRENTE");
        dbParams[8] = oDAL.Cria_Parametro("@p_DAC_CONTA");
        dbParams[9] = oDAL.Cria_Parametro("@p_CONTA_POUPANCA");
        dbParams[10] = oDAL.Cria_Parametro("@p_TIPO_CONTA");
        dbParams[11] = oDAL.Cria_Parametro("@p_TIPO_CHAVE");
        dbParams[12] = oDAL.Cria_Parametro("@p_CHAVE_ALEATORIA");
        
        dbParams[0].Value = cTp;
        dbParams[1].Value = codigo;
        dbParams[2].Value = nome;
        // The same 'T'-to-null rule as the listing. Excluir passes ' ', which is not 'T', so a
        // space is sent.
        if (tp_pessoa != 'T')
        {
            dbParams[3].Value = tp_pessoa;
        }
        else 
        {
            dbParams[3].Value = null;     
        }
        dbParams[4].Value = cnpj_cpf;
        dbParams[5].Value = banco;
        dbParams[6].Value = agencia;
        // An empty account number is sent as null. A null argument also ends up null, because null
        // != "" is true and null is then assigned.
        if (conta_corrente != "")
        {
            dbParams[7].Value = conta_corrente;
        }
        else 
        {
            dbParams[7].Value = null;
        }
        // The check digit follows the same rule: both "" and null reach the procedure as null.
        if (dac_conta != "")
        {
            dbParams[8].Value = dac_conta;
        }
        else
        {
            dbParams[8].Value = null;
        }
        // The savings flag, account type and both PIX fields are passed without any empty-string
        // mapping, so "" stays "".
        dbParams[9].Value = conta_poupanca;
        dbParams[10].Value = tipoConta;
        dbParams[11].Value = tipo_chave_pix;
        dbParams[12].Value = chave_aleatoria_pix;

        oComando.Parameters.AddRange(dbParams);
        try
        {
            String Logs = String.Empty;
            // The log tag depends on the system code: 85 gives "CND@CadFavorecidos", 90 gives
            // "IMV@CadFavorecidos", and any other value gives "GER@CadFavorecidos".
            // GetCodigoSistema is called a second time when the first result is not 85.
            if (BaseUtility.GetCodigoSistema() == 85)
            {
                Logs = "CND@CadFavorecidos";
            }
            else if (BaseUtility.GetCodigoSistema() == 90)
            {
                Logs = "IMV@CadFavorecidos";
            }
            else
            {
                Logs = "GER@CadFavorecidos";
            }
            // A single ParamLog entry, naming cpfavor (the table RetornaNomeConta reads), a
            // "codigo = {0}" pattern, the log tag and the operation letter, is attached to the DAL
            // before ExecuteNonQuery runs.
            ParamLog[] plog = { new ParamLog("cpfavor", "codigo = {0}", "*", Logs, cTp, "1", "1") };
            oDAL.ParamLog = plog;
            oDAL.ExecuteNonQuery(ref oComando);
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
            // Runs whether the call succeeded or threw, and only drops these local references.
            dbParams = null;
            oDAL = null;
            oComando = null;
        }
    }

    /// <summary>
    /// Insert entry point, which calls FavorecidosOperacao with 'I' and the same arguments in the
    /// same order.
    /// </summary>
    public void Inserir(int codigo, string nome, char tp_pessoa, decimal? cnpj_cpf, int? banco, int? agencia, string conta_corrente, 
        string dac_conta, char conta_poupanca, string tipoConta, string tipo_chave_pix, string chave_aleatoria_pix)
    {
        try
        {
             FavorecidosOperacao('I', codigo, nome, tp_pessoa, cnpj_cpf, banco, agencia, conta_corrente, dac_conta, conta_poupanca, tipoConta, tipo_chave_pix, chave_aleatoria_pix);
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
    }
    /// <summary>
    /// Update entry point, which calls FavorecidosOperacao with 'U'. The rules for 'T', empty
    /// account and empty check digit apply exactly as for insert.
    /// </summary>
    public void Alterar(int codigo, string nome, char tp_pessoa, decimal? cnpj_cpf, int? banco, int? agencia, string conta_corrente, 
        string dac_conta, char conta_poupanca, string tipoConta, string tipo_chave_pix, string chave_aleatoria_pix)
    {
        try
        {
            FavorecidosOperacao('U', codigo, nome, tp_pessoa, cnpj_cpf, banco, agencia, conta_corrente, dac_conta, conta_poupanca, tipoConta, tipo_chave_pix, chave_aleatoria_pix);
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

    }

    public void Excluir(int codigo)
    {
        try
        {
            // Delete sends only the code, with every other reference or nullable argument null.
            // Both char arguments get ' ' because a char cannot be null.
            FavorecidosOperacao('D', codigo, null, ' ', null, null, null, null, null, ' ', null, null, null); 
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
    }

    /// <summary>
    /// Passes "" as the supplier. In the join's isnull comparison, this matches link rows whose
    /// supplier code is null or empty.
    /// </summary>
    public DataTable RetornaNomeConta(int favorecido)
    {
        try
        {
            return RetornaNomeConta(favorecido, "");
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
    }
    public DataTable RetornaNomeConta(int favorecido, string fornecedor)
    {
        DataTable dt = new DataTable();
        // A new DAL instance is created here as well, so this query shares nothing with the write
        // or listing methods.
        csDALTelmerix conn = new csDALTelmerix();

        DbParameter[] dbParams = new DbParameter[2];
        dbParams[0] = conn.Cria_Parametro("@p_favorecido");
        dbParams[1] = conn.Cria_Parametro("@p_fornecedor");

        // The payee code is an int, so it always has a value. The supplier string goes in as
        // given, null included.
        dbParams[0].IsNullable = true;
        dbParams[0].Value = favorecido;
        dbParams[1].Value = fornecedor;

        string sSql = string.Empty;
        // Reads cpfavor with left joins, so a payee with no matching bank or supplier link is
        // still returned. isnull turns a missing tipo_pagamento or chave_aleatoria_pix into ''.
        sSql = "Select f.favorecido, f.banco, f.agencia, f.conta_corrente, b.nomebanco, f.dac_conta, f.conta_poupanca," +
            "f.tipo_conta, isnull(a.tipo_pagamento, '') as tipo_pagamento, f.tipo_chave_pix, isnull(f.chave_aleatoria_pix, '') as chave_aleatoria_pix, f.tipo_pessoa, f.cnpj_cpf ";
        sSql += "From cpfavor        as f ";
        sSql += "Left Join atbancos as b on b.codbanco  = f.banco ";
        // Both sides are wrapped in isnull(...,'') so that null and empty compare equal. For
        // example, with fornecedor null and codFornecedor null the test becomes '' = '' and the
        // link row joins.
        sSql += "Left Join favorecidos_fornecedores as a on a.codFavorecido = f.codigo and isnull(a.codFornecedor, '') = isnull(@p_fornecedor,'') ";
        // Rows are filtered only by payee code. The supplier affects only which link row supplies
        // tipo_pagamento.
        sSql += "Where f.codigo = @p_favorecido";

   
        // The SQL text is fixed and the values travel as named parameters, with @p_favorecido and
        // @p_fornecedor bound from dbParams.
        DbCommand oComando = conn.Cria_Comando(sSql);
        oComando.CommandType = CommandType.Text;
        oComando.Parameters.AddRange(dbParams);
        try
        {
            conn.ExecuteQuery(ref oComando, ref dt);
            return dt;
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
    }
}
