/*
 * Wraps calls to stored procedures and plain SQL statements that list, create, change and link
 * digital accounts, plus their administrators, documents, credential links and yield-account
 * entries. Every method builds its own DAL object, command and parameter array, runs them, and
 * then returns a DataTable, a DataSet, an id string read from an output parameter, or nothing.
 * Methods that read the logged-on ASP.NET membership user need an authenticated request. Some
 * methods map exceptions to GoException or GoExceptionOperacional, and others let them pass
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using SyvaVia;

/// <summary>
/// Has no fields, so calls share no state and can be made in any order.
/// </summary>
public class CadContasDigitais
{
    public CadContasDigitais()
	{
	}

    #region Serviços Inseridos
    /// <summary>
    /// Passes seven filters straight to GLBSP_CAD_CONTAS_DIGITAIS_LISTA. ModoPesquisa is sent
    /// unchanged, and this code gives none of its values a meaning. Whichever filters the procedure
    /// uses decides the rows returned.
    /// </summary>
    public DataTable ContasDigitais_Lista(char ModoPesquisa, int? id, int? condominio, decimal? cnpj, string nome, int sistema, int tipo)
    {
        DALTelmerix.csDALTelmerix objDal = new DALTelmerix.csDALTelmerix();
        System.Data.DataTable DtTabela = new System.Data.DataTable();

        DbCommand command = objDal.Cria_Comando("GLBSP_CAD_CONTAS_DIGITAIS_LISTA");
        command.CommandType = System.Data.CommandType.StoredProcedure;

        // Names and values are paired only by array index. Adding a parameter means growing the
        // array size and adding its name and its value at the same index.
        DbParameter[] parametrosSelect = new DbParameter[7];
        parametrosSelect[0] = objDal.Cria_Parametro("@p_Modo_Pesquisa");
        parametrosSelect[1] = objDal.Cria_Parametro("@p_ID");
        parametrosSelect[2] = objDal.Cria_Parametro("@p_Condominio");
        parametrosSelect[3] = objDal.Cria_Parametro("@p_CNPJ");
        parametrosSelect[4] = objDal.Cria_Parametro("@p_Nome");
        parametrosSelect[5] = objDal.Cria_Parametro("@p_Sistema");
        parametrosSelect[6] = objDal.Cria_Parametro("@p_Tipo");


        // Every parameter is marked nullable because most arguments are nullable numbers or
        // strings that callers may leave null.
        for (int i = 0; i < parametrosSelect.Length; i++)
            parametrosSelect[i].IsNullable = true;

        parametrosSelect[0].Value = ModoPesquisa;
        parametrosSelect[1].Value = id;
        parametrosSelect[2].Value = condominio;
        parametrosSelect[3].Value = cnpj;
        parametrosSelect[4].Value = nome;
        parametrosSelect[5].Value = sistema;
        parametrosSelect[6].Value = tipo;

        command.Parameters.AddRange(parametrosSelect);

        // A GoException or GoExceptionOperacional is thrown again as a new instance of the same
        // type, carrying only the message. Any other exception becomes a plain Exception with that
        // message.
        try
        {
            // DtTabela goes by ref, and the table it holds afterwards is the one returned.
            objDal.ExecuteQuery(ref command, ref DtTabela);
        }
        catch (GoException err)
        {
            throw new GoException(err.Message );
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
        catch (Exception eop)
        {
            throw new Exception(eop.Message);
        }

        return DtTabela;
    }

    /// <summary>
    /// Public entry point for writing a digital account. Operacao is passed through to the
    /// procedure, and the result is the output id as text. Each catch here throws GoException or
    /// GoExceptionOperacional, so callers only ever receive one of those two types, including for
    /// failures while the command is being built.
    /// </summary>
    public string ContaDigital_Inserir_Alterar(char Operacao, int? ID, decimal? Cnpj, string NomeEmpresa, decimal? Cep, 
        string Endereco, string Nro_End, string Bairro, string Complemento, string Cidade, string Estado, string DDD,
        string Telefone, string Email, int Sistema, int? Condominio, bool? Administradora, string NomeCondominio)
    {
        try
        {
            return ContaDigital_Operacao(Operacao, ID, Cnpj, NomeEmpresa, Cep, Endereco, Nro_End, Bairro, Complemento, Cidade, Estado, DDD,Telefone,
                Email, Sistema,Condominio, Administradora, NomeCondominio );
        }
        catch (GoException err)
        {
            throw new GoException(err.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
        catch (Exception eop)
        {
            // Unlike the list methods, a generic exception is turned into GoExceptionOperacional
            // here rather than a plain Exception.
            throw new GoExceptionOperacional(eop.Message);
        }
    }

    /// <summary>
    /// Holds 18 input values and one Int32 output. The parameter set is built outside the try, so a
    /// failure while creating parameters skips the mapping below and is handled by the caller's
    /// catch blocks.
    /// </summary>
    protected string ContaDigital_Operacao(char Operacao, int? ID, decimal? Cnpj, string NomeEmpresa, decimal? Cep,
        string Endereco, string Nro_End, string Bairro, string Complemento, string Cidade, string Estado, string DDD,
        string Telefone, string Email, int Sistema, int? Condominio, bool? Administradora, string NomeCondominio)
    {
        DALTelmerix.csDALTelmerix objDal = new DALTelmerix.csDALTelmerix();

        DbCommand command = objDal.Cria_Comando("GLBSP_CAD_CONTAS_DIGITAIS_OPERACAO");

        command.CommandType = System.Data.CommandType.StoredProcedure;

        // Index 18 is the output @p_UltimoRegistro and is read back after execution. Adding an
        // input means moving that index in both the setup and the read.
        DbParameter[] parameters = new DbParameter[19];
        
        parameters[0] = objDal.Cria_Parametro("@p_Operacao");
        parameters[1] = objDal.Cria_Parametro("@p_ID");
        parameters[2] = objDal.Cria_Parametro("@p_Cnpj");
        parameters[3] = objDal.Cria_Parametro("@p_NomeEmpresa");
        parameters[4] = objDal.Cria_Parametro("@p_Cep");
        parameters[5] = objDal.Cria_Parametro("@p_Endereco");
        parameters[6] = objDal.Cria_Parametro("@p_Numero");
        parameters[7] = objDal.Cria_Parametro("@p_Bairro");
        parameters[8] = objDal.Cria_Parametro("@p_Complemento");
        parameters[9] = objDal.Cria_Parametro("@p_Cidade");
        parameters[10] = objDal.Cria_Parametro("@p_Estado");
        parameters[11] = objDal.Cria_Parametro("@p_DDD");
        parameters[12] = objDal.Cria_Parametro("@p_Telefone");
        parameters[13] = objDal.Cria_Parametro("@p_Email");
        parameters[14] = objDal.Cria_Parametro("@p_Sistema");
        parameters[15] = objDal.Cria_Parametro("@p_Condominio");
        parameters[16] = objDal.Cria_Parametro("@p_Administracao");
        parameters[17] = objDal.Cria_Parametro("@p_NomeCondominio");
        parameters[18] = objDal.Cria_Parametro("@p_UltimoRegistro");
        
        for (int i = 0; i < parameters.Length; i++)
            parameters[i].IsNullable = true;

        // Binding is by position, not by argument name. Nro_End goes to @p_Numero and
        // Administradora goes to @p_Administracao.
        parameters[0].Value = Operacao;
        parameters[1].Value = ID;
        parameters[2].Value = Cnpj;
        parameters[3].Value = NomeEmpresa;
        parameters[4].Value = Cep;
        parameters[5].Value = Endereco;
        parameters[6].Value = Nro_End;
        parameters[7].Value = Bairro;
        parameters[8].Value = Complemento;
        parameters[9].Value = Cidade;
        parameters[10].Value = Estado;
        parameters[11].Value = DDD;
        parameters[12].Value = Telefone;
        parameters[13].Value = Email;
        parameters[14].Value = Sistema;
        parameters[15].Value = Condominio;
        parameters[16].Value = Administradora;
        parameters[17].Value = NomeCondominio;
        // Only the direction and DbType of the output are set. It gets no value, and the procedure
        // is expected to fill it.
        parameters[18].Direction = System.Data.ParameterDirection.Output;
        parameters[18].DbType = System.Data.DbType.Int32;

        command.Parameters.AddRange(parameters);

        try
        {
            // The output parameter can only be read after ExecuteNonQuery has returned.
            objDal.ExecuteNonQuery(ref command);
            string lRetorno = string.Empty;
            // A NULL output gives an empty string, otherwise the number as text, for example 57
            // becomes "57". Callers can tell the two apart with string.IsNullOrEmpty.
            if (!Convert.IsDBNull(parameters[18].Value))
            {
                lRetorno = parameters[18].Value.ToString();
            }
            return lRetorno;
        }
        catch (GoException err)
        {
            throw new GoException(err.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
        catch (Exception eop)
        {
            throw new GoExceptionOperacional(eop.Message);
        }
        finally
        {
            // Runs after the return value has been captured, so clearing these locals does not
            // change the result.
            parameters = null;
            objDal = null;
            command = null;
        }

    }
    #endregion

    #region Serviços Administradores
    /// <summary>
    /// Lists administrators with the same exception mapping as ContasDigitais_Lista. ID and
    /// ID_Cta_Digital may be null, and their use is left to the procedure's ModoPesquisa.
    /// </summary>
    public DataTable Administradores_Lista(char ModoPesquisa, int? ID, int? ID_Cta_Digital)
    {
        DALTelmerix.csDALTelmerix objDal = new DALTelmerix.csDALTelmerix();

        System.Data.DataTable DtTabela = new System.Data.DataTable();

        DbCommand command = objDal.Cria_Comando("GLBSP_CAD_CONTAS_DIGITAIS_ADM_LISTA");
        
        command.CommandType = System.Data.CommandType.StoredProcedure;

        DbParameter[] parametrosSelect = new DbParameter[3];
        parametrosSelect[0] = objDal.Cria_Parametro("@p_Modo_Pesquisa");
        parametrosSelect[1] = objDal.Cria_Parametro("@p_ID");
        parametrosSelect[2] = objDal.Cria_Parametro("@p_ID_Cta_Digital");
        
        
        for (int i = 0; i < parametrosSelect.Length; i++)
            parametrosSelect[i].IsNullable = true;

        parametrosSelect[0].Value = ModoPesquisa;
        parametrosSelect[1].Value = ID;
        parametrosSelect[2].Value = ID_Cta_Digital;

        command.Parameters.AddRange(parametrosSelect);

        try
        {
           objDal.ExecuteQuery(ref command, ref DtTabela);
        }
        catch (GoException err)
        {
            throw new GoException(err.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
        catch (Exception eop)
        {
           throw new Exception(eop.Message);
        }

        return DtTabela;

    }

    /// <summary>
    /// Writes one administrator and returns the procedure's output id as text, in the same way as
    /// ContaDigital_Operacao. The current membership user name is added to the arguments.
    /// </summary>
    public string Administrador_Operacao(char Operacao, int? ID, int? ID_Cta_Digital, string Nome, string Email, 
        string Telefone, string Cargo)
    {
        DALTelmerix.csDALTelmerix objDal = new DALTelmerix.csDALTelmerix();

        DbCommand command = objDal.Cria_Comando("GLBSP_CAD_CONTAS_DIGITAIS_ADM_OPERACAO");

        command.CommandType = System.Data.CommandType.StoredProcedure;

        DbParameter[] parameters = new DbParameter[9];
        parameters[0] = objDal.Cria_Parametro("@p_Operacao");
        parameters[1] = objDal.Cria_Parametro("@p_ID");
        parameters[2] = objDal.Cria_Parametro("@p_ID_Cta_Digital");
        parameters[3] = objDal.Cria_Parametro("@p_Nome");
        parameters[4] = objDal.Cria_Parametro("@p_Email");
        // @p_UserName sits at index 5, between Email and Telefone. From here on the array indices
        // no longer follow the method's argument order, so Telefone is at 6 and Cargo at 7.
        parameters[5] = objDal.Cria_Parametro("@p_UserName");
        parameters[6] = objDal.Cria_Parametro("@p_Telefone");
        parameters[7] = objDal.Cria_Parametro("@p_Cargo");
        parameters[8] = objDal.Cria_Parametro("@p_UltimoRegistro");
        
        for (int i = 0; i < parameters.Length; i++)
            parameters[i].IsNullable = true;

        parameters[0].Value = Operacao;
        parameters[1].Value = ID;
        parameters[2].Value = ID_Cta_Digital;
        parameters[3].Value = Nome;
        parameters[4].Value = Email;
        // Membership.GetUser() with no argument returns the logged-on user, or null when there is
        // none, so this line needs an authenticated request.
        parameters[5].Value = System.Web.Security.Membership.GetUser().UserName;
        parameters[6].Value = Telefone;
        parameters[7].Value = Cargo;
        parameters[8].Direction = System.Data.ParameterDirection.Output;
        parameters[8].DbType = System.Data.DbType.Int32;

        command.Parameters.AddRange(parameters);

        try
        {
            objDal.ExecuteNonQuery(ref command);
            string lRetorno = string.Empty;
            // Same rule as above: a NULL output gives an empty string, otherwise the output id as
            // text.
            if (!Convert.IsDBNull(parameters[8].Value))
            {
                lRetorno = parameters[8].Value.ToString();
            }
            return lRetorno;
        }
        catch (GoException err)
        {
            throw new GoException(err.Message );
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
        catch (Exception eop)
        {
            throw new GoExceptionOperacional(eop.Message);
        }
        finally
        {
           parameters = null;
            objDal = null;
            command = null;
        }
    }

    #endregion

    #region Serviços Documento
    /// <summary>
    /// Lists the documents of one digital account. There is no try/catch, so any exception from the
    /// DAL reaches the caller unchanged.
    /// </summary>
    public DataTable Documentos_Lista(int id_cta_digital)
    {
        DALTelmerix.csDALTelmerix objDal = new DALTelmerix.csDALTelmerix();

        System.Data.DataTable DtTabela = new System.Data.DataTable();

        DbCommand command = objDal.Cria_Comando("GLBSP_CAD_CONTAS_DIGITAIS_DOC_LISTA");

        command.CommandType = System.Data.CommandType.StoredProcedure;

        DbParameter[] parametrosSelect = new DbParameter[1];
        parametrosSelect[0] = objDal.Cria_Parametro("@p_ID_Cta_Digital");
              
        for (int i = 0; i < parametrosSelect.Length; i++)
            parametrosSelect[i].IsNullable = true;

        // The argument is a non-nullable int, so a value is always sent even though the parameter
        // is marked nullable.
        parametrosSelect[0].Value = id_cta_digital;
        
        command.Parameters.AddRange(parametrosSelect);

        objDal.ExecuteQuery(ref command, ref DtTabela);
        
        return DtTabela;

    }

    /// <summary>
    /// Writes one document record and returns the output id as text. The whole file content is
    /// passed in memory as a single byte array.
    /// </summary>
    public string Documentos_Operacao(char Operacao, int? ID, int? ID_Cta_Digital, byte[] Documento, string NomeDoc,
        int? TipoDoc)
    {
        DALTelmerix.csDALTelmerix objDal = new DALTelmerix.csDALTelmerix();

        DbCommand command = objDal.Cria_Comando("GLBSP_CAD_CONTAS_DIGITAIS_DOC_OPERACAO");

        command.CommandType = System.Data.CommandType.StoredProcedure;

        DbParameter[] parameters = new DbParameter[7];
        parameters[0] = objDal.Cria_Parametro("@p_Operacao");
        parameters[1] = objDal.Cria_Parametro("@p_ID");
        parameters[2] = objDal.Cria_Parametro("@p_ID_Cta_Digital");
        parameters[3] = objDal.Cria_Parametro("@p_Documento");
        parameters[4] = objDal.Cria_Parametro("@p_NomeDoc");
        parameters[5] = objDal.Cria_Parametro("@p_TipoDoc");
        parameters[6] = objDal.Cria_Parametro("@p_UltimoRegistro");
        
        for (int i = 0; i < parameters.Length; i++)
            parameters[i].IsNullable = true;

        parameters[0].Value = Operacao;
        parameters[1].Value = ID;
        parameters[2].Value = ID_Cta_Digital;
        // The byte array is assigned as one parameter value, so memory use grows with the size of
        // the document.
        parameters[3].Value = Documento;
        parameters[4].Value = NomeDoc;
        parameters[5].Value = TipoDoc;
        parameters[6].Direction = System.Data.ParameterDirection.Output;
        parameters[6].DbType = System.Data.DbType.Int32;

        command.Parameters.AddRange(parameters);

        try
        {
            objDal.ExecuteNonQuery(ref command);
            string lRetorno = string.Empty;
            // The output id sits at index 6 here, the last of seven parameters.
            if (!Convert.IsDBNull(parameters[6].Value))
            {
                lRetorno = parameters[6].Value.ToString();
            }
            return lRetorno;
        }
        catch (GoException err)
        {
            throw new GoException(err.Message );
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
        catch (Exception eop)
        {
            throw new GoExceptionOperacional(eop.Message);
        }
        finally
        {
            parameters = null;
            objDal = null;
            command = null;
        }
    }

    #endregion

    #region Importar Dados
    /// <summary>
    /// Reads the listed columns of the cndcondo row whose codigo equals Condominio, using a text
    /// command. When nothing matches, the table is empty. Exceptions pass through unchanged.
    /// </summary>
    public DataTable Retorna_Dados_Condominio(int Condominio)
    {
        System.Data.DataTable tabela = new System.Data.DataTable();
        DALTelmerix.csDALTelmerix objeto = new DALTelmerix.csDALTelmerix();
        // Condominio is an int, so the text added to the query is only its decimal digits, with a
        // minus sign for negatives.
        DbCommand command = objeto.Cria_Comando("Select nome, endereco, nro_end, bairro, cgc, cep, complemento, cidade, estado, tipo_inscricao from cndcondo where codigo = " + Condominio.ToString());
        command.CommandType = CommandType.Text;
        objeto.ExecuteQuery(ref command, ref tabela);
        return tabela;

    }

    /// <summary>
    /// Reads bank-account and company columns from atbconta_pjbank for one id. When no row matches,
    /// the table is empty.
    /// </summary>
    public DataTable Retorna_Dados_ContaBancaria(int ContaDigital)
    {
        System.Data.DataTable tabela = new System.Data.DataTable();
        DALTelmerix.csDALTelmerix objeto = new DALTelmerix.csDALTelmerix();
        DbCommand command = objeto.Cria_Comando("select conta_bancaria, cod_banco, cod_agencia, conta_corrente, nome_empresa, cnpj From atbconta_pjbank where id = " + ContaDigital.ToString());
        command.CommandType = CommandType.Text;
        objeto.ExecuteQuery(ref command, ref tabela);
        return tabela;

    }
    #endregion

    #region Vincular
    /// <summary>
    /// Sets conta_bancaria on one atbconta_pjbank row. An id that matches no row updates nothing
    /// and raises no error here.
    /// </summary>
    public void Gravar_ContaBancaria(int ContaDigital, int ContaBancaria)
    {
        DALTelmerix.csDALTelmerix objeto = new DALTelmerix.csDALTelmerix();
        DbCommand command = objeto.Cria_Comando("Update atbconta_pjbank set conta_bancaria = " + ContaBancaria.ToString() + " where id = " + ContaDigital.ToString());
        command.CommandType = CommandType.Text;
        objeto.ExecuteNonQuery(ref command);


    }

    /// <summary>
    /// Fills in contra_partida on debito_conta_pjbank rows of one digital account, but only on rows
    /// that are still open.
    /// </summary>
    public void AtualizarContaDebitosPJBank(int ContaDigital, int ContaBancaria)
    {
        DALTelmerix.csDALTelmerix objeto = new DALTelmerix.csDALTelmerix();
        // ISNULL(x,0) = 0 treats NULL and 0 alike. A row whose contra_partida is 15 keeps that
        // value, and a row with importado = 1 or excluir = 1 is skipped.
        DbCommand command = objeto.Cria_Comando("Update debito_conta_pjbank set contra_partida = " + ContaBancaria.ToString() + " where id_cta_digital = " + ContaDigital.ToString() + " and ISNULL(contra_partida,0) = 0 and ISNULL(importado,0) = 0 and ISNULL(excluir,0) = 0 ");
        command.CommandType = CommandType.Text;
        objeto.ExecuteNonQuery(ref command);
    }

    /// <summary>
    /// Clears data_envio and msg_ocorrencia on one atbconta_pjbank row. No other column changes.
    /// </summary>
    public void Autoriza_Reenvio_Informacao_PjBank(int ContaDigital)
    {
        DALTelmerix.csDALTelmerix objeto = new DALTelmerix.csDALTelmerix();
        DbCommand command = objeto.Cria_Comando("Update atbconta_pjbank set data_envio = null, msg_ocorrencia = null where id = " + ContaDigital.ToString());
        command.CommandType = CommandType.Text;
        objeto.ExecuteNonQuery(ref command);
    }
    #endregion

    #region "Vinculo Cob. Registrada"
    /// <summary>
    /// Returns three result sets from GLBSP_CAD_CONTAS_DIGITAIS_VINCULAR_LISTA and renames them by
    /// position. The system code comes from BaseUtility rather than from an argument.
    /// </summary>
    public System.Data.DataSet Vinculo_Cobranca_Lista(int ContaDigital)
    {
        System.Data.DataSet lDTsPess = new System.Data.DataSet();
        DALTelmerix.csDALTelmerix clsGO = new DALTelmerix.csDALTelmerix();

        DbCommand comando = clsGO.Cria_Comando("GLBSP_CAD_CONTAS_DIGITAIS_VINCULAR_LISTA");
        comando.CommandType = CommandType.StoredProcedure;

        // These two parameters are not marked nullable, and both always get a non-null int.
        DbParameter[] vparams = new DbParameter[2];
        vparams[0] = clsGO.Cria_Parametro("@p_ID_Cta_Digital");
        vparams[1] = clsGO.Cria_Parametro("@p_Sistema");

       
        vparams[0].Value = ContaDigital;
        vparams[1].Value = BaseUtility.GetCodigoSistema();
        
        comando.Parameters.AddRange(vparams);
        clsGO.ExecuteQuery(ref comando, ref lDTsPess, "Table");

        // Needs at least three result sets. With fewer, Tables[2] throws IndexOutOfRangeException.
        // Swapping the order of the result sets in the procedure would also swap the meaning of
        // these names.
        lDTsPess.Tables[0].TableName = "NaoSelecionados";
        lDTsPess.Tables[1].TableName = "Selecionados";
        lDTsPess.Tables[2].TableName = "Cabecalho";

        return lDTsPess;

    }

    /// <summary>
    /// 'V' stores id_cta_digital on the credenciais_pjbank row. Any other character, for example
    /// 'X', sets id_conta_digital back to NULL.
    /// </summary>
    public void Vinculo_Cobranca_Operacao(char operacao, int id_credencial ,int? id_cta_digital)
    {
        string sql = string.Empty;
        if (operacao == 'V')
        {
            // id_cta_digital is used only in this branch and is ignored when unlinking.
            sql = " Update credenciais_pjbank set id_conta_digital = " + id_cta_digital.ToString() + " Where id = " + id_credencial.ToString();

        }
        else
        {
            sql = "Update credenciais_pjbank set id_conta_digital = null Where id = " + id_credencial.ToString();
        }

        DALTelmerix.csDALTelmerix objeto = new DALTelmerix.csDALTelmerix();
        DbCommand command = objeto.Cria_Comando(sql);
        command.CommandType = CommandType.Text;
        objeto.ExecuteNonQuery(ref command);
    }
    #endregion


    #region Conta Rendimento Serviços

    public DataTable Conta_Rendimento_Lista(char TipoFiltro, int? ID, int? ID_Cta_Digital)
    {
        DALTelmerix.csDALTelmerix objDal = new DALTelmerix.csDALTelmerix();

        System.Data.DataTable DtTabela = new System.Data.DataTable();

        DbCommand command = objDal.Cria_Comando("GLBSP_CAD_CONTAS_DIGITAIS_CTA_RENDIMENTO_LISTA");
        
        command.CommandType = System.Data.CommandType.StoredProcedure;

        DbParameter[] parametrosSelect = new DbParameter[3];
        parametrosSelect[0] = objDal.Cria_Parametro("@p_ModoPesquisa");
        parametrosSelect[1] = objDal.Cria_Parametro("@p_ID");
        parametrosSelect[2] = objDal.Cria_Parametro("@p_ID_Cta_Digital");
        
        
        for (int i = 0; i < parametrosSelect.Length; i++)
            parametrosSelect[i].IsNullable = true;

        parametrosSelect[0].Value = TipoFiltro;
        parametrosSelect[1].Value = ID;
        parametrosSelect[2].Value = ID_Cta_Digital;

        command.Parameters.AddRange(parametrosSelect);

       objDal.ExecuteQuery(ref command, ref DtTabela);

        return DtTabela;

    }
     public DataSet Conta_Rendimento_Lista(int Id_CtaDigital, int Id_CtaRendimento)
    {
        System.Data.DataSet retorno = new System.Data.DataSet();
        DALTelmerix.csDALTelmerix objDal = new DALTelmerix.csDALTelmerix();

        DbCommand command = objDal.Cria_Comando("GLBSP_CAD_CONTAS_DIGITAIS_CTA_RENDIMENTO_LISTA");
        command.CommandType = System.Data.CommandType.StoredProcedure;

        DbParameter[] parametrosSelect = new DbParameter[3];
        parametrosSelect[0] = objDal.Cria_Parametro("@p_ModoPesquisa");
        parametrosSelect[1] = objDal.Cria_Parametro("@p_ID");
        parametrosSelect[2] = objDal.Cria_Parametro("@p_ID_Cta_Digital");
                        
        parametrosSelect[0].Value = 'T';
        parametrosSelect[1].Value = Id_CtaRendimento;
        parametrosSelect[2].Value = Id_CtaDigital;


        command.Parameters.AddRange(parametrosSelect);

        objDal.ExecuteQuery(ref command, ref retorno, "Table");

        // Needs at least two result sets. The first becomes ContaDigital and the second
        // ContaRendimento. With fewer, Tables[1] throws.
        retorno.Tables[0].TableName = "ContaDigital";
        retorno.Tables[1].TableName = "ContaRendimento";

        return retorno;

    }

    /// <summary>
    /// Writes one yield account with the current user name and returns the output id as text. There
    /// is no try/catch, so exceptions from the DAL and from Membership.GetUser() pass through
    /// unchanged.
    /// </summary>
    public string Conta_Rendimento_Operacao(char Operacao, int? ID, int? ID_Cta_Digital, string Nome, int? Conta_Bancaria)
    {
        DALTelmerix.csDALTelmerix objDal = new DALTelmerix.csDALTelmerix();

        DbCommand command = objDal.Cria_Comando("GLBSP_CAD_CONTAS_DIGITAIS_CTA_RENDIMENTO_OPERACAO");

        command.CommandType = System.Data.CommandType.StoredProcedure;

        DbParameter[] parameters = new DbParameter[7];
        parameters[0] = objDal.Cria_Parametro("@p_Operacao");
        parameters[1] = objDal.Cria_Parametro("@p_ID");
        parameters[2] = objDal.Cria_Parametro("@p_ID_Cta_Digital");
        parameters[3] = objDal.Cria_Parametro("@p_Nome");
        parameters[4] = objDal.Cria_Parametro("@p_Conta_Bancaria");
        parameters[5] = objDal.Cria_Parametro("@p_UserName");
        parameters[6] = objDal.Cria_Parametro("@p_UltimoRegistro");


        for (int i = 0; i < parameters.Length; i++)
            parameters[i].IsNullable = true;

        parameters[0].Value = Operacao;
        parameters[1].Value = ID;
        parameters[2].Value = ID_Cta_Digital;
        parameters[3].Value = Nome;
        parameters[4].Value = Conta_Bancaria;
        // Needs a logged-on membership user, as in Administrador_Operacao.
        parameters[5].Value = System.Web.Security.Membership.GetUser().UserName;
        parameters[6].Direction = System.Data.ParameterDirection.Output;
        parameters[6].DbType = System.Data.DbType.Int32;


        command.Parameters.AddRange(parameters);

        objDal.ExecuteNonQuery(ref command);
        string lRetorno = string.Empty;
        // A NULL output gives an empty string, otherwise the output id as text.
        if (!Convert.IsDBNull(parameters[6].Value))
        {
            lRetorno = parameters[6].Value.ToString();
        }
        return lRetorno;

    }


    /// <summary>
    /// Sends five nullable values to the parameters procedure. There is no operation code and no
    /// output parameter, so callers get nothing back apart from any exception.
    /// </summary>
    public void Conta_Rendimento_Parametros_Operacao(int? ID, int? ID_Cta_Digital, string Bloco, int? Conta_Contabil, string Historico)
    {
        DALTelmerix.csDALTelmerix objDal = new DALTelmerix.csDALTelmerix();

        DbCommand command = objDal.Cria_Comando("GLBSP_CAD_CONTAS_DIGITAIS_CTA_RENDIMENTO_PARAMETROS_OPERACAO");

        command.CommandType = System.Data.CommandType.StoredProcedure;

        DbParameter[] parameters = new DbParameter[5];
        parameters[0] = objDal.Cria_Parametro("@p_ID");
        parameters[1] = objDal.Cria_Parametro("@p_ID_Cta_Digital");
        parameters[2] = objDal.Cria_Parametro("@p_Bloco");
        parameters[3] = objDal.Cria_Parametro("@p_Conta_Contabil");
        parameters[4] = objDal.Cria_Parametro("@p_Historico");


        for (int i = 0; i < parameters.Length; i++)
            parameters[i].IsNullable = true;

        parameters[0].Value = ID;
        parameters[1].Value = ID_Cta_Digital;
        parameters[2].Value = Bloco;
        parameters[3].Value = Conta_Contabil;
        parameters[4].Value = Historico;


        command.Parameters.AddRange(parameters);

        objDal.ExecuteNonQuery(ref command);
        
    }

     /// <summary>
     /// Lists the entries of one yield account for a month and year. SomenteEfetivadas goes to the
     /// procedure as a bool. The first result set becomes Cabecalho and the second Lancamentos, so
     /// at least two result sets must come back.
     /// </summary>
     public DataSet Conta_Rendimento_Lanctos_Lista(int Id_CtaRendimento,int Mes, int Ano, bool SomenteEfetivadas)
    {
        System.Data.DataSet retorno = new System.Data.DataSet();
        DALTelmerix.csDALTelmerix objDal = new DALTelmerix.csDALTelmerix();

        DbCommand command = objDal.Cria_Comando("GLBSP_CAD_CONTAS_DIGITAIS_CTA_RENDIMENTO_LCTOS_LISTA");
        command.CommandType = System.Data.CommandType.StoredProcedure;

        DbParameter[] parametrosSelect = new DbParameter[4];
        parametrosSelect[0] = objDal.Cria_Parametro("@p_Id_Cta_Rend");
        parametrosSelect[1] = objDal.Cria_Parametro("@p_Mes");
        parametrosSelect[2] = objDal.Cria_Parametro("@p_Ano");
        parametrosSelect[3] = objDal.Cria_Parametro("@p_SomenteEfetivadas");                        
        
        
        parametrosSelect[0].Value = Id_CtaRendimento;
        parametrosSelect[1].Value = Mes;
        parametrosSelect[2].Value = Ano;
        parametrosSelect[3].Value = SomenteEfetivadas;

        command.Parameters.AddRange(parametrosSelect);

       objDal.ExecuteQuery(ref command, ref retorno, "Table");

        retorno.Tables[0].TableName = "Cabecalho";
        retorno.Tables[1].TableName = "Lancamentos";

        return retorno;

    }

     public void Conta_Rendimento_Lanctos_Operacao(int id_cta_digital, int id_cta_rend, char operacao, int condominio, 
         string bloco, decimal valor, int cta_contabil_deb, int cta_contabil_cre, int cta_analise_deb, int cta_analise_cre,
         string historico_deb, string historico_cre)
    {
        DALTelmerix.csDALTelmerix objDal = new DALTelmerix.csDALTelmerix();

        DbCommand command = objDal.Cria_Comando("GLBSP_CAD_CONTAS_DIGITAIS_CTA_RENDIMENTO_LCTOS_OPERACAO");

        command.CommandType = System.Data.CommandType.StoredProcedure;

        DbParameter[] parameters = new DbParameter[15];
       
        parameters[0] = objDal.Cria_Parametro("@p_Id_Cta_Digital");
        parameters[1] = objDal.Cria_Parametro("@p_Id_Cta_Rend");
        parameters[2] = objDal.Cria_Parametro("@p_Operacao");
        parameters[3] = objDal.Cria_Parametro("@p_Condominio");
        parameters[4] = objDal.Cria_Parametro("@p_Bloco");
        parameters[5] = objDal.Cria_Parametro("@p_Valor");
        parameters[6] = objDal.Cria_Parametro("@p_Cta_Contabil_Deb");
        parameters[7] = objDal.Cria_Parametro("@p_Cta_Contabil_Cre");
        parameters[8] = objDal.Cria_Parametro("@p_Cta_Analise_Deb");
        parameters[9] = objDal.Cria_Parametro("@p_Cta_Analise_Cre");
        parameters[10] = objDal.Cria_Parametro("@p_Historico_Deb");
        parameters[11] = objDal.Cria_Parametro("@p_Historico_Cre");
        parameters[12] = objDal.Cria_Parametro("@p_Usuario");
        parameters[13] = objDal.Cria_Parametro("@p_Email_Solicitante");
        parameters[14] = objDal.Cria_Parametro("@p_UserName");

        for (int i = 0; i < parameters.Length; i++)
            parameters[i].IsNullable = true;

        parameters[0].Value = id_cta_digital;
        parameters[1].Value = id_cta_rend;
        parameters[2].Value = operacao;
        parameters[3].Value = condominio;
        parameters[4].Value = bloco;
        parameters[5].Value = valor;
        parameters[6].Value = cta_contabil_deb;
        parameters[7].Value = cta_contabil_cre;
        parameters[8].Value = cta_analise_deb;
        parameters[9].Value = cta_analise_cre;
        parameters[10].Value = historico_deb;
        parameters[11].Value = historico_cre;
        // GetUser() is called separately for each of these values, and every call needs a
        // logged-on user.
        parameters[12].Value = System.Web.Security.Membership.GetUser().UserName;
        parameters[13].Value = System.Web.Security.Membership.GetUser().Email;
        // Only non-administrators get @p_UserName filled in. For administrators that parameter is
        // added with no value assigned, while @p_Usuario always carries the user name.
        if (!BaseUtility.GetUsuarioAdministrador())
        {
            parameters[14].Value = System.Web.Security.Membership.GetUser().UserName.ToString();
        }

        command.Parameters.AddRange(parameters);

        objDal.ExecuteNonQuery(ref command);
        
    }

    #endregion

}
