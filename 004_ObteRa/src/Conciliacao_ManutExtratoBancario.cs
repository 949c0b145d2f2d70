/*
 * Handles bank statement maintenance for reconciliation through the csDALTelmerix data layer.
 * Listar fills a DataTable from a listing stored procedure, Operacao sends one operation code with
 * a statement line's fields to another stored procedure, and gravarSaldoPartida_Banc updates an
 * account's saldo_partida with inline SQL. Each method creates its own DAL instance and command,
 * so the calls share no state and need no particular order. ImpressaoExtratoBancario is a separate
 * Processo that holds the details of one print job and renders a short HTML summary of them.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;

using DALTelmerix;

/// <summary>
/// Classe de manutenção do Extrato Bancário da Conciliação
/// </summary>

[Serializable]
public class Conciliacao_ManutExtratoBancario : Processo
{
  #region Construtores
  public Conciliacao_ManutExtratoBancario()
  {
  }

  /// <summary>
  /// Runs the listing stored procedure with five optional filters and returns the filled DataTable.
  /// Every parameter is marked nullable, so a filter left null is still sent.
  /// </summary>
  public DataTable Listar(int? contabancaria,
                          bool? mostrar_lancto,
                          int? dfrecnum,
                          DateTime? dataPeriodoIni,
                          DateTime? dataPeriodoFin)
  {
    var dt = new DataTable();
    var oDAL = new csDALTelmerix();
    DbCommand cmdListTransferencia = null;

    cmdListTransferencia = oDAL.Cria_Comando("GLBSP_CONCILIACAO_MANUT_EXTRATO_BANC_LISTA");

    cmdListTransferencia.CommandType = CommandType.StoredProcedure;

    var parameter = new DbParameter[]
    {
       oDAL.Cria_Parametro("@p_ContaBancaria"),
       oDAL.Cria_Parametro("@p_LanctosConciliados"),
       oDAL.Cria_Parametro("@p_Dfrecnum"),
       oDAL.Cria_Parametro("@P_PeriodoInicial"),
       oDAL.Cria_Parametro("@P_PeriodoFinal"),
    };

    foreach (DbParameter param in parameter)
      param.IsNullable = true;

    // The array positions must match the parameter names above. For example, index 1 carries
    // mostrar_lancto into @p_LanctosConciliados, and indexes 3 and 4 carry the period bounds.
    parameter[0].Value = contabancaria;
    parameter[1].Value = mostrar_lancto;
    parameter[2].Value = dfrecnum;
    parameter[3].Value = dataPeriodoIni;
    parameter[4].Value = dataPeriodoFin;

    cmdListTransferencia.Parameters.AddRange(parameter);

    try
    {
      oDAL.ExecuteQuery(ref cmdListTransferencia, ref dt);

      return dt;
    }
    catch (GoException e)
    {
      // Each catch builds a new exception from the message alone, so the original stack trace and
      // inner exception are not passed on. Any other exception type becomes
      // GoExceptionOperacional.
      throw new GoException(e.Message);
    }
    catch (GoExceptionOperacional e)
    {
      throw new GoExceptionOperacional(e.Message);
    }
    catch (Exception e)
    {
      throw new GoExceptionOperacional(e.Message);
    }
  }

  public void Operacao(char operacao,
                               int? dfrecnum,
                       int? contabancaria,
                       DateTime? data_lancto,
                       int? categoria,
                       string cod_historico,
                       string historico,
                       int? documento,
                       decimal? valor)
  {
    var oDAL = new csDALTelmerix();
    DbCommand cmdRegistrarPartida = oDAL.Cria_Comando("GLBSP_CONCILIACAO_MANUT_EXTR_BANC_OPERACAO");

    cmdRegistrarPartida.CommandType = CommandType.StoredProcedure;

    var parameter = new DbParameter[]
    {
       oDAL.Cria_Parametro("@p_Operacao"),
       oDAL.Cria_Parametro("@p_Dfrecnum"),
       oDAL.Cria_Parametro("@p_ContaBancaria"),
       oDAL.Cria_Parametro("@p_DataLancto"),
       oDAL.Cria_Parametro("@p_Categoria"),
       oDAL.Cria_Parametro("@p_Codigo_Hist"),
       oDAL.Cria_Parametro("@p_Historico"),
       oDAL.Cria_Parametro("@p_Documento"),
       oDAL.Cria_Parametro("@p_Valor"),

       oDAL.Cria_Parametro("@p_Dfrecnum_Novo"),
    };

    foreach (DbParameter param in parameter)
      param.IsNullable = true;

    parameter[0].Value = operacao;
    parameter[1].Value = dfrecnum;
    parameter[2].Value = contabancaria;
    parameter[3].Value = data_lancto;
    parameter[4].Value = categoria;
    parameter[5].Value = cod_historico;
    parameter[6].Value = historico;
    parameter[7].Value = documento;
    parameter[8].Value = valor;

    // The tenth parameter is declared as an Int32 output, so the procedure can write
    // @p_Dfrecnum_Novo back into it.
    parameter[9].Direction = ParameterDirection.Output;
    parameter[9].DbType = DbType.Int32;

    cmdRegistrarPartida.Parameters.AddRange(parameter);

    try
    {
      // The ParamLog is assigned on the same DAL instance before ExecuteNonQuery runs. It pairs
      // the cbextrat table with a dfrecnum filter template and a column list in which data is
      // converted with SQL Server style 103, which is dd/mm/yyyy.
      oDAL.ParamLog = new ParamLog[] {
                 new ParamLog("cbextrat", 
                              "dfrecnum = {0}", 
                              "conta_bancaria, convert(varchar(10), data, 103) as data, categoria, cod_historico, historico, documento, valor, dfrecnum", 
                              "Manutenção do Extrato Bancário", 
                              operacao, 
                              "1", 
                              "9",
                              0)
      };
      oDAL.ExecuteNonQuery(ref cmdRegistrarPartida);
    }
    catch (GoException e)
    {
      throw new GoException(e.Message);
    }
    catch (GoExceptionOperacional e)
    {
      throw new GoExceptionOperacional(e.Message);
    }
    catch (Exception e)
    {
      throw new GoExceptionOperacional(e.Message);
    }
    finally
    {
      parameter = null;
      oDAL = null;
      cmdRegistrarPartida = null;
    }
  }

  /// <summary>
  /// Writes saldo_partida for the atbconta row whose codigo matches, using a parameterized text
  /// command instead of a stored procedure.
  /// </summary>
  public void gravarSaldoPartida_Banc(int contaBancaria, decimal? saldoPartida)
  {
    var oDAL = new csDALTelmerix();
    DbCommand cmdGravarSaldoPartidaBanc = oDAL.Cria_Comando("Update atbconta Set saldo_partida = @p_SaldoPartida Where codigo = @p_Codigo");

    cmdGravarSaldoPartidaBanc.CommandType = CommandType.Text;

    var parameter = new DbParameter[]
    {
       oDAL.Cria_Parametro("@p_SaldoPartida"),
       oDAL.Cria_Parametro("@p_Codigo"),
    };

    parameter[0].IsNullable = true;
    // A null balance is converted to DBNull.Value explicitly, so the column is set to NULL. Only
    // this parameter is nullable, because the account code is a non-null int.
    parameter[0].Value = (object)saldoPartida ?? DBNull.Value;
    parameter[1].Value = contaBancaria;

    cmdGravarSaldoPartidaBanc.Parameters.AddRange(parameter);

    try
    {
      oDAL.ExecuteNonQuery(ref cmdGravarSaldoPartidaBanc);
    }
    catch (GoException e)
    {
      throw new GoException(e.Message);
    }
    catch (GoExceptionOperacional e)
    {
      throw new GoExceptionOperacional(e.Message);
    }
    catch (Exception e)
    {
      // Unlike the other methods, this one rethrows unexpected exceptions as a plain Exception, so
      // callers that catch only GoExceptionOperacional will not receive them.
      throw new Exception(e.Message);
    }
  }
  #endregion
}

[Serializable]
public class ImpressaoExtratoBancario : Processo
{
  #region Variáveis Internas
  /// <summary>
  /// These fields hold the state of one print job and are filled only by the five-argument
  /// constructor. The parameterless constructor leaves them all null.
  /// </summary>
  internal protected String _Nome_Arquivo;
  internal protected String _NomeBanco;
  internal protected Nullable<DateTime> _Data;
  internal protected String _Usuario;
  internal protected DataSet _oDs;
  #endregion
  #region Construtores
  public ImpressaoExtratoBancario() { }

  public ImpressaoExtratoBancario(string nomeArquivo, string nomeBanco, DateTime? data, DataSet oDs, string usuario)
  {
    _Nome_Arquivo = nomeArquivo;
    _NomeBanco = nomeBanco;
    _Data = data;
    _Usuario = usuario;
    _oDs = oDs;

    // Only this constructor sets the print process type and class name on the base Processo, so an
    // instance built with the parameterless constructor carries neither.
    base.ProcessoTipo = ProcessoTipo.ImpressaoManutExtratoBanc;
    base.NomeClasse = "ImpressaoExtratoBancarioProcess";
  }
  #endregion
  #region Métodos
  public override string ToString()
  {
    StringBuilder _strB = new StringBuilder(String.Empty);

    _strB.AppendFormat("<strong>Arquivo:</strong> {0}", _Nome_Arquivo);
    _strB.Append("<br />");
    _strB.AppendFormat("<strong><strong>Banco:</strong></strong> {0}", _NomeBanco);
    _strB.Append("<br />");
    // Convert.ToDateTime receives the boxed nullable value, so a null _Data yields
    // DateTime.MinValue and prints as 01/01/0001 instead of throwing.
    _strB.AppendFormat("<strong><strong>Data:</strong></strong> {0}", Convert.ToDateTime(_Data).ToString("dd/MM/yyyy"));
    _strB.Append("<br />");

    return _strB.ToString();
  }
  #endregion
}
