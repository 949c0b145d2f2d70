using System;
using System.Data;
using System.Data.Common;
using DALTelmerix;


/// <summary>
/// Rotinas para o perfil
/// </summary>
public class PerfilUsuario
{
    /// <summary>
    /// Método para atualizar perfil no sistema através do seu código único.
    /// </summary>
    /// <param name="PerfilId">Código de perfil que será atualizado.</param>
    /// <param name="descricaoPerfil">Nova descrição do perfil</param>
    public void AtualizaPerfil(int PerfilId, string descricaoPerfil)
    {
        PerfilUsuario_Operacao("U", PerfilId, descricaoPerfil);
    }

    /// <summary>
    /// Método para inserir perfil no sistema, inforamndo sua chave e descrição.
    /// </summary>
    /// <param name="PerfilId">Código único do perfil.</param>
    /// <param name="descricaoPerfil">Descrição do perfil.</param>
    public void InserePerfil(int PerfilId, string descricaoPerfil)
    {
        PerfilUsuario_Operacao("I", PerfilId, descricaoPerfil);
    }

    /// <summary>
    /// Método para exclusão de perfil no sistema.
    /// </summary>
    /// <param name="PerfilId">Código de perfil que será excluído.</param>
    public void ExcluePerfil(int PerfilId)
    {
        PerfilUsuario_Operacao("D", PerfilId, null);
    }



    /// <summary>
    /// Método para atualizar perfil no sistema através do seu código único.
    /// </summary>
    /// <param name="PerfilId">Código de perfil que será atualizado.</param>
    /// <param name="descricaoPerfil">Nova descrição do perfil</param>
    /// <param name="Sistema">Código do sistema</param>
    public void AtualizaPerfil(int PerfilId, string descricaoPerfil, int Sistema)
    {
        PerfilUsuario_Operacao("U", PerfilId, descricaoPerfil, Sistema);
    }

    /// <summary>
    /// Método para inserir perfil no sistema, inforamndo sua chave e descrição.
    /// </summary>
    /// <param name="PerfilId">Código único do perfil.</param>
    /// <param name="descricaoPerfil">Descrição do perfil.</param>
    /// <param name="Sistema">Código do sistema</param>
    public void InserePerfil(int PerfilId, string descricaoPerfil, int Sistema)
    {
        PerfilUsuario_Operacao("I", PerfilId, descricaoPerfil, Sistema);
    }

    /// <summary>
    /// Método para exclusão de perfil no sistema.
    /// </summary>
    /// <param name="PerfilId">Código de perfil que será excluído.</param>
    /// <param name="Sistema">Código do sistema</param>
    public void ExcluePerfil(int PerfilId, int Sistema)
    {
        PerfilUsuario_Operacao("D", PerfilId, null, Sistema);
    }




    /// <summary>
    /// Operação de banco de dados para perfil de usuário.
    /// Retorna um DataTable com o código e descrição do perfil, quando a opção for "I" para "INSERIR".
    /// </summary>
    /// <param name="Cod">Código único do perfil.</param>
    /// <param name="Descricao">Descrição do perfil.</param>
    /// <param name="stipo">Opção de operação a ser realizada. ("I" = insere, "D" = deleta, "U" = atualiza)</param>
    /// <returns>DataTable com código, descrição e código de perfil ID do registro inserido, caso a
    /// operação seja "I" para inserir.</returns>
    public DataTable PerfilUsuario_Operacao(string stipo, int Cod, string Descricao)
    {
        try
        {
            return PerfilUsuario_Operacao(stipo, Cod, Descricao, BaseUtility.GetCodigoSistema());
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
    /// Operação de banco de dados para perfil de usuário.
    /// Retorna um DataTable com o código e descrição do perfil, quando a opção for "I" para "INSERIR".
    /// </summary>
    /// <param name="Cod">Código único do perfil.</param>
    /// <param name="Descricao">Descrição do perfil.</param>
    /// <param name="stipo">Opção de operação a ser realizada. ("I" = insere, "D" = deleta, "U" = atualiza)</param>
    /// <param name="Sistema">Código do sistema</param>
    /// <returns>DataTable com código, descrição e código de perfil ID do registro inserido, caso a
    /// operação seja "I" para inserir.</returns>
    public DataTable PerfilUsuario_Operacao(string stipo, int Cod, string Descricao, int Sistema)
    {
        // Only insertion is checked here. Update and delete send whatever code and description
        // they receive, and delete always sends a null description.
        if (stipo == "I")
        {
            // A code of zero counts as "not informed", so zero can never be used as a profile key
            // on insertion.
            if (Cod == 0)
            {
                throw (new GoExceptionOperacional("Código para o perfil não informado!"));
            }
            else if (Descricao == null || Descricao == "")
            {
                throw (new GoExceptionOperacional("Descrição para o perfil não informada!"));
            }
        }

        csDALTelmerix objDal = new csDALTelmerix();
        DbCommand objCmd = objDal.Cria_Comando("FOLSP_PerfilAcesso_Operacao");
        objCmd.CommandType = CommandType.StoredProcedure;

        DataTable dt_resul = new DataTable();
        // The four parameter names must match the ones declared by FOLSP_PerfilAcesso_Operacao.
        // The array index only sets the order in which they are added.
        DbParameter[] objPrm = new DbParameter[4];
        objPrm[0] = objDal.Cria_Parametro("@p_Tp");
        objPrm[1] = objDal.Cria_Parametro("@P_SISTEMA");
        objPrm[2] = objDal.Cria_Parametro("@p_perfilID");
        objPrm[3] = objDal.Cria_Parametro("@p_DescricaoPerfil");

        // stipo is sent as a string here. It is also converted to a char for the log entry below,
        // so it must be exactly one character.
        objPrm[0].Value = stipo;
        objPrm[1].Value = Sistema;
        objPrm[2].Value = Cod;
        objPrm[3].Value = Descricao;

        objCmd.Parameters.AddRange(objPrm);
        try
        {
            ParamLog[] paramLog = new ParamLog[1];
            // Convert.ToChar(string) throws when stipo is null or not exactly one character long.
            // The command is built before this point, so such a value fails here, inside the try,
            // and comes back rethrown as a plain Exception.
            paramLog[0] = new ParamLog("gofolha_perfil", "sistema = {0} and PerfilID = {1}", "*", "Perfil de Acesso",
                Convert.ToChar(stipo), "1;2", "1;2", 0, null, null, null, null);
            // The log setup must be assigned to the data layer before ExecuteQuery so that this
            // operation is logged with it.
            objDal.ParamLog = paramLog;

            //chama a execução do comando na base de dados
            objDal.ExecuteQuery(ref objCmd, ref dt_resul);

            // The table reference is evaluated for the return before the finally block runs.
            // Setting dt_resul to null there does not empty the table the caller receives.
            return dt_resul;
        }
        catch (GoException ex)
        {
            throw (new GoException(ex.Message));

        }
        catch (GoExceptionOperacional ex)
        {
            throw (new GoExceptionOperacional(ex.Message));
        }
        catch (Exception ex)
        {
            throw (new Exception(ex.Message));
        }
        finally
        {
            // These assignments only clear local references. Nothing is disposed or closed here.
            objCmd = null;
            objPrm = null;
            objDal = null;
            dt_resul = null;
        }
    }


    /// <summary>
    /// Método para gravar usuários em perfis.
    /// </summary>
    /// <param name="Tipo">Tipo de operação a ser realizada (I - inserir).</param>
    /// <param name="Sistema">Código do sistema</param>
    /// <param name="PerfilId">Código do perfil ao qual o usuário será associado.</param>
    /// <param name="Usuario">Nome do usuário que será associado ao perfil.</param>
    public void GravaPerfil(char Tipo, int Sistema, int PerfilId, string Usuario)
    {
        // This path uses GLBSP_USUARIOSPERFIL_OPERACAO with ExecuteNonQuery, so unlike
        // UsersInPerfis_Operacao it returns no rows to the caller.
        csDALTelmerix objDal = new csDALTelmerix();
        DbCommand objCmd = objDal.Cria_Comando("GLBSP_USUARIOSPERFIL_OPERACAO");
        objCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] objPrm = new DbParameter[4];
        objPrm[0] = objDal.Cria_Parametro("@p_Tp");
        objPrm[1] = objDal.Cria_Parametro("@p_Sistema");
        objPrm[2] = objDal.Cria_Parametro("@p_PerfilID");
        objPrm[3] = objDal.Cria_Parametro("@p_Usuario");

        // Tipo is a char, so it cannot have the wrong length the way the string operation codes
        // can. It is not validated against the allowed operations.
        objPrm[0].Value = Tipo;
        objPrm[1].Value = Sistema;
        objPrm[2].Value = PerfilId;
        objPrm[3].Value = Usuario;

        objCmd.Parameters.AddRange(objPrm);

        try
        {
            //chama a execução do comando na base de dados
            objDal.ExecuteNonQuery(ref objCmd);
        }
        catch (GoException ex)
        {
            throw (new GoException(ex.Message));

        }
        catch (GoExceptionOperacional ex)
        {
            throw (new GoExceptionOperacional(ex.Message));
        }
        catch (Exception ex)
        {
            throw (new Exception(ex.Message));
        }

    }

    /// <summary>
    /// Lista os perfis com a chave única informada.
    /// </summary>
    /// <param name="PerfilId">Chave de consulta de perfis.</param>
    /// <returns>Datatable com os perfis.</returns>
    public DataTable ListaPerfis(int PerfilId)
    {
        try
        {
            // Empty strings, not null, are passed for name and page description. An unfiltered
            // search therefore sends empty values to the procedure.
            return ListaPerfis(BaseUtility.GetCodigoSistema(), PerfilId, string.Empty, string.Empty);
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
    /// Listar perfis de usuários.
    /// </summary>
    /// <param name="Sistema">Chave do sistema.</param>
    /// <param name="PerfilId">Código do perfil a ser pesquisado (opcional).</param>
    /// <param name="NomePerfil">Nome do perfil (opcional).</param>
    /// <returns>Datatable com os registros de perfis de usuários.</returns>
    public DataTable ListaPerfis(int Sistema, int? PerfilId, string NomePerfil)
    {
        try
        {
            // A call with three arguments resolves to this overload rather than the four-argument
            // one with the optional parameter. DescricaoPagina then reaches the procedure as an
            // empty string, while a caller using the optional default sends null.
            return ListaPerfis(Sistema, PerfilId, NomePerfil, string.Empty);
        }
        catch (Exception)
        {
            throw;
        }
    }

    /// <summary>
    /// Listar perfis de usuários.
    /// </summary>
    /// <param name="Sistema">Chave do sistema.</param>
    /// <param name="PerfilId">Código do perfil a ser pesquisado (opcional).</param>
    /// <param name="NomePerfil">Nome do perfil (opcional).</param>
    /// <param name="DescricaoPagina">Descricao da página (opcional).</param>
    /// <returns>Datatable com os registros de perfis de usuários.</returns>
    public DataTable ListaPerfis(int Sistema, int? PerfilId, string NomePerfil, string DescricaoPagina = null)
    {
        csDALTelmerix objDal = new csDALTelmerix();
        DbCommand objCmd = objDal.Cria_Comando("FOLSP_Perfis_Lista");
        objCmd.CommandType = CommandType.StoredProcedure;

        DataTable dt_resul = new DataTable();
        DbParameter[] objPrm = new DbParameter[4];
        // The system code is always sent. Profiles are listed within a single system.
        objPrm[0] = objDal.Cria_Parametro("@P_SISTEMA", Sistema);
        objPrm[1] = objDal.Cria_Parametro("@p_perfilID");
        // A null PerfilId or one of zero or less leaves the parameter without a value, so the
        // procedure receives no profile filter. Only positive codes narrow the list.
        objPrm[1].IsNullable = true;
        // On a nullable int, the comparison with 0 is false for null, so null takes the same path
        // as zero.
        if (PerfilId > 0)
        {
            objPrm[1].Value = PerfilId;
        }
        objPrm[2] = objDal.Cria_Parametro("@p_NomePerfil", NomePerfil);
        objPrm[3] = objDal.Cria_Parametro("@p_DescricaoPagina", DescricaoPagina);

        objCmd.Parameters.AddRange(objPrm);

        //chama a execução do comando na base de dados
        objDal.ExecuteQuery(ref objCmd, ref dt_resul);

        return dt_resul;
    }


    /// <summary>
    /// Método para listar usuários associados a um determinado perfil.
    /// </summary>
    /// <param name="Sistema">Chave do sistema</param>
    /// <param name="perfil">Chave do perfil</param>
    /// <returns>Datatable com os usuários que atendem aos parâmetros informados.</returns>
    public DataTable ListarUsuariosInPerfil(int Sistema, int perfil)
    {
        csDALTelmerix obj_DAL = new csDALTelmerix();
        DbCommand obj_Cmd = obj_DAL.Cria_Comando("GLBSP_USUARIOSPERFIL_LISTA");
        obj_Cmd.CommandType = CommandType.StoredProcedure;

        //cria os parâmetros de entrada do comando
        DbParameter[] objPrm = new DbParameter[2];
        // Both filters are always given a value here, so this list is always restricted to one
        // system and one profile.
        objPrm[0] = obj_DAL.Cria_Parametro("@P_SISTEMA");
        objPrm[0].Value = Sistema;
        objPrm[1] = obj_DAL.Cria_Parametro("@P_PERFILID");
        objPrm[1].Value = perfil;

        obj_Cmd.Parameters.AddRange(objPrm);

        DataTable dt = new DataTable();
        //chama a execução do comando na base de dados
        try
        {
            // The catch below keeps only the message text. Exceptions from this listing always
            // reach the caller as a plain Exception, whatever their original type.
            obj_DAL.ExecuteQuery(ref obj_Cmd, ref dt);
            return dt;
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message.ToString());
        }
        finally
        {
            obj_Cmd = null;
            dt = null;
        }

    }

    /// <summary>
    /// Método para listar os perfis associados a um determinado usuário.
    /// </summary>
    /// <param name="NomeUsuario">Nome completo do usuário.</param>
    /// <returns>DataTable com os registros dos perfis que atendem aos paramteros da pesquisa</returns>
    public DataTable PerfisUser(string NomeUsuario)
    {
        try
        {
            // The current system code comes from BaseUtility, so this overload lists only the
            // profiles of the system the caller is running in.
            return PerfisUser(NomeUsuario, BaseUtility.GetCodigoSistema());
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
    /// Método para listar os perfis associados a um determinado usuário.
    /// </summary>
    /// <param name="NomeUsuario">Nome completo do usuário.</param>
    /// <param name="Sistema">Chave do sistema.</param>
    /// <returns>DataTable com os registros dos perfis que atendem aos paramteros da pesquisa</returns>
    public DataTable PerfisUser(string NomeUsuario, int? Sistema)
    {
        csDALTelmerix objDal = new csDALTelmerix();
        DbCommand objCmd = objDal.Cria_Comando("FOLSP_PerfisUsuarios_Lista");
        objCmd.CommandType = CommandType.StoredProcedure;

        DataTable dt_resul = new DataTable();
        DbParameter[] objPrm = new DbParameter[2];
        objPrm[0] = objDal.Cria_Parametro("@P_SISTEMA");
        // Sistema may be null and is marked nullable. A null system sends no system filter to
        // FOLSP_PerfisUsuarios_Lista, which is how a caller asks across all systems.
        objPrm[0].Value = Sistema;
        objPrm[0].IsNullable = true;
        objPrm[1] = objDal.Cria_Parametro("@p_usrname");
        // A null user name is allowed in the same way and leaves the user filter without a value.
        objPrm[1].Value = NomeUsuario;
        objPrm[1].IsNullable = true;

        objCmd.Parameters.AddRange(objPrm);

        //chama a execução do comando na base de dados
        try
        {
            objDal.ExecuteQuery(ref objCmd, ref dt_resul);

            return dt_resul;
        }
        catch (GoException ex)
        {
            throw (new GoException(ex.Message));

        }
        catch (GoExceptionOperacional ex)
        {
            throw (new GoExceptionOperacional(ex.Message));
        }
        catch (Exception ex)
        {
            throw (new Exception(ex.Message));
        }
        finally
        {
            objCmd = null;
            objDal = null;
            dt_resul = null;
        }
    }

    /// <summary>
    /// Método para realizar operação de usuários em perfis de acesso.
    /// </summary>
    /// <param name="stipo">Tipo de operação a ser realiza [(I)inserir, (D)deletar]</param>
    /// <param name="nomeuser">Nome do usuário que terá o perfil associado.</param>
    /// <param name="Cod">Código do perfil a ser associado ao usuário.</param>
    /// <returns>DataTable com o registro posicionado gerado na operação de inserção ou em branco para operação de deleção.</returns>
    public DataTable UsersInPerfis_Operacao(string stipo, string nomeuser, int Cod)
    {
        try
        {
            // The system code is taken from BaseUtility at call time, so linking and unlinking
            // affect only the current system.
            return UsersInPerfis_Operacao(stipo, nomeuser, Cod, BaseUtility.GetCodigoSistema());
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
    /// Método para realizar operação de usuários em perfis de acesso.
    /// </summary>
    /// <param name="stipo">Tipo de operação a ser realiza [(I)inserir, (D)deletar]</param>
    /// <param name="nomeuser">Nome do usuário que terá o perfil associado.</param>
    /// <param name="Cod">Código do perfil a ser associado ao usuário.</param>
    /// <param name="Sistema">Código do sistema</param>
    /// <returns>DataTable com o registro posicionado gerado na operação de inserção ou em branco para operação de deleção.</returns>
    public DataTable UsersInPerfis_Operacao(string stipo, string nomeuser, int Cod, int Sistema)
    {
        csDALTelmerix objDal = new csDALTelmerix();
        DbCommand objCmd = objDal.Cria_Comando("FOLSP_PerfisUsuarios_Operacao");
        objCmd.CommandType = CommandType.StoredProcedure;

        DataTable dt_resul = new DataTable();
        DbParameter[] objPrm = new DbParameter[4];
        objPrm[0] = objDal.Cria_Parametro("@p_Tp");
        objPrm[1] = objDal.Cria_Parametro("@p_sistema");
        objPrm[2] = objDal.Cria_Parametro("@p_perfilID");
        // The user is identified by name, not by a numeric key. The name must match what the
        // procedure stores.
        objPrm[3] = objDal.Cria_Parametro("@p_UserName");

        objPrm[0].Value = stipo;
        objPrm[1].Value = Sistema;
        objPrm[2].Value = Cod;
        objPrm[3].Value = nomeuser;

        objCmd.Parameters.AddRange(objPrm);

        try
        {
            //chama a execução do comando na base de dados
            objDal.ExecuteQuery(ref objCmd, ref dt_resul);
            return dt_resul;
        }
        catch (GoException ex)
        {
            throw (new GoException(ex.Message));

        }
        catch (GoExceptionOperacional ex)
        {
            throw (new GoExceptionOperacional(ex.Message));
        }
        catch (Exception ex)
        {
            throw (new Exception(ex.Message));
        }
        finally
        {
            objCmd = null;
            objPrm = null;
            objDal = null;
            dt_resul = null;
        }

    }

    /// <summary>
    /// Método para realizar pesquisas genéricas utilizando query para a estrutura de perfis, para verificar se o perfil pode
    /// ser deletado.
    /// </summary>
    /// <param name="CodPerfil">Código do perfil da pesquisa/</param>
    /// <returns>Se registro com a chave de pesquisa não for encontrado é retornado o valor true para permitir a deleção.</returns>
    public bool VerificarPendencias(int CodPerfil)
    {
        try
        {
            // Pending items are checked only within the current system.
            return VerificarPendencias(CodPerfil, BaseUtility.GetCodigoSistema());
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
    /// Método para realizar pesquisas genéricas utilizando query para a estrutura de perfis, para verificar se o perfil pode
    /// ser deletado.
    /// </summary>
    /// <param name="CodPerfil">Código do perfil da pesquisa/</param>
    /// <param name="Sistema">Código do sistema</param>
    /// <returns>Se registro com a chave de pesquisa não for encontrado é retornado o valor true para permitir a deleção.</returns>
    public bool VerificarPendencias(int CodPerfil, int Sistema)
    {
        // Resultado receives the count as text, so it is compared with the string "0" rather than
        // with a number.
        string Resultado  = string.Empty;
        csDALTelmerix objDal = new csDALTelmerix();
        bool Pendencia = false;

        // The function count and the user count are two separate queries. Both are built up front,
        // but the second one only runs when needed.
        DbCommand objCmd = objDal.Cria_Comando("select count(*) from gofolha_FuncaoInPerfil where perfilid = @p_perfilid" +
            " and sistema = @p_sistema");
        objCmd.CommandType = CommandType.Text;
        // Each command needs its own parameter objects. A DbParameter cannot belong to two command
        // collections at once.
        objCmd.Parameters.Add(objDal.Cria_Parametro("@p_perfilid", CodPerfil));
        objCmd.Parameters.Add(objDal.Cria_Parametro("@p_sistema", Sistema));

        DbCommand objCmd2 = objDal.Cria_Comando("select count(*) from Gofolha_UsersInPerfil where perfilid = @p_perfilid" +
            " and sistema = @p_sistema");
        objCmd2.CommandType = CommandType.Text;
        objCmd2.Parameters.Add(objDal.Cria_Parametro("@p_perfilid", CodPerfil));
        objCmd2.Parameters.Add(objDal.Cria_Parametro("@p_sistema", Sistema));
        try
        {
            //chama a execução do comando na base de dados
            objDal.ExecuteQuery(ref objCmd, ref Resultado);
            // Any count other than "0" marks the profile as having pending items, so the method
            // returns true when functions or users are still linked.
            if (Resultado != "0")
            {
                Pendencia = true;
            }
            else
            {
                // The user count is queried only when no functions are linked. One pending reason
                // is enough, so the second round trip is skipped otherwise.
                objDal.ExecuteQuery(ref objCmd2, ref Resultado);
                if (Resultado != "0")
                {
                    Pendencia = true;
                }
            }
            // False is returned only when both counts are "0", meaning no functions and no users
            // are linked to this profile in this system.
            return Pendencia;
        }
        catch (GoException ex)
        {
            throw (new GoException(ex.Message));

        }
        catch (GoExceptionOperacional ex)
        {
            throw (new GoExceptionOperacional(ex.Message));
        }
        catch (Exception ex)
        {
            throw (new Exception(ex.Message));
        }

    }
}
