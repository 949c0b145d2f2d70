/*
 * Wraps one web service proxy for the companies of the Gerencial module. The constructor builds
 * the proxy's authentication header and address from the session parameters, and ListaEmpresas
 * forwards the filters with the current user and client id.
 */
using System;
using SyraNor;

namespace TalsaRia.App_Code
{
    /// <summary>
    /// Thin client for the companies of the Gerencial module through the authenticated web service.
    /// </summary>
    public class Empresa_Gerencial
    {
        /// <summary>
        /// Built once per instance; every call carries the header set in the constructor.
        /// </summary>
        private SyraNor.wsTalsaRia.wsTalsaRia oComplementos;
        public Empresa_Gerencial()
        {
            SyraNor.wsTalsaRia.AutenticaWs _Autentica = new SyraNor.wsTalsaRia.AutenticaWs();
            _Autentica.Usuario = SyraNor.Parametros.Usuario;
            // The password and the control value are both encrypted with hashing before they are
            // sent.
            _Autentica.Senha = new CryptorEngine().Encrypt(SyraNor.Parametros.Senha, true);
            _Autentica.Controle = new CryptorEngine().Encrypt("CONTROLE_WS_PLACEHOLDER", true);
            _Autentica.ApplicationName = SyraNor.Parametros.ApplicationName;

            // The address is Path_AdministracaoWeb followed directly by the page name, so that
            // path must end with a separator.
            oComplementos = new SyraNor.wsTalsaRia.wsTalsaRia()
            {
                Url = SyraNor.Parametros.Path_AdministracaoWeb + "wsTalsaRia.asmx",
                AutenticaWsValue = _Autentica
            };
        }

        /// <summary>
        /// A null code or CNPJ and an empty name leave that filter open.
        /// </summary>
        public System.Data.DataTable ListaEmpresas(Nullable<int> codigo, String nome, Nullable<decimal> cnpj)
        {
            try
            {
                // The user comes before the client id in this call.
                return oComplementos.ListaEmpresas(codigo, nome, cnpj, SyraNor.Parametros.Usuario, SyraNor.Parametros.IdentifCliente);
            }
            catch (GoException ex)
            {
                // Each catch rebuilds an exception of the same type from its message alone, so
                // callers still catch GoException and GoExceptionOperacional. Any other error
                // becomes a plain Exception.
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
