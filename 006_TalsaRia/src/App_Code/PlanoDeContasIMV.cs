/*
 * Reads the IMV chart of accounts through the wsTalsaRia web service via a proxy authenticated in
 * the constructor. ListarPlanoDeContasIMV sends the user before the client identifier, while both
 * ListarPlanoDeContas overloads send the client identifier first, matching the service methods
 * they call. Each overload maps to its own service method, whose names differ only in underscore
 * position.
 */
using System;
using SyraNor;

namespace TalsaRia.App_Code
{
    public class PlanoDeContasIMV
    {
        private SyraNor.wsTalsaRia.wsTalsaRia oComplementos;

        public PlanoDeContasIMV()
        {
            // Header: configured user, CryptorEngine-encrypted password and control string,
            // application name.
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
        /// Plan code and account type, both optional; note the user-then-client argument order.
        /// </summary>
        public System.Data.DataTable ListarPlanoDeContasIMV(Nullable<int> Cod_Plano, Nullable<int> Tpconta)
        {
            try
            {
                return oComplementos.Listar_PlanoDeContasIMV(Cod_Plano, Tpconta, SyraNor.Parametros.Usuario, SyraNor.Parametros.IdentifCliente);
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

        /// <summary>
        /// Plan code only, with client identifier then user.
        /// </summary>
        public System.Data.DataTable ListarPlanoDeContas(Nullable<int> Cod_Plano)
        {
            try
            {
                return oComplementos.ListarPlano_DeContasIMV(Cod_Plano, SyraNor.Parametros.IdentifCliente, SyraNor.Parametros.Usuario);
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
        /// Plan code and reduced code, forwarded to ListarPlanoDe_ContasIMV.
        /// </summary>
        public System.Data.DataTable ListarPlanoDeContas(Nullable<int> Cod_Plano, Nullable<int> Cod_Reduzido)
        {
            try
            {
                return oComplementos.ListarPlanoDe_ContasIMV(Cod_Plano, Cod_Reduzido,
                                                                SyraNor.Parametros.IdentifCliente, SyraNor.Parametros.Usuario);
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
