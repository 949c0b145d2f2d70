/*
 * Builds and parses fixed-width salary-credit files for bank code 341, where each record's type is
 * the eighth character. Montar_Arquivo_CredSalario walks four related DataSet tables: company
 * accounts, their batches, each batch's payments and each payment's Pix key rows. It nests file
 * header, batch headers, segment A and B details and trailers into one text and returns it as a
 * single generated file. Its output and counters live in the instance fields _Arquivo,
 * _ContadorLotes and _ContadorDetalhesLotes, which keep the last run's values afterwards.
 * LerArquivo_CredSalario reads header, batch header and segment A lines back into four tables at
 * the same character offsets the writer uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Data;
using Newtonsoft.Json;

namespace BancosTelmerix
{
    public partial class Itau : IBancos, IRemessaCobranca, ICobrancaPixQRCode
    {
        /// <summary>
        /// Writes one file header and file trailer pair per row of Tables[0]. _Arquivo is cleared
        /// only here, before the loop, so several company rows end up one after another in the same
        /// text. When no exception occurs, the returned list holds exactly one entry.
        /// </summary>
        public List<Arquivos_Gerados> Montar_Arquivo_CredSalario(DataSet oDs)
        {
            try
            {
                List<Arquivos_Gerados> lstArquivos = new List<Arquivos_Gerados>();
                _Arquivo = new StringBuilder(String.Empty);

                foreach (DataRow drHeader in oDs.Tables[0].Rows)
                {
                    string vazio = string.Empty;

                    // Contador counts every line written for this company, from its file header
                    // through its last batch trailer, and feeds the file trailer. _ContadorLotes
                    // restarts, so batch numbers begin at 0001 for each company.
                    int Contador = 0;
                    decimal vlrTotal = 0;
                    _ContadorLotes = 0;

                    string contaSalario = String.Empty;
                    contaSalario = drHeader["conta_salario"].ToString().Trim();

                    // HEADER DE ARQUIVO
                    _Arquivo.Append("341");
                    _Arquivo.Append("0000");
                    _Arquivo.Append("0");
                    _Arquivo.Append(vazio.PadRight(6, ' '));
                    _Arquivo.Append("080");
                    _Arquivo.Append(drHeader["tp_inscr"].ToString());
                    _Arquivo.Append(drHeader["cgc"].ToString().Trim().PadLeft(14, '0').Substring(0, 14));
                    _Arquivo.Append(vazio.PadRight(20, ' '));
                    _Arquivo.Append(Utility.SoNumeros(drHeader["agencia_salario"].ToString().Trim(), 5).PadLeft(5, '0').Substring(0, 5));  //AGENCIA
                    _Arquivo.Append(vazio.PadRight(1, ' '));    //DIGITO AGENCIA
                    // The stored account carries its check digit as the last character. That
                    // character is dropped for the account field and taken alone for the DV field
                    // two lines down. An empty account makes Substring(0, -1) throw, which the
                    // catch turns into a plain Exception.
                    _Arquivo.Append(Utility.SoNumeros(contaSalario.Substring(0, contaSalario.Length - 1), 12).PadLeft(12, '0').Substring(0, 12));  //CONTA
                    _Arquivo.Append(vazio.PadRight(1, ' '));    //DIGITO CONTA
                    // For the DV, dashes are removed and the text is zero-padded to 13, so index
                    // 12 is the last character. For example, "12345-6" becomes "123456", then
                    // "0000000123456", and index 12 gives "6".
                    _Arquivo.Append(Utility.SoNumeros(contaSalario.Replace("-", String.Empty).Trim().PadLeft(13, '0'), 13).Substring(12, 1));//DV
                    _Arquivo.Append(Utility.RetiraCaracteresEspeciais(drHeader["nome"].ToString().Trim().PadRight(30, ' ')).Substring(0, 30));
                    _Arquivo.Append("BANCO ITAU S/A".PadRight(30, ' '));
                    _Arquivo.Append(vazio.PadRight(10, ' '));   //USO EXCLUSIVO
                    _Arquivo.Append("1");   //ARQUIVO
                    // The date comes from the data_geracao column, while the time on the next line
                    // is the machine clock at generation.
                    _Arquivo.Append(Convert.ToDateTime(drHeader["data_geracao"]).ToString("ddMMyyyy"));
                    _Arquivo.Append(DateTime.Now.ToString("HHmmss"));
                    _Arquivo.Append("000000000");
                    _Arquivo.Append("00000");
                    _Arquivo.Append(vazio.PadRight(69, ' '));
                    _Arquivo.AppendLine();
                    Contador++;

                    // A company's batches are the Tables[1] rows whose agencia_lider and cc_lider
                    // equal this row's untrimmed agencia_salario and conta_salario values.
                    foreach (DataRow drLote in oDs.Tables[1].Select("agencia_lider = '" + drHeader["agencia_salario"].ToString() + "' and cc_lider = '" + drHeader["conta_salario"].ToString() + "'"))
                    {
                        _ContadorLotes++;

                        // contaSalario is reused: from here it holds the batch's own account, and
                        // inside the payment loop each payee's account, split the same way as in
                        // the file header.
                        contaSalario = drLote["conta_salario"].ToString().Trim();

                        // HEADER DE LOTE
                        _Arquivo.Append("341");
                        _Arquivo.Append(Convert.ToString(_ContadorLotes).PadLeft(4, '0'));
                        _Arquivo.Append("1");
                        _Arquivo.Append("C");
                        // Only tipo_pagto "01" yields "30"; every other type, including "45",
                        // yields "20".
                        _Arquivo.Append(drLote["tipo_pagto"].ToString() == "01" ? "30" : "20"); //pagamento de salario
                        _Arquivo.Append(drLote["tipo_pagto"].ToString());   //01-crédito conta corrente, 45 - chave pix
                        _Arquivo.Append("040"); //layout do lote
                        _Arquivo.Append(" ");
                        _Arquivo.Append(drLote["tp_inscr"].ToString()); //tipo de inscrição
                        _Arquivo.Append(drLote["cgc"].ToString().Trim().PadLeft(14, '0').Substring(0, 14)); //cgc/cnpj/cpf
                        _Arquivo.Append(vazio.PadRight(20, ' '));
                        _Arquivo.Append(Utility.SoNumeros(drLote["agencia_salario"].ToString().Trim(), 5).PadLeft(5, '0').Substring(0, 5));  //AGENCIA
                        _Arquivo.Append(vazio.PadRight(1, ' '));    //DIGITO AGENCIA
                        _Arquivo.Append(Utility.SoNumeros(contaSalario.Substring(0, contaSalario.Length - 1), 12).PadLeft(12, '0').Substring(0, 12));  //CONTA
                        _Arquivo.Append(vazio.PadRight(1, ' '));    //DIGITO CONTA
                        _Arquivo.Append(Utility.SoNumeros(contaSalario.Replace("-", String.Empty).Trim().PadLeft(13, '0'), 13).Substring(12, 1));//DV
                        _Arquivo.Append(Utility.RetiraCaracteresEspeciais(drLote["nome"].ToString().Trim().PadRight(30, ' ')).Substring(0, 30));
                        _Arquivo.Append(vazio.PadRight(30, ' '));
                        _Arquivo.Append(vazio.PadRight(10, ' '));   //USO EXCLUSIVO
                        _Arquivo.Append(Utility.RetiraCaracteresEspeciais(drLote["endereco"].ToString().Trim().PadRight(30, ' ')).Substring(0, 30));
                        _Arquivo.Append(Utility.SoNumeros(drLote["numero_ender"].ToString().Trim(), 5).PadLeft(5, '0').Substring(0, 5));
                        _Arquivo.Append(Utility.RetiraCaracteresEspeciais(drLote["complemento"].ToString().Trim().PadRight(15, ' ')).Substring(0, 15));
                        _Arquivo.Append(Utility.RetiraCaracteresEspeciais(drLote["cidade"].ToString().Trim().PadRight(20, ' ')).Substring(0, 20));
                        _Arquivo.Append(drLote["cep"].ToString().Trim().PadLeft(8, '0').Substring(0, 8));
                        _Arquivo.Append(drLote["estado"].ToString().Trim().PadRight(2, ' ').Substring(0, 2));
                        _Arquivo.Append(vazio.PadRight(8, ' '));
                        _Arquivo.Append(vazio.PadRight(10, ' '));
                        _Arquivo.AppendLine();
                        Contador++;

                        // A batch's payments are the Tables[2] rows matching the batch account and
                        // tipo_pagto, so each payment lands in the batch of its own type. The
                        // per-batch sequence and amount total restart here.
                        DataRow[] drelencados = oDs.Tables[2].Select("agencia_emp = '" + drLote["agencia_salario"].ToString() + "' and conta_emp = '" + drLote["conta_salario"].ToString() + "' and tipo_pagto = '" + drLote["tipo_pagto"].ToString() + "'");
                        _ContadorDetalhesLotes = 0;
                        vlrTotal = 0;

                        foreach (DataRow drs in drelencados)
                        {
                            _ContadorDetalhesLotes++;

                            contaSalario = drs["conta"].ToString().Trim();

                            //DETALHE TIPO 3 SEGMENTO A                      
                            _Arquivo.Append("341");
                            // Every detail repeats the batch number, and the next numeric field is
                            // its sequence inside the batch.
                            _Arquivo.Append(Convert.ToString(_ContadorLotes).PadLeft(4, '0').Substring(0, 4));
                            _Arquivo.Append("3");
                            _Arquivo.Append(Convert.ToString(_ContadorDetalhesLotes).PadLeft(5, '0').Substring(0, 5));
                            _Arquivo.Append("A");
                            _Arquivo.Append("000");
                            // "009" is written only when this payment's tipo_pagto is "45";
                            // otherwise "000".
                            _Arquivo.Append(drs["tipo_pagto"].ToString() == "45" ? "009" : "000");
                            _Arquivo.Append(Utility.SoNumeros(drs["banco_destino"].ToString().Trim(), 3).PadLeft(3, '0').Substring(0, 3));
                            _Arquivo.Append(Utility.SoNumeros(drs["agencia"].ToString().Trim(), 5).PadLeft(5, '0').Substring(0, 5));
                            _Arquivo.Append(vazio.PadRight(1, ' '));
                            _Arquivo.Append(Utility.SoNumeros(contaSalario.Substring(0, contaSalario.Length - 1), 12).PadLeft(12, '0').Substring(0, 12));
                            _Arquivo.Append(vazio.PadRight(1, ' '));
                            _Arquivo.Append(Utility.SoNumeros(contaSalario.Replace("-", String.Empty).Trim().PadLeft(13, '0'), 13).Substring(12, 1));//DV
                            _Arquivo.Append(Utility.RetiraCaracteresEspeciais(drs["nome"].ToString().Trim().PadRight(30, ' ')).Substring(0, 30));

                            // uso_empresa is written as-is, cut or space-padded to 20.
                            // LerArquivo_CredSalario reads its first 4 characters as the company
                            // code and the next 6 as the employee code.
                            _Arquivo.Append(drs["uso_empresa"].ToString().Trim().PadRight(20, ' ').Substring(0, 20));
                            _Arquivo.Append(Convert.ToDateTime(drs["data_credito"]).ToString("ddMMyyyy"));
                            _Arquivo.Append("REA");
                            _Arquivo.Append("00000000");
                            // Padded to two characters but not cut, so a longer value would shift
                            // every field after it.
                            _Arquivo.Append(drs["ident_transferencia"].ToString().PadLeft(2, '0'));
                            _Arquivo.Append("00000");
                            // The amount is the value's text with the comma removed, so it relies
                            // on the current culture printing a comma decimal separator. For
                            // example, "1500,00" becomes "150000", padded to "000000000150000".
                            _Arquivo.Append(drs["valor"].ToString().Replace(",", String.Empty).PadLeft(15, '0').Substring(0, 15));
                            _Arquivo.Append(vazio.PadLeft(15, ' '));
                            _Arquivo.Append(vazio.PadLeft(5, ' '));
                            _Arquivo.Append("0".PadLeft(8, '0'));
                            _Arquivo.Append("0".PadLeft(15, '0'));
                            _Arquivo.Append(vazio.PadLeft(18, ' '));
                            _Arquivo.Append(vazio.PadLeft(2, ' '));
                            _Arquivo.Append("0".PadLeft(6, '0'));
                            _Arquivo.Append(drs["cpf"].ToString().Trim().PadLeft(14, '0').Substring(0, 14));
                            _Arquivo.Append(drs["finalidade_doc"].ToString().Trim().PadLeft(2, ' '));
                            _Arquivo.Append(drs["finalidade_ted"].ToString().Trim().PadLeft(5, ' '));
                            _Arquivo.Append(vazio.PadLeft(5, ' '));
                            _Arquivo.Append("0");
                            _Arquivo.Append(vazio.PadLeft(10, ' '));

                            _Arquivo.AppendLine();

                            // Only segment A amounts enter the batch total. Convert.ToDecimal
                            // parses the text with the current culture, matching how the field
                            // above was printed.
                            vlrTotal = vlrTotal + (Convert.ToDecimal(drs["valor"].ToString()));
                            Contador++;

                            //DETALHE TIPO 3 SEGMENTO B   
                            DataRow[] dr_Pix = oDs.Tables[3].Select("tipo_pagto = '45' and agencia_emp = '" + drs["agencia_emp"].ToString() +
                                                  "' and conta_emp = '" + drs["conta_emp"].ToString() + "' and tipo_pagto = '" + drs["tipo_pagto"].ToString() +
                                                  "' and empresa = '" + drs["empresa"].ToString() + "' and funcionario = '" + drs["funcionario"].ToString() + "'");
                            // Each B row for this employee takes the next sequence number, so the
                            // batch trailer counts every one of them.
                            foreach (DataRow drp in dr_Pix)
                            {
                                // Rows reach this loop only for Pix payments: the filter demands
                                // tipo_pagto "45" and also the A row's own tipo_pagto, plus the
                                // same company account, empresa and funcionario.
                                _ContadorDetalhesLotes++;
                                //DETALHE TIPO 3 SEGMENTO B    
                                _Arquivo.Append("341");
                                _Arquivo.Append(Convert.ToString(_ContadorLotes).PadLeft(4, '0').Substring(0, 4));
                                _Arquivo.Append("3");
                                _Arquivo.Append(Convert.ToString(_ContadorDetalhesLotes).PadLeft(5, '0').Substring(0, 5));
                                _Arquivo.Append("B");
                                // The key type is zero-padded to two characters, so "1" is written
                                // as "01".
                                _Arquivo.Append(drp["tipo_chave_pix"].ToString().Trim().PadLeft(2, '0'));
                                _Arquivo.Append(" "); //USO EXCLUSIVO
                                _Arquivo.Append("1");
                                _Arquivo.Append(drp["cpf"].ToString().Trim().PadLeft(14, '0').Substring(0, 14));
                                _Arquivo.Append(vazio.PadLeft(30, ' '));
                                _Arquivo.Append(vazio.PadLeft(65, '0'));
                                // The key is space-padded to 100 characters but not cut, so a
                                // longer key lengthens the line.
                                _Arquivo.Append(drp["chave_pix"].ToString().Trim().PadRight(100, ' '));
                                _Arquivo.Append(vazio.PadLeft(3, ' '));
                                _Arquivo.Append(vazio.PadLeft(10, ' '));
                                _Arquivo.AppendLine();
                                Contador++;
                            }

                        }

                        // TRAILER DE LOTE
                        _Arquivo.Append("341");
                        _Arquivo.Append(Convert.ToString(_ContadorLotes).PadLeft(4, '0').Substring(0, 4));
                        _Arquivo.Append("5");
                        _Arquivo.Append(vazio.PadLeft(9, ' '));
                        // The record count covers the details (A and B) plus the batch header and
                        // this trailer. For example, 3 A rows and 1 B row give 4 + 2, written as
                        // "000006".
                        _Arquivo.Append(Convert.ToString(_ContadorDetalhesLotes + 2).PadLeft(6, '0').Substring(0, 6));
                        // The total is formatted the same way as the amounts: 1500,00 + 1500,00 =
                        // 3000,00, written as "300000" zero-padded to 18 characters.
                        _Arquivo.Append(vlrTotal.ToString().Replace(",", String.Empty).PadLeft(18, '0').Substring(0, 18));
                        _Arquivo.Append("0".PadLeft(18, '0'));
                        _Arquivo.Append(" ".PadLeft(171, ' '));
                        _Arquivo.Append(" ".PadLeft(10, ' '));
                        _Arquivo.AppendLine();
                        Contador++;
                    }

                    // TRAILER DE ARQUIVO
                    _Arquivo.Append("341");
                    _Arquivo.Append("9999");
                    _Arquivo.Append("9");
                    _Arquivo.Append(vazio.PadLeft(9, ' '));
                    // The number of batches written for this company, which is zero if no
                    // Tables[1] row matched.
                    _Arquivo.Append(Convert.ToString(_ContadorLotes).PadLeft(6, '0').Substring(0, 6));
                    // Contador + 1 includes this trailer itself. For example, one batch with two A
                    // rows counts 1 file header + 1 batch header + 2 details + 1 batch trailer =
                    // 5, written as "000006".
                    _Arquivo.Append(Convert.ToString(Contador + 1).PadLeft(6, '0').Substring(0, 6));
                    _Arquivo.Append(vazio.PadLeft(211, ' '));
                    _Arquivo.AppendLine();
                }

                // The file name is "F341" plus Utility.NumeroRandom(4), left-padded with zeros to
                // at least four characters, then ".txt".
                lstArquivos.Add(new Arquivos_Gerados(1, "F341" + Utility.NumeroRandom(4).ToString().PadLeft(4, '0') + ".txt", _Arquivo.ToString()));
                return lstArquivos;
            }
            catch (Exception e)
            {
                // Only the message is kept; the original exception type and stack trace are not
                // passed on.
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Reads the layout written by Montar_Arquivo_CredSalario into tables named header,
        /// header_lote, segmento and empresa. Lines are classified by the character at index 7: "0"
        /// is a file header, "1" a batch header, and "3" with "A" at index 13 a segment A. Every
        /// other line, such as B segments and trailers, is skipped. A line shorter than an offset
        /// it reads makes Substring throw.
        /// </summary>
        public DataSet LerArquivo_CredSalario(Stream Arquivo)
        {
            StreamReader oArquivo = null;
            DataSet dsRetorno;
            try
            {
                // These locals carry state from a header line to the lines after it: the current
                // file key, its "1" flag, the current batch account and the payment type text.
                string numero_empresa = string.Empty;
                string remessa_retorno = string.Empty;
                string empresa_emp = string.Empty;
                string empresa_cnpj = string.Empty;
                string tp_pagto = string.Empty;
                int cont_arq = 0;
                dsRetorno = new DataSet();
                DataTable dtHeader = new DataTable();
                dtHeader.TableName = "header";
                dtHeader.Columns.Add("CONVENIO");
                dtHeader.Columns.Add("AGENCIA");
                dtHeader.Columns.Add("CONTA");
                dtHeader.Columns.Add("NOME");
                // DATA_GERACAO and, below, DATA_PAGTO and VALOR are typed; every other column
                // holds strings.
                dtHeader.Columns.Add("DATA_GERACAO", Type.GetType("System.DateTime"));
                dtHeader.Columns.Add("REMESSA_RETORNO");

                DataTable dtHeaderLote = new DataTable();
                dtHeaderLote.TableName = "header_lote";
                dtHeaderLote.Columns.Add("CONVENIO");
                dtHeaderLote.Columns.Add("NOME");
                dtHeaderLote.Columns.Add("CGC");
                dtHeaderLote.Columns.Add("AGENCIA");
                dtHeaderLote.Columns.Add("CONTA");

                DataTable dtSegmento = new DataTable();
                dtSegmento.TableName = "segmento";
                dtSegmento.Columns.Add("CONVENIO");
                dtSegmento.Columns.Add("AGENCIA_EMPRE");
                dtSegmento.Columns.Add("CONTA_EMPRE");
                dtSegmento.Columns.Add("FORMA_PAGTO");
                dtSegmento.Columns.Add("NOME");
                dtSegmento.Columns.Add("AGENCIA");
                dtSegmento.Columns.Add("CONTA");
                dtSegmento.Columns.Add("DATA_PAGTO", Type.GetType("System.DateTime"));
                dtSegmento.Columns.Add("VALOR", Type.GetType("System.Decimal"));
                dtSegmento.Columns.Add("EMPRESA");
                dtSegmento.Columns.Add("FUNC");
                dtSegmento.Columns.Add("OCORRENCIAS");


                DataTable dtEmp = new DataTable();
                dtEmp.TableName = "empresa";
                dtEmp.Columns.Add("CODIGO");
                dtEmp.Columns.Add("NOME");

                oArquivo = new StreamReader(Arquivo);
                while (!oArquivo.EndOfStream)
                {
                    string linha = oArquivo.ReadLine();

                    // Index 7 is the record type position the writer fills after the 3-character
                    // bank code and the 4-character batch number.
                    if (linha.Substring(7, 1).Trim() == "0") //HEADER DE ARQUIVO
                    {
                        // Each file header starts a new key, ITAU_1, ITAU_2 and so on, stored as
                        // CONVENIO on every row that follows. Clearing empresa_cnpj makes the next
                        // batch always add a header_lote row.
                        cont_arq++;
                        empresa_cnpj = string.Empty;
                        string _convenio = "ITAU_" + cont_arq.ToString();
                        string _agencia = linha.Substring(52, 6).Trim();
                        // The 14 characters cover the account, the blank digit column and the DV,
                        // and spaces become dashes. For example, "000000012345 6" becomes
                        // "000000012345-6". The agency read above likewise includes its blank
                        // digit column before trimming.
                        string _conta = linha.Substring(58, 14).Trim().Replace(" ", "-");
                        string _nome = linha.Substring(72, 30).Trim();
                        string _data = linha.Substring(143, 8).Trim();
                        // Index 142 is the character the writer sets to "1"; it later decides
                        // whether occurrence codes are decoded.
                        remessa_retorno = linha.Substring(142, 1).Trim();
                        // The date is rebuilt as dd/MM/yyyy text and parsed by Convert.ToDateTime
                        // with the current culture, so the day-month order depends on that
                        // culture.
                        DateTime data = Convert.ToDateTime(_data.Substring(0, 2) + '/' + _data.Substring(2, 2) + '/' + _data.Substring(4, 4));
                        dtHeader.Rows.Add(_convenio, _agencia, _conta, _nome, data, remessa_retorno);

                        numero_empresa = _convenio;
                    }
                    else if (linha.Substring(7, 1).Trim() == "1")  // HEADER DE LOTE
                    {
                        string _nome = linha.Substring(72, 30).Trim();
                        string _cgc = linha.Substring(18, 14).Trim();
                        string _agencia = linha.Substring(52, 6).Trim();
                        string _conta = linha.Substring(58, 14).Trim().Replace(" ", "-");
                        string tipo_pagto = linha.Substring(11, 2).Trim();
                        string uso_exclusivo_lote = linha.Substring(230, 10).Trim();

                        // A code not listed here leaves tp_pagto as the previous batch set it, or
                        // empty before any batch.
                        if (tipo_pagto == "01")
                        {
                            tp_pagto = "C/C";
                        }
                        else if (tipo_pagto == "03")
                        {
                            tp_pagto = "DOC";
                        }
                        else if (tipo_pagto == "07")
                        {
                            tp_pagto = "TED";
                        }
                        else if (tipo_pagto == "10")
                        {
                            tp_pagto = "OP";
                        }
                        else if (tipo_pagto == "45")
                        {
                            tp_pagto = "PIX";
                        }


                        // A header_lote row is added for the first batch after a file header, or
                        // when agency or account differs from the previous batch. Consecutive
                        // batches of one account, such as an 01 batch followed by a 45 batch, give
                        // a single row.
                        if (empresa_cnpj == "")
                        {

                            dtHeaderLote.Rows.Add(numero_empresa, _nome, _cgc, _agencia, _conta);
                        }
                        else
                        {
                            if ((empresa_emp != _agencia) || (empresa_cnpj != _conta))
                            {
                                dtHeaderLote.Rows.Add(numero_empresa, _nome, _cgc, _agencia, _conta);
                            }
                        }

                        // The current batch account is remembered here; following segment rows
                        // store it as AGENCIA_EMPRE and CONTA_EMPRE.
                        if (empresa_emp != _agencia)
                        {
                            empresa_emp = _agencia;
                        }

                        if (empresa_cnpj != _conta)
                        {
                            empresa_cnpj = _conta;
                        }

                    }
                    else if (linha.Substring(7, 1).Trim() == "3" && linha.Substring(13, 1).Trim() == "A")  //SEGMENTO A
                    {
                        string ocorrencias = string.Empty;
                        string nome = linha.Substring(43, 30).Trim();
                        string agencia = linha.Substring(23, 6).Trim();
                        string conta = linha.Substring(29, 14).Trim().Replace(" ", "-");
                        string data_pagto = linha.Substring(93, 8).Trim();
                        string valor = linha.Substring(119, 15).Trim();
                        // Company and employee codes come from the first 10 characters of the
                        // field the writer fills from uso_empresa.
                        string empresa = linha.Substring(73, 4).Trim();
                        string func = linha.Substring(77, 6).Trim();
                        string uso_exclusivo = linha.Substring(230, 10).Trim();

                        DateTime data = Convert.ToDateTime(data_pagto.Substring(0, 2) + '/' + data_pagto.Substring(2, 2) + '/' + data_pagto.Substring(4, 4));

                        // The 15 digits carry two implied decimals. For example, "000000000150000"
                        // becomes "0000000001500,00", which Convert.ToDecimal reads as 1500.00
                        // under a culture using a comma separator.
                        valor = valor.Insert(valor.Length - 2, ",");
                        decimal vlr = Convert.ToDecimal(valor);

                        int i = 0;

                        // Codes are decoded only when the file header's flag is not "1". Files
                        // written by Montar_Arquivo_CredSalario carry "1", so their rows get an
                        // empty OCORRENCIAS.
                        if (remessa_retorno != "1")
                        {
                            if (uso_exclusivo.Length >= 2)
                            {
                                // codigo starts as "1" only to enter the loop. The field is read
                                // in 2-character codes until "@@" or its end. For example, "AABB"
                                // reads "AA" at i=0 and "BB" at i=2, joined as the two
                                // Retorna_Ocorrencias texts with " ; ". At i=4 the length is
                                // reached and the loop stops.
                                String codigo = "1";
                                while (codigo != "@@" && codigo != "")
                                {
                                    codigo = String.Empty;
                                    if (uso_exclusivo.Length - i == 0)
                                        codigo = "@@";
                                    else
                                    {
                                        codigo = uso_exclusivo.Substring(i, 2);
                                        if (codigo != "@@")
                                        {
                                            if (i == 0)
                                            {
                                                ocorrencias = ocorrencias + Retorna_Ocorrencias(codigo);
                                            }
                                            else
                                            {
                                                ocorrencias = ocorrencias + " ; " + Retorna_Ocorrencias(codigo);
                                            }
                                        }
                                        i = i + 2;
                                    }
                                }
                            }
                            dtSegmento.Rows.Add(numero_empresa, empresa_emp, empresa_cnpj, tp_pagto, nome, agencia, conta, data, vlr, empresa, func, ocorrencias);
                        }
                        else
                        {
                            dtSegmento.Rows.Add(numero_empresa, empresa_emp, empresa_cnpj, tp_pagto, nome, agencia, conta, data, vlr, empresa, func, "");
                        }

                        // dtEmp keeps one row per distinct company code, with NOME left unset.
                        if (dtEmp.Select("CODIGO = '" + empresa + "'").Length == 0)
                        {
                            dtEmp.Rows.Add(empresa);
                        }
                    }
                }

                // Tables are added in a fixed order, so callers can also reach them by index 0 to
                // 3.
                dsRetorno.Tables.Add(dtHeader);
                dsRetorno.Tables.Add(dtHeaderLote);
                dsRetorno.Tables.Add(dtSegmento);
                dsRetorno.Tables.Add(dtEmp);
                return dsRetorno;
            }
            catch (Exception erro)
            {
                throw new Exception(erro.Message);
            }
            finally
            {
                // Closing the reader also closes the stream passed in. Setting dsRetorno to null
                // here does not affect the caller, because the return value was already taken.
                oArquivo.Close();
                dsRetorno = null;
            }
        }


    }
}
