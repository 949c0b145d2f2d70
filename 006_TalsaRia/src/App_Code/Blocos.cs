/*
 * Lists blocks through a remote web service for the current user. The constructor builds the
 * authentication header from Parametros, encrypting the password and a fixed control value with
 * CryptorEngine, and points the proxy at wsTalsaRia.asmx under Path_AdministracaoWeb. ListarBlocos
 * then forwards its filters with the user and client identifier held in Parametros.
 */
using System;
using System.Data;
using SyraNor;
using SyraNor.wsTalsaRia;
using GoException = SyraNor.GoException;
using GoExceptionOperacional = SyraNor.GoExceptionOperacional;

namespace TalsaRia.App_Code
{
    public class Blocos
    {
        wsTalsaRia oComplementos;

        public Blocos()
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

        public DataTable ListarBlocos(int Condominio, string Bloco, string Nome)
        {
            // Each failure is rethrown as a new exception of the same type that carries only the
            // message, so the original stack trace is lost. Any type other than the two
            // GoException kinds becomes a plain Exception.
            try
            {
                return oComplementos.ListarBlocos(Condominio, Bloco, Nome, Parametros.Usuario, Parametros.IdentifCliente);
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
