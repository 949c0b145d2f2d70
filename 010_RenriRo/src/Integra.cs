/*
 * Reads and writes EFD-Reinf settings for condomínios, locadores (the Imoveis methods) and
 * empresas (the Gerencial methods), queues event generation for them, and answers status and
 * viewer lookups, all from one class with no instance fields. Public methods are thin wrappers
 * that fill fixed defaults and hand off to private workers. Each worker opens its own
 * csDALTelmerix on a connection string from BaseUtility, builds a DbParameter array whose
 * positions must match the stored procedure or resource SQL, and runs the command. Generation
 * requests become ProcessosEntidade lists handed to Processos.Operacao. Every layer re-throws
 * failures as a new GoException, GoExceptionOperacional or Exception carrying only the message.
 */
using DALTelmerix;
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.Linq;

namespace RenriRo
{
    /// <summary>
    /// Stateless gateway: every method builds its own DAL object, command and parameters, so calls
    /// share nothing and can be made in any order. The one built-in sequence is in
    /// AdminAnterior_Operacao, which saves a record and then calls Gerar.
    /// </summary>
    public class Integra
    {
        #region Parametros

        #region Condominio

        /// <summary>
        /// Lists condominium settings for the code range Condo_Inicial..Condo_Final through the 'F'
        /// mode of the listing procedure. Habilita is forced to false and certificate and
        /// environment are left unset.
        /// </summary>
        public DataTable ParametrosCondominiosFiltrar(int Condo_Inicial, int Condo_Final, bool Incluir_Baixadas, string Usuario, int habilitados, int sincronizados)
        {
            try
            {
                // Certificado and Ambiente go in as null. The worker turns the null Ambiente into
                // 0, so the procedure receives 0 and not a database null for that filter.
                return ParametrosCondominiosListar('F', Condo_Inicial, Condo_Final, Incluir_Baixadas, false, null, null, Usuario, habilitados, sincronizados);
            }
            catch (GoException gex)
            {
                // Re-creates the exception with only its message. Callers can still branch on
                // GoException, GoExceptionOperacional or any other type, which arrives as a plain
                // Exception, but the original stack and inner exception are not carried. The same
                // three-way pattern wraps every call in this class.
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Same 'F' listing as ParametrosCondominiosFiltrar, but it passes the Habilita,
        /// Certificado and Ambiente filters. Incluir_Baixadas is always false here.
        /// </summary>
        public DataTable ParametrosCondominiosFiltrarMultiplas(int Condo_Inicial, int Condo_Final, bool Habilita, int? Certificado, int? Ambiente, string Usuario, int habilitados, int sincronizados)
        {
            try
            {
                // Because the worker also wraps its errors, a failure passes through two rebuilds
                // with the message text unchanged at each step.
                return ParametrosCondominiosListar('F', Condo_Inicial, Condo_Final, false, Habilita, Certificado, Ambiente, Usuario, habilitados, sincronizados);
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Reads the settings of one condominium by sending its code as both ends of the range in
        /// 'C' mode.
        /// </summary>
        public DataTable ParametrosCondominioConsultar(int condominio)
        {
            try
            {
                // Incluir_Baixadas is true so the single lookup is not filtered by that flag.
                // Usuario, habilitados and sincronizados are null, unlike the filter methods,
                // which always send integers for the last two.
                return ParametrosCondominiosListar('C', condominio, condominio, true, false, null, null, null, null, null);
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Shared worker for all condominium listings. It runs CNDSP_REINF_PARAMETROS_LISTA on the
        /// eSocial connection and returns the filled DataTable. Tp selects the procedure mode: the
        /// wrappers send 'F' for range filters and 'C' for a single lookup.
        /// </summary>
        private DataTable ParametrosCondominiosListar(char Tp, int? Condo_Inicial, int? Condo_Final, bool Incluir_Baixadas, bool Habilita, int? Certificado, int? Ambiente, string Usuario, int? habilitados, int? sincronizados)
        {
            // A new DAL is built per call on the eSocial connection string, so nothing is pooled
            // or held between calls at this level.
            csDALTelmerix DAL = new csDALTelmerix(BaseUtility.Retorna_StringConexao_eSocial(), "System.Data.SqlClient", false);

            DbCommand Cmd = DAL.Cria_Comando("CNDSP_REINF_PARAMETROS_LISTA");
            Cmd.CommandType = CommandType.StoredProcedure;

            // The order of these ten parameters fixes the indexes used below. Inserting a
            // parameter means shifting every Par[n] assignment that follows it.
            DbParameter[] Par = new DbParameter[10]
            {                 
                 DAL.Cria_Parametro("@p_TIPO"),
                 DAL.Cria_Parametro("@p_CONDO_INICIAL"),
                 DAL.Cria_Parametro("@p_CONDO_FINAL"),
                 DAL.Cria_Parametro("@p_INCLUIR_BAIXADAS"),
                 DAL.Cria_Parametro("@p_HABILITA"),
                 DAL.Cria_Parametro("@p_CERTIFICADO"),
                 DAL.Cria_Parametro("@p_AMBIENTE"),
                 DAL.Cria_Parametro("@p_USERNAME"),
                 DAL.Cria_Parametro("@p_Habilitados"),
                 DAL.Cria_Parametro("@p_Sincronizados"),
            };

            // Every parameter is flagged as nullable before values are set, because several of
            // them (range bounds, certificate, user, counters) can be null depending on the
            // wrapper.
            foreach (DbParameter Parametros in Par)
            {
                Parametros.IsNullable = true;
            }

            // The mode is sent as a char: 'F' for range listings, 'C' for a single condominium.
            Par[0].Value = Tp;
            Par[1].Value = Condo_Inicial;
            Par[2].Value = Condo_Final;
            Par[3].Value = Incluir_Baixadas;
            Par[4].Value = Habilita;
            // Nullable<int>.ToString() yields an empty string when there is no value. So a missing
            // Certificado goes in as null, while a value such as 3 becomes "3", passes the test
            // and is sent as 3.
            Par[5].Value = string.IsNullOrWhiteSpace(Certificado.ToString()) ? (int?)null : Certificado;
            // A missing environment becomes 0 rather than null. For example, the 'F' call from
            // ParametrosCondominiosFiltrar sends 0 here.
            Par[6].Value = Ambiente.HasValue ? Ambiente.Value : 0;
            // Blank or whitespace-only user names are sent as null, so "   " and "" are treated
            // the same as no user.
            Par[7].Value = !string.IsNullOrWhiteSpace(Usuario) ? Usuario : null;
            Par[8].Value = habilitados;
            Par[9].Value = sincronizados;

            // Parameters are attached only after all values are set. Reading Par[n] by index
            // depends on this array, not on the command's collection.
            Cmd.Parameters.AddRange(Par);
            DataTable Tab = new DataTable();
            try
            {
                // The DAL fills Tab through the ref argument. The same instance is returned, and
                // the finally block only clears the local variables.
                DAL.ExecuteQuery(ref Cmd, ref Tab);
                return Tab;
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                // Clears the local references. The return value has already been captured, so the
                // caller still receives the table.
                Cmd = null;
                DAL = null;
                Tab = null;
            }
        }

        /// <summary>
        /// Saves the general (not per-condominium) settings: certificate, user, file path, storage
        /// location fields, cache days and the INSS rounding option. It does this by calling
        /// ParametrosOperacao with the condominium list "0".
        /// </summary>
        public DataTable ParametrosGeral(int? certificado, string usuarioLogado, int? arredondarRetInss,string formaArmazenamento = null, string caminhoArq = null, string pathFtp = null, string pathDownloadFtp = null, string containerAzure = null, string bucketAmazon = null, string regiaoAmazon = null, string diasCache = null, string bucketGoogle = null, string bucketOracle = null)
        {
            try
            {
                // Positional defaults: "0" as the condominium list, Habilita false, Ambiente 0
                // (the literal converts implicitly to the enum), Modelo 0, Cert_Padrao false. Then
                // come nine nulls for Usuario through ano_inicio, followed by the storage fields
                // and arredondarRetInss by position.
                return ParametrosOperacao("0", false, 0, 0, false, certificado, caminhoArq, usuarioLogado, null, null, null, null, null, null, null, null, null, formaArmazenamento, pathFtp, pathDownloadFtp, containerAzure, bucketAmazon, regiaoAmazon, diasCache, bucketGoogle, bucketOracle, arredondarRetInss);
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Saves settings for the condominiums in the comma-separated Condominios string in one
        /// call to ParametrosOperacao. CaminhoArq is sent as null, and all storage fields and the
        /// INSS rounding option keep their null defaults.
        /// </summary>
        public DataTable ParametrosCondominio(string Condominios, bool Habilita, Ambiente Ambiente, int Modelo, bool Cert_Padrao, int? Certificado, string UsuarioLogado, string Usuario, bool? condoEscrituracao, int? situacao, int? classificacao, string cliResponsavel, int? metodo_gravacao, int? dia_gravacao, int? mes_inicio, int? ano_inicio)
        {
            try
            {
                // The argument order mirrors ParametrosOperacao exactly. Swapping two int? values
                // such as mes_inicio and ano_inicio would still compile but store the wrong
                // fields.
                return ParametrosOperacao(Condominios, Habilita, Ambiente, Modelo, Cert_Padrao, Certificado, null, UsuarioLogado, Usuario, condoEscrituracao, situacao, classificacao, cliResponsavel, metodo_gravacao, dia_gravacao, mes_inicio, ano_inicio);
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Worker behind both ParametrosGeral and ParametrosCondominio. It runs
        /// CNDSP_REINF_PARAMETROS_OPERACAO with 27 positional parameters and returns whatever table
        /// the procedure produces. Optional trailing arguments default to null so per-condominium
        /// calls can omit the storage fields.
        /// </summary>
        private DataTable ParametrosOperacao(string Condominios, bool Habilita, Ambiente Ambiente, int Modelo, bool Cert_Padrao, int? Certificado, string CaminhoArq, string UsuarioLogado, string Usuario, bool? condoEscrituracao, int? situacao, int? classificacao, string cliResponsavel, int? metodo_gravacao, int? dia_gravacao, int? mes_inicio, int? ano_inicio, string formaArmazenamento = null, string pathFtp = null, string pathDownloadFtp = null, string containerAzure = null, string bucketAmazon = null, string regiaoAmazon = null, string diasCache = null, string bucketGoogle = null, string bucketOracle = null, int? arredondarRetInss = null)
        {
            csDALTelmerix DAL = new csDALTelmerix(BaseUtility.Retorna_StringConexao_eSocial(), "System.Data.SqlClient", false);

            DbCommand Cmd = DAL.Cria_Comando("CNDSP_REINF_PARAMETROS_OPERACAO");
            Cmd.CommandType = CommandType.StoredProcedure;

            // Twenty-seven parameters. Unlike the Imoveis and Gerencial versions, this list has no
            // contact fields and ends with @p_ARREDONDAMENTO_INSS, so indexes differ between the
            // three operation workers.
            DbParameter[] Par = new DbParameter[27]
            {                 
                 DAL.Cria_Parametro("@p_CONDOMINIO"),
                 DAL.Cria_Parametro("@p_HABILITA"),
                 DAL.Cria_Parametro("@p_AMBIENTE"),
                 DAL.Cria_Parametro("@p_METODO"),
                 DAL.Cria_Parametro("@p_CERT_PADRAO"),
                 DAL.Cria_Parametro("@p_CERTIFICADO"),
                 DAL.Cria_Parametro("@p_CAMINHO_ARQUIVO"),
                 DAL.Cria_Parametro("@p_USUARIO_LOGADO"),
                 DAL.Cria_Parametro("@p_USERNAME"),
                 DAL.Cria_Parametro("@p_CONDO_ESCRITURACAO"),
                 DAL.Cria_Parametro("@p_SITUACAO"),
                 DAL.Cria_Parametro("@p_CLASSIFICACAO"),
                 DAL.Cria_Parametro("@p_CLIENTE_RESP"),
                 DAL.Cria_Parametro("@p_METODO_GRAVACAO"),
                 DAL.Cria_Parametro("@p_DIA_GRAVACAO"),
                 DAL.Cria_Parametro("@p_MES_INICIO"),
                 DAL.Cria_Parametro("@p_ANO_INICIO"),
                 DAL.Cria_Parametro("@p_FORM_ARMAZENAMENTO"),
                 DAL.Cria_Parametro("@p_PATH_ENDERECO_FTP"),
                 DAL.Cria_Parametro("@p_PATH_ENDERECO_DOWNLOAD_FTP"),
                 DAL.Cria_Parametro("@p_CONTAINER_AZURE"),
                 DAL.Cria_Parametro("@p_BUCKET_AMAZON"),
                 DAL.Cria_Parametro("@p_REGIAO_AMAZON"),
                 DAL.Cria_Parametro("@p_DIAS_CACHE"),
                 DAL.Cria_Parametro("@p_BUCKET_GOOGLE"),
                 DAL.Cria_Parametro("@p_BUCKET_ORACLE"),
                 DAL.Cria_Parametro("@p_ARREDONDAMENTO_INSS"),
            };

            foreach (DbParameter Parametros in Par)
            {
                Parametros.IsNullable = true;
            }

            // Condominios is passed through as the raw string; any splitting of a list such as
            // "10,12" is left to the procedure.
            Par[0].Value = Condominios;
            Par[1].Value = Habilita;
            // The enum is sent as its integer value. The general-settings call therefore sends 0.
            Par[2].Value = (int)Ambiente;
            Par[3].Value = Modelo;
            Par[4].Value = Cert_Padrao;
            // Certificado is sent as given here, without the empty-string check used by the
            // listing workers.
            Par[5].Value = Certificado;
            Par[6].Value = CaminhoArq;
            Par[7].Value = UsuarioLogado;
            Par[8].Value = Usuario;
            Par[9].Value = condoEscrituracao;
            Par[10].Value = situacao;
            Par[11].Value = classificacao;
            Par[12].Value = cliResponsavel;
            Par[13].Value = metodo_gravacao;
            Par[14].Value = dia_gravacao;
            Par[15].Value = mes_inicio;
            Par[16].Value = ano_inicio;
            Par[17].Value = formaArmazenamento;
            Par[18].Value = pathFtp;
            Par[19].Value = pathDownloadFtp;
            Par[20].Value = containerAzure;
            Par[21].Value = bucketAmazon;
            Par[22].Value = regiaoAmazon;
            Par[23].Value = diasCache;
            Par[24].Value = bucketGoogle;
            Par[25].Value = bucketOracle;
            // The INSS rounding option exists only for condominiums and is filled only by
            // ParametrosGeral; ParametrosCondominio leaves it null.
            Par[26].Value = arredondarRetInss; 

            Cmd.Parameters.AddRange(Par);
            DataTable Tab = new DataTable();
            try
            {
                // The table the procedure returns is handed back as is. Unlike the listing worker,
                // Tab is not cleared in finally, which makes no difference to the caller.
                DAL.ExecuteQuery(ref Cmd, ref Tab);
                return Tab;
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                Cmd = null;
                DAL = null;
            }
        }

        #endregion

        #region Imoveis

        /// <summary>
        /// Lists lessor (locador) settings for a code range in 'F' mode. It has the same shape as
        /// ParametrosCondominiosFiltrar, but goes through the Imoveis worker.
        /// </summary>
        public DataTable ParametrosImoveisFiltrar(int Locador_Inicial, int Locador_Final, bool Incluir_Baixadas, string Usuario, int habilitados, int sincronizados)
        {
            try
            {
                // Habilita false, with Certificado and Ambiente null, so the worker sends Ambiente
                // as 0.
                return ParametrosImoveisListar('F', Locador_Inicial, Locador_Final, Incluir_Baixadas, false, null, null, Usuario, habilitados, sincronizados);
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Lessor counterpart of ParametrosCondominiosFiltrarMultiplas: it adds the Habilita,
        /// Certificado and Ambiente filters and always sends Incluir_Baixadas false.
        /// </summary>
        public DataTable ParametrosImoveisFiltrarMultiplas(int Locador_Inicial, int Locador_Final, bool Habilita, int? Certificado, int? Ambiente, string Usuario, int habilitados, int sincronizados)
        {
            try
            {
                // Habilita, Certificado and Ambiente sit in the same positions as in the
                // condominium call, so the listing worker signatures must stay aligned.
                return ParametrosImoveisListar('F', Locador_Inicial, Locador_Final, false, Habilita, Certificado, Ambiente, Usuario, habilitados, sincronizados);
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Reads one lessor's settings by using the same code for both range bounds in 'C' mode.
        /// </summary>
        public DataTable ParametrosImoveisConsultar(int locador)
        {
            try
            {
                // Incluir_Baixadas true, with user and the two counters null, as in
                // ParametrosCondominioConsultar.
                return ParametrosImoveisListar('C', locador, locador, true, false, null, null, null, null, null);
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Lessor listing worker. It runs IMVSP_REINF_PARAMETROS_LISTA on the eSocial connection
        /// and returns the filled table. Value handling is identical to
        /// ParametrosCondominiosListar.
        /// </summary>
        private DataTable ParametrosImoveisListar(char Tp, int? Locador_Inicial, int? Locador_Final, bool Incluir_Baixadas, bool Habilita, int? Certificado, int? Ambiente, string Usuario, int? habilitados, int? sincronizados)
        {
            csDALTelmerix DAL = new csDALTelmerix(BaseUtility.Retorna_StringConexao_eSocial(), "System.Data.SqlClient", false);

            // Only the procedure name differs from the condominium listing. The parameter names
            // below are the same, including the CONDO range names.
            DbCommand Cmd = DAL.Cria_Comando("IMVSP_REINF_PARAMETROS_LISTA");
            Cmd.CommandType = CommandType.StoredProcedure;

            DbParameter[] Par = new DbParameter[10]
            {                 
                 DAL.Cria_Parametro("@p_TIPO"),
                 DAL.Cria_Parametro("@p_CONDO_INICIAL"),
                 DAL.Cria_Parametro("@p_CONDO_FINAL"),
                 DAL.Cria_Parametro("@p_INCLUIR_BAIXADAS"),
                 DAL.Cria_Parametro("@p_HABILITA"),
                 DAL.Cria_Parametro("@p_CERTIFICADO"),
                 DAL.Cria_Parametro("@p_AMBIENTE"),
                 DAL.Cria_Parametro("@p_USERNAME"),
                 DAL.Cria_Parametro("@p_Habilitados"),
                 DAL.Cria_Parametro("@p_Sincronizados"),
            };

            foreach (DbParameter Parametros in Par)
            {
                Parametros.IsNullable = true;
            }

            Par[0].Value = Tp;
            // The lessor bounds are bound to @p_CONDO_INICIAL and @p_CONDO_FINAL, because those
            // are the names this procedure is called with.
            Par[1].Value = Locador_Inicial;
            Par[2].Value = Locador_Final;
            Par[3].Value = Incluir_Baixadas;
            Par[4].Value = Habilita;
            // A null Certificado stays null; any value passes through unchanged, for example 5
            // gives "5", which is not blank, so 5 is sent.
            Par[5].Value = string.IsNullOrWhiteSpace(Certificado.ToString()) ? (int?)null : Certificado;
            // A missing environment is sent as 0, not null.
            Par[6].Value = Ambiente.HasValue ? Ambiente.Value : 0;
            Par[7].Value = !string.IsNullOrWhiteSpace(Usuario) ? Usuario : null;
            Par[8].Value = habilitados;
            Par[9].Value = sincronizados;
            

            Cmd.Parameters.AddRange(Par);
            DataTable Tab = new DataTable();
            try
            {
                DAL.ExecuteQuery(ref Cmd, ref Tab);
                return Tab;
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                Cmd = null;
                DAL = null;
                Tab = null;
            }
        }

        /// <summary>
        /// Saves the general lessor settings: file path, certificate, user and storage fields. It
        /// sends "0" as the lessor list and zero or false defaults for the rest.
        /// </summary>
        public DataTable ParametrosImoveisGeral(string CaminhoArq, int? Certificado, string UsuarioLogado, string formaArmazenamento = null, string pathFtp = null, string pathDownloadFtp = null, string containerAzure = null, string bucketAmazon = null, string regiaoAmazon = null, string diasCache = null, string bucketGoogle = null, string bucketOracle = null)
        {
            try
            {
                // After "0", false, 0, 0, false, Certificado, CaminhoArq and UsuarioLogado come
                // thirteen nulls covering Usuario through ano_inicio, including the four contact
                // fields. The storage fields follow and line up with the optional parameters.
                return ParametrosImoveisOperacao("0", false, 0, 0, false, Certificado, CaminhoArq, UsuarioLogado, null, null, null, null, null, null, null, null,null,null,null,null,null, formaArmazenamento, pathFtp, pathDownloadFtp, containerAzure, bucketAmazon, regiaoAmazon, diasCache, bucketGoogle, bucketOracle);
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Saves settings for a comma-separated list of lessors. Unlike the condominium version it
        /// also carries the responsible client's phone, registration number, mobile and e-mail.
        /// </summary>
        public DataTable ParametrosImoveis(string Locadores, bool Habilita, Ambiente Ambiente, int Modelo, bool Cert_Padrao, int? Certificado, string UsuarioLogado, string Usuario, bool? condoEscrituracao, int? situacao, int? classificacao, string cliResponsavel, int? metodo_gravacao, int? dia_gravacao, string telefone_cliente, decimal? nro_inscri_responsavel, string celular_cliente, string email_cliente, int? mes_inicio, int? ano_inicio)
        {
            try
            {
                // CaminhoArq is null because per-lessor saves don't set the file path. The storage
                // fields keep their null defaults.
                return ParametrosImoveisOperacao(Locadores, Habilita, Ambiente, Modelo, Cert_Padrao, Certificado, null, UsuarioLogado, Usuario, condoEscrituracao, situacao, classificacao, cliResponsavel, metodo_gravacao, dia_gravacao, telefone_cliente, nro_inscri_responsavel, celular_cliente, email_cliente, mes_inicio, ano_inicio);
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Worker behind ParametrosImoveisGeral and ParametrosImoveis. It runs
        /// IMVSP_REINF_PARAMETROS_OPERACAO with thirty positional parameters and returns the
        /// procedure's table.
        /// </summary>
        private DataTable ParametrosImoveisOperacao(string Locadores, bool Habilita, Ambiente Ambiente, int Modelo, bool Cert_Padrao, int? Certificado, string CaminhoArq, string UsuarioLogado, string Usuario, bool? condoEscrituracao, int? situacao, int? classificacao, string cliResponsavel, int? metodo_gravacao, int? dia_gravacao, string telefone_cliente, decimal? nro_inscri_responsavel, string celular_cliente, string email_cliente, int? mes_inicio, int? ano_inicio, string formaArmazenamento = null, string pathFtp = null, string pathDownloadFtp = null, string containerAzure = null, string bucketAmazon = null, string regiaoAmazon = null, string diasCache = null, string bucketGoogle = null, string bucketOracle = null)
        {
            csDALTelmerix DAL = new csDALTelmerix(BaseUtility.Retorna_StringConexao_eSocial(), "System.Data.SqlClient", false);

            DbCommand Cmd = DAL.Cria_Comando("IMVSP_REINF_PARAMETROS_OPERACAO");
            Cmd.CommandType = CommandType.StoredProcedure;

            // Thirty parameters. The contact block (@p_TEL_CLI_RESP to @p_EMAIL_CLI_RESP) sits
            // between @p_DIA_GRAVACAO and @p_MES_INICIO, so month and year are at indexes 19 and
            // 20 here, against 15 and 16 in the condominium worker.
            DbParameter[] Par = new DbParameter[30]
            {                 
                 DAL.Cria_Parametro("@p_LOCADOR"),
                 DAL.Cria_Parametro("@p_HABILITA"),
                 DAL.Cria_Parametro("@p_AMBIENTE"),
                 DAL.Cria_Parametro("@p_METODO"),
                 DAL.Cria_Parametro("@p_CERT_PADRAO"),
                 DAL.Cria_Parametro("@p_CERTIFICADO"),
                 DAL.Cria_Parametro("@p_CAMINHO_ARQUIVO"),
                 DAL.Cria_Parametro("@p_USUARIO_LOGADO"),
                 DAL.Cria_Parametro("@p_USERNAME"),
                 DAL.Cria_Parametro("@p_CONDO_ESCRITURACAO"),
                 DAL.Cria_Parametro("@p_SITUACAO"),
                 DAL.Cria_Parametro("@p_CLASSIFICACAO"),
                 DAL.Cria_Parametro("@p_CLIENTE_RESP"),
                 DAL.Cria_Parametro("@p_METODO_GRAVACAO"),
                 DAL.Cria_Parametro("@p_DIA_GRAVACAO"),
                 DAL.Cria_Parametro("@p_TEL_CLI_RESP"),
                 DAL.Cria_Parametro("@p_NRO_INSC_RESP"),
                 DAL.Cria_Parametro("@p_TEL_CEL_CLI_RESP"),
                 DAL.Cria_Parametro("@p_EMAIL_CLI_RESP"),
                 DAL.Cria_Parametro("@p_MES_INICIO"),
                 DAL.Cria_Parametro("@p_ANO_INICIO"),
                 DAL.Cria_Parametro("@p_FORM_ARMAZENAMENTO"),
                 DAL.Cria_Parametro("@p_PATH_ENDERECO_FTP"),
                 DAL.Cria_Parametro("@p_PATH_ENDERECO_DOWNLOAD_FTP"),
                 DAL.Cria_Parametro("@p_CONTAINER_AZURE"),
                 DAL.Cria_Parametro("@p_BUCKET_AMAZON"),
                 DAL.Cria_Parametro("@p_REGIAO_AMAZON"),
                 DAL.Cria_Parametro("@p_DIAS_CACHE"),
                 DAL.Cria_Parametro("@p_BUCKET_GOOGLE"),
                 DAL.Cria_Parametro("@p_BUCKET_ORACLE")
            };

            foreach (DbParameter Parametros in Par)
            {
                Parametros.IsNullable = true;
            }

            // The lessor list string goes in unchanged under @p_LOCADOR.
            Par[0].Value = Locadores;
            Par[1].Value = Habilita;
            // The enum is converted to its integer value.
            Par[2].Value = (int)Ambiente;
            Par[3].Value = Modelo;
            Par[4].Value = Cert_Padrao;
            Par[5].Value = Certificado;
            Par[6].Value = CaminhoArq;
            Par[7].Value = UsuarioLogado;
            Par[8].Value = Usuario;
            Par[9].Value = condoEscrituracao;
            Par[10].Value = situacao;
            Par[11].Value = classificacao;
            Par[12].Value = cliResponsavel;
            Par[13].Value = metodo_gravacao;
            Par[14].Value = dia_gravacao;
            Par[15].Value = telefone_cliente;
            // The registration number is a nullable decimal, so null is passed as null and values
            // keep their full digit count.
            Par[16].Value = nro_inscri_responsavel;
            Par[17].Value = celular_cliente;
            Par[18].Value = email_cliente;
            Par[19].Value = mes_inicio;
            Par[20].Value = ano_inicio;
            Par[21].Value = formaArmazenamento;
            Par[22].Value = pathFtp;
            Par[23].Value = pathDownloadFtp;
            Par[24].Value = containerAzure;
            Par[25].Value = bucketAmazon;
            Par[26].Value = regiaoAmazon;
            Par[27].Value = diasCache;
            Par[28].Value = bucketGoogle;
            Par[29].Value = bucketOracle;

            // All thirty values are set before the array is attached.
            Cmd.Parameters.AddRange(Par);
            DataTable Tab = new DataTable();
            try
            {
                // Returns the procedure's table directly.
                DAL.ExecuteQuery(ref Cmd, ref Tab);
                return Tab;
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                Cmd = null;
                DAL = null;
            }
        }

        #endregion

        #region Gerencial

        /// <summary>
        /// Lists company (empresa) settings for a code range in 'F' mode. This family has no
        /// Incluir_Baixadas option at all.
        /// </summary>
        public DataTable ParametrosGerencialFiltrar(int Empresa_Inicial, int Empresa_Final, string Usuario, int habilitados, int sincronizados)
        {
            try
            {
                // Habilita false, with Certificado and Ambiente null (Ambiente becomes 0 in the
                // worker).
                return ParametrosGerencialListar('F', Empresa_Inicial, Empresa_Final, false, null, null, Usuario, habilitados, sincronizados);
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Company listing with the Habilita, Certificado and Ambiente filters.
        /// </summary>
        public DataTable ParametrosGerencialFiltrarMultiplas(int Empresa_Inicial, int Empresa_Final, bool Habilita, int? Certificado, int? Ambiente, string Usuario, int habilitados, int sincronizados)
        {
            try
            {
                // One argument fewer than the condominium version, because the Gerencial worker
                // omits Incluir_Baixadas.
                return ParametrosGerencialListar('F', Empresa_Inicial, Empresa_Final, Habilita, Certificado, Ambiente, Usuario, habilitados, sincronizados);
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Looks up one company's settings with its code as both range bounds in 'C' mode.
        /// </summary>
        public DataTable ParametrosGerencialConsultar(int empresa)
        {
            try
            {
                // Habilita is false and the rest are null. There is no flag to include baixadas,
                // which the other two Consultar methods set to true.
                return ParametrosGerencialListar('C', empresa, empresa, false, null, null, null, null, null);
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Company listing worker. It runs GERSP_REINF_PARAMETROS_LISTA on the eSocial connection
        /// and returns the filled table.
        /// </summary>
        private DataTable ParametrosGerencialListar(char Tp, int? Empresa_Inicial, int? Empresa_Final, bool Habilita, int? Certificado, int? Ambiente, string Usuario, int? habilitados, int? sincronizados)
        {
            csDALTelmerix DAL = new csDALTelmerix(BaseUtility.Retorna_StringConexao_eSocial(), "System.Data.SqlClient", false);

            // Procedure for the company listing.
            DbCommand Cmd = DAL.Cria_Comando("GERSP_REINF_PARAMETROS_LISTA");
            Cmd.CommandType = CommandType.StoredProcedure;

            // Nine parameters; without @p_INCLUIR_BAIXADAS every later index is one lower than in
            // the condominium and lessor listing workers.
            DbParameter[] Par = new DbParameter[9]
            {                 
                 DAL.Cria_Parametro("@p_TIPO"),
                 DAL.Cria_Parametro("@p_EMPRESA_INICIAL"),
                 DAL.Cria_Parametro("@p_EMPRESA_FINAL"),
                 DAL.Cria_Parametro("@p_HABILITA"),
                 DAL.Cria_Parametro("@p_CERTIFICADO"),
                 DAL.Cria_Parametro("@p_AMBIENTE"),
                 DAL.Cria_Parametro("@p_USERNAME"),
                 DAL.Cria_Parametro("@p_Habilitados"),
                 DAL.Cria_Parametro("@p_Sincronizados"),
            };

            foreach (DbParameter Parametros in Par)
            {
                Parametros.IsNullable = true;
            }

            Par[0].Value = Tp;
            Par[1].Value = Empresa_Inicial;
            Par[2].Value = Empresa_Final;
            Par[3].Value = Habilita;
            // A null certificate is sent as null; a present value is sent as is.
            Par[4].Value = string.IsNullOrWhiteSpace(Certificado.ToString()) ? (int?)null : Certificado;
            // A missing environment becomes 0.
            Par[5].Value = Ambiente.HasValue ? Ambiente.Value : 0;
            // A blank user name is sent as null.
            Par[6].Value = !string.IsNullOrWhiteSpace(Usuario) ? Usuario : null;
            Par[7].Value = habilitados;
            Par[8].Value = sincronizados;

            Cmd.Parameters.AddRange(Par);
            DataTable Tab = new DataTable();
            try
            {
                DAL.ExecuteQuery(ref Cmd, ref Tab);
                return Tab;
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                Cmd = null;
                DAL = null;
                Tab = null;
            }
        }

        /// <summary>
        /// Saves the general company settings. Besides the file path it takes CaminhoGerencialWeb,
        /// a second path that only this family stores.
        /// </summary>
        public DataTable ParametrosGerencialGeral(string CaminhoGerencialWeb, string CaminhoArq, int? Certificado, string UsuarioLogado, string formaArmazenamento = null, string pathFtp = null, string pathDownloadFtp = null, string containerAzure = null, string bucketAmazon = null, string regiaoAmazon = null, string diasCache = null, string bucketGoogle = null, string bucketOracle = null)
        {
            try
            {
                // After the five fixed defaults and Certificado come CaminhoGerencialWeb,
                // CaminhoArq and UsuarioLogado, then thirteen nulls for Usuario through
                // ano_inicio, and then the storage fields.
                return ParametrosGerencialOperacao("0", false, 0, 0, false, Certificado, CaminhoGerencialWeb, CaminhoArq, UsuarioLogado, null, null, null, null, null, null, null, null, null, null, null, null, null, formaArmazenamento, pathFtp, pathDownloadFtp, containerAzure, bucketAmazon, regiaoAmazon, diasCache, bucketGoogle, bucketOracle);
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Saves settings for a comma-separated list of companies, with the same contact fields as
        /// the lessor version.
        /// </summary>
        public DataTable ParametrosGerencial(string Empresas, bool Habilita, Ambiente Ambiente, int Modelo, bool Cert_Padrao, int? Certificado, string UsuarioLogado, string Usuario, bool? condoEscrituracao, int? situacao, int? classificacao, string cliResponsavel, int? metodo_gravacao, int? dia_gravacao, string telefone_cliente, decimal? nro_inscri_responsavel, string celular_cliente, string email_cliente, int? mes_inicio, int? ano_inicio)
        {
            try
            {
                // Both path arguments are null, since per-company saves don't carry either path.
                return ParametrosGerencialOperacao(Empresas, Habilita, Ambiente, Modelo, Cert_Padrao, Certificado, null, null, UsuarioLogado, Usuario, condoEscrituracao, situacao, classificacao, cliResponsavel, metodo_gravacao, dia_gravacao, telefone_cliente, nro_inscri_responsavel, celular_cliente, email_cliente, mes_inicio, ano_inicio);
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Worker behind the two company save methods. It runs GERSP_REINF_PARAMETROS_OPERACAO with
        /// 31 positional parameters and returns the procedure's table.
        /// </summary>
        private DataTable ParametrosGerencialOperacao(string Empresas, bool Habilita, Ambiente Ambiente, int Modelo, bool Cert_Padrao, int? Certificado, string CaminhoGerencialWeb, string CaminhoArq, string UsuarioLogado, string Usuario, bool? condoEscrituracao, int? situacao, int? classificacao, string cliResponsavel, int? metodo_gravacao, int? dia_gravacao, string telefone_cliente, decimal? nro_inscri_responsavel, string celular_cliente, string email_cliente, int? mes_inicio, int? ano_inicio, string formaArmazenamento = null, string pathFtp = null, string pathDownloadFtp = null, string containerAzure = null, string bucketAmazon = null, string regiaoAmazon = null, string diasCache = null, string bucketGoogle = null, string bucketOracle = null)
        {
            csDALTelmerix DAL = new csDALTelmerix(BaseUtility.Retorna_StringConexao_eSocial(), "System.Data.SqlClient", false);

            DbCommand Cmd = DAL.Cria_Comando("GERSP_REINF_PARAMETROS_OPERACAO");
            Cmd.CommandType = CommandType.StoredProcedure;

            // Thirty-one parameters. @p_CAMINHO_GERENCIAL_WEB at index 6 pushes every later
            // parameter one position past its lessor equivalent, for example @p_BUCKET_ORACLE is
            // index 30 here and 29 in the Imoveis worker.
            DbParameter[] Par = new DbParameter[31]
            {                 
                 DAL.Cria_Parametro("@p_EMPRESA"),
                 DAL.Cria_Parametro("@p_HABILITA"),
                 DAL.Cria_Parametro("@p_AMBIENTE"),
                 DAL.Cria_Parametro("@p_METODO"),
                 DAL.Cria_Parametro("@p_CERT_PADRAO"),
                 DAL.Cria_Parametro("@p_CERTIFICADO"),
                 DAL.Cria_Parametro("@p_CAMINHO_GERENCIAL_WEB"),
                 DAL.Cria_Parametro("@p_CAMINHO_ARQUIVO"),
                 DAL.Cria_Parametro("@p_USUARIO_LOGADO"),
                 DAL.Cria_Parametro("@p_USERNAME"),
                 DAL.Cria_Parametro("@p_CONDO_ESCRITURACAO"),
                 DAL.Cria_Parametro("@p_SITUACAO"),
                 DAL.Cria_Parametro("@p_CLASSIFICACAO"),
                 DAL.Cria_Parametro("@p_CLIENTE_RESP"),
                 DAL.Cria_Parametro("@p_METODO_GRAVACAO"),
                 DAL.Cria_Parametro("@p_DIA_GRAVACAO"),
                 DAL.Cria_Parametro("@p_TEL_CLI_RESP"),
                 DAL.Cria_Parametro("@p_NRO_INSC_RESP"),
                 DAL.Cria_Parametro("@p_TEL_CEL_CLI_RESP"),
                 DAL.Cria_Parametro("@p_EMAIL_CLI_RESP"),
                 DAL.Cria_Parametro("@p_MES_INICIO"),
                 DAL.Cria_Parametro("@p_ANO_INICIO"),
                 DAL.Cria_Parametro("@p_FORM_ARMAZENAMENTO"),
                 DAL.Cria_Parametro("@p_PATH_ENDERECO_FTP"),
                 DAL.Cria_Parametro("@p_PATH_ENDERECO_DOWNLOAD_FTP"),
                 DAL.Cria_Parametro("@p_CONTAINER_AZURE"),
                 DAL.Cria_Parametro("@p_BUCKET_AMAZON"),
                 DAL.Cria_Parametro("@p_REGIAO_AMAZON"),
                 DAL.Cria_Parametro("@p_DIAS_CACHE"),
                 DAL.Cria_Parametro("@p_BUCKET_GOOGLE"),
                 DAL.Cria_Parametro("@p_BUCKET_ORACLE")
            };

            foreach (DbParameter Parametros in Par)
            {
                Parametros.IsNullable = true;
            }

            // The company list string is sent unchanged.
            Par[0].Value = Empresas;
            Par[1].Value = Habilita;
            // The enum is converted to its integer value.
            Par[2].Value = (int)Ambiente;
            Par[3].Value = Modelo;
            Par[4].Value = Cert_Padrao;
            Par[5].Value = Certificado;
            // The web path comes before the file path, matching the order in the array above.
            Par[6].Value = CaminhoGerencialWeb;
            Par[7].Value = CaminhoArq;
            Par[8].Value = UsuarioLogado;
            Par[9].Value = Usuario;
            Par[10].Value = condoEscrituracao;
            Par[11].Value = situacao;
            Par[12].Value = classificacao;
            Par[13].Value = cliResponsavel;
            Par[14].Value = metodo_gravacao;
            Par[15].Value = dia_gravacao;
            Par[16].Value = telefone_cliente;
            // The decimal registration number is passed unchanged, with null allowed.
            Par[17].Value = nro_inscri_responsavel;
            Par[18].Value = celular_cliente;
            Par[19].Value = email_cliente;
            Par[20].Value = mes_inicio;
            Par[21].Value = ano_inicio;
            Par[22].Value = formaArmazenamento;
            Par[23].Value = pathFtp;
            Par[24].Value = pathDownloadFtp;
            Par[25].Value = containerAzure;
            Par[26].Value = bucketAmazon;
            Par[27].Value = regiaoAmazon;
            Par[28].Value = diasCache;
            Par[29].Value = bucketGoogle;
            Par[30].Value = bucketOracle;

            Cmd.Parameters.AddRange(Par);
            DataTable Tab = new DataTable();
            try
            {
                // Returns the procedure's table directly.
                DAL.ExecuteQuery(ref Cmd, ref Tab);
                return Tab;
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                Cmd = null;
                DAL = null;
            }
        }

        #endregion

        #endregion

        #region Operacoes

        #region Gerar        

        #region Condominio

        /// <summary>
        /// Asks for a contributor to be removed through the regular generation path. It first
        /// checks with InfoSincronizacao that a record exists, then calls the private Gerar with
        /// the removal flag set.
        /// </summary>
        public void RemoverCondominio(string NomeClasse, int Condominio, int IdLog, int CodSistema)
        {
            try
            {
                // InfoSincronizacao filters by BaseUtility.GetCodigoSistema(), not by CodSistema,
                // so the existence check uses the running system even if a different CodSistema is
                // passed.
                if (InfoSincronizacao(Condominio).Rows.Count > 0)
                {
                    // The contributor code is sent both as the list and as Codigo, and true sets
                    // Remover_Contribuinte_Base_Teste on the queued entry. No month, year or send
                    // type is given.
                    Gerar(NomeClasse, Condominio.ToString(), Condominio.ToString(), IdLog, null, null, null, true, null, null, CodSistema, null, null, null);
                }
                else
                {
                    // The message depends on CodSistema: 85 names a condomínio, 90 a locador, and
                    // any other value an empresa.
                    if (CodSistema == 85)
                    {
                        throw new GoExceptionOperacional("Condomínio não encontrado ou não parametrizado para o EFD - Reinf");
                    }
                    else if (CodSistema == 90)
                    {
                        throw new GoExceptionOperacional("Locador não encontrado ou não parametrizado para o EFD - Reinf");
                    }
                    else
                    {
                        throw new GoExceptionOperacional("Empresa não encontrada ou não parametrizada para o EFD - Reinf");
                    }
                }
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Queues generation for a single contributor. The code is converted to a one-item list
        /// string, with no event, operation or period.
        /// </summary>
        public void Gerar(string NomeClasse, int Condominio, string Codigo, int IdLog, int? IdControle, int CodSistema)
        {
            try
            {
                // With no Mes and no Tipo_Envio, the worker leaves the entry's Tipo_Envio null.
                Gerar(NomeClasse, Condominio.ToString(), Codigo, IdLog, null, null, null, false, null, IdControle, CodSistema, null, null, null);
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Single-contributor generation with a fixed event number, which the worker stores in the
        /// entry's Evento field.
        /// </summary>
        public void Gerar(string NomeClasse, int Condominio, string Codigo, int IdLog, int Evento, int? IdControle, int CodSistema)
        {
            try
            {
                // The Evento argument fills the Evento_Filho slot of the worker.
                Gerar(NomeClasse, Condominio.ToString(), Codigo, IdLog, null, null, Evento, false, null, IdControle, CodSistema, null, null, null);
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Single-contributor generation with an operation character and an explicit send type.
        /// </summary>
        public void Gerar(string NomeClasse, int Condominio, string Codigo, int IdLog, char Operacao, int? IdControle, int CodSistema, short? Tipo_Envio)
        {
            try
            {
                // Tipo_Envio is passed through, so the worker uses it as the entry's Tipo_Envio
                // even though no month is given.
                Gerar(NomeClasse, Condominio.ToString(), Codigo, IdLog, null, null, null, false, Operacao, IdControle, CodSistema, null, null, Tipo_Envio);
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Generation for a comma-separated list of contributors, for example "10,12".
        /// </summary>
        public void Gerar(string NomeClasse, string Condominios, string Codigo, int IdLog, int? IdControle, int CodSistema)
        {
            try
            {
                // No event, operation, period or send type is given, so each entry gets Evento 0
                // and a null Tipo_Envio.
                Gerar(NomeClasse, Condominios, Codigo, IdLog, null, null, null, false, null, IdControle, CodSistema, null, null, null);
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// List generation for a month and year, with an optional send type.
        /// </summary>
        public void Gerar(string NomeClasse, string Condominios, string Codigo, int IdLog, int? IdControle, int CodSistema, int Mes, int Ano, short? Tipo_Envio)
        {
            try
            {
                // With Tipo_Envio null and Mes 5 the worker sets Tipo_Envio to 3. With Mes 0 and
                // no Tipo_Envio it stays null.
                Gerar(NomeClasse, Condominios, Codigo, IdLog, null, null, null, false, null, IdControle, CodSistema, Mes, Ano, Tipo_Envio);
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// List generation with an operation character and no period.
        /// </summary>
        public void Gerar(string NomeClasse, string Condominios, string Codigo, int IdLog, char Operacao, int? IdControle, int CodSistema)
        {
            try
            {
                // The Operacao char becomes the nullable Operacao of each entry.
                Gerar(NomeClasse, Condominios, Codigo, IdLog, null, null, null, false, Operacao, IdControle, CodSistema, null, null, null);
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion

        #region Eventos

        /// <summary>
        /// Single-contributor generation for event screens: carries the user, a Chave_Gui string
        /// and an optional child event number.
        /// </summary>
        public void Gerar(string NomeClasse, int Condominio, string Codigo, int IdLog, string Usuario, string Chave_Gui, int? Evento_Filho, int? IdControle, int CodSistema)
        {
            try
            {
                // A null Evento_Filho ends up as Evento 0 on the entry.
                Gerar(NomeClasse, Condominio.ToString(), Codigo, IdLog, Usuario, Chave_Gui, Evento_Filho, false, null, IdControle, CodSistema, null, null, null);
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Same as the previous overload plus an operation character.
        /// </summary>
        public void Gerar(string NomeClasse, int Condominio, string Codigo, int IdLog, string Usuario, string Chave_Gui, int? Evento_Filho, char Operacao, int? IdControle, int CodSistema)
        {
            try
            {
                // Usuario, Chave_Gui and Operacao are copied onto the single entry built for this
                // contributor.
                Gerar(NomeClasse, Condominio.ToString(), Codigo, IdLog, Usuario, Chave_Gui, Evento_Filho, false, Operacao, IdControle, CodSistema, null, null, null);
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion

        /// <summary>
        /// Single worker behind every Gerar overload and RemoverCondominio. It validates the
        /// inputs, builds one ProcessosEntidade per code in the comma-separated list, and hands the
        /// whole list to Processos.Operacao in one call. Nothing is queued if validation fails or a
        /// code cannot be parsed.
        /// </summary>
        private void Gerar(string NomeClasse, string Condominios, string Codigo, int IdLog, string Usuario, string Chave_Gui, int? Evento_Filho, bool RemoverCondominio, char? Operacao, int? IdControle, int CodSistema, int? Mes, int? Ano, short? Tipo_Envio)
        {
            // Declared outside the try so the finally block can clear them whichever way the
            // method exits.
            Processos oPro = null;
            List<ProcessosEntidade> LstProcessos = null;

            try
            {
                // A null, empty or blank list is rejected before any work. The message follows the
                // same 85 / 90 / other choice as RemoverCondominio.
                if (string.IsNullOrWhiteSpace(Condominios))
                {
                    if (CodSistema == 85)
                    {
                        throw new GoExceptionOperacional("Condomínio não informado para envio ao EFD - Reinf");
                    }
                    else if (CodSistema == 90)
                    {
                        throw new GoExceptionOperacional("Locador não informado para envio ao EFD - Reinf");
                    }
                    else
                    {
                        throw new GoExceptionOperacional("Empresa não informada para envio ao EFD - Reinf");
                    }
                }

                // Every queued entry must reference a log id; zero or negative values stop here.
                if (IdLog <= 0)
                {
                    throw new GoExceptionOperacional("Log não informado para envio ao EFD - Reinf");
                }

                //Condomínios

                oPro = new Processos(CodSistema);
                // The list is filled completely before Operacao is called, so either all codes are
                // parsed or the exception leaves nothing queued.
                LstProcessos = new List<ProcessosEntidade>();

                // Splits on commas only. Empty pieces from input such as "10,,12," are skipped
                // below, and spaces around numbers like " 12" are accepted by int.Parse.
                string[] vetor = Condominios.Split(',');
                // Tipo_Envio for every entry, chosen once for the whole list.
                int? Operacao_Adaptador = null;

                // An explicit send type wins; the short converts implicitly to int.
                if (Tipo_Envio != null)
                {
                    Operacao_Adaptador = Tipo_Envio;
                }
                else if (Mes != null && Mes != 0)
                {
                    // Without an explicit send type, any nonzero month selects 3. Mes null or 0
                    // leaves it null.
                    Operacao_Adaptador = 3;
                }

                // Each non-blank piece becomes one entry, so "10,12" queues two entries sharing
                // all other fields.
                foreach (string iCondominio in vetor)
                {
                    // Blank pieces are skipped rather than raising errors.
                    if (!string.IsNullOrWhiteSpace(iCondominio))
                    {
                        // int.Parse throws FormatException on text such as "A1". That surfaces as
                        // a plain Exception with the same message, and nothing has been sent yet.
                        LstProcessos.Add(new ProcessosEntidade()
                        {
                            Funcao = NomeClasse,
                            Condominio = int.Parse(iCondominio),
                            Codigo = Codigo,
                            Id_Log = IdLog,
                            Usuario = Usuario,
                            Chave_Gui = Chave_Gui,
                            Evento = Evento_Filho.HasValue ? Evento_Filho.Value : 0,
                            Remover_Contribuinte_Base_Teste = RemoverCondominio,
                            Operacao = Operacao,
                            Id_Controle = IdControle,
                            Mes = Mes,
                            Ano = Ano,
                            Tipo_Envio = Operacao_Adaptador
                        });
                    }
                }

                // All entries go to Processos in one call, which is created with CodSistema.
                oPro.Operacao(LstProcessos);
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                // Clears the references whether the call succeeded or threw.
                oPro = null;
                LstProcessos = null;
            }
        }

        #endregion

        #region Info

        /// <summary>
        /// Looks up event layout information for one contributor, with no event number.
        /// </summary>
        public DataTable InfoEmpresasEvento(string Funcao, int Condominio, string Codigo)
        {
            try
            {
                // The contributor code is turned into a one-item list string.
                return InfoEmpresasEvento(Funcao, null, Condominio.ToString(), Codigo);
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Same lookup for a comma-separated list of contributors.
        /// </summary>
        public DataTable InfoEmpresasEvento(string Funcao, string Condominios, string Codigo)
        {
            try
            {
                // The event is null, so each entry gets Evento 0.
                return InfoEmpresasEvento(Funcao, null, Condominios, Codigo);
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Lookup for one contributor and a specific event.
        /// </summary>
        public DataTable InfoEmpresasEvento(string Funcao, int Evento, int Condominio, string Codigo)
        {
            try
            {
                // The event number is passed on, which also controls how Codigo is filled per
                // entry.
                return InfoEmpresasEvento(Funcao, Evento, Condominio.ToString(), Codigo);
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Builds one ProcessosEntidade per contributor, converts the list to a DataTable with
        /// ProcessosLayout.AlimentaTabela, and passes it with Funcao and the current system code to
        /// CND_REINF_RECUPERA_CONDOMINIO_EVENTO_LAYOUT. Returns the procedure's table.
        /// </summary>
        public DataTable InfoEmpresasEvento(string Funcao, int? Evento, string Condominios, string Codigo)
        {
            try
            {
                // Funcao is required because it is sent both on every entry and as @p_Funcao.
                if (string.IsNullOrWhiteSpace(Funcao))
                {
                    throw new GoExceptionOperacional("Função não informada para identificação dos evento do EFD-Reinf");
                }

                List<ProcessosEntidade> LstProcessos = new List<ProcessosEntidade>();
                string[] vetor = null;

                // A list string is split on commas like in Gerar.
                if (!string.IsNullOrWhiteSpace(Condominios))
                {
                    vetor = Condominios.Split(',');
                }
                else
                {
                    // An empty list is replaced by the single code "0", so the procedure always
                    // gets at least one row.
                    vetor = new string[] { "0" };
                }

                foreach (string iCondominio in vetor)
                {
                    // Blank pieces between commas are skipped.
                    if (!string.IsNullOrWhiteSpace(iCondominio))
                    {
                        // For event 1000 each entry's Codigo is the contributor code itself. For
                        // example, list "10,12" gives Codigo "10" and "12". For any other event,
                        // or no event, every entry shares the Codigo argument.
                        LstProcessos.Add(new ProcessosEntidade()
                        {
                            Funcao = Funcao,
                            Evento = Evento.HasValue ? Evento.Value : 0,
                            Condominio = int.Parse(iCondominio),                            
                            Codigo = Evento == 1000 ? iCondominio : Codigo
                        });
                    }
                }

                // Uses Global.StringConexao, passed through Recupera_StringConexao_eSocial, when
                // it is set. Otherwise it falls back to the default eSocial connection string.
                csDALTelmerix DAL = new csDALTelmerix(string.IsNullOrWhiteSpace(Global.StringConexao) ? BaseUtility.Retorna_StringConexao_eSocial() : BaseUtility.Recupera_StringConexao_eSocial(Global.StringConexao), "System.Data.SqlClient", false);

                // The entries travel as a whole table in one parameter instead of one call per
                // contributor.
                DbCommand Cmd = DAL.Cria_Comando("CND_REINF_RECUPERA_CONDOMINIO_EVENTO_LAYOUT");
                Cmd.CommandType = CommandType.StoredProcedure;
                DbParameter[] Par = new DbParameter[3]
                {                 
                     DAL.Cria_Parametro("@p_PROCESSOS"),
                     DAL.Cria_Parametro("@p_Funcao"),
                     DAL.Cria_Parametro("@p_Sistema"),
                };

                foreach (DbParameter Parametros in Par)
                {
                    Parametros.IsNullable = true;
                }

                // The entry list is shaped into the table layout that @p_PROCESSOS expects.
                DataTable Tabela_Cnd_Reinf_Processos = ProcessosLayout.AlimentaTabela(LstProcessos);
                Par[0].Value = Tabela_Cnd_Reinf_Processos;
                Par[1].Value = Funcao;
                // The system code comes from BaseUtility, not from any argument.
                Par[2].Value = BaseUtility.GetCodigoSistema();

                Cmd.Parameters.AddRange(Par);
                DataTable Tab = new DataTable();

                // The DAL fills Tab through the ref argument; that table is returned.
                DAL.ExecuteQuery(ref Cmd, ref Tab);
                return Tab;
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns the funcao name stored for an event and system in cndreinf_Eventos, using a
        /// parameterized text query. The connection follows the same Global.StringConexao rule as
        /// InfoEmpresasEvento.
        /// </summary>
        public string FuncaoEvento(int Evento, int CodSistema)
        {
            // Uses Global.StringConexao when it is set, otherwise the default eSocial string.
            string StringConexao = string.IsNullOrWhiteSpace(Global.StringConexao) ? BaseUtility.Retorna_StringConexao_eSocial() : BaseUtility.Recupera_StringConexao_eSocial(Global.StringConexao);

            // Starts empty and is filled by the string overload of ExecuteQuery.
            string Funcao = string.Empty;

            csDALTelmerix DAL = new csDALTelmerix(StringConexao, "System.Data.SqlClient", false);

            // Evento and CodSistema are bound as parameters, not placed into the SQL text.
            DbCommand Cmd = DAL.Cria_Comando("SELECT funcao FROM cndreinf_Eventos WHERE evento = @p_EVENTO and sistema = @p_SISTEMA");
            Cmd.CommandType = System.Data.CommandType.Text;

            DbParameter[] Par = new DbParameter[2]
            {
                 DAL.Cria_Parametro("@p_EVENTO"),
                 DAL.Cria_Parametro("@p_SISTEMA"),
            };

            Par[0].Value = Evento;
            Par[1].Value = CodSistema;

            Cmd.Parameters.AddRange(Par);

            try
            {
                // The ref string receives the query result and is returned as given by the DAL.
                DAL.ExecuteQuery(ref Cmd, ref Funcao);
                return Funcao;
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                DAL = null;
                Cmd = null;
            }
        }       

        #region Sincronizacao

        /// <summary>
        /// Tells whether a change needs confirmation for a contributor. It reads its
        /// synchronization row and returns sinc_producao only when ambiente_reinf is "0" or "2";
        /// every other case returns false.
        /// </summary>
        public static bool ExibirConfirmaAlteracao(int Condominio)
        {
            DataTable dt = new DataTable();

            try
            {
                // Runs the resource query for this contributor and the current system.
                dt = InfoSincronizacao(Condominio);

                // Requires at least one row whose first column is not blank; otherwise the
                // contributor counts as not configured.
                if (dt.Rows.Count > 0 && !string.IsNullOrWhiteSpace(dt.Rows[0][0].ToString()))
                {
                    // The environment column is compared as text, so only the exact strings "0"
                    // and "2" qualify.
                    if (dt.Rows[0]["ambiente_reinf"].ToString() == "0" || dt.Rows[0]["ambiente_reinf"].ToString() == "2")
                    {
                        // bool.Parse accepts "True" or "False" in any case. A database null
                        // becomes "" and throws, which surfaces as a plain Exception.
                        return bool.Parse(dt.Rows[0]["sinc_producao"].ToString());
                    }
                }

                // No row, blank first column or another environment all give false.
                return false;
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns the habilita_reinf flag of the contributor's synchronization row, or false when
        /// there is no usable row.
        /// </summary>
        public static bool CondominioHabilitado(int Condominio)
        {
            DataTable dt = new DataTable();

            try
            {
                dt = InfoSincronizacao(Condominio);

                if (dt.Rows.Count > 0 && !string.IsNullOrWhiteSpace(dt.Rows[0][0].ToString()))
                {
                    // Parses the column text, so a bit column reads as "True" or "False". A null
                    // value makes bool.Parse throw.
                    return bool.Parse(dt.Rows[0]["habilita_reinf"].ToString());
                }

                return false;
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Runs the info_sincronizacao resource SQL for a contributor and the current system on the
        /// eSocial connection. RemoverCondominio, ExibirConfirmaAlteracao and CondominioHabilitado
        /// read its first row.
        /// </summary>
        public static DataTable InfoSincronizacao(int Condominio)
        {
            csDALTelmerix DAL = new csDALTelmerix(BaseUtility.Retorna_StringConexao_eSocial(), "System.Data.SqlClient", false);

            // The SQL text comes from the project resources, so its columns (such as
            // ambiente_reinf, sinc_producao and habilita_reinf) are defined there.
            DbCommand Cmd = DAL.Cria_Comando(Properties.Resources.info_sincronizacao.ToString());
            Cmd.CommandType = CommandType.Text;

            DbParameter[] Par = new DbParameter[2]
            {                 
                 DAL.Cria_Parametro("@p_CONDOMINIO"),                  
                 DAL.Cria_Parametro("@p_SISTEMA"),                 
            };

            foreach (DbParameter Parametros in Par)
            {
                Parametros.IsNullable = true;
            }

            Par[0].Value = Condominio;
            // The system code is always the running one from BaseUtility.
            Par[1].Value = BaseUtility.GetCodigoSistema();            

            Cmd.Parameters.AddRange(Par);
            DataTable Tab = new DataTable();
            try
            {
                DAL.ExecuteQuery(ref Cmd, ref Tab);
                return Tab;
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                Cmd = null;
                DAL = null;
            }
        }

        /// <summary>
        /// Returns true when the first column of the info_sinc_cliente query is greater than zero.
        /// It runs on the main connection string, not the eSocial one.
        /// </summary>
        public static bool InfoSincCliente(int CodCliente)
        {
            // Uses BaseUtility.Retorna_StringConexao, unlike the eSocial lookups above.
            csDALTelmerix DAL = new csDALTelmerix(BaseUtility.Retorna_StringConexao(), "System.Data.SqlClient", false);

            DbCommand Cmd = DAL.Cria_Comando(Properties.Resources.info_sinc_cliente.ToString());
            Cmd.CommandType = CommandType.Text;

            DbParameter[] Par = new DbParameter[1]
            {                 
                DAL.Cria_Parametro("@p_CLIENTE"),
            };

            foreach (DbParameter Parametros in Par)
            {
                Parametros.IsNullable = true;
            }

            Par[0].Value = CodCliente;

            Cmd.Parameters.AddRange(Par);
            DataTable Tab = new DataTable();
            try
            {
                DAL.ExecuteQuery(ref Cmd, ref Tab);
                // Reads row 0 unconditionally. An empty result raises IndexOutOfRangeException and
                // a null count raises InvalidCastException, both surfacing as a plain Exception.
                return Convert.ToInt32(Tab.Rows[0][0]) > 0;
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                Cmd = null;
                DAL = null;
            }
        }

        /// <summary>
        /// Tells whether a month/year period is closed for a contributor in the current system,
        /// using the info_comp_fechada resource SQL on the main connection.
        /// </summary>
        public static bool CompetenciaContribuinteFechada(int Condominio, int Mes, int Ano)
        {
            csDALTelmerix DAL = new csDALTelmerix(BaseUtility.Retorna_StringConexao(), "System.Data.SqlClient", false);

            // Month and year are bound separately; the resource SQL decides how they are combined.
            DbCommand Cmd = DAL.Cria_Comando(Properties.Resources.info_comp_fechada.ToString());
            Cmd.CommandType = CommandType.Text;

            DbParameter[] Par = new DbParameter[4]
            {                 
                 DAL.Cria_Parametro("@p_CONDOMINIO"),                  
                 DAL.Cria_Parametro("@p_SISTEMA"),                 
                 DAL.Cria_Parametro("@p_MES"),
                 DAL.Cria_Parametro("@p_ANO"),
            };

            foreach (DbParameter Parametros in Par)
            {
                Parametros.IsNullable = true;
            }

            Par[0].Value = Condominio;
            Par[1].Value = BaseUtility.GetCodigoSistema();            
            Par[2].Value = Mes;                       
            Par[3].Value = Ano;                       

            Cmd.Parameters.AddRange(Par);
            DataTable Tab = new DataTable();
            try
            {
                DAL.ExecuteQuery(ref Cmd, ref Tab);

                if (Tab.Rows.Count > 0)
                {
                    // Convert.ToBoolean maps bit values and any nonzero number to true.
                    return Convert.ToBoolean(Tab.Rows[0][0]);
                }

                // No row counts as an open period.
                return false;
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                Cmd = null;
                DAL = null;
            }
        }

        /// <summary>
        /// Same check as CompetenciaContribuinteFechada, but it runs the info_comp_fechada_renda
        /// resource SQL. The parameters and result handling are identical.
        /// </summary>
        public static bool CompetenciaContribuinteFechada_Renda(int Condominio, int Mes, int Ano)
        {
            csDALTelmerix DAL = new csDALTelmerix(BaseUtility.Retorna_StringConexao(), "System.Data.SqlClient", false);

            // Only the resource name differs from the previous method.
            DbCommand Cmd = DAL.Cria_Comando(Properties.Resources.info_comp_fechada_renda.ToString());
            Cmd.CommandType = CommandType.Text;

            DbParameter[] Par = new DbParameter[4]
            {                 
                 DAL.Cria_Parametro("@p_CONDOMINIO"),                  
                 DAL.Cria_Parametro("@p_SISTEMA"),                 
                 DAL.Cria_Parametro("@p_MES"),
                 DAL.Cria_Parametro("@p_ANO"),
            };

            foreach (DbParameter Parametros in Par)
            {
                Parametros.IsNullable = true;
            }

            Par[0].Value = Condominio;
            Par[1].Value = BaseUtility.GetCodigoSistema();
            Par[2].Value = Mes;
            Par[3].Value = Ano;

            Cmd.Parameters.AddRange(Par);
            DataTable Tab = new DataTable();
            try
            {
                DAL.ExecuteQuery(ref Cmd, ref Tab);

                if (Tab.Rows.Count > 0)
                {
                    return Convert.ToBoolean(Tab.Rows[0][0]);
                }

                return false;
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                Cmd = null;
                DAL = null;
            }
        }

        /// <summary>
        /// Convenience overload that uses the current system code and the main connection string.
        /// </summary>
        public int MenorCodigoContribuinte(int Codigo)
        {
            try
            {
                // Forwards to the three-argument overload, which does the query.
                return MenorCodigoContribuinte(Codigo, BaseUtility.GetCodigoSistema(), BaseUtility.Retorna_StringConexao());
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Runs the info_cod_matriz resource SQL for a code and system on the given connection
        /// string. Returns the first column of the first row as an int, or 0 when no row comes
        /// back.
        /// </summary>
        public int MenorCodigoContribuinte(int Codigo, int Sistema, string StringConexao)
        {
            csDALTelmerix DAL = new csDALTelmerix(StringConexao, "System.Data.SqlClient", false);

            // The caller chooses the connection, so this overload can target a database other than
            // the default one.
            DbCommand Cmd = DAL.Cria_Comando(Properties.Resources.info_cod_matriz.ToString());
            Cmd.CommandType = CommandType.Text;

            DbParameter[] Par = new DbParameter[2]
            {                 
                 DAL.Cria_Parametro("@p_CONDOMINIO"),
                 DAL.Cria_Parametro("@p_SISTEMA"),
            };

            foreach (DbParameter Parametros in Par)
            {
                Parametros.IsNullable = true;
            }

            Par[0].Value = Codigo;
            Par[1].Value = Sistema;

            Cmd.Parameters.AddRange(Par);
            DataTable Tab = new DataTable();
            try
            {
                DAL.ExecuteQuery(ref Cmd, ref Tab);

                if (Tab.Rows.Count > 0)
                {
                    // Convert.ToInt32 converts numeric types and numeric strings. A database null
                    // here throws.
                    return Convert.ToInt32(Tab.Rows[0][0]);
                }

                // Zero is the "not found" result, so callers cannot tell it apart from a stored
                // code of 0.
                return 0;
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                Cmd = null;
                DAL = null;
            }
        }

        /// <summary>
        /// Tells whether movement for a registration number has been processed, using the
        /// info_movimentacao_processada resource SQL on the main connection.
        /// </summary>
        public static bool MovimentacaoProcessada(decimal NroInscricao, string Funcao)
        {
            csDALTelmerix DAL = new csDALTelmerix(BaseUtility.Retorna_StringConexao(), "System.Data.SqlClient", false);

            DbCommand Cmd = DAL.Cria_Comando(Properties.Resources.info_movimentacao_processada.ToString());
            Cmd.CommandType = CommandType.Text;

            DbParameter[] Par = new DbParameter[2]
            {                 
                 DAL.Cria_Parametro("@p_NroInscricao"),                 
                 DAL.Cria_Parametro("@p_Sistema")
            };

            foreach (DbParameter Parametros in Par)
            {
                Parametros.IsNullable = true;
            }

            Par[0].Value = NroInscricao;
            // Funcao is tested as a substring of the literal. "CND@CadCliente" or "IMV@CadCliente"
            // sends system 90, and any other function sends the running system code. A null Funcao
            // makes Contains throw.
            Par[1].Value = "CND@CadCliente,IMV@CadCliente".Contains(Funcao) ? 90 : BaseUtility.GetCodigoSistema();            

            Cmd.Parameters.AddRange(Par);
            DataTable Tab = new DataTable();
            try
            {
                DAL.ExecuteQuery(ref Cmd, ref Tab);

                if (Tab.Rows.Count > 0)
                {
                    // First column of the first row converted to bool; no row gives false.
                    return Convert.ToBoolean(Tab.Rows[0][0]);
                }

                return false;
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                Cmd = null;
                DAL = null;
            }
        }

        #endregion

        #region Visualizador de Eventos

        /// <summary>
        /// Lists the events for a function and contributor, taking only the first table of the
        /// viewer DataSet.
        /// </summary>
        public DataTable VisualizadorEventos(string Funcao, int Condominio)
        {
            try
            {
                // The event and Codigo are null, so the procedure filters by function only.
                // Tables[0] throws if the procedure returns no result set.
                return VisualizarEventos(Funcao, null, Condominio, null, BaseUtility.GetCodigoSistema()).Tables[0];
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns the full viewer DataSet for one event, contributor and code, with every result
        /// set the procedure produces.
        /// </summary>
        public DataSet VisualizadorEventosDados(int Evento, int Condominio, string Codigo)
        {
            try
            {
                // Funcao is null here, the reverse of VisualizadorEventos, which sends a function
                // and no event.
                return VisualizarEventos(null, Evento, Condominio, Codigo, BaseUtility.GetCodigoSistema());
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Overload without the software house fields; it forwards with five nulls for them.
        /// </summary>
        public bool VisualizadorOperacao(char Operacao, int Condominio, int Sistema, int Evento, int? MesInicio, int? AnoInicio, int? NovoMesInicio, int? NovoAnoInicio, int? NovoMesFinal, int? NovoAnoFinal, int? Id_Controle, int? Escrit_Cont_Ecb, int? Situacao_Juridica, int? Classif_Tributaria, string Nome_Cliente, decimal? Cpf_Cliente, string Telefone, string Celular, string Email)
        {
            // The five trailing nulls fill SoftHouse_Cnpj through SoftHouse_Email.
            return VisualizadorOperacao(Operacao, Condominio, Sistema, Evento, MesInicio, AnoInicio, NovoMesInicio, NovoAnoInicio, NovoMesFinal, NovoAnoFinal, Id_Controle, Escrit_Cont_Ecb, Situacao_Juridica, Classif_Tributaria, Nome_Cliente, Cpf_Cliente, Telefone, Celular, Email, null, null, null, null, null);
        }

        public bool VisualizadorOperacao(char Operacao, int Condominio, int Sistema, int Evento, int? MesInicio, int? AnoInicio, int? NovoMesInicio, int? NovoAnoInicio, int? NovoMesFinal, int? NovoAnoFinal, int? Id_Controle, int? Escrit_Cont_Ecb, int? Situacao_Juridica, int? Classif_Tributaria, string Nome_Cliente, decimal? Cpf_Cliente, string Telefone, string Celular, string Email, decimal? SoftHouse_Cnpj, string SoftHouse_Razao_Social, string SoftHouse_Contato, string SoftHouse_Telefone, string SoftHouse_Email)
        {
            csDALTelmerix DAL = new csDALTelmerix(BaseUtility.Retorna_StringConexao_eSocial(), "System.Data.SqlClient", false);

            DbCommand Cmd = DAL.Cria_Comando("RESP_VISUALIZADOR_EVENTOS_OPERACAO");
            Cmd.CommandType = CommandType.StoredProcedure;

            // Twenty-five parameters. The output @p_GerarEvento sits at index 19 between @p_Email
            // and the software house block, so the software house values use indexes 20 to 24.
            DbParameter[] Par = new DbParameter[25]
            {                 
                 DAL.Cria_Parametro("@p_Operacao"),
                 DAL.Cria_Parametro("@p_Condominio"),  
                 DAL.Cria_Parametro("@p_Sistema"),                 
                 DAL.Cria_Parametro("@p_Evento"),
                 DAL.Cria_Parametro("@p_MesInicio"),
                 DAL.Cria_Parametro("@p_AnoInicio"),                 
                 DAL.Cria_Parametro("@p_NovoMesInicio"),
                 DAL.Cria_Parametro("@p_NovoAnoInicio"),
                 DAL.Cria_Parametro("@p_NovoMesFinal"),
                 DAL.Cria_Parametro("@p_NovoAnoFinal"),
                 DAL.Cria_Parametro("@p_Id_Controle"),
                 DAL.Cria_Parametro("@p_Escrit_Cont_Ecb"),
                 DAL.Cria_Parametro("@p_Situacao_Juridica"),
                 DAL.Cria_Parametro("@p_Classif_Tributaria"),
                 DAL.Cria_Parametro("@p_Nome_Cliente"),
                 DAL.Cria_Parametro("@p_Cpf_Cliente"),
                 DAL.Cria_Parametro("@p_Telefone"),
                 DAL.Cria_Parametro("@p_Celular"),
                 DAL.Cria_Parametro("@p_Email"),
                 DAL.Cria_Parametro("@p_GerarEvento"),
                 DAL.Cria_Parametro("@p_SoftHouse_Cnpj"),
                 DAL.Cria_Parametro("@p_SoftHouse_Razao_Social"),
                 DAL.Cria_Parametro("@p_SoftHouse_Contato"),
                 DAL.Cria_Parametro("@p_SoftHouse_Telefone"),
                 DAL.Cria_Parametro("@p_SoftHouse_Email"),
            };

            foreach (DbParameter Parametros in Par)
            {
                Parametros.IsNullable = true;
            }

            Par[0].Value = Operacao;
            Par[1].Value = Condominio;
            Par[2].Value = Sistema;
            Par[3].Value = Evento;
            Par[4].Value = MesInicio;
            Par[5].Value = AnoInicio;
            Par[6].Value = NovoMesInicio;
            Par[7].Value = NovoAnoInicio;
            Par[8].Value = NovoMesFinal;
            Par[9].Value = NovoAnoFinal;
            Par[10].Value = Id_Controle;
            Par[11].Value = Escrit_Cont_Ecb;
            Par[12].Value = Situacao_Juridica;
            Par[13].Value = Classif_Tributaria;
            Par[14].Value = Nome_Cliente;
            Par[15].Value = Cpf_Cliente;
            Par[16].Value = Telefone;
            Par[17].Value = Celular;
            Par[18].Value = Email;
            // Index 19 gets no value; it is switched to an Int32 output so the procedure can
            // report whether an event should be generated.
            Par[19].Direction = ParameterDirection.Output;
            Par[19].DbType = DbType.Int32;
            Par[20].Value = SoftHouse_Cnpj;
            Par[21].Value = SoftHouse_Razao_Social;
            Par[22].Value = SoftHouse_Contato;
            Par[23].Value = SoftHouse_Telefone;
            Par[24].Value = SoftHouse_Email;

            Cmd.Parameters.AddRange(Par);
            try
            {
                DAL.ExecuteNonQuery(ref Cmd);

                bool Gerar = false;
                // The output is read from the same Par array after execution, since the DAL
                // command holds these parameter objects.
                if (!Convert.IsDBNull(Par[19].Value))
                {
                    // Any nonzero integer converts to true, zero to false.
                    Gerar = Convert.ToBoolean(Par[19].Value);
                }

                return Gerar;
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                DAL = null;
                Cmd = null;
                Par = null;
            }
        }

        /// <summary>
        /// Shared worker for the two viewer reads. It runs CND_REINF_VISUALIZADOR_EVENTOS on the
        /// eSocial connection and returns all result sets in a DataSet.
        /// </summary>
        private DataSet VisualizarEventos(string Funcao, int? Evento, int Condominio, string Codigo, int CodSistema)
        {
            csDALTelmerix DAL = new csDALTelmerix(BaseUtility.Retorna_StringConexao_eSocial(), "System.Data.SqlClient", false);

            DbCommand Cmd = DAL.Cria_Comando("CND_REINF_VISUALIZADOR_EVENTOS");
            Cmd.CommandType = CommandType.StoredProcedure;

            DbParameter[] Par = new DbParameter[5]
            {                 
                 DAL.Cria_Parametro("@p_FUNCAO"),
                 DAL.Cria_Parametro("@p_EVENTO"),
                 DAL.Cria_Parametro("@p_CONDOMINIO"),
                 DAL.Cria_Parametro("@p_CODIGO"),
                 DAL.Cria_Parametro("@p_SISTEMA"),
            };

            foreach (DbParameter Parametros in Par)
            {
                Parametros.IsNullable = true;
            }

            // Funcao or Evento may be null depending on which wrapper called; Codigo may also be
            // null.
            Par[0].Value = Funcao;
            Par[1].Value = Evento;
            Par[2].Value = Condominio;
            Par[3].Value = Codigo;
            Par[4].Value = CodSistema;

            Cmd.Parameters.AddRange(Par);
            DataSet Tab = new DataSet();

            try
            {
                // "table" is the name passed to the DAL for the loaded tables.
                DAL.ExecuteQuery(ref Cmd, ref Tab, "table");
                return Tab;
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                DAL = null;
                Cmd = null;
                Par = null;
                Tab = null;
            }
        }

        /// <summary>
        /// Runs RESP_VISUALIZADOR_EVENTOS_LISTA for a contributor, list type and optional starting
        /// month and year in the current system, and returns the DataSet.
        /// </summary>
        public DataSet VisualizadorEventos_Lista(char tipo, int Condominio, int? MesInicio, int? AnoInicio)
        {
            csDALTelmerix DAL = new csDALTelmerix(BaseUtility.Retorna_StringConexao_eSocial(), "System.Data.SqlClient", false);

            DbCommand Cmd = DAL.Cria_Comando("RESP_VISUALIZADOR_EVENTOS_LISTA");
            Cmd.CommandType = CommandType.StoredProcedure;

            DbParameter[] Par = new DbParameter[5]
            {                 
                 DAL.Cria_Parametro("@p_Tipo"),
                 DAL.Cria_Parametro("@p_Condominio"),
                 DAL.Cria_Parametro("@p_Sistema"),
                 DAL.Cria_Parametro("@p_MesInicio"),
                 DAL.Cria_Parametro("@p_AnoInicio"),                 
            };

            foreach (DbParameter Parametros in Par)
            {
                Parametros.IsNullable = true;
            }

            // The type is sent as a single char; null month and year are allowed.
            Par[0].Value = tipo;
            Par[1].Value = Condominio;
            Par[2].Value = BaseUtility.GetCodigoSistema();
            Par[3].Value = MesInicio;
            Par[4].Value = AnoInicio;            

            Cmd.Parameters.AddRange(Par);
            DataSet Tab = new DataSet();
            try
            {
                // Result sets load under the name "table", as in VisualizarEventos.
                DAL.ExecuteQuery(ref Cmd, ref Tab, "table");
                return Tab;
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                DAL = null;
                Cmd = null;
                Par = null;
                Tab = null;
            }
        }

        //Alterações Por Integração

        public void VisualizadorOperacaoTabelas(int Condominio, string Codigo, int Evento, int MesInicial, int AnoInicial, int? MesFinal, int? AnoFinal, Ambiente Ambiente)
        {
            try
            {
                // The contributor code becomes a one-item list and the receipt is null, so this is
                // the table-event variant of VisualizadorNovaIntegracao.
                VisualizadorNovaIntegracao(Condominio.ToString(), Codigo, Evento, MesInicial, AnoInicial, MesFinal, AnoFinal, null, Ambiente);
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Table-event update for a comma-separated list of contributors, with start and optional
        /// end periods.
        /// </summary>
        public void VisualizadorOperacaoTabelas(string Condominios, string Codigo, int Evento, int MesInicial, int AnoInicial, int? MesFinal, int? AnoFinal, Ambiente Ambiente)
        {
            try
            {
                // Receipt null; the month and year range is sent as given.
                VisualizadorNovaIntegracao(Condominios, Codigo, Evento, MesInicial, AnoInicial, MesFinal, AnoFinal, null, Ambiente);
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Periodic or non-periodic event update for one contributor, identified by a receipt
        /// instead of a period.
        /// </summary>
        public void VisualizadorOperacaoPeriodicosNaoPeriodicos(int Condominio, int Evento, string Recibo, Ambiente Ambiente)
        {
            try
            {
                // Codigo and all four period fields are null; only the receipt and event identify
                // the record.
                VisualizadorNovaIntegracao(Condominio.ToString(), null, Evento, null, null, null, null, Recibo, Ambiente);
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Same as the previous overload for a comma-separated list of contributors.
        /// </summary>
        public void VisualizadorOperacaoPeriodicosNaoPeriodicos(string Condominios, int Evento, string Recibo, Ambiente Ambiente)
        {
            try
            {
                // The list string is passed unchanged to the procedure.
                VisualizadorNovaIntegracao(Condominios, null, Evento, null, null, null, null, Recibo, Ambiente);
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }        

        /// <summary>
        /// Worker for the four viewer update wrappers. It runs CND_REINF_VISUALIZADOR_OPERACAO on
        /// the eSocial connection with either a period range (table events) or a receipt (periodic
        /// and non-periodic events), and returns nothing.
        /// </summary>
        private void VisualizadorNovaIntegracao(string Condominios, string Codigo, int Evento, int? MesInicial, int? AnoInicial, int? MesFinal, int? AnoFinal, string Recibo, Ambiente Ambiente)
        {
            csDALTelmerix DAL = new csDALTelmerix(BaseUtility.Retorna_StringConexao_eSocial(), "System.Data.SqlClient", false);

            DbCommand Cmd = DAL.Cria_Comando("CND_REINF_VISUALIZADOR_OPERACAO");
            Cmd.CommandType = CommandType.StoredProcedure;

            DbParameter[] Par = new DbParameter[9]
            {                 
                 DAL.Cria_Parametro("@p_CONDOMINIOS"),
                 DAL.Cria_Parametro("@p_CODIGO"),
                 DAL.Cria_Parametro("@p_EVENTO"),
                 DAL.Cria_Parametro("@p_MES_INICIO"),
                 DAL.Cria_Parametro("@p_ANO_INICIO"),
                 DAL.Cria_Parametro("@p_MES_FINAL"),
                 DAL.Cria_Parametro("@p_ANO_FINAL"),
                 DAL.Cria_Parametro("@p_RECIBO"),
                 DAL.Cria_Parametro("@p_AMBIENTE_REINF"),
            };

            foreach (DbParameter Parametros in Par)
            {
                Parametros.IsNullable = true;
            }

            // The comma-separated list goes to the procedure as one string.
            Par[0].Value = Condominios;
            Par[1].Value = Codigo;
            Par[2].Value = Evento;
            Par[3].Value = MesInicial;
            Par[4].Value = AnoInicial;
            Par[5].Value = MesFinal;
            Par[6].Value = AnoFinal;
            Par[7].Value = Recibo;
            // The enum is converted to its integer value.
            Par[8].Value = (int)Ambiente;

            Cmd.Parameters.AddRange(Par);

            try
            {
                // Runs without reading results; success is only the absence of an exception.
                DAL.ExecuteNonQuery(ref Cmd);
                return;                
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                DAL = null;
                Cmd = null;
                Par = null;
            }
        }

        #endregion

        #region Administracao e Transição

        /// <summary>
        /// Lists prior-administration records for a contributor and system with
        /// RESP_ADMIN_ANTERIOR_LISTA on the main connection string.
        /// </summary>
        public DataSet AdminAnterior_Listar(int Condominio, int Sistema)
        {
            // Uses the main connection, like AdminAnterior_Operacao, and not the eSocial one.
            csDALTelmerix DAL = new csDALTelmerix(BaseUtility.Retorna_StringConexao(), "System.Data.SqlClient", false);

            DbCommand CommandText = DAL.Cria_Comando("RESP_ADMIN_ANTERIOR_LISTA");
            CommandText.CommandType = CommandType.StoredProcedure;

            DbParameter[] parametros = new DbParameter[2]
            {                 
                 DAL.Cria_Parametro("@p_Condominio"),
                 DAL.Cria_Parametro("@p_Sistema"),
            };

            parametros[0].Value = Condominio;
            parametros[1].Value = Sistema;                        

            CommandText.Parameters.AddRange(parametros);            
            DataSet produtos = new DataSet();
            try
            {
                // Tables load under the name "DataSet1".
                DAL.ExecuteQuery(ref CommandText, ref produtos, "DataSet1");
                return produtos;
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                CommandText = null;
                DAL = null;
                if (produtos != null)
                {
                    produtos.Dispose();
                }
            }
        }

        /// <summary>
        /// Inserts or updates a prior-administration record through RESP_ADMIN_ANTERIOR_OPERACAO,
        /// with the write logged by the DAL. When the procedure reports a new id, it immediately
        /// queues a ParamReinf generation for the contributor with that id as the control id.
        /// </summary>
        public void AdminAnterior_Operacao(int? Id, int Condominio, int Sistema, int MesInicio, int AnoInicio, int MesFinal, int AnoFinal, string Ultimo_Recibo, int Escrit_Cont_Ecb, int Situacao_Juridica, int Classif_Tributaria, string Nome_Contato, decimal Cpf_Contato, string Telefone, string Celular, string Email, decimal? SoftHouse_Cnpj, string SoftHouse_Razao_Social, string SoftHouse_Contato, string SoftHouse_Telefone, string SoftHouse_Email, string Usuario)
        {
            csDALTelmerix DAL = new csDALTelmerix(BaseUtility.Retorna_StringConexao(), "System.Data.SqlClient", false);

            DbCommand CommandText = DAL.Cria_Comando("RESP_ADMIN_ANTERIOR_OPERACAO");
            CommandText.CommandType = CommandType.StoredProcedure;

            // Twenty-four parameters. @p_Novo_Id at index 22 is an output and @p_Ambiente at index
            // 23 is computed from the licence, so the caller supplies the first 22 only.
            DbParameter[] parametros = new DbParameter[24]
            {                 
                 DAL.Cria_Parametro("@p_Id"),
                 DAL.Cria_Parametro("@p_Condominio"),
                 DAL.Cria_Parametro("@p_Sistema"),
                 DAL.Cria_Parametro("@p_MesInicio"),
                 DAL.Cria_Parametro("@p_AnoInicio"),
                 DAL.Cria_Parametro("@p_MesFinal"),
                 DAL.Cria_Parametro("@p_AnoFinal"),
                 DAL.Cria_Parametro("@p_UltimoRecibo"),
                 DAL.Cria_Parametro("@p_Escrit_Cont_Ecb"),
                 DAL.Cria_Parametro("@p_Situacao_Juridica"),
                 DAL.Cria_Parametro("@p_Classif_Tributaria"),
                 DAL.Cria_Parametro("@p_Nome_Contato"),
                 DAL.Cria_Parametro("@p_Cpf_Contato"),
                 DAL.Cria_Parametro("@p_Telefone_Contato"),
                 DAL.Cria_Parametro("@p_Celular_Contato"),
                 DAL.Cria_Parametro("@p_Email_Contato"),
                 DAL.Cria_Parametro("@p_SoftHouse_Cnpj"),
                 DAL.Cria_Parametro("@p_SoftHouse_Razao_Social"),
                 DAL.Cria_Parametro("@p_SoftHouse_Contato"),
                 DAL.Cria_Parametro("@p_SoftHouse_Telefone"),
                 DAL.Cria_Parametro("@p_SoftHouse_Email"),
                 DAL.Cria_Parametro("@p_Usuario"),
                 DAL.Cria_Parametro("@p_Novo_Id"),
                 DAL.Cria_Parametro("@p_Ambiente")
            };

            foreach (DbParameter Parametros in parametros)
            {
                Parametros.IsNullable = true;
            }

            // A null Id goes in as null; the log setup below uses the same HasValue test to choose
            // insert or update.
            parametros[0].Value = Id;
            parametros[1].Value = Condominio;
            parametros[2].Value = Sistema;
            parametros[3].Value = MesInicio;
            parametros[4].Value = AnoInicio;
            parametros[5].Value = MesFinal;
            parametros[6].Value = AnoFinal;
            parametros[7].Value = Ultimo_Recibo;
            parametros[8].Value = Escrit_Cont_Ecb;
            parametros[9].Value = Situacao_Juridica;
            parametros[10].Value = Classif_Tributaria;
            parametros[11].Value = Nome_Contato;
            parametros[12].Value = Cpf_Contato;
            parametros[13].Value = Telefone;
            parametros[14].Value = Celular;
            parametros[15].Value = Email;
            parametros[16].Value = SoftHouse_Cnpj;
            parametros[17].Value = SoftHouse_Razao_Social;
            parametros[18].Value = SoftHouse_Contato;
            parametros[19].Value = SoftHouse_Telefone;
            parametros[20].Value = SoftHouse_Email;
            parametros[21].Value = Usuario;
            // The new record id comes back through this output, read after execution.
            parametros[22].Direction = ParameterDirection.Output;
            parametros[22].DbType = DbType.Int32;

            // The licence is read on every call to choose the environment value.
            Licenca oLicenca = new Licenca();
            oLicenca.LeLicenca();
            // Client codes 9999 and 9900 send 2; every other code sends 1.
            parametros[23].Value = oLicenca.CodigoCliente == 9999 || oLicenca.CodigoCliente == 9900 ? 2 : 1; //ambiente conforme licença

            CommandText.Parameters.AddRange(parametros);
            try
            {
                //Log
                DALTelmerix.ParamLog[] oParamLog = new DALTelmerix.ParamLog[1]
                {
                    new DALTelmerix.ParamLog(
                            tabela      : "Cnd_Reinf_Processos_Info_Conds",
                            where       : "id = {0}",
                            colunas     : "*",
                            funcao      : "Parâmetros EFD-Reinf - Administração Anterior",
                            operacao    : Id.HasValue ? 'U' : 'I',
                            param_update_delete : "0",
                            param_insert : "22")
                };

                // The log definition is attached before execution so the DAL logs this write. The
                // strings "0" and "22" coincide with the positions of @p_Id and @p_Novo_Id in the
                // parameter array.
                DAL.ParamLog = oParamLog;
                DAL.ExecuteNonQuery(ref CommandText);
             
                // Zero means no id came back, and then no generation is queued.
                int Novo_Id = 0;
                // A null output leaves Novo_Id at 0.
                if (!Convert.IsDBNull(parametros[22].Value))
                {
                    Novo_Id = Convert.ToInt32(parametros[22].Value);
                }

                // Generation runs only after a successful save that returned an id.
                if (Novo_Id != 0)
                {
                    string Funcao = string.Empty;

                    // The function name follows the Sistema argument: 90 gives IMV@ParamReinf, 85
                    // gives CND@ParamReinf, and any other value gives GER@ParamReinf.
                    switch (Sistema)
                    {
                        case 90:
                            Funcao = "IMV@ParamReinf";
                            break;
                        case 85:
                            Funcao = "CND@ParamReinf";
                            break;
                        default:
                            Funcao = "GER@ParamReinf";
                            break;
                    }

                    // Resolves to the six-argument Gerar with Novo_Id as IdControle. It uses
                    // DAL.IdLog from the logged execution and the running system code rather than
                    // Sistema; Gerar rejects the call if that log id is not positive.
                    Gerar(Funcao, Condominio, Condominio.ToString(), DAL.IdLog, Novo_Id, BaseUtility.GetCodigoSistema());
                }
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional gexo)
            {
                throw new GoExceptionOperacional(gexo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                CommandText = null;
                DAL = null;
                parametros = null;
            }
        }
        #endregion
        #endregion
        #endregion
    }
}
