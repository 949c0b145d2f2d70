using System;
using System.Data;

namespace SyraNor
{
    /// <summary>
    /// Client wrapper for the bank queries of wsTalsaRia, set up like Condominios: the header
    /// credentials come from Parametros, and every failure is rethrown with only its message kept.
    /// </summary>
    public class Banco
    {
        private SyraNor.wsTalsaRia.wsTalsaRia oComplementos = null;

        public Banco()
        {
            //---------------------------------------
            // Autenticação dos WS - COMPLEMENTOS
            //---------------------------------------
            SyraNor.wsTalsaRia.AutenticaWs oAutentica = new SyraNor.wsTalsaRia.AutenticaWs();
            oAutentica.Usuario = SyraNor.Parametros.Usuario;
            oAutentica.Senha = SolvaDex.CryptorEngine.Encrypt(SyraNor.Parametros.Senha, true);
            oAutentica.Controle = SolvaDex.CryptorEngine.Encrypt("CONTROLE_WS_PLACEHOLDER", true);
            oAutentica.ApplicationName = SyraNor.Parametros.ApplicationName;

            oComplementos = new SyraNor.wsTalsaRia.wsTalsaRia();
            oComplementos.Url = SyraNor.Parametros.Path_AdministracaoWeb + "wsTalsaRia.asmx";
            oComplementos.AutenticaWsValue = oAutentica;
        }

        //---------------------------------------------------------------------------
        // Lista os bancos (faixa de códigos) com seus modelos de cheque
        //---------------------------------------------------------------------------
        public DataTable BancosListaModeloCheque(int codbancoini, int codbancofin)
        {
            try
            {
                return oComplementos.BancosListaModeloCheque(codbancoini, codbancofin, SyraNor.Parametros.IdentifCliente, SyraNor.Parametros.Usuario);
            }
            catch (GoException oex)
            {
                throw new GoException(oex.Message);
            }
            catch (GoExceptionOperacional oex)
            {
                throw new GoExceptionOperacional(oex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
    }
}
