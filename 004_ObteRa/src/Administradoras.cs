/*
 * Wraps stored procedures that look up, list, insert, update and delete administradora records
 * through csDALTelmerix. The two list methods fill a DataTable from optional filters. Inserir,
 * Alterar and Excluir all call Operacao with 'I', 'U' or 'D'. Operacao picks a log class from the
 * system code and hands insert and update logging to the DAL; deletes are logged by
 * GravarLogOperacao in its finally block, whether the call succeeded or failed. Every method
 * catches the three exception types and throws a new exception of the caught type that carries
 * only the message.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Text;
using System.Web.Security;
using DALTelmerix;
using SyvaVia;

/// <summary>
/// CLASSE Administradoras
/// </summary>
public class Administradoras
{
    public Administradoras()
    {
    }

    /// <summary>
    /// Runs the lookup procedure with four optional filters; any null argument is assigned to its
    /// parameter's Value as null, so the procedure decides what an absent filter means.
    /// </summary>
    public DataTable ListarAdministradoraLK(int? codigoInicial, int? codigoFinal, long? cnpj, string nome)
    {
        csDALTelmerix oDAL = new csDALTelmerix();
        DataTable dt = new DataTable();

        DbCommand cmd = oDAL.Cria_Comando("IMVSP_ADMINISTRADORA_LOOKUP");
        cmd.CommandType = CommandType.StoredProcedure;
        DbParameter[] parms = new DbParameter[4];
        parms[0] = oDAL.Cria_Parametro("@p_CodigoInicial");
        parms[1] = oDAL.Cria_Parametro("@p_CodigoFinal");
        parms[2] = oDAL.Cria_Parametro("@p_CNPJ");
        parms[3] = oDAL.Cria_Parametro("@p_Nome");
        // Every parameter is marked nullable before values are set, because each filter may be
        // missing.
        foreach (var parm in parms) { parm.IsNullable = true; }

        parms[0].Value = codigoInicial;
        parms[1].Value = codigoFinal;
        parms[2].Value = cnpj;
        parms[3].Value = nome;
        cmd.Parameters.AddRange(parms);

        try
        {
            // ExecuteQuery fills dt through the ref argument; dt is returned as filled, with no
            // rows if nothing matches.
            oDAL.ExecuteQuery(ref cmd, ref dt);
            return dt;
        }
        catch (GoException ex)
        {
            // Only the message carries over into the new exception; the same holds for each catch
            // below.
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
    /// Same flow as ListarAdministradoraLK but calls the list procedure, with an extra leading tipo
    /// filter at parameter index 0.
    /// </summary>
    public DataTable ListarAdministradora(string tipo, int? codigoInicial, int? codigoFinal, long? cnpj, string nome)
    {
        csDALTelmerix oDAL = new csDALTelmerix();
        DataTable dt = new DataTable();

        DbCommand cmd = oDAL.Cria_Comando("IMVSP_ADMINISTRADORA_LISTA");
        cmd.CommandType = CommandType.StoredProcedure;
        DbParameter[] parms = new DbParameter[5];
        parms[0] = oDAL.Cria_Parametro("@p_Tipo");
        parms[1] = oDAL.Cria_Parametro("@p_CodigoInicial");
        parms[2] = oDAL.Cria_Parametro("@p_CodigoFinal");
        parms[3] = oDAL.Cria_Parametro("@p_CNPJ");
        parms[4] = oDAL.Cria_Parametro("@p_Nome");
        foreach (var parm in parms) { parm.IsNullable = true; }

        parms[0].Value = tipo;
        parms[1].Value = codigoInicial;
        parms[2].Value = codigoFinal;
        parms[3].Value = cnpj;
        parms[4].Value = nome;
        cmd.Parameters.AddRange(parms);

        try
        {
            oDAL.ExecuteQuery(ref cmd, ref dt);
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

    public void Operacao(char operacao, int codigo, string nome, long? cnpj, string logradouro, string endereco,
                        string numero, string complemento, string bairro, string cidade, string estado, long? cep, string responsavel,
                        string telefone, string fax, string homePage, string email, string observacoes, bool excluir)
    {
        // Captured before any database work so the delete log can report the operation's start
        // time.
        var dtInicio = DateTime.Now;
        csDALTelmerix oDAL = new csDALTelmerix();
        var sClasse = string.Empty;
        var sOcorrencia = string.Empty;
        // System codes 82, 85 and 90 each get their own class prefix; any other code leaves
        // sClasse empty, and that empty value reaches both ParamLog and the delete log.
        switch (BaseUtility.GetCodigoSistema())
        {
            case 82:
                sClasse = "FOL@Administradora";
                break;
            case 85:
                sClasse = "CND@Administradora";
                break;
            case 90:
                sClasse = "IMV@Administradora";
                break;
        }

        DbCommand cmd = oDAL.Cria_Comando("IMVSP_ADMINISTRADORA_OPERACAO");
        cmd.CommandType = CommandType.StoredProcedure;
        // Twenty slots: nineteen input values in the order set below, plus @p_RefExcluidas at
        // index 19 as an output.
        DbParameter[] parms = new DbParameter[20];
        parms[0] = oDAL.Cria_Parametro("@p_Operacao");
        parms[1] = oDAL.Cria_Parametro("@p_Codigo");
        parms[2] = oDAL.Cria_Parametro("@p_Nome");
        parms[3] = oDAL.Cria_Parametro("@p_CNPJ");
        parms[4] = oDAL.Cria_Parametro("@p_Logradouro");
        parms[5] = oDAL.Cria_Parametro("@p_Endereco");
        parms[6] = oDAL.Cria_Parametro("@p_Numero");
        parms[7] = oDAL.Cria_Parametro("@p_Complemento");
        parms[8] = oDAL.Cria_Parametro("@p_Bairro");
        parms[9] = oDAL.Cria_Parametro("@p_Cidade");
        parms[10] = oDAL.Cria_Parametro("@p_Estado");
        parms[11] = oDAL.Cria_Parametro("@p_CEP");
        parms[12] = oDAL.Cria_Parametro("@p_Responsavel");
        parms[13] = oDAL.Cria_Parametro("@p_Telefone");
        parms[14] = oDAL.Cria_Parametro("@p_Fax");
        parms[15] = oDAL.Cria_Parametro("@p_HomePage");
        parms[16] = oDAL.Cria_Parametro("@p_Email");
        parms[17] = oDAL.Cria_Parametro("@p_Observacoes");
        parms[18] = oDAL.Cria_Parametro("@p_Excluir");
        parms[19] = oDAL.Cria_Parametro("@p_RefExcluidas");

        // All parameters, including the output one, are marked nullable since most fields are
        // optional.
        foreach (var parm in parms) { parm.IsNullable = true; }

        parms[0].Value = operacao;
        parms[1].Value = codigo;
        parms[2].Value = nome;
        parms[3].Value = cnpj;
        parms[4].Value = logradouro;
        parms[5].Value = endereco;
        parms[6].Value = numero;
        parms[7].Value = complemento;
        parms[8].Value = bairro;
        parms[9].Value = cidade;
        parms[10].Value = estado;
        parms[11].Value = cep;
        parms[12].Value = responsavel;
        parms[13].Value = telefone;
        parms[14].Value = fax;
        parms[15].Value = homePage;
        parms[16].Value = email;
        parms[17].Value = observacoes;
        parms[18].Value = excluir;
        // Direction, type and size are set after the loop; Size 8000 lets the procedure return a
        // string of up to 8000 characters.
        parms[19].Direction = ParameterDirection.Output;
        parms[19].DbType = DbType.String;
        parms[19].Size = 8000;

        cmd.Parameters.AddRange(parms);

        try
        {
            // For insert and update the DAL receives a ParamLog keyed on "codigo = {0}", and it
            // must be set before ExecuteNonQuery runs. Deletes skip this and are logged in the
            // finally block instead.
            if (operacao != 'D')
                oDAL.ParamLog = new ParamLog[1] { new ParamLog("iladms", "codigo = {0}", "*", sClasse, operacao, "1", "1") };
            oDAL.ExecuteNonQuery(ref cmd);
        }
        catch (GoException ex)
        {
            // Stored so the finally block can write the failure message into the delete log;
            // finally runs before the new exception leaves the method.
            sOcorrencia = ex.Message;
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            sOcorrencia = ex.Message;
            throw new GoExceptionOperacional(ex.Message);
        }
        catch (Exception ex)
        {
            sOcorrencia = ex.Message;
            throw new Exception(ex.Message);
        }
        finally
        {
            // Runs after success or failure of a delete; sOcorrencia is empty on success. If
            // GravarLogOperacao throws here, its exception replaces any exception already being
            // thrown.
            if (operacao == 'D')
                GravarLogOperacao(operacao, codigo, nome, cnpj, logradouro, endereco, numero, complemento, bairro, cidade, estado, cep, responsavel, telefone, fax, homePage, email, observacoes, excluir, dtInicio, sClasse, sOcorrencia);
            parms = null;
            oDAL = null;
            cmd = null;
        }
    }

    /// <summary>
    /// Builds a readable record of the delete and writes it through GoLOG. Each field becomes a
    /// line such as "&lt;strong&gt;codigo&lt;/strong&gt;: 7" followed by Environment.NewLine. Null
    /// strings and null cnpj or cep format as empty text after the colon. The field order differs
    /// from the parameter order: numero and responsavel come last, before the optional delete flag.
    /// </summary>
    private void GravarLogOperacao(char operacao, int codigo, string nome, long? cnpj, string logradouro, string endereco,
                                    string numero, string complemento, string bairro, string cidade, string estado, long? cep, string responsavel,
                                    string telefone, string fax, string homePage, string email, string observacoes, bool excluir, DateTime dtInicio, string sClasse, string sOcorrencia)
    {
        try
        {
            var sReferencia = new StringBuilder();
            sReferencia.AppendFormat("<strong>codigo</strong>: {0}", codigo);
            sReferencia.AppendLine();
            sReferencia.AppendFormat("<strong>administradora</strong>: {0}", nome);
            sReferencia.AppendLine();
            sReferencia.AppendFormat("<strong>logradouro</strong>: {0}", logradouro);
            sReferencia.AppendLine();
            sReferencia.AppendFormat("<strong>endereco</strong>: {0}", endereco);
            sReferencia.AppendLine();
            sReferencia.AppendFormat("<strong>complemento</strong>: {0}", complemento);
            sReferencia.AppendLine();
            sReferencia.AppendFormat("<strong>bairro</strong>: {0}", bairro);
            sReferencia.AppendLine();
            sReferencia.AppendFormat("<strong>cidade</strong>: {0}", cidade);
            sReferencia.AppendLine();
            sReferencia.AppendFormat("<strong>estado</strong>: {0}", estado);
            sReferencia.AppendLine();
            sReferencia.AppendFormat("<strong>cep</strong>: {0}", cep);
            sReferencia.AppendLine();
            sReferencia.AppendFormat("<strong>cnpj</strong>: {0}", cnpj);
            sReferencia.AppendLine();
            sReferencia.AppendFormat("<strong>telefone</strong>: {0}", telefone);
            sReferencia.AppendLine();
            sReferencia.AppendFormat("<strong>fax</strong>: {0}", fax);
            sReferencia.AppendLine();
            sReferencia.AppendFormat("<strong>home_page</strong>: {0}", homePage);
            sReferencia.AppendLine();
            sReferencia.AppendFormat("<strong>e_mail</strong>: {0}", email);
            sReferencia.AppendLine();
            sReferencia.AppendFormat("<strong>observacoes</strong>: {0}", observacoes);
            sReferencia.AppendLine();
            sReferencia.AppendFormat("<strong>nro_end</strong>: {0}", numero);
            sReferencia.AppendLine();
            sReferencia.AppendFormat("<strong>responsavel</strong>: {0}", responsavel);
            sReferencia.AppendLine();
            // Only deletes get this line; excluir true prints "Sim", false prints "Não".
            if (operacao == 'D')
            {
                sReferencia.AppendFormat("<strong>retirar_referencia_imovel</strong>: {0}", excluir ? "Sim" : "Não");
                sReferencia.AppendLine();
            }

            var oLog = new GoLOG();
            // Logs under the current Membership user. Membership.GetUser() returns null when no
            // user is authenticated, which makes .UserName throw a NullReferenceException that the
            // general catch rethrows as Exception. Start time is dtInicio and end time is the
            // moment of writing.
            oLog.Gravar(BaseUtility.GetCodigoSistema(), Membership.GetUser().UserName, sClasse, operacao, sReferencia.ToString(), null, 0, null, null, null, null, null, null, dtInicio, DateTime.Now, sOcorrencia);
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
    }

    /// <summary>
    /// Insert wrapper: calls Operacao with 'I' and excluir false, so the DAL does the logging
    /// through ParamLog.
    /// </summary>
    public void Inserir(int codigo, string nome, long? cnpj, string logradouro, string endereco, string numero,
                        string complemento, string bairro, string cidade, string estado, long? cep, string responsavel,
                        string telefone, string fax, string homePage, string email, string observacoes)
    {
        try { Operacao('I', codigo, nome, cnpj, logradouro, endereco, numero, complemento, bairro, cidade, estado, cep, responsavel, telefone, fax, homePage, email, observacoes, false); }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
    }

    /// <summary>
    /// Update wrapper: calls Operacao with 'U' and excluir false; logging also goes through
    /// ParamLog.
    /// </summary>
    public void Alterar(int codigo, string nome, long? cnpj, string logradouro, string endereco, string numero,
                        string complemento, string bairro, string cidade, string estado, long? cep, string responsavel,
                        string telefone, string fax, string homePage, string email, string observacoes)
    {
        try { Operacao('U', codigo, nome, cnpj, logradouro, endereco, numero, complemento, bairro, cidade, estado, cep, responsavel, telefone, fax, homePage, email, observacoes, false); }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
    }

    /// <summary>
    /// Delete wrapper: passes excluir through to Operacao with 'D', which also triggers the
    /// GravarLogOperacao entry whether or not the delete succeeds.
    /// </summary>
    public void Excluir(int codigo, string nome, long? cnpj, string logradouro, string endereco, string numero,
                        string complemento, string bairro, string cidade, string estado, long? cep, string responsavel,
                        string telefone, string fax, string homePage, string email, string observacoes, bool excluir)
    {
        try { Operacao('D', codigo, nome, cnpj, logradouro, endereco, numero, complemento, bairro, cidade, estado, cep, responsavel, telefone, fax, homePage, email, observacoes, excluir); }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
    }
}
