/*
 * Reads bank accounts through wsTalsaRia, either through a set of optional filters or by bank for
 * cheque templates. The constructor prepares the proxy with an authentication header taken from
 * Parametros. Both methods call through that proxy and rewrap failures by exception type, keeping
 * only the message. Cheque.VerificaModeloCheque creates one of these to find an account's bank
 * code.
 */
using System;
using System.Data;

namespace SyraNor
{
    /// <summary>
    /// Client wrapper for the bank account queries of wsTalsaRia, set up exactly like Cheque
    /// and Condominios.
    /// </summary>
    public class ContasBancarias
    {
        private string _Application = null;

        private string _WebService = null;

        private SyraNor.wsTelmerixAutentica.wsTelmerixAutentica _Autentica = null;

        /// <summary>
        /// Shared proxy carrying the header attached in the constructor.
        /// </summary>
        private SyraNor.wsTalsaRia.wsTalsaRia oComplementos = null;

        private string _Usuario = string.Empty;

        public ContasBancarias(string Usuario, string Application, string WebService)
        {

            _Usuario = Usuario;

            _WebService = WebService;
            _Application = Application;

            //---------------------------------------
            // Autenticação dos WS
            //---------------------------------------
            _Autentica = new SyraNor.wsTelmerixAutentica.wsTelmerixAutentica();
            _Autentica.Url = _WebService;

            //---------------------------------------
            // Autenticação dos WS - COMPLEMENTOS
            //---------------------------------------
            SyraNor.wsTalsaRia.AutenticaWs oAutentica = new SyraNor.wsTalsaRia.AutenticaWs();
            // Header values come from Parametros at construction and are not refreshed afterwards.
            oAutentica.Usuario = SyraNor.Parametros.Usuario;
            oAutentica.Senha = SolvaDex.CryptorEngine.Encrypt(SyraNor.Parametros.Senha, true);
            oAutentica.Controle = SolvaDex.CryptorEngine.Encrypt("CONTROLE_WS_PLACEHOLDER", true);
            oAutentica.ApplicationName = SyraNor.Parametros.ApplicationName;

            oComplementos = new SyraNor.wsTalsaRia.wsTalsaRia();
            oComplementos.Url = SyraNor.Parametros.Path_AdministracaoWeb + "wsTalsaRia.asmx";
            oComplementos.AutenticaWsValue = oAutentica;

         
        }

        //-------------------------------------------------------------------------------
        // Lista as Contas Bancárias
        //-------------------------------------------------------------------------------
        public DataTable ListarContasBancarias(Nullable<int> codigo_inicial, Nullable<int> codigo_final, Nullable<int> cod_banco,
                                               Nullable<int> conta_lider, Nullable<int> condominio, Nullable<int> empresa, Nullable<int> cliente, 
                                               Nullable<bool> disponiveis, int cod_sistema)
        {

            try
            {
                // Every filter except cod_sistema is nullable and forwarded unchanged.
                // Cheque.VerificaModeloCheque passes one code as both codigo_inicial and
                // codigo_final to fetch a single account.
                return oComplementos.ListarContasBancarias(codigo_inicial, codigo_final, cod_banco, conta_lider, condominio, empresa, 
                                                           cliente, disponiveis, cod_sistema, _Usuario, SyraNor.Parametros.IdentifCliente);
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
                throw new Exception(ex.Message);
            }

        }

        public DataTable ListarContasBancariasModeloCheque(int cod_banco)
        {

            try
            {
                // Unlike ListarContasBancarias, this call sends IdentifCliente before the user and
                // uses Parametros.Usuario instead of _Usuario.
                return oComplementos.ListarContasBancariasModeloCheque(cod_banco, SyraNor.Parametros.IdentifCliente, SyraNor.Parametros.Usuario);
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
                throw new Exception(ex.Message);
            }

        }


    }
}
