/*
 * Reads a fixed-width return file line by line and turns its records into rows of a DataTable
 * built by DefineTabelaLeitura, with at most one row per nonzero Lancto value. A header record
 * (first character 0) supplies occurrence codes, and their description is prefixed to the
 * description of every later detail row. Detail records (first character 1) are decoded by the
 * three-character movement type at position 37, and only types 001, 005 and 006 produce rows.
 * Descricao_Ocorrencias_Arq_Retorno_1000 turns a string of two-digit occurrence codes into
 * pipe-joined text, for both the header and each detail. When a later record repeats a Lancto
 * already in the table, it is merged into the existing row instead of adding a second one.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BancosTelmerix
{
    public partial class Bradesco : IBancos, IRemessaCobranca, ICobrancaOnline
    {
		#region [ LEITURA ARQUIVO RETORNO ]

		/// <summary>
		/// Reads the stream to its end and returns the filled table, with id_Arquivo_Retorno copied
		/// into the first column of every row. Detail lines of types 001, 005 and 006 are read at
		/// fixed positions up to index 993, so such a line shorter than 994 characters makes
		/// Substring throw and the whole call fails. Lines whose first character is neither 0 nor 1
		/// add nothing, and neither do type-1 lines with any other movement type.
		/// </summary>
		public DataTable LeDetalhes_Arq_Retorno_1000(Stream Arquivo, int id_Arquivo_Retorno)
		{
			StreamReader reader = null;
			DataTable lote = null;

			try
			{
				// The reader wraps the caller's stream and is never disposed here, so the stream
				// stays open and remains the caller's to close.
				reader = new StreamReader(Arquivo);
				lote = new DataTable();

				string tipo_registro = string.Empty;
				int x = 0;
				int lancto = 0,
				numerotci = 0;
				DateTime? data_debito_cc = null;
				decimal valor_debitado = 0;

				string num_docto_sacado = string.Empty;
				// ocorrencias and desc_ocorrencia are left out of the per-line reset below. A
				// header's description therefore carries over to every detail line after it, until
				// the next header line replaces it.
				string ocorrencias = string.Empty;
				string ocorr_pagador = string.Empty;
				string desc_ocorrencia = string.Empty;
				string recusado_coment = string.Empty;

				bool grava = false;

				decimal valor_normal = 0, valor_iof = 0, valor_tarifa = 0, valor_motivo1 = 0, valor_custas_protesto = 0;

				DateTime? data_recebimento = null, data_leitura = null, data_credito = null, data_venc = null;
				int codbanco_cobranca = 0;
				decimal valor_cobrado = 0;
				string coment_calc = "", n_documento = "", linha_detalhe = "";
				int codbanco = 0;
				string data_mvto = "", tipo_pedido = "", codigopedido = "", banco = "", agencia = "", nosso_num = "",
					pedido = "", num_parc_especie = "", num_documento = "", ocorr_banco_atual = "";
				int valor_rebate = 0;
				string conta = "", nome_arquivo = "", nosso_numero_cartorio = "", carteira = "", analise_debito = "", num_doc = "";

				// Replaces the empty table created above. Its column order has to match the
				// positional object arrays passed to Rows.Add further down, because
				// DataRowCollection.Add fills the columns by position.
				lote = DefineTabelaLeitura();
				// Percorre todo o arquivo.
				while (!reader.EndOfStream)
				{
					// Lê a próxima linha.
					string linha = reader.ReadLine();

					// Limpa campos.
					grava = false;
					// Every detail field is reset for each line, so a row carries only the values
					// set by its own record.
					lancto = 0;
					data_debito_cc = null;
					valor_debitado = 0;
					numerotci = 0;
					num_docto_sacado = ocorr_pagador = recusado_coment = n_documento = data_mvto = tipo_pedido = codigopedido = banco = agencia = nosso_num = string.Empty;
					num_parc_especie = num_documento = conta = nome_arquivo = nosso_numero_cartorio = carteira = analise_debito = num_doc = string.Empty;
					valor_normal = valor_iof = valor_tarifa = valor_motivo1 = valor_custas_protesto = valor_cobrado = 0;
					data_recebimento = data_leitura = data_credito = data_venc = null;
					codbanco_cobranca = codbanco = valor_rebate = 0;

					// Blank or whitespace-only lines are skipped. For any other line, the first
					// character selects header (0) or detail (1).
					if (linha.Trim() != "")
					{
						if (linha.Substring(0, 1) == "0")
						{
							#region REGISTRO HEADER

							// Registro do tipo header
							ocorrencias = linha.Substring(899, 10).Trim();

							desc_ocorrencia = string.Empty;

							// A code list that starts with 00 leaves desc_ocorrencia empty, even
							// when other codes follow (for example 0001), so nothing is prefixed
							// to the detail descriptions. Any other non-blank list is described in
							// full.
							if (ocorrencias != "" && ocorrencias.Substring(0, 2) != "00")
							{
								desc_ocorrencia = Descricao_Ocorrencias_Arq_Retorno_1000(ocorrencias);
							}

							#endregion
						}
						else if (linha.Substring(0, 1) == "1")
						{

							#region REGISTRO TIPO 1

							// Registro do tipo 1
							if (linha.Substring(951, 8).Trim() != "")
							{
								if (linha.Substring(951, 1).Trim() != "I")
								{
									numerotci = Convert.ToInt32(linha.Substring(951, 8));
								}
								else
								{
									numerotci = Convert.ToInt32(linha.Substring(952, 7));
								}
							}
							// The three-character movement type at position 37 chooses which
							// layout below decodes the rest of the line. Unrecognised types leave
							// grava false.
							tipo_registro = linha.Substring(37, 3);

							//  codigo de movimento
							if (tipo_registro == "001") // PAGO PELO BANCO
							{
								#region TIPO 1

								// A blank Lancto field leaves lancto at 0. That later forces a new
								// row instead of a lookup of an existing one.
								if (linha.Substring(959, 8).Trim() != "")
								{
									lancto = Convert.ToInt32(linha.Substring(959, 8));
								}

								// Data de débito CC
								if (linha.Substring(188, 8).Trim() != "" && Convert.ToInt64(linha.Substring(188, 8).Trim()) != 0)
								{
									// The yyyyMMdd digits at position 188 are reordered into a
									// dd/MM/yyyy string and parsed with Convert.ToDateTime, so the
									// current culture must read that order. A blank or all-zero
									// field is taken as no date and leaves the value null. The
									// other dates below use the same encoding at their own
									// positions.
									data_debito_cc = Convert.ToDateTime(linha.Substring(194, 2) + "/" + linha.Substring(192, 2) + "/" + linha.Substring(188, 4));
								}

								// Data de Venc.
								if (linha.Substring(335, 8).Trim() != "" && Convert.ToInt64(linha.Substring(335, 8).Trim()) != 0)
								{
									data_venc = Convert.ToDateTime(linha.Substring(341, 2) + "/" + linha.Substring(339, 2) + "/" + linha.Substring(335, 4));
								}

								// Valor debitado
								if (linha.Substring(242, 15).Trim() != "")
								{
									// Amounts are 15 characters with two implied decimals: 13
									// integer digits, a comma, then the last 2. For example,
									// 000000000012345 becomes 0000000000123,45 and then 123.45.
									// This relies on the current culture treating the comma as the
									// decimal separator.
									valor_debitado = Convert.ToDecimal(linha.Substring(242, 13) + "," + linha.Substring(255, 2));
								}


								// The 27 characters starting at position 967 end at index 993, the
								// furthest position read from any line.
								num_docto_sacado = linha.Substring(967, 27).Trim();


								// Motivo analise
								ocorr_pagador = linha.Substring(899, 10).Trim();

								// A blank code field gives an empty description, because the
								// lookup returns empty text for empty input.
								recusado_coment = Descricao_Ocorrencias_Arq_Retorno_1000(ocorr_pagador);

								// valor cobrado
								if (linha.Substring(360, 17).Trim() != "")
								{
									// Unlike the other amounts, these 17 characters are converted
									// as they stand, with no decimal point inserted.
									valor_cobrado = Convert.ToDecimal(linha.Substring(360, 17));
								}

								// Data de crédito
								if (linha.Substring(348, 8).Trim() != "" && Convert.ToInt64(linha.Substring(348, 8).Trim()) != 0)
								{
									data_credito = Convert.ToDateTime(linha.Substring(354, 2) + "/" + linha.Substring(352, 2) + "/" + linha.Substring(348, 4));
								}

								// out credits
								if (linha.Substring(197, 15).Trim() != "")
								{
									valor_normal = Convert.ToDecimal(linha.Substring(197, 13) + "," + linha.Substring(210, 2));
								}


								// iof
								if (linha.Substring(227, 15).Trim() != "")
								{
									valor_iof = Convert.ToDecimal(linha.Substring(227, 13) + "," + linha.Substring(240, 2));
								}

								// Tarifa (Custas de cartório (custas de protesto = valor_motivo1)
								if (linha.Substring(212, 15).Trim() != "")
								{
									valor_tarifa = Convert.ToDecimal(linha.Substring(212, 13) + "," + linha.Substring(225, 2));
								}



								// Custas de protesto
								if (linha.Substring(242, 15).Trim() != "")
								{
									// Reads the same 15 characters at position 242 as
									// valor_debitado, so in this layout both columns receive the
									// same amount.
									valor_motivo1 = Convert.ToDecimal(linha.Substring(242, 13) + "," + linha.Substring(255, 2));
								}


								// Codigo Banco
								if (linha.Substring(343, 4).Trim() != "")
								{
									codbanco_cobranca = Convert.ToInt32(linha.Substring(343, 4));
								}

								// The flag at position 67 picks the layout of the code. When it is
								// 1, nine characters at 68 plus two at 81 give 11 characters;
								// otherwise 14 characters are taken from 69.
								if (linha.Substring(67, 1) == "1")
								{
									codigopedido = linha.Substring(68, 9) + linha.Substring(81, 2);
								}
								else
								{
									codigopedido = linha.Substring(69, 14);
								}

								conta = Utility.RetiraTodosCaracteresEspeciais(linha.Substring(83, 40));
								// Here nosso_num is trimmed, whereas type 006 stores the same 16
								// characters untrimmed.
								nosso_num = linha.Substring(951, 16).Trim();

								// Agencia
								banco = linha.Substring(171, 4) + "-" + linha.Substring(175, 1);
								// Cod.Comp.
								tipo_pedido = linha.Substring(40, 26);

								// Num. Documento
								agencia = linha.Substring(180, 7) + "-" + linha.Substring(187, 1);

								// Only the three recognised movement types set grava, so only
								// their records reach the insert or merge step below.
								grava = true;

								#endregion
							}
							else if (tipo_registro == "005") //COMPENSADO PELO BAIRRO
							{
								#region TIPO 5

								if (linha.Substring(959, 8).Trim() != "")
								{
									lancto = Convert.ToInt32(linha.Substring(959, 8));
								}

								// Data de Liquidação
								if (linha.Substring(187, 8).Trim() != "" && Convert.ToInt64(linha.Substring(187, 8).Trim()) != 0)
								{
									// Same date and amount encodings as type 001, but with most
									// positions one character earlier (187 here against 188 there,
									// 241 against 242).
									data_debito_cc = Convert.ToDateTime(linha.Substring(193, 2) + "/" + linha.Substring(191, 2) + "/" + linha.Substring(187, 4));
								}

								// Valor da Liquidação
								if (linha.Substring(241, 15).Trim() != "")
								{
									valor_debitado = Convert.ToDecimal(linha.Substring(241, 13) + "," + linha.Substring(254, 2));
								}



								num_docto_sacado = linha.Substring(967, 27).Trim();

								// Ocorrencia retorno
								ocorr_pagador = linha.Substring(899, 10).Trim();

								recusado_coment = Descricao_Ocorrencias_Arq_Retorno_1000(ocorr_pagador);

								// Portador
								conta = linha.Substring(67, 40).Replace("'", " ");

								// Nosso Numero
								carteira = Utility.RetiraTodosCaracteresEspeciais(linha.Substring(107, 40).Trim());

								// Tarifa de Custas
								if (linha.Substring(147, 8).Trim() != "00000000")
								{
									// Only a field of exactly eight zeros leaves analise_debito
									// empty. A blank field still passes the test and is formatted,
									// giving spaces around the hyphen.
									analise_debito = linha.Substring(147, 5) + "-" + linha.Substring(152, 3);
								}



								// Rebate
								if (linha.Substring(256, 15).Trim() != "")
								{
									// The test looks at 15 characters from position 256, but only
									// the first four are converted, as a whole number with no
									// implied decimals.
									valor_rebate = Convert.ToInt32(linha.Substring(256, 4));
								}

								// Numero do Titulo
								data_mvto = linha.Substring(350, 2) + "/" + linha.Substring(346, 4);

								// A value that is 14 characters long after trimming is masked as
								// 2.3.3/4-2, so 12345678000190 becomes 12.345.678/0001-90.
								// Anything shorter is masked from its first 11 characters as
								// 3.3.3-2, so 12345678901 becomes 123.456.789-01.
								if (linha.Substring(263, 14).Trim().Length == 14)
								{
									n_documento = linha.Substring(263, 2) + "." + linha.Substring(265, 3) + "." + linha.Substring(268, 3) + "/" + linha.Substring(271, 4) + "-" + linha.Substring(275, 2);
								}
								else
								{
									n_documento = linha.Substring(263, 3) + "." + linha.Substring(266, 3) + "." + linha.Substring(269, 3) + "-" + linha.Substring(272, 2);
								}


								// Valor normal
								if (linha.Substring(196, 15).Trim() != "")
								{
									valor_normal = Convert.ToDecimal(linha.Substring(196, 13) + "," + linha.Substring(209, 2));
								}



								// Custas Edital
								if (linha.Substring(226, 15).Trim() != "")
								{
									// Here the field at position 226 goes to valor_tarifa and the
									// one at 211 goes to valor_iof, the reverse of their order in
									// type 001.
									valor_tarifa = Convert.ToDecimal(linha.Substring(226, 13) + "," + linha.Substring(239, 2));
								}

								// IOF
								if (linha.Substring(211, 15).Trim() != "")
								{
									valor_iof = Convert.ToDecimal(linha.Substring(211, 13) + "," + linha.Substring(224, 2));
								}




								// Custas de protesto
								if (linha.Substring(241, 15).Trim() != "")
								{
									valor_motivo1 = Convert.ToDecimal(linha.Substring(241, 13) + "," + linha.Substring(254, 2));
								}

								// codigopedido keeps the same 14 characters used for n_documento,
								// trimmed but without the mask.
								codigopedido = linha.Substring(263, 14).Trim();

								nosso_num = linha.Substring(951, 16).Trim();

								// numero do cartorio
								agencia = linha.Substring(179, 7) + "-" + linha.Substring(186, 1);

								grava = true;

								#endregion
							}
							else if (tipo_registro == "006") // COMPENSADO PELO CARTÓRIO
							{
								#region TIPO 6

								if (linha.Substring(959, 8).Trim() != "")
								{
									lancto = Convert.ToInt32(linha.Substring(959, 8));
								}

								// Dt. Pagto.
								if (linha.Substring(111, 8).Trim() != "" && Convert.ToInt64(linha.Substring(111, 8).Trim()) != 0)
								{
									data_debito_cc = Convert.ToDateTime(linha.Substring(117, 2) + "/" + linha.Substring(115, 2) + "/" + linha.Substring(111, 4));
								}

								// Data venc.
								if (linha.Substring(281, 8).Trim() != "" && Convert.ToInt64(linha.Substring(281, 8).Trim()) != 0)
								{
									data_venc = Convert.ToDateTime(linha.Substring(287, 2) + "/" + linha.Substring(285, 2) + "/" + linha.Substring(281, 4));
								}


								// Valor Pago
								if (linha.Substring(119, 15).Trim() != "")
								{
									valor_debitado = Convert.ToDecimal(linha.Substring(119, 13) + "," + linha.Substring(132, 2));
								}

								// Registro de origem
								num_docto_sacado = linha.Substring(446, 9).Trim();

								// Ocorrencia retorno
								ocorr_pagador = linha.Substring(899, 10).Trim();

								recusado_coment = Descricao_Ocorrencias_Arq_Retorno_1000(ocorr_pagador);

								// Nome arquivo
								nome_arquivo = linha.Substring(67, 44);

								// Numero do Titulo
								n_documento = linha.Substring(431, 15);

								// Nosso numero
								nosso_numero_cartorio = Utility.RetiraTodosCaracteresEspeciais(linha.Substring(368, 40).Trim());

								// Codigo do Banco
								if (linha.Substring(82, 4).Trim() != "")
								{
									// codbanco selects which of the two date layouts at position
									// 86 below applies. Any other code leaves data_recebimento
									// null.
									codbanco = Convert.ToInt32(linha.Substring(82, 4));
								}

								// data_leitura is read from the same field at position 111 as
								// data_debito_cc, so both columns hold the same date.
								if (linha.Substring(111, 8).Trim() != "" && Convert.ToInt64(linha.Substring(111, 8).Trim()) != 0)
								{
									data_leitura = Convert.ToDateTime(linha.Substring(117, 2) + "/" + linha.Substring(115, 2) + "/" + linha.Substring(111, 4));
								}

								// Datas
								if (codbanco == 239)
								{
									// Eight digits, yyyyMMdd, at position 86 are accepted only
									// when day, month and year stay within 31, 12 and 2100; these
									// are upper bounds only. Because && stops at the first false
									// test, a blank or all-zero field is rejected before the range
									// conversions run.
									if (linha.Substring(86, 8).Trim() != "" && Convert.ToInt64(linha.Substring(86, 8).Trim()) != 0 &&
										Convert.ToInt32(linha.Substring(92, 2)) <= 31 && Convert.ToInt32(linha.Substring(90, 2)) <= 12 && Convert.ToInt32(linha.Substring(86, 4)) <= 2100)
									{
										data_recebimento = Convert.ToDateTime(linha.Substring(92, 2) + "/" + linha.Substring(90, 2) + "/" + linha.Substring(86, 4));
									}
								}
								else if (codbanco == 179 || codbanco == 180 || codbanco == 181 || codbanco == 240)
								{
									// Six digits, yyMMdd, at position 86 are accepted under the
									// same kind of upper-bound checks on day and month.
									if (linha.Substring(86, 6).Trim() != "" && Convert.ToInt64(linha.Substring(86, 6).Trim()) != 0 &&
										Convert.ToInt32(linha.Substring(90, 2)) <= 31 && Convert.ToInt32(linha.Substring(88, 2)) <= 12 && Convert.ToInt32(linha.Substring(86, 2)) <= 99)
									{
										// The two-digit year is widened by the current culture's
										// calendar, which places it inside its two-digit-year
										// window. With a window ending in 2049, 05 becomes 2005.
										int ano = System.Globalization.CultureInfo.CurrentCulture.Calendar.ToFourDigitYear(Convert.ToInt32(linha.Substring(86, 2)));
										data_recebimento = Convert.ToDateTime(linha.Substring(90, 2) + "/" + linha.Substring(88, 2) + "/" + ano.ToString());
									}
								}



								// Mes/Ano
								if (linha.Substring(92, 3).Trim() != "" && Convert.ToInt64(linha.Substring(92, 3).Trim()) != 0)
								{
									// The three digits at position 92 count months from January
									// 1967, with 1 meaning January 1967 itself, so 13 adds 12
									// months and gives 01/1968. The literal 01/01/1967 parses the
									// same whatever day/month order the culture uses.
									DateTime meses = DateTime.Parse("01/01/1967").AddMonths(Convert.ToInt32(linha.Substring(92, 3).Trim()) - 1);
									data_mvto = meses.Month.ToString().PadLeft(2, '0') + "/" + meses.Year;
								}



								// Valor Cartório (valor_tarifa)
								if (linha.Substring(289, 15).Trim() != "")
								{
									// The five amounts of this layout sit in consecutive
									// 15-character fields: 289 for valor_normal, 304 for
									// valor_motivo1, 319 for valor_iof, 334 for valor_tarifa and
									// 349 for valor_custas_protesto. Type 006 is the only layout
									// that fills valor_custas_protesto.
									valor_normal = Convert.ToDecimal(linha.Substring(289, 13) + "," + linha.Substring(302, 2));
								}


								// Emolumentos (valor_motivo1)
								if (linha.Substring(304, 15).Trim() != "")
								{
									valor_motivo1 = Convert.ToDecimal(linha.Substring(304, 13) + "," + linha.Substring(317, 2));
								}

								// Cartório
								num_doc = linha.Substring(967, 27).Trim();

								// Número Título
								tipo_pedido = linha.Substring(40, 26);

								// controle participante
								nosso_num = linha.Substring(951, 16);

								// Valor liquidado (recebido)
								if (linha.Substring(334, 15).Trim() != "")
								{
									valor_tarifa = Convert.ToDecimal(linha.Substring(334, 13) + "," + linha.Substring(347, 2));
								}



								// Valor Principal
								if (linha.Substring(319, 15).Trim() != "")
								{
									valor_iof = Convert.ToDecimal(linha.Substring(319, 13) + "," + linha.Substring(332, 2));
								}



								// Valor de Custas de Protestos
								if (linha.Substring(349, 15).Trim() != "")
								{
									valor_custas_protesto = Convert.ToDecimal(linha.Substring(349, 13) + "," + linha.Substring(362, 2));
								}

								// Agencias
								banco = linha.Substring(134, 5);

								// recibo cartorio
								num_parc_especie = linha.Substring(91, 8).Trim();

								// Num. Documento
								num_documento = linha.Substring(368, 40).Trim();

								// CEP Sacado
								codigopedido = linha.Substring(10, 14);

								// conta cartorio
								agencia = linha.Substring(143, 7) + "-" + linha.Substring(150, 1);

								grava = true;

								#endregion
							}

							// Prefixes the current header description, joined by |, to this
							// record's own description before the record is stored or merged.
							if (!string.IsNullOrWhiteSpace(desc_ocorrencia))
							{
								recusado_coment = desc_ocorrencia + "|" + recusado_coment;
							}

							// Insere na tabela informações do Lote.
							if (grava)
							{
								// A row is added when the record has no Lancto (0) or when no row
								// yet carries that Lancto. Otherwise the record is merged into the
								// existing row below. The filter is built from an int, so the
								// Select expression is always a plain numeric comparison.
								if (lancto == 0 || lote.Select("Lancto = " + lancto.ToString()).Length == 0)
								{
									// Insere novo registro.
									lote.Rows.Add(new object[]
									{
											id_Arquivo_Retorno,		// CODIGO ARQUIVO RETORNO
											lancto,					// LANCAMENTO C/CORRENTE
											numerotci,				// NUMERO T.C.I
											data_debito_cc,			// DATA DE DEBITO EM C/CORRENTE
											valor_debitado,			// VALOR DEBITADO EM CONTA
											num_docto_sacado,		// NUMERO DO DOCUMENTO/DESPESA
											ocorr_pagador,			// OCORRENCIAS DO PAGADOR

											recusado_coment,		// DESCRICAO OCORRENCIAS

											// CREDITOS DETALHADOS
											valor_normal,			// VALOR NORMAL
											valor_iof,				// VALOR DO IOF
											valor_tarifa,			// VALOR DE TARIFAS/CUSTAS CARTORARIAS
											valor_custas_protesto,	// VALOR DE CUSTAS DE PROTESTO
											valor_motivo1,

											data_recebimento,		// DATA DO RECEBIMENTO
											data_leitura,			// DATA DEPOSITO (DATA DO PAGTO)
											data_credito,			// DATA DE CREDITO
											codbanco_cobranca,		// CODIGO DO BANCO DE COBRANCA
											valor_cobrado,			// VALOR COBRADO
											n_documento,
											coment_calc,
											linha_detalhe,
											codbanco,				// COD.BANCO
											data_mvto,				// MÊS/ANO
											tipo_pedido,
											codigopedido,
											banco,
											nosso_num,				// NOSSO NUMERO
											pedido,
											num_parc_especie,		// NÚMERO DA CERTIDÃO (RECIBO)
											num_documento,			// NUMERO DOCUMENTO
											ocorr_banco_atual,
											valor_rebate,
											conta,
											nome_arquivo,			// NOME ARQUIVO
											nosso_numero_cartorio,
											carteira,
											analise_debito,
											num_doc,				// Numero do cartório
											data_venc,				// DATA DE VENCIMENTO
											agencia
									});

									x++;
								}
								else
								{
									// Atualiza registros de retorno posteriores ao registro original
									// Registros de rejeição ou devolução devem ser atribuídos ao
									// registro de remessa original.
									if (ocorr_pagador == "62")  // DEBITO EFETUADO
									{
										// Reached only when the whole trimmed ten-character code
										// field equals 62; a field such as 6263 goes to the else
										// branch. The existing description is kept ahead of the
										// new one, joined by |.
										string desc_ocorrencia_atual = lote.Select("Lancto = " + lancto.ToString())[0]["Descricao_Ocorrencia"].ToString() + "|" + recusado_coment;

										// Delete marks the old row, and AcceptChanges commits that
										// deletion, together with every other pending change in
										// the table. The row is physically removed before its
										// replacement is added.
										lote.Select("Lancto = " + lancto.ToString())[0].Delete();
										lote.AcceptChanges();

										// The replacement takes every value from the current 62
										// record except the description, which keeps the history
										// gathered so far. The new row goes to the end of the
										// table, not to the old row's position.
										lote.Rows.Add(new object[]
										 {
										  id_Arquivo_Retorno,
										  lancto,
										  numerotci,
										  data_debito_cc,
										  valor_debitado,
										  num_docto_sacado,
										  ocorr_pagador,
										  desc_ocorrencia_atual,

										  valor_normal,
										  valor_iof,
										  valor_tarifa,
										  valor_custas_protesto,
										  valor_motivo1,

										  data_recebimento,
										  data_leitura,
										  data_credito,
										  codbanco_cobranca,
										  valor_cobrado,
										  n_documento,
										  coment_calc,
										  linha_detalhe,
										  codbanco,
										  data_mvto,
										  tipo_pedido,
										  codigopedido,
										  banco,
										  nosso_num,
										  pedido,
										  num_parc_especie,
										  num_documento,
										  ocorr_banco_atual,
										  valor_rebate,
										  conta,
										  nome_arquivo,
										  nosso_numero_cartorio,
										  carteira,
										  analise_debito,
										  num_doc,
										  data_venc,
										  agencia
										 });
									}
									else
									{
										// A row whose Ocorrencia_Banco is already 62 keeps that
										// code. Any other stored code is overwritten by the latest
										// record's code.
										if (lote.Select("Lancto = " + lancto.ToString())[0]["Ocorrencia_Banco"].ToString() != "62") // DEBITO EFETUADO (POR TER RECEBIDO DADOS DO CARTORIO...)
										{
											lote.Select("Lancto = " + lancto.ToString())[0]["Ocorrencia_Banco"] = ocorr_pagador;
										}

										// The description is appended only when it is not already
										// contained in the stored text, and an empty
										// recusado_coment is always contained, so it adds nothing.
										// The | separator is left out when the stored description
										// is empty.
										if (!lote.Select("Lancto = " + lancto.ToString())[0]["Descricao_Ocorrencia"].ToString().Contains(recusado_coment))
										{
											DataRow tlNovaLinha = lote.Select("Lancto = " + lancto.ToString())[0];
											tlNovaLinha["Descricao_Ocorrencia"] = tlNovaLinha["Descricao_Ocorrencia"]?.ToString() +
												(lote.Select("Lancto = " + lancto.ToString())[0]["Descricao_Ocorrencia"].ToString() == "" ?
												"" :
												"|") + recusado_coment;
										}
									}
								}
							}

							#endregion
						}

					}
				}

				// The table is returned from inside try, so the finally block below still runs
				// before the caller receives it.
				return lote;

			}
			catch (GoException ex)
			{
				// Each catch throws a new exception of the same type carrying only the message.
				// The caller sees neither the original stack trace nor any inner exception.
				throw new GoException(ex.Message);
			}
			catch (GoExceptionOperacional ex)
			{
				throw new GoExceptionOperacional(ex.Message);
			}
			catch (Exception ex)
			{
				// Any other failure, such as a Substring past the end of a short line or a failed
				// Convert or date parse, reaches the caller as a plain Exception.
				throw new Exception(ex.Message);
			}
			finally
			{
				reader = null;
				lote?.Dispose();
			}
		}

		/// <summary>
		/// Splits a string of two-character occurrence codes from the left and describes each with
		/// the fixed table below, joining the results with |. For example, 6263 gives "62 - Débito
		/// efetuado|63 - Débito não efetuado". Empty or whitespace-only input skips the loop and
		/// returns an empty string.
		/// </summary>
		protected string Descricao_Ocorrencias_Arq_Retorno_1000(string ocorrencias)
		{
			string ocorr = string.Empty;
			string oc = string.Empty;
			string retorno = string.Empty;

			try
			{
				while (ocorrencias.Trim() != "")
				{
					// The scan stops when a code equals the one just handled, so 6262 yields a
					// single description. Codes repeated with others in between, as in 626362, are
					// each described again.
					if (oc == ocorrencias.Substring(0, 2))
					{
						break;
					}
					else
					{
						oc = ocorrencias.Substring(0, 2);

						// A code without an entry here is reported as the bare code, without a
						// description.
						if (oc == "00") retorno = "00 - Registro válido (Agendado)";
						else if (oc == "01") retorno = "01 - Arquivo sem registro do tipo Header";
						else if (oc == "02") retorno = "02 - Arquivo sem registro do tipo Detalhe";
						else if (oc == "03") retorno = "03 - Arquivo sem registro do tipo Trailler";
						else if (oc == "04") retorno = "04 - Registro do tipo Header com número sequencial inválido";
						else if (oc == "05") retorno = "05 - Registro Detalhe fora de sequência";
						else if (oc == "06") retorno = "06 - Quantidade de registros inválida";
						else if (oc == "07") retorno = "07 - Totalização dos valores inválida";
						else if (oc == "08") retorno = "08 - Código de comunicação inválido";
						else if (oc == "09") retorno = "09 - Tipo de inscrição da empresa administradora inválido";
						else if (oc == "10") retorno = "10 - CNPJ/CPF da empresa administradora inválido";
						else if (oc == "11") retorno = "11 - Empresa administradora inexistente";
						else if (oc == "12") retorno = "12 - Número do lote inválido";
						else if (oc == "13") retorno = "13 - Tipo de arquivo inválido";
						else if (oc == "14") retorno = "14 - Identificador do tributo inválido";
						else if (oc == "15") retorno = "15 - Tipo de movimento inválido";
						else if (oc == "16") retorno = "16 - Tipo de inscrição do cliente inválido";
						else if (oc == "17") retorno = "17 - CNPJ/CPF do cliente inválido ou não informado";
						else if (oc == "18") retorno = "18 - Agência/Dígito para débito inexistente ou inválida";
						else if (oc == "19") retorno = "19 - Agência/Conta para débito inexistente";
						else if (oc == "20") retorno = "20 - Razão conta inválida";
						else if (oc == "21") retorno = "21 - Agência e conta não pertencem a administradora";
						else if (oc == "22") retorno = "22 - Data para efetivação do débito inválida";
						else if (oc == "23") retorno = "23 - Indicador para autorização do débito inválido";
						else if (oc == "24") retorno = "24 - Data de vencimento inválida";
						else if (oc == "25") retorno = "25 - Tipo de DARF inválido";
						else if (oc == "26") retorno = "26 - Período de apuração DARF inválido";
						else if (oc == "27") retorno = "27 - Percentual de cálculo DARF inválido";
						else if (oc == "28") retorno = "28 - Código de receita inválido";
						else if (oc == "29") retorno = "29 - Grupo de receita inválido";
						else if (oc == "30") retorno = "30 - Tipo de receita inválido";
						else if (oc == "31") retorno = "31 - Valores inválidos";
						else if (oc == "32") retorno = "32 - Dados (nome, endereço, CEP) do cliente inválidos";
						else if (oc == "33") retorno = "33 - Referência inválida";
						else if (oc == "34") retorno = "34 - Inscrição estadual ou código do município inválido";
						else if (oc == "35") retorno = "35 - Inscrição da dívida ativa ou número da etiqueta inválido";
						else if (oc == "36") retorno = "36 - Número do parcelamento/AIIM/OEICM inválido";
						else if (oc == "37") retorno = "37 - Número de inscrição GRCI inexistente ou inválido";
						else if (oc == "38") retorno = "38 - Competência inválida";
						else if (oc == "42") retorno = "42 - CEI inválido ou não informado";
						else if (oc == "44") retorno = "44 - Tipo de registro inválido";
						else if (oc == "45") retorno = "45 - Agência para débito inválida";
						else if (oc == "46") retorno = "46 - Nome da empresa administradora inválido";
						else if (oc == "47") retorno = "47 - Conta empresa inválida";
						else if (oc == "48") retorno = "48 - UF inválida";
						else if (oc == "49") retorno = "49 - Número sequência registro inválido";
						else if (oc == "50") retorno = "50 - Código outras entidades inválido";
						else if (oc == "51") retorno = "51 - Tributo não agendado";
						else if (oc == "52") retorno = "52 - Dígito da inscrição inválido";
						else if (oc == "53") retorno = "53 - Devolução por exclusão de conta";
						else if (oc == "54") retorno = "54 - Devolução por substituição de conta";
						else if (oc == "55") retorno = "55 - Devolução por exclusão de empresa";
						else if (oc == "56") retorno = "56 - Data de pagamento menor que o limite inferior";
						else if (oc == "57") retorno = "57 - Data de pagamento maior que o limite superior";
						else if (oc == "58") retorno = "58 - DEICMEME/DI inválido";
						else if (oc == "59") retorno = "59 - Registro Header inválido, todo lote será devolvido";
						else if (oc == "60") retorno = "60 - Registro Trailler inválido, todo lote será devolvido";
						else if (oc == "61") retorno = "61 - CNPJ não pertence ao lote enviado";
						else if (oc == "62") retorno = "62 - Débito efetuado";
						else if (oc == "63") retorno = "63 - Débito não efetuado";
						else if (oc == "64") retorno = "64 - Data de gravação inválida";
						else if (oc == "66") retorno = "66 - Identificador do documento inválido ou não informado";
						else if (oc == "67") retorno = "67 - Registro com número lote diferente do Header";
						else if (oc == "68") retorno = "68 - Feriado local";
						else if (oc == "69") retorno = "69 - Código de pagamento inválido";
						else if (oc == "70") retorno = "70 - Código identificador do contribuinte GPS inválido";
						else if (oc == "71") retorno = "71 - Identificador do contribuinte inválido";
						else if (oc == "74") retorno = "74 - Quota inválida";
						else if (oc == "75") retorno = "75 - Ano de exercício inválido";
						else if (oc == "77") retorno = "77 - Código de barras/Dígito inválido";
						else if (oc == "78") retorno = "78 - Empresa/Concessionária não cadastrada";
						else if (oc == "79") retorno = "79 - Tributo não cadastrado";
						else if (oc == "80") retorno = "80 - Recebimento inválido. Cota única vencida";
						else if (oc == "81") retorno = "81 - Recebimento inválido. Parcela vencida";
						else if (oc == "82") retorno = "82 - Recebimento inválido. Documento atrasado";
						else if (oc == "83") retorno = "83 - Conta já está programada para pagamento";
						else if (oc == "84") retorno = "84 - Data de débito excede o prazo limite de pagamento";
						else if (oc == "85") retorno = "85 - Canal de acolhimento inválido para esta empresa";
						else if (oc == "86") retorno = "86 - Canal de acolhimento inválido para este tributo";
						else if (oc == "87") retorno = "87 - Valor recebido inválido";
						else if (oc == "88") retorno = "88 - Alteração de agendamento inválida";
						else if (oc == "89") retorno = "89 - Exclusão de agendamento inválida";
						else if (oc == "90") retorno = "90 - Concessionária/Empresa não cadastrada para pagamento";
						else if (oc == "94") retorno = "94 - Lacre de conectividade digitado inválido";
						else if (oc == "95") retorno = "95 - Identificador digitado inválido";
						else if (oc == "96") retorno = "96 - Permitido pagar somente IPTU desse exercício";
						else if (oc == "97") retorno = "97 - Erro genérico";
						else if (oc == "98") retorno = "98 - Sistema indisponível";
						else if (oc == "99") retorno = "99 - Mais de 5 (cinco) motivos";
						else retorno = oc;
					}

					// The first description starts the result, and each later one is appended
					// after |.
					if (ocorr == "")
					{
						ocorr = retorno;
					}
					else
					{
						ocorr = ocorr + "|" + retorno;
					}

					// Drops the two characters just handled. An odd-length input leaves one
					// non-blank character, so the next Substring(0, 2) throws, and the catch
					// blocks pass that on as an Exception.
					ocorrencias = ocorrencias.Remove(0, 2);
				}
				return ocorr;
			}
			catch (GoException ex)
			{
				throw new GoException(ex.Message);
			}
			catch (GoExceptionOperacional ex)
			{
				throw new GoExceptionOperacional(ex.Message);
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}

		#endregion
	}
}
