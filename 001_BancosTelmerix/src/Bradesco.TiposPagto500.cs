/*
 * Appends fixed-width payment records, one line per call, to the class's _Arquivo field. Three
 * public methods write records that start with "1", for the payment types named 6, 7 and 8, and
 * the private Transacao_PE_500_Tipo_P writes a record that starts with "2". Each method reads a
 * detail DataRow and a header DataRow and fits every value to a set width by padding, cutting or
 * both. Each method repeats the same steps: it reorders the payment date, keeps the last seven
 * characters of the header's conta_corrente, and splits a document number into root, branch and
 * control parts. Tipo_pagto_8_500 and the private method also compute mod-11 check digits, from
 * barcode pieces or from the agency. The field widths add up to 500 characters whenever the values
 * that are padded but never cut fit their slots.
 */
using System;
using System.Linq;

using System.Data;
using System.Data.SqlClient;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Net.Http.Headers;
using Newtonsoft.Json.Linq;
using System.Xml.XPath;

namespace BancosTelmerix
{
    public partial class Bradesco : IBancos, IRemessaCobranca, ICobrancaOnline
    {
        /// <summary>
        /// Writes one record starting with "1" with the fixed payment form "02". It uses the
        /// favorecido columns of the detail row, leaves the 40-character address slot blank, and
        /// writes a 6-digit agency with no separate check digit.
        /// </summary>
        public void Tipo_pagto_6_500(DataRow RowDetalhe, DataRow RowHeader, int sequencia, int nro_remessa)
        {
            try
            {
                // brancos is empty, so brancos.PadLeft(n, '0') writes n zeros and
                // brancos.PadRight(n, ' ') writes n spaces. Both kinds of filler appear below
                // despite the name.
                string brancos = "";
                // Written into the payment-form slot further down. Tipo_pagto_7_500 puts the
                // detail row's finalidade there, and Tipo_pagto_8_500 puts the header's
                // forma_pagamento there.
                string Formapagto = "02";
                string vencimento = string.Empty;
                string catrac = string.Empty;
                string cpf_cnpj = string.Empty;
                string raiz = string.Empty;
                string filial = string.Empty;
                string digito = string.Empty;

                //
                // Código do Pagto 096
                //

                // Registro tipo 1 ''
                //
                vencimento = RowDetalhe["data_pagto"].ToString().PadLeft(8, ' ');
                // Moves characters 4-7 to the front, then 2-3, then 0-1, so "12345678" becomes
                // "56783412". Shorter text is first left-padded with spaces, and longer text only
                // contributes its first eight characters.
                vencimento = vencimento.Substring(4, 4) + vencimento.Substring(2, 2) + vencimento.Substring(0, 2);
                catrac = RowHeader["conta_corrente"].ToString().PadLeft(12, '0');
                // Keeps the last seven characters of the account padded to twelve, so "123456"
                // becomes "000000123456" and then "0123456". The final PadRight(7, '0') on this
                // value therefore never changes it.
                catrac = catrac.Substring(catrac.Length - 7, 7);
                // Pads the trimmed number to 15 characters so both layouts below can take fixed
                // slices. Text longer than 15 characters is sliced from its start.
                cpf_cnpj = RowDetalhe["nro_inscricao"].ToString().Trim().PadLeft(15, '0');
                // This is a plain string comparison, so a tipo_favorecido of "01" or " 1" takes
                // the else branch.
                if (RowDetalhe["tipo_favorecido"].ToString() == "1")
                {
                    // With type "1", "12345678901" pads to "000012345678901", so raiz is
                    // "123456789" and digito is "01". filial stays empty and is written as "0000".
                    raiz = cpf_cnpj.Substring(4, 9);
                    digito = cpf_cnpj.Substring(13, 2);
                }
                else
                {
                    // Any other type splits the padded number 9 + 4 + 2. "12345678000195" pads to
                    // "012345678000195" and gives raiz "012345678", filial "0001" and digito "95".
                    raiz = cpf_cnpj.Substring(0, 9);
                    filial = cpf_cnpj.Substring(9, 4);
                    digito = cpf_cnpj.Substring(13, 2);
                }

                _Arquivo.AppendFormat("1");
                // Writes the first character of tipo_favorecido, or one space when the value is
                // empty.
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_favorecido"].ToString().PadLeft(1, ' ').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", raiz.PadLeft(9, '0'));
                _Arquivo.AppendFormat("{0}", filial.PadLeft(4, '0'));
                _Arquivo.AppendFormat("{0}", digito.PadLeft(2, '0'));
                // The name goes through Utility.RetiraCaracteresEspeciais before it is cut, so the
                // 30-character limit applies to the returned text.
                _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowDetalhe["nome_favorecido"].ToString().Trim()).PadRight(30, ' ').Substring(0, 30));
                // Forty spaces fill the address slot, which Tipo_pagto_8_500 fills with the
                // supplier address.
                _Arquivo.AppendFormat("{0}", brancos.PadRight(40, ' ').Substring(0, 40));
                _Arquivo.AppendFormat("{0}", RowDetalhe["cep_fornecedor"].ToString().Trim().PadLeft(8, '0').Substring(0, 8));
                _Arquivo.AppendFormat("{0}", RowDetalhe["banco_favorecido"].ToString().PadLeft(3, '0').Substring(0, 3));
                // This type writes the agency as six digits. Tipo_pagto_7_500 splits the same six
                // characters into five digits and a space.
                _Arquivo.AppendFormat("{0}", RowDetalhe["agencia"].ToString().PadLeft(6, '0').Substring(0, 6));
                _Arquivo.AppendFormat("{0}", RowDetalhe["conta"].ToString().PadLeft(13, '0').Substring(0, 13));
                _Arquivo.AppendFormat("{0}", RowDetalhe["digito_conta"].ToString().PadRight(2, ' ').Substring(0, 2));
                // There is no Substring here, so a remittance number longer than eight digits
                // lengthens the record and shifts every later field.
                _Arquivo.AppendFormat("{0}", nro_remessa.ToString().PadLeft(8, '0'));
                // seu_numero is left-padded to 8 and then cut to its first 8 characters.
                _Arquivo.AppendFormat("{0}", RowDetalhe["seu_numero"].ToString().PadLeft(8, '0').Substring(0, 8));
                // Writes three zeros, because brancos is empty.
                _Arquivo.AppendFormat("{0}", brancos.PadLeft(3, '0'));
                _Arquivo.AppendFormat("{0}", RowDetalhe["nosso_numero"].ToString().PadLeft(12, '0').Substring(0, 12));
                _Arquivo.AppendFormat("{0}", brancos.PadLeft(15, ' '));
                _Arquivo.AppendFormat("{0}", vencimento);
                _Arquivo.AppendFormat("{0}", brancos.PadLeft(8, '0'));
                _Arquivo.AppendFormat("{0}", brancos.PadLeft(8, '0'));
                _Arquivo.AppendFormat("{0}", brancos.PadLeft(1, '0'));
                // These 4 spaces and the 10 zeros on the next line sit where Tipo_pagto_8_500
                // writes the barcode's fator_vencimento and the ld_valor amount.
                _Arquivo.AppendFormat("{0}", brancos.PadRight(4, ' '));
                _Arquivo.AppendFormat("{0}", brancos.PadLeft(10, '0'));
                // The amount is written as the text the column holds, with no decimal formatting.
                // Values longer than 15 characters keep their first 15.
                _Arquivo.AppendFormat("{0}", RowDetalhe["valor_pagto"].ToString().PadLeft(15, '0').Substring(0, 15));
                _Arquivo.AppendFormat("{0}", brancos.PadLeft(15, '0'));
                _Arquivo.AppendFormat("{0}", brancos.PadLeft(15, '0'));
                _Arquivo.AppendFormat("05");
                _Arquivo.AppendFormat("{0}", brancos.PadLeft(10, '0'));
                _Arquivo.AppendFormat("{0}", brancos.PadRight(2, ' '));
                _Arquivo.AppendFormat("{0}", Formapagto);
                // The same reordered date is written a second time, in a later slot.
                _Arquivo.AppendFormat("{0}", vencimento);
                _Arquivo.AppendFormat("{0}", brancos.PadRight(3, ' '));
                _Arquivo.AppendFormat("01");
                _Arquivo.AppendFormat("{0}", brancos.PadRight(10, ' '));
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_movimento"].ToString().PadLeft(1, '0').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", RowDetalhe["pagto_autorizado"].ToString().PadLeft(2, '0').Substring(0, 2));
                // The 82 spaces and the 40 that follow make up the block where Tipo_pagto_7_500
                // writes FinalidadeTED and Tipo_pagto_8_500 writes the barcode text.
                _Arquivo.AppendFormat("{0}", brancos.PadRight(82, ' '));
                _Arquivo.AppendFormat("{0}", brancos.PadRight(40, ' '));
                _Arquivo.AppendFormat("00");
                _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowDetalhe["identificacao"].ToString().Trim()).PadRight(35, ' ').Substring(0, 35));
                _Arquivo.AppendFormat("{0}", brancos.PadRight(22, ' '));
                // cod_movto is zero-padded to five characters; only the first five characters are
                // kept.
                _Arquivo.AppendFormat("{0}", RowDetalhe["cod_movto"].ToString().PadLeft(5, '0').Substring(0, 5));
                _Arquivo.AppendFormat("{0}", brancos.PadRight(1, ' '));
                // poupanca is padded but not cut, so a value longer than one character lengthens
                // the record.
                _Arquivo.AppendFormat("{0}", RowDetalhe["poupanca"].ToString().PadRight(1, ' '));
                _Arquivo.AppendFormat("{0}", catrac.PadRight(7, '0'));
                _Arquivo.AppendFormat("{0}", brancos.PadRight(8, ' '));
                // Numbers above 999999 keep their first six digits, so 1234567 is written as
                // "123456".
                _Arquivo.AppendFormat("{0}", sequencia.ToString().PadLeft(6, '0').Substring(0, 6));
                // AppendLine ends the record, so each call produces exactly one line in _Arquivo.
                _Arquivo.AppendLine();

            }
            catch (Exception ex)
            {
                // Any failure while building the line is rethrown as a plain Exception that
                // carries only the original message. This includes a short substring source or a
                // format error, and part of the line may already be in _Arquivo.
                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// Writes the same 500-character layout as Tipo_pagto_6_500 with three differences. The
        /// agency is written as five digits plus a space, the payment-form slot takes the detail
        /// row's finalidade, and the 40-character block holds FinalidadeTED. The address slot holds
        /// zeros instead of the CEP.
        /// </summary>
        public void Tipo_pagto_7_500(DataRow RowDetalhe, DataRow RowHeader, int sequencia, int nro_remessa)
        {
            try
            {
                string brancos = ""; 
                // Set from the header further down, unlike the fixed "02" of Tipo_pagto_6_500.
                string Formapagto = string.Empty;
                string FinalidadeTED = string.Empty;
                string vencimento = string.Empty;
                string catrac = string.Empty;
                string cpf_cnpj = string.Empty;
                string raiz = string.Empty;
                string filial = string.Empty;
                string digito = string.Empty;

                //
                // Código do Pagto 096
                //

                // Registro tipo 1 ''
                //
                vencimento = RowDetalhe["data_pagto"].ToString().PadLeft(8, ' ');
                vencimento = vencimento.Substring(4, 4) + vencimento.Substring(2, 2) + vencimento.Substring(0, 2);
                catrac = RowHeader["conta_corrente"].ToString().PadLeft(12, '0');
                catrac = catrac.Substring(catrac.Length - 7, 7);
                cpf_cnpj = RowDetalhe["nro_inscricao"].ToString().Trim().PadLeft(15, '0');
                if (RowDetalhe["tipo_favorecido"].ToString() == "1")
                {
                    raiz = cpf_cnpj.Substring(4, 9);
                    digito = cpf_cnpj.Substring(13, 2);
                }
                else
                {
                    raiz = cpf_cnpj.Substring(0, 9);
                    filial = cpf_cnpj.Substring(9, 4);
                    digito = cpf_cnpj.Substring(13, 2);
                }
                // The header's forma_pagamento "43" or "07" gives "D" and every other value gives
                // "C". The comparison is exact text, so "7" gives "C".
                Formapagto = RowHeader["forma_pagamento"].ToString() == "43" || RowHeader["forma_pagamento"].ToString() == "07" ? "D" : "C";
                // Builds an 11-character text, e.g. "C" + "000000" + "05" + "01" = "C0000000501".
                // Values longer than two characters are not cut here, but the whole text is later
                // cut to 40.
                FinalidadeTED = Formapagto + "000000" + RowDetalhe["finalidade_ted"].ToString().PadLeft(2, '0') + RowDetalhe["tipo_conta"].ToString().PadLeft(2, '0');

				_Arquivo.AppendFormat("1");
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_favorecido"].ToString().PadLeft(1, ' ').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", raiz.PadLeft(9, '0'));
                _Arquivo.AppendFormat("{0}", filial.PadLeft(4, '0'));
                _Arquivo.AppendFormat("{0}", digito.PadLeft(2, '0'));
                _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowDetalhe["nome_favorecido"].ToString().Trim()).PadRight(30, ' ').Substring(0, 30));
                _Arquivo.AppendFormat("{0}", brancos.PadRight(40, ' '));
                // Eight zeros take the slot that Tipo_pagto_6_500 fills with the CEP.
                _Arquivo.AppendFormat("{0}", brancos.ToString().PadLeft(8, '0'));
                _Arquivo.AppendFormat("{0}", RowDetalhe["banco_favorecido"].ToString().PadLeft(3, '0').Substring(0, 3));
                // Five agency digits plus the single space on the next line fill the same six
                // positions that Tipo_pagto_6_500 uses for the agency.
                _Arquivo.AppendFormat("{0}", RowDetalhe["agencia"].ToString().PadLeft(5, '0').Substring(0, 5));
                _Arquivo.AppendFormat("{0}", " ");
                _Arquivo.AppendFormat("{0}", RowDetalhe["conta"].ToString().PadLeft(13, '0').Substring(0, 13));
                _Arquivo.AppendFormat("{0}", RowDetalhe["digito_conta"].ToString().PadRight(2, ' ').Substring(0, 2));
                _Arquivo.AppendFormat("{0}", nro_remessa.ToString().PadLeft(8, '0'));
                _Arquivo.AppendFormat("{0}", RowDetalhe["seu_numero"].ToString().PadLeft(8, '0').Substring(0, 8));
                _Arquivo.AppendFormat("{0}", brancos.PadLeft(3, '0'));
                _Arquivo.AppendFormat("{0}", RowDetalhe["nosso_numero"].ToString().PadLeft(12, '0').Substring(0, 12));
                _Arquivo.AppendFormat("{0}", brancos.PadLeft(15, ' '));
                _Arquivo.AppendFormat("{0}", vencimento);
                _Arquivo.AppendFormat("{0}", brancos.PadLeft(8, '0'));
                _Arquivo.AppendFormat("{0}", brancos.PadLeft(8, '0'));
                _Arquivo.AppendFormat("{0}", brancos.PadLeft(1, '0'));
                _Arquivo.AppendFormat("{0}", brancos.PadRight(4, ' '));
                _Arquivo.AppendFormat("{0}", brancos.PadLeft(10, '0'));
                _Arquivo.AppendFormat("{0}", RowDetalhe["valor_pagto"].ToString().PadLeft(15, '0').Substring(0, 15));
                _Arquivo.AppendFormat("{0}", brancos.PadLeft(15, '0'));
                _Arquivo.AppendFormat("{0}", brancos.PadLeft(15, '0'));
                _Arquivo.AppendFormat("05");
                _Arquivo.AppendFormat("{0}", brancos.PadLeft(10, '0'));
                _Arquivo.AppendFormat("{0}", brancos.PadRight(2, ' '));
                // The detail row's finalidade fills the payment-form slot, zero-padded to two
                // characters and cut to two.
                _Arquivo.AppendFormat("{0}", RowDetalhe["finalidade"].ToString().PadLeft(2, '0').Substring(0, 2));
                _Arquivo.AppendFormat("{0}", vencimento);
                _Arquivo.AppendFormat("{0}", brancos.PadRight(3, ' '));
                _Arquivo.AppendFormat("01");
                _Arquivo.AppendFormat("{0}", brancos.PadRight(10, ' '));
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_movimento"].ToString().PadLeft(1, '0').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", RowDetalhe["pagto_autorizado"].ToString().PadLeft(2, '0').Substring(0, 2));
                _Arquivo.AppendFormat("{0}", brancos.PadRight(82, ' '));
                // FinalidadeTED is right-padded with spaces to the full 40-character block.
                _Arquivo.AppendFormat("{0}", FinalidadeTED.PadRight(40, ' ').Substring(0, 40));
                _Arquivo.AppendFormat("00");
                _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowDetalhe["identificacao"].ToString().Trim()).PadRight(35, ' ').Substring(0, 35));
                _Arquivo.AppendFormat("{0}", brancos.PadRight(22, ' '));
                _Arquivo.AppendFormat("{0}", RowDetalhe["cod_movto"].ToString().PadLeft(5, '0').Substring(0, 5));
                _Arquivo.AppendFormat("{0}", brancos.PadRight(1, ' '));
                _Arquivo.AppendFormat("{0}", RowDetalhe["poupanca"].ToString().PadRight(1, ' '));
                _Arquivo.AppendFormat("{0}", catrac.PadRight(7, '0'));
                _Arquivo.AppendFormat("{0}", brancos.PadRight(8, ' '));
                _Arquivo.AppendFormat("{0}", sequencia.ToString().PadLeft(6, '0').Substring(0, 6));
                _Arquivo.AppendLine();
            }
            catch (Exception ex)
            {
                // The same as in Tipo_pagto_6_500: only the message of the caught exception is
                // passed on.
                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// Writes a record for a barcode payment. The supplier or beneficiary, the address and the
        /// barcode-derived fields replace the bank-account fields of the other two types. When the
        /// barcode starts with "237", the agency and account slots carry barcode slices with
        /// computed check digits. Otherwise they carry zeros.
        /// </summary>
        public void Tipo_pagto_8_500(DataRow RowDetalhe, DataRow RowHeader, int sequencia, int nro_remessa)
        {
            try
            {
                string brancos = ""; 
                string Formapagto = string.Empty;
                string fator_vencimento = string.Empty;
                string codBarras = string.Empty;
                string cod_controleBanco = string.Empty;
                string cod_controleCodigoBarras = string.Empty;
                string Bancos = string.Empty;
                string vencimento = string.Empty;
                string cod_beneficiario = string.Empty;
                string value = string.Empty;
                string catrac = string.Empty;
                string cpf_cnpj = string.Empty;
                string endereco = string.Empty;
                string digito = string.Empty;
                // Work variables for the two mod-11 check-digit loops below.
                int soma, peso, valor, i;
                string nome_fornecedor = string.Empty;
                string inscricao = string.Empty;
                string cpf_cnpj_raiz = string.Empty;
                string cpf_cnpj_filial = string.Empty;
                string cpf_cnpj_contr = string.Empty;

                vencimento = RowDetalhe["data_pagto"].ToString().PadLeft(8, ' ');
                vencimento = vencimento.Substring(4, 4) + vencimento.Substring(2, 2) + vencimento.Substring(0, 2);
                // ld_valor is left-padded to ten characters and then reduced to its last ten.
                // "12345" becomes "0000012345", and an eleven-character value loses its first
                // character.
                value = RowDetalhe["ld_valor"].ToString().PadLeft(10, '0');
                value = value.Substring(value.Length - 10, 10);
                catrac = RowHeader["conta_corrente"].ToString().PadLeft(12, '0');
                catrac = catrac.Substring(catrac.Length - 7, 7);
                //
                // Código do Pagto 096
                //


                // Registro tipo 1 
                //
                fator_vencimento = RowDetalhe["codigo_barras"].ToString().Trim().Substring(5, 4);


                // Chooses whose identity goes in the record: the beneficiary columns when
                // info_beneficiario is true, otherwise the supplier columns. The value must be
                // convertible by Convert.ToBoolean.
                if (Convert.ToBoolean(RowDetalhe["info_beneficiario"]))
                {
                    cpf_cnpj = RowDetalhe["insc_beneficiario"].ToString();
                    inscricao = RowDetalhe["tipo_beneficiario"].ToString();
                    nome_fornecedor = RowDetalhe["nome_beneficiario"].ToString().Trim();
                }
                else
                {
                    cpf_cnpj = RowDetalhe["inscricao_fornecedor"].ToString();
                    inscricao = RowDetalhe["tipo_fornecedor"].ToString();
                    nome_fornecedor = RowDetalhe["nome_fornecedor"].ToString().Trim();
                }

                // The document number is left-padded to 15 characters first. Type 1 takes a
                // 9-digit root after 4 leading digits, and other types also take a 4-digit branch.
                cpf_cnpj = cpf_cnpj.PadLeft(15, '0');
                // The type is compared as a number, so "01" also counts as type 1. Text that does
                // not parse as an Int16 throws a FormatException.
                if (Convert.ToInt16(inscricao) == 1)
                {
                    cpf_cnpj_raiz = cpf_cnpj.Substring(4, 9);
                    cpf_cnpj_contr = cpf_cnpj.Substring(13, 2);
                }
                else
                {
                    cpf_cnpj_raiz = cpf_cnpj.Substring(0, 9);
                    cpf_cnpj_filial = cpf_cnpj.Substring(9, 4);
                    cpf_cnpj_contr = cpf_cnpj.Substring(13, 2);
                }

                // The barcode is read again and trimmed. All barcode-derived fields stay empty
                // unless this text has content.
                codBarras = RowDetalhe["codigo_barras"].ToString().Trim();
                if (codBarras != "")
                {
                    Bancos = codBarras.Substring(0, 3); //Banco para recebimento do codigo de barras 
                    // Only a barcode starting with "237" fills the agency and account slices. For
                    // any other prefix those slots are written as zeros and cod_beneficiario is
                    // set to "00".
                    if (Bancos == "237")
                    {
                        // Characters 19-22 of the barcode. This needs at least 23 characters.
                        cod_controleBanco = codBarras.Substring(19, 4);
                        // Characters 36-42 of the barcode. This needs at least 43 characters, so a
                        // shorter barcode starting with "237" throws.
                        cod_controleCodigoBarras = codBarras.Substring(36, 7);
                    }
                    // The last 25 characters, followed by the characters at index 4 and then index
                    // 3, make 27 characters. For "...abcde" at the start (a=0), that tail is
                    // followed by "e" and then "d". The text is later padded to the 40-character
                    // block.
                    Formapagto = codBarras.Substring(codBarras.Length - 25, 25) + codBarras.Substring(4, 1) + codBarras.Substring(3, 1);

                    // The address is only built for a non-empty barcode, and the logradouro is
                    // prefixed only when present. An empty part still adds its separating space.
                    if (RowDetalhe["lograd_fornecedor"].ToString().Trim() == "")
                    {
                        endereco = RowDetalhe["endereco_fornecedor"].ToString().Trim() + " " + RowDetalhe["nro_end_fornecedor"].ToString().Trim();
                    }
                    else
                    {
                        endereco = RowDetalhe["lograd_fornecedor"].ToString().Trim() + " " + RowDetalhe["endereco_fornecedor"].ToString().Trim() + " " + RowDetalhe["nro_end_fornecedor"].ToString().Trim();
                    }

                    if (cod_controleBanco != "")
                    {
                        soma = 0;
                        peso = 2;
                        valor = 0;
                        // Weights start at 2 on the rightmost digit and grow by one to the left,
                        // with no upper limit. For "1234": 4*2 + 3*3 + 2*4 + 1*5 = 30.
                        for (i = cod_controleBanco.Length - 1; i >= 0; i--)
                        {
                            // Each character must be a digit, or Convert.ToInt16 throws a
                            // FormatException.
                            valor = Convert.ToInt16(cod_controleBanco.Substring(i, 1));
                            soma = soma + (valor * peso);
                            peso++;
                        }
                        soma = soma % 11;
                        // 30 % 11 = 8, so the digit is 11 - 8 = 3. Remainders of 0 or 1 give "0",
                        // which keeps the result a single digit.
                        if (soma > 1)
                        {
                            digito = (11 - soma).ToString();
                        }
                        else
                        {
                            digito = "0";
                        }
                        // The digit is appended, so "1234" becomes "12343", five characters
                        // written into the 6-character agency slot as "012343".
                        cod_controleBanco = cod_controleBanco + digito;
                    }

                    if (cod_controleCodigoBarras != "")
                    {
                        soma = 0;
                        peso = 2;
                        valor = 0;
                        // calcula digito dos códigos de barra standard
                        for (i = cod_controleCodigoBarras.Length - 1; i >= 0; i--)
                        {
                            valor = Convert.ToInt16(cod_controleCodigoBarras.Substring(i, 1));
                            soma = soma + (valor * peso);
                            peso++;
                        }
                        // 112 % 11 = 2, so cod_beneficiario becomes "9". This digit is written
                        // separately in the two-character slot as "9 ", not appended to the slice.
                        soma = soma % 11;
                        if (soma > 1)
                        {
                            cod_beneficiario = (11 - soma).ToString();
                        }
                        else
                        {
                            cod_beneficiario = "0";
                        }
                    }
                    else
                    {
                        // With no account slice, which means any bank other than "237", the
                        // two-character slot gets "00".
                        cod_beneficiario = "00";
                    }
                }

                _Arquivo.AppendFormat("1");
                // Writes the first character of the chosen inscription type (beneficiary or
                // supplier).
                _Arquivo.AppendFormat("{0}", inscricao.PadLeft(1, ' ').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", cpf_cnpj_raiz.PadLeft(9, '0'));
                _Arquivo.AppendFormat("{0}", cpf_cnpj_filial.PadLeft(4, '0'));
                _Arquivo.AppendFormat("{0}", cpf_cnpj_contr.PadLeft(2, '0'));
                _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(nome_fornecedor).PadRight(30, ' ').Substring(0, 30));
                // Unlike the other two types, this slot carries the cleaned address, cut to 40
                // characters.
                _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(endereco).PadRight(40, ' ').Substring(0, 40));
                _Arquivo.AppendFormat("{0}", RowDetalhe["cep_fornecedor"].ToString().Trim().PadLeft(8, '0').Substring(0, 8));
                // The barcode's first three characters go where the other types write
                // banco_favorecido.
                _Arquivo.AppendFormat("{0}", Bancos.PadLeft(3, '0').Substring(0, 3));
                _Arquivo.AppendFormat("{0}", cod_controleBanco.PadLeft(6, '0').Substring(0, 6));
                // The seven-character barcode slice fills the 13-character account slot with
                // leading zeros, or 13 zeros when there is no slice.
                _Arquivo.AppendFormat("{0}", cod_controleCodigoBarras.PadLeft(13, '0').Substring(0, 13));
                _Arquivo.AppendFormat("{0}", cod_beneficiario.PadRight(2, ' ').Substring(0, 2));
                _Arquivo.AppendFormat("{0}", nro_remessa.ToString().PadLeft(8, '0'));
                _Arquivo.AppendFormat("{0}", RowDetalhe["seu_numero"].ToString().PadLeft(8, '0').Substring(0, 8));
                _Arquivo.AppendFormat("{0}", brancos.PadLeft(3, '0'));
                _Arquivo.AppendFormat("{0}", RowDetalhe["nosso_numero"].ToString().PadLeft(12, '0').Substring(0, 12));
                _Arquivo.AppendFormat("{0}", brancos.PadLeft(15, ' '));
                _Arquivo.AppendFormat("{0}", vencimento);
                _Arquivo.AppendFormat("{0}", brancos.PadLeft(8, '0'));
                _Arquivo.AppendFormat("{0}", brancos.PadLeft(8, '0').Substring(0, 8));
                _Arquivo.AppendFormat("{0}", brancos.PadLeft(1, '0').Substring(0, 1));
                // The four barcode characters taken at index 5 fill the slot that the other types
                // leave as four spaces.
                _Arquivo.AppendFormat("{0}", fator_vencimento.ToString().PadRight(4, ' ').Substring(0, 4));
                // value is already exactly ten characters, so it fills the ten-character slot
                // without further padding.
                _Arquivo.AppendFormat("{0}", value);
                _Arquivo.AppendFormat("{0}", RowDetalhe["valor_pagto"].ToString().PadLeft(15, '0').Substring(0, 15));
                _Arquivo.AppendFormat("{0}", brancos.PadLeft(15, '0'));
                _Arquivo.AppendFormat("{0}", brancos.PadLeft(15, '0'));
                _Arquivo.AppendFormat("05");
                _Arquivo.AppendFormat("{0}", brancos.PadLeft(10, '0'));
                _Arquivo.AppendFormat("{0}", brancos.PadRight(2, ' '));
                // Writes the header's forma_pagamento. It is padded to two characters but not cut,
                // so a longer value lengthens the record.
                _Arquivo.AppendFormat("{0}", RowHeader["forma_pagamento"].ToString().PadLeft(2, '0'));
                _Arquivo.AppendFormat("{0}", vencimento);
                _Arquivo.AppendFormat("{0}", brancos.PadRight(3, ' '));
                _Arquivo.AppendFormat("01");
                _Arquivo.AppendFormat("{0}", brancos.PadRight(10, ' '));
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_movimento"].ToString().PadLeft(1, '0').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", RowDetalhe["pagto_autorizado"].ToString().PadLeft(2, '0').Substring(0, 2));
                _Arquivo.AppendFormat("{0}", brancos.PadRight(82, ' '));
                // The 27-character barcode text is padded to 40, or written as 40 spaces when the
                // barcode was empty.
                _Arquivo.AppendFormat("{0}", Formapagto.PadRight(40, ' ').Substring(0, 40));
                _Arquivo.AppendFormat("00");
                _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowDetalhe["identificacao"].ToString().Trim()).PadRight(35, ' ').Substring(0, 35));
                _Arquivo.AppendFormat("{0}", brancos.PadRight(22, ' '));
                _Arquivo.AppendFormat("{0}", RowDetalhe["cod_movto"].ToString().PadLeft(5, '0').Substring(0, 5));
                _Arquivo.AppendFormat("{0}", brancos.PadRight(1, ' '));
                _Arquivo.AppendFormat("{0}", RowDetalhe["poupanca"].ToString().PadRight(1, ' '));
                _Arquivo.AppendFormat("{0}", catrac.PadRight(7, '0'));
                _Arquivo.AppendFormat("{0}", brancos.PadRight(8, ' '));
                _Arquivo.AppendFormat("{0}", sequencia.ToString().PadLeft(6, '0').Substring(0, 6));
                _Arquivo.AppendLine();
            }
            catch (Exception ex)
            {
                // As in the other types, any failure is rethrown as a plain Exception carrying
                // only the message.
                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// Builds a record starting with "2" for a payment that carries a Pix key. It holds the
        /// payee, bank account, agency check digit, document date and amount, and the sacado's
        /// identity. Unlike the public types it takes no remittance number, and only the appending
        /// is inside the try block. Errors while reading and splitting values therefore propagate
        /// unchanged.
        /// </summary>
        private void Transacao_PE_500_Tipo_P(DataRow RowDetalhe, DataRow RowHeader, int sequencia)
        {
            // Empty, so PadLeft(n, '0') gives n zeros and PadRight(n, ' ') gives n spaces.
            var branks = "";
            var nome_fornecedor = RowDetalhe["nome_favorecido"].ToString();
            var inscricao = RowDetalhe["nro_inscricao"].ToString();
            var tipo_fornecedor = RowDetalhe["tipo_favorecido"].ToString();
            var codigo_banco = string.Empty;
            var agencia = string.Empty;
            var conta_corrente = string.Empty;
            var digito_agencia = string.Empty;
            var digito_conta = string.Empty;
            var tipoConta = string.Empty;
            var vencimento = string.Empty;
            var cpf_cnpj = string.Empty;
            var cpf_cnpj_raiz = string.Empty;
            var cpf_cnpj_filial = string.Empty;
            var cpf_cnpj_contr = string.Empty;
            var tipo_sacado = RowDetalhe["tipo_sacado"].ToString();
            var insc_sacado = RowDetalhe["inscricao_sacado"].ToString();
            var cpf_sacado_raiz = string.Empty;
            var cpf_sacado_filial = string.Empty;
            var cpf_sacado_contr = string.Empty;
            var nome_sacado = RowDetalhe["nome_sacado"].ToString();
            var vencimento_doc = string.Empty;
            var vlr_doc = string.Empty;
            var catrac = string.Empty;
            // Both Pix values stay as the raw column objects and are turned into text only when
            // appended.
            var tipo_chave_pix = RowDetalhe["tipo_chave_pix"];
            var chave_pix = RowDetalhe["chave_pix"];
            // Written unchanged into a two-character slot of the record.
            var qtd_caracteres = "45";

            int soma, peso, valorN, i;

            vencimento = RowDetalhe["data_pagto"].ToString().PadLeft(8, ' ');
            vencimento = vencimento.Substring(4, 4) + vencimento.Substring(2, 2) + vencimento.Substring(0, 2);
            // Reordered the same way as the payment date, e.g. "12345678" becomes "56783412".
            vencimento_doc = RowDetalhe["vencto_lancto"].ToString().PadLeft(8, ' ');
            vencimento_doc = vencimento_doc.Substring(4, 4) + vencimento_doc.Substring(2, 2) + vencimento_doc.Substring(0, 2);
            vlr_doc = RowDetalhe["valor_pagto"].ToString().PadLeft(15, '0');
            // Keeps the last 15 characters of the padded amount. This differs from the first-15
            // cut applied to valor_pagto further down only when the text is longer than 15.
            vlr_doc = vlr_doc.Substring(vlr_doc.Length - 15, 15);
            catrac = RowHeader["conta_corrente"].ToString().PadLeft(12, '0');
            catrac = catrac.Substring(catrac.Length - 7, 7);

            // Picks the beneficiary or the supplier, as Tipo_pagto_8_500 does. Here the name is
            // cleaned at once, because it is written directly.
            if (Convert.ToBoolean(RowDetalhe["info_beneficiario"]))
            {
                cpf_cnpj = RowDetalhe["insc_beneficiario"].ToString();
                tipo_fornecedor = RowDetalhe["tipo_beneficiario"].ToString();
                nome_fornecedor = Utility.RetiraCaracteresEspeciais(RowDetalhe["nome_beneficiario"].ToString().Trim());
            }
            else
            {
                cpf_cnpj = RowDetalhe["inscricao_fornecedor"].ToString();
                tipo_fornecedor = RowDetalhe["tipo_fornecedor"].ToString();
                nome_fornecedor = Utility.RetiraCaracteresEspeciais(RowDetalhe["nome_fornecedor"].ToString().Trim());
            }

            // Type 1 numbers are padded to 11 and split 9 + 2. "12345678901" gives root
            // "123456789" and control "01", and no branch.
            if (Convert.ToInt16(tipo_fornecedor) == 1)
            {
                cpf_cnpj_raiz = cpf_cnpj.PadLeft(11, '0').Substring(0, 9);
                cpf_cnpj_contr = cpf_cnpj.PadLeft(11, '0').Substring(9, 2);
            }
            else
            {
                // Other types are padded to 14 and split 8 + 4 + 2. "12345678000195" gives
                // "12345678", "0001" and "95". The 8-digit root is later written with a leading
                // zero into its 9-character slot.
                cpf_cnpj_raiz = cpf_cnpj.PadLeft(14, '0').Substring(0, 8);
                cpf_cnpj_filial = cpf_cnpj.PadLeft(14, '0').Substring(8, 4);
                cpf_cnpj_contr = cpf_cnpj.PadLeft(14, '0').Substring(12, 2);
            }

            // The sacado's number is split by the same rule, driven by tipo_sacado. A non-numeric
            // tipo_sacado throws a FormatException.
            if (Convert.ToInt16(tipo_sacado) == 1)
            {
                cpf_sacado_raiz = insc_sacado.PadLeft(11, '0').Substring(0, 9);
                cpf_sacado_contr = insc_sacado.PadLeft(11, '0').Substring(9, 2);
            }
            else
            {
                cpf_sacado_raiz = insc_sacado.PadLeft(14, '0').Substring(0, 8);
                cpf_sacado_filial = insc_sacado.PadLeft(14, '0').Substring(8, 4);
                cpf_sacado_contr = insc_sacado.PadLeft(14, '0').Substring(12, 2);
            }
            // These values are read raw, with no trimming. Surrounding spaces stay part of the
            // text that is padded and cut.
            codigo_banco = RowDetalhe["banco_favorecido"].ToString();
            conta_corrente = RowDetalhe["conta"].ToString();
            digito_conta = RowDetalhe["digito_conta"].ToString();
            agencia = RowDetalhe["agencia"].ToString();
            // Only the exact text "N" gives "01". Anything else, including an empty value, gives
            // "03".
            tipoConta = RowDetalhe["poupanca"].ToString() == "N" ? "01" : "03";

            // The agency check digit is computed only for a non-empty agency other than "000000".
            // In those two cases digito_agencia stays empty and is written as "0".
            if (agencia != "" && agencia != "000000")
            {
                soma = 0;
                peso = 2;
                valorN = 0;
                // Same weighting as the barcode check digits: "1234" sums to 30. Leading zeros add
                // nothing, so "001234" gives the same sum. A non-digit character throws.
                for (i = agencia.Length - 1; i >= 0; i--)
                {
                    valorN = Convert.ToInt16(agencia.Substring(i, 1));
                    soma = soma + (valorN * peso);
                    peso++;
                }
                // 30 % 11 = 8, so the digit is 3. Remainders 0 and 1 give "0".
                soma = soma % 11;
                if (soma > 1)
                {
                    digito_agencia = (11 - soma).ToString();
                }
                else
                {
                    digito_agencia = "0";
                }

            }
            try
            {

                // Marks this line as a type "2" record, as opposed to the "1" records of the
                // public methods.
                _Arquivo.Append("2");
                _Arquivo.AppendFormat("{0}", tipo_fornecedor.PadLeft(1, '0').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", cpf_cnpj_raiz.PadLeft(9, '0'));
                _Arquivo.AppendFormat("{0}", cpf_cnpj_filial.PadLeft(4, '0'));
                _Arquivo.AppendFormat("{0}", cpf_cnpj_contr.PadLeft(2, '0'));
                _Arquivo.AppendFormat("{0}", nome_fornecedor.PadRight(30, ' ').Substring(0, 30));
                _Arquivo.AppendFormat("{0}", codigo_banco.PadLeft(3, '0').Substring(0, 3));
                // Pads the agency to six characters and keeps characters 1-5. "1234" becomes
                // "001234" and then "01234". An agency longer than six characters loses its first
                // character and everything after position 5.
                _Arquivo.AppendFormat("{0}", agencia.PadLeft(6, '0').Substring(1, 5));
                // Only the first character of the digit is kept. This is the computed digit, or
                // "0" when none was computed.
                _Arquivo.AppendFormat("{0}", digito_agencia.PadLeft(1, '0').Substring(0, 1));
                // The account is left-padded to 20 characters. For longer text only the first 20
                // characters are kept.
                _Arquivo.AppendFormat("{0}", conta_corrente.PadLeft(20, '0').Substring(0, 20));
                _Arquivo.AppendFormat("{0}", digito_conta.PadRight(2, ' ').Substring(0, 2));
                _Arquivo.AppendFormat("{0}", tipoConta.PadRight(2, '0').Substring(0, 2));
                // seu_numero gets 16 characters here, compared with 8 in the type 1 records.
                _Arquivo.AppendFormat("{0}", RowDetalhe["seu_numero"].ToString().PadLeft(16, '0').Substring(0, 16));
                _Arquivo.AppendFormat("{0}", RowDetalhe["valor_pagto"].ToString().PadLeft(15, '0').Substring(0, 15));
                _Arquivo.AppendFormat("{0}", qtd_caracteres);
                // tipo_chave_pix is converted to text, then zero-padded and cut to two characters.
                _Arquivo.AppendFormat("{0}", tipo_chave_pix.ToString().PadLeft(2, '0').Substring(0, 2));
                _Arquivo.AppendFormat("{0}", branks.PadRight(1, ' '));
                _Arquivo.AppendFormat("{0}", vencimento.PadLeft(8, '0').Substring(0, 8));
                // Writes eight zeros.
                _Arquivo.AppendFormat("{0}", "0".PadLeft(8, '0'));
                // These 32, 35 and 30 spaces are fixed blank fields before the identification
                // text.
                _Arquivo.AppendFormat("{0}", "".PadLeft(32, ' '));
                _Arquivo.AppendFormat("{0}", "".PadLeft(35, ' '));
                _Arquivo.AppendFormat("{0}", "".PadLeft(30, ' '));
                _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowDetalhe["identificacao"].ToString().Trim()).PadRight(35, ' ').Substring(0, 35));
                // The Pix key is padded to 80 characters but not cut, so a longer key lengthens
                // the record.
                _Arquivo.AppendFormat("{0}", chave_pix.ToString().PadRight(80, ' '));
                _Arquivo.AppendFormat("{0}", vencimento_doc.PadLeft(8, '0').Substring(0, 8));
                // vlr_doc is already exactly 15 characters, so this padding never changes it.
                _Arquivo.AppendFormat("{0}", vlr_doc.ToString().PadLeft(15, '0'));
                // Two 15-zero fields follow the document amount.
                _Arquivo.AppendFormat("{0}", branks.PadLeft(15, '0'));
                _Arquivo.AppendFormat("{0}", branks.PadLeft(15, '0'));
                _Arquivo.AppendFormat("{0}", tipo_sacado.PadLeft(1, '0').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", cpf_sacado_raiz.PadLeft(9, '0'));
                _Arquivo.AppendFormat("{0}", cpf_sacado_filial.PadLeft(4, '0'));
                _Arquivo.AppendFormat("{0}", cpf_sacado_contr.PadLeft(2, '0'));
                // Unlike the payee name, the sacado name is neither trimmed nor cleaned before it
                // is cut to 30 characters.
                _Arquivo.AppendFormat("{0}", nome_sacado.PadRight(30, ' ').Substring(0, 30));

                // A fixed "01" followed by blank, zero and blank filler fields. The widths are
                // 2+2+2+2+2, then "0" and "00", then 1 and 20.
                _Arquivo.AppendFormat("01");
                _Arquivo.AppendFormat("{0}", branks.PadRight(2, ' '));
                _Arquivo.AppendFormat("{0}", branks.PadRight(2, ' '));
                _Arquivo.AppendFormat("{0}", branks.PadRight(2, ' '));
                _Arquivo.AppendFormat("{0}", branks.PadRight(2, ' '));
                _Arquivo.AppendFormat("{0}", branks.PadRight(2, ' '));
                _Arquivo.AppendFormat("{0}", "0");
                _Arquivo.AppendFormat("{0}", "00");
                _Arquivo.AppendFormat("{0}", branks.PadRight(1, ' '));
                _Arquivo.AppendFormat("{0}", branks.PadRight(20, ' '));

                // catrac is already seven characters long, so the header account fills the slot
                // unchanged.
                _Arquivo.AppendFormat("{0}", catrac.PadRight(7, '0'));
                _Arquivo.AppendFormat("{0}", branks.PadRight(8, ' '));
                // The sequence number ends the record. Values over six digits keep their first six
                // digits.
                _Arquivo.AppendFormat("{0}", sequencia.ToString().PadLeft(6, '0').Substring(0, 6));
                _Arquivo.AppendLine();
            }
            catch (Exception ex)
            {
                // Only failures during the appending are wrapped here, and the new exception
                // carries just the message.
                throw new Exception(ex.Message);
            }
        }
    }
}
