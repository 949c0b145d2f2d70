using TalsaRia.Global;

namespace TalsaRia.Condominio.ControleDocumentos
{
    /// <summary>
    /// Parâmetros da catalogação de documentos do Condomínio (frmCatalogarDocto): os mesmos campos de
    /// frmConfiguracaocd, gravados sob CATALOGODOCTO_&lt;CHAVE&gt; do sistema 85, onde
    /// Configuracao_ControleDocto_Inical(85, true) os lê.
    /// </summary>
    public class frmConfigCatalogoDocto : frmConfiguracaocd
    {
        public frmConfigCatalogoDocto()
            : base(85, true)
        {
            this.Text = "Configuração da Catalogação de Documentos";
        }
    }
}
