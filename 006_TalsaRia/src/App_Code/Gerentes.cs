/*
 * Lists managers through the wsTalsaRia web service, adding the configured client identifier and
 * user to each request. The constructor builds a proxy authenticated with the configured user, an
 * encrypted password and an encrypted control string. ListarTodosGerentes is ListarGerentes with
 * no code range and an empty name filter.
 */
using System;
using SyraNor;

namespace TalsaRia.App_Code
{
    public class Gerentes
    {
        private SyraNor.wsTalsaRia.wsTalsaRia oComplementos;
        /// <summary>
        /// The proxy is built once per instance and shared by both list methods.
        /// </summary>
        public Gerentes()
        {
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

        public System.Data.DataTable ListarTodosGerentes()
        {
            try
            {
                // Null bounds and an empty name leave all filtering to the service.
                return ListarGerentes(null, null, "");
            }
            catch (GoException ex)
            {
                // Re-raises a new exception of the same type with only the original message.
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

        public System.Data.DataTable ListarGerentes(System.Nullable<int> Gerente_ini, System.Nullable<int> Gerente_Fin, String nome)
        {
            try
            {
                // The trailing arguments go as client identifier then user, the reverse of the
                // order used by Imoveis and Locadores.
                return oComplementos.ListarGerentes(Gerente_ini, Gerente_Fin, nome, SyraNor.Parametros.IdentifCliente, SyraNor.Parametros.Usuario);
            }
            catch (GoException ex)
            {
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
