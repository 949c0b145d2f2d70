/*
 * Lists invoices through the wsTalsaRia web service for one company, forwarding the number and
 * date ranges and a situation filter along with the configured user and client identifier. The
 * constructor builds the authenticated proxy.
 */
using System;
using SyraNor;

namespace TalsaRia.App_Code
{
    public class NotasFiscais
    {
        private SyraNor.wsTalsaRia.wsTalsaRia oComplementos;

        public NotasFiscais()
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
        /// empresa is required, while the number and date bounds may be null; situacao is sent as
        /// text unchanged.
        /// </summary>
        public System.Data.DataTable ListaNotasFiscais(Int32 empresa, Nullable<Int32> nota_ini, Nullable<Int32> nota_fin, Nullable<DateTime> dt_ini, Nullable<DateTime> dt_fin, String situacao)
        {
            try
            {
                return oComplementos.ListaNotasFiscais(empresa, nota_ini, nota_fin, dt_ini, dt_fin, situacao,
                    SyraNor.Parametros.Usuario, SyraNor.Parametros.IdentifCliente);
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
