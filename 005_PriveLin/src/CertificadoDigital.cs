/*
 * Finds signing certificates in the Windows certificate stores, lets the user pick one through the
 * system picker or a separate dialog, and keeps their registration records in SQL Server through
 * csDALTelmerix. Every lookup funnels into BuscaCertificado. A blank search term goes to
 * DialogoSelecionar, while a given term walks a fixed sequence of stores, and a hit can then be
 * matched to its database record by AlimentaInfoCertificado. The registration methods wrap two
 * stored procedures: one for listing, and one for insert, update and delete. Nearly all state sits
 * in static fields, so every instance in the process shares the connection string, system code,
 * flags, selected-certificate info and last searched collection.
 */
using System;
using System.Linq;
using System.Security;
using System.Security.Cryptography;
using System.Data;
using System.Data.Common;
using System.Web;
using System.Web.Services;
using System.Security.Cryptography.X509Certificates;
using DALTelmerix;
using SyvaVia;
using GoCert.Properties;

namespace PriveLin
{
    public class CertificadoDigital : InfoCertificado
    {
        #region Propriedades

        /// <summary>
        /// Last filtered certificate collection, shared by all instances. BuscaCertificado and
        /// RecuperaCollection overwrite it, and DialogoSelecionar searches it by subject name once
        /// a choice is made, so it must still hold the collection that choice came from.
        /// </summary>
        private static X509Certificate2Collection _CollectionToFind;
        /// <summary>
        /// Backs the instance property InfoCertificado but is static, so when BuscaCertificado
        /// replaces it on one instance, every other instance sees the new, empty info object as
        /// well.
        /// </summary>
        private static InfoCertificado _InfoCertificado;
        /// <summary>
        /// Handoff slot that DialogoSelecionar reads after the CertStorageUI dialog closes. Its
        /// value is moved into InfoCertificado and the slot is set back to null, so a null here
        /// after the dialog means the selection failed.
        /// </summary>
        private static InfoCertificado _InfoCertificadoUI;
        /// <summary>
        /// Connection string for every query in the class. Each method checks it and falls back to
        /// BaseUtility.Retorna_StringConexao() when it is null, empty or whitespace.
        /// </summary>
        private static string _StringConexao;
        private static Int32 _CodigoSistema;
        /// <summary>
        /// When true, DialogoSelecionar skips the paramsistema lookup and always uses the Windows
        /// picker. AlimentaInfoCertificado then sets only Nome and skips the database record, and
        /// BuscaCertificado does not call it at all, so Id, Tipo and PIN stay unset.
        /// </summary>
        private static Boolean _NaoSelecionarDialog;
        /// <summary>
        /// Settable only through the protected Diagnostics property. When true, BuscaCertificado
        /// never opens a dialog and scans all eight store passes instead of stopping at the first
        /// hit. It also writes an HTML report and skips both the not-found error and the A3 type
        /// check.
        /// </summary>
        private static Boolean _Diagnostics;
        /// <summary>
        /// The only per-instance field. BuscaCertificado appends to it on every diagnostic run, and
        /// nothing in this class clears it, so reports from repeated runs accumulate.
        /// </summary>
        private string _DiagnosticsHtml;

        /// <summary>
        /// Coleção de certificados na aplicação
        /// </summary>
        public static X509Certificate2Collection CollectionToFind
        {
            get { return _CollectionToFind; }
            set { _CollectionToFind = value; }
        }

        /// <summary>
        /// Informações do certificado
        /// </summary>
        public InfoCertificado InfoCertificado
        {
            // Instance accessor over a static field: reading or writing it on any instance affects
            // all of them.
            get { return _InfoCertificado; }
            set { _InfoCertificado = value; }
        }
        
        /// <summary>
        /// Informações do certificado da UI
        /// </summary>
        public static InfoCertificado InfoCertificadoUI
        {
            get { return _InfoCertificadoUI; }
            set { _InfoCertificadoUI = value; }
        }
        
        /// <summary>
        /// String de Conexão com a base de dados
        /// </summary>
        public String StringConexao
        {
            // Writing here changes the connection used by every instance, not only this one.
            get { return _StringConexao; }
            set { _StringConexao = value; }
        }

        /// <summary>
        /// Código do Sistema
        /// </summary>
        public Int32 CodigoSistema
        {
            // Passed to CertStorageUI when DialogoSelecionar opens it; it is not used in any query
            // shown here.
            get { return _CodigoSistema; }
            set { _CodigoSistema = value; }
        }

        /// <summary>
        /// Indica se o dialog de seleção de certificado não deverá ser exibido
        /// </summary>
        public Boolean NaoSelecionarDialog
        {
            // Same shared flag as _NaoSelecionarDialog; setting it on one instance changes the
            // behaviour of all of them.
            get { return _NaoSelecionarDialog; }
            set { _NaoSelecionarDialog = value; }
        }

        /// <summary>
        /// Indica se os certificados a serem localizados deverão ser impressos
        /// </summary>
        protected Boolean Diagnostics
        {
            get { return _Diagnostics; }
            set
            {
                _Diagnostics = value;
            }
        }

        /// <summary>
        /// HTML report built by BuscaCertificado in diagnostic mode; callers can only read it.
        /// </summary>
        public String DiagnosticsHtml
        {
            get { return _DiagnosticsHtml; }
            private set { _DiagnosticsHtml = value; }
        }

        #endregion

        #region Construtores

        /// <summary>
        /// Construtor de <see cref="CertificadoDigital"/>
        /// </summary>
        public CertificadoDigital()
        {
            // Both lines read a property back into its own static field, so the shared values stay
            // as an earlier instance or caller left them.
            _StringConexao = this.StringConexao;
            _CodigoSistema = this.CodigoSistema;
        }

        /// <summary>
        /// Construtor de <see cref="CertificadoDigital"/>
        /// </summary>
        /// <param name="NaoSelecionarDialog"></param>
        public CertificadoDigital(Boolean NaoSelecionarDialog)
        {
            // Only the dialog flag changes here; the connection string and system code keep
            // whatever shared values they already had.
            _NaoSelecionarDialog = NaoSelecionarDialog;
        }

        /// <summary>
        /// Construtor de <see cref="CertificadoDigital"/>
        /// </summary>
        /// <param name="sConexao">String de Conexão para acesso a Base de Certificados Digitais</param>
        public CertificadoDigital(String sConexao)
        {
            // Only the connection string is replaced; the next line leaves the shared system code
            // as it was.
            _StringConexao = sConexao;
            _CodigoSistema = this.CodigoSistema;
        }

        /// <summary>
        /// Construtor de <see cref="CertificadoDigital"/>
        /// </summary>
        /// <param name="sConexao">String de Conexão para acesso a Base de Certificados Digitais</param>
        /// <param name="iSistema">Código do Sistema</param>
        public CertificadoDigital(String sConexao, Int32 iSistema)
        {
            _StringConexao = sConexao;
            _CodigoSistema = iSistema;
        }

        /// <summary>
        /// Construtor de <see cref="CertificadoDigital"/>
        /// </summary>
        /// <param name="sConexao">String de Conexão para acesso a Base de Certificados Digitais</param>
        /// <param name="iSistema">Código do Sistema</param>
        /// <param name="NaoSelecionarDialog">Indica se um dialog de seleção deverá ser apresentado, caso nenhum certificado seja indentificado, ou se um certificado antigo que ainda não foi cadastrado deverá ser utilizado</param>
        public CertificadoDigital(String sConexao, Int32 iSistema, Boolean NaoSelecionarDialog)
        {
            // Sets all three shared values at once, which also changes them for any other live
            // instance.
            _StringConexao = sConexao;
            _CodigoSistema = iSistema;
            _NaoSelecionarDialog = NaoSelecionarDialog;
        }

        #endregion

        #region Métodos
        /// <summary>
        ///  Busca Descrição a partir do Id
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public String[] RecuperaNomeTipo(Int32 Id)
        {
            // Index 0 receives nome and index 1 receives tipo_cert from the first row of the Id
            // lookup. With no matching row, both entries stay null and the array still has length
            // 2.
            String[] _Dados = new String[2];
            System.Data.DataTable oDt = CadastroConsultar(Id);

            if (oDt.Rows.Count > 0)
            {
                _Dados[0] = oDt.Rows[0]["nome"].ToString();
                _Dados[1] = oDt.Rows[0]["tipo_cert"].ToString();
            }

            return _Dados;
        }

        /// <summary>
        /// Listagem de certificados para lookup totalizando os aptos para utilização, desconsiderando vencidos ou revogados
        /// </summary>
        /// <param name="Empresa">Filtra por empresa</param>
        /// <param name="Tipo_Cert">Filtra por Tipo de Certificado (A1 ou A3)</param>
        /// <param name="Nome">Filtra por nome (LIKE)</param>
        /// <param name="Vigentes">Filtra somente certificados não vencidos e não revogados</param>
        /// <param name="Sistema">Filtra por Sistema</param>
        /// <returns>Lista de Certificados</returns>
        public DataTable LookupFiltrar(Int32 Empresa, String Tipo_Cert, String Nome, Boolean Vigentes, Int32 Sistema)
        {
            // Forwards Empresa and Vigentes; only the Id, first-status and extra filters are left
            // null for CadastroListar.
            return this.CadastroListar(null, Empresa, Tipo_Cert, Nome, null, Vigentes, Sistema);
        }

        /// <summary>
        /// Listagem de certificados utilizados no cadastro e totalizando os aptos para utilização, desconsiderando vencidos ou revogados
        /// </summary>
        /// <param name="Tipo_Cert">Filtra por Tipo de Certificado (A1 ou A3)</param>
        /// <param name="Nome">Filtra por nome (LIKE)</param>
        /// <param name="Sistema">Filtra por Sistema</param>
        /// <returns>Lista de Certificados</returns>
        public DataTable Listar(String Tipo_Cert, String Nome, Int32 Sistema)
        {
            // Sets only type, name and system; every other filter of CadastroListar is passed as
            // null.
            return this.CadastroListar(null, null, Tipo_Cert, Nome, null, null, Sistema);
        }
        /// <summary>
        /// Returns the final_mandato column for the condominium whose cgc equals the given number.
        /// The join yields one row per matching cndbloco row, so the table can hold several rows or
        /// none.
        /// </summary>
        public DataTable DataFimMandatoSindico(decimal CNPJ_CPF)
        {
            // Same connection fallback as every method here, with the SqlClient provider name
            // passed to csDALTelmerix.
            csDALTelmerix oDB = new csDALTelmerix(String.IsNullOrWhiteSpace(_StringConexao) ? BaseUtility.Retorna_StringConexao() : _StringConexao, "System.Data.SqlClient", false);
            DbCommand oCmd = oDB.Cria_Comando("Select b.final_mandato From dbo.cndbloco as b Inner join cndcondo as c on c.codigo = b.condominio Where c.cgc = @p_CGC");

            oCmd.CommandType = CommandType.Text;

            // The number is bound as a parameter rather than concatenated into the SQL text.
            DbParameter oPrm = oDB.Cria_Parametro("@p_CGC");
            oPrm.Value = CNPJ_CPF;
            oCmd.Parameters.Add(oPrm);

            DataTable _Resultado = new DataTable();

            try
            {
                // Fills _Resultado through the ref argument; the table is returned even when it
                // has no rows.
                oDB.ExecuteQuery(ref oCmd, ref _Resultado);

                return _Resultado;
            
            }
            catch (GoException error)
            {
                // Each catch rethrows a new exception of the same type carrying only the message,
                // so the original stack trace and inner exception are not kept.
                throw new GoException(error.Message);
            }
            catch (GoExceptionOperacional error)
            {
                throw new GoExceptionOperacional(error.Message);
            }
            catch (Exception error)
            {

                throw new Exception(error.Message);
            }
            finally
            {
                // Runs after the return value has been taken, so clearing _Resultado here does not
                // affect the table handed to the caller.
                oDB = null;
                oCmd = null;
                _Resultado = null;
            }
        }
        /// <summary>
        /// Returns the codigo of every condominium with this cgc; an empty table means none is
        /// registered under that number.
        /// </summary>
        public DataTable habilita_integra_sigadm_condo(decimal CNPJ_CPF)
        {
            csDALTelmerix oDB = new csDALTelmerix(String.IsNullOrWhiteSpace(_StringConexao) ? BaseUtility.Retorna_StringConexao() : _StringConexao, "System.Data.SqlClient", false);
            DbCommand oCmd = oDB.Cria_Comando("Select codigo From dbo.cndcondo Where cgc = @p_CGC");

            oCmd.CommandType = CommandType.Text;

            DbParameter oPrm = oDB.Cria_Parametro("@p_CGC");
            oPrm.Value = CNPJ_CPF;
            oCmd.Parameters.Add(oPrm);

            DataTable _Resultado = new DataTable();

            try
            {
                oDB.ExecuteQuery(ref oCmd, ref _Resultado);

                return _Resultado;

            }
            catch (GoException error)
            {
                throw new GoException(error.Message);
            }
            catch (GoExceptionOperacional error)
            {
                throw new GoExceptionOperacional(error.Message);
            }
            catch (Exception error)
            {

                throw new Exception(error.Message);
            }
            finally
            {
                oDB = null;
                oCmd = null;
                _Resultado = null;
            }
        }

        /// <summary>
        /// Listagem de certificados utilizados no cadastro e totalizando os aptos para utilização, desconsiderando vencidos ou revogados
        /// </summary>
        /// <param name="Tipo_Cert">Filtra por Tipo de Certificado (A1 ou A3)</param>
        /// <param name="Nome">Filtra por nome (LIKE)</param>
        /// <param name="Vencidos">Filtra somente certificados vencidos</param>
        /// <param name="Sistema">Filtra por Sistema</param>
        /// <returns>Lista de Certificados</returns>
        public DataTable CadastroFiltrar(String Tipo_Cert, String Nome, Boolean Vencidos, Int32 Sistema)
        {
            // Passes Vencidos as Somente_Vencidos and leaves Somente_Vigentes null, the reverse of
            // LookupFiltrar.
            return this.CadastroListar(null, null, Tipo_Cert, Nome, Vencidos, null, Sistema);
        }

        /// <summary>
        /// Listagem com o filtro de Id
        /// </summary>
        /// <param name="Id">Maior parte dos registros encontrados é somente de um registro pois o campo é PK da tb_Certificados_Digitais</param>
        /// <returns>Certificado pelo Id</returns>
        public DataTable CadastroConsultar(Int32 Id)
        {
            // Sets only the Id filter; the result is read by RecuperaNomeTipo through its first
            // row.
            return this.CadastroListar(Id, null, null, null, null, null, null);
        }


        /// <summary>
        /// Shared body of every listing method. It calls GLBSP_CERTIFICADOS_LISTA with seven
        /// filters in a fixed order, any of which may be null. Unlike the other queries it has no
        /// catch blocks, so exceptions from csDALTelmerix reach the caller unchanged.
        /// </summary>
        private DataTable CadastroListar(Int32? Id, Int32? Empresa, String Tipo_Cert, String Nome, Boolean? Somente_Vencidos, Boolean? Somente_Vigentes, Int32? Sistema)
        {
            csDALTelmerix oDB = new csDALTelmerix(String.IsNullOrWhiteSpace(_StringConexao) ? BaseUtility.Retorna_StringConexao() : _StringConexao, "System.Data.SqlClient", false);

            DbCommand oCmd = oDB.Cria_Comando("GLBSP_CERTIFICADOS_LISTA");
            oCmd.CommandType = CommandType.StoredProcedure;
            DbParameter[] _Prm = {
                                    oDB.Cria_Parametro("@p_ID"),
                                    oDB.Cria_Parametro("@p_EMPRESA"),
                                    oDB.Cria_Parametro("@p_TIPO_CERT"),
                                    oDB.Cria_Parametro("@p_NOME"),
                                    oDB.Cria_Parametro("@p_VENCIDOS"),
                                    oDB.Cria_Parametro("@p_VIGENTES"),
                                    oDB.Cria_Parametro("@p_SISTEMA")
                                 };

            // Every parameter is marked nullable because each caller passes null for the filters
            // it does not use.
            foreach (DbParameter p in _Prm) p.IsNullable = true;

            // Positions must match the names created above: 0 Id, 1 Empresa, 2 Tipo_Cert, 3 Nome,
            // 4 Somente_Vencidos, 5 Somente_Vigentes, 6 Sistema.
            _Prm[0].Value = Id;
            _Prm[1].Value = Empresa;
            _Prm[2].Value = Tipo_Cert;
            _Prm[3].Value = Nome;
            _Prm[4].Value = Somente_Vencidos;
            _Prm[5].Value = Somente_Vigentes;
            _Prm[6].Value = Sistema;

            oCmd.Parameters.AddRange(_Prm);

            DataTable _Resultado = new DataTable();

            try
            {
                oDB.ExecuteQuery(ref oCmd, ref _Resultado);

                // The finally block runs after this value is captured, so the caller still
                // receives the filled table.
                return _Resultado;
            }
            finally
            {
                oCmd = null;
                oDB = null;
                _Resultado = null;
            }
        }

        /// <summary>
        /// Looks up a certificate record with the SQL text stored in
        /// Resources.identifica_certificado. AlimentaInfoCertificado calls it with Id 0 and the
        /// name taken from the certificate.
        /// </summary>
        private DataTable IdentificaCertificado(Int32? Id, String Nome)
        {
            csDALTelmerix oDB = new csDALTelmerix(String.IsNullOrWhiteSpace(_StringConexao) ? BaseUtility.Retorna_StringConexao() : _StringConexao, "System.Data.SqlClient", false);

            DbCommand oCmd = oDB.Cria_Comando(Resources.identifica_certificado);
            DbParameter[] _Prm = {
                                    oDB.Cria_Parametro("@p_ID"),
                                    oDB.Cria_Parametro("@p_NOME")
                                 };

            // Runs as plain text, unlike the listing and operation methods, which call stored
            // procedures.
            oCmd.CommandType = CommandType.Text;

            foreach (DbParameter p in _Prm) p.IsNullable = true;

            // A null or non-positive Id is sent as 0; for example, both Id -5 and Id null become
            // 0.
            _Prm[0].Value = (Id != null && Id > 0 ? Id : 0);
            // A null, empty or whitespace name is sent as an empty string rather than as null.
            _Prm[1].Value = (string.IsNullOrWhiteSpace(Nome) ? string.Empty : Nome);

            oCmd.Parameters.AddRange(_Prm);

            DataTable _Resultado = new DataTable();

            try
            {
                oDB.ExecuteQuery(ref oCmd, ref _Resultado);

                return _Resultado;
            }
            catch (GoException error)
            {
                // Rewraps with the same type and message only; the stack trace and inner exception
                // are dropped.
                throw new GoException(error.Message.ToString());
            }
            catch (GoExceptionOperacional error)
            {
                throw new GoExceptionOperacional(error.Message.ToString());
            }
            catch (Exception error)
            {
                throw new Exception(error.Message.ToString());
            }
            finally
            {
                oCmd = null;
                oDB = null;
                _Resultado = null;
            }
        }

        public Int32 CadastroInserir(Int32 Tipo_Insc, Decimal Nro_Insc, String Nome, String Tipo_Cert, DateTime? Vencimento, Boolean solicitaSenha, String senha, 
            Boolean habilita_notif_sindico, Boolean integra_sigadm_condo, DateTime? vencto_mandato_sindico, Boolean certInstalado, DateTime? dataInstalacao, int tipoCadastro,
            Boolean certInstaladoReinf, DateTime? dataInstalacaoReinf, String observacoes)
        {
            return this.CadastroOperacao('I', null, Tipo_Insc, Nro_Insc, Nome, Tipo_Cert, Vencimento, null, solicitaSenha, senha, habilita_notif_sindico, integra_sigadm_condo, vencto_mandato_sindico, 
                                         certInstalado, dataInstalacao, observacoes, tipoCadastro, certInstaladoReinf, dataInstalacaoReinf);
        }

        public void CadastroAlterar(Int32 Id, Int32 Tipo_Insc, Decimal Nro_Insc, String Nome, String Tipo_Cert, DateTime? Vencimento, Boolean solicitaSenha, String senha, Boolean habilita_notif_sindico, Boolean integra_sigadm_condo, 
            DateTime? vencto_mandato_sindico, Boolean certInstalado, DateTime? dataInstalacao, Boolean certInstaladoReinf, DateTime? dataInstalacaoReinf, String observacoes)
        {
            // Update through operation 'U'. Sistema and tipoCadastro are passed as null, and the
            // returned id, always 0 for updates, is discarded.
            this.CadastroOperacao('U', Id, Tipo_Insc, Nro_Insc, Nome, Tipo_Cert, Vencimento, null, solicitaSenha, senha, habilita_notif_sindico, integra_sigadm_condo, vencto_mandato_sindico,
                                        certInstalado, dataInstalacao, observacoes, null, certInstaladoReinf, dataInstalacaoReinf);
        }

        public void CadastroExcluir(Int32 Id, Int32 Sistema)
        {
            // A delete needs only Id and Sistema. certInstalado is non-nullable in
            // CadastroOperacao, so false is passed where every other field is null.
            this.CadastroOperacao('D', Id, null, null, null, null, null, Sistema, null, null, null, null, null, false, null, null, null, null, null);
        }

        /// <summary>
        /// Single entry point for insert ('I'), update ('U') and delete ('D') through
        /// GLBSP_CERTIFICADOS_OPERACAO. The parameter array order differs from the signature, for
        /// example observacoes is last in the array, so a new field must be added in both places at
        /// matching indexes.
        /// </summary>
        private Int32 CadastroOperacao(Char Tp, Int32? Id, Int32? Tipo_Insc, Decimal? Nro_Insc, String Nome, String Tipo_Cert, DateTime? Vencimento, Int32? Sistema, Boolean? solicitaSenha, String senha, 
            Boolean? habilita_notif_sindico, Boolean? integra_sigadm_condo, DateTime? vencto_mandato_sindico,
            Boolean certInstalado, DateTime? dataInstalacao, String observacoes,
            Int32? tipoCadastro = null, Boolean? certInstaladoReinf = null, DateTime? dataInstalacaoReinf = null)
        {
            csDALTelmerix oDB = new csDALTelmerix(String.IsNullOrWhiteSpace(_StringConexao) ? BaseUtility.Retorna_StringConexao() : _StringConexao, "System.Data.SqlClient", false);

            DbCommand oCmd = oDB.Cria_Comando("GLBSP_CERTIFICADOS_OPERACAO");
            oCmd.CommandType = CommandType.StoredProcedure;

            DbParameter[] _Prm = {
                                    oDB.Cria_Parametro("@p_OP"),
                                    oDB.Cria_Parametro("@p_ID"),
                                    oDB.Cria_Parametro("@p_TIPO_INSC"),
                                    oDB.Cria_Parametro("@p_NRO_INSC"),
                                    oDB.Cria_Parametro("@p_NOME"),
                                    oDB.Cria_Parametro("@p_TIPO_CERT"),
                                    oDB.Cria_Parametro("@p_VENCIMENTO"),
                                    oDB.Cria_Parametro("@p_SISTEMA"),
                                    oDB.Cria_Parametro("@p_ID_OUT"),
                                    oDB.Cria_Parametro("@p_SOLICITA_SENHA"),
                                    oDB.Cria_Parametro("@p_SENHA"),
                                    oDB.Cria_Parametro("@P_HABILITA_NOTIF_SINDICO"),
                                    oDB.Cria_Parametro("@P_INTEGRA_SIGADM_CONDO"),
                                    oDB.Cria_Parametro("@P_VENCTO_MANDATO_SINDICO"),
                                    oDB.Cria_Parametro("@P_CERT_INSTALADO"),
                                    oDB.Cria_Parametro("@P_DATA_INSTALACAO"),
                                    oDB.Cria_Parametro("@P_TIPO_CADASTRO"),
                                    oDB.Cria_Parametro("@P_CERT_INSTALADO_REINF"),
                                    oDB.Cria_Parametro("@P_DATA_INSTALACAO_REINF"),
                                    oDB.Cria_Parametro("@p_OBSERVACOES")
                                 };

            // All parameters accept null, because each operation leaves the fields it does not use
            // as null.
            foreach (DbParameter p in _Prm) p.IsNullable = true;

            // Each value goes to the array slot created with the matching name. Index 8 receives
            // no value because it is the output parameter.
            _Prm[0].Value = Tp;
            _Prm[1].Value = Id;
            _Prm[2].Value = Tipo_Insc;
            _Prm[3].Value = Nro_Insc;
            _Prm[4].Value = Nome;
            _Prm[5].Value = Tipo_Cert;
            _Prm[6].Value = Vencimento;
            _Prm[7].Value = Sistema;
            // @p_ID_OUT is output-only and typed Int32, so the provider can return the new id
            // after ExecuteNonQuery.
            _Prm[8].Direction = ParameterDirection.Output;
            _Prm[8].DbType = DbType.Int32;
            _Prm[9].Value = solicitaSenha;
            _Prm[10].Value = senha;
            _Prm[11].Value = habilita_notif_sindico;
            _Prm[12].Value = integra_sigadm_condo;
            _Prm[13].Value = vencto_mandato_sindico;
            _Prm[14].Value = certInstalado;
            _Prm[15].Value = dataInstalacao;
            _Prm[16].Value = tipoCadastro;
            _Prm[17].Value = certInstaladoReinf;
            _Prm[18].Value = dataInstalacaoReinf;
            _Prm[19].Value = observacoes;

            oCmd.Parameters.AddRange(_Prm);

            Int32 oOutId;

            try
            {
                oDB.ExecuteNonQuery(ref oCmd);

                // Only inserts read the output; updates and deletes return 0 whatever the
                // procedure wrote.
                if (Tp == 'I')
                {
                    // TryParse leaves oOutId at 0 when the text is not a whole number, so 0 also
                    // signals a failed insert read.
                    Int32.TryParse(_Prm[8].Value.ToString(), out oOutId);
                }
                else
                {
                    oOutId = 0;
                }

                return oOutId;
            }
            finally
            {
                // There are no catch blocks, so database errors reach the caller unchanged.
                oCmd = null;
                oDB = null;
            }
        }
        /// <summary>
        /// Busca certificado correspondente ao Único disponível ou mostra caixa de diálogo para seleção
        /// <para>Este app deverá utilizar as propriedades de InfoCertificado após o retono para saber o modo e realizar a assinatura</para>
        /// </summary>
        /// <returns></returns>
        public System.Security.Cryptography.X509Certificates.X509Certificate2 Selecionar()
        {
            try
            {
                // A null search term makes BuscaCertificado open DialogoSelecionar instead of
                // scanning the stores. With no Tipo, the A3 subject check is skipped.
                return this.BuscaCertificado(null, X509FindType.FindBySubjectName, null, null);
            }
            catch (CryptographicException error)
            {
                // Rewrapping keeps the exception type and message but not the stack trace; the
                // same pattern repeats in every overload below.
                throw new CryptographicException(error.Message);
            }
            catch (Exception error)
            {
                throw new Exception(error.Message);
            }
        }

        /// <summary>
        /// Busca certificado do tipo informado como parâmetro ou mostra caixa de diálogo para seleção
        /// <para>Este app deverá utilizar as propriedades de InfoCertificado após o retono para saber o modo e realizar a assinatura</para>
        /// </summary>
        /// <param name="Tipo">Tipo de Certificado buscado</param>
        /// <returns>Certificado selecionado</returns>
        public X509Certificate2 Selecionar(TipoCertificado Tipo)
        {
            try
            {
                // Same dialog path, but the chosen certificate must then pass the A3 subject check
                // for Tipo, or a plain Exception is thrown.
                return this.BuscaCertificado(Tipo, X509FindType.FindBySubjectName, null, null);
            }
            catch (CryptographicException error)
            {
                throw new CryptographicException(error.Message);
            }
            catch (Exception error)
            {
                throw new Exception(error.Message);
            }
        }

        /// <summary>
        /// Busca certificado do tipo informado como parâmetro ou mostra caixa de diálogo para seleção
        /// <para>Este app deverá utilizar as propriedades de InfoCertificado após o retono para saber o modo e realizar a assinatura</para>
        /// </summary>
        /// <param name="Usuario">Indica o código do usuário no Sistema, gerando uma variável para ser armazenada no option do Telmerix.</param>
        /// <param name="Tipo">Tipo de Certificado buscado</param>
        /// <returns>Certificado selecionado</returns>
        public X509Certificate2 Selecionar(TipoCertificado Tipo, String Usuario)
        {
            try
            {
                // A non-blank Usuario makes DialogoSelecionar read the per-user paramsistema key
                // CERT_SELECAO@ followed by the trimmed user code, instead of the shared key.
                return this.BuscaCertificado(Tipo, X509FindType.FindBySubjectName, null, Usuario);
            }
            catch (CryptographicException error)
            {
                throw new CryptographicException(error.Message);
            }
            catch (Exception error)
            {
                throw new Exception(error.Message);
            }
        }

        /// <summary>
        /// Verifica se determinado certificado por nome é válido no equipamento, conectado e com validade
        /// </summary>
        /// <param name="sNome">Nome do Certificado</param>
        /// <returns>True caso localizado, False caso contrário</returns>
        public Boolean VerificaExistenciaPorNome(String sNome)
        {
            try
            {
                // Success of the lookup is the answer and the certificate is discarded.
                // InfoCertificado is still replaced and filled as a side effect.
                this.SelecionarPorNome(sNome);

                return true;
            }
            catch (CryptographicException error)
            {
                // A certificate that is not found raises a CryptographicException in
                // BuscaCertificado, and it is rethrown here rather than turned into false.
                throw new CryptographicException(error.Message);
            }
            catch (Exception)
            {
                // False comes from other exception types, such as the plain Exception from the A3
                // type check or from AlimentaInfoCertificado when the record or password is
                // missing.
                return false;
            }
        }

        /// <summary>
        /// Verifica se determinado certificado é válido no equipamento
        /// </summary>
        /// <param name="Tipo">Tipo de Certificado</param>
        /// <param name="sNome">Nome do Certificado</param>
        /// <returns>True caso localizado, False caso contrário</returns>
        public Boolean VerificaExistenciaPorNome(TipoCertificado Tipo, String sNome)
        {
            try
            {
                // Same outcome rules as the overload above, plus the A3 subject check for Tipo.
                this.SelecionarPorNome(Tipo, sNome);

                return true;
            }
            catch (CryptographicException error)
            {
                throw new CryptographicException(error.Message);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Busca certificado pelo nome
        /// </summary>
        /// <param name="sNome">Nome Contido no Certificado procurado</param>
        /// <returns>Certificado</returns>
        public X509Certificate2 SelecionarPorNome(String sNome)
        {
            try
            {
                // A blank sNome does not search by name: BuscaCertificado then opens the selection
                // dialog instead.
                return this.BuscaCertificado(null, X509FindType.FindBySubjectName, sNome, null);
            }
            catch (CryptographicException error)
            {
                throw new CryptographicException(error.Message);
            }
            catch (Exception error)
            {
                throw new Exception(error.Message);
            }
        }

        /// <summary>
        /// Busca certificado do tipo informado pelo nome
        /// </summary>
        /// <param name="Tipo">Tipo de Certificado Buscado</param>
        /// <param name="sNome">Nome Contido no Certificado procurado</param>
        /// <returns>Certificado</returns>
        public X509Certificate2 SelecionarPorNome(TipoCertificado Tipo, String sNome)
        {
            try
            {
                // Searches by name, then applies the A3 subject check for Tipo to the first match.
                return this.BuscaCertificado(Tipo, X509FindType.FindBySubjectName, sNome, null);
            }
            catch (CryptographicException error)
            {
                throw new CryptographicException(error.Message);
            }
            catch (Exception error)
            {
                throw new Exception(error.Message);
            }
        }

        /// <summary>
        /// Verifica se determinado certificado é válido no equipamento conectado e com validade
        /// </summary>
        /// <param name="sNroSerie">Número de Série do Certificado</param>
        /// <returns>True caso localizado, False caso contrário</returns>
        public Boolean VerificaExistenciaPoNroSerie(String sNroSerie)
        {
            try
            {
                // Follows the same true, false and rethrow rules as VerificaExistenciaPorNome, but
                // searches by serial number.
                this.SelecionarPorNroSerie(sNroSerie);

                return true;
            }
            catch (CryptographicException error)
            {
                throw new CryptographicException(error.Message);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Verifica se determinado certificado é válido no equipamento
        /// </summary>
        /// <param name="Tipo">Tipo de Certificado</param>
        /// <param name="sNroSerie">Número de Série do Certificado</param>
        /// <returns>True caso localizado, False caso contrário</returns>
        public Boolean VerificaExistenciaPoNroSerie(TipoCertificado Tipo, String sNroSerie)
        {
            try
            {
                this.SelecionarPorNroSerie(Tipo, sNroSerie);

                return true;
            }
            catch (CryptographicException error)
            {
                throw new CryptographicException(error.Message);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Busca certificado pelo número de série
        /// </summary>
        /// <param name="sNroSerie">Único número de Série que será procurado</param>
        /// <returns>Certificado</returns>
        public X509Certificate2 SelecionarPorNroSerie(String sNroSerie)
        {
            try
            {
                // FindBySerialNumber compares against the serial as a hexadecimal string, so
                // sNroSerie must be in that form. A blank value opens the dialog instead.
                return this.BuscaCertificado(null, X509FindType.FindBySerialNumber, sNroSerie, null);
            }
            catch (CryptographicException error)
            {
                throw new CryptographicException(error.Message);
            }
            catch (Exception error)
            {
                throw new Exception(error.Message);
            }
        }

        /// <summary>
        /// Busca certificado do tipo informado pelo número de série
        /// </summary>
        /// <param name="Tipo">Tipo de Certificado Buscado</param>
        /// <param name="sNroSerie">Único número de Série que será procurado</param>
        /// <returns>Certificado</returns>
        public X509Certificate2 SelecionarPorNroSerie(TipoCertificado Tipo, String sNroSerie)
        {
            try
            {
                // Searches by serial number, then applies the A3 subject check for Tipo to the
                // first match.
                return this.BuscaCertificado(Tipo, X509FindType.FindBySerialNumber, sNroSerie, null);
            }
            catch (CryptographicException error)
            {
                throw new CryptographicException(error.Message);
            }
            catch (Exception error)
            {
                throw new Exception(error.Message);
            }
        }


        /// <summary>
        /// Busca certificado do tipo informado conforme o tipo de busca informado no equipamento
        /// </summary>
        /// <param name="Tipo">Tipo de Certificado Procurado</param>
        /// <param name="eFindType">Informar se a pesquisa será por NomeAssunto ou NumeroSerie</param>
        /// <param name="sBuscarPor">Texto parcial que será utilizado no filtro</param>
        /// <returns>Certificado</returns>
        public X509Certificate2 BuscaCertificado(TipoCertificado? Tipo, X509FindType eFindType, String sBuscarPor, String Usuario)
        {
            // Central search behind every Selecionar, SelecionarPorNome and SelecionarPorNroSerie
            // overload. It either delegates to the dialog or scans the stores, then applies the
            // optional A3 check, stores the result in InfoCertificado.Certificado and returns it.
            X509Certificate2 oRet = null;
            X509Certificate2Collection oTemp = null;
            StoreName eStName;
            StoreLocation eStLoc;
            X509Store oStore;

            try
            {
                // Replaces the shared info object first, so a failed search leaves an empty
                // InfoCertificado rather than the previous selection.
                this.InfoCertificado = new InfoCertificado();

                // Starts as an empty certificate, so the diagnostic path, which may match nothing,
                // still has a non-null value to store and return.
                oRet = new X509Certificate2();
                oTemp = new X509Certificate2Collection();

                // With a blank term and diagnostics off, the user chooses. A diagnostic run with a
                // blank term still scans every store, listing each certificate without
                // highlighting any.
                if (String.IsNullOrWhiteSpace(sBuscarPor) && !this.Diagnostics) // Chamar o dialogo de seleção se for utilizar toda a lista localizada
                {
                    oRet.Reset();

                    oRet = this.DialogoSelecionar(Usuario);
                }
                else // procurar a partir da base atual
                {
                    eStName = StoreName.My;
                    eStLoc = StoreLocation.CurrentUser;

                    oStore = new X509Store(eStName, eStLoc);
                    oStore.Open(OpenFlags.OpenExistingOnly);

                    // Each Find narrows the previous result to certificates valid now that allow
                    // digital signatures. The validOnly argument true also drops certificates that
                    // fail validation.
                    _CollectionToFind = oStore.Certificates
                                                .Find(X509FindType.FindByTimeValid, DateTime.Now, true)
                                                .Find(X509FindType.FindByKeyUsage, X509KeyUsageFlags.DigitalSignature, true);

                    // Declared outside the loop, so once the first match is reported in
                    // diagnostics, later passes through other stores do not replace oRet.
                    Boolean oAtribuido = false;

                    // Runs at most eight passes. A normal search stops after the first pass that
                    // finds a match, while a diagnostic run always does all eight. Traced from
                    // My/CurrentUser, the passes open My CurrentUser, My LocalMachine,
                    // TrustedPeople CurrentUser, TrustedPeople LocalMachine, Root CurrentUser,
                    // Root LocalMachine, Root CurrentUser and Root LocalMachine, because
                    // TrocaStoreName leaves Root unchanged.
                    for (int i = 1; i < 9 && (oTemp.Count == 0 || this.Diagnostics); i++)
                    {
                        // The store for this pass is created from the current name and location,
                        // and TrocaStores then advances both for the next pass.
                        switch (eStName)
                        {
                            case StoreName.CertificateAuthority:
                                oStore = new X509Store(StoreName.CertificateAuthority, eStLoc);
                                TrocaStores(i, ref eStName, ref eStLoc);
                                break;
                            case StoreName.My:
                                oStore = new X509Store(StoreName.My, eStLoc);
                                TrocaStores(i, ref eStName, ref eStLoc);
                                break;
                            case StoreName.TrustedPeople:
                                oStore = new X509Store(StoreName.TrustedPeople, eStLoc);
                                TrocaStores(i, ref eStName, ref eStLoc);
                                break;
                            case StoreName.Root:
                                oStore = new X509Store(StoreName.Root, eStLoc);
                                TrocaStores(i, ref eStName, ref eStLoc);
                                break;
                        }

                        // OpenExistingOnly makes Open fail for a store that does not exist instead
                        // of creating it.
                        oStore.Open(OpenFlags.OpenExistingOnly);
                        _CollectionToFind = oStore.Certificates
                                              .Find(X509FindType.FindByTimeValid, DateTime.Now, true)
                                              .Find(X509FindType.FindByKeyUsage, X509KeyUsageFlags.DigitalSignature, true);

                        // Searches only this pass's valid signing certificates. oTemp is replaced
                        // on every pass, so only the last pass's result survives the loop.
                        oTemp = _CollectionToFind.Find(eFindType, sBuscarPor, true);

                        if (this.Diagnostics)
                        {
                            // Each store gets a header with its certificate count, separated from
                            // earlier report text by a line break; the count gets an 's' above
                            // one.
                            this.DiagnosticsHtml += (!string.IsNullOrWhiteSpace(this.DiagnosticsHtml) ? "</br>" : "")
                                                    + "<div style='background-color: #e0e0eb; text-align: center;'><b>Certificados em "
                                                    + eStLoc.ToString()
                                                    + " / "
                                                    + oStore.Name
                                                    + ":</b> "
                                                    + _CollectionToFind.Count.ToString()
                                                    + " certificado"
                                                    + (_CollectionToFind.Count > 1 ? "s" : "")
                                                    + "</div>";

                            // Highlighting needs a search term. Without one, every certificate is
                            // written as a plain striped row.
                            Boolean oAchouNomeAmigavel = !string.IsNullOrWhiteSpace(sBuscarPor);
                            Boolean oZebrar = false;
                            Boolean oFriendlyName = false;

                            foreach (X509Certificate2 _Cert in _CollectionToFind)
                            {
                                // Falls back to an exact match on the trimmed friendly name when
                                // the subject search found nothing. Only the first such
                                // certificate is added, because oTemp is no longer empty
                                // afterwards.
                                if (oAchouNomeAmigavel && oTemp.Count == 0 && _Cert.FriendlyName.Trim() == sBuscarPor)
                                {
                                    if (oTemp == null)
                                    {
                                        oTemp = new X509Certificate2Collection();
                                    }
                                    oTemp.Add(_Cert);
                                    oFriendlyName = true;
                                }

                                String oNome = _Cert.SubjectName.Name.Trim();

                                // The certificate heading oTemp gets the detailed block; all
                                // others become one-line striped rows.
                                if (oAchouNomeAmigavel && oTemp != null && oTemp.Count > 0 && oTemp[0].Equals(_Cert))
                                {
                                    if (!oAtribuido)
                                    {
                                        // Atribuir o Certificado selecionado se ainda não tiver atribuido
                                        oRet = _Cert;
                                        // Only the first highlighted certificate across all passes
                                        // becomes the returned value.
                                        oAtribuido = true;
                                    }

                                    this.DiagnosticsHtml += "<div style='background-color: #0077b3; color: #ffffff'>";
                                    this.DiagnosticsHtml += "<div><b>" + oNome + "</b></div>";
                                    // Expiry is parsed back from its display string. Certificates
                                    // here already passed FindByTimeValid before being listed.
                                    this.DiagnosticsHtml += "<b>Validade:</b> " + _Cert.GetExpirationDateString()
                                                            + (DateTime.Parse(_Cert.GetExpirationDateString()) < DateTime.Now ? " <span style='color: #e60000'><b>VENCIDO</b></span>" : "");

                                    this.DiagnosticsHtml += "</br><b>Tem chave privada:</b> ";

                                    // PrivateKey is null when the certificate has no associated
                                    // private key.
                                    if (_Cert.PrivateKey != null)
                                    {
                                        this.DiagnosticsHtml += "SIM";

                                        this.DiagnosticsHtml += "</br><b>Sucesso na assinatura:</b> ";
                                        try
                                        {
                                            // Import test: the private key is exported as XML
                                            // including private parameters and loaded into a new
                                            // provider of type PROV_RSA_AES. This succeeds only
                                            // when the key can be exported, and any failure is
                                            // reported with its message instead of ending the
                                            // report.
                                            const Int32 PROV_RSA_AES = 24;
                                            CspParameters csp = new CspParameters(PROV_RSA_AES);
                                            RSACryptoServiceProvider rsaCsp = new RSACryptoServiceProvider(csp);
                                            rsaCsp.FromXmlString(_Cert.PrivateKey.ToXmlString(true));
                                            this.DiagnosticsHtml += "SIM";
                                        }
                                        catch (Exception security)
                                        {
                                            this.DiagnosticsHtml += "<span style='color: #e60000'><b>NÃO</b></span>";
                                            this.DiagnosticsHtml += "</br>" + security.Message;
                                        }
                                    }
                                    else
                                    {
                                        // A missing key and a key that cannot be read through
                                        // PrivateKey both land here.
                                        this.DiagnosticsHtml += "<span style='color: #e60000'><b>NÃO POSSUI OU NÃO EXPORTÁVEL</b></span>";
                                    }

                                    // Exibir o Nome do Certificado (CN = ) caso tenha a info de dados
                                    if (oNome.StartsWith("CN=") || oNome.StartsWith("OU="))
                                    {
                                        // Extracts the first attribute's value. For example,
                                        // 'CN=Teste, OU=AC' loses its first three characters and
                                        // is cut at the first comma, giving 'Teste'. A subject
                                        // with no comma gets no name row.
                                        if (oNome.Contains(","))
                                        {
                                            oNome = oNome.Substring(3);
                                            oNome = oNome.Substring(0, oNome.IndexOf(","));
                                            this.DiagnosticsHtml += "<div style='background-color: #0099e6; font-size: larger;'><b>Nome: " + oNome + "</b></div>";
                                        }
                                    }

                                    // Verificar se pelo Amigável
                                    if (oFriendlyName)
                                    {
                                        // Flags a match made through the friendly name rather than
                                        // the subject, so it can be compared with the registered
                                        // name.
                                        this.DiagnosticsHtml += "<div style='background-color: #e60000'><b>IDENTIFICADO PELO NOME AMIGÁVEL, CONFERIR COM O CADASTRADO NO SISTEMA</b></div>";
                                    }

                                    this.DiagnosticsHtml += "</div>";
                                }
                                else
                                {
                                    // Alternates #ffffff and #f2f2f2 per certificate; the toggle
                                    // below also advances on highlighted rows.
                                    this.DiagnosticsHtml += "<div style='background-color: " + ((oZebrar ? "#f2f2f2" : "#ffffff")) + "'>" + oNome + "</div>";
                                }

                                oZebrar = !oZebrar;
                            }
                        }
                    }

                    // Diagnostic runs skip both the not-found error and AlimentaInfoCertificado,
                    // returning whatever oRet the report assigned.
                    if (!this.Diagnostics)
                    {
                        if (oTemp.Count == 0)
                        {
                            oRet.Reset();
                            // Only the subject name and serial number searches raise an error
                            // here; the message includes the search term.
                            switch (eFindType)
                            {
                                case X509FindType.FindBySubjectName:
                                    throw new CryptographicException("Nenhum certificado válido foi encontrado com o nome: " + sBuscarPor);
                                case X509FindType.FindBySerialNumber:
                                    throw new CryptographicException("Nenhum certificado válido foi encontrado com o número de série: " + sBuscarPor);
                            }
                        }
                        else
                        {
                            // The first match wins when several certificates contain the term.
                            oRet = oTemp[0];

                            // With NaoSelecionarDialog set, the certificate is returned without
                            // its database record, so InfoCertificado ends up holding only the
                            // certificate.
                            if (!NaoSelecionarDialog)
                            {
                                this.AlimentaInfoCertificado(oRet);
                            }
                        }
                    }

                    oStore.Close();
                }

                // The A3 check runs on both paths, including a certificate chosen in a dialog, but
                // never in diagnostic runs.
                if (Tipo != null && !this.Diagnostics)
                {
                    // This is a plain substring test on the subject. A1, A2, S1 and S2 fail when '
                    // A3, ' appears, and A3, A4, S3 and S4 fail when it does not.
                    if (Tipo == TipoCertificado.A1 || Tipo == TipoCertificado.A2 || Tipo == TipoCertificado.S1 || Tipo == TipoCertificado.S2)
                    {
                        if (oRet.SubjectName.Name.Contains(" A3, "))
                        {
                            // ToString("F") prints the enum member name, for example A1. The plain
                            // Exception passes through the generic catch below.
                            throw new Exception("O certificado digital informado não é do tipo " + Tipo.Value.ToString("F"));
                        }
                    }

                    if (Tipo == TipoCertificado.A3 || Tipo == TipoCertificado.A4 || Tipo == TipoCertificado.S3 || Tipo == TipoCertificado.S4)
                    {
                        if (!oRet.SubjectName.Name.Contains(" A3, "))
                        {
                            throw new Exception("O certificado digital informado não é do tipo " + Tipo.Value.ToString("F") + " (removível ou dispositivo externo)");
                        }
                    }
                }

                // Stored in the shared info object, so callers can read the certificate together
                // with Nome, Tipo and PIN after the call.
                this.InfoCertificado.Certificado = oRet;

                return oRet;
            }
            catch (CryptographicException error)
            {
                String mensagem = error.Message;

                // Messages containing 'conjunto de chaves' are replaced with a fixed message.
                // Every CryptographicException leaves as a new instance without its stack trace.
                if (mensagem.ToLower().Contains("conjunto de chaves"))
                {
                    mensagem = "Chave do certificado digital não existe";
                }

                throw new CryptographicException(mensagem);
            }
            catch (Exception error)
            {
                // throw error restarts the stack trace at this point; the exception type and
                // message are kept.
                throw error;
            }
            finally
            {
                // Runs after the return value is taken, so the caller still receives the
                // certificate.
                oRet = null;
                oTemp = null;

            }
        }

        /// <summary>
        /// Caso seja Store.My alterna o Location independente do anterior utilizado, caso seja Location.CurrentUser alterna os Store, utilizado pelo mecanismo de busca dos certificado pelo Store
        /// </summary>
        /// <param name="iContador">Contador das alternações</param>
        /// <param name="strName">String do Nome do Store</param>
        /// <param name="strLoc">String da Localidade do Store</param>
        private void TrocaStores(Int32 iContador, ref StoreName strName, ref StoreLocation strLoc)
        {
            try
            {
                // Even counters advance the store name before the location flips. From
                // My/CurrentUser, call 1 gives My/LocalMachine, call 2 gives
                // TrustedPeople/CurrentUser and call 3 gives TrustedPeople/LocalMachine.
                if (iContador % 2 == 0)
                {
                    this.TrocaStoreName(ref strName);
                }

                // Every call flips the location, so consecutive passes alternate between
                // CurrentUser and LocalMachine.
                this.TrocaStoreLocation(ref strLoc);
            }
            catch (Exception error)
            {
                // Rewraps with the message only, as the other helpers do.
                throw new Exception(error.Message);
            }
        }

        /// <summary>
        /// Troca os valores da string do nome dos stores
        /// </summary>
        /// <param name="strName">String que contem o nome do store a ser trocado</param>
        private void TrocaStoreName(ref StoreName strName)
        {
            try
            {
                // Advances CertificateAuthority to My, My to TrustedPeople and TrustedPeople to
                // Root. Root and any other name are left unchanged, so repeated calls settle on
                // Root.
                switch (strName)
                {
                    case StoreName.CertificateAuthority:
                        strName = StoreName.My;
                        break;
                    case StoreName.My:
                        strName = StoreName.TrustedPeople;
                        break;
                    case StoreName.TrustedPeople:
                        strName = StoreName.Root;
                        break;
                }
            }
            catch (Exception error)
            {
                throw new Exception(error.Message);
            }
        }

        /// <summary>
        /// Troca os valores da string da localidade utilizada pelo store
        /// </summary>
        /// <param name="strLoc">String com a localidade a ser trocada</param>
        private void TrocaStoreLocation(ref StoreLocation strLoc)
        {
            try
            {
                // Toggles between the two locations; any other value is left as is.
                switch (strLoc)
                {
                    case StoreLocation.CurrentUser:
                        strLoc = StoreLocation.LocalMachine;
                        break;
                    case StoreLocation.LocalMachine:
                        strLoc = StoreLocation.CurrentUser;
                        break;
                }
            }
            catch (Exception error)
            {
                throw new Exception(error.Message);
            }
        }


        /// <summary>
        /// Apresenta a caixa de diálogo para seleção do certificado digital, percorrendo os stores My e Root de CurrentUser e LocalMachine
        /// </summary>
        /// <param name="Usuario">Código do usuário no Sistema, utilizado na chave do parâmetro de seleção</param>
        /// <returns>Certificado selecionado</returns>
        public X509Certificate2 DialogoSelecionar(String Usuario)
        {
            // Stays empty when NaoSelecionarDialog is set, and in that case it is what
            // CertStorageUI receives as its connection string.
            String oDB = string.Empty;
            csDALTelmerix oCon =  null;
            DbCommand oCmd = null;
            X509Certificate2Collection oFind = null;
            X509Certificate2Collection oCerts =  null;

            // Caso seja um usuario recupera o valor da flag diferenciada por usuario, caso contrário recupera o dado para todos
            String oChave = !string.IsNullOrWhiteSpace(Usuario) ? "CERT_SELECAO@" + Usuario.Trim() : "CERT_SELECAO";

            // The per-user key, or the shared one when Usuario is blank, is read from paramsistema
            // only when dialogs are allowed; otherwise no connection is created.
            if (!this.NaoSelecionarDialog)
            {
                oDB = string.IsNullOrWhiteSpace(_StringConexao) ? BaseUtility.Retorna_StringConexao() : _StringConexao;

                oCon = new csDALTelmerix(oDB, "System.Data.SqlClient", false);
                // Trimmed, with null turned into an empty string, so a missing row and a blank
                // value look the same below.
                oCmd = oCon.Cria_Comando("SELECT LTRIM(RTRIM(ISNULL(valor,''))) FROM paramsistema WHERE chave = @p_CHAVE");
                oCmd.CommandType = CommandType.Text;

                DbParameter oPrmChave = oCon.Cria_Parametro("@p_CHAVE");
                oPrmChave.Value = oChave;
                oCmd.Parameters.Add(oPrmChave);
            }

            String _Resultado = String.Empty;

            try
            {
                if (!this.NaoSelecionarDialog)
                {
                    oCon.ExecuteQuery(ref oCmd, ref _Resultado);

                    // The first use of a key inserts it with value '0'. That skips the Windows
                    // picker and opens CertStorageUI instead.
                    if (string.IsNullOrWhiteSpace(_Resultado))
                    {
                        oCmd = null;

                        // The key is bound as a parameter again; the command built for the SELECT
                        // is discarded.
                        oCmd = oCon.Cria_Comando("INSERT INTO paramsistema ( CODIGO, CHAVE, VALOR ) SELECT 0, @p_CHAVE, '0'");
                        oCmd.CommandType = CommandType.Text;

                        DbParameter oPrmInsert = oCon.Cria_Parametro("@p_CHAVE");
                        oPrmInsert.Value = oChave;
                        oCmd.Parameters.Add(oPrmInsert);

                        oCon.ExecuteNonQuery(ref oCmd);

                        _Resultado = "0";
                    }
                }
                else
                {
                    // Forced to '1' so the Windows picker is always used when NaoSelecionarDialog
                    // is set.
                    _Resultado = "1";
                }

                // Guards direct callers; BuscaCertificado has already put a fresh info object
                // here.
                if (this.InfoCertificado == null)
                {
                    this.InfoCertificado = new InfoCertificado();
                }

                // Primeiro aqui from oFind para retorno
                oFind = new X509Certificate2Collection();

                // Buscar na local user
                if (!String.IsNullOrWhiteSpace(_Resultado) && _Resultado.Contains("1"))
                {
                    // Any value containing '1' enables the picker, for example '1' or '10'. The
                    // first collection is My/CurrentUser, filtered to valid certificates with both
                    // DigitalSignature and NonRepudiation.
                    oCerts = RecuperaCollection(StoreName.My, StoreLocation.CurrentUser);

                    // Opens up to four picker windows. Within one pass, later assignments
                    // overwrite earlier ones, so pass 0 shows My/CurrentUser and passes 1 to 3
                    // each show Root/LocalMachine. The loop ends after pass 3 if nothing was
                    // chosen.
                    for (int i = 0; i <= 3; i++)
                    {
                        // SingleSelection returns at most one certificate; cancelling returns an
                        // empty collection.
                        oFind = X509Certificate2UI.SelectFromCollection(oCerts, "Selecione o Certificado Digital para uso no aplicativo", "Certificados Digitais disponíveis",
                                                                 X509SelectionFlag.SingleSelection);

                        //Se Selecionou;
                        if (oFind.Count > 0)
                        {
                            // Fills Nome and, unless NaoSelecionarDialog is set, the registered
                            // Id, Tipo and PIN. The selection is then cleared so the final lookup
                            // below rebuilds it from _CollectionToFind.
                            this.AlimentaInfoCertificado(oFind[0]);
                            oFind.Clear();

                            break;
                        }

                        if (i < 1)
                        {
                            oCerts = RecuperaCollection(StoreName.Root, StoreLocation.CurrentUser);
                        }

                        if (i < 2)
                        {
                            oCerts = RecuperaCollection(StoreName.My, StoreLocation.LocalMachine);
                        }

                        if (i >= 3)
                        {
                            break;
                        }

                        oCerts = RecuperaCollection(StoreName.Root, StoreLocation.LocalMachine);
                    }
                }

                // Se cancelou Buscar na local machine Solicitar PIN ou algo falhou
                if (string.IsNullOrWhiteSpace(_Resultado) || !_Resultado.Contains("1") || (this.InfoCertificado.Solicitar_PIN))
                {
                    // Opens when the picker was disabled for this key or when the registered
                    // certificate asks for its PIN. It receives the connection string, system code
                    // and current name.
                    using (CertStorageUI oUI = new CertStorageUI(oDB, this.CodigoSistema, this.InfoCertificado.Nome))
                    {
                        oUI.ShowDialog();
                    }

                    // The dialog result arrives through the static InfoCertificadoUI. It is moved
                    // into InfoCertificado and cleared, so a later call cannot reuse it.
                    if (InfoCertificadoUI != null)
                    {
                        this.InfoCertificado = InfoCertificadoUI;
                        InfoCertificadoUI = null;
                    }
                    else
                    {
                        throw new CryptographicException("Falha ao recuperar informações do certificado digital");
                    }
                }

                // Atribuir o Certificado da Info para Busca Final

                if (!string.IsNullOrWhiteSpace(this.InfoCertificado.Nome))
                {
                    // Final lookup by subject name in the shared collection, keeping only valid
                    // certificates. When the picker was skipped, this collection is whatever an
                    // earlier call left there.
                    oFind = _CollectionToFind.Find(X509FindType.FindBySubjectName, this.InfoCertificado.Nome, true);
                }

                // An empty result means either nothing was chosen (no name) or the named
                // certificate is not in the collection.
                if (oFind.Count == 0)
                {
                    if (string.IsNullOrWhiteSpace(this.InfoCertificado.Nome))
                    {
                        throw new CryptographicException("Nenhum certificado selecionado");
                    }
                    else
                    {
                        throw new CryptographicException("Certificado selecionado não conectado, expirado ou inválido");
                    }
                }
                else
                {
                    return oFind[0];
                }
            }
            catch (GoException error)
            {
                throw new GoException(error.Message);
            }
            catch (GoExceptionOperacional error)
            {
                throw new GoExceptionOperacional(error.Message);
            }
            catch (Exception error)
            {
                // A CryptographicException thrown above is caught here and leaves as a plain
                // Exception with the same message.
                throw new Exception(error.Message);
            }
            finally
            {
                oCon = null;
                oCmd = null;
                oFind = null;
                oCerts = null;
            }
        }

        /// <summary>
        /// Alimenta os dados da Info de Certificado a partir do Certificado Selecionado
        /// </summary>
        /// <param name="oCert">Certificado desejado</param>
        private void AlimentaInfoCertificado(X509Certificate2 oCert)
        {
            DataTable oDt = null;

            try
            {
                // Guards direct calls from the picker path; BuscaCertificado has already created
                // the object.
                if (this.InfoCertificado == null)
                {
                    this.InfoCertificado = new InfoCertificado();
                }

                String oNome = oCert.GetNameInfo(X509NameType.SimpleName, false);

                if (String.IsNullOrWhiteSpace(oNome))
                {
                    oNome = oCert.SubjectName.Name;
                    // Fallback when no simple name exists: the value runs from after the first '='
                    // up to the first ', ', or to the end of the string. For subject O="X Y",
                    // C=BR, iIni is 2 and iFim is 7 - 2 = 5, so Substring gives the quoted text
                    // and the trim leaves X Y.
                    int iIni = (oNome.IndexOf("=") >= 0 ? oNome.IndexOf("=") + 1 : 0);
                    int iFim = (oNome.IndexOf(", ") >= 0 ? oNome.IndexOf(", ") : oNome.Length) - iIni;
                    oNome = oNome.Substring(iIni, iFim).Trim(new Char[] { '\"', '\'' });
                }

                this.InfoCertificado.Nome = oNome;

                // Verificar dados 
                if (!this.NaoSelecionarDialog)
                {
                    // Matches the database record by name only; the certificate's serial number is
                    // not consulted.
                    oDt = this.IdentificaCertificado(0, this.InfoCertificado.Nome);

                    // No row, or an id of 0 or less, counts as unregistered and ends the selection
                    // with an exception.
                    if (oDt.Rows.Count > 0 && Int32.Parse(oDt.Rows[0]["id"].ToString()) > 0)
                    {
                        this.InfoCertificado.Id = Int32.Parse(oDt.Rows[0]["id"].ToString());
                        this.InfoCertificado.CadastradoAplicacaoWeb = true;
                        // Any tipo_cert other than 'A1' is treated as A3.
                        this.InfoCertificado.Tipo = (oDt.Rows[0]["tipo_cert"].ToString() == "A1" ? TipoCertificado.A1 : TipoCertificado.A3);
                        // Accepts '1' or, ignoring case, 'true'; any other value means no PIN
                        // prompt.
                        this.InfoCertificado.Solicitar_PIN = ((oDt.Rows[0]["solicitaSenha"].ToString() == "1") || (oDt.Rows[0]["solicitaSenha"].ToString().ToLower() == "true"));

                        // An A3 certificate that does not prompt for its PIN must have its
                        // password stored, which is copied into InfoCertificado.PIN. Otherwise the
                        // selection fails.
                        if (this.InfoCertificado.Tipo == TipoCertificado.A3 && !this.InfoCertificado.Solicitar_PIN)
                        {
                            if (!string.IsNullOrWhiteSpace(oDt.Rows[0]["senha"].ToString()))
                            {
                                this.InfoCertificado.PIN = oDt.Rows[0]["senha"].ToString();
                            }
                            else
                            {
                                throw new Exception("Senha do certificado selecionado não cadastrada na aplicação web");
                            }
                        }
                    }
                    else
                    {
                        throw new Exception("ID do certificado selecionado não encontrado na aplicação web");
                    }
                }
            }
            catch (Exception error)
            {
                // throw error restarts the stack trace here; the type and message are kept.
                throw error;
            }
            finally
            {
                // The lookup table is disposed whether or not an exception was thrown.
                if(oDt != null)
                {
                    oDt.Dispose();
                }
            }
        }


        /// <summary>
        /// Recupera um conjunto de certificados
        /// </summary>
        /// <param name="strName">Nome do armazenamento de certificados</param>
        /// <param name="strLocation">Localização da certificação</param>
        /// <returns>Coleção de Certificados digitais</returns>
        public static X509Certificate2Collection RecuperaCollection(StoreName strName, StoreLocation strLocation)
        {
            X509Store oStore = null;

            try
            {
                oStore = new X509Store(strName, strLocation);
                oStore.Open(OpenFlags.OpenExistingOnly);

                // Each Find narrows the previous result, so a certificate must be valid now and
                // carry both the DigitalSignature and NonRepudiation key usages. The validOnly
                // argument true also drops certificates that fail validation.
                X509Certificate2Collection oCerts = oStore.Certificates
                                                        .Find(X509FindType.FindByTimeValid, DateTime.Now, true)
                                                        .Find(X509FindType.FindByKeyUsage, X509KeyUsageFlags.DigitalSignature, true)
                                                        .Find(X509FindType.FindByKeyUsage, X509KeyUsageFlags.NonRepudiation, true);
                oStore.Close();

                // Recuperar o Objeto da coleção para localizar no VerificarCertificadoCollection()
                CollectionToFind = oCerts;

                return oCerts;
            }
            catch (CryptographicException error)
            {
                String mensagem = error.Message;

                // Same key-set message mapping as in BuscaCertificado.
                if (mensagem.ToLower().Contains("conjunto de chaves"))
                {
                    mensagem = "Chave do certificado digital não existe";
                }

                throw new CryptographicException(mensagem);
            }
            catch (Exception error)
            {
                // Any other failure, such as a missing store under OpenExistingOnly, leaves as a
                // plain Exception with its message.
                throw new Exception(error.Message);
            }
            finally
            {
                oStore = null;
            }
        }

        #endregion
    }
}
