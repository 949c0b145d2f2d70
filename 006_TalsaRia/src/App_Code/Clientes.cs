/*
 * Fetches clients for a lookup list through the same remote service. The constructor authenticates
 * the proxy from Parametros, with the password and a fixed control value encrypted by
 * CryptorEngine. ListarClientes_Loockup passes the code range, name, TipoPessoa, CnpjCpf and role
 * flags straight through, then appends the client identifier and user.
 */
using System;
using System.Data;
using SyraNor;
using SyraNor.wsTalsaRia;
using GoException = SyraNor.GoException;
using GoExceptionOperacional = SyraNor.GoExceptionOperacional;

namespace TalsaRia.App_Code
{
    public class Clientes
    {
        wsTalsaRia oComplementos;

        /// <summary>
        /// The header values and the URL are copied here once, so changes to Parametros after
        /// construction do not reach this instance.
        /// </summary>
        public Clientes()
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

        public DataTable ListarClientes_Loockup(int? CodigoInicial, int? CodigoFinal, string Nome, char TipoPessoa, decimal? CnpjCpf, bool? Condomino, bool? Conselho, bool? Locador, bool? Locatario, bool? Fiador)
        {
            // This call sends IdentifCliente before Usuario, the reverse of the block listing.
            // Null filters go to the service unchanged, and errors are rethrown with only their
            // message.
            try
            {
                return oComplementos.ListarClientes_Loockup(CodigoInicial, CodigoFinal, Nome, TipoPessoa, CnpjCpf, Condomino, Conselho, Locador, Locatario, Fiador, Parametros.IdentifCliente, Parametros.Usuario);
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
