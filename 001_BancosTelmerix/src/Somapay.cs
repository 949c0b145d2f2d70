/*
 * Builds and reads fixed-width payroll credit files for bank code 520. Montar_Arquivo_CredSalario
 * turns a four-table DataSet into one text of 240-character records, and LerArquivo_CredSalario
 * parses such a file back into four DataTables. The writer walks companies, then their batches,
 * then each batch's payments and optional key lines. Instance fields carry the text builder and
 * the batch and detail counters that the trailer lines read back. The reader goes line by line,
 * picks the record kind by the character at position 8, and carries the convention label, payment
 * form and company account from header lines down to the payment lines after them.
 * Retorna_Ocorrencias turns two-character return codes into descriptions for the reader; every
 * other public member throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

namespace BancosTelmerix
{
    public class Somapay : IBancos
    {
        /// <summary>
        /// Holds the whole output text. It is recreated at the start of each
        /// Montar_Arquivo_CredSalario call and grows across every company row, so all companies end
        /// up in the single generated file.
        /// </summary>
        StringBuilder _Arquivo;
        /// <summary>
        /// Batch number of the current company. It is reset to zero per company row and raised once
        /// per batch header. It is written in the batch header, its detail lines and trailer, and
        /// as the batch count in the file trailer.
        /// </summary>
        private int _ContadorLotes;
        /// <summary>
        /// Sequence of the detail lines inside the current batch, counting both A and B lines. It
        /// is reset per batch, so the first A line of each batch is 00001, and the batch trailer
        /// reads it to work out its record count.
        /// </summary>
        private int _ContadorDetalhesLotes;
        #region Objetos Menus

        /// <summary>
        /// These properties, like the members in the interface region at the end, throw
        /// NotSupportedException on any get or set. Callers can use this class only through the
        /// payroll credit writer and reader.
        /// </summary>
        public string ErroValidacaoRetorno => throw new NotSupportedException();

        public int Codigo_Banco => throw new NotSupportedException();

        public DateTime Data_Arquivo { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        
        public int Tamanho_Linha { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        public DateTime Data_Credito { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        public string Nome_Banco => throw new NotSupportedException();

        public DataSet odsBaixa { set => throw new NotSupportedException(); }

        public int Tipo_Arquivo_Retorno { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        #endregion

        /// <summary>
        /// Returns a list with exactly one Arquivos_Gerados. Its text holds, for each row of table
        /// 0, a file header, one batch per matching row of table 1, and a file trailer. Within a
        /// batch, each row of table 2 with the same agency, account and payment form writes an A
        /// line, followed by a B line for each matching key row of table 3. Each record ends with
        /// AppendLine, so line breaks follow Environment.NewLine. If table 0 is empty, the list
        /// still holds one file, with empty text.
        /// </summary>
        public List<Arquivos_Gerados> Montar_Arquivo_CredSalario(DataSet oDs)
        {
            List<Arquivos_Gerados> oLista = new List<Arquivos_Gerados>();

            // Starting from a new builder drops text from an earlier call on this instance. Since
            // the builder and counters are instance fields, a second call on the same instance
            // replaces the state of the first.
            _Arquivo = new StringBuilder(string.Empty);

            // Each company row gets its own header and trailer in the same text, so a file built
            // from two rows contains two header and trailer pairs. The reader tells them apart by
            // counting headers.
            foreach (DataRow odrEmpresa in oDs.Tables[0].Rows)
            {
                string sEspacoAlfa = string.Empty;
                // Counts every line written for this company (file header, batch headers, A and B
                // lines, batch trailers) so the file trailer can report the line total.
                // decTotalValor is reset again for each batch further down.
                int seqRegistro = 0;
                decimal decTotalValor = 0;

                // Batch numbers restart with each company, so the first batch after every file
                // header is 0001.
                _ContadorLotes = 0;

                string ssConta = string.Empty;

                // ssConta is reused for the company, batch and payee accounts. It is trimmed here,
                // while the table filters below compare the untrimmed column text.
                ssConta = odrEmpresa["conta_salario"].ToString().Trim();

                //Registro Header Arquivo - Item 3.1 do Manual
                _Arquivo.AppendFormat("{0}", "520"); //Código do banco na compensação (1 á 3)
                _Arquivo.AppendFormat("{0}", "0000"); //Lote de Serviço (4 á 7)
                _Arquivo.AppendFormat("{0}", "0"); //Tipo de registro (8 á 8) ==> 0 = Header de Arquivo
                _Arquivo.AppendFormat("{0}", sEspacoAlfa.PadRight(6, ' ')); //Uso exclusivo (9 á 14) 
                _Arquivo.AppendFormat("{0}", "080"); //Número da versão do layout do arquivo de acordo com a versão do layout do Sisbr (15 á 17)
                _Arquivo.AppendFormat("{0}", odrEmpresa["tp_inscr"].ToString()); //Tipo de inscrição do cliente (18 á 18) ==> 1-CPF, 2-CNPJ
                // The document number is left-padded with zeros to 14 characters, then cut to the
                // first 14. An 11-character number therefore gets three leading zeros.
                _Arquivo.AppendFormat("{0}", odrEmpresa["cgc"].ToString().Trim().PadLeft(14, '0').Substring(0, 14)); //Número de inscrição da empresa e do cliente(19 á 32)
                _Arquivo.AppendFormat("{0}", sEspacoAlfa.PadRight(20, ' '));  //Código do convevio Sisbr (33 á 52)
                // The agency goes through Utility.SoNumeros with width 5, is zero-padded to 5 and
                // cut to 5. The field takes exactly five characters as long as the helper returns
                // a string.
                _Arquivo.AppendFormat("{0}", Utility.SoNumeros(odrEmpresa["agencia_salario"].ToString().Trim(), 5).PadLeft(5, '0').Substring(0, 5)); //Agência mantenedora da conta (53 á 57)
                _Arquivo.AppendFormat("{0}", sEspacoAlfa.PadRight(1, ' ')); //Dígito verificador da agência(58 á 58)
                // Drops the last character of the account, treating it as the check digit; for
                // "12345-6" the body passed on is "12345-". An empty conta_salario makes Substring
                // throw ArgumentOutOfRangeException, so every account needs at least one
                // character.
                _Arquivo.AppendFormat("{0}", Utility.SoNumeros(ssConta.Substring(0, ssConta.Length - 1), 12).PadLeft(12, '0').Substring(0, 12)); //Pós data para débito julgar digito verificador DAC (59 ao 70) => Numero da conta corrente (sem DAC)
                _Arquivo.AppendFormat("{0}", sEspacoAlfa.PadRight(1, ' ')); //Dígito verificador da agência(71 á 71)
                // Removes hyphens, zero-pads to 13 and takes the 13th character of what
                // Utility.SoNumeros returns, which puts the account's final character in position
                // 72. For "12345-6" the padded text is "0000000123456", and if the helper keeps
                // those 13 digits, 6 is written.
                _Arquivo.AppendFormat("{0}", Utility.SoNumeros(ssConta.Replace("-", string.Empty).Trim().PadLeft(13, '0'), 13).Substring(12, 1)); //DAC
                // The name is padded before special characters are stripped and then cut to 30.
                // Long names are truncated at 30 characters, and short ones keep trailing spaces.
                _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(odrEmpresa["nome"].ToString().Trim().PadRight(30, ' ')).Substring(0, 30)); //Nome da Empresa (73 á 102) ==> Preencher apenas caso o cliente seja pessoa física (Layout antigo 073 A 102)
                // Fixed bank name, right-padded to fill 30 positions.
                _Arquivo.AppendFormat("{0}", "BANCO SOMAPAY S/A".PadRight(30, ' ')); //Nome do banco (103 á 132) 
                _Arquivo.AppendFormat("{0}", sEspacoAlfa.PadRight(10, ' ')); //Uso exclusivo do fornecedor (133 á 142)
                _Arquivo.AppendFormat("{0}", "1"); //Código Remessa/Retorno (143 á 143) ==> 1 – Remessa (cliente  banco) 2 – Retorno (banco  cliente)
                // The date comes from the company row's data_geracao. The time on the next line is
                // read from the local clock when that line is built.
                _Arquivo.AppendFormat("{0}", Convert.ToDateTime(odrEmpresa["data_geracao"]).ToString("ddMMyyyy")); //Data e hora de geração do arquivo (144 á 151)
                _Arquivo.AppendFormat("{0}", DateTime.Now.ToString("HHmmss")); //Data e hora de geração do arquivo (152 á 157)
                _Arquivo.AppendFormat("{0}", "000000000"); //Seqüência do arquivo ==> Número seqüencial utilizado pela instituição depositária (158 á 166)
                _Arquivo.AppendFormat("{0}", "00000"); //Densidade de gravação do arquivo (167 á 171) 
                // The 69 trailing spaces bring the header to 240 characters. Every record in this
                // writer adds up to that width when each field has its expected length.
                _Arquivo.AppendFormat("{0}", sEspacoAlfa.PadRight(69, ' ')); //Uso exclusivo do fornecedor (172 á 240)
                //Mudar linha
                _Arquivo.AppendLine();

                // The file header is the first line counted in seqRegistro.
                seqRegistro++; //Próxima linha do arquivo.
                               //---------------------------------------------------------------------------------------------------------------

                foreach (DataRow odrEmpresaLanctos in oDs.Tables[1].Select("agencia_lider = '" + odrEmpresa["agencia_salario"].ToString() + "' and cc_lider = '" + odrEmpresa["conta_salario"].ToString() + "'"))
                {
                    // Each matching table 1 row opens a new batch, numbered 1, 2, 3 and so on
                    // within this company. Table 1 rows are tied to the company by agencia_lider
                    // and cc_lider equal to the company's agencia_salario and conta_salario,
                    // compared as text.
                    _ContadorLotes++;

                    // From here ssConta holds the batch row's own account. This header writes it,
                    // and the table 2 filter below uses the same batch row's account to find the
                    // batch's payments.
                    ssConta = odrEmpresaLanctos["conta_salario"].ToString().Trim();

                    //Registro Header Lote - Item 3.3 do Manual 
                    _Arquivo.AppendFormat("{0}", "520"); //Código do banco na compensação (1 á 3)
                    // The batch number is zero-padded to four but not cut here, while the detail
                    // and trailer lines also cut it to four.
                    _Arquivo.AppendFormat("{0}", Convert.ToString(_ContadorLotes).PadLeft(4, '0')); //Lote de Serviço (4 á 7)
                    _Arquivo.AppendFormat("{0}", "1"); //Tipo de registro (8 á 8) ==> 1 = Header de Lote
                    _Arquivo.AppendFormat("{0}", "C"); //Tipo de registro (9 á 9) ==> C = Crédito
                    // The service type follows the payment form: form 01 gives 30, and every other
                    // form, including 03, 07, 10 and 45, gives 20.
                    _Arquivo.AppendFormat("{0}", odrEmpresaLanctos["tipo_pagto"].ToString() == "01" ? "30" : "20"); //Tipo de registro (10 á 11) ==> 30 = Crédito em conta corrente / 20 = Crédito em conta salário
                    // The payment form is written as stored, so it must already be two characters
                    // long to keep later columns in place.
                    _Arquivo.AppendFormat("{0}", odrEmpresaLanctos["tipo_pagto"].ToString()); // Forma de pagamento (12 á 13)
                    _Arquivo.AppendFormat("{0}", "040"); //Tipo de registro (14 á 16)
                    _Arquivo.AppendFormat("{0}", " "); //Uso exclusivo próprio do fornedor (17 á 17)
                    _Arquivo.AppendFormat("{0}", odrEmpresaLanctos["tp_inscr"].ToString()); //Tipo de inscrição do cliente (18 á 18) ==> 1-CPF, 2-CNPJ
                    _Arquivo.AppendFormat("{0}", odrEmpresaLanctos["cgc"].ToString().Trim().PadLeft(14, '0').Substring(0, 14)); //Número de inscrição da empresa e do cliente(19 á 32)
                    _Arquivo.AppendFormat("{0}", sEspacoAlfa.PadRight(20, ' '));  //Código do convevio Sisbr (33 á 52)
                    _Arquivo.AppendFormat("{0}", Utility.SoNumeros(odrEmpresaLanctos["agencia_salario"].ToString().Trim(), 5).PadLeft(5, '0').Substring(0, 5)); //Agência mantenedora da conta (53 á 57)
                    _Arquivo.AppendFormat("{0}", sEspacoAlfa.PadRight(1, ' ')); //Dígito verificador da agência(58 á 58)
                    // Same body and check digit split as in the file header, applied to the batch
                    // row's account.
                    _Arquivo.AppendFormat("{0}", Utility.SoNumeros(ssConta.Substring(0, ssConta.Length - 1), 12).PadLeft(12, '0').Substring(0, 12)); //Pós data para débito julgar digito verificador DAC (59 ao 70) => Numero da conta corrente (sem DAC)
                    _Arquivo.AppendFormat("{0}", sEspacoAlfa.PadRight(1, ' ')); //Uso exclusivo próprio do fornedor (71 á 71)
                    _Arquivo.AppendFormat("{0}", Utility.SoNumeros(ssConta.Replace("-", string.Empty).Trim().PadLeft(13, '0'), 13).Substring(12, 1)); //Dígito Verificador
                    _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(odrEmpresaLanctos["nome"].ToString().Trim().PadRight(30, ' ')).Substring(0, 30)); //Nome da Empresa (73 á 102) ==> Preencher apenas caso o cliente seja pessoa física (Layout antigo 073 A 102)
                    _Arquivo.AppendFormat("{0}", sEspacoAlfa.PadRight(30, ' ')); //142 á 183
                    _Arquivo.AppendFormat("{0}", sEspacoAlfa.PadRight(10, ' ')); //Uso exclusivo do fornecedor (184 á 193) 
                    // Address, complement and city go through the same pad, strip and cut steps as
                    // the name. The street number goes through Utility.SoNumeros and is
                    // zero-padded and cut to five.
                    _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(odrEmpresaLanctos["endereco"].ToString().Trim().PadRight(30, ' ')).Substring(0, 30)); //Endereço (194 á 223)
                    _Arquivo.AppendFormat("{0}", Utility.SoNumeros(odrEmpresaLanctos["numero_ender"].ToString().Trim(), 5).PadLeft(5, '0').Substring(0, 5)); //Número do endereço (224 á 228)
                    _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(odrEmpresaLanctos["complemento"].ToString().Trim().PadRight(15, ' ')).Substring(0, 15)); //Complemento (229 á 243)
                    _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(odrEmpresaLanctos["cidade"].ToString().Trim().PadRight(20, ' ')).Substring(0, 20)); //Cidade (244 á 263)
                    // The CEP is left-padded with zeros and cut to eight characters; the state on
                    // the next line is right-padded and cut to two.
                    _Arquivo.AppendFormat("{0}", odrEmpresaLanctos["cep"].ToString().Trim().PadLeft(8, '0').Substring(0, 8)); // CEP (264 á 271)
                    _Arquivo.AppendFormat("{0}", odrEmpresaLanctos["estado"].ToString().Trim().PadRight(2, ' ').Substring(0, 2)); // Estado (272 á 273)
                    _Arquivo.AppendFormat("{0}", sEspacoAlfa.PadRight(8, ' ')); // Informação Complementar
                    // The final ten positions are left blank.
                    _Arquivo.AppendFormat("{0}", sEspacoAlfa.PadRight(10, ' ')); // Códigos das Ocorrências
                                                                                 //Mudar linha
                    _Arquivo.AppendLine();

                    // Counts the batch header toward the file total. It is not counted in
                    // _ContadorDetalhesLotes, which is why the trailer adds 2.
                    seqRegistro++; //Próxima linha do arquivo.
                    //---------------------------------------------------------------------------------------------------------------

                    //3.4.1 - Registro Detalhe Lote - Segmento A

                    //Buscar ocorrencia no DataSet de acordo com a empresa e a conta da empresa e o tipo de pagto

                    DataRow[] odrLanctos = oDs.Tables[2].Select("agencia_emp = '" + odrEmpresaLanctos["agencia_salario"].ToString() + "' and conta_emp = '" + odrEmpresaLanctos["conta_salario"].ToString() + "' and tipo_pagto = '" + odrEmpresaLanctos["tipo_pagto"].ToString() + "'");

                    // Table 2 rows were selected above by the batch row's agency, account and
                    // payment form, so each payment lands in the batch whose form matches its own.
                    // Both the detail sequence and the value total restart for each batch.
                    _ContadorDetalhesLotes = 0;
                    decTotalValor = 0;

                    foreach (DataRow odrDetalhe in odrLanctos)
                    {
                        _ContadorDetalhesLotes++;

                        // The payee account from column conta is split into body and check digit
                        // the same way as the company's account.
                        ssConta = odrDetalhe["conta"].ToString().Trim();

                        _Arquivo.AppendFormat("{0}", "520"); //Código do banco na compensação (1 á 3)
                        _Arquivo.AppendFormat("{0}", Convert.ToString(_ContadorLotes).PadLeft(4, '0').Substring(0, 4)); // Lote de Pagamentos (4 á 7)
                        _Arquivo.AppendFormat("{0}", "3");  // Tipo de registro(Será colocado no Detalhe do Lote(Segmento A, B, C, D …, Q etc.)
                        _Arquivo.AppendFormat("{0}", Convert.ToString(_ContadorDetalhesLotes).PadLeft(5, '0').Substring(0, 5)); // Seqüencial do registro detalhe(Quando o tipo de registro é 3) (9 á 13)
                        _Arquivo.AppendFormat("{0}", "A"); //Registro (Detalhe do lote) (14 á 14)
                        _Arquivo.AppendFormat("{0}", "000"); //000 (15 á 17)
                        // Only form 45 writes 009 here; all other forms write 000.
                        _Arquivo.AppendFormat("{0}", odrDetalhe["tipo_pagto"].ToString() == "45" ? "009" : "000"); //Tipo do Pagto (18 á 20) 009 - PIX
                        // The destination bank, payee agency and account body are passed through
                        // Utility.SoNumeros and forced to fixed widths of 3, 5 and 12.
                        _Arquivo.AppendFormat("{0}", Utility.SoNumeros(odrDetalhe["banco_destino"].ToString().Trim(), 3).PadLeft(3, '0').Substring(0, 3)); //Banco de destino (21 á 23)
                        _Arquivo.AppendFormat("{0}", Utility.SoNumeros(odrDetalhe["agencia"].ToString().Trim(), 5).PadLeft(5, '0').Substring(0, 5)); // Agência do favorecido (24 á 28)
                        _Arquivo.AppendFormat("{0}", sEspacoAlfa.PadRight(1, ' ')); // Dígito da agência (29 á 29)
                        _Arquivo.AppendFormat("{0}", Utility.SoNumeros(ssConta.Substring(0, ssConta.Length - 1), 12).PadLeft(12, '0').Substring(0, 12)); //Pós data para débito julgar digito verificador DAC (30 ao 41) => Numero da conta corrente (sem DAC)
                        _Arquivo.AppendFormat("{0}", sEspacoAlfa.PadRight(1, ' ')); // Uso exclusivo próprio do fornecedor (42 á 42)
                        _Arquivo.AppendFormat("{0}", Utility.SoNumeros(ssConta.Replace("-", string.Empty).Trim().PadLeft(13, '0'), 13).Substring(12, 1)); // Digito conta corrente favorecido
                        _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(odrDetalhe["nome"].ToString().Trim().PadRight(30, ' ')).Substring(0, 30)); // Nome do Favorecido (44 á 73)
                        // uso_empresa is cut to 20 characters. The reader takes positions 74 to 77
                        // of an A line as a company code and 78 to 83 as an employee code, which
                        // are the first ten characters of this field.
                        _Arquivo.AppendFormat("{0}", odrDetalhe["uso_empresa"].ToString().Trim().PadRight(20, ' ').Substring(0, 20)); // Mensagem que aparecerá no extrato.
                        // The credit date is written as ddMMyyyy, and the reader rebuilds the
                        // payment date from positions 94 to 101.
                        _Arquivo.AppendFormat("{0}", Convert.ToDateTime(odrDetalhe["data_credito"]).ToString("ddMMyyyy")); // Pós data a ser pago
                        _Arquivo.AppendFormat("{0}", "REA"); // Tipo de Moeda
                        _Arquivo.AppendFormat("{0}", "00000000"); // Quantidade de moeda
                        // PadLeft only adds zeros, so this field is two characters wide only when
                        // ident_transferencia has at most two characters. A longer value widens
                        // the line.
                        _Arquivo.AppendFormat("{0}", odrDetalhe["ident_transferencia"].ToString().PadLeft(2, '0')); // Identificação da Transferência (140 á 141)
                        _Arquivo.AppendFormat("{0}", "00000"); //Nosso nº (142 á 156) Número que identifica o crédito ou débito na conta 
                        // Commas are removed from the value's text, which is then zero-padded to
                        // 15 and cut to the first 15. A text such as 1234,56 becomes
                        // 000000000123456, with two implied decimals, at positions 120 to 134,
                        // where the reader picks it up.
                        _Arquivo.AppendFormat("{0}", odrDetalhe["valor"].ToString().Replace(",", string.Empty).PadLeft(15, '0').Substring(0, 15)); // Valor para pagamento (159 á 173)
                        _Arquivo.AppendFormat("{0}", sEspacoAlfa.PadLeft(15, ' ')); // Número do SSN (174 á 188)
                        _Arquivo.AppendFormat("{0}", sEspacoAlfa.PadLeft(5, ' ')); // Complemento de Transferência (189 á 193)
                        _Arquivo.AppendFormat("{0}", "0".PadLeft(8, '0')); // Data real (194 á 201)
                        _Arquivo.AppendFormat("{0}", "0".PadLeft(15, '0')); // Valor real (202 á 216)
                        _Arquivo.AppendFormat("{0}", sEspacoAlfa.PadLeft(18, ' ')); // Informação 2 (217 á 234)
                        _Arquivo.AppendFormat("{0}", sEspacoAlfa.PadLeft(2, ' ')); // Código NOSSO NUMERO SRC (235 á 236)
                        _Arquivo.AppendFormat("{0}", "0".PadLeft(6, '0')); // Uso exclusivo da Febraban
                        // The payee CPF is zero-padded and cut to 14 on every A line, whatever the
                        // form.
                        _Arquivo.AppendFormat("{0}", odrDetalhe["cpf"].ToString().Trim().PadLeft(14, '0').Substring(0, 14)); // CPF do titular da Conta - Apenas para Tipo de pagto PIX
                        // The DOC and TED purpose codes are left-padded with spaces but not cut.
                        // They keep the 2 and 5 widths only when the stored codes are no longer
                        // than that.
                        _Arquivo.AppendFormat("{0}", odrDetalhe["finalidade_doc"].ToString().Trim().PadLeft(2, ' ')); // Finalidade DOC
                        _Arquivo.AppendFormat("{0}", odrDetalhe["finalidade_ted"].ToString().Trim().PadLeft(5, ' ')); // Finalidade TED
                        _Arquivo.AppendFormat("{0}", sEspacoAlfa.PadLeft(5, ' ')); //Informações 3 (247 á 251)
                        _Arquivo.AppendFormat("{0}", "0"); //Aviso (252 á 252) 0
                        _Arquivo.AppendFormat("{0}", sEspacoAlfa.PadLeft(10, ' ')); //Códigos das ocorrências
                        //Mudar linha
                        _Arquivo.AppendLine();

                        // Only A lines add to the batch total. Convert.ToDecimal parses the
                        // value's text with the current culture.
                        decTotalValor += Convert.ToDecimal(odrDetalhe["valor"].ToString());

                        // Counts the A line for the file trailer.
                        seqRegistro++; //Próxima linha do arquivo.

                        //---------------------------------------------------------------------------------------------------------------
                        // Segmento B

                        //Verificar se tem pagamento para o cpf do lançamento de acordo com o tipo de pagamento = 45

                        DataRow[] odrChaves = oDs.Tables[3].Select("tipo_pagto = '45' and agencia_emp = '" + odrDetalhe["agencia_emp"].ToString() + "' and conta_emp = '" + odrDetalhe["conta_emp"].ToString() + "' and tipo_pagto = '" + odrDetalhe["tipo_pagto"].ToString() + "' and empresa = '" + odrDetalhe["empresa"].ToString() +  "' and funcionario = '" + odrDetalhe["funcionario"].ToString() + "'");

                        // Each matching key row writes its own B line with the next sequence
                        // number, so the batch trailer counts every one of them.
                        foreach (DataRow odrChavesPix in odrChaves)
                        {
                            // The filter above asks for tipo_pagto = '45' and also for tipo_pagto
                            // equal to the A line's form, so only A lines of form 45 can get B
                            // lines. A match also needs the same company agency, account, empresa
                            // and funcionario.
                            _ContadorDetalhesLotes++;
                            _Arquivo.AppendFormat("{0}", "520"); //Código do banco na compensação (1 á 3)
                            _Arquivo.AppendFormat("{0}", Convert.ToString(_ContadorLotes).PadLeft(4, '0').Substring(0, 4)); // Lote de Pagamentos (4 á 7)
                            _Arquivo.AppendFormat("{0}", "3");  // Tipo de registro(Será colocado no Detalhe do Lote(Segmento A, B, C, D …, Q etc.)
                            _Arquivo.AppendFormat("{0}", Convert.ToString(_ContadorDetalhesLotes).PadLeft(5, '0').Substring(0, 5)); // Seqüencial do registro detalhe(Quando o tipo de registro é 3) (9 á 13)
                            _Arquivo.AppendFormat("{0}", "B"); //Registro (Detalhe do lote) (14 á 14)
                            // The key type is zero-padded to at least two characters but not cut.
                            _Arquivo.AppendFormat("{0}", odrChavesPix["tipo_chave_pix"].ToString().Trim().PadLeft(2, '0')); // Tipo de Identificação Contas Pix  (15 a 16)
                            _Arquivo.AppendFormat("{0}", " "); // Dígito (17 a 17)
                            // The inscription type is fixed at 1 on every B line, and the CPF that
                            // follows comes from the key row, not from the A line.
                            _Arquivo.AppendFormat("{0}", "1"); // tipo inscrição final (18 a 18)
                            _Arquivo.AppendFormat("{0}", odrChavesPix["cpf"].ToString().Trim().PadLeft(14, '0').Substring(0, 14)); // CPF  (19 a 32)
                            _Arquivo.AppendFormat("{0}", sEspacoAlfa.PadLeft(30, ' ')); // Informações 11 (33 a 62)
                            // Padding the empty string with '0' writes 65 zeros, not spaces.
                            _Arquivo.AppendFormat("{0}", sEspacoAlfa.PadLeft(65, '0')); // 63 a 127
                            // The key is right-padded to 100 but not cut, so the line stays at 240
                            // characters only for keys of up to 100 characters.
                            _Arquivo.AppendFormat("{0}", odrChavesPix["chave_pix"].ToString().Trim().PadRight(100, ' ')); // Informações 16 (128 a 227)
                            _Arquivo.AppendFormat("{0}", sEspacoAlfa.PadLeft(3, ' ')); // Cod ISPB arrainjo LCE (228 a 230)
                            _Arquivo.AppendFormat("{0}", sEspacoAlfa.PadLeft(10, ' ')); // 231 a 240    
                                                                                        //Mudar linha
                            _Arquivo.AppendLine();

                            // Each B line counts toward the file total as well as the batch
                            // sequence.
                            seqRegistro++; //Próxima linha do arquivo.
                        }
                        //--------------------------------------------------------------------------------------------------------------------
                    }
                   
                    //--------------------------------------------------------------------------------------------------------------------

                    //3.5 - Registro Trailer Lote - Item 3.5 do Manual

                    _Arquivo.AppendFormat("{0}", "520"); //Código do banco na compensação (1 á 3)
                    // The batch trailer repeats the batch number used by its header and detail
                    // lines.
                    _Arquivo.AppendFormat("{0}", Convert.ToString(_ContadorLotes).PadLeft(4, '0').Substring(0, 4)); // Lote de serviço(4 á 7)
                    _Arquivo.AppendFormat("{0}", "5");//Tipo de registro(8 á 8)
                    _Arquivo.AppendFormat("{0}", sEspacoAlfa.PadLeft(9, ' ')); // Informações 17 (9 á 17)
                    // The record count adds 2, for the batch header and this trailer, to the A and
                    // B lines. A batch with three A lines, two of them with one B line each, has
                    // _ContadorDetalhesLotes 5 and writes 000007. A batch with no payments writes
                    // 000002.
                    _Arquivo.AppendFormat("{0}", Convert.ToString(_ContadorDetalhesLotes + 2).PadLeft(6, '0').Substring(0, 6)); // Quantidade de registros (18 á 23)
                    // The total of the batch's A values is formatted like each value: commas
                    // removed, zero-padded to 18 and cut to 18. When the decimal text uses a
                    // comma, 1234,56 plus 100,00 gives text 1334,56 and field 000000000000133456.
                    _Arquivo.AppendFormat("{0}", decTotalValor.ToString().Replace(",", string.Empty).PadLeft(18, '0').Substring(0, 18)); // Valor Total de débitos de transferências (24 á 41)
                    _Arquivo.AppendFormat("{0}", "0".PadLeft(18, '0')); // Valor total de créditos de transferências (42 á 59)
                    // The 171 spaces plus the 10 on the next line end the trailer at position 240.
                    _Arquivo.AppendFormat("{0}", " ".PadLeft(171, ' ')); //Informações 18 (60 á 230)
                    _Arquivo.AppendFormat("{0}", " ".PadLeft(10, ' ')); //Acertar posição
                                                                        //Mudar linha
                    _Arquivo.AppendLine();

                    // Counts the batch trailer for the file total.
                    seqRegistro++; //Próxima linha do arquivo.

                    //----------------------------------------------------------------------------------------------------------------
                }

                //3.7 - Registro Trailer Arquivo - Item 3.7 do Manual
                _Arquivo.AppendFormat("{0}", "520"); //Código do banco na compensação (1 á 3)
                // The file trailer uses batch number 9999 and record type 9.
                _Arquivo.AppendFormat("{0}", "9999"); //Lote de Serviço (4 á 7)
                _Arquivo.AppendFormat("{0}", "9"); //Tipo de registro (8 á 8) ==> 9 = Trailer de Arquivo
                _Arquivo.AppendFormat("{0}", sEspacoAlfa.PadLeft(9, ' ')); //Uso exclusivo do fornecedor (9 á 17)
                // The batch count is this company's _ContadorLotes, which is zero if no table 1
                // row matched.
                _Arquivo.AppendFormat("{0}", Convert.ToString(_ContadorLotes).PadLeft(6, '0').Substring(0, 6)); //Quantidade de lotes do arquivo (18 á 23)
                // seqRegistro counts all lines written before this one for the company, and 1 is
                // added for the trailer itself. A company with one batch of three A and two B
                // lines has 1 + 1 + 5 + 1 = 8 counted lines and writes 000009.
                _Arquivo.AppendFormat("{0}", Convert.ToString(seqRegistro + 1).PadLeft(6, '0').Substring(0, 6)); //Quantidade de registros do arquivo (24 á 29)
                _Arquivo.AppendFormat("{0}", sEspacoAlfa.PadLeft(211, ' ')); //Uso exclusivo do fornecedor (30 á 240)

              
                //Mudar linha
                _Arquivo.AppendLine();
            }

            int randNumber;

            // The file name is F520 followed by the result of Utility.NumeroRandom(4), padded to
            // at least four digits. The whole builder text becomes the single file's content, with
            // 1 passed as the first constructor argument.
            oLista.Add(new Arquivos_Gerados(1, "F520" + (randNumber = Utility.NumeroRandom(4)).ToString().PadLeft(4, '0') + ".txt", _Arquivo.ToString()));

            return oLista;
        }

        /// <summary>
        /// Reads a file line by line and returns a DataSet with four tables. header gets one row
        /// per file header. header_lote gets a row for the first batch header after each file
        /// header and for each batch header whose agency or account differs from the previous one.
        /// segmento gets one row per A line, and empresa one row per distinct company code found in
        /// A lines. Values from headers stay in local variables and are copied into every later A
        /// line, so lines must come in file header, batch header, detail order.
        /// </summary>
        public DataSet LerArquivo_CredSalario(Stream Arquivo)
        {
            string sConvenio = string.Empty;
            string tipo_remretorno = string.Empty;
            string forma_pagto = string.Empty;
            string agencia_emp = string.Empty;
            string conta_emp = string.Empty;

            // Counts file headers so each one gets a distinct convention label, ending in 1, 2, 3
            // and so on.
            int seqHeader = 0;

            DataSet odsRetorno;

            using (odsRetorno = new DataSet())
            {
                DataTable odtHeader = new DataTable();
                odtHeader.TableName = "header";
                odtHeader.Columns.Add("CONVENIO");
                odtHeader.Columns.Add("AGENCIA");
                odtHeader.Columns.Add("CONTA");
                odtHeader.Columns.Add("NOME");
                odtHeader.Columns.Add("DATA_GERACAO", Type.GetType("System.DateTime"));
                odtHeader.Columns.Add("REMESSA_RETORNO");

                DataTable odtHeaderLote = new DataTable();
                odtHeaderLote.TableName = "header_lote";
                odtHeaderLote.Columns.Add("CONVENIO");
                odtHeaderLote.Columns.Add("NOME");
                odtHeaderLote.Columns.Add("CGC");
                odtHeaderLote.Columns.Add("AGENCIA");
                odtHeaderLote.Columns.Add("CONTA");

                DataTable odtSegmento = new DataTable();
                odtSegmento.TableName = "segmento";
                odtSegmento.Columns.Add("CONVENIO");
                odtSegmento.Columns.Add("AGENCIA_EMPRE");
                odtSegmento.Columns.Add("CONTA_EMPRE");
                odtSegmento.Columns.Add("FORMA_PAGTO");
                odtSegmento.Columns.Add("NOME");
                odtSegmento.Columns.Add("AGENCIA");
                odtSegmento.Columns.Add("CONTA");
                odtSegmento.Columns.Add("DATA_PAGTO", Type.GetType("System.DateTime"));
                odtSegmento.Columns.Add("VALOR", Type.GetType("System.Decimal"));
                odtSegmento.Columns.Add("EMPRESA");
                odtSegmento.Columns.Add("FUNC");
                odtSegmento.Columns.Add("OCORRENCIAS");

                DataTable odtEmpresa = new DataTable();
                odtEmpresa.TableName = "empresa";
                odtEmpresa.Columns.Add("CODIGO");
                odtEmpresa.Columns.Add("NOME");


                StreamReader oSR = new StreamReader(Arquivo);
                while (!oSR.EndOfStream)
                {
                    string sLinha = oSR.ReadLine();
                    // The record kind is the character at position 8: 0 is a file header, 1 a
                    // batch header, and 3 with A at position 14 a payment line. Lines of any other
                    // kind, such as trailers and B lines, are skipped. Each line must be long
                    // enough for every Substring taken from it, or ArgumentOutOfRangeException
                    // stops the read.
                    if (sLinha.Substring(7, 1).Trim() == "0") // Header do Arquivo
                    {
                        seqHeader++;
                        // Clearing the company account makes the next batch header add a
                        // header_lote row even if it repeats the previous file's account.
                        conta_emp = string.Empty;

                        string conve = "SOMAPAY_" + seqHeader.ToString();
                        // The agency is read from positions 53 to 58, the five digits plus the
                        // blank digit slot, and trimmed.
                        string ag = sLinha.Substring(52, 6).Trim();
                        // Positions 59 to 72 hold the 12-character account body, a space and the
                        // check digit. Trimming and turning the inner space into a hyphen turns
                        // "000000123456 7" into 000000123456-7.
                        string conta_ = sLinha.Substring(58, 14).Trim().Replace(" ", "-");
                        string nome = sLinha.Substring(72, 30).Trim();
                        // Positions 144 to 151 hold the generation date the writer puts there.
                        // Position 143, read next, is the remittance or return code, which is 1 in
                        // files this class writes.
                        string data_prev_pagto = sLinha.Substring(143, 8).Trim();
                        tipo_remretorno = sLinha.Substring(142, 1).Trim();

                        // The ddMMyyyy text is rebuilt as dd/MM/yyyy and parsed by
                        // Convert.ToDateTime with the current culture, so the day-first order
                        // holds only under a culture that reads dates that way.
                        DateTime data = Convert.ToDateTime(data_prev_pagto.Substring(0, 2) + "/" + data_prev_pagto.Substring(2, 2) + "/" + data_prev_pagto.Substring(4, 4));

                        odtHeader.Rows.Add(new object[]{
                              conve
                            , ag
                            , conta_
                            , nome
                            , data
                            , tipo_remretorno
                        });

                        // Later batch header and A lines are labelled with this file's convention.
                        sConvenio = conve;
                    }
                    else if (sLinha.Substring(7, 1).Trim() == "1") // Header do Lote
                    {
                        string empresa = sLinha.Substring(72, 30).Trim();
                        string cgc = sLinha.Substring(18, 14).Trim();
                        string ag_empresa = sLinha.Substring(52, 6).Trim();
                        string ag_emp = sLinha.Substring(52, 6).Trim();
                        string cta_empresa = sLinha.Substring(58, 14).Trim().Replace(" ", "-");
                        // The form code comes from positions 12 and 13, the field the writer fills
                        // from tipo_pagto.
                        string tipo_pagto = sLinha.Substring(11, 2).Trim();

                        string usoexclusivo = sLinha.Substring(230, 10).Trim();

                        // Form codes other than 01/03/07/10/45 leave forma_pagto as it was, so
                        // payments take the previous batch's form (empty if none came before).
                        if (tipo_pagto == "01")
                        {
                            forma_pagto = "C/C";
                        }
                        else if (tipo_pagto == "03")
                        {
                            forma_pagto = "DOC";
                        }
                        else if (tipo_pagto == "07")
                        {
                            forma_pagto = "TED";
                        }
                        else if (tipo_pagto == "10")
                        {
                            forma_pagto = "OP";
                        }
                        else if (tipo_pagto == "45")
                        {
                            forma_pagto = "PIX";
                        }

                        // A row is added for the first batch after a file header, and afterwards
                        // only when the agency or account differs from the previous batch.
                        // Consecutive batches of one company for different forms therefore produce
                        // a single row.
                        if (conta_emp == "")
                        {
                            odtHeaderLote.Rows.Add(new object[]{
                                   sConvenio
                                   , empresa
                                   , cgc
                                   , ag_empresa
                                   , cta_empresa
                                });
                        }
                        else if ((agencia_emp != ag_emp) || (conta_emp != cta_empresa))
                        {
                            odtHeaderLote.Rows.Add(new object[]{
                                  sConvenio
                                , empresa
                                , cgc
                                , ag_empresa
                                , cta_empresa
                            });
                        }

                        // The batch's agency and account are remembered here, after the comparison
                        // above, and the A lines that follow are stamped with them.
                        if (agencia_emp != ag_emp)
                        {
                            agencia_emp = ag_emp;
                        }

                        if (conta_emp != cta_empresa)
                        {
                            conta_emp = cta_empresa;
                        }
                    }
                    else if (sLinha.Substring(7, 1).Trim() == "3" && sLinha.Substring(13, 1).Trim() == "A") // Se for lançamento (Segmento A)
                    {
                        string fora19 = string.Empty;
                        // Payee name, agency and account come from the same positions the writer
                        // uses for A lines. The account's inner space is turned into a hyphen, as
                        // in the headers.
                        string empr = sLinha.Substring(43, 30).Trim();
                        string ag_func = sLinha.Substring(23, 6).Trim();
                        string conta_func = sLinha.Substring(29, 14).Trim().Replace(" ", "-");
                        string dt_pagto = sLinha.Substring(93, 8).Trim();
                        string valor_ = sLinha.Substring(119, 15).Trim();
                        // Company and employee codes are read from positions 74 to 77 and 78 to
                        // 83, the start of the 20-character field the writer fills from
                        // uso_empresa.
                        string emp_lanc = sLinha.Substring(73, 4).Trim();
                        string fun_lanc = sLinha.Substring(77, 6).Trim();
                        // Occurrence codes come from the last ten positions, trimmed.
                        string ocorrencias = sLinha.Substring(230, 10).Trim();

                        DateTime datapagto = Convert.ToDateTime(dt_pagto.Substring(0, 2) + "/" + dt_pagto.Substring(2, 2) + "/" + dt_pagto.Substring(4, 4));

                        // The 15-digit amount has implied cents, so a comma is inserted before the
                        // last two digits. 000000000123456 becomes 0000000001234,56, which
                        // Convert.ToDecimal reads as 1234.56 under a culture that uses the comma
                        // as decimal separator. A trimmed value shorter than two characters makes
                        // Insert throw.
                        valor_ = valor_.Insert(valor_.Length - 2, ",");

                        decimal valor = Convert.ToDecimal(valor_);

                        int i = 0;

                        // Occurrences are decoded only when the file header's remittance or return
                        // code is not 1. For a remittance file, such as the one this class writes,
                        // OCORRENCIAS is left empty.
                        if (tipo_remretorno != "1")
                        {
                            if (ocorrencias.Length >= 2)
                            {
                                string ocorr = "1";

                                // Reads two characters at a time from the start until the text
                                // runs out. For 00BD the loop yields PAGAMENTO EFETUADO, then adds
                                // ' ; PAGAMENTO AGENDADO', then stops when i reaches the length.
                                // The pair @@ ends the loop without being added, and a code
                                // Retorna_Ocorrencias does not list adds an empty description.
                                while ((ocorr != "@@") && (ocorr != ""))
                                {
                                    ocorr = string.Empty;
                                    if (ocorrencias.Length - i == 0)
                                    {
                                        ocorr = "@@";
                                    }
                                    else
                                    {
                                        ocorr = ocorrencias.Substring(i, 2);
                                        if (ocorr != "@@")
                                        {
                                            if (i == 0)
                                            {
                                                fora19 = fora19 + Retorna_Ocorrencias(ocorr);
                                            }
                                            else
                                            {
                                                fora19 = fora19 + " ; " + Retorna_Ocorrencias(ocorr);
                                            }
                                        }
                                        i = i + 2;
                                    }
                                }
                            }

                            odtSegmento.Rows.Add(new object[]{
                                  sConvenio
                                , agencia_emp
                                , conta_emp
                                , forma_pagto
                                , empr
                                , ag_func
                                , conta_func
                                , datapagto
                                , valor
                                , emp_lanc
                                , fun_lanc
                                , fora19
                            });
                        }
                        else
                        {
                            odtSegmento.Rows.Add(new object[]{
                                 sConvenio
                               , agencia_emp
                               , conta_emp
                               , forma_pagto
                               , empr
                               , ag_func
                               , conta_func
                               , datapagto
                               , valor
                               , emp_lanc
                               , fun_lanc
                               , ""
                            });
                        }

                        // Company codes are collected without repeats, and Select compares the
                        // code as text. The one-element array fills only CODIGO, leaving NOME
                        // without a value.
                        if (odtEmpresa.Select("CODIGO = '" + emp_lanc + "'").Length == 0)
                        {
                            odtEmpresa.Rows.Add(new object[]{
                                  emp_lanc
                            });
                        }
                    }
                }

                // The tables are added in the order header, header_lote, segmento, empresa, so
                // indexes 0 to 3 follow that order as well as the table names.
                odsRetorno.Tables.Add(odtHeader);
                odsRetorno.Tables.Add(odtHeaderLote);
                odsRetorno.Tables.Add(odtSegmento);
                odsRetorno.Tables.Add(odtEmpresa);

                // StreamReader.Close also closes the stream passed in, so the caller's Arquivo
                // cannot be read again after this method.
                oSR.Close();

                return odsRetorno;
            }
        }

        /// <summary>
        /// Maps a two-character return code to its Portuguese description by exact, case-sensitive
        /// comparison. Any code not listed, including lower-case or padded ones, gives an empty
        /// string. Some codes share one text, for example CF and IB.
        /// </summary>
        private string Retorna_Ocorrencias(string sCod)
        {
            if (sCod == "00")
            {
                return "PAGAMENTO EFETUADO";
            }
            else if (sCod == "AE")
            {
                return "DATA DE PAGAMENTO ALTERADA";
            }
            else if (sCod == "AG")
            {
                return "NÚMERO DO LOTE INVÁLIDO";
            }
            else if (sCod == "AH")
            {
                return "NÚMERO SEQUENCIAL DO REGISTRO NO LOTE INVÁLIDO";
            }
            else if (sCod == "AI")
            {
                return "PRODUTO DEMONSTRATIVO DE PAGAMENTO NÃO CONTRATADO";
            }
            else if (sCod == "AJ")
            {
                return "TIPO DE MOVIMENTO INVÁLIDO";
            }
            else if (sCod == "AL")
            {
                return "CÓDIGO DO BANCO FAVORECIDO INVÁLIDO";
            }
            else if (sCod == "AM")
            {
                return "AGÊNCIA DO FAVORECIDO INVÁLIDA";
            }
            else if (sCod == "AN")
            {
                return "CONTA CORRENTE DO FAVORECIDO INVÁLIDA";
            }
            else if (sCod == "AO")
            {
                return "NOME DO FAVORECIDO INVÁLIDO";
            }
            else if (sCod == "AP")
            {
                return "DATA DE PAGAMENTO / DATA DE VALIDADE / HORA DE LANÇAMENTO / ARRECADAÇÃO / APURAÇÃO INVÁLIDA";
            }
            else if (sCod == "AQ")
            {
                return "QUANTIDADE DE REGISTROS MAIOR QUE 999999";
            }
            else if (sCod == "AR")
            {
                return "VALOR ARRECADADO / LANÇAMENTO INVÁLIDO";
            }
            else if (sCod == "BC")
            {
                return "NOSSO NÚMERO INVÁLIDO";
            }
            else if (sCod == "BD")
            {
                return "PAGAMENTO AGENDADO";
            }
            else if (sCod == "BE")
            {
                return "PAGAMENTO AGENDADO COM FORMA ALTERADA PARA OP";
            }
            else if (sCod == "BI")
            {
                return "CNPJ / CPF DO FAVORECIDO NO SEGMENTO B INVÁLIDO";
            }
            else if (sCod == "BL")
            {
                return "VALOR DA PARCELA INVÁLIDO";
            }
            else if (sCod == "CD")
            {
                return "CNPJ / CPF INFORMADO DIVERGENTE DO CADASTRADO";
            }
            else if (sCod == "CE")
            {
                return "PAGAMENTO CANCELADO";
            }
            else if (sCod == "CF")
            {
                return "VALOR DO DOCUMENTO INVÁLIDO";
            }
            else if (sCod == "CG")
            {
                return "VALOR DO ABATIMENTO INVÁLIDO";
            }
            else if (sCod == "CH")
            {
                return "VALOR DO DESCONTO INVÁLIDO";
            }
            else if (sCod == "CI")
            {
                return "CNPJ / CPF / IDENTIFICADOR / INSCRIÇÃO ESTADUAL / INSCRIÇÃO NO CAD / ICMS / INVÁLIDO";
            }
            else if (sCod == "CJ")
            {
                return "VALOR DA MULTA INVÁLIDO";
            }
            else if (sCod == "CK")
            {
                return "TIPO DE INSCRIÇÃO INVÁLIDA";
            }
            else if (sCod == "CL")
            {
                return "VALOR DO INSS INVÁLIDO";
            }
            else if (sCod == "CM")
            {
                return "VALOR DO COFINS INVÁLIDO";
            }
            else if (sCod == "CN")
            {
                return "CONTA NÃO CADASTRADA";
            }
            else if (sCod == "CO")
            {
                return "VALOR DE OUTRAS ENTIDADES INVÁLIDO";
            }
            else if (sCod == "CP")
            {
                return "CONFIRMAÇÃO DE OP CUMPRIDA";
            }
            else if (sCod == "CQ")
            {
                return "SOMA DAS FATURAS DIFERE DO PAGAMENTO";
            }
            else if (sCod == "CR")
            {
                return "VALOR DO CSLL INVÁLIDO";
            }
            else if (sCod == "CS")
            {
                return "DATA DE VENCIMENTO DA FATURA INVÁLIDA";
            }
            else if (sCod == "DA")
            {
                return "NÚMERO DE DEPEND. SALÁRIO FAMILIA INVALIDO";
            }
            else if (sCod == "DB")
            {
                return "NÚMERO DE HORAS SEMANAIS INVÁLIDO";
            }
            else if (sCod == "DC")
            {
                return "SALÁRIO DE CONTRIBUIÇÃO INSS INVÁLIDO";
            }
            else if (sCod == "DD")
            {
                return "SALÁRIO DE CONTRIBUIÇÃO FGTS INVÁLIDO";
            }
            else if (sCod == "DE")
            {
                return "VALOR TOTAL DOS PROVENTOS INVÁLIDO";
            }
            else if (sCod == "DF")
            {
                return "VALOR TOTAL DOS DESCONTOS INVÁLIDO";
            }
            else if (sCod == "DG")
            {
                return "VALOR LÍQUIDO NÃO NUMÉRICO";
            }
            else if (sCod == "DH")
            {
                return "VALOR LIQ. INFORMADO DIFERE DO CALCULADO";
            }
            else if (sCod == "DI")
            {
                return "VALOR DO SALÁRIO-BASE INVÁLIDO";
            }
            else if (sCod == "DJ")
            {
                return "BASE DE CÁLCULO IRRF INVÁLIDA";
            }
            else if (sCod == "DK")
            {
                return "BASE DE CÁLCULO FGTS INVÁLIDA";
            }
            else if (sCod == "DL")
            {
                return "FORMA DE PAGAMENTO INCOMPATÍVEL COM HOLERITE";
            }
            else if (sCod == "DM")
            {
                return "E-MAIL DO FAVORECIDO INVÁLIDO";
            }
            else if (sCod == "DV")
            {
                return "DOC / TED DEVOLVIDO PELO BANCO FAVORECIDO";
            }
            else if (sCod == "D0")
            {
                return "FINALIDADE DO HOLERITE INVÁLIDA";
            }
            else if (sCod == "D1")
            {
                return "MÊS DE COMPETENCIA DO HOLERITE INVÁLIDA";
            }
            else if (sCod == "D2")
            {
                return "DIA DA COMPETENCIA DO HOLETITE INVÁLIDA";
            }
            else if (sCod == "D3")
            {
                return "CENTRO DE CUSTO INVÁLIDO";
            }
            else if (sCod == "D4")
            {
                return "CAMPO NUMÉRICO DA FUNCIONAL INVÁLIDO";
            }
            else if (sCod == "D5")
            {
                return "DATA INÍCIO DE FÉRIAS NÃO NUMÉRICA";
            }
            else if (sCod == "D6")
            {
                return "DATA INÍCIO DE FÉRIAS INCONSISTENTE";
            }
            else if (sCod == "D7")
            {
                return "DATA FIM DE FÉRIAS NÃO NUMÉRICO";
            }
            else if (sCod == "D8")
            {
                return "DATA FIM DE FÉRIAS INCONSISTENTE";
            }
            else if (sCod == "D9")
            {
                return "NÚMERO DE DEPENDENTES IR INVÁLIDO";
            }
            else if (sCod == "EM")
            {
                return "CONFIRMAÇÃO DE OP EMITIDA";
            }
            else if (sCod == "EX")
            {
                return "DEVOLUÇÃO DE OP NÃO SACADA PELO FAVORECIDO";
            }
            else if (sCod == "E0")
            {
                return "TIPO DE MOVIMENTO HOLERITE INVÁLIDO";
            }
            else if (sCod == "E1")
            {
                return "VALOR 01 DO HOLERITE / INFORME INVÁLIDO";
            }
            else if (sCod == "E2")
            {
                return "VALOR 02 DO HOLERITE / INFORME INVÁLIDO";
            }
            else if (sCod == "E3")
            {
                return "VALOR 03 DO HOLERITE / INFORME INVÁLIDO";
            }
            else if (sCod == "E4")
            {
                return "VALOR 04 DO HOLERITE / INFORME INVÁLIDO";
            }
            else if (sCod == "FC")
            {
                return "PAGAMENTO EFETUADO ATRAVÉS DE FINANCIAMENTO COMPROR";
            }
            else if (sCod == "FD")
            {
                return "PAGAMENTO EFETUADO ATRAVÉS DE FINANCIAMENTO DESCOMPROR";
            }
            else if (sCod == "IB")
            {
                return "VALOR DO DOCUMENTO INVÁLIDO";
            }
            else if (sCod == "IC")
            {
                return "VALOR DO ABATIMENTO INVÁLIDO";
            }
            else if (sCod == "ID")
            {
                return "VALOR DO DESCONTO INVÁLIDO";
            }
            else if (sCod == "IE")
            {
                return "VALOR DA MORA INVÁLIDO";
            }
            else if (sCod == "IF")
            {
                return "VALOR DA MULTA INVÁLIDO";
            }
            else if (sCod == "IG")
            {
                return "VALOR DA DEDUÇÃO INVÁLIDO";
            }
            else if (sCod == "IH")
            {
                return "VALOR DO ACRÉSCIMO INVÁLIDO";
            }
            else if (sCod == "II")
            {
                return "DATA DE VENCIMENTO INVÁLIDA";
            }
            else if (sCod == "IJ")
            {
                return "COMPETÊNCIA / PERÍODO REFERÊNCIA / PARCELA INVÁLIDA";
            }
            else if (sCod == "IK")
            {
                return "TRIBUTO NÃO LIQUIDÁVEL VIA SISPAG OU NÃO CONVENIADO COM SOMAPAY";
            }
            else if (sCod == "IL")
            {
                return "CÓDIGO DE PAGAMENTO / EMPRESA /RECEITA INVÁLIDO";
            }
            else if (sCod == "IM")
            {
                return "TIPO X FORMA NÃO COMPATÍVEL";
            }
            else if (sCod == "IN")
            {
                return "BANCO/AGENCIA NÃO CADASTRADOS";
            }
            else if (sCod == "IO")
            {
                return "DAC / VALOR / COMPETÊNCIA / IDENTIFICADOR DO LACRE INVÁLIDO";
            }
            else if (sCod == "IP")
            {
                return "DAC DO CÓDIGO DE BARRAS INVÁLIDO";
            }
            else if (sCod == "IQ")
            {
                return "DÍVIDA ATIVA OU NÚMERO DE ETIQUETA INVÁLIDO";
            }
            else if (sCod == "IR")
            {
                return "PAGAMENTO ALTERADO";
            }
            else if (sCod == "IS")
            {
                return "CONCESSIONÁRIA NÃO CONVENIADA COM SOMAPAY";
            }
            else if (sCod == "IT")
            {
                return "VALOR DO TRIBUTO INVÁLIDO";
            }
            else if (sCod == "IU")
            {
                return "VALOR DA RECEITA BRUTA ACUMULADA INVÁLIDO";
            }
            else if (sCod == "IV")
            {
                return "NÚMERO DO DOCUMENTO ORIGEM / REFERÊNCIA INVÁLIDO";
            }
            else if (sCod == "IX")
            {
                return "CÓDIGO DO PRODUTO INVÁLIDO";
            }
            else if (sCod == "LA")
            {
                return "DATA DE PAGAMENTO DE UM LOTE ALTERADA";
            }
            else if (sCod == "LC")
            {
                return "LOTE DE PAGAMENTOS CANCELADO";
            }
            else if (sCod == "NA")
            {
                return "PAGAMENTO CANCELADO POR FALTA DE AUTORIZAÇÃO";
            }
            else if (sCod == "NB")
            {
                return "IDENTIFICAÇÃO DO TRIBUTO INVÁLIDA";
            }
            else if (sCod == "NC")
            {
                return "EXERCÍCIO (ANO BASE) INVÁLIDO";
            }
            else if (sCod == "ND")
            {
                return "CÓDIGO RENAVAM NÃO ENCONTRADO/INVÁLIDO";
            }
            else if (sCod == "NE")
            {
                return "UF INVÁLIDA";
            }
            else if (sCod == "NF")
            {
                return "CÓDIGO DO MUNICÍPIO INVÁLIDO";
            }
            else if (sCod == "NG")
            {
                return "PLACA INVÁLIDA";
            }
            else if (sCod == "NH")
            {
                return "OPÇÃO/PARCELA DE PAGAMENTO INVÁLIDA";
            }
            else if (sCod == "NI")
            {
                return "TRIBUTO JÁ FOI PAGO OU ESTÁ VENCIDO";
            }
            else if (sCod == "NR")
            {
                return "OPERAÇÃO NÃO REALIZADA";
            }
            else if (sCod == "RJ")
            {
                return "REGISTRO REJEITADO";
            }
            else if (sCod == "SS")
            {
                return "PAGAMENTO CANCELADO POR INSUFICIÊNCIA DE SALDO / LIMITE DIÁRIO DE PAGTO";
            }
            else if (sCod == "TA")
            {
                return "LOTE NÃO ACEITO - TOTAIS DO LOTE COM DIFERENÇA";
            }
            else if (sCod == "TI")
            {
                return "TITULARIDADE INVÁLIDA";
            }
            else if (sCod == "X1")
            {
                return "FORMA INCOMPATÍVEL COM LAYOUT 010";
            }
            else if (sCod == "X2")
            {
                return "NÚMERO DA NOTA FISCAL INVÁLIDO";
            }
            else if (sCod == "X3")
            {
                return "IDENTIFICADOR DE NF/CNPJ INVÁLIDO";
            }
            else if (sCod == "X4")
            {
                return "FORMA 32 INVÁLIDA";
            }

            // Unknown codes fall through to here.
            return string.Empty;
        }


        #region Interface

        /// <summary>
        /// These interface methods throw NotSupportedException whatever their arguments, so a
        /// caller holding this class through IBancos can only produce and read payroll credit
        /// files.
        /// </summary>
        public StringBuilder Montar_Arquivo_GPS(DataSet oDs)
        {
            throw new NotSupportedException();
        }

        public StringBuilder Montar_Arquivo_GPS(DataTable oDt)
        {
            throw new NotSupportedException();
        }

        public DataTable LerArquivo(Stream Arquivo)
        {
            throw new NotSupportedException();
        }

        public DataSet LerArquivo_Conciliacao(Stream Arquivo, int Tam_Reg)
        {
            throw new NotSupportedException();
        }

        public bool ValidaArquivo_Conciliacao(Stream oArquivo)
        {
            throw new NotSupportedException();
        }

        public StringBuilder Montar_Arquivo_DebitoCC(DataSet oDs, DateTime dataremessa, string convenio, int tipo_debito)
        {
            throw new NotSupportedException();
        }

        public DataSet LerArquivo_DebitoCC(Stream Arquivo)
        {
            throw new NotSupportedException();
        }

        public DataSet LerRetornoCobranca(StringBuilder Arquivo)
        {
            throw new NotSupportedException();
        }

        public DataSet LerRetornoCobranca(DataRow[] odrRetorno)
        {
            throw new NotSupportedException();
        }

        public DataSet LerDebitoAutomatico(StringBuilder Arquivo)
        {
            throw new NotSupportedException();
        }

        public DateTime? Pega_Data_Credito(Stream oArquivo)
        {
            throw new NotSupportedException();
        }

        public DateTime? Pega_Data_Arquivo(string linha)
        {
            throw new NotSupportedException();
        }

        public bool Valida_Arq_Retorno(Stream oArquivo)
        {
            throw new NotSupportedException();
        }

        public StringBuilder Montar_Arquivo_Pagto_Eletronico(DataSet oDs)
        {
            throw new NotSupportedException();
        }

        public List<string> LerArquivo_Rem_Pagto_Eletronico(Stream Arquivo, int tipo)
        {
            throw new NotSupportedException();
        }

        public DateTime Retorna_DataArquivo_Arq_Retorno(string linhaHeader)
        {
            throw new NotSupportedException();
        }

        public DataTable LeDetalhes_Arq_Retorno(Stream Arquivo, int id_Arquivo_Retorno)
        {
            throw new NotSupportedException();
        }

        public bool Valida_Ret_Pagto_Eletronico(Stream oArquivo)
        {
            throw new NotSupportedException();
        }

        public string Descricao_Ocorrencias_Arq_Retorno(string ocorrencias)
        {
            throw new NotSupportedException();
        }

        public bool Valida_Arq_Retorno_PIX(Stream oArquivo)
        {
            throw new NotSupportedException();
        }

        public DateTime? Pega_Data_ArqRetorno_PIX(string linha)
        {
            throw new NotSupportedException();
        }

        public DataSet LeituraRetorno_PIX_QRCode(StringBuilder oArquivo)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
