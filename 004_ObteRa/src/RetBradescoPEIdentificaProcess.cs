/*
 * Reads a return file held as text and builds a copy in which matched detail lines carry two
 * numbers looked up in the database. Imprimir starts a fresh output list and calls
 * Leitura_Retorno, which picks the 500- or 1000-column reader from the length of the first line.
 * Each reader tracks the current batch header, writes it only before the first detail line kept in
 * that batch, and adds the trailer only if the header was written. A detail line has a 16-column
 * field replaced only when its lookup returns exactly one row. If anything was written, the result
 * goes into the list under a derived name.
 */
using System;
using System.Text;
using System.Data;
using System.Collections;
using System.Data.Common;
using System.IO;

using DALTelmerix;
using SyvaVia;

public class RetBradescoPEIdentificaProcess: IMultiplosRelatoriosProcess
{
    /// <summary>
    /// Source of the file name and of the full text, which each reader scans again from the start.
    /// </summary>
    private RetBradescoPEIdentifica _oIdentifica;
    private int _IdSolicitacao;
    /// <summary>
    /// The list Imprimir returns; Leitura_Retorno adds at most one entry to it.
    /// </summary>
    private ArrayList _oList;
    private int _LinhaAfetadas;
    /// <summary>
    /// The rebuilt file text; its length afterwards decides whether an output file is produced.
    /// </summary>
    private StringBuilder _NovoRetorno;
    /// <summary>
    /// True once the current batch header has been copied to the output; header lines reset it, so
    /// headers and trailers appear only for batches with kept lines.
    /// </summary>
    private bool _HeaderEscrito;
    private string _ArquivoGerado = string.Empty;
    private int _TipoArquivo = 4;
    /// <summary>
    /// The last header line seen, held back until a detail line of its batch is kept.
    /// </summary>
    private string _linHeaderLote = string.Empty;
    /// <summary>
    /// The cast is unguarded, so an argument of any other type throws InvalidCastException here.
    /// </summary>
    public RetBradescoPEIdentificaProcess(object oIdentifica)
    {
        _oIdentifica = (RetBradescoPEIdentifica) oIdentifica;
    }

    public string ArquivoGerado
    {
        get { return _ArquivoGerado; }
    }

    public int Codigo_Empresa
    {
        get
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
    
    public int IdSolicitacao
    {
        get { return _IdSolicitacao; }
        set { _IdSolicitacao = value; }
    }
    
    public int LinhasAfetadas
    {
        get { return _LinhaAfetadas; }
    }
    
    public int TipoArquivo
    {
        get { return 4; }
        set { _TipoArquivo = value; }    
    }
    
    public void Processar()
    {

    }
    
    /// <summary>
    /// Creates a new list on every call, so repeated calls do not accumulate entries; exceptions
    /// are re-raised by type with only their message.
    /// </summary>
    public ArrayList Imprimir()
    {
        try
        {
            _oList = new ArrayList();
            Leitura_Retorno();
            return _oList;
        }
        catch (GoException go)
        {
            throw new GoException(go.Message);
        }
        catch (GoExceptionOperacional goo)
        {
            throw new GoExceptionOperacional(goo.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
    }
    
    public void GerarPdf()
    {
        
    }

    private void Leitura_Retorno()
    {
        _NovoRetorno = new StringBuilder();

        StringReader sr = new StringReader(_oIdentifica._Arquivo);
        // The first line is read only to measure its width; each reader opens its own reader and
        // sees this line again. Empty text makes ReadLine return null, and the Length check below
        // then throws.
        string header = sr.ReadLine();


        // A first line that is not exactly 500 or 1000 long selects no reader, so _NovoRetorno
        // stays empty and no file is added.
        if (header.Length == 500)
        {
            LerDetalhes_Arq_Retorno_500();
        }
        else if (header.Length == 1000)
        {
            LerDetalhes_Arq_Retorno_1000();
        }

        if (_NovoRetorno.Length != 0)
        {
            string _name = _oIdentifica._NomeArquivo;
            // Every dot gets the suffix in front of it: "RET01.txt" becomes "RET01_Rec.txt" and
            // "a.b.txt" becomes "a_Rec.b_Rec.txt". A name without a dot is trimmed and suffixed.
            if (_name.Contains("."))
            {
                _name = _name.Replace(".", "_Rec.");
            }
            else
            {
               _name = _name.Trim() + "_Rec";
            }
            // The single entry pairs the derived name with the rebuilt text, and ArquivoGerado
            // reports the same name.
            _oList.Add(new TipoArquivo(5, _name, _NovoRetorno.ToString()));
            _ArquivoGerado = _name;

        }
    }

    private void LerDetalhes_Arq_Retorno_500()
    {
        StringReader sr = null;

        string linha, tipo_lancto;

        int fat_doc = 0;
        DateTime venc;
        decimal _valor;


        DataTable dt = null;

        _NovoRetorno = new StringBuilder();
        sr = new StringReader(_oIdentifica._Arquivo);
        while ((linha = sr.ReadLine()) != null)
        {
            // Lines shorter than 500 are skipped and reading continues, unlike the 1000-column
            // reader, which stops at the first short line.
            if (linha.Length >= 500)
            {
                // A header line opens a new batch: it is held back and the written flag is
                // cleared.
                if (linha.Substring(0, 1) == "0")
                {
                    _linHeaderLote = linha.ToString();
                    _HeaderEscrito = false;

                }
                else if (linha.Substring(0, 1) == "1")
                {
                    // Only detail lines whose eight characters from column 119 convert to zero are
                    // examined; other detail lines are left out of the output. Text there that is
                    // not a number throws FormatException.
                    if (Convert.ToInt32(linha.Substring(119, 8)) == 0)
                    {
                        // The ten columns from 278, trimmed, are read as two-character codes, and
                        // every pair equal to BW processes and writes the line.
                        tipo_lancto = linha.Substring(278, 10).Trim();

                        for (int x = 0; x < tipo_lancto.Length; x += 2)
                        {
                            if (tipo_lancto.Substring(x, 2) == "BW")
                            {
                                // The date is stored as year (4 digits at 265), month (269) and
                                // day (271) and rebuilt as day/month/year text, so
                                // Convert.ToDateTime must run under a culture that reads the day
                                // first.
                                venc = Convert.ToDateTime(linha.Substring(271, 2) + "/" + linha.Substring(269, 2) + "/" + linha.Substring(265, 4));
                                // The amount has two implied decimals: "000000000012345" gives
                                // 123.45.
                                _valor = Convert.ToDecimal(linha.Substring(204, 15)) / 100;
                                fat_doc = Convert.ToInt32(linha.Substring(479, 7));

                                string cod_arrecadador = linha.Substring(263, 2);
                                int? cod_banco_debito;
                                int? cod_agencia_debito;
                                string conta_debito;

                                // Only for these cod_arrecadador values are the debit bank, agency
                                // and account read from the line; for any other value all three
                                // are sent as null.
                                if (cod_arrecadador == "01" || cod_arrecadador == "02" || cod_arrecadador == "03" || cod_arrecadador == "05" || cod_arrecadador == "08")
                                {
                                    cod_banco_debito = Convert.ToInt32(linha.Substring(95, 3));
                                    cod_agencia_debito = Convert.ToInt32(linha.Substring(98, 5));
                                    conta_debito = linha.Substring(104, 15);
                                }
                                else
                                {
                                    cod_banco_debito = null;
                                    cod_agencia_debito = null;
                                    conta_debito = null;
                                }

                                // The seven digits from column 479 go in as the conta_corrente
                                // argument of the lookup.
                                dt = Pesquisa_Lancto500(fat_doc, venc, _valor, 237, cod_banco_debito, cod_agencia_debito, conta_debito);

                                string _tmpLin;
                                if (dt.Rows.Count == 1)
                                {
                                    // Columns 119-134 (the payment number) are replaced by two
                                    // 8-digit zero-padded numbers. 119 + 16 + 365 = 500, so a longer
                                    // input line is cut back to 500 columns.
                                    _tmpLin = linha.Substring(0, 119) + dt.Rows[0]["nro_remessa"].ToString().Trim().PadLeft(8, '0') + dt.Rows[0]["nrolancto"].ToString().Trim().PadLeft(8, '0') + linha.Substring(135, 365);
                                }
                                else
                                {
                                    _tmpLin = linha.ToString();
                                }

                                if (!_HeaderEscrito)
                                {
                                    _NovoRetorno.AppendLine(_linHeaderLote);
                                    _HeaderEscrito = true;
                                }

                                _NovoRetorno.AppendLine(_tmpLin);
                            }
                        }
                    }
                }
                else if (linha.Substring(0, 1) == "9")
                {
                    // The trailer is written only if its batch produced a header, so a batch
                    // without matches leaves no trace.
                    if (_HeaderEscrito)
                        _NovoRetorno.AppendLine(linha.ToString());
                }
            }
        }
    }
    /// <summary>
    /// Runs SGLBSP_PESQ_LANCTO_PE through a csDALTelmerix built with its parameterless constructor
    /// and returns the rows. Null nullable arguments are sent as null values, and the caller uses
    /// the result only when it has exactly one row.
    /// </summary>
    private DataTable Pesquisa_Lancto500(int conta_corrente, DateTime vencimento, decimal valor, int banco, int? banco_destino, int? agencia_destino, string conta_destino)
    {
        csDALTelmerix objUtilitarios = new csDALTelmerix();
        DataTable oDt = new DataTable();

        DbCommand oCmd = objUtilitarios.Cria_Comando("SGLBSP_PESQ_LANCTO_PE");
        oCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] p = new DbParameter[7];
        p[0] = objUtilitarios.Cria_Parametro("@p_Vencimento");
        p[1] = objUtilitarios.Cria_Parametro("@p_Valor");
        p[2] = objUtilitarios.Cria_Parametro("@p_banco");
        p[3] = objUtilitarios.Cria_Parametro("@p_Conta_Corrente");
        p[4] = objUtilitarios.Cria_Parametro("@P_banco_destino");
        p[5] = objUtilitarios.Cria_Parametro("@P_agenc_destino");
        p[6] = objUtilitarios.Cria_Parametro("@p_conta_destino");
        for (int i = 0; i < p.Length; i++)
        {
            p[i].IsNullable = true;
        }

        p[0].Value = vencimento;
        p[1].Value = valor;
        p[2].Value = banco;
        p[3].Value = conta_corrente;
        p[4].Value = banco_destino;
        p[5].Value = agencia_destino;
        p[6].Value = conta_destino;

        oCmd.Parameters.AddRange(p);

        try
        {
            objUtilitarios.ExecuteQuery(ref oCmd, ref oDt);
            return oDt;
        }
        catch (GoException go)
        {
            throw new GoException(go.Message);
        }
        catch (GoExceptionOperacional goo)
        {
            throw new GoExceptionOperacional(goo.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
    }



    /// <summary>
    /// Stops at the first line shorter than 1000 columns, so nothing after such a line is read; it
    /// appends to the builder Leitura_Retorno created.
    /// </summary>
    private void LerDetalhes_Arq_Retorno_1000()
    {
        StringReader sr = null;

        sr = new StringReader(_oIdentifica._Arquivo);
        string linha;

        while ((linha = sr.ReadLine()) != null)
        {
            if (linha.Length < 1000)
            {
                break; 
            }
            
            if (linha.Substring(0, 1) == "0")
            {
                _linHeaderLote = linha;
                _HeaderEscrito = false;
            }
            else if(linha.Substring(0, 1) == "1")
            {
                int codigo_retorno = 0;
                // TryParse leaves 0 on failure, so eight non-numeric columns at 951 count the same
                // as zeros and the line is examined.
                int.TryParse(linha.Substring(951, 8), out codigo_retorno);
                if (codigo_retorno == 0)
                {
                    string tipo_lancto;
                    bool encontrei = false;
                    tipo_lancto = string.Empty;

                    string cod_arrecadador = linha.Substring(37, 3);
                    // The ten columns from 899, trimmed, are scanned as two-character codes. At
                    // the first 62 the line is handed to EscreverLinha once and the scan stops;
                    // blank columns skip the line.
                    tipo_lancto = linha.Substring(899, 10).Trim();
                    if (tipo_lancto.Length != 0)
                    {
                        for (int x = 0; x < tipo_lancto.Length; x += 2)
                        {
                            if (tipo_lancto.Substring(x, 2) == "62")
                            {
                                encontrei = true;
                            }

                            if (encontrei) {
                                EscreverLinha(linha);
                            }
                            if (encontrei)
                            {
                                break; 
                            }
                        }
                    }
                }
            }
            else if (linha.Substring(0, 1) == "9")
            {
                // Unlike the 500-column reader, the flag is cleared after every trailer, so a line
                // kept before the next header writes the held header again.
                if (_HeaderEscrito)
                {
                    _NovoRetorno.AppendLine(linha.ToString());
                }
                    
                _HeaderEscrito = false;
            }
        }
    }

    /// <summary>
    /// Reads the due date, amount and two numbers at offsets chosen by cod_arrecadador, and looks
    /// the entry up. It then appends the line, rewritten when exactly one row matches, after
    /// writing the batch header if it is still pending.
    /// </summary>
    private void EscreverLinha(string linha)
    {

        string _tmpLin;

        DateTime venc;
        decimal _valor;
        int nosso_numero;        
        int conta_corrente;

        string cod_arrecadador = linha.Substring(37, 3);
        // Each of 001, 005 and 006 has its own column positions. Any other code returns before the
        // header or line is written, so the line is left out of the output.
        if (cod_arrecadador == "001")
        {
            // The date is rebuilt as day/month/year text from year, month and day columns, so
            // parsing depends on a day-first culture; amounts carry two implied decimals.
            venc = Convert.ToDateTime(linha.Substring(194, 2) + "/" + linha.Substring(192, 2) + "/" + linha.Substring(188, 4));
            _valor = Convert.ToDecimal(linha.Substring(242, 15)) / 100;
            nosso_numero = Convert.ToInt32(linha.Substring(180, 8));
            conta_corrente = Convert.ToInt32(linha.Substring(171, 5));
        }
        else if (cod_arrecadador == "005")
        {
            venc = Convert.ToDateTime(linha.Substring(193, 2) + "/" + linha.Substring(191, 2) + "/" + linha.Substring(187, 4));
            _valor = Convert.ToDecimal(linha.Substring(241, 15)) / 100;
            nosso_numero = Convert.ToInt32(linha.Substring(179, 8));
            conta_corrente = Convert.ToInt32(linha.Substring(170, 5));
        }
        else if (cod_arrecadador == "006")
        {
            venc = Convert.ToDateTime(linha.Substring(117, 2) + "/" + linha.Substring(115, 2) + "/" + linha.Substring(111, 4));
            _valor = Convert.ToDecimal(linha.Substring(119, 15)) / 100;
            nosso_numero = Convert.ToInt32(linha.Substring(143, 8));
            conta_corrente = Convert.ToInt32(linha.Substring(134, 5));
        }
        else
        {
            return;
        }

        DataTable dt = Pesquisa_lancto(venc, _valor, 237, nosso_numero, conta_corrente);
        if (dt.Rows.Count == 1)
        {
            // Columns 951 to 966 are replaced by two numbers zero-padded to eight digits; 951 + 16
            // + 33 = 1000 keeps the line at 1000 columns. For example, nro_remessa 123 becomes
            // "00000123".
            _tmpLin = linha.Substring(0, 951) + dt.Rows[0]["nro_remessa"].ToString().Trim().PadLeft(8, '0') + dt.Rows[0]["nrolancto"].ToString().Trim().PadLeft(8, '0') +  linha.Substring(967, 33);
        }
        else
        {
            _tmpLin = linha;
        }
        if (!_HeaderEscrito)
        {
            _NovoRetorno.AppendLine(_linHeaderLote);
            _HeaderEscrito = true;
        }
        _NovoRetorno.AppendLine(_tmpLin);
    }

    /// <summary>
    /// Runs GLBSP_PESQ_LANCTO_PE_TRIBUTOS with the five values as given, every parameter marked
    /// nullable, and returns all matching rows; EscreverLinha uses them only when exactly one row
    /// comes back.
    /// </summary>
    public DataTable Pesquisa_lancto(DateTime vencimento, decimal valor, int banco, int conta_corrente, int agencia)
    {
        csDALTelmerix objUtilitarios = new csDALTelmerix();
        DataTable oDt = new DataTable();

        DbCommand oCmd = objUtilitarios.Cria_Comando("GLBSP_PESQ_LANCTO_PE_TRIBUTOS");
        oCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] p = new DbParameter[5];
        p[0] = objUtilitarios.Cria_Parametro("@p_Vencimento");
        p[1] = objUtilitarios.Cria_Parametro("@p_Valor");
        p[2] = objUtilitarios.Cria_Parametro("@p_banco");
        p[3] = objUtilitarios.Cria_Parametro("@p_Agencia");
        p[4] = objUtilitarios.Cria_Parametro("@p_Conta_Corrente");
        

        for (int i = 0; i < p.Length; i++)
        {
            p[i].IsNullable = true;
        }

        p[0].Value = vencimento;
        p[1].Value = valor;
        p[2].Value = banco;
        p[3].Value = agencia;
        p[4].Value = conta_corrente;
        

        oCmd.Parameters.AddRange(p);

        try
        {
            objUtilitarios.ExecuteQuery(ref oCmd, ref oDt);
            return oDt;
        }
        catch (GoException go)
        {
            throw new GoException(go.Message);
        }
        catch (GoExceptionOperacional goo)
        {
            throw new GoExceptionOperacional(goo.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
    }
}
