/*
 * Supplies the page title and the list of functions for an e-mail sending follow-up screen, chosen
 * by the system code passed to the constructor. Only code 90 is handled, and any other code makes
 * TituloPagina and Funcoes throw NotImplementedException. Funcoes builds its list on first access
 * and returns the stored array afterwards.
 */
using System;
using System.Collections.Generic;

namespace SIGADM.Application.Global.Acompanhamento
{
    public class AcompEnvioEmail
    {
        /// <summary>
        /// Fixed for the object's lifetime. Both TituloPagina and CarregarFuncoes branch on this
        /// value.
        /// </summary>
        private readonly int _codigoSistema;

        #region Properties

        public string TituloPagina
        {
            get
            {
                if (this._codigoSistema == 90)
                {
                    return "SIGADM Imóveis - Acompanhamento de Envio de E-mail";
                }
                else
                {
                    throw new NotImplementedException("O título da página não foi implementado para o sistema informado");
                }
            }
        }

        private IEnumerable<Funcao> _funcoes;

        public IEnumerable<Funcao> Funcoes
        {
            get
            {
                // The first read fills _funcoes and later reads reuse it. If CarregarFuncoes
                // throws, _funcoes stays null, so every later read tries again and throws again.
                if (this._funcoes == null)
                {
                    this.CarregarFuncoes();
                }
                return this._funcoes;
            }
        }

        #endregion

        public AcompEnvioEmail(int codigoSistema)
        {
            this._codigoSistema = codigoSistema;
        }

        private void CarregarFuncoes()
        {
            if (this._codigoSistema == 90)
            {
                // For code 90 the list holds four entries. Each pairs a short key with a control
                // name and a display name.
                this._funcoes = new[]
                {
                    new Funcao
                    {
                        Chave = "CCA",
                        Controle = "AcompEnvioEmailCartaCobranca",
                        Nome = "Carta de Cobrança",
                    },
                    new Funcao
                    {
                        Chave = "EMC",
                        Controle = "AcompEnvioEmailEmissorCarta",
                        Nome = "Emissor de Cartas",
                    },
                    new Funcao
                    {
                        Chave = "EMCVR",
                        Controle = "AcompEnvioEmailEmissorCartaVencerReajustar",
                        Nome = "Emissor de Cartas - Vencer / Reajustar",
                    },
                    new Funcao
                    {
                        Chave = "EMCCNV",
                        Controle = "AcompEnvioEmailEmissorCartasContrNegocVenc",
                        Nome = "Emissor de Cartas - Contratos com Negociação a Vencer",
                    },
                };
            }
            else
            {
                throw new NotImplementedException("As funções da página não foram implementadas para o sistema informado");
            }
        }

        /// <summary>
        /// Holds one entry of Funcoes.
        /// </summary>
        public class Funcao
        {
            public string Chave { get; set; }
            public string Controle { get; set; }
            public string Nome { get; set; }
        }
    }
}
