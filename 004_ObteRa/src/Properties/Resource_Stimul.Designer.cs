namespace ObteRa.Properties
{
    /// <summary>
    /// Modelos de relatório (Stimulsoft .mrt) embutidos no assembly, um por propriedade.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resource_Stimul
    {
        internal Resource_Stimul()
        {
        }

        private static byte[] Modelo(string nome)
        {
            using (global::System.IO.Stream arquivo = typeof(Resource_Stimul).Assembly.GetManifestResourceStream("ObteRa.Properties.Resource_Stimul." + nome + ".mrt"))
            using (global::System.IO.MemoryStream conteudo = new global::System.IO.MemoryStream())
            {
                arquivo.CopyTo(conteudo);
                return conteudo.ToArray();
            }
        }

        internal static byte[] Acomp_IntegracaoPacto
        {
            get { return Modelo("Acomp_IntegracaoPacto"); }
        }

        internal static byte[] Acomp_IntegracaoPactoSemQuebraCondo
        {
            get { return Modelo("Acomp_IntegracaoPactoSemQuebraCondo"); }
        }

        internal static byte[] ImportacaoDadosFornecedores_Xls
        {
            get { return Modelo("ImportacaoDadosFornecedores_Xls"); }
        }

        internal static byte[] ImportacaoDadosPlanoContas_Xls
        {
            get { return Modelo("ImportacaoDadosPlanoContas_Xls"); }
        }

        internal static byte[] ImpressaoExtratoBancario
        {
            get { return Modelo("ImpressaoExtratoBancario"); }
        }

        internal static byte[] ImpressaoFichasVales
        {
            get { return Modelo("ImpressaoFichasVales"); }
        }

        internal static byte[] ImpressaoRemessaPE
        {
            get { return Modelo("ImpressaoRemessaPE"); }
        }

        internal static byte[] LeituraArquivoRetornoPE
        {
            get { return Modelo("LeituraArquivoRetornoPE"); }
        }

        internal static byte[] LeitExtratoContaBancaria
        {
            get { return Modelo("LeitExtratoContaBancaria"); }
        }

        internal static byte[] MovimentacaoVales
        {
            get { return Modelo("MovimentacaoVales"); }
        }

        internal static byte[] MovimentoDeposito
        {
            get { return Modelo("MovimentoDeposito"); }
        }

        internal static byte[] OcorrenciaRel
        {
            get { return Modelo("OcorrenciaRel"); }
        }

        internal static byte[] PlanoContas
        {
            get { return Modelo("PlanoContas"); }
        }

        internal static byte[] RecibosNotasFiscais
        {
            get { return Modelo("RecibosNotasFiscais"); }
        }

        internal static byte[] RelChequesDisponiveis
        {
            get { return Modelo("RelChequesDisponiveis"); }
        }

        internal static byte[] RelChequesRecebidos
        {
            get { return Modelo("RelChequesRecebidos"); }
        }

        internal static byte[] RelConciliacao
        {
            get { return Modelo("RelConciliacao"); }
        }

        internal static byte[] RelConferenciaDirf
        {
            get { return Modelo("RelConferenciaDirf"); }
        }

        internal static byte[] RelContasBancarias_Analitico
        {
            get { return Modelo("RelContasBancarias_Analitico"); }
        }

        internal static byte[] RelContasBancarias_Sintetico
        {
            get { return Modelo("RelContasBancarias_Sintetico"); }
        }

        internal static byte[] RelDirfBeneficiario
        {
            get { return Modelo("RelDirfBeneficiario"); }
        }

        internal static byte[] RelDirfFontePagadora
        {
            get { return Modelo("RelDirfFontePagadora"); }
        }

        internal static byte[] RelLancamentoEspelho
        {
            get { return Modelo("RelLancamentoEspelho"); }
        }

        internal static byte[] RelLancamentoEspelho_Ger
        {
            get { return Modelo("RelLancamentoEspelho_Ger"); }
        }

        internal static byte[] RelLanctoEspelho_Imoveis
        {
            get { return Modelo("RelLanctoEspelho_Imoveis"); }
        }

        internal static byte[] RelLanctosBloqueados
        {
            get { return Modelo("RelLanctosBloqueados"); }
        }

        internal static byte[] RelLanctosBloqueadosCondominio
        {
            get { return Modelo("RelLanctosBloqueadosCondominio"); }
        }

        internal static byte[] RelOcorrenciasBaixa_ResumoGeral
        {
            get { return Modelo("RelOcorrenciasBaixa_ResumoGeral"); }
        }

        internal static byte[] RelatorioFavorecidos
        {
            get { return Modelo("RelatorioFavorecidos"); }
        }

        internal static byte[] RelatorioFornecedores
        {
            get { return Modelo("RelatorioFornecedores"); }
        }

        internal static byte[] RelatorioIndicesEconomicos
        {
            get { return Modelo("RelatorioIndicesEconomicos"); }
        }

        internal static byte[] RelatorioLote
        {
            get { return Modelo("RelatorioLote"); }
        }

        internal static byte[] RelatorioOcorrenciasBaixa
        {
            get { return Modelo("RelatorioOcorrenciasBaixa"); }
        }

        internal static byte[] RelatorioSeguradoras
        {
            get { return Modelo("RelatorioSeguradoras"); }
        }

        internal static byte[] ResumoContabilDiario
        {
            get { return Modelo("ResumoContabilDiario"); }
        }

        internal static byte[] ResumoMovimentoDiarioCaixa
        {
            get { return Modelo("ResumoMovimentoDiarioCaixa"); }
        }

        internal static byte[] ResumoRetorno
        {
            get { return Modelo("ResumoRetorno"); }
        }

        internal static byte[] ResumoRetornoDebAutomatico
        {
            get { return Modelo("ResumoRetornoDebAutomatico"); }
        }

        internal static byte[] ResumoRetornoPJBank
        {
            get { return Modelo("ResumoRetornoPJBank"); }
        }

        internal static byte[] ResumoRetornoPix
        {
            get { return Modelo("ResumoRetornoPix"); }
        }

        internal static byte[] TaloesCheques
        {
            get { return Modelo("TaloesCheques"); }
        }
    }
}
