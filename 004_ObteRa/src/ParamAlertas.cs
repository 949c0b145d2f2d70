/*
 * Manages alert parameters keyed by usuario and chave. ListarParametros reads them, while
 * GravarAlerta and ExcluirAlerta both go through the private OperacaoAlerta. OperacaoAlerta calls
 * CNDSP_PARAM_ALERTAS_OPERACAO with an operation code and attaches a ParamLog first. Unlike the
 * other wrappers, every method turns any exception other than GoException or
 * GoExceptionOperacional into a GoExceptionOperacional carrying the message.
 */
using BancosTelmerix;
using DALTelmerix;
using SyvaVia;
using System;
using System.Data;
using System.Data.Common;

/// <summary>
/// Operações de parâmetros de alertas
/// </summary>
public class ParamAlertas
{
    // Construtor
    public ParamAlertas()
    {
    }

    /// <summary>
    /// The loop starts at 0, so all three parameters are marked nullable and a null usuario or
    /// chave is sent as a null Value. sistema is a plain int and always has a value.
    /// </summary>
    public DataTable ListarParametros(string usuario, string chave, int sistema)
    {
        DataTable tabela = new DataTable();
        csDALTelmerix _dbAuxiliar = new csDALTelmerix();

        DbCommand comando = _dbAuxiliar.Cria_Comando("CNDSP_PARAM_ALERTAS_LISTA");
        comando.CommandType = CommandType.StoredProcedure;

        DbParameter[] parameters = new DbParameter[3];
        {
            parameters[0] = _dbAuxiliar.Cria_Parametro("@p_Usuario");
            parameters[1] = _dbAuxiliar.Cria_Parametro("@p_Chave");
            parameters[2] = _dbAuxiliar.Cria_Parametro("@p_Sistema");
            for (int i = 0; i < parameters.Length; i++)
                parameters[i].IsNullable = true;

            parameters[0].Value = usuario;
            parameters[1].Value = chave;
            parameters[2].Value = sistema;
        }

        comando.Parameters.AddRange(parameters);

        // A generic failure leaves this method as GoExceptionOperacional, so callers catching that
        // type also see database and runtime errors.
        try
        {
            _dbAuxiliar.ExecuteQuery(ref comando, ref tabela);
            return tabela;
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new GoExceptionOperacional(ex.Message); }
    }

    /// <summary>
    /// The caller chooses the operation code. The three bool flags widen to bool? on the way into
    /// OperacaoAlerta, so they are never null on this path.
    /// </summary>
    public void GravarAlerta(char operacao, string usuario, string chave, bool alerta_email, bool alerta_sms, bool alerta_sistema, int? dias_antecedencia)
    {
        try
        {
            OperacaoAlerta(operacao, usuario, chave, alerta_email, alerta_sms, alerta_sistema, dias_antecedencia);
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new GoExceptionOperacional(ex.Message); }
    }

    /// <summary>
    /// Deletion sends only the key; the three flags and dias_antecedencia are null.
    /// </summary>
    public void ExcluirAlerta(string usuario, string chave)
    {
        try
        {
            OperacaoAlerta('D', usuario, chave, null, null, null, null);

        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new GoExceptionOperacional(ex.Message); }
    }

    // Operações de parâmetros de alertas (Operacao: 'I'nsert ; 'U'pdate ; 'D'elete)
    private void OperacaoAlerta(char operacao, string usuario, string chave, bool? alerta_email, bool? alerta_sms, bool? alerta_sistema, int? dias_antecedencia)
    {
        csDALTelmerix _dbAuxiliar = new csDALTelmerix();
        DbCommand comando = _dbAuxiliar.Cria_Comando("CNDSP_PARAM_ALERTAS_OPERACAO");
        comando.CommandType = CommandType.StoredProcedure;

        // The seven parameters follow the argument order: index 0 is the operation code, and 1 and
        // 2 are the usuario and chave key.
        DbParameter[] parameters = new DbParameter[7];
        {
            parameters[0] = _dbAuxiliar.Cria_Parametro("@p_Operacao");
            parameters[1] = _dbAuxiliar.Cria_Parametro("@p_Usuario");
            parameters[2] = _dbAuxiliar.Cria_Parametro("@p_Chave");
            parameters[3] = _dbAuxiliar.Cria_Parametro("@p_Alerta_Email");
            parameters[4] = _dbAuxiliar.Cria_Parametro("@p_Alerta_Sms");
            parameters[5] = _dbAuxiliar.Cria_Parametro("@p_Alerta_Sistema");
            parameters[6] = _dbAuxiliar.Cria_Parametro("@p_Dias_Antecedencia");
            for (int i = 0; i < parameters.Length; i++)
                parameters[i].IsNullable = true;

            parameters[0].Value = operacao;
            parameters[1].Value = usuario;
            parameters[2].Value = chave;
            parameters[3].Value = alerta_email;
            parameters[4].Value = alerta_sms;
            parameters[5].Value = alerta_sistema;
            parameters[6].Value = dias_antecedencia;
        }

        comando.Parameters.AddRange(parameters);
        // The log label depends on the running system. It is "IMV@ParamAlertasUsuario" when
        // BaseUtility.GetCodigoSistema() equals Sistemas.IMV_Pereq, and "CND@ParamAlertasUsuario"
        // otherwise.
        string auxiliar = "CND@ParamAlertasUsuario";
        if (BaseUtility.GetCodigoSistema() == (int)Sistemas.IMV_Pereq)
            auxiliar = "IMV@ParamAlertasUsuario";
        try
        {
            // The log targets "AlertaProcessoParam" with placeholders for usuario and chave. "1;2"
            // match their positions in the parameter array, and operacao is passed so the entry
            // carries the same code as @p_Operacao.
            DALTelmerix.ParamLog[] paramLog = new DALTelmerix.ParamLog[1];
            {
                paramLog[0] = new DALTelmerix.ParamLog(
                    "AlertaProcessoParam",
                    "usuario = {0} and chave = {1}",
                    "*",
                    auxiliar,
                    operacao,
                    "1;2",
                    "1;2");
            }
            // The log description must be on the helper before ExecuteNonQuery runs the command.
            _dbAuxiliar.ParamLog = paramLog;
            _dbAuxiliar.ExecuteNonQuery(ref comando);
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new GoExceptionOperacional(ex.Message); }
    }
}
