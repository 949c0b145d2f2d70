/*
 * Runs contract searches by contract range, Imovel, Locatario, Locador, Fiador or Edificio through
 * the remote service. The constructor prepares one authenticated proxy from Parametros. Each of
 * the six search methods is a thin pass-through that appends Usuario and then IdentifCliente and
 * returns the service's DataTable unchanged. Failures are rethrown as new exceptions of the same
 * kind that carry only the message, so stack traces from the service call are not kept.
 */
using System;
using SyraNor;
using SyraNor.wsTalsaRia;
using GoException = SyraNor.GoException;
using GoExceptionOperacional = SyraNor.GoExceptionOperacional;

namespace TalsaRia.App_Code
{
    public class Contratos
    {
        wsTalsaRia oComplementos;

        /// <summary>
        /// The header holds the user, the encrypted password, an encrypted fixed control value and
        /// the application name. These are fixed when the object is built, so every search on this
        /// instance uses the same credentials and URL.
        /// </summary>
        public Contratos()
        {
            AutenticaWs autenticaWs = new AutenticaWs();

            autenticaWs.Usuario = Parametros.Usuario;
            autenticaWs.Senha = (new CryptorEngine().Encrypt(Parametros.Senha, true));
            autenticaWs.Controle = (new CryptorEngine().Encrypt("CONTROLE_WS_PLACEHOLDER", true));
            autenticaWs.ApplicationName = Parametros.ApplicationName;

            oComplementos = new wsTalsaRia();
            oComplementos.Url = Parametros.Path_AdministracaoWeb + "wsTalsaRia.asmx";
            oComplementos.AutenticaWsValue = autenticaWs;         
        }

        /// <summary>
        /// Searches contract numbers from ContratoIni to ContratoFin, narrowed by TipoLocacao,
        /// Classificacao and Baixados. Null bounds and flags are passed on as null, so how an open
        /// range or a missing Baixados filter behaves is left to the service.
        /// </summary>
        public System.Data.DataTable ContratoLista(int? ContratoIni, int? ContratoFin, int? TipoLocacao, int? Classificacao, bool? Baixados)
        {
            try
            {
                return oComplementos.ContratoLista(ContratoIni, ContratoFin, TipoLocacao, Classificacao, Baixados, Parametros.Usuario, Parametros.IdentifCliente);
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional geo)
            {
                throw new GoExceptionOperacional(geo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Filters by Imovel code, Endereco, Bairro and Cep. Cep is a decimal, so a postal code
        /// typed with separators must be turned into a plain number before it is passed in.
        /// </summary>
        public System.Data.DataTable ContratoLista_Imoveis(int? Imovel, string Endereco, string Bairro, decimal? Cep, bool? Baixados)
        {
            try
            {
                return oComplementos.ContratoLista_Imoveis(Imovel, Endereco, Bairro, Cep, Baixados, Parametros.Usuario, Parametros.IdentifCliente);
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional geo)
            {
                throw new GoExceptionOperacional(geo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }
        /// <summary>
        /// The Locatario, Locador and Fiador searches share one shape: an optional code, a Nome
        /// text, CnpjCpf as a number rather than formatted text, and the Baixados flag.
        /// </summary>
        public System.Data.DataTable ContratoLista_Locatario(int? Locatario, string Nome, decimal? CnpjCpf, bool? Baixados)
        {
            try
            {
                return oComplementos.ContratoLista_Locatario(Locatario, Nome, CnpjCpf, Baixados, Parametros.Usuario, Parametros.IdentifCliente);
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional geo)
            {
                throw new GoExceptionOperacional(geo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }
        /// <summary>
        /// Same argument pattern as the Locatario search, sent to the service's Locador listing.
        /// </summary>
        public System.Data.DataTable ContratoLista_Locador(int? Locador, string Nome, decimal? CnpjCpf, bool? Baixados)
        {
            try
            {
                return oComplementos.ContratoLista_Locador(Locador, Nome, CnpjCpf, Baixados, Parametros.Usuario, Parametros.IdentifCliente);
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional geo)
            {
                throw new GoExceptionOperacional(geo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Same argument pattern again, aimed at the Fiador listing.
        /// </summary>
        public System.Data.DataTable ContratoLista_Fiador(int? Fiador, string Nome, decimal? CnpjCpf, bool? Baixados)
        {
            try
            {
                return oComplementos.ContratoLista_Fiador(Fiador, Nome, CnpjCpf, Baixados, Parametros.Usuario, Parametros.IdentifCliente);
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional geo)
            {
                throw new GoExceptionOperacional(geo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Edificio is matched by text only; there is no numeric code filter in this search.
        /// </summary>
        public System.Data.DataTable ContratoLista_Edificio(string Edificio, bool? Baixados)
        {
            try
            {
                return oComplementos.ContratoLista_Edificio(Edificio, Baixados, Parametros.Usuario, Parametros.IdentifCliente);
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional geo)
            {
                throw new GoExceptionOperacional(geo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }
    }
}
