/*
 * Parses a Pix copy-and-paste payment string, a sequence of fields each written as a two-digit id,
 * a two-digit length and that many characters, into a PixCopiaColaModel. A single method walks the
 * string front to back, cutting each field off the front of a shrinking remainder (sTreatment), so
 * fields must come in the order the code expects. Some fields are read at fixed widths and others
 * by their length digits, and optional ones are recognised only by their id at the current
 * position. Any failure in the main walk yields a model with isValid false.
 */
using System;
using ObteRa.Models;

namespace ObteRa.Services
{
    public class Pix
    {
        /// <summary>
        /// Returns null for a null or empty input, not a model with isValid false, so callers must
        /// check for both. Otherwise the model always comes back, with whatever fields were read
        /// before any failure.
        /// </summary>
        public PixCopiaColaModel LerUrlPixCopiaCola(string urlCopiaCola)
        {
            if (string.IsNullOrEmpty(urlCopiaCola))
            {
                return null;
            }
            PixCopiaColaModel oItem = new PixCopiaColaModel();
                             
            string sAdicional = string.Empty;
            string sValor = string.Empty;

            // A too-short remainder (ArgumentOutOfRangeException from Substring) or non-digit
            // length characters (FormatException from Convert.ToInt32) both land in the catch
            // below.
            try
            {
                // The first six characters are stored as Payload without checking them, for
                // example "000201".
                string sPayload = urlCopiaCola.Substring(0, 6);
                string sTreatment = urlCopiaCola.Substring(6, urlCopiaCola.Length - sPayload.Length);
                oItem.Payload = sPayload;

                string sControl, sSize, sCompany, sKey, sCode, sData;
                // A field with id "01" here is skipped at a fixed six characters and not stored,
                // which assumes its length digits are "02".
                if (sTreatment.Substring(0, 2) == "01")
                {
                    string sPass1 = sTreatment.Substring(0, 6);
                    sTreatment = sTreatment.Substring(6, sTreatment.Length - sPass1.Length);
                }
                // The id and length of the account field, e.g. "2658", are cut off and that length
                // is never used to bound the reads that follow.
                sControl = sTreatment.Substring(0, 4);
                sTreatment = sTreatment.Substring(4, sTreatment.Length - sControl.Length);
                sSize = sTreatment.Substring(0, 4);
                sTreatment = sTreatment.Substring(4, sTreatment.Length - sSize.Length);
                // The four-character size, e.g. "0014", converts to 14, so exactly 14 characters
                // are taken as the domain text.
                sCompany = sTreatment.Substring(0, Convert.ToInt32(sSize));
                sTreatment = sTreatment.Substring(Convert.ToInt32(sSize), sTreatment.Length - sCompany.Length);
                sSize = sSize + sCompany;

                // Size and text are joined so one comparison checks both; ToUpper makes the letter
                // check case-insensitive, while a size other than "0014" fails it.
                if (sSize.ToUpper() != "0014BR.GOV.BCB.PIX")
                {
                    oItem.isValid = false;
                    return oItem;
                }

                sKey = sTreatment.Substring(0, 2);
                sTreatment = sTreatment.Substring(2, sTreatment.Length - sKey.Length);
                sSize = sTreatment.Substring(0, 2);// key size
                sTreatment = sTreatment.Substring(2, sTreatment.Length - sSize.Length);
                // Example: a remainder of "0105abcde..." gives sKey "01", size "05", data "abcde",
                // and sKey becomes "0105abcde".
                sData = sTreatment.Substring(0, Convert.ToInt32(sSize)); // Chave com até 77 bytes de comprimento e formato para e-mail, telefone, cpf / cnpj e chave aleatória
                sTreatment = sTreatment.Substring(Convert.ToInt32(sSize), sTreatment.Length - sData.Length);
                sKey = sKey + sSize + sData;

                // Only a field with id "02" directly after the key is taken as the description;
                // any other id falls through to the fixed-width reads below.
                if (sTreatment.Substring(0, 2) == "02") //caso informado, a descrição do recebedor e deve ser incluído após a chave
                {
                    sSize = "";
                    sData = "";

                    sAdicional = sTreatment.Substring(0, 2);
                    sTreatment = sTreatment.Substring(2, sTreatment.Length - sAdicional.Length);

                    sSize = sTreatment.Substring(0, 2);// description size
                    sTreatment = sTreatment.Substring(2, sTreatment.Length - sSize.Length);

                    sData = sTreatment.Substring(0, Convert.ToInt32(sSize));
                    sTreatment = sTreatment.Substring(Convert.ToInt32(sSize), sTreatment.Length - sData.Length);
                    oItem.Descricao = sData;
                    sAdicional = sAdicional + sSize + sData;
                }

                // Read at a fixed width of eight with no check of its id or value, so a different
                // length here misaligns every later field.
                sCode = sTreatment.Substring(0, 8); //Sempre 52040000
                sTreatment = sTreatment.Substring(8, sTreatment.Length - sCode.Length);
                oItem.CodigoCategoriaComercio = sCode;

                // Seven characters assumes id, length "03" and three digits; the value is stored
                // but never checked.
                sData = sTreatment.Substring(0, 7); //Sempre 5303986
                sTreatment = sTreatment.Substring(7, sTreatment.Length - sData.Length);
                oItem.MoedaTransacao = sData;

                // Example: "540510.00" gives size "05", Valor "10.00", and sValor keeps the whole
                // "540510.00" for the final assignment.
                if (sTreatment.Substring(0, 2) == "54") //caso informado, o campo deve conter o valor da transação
                {
                    sSize = "";

                    sValor = sTreatment.Substring(0, 2);
                    sTreatment = sTreatment.Substring(2, sTreatment.Length - sValor.Length);

                    sSize = sTreatment.Substring(0, 2);
                    sTreatment = sTreatment.Substring(2, sTreatment.Length - sSize.Length);
                    sData = sTreatment.Substring(0, Convert.ToInt32(sSize));
                    sTreatment = sTreatment.Substring(Convert.ToInt32(sSize), sTreatment.Length - sData.Length);
                    oItem.Valor = sData;

                    sValor = sValor + sSize + sData;
                }

                sSize = "";
                sData = "";

                // Fixed six characters, so only a two-character country value keeps later fields
                // aligned.
                sCode = sTreatment.Substring(0, 6); //Sempre 5802BR
                sTreatment = sTreatment.Substring(6, sTreatment.Length - sCode.Length);
                oItem.CodigoPais = sCode;

                // The id at this position is stored without checking that it is "59"; any two
                // characters are accepted.
                sControl = sTreatment.Substring(0, 2); //Padrão 59
                sTreatment = sTreatment.Substring(2, sTreatment.Length - sControl.Length);
                oItem.CodigoBeneficiario = sControl;

                sSize = sTreatment.Substring(0, 2);
                sTreatment = sTreatment.Substring(2, sTreatment.Length - sSize.Length);
                sData = sTreatment.Substring(0, Convert.ToInt32(sSize));
                sTreatment = sTreatment.Substring(Convert.ToInt32(sSize), sTreatment.Length - sData.Length);
                oItem.NomeBeneficiario = sData;

                // sControl is reused here, so from this point it holds the name field (id, size
                // and name), not the earlier account field.
                sControl = sControl + sSize + sData;
                sSize = "";
                sData = "";

                string sCity;
                // As with the name, the id is taken on position alone and not compared with "60".
                sCity = sTreatment.Substring(0, 2); //Padrão 60
                sTreatment = sTreatment.Substring(2, sTreatment.Length - sCity.Length);
                oItem.CodigoCidade = sCity;

                sSize = sTreatment.Substring(0, 2);
                sTreatment = sTreatment.Substring(2, sTreatment.Length - sSize.Length);
                sData = sTreatment.Substring(0, Convert.ToInt32(sSize));
                sTreatment = sTreatment.Substring(Convert.ToInt32(sSize), sTreatment.Length - sData.Length);
                oItem.NomeCidade = sData;
                sCity = sCity + sSize + sData;
                sSize = "";
                sData = "";

                if (sTreatment.Substring(0, 2) == "61") //caso informado, o campo deve conter o código 61 e o CEP
                {
                    string sPostCode;
                    sPostCode = sTreatment.Substring(0, 2);
                    sTreatment = sTreatment.Substring(2, sTreatment.Length - sPostCode.Length);
                    // Holds the id only briefly; it is overwritten with the postal data a few
                    // lines on.
                    oItem.CodigoPostal = sPostCode;

                    sSize = sTreatment.Substring(0, 2);
                    sTreatment = sTreatment.Substring(2, sTreatment.Length - sSize.Length);
                    sData = sTreatment.Substring(0, Convert.ToInt32(sSize));
                    sTreatment = sTreatment.Substring(Convert.ToInt32(sSize), sTreatment.Length - sData.Length);
                    oItem.CodigoPostal = sData;

                    sPostCode = sPostCode + sSize + sData;
                }

                // Only the id and length of this field, e.g. "6229", are consumed; its inner
                // fields stay in the remainder and are read by the checks below as if they were
                // top-level fields.
                if (sTreatment.Substring(0, 2) == "62") //caso informado, indica campos adicionais
                {
                    string teste;
                    teste = sTreatment.Substring(0, 4);
                    sTreatment = sTreatment.Substring(4, sTreatment.Length - teste.Length);
                    oItem.DadosAdicionais = teste;
                }

                // Failures in this part are swallowed, so the model is still returned with isValid
                // true, keeping any fields set before the failure.
                try
                {
                    if (sTreatment.Substring(0, 2) == "05") // Comprador
                    {
                        string sBuyer;
                        sBuyer = string.Empty;
                        // The id is kept in sBuyer, so exactly two characters are dropped.
                        sBuyer = sTreatment.Substring(0, 2);
                        sTreatment = sTreatment.Substring(2, sTreatment.Length - sBuyer.Length);
                        sSize = sTreatment.Substring(0, 2);
                        sTreatment = sTreatment.Substring(2, sTreatment.Length - sSize.Length);
                        sData = sTreatment.Substring(0, Convert.ToInt32(sSize));
                        sTreatment = sTreatment.Substring(Convert.ToInt32(sSize), sTreatment.Length - sData.Length);
                        oItem.Nome = sData;
                        sBuyer = sBuyer + sSize + sData;
                    }
                    sSize = "";
                    sData = "";

                    // A second match can overwrite a Nome set by the "05" block.
                    if (sTreatment.Substring(0, 2) == "00") // Comprador
                    {
                        string sBuyer;
                        sBuyer = sTreatment.Substring(0, 2);
                        sTreatment = sTreatment.Substring(2, sTreatment.Length - sBuyer.Length);
                        sSize = sTreatment.Substring(0, 2);
                        sTreatment = sTreatment.Substring(2, sTreatment.Length - sSize.Length);
                        sData = sTreatment.Substring(0, Convert.ToInt32(sSize));
                        sTreatment = sTreatment.Substring(Convert.ToInt32(sSize), sTreatment.Length - sData.Length);
                        oItem.Nome = sData;
                        sBuyer = sBuyer + sSize + sData;
                    }

                    // The next field is read whatever its id, except the CRC (63), and its value
                    // replaces NomeCidade.
                    if (sTreatment.Substring(0, 2) != "63")
                    {
                        string sCode2;
                        sCode2 = sTreatment.Substring(0, 2);
                        sTreatment = sTreatment.Substring(2, sTreatment.Length - sCode2.Length);
                        // Briefly holds the id; the data read below overwrites it.
                        oItem.NomeCidade = sCode2;

                        sSize = sTreatment.Substring(0, 2);
                        sTreatment = sTreatment.Substring(2, sTreatment.Length - sSize.Length);
                        sData = sTreatment.Substring(0, Convert.ToInt32(sSize));
                        sTreatment = sTreatment.Substring(Convert.ToInt32(sSize), sTreatment.Length - sData.Length);
                        oItem.NomeCidade = sData;
                        sCode2 = sCode2 + sSize + sData;
                    }

                    sSize = "";
                    sData = "";
                }
                catch { }

                // Removing the four id-and-size characters leaves only the key data, e.g.
                // "0105abcde" becomes "abcde".
                oItem.Chave = sKey.Substring(4, sKey.Length - 4);
                // Replaces the Valor set earlier with the same data, or with an empty string when
                // no "54" field was found.
                oItem.Valor = (sValor != "" ? sValor.Substring(4, sValor.Length - 4) : "");
                // Likewise recomputed from sAdicional; an empty string when no "02" field followed
                // the key.
                oItem.Descricao = (sAdicional != "" ? sAdicional.Substring(4, sAdicional.Length - 4) : "");
                // Because sControl was reassigned to the name field, Identificador ends up with
                // the same text as NomeBeneficiario.
                oItem.Identificador = sControl.Substring(4, sControl.Length - 4);
                oItem.isValid = true;
                return oItem;
            }
            catch
            {
                // Fields assigned before the exception stay on the returned model, so callers
                // should rely on isValid rather than on which fields are filled.
                oItem.isValid = false;
                return oItem;
            }
        }


    }
}
