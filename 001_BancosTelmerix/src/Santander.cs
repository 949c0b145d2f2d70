/*
 * Builds Santander salary-credit remittance files from a DataSet and reads such files back into
 * tables. Each record sits at fixed character positions, with header, batch header, detail and
 * trailer records. Montar_Arquivo_CredSalario takes four related tables. Each row of the first
 * becomes one file, its matching rows in the second become batches, rows in the third become A
 * detail records, and rows in the fourth become B records under each A record. Record counts and
 * value sums are kept in local counters while the text grows in the shared _Arquivo builder, which
 * is replaced for every file. LerArquivo_CredSalario walks the lines of a file, reads fields at
 * the same positions the writer uses, and fills four tables: file headers, batch headers, A
 * records and distinct company-use codes.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Data;
using System.IO;

namespace BancosTelmerix
{
    public partial class Santander : IBancos, IRemessaCobranca, ICobrancaOnline
    {
        #region Instanciação Objetos Globais
        /// <summary>
        /// Builder for the file Montar_Arquivo_CredSalario is assembling; it is replaced at the
        /// start of each file, so its content belongs only to the file currently being built.
        /// </summary>
        private StringBuilder _Arquivo;
        /// <summary>
        /// Set to 33 by the constructor and exposed read-only through Codigo_Banco.
        /// </summary>
        private int _Codigo_Banco;
        private DateTime _Data_Arquivo;
        private int _Tamanho_Linha;
        private int _Tipo_Arquivo_Retorno; //0: Retorno de Cobrança 1: Retorno de Crédito de Salário
        private DataSet _oDs;
        private string _Nome_Banco = String.Empty;
        private string _ErroValidacaoRetorno = String.Empty;
        private DateTime _Data_Credito;
        private DataSet _odsBaixa;
        private DataSet _odsRemessaCobranca;
        private StringBuilder _oRemessaCobranca;
        private int _SequencialCobranca;
        private int _idRemessa;
        private DataRow _drCobranca;
        private SortedList<string, TransacoesRetornoCobranca> _ResProc;
        private string _co_cod_erro;
        private string _cod_descr_erro;
        #endregion


        /// <summary>
        /// Fixes the bank number at 33 and the display name; the DataSet fields start as null and
        /// the DateTime fields at DateTime.MinValue until they are assigned.
        /// </summary>
        public Santander()
        {
            _Codigo_Banco = 33;
            _Nome_Banco = "Banco Santander";
        }

        #region Propriedades
        /// <summary>
        /// Codigo Banco
        /// </summary>
        public Int32 Codigo_Banco
        {
            get { return _Codigo_Banco; }
        }

        /// <summary>
        /// Data Gravação Arquivo
        /// </summary>
        public DateTime Data_Arquivo
        {
            get { return _Data_Arquivo; }
            set { _Data_Arquivo = value; }
        }

        /// <summary>
        /// Data de Crédito
        /// </summary>
        public DateTime Data_Credito
        {
            get { return _Data_Credito; }
            set { _Data_Credito = value; }
        }

        /// <summary>
        /// Tamanho Linha
        /// </summary>
        public int Tamanho_Linha
        {
            get { return _Tamanho_Linha; }
            set { _Tamanho_Linha = value; }
        }

        /// <summary>
        /// Nome do Banco
        /// </summary>
        public String Nome_Banco
        {
            get { return _Nome_Banco; }
        }

        /// <summary>
        /// Retorna Erro Validacao do Retorno
        /// </summary>
        public string ErroValidacaoRetorno
        {
            get { return _ErroValidacaoRetorno; }
        }

        /// <summary>
        /// Set DataSet de Baixa Automatica
        /// </summary>
        public DataSet odsBaixa
        {
            // Write-only: a DataSet can be handed in here, but this property gives no way to read
            // it back.
            set { _odsBaixa = value; }
        }

        /// <summary>
        /// Set Tipo do Arquivo de Retorno
        /// </summary>
        public int Tipo_Arquivo_Retorno
        {
            get { return _Tipo_Arquivo_Retorno; }
            set { _Tipo_Arquivo_Retorno = value; }
        }
        #endregion

        #region Montar Arquivo Credito Salario
        /// <summary>
        /// Montar Arquivo Credito Salario Santander
        /// </summary>
        /// <param name="oDs">DataSet a ser utilizado na montagem dos arquivos</param>
        /// <returns>Retorna uma List de string formatado com o arquivo</returns>
        public List<Arquivos_Gerados> Montar_Arquivo_CredSalario(DataSet oDs)
        {
            try
            {
                // Holds one entry per row of the first table; each entry carries the file number,
                // the generated file name and the full text.
                List<Arquivos_Gerados> list_arq = new List<Arquivos_Gerados>();
                string brancos = string.Empty;
                string finalidade_adicional = string.Empty;
                string tipo_forma = string.Empty;
                // Holds the file number read from the nro_arquivo column; it fills the header
                // sequence field and part of the file name.
                int convenio = 0;
                // Batch counter within the current file: reset after the file header, raised
                // before each batch header, written as the batch number of every record in that
                // batch and as the batch count in the file trailer.
                int log_ctpg = 0;
                // Sequence within the current batch; it starts at 1 for the first detail record
                // and is raised after each A and each B record.
                int log_ctsg = 1;
                // Counts the records written so far in the current file; the file trailer adds one
                // for itself.
                int log_total = 0;
                // Each row of the first table produces a separate file, and the counters are reset
                // here so no totals carry over from the previous file.
                foreach (DataRow dr in oDs.Tables[0].Rows)
                {
                    _Arquivo = new StringBuilder(string.Empty);
                    convenio = Convert.ToInt32(dr["nro_arquivo"].ToString());
                    log_total = 0;
                    log_ctsg = 1;
                    // The file row's payment form; it is used only in segment B, and only when the
                    // batch kind is not "20".
                    tipo_forma = dr["tipo_pagamento"].ToString();

                    #region Header Arquivo
                    // File header record: every field has a fixed width so the line keeps the
                    // layout's positions. The reader relies on them: convenio at 32, agency at 52,
                    // account at 58, name at 72, remessa/retorno code at 142 and date at 143.
                    _Arquivo.AppendFormat("{0}", "033");                                                                                 //CÓDIGO DO BANCO NA COMPENSAÇÃO                9(003)
                    _Arquivo.AppendFormat("{0}", "0000");                                                                                //LOTE                                          9(004)
                    _Arquivo.AppendFormat("{0}", "0");                                                                                  //TIPO DE REGISTRO                              9(001)
                    _Arquivo.AppendFormat("{0}", brancos.PadRight(9, ' '));                                                             //Brancos                                       X(009)
                    _Arquivo.AppendFormat("{0}", dr["tp_inscr"].ToString());                                                            // TIPO DE INSCRIÇÃO DA EMPRESA                 9(001)
                    _Arquivo.AppendFormat("{0}", dr["cgc"].ToString().Trim().PadLeft(14, '0').Substring(0, 14));                        // NÚMERO DE INSCRIÇÃO DA EMPRESA               9(014)
                    _Arquivo.AppendFormat("{0}", dr["convenio"].ToString().Trim().PadRight(20, ' '));                                   //CÓDIGO DO CONVÊNIO NO BANCO                   X(020)
                    // The agency text is passed through Utility.SoNumeros with 4, then left-padded
                    // with zeros to 5 and cut to 5, so a result of "1234" becomes "01234".
                    _Arquivo.AppendFormat("{0}", Utility.SoNumeros(dr["agencia_salario"].ToString().Trim(), 4).PadLeft(5, '0').Substring(0, 5));// AGÊNCIA MANTENEDORA DA CONTA                 9(005)
                    _Arquivo.AppendFormat("{0}", brancos.PadRight(1, ' '));                                                             // DÍGITO VERIFICADOR DA AG/CONTA               X(001)
                    // The account is handled the same way at width 13, so "123456" becomes
                    // "0000000123456".
                    _Arquivo.AppendFormat("{0}", Utility.SoNumeros(dr["conta_salario"].ToString().Trim(), 13).PadLeft(13, '0').Substring(0, 13));// NÚMERO DA CONTA CORRENTE                     9(013)
                    _Arquivo.AppendFormat("{0}", brancos.PadRight(1, ' '));                                                             // DÍGITO VERIFICADOR DA AG/CONTA               X(001)
                    // Special characters are removed before padding and before the cut to 30.
                    // Removing characters can shorten the text, so padding afterwards keeps at
                    // least 30 characters for the cut.
                    _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(dr["nome"].ToString().Trim()).PadRight(30, ' ').Substring(0, 30));//NOME DA EMPRESA                                   X(030)
                    _Arquivo.AppendFormat("{0}", "BANCO SANTANDER".PadRight(30, ' '));                                          //NOME DO BANCO                                 X(030) 
                    _Arquivo.AppendFormat("{0}", brancos.PadRight(10, ' '));                                                            //USO FEBRABAN                                  X(010)	
                    // The reader stores this "1" as REMESSA_RETORNO, and a file header carrying
                    // "1" makes the reader skip occurrence decoding for the A records that follow.
                    _Arquivo.AppendFormat("{0}", "1");                                                                                  //CÓDIGO REMESSA/RETORNO                        9(001)
                    // The date comes from the row but the time on the next line comes from the
                    // system clock, so the two fields can describe different moments.
                    _Arquivo.AppendFormat("{0}", Convert.ToDateTime(dr["data_geracao"]).ToString("ddMMyyyy"));                          //DATA DE GERAÇÃO DO ARQUIVO                    9(008)
                    _Arquivo.AppendFormat("{0}", DateTime.Now.ToString("HHmmss"));                                                      //HORA DE GERAÇÃO DO ARQUIVO                    9(006)
                    // The file number is zero-padded to six digits, e.g. 12 becomes "000012".
                    _Arquivo.AppendFormat("{0}", Convert.ToString(convenio).PadLeft(6, '0'));                                           //NÚMERO SEQUENCIAL DO ARQUIVO                  9(006)
                    _Arquivo.AppendFormat("{0}", "060");                                                                                //LAY-OUT DO ARQUIVO                            9(003)
                    _Arquivo.AppendFormat("{0}", "00000");                                                                              //DENSIDADE DE GRAVAÇÃO DO ARQUIVO              9(005)	
                    _Arquivo.AppendFormat("{0}", brancos.PadRight(20, ' '));                                                            //USO DO BANCO                                  X(020)			
                    _Arquivo.AppendFormat("{0}", "FOLHA DE PAGAMENTO".PadRight(20, ' '));                                       //USO DA EMPRESA                                X(020)			
                    _Arquivo.AppendFormat("{0}", brancos.PadRight(29, ' '));                                                            //USO FEBRABAN                                  X(029)
                    // Each record ends with AppendLine, which adds Environment.NewLine, so the
                    // line ending follows the platform the code runs on.
                    _Arquivo.AppendLine();
                    log_ctpg = 0;
                    log_total++;
                    #endregion

                    #region Header Lote
                    // Batches for this file are the second-table rows whose convenio equals the
                    // file row's convenio; the DataTable.Select filter is built by placing that
                    // value inside single quotes.
                    foreach (DataRow drA in oDs.Tables[1].Select("convenio = '" + dr["convenio"].ToString() + "'"))
                    {
                        // Sum of the A record values in this batch; it is written in the batch
                        // trailer.
                        decimal valor_total_pagamento = 0;

                        // Picks the batch kind written as TIPO DE COMPROMISSO. The convenio is
                        // space-padded to 20 and characters 8 to 11 are compared with "0049"; a
                        // match, or any payment type other than "01", gives "20", and only type
                        // "01" without that match gives "30". Example: convenio "12345678" has
                        // spaces at 8 to 11, so with type "01" the batch is "30".
                        if (drA["convenio"].ToString().Trim().PadRight(20, ' ').Substring(8, 4) == "0049" || drA["tipo_pagto"].ToString() != "01")
                        {
                            finalidade_adicional = "20";
                        }
                        else
                        {
                            finalidade_adicional = "30";
                        }

                        // The counter is raised before the header is written, so the first batch
                        // is numbered "0001".
                        log_ctpg++;
                        _Arquivo.AppendFormat("{0}", "033");                                                                                            //CÓDIGO DO BANCO NA COMPENSAÇÃO                9(003)
                        _Arquivo.AppendFormat("{0}", Convert.ToString(log_ctpg).PadLeft(4, '0'));                                                       //LOTE DE SERVIÇO                               9(004) 
                        _Arquivo.AppendFormat("{0}", "1");                                                                                              //TIPO DE REGISTRO                              9(001)
                        _Arquivo.AppendFormat("{0}", "C");                                                                                              //TIPO DE OPERAÇÃO                              X(001)
                        _Arquivo.AppendFormat("{0}", finalidade_adicional);                                                                             //TIPO DE COMPROMISSO                           9(002)
                        _Arquivo.AppendFormat("{0}", drA["tipo_pagto"].ToString());                                                                     //FINALIDADE DA TRANSAÇÃO                       9(002)
                        _Arquivo.AppendFormat("{0}", "031");                                                                                            // LAYOUT DO LOTE                               9(003)
                        _Arquivo.AppendFormat("{0}", " ");                                                                                              //USO EXCLUSIVO FEBRABAN/CNAB                   X(001)
                        _Arquivo.AppendFormat("{0}", drA["tp_inscr"].ToString());                                                                       //TIPO DE INSCRIÇÃO DA EMPRESA                  9(001)
                        _Arquivo.AppendFormat("{0}", drA["cgc"].ToString().Trim().PadLeft(14, '0').Substring(0, 14));                                  //NÚMERO DE INSCRIÇÃO DA EMPRESA                9(014)
                        _Arquivo.AppendFormat("{0}", drA["convenio"].ToString().Trim().PadRight(20, ' '));                                              //CÓDIGO DO CONVÊNIO NO BANCO                   X(020)
                        _Arquivo.AppendFormat("{0}", Utility.SoNumeros(drA["agencia_salario"].ToString().Trim(), 4).PadLeft(5, '0').Substring(0, 5));    //AGÊNCIA MANTENEDORA DA CONTA                  9(005)
                        _Arquivo.AppendFormat("{0}", brancos.PadRight(1, ' '));                                                                         //DÍGITO VERIFICADOR DA AG/CONTA                X(001)
                        _Arquivo.AppendFormat("{0}", Utility.SoNumeros(drA["conta_salario"].ToString().Trim(), 13).PadLeft(13, '0').Substring(0, 13)); // NÚMERO DA CONTA CORRENTE                     9(013)
                        _Arquivo.AppendFormat("{0}", " ");                                                                                              //DÍGITO VERIFICADOR DA AG/CONTA                X(001)
                        _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(drA["nome"].ToString().Trim().PadRight(30, ' ')).Substring(0, 30));//NOME DA EMPRESA                                   X(030)
                        _Arquivo.AppendFormat("{0}", brancos.PadRight(40, ' '));                                                                        //USO FEBRABAN/MENSAGEM 1                       X(040)
                        _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(drA["endereco"].ToString().Trim().PadRight(30, ' ')).Substring(0, 30));// NOME DA RUA                                  X(030)
                        // The street number is passed through Utility.SoNumeros with 5, then
                        // zero-padded on the left and cut to five characters.
                        string stunumero = drA["numero_ender"].ToString();
                        stunumero = Utility.SoNumeros(stunumero, 5);
                        _Arquivo.AppendFormat("{0}", stunumero.Trim().PadLeft(5, '0').Substring(0, 5));                                                 //NÚMERO DA RUA                                 9(005)
                        _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(drA["complemento"].ToString().Trim().PadRight(15, ' ')).Substring(0, 15));//COMPLEMENTO                              X(015)
                        _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(drA["cidade"].ToString().Trim().PadRight(20, ' ')).Substring(0, 20));//NOME DA CIDADE                               X(020)
                        // The CEP is zero-padded on the left and cut to 8, so "1310100" becomes
                        // "01310100".
                        _Arquivo.AppendFormat("{0}", drA["cep"].ToString().Trim().PadLeft(8, '0').Substring(0, 8));                                     //CEP COMPLETO                                  9(008)
                        _Arquivo.AppendFormat("{0}", drA["estado"].ToString().Trim().PadRight(2, ' ').Substring(0, 2));                                //ESTADO                                        X(002)
                        _Arquivo.AppendFormat("{0}", brancos.PadRight(8, ' '));                                                                         //USO EXCLUSIVO FEBRABAN/CNAB                   X(008)
                        _Arquivo.AppendFormat("{0}", brancos.PadRight(10, ' '));                                                                        //OCORRÊNCIAS/SALDO DA CONTA DO PGTO (INICIAL)  X(010)
                        _Arquivo.AppendLine();
                        // Each batch restarts its detail sequence at 1.
                        log_ctsg = 1;
                        // The batch header counts toward the file's record total.
                        log_total++;
                        #endregion

                        #region Segmento A
                        // A records for this batch are the third-table rows with the same
                        // convenio, company agency, company account and payment type as the batch
                        // row.
                        foreach (DataRow drB in oDs.Tables[2].Select("convenio = '" + drA["convenio"].ToString() + "' and agencia_emp = '" + drA["agencia_salario"].ToString() + "' and conta_emp = '" + drA["conta_salario"].ToString() + "' and tipo_pagto = '" + drA["tipo_pagto"].ToString() + "'"))
                        {
                            _Arquivo.AppendFormat("{0}", "033");                                                                                        //CÓDIGO DO BANCO NA COMPENSAÇÃO                9(003)
                            // The batch number repeats in every detail record, so all A and B
                            // lines of a batch carry the same value as their header.
                            _Arquivo.AppendFormat("{0}", Convert.ToString(log_ctpg).PadLeft(4, '0').Substring(0, 4));                                  //LOTE DE SERVIÇO                               9(004)		
                            _Arquivo.AppendFormat("{0}", "3");                                                                                          //TIPO DE REGISTRO                              9(001)		
                            // The first A record of a batch gets "00001", and a B record written
                            // right after it gets "00002".
                            _Arquivo.AppendFormat("{0}", Convert.ToString(log_ctsg).PadLeft(5, '0').Substring(0, 5));                                  // Nº SEQÜENCIAL NO LOTE                        9(005)		
                            _Arquivo.AppendFormat("{0}", "A");                                                                                          //CÓDIGO DE SEGMENTO                            X(001)		
                            _Arquivo.AppendFormat("{0}", "0");                                                                                          //TIPO DO MOVIMENTO                             9(001)
                            _Arquivo.AppendFormat("{0}", "00");                                                                                         // CÓDIGO DA INSTRUÇÃO PARA O MOVIMENTO         X(002)
                            // Selects the câmara code from the batch payment type. For "03" the
                            // record value decides: above 5000 gives "180", and 5000 or less gives
                            // "700", so 5000 gives "700" and 5000.01 gives "180". Type "45" gives
                            // "009", and every other type gives "000". The value text is converted
                            // with Convert.ToDecimal under the current culture.
                            if (drA["tipo_pagto"].ToString() == "03")
                            {
                                // Only this row's value is added, so valor_total_segmento is just
                                // the A record value; an empty value leaves it at 0, which selects
                                // "700".
                                decimal valor_total_segmento = 0;
                                if (drB["valor"].ToString().Trim() != "")
                                {
                                    valor_total_segmento += Convert.ToDecimal(drB["valor"].ToString());
                                }
                                if (valor_total_segmento > 5000)
                                {
                                    _Arquivo.AppendFormat("{0}", "180");
                                }
                                else
                                {
                                    _Arquivo.AppendFormat("{0}", "700");
                                }
                            }
                            else if (drA["tipo_pagto"].ToString() == "45")
                            {
                                _Arquivo.AppendFormat("{0}", "009");
                            }
                            else
                            {
                                _Arquivo.AppendFormat("{0}", "000");                                                                                    //CÓDIGO DA CÂMARA                              9(003)
                            }
                            // The destination bank is zero-padded to three digits, e.g. "33"
                            // becomes "033".
                            _Arquivo.AppendFormat("{0}", Utility.SoNumeros(drB["banco_destino"].ToString().Trim(), 3).PadLeft(3, '0').Substring(0, 3));// CÓDIGO DO BANCO                              9(003)
                            _Arquivo.AppendFormat("{0}", Utility.SoNumeros(drB["agencia"].ToString().Trim(), 5).PadLeft(5, '0').Substring(0, 5));      //AGÊNCIA MANTENEDORA DA CONTA                  9(005)
                            _Arquivo.AppendFormat("{0}", " ");                                                                                          //DÍGITO VERIFICADOR DA AG/CONTA                X(001)
                            _Arquivo.AppendFormat("{0}", Utility.SoNumeros(drB["conta"].ToString().Trim(), 13).PadLeft(13, '0').Substring(0, 13));      // NÚMERO DA CONTA CORRENTE                     9(013)
                            _Arquivo.AppendFormat("{0}", " ");                                                                                          //DÍGITO VERIFICADOR DA AG/CONTA                X(001)
                            _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(drB["nome"].ToString().Trim().PadRight(30, ' ')).Substring(0, 30));// NOME                                     X(030)
                            // Free company text, 20 characters wide. The reader splits its first
                            // four characters into EMPRESA and the next six into FUNC.
                            _Arquivo.AppendFormat("{0}", drB["uso_empresa"].ToString().Trim().PadRight(20, ' ').Substring(0, 20));                  // USO EXCLUSIVO EMPRESA   SUA REVTOT              X(020)
                            _Arquivo.AppendFormat("{0}", Convert.ToDateTime(drB["data_credito"]).ToString("ddMMyyyy"));                             //DATA DE VENCIMENTO                            9(008)
                            _Arquivo.AppendFormat("{0}", "BRL");                                                                                    // TIPO DE MOEDA                                X(003)
                            _Arquivo.AppendFormat("{0}", "000000000000000");                                                                        // QUANTIDADE DE PARCELAS                       9(015)
                            // The value is written with commas removed and zero-padded to 15:
                            // "1500,00" becomes "150000" and then "000000000150000". The result
                            // reads as cents only when the text has two digits after a comma.
                            _Arquivo.AppendFormat("{0}", drB["valor"].ToString().Replace(",", string.Empty).PadLeft(15, '0').Substring(0, 15));     // VALOR DO CRÉDITO                             9(015)
                            // Batches of kind "20" get zeros for NOSSO NÚMERO and the effective
                            // date. Kind "30" batches get 20 blanks and repeat the credit date as
                            // the effective date.
                            if (finalidade_adicional == "20")
                            {
                                _Arquivo.AppendFormat("{0}", "0".PadLeft(20, '0'));                                                                 // NOSSO NÚMERO                                 X(020)
                                _Arquivo.AppendFormat("{0}", "0".PadLeft(8, '0'));                                                                  // DATA REAL EFETIVAÇÃO DO PGTO                 9(008)
                            }
                            else
                            {
                                _Arquivo.AppendFormat("{0}", "".PadLeft(20, ' '));
                                _Arquivo.AppendFormat("{0}", Convert.ToDateTime(drB["data_credito"]).ToString("ddMMyyyy"));                         //DATA DE EFETIVAÇÃO DO PAGAMENTO               9(008)
                            }
                            _Arquivo.AppendFormat("{0}", "0".PadLeft(15, '0'));                                                                     // VALOR REAL DA EFETIVAÇÃO DO PGTO             9(015)
                            _Arquivo.AppendFormat("{0}", brancos.PadLeft(40, ' '));                                                                 //USO FEBRABAN//MENSAGEM 02                     X(040)
                            _Arquivo.AppendFormat("{0}", "06");                                                                                     // FINALIDADE DOC / TED                         X(002)
                            _Arquivo.AppendFormat("{0}", brancos.PadLeft(10, ' '));                                                                 // USO FEBRABAN                                 X(010)
                            _Arquivo.AppendFormat("{0}", "0");                                                                                      // AVISO DE LANÇAMENTO                          9(001)
                            _Arquivo.AppendFormat("{0}", brancos.PadLeft(10, ' '));                                                                 // USO FEBRABAN                                 X(010)
                            _Arquivo.AppendLine();
                            // The batch sum adds the same value just written. Empty values are
                            // left out, and text Convert.ToDecimal cannot parse raises a
                            // FormatException, which ends the whole call.
                            if (drB["valor"].ToString().Trim() != "")
                            {
                                valor_total_pagamento += Convert.ToDecimal(drB["valor"].ToString());
                            }
                            // Raised after each A record so a following B record gets the next
                            // sequence number.
                            log_ctsg++;
                            log_total++;

                            #region Segmento B
                            // B records for this A record come from the fourth table. They match
                            // on convenio, company agency and account, and payment type, compared
                            // as quoted text, and on empresa and funcionario, compared without
                            // quotes as numbers. There may be none or several, and each takes its
                            // own sequence number.
                            foreach (DataRow drB1 in oDs.Tables[3].Select("convenio = '" + drB["convenio"].ToString() + "' and agencia_emp = '" + drB["agencia_emp"].ToString() + "' and conta_emp = '" + drB["conta_emp"].ToString() + "' and tipo_pagto = '" + drB["tipo_pagto"].ToString() + "' and empresa = " + drB["empresa"].ToString() + " and funcionario = " + drB["funcionario"].ToString()))
                            {
                                _Arquivo.AppendFormat("{0}", "033");                                                                                //CÓDIGO DO BANCO NA COMPENSAÇÃO                9(003)
                                _Arquivo.AppendFormat("{0}", Convert.ToString(log_ctpg).PadLeft(4, '0').Substring(0, 4));                          //LOTE DE SERVIÇO                               9(004)
                                _Arquivo.AppendFormat("{0}", "3");                                                                                  //TIPO DE REGISTRO                              9(001)
                                _Arquivo.AppendFormat("{0}", Convert.ToString(log_ctsg).PadLeft(5, '0').Substring(0, 5));                          //NÚMERO                                        9(005)
                                _Arquivo.AppendFormat("{0}", "B");                                                                                  //CÓDIGO DE SEGMENTO                            X(001)
                                _Arquivo.AppendFormat("{0}", brancos.PadLeft(3, ' '));                                                              // USO FEBRABAN                                 X(003)
                                // The registration type is fixed at "1". The CPF is zero-padded on
                                // the left to 14, so "12345678901" becomes "00012345678901".
                                _Arquivo.AppendFormat("{0}", "1");                                                                                  //TIPO DE INSCRIÇÃO INDIVIDUAL                  9(001)
                                _Arquivo.AppendFormat("{0}", drB1["cpf"].ToString().Trim().PadLeft(14, '0').Substring(0, 14));                     // NÚMERO DE INSCRIÇÃO                          9(014)
                                _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(drB1["endereco"].ToString().Trim().PadRight(30, ' ')).Substring(0, 30));//NOME DA RUA                                  X(030)
                                _Arquivo.AppendFormat("{0}", drB1["numero_ender"].ToString().Trim().PadLeft(5, '0').Substring(0, 5));               // NÚMERO DA CASA                               9(005)
                                _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(drB1["compl_ender"].ToString().Trim().PadRight(15, ' ')).Substring(0, 15));//COMPLEMENTO DA CASA                          X(015)
                                _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(drB1["bairro"].ToString().Trim().PadRight(15, ' ')).Substring(0, 15));//NOME DO BAIRRO                                X(015)
                                _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(drB1["cidade"].ToString().Trim().PadRight(20, ' ')).Substring(0, 20));//NOME DA CIDADE                               X(020)
                                _Arquivo.AppendFormat("{0}", drB1["cep"].ToString().Trim().PadLeft(8, '0').Substring(0, 8));                        // CEP                                          9(008)
                                _Arquivo.AppendFormat("{0}", drB1["estado"].ToString().Trim().PadRight(2, ' ').Substring(0, 2));                   // ESTADO                                       X(002)
                                _Arquivo.AppendFormat("{0}", Convert.ToDateTime(drB1["data_credito"]).ToString("ddMMyyyy"));                        // DATA DE VENCIMENTO                           9(008)
                                _Arquivo.AppendFormat("{0}", drB1["valor"].ToString().Replace(",", string.Empty).PadLeft(15, '0').Substring(0, 15));// VALOR DO TÍTULO                             9(015)
                                _Arquivo.AppendFormat("{0}", "0".PadLeft(15, '0'));                                                                 //ACRÉSCIMO                                     9(015)
                                _Arquivo.AppendFormat("{0}", "0".PadLeft(15, '0'));                                                                 // VALOR DA DEDUÇÃO                             9(015)
                                _Arquivo.AppendFormat("{0}", "0".PadLeft(15, '0'));                                                                 // VALOR DO EFETIVADO NO VENCIMENTO             9(015)
                                _Arquivo.AppendFormat("{0}", "0".PadLeft(15, '0'));                                                                 // VALOR DA MULTA                               9(015)
                                _Arquivo.AppendFormat("{0}", "0".PadLeft(4, '0'));                                                                  // CÓDIGO DO BANCO/AGÊNCIA                      9(004)
                                _Arquivo.AppendFormat("{0}", brancos.PadLeft(11, ' '));                                                             // NOSSO NÚMERO COM DV                          X(011)
                                // Final five-character code: kind "20" batches write "00000".
                                // Otherwise the file row's tipo_forma decides: N and R give
                                // "02007", A gives "02002", F gives "00087", and P and Q give
                                // "02029".
                                switch (finalidade_adicional)
                                {
                                    case "20":
                                        _Arquivo.AppendFormat("{0}", "00000");                                                                      //FINALIDADE DETERMINAÇÃO ADICIONAL             X(003) X(002)
                                        break;
                                    default:
                                        switch (tipo_forma)
                                        {
                                            case "N":
                                                _Arquivo.AppendFormat("{0}", "02007");
                                                break;
                                            case "A":
                                                _Arquivo.AppendFormat("{0}", "02002");
                                                break;
                                            case "F":
                                                _Arquivo.AppendFormat("{0}", "00087");
                                                break;
                                            case "P":
                                                _Arquivo.AppendFormat("{0}", "02029");
                                                break;
                                            case "Q":
                                                _Arquivo.AppendFormat("{0}", "02029");
                                                break;
                                            case "R":
                                                _Arquivo.AppendFormat("{0}", "02007");
                                                break;
                                        }
                                        break;
                                }
                                _Arquivo.AppendFormat("{0}", brancos.PadLeft(10, ' '));                                                             // USO FEBRABAN                                 X(010)
                                _Arquivo.AppendLine();
                                // B records share the batch sequence with A records, so a batch
                                // with one A and one B record ends with log_ctsg at 3.
                                log_ctsg++;
                                log_total++;
                            }
                            #endregion
                        }
                        #endregion

                        #region Trailer Lote
                        // Batch trailer: closes the batch opened by the header above, with the
                        // same batch number.
                        _Arquivo.AppendFormat("{0}", "033");                                                                                        //CÓDIGO DO BANCO NA COMPENSAÇÃO                9(003)
                        _Arquivo.AppendFormat("{0}", Convert.ToString(log_ctpg).PadLeft(4, '0').Substring(0, 4));                                  //LOTE DE SERVIÇO                               9(004)
                        _Arquivo.AppendFormat("{0}", "5");                                                                                          //TIPO DE REGISTRO                              9(001)
                        _Arquivo.AppendFormat("{0}", brancos.PadLeft(9, ' '));                                                                      // USO FEBRABAN                                 X(009)
                        // Record count for the batch. log_ctsg is one more than the number of
                        // detail records, and adding one counts both header and trailer. Example:
                        // 2 A and 2 B records leave log_ctsg at 5, so "000006" is written (1
                        // header + 4 details + 1 trailer); an empty batch gives "000002".
                        _Arquivo.AppendFormat("{0}", Convert.ToString(log_ctsg + 1).PadLeft(6, '0').Substring(0, 6));                               //QUANTIDADE DE REGISTROS NO LOTE               9(006)
                        // The batch sum is turned to text with the current culture and its commas
                        // are removed. Under a comma-decimal culture, 1500,00 plus 250,50 gives
                        // "1750,50", which becomes "175050" padded to 18 digits.
                        _Arquivo.AppendFormat("{0}", valor_total_pagamento.ToString().Replace(",", string.Empty).PadLeft(18, '0').Substring(0, 18));  // SOMATORIA DOS VALORES                        9(018)
                        _Arquivo.AppendFormat("{0}", "0".PadLeft(18, '0'));                                                                         // SOMATÓRIA DE QUANTIDADE DE MOEDAS             9(018)
                        _Arquivo.AppendFormat("{0}", "0".PadLeft(6, '0'));                                                                          // NÚMERO AVISO DE DEBITO                       9(006)
                        _Arquivo.AppendFormat("{0}", " ".PadLeft(165, ' '));                                                                        // USO EXCLUSIVO FEBRABAN % CNAB                X(165)
                        _Arquivo.AppendFormat("{0}", " ".PadLeft(10, ' '));                                                                         // OCORRÊNCIA PARA O RETORNO                    X(010)
                        _Arquivo.AppendLine();
                        // The batch trailer counts toward the file's record total.
                        log_total++;
                        #endregion
                    }
                    #region Trailer Arquivo
                    // File trailer, marked by batch "9999" and record type "9".
                    _Arquivo.AppendFormat("{0}", "033");                                                                                        //CÓDIGO DO BANCO NA COMPENSAÇÃO                9(003)
                    _Arquivo.AppendFormat("{0}", "9999");                                                                                       //LOTE DE SERVIÇO                               9(004)
                    _Arquivo.AppendFormat("{0}", "9");                                                                                          //TIPO DE REGISTRO                              9(001)
                    _Arquivo.AppendFormat("{0}", brancos.PadLeft(9, ' '));                                                                      // USO FEBRABAN                                 X(009)
                    // The batch count equals the number of second-table rows matched for this
                    // file; with none it is "000000".
                    _Arquivo.AppendFormat("{0}", Convert.ToString(log_ctpg).PadLeft(6, '0').Substring(0, 6));                                  //QUANTIDADE DE LOTES NO ARQUIVO                9(006)
                    // log_total already counts the file header, batch headers, details and batch
                    // trailers, and +1 adds this trailer. Example: one batch with 2 A records
                    // counts 1+1+2+1 = 5, so "000006" is written.
                    _Arquivo.AppendFormat("{0}", Convert.ToString(log_total + 1).PadLeft(6, '0').Substring(0, 6));                              //QUANTIDADE DE REGISTROS NO ARQUIVO            9(006)
                    _Arquivo.AppendFormat("{0}", brancos.PadLeft(211, ' '));                                                                    // USO EXCLUSIVO FEBRABAN % CNAB                X(211)
                    _Arquivo.AppendLine();
                    log_total = 0;
                    #endregion

                    // The file name is "FP33_", the current time as ddMMyyHHmm, "_", the file
                    // number zero-padded to four, and ".rem"; file number 7 gives a name ending in
                    // "_0007.rem".
                    list_arq.Add(new Arquivos_Gerados(convenio, "FP33_" + DateTime.Now.ToString("ddMMyyHHmm") + "_" + convenio.ToString().PadLeft(4, '0') + ".rem", _Arquivo.ToString()));
                }
                return list_arq;
            }
            catch (Exception e)
            {
                // Any failure, such as a missing column or a bad date, is rethrown as a new plain
                // Exception carrying only the original message, without the original type or stack
                // trace.
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Ler Arquivo Credito Salario Santander
        /// </summary>
        /// <param name="Arquivo">FileStream com o Arquivo a ser Lido</param> 
        /// <returns>DataSet contando headers, header de lote, segmentos e empresas</returns>    
        public DataSet LerArquivo_CredSalario(Stream Arquivo)
        {
            // Declared outside the try so the finally block can close it; closing the StreamReader
            // also closes the Stream the caller passed in.
            StreamReader sw = null;
            DataSet oDs;
            try
            {
                // State carried from header lines to the A records after them: hco is the
                // remessa/retorno code of the last file header and hag its convenio. stuiforma is
                // the form label of the last batch, and hagEmp and hctEmp are that batch header's
                // agency and account.
                string hco = string.Empty;
                string hag = string.Empty;
                string stuiforma = string.Empty;
                string hagEmp = string.Empty;
                string hctEmp = string.Empty;
                // Four tables are filled in one pass over the lines and added to this DataSet only
                // after the loop ends.
                oDs = new DataSet();
                DataTable oDt = new DataTable();
                oDt.TableName = "header";
                oDt.Columns.Add("CONVENIO");
                oDt.Columns.Add("AGENCIA");
                oDt.Columns.Add("CONTA");
                oDt.Columns.Add("NOME");
                oDt.Columns.Add("DATA_GERACAO", System.Type.GetType("System.DateTime"));
                oDt.Columns.Add("REMESSA_RETORNO");

                DataTable oDh = new DataTable();
                oDh.TableName = "header_lote";
                oDh.Columns.Add("CONVENIO");
                oDh.Columns.Add("NOME");
                oDh.Columns.Add("CGC");
                oDh.Columns.Add("AGENCIA");
                oDh.Columns.Add("CONTA");

                DataTable oDs1 = new DataTable();
                oDs1.TableName = "segmento";
                oDs1.Columns.Add("CONVENIO");
                oDs1.Columns.Add("AGENCIA_EMPRE");
                oDs1.Columns.Add("CONTA_EMPRE");
                oDs1.Columns.Add("FORMA_PAGTO");
                oDs1.Columns.Add("NOME");
                oDs1.Columns.Add("AGENCIA");
                oDs1.Columns.Add("CONTA");
                oDs1.Columns.Add("DATA_PAGTO", System.Type.GetType("System.DateTime"));
                oDs1.Columns.Add("VALOR", System.Type.GetType("System.Decimal"));
                oDs1.Columns.Add("EMPRESA");
                oDs1.Columns.Add("FUNC");
                oDs1.Columns.Add("OCORRENCIAS");

                DataTable oDe = new DataTable();
                oDe.TableName = "empresa";
                oDe.Columns.Add("CODIGO");
                oDe.Columns.Add("NOME");

                sw = new StreamReader(Arquivo);
                // Each line is classified by its character at index 7. Types 0 and 1, and type 3
                // lines with "A" at index 13, are read; B records, trailers and any other lines
                // are skipped. A line shorter than a position read makes Substring throw.
                while (!sw.EndOfStream)
                {
                    string linha = sw.ReadLine();
                    if (linha.Substring(7, 1).Trim() == "0")
                    {
                        // Clearing the last batch account makes the first batch header after a
                        // file header always recorded, even if it repeats the previous batch's
                        // agency and account.
                        hctEmp = string.Empty;
                        string stuco = linha.Substring(32, 20).Trim();
                        string stuag = linha.Substring(52, 6).Trim();
                        string stuct = linha.Substring(58, 13).Trim();
                        string stunome = linha.Substring(72, 30).Trim();
                        string stuDtGer = linha.Substring(143, 8).Trim();
                        // Character 142 holds the code the writer sets to "1"; it decides later
                        // whether occurrences are decoded.
                        hco = linha.Substring(142, 1).Trim();
                        // The ddMMyyyy text is rebuilt as dd/MM/yyyy and parsed by
                        // Convert.ToDateTime under the current culture, so it is read day-first
                        // only under a culture that puts the day before the month.
                        DateTime dtGer = Convert.ToDateTime(stuDtGer.Substring(0, 2) + "/" + stuDtGer.Substring(2, 2) + "/" + stuDtGer.Substring(4, 4));
                        oDt.Rows.Add(new object[] { stuco, stuag, stuct, stunome, dtGer, hco });
                        // A records later in this file are tagged with this file header's
                        // convenio.
                        hag = stuco;
                    }
                    else if (linha.Substring(7, 1).Trim() == "1")
                    {
                        // Batch header fields sit at the same positions as in the file header:
                        // convenio at 32, name at 72, agency at 52 and account at 58, plus the CGC
                        // at 18.
                        string stuco = linha.Substring(32, 20).Trim();
                        string stunome = linha.Substring(72, 30).Trim();
                        string stucgc = linha.Substring(18, 14).Trim();
                        string stuag = linha.Substring(52, 6).Trim();
                        string stuct = linha.Substring(58, 13).Trim();
                        // Batch payment type: "01", "03", "10" and "45" are mapped to a form label.
                        // Other types keep the label of the previous batch.
                        string stuItipo = linha.Substring(11, 2).Trim();
                        if (stuItipo == "01")
                        {
                            stuiforma = "C/C";
                        }
                        else if (stuItipo == "03")
                        {
                            stuiforma = "DOC/TED";
                        }
                        else if (stuItipo == "10")
                        {
                            stuiforma = "OP";
                        }
                        else if (stuItipo == "45")
                        {
                            stuiforma = "PIX";
                        }
                        // A batch header is recorded when it is the first one after a file header,
                        // or when its agency or its account differs from the last ones seen.
                        if (hctEmp == "")
                        {
                            oDh.Rows.Add(new object[] { stuco, stunome, stucgc, stuag, stuct });
                        }
                        else if ((hagEmp != stuag) || (hctEmp != stuct))
                        {
                            oDh.Rows.Add(new object[] { stuco, stunome, stucgc, stuag, stuct });
                        }
                        // The last agency and account are updated after the check, so the next
                        // batch header is compared with this one.
                        if (hagEmp != stuag)
                        {
                            hagEmp = stuag;
                        }
                        if (hctEmp != stuct)
                        {
                            hctEmp = stuct;
                        }
                    }
                    else if ((linha.Substring(7, 1).Trim() == "3") && (linha.Substring(13, 1).Trim() == "A"))
                    {
                        // Occurrence text is built from the ten characters at 230; it stays empty
                        // when the file header code was "1".
                        string stuOcor = string.Empty;
                        string stunome = linha.Substring(43, 30).Trim();
                        // The agency is read 6 wide from 23, covering the writer's 5-digit agency
                        // and the check-digit position; the account is read 13 wide from 29.
                        string stuag = linha.Substring(23, 6).Trim();
                        string stuct = linha.Substring(29, 13).Trim();
                        string stuDtCred = linha.Substring(93, 8).Trim();
                        string stuvalor = linha.Substring(119, 15).Trim();
                        // studdocp is the first four characters of the company-use field at 73,
                        // and stuagdest the six that follow; they are stored in EMPRESA and FUNC.
                        string studdocp = linha.Substring(73, 4).Trim();
                        string stuagdest = linha.Substring(77, 6).Trim();
                        string stuocor = linha.Substring(230, 10).Trim();
                        DateTime dtCred = Convert.ToDateTime(stuDtCred.Substring(0, 2) + "/" + stuDtCred.Substring(2, 2) + "/" + stuDtCred.Substring(4, 4));
                        // The last two digits are treated as cents: "000000000150000" becomes
                        // "0000000001500,00", which Convert.ToDecimal reads as 1500.00 under a
                        // culture whose decimal separator is a comma.
                        stuvalor = stuvalor.Insert(stuvalor.Length - 2, ",");
                        decimal valor = Convert.ToDecimal(stuvalor);
                        int i = 0;
                        // Occurrence codes are decoded only when the last file header's code is
                        // not "1"; otherwise OCORRENCIAS is stored as an empty string.
                        if (hco != "1")
                        {
                            if (stuocor.Length >= 2)
                            {
                                string progSO = "1";
                                // Reads the occurrence text two characters at a time and
                                // translates each pair through Retorna_Ocorrencias, joining the
                                // results with " ; ". It stops at the end of the text or at a "@@"
                                // pair; "0102" yields two translations with one separator between
                                // them.
                                while ((progSO != "@@") && (progSO != ""))
                                {
                                    progSO = string.Empty;
                                    // Reaching the end of the text sets the "@@" marker, which
                                    // ends the loop the same way an explicit "@@" pair does.
                                    if (stuocor.Length - i == 0)
                                    {
                                        progSO = "@@";
                                    }
                                    else
                                    {
                                        progSO = stuocor.Substring(i, 2);
                                        if (progSO != "@@")
                                        {
                                            // The first pair goes in without a separator in front
                                            // of it.
                                            if (i == 0)
                                            {
                                                stuOcor += Retorna_Ocorrencias(progSO);
                                            }
                                            else
                                            {
                                                stuOcor = stuOcor + " ; " + Retorna_Ocorrencias(progSO);
                                            }
                                        }
                                        i += 2;
                                    }
                                }
                            }
                            // The row is tagged with the file's convenio and the last batch's
                            // agency, account and form label, linking each A record to the headers
                            // above it.
                            oDs1.Rows.Add(new object[] { hag, hagEmp, hctEmp, stuiforma, stunome, stuag, stuct, dtCred, valor, studdocp, stuagdest, stuOcor });
                        }
                        else
                        {
                            oDs1.Rows.Add(new object[] { hag, hagEmp, hctEmp, stuiforma, stunome, stuag, stuct, dtCred, valor, studdocp, stuagdest, "" });
                        }

                        // Each distinct company-use code enters the empresa table once, with NOME
                        // left null.
                        if (oDe.Select("CODIGO = '" + studdocp + "'").Length == 0)
                        {
                            oDe.Rows.Add(new object[] { studdocp });
                        }
                    }
                }
                // Tables are added in this order, so callers can reach them by index 0 to 3 or by
                // their names.
                oDs.Tables.Add(oDt);
                oDs.Tables.Add(oDh);
                oDs.Tables.Add(oDs1);
                oDs.Tables.Add(oDe);

                return oDs;
            }
            catch (Exception e)
            {
                // Errors are rethrown the same way as in the writer, keeping only the message.
                throw new Exception(e.Message);
            }
            finally
            {
                // Runs on both the success and the error path; setting oDs to null here does not
                // affect the DataSet already handed back to the caller.
                sw.Close();
                oDs = null;
            }
        }
        #endregion
    }
}
