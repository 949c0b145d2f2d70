/*
 * Builds the fixed-width 240-column remittance text for registered billing and reads returned
 * remittance files back into lists of receipt fields. LoteCobranca240 drives the writing: for each
 * qualifying lot it writes a lot header, then segments P, Q and, when needed, R for every receipt,
 * then a lot trailer, all appended to the shared StringBuilder _oRemessaCobranca. Those writers
 * share the current lot row _LoteCobranca, the remittance row _drCobranca, the running record
 * number _SequencialCobranca and the per-lot counters, so the calls must run in that order.
 * TraillerCobranca240 closes the file after all lots. The reading methods choose a 400- or
 * 240-column parser from the first line's length.
 */
namespace BancosTelmerix
{
	using System;
	using System.Data;
	using System.Text;
	using System.Collections.Generic;

	public partial class Bradesco : IBancos, IRemessaCobranca, ICobrancaOnline
	{
        #region Remessa Cobrança
        /// <summary>
        /// Needs _drCobranca, _odsRemessaCobranca, _idRemessa and _oRemessaCobranca set beforehand.
        /// _SequencialCobranca is not reset here, so record numbers continue across lots.
        /// </summary>
        private void LoteCobranca240()
		{
			int	conta_corrente;
			conta_corrente = Convert.ToInt32(_drCobranca["conta_bancaria"]);
			string expCondo = "conta_bancaria = " + Convert.ToInt32(_drCobranca["conta_bancaria"]) 
				+ " and carteira = '"+ _drCobranca["carteira"] +"' and tam_linha = 240 ";

			// Only lots for the remittance's account and wallet in the 240 layout are considered;
			// the wallet value is quoted because the filter compares it as text.
			foreach (DataRow dr in _odsRemessaCobranca.Tables["Lotes"].Select(expCondo))
			{
				// Stored in a field because EscreveLoteCobranca240 and DetalhesCobrancaSegmentoP
				// read the lot's agency and account from it.
				_LoteCobranca = dr;
				int conta_id = Convert.ToInt32( _LoteCobranca["conta_bancaria_condo"] );
				string expRecibo = "id_Header = " + this._idRemessa + 
					" and conta_bancaria_condo = " + conta_id + " and isento = 0"; 

				// Lots with no non-exempt receipts for this remittance are skipped entirely, so no
				// empty header and trailer pair is written.
				if (_odsRemessaCobranca.Tables["Recibos"].Select(expRecibo).Length > 0)
				{
					_tot_titulos_cobranca	= 0.00M;
					_qtde_titulos_cobranca	= 0;
					_qtde_reg_lote			= 0;

					EscreveLoteCobranca240();

					// Receipts are written in receipt-number order. P, Q and R must stay in this
					// order because each one takes the next sequence number.
					foreach (DataRow drecs in _odsRemessaCobranca.Tables["Recibos"].Select(expRecibo, "recibo"))
					{
						DetalhesCobrancaSegmentoP(drecs);
						DetalhesCobrancaSegmentoQ(drecs);
						DetalhesCobrancaSegmentoR(drecs);
						// These totals feed TraillerLote240. For example, two receipts of 100.00
						// and 50.50 give a count of 2 and a total of 150.50.
						_tot_titulos_cobranca += Convert.ToDecimal(drecs["Vr_titulo"]);
						_qtde_titulos_cobranca++;
					}
					
					TraillerLote240();
				}
			}
		}

		private void EscreveLoteCobranca240()
		{
			try
			{
				// The header counts as the lot's first record. The later segments and the trailer
				// add to this counter.
				_qtde_reg_lote++;
				_tot_titulos_cobranca	= 0.00M;
				_qtde_titulos_cobranca	= 0;

				//	Header do Lote
				_oRemessaCobranca.Append("237");
				_oRemessaCobranca.Append("0001");
				_oRemessaCobranca.Append("1");
				_oRemessaCobranca.Append("R");
				_oRemessaCobranca.Append("01");
				_oRemessaCobranca.Append(" ".PadRight(2,' '));
				_oRemessaCobranca.Append("042");
				_oRemessaCobranca.Append(" ");
				// PadLeft and PadRight only add characters, so a value longer than its width is
				// written whole and shifts every later column of the line.
				_oRemessaCobranca.Append(_LoteCobranca["tipo_insc_cedente_condo"].ToString().Trim());
				_oRemessaCobranca.Append(_LoteCobranca["inscricao_cedente_condo"].ToString().PadLeft(15,'0'));
				_oRemessaCobranca.Append(_LoteCobranca["agencia_cedente_condo"].ToString().Trim().PadLeft(20,'0'));
				_oRemessaCobranca.Append(_LoteCobranca["cod_agencia_condo"].ToString().Trim().PadLeft(6,'0'));
				_oRemessaCobranca.Append(_LoteCobranca["conta_corrente_condo"].ToString().Trim().PadLeft(13,'0'));
				_oRemessaCobranca.Append(" ");
				// Special characters are stripped before upper-casing, and the name is then
				// space-padded to 30 columns.
				_oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(_LoteCobranca["nome_empresa_condo"].ToString()).ToUpper().PadRight(30,' '));
				_oRemessaCobranca.Append(" ".PadRight(40,' '));
				_oRemessaCobranca.Append(" ".PadRight(40,' '));
				_oRemessaCobranca.Append(_drCobranca["numero_arquivo"].ToString().PadLeft(8,'0'));
				_oRemessaCobranca.Append(Convert.ToDateTime(_drCobranca["data_gravacao"]).ToString("ddMMyyyy"));
				_oRemessaCobranca.Append("00000000");
				_oRemessaCobranca.AppendLine(" ".PadRight(33,' '));
			}
			catch(Exception error)
			{
				// Every writer here re-raises failures as a plain Exception with only the original
				// message, so callers can only tell errors apart by text.
				throw new Exception(error.Message);
			}
		}

		private void DetalhesCobrancaSegmentoP(DataRow oRecs)
		{
			string	carteira = string.Empty;

			try
			{
				_SequencialCobranca++;
				_qtde_reg_lote++;
			
				// The same one-character code is written twice in the segment, once for each of
				// two adjacent fields.
				if (Convert.ToBoolean(_drCobranca["impr_banco"]))
				{
					carteira = "1";
				}
				else
				{
					carteira = "2";
				}

				#region Multa e Juros
				// Filtra se tem multa e juros para cada city
				// Se o valor for zerado ele manda zero caso não ele transmite o valor e a data configurada para  banco
				string codigo_multa;
				string data_multa;
				string valor_multa;

				// A fixed interest amount takes precedence over a monthly percentage. With
				// neither, code 3 is sent with zero date and zero value.
				if (Convert.ToDecimal(oRecs["vr_juros"]) != 0.00M)
				{
					codigo_multa = "1";
					data_multa = Convert.ToDateTime(oRecs["vencimento"]).ToString("ddMMyyyy");
					// Amounts become implied-decimal digits by dropping the comma of the current
					// culture's format. For example, 12.50 prints as "12,50", becomes "1250" and
					// is sent as "000000000001250".
					valor_multa = oRecs["vr_juros"].ToString().Replace(",","").PadLeft(15,'0');
				}
				else if (Convert.ToDecimal(oRecs["perc_juros_mensal"]) != 0.00M)
				{
					codigo_multa = "2";
					// AddMonths clamps to the month's last day, so a due day of 31 becomes the
					// last day of a shorter following month.
					data_multa = Convert.ToDateTime(oRecs["vencimento"]).AddMonths(1).ToString("ddMMyyyy");
					valor_multa = oRecs["perc_juros_mensal"].ToString().Replace(",","").PadLeft(15,'0');
				}
				else
				{
					codigo_multa = "3";
					data_multa = "00000000";
					valor_multa = "0".PadLeft(15,'0');
				}
				#endregion
				
				#region Taxa de Desconto
				string tipo_desconto;
				string data_desconto;
				// vr_desconto must not be DBNull here, because Convert.ToDecimal throws on DBNull.
				decimal valor_desconto = Convert.ToDecimal(oRecs["vr_desconto"]);
				if (valor_desconto != 0.00M)
				{
				    tipo_desconto = "1";
                    data_desconto = Convert.ToDateTime(oRecs["data_desconto"]).ToString("ddMMyyyy");
				}
				else
					if (!Convert.IsDBNull(oRecs["vr_oferta_seguro"]) && Convert.ToDecimal(oRecs["vr_oferta_seguro"]) != 0.00M && !Convert.IsDBNull(oRecs["data_limite_oferta"]))
					{
                        tipo_desconto = "1";
                        data_desconto = Convert.ToDateTime(oRecs["data_limite_oferta"]).ToString("ddMMyyyy");
                        // When there is no plain discount, a nonzero insurance offer value with a
                        // limit date is sent as the discount instead.
                        valor_desconto = (!Convert.IsDBNull(oRecs["vr_oferta_seguro"])) ? Convert.ToDecimal(oRecs["vr_oferta_seguro"]) : Convert.ToDecimal(0);
					}
					else
					{
                        // With no discount, valor_desconto stays 0, which is written below as
                        // fifteen zeros.
                        tipo_desconto = "0";
                        data_desconto = "00000000";
					}
				#endregion

				#region Protesto
				string tipo_protesto;
				string prazo_protesto;
				// Protest is requested only when the first instruction is "06"; the second
				// instruction then supplies the term, written unpadded.
				if ( oRecs["instrucao_1"].ToString() == "06" )
				{
					tipo_protesto = "1";
					prazo_protesto = oRecs["instrucao_2"].ToString();
				}
				else
				{
					tipo_protesto = "0";
					prazo_protesto = "00";
				}
				#endregion

				#region Tipo de Cobrança
				string tipo_cobranca = "01";
				// Ocorrencia_Remessa "B" marks a write-off; this same check appears in segments Q
				// and R.
				if ( _drCobranca["Ocorrencia_Remessa"].ToString() == "B" )
				{ 
                    /* Baixar */
                    tipo_cobranca = "02";
				}
				#endregion

				//	Detalhes do Lote -= Segmento P =-
				_oRemessaCobranca.Append("237");
				_oRemessaCobranca.Append("0001");
				_oRemessaCobranca.Append("3");
				_oRemessaCobranca.Append(_SequencialCobranca.ToString().PadLeft(5,'0'));
				_oRemessaCobranca.Append("P");
				_oRemessaCobranca.Append(" ");
				_oRemessaCobranca.Append(tipo_cobranca);
				_oRemessaCobranca.Append(_LoteCobranca["cod_agencia_condo"].ToString().Trim().PadLeft(6,'0'));
				_oRemessaCobranca.Append(_LoteCobranca["conta_corrente_condo"].ToString().Trim().PadLeft(13,'0'));
				_oRemessaCobranca.Append(" ");
				_oRemessaCobranca.Append(oRecs["carteira"].ToString().PadLeft(3,'0'));
				_oRemessaCobranca.Append("00000");
				_oRemessaCobranca.Append(oRecs["nro_bancario"].ToString().Trim().PadLeft(12,'0'));
				_oRemessaCobranca.Append("1");
				_oRemessaCobranca.Append("1");
				_oRemessaCobranca.Append("1");
				_oRemessaCobranca.Append(carteira);
				_oRemessaCobranca.Append(carteira);
				_oRemessaCobranca.Append(oRecs["recibo"].ToString().PadLeft(15,'0'));
				_oRemessaCobranca.Append(Convert.ToDateTime(oRecs["vencimento"]).ToString("ddMMyyyy"));
				_oRemessaCobranca.Append(oRecs["Vr_titulo"].ToString().Replace(",","").PadLeft(15,'0'));
				_oRemessaCobranca.Append("000000");
				_oRemessaCobranca.Append("17");
				_oRemessaCobranca.Append("N");
				_oRemessaCobranca.Append(Convert.ToDateTime(_drCobranca["data_gravacao"]).ToString("ddMMyyyy"));
				_oRemessaCobranca.Append(codigo_multa);
				_oRemessaCobranca.Append(data_multa);
				_oRemessaCobranca.Append(valor_multa);
				_oRemessaCobranca.Append(tipo_desconto);
				_oRemessaCobranca.Append(data_desconto);
				_oRemessaCobranca.Append(valor_desconto.ToString().Replace(",","").PadLeft(15,'0'));
				_oRemessaCobranca.Append("000000000000000");
				_oRemessaCobranca.Append("000000000000000");
				// uso_empresa is appended without padding, so its stored length fixes the width of
				// this field.
				_oRemessaCobranca.Append(oRecs["uso_empresa"].ToString());
				_oRemessaCobranca.Append(tipo_protesto);
				_oRemessaCobranca.Append(prazo_protesto);
				_oRemessaCobranca.Append("1");
				_oRemessaCobranca.Append( oRecs["prazo_pagto"].ToString().PadLeft(3, '0') );
				_oRemessaCobranca.Append("09");
				_oRemessaCobranca.Append("0".PadLeft(10,'0'));
				// AppendLine adds the platform newline after the trailing space, ending the
				// segment's line.
				_oRemessaCobranca.AppendLine(" ");
			}
			catch(Exception error)
			{
				throw new Exception(error.Message);
			}
		}

		private void DetalhesCobrancaSegmentoQ(DataRow oRecs)
		{
			try
			{
				// Segment Q is always written, so each receipt takes at least two sequence
				// numbers.
				_SequencialCobranca++;
				_qtde_reg_lote++;

				string tipo_cobranca = "01";
				if ( _drCobranca["Ocorrencia_Remessa"].ToString() == "B" )
				{ /* Baixar */
					tipo_cobranca = "02";
				}

				//	Detalhes do Lote -= Segmento Q =-
				_oRemessaCobranca.Append("237");
				_oRemessaCobranca.Append("0001");
				_oRemessaCobranca.Append("3");
				_oRemessaCobranca.Append(_SequencialCobranca.ToString().PadLeft(5,'0'));
				_oRemessaCobranca.Append("Q");
				_oRemessaCobranca.Append(" ");		//Segmento Q
				_oRemessaCobranca.Append(tipo_cobranca);				//tipo de movimento - Remessa
				_oRemessaCobranca.Append(oRecs["tipo_inscricao_sacado"].ToString());		// Tipo InscrUso obriDebitad(c.g.c/c.p.f)
				_oRemessaCobranca.Append(oRecs["inscricao_sacado"].ToString().Trim().PadLeft(15,'0'));	// Nro da Inscrição
				// Name, address, district and city are stripped of special characters and trimmed,
				// then padded to 40, 40, 15 and 15 columns.
				_oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["nome_Sacado"].ToString()).Trim().PadRight(40,' '));			// Nome do sacado
				_oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["endereco_Sacado"].ToString()).Trim().PadRight(40,' '));	// Endereco sacado
				_oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["bairro_Sacado"].ToString()).Trim().PadRight(15,' '));	// Bairro de sacado
				_oRemessaCobranca.Append(oRecs["cep_sacado"].ToString().PadLeft(8,'0'));	// CEP de sacado
				_oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["cidade_Sacado"].ToString()).Trim().PadRight(15,' '));	// Cidade de sacado
				_oRemessaCobranca.Append(oRecs["estado_sacado"].ToString());			// Estado de sacado
				_oRemessaCobranca.Append(oRecs["tipo_inscricao_sacado"].ToString());		// Tipo InscrUso obriCred(c.g.c/c.p.f)
				_oRemessaCobranca.Append(oRecs["inscricao_sacado"].ToString().PadLeft(15,'0'));	// Nro da Inscrição
				_oRemessaCobranca.Append(" ".PadRight(40,' '));							// Nome Cedente para Bond
				_oRemessaCobranca.Append("000");										// Bco Correspondete B1 di
				_oRemessaCobranca.Append(" ".PadRight(20,' '));							// Nosso número o Banco
				_oRemessaCobranca.AppendLine(" ".PadRight(8,' '));						// Uso o Banco
			}
			catch(Exception error)
			{
				throw new Exception(error.Message);
			}
		}

		private void DetalhesCobrancaSegmentoR(DataRow oRecs)
		{
			decimal valor_multa;
			string data_multa;
			string data_desconto;
			string valor_desconto;
			string cod_desconto;
			bool	escreve = false;

			try
			{
				// Se forem para baixar não enviar o segmento.
				if ( _drCobranca["Ocorrencia_Remessa"].ToString() == "B" )
				{ /* Baixar */
					// On a write-off no R segment is written, and the sequence and lot counters
					// are left unchanged.
					return;
				}

				valor_multa = Convert.ToDecimal(oRecs["vr_multa"]);
				if (valor_multa == 0.00M)
				{
					data_multa = "00000000";	//	DataMulta
				}
				else
				{
					// The fine value is still sent when impr_banco is set, but with a zero date;
					// otherwise the fine starts the day after the due date.
					if (Convert.ToBoolean(_drCobranca["impr_banco"]))
						data_multa = "00000000";	//	DataMulta
					else
						data_multa = Convert.ToDateTime(oRecs["vencimento"]).AddDays(1).ToString("ddMMyyyy");

					escreve = true;
				}

				// The condition tests vr_desconto, but the values written come from
				// vr_oferta_seguro and data_limite_oferta.
				if (!Convert.IsDBNull( oRecs["vr_desconto"] ) && Convert.ToDecimal( oRecs["vr_desconto"] ) != 0.00M && !Convert.IsDBNull(oRecs["vr_oferta_seguro"]) && !Convert.IsDBNull( oRecs["data_limite_oferta"] ) )
				{
					data_desconto = Convert.ToDateTime(oRecs["data_limite_oferta"]).ToString("ddMMyyyy");
					valor_desconto = oRecs["vr_oferta_seguro"].ToString().Replace(",","").PadLeft(15,'0');
					cod_desconto = "1";

					escreve = true;
				}
				else
				{
					data_desconto = "00000000";
					valor_desconto = "0".PadLeft(15,'0');
					cod_desconto = "0";
				}

				/*
				 * 183, Banco Débito - 3 
				 * 186, Agência Débito - 6 
				 * 191, Conta Corrente - 13 
				 * 204, Nroi dígitos do Débito Compatível com a Pos. 231/234 (EDI, Fixo 1,5 ou Variável 9-11) - 1 
				 * 205, Débito em conta - 1 Compatível com a Pos. 231/234 (EDI) 
				 */
				if (!Convert.ToString(oRecs["banco_debito"]).Equals("0"))
				{
					escreve = true;
				}

				// Counters advance only when the segment is written, which keeps the lot trailer's
				// record count in step with the lines written.
				if (escreve)
				{
					_SequencialCobranca++;
					_qtde_reg_lote++;

					//	Detalhes do Lote -= Segmento R =-
					_oRemessaCobranca.Append("237");
					_oRemessaCobranca.Append("0001");
					_oRemessaCobranca.Append("3");
					_oRemessaCobranca.Append(_SequencialCobranca.ToString().PadLeft(5,'0'));
					_oRemessaCobranca.Append("R");
					_oRemessaCobranca.Append(" "); // Brancos
					_oRemessaCobranca.Append("01"); // Multa
					_oRemessaCobranca.Append(cod_desconto); // Desconto

					_oRemessaCobranca.Append( data_desconto ); // Data Desconto 1
					_oRemessaCobranca.Append( valor_desconto ); // Valor Desconto 1
					_oRemessaCobranca.Append("0");
					_oRemessaCobranca.Append("00000000");
					_oRemessaCobranca.Append("000000000000000");
					_oRemessaCobranca.Append("1"); //	Cod Multa
					_oRemessaCobranca.Append( data_multa );
					_oRemessaCobranca.Append( valor_multa.ToString().Replace(",","").PadLeft(15,'0') );
					_oRemessaCobranca.Append(" ".PadRight(10,' '));			//Cod da Moeda
					_oRemessaCobranca.Append(" ".PadRight(40,' '));			//Segunda Mensagem
					_oRemessaCobranca.Append(" ".PadRight(40,' '));			//Terceira Mensagem
					_oRemessaCobranca.Append(" ".PadRight(20,' '));			//uso da empresa Cedente
					_oRemessaCobranca.Append(" ".PadRight(8,' '));			//Reservado p/uso FEBRABAN
					_oRemessaCobranca.Append(oRecs["banco_debito"].ToString().Trim().PadLeft(3,'0'));
					_oRemessaCobranca.Append(oRecs["agencia_Debito"].ToString().Trim().PadLeft(6,'0'));
					_oRemessaCobranca.Append(oRecs["conta_corrente_debito"].ToString().Trim().PadLeft(13,'0'));
					_oRemessaCobranca.Append(" ");
					_oRemessaCobranca.Append("0");
					_oRemessaCobranca.AppendLine(" ".PadRight(9,' '));
				}
			}
			catch(Exception error)
			{
				throw new Exception(error.Message);
			}

		}

		private void TraillerLote240()
		{
			try
			{
				// The lot trailer advances the running sequence by 2 and counts itself in the lot.
				// For example, a lot with two receipts that both need R has 1 + 2×3 + 1 = 8
				// records.
				_SequencialCobranca += 2;
				_qtde_reg_lote++;
				_oRemessaCobranca.Append("237");
				_oRemessaCobranca.Append("0001");
				_oRemessaCobranca.Append("5");
				_oRemessaCobranca.Append(" ".PadLeft(9,' '));
				_oRemessaCobranca.Append(_qtde_reg_lote.ToString().PadLeft(6,'0'));
				_oRemessaCobranca.Append(_qtde_titulos_cobranca.ToString().PadLeft(6,'0'));
				// The total is written like the other amounts, with the comma dropped, but padded
				// to 17 columns.
				_oRemessaCobranca.Append(_tot_titulos_cobranca.ToString().Replace(",","").PadLeft(17,'0'));
				_oRemessaCobranca.Append("0".PadRight(6,'0'));
				_oRemessaCobranca.Append("0".PadRight(17,'0'));
				_oRemessaCobranca.Append("0".PadRight(6,'0'));
				_oRemessaCobranca.Append("0".PadRight(17,'0'));
				_oRemessaCobranca.Append("0".PadRight(6,'0'));
				_oRemessaCobranca.Append("0".PadRight(17,'0'));
				_oRemessaCobranca.Append("0".PadRight(8,'0'));
				_oRemessaCobranca.AppendLine(" ".PadRight(117,' '));
			}
			catch(Exception error)
			{
				throw new Exception(error.Message);
			}
		}

		
		/// <summary>
		/// Uses the same two filters as LoteCobranca240. If either method's filters change alone,
		/// the file trailer's lot count will disagree with the lots written.
		/// </summary>
		private int QtdeLotesCobranca240()
		{
			string expCondo = "conta_bancaria = " + Convert.ToInt32(_drCobranca["conta_bancaria"]) 
				+ " and carteira = '"+ _drCobranca["carteira"] +"' and tam_linha = 240 ";
			int qtde = 0;
			foreach (DataRow dr in _odsRemessaCobranca.Tables["Lotes"].Select(expCondo))
			{
				string expRecibo = "id_Header = " + this._idRemessa + 
					" and conta_bancaria_condo = " + Convert.ToInt32(dr["conta_bancaria_condo"]) + " and isento = 0";
				if (_odsRemessaCobranca.Tables["Recibos"].Select(expRecibo).Length > 0)
					qtde++;
			}
			return qtde;
		}

		/// <summary>
		/// Call this after every lot has been written, because it reads _SequencialCobranca as the
		/// file's record count after adding 2 to it.
		/// </summary>
		private void TraillerCobranca240()
		{
			try
			{
				_SequencialCobranca += 2;
				_oRemessaCobranca.Append("237");
				_oRemessaCobranca.Append("9999");
				_oRemessaCobranca.Append("9");
				_oRemessaCobranca.Append(" ".PadLeft(9,' '));
				// Counts only the batches actually written, using the same selection as
				// LoteCobranca240.
				_oRemessaCobranca.Append(QtdeLotesCobranca240().ToString().PadLeft(6,'0'));
				_oRemessaCobranca.Append(_SequencialCobranca.ToString().PadLeft(6,'0'));
				_oRemessaCobranca.Append(" ".PadRight(6,' '));
				_oRemessaCobranca.AppendLine(" ".PadRight(205,' '));
			}
			catch(Exception error)
			{
				throw new Exception(error.Message);
			}
		}
		#endregion

		#region Leitura do arquivo de retorno do Banco
		/// <summary>
		/// The layout is chosen from the first line's length. An empty input, or a first line that
		/// is neither 400 nor 240 columns, returns null.
		/// </summary>
		public object Recibos_Remetidos(string arq_remessa)
		{
			System.String linha = null;
			System.IO.StringReader oLeitor;

			oLeitor = new System.IO.StringReader(arq_remessa);

			linha = oLeitor.ReadLine();		
			if (linha != null)
			{
				if (linha.Length == 400)
					return this.Recibos_Remetidos_400(arq_remessa);
				else
					if (linha.Length == 240)
					return this.Recibos_Remetidos_240(arq_remessa);
			}
			return null;
		}
		
		/// <summary>
		/// Returns a List of string arrays when any receipt was accepted, and otherwise the List of
		/// rejected document numbers, which may be empty. Callers must test which type they got.
		/// </summary>
		public object Recibos_Remetidos_400(string arq_remessa)
		{
			List<string[]> oRecibos = new List<string[]>();
			List<string> oErros = new List<string>();
			System.String linha = null;
			System.IO.StringReader oLeitor;

			oLeitor = new System.IO.StringReader(arq_remessa);

			int sPosicao = 0;

			// The first line is read and discarded as the file header; only lines starting with
			// "1" are treated as details.
			linha = oLeitor.ReadLine();		
			if (linha != null)
			{
				while ((linha = oLeitor.ReadLine()) != null)
				{
					if (linha.Substring(0, 1) == "1")
					{
						// A "0000" unit code marks a rejected receipt, and only its document
						// number is kept.
						if (linha.Substring(50, 4) == "0000")
						{
							oErros.Add(linha.Substring(54, 8));
						}
						else
						{
							// verifica posicão do nome da empresa
							if (linha.Substring(22, 2) == "02")		// a maioria dos bancos usa 02... mas, se for outro valor, é outra posicão
								sPosicao = 55;
							else
								sPosicao = 1;

							// Each array holds nine fields in a fixed order that callers index
							// into. A line shorter than 274 characters makes Substring throw
							// ArgumentOutOfRangeException.
							oRecibos.Add(new string[] {linha.Substring(50, 4),
													   linha.Substring(54,8),
													   linha.Substring(70,12),
													   linha.Substring(126,13),
													   sPosicao.ToString(),
													   linha.Substring(234,40),
													   linha.Substring(44,2),
													   linha.Substring(120,2) + "/" + linha.Substring(122,2) + "/20" + linha.Substring(124,2),
													   linha.Substring(37,6) });
						}
					}
				}
			}

			if (oRecibos.Count > 0)
				return oRecibos;
			else
				return oErros;		
		}

		public object Recibos_Remetidos_240(string arq_remessa)
		{
			List<string[]> oRecibos = new List<string[]>();
			List<string> oErros = new List<string>();
			
			System.String linha = null;
			System.IO.StringReader oLeitor;

			oLeitor = new System.IO.StringReader(arq_remessa);

			int sPosicao = 0;
			string codigo_unidade = String.Empty;
			string codigo_reg_remessa = String.Empty;
			string numero_documento = String.Empty;
			string numero_bancario = String.Empty;
			string tipo_inscricao = String.Empty;
			string nome_sacado = String.Empty;
			string data_vencimento = String.Empty;
			string valor_titulo = String.Empty;
			// P and Q segments arrive as pairs, and these variables carry the P segment's data
			// forward to the following Q segment.
			bool executa = false;

			linha = oLeitor.ReadLine();		
			if (linha != null)
			{
				while ((linha = oLeitor.ReadLine()) != null)
				{
					// Only segment-3 lines are parsed; header and trailer lines match neither the
					// P test nor the Q test and are ignored.
					if (linha.Substring(7,1) == "3" && linha.Substring(13,1) == "P")
					{
						if (linha.Substring(208,4) == "0000")
						{
							numero_documento = linha.Substring(212,8);
							// Clearing executa makes the paired Q segment report this document as
							// an error instead of adding a receipt.
							executa = false;
						}
						else
						{
							if (linha.Substring(38,2) == "02")		// a maioria dos outros bancos usa 02... mas, se for outro valor, é outra posicão
								sPosicao = 55;
							else
								sPosicao = 1;

							codigo_unidade = linha.Substring(208,4);
							numero_documento = linha.Substring(212,8);

							numero_bancario = linha.Substring(45,12);
							codigo_reg_remessa = linha.Substring(85,15);

							tipo_inscricao = linha.Substring(202,2); 
							data_vencimento = linha.Substring(77,2) + "/" + linha.Substring(79,2) + "/" + linha.Substring(81,4); 
							valor_titulo = linha.Substring(195,6);

							executa = true;
						}
					}

					// A Q segment that appears before any P segment finds executa false and adds
					// the still-empty document number to the errors.
					if (linha.Substring(7,1) == "3" && linha.Substring(13,1) == "Q")
					{
						if (executa)
						{
							nome_sacado = linha.Substring(33,40);
							oRecibos.Add(new string[] {codigo_unidade,
																numero_documento,
																numero_bancario,
																codigo_reg_remessa,
																sPosicao.ToString(),
																nome_sacado,
																tipo_inscricao,
																data_vencimento,
																valor_titulo });
						}
						else
						{
							oErros.Add(numero_documento);
						}
					}
				}
			}

			// Uses the same return rule as the 400-column reader: the receipts when there are any,
			// otherwise the error list.
			if (oRecibos.Count > 0)
				return oRecibos;
			else
				return oErros;		
		}




		#endregion

		#region Leitura do arquivo de retorno do Pagamento Eletrônico.
		/// <summary>
		/// Retorno de débito automático.
		/// </summary>
		/// <param name="oArquivo">Arquivo de retorno.</param>				
		/// <returns>DataSet com os dados hierárquicos da movimentação do arquivo (Header retorno, Header de Lote Retorno, Dados Detalhe, Trailler de Lote Retorno, Trailler Retorno)</returns>
		public DataSet LerDebitoAutomatico(System.Text.StringBuilder oArquivo)
		{
			// Throws a plain Exception rather than NotSupportedException, so callers catching only
			// the latter will not intercept it.
			throw new Exception("Retorno de pagamento eletronico não implementado");
		}
		#endregion

		#region Implementación das Interface de Cobrança - Para Cobrança com registro no banco.
		public void CobrancaOnline(DataRow conta, DataRow boleto)
		{
			// The registration object is built from the account row, and its error code and
			// description are copied into fields for CO_Cod_Erro and CO_Descr_Erro.
			CobrancaOnline.Bradesco.RegistroTitulos oRegistroTitulos = new CobrancaOnline.Bradesco.RegistroTitulos(conta);
			try
			{
				oRegistroTitulos.RegistraBoleto(boleto);

				// These fields are assigned only after RegistraBoleto returns, so a call that
				// throws leaves the previous call's values in place.
				_co_cod_erro	= oRegistroTitulos.Cod_Erro;
				_cod_descr_erro = oRegistroTitulos.Descr_Erro;
			}
			catch (Exception error)
			{
				throw new Exception(error.Message);
			}
		}

		// Retorna o código do erro da Cobrança Online
		public string CO_Cod_Erro()
		{
			return _co_cod_erro;
		}

		// Retorna a descrição do erro da Cobrança Online
		public string CO_Descr_Erro()
		{
			return _cod_descr_erro;
		}


		#endregion
		#region Membros não suportados
		// Layouts this bank has no implementation of here: every such member of the interface
		// throws NotSupportedException (the library's convention, see Somapay).
		public StringBuilder Montar_Arquivo_GPS(DataSet oDs) => throw new NotSupportedException();

		public DataSet LeituraRetorno_PIX_QRCode(StringBuilder oArquivo) => throw new NotSupportedException();

		public DateTime? Pega_Data_ArqRetorno_PIX(string linha) => throw new NotSupportedException();

		public bool Valida_Arq_Retorno_PIX(System.IO.Stream oArquivo) => throw new NotSupportedException();
		#endregion
	}
}
