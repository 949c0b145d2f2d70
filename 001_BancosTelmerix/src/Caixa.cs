/*
 * Builds and parses the fixed-width text files exchanged with bank 104: the NIS registration file,
 * salary credit, account debit, electronic payments and billing remittances, plus readers for
 * their return and statement files. Builders append to StringBuilder fields (_Arquivo or
 * _oRemessaCobranca) through small write helpers and keep their running counters in fields, so
 * each public build resets that state on entry and one instance serves one build at a time.
 * Readers take a Stream, text or pre-split rows, slice columns with Substring and fill DataTables
 * whose column order must match the object arrays passed to Rows.Add. The billing return readers
 * need Tamanho_Linha and odsBaixa set by the caller first, and they gather per-occurrence totals
 * in _ResProc before writing them out.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Text;

namespace BancosTelmerix
{
	/// <summary>
	/// Implements the IBancos and IRemessaCobranca members for bank code 104. Members this bank
	/// does not offer (GPS files, the generic LerArquivo and the PIX readers) throw
	/// NotSupportedException, and LerDebitoAutomatico throws a plain Exception.
	/// </summary>
	public class Caixa : IBancos, IRemessaCobranca
	{
		#region Variáveis Privadas
		private string _Nome_Banco = string.Empty;
		private string _ErroValidacaoRetorno = string.Empty;
		/// <summary>
		/// Output buffer for the NIS, salary credit, account debit and electronic payment builders.
		/// Each of those public builders assigns a new StringBuilder on entry, and EscreveLinha,
		/// the *_PE and Tipo_pagto_* writers and the Append_* helpers write into whatever instance
		/// is current, so they must run inside such a build.
		/// </summary>
		private StringBuilder _Arquivo;
		private int _Codigo_Banco;
		/// <summary>
		/// Data_Arquivo and Data_Credito are only stored here and copied into the Resumo row by the
		/// three billing return readers; Valida_Ret_Pagto_Eletronico also sets Data_Arquivo from a
		/// return header.
		/// </summary>
		private DateTime _Data_Arquivo;
		private DateTime _Data_Credito;
		/// <summary>
		/// Selects the 240- or 400-column branch in LerRetornoCobranca(StringBuilder),
		/// Pega_Data_Credito, Pega_Data_Arquivo and Valida_Arq_Retorno. With any other value the
		/// first does no parsing, the two date getters return null and the validator reports an
		/// unsupported layout.
		/// </summary>
		private int _Tamanho_Linha;
		private int _Tipo_Arquivo_Retorno;
		/// <summary>
		/// DataSet the billing return readers write into. The caller must supply tables transacao,
		/// Resumo, Titulos, Registros_Rejeitados, Baixas_Rejeitadas and Ocorrencias whose columns
		/// line up with the object arrays added below, or Rows.Add throws.
		/// </summary>
		private DataSet _odsBaixa;
		/// <summary>
		/// _odsRemessaCobranca and _oRemessaCobranca hold the caller's movement DataSet and the
		/// text being built by Gerar_Remessa_Cobranca; the private remittance helpers read and
		/// write only through these fields.
		/// </summary>
		private DataSet _odsRemessaCobranca;
		private StringBuilder _oRemessaCobranca;
		/// <summary>
		/// Running record number of the billing remittance: each P, Q, R and S segment adds one and
		/// is stamped with it, each lot trailer and the file trailer add two, and the final value
		/// is the record count written in the file trailer.
		/// </summary>
		private int _SequencialCobranca = 0;
		/// <summary>
		/// _idRemessa selects the Headers row; _drCobranca is that row and _LoteCobranca the Lotes
		/// row being written, both set before the helpers that read them are called.
		/// </summary>
		private int _idRemessa = 0;
		private DataRow _drCobranca;
		private DataRow _LoteCobranca;
		/// <summary>
		/// Per-lot totals reset for each Lotes row in Lote_Cobranca: the title value sum, the title
		/// count and the record count (lot header, segments and lot trailer), all written by
		/// Trailler_Lote.
		/// </summary>
		private Decimal _tot_titulos_cobranca = 0;
		private int _qtde_titulos_cobranca = 0;
		private int _qtde_reg_lote = 0;
		/// <summary>
		/// Rejection code descriptions, built on first use by Ocorrencias_Cobranca and kept for the
		/// life of the instance.
		/// </summary>
		private Dictionary<string, string> _oCorr_Cobranca;
		/// <summary>
		/// Message lines of the receipt being written, rebuilt for every receipt; segment R takes
		/// the first line and segment S up to the next four.
		/// </summary>
		private List<string> _oHistRecibos;
		/// <summary>
		/// Quantity and value totals per occurrence code for the current return read; each reader
		/// replaces it with a new list before parsing, and Gravar_Totais_Transacao writes it out in
		/// key order.
		/// </summary>
		private SortedList<string, TransacoesRetornoCobranca> _ResProc;
		/// <summary>
		/// _SeqGeral numbers every line written by EscreveLinha across the whole NIS file;
		/// _SeqCampo numbers the lines within one record group and is reset by
		/// Montar_Arquivo_CadNIS at each group start.
		/// </summary>
		private int _SeqGeral = 0;
		private int _SeqCampo = 0;
		/// <summary>
		/// Counts company groups for the registration trailer. It is reset at the start of
		/// Montar_Arquivo_CadNIS, so each build counts only its own companies.
		/// </summary>
		private int _ContaEmpresas = 0;

		#endregion


		/// <summary>
		/// Only the bank code and name are fixed here; dates, line size and the return DataSet keep
		/// their defaults until the caller sets them.
		/// </summary>
		public Caixa()
		{
			this._Codigo_Banco = 104;
			this._Nome_Banco = "Caixa Economica Federal";
		}

		#region Propriedades
		public int Codigo_Banco
		{
			get
			{
				return this._Codigo_Banco;
			}
		}

		public DateTime Data_Arquivo
		{
			get
			{
				return this._Data_Arquivo;
			}

			set
			{
				this._Data_Arquivo = value;
			}
		}

		public DateTime Data_Credito
		{
			get
			{
				return this._Data_Credito;
			}

			set
			{
				this._Data_Credito = value;
			}
		}

		public int Tamanho_Linha
		{
			get
			{
				return this._Tamanho_Linha;
			}

			set
			{
				this._Tamanho_Linha = value;
			}
		}

		public string Nome_Banco
		{
			get
			{
				return this._Nome_Banco;
			}
		}

		/// <summary>
		/// Holds the message from the most recent validation that returned false; passing
		/// validations do not write it, so read it only after a false result.
		/// </summary>
		public string ErroValidacaoRetorno
		{
			get
			{
				return this._ErroValidacaoRetorno;
			}
		}

		/// <summary>
		/// Write-only entry for the DataSet the billing return readers fill;
		/// LerRetornoCobranca(StringBuilder) returns this same object and calls Dispose on it in
		/// its finally block.
		/// </summary>
		public DataSet odsBaixa
		{
			set
			{
				this._odsBaixa = value;
			}
		}

		public int Tipo_Arquivo_Retorno
		{
			set
			{
				this._Tipo_Arquivo_Retorno = value;
			}

			get
			{
				return this._Tipo_Arquivo_Retorno;
			}
		}
		#endregion

		#region Métodos Públicos
		/// <summary>
		/// Writes the NIS registration file from three tables: Tables[0] row 0 for the sender
		/// (cnpj, nome), Tables[1] for companies and Tables[2] for employees linked by empresa. The
		/// output is a type 00 header, then per company a 01 group, one 02 group per employee and a
		/// 98 company trailer, and finally a 99 file trailer, each field on its own line through
		/// EscreveLinha. The result is a new StringBuilder holding the text after
		/// Utility.RetiraCaracteresEspeciais, not the shared buffer.
		/// </summary>
		public StringBuilder Montar_Arquivo_CadNIS(DataSet oDs, bool retificacao, int versao)
		{
			try
			{
				// All three counters must start at zero: EscreveLinha numbers lines from
				// _SeqGeral, and LerArquivoNIS rejects a file whose first line is not numbered
				// 00000000001.
				this._Arquivo = new StringBuilder(string.Empty);
				this._SeqCampo = 0;
				this._SeqGeral = 0;
				this._ContaEmpresas = 0;

				this.EscreveLinha(0, 900, 0, "C");
				this.EscreveLinha(0, 829, 0, oDs.Tables[0].Rows[0]["cnpj"].ToString().PadLeft(14, '0'));
				this.EscreveLinha(0, 313, 0, oDs.Tables[0].Rows[0]["nome"].ToString());
				this.EscreveLinha(0, 413, 0, retificacao ? "R" : "O");
				this.EscreveLinha(0, 903, 0, DateTime.Now.ToString("ddMMyyyy"));
				this.EscreveLinha(0, 913, 0, "0003");

				DateTime date;
				string day;
				string month;
				string year;

				foreach (DataRow oEmp in oDs.Tables[1].Rows)
				{
					// Each group restarts its field sequence (columns 42-44) at 000; the same
					// reset happens before each employee group and each trailer.
					this._SeqCampo = 0;
					this._ContaEmpresas++;

					// Company identification: tipo_identif '1' writes a 14-digit document under
					// 0378; any other type with a non-blank document writes it zero-padded to 12
					// and cut to its first 12 characters under 0379, e.g. '123' becomes
					// '000000000123'. A blank document writes no identification line.
					// LerArquivoNIS reads these two codes back as CNPJ and CAI.
					if (oEmp["tipo_identif"].ToString() == "1")
					{
						this.EscreveLinha(1, 378, 0, oEmp["cnpj"].ToString().PadLeft(14, '0'));
					}
					else if (!string.IsNullOrWhiteSpace(oEmp["cnpj"].ToString()))
					{
						this.EscreveLinha(1, 379, 0, oEmp["cnpj"].ToString().PadLeft(12, '0').Substring(0, 12));
					}

					this.EscreveLinha(1, 104, 0, oEmp["nome"].ToString());

					// Employees are matched by comparing their empresa column with the company
					// codigo as a quoted literal in DataTable.Select.
					foreach (DataRow oFun in oDs.Tables[2].Select("empresa = '" + oEmp["codigo"].ToString() + "'"))
					{
						this._SeqCampo = 0;

						// The first line of each employee group is field 902 with 'I';
						// LerArquivoNIS sends occurrences on field 0902 to the general occurrence
						// table instead of tying them to the employee.
						this.EscreveLinha(2, 902, 0, "I");

						if (!string.IsNullOrWhiteSpace(oFun["cpf_atendente"].ToString()))
						{
							this.EscreveLinha(2, 419, 0, oFun["cpf_atendente"].ToString().PadLeft(11, '0'));
						}

						// Employee key: company code padded to 4 plus employee code padded to 6,
						// e.g. codigo 12 and funcionario 345 give '0012000345'. LerArquivoNIS
						// splits it back at columns 53-56 and 57-62, so both codes must fit those
						// widths.
						this.EscreveLinha(2, 422, 0, oEmp["codigo"].ToString().PadLeft(4, '0') + oFun["funcionario"].ToString().PadLeft(6, '0'));
						this.EscreveLinha(2, 195, 0, oFun["nome"].ToString());

						// The birth date is required: a DBNull here throws on conversion and the
						// whole build fails.
						this.EscreveLinha(2, 197, 0, Convert.ToDateTime(oFun["dtnascimento"]).ToString("ddMMyyyy"));
						// Missing or empty parent names are written as the literals IGNORADA and
						// IGNORADO, so these lines are always present.
						string nomeMae = (!Convert.IsDBNull(oFun["nomemae"]) && !string.IsNullOrEmpty(oFun["nomemae"].ToString())) ? oFun["nomemae"].ToString() : "IGNORADA";
						this.EscreveLinha(2, 200, 0, nomeMae);
						string nomePai = (!Convert.IsDBNull(oFun["nomepai"]) && !string.IsNullOrEmpty(oFun["nomepai"].ToString())) ? oFun["nomepai"].ToString() : "IGNORADO";
						this.EscreveLinha(2, 199, 0, nomePai);

						if (!Convert.IsDBNull(oFun["natural_cod_ibge"]) && !string.IsNullOrWhiteSpace(oFun["natural_cod_ibge"].ToString()))
						{
							this.EscreveLinha(2, 390, 0, oFun["natural_cod_ibge"].ToString().PadLeft(7, '0'));
						}

						this.EscreveLinha(2, 201, 0, oFun["sexo"].ToString());
						
						// The third EscreveLinha argument numbers sub-items of one field code
						// (columns 49-50): nationality is item 0 and its detail item 1 of field
						// 386. Both are written even when empty, the first then as '0000'.
						this.EscreveLinha(2, 386, 0, oFun["nacionalidade"].ToString().PadLeft(4, '0'));
						this.EscreveLinha(2, 386, 1, oFun["detalhe_nacionalidade"].ToString());

						this.EscreveLinha(2, 370, 0, oFun["cpf"].ToString().PadLeft(11, '0'));

						// The electoral title, zone and section are written together and only when
						// the title is non-blank and not '0'.
						if (!string.IsNullOrWhiteSpace(oFun["titulo_eleitor"].ToString()) && oFun["titulo_eleitor"].ToString() != "0")
						{
							this.EscreveLinha(2, 371, 0, oFun["titulo_eleitor"].ToString().PadLeft(13, '0'));
							this.EscreveLinha(2, 371, 1, oFun["zona_eleitoral"].ToString().PadLeft(4, '0'));
							this.EscreveLinha(2, 371, 2, oFun["secao_eleitoral"].ToString().PadLeft(4, '0'));
						}

						// Work card number, series and state are always written; an empty number
						// or series becomes all zeros after padding.
						this.EscreveLinha(2, 373, 0, oFun["cart_profiss"].ToString().PadLeft(7, '0'));
						this.EscreveLinha(2, 373, 1, oFun["serie_profiss"].ToString().PadLeft(5, '0'));
						this.EscreveLinha(2, 373, 2, oFun["uf_profiss"].ToString());
						
						// The work card issue date is optional and is skipped only for DBNull.
						if (!Convert.IsDBNull(oFun["emissao_profiss"]))
						{
							this.EscreveLinha(2, 373, 3, Convert.ToDateTime(oFun["emissao_profiss"]).ToString("ddMMyyyy"));
						}

						// Passport block, written only when a passport number exists: number,
						// state, optional issue date, a country marker, optional expiry date and
						// the issuing country code. The marker is '44' when pais_emissao_pass
						// reads BRAZIL or BRASIL in any letter case, '82' otherwise.
						if (oFun["numero_passaporte"].ToString() != "")
						{
							this.EscreveLinha(2, 377, 0, oFun["numero_passaporte"].ToString());
							this.EscreveLinha(2, 377, 1, oFun["uf_passaporte"].ToString());

							if (!Convert.IsDBNull(oFun["data_emissao_pass"]))
							{
								this.EscreveLinha(2, 377, 2, Convert.ToDateTime(oFun["data_emissao_pass"]).ToString("ddMMyyyy"));
							}

							if (oFun["pais_emissao_pass"].ToString().ToUpper() != "BRAZIL" && oFun["pais_emissao_pass"].ToString().ToUpper() != "BRASIL")
							{
								this.EscreveLinha(2, 377, 3, "82");
							}
							else
							{
								this.EscreveLinha(2, 377, 3, "44");
							}

							if (!Convert.IsDBNull(oFun["data_validade_pass"]))
							{
								this.EscreveLinha(2, 377, 4, Convert.ToDateTime(oFun["data_validade_pass"]).ToString("ddMMyyyy"));
							}

							this.EscreveLinha(2, 377, 5, oFun["cod_pais_emissao_pass"].ToString().PadLeft(4, '0'));
						}

						// Arrival date, naturalization act and naturalization date are each
						// written only when the column is neither DBNull nor empty.
						if (!Convert.IsDBNull(oFun["data_chegada"]) && oFun["data_chegada"].ToString() != "")
						{
							this.EscreveLinha(2, 391, 0, Convert.ToDateTime(oFun["data_chegada"]).ToString("ddMMyyyy"));
						}

						if (!Convert.IsDBNull(oFun["portaria_naturalizacao"]) && oFun["portaria_naturalizacao"].ToString() != "")
						{
							this.EscreveLinha(2, 401, 0, oFun["portaria_naturalizacao"].ToString());
						}

						if (!Convert.IsDBNull(oFun["data_naturalizacao"]) && oFun["data_naturalizacao"].ToString() != "")
						{
							this.EscreveLinha(2, 815, 0, Convert.ToDateTime(oFun["data_naturalizacao"]).ToString("ddMMyyyy"));
						}

						// Phone field 809: the fixed line is used when ddd_fixo is present,
						// otherwise the mobile one, and item 2 tells them apart ('1' for the fixed
						// branch, '7' for the mobile one). With neither DDD the field is omitted
						// even if a number exists.
						if (!Convert.IsDBNull(oFun["ddd_fixo"]) && oFun["ddd_fixo"].ToString() != "")
						{
							this.EscreveLinha(2, 809, 0, oFun["ddd_fixo"].ToString().PadLeft(3, '0'));
							this.EscreveLinha(2, 809, 1, Utility.SoNumeros(oFun["telefone_fixo"].ToString(), 9));
							this.EscreveLinha(2, 809, 2, "1");
						}
						else if (!Convert.IsDBNull(oFun["ddd_celular"]) && oFun["ddd_celular"].ToString() != "")
						{
							this.EscreveLinha(2, 809, 0, oFun["ddd_celular"].ToString().PadLeft(3, '0'));
							this.EscreveLinha(2, 809, 1, Utility.SoNumeros(oFun["telefone_celular"].ToString(), 9));
							this.EscreveLinha(2, 809, 2, "7");
						}

						if (!Convert.IsDBNull(oFun["email"]) && oFun["email"].ToString() != "")
						{
							this.EscreveLinha(2, 810, 0, oFun["email"].ToString());
						}

						// Address field 911: items 1, 2 and 4 are always written with the
						// constants '3', 'R' and 'NUM', while CEP, street, number, complement and
						// district are added only when present, so the group may carry the
						// constants without the data.
						if (!Convert.IsDBNull(oFun["cep"]) && oFun["cep"].ToString() != "")
						{
							this.EscreveLinha(2, 911, 0, oFun["cep"].ToString().PadLeft(8, '0'));
						}

						this.EscreveLinha(2, 911, 1, "3");
						this.EscreveLinha(2, 911, 2, "R");

						if (!Convert.IsDBNull(oFun["endereco"]) && oFun["endereco"].ToString() != "")
						{
							this.EscreveLinha(2, 911, 3, oFun["endereco"].ToString());
						}

						this.EscreveLinha(2, 911, 4, "NUM");

						if (!Convert.IsDBNull(oFun["numero_ender"]) && oFun["numero_ender"].ToString() != "")
						{
							this.EscreveLinha(2, 911, 5, oFun["numero_ender"].ToString());
						}

						if (!Convert.IsDBNull(oFun["complemento"]) && oFun["complemento"].ToString() != "")
						{
							this.EscreveLinha(2, 911, 6, oFun["complemento"].ToString());
						}

						if (!Convert.IsDBNull(oFun["bairro"]) && oFun["bairro"].ToString() != "")
						{
							this.EscreveLinha(2, 911, 7, oFun["bairro"].ToString());
						}

						// Unlike the other address items, the IBGE code is written whenever it is
						// not DBNull, even if empty.
						if (!Convert.IsDBNull(oFun["cod_ibge_ender"]))
						{
							this.EscreveLinha(2, 911, 8, oFun["cod_ibge_ender"].ToString());
						}

						// The postal box and its CEP go together, only when a box number exists.
						if (!Convert.IsDBNull(oFun["caixa_postal"]) && oFun["caixa_postal"].ToString() != "")
						{
							this.EscreveLinha(2, 938, 0, oFun["caixa_postal"].ToString().PadLeft(15, '0'));
							this.EscreveLinha(2, 938, 1, oFun["cep_caixa_postal"].ToString().PadLeft(8, '0'));
						}

						// Employer link in field 292: item 0 is '59' for tipo_identif '1' and '60'
						// otherwise, item 1 is the company document through Utility.SoNumeros with
						// length 14 or 11, and item 2 the admission date when present.
						this.EscreveLinha(2, 292, 0, oEmp["tipo_identif"].ToString() == "1" ? "59" : "60");

						if (oEmp["tipo_identif"].ToString() == "1")
						{
							this.EscreveLinha(2, 292, 1, Utility.SoNumeros(oEmp["cnpj"].ToString(), 14));
						}
						else if (!string.IsNullOrWhiteSpace(oEmp["cnpj"].ToString()))
						{
							this.EscreveLinha(2, 292, 1, Utility.SoNumeros(oEmp["cnpj"].ToString(), 11));
						}

						if (!Convert.IsDBNull(oFun["data_admissao"]) && oFun["data_admissao"].ToString() != "")
						{
							this.EscreveLinha(2, 292, 2, Convert.ToDateTime(oFun["data_admissao"]).ToString("ddMMyyyy"));
						}
					}

					// The company trailer (type 98) repeats the identification line and then
					// writes the line count.
					this._SeqCampo = 0;

					if (oEmp["tipo_identif"].ToString() == "1")
					{
						this.EscreveLinha(98, 378, 0, oEmp["cnpj"].ToString().PadLeft(14, '0'));
					}
					else if (!string.IsNullOrWhiteSpace(oEmp["cnpj"].ToString()))
					{
						this.EscreveLinha(98, 379, 0, oEmp["cnpj"].ToString().PadLeft(12, '0').Substring(0, 12));
					}

					// Line count of the 98 trailer: _SeqGeral already includes the identification
					// line just written, the argument is computed before EscreveLinha increments
					// it, and subtracting 5 removes the six header lines while counting this line.
					// Example: 6 header lines, 2 company lines, 20 employee lines and 1 trailer
					// identification give _SeqGeral 29 and a count of 24. The count is cumulative
					// from the first company, not per company.
					this.EscreveLinha(98, 912, 0, (this._SeqGeral - 5).ToString().PadLeft(9, '0'));
				}

				this._SeqCampo = 0;

				// File name for the 99 trailer: 'CADASTRONIS.D' plus the two-digit year, month and
				// day of today, then '.S' and versao padded to 2, so versao 3 ends in '.S03'.
				date = DateTime.Now;
				day = date.Day.ToString().PadLeft(2, '0');
				month = date.Month.ToString().PadLeft(2, '0');
				year = date.Year.ToString().Substring(2);

				this.EscreveLinha(99, 908, 0, "CADASTRONIS.D" + year + month + day + ".S" + versao.ToString().PadLeft(2, '0'));

				// Trailer totals: the number of companies, then _SeqGeral + 1, which is the total
				// line count of the file including this last line.
				this.EscreveLinha(99, 420, 0, this._ContaEmpresas.ToString().PadLeft(9, '0'));
				this.EscreveLinha(99, 912, 0, (this._SeqGeral + 1).ToString().PadLeft(9, '0'));

				// Resetting after the build leaves no numbering behind; the next call also resets
				// on entry.
				this._SeqCampo = 0;
				this._SeqGeral = 0;

				if (string.IsNullOrWhiteSpace(this._Arquivo.ToString()))
				{
					return null;
				}
				else
				{
					// The cleaned text is copied into a new StringBuilder, so the caller's result
					// stays intact when a later build replaces _Arquivo.
					return new StringBuilder(Utility.RetiraCaracteresEspeciais(this._Arquivo.ToString()));
				}
			}
			catch (Exception ex)
			{
				// Any failure, such as a missing column or a DBNull date, leaves as a plain
				// Exception carrying only the original message.
				throw new Exception(ex.Message);
			}
		}

		/// <summary>
		/// Writes one 280-column line: columns 0-10 the global line number, 11-28 a fixed 18-digit
		/// block ending in 1, 29-39 nines for trailers 98/99 and zeros otherwise, 40-41 record
		/// type, 42-44 field sequence, 45-48 field code, 49-50 sub-item, 51-52 '00', 53-232 the
		/// uppercased content padded to 180, then 32 blanks, an 11-digit zero block at 265 and
		/// '0000' at 276. LerArquivoNIS reads the returned file with these same offsets.
		/// </summary>
		public void EscreveLinha(int tipo, int codCampo, int seqIdCampo, string conteudo)
		{
			// Incremented before formatting, so the first line of a file is numbered 00000000001.
			this._SeqGeral++;

			_Arquivo.AppendFormat("{0}", _SeqGeral.ToString().PadLeft(11, '0'));
			_Arquivo.AppendFormat("{0}", "000000000000000001");
			if (tipo == 98 || tipo == 99) { _Arquivo.AppendFormat("{0}", "".PadLeft(11, '9')); } else { _Arquivo.AppendFormat("{0}", "".PadLeft(11, '0')); }
			_Arquivo.AppendFormat("{0}", tipo.ToString().PadLeft(2, '0'));
			_Arquivo.AppendFormat("{0}", _SeqCampo.ToString().PadLeft(3, '0'));
			_Arquivo.AppendFormat("{0}", codCampo.ToString().PadLeft(4, '0'));
			_Arquivo.AppendFormat("{0}", seqIdCampo.ToString().PadLeft(2, '0'));
			_Arquivo.AppendFormat("{0}", "00");
			// PadRight only pads: content longer than 180 characters is written whole and moves
			// every later column, so callers keep values within 180.
			_Arquivo.AppendFormat("{0}", conteudo.PadRight(180, ' ').ToUpper());
			_Arquivo.AppendFormat("{0}", "".PadRight(32, ' '));
			// Columns 265-275 and 276-279 are zeros here; in the returned file LerArquivoNIS reads
			// the employee NIS from the first and the occurrence code from the second.
			_Arquivo.AppendFormat("{0}", "00000000000");
			_Arquivo.AppendFormat("{0}", "0000");
			_Arquivo.AppendLine();
			// The field sequence advances after the line is written, so the first line of each
			// group carries 000.
			this._SeqCampo++;
		}

		/// <summary>
		/// Maps an issuing-agency text to a numeric code by substring tests in order, returning the
		/// first match and 0 when nothing matches. Order matters because Contains also matches
		/// inside longer text: 'CRAS' is tested before 'CRA' and 'CRMV' before 'CRM', so 'CRMV-SP'
		/// gives 72, not 71. Matching is case-sensitive and a null argument throws.
		/// </summary>
		public int GetCodigoOrgaoEmissor(string org)
		{
			if (org.Contains("SSP"))
			{
				return 10;
			}
			else if (org.Contains("TRE"))
			{
				return 20;
			}
			else if (org.Contains("EXT"))
			{
				return 21;
			}
			else if (org.Contains("DRT"))
			{
				return 30;
			}
			else if (org.Contains("M MILITAR"))
			{
				return 40;
			}
			else if (org.Contains("MIN AER"))
			{
				return 41;
			}
			else if (org.Contains("MIN EXER"))
			{
				return 42;
			}
			else if (org.Contains("MIN MAR"))
			{
				return 43;
			}
			else if (org.Contains("DPF"))
			{
				return 44;
			}
			else if (org.Contains("INSS"))
			{
				return 56;
			}
			else if (org.Contains("SRF"))
			{
				return 57;
			}
			else if (org.Contains("CLASSISTAS"))
			{
				return 60;
			}
			else if (org.Contains("CRAS"))
			{
				return 62;
			}
			else if (org.Contains("CRA"))
			{
				return 61;
			}
			else if (org.Contains("CRB"))
			{
				return 63;
			}
			else if (org.Contains("CRC"))
			{
				return 64;
			}
			else if (org.Contains("CRECI"))
			{
				return 65;
			}
			else if (org.Contains("COREN"))
			{
				return 66;
			}
			else if (org.Contains("CREA"))
			{
				return 67;
			}
			else if (org.Contains("CONRE"))
			{
				return 68;
			}
			else if (org.Contains("CRF"))
			{
				return 69;
			}
			else if (org.Contains("CREFITO"))
			{
				return 70;
			}
			else if (org.Contains("CRMV"))
			{
				return 72;
			}
			else if (org.Contains("CRM"))
			{
				return 71;
			}
			else if (org.Contains("OMB"))
			{
				return 73;
			}
			else if (org.Contains("CRN"))
			{
				return 74;
			}
			else if (org.Contains("CRO"))
			{
				return 75;
			}
			else if (org.Contains("CONRERP"))
			{
				return 76;
			}
			else if (org.Contains("CRP"))
			{
				return 77;
			}
			else if (org.Contains("CRQ"))
			{
				return 78;
			}
			else if (org.Contains("CORE"))
			{
				return 79;
			}
			else if (org.Contains("OAB"))
			{
				return 80;
			}
			else if (org.Contains("OE"))
			{
				return 81;
			}
			else if (org.Contains("DOC ESTR"))
			{
				return 82;
			}
			else if (org.Contains("CRE"))
			{
				return 83;
			}
			else if (org.Contains("REG CIVIL"))
			{
				return 91;
			}
			
			return 0;
		}

		public DataSet LerArquivoNIS(System.IO.Stream arquivo)
		{
			System.IO.StreamReader oStreamReader = null;
			DataTable dtEmpresa = null;
			DataTable dtFuncionario = null;
			DataTable dtOcorrenciaGeral = null;
			DataTable dtOcorrenciaFuncionario = null;

			OcorrenciaArquivoNIS ocorrArquivo = null;

			try
			{
				ocorrArquivo = new OcorrenciaArquivoNIS();

				dtEmpresa = this.CriarDataTableEmpresa();
				dtEmpresa.TableName = "Empresa";

				dtFuncionario = this.CriarDataTableFuncionario();
				dtFuncionario.TableName = "Funcionario";

				dtOcorrenciaGeral = this.CriarDataTableOcorrenciaGeral();
				dtOcorrenciaGeral.TableName = "OcorrenciaGeral";

				dtOcorrenciaFuncionario = this.CriarDataTableOcorrenciaFuncionario();
				dtOcorrenciaFuncionario.TableName = "OcorrenciaFuncionario";

				// Values carried from line to line: company fields are held until the employee key
				// line and employee fields until the CPF line, so the file must keep the order the
				// builder writes.
				int CodEmpresa = 0;
				decimal CNPJ = 0;
				decimal CAI = 0;
				string NomeEmpresa = string.Empty;
				int CodFuncionario = 0;
				decimal CPF = 0;
				string NomeFuncionario = string.Empty;
				DateTime DtaNasdto = DateTime.Now;
				decimal nisEmpregador = 0;

				// Rewinds the caller's stream; the reader is disposed in finally, which also
				// closes that stream.
				arquivo.Position = 0;
				oStreamReader = new System.IO.StreamReader(arquivo);

				int nroLinha = 0;
				while (!oStreamReader.EndOfStream)
				{
					nroLinha++;

					try
					{
						string linha = oStreamReader.ReadLine();

						if (nroLinha == 1)
						{
							// Header check on the first line only: 280 characters, line number
							// 00000000001, the fixed 18-digit block and 'C' at column 53, as
							// written by the first EscreveLinha call of Montar_Arquivo_CadNIS.
							if (linha.Length != 280 || linha.Substring(11, 18) != "000000000000000001" || linha.Substring(0, 11) != "00000000001" || linha.Substring(53, 1).Trim() != "C")
							{
								throw new GoExceptionOperacional("Arquivo selecionado não é válido.");
							}
						}

						// Company group (type 01): the document under 0378 or 0379 and the name
						// under 0104, taken from the 180-column content area and trimmed.
						// Convert.ToDecimal fails on a non-numeric document, which ends the read.
						if (linha.Substring(40, 2) == "01" && linha.Substring(45, 4) == "0378")
						{
							CNPJ = Convert.ToDecimal(linha.Substring(53, 180).Trim());
						}

						if (linha.Substring(40, 2) == "01" && linha.Substring(45, 4) == "0379")
						{
							CAI = Convert.ToDecimal(linha.Substring(53, 180).Trim());
						}

						if (linha.Substring(40, 2) == "01" && linha.Substring(45, 4) == "0104")
						{
							NomeEmpresa = linha.Substring(53, 180).Trim();
						}

						// Occurrence code in columns 276-279 on header and company lines: anything
						// but '0000' becomes an OcorrenciaGeral row with the line number, using
						// the description from OcorrenciaArquivoNIS or, for a code unknown there,
						// the raw code with a fixed not-found text.
						if (linha.Substring(40, 2) == "00" || linha.Substring(40, 2) == "01")
						{
							if (linha.Substring(276, 4) != "0000")
							{
								DataRow ocorrenciaBanco = ocorrArquivo.GetOcorrencia(Convert.ToInt32(linha.Substring(276, 4)));

								int codOcorrencia = 0;
								string descOcorrencia = string.Empty;
								string acao = string.Empty;
								string posicao = string.Empty;
								string campo = string.Empty;

								if (ocorrenciaBanco != null)
								{
									codOcorrencia = Convert.ToInt32(ocorrenciaBanco["CodOcorrencia"].ToString());
									descOcorrencia = ocorrenciaBanco["Descricao"].ToString();
									acao = ocorrenciaBanco["Acao"].ToString();
									posicao = ocorrenciaBanco["Posicao"].ToString();
									campo = ocorrenciaBanco["Campo"].ToString();
								}
								else
								{
									codOcorrencia = Convert.ToInt32(linha.Substring(276, 4));
									descOcorrencia = "Ocorrência não encontrada na versão 29.0";
								}

								dtOcorrenciaGeral.Rows.Add(new object[] { codOcorrencia, descOcorrencia, acao, posicao, campo, nroLinha });
							}
						}

						if (linha.Substring(40, 2) == "02" && linha.Substring(45, 4) == "0422")
						{
							CodEmpresa = Convert.ToInt32(linha.Substring(53, 4));
							CodFuncionario = Convert.ToInt32(linha.Substring(57, 6));
							nisEmpregador = Convert.ToDecimal(linha.Substring(265, 11).Trim());

							dtEmpresa.Rows.Add(new object[] { CodEmpresa, CNPJ, CAI, NomeEmpresa });
						}

						if (linha.Substring(40, 2) == "02" && linha.Substring(45, 4) == "0195")
						{
							NomeFuncionario = linha.Substring(53, 180).Trim();
						}

						if (linha.Substring(40, 2) == "02" && linha.Substring(45, 4) == "0197")
						{
							string data = linha.Substring(53, 180).Trim();
							// The birth date arrives as ddMMyyyy and is rebuilt as dd/MM/yyyy for
							// Convert.ToDateTime, which uses the current culture and so needs one
							// that reads the day before the month.
							DtaNasdto = Convert.ToDateTime(data.Substring(0, 2) + "/" + data.Substring(2, 2) + "/" + data.Substring(4, 4));
						}

						// The CPF line closes the employee: the Funcionario row takes the key,
						// name and birth date captured from the earlier lines of this group.
						if (linha.Substring(40, 2) == "02" && linha.Substring(45, 4) == "0370")
						{
							CPF = Convert.ToDecimal(linha.Substring(53, 180).Trim());
							dtFuncionario.Rows.Add(new object[] { CodEmpresa, CodFuncionario, CPF, NomeFuncionario, DtaNasdto, nisEmpregador });
						}

						// Employee-line occurrences: those on fields 0902, 0418 and 0419 are
						// treated as general and stored with the line number only; any other
						// field's occurrence is tied to the current CodEmpresa and CodFuncionario.
						if (linha.Substring(40, 2) == "02" && linha.Substring(276, 4) != "0000")
						{
							DataRow ocorrenciaBanco = ocorrArquivo.GetOcorrencia(Convert.ToInt32(linha.Substring(276, 4)));

							int codOcorrencia = 0;
							string descOcorrencia = string.Empty;
							string acao = string.Empty;
							string posicao = string.Empty;
							string campo = string.Empty;

							if (ocorrenciaBanco != null)
							{
								codOcorrencia = Convert.ToInt32(ocorrenciaBanco["CodOcorrencia"].ToString());
								descOcorrencia = ocorrenciaBanco["Descricao"].ToString();
								acao = ocorrenciaBanco["Acao"].ToString();
								posicao = ocorrenciaBanco["Posicao"].ToString();
								campo = ocorrenciaBanco["Campo"].ToString();
							}
							else
							{
								codOcorrencia = Convert.ToInt32(linha.Substring(276, 4));
								descOcorrencia = "Ocorrência não encontrada na versão 29.0";
							}

							if (linha.Substring(45, 4) == "0902" || linha.Substring(45, 4) == "0418" || linha.Substring(45, 4) == "0419")
							{
								dtOcorrenciaGeral.Rows.Add(new object[] { codOcorrencia, descOcorrencia, acao, posicao, campo, nroLinha });
							}
							else
							{
								dtOcorrenciaFuncionario.Rows.Add(new object[] { CodEmpresa, CodFuncionario, codOcorrencia, descOcorrencia, acao, posicao, campo, nroLinha });
							}
						}
					}
					catch (GoExceptionOperacional oex)
					{
						// Inside the loop only the header check throws this type; it is rethrown
						// so its message is not replaced by the generic one below.
						throw new GoExceptionOperacional(oex.Message);
					}
					catch (Exception)
					{
						throw new GoExceptionOperacional("Arquivo incorreto");
					}
				}

				// Tables are added in the order Empresa, Funcionario, OcorrenciaGeral,
				// OcorrenciaFuncionario; callers may index them by position or by these names.
				DataSet dsArqRetorno = new DataSet();
				dsArqRetorno.Tables.Add(dtEmpresa);
				dsArqRetorno.Tables.Add(dtFuncionario);
				dsArqRetorno.Tables.Add(dtOcorrenciaGeral);
				dsArqRetorno.Tables.Add(dtOcorrenciaFuncionario);

				return dsArqRetorno;
			}
			catch (GoException gex)
			{
				throw new GoException(gex.Message);
			}
			catch (GoExceptionOperacional oex)
			{
				throw new GoExceptionOperacional(oex.Message);
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
			finally
			{
				if (oStreamReader != null)
				{
					oStreamReader.Close();
					oStreamReader.Dispose();
				}

				if (dtEmpresa != null)
				{
					dtEmpresa.Dispose();
				}

				if (dtFuncionario != null)
				{
					dtFuncionario.Dispose();
				}

				if (dtOcorrenciaGeral != null)
				{
					dtOcorrenciaGeral.Dispose();
				}

				if (dtOcorrenciaFuncionario != null)
				{
					dtOcorrenciaFuncionario.Dispose();
				}
			}
		}

		/// <summary>
		/// The column order of the four CriarDataTable* builders is fixed by the object arrays in
		/// LerArquivoNIS; the third Empresa column, CEI, receives the value read under field 0379.
		/// </summary>
		private DataTable CriarDataTableEmpresa()
		{
			DataTable dt = new DataTable();
			dt.Columns.Add("Codigo", Type.GetType("System.Int32"));
			dt.Columns.Add("CNPJ", Type.GetType("System.Decimal"));
			dt.Columns.Add("CEI", Type.GetType("System.Decimal"));
			dt.Columns.Add("Nome", Type.GetType("System.String"));
			return dt;
		}

		private DataTable CriarDataTableFuncionario()
		{
			DataTable dt = new DataTable();
			dt.Columns.Add("CodEmpresa", Type.GetType("System.Int32"));
			dt.Columns.Add("CodFuncionario", Type.GetType("System.Int32"));
			dt.Columns.Add("CPF", Type.GetType("System.Decimal"));
			dt.Columns.Add("Nome", Type.GetType("System.String"));
			dt.Columns.Add("DataNascto", Type.GetType("System.DateTime"));
			dt.Columns.Add("NIS", Type.GetType("System.Decimal"));
			return dt;
		}

		private DataTable CriarDataTableOcorrenciaGeral()
		{
			DataTable dt = new DataTable();
			dt.Columns.Add("CodOcorrencia", Type.GetType("System.Int32"));
			dt.Columns.Add("Descricao", Type.GetType("System.String"));
			dt.Columns.Add("Acao", Type.GetType("System.String"));
			dt.Columns.Add("Posicao", Type.GetType("System.String"));
			dt.Columns.Add("Campo", Type.GetType("System.String"));
			dt.Columns.Add("Linha", Type.GetType("System.Int32"));
			return dt;
		}

		private DataTable CriarDataTableOcorrenciaFuncionario()
		{
			DataTable dt = new DataTable();
			dt.Columns.Add("CodEmpresa", Type.GetType("System.Int32"));
			dt.Columns.Add("CodFuncionario", Type.GetType("System.Int32"));
			dt.Columns.Add("CodOcorrencia", Type.GetType("System.Int32"));
			dt.Columns.Add("Descricao", Type.GetType("System.String"));
			dt.Columns.Add("Acao", Type.GetType("System.String"));
			dt.Columns.Add("Posicao", Type.GetType("System.String"));
			dt.Columns.Add("Campo", Type.GetType("System.String"));
			dt.Columns.Add("Linha", Type.GetType("System.Int32"));
			return dt;
		}

		/// <summary>
		/// GPS files and the generic LerArquivo are not available for this bank and throw
		/// NotSupportedException.
		/// </summary>
		public StringBuilder Montar_Arquivo_GPS(DataTable oDt)
		{
			throw new NotSupportedException();
		}

		public StringBuilder Montar_Arquivo_GPS(DataSet oDs)
		{
			throw new NotSupportedException();
		}

		public DataTable LerArquivo(System.IO.Stream Arquivo)
		{
			throw new NotSupportedException();
		}
		#endregion

		#region Métodos de Crédito de Salário

		/// <summary>
		/// Writes the salary credit file. For each company row of Tables[0] it writes a file
		/// header, then for each Tables[1] lot with the same convenio a lot header, the segment A
		/// rows of Tables[2] matching that lot, each followed by its segment B rows from Tables[3],
		/// and a lot trailer, and closes with a file trailer. All companies are concatenated in one
		/// text and returned as a single Arquivos_Gerados entry.
		/// </summary>
		public List<Arquivos_Gerados> Montar_Arquivo_CredSalario(DataSet oDs)
		{
			try
			{
				List<Arquivos_Gerados> oArrayretorno = new List<Arquivos_Gerados>();
				this._Arquivo = new StringBuilder(string.Empty);

				// The file number comes from the first company row only and is used in every file
				// header and in the output name.
				int nro_Arq = Convert.ToInt32(oDs.Tables[0].Rows[0]["nro_arquivo"].ToString());
				// Counters: Qtde_linhas counts the lines of the current company's file for its
				// trailer, Sequfunc numbers segment A records across all lots of a company, and
				// Sequ numbers A and B records within one lot.
				int Qtde_linhas = 0;
				int Sequfunc = 1;
				int Sequ = 0;

				foreach (DataRow drEmp in oDs.Tables[0].Rows)
				{					
					string strComplemento = string.Empty;

					//Header Arquivo
					this._Arquivo.AppendFormat("{0}", "104");
					this._Arquivo.AppendFormat("{0}", "0000");
					this._Arquivo.AppendFormat("{0}", "0");
					this._Arquivo.AppendFormat("{0}", strComplemento.PadRight(9, ' '));
					// tp_inscr, agencia_salario and conta_salario are appended as stored, without
					// padding or cutting, so the row must already hold them at the layout width;
					// the other fields are padded and cut here.
					this._Arquivo.AppendFormat("{0}", drEmp["tp_inscr"].ToString());
					this._Arquivo.AppendFormat("{0}", drEmp["cgc"].ToString().Trim().PadLeft(14, '0').Substring(0, 14));
					this._Arquivo.AppendFormat("{0}", drEmp["convenio"].ToString().Trim().PadLeft(6, '0'));
					this._Arquivo.AppendFormat("{0}", "01");
					this._Arquivo.AppendFormat("{0}", "P");
					this._Arquivo.AppendFormat("{0}", " ");
					this._Arquivo.AppendFormat("{0}", strComplemento.PadRight(3, ' '));
					this._Arquivo.AppendFormat("{0}", "0000");
					this._Arquivo.AppendFormat("{0}", strComplemento.PadRight(3, ' '));
					this._Arquivo.AppendFormat("{0}", drEmp["agencia_salario"].ToString());
					this._Arquivo.AppendFormat("{0}", drEmp["conta_salario"].ToString());
					this._Arquivo.AppendFormat("{0}", strComplemento.PadRight(1, ' '));
					// The name is padded to 30, passed through Utility.RetiraCaracteresEspeciais
					// and cut to 30, so short names still fill the column.
					this._Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(drEmp["nome"].ToString().Trim().PadRight(30, ' ')).Substring(0, 30));
					this._Arquivo.AppendFormat("{0}", "CAIXA".PadRight(30, ' '));
					this._Arquivo.AppendFormat("{0}", strComplemento.PadRight(10, ' '));
					this._Arquivo.AppendFormat("{0}", "1");
					// The generation date comes from the row and the time from the clock at build
					// time.
					this._Arquivo.AppendFormat("{0}", Convert.ToDateTime(drEmp["data_geracao"]).ToString("ddMMyyyy"));
					this._Arquivo.AppendFormat("{0}", System.DateTime.Now.ToString("HHmmss"));
					this._Arquivo.AppendFormat("{0}", Convert.ToString(nro_Arq).PadLeft(6, '0'));
					this._Arquivo.AppendFormat("{0}", "080");
					this._Arquivo.AppendFormat("{0}", "01600");
					this._Arquivo.AppendFormat("{0}", strComplemento.PadRight(20, ' '));
					this._Arquivo.AppendFormat("{0}", "FOLHA DE PAGAMENTO".PadRight(20, ' '));
					this._Arquivo.AppendFormat("{0}", strComplemento.PadRight(11, ' '));
					this._Arquivo.AppendFormat("{0}", strComplemento.PadRight(3, ' '));
					this._Arquivo.AppendFormat("{0}", "000");
					this._Arquivo.AppendFormat("{0}", strComplemento.PadRight(2, ' '));
					this._Arquivo.AppendFormat("{0}", strComplemento.PadRight(10, ' '));
					this._Arquivo.AppendLine();
					// Per company, segment A numbering and lot numbers both restart at 1.
					Sequfunc = 1;
					int nroLote = 0;
					Qtde_linhas++;

					//Cabeçalho do Lote
					foreach (DataRow drLote in oDs.Tables[1].Select("convenio = '" + drEmp["convenio"].ToString() + "'"))
					{
						// valorLote accumulates the segment A values of this lot for its trailer.
						Decimal valorLote = 0;
						nroLote++;

						this._Arquivo.AppendFormat("{0}", "104");
						this._Arquivo.AppendFormat("{0}", Convert.ToString(nroLote).PadLeft(4, '0'));
						this._Arquivo.AppendFormat("{0}", "1");
						this._Arquivo.AppendFormat("{0}", "C");
						// Two-digit service field: '30' when tipo_pagto is '01' and '20'
						// otherwise; the payment form itself follows unchanged.
						this._Arquivo.AppendFormat("{0}", drLote["tipo_pagto"].ToString().Trim() == "01" ? "30" : "20");
						this._Arquivo.AppendFormat("{0}", drLote["tipo_pagto"].ToString().Trim());
						this._Arquivo.AppendFormat("{0}", "041");
						this._Arquivo.AppendFormat("{0}", " ");
						this._Arquivo.AppendFormat("{0}", drLote["tp_inscr"].ToString());
						this._Arquivo.AppendFormat("{0}", drLote["cgc"].ToString().Trim().PadLeft(14, '0').Substring(0, 14));
						this._Arquivo.AppendFormat("{0}", drLote["convenio"].ToString().Trim().PadLeft(6, '0'));
						// conta_sal_op '1' selects the pair '06'/'0001', any other value the pair
						// '01'/'0002'.
						if (drLote["conta_sal_op"].ToString() == "1")
						{
							this._Arquivo.AppendFormat("{0}", "06");
							this._Arquivo.AppendFormat("{0}", "0001");
						}
						else
						{
							this._Arquivo.AppendFormat("{0}", "01");
							this._Arquivo.AppendFormat("{0}", "0002");
						}
						
						this._Arquivo.AppendFormat("{0}", "01");
						this._Arquivo.AppendFormat("{0}", strComplemento.PadRight(6, ' '));
						this._Arquivo.AppendFormat("{0}", drLote["agencia_salario"].ToString());
						this._Arquivo.AppendFormat("{0}", drLote["conta_salario"].ToString());
						this._Arquivo.AppendFormat("{0}", " ");
						this._Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(drLote["nome"].ToString().Trim().PadRight(30, ' ')).Substring(0, 30));
						this._Arquivo.AppendFormat("{0}", strComplemento.PadRight(40, ' '));
						this._Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(drLote["endereco"].ToString().Trim().PadRight(30, ' ')).Substring(0, 30));
						this._Arquivo.AppendFormat("{0}", drLote["numero_ender"].ToString().Trim().PadRight(5, ' ').Substring(0, 5));
						this._Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(drLote["complemento"].ToString().Trim().PadRight(15, ' ')).Substring(0, 15));
						this._Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(drLote["cidade"].ToString().Trim().PadRight(20, ' ')).Substring(0, 20));
						this._Arquivo.AppendFormat("{0}", drLote["cep"].ToString().Trim().PadLeft(8, '0').Substring(0, 8));
						this._Arquivo.AppendFormat("{0}", drLote["estado"].ToString().Trim().PadRight(2, ' ').Substring(0, 2));
						this._Arquivo.AppendFormat("{0}", strComplemento.PadRight(8, ' '));
						this._Arquivo.AppendFormat("{0}", strComplemento.PadRight(10, ' '));
						this._Arquivo.AppendLine();
						// Sequ starts at 1 for each lot and counts every A and B record written in
						// it.
						Sequ = 1;
						Qtde_linhas++;

						//Segmento A
						foreach (DataRow drSegA in oDs.Tables[2].Select("convenio = '" + drLote["convenio"].ToString() + "' and agencia_emp = '" + drLote["agencia_salario"].ToString() + "' and conta_emp = '" + drLote["conta_salario"].ToString() + "' and tipo_pagto = '" + drLote["tipo_pagto"].ToString() + "' and conta_sal_op = " + drLote["conta_sal_op"].ToString()))
						{
							// Segment A rows for this lot are those sharing convenio, company
							// agency and account, tipo_pagto and conta_sal_op with the lot row;
							// conta_sal_op is compared without quotes, so it must be numeric.
							this._Arquivo.AppendFormat("{0}", "104");
							this._Arquivo.AppendFormat("{0}", Convert.ToString(nroLote).PadLeft(4, '0').Substring(0, 4));
							this._Arquivo.AppendFormat("{0}", "3");
							this._Arquivo.AppendFormat("{0}", Convert.ToString(Sequ).PadLeft(5, '0').Substring(0, 5));
							this._Arquivo.AppendFormat("{0}", "A");
							this._Arquivo.AppendFormat("{0}", "0");
							this._Arquivo.AppendFormat("{0}", "00");

							decimal _valor_comparar = 0;

							// A blank value counts as zero for the choice below: above 5000 the
							// three-digit field is '018', otherwise '700', so exactly 5000,00
							// gives '700' and 5000,01 gives '018'.
							if (drSegA["valor"].ToString().Trim() != "")
							{
								_valor_comparar = _valor_comparar + Convert.ToDecimal(drSegA["valor"].ToString());
							}

							if (_valor_comparar > 5000)
							{
								this._Arquivo.AppendFormat("{0}", "018");
							}
							else
							{
								this._Arquivo.AppendFormat("{0}", "700");
							}

							// The destination bank is reduced with Utility.SoNumeros to 3,
							// zero-padded and cut to 3 characters; agencia and conta are appended
							// as stored.
							this._Arquivo.AppendFormat("{0}", Utility.SoNumeros(drSegA["banco_destino"].ToString().Trim(), 3).PadLeft(3, '0').Substring(0, 3));
							this._Arquivo.AppendFormat("{0}", drSegA["agencia"].ToString());
							this._Arquivo.AppendFormat("{0}", drSegA["conta"].ToString());
							this._Arquivo.AppendFormat("{0}", " ");
							this._Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(drSegA["nome"].ToString().Trim().PadRight(30, ' ')).Substring(0, 30));
							// Sequfunc is the six-digit company-wide sequence of this credit.
							this._Arquivo.AppendFormat("{0}", Sequfunc.ToString().PadLeft(6, '0'));
							this._Arquivo.AppendFormat("{0}", strComplemento.PadLeft(13, ' '));

							// tipo_pagto '41' with tipo_conta '1' writes '2'; every other
							// combination writes '1'.
							if (drSegA["tipo_pagto"].ToString() == "41" && drSegA["tipo_conta"].ToString() == "1")
							{
								this._Arquivo.AppendFormat("{0}", "2");
							}
							else
							{
								this._Arquivo.AppendFormat("{0}", "1");
							}

							this._Arquivo.AppendFormat("{0}", Convert.ToDateTime(drSegA["data_credito"]).ToString("ddMMyyyy"));
							this._Arquivo.AppendFormat("{0}", "BRL");
							this._Arquivo.AppendFormat("{0}", "000000000000000");
							// The amount's text with commas removed, padded to 15: '1234,56'
							// becomes '000000000123456'. This relies on a two-decimal value
							// written with a comma separator, as in a culture that uses the comma
							// for decimals.
							this._Arquivo.AppendFormat("{0}", drSegA["valor"].ToString().Replace(",", string.Empty).PadLeft(15, '0').Substring(0, 15));
							this._Arquivo.AppendFormat("{0}", "000000000");
							this._Arquivo.AppendFormat("{0}", strComplemento.PadLeft(3, ' '));
							this._Arquivo.AppendFormat("{0}", "01");
							this._Arquivo.AppendFormat("{0}", "N");
							this._Arquivo.AppendFormat("{0}", " ");
							this._Arquivo.AppendFormat("{0}", "  ");
							this._Arquivo.AppendFormat("{0}", "00");
							this._Arquivo.AppendFormat("{0}", "00000000");
							this._Arquivo.AppendFormat("{0}", "000000000000000");
							this._Arquivo.AppendFormat("{0}", strComplemento.PadLeft(40, ' '));

							// Purpose field: '11' for tipo_pagto '03' with tipo_conta '1', '01'
							// for other '03' payments and '00' for the rest.
							if (drSegA["tipo_pagto"].ToString() == "03" && drSegA["tipo_conta"].ToString() == "1")
							{
								this._Arquivo.AppendFormat("{0}", "11");
							}
							else if (drSegA["tipo_pagto"].ToString() == "03")
							{
								this._Arquivo.AppendFormat("{0}", "01");
							}
							else
							{
								this._Arquivo.AppendFormat("{0}", "00");
							}

							this._Arquivo.AppendFormat("{0}", strComplemento.PadLeft(10, ' '));
							this._Arquivo.AppendFormat("{0}", "0");
							this._Arquivo.AppendFormat("{0}", strComplemento.PadLeft(10, ' '));
							this._Arquivo.AppendLine();
							Sequfunc++;
							// valorLote is the decimal sum of the values; Convert.ToDecimal parses
							// the text in the current culture.
							valorLote = valorLote + Convert.ToDecimal(drSegA["valor"].ToString());
							Sequ++;
							Qtde_linhas++;

							//Segmento B
							foreach (DataRow drSegB in oDs.Tables[3].Select("convenio = '" + drSegA["convenio"].ToString() + "' and agencia_emp = '" + drSegA["agencia_emp"].ToString() + "' and conta_emp = '" + drSegA["conta_emp"].ToString() + "' and tipo_pagto = '" + drSegA["tipo_pagto"].ToString() + "' and empresa = " + drSegA["empresa"].ToString() + " and funcionario = " + drSegA["funcionario"].ToString() + " and conta_sal_op = " + drSegA["conta_sal_op"].ToString()))
							{
								// Segment B rows match the A row on convenio, company agency and
								// account, tipo_pagto, empresa, funcionario and conta_sal_op, and
								// each takes the next Sequ number in the same lot.
								this._Arquivo.AppendFormat("{0}", "104");
								this._Arquivo.AppendFormat("{0}", Convert.ToString(nroLote).PadLeft(4, '0').Substring(0, 4));
								this._Arquivo.AppendFormat("{0}", "3");
								this._Arquivo.AppendFormat("{0}", Convert.ToString(Sequ).PadLeft(5, '0').Substring(0, 5));
								this._Arquivo.AppendFormat("{0}", "B");
								this._Arquivo.AppendFormat("{0}", strComplemento.PadLeft(3, ' '));
								this._Arquivo.AppendFormat("{0}", "1");
								// The CPF is zero-padded to 14, and the credit date below is
								// repeated from the A row.
								this._Arquivo.AppendFormat("{0}", drSegB["cpf"].ToString().Trim().PadLeft(14, '0').Substring(0, 14));
								this._Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(drSegB["endereco"].ToString().Trim().PadRight(30, ' ')).Substring(0, 30));
								this._Arquivo.AppendFormat("{0}", drSegB["numero_ender"].ToString().Trim().PadLeft(5, '0').Substring(0, 5));
								this._Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(drSegB["compl_ender"].ToString().Trim().PadRight(15, ' ')).Substring(0, 15));
								this._Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(drSegB["bairro"].ToString().Trim().PadRight(15, ' ')).Substring(0, 15));
								this._Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(drSegB["cidade"].ToString().Trim().PadRight(20, ' ')).Substring(0, 20));
								this._Arquivo.AppendFormat("{0}", drSegB["cep"].ToString().Trim().PadRight(8, ' ').Substring(0, 8));
								this._Arquivo.AppendFormat("{0}", drSegB["estado"].ToString().Trim().PadRight(2, ' ').Substring(0, 2));
								this._Arquivo.AppendFormat("{0}", Convert.ToDateTime(drSegA["data_credito"]).ToString("ddMMyyyy"));
								this._Arquivo.AppendFormat("{0}", "000000000000000");
								this._Arquivo.AppendFormat("{0}", "000000000000000");
								this._Arquivo.AppendFormat("{0}", "000000000000000");
								this._Arquivo.AppendFormat("{0}", "000000000000000");
								this._Arquivo.AppendFormat("{0}", "000000000000000");
								this._Arquivo.AppendFormat("{0}", strComplemento.PadLeft(15, ' '));
								this._Arquivo.AppendFormat("{0}", strComplemento.PadLeft(15, ' '));
								this._Arquivo.AppendLine();
								Sequ++;
								Qtde_linhas++;
							}
						}
						
						// Lot trailer: the record count Sequ + 1 is the A and B records plus the
						// lot header and this trailer; three A rows with one B each leave Sequ at
						// 7, giving 000008. The total is valorLote's text without comma, padded to
						// 18.
						this._Arquivo.AppendFormat("{0}", "104");
						this._Arquivo.AppendFormat("{0}", Convert.ToString(nroLote).PadLeft(4, '0').Substring(0, 4));
						this._Arquivo.AppendFormat("{0}", "5");
						this._Arquivo.AppendFormat("{0}", strComplemento.PadLeft(9, ' '));
						this._Arquivo.AppendFormat("{0}", Convert.ToString(Sequ + 1).PadLeft(6, '0').Substring(0, 6));
						this._Arquivo.AppendFormat("{0}", valorLote.ToString().Replace(",", string.Empty).PadLeft(18, '0').Substring(0, 18));
						this._Arquivo.AppendFormat("{0}", "000000000000000000");
						this._Arquivo.AppendFormat("{0}", "000000");
						this._Arquivo.AppendFormat("{0}", " ".PadLeft(165, ' '));
						this._Arquivo.AppendFormat("{0}", " ".PadLeft(10, ' '));
						this._Arquivo.AppendLine();
						Qtde_linhas++;
					}

					//Trailler do Arquivo
					this._Arquivo.AppendFormat("{0}", "104");
					// File trailer: nroLote is the number of lots written for this company and
					// Qtde_linhas + 1 the lines of this company's file including the trailer.
					// Example: one lot with six detail records counts file header 1, lot header 1,
					// 6 details and lot trailer 1, so 9 + 1 gives 000010.
					this._Arquivo.AppendFormat("{0}", "9999");
					this._Arquivo.AppendFormat("{0}", "9");
					this._Arquivo.AppendFormat("{0}", strComplemento.PadLeft(9, ' '));
					this._Arquivo.AppendFormat("{0}", Convert.ToString(nroLote).PadLeft(6, '0').Substring(0, 6));
					this._Arquivo.AppendFormat("{0}", Convert.ToString(Qtde_linhas + 1).PadLeft(6, '0').Substring(0, 6));
					this._Arquivo.AppendFormat("{0}", "000000");
					this._Arquivo.AppendFormat("{0}", strComplemento.PadLeft(205, ' '));
					this._Arquivo.AppendLine();
					// Resetting here makes each company's trailer count only its own lines.
					Qtde_linhas = 0;
				}

				// Name pattern FP104_ddMMyyHHmm_nnnn.txt with the file number padded to 4; all
				// companies share this one entry.
				oArrayretorno.Add(new Arquivos_Gerados(nro_Arq, "FP104_" + System.DateTime.Now.ToString("ddMMyyHHmm") + "_" + nro_Arq.ToString().PadLeft(4, '0') + ".txt", this._Arquivo.ToString()));
				
				return oArrayretorno;
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}

		/// <summary>
		/// Parses a salary credit return file into the header, header_lote, segmento and empresa
		/// tables. Lines are classified by column 7: 0 file header, 1 lot header, 3 with 'A' at
		/// column 13 a payment. Values from the headers (convenio, return flag, current lot agency
		/// and account, payment form) are carried into each segment row. The stream is read from
		/// its current position.
		/// </summary>
		public DataSet LerArquivo_CredSalario(System.IO.Stream Arquivo)
		{
			System.IO.StreamReader oStreamReader = null;

			try
			{
				string v_conv_header = string.Empty;
				string remesa_retorno = string.Empty;
				string v_loteunico = string.Empty;
				string v_segloteunico = string.Empty;

				DataSet oDs = new DataSet();

				// Columns are untyped strings except the dates and the amount; the object arrays
				// added below must follow each table's column order.
				DataTable dtHeader = new DataTable();
				{
					dtHeader.TableName = "header";
					dtHeader.Columns.Add("CONVENIO");
					dtHeader.Columns.Add("AGENCIA");
					dtHeader.Columns.Add("CONTA");
					dtHeader.Columns.Add("NOME");
					dtHeader.Columns.Add("DATA_GERACAO", Type.GetType("System.DateTime"));
					dtHeader.Columns.Add("REMESSA_RETORNO");
				};

				DataTable dtHeaderLote = new DataTable();
				{
					dtHeaderLote.TableName = "header_lote";
					dtHeaderLote.Columns.Add("CONVENIO");
					dtHeaderLote.Columns.Add("NOME");
					dtHeaderLote.Columns.Add("CGC");
					dtHeaderLote.Columns.Add("AGENCIA");
					dtHeaderLote.Columns.Add("CONTA");
				};

				DataTable dtSegmento = new DataTable();
				{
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
				};

				DataTable dtEmpresa = new DataTable();
				{
					dtEmpresa.TableName = "empresa";
					dtEmpresa.Columns.Add("CODIGO");
					dtEmpresa.Columns.Add("NOME");
				};

				string v = string.Empty;

				oStreamReader = new System.IO.StreamReader(Arquivo);
				while (!oStreamReader.EndOfStream)
				{
					string strLinha = oStreamReader.ReadLine();

					// File header: convenio 32-37, agency 52-57, account 58-70, name 72-101, flag
					// at 142 and date 143-150 as ddMMyyyy. Clearing v_segloteunico makes the next
					// lot header always be recorded.
					if (strLinha.Substring(7, 1).Trim() == "0")//Header Arquivo
					{
						v_segloteunico = string.Empty;

						string _conv = strLinha.Substring(32, 6).Trim();
						string _agencia = strLinha.Substring(52, 6).Trim();
						string _conta = strLinha.Substring(58, 13).Trim();
						string _nome = strLinha.Substring(72, 30).Trim();
						string _vdata = strLinha.Substring(143, 8).Trim();

						remesa_retorno = strLinha.Substring(142, 1).Trim();

						// Same day/month/year rebuild as the other readers, relying on the current
						// culture to read it.
						DateTime data = Convert.ToDateTime(_vdata.Substring(0, 2) + "/" + _vdata.Substring(2, 2) + "/" + _vdata.Substring(4, 4));

						dtHeader.Rows.Add(new object[] { _conv, _agencia, _conta, _nome, data, remesa_retorno });
						v_conv_header = _conv;
					}
					else if (strLinha.Substring(7, 1).Trim() == "1")//Header Lote
					{
						string v1 = strLinha.Substring(32, 6).Trim();
						string v2 = strLinha.Substring(72, 30).Trim();
						string v3 = strLinha.Substring(18, 14).Trim();
						string v4 = strLinha.Substring(52, 6).Trim();
						string v5 = strLinha.Substring(58, 13).Trim();

						// Payment form text from columns 11-12; a code outside this list leaves v
						// with the value of the previous lot.
						string vtipopagto = strLinha.Substring(11, 2).Trim();
						if (vtipopagto == "01")
						{
							v = "C/C";
						}
						else if (vtipopagto == "02")
						{
							v = "OP";
						}
						else if (vtipopagto == "03")
						{
							v = "DOC/TED";
						}
						else if (vtipopagto == "05")
						{
							v = "C/P";
						}


						// A header_lote row is added for the first lot after a file header and
						// afterwards only when agency or account differ from the previous lot, so
						// consecutive lots of one account produce one row.
						if (v_segloteunico == "")
						{
							dtHeaderLote.Rows.Add(new object[] { v1, v2, v3, v4, v5 });
						}
						else if (v_loteunico != v4 || v_segloteunico != v5)
						{
							dtHeaderLote.Rows.Add(new object[] { v1, v2, v3, v4, v5 });
						}

						// Agency and account are remembered for that comparison and copied into
						// each following segment row.
						if (v_loteunico != v4)
						{
							v_loteunico = v4;
						}

						if (v_segloteunico != v5)
						{
							v_segloteunico = v5;
						}
					}
					else if (strLinha.Substring(7, 1).Trim() == "3" && strLinha.Substring(13, 1).Trim() == "A")//Segmento
					{
						string V_OBS = String.Empty;
						String V_NOME = strLinha.Substring(43, 30).Trim();
						String v_agencia = strLinha.Substring(23, 6).Trim();
						String v_conta = strLinha.Substring(29, 13).Trim();

						// Segment fields: name 43-72, favored agency 23-28 and account 29-41, date
						// 93-100, amount 119-133, employee 73-78 and occurrence codes 230-239.
						String v_data = strLinha.Substring(93, 8).Trim();
						String v_valor = strLinha.Substring(119, 15).Trim();
						String V_EMPREGADO = strLinha.Substring(73, 6).Trim();
						String v_oc = strLinha.Substring(230, 10).Trim();

						DateTime data = Convert.ToDateTime(v_data.Substring(0, 2) + "/" + v_data.Substring(2, 2) + "/" + v_data.Substring(4, 4));
						// The amount is in cents: a comma is inserted before the last two digits,
						// so '000000000123456' becomes '0000000001234,56', which Convert.ToDecimal
						// reads as 1234.56 under a comma-decimal culture. An amount with fewer
						// than two digits throws.
						v_valor = v_valor.Insert(v_valor.Length - 2, ",");
						decimal valor = Convert.ToDecimal(v_valor);
						int contaOc = 0;

						// Occurrences are decoded only when the header flag is not '1'; with '1'
						// the row gets an empty occurrence text.
						if (remesa_retorno != "1")
						{
							// Reads the trimmed code area two characters at a time until it is
							// used up or '@@' appears, joining descriptions with ' ; '. Example:
							// 'BDAG' gives 'Inclusão efetuada com sucesso ; Agência/Conta
							// corrente/DV inválido'. An unknown code adds an empty description,
							// and an odd length throws on the last Substring.
							if (v_oc.Length >= 2)
							{
								string oc = "1";

								while (oc != "@@" && oc != "")
								{
									oc = string.Empty;
									if (v_oc.Length - contaOc == 0)
									{
										oc = "@@";
									}
									else
									{
										oc = v_oc.Substring(contaOc, 2);
										if (oc != "@@")
										{
											if (contaOc == 0)
											{
												V_OBS = V_OBS + Retorna_Ocorrencias(oc);
											}
											else
											{
												V_OBS = V_OBS + " ; " + Retorna_Ocorrencias(oc);
											}
										}
										contaOc = contaOc + 2;
									}
								}
							}
							// EMPRESA always receives the char '1'; FUNC is the six-character
							// employee field from the line.
							dtSegmento.Rows.Add(new object[] { v_conv_header, v_loteunico, v_segloteunico, v, V_NOME, v_agencia, v_conta, data, valor, '1', V_EMPREGADO, V_OBS });
						}
						else
						{
							dtSegmento.Rows.Add(new object[] { v_conv_header, v_loteunico, v_segloteunico, v, V_NOME, v_agencia, v_conta, data, valor, '1', V_EMPREGADO, "" });
						}
					}
				}

				// Tables are added in the order header, header_lote, segmento, empresa; empresa is
				// returned with its columns as created above.
				oDs.Tables.Add(dtHeader);
				oDs.Tables.Add(dtHeaderLote);
				oDs.Tables.Add(dtSegmento);
				oDs.Tables.Add(dtEmpresa);

				return oDs;
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
			finally
			{
				oStreamReader.Close();
				oStreamReader = null;
			}
		}

		/// <summary>
		/// Describes one two-character return code for LerArquivo_CredSalario; an unknown code
		/// yields an empty string. Descricao_Ocorrencias_Arq_Retorno holds the same list but
		/// returns the bare code for unknown entries.
		/// </summary>
		private string Retorna_Ocorrencias(string sCod)
		{
			if (sCod == "00") { return "Crédito ou Débito Efetivado"; }
			if (sCod == "01") { return "Insuficiência de Fundos - Débito não efetuado"; }
			if (sCod == "02") { return "Crédito ou Débito Cancelado pelo Pagador/Credor"; }
			if (sCod == "03") { return "Débito Autorizado pela Agência - Efetuado"; }
			if (sCod == "HA") { return "Lote não aceito"; }
			if (sCod == "HB") { return "Inscrição da Empresa Inválida para o Contrato"; }
			if (sCod == "HC") { return "Convênio com a Empresa Inexistente/Inválido para o Contrato"; }
			if (sCod == "HD") { return "Agência/Conta Corrente da Empresa Inexistente/Inválido para o Contrato"; }
			if (sCod == "HE") { return "Tipo de Serviço Inválido para o Contrato"; }
			if (sCod == "HF") { return "Conta Corrente da Empresa com Saldo Insuficiente"; }
			if (sCod == "HG") { return "Lote de Serviço fora de Seqüência"; }
			if (sCod == "HH") { return "Lote de serviço inválido"; }
			if (sCod == "HI") { return "Número da remessa inválido"; }
			if (sCod == "HJ") { return "Arquivo sem “HEADER”"; }
			if (sCod == "HM") { return "Versão do arquivo inválido"; }
			if (sCod == "AA") { return "Controle inválido"; }
			if (sCod == "AB") { return "Tipo de operação inválido"; }
			if (sCod == "AC") { return "Tipo de serviço inválido"; }
			if (sCod == "AD") { return "Forma de Lançamento inválida"; }
			if (sCod == "AE") { return "Tipo/Número de inscrição inválido"; }
			if (sCod == "AF") { return "Código de convênio inválido"; }
			if (sCod == "AG") { return "Agência/Conta corrente/DV inválido"; }
			if (sCod == "AH") { return "Número seqüencial do registro no lote inválido"; }
			if (sCod == "AI") { return "Código de segmento de detalhe inválido"; }
			if (sCod == "AJ") { return "Tipo de movimento inválido"; }
			if (sCod == "AK") { return "Código da câmara de compensação do banco favorecido/depositário inválido"; }
			if (sCod == "AL") { return "Código do banco favorecido ou depositário inválido"; }
			if (sCod == "AM") { return "Agência mantenedora da conta corrente do favorecido inválida"; }
			if (sCod == "AN") { return "Conta Corrente / DV do favorecido inválido"; }
			if (sCod == "AO") { return "Nome do favorecido não informado"; }
			if (sCod == "AP") { return "Data de lançamento inválido"; }
			if (sCod == "AQ") { return "Tipo/quantidade de moeda inválida"; }
			if (sCod == "AR") { return "Valor do lançamento inválido"; }
			if (sCod == "AS") { return "Aviso ao favorecido - identificação inválida"; }
			if (sCod == "AT") { return "Tipo/número de inscrição do favorecido inválido"; }
			if (sCod == "AU") { return "Logradouro do favorecido não informado"; }
			if (sCod == "AV") { return "Número do local do favorecido não informado"; }
			if (sCod == "AW") { return "Cidade do favorecido não informada"; }
			if (sCod == "AX") { return "CEP/complemento do favorecido inválido"; }
			if (sCod == "AY") { return "Sigla do Estado do Favorecido Inválido"; }
			if (sCod == "AZ") { return "Código/nome do banco depositário inválido"; }
			if (sCod == "BA") { return "Código/nome da agência depositária não informado"; }
			if (sCod == "BB") { return "Seu número inválido"; }
			if (sCod == "BC") { return "Nosso número inválido"; }
			if (sCod == "BD") { return "Inclusão efetuada com sucesso"; }
			if (sCod == "BE") { return "Alteração efetuada com sucesso"; }
			if (sCod == "BF") { return "Exclusão efetuada com sucesso"; }
			if (sCod == "BG") { return "Agência/conta impedida legalmente"; }
			if (sCod == "CA") { return "Código de barras - código do banco inválido"; }
			if (sCod == "CB") { return "Código de barras - código da moeda inválida"; }
			if (sCod == "CC") { return "Código de barras - dígito verificador geral inválido"; }
			if (sCod == "CD") { return "Código de barras - valor do título inválido"; }
			if (sCod == "CE") { return "Código de barras - campo livre inválido"; }
			if (sCod == "CF") { return "Valor do documento inválido"; }
			if (sCod == "CG") { return "Valor do abatimento inválido"; }
			if (sCod == "CH") { return "Valor do desconto inválido"; }
			if (sCod == "CI") { return "Valor de mora inválido"; }
			if (sCod == "CJ") { return "Valor da multa inválido"; }
			if (sCod == "CK") { return "Valor do IR inválido"; }
			if (sCod == "CL") { return "Valor do ISS inválido"; }
			if (sCod == "CM") { return "Valor do IOF inválido"; }
			if (sCod == "CN") { return "Valor de outras deduções inválido"; }
			if (sCod == "CO") { return "Valor de outros acréscimos inválido"; }
			if (sCod == "CP") { return "Valor do INSS inválido"; }
			if (sCod == "CQ") { return "Código de barras inválido"; }
			if (sCod == "TA") { return "Lote não aceito - totais de lote com diferença"; }
			if (sCod == "TB") { return "Lote sem trailler"; }
			if (sCod == "TC") { return "Lote de Arquivo sem trailler"; }
			if (sCod == "YA") { return "Título não encontrado"; }
			if (sCod == "YB") { return "Identificador registro opcional inválido"; }
			if (sCod == "YC") { return "Código padrão inválido"; }
			if (sCod == "YD") { return "Código de ocorrência inválido"; }
			if (sCod == "YE") { return "Complemento de ocorrência inválido"; }
			if (sCod == "YF") { return "Alegação já informada"; }
			if (sCod == "ZA") { return "Agência/conta do favorecido substituída"; }

			return string.Empty;
		}
		#endregion

		#region Métodos de Arquivo de Conciliação

		/// <summary>
		/// Checks a statement file before import: when the first line has 240 characters its record
		/// type must be '0' and the second line must carry 'E' at column 8. A first line of any
		/// other length is not checked and returns true; an empty stream throws when Length is
		/// read.
		/// </summary>
		public bool ValidaArquivo_Conciliacao(System.IO.Stream oArquivo)
		{
			try
			{
				// Rewinds the stream; the reader is not disposed, so the stream stays open for the
				// caller.
				oArquivo.Position = 0;
				System.IO.StreamReader strArq = new System.IO.StreamReader(oArquivo);
				string _strLinha = strArq.ReadLine();

				if (_strLinha.Length == 240)
				{
					if (_strLinha.Substring(7, 1).Trim() != "0")
					{
						this._ErroValidacaoRetorno = "O arquivo informado não é válido para conciliação bancária";
						return false;
					}

					_strLinha = strArq.ReadLine();

					if (_strLinha.Substring(8, 1).Trim() != "E")
					{
						this._ErroValidacaoRetorno = "O arquivo informado não é válido para conciliação bancária";
						return false;
					}
				}

				return true;
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}

		/// <summary>
		/// Dispatches on record size; only 240 is supported, and any other size throws 'Layout não
		/// configurado'.
		/// </summary>
		public DataSet LerArquivo_Conciliacao(System.IO.Stream Arquivo, int Tam_Reg)
		{
			try
			{
				if (Tam_Reg == 240)
				{
					return this.LerArquivo_Conciliacao_240(Arquivo);
				}
				else
				{
					throw new Exception("Layout não configurado");
				}
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}

		/// <summary>
		/// Reads a 240-column account statement into a header table and a transacao table. The
		/// first line must be 240 characters; when it is a file header (type 0) it gives bank 0-2,
		/// date 143-150 and file number 157-162. Each later line of type 1 (opening, which must
		/// carry 'E' at 8), 3 (entry) or 5 (closing) becomes a transaction row, and closing lines
		/// may add limit and blocked-balance rows.
		/// </summary>
		private DataSet LerArquivo_Conciliacao_240(System.IO.Stream Arquivo)
		{
			System.IO.StreamReader oStreamReader = null;
			DataSet ds2 = null;

			try
			{
				string linha;
				string _cod_banco = string.Empty;
				string _data = string.Empty;
				int Lin = 0;
				string _numero_arquivo = string.Empty;
				string _agencia = string.Empty;
				string _dac_agencia = string.Empty;
				string _conta = string.Empty;
				string _dac_conta = string.Empty;
				string _categoria = string.Empty;
				string _codigo = string.Empty;
				string _finalidade = string.Empty;
				string _history = string.Empty;
				string _docto = string.Empty;
				string _valor = string.Empty;
				string _seq_registro = string.Empty;


				int cont = 0;

				ds2 = new DataSet();

				DataTable dt_header = new DataTable();
				dt_header.TableName = "header";
				dt_header.Columns.Add("BANCO");
				dt_header.Columns.Add("DATA_ARQUIVO", Type.GetType("System.DateTime"));
				dt_header.Columns.Add("TAMANHO");


				DataTable dt_trans = new DataTable();
				dt_trans.TableName = "transacao";
				// ID is auto-incremented from 1; passing null for it in Rows.Add lets the table
				// assign the next value.
				dt_trans.Columns.Add("ID", Type.GetType("System.Int32"));
				dt_trans.Columns["ID"].AutoIncrement = true;
				dt_trans.Columns["ID"].AutoIncrementStep = 1;
				dt_trans.Columns["ID"].AutoIncrementSeed = 1;

				dt_trans.Columns.Add("BANCO");
				dt_trans.Columns.Add("AGENCIA");
				dt_trans.Columns.Add("DAC_AGENCIA");
				dt_trans.Columns.Add("CONTA_CORRENTE");
				dt_trans.Columns.Add("DAC_CONTA_CORRENTE");
				dt_trans.Columns.Add("NUMERO_ARQUIVO");
				dt_trans.Columns.Add("TIPO_REGISTRO");
				dt_trans.Columns.Add("DATA", Type.GetType("System.DateTime"));
				dt_trans.Columns.Add("VALOR", Type.GetType("System.Decimal"));
				dt_trans.Columns.Add("SINAL");
				dt_trans.Columns.Add("CATEGORIA");
				dt_trans.Columns.Add("CODIGO");
				dt_trans.Columns.Add("HISTORICO");
				dt_trans.Columns.Add("DOCTO");
				dt_trans.Columns.Add("SEQ_REGISTRO");

				oStreamReader = new System.IO.StreamReader(Arquivo);
				linha = oStreamReader.ReadLine();   // le primeira linha do arquivo - header
				if (linha.Length != 240)
				{
					throw new Exception("Tamanho do registro inválido (" + linha.Length + ")");
				}
				else
				{
					if (linha.Substring(7, 1).Trim() == "0")
					{
						_cod_banco = linha.Substring(0, 3).Trim();
						_data = linha.Substring(143, 8).Trim();
						Lin = linha.Length;
						_numero_arquivo = linha.Substring(157, 6).Trim();
						DateTime data = Convert.ToDateTime(_data.Substring(0, 2) + "/" + _data.Substring(2, 2) + "/" + _data.Substring(4, 4));
						dt_header.Rows.Add(new object[] { _cod_banco, data, Lin });
					}
				}

				while (!oStreamReader.EndOfStream)   // le as transações do arquivo
				{

					linha = oStreamReader.ReadLine();

					// Lines of other types are skipped.
					string tipo = linha.Substring(7, 1).Trim();
					if (tipo == "1" && linha.Substring(8, 1).Trim() != "E")
					{
						throw new Exception("O arquivo informado não é válido para conciliação bancária");
					}

					if ((tipo == "1") || (tipo == "3") || (tipo == "5"))
					{
						// The opening line sets agency 52-56, its check digit 57, account 58-69
						// and its check digit 70, which stay in place for the entry and closing
						// lines that follow until the next opening line.
						if (tipo == "1")
						{
							_categoria = "";
							_codigo = "";
							_docto = "";
							_dac_conta = "";
							_history = "SALDO INICIAL";
							_agencia = linha.Substring(52, 5).Trim();
							_dac_agencia = linha.Substring(57, 1).Trim();
							_conta = linha.Substring(58, 12).Trim();
							_dac_conta = linha.Substring(70, 1).Trim();
						}
						else if (tipo == "3")
						{
							// Entry line: category 169-171, code 172-175, history 176-200 with
							// apostrophes turned into spaces, document 201-207.
							_categoria = linha.Substring(169, 3).Trim();
							_codigo = linha.Substring(172, 4).Trim();
							_history = (linha.Substring(176, 25).Replace("'", " ")).Trim();
							_docto = linha.Substring(201, 7).Trim();
						}
						else if (tipo == "5")
						{
							// The closing line keeps the account from the opening line and clears
							// the entry fields.
							_categoria = "";
							_codigo = "";
							_docto = "";
							_history = "SALDO FINAL";

						}

						// Common to all three types: date 142-149 as ddMMyyyy, amount 154-167 in
						// cents, and the marker at 168 stored in SINAL. Example: '00000000012345'
						// gives 123.45.
						_data = linha.Substring(142, 8).Trim();
						_valor = linha.Substring(154, 14).Trim();
						_finalidade = linha.Substring(168, 1).Trim();

						cont = cont + 1;

						DateTime data = Convert.ToDateTime(_data.Substring(0, 2) + "/" + _data.Substring(2, 2) + "/" + _data.Substring(4, 4));
						decimal valor = Convert.ToDecimal(_valor) / 100;

						// Types are renumbered for storage: opening '0', entry '1', closing '2'.
						if (tipo == "1") { tipo = "0"; } else if (tipo == "3") { tipo = "1"; } else { tipo = "2"; }


						if (tipo == "0" || tipo == "1" || tipo == "2")
						{
							dt_trans.Rows.Add(new object[] { null, _cod_banco, _agencia, _dac_agencia, _conta, _dac_conta, _numero_arquivo, tipo, data, valor, _finalidade, _categoria, _codigo, _history, _docto, _seq_registro });
						}

						//Grava limite da conta e saldo bloqueado
						if (tipo == "2")
						{
							//Limite da Conta
							decimal limite = System.Convert.ToDecimal(linha.Substring(110, 14).Trim()) / 100;
							// On closing lines, the limit (columns 110-123) and the balance
							// blocked up to 24 hours (128-141), both in cents, are added as extra
							// rows of types '6' and '7' with no date and marker 'C', each only
							// when non-zero.
							if (limite != decimal.Zero)
							{
								_history = "LIMITE DA CONTA";
								dt_trans.Rows.Add(new object[] { null, _cod_banco, _agencia, _dac_agencia, _conta, _dac_conta, _numero_arquivo, "6", null, limite, "C", "", "", _history, "", _seq_registro });

							}

							//Saldo Bloqueado até 24 horas
							decimal saldAT24 = System.Convert.ToDecimal(linha.Substring(128, 14).Trim()) / 100;
							if (saldAT24 != decimal.Zero)
							{
								_history = "SALDO BLOQUEADO ATÉ 24 HORAS";
								dt_trans.Rows.Add(new object[] { null, _cod_banco, _agencia, _dac_agencia, _conta, _dac_conta, _numero_arquivo, "7", null, saldAT24, "C", "", "", _history, "", _seq_registro });
							}
						}

					}
				}

				// Tables are added as header, then transacao.
				ds2.Tables.Add(dt_header);
				ds2.Tables.Add(dt_trans);

				return ds2;
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
			finally
			{
				if (oStreamReader != null)
				{
					oStreamReader.Close();
					oStreamReader.Dispose();
				}

				if (ds2 != null)
				{
					ds2.Dispose();
				}
			}
		}

		#endregion

		#region Métodos de Arquivo de Débito em Conta (Cobrança)

		/// <devdoc>

		/// Monta arquivo de Remessa de Débito em Conta

		/// </devdoc>

		public StringBuilder Montar_Arquivo_DebitoCC(DataSet oDs, DateTime dataremessa, string convenio, int tipo_debito)
		{
			// Writes the account debit remittance: for each account row an 'A' header, one 'E'
			// record per receipt and a 'Z' trailer. tot_linha counts the E records and tot_valor
			// sums their values for the trailer of the file being written.
			Int64 tot_linha = 0;
			Decimal tot_valor = 0;
			Decimal _valor;
			string brancos = "";
			string _nro_conta = "";
			string _docto = "";
			string _recibo = "";
			string _agencia = "";

			try
			{
				// One file is written per matching account row and appended to _Arquivo, so with
				// several matches all files are returned. tot_linha and tot_valor are reset for
				// each row, so each trailer counts its own file.
				this._Arquivo = new StringBuilder(string.Empty);
				// The filter uses the convenio argument as a quoted literal and cod_banco 104;
				// Select runs once before the loop, so reassigning convenio inside it does not
				// change which rows are visited.
				foreach (DataRow drow in oDs.Tables[0].Select("cod_banco = 104  and conv_deb_aut = '" + convenio + "'"))
				{
					tot_linha = 0;
					tot_valor = 0;
					// Keeps the last five characters of the account's convenio for values of up to
					// 14 characters: '1234567' is padded to '00000001234567' and Substring(9, 5)
					// gives '34567'.
					convenio = drow["conv_deb_aut"].ToString().PadLeft(14, '0').Substring(9, 5);

					// Header A, 150 columns: '1' at column 1, the 20-character convenio, company
					// name, '104' at 42-44, bank name, date yyyyMMdd at 65 and remessa at 73, then
					// fixed literals. LerArquivo_DebitoCC checks columns 0, 1 and 42-44 of this
					// line.
					_Arquivo.AppendFormat("{0}", "A");
					_Arquivo.AppendFormat("{0}", '1');
					_Arquivo.AppendFormat("{0}", convenio.PadRight(20, ' ').Substring(0, 20));
					_Arquivo.AppendFormat("{0}", Utility.SoNumeros_Letras(drow["nome_empresa"].ToString()).PadRight(20, ' ').Substring(0, 20));	// empresa
					_Arquivo.AppendFormat("{0}", "104");
					_Arquivo.AppendFormat("{0}", "CAIXA ECONOMICA FEDERAL".Substring(0, 20));
					_Arquivo.AppendFormat("{0}", dataremessa.ToString("yyyyMMdd").PadRight(8, ' '));
					_Arquivo.AppendFormat("{0}", drow["remessa"].ToString().PadLeft(6, '0').Substring(0, 6));
					_Arquivo.AppendFormat("{0}", "04");
					_Arquivo.AppendFormat("{0}", "DEBITO AUTOMATICO");
					_Arquivo.AppendFormat("{0}", brancos.PadRight(52, ' '));
					_Arquivo.AppendLine();

					// Receipts for this account are the Tables[2] rows whose id equals the account
					// row's codigo, compared as a number.
					foreach (DataRow drowRec in oDs.Tables[2].Select("id = " + drow["codigo"].ToString()))
					{
						_valor = System.Convert.ToDecimal(drowRec["valor_recibo"]);

						// Client code: condominio zero-padded to 4, bloco padded to 4 and unidade
						// to 6 with blanks, 14 characters inside a 25-column field;
						// LerArquivo_DebitoCC splits them back at 1-4, 5-8 and 9-14.
						_docto = drowRec["condominio"].ToString().PadLeft(4, '0') + drowRec["bloco"].ToString().PadRight(4, ' ') + drowRec["unidade"].ToString().PadRight(6, ' ');
						_recibo = drowRec["recibo"].ToString().PadLeft(8, ' ').Substring(0, 8);
						// Debit account as eight characters: db_conta padded to 8 and stripped of
						// its first character, leaving the last 7, followed by the first character
						// of db_dig_conta when present. Example: '12345' with digit '6' gives
						// '0012345' plus '6'; without a digit only '0012345'.
						if (drowRec["db_dig_conta"].ToString() == "")
						{
							_nro_conta = drowRec["db_conta"].ToString().PadLeft(8, '0').Substring(1, 7);
						}
						else
						{
							_nro_conta = drowRec["db_conta"].ToString().PadLeft(8, '0').Substring(1, 7) + drowRec["db_dig_conta"].ToString().Substring(0, 1);
						}

						// The agency is padded to 6 and reduced to characters 2-5, the last four
						// for values of up to six characters, so '123' gives '0123'.
						_agencia = drowRec["db_agencia"].ToString().PadLeft(6, '0').Substring(2, 4);

						_Arquivo.AppendFormat("{0}", "E");
						_Arquivo.AppendFormat("{0}", _docto.PadRight(25, ' ').Substring(0, 25));	// código interno do cliente
						_Arquivo.AppendFormat("{0}", _agencia);
						_Arquivo.AppendFormat("{0}", _nro_conta.PadRight(14, ' ').Substring(0, 14));
						_Arquivo.AppendFormat("{0}", System.Convert.ToDateTime(drowRec["vencto"]).ToString("yyyyMMdd").PadRight(8, ' '));
						// The amount goes through Utility.SoNumeros with length 15 and is cut to
						// 15 characters.
						_Arquivo.AppendFormat("{0}", Utility.SoNumeros(_valor.ToString(), 15).Substring(0, 15));
						_Arquivo.AppendFormat("{0}", "03");
						_Arquivo.AppendFormat("{0}", _recibo.PadRight(20, ' ').Substring(0, 20));
						_Arquivo.AppendFormat("{0}", drowRec["conta_bancaria"].ToString().PadLeft(4, '0').Substring(0, 4));
						_Arquivo.AppendFormat("{0}", brancos.PadRight(25, ' '));
						_Arquivo.AppendFormat("{0}", brancos.PadRight(20, ' '));
						_Arquivo.AppendFormat("{0}", brancos.PadRight(11, ' '));

						// tipo_debito is written as its decimal text without padding, so its digit
						// count sets the end of the line.
						_Arquivo.AppendFormat("{0}", tipo_debito);

						_Arquivo.AppendLine();
						tot_linha = tot_linha + 1;
						tot_valor = tot_valor + System.Convert.ToDecimal(drowRec["valor_recibo"]);
					}

					_Arquivo.AppendFormat("{0}", "Z");
					// Trailer Z: the record count tot_linha + 2 adds the header and this trailer,
					// so three E records give '000005'; the total value goes through
					// Utility.SoNumeros with length 17.
					_Arquivo.AppendFormat("{0}", (tot_linha + 2).ToString().PadLeft(6, '0').Substring(0, 6));
					_Arquivo.AppendFormat("{0}", Utility.SoNumeros(tot_valor.ToString(), 17).Substring(0, 17));
					_Arquivo.AppendFormat("{0}", brancos.PadRight(126, ' '));
					_Arquivo.AppendLine();

				}

				return _Arquivo;

			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}

		/// <summary>
		/// Reads a debit remittance file back into three tables: DADOS with one row per detail,
		/// Unidades with each new condominium/block/unit and CtaBancarias with each new bank
		/// account number. The first line must be an 'A' header for bank 104 with '1' at column 1,
		/// or the read stops with a message. Lines are read to the end and 'Z' lines are skipped.
		/// </summary>
		public DataSet LerArquivo_DebitoCC(System.IO.Stream Arquivo)
		{
			System.IO.StreamReader oStreamReader = null;
			DataTable DtUnidades = null;
			DataTable DtHeader = null;
			DataTable DtDetalhe = null;
			DataSet Ds_Arq_Debt = null;
			int _existunid = 0;
			int _existcontabanc = 0;

			try
			{
				oStreamReader = new System.IO.StreamReader(Arquivo);
				DtDetalhe = new DataTable();
				DtUnidades = new DataTable();
				DtHeader = new DataTable();
				Ds_Arq_Debt = new DataSet();
				DtUnidades.TableName = "Unidades";
				DtHeader.TableName = "CtaBancarias";
				DtDetalhe.TableName = "DADOS";

				int v_banco = 0;
				string v_nome_banco = string.Empty;
				System.DateTime v_data_gera_arq = new DateTime();
				int v_num_seq = 0;
				string v_ag_debto = string.Empty;
				System.DateTime v_data_vencto = new DateTime();
				string v_uso_emps = string.Empty;
				string v_num_conta = string.Empty;
				string v_dac = string.Empty;
				Decimal v_valor_agen = 0;
				int v_condominio = 0;
				string v_bloco = string.Empty;
				string v_unidade = string.Empty;
				string conv = string.Empty;
				string v_tpPessoa = string.Empty;
				string v_Cnpj_cpf = string.Empty;
				int v_Cbancaria = 0;

				DtDetalhe.Columns.Add("Cod_Banco", Type.GetType("System.Int32"));
				DtDetalhe.Columns.Add("Nome_Banco");
				DtDetalhe.Columns.Add("Data_Ger_Arq", Type.GetType("System.DateTime"));
				DtDetalhe.Columns.Add("Numero_Seq", Type.GetType("System.Int32"));
				DtDetalhe.Columns.Add("Agencia_Debto");
				DtDetalhe.Columns.Add("Data_Vencto", Type.GetType("System.DateTime"));
				DtDetalhe.Columns.Add("Uso_Emps");
				DtDetalhe.Columns.Add("Numero_Conta");
				DtDetalhe.Columns.Add("Dac");
				DtDetalhe.Columns.Add("Valor_Agendado", Type.GetType("System.Decimal"));
				DtDetalhe.Columns.Add("Condominio", Type.GetType("System.Int32"));
				DtDetalhe.Columns.Add("Bloco");
				DtDetalhe.Columns.Add("Unidade");
				DtDetalhe.Columns.Add("Convenio");
				DtDetalhe.Columns.Add("TpPessoa");
				DtDetalhe.Columns.Add("Cnpj_cpf");
				DtDetalhe.Columns.Add("ContaBancaria", Type.GetType("System.Int32"));

				DtUnidades.Columns.Add("condominio", Type.GetType("System.Int32"));
				DtUnidades.Columns.Add("bloco");
				DtUnidades.Columns.Add("unidade");

				DtHeader.Columns.Add("contabancaria", Type.GetType("System.Int32"));

				// Rewinds before reading; the reader is disposed in finally, which closes the
				// caller's stream too.
				Arquivo.Position = 0;
				oStreamReader = new System.IO.StreamReader(Arquivo);

				int st = 0;

				while (!oStreamReader.EndOfStream)
				{
					string linha = oStreamReader.ReadLine();

					// Runs on the first line only: an 'A' header for bank 104 with another flag
					// than '1' is reported as not a remittance, anything else as an invalid file.
					if (st == 0)
					{
						if (linha.Substring(0, 1) == "A" && linha.Substring(42, 3) == "104")
						{
							if (linha.Substring(1, 1) != "1")
							{
								throw new Exception("O arquivo selecionado não é um arquivo de remessa.");
							}
						}
						else
						{
							throw new Exception("O arquivo informado não é um arquivo válido.");
						}

						st = 1;
					}

					if (linha.Substring(0, 1) != "Z")
					{
						if (linha.Substring(0, 1) == "A")
						{
							// Header values (bank, bank name, date yyyy/MM/dd from 65-72, sequence
							// 73-78, convenio 2-21) are kept and copied into every following
							// detail row.
							v_banco = Convert.ToInt32(linha.Substring(42, 3).Trim());
							v_nome_banco = linha.Substring(45, 20).Trim();
							string _data = linha.Substring(65, 4).Trim() + "/" +
											linha.Substring(69, 2).Trim() + "/" +
											linha.Substring(71, 2).Trim();

							v_data_gera_arq = Convert.ToDateTime(_data);
							v_num_seq = Convert.ToInt32(linha.Substring(73, 6).Trim());
							conv = linha.Substring(2, 20).Trim();


						}
						else if (linha.Substring(0, 1) == "E")
						{
							// Detail E: condominium 1-4, block 5-8, unit 9-14, debit agency 26-29,
							// account 30-36 and check digit 37, due date 44-51 rebuilt as
							// yyyy/MM/dd.
							v_condominio = Convert.ToInt32(linha.Substring(1, 4).Trim());
							v_bloco = linha.Substring(5, 4).Trim();
							v_unidade = linha.Substring(9, 6).Trim();

							v_ag_debto = linha.Substring(26, 4).Trim();
							v_num_conta = linha.Substring(30, 7).Trim();
							v_dac = linha.Substring(37, 1).Trim();

							string _data = linha.Substring(44, 4).Trim() + "/" +
											linha.Substring(48, 2).Trim() + "/" +
											linha.Substring(50, 2).Trim();

							v_data_vencto = Convert.ToDateTime(_data);

							//Conversão valor arquivo vem 123455635 -> 1234556,35
							string sVlrInt = linha.Substring(52, 13).Trim();
							string sDecimais = linha.Substring(65, 2).Trim();

							v_valor_agen = Convert.ToDecimal(sVlrInt + "," + sDecimais);
							// uso_emps is columns 69-88; the bank account number at 90-93 is read
							// only when not blank, otherwise the previous value is kept.
							v_uso_emps = linha.Substring(69, 20).Trim();

							v_tpPessoa = "";
							v_Cnpj_cpf = "";
							if (linha.Substring(90, 4).Trim() != "")
							{
								v_Cbancaria = Convert.ToInt32(linha.Substring(90, 4).Trim());
							}
						}

						// Account check: a bank account is added to CtaBancarias when no earlier
						// DADOS row has the same number; a match breaks the loop with 0, and no
						// match leaves 1 from the last row compared. The row indexer finds the
						// ContaBancaria column regardless of letter case.
						foreach (DataRow custRow in DtDetalhe.Rows)
						{
							_existcontabanc = 0;

							if (v_condominio != 0)
							{
								if (v_Cbancaria == (int)custRow["contabancaria"])
								{
									_existcontabanc = 0;
									break;
								}
								else
								{
									_existcontabanc = 1;
								}
							}
						}

						if (_existcontabanc == 1)
						{
							DtHeader.Rows.Add(new object[] { v_Cbancaria });
						}

						// The unit check works the same way on condominium, block and unit. The
						// 'A' header line is stored in DADOS like a detail with condominium 0;
						// when such a row is passed over, b is set and the first row, the
						// header's, is removed below, so DADOS keeps only detail rows.
						bool b = false;
						foreach (DataRow custRow in DtDetalhe.Rows)
						{
							_existunid = 0;

							if (v_condominio != 0)
							{
								if (v_condominio == (int)custRow["Condominio"] &&
									v_bloco == custRow["Bloco"].ToString() &&
									v_unidade == custRow["Unidade"].ToString())
								{
									_existunid = 0;
									break;
								}
								else
								{
									_existunid = 1;
									if ((int)custRow["Condominio"] == 0)
									{
										b = true;
									}
								}
							}
						}

						if (_existunid == 1)
						{
							DtUnidades.Rows.Add(new object[] { v_condominio, v_bloco, v_unidade });
						}

						if (b)
						{
							DtDetalhe.Rows.Remove(DtDetalhe.Rows[0]);
						}

						// Every line except 'Z', the header included, adds a DADOS row from the
						// current values; TpPessoa and Cnpj_cpf are always empty.
						DtDetalhe.Rows.Add(new object[] {v_banco , v_nome_banco , v_data_gera_arq , v_num_seq , v_ag_debto , v_data_vencto , v_uso_emps , 
											  v_num_conta , v_dac , v_valor_agen , v_condominio , v_bloco , v_unidade , conv,
											  v_tpPessoa , v_Cnpj_cpf , v_Cbancaria                                                                          
											});
					}

				}

				// Returned order: Unidades, DADOS, CtaBancarias.
				Ds_Arq_Debt.Tables.Add(DtUnidades);
				Ds_Arq_Debt.Tables.Add(DtDetalhe);
				Ds_Arq_Debt.Tables.Add(DtHeader);

				return Ds_Arq_Debt;
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
			finally
			{
				oStreamReader.Close();
				oStreamReader.Dispose();

				DtDetalhe = null;
				DtUnidades = null;
				DtHeader = null;
				Ds_Arq_Debt = null;
			}

		}


		#endregion

		#region Métodos de Retorno de Cobrança

		/// <devdoc>

		/// Varre o dataset e obtém o arquivo da remessa.

		/// </devdoc>

		public DataSet LerRetornoCobranca(StringBuilder oArquivo)
		{
			// Dispatches on Tamanho_Linha to the 240 or 400 reader, both filling odsBaixa in
			// place; with any other size the DataSet is returned untouched. The same DataSet is
			// disposed in finally after being chosen as the return value.
			try
			{
				if (this._Tamanho_Linha == 240)
				{
					this.LeituraRetornoCobranca240(oArquivo, ref this._odsBaixa);
				}
				else if (this._Tamanho_Linha == 400)
				{
					this.LeituraRetornoCobranca400(oArquivo, ref this._odsBaixa);
				}
				return this._odsBaixa;
			}
			catch (GoException e)
			{
				throw new GoException(e.Message);
			}
			catch (GoExceptionOperacional e)
			{
				throw new GoExceptionOperacional(e.Message);
			}
			catch (Exception e)
			{
				throw new Exception(e.Message);
			}
			finally
			{
				if (this._odsBaixa != null)
				{
					this._odsBaixa.Dispose();
				}
			}
		}

		/// <devdoc>

		/// Faz a leitura do arquivo de retorno com layout de 240 posições.

		/// </devdoc>

		private void LeituraRetornoCobranca240(StringBuilder oArquivo, ref DataSet oDs)
		{
			// Reads a 240-column billing return. The file header gives the layout version
			// (163-165), which places the convenio in each 'T'/01 lot header; an inner loop then
			// consumes that lot's T and U segment pairs until a type-5 trailer or the end. Each T
			// sets occurrence, reason text, tariff, title value and rejection codes that the
			// following U uses to add Titulos, transacao, rejection and write-off rows. Totals go
			// to one Resumo row and, through _ResProc, to Ocorrencias.
			string strLinha = string.Empty;
			string strNumConvenio = string.Empty;
			string strIdentif_Ocorr = string.Empty;
			string strMotivo = string.Empty;
			string strOcorrencia = string.Empty;
			string strCodRejeicao = string.Empty;
			string strRejeicao = string.Empty;
			string strLayout = string.Empty;
			decimal _vr_juros = 0;
			decimal _vr_tri = 0;
			decimal vr_tit = 0;
			DateTime? vcto;
			DateTime? credito;
			// Occurrence type stored in every Titulos and transacao row written by this reader.
			int ocorrencia = 29;
			int c_recibo = 0;
			int avisadas = 0;
			int baixadas = 0;
			int trans = 0;
			int linhaproc = 0;
			int c_unidade_tit = 0;     //qtde unidades titulos
			decimal tot_unidade_tit = 0;    //total titulos
			decimal TotPagoAntecip = 0;
			int TotRejCob = 0;
			decimal vl_tot_tri = 0;
			decimal _vl_final = 0;

			DataTable dtTransacao = oDs.Tables["transacao"];
			DataTable dtResumo = oDs.Tables["Resumo"];
			DataTable dtTitulos = oDs.Tables["Titulos"];
			System.IO.StringReader oSR = new System.IO.StringReader(oArquivo.ToString());

			// A fresh _ResProc per read keeps totals of a previous file out of this one.
			this._ResProc = new SortedList<string, TransacoesRetornoCobranca>();

			try
			{
				while ((strLinha = oSR.ReadLine()) != null)
				{
					linhaproc++;

					// A line shorter than 240 ends the whole read, so a trailing blank line stops
					// processing there.
					if (strLinha.Length < 240)
					{
						break;
					};


					if (linhaproc == 1)																		//Header de Arquivo
					{
						strLayout = strLinha.Substring(163, 3);												//Layout do Arquivo 030/047/050
					}

					//Header de Lote
					if (strLinha.Substring(7, 1) == "1" && strLinha.Substring(8, 1) == "T" && strLinha.Substring(9, 2) == "01")
					{
						// Convenio position by layout version: '030' at 40-48, '047' at 33-39, any
						// other version at 59-64.
						if (strLayout == "030")
						{
							strNumConvenio = strLinha.Substring(40, 9);
						}
						else if (strLayout == "047")
						{
							strNumConvenio = strLinha.Substring(33, 7);
						}
						else
						{
							strNumConvenio = strLinha.Substring(59, 6);		//060/065
						}

						//procura registros T/U do lote
						while (true)
						{
							// The inner loop reads lines directly, so they are not counted in
							// linhaproc, and the processed-line count in error messages covers
							// only lines read by the outer loop.
							strLinha = oSR.ReadLine();

							if (strLinha == null || strLinha.Substring(7, 1) == "5")					//Registro Trailler de Lote
							{
								break;
							}

							if (strLinha.Substring(7, 1) == "3")
							{
								if (strLinha.Substring(13, 1) == "T")									//Segmento Tipo T(Transações ref aos Títulos)
								{
									// Each T resets the title value, tariff and receipt, so a U
									// never sees values from an earlier pair.
									vr_tit = 0;
									_vr_tri = 0;
									c_recibo = 0;
									// T fields: occurrence 15-16, reason 39-55, tariff 198-212 in
									// cents, title value 81-95 in cents, a 25-character block at
									// 105 whose characters 17-24 hold the receipt, and five
									// two-character rejection codes at 213-222. TryParse leaves 0
									// for text it cannot parse.
									strIdentif_Ocorr = strLinha.Substring(15, 2);
									strMotivo = strLinha.Substring(39, 17).Trim();//Identificador registro opcional da ocorrência
									decimal.TryParse(strLinha.Substring(198, 15), out _vr_tri);

									if (strIdentif_Ocorr != "28")
									{
										// Tariffs are summed in currency units for every
										// occurrence except '28'.
										vl_tot_tri += _vr_tri / 100;
									}

									//Valor titulo
									decimal.TryParse(strLinha.Substring(81, 15), out _vr_juros);
									strOcorrencia = strLinha.Substring(105, 25);
									strCodRejeicao = strLinha.Substring(213, 10);

									//Seu Número
									//Podem ocorrer erros no lançamento que o seu numero seja nulo ( Inscrição da empresa incompativel com a previsão do banco)
									if (strIdentif_Ocorr == "06" && !string.IsNullOrWhiteSpace(strLinha.Substring(48, 8).Trim()))
									{
										// For liquidation (06) the number at 48-55 is kept in
										// avisadas for the U that follows; for occurrences other
										// than 02, 03 and 06 it is recorded at once in
										// Baixas_Rejeitadas, as 0 when blank.
										avisadas = Convert.ToInt32(strLinha.Substring(48, 8).Trim());
									}
									else if (strIdentif_Ocorr != "02" && strIdentif_Ocorr != "03" && strIdentif_Ocorr != "06")
									{
										if (!string.IsNullOrWhiteSpace(strLinha.Substring(48, 8).Trim()))
										{
											avisadas = Convert.ToInt32(strLinha.Substring(48, 8).Trim());
										}
										else
										{
											avisadas = 0;
										}
										this.Baixa_Rejeitada_Recibos(avisadas, strIdentif_Ocorr);
									}
								}
								//registro U
								if (strLinha.Substring(13, 1) == "U")
								{
									// trans counts every U segment, whatever its occurrence.
									trans++;

									if (strIdentif_Ocorr == "02")
									{
										// Entry confirmed (02): counts the title and adds its
										// value, adds a Titulos row with the receipt from the T
										// block, or with 0 and the reason text when that receipt
										// reads 0, and also records the confirmation in
										// Baixas_Rejeitadas under code 02.
										c_unidade_tit++;
										tot_unidade_tit += _vr_juros / 100;
										int.TryParse(strOcorrencia.Substring(17, 8), out c_recibo);
										if (c_recibo != 0)
										{
											dtTitulos.Rows.Add(new object[] { null, c_recibo, null, ocorrencia });
										}
										else
										{ 
											dtTitulos.Rows.Add(new object[] { null, 0, strMotivo, ocorrencia });
										}
										this.Baixa_Rejeitada_Recibos(c_recibo, strIdentif_Ocorr);
									}
									else if (strIdentif_Ocorr == "03")									//Entrada rejeitada
									{
										// Entry rejected (03): each of the five rejection codes is
										// passed to Grava_Rejeicao, which skips blank and '00'
										// codes.
										TotRejCob++;
										//Nosso número
										int.TryParse(strOcorrencia.Substring(17, 8), out c_recibo);
										for (int i = 0; i < 10; i += 2)
										{
											strRejeicao = strCodRejeicao.Substring(i, 2);
											this.Grava_Rejeicao(c_recibo, strRejeicao, strIdentif_Ocorr);
										}
									}
									else if (strIdentif_Ocorr == "06")                                   //Liquidação 
									{
										// Liquidation (06): paid value from U columns 77-91 in
										// cents, credit date 145-152 and the date at 137-144, both
										// ddMMyyyy. The transacao row carries the reason text from
										// T, and the number from T reaches Baixas_Rejeitadas
										// through avisadas.
										decimal.TryParse(strLinha.Substring(77, 15), out vr_tit);

										credito = Convert.ToDateTime(strLinha.Substring(145, 2) + "/" + strLinha.Substring(147, 2) + "/" + strLinha.Substring(149, 4));
										vcto = Convert.ToDateTime(strLinha.Substring(137, 2) + "/" + strLinha.Substring(139, 2) + "/" + strLinha.Substring(141, 4));
										dtTransacao.Rows.Add(new object[] { null, null, ocorrencia, strMotivo, c_recibo, vr_tit / 100, null, null, null, _vr_tri / 100, vcto, credito, null, strNumConvenio });
										baixadas++;
										TotPagoAntecip += vr_tit / 100;

										this.Baixa_Rejeitada_Recibos(avisadas, strIdentif_Ocorr);
									}

									// Value totalled per occurrence: the paid amount for 06, the
									// tariff for 28 and the title value otherwise, each divided by
									// 100.
									if (strIdentif_Ocorr == "06")
									{
										_vl_final = vr_tit / 100;
									}
									else if (strIdentif_Ocorr == "28")
									{
										_vl_final = _vr_tri / 100;
									}
									else
									{
										_vl_final = _vr_juros / 100;
									}

									//soma valores para mensagens de debug								
									this.Totaliza_Transacoes(strIdentif_Ocorr, _vl_final);

								}

							}

						}//while

					}

				}

				// One Resumo row summarises the read: the dates set by the caller, the U count,
				// confirmed titles and their total, liquidations and their total, rejections, the
				// tariff total and the label '104 - ' plus the bank name.
				dtResumo.Rows.Add(new object[] {  null ,  null ,  this._Data_Arquivo ,  this._Data_Credito ,  trans ,  c_unidade_tit , 
											 tot_unidade_tit ,  baixadas ,  TotPagoAntecip ,  TotRejCob ,  vl_tot_tri ,
											_Codigo_Banco.ToString() + " - " + this.Nome_Banco,  null ,  
											null, null	});

				// Ocorrencias rows are written from _ResProc, then AcceptChanges marks every added
				// row as unchanged.
				this.Gravar_Totais_Transacao(ref oDs);
				oDs.AcceptChanges();
			}
			catch (GoException e)
			{
				// GoException messages get the count of outer-loop lines processed appended.
				throw new GoException(e.Message + " Linhas Processadas : " + linhaproc.ToString());
			}
			catch (GoExceptionOperacional e)
			{
				throw new GoExceptionOperacional(e.Message);
			}
			catch (Exception e)
			{
				throw new Exception(e.Message);
			}
			finally
			{
				oSR.Dispose();
			}
		}

		/// <devdoc>

		/// Faz a leitura do arquivo de retorno com layout de 400 posições.

		/// </devdoc>

		private void LeituraRetornoCobranca400(StringBuilder oArquivo, ref DataSet oDs)
		{
			// Reads a 400-column billing return, using only detail lines that start with '1'. Each
			// adds its title value to vl_final, and a line with a non-zero value at 253-265
			// becomes a transacao row and a total under occurrence 06.
			string strLinha = string.Empty;
			string strConvenio = string.Empty;
			string avisadas = string.Empty;
			int ocorrencia = 29;
			decimal vr_tit = 0;
			decimal _vr_juros = 0;
			int baixadas = 0;
			int trans = 0;
			int linhaproc = 0;
			int motivo = 0;
			int rejeicao = 0;
			decimal pagAntecip = 0;
			decimal vl_tot_juros = 0;
			decimal vl_final = 0;

			DataTable dtTransacao = oDs.Tables["transacao"];
			DataTable dtResumo = oDs.Tables["Resumo"];

			this._ResProc = new SortedList<string, TransacoesRetornoCobranca>();

			DateTime vcto, credito;

			System.IO.StringReader oSR = new System.IO.StringReader(oArquivo.ToString());

			try
			{
				while ((strLinha = oSR.ReadLine()) != null)
				{
					linhaproc++;

					if (strLinha.Length < 400)
					{
						break;
					}

					//Registro detalhe
					if (strLinha.Substring(0, 1) == "1")
					{
						vr_tit = 0;
						trans++;

						//Valor Abatimento
						decimal.TryParse(strLinha.Substring(253, 13), out pagAntecip);
						//Valor Titulos
						decimal.TryParse(strLinha.Substring(175, 13), out vr_tit);
						// Detail fields: value at 253-265 and title value at 175-187, both in
						// cents, convenio 62-71, dates at 110-115 and 293-298 as ddMMyy, and the
						// number at 24-32.
						strConvenio = strLinha.Substring(62, 10);

						// Years are rebuilt as '20' plus two digits, so only 2000-2099 can be
						// represented.
						vcto = Convert.ToDateTime(strLinha.Substring(110, 2) + "/" + strLinha.Substring(112, 2) + "/20" + strLinha.Substring(114, 2));
						credito = Convert.ToDateTime(strLinha.Substring(293, 2) + "/" + strLinha.Substring(295, 2) + "/20" + strLinha.Substring(297, 2));

						avisadas = strLinha.Substring(24, 9);

						vl_final += vr_tit / 100;

						if (pagAntecip != decimal.Zero)
						{
							// Column order of this row: convenio sits where the 240 reader puts
							// the reason text, rejeicao (0 here) in the receipt slot, the 253
							// value as the amount, the title value in the tariff slot and the
							// number from 24-32 in the thirteenth column.
							dtTransacao.Rows.Add(new object[] { null, null, ocorrencia, strConvenio, rejeicao, pagAntecip / 100, 0, 0, 0, vr_tit / 100, vcto, credito, avisadas, null });
							baixadas++;
							vl_tot_juros = vl_tot_juros + (pagAntecip / 100);
							this.Totaliza_Transacoes("06", (pagAntecip / 100));
						}
					}
				}

				// Resumo for the 400 layout: the count of detail lines, zero confirmed titles, the
				// liquidated count and total, zero rejections and, in the slot the 240 reader uses
				// for tariffs, the sum of all title values.
				dtResumo.Rows.Add(new object[] {  null ,  null , this._Data_Arquivo ,  this._Data_Credito ,  trans ,  motivo ,
											_vr_juros ,  baixadas , vl_tot_juros ,  rejeicao ,  vl_final ,
											this._Codigo_Banco.ToString() + " - " + this.Nome_Banco, 0 ,
											0, 0	});

				this.Gravar_Totais_Transacao(ref oDs);
				oDs.AcceptChanges();
			}
			catch (Exception e)
			{
				// Every error is rethrown as a plain Exception with the processed-line count
				// appended.
				throw new Exception(e.Message + " Linhas Processadas : " + linhaproc.ToString());
			}
			finally
			{
				oSR.Close();
				oSR.Dispose();
			}
		}

		/// <devdoc>

		/// Efetua a leitura do retorno no arquivo um DataRow[] com o retorno

		/// </devdoc>

		public DataSet LerRetornoCobranca(DataRow[] odrRetorno)
		{
			// Builds the same result as the file readers from rows already split into named
			// columns (identificacao, nr_boleto, valor_titulo, valor_tarifa, motivo1-5, payment
			// values and dates, cd_cedente). Values are taken in currency units, with no division
			// by 100. Output goes to odsBaixa, which is returned and, unlike in the StringBuilder
			// overload, not disposed.
			string strIdentif_Ocorr, strConvenio, strOperacao;
			decimal _vr_juros = 0, _vr_tri = 0, vr_tit = 0, vr_juros = 0, _vr_multa = 0, vr_desconto = 0;
			DateTime vcto;
			DateTime credito;
			int ocorrencia = 29;
			int c_recibo = 0;
			int avisadas = 0;
			int trans = 0;
			int linhaproc = 0;
			int c_unidade_tit = 0;     //qtde unidades titulos
			decimal tot_unidade_tit = 0;    //total titulos
			decimal TotPagoAntecip = 0;
			int TotRejCob = 0;
			decimal vl_tot_tri = 0;
			decimal _vl_final = 0;

			DataTable dtTransacao = this._odsBaixa.Tables["transacao"];
			DataTable dtResumo = this._odsBaixa.Tables["Resumo"];
			DataTable dtTitulos = this._odsBaixa.Tables["Titulos"];

			this._ResProc = new SortedList<string, TransacoesRetornoCobranca>();

			try
			{
				foreach (DataRow row in odrRetorno)
				{
					linhaproc++;
					_vr_juros = 0;
					_vr_tri = 0;
					c_recibo = 0;
					strOperacao = "";
					strIdentif_Ocorr = row["identificacao"].ToString();
					decimal.TryParse(row["valor_titulo"].ToString(), out _vr_juros);
					decimal.TryParse(row["valor_tarifa"].ToString(), out _vr_tri);

					// Tariffs of every row are summed, whatever the occurrence.
					vl_tot_tri = vl_tot_tri + _vr_tri;

					//Nosso número
					if (strIdentif_Ocorr == "02")
					{
						// Receipt number: the last eight characters of nr_boleto when it has at
						// least eight, parsed as int, otherwise 0. Example: '0000012345678' gives
						// 12345678.
						strOperacao = row["nr_boleto"].ToString().Trim();

						if (strOperacao.Length >= 8)
						{
							int.TryParse(strOperacao.ToString().Substring(strOperacao.Length - 8, 8), out c_recibo);
						}

						//Titulos Admitidos
						c_unidade_tit++;
						tot_unidade_tit = tot_unidade_tit + _vr_juros;

						//Grava titulos aceitos/admitidos
						dtTitulos.Rows.Add(new object[] { null, c_recibo, strOperacao, ocorrencia });
					}
					else if (strIdentif_Ocorr == "03")
					{
						TotRejCob++;
						strOperacao = row["nr_boleto"].ToString().Trim();

						if (strOperacao.Length >= 8)
						{
							int.TryParse(strOperacao.Substring(strOperacao.Length - 8, 8), out c_recibo);
						}

						// Rejections are recorded only when a receipt number was found; the five
						// motivo columns go through Grava_Rejeicao, which skips blank and '00'.
						if (c_recibo != 0)
						{
							this.Grava_Rejeicao(c_recibo, row["motivo1"].ToString(), strIdentif_Ocorr);
							this.Grava_Rejeicao(c_recibo, row["motivo2"].ToString(), strIdentif_Ocorr);
							this.Grava_Rejeicao(c_recibo, row["motivo3"].ToString(), strIdentif_Ocorr);
							this.Grava_Rejeicao(c_recibo, row["motivo4"].ToString(), strIdentif_Ocorr);
							this.Grava_Rejeicao(c_recibo, row["motivo5"].ToString(), strIdentif_Ocorr);
						}
					}
					else if (strIdentif_Ocorr == "06")   //Liquidação 
					{
						vr_tit = 0;
						vr_juros = 0;
						vr_desconto = 0;
						_vr_multa = 0;
						strOperacao = row["nr_boleto"].ToString();
						// Liquidation: valor_abatimento is read into vr_juros and Valor_Juros into
						// _vr_multa, and the net is title + _vr_multa - vr_desconto - vr_juros.
						// Example: title 100, Valor_Juros 2, desconto 5 and abatimento 0 add 97 to
						// TotPagoAntecip.
						decimal.TryParse(row["valor_titulo"].ToString(), out vr_tit);
						decimal.TryParse(row["valor_Desconto"].ToString(), out vr_desconto);
						decimal.TryParse(row["valor_abatimento"].ToString(), out vr_juros);
						decimal.TryParse(row["Valor_Juros"].ToString(), out _vr_multa);

						vcto = Convert.ToDateTime(row["data_pagamento"]);
						credito = Convert.ToDateTime(row["data_credito"]);
						strConvenio = row["cd_cedente"].ToString().Trim();

						dtTransacao.Rows.Add(new object[] { null, null, ocorrencia, strOperacao, c_recibo, vr_tit, vr_desconto, vr_juros, _vr_multa, _vr_tri, vcto, credito, null, strConvenio });
						// In this overload trans counts liquidations only.
						trans++;

						//soma total da liquidacao
						TotPagoAntecip = TotPagoAntecip + vr_tit + _vr_multa - vr_desconto - vr_juros;
					}

					// The amount totalled per occurrence is the net for 06 and the title value
					// otherwise.
					if (strIdentif_Ocorr == "06")
					{
						_vr_tri = vr_tit + _vr_multa - vr_desconto - vr_juros;
					}
					else
					{
						_vr_tri = _vr_juros;
					}

					//soma valores para mensagens de debug
					this.Totaliza_Transacoes(strIdentif_Ocorr, (_vr_tri));

				}

				// Resumo gets the row count, confirmed titles and their total, liquidations and
				// their net total, rejections, the tariff total and the bank label; avisadas and
				// _vl_final stay 0 here.
				dtResumo.Rows.Add(new object[] {  null ,  null ,  this._Data_Arquivo ,  this._Data_Credito ,  linhaproc ,  c_unidade_tit ,
							tot_unidade_tit ,  trans ,  TotPagoAntecip ,  TotRejCob ,  vl_tot_tri ,
							this._Codigo_Banco.ToString() + " - " + this.Nome_Banco,  avisadas ,
							_vl_final, null	});


				this.Gravar_Totais_Transacao(ref this._odsBaixa);
				this._odsBaixa.AcceptChanges();

				return this._odsBaixa;
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}

		/// <devdoc>

		/// Obtem a data de credito no arquivo de retorno

		/// </devdoc>

		public DateTime? Pega_Data_Credito(System.IO.Stream oArquivo)
		{
			// Finds the credit date of a return file. For 240 columns it takes the header date
			// (143-150) and then returns the credit date (145-152) of the first U segment with
			// occurrence 06, falling back to the header date when there is none. For 400 columns
			// it reads the first detail line. Other sizes return null.
			DateTime? dtCredito = null;
			// Rewinds the stream; the reader is left open, so the stream is too.
			oArquivo.Position = 0;
			System.IO.StreamReader strArq = new System.IO.StreamReader(oArquivo);
			string _strLinha = string.Empty;

			if (this._Tamanho_Linha == 240)
			{
				while ((_strLinha = strArq.ReadLine()) != null)
				{
					dtCredito = Convert.ToDateTime(_strLinha.Substring(143, 2) + "/" + _strLinha.Substring(145, 2) + "/" + _strLinha.Substring(147, 4));  //Header de Arquivo Data Gravacao

					//Pega o primeiro título
					while ((_strLinha = strArq.ReadLine()) != null)
					{
						if (_strLinha.Substring(7, 1) == "3" && _strLinha.Substring(13, 1) == "U" && _strLinha.Substring(15, 2) == "06")
						{
							dtCredito = Convert.ToDateTime(_strLinha.Substring(145, 2) + "/" + _strLinha.Substring(147, 2) + "/" + _strLinha.Substring(149, 4));
							return dtCredito;
						}
					}
				}
			}
			else if (this._Tamanho_Linha == 400)
			{
				// Skips the header and uses the first detail line.
				_strLinha = strArq.ReadLine();
				_strLinha = strArq.ReadLine();
				// The year at 297 has 2 characters and gets a "20" prefix, as in the 400 reader.
				dtCredito = Convert.ToDateTime(_strLinha.Substring(293, 2) + "/" + _strLinha.Substring(295, 2) + "/20" + _strLinha.Substring(297, 2));
			}

			return dtCredito;
		}

		/// <devdoc>

		/// Obtem a data de arquivo de retorno

		/// </devdoc>

		public DateTime? Pega_Data_Arquivo(string linha)
		{
			// Date of the header line passed in: 240 columns read ddMMyyyy at 143, 400 columns
			// read ddMMyy at 94 with the century '20'; other sizes give null.
			DateTime? dt = null;

			if (this._Tamanho_Linha == 240)
			{
				dt = Convert.ToDateTime(linha.Substring(143, 2) + "/" + linha.Substring(145, 2) + "/" + linha.Substring(147, 4));
			}
			else if (this._Tamanho_Linha == 400)
			{
				dt = Convert.ToDateTime(linha.Substring(94, 2) + "/" + linha.Substring(96, 2) + "/20" + linha.Substring(98, 2));
			}

			return dt;
		}

		/// <devdoc>

		/// Faz a validação do arquivo on read

		/// </devdoc>

		public bool Valida_Arq_Retorno(System.IO.Stream oArquivo)
		{
			// Checks a billing return before reading it. For 240 columns the second line must be a
			// 'T' lot header with '01' at 9-10, and a 'W' segment on the third line marks a
			// pre-critique file, rejected with its own message; for 400 columns the first line
			// must say RETORNO at 2-8. Any other Tamanho_Linha fails with an unsupported-layout
			// message.
			try
			{
				oArquivo.Position = 0;
				System.IO.StreamReader strArq = new System.IO.StreamReader(oArquivo);
				string _strLinha = string.Empty;

				if (this._Tamanho_Linha == 240)
				{
					_strLinha = strArq.ReadLine();
					_strLinha = strArq.ReadLine();

					if (_strLinha.Substring(9, 2) != "01" || _strLinha.Substring(8, 1) != "T")
					{
						this._ErroValidacaoRetorno = "O arquivo informado não é do tipo retorno de cobrança";
						return false;
					}

					_strLinha = strArq.ReadLine();

					if (_strLinha.Substring(13, 1) == "W")
					{
						this._ErroValidacaoRetorno = "O arquivo informado não é do tipo retorno de cobrança. Este arquivo é do tipo Pré-Crítica";
						return false;
					}

					return true;
				}
				else if (this._Tamanho_Linha == 400)
				{
					_strLinha = strArq.ReadLine();

					if (_strLinha.Substring(2, 7) != "RETORNO") //Identificação do Arquivo Retorno                        
					{
						this._ErroValidacaoRetorno = "O arquivo informado não é do tipo retorno de cobrança";
						return false;
					}

					return true;
				}

				this._ErroValidacaoRetorno = "O arquivo informado não corresponde aos layout´s implementados";
				return false;
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}

		/// <devdoc>

		/// Insere Ocorrencia no dataset de erros de rejeição

		/// </devdoc>

		private void Grava_Rejeicao(int Recibo, string Cod_Rejeicao, string Ocorrencia)
		{
			// Adds a Registros_Rejeitados row for one rejection code: blank and '00' are ignored,
			// a known code is shown as, e.g., '09 - Nosso Número Duplicado' and an unknown one as
			// 'ZZ - Ocorrência não identificada'. The description column holds the same fixed text
			// for every row.
			if (string.IsNullOrWhiteSpace(Cod_Rejeicao) || Cod_Rejeicao == "00")
			{
				return;
			}

			// Makes sure _oCorr_Cobranca is built before the lookup.
			this.Ocorrencias_Cobranca();
			string strOcorr = string.Empty;

			if (this._oCorr_Cobranca.TryGetValue(Cod_Rejeicao, out strOcorr))
			{
				strOcorr = Cod_Rejeicao + " - " + strOcorr;
			}
			else
			{
				strOcorr = Cod_Rejeicao + " - Ocorrência não identificada";
			}

			string Descricao = "Cobrança - Rejeições ( Entrada da cobrança confirmada )";
			this._odsBaixa.Tables["Registros_Rejeitados"].Rows.Add(new object[] { null, Recibo, Descricao, strOcorr });
		}

		/// <devdoc>

		/// Insere Ocorrencia no dataset de erros de processamento / baixa

		/// </devdoc>

		private void Baixa_Rejeitada_Recibos(int Recibo, string Cod_Rejeicao)
		{
			// Adds a Baixas_Rejeitadas row with category DIVERSOS: a known occurrence becomes,
			// e.g., '06 - Liquidação', an unknown one stays as the bare code.
			// OcorrenciasProcessamento builds a new dictionary on each call.
			Dictionary<string, string> _oCorr = this.OcorrenciasProcessamento();
			string strMotivo = string.Empty;

			if (_oCorr.TryGetValue(Cod_Rejeicao, out strMotivo))
			{
				strMotivo = Cod_Rejeicao + " - " + strMotivo;
			}
			else
			{
				strMotivo = Cod_Rejeicao;
			}

			this._odsBaixa.Tables["Baixas_Rejeitadas"].Rows.Add(new object[] { null, Recibo, "DIVERSOS", strMotivo });
		}

		/// <devdoc>

		/// Popula Dictionary com as mensagens de erro de rejeição a ser usado na baixa.

		/// </devdoc>

		private Dictionary<string, string> Ocorrencias_Cobranca()
		{
			// Built only on the first call; later calls return the same dictionary, and the null
			// test keeps Add from meeting a duplicate key.
			if (this._oCorr_Cobranca == null)
			{
				this._oCorr_Cobranca = new Dictionary<string, string>();
				this._oCorr_Cobranca.Add("01", "Código do Banco Inválido");
				this._oCorr_Cobranca.Add("02", "Código do Registro Inválido");
				this._oCorr_Cobranca.Add("03", "Código do Segmento Inválido");
				this._oCorr_Cobranca.Add("04", "Código do Movimento não Permitido p/ Carteira");
				this._oCorr_Cobranca.Add("05", "Código do Movimento Inválido");
				this._oCorr_Cobranca.Add("06", "Tipo Número Inscrição Cedente Inválido");
				this._oCorr_Cobranca.Add("07", "Agencia/Conta/DV Inválidos");
				this._oCorr_Cobranca.Add("08", "Nosso Número Inválido");
				this._oCorr_Cobranca.Add("09", "Nosso Número Duplicado");
				this._oCorr_Cobranca.Add("10", "Carteira Inválida");
				this._oCorr_Cobranca.Add("11", "Data de Geração Inválida");
				this._oCorr_Cobranca.Add("12", "Tipo de Documento Inválido");
				this._oCorr_Cobranca.Add("13", "Identif. Da Emissão do Bloqueto Inválida");
				this._oCorr_Cobranca.Add("14", "Identif. Da Distribuição do Bloqueto Inválida");
				this._oCorr_Cobranca.Add("15", "Características Cobrança Incompatíveis");
				this._oCorr_Cobranca.Add("16", "Data de Vencimento Inválida");
				this._oCorr_Cobranca.Add("17", "Data de Vencimento Anterior a Data de Emissão");
				this._oCorr_Cobranca.Add("18", "Vencimento fora do prazo de operação");
				this._oCorr_Cobranca.Add("19", "Título a Cargo de Bco Correspondentes c/ Vencto Inferior a XX Dias");
				this._oCorr_Cobranca.Add("20", "Valor do Título Inválido");
				this._oCorr_Cobranca.Add("21", "Espécie do Título Inválida");
				this._oCorr_Cobranca.Add("22", "Espécie do Título Não Permitida para a Carteira");
				this._oCorr_Cobranca.Add("23", "Aceite Inválido");
				this._oCorr_Cobranca.Add("24", "Data da Emissão Inválida");
				this._oCorr_Cobranca.Add("25", "Data da Emissão Posterior a Data de Entrada");
				this._oCorr_Cobranca.Add("26", "Código de Juros de Mora Inválido");
				this._oCorr_Cobranca.Add("27", "Valor/Taxa de Juros de Mora Inválido");
				this._oCorr_Cobranca.Add("28", "Código do Desconto Inválido");
				this._oCorr_Cobranca.Add("29", "Valor do Desconto Maior ou Igual ao Valor do Título");
				this._oCorr_Cobranca.Add("30", "Desconto a Conceder Não Confere");
				this._oCorr_Cobranca.Add("31", "Concessão de Desconto - Já Existe Desconto Anterior");
				this._oCorr_Cobranca.Add("32", "Valor do IOF Inválido");
				this._oCorr_Cobranca.Add("33", "Valor do Abatimento Inválido");
				this._oCorr_Cobranca.Add("34", "Valor do Abatimento Maior ou Igual ao Valor do Título");
				this._oCorr_Cobranca.Add("35", "Valor Abatimento a Conceder Não Confere");
				this._oCorr_Cobranca.Add("36", "Concessão de Abatimento - Já Existe Abatimento Anterior");
				this._oCorr_Cobranca.Add("37", "Código para Protesto Inválido");
				this._oCorr_Cobranca.Add("38", "Prazo para Protesto Inválido");
				this._oCorr_Cobranca.Add("39", "Pedido de Protesto Não Permitido para o Título");
				this._oCorr_Cobranca.Add("40", "Título com Ordem de Protesto Emitida");
				this._oCorr_Cobranca.Add("41", "Pedido Cancelamento/Sustação p/ Títulos sem Instrução Protesto");
				this._oCorr_Cobranca.Add("42", "Código para Baixa/Devolução Inválido");
				this._oCorr_Cobranca.Add("43", "Prazo para Baixa/Devolução Inválido");
				this._oCorr_Cobranca.Add("44", "Código da Moeda Inválido");
				this._oCorr_Cobranca.Add("45", "Nome do Sacado Não Informado");
				this._oCorr_Cobranca.Add("46", "Tipo/Número de Inscrição do Sacado Inválidos");
				this._oCorr_Cobranca.Add("47", "Endereço do Sacado Não Informado");
				this._oCorr_Cobranca.Add("48", "CEP Inválido");
				this._oCorr_Cobranca.Add("49", "CEP Sem Praça de Cobrança (Não Localizado)");
				this._oCorr_Cobranca.Add("50", "CEP Referente a um Banco Correspondente");
				this._oCorr_Cobranca.Add("51", "CEP incompatível com a Unidade da Federação");
				this._oCorr_Cobranca.Add("52", "Unidade da Federação Inválida");
				this._oCorr_Cobranca.Add("53", "Tipo/Número de Inscrição do Sacador/Avalista Inválidos");
				this._oCorr_Cobranca.Add("54", "Sacador/Avalista Não Informado");
				this._oCorr_Cobranca.Add("55", "Nosso número no Banco Correspondente Não Informado");
				this._oCorr_Cobranca.Add("56", "Código do Banco Correspondente Não Informado");
				this._oCorr_Cobranca.Add("57", "Código da Multa Inválido");
				this._oCorr_Cobranca.Add("58", "Data da Multa Inválida");
				this._oCorr_Cobranca.Add("59", "Valor/Percentual da Multa Inválido");
				this._oCorr_Cobranca.Add("60", "Movimento para Título Não Cadastrado");
				this._oCorr_Cobranca.Add("61", "Alteração da Agência Cobradora/DV Inválida");
				this._oCorr_Cobranca.Add("62", "Tipo de Impressão Inválido");
				this._oCorr_Cobranca.Add("63", "Entrada para Título já Cadastrado");
				this._oCorr_Cobranca.Add("64", "Entrada Inválida para Cobrança Caucionada");
				this._oCorr_Cobranca.Add("65", "CEP do Sacado não encontrado");
				this._oCorr_Cobranca.Add("66", "Agencia Cobradora não encontrada");
				this._oCorr_Cobranca.Add("67", "Agencia Cedente não encontrada");
				this._oCorr_Cobranca.Add("68", "Movimentação inválida para título");
				this._oCorr_Cobranca.Add("69", "Alteração de dados inválida");
				this._oCorr_Cobranca.Add("70", "Apelido do cliente não cadastrado");
				this._oCorr_Cobranca.Add("71", "Erro na composição do arquivo");
				this._oCorr_Cobranca.Add("72", "Lote de serviço inválido");
				this._oCorr_Cobranca.Add("73", "Código do Cedente inválido");
				this._oCorr_Cobranca.Add("74", "Cedente não pertencente a Cobrança Eletrônica");
				this._oCorr_Cobranca.Add("75", "Nome da Empresa inválido");
				this._oCorr_Cobranca.Add("76", "Nome do Banco inválido");
				this._oCorr_Cobranca.Add("77", "Código da Remessa inválido");
				this._oCorr_Cobranca.Add("78", "Data/Hora Geração do arquivo inválida");
				this._oCorr_Cobranca.Add("79", "Número Sequencial do arquivo inválido");
				this._oCorr_Cobranca.Add("80", "Versão do Lay out do arquivo inválido");
				this._oCorr_Cobranca.Add("81", "Literal REMESSA-TESTE - Válido só p/ fase testes");
				this._oCorr_Cobranca.Add("82", "Literal REMESSA-TESTE - Obrigatório p/ fase testes");
				this._oCorr_Cobranca.Add("83", "Tp Número Inscrição Empresa inválido");
				this._oCorr_Cobranca.Add("84", "Tipo de Operação inválido");
				this._oCorr_Cobranca.Add("85", "Tipo de serviço inválido");
				this._oCorr_Cobranca.Add("86", "Forma de lançamento inválido");
				this._oCorr_Cobranca.Add("87", "Número da remessa inválido");
				this._oCorr_Cobranca.Add("88", "Número da remessa menor/igual remessa anterior");
				this._oCorr_Cobranca.Add("89", "Lote de serviço divergente");
				this._oCorr_Cobranca.Add("90", "Número sequencial do registro inválido");
				this._oCorr_Cobranca.Add("91", "Erro seq de segmento do registro detalhe");
				this._oCorr_Cobranca.Add("92", "Cod movto divergente entre grupo de segm");
				this._oCorr_Cobranca.Add("93", "Qtde registros no lote inválido");
				this._oCorr_Cobranca.Add("94", "Qtde registros no lote divergente");
				this._oCorr_Cobranca.Add("95", "Qtde lotes no arquivo inválido");
				this._oCorr_Cobranca.Add("96", "Qtde lotes no arquivo divergente");
				this._oCorr_Cobranca.Add("97", "Qtde registros no arquivo inválido");
				this._oCorr_Cobranca.Add("98", "Qtde registros no arquivo divergente");
				this._oCorr_Cobranca.Add("99", "Código de DDD inválido");
			}

			return this._oCorr_Cobranca;
		}

		/// <devdoc>

		/// Subfunção Totaliza resumo

		/// </devdoc>

		private void Totaliza_Transacoes(string Ocorrencia, decimal vr)
		{
			// Accumulates count and value per occurrence code in _ResProc: for a code already
			// present it increments Qtde and adds vr to Valor on the entry read from the list; a
			// new code starts with count 1 and value vr.
			if (this._ResProc.ContainsKey(Ocorrencia))
			{
				TransacoesRetornoCobranca transacoes = this._ResProc[Ocorrencia];
				transacoes.Qtde = transacoes.Qtde + 1;
				transacoes.Valor = transacoes.Valor + vr;
			}
			else
			{
				this._ResProc.Add(Ocorrencia, new TransacoesRetornoCobranca(1, vr));
			}
		}

		/// <devdoc>

		/// Subfunção que totaliza por ocorrencia

		/// </devdoc>

		private void Gravar_Totais_Transacao(ref DataSet oDs)
		{
			// Writes one Ocorrencias row per code held in _ResProc, in key order, with the
			// description from OcorrenciasProcessamento or empty when the code is not listed
			// there.
			Dictionary<string, string> oOcorrencias = this.OcorrenciasProcessamento();
			string ocorrencia = string.Empty;
			string descocorr = string.Empty;
			int qtde = 0;
			decimal valor = 0;

			foreach (KeyValuePair<string, TransacoesRetornoCobranca> keyValuePair in this._ResProc)
			{
				ocorrencia = keyValuePair.Key;

				if (oOcorrencias.ContainsKey(ocorrencia))
				{
					descocorr = oOcorrencias[ocorrencia];
				}
				else
				{
					descocorr = string.Empty;
				}

				qtde = keyValuePair.Value.Qtde;
				valor = keyValuePair.Value.Valor;
				oDs.Tables["Ocorrencias"].Rows.Add(new object[] { ocorrencia, descocorr, qtde, valor });
			}
		}

		/// <devdoc>

		/// Grava ocorrencia em um dicionario de acordo com os codigos de cobrananca

		/// </devdoc>

		public Dictionary<string, string> OcorrenciasProcessamento()
		{
			// Returns a new dictionary of billing return occurrence descriptions on every call, so
			// a caller's changes do not reach other callers.
			return new Dictionary<string, string>()
			{
				["02"] = "Entrada Confirmada",
				["03"] = "Entrada Rejeitada",
				["04"] = "Transferência de Carteira/Entrada",
				["05"] = "Transferência de Carteira/Baixa",
				["06"] = "Liquidação",
				["07"] = "Confirmação do Recebimento da Instrução de Desconto",
				["08"] = "Confirmação do Recebimento do Cancelamento do Desconto",
				["09"] = "Baixa",
				["12"] = "Confirmação Instrução de Abatimento",
				["13"] = "Confirmação Instrução de Cancelamento Abatimento",
				["14"] = "Confirmação Instrução Alteração de Vencimento",
				["17"] = "Liquidação Após Baixa ou Liquidação Título Não Registrado",
				["19"] = "Confirmação Instrução de Protesto",
				["20"] = "Confirmação Instrução de Sustação/Cancelamento de Protesto",
				["23"] = "Remessa a Cartório",
				["24"] = "Retirada de Cartório e Manutenção em Carteira",
				["25"] = "Protestado e Baixado (Baixa por Ter Sido Protestado)",
				["26"] = "Instrução Rejeitada",
				["27"] = "Confirmação do Pedido de Alteração de Outros Dados",
				["28"] = "Débito de Tarifas/Custas",
				["30"] = "Alteração de Dados Rejeitada",
				["35"] = "Confirmação de Inclusão Banco de Sacado",
				["36"] = "Confirmação de instrução de desconto.",
				["37"] = "Confirmação instrução de cancelamento de desconto",
				["38"] = "Emissão de Bloquetos de Banco de Sacado",
				["39"] = "Manutenção de Sacado Rejeitada",
				["40"] = "Entrada de Título via Banco de Sacado Rejeitada",
				["41"] = "Manutenção de Banco de Sacado Rejeitada",
				["43"] = "Estorno de Protesto/Sustação",
				["44"] = "Estorno de Baixa/Liquidação",
				["45"] = "Alteração de dados",
				["51"] = "Título DDA reconhecido pelo sacado",
				["52"] = "Título DDA não reconhecido pelo sacado",
				["53"] = "Título DDA recusado pela CIP"
			};
		}
		#endregion

		#region Métodos de Pagamentos/Recebimentos eletrônicos

		/// <summary>
		/// Writes the electronic payment file. For each Tables[0] file header it writes the header,
		/// then every Tables[1] lot with its header, the Tables[2] details whose id_header_lote
		/// matches and the first Tables[3] trailer with that id, and finally a trailer from
		/// Tables[4] row 0. Lot rows are not filtered by file header.
		/// </summary>
		public StringBuilder Montar_Arquivo_Pagto_Eletronico(DataSet oDs)
		{
			try
			{
				this._Arquivo = new StringBuilder(string.Empty);

				foreach (DataRow rowHeaderArquivo in oDs.Tables[0].Rows)
				{
					this.Header_Arquivo_PE(rowHeaderArquivo);

					foreach (DataRow rowHeaderLote in oDs.Tables[1].Rows)
					{
						// #### Header lote ##### //
						this.Header_Lote_PE(rowHeaderLote, oDs.Tables[2].Select("id_header_lote = " + rowHeaderLote["id"]?.ToString()));

						// #### Detalhe do Lote #### //
						foreach (DataRow rowPgto in oDs.Tables[2].Select("id_header_lote = " + rowHeaderLote["id"]?.ToString()))
						{
							string _tipo_pagto_sigadm = rowPgto["tipo_pagto_sigadm"].ToString();

							if (_tipo_pagto_sigadm == "5" || _tipo_pagto_sigadm == "6" || _tipo_pagto_sigadm == "7")	// Tipo de pagamento 5,6,7
							{
								if (rowPgto["segmento"].ToString() == "A")
								{
									this.Transacao_PE_Tipo_5_6_7_SEG_A(rowPgto);
								}
								else
								{
									this.Transacao_PE_Tipo_5_6_7_SEG_B(rowPgto);
								}
							}
							else if (_tipo_pagto_sigadm == "8")	 // Tipo de pagamento 8
							{
								if (rowPgto["codigo_registro"].ToString() == "")
								{
									this.Transacao_PE_Tipo_8_J(rowPgto);
								}
								else
								{
									this.Transacao_PE_Tipo_8_J_52(rowPgto);
								}
							}
							else if (_tipo_pagto_sigadm == "D")   //Tipo de pagamento D
							{
								this.Tipo_pagto_D(rowPgto);
							}
							else if (_tipo_pagto_sigadm == "E" || _tipo_pagto_sigadm == "J" || _tipo_pagto_sigadm == "K" || _tipo_pagto_sigadm == "M") //Tipo de pagamento E,J,K,M 
							{
								this.Transacao_PE_Tipo_E_J_K_M(rowPgto);
							}
							else if (_tipo_pagto_sigadm == "F")		// Tipo de pagamento F
							{
								this.Tipo_pagto_F(rowPgto);
							}
							else if (_tipo_pagto_sigadm == "I")  // Tipo de pagamento I
							{
								if (rowPgto["segmento"].ToString() == "O")
								{
									this.Tipo_pagto_I(rowPgto);
								}
								else
								{
									this.Tipo_pagto_I_Segmento_W(rowPgto);
								}
							}
						}

						// ### Trailler do Lote #### //
						this.Trailler_Lote_PE(oDs.Tables[3].Select("id_header_lote = " + rowHeaderLote["id"]?.ToString())[0]);
					}

					// The trailer always comes from Tables[4] row 0, so several file headers
					// repeat the same trailer.
					this.Trailer_Arquivo_PE(oDs.Tables[4].Rows[0]);
				}

				return this._Arquivo;
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}

		/// <summary>
		/// File header of 240 columns: the Append_* helpers cut or pad every value to its width, so
		/// the layout holds whatever the row contains. Column 142 is '1' for a remittance and date
		/// and time start at 143, the positions Valida_Ret_Pagto_Eletronico and
		/// Retorna_DataArquivo_Arq_Retorno read in a return file.
		/// </summary>
		public void Header_Arquivo_PE(DataRow RowHeaderArquivo)
		{
			try
			{
				string NomeEmpresa = Utility.RetiraCaracteresEspeciais(RowHeaderArquivo["nome_empresa"].ToString().Trim());
				string NomeBanco = Utility.RetiraCaracteresEspeciais(RowHeaderArquivo["nome_banco"].ToString().Trim());

				this._Arquivo.Append("104");														// 001 - Cód Banco
				this.Append_NumEsq("0", 4);															// 002
				this._Arquivo.Append("0");															// 003
				this.Append_TxtDir(" ", 9);															// 004 - Uso Febraban
				this.Append_NumEsq(RowHeaderArquivo["tipo_inscricao"].ToString(), 1);				// 005
				this.Append_NumEsq(RowHeaderArquivo["numero_inscricao"].ToString(), 14);			// 006 Nro Inscrição
				this.Append_NumEsq(RowHeaderArquivo["convenio"].ToString(), 6);						// 007			convenio
				this._Arquivo.Append("01");															// 008
				this._Arquivo.Append("P");															// 009
				this._Arquivo.Append(" ");															// 010
				this.Append_TxtDir(" ", 3);															// 011
				this.Append_NumEsq("0", 4);															// 012
				this.Append_TxtDir(" ", 3);															// 013
				this.Append_NumEsq(RowHeaderArquivo["agencia"].ToString(), 6);						// 014
				this.Append_NumEsq(RowHeaderArquivo["cod_oper_pe"].ToString(), 4);					// 015
				// Account and check digit are joined and kept to their last nine characters.
				this.Append_NumEsq(RowHeaderArquivo["conta_corrente"].ToString() + RowHeaderArquivo["dac_conta"].ToString(), 9);//016
				this._Arquivo.Append(" ");															// 017
				this.Append_TxtDir(NomeEmpresa, 30);												// 019
				this.Append_TxtDir(NomeBanco, 30);													// 020
				this.Append_TxtDir(" ", 10);														// 021				
				this._Arquivo.Append("1");															// 022 - Remessa
				// data_geracao and hora_geracao are expected as digit strings; Append_NumEsq keeps
				// their last 8 and 6 characters.
				this.Append_NumEsq(RowHeaderArquivo["data_geracao"].ToString(), 8);					// 023
				this.Append_NumEsq(RowHeaderArquivo["hora_geracao"].ToString(), 6);					// 024
				this.Append_NumEsq(RowHeaderArquivo["nro_remessa"].ToString(), 6);					// 025
				this.Append_NumEsq(RowHeaderArquivo["layout_arquivo"].ToString(), 3);				// 026
				this.Append_NumEsq(RowHeaderArquivo["unidade_densidade"].ToString(), 5);			// 027 - Unidade + Densidade
				this.Append_TxtDir(" ", 20);														// 028
				this.Append_TxtDir(" ", 20);														// 029
				this.Append_TxtDir(" ", 11);														// 030
				this.Append_TxtDir(" ", 3);															// 031
				this.Append_NumEsq("0", 3);															// 032
				this.Append_TxtDir(" ", 2);															// 033
				this.Append_TxtDir(" ", 10);														// 034
				this._Arquivo.AppendLine();
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}

		/// <summary>
		/// File trailer of 240 columns; the two counts come from the row as given, not from what
		/// was written.
		/// </summary>
		public void Trailer_Arquivo_PE(DataRow RowTrilerArquivo)
		{
			try
			{
				this._Arquivo.Append("104");														// 001 - Cód Banco
				this._Arquivo.Append("9999");														// 002
				this._Arquivo.Append("9");															// 003
				this.Append_TxtDir(" ", 9);															// 004
				this.Append_NumEsq(RowTrilerArquivo["qtde_registros"].ToString(), 6);				// 005
				this.Append_NumEsq(RowTrilerArquivo["qtde_total_registros"].ToString(), 6);			// 006
				this.Append_NumEsq("0", 6);															// 007
				this.Append_TxtDir(" ", 205);														// 008
				this._Arquivo.AppendLine();
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}

		/// <summary>
		/// Lot header of 240 columns. The service type comes from the first detail of the lot: for
		/// types 5, 6 and 7 it is '02' when tipo_pagamento is '30' and '01' otherwise; D, E, F, I,
		/// J and 8 give '01'; any other type, or a lot with no details, gives '03'.
		/// </summary>
		public void Header_Lote_PE(DataRow RowHeaderLote, DataRow[] TabelaLancamentos)
		{
			try
			{
				string TipoPagtoSigadm = string.Empty;
				string TipoServico = string.Empty;

				if (TabelaLancamentos.Length != 0)
				{
					TipoPagtoSigadm = TabelaLancamentos[0]["tipo_pagto_sigadm"].ToString();
				}

				if (TipoPagtoSigadm == "5" || TipoPagtoSigadm == "6" || TipoPagtoSigadm == "7") // Tipo de pagamento 5,6,7	
				{
					if (RowHeaderLote["tipo_pagamento"].ToString() == "30")		// TED
					{
						TipoServico = "02";
					}
					else // DOC ou C/C
					{
						TipoServico = "01";
					}
				}
				else if (TipoPagtoSigadm == "D" || TipoPagtoSigadm == "E" || TipoPagtoSigadm == "F" || TipoPagtoSigadm == "I" || TipoPagtoSigadm == "J" || TipoPagtoSigadm == "8")	// Tipo de pagamento D ou E ou F ou I ou J ou 8
				{
					TipoServico = "01";
				}
				else // demais tipos de pagamento
				{
					TipoServico = "03";
				}

				this._Arquivo.Append("104");														// 001 - Cód Banco
				this.Append_NumEsq(RowHeaderLote["codigo_lote"].ToString(), 4);						// 002 - Nro Lote Remessa
				this._Arquivo.Append("1");															// 003
				this._Arquivo.Append("C");															// 004
				this.Append_NumEsq(RowHeaderLote["tipo_pagamento"].ToString(), 2);					// 005 - Tipo do pagamento
				this.Append_NumEsq(RowHeaderLote["forma_pagamento"].ToString(), 2);					// 006 Forma de pagamento
				this._Arquivo.Append("041");														// 007
				this.Append_TxtDir(" ", 1);															// 008
				this.Append_NumEsq(RowHeaderLote["tipo_inscricao"].ToString(), 1);					// 009
				this.Append_NumEsq(RowHeaderLote["numero_inscricao"].ToString(), 14);				// 010
				this.Append_NumEsq(RowHeaderLote["convenio"].ToString(), 6);							// 011
				this.Append_NumEsq(TipoServico, 2);													// 012
				this.Append_NumEsq("1", 4);															// 013
				this.Append_NumEsq("1", 2);															// 014
				this.Append_TxtDir(" ", 6);															// 015
				this.Append_NumEsq(RowHeaderLote["agencia"].ToString(), 6);							// 016
				this.Append_NumEsq(RowHeaderLote["cod_oper_pe"].ToString(), 4);						// 017
				this.Append_NumEsq(RowHeaderLote["conta_corrente"].ToString() + RowHeaderLote["dac_conta"].ToString(), 9);// 018
				this.Append_TxtDir(" ", 1);															// 019
				this.Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowHeaderLote["nome_empresa"].ToString()), 30);// 020
				this.Append_TxtDir(" ", 40);														// 021	- Mensagem
				this.Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowHeaderLote["endereco_conta"].ToString().ToUpper()), 30);	// 022
				// The street number is reduced with Utility.SoNumeros to 10 and then kept to its
				// last five characters.
				this.Append_NumEsq(Utility.SoNumeros(RowHeaderLote["nro_endereco_conta"].ToString().ToUpper(), 10), 5);				// 023
				this.Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowHeaderLote["complemento_conta"].ToString().ToUpper()), 15);	// 024
				this.Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowHeaderLote["cidade_conta"].ToString().ToUpper()), 20);		// 025
				this.Append_NumEsq(RowHeaderLote["cep_conta"].ToString(), 8);														// 026
				this.Append_TxtDir(RowHeaderLote["estado_conta"].ToString().ToUpper(), 2);											// 027
				this.Append_TxtDir(" ", 18);				 // 028
				this._Arquivo.AppendLine();
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}

		/// <summary>
		/// Lot trailer of 240 columns; valor_total is written as its text, zero-padded to 18, so it
		/// must arrive as digits only.
		/// </summary>
		public void Trailler_Lote_PE(DataRow RowTrailerLote)
		{
			try
			{
				this._Arquivo.Append("104");														// 001 - Cód Banco
				this.Append_NumEsq(RowTrailerLote["codigo_lote"].ToString(), 4);					// 002
				this._Arquivo.Append("5");															// 003
				this.Append_TxtDir(" ", 9);															// 004
				this.Append_NumEsq(RowTrailerLote["qtde_registros"].ToString(), 6);					// 005
				this.Append_NumEsq(RowTrailerLote["valor_total"].ToString(), 18);					// 006
				this.Append_NumEsq("0", 18);														// 007
				this.Append_NumEsq("0", 6);															// 008
				this.Append_TxtDir(" ", 175);														// 009
				this._Arquivo.AppendLine();
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}

		/// <summary>
		/// Segment A of types 5, 6 and 7, 240 columns. The agency is six digits for types 5 and 6,
		/// or five digits and a blank for type 7, so both fill columns 23-28. lancto_caixa lands at
		/// 73-78, the position LerArquivo_Rem_Pagto_Eletronico and LeDetalhes_Arq_Retorno read for
		/// segment A.
		/// </summary>
		public void Transacao_PE_Tipo_5_6_7_SEG_A(DataRow RowTransacao)
		{
			try
			{
				this._Arquivo.Append("104");														// 001 - Cód Banco
				this.Append_NumEsq(RowTransacao["codigo_lote"].ToString(), 4);						// 002
				this._Arquivo.Append("3");															// 003
				this.Append_NumEsq(RowTransacao["numero_registro"].ToString(), 5);					// 004 
				this._Arquivo.Append("A");															// 005
				this._Arquivo.Append("0");															// 006
				this._Arquivo.Append("00");															// 007
				this.Append_NumEsq(RowTransacao["camara_compensacao"].ToString(), 3);				// 008
				this.Append_NumEsq(RowTransacao["banco_favorecido"].ToString(), 3);					// 009
				if (RowTransacao["tipo_pagto_sigadm"].ToString() == "5" || RowTransacao["tipo_pagto_sigadm"].ToString() == "6")	// Tipo de pagamento 5,6
				{
					this.Append_NumEsq(RowTransacao["agencia"].ToString(), 6);						// 010
				}
				else		// Tipo de pagamento 7
				{
					this.Append_NumEsq(RowTransacao["agencia"].ToString(), 5);						// 010
					this._Arquivo.Append(" ");
				}
				this.Append_NumEsq(RowTransacao["conta"].ToString(), 13);							// 011
				this.Append_TxtDir(" ", 1);															// 012
				this.Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowTransacao["nome_favorecido"].ToString()), 30);// 013
				this.Append_NumEsq(RowTransacao["lancto_caixa"].ToString(), 6);						// 014 - Nro Lanctos Cx/Pgtos
				this.Append_TxtDir(" ", 13);														// 015
				this.Append_NumEsq(RowTransacao["tipo_conta"].ToString(), 1);						// 016
				this.Append_NumEsq(RowTransacao["data_pagto"].ToString(), 8);						// 017
				this.Append_TxtDir(RowTransacao["moeda"].ToString(), 3);							// 018
				this.Append_NumEsq("0", 15);														// 019
				this.Append_NumEsq(RowTransacao["valor_pagto"].ToString(), 15);						// 020
				this.Append_NumEsq("0", 9);															// 021
				this.Append_TxtDir(" ", 3);															// 022
				this._Arquivo.Append("01");															// 023
				this._Arquivo.Append("N");															// 024
				this._Arquivo.Append("1");															// 025

                // Columns 150-151 get the first two characters of data_pagto, the day when
                // data_pagto is ddMMyyyy; the '00' that follows fills the next two columns.
                string dia = RowTransacao["data_pagto"].ToString().PadLeft(2, '0').Substring(0,2);
                Append_NumEsq(dia, 2);                                                             // 026

                this.Append_NumEsq("0", 2);															// 026
				this.Append_NumEsq("0", 8);															// 027
				this.Append_NumEsq("0", 15);														// 028
				this.Append_TxtDir(" ", 40);														// 029
				this.Append_NumEsq(RowTransacao["finalidade"].ToString(), 2);						// 030
				this.Append_TxtDir(" ", 10);														// 031
				this._Arquivo.Append("0");															// 032
				this.Append_TxtDir(" ", 10);														// 033
				this._Arquivo.AppendLine();
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}

		/// <summary>
		/// Segment B of types 5, 6 and 7, 240 columns: the favored party's document and address,
		/// the payment date and five zero amount fields.
		/// </summary>
		public void Transacao_PE_Tipo_5_6_7_SEG_B(DataRow RowTransacao)
		{
			try
			{
				this._Arquivo.Append("104");																// 001 - Cód Banco
				this.Append_NumEsq(RowTransacao["codigo_lote"].ToString(), 4);								// 002
				this._Arquivo.Append("3");																	// 003
				this.Append_NumEsq(RowTransacao["numero_registro"].ToString(), 5);							// 004			
				this._Arquivo.Append("B");																	// 005
				this.Append_TxtDir(" ", 3);																	// 006
				this.Append_NumEsq(RowTransacao["tipo_favorecido"].ToString(), 1);							// 007
				this.Append_NumEsq(RowTransacao["nro_inscricao"].ToString(), 14);							// 008
				this.Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowTransacao["endereco_conta"].ToString()), 30);//  009	
				this.Append_NumEsq(Utility.SoNumeros(RowTransacao["nro_endereco_conta"].ToString(), 10), 5);//  010
				this.Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowTransacao["complemento_conta"].ToString()), 15);//  011
				this.Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowTransacao["bairro_conta"].ToString()), 15);//  012
				this.Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowTransacao["cidade_conta"].ToString()), 20);//  013
				this.Append_NumEsq(RowTransacao["cep_conta"].ToString(), 8);								//  014
				this.Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowTransacao["estado_conta"].ToString()), 2);	//  015
				this.Append_NumEsq(RowTransacao["data_pagto"].ToString(), 8);								//  018
				this.Append_NumEsq("0", 15);																//  019
				this.Append_NumEsq("0", 15);																//  020
				this.Append_NumEsq("0", 15);																//  021
				this.Append_NumEsq("0", 15);																//  022
				this.Append_NumEsq("0", 15);																//  023
				this.Append_TxtDir(" ", 15);																//  024
				this.Append_TxtDir(" ", 15);																//  025
				this._Arquivo.AppendLine();
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}

		/// <summary>
		/// Segment J for type 8 without codigo_registro, 240 columns: the bar code padded with
		/// blanks on the right, the due date, the value written twice (title and paid value) and
		/// lancto_caixa at 182-187, the offset the return readers use for J.
		/// </summary>
		public void Transacao_PE_Tipo_8_J(DataRow RowTransacao)
		{
			try
			{
				this._Arquivo.Append("104");														// 385 - Cód Banco
				this.Append_NumEsq(RowTransacao["codigo_lote"].ToString(), 4);						// 386
				this._Arquivo.Append("3");															// 387
				this.Append_NumEsq(RowTransacao["numero_registro"].ToString(), 5);					// 388 
				this._Arquivo.Append("J");															// 389
				this._Arquivo.Append("0");															// 390
				this.Append_NumEsq(RowTransacao["instrucao_movimento"].ToString(), 2);				// 391
				this.Append_TxtDir(RowTransacao["codigo_barras"].ToString(), 44);					// 392
				this.Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowTransacao["nome_favorecido"].ToString()), 30); // 393
				this.Append_NumEsq(RowTransacao["vencto_lancto"].ToString(), 8);					// 394
				this.Append_NumEsq(RowTransacao["valor_pagto"].ToString(), 15);						// 395
				this.Append_NumEsq("0", 15);														// 396
				this.Append_NumEsq("0", 15);														// 397
				this.Append_NumEsq(RowTransacao["data_pagto"].ToString(), 8);						// 398
				this.Append_NumEsq(RowTransacao["valor_pagto"].ToString(), 15);						// 399
				this.Append_NumEsq("0", 15);														// 400
				this.Append_NumEsq(RowTransacao["lancto_caixa"].ToString(), 6);						// 401
				this.Append_TxtDir(" ", 14);														//  402
				this.Append_TxtDir(" ", 9);															//  403
				this.Append_TxtDir(" ", 11);														//  404
				this.Append_TxtDir(RowTransacao["moeda"].ToString(), 2);							//  405
				this.Append_TxtDir(" ", 16);														//  406
				this._Arquivo.AppendLine();
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}

		/// <summary>
		/// Segment J-52 for type 8 with codigo_registro, carrying payer and payee identification.
		/// When info_beneficiario is true the payee comes from the beneficiary columns, otherwise
		/// from the supplier columns; a DBNull flag makes Convert.ToBoolean throw.
		/// </summary>
		public void Transacao_PE_Tipo_8_J_52(DataRow RowTransacao)
		{
			try
			{
				string NomeFavorecido = string.Empty;
				string TipoFavorecido = string.Empty;
				string InscricaoFavorecido = string.Empty;

				if (Convert.ToBoolean(RowTransacao["info_beneficiario"])) // favorecido é contribuinte
				{
					NomeFavorecido = RowTransacao["nome_beneficiario"].ToString();
					TipoFavorecido = RowTransacao["tipo_beneficiario"].ToString();
					InscricaoFavorecido = RowTransacao["insc_beneficiario"].ToString();
				}
				else // favorecido não é contribuinte
				{
					NomeFavorecido = RowTransacao["nome_fornecedor"].ToString();
					TipoFavorecido = RowTransacao["tipo_fornecedor"].ToString();
					InscricaoFavorecido = RowTransacao["inscricao_fornecedor"].ToString();
				}

				this._Arquivo.Append("104");														// 385 - Cód Banco
				this.Append_NumEsq(RowTransacao["codigo_lote"].ToString(), 4);						// 386
				this._Arquivo.Append("3");															// 387
				this.Append_NumEsq(RowTransacao["numero_registro"].ToString(), 5);					// 388 
				this._Arquivo.Append("J");															// 389
				this.Append_TxtDir(" ", 1);															// 390
				this.Append_TxtDir(" ", 2);															// 391
				this.Append_NumEsq(RowTransacao["codigo_registro"].ToString(), 2);					// 392
				this.Append_NumEsq(RowTransacao["tipo_sacado"].ToString(), 1);						// 393
				this.Append_NumEsq(RowTransacao["inscricao_sacado"].ToString(), 15);				// 394
				this.Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowTransacao["nome_sacado"].ToString()), 40);//  395
				this.Append_NumEsq(TipoFavorecido, 1);												//  396
				this.Append_NumEsq(InscricaoFavorecido, 15);										//  397
				this.Append_TxtDir(Utility.RetiraCaracteresEspeciais(NomeFavorecido), 40);			// 398
				this.Append_NumEsq("0", 1);															// 399
				this.Append_NumEsq("0", 15);														// 400
				this.Append_TxtDir(" ", 40);														// 401
				this.Append_TxtDir(" ", 53);														//  402
				this._Arquivo.AppendLine();
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}

		/// <summary>
		/// Segment O for types E, J, K and M, 240 columns. Unlike segment J, the bar code is
		/// zero-padded on the left and keeps its rightmost 44 characters; lancto_caixa and
		/// nosso_numero are padded and cut to 20 each, with lancto_caixa at 122, where the return
		/// readers look for segment O.
		/// </summary>
		public void Transacao_PE_Tipo_E_J_K_M(DataRow RowTransacao)
		{
			try
			{
				this._Arquivo.Append("104");														// 001 - Cód Banco
				this.Append_NumEsq(RowTransacao["codigo_lote"].ToString(), 4);						// 002
				this._Arquivo.Append("3");															// 003
				this.Append_NumEsq(RowTransacao["numero_registro"].ToString(), 5);					// 004
				this._Arquivo.Append("O");															// 005
				this._Arquivo.Append("0");															// 006
				this.Append_NumEsq("0", 2);															// 007
				this.Append_NumEsq(RowTransacao["codigo_barras"].ToString(), 44);					// 008
				this.Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowTransacao["nome_fornecedor"].ToString()), 30);// 009
				this.Append_NumEsq(RowTransacao["vencto_lancto"].ToString(), 8);					// 010
				this.Append_NumEsq(RowTransacao["data_pagto"].ToString(), 8);						// 011
				this.Append_NumEsq(RowTransacao["valor_pagto"].ToString(), 15);						// 012
				this._Arquivo.AppendFormat("{0}", RowTransacao["lancto_caixa"].ToString().PadRight(20, ' ').Substring(0, 20));			// 013
				this._Arquivo.AppendFormat("{0}", RowTransacao["nosso_numero"].ToString().PadRight(20, ' ').Substring(0, 20));	// 014
				this.Append_TxtDir(" ", 68);														// 015
				this.Append_TxtDir(" ", 10);														// 016
				this._Arquivo.AppendLine();
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}

		/// <summary>
		/// Segment N for type D, 240 columns. It shares the first 134 columns with type F and
		/// differs after codigo_registro, writing month and year here; codigo_pagto is
		/// right-aligned with blanks through Append_TxtEsq.
		/// </summary>
		public void Tipo_pagto_D(DataRow RowTransacao)
		{
			try
			{
				this._Arquivo.Append("104");														// 001 - Cód Banco
				this.Append_NumEsq(RowTransacao["codigo_lote"].ToString(), 4);						// 002
				this._Arquivo.Append("3");															// 003
				this.Append_NumEsq(RowTransacao["numero_registro"].ToString(), 5);					// 004
				this._Arquivo.Append("N");															// 005
				this._Arquivo.Append("0");															// 006
				this.Append_NumEsq("0", 2);															// 007
				this._Arquivo.AppendFormat("{0}", RowTransacao["lancto_caixa"].ToString().PadRight(20, ' ').Substring(0, 20));			// 008
				this.Append_TxtDir(" ", 20);														// 009
				this.Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowTransacao["contribuinte"].ToString()), 30);	// 010
				this.Append_NumEsq(RowTransacao["data_pagto"].ToString(), 8);						// 011
				this.Append_NumEsq(RowTransacao["valor_pagto"].ToString(), 15);						// 012
				this.Append_TxtEsq(RowTransacao["codigo_pagto"].ToString(), 6);						// 013
				this.Append_NumEsq(RowTransacao["tipo_favorecido"].ToString(), 2);					// 014
				this.Append_NumEsq(RowTransacao["nro_inscricao"].ToString(), 14);					// 015
				this.Append_TxtDir(RowTransacao["codigo_registro"].ToString(), 2);					// 016
				this.Append_NumEsq(RowTransacao["mes"].ToString(), 2);								// 017
				this.Append_NumEsq(RowTransacao["ano"].ToString(), 4);								// 018
				this.Append_NumEsq(RowTransacao["valor_tributo"].ToString(), 15);					// 019
				this.Append_NumEsq(RowTransacao["valor_outros"].ToString(), 15);					// 020
				this.Append_NumEsq(RowTransacao["valor_atm"].ToString(), 15);						// 021
				this.Append_TxtDir(" ", 45);														// 022
				this.Append_TxtDir(" ", 10);														// 023
				this._Arquivo.AppendLine();
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}

		/// <summary>
		/// Segment N for type F: after codigo_registro it writes data_apuracao, a 17-zero field,
		/// the three amounts and data_pagto again.
		/// </summary>
		public void Tipo_pagto_F(DataRow RowTransacao)
		{
			try
			{
				this._Arquivo.Append("104");														// 001 - Cód Banco
				this.Append_NumEsq(RowTransacao["codigo_lote"].ToString(), 4);						// 002
				this._Arquivo.Append("3");															// 003
				this.Append_NumEsq(RowTransacao["numero_registro"].ToString(), 5);					// 004

				this._Arquivo.Append("N");															// 005
				this._Arquivo.Append("0");															// 006
				this.Append_NumEsq("0", 2);															// 007
				this._Arquivo.AppendFormat("{0}", RowTransacao["lancto_caixa"].ToString().PadRight(20, ' ').Substring(0, 20));			// 008
				this.Append_TxtDir(" ", 20);														// 009
				this.Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowTransacao["contribuinte"].ToString()), 30);	// 010
				this.Append_NumEsq(RowTransacao["data_pagto"].ToString(), 8);						// 011
				this.Append_NumEsq(RowTransacao["valor_pagto"].ToString(), 15);						// 012
				this.Append_TxtEsq(RowTransacao["codigo_pagto"].ToString(), 6);						// 013
				this.Append_NumEsq(RowTransacao["tipo_favorecido"].ToString(), 2);					// 014
				this.Append_NumEsq(RowTransacao["nro_inscricao"].ToString(), 14);					// 015
				this.Append_TxtDir(RowTransacao["codigo_registro"].ToString(), 2);					// 016
				this.Append_NumEsq(RowTransacao["data_apuracao"].ToString(), 8);					// 017
				this.Append_NumEsq("0", 17);														// 018
				this.Append_NumEsq(RowTransacao["valor_tributo"].ToString(), 15);					// 019
				this.Append_NumEsq(RowTransacao["valor_outros"].ToString(), 15);					// 020
				this.Append_NumEsq(RowTransacao["valor_atm"].ToString(), 15);						// 021
				this.Append_NumEsq(RowTransacao["data_pagto"].ToString(), 8);						// 022
				this.Append_TxtDir(" ", 18);														// 023
				this.Append_TxtDir(" ", 10);														// 024
				this._Arquivo.AppendLine();
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}

		public void Tipo_pagto_I(DataRow RowDetalhe)
		{
			try
			{
				this._Arquivo.Append("104");														// 001 - Cód Banco
				this.Append_NumEsq(RowDetalhe["codigo_lote"].ToString(), 4);						// 002
				this._Arquivo.Append("3");															// 003
				this.Append_NumEsq(RowDetalhe["numero_registro"].ToString(), 5);					// 004
				this._Arquivo.Append("O");															// 005
				this._Arquivo.Append("0");															// 006
				this.Append_NumEsq("0", 2);															// 007
				this.Append_NumEsq(RowDetalhe["codigo_barras"].ToString(), 44);						// 008
				this.Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowDetalhe["nome_fornecedor"].ToString()), 30);// 009
				this.Append_NumEsq(RowDetalhe["vencto_lancto"].ToString(), 8);						// 010
				this.Append_NumEsq(RowDetalhe["data_pagto"].ToString(), 8);							// 011
				this.Append_NumEsq(RowDetalhe["valor_pagto"].ToString(), 15);						// 012
				this._Arquivo.AppendFormat("{0}", RowDetalhe["lancto_caixa"].ToString().PadRight(20, ' ').Substring(0, 20));				// 013
				this._Arquivo.AppendFormat("{0}", RowDetalhe["nosso_numero"].ToString().PadRight(20, ' ').Substring(0, 20));		// 014
				this.Append_TxtDir(" ", 68);														// 015
				this.Append_TxtDir(" ", 10);														// 016
				this._Arquivo.AppendLine();
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}

		private void Tipo_pagto_I_Segmento_W(DataRow RowTransacao)
		{
			try
			{
				this._Arquivo.Append("104");														// 001 - Cód Banco
				this.Append_NumEsq(RowTransacao["codigo_lote"].ToString(), 4);						// 002
				this._Arquivo.Append("3");															// 003
				this.Append_NumEsq(RowTransacao["numero_registro"].ToString(), 5);					// 004
				this._Arquivo.Append("W");															// 005
				this._Arquivo.Append("0");															// 006
				this.Append_NumEsq("0", 2);															// 007
				this.Append_TxtDir(" ", 44);														// 008
				this.Append_TxtDir(" ", 30);														// 009
				this.Append_NumEsq(" ", 8);															// 010
				this.Append_NumEsq(" ", 8);															// 011
				this.Append_NumEsq(" ", 15);														// 012
				this.Append_TxtDir(" ", 20);														// 013
				this.Append_TxtDir(" ", 20);														// 014
				this.Append_TxtDir(" ", 68);														// 015
				this.Append_TxtDir(" ", 10);														// 016

				this._Arquivo.AppendLine();
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}

		/// <summary>
		/// Right-aligns trimmed text in a field of tamanho columns, cutting extra characters from
		/// the right: ('AB', 6) gives '    AB'.
		/// </summary>
		private void Append_TxtEsq(string texto, int tamanho)
		{
			texto = texto.Trim();
			if (texto.Length > tamanho) // texto maior que o campo é cortado pela direita
			{
				texto = texto.Substring(0, tamanho);
			}
			this._Arquivo.Append(texto.PadLeft(tamanho, ' '));
		}

		/// <summary>
		/// Left-aligns trimmed text padded with blanks, cutting from the right: ('ABCDEFG', 4)
		/// gives 'ABCD', and ' ' writes tamanho blanks.
		/// </summary>
		private void Append_TxtDir(string texto, int tamanho)
		{
			texto = texto.Trim();
			if (texto.Length > tamanho) // texto maior que o campo é cortado pela direita
			{
				texto = texto.Substring(0, tamanho);
			}
			this._Arquivo.Append(texto.PadRight(tamanho, ' '));
		}

		/// <summary>
		/// Right-aligns trimmed text with leading zeros and, when too long, keeps the rightmost
		/// characters: ('1234567', 4) gives '4567' and ('12', 4) gives '0012'. The output always
		/// has exactly tamanho characters.
		/// </summary>
		private void Append_NumEsq(string texto, int tamanho)
		{
			texto = texto.Trim();
			if (texto.Length > tamanho)
			{
				texto = texto.Substring(texto.Length - tamanho, tamanho);
			}
			this._Arquivo.Append(texto.PadLeft(tamanho, '0'));
		}

		/// <summary>
		/// Collects the six-character launch numbers of a payment remittance from detail segments A
		/// (73), J (182), K (73), O (122) and N (17) into comma-separated strings. A string is
		/// closed once it passes 7991 characters: each number adds 7 characters with its comma, so
		/// a full chunk holds 1142 numbers in 7993 characters.
		/// </summary>
		public System.Collections.Generic.List<string> LerArquivo_Rem_Pagto_Eletronico(System.IO.Stream Arquivo, int tipo)
		{
			System.IO.StreamReader oStreamReader = null;
			System.Collections.Generic.List<string> _oLps = null;

			try
			{
				_oLps = new System.Collections.Generic.List<string>();
				string _lps = string.Empty;
				int _cont = 0;

				oStreamReader = new System.IO.StreamReader(Arquivo);
				while (!oStreamReader.EndOfStream)     // le c/linha do recibo
				{
					string linha = oStreamReader.ReadLine();

					if ((linha.Substring(7, 1) == "3") && (linha.Substring(13, 1) == "A"))
					{
						if (_cont != 0)
						{
							_lps = _lps + ",";
						}
						_lps = _lps + linha.Substring(73, 6);
						_cont = _cont + 1;
					}
					else if ((linha.Substring(7, 1) == "3") && (linha.Substring(13, 1) == "J"))
					{
						if (_cont != 0)
						{
							_lps = _lps + ",";
						}
						_lps = _lps + linha.Substring(182, 6);
						_cont = _cont + 1;
					}
					else if ((linha.Substring(7, 1) == "3") && (linha.Substring(13, 1) == "K"))
					{
						if (_cont != 0)
						{
							_lps = _lps + ",";
						}
						_lps = _lps + linha.Substring(73, 6);
						_cont = _cont + 1;
					}
					else if ((linha.Substring(7, 1) == "3") && (linha.Substring(13, 1) == "O"))
					{
						if (_cont != 0)
						{
							_lps = _lps + ",";
						}
						_lps = _lps + linha.Substring(122, 6);
						_cont = _cont + 1;
					}
					else if ((linha.Substring(7, 1) == "3") && (linha.Substring(13, 1) == "N"))
					{
						if (_cont != 0)
						{
							_lps = _lps + ",";
						}
						_lps = _lps + linha.Substring(17, 6);
						_cont = _cont + 1;
					}

					// _cont is reset with the string so the next chunk does not start with a
					// comma.
					if (_lps != "" && _lps.Length > 7991)
					{
						_oLps.Add(_lps);
						_lps = string.Empty;
						_cont = 0;
					}
				}

				// The last, shorter chunk is kept; a file with no matching segments returns an
				// empty list.
				if (_lps != "")
				{
					_oLps.Add(_lps);
				}

				return _oLps;
			}
			catch (GoException e)
			{
				throw new GoException(e.Message);
			}
			catch (GoExceptionOperacional e)
			{
				throw new GoExceptionOperacional(e.Message);
			}
			catch (Exception e)
			{
				throw new Exception(e.Message);
			}
			finally
			{
				oStreamReader = null;
			}
		}

		/// <summary>
		/// Accepts a payment return only when header column 142 is '2', where Header_Arquivo_PE
		/// writes '1' for a remittance; on success it stores the header date and time in
		/// Data_Arquivo.
		/// </summary>
		public bool Valida_Ret_Pagto_Eletronico(System.IO.Stream oArquivo)
		{
			try
			{
				oArquivo.Position = 0;
				System.IO.StreamReader strArq = new System.IO.StreamReader(oArquivo);
				string _strLinha = strArq.ReadLine();

				if (_strLinha.Substring(142, 1) != "2")
				{
					this._ErroValidacaoRetorno = "Arquivo informado não é de retorno.";
					return false;
				}

				this.Data_Arquivo = this.Retorna_DataArquivo_Arq_Retorno(_strLinha);
				return true;
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}

		public DateTime Retorna_DataArquivo_Arq_Retorno(string linhaHeader)
		{
			try
			{
				// Builds 'dd/MM/yyyy HH:mm:ss' from columns 143-156 of the header and parses it
				// with the current culture.
				return Convert.ToDateTime(linhaHeader.Substring(143, 2) + "/" + linhaHeader.Substring(145, 2) + "/" + linhaHeader.Substring(147, 4) + " " + linhaHeader.Substring(151, 2) + ":" + linhaHeader.Substring(153, 2) + ":" + linhaHeader.Substring(155, 2));
			}
			catch (GoException e)
			{
				throw new GoException(e.Message);
			}
			catch (GoExceptionOperacional e)
			{
				throw new GoExceptionOperacional(e.Message);
			}
			catch (Exception e)
			{
				throw new Exception(e.Message);
			}
		}

		/// <summary>
		/// Reads a payment return into one row per recognised detail, tagged with
		/// id_Arquivo_Retorno. The file header gives the remittance number (157-162) and each lot
		/// header the two-character code at 11-12 that decides how the following details are read:
		/// A for 05, 01, 10, 03, 41; J for 30, 31; N for 16, 17; O for 11 and 99. Other segments
		/// and codes are skipped, and empty lines are ignored.
		/// </summary>
		public DataTable LeDetalhes_Arq_Retorno(System.IO.Stream Arquivo, int id_Arquivo_Retorno)
		{
			System.IO.StreamReader oStreamReader = null;
			DataTable dt = null;

			try
			{
				oStreamReader = new System.IO.StreamReader(Arquivo);

				// These values are not reset between details: a field left blank in one record
				// keeps the value of the previous record written.
				string ident = string.Empty;
				int lanctoCaixa = 0;
				int remessa = 0;
				DateTime? vencto = null;
				decimal valor = 0;
				string _errors = string.Empty;
				string descErrors = string.Empty;
				bool grava = false;
				string docto = string.Empty;

				dt = new DataTable();
				dt.Columns.Add("IdArquivos_Retorno", typeof(int));	// Id Arq Retorno
				dt.Columns.Add("Lancto", typeof(int));				// Lancto Origin. ref ao LPS
				dt.Columns.Add("Remessa", typeof(int));				// Nro Remessa
				dt.Columns.Add("Vencto", typeof(DateTime));			// Vencimento LPS
				dt.Columns.Add("Valor", typeof(decimal));			// Valor LPS
				dt.Columns.Add("Autenticacao", typeof(string));		// Autenticação
				dt.Columns.Add("Ocorrencia_Banco", typeof(string));	// Ocorrência (pode ser múltiplo)
				dt.Columns.Add("Descricao_Ocorrencia", typeof(string));// Desc. Ocorrência
				dt.Columns.Add("Nro_Documento", typeof(string));	// Nro. Documento

				while (!oStreamReader.EndOfStream)						// le c/linha do recibo
				{
					string linha = oStreamReader.ReadLine();

					if (linha.Length != 0)
					{
						if (Convert.ToChar(linha.Substring(7, 1)) == '0')	// Header de Arquivo
						{
							remessa = Convert.ToInt32(linha.Substring(157, 6));
						}

						if (Convert.ToChar(linha.Substring(7, 1)) == '1')	// Header de Lote
						{
							ident = linha.Substring(11, 2);
						}
						else if (Convert.ToChar(linha.Substring(7, 1)) == '3')   // Somente registros específicos
						{
							char _segmento = Convert.ToChar(linha.Substring(13, 1));

							// Contains tests the two-character ident against the comma-separated
							// list, so '10' matches and '51' does not.
							if ("05,01,10,03,41".Contains(ident) && _segmento == 'A')
							{
								if (linha.Substring(73, 6).Trim() != "")
								{
									lanctoCaixa = Convert.ToInt32(linha.Substring(73, 6));     //Lancamento da caixa/Credor
								}
								// Segment A: launch number 73-78, document 134-142, date 154-161
								// only when non-zero, value 162-176 split into 13 integer and 2
								// decimal digits, and occurrence codes 230-239.
								docto = linha.Substring(134, 9).Trim();
								if (linha.Substring(154, 8).Trim() != "" && Convert.ToInt64(linha.Substring(154, 8).Trim()) != 0)
								{
									vencto = Convert.ToDateTime(linha.Substring(154, 2) + "/" + linha.Substring(156, 2) + "/" + linha.Substring(158, 4));
								}

								if (linha.Substring(162, 15).Trim() != "")
								{
									// '000000000123456' becomes '0000000001234,56', read as
									// 1234.56 under a comma-decimal culture.
									valor = Convert.ToDecimal(linha.Substring(162, 13) + "," + linha.Substring(175, 2));
								}

								_errors = linha.Substring(230, 10).Trim();                      // Ocorrencia 
								descErrors = this.Descricao_Ocorrencias_Arq_Retorno(_errors);   //Retorno das descrições das ocorrências
								grava = true;
							}
							else if ("30,31".Contains(ident) && _segmento == 'J')
							{
								// Segment J: launch number 182-187, date 144-151 when non-zero,
								// value 152-166 and document 202-210.
								if (linha.Substring(182, 6).Trim() != "")
								{
									lanctoCaixa = Convert.ToInt32(linha.Substring(182, 6));    //Lancamento da caixa/Credor
								}
								if (linha.Substring(144, 8).Trim() != "" && Convert.ToInt64(linha.Substring(144, 8).Trim()) != 0)
								{
									vencto = Convert.ToDateTime(linha.Substring(144, 2) + "/" + linha.Substring(146, 2) + "/" + linha.Substring(148, 4));  //Data Vencimento
								}

								if (linha.Substring(152, 15).Trim() != "")
								{
									valor = Convert.ToDecimal(linha.Substring(152, 13) + "," + linha.Substring(165, 2));// Valor Lancto
								}

								docto = linha.Substring(202, 9).Trim();

								_errors = linha.Substring(230, 10).Trim(); // Ocorrencia 
								descErrors = this.Descricao_Ocorrencias_Arq_Retorno(_errors);	//Retorno das descrições das ocorrências
								grava = true;
							}
							else if ("16,17".Contains(ident) && _segmento == 'N')
							{
								// Segment N: the receipt at 17-24 serves as the launch number, the
								// remittance at 25-30 overrides the header value, then document
								// 37-56, date 87-94 and value 95-109.
								if (linha.Substring(17, 8).Trim() != "")
								{
									lanctoCaixa = Convert.ToInt32(linha.Substring(17, 8));    //Recibo convertido em Lanto da Caixa
								}

								if (linha.Substring(25, 6).Trim() != "")
								{
									remessa = Convert.ToInt32(linha.Substring(25, 6));		// Nro Remessa
								}

								docto = linha.Substring(37, 20).Trim();
								if (linha.Substring(87, 8).Trim() != "" && Convert.ToInt64(linha.Substring(87, 8).Trim()) != 0)
								{
									vencto = Convert.ToDateTime(linha.Substring(87, 2) + "/" + linha.Substring(89, 2) + "/" + linha.Substring(91, 4));  //Data Vencimento
								}

								if (linha.Substring(95, 15).Trim() != "")
								{
									valor = Convert.ToDecimal(linha.Substring(95, 13) + "," + linha.Substring(108, 2));// Valor Lancto
								}


								_errors = linha.Substring(230, 10).Trim(); // Ocorrencia 
								descErrors = this.Descricao_Ocorrencias_Arq_Retorno(_errors);	//Retorno das descrições das ocorrências
								grava = true;
							}
							else if (ident == "11" || ident == "99")
							{
								if (_segmento == 'O')
								{
									//Lancamento da caixa/Recibo
									if (linha.Substring(122, 20).Trim() != "")
									{
										// Segment O: the launch number comes from the 20 columns
										// at 122, where the remittance writes lancto_caixa padded
										// with blanks; Convert.ToInt32 accepts the trailing
										// blanks. The document is always '000000000'.
										lanctoCaixa = Convert.ToInt32(linha.Substring(122, 20));
									}

									docto = "000000000";

									//Vencimento - nem sempre volta essa info na remessa Obs apenas na programada
									if (linha.Substring(99, 8).Trim() != "" && Convert.ToInt64(linha.Substring(99, 8).Trim()) != 0)
									{
										vencto = Convert.ToDateTime(linha.Substring(99, 2) + "/" + linha.Substring(101, 2) + "/" + linha.Substring(103, 4));
									}

									//Valor do Lancamento
									if (linha.Substring(107, 15).Trim() != "")
									{
										valor = Convert.ToDecimal(linha.Substring(107, 13) + "," + linha.Substring(120, 2));
									}

									_errors = linha.Substring(230, 10).Trim(); // Ocorrencia 
									descErrors = this.Descricao_Ocorrencias_Arq_Retorno(_errors);    //Retorno das descrições das ocorrências
									grava = true;
								}
								else
								{
									grava = false;
								}
							}
							else
							{
								grava = false;
							}

							if (grava)
							{
								// The authentication column is always empty; occurrences are kept
								// both as the raw codes and as their joined descriptions.
								dt.Rows.Add(new object[] { id_Arquivo_Retorno, lanctoCaixa, remessa, vencto, valor, "", _errors, descErrors, docto });
							}
						}
					}
				}

				return dt;
			}
			catch (GoException e)
			{
				throw new GoException(e.Message);
			}
			catch (GoExceptionOperacional e)
			{
				throw new GoExceptionOperacional(e.Message);
			}
			catch (Exception e)
			{
				throw new Exception(e.Message);
			}
			finally
			{
				oStreamReader = null;
				if (dt != null)
				{
					dt.Dispose();
				}
			}
		}

		/// <summary>
		/// Splits the occurrence text into 2-character codes joined with "|". An unknown code is
		/// reported as the bare code, and an odd length throws on the last Substring.
		/// </summary>
		public string Descricao_Ocorrencias_Arq_Retorno(string ocorrencias)
		{
			string strErros = string.Empty;
			string oc = string.Empty;
			string v_erro = string.Empty;

			// Example: 'BDAG' yields 'Inclusão efetuada com sucesso|Agência/Conta corrente/DV
			// inválido', and an empty string yields an empty result.
			while (ocorrencias.Trim() != "")
			{
				oc = ocorrencias.Substring(0, 2);
				switch (oc)
				{
					case "00": v_erro = "Crédito ou Débito Efetivado"; break;
					case "01": v_erro = "Insuficiência de Fundos - Débito não efetuado"; break;
					case "02": v_erro = "Crédito ou Débito Cancelado pelo Pagador/Credor"; break;
					case "03": v_erro = "Débito Autorizado pela Agência - Efetuado"; break;
					case "HA": v_erro = "Lote não aceito"; break;
					case "HB": v_erro = "Inscrição da Empresa Inválida para o Contrato"; break;
					case "HC": v_erro = "Convênio com a Empresa Inexistente/Inválido para o Contrato"; break;
					case "HD": v_erro = "Agência/Conta Corrente da Empresa Inexistente/Inválido para o Contrato"; break;
					case "HE": v_erro = "Tipo de Serviço Inválido para o Contrato"; break;
					case "HF": v_erro = "Conta Corrente da Empresa com Saldo Insuficiente"; break;
					case "HG": v_erro = "Lote de Serviço fora de Sequência"; break;
					case "HH": v_erro = "Lote de serviço inválido"; break;
					case "HI": v_erro = "Número da remessa inválido"; break;
					case "HJ": v_erro = "Arquivo sem “HEADER”"; break;
					case "HM": v_erro = "Versão do arquivo inválido"; break;
					case "AA": v_erro = "Controle inválido"; break;
					case "AB": v_erro = "Tipo de operação inválido"; break;
					case "AC": v_erro = "Tipo de serviço inválido"; break;
					case "AD": v_erro = "Forma de Lançamento inválida"; break;
					case "AE": v_erro = "Tipo/Número de inscrição inválido"; break;
					case "AF": v_erro = "Código de convênio inválido"; break;
					case "AG": v_erro = "Agência/Conta corrente/DV inválido"; break;
					case "AH": v_erro = "Número sequencial do registro no lote inválido"; break;
					case "AI": v_erro = "Código de segmento de detalhe inválido"; break;
					case "AJ": v_erro = "Tipo de movimento inválido"; break;
					case "AK": v_erro = "Código da câmara de compensação do banco favorecido/depositário inválido"; break;
					case "AL": v_erro = "Código do banco favorecido ou depositário inválido"; break;
					case "AM": v_erro = "Agência mantenedora da conta corrente do favorecido inválida"; break;
					case "AN": v_erro = "Conta Corrente / DV do favorecido inválido"; break;
					case "AO": v_erro = "Nome do favorecido não informado"; break;
					case "AP": v_erro = "Data de lançamento inválido"; break;
					case "AQ": v_erro = "Tipo/quantidade de moeda inválida"; break;
					case "AR": v_erro = "Valor do lançamento inválido"; break;
					case "AS": v_erro = "Aviso ao favorecido - identificação inválida"; break;
					case "AT": v_erro = "Tipo/número de inscrição do favorecido inválido"; break;
					case "AU": v_erro = "Logradouro do favorecido não informado"; break;
					case "AV": v_erro = "Número do local do favorecido não informado"; break;
					case "AW": v_erro = "Cidade do favorecido não informada"; break;
					case "AX": v_erro = "CEP/complemento do favorecido inválido"; break;
					case "AY": v_erro = "Sigla do Estado do Favorecido Inválido"; break;
					case "AZ": v_erro = "Código/nome do banco depositário inválido"; break;
					case "BA": v_erro = "Código/nome da agência depositária não informado"; break;
					case "BB": v_erro = "Seu número inválido"; break;
					case "BC": v_erro = "Nosso número inválido"; break;
					case "BD": v_erro = "Inclusão efetuada com sucesso"; break;
					case "BE": v_erro = "Alteração efetuada com sucesso"; break;
					case "BF": v_erro = "Exclusão efetuada com sucesso"; break;
					case "BG": v_erro = "Agência/conta impedida legalmente"; break;
					case "CA": v_erro = "Código de barras - código do banco inválido"; break;
					case "CB": v_erro = "Código de barras - código da moeda inválida"; break;
					case "CC": v_erro = "Código de barras - dígito verificador geral inválido"; break;
					case "CD": v_erro = "Código de barras - valor do título inválido"; break;
					case "CE": v_erro = "Código de barras - campo livre inválido"; break;
					case "CF": v_erro = "Valor do documento inválido"; break;
					case "CG": v_erro = "Valor do abatimento inválido"; break;
					case "CH": v_erro = "Valor do desconto inválido"; break;
					case "CI": v_erro = "Valor de mora inválido"; break;
					case "CJ": v_erro = "Valor da multa inválido"; break;
					case "CK": v_erro = "Valor do IR inválido"; break;
					case "CL": v_erro = "Valor do ISS inválido"; break;
					case "CM": v_erro = "Valor do IOF inválido"; break;
					case "CN": v_erro = "Valor de outras deduções inválido"; break;
					case "CO": v_erro = "Valor de outros acréscimos inválido"; break;
					case "CP": v_erro = "Valor do INSS inválido"; break;
					case "CQ": v_erro = "Código de barras inválido"; break;
					case "TA": v_erro = "Lote não aceito - totais de lote com diferença"; break;
					case "TB": v_erro = "Lote sem trailler"; break;
					case "TC": v_erro = "Lote de Arquivo sem trailler"; break;
					case "YA": v_erro = "Título não encontrado"; break;
					case "YB": v_erro = "Identificador registro opcional inválido"; break;
					case "YC": v_erro = "Código padrão inválido"; break;
					case "YD": v_erro = "Código de ocorrência inválido"; break;
					case "YE": v_erro = "Complemento de ocorrência inválido"; break;
					case "YF": v_erro = "Alegação já informada"; break;
					case "ZA": v_erro = "Agência/conta do favorecido substituída"; break;
					default: v_erro = oc; break;
				}


				if (strErros == "")
				{
					strErros = v_erro;
				}
				else
				{
					strErros = strErros + "|" + v_erro;
				}

				ocorrencias = ocorrencias.Remove(0, 2);
			}

			return strErros;
		}
		#endregion

		#region Métodos de Remessa para Cobrança

		/// <summary>
		/// Writes a 240-column billing remittance for the Headers row whose id is id_Remessa.
		/// codigo_layout '1' selects the older file header, lot header and P-segment variants, any
		/// other value the newer ones. After the lots and trailer it writes 240 into the header
		/// row's tam_linha and accepts the changes of the headers table, so the caller's DataSet,
		/// passed by ref and kept in _odsRemessaCobranca, is modified.
		/// </summary>
		public StringBuilder Gerar_Remessa_Cobranca(ref DataSet Movimento, int id_Remessa)
		{
			try
			{
				this._odsRemessaCobranca = Movimento;
				this._oRemessaCobranca = new StringBuilder();
				this._SequencialCobranca = 0;
				this._idRemessa = id_Remessa;
				// Select(...)[0] throws when no Headers row has this id.
				this._drCobranca = this._odsRemessaCobranca.Tables["Headers"].Select("id = " + this._idRemessa.ToString())[0];
				string vCarteira = this._drCobranca["carteira"].ToString();
				string vCodigoCedente = this._drCobranca["sigla_cedente"].ToString().Trim();

				if (this._drCobranca["codigo_layout"].ToString() == "1")
				{
					this.Header_Cobranca();
				}
				else
				{
					this.Header_Cobranca_NovoLayout();
				}

				this.Lote_Cobranca();
				this.Trailler_Remessa();
				this._drCobranca["tam_linha"] = 240;
				this._odsRemessaCobranca.Tables["headers"].AcceptChanges();
				return this._oRemessaCobranca;
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}

		/// <summary>
		/// Older file header: layout version '050' and the literal REMESSA-PRODUCAO.
		/// agencia_cedente is appended as stored and followed by seven zeros and an extra '0', so
		/// it lines up with the newer header only when it has six characters.
		/// </summary>
		private void Header_Cobranca()
		{
			try
			{
				this._oRemessaCobranca.Append("104");
				this._oRemessaCobranca.Append("0000");
				this._oRemessaCobranca.Append("0");
				this._oRemessaCobranca.Append(" ".PadRight(9, ' '));
				this._oRemessaCobranca.Append(this._drCobranca["tipo_inscricao_cedente"].ToString().Trim());
				this._oRemessaCobranca.Append(this._drCobranca["inscricao_cedente"].ToString().Trim().PadLeft(14, '0'));
				this._oRemessaCobranca.Append("0".PadRight(20, '0'));
				this._oRemessaCobranca.Append(this._drCobranca["cod_agencia"].ToString().Trim().PadRight(6, ' '));
				this._oRemessaCobranca.Append(this._drCobranca["agencia_cedente"].ToString().Trim());
				this._oRemessaCobranca.Append("0".PadRight(7, '0'));
				this._oRemessaCobranca.Append("0");
				this._oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(this._drCobranca["nome_empresa"].ToString()).Trim().PadRight(30, ' ').Substring(0, 30).ToUpper());
				this._oRemessaCobranca.Append("CAIXA ECONOMICA FEDERAL".PadRight(30, ' '));
				this._oRemessaCobranca.Append(" ".PadRight(10, ' '));
				this._oRemessaCobranca.Append("1");
				// The date comes from data_gravacao and the time from the clock; together they
				// fill columns 143-156, and numero_arquivo follows at 157.
				this._oRemessaCobranca.Append(Convert.ToDateTime(this._drCobranca["data_gravacao"]).ToString("ddMMyyyy"));
				this._oRemessaCobranca.Append(DateTime.Now.Hour.ToString().PadLeft(2, '0'));
				this._oRemessaCobranca.Append(DateTime.Now.Minute.ToString().PadLeft(2, '0'));
				this._oRemessaCobranca.Append(DateTime.Now.Second.ToString().PadLeft(2, '0'));
				this._oRemessaCobranca.Append(this._drCobranca["numero_arquivo"].ToString().PadLeft(6, '0'));
				this._oRemessaCobranca.Append("050");
				this._oRemessaCobranca.Append("00000");
				this._oRemessaCobranca.Append(" ".PadRight(20, ' '));
				this._oRemessaCobranca.Append("REMESSA-PRODUCAO".PadRight(20, ' '));
				this._oRemessaCobranca.Append("    ");
				this._oRemessaCobranca.AppendLine(" ".PadRight(25, ' '));
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}

		/// <summary>
		/// Newer file header: agencia_cedente zero-padded to 7 and layout version '107'; with a
		/// one-character tipo_inscricao_cedente the line is 240 columns.
		/// </summary>
		private void Header_Cobranca_NovoLayout()
		{
			try
			{
				this._oRemessaCobranca.Append("104");													// 001 - Cód Banco
				this._oRemessaCobranca.Append("0000");													// 002
				this._oRemessaCobranca.Append("0");														// 003
				this._oRemessaCobranca.Append(" ".PadRight(9, ' '));									// 004	--- USO EXCLUSIVO DA CAIXA
				this._oRemessaCobranca.Append(this._drCobranca["tipo_inscricao_cedente"].ToString().Trim());								// 005
				this._oRemessaCobranca.Append(this._drCobranca["inscricao_cedente"].ToString().Trim().PadLeft(14, '0'));					// 006
				this._oRemessaCobranca.Append("0".PadRight(20, '0'));	//Convenio Interno (Preencher com zeros)
				this._oRemessaCobranca.Append(this._drCobranca["cod_agencia"].ToString().Trim().PadRight(6, ' '));						//	codigo_agencia
				this._oRemessaCobranca.Append(this._drCobranca["agencia_cedente"].ToString().Trim().PadLeft(7, '0'));							//	agencia_cedente
				this._oRemessaCobranca.Append("0".PadRight(7, '0'));
				this._oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(this._drCobranca["nome_empresa"].ToString()).Trim().PadRight(30, ' ').Substring(0, 30).ToUpper());    //	nome_empresa
				this._oRemessaCobranca.Append("CAIXA ECONOMICA FEDERAL".PadRight(30, ' '));							//	NOME_BANCO
				this._oRemessaCobranca.Append(" ".PadRight(10, ' '));
				this._oRemessaCobranca.Append("1");													//	1  Arquivo
				this._oRemessaCobranca.Append(Convert.ToDateTime(this._drCobranca["data_gravacao"]).ToString("ddMMyyyy"));				//	data_gravacao
				this._oRemessaCobranca.Append(DateTime.Now.Hour.ToString().PadLeft(2, '0'));
				this._oRemessaCobranca.Append(DateTime.Now.Minute.ToString().PadLeft(2, '0'));
				this._oRemessaCobranca.Append(DateTime.Now.Second.ToString().PadLeft(2, '0'));
				this._oRemessaCobranca.Append(this._drCobranca["numero_arquivo"].ToString().PadLeft(6, '0'));	//	nro_sequencial
				this._oRemessaCobranca.Append("107");													//	Versão do layout do arquivo - Sempre será "107"
				this._oRemessaCobranca.Append("00000");													//	Número do Aplicativo Transmissor - Uso exclusivo Caixa
				this._oRemessaCobranca.Append(" ".PadRight(20, ' '));
				this._oRemessaCobranca.Append("".PadRight(20, ' '));										//	uso exclusivo Caixa
				this._oRemessaCobranca.Append("    ");													//	uso exclusivo Caixa
				this._oRemessaCobranca.AppendLine(" ".PadRight(25, ' '));
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}

		/// <summary>
		/// Writes one lot per Lotes row with the header's conta_bancaria and carteira. Totals are
		/// reset and the lot header written; then each non-exempt receipt of this header and
		/// condominium account, sorted by recibo, gets P and Q segments, plus R (and S when the
		/// bank prints the slip) only for remittances marked 'R'; the lot trailer closes it. Every
		/// record uses lot number 0001.
		/// </summary>
		private void Lote_Cobranca()
		{
			int _Conta_Banc = Convert.ToInt32(this._drCobranca["conta_bancaria"]);
			foreach (DataRow row in this._odsRemessaCobranca.Tables["Lotes"].Select("conta_bancaria = " + _Conta_Banc.ToString() + " and carteira = '" + this._drCobranca["carteira"].ToString() + "'"))
			{
				this._LoteCobranca = row;
				int vCtaBancCondo = Convert.ToInt32(this._LoteCobranca["conta_bancaria_condo"]);
				this._tot_titulos_cobranca = 0;
				this._qtde_titulos_cobranca = 0;
				this._qtde_reg_lote = 0;

				if (this._drCobranca["codigo_layout"].ToString() == "1")
				{
					this.Escreve_Lote_Cobranca();
				}
				else
				{
					this.Escreve_Lote_Cobranca_NovoLayout();
				}

				foreach (DataRow oRecs in this._odsRemessaCobranca.Tables["Recibos"].Select("id_Header = " + this._idRemessa.ToString() + " and conta_bancaria_condo = " + vCtaBancCondo.ToString() + " and isento = 0", "recibo"))	// ignora os isentos
				{
					// History lines are loaded only for receipts printed by the bank; otherwise
					// the list stays empty and R writes a blank history.
					this._oHistRecibos = new List<string>();

					if (Convert.ToBoolean(oRecs["impr_banco"]))
					{
						this.HistoricosRecibos(oRecs["recibo"].ToString());
					}

					this.DetalhesCobranca_Segmento_P(oRecs);
					this.DetalhesCobranca_Segmento_Q(oRecs);

					if (this._drCobranca["Ocorrencia_Remessa"].ToString() == "R")
					{
						this.DetalhesCobranca_Segmento_R(oRecs);

						if (Convert.ToBoolean(oRecs["impr_banco"]))
						{
							this.DetalhesCobranca_Segmento_S(oRecs);
						}
					}

					// Lot totals count and sum every receipt written, whatever segments it
					// received.
					this._tot_titulos_cobranca = this._tot_titulos_cobranca + Convert.ToDecimal(oRecs["Vr_titulo"]);
					this._qtde_titulos_cobranca++;
				}

				this.Trailler_Lote();
			}
		}

		/// <summary>
		/// Older lot header (layout '030'): agencia_cedente_condo appears twice, unpadded, around a
		/// 14-zero block, and the company name is padded to 30 but not cut.
		/// </summary>
		private void Escreve_Lote_Cobranca()
		{
			try
			{
				this._qtde_reg_lote++;

				this._oRemessaCobranca.Append("104");
				this._oRemessaCobranca.Append("0001");
				this._oRemessaCobranca.Append("1");
				this._oRemessaCobranca.Append("R");
				this._oRemessaCobranca.Append("01");
				this._oRemessaCobranca.Append("00");
				this._oRemessaCobranca.Append("030");
				this._oRemessaCobranca.Append(" ");
				this._oRemessaCobranca.Append(this._LoteCobranca["tipo_insc_cedente_condo"].ToString().Trim());
				this._oRemessaCobranca.Append(this._LoteCobranca["inscricao_cedente_condo"].ToString().Trim().PadLeft(15, '0'));
				this._oRemessaCobranca.Append(this._LoteCobranca["agencia_cedente_condo"].ToString().Trim());
				this._oRemessaCobranca.Append("0".PadRight(14, '0'));
				this._oRemessaCobranca.Append(this._LoteCobranca["cod_agencia_condo"].ToString().Trim().PadRight(6, ' '));
				this._oRemessaCobranca.Append(this._LoteCobranca["agencia_cedente_condo"].ToString().Trim());
				this._oRemessaCobranca.Append("0".PadRight(7, '0'));
				this._oRemessaCobranca.Append("0");
				this._oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(this._LoteCobranca["nome_empresa_condo"].ToString()).Trim().PadRight(30, ' ').ToUpper());
				this._oRemessaCobranca.Append(" ".PadRight(40, ' '));
				this._oRemessaCobranca.Append(" ".PadRight(40, ' '));
				this._oRemessaCobranca.Append(this._drCobranca["numero_arquivo"].ToString().PadLeft(8, '0'));
				this._oRemessaCobranca.Append(Convert.ToDateTime(this._drCobranca["data_gravacao"]).ToString("ddMMyyyy"));
				this._oRemessaCobranca.Append("0".PadRight(8, '0'));
				this._oRemessaCobranca.AppendLine(" ".PadRight(33, ' '));
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}

		/// <summary>
		/// Newer lot header (layout '067'): agencia_cedente_condo zero-padded to 7 and the
		/// remaining account fields zero-filled; numero_arquivo padded to 8 and data_gravacao
		/// follow the name and two 40-column blank blocks.
		/// </summary>
		private void Escreve_Lote_Cobranca_NovoLayout()
		{
			try
			{
				this._qtde_reg_lote++;
				this._oRemessaCobranca.Append("104");                                                                                                               //001	Codigo_banco
				this._oRemessaCobranca.Append("0001");                                                                                                              //002	Lote
				this._oRemessaCobranca.Append("1");                                                                                                                 //003	Header de lote
				this._oRemessaCobranca.Append("R");                                                                                                                 //004
				this._oRemessaCobranca.Append("01");                                                                                                                //005
				this._oRemessaCobranca.Append("00");                                                                                                                //006
				this._oRemessaCobranca.Append("067");                                                                                                               //007
				this._oRemessaCobranca.Append(" ");                                                                                                                 //008
				this._oRemessaCobranca.Append(this._LoteCobranca["tipo_insc_cedente_condo"].ToString().Trim());                                              //009
				this._oRemessaCobranca.Append(this._LoteCobranca["inscricao_cedente_condo"].ToString().Trim().PadLeft(15, '0'));                             //010
				this._oRemessaCobranca.Append(this._LoteCobranca["agencia_cedente_condo"].ToString().PadLeft(7, '0'));                                              //011
				this._oRemessaCobranca.Append("0".PadRight(13, '0'));                                                                                               //012	
				this._oRemessaCobranca.Append(this._LoteCobranca["cod_agencia_condo"].ToString().Trim().PadRight(6, ' '));                                          //013
				this._oRemessaCobranca.Append("0".PadRight(6, '0'));                                                                                                //014
				this._oRemessaCobranca.Append("0".PadRight(7, '0'));                                                                                                //015
				this._oRemessaCobranca.Append("0");                                                                                                                 //016
				this._oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(this._LoteCobranca["nome_empresa_condo"].ToString()).Trim().PadRight(30, ' ').ToUpper()); //017
				this._oRemessaCobranca.Append(" ".PadRight(40, ' '));                                                                                               //018
				this._oRemessaCobranca.Append(" ".PadRight(40, ' '));                                                                                               //019
				this._oRemessaCobranca.Append(this._drCobranca["numero_arquivo"].ToString().PadLeft(8, '0'));                                                //020
				this._oRemessaCobranca.Append(Convert.ToDateTime(this._drCobranca["data_gravacao"]).ToString("ddMMyyyy"));                                          //021
				this._oRemessaCobranca.Append("0".PadRight(8, '0'));                                                                                                //022
				this._oRemessaCobranca.AppendLine(" ".PadRight(33, ' '));                                                                                           //023
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}

		/// <summary>
		/// Writes segment P, the title itself. Interest: a fixed value gives code '1' dated the day
		/// after the due date, a monthly percentage code '2' dated one month after it, and neither
		/// code '3' with zeros. Discount code '1' uses data_desconto, otherwise '0'. Bank printing
		/// sets columns 56-57, the movement is '02' for a 'B' remittance and '01' otherwise, and
		/// protest is '05' when param_enviar_protesto is '1', '99' otherwise.
		/// </summary>
		private void DetalhesCobranca_Segmento_P(System.Data.DataRow oRecs)
		{
			try
			{
				string vCodJuros;
				string vJurosData;
				string vJurosVr;
				string vCodDesconto;
				string vDataDesconto;
				string vVrDesconto;
				string vBanco;
				string vEmitePapeleta;
				string vCodigoOcorrencia;
				string vProtestar;
				DateTime temp;

				if (System.Convert.ToDecimal(oRecs["vr_juros"]) != 0)
				{
					vCodJuros = "1";
					temp = System.Convert.ToDateTime(oRecs["vencimento"]);
					temp = temp.AddDays(1);
					vJurosData = temp.ToString("ddMMyyyy");
					// Amounts are written as their text with the comma removed, so a two-decimal
					// value such as 2,50 gives '000000000000250'.
					vJurosVr = oRecs["vr_juros"].ToString().Replace(",", "").PadLeft(15, '0');
				}
				else if (System.Convert.ToDecimal(oRecs["perc_juros_mensal"]) != 0)
				{
					vCodJuros = "2";
					temp = System.Convert.ToDateTime(oRecs["vencimento"]);
					temp = temp.AddMonths(1);
					vJurosData = temp.ToString("ddMMyyyy");
					// The percentage is formatted with two decimals before the comma is removed;
					// under a comma-decimal culture 2.5 becomes '0000000000002,50' and then
					// '000000000000250'.
					vJurosVr = System.Convert.ToDecimal(oRecs["perc_juros_mensal"]).ToString("0000000000000.00").Replace(",", "");
				}
				else
				{
					vCodJuros = "3";
					vJurosData = "00000000";
					vJurosVr = "0".PadLeft(15, '0');
				}

				if (System.Convert.ToDecimal(oRecs["vr_desconto"]) == 0)
				{
					vCodDesconto = "0";
					vDataDesconto = "00000000";
					vVrDesconto = "0".PadLeft(15, '0');
				}
				else
				{
					vCodDesconto = "1";
					temp = System.Convert.ToDateTime(oRecs["data_desconto"]);
					vDataDesconto = temp.ToString("ddMMyyyy");
					vVrDesconto = oRecs["vr_desconto"].ToString().Replace(",", "").PadLeft(15, '0');
				}

				if (System.Convert.ToBoolean(oRecs["impr_banco"]))
				{
					vBanco = "1";
					vEmitePapeleta = "1";
				}
				else
				{
					vBanco = "2";
					vEmitePapeleta = "0";
				}
				vCodigoOcorrencia = "01"; //CODIGO REGISTRAR 

				if (this._drCobranca["Ocorrencia_Remessa"].ToString() == "B")	//Remessa de Baixa
				{
					vCodigoOcorrencia = "02";
				}

				vProtestar = "99"; 

				if (oRecs["param_enviar_protesto"].ToString() == "1")
				{
					vProtestar = "05"; // PROTESTA SEMPRE
				}

				// The record number advances before use, so the first segment of the file is
				// 00001.
				this._SequencialCobranca++;
				this._qtde_reg_lote++;
				this._oRemessaCobranca.Append("104");												// 1 - 3	codigo banco
				this._oRemessaCobranca.Append("0001");												// 4 - 7 sequencial lote remessa
				this._oRemessaCobranca.Append("3");													// 8 registro detalhe
				this._oRemessaCobranca.Append(this._SequencialCobranca.ToString().PadLeft(5, '0'));	// 9 - 13 sequencial detalhe do lote
				this._oRemessaCobranca.Append("P");													// 14 codigo segmento
				this._oRemessaCobranca.Append(" ");													// 15
				this._oRemessaCobranca.Append(vCodigoOcorrencia);									// 16 - 17 				01 - registro de titulos
				this._oRemessaCobranca.Append(this._LoteCobranca["cod_agencia_condo"].ToString().Trim().PadRight(6, ' '));//18 - 23
				// Both layouts fill 17 columns here, so nro_bancario starts at the same position
				// in either.
				if (this._drCobranca["codigo_layout"].ToString() == "1")
				{
					this._oRemessaCobranca.Append(this._LoteCobranca["agencia_cedente_condo"].ToString().Trim().PadRight(6, ' '));//24 - 29
					this._oRemessaCobranca.Append("0".PadRight(11, '0'));							// 30 - 38
				}
				else
				{
					this._oRemessaCobranca.Append(this._LoteCobranca["agencia_cedente_condo"].ToString().Trim().PadLeft(7, '0'));//24 - 30
					this._oRemessaCobranca.Append("0".PadRight(9, '0'));							// 31 - 39
					this._oRemessaCobranca.Append("0".PadRight(1, '0'));							// 40
				}
				// nro_bancario and uso_empresa are appended as stored, so the row must provide
				// them at their layout widths of 12 and 25 columns.
				this._oRemessaCobranca.Append(oRecs["nro_bancario"].ToString().Trim());				// 41 - 52				nro_bancario
				this._oRemessaCobranca.Append("1");													// 53				carteira
				this._oRemessaCobranca.Append("1");													// 54				modalidade
				this._oRemessaCobranca.Append("2");													// 55				tipo de cobrança

				this._oRemessaCobranca.Append(vBanco);												// 56
				this._oRemessaCobranca.Append(vEmitePapeleta);										// 57
				this._oRemessaCobranca.Append(oRecs["recibo"].ToString().PadLeft(11, '0'));			// 58 - 68				recibo
				this._oRemessaCobranca.Append(" ".PadRight(4, ' '));								// 69 - 72 BRANCOS
				this._oRemessaCobranca.Append(Convert.ToDateTime(oRecs["vencimento"]).ToString("ddMMyyyy"));//73 - 80			vencimento
				// Title value as text without comma: 150,00 gives '000000000015000'.
				this._oRemessaCobranca.Append(oRecs["Vr_titulo"].ToString().Replace(",", "").PadLeft(15, '0'));//81 - 95		Vr_titulo
				this._oRemessaCobranca.Append("0".PadRight(6, '0'));								// 96 - 101
				this._oRemessaCobranca.Append(vProtestar);											// 102 - 103
				this._oRemessaCobranca.Append("N");													// 104 ACEITE
				this._oRemessaCobranca.Append(Convert.ToDateTime(this._drCobranca["data_gravacao"]).ToString("ddMMyyyy"));// 105 - 112		data_gravacao
				this._oRemessaCobranca.Append(vCodJuros);											// 113 CODIGO
				this._oRemessaCobranca.Append(vJurosData);											// 114 - 121 DATA
				this._oRemessaCobranca.Append(vJurosVr);											// 122 - 136 VALOR	OBRIGATORIO
				this._oRemessaCobranca.Append(vCodDesconto);										// 137 CODIGO
				this._oRemessaCobranca.Append(vDataDesconto);										// 138 - 145 DATA
				this._oRemessaCobranca.Append(vVrDesconto);											// 146 - 160 VALOR	OBRIGATORIO
				this._oRemessaCobranca.Append("0".PadRight(15, '0'));								// 161 - 175
				this._oRemessaCobranca.Append("0".PadRight(15, '0'));								// 176 - 190
				this._oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["uso_empresa"].ToString()).ToUpper()); // 191 - 215
				// Protest code and days come straight from the row; the days are zero-padded to 2.
				this._oRemessaCobranca.Append(oRecs["param_enviar_protesto"].ToString().Trim());	// 216 - 217			COD PROTESTO
				this._oRemessaCobranca.Append(oRecs["param_dias_protesto"].ToString().PadLeft(2, '0').Trim());		// 218 - 219			DIAS PROTESTO
				this._oRemessaCobranca.Append("1");													// 220
				this._oRemessaCobranca.Append(oRecs["prazo_pagto"].ToString().PadLeft(3, '0'));		// 221 - 223 PRAZO
				this._oRemessaCobranca.Append("09");												// 224 - 225
				this._oRemessaCobranca.Append("0".PadRight(10, '0'));								// 226 - 235 REEMBOLSO
				this._oRemessaCobranca.AppendLine(" ");												// 236
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}

		/// <summary>
		/// Segment Q, the payer: the movement field is '02' for a 'B' remittance and '01'
		/// otherwise, followed by inscription, name, address, district, CEP, city and state,
		/// uppercased and padded but not cut.
		/// </summary>
		private void DetalhesCobranca_Segmento_Q(System.Data.DataRow oRecs)
		{
			try
			{
				string vTipoSacado = "01";
				if (this._drCobranca["Ocorrencia_Remessa"].ToString() == "B")	// Remessa de Baixa
				{
					vTipoSacado = "02";
				}

				this._SequencialCobranca++;
				this._qtde_reg_lote++;
				this._oRemessaCobranca.Append("104");																				//001
				this._oRemessaCobranca.Append("0001");																				//002	sequencial lote remessa                
				this._oRemessaCobranca.Append("3");																					//003
				this._oRemessaCobranca.Append(this._SequencialCobranca.ToString().PadLeft(5, '0'));									//004	sequencial detalhe do lote                
				this._oRemessaCobranca.Append("Q");																					//005	codigo segmento                
				this._oRemessaCobranca.Append(" ");																					//006                
				this._oRemessaCobranca.Append(vTipoSacado);																			//007
				this._oRemessaCobranca.Append(oRecs["tipo_inscricao_sacado"].ToString());											//008
				this._oRemessaCobranca.Append(oRecs["inscricao_sacado"].ToString().Trim().PadLeft(15, '0'));						//009 

				this._oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["nome_Sacado"].ToString()).Trim().PadRight(40, ' ').ToUpper());//nome_sacado
				this._oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["endereco_Sacado"].ToString()).Trim().PadRight(40, ' ').ToUpper());//endereco_sacado
				this._oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["bairro_Sacado"].ToString()).Trim().PadRight(15, ' ').ToUpper());//bairro_sacado
				this._oRemessaCobranca.Append(oRecs["cep_sacado"].ToString().PadLeft(8, '0'));										//cep_sacado
				this._oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["cidade_Sacado"].ToString()).Trim().PadRight(15, ' ').ToUpper());//cidade_sacado
				this._oRemessaCobranca.Append(oRecs["estado_sacado"].ToString().ToUpper());											//estado_sacado
				this._oRemessaCobranca.Append("0");
				this._oRemessaCobranca.Append("0".PadRight(15, '0'));
				this._oRemessaCobranca.Append(" ".PadRight(40, ' '));
				this._oRemessaCobranca.Append("   ");
				this._oRemessaCobranca.Append(" ".PadRight(20, ' '));
				this._oRemessaCobranca.AppendLine(" ".PadRight(8, ' '));
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}

		/// <summary>
		/// Segment R: fine code '1' with data_multa and its value when vr_multa is non-zero, else
		/// zeros; an insurance offer from vr_oferta_seguro, with DBNull counted as 0, and its limit
		/// date; and, for bank-printed slips, dados_unidade and the first history line as messages.
		/// </summary>
		private void DetalhesCobranca_Segmento_R(System.Data.DataRow oRecs)
		{
			string vCodMulta;
			string vMultaData;
			string vMultaVr;
			string vMensagem1 = string.Empty;
			string vMensagem2 = string.Empty;

			try
			{
				if (System.Convert.ToDecimal(oRecs["vr_multa"]) == 0)
				{
					vMultaData = "00000000";
					vCodMulta = "0";
					vMultaVr = "0".PadLeft(15, '0');
				}
				else
				{
					vMultaData = Convert.ToDateTime(oRecs["data_multa"]).ToString("ddMMyyyy");
					vCodMulta = "1";
					vMultaVr = oRecs["vr_multa"].ToString().Replace(",", "").PadLeft(15, '0');
				}

				if (Convert.ToBoolean(oRecs["impr_banco"]))
				{
					vMensagem1 = oRecs["dados_unidade"].ToString().Trim();

					if (this._oHistRecibos.Count > 0)
					{
						vMensagem2 = this._oHistRecibos[0];
					}
				}

				decimal vr_oferta = 0;

				if (!Convert.IsDBNull(oRecs["vr_oferta_seguro"]))
				{
					vr_oferta = Convert.ToDecimal(oRecs["vr_oferta_seguro"]);
				}

				string vDia_oferta;
				string vTipo_oferta;

				if (vr_oferta == decimal.Zero)
				{
					vTipo_oferta = "0";
					vDia_oferta = "00000000";
				}
				else
				{
					vTipo_oferta = "1";
					vDia_oferta = Convert.ToDateTime(oRecs["data_limite_oferta"]).ToString("ddMMyyyy");
				}

				this._SequencialCobranca++;
				this._qtde_reg_lote++;			
				this._oRemessaCobranca.Append("104");																// 001 codigo banco
				this._oRemessaCobranca.Append("0001");																// 002 codigo lote
				this._oRemessaCobranca.Append("3");																	// 003 registro detalhe
				this._oRemessaCobranca.Append(this._SequencialCobranca.ToString().PadLeft(5, '0'));					// 004 nro_sequencial do Lote            
				this._oRemessaCobranca.Append("R");																	// 005 codigo segmento R                
				this._oRemessaCobranca.Append(" ");																	// 006 Uso                
				this._oRemessaCobranca.Append("01");																// 007
				this._oRemessaCobranca.Append(vTipo_oferta);														// 008
				this._oRemessaCobranca.Append(vDia_oferta);															// 009-016
				// vr_oferta as text without comma: 0 gives '0', padded to fifteen zeros, and 12,34
				// gives '000000000001234'.
				this._oRemessaCobranca.Append(vr_oferta.ToString().Replace(",", "").PadLeft(15, '0'));				// 017-031
				this._oRemessaCobranca.Append("0");																	// 032 Código do Desconto 03
				this._oRemessaCobranca.Append("0".PadRight(8, '0'));												// 033-040 Data do 3o. Desconto 
				this._oRemessaCobranca.Append("0".PadRight(15, '0'));												// 041-055 Valor ou Percentual ao dia
				this._oRemessaCobranca.Append(vCodMulta);															// 056 Código da multa 
				this._oRemessaCobranca.Append(vMultaData);															// 057-064 Data da Multa
				this._oRemessaCobranca.Append(vMultaVr);															// 065-079 Valor ou Percentual da multa
				this._oRemessaCobranca.Append(" ".PadRight(10, ' '));												// 080-089 Informação ao contribuinte 
				this._oRemessaCobranca.Append(vMensagem1.PadRight(40, ' ').ToUpper());								// 090-129 Mensagem da unidade 
				// The history line is cut to 40; the unit message in the previous line is only
				// padded.
				this._oRemessaCobranca.Append(vMensagem2.PadRight(40, ' ').Substring(0, 40).ToUpper());								// 130-169 Histórico
				this._oRemessaCobranca.Append(" ".PadRight(50, ' '));												// 170-219 Uso da Empresa
				this._oRemessaCobranca.AppendLine(" ".PadRight(11, ' '));											// 220-230 uso da CEF                
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}

		private void DetalhesCobranca_Segmento_S(System.Data.DataRow oRecs)
		{
			if (this._oHistRecibos.Count <= 1)
			{
				return;
			}

			string[] msg = new string[] { "", "", "", "" };
			int qtde = this._oHistRecibos.Count;

			if (qtde > 5) { qtde = 5; }
			for (int i = 1; i < qtde; i++)
			{
				msg[i - 1] = this._oHistRecibos[i];
			}

			this._SequencialCobranca++;
			this._qtde_reg_lote++;
			this._oRemessaCobranca.Append("104");												// 1 - 3	codigo banco		
			this._oRemessaCobranca.Append("0001");												// 4 - 7 sequencial lote remessa		
			this._oRemessaCobranca.Append("3");													// 8 	Registro Detalhe do Lote
			this._oRemessaCobranca.Append(this._SequencialCobranca.ToString().PadLeft(5, '0'));	// 9 - 13 sequencial detalhe do lote                
			this._oRemessaCobranca.Append("S");													// 14 codigo segmento                
			this._oRemessaCobranca.Append(" ");													// 15  USO
			this._oRemessaCobranca.Append("01");												// 16 - 17 				01 - registro de titulos
			this._oRemessaCobranca.Append("3");													// 18 Tipo de Impressão
			this._oRemessaCobranca.Append(msg[0].PadRight(40, ' ').Substring(0, 40).ToUpper());					// Msg_1 - 40 Posições
			this._oRemessaCobranca.Append(msg[1].PadRight(40, ' ').Substring(0, 40).ToUpper());					// Msg_2 - 40 Posições
			this._oRemessaCobranca.Append(msg[2].PadRight(40, ' ').Substring(0, 40).ToUpper());					// Msg_3 - 40 Posições
			this._oRemessaCobranca.Append(msg[3].PadRight(40, ' ').Substring(0, 40).ToUpper());					// Msg_4 - 40 Posições
			this._oRemessaCobranca.Append(" ".PadLeft(40, ' '));								// Uso empresa
			this._oRemessaCobranca.AppendLine(" ".PadRight(22, ' '));							// Uso da Caixa para brancos
		}

		private void Trailler_Lote()
		{
			try
			{
				// Adds 2 for the lot header and this trailer, so _SequencialCobranca ends as the
				// file's record count, and the next lot's segments continue numbering from this
				// value. _qtde_reg_lote counts the lot header, every segment and this trailer: two
				// receipts with P and Q give 6.
				this._SequencialCobranca += 2;
				this._qtde_reg_lote++;
				this._oRemessaCobranca.Append("104");
				this._oRemessaCobranca.Append("0001");
				this._oRemessaCobranca.Append("5");
				this._oRemessaCobranca.Append(" ".PadRight(9, ' '));
				this._oRemessaCobranca.Append(this._qtde_reg_lote.ToString().PadLeft(6, '0'));
				this._oRemessaCobranca.Append(this._qtde_titulos_cobranca.ToString().PadLeft(6, '0'));
				// Total of the lot's titles as text without comma, padded to 17.
				this._oRemessaCobranca.Append(this._tot_titulos_cobranca.ToString().Replace(",", "").PadLeft(17, '0'));
				this._oRemessaCobranca.Append("0".PadRight(6, '0'));
				this._oRemessaCobranca.Append("0".PadRight(17, '0'));
				this._oRemessaCobranca.Append("0".PadRight(6, '0'));
				this._oRemessaCobranca.Append("0".PadRight(17, '0'));
				this._oRemessaCobranca.Append(" ".PadRight(31, ' '));
				this._oRemessaCobranca.AppendLine(" ".PadRight(117, ' '));
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}

		private void Trailler_Remessa()
		{
			try
			{
				// Adds 2 for the file header and trailer: with one lot of two receipts (P and Q
				// only) the running value goes 4, then 6 after the lot trailer and 8 here, the
				// number of lines in the file. The lot count field is always 000001.
				this._SequencialCobranca += 2;

				this._oRemessaCobranca.Append("104");
				this._oRemessaCobranca.Append("9999");
				this._oRemessaCobranca.Append("9");
				this._oRemessaCobranca.Append(" ".PadLeft(9, ' '));
				this._oRemessaCobranca.Append("000001");
				this._oRemessaCobranca.Append(this._SequencialCobranca.ToString().PadLeft(6, '0'));
				this._oRemessaCobranca.Append(" ".PadRight(6, ' '));
				this._oRemessaCobranca.AppendLine(" ".PadRight(205, ' '));
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}

		private void HistoricosRecibos(string recibo)
		{
			// Messages of one receipt in nro_item order; recibo is used unquoted in the filter, so
			// it must be numeric.
			System.Data.DataRow[] oHist = this._odsRemessaCobranca.Tables["Mensagens"].Select("recibo = " + recibo, "nro_item ASC");

			for (int i = 0; i < oHist.Length; i++)
			{
				this._oHistRecibos.Add(oHist[i]["msg"].ToString());
			}
		}
		#endregion

		#region Métodos de Remessa para Cobrança - Recibos Remetidos

		/// <summary>
		/// Splits a text's P and Q segments into accepted and rejected receipts. A P with '0000' at
		/// 208-211 adds its number at 212-219 to the rejected list; any other P stores its fields
		/// for the next Q, which adds an accepted entry with the payer text at 33-72. Returns the
		/// List&lt;string[]&gt; of accepted entries when there is at least one, otherwise the
		/// List&lt;string&gt; of rejected numbers, so callers must test the runtime type.
		/// </summary>
		public object Recibos_Remetidos(string arq_remessa)
		{
			List<string[]> ArrayArestituir = new List<string[]>();
			List<string> ArrayEretornar = new List<string>();
			string strLinha = null;
			string strNumConvenio = string.Empty;
			bool bStatusLayout = true;
			string strNrDocumento = string.Empty;
			string strRecibo = string.Empty;
			string strVr = string.Empty;
			string strOperacao = string.Empty;
			string strCodRejeicao = string.Empty;
			string strCondominio = string.Empty;
			string strVencimento = string.Empty;
			string strSeuNumero = string.Empty;
			string strCodMovimento = "29"; //LANÇAMENTO DE RECIBO

			System.IO.StringReader oSR = new System.IO.StringReader(arq_remessa);

			while ((strLinha = oSR.ReadLine()) != null)
			{
				//Registro detalhe segmento P			
				if (strLinha.Substring(7, 1) == "3" && strLinha.Substring(13, 1) == "P")
				{
					if (strLinha.Substring(208, 4) == "0000")
					{
						ArrayEretornar.Add(strLinha.Substring(212, 8));
						// The flag stays false until the next accepted P, so the Q of a
						// rejected P goes to the rejected list.
						bStatusLayout = false;
					}
					else
					{
						bStatusLayout = true;
						strNumConvenio = strLinha.Substring(40, 17);
						strNrDocumento = strNumConvenio;
						strRecibo = strLinha.Substring(208, 4);
						strSeuNumero = strLinha.Substring(212, 8);
						strVr = strLinha.Substring(85, 15);
						strOperacao = strLinha.Substring(202, 2);
						strCodRejeicao = strLinha.Substring(195, 6);
						// Accepted entry fields: receipt 208-211, own number 212-219, document
						// 40-56, value 85-99, operation 202-203, rejection codes 195-200 and a due
						// date rebuilt as dd/MM/yyyy from 77-84.
						strVencimento = strLinha.Substring(77, 2) + "/" + strLinha.Substring(79, 2) + "/" + strLinha.Substring(81, 4);
					}
				}
				else if (strLinha.Substring(7, 1) == "3" && strLinha.Substring(13, 1) == "Q")
				{
					if (bStatusLayout)
					{
						strCondominio = strLinha.Substring(33, 40);

						// Entry order: receipt, own number, document, value, movement code, payer
						// text, operation, due date, rejection codes.
						ArrayArestituir.Add(new String[] {
                            strRecibo, strSeuNumero, strNrDocumento, strVr, 
                            strCodMovimento.ToString(), strCondominio, strOperacao, strVencimento, strCodRejeicao });
					}
					else
					{
						ArrayEretornar.Add(strSeuNumero);
					}
				}
			}

			if (ArrayArestituir.Count > 0)
			{
				return ArrayArestituir;
			}
			else
			{
				return ArrayEretornar; //todos os  rejeitados
			}
		}
		#endregion

		#region Métodos de Débito Automático

		/// <summary>
		/// Always throws; automatic debit returns are not read for this bank.
		/// </summary>
		public DataSet LerDebitoAutomatico(StringBuilder oArquivo)
		{
			throw new Exception("Retorno de pagamento eletronico não implementado");
		}
		#endregion


		#region Métodos de Pix não Implementados - em Camada

		/// <summary>
		/// PIX return handling is not available for this bank; all three members throw
		/// NotSupportedException.
		/// </summary>
		public bool Valida_Arq_Retorno_PIX(System.IO.Stream oArquivo)
		{
			throw new NotSupportedException();
		}

		public DateTime? Pega_Data_ArqRetorno_PIX(string linha)
		{
			throw new NotSupportedException();
		}

		public DataSet LeituraRetorno_PIX_QRCode(System.Text.StringBuilder oArquivo)
		{
			throw new NotSupportedException();
		}
		#endregion

    }
}
