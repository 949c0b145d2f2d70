/*
 * Provides user-related lookups from two different services. Retorna_Sistemas builds its own
 * wsTelmerixAutentica proxy on each call, pointed at MDIPrincipal._WebService, and does not use
 * the authenticated wsTalsaRia proxy created in the constructor. Itens goes through that
 * wsTalsaRia proxy to list users for a system. Errors in both are re-raised as the same type with
 * only the message.
 */
using System;
using SyraNor;

namespace TalsaRia.App_Code
{
    public class Usuario
    {
        private SyraNor.wsTalsaRia.wsTalsaRia oComplementos;
        public Usuario()
        {
            // Header: configured user, CryptorEngine-encrypted password and control string,
            // application name; used only by Itens.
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

        public String[] Retorna_Sistemas()
        {
            try
            {
                // A separate proxy with no authentication header set here; its URL and arguments
                // come from MDIPrincipal instead of SyraNor.Parametros.
                SyraNor.wsTelmerixAutentica.wsTelmerixAutentica oTelmeRixAut = new SyraNor.wsTelmerixAutentica.wsTelmerixAutentica();
                oTelmeRixAut.Url = MDIPrincipal._WebService;
                return oTelmeRixAut.Retorna_Sistemas_Usr(MDIPrincipal._Application, MDIPrincipal._Usuario, SyraNor.Parametros.IdentifCliente);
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

        public System.Data.DataTable Itens(int Sistema, string usuario)
        {
            try
            {
                // Sends the system code and user name with the client identifier only; no
                // configured user is appended, unlike the other wrappers.
                return oComplementos.ListaUsuarios(Sistema, usuario, SyraNor.Parametros.IdentifCliente);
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
