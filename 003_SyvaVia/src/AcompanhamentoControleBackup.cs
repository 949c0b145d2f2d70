/*
 * Records and lists the progress of three groups of backup runs (the regions for database,
 * documents and files) by calling SQL Server stored procedures through a new csDALTelmerix wrapper
 * on each call. Each group has a core method that builds one parameter per column plus an Int32
 * output, and thin Insere, Atualiza and Deleta methods call it with the operation code 'I', 'U' or
 * 'D' and nulls for the columns they do not supply. Occurrences take two calls: a text UPDATE sets
 * a flag on the tracking row, and a separate procedure adds the description row. The only shared
 * state is the two connection strings set by the constructors.
 */
using DALTelmerix;
using System;
using System.Data;
using System.Data.Common;

/// <summary>
/// Holds no per-call state; every method builds and disposes its own command. Instances can
/// therefore be reused for many calls, as long as the two connection strings stay valid.
/// </summary>
public class AcompanhamentoControleBackup
{
    /// <summary>
    /// Connection string for the tracking and occurrence procedures. Almost every method here opens
    /// with it, apart from the two document-list and document-operation methods and the three
    /// occurrence-list methods.
    /// </summary>
    private string _StringConexao_Log = string.Empty;
    /// <summary>
    /// Connection string used only by ListaBackup_ControleDoctos and OperacaoBackup_ControleDoctos.
    /// Those two read and mark the documents themselves, not the tracking rows.
    /// </summary>
    private string _StringConexao = string.Empty;

    /// <summary>
    /// Takes both connection strings from BaseUtility, so this instance targets whatever databases
    /// that helper returns when the object is built.
    /// </summary>
    public AcompanhamentoControleBackup()
    {
        _StringConexao = BaseUtility.Retorna_StringConexao();
        _StringConexao_Log = BaseUtility.Retorna_StringConexao_Log();
    }

    /// <summary>
    /// Lets the caller choose both databases. The ListaOcorrencia* methods ignore these values and
    /// call BaseUtility directly for their connection string.
    /// </summary>
    public AcompanhamentoControleBackup(string StringConexao, string StringConexao_Log)
    {
        _StringConexao = StringConexao;
        _StringConexao_Log = StringConexao_Log;
    }

    #region Backup de banco
    public int? OperacaoAcompanhamento(char tp, int? id,
                                            DateTime? data_insercao,
                                            string nomeArquivo,
                                            string nomeBanco,
                                            bool? armazenamento1_S,
                                            bool? armazenamento2_S,
                                            bool? armazenamento3_S,
                                            bool? armazenamento1_C,
                                            bool? armazenamento2_C,
                                            bool? armazenamento3_C,
                                            DateTime? armazenamento1_C_Data,
                                            DateTime? armazenamento2_C_Data,
                                            DateTime? armazenamento3_C_Data,
                                            bool? azure_S,
                                            bool? azure_C,
                                            DateTime? azure_C_Data,
                                            bool? ftp_S,
                                            bool? ftp_C,
                                            DateTime? ftp_C_Data,
                                            bool? compactacao,
                                            string senhaCompacta,
                                            string tamanhoArquivo,
                                            DateTime? exclusao_azure,
                                            DateTime? exclusao_ftp,
                                            DateTime? exclusao_armazenamento1,
                                            DateTime? exclusao_armazenamento2,
                                            DateTime? exclusao_armazenamento3,
                                            bool? amazon_S,
                                            bool? amazon_C,
                                            DateTime? amazon_C_Data,
                                            DateTime? exclusao_amazon,
                                            int? tipo,
                                            bool? googleSolicita,
                                            bool? googleConfirma,
                                            DateTime? googleConfirmaData,
                                            DateTime? googleExclusao,
                                            bool? oracleSolicita,
                                            bool? oracleConfirma,
                                            DateTime? oracleConfirmaData,
                                            DateTime? oracleExclusao)
    {
        // A fresh wrapper on the log connection for each call. The provider name passed here is
        // the SqlClient invariant name.
        csDALTelmerix objDALTelmerix = new csDALTelmerix(_StringConexao_Log, "System.Data.SqlClient", false);
        DbCommand cmdOperacaoAcompanhamento;
        // 42 slots: the 41 method arguments, tp included, plus one output slot for @P_CODIGOOUT.
        // Adding a column means growing this size and adding matching create and assign lines at
        // the same index.
        DbParameter[] paramOperacaoAcompanhamento = new DbParameter[42];
        int? _output = null;

        // The procedure name is passed as command text; the next line marks it as a stored
        // procedure so the text is not run as a batch.
        cmdOperacaoAcompanhamento = objDALTelmerix.Cria_Comando("GLBSP_ACOMPANHA_BACKUP_OPERACAO");
        cmdOperacaoAcompanhamento.CommandType = CommandType.StoredProcedure;

        #region Cria parametros
        // Parameters are created by index here and filled by the same index in the assignment
        // block. The index, not the argument order of the method, decides which value goes to
        // which name.
        paramOperacaoAcompanhamento[0] = objDALTelmerix.Cria_Parametro("@p_Operacao");
        paramOperacaoAcompanhamento[1] = objDALTelmerix.Cria_Parametro("@p_Id");
        paramOperacaoAcompanhamento[2] = objDALTelmerix.Cria_Parametro("@p_Data");
        paramOperacaoAcompanhamento[3] = objDALTelmerix.Cria_Parametro("@p_NomeArquivo");
        paramOperacaoAcompanhamento[4] = objDALTelmerix.Cria_Parametro("@p_NomeBanco");
        paramOperacaoAcompanhamento[5] = objDALTelmerix.Cria_Parametro("@p_Armazenamento1_S");
        paramOperacaoAcompanhamento[6] = objDALTelmerix.Cria_Parametro("@p_Armazenamento2_S");
        paramOperacaoAcompanhamento[7] = objDALTelmerix.Cria_Parametro("@p_Armazenamento3_S");
        paramOperacaoAcompanhamento[8] = objDALTelmerix.Cria_Parametro("@p_Armazenamento1_C");
        paramOperacaoAcompanhamento[9] = objDALTelmerix.Cria_Parametro("@p_Armazenamento2_C");
        paramOperacaoAcompanhamento[10] = objDALTelmerix.Cria_Parametro("@p_Armazenamento3_C");
        paramOperacaoAcompanhamento[11] = objDALTelmerix.Cria_Parametro("@p_Armazenamento1_C_Data");
        paramOperacaoAcompanhamento[12] = objDALTelmerix.Cria_Parametro("@p_Armazenamento2_C_Data");
        paramOperacaoAcompanhamento[13] = objDALTelmerix.Cria_Parametro("@p_Armazenamento3_C_Data");
        // Index order here alternates the Azure and FTP names, unlike the method signature. Index
        // 15 is @p_Ftp_S and is filled from ftp_S, even though azure_C comes earlier in the
        // argument list.
        paramOperacaoAcompanhamento[14] = objDALTelmerix.Cria_Parametro("@p_Azure_S");
        paramOperacaoAcompanhamento[15] = objDALTelmerix.Cria_Parametro("@p_Ftp_S");
        paramOperacaoAcompanhamento[16] = objDALTelmerix.Cria_Parametro("@p_Azure_C");
        paramOperacaoAcompanhamento[17] = objDALTelmerix.Cria_Parametro("@p_Ftp_C");
        paramOperacaoAcompanhamento[18] = objDALTelmerix.Cria_Parametro("@p_Azure_C_Data");
        paramOperacaoAcompanhamento[19] = objDALTelmerix.Cria_Parametro("@p_Ftp_C_Data");
        paramOperacaoAcompanhamento[20] = objDALTelmerix.Cria_Parametro("@p_Compactacao");
        paramOperacaoAcompanhamento[21] = objDALTelmerix.Cria_Parametro("@p_SenhaCompactacao");
        paramOperacaoAcompanhamento[22] = objDALTelmerix.Cria_Parametro("@p_TamanhoArquivo");
        paramOperacaoAcompanhamento[23] = objDALTelmerix.Cria_Parametro("@p_Exclusao_Azure");
        paramOperacaoAcompanhamento[24] = objDALTelmerix.Cria_Parametro("@p_Exclusao_Ftp");
        paramOperacaoAcompanhamento[25] = objDALTelmerix.Cria_Parametro("@p_Exclusao_Armazenamento1");
        paramOperacaoAcompanhamento[26] = objDALTelmerix.Cria_Parametro("@p_Exclusao_Armazenamento2");
        paramOperacaoAcompanhamento[27] = objDALTelmerix.Cria_Parametro("@p_Exclusao_Armazenamento3");
        paramOperacaoAcompanhamento[28] = objDALTelmerix.Cria_Parametro("@p_Amazon_S");
        paramOperacaoAcompanhamento[29] = objDALTelmerix.Cria_Parametro("@p_Amazon_C");
        paramOperacaoAcompanhamento[30] = objDALTelmerix.Cria_Parametro("@p_Amazon_C_Data");
        paramOperacaoAcompanhamento[31] = objDALTelmerix.Cria_Parametro("@p_Exclusao_Amazon");
        // The output slot sits at index 32, between the Amazon and Google groups. Its position
        // must match the Direction assignment and the read-back after execution.
        paramOperacaoAcompanhamento[32] = objDALTelmerix.Cria_Parametro("@P_CODIGOOUT");
        paramOperacaoAcompanhamento[33] = objDALTelmerix.Cria_Parametro("@P_Tipo");
        paramOperacaoAcompanhamento[34] = objDALTelmerix.Cria_Parametro("@p_GoogleSolicita");
        paramOperacaoAcompanhamento[35] = objDALTelmerix.Cria_Parametro("@p_GoogleConfirma");
        paramOperacaoAcompanhamento[36] = objDALTelmerix.Cria_Parametro("@p_GoogleConfirmaData");
        paramOperacaoAcompanhamento[37] = objDALTelmerix.Cria_Parametro("@p_GoogleExclusao");
        paramOperacaoAcompanhamento[38] = objDALTelmerix.Cria_Parametro("@p_OracleSolicita");
        paramOperacaoAcompanhamento[39] = objDALTelmerix.Cria_Parametro("@p_OracleConfirma");
        paramOperacaoAcompanhamento[40] = objDALTelmerix.Cria_Parametro("@p_OracleConfirmaData");
        paramOperacaoAcompanhamento[41] = objDALTelmerix.Cria_Parametro("@p_OracleExclusao");
        #endregion
        #region Define que são nulos
        // Runs over the whole array, so it must come after every slot has been created; an
        // unfilled slot would throw a NullReferenceException here.
        for (int i = 0; i < paramOperacaoAcompanhamento.Length; i++)
        {
            paramOperacaoAcompanhamento[i].IsNullable = true;
        }
        #endregion
        #region Atribui valores
        // The char operation code, 'I', 'U' or 'D' in the wrappers below, which the procedure
        // branches on.
        paramOperacaoAcompanhamento[0].Value = tp;
        paramOperacaoAcompanhamento[1].Value = id;
        paramOperacaoAcompanhamento[2].Value = data_insercao;
        paramOperacaoAcompanhamento[3].Value = nomeArquivo;
        paramOperacaoAcompanhamento[4].Value = nomeBanco;
        paramOperacaoAcompanhamento[5].Value = armazenamento1_S;
        paramOperacaoAcompanhamento[6].Value = armazenamento2_S;
        paramOperacaoAcompanhamento[7].Value = armazenamento3_S;
        paramOperacaoAcompanhamento[8].Value = armazenamento1_C;
        paramOperacaoAcompanhamento[9].Value = armazenamento2_C;
        paramOperacaoAcompanhamento[10].Value = armazenamento3_C;
        paramOperacaoAcompanhamento[11].Value = armazenamento1_C_Data;
        paramOperacaoAcompanhamento[12].Value = armazenamento2_C_Data;
        paramOperacaoAcompanhamento[13].Value = armazenamento3_C_Data;
        paramOperacaoAcompanhamento[14].Value = azure_S;
        paramOperacaoAcompanhamento[15].Value = ftp_S;
        paramOperacaoAcompanhamento[16].Value = azure_C;
        paramOperacaoAcompanhamento[17].Value = ftp_C;
        paramOperacaoAcompanhamento[18].Value = azure_C_Data;
        paramOperacaoAcompanhamento[19].Value = ftp_C_Data;
        paramOperacaoAcompanhamento[20].Value = compactacao;
        paramOperacaoAcompanhamento[21].Value = senhaCompacta;
        paramOperacaoAcompanhamento[22].Value = tamanhoArquivo;
        paramOperacaoAcompanhamento[23].Value = exclusao_azure;
        paramOperacaoAcompanhamento[24].Value = exclusao_ftp;
        paramOperacaoAcompanhamento[25].Value = exclusao_armazenamento1;
        paramOperacaoAcompanhamento[26].Value = exclusao_armazenamento2;
        paramOperacaoAcompanhamento[27].Value = exclusao_armazenamento3;
        paramOperacaoAcompanhamento[28].Value = amazon_S;
        paramOperacaoAcompanhamento[29].Value = amazon_C;
        paramOperacaoAcompanhamento[30].Value = amazon_C_Data;
        paramOperacaoAcompanhamento[31].Value = exclusao_amazon;
        // Index 32 gets a direction and a type but no Value, because the procedure fills it. Int32
        // matches the Convert.ToInt32 read after execution.
        paramOperacaoAcompanhamento[32].Direction = System.Data.ParameterDirection.Output;
        paramOperacaoAcompanhamento[32].DbType = System.Data.DbType.Int32;
        paramOperacaoAcompanhamento[33].Value = tipo;
        paramOperacaoAcompanhamento[34].Value = googleSolicita;
        paramOperacaoAcompanhamento[35].Value = googleConfirma;
        paramOperacaoAcompanhamento[36].Value = googleConfirmaData;
        paramOperacaoAcompanhamento[37].Value = googleExclusao;
        paramOperacaoAcompanhamento[38].Value = oracleSolicita;
        paramOperacaoAcompanhamento[39].Value = oracleConfirma;
        paramOperacaoAcompanhamento[40].Value = oracleConfirmaData;
        paramOperacaoAcompanhamento[41].Value = oracleExclusao;
        #endregion
        // Attaches all 42 parameters at once, so every Value and Direction must already be set.
        cmdOperacaoAcompanhamento.Parameters.AddRange(paramOperacaoAcompanhamento);

        try
        {
            // The command is passed by ref, so the wrapper can act on the same command object
            // whose parameter array is read just after.
            objDALTelmerix.ExecuteNonQuery(ref cmdOperacaoAcompanhamento);

            // The output is read from the array element; it is the same object that was added to
            // the command. DBNull leaves _output as null instead of letting Convert.ToInt32 throw.
            if (!Convert.IsDBNull(paramOperacaoAcompanhamento[32].Value))
            {
                _output = Convert.ToInt32(paramOperacaoAcompanhamento[32].Value);
            }

            return _output;
        }
        catch (GoException exG)
        {
            // Each catch builds a new exception of the same listed type from the message alone.
            // Exceptions of other types reach the caller as a plain Exception that keeps only the
            // original message.
            throw new GoException(exG.Message);
        }
        catch (GoExceptionOperacional exO)
        {
            throw new GoExceptionOperacional(exO.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            // Disposes the command whether execution succeeded or failed. Setting the locals to
            // null only drops references; the wrapper object itself is not disposed here.
            objDALTelmerix = null;
            cmdOperacaoAcompanhamento.Dispose();
            paramOperacaoAcompanhamento = null;
        }
    }

    /// <summary>
    /// Starts tracking one database backup with operation 'I'. Only the request flags (_S), the
    /// file data, compression and tipo are sent; every confirmation flag, confirmation date and
    /// deletion date goes as null. Returns the output code as a non-nullable int.
    /// </summary>
    public int InsereAcompanhamento(DateTime data_insercao,
                                    string nomeArquivo,
                                    string nomeBanco,
                                    bool armazenamento1_S,
                                    bool armazenamento2_S,
                                    bool armazenamento3_S,
                                    bool ftp_S,
                                    bool azure_S,
                                    string tamanhoArquivo,
                                    bool? compactacao,
                                    string senhaCompacta,
                                    bool? amazon_S,
                                    int? tipo,
                                    bool? googleSolicita,
                                    bool? oracleSolicita)
    {
        try
        {
            // The int? result is boxed and given to Convert.ToInt32(object), so a DBNull output
            // (null here) becomes 0 instead of an exception. A caller must treat 0 as "no code
            // returned".
            return Convert.ToInt32(OperacaoAcompanhamento('I', null,
                                                                data_insercao,
                                                                nomeArquivo,
                                                                nomeBanco,
                                                                armazenamento1_S,
                                                                armazenamento2_S,
                                                                armazenamento3_S,
                                                                null,
                                                                null,
                                                                null,
                                                                null,
                                                                null,
                                                                null,
                                                                azure_S,
                                                                null,
                                                                null,
                                                                ftp_S,
                                                                null,
                                                                null,
                                                                compactacao,
                                                                senhaCompacta,
                                                                tamanhoArquivo,
                                                                null,
                                                                null,
                                                                null,
                                                                null,
                                                                null,
                                                                amazon_S,
                                                                null,
                                                                null,
                                                                null,
                                                                tipo,
                                                                googleSolicita,
                                                                null,
                                                                null,
                                                                null,
                                                                oracleSolicita,
                                                                null,
                                                                null,
                                                                null));
        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message);
        }
        catch (GoExceptionOperacional exO)
        {
            throw new GoExceptionOperacional(exO.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Full update with operation 'U' for the row given by id. It sends request flags,
    /// confirmations, confirmation dates and deletion dates for every destination, while
    /// data_insercao, nomeArquivo, nomeBanco, compression, password, size and tipo always go as
    /// null.
    /// </summary>
    public void AtualizaAcompanhamento(int id,
                                        bool? armazenamento1_S,
                                        bool? armazenamento2_S,
                                        bool? armazenamento3_S,
                                        bool? armazenamento1_C,
                                        bool? armazenamento2_C,
                                        bool? armazenamento3_C,
                                        DateTime? armazenamento1_C_Data,
                                        DateTime? armazenamento2_C_Data,
                                        DateTime? armazenamento3_C_Data,
                                        bool? azure_S,
                                        bool? azure_C,
                                        DateTime? azure_C_Data,
                                        bool? ftp_S,
                                        bool? ftp_C,
                                        DateTime? ftp_C_Data,
                                        DateTime? exclusao_azure,
                                        DateTime? exclusao_ftp,
                                        DateTime? exclusao_armazenamento1,
                                        DateTime? exclusao_armazenamento2,
                                        DateTime? exclusao_armazenamento3,
                                        bool? amazon_S,
                                        bool? amazon_C,
                                        DateTime? amazon_C_Data,
                                        DateTime? exclusao_amazon,
                                        bool? googleSolicita,
                                        bool? googleConfirma,
                                        DateTime? googleConfirmaData,
                                        DateTime? googleExclusao,
                                        bool? oracleSolicita,
                                        bool? oracleConfirma,
                                        DateTime? oracleConfirmaData,
                                        DateTime? oracleExclusao)
    {
        try
        {
            // The result is discarded because an update does not need the output code.
            // Positionally, the three nulls after ftp_C_Data fill compactacao, senhaCompacta and
            // tamanhoArquivo, and the null after exclusao_amazon fills tipo.
            OperacaoAcompanhamento('U', id,
                                        null,
                                        null,
                                        null,
                                        armazenamento1_S,
                                        armazenamento2_S,
                                        armazenamento3_S,
                                        armazenamento1_C,
                                        armazenamento2_C,
                                        armazenamento3_C,
                                        armazenamento1_C_Data,
                                        armazenamento2_C_Data,
                                        armazenamento3_C_Data,
                                        azure_S,
                                        azure_C,
                                        azure_C_Data,
                                        ftp_S,
                                        ftp_C,
                                        ftp_C_Data,
                                        null,
                                        null,
                                        null,
                                        exclusao_azure,
                                        exclusao_ftp,
                                        exclusao_armazenamento1,
                                        exclusao_armazenamento2,
                                        exclusao_armazenamento3,
                                        amazon_S,
                                        amazon_C,
                                        amazon_C_Data,
                                        exclusao_amazon,
                                        null,
                                        googleSolicita,
                                        googleConfirma,
                                        googleConfirmaData,
                                        googleExclusao,
                                        oracleSolicita,
                                        oracleConfirma,
                                        oracleConfirmaData,
                                        oracleExclusao);
        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message);
        }
        catch (GoExceptionOperacional exO)
        {
            throw new GoExceptionOperacional(exO.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Confirmation-only overload. It forwards to the full update with every request flag
    /// (armazenamento1-3_S, azure_S, ftp_S, amazon_S, googleSolicita, oracleSolicita) set to null,
    /// so only the _C flags, the _C_Data dates and the deletion dates carry values.
    /// </summary>
    public void AtualizaAcompanhamento(int id,
                                        bool? armazenamento1_C,
                                        bool? armazenamento2_C,
                                        bool? armazenamento3_C,
                                        DateTime? armazenamento1_C_Data,
                                        DateTime? armazenamento2_C_Data,
                                        DateTime? armazenamento3_C_Data,
                                        bool? azure_C,
                                        DateTime? azure_C_Data,
                                        bool? ftp_C,
                                        DateTime? ftp_C_Data,
                                        DateTime? exclusao_azure,
                                        DateTime? exclusao_ftp,
                                        DateTime? exclusao_armazenamento1,
                                        DateTime? exclusao_armazenamento2,
                                        DateTime? exclusao_armazenamento3,
                                        bool? amazon_C,
                                        DateTime? amazon_C_Data,
                                        DateTime? exclusao_amazon,
                                        bool? googleConfirma,
                                        DateTime? googleConfirmaData,
                                        DateTime? googleExclusao,
                                        bool? oracleConfirma,
                                        DateTime? oracleConfirmaData,
                                        DateTime? oracleExclusao)
    {
        try
        {
            // Overload resolution picks the 33-argument AtualizaAcompanhamento, since this call
            // has one argument more than the current method. Dropping or adding one argument here
            // could silently resolve to the other overload and shift every value by one position.
            AtualizaAcompanhamento(id,
                                    null,
                                    null,
                                    null,
                                    armazenamento1_C,
                                    armazenamento2_C,
                                    armazenamento3_C,
                                    armazenamento1_C_Data,
                                    armazenamento2_C_Data,
                                    armazenamento3_C_Data,
                                    null,
                                    azure_C,
                                    azure_C_Data,
                                    null,
                                    ftp_C,
                                    ftp_C_Data,
                                    exclusao_azure,
                                    exclusao_ftp,
                                    exclusao_armazenamento1,
                                    exclusao_armazenamento2,
                                    exclusao_armazenamento3,
                                    null,
                                    amazon_C,
                                    amazon_C_Data,
                                    exclusao_amazon,
                                    null,
                                    googleConfirma,
                                    googleConfirmaData,
                                    googleExclusao,
                                    null,
                                    oracleConfirma,
                                    oracleConfirmaData,
                                    oracleExclusao);
        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message);
        }
        catch (GoExceptionOperacional exO)
        {
            throw new GoExceptionOperacional(exO.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Sends operation 'D' with only id set. The 39 nulls fill every remaining argument of
    /// OperacaoAcompanhamento, and the output code is ignored.
    /// </summary>
    public void DeletaAcompanhamento(int id)
    {
        try
        {
            // Three nulls per line, 13 lines: 39 arguments from data_insercao to oracleExclusao.
            // The count must match that signature exactly or the call will not compile.
            OperacaoAcompanhamento('D', id,
                                        null, null, null,
                                        null, null, null,
                                        null, null, null,
                                        null, null, null,
                                        null, null, null,
                                        null, null, null,
                                        null, null, null,
                                        null, null, null,
                                        null, null, null,
                                        null, null, null,
                                        null, null, null,
                                        null, null, null,
                                        null, null, null);
        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message);
        }
        catch (GoExceptionOperacional exO)
        {
            throw new GoExceptionOperacional(exO.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Sets the ocorrencia column of one glbAcompanhaBackup row directly with text SQL instead of a
    /// procedure. It is the flag half of recording an occurrence; the description row is written by
    /// OperacaoOcorrenciaAcompanhamento.
    /// </summary>
    public void SetaOcorrenciaAcompanhamento(int tem_ocorrencia, int id_acompanhamento)
    {
        csDALTelmerix objDALTelmerix = new csDALTelmerix(_StringConexao_Log, "System.Data.SqlClient", false);
        // Both values are ints, so the text holds only digits and an optional minus sign. For
        // example tem_ocorrencia 1 and id_acompanhamento 57 give "Update glbAcompanhaBackup set
        // ocorrencia = 1 where id = 57". An unknown id updates no rows and raises no error from
        // this code.
        String _SQL = "Update glbAcompanhaBackup set ocorrencia = " + tem_ocorrencia.ToString() + " where id = " + id_acompanhamento.ToString();
        DbCommand cmdSetaOcorrenciaAcompanhamento = objDALTelmerix.Cria_Comando(_SQL);
        // Text, unlike the procedure calls above, because _SQL is a complete statement.
        cmdSetaOcorrenciaAcompanhamento.CommandType = CommandType.Text;
        try
        {
            objDALTelmerix.ExecuteNonQuery(ref cmdSetaOcorrenciaAcompanhamento);
        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message);
        }
        catch (GoExceptionOperacional exO)
        {
            throw new GoExceptionOperacional(exO.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            objDALTelmerix = null;
            cmdSetaOcorrenciaAcompanhamento.Dispose();
        }
    }

    /// <summary>
    /// Adds one occurrence description for a database-backup tracking row through
    /// GLBSP_OCORRENCIAS_BACKUP_OPERACAO. Unlike the tracking procedure, it takes no operation code
    /// and has no output.
    /// </summary>
    public void OperacaoOcorrenciaAcompanhamento(int id_acompanha, string descricao, DateTime? data)
    {
        csDALTelmerix objDALTelmerix = new csDALTelmerix(_StringConexao_Log, "System.Data.SqlClient", false);
        DbCommand cmdOperacaoOcorrenciaAcompanhamento;
        DbParameter[] paramOperacaoOcorrenciaAcompanhamento = new DbParameter[3];

        cmdOperacaoOcorrenciaAcompanhamento = objDALTelmerix.Cria_Comando("GLBSP_OCORRENCIAS_BACKUP_OPERACAO");
        cmdOperacaoOcorrenciaAcompanhamento.CommandType = CommandType.StoredProcedure;

        #region Cria parametros
        paramOperacaoOcorrenciaAcompanhamento[0] = objDALTelmerix.Cria_Parametro("@p_id_acompanha");
        paramOperacaoOcorrenciaAcompanhamento[1] = objDALTelmerix.Cria_Parametro("@p_descricao");
        paramOperacaoOcorrenciaAcompanhamento[2] = objDALTelmerix.Cria_Parametro("@p_data");
        #endregion
        #region Define que são nulos
        for (int i = 0; i < paramOperacaoOcorrenciaAcompanhamento.Length; i++)
        {
            paramOperacaoOcorrenciaAcompanhamento[i].IsNullable = true;
        }
        #endregion
        #region Atribui valores
        paramOperacaoOcorrenciaAcompanhamento[0].Value = id_acompanha;
        paramOperacaoOcorrenciaAcompanhamento[1].Value = descricao;
        // A null data is replaced with DateTime.Now, the local clock of the machine running this
        // code, so the stored time comes from the application server rather than the database
        // server.
        paramOperacaoOcorrenciaAcompanhamento[2].Value = data != null ? data : DateTime.Now;
        #endregion
        cmdOperacaoOcorrenciaAcompanhamento.Parameters.AddRange(paramOperacaoOcorrenciaAcompanhamento);

        try
        {
            objDALTelmerix.ExecuteNonQuery(ref cmdOperacaoOcorrenciaAcompanhamento);
        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message);
        }
        catch (GoExceptionOperacional exO)
        {
            throw new GoExceptionOperacional(exO.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            objDALTelmerix = null;
            cmdOperacaoOcorrenciaAcompanhamento.Dispose();
            paramOperacaoOcorrenciaAcompanhamento = null;
        }
    }

    /// <summary>
    /// Shortest list form: a date range only. It forwards nulls for id, pendencia, dias, opcaoImp
    /// and tipoBackup, and cliente takes its default null.
    /// </summary>
    public DataTable ListaAcompanhamento(DateTime? data_inicial, DateTime? data_final)
    {
        try
        {
            // Seven arguments, so this binds to the eight-parameter overload with cliente left at
            // its default, not to the five-argument one.
            return ListaAcompanhamento(data_inicial, data_final, null, null, null, null, null);
        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message);
        }
        catch (GoExceptionOperacional exO)
        {
            throw new GoExceptionOperacional(exO.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Filters by date range, print option and backup type, with id, pendencia and dias sent as
    /// null.
    /// </summary>
    public DataTable ListaAcompanhamento(DateTime? data_inicial, DateTime? data_final, String opcaoImp, int? tipoBackup)
    {
        try
        {
            // Passes an explicit null for cliente, with the same result as the shorter form in the
            // default.
            return ListaAcompanhamento(data_inicial, data_final, null, null, null, opcaoImp, tipoBackup, null);
        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message);
        }
        catch (GoExceptionOperacional exO)
        {
            throw new GoExceptionOperacional(exO.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    public DataTable ListaAcompanhamento(DateTime? data_inicial, DateTime? data_final, String opcaoImp, int? tipoBackup, int? cliente)
    {
        try
        {
            return ListaAcompanhamento(data_inicial, data_final, null, null, null, opcaoImp, tipoBackup, cliente);
        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message);
        }
        catch (GoExceptionOperacional exO)
        {
            throw new GoExceptionOperacional(exO.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Has no try block, so exceptions from the core overload pass through as they were thrown
    /// there. opcaoImp, tipoBackup and cliente go as null.
    /// </summary>
    public DataTable ListaAcompanhamento(DateTime? data_inicial, DateTime? data_final, int? id, bool? pendencia, int? dias)
    {
        return ListaAcompanhamento(data_inicial, data_final, id, pendencia, dias, null, null);
    }

    /// <summary>
    /// Core list query on GLBSP_ACOMPANHA_BACKUP_LISTA with eight optional filters; each null
    /// argument is passed on as the parameter value. cliente is optional, which lets the
    /// seven-argument calls above bind here.
    /// </summary>
    public DataTable ListaAcompanhamento(DateTime? data_inicial, DateTime? data_final, int? id, bool? pendencia, int? dias, String opcaoImp, int? tipoBackup, int? cliente = null)
    {
        DataTable dt = new DataTable();
        csDALTelmerix objDALTelmerix = new csDALTelmerix(_StringConexao_Log, "System.Data.SqlClient", false);
        DbCommand cmdListaAcompanhamento;
        // Eight slots, one per filter, with no output parameter, because the rows come back
        // through ExecuteQuery.
        DbParameter[] paramListaAcompanhamento = new DbParameter[8];

        cmdListaAcompanhamento = objDALTelmerix.Cria_Comando("GLBSP_ACOMPANHA_BACKUP_LISTA");
        cmdListaAcompanhamento.CommandType = CommandType.StoredProcedure;

        #region Cria parametros
        paramListaAcompanhamento[0] = objDALTelmerix.Cria_Parametro("@p_Data_Inicial");
        paramListaAcompanhamento[1] = objDALTelmerix.Cria_Parametro("@p_Data_Final");
        paramListaAcompanhamento[2] = objDALTelmerix.Cria_Parametro("@p_ID");
        paramListaAcompanhamento[3] = objDALTelmerix.Cria_Parametro("@p_Pendentes");
        paramListaAcompanhamento[4] = objDALTelmerix.Cria_Parametro("@p_dias");
        paramListaAcompanhamento[5] = objDALTelmerix.Cria_Parametro("@p_OpcaoImp");
        paramListaAcompanhamento[6] = objDALTelmerix.Cria_Parametro("@p_Tipo");
        paramListaAcompanhamento[7] = objDALTelmerix.Cria_Parametro("@p_Cliente");

        #endregion
        #region Define que são nulos
        for (int i = 0; i < paramListaAcompanhamento.Length; i++)
        {
            paramListaAcompanhamento[i].IsNullable = true;
        }
        #endregion
        #region Atribui valores
        paramListaAcompanhamento[0].Value = data_inicial;
        paramListaAcompanhamento[1].Value = data_final;
        paramListaAcompanhamento[2].Value = id;
        paramListaAcompanhamento[3].Value = pendencia;
        paramListaAcompanhamento[4].Value = dias;
        paramListaAcompanhamento[5].Value = opcaoImp;
        paramListaAcompanhamento[6].Value = tipoBackup;
        paramListaAcompanhamento[7].Value = cliente;
        #endregion
        cmdListaAcompanhamento.Parameters.AddRange(paramListaAcompanhamento);

        try
        {
            // dt is passed by ref and filled by the wrapper. The same table instance is returned,
            // so with no matching rows the result is an empty table, not null.
            objDALTelmerix.ExecuteQuery(ref cmdListaAcompanhamento, ref dt);

            return dt;
        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message);
        }
        catch (GoExceptionOperacional exO)
        {
            throw new GoExceptionOperacional(exO.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Lists the occurrence rows for one tracking id through GLBSP_OCORRENCIAS_BACKUP_LISTA. This
    /// is the read side of OperacaoOcorrenciaAcompanhamento.
    /// </summary>
    public DataTable ListaOcorrenciaAcompanhamento(int id)
    {
        DataTable dt = new DataTable();
        // Reads the log connection string from BaseUtility on each call instead of using
        // _StringConexao_Log. Strings passed to the two-argument constructor therefore do not
        // change where this query runs.
        csDALTelmerix objDALTelmerix = new csDALTelmerix(BaseUtility.Retorna_StringConexao_Log(), "System.Data.SqlClient", false);
        DbCommand cmdListaOcorrenciaAcompanhamento;
        DbParameter[] paramListaOcorrenciaAcompanhamento = new DbParameter[1];

        cmdListaOcorrenciaAcompanhamento = objDALTelmerix.Cria_Comando("GLBSP_OCORRENCIAS_BACKUP_LISTA");
        cmdListaOcorrenciaAcompanhamento.CommandType = CommandType.StoredProcedure;

        #region Cria parametros
        paramListaOcorrenciaAcompanhamento[0] = objDALTelmerix.Cria_Parametro("@p_ID");
        #endregion
        #region Define que são nulos
        for (int i = 0; i < paramListaOcorrenciaAcompanhamento.Length; i++)
        {
            paramListaOcorrenciaAcompanhamento[i].IsNullable = true;
        }
        #endregion
        #region Atribui valores
        paramListaOcorrenciaAcompanhamento[0].Value = id;
        #endregion

        cmdListaOcorrenciaAcompanhamento.Parameters.AddRange(paramListaOcorrenciaAcompanhamento);

        try
        {
            objDALTelmerix.ExecuteQuery(ref cmdListaOcorrenciaAcompanhamento, ref dt);

            return dt;
        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message);
        }
        catch (GoExceptionOperacional exO)
        {
            throw new GoExceptionOperacional(exO.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    #endregion
    #region Backup de documentos
    /// <summary>
    /// Lists document rows from GLBSP_RETORNA_DOCUMENTOS_BACKUP for a given tipo, optionally
    /// limited by dias. It runs on the main connection, not the log one.
    /// </summary>
    public DataTable ListaBackup_ControleDoctos(int tipo, int? dias)
    {
        DataTable dt = new DataTable();
        // _StringConexao, not the log string: document rows live on the main connection, while
        // their tracking rows are written with the log string.
        csDALTelmerix objDALTelmerix = new csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        DbCommand cmdController;
        DbParameter[] parameters = new DbParameter[2];

        cmdController = objDALTelmerix.Cria_Comando("GLBSP_RETORNA_DOCUMENTOS_BACKUP");
        cmdController.CommandType = CommandType.StoredProcedure;

        #region Cria parametros
        parameters[0] = objDALTelmerix.Cria_Parametro("@p_TIPO");
        parameters[1] = objDALTelmerix.Cria_Parametro("@p_DIAS");
        #endregion
        #region Define que são nulos
        for (int i = 0; i < parameters.Length; i++)
        {
            parameters[i].IsNullable = true;
        }
        #endregion
        #region Atribui valores
        // tipo is a non-nullable int, so @p_TIPO always carries a value; only @p_DIAS can be null.
        parameters[0].Value = tipo;
        parameters[1].Value = dias;
        #endregion
        cmdController.Parameters.AddRange(parameters);

        try
        {
            objDALTelmerix.ExecuteQuery(ref cmdController, ref dt);

            return dt;
        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message);
        }
        catch (GoExceptionOperacional exO)
        {
            throw new GoExceptionOperacional(exO.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Updates the local and sent state of one document through GLBSP_DOCUMENTOS_BACKUP_OPERACAO
    /// and links it to a tracking row through id_acompanha. It runs on the main connection.
    /// </summary>
    public void OperacaoBackup_ControleDoctos(decimal id, bool? local, bool? enviado, int id_acompanha)
    {
        csDALTelmerix objDALTelmerix = new csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        DbCommand cmdController;
        DbParameter[] parameters = new DbParameter[4];

        cmdController = objDALTelmerix.Cria_Comando("GLBSP_DOCUMENTOS_BACKUP_OPERACAO");
        cmdController.CommandType = CommandType.StoredProcedure;

        #region Cria parametros
        parameters[0] = objDALTelmerix.Cria_Parametro("@p_ID");
        parameters[1] = objDALTelmerix.Cria_Parametro("@p_local");
        parameters[2] = objDALTelmerix.Cria_Parametro("@p_enviado");
        parameters[3] = objDALTelmerix.Cria_Parametro("@p_id_acompanha");
        #endregion
        #region Define que são nulos
        for (int i = 0; i < parameters.Length; i++)
        {
            parameters[i].IsNullable = true;
        }
        #endregion
        #region Atribui valores
        // The document id is a decimal here, unlike the int ids of the tracking rows, so ids wider
        // than int pass through unchanged.
        parameters[0].Value = id;
        parameters[1].Value = local;
        parameters[2].Value = enviado;
        parameters[3].Value = id_acompanha;
        #endregion
        cmdController.Parameters.AddRange(parameters);

        try
        {
            objDALTelmerix.ExecuteNonQuery(ref cmdController);
        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message);
        }
        catch (GoExceptionOperacional exO)
        {
            throw new GoExceptionOperacional(exO.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            objDALTelmerix = null;
            cmdController.Dispose();
            parameters = null;
        }
    }

    /// <summary>
    /// Core call for the document-backup tracking procedure (GED variant). It carries insert and
    /// delete counts instead of file name, compression and deletion dates. It has no
    /// per-destination confirmation flags for storage, Azure, FTP or Amazon, only their dates;
    /// Google and Oracle keep both the flag and the date.
    /// </summary>
    public int? OperacaoAcompanhamento_ControleDoctos(char tp, int? id,
                                            DateTime? data_insercao,
                                            int? qtde_inclusao,
                                            int? qtde_exclusao,
                                            bool? armazenamento1_S,
                                            bool? armazenamento2_S,
                                            bool? armazenamento3_S,
                                            DateTime? armazenamento1_C_Data,
                                            DateTime? armazenamento2_C_Data,
                                            DateTime? armazenamento3_C_Data,
                                            bool? azure_S,
                                            DateTime? azure_C_Data,
                                            bool? ftp_S,
                                            DateTime? ftp_C_Data,
                                            bool? amazon_S,
                                            DateTime? amazon_C_Data,
                                            bool? googleSolicita,
                                            bool? googleConfirma,
                                            DateTime? googleConfirmaData,
                                            bool? oracleSolicita,
                                            bool? oracleConfirma,
                                            DateTime? oracleConfirmaData)
    {
        // Same log connection as the database-backup tracking, but a different procedure and table
        // group (the _ged suffix in the text UPDATE further down).
        csDALTelmerix objDALTelmerix = new csDALTelmerix(_StringConexao_Log, "System.Data.SqlClient", false);
        DbCommand cmdOperacaoAcompanhamento;
        // 24 slots: 23 method arguments plus the output @P_CODIGOOUT at index 17.
        DbParameter[] paramOperacaoAcompanhamento = new DbParameter[24];
        int? _output = null;

        // The procedure name selects the document variant; the parameter names overlap with the
        // database variant, but the set of parameters is smaller.
        cmdOperacaoAcompanhamento = objDALTelmerix.Cria_Comando("GLBSP_ACOMPANHA_BACKUP_GED_OPERACAO");
        cmdOperacaoAcompanhamento.CommandType = CommandType.StoredProcedure;

        #region Cria parametros
        paramOperacaoAcompanhamento[0] = objDALTelmerix.Cria_Parametro("@p_Operacao");
        paramOperacaoAcompanhamento[1] = objDALTelmerix.Cria_Parametro("@p_Id");
        paramOperacaoAcompanhamento[2] = objDALTelmerix.Cria_Parametro("@p_Data");
        paramOperacaoAcompanhamento[3] = objDALTelmerix.Cria_Parametro("@p_qtde_inclusao");
        paramOperacaoAcompanhamento[4] = objDALTelmerix.Cria_Parametro("@p_qtde_exclusao");
        paramOperacaoAcompanhamento[5] = objDALTelmerix.Cria_Parametro("@p_Armazenamento1_S");
        paramOperacaoAcompanhamento[6] = objDALTelmerix.Cria_Parametro("@p_Armazenamento2_S");
        paramOperacaoAcompanhamento[7] = objDALTelmerix.Cria_Parametro("@p_Armazenamento3_S");
        paramOperacaoAcompanhamento[8] = objDALTelmerix.Cria_Parametro("@p_Armazenamento1_C_Data");
        paramOperacaoAcompanhamento[9] = objDALTelmerix.Cria_Parametro("@p_Armazenamento2_C_Data");
        paramOperacaoAcompanhamento[10] = objDALTelmerix.Cria_Parametro("@p_Armazenamento3_C_Data");
        paramOperacaoAcompanhamento[11] = objDALTelmerix.Cria_Parametro("@p_Azure_S");
        paramOperacaoAcompanhamento[12] = objDALTelmerix.Cria_Parametro("@p_Ftp_S");
        paramOperacaoAcompanhamento[13] = objDALTelmerix.Cria_Parametro("@p_Azure_C_Data");
        paramOperacaoAcompanhamento[14] = objDALTelmerix.Cria_Parametro("@p_Ftp_C_Data");
        paramOperacaoAcompanhamento[15] = objDALTelmerix.Cria_Parametro("@p_Amazon_S");
        paramOperacaoAcompanhamento[16] = objDALTelmerix.Cria_Parametro("@p_Amazon_C_Data");
        // The output sits at index 17, between the Amazon and Google parameters. The assignment at
        // index 17 and the read after execution use this same index.
        paramOperacaoAcompanhamento[17] = objDALTelmerix.Cria_Parametro("@P_CODIGOOUT");
        paramOperacaoAcompanhamento[18] = objDALTelmerix.Cria_Parametro("@p_GoogleSolicita");
        paramOperacaoAcompanhamento[19] = objDALTelmerix.Cria_Parametro("@p_GoogleConfirma");
        paramOperacaoAcompanhamento[20] = objDALTelmerix.Cria_Parametro("@p_GoogleConfirmaData");
        paramOperacaoAcompanhamento[21] = objDALTelmerix.Cria_Parametro("@p_OracleSolicita");
        paramOperacaoAcompanhamento[22] = objDALTelmerix.Cria_Parametro("@p_OracleConfirma");
        paramOperacaoAcompanhamento[23] = objDALTelmerix.Cria_Parametro("@p_OracleConfirmaData");
        #endregion
        #region Define que são nulos
        for (int i = 0; i < paramOperacaoAcompanhamento.Length; i++)
        {
            paramOperacaoAcompanhamento[i].IsNullable = true;
        }
        #endregion
        #region Atribui valores
        paramOperacaoAcompanhamento[0].Value = tp;
        paramOperacaoAcompanhamento[1].Value = id;
        paramOperacaoAcompanhamento[2].Value = data_insercao;
        paramOperacaoAcompanhamento[3].Value = qtde_inclusao;
        paramOperacaoAcompanhamento[4].Value = qtde_exclusao;
        paramOperacaoAcompanhamento[5].Value = armazenamento1_S;
        paramOperacaoAcompanhamento[6].Value = armazenamento2_S;
        paramOperacaoAcompanhamento[7].Value = armazenamento3_S;
        paramOperacaoAcompanhamento[8].Value = armazenamento1_C_Data;
        paramOperacaoAcompanhamento[9].Value = armazenamento2_C_Data;
        paramOperacaoAcompanhamento[10].Value = armazenamento3_C_Data;
        paramOperacaoAcompanhamento[11].Value = azure_S;
        paramOperacaoAcompanhamento[12].Value = ftp_S;
        paramOperacaoAcompanhamento[13].Value = azure_C_Data;
        paramOperacaoAcompanhamento[14].Value = ftp_C_Data;
        paramOperacaoAcompanhamento[15].Value = amazon_S;
        paramOperacaoAcompanhamento[16].Value = amazon_C_Data;
        // Index 17 has no Value; the procedure fills it, and it is read back after
        // ExecuteNonQuery.
        paramOperacaoAcompanhamento[17].Direction = System.Data.ParameterDirection.Output;
        paramOperacaoAcompanhamento[17].DbType = System.Data.DbType.Int32;
        paramOperacaoAcompanhamento[18].Value = googleSolicita;
        paramOperacaoAcompanhamento[19].Value = googleConfirma;
        paramOperacaoAcompanhamento[20].Value = googleConfirmaData;
        paramOperacaoAcompanhamento[21].Value = oracleSolicita;
        paramOperacaoAcompanhamento[22].Value = oracleConfirma;
        paramOperacaoAcompanhamento[23].Value = oracleConfirmaData;
        #endregion
        cmdOperacaoAcompanhamento.Parameters.AddRange(paramOperacaoAcompanhamento);

        try
        {
            objDALTelmerix.ExecuteNonQuery(ref cmdOperacaoAcompanhamento);

            // The same DBNull guard as in the database variant, at index 17 here.
            if (!Convert.IsDBNull(paramOperacaoAcompanhamento[17].Value))
            {
                _output = Convert.ToInt32(paramOperacaoAcompanhamento[17].Value);
            }

            return _output;
        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message);
        }
        catch (GoExceptionOperacional exO)
        {
            throw new GoExceptionOperacional(exO.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            objDALTelmerix = null;
            cmdOperacaoAcompanhamento.Dispose();
            paramOperacaoAcompanhamento = null;
        }
    }

    /// <summary>
    /// Starts document-backup tracking with operation 'I'. Counts are required ints, and the
    /// request flags and data_insercao are optional; every confirmation date and confirmation flag
    /// goes as null.
    /// </summary>
    public int InsereAcompanhamento_ControleDoctos(
                                                    DateTime? data_insercao,
                                                    int qtde_inclusao,
                                                    int qtde_exclusao,
                                                    bool? armazenamento1_S,
                                                    bool? armazenamento2_S,
                                                    bool? armazenamento3_S,
                                                    bool? azure_S,
                                                    bool? ftp_S,
                                                    bool? amazon_S,
                                                    bool? googleSolicita,
                                                    bool? oracleSolicita
        )
    {
        try
        {
            // The nullable result is converted with Convert.ToInt32(object), so a DBNull output
            // comes back as 0. Positionally, the nulls after armazenamento3_S fill the three
            // storage confirmation dates.
            return Convert.ToInt32(OperacaoAcompanhamento_ControleDoctos('I', null,
                                                                                data_insercao,
                                                                                qtde_inclusao,
                                                                                qtde_exclusao,
                                                                                armazenamento1_S,
                                                                                armazenamento2_S,
                                                                                armazenamento3_S,
                                                                                null,
                                                                                null,
                                                                                null,
                                                                                azure_S,
                                                                                null,
                                                                                ftp_S,
                                                                                null,
                                                                                amazon_S,
                                                                                null,
                                                                                 googleSolicita,
                                                                                 null,
                                                                                 null,
                                                                                 oracleSolicita,
                                                                                 null,
                                                                                 null
                                                                                ));
        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message);
        }
        catch (GoExceptionOperacional exO)
        {
            throw new GoExceptionOperacional(exO.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Update with operation 'U' that sends only counts and confirmation dates. Every request flag
    /// and both confirmation flags (Google, Oracle) are null. id is int?, so a null id reaches the
    /// procedure as a null value.
    /// </summary>
    public void AtualizaAcompanhamento_ControleDoctos(int? id,
                                        int? qtde_inclusao,
                                        int? qtde_exclusao,
                                        DateTime? armazenamento1_C_Data,
                                        DateTime? armazenamento2_C_Data,
                                        DateTime? armazenamento3_C_Data,
                                        DateTime? azure_C_Data,
                                        DateTime? ftp_C_Data,
                                        DateTime? amazon_C_Data,
                                        DateTime? googleConfirmaData,
                                        DateTime? oracleConfirmaData)
    {
        try
        {
            // The result is ignored. The null after oracleSolicita's position is oracleConfirma,
            // and only oracleConfirmaData carries a value in the Oracle group.
            OperacaoAcompanhamento_ControleDoctos('U', id,
                                        null,
                                        qtde_inclusao,
                                        qtde_exclusao,
                                        null,
                                        null,
                                        null,
                                        armazenamento1_C_Data,
                                        armazenamento2_C_Data,
                                        armazenamento3_C_Data,
                                        null,
                                        azure_C_Data,
                                        null,
                                        ftp_C_Data,
                                        null,
                                        amazon_C_Data,
                                        null,
                                        null,
                                        googleConfirmaData,
                                        null,
                                        null,
                                        oracleConfirmaData);
        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message);
        }
        catch (GoExceptionOperacional exO)
        {
            throw new GoExceptionOperacional(exO.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Sends operation 'D' for one document-tracking id, with every other argument null.
    /// </summary>
    public void DeletaAcompanhamento_ControleDoctos(int id)
    {
        try
        {
            // Seven lines of three nulls: 21 arguments, from data_insercao to oracleConfirmaData.
            // The count must stay equal to that signature.
            OperacaoAcompanhamento_ControleDoctos('D', id,
                                        null, null, null,
                                        null, null, null,
                                        null, null, null,
                                        null, null, null,
                                        null, null, null,
                                        null, null, null,
                                        null, null, null);
        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message);
        }
        catch (GoExceptionOperacional exO)
        {
            throw new GoExceptionOperacional(exO.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Sets the ocorrencia flag on glbAcompanhaBackup_ged, the document-tracking table, in the same
    /// way as the database-backup flag method.
    /// </summary>
    public void SetaOcorrenciaAcompanhamento_ControleDoctos(int tem_ocorrencia, int id_acompanhamento)
    {
        csDALTelmerix objDALTelmerix = new csDALTelmerix(_StringConexao_Log, "System.Data.SqlClient", false);
        // For example, 0 and 12 give "Update glbAcompanhaBackup_ged set ocorrencia = 0 where id =
        // 12".
        String _SQL = "Update glbAcompanhaBackup_ged set ocorrencia = " + tem_ocorrencia.ToString() + " where id = " + id_acompanhamento.ToString();
        DbCommand cmdSetaOcorrenciaAcompanhamento = objDALTelmerix.Cria_Comando(_SQL);
        cmdSetaOcorrenciaAcompanhamento.CommandType = CommandType.Text;
        try
        {
            objDALTelmerix.ExecuteNonQuery(ref cmdSetaOcorrenciaAcompanhamento);
        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message);
        }
        catch (GoExceptionOperacional exO)
        {
            throw new GoExceptionOperacional(exO.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            objDALTelmerix = null;
            cmdSetaOcorrenciaAcompanhamento.Dispose();
        }
    }

    /// <summary>
    /// Adds an occurrence description for a document-tracking row through
    /// GLBSP_OCORRENCIAS_BACKUP_GED_OPERACAO.
    /// </summary>
    public void OperacaoOcorrenciaAcompanhamento_ControleDoctos(int id_acompanha, string descricao, DateTime? data)
    {
        csDALTelmerix objDALTelmerix = new csDALTelmerix(_StringConexao_Log, "System.Data.SqlClient", false);
        DbCommand cmdOperacaoOcorrenciaAcompanhamento;
        DbParameter[] paramOperacaoOcorrenciaAcompanhamento = new DbParameter[3];

        cmdOperacaoOcorrenciaAcompanhamento = objDALTelmerix.Cria_Comando("GLBSP_OCORRENCIAS_BACKUP_GED_OPERACAO");
        cmdOperacaoOcorrenciaAcompanhamento.CommandType = CommandType.StoredProcedure;

        #region Cria parametros
        paramOperacaoOcorrenciaAcompanhamento[0] = objDALTelmerix.Cria_Parametro("@p_id_acompanha");
        paramOperacaoOcorrenciaAcompanhamento[1] = objDALTelmerix.Cria_Parametro("@p_descricao");
        paramOperacaoOcorrenciaAcompanhamento[2] = objDALTelmerix.Cria_Parametro("@p_data");
        #endregion
        #region Define que são nulos
        for (int i = 0; i < paramOperacaoOcorrenciaAcompanhamento.Length; i++)
        {
            paramOperacaoOcorrenciaAcompanhamento[i].IsNullable = true;
        }
        #endregion
        #region Atribui valores
        paramOperacaoOcorrenciaAcompanhamento[0].Value = id_acompanha;
        paramOperacaoOcorrenciaAcompanhamento[1].Value = descricao;
        // A null date falls back to DateTime.Now, as in the database variant.
        paramOperacaoOcorrenciaAcompanhamento[2].Value = data != null ? data : DateTime.Now;
        #endregion
        cmdOperacaoOcorrenciaAcompanhamento.Parameters.AddRange(paramOperacaoOcorrenciaAcompanhamento);

        try
        {
            objDALTelmerix.ExecuteNonQuery(ref cmdOperacaoOcorrenciaAcompanhamento);
        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message);
        }
        catch (GoExceptionOperacional exO)
        {
            throw new GoExceptionOperacional(exO.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            objDALTelmerix = null;
            cmdOperacaoOcorrenciaAcompanhamento.Dispose();
            paramOperacaoOcorrenciaAcompanhamento = null;
        }
    }

    /// <summary>
    /// Date range only; id, pendencia and opcaoImp go as null.
    /// </summary>
    public DataTable ListaAcompanhamentoDoctos(DateTime? data_inicial, DateTime? data_final)
    {
        try
        {
            return ListaAcompanhamentoDoctos(data_inicial, data_final, null, null, null);
        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message);
        }
        catch (GoExceptionOperacional exO)
        {
            throw new GoExceptionOperacional(exO.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Date range plus print option; id and pendencia go as null.
    /// </summary>
    public DataTable ListaAcompanhamentoDoctos(DateTime? data_inicial, DateTime? data_final, String opcaoImp)
    {
        try
        {
            return ListaAcompanhamentoDoctos(data_inicial, data_final, null, null, opcaoImp);
        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message);
        }
        catch (GoExceptionOperacional exO)
        {
            throw new GoExceptionOperacional(exO.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Core document-tracking list on GLBSP_ACOMPANHA_BACKUP_GED_LISTA. Unlike the database list,
    /// it has no dias, tipo or client filter.
    /// </summary>
    public DataTable ListaAcompanhamentoDoctos(DateTime? data_inicial, DateTime? data_final, int? id, bool? pendencia, string opcaoImp)
    {
        DataTable dt = new DataTable();
        csDALTelmerix objDALTelmerix = new csDALTelmerix(_StringConexao_Log, "System.Data.SqlClient", false);
        DbCommand cmdListaAcompanhamento;
        // Five slots, one per argument, in the order the argument list uses.
        DbParameter[] paramListaAcompanhamento = new DbParameter[5];

        cmdListaAcompanhamento = objDALTelmerix.Cria_Comando("GLBSP_ACOMPANHA_BACKUP_GED_LISTA");
        cmdListaAcompanhamento.CommandType = CommandType.StoredProcedure;

        #region Cria parametros
        paramListaAcompanhamento[0] = objDALTelmerix.Cria_Parametro("@p_Data_Inicial");
        paramListaAcompanhamento[1] = objDALTelmerix.Cria_Parametro("@p_Data_Final");
        paramListaAcompanhamento[2] = objDALTelmerix.Cria_Parametro("@p_ID");
        paramListaAcompanhamento[3] = objDALTelmerix.Cria_Parametro("@p_Pendentes");
        paramListaAcompanhamento[4] = objDALTelmerix.Cria_Parametro("@p_OpcaoImp");
        #endregion
        #region Define que são nulos
        for (int i = 0; i < paramListaAcompanhamento.Length; i++)
        {
            paramListaAcompanhamento[i].IsNullable = true;
        }
        #endregion
        #region Atribui valores
        paramListaAcompanhamento[0].Value = data_inicial;
        paramListaAcompanhamento[1].Value = data_final;
        paramListaAcompanhamento[2].Value = id;
        paramListaAcompanhamento[3].Value = pendencia;
        paramListaAcompanhamento[4].Value = opcaoImp;
        #endregion
        cmdListaAcompanhamento.Parameters.AddRange(paramListaAcompanhamento);

        try
        {
            // The same ref-filled DataTable as the other lists; an empty result is an empty table.
            objDALTelmerix.ExecuteQuery(ref cmdListaAcompanhamento, ref dt);

            return dt;
        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message);
        }
        catch (GoExceptionOperacional exO)
        {
            throw new GoExceptionOperacional(exO.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Lists the occurrences of one document-tracking id through
    /// GLBSP_OCORRENCIAS_BACKUP_GED_LISTA.
    /// </summary>
    public DataTable ListaOcorrenciaAcompanhamentoDoctos(int id)
    {
        DataTable dt = new DataTable();
        // Like ListaOcorrenciaAcompanhamento, it takes the connection string from BaseUtility, not
        // from the instance field.
        csDALTelmerix objDALTelmerix = new csDALTelmerix(BaseUtility.Retorna_StringConexao_Log(), "System.Data.SqlClient", false);
        DbCommand cmdListaOcorrenciaAcompanhamento;
        DbParameter[] paramListaOcorrenciaAcompanhamento = new DbParameter[1];
        cmdListaOcorrenciaAcompanhamento = objDALTelmerix.Cria_Comando("GLBSP_OCORRENCIAS_BACKUP_GED_LISTA");
        cmdListaOcorrenciaAcompanhamento.CommandType = CommandType.StoredProcedure;
        #region Cria parametros
        paramListaOcorrenciaAcompanhamento[0] = objDALTelmerix.Cria_Parametro("@p_ID");
        #endregion
        #region Define que são nulos
        for (int i = 0; i < paramListaOcorrenciaAcompanhamento.Length; i++)
        {
            paramListaOcorrenciaAcompanhamento[i].IsNullable = true;
        }
        #endregion
        #region Atribui valores
        paramListaOcorrenciaAcompanhamento[0].Value = id;
        #endregion
        cmdListaOcorrenciaAcompanhamento.Parameters.AddRange(paramListaOcorrenciaAcompanhamento);
        try
        {
            objDALTelmerix.ExecuteQuery(ref cmdListaOcorrenciaAcompanhamento, ref dt);
            return dt;
        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message);
        }
        catch (GoExceptionOperacional exO)
        {
            throw new GoExceptionOperacional(exO.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    #endregion
    #region Backup de arquivo
    /// <summary>
    /// Core call for file-backup tracking through GLBSP_ACOMPANHA_BACKUP_ARQUIVO_OPERACAO. It has
    /// the same columns as the database variant, without nomeBanco, and adds a required tipoArquivo
    /// and an optional quantidade in place of tipo.
    /// </summary>
    public int? OperacaoAcompanhamentoArquivo(char tp,
                                            int? id,
                                            DateTime? data_insercao,
                                            String nomeArquivo,
                                            bool? armazenamento1_S,
                                            bool? armazenamento2_S,
                                            bool? armazenamento3_S,
                                            bool? armazenamento1_C,
                                            bool? armazenamento2_C,
                                            bool? armazenamento3_C,
                                            DateTime? armazenamento1_C_Data,
                                            DateTime? armazenamento2_C_Data,
                                            DateTime? armazenamento3_C_Data,
                                            bool? azure_S,
                                            bool? azure_C,
                                            DateTime? azure_C_Data,
                                            bool? ftp_S,
                                            bool? ftp_C,
                                            DateTime? ftp_C_Data,
                                            bool? compactacao,
                                            string senhaCompacta,
                                            string tamanhoArquivo,
                                            DateTime? exclusao_azure,
                                            DateTime? exclusao_ftp,
                                            DateTime? exclusao_armazenamento1,
                                            DateTime? exclusao_armazenamento2,
                                            DateTime? exclusao_armazenamento3,
                                            bool? amazon_S,
                                            bool? amazon_C,
                                            DateTime? amazon_C_Data,
                                            DateTime? exclusao_amazon,
                                            Int32 tipoArquivo,
                                            int? quantidade,
                                            bool? googleSolicita,
                                            bool? googleConfirma,
                                            DateTime? googleConfirmaData,
                                            DateTime? googleExclusao,
                                            bool? oracleSolicita,
                                            bool? oracleConfirma,
                                            DateTime? oracleConfirmaData,
                                            DateTime? oracleExclusao)
    {
        csDALTelmerix objDALTelmerix = new csDALTelmerix(_StringConexao_Log, "System.Data.SqlClient", false);
        DbCommand cmdOperacaoAcompanhamento;
        // 42 slots: 41 method arguments plus the output. Removing nomeBanco and adding quantidade
        // keeps the total equal to the database variant, but indexes from 4 onward shift down by
        // one.
        DbParameter[] paramOperacaoAcompanhamento = new DbParameter[42];
        int? _output = null;

        cmdOperacaoAcompanhamento = objDALTelmerix.Cria_Comando("GLBSP_ACOMPANHA_BACKUP_ARQUIVO_OPERACAO");
        cmdOperacaoAcompanhamento.CommandType = CommandType.StoredProcedure;

        #region Cria parametros
        paramOperacaoAcompanhamento[0] = objDALTelmerix.Cria_Parametro("@p_Operacao");
        paramOperacaoAcompanhamento[1] = objDALTelmerix.Cria_Parametro("@p_Id");
        paramOperacaoAcompanhamento[2] = objDALTelmerix.Cria_Parametro("@p_Data");
        // From here on each index is one lower than in OperacaoAcompanhamento, because no
        // @p_NomeBanco exists: Armazenamento1_S is index 4 here and index 5 there.
        paramOperacaoAcompanhamento[3] = objDALTelmerix.Cria_Parametro("@p_NomeArquivo");
        paramOperacaoAcompanhamento[4] = objDALTelmerix.Cria_Parametro("@p_Armazenamento1_S");
        paramOperacaoAcompanhamento[5] = objDALTelmerix.Cria_Parametro("@p_Armazenamento2_S");
        paramOperacaoAcompanhamento[6] = objDALTelmerix.Cria_Parametro("@p_Armazenamento3_S");
        paramOperacaoAcompanhamento[7] = objDALTelmerix.Cria_Parametro("@p_Armazenamento1_C");
        paramOperacaoAcompanhamento[8] = objDALTelmerix.Cria_Parametro("@p_Armazenamento2_C");
        paramOperacaoAcompanhamento[9] = objDALTelmerix.Cria_Parametro("@p_Armazenamento3_C");
        paramOperacaoAcompanhamento[10] = objDALTelmerix.Cria_Parametro("@p_Armazenamento1_C_Data");
        paramOperacaoAcompanhamento[11] = objDALTelmerix.Cria_Parametro("@p_Armazenamento2_C_Data");
        paramOperacaoAcompanhamento[12] = objDALTelmerix.Cria_Parametro("@p_Armazenamento3_C_Data");
        paramOperacaoAcompanhamento[13] = objDALTelmerix.Cria_Parametro("@p_Azure_S");
        paramOperacaoAcompanhamento[14] = objDALTelmerix.Cria_Parametro("@p_Ftp_S");
        paramOperacaoAcompanhamento[15] = objDALTelmerix.Cria_Parametro("@p_Azure_C");
        paramOperacaoAcompanhamento[16] = objDALTelmerix.Cria_Parametro("@p_Ftp_C");
        paramOperacaoAcompanhamento[17] = objDALTelmerix.Cria_Parametro("@p_Azure_C_Data");
        paramOperacaoAcompanhamento[18] = objDALTelmerix.Cria_Parametro("@p_Ftp_C_Data");
        paramOperacaoAcompanhamento[19] = objDALTelmerix.Cria_Parametro("@p_Compactacao");
        paramOperacaoAcompanhamento[20] = objDALTelmerix.Cria_Parametro("@p_SenhaCompactacao");
        paramOperacaoAcompanhamento[21] = objDALTelmerix.Cria_Parametro("@p_TamanhoArquivo");
        paramOperacaoAcompanhamento[22] = objDALTelmerix.Cria_Parametro("@p_Exclusao_Azure");
        paramOperacaoAcompanhamento[23] = objDALTelmerix.Cria_Parametro("@p_Exclusao_Ftp");
        paramOperacaoAcompanhamento[24] = objDALTelmerix.Cria_Parametro("@p_Exclusao_Armazenamento1");
        paramOperacaoAcompanhamento[25] = objDALTelmerix.Cria_Parametro("@p_Exclusao_Armazenamento2");
        paramOperacaoAcompanhamento[26] = objDALTelmerix.Cria_Parametro("@p_Exclusao_Armazenamento3");
        paramOperacaoAcompanhamento[27] = objDALTelmerix.Cria_Parametro("@p_Amazon_S");
        paramOperacaoAcompanhamento[28] = objDALTelmerix.Cria_Parametro("@p_Amazon_C");
        paramOperacaoAcompanhamento[29] = objDALTelmerix.Cria_Parametro("@p_Amazon_C_Data");
        paramOperacaoAcompanhamento[30] = objDALTelmerix.Cria_Parametro("@p_Exclusao_Amazon");
        // The output is at index 31, one earlier than in the database variant, because of the
        // missing nomeBanco slot.
        paramOperacaoAcompanhamento[31] = objDALTelmerix.Cria_Parametro("@P_CODIGOOUT");
        // @P_TipoArquivo is filled from a non-nullable Int32, so every operation, delete included,
        // sends a file type. The wrappers below require it for that reason.
        paramOperacaoAcompanhamento[32] = objDALTelmerix.Cria_Parametro("@P_TipoArquivo");
        paramOperacaoAcompanhamento[33] = objDALTelmerix.Cria_Parametro("@P_Quantidade");
        paramOperacaoAcompanhamento[34] = objDALTelmerix.Cria_Parametro("@p_GoogleSolicita");
        paramOperacaoAcompanhamento[35] = objDALTelmerix.Cria_Parametro("@p_GoogleConfirma");
        paramOperacaoAcompanhamento[36] = objDALTelmerix.Cria_Parametro("@p_GoogleConfirmaData");
        paramOperacaoAcompanhamento[37] = objDALTelmerix.Cria_Parametro("@p_GoogleExclusao");
        paramOperacaoAcompanhamento[38] = objDALTelmerix.Cria_Parametro("@p_OracleSolicita");
        paramOperacaoAcompanhamento[39] = objDALTelmerix.Cria_Parametro("@p_OracleConfirma");
        paramOperacaoAcompanhamento[40] = objDALTelmerix.Cria_Parametro("@p_OracleConfirmaData");
        paramOperacaoAcompanhamento[41] = objDALTelmerix.Cria_Parametro("@p_OracleExclusao");
        #endregion
        #region Define que são nulos
        for (int i = 0; i < paramOperacaoAcompanhamento.Length; i++)
        {
            paramOperacaoAcompanhamento[i].IsNullable = true;
        }
        #endregion
        #region Atribui valores
        paramOperacaoAcompanhamento[0].Value = tp;
        paramOperacaoAcompanhamento[1].Value = id;
        paramOperacaoAcompanhamento[2].Value = data_insercao;
        paramOperacaoAcompanhamento[3].Value = nomeArquivo;
        paramOperacaoAcompanhamento[4].Value = armazenamento1_S;
        paramOperacaoAcompanhamento[5].Value = armazenamento2_S;
        paramOperacaoAcompanhamento[6].Value = armazenamento3_S;
        paramOperacaoAcompanhamento[7].Value = armazenamento1_C;
        paramOperacaoAcompanhamento[8].Value = armazenamento2_C;
        paramOperacaoAcompanhamento[9].Value = armazenamento3_C;
        paramOperacaoAcompanhamento[10].Value = armazenamento1_C_Data;
        paramOperacaoAcompanhamento[11].Value = armazenamento2_C_Data;
        paramOperacaoAcompanhamento[12].Value = armazenamento3_C_Data;
        paramOperacaoAcompanhamento[13].Value = azure_S;
        paramOperacaoAcompanhamento[14].Value = ftp_S;
        paramOperacaoAcompanhamento[15].Value = azure_C;
        paramOperacaoAcompanhamento[16].Value = ftp_C;
        paramOperacaoAcompanhamento[17].Value = azure_C_Data;
        paramOperacaoAcompanhamento[18].Value = ftp_C_Data;
        paramOperacaoAcompanhamento[19].Value = compactacao;
        paramOperacaoAcompanhamento[20].Value = senhaCompacta;
        paramOperacaoAcompanhamento[21].Value = tamanhoArquivo;
        paramOperacaoAcompanhamento[22].Value = exclusao_azure;
        paramOperacaoAcompanhamento[23].Value = exclusao_ftp;
        paramOperacaoAcompanhamento[24].Value = exclusao_armazenamento1;
        paramOperacaoAcompanhamento[25].Value = exclusao_armazenamento2;
        paramOperacaoAcompanhamento[26].Value = exclusao_armazenamento3;
        paramOperacaoAcompanhamento[27].Value = amazon_S;
        paramOperacaoAcompanhamento[28].Value = amazon_C;
        paramOperacaoAcompanhamento[29].Value = amazon_C_Data;
        paramOperacaoAcompanhamento[30].Value = exclusao_amazon;
        // The output direction and Int32 type are set on index 31; no Value is given.
        paramOperacaoAcompanhamento[31].Direction = System.Data.ParameterDirection.Output;
        paramOperacaoAcompanhamento[31].DbType = System.Data.DbType.Int32;
        paramOperacaoAcompanhamento[32].Value = tipoArquivo;
        paramOperacaoAcompanhamento[33].Value = quantidade;
        paramOperacaoAcompanhamento[34].Value = googleSolicita;
        paramOperacaoAcompanhamento[35].Value = googleConfirma;
        paramOperacaoAcompanhamento[36].Value = googleConfirmaData;
        paramOperacaoAcompanhamento[37].Value = googleExclusao;
        paramOperacaoAcompanhamento[38].Value = oracleSolicita;
        paramOperacaoAcompanhamento[39].Value = oracleConfirma;
        paramOperacaoAcompanhamento[40].Value = oracleConfirmaData;
        paramOperacaoAcompanhamento[41].Value = oracleExclusao;
        #endregion
        cmdOperacaoAcompanhamento.Parameters.AddRange(paramOperacaoAcompanhamento);

        try
        {
            objDALTelmerix.ExecuteNonQuery(ref cmdOperacaoAcompanhamento);

            // Reads index 31; DBNull leaves the result null.
            if (!Convert.IsDBNull(paramOperacaoAcompanhamento[31].Value))
            {
                _output = Convert.ToInt32(paramOperacaoAcompanhamento[31].Value);
            }

            return _output;
        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message);
        }
        catch (GoExceptionOperacional exO)
        {
            throw new GoExceptionOperacional(exO.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            objDALTelmerix = null;
            cmdOperacaoAcompanhamento.Dispose();
            paramOperacaoAcompanhamento = null;
        }
    }

    /// <summary>
    /// Starts file-backup tracking with operation 'I'. Several flags are non-nullable bool here, so
    /// storage, FTP, Azure, Google and Oracle requests always carry true or false, while amazon_S
    /// and compactacao may be null.
    /// </summary>
    public int InsereAcompanhamentoArquivo(DateTime data_insercao,
                                    string nomeArquivo,
                                    bool armazenamento1_S,
                                    bool armazenamento2_S,
                                    bool armazenamento3_S,
                                    bool ftp_S,
                                    bool azure_S,
                                    string tamanhoArquivo,
                                    bool? compactacao,
                                    string senhaCompacta,
                                    bool? amazon_S,
                                    int tipoArquivo,
                                    int? quantidade,
                                    bool googleSolicita,
                                    bool oracleSolicita)
    {
        try
        {
            // A DBNull output becomes 0 through Convert.ToInt32(object). tipoArquivo and
            // quantidade fill the two slots right after the Amazon deletion date.
            return Convert.ToInt32(OperacaoAcompanhamentoArquivo('I', null,
                                                                   data_insercao,
                                                                   nomeArquivo,
                                                                   armazenamento1_S,
                                                                   armazenamento2_S,
                                                                   armazenamento3_S,
                                                                   null,
                                                                   null,
                                                                   null,
                                                                   null,
                                                                   null,
                                                                   null,
                                                                   azure_S,
                                                                   null,
                                                                   null,
                                                                   ftp_S,
                                                                   null,
                                                                   null,
                                                                   compactacao,
                                                                   senhaCompacta,
                                                                   tamanhoArquivo,
                                                                   null,
                                                                   null,
                                                                   null,
                                                                   null,
                                                                   null,
                                                                   amazon_S,
                                                                   null,
                                                                   null,
                                                                   null,
                                                                   tipoArquivo,
                                                                   quantidade,
                                                                   googleSolicita,
                                                                   null,
                                                                   null,
                                                                   null,
                                                                   oracleSolicita,
                                                                   null,
                                                                   null,
                                                                   null));
        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message);
        }
        catch (GoExceptionOperacional exO)
        {
            throw new GoExceptionOperacional(exO.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Full update with operation 'U' for one file-tracking row. data_insercao, nomeArquivo,
    /// compression, password, size and quantidade always go as null, and tipoArquivo is always
    /// sent.
    /// </summary>
    public void AtualizaAcompanhamentoArquivo(int id,
                                        bool? armazenamento1_S,
                                        bool? armazenamento2_S,
                                        bool? armazenamento3_S,
                                        bool? armazenamento1_C,
                                        bool? armazenamento2_C,
                                        bool? armazenamento3_C,
                                        DateTime? armazenamento1_C_Data,
                                        DateTime? armazenamento2_C_Data,
                                        DateTime? armazenamento3_C_Data,
                                        bool? azure_S,
                                        bool? azure_C,
                                        DateTime? azure_C_Data,
                                        bool? ftp_S,
                                        bool? ftp_C,
                                        DateTime? ftp_C_Data,
                                        DateTime? exclusao_azure,
                                        DateTime? exclusao_ftp,
                                        DateTime? exclusao_armazenamento1,
                                        DateTime? exclusao_armazenamento2,
                                        DateTime? exclusao_armazenamento3,
                                        bool? amazon_S,
                                        bool? amazon_C,
                                        DateTime? amazon_C_Data,
                                        DateTime? exclusao_amazon,
                                        int tipoArquivo,
                                        bool? googleSolicita,
                                        bool? googleConfirma,
                                        DateTime? googleConfirmaData,
                                        DateTime? googleExclusao,
                                        bool? oracleSolicita,
                                        bool? oracleConfirma,
                                        DateTime? oracleConfirmaData,
                                        DateTime? oracleExclusao)
    {
        try
        {
            // Positionally, the two nulls after id are data_insercao and nomeArquivo, the three
            // after ftp_C_Data are compactacao, senhaCompacta and tamanhoArquivo, and the null
            // after tipoArquivo is quantidade.
            OperacaoAcompanhamentoArquivo('U', id,
                                        null,
                                        null,
                                        armazenamento1_S,
                                        armazenamento2_S,
                                        armazenamento3_S,
                                        armazenamento1_C,
                                        armazenamento2_C,
                                        armazenamento3_C,
                                        armazenamento1_C_Data,
                                        armazenamento2_C_Data,
                                        armazenamento3_C_Data,
                                        azure_S,
                                        azure_C,
                                        azure_C_Data,
                                        ftp_S,
                                        ftp_C,
                                        ftp_C_Data,
                                        null,
                                        null,
                                        null,
                                        exclusao_azure,
                                        exclusao_ftp,
                                        exclusao_armazenamento1,
                                        exclusao_armazenamento2,
                                        exclusao_armazenamento3,
                                        amazon_S,
                                        amazon_C,
                                        amazon_C_Data,
                                        exclusao_amazon,
                                        tipoArquivo,
                                        null,
                                        googleSolicita,
                                        googleConfirma,
                                        googleConfirmaData,
                                        googleExclusao,
                                        oracleSolicita,
                                        oracleConfirma,
                                        oracleConfirmaData,
                                        oracleExclusao);
        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message);
        }
        catch (GoExceptionOperacional exO)
        {
            throw new GoExceptionOperacional(exO.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Confirmation-only file update. It forwards to the full update with every request flag null,
    /// keeping the confirmation flags, confirmation dates, deletion dates and the required
    /// tipoArquivo.
    /// </summary>
    public void AtualizaAcompanhamentoArquivo(int id,
                                        bool? armazenamento1_C,
                                        bool? armazenamento2_C,
                                        bool? armazenamento3_C,
                                        DateTime? armazenamento1_C_Data,
                                        DateTime? armazenamento2_C_Data,
                                        DateTime? armazenamento3_C_Data,
                                        bool? azure_C,
                                        DateTime? azure_C_Data,
                                        bool? ftp_C,
                                        DateTime? ftp_C_Data,
                                        DateTime? exclusao_azure,
                                        DateTime? exclusao_ftp,
                                        DateTime? exclusao_armazenamento1,
                                        DateTime? exclusao_armazenamento2,
                                        DateTime? exclusao_armazenamento3,
                                        bool? amazon_C,
                                        DateTime? amazon_C_Data,
                                        DateTime? exclusao_amazon,
                                        int tipoArquivo,
                                        bool? googleConfirma,
                                        DateTime? googleConfirmaData,
                                        DateTime? googleExclusao,
                                        bool? oracleConfirma,
                                        DateTime? oracleConfirmaData,
                                        DateTime? oracleExclusao)
    {
        try
        {
            // 34 arguments, so this binds to the full AtualizaAcompanhamentoArquivo overload
            // rather than back to this one.
            AtualizaAcompanhamentoArquivo(id,
                                    null,
                                    null,
                                    null,
                                    armazenamento1_C,
                                    armazenamento2_C,
                                    armazenamento3_C,
                                    armazenamento1_C_Data,
                                    armazenamento2_C_Data,
                                    armazenamento3_C_Data,
                                    null,
                                    azure_C,
                                    azure_C_Data,
                                    null,
                                    ftp_C,
                                    ftp_C_Data,
                                    exclusao_azure,
                                    exclusao_ftp,
                                    exclusao_armazenamento1,
                                    exclusao_armazenamento2,
                                    exclusao_armazenamento3,
                                    null,
                                    amazon_C,
                                    amazon_C_Data,
                                    exclusao_amazon,
                                    tipoArquivo,
                                    null,
                                    googleConfirma,
                                    googleConfirmaData,
                                    googleExclusao,
                                    null,
                                    oracleConfirma,
                                    oracleConfirmaData,
                                    oracleExclusao);
        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message);
        }
        catch (GoExceptionOperacional exO)
        {
            throw new GoExceptionOperacional(exO.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Sends operation 'D' for an id and a file type. tipoArquivo cannot be null here because its
    /// slot is a non-nullable Int32 in the core method.
    /// </summary>
    public void DeletaAcompanhamentoArquivo(int id, int tipoArquivo)
    {
        try
        {
            // Nine lines of three nulls, then two more, fill the 29 arguments before tipoArquivo;
            // nine nulls follow it for quantidade and the Google and Oracle groups.
            OperacaoAcompanhamentoArquivo('D', id,
                                        null, null, null,
                                        null, null, null,
                                        null, null, null,
                                        null, null, null,
                                        null, null, null,
                                        null, null, null,
                                        null, null, null,
                                        null, null, null,
                                        null, null, null,
                                        null, null,
                                        tipoArquivo,
                                        null, null, null,
                                        null, null, null,
                                        null, null, null);
        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message);
        }
        catch (GoExceptionOperacional exO)
        {
            throw new GoExceptionOperacional(exO.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Sets the ocorrencia flag on Glbacompanhabackup_Arquivo, matching both id and tipo. The same
    /// id with a different file type is therefore left unchanged.
    /// </summary>
    public void SetaOcorrenciaAcompanhamentoArquivo(int tem_ocorrencia, int id_acompanhamento, int tipoArquivo)
    {
        csDALTelmerix objDALTelmerix = new csDALTelmerix(_StringConexao_Log, "System.Data.SqlClient", false);
        // For example, 1, 8 and 2 give "Update Glbacompanhabackup_Arquivo set ocorrencia = 1 where
        // id = 8 and tipo = 2".
        String _SQL = "Update Glbacompanhabackup_Arquivo set ocorrencia = " + tem_ocorrencia.ToString() + " where id = " + id_acompanhamento.ToString() + " and tipo = " + tipoArquivo.ToString();
        DbCommand cmdSetaOcorrenciaAcompanhamento = objDALTelmerix.Cria_Comando(_SQL);
        cmdSetaOcorrenciaAcompanhamento.CommandType = CommandType.Text;
        try
        {
            objDALTelmerix.ExecuteNonQuery(ref cmdSetaOcorrenciaAcompanhamento);
        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message);
        }
        catch (GoExceptionOperacional exO)
        {
            throw new GoExceptionOperacional(exO.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            objDALTelmerix = null;
            cmdSetaOcorrenciaAcompanhamento.Dispose();
        }
    }

    /// <summary>
    /// Adds an occurrence description for a file-tracking row through
    /// GLBSP_OCORRENCIAS_BACKUP_ARQUIVO_OPERACAO. It takes no file type, unlike the flag method
    /// above.
    /// </summary>
    public void OperacaoOcorrenciaAcompanhamentoArquivo(int id_acompanha, string descricao, DateTime? data)
    {
        csDALTelmerix objDALTelmerix = new csDALTelmerix(_StringConexao_Log, "System.Data.SqlClient", false);
        DbCommand cmdOperacaoOcorrenciaAcompanhamento;
        DbParameter[] paramOperacaoOcorrenciaAcompanhamento = new DbParameter[3];

        cmdOperacaoOcorrenciaAcompanhamento = objDALTelmerix.Cria_Comando("GLBSP_OCORRENCIAS_BACKUP_ARQUIVO_OPERACAO");
        cmdOperacaoOcorrenciaAcompanhamento.CommandType = CommandType.StoredProcedure;

        #region Cria parametros
        paramOperacaoOcorrenciaAcompanhamento[0] = objDALTelmerix.Cria_Parametro("@p_id_acompanha");
        paramOperacaoOcorrenciaAcompanhamento[1] = objDALTelmerix.Cria_Parametro("@p_descricao");
        paramOperacaoOcorrenciaAcompanhamento[2] = objDALTelmerix.Cria_Parametro("@p_data");
        #endregion
        #region Define que são nulos
        for (int i = 0; i < paramOperacaoOcorrenciaAcompanhamento.Length; i++)
        {
            paramOperacaoOcorrenciaAcompanhamento[i].IsNullable = true;
        }
        #endregion
        #region Atribui valores
        paramOperacaoOcorrenciaAcompanhamento[0].Value = id_acompanha;
        paramOperacaoOcorrenciaAcompanhamento[1].Value = descricao;
        // A null date falls back to the application server's DateTime.Now.
        paramOperacaoOcorrenciaAcompanhamento[2].Value = data != null ? data : DateTime.Now;
        #endregion
        cmdOperacaoOcorrenciaAcompanhamento.Parameters.AddRange(paramOperacaoOcorrenciaAcompanhamento);

        try
        {
            objDALTelmerix.ExecuteNonQuery(ref cmdOperacaoOcorrenciaAcompanhamento);
        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message);
        }
        catch (GoExceptionOperacional exO)
        {
            throw new GoExceptionOperacional(exO.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            objDALTelmerix = null;
            cmdOperacaoOcorrenciaAcompanhamento.Dispose();
            paramOperacaoOcorrenciaAcompanhamento = null;
        }
    }

    /// <summary>
    /// Date range, file type and print option; id, pendencia and dias go as null.
    /// </summary>
    public DataTable ListaAcompanhamentoArquivo(DateTime? data_inicial, DateTime? data_final, Int32 tipoArquivo, String opcaoImp)
    {
        try
        {
            // The seven-argument call binds to the core overload, with the nulls filling id,
            // pendencia and dias.
            return ListaAcompanhamentoArquivo(data_inicial, data_final, null, null, null, tipoArquivo, opcaoImp);
        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message);
        }
        catch (GoExceptionOperacional exO)
        {
            throw new GoExceptionOperacional(exO.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Date range, id, pending filter, dias and file type, with opcaoImp sent as null.
    /// </summary>
    public DataTable ListaAcompanhamentoArquivo(DateTime? data_inicial, DateTime? data_final, int? id, bool? pendencia, int? dias, Int32 tipoArquivo)
    {
        try
        {
            return ListaAcompanhamentoArquivo(data_inicial, data_final, id, pendencia, dias, tipoArquivo, null);
        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message);
        }
        catch (GoExceptionOperacional exO)
        {
            throw new GoExceptionOperacional(exO.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Core file-tracking list on GLBSP_ACOMPANHA_BACKUP_ARQUIVO_LISTA. tipoArquivo is required, so
    /// every listing is limited to one file type, and the other six filters are optional.
    /// </summary>
    public DataTable ListaAcompanhamentoArquivo(DateTime? data_inicial, DateTime? data_final, int? id, bool? pendencia, int? dias, Int32 tipoArquivo, String opcaoImp)
    {
        DataTable dt = new DataTable();
        csDALTelmerix objDALTelmerix = new csDALTelmerix(_StringConexao_Log, "System.Data.SqlClient", false);
        DbCommand cmdListaAcompanhamento;
        // Seven slots, one per argument; @p_TipoArquivo is at index 5, before @p_OpcaoImp.
        DbParameter[] paramListaAcompanhamento = new DbParameter[7];

        cmdListaAcompanhamento = objDALTelmerix.Cria_Comando("GLBSP_ACOMPANHA_BACKUP_ARQUIVO_LISTA");
        cmdListaAcompanhamento.CommandType = CommandType.StoredProcedure;

        #region Cria parametros
        paramListaAcompanhamento[0] = objDALTelmerix.Cria_Parametro("@p_Data_Inicial");
        paramListaAcompanhamento[1] = objDALTelmerix.Cria_Parametro("@p_Data_Final");
        paramListaAcompanhamento[2] = objDALTelmerix.Cria_Parametro("@p_ID");
        paramListaAcompanhamento[3] = objDALTelmerix.Cria_Parametro("@p_Pendentes");
        paramListaAcompanhamento[4] = objDALTelmerix.Cria_Parametro("@p_dias");
        paramListaAcompanhamento[5] = objDALTelmerix.Cria_Parametro("@p_TipoArquivo");
        paramListaAcompanhamento[6] = objDALTelmerix.Cria_Parametro("@p_OpcaoImp");
        #endregion
        #region Define que são nulos
        for (int i = 0; i < paramListaAcompanhamento.Length; i++)
        {
            paramListaAcompanhamento[i].IsNullable = true;
        }
        #endregion
        #region Atribui valores
        paramListaAcompanhamento[0].Value = data_inicial;
        paramListaAcompanhamento[1].Value = data_final;
        paramListaAcompanhamento[2].Value = id;
        paramListaAcompanhamento[3].Value = pendencia;
        paramListaAcompanhamento[4].Value = dias;
        paramListaAcompanhamento[5].Value = tipoArquivo;
        paramListaAcompanhamento[6].Value = opcaoImp;
        #endregion

        cmdListaAcompanhamento.Parameters.AddRange(paramListaAcompanhamento);

        try
        {
            objDALTelmerix.ExecuteQuery(ref cmdListaAcompanhamento, ref dt);

            return dt;
        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message);
        }
        catch (GoExceptionOperacional exO)
        {
            throw new GoExceptionOperacional(exO.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            // Runs after the return value has been taken, so setting these locals to null does not
            // affect the returned table.
            objDALTelmerix = null;
            cmdListaAcompanhamento = null;
            paramListaAcompanhamento = null;
        }
    }

    /// <summary>
    /// Lists the occurrences of one file-tracking id through
    /// GLBSP_OCORRENCIAS_BACKUP_ARQUIVO_LISTA, without a file-type filter.
    /// </summary>
    public DataTable ListaOcorrenciaAcompanhamentoArquivo(int id)
    {
        DataTable dt = new DataTable();
        // The connection string comes from BaseUtility, as in the other occurrence lists, and not
        // from _StringConexao_Log.
        csDALTelmerix objDALTelmerix = new csDALTelmerix(BaseUtility.Retorna_StringConexao_Log(), "System.Data.SqlClient", false);
        DbCommand cmdListaOcorrenciaAcompanhamento;
        DbParameter[] paramListaOcorrenciaAcompanhamento = new DbParameter[1];

        cmdListaOcorrenciaAcompanhamento = objDALTelmerix.Cria_Comando("GLBSP_OCORRENCIAS_BACKUP_ARQUIVO_LISTA");
        cmdListaOcorrenciaAcompanhamento.CommandType = CommandType.StoredProcedure;

        #region Cria parametros
        paramListaOcorrenciaAcompanhamento[0] = objDALTelmerix.Cria_Parametro("@p_ID");
        #endregion
        #region Define que são nulos
        for (int i = 0; i < paramListaOcorrenciaAcompanhamento.Length; i++)
        {
            paramListaOcorrenciaAcompanhamento[i].IsNullable = true;
        }
        #endregion
        #region Atribui valores
        paramListaOcorrenciaAcompanhamento[0].Value = id;
        #endregion

        cmdListaOcorrenciaAcompanhamento.Parameters.AddRange(paramListaOcorrenciaAcompanhamento);

        try
        {
            objDALTelmerix.ExecuteQuery(ref cmdListaOcorrenciaAcompanhamento, ref dt);

            return dt;
        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message);
        }
        catch (GoExceptionOperacional exO)
        {
            throw new GoExceptionOperacional(exO.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            objDALTelmerix = null;
            cmdListaOcorrenciaAcompanhamento = null;
            paramListaOcorrenciaAcompanhamento = null;
        }
    }

    #endregion
}
