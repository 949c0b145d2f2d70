/*
 * Stores and reads bank return files through stored procedures and plain SQL, each method building
 * its own csDALTelmerix command, parameter array and execution. The four
 * Acomp_Arq_Retorno_Inclusao overloads all end in the widest one, which records a file with its
 * raw bytes and returns the new id from an output parameter. Retorna_Arquivo_Retorno reads those
 * bytes back as ASCII text through ArquivoRetorno_Lista. GerarListaRecibosRetorno feeds that text
 * to the bank parser and saves the parsed receipts as a work list, either through ListaSelecao or
 * row by row through GravarListaRecibosRetorno.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Data.Common;
using System.Web.Security;
using DALTelmerix;
using SyvaVia;

/// <summary>
/// Classe para tratar os arquivos de retorno dos Bancos
/// </summary>
public class ArquivosRetornoBancos
{

    /// <summary>
    /// Connection string used by the inclusion, file-reading and list-writing methods; it is set
    /// once by a constructor and never changed afterwards.
    /// </summary>
    private string _StringConexao = string.Empty;

    public ArquivosRetornoBancos()
    {
        // Takes the application's configured connection string, so this instance behaves like one
        // built with that string passed explicitly.
        _StringConexao = BaseUtility.Retorna_StringConexao();
    }

    public ArquivosRetornoBancos(string StringConexao)
    {
        // An empty string here makes ArquivoRetorno_Lista fall back to the configured connection,
        // but the inclusion and list-writing methods pass it to the DAL as is.
        _StringConexao = StringConexao;
    }

    /// <summary>
    /// Testa a extensão do arquivo enviado para validar o layout Ex. CNAB240
    /// </summary>
    /// <param name="Tipo_Arq">inteiro (codigoTABELAS = 3000)</param>
    /// <param name="Arquivo">Nome do arquivo</param>
    /// <param name="Banco">Numero do banco</param>
    /// <param name="Data_Arquivo">Datao do arquivo</param>
    /// <param name="Tam_Linha">Tamanho da linha Ex. CNAB240</param>
    /// <param name="Usuario">username logado</param>
    public int Acomp_Arq_Retorno_Inclusao(int Tipo_Arq, string Arquivo, int Banco, Nullable<DateTime> Data_Arquivo,
                                       DateTime Processado_Em, Nullable<DateTime> Data_Baixa, int Tam_Linha, string Usuario, Byte[] Conteudo)
    {

        // Passes null for the cobrança id, both counts and the lote. Here and throughout the
        // class, each catch rethrows a new exception of the same type carrying only the message,
        // so callers can still tell GoException and GoExceptionOperacional apart.
        try
        {
            return Acomp_Arq_Retorno_Inclusao(Tipo_Arq, Arquivo, Banco, Data_Arquivo, Processado_Em, Data_Baixa, Tam_Linha, Usuario, Conteudo, null, null, null, null);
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
    public int Acomp_Arq_Retorno_Inclusao(int Tipo_Arq, string Arquivo, int Banco, Nullable<DateTime> Data_Arquivo,
                                       DateTime Processado_Em, Nullable<DateTime> Data_Baixa, int Tam_Linha, string Usuario, Byte[] Conteudo, System.Nullable<int> id_Cobranca)
    {

        // Same as the shorter overload, adding only the cobrança id; both counts and the lote stay
        // null.
        try
        {
            return Acomp_Arq_Retorno_Inclusao(Tipo_Arq, Arquivo, Banco, Data_Arquivo, Processado_Em, Data_Baixa, Tam_Linha, Usuario, Conteudo, id_Cobranca, null, null, null);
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
    public int Acomp_Arq_Retorno_Inclusao(int Tipo_Arq, string Arquivo, int Banco, Nullable<DateTime> Data_Arquivo,
                                       DateTime Processado_Em, Nullable<DateTime> Data_Baixa, int Tam_Linha, string Usuario, Byte[] Conteudo, System.Nullable<int> id_Cobranca, string lote)
    {

        // Adds the lote, which reaches @p_lote_baixa, while the movement and rejection counts stay
        // null.
        try
        {
            return Acomp_Arq_Retorno_Inclusao(Tipo_Arq, Arquivo, Banco, Data_Arquivo, Processado_Em, Data_Baixa, Tam_Linha, Usuario, Conteudo, id_Cobranca, null, null, lote);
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
    public int Acomp_Arq_Retorno_Inclusao(int Tipo_Arq, string Arquivo, int Banco, Nullable<DateTime> Data_Arquivo,
                                       DateTime Processado_Em, Nullable<DateTime> Data_Baixa, int Tam_Linha, string Usuario, Byte[] Conteudo,
                                       System.Nullable<int> id_Cobranca, System.Nullable<int> qtde_movimentacao, System.Nullable<int> qtde_rejeitados, string lote)
    {
        // Opens the DAL with this instance's connection string and the SqlClient provider; this
        // overload does the database work for all four.
        DALTelmerix.csDALTelmerix oDal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        System.Data.Common.DbCommand cmd = oDal.Cria_Comando("GSG_ARQUIVOS_RETORNO_OPERACAO");
        cmd.CommandType = System.Data.CommandType.StoredProcedure;

        // Fourteen parameters: index 12 is the only output one and carries the id the procedure
        // generates, while the others carry the arguments as assigned below.
        System.Data.Common.DbParameter[] parametros = new System.Data.Common.DbParameter[14];
        parametros[0] = oDal.Cria_Parametro("@P_tipo_arq");
        parametros[1] = oDal.Cria_Parametro("@p_arquivo");
        parametros[2] = oDal.Cria_Parametro("@p_banco");
        parametros[3] = oDal.Cria_Parametro("@p_data_arquivo");
        parametros[4] = oDal.Cria_Parametro("@p_processado_em");
        parametros[5] = oDal.Cria_Parametro("@p_data_baixa");
        parametros[6] = oDal.Cria_Parametro("@p_usuario");
        parametros[7] = oDal.Cria_Parametro("@p_tamanho_linha");
        parametros[8] = oDal.Cria_Parametro("@P_Conteudo");
        parametros[9] = oDal.Cria_Parametro("@p_id_cobranca");
        parametros[10] = oDal.Cria_Parametro("@p_qtde_movimentacao");
        parametros[11] = oDal.Cria_Parametro("@p_qtde_rejeitados");
        parametros[12] = oDal.Cria_Parametro("@P_id_Out");
        parametros[13] = oDal.Cria_Parametro("@p_lote_baixa");

        // Every parameter is marked nullable because the optional dates, id, counts and lote may
        // arrive as null.
        for (int x = 0; x < parametros.Length; x++)
        {
            parametros[x].IsNullable = true;
        }

        parametros[0].Value = Tipo_Arq;
        parametros[1].Value = Arquivo;
        parametros[2].Value = Banco;
        parametros[3].Value = Data_Arquivo;
        parametros[4].Value = Processado_Em;
        parametros[5].Value = Data_Baixa;
        parametros[6].Value = Usuario;
        parametros[7].Value = Tam_Linha;
        parametros[8].Value = Conteudo;
        parametros[9].Value = id_Cobranca;
        parametros[10].Value = qtde_movimentacao;
        parametros[11].Value = qtde_rejeitados;
        // The output slot gets no value; it is typed Int32 so the generated id can be read after
        // execution.
        parametros[12].Direction = ParameterDirection.Output;
        parametros[12].DbType = DbType.Int32;
        parametros[13].Value = lote;



        cmd.Parameters.AddRange(parametros);

        try
        {
            // The output value exists only after the command runs, so it is read afterwards. A
            // DBNull result yields 0, and a returned id of 57 comes back as 57.
            oDal.ExecuteNonQuery(ref cmd);
            int id_out = 0;
            if (!Convert.IsDBNull(parametros[12].Value))
            {
                id_out = Convert.ToInt32(parametros[12].Value);
            }

            return id_out;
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
            // Only drops the local references; nothing is disposed here.
            parametros = null;
            oDal = null;
            cmd = null;
        }
    }
    /// <summary>
    /// Mostrar Registro de Cobrança
    /// </summary>
    /// <param name="Inicio">Data Inicio</param>
    /// <param name="Final">Data Fim</param>
    /// <param name="Banco">Banco</param>
    /// <param name="tipoArquivo">seleciona se ele filtra arquivos baixado ou movimentado</param>
    public DataTable Acomp_Retorno_Cobranca(DateTime Inicio, DateTime Final, Nullable<int> Banco, int tipoArquivo)
    {
        // Uses the DAL's default constructor, not the connection string held by this instance.
        DALTelmerix.csDALTelmerix oDal = new DALTelmerix.csDALTelmerix();
        DataTable Tabela = new DataTable();

        //Criar objeto comando
        DbCommand oCmd = oDal.Cria_Comando("GSG_ACOMP_INTEGR_BANCARIA_BAIXA_RECIBOS");
        oCmd.CommandType = CommandType.StoredProcedure;

        //Criar parametros
        DbParameter[] parametros = new DbParameter[4];
        parametros[0] = oDal.Cria_Parametro("@p_DATA_INICIAL");
        parametros[1] = oDal.Cria_Parametro("@p_DATA_FINAL");
        parametros[2] = oDal.Cria_Parametro("@P_Banco");
        parametros[3] = oDal.Cria_Parametro("@P_TipoLeitura");

        // All four are nullable so a null Banco can be passed; tipoArquivo is forwarded unchanged
        // as @P_TipoLeitura.
        for (int x = 0; x < parametros.Length; x++)
        {
            parametros[x].IsNullable = true;
        }
        parametros[0].Value = Inicio;
        parametros[1].Value = Final;
        parametros[2].Value = Banco;
        parametros[3].Value = tipoArquivo;

        oCmd.Parameters.AddRange(parametros);

        try
        {
            // Fills the table passed by ref with the rows the procedure returns for the date range
            // and bank.
            oDal.ExecuteQuery(ref oCmd, ref Tabela);
            return Tabela;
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
    /// Mostrar Registro de Débito Automático 
    /// </summary>
    /// <param name="Inicio">Data Inicio</param>
    /// <param name="Final">Data Fim</param>
    /// <param name="Banco">Banco</param>
    public DataTable Acomp_Retorno_Debito(DateTime Inicio, DateTime Final, Nullable<int> Banco)
    {
        // Same pattern as Acomp_Retorno_Cobranca without the reading type: default DAL connection,
        // and three nullable parameters for the date range and optional bank.
        DALTelmerix.csDALTelmerix oDal = new DALTelmerix.csDALTelmerix();
        DataTable Tabela = new DataTable();


        //Criar objeto comando
        DbCommand oCmd = oDal.Cria_Comando("GLBSP_ACOMP_RETORNO_DEBITO_AUTO");
        oCmd.CommandType = CommandType.StoredProcedure;

        //Criar parametros
        DbParameter[] parametros = new DbParameter[3];
        parametros[0] = oDal.Cria_Parametro("@p_Data_Inicial");
        parametros[1] = oDal.Cria_Parametro("@p_Data_Final");
        parametros[2] = oDal.Cria_Parametro("@P_Banco");

        for (int x = 0; x < parametros.Length; x++)
        {
            parametros[x].IsNullable = true;
        }

        parametros[0].Value = Inicio;
        parametros[1].Value = Final;
        parametros[2].Value = Banco;

        oCmd.Parameters.AddRange(parametros);

        try
        {
            oDal.ExecuteQuery(ref oCmd, ref Tabela);
            return Tabela;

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
    /// Mostra um registro baseado no Id do Arquivo de Retorno
    /// </summary>
    /// <param name="id">Numero do Id a ser buscado</param>
    public DataTable Acomp_Arq_Retorno_Lista(int id)
    {
        DALTelmerix.csDALTelmerix oDal = new DALTelmerix.csDALTelmerix();
        DataTable Tabela = new DataTable();

        // Appends the integer id straight into the SQL text and returns every column of the
        // matching sgArquivos_Retorno row, or no rows for an unknown id.
        DbCommand oCmd = oDal.Cria_Comando("Select * from sgArquivos_Retorno where idArquivos_Retorno = " + id);
        oCmd.CommandType = CommandType.Text;

        try
        {
            oDal.ExecuteQuery(ref oCmd, ref Tabela);
            return Tabela;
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
    /// Mostrar Registro de Cobrança pix
    /// </summary>
    /// <param name="Inicio">Data Inicio</param>
    /// <param name="Final">Data Fim</param>
    /// <param name="Banco">Banco</param>
    public DataTable Acomp_Retorno_Cobranca_Pix(DateTime Inicio, DateTime Final, Nullable<int> Banco)
    {
        // Same pattern as the other tracking queries, aimed at the Pix listing procedure with its
        // own parameter names.
        DALTelmerix.csDALTelmerix oDal = new DALTelmerix.csDALTelmerix();
        DataTable Tabela = new DataTable();

        //Criar objeto comando
        DbCommand oCmd = oDal.Cria_Comando("GLBSP_ACOMP_RETORNO_COBRANCA_PIX_LISTA");
        oCmd.CommandType = CommandType.StoredProcedure;

        //Criar parametros
        DbParameter[] parametros = new DbParameter[3];
        parametros[0] = oDal.Cria_Parametro("@p_DATA_INICIAL");
        parametros[1] = oDal.Cria_Parametro("@p_DATA_FINAL");
        parametros[2] = oDal.Cria_Parametro("@P_BANCO");

        for (int x = 0; x < parametros.Length; x++)
        {
            parametros[x].IsNullable = true;
        }
        parametros[0].Value = Inicio;
        parametros[1].Value = Final;
        parametros[2].Value = Banco;

        oCmd.Parameters.AddRange(parametros);

        try
        {
            oDal.ExecuteQuery(ref oCmd, ref Tabela);
            return Tabela;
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
            oDal = null;
            Tabela.Dispose();
            oCmd.Dispose();
        }
    }

    /// <summary>
    /// Retorna o arquivo de retorno inteiro para uma string
    /// </summary>
    /// <param name="id_Arquivo">Id do arquivo de retorno</param>
    public StringBuilder Retorna_Arquivo_Retorno(int tipo_arquivo, int id_Arquivo)
    {
        // Starts as an empty builder, so an id with no stored row returns empty text instead of
        // null.
        StringBuilder stb = new StringBuilder();
        DataTable Dados = new DataTable();

        try
        {
            // Only the first returned row is used; its Conteudo_Arquivo column holds the file
            // bytes.
            Dados = this.ArquivoRetorno_Lista(id_Arquivo);
            if (Dados.Rows.Count > 0)
            {
                DataRow Registro = Dados.Rows[0];
                // Decodes the bytes as ASCII. Under ASCIIEncoding's default replacement, each byte
                // above 127 becomes '?', so the text keeps one character per byte and line lengths
                // match the stored file. A DBNull column fails the byte[] cast and surfaces as a
                // plain Exception.
                stb = new StringBuilder(new System.Text.ASCIIEncoding().GetString((byte[])Registro["Conteudo_Arquivo"]));
            }

            return stb;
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
            // Disposes the table only after the text has already been copied out of it.
            Dados.Dispose();
        }

    }

    /// <summary>
    /// Reads the full row for one return file, using the instance connection string and falling
    /// back to the configured one when it is empty; Retorna_Arquivo_Retorno depends on it.
    /// </summary>
    private DataTable ArquivoRetorno_Lista(int id_Retorno)
    {
        string StringConexao = string.Empty;
        if (_StringConexao == String.Empty)
        {
            StringConexao = BaseUtility.Retorna_StringConexao();
        }
        else
        {
            StringConexao = _StringConexao;
        }
        DataTable Tabela = new DataTable();

        DALTelmerix.csDALTelmerix oDal = new DALTelmerix.csDALTelmerix(StringConexao, "System.Data.SqlClient", false);
        DbCommand oCmd = oDal.Cria_Comando(" Select * from sgArquivos_Retorno where idArquivos_Retorno = " + id_Retorno);
        oCmd.CommandType = System.Data.CommandType.Text;

        try
        {
            oDal.ExecuteQuery(ref oCmd, ref Tabela);
            return Tabela;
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
    /// Le a lista de recibos remetidos e grava em uma lista de trabalho.
    /// </summary>
    /// <param name="id_arquivo">ID registro na tabela sgArquivos_Retornos</param>
    /// <returns>Nº Lista de Trabalho</returns>
    public int GerarListaRecibosRetorno(int id_arquivo)
    {
        try
        {
            int iRetorno = 0;
            // Reads the stored file as text and hands it to the bank parser, whose result is
            // either a List<string> of receipts or a List<string[]> of field arrays.
            BancosTelmerix.Bancos bancos = new BancosTelmerix.Bancos();
            StringBuilder StbRetorno = this.Retorna_Arquivo_Retorno(50, id_arquivo);
            object _Lista_recibos = bancos.Recibos_Remetidos(StbRetorno.ToString());

            // A flat list of strings is saved through ListaSelecao; any other result is treated as
            // a list of field arrays and saved here. An empty list of either kind leaves the
            // result at 0, so 0 means no work list was written.
            if (_Lista_recibos is List<string>)
            {
                if ((_Lista_recibos as List<string>).Count > 0)
                {
                    ListaSelecao oListaSelecao = new ListaSelecao();
                    iRetorno = oListaSelecao.Gravar(_Lista_recibos as List<string>);
                }
            }
            else
            {
                if ((_Lista_recibos as List<string[]>).Count > 0)
                {
                    iRetorno = this.GravarListaRecibosRetorno(_Lista_recibos as List<string[]>);

                }
            }                

            return iRetorno;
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
    /// Writes every parsed record under one list key from BaseUtility.ChaveLista and returns that
    /// key. A single command is reused, with its parameter values overwritten before each
    /// execution.
    /// </summary>
    private int GravarListaRecibosRetorno(List<string[]> oLista)
    {
        int chave = BaseUtility.ChaveLista();

        DALTelmerix.csDALTelmerix oDal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        DbCommand cmd = oDal.Cria_Comando("GSG_RECIBOS_ARQUIVO_RETORNO_REMETIDOS");
        cmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] parametros = new DbParameter[10];
        parametros[0] = oDal.Cria_Parametro("@P_chave");
        parametros[1] = oDal.Cria_Parametro("@p_conta_bancaria");
        parametros[2] = oDal.Cria_Parametro("@p_recibo");
        parametros[3] = oDal.Cria_Parametro("@p_nro_bancario");
        parametros[4] = oDal.Cria_Parametro("@p_valor");
        parametros[5] = oDal.Cria_Parametro("@p_tipo_ficha");
        parametros[6] = oDal.Cria_Parametro("@p_nome_sacado");
        parametros[7] = oDal.Cria_Parametro("@p_origem");
        parametros[8] = oDal.Cria_Parametro("@p_Vencimento");
        parametros[9] = oDal.Cria_Parametro("@p_codigo");

        for (int x = 0; x < parametros.Length; x++)
        {
            parametros[x].IsNullable = true;
        }
        cmd.Parameters.AddRange(parametros);
 
        try
        {
            // These values live outside the delegate, so once a record sets tipo_cobranca,
            // nome_sacado or codigo, later records with fewer fields keep that value. vencimento
            // is never set and always goes as null.
            int tipo_cobranca = 0;
            string nome_sacado = "";
            int origem = 0;
            DateTime? vencimento = null;
            int? codigo = null;

            oLista.ForEach(delegate(string[] oRec)
            {
                // tipo_cobranca, se o registro tiver até quatro campos é de baixa do conta terceiro
                if (oRec.Length >= 5)
                {
                    tipo_cobranca = 41;
                }

                if (oRec.Length >= 8)
                {
                    nome_sacado = oRec[5];
                    origem = 0;
                }

                if (oRec.Length >= 9)
                {
                    codigo = 0;
                }

                // Index 2 must parse as an integer receipt number, or Convert.ToInt32 throws and
                // the remaining records are skipped. Index 3 goes as text to @p_valor, so every
                // record needs at least four fields. Conta bancária and nro bancário always
                // receive fixed values.
                parametros[0].Value = chave;
                parametros[1].Value = 4;                
                parametros[2].Value = Convert.ToInt32(oRec[2]);
                parametros[3].Value = 0.0;
                parametros[4].Value = oRec[3];
                parametros[5].Value = tipo_cobranca;
                parametros[6].Value = nome_sacado;
                parametros[7].Value = origem;
                parametros[8].Value = vencimento;
                parametros[9].Value = codigo;

                // Runs once per record with the shared parameters, so rows sent before a failing
                // record have already been executed.
                oDal.ExecuteNonQuery(ref cmd);
            });

            return chave;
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
            parametros = null;
            oDal = null;
            // Disposes the shared command once every record has been written or a failure has
            // occurred.
            cmd.Dispose();
        }
    }
}
