/*
 * Wraps one web service proxy for payee lookups, authenticated the same way as Empresa_Gerencial.
 * The constructor fills the header from the session parameters, and ListarFavorecidos forwards its
 * filters with the client id and user.
 */
using System;
using SyraNor;

namespace TalsaRia.App_Code
{
    /// <summary>
    /// Thin client for payee lookups through the authenticated web service.
    /// </summary>
    public class Favorecidos
    {
        private SyraNor.wsTalsaRia.wsTalsaRia oComplementos;
        public Favorecidos()
        {
            SyraNor.wsTalsaRia.AutenticaWs _Autentica = new SyraNor.wsTalsaRia.AutenticaWs();
            _Autentica.Usuario = SyraNor.Parametros.Usuario;
            // The password and the control value are encrypted with hashing before they are sent.
            _Autentica.Senha = new CryptorEngine().Encrypt(SyraNor.Parametros.Senha, true);
            _Autentica.Controle = new CryptorEngine().Encrypt("CONTROLE_WS_PLACEHOLDER", true);
            _Autentica.ApplicationName = SyraNor.Parametros.ApplicationName;

            // The address joins Path_AdministracaoWeb and the page name with no separator, so that
            // path must end with one.
            oComplementos = new SyraNor.wsTalsaRia.wsTalsaRia()
            {
                Url = SyraNor.Parametros.Path_AdministracaoWeb + "wsTalsaRia.asmx",
                AutenticaWsValue = _Autentica
            };
        }

        /// <summary>
        /// Null bounds, name or CNPJ/CPF are passed on as null; frmLFavorecidos passes null for
        /// both code bounds.
        /// </summary>
        public System.Data.DataTable ListarFavorecidos(Nullable<int> iCodigo_ini, Nullable<int> iCodigo_fin, String sNome, Nullable<decimal> cnpj_cpf)
        {
            try
            {
                // Unlike ListaEmpresas, the client id comes before the user in this call.
                return oComplementos.ListarFavorecidos(iCodigo_ini, iCodigo_fin, sNome, cnpj_cpf, SyraNor.Parametros.IdentifCliente, SyraNor.Parametros.Usuario);
            }
            catch (GoException ex)
            {
                // The error is rebuilt with its type and message only. Errors of any other type
                // become a plain Exception.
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
