/*
 * Loads two parameter sets when constructed, using either the connection string from
 * BaseUtility.Retorna_StringConexao or one passed in. With recarregar true, it first clears the
 * ParametroCarregado flags on StimulReportParamPDF and Catalogo_Documentos_Param, before the
 * loader objects are created.
 */
namespace Telmerix.ClassTelmerix
{
    public class Inicia_SingleTon
    {
        public Inicia_SingleTon(bool recarregar = true)
        {
            CarregarParametros(BaseUtility.Retorna_StringConexao(), recarregar);
        }

        public Inicia_SingleTon(string StringConexao, bool recarregar = true)
        {
            CarregarParametros(StringConexao, recarregar);
        }

        #region Carregamento parametros
        private void CarregarParametros(string  StringConexao, bool recarregar = true)
        {
            if (recarregar)
            {
                StimulReportParamPDF.ParametroCarregado = false;
                Catalogo_Documentos_Param.ParametroCarregado = false;
            }
            // Both objects are created only for the work their constructors do, and the references
            // are not kept.
            CarregaStimulReportParamPDF spdf = new CarregaStimulReportParamPDF(StringConexao);
            Catalogo_Documentos cd = new Catalogo_Documentos(StringConexao, null, 0);
        }
        #endregion
    }
}
