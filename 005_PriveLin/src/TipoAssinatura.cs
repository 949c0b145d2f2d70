namespace PriveLin
{
    /// <summary>
    /// Modo de assinatura usado por <see cref="Assinar"/>.
    /// </summary>
    public enum TipoAssinatura
    {
        /// <summary>Assinatura envelopada por TAG (referência #Id)</summary>
        XmlTag,
        /// <summary>Assinatura do documento XML inteiro</summary>
        XmlDoc,
        /// <summary>Assinatura de consulta (Signature Id="Ass_protocolo")</summary>
        XmlConsulta,
        /// <summary>Assinatura de texto (RPS) em bytes</summary>
        RpsString
    }
}
