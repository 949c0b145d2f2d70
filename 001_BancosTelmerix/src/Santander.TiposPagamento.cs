using System;
using System.Data;

namespace BancosTelmerix
{
    public partial class Santander : IBancos ,IRemessaCobranca , ICobrancaOnline
    {
        /// <summary>
        /// Batch header line. It takes the bank, batch, company and account data from RowLote and
        /// writes blanks or zeros for the address and message fields. The field widths add up to
        /// 240.
        /// </summary>
        public void Header_Lote(DataRow RowLote)
        {
            // Every method here appends one fixed-width line to _Arquivo and ends it with
            // AppendLine. Lines land in the file in the order the methods are called, so the
            // caller must write the batch header first, then the detail segments, then the
            // trailer.
            try
            {
                // An empty string padded to a width gives a field made only of spaces or only of
                // zeros. That is how every unused field in these methods is filled.
                string sEspacos = "";
                // The pattern PadRight(n) followed by Substring(0, n) always yields exactly n
                // characters. A shorter value is filled on the right, and a longer value keeps
                // only its first n characters. Example: a 3-character code passes unchanged, and a
                // 5-character value is cut to its first 3.
                _Arquivo.AppendFormat("{0}", RowLote["codigo_banco"].ToString().PadRight(3, '0').Substring(0, 3));// 001-003 Codigo do banco na compensação
                _Arquivo.AppendFormat("{0}", RowLote["codigo_lote"].ToString().PadRight(4, '0').Substring(0, 4));// 004-007 Lote de serviço
                _Arquivo.AppendFormat("{0}", RowLote["tipo_registro"].ToString().PadRight(1, '0').Substring(0, 1));// 008-008 Tipo de registro
                _Arquivo.AppendFormat("{0}", RowLote["tipo_operacao"].ToString().PadRight(1, '0').Substring(0, 1));// 009-009 Tipo de operação
                _Arquivo.AppendFormat("{0}", RowLote["tipo_pagamento"].ToString().PadRight(2, ' ').Substring(0, 2));// 010-011 Tipo de serviço
                _Arquivo.AppendFormat("{0}", RowLote["forma_pagamento"].ToString().PadRight(2, ' ').Substring(0, 2));// 012-013 Forma de lancamento
                _Arquivo.AppendFormat("{0}", RowLote["layout_lote"].ToString().PadRight(3, '0').Substring(0, 3));// 014-016 Nro versao do layout do lote
                _Arquivo.AppendFormat("{0}", sEspacos.ToString().PadRight(1, ' ').Substring(0, 1));// 017-017 Brancos
                _Arquivo.AppendFormat("{0}", RowLote["tipo_inscricao"].ToString().PadRight(1, ' ').Substring(0, 1));// 018-018 Tipo de inscricao da empresa
                _Arquivo.AppendFormat("{0}", RowLote["numero_inscricao"].ToString().PadRight(14, '0').Substring(0, 14));// 019-032 Numero de inscricao da empresa
                // PadLeft fills zeros on the left, so a value right-aligns in its field. Example:
                // "12345" becomes fifteen zeros followed by "12345" in the 20-character field. A
                // value longer than 20 keeps its leftmost 20 characters.
                _Arquivo.AppendFormat("{0}", RowLote["convenio"].ToString().PadLeft(20, '0').Substring(0, 20));// 033-052 Codigo do convenio do banco
                _Arquivo.AppendFormat("{0}", RowLote["agencia"].ToString().PadLeft(5, '0').Substring(0, 5));// 053-057 Agencia da da empresa
                // There is no Substring here because padding an empty string gives exactly 1
                // character already. The same holds for the other blank fields written without
                // Substring.
                _Arquivo.AppendFormat("{0}", sEspacos.ToString().PadRight(1, ' '));// 058-058 Brancos
                _Arquivo.AppendFormat("{0}", RowLote["conta_corrente"].ToString().PadRight(12, '0').Substring(0, 12));// 059-070
                _Arquivo.AppendFormat("{0}", RowLote["dac_conta"].ToString().PadRight(1, '0').Substring(0, 1));// 071-071 DAC da agencia/codigo do cedente
                _Arquivo.AppendFormat("{0}", sEspacos.ToString().PadRight(1, ' ').Substring(0, 1));// 072-072 Brancos
                // The name is trimmed and passed through Utility.RetiraCaracteresEspeciais before
                // padding, so the cut to 30 characters applies to the cleaned text.
                _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowLote["nome_empresa"].ToString().Trim()).PadRight(30, ' ').Substring(0, 30));// 073-102 Nome da empresa
                _Arquivo.AppendFormat("{0}", sEspacos.ToString().PadRight(40, ' '));// 103-142 Mensagem 1
                _Arquivo.AppendFormat("{0}", sEspacos.ToString().PadRight(30, ' '));// 143-172 Logradouro
                _Arquivo.AppendFormat("{0}", sEspacos.ToString().PadRight(5, '0'));// 173-177 Número
                _Arquivo.AppendFormat("{0}", sEspacos.ToString().PadRight(15, ' '));// 178-192 Complemento
                _Arquivo.AppendFormat("{0}", sEspacos.ToString().PadRight(20, ' '));// 193-212 Cidade
                _Arquivo.AppendFormat("{0}", sEspacos.ToString().PadRight(8, '0'));// 213-220 CEP e complemento
                _Arquivo.AppendFormat("{0}", sEspacos.ToString().PadRight(2, ' '));// 221-222 Estado
                _Arquivo.AppendFormat("{0}", sEspacos.ToString().PadRight(8, ' '));// 223-230 ocorrencias
                _Arquivo.AppendFormat("{0}", sEspacos.ToString().PadRight(10, ' '));// 231-240 Uso exclusivo do banco
                _Arquivo.AppendLine();
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }

        /// <summary>
        /// Batch trailer line. It carries the record count and total value from RowTrailer_Lote.
        /// The currency sum and the debit notice number are always written as zeros.
        /// </summary>
        public void Trailer_Lote(DataRow RowTrailer_Lote)
        {
            try
            {
                string sEspacos = "";
                _Arquivo.AppendFormat("{0}", RowTrailer_Lote["codigo_banco"].ToString().PadRight(3, '0').Substring(0, 3));// 001-003 Codigo do banco na compensação
                _Arquivo.AppendFormat("{0}", RowTrailer_Lote["codigo_lote"].ToString().PadRight(4, '0').Substring(0, 4));// 004-007 Lote de serviço
                _Arquivo.AppendFormat("{0}", RowTrailer_Lote["tipo_registro"].ToString().PadRight(1, '0').Substring(0, 1));// 008-008 Tipo de registro
                _Arquivo.AppendFormat("{0}", sEspacos.ToString().PadRight(9, ' ').Substring(0, 9));// 009-017 Uso exclusivo da FEBRABAN/CNAB
                // The record count is padded with zeros on the left, so its digits end at
                // position 23 of the field.
                _Arquivo.AppendFormat("{0}", RowTrailer_Lote["qtde_registros"].ToString().PadLeft(6, '0').Substring(0, 6));// 018-023 Qtde de registros no lote
                // The total is right-aligned with zeros. Example: "150000" becomes twelve zeros
                // followed by "150000". The text is used as given, so it must already be in
                // whole-digit form without separators.
                _Arquivo.AppendFormat("{0}", RowTrailer_Lote["valor_total"].ToString().PadLeft(18, '0').Substring(0, 18));// 024-041 Soma dos valores de todos os registro de detalhe q contem o valor
                _Arquivo.AppendFormat("{0}", sEspacos.PadLeft(18, '0').Substring(0, 18));// 042-059 Soma da moeda dos registros de detalhe
                _Arquivo.AppendFormat("{0}", sEspacos.PadLeft(6, '0').Substring(0, 6));// 60-65 Numero aviso de debito
                // 165 blanks cover positions 66-230, so the bank-only field that follows starts at
                // position 231.
                _Arquivo.AppendFormat("{0}", sEspacos.ToString().PadRight(165, ' ').Substring(0, 165));// 66-230 Brancos
                _Arquivo.AppendFormat("{0}", sEspacos.ToString().PadRight(10, ' ').Substring(0, 10));// 231-240 Uso exclusivo do banco
                _Arquivo.AppendLine();
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }

        //Pagamento
        public void Tipo_pagto_5_6_7_SEG_A(DataRow RowDetalhe)
        {
            try
            {
                string sEspacos = "";
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_banco"].ToString().PadRight(3, '0').Substring(0, 3));// 001-003 Codigo do banco na compensação
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_lote"].ToString().PadRight(4, '0').Substring(0, 4));// 004-007 Lote de serviço
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_registro"].ToString().PadRight(1, '0').Substring(0, 1));// 008-008 Tipo de registro
                
                // The record number is taken from the row as given. This method does not number or
                // check the sequence.
                _Arquivo.AppendFormat("{0}", RowDetalhe["numero_registro"].ToString().PadRight(5, '0').Substring(0, 5));// 009-013 Número seqüencial do registro no lote
                _Arquivo.AppendFormat("{0}", RowDetalhe["segmento"].ToString().PadRight(1, '0').Substring(0, 1));// 014-014 Código do segmento do registro detalhe => SEG == "A"
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_movimento"].ToString().PadRight(1, '0').Substring(0, 1));// 015-015 Tipo de movimento
                _Arquivo.AppendFormat("{0}", RowDetalhe["instrucao_movimento"].ToString().PadRight(2, '0').Substring(0, 2));// 016-017 Código da instrução para movimento

                _Arquivo.AppendFormat("{0}", RowDetalhe["camara_compensacao"].ToString().PadRight(3, '0').Substring(0, 3));// 018-020 Código da câmara de compensação
                _Arquivo.AppendFormat("{0}", RowDetalhe["banco_favorecido"].ToString().PadRight(3, '0').Substring(0, 3));// 021-023 Código banco do destinatário do crédito
                // The branch code here is padded on the right, while the header pads the company
                // branch on the left.
                _Arquivo.AppendFormat("{0}", RowDetalhe["agencia"].ToString().PadRight(5, '0').Substring(0, 5));// 024 - 028 Codigo agencia do favorecido
                _Arquivo.AppendFormat("{0}", sEspacos.ToString().PadRight(1, ' ').Substring(0, 1));// 029-029 DAC do código da agência
                _Arquivo.AppendFormat("{0}", RowDetalhe["conta"].ToString().PadRight(12, '0').Substring(0, 12));// 030-041 Codigo da conta corrente
                _Arquivo.AppendFormat("{0}", RowDetalhe["digito_conta"].ToString().PadRight(1, '0').Substring(0, 1));// 042-042 DAC código agência/conta
                _Arquivo.AppendFormat("{0}", sEspacos.ToString().PadRight(1, ' '));// 043-043 Brancos
                _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowDetalhe["nome_favorecido"].ToString().Trim()).PadRight(30, ' ').Substring(0, 30));// 044-073 Nome da empresa
                _Arquivo.AppendFormat("{0}", RowDetalhe["seu_numero"].ToString().PadRight(20, ' ').Substring(0, 20));// 074-093 Seu numero
                // Only the first 8 characters of the date text are used. The column must already
                // hold the date in its final 8-character form, because a longer text is cut.
                _Arquivo.AppendFormat("{0}", RowDetalhe["data_pagto"].ToString().PadRight(8, ' ').Substring(0, 8));// 094-101 Data de pagamento
                _Arquivo.AppendFormat("{0}", RowDetalhe["moeda"].ToString().PadRight(3, ' ').Substring(0, 3));// 102-104 Tipo da moeda
                _Arquivo.AppendFormat("{0}", sEspacos.ToString().PadRight(15, '0').Substring(0, 15));// 105-119 Quantidade de moeda
                // valor_pagto is written twice, once as the payment value and again at 163-177 as
                // the effective value. Both use the same left zero padding, so the two fields
                // always match.
                _Arquivo.AppendFormat("{0}", RowDetalhe["valor_pagto"].ToString().PadLeft(15, '0').Substring(0, 15));// 120-134 Valor de pagamento

                _Arquivo.AppendFormat("{0}", RowDetalhe["nosso_numero"].ToString().PadRight(20, ' ').Substring(0, 20));// 135-154 Nosso numero
                // The effective date repeats data_pagto, so the scheduled date and the effective
                // date are always the same in this line.
                _Arquivo.AppendFormat("{0}", RowDetalhe["data_pagto"].ToString().PadRight(8, ' ').Substring(0, 8));// 155-162 Data efetiva
                _Arquivo.AppendFormat("{0}", RowDetalhe["valor_pagto"].ToString().PadLeft(15, '0').Substring(0, 15));// 163-177 Moeda efetiva    ***** 15/06/2012
                _Arquivo.AppendFormat("{0}", sEspacos.ToString().PadRight(40, ' ').Substring(0, 40));// 178-217 Outras informações
                // finalidade_ted is written for every segment A line. When it is empty, the field
                // becomes "00".
                _Arquivo.AppendFormat("{0}", RowDetalhe["finalidade_ted"].ToString().PadRight(2, '0').Substring(0, 2));// 218-219 Finalidade
                _Arquivo.AppendFormat("{0}", sEspacos.ToString().PadRight(10, ' '));// 220-229 Uso exclusivo FEBRABAN/CNAB
                _Arquivo.AppendFormat("{0}", RowDetalhe["aviso"].ToString().PadRight(1, '0').Substring(0, 1));// 230-230 Código para aviso ao favorecido
                _Arquivo.AppendFormat("{0}", sEspacos.ToString().PadRight(10, ' '));// 231-240 Uso exclusivo do banco

                _Arquivo.AppendLine();
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }
        /// <summary>
        /// Segment B for transfer payments. It writes the payee type and registration number,
        /// leaves the address fields blank or zero, and repeats the date and value from segment A.
        /// </summary>
        public void Tipo_pagto_5_6_7_SEG_B(DataRow RowDetalhe)
        {
            try
            {
                string sEspacos = "";
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_banco"].ToString().PadRight(3, '0').Substring(0, 3));// 001-003 Codigo do banco na compensação
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_lote"].ToString().PadRight(4, '0').Substring(0, 4));// 004-007 Lote de serviço
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_registro"].ToString().PadRight(1, '0').Substring(0, 1));// 008-008 Tipo de registro
                _Arquivo.AppendFormat("{0}", RowDetalhe["numero_registro"].ToString().PadRight(5, '0').Substring(0, 5));// 009-013 Número seqüencial do registro no lote
                _Arquivo.AppendFormat("{0}", RowDetalhe["segmento"].ToString().PadRight(1, '0').Substring(0, 1));// 014-014 Código do segmento do registro detalhe => SEG == "B"
                _Arquivo.AppendFormat("{0}", sEspacos.PadRight(3, ' ').Substring(0, 3));// 015-017 Uso exclusivo da FEBRABAN/CNAB
                // The payee type is a single character taken from tipo_favorecido.
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_favorecido"].ToString().PadRight(1, '0').Substring(0, 1));// 018-018 Tipo de pessoa favorecido
                _Arquivo.AppendFormat("{0}", RowDetalhe["nro_inscricao"].ToString().PadRight(14, '0').Substring(0, 14));// 019-032 Número de inscrição do favorecido
                _Arquivo.AppendFormat("{0}", sEspacos.PadRight(30, ' ').Substring(0, 30));// 033-062 Logradouro
                _Arquivo.AppendFormat("{0}", sEspacos.PadRight(5, '0').Substring(0, 5));// 063-067 Número
                _Arquivo.AppendFormat("{0}", sEspacos.PadRight(15, ' ').Substring(0, 15));// 068-082 Complemento
                _Arquivo.AppendFormat("{0}", sEspacos.PadRight(15, ' ').Substring(0, 15));// 083-097 Bairro
                _Arquivo.AppendFormat("{0}", sEspacos.PadRight(20, ' ').Substring(0, 20));// 098-117 Cidade
                _Arquivo.AppendFormat("{0}", sEspacos.PadRight(8, '0').Substring(0, 8));// 118-125 CEP
                _Arquivo.AppendFormat("{0}", sEspacos.PadRight(2, ' ').Substring(0, 2));// 126-127 Estado
                _Arquivo.AppendFormat("{0}", RowDetalhe["data_pagto"].ToString().PadRight(8, ' ').Substring(0, 8));// 128-135 Data de vencimento ou pagto  ***** 15/06/2012
                // The value is right-aligned with zeros in 15 characters, the same as in segment
                // A, so both segments carry the same amount text.
                _Arquivo.AppendFormat("{0}", RowDetalhe["valor_pagto"].ToString().PadLeft(15, '0').Substring(0, 15));// 136-150 Valor nominal ou a pagar
                _Arquivo.AppendFormat("{0}", sEspacos.PadLeft(15, '0').Substring(0, 15));// 151-165 Valor do desconto ou abatimento
                _Arquivo.AppendFormat("{0}", sEspacos.PadLeft(15, '0').Substring(0, 15));// 166-180 Valor da mora
                _Arquivo.AppendFormat("{0}", sEspacos.PadLeft(15, '0').Substring(0, 15));// 181-195 Valor da multa
                _Arquivo.AppendFormat("{0}", sEspacos.PadLeft(15, '0').Substring(0, 15));// 196-210 Kilowatts Hora
                // The discount, interest, fine and kilowatt fields from 151 to 214 are always
                // zeros. Positions 215-225 are always spaces.
                _Arquivo.AppendFormat("{0}", sEspacos.PadLeft(4, '0').Substring(0, 4));// 211-214 Kilowatts Hora    //OPÇÃO DE PAGTO
                _Arquivo.AppendFormat("{0}", sEspacos.PadLeft(11, ' ').Substring(0, 11));// 215-225 Número de série do equipamento 
                _Arquivo.AppendFormat("{0}", sEspacos.PadLeft(4, '0').Substring(0, 4));// 226-229 Códigos professores
                _Arquivo.AppendFormat("{0}", RowDetalhe["aviso"].ToString().PadRight(1, '0').Substring(0, 1));// 230-230 Código para aviso ao favorecido
                _Arquivo.AppendFormat("{0}", sEspacos.ToString().PadRight(10, ' '));// 231-240 Uso exclusivo do banco
                _Arquivo.AppendLine();
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }

        //Pagamento PIX - QR Code
        public void Tipo_pagto_P_SEG_A(DataRow RowDetalhe)
        {
            try
            {
                string sEspacos = "";
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_banco"].ToString().PadRight(3, '0').Substring(0, 3));// 001-003 Codigo do banco na compensação
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_lote"].ToString().PadRight(4, '0').Substring(0, 4));// 004-007 Lote de serviço
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_registro"].ToString().PadRight(1, '0').Substring(0, 1));// 008-008 Tipo de registro
                _Arquivo.AppendFormat("{0}", RowDetalhe["numero_registro"].ToString().PadRight(5, '0').Substring(0, 5));// 009-013 Número seqüencial do registro no lote
                _Arquivo.AppendFormat("{0}", RowDetalhe["segmento"].ToString().PadRight(1, '0').Substring(0, 1));// 014-014 Código do segmento do registro detalhe => SEG == "A"
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_movimento"].ToString().PadRight(1, '0').Substring(0, 1));// 015-015 Tipo de movimento
                _Arquivo.AppendFormat("{0}", RowDetalhe["instrucao_movimento"].ToString().PadRight(2, '0').Substring(0, 2));// 016-017 Código da instrução para movimento

                _Arquivo.AppendFormat("{0}", RowDetalhe["camara_compensacao"].ToString().PadRight(3, '0').Substring(0, 3));// 018-020 Código da câmara de compensação
                _Arquivo.AppendFormat("{0}", RowDetalhe["banco_favorecido"].ToString().PadRight(3, '0').Substring(0, 3));// 021-023 Código banco do destinatário do crédito
                _Arquivo.AppendFormat("{0}", RowDetalhe["agencia"].ToString().PadRight(5, '0').Substring(0, 5));// 024 - 028 Codigo agencia do favorecido
                _Arquivo.AppendFormat("{0}", sEspacos.ToString().PadRight(1, ' ').Substring(0, 1));// 029-029 DAC do código da agência
                _Arquivo.AppendFormat("{0}", RowDetalhe["conta"].ToString().PadRight(12, '0').Substring(0, 12));// 030-041 Codigo da conta corrente
                _Arquivo.AppendFormat("{0}", RowDetalhe["digito_conta"].ToString().PadRight(1, '0').Substring(0, 1));// 042-042 DAC código agência/conta
                _Arquivo.AppendFormat("{0}", sEspacos.ToString().PadRight(1, ' '));// 043-043 Brancos
                _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowDetalhe["nome_favorecido"].ToString().Trim()).PadRight(30, ' ').Substring(0, 30));// 044-073 Nome da empresa
                _Arquivo.AppendFormat("{0}", RowDetalhe["seu_numero"].ToString().PadRight(20, ' ').Substring(0, 20));// 074-093 Seu numero
                _Arquivo.AppendFormat("{0}", RowDetalhe["data_pagto"].ToString().PadRight(8, ' ').Substring(0, 8));// 094-101 Data de pagamento
                _Arquivo.AppendFormat("{0}", RowDetalhe["moeda"].ToString().PadRight(3, ' ').Substring(0, 3));// 102-104 Tipo da moeda
                _Arquivo.AppendFormat("{0}", sEspacos.ToString().PadRight(15, '0').Substring(0, 15));// 105-119 Quantidade de moeda
                _Arquivo.AppendFormat("{0}", RowDetalhe["valor_pagto"].ToString().PadLeft(15, '0').Substring(0, 15));// 120-134 Valor de pagamento

                _Arquivo.AppendFormat("{0}", RowDetalhe["nosso_numero"].ToString().PadRight(20, ' ').Substring(0, 20));// 135-154 Nosso numero
                _Arquivo.AppendFormat("{0}", RowDetalhe["data_pagto"].ToString().PadRight(8, ' ').Substring(0, 8));// 155-162 Data efetiva
                _Arquivo.AppendFormat("{0}", RowDetalhe["valor_pagto"].ToString().PadLeft(15, '0').Substring(0, 15));// 163-177 Moeda efetiva    ***** 15/06/2012
                _Arquivo.AppendFormat("{0}", sEspacos.ToString().PadRight(40, ' ').Substring(0, 40));// 178-217 Outras informações
                _Arquivo.AppendFormat("{0}", RowDetalhe["finalidade_ted"].ToString().PadRight(2, '0').Substring(0, 2));// 218-219 Finalidade
                _Arquivo.AppendFormat("{0}", sEspacos.ToString().PadRight(10, ' '));// 220-229 Uso exclusivo FEBRABAN/CNAB
                _Arquivo.AppendFormat("{0}", RowDetalhe["aviso"].ToString().PadRight(1, '0').Substring(0, 1));// 230-230 Código para aviso ao favorecido
                _Arquivo.AppendFormat("{0}", sEspacos.ToString().PadRight(10, ' '));// 231-240 Uso exclusivo do banco

                _Arquivo.AppendLine();
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }
        /// <summary>
        /// Segment B for PIX payments. It is laid out differently from the transfer segment B: the
        /// key type goes in 015-016, and the key itself fills 128-226.
        /// </summary>
        public void Tipo_pagto_P_SEG_B(DataRow RowDetalhe)
        {
            try
            {
                // The key type is padded and cut to two characters before the "01" test, so the
                // test compares against that two-character form and not against the raw column
                // text.
                string sTipo_Chave_PIX = RowDetalhe["tipo_chave_pix"].ToString().PadRight(2, '0').Substring(0, 2);

                // Any key type other than "01" writes the raw key padded or cut to 99 characters,
                // with no prefix.
                string sChave_PIX = RowDetalhe["chave_pix"].ToString().PadRight(99, ' ').Substring(0, 99);
                if (sTipo_Chave_PIX == "01")
                {
                    // Key type "01" gets a leading "+" and only 98 characters of the key, so the
                    // Chave PIX field stays exactly 99 wide (128-226) and the line stays 240 long.
                    sChave_PIX = "+" + RowDetalhe["chave_pix"].ToString().PadRight(98, ' ').Substring(0, 98);
                }

                // The PIX key is prepared before any output, so a failure while reading the key
                // columns leaves nothing appended for this line.
                string sEspacos = "";
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_banco"].ToString().PadRight(3, '0').Substring(0, 3));// 001-003 Codigo do banco na compensação
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_lote"].ToString().PadRight(4, '0').Substring(0, 4));// 004-007 Lote de serviço
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_registro"].ToString().PadRight(1, '0').Substring(0, 1));// 008-008 Tipo de registro
                _Arquivo.AppendFormat("{0}", RowDetalhe["numero_registro"].ToString().PadRight(5, '0').Substring(0, 5));// 009-013 Número seqüencial do registro no lote
                _Arquivo.AppendFormat("{0}", RowDetalhe["segmento"].ToString().PadRight(1, '0').Substring(0, 1));// 014-014 Código do segmento do registro detalhe => SEG == "B"
                // sTipo_Chave_PIX is already exactly two characters, so no further padding is
                // needed.
                _Arquivo.AppendFormat("{0}", sTipo_Chave_PIX);// 015-016 Tipo chave PIX
                _Arquivo.AppendFormat("{0}", sEspacos.PadRight(1, ' ').Substring(0, 1));// 017-017 Brancos
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_favorecido"].ToString().PadRight(1, '0').Substring(0, 1));// 018-018 Tipo de pessoa favorecido
                _Arquivo.AppendFormat("{0}", RowDetalhe["nro_inscricao"].ToString().PadRight(14, '0').Substring(0, 14));// 019-032 Número de inscrição do favorecido
                _Arquivo.AppendFormat("{0}", sEspacos.PadRight(35, ' ').Substring(0, 35));// 033-067 Pedido do resultado
                _Arquivo.AppendFormat("{0}", sEspacos.PadRight(60, ' ').Substring(0, 60));// 068-127 Mensagem bancária
                _Arquivo.AppendFormat("{0}", sChave_PIX);// 128-226 Chave PIX
                // Six blanks plus the eight below fill 227-240, which closes the 240-character
                // line after the 99-character key.
                _Arquivo.AppendFormat("{0}", sEspacos.PadLeft(6, ' ').Substring(0, 6));// 227-232 Espaço
                _Arquivo.AppendFormat("{0}", sEspacos.ToString().PadRight(8, ' ').Substring(0, 8));// 233-240 Espaço
                _Arquivo.AppendLine();
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }

        //Registro detalhe – Pagamento de Títulos e Contas de Código de Barras - Segmento J, e Registro detalhe – Pagamento de Tributos com Código de Barras - Segmento J-52 a
        public void Tipo_pagto_8_Q_Segmento_J(DataRow RowDetalhe)
        {
            try
            {
                string sEspacos = "";
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_banco"].ToString().PadRight(3, '0').Substring(0, 3));// 001-003 Codigo do banco na compensação
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_lote"].ToString().PadRight(4, '0').Substring(0, 4));// 004-007 Lote de serviço
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_registro"].ToString().PadRight(1, '0').Substring(0, 1));// 008-008 Tipo de registro
                _Arquivo.AppendFormat("{0}", RowDetalhe["numero_registro"].ToString().PadRight(5, '0').Substring(0, 5));// 009-013 Número seqüencial do registro no lote
                _Arquivo.AppendFormat("{0}", RowDetalhe["segmento"].ToString().PadRight(1, '0').Substring(0, 1));// 014-014 Código do segmento do registro detalhe
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_movimento"].ToString().PadRight(1, '0').Substring(0, 1));// 015-015 Tipo de movimento
                _Arquivo.AppendFormat("{0}", RowDetalhe["instrucao_movimento"].ToString().PadRight(2, '0').Substring(0, 2));// 016-017 Código da instrução para movimento

                // A barcode shorter than 44 characters is padded with spaces, and a longer one is
                // cut.
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_barras"].ToString().PadRight(44, ' ').Substring(0, 44));// 018-061 Código de barras
                _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowDetalhe["nome_favorecido"].ToString().Trim()).PadRight(30, ' ').Substring(0, 30));// 062-091 Nome da concessionária
                // Dates in this segment are padded with zeros, so an empty date becomes
                // "00000000". In segments A and B an empty date becomes spaces.
                _Arquivo.AppendFormat("{0}", RowDetalhe["data_pagto"].ToString().PadRight(8, '0').Substring(0, 8));// 092-099 data de vencimento
                // The same valor_pagto fills both the bill value and the actual paid value
                // (153-167). The discount and surcharge fields between them are always zeros.
                _Arquivo.AppendFormat("{0}", RowDetalhe["valor_pagto"].ToString().PadLeft(15, '0').Substring(0, 15));// 100-114 Valor conta   ***** 15/06/2012
                _Arquivo.AppendFormat("{0}", sEspacos.ToString().PadRight(15, '0').Substring(0, 15));// 115-129 Valor desconto
                _Arquivo.AppendFormat("{0}", sEspacos.ToString().PadRight(15, '0').Substring(0, 15));// 130-144 Valor acrescimo
                // The payment date repeats data_pagto, so the due date and the payment date are
                // always equal here.
                _Arquivo.AppendFormat("{0}", RowDetalhe["data_pagto"].ToString().PadRight(8, '0').Substring(0, 8));// 145-152 Data pagamento  ***** 15/06/2012
                _Arquivo.AppendFormat("{0}", RowDetalhe["valor_pagto"].ToString().PadLeft(15, '0').Substring(0, 15));// 153-167 Valor Real pagamento   ***** 15/06/2012
                _Arquivo.AppendFormat("{0}", sEspacos.ToString().PadRight(15, '0').Substring(0, 15));// 168 - 182 Quantidade de moeda

                _Arquivo.AppendFormat("{0}", RowDetalhe["seu_numero"].ToString().PadRight(20, ' ').Substring(0, 20));// 183-202 Seu numero
                // Nosso numero is always blank in segment J, unlike in segment A, which reads it
                // from the row.
                _Arquivo.AppendFormat("{0}", sEspacos.ToString().PadRight(20, ' ').Substring(0, 20));// 203-222 Nosso numero
                _Arquivo.AppendFormat("{0}", sEspacos.ToString().PadRight(2, '0').Substring(0, 2));// 223-224 Tipo de moeda
                _Arquivo.AppendFormat("{0}", sEspacos.ToString().PadRight(6, ' ').Substring(0, 6));// 225-230 Ocorrencias para retorno
                _Arquivo.AppendFormat("{0}", sEspacos.ToString().PadRight(10, ' ').Substring(0, 10));// 231-240 Uso exclusivo do banco

                _Arquivo.AppendLine();
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }

        /// <summary>
        /// Segment J52 line. It carries payer and beneficiary identification, and its tail is
        /// either a PIX QR payload or blank barcode fields.
        /// </summary>
        public void Tipo_pagto_8_Q_Segmento_J52(DataRow RowDetalhe)
        {
            try
            {
                // The three beneficiary values start empty and are always replaced by one of the
                // two branches below, unless the flag conversion throws.
                string Nome_Beneficiario_Recebedor = string.Empty;
                string Tipo_Beneficiario_Recebedor = string.Empty;
                string Insc_Beneficiario_Recebedor = string.Empty;

                //Se nome do cliente for indentificado pegar o nome dele e tipo e insc dele tmb 
                if (Convert.ToBoolean(RowDetalhe["info_beneficiario"]))
                {
                    Nome_Beneficiario_Recebedor = RowDetalhe["nome_beneficiario"].ToString();
                    Tipo_Beneficiario_Recebedor = RowDetalhe["tipo_beneficiario"].ToString();
                    Insc_Beneficiario_Recebedor = RowDetalhe["insc_beneficiario"].ToString();
                }
                else //Caso contrário pegar do fornecedor 
                {
                    Nome_Beneficiario_Recebedor = RowDetalhe["nome_fornecedor"].ToString();
                    Tipo_Beneficiario_Recebedor = RowDetalhe["tipo_fornecedor"].ToString();
                    Insc_Beneficiario_Recebedor = RowDetalhe["inscricao_fornecedor"].ToString();
                }

                string sEspacos = "";
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_banco"].ToString().PadRight(3, '0').Substring(0, 3));// 001-003 Codigo do banco na compensação
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_lote"].ToString().PadRight(4, '0').Substring(0, 4));// 004-007 Lote de serviço
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_registro"].ToString().PadRight(1, '0').Substring(0, 1));// 008-008 Tipo de registro
                _Arquivo.AppendFormat("{0}", RowDetalhe["numero_registro"].ToString().PadRight(5, '0').Substring(0, 5));// 009-013 Número seqüencial do registro no lote
                _Arquivo.AppendFormat("{0}", RowDetalhe["segmento"].ToString().PadRight(1, '0').Substring(0, 1));// 014-014 Código do segmento do registro detalhe
                // Position 15 is blank here. The other detail segments put tipo_movimento in this
                // position.
                _Arquivo.AppendFormat("{0}", sEspacos.PadRight(1, ' ').Substring(0, 1));// 015-015 Uso Exclusivo da FEBRABAN/CNAB
                _Arquivo.AppendFormat("{0}", RowDetalhe["instrucao_movimento"].ToString().PadRight(2, '0').Substring(0, 2));// 016-017 Código da instrução para movimento
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_registro"].ToString().PadRight(2, '0').Substring(0, 2));// 018-019 Tipo pagamento pessoa 02 - Tipo de Registro 52- Exclusivo - Detalhe do Segmento J52
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_sacado"].ToString().PadRight(1, '0').Substring(0, 1));// 020-020 Tipo inscrição
                // The payer registration is right-aligned with zeros in 15 characters. Example: an
                // 11-digit number gets 4 leading zeros.
                _Arquivo.AppendFormat("{0}", RowDetalhe["inscricao_sacado"].ToString().PadLeft(15, '0').Substring(0, 15));// 021-035 Inscrição sacado
                _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowDetalhe["nome_sacado"].ToString().Trim()).PadRight(40, ' ').Substring(0, 40));// 036-075 nome sacado
                // Only the first character of the chosen beneficiary type is written. An empty
                // type becomes "0".
                _Arquivo.AppendFormat("{0}", Tipo_Beneficiario_Recebedor.PadRight(1, '0').Substring(0, 1));// 076-076 Opção de Pagamento
                _Arquivo.AppendFormat("{0}", Insc_Beneficiario_Recebedor.PadLeft(15, '0').Substring(0, 15));// 077-091 Opção de Pagamento
                // The chosen name is trimmed and cleaned before the cut to 40 characters, as with
                // the payer name above.
                _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(Nome_Beneficiario_Recebedor.Trim()).PadRight(40, ' ').Substring(0, 40));// 092-131 Opção de Pagamento
               
                //Pagamento PIX Código de barras / QR Code
                if (RowDetalhe["tipo_pagto_sigadm"].ToString() == "Q")
                {
                    // The copy-and-paste code is cut to 79 characters, so a longer payload loses
                    // everything past the 79th character.
                    _Arquivo.AppendFormat("{0}", RowDetalhe["chave_pagamento_pix"].ToString().PadRight(79, ' ').Substring(0, 79));// 132-210 Qr Code - Pix Copia e Cola
                    _Arquivo.AppendFormat("{0}", sEspacos.ToString().PadRight(30, ' ').Substring(0, 30));// 211- 240 Uso Exclusivo FEBRABAN/CNAB
                }
                else
                {
                    //Pagamento por código de barras "N"
                    _Arquivo.AppendFormat("{0}", sEspacos.ToString().PadRight(1, '0').Substring(0, 1));// 132-132 Cod Mov TED. Ass não FAIXA 1
                    _Arquivo.AppendFormat("{0}", sEspacos.ToString().PadLeft(15, '0').Substring(0, 15));// 133-147 Valor Abatimento FAIXA 1
                    _Arquivo.AppendFormat("{0}", sEspacos.ToString().PadRight(40, ' ').Substring(0, 40));// 148-187 Info 2 FAIXA 1
                    _Arquivo.AppendFormat("{0}", sEspacos.ToString().PadRight(53, ' ').Substring(0, 53));// 188-240 Uso Exclusivo FEBRABAN/CNAB
                }

                _Arquivo.AppendLine();
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }

        /// <summary>
        /// Tax payment line with tax data read from the row. The amounts are right-aligned with
        /// zeros, and the free-text fields are padded with spaces.
        /// </summary>
        public void Tipo_pagto_D(DataRow RowDetalhe)
        {
            try
            {
                string sEspacos = "";
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_banco"].ToString().PadRight(3, '0').Substring(0, 3));// 001-003 Codigo do banco na compensação
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_lote"].ToString().PadRight(4, '0').Substring(0, 4));// 004-007 Lote de serviço
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_registro"].ToString().PadRight(1, '0').Substring(0, 1));// 008-008 Tipo de registro
                _Arquivo.AppendFormat("{0}", RowDetalhe["numero_registro"].ToString().PadRight(5, '0').Substring(0, 5));// 009-013 Número seqüencial do registro no lote
                _Arquivo.AppendFormat("{0}", RowDetalhe["segmento"].ToString().PadRight(1, '0').Substring(0, 1));// 014-014 Código do segmento do registro detalhe
                // tipo_movimento and instrucao_movimento are padded with spaces in this method,
                // not with zeros as in the other segments, so empty values come out blank here.
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_movimento"].ToString().PadRight(1, ' ').Substring(0, 1));// 015-015 Tipo de movimento
                _Arquivo.AppendFormat("{0}", RowDetalhe["instrucao_movimento"].ToString().PadRight(2, ' ').Substring(0, 2));// 016-017 Código da instrução para movimento
                _Arquivo.AppendFormat("{0}", RowDetalhe["seu_numero"].ToString().PadRight(20, ' ').Substring(0, 20));// 018- 037 Seu numero
                _Arquivo.AppendFormat("{0}", RowDetalhe["nosso_numero"].ToString().PadRight(20, ' ').Substring(0, 20));// 038- 057 Nosso numero
                // The taxpayer name is cleaned and trimmed before the cut to 30 characters.
                _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowDetalhe["contribuinte"].ToString().Trim()).PadRight(30, ' ').Substring(0, 30));// 058-087 Contribuinte
                _Arquivo.AppendFormat("{0}", RowDetalhe["data_pagto"].ToString().PadRight(8, '0').Substring(0, 8));// 088-095 Data de Arrecadação/Pagamento  ***** 15/06/2012
                _Arquivo.AppendFormat("{0}", RowDetalhe["valor_pagto"].ToString().PadLeft(15, '0').Substring(0, 15));// 096-110 Valor arrecadado/pago
                // The payment code is right-aligned with zeros in 6 characters. Example: "2100"
                // becomes "002100".
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_pagto"].ToString().PadLeft(6, '0').Substring(0, 6));// 111-116 Código do pagamento
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_favorecido"].ToString().PadRight(2, '0').Substring(0, 2));// 117-118 Tipo favorecido
                // The registration number is right-aligned with zeros to 14 characters. A longer
                // value keeps its leftmost 14.
                _Arquivo.AppendFormat("{0}", RowDetalhe["nro_inscricao"].ToString().PadLeft(14, '0').Substring(0, 14));// 119- Numero de inscrição/ 14 = CNPJ ; 20 = DETRAN + UF + Renavam ; 25 = Número Iptu 
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_registro"].ToString().PadLeft(2, '0').Substring(0, 2));// 135-136 Código do Registro do Denso/Placa do Veículo
                // Month and year are left-padded with zeros. Example: "3" becomes "03", and an
                // empty year becomes "0000".
                _Arquivo.AppendFormat("{0}", RowDetalhe["mes"].ToString().PadLeft(2, '0').Substring(0, 2));// 137-138 segurador/competencia do mês
                _Arquivo.AppendFormat("{0}", RowDetalhe["ano"].ToString().PadLeft(4, '0').Substring(0, 4));// 139-142 segurador/competencia do ano
                // The tribute, other and surcharge amounts each use the same 15-character left
                // zero padding, so each value must already be written as digits only.
                _Arquivo.AppendFormat("{0}", RowDetalhe["valor_tributo"].ToString().PadLeft(15, '0').Substring(0, 15));// 143-157 Valor Tributo   ***** 15/06/2012
                _Arquivo.AppendFormat("{0}", RowDetalhe["valor_outros"].ToString().PadLeft(15, '0').Substring(0, 15));// 158-172 Atualização monetária/Renavam/Honorários/Data de vencimento/Percentual de IPVA  ***** 15/06/2012
                _Arquivo.AppendFormat("{0}", RowDetalhe["valor_atm"].ToString().PadLeft(15, '0').Substring(0, 15));// 173-187 Valor Acréscimo acréscimo; Número aut.área pública; Licenciamento; 
                // The auxiliary info and the bank-only area are always spaces.
                _Arquivo.AppendFormat("{0}", sEspacos.ToString().PadRight(45, ' ').Substring(0, 45));// 188-232 Info auxiliar
                _Arquivo.AppendFormat("{0}", sEspacos.ToString().PadRight(10, ' ').Substring(0, 10));// Uso exclusivo do banco
                _Arquivo.AppendLine();
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }

        /// <summary>
        /// Tax or utility payment with a barcode (segment O): the 44-digit barcode, the
        /// concessionaire's name, due and payment dates and the amount paid.
        /// </summary>
        private void Tipo_pagto_E_H_I_J_K_M_O(DataRow RowDetalhe)
        {
            try
            {
                string sEspacos = "";
                // A 48-digit typed line loses its check digits (positions 12, 24, 36 and 48) to
                // give the 44-digit barcode.
                string codigo_barras = RowDetalhe["codigo_barras"].ToString().Trim();
                if (codigo_barras.Length == 48)
                    codigo_barras = codigo_barras.Substring(0, 11) + codigo_barras.Substring(12, 11) + codigo_barras.Substring(24, 11) + codigo_barras.Substring(36, 11);
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_banco"].ToString().PadRight(3, '0').Substring(0, 3));// 001-003 Codigo do banco na compensação
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_lote"].ToString().PadRight(4, '0').Substring(0, 4));// 004-007 Lote de serviço
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_registro"].ToString().PadRight(1, '0').Substring(0, 1));// 008-008 Tipo de registro
                _Arquivo.AppendFormat("{0}", RowDetalhe["numero_registro"].ToString().PadRight(5, '0').Substring(0, 5));// 009-013 Número seqüencial do registro no lote
                _Arquivo.AppendFormat("{0}", RowDetalhe["segmento"].ToString().PadRight(1, '0').Substring(0, 1));// 014-014 Código do segmento do registro detalhe
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_movimento"].ToString().PadRight(1, ' ').Substring(0, 1));// 015-015 Tipo de movimento
                _Arquivo.AppendFormat("{0}", RowDetalhe["instrucao_movimento"].ToString().PadRight(2, ' ').Substring(0, 2));// 016-017 Código da instrução para movimento
                _Arquivo.AppendFormat("{0}", codigo_barras.PadRight(44, ' ').Substring(0, 44));// 018-061 Código de barras
                _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowDetalhe["nome_fornecedor"].ToString().Trim()).PadRight(30, ' ').Substring(0, 30));// 062-091 Nome da concessionária
                _Arquivo.AppendFormat("{0}", RowDetalhe["vencto_lancto"].ToString().PadRight(8, '0').Substring(0, 8));// 092-099 Data do vencimento
                _Arquivo.AppendFormat("{0}", RowDetalhe["data_pagto"].ToString().PadRight(8, '0').Substring(0, 8));// 100-107 Data do pagamento
                _Arquivo.AppendFormat("{0}", RowDetalhe["valor_pagto"].ToString().PadLeft(15, '0').Substring(0, 15));// 108-122 Valor do pagamento
                _Arquivo.AppendFormat("{0}", RowDetalhe["seu_numero"].ToString().PadRight(20, ' ').Substring(0, 20));// 123-142 Seu numero
                _Arquivo.AppendFormat("{0}", RowDetalhe["nosso_numero"].ToString().PadRight(20, ' ').Substring(0, 20));// 143-162 Nosso numero
                _Arquivo.AppendFormat("{0}", sEspacos.PadRight(68, ' ').Substring(0, 68));// 163-230 Uso exclusivo
                _Arquivo.AppendFormat("{0}", sEspacos.PadRight(10, ' ').Substring(0, 10));// 231-240 Ocorrências
                _Arquivo.AppendLine();
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }

        /// <summary>
        /// Tax payment without a barcode by assessment date (segment N): as Tipo_pagto_D up to the
        /// amount paid, then the tax data with the assessment date in place of month and year.
        /// </summary>
        private void Tipo_pagto_F(DataRow RowDetalhe)
        {
            try
            {
                string sEspacos = "";
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_banco"].ToString().PadRight(3, '0').Substring(0, 3));// 001-003 Codigo do banco na compensação
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_lote"].ToString().PadRight(4, '0').Substring(0, 4));// 004-007 Lote de serviço
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_registro"].ToString().PadRight(1, '0').Substring(0, 1));// 008-008 Tipo de registro
                _Arquivo.AppendFormat("{0}", RowDetalhe["numero_registro"].ToString().PadRight(5, '0').Substring(0, 5));// 009-013 Número seqüencial do registro no lote
                _Arquivo.AppendFormat("{0}", RowDetalhe["segmento"].ToString().PadRight(1, '0').Substring(0, 1));// 014-014 Código do segmento do registro detalhe
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_movimento"].ToString().PadRight(1, ' ').Substring(0, 1));// 015-015 Tipo de movimento
                _Arquivo.AppendFormat("{0}", RowDetalhe["instrucao_movimento"].ToString().PadRight(2, ' ').Substring(0, 2));// 016-017 Código da instrução para movimento
                _Arquivo.AppendFormat("{0}", RowDetalhe["seu_numero"].ToString().PadRight(20, ' ').Substring(0, 20));// 018-037 Seu numero
                _Arquivo.AppendFormat("{0}", RowDetalhe["nosso_numero"].ToString().PadRight(20, ' ').Substring(0, 20));// 038-057 Nosso numero
                _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowDetalhe["contribuinte"].ToString().Trim()).PadRight(30, ' ').Substring(0, 30));// 058-087 Contribuinte
                _Arquivo.AppendFormat("{0}", RowDetalhe["data_pagto"].ToString().PadRight(8, '0').Substring(0, 8));// 088-095 Data de pagamento
                _Arquivo.AppendFormat("{0}", RowDetalhe["valor_pagto"].ToString().PadLeft(15, '0').Substring(0, 15));// 096-110 Valor pago
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_pagto"].ToString().PadLeft(6, '0').Substring(0, 6));// 111-116 Código da receita
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_favorecido"].ToString().PadRight(2, '0').Substring(0, 2));// 117-118 Tipo de inscrição do contribuinte
                _Arquivo.AppendFormat("{0}", RowDetalhe["nro_inscricao"].ToString().PadLeft(14, '0').Substring(0, 14));// 119-132 Número de inscrição
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_registro"].ToString().PadLeft(2, '0').Substring(0, 2));// 133-134 Código de identificação do tributo
                _Arquivo.AppendFormat("{0}", RowDetalhe["data_apuracao"].ToString().PadRight(8, '0').Substring(0, 8));// 135-142 Período de apuração
                _Arquivo.AppendFormat("{0}", sEspacos.PadRight(17, '0').Substring(0, 17));// 143-159 Número de referência
                _Arquivo.AppendFormat("{0}", RowDetalhe["valor_tributo"].ToString().PadLeft(15, '0').Substring(0, 15));// 160-174 Valor principal
                _Arquivo.AppendFormat("{0}", RowDetalhe["valor_outros"].ToString().PadLeft(15, '0').Substring(0, 15));// 175-189 Valor da multa
                _Arquivo.AppendFormat("{0}", RowDetalhe["valor_atm"].ToString().PadLeft(15, '0').Substring(0, 15));// 190-204 Valor dos juros/encargos
                _Arquivo.AppendFormat("{0}", RowDetalhe["vencto_lancto"].ToString().PadRight(8, '0').Substring(0, 8));// 205-212 Data de vencimento
                _Arquivo.AppendFormat("{0}", sEspacos.PadRight(18, ' ').Substring(0, 18));// 213-230 Uso exclusivo
                _Arquivo.AppendFormat("{0}", sEspacos.PadRight(10, ' ').Substring(0, 10));// 231-240 Ocorrências
                _Arquivo.AppendLine();
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }


    }
}
