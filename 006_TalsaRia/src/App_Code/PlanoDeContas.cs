/*
 * Reads the chart of accounts through the wsTalsaRia web service via three overloads of
 * ListarPlanoDeContas, each calling a different service method. The three service names differ
 * only in where the underscore falls (Listar_PlanoDeContas, ListarPlano_DeContas,
 * ListarPlanoDe_Contas), so the right one must be kept when editing. All of them append the client
 * identifier and then the user, through a proxy authenticated in the constructor.
 */
using System;
using SyraNor;

namespace TalsaRia.App_Code
{
    public class PlanoDeContas
    {
        private SyraNor.wsTalsaRia.wsTalsaRia oComplementos;

        public PlanoDeContas()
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
        /// Filters by type text, an optional condominium and an optional plan code.
        /// </summary>
        public System.Data.DataTable ListarPlanoDeContas(String Tipo, Nullable<int> Condominio, Nullable<int> Cod_Plano)
        {
            try
            {
                return oComplementos.Listar_PlanoDeContas(Tipo, Condominio, Cod_Plano,
                                                                SyraNor.Parametros.IdentifCliente, SyraNor.Parametros.Usuario);
            }
            catch (GoException ex)
            {
                // Re-raises the same exception type with only the message, as in the other
                // overloads.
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
        /// Plan code only; null is passed to the service unchanged.
        /// </summary>
        public System.Data.DataTable ListarPlanoDeContas(Nullable<int> Cod_Plano)
        {
            try
            {
                return oComplementos.ListarPlano_DeContas(Cod_Plano,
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

        /// <summary>
        /// Plan code plus reduced code, both optional.
        /// </summary>
        public System.Data.DataTable ListarPlanoDeContas(Nullable<int> Cod_Plano, Nullable<int> Cod_Reduzido)
        {
            try
            {
                return oComplementos.ListarPlanoDe_Contas(Cod_Plano, Cod_Reduzido,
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
