/*
 * Queries condominium data through wsTalsaRia: a filtered list, a code range and an entry-number
 * check, plus an access check built on the range query. The constructor prepares the service proxy
 * with an authentication header taken from Parametros. Every method calls through that proxy and
 * rewraps failures by type, keeping only the message.
 */
using System;
using SolvaDex;
using System.Data;
using SyraNor.wsTelmerixAutentica;
using SyraNor.wsTalsaRia;

namespace SyraNor
{
    /// <summary>
    /// Client wrapper for the condominium queries of wsTalsaRia. It is set up exactly like
    /// Cheque, and every failure is rethrown with only its message kept.
    /// </summary>
    public class Condominios
    {

        private SyraNor.wsTelmerixAutentica.wsTelmerixAutentica _Autentica = null;
        /// <summary>
        /// Shared proxy; the header attached in the constructor goes with the calls made through
        /// it.
        /// </summary>
        private SyraNor.wsTalsaRia.wsTalsaRia oComplementos = null;
        
        private string _Application = null;

        private string _WebService = null;

        private string _Usuario = string.Empty;

        public Condominios(string Usuario, string Application, string WebService)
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
            // Header values are read from Parametros once, here. Later changes to
            // Parametros.Usuario or Parametros.Senha do not reach this instance.
            oAutentica.Usuario = SyraNor.Parametros.Usuario;
            oAutentica.Senha = SolvaDex.CryptorEngine.Encrypt(SyraNor.Parametros.Senha, true);
            oAutentica.Controle = SolvaDex.CryptorEngine.Encrypt("CONTROLE_WS_PLACEHOLDER", true);
            oAutentica.ApplicationName = SyraNor.Parametros.ApplicationName;

            oComplementos = new SyraNor.wsTalsaRia.wsTalsaRia();
            oComplementos.Url = SyraNor.Parametros.Path_AdministracaoWeb + "wsTalsaRia.asmx";
            oComplementos.AutenticaWsValue = oAutentica;
            
        }


        //---------------------------------------------------------------------------
        //Verifica se o condominio esta nas condiçôes e a um acesso
        //---------------------------------------------------------------------------
        public string VerificaAcesso_Condominio(int condominio)
        {

            // Uses the same code for both ends of the range, so only that condominium is
            // requested. Failures reach the caller already rewrapped by ListaCondominios, since
            // this method has no handler of its own.
            DataTable dtMensagem = this.ListaCondominios(condominio, condominio);

            // Zero rows give the same message whatever the cause, because the query result does
            // not say why nothing came back.
            if (dtMensagem.Rows.Count < 1)
            {
                return "O condomínio não existe ou o usuário não possui acesso.";
            }

            // An empty string means the check passed, so callers test the text rather than a bool.
            return string.Empty;
        }

        //---------------------------------------------------------------------------
        // Lista todos os condominios disponíveis para o usuário
        //---------------------------------------------------------------------------
        public DataTable ListaCondominios(Nullable<bool> Ativa, string Nome, Nullable<int> cta_vinc, Nullable<int> cod_plano)
        {
            try
            {
                // This overload sends _Usuario, while the range overload and VerificaNrContasPagar
                // send Parametros.Usuario.
                return oComplementos.ListaCondominios(Ativa, Nome, cta_vinc, cod_plano, _Usuario, SyraNor.Parametros.IdentifCliente);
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

        //---------------------------------------------------------------------------
        // Lista todos os condominios
        //---------------------------------------------------------------------------
        public DataTable ListaCondominios(int CondoIni, int CondoFin)
        {
            try
            {
                // Calls the remote ListaCondo, not ListaCondominios, with CondoIni and CondoFin as
                // given. Passing one value twice selects a single code.
                return oComplementos.ListaCondo(CondoIni, CondoFin, Parametros.Usuario, Parametros.IdentifCliente);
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

        //-------------------------------------------------------------------------
        // Verifica se o lançamento esta em manutenção
        //-------------------------------------------------------------------------
        public DataTable VerificaNrContasPagar(decimal nrolancto, string tipo)
        {
            try
            {
                // nrolancto is decimal here and tipo is a free string; both go to the service
                // unchanged, and its table is returned as is.
                return oComplementos.VerificaNrContasPagar(nrolancto, tipo, Parametros.Usuario, Parametros.IdentifCliente);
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
