using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GoCheque;
using TalsaRia.Condominio.Pagar.Pagamentos;
using Xunit;

namespace TalsaRia.Tests
{
    /// <summary>T2: the condominium payables chosen on frmPEmissaoCheques (opened from the main menu) are printed one cheque after another on the cheque printer.</summary>
    public class ChequesTests : IDisposable
    {
        private readonly ServicoFalso servico = new ServicoFalso();
        private readonly Config config = new Config();
        private readonly string porta = "COMT" + Guid.NewGuid().ToString("N").Substring(0, 6);
        private readonly string[] anterior;

        public ChequesTests()
        {
            servico.Login("85");
            anterior = config.LeConfig_Impressora();
            config.GravarConfig_Impressora(Impressoras.EpsonTMU950D.ToString(), "", porta, "N", "1", "8", "9600");
        }

        public void Dispose()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().Reverse().ToArray()) TelaUi.Fecha(f);
            string arq = Path.Combine(config.Pasta, porta + ".txt");
            if (File.Exists(arq)) File.Delete(arq);
            if (anterior.Length == 0) File.Delete(Path.Combine(config.Pasta, "ConfigImpressora.txt"));
            else File.WriteAllLines(Path.Combine(config.Pasta, "ConfigImpressora.txt"), anterior);
            servico.Dispose();
        }

        [Fact]
        public void Dois_pagamentos_saem_em_dois_cheques_na_impressora()
        {
            servico.Responde("ProcessaEmissaoCheque", ServicoFalso.Tabela("Cheques", "id:i,favorecido,valor:d,banco:i,cidade",
                new object[] { 501, "ANA PAGADORA", 1234.56m, 1, "SAO PAULO" },
                new object[] { 502, "BETO FORNECEDOR", 78.9m, 1, "SAO PAULO" }));
            servico.Responde("ListaParametrosValor", new object[0]);
            servico.Responde("ValidaImpressaoCheque", true);
            int copia = 900;
            servico.Responde("Confirma_Emissao_Cheque", r => ++copia);
            servico.Aceita("GravarLogChq");
            servico.Responde("ProximoCheque", r => new object[] { "A", (int.Parse(ServicoFalso.Parametro(r, "numero")) + 1).ToString() });
            servico.Aceita("LiberaContaBancaria_Cheque");

            MDIPrincipal principal = TelaUi.Abre(() => new MDIPrincipal(new[] { "85" }));
            TelaUi.Menu(principal, "mnuEmissaoCheques");
            frmPEmissaoCheques emissao = TelaUi.Form<frmPEmissaoCheques>();
            TelaUi.Espera(() => TelaUi.Le(emissao, () => emissao.Controls.Find("txtImpressora", true).Single().Text) != "" ? emissao : null);
            TelaUi.Em(emissao, () =>
            {
                emissao.Controls.Find("txtContaBancaria", true).Single().Text = "3";
                emissao.Controls.Find("txtContraContaBancaria", true).Single().Text = "4";
            });
            using (TelaUi.Respostas respostas = new TelaUi.Respostas(principal, t => t.StartsWith("Processados cheques") ? DialogResult.No : t.EndsWith("?") ? DialogResult.Yes : DialogResult.OK))
            {
                TelaUi.Clica(emissao, "btnProcessar");
                frmPImpressaoCheque impressao;
                impressao = TelaUi.Form<frmPImpressaoCheque>();
                TelaUi.Em(impressao, () =>
                {
                    impressao.Controls.Find("txtSerie", true).Single().Text = "A";
                    impressao.Controls.Find("txtNumeroCheque", true).Single().Text = "100";
                });
                TelaUi.Clica(impressao, "btnImprimir");
                TelaUi.Espera(() => servico.ChamadasDe("ProximoCheque").Length == 1 && TelaUi.Le(impressao, () => impressao.Controls.Find("txtNumeroCheque", true).Single().Text) == "101" ? impressao : null);
                TelaUi.Clica(impressao, "btnImprimir");
                TelaUi.Espera(() => servico.ChamadasDe("LiberaContaBancaria_Cheque").Length == 1 ? impressao : null);
                TelaUi.Espera(() => TelaUi.Le(emissao, () => !impressao.Visible) ? impressao : null);
                Assert.Contains(respostas.Textos, t => t.StartsWith("Processados cheques com as seguintes numerações de cópias:\n901 até 902"));

                string impresso = File.ReadAllText(Path.Combine(config.Pasta, porta + ".txt"));
                string hoje = DateTime.Today.Day.ToString("00");
                Assert.Equal(2, impresso.Split(new[] { "BANCO 001" }, StringSplitOptions.None).Length - 1);
                Assert.Contains("VALOR 1.234,56", impresso);
                Assert.Contains("FAVORECIDO ANA PAGADORA", impresso);
                Assert.Contains("VALOR 78,90", impresso);
                Assert.Contains("FAVORECIDO BETO FORNECEDOR", impresso);
                Assert.Contains("SAO PAULO, " + hoje + " DE ", impresso);
                Assert.Equal(new[] { "100", "101" }, servico.ChamadasDe("Confirma_Emissao_Cheque").Select(c => ServicoFalso.Parametro(c, "numero")).ToArray());
            }
        }

        [Fact]
        public void Sem_conta_bancaria_nada_e_processado()
        {
            MDIPrincipal principal = TelaUi.Abre(() => new MDIPrincipal(new[] { "85" }));
            TelaUi.Menu(principal, "mnuEmissaoCheques");
            frmPEmissaoCheques emissao = TelaUi.Form<frmPEmissaoCheques>();
            TelaUi.Espera(() => TelaUi.Le(emissao, () => emissao.Controls.Find("txtImpressora", true).Single().Text) != "" ? emissao : null);
            using (TelaUi.Respostas respostas = new TelaUi.Respostas(principal, t => DialogResult.OK))
            {
                TelaUi.Clica(emissao, "btnProcessar");
                TelaUi.Espera(() => respostas.Textos.Count > 0 ? respostas : null);
                Assert.Equal(new[] { "Informe o código da conta bancária." }, respostas.Textos);
            }
            Assert.Empty(servico.ChamadasDe("ProcessaEmissaoCheque"));
        }
    }
}
