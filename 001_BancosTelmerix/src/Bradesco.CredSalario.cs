/*
 * Builds Bradesco salary-credit remittance text from a DataSet, reads the matching return files
 * back into DataSet tables, and checks and routes statement files for bank reconciliation.
 * Montar_Arquivo_CredSalario_MultiPag walks four related tables in nested loops: file header rows,
 * then lots per agreement, then A detail rows per lot, then B detail rows per A row. It appends
 * fixed-position records into the shared _Arquivo builder and stores the finished text as one
 * Arquivos_Gerados entry. LerArquivo_CredSalario reads the same positions back line by line,
 * carrying header and lot values forward so each A detail row is tagged with its agreement,
 * company account and payment label, and it turns two-character return codes into text through
 * Retorna_Ocorrencias. ValidaArquivo_Conciliacao inspects the first lines to tell a 200- or
 * 240-position reconciliation file apart, and LerArquivo_Conciliacao routes to the reader for that
 * size.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Services;

namespace BancosTelmerix
{
    public partial class Bradesco : IBancos, IRemessaCobranca, ICobrancaOnline
    {
        //Classe que implementa regras de negócio específicas dos arquivos de remessa do banco

        #region Métodos
        private void Montar_Arquivo_CredSalario_MultiPag(DataSet oDs, List<Arquivos_Gerados> _ListaArqs)
        {
            // Expects Tables[0] to hold file headers, Tables[1] lots, Tables[2] A details and
            // Tables[3] B details, related only through the string filters in the Select calls
            // below; all records of every header end up in one output file.
            try
            {
                // The builder field is reset at the start of each call, so text from an earlier
                // call is not carried into this file.
                _Arquivo = new StringBuilder(string.Empty);

                // The file number comes from the first header row only and is reused in every file
                // header written below and in the generated entry; an empty Tables[0] makes
                // Rows[0] throw before anything is written.
                int iNumArq = Convert.ToInt32(oDs.Tables[0].Rows[0]["nro_arquivo"].ToString());

                // Running record count for the current file header, later written into the file
                // trailer; it is reset at the end of each header iteration.
                int iNumRegTotArq = 0;

                // Only header rows with layout_pe = 1 produce output; if none match, _Arquivo
                // stays empty and no file entry is added at the end.
                foreach (DataRow oDataRow in oDs.Tables[0].Select("layout_pe = 1"))
                {
                    // Stays empty, so the two-position field that uses it in the A record is
                    // written as two spaces.
                    string sLengCliente = string.Empty;
                    #region Registro 0 - Header Arquivo
                    // File header record: bank code, a lot field of four positions built from "0",
                    // and record type 0.
                    _Arquivo.Append("237");
                    Append_NumEsq("0", 4);
                    _Arquivo.Append("0");
                    Append_TxtDir(" ", 9);
                    Append_NumEsq(oDataRow["tp_inscr"].ToString(), 1);
                    Append_NumEsq(oDataRow["cgc"].ToString(), 14);
                    Append_TxtDir(oDataRow["convenio"].ToString(), 20);
                    _Arquivo.AppendFormat("{0}", Utility.ZeroEsquerda_SemBrancos(oDataRow["agencia_salario"].ToString().Trim(), 6));
                    _Arquivo.AppendFormat("{0}", Utility.ZeroEsquerda_SemBrancos(oDataRow["conta_salario"].ToString().Trim(), 13));
                    _Arquivo.Append(" ");
                    Append_TxtDir(Utility.RetiraCaracteresEspeciais(oDataRow["nome"].ToString()), 30);
                    Append_TxtDir("BRADESCO", 30);
                    Append_TxtDir(" ", 10);
                    // This "1" lands at index 142 of the line (3+4+1+9+1+14+20+6+13+1+30+30+10 =
                    // 142), the same position LerArquivo_CredSalario reads as the
                    // remittance/return flag.
                    _Arquivo.Append("1");
                    // Generation date comes from the data row, while the time is taken from the
                    // clock at the moment the line is built.
                    Append_NumEsq(Convert.ToDateTime(oDataRow["data_geracao"]).ToString("ddMMyyyy"), 8);
                    Append_NumEsq(DateTime.Now.ToString("HHmmss"), 6);
                    Append_NumEsq(Convert.ToString(iNumArq), 6);
                    Append_NumEsq("089", 3);
                    Append_NumEsq("01600", 5);
                    Append_TxtDir(" ", 20);
                    Append_TxtDir(" ", 20);
                    Append_TxtDir(" ", 29);
                    _Arquivo.AppendLine();
                    #endregion

                    //Buscar Lote de Serviço
                    int iNumReg = 0;
                    // Counts the file header record itself.
                    iNumRegTotArq++;

                    // Each lot of this header's agreement becomes one lot block; iNumReg is the
                    // 1-based lot number, restarting at zero for every header row.
                    foreach (DataRow drCabLote in oDs.Tables[1].Select("convenio = '" + oDataRow["convenio"].ToString() + "'"))
                    {
                        #region Registro 1 - Header Lote Serviço
                        // Lot total, reset for every lot and summed from the A record values for
                        // the lot trailer.
                        decimal dValTotLote = 0;
                        iNumReg++;
                        _Arquivo.Append("237");
                        Append_NumEsq(iNumReg.ToString(), 4);
                        _Arquivo.Append("1");
                        _Arquivo.Append("C");
                        // Payment type "01" gets service code "30" in this field; any other
                        // payment type gets "20".
                        Append_NumEsq(drCabLote["tipo_pagto"].ToString() == "01" ? "30" : "20", 2);
                        Append_NumEsq(drCabLote["tipo_pagto"].ToString(), 2);
                        Append_NumEsq("045", 3); //Versão do Layout do Lote
                        Append_TxtDir(" ", 1);
                        Append_NumEsq(drCabLote["tp_inscr"].ToString(), 1);
                        Append_NumEsq(drCabLote["cgc"].ToString(), 14);
                        Append_TxtDir(drCabLote["convenio"].ToString(), 20);
                        // Agency and account are written through ZeroEsquerda_SemBrancos with
                        // widths 6 and 13, matching the positions the reader slices at 52 and 58.
                        _Arquivo.AppendFormat("{0}", Utility.ZeroEsquerda_SemBrancos(drCabLote["agencia_salario"].ToString().Trim(), 6));
                        _Arquivo.AppendFormat("{0}", Utility.ZeroEsquerda_SemBrancos(drCabLote["conta_salario"].ToString().Trim(), 13));
                        Append_TxtDir(" ", 1);
                        Append_TxtDir(Utility.RetiraCaracteresEspeciais(drCabLote["nome"].ToString().Trim()), 30);
                        Append_TxtDir(" ", 40);
                        Append_TxtDir(Utility.RetiraCaracteresEspeciais(drCabLote["endereco"].ToString().Trim()), 30);
                        // SoNumeros is given the same length as the field width, 5.
                        Append_NumEsq(Utility.SoNumeros(drCabLote["numero_ender"].ToString().Trim(), 5), 5);
                        Append_TxtDir(Utility.RetiraCaracteresEspeciais(drCabLote["complemento"].ToString().Trim()), 15);
                        Append_TxtDir(Utility.RetiraCaracteresEspeciais(drCabLote["cidade"].ToString().Trim()), 20);
                        Append_NumEsq(drCabLote["cep"].ToString().Trim(), 8);
                        Append_TxtDir(drCabLote["estado"].ToString().Trim(), 2);
                        Append_TxtDir("01", 2);
                        Append_TxtDir(" ", 16);
                        _Arquivo.AppendLine();
                        #endregion

                        // Sequence inside the lot starts at 1 and is shared by A and B records, so
                        // every detail record takes the next number in the order written.
                        int iSeqSegm = 1;
                        // Counts the lot header record.
                        iNumRegTotArq++;

                        // A details belong to this lot when agreement, company agency, company
                        // account and payment type all equal the lot header's values.
                        foreach (DataRow drSegmSalario in oDs.Tables[2].Select("convenio = '" + drCabLote["convenio"].ToString() + "' and agencia_emp = '" + drCabLote["agencia_salario"].ToString() + "' and conta_emp = '" + drCabLote["conta_salario"].ToString() + "' and tipo_pagto = '" + drCabLote["tipo_pagto"].ToString() + "'"))
                        {
                            #region Registro 3 - Segmento Gerais

                            string sTipoServico = string.Empty;
                            string sSegIdent = string.Empty;
                            // Payment type "03" maps to service "700", "45" to "009", and any
                            // other type to "000".
                            sTipoServico = drCabLote["tipo_pagto"].ToString() == "03" ? "700" : drCabLote["tipo_pagto"].ToString() == "45" ? "009" : "000";
                            // Despite its name, this holds the row's ident_transferencia value,
                            // which is only used to build the identification below.
                            string sAgencia = drSegmSalario["ident_transferencia"].ToString();
                            string sCpfCnpj = drSegmSalario["cpf"].ToString();

                            if (sTipoServico == "009")
                            {
                                // For service 009 the identification joins the CPF/CNPJ padded or
                                // cut to 11 digits, the service code padded to 8 ("00000009") and
                                // ident_transferencia; cpf "123" with ident "X" gives
                                // "00000000123" + "00000009" + "X".
                                sSegIdent = sCpfCnpj.PadLeft(11, '0').Substring(0, 11) + sTipoServico.PadLeft(8, '0').Substring(0, 8) + sAgencia;
                            }

                            // A detail record: bank code, lot number, record type 3, sequence and
                            // segment letter.
                            _Arquivo.Append("237");
                            Append_NumEsq(iNumReg.ToString(), 4);
                            _Arquivo.Append("3");
                            Append_NumEsq(iSeqSegm.ToString(), 5);
                            _Arquivo.Append("A");
                            _Arquivo.Append("0"); //005-P010-017-NUM Código de Movimento Inclusão
                            // Header rows whose sem_autorizacao is "0" write "00" here; any other
                            // value writes "09".
                            if (oDataRow["sem_autorizacao"].ToString() == "0")
                            {
                                Append_NumEsq("00", 2);
                            }
                            else
                            {
                                Append_NumEsq("09", 2);
                            }
                            Append_NumEsq(sTipoServico, 3);
                            // Destination bank is reduced to digits, then padded or cut to exactly
                            // three characters.
                            _Arquivo.AppendFormat("{0}", Utility.SoNumeros(drSegmSalario["banco_destino"].ToString().Trim(), 3).PadLeft(3, '0').Substring(0, 3));
                            _Arquivo.AppendFormat("{0}", Utility.ZeroEsquerda_SemBrancos(drSegmSalario["agencia"].ToString().Trim(), 6));
                            _Arquivo.AppendFormat("{0}", Utility.ZeroEsquerda_SemBrancos(drSegmSalario["conta"].ToString().Trim(), 13));
                            Append_TxtDir(" ", 1);
                            Append_TxtDir(Utility.RetiraCaracteresEspeciais(drSegmSalario["nome"].ToString()), 30);
                            // The 20-position company-use field is uso_empresa, then
                            // seq_pagto_folha padded to 7, then the lot sequence padded to 3;
                            // "AB", "42" and sequence 1 give "AB0000042001".
                            Append_TxtDir((drSegmSalario["uso_empresa"].ToString() + drSegmSalario["seq_pagto_folha"].ToString().PadLeft(7, '0') + iSeqSegm.ToString().PadLeft(3, '0')).ToString(), 20);
                            Append_NumEsq(Convert.ToDateTime(drSegmSalario["data_credito"]).ToString("ddMMyyyy"), 8);
                            Append_TxtDir("BRL", 3);
                            Append_NumEsq("0", 15);
                            // The value text has its comma removed, so a value rendered as
                            // "1500,00" is written as "150000"; the reader later puts the comma
                            // back two places from the right.
                            Append_NumEsq(drSegmSalario["valor"].ToString().Replace(",", string.Empty), 15);
                            Append_TxtDir(" ", 20);
                            Append_NumEsq("0", 8);
                            Append_NumEsq("0", 15);
                            // Stays empty unless the service is 009.
                            Append_TxtDir(sSegIdent, 40);
                            // Only payment type "03" fills this two-position field, with "06";
                            // other types write two spaces.
                            Append_TxtDir(drCabLote["tipo_pagto"].ToString() == "03" ? "06" : "  ", 2);
                            Append_TxtDir(" ", 5);
                            _Arquivo.AppendFormat("{0}", sLengCliente.PadLeft(2, ' '));
                            Append_TxtDir(" ", 3);
                            _Arquivo.Append("0");
                            Append_TxtDir(" ", 10);
                            _Arquivo.AppendLine();
                            #endregion
                            // The lot total is summed from the same text value that was just
                            // written, parsed with Convert.ToDecimal.
                            dValTotLote = dValTotLote + Convert.ToDecimal(drSegmSalario["valor"].ToString());

                            // The A record consumed one sequence number and one file record.
                            iSeqSegm++;
                            iNumRegTotArq++;

                            // B details for this A record are matched on agreement, company
                            // agency, company account, payment type, company and employee taken
                            // from the A row, so each B record follows its A record directly.
                            foreach (DataRow drMutSalario in oDs.Tables[3].Select("convenio = '" + drSegmSalario["convenio"].ToString() + "' and agencia_emp = '" + drSegmSalario["agencia_emp"].ToString() + "' and conta_emp = '" + drSegmSalario["conta_emp"].ToString() + "' and tipo_pagto = '" + drSegmSalario["tipo_pagto"].ToString() + "' and empresa = '" + drSegmSalario["empresa"].ToString() + "' and funcionario = '" + drSegmSalario["funcionario"].ToString() + "'"))
                            {
                                // Padding to two digits lets the comparison with "45" below work
                                // on the padded code.
                                string sSegTipoPago = drMutSalario["tipo_pagto"].ToString().PadLeft(2, '0');
                                string sSegChavePix = string.Empty;
                                // The PIX key type is also padded to two digits before comparison;
                                // only types 01, 02 and 04 copy the key from the row, while other
                                // types leave it empty.
                                string sSegTipoChavePix = drMutSalario["tipo_chave_pix"].ToString().PadLeft(2, '0');

                                if (sSegTipoChavePix == "01" || sSegTipoChavePix == "02" || sSegTipoChavePix == "04")
                                {
                                    sSegChavePix = drMutSalario["chave_pix"].ToString();
                                }

                                #region Registro 3 - Pix e TED / DOC / OP

                                _Arquivo.Append("237");
                                Append_NumEsq(iNumReg.ToString(), 4);
                                _Arquivo.Append("3");
                                Append_NumEsq(iSeqSegm.ToString(), 5);
                                _Arquivo.Append("B");
                                // The raw key type, unpadded, goes into a three-position field.
                                Append_TxtDir(drMutSalario["tipo_chave_pix"].ToString(), 3);
                                Append_NumEsq("1", 1);
                                Append_NumEsq(drMutSalario["cpf"].ToString(), 14);
                                // Payment types other than "45" write the beneficiary address,
                                // date, value and zeroed amounts; type "45" writes blanks and the
                                // PIX key instead.
                                if (sSegTipoPago != "45")
                                {
                                    // The widths in this branch add up to 194
                                    // (30+5+15+15+20+8+2+8+15+15×4+15+1), the same as the 95 blank
                                    // positions plus 99 key positions in the other branch.
                                    Append_TxtDir(Utility.RetiraCaracteresEspeciais(drMutSalario["endereco"].ToString()), 30);
                                    Append_NumEsq(Utility.SoNumeros(drMutSalario["numero_ender"].ToString(), 5), 5);
                                    Append_TxtDir(Utility.RetiraCaracteresEspeciais(drMutSalario["compl_ender"].ToString().Trim()), 15);
                                    Append_TxtDir(Utility.RetiraCaracteresEspeciais(drMutSalario["bairro"].ToString()), 15);
                                    Append_TxtDir(Utility.RetiraCaracteresEspeciais(drMutSalario["cidade"].ToString()), 20);
                                    Append_NumEsq(drMutSalario["cep"].ToString(), 8);
                                    Append_TxtDir(Utility.RetiraCaracteresEspeciais(drMutSalario["estado"].ToString()), 2);
                                    Append_NumEsq(Convert.ToDateTime(drMutSalario["data_credito"]).ToString("ddMMyyyy"), 8);
                                    // Same comma-removal rule as the A record value; this value is
                                    // not added to the lot total.
                                    Append_NumEsq(drMutSalario["valor"].ToString().Replace(",", string.Empty), 15);
                                    Append_NumEsq("0", 15);
                                    Append_NumEsq("0", 15);
                                    Append_NumEsq("0", 15);
                                    Append_NumEsq("0", 15);
                                    // uso_empresa is trimmed and padded or cut to exactly 15
                                    // characters before being written.
                                    Append_TxtDir(drMutSalario["uso_empresa"].ToString().Trim().PadRight(15, ' ').Substring(0, 15), 15);
                                    Append_NumEsq("0", 1);
                                }
                                else
                                {
                                    // Eight blank fields totalling 95 positions keep the key field
                                    // in the same place as in the address branch.
                                    Append_TxtDir("", 30);
                                    Append_TxtDir("", 5);
                                    Append_TxtDir("", 15);
                                    Append_TxtDir("", 15);
                                    Append_TxtDir("", 20);
                                    Append_TxtDir("", 5);
                                    Append_TxtDir("", 3);
                                    Append_TxtDir("", 2);

                                    // Key type "05" writes ident_transferencia in two positions
                                    // followed by 97 blanks; every other key type writes the key
                                    // text.
                                    if (sSegTipoChavePix == "05")
                                    {
                                        Append_TxtDir(drMutSalario["ident_transferencia"].ToString(), 2);
                                        Append_TxtDir("", 97);
                                    }
                                    else
                                    {
                                        // The key is padded or cut to exactly 99 characters, so
                                        // key types that copy nothing produce 99 spaces.
                                        _Arquivo.AppendFormat("{0}", sSegChavePix.PadRight(99, ' ').Substring(0, 99));
                                    }
                                }
                                // These closing zero fields are common to both branches of the B
                                // record.
                                Append_NumEsq("0", 6);
                                Append_NumEsq("0", 8);
                                _Arquivo.AppendLine();
                                // Each B record takes the next lot sequence number and adds one to
                                // the file record count.
                                iSeqSegm++;
                                iNumRegTotArq++;
                            }
                                #endregion
                        }

                        #region Registro 5 - Trailler de Lote
                        // Lot trailer: bank code, lot number and record type 5.
                        _Arquivo.Append("237");
                        Append_NumEsq(iNumReg.ToString(), 4);
                        _Arquivo.Append("5");
                        Append_TxtDir(" ", 9);
                        // After n detail records iSeqSegm is n + 1, so n + 2 is written, counting
                        // the lot header and this trailer; three details give 5.
                        Append_NumEsq(Convert.ToString(iSeqSegm + 1), 6);
                        // The lot total loses its comma and is padded to 18 digits, so a total of
                        // 1750,50 becomes "000000000000175050".
                        Append_NumEsq(dValTotLote.ToString().Replace(",", string.Empty).PadLeft(18, '0'), 18);
                        Append_NumEsq("0", 18);
                        Append_NumEsq("0", 6);
                        Append_TxtDir(" ", 175);
                        _Arquivo.AppendLine();
                        // Counts the lot trailer record.
                        iNumRegTotArq++;
                        #endregion
                    }

                    #region Registro 9 - Trailler do Arquivo
                    // File trailer uses lot "9999" and record type 9.
                    _Arquivo.Append("237");
                    _Arquivo.Append("9999");
                    _Arquivo.Append("9");
                    Append_TxtDir(" ", 9);
                    // iNumReg now holds the number of lots written under this header.
                    Append_NumEsq(Convert.ToString(iNumReg).ToString(), 6);
                    // Adds one for this trailer; a header with one lot of two details counts 1 + 1
                    // + 2 + 1 = 5 and writes 6.
                    Append_NumEsq(Convert.ToString(iNumRegTotArq + 1), 6);
                    Append_NumEsq("0", 6);
                    Append_TxtDir(" ", 205);
                    _Arquivo.AppendLine();
                    #endregion
                    // Resets the count so the next header row starts its own totals.
                    iNumRegTotArq = 0;
                }
                // All header blocks share one builder and therefore one entry, named "FPM" plus
                // the current ddMMyyHHmmss and ".rem", numbered with the first row's file number.
                if (_Arquivo.Length > 0)
                {
                    _ListaArqs.Add(new Arquivos_Gerados(iNumArq, "FPM" + DateTime.Now.ToString("ddMMyyHHmmss") + ".rem", _Arquivo.ToString()));
                }
            }
            catch (Exception e)
            {
                // Any failure is rethrown as a new Exception carrying only the original message.
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Parses a 240-position salary-credit return or remittance file into four tables (header,
        /// header_lote, segmento, empresa), reading the same offsets
        /// Montar_Arquivo_CredSalario_MultiPag writes.
        /// </summary>
        public DataSet LerArquivo_CredSalario(Stream Arquivo)
        {
            StreamReader oArq = null;
            DataSet Ds;

            try
            {
                // State carried from line to line: the current agreement, the remittance/return
                // flag, the last lot's company agency, account and payment label; each A detail
                // row is tagged with these values.
                string sCom_Convenio = string.Empty;
                string sCom_RemessaRetorno = string.Empty;
                string sCom_AgEmp = string.Empty;
                string sCom_CtaEmp = string.Empty;
                string sCom_TipoPagto = string.Empty;

                Ds = new DataSet();
                // Column names and types here are what callers get back; only the date and value
                // columns are typed, all others hold strings.
                DataTable dtHeader = new DataTable();
                dtHeader.TableName = "header";
                dtHeader.Columns.Add("CONVENIO");
                dtHeader.Columns.Add("AGENCIA");
                dtHeader.Columns.Add("CONTA");
                dtHeader.Columns.Add("NOME");
                dtHeader.Columns.Add("DATA_GERACAO", System.Type.GetType("System.DateTime"));
                dtHeader.Columns.Add("REMESSA_RETORNO");

                DataTable dtLote = new DataTable();
                dtLote.TableName = "header_lote";
                dtLote.Columns.Add("CONVENIO");
                dtLote.Columns.Add("NOME");
                dtLote.Columns.Add("CGC");
                dtLote.Columns.Add("AGENCIA");
                dtLote.Columns.Add("CONTA");

                DataTable dtSegm = new DataTable();
                dtSegm.TableName = "segmento";
                dtSegm.Columns.Add("CONVENIO");
                dtSegm.Columns.Add("AGENCIA_EMPRE");
                dtSegm.Columns.Add("CONTA_EMPRE");
                dtSegm.Columns.Add("FORMA_PAGTO");
                dtSegm.Columns.Add("NOME");
                dtSegm.Columns.Add("AGENCIA");
                dtSegm.Columns.Add("CONTA");
                dtSegm.Columns.Add("DATA_PAGTO", System.Type.GetType("System.DateTime"));
                dtSegm.Columns.Add("VALOR", System.Type.GetType("System.Decimal"));
                dtSegm.Columns.Add("EMPRESA");
                dtSegm.Columns.Add("FUNC");
                dtSegm.Columns.Add("OCORRENCIAS");

                // Collects each distinct company code found in A records; the NOME column is never
                // filled by this method.
                DataTable dtEmpresa = new DataTable();
                dtEmpresa.TableName = "empresa";
                dtEmpresa.Columns.Add("CODIGO");
                dtEmpresa.Columns.Add("NOME");

                oArq = new StreamReader(Arquivo);

                while (!oArq.EndOfStream)
                {
                    // The record type is the character at index 7; only types 0, 1 and A detail
                    // records of type 3 are read, and every other line, including B details and
                    // trailers, is skipped.
                    string sReg = oArq.ReadLine();

                    if (sReg.Substring(7, 1).Trim() == "0")
                    {
                        // Clearing the account makes the first lot after each file header always
                        // produce a header_lote row.
                        sCom_CtaEmp = string.Empty;
                        string sConvenio = sReg.Substring(32, 20).Trim();
                        string sAgencia = sReg.Substring(52, 6).Trim();
                        string sConta = sReg.Substring(58, 13).Trim();
                        string sNome = sReg.Substring(72, 30).Trim();
                        // The date is ddMMyyyy at index 143, and index 142 holds the flag that
                        // decides below whether return codes are decoded.
                        string sDataGeracao = sReg.Substring(143, 8).Trim();
                        sCom_RemessaRetorno = sReg.Substring(142, 1).Trim();
                        // The digits are rearranged as dd/MM/yyyy and parsed by Convert.ToDateTime
                        // under the current culture.
                        DateTime dData_Geracao = Convert.ToDateTime(sDataGeracao.Substring(0, 2) + "/" + sDataGeracao.Substring(2, 2) + "/" + sDataGeracao.Substring(4, 4));

                        dtHeader.Rows.Add(sConvenio, sAgencia, sConta, sNome, dData_Geracao, sCom_RemessaRetorno);
                        sCom_Convenio = sConvenio;
                    }
                    else if (sReg.Substring(7, 1).Trim() == "1")
                    {
                        string sConvenio = sReg.Substring(32, 20).Trim();
                        string sNome = sReg.Substring(72, 30).Trim();
                        string sCgc = sReg.Substring(18, 14).Trim();
                        string sAgencia = sReg.Substring(52, 6).Trim();
                        string sConta = sReg.Substring(58, 13).Trim();
                        // The payment type at index 11 is turned into a label for later A rows;
                        // codes other than 01, 03, 10 and 45 leave the previous label in place.
                        string sFormaPago = sReg.Substring(11, 2).Trim();

                        if (sFormaPago == "01")
                        {
                            sCom_TipoPagto = "C/C";
                        }
                        else if (sFormaPago == "03")
                        {
                            sCom_TipoPagto = "DOC/TED";
                        }
                        else if (sFormaPago == "10")
                        {
                            sCom_TipoPagto = "OP";
                        }
                        else if (sFormaPago == "45")
                        {
                            sCom_TipoPagto = "PIX";
                        }

                        // A lot row is added for the first lot after a file header, or when the
                        // agency or account differs from the previous lot, so only consecutive
                        // repeats are skipped.
                        if (sCom_CtaEmp == "") { dtLote.Rows.Add(sConvenio, sNome, sCgc, sAgencia, sConta); }
                        else
                        {
                            //Se for diferente de qualquer header grava
                            if (sCom_AgEmp != sAgencia || sCom_CtaEmp != sConta) { dtLote.Rows.Add(sConvenio, sNome, sCgc, sAgencia, sConta); }
                        }

                        if (sCom_AgEmp != sAgencia)
                        {
                            sCom_AgEmp = sAgencia;
                        }
                        if (sCom_CtaEmp != sConta)
                        {
                            sCom_CtaEmp = sConta;
                        }
                    }
                    else if (sReg.Substring(7, 1).Trim() == "3" && sReg.Substring(13, 1).Trim() == "A")
                    {
                        string sMsgRetorno = string.Empty;
                        string sNomeFunc = sReg.Substring(43, 30).Trim();
                        string sAgenciaFunc = sReg.Substring(23, 6).Trim();
                        string sContaFunc = sReg.Substring(29, 13).Trim();
                        string sDataPagto = sReg.Substring(93, 8).Trim();
                        string sValorStr = sReg.Substring(119, 15).Trim();
                        // Company (4 characters) and employee (6 characters) are read from the
                        // start of the 20-position company-use field that the writer fills at
                        // index 73.
                        string sEmpresa = sReg.Substring(73, 4).Trim();
                        string sFunc = sReg.Substring(77, 6).Trim();
                        // Up to five two-character return codes sit in the ten positions starting
                        // at index 230.
                        string sCodRetorno = sReg.Substring(230, 10).Trim();

                        DateTime dDataFunc = Convert.ToDateTime(sDataPagto.Substring(0, 2) + "/" + sDataPagto.Substring(2, 2) + "/" + sDataPagto.Substring(4, 4));

                        // A comma is inserted two places from the right, so "000000000150000"
                        // becomes "0000000001500,00" and parses as 1500,00 through
                        // Convert.ToDecimal under the current culture.
                        sValorStr = sValorStr.Insert(sValorStr.Length - 2, ",");
                        decimal dValorFunc = Convert.ToDecimal(sValorStr);

                        int iCont = 0;

                        // Codes are decoded only when the header flag is not "1"; files built by
                        // Montar_Arquivo_CredSalario_MultiPag carry "1" there, so their rows get
                        // empty occurrences.
                        if (sCom_RemessaRetorno != "1")
                        {
                            if (sCodRetorno.Length >= 2)
                            {
                                string sRet = "1";
                                // Reads the trimmed codes in pairs until the text is used up or a
                                // "@@" pair appears; "BDAG" yields the BD description, then " ; ",
                                // then the AG description.
                                while (sRet != "@@" && sRet != "")
                                {
                                    sRet = string.Empty;
                                    if ((sCodRetorno.Length - iCont) == 0)
                                    { sRet = "@@"; }
                                    else
                                    {
                                        sRet = sCodRetorno.Substring(iCont, 2);
                                        //CASO SEJA A PRIMEIRA OCORRENCIA DO ARQUIVO RECEBE A DESCRICAO
                                        //SENÃO SÓ CONCATENA
                                        if (sRet != "@@")
                                        {
                                            if (iCont == 0)
                                            { sMsgRetorno = sMsgRetorno + Retorna_Ocorrencias(sRet); }
                                            else
                                            { sMsgRetorno = sMsgRetorno + " ; " + Retorna_Ocorrencias(sRet); }//DELIMITOR DOS CODIGOS RETORNOS;
                                        }
                                        iCont = iCont + 2;
                                    }
                                }
                            }
                            dtSegm.Rows.Add(sCom_Convenio, sCom_AgEmp, sCom_CtaEmp, sCom_TipoPagto, sNomeFunc, sAgenciaFunc, sContaFunc, dDataFunc, dValorFunc, sEmpresa, sFunc, sMsgRetorno);
                        }
                        else
                        {
                            dtSegm.Rows.Add(sCom_Convenio, sCom_AgEmp, sCom_CtaEmp, sCom_TipoPagto, sNomeFunc, sAgenciaFunc, sContaFunc, dDataFunc, dValorFunc, sEmpresa, sFunc, "");
                        }

                        // A company code is added to the empresa table only the first time it
                        // appears.
                        if (dtEmpresa.Select("CODIGO = '" + sEmpresa + "'").Length == 0)
                        {
                            dtEmpresa.Rows.Add(sEmpresa);
                        }
                    }

                }

                // Tables are added in the order header, header_lote, segmento, empresa, so callers
                // can use either the index or the name.
                Ds.Tables.Add(dtHeader);
                Ds.Tables.Add(dtLote);
                Ds.Tables.Add(dtSegm);
                Ds.Tables.Add(dtEmpresa);

                return Ds;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                // Closing the StreamReader also closes the stream passed in; setting Ds to null
                // does not affect the DataSet already chosen as the return value.
                oArq.Close();
                Ds = null;
            }
        }

        /// <summary>
        /// Maps a two-character return code to its Portuguese description; any code not listed,
        /// including an empty one, returns an empty string, which LerArquivo_CredSalario still
        /// joins into the message.
        /// </summary>
        private string Retorna_Ocorrencias(string sCod)
        {
            //Código de movimento
            if (sCod == "00") { return "Crédito ou Débito Efetivado"; }
            else if (sCod == "01") { return "Insuficiência de Fundos - Débito Não Efetuado"; }
            else if (sCod == "02") { return "Crédito ou Débito Cancelado pelo Pagador/Credor"; }
            else if (sCod == "03") { return "Débito Autorizado pela Agência - Efetuado"; }

            //Erros de aceitação do lote
            if (sCod == "AA") { return "Controle Inválido"; }
            else if (sCod == "AB") { return "Tipo de Operação Inválido"; }
            else if (sCod == "AC") { return "Tipo de Serviço Inválido"; }
            else if (sCod == "AD") { return "Forma de Lançamento Inválida"; }
            else if (sCod == "AE") { return "Tipo/Número de Inscrição Inválido"; }
            else if (sCod == "AF") { return "Código de Convênio Inválido"; }
            else if (sCod == "AG") { return "Agência/Conta Corrente/DV Inválido"; }
            else if (sCod == "AH") { return "Nº Seqüencial do Registro no Lote Inválido"; }
            else if (sCod == "AI") { return "Código de Segmento de Detalhe Inválido"; }
            else if (sCod == "AJ") { return "Tipo de Movimento Inválido"; }
            else if (sCod == "AK") { return "Código da Câmara de Compensação do Banco Favorecido/Depositário Inválido"; }
            else if (sCod == "AL") { return "Código do Banco Favorecido ou Depositário Inválido"; }
            else if (sCod == "AM") { return "Agência Mantenedora da Conta Corrente do Favorecido Inválida"; }
            else if (sCod == "AN") { return "Conta Corrente/DV do Favorecido Inválido"; }
            else if (sCod == "AO") { return "Nome do Favorecido Não Informado"; }
            else if (sCod == "AP") { return "Data Lançamento Inválido"; }
            else if (sCod == "AQ") { return "Tipo/Quantidade da Moeda Inválido"; }
            else if (sCod == "AR") { return "Valor do Lançamento Inválido"; }
            else if (sCod == "AS") { return "Aviso ao Favorecido - Identificação Inválida"; }
            else if (sCod == "AT") { return "Tipo/Número de Inscrição do Favorecido Inválido"; }
            else if (sCod == "AU") { return "Logradouro do Favorecido Não Informado"; }
            else if (sCod == "AV") { return "Nº do Local do Favorecido Não Informado"; }
            else if (sCod == "AW") { return "Cidade do Favorecido Não Informada"; }
            else if (sCod == "AX") { return "CEP/Complemento do Favorecido Inválido"; }
            else if (sCod == "AY") { return "Sigla do Estado do Favorecido Inválida"; }
            else if (sCod == "AZ") { return "Código/Nome do Banco Depositário Inválido"; }
            else if (sCod == "BA") { return "Código/Nome da Agência Depositária Não Informado"; }
            else if (sCod == "BB") { return "Seu Número Inválido"; }
            else if (sCod == "BC") { return "Nosso Número Inválido"; }
            else if (sCod == "BD") { return "Inclusão Efetuada com Sucesso"; }
            else if (sCod == "BE") { return "Alteração Efetuada com Sucesso"; }
            else if (sCod == "BF") { return "Exclusão Efetuada com Sucesso"; }
            else if (sCod == "BG") { return "Agência/Conta Impedida Legalmente"; }
            else if (sCod == "BH") { return "Empresa não pagou salário"; }
            else if (sCod == "BI") { return "Falecimento do mutuário"; }
            else if (sCod == "BJ") { return "Empresa não enviou remessa do mutuário"; }
            else if (sCod == "BK") { return "Empresa não enviou remessa no vencimento"; }
            else if (sCod == "BL") { return "Valor da parcela inválida"; }
            else if (sCod == "BM") { return "Identificação do contrato inválida"; }
            else if (sCod == "BN") { return "Operação de Consignação Incluída com Sucesso"; }
            else if (sCod == "BO") { return "Operação de Consignação Alterada com Sucesso"; }
            else if (sCod == "BP") { return "Operação de Consignação Excluída com Sucesso"; }
            else if (sCod == "BQ") { return "Operação de Consignação Liquidada com Sucesso"; }
            
            //Erros nos campos de cod barras
            if (sCod == "CA") { return "Código de Barras - Código do Banco Inválido"; }
            else if (sCod == "CB") { return "Código de Barras - Código da Moeda Inválido"; }
            else if (sCod == "CC") { return "Código de Barras - Dígito Verificador Geral Inválido"; }
            else if (sCod == "CD") { return "Código de Barras - Valor do Título Inválido"; }
            else if (sCod == "CE") { return "Código de Barras -  Campo Livre Inválido"; }
            else if (sCod == "CF") { return "Valor do Documento Inválido"; }
            else if (sCod == "CG") { return "Valor do Abatimento Inválido"; }
            else if (sCod == "CH") { return "Valor do Desconto Inválido"; }
            else if (sCod == "CI") { return "Valor de Mora Inválido"; }
            else if (sCod == "CJ") { return "Valor da Multa Inválido"; }
            else if (sCod == "CK") { return "Valor do IR Inválido"; }
            else if (sCod == "CL") { return "Valor do ISS Inválido"; }
            else if (sCod == "CM") { return "Valor do IOF Inválido"; }
            else if (sCod == "CN") { return "Valor de Outras Deduções Inválido"; }
            else if (sCod == "CO") { return "Valor de Outros Acréscimos Inválido"; }
            else if (sCod == "CP") { return "Valor do INSS Inválido"; }

            //Erros no header de arquivo ou no header de lote
            if (sCod == "HA") { return "Lote Não Aceito"; }
            else if (sCod == "HB") { return "Inscrição da Empresa Inválida para o Contrato"; }
            else if (sCod == "HC") { return "Convênio com a Empresa Inexistente/Inválido para o Contrato"; }
            else if (sCod == "HD") { return "Agência/Conta Corrente da Empresa Inexistente/Inválido para o Contrato"; }
            else if (sCod == "HE") { return "Tipo de Serviço Inválido para o Contrato"; }
            else if (sCod == "HF") { return "Conta Corrente da Empresa com Saldo Insuficiente"; }
            else if (sCod == "HG") { return "Lote de Serviço Fora de Seqüência"; }
            else if (sCod == "HH") { return "Lote de Serviço Inválido"; }
            else if (sCod == "HI") { return "Arquivo não aceito"; }
            else if (sCod == "HJ") { return "Tipo de Registro Inválido"; }
            else if (sCod == "HK") { return "Código Remessa / Retorno Inválido"; }
            else if (sCod == "HL") { return "Versão de layout inválida"; }
            else if (sCod == "HM") { return "Mutuário não identificado"; }
            else if (sCod == "HN") { return "Tipo do beneficio não permite empréstimo"; }
            else if (sCod == "HO") { return "Beneficio cessado/suspenso"; }
            else if (sCod == "HP") { return "Beneficio possui representante legal"; }
            else if (sCod == "HQ") { return "Beneficio é do tipo PA (Pensão alimentícia)"; }
            else if (sCod == "HR") { return "Quantidade de contratos permitida excedida"; }
            else if (sCod == "HS") { return "Beneficio não pertence ao Banco informado"; }
            else if (sCod == "HT") { return "Início do desconto informado já ultrapassado"; }
            else if (sCod == "HU") { return "Número da parcela inválida"; }
            else if (sCod == "HV") { return "Quantidade de parcela inválida"; }
            else if (sCod == "HW") { return "Margem consignável excedida para o mutuário dentro do prazo do contrato"; }
            else if (sCod == "HX") { return "Empréstimo já cadastrado"; }
            else if (sCod == "HY") { return "Empréstimo inexistente"; }
            else if (sCod == "HZ") { return "Empréstimo já encerrado"; }
            else if (sCod == "H1") { return "Arquivo sem Trailler"; }
            else if (sCod == "H2") { return "Mutuário sem crédito na competência"; }
            else if (sCod == "H3") { return "Não descontado – outros motivos"; }
            else if (sCod == "H4") { return "Retorno de Crédito não pago"; }
            else if (sCod == "H5") { return "Cancelamento de empréstimo retroativo"; }
            else if (sCod == "H6") { return "Outros Motivos de Glosa"; }
            else if (sCod == "H7") { return "Margem consignável excedida para o mutuário acima do prazo do contrato"; }
            else if (sCod == "H8") { return "Mutuário desligado do empregador"; }
            else if (sCod == "H9") { return "Mutuário afastado por licença"; }
            else if (sCod == "TA") { return "Lote Não Aceito - Totais do Lote com Diferença"; }

            //Outros
            if (sCod == "YA") { return "Título Não Encontrado"; }
            else if (sCod == "YB") { return "Identificador Registro Opcional Inválido"; }
            else if (sCod == "YC") { return "Código Padrão Inválido"; }
            else if (sCod == "YD") { return "Código de Ocorrência Inválido"; }
            else if (sCod == "YE") { return "Complemento de Ocorrência Inválido"; }
            else if (sCod == "YF") { return "Alegação já Informada"; }

            //Agências
            if (sCod == "ZA") { return "Agência / Conta do Favorecido Substituída"; }

            //Default
            else { return string.Empty; }
        }

        /// <summary>
        /// Returns true when the first line looks like a 200-position statement (text "04" at index
        /// 9 and "EXTRATO C/C" at index 11) or a 240-position file whose first line is type 0 and
        /// whose second line has "E" at index 8; otherwise it sets _ErroValidacaoRetorno and
        /// returns false.
        /// </summary>
        public bool ValidaArquivo_Conciliacao(Stream oArquivo)
        {
            try
            {
                // Rewinds the stream so the first line is read whatever the caller read before;
                // the reader is left open, so the stream stays usable.
                oArquivo.Position = 0;
                var oArq = new StreamReader(oArquivo);
                // An empty stream makes ReadLine return null, so the Length check throws and the
                // catch rethrows it as a plain Exception.
                var sReg = oArq.ReadLine();

                // The length of the first line alone picks the layout to check; any length other
                // than 200 or 240 is rejected.
                if (sReg.Length == 200)
                {
                    if (sReg.Substring(9, 2).Trim() != "04" || sReg.Substring(11, 15).Trim() != "EXTRATO C/C")
                    {
                        _ErroValidacaoRetorno = "O arquivo informado não é válido para conciliação bancária";
                        return false;
                    }
                }
                else if (sReg.Length == 240)
                {
                    if (sReg.Substring(7, 1).Trim() != "0")
                    {
                        _ErroValidacaoRetorno = "O arquivo informado não é válido para conciliação bancária";
                        return false;
                    }
                    else
                    {
                        // The 240 layout also needs a second line, read right after the header.
                        sReg = oArq.ReadLine();
                        if (sReg.Substring(8, 1).Trim() != "E")
                        {
                            _ErroValidacaoRetorno = "O arquivo informado não é válido para conciliação bancária";
                            return false;
                        }
                    }
                }
                else
                {
                    _ErroValidacaoRetorno = "O arquivo informado não é válido para conciliação bancária";
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Routes to the 200- or 240-position statement reader based on the record size supplied by
        /// the caller; any other size throws "Layout não configurado", and the catch rethrows it
        /// with the same message.
        /// </summary>
        public DataSet LerArquivo_Conciliacao(Stream Arquivo, int Tam_Reg)
        {
            try
            {
                if (Tam_Reg == 200) { return LerArquivo_Conciliacao_200(Arquivo); }
                else if (Tam_Reg == 240) { return LerArquivo_Conciliacao_240(Arquivo); }
                else { throw new Exception("Layout não configurado"); }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        #endregion
    }
}
