/*
 * Forwards report catalogue and report variable requests to a SOAP web service proxy, adding the
 * client identifier from Parametros to each call. The constructor builds the proxy once with an
 * authentication header and endpoint, and every later method uses that same proxy. Each public
 * method wraps its call in the same rethrow pattern. The insert, update and delete helpers all go
 * through Reports_Operacao with a one-letter operation code.
 */
using System;
using System.Data;

namespace SyraNor
{

    public class Reports
    {
        /// <summary>
        /// Created only in the constructor and reused by every method. The user, encrypted password
        /// and URL are read from Parametros at construction, so later changes to those settings do
        /// not reach an existing Reports object.
        /// </summary>
        private wsReports.wsReports oReport;

        public Reports()
        {
            // The password and the fixed control string both go through CryptorEngine.Encrypt with
            // true before being placed in the header, while the user name and application name are
            // sent as read.
            var loReportAuth = new wsReports.AutenticaWs
            {
                Usuario = Parametros.Usuario,
                Senha = SolvaDex.CryptorEngine.Encrypt(Parametros.Senha, true),
                Controle = SolvaDex.CryptorEngine.Encrypt("CONTROL_KEY_PLACEHOLDER", true),
                ApplicationName = Parametros.ApplicationName
            };
            // The endpoint is built by plain concatenation, so Path_AdministracaoWeb must end with
            // a separator. A base ending in "/" yields ".../wsReports.asmx", while a base without
            // it glues the file name onto its last segment.
            this.oReport = new wsReports.wsReports
            {
                Url = Parametros.Path_AdministracaoWeb + @"wsReports.asmx",
                AutenticaWsValue = loReportAuth
            };
        }

        public DataTable Reports_Sel(int? id, int? sistema, string classe, string chave, bool SoDescricao)
        {
            try
            {
                // Passing empty title and title filter strings makes this the same query as the
                // seven-argument overload with no title criteria. Exceptions from that overload
                // are already rewrapped there and get rewrapped once more here, keeping the same
                // message.
                return this.Reports_Sel(id, sistema, classe, chave, SoDescricao, String.Empty, String.Empty);
            }
            catch (GoException ex)
            {
                // Only the message survives the rethrow, not the stack trace or inner exception.
                // GoException and GoExceptionOperacional keep their type, and anything else becomes a
                // plain Exception. The specific catches must stay ahead of the Exception catch, or
                // they would never be reached.
                throw new GoException(ex.Message);
            }
            catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }

        public DataTable Reports_Sel(int? id, int? sistema, string classe, string chave, bool SoDescricao, string titulo, string titulo_like)
        {
            try
            {
                // IdentifCliente is read from Parametros on each call rather than captured once,
                // unlike the credentials and URL.
                return this.oReport.Reports_Sel(id, sistema, classe, chave, SoDescricao, titulo, titulo_like, Parametros.IdentifCliente);
            }
            catch (GoException ex)
            {
                throw new GoException(ex.Message);
            }
            catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }

        public DataTable Reports_Variaveis_Sel(int idReport)
        {
            try
            {
                // Only the report id is sent besides the client identifier, and the service's
                // DataTable is returned unchanged.
                return this.oReport.Reports_Variaveis_Sel(idReport, Parametros.IdentifCliente);
            }
            catch (GoException ex)
            {
                throw new GoException(ex.Message);
            }
            catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }

        public int Reports_Variaveis_Operacao(char tp, int? id, int? idReport, string nome, string valorPadrao, string descricao, string tipo, bool? obrigatorio, byte[] report, string tituloReport, string versaoReport)
        {
            try
            {
                // The report's bytes, title and version are forwarded unchanged alongside the
                // variable fields. The value of tp is passed straight to the service without being
                // checked here.
                return this.oReport.Reports_Variaveis_Operacao(tp, id, idReport, nome, valorPadrao, descricao, tipo, obrigatorio, report ,tituloReport, versaoReport, Parametros.IdentifCliente);
            }
            catch (GoException ex)
            {
                throw new GoException(ex.Message);
            }
            catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }

        public void CopiarVariaveis(int idModeloBase, int idNovoModelo)
        {
            try
            {
                // Nothing is returned, so a failure shows only as one of the three rethrown
                // exception types.
                this.oReport.CopiarVariaveis(idModeloBase, idNovoModelo, Parametros.IdentifCliente);
            }
            catch (GoException ex)
            {
                throw new GoException(ex.Message);
            }
            catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }


        /// <summary>
        /// Returns a Type of Entity in Dataset
        /// </summary>
        /// <returns>A Dataset of Entity <paramref name="classe"/> in API Report</returns>
        public DataSet RetornaDataSetModelo(string classe)
        {
            try
            {
                // The entity name in classe is passed as given, with no validation on this side.
                return this.oReport.RetornaDataSetModelo(classe, Parametros.IdentifCliente);
            }
            catch (GoException ex)
            {
                throw new GoException(ex.Message);
            }
            catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }

        public int Reports_Operacao(char tp, int? id, int? sistema, string classe, string titulo, string chave, byte[] Valor, bool? padrao, int? versao)
        {
            try
            {
                // This is the single entry point for writing report rows, and the helpers below
                // supply 'I', 'U' or 'D' as tp.
                return this.oReport.Reports_Operacao(tp, id, sistema, classe, titulo, chave, Valor, padrao, versao, Parametros.IdentifCliente);
            }
            catch (GoException ex)
            {
                throw new GoException(ex.Message);
            }
            catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }

        public int Reports_Inserir(int sistema, string classe, string titulo, string chave, byte[] valor, bool? padrao, int? versao)
        {
            try
            {
                // Insert sends a null id, and the service's int result is returned as is.
                return this.Reports_Operacao('I', null, sistema, classe, titulo, chave, valor, padrao, versao);
            }
            catch (GoException ex)
            {
                throw new GoException(ex.Message);
            }
            catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }

        public int Reports_Alterar(int id, byte[] valor, string titulo, int? versao)
        {
            try
            {
                // On update, only id, titulo, valor and versao carry caller data. The sistema and
                // padrao arguments go as null, and classe and chave go as empty strings.
                return this.Reports_Operacao('U', id, null, "", titulo, "", valor, null, versao);
            }
            catch (GoException ex)
            {
                throw new GoException(ex.Message);
            }
            catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }

        public int Reports_Excluir(int id)
        {
            try
            {
                // Delete sends just the id, with every other field null or an empty string.
                return this.Reports_Operacao('D', id, null, "", "", "", null, null, null);
            }
            catch (GoException ex)
            {
                throw new GoException(ex.Message);
            }
            catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }
    }
}
