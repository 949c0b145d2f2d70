namespace SyvaVia.Models
{
    /// <summary>
    /// Encapsula os parâmetros de segurança e qualidade de imagem
    /// usados na exportação do relatório para PDF.
    /// </summary>
    public class PdfExportParams
    {
        /// <summary>Documento protegido por senha.</summary>
        public bool Seguro { get; set; } = false;

        // ── Segurança ─────────────────────────────────────────────────────────
        public bool PermitirImpressaoProtegido { get; set; } = false;
        public bool PermitirCopiarProtegido    { get; set; } = false;
        public bool PermitirAlteracao          { get; set; } = false;
        public bool PermitirAlteracaoTexto     { get; set; } = false;
        public bool PermitirAnotacoes          { get; set; } = false;
        public bool PermitirCopiar             { get; set; } = false;
        public bool PermitirImpressao          { get; set; } = false;

        // ── Qualidade de imagem ───────────────────────────────────────────────
        /// <summary>0 = Padrão do sistema, 1 = Personalizada.</summary>
        public int   ModoResolucao { get; set; } = 0;
        /// <summary>Resolução em DPI. Usado quando ModoResolucao = 1.</summary>
        public int   Resolucao     { get; set; } = 200;
        /// <summary>Qualidade da imagem. Usado quando ModoResolucao = 1.</summary>
        public float Qualidade     { get; set; } = 50.0f;
    }
}
