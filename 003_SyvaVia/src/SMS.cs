/*
 * Provides the SMS module's database reads and its one write, all through csDALTelmerix. Most
 * methods follow the same steps: build a stored-procedure command, bind nullable parameters by
 * array position, call ExecuteQuery and return the filled DataTable. The two DadosFuncionalidade
 * overloads run inline SQL text instead. One assembles a single row from up to five optional
 * parameter keys; the other runs a fixed join over SMS functions. AlterarListaSMS flags a
 * comma-separated list of ids as deleted and then inserts one occurrence row per id. The condo and
 * property listings send the logged-in Membership user name as @p_UserName unless BaseUtility
 * reports an administrator.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data;
using DALTelmerix;
using System.Web.Security;
using System.Linq;

/// <summary>
/// Classe de acesso aos dados de SMS
/// </summary>
public class SMS
{
    /// <summary>
    /// Data access for the text-message module. Every method opens its own csDALTelmerix, so no
    /// connection or state is shared between calls.
    /// </summary>
    public SMS() { }

    /// <summary>
    /// Retorna um novo DataTable contendo os dados da consulta de SMS
    /// </summary>
    public DataTable ListarMensagensPreDefinidas(int? codigo, int? sistema, int? funcao, int? versao)
    {
        // ExecuteQuery receives this table by ref, and the method returns whatever the variable
        // holds afterwards.
        DataTable dataTable = new DataTable();
        csDALTelmerix mDALTelmerix = new csDALTelmerix();

        //DbCommand
        DbCommand dbCommand = mDALTelmerix.Cria_Comando("GLBSP_LISTAR_MENSAGENS_SMS");
        // StoredProcedure makes the provider run the text above as a procedure name rather than
        // parse it as a SQL statement.
        dbCommand.CommandType = CommandType.StoredProcedure;

        //DbParameter[]  você pode nomear os parametros conforme estão na procedure
        DbParameter[] dbParameters =
            {
                mDALTelmerix.Cria_Parametro("@p_codigo"),
                mDALTelmerix.Cria_Parametro("@p_sistema"),
                mDALTelmerix.Cria_Parametro("@p_funcao"),
                mDALTelmerix.Cria_Parametro("@p_versao")
            };
        // Every parameter is marked nullable because each argument is an int? that callers may
        // pass as null.
        for (int i = 0; i < dbParameters.Length; i++)
            dbParameters[i].IsNullable = true;

        // Values are bound by position, so this order must match the name array above: index 0 is
        // @p_codigo, 1 is @p_sistema, 2 is @p_funcao and 3 is @p_versao. A null int? boxes to a
        // null Value.
        dbParameters[0].Value = codigo;
        dbParameters[1].Value = sistema;
        dbParameters[2].Value = funcao;
        dbParameters[3].Value = versao;

        // The parameters are attached only after all their values are set, so the command is
        // complete before it is executed.
        dbCommand.Parameters.AddRange(dbParameters);

        // Each catch rethrows a new exception of the caught type carrying only the message, so the
        // original stack trace and inner exception are not passed on. The two specific types must
        // come before the general Exception clause.
        try
        {
            mDALTelmerix.ExecuteQuery(ref dbCommand, ref dataTable);
            return dataTable;
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
    }


    /// <summary>
    /// Retorna um novo DataTable contendo os dados da consulta de SMS
    /// </summary>
    public DataTable ListarSMS(int? id, int? sistema, int? funcao, string celular, DateTime? dataIni, DateTime? dataFin, Boolean enviados, Boolean excluidos, Boolean entregues, Boolean naoEntregues, Boolean pendentes)
    {
        // Uses the same build, bind and execute steps as ListarMensagensPreDefinidas, but calls
        // GLBSP_SMS_LISTA with eleven parameters.
        DataTable dataTable = new DataTable();
        csDALTelmerix mDALTelmerix = new csDALTelmerix();

        //DbCommand
        DbCommand dbCommand = mDALTelmerix.Cria_Comando("GLBSP_SMS_LISTA");
        // The procedure name is executed directly, not parsed as SQL text.
        dbCommand.CommandType = CommandType.StoredProcedure;

        //DbParameter[]  você pode nomear os parametros conforme estão na procedure
        DbParameter[] dbParameters =
            {
                mDALTelmerix.Cria_Parametro("@p_Id"),
                mDALTelmerix.Cria_Parametro("@p_Sistema"),
                mDALTelmerix.Cria_Parametro("@p_Funcao"),
                mDALTelmerix.Cria_Parametro("@p_Celular"),
                mDALTelmerix.Cria_Parametro("@p_Data_Ini"),
                mDALTelmerix.Cria_Parametro("@p_Data_Fin"),
                mDALTelmerix.Cria_Parametro("@p_Enviados"),
                mDALTelmerix.Cria_Parametro("@p_Excluidos"),
                mDALTelmerix.Cria_Parametro("@p_Entregues"),
                mDALTelmerix.Cria_Parametro("@p_Nao_Entregues"),
                mDALTelmerix.Cria_Parametro("@p_Pendentes"),
            };
        // The five status flags are non-nullable bool, so only the first six arguments can reach
        // the procedure as null. Marking every parameter nullable keeps a single loop for all of
        // them.
        for (int i = 0; i < dbParameters.Length; i++)
            dbParameters[i].IsNullable = true;

        // Index i always pairs with the i-th name in the array: 0 (@p_Id) through 5 (@p_Data_Fin)
        // are the filters, and 6 to 10 are the flags from @p_Enviados to @p_Pendentes. Inserting a
        // name in the middle of the array means shifting every index after it.
        dbParameters[0].Value = id;
        dbParameters[1].Value = sistema;
        dbParameters[2].Value = funcao;
        dbParameters[3].Value = celular;
        dbParameters[4].Value = dataIni;
        dbParameters[5].Value = dataFin;
        // Each bool is boxed as a Boolean, so these five parameters always carry true or false,
        // never null.
        dbParameters[6].Value = enviados;
        dbParameters[7].Value = excluidos;
        dbParameters[8].Value = entregues;
        dbParameters[9].Value = naoEntregues;
        dbParameters[10].Value = pendentes;

        // All eleven parameters are attached in one call, after their values are set.
        dbCommand.Parameters.AddRange(dbParameters);

        // Errors from ExecuteQuery are rethrown as new exceptions of the caught type, carrying
        // only the message.
        try
        {
            mDALTelmerix.ExecuteQuery(ref dbCommand, ref dataTable);
            return dataTable;
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
    }


    /// <summary>
    /// Retorna um novo DataTable contendo os dados da consulta de SMS
    /// </summary>
    public DataTable ListarSMS_Condo(int? id, int? sistema, int? funcao, string celular, DateTime? dataIni, DateTime? dataFin, Boolean enviados, Boolean excluidos, Boolean entregues, Boolean naoEntregues, Boolean pendentes, int? codigo_ini, int? codigo_fin, string codigo_aux1, string codigo_aux2, int? codigo_aux3, int? codigo_aux4, DateTime? vencto_Ini, DateTime? vencto_Fin)
    {
        // Extends the ListarSMS filters with a code range, four auxiliary codes and a due-date
        // range, and calls CNDSP_ACOMPANHAMENTO_SMS with twenty parameters. The last of these
        // carries the user name.
        DataTable dataTable = new DataTable();
        csDALTelmerix mDALTelmerix = new csDALTelmerix();

        //DbCommand
        DbCommand dbCommand = mDALTelmerix.Cria_Comando("CNDSP_ACOMPANHAMENTO_SMS");
        // The procedure name is executed directly as a stored procedure.
        dbCommand.CommandType = CommandType.StoredProcedure;

        //DbParameter[]  você pode nomear os parametros conforme estão na procedure
        DbParameter[] dbParameters =
            {
                mDALTelmerix.Cria_Parametro("@p_Id"),
                mDALTelmerix.Cria_Parametro("@p_Sistema"),
                mDALTelmerix.Cria_Parametro("@p_Funcao"),
                mDALTelmerix.Cria_Parametro("@p_Celular"),
                mDALTelmerix.Cria_Parametro("@p_Data_Ini"),
                mDALTelmerix.Cria_Parametro("@p_Data_Fin"),
                mDALTelmerix.Cria_Parametro("@p_Enviados"),
                mDALTelmerix.Cria_Parametro("@p_Excluidos"),
                mDALTelmerix.Cria_Parametro("@p_Entregues"),
                mDALTelmerix.Cria_Parametro("@p_Nao_Entregues"),
                mDALTelmerix.Cria_Parametro("@p_Pendentes"),
                mDALTelmerix.Cria_Parametro("@p_codigo_Ini"),
                mDALTelmerix.Cria_Parametro("@p_codigo_Fin"),
                mDALTelmerix.Cria_Parametro("@p_Codigo_Aux1"),
                mDALTelmerix.Cria_Parametro("@p_Codigo_Aux2"),
                mDALTelmerix.Cria_Parametro("@p_Codigo_Aux3"),
                mDALTelmerix.Cria_Parametro("@p_Codigo_Aux4"),
                mDALTelmerix.Cria_Parametro("@p_Vencto_Ini"),
                mDALTelmerix.Cria_Parametro("@p_Vencto_Fin"),
                mDALTelmerix.Cria_Parametro("@p_UserName"),
            };
        // The nullable loop also covers @p_UserName, which gets no Value assigned when the user is
        // an administrator.
        for (int i = 0; i < dbParameters.Length; i++)
            dbParameters[i].IsNullable = true;

        // Indices 0 to 10 hold the same filters and flags, in the same order, as in ListarSMS.
        dbParameters[0].Value = id;
        dbParameters[1].Value = sistema;
        dbParameters[2].Value = funcao;
        dbParameters[3].Value = celular;
        dbParameters[4].Value = dataIni;
        dbParameters[5].Value = dataFin;
        dbParameters[6].Value = enviados;
        dbParameters[7].Value = excluidos;
        dbParameters[8].Value = entregues;
        dbParameters[9].Value = naoEntregues;
        dbParameters[10].Value = pendentes;
        // Indices 11 to 18 follow the names above: the code range, two string auxiliary codes, two
        // int auxiliary codes, then the due-date range. Index 19 is handled separately below.
        dbParameters[11].Value = codigo_ini;
        dbParameters[12].Value = codigo_fin;
        dbParameters[13].Value = codigo_aux1;
        dbParameters[14].Value = codigo_aux2;
        dbParameters[15].Value = codigo_aux3;
        dbParameters[16].Value = codigo_aux4;
        dbParameters[17].Value = vencto_Ini;
        dbParameters[18].Value = vencto_Fin;

        // The current Membership user is read before the administrator check. newUser is
        // dereferenced only in the non-administrator branch, which requires GetUser to return a
        // user.
        MembershipUser newUser = Membership.GetUser();
        // Non-administrators have their own UserName sent as @p_UserName. For administrators,
        // index 19 keeps no assigned Value from this method.
        if (!BaseUtility.GetUsuarioAdministrador())
        {
            dbParameters[19].Value = newUser.UserName;
        }

        // AddRange comes after the user-name step, so all twenty parameters, including index 19,
        // are attached in their final state.
        dbCommand.Parameters.AddRange(dbParameters);

        // Exceptions are rethrown with only their message, as in the other listings.
        try
        {
            mDALTelmerix.ExecuteQuery(ref dbCommand, ref dataTable);
            return dataTable;
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
    }

    /// <summary>
    /// Retorna um novo DataTable contendo os dados da consulta de SMS - IMOVEIS
    /// </summary>
    public DataTable ListarSMS_Imovel(int? id, int? sistema, int? funcao, string celular, DateTime? dataIni, DateTime? dataFin, Boolean enviados, Boolean excluidos, Boolean entregues, Boolean naoEntregues, Boolean pendentes, int? codigo_ini, int? codigo_fin, string codigo_aux1, string codigo_aux2, int? codigo_aux3, int? codigo_aux4, DateTime? vencto_Ini, DateTime? vencto_Fin)
    {
        // Uses the same twenty parameters, the same order and the same user-name rule as
        // ListarSMS_Condo, but calls IMVSP_ACOMPANHAMENTO_SMS.
        DataTable dataTable = new DataTable();
        csDALTelmerix mDALTelmerix = new csDALTelmerix();

        //DbCommand
        DbCommand dbCommand = mDALTelmerix.Cria_Comando("IMVSP_ACOMPANHAMENTO_SMS");
        // The procedure name is executed directly as a stored procedure.
        dbCommand.CommandType = CommandType.StoredProcedure;

        //DbParameter[]  você pode nomear os parametros conforme estão na procedure
        DbParameter[] dbParameters =
            {
                mDALTelmerix.Cria_Parametro("@p_Id"),
                mDALTelmerix.Cria_Parametro("@p_Sistema"),
                mDALTelmerix.Cria_Parametro("@p_Funcao"),
                mDALTelmerix.Cria_Parametro("@p_Celular"),
                mDALTelmerix.Cria_Parametro("@p_Data_Ini"),
                mDALTelmerix.Cria_Parametro("@p_Data_Fin"),
                mDALTelmerix.Cria_Parametro("@p_Enviados"),
                mDALTelmerix.Cria_Parametro("@p_Excluidos"),
                mDALTelmerix.Cria_Parametro("@p_Entregues"),
                mDALTelmerix.Cria_Parametro("@p_Nao_Entregues"),
                mDALTelmerix.Cria_Parametro("@p_Pendentes"),
                mDALTelmerix.Cria_Parametro("@p_codigo_Ini"),
                mDALTelmerix.Cria_Parametro("@p_codigo_Fin"),
                mDALTelmerix.Cria_Parametro("@p_Codigo_Aux1"),
                mDALTelmerix.Cria_Parametro("@p_Codigo_Aux2"),
                mDALTelmerix.Cria_Parametro("@p_Codigo_Aux3"),
                mDALTelmerix.Cria_Parametro("@p_Codigo_Aux4"),
                mDALTelmerix.Cria_Parametro("@p_Vencto_Ini"),
                mDALTelmerix.Cria_Parametro("@p_Vencto_Fin"),
                mDALTelmerix.Cria_Parametro("@p_UserName"),
            };
        // Every parameter is nullable, including @p_UserName, which stays unassigned for
        // administrators.
        for (int i = 0; i < dbParameters.Length; i++)
            dbParameters[i].IsNullable = true;

        // Positional binding: each index must match the name array, with 0 to 10 as the common
        // filters and flags and 11 to 18 as the code and due-date filters.
        dbParameters[0].Value = id;
        dbParameters[1].Value = sistema;
        dbParameters[2].Value = funcao;
        dbParameters[3].Value = celular;
        dbParameters[4].Value = dataIni;
        dbParameters[5].Value = dataFin;
        dbParameters[6].Value = enviados;
        dbParameters[7].Value = excluidos;
        dbParameters[8].Value = entregues;
        dbParameters[9].Value = naoEntregues;
        dbParameters[10].Value = pendentes;
        dbParameters[11].Value = codigo_ini;
        dbParameters[12].Value = codigo_fin;
        dbParameters[13].Value = codigo_aux1;
        dbParameters[14].Value = codigo_aux2;
        dbParameters[15].Value = codigo_aux3;
        dbParameters[16].Value = codigo_aux4;
        dbParameters[17].Value = vencto_Ini;
        dbParameters[18].Value = vencto_Fin;

        // The user is read first; only the non-administrator branch uses newUser, so that branch
        // needs GetUser to return a user.
        MembershipUser newUser = Membership.GetUser();
        // Non-administrators send their UserName in @p_UserName; administrators leave index 19
        // unassigned.
        if (!BaseUtility.GetUsuarioAdministrador())
        {
            dbParameters[19].Value = newUser.UserName;
        }

        // The parameters are attached once their values, including the optional user name, are
        // final.
        dbCommand.Parameters.AddRange(dbParameters);

        // Failures are rethrown as new exceptions of the caught type, carrying only the message.
        try
        {
            mDALTelmerix.ExecuteQuery(ref dbCommand, ref dataTable);
            return dataTable;
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
    }


    /// <summary>
    /// Retorna um novo DataTable contendo os dados da consulta de Ocorrencias SMS
    /// </summary>
    public DataTable ListarOcorrenciasSMS(int? id)
    {
        // Reads the occurrence rows for one SMS through GLBSP_SMS_OCORRENCIAS_LISTA, using the
        // single @p_Id parameter.
        DataTable dataTable = new DataTable();
        csDALTelmerix mDALTelmerix = new csDALTelmerix();

        //DbCommand
        DbCommand dbCommand = mDALTelmerix.Cria_Comando("GLBSP_SMS_OCORRENCIAS_LISTA");
        // The procedure name is executed directly as a stored procedure.
        dbCommand.CommandType = CommandType.StoredProcedure;

        //DbParameter[]  você pode nomear os parametros conforme estão na procedure
        DbParameter[] dbParameters =
            {
                mDALTelmerix.Cria_Parametro("@p_Id"),
            };

        // Unlike the other listings, IsNullable is not set here; a null id boxes to a null Value.
        dbParameters[0].Value = id;

        dbCommand.Parameters.AddRange(dbParameters);

        // Exceptions are rethrown as new exceptions of the caught type, carrying only the message.
        try
        {
            mDALTelmerix.ExecuteQuery(ref dbCommand, ref dataTable);
            return dataTable;
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
    }

    /// <summary>
    ///     Retorna informações dos parâmetros para executar as funcionalidades de SMS.
    /// </summary>
    /// <param name="chave1">Nome do parâmetro</param>
    /// <param name="chave2">Nome do parâmetro</param>
    /// <param name="chave3">Nome do parâmetro</param>
    /// <param name="chave4">Nome do parâmetro</param>
    /// <param name="chave5">Nome do parâmetro</param>
    public DataTable DadosFuncionalidade(string chave1, string chave2, string chave3, string chave4, string chave5)
    {
        // Builds a single-row SELECT. It always has a Status column from
        // GLBSF_SIGADMPROCESSOS_STATUS_PROCESSO('SMS'), plus one subquery column per non-blank
        // key. Each subquery reads paramsistema_adm.valor where codigo is 0 and chave is '[SMS]'
        // followed by the key.
        string juncao = string.Empty;
        csDALTelmerix mDALTelmerix = new csDALTelmerix();
        // The parameters are collected in a list because their count, from zero to five, depends
        // on how many keys are non-blank.
        List<DbParameter> parametros = new List<DbParameter>();

        // Each later clause starts with its own comma, so any subset of keys can be appended after
        // Status without leaving a gap.
        juncao = "Select dbo.GLBSF_SIGADMPROCESSOS_STATUS_PROCESSO('SMS') as Status ";

        // Null, empty or whitespace keys add nothing. For chave1 = "PRAZO", the text gains
        // ",(Select valor From paramsistema_adm where codigo = 0 and chave = '[SMS]' + @p_chave1)
        // as [PRAZO]". The key value is bound as @p_chave1, and only the bracketed alias is
        // written into the SQL.
        if (!string.IsNullOrWhiteSpace(chave1))
        {
            juncao = juncao + " ,(Select valor From paramsistema_adm where codigo = 0 and chave = '[SMS]' + @p_chave1) as " + NomeColuna(chave1);
            parametros.Add(mDALTelmerix.Cria_Parametro("@p_chave1", chave1));
        }

        // Each key has its own parameter name, so any combination of the five can be given at
        // once.
        if (!string.IsNullOrWhiteSpace(chave2))
        {
            juncao = juncao + " ,(Select valor From paramsistema_adm where codigo = 0 and chave = '[SMS]' + @p_chave2) as " + NomeColuna(chave2);
            parametros.Add(mDALTelmerix.Cria_Parametro("@p_chave2", chave2));
        }

        if (!string.IsNullOrWhiteSpace(chave3))
        {
            juncao = juncao + " ,(Select valor From paramsistema_adm where codigo = 0 and chave = '[SMS]' + @p_chave3) as " + NomeColuna(chave3);
            parametros.Add(mDALTelmerix.Cria_Parametro("@p_chave3", chave3));
        }

        if (!string.IsNullOrWhiteSpace(chave4))
        {
            juncao = juncao + " ,(Select valor From paramsistema_adm where codigo = 0 and chave = '[SMS]' + @p_chave4) as " + NomeColuna(chave4);
            parametros.Add(mDALTelmerix.Cria_Parametro("@p_chave4", chave4));
        }

        if (!string.IsNullOrWhiteSpace(chave5))
        {
            juncao = juncao + " ,(Select valor From paramsistema_adm where codigo = 0 and chave = '[SMS]' + @p_chave5) as " + NomeColuna(chave5);
            parametros.Add(mDALTelmerix.Cria_Parametro("@p_chave5", chave5));
        }


        // With every key blank, the query returns one row holding only Status.
        DataTable dataTable = new DataTable();
        DbCommand dbCommand = mDALTelmerix.Cria_Comando(juncao);
        // Text type because juncao is ad hoc SQL. The list's parameters are attached in the order
        // the keys were added.
        dbCommand.CommandType = CommandType.Text;
        dbCommand.Parameters.AddRange(parametros.ToArray());

        try
        {
            mDALTelmerix.ExecuteQuery(ref dbCommand, ref dataTable);
            return dataTable;
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
        finally
        {
            // The local reference is cleared on both the return and exception paths; this does not
            // close anything itself.
            mDALTelmerix = null;
        }
    }

    /// <summary>
    /// Wraps a key in square brackets for use as a column alias and doubles every closing bracket,
    /// so the key stays one bracketed identifier: "A]B" becomes "[A]]B]". Callers pass only keys
    /// that passed the IsNullOrWhiteSpace check, so chave is never null here.
    /// </summary>
    private static string NomeColuna(string chave)
    {
        return "[" + chave.Replace("]", "]]") + "]";
    }

    /// <summary>
    ///     Retorna informações dos parâmetros para executar as funcionalidades de SMS.
    /// </summary>
    public DataTable DadosFuncionalidade()
    {
        // Lists SMS functions joined to their systems, but only those function and system pairs
        // that appear in one of the eleven listed '[SMS]' entries of paramsistema_adm.
        DataTable dataTable = new DataTable();
        csDALTelmerix mDALTelmerix = new csDALTelmerix();
        // The derived table l splits each valor: the first two characters are the system, and
        // characters three to six, converted to int, are the function code. A valor of "850012"
        // yields sistema "85" and func 12. Only pairs matching such a row survive the inner joins,
        // and desc_sistema is NULL for any system code outside the six in the CASE.
        DbCommand dbCommand = mDALTelmerix.Cria_Comando("Select "
                                                        + "sf.codigo "
                                                        + ",sf.descricao "
                                                        + ",sfs.sistema "
                                                        + ",case "
                                                        + "when sfs.sistema = 50 then 'SIGADM AdministraçãoWeb' "
                                                        + "when sfs.sistema = 82 then 'SIGADM FolhaWeb' "
                                                        + "when sfs.sistema = 85 then 'SIGADM CondomínioWeb' "
                                                        + "when sfs.sistema = 88 then 'SIGADM GerencialWeb' "
                                                        + "when sfs.sistema = 89 then 'SIGADM NotasFiscaisWeb' "
                                                        + "when sfs.sistema = 90 then 'SIGADM ImóveisWeb' "
                                                       + "end as desc_sistema "
                                                    + "From glbSms_Funcao as sf "
                                                    + "Inner Join glbSms_Funcao_Sistema as sfs on sfs.codigo = sf.codigo "
                                                    + "Inner Join (Select substring(valor,1,2) as sistema,convert(int,substring(valor,3,4)) as func From paramsistema_adm where chave in ('[SMS]COBRANCA_LOCACAO'"
                                                                                                                                                                                                        + ",'[SMS]REPASSE_LOCACAO'"
                                                                                                                                                                                                        + ",'[SMS]LEMBRETE_ANTERIOR_COB_LOCACAO'"
                                                                                                                                                                                                        + ",'[SMS]LEMBRETE_POSTERIOR_COB_LOCACAO'"
                                                                                                                                                                                                        + ",'[SMS]CONFIRMACAO_COB_LOCACAO'"
                                                                                                                                                                                                        + ",'[SMS]BOLETO_CONDOMINIO'"
                                                                                                                                                                                                        + ",'[SMS]BOLETO_DEB_AUTO_CONDOMINIO'"
                                                                                                                                                                                                        + ",'[SMS]LEMBRETE_ANTERIOR_COB_CONDOMINIO'"
                                                                                                                                                                                                        + ",'[SMS]LEMBRETE_POSTERIOR_COB_CONDOMINIO'"
                                                                                                                                                                                                        + ",'[SMS]CONFIRMACAO_COB_CONDOMINIO'"
                                                                                                                                                                                                        + ",'[SMS]PROCESSO_COBRANCA_CONDOMINIO'"
                                                                                                                                                                                                   + ")"
                                                                                                                    + ") as l on l.func = sfs.codigo and l.sistema = sfs.sistema");
        // The query is fixed SQL text with no parameters.
        dbCommand.CommandType = CommandType.Text;

        try
        {
            // The filled table is returned directly; any exception is rethrown with only its
            // message.
            mDALTelmerix.ExecuteQuery(ref dbCommand, ref dataTable);
            return dataTable;
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
        finally
        {
            // The reference is cleared whether the query succeeds or throws.
            mDALTelmerix = null;
        }
    }


    /// <summary>
    /// Marca como excluídos os SMS da lista informada e registra a ocorrência de exclusão de cada um
    /// </summary>
    public void AlterarListaSMS(string listaExcluirSMS)
    {
        // A null list ends the call before any database work. An empty string does not: the loop
        // below still inserts one occurrence whose id is the empty string.
        if (listaExcluirSMS == null)
        {
            return;
        }

        string comando = string.Empty;
        string comando2 = string.Empty;
        string descricao = string.Empty;

        //Oooperações da base de dados
        csDALTelmerix mDALTelmerix = new csDALTelmerix();

        //Update status
        DbCommand dbCommand = mDALTelmerix.Cria_Comando(comando);
        // The command is created with empty text and receives its real UPDATE statement at the
        // CommandText assignment below, before it is executed.
        dbCommand.CommandType = CommandType.Text;
        // The whole list travels as one string parameter, and GLBSF_SPLIT turns it into rows on
        // the server. The UPDATE therefore uses a single parameter however many ids are listed.
        DbParameter[] dbParameters =
            {
                 //Parametros
                mDALTelmerix.Cria_Parametro("@p_listaExcluirSMS", listaExcluirSMS)
            };
        dbCommand.Parameters.AddRange(dbParameters);

        //Update
        comando = comando + " update glbsms set excluido = 1 where id in ( select item from dbo.GLBSF_SPLIT (@p_listaExcluirSMS, ','))";
        dbCommand.CommandText = comando;
        // The update runs in its own ExecuteNonQuery before the insert is built, so it is already
        // applied if the insert fails later.
        mDALTelmerix.ExecuteNonQuery(ref dbCommand);

        //Ocorrencia
        descricao = "SMS excluído";
        // comando2 starts as the INSERT header; the loop appends one VALUES tuple per id.
        comando2 = comando2 + " Insert into glbsms_ocorrencia(id_sms,data,ocorrencia,descr_ocorrencia,tipo) Values ";
        DbCommand dbCommand2 = mDALTelmerix.Cria_Comando(comando2);
        // The text set here is replaced after the loop. That later assignment must happen before
        // execution, or only the header would be sent.
        dbCommand2.CommandText = comando2;

        // The index gives every tuple its own parameter names. For "10,11" the text becomes
        // "Values
        // (@p_id_sms_0,@p_data_0,@p_ocorrencia_0,@p_descr_ocorrencia_0,@p_tipo_0),(@p_id_sms_1,...,@p_tipo_1),",
        // with five parameters per id.
        int indice = 0;
        // Split keeps any spaces and empty items as they are, and each item is sent as a string
        // id.
        foreach (string msg in listaExcluirSMS.Split(',')) {
            // Every row gets DateTime.Now read at its own iteration, the code G3, the description
            // set above and tipo 3.
            DbParameter[] dbParameters2 =
                {
                    mDALTelmerix.Cria_Parametro("@p_id_sms_"+indice, msg),
                    mDALTelmerix.Cria_Parametro("@p_data_"+indice, DateTime.Now),
                    mDALTelmerix.Cria_Parametro("@p_ocorrencia_"+indice, "G3"),
                    mDALTelmerix.Cria_Parametro("@p_descr_ocorrencia_"+indice, descricao),
                    mDALTelmerix.Cria_Parametro("@p_tipo_"+indice,3)
                };
            // The tuple names must match those in dbParameters2 for the same indice, or the
            // statement would reference missing parameters.
            comando2 += "(@p_id_sms_"+indice+",@p_data_"+indice+",@p_ocorrencia_"+indice+",@p_descr_ocorrencia_"+indice+",@p_tipo_"+indice+"),";
            dbCommand2.Parameters.AddRange(dbParameters2);
            indice++;
        }

        // Removes the comma left after the last tuple so the VALUES list is valid SQL.
        comando2 = comando2.TrimEnd(',');
        dbCommand2.CommandText = comando2;
        // Nothing here catches exceptions, so a failure in either statement reaches the caller
        // unchanged.
        mDALTelmerix.ExecuteNonQuery(ref dbCommand2);
    }

    /// <summary>
    ///     Retorna um novo DataTable contendo os dados da consulta de SMS
    /// </summary>
    /// <param name="codigo">Código de um SMS, caso a busca seja de uma SMS específico</param>
    /// <param name="sistema">Identificador de um sistema, caso a busca seja de um SMS de um sistema específico</param>
    public DataTable ListarFuncoesSms(int? codigo, int? sistema)
    {
        
        // Reads SMS functions through GLBSP_SMS_FUNCAO_LISTA. codigo and sistema may be null and
        // are bound by position to @p_codigo and @p_sistema.
        DataTable dataTable = new DataTable();
        csDALTelmerix mDALTelmerix = new csDALTelmerix();

        //DbCommand
        DbCommand dbCommand = mDALTelmerix.Cria_Comando("GLBSP_SMS_FUNCAO_LISTA");
        dbCommand.CommandType = CommandType.StoredProcedure;

        //DbParameter[]  você pode nomear os parametros conforme estão na procedure
        DbParameter[] dbParameters =
            {
                mDALTelmerix.Cria_Parametro("@p_codigo"),
                mDALTelmerix.Cria_Parametro("@p_sistema")
            };
        // Both parameters are marked nullable so null arguments can be sent.
        for (int i = 0; i < dbParameters.Length; i++)
            dbParameters[i].IsNullable = true;

        dbParameters[0].Value = codigo;
        dbParameters[1].Value = sistema;

        dbCommand.Parameters.AddRange(dbParameters);

        // Exceptions are rethrown as new exceptions of the caught type, carrying only the message.
        try
        {
            mDALTelmerix.ExecuteQuery(ref dbCommand, ref dataTable);
            return dataTable;
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
    }
}
