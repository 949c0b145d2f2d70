/*
 * Checks that a stream holds a 400-position collection return and reads its file and credit dates.
 * Per-occurrence counts and values build up in _ResProc, and rejections are added as rows of
 * _odsBaixa tables. The Gravar_Totais methods write only what Totaliza_Transacoes has already put
 * in _ResProc, so totalling must come before them. Direct-debit rejections take their text from
 * oDescricao_Ocorrencias_Debito_Automatico, while collection rejections always get a fixed notice.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;

namespace BancosTelmerix
{
    /// <summary>
    /// The pieces of Daycoval that its collection and direct-debit readers
    /// (Daycoval.RetornoCobrancaDebito) call: the 400-position return checks and the
    /// totalling/rejection helpers, as in Itau (Daycoval's readers are Itau's). Daycoval keeps no
    /// description table for collection occurrences, so those codes are written the way Itau
    /// writes a code it does not know. Bancos offers Daycoval for collection remittances, but no
    /// remittance layout of it is here: IRemessaCobranca follows the library's convention for
    /// unsupported members.
    /// </summary>
    public partial class Daycoval : IBancos, IRemessaCobranca
    {
        #region Retorno Cobrança CNAB 400

        public bool Valida_Arq_Retorno(Stream oArquivo)
        {
            try
            {
                // The stream is rewound because earlier reads may have moved it. The reader is not
                // disposed, so the stream stays open for the caller.
                oArquivo.Position = 0;
                StreamReader oSR = new StreamReader(oArquivo);
                string linha = oSR.ReadLine();

                // Depends on _Tamanho_Linha being set before this call. An empty file gives a null
                // first line, which throws here.
                if (_Tamanho_Linha == 400 && linha.Substring(2, 7) != "RETORNO")
                {
                    _ErroValidacaoRetorno = "O arquivo informado não é do tipo retorno de cobrança";
                    return false;
                }
                else if (_Tamanho_Linha != 400)
                {
                    _ErroValidacaoRetorno = "O arquivo informado não corresponde ao layout de 400 posições implementado";
                    return false;
                }

                return true;
            }
            catch (Exception e)
            {
                // Only the message is kept, so the original exception type and stack trace are
                // lost to callers.
                throw new Exception(e.Message);
            }
        }

        public DateTime? Pega_Data_Arquivo(string linha)
        {
            DateTime? dtRetorno = null;
            // Returns null unless the layout is 400 positions.
            if (_Tamanho_Linha == 400)
            {
                // Reads ddMMyy at offset 94 and rebuilds it as dd/MM/20yy. For example, "310124"
                // becomes "31/01/2024". Convert.ToDateTime parses with the current culture, so
                // this assumes day-first order.
                dtRetorno = Convert.ToDateTime(linha.Substring(94, 2) + "/" + linha.Substring(96, 2) + "/20" + linha.Substring(98, 2));
            }
            return dtRetorno;
        }

        public DateTime? Pega_Data_Credito(Stream oArquivo)
        {
            // Reads from the first line at offset 113 in the same ddMMyy form, but without the
            // layout check that Pega_Data_Arquivo makes.
            oArquivo.Position = 0;
            StreamReader oSR = new StreamReader(oArquivo);
            string linha = oSR.ReadLine();
            return Convert.ToDateTime(linha.Substring(113, 2) + "/" + linha.Substring(115, 2) + "/20" + linha.Substring(117, 2));
        }

        private void Grava_Rejeicao(int Recibo, string Cod_Rejeicao)
        {
            // Blank or "00" codes write no row.
            if (string.IsNullOrWhiteSpace(Cod_Rejeicao) || Cod_Rejeicao == "00")
            {
                return;
            }

            _odsBaixa.Tables["Registros_Rejeitados"].Rows.Add(
                null,
                Recibo,
                "Cobrança - Rejeições ( Entrada da cobrança rejeitada )",
                Cod_Rejeicao + " - Ocorrência não identificada para este código - Verifique junto ao banco ");
        }

        private void Totaliza_Transacoes(string Ocorrencia, decimal vr)
        {
            // The first record of a code adds an entry with count 1 and its value. Later records
            // of that code add 1 and their value to it.
            if (_ResProc.ContainsKey(Ocorrencia))
            {
                TransacoesRetornoCobranca oTrans = _ResProc[Ocorrencia];
                oTrans.Qtde += 1; oTrans.Valor += vr;
            }
            else
            {
                _ResProc.Add(Ocorrencia, new TransacoesRetornoCobranca(1, vr));
            }
        }

        private void Baixa_Rejeitada_Recibos(int Recibo, string Cod_Rejeicao)
        {
            // Adds a row on every call, with no filter on the code, unlike Grava_Rejeicao.
            _odsBaixa.Tables["Baixas_Rejeitadas"].Rows.Add(null, Recibo, "DIVERSOS", Cod_Rejeicao);
        }

        private void Gravar_Totais_Transacao(ref DataSet oDs)
        {
            foreach (var oRT in _ResProc)
            {
                // One row per distinct code in _ResProc, with the description column left empty.
                oDs.Tables["Ocorrencias"].Rows.Add(
                    oRT.Key,
                    string.Empty,
                    oRT.Value.Qtde,
                    oRT.Value.Valor);
            }
        }

        #endregion

        #region Retorno Débito Automático

        private void Grava_Rejeicao_Debito_Automatico(int Recibo, string Cod_Rejeicao)
        {
            // 00 and 31 mean the debit was made (31 on another date because of a holiday).
            if (string.IsNullOrWhiteSpace(Cod_Rejeicao) || Cod_Rejeicao == "00" || Cod_Rejeicao == "31")
            {
                return;
            }

            // The description table is fetched again on every call.
            Dictionary<string, string> oDescricao = oDescricao_Ocorrencias_Debito_Automatico();

            string sMotivo = string.Empty;

            // A listed code gives "code - description". An unlisted one gets the fixed notice
            // instead.
            if (oDescricao.TryGetValue(Cod_Rejeicao, out sMotivo))
            {
                sMotivo = Cod_Rejeicao + " - " + sMotivo;
            }
            else
            {
                sMotivo = Cod_Rejeicao + " - Ocorrência não identificada para este código - Verifique junto ao banco ";
            }

            _odsBaixa.Tables["Registros_Rejeitados"].Rows.Add(null, Recibo, "Rejeições", sMotivo);
        }

        private void Gravar_Totais_Transacao_Debito_Automatico(ref DataSet oDs)
        {
            Dictionary<string, string> oOcorr = OcorrenciasProcessamento_Debito_Automatico();

            string cod = string.Empty;
            string descricao = string.Empty;
            int qtde_outros_codigos_rejeicao = 0;
            decimal vr_outros_codigos_rejeicao = 0;

            foreach (var oRT in _ResProc)
            {
                cod = oRT.Key;

                // Codes missing from OcorrenciasProcessamento_Debito_Automatico get an empty
                // description, even on their own rows.
                if (!oOcorr.TryGetValue(cod, out descricao))
                {
                    descricao = string.Empty;
                }

                // Codes 00, BD, AT and 31 get their own rows; every other code adds its quantity
                // and value to the rejections written below as "03".
                if (cod == "00" || cod == "BD" || cod == "AT" || cod == "31")
                {
                    oDs.Tables["OcorrenciasDebAutomatico"].Rows.Add(cod, descricao, oRT.Value.Qtde, oRT.Value.Valor);
                }
                else
                {
                    qtde_outros_codigos_rejeicao += oRT.Value.Qtde;
                    vr_outros_codigos_rejeicao += oRT.Value.Valor;
                }
            }

            // The "03" row is written only when some other code was totalled. For example, code
            // "12" with 2 records totalling 10.00 and code "14" with 1 record of 5.00 give a
            // single "03" row with quantity 3 and value 15.00.
            if (qtde_outros_codigos_rejeicao > 0)
            {
                oDs.Tables["OcorrenciasDebAutomatico"].Rows.Add("03", "ENTRADA REJEITADA", qtde_outros_codigos_rejeicao, vr_outros_codigos_rejeicao);
            }
        }

        #endregion

        #region Membros não suportados
        // Layouts this bank has no implementation of here: every such member of the interface
        // throws NotSupportedException (the library's convention, see Somapay).
        public StringBuilder Montar_Arquivo_GPS(DataTable oDt) => throw new NotSupportedException();

        public DataTable LeDetalhes_Arq_Retorno(Stream Arquivo, int id_Arquivo_Retorno) => throw new NotSupportedException();

        public DateTime Retorna_DataArquivo_Arq_Retorno(string linhaHeader) => throw new NotSupportedException();

        public bool Valida_Ret_Pagto_Eletronico(Stream oArquivo) => throw new NotSupportedException();

        public StringBuilder Gerar_Remessa_Cobranca(ref DataSet Movimento, int id_Remessa) => throw new NotSupportedException();

        public object Recibos_Remetidos(string arq_remessa) => throw new NotSupportedException();
        #endregion
    }
}
