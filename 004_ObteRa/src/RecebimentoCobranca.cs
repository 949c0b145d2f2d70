/*
 * Loads the rows of a bank return file into a receipts table, asks the database to turn them into
 * settlement lots, and settles those lots through BaixaRecibos. It also builds lots directly from
 * received agreement payments and reports the resulting occurrences. In the return-file path,
 * Processar_Baixas calls the bulk insert, then Arq_Retornos_Gera_Lote, then
 * Arq_Retornos_Processamento, in that order, because each step reads what the previous one wrote.
 * The only shared state is the connection string and user name fixed at construction. Each
 * database method opens its own DALTelmerix object, and every catch rethrows a new exception of
 * the same type that carries only the original message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Text;
using SyvaVia;

/// <summary>
/// Every public operation uses the connection string and user name captured here, so an instance is
/// bound to one database and one user for its whole life.
/// </summary>
public class RecebimentoCobranca
{
    /// <summary>
    /// Used for every DALTelmerix, LicencaFuncionalidades and BaixaRecibos object this class
    /// creates.
    /// </summary>
    private string _StringConexao = string.Empty;
    /// <summary>
    /// Passed to BaixaRecibos, so the lots and settlements it writes are tied to this user.
    /// </summary>
    private string _NomeUsuario = string.Empty;
    /// <summary>
    /// Takes the user from the ASP.NET Membership current user, so this constructor only works
    /// inside a request with a logged-in member; GetUser() returns null otherwise and reading
    /// UserName then throws.
    /// </summary>
    public RecebimentoCobranca()
    {
        this._StringConexao = BaseUtility.Retorna_StringConexao();
        this._NomeUsuario = System.Web.Security.Membership.GetUser().UserName;
    }
    /// <summary>
    /// For callers outside a web request, which supply both the connection and the user explicitly.
    /// </summary>
    public RecebimentoCobranca(string StringConexao, string NomeUsuario)
    {
        this._StringConexao = StringConexao;
        this._NomeUsuario = NomeUsuario;
    }
    /// <summary>
    /// Uses the configured connection string but a caller-supplied user, avoiding the Membership
    /// lookup.
    /// </summary>
    public RecebimentoCobranca(string NomeUsuario)
    {
        this._StringConexao = BaseUtility.Retorna_StringConexao();
        this._NomeUsuario = NomeUsuario;
    }

    #region Arquivos Retorno Recibos

    /// <summary>
    /// Forwards with Codigo_Cedente set to null; note that the full overload takes Codigo_Cedente
    /// before Agencia_CC, so the agency is passed last.
    /// </summary>
    public void Arq_Retornos_Recibos_Inclusao(Int32 Lancto, Int32 id_Arquivo, Nullable<Int32> Tipo_Ficha, String Titulo, Nullable<Int32> Recibo, Nullable<Decimal> Valor, Nullable<Decimal> Desconto, Nullable<Decimal> Abatimento, Nullable<Decimal> Multa, Nullable<Decimal> Tarifa, Nullable<DateTime> Data_Pagto, Nullable<DateTime> Data_Credito, string Conta_Corrente, string Agencia_CC)
        => Arq_Retornos_Recibos_Inclusao(Lancto, id_Arquivo, Tipo_Ficha, Titulo, Recibo, Valor, Desconto, Abatimento, Multa, Tarifa, Data_Pagto, Data_Credito, Conta_Corrente, null, Agencia_CC);
    /// <summary>
    /// Inserts one return-file receipt row through the GSG_ARQUIVOS_RETORNO_RECIBOS procedure. The
    /// array index of each parameter is what links it to the value assigned below, so the two lists
    /// must stay in the same order.
    /// </summary>
    public void Arq_Retornos_Recibos_Inclusao(Int32 Lancto, Int32 id_Arquivo, Nullable<Int32> Tipo_Ficha, String Titulo, Nullable<Int32> Recibo, Nullable<Decimal> Valor, Nullable<Decimal> Desconto, Nullable<Decimal> Abatimento, Nullable<Decimal> Multa, Nullable<Decimal> Tarifa, Nullable<DateTime> Data_Pagto, Nullable<DateTime> Data_Credito, string Conta_Corrente, string Codigo_Cedente, string Agencia_CC)
    {
        DALTelmerix.csDALTelmerix objDal = new DALTelmerix.csDALTelmerix(this._StringConexao, "System.Data.SqlClient", false);
        DbCommand objCmd = objDal.Cria_Comando("GSG_ARQUIVOS_RETORNO_RECIBOS");

        objCmd.CommandType = CommandType.StoredProcedure;
        DbParameter[] param = new DbParameter[15];
        param[0] = objDal.Cria_Parametro("@p_lancto");
        param[1] = objDal.Cria_Parametro("@p_idArquivos_Retorno");
        param[2] = objDal.Cria_Parametro("@p_Tipo_Ficha");
        param[3] = objDal.Cria_Parametro("@p_Titulo");
        param[4] = objDal.Cria_Parametro("@p_Recibo");
        param[5] = objDal.Cria_Parametro("@p_Valor");
        param[6] = objDal.Cria_Parametro("@p_Desconto");
        param[7] = objDal.Cria_Parametro("@p_Abatimento");
        param[8] = objDal.Cria_Parametro("@p_Multa");
        param[9] = objDal.Cria_Parametro("@p_Tarifa");
        param[10] = objDal.Cria_Parametro("@p_Data_Pagto");
        param[11] = objDal.Cria_Parametro("@p_Data_Credito");
        param[12] = objDal.Cria_Parametro("@p_Conta_Corrente");
        param[13] = objDal.Cria_Parametro("@p_Codigo_Cedente");
        param[14] = objDal.Cria_Parametro("@p_Agencia_CC");
        // Every parameter is marked nullable because all but the first two arguments may
        // legitimately be empty for a given receipt.
        for (int i = 0; i < param.Length; i++)
        {
            param[i].IsNullable = true;
        }
        objCmd.Parameters.AddRange(param);

        try
        {
            // Values are set after AddRange; the parameter objects in the command are the same
            // ones held in the array, so the assignments reach the command.
            param[0].Value = Lancto;
            param[1].Value = id_Arquivo;
            param[2].Value = Tipo_Ficha;
            param[3].Value = Titulo;
            param[4].Value = Recibo;
            param[5].Value = Valor;
            param[6].Value = Desconto;
            param[7].Value = Abatimento;
            param[8].Value = Multa;
            param[9].Value = Tarifa;
            param[10].Value = Data_Pagto;
            param[11].Value = Data_Credito;
            param[12].Value = Conta_Corrente;
            param[13].Value = Codigo_Cedente;
            param[14].Value = Agencia_CC;
            objDal.ExecuteNonQuery(ref objCmd);
        }
        catch (GoException eG)
        {
            throw new GoException(eG.Message);
        }
        catch (GoExceptionOperacional eeG)
        {
            throw new GoExceptionOperacional(eeG.Message);
        }
        catch (Exception eEx)
        {
            throw new Exception(eEx.Message);
        }
        finally
        {
            param = null;
            objDal = null;
            // The command is disposed on every path, including when the procedure fails.
            objCmd.Dispose();
        }
    }
    /// <summary>
    /// Bulk version: builds one VALUES tuple per row of the first table and sends them as multi-row
    /// INSERTs of 500 tuples. For example, 1203 rows produce three statements of 500, 500 and 203
    /// tuples, and an empty table sends nothing. The table must contain every column read below
    /// except Juros, which is optional.
    /// </summary>
    public void Arq_Retornos_Recibos_Inclusao(DataSet odsBx)
    {
        StringBuilder sB = new StringBuilder();
        Int32 iReg = 0;
        String sValor = string.Empty;
        String sDesconto = string.Empty;
        String sAbatimento = string.Empty;
        String sMulta = string.Empty;
        String sJuros = string.Empty;
        String sTarifa = string.Empty;
        String sContaCorrente = null;
        String sCodigoCedente = null ;
        String sAgencia = null ;
        String sDataPagto = "Null";
        String sDataCredito = "Null";

        // The string variables are reassigned on every pass so that no value leaks from the
        // previous row.
        foreach (DataRow drRows in odsBx.Tables[0].Rows)
        {

            if (!System.Convert.IsDBNull(drRows["Valor"]))
            {
                sValor = Decimal_Sql(drRows["Valor"]);
            }
            else
            {
                sValor = "Null";
            }

            if (!System.Convert.IsDBNull(drRows["Desconto"]))
            {
                sDesconto = Decimal_Sql(drRows["Desconto"]);
            }
            else
            {
                sDesconto = "Null";
            }

            if (!System.Convert.IsDBNull(drRows["Abatimento"]))
            {
                sAbatimento = Decimal_Sql(drRows["Abatimento"]);
            }
            else
            {
                sAbatimento = "Null";
            }

            if (!System.Convert.IsDBNull(drRows["Multa"]))
            {
                sMulta = Decimal_Sql(drRows["Multa"]);
            }
            else
            {
                sMulta = "Null";
            }

            // Juros is the only column checked for existence; when it is absent, the Juros column
            // of every row is written as SQL Null.
            if (odsBx.Tables[0].Columns.Contains("Juros") && !System.Convert.IsDBNull(drRows["Juros"]))
            {
                sJuros = Decimal_Sql(drRows["Juros"]);
            }
            else
            {
                sJuros = "Null";
            }

            if (!System.Convert.IsDBNull(drRows["Tarifa"]))
            {
                sTarifa = Decimal_Sql(drRows["Tarifa"]);
            }
            else
            {
                sTarifa = "Null";
            }

            if (!System.Convert.IsDBNull(drRows["Conta_Corrente"]))
            {
                // Text values become SQL literals: embedded single quotes are doubled, so O'Neil
                // is written as 'O''Neil'.
                sContaCorrente = "'" + drRows["Conta_Corrente"].ToString().Replace("'", "''") + "'";
            }
            else
            {
                sContaCorrente = "Null";
            }

            if (!System.Convert.IsDBNull(drRows["Codigo_Cedente"]))
            {
                sCodigoCedente = "'" + drRows["Codigo_Cedente"].ToString().Replace("'", "''") + "'";
            }
            else
            {
                sCodigoCedente = "Null";
            }

            if (!System.Convert.IsDBNull(drRows["Agencia_CC"]))
            {
                sAgencia = "'" + drRows["Agencia_CC"].ToString().Replace("'", "''") + "'";
            }
            else
            {
                sAgencia = "Null";
            }
            
            // Reset before each row because the date is only set inside the nested condition.
            sDataPagto = "Null";
            if (!System.Convert.IsDBNull(drRows["Data_Pagto"]))
            {
                // Dates earlier than 1 January 1900 are treated as missing and written as Null.
                if (System.Convert.ToDateTime(drRows["Data_Pagto"]) >= System.Convert.ToDateTime("01/01/1900"))
                {
                    // The day-first literal matches the "set dateformat dmy" prefix used by the
                    // statement that runs these values.
                    sDataPagto = "'" + System.Convert.ToDateTime(drRows["Data_Pagto"]).ToString("dd/MM/yyyy") + "'";
                }
            }

            sDataCredito = "Null";
            if (!System.Convert.IsDBNull(drRows["Data_Credito"]))
            {
                if (System.Convert.ToDateTime(drRows["Data_Credito"]) >= System.Convert.ToDateTime("01/01/1900"))
                {
                    sDataCredito = "'" + System.Convert.ToDateTime(drRows["Data_Credito"]).ToString("dd/MM/yyyy") + "'";
                }
            }

            // Each tuple starts with a comma so tuples can simply be appended; the first comma is
            // removed before sending. The row's Id column is stored as Lancto, and Titulo is
            // always quoted, so a DBNull title is written as an empty string because
            // DBNull.ToString() returns "".
            sB.AppendFormat(",( "
                                    + "{0}"      // idArquivo
                                    + ", {1}"    // lancto
                                    + ", {2}"    // Tipo_Ficha
                                    + ", '{3}'"  // Titulo
                                    + ", {4}"    // Recibo
                                    + ", {5}"    // Valor
                                    + ", {6}"    // Desconto
                                    + ", {7}"    // Abatimento
                                    + ", {8}"    // Multa
                                    + ", {9}"    // Tarifa
                                    + ", {10}"   // Pagto
                                    + ", {11}"   // Credito
                                    + ", {12}"   // ContaCorrente
                                    + ", {13}"   // Codigo Cedente
                                    + ", {14}"   // Agencia
                                    + ", {15}"   // Juros
                                    + " ) "
                                    , Inteiro_Sql(drRows["idArquivos_Retorno"])
                                    , Inteiro_Sql(drRows["Id"])
                                    , Inteiro_Sql(drRows["Tipo_Ficha"])
                                    , drRows["Titulo"].ToString().Replace("'", "''")
                                    , Inteiro_Sql(drRows["Recibo"])
                                    , sValor
                                    , sDesconto
                                    , sAbatimento
                                    , sMulta
                                    , sTarifa
                                    , sDataPagto
                                    , sDataCredito
                                    , sContaCorrente
                                    , sCodigoCedente
                                    , sAgencia
                                    , sJuros
                        );

            // Flushes every 500 tuples, which keeps each INSERT below SQL Server's limit of 1000
            // rows in one VALUES list.
            iReg = iReg + 1;
            if( iReg == 500)
            {
               // Drops the leading comma of the first tuple so the list starts directly with "(".
               sB.Remove(0, 1);
               Arq_Retornos_Recibos_Inclusao(sB.ToString());
               iReg = 0;
               // A new builder starts the next batch, and its first tuple again carries a leading
               // comma.
               sB = new StringBuilder();
            }
        }
        // Sends the last partial batch; when the row count is an exact multiple of 500 there is
        // nothing left and no call is made.
        if(iReg != 0)
        {
            sB.Remove(0, 1);
            Arq_Retornos_Recibos_Inclusao(sB.ToString());
        }
    }
    /// <summary>
    /// Turns a value into an invariant decimal literal by swapping a comma decimal separator for a
    /// dot before parsing. For example, a value whose ToString() is "12,5" becomes "12.5", and null
    /// or DBNull becomes Null.
    /// </summary>
    private static String Decimal_Sql(object valor)
    {
        if (valor == null || System.Convert.IsDBNull(valor))
        {
            return "Null";
        }
        return Decimal.Parse(valor.ToString().Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
    }
    /// <summary>
    /// Renders integers without culture formatting, for example 42 becomes "42", and null or DBNull
    /// becomes the literal Null.
    /// </summary>
    private static String Inteiro_Sql(object valor)
    {
        if (valor == null || System.Convert.IsDBNull(valor))
        {
            return "Null";
        }
        return System.Convert.ToInt64(valor, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
    }
    /// <summary>
    /// Runs one INSERT whose VALUES list is the comma-joined tuples built by the bulk overload. The
    /// column list here must match the order of the sixteen tuple placeholders, with
    /// idArquivos_Retorno first and Juros last.
    /// </summary>
    private void Arq_Retornos_Recibos_Inclusao(String listaRecs)
    {
        DALTelmerix.csDALTelmerix objDal = new DALTelmerix.csDALTelmerix(this._StringConexao, "System.Data.SqlClient", false);

        // "set dateformat dmy" runs in the same batch, so the dd/MM/yyyy literals are read as day
        // first regardless of the login's language.
        string ssql = "set dateformat dmy "
                       + " INSERT Into sgArquivos_Retorno_Recibos"
                       + "(idArquivos_Retorno, Lancto, Tipo_Ficha, Titulo, Recibo"
                       + ", Valor, Desconto, Abatimento, Multa, Tarifa"
                       + ", Data_Pagto, Data_Credito, Conta_Corrente, Codigo_Cedente"
                       + ", Agencia_CC, Juros)  Values " + listaRecs;

        DbCommand objCmd = objDal.Cria_Comando(ssql);

        objCmd.CommandType = CommandType.Text;
        try
        {
            objDal.ExecuteNonQuery(ref objCmd);
        }
        catch (GoException eG)
        {
            throw new GoException(eG.Message);
        }
        catch (GoExceptionOperacional eeG)
        {
            throw new GoExceptionOperacional(eeG.Message);
        }
        catch (Exception eEx)
        {
            throw new Exception(eEx.Message);
        }
        finally
        {
            // The command is only released here, not disposed, unlike the procedure-based methods.
            objCmd = null;
            objDal = null;
        }
    }

    /// <summary>
    /// Asks GSG_ARQUIVOS_RETORNO_GERA_LOTE to build settlement lots from the receipt rows already
    /// loaded for this return file and returns its result set. The timeout is raised to 600 seconds
    /// for this procedure. Arq_Retornos_Processamento expects the result to have a numero column.
    /// </summary>
    public DataTable Arq_Retornos_Gera_Lote (int idArquivos_Retorno)
    {
        DALTelmerix.csDALTelmerix objDal = new DALTelmerix.csDALTelmerix(this._StringConexao, "System.Data.SqlClient", false);
        DbCommand objCmd = objDal.Cria_Comando("GSG_ARQUIVOS_RETORNO_GERA_LOTE");

        objCmd.CommandType  = CommandType.StoredProcedure;
        objCmd.CommandTimeout = 600;
        DbParameter[] param = new DbParameter[1];
        param[0] = objDal.Cria_Parametro("@p_idArquivos_Retorno");
        param[0].Value = idArquivos_Retorno;

        objCmd.Parameters.AddRange(param);
        DataTable aDt = new DataTable();
        try
        {
            objDal.ExecuteQuery(ref objCmd, ref aDt);
            return aDt;
        }
        catch (GoException eG)
        {
            throw new GoException(eG.Message);
        }
        catch (GoExceptionOperacional eeG)
        {
            throw new GoExceptionOperacional(eeG.Message);
        }
        catch (Exception eEx)
        {
            throw new Exception(eEx.Message);
        }
        finally
        {
            param = null;
            objDal = null;
            aDt.Dispose();
            objCmd.Dispose();
        }
    }

    /// <summary>
    /// Joins the numero column of every row into a comma list such as "12,13,14" and hands it to
    /// BaixaRecibos.ProcessarBaixa, together with the licence flag obtained below.
    /// </summary>
    public void Arq_Retornos_Processamento( DataTable odtBx)
    {      
        // Caso a licença não tenha a Fuctag não dará mensagem
        LicencaFuncionalidades Lic = new LicencaFuncionalidades(50, _StringConexao);
        Boolean _temSistema = Lic.Tem_Sistema(94);

        StringBuilder sB = new StringBuilder();
        try
        {
            foreach (DataRow dr in odtBx.Rows)
            {
                // Each number is prefixed with a comma, and the first one is removed afterwards.
                sB.Append("," + dr["numero"].ToString());

            }
            // With no rows the builder is empty, Remove(0, 1) throws ArgumentOutOfRangeException,
            // and the last catch rethrows it as a plain Exception.
            sB.Remove(0, 1);
            BaixaRecibos recibos = new BaixaRecibos(_StringConexao, _NomeUsuario);
            recibos.ProcessarBaixa(sB.ToString(), _temSistema);

        }
        catch (GoException eG)
        {
            throw new GoException(eG.Message);
        }
        catch (GoExceptionOperacional eeG)
        {
            throw new GoExceptionOperacional(eeG.Message);
        }
        catch (Exception eEx)
        {
            throw new Exception(eEx.Message);
        }
    }

    /// <summary>
    /// Runs the full return-file pipeline. iReg is the return-file id, not a row count: it is
    /// passed to Arq_Retornos_Gera_Lote, which reads the rows this same call has just inserted. The
    /// order matters because lot generation needs the inserted rows and processing needs the
    /// generated lot numbers.
    /// </summary>
    public DataTable Processar_Baixas( DataSet odsBaixa, Int32 iReg)
    {
        DataTable aDt = new DataTable();
        try
        {
            // Inclui em tabela auxiliar o conteúdo do arquivo importado do banco
            Arq_Retornos_Recibos_Inclusao(odsBaixa);

            // Gera Baixa e devolve a lista
            aDt = this.Arq_Retornos_Gera_Lote(iReg);

            // Processa a baixa dos lotes gerados
            this.Arq_Retornos_Processamento(aDt);

            return aDt;
            
        }
        catch (GoException eG)
        {
            throw new GoException(eG.Message);
        }
        catch (GoExceptionOperacional eeG)
        {
            throw new GoExceptionOperacional(eeG.Message);
        }
        catch (Exception eEx)
        {
            throw new Exception(eEx.Message);
        }
        finally
        {
            aDt.Dispose();
        }
    }
    #endregion

    /// <summary>
    /// Settles received agreement payments. Table 0 holds one movement per row (movto_id,
    /// conta_bancaria, data), and table 1 holds the received receipts linked by movto_id. With no
    /// movements it returns an empty table and makes no database calls; otherwise it creates one
    /// lot per movement, settles them all in one ProcessarBaixa call, and returns the occurrences
    /// for those lots.
    /// </summary>
    public DataTable Acordos_Recebidos(DataSet odsMovto)
    {
        DataTable aDt = new DataTable();
        List<Int32> LisLotes = new List<Int32>();
        string StrLotes = string.Empty;
        try
        {
            if(odsMovto.Tables[0].Rows.Count > 0)
            {
                LisLotes = Lotes_Acordos(ref odsMovto);
                // The lot list is never empty here, because Lotes_Acordos adds one lot per
                // movement and this branch runs only when there is at least one movement.
                StrLotes = ListaLotes(LisLotes);
 
                // Caso a licença não tenha a Fuctag não dará mensagem
                LicencaFuncionalidades Lic = new LicencaFuncionalidades(50, _StringConexao);
                Boolean _temSistema = Lic.Tem_Sistema(94);
                BaixaRecibos recibos = new BaixaRecibos(_StringConexao, _NomeUsuario);
                recibos.ProcessarBaixa(StrLotes, _temSistema);

                // Gerar Mensagem de Ocorrência
                aDt = ListaOcorrencias(StrLotes);
            }
            return aDt;
        }
        catch (GoException eG)
        {
            throw new GoException(eG.Message);
        }
        catch (GoExceptionOperacional eeG)
        {
            throw new GoExceptionOperacional(eeG.Message);
        }
        catch (Exception eEx)
        {
            throw new Exception(eEx.Message);
        }
        finally
        {
            aDt.Dispose();
        }
    }
    /// <summary>
    /// Joins lot ids with a trailing comma per item and then cuts the last one, so [5, 7, 9]
    /// becomes "5,7,9". An empty list would make Remove(-1, 1) throw, which is why callers pass
    /// only non-empty lists.
    /// </summary>
    private String ListaLotes(List<Int32> lotes)
    {
        StringBuilder sB = new StringBuilder();
        foreach(Int32 a in lotes)
        {
            sB.Append(a.ToString() + ",");
        }
        sB.Remove(sB.Length - 1, 1);
        return sB.ToString();
    }
    /// <summary>
    /// For each movement, opens a lot for the movement's date and bank account through GravarLote
    /// with the "I" operation, then writes that movement's receipts into it. The lot ids are
    /// returned in the order of the movement rows.
    /// </summary>
    private List<Int32> Lotes_Acordos(ref DataSet odsMovto)
    {
        Int32 Lote = 0;
        Int32 conta = 0;
        Int32 iId = 0;
        DateTime Data;
        Int32 Titulo = 0;
        DateTime Pagto_em;
        Decimal Valor;
        Int32 lReg = 0;

        List<Int32> LisLotes = new List<Int32>();

        BaixaRecibos PagBaixa = new BaixaRecibos(_StringConexao, _NomeUsuario);

        try
        {
            foreach (DataRow dr in odsMovto.Tables[0].Rows)
            {
                iId = Convert.ToInt32(dr["movto_id"]);
                conta = Convert.ToInt32(dr["conta_bancaria"]);
                Data = Convert.ToDateTime(dr["data"]);
                Lote = Convert.ToInt32(PagBaixa.GravarLote("I", new Nullable<Int32>(), new Nullable<DateTime>(Data), new Nullable<Int32>(conta), 0, 0, "S", 0, Decimal.Zero, Decimal.Zero));
                // The receipt sequence restarts for each lot; a movement with three receipts
                // writes them as items 1, 2 and 3 of its own lot.
                lReg = 0;
                // The filter is built from an Int32, so it contains no quotes to escape; for a
                // movement with no receipts the lot is still created and still listed.
                foreach (DataRow dr1 in odsMovto.Tables[1].Select(" movto_id = " + iId.ToString()))
                {
                    Titulo = Convert.ToInt32(dr1["numero"]);
                    Pagto_em = Convert.ToDateTime(dr1["pagto_em"]);
                    Valor = Convert.ToDecimal(dr1["vr_recebido"]);
                    lReg++;
                    PagBaixa.GravarRecibos("I", Lote, lReg, Titulo, 0, "", new Nullable<Decimal>(Valor), "S", new Nullable<DateTime>(Pagto_em), 0);
                }
                LisLotes.Add(Lote);
            }
            return LisLotes;
        }
        catch (GoException eG)
        {
            throw new GoException(eG.Message);
        }
        catch (GoExceptionOperacional eeG)
        {
            throw new GoExceptionOperacional(eeG.Message);
        }
        catch (Exception eEx)
        {
            throw new Exception(eEx.Message);
        }
    }
    /// <summary>
    /// Passes the whole comma-separated lot list as one string parameter to
    /// GSG_BAIXA_RECIBOS_OCORRENCIAS, with a 300-second timeout, and returns the occurrence rows it
    /// produces.
    /// </summary>
    private DataTable ListaOcorrencias(string lotes)
    {
        DALTelmerix.csDALTelmerix objDal = new DALTelmerix.csDALTelmerix(this._StringConexao, "System.Data.SqlClient", false);
        DbCommand objCmd = objDal.Cria_Comando("GSG_BAIXA_RECIBOS_OCORRENCIAS");

        objCmd.CommandType = CommandType.StoredProcedure;
        objCmd.CommandTimeout = 300;
        DbParameter[] param = new DbParameter[1];

        param[0] = objDal.Cria_Parametro("@p_Lotes");
        param[0].Value = lotes;
        objCmd.Parameters.AddRange(param);
        DataTable aDt = new DataTable();

        try
        {
            objDal.ExecuteQuery(ref objCmd, ref aDt);
            return aDt;
        }
        catch (GoException eG)
        {
            throw new GoException(eG.Message);
        }
        catch (GoExceptionOperacional eeG)
        {
            throw new GoExceptionOperacional(eeG.Message);
        }
        catch (Exception eEx)
        {
            throw new Exception(eEx.Message);
        }
        finally
        {
            param = null;
            objDal = null;
            objCmd.Dispose();
            aDt.Dispose();
        }
    }
}
