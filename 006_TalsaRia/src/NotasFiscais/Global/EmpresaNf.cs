using System;
using SyraNor;

namespace TalsaRia.NotasFiscais.Global
{
    /// <summary>
    /// Thin client for the companies that issue service invoices (NFS-e) through the authenticated web service.
    /// </summary>
    public class EmpresaNf
    {
        private SyraNor.wsTalsaRia.wsTalsaRia oComplementos;
        public EmpresaNf()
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
        /// Every company.
        /// </summary>
        public System.Data.DataTable ListaEmpresas()
        {
            return ListaEmpresas(null, "", null, null);
        }

        /// <summary>
        /// A null code, CNPJ or Gerencial flag and an empty name leave that filter open.
        /// </summary>
        public System.Data.DataTable ListaEmpresas(Nullable<int> codigo, String nome, Nullable<decimal> cnpj, Nullable<bool> integra_gerencial)
        {
            try
            {
                return oComplementos.ListaEmpresasNF(codigo, nome, cnpj, integra_gerencial, SyraNor.Parametros.Usuario, SyraNor.Parametros.ApplicationName, SyraNor.Parametros.IdentifCliente);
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
