/*
 * Supplies a lookup table that maps three-digit, zero-padded occurrence codes, "001" through
 * "055", to Portuguese description texts for PIX QR code occurrences in the Daycoval part of the
 * partial class. The table is built lazily into the instance field _oCorr_Cobranca the first time
 * the method runs, and that same dictionary object is returned on every later call. The method
 * fills the field only while it is null, so any dictionary already stored there is returned as it
 * is, without these entries. Callers look up a code string to get its message text.
 */
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace BancosTelmerix {
    public partial class Daycoval : IBancos {
        /// <summary>
        /// Returns the cached dictionary itself, so any change a caller makes to it is seen by
        /// every later caller on this object. Keys must match exactly: "7" or "07" finds nothing,
        /// while "007" yields the product-not-enabled text.
        /// </summary>
        private Dictionary<string, string> oCorrencias_PIX_QRCode() {
            // Without this check, every call would run the Add calls again on a filled dictionary,
            // and Add would throw ArgumentException on the first repeated key, "001".
            if (_oCorr_Cobranca == null) {
                _oCorr_Cobranca = new Dictionary<string, string>();

                // Codes are added in ascending order with no gaps, 55 entries in all. Each key
                // must be unique because Dictionary.Add throws on a duplicate, so a new code needs
                // a key that is not already used below.
                _oCorr_Cobranca.Add("001", "DATA VENCIMENTO PRAZO DA OPERAÇÃO MAIOR QUE MINIMO OU O MÁXIMO");
                _oCorr_Cobranca.Add("002", "DATA DE VENCIMENTO INVÁLIDA");
                _oCorr_Cobranca.Add("003", "VALOR ORIGINAL VALOR MAIOR QUE QUE O MÁXIMO PERMITIDO");
                _oCorr_Cobranca.Add("004", "VALOR ORIGINAL INVÁLIDO");
                _oCorr_Cobranca.Add("005", "NOME DO DEVEDOR NOME DO DEVEDOR INVÁLIDO");
                _oCorr_Cobranca.Add("006", "AGENCIA/CONTA AGÊNCIA ENCERRADA OU BLOQUEADA");
                _oCorr_Cobranca.Add("007", "AGENCIA/CONTA PRODUTO NÃO HABILITADO");
                _oCorr_Cobranca.Add("008", "AGENCIA/CONTA INVÁLIDA");
                _oCorr_Cobranca.Add("009", "AGENCIA/CONTA MIGRADA");
                _oCorr_Cobranca.Add("010", "CNPJ/CPF DO RECEBEDOR INVÁLIDO");
                _oCorr_Cobranca.Add("011", "CNPJ/CPF DO RECEBEDOR NÃO É COMPATÍVEL COM A AG/CONTA INFORMADA");
                _oCorr_Cobranca.Add("012", "CHAVE PIX CHAVE INVÁLIDA");
                _oCorr_Cobranca.Add("013", "CHAVE PIX SEM CADASTRO NA DICT");
                _oCorr_Cobranca.Add("014", "CHAVE PIX NÃO É COMPATÍVEL COM O CNPJ OU A AG/CONTA INFORMADA");
                _oCorr_Cobranca.Add("015", "DOCUMENTO INVÁLIDO OU NÃO ENCONTRADO");
                _oCorr_Cobranca.Add("016", "IDENTIFICADOR (TXID) EM DUPLICIDADE NO MESMO MOVIMENTO");
                _oCorr_Cobranca.Add("017", "IDENTIFICADOR (TXID) INVÁLIDO OU NÃO ENCONTRADO");
                _oCorr_Cobranca.Add("018", "IDENTIFICADOR (TXID) NÃO CORRESPONDE AO DOCUMENTO ENVIADO");
                _oCorr_Cobranca.Add("019", "OCORRÊNCIA OCORRÊNCIA INVÁLIDA");
                _oCorr_Cobranca.Add("020", "CNPJ/CPF DO PAGADOR INVÁLIDO");
                _oCorr_Cobranca.Add("021", "NOME DO DEVEDOR QUANDO CPF/CNPJ ESTIVER É OBRIGATÓRIO O PREENCHIMENTO DO NOME DO PAGADOR");
                _oCorr_Cobranca.Add("022", "ACEITE APÓS O VENCIMENTO ESSE CAMPO SÓ PODE SER PREENCHIDO QUANDO O QR CODE POSSUIR DATA DE VENCIMENTO");
                _oCorr_Cobranca.Add("023", "ACEITE APÓS O VENCIMENTO INVÁLIDO");
                _oCorr_Cobranca.Add("024", "JUROS ESSE CAMPO SÓ PODE SER PREENCHIDO QUANDO O QR CODE POSSUIR DATA DE VENCIMENTO");
                _oCorr_Cobranca.Add("025", "MULTA ESSE CAMPO SÓ PODE SER PREENCHIDO QUANDO O QR CODE POSSUIR DATA DE VENCIMENTO");
                _oCorr_Cobranca.Add("026", "DESCONTO ESSE CAMPO SÓ PODE SER PREENCHIDO QUANDO O QR CODE POSSUIR DATA DE VENCIMENTO");
                _oCorr_Cobranca.Add("027", "JUROS JUROS MAIOR QUE O VALOR DO QR CODE");
                _oCorr_Cobranca.Add("028", "MULTA JUROS MAIOR QUE O VALOR DO QR CODE");
                _oCorr_Cobranca.Add("029", "DESCONTO VALOR DO DESCONTO MAIOR QUE O VALOR DO QR CODE");
                _oCorr_Cobranca.Add("030", "JUROS INVÁLIDO");
                _oCorr_Cobranca.Add("031", "MULTA INVÁLIDA");
                _oCorr_Cobranca.Add("032", "DESCONTO INVÁLIDA");
                _oCorr_Cobranca.Add("033", "CAMPO ALTERADO MESMO CONTEÚDO 13 Corporativo | Interno");
                _oCorr_Cobranca.Add("034", "CAMPO ALTERADO ALTERAÇÃO NÃO PERMITIDA – QR CODE PAGO OU CANCELADO");
                _oCorr_Cobranca.Add("035", "CANCELAMENTO NÃO PERMITIDO – QR CODE PAGO OU JÁ CANCELADO");
                _oCorr_Cobranca.Add("036", "TIPO DE CONTA TIPO DE CONTA INVÁLIDA");
                _oCorr_Cobranca.Add("037", "DATA DE GERAÇÃO DO ARQUIVO INVÁLIDA");
                _oCorr_Cobranca.Add("038", "TIPO DE COBRANÇA INVÁLIDO");
                _oCorr_Cobranca.Add("039", "DATA DE EXPIRAÇÃO INVÁLIDA");
                _oCorr_Cobranca.Add("040", "PERMITE ALTERAÇÃO INVÁLIDO");
                _oCorr_Cobranca.Add("041", "CÓDIGO DE INSCRIÇÃO INVÁLIDO");
                _oCorr_Cobranca.Add("042", "SOLICITAÇÃO AO PAGADOR INVÁLIDA");
                _oCorr_Cobranca.Add("043", "MULTIPLOS PAGAMENTOS INVÁLIDO");
                _oCorr_Cobranca.Add("044", "TIPO DE REGISTRO INVÁLIDO");
                _oCorr_Cobranca.Add("045", "INFO ADICIONAIS - NOME INVÁLIDO");
                _oCorr_Cobranca.Add("046", "INFO ADICIONAIS - CONTEÚDO INVÁLIDO");
                _oCorr_Cobranca.Add("047", "EMISSÃO REJEITADA EMISSÃO DE QR CODE NÃO PERMITIDA");
                _oCorr_Cobranca.Add("048", "ALTERAÇÃO REJEITADA ALTERAÇÃO DE QR CODE NÃO PERMITIDA");
                _oCorr_Cobranca.Add("049", "CANCELAMENTO REJEITADO CANCELAMENTO DE QR CODE NÃO PERMITIDO");
                _oCorr_Cobranca.Add("050", "DATA DE JUROS INVÁLIDA");
                _oCorr_Cobranca.Add("051", "DATA DE MULTA INVÁLIDA");
                _oCorr_Cobranca.Add("052", "DATA DE DESCONTO INVÁLIDA");
                _oCorr_Cobranca.Add("053", "DATA DE JUROS DATA DE JUROS MENOR QUE A DATA DE VENCIMENTO");
                _oCorr_Cobranca.Add("054", "DATA DE MULTA DATA DE MULTA MENOR QUE A DATA DE VENCIMENTO");
                _oCorr_Cobranca.Add("055", "DATA DE DESCONTO DATA DE DESCONTO MAIOR QUE A DATA DE VENCIMENTO");
            }

            // Both paths reach this line: straight after the table is built on the first call, or
            // directly on later calls when the field is already set.
            return _oCorr_Cobranca;
        }
    }
}
