/*
 * Forwards a tenant lookup to the wsTalsaRia web service, appending the configured user and client
 * identifier to the caller's filters. The constructor builds the authenticated proxy used by the
 * single list method. Errors are re-raised as the same exception type with only the message.
 */
using System;
using SyraNor;

namespace TalsaRia.App_Code
{
    public class Locatario
    {
        private SyraNor.wsTalsaRia.wsTalsaRia oComplementos;
        public Locatario()
        {
            // The header holds the configured user, the CryptorEngine-encrypted password and
            // control string, and the application name.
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
        /// All filters are nullable except the name, document text and bTipoLista, which is a plain
        /// bool and is therefore always sent as true or false.
        /// </summary>
        public System.Data.DataTable ListaLocatariosLookup(Nullable<int> iLocatarioInicial,
                                                           Nullable<int> iLocatarioFinal,
                                                           String sNome,
                                                           String cnpj_cpf,
                                                           Nullable<bool> bContratosBaixados,
                                                           Nullable<int> iCodContrato,
                                                           Boolean bTipoLista,
                                                           Nullable<char> Tppessoa)
        {
            try
            {
                // Arguments keep the caller's order, with user and client identifier added last.
                return oComplementos.ListaLocatariosLookup(iLocatarioInicial, iLocatarioFinal, sNome, cnpj_cpf, bContratosBaixados, iCodContrato, bTipoLista, Tppessoa,
                    SyraNor.Parametros.Usuario, SyraNor.Parametros.IdentifCliente);
            }
            catch (GoException ex)
            {
                // Same-type re-throw keeps GoException and GoExceptionOperacional apart for
                // callers.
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
