/*
 * Forwards a lessor lookup to the wsTalsaRia web service through a proxy authenticated in the
 * constructor, adding the configured user and client identifier to the caller's filters.
 */
using System;
using SyraNor;

namespace TalsaRia.App_Code
{
    public class Locadores
    {
        private SyraNor.wsTalsaRia.wsTalsaRia oComplementos;
        public Locadores()
        {
            // Authentication header: configured user, CryptorEngine-encrypted password and control
            // string, and application name.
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
        /// Every filter is forwarded unchanged, nulls included, so how a null range, person type or
        /// active flag narrows the result is left to the service.
        /// </summary>
        public System.Data.DataTable ListarLocadores_Loockup(Nullable<int> iLocadorInicial, Nullable<int> iLocadorFinal, String sNome, Nullable<char> cTipoPessoa, String cnpj_cpf, Nullable<bool> IncluirAtivos)
        {
            try
            {
                return oComplementos.ListarLocadores_Loockup(iLocadorInicial, iLocadorFinal, sNome, cTipoPessoa, cnpj_cpf, IncluirAtivos,
                    SyraNor.Parametros.Usuario, SyraNor.Parametros.IdentifCliente);
            }
            catch (GoException ex)
            {
                // Re-raises a new exception of the same type with only the message, keeping
                // GoException and GoExceptionOperacional distinguishable.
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
