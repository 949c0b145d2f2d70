/*
 * Thin wrapper over the wsTalsaRia web service for property lookups: properties, property types,
 * classifications and types. Each method forwards its filters unchanged, appends the configured
 * user and client identifier in that order, and returns the service's DataTable. The constructor
 * prepares the authenticated proxy that all four methods share, so one instance can serve repeated
 * lookups. Errors are re-raised as a new exception of the same type with only the original
 * message.
 */
using System;
using SyraNor;

namespace TalsaRia.App_Code
{
    public class Imoveis
    {
        private SyraNor.wsTalsaRia.wsTalsaRia oComplementos;
        /// <summary>
        /// The authentication header carries the configured user, the password encrypted with
        /// CryptorEngine, an encrypted control string and the application name; the URL is the
        /// administration web path with wsTalsaRia.asmx appended.
        /// </summary>
        public Imoveis()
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

        /// <summary>
        /// The code range and locador may be null; tipo and the three status flags (vagos,
        /// alugados, baixados) are passed exactly as given, so the service decides how they
        /// combine.
        /// </summary>
        public System.Data.DataTable ImoveisListaLK(Nullable<int> codigoInicial, Nullable<int> codigoFinal, String endereco, int tipo, Boolean vagos, Boolean alugados, Boolean baixados, Nullable<int> locador)
        {
            try
            {
                return oComplementos.ImoveisListaLK(codigoInicial, codigoFinal, endereco, tipo, vagos, alugados, baixados, locador, SyraNor.Parametros.Usuario, SyraNor.Parametros.IdentifCliente);
            }
            catch (GoException ex)
            {
                // Same type is re-raised so callers can still tell GoException from
                // GoExceptionOperacional.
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

        /// <summary>
        /// Optional code range plus description text, the same argument pattern as
        /// ListarClassificacao and ListarTiposLK.
        /// </summary>
        public System.Data.DataTable ListarTiposImoveis_LK(Nullable<int> codigoInicial, Nullable<int> codigoFinal, String descricao)
        {
            try
            {
                return oComplementos.ListarTiposImoveis_LK(codigoInicial, codigoFinal, descricao, SyraNor.Parametros.Usuario, SyraNor.Parametros.IdentifCliente);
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

        /// <summary>
        /// Forwards the range and description to the service's classification list.
        /// </summary>
        public System.Data.DataTable ListarClassificacao(Nullable<int> codigoInicial, Nullable<int> codigoFinal, String descricao)
        {
            try
            {
                return oComplementos.ListarClassificacao(codigoInicial, codigoFinal, descricao, SyraNor.Parametros.Usuario, SyraNor.Parametros.IdentifCliente);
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

        /// <summary>
        /// Forwards to a separate service method, ListarTiposLK, distinct from
        /// ListarTiposImoveis_LK above.
        /// </summary>
        public System.Data.DataTable ListarTiposLK(Nullable<int> codigoInicial, Nullable<int> codigoFinal, String descricao)
        {
            try
            {
                return oComplementos.ListarTiposLK(codigoInicial, codigoFinal, descricao, SyraNor.Parametros.Usuario, SyraNor.Parametros.IdentifCliente);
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
