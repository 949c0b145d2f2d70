/*
 * Imports a bank automatic-debit return file, settles the receipts it lists and builds the reports
 * for the run. Imprimir drives the flow. Ler_Retorno parses the file into _odsBaixa, and the
 * account's bx_data_detal setting decides whether all receipts go into one lote or into one lote
 * per payment date. For each lote, GravaRecibos inserts the rows into sgrecbxa, ProcessarBaixaLote
 * settles them and Gravar_Acomp_Debito records the return file. Relatorio_Ocorrencias and
 * Resumo_Arquivo then fill _oList with report objects, which GerarPdf exports, so GerarPdf only
 * works after Imprimir has run on the same instance.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections;
using System.Security.Policy;
using System.Text;
using DALTelmerix;
using BancosTelmerix;
using SyvaVia;
using ZENRERIX.Class.Processo;
using ObteRa;

/// <summary>
/// Importação Leitura de Débito Automatico
/// </summary>
public class LeituraDebitoAutomaticoProcess : IMultiplosRelatoriosProcess
{
    #region "Variáveis"
    /// <summary>
    /// Report exporter for the current entry in GerarPdf; cleared in its finally block.
    /// </summary>
    private StimulReportProcess oCRS;
    /// <summary>
    /// Import parameters: file content, dates, bank code, line length, account and output folder.
    /// The parameterless constructor leaves this null, so that instance can only use the query
    /// helpers that do not read it.
    /// </summary>
    private LeituraDebitoAutomatico _LeituraDebitoAutomatico;
    private string _ArquivoGerado = string.Empty;
    private string _StringConexao = string.Empty;
    private string _Usuario = string.Empty;
    private int _IdSolicitacao;
    private int _Sistema;
    /// <summary>
    /// _Qtde_Rejeicoes and _Qtde_Movimentacao hold counts read from the Resumo table. They stay
    /// null when the parsed columns are empty, and otherwise keep the value from an earlier lote of
    /// the same run.
    /// </summary>
    private int? _Qtde_Rejeicoes;
    private int? _Qtde_Movimentacao;
    private string _Lote;
    /// <summary>
    /// Report files produced by Imprimir, as TipoArquivo entries holding a Stimulsoft report.
    /// Relatorio_Ocorrencias replaces the list and Resumo_Arquivo appends to it.
    /// </summary>
    private ArrayList _oList;
    private int _TipoArquivo;
    /// <summary>
    /// Dataset parsed from the return file. Imprimir reads its recibos, Resumo and Transacao
    /// tables, and the Transacao and Resumo rows receive the id of the recorded return file before
    /// the summary report is built from them.
    /// </summary>
    private DataSet _odsBaixa;
    #endregion

    #region "Construtor"
    /// <summary>
    /// Takes the connection string, system code and user name from the web context.
    /// Membership.GetUser() returns null without an authenticated user, which makes .UserName
    /// throw; any failure is rethrown as a plain Exception carrying only the message.
    /// </summary>
    public LeituraDebitoAutomaticoProcess(object oLeituraDebitoAutomatico)
    {
        try
        {
            _LeituraDebitoAutomatico = (LeituraDebitoAutomatico)oLeituraDebitoAutomatico;
            _StringConexao = BaseUtility.Retorna_StringConexao();
            _Sistema = BaseUtility.GetCodigoSistema();
            _Usuario = System.Web.Security.Membership.GetUser().UserName;

        }
        catch (Exception ex)
        {
            throw (new System.Exception(ex.Message));
        }
    }

    /// <summary>
    /// Variant for callers that supply the connection, system and user themselves instead of
    /// reading them from BaseUtility and Membership. An argument of the wrong type makes the cast
    /// throw, and that error is rethrown as a plain Exception.
    /// </summary>
    public LeituraDebitoAutomaticoProcess(object oLeituraDebitoAutomatico, string StringConexao, int Sistema, string Usuario)
    {
        try
        {
            _LeituraDebitoAutomatico = (LeituraDebitoAutomatico)oLeituraDebitoAutomatico;
            _StringConexao = StringConexao;
            _Sistema = Sistema;
            _Usuario = Usuario;

        }
        catch (Exception ex)
        {
            throw (new System.Exception(ex.Message));
        }
    }
    /// <summary>
    /// Builds an instance without import parameters, for lookups such as ContaBancaria and
    /// ConsultaCriterioDtRecebimento. Imprimir and GerarPdf need the object set by the other
    /// constructors.
    /// </summary>
    public LeituraDebitoAutomaticoProcess()
    {
        try
        {
            _StringConexao = BaseUtility.Retorna_StringConexao();
            _Sistema = BaseUtility.GetCodigoSistema();
            _Usuario = System.Web.Security.Membership.GetUser().UserName;
        }
        catch (Exception ex)
        {
            throw (new System.Exception(ex.Message));
        }
    }
    #endregion

    #region "Propriedades"
    /// <summary>
    /// Name of the last file written by GerarPdf; empty until then.
    /// </summary>
    public string ArquivoGerado
    {
        get { return _ArquivoGerado; }
    }

    public int Codigo_Empresa
    {
        get { throw new Exception("The method or operation is not implemented."); }
    }

    public int IdSolicitacao
    {
        get { return _IdSolicitacao; }
        set { _IdSolicitacao = value; }
    }
    public int LinhasAfetadas
    {
        get { throw new Exception("The method or operation is not implemented."); }
    }

    public int TipoArquivo
    {
        get { return _TipoArquivo; }
        set { _TipoArquivo = value; }
    }
    #endregion

    #region "Métodos Públicos"    
    /// <summary>
    /// Exports every report collected by Imprimir to DiretorioGerado. _oList is created by
    /// Imprimir, so calling this first finds it null. Each entry's Arquivo is cast to StiReport,
    /// and after the loop ArquivoGerado holds the name of the last one exported, which is the
    /// summary appended by Resumo_Arquivo.
    /// </summary>
    public void GerarPdf()
    {
        try
        {
            foreach (TipoArquivo oti in _oList)
            {
                oCRS = new StimulReportProcess((Stimulsoft.Report.StiReport)oti.Arquivo);
                oCRS.ExportaPdf(_LeituraDebitoAutomatico.DiretorioGerado + "\\" + oti.Nome);
                _ArquivoGerado = oti.Nome;
            }
        }
        catch (GoException oex)
        {
            // GoException and GoExceptionOperacional are rethrown as new instances of the same
            // type with the message only, so callers can still tell operational errors apart;
            // anything else becomes a plain Exception. The same pattern recurs throughout the
            // class.
            throw new GoException(oex.Message);
        }
        catch (GoExceptionOperacional oex)
        {
            throw new GoExceptionOperacional(oex.Message);
        }
        catch (Exception ex)
        {
            throw (new System.Exception(ex.Message));
        }
        finally
        {
            oCRS = null;
        }
    }
    /// <summary>
    /// Runs the whole import and returns the list of reports. The receipt-date criterion is read
    /// before the try block, so an error there reaches the caller through
    /// ConsultaCriterioDtRecebimento's own rethrow. datapagto defaults to the credit date of the
    /// file.
    /// </summary>
    public ArrayList Imprimir()
    {
        BaixaRecibos baixaRecibos = new BaixaRecibos(_StringConexao, _Usuario);
        int Lote = 0;
        int Lote_Inicial = 0;
        DateTime datapagto = _LeituraDebitoAutomatico._dataCredito;
        DataTable odtLote = new DataTable();
        int criterioData_TipoDataDeRecebimento = ConsultaCriterioDtRecebimento(Convert.ToInt32(_LeituraDebitoAutomatico._contaBancaria));
        try
        {
            // Parses the file into _odsBaixa; this must come before any table access below.
            Ler_Retorno();
            // _oList starts empty so that Resumo_Arquivo can append to it even when no receipt was
            // read.
            _oList = new ArrayList();
            // With no receipts, no lote, settlement or return-file record is written, and only the
            // summary report is produced.
            if (_odsBaixa.Tables["recibos"].Rows.Count > 0)
            {
                // A non-zero value means the payment date of each detail line decides the lote:
                // receipts are grouped by Data_Pagto, with one lote per distinct date. Zero puts
                // every receipt into a single lote.
                if (criterioData_TipoDataDeRecebimento != 0)//0-Parâmetro: Data Bancária,   1-Parâmetro: Data Detalhamento(normal) 
                {

                    // Auxiliar marks which rows already belong to a lote: 0 means pending and 1
                    // means taken.
                    foreach (DataRow drTransacao in _odsBaixa.Tables["recibos"].Rows)
                    {
                        drTransacao["Auxiliar"] = 0;
                    }

                    // This Select is evaluated once, so it still yields rows that an earlier group
                    // has already marked; the Auxiliar check below skips those.
                    foreach (DataRow drTransacao in _odsBaixa.Tables["recibos"].Select("Auxiliar = 0"))

                    {
                        odtLote = CriaOdtLote();
                        if (Convert.ToInt32(drTransacao["Auxiliar"]) == 0)
                        {
                            // Collects every pending row whose Data_Pagto equals the current row's
                            // date, the current row included, and marks each one taken. For
                            // example, rows dated the 10th, the 10th and the 11th give a first
                            // lote of two rows and a second lote of one row.
                            foreach (DataRow linha in _odsBaixa.Tables["recibos"].Select("Auxiliar = 0"))
                            {

                                if (Convert.ToDateTime(drTransacao["Data_Pagto"]) == Convert.ToDateTime(linha["Data_Pagto"]))
                                {
                                    if (Convert.ToInt32(linha["Auxiliar"]) == 0)
                                    {
                                        linha["Auxiliar"] = 1;
                                        // ItemArray values are copied by position, so the recibos
                                        // columns are expected to match the CriaOdtLote layout in
                                        // order.
                                        odtLote.Rows.Add(linha.ItemArray);

                                    }
                                }


                            }
                            if (odtLote.Rows.Count > 0)
                            {
                                // Every row of the group shares this date, so the first row's
                                // value dates the lote.
                                datapagto = Convert.ToDateTime(odtLote.Rows[0]["Data_Pagto"]);
                                // Creates the lote for this group with its row count; the returned
                                // number keys the rows inserted into sgrecbxa.
                                Lote = Convert.ToInt32(baixaRecibos.GravarLote("I", null, datapagto, _LeituraDebitoAutomatico._contaBancaria, 1, -1, "N", odtLote.Rows.Count, 0, 0));
                                // The first lote created starts the range passed to the
                                // occurrences report, and Lote ends as the last one.
                                if (Lote_Inicial == 0)
                                {
                                    Lote_Inicial = Lote;
                                }

                                // Order matters: rows are inserted before the lote is settled,
                                // because ProcessarBaixaLote hands on only the lote number. The
                                // return file is recorded after settlement.
                                GravaRecibos(odtLote, Lote);

                                ProcessarBaixaLote(odtLote, Lote);
                                Gravar_Acomp_Debito(Lote, datapagto);



                            }
                        }
                        // Stops once every row is assigned, instead of visiting the remaining
                        // stale rows of the outer snapshot.
                        if (_odsBaixa.Tables["recibos"].Select("Auxiliar = 0").Length == 0)
                        {
                            break;
                        }
                    }

                    // One occurrences report covers the lote numbers from the first to the last
                    // one created in this run.
                    Relatorio_Ocorrencias(Lote_Inicial, Lote);
                }
                else
                {
                    // When the _gerenciador flag is set, the single lote is dated with the file
                    // date instead of the credit date.
                    if (_LeituraDebitoAutomatico._gerenciador)
                    {
                        datapagto = _LeituraDebitoAutomatico._dataArquivo;

                    }
                    Lote = Convert.ToInt32(baixaRecibos.GravarLote("I", null, datapagto, _LeituraDebitoAutomatico._contaBancaria, 1, -1, "N", _odsBaixa.Tables["recibos"].Rows.Count, 0, 0));
                    GravaRecibos(_odsBaixa.Tables["recibos"], Lote);
                    ProcessarBaixaLote(_odsBaixa.Tables["recibos"], Lote);
                    Relatorio_Ocorrencias(Lote, Lote);



                    // The return-file record takes the credit date even when the lote was dated
                    // with the file date above.
                    Gravar_Acomp_Debito(Lote, _LeituraDebitoAutomatico._dataCredito);
                }
            }

            // Must run after Relatorio_Ocorrencias, which replaces _oList; appending the summary
            // earlier would lose it.
            Resumo_Arquivo();

            return _oList;

        }
        catch (GoException oex)
        {
            throw new GoException(oex.Message);
        }
        catch (GoExceptionOperacional oex)
        {
            throw new GoExceptionOperacional(oex.Message);
        }
        catch (Exception ex)
        {
            throw (new System.Exception(ex.Message));
        }
    }

    /// <summary>
    /// Empty table with the columns of one lote group; rows are filled by position from recibos
    /// rows.
    /// </summary>
    private DataTable CriaOdtLote()
    {
        DataTable odtTitulos = new DataTable()
        {
            TableName = "odtLote",
            Columns = {
                            { "Id", Type.GetType("System.Int32") },
                            { "Lancto", Type.GetType("System.Int32") },
                            { "Recibo", Type.GetType("System.Int32") },
                            { "Valor", Type.GetType("System.Decimal") },
                            { "Data_Pagto", Type.GetType("System.DateTime") },
                            { "ocorrencia", Type.GetType("System.String") },
                            { "Auxiliar", Type.GetType("System.Int32") },
                   }
        };

        return odtTitulos;
    }


    /// <summary>
    /// Reads bx_data_detal of the bank account whose codigo matches. The value is converted to int,
    /// so a missing account row or a null column ends in an Exception. The table filled as "table"
    /// is read as "Table", which DataSet name lookup matches without regard to case.
    /// </summary>
    public int ConsultaCriterioDtRecebimento(int conta)//0-Parâmetro: Data Bancária,   1-Parâmetro: Data Detalhamento(normal) 
    {
        DataSet ds = new DataSet();
        string conn = string.Empty;
        // Falls back to BaseUtility's connection when no connection string was set; the helpers
        // below use the same pattern.
        if (_StringConexao == string.Empty)
            conn = BaseUtility.Retorna_StringConexao();
        else
            conn = _StringConexao;

        csDALTelmerix oCS = new csDALTelmerix(conn, "System.data.SqlClient", false);
        DbCommand comando = oCS.Cria_Comando("select bx_data_detal from atbconta where codigo = " + conta.ToString());
        comando.CommandType = CommandType.Text;

        try
        {
            oCS.ExecuteQuery(ref comando, ref ds, "table");
            return Convert.ToInt32(ds.Tables["Table"].Rows[0]["bx_data_detal"]);

        }
        catch (Exception ex)
        {
            throw (new System.Exception(ex.Message.ToString()));
        }
        finally
        {
            comando = null;
            oCS = null;
        }

    }
    /// <summary>
    /// Records the processed return file with type code 3, its raw content, the movement and
    /// rejection counts and the lote number as text, and returns the new record id. In the grouped
    /// branch this runs once per lote, each time with the same file-wide counts from Resumo.
    /// </summary>
    private int Gravar_Acomp_Debito(int Lote, DateTime Data_Baixa)
    {

        try
        {
            // A count is updated only when its column has text; otherwise the previous value is
            // sent, which starts as null.
            if (_odsBaixa.Tables["Resumo"].Rows[0]["Qtde_Rejeicoes"].ToString() != "")
            {
                _Qtde_Rejeicoes = Convert.ToInt32(_odsBaixa.Tables["Resumo"].Rows[0]["Qtde_Rejeicoes"].ToString());
            }
            if (_odsBaixa.Tables["Resumo"].Rows[0]["Transacoes"].ToString() != "")
            {
                _Qtde_Movimentacao = Convert.ToInt32(_odsBaixa.Tables["Resumo"].Rows[0]["Transacoes"].ToString());
            }

            // The file content is stored as bytes alongside the record.
            byte[] oBytes = BaseUtility.StringParaByteArray(_LeituraDebitoAutomatico._arquivo);
            ArquivosRetornoBancos oArquivosRetornoBancos = new ArquivosRetornoBancos(_StringConexao);
            int id_retorno_arqbanco =
                oArquivosRetornoBancos.Acomp_Arq_Retorno_Inclusao(3, _LeituraDebitoAutomatico._nomeArquivo
                    , _LeituraDebitoAutomatico._codigoBanco, _LeituraDebitoAutomatico._dataArquivo, DateTime.Now, Data_Baixa
                    , _LeituraDebitoAutomatico._tamanhoLinha, _Usuario, oBytes, null, _Qtde_Movimentacao, _Qtde_Rejeicoes, Convert.ToString(Lote));
            // Stamps the new id onto the parsed rows that the summary report later reads. With
            // several lotes each call overwrites it, so the last lote's id remains.
            foreach (DataRow dataRow in _odsBaixa.Tables["Transacao"].Rows)
            {
                dataRow["idArquivos_Retorno"] = id_retorno_arqbanco;
            }
            _odsBaixa.Tables["Resumo"].Rows[0]["idArquivos_Retorno"] = id_retorno_arqbanco;
            return id_retorno_arqbanco;
        }
        catch (GoException oex)
        {
            throw new GoException(oex.Message);
        }
        catch (GoExceptionOperacional oex)
        {
            throw new GoExceptionOperacional(oex.Message);
        }
        catch (Exception ex)
        {
            throw (new System.Exception(ex.Message));
        }
    }

    /// <summary>
    /// Inserts the rows of one lote into sgrecbxa with a single INSERT ... SELECT, built from one
    /// SELECT per row joined by UNION ALL. A null or empty table writes nothing.
    /// </summary>
    public void GravaRecibos(DataTable Dt_Recibos, int lote)
    {
        if (Dt_Recibos == null || Dt_Recibos.Rows.Count == 0)
            return;

        StringBuilder sql = new StringBuilder();
        DataSet ds = new DataSet();

        string recibo = null;
        int lancto = 0;

        string valor = null;
        string Data_Pagto = null;

        string titulo = null;
        string tipoficha = null;
        string conn = string.Empty;
        if (_StringConexao == string.Empty)
            conn = BaseUtility.Retorna_StringConexao();
        else
            conn = _StringConexao;
        csDALTelmerix oCS = new csDALTelmerix(conn, "System.data.SqlClient", false);
        DbCommand comando = null;



        // Numbering continues after the highest lancto already in the lote: with a maximum of 4,
        // three rows get 5, 6 and 7.
        lancto = Ultimolancto(lote);
        foreach (DataRow dr in Dt_Recibos.Rows)
        {
            lancto = lancto + 1;

            // Each value is rendered as an SQL literal, or as the word null when the column is
            // blank.
            recibo = "null";
            if (!string.IsNullOrWhiteSpace(dr["recibo"].ToString()))
            {
                recibo = Convert.ToInt32(dr["recibo"]).ToString();

            }


            valor = "null";
            if (!string.IsNullOrWhiteSpace(dr["valor"].ToString()))
            {
                // The decimal is written with the current culture, so a comma separator is turned
                // into a dot; for example, 12,50 becomes '12.50'.
                valor = "'" + Convert.ToDecimal(dr["valor"]).ToString().Replace(",", ".") + "'";
            }
            Data_Pagto = "null";
            if (!string.IsNullOrWhiteSpace(dr["Data_Pagto"].ToString()))
            {
                // The date uses the current culture's format, and the set dateformat dmy prefix
                // makes SQL Server read it day-first.
                Data_Pagto = "'" + Convert.ToDateTime(dr["Data_Pagto"]).ToString() + "'";
            }

            // Looks up the bank number and form type of the receipt; when no row is found, both
            // stay null.
            ds = DetalhesRecibos(recibo);


            titulo = "null";
            tipoficha = "null";
            if (ds.Tables[0].Rows.Count > 0)
            {
                if (!string.IsNullOrWhiteSpace(ds.Tables[0].Rows[0]["nro_bancario"].ToString()))
                {
                    // Single quotes in the bank number are doubled so the literal stays intact.
                    titulo = "'" + ds.Tables[0].Rows[0]["nro_bancario"].ToString().Trim().Replace("'", "''") + "'";
                }

                if (!string.IsNullOrWhiteSpace(ds.Tables[0].Rows[0]["tipo_ficha"].ToString()))
                {
                    tipoficha = ds.Tables[0].Rows[0]["tipo_ficha"].ToString();
                }
            }

            // UNION ALL goes between rows, never before the first one.
            if (sql.ToString() != "")
            {
                sql.Append(" Union All ");
            }

            // Values follow the insert column order: lote, lancto, recibo, payment date, amount,
            // titulo, tipo_ficha, and baixado fixed at 0.
            sql.AppendFormat("Select {0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}",
                            lote.ToString(), lancto, recibo, Data_Pagto, valor, titulo, tipoficha, 0);

            // The command is rebuilt on each pass from the growing SQL, so the one left after the
            // loop holds all rows and is executed once. The early return above ensures it is not
            // null here.
            comando = oCS.Cria_Comando("set dateformat dmy insert into sgrecbxa (lote,lancto,recibo,pagto_feito_em,valor_recebido,titulo,tipo_ficha,baixado) " + sql.ToString());

        }

        comando.CommandType = CommandType.Text;

        try
        {
            oCS.ExecuteNonQuery(ref comando);
        }
        catch (GoException oex)
        {
            throw new GoException(oex.Message);
        }
        catch (GoExceptionOperacional oex)
        {
            throw new GoExceptionOperacional(oex.Message);
        }
        catch (Exception ex)
        {
            throw (new System.Exception(ex.Message));
        }
        finally
        {
            comando = null;
            oCS = null;
        }
    }

    /// <summary>
    /// Returns at most one cndrecib row with nro_bancario and tipo_ficha for the receipt, passing
    /// the receipt as a parameter. The table is empty when the receipt is not found.
    /// </summary>
    public DataSet DetalhesRecibos(string recibo)
    {
        DataSet ds = new DataSet();
        string conn = string.Empty;
        if (_StringConexao == string.Empty)
            conn = BaseUtility.Retorna_StringConexao();
        else
            conn = _StringConexao;
        csDALTelmerix oCS = new csDALTelmerix(conn, "System.data.SqlClient", false);
        DbCommand comando = oCS.Cria_Comando("select top 1 nro_bancario,tipo_ficha from cndrecib where recibo = @p_recibo");
        DbParameter[] coll = new DbParameter[1];

        coll[0] = oCS.Cria_Parametro("@p_recibo", recibo);
        coll[0].IsNullable = true;
        comando.Parameters.AddRange(coll);
        comando.CommandType = CommandType.Text;

        try
        {
            oCS.ExecuteQuery(ref comando, ref ds, "table");
            return ds;

        }
        catch (Exception ex)
        {
            throw (new System.Exception(ex.Message.ToString()));
        }
        finally
        {
            comando = null;
            oCS = null;
        }
    }

    /// <summary>
    /// Highest lancto stored for the lote. An empty result is taken as 0, so numbering in
    /// GravaRecibos starts at 1.
    /// </summary>
    public int Ultimolancto(int lote)
    {
        string conn = string.Empty;
        if (_StringConexao == string.Empty)
            conn = BaseUtility.Retorna_StringConexao();
        else
            conn = _StringConexao;
        csDALTelmerix oCS = new csDALTelmerix(conn, "System.data.SqlClient", false);
        DbCommand comando = oCS.Cria_Comando("select max(lancto) from sgrecbxa where lote = " + lote.ToString());
        comando.CommandType = CommandType.Text;

        try
        {
            string retorno = "";
            oCS.ExecuteQuery(ref comando, ref retorno);
            if (retorno != "")
            {
                return Convert.ToInt32(retorno);
            }
            else
            {
                return 0;
            }

        }
        catch (Exception ex)
        {
            throw (new System.Exception(ex.Message.ToString()));
        }
        finally
        {
            comando = null;
            oCS = null;
        }

    }

    /// <summary>
    /// Settles the lote through BaixaRecibos.ProcessarBaixa with false as the second argument. Only
    /// the lote number is handed on, and Imprimir calls this after GravaRecibos has inserted that
    /// lote's rows.
    /// </summary>
    protected void ProcessarBaixaLote(DataTable Dt_Recibos, int lote)
    {
        try
        {
            BaixaRecibos oBaixaRecibos = new BaixaRecibos(_StringConexao, _Usuario);
            oBaixaRecibos.ProcessarBaixa(lote.ToString(), false);
        }
        catch (GoException oex)
        {
            throw new GoException(oex.Message);
        }
        catch (GoExceptionOperacional oex)
        {
            throw new GoExceptionOperacional(oex.Message);
        }
        catch (Exception ex)
        {
            throw (new System.Exception(ex.Message));
        }
    }
    /// <summary>
    /// Finds the bank account whose automatic-debit agreement (conv_deb_aut) and bank code match.
    /// Returns 0 when no account matches, and also when the agreement is blank, in which case no
    /// query is run.
    /// </summary>
    public int ContaBancaria(string convenio, int cod_banco)
    {
        if (string.IsNullOrWhiteSpace(convenio))
            return 0;



        string conn = string.Empty;
        if (_StringConexao == string.Empty)
            conn = BaseUtility.Retorna_StringConexao();
        else
            conn = _StringConexao;
        csDALTelmerix oCS = new csDALTelmerix(conn, "System.data.SqlClient", false);
        DbCommand comando = oCS.Cria_Comando("select top 1 codigo from atbconta where conv_deb_aut = @p_convenio  and cod_banco =@p_cod_banco");
        DbParameter[] coll = new DbParameter[2];

        coll[0] = oCS.Cria_Parametro("@p_convenio", convenio);
        coll[1] = oCS.Cria_Parametro("@p_cod_banco", cod_banco);
        for (int x = 0; x < coll.Length; x++)
        {
            coll[x].IsNullable = true;
        }
        comando.Parameters.AddRange(coll);
        comando.CommandType = CommandType.Text;

        try
        {
            string retorno = "";
            oCS.ExecuteQuery(ref comando, ref retorno);
            if (retorno != "")
            {
                return Convert.ToInt32(retorno);
            }
            else
            {
                return 0;
            }

        }
        catch (Exception ex)
        {
            throw (new System.Exception(ex.Message.ToString()));
        }
        finally
        {
            comando = null;
            oCS = null;
        }
    }

    #endregion
    #region "Métodos Privados"
    /// <summary>
    /// Records the return file with type code 0 and the credit date, without counts or lote, using
    /// the user stored in the import parameters. It then stamps the id on the parsed rows, as
    /// Gravar_Acomp_Debito does.
    /// </summary>
    private int Gravar_Acompanhamento()
    {

        try
        {



            byte[] oBytes = BaseUtility.StringParaByteArray(_LeituraDebitoAutomatico._arquivo);
            ArquivosRetornoBancos oArquivosRetornoBancos = new ArquivosRetornoBancos(_StringConexao);
            int id_retorno_arqbanco =
                oArquivosRetornoBancos.Acomp_Arq_Retorno_Inclusao(0, _LeituraDebitoAutomatico._nomeArquivo
                    , _LeituraDebitoAutomatico._codigoBanco, _LeituraDebitoAutomatico._dataArquivo, DateTime.Now, _LeituraDebitoAutomatico._dataCredito
                    , _LeituraDebitoAutomatico._tamanhoLinha, _LeituraDebitoAutomatico._usuario, oBytes);
            foreach (DataRow dataRow in _odsBaixa.Tables["Transacao"].Rows)
            {
                dataRow["idArquivos_Retorno"] = id_retorno_arqbanco;
            }
            _odsBaixa.Tables["Resumo"].Rows[0]["idArquivos_Retorno"] = id_retorno_arqbanco;
            return id_retorno_arqbanco;
        }
        catch (GoException oex)
        {
            throw new GoException(oex.Message);
        }
        catch (GoExceptionOperacional oex)
        {
            throw new GoExceptionOperacional(oex.Message);
        }
        catch (Exception ex)
        {
            throw (new System.Exception(ex.Message));
        }
    }

    /// <summary>
    /// Hands the file content to the Bancos parser, configured with the file date, credit date,
    /// bank code and line length, and keeps the resulting dataset in _odsBaixa.
    /// </summary>
    private void Ler_Retorno()
    {
        try
        {

            Bancos oBancos = new Bancos();
            oBancos.Data_Arquivo = _LeituraDebitoAutomatico._dataArquivo;
            oBancos.Data_Credito = _LeituraDebitoAutomatico._dataCredito;
            oBancos.Codigo_Banco = _LeituraDebitoAutomatico._codigoBanco;
            oBancos.Tamanho_Linha = _LeituraDebitoAutomatico._tamanhoLinha;
            _odsBaixa = oBancos.LerDebitoAutomatico(_LeituraDebitoAutomatico._arquivo);

        }
        catch (BancosTelmerix.GoException oex)
        {
            // Parser errors of the BancosTelmerix exception types are mapped to the unqualified
            // types, which are the ones Imprimir's catch blocks tell apart.
            throw new GoException(oex.Message);
        }
        catch (BancosTelmerix.GoExceptionOperacional oex)
        {
            throw new GoExceptionOperacional(oex.Message);
        }
        catch (GoException oex)
        {
            throw new GoException(oex.Message);
        }
        catch (GoExceptionOperacional oex)
        {
            throw new GoExceptionOperacional(oex.Message);
        }
        catch (Exception ex)
        {
            throw (new System.Exception(ex.Message));
        }

    }

    /// <summary>
    /// Builds the occurrences report, with type code 2, for the lote range using the user's saved
    /// options for lote separation, paid-without-fine and occurrences-only. It replaces _oList with
    /// the report files that report returns.
    /// </summary>
    private void Relatorio_Ocorrencias(int Lote_Inicial, int Lote_Final)
    {
        RelOcorrenciasBaixa oRelOcorrenciasBaixa = null;
        try
        {
            OpcoesRelOcorrenciaCnd oOpcoesRelOcorrenciaCnd = new OpcoesRelOcorrenciaCnd(_StringConexao, _Usuario, _Sistema);
            // The options must be loaded before their properties are read below.
            oOpcoesRelOcorrenciaCnd.LeituraOpcoes();

            oRelOcorrenciasBaixa = new RelOcorrenciasBaixa(2, Lote_Inicial, Lote_Final, null, null, null
                                                , oOpcoesRelOcorrenciaCnd.SepararLote
                                                , oOpcoesRelOcorrenciaCnd.PagosSemMulta
                                                , oOpcoesRelOcorrenciaCnd.SomenteOcorrencia, _Usuario, null);
            _oList = new RelOcorrenciasBaixaProcess(oRelOcorrenciasBaixa, _StringConexao, _Sistema).Imprimir();
        }
        catch (GoException oex)
        {
            throw new GoException(oex.Message);
        }
        catch (GoExceptionOperacional oex)
        {
            throw new GoExceptionOperacional(oex.Message);
        }
        catch (Exception ex)
        {
            throw (new System.Exception(ex.Message));
        }

    }
    /// <summary>
    /// Builds the summary report of the whole return file from _odsBaixa and appends it to _oList
    /// as file type 1.
    /// </summary>
    private void Resumo_Arquivo()
    {
        try
        {
            ResumoRetornoDebAutomatico oResumoRetornoDebAutomatico = new
                ResumoRetornoDebAutomatico(_LeituraDebitoAutomatico._dataArquivo, _LeituraDebitoAutomatico._dataCredito,
                    _LeituraDebitoAutomatico._codigoBanco, _LeituraDebitoAutomatico._tamanhoLinha,
                    _LeituraDebitoAutomatico._arquivo, _LeituraDebitoAutomatico._nomeArquivo, _LeituraDebitoAutomatico._usuario);

            ResumoRetornoDebAutomaticoProcess oHR = new ResumoRetornoDebAutomaticoProcess(oResumoRetornoDebAutomatico, _StringConexao, _Sistema);
            Stimulsoft.Report.StiReport _Report = oHR.Processar(_odsBaixa);
            // The name uses day, month, year and the current millisecond padded to three digits;
            // for example, millisecond 7 gives 007.
            string nomeArquivo = "ResumoArqRetorno_" + DateTime.Now.ToString("ddMMyyyy") + DateTime.Now.Millisecond.ToString("00#") + ".pdf";
            _oList.Add(new TipoArquivo(1, nomeArquivo, _Report));

        }
        catch (GoException oex)
        {
            throw new GoException(oex.Message);
        }
        catch (GoExceptionOperacional oex)
        {
            throw new GoExceptionOperacional(oex.Message);
        }
        catch (Exception ex)
        {
            throw (new System.Exception(ex.Message));
        }

    }
    #endregion

}
