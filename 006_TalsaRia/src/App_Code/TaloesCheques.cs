/*
 * Lists cheque books for a bank account through the wsTalsaRia web service, using a proxy
 * authenticated in the constructor and adding the configured user and client identifier.
 */
using System;
using SyraNor;

namespace TalsaRia.App_Code
{
    public class TaloesCheques
    {
        private SyraNor.wsTalsaRia.wsTalsaRia oComplementos;
        public TaloesCheques()
        {
            // Header: configured user, CryptorEngine-encrypted password and control string,
            // application name.
            SyraNor.wsTalsaRia.AutenticaWs _Autentica = new SyraNor.wsTalsaRia.AutenticaWs();
            _Autentica.Usuario = SyraNor.Parametros.Usuario;
            _Autentica.Senha = new CryptorEngine().Encrypt(SyraNor.Parametros.Senha, true);
            _Autentica.Controle = new CryptorEngine().Encrypt("CONTROLE_WS_PLACEHOLDER", true);
            _Autentica.ApplicationName = SyraNor.Parametros.ApplicationName;

            oComplementos = new SyraNor.wsTalsaRia.wsTalsaRia()
            {
                Url = SyraNor.Parametros.Path_AdministracaoWeb + "wsTalsaRia.asmx",
                AutenticaWsValue = _Autentica
            };
        }

        /// <summary>
        /// The account is required; the book range and the disponiveis filter may be null and are
        /// forwarded unchanged.
        /// </summary>
        public System.Data.DataTable ListarTaloesLoockup(Int32 conta_bancaria, Nullable<Int32> talao_inicial, Nullable<Int32> talao_final, Nullable<int> disponiveis)
        {
            try
            {
                return oComplementos.ListarTaloesLoockup(conta_bancaria, talao_inicial, talao_final, disponiveis, SyraNor.Parametros.Usuario, SyraNor.Parametros.IdentifCliente);
            }
            catch (GoException ex)
            {
                // Re-raises the same exception type with only the message.
                throw new GoException(ex.Message);
            }
            catch (GoExceptionOperacional ex)
            {
                throw new GoExceptionOperacional(ex.Message);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
    }
}
