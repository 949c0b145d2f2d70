/*
 * Reads and writes one bank's fixed-width files. Account statements of 200 or 240 columns become
 * DataSets for reconciliation, and 400-column collection returns fill the caller's DataSet of
 * settlements, rejections and totals. Collection, supplier and tax-payment remittances are built
 * as 400-column text, and their returns are read back into tables. Validators store a message in
 * ErroValidacaoRetorno and return false, while readers cut fields at fixed Substring offsets.
 * Collection and payment builders share instance fields, so their steps run in a fixed order.
 * Amounts in files are integer cents, and dates are rebuilt as day/month/year text for
 * Convert.ToDateTime, which parses them by the current culture.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

namespace BancosTelmerix
{
    /// <summary>
    /// Many members read or write instance fields set by other members (the builders, sequence
    /// counters, the return DataSet and the occurrence totals), so one instance handles one file at
    /// a time. Calling a step out of order leaves it working on the previous file's state or on
    /// null.
    /// </summary>
    public class Safra : IBancos, IRemessaCobranca
	{
		#region Variaveis
		/// <summary>
		/// Esta variavel conterá todo o arquivo montado
		/// </summary>
		private StringBuilder _Arquivo = null;
		/// <summary>
		/// Copy of the DataSet given to Montar_Arquivo_Fornecedores or Montar_Arquivo_Arrecadacao,
		/// made by Merge. Registro_Lote reads its table at index 2 to find each batch's detail
		/// rows, so _oDs is only meaningful after one of those builders has set it.
		/// </summary>
		private DataSet _oDs = null;

		private int _Codigo_Banco = 0;
		private string _Nome_Banco = String.Empty;
		/// <summary>
		/// Either set by the caller or filled by Valida_Ret_Pagto_Eletronico or Pega_Data_Credito.
		/// The collection return readers copy it into the Resumo row, and Pega_Data_Credito returns
		/// it when no settlement line supplies a credit date.
		/// </summary>
		private DateTime _Data_Arquivo;
		private int _Tamanho_Linha = 0;
		private int _Tipo_Arquivo_Retorno = 0;
		/// <summary>
		/// In LeituraRetornoCobranca400 this is the credit date used for a settlement whose own
		/// credit-date field is 000000. Both collection readers also write it into the Resumo row.
		/// </summary>
		private DateTime _Data_Credito = new DateTime();
		private string _ErroValidacaoRetorno = string.Empty;
		/// <summary>
		/// File date read from a 02RETORNO header by Pega_Data_Credito. It is copied into
		/// _Data_Arquivo only while that field still holds the default DateTime.
		/// </summary>
		private DateTime _dataArquivo = new DateTime();
		/// <summary>
		/// Caller-supplied target for collection returns, set through odsBaixa. The readers add
		/// rows positionally to its tables transacao, Resumo, Titulos, Registros_Rejeitados,
		/// Baixas_Rejeitadas and Ocorrencias. Each table's column order must therefore match the
		/// object arrays built below, or Rows.Add fails or stores values in the wrong columns.
		/// </summary>
		private DataSet _odsBaixa = null;

		// Variaveis a serem utilizadas na geração de arquivos de remessa e ocorrencias no retorno
		private DataSet _odsRemessaCobranca = null;
		/// <summary>
		/// Text of the collection remittance being built. Gerar_Remessa_Cobranca creates it,
		/// HeaderCobranca, TransacaoCobranca and TraillerCobranca append lines, and the same
		/// instance is returned.
		/// </summary>
		private StringBuilder _oRemessaCobranca = null;
		/// <summary>
		/// Running record number of the collection remittance. The header takes 1, each non-exempt
		/// item takes the next number, and the trailer takes the last. TraillerCobranca subtracts 2
		/// from it to get the item count.
		/// </summary>
		private int _SequencialCobranca = 0;
		private int _idRemessa = 0;
		private DateTime _data_gravacao = new DateTime();
		/// <summary>
		/// Sum of Vr_titulo over the items written by TransacaoCobranca. TraillerCobranca writes it
		/// into the trailer, so it must be filled before the trailer is built.
		/// </summary>
		private decimal _total_titulos = 0;
		/// <summary>
		/// Header row (from the Headers table) of the remittance being built. Its agency, name,
		/// file number and Ocorrencia_Remessa fields are repeated in the header, in every item line
		/// and in the trailer.
		/// </summary>
		private DataRow _drCobranca = null;
		/// <summary>
		/// Per-occurrence-code count and value totals for one return read. Both readers replace it
		/// at the start, Totaliza_Transacoes fills it, and Gravar_Totais_Transacao turns it into
		/// Ocorrencias rows.
		/// </summary>
		private SortedList<string, TransacoesRetornoCobranca> _ResProc = null;
		#endregion
		#region Propriedades       
		public int Codigo_Banco { get { return _Codigo_Banco; } }
		public DateTime Data_Arquivo { get { return _Data_Arquivo; } set { _Data_Arquivo = value; } }
		public DateTime Data_Credito { get { return _Data_Credito; } set { _Data_Credito = value; } }
		/// <summary>
		/// LerRetornoCobranca, Pega_Data_Arquivo and Valida_Arq_Retorno only handle 400. With any
		/// other value they return the DataSet untouched, return null, or report a layout error, so
		/// this must be set before those calls.
		/// </summary>
		public int Tamanho_Linha { get { return _Tamanho_Linha; } set { _Tamanho_Linha = value; } }
		public string Nome_Banco { get { return _Nome_Banco; } }        
		public string ErroValidacaoRetorno => _ErroValidacaoRetorno;
		/// <summary>
		/// Must be assigned before either LerRetornoCobranca overload runs, because both read and
		/// fill this DataSet instead of creating one.
		/// </summary>
		public DataSet odsBaixa { set { _odsBaixa = value; } }

		public int Tipo_Arquivo_Retorno { get => _Tipo_Arquivo_Retorno; set => _Tipo_Arquivo_Retorno = value; }
		#endregion
		#region Construtor
		public Safra()
		{
			// Codigo_Banco is also written into each Resumo row as "code - name".
			_Codigo_Banco = 422;
			_Nome_Banco = "Banco Safra";
		}
		#endregion
		#region Remessa e retorno de Pagamento eletronico
		/// <summary>
		/// Checks only the first line, or the first two lines, to decide whether a statement can be
		/// reconciled. Returns false with a message for any other shape and leaves
		/// ErroValidacaoRetorno unchanged when the file passes.
		/// </summary>
		public bool ValidaArquivo_Conciliacao(Stream oArquivo)
		{
			try
			{
				// Rewinds so validation works even after the stream was read. The buffered
				// StreamReader then moves Position past the first line, so the caller must rewind
				// again before handing the stream to a reader method.
				oArquivo.Position = 0;

       StreamReader objReader = new StreamReader(oArquivo);
				string sLine = objReader.ReadLine();

				// 200-column layout: indexes 9–10 must hold 04 and the 15 characters from index
				// 11, trimmed, must read EXTRATO C/C.
				if (sLine.Length == 200)
				{
					if (sLine.Substring(9, 2).Trim() != "04" || sLine.Substring(11, 15).Trim() != "EXTRATO C/C")
					{
						_ErroValidacaoRetorno = "O arquivo informado não é válido para conciliação bancária";
						return false;
					}
				}
				else if (sLine.Length == 240)
				{
					// 240-column layout: the header record type at index 7 must be 0, and the next
					// line's index 8 must be E. LerArquivo_Conciliacao_240 enforces that same E on
					// every opening-balance record.
					if (sLine.Substring(7, 1).Trim() != "0")
					{
						_ErroValidacaoRetorno = "O arquivo informado não é válido para conciliação bancária";
						return false;
					}
					sLine = objReader.ReadLine();
					if (sLine.Substring(8,1).Trim() != "E")
					{
						_ErroValidacaoRetorno = "O arquivo informado não é válido para conciliação bancária";
						return false;
					}
				}
				else
				{
					// A first line of any other length, including an empty one, is rejected
					// without reading further.
					_ErroValidacaoRetorno = "O arquivo informado não é válido para conciliação bancária";
					return false;
				}
				return true;
			}
			catch (Exception ex)
			{
				// The exception is rethrown as a plain Exception carrying only the original
				// message, so callers cannot catch it by its original type.
				throw new Exception(ex.Message);
			}
		}
		/// <summary>
		/// Chooses the reader by the line length the caller passes, normally the first-line length
		/// that ValidaArquivo_Conciliacao accepted. Any value other than 200 or 240 throws "Layout
		/// não configurado".
		/// </summary>
		public DataSet LerArquivo_Conciliacao(Stream Arquivo, int Tam_Reg)
		{
			try
			{
				if (Tam_Reg == 200)
				{
					return LerArquivo_Conciliacao_200(Arquivo);
				}
				else if (Tam_Reg == 240)
				{
					return LerArquivo_Conciliacao_240(Arquivo);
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
		/// Builds a DataSet with a one-row "header" table (bank, file date, line length) and a
		/// "transacao" table with one row per opening balance, movement and closing balance. Both
		/// tables are added only after the whole stream has been read, so an exception yields no
		/// partial result.
		/// </summary>
		public DataSet LerArquivo_Conciliacao_200(Stream Arquivo)
		{
			StreamReader objReader = null;
			DataSet oDs;
			try
			{
				string sLine = string.Empty;
				string banco = string.Empty;

				string agencia = string.Empty;
				string conta_corrente = string.Empty;
				string nro_arquivo = string.Empty;
				string tipo_reg = string.Empty;
				string data = string.Empty;
				string valor = string.Empty;
				string sinal = string.Empty;
				string categoria = string.Empty;
				string codigo = string.Empty;
				string docto = string.Empty;
				string historico = string.Empty;
				string data_arquivo_s = string.Empty;
				string dac_conta = string.Empty;
				int tamanho = 0;

				oDs = new DataSet();

				DataTable odtHeader = new DataTable();
				odtHeader.TableName = "header";
				odtHeader.Columns.Add("BANCO");
				odtHeader.Columns.Add("DATA_ARQUIVO", Type.GetType("System.DateTime"));
				odtHeader.Columns.Add("TAMANHO");

				DataTable odtDetalhe = new DataTable();
				odtDetalhe.TableName = "transacao";
				odtDetalhe.Columns.Add("ID", Type.GetType("System.Int32"));

				// Rows are added with null in ID, so the table numbers them 1, 2, 3 in the order
				// the lines appear.
				odtDetalhe.Columns["ID"].AutoIncrement = true;
				odtDetalhe.Columns["ID"].AutoIncrementStep = 1;
				odtDetalhe.Columns["ID"].AutoIncrementSeed = 1;

				odtDetalhe.Columns.Add("BANCO");
				odtDetalhe.Columns.Add("AGENCIA");
				odtDetalhe.Columns.Add("DAC_AGENCIA");
				odtDetalhe.Columns.Add("CONTA_CORRENTE");
				odtDetalhe.Columns.Add("DAC_CONTA_CORRENTE");
				odtDetalhe.Columns.Add("NUMERO_ARQUIVO");
				odtDetalhe.Columns.Add("TIPO_REGISTRO");
				odtDetalhe.Columns.Add("DATA", Type.GetType("System.DateTime"));
				odtDetalhe.Columns.Add("VALOR", Type.GetType("System.Decimal"));

				odtDetalhe.Columns.Add("SINAL");
				odtDetalhe.Columns.Add("CATEGORIA");
				odtDetalhe.Columns.Add("CODIGO");
				odtDetalhe.Columns.Add("HISTORICO");
				odtDetalhe.Columns.Add("DOCTO");
				odtDetalhe.Columns.Add("SEQ_REGISTRO");

				objReader = new StreamReader(Arquivo);
				sLine = objReader.ReadLine();

				// The first line must be exactly 200 characters. An empty stream makes ReadLine
				// return null, and the Length call then fails inside the try.
				if (sLine.Length != 200)
				{
					throw new Exception("Tamanho do registro inválido (" + sLine.Length.ToString() + ")");
				}

				if (sLine.Substring(9, 2).Trim() != "04" || sLine.Substring(11, 15).Trim() != "EXTRATO C/C")
				{
					throw new Exception("O arquivo informado não é válido para conciliação bancária");
				}

				// The header row is added only when the record type at index 0 is 0. Otherwise the
				// header table stays empty and banco stays blank for every detail row.
				if (sLine.Substring(0, 1).Trim() == "0")
				{
					banco = sLine.Substring(76, 3).Trim();
					data_arquivo_s = sLine.Substring(94, 6).Trim();
					
					tamanho = sLine.Length;

					// Six-digit DDMMYY text becomes day/month/year with a 20 century. For example,
					// 150324 becomes "15/03/2024", and Convert.ToDateTime then parses it by the
					// current culture.
					DateTime data_arquivo = Convert.ToDateTime(data_arquivo_s.Substring(0, 2) + "/" +
						data_arquivo_s.Substring(2, 2) + "/20" + data_arquivo_s.Substring(4, 2));

					odtHeader.Rows.Add(new object[] { banco, data_arquivo, tamanho });
				}

				while (!objReader.EndOfStream)
				{
					sLine = objReader.ReadLine();

					// Only record-type 1 lines are detail lines; the trailer and any other types
					// are skipped. Each line must be at least 200 characters long, or Substring
					// throws.
					if (sLine.Substring(0, 1).Trim() == "1")
					{
						// 0-inicial 1-movimento 2-Final
						tipo_reg = sLine.Substring(41, 1).Trim(); 

						// Inicial
						if (tipo_reg == "0")
						{
							categoria = "";
							codigo = "";
							nro_arquivo = "";

							historico = "SALDO INICIAL";
							// Agency, account and document are read only from opening-balance
							// lines. Movement and closing lines that follow reuse these values
							// until the next opening balance.
							agencia = sLine.Substring(17, 4).Trim();
							conta_corrente = sLine.Substring(21, 7).Trim(); 
							docto = sLine.Substring(42, 5).Trim();
						}
						// Movimento
						else if (tipo_reg == "1")
						{
							// Movement lines carry category, code and a 25-character description
							// with single quotes replaced by spaces. nro_arquivo comes from the
							// nine characters at index 110.
							categoria = sLine.Substring(42, 3).Trim();
							codigo = sLine.Substring(45, 4).Trim();
							nro_arquivo = sLine.Substring(110, 9).Trim();
							historico = sLine.Substring(49, 25).Replace("'", " ").Trim();
						}
						// Final
						else if (tipo_reg == "2")
						{
							categoria = "";
							codigo = "";
							nro_arquivo = "";

							historico = "SALDO FINAL";
						}

						// Date, amount, sign and a trailing field are read at the same offsets for
						// all three record kinds.
						data = sLine.Substring(80, 6).Trim();
						valor = sLine.Substring(90, 14).Trim();
						sinal = sLine.Substring(104, 1).Trim();
						data_arquivo_s = sLine.Substring(194, 6).Trim();

						DateTime data_movimento = Convert.ToDateTime(data.Substring(0, 2) + "/" +
							data.Substring(2, 2) + "/20" + data.Substring(4, 2));

						// The amount is integer cents. For example, 00000000012345 parses to
						// 12345, which divided by 100 gives 123.45.
						decimal valor_movimento = Convert.ToDecimal(valor) / 100;

						// Only kinds 0, 1 and 2 produce rows. A line with another kind still has
						// its date and value parsed above, so a malformed one throws before being
						// skipped.
						if (tipo_reg == "0" || tipo_reg == "1" || tipo_reg == "2")
						{
							// Values bind to columns by position. docto therefore fills
							// NUMERO_ARQUIVO, nro_arquivo fills DOCTO, the trailing field from
							// index 194 fills SEQ_REGISTRO, and DAC_AGENCIA is empty.
							odtDetalhe.Rows.Add(new object[] { null, banco, agencia, "", conta_corrente,
				    dac_conta, docto, tipo_reg, data_movimento,
				    valor_movimento, sinal, categoria, codigo, historico, nro_arquivo, data_arquivo_s});

						}
					}
				}

				oDs.Tables.Add(odtHeader);
				oDs.Tables.Add(odtDetalhe);

				return oDs;
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
			finally
			{
				// Closing the StreamReader also closes the caller's stream, so it cannot be read
				// again afterwards. Clearing oDs has no effect on the DataSet already returned.
				objReader.Close();
				oDs = null;
			}
		}
		/// <summary>
		/// Reads the 240-column statement into the same two tables and column set as the 200-column
		/// reader. Record kinds are renumbered to the 200-column codes, and extra rows are added
		/// for non-zero blocked and limit balances on each closing record.
		/// </summary>
		public DataSet LerArquivo_Conciliacao_240(Stream Arquivo)
		{
			StreamReader objReader = null;
			DataSet oDs;
			try
			{
				string sLine = string.Empty;
				string banco        = string.Empty;
				string agencia      = string.Empty;
				string conta_corrente = string.Empty;
				string nro_arquivo  = string.Empty;
				string tipo_reg     = string.Empty;
				string data         = string.Empty;
				string valor        = string.Empty;
				string sinal        = string.Empty;
				string categoria    = string.Empty;
				string codigo       = string.Empty;
				string docto        = string.Empty;
				string historico    = string.Empty;
				string data_arquivo_s = string.Empty;
				string dac_conta    = string.Empty;
				string tipo_registro = string.Empty;
				string seq_registro = string.Empty;

				int tamanho = 0;
				int seq_Reg = 0;

				oDs = new DataSet();

				DataTable odtHeader = new DataTable();
				odtHeader.TableName = "header";
				odtHeader.Columns.Add("BANCO");
				odtHeader.Columns.Add("DATA_ARQUIVO", Type.GetType("System.DateTime"));
				odtHeader.Columns.Add("TAMANHO");

				DataTable odtDetalhe = new DataTable();
				odtDetalhe.TableName = "transacao";
				odtDetalhe.Columns.Add("ID", Type.GetType("System.Int32"));

				odtDetalhe.Columns["ID"].AutoIncrement = true;
				odtDetalhe.Columns["ID"].AutoIncrementStep = 1;
				odtDetalhe.Columns["ID"].AutoIncrementSeed = 1;

				odtDetalhe.Columns.Add("BANCO");
				odtDetalhe.Columns.Add("AGENCIA");
				odtDetalhe.Columns.Add("DAC_AGENCIA");
				odtDetalhe.Columns.Add("CONTA_CORRENTE");
				odtDetalhe.Columns.Add("DAC_CONTA_CORRENTE");
				odtDetalhe.Columns.Add("NUMERO_ARQUIVO");
				odtDetalhe.Columns.Add("TIPO_REGISTRO");
				odtDetalhe.Columns.Add("DATA", Type.GetType("System.DateTime"));
				odtDetalhe.Columns.Add("VALOR", Type.GetType("System.Decimal"));

				odtDetalhe.Columns.Add("SINAL");
				odtDetalhe.Columns.Add("CATEGORIA");
				odtDetalhe.Columns.Add("CODIGO");
				odtDetalhe.Columns.Add("HISTORICO");
				odtDetalhe.Columns.Add("DOCTO");
				odtDetalhe.Columns.Add("SEQ_REGISTRO");

				objReader = new StreamReader(Arquivo);
				sLine = objReader.ReadLine();

				// The first line must be exactly 240 characters long, otherwise the method throws
				// with the actual length in the message.
				if (sLine.Length != 240)
				{
					throw new Exception("Tamanho do registro inválido (" + sLine.Length.ToString() + ")");
				}

				// Header record (type 0 at index 7): the bank comes from indexes 0–2 and the file
				// date from DDMMYYYY at index 143. For example, 15032024 becomes "15/03/2024".
				if (sLine.Substring(7, 1).Trim() == "0")
				{
					banco = sLine.Substring(0, 3).Trim();
					data_arquivo_s = sLine.Substring(143, 8).Trim();

					tamanho = sLine.Length;

					DateTime data_arquivo = Convert.ToDateTime(data_arquivo_s.Substring(0, 2) + "/" +
						data_arquivo_s.Substring(2, 2) + "/" + data_arquivo_s.Substring(4,4));

					odtHeader.Rows.Add(new object[] { banco, data_arquivo, tamanho });
				}

				while (!objReader.EndOfStream)
				{
					sLine = objReader.ReadLine();

					// Record type at index 7: 1 is an opening balance, 3 is a movement and 5 is a
					// closing balance. Other types, such as file headers and trailers, are
					// ignored.
					tipo_reg = sLine.Substring(7, 1).Trim();
					// An opening-balance record whose index 8 is not E makes the whole read fail
					// instead of skipping the line.
					if (tipo_reg == "1" && sLine.Substring(8, 1).Trim() != "E")
					{
						throw new Exception("O arquivo informado não é válido para conciliação bancária");
					}
					if (tipo_reg == "1" || tipo_reg == "3" || tipo_reg == "5")
					{
						// 1-inicial 3-movimento 5-Final
						
						// Inicial
						if (tipo_reg == "1")
						{
							categoria = "";
							codigo = "";
							nro_arquivo = "";

							historico = "SALDO INICIAL";
							// Agency, a one-character field at index 57, account and account digit
							// come only from the opening record. They carry over to the movement
							// and closing rows until the next opening record.
							agencia = sLine.Substring(52, 5).Trim();
							tipo_registro = sLine.Substring(57, 1).Trim();
							conta_corrente = sLine.Substring(58, 12).Trim();
							dac_conta = sLine.Substring(70, 1).Trim();
							docto = sLine.Substring(173, 5).Trim();
						}
						// Movimento
						else if (tipo_reg == "3")
						{
							// Movement fields: category, code and a 25-character description with
							// quotes replaced by spaces.
							categoria = sLine.Substring(169, 3).Trim();
							codigo = sLine.Substring(172, 4).Trim();
							historico = sLine.Substring(176, 25).Replace("'", " ").Trim();
							// nro_arquivo is read only when index 235 is blank and the category is
							// 101. Otherwise it keeps the value from an earlier movement in the
							// same file.
							if (sLine.Substring(235, 1).Trim().Trim() == "" && categoria == "101" )
							{
								nro_arquivo = sLine.Substring(215, 6).Trim();
							}
						}
						// Final
						else if (tipo_reg == "5")
						{
							categoria = "";
							codigo = "";
							nro_arquivo = "";

							historico = "SALDO FINAL";
						}

						// Date (DDMMYYYY at index 142), amount in cents (14 digits at index 154)
						// and sign (index 168) are common to all three kinds.
						data = sLine.Substring(142, 8).Trim();
						valor = sLine.Substring(154, 14).Trim();
						sinal = sLine.Substring(168, 1).Trim();
						seq_Reg++;

						DateTime data_movimento = Convert.ToDateTime(data.Substring(0, 2) + "/" +
							data.Substring(2, 2) + "/" + data.Substring(4, 4));

						decimal valor_movimento = Convert.ToDecimal(valor) / 100;

						// Renumbering 1→0, 3→1 and 5→2 gives TIPO_REGISTRO the same codes the
						// 200-column reader produces, so consumers can treat both layouts alike.
						// After it, the check below always passes.
						if (tipo_reg == "1") tipo_reg = "0";
						else if (tipo_reg == "3") tipo_reg = "1";
						else tipo_reg = "2";

						if (tipo_reg == "0" || tipo_reg == "1" || tipo_reg == "2" )
						{
							// The character read from index 57 fills DAC_AGENCIA. SEQ_REGISTRO
							// receives seq_registro, which stays empty.
							odtDetalhe.Rows.Add(new object[] { null, banco, agencia, tipo_registro, conta_corrente,
				    dac_conta, docto, tipo_reg, data_movimento,
				    valor_movimento, sinal, categoria, codigo, historico, nro_arquivo, seq_registro});
						}
						// A closing record can add up to three more rows with TIPO_REGISTRO 5, 6
						// and 7, for the 14-digit cent amounts at indexes 92, 110 and 128. Each
						// has a null DATA and sign C and is added only when non-zero. For example,
						// 00000000050000 adds a 500.00 row.
						if (tipo_reg == "2")
						{
							Decimal vlr_block = Convert.ToDecimal(sLine.Substring(92, 14).Trim()) / 100;
							if (vlr_block != 0)
							{
								historico = "SALDO BLOQUEADO ACIMA 24 HORAS";
								odtDetalhe.Rows.Add(new object[] { null, banco, agencia, tipo_registro, conta_corrente,
					    dac_conta, docto, "5", null,
					    vlr_block, "C", "", "", historico, "", seq_registro});

							}

							Decimal vlr_limite = Convert.ToDecimal(sLine.Substring(110, 14).Trim()) / 100;
							if (vlr_limite != 0)
							{
								historico = "LIMITE DA CONTA";
								odtDetalhe.Rows.Add(new object[] { null, banco, agencia, tipo_registro, conta_corrente,
					    dac_conta, docto, "6", null,
					    vlr_limite, "C", "", "", historico, "", seq_registro});
							}

							
							Decimal vlr_block_24h = Convert.ToDecimal(sLine.Substring(128, 14).Trim()) / 100;
							if (vlr_block_24h != 0)
							{
								historico = "SALDO BLOQUEADO ATÉ 24 HORAS";
								odtDetalhe.Rows.Add(new object[] { null, banco, agencia, tipo_registro, conta_corrente,
					    dac_conta, docto, "7", null,
					    vlr_block_24h, "C", "", "", historico, "", seq_registro});
							}
						}
					}
				}

				oDs.Tables.Add(odtHeader);
				oDs.Tables.Add(odtDetalhe);

				return oDs;
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
			finally
			{
				// As in the 200-column reader, closing the reader also closes the caller's stream.
				objReader.Close();
				oDs = null;
			}
		}
		#endregion
		#region Remessa e retorno de Cobrança
		/// <summary>
		/// Parses the whole return text into the DataSet set through odsBaixa and returns it. Only
		/// Tamanho_Linha 400 is handled; any other value returns that DataSet without adding rows.
		/// </summary>
		public DataSet LerRetornoCobranca(StringBuilder oArquivo)
		{
			try
			{
				if (_Tamanho_Linha == 400) { LeituraRetornoCobranca400(oArquivo, ref _odsBaixa); }

				return _odsBaixa;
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
			finally
			{
				if (_odsBaixa != null) { _odsBaixa.Dispose(); }
			}
		}
		/// <summary>
		/// Works like LeituraRetornoCobranca400 but takes rows already split into named columns,
		/// whose amounts are in currency units and are not divided by 100. Results go into the
		/// DataSet set through odsBaixa, and the per-code totals are rebuilt for this call.
		/// </summary>
		public DataSet LerRetornoCobranca(DataRow[] odrRetorno)
		{
			string tipo_registro = string.Empty;
			string carteira = string.Empty;
			string sUsodaEmpresa = string.Empty;
			string nosso_nro = string.Empty;
			string Nro_da_conta = string.Empty;
			decimal valor_titulo = 0, valor_tarifa = 0, valortot = 0, VrDesconto = 0, VrAbatimento = 0, VrJuros = 0;
			DateTime data_pagto;
			DateTime data_credito;
			string descr_ocorrencia = string.Empty;

			int tipo_operacao = 0;
			int qRegistros = 0;
			int qLiquidados = 0;
			int nroLinha = 0;
			int rejeitados = 0;
			int documento_int = 0;
			Decimal vlr_liquidado = 0;
			Decimal vlr_registrado = 0;
			decimal vlr_total = 0;

			// Ocorrências do sacado
			DataTable odtBaixa = _odsBaixa.Tables["transacao"];
			DataTable odtResumo = _odsBaixa.Tables["Resumo"];
			DataTable odtTitulos = _odsBaixa.Tables["Titulos"];
      DataTable odtRejeitados = _odsBaixa.Tables["Registros_Rejeitados"];

			_ResProc = new SortedList<string, TransacoesRetornoCobranca>();

			try
			{
				foreach (var odrRet in odrRetorno)
				{
					// nroLinha counts every input row, whatever its code, and becomes the Resumo
					// record count.
					++nroLinha;

					documento_int = 0;

					valortot = 0;
					VrDesconto = 0;
					VrAbatimento = 0;
					VrJuros = 0;
					valor_titulo = 0;
					valor_tarifa = 0;

					tipo_registro = odrRet["identificacao"].ToString();
					// A value that fails to parse leaves 0, so a blank or malformed amount counts
					// as zero instead of stopping the read.
					Decimal.TryParse(odrRet["valor_titulo"].ToString(), out valor_titulo);
					Decimal.TryParse(odrRet["valor_tarifa"].ToString(), out valor_tarifa);
					carteira = odrRet["nr_carteira"].ToString().Trim();
					// Wallet 2 is treated as 1. Wallet 6 gets operation 3 and every other wallet
					// gets 52, and that value is stored in the Titulos and transacao rows.
					if (carteira == "2") carteira = "1";

					if (carteira == "6")
					{
						tipo_operacao = 3;
					}
					else
					{
						tipo_operacao = 52;
					}

					sUsodaEmpresa = odrRet["uso_empresa"].ToString().Trim();
					// The document number comes from the last nine characters of uso_empresa,
					// skipping the first of them. For example, uso_empresa "AB123456789" gives
					// "123456789", then "23456789", then 23456789. Shorter values leave the
					// document number at 0.
					if (sUsodaEmpresa.Length >= 9)
					{
						sUsodaEmpresa = sUsodaEmpresa.Substring(sUsodaEmpresa.Length - 9, 9);
						Int32.TryParse(sUsodaEmpresa.Substring(1, 8), out documento_int);
					}

					// Tariffs are summed for every row, whatever its occurrence code, and become
					// the Resumo total.
					vlr_total += valor_tarifa;
					// Aceite
					if (tipo_registro == "02")
					{
						// Code 02 counts as registered and adds the title value. A Titulos row is
						// written only when a document number was parsed, and it carries the
						// nr_boleto value instead of uso_empresa.
						qRegistros++;
						vlr_registrado += valor_titulo;

            sUsodaEmpresa = odrRet["nr_boleto"].ToString();
            if (documento_int != 0)
            {
              sUsodaEmpresa = odrRet["nr_boleto"].ToString();
              odtTitulos.Rows.Add(new object[] {null, documento_int, sUsodaEmpresa, tipo_operacao });
            }
          }
					// Recusados
					else if (tipo_registro == "03")
					{
						// Code 03 is a rejection, described from the three-digit reason in motivo1
						// through Ocorrencias_Registro.
						rejeitados++;
						nosso_nro = odrRet["motivo1"].ToString();
						descr_ocorrencia = Ocorrencias_Registro(nosso_nro);
						odtRejeitados.Rows.Add(new object[] { null, documento_int,
							"Cobrança - Rejeições ( Entrada da cobrança rejeitada )",
							descr_ocorrencia });
					}
					// Liquidados
					else if (tipo_registro == "06")
					{
						// Code 06 is a settlement. Its values are parsed again here, and each
						// missing or malformed one becomes 0.
						Decimal.TryParse(odrRet["valor_titulo"].ToString(), out valor_titulo);
						Decimal.TryParse(odrRet["valor_Desconto"].ToString(), out VrDesconto);
						Decimal.TryParse(odrRet["valor_abatimento"].ToString(), out VrAbatimento);
						Decimal.TryParse(odrRet["Valor_Juros"].ToString(), out VrJuros);

						data_pagto = System.Convert.ToDateTime(odrRet["data_pagamento"]);
						data_credito = System.Convert.ToDateTime(odrRet["data_credito"]);

						// The account number is the trimmed account followed by its check digit
						// with no separator.
						Nro_da_conta = odrRet["conta"].ToString().Trim() +
							odrRet["conta_digito"].ToString();


						// The 14 values follow the transacao table's column order; the nulls are
						// left for the table or the caller to fill.
						odtBaixa.Rows.Add(new object[] { null, null, tipo_operacao, sUsodaEmpresa,
              documento_int, valor_titulo, VrDesconto, VrAbatimento, VrJuros,
	    valor_tarifa, data_pagto, data_credito, Nro_da_conta, null});
						qLiquidados++;
						// The settled amount is title plus interest minus discount and abatement.
						// For example, 100 + 2 − 5 − 0 = 97.
						vlr_liquidado += ((valor_titulo + VrJuros) - VrDesconto - VrAbatimento);
					}

					// Per-code totals use the settled amount for 06 and the title value for every
					// other code, including codes counted nowhere else.
					if (tipo_registro == "06")
					{
						valortot = (valor_titulo + VrJuros) - VrDesconto - VrAbatimento;
					}
					else
					{
						valortot = valor_titulo;
					}

					Totaliza_Transacoes(tipo_registro, valortot);
				}

				// One Resumo row per read. The row count here is the number of input rows, whereas
				// the 400-column reader counts detail lines.
				odtResumo.Rows.Add(new object[] { null, null, _Data_Arquivo, _Data_Credito, nroLinha, qRegistros, 
					vlr_registrado, qLiquidados, vlr_liquidado, rejeitados, vlr_total, 
					_Codigo_Banco.ToString() + " - " + Nome_Banco, null, null, null});
				// Converts the totals gathered by Totaliza_Transacoes into Ocorrencias rows. It
				// must run after the loop, because the totals are complete only then.
				Gravar_Totais_Transacao(ref _odsBaixa);
				return _odsBaixa;
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}
		/// <summary>
		/// Walks the 400-column return line by line and counts detail records by occurrence code
		/// (index 108). It adds titles for 02, rejections for 03 and settlements for 06, 07, 15 and
		/// 41, then writes one Resumo row and the per-code totals. Amounts in the file are integer
		/// cents and are divided by 100 as they are stored.
		/// </summary>
		private void LeituraRetornoCobranca400(StringBuilder oArquivo, ref DataSet oDs)
		{
			string tipo_registro = string.Empty;
			string observacao = string.Empty;
			string carteira = string.Empty;
			string sUsodaEmpresa = string.Empty;
			string nosso_nro = string.Empty;
			string Nro_da_conta = string.Empty;
			string descr_ocorrencia;
			Decimal valortot = 0, vlr_titulo = 0, vlr_tarifa = 0, vlr_total = 0, VrDesconto = 0, VrAbatimento = 0, vlr_pago = 0, VrJuros = 0;

			DateTime data_pagto = new DateTime();
			DateTime data_credito = new DateTime();

			int tipo_operacao = 0;
			int qTitulos = 0;
			int qRegistros = 0;
			int qLiquidados = 0;
			int nroLinha = 0;
			int rejeitados = 0;
			int documento_int = 0;
			Decimal vlr_liquidado = 0;
			Decimal vlr_registrado = 0;

			// Ocorrências do sacado
			DataTable odtBaixa = oDs.Tables["transacao"];
			DataTable odtResumo = oDs.Tables["Resumo"];
			DataTable odtRejeitados = oDs.Tables["Registros_Rejeitados"];
			DataTable odtTitulos = oDs.Tables["Titulos"];
			StringReader strReader = new StringReader(oArquivo.ToString());

			_ResProc = new SortedList<string, TransacoesRetornoCobranca>();

			try
			{
				// Each line read is held in tipo_registro, so every Substring below reads from the
				// current line.
				while ((tipo_registro = strReader.ReadLine()) != null)
				{
					nroLinha++;
					// The first line shorter than 400 characters ends the whole read, not just
					// that line. Records after a blank or short line are therefore never
					// processed, though the Resumo row is still written.
					if (tipo_registro.Length < 400)
					{
						break;
					}

					// Only detail lines (type 1 at index 0) are processed; header and trailer
					// lines are passed over.
					if (tipo_registro.Substring(0, 1) == "1")
					{
						qTitulos++;
						documento_int = 0;

						VrDesconto = 0;
						VrAbatimento = 0;
						VrJuros = 0;
						vlr_tarifa = 0;
						vlr_titulo = 0;
						vlr_pago = 0;

						observacao = tipo_registro.Substring(108, 2);
						// The 13-digit title, tariff and paid amounts are in cents, and each one
						// that fails to parse stays 0. For example, 0000000015000 becomes 15000
						// here and 150.00 once divided by 100.
						Decimal.TryParse(tipo_registro.Substring(152, 13), out vlr_titulo);
						Decimal.TryParse(tipo_registro.Substring(175, 13), out vlr_tarifa);
						Decimal.TryParse(tipo_registro.Substring(253, 13), out vlr_pago);

						carteira = tipo_registro.Substring(107, 1);

						if (carteira == "6")
						{
							tipo_operacao = 3;
						}
						else
						{
							tipo_operacao = 52;
						}

						// The tariff of every detail line adds to the Resumo total, whatever the
						// occurrence.
						vlr_total += (vlr_tarifa / 100);

						//Nota de débito - Aceite
						if (observacao == "02")
						{
							// Code 02: the document number is taken from indexes 54–61 and, when
							// that is not numeric, from indexes 116–125. A Titulos row is then
							// added with the nine characters at index 62.
							qRegistros++;
							vlr_registrado += (vlr_titulo / 100);
							sUsodaEmpresa = tipo_registro.Substring(62, 9);
							if (!Int32.TryParse(tipo_registro.Substring(54, 8), out documento_int))
							{
								Int32.TryParse(tipo_registro.Substring(116, 10), out documento_int);
							}
							odtTitulos.Rows.Add(new object[] {null, documento_int, sUsodaEmpresa, tipo_operacao });
						}
						// Recusados
						else if (observacao == "03")
						{
							rejeitados++;
							nosso_nro = tipo_registro.Substring(104, 3);
							descr_ocorrencia = Ocorrencias_Registro(nosso_nro);
							// Code 03 uses the same document-number fallback and describes the
							// rejection from the three-digit reason at index 104.
							if (!Int32.TryParse(tipo_registro.Substring(54, 8), out documento_int))
							{
								Int32.TryParse(tipo_registro.Substring(116, 10), out documento_int);
							}
							odtRejeitados.Rows.Add(new object[] { null, documento_int,
								"Cobrança - Rejeições ( Entrada da cobrança rejeitada )",
								descr_ocorrencia});
						}
						// Baixa - Liquidado
            else if (observacao == "06" || observacao == "07" || observacao == "15" || observacao == "41")
            {
							// Settlement codes. Wallets 1 and 2 take the company reference from
							// index 62 and other wallets from index 45. The document number here
							// comes only from indexes 54–61.
							if (carteira == "2") carteira = "1";
							if (carteira == "1")
							{
								sUsodaEmpresa = tipo_registro.Substring(62, 9);
							}
							else
							{
								sUsodaEmpresa = tipo_registro.Substring(45, 9);
							}

							Int32.TryParse(tipo_registro.Substring(54, 8), out documento_int);

							// A credit date of 000000 falls back to the Data_Credito property.
							// Otherwise the DDMMYY text becomes a 20yy date, for example 050424 →
							// "05/04/2024".
							if (tipo_registro.Substring(295, 6) != "000000")
							{
								data_credito = Convert.ToDateTime(tipo_registro.Substring(295, 2) + "/" +
										tipo_registro.Substring(297, 2) + "/20" + tipo_registro.Substring(299, 2));
								
							}
							else
							{
								data_credito = Data_Credito;
							}

							data_pagto = System.Convert.ToDateTime(tipo_registro.Substring(110, 2) + "/" +
								tipo_registro.Substring(112, 2) + "/20" + tipo_registro.Substring(114, 2));

							Decimal.TryParse(tipo_registro.Substring(227, 13), out VrAbatimento);
									Decimal.TryParse(tipo_registro.Substring(240, 13), out VrDesconto);
									Decimal.TryParse(tipo_registro.Substring(266, 13), out VrJuros);

							Nro_da_conta = tipo_registro.Substring(22, 9);

							// A transacao row is written only when the paid amount is non-zero.
							// The settled count and total are updated either way.
							if (vlr_pago != 0)
							{

								odtBaixa.Rows.Add(new object[] { null, null, tipo_operacao, sUsodaEmpresa,
                  documento_int, vlr_titulo/ 100, VrDesconto/ 100, VrAbatimento/ 100, VrJuros/ 100,
									vlr_tarifa / 100, data_pagto, data_credito, Nro_da_conta, null});

							}
							qLiquidados++;
							vlr_liquidado += vlr_pago / 100;

						}

						// Recibo /lote
						if (observacao != "03")
						{
							// Every detail line except 03, including 02 entries and settlements,
							// adds a Baixas_Rejeitadas row labelled with its occurrence code.
							Baixa_Rejeitada_Recibos(documento_int, observacao);
						}

						// For settlements the per-code total is (title + interest − discount −
						// abatement) / 100. For example, (15000 + 200 − 500 − 0) / 100 = 147.00.
						// Other codes add the title value alone.
						if (observacao == "06" || observacao == "07" || observacao == "15" || observacao == "41")
            {
							valortot = ((vlr_titulo + VrJuros) - VrDesconto - VrAbatimento)/100;
            }
            else
            {
              valortot = vlr_titulo / 100;
            }

							Totaliza_Transacoes(observacao, valortot);
					}
				}

				// Resumo
				odtResumo.Rows.Add(new object[] { null, null, _Data_Arquivo, _Data_Credito, qTitulos, qRegistros,
					vlr_registrado, qLiquidados, vlr_liquidado, rejeitados, vlr_total, 
					_Codigo_Banco.ToString() + " - " + Nome_Banco , null, null, null});

				// Writes into _odsBaixa. Its one caller here passes that same DataSet as oDs, so
				// the totals land beside the other rows.
				Gravar_Totais_Transacao(ref _odsBaixa);
				return;
			}
			catch (Exception ex)
			{
				// The message gives the number of lines read so far, which points to the line that
				// failed.
				throw new Exception(ex.Message + " Linhas Processadas : " +
			nroLinha.ToString());
			}
			finally
			{
				strReader.Close();
			}
		}
		/// <summary>
		/// Groups occurrences by code. The first occurrence creates an entry with count 1 and value
		/// vr; later ones increment the count and add vr to the entry taken from the list.
		/// </summary>
		private void Totaliza_Transacoes(string Ocorrencia, decimal vr)
		{
			TransacoesRetornoCobranca resumoOcorrencia = null;

			if (_ResProc.ContainsKey(Ocorrencia))
			{
				resumoOcorrencia = _ResProc[Ocorrencia];
				resumoOcorrencia.Qtde = resumoOcorrencia.Qtde + 1;
				resumoOcorrencia.Valor = resumoOcorrencia.Valor + vr;
			}
			else
			{
				_ResProc.Add(Ocorrencia, new TransacoesRetornoCobranca(1, vr));
			}
		}
		/// <summary>
		/// Adds one Baixas_Rejeitadas row for a document and occurrence code. A code found in
		/// OcorrenciasProcessamento is shown as "code - description" (06 → "06 - LIQUIDAÇÃO
		/// NORMAL"); an unlisted one, such as 07, is shown as the code alone.
		/// </summary>
		private void Baixa_Rejeitada_Recibos(int Recibo, string Cod_Rejeicao)
		{
			Dictionary<string, string> Ocorrencias = OcorrenciasProcessamento();
			string Ocorrencia = string.Empty;
			if (Ocorrencias.TryGetValue(Cod_Rejeicao, out Ocorrencia))
			{
				Ocorrencia = Cod_Rejeicao + " - " + Ocorrencia;
			}
			else
			{
				Ocorrencia = Cod_Rejeicao;
			}

			_odsBaixa.Tables["Baixas_Rejeitadas"].Rows.Add(new object[] {
				null ,Recibo, "DIVERSOS", Ocorrencia });
		}
		/// <summary>
		/// Adds one Ocorrencias row per code gathered in _ResProc, in the list's sorted key order.
		/// A code missing from OcorrenciasProcessamento gets an empty description.
		/// </summary>
		private void Gravar_Totais_Transacao(ref DataSet oDs)
		{
			Dictionary<string, string> Ocorrencias = OcorrenciasProcessamento();
			string Cod_Ocorrencia = string.Empty;
			string Descr_Ocorrencia = string.Empty;
      int Qtde = 0;
			decimal Valor = 0;

			foreach (KeyValuePair<string, TransacoesRetornoCobranca> pair in _ResProc)
			{
				Cod_Ocorrencia = pair.Key;
				if (Ocorrencias.ContainsKey(Cod_Ocorrencia))
				{
					Descr_Ocorrencia = Ocorrencias[Cod_Ocorrencia];
				}
				else
				{
					Descr_Ocorrencia = string.Empty;
				}

				Qtde = pair.Value.Qtde;
				Valor = pair.Value.Valor;
        oDs.Tables["Ocorrencias"].Rows.Add(new object[] { Cod_Ocorrencia, Descr_Ocorrencia, Qtde, Valor });
			}
		}
		/// <summary>
		/// Finds the credit date of a 400-column collection return. It returns the credit date of
		/// the first 06 or 41 detail line and otherwise falls back to the file date. It rewinds the
		/// stream before reading but leaves it positioned wherever the reader stopped.
		/// </summary>
		public DateTime? Pega_Data_Credito(Stream oArquivo)
		{
			DateTime? Data_Credito = null;
			oArquivo.Position = 0;
			StreamReader oReader = new StreamReader(oArquivo);

			string sLine = oReader.ReadLine();
			if (sLine.Substring(0, 9) == "02RETORNO")
			{
				if (sLine.Substring(94, 6) != "")
				{
					// This header date keeps its two-digit year with no 20 prefix, so
					// Convert.ToDateTime picks the century by the culture calendar's
					// two-digit-year rule.
					_dataArquivo = Convert.ToDateTime(sLine.Substring(94, 2) + "/" +
						 sLine.Substring(96, 2) + "/" + sLine.Substring(98, 2));
				}
			}

			while (!oReader.EndOfStream)
			{
				sLine = oReader.ReadLine();
				// The loop stops once the line just read is the last one, so the final line,
				// normally the trailer, is never examined.
				if (oReader.EndOfStream)
				{
					break;
				}

				// The DDMMYY credit date at index 295 of the first 06 or 41 line is returned at
				// once, without reading further. For example, 100424 → "10/04/2024".
				if (sLine.Substring(108, 2) == "06" || sLine.Substring(108, 2) == "41" )
				{
					Data_Credito = Convert.ToDateTime(sLine.Substring(295, 2) + "/" +
						sLine.Substring(297, 2) + "/20" +
						sLine.Substring(299, 2));
					return Data_Credito;
				}

				if (sLine.Substring(0, 9) == "02RETORNO")
				{
					if (sLine.Substring(94, 6) != "")
					{
						_dataArquivo = Convert.ToDateTime(sLine.Substring(94, 2) + "/" +
							 sLine.Substring(96, 2) + "/" + sLine.Substring(98, 2));
					}
				}
			}
			// When no settlement line supplied a date, the header date replaces _Data_Arquivo only
			// if that is still the default 01/01/0001, so a date the caller set is kept.
			if (!Data_Credito.HasValue)
			{
				if (_Data_Arquivo.ToString("dd/MM/yyyy") == "01/01/0001")
				{
					_Data_Arquivo = _dataArquivo;
				}
			}

			if (!Data_Credito.HasValue)
			{
				Data_Credito = _Data_Arquivo;
			}

			return Data_Credito;
		}
		/// <summary>
		/// For 400-column files, reads the DDMMYY header date at index 94 as a 20yy date, for
		/// example 150324 → 15/03/2024. Any other Tamanho_Linha returns null without reading the
		/// line.
		/// </summary>
		public DateTime? Pega_Data_Arquivo(string linha)
		{
			DateTime? Data_Arquivo = null;

			if (_Tamanho_Linha == 400)
			{
				Data_Arquivo = Convert.ToDateTime(
						linha.Substring(94, 2) + "/" +
						linha.Substring(96, 2) + "/20" +
						linha.Substring(98, 2));
			}

			return Data_Arquivo;
		}
		/// <summary>
		/// Tamanho_Linha must already be 400. Any other value is reported as an unsupported layout
		/// before the content is checked. The reader is not disposed, so the stream stays open, but
		/// its Position ends past the first line.
		/// </summary>
		public bool Valida_Arq_Retorno(Stream oArquivo)
		{
			try
			{
				oArquivo.Position = 0;
				string linha1 = new StreamReader(oArquivo).ReadLine();

				if (_Tamanho_Linha == 400)
				{
					// Indexes 2–8 must read RETORNO and indexes 9–10 must read 01; indexes 0–1 are
					// not checked.
					if (linha1.Substring(2, 7) != "RETORNO" ||
						linha1.Substring(9, 2) != "01")
					{
						_ErroValidacaoRetorno = "O arquivo informado não é do tipo retorno de cobrança";
						return false;
					}
				}
				else if (_Tamanho_Linha != 400)
				{
					_ErroValidacaoRetorno = "O arquivo informado não corresponde ao layout de 400 posições implementado";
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
		/// Occurrence code → description table used by Baixa_Rejeitada_Recibos and
		/// Gravar_Totais_Transacao. A new dictionary is built on every call, so one caller's
		/// changes never reach another.
		/// </summary>
		public Dictionary<string, string> OcorrenciasProcessamento()
		{
			Dictionary<string, string> Ocorrencias = new Dictionary<string, string>()
			{
				{ "02", "ENTRADA CONFIRMADA" },
				{ "03", "ENTRADA REJEITADA" },
				{ "04", "TRANSFERÊNCIA DE CARTEIRA (ENTRADA)" },
				{ "05", "TRANSFERÊNCIA DE CARTEIRA (BAIXA)" },
				{ "06", "LIQUIDAÇÃO NORMAL" },
				{ "09", "BAIXADO AUTOMATICAMENTE" },
				{ "10", "BAIXADO CONFORME INSTRUÇÕES" },
				{ "11", "TÍTULOS EM SER (PARA ARQUIVO MENSAL)" },
				{ "12", "ABATIMENTO CONCEDIDO" },
				{ "13", "ABATIMENTO CANCELADO" },
				{ "14", "VENCIMENTO ALTERADO" },
				{ "15", "LIQUIDAÇÃO EM CARTÓRIO" },
				{ "19", "CONFIRMAÇÃO DE INSTRUÇÃO DE PROTESTO" },
				{ "20", "CONFIRMAÇÃO DE SUSTAR PROTESTO" },
				{ "21", "TRANSFERÊNCIA DE BENEFICIÁRIO" },
				{ "23", "TÍTULO ENVIADO A CARTORIO" },
				{ "40", "BAIXA DE TÍTULO PROTESTADO" },
				{ "41", "LIQUIDAÇÃO DE TÍTULO BAIXADO" },
				{ "42", "TÍTULO RETIRADO DO CARTÓRIO" },
				{ "43", "DESPESA DE CARTÓRIO" },
				{ "44", "ACEITE DO TÍTULO DDA PELO PAGADOR" },
				{ "45", "NÃO ACEITE DO TÍTULO DDA PELO PAGADOR" },
				{ "51", "VALOR DO TÍTULO ALTERADO" },
				{ "52", "ACERTO DE DATA DE EMISSÃO" },
				{ "53", "ACERTO DE COD ESPÉCIE DOCTO" },
				{ "54", "ALTERAÇÃO DE SEU NÚMERO" },
				{ "56", "INSTRUÇÃO NEGATIVAÇÃO ACEITA" },
				{ "57", "INSTRUÇÃO BAIXA DE NEGATIVAÇÃO ACEITA" },
				{ "58", "INSTRUÇÃO NÃO NEGATIVAR ACEITA" }
			};

			return Ocorrencias;
		}
		/// <summary>
		/// Turns a three-digit rejection reason into "code - description", for example 015 → "015 -
		/// CEP ZERADO".
		/// </summary>
		private string Ocorrencias_Registro(string Motivo)
		{
			if (Motivo == "001") { return Motivo + " - MOEDA INVÁLIDA"; }
			else if (Motivo == "002") { return Motivo + " - MOEDA INVÁLIDA PARA CARTEIRA"; }
			else if (Motivo == "003") { return Motivo + " - CARTEIRA três INVÁLIDA PARA TIPO DE MOEDA"; }
			else if (Motivo == "004") { return Motivo + " - TIPO DE IOF. INVÁLIDO PARA COBRANÇA DE SEGUROS"; }
			else if (Motivo == "005") { return Motivo + " - TIPO DE IOF. INVÁLIDO PARA VALOR DE IOF (SEGUROS)"; }
			else if (Motivo == "006") { return Motivo + " - VALOR DE IOF INVÁLIDO (SEGUROS)"; }
			else if (Motivo == "007") { return Motivo + " - CEP NÃO CORRESPONDE UF"; }
			else if (Motivo == "008") { return Motivo + " - VALOR JUROS AO DIA MAIOR QUE 5% DO VALOR DO TÍTULO"; }
			else if (Motivo == "010") { return Motivo + " - SEU NUMERO - NÃO NUMÉRICO PARA CHEQUE"; }
			else if (Motivo == "009") { return Motivo + " - USO EXCLUSIVO NÃO NUMÉRICO PARA COBRANCA EXPRESS"; }
			else if (Motivo == "011") { return Motivo + " - NOSSO NÚMERO FORA DA FAIXA"; }
			else if (Motivo == "012") { return Motivo + " - CEP DE CIDADE INEXISTENTE"; }
			else if (Motivo == "013") { return Motivo + " - CEP FORA DE FAIXA DA CIDADE"; }
			else if (Motivo == "014") { return Motivo + " - UF INVALIDO PARA CEP DA CIDADE"; }
			else if (Motivo == "015") { return Motivo + " - CEP ZERADO"; }
			else if (Motivo == "016") { return Motivo + " - CEP NÃO CONSTA NA TABELA SAFRA"; }
			else if (Motivo == "017") { return Motivo + " - CEP NÃO CONSTA TABELA BCO. CORRESPONDENTE"; }
			else if (Motivo == "018") { return Motivo + " - DADOS DO CHEQUE NÃO NUMÉRICO"; }
			else if (Motivo == "019") { return Motivo + " - PROTESTO IMPRATICÁVEL"; }
			else if (Motivo == "020") { return Motivo + " - PRIMEIRA INSTRUÇÃO DE COBRANÇA INVALIDA"; }
			else if (Motivo == "021") { return Motivo + " - SEGUNDA INSTRUÇÃO DE COBRANÇA INVÁLIDA"; }
			else if (Motivo == "022") { return Motivo + " - SEGUNDA INSTR. (10) E TERCEIRA INSTR. INVALIDA"; }
			else if (Motivo == "023") { return Motivo + " - TERCEIRA INSTRUÇÃO DE COBRANÇA INVÁLIDA"; }
			else if (Motivo == "024") { return Motivo + " - DIGITO VERIFICADOR C1 INVÁLIDO"; }
			else if (Motivo == "025") { return Motivo + " - DIGITO VERIFICADOR C2 INVÁLIDO"; }
			else if (Motivo == "026") { return Motivo + " - CÓDIGO DE OPERAÇÃO/OCORRÊNCIA INVÁLIDO"; }
			else if (Motivo == "027") { return Motivo + " - OPERAÇÃO INVÁLIDA PARA O CLIENTE"; }
			else if (Motivo == "028") { return Motivo + " - NOSSO NÚMERO NÃO NUMÉRICO OU ZERADO"; }
			else if (Motivo == "029") { return Motivo + " - NOSSO NÚMERO COM DÍGITO DE CONTROLE ERRADO"; }
			else if (Motivo == "030") { return Motivo + " - VALOR DO ABATIMENTO NÃO NUMÉRICO OU ZERADO"; }
			else if (Motivo == "031") { return Motivo + " - SEU NÚMERO EM BRANCO"; }
			else if (Motivo == "032") { return Motivo + " - CÓDIGO DA CARTEIRA INVÁLIDO"; }
			else if (Motivo == "033") { return Motivo + " - DIGITO VERIFICADOR C3 INVÁLIDO"; }
			else if (Motivo == "034") { return Motivo + " - CÓDIGO DO TÍTULO INVÁLIDO"; }
			else if (Motivo == "035") { return Motivo + " - DATA DE MOVIMENTO INVÁLIDA"; }
			else if (Motivo == "036") { return Motivo + " - DATA DE EMISSÃO INVÁLIDA"; }
			else if (Motivo == "037") { return Motivo + " - DATA DE VENCIMENTO INVÁLIDA"; }
			else if (Motivo == "038") { return Motivo + " - DEPOSITÁRIA INVÁLIDA"; }
			else if (Motivo == "039") { return Motivo + " - DEPOSITÁRIA INVÁLIDA PARA O CLIENTE"; }
			else if (Motivo == "040") { return Motivo + " - DEPOSITÁRIA NÃO CADASTRADA NO BANCO"; }
			else if (Motivo == "041") { return Motivo + " - CÓDIGO DE ACEITE INVÁLIDO"; }
			else if (Motivo == "042") { return Motivo + " - ESPÉCIE DE TÍTULO INVÁLIDO"; }
			else if (Motivo == "043") { return Motivo + " - INSTRUÇÃO DE COBRANÇA INVÁLIDA"; }
			else if (Motivo == "044") { return Motivo + " - VALOR DO TÍTULO NÃO NUMÉRICO OU ZERADO"; }
			else if (Motivo == "045") { return Motivo + " - DATA DE OPERAÇÃO INVALIDA"; }
			else if (Motivo == "046") { return Motivo + " - VALOR DE JUROS NÃO NUMÉRICO OU ZERADO"; }
			else if (Motivo == "047") { return Motivo + " - DATA LIMITE PARA DESCONTO INVÁLIDA"; }
			else if (Motivo == "048") { return Motivo + " - VALOR DO DESCONTO INVÁLIDO"; }
			else if (Motivo == "049") { return Motivo + " - VALOR IOF. NÃO NUMÉRICO OU ZERADO (SEGUROS)"; }
			else if (Motivo == "050") { return Motivo + " - ABATIMENTO COM VALOR PARA OPERAÇÃO 01 (Entrada de Título)"; }
			else if (Motivo == "051") { return Motivo + " - CÓDIGO DE INSCRIÇÃO DO SACADO INVÁLIDO"; }
			else if (Motivo == "052") { return Motivo + " - CÓDIGO DE INSCRIÇÃO / NÚMERO DE INSCRIÇÃO DO SACADO INVÁLIDO"; }
			else if (Motivo == "053") { return Motivo + " - NÚMERO DE INSCRIÇÃO DO SACADO NÃO NUMÉRICO OU DÍGITO ERRADO"; }
			else if (Motivo == "054") { return Motivo + " - NOME DO SACADO EM BRANCO"; }
			else if (Motivo == "055") { return Motivo + " - ENDEREÇO DO SACADO EM BRANCO"; }
			else if (Motivo == "056") { return Motivo + " - CLIENTE NÃO RECADASTRADO"; }
			else if (Motivo == "057") { return Motivo + " - CLIENTE BLOQUEADO"; }
			else if (Motivo == "058") { return Motivo + " - PROCESSO DE CARTÓRIO INVÁLIDO"; }
			else if (Motivo == "059") { return Motivo + " - ESTADO DO SACADO INVÁLIDO"; }
			else if (Motivo == "060") { return Motivo + " - CEP / ENDEREÇO DIVERGEM DO CORREIO"; }
			else if (Motivo == "061") { return Motivo + " - INSTRUÇÃO AGENDADA PARA AGÊNCIA"; }
			else if (Motivo == "062") { return Motivo + " - OPERAÇÃO INVÁLIDA PARA A CARTEIRA"; }
			else if (Motivo == "063") { return Motivo + " - Carteira inválida para Cobrança Direta"; }
			else if (Motivo == "064") { return Motivo + " - TÍTULO INEXISTENTE (TFC)"; }
			else if (Motivo == "065") { return Motivo + " - OPERAÇÃO / Título JÁ EXISTENTE"; }
			else if (Motivo == "066") { return Motivo + " - TÍTULO JÁ EXISTE (TFC)"; }
			else if (Motivo == "067") { return Motivo + " - DATA DE VENCIMENTO INVÁLIDA PARA PROTESTO"; }
			else if (Motivo == "068") { return Motivo + " - CEP DO SACADO NÃO CONSTA NA TABELA"; }
			else if (Motivo == "069") { return Motivo + " - PRAÇA NÃO ATENDIDA PELO SERVIÇO CARTÓRIO"; }
			else if (Motivo == "070") { return Motivo + " - AGÊNCIA INVÁLIDA"; }
			else if (Motivo == "071") { return Motivo + " - CLIENTE NÃO CADASTRADO"; }
			else if (Motivo == "072") { return Motivo + " - TÍTULO JÁ EXISTE (COB)"; }
			else if (Motivo == "073") { return Motivo + " - TAXA OPERAÇÃO NÃO NUMÉRICA OU ZERADA (VENDOR)"; }
			else if (Motivo == "074") { return Motivo + " - TÍTULO FORA DE SEQÜÊNCIA"; }
			else if (Motivo == "075") { return Motivo + " - TAXA DE OPERAÇÃO ZERADA (VENDOR)"; }
			else if (Motivo == "076") { return Motivo + " - EQUALIZAÇÃO NÃO NUMÉRICA OU INVÁLIDA (VENDOR)"; }
			else if (Motivo == "077") { return Motivo + " - TAXA NEGOCIADA NÃO NUMÉRICA OU ZERADA (VENDOR)"; }
			else if (Motivo == "078") { return Motivo + " - TÍTULO INEXISTENTE (COB)"; }
			else if (Motivo == "079") { return Motivo + " - OPERAÇÃO NÃO CONCLUÍDA"; }
			else if (Motivo == "080") { return Motivo + " - TÍTULO JÁ Baixado"; }
			else if (Motivo == "081") { return Motivo + " - TÍTULO NÃO DESCONTADO"; }
			else if (Motivo == "082") { return Motivo + " - INTERVALO ENTRE DATA DE OPERAÇÃO E DATA VCTO MENOR QUE UM DIA"; }
			else if (Motivo == "083") { return Motivo + " - PRORROGAÇÃO / ALTERAÇÃO DE VENCIMENTO INVÁLIDA"; }
			else if (Motivo == "084") { return Motivo + " - MOVIMENTO IGUAL AO CADASTRO DE EXISTÊNCIA DO COB"; }
			else if (Motivo == "085") { return Motivo + " - CÓDIGO OPERAÇÃO COM PCB INVÁLIDO (OPERAÇÃO INVÁLIDA P/CARTEIRA)"; }
			else if (Motivo == "086") { return Motivo + " - ABATIMENTO MAIOR QUE VALOR DO TÍTULO"; }
			else if (Motivo == "087") { return Motivo + " - ALTERAÇÃO DE CARTÓRIO INVÁLIDA"; }
			else if (Motivo == "088") { return Motivo + " - TÍTULO RECUSADO COMO GARANTIA (Sacado / Novo / Exclusivo Alçada comitê)"; }
			else if (Motivo == "089") { return Motivo + " - ALTERAÇÃO DE DATA DE PROTESTO INVÁLIDA"; }
			else if (Motivo == "090") { return Motivo + " - MODALIDADE DE VENDOR INVALIDO"; }
			else if (Motivo == "091") { return Motivo + " - PCB CTO INVALIDA"; }
			else if (Motivo == "092") { return Motivo + " - DATA DE OPERAÇÃO CTO INVÁLIDA"; }
			else if (Motivo == "093") { return Motivo + " - BAIXA DE TÍTULO DE OUTRA AGÊNCIA"; }
			else if (Motivo == "094") { return Motivo + " - ENTRADA TÍTULO COBRANÇA DIRETA INVÁLIDA"; }
			else if (Motivo == "095") { return Motivo + " - BAIXA TÍTULO COBRANÇA DIRETA INVÁLIDA"; }
			else if (Motivo == "096") { return Motivo + " - VALOR DO TÍTULO INVÁLIDO"; }
			else if (Motivo == "097") { return Motivo + " - MOEDA INVÁLIDA PARA BANCO CORRESPONDENTE"; }
			else if (Motivo == "098") { return Motivo + " - PCB DO TFC DIVERGEM DA PCB DO COB"; }
			else if (Motivo == "099") { return Motivo + " - INCLUSÃO DE TERCEIRA MOEDA INVÁLIDA"; }
			else if (Motivo == "115") { return Motivo + " - ESPÉCIE DOC INVÁLIDO PARA MODAL/RAMO DE ATIVIDADE (RESERVADO CTO)"; }

			// An unlisted reason, or one not exactly three characters, is returned unchanged with
			// no description.
			return Motivo;
		}
		/// <summary>
		/// Builds the 400-column collection remittance for the header whose id is id_Remessa, using
		/// that header's Recibos rows. It marks the header row with tam_linha 400 and accepts its
		/// changes. The three steps share the sequence, the total and _drCobranca, so they must run
		/// header, items, trailer.
		/// </summary>
		public StringBuilder Gerar_Remessa_Cobranca(ref DataSet Movimento, int id_Remessa)
		{
			try
			{
				_odsRemessaCobranca = Movimento;
				_oRemessaCobranca = new StringBuilder();
				_SequencialCobranca = 0;
				_idRemessa = id_Remessa;
				// The filter is built by concatenation and indexed with [0], so an id with no
				// Headers row throws instead of producing an empty file.
				_drCobranca = _odsRemessaCobranca.Tables["Headers"].Select("id = " + _idRemessa.ToString())[0];

				_data_gravacao = Convert.ToDateTime(_drCobranca["data_gravacao"]);

				HeaderCobranca();
				TransacaoCobranca();
				TraillerCobranca();

				_drCobranca["tam_linha"] = 400;

				// The table is found as "headers" while the filter used "Headers". DataSet table
				// lookup ignores case when only one table matches, so both refer to the same
				// table.
				_odsRemessaCobranca.Tables["headers"].AcceptChanges();

				return _oRemessaCobranca;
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
		/// <summary>
		/// Writes the header record, which must total 400 characters
		/// (1+1+7+2+8+7+14+6+30+3+11+4+6+291+3+6). Only the name is truncated, so an agency longer
		/// than 14 digits or a file number longer than 3 lengthens the line.
		/// </summary>
		public void HeaderCobranca()
		{
			_SequencialCobranca++;

			_oRemessaCobranca.Append("0");//identificação do registro
			_oRemessaCobranca.Append("1");
			_oRemessaCobranca.Append("REMESSA");
			_oRemessaCobranca.Append("01");
			_oRemessaCobranca.Append("COBRANCA");
			_oRemessaCobranca.Append("".PadRight(7, ' '));
			// The cedent agency is trimmed and padded with zeros on the left to 14 digits. A
			// longer value is not cut.
			_oRemessaCobranca.Append(_drCobranca["agencia_cedente"].ToString().Trim().PadLeft(14, '0'));
			_oRemessaCobranca.Append("".PadRight(6, ' '));
			_oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(_drCobranca["nome_empresa"].ToString().ToUpper().Trim()).PadRight(30, ' ').Substring(0, 30));
			_oRemessaCobranca.Append("422");
			_oRemessaCobranca.Append("SAFRA".PadRight(11, ' '));
			_oRemessaCobranca.Append("".PadRight(4, ' '));
			// Recording date as DDMMYY at index 94, the same offset Pega_Data_Arquivo reads from a
			// 400-column header.
			_oRemessaCobranca.Append(_data_gravacao.ToString("ddMMyy"));
			_oRemessaCobranca.Append("".PadRight(291, ' '));
			_oRemessaCobranca.Append(_drCobranca["numero_arquivo"].ToString().PadLeft(3, '0'));
			// The last six columns of every record hold the running sequence, zero-padded; the
			// header always takes 000001.
			_oRemessaCobranca.AppendLine(_SequencialCobranca.ToString().PadLeft(6, '0'));
		}
		/// <summary>
		/// Writes one type-1 line for each non-exempt Recibos row of the current header and sums
		/// their title values for the trailer.
		/// </summary>
		public void TransacaoCobranca()
		{
			try
			{
				_total_titulos = 0;
				string data_desconto = "000000";
				decimal vr_desconto;
				int prazo = 0;
				string Ocorrencia_Remessa = string.Empty;

				// Only the receipts whose id_Header equals the remittance id are written; the
				// filter is built by concatenation.
				DataRow[] drRecibos = _odsRemessaCobranca.Tables["Recibos"].Select("id_Header = " + _idRemessa.ToString());



				string data_multa;
				string perc_multa;


				foreach (DataRow drRecibo in drRecibos)
				{
					// An exempt receipt (isento not 0) writes nothing and uses no sequence number,
					// so numbering stays continuous.
					if (System.Convert.ToInt32(drRecibo["isento"]) == 0)
					{
						_SequencialCobranca++;

						vr_desconto = 0;
						data_desconto = "000000";
						// A discount is sent only when data_desconto is present. Otherwise the
						// date is 000000 and the discount value 0.
						if (!Convert.IsDBNull(drRecibo["data_desconto"]))
						{
							data_desconto = Convert.ToDateTime(drRecibo["data_desconto"]).ToString("ddMMyy");
							vr_desconto = System.Convert.ToDecimal(drRecibo["vr_desconto"]);

						}

						_total_titulos += System.Convert.ToDecimal(drRecibo["Vr_titulo"]);

						// Without a fine percentage, the fine code is 00 and the 13-character fine
						// block is all zeros. Otherwise the block is DDMMYY + percentage + 000;
						// for example, 2,00 on 10/04/2024 gives 100424 0200 000.
						if (Convert.IsDBNull(drRecibo["perc_multa"]) || Convert.ToDecimal(drRecibo["perc_multa"]) == 0)
						{
							perc_multa = "00";
							data_multa = "0".PadRight(13, '0');
						}
						else
						{
							perc_multa = "16";
							data_multa = Convert.ToDateTime(drRecibo["data_multa"]).ToString("ddMMyy") +
								drRecibo["perc_multa"].ToString().Replace(",", "").PadLeft(4, '0') + "000";
						}

						// prazo is the number of whole days from due date to payment limit. For
						// example, 30 days selects interest code 03 below, provided wallet 2 and a
						// non-zero interest did not already decide the code.
						TimeSpan ts = (Convert.ToDateTime(drRecibo["limite_pagto"]) - Convert.ToDateTime(drRecibo["vencimento"]));
						prazo = ts.Days;
						Ocorrencia_Remessa = "01";

						// A header marked B sends occurrence 02 on every item; any other mark
						// sends 01.
						if (_drCobranca["Ocorrencia_Remessa"].ToString() == "B") { Ocorrencia_Remessa = "02"; }

						_oRemessaCobranca.Append("1");
						_oRemessaCobranca.Append(_drCobranca["tipo_inscricao_cedente"].ToString());
						_oRemessaCobranca.Append(_drCobranca["inscricao_cedente"].ToString().PadLeft(14, '0'));
						_oRemessaCobranca.Append(_drCobranca["agencia_cedente"].ToString().Trim().PadLeft(14, '0'));
						_oRemessaCobranca.Append(" ".PadLeft(6, ' '));
						_oRemessaCobranca.Append(drRecibo["uso_empresa"].ToString().PadRight(25, ' '));
						_oRemessaCobranca.Append(drRecibo["nro_bancario"].ToString().PadLeft(9, '0'));
						_oRemessaCobranca.Append(" ".PadRight(30, ' '));
						_oRemessaCobranca.Append("0");
						_oRemessaCobranca.Append("00");
						_oRemessaCobranca.Append(" ");
						_oRemessaCobranca.Append("00");
						_oRemessaCobranca.Append(drRecibo["Carteira"].ToString().Trim());
						_oRemessaCobranca.Append(Ocorrencia_Remessa);
						_oRemessaCobranca.Append(drRecibo["recibo"].ToString().PadLeft(10, '0'));
						_oRemessaCobranca.Append(Convert.ToDateTime(drRecibo["vencimento"]).ToString("ddMMyy"));
						// Assumes the value prints with a comma as decimal separator. For example,
						// 150,00 loses its comma to become 15000 and is padded to 0000000015000.
						_oRemessaCobranca.Append(drRecibo["Vr_titulo"].ToString().Replace(",", "").PadLeft(13, '0'));
						_oRemessaCobranca.Append("422");
						_oRemessaCobranca.Append(_drCobranca["cod_agencia"].ToString().Trim().PadLeft(5, '0'));
						_oRemessaCobranca.Append("05");
						_oRemessaCobranca.Append("N");
						_oRemessaCobranca.Append(_data_gravacao.ToString("ddMMyy"));
						_oRemessaCobranca.Append(perc_multa);
						// Interest code priority: wallet 2 → 00, any interest other than 0,00 →
						// 01, then a prazo of 15 → 02, 30 → 03, else 00. The comparison is on the
						// printed text of Vr_juros.
						if (drRecibo["Carteira"].ToString().Trim() == "2") { _oRemessaCobranca.Append("00"); }
						else if (drRecibo["Vr_juros"].ToString() != "0,00") _oRemessaCobranca.Append("01");
						else if (prazo == 15) _oRemessaCobranca.Append("02");
						else if (prazo == 30) _oRemessaCobranca.Append("03");
						else _oRemessaCobranca.Append("00");
						// The interest amount is written as its printed text without the comma,
						// zero-padded to 13 characters.
						_oRemessaCobranca.Append(drRecibo["Vr_juros"].ToString().Replace(",", "").PadLeft(13, '0'));
						_oRemessaCobranca.Append(data_desconto);
						_oRemessaCobranca.Append(vr_desconto.ToString().Replace(",", "").PadLeft(13, '0'));
						_oRemessaCobranca.Append("0".PadLeft(13, '0'));
						_oRemessaCobranca.Append(data_multa);
						_oRemessaCobranca.Append(drRecibo["tipo_inscricao_sacado"].ToString().Trim());
						_oRemessaCobranca.Append(drRecibo["inscricao_sacado"].ToString().Trim().PadLeft(14, '0'));
						// The name is padded but not cut here; truncation details are in the
						// comment below.
						_oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(drRecibo["nome_sacado"].ToString().ToUpper()).PadRight(40, ' '));
						_oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(drRecibo["endereco_sacado"].ToString().ToUpper()).PadRight(40, ' ').Substring(0, 40));
						// Address, neighbourhood and city are cut to their widths. The payer name
						// is padded but not truncated, so a longer value shifts every later column.
						_oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(drRecibo["bairro_sacado"].ToString().ToUpper()).PadRight(10, ' ').Substring(0, 10));
						_oRemessaCobranca.Append("  ");
						_oRemessaCobranca.Append(drRecibo["cep_sacado"].ToString().PadLeft(8, '0'));
						_oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(drRecibo["cidade_sacado"].ToString().ToUpper()).PadRight(15, ' ').Substring(0, 15));
						_oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(drRecibo["estado_sacado"].ToString().ToUpper()));
						_oRemessaCobranca.Append(" ".PadRight(30, ' '));
						_oRemessaCobranca.Append(" ".PadRight(7, ' '));
						_oRemessaCobranca.Append("422");//identificação do banco (N/A)
						_oRemessaCobranca.Append(_drCobranca["numero_arquivo"].ToString().Trim().PadLeft(3, '0'));
						// The file number is repeated at every record's end, followed by this
						// item's sequence number.
						_oRemessaCobranca.AppendLine(_SequencialCobranca.ToString().PadLeft(6, '0'));
					}
				}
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
		/// <summary>
		/// Writes the trailer: type 9, 367 blanks, item count, title total, file number and
		/// sequence, which add up to 400 characters when the total fits in 15 digits.
		/// </summary>
		public void TraillerCobranca()
		{
			_SequencialCobranca++;

			_oRemessaCobranca.Append("9");
			_oRemessaCobranca.Append(" ".PadRight(367, ' '));
			// With three items, the header is 1, the items 2–4 and the trailer 5, so 5 − 2 = 3
			// items are written here.
			_oRemessaCobranca.Append((_SequencialCobranca - 2).ToString().PadLeft(8, '0'));
			// The total prints with a comma in the current culture format; for example, 1500,00
			// becomes 150000, padded to 15 digits.
			_oRemessaCobranca.Append(_total_titulos.ToString().Replace(",", "").PadLeft(15, '0'));
			_oRemessaCobranca.Append(_drCobranca["numero_arquivo"].ToString().Trim().PadLeft(3, '0'));
			_oRemessaCobranca.AppendLine(_SequencialCobranca.ToString().PadLeft(6, '0'));
		}
		/// <summary>
		/// Reads back a remittance and returns either a List&lt;string[]&gt; of item details or,
		/// when there are none, a List&lt;string&gt; of the eight-digit numbers from batch lines.
		/// The caller must test which type it got.
		/// </summary>
		public object Recibos_Remetidos(string arq_remessa)
		{
			List<string[]> itens = new List<string[]>();
			List<string> lotes = new List<string>();

			string sLine = null;
			int Ocorrencia = 52;
			StringReader oStringReader = new StringReader(arq_remessa);

			// The first line is consumed as the header and not examined. An empty string returns
			// an empty list of batch numbers.
			sLine = oStringReader.ReadLine();

			if (sLine != null)
			{
				while ((sLine = oStringReader.ReadLine()) != null)
				{
					if (sLine.Substring(0, 1) == "1")
					{
						// A type-1 line with 0000 at index 50 is a batch line, and only its number
						// at index 54 is kept. Every other type-1 line yields a nine-field item
						// with the fixed occurrence 52 and a date rebuilt from DDMMYY at index 120
						// as dd/MM/20yy.
						if (sLine.Substring(50, 4) == "0000")
						{
							lotes.Add(sLine.Substring(54, 8));
						}
						else
						{
							itens.Add(new string[] {sLine.Substring(50, 4),
									 sLine.Substring(54, 8),
									 sLine.Substring(62, 9),
									 sLine.Substring(126, 13),
									 Ocorrencia.ToString(),
									 sLine.Substring(234, 40),
									 sLine.Substring(44, 2),
									 sLine.Substring(120, 2) + "/" +
									sLine.Substring(122, 2) + "/20" +
									sLine.Substring(124, 2),
									sLine.Substring(37, 6)
							});
						}
					}
				}
			}
			// Item details win. Batch numbers are returned only when no item line was found.
			if (itens.Count > 0)
			{
				return itens;
			}
			else
			{
				return lotes;
			}
		}
		/// <summary>
		/// The layout column of the first row of the first table decides the format: FO builds a
		/// supplier file and any other value a tax and bill-payment file.
		/// </summary>
		public StringBuilder Montar_Arquivo_Pagto_Eletronico(DataSet oDs)
		{
			try
			{
				if (oDs.Tables[0].Rows[0]["layout"].ToString() == "FO")
				{
					return Montar_Arquivo_Fornecedores(oDs);
				}
				else
				{
					return Montar_Arquivo_Arrecadacao(oDs);
				}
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
		/// <summary>
		/// For each distinct account among the batch rows, writes a header, every detail of that
		/// account's batches and a batch trailer. The DataSet's tables are used by index: 0 file
		/// header, 1 batches, 2 details, 3 batch trailers, 4 file trailers.
		/// </summary>
		public StringBuilder Montar_Arquivo_Fornecedores(System.Data.DataSet oDs)
		{
			try
			{
				int regSucesso = 1;
				string idTabelas = string.Empty;
				string id_lote = string.Empty;

				_Arquivo = new StringBuilder(string.Empty);
				_oDs = new DataSet();
				// The merged copy in _oDs is what Registro_Lote reads, so it must be set before
				// the loop.
				_oDs.Merge(oDs);

				// The distinct account list is what splits the output into one header and trailer
				// block per agency, account and digit. Two batch rows with the same account but
				// different company names produce two blocks.
				foreach (System.Data.DataRow RowContas in oDs.Tables[1].DefaultView.ToTable("DistinctTable", true,
				   new string[] { "agencia", "conta_corrente", "dac_conta", "nome_empresa" }).Rows)
				{
					// The header takes sequence 1 and the batch details continue from 2.
					Header_Arquivo_Fornecedores(oDs.Tables[0].Rows[0], RowContas, regSucesso);
					regSucesso++;
					id_lote = oDs.Tables[0].Rows[0]["nro_remessa"].ToString();
					// The filter compares without quotes, so agency, account and digit must be
					// numeric text or the Select fails.
					foreach (System.Data.DataRow RowLotes in oDs.Tables[1].Select("agencia = " + RowContas["agencia"].ToString() +
					   " and conta_corrente = " + RowContas["conta_corrente"].ToString() +
					   " and dac_conta = " + RowContas["dac_conta"].ToString())
					    )
					{
						// Registro_Lote returns the next free sequence number. For example, a
						// header at 1 followed by three details numbered 2–4 returns 5, which the
						// next batch or the trailer uses.
						regSucesso = Registro_Lote(RowLotes, id_lote, oDs.Tables[4].Select("id_header_arquivo  = "
						   + oDs.Tables[0].Rows[0]["id"].ToString())[0], regSucesso);
						// Builds a comma-separated list of this account's batch ids, which selects
						// the batch trailer rows for the trailer total.
						if (idTabelas == "")
						{
							idTabelas = RowLotes["id"].ToString();
						}
						else
						{
							idTabelas = idTabelas + "," + RowLotes["id"].ToString();
						}
					}
					// Trailler
					Trailer_Lote_Pagto_5_6_7_8(oDs.Tables[3].Select("id_header_lote in (" + idTabelas + ")"), regSucesso);
					// Volta o lote para reiniciar a contagem
					regSucesso = 1;
					// Each account block restarts at sequence 1 with an empty id list, so the next
					// trailer only sums that block's batches.
					idTabelas = "";
				}

				return _Arquivo;
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}
		/// <summary>
		/// Writes the 400-character supplier header, with REMESSA at index 2 and PAGTOS FORNECED at
		/// index 11. The return readers look for those same strings to tell file types apart. The
		/// date lands at index 94 and the remittance number at 388, the offsets the return readers
		/// use.
		/// </summary>
		public void Header_Arquivo_Fornecedores(DataRow RowHeader, DataRow RowContas, int sequencia)
		{
			try
			{
				string stipo_registro = "";
				string sRem = "";
				// data_geracao must be eight-digit ddMMyyyy text. Characters 0–1, 2–3 and 6–7 give
				// DDMMYY, so 15032024 becomes 150324. Text in any other shape produces a wrong
				// date.
				sRem = RowHeader["data_geracao"].ToString().PadRight(8, '0').Substring(0, 8);
				sRem = sRem.Substring(0, 2) + sRem.Substring(2, 2) + sRem.Substring(6, 2);

				_Arquivo.AppendFormat("{0}", RowHeader["tipo_registro"].ToString().PadLeft(1, '0').Substring(0, 1));
				_Arquivo.AppendFormat("{0}", RowHeader["arquivo_codigo"].ToString().PadLeft(1, '0').Substring(0, 1));
				_Arquivo.AppendFormat("{0}", "REMESSA");
				_Arquivo.AppendFormat("{0}", "11");
				_Arquivo.AppendFormat("{0}", "PAGTOS FORNECED");
				_Arquivo.AppendFormat("{0}", RowContas["conta_corrente"].ToString().PadLeft(7, '0').Substring(0, 7));
				_Arquivo.AppendFormat("{0}", RowContas["dac_conta"].ToString().PadLeft(1, '0'));
				_Arquivo.AppendFormat("{0}", "S");
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(2, ' '));
				_Arquivo.AppendFormat("{0}", RowContas["agencia"].ToString().PadLeft(7, '0').Substring(0, 7));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(2, ' '));
				_Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowHeader["nome_empresa"].ToString().Trim()).PadRight(30, ' ').Substring(0, 30));
				_Arquivo.AppendFormat("{0}", RowHeader["codigo_banco"].ToString().PadRight(3, '0').Substring(0, 3));
				_Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowHeader["nome_banco"].ToString().Trim()).PadRight(15, ' ').Substring(0, 15));
				_Arquivo.AppendFormat("{0}", sRem.ToString().PadRight(6, '0'));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(1, '0'));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(2, '0'));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(284, ' '));
				_Arquivo.AppendFormat("{0}", "S");
				_Arquivo.AppendFormat("{0}", RowHeader["nro_remessa"].ToString().PadLeft(6, '0').Substring(0, 6));
				_Arquivo.AppendFormat("{0}", sequencia.ToString().PadLeft(6, '0'));

				_Arquivo.AppendLine();
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}
		/// <summary>
		/// Writes one supplier payment line for payment types 5 and 7. Several fields come from the
		/// batch row (registration, debit account and agency, payment form) and the rest from the
		/// detail row.
		/// </summary>
		public void Tipo_pagto_5_7(DataRow RowDetalhe, DataRow RowLote, int sequencia)
		{
			try
			{
				string stipo_registro = "";
				string sRem = "";
				sRem = RowDetalhe["data_pagto"].ToString().PadRight(8, '0').Substring(0, 8);
				sRem = sRem.Substring(0, 2) + sRem.Substring(2, 2) + sRem.Substring(6, 2);

				_Arquivo.AppendFormat("{0}", RowLote["tipo_registro"].ToString().PadLeft(1, '0').Substring(0, 1));
				_Arquivo.AppendFormat("{0}", RowLote["tipo_inscricao"].ToString().PadLeft(2, '0').Substring(0, 2));
				_Arquivo.AppendFormat("{0}", RowLote["numero_inscricao"].ToString().PadLeft(14, '0').Substring(0, 14));
				_Arquivo.AppendFormat("{0}", RowLote["conta_corrente"].ToString().PadLeft(7, '0').Substring(0, 7));
				_Arquivo.AppendFormat("{0}", RowLote["dac_conta"].ToString().PadRight(1, '0').Substring(0, 1));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(3, ' ').Substring(0, 3));
				_Arquivo.AppendFormat("{0}", RowLote["agencia"].ToString().PadLeft(7, '0').Substring(0, 7));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(2, ' ').Substring(0, 2));
				// The advice field is padded to 25 characters with zeros on the right. The
				// supplier return reader takes its launch number from indexes 54–61, the last
				// eight characters of this field.
				_Arquivo.AppendFormat("{0}", RowDetalhe["aviso"].ToString().PadRight(25, '0').Substring(0, 25));
				_Arquivo.AppendFormat("{0}", RowDetalhe["nro_inscricao"].ToString().PadLeft(14, '0').Substring(0, 14));
				_Arquivo.AppendFormat("{0}", "OUT");
				// The document number lands at index 79, which LeDetalhes_Arq_Retorno_Fornecedores
				// reads back as Nro_Documento.
				_Arquivo.AppendFormat("{0}", RowDetalhe["nosso_numero"].ToString().PadLeft(10, ' ').Substring(0, 10));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(1, ' ').Substring(0, 1));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(16, ' ').Substring(0, 16));
				_Arquivo.AppendFormat("{0}", RowDetalhe["tipo_favorecido"].ToString().PadRight(1, ' ').Substring(0, 1));
				_Arquivo.AppendFormat("{0}", "C");
				_Arquivo.AppendFormat("{0}", "01");
				_Arquivo.AppendFormat("{0}", RowDetalhe["nosso_numero"].ToString().PadLeft(10, ' ').Substring(0, 10));//doc
				_Arquivo.AppendFormat("{0}", sRem.ToString().PadRight(6, ' ').Substring(0, 6));
				_Arquivo.AppendFormat("{0}", RowDetalhe["valor_pagto"].ToString().PadLeft(13, '0').Substring(0, 13));
				_Arquivo.AppendFormat("{0}", RowLote["forma_pagamento"].ToString().PadRight(3, '0').Substring(0, 3));
				_Arquivo.AppendFormat("{0}", RowDetalhe["banco_favorecido"].ToString().PadRight(3, '0').Substring(0, 3));
				_Arquivo.AppendFormat("{0}", RowDetalhe["agencia"].ToString().PadLeft(7, '0').Substring(0, 7));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(3, '0').Substring(0, 3));
				_Arquivo.AppendFormat("{0}", RowDetalhe["conta"].ToString().PadLeft(9, '0').Substring(0, 9));
				_Arquivo.AppendFormat("{0}", RowDetalhe["digito_conta"].ToString().PadRight(1, '0').Substring(0, 1));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(20, ' ').Substring(0, 20));
				_Arquivo.AppendFormat("{0}", RowLote["agencia"].ToString().PadLeft(7, '0').Substring(0, 7));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(16, ' ').Substring(0, 16));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadLeft(8, '0'));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(31, ' ').Substring(0, 31));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(16, '0').Substring(0, 16));
				_Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowDetalhe["nome_favorecido"].ToString().Trim()).PadRight(30, ' ').Substring(0, 30));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(54, ' ').Substring(0, 54));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(13, '0').Substring(0, 13));
				_Arquivo.AppendFormat("{0}", sRem.ToString().PadRight(6, '0'));
				_Arquivo.AppendFormat("{0}", RowDetalhe["valor_pagto"].ToString().PadLeft(13, '0').Substring(0, 13));
				_Arquivo.AppendFormat("{0}", RowDetalhe["moeda"].ToString().PadRight(4, '0').Substring(0, 4));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(8, ' ').Substring(0, 8));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(1, ' ').Substring(0, 1));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(2, ' ').Substring(0, 2));
				_Arquivo.AppendFormat("{0}", sequencia.ToString().PadLeft(6, '0').Substring(0, 6));

				_Arquivo.AppendLine();
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}
		/// <summary>
		/// Same record as Tipo_pagto_5_7 except that the favored-party type is blank and the payee
		/// bank, agency and account fields are zero-filled.
		/// </summary>
		public void Tipo_pagto_6(DataRow RowDetalhe, DataRow RowLote, int sequencia)
		{
			try
			{
				string stipo_registro = "";
				string sRem = "";
				sRem = RowDetalhe["data_pagto"].ToString().PadRight(8, '0').Substring(0, 8);
				sRem = sRem.Substring(0, 2) + sRem.Substring(2, 2) + sRem.Substring(6, 2);

				_Arquivo.AppendFormat("{0}", RowLote["tipo_registro"].ToString().PadLeft(1, '0').Substring(0, 1));
				_Arquivo.AppendFormat("{0}", RowLote["tipo_inscricao"].ToString().PadLeft(2, '0').Substring(0, 2));
				_Arquivo.AppendFormat("{0}", RowLote["numero_inscricao"].ToString().PadLeft(14, '0').Substring(0, 14));
				_Arquivo.AppendFormat("{0}", RowLote["conta_corrente"].ToString().PadLeft(7, '0').Substring(0, 7));
				_Arquivo.AppendFormat("{0}", RowLote["dac_conta"].ToString().PadRight(1, '0').Substring(0, 1));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(3, ' ').Substring(0, 3));
				_Arquivo.AppendFormat("{0}", RowLote["agencia"].ToString().PadLeft(7, '0').Substring(0, 7));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(2, ' ').Substring(0, 2));
				_Arquivo.AppendFormat("{0}", RowDetalhe["aviso"].ToString().PadRight(25, '0').Substring(0, 25));
				_Arquivo.AppendFormat("{0}", RowDetalhe["nro_inscricao"].ToString().PadLeft(14, '0').Substring(0, 14));
				_Arquivo.AppendFormat("{0}", "OUT");
				_Arquivo.AppendFormat("{0}", RowDetalhe["nosso_numero"].ToString().PadLeft(10, ' ').Substring(0, 10));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(1, ' ').Substring(0, 1));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(17, ' ').Substring(0, 17));
				_Arquivo.AppendFormat("{0}", "C");
				_Arquivo.AppendFormat("{0}", "01");
				_Arquivo.AppendFormat("{0}", RowDetalhe["nosso_numero"].ToString().PadLeft(10, ' ').Substring(0, 10));//doc
				_Arquivo.AppendFormat("{0}", sRem.ToString().PadRight(6, ' ').Substring(0, 6));
				_Arquivo.AppendFormat("{0}", RowDetalhe["valor_pagto"].ToString().PadLeft(13, '0').Substring(0, 13));
				_Arquivo.AppendFormat("{0}", RowLote["forma_pagamento"].ToString().PadRight(3, '0').Substring(0, 3));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(3, '0').Substring(0, 3));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(7, '0').Substring(0, 7));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(3, '0').Substring(0, 3));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(10, '0').Substring(0, 10));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(20, ' ').Substring(0, 20));
				_Arquivo.AppendFormat("{0}", RowLote["agencia"].ToString().PadLeft(7, '0').Substring(0, 7));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(16, ' ').Substring(0, 16));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadLeft(8, '0'));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(31, ' ').Substring(0, 31));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(16, '0').Substring(0, 16));
				_Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowDetalhe["nome_favorecido"].ToString().Trim()).PadRight(30, ' ').Substring(0, 30));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(54, ' ').Substring(0, 54));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(13, '0').Substring(0, 13));
				_Arquivo.AppendFormat("{0}", sRem.ToString().PadRight(6, '0'));
				_Arquivo.AppendFormat("{0}", RowDetalhe["valor_pagto"].ToString().PadLeft(13, '0').Substring(0, 13));
				_Arquivo.AppendFormat("{0}", RowDetalhe["moeda"].ToString().PadRight(4, '0').Substring(0, 4));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(8, ' ').Substring(0, 8));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(1, ' ').Substring(0, 1));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(2, ' ').Substring(0, 2));
				_Arquivo.AppendFormat("{0}", sequencia.ToString().PadLeft(6, '0').Substring(0, 6));

				_Arquivo.AppendLine();
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}
		/// <summary>
		/// Bill-payment line: takes the barcode and payee name, and uses the beneficiary's name and
		/// registration only when info_beneficiario is true, falling back to the supplier's
		/// otherwise.
		/// </summary>
		public void Tipo_pagto_8(DataRow RowDetalhe, DataRow RowLote, int sequencia)
		{
			try
			{
				string stipo_registro = "";
				string sRem = "";
				string sBenef = "";
				string sInsc_Benef = "";

				sRem = RowDetalhe["data_pagto"].ToString().PadRight(8, '0').Substring(0, 8);
				sRem = sRem.Substring(0, 2) + sRem.Substring(2, 2) + sRem.Substring(6, 2);


				if (Convert.ToBoolean(RowDetalhe["info_beneficiario"]))
				{
					sBenef = RowDetalhe["nome_beneficiario"].ToString();
					sInsc_Benef = RowDetalhe["insc_beneficiario"].ToString();
				}
				else
				{
					sBenef = RowDetalhe["nome_fornecedor"].ToString();
					sInsc_Benef = RowDetalhe["inscricao_fornecedor"].ToString();
				}

				_Arquivo.AppendFormat("{0}", RowLote["tipo_registro"].ToString().PadLeft(1, '0').Substring(0, 1));
				_Arquivo.AppendFormat("{0}", RowLote["tipo_inscricao"].ToString().PadLeft(2, '0').Substring(0, 2));
				_Arquivo.AppendFormat("{0}", RowLote["numero_inscricao"].ToString().PadLeft(14, '0').Substring(0, 14));
				_Arquivo.AppendFormat("{0}", RowLote["conta_corrente"].ToString().PadLeft(7, '0').Substring(0, 7));
				_Arquivo.AppendFormat("{0}", RowLote["dac_conta"].ToString().PadRight(1, '0').Substring(0, 1));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(3, ' ').Substring(0, 3));
				_Arquivo.AppendFormat("{0}", RowLote["agencia"].ToString().PadLeft(7, '0').Substring(0, 7));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(2, ' ').Substring(0, 2));
				_Arquivo.AppendFormat("{0}", RowDetalhe["aviso"].ToString().PadRight(25, '0').Substring(0, 25));
				_Arquivo.AppendFormat("{0}", sInsc_Benef.PadLeft(14, '0').Substring(0, 14));
				_Arquivo.AppendFormat("{0}", "OUT");
				_Arquivo.AppendFormat("{0}", RowDetalhe["nosso_numero"].ToString().PadLeft(10, ' ').Substring(0, 10));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(1, ' ').Substring(0, 1));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(17, ' ').Substring(0, 17));
				_Arquivo.AppendFormat("{0}", "C");
				_Arquivo.AppendFormat("{0}", "01");
				_Arquivo.AppendFormat("{0}", RowDetalhe["nosso_numero"].ToString().PadLeft(10, ' ').Substring(0, 10));//doc
				_Arquivo.AppendFormat("{0}", sRem.ToString().PadRight(6, ' ').Substring(0, 6));
				_Arquivo.AppendFormat("{0}", RowDetalhe["valor_pagto"].ToString().PadRight(13, '0').Substring(0, 13));
				_Arquivo.AppendFormat("{0}", RowLote["forma_pagamento"].ToString().PadRight(3, '0').Substring(0, 3));
				_Arquivo.AppendFormat("{0}", RowDetalhe["banco_favorecido"].ToString().PadLeft(3, '0').Substring(0, 3));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(7, '0').Substring(0, 7));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(3, '0').Substring(0, 3));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(10, '0').Substring(0, 10));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(20, ' ').Substring(0, 20));
				_Arquivo.AppendFormat("{0}", RowLote["agencia"].ToString().PadLeft(7, '0').Substring(0, 7));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(16, ' ').Substring(0, 16));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(19, ' ').Substring(0, 19));
				_Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowDetalhe["nome_sacado"].ToString().Trim()).PadRight(20, ' ').Substring(0, 20));
				_Arquivo.AppendFormat("{0}", RowDetalhe["banco_favorecido"].ToString().PadLeft(3, '0').Substring(0, 3));
				_Arquivo.AppendFormat("{0}", "0000000000000");
				_Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(sBenef.Trim()).PadRight(30, ' ').Substring(0, 30));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(10, ' ').Substring(0, 10));
				_Arquivo.AppendFormat("{0}", RowDetalhe["codigo_barras"].ToString().PadRight(44, ' ').Substring(0, 44));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(13, '0').Substring(0, 13));
				_Arquivo.AppendFormat("{0}", sRem.ToString().PadRight(6, '0'));
				_Arquivo.AppendFormat("{0}", RowDetalhe["valor_pagto"].ToString().PadRight(13, '0').Substring(0, 13));
				_Arquivo.AppendFormat("{0}", RowDetalhe["moeda"].ToString().PadRight(4, '0').Substring(0, 4));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(4, ' ').Substring(0, 4));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(3, ' ').Substring(0, 3));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(4, ' ').Substring(0, 4));
				_Arquivo.AppendFormat("{0}", sequencia.ToString().PadLeft(6, '0').Substring(0, 6));

				_Arquivo.AppendLine();
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}
		/// <summary>
		/// Sums valor_total and valor_outros over the given batch trailer rows and writes one
		/// 400-character type-9 line. The sum appears twice and the other-value sum once.
		/// </summary>
		public void Trailer_Lote_Pagto_5_6_7_8(DataRow[] RowTrailer_Lote, int sequencia)
		{
			try
			{
				string stipo_registro = "";
				decimal soma_valor = 0;
				decimal soma_desconto = 0;
				decimal v_valor = 0;
				decimal v_Desconto = 0;
				string sVr = string.Empty;
				string sVr_Desconto = string.Empty;
				// Prevendo que caso tenha mais qtie um header por arquivo
				// esta função é chamada a cada Header
				foreach (System.Data.DataRow RowTrLote in RowTrailer_Lote)
				{
					sVr = RowTrLote["valor_total"].ToString().Trim();
					sVr_Desconto = RowTrLote["valor_outros"].ToString().Trim();

					if (sVr != "" && sVr.Length > 2)
					{
						// The two substrings join back into the original text, so the value is
						// converted unchanged; values of two characters or fewer are skipped
						// entirely.
						v_valor = Convert.ToDecimal(sVr.Substring(0, sVr.Length - 2) +
						 sVr.Substring(sVr.Length - 2, 2));
						soma_valor = soma_valor + v_valor;
					}

					if (sVr_Desconto != "" && sVr_Desconto.Length > 2)
					{
						v_Desconto = Convert.ToDecimal(sVr_Desconto.Substring(0, sVr_Desconto.Length - 2) +
						 sVr_Desconto.Substring(sVr_Desconto.Length - 2, 2));
						soma_desconto = soma_desconto + v_Desconto;
					}
				}
				_Arquivo.AppendFormat("{0}", "9");
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(123, ' '));
				_Arquivo.AppendFormat("{0}", soma_valor.ToString().PadLeft(15, '0').Substring(0, 15));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(109, ' '));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(15, '0'));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(82, ' '));
				_Arquivo.AppendFormat("{0}", soma_desconto.ToString().PadLeft(15, '0').Substring(0, 15));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(4, ' '));
				_Arquivo.AppendFormat("{0}", soma_valor.ToString().PadLeft(15, '0').Substring(0, 15));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(15, ' '));
				_Arquivo.AppendFormat("{0}", sequencia.ToString().PadLeft(6, '0'));

				_Arquivo.AppendLine();
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}
		/// <summary>
		/// Same per-account structure as Montar_Arquivo_Fornecedores. Every batch here is passed
		/// the first file-trailer row, and the trailer also receives this account's detail rows so
		/// it can count them.
		/// </summary>
		public StringBuilder Montar_Arquivo_Arrecadacao(System.Data.DataSet oDs)
		{
			try
			{
				int regSucesso = 1;
				string idTabelas = string.Empty;
				string id_lote = string.Empty;

				_Arquivo = new StringBuilder(string.Empty);
				_oDs = new DataSet();
				_oDs.Merge(oDs);

				foreach (System.Data.DataRow RowContas in oDs.Tables[1].DefaultView.ToTable("DistinctTable", true,
				   new string[] { "agencia", "conta_corrente", "dac_conta", "nome_empresa" }).Rows)
				{
					Header_Arquivo_Arrecadacao(oDs.Tables[0].Rows[0], RowContas, regSucesso);
					regSucesso++;
					id_lote = oDs.Tables[0].Rows[0]["nro_remessa"].ToString();
					foreach (System.Data.DataRow RowLotes in oDs.Tables[1].Select("agencia = " + RowContas["agencia"].ToString() +
					   " and conta_corrente = " + RowContas["conta_corrente"].ToString() +
					   " and dac_conta = " + RowContas["dac_conta"].ToString())
					    )
					{
						regSucesso = Registro_Lote(RowLotes, id_lote, oDs.Tables[4].Rows[0], regSucesso);
						if (idTabelas == "")
						{
							idTabelas = RowLotes["id"].ToString();
						}
						else
						{
							idTabelas = idTabelas + "," + RowLotes["id"].ToString();
						}
					}
					// Trailler
					Trailer_Lote_Pagto_D_F_I_E_H_J_K_M(oDs.Tables[3].Select("id_header_lote in (" + idTabelas + ")"), id_lote,
						oDs.Tables[4], regSucesso, oDs.Tables[2].Select("id_header_lote in (" + idTabelas + ")")
						);
					// Volta o lote para reiniciar a contagem
					regSucesso = 1;
					// Numbering and the batch id list restart for the next account's block, as in
					// the supplier builder.
					idTabelas = "";
				}

				return _Arquivo;
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}
		/// <summary>
		/// Writes the 400-character tax-payment header. The file code lands at index 17, which
		/// Valida_Ret_Pagto_Eletronico requires to be 2 in a return file, and ARRECADACAO at index
		/// 18. The date goes at index 91 and the remittance number at 391.
		/// </summary>
		public void Header_Arquivo_Arrecadacao(DataRow RowHeader, DataRow RowContas, int sequencia)
		{
			try
			{
				string stipo_registro = "";
				string sRem = "";
				sRem = RowHeader["data_geracao"].ToString().PadRight(8, '0').Substring(0, 8);
				// Rearranges ddMMyyyy into yyyyMMdd, so 15032024 becomes 20240315. The PadRight(6)
				// below does not cut it, so eight characters are written.
				sRem = sRem.Substring(4, 4) + sRem.Substring(2, 2) + sRem.Substring(0, 2);

				_Arquivo.AppendFormat("{0}", RowHeader["tipo_registro"].ToString().PadLeft(1, '0').Substring(0, 1));
				_Arquivo.AppendFormat("{0}", RowHeader["tipo_inscricao"].ToString().PadLeft(2, '0').Substring(0, 2));
				_Arquivo.AppendFormat("{0}", RowHeader["numero_inscricao"].ToString().PadLeft(14, '0').Substring(0, 14));
				_Arquivo.AppendFormat("{0}", RowHeader["arquivo_codigo"].ToString().PadLeft(1, '0').Substring(0, 1));
				_Arquivo.AppendFormat("{0}", "ARRECADACAO");
				_Arquivo.AppendFormat("{0}", RowContas["agencia"].ToString().PadLeft(5, '0').Substring(0, 5));
				_Arquivo.AppendFormat("{0}", RowContas["conta_corrente"].ToString().PadLeft(8, '0').Substring(0, 8));
				_Arquivo.AppendFormat("{0}", RowContas["dac_conta"].ToString().PadLeft(1, '0'));
				_Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowContas["nome_empresa"].ToString().Trim()).PadRight(30, ' ').Substring(0, 30));
				_Arquivo.AppendFormat("{0}", RowHeader["codigo_banco"].ToString().PadRight(3, '0').Substring(0, 3));
				_Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowHeader["nome_banco"].ToString().Trim()).PadRight(11, ' ').Substring(0, 11));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(4, ' '));
				_Arquivo.AppendFormat("{0}", sRem.ToString().PadRight(6, '0'));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(8, ' '));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(284, ' '));
				_Arquivo.AppendFormat("{0}", RowHeader["nro_remessa"].ToString().PadLeft(3, '0').Substring(0, 3));
				_Arquivo.AppendFormat("{0}", sequencia.ToString().PadLeft(6, '0'));

				_Arquivo.AppendLine();
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}
		/// <summary>
		/// Writes a DARF payment detail line. Its document number at index 22, date at 32 and
		/// 15-digit amount at 40 are the offsets LeDetalhes_Arq_Retorno_Arrecadacoes reads back.
		/// </summary>
		public void Tipo_pagto_D(DataRow RowDetalhe, string nro_remessa, DataRow RowLote, int sequencia)
		{
			try
			{
				string stipo_registro = "";
				string sRem = "";
				sRem = RowDetalhe["data_pagto"].ToString().PadRight(8, '0').Substring(0, 8);
				sRem = sRem.Substring(4, 4) + sRem.Substring(2, 2) + sRem.Substring(0, 2);

				_Arquivo.AppendFormat("{0}", RowLote["tipo_registro"].ToString().PadLeft(1, '0').Substring(0, 1));
				_Arquivo.AppendFormat("{0}", "01");
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(7, '0').Substring(0, 7));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(8, '0').Substring(0, 8));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(2, '0').Substring(0, 2));
				_Arquivo.AppendFormat("{0}", RowLote["forma_pagamento"].ToString().PadRight(2, '0').Substring(0, 2));
				_Arquivo.AppendFormat("{0}", RowDetalhe["nosso_numero"].ToString().PadLeft(10, '0').Substring(0, 10));
				_Arquivo.AppendFormat("{0}", sRem.ToString().PadRight(8, '0').Substring(0, 8));
				_Arquivo.AppendFormat("{0}", RowDetalhe["valor_pagto"].ToString().PadLeft(15, '0').Substring(0, 15));
				_Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowDetalhe["contribuinte"].ToString().Trim()).PadRight(30, ' ').Substring(0, 30));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(4, '0').Substring(0, 4));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(8, '0').Substring(0, 8));
				_Arquivo.AppendFormat("{0}", RowDetalhe["codigo_pagto"].ToString().PadRight(4, '0').Substring(0, 4));
				_Arquivo.AppendFormat("{0}", RowDetalhe["ano"].ToString().PadRight(4, '0').Substring(0, 4));
				_Arquivo.AppendFormat("{0}", RowDetalhe["mes"].ToString().PadLeft(2, '0').Substring(0, 2));
				_Arquivo.AppendFormat("{0}", RowDetalhe["nro_inscricao"].ToString().PadLeft(14, '0').Substring(0, 14));
				_Arquivo.AppendFormat("{0}", RowDetalhe["valor_tributo"].ToString().PadLeft(15, '0').Substring(0, 15));
				_Arquivo.AppendFormat("{0}", RowDetalhe["valor_outros"].ToString().PadLeft(15, '0').Substring(0, 15));
				_Arquivo.AppendFormat("{0}", RowDetalhe["valor_atm"].ToString().PadLeft(15, '0').Substring(0, 15));
				_Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowDetalhe["documento"].ToString().Trim()).PadRight(100, ' ').Substring(0, 100));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(45, ' ').Substring(0, 45));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(80, ' ').Substring(0, 80));
				_Arquivo.AppendFormat("{0}", nro_remessa.PadLeft(3, '0').Substring(0, 3));
				_Arquivo.AppendFormat("{0}", sequencia.ToString().PadLeft(6, '0').Substring(0, 6));

				_Arquivo.AppendLine();
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}
		/// <summary>
		/// Barcode payment line: an L marker precedes the 48-character barcode, and the payment
		/// date is written twice.
		/// </summary>
		public void Tipo_pagto_E(DataRow RowDetalhe, string nro_remessa, DataRow RowLote, int sequencia)
		{
			try
			{
				string stipo_registro = "";
				string sRem = "";
				sRem = RowDetalhe["data_pagto"].ToString().PadRight(8, '0').Substring(0, 8);
				sRem = sRem.Substring(4, 4) + sRem.Substring(2, 2) + sRem.Substring(0, 2);

				_Arquivo.AppendFormat("{0}", RowLote["tipo_registro"].ToString().PadLeft(1, '0').Substring(0, 1));
				_Arquivo.AppendFormat("{0}", "01");
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(7, '0').Substring(0, 7));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(8, '0').Substring(0, 8));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(2, '0').Substring(0, 2));
				_Arquivo.AppendFormat("{0}", RowLote["forma_pagamento"].ToString().PadRight(2, '0').Substring(0, 2));
				_Arquivo.AppendFormat("{0}", RowDetalhe["nosso_numero"].ToString().PadLeft(10, '0').Substring(0, 10));
				_Arquivo.AppendFormat("{0}", sRem.ToString().PadRight(8, '0').Substring(0, 8));
				_Arquivo.AppendFormat("{0}", RowDetalhe["valor_pagto"].ToString().PadLeft(15, '0').Substring(0, 15));
				_Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowDetalhe["contribuinte"].ToString().Trim()).PadRight(30, ' ').Substring(0, 30));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(4, '0').Substring(0, 4));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(8, '0').Substring(0, 8));
				_Arquivo.AppendFormat("{0}", "L");
				_Arquivo.AppendFormat("{0}", RowDetalhe["codigo_barras"].ToString().PadRight(48, ' ').Substring(0, 48));
				_Arquivo.AppendFormat("{0}", sRem.ToString().PadRight(8, '0').Substring(0, 8));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(157, ' ').Substring(0, 157));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(80, ' ').Substring(0, 80));
				_Arquivo.AppendFormat("{0}", nro_remessa.PadLeft(3, '0').Substring(0, 3));
				_Arquivo.AppendFormat("{0}", sequencia.ToString().PadLeft(6, '0').Substring(0, 6));

				_Arquivo.AppendLine();
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}
		/// <summary>
		/// DARF detail with both a payment date and an assessment date, each rearranged from
		/// ddMMyyyy to yyyyMMdd.
		/// </summary>
		public void Tipo_pagto_F(DataRow RowDetalhe, string nro_remessa, DataRow RowLote, int sequencia)
		{
			try
			{
				string stipo_registro = "";
				string sDt_Pagto = "";
				string sDt_Apuracao = "";

				sDt_Pagto = RowDetalhe["data_pagto"].ToString().PadRight(8, '0').Substring(0, 8);
				sDt_Pagto = sDt_Pagto.Substring(4, 4) + sDt_Pagto.Substring(2, 2) + sDt_Pagto.Substring(0, 2);
				sDt_Apuracao = RowDetalhe["data_apuracao"].ToString().PadRight(8, '0').Substring(0, 8);
				sDt_Apuracao = sDt_Apuracao.Substring(4, 4) + sDt_Apuracao.Substring(2, 2) + sDt_Apuracao.Substring(0, 2);

				_Arquivo.AppendFormat("{0}", RowLote["tipo_registro"].ToString().PadLeft(1, '0').Substring(0, 1));
				_Arquivo.AppendFormat("{0}", "01");
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(7, '0').Substring(0, 7));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(8, '0').Substring(0, 8));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(2, '0').Substring(0, 2));
				_Arquivo.AppendFormat("{0}", RowLote["forma_pagamento"].ToString().PadRight(2, '0').Substring(0, 2));
				_Arquivo.AppendFormat("{0}", RowDetalhe["nosso_numero"].ToString().PadLeft(10, '0').Substring(0, 10));
				_Arquivo.AppendFormat("{0}", sDt_Pagto.ToString().PadRight(8, '0').Substring(0, 8));
				_Arquivo.AppendFormat("{0}", RowDetalhe["valor_pagto"].ToString().PadLeft(15, '0').Substring(0, 15));
				_Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowDetalhe["contribuinte"].ToString().Trim()).PadRight(30, ' ').Substring(0, 30));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(4, '0').Substring(0, 4));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(8, '0').Substring(0, 8));
				_Arquivo.AppendFormat("{0}", RowDetalhe["tipo_favorecido"].ToString().PadRight(1, ' ').Substring(0, 1));
				_Arquivo.AppendFormat("{0}", RowDetalhe["nro_inscricao"].ToString().PadLeft(14, '0').Substring(0, 14));
				_Arquivo.AppendFormat("{0}", sDt_Apuracao.ToString().PadRight(8, '0').Substring(0, 8));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(17, ' ').Substring(0, 17));
				_Arquivo.AppendFormat("{0}", RowDetalhe["codigo_pagto"].ToString().PadRight(4, '0').Substring(0, 4));
				_Arquivo.AppendFormat("{0}", RowDetalhe["valor_tributo"].ToString().PadLeft(15, '0').Substring(0, 15));
				_Arquivo.AppendFormat("{0}", RowDetalhe["valor_outros"].ToString().PadLeft(15, '0').Substring(0, 15));
				_Arquivo.AppendFormat("{0}", RowDetalhe["valor_atm"].ToString().PadLeft(15, '0').Substring(0, 15));
				_Arquivo.AppendFormat("{0}", sDt_Pagto.ToString().PadRight(8, '0').Substring(0, 8));
				_Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowDetalhe["documento"].ToString().Trim()).PadRight(100, ' ').Substring(0, 100));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(17, ' ').Substring(0, 17));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(80, ' ').Substring(0, 80));
				_Arquivo.AppendFormat("{0}", nro_remessa.PadLeft(3, '0').Substring(0, 3));
				_Arquivo.AppendFormat("{0}", sequencia.ToString().PadLeft(6, '0').Substring(0, 6));

				_Arquivo.AppendLine();
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}
		/// <summary>
		/// Shared line for types H, J, K, M and O: a D marker, the 48-character barcode and blanks
		/// up to the file number and sequence.
		/// </summary>
		public void Tipo_pagto_H_J_K_M_O(DataRow RowDetalhe, string nro_remessa, DataRow RowLote, int sequencia)
		{
			try
			{
				string stipo_registro = "";
				string sRem = "";

				sRem = RowDetalhe["data_pagto"].ToString().PadRight(8, '0').Substring(0, 8);
				sRem = sRem.Substring(4, 4) + sRem.Substring(2, 2) + sRem.Substring(0, 2);

				_Arquivo.AppendFormat("{0}", RowLote["tipo_registro"].ToString().PadLeft(1, '0').Substring(0, 1));
				_Arquivo.AppendFormat("{0}", "01");
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(7, '0').Substring(0, 7));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(8, '0').Substring(0, 8));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(2, '0').Substring(0, 2));
				_Arquivo.AppendFormat("{0}", RowLote["forma_pagamento"].ToString().PadRight(2, '0').Substring(0, 2));
				_Arquivo.AppendFormat("{0}", RowDetalhe["nosso_numero"].ToString().PadLeft(10, '0').Substring(0, 10));
				_Arquivo.AppendFormat("{0}", sRem.ToString().PadRight(8, '0').Substring(0, 8));
				_Arquivo.AppendFormat("{0}", RowDetalhe["valor_pagto"].ToString().PadLeft(15, '0').Substring(0, 15));
				_Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowDetalhe["contribuinte"].ToString().Trim()).PadRight(30, ' ').Substring(0, 30));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(4, '0').Substring(0, 4));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(8, '0').Substring(0, 8));
				_Arquivo.AppendFormat("{0}", "D");
				_Arquivo.AppendFormat("{0}", RowDetalhe["codigo_barras"].ToString().PadRight(48, ' ').Substring(0, 48));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(165, ' ').Substring(0, 165));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(80, ' ').Substring(0, 80));
				_Arquivo.AppendFormat("{0}", nro_remessa.PadLeft(3, '0').Substring(0, 3));
				_Arquivo.AppendFormat("{0}", sequencia.ToString().PadLeft(6, '0').Substring(0, 6));
				_Arquivo.AppendLine();
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}
		/// <summary>
		/// Like Tipo_pagto_H_J_K_M_O, but the 16 characters after the barcode carry the
		/// registration number, padded with spaces on the left.
		/// </summary>
		public void Tipo_pagto_I(DataRow RowDetalhe, string nro_remessa, DataRow RowLote, int sequencia)
		{
			try
			{
				string stipo_registro = "";
				string sRem = "";

				sRem = RowDetalhe["data_pagto"].ToString().PadRight(8, '0').Substring(0, 8);
				sRem = sRem.Substring(4, 4) + sRem.Substring(2, 2) + sRem.Substring(0, 2);

				_Arquivo.AppendFormat("{0}", RowLote["tipo_registro"].ToString().PadLeft(1, '0').Substring(0, 1));
				_Arquivo.AppendFormat("{0}", "01");
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(7, '0').Substring(0, 7));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(8, '0').Substring(0, 8));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(2, '0').Substring(0, 2));
				_Arquivo.AppendFormat("{0}", RowLote["forma_pagamento"].ToString().PadRight(2, '0').Substring(0, 2));
				_Arquivo.AppendFormat("{0}", RowDetalhe["nosso_numero"].ToString().PadLeft(10, '0').Substring(0, 10));
				_Arquivo.AppendFormat("{0}", sRem.ToString().PadRight(8, '0').Substring(0, 8));
				_Arquivo.AppendFormat("{0}", RowDetalhe["valor_pagto"].ToString().PadLeft(15, '0').Substring(0, 15));
				_Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowDetalhe["contribuinte"].ToString().Trim()).PadRight(30, ' ').Substring(0, 30));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(4, '0').Substring(0, 4));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(8, '0').Substring(0, 8));
				_Arquivo.AppendFormat("{0}", "D");
				_Arquivo.AppendFormat("{0}", RowDetalhe["codigo_barras"].ToString().PadRight(48, ' ').Substring(0, 48));
				_Arquivo.AppendFormat("{0}", RowDetalhe["nro_inscricao"].ToString().PadLeft(16, ' ').Substring(0, 16));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(149, ' ').Substring(0, 149));
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(80, ' ').Substring(0, 80));
				_Arquivo.AppendFormat("{0}", nro_remessa.PadLeft(3, '0').Substring(0, 3));
				_Arquivo.AppendFormat("{0}", sequencia.ToString().PadLeft(6, '0').Substring(0, 6));

				_Arquivo.AppendLine();
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}
		/// <summary>
		/// Writes the tax-payment trailer: the record count is the number of detail rows passed in,
		/// and the sum of valor_total is taken from the batch trailer rows.
		/// </summary>
		public void Trailer_Lote_Pagto_D_F_I_E_H_J_K_M(DataRow[] RowTrailer_Lote, string nro_remessa,
			DataTable RowTriler_Arquivo, int sequencia, DataRow[] TabelaLantos)
		{
			try
			{
				string stipo_registro = "";
				decimal soma_valor = 0;
				decimal v_valor = 0;
				string sVr = string.Empty;
        string s_tipo;
        int qtdeRegistro = 0;

				qtdeRegistro = TabelaLantos.Count();

				foreach (System.Data.DataRow RowTrLote in RowTrailer_Lote)
				{
					sVr = RowTrLote["valor_total"].ToString().Trim();
					s_tipo = RowTrLote["tipo_registro"].ToString().Trim();

					if (sVr != "" && sVr.Length > 2)
					{
						// As in the supplier trailer, the substrings rejoin into the original
						// text, and values of two characters or fewer are left out of the sum.
						v_valor = Convert.ToDecimal(sVr.Substring(0, sVr.Length - 2) +
						 sVr.Substring(sVr.Length - 2, 2));

						soma_valor = soma_valor + v_valor;
					}
				}
				_Arquivo.AppendFormat("{0}", "9");
				_Arquivo.AppendFormat("{0}", stipo_registro.ToString().PadRight(367, ' ').Substring(0, 367));
				_Arquivo.AppendFormat("{0}", qtdeRegistro.ToString().PadLeft(8, '0').Substring(0, 8));
				_Arquivo.AppendFormat("{0}", soma_valor.ToString().PadLeft(15, '0'));
				_Arquivo.AppendFormat("{0}", nro_remessa.PadLeft(3, '0').Substring(0, 3));
				_Arquivo.AppendFormat("{0}", sequencia.ToString().PadLeft(6, '0').Substring(0, 6));

				_Arquivo.AppendLine();
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}
		/// <summary>
		/// Writes every detail row of one batch, choosing the record writer by tipo_pagto_sigadm,
		/// and returns the sequence number after the last row.
		/// </summary>
		public int Registro_Lote(System.Data.DataRow RowLote, string nro_remessa, System.Data.DataRow RowTriler_Arquivo, int sequencia)
		{
			System.Data.DataRow[] dataRowsTipo_Pagtos;
			int sucesso;

			try
			{
				// Rows Tipo de pagamto de acordo com o lote atual--
				dataRowsTipo_Pagtos = _oDs.Tables[2].Select("id_header_lote = " + RowLote["id"].ToString());
				sucesso = 0;
				for (int i = 0; i < dataRowsTipo_Pagtos.Length; i++)
				{
					// Pagamento de Tributos com Código de Barras(Versão 4) E Pagamento de VEÍCULO - Código de barras versão4
					System.Data.DataRow RowDetalhe = dataRowsTipo_Pagtos[i];
					if ((RowDetalhe["tipo_pagto_sigadm"].ToString() == "5") || (RowDetalhe["tipo_pagto_sigadm"].ToString() == "7"))
					{
						Tipo_pagto_5_7(RowDetalhe, RowLote, sequencia);
					}
					// DOC (Pagamento SEM Código de Barras)
					else if (RowDetalhe["tipo_pagto_sigadm"].ToString() == "6")
					{
						Tipo_pagto_6(RowDetalhe, RowLote, sequencia);
					}
					// Pagamento de TÍTULOS de outros bancos (COMPE-SFI) - boleto     
					else if (RowDetalhe["tipo_pagto_sigadm"].ToString() == "8")
					{
						Tipo_pagto_8(RowDetalhe, RowLote, sequencia);
					}

					// Pagamento de Liquidação bancária tributos (SEM CÓD.BARRAS (SPB)Versão 1	
					// Pagamento de Liquidação bancária tributos (SEM CÓD.BARRAS (STR)Versão     
					// Pagamento de Liquidação bancária tributos (SEM CÓD.BARRAS (ARD)Versão  	
					// Pagamento de Liquidação bancária tributos (SEM CÓD.BARRAS (OB )Versão 	
					else if (RowDetalhe["tipo_pagto_sigadm"].ToString() == "E")
					{
						Tipo_pagto_E(RowDetalhe, nro_remessa, RowLote, sequencia);
					}
					// Pagamento de Concessionárias de serviços públicos(Com código de barras)  Versão 1
					// Pagamento de Guias de Recolhimento da receita federal (GRF) Versão 1      
					// Pagamento de Tributos com código de barras (FGTS) Versão 1       
					else if ((RowDetalhe["tipo_pagto_sigadm"].ToString() == "H") || (RowDetalhe["tipo_pagto_sigadm"].ToString() == "J") || (RowDetalhe["tipo_pagto_sigadm"].ToString() == "K")
						 || (RowDetalhe["tipo_pagto_sigadm"].ToString() == "M") || (RowDetalhe["tipo_pagto_sigadm"].ToString() == "O"))
					{
						Tipo_pagto_H_J_K_M_O(RowDetalhe, nro_remessa, RowLote, sequencia);
					}
					// Pagamento de DARF NORMAL (SEM CÓD.BARRAS) Versão 1      
					else if (RowDetalhe["tipo_pagto_sigadm"].ToString() == "F")
					{
						Tipo_pagto_F(RowDetalhe, nro_remessa, RowLote, sequencia);
					}
					// Pagamento de Concessionárias/tributo com códigos de barras( Sem Lote) versão 1  
					else if (RowDetalhe["tipo_pagto_sigadm"].ToString() == "I")
					{
						Tipo_pagto_I(RowDetalhe, nro_remessa, RowLote, sequencia);
					}
					// Pagamento de DARF SIMPLES Versão 1   
					else if (RowDetalhe["tipo_pagto_sigadm"].ToString() == "D")
					{
						Tipo_pagto_D(RowDetalhe, nro_remessa, RowLote, sequencia);
					}
					// The sequence advances for every detail row, including a row whose type
					// matches no branch and writes nothing, which leaves a gap in the numbering.
					sequencia++;
				}
				sucesso = sequencia;
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
			return sucesso;
		}
		/// <summary>
		/// Collects, from each type-1 line, the eight-digit number at index 54 (tipo 1) or the
		/// ten-digit one at index 22 (tipo 2). It returns them as comma-separated strings kept
		/// short enough for a later query.
		/// </summary>
		public List<string> LerArquivo_Rem_Pagto_Eletronico(Stream Arquivo, int tipo)
		{
			StreamReader objReader = null;

			List<string> list = null;

			try
			{
				list = new List<string>();
				string oRecibos = string.Empty;
				string sLine = string.Empty;
				//Inicializa a variavel de controle.
				int i = 0;

				objReader = new StreamReader(Arquivo);

				while (!objReader.EndOfStream)
				{
					sLine = objReader.ReadLine();

					if (sLine.Substring(0, 1) == "1")
					{
						// The separator is added before the check that may flush the chunk, and
						// only when the current chunk already holds a number.
						if (oRecibos != "") { oRecibos = oRecibos + ","; }

						if (tipo == 1)
						{
							oRecibos = oRecibos + sLine.Substring(54, 8);
						}
						else if (tipo == 2)
						{
							oRecibos = oRecibos + sLine.Substring(22, 10);
						}

						// A chunk is flushed once it passes 7991 characters. With tipo 1, each
						// number adds nine characters, so a chunk closes at 889 numbers and 8000
						// characters; with tipo 2 it closes at 727 numbers and 7996 characters.
						if (oRecibos != "" && oRecibos.Length > (8000 - 9))
						{
							list.Add(oRecibos);
							oRecibos = "";
						}

						i++;
					}
				}

				// The partial last chunk is kept; a file with no type-1 lines returns an empty
				// list.
				if (oRecibos != "")
				{
					list.Add(oRecibos);
				}
				return list;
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
			finally
			{
				objReader = null;
			}
		}
		/// <summary>
		/// A supplier header must have RETORNO at index 2, and a tax-payment header must have 2 at
		/// index 17. Any other first line passes on to the date parse, which sets Data_Arquivo and
		/// may throw.
		/// </summary>
		public bool Valida_Ret_Pagto_Eletronico(Stream oArquivo)
		{
			try
			{
				oArquivo.Position = 0;
				string linha1 = new StreamReader(oArquivo).ReadLine();

				if (linha1.Substring(11, 15) == "PAGTOS FORNECED" && linha1.Substring(2, 7) != "RETORNO")
				{
					_ErroValidacaoRetorno = "Arquivo informado não é de retorno.";
					return false;
				}
				else if (linha1.Substring(18, 11) == "ARRECADACAO" && linha1.Substring(17, 1) != "2")
				{
					_ErroValidacaoRetorno = "Arquivo informado não é de retorno.";
					return false;
				}
				else
				{
					_Data_Arquivo = Retorna_DataArquivo_Arq_Retorno(linha1);
					return true;
				}
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}
		/// <summary>
		/// Supplier headers hold DDMMYY at index 94 (150324 → 15/03/2024). Any other header is read
		/// as yyyyMMdd at index 91 (20240315 → 15/03/2024). Both are parsed by the current culture.
		/// </summary>
		public DateTime Retorna_DataArquivo_Arq_Retorno(string linhaHeader)
		{
			try
			{
				DateTime data_arquivo;
        data_arquivo = new DateTime();

				if (linhaHeader.Substring(11, 15) == "PAGTOS FORNECED")
				{
					data_arquivo = Convert.ToDateTime(linhaHeader.Substring(94, 2) + "/" +
						linhaHeader.Substring(96, 2) + "/" + "20" +
						linhaHeader.Substring(98, 2) + " 00:00:00");
				}
				else
				{
					data_arquivo = Convert.ToDateTime(linhaHeader.Substring(97, 2) + "/" +
						linhaHeader.Substring(95, 2) + "/" +
						linhaHeader.Substring(91, 4) + " 00:00:00");
				}

				return data_arquivo;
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
		public DataTable LeDetalhes_Arq_Retorno(Stream Arquivo, int id_Arquivo_Retorno)
		{
			try
			{
				StreamReader objReader = new StreamReader(Arquivo);
				DataTable dt = null;
				string sLine = objReader.ReadLine();

				// Rewinds after peeking at the header. The chosen reader creates its own
				// StreamReader, so it starts from the header line again and reads its remittance
				// number.
				Arquivo.Position = 0;
				// Verifica o arq de retorno eh de fornecedores ou arrecadações
				if (sLine.Substring(11, 15) == "PAGTOS FORNECED")
				{
					dt = LeDetalhes_Arq_Retorno_Fornecedores(Arquivo, id_Arquivo_Retorno);
				}
				else if (sLine.Substring(18, 11) == "ARRECADACAO")
				{
					dt = LeDetalhes_Arq_Retorno_Arrecadacoes(Arquivo, id_Arquivo_Retorno);
				}
				// Retorno não corresponde a nenhum layout implementado
				else
				{
					// An unrecognized header returns null instead of throwing.
					dt = null;
				}
				return dt;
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
			finally
			{
			}
		}
		/// <summary>
		/// Builds one row per launch number found in a supplier return. Later lines for the same
		/// launch merge into the existing row, and their descriptions are joined with |.
		/// </summary>
		public DataTable LeDetalhes_Arq_Retorno_Fornecedores(Stream Arquivo, int id_Arquivo_Retorno)
		{
			StreamReader objReader = null;
			DataTable dt = null;

			try
			{
				objReader = new StreamReader(Arquivo);
				dt = new DataTable();
				string sLine;
				int registro_detalhe = 0;
				int lancto = 0;
				int remessa = 0;
				DateTime? vencto = null;
				decimal valor = 0;
				string autenticacao = string.Empty;
				string ocorrencias_banco = string.Empty;
				string operacao = string.Empty;
				string descricao_ocorrencia = string.Empty;
				string doc_number = string.Empty;

				dt.Columns.Add("IdArquivos_Retorno", typeof(int));
				dt.Columns.Add("Lancto", typeof(int));
				dt.Columns.Add("Remessa", typeof(int));
				dt.Columns.Add("Vencto", typeof(DateTime));
				dt.Columns.Add("Valor", typeof(decimal));
				dt.Columns.Add("Autenticacao", typeof(string));
				dt.Columns.Add("Ocorrencia_Banco", typeof(string));
				dt.Columns.Add("Descricao_Ocorrencia", typeof(string));
				dt.Columns.Add("Operacao", typeof(string));
				dt.Columns.Add("Nro_Documento", typeof(string));

				while (!objReader.EndOfStream)
				{
					sLine = objReader.ReadLine();

					// Inicializa as variáveis de controle
					lancto = 0;
					vencto = null;
					valor = 0;

					if (sLine.Trim() == "") { continue; }

					if (sLine.Substring(0, 1) == "0")
					{
						// The remittance number from the header at index 388 is kept for every
						// detail line that follows.
						if (sLine.Substring(388, 6).Trim() != "")
						{
							remessa = Convert.ToInt32(sLine.Substring(388, 6));
						}
					}

					if (sLine.Substring(0, 1) == "1")
					{
						if (sLine.Substring(54, 8).Trim() != "") { lancto = Convert.ToInt32(sLine.Substring(54, 8)); }
						operacao = sLine.Substring(107, 1).Trim();

						// For operation L, a non-zero DDMMYY date at index 384 is preferred.
						// Otherwise the date at index 146 is used, and a zero date leaves Vencto
						// null.
						if (operacao == "L" && sLine.Substring(384, 6).Trim() != "" && Convert.ToInt64(sLine.Substring(384, 6).Trim()) != 0)
						{
							vencto = Convert.ToDateTime(sLine.Substring(384, 2) + "/" + sLine.Substring(386, 2) +
								"/" + "20" + sLine.Substring(388, 2));
						}

						if (!vencto.HasValue && sLine.Substring(146, 6).Trim() != "" && Convert.ToInt64(sLine.Substring(146, 6).Trim()) != 0)
						{
							vencto = Convert.ToDateTime(sLine.Substring(146, 2) + "/"
							+ sLine.Substring(148, 2) + "/" + "20" + sLine.Substring(150, 2));
						}

						// The 13 digits at index 152 become 11 integer digits, a comma and 2
						// decimals. For example, 0000000012345 becomes "00000000123,45", which
						// parses to 123.45 only where the culture's decimal separator is a comma.
						if (sLine.Substring(152, 13).Trim() != "") { valor = Convert.ToDecimal(sLine.Substring(152, 11) + "," + sLine.Substring(163, 2)); }
						doc_number = sLine.Substring(79, 10);
						ocorrencias_banco = sLine.Substring(108, 2).Trim();
						string motivo_ocorrencia = sLine.Substring(165, 3).Trim();
						descricao_ocorrencia = Descricao_Ocorrencias_Arq_Retorno_Fornecedores(ocorrencias_banco, motivo_ocorrencia);

						// Launch 0 always gets its own row. Any other launch is added only on
						// first sight, so a return listing one payment several times yields a
						// single row.
						if (lancto == 0 || dt.Select("Lancto = " + lancto.ToString()).Length == 0)
						{
							dt.Rows.Add(new object[] {
									  id_Arquivo_Retorno,lancto,remessa,vencto,valor,autenticacao,ocorrencias_banco,descricao_ocorrencia,operacao,doc_number});
							registro_detalhe++;
						}
						else
						{
							// A later L line with occurrence 01 overwrites remittance, date,
							// value, operation and occurrence, and appends its description.
							if (operacao == "L" && ocorrencias_banco == "01")
							{
								dt.Select("Lancto = " + lancto.ToString())[0]["Remessa"] = remessa;
								dt.Select("Lancto = " + lancto.ToString())[0]["Vencto"] = vencto;
								dt.Select("Lancto = " + lancto.ToString())[0]["Valor"] = valor;
								dt.Select("Lancto = " + lancto.ToString())[0]["Operacao"] = operacao;
								dt.Select("Lancto = " + lancto.ToString())[0]["Ocorrencia_Banco"] = ocorrencias_banco;
								dt.Select("Lancto = " + lancto.ToString())[0]["Descricao_Ocorrencia"] +=
									((string)dt.Select("Lancto = " + lancto.ToString())[0]["Descricao_Ocorrencia"] == "" ?
									descricao_ocorrencia : "|" + descricao_ocorrencia);
							}
							else
							{
								// Any other later line changes the stored occurrence only when the
								// row is not already L/01, so an accepted launch keeps that status
								// while its descriptions still accumulate.
								if (dt.Select("Lancto = " + lancto.ToString())[0]["Ocorrencia_Banco"].ToString() != "01"
									|| dt.Select("Lancto = " + lancto.ToString())[0]["Operacao"].ToString() != "L")
								{
									dt.Select("Lancto = " + lancto.ToString())[0]["Ocorrencia_Banco"] = ocorrencias_banco;
								}
								dt.Select("Lancto = " + lancto.ToString())[0]["Descricao_Ocorrencia"] +=
									((string)dt.Select("Lancto = " + lancto.ToString())[0]["Descricao_Ocorrencia"] == "" ?
									descricao_ocorrencia : "|" + descricao_ocorrencia);
							}
						}
					}
				}
				return dt;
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
			finally
			{
				objReader = null;
				if (dt != null) { dt.Dispose(); }
			}
		}
		/// <summary>
		/// Builds the description of a supplier-return line. When a reason code is present, only
		/// the reason texts are returned and cod_ocorrencia is ignored. Otherwise the occurrence
		/// code alone is described, and an unlisted code gives an empty string.
		/// </summary>
		protected string Descricao_Ocorrencias_Arq_Retorno_Fornecedores(string cod_ocorrencia, string motivo_ocorrencia)
		{
			string sOcorrencias = string.Empty;
			string sRetorno_formatado = string.Empty;
			string prmMotivo = string.Empty;


			try
			{
				if (string.IsNullOrWhiteSpace(cod_ocorrencia)) { return ""; }

				// Outros códigos de ocorrencias
				if (motivo_ocorrencia != "" && motivo_ocorrencia != "000")
				{
					// The reasons are read three characters at a time, so 100157 gives "100 -
					// …|157 - …". The loop ends when nothing but blanks or 000 remains.
					while (motivo_ocorrencia.Trim() != "" && motivo_ocorrencia.Trim() != "000")
					{
						prmMotivo = motivo_ocorrencia.Substring(0, 3);
						if (prmMotivo == "076") { sRetorno_formatado = "076 - Bloqueio judicial - Saldo Insulficiente"; }
						else if (prmMotivo == "100") { sRetorno_formatado = "100 - Conta Corrente não cadastrada"; }
						else if (prmMotivo == "112") { sRetorno_formatado = "112 - Transação inválida - Já cadastrada"; }
						else if (prmMotivo == "114") { sRetorno_formatado = "114 - Alteração inválida - Compromisso liberado para pagamento"; }
						else if (prmMotivo == "119") { sRetorno_formatado = "119 - Exclusão inválida - CMP liberado para pagamento"; }
						else if (prmMotivo == "130") { sRetorno_formatado = "130 - Compromisso com pagamento efetuado"; }
						else if (prmMotivo == "132") { sRetorno_formatado = "132 - Fornecedor não cadastrado"; }
						else if (prmMotivo == "139") { sRetorno_formatado = "139 - Compromisso não cadastrado"; }
						else if (prmMotivo == "145") { sRetorno_formatado = "145 - Autorização inválida pre. conferência msg."; }
						else if (prmMotivo == "148") { sRetorno_formatado = "148 - Transação inválida - Redigitação pendente"; }
						else if (prmMotivo == "157") { sRetorno_formatado = "157 - Agência C/C inválida"; }
						else if (prmMotivo == "195") { sRetorno_formatado = "195 - Cob agência débito = agência para pagamento"; }
						else if (prmMotivo == "196") { sRetorno_formatado = "196 - Cob data pagamento = data vencimento"; }
						else if (prmMotivo == "197") { sRetorno_formatado = "197 - Data pagto feriado agência pagto ou agência débito"; }
						else if (prmMotivo == "198") { sRetorno_formatado = "198 - Compromisso já debitado do cliente"; }
						else if (prmMotivo == "200") { sRetorno_formatado = "200 - Nome/Endereço do fornecedor obrigatório"; }
						else if (prmMotivo == "201") { sRetorno_formatado = "201 - Cód. do fornecedor deve ser numérico"; }
						else if (prmMotivo == "202") { sRetorno_formatado = "202 - Cód. do fornecedor com dígito inválido"; }
						else if (prmMotivo == "203") { sRetorno_formatado = "203 - CNPJ/CPF deve ser numérico"; }
						else if (prmMotivo == "204") { sRetorno_formatado = "204 - CNPJ/CPF com dígito inválido"; }
						else if (prmMotivo == "206") { sRetorno_formatado = "206 - Banco para crédito deve ser numérico"; }
						else if (prmMotivo == "207") { sRetorno_formatado = "207 - Agência para crédito não numérica"; }
						else if (prmMotivo == "210") { sRetorno_formatado = "210 - Banco para crédito não cadastrado"; }
						else if (prmMotivo == "213") { sRetorno_formatado = "213 - Volume já processado, dados duplicados"; }
						else if (prmMotivo == "216") { sRetorno_formatado = "216 - Cob data pagamento inválida"; }
						else if (prmMotivo == "217") { sRetorno_formatado = "217 - Compromisso bloqueado por insuficiência de saldo"; }
						else if (prmMotivo == "240") { sRetorno_formatado = "240 - Autorização via arquivo não termitida"; }
						else if (prmMotivo == "250") { sRetorno_formatado = "250 - Data de vencimento ou valor inválido"; }
						else if (prmMotivo == "251") { sRetorno_formatado = "251 - Data de vencimento inválida"; }
						else if (prmMotivo == "252") { sRetorno_formatado = "252 - Tipo de pagamento inválido"; }
						else if (prmMotivo == "253") { sRetorno_formatado = "253 - Data de pagamento inválida"; }
						else if (prmMotivo == "254") { sRetorno_formatado = "254 - Banco portador do título deve ser numérico"; }
						else if (prmMotivo == "255") { sRetorno_formatado = "255 - Agência para pagamento inválida"; }
						else if (prmMotivo == "258") { sRetorno_formatado = "258 - Tipo de documento do compromisso não cadastrado"; }
						else if (prmMotivo == "259") { sRetorno_formatado = "259 - Moeda não cadastrada"; }
						else if (prmMotivo == "260") { sRetorno_formatado = "260 - Data de pagamento menor ou igual a data de hoje"; }
						else if (prmMotivo == "261") { sRetorno_formatado = "261 - Banco portador do título não cadastrado"; }
						else if (prmMotivo == "262") { sRetorno_formatado = "262 - Agência para pagamento não cadastrada"; }
						else if (prmMotivo == "264") { sRetorno_formatado = "264 - Dados incompletos para pagamento"; }
						else if (prmMotivo == "265") { sRetorno_formatado = "265 - Dados incompletos para pagamento com DOC."; }
						else if (prmMotivo == "266") { sRetorno_formatado = "266 - Pagamento CC faltando dados"; }
						else if (prmMotivo == "269") { sRetorno_formatado = "269 - Compromisso versus agência para pagamento incompleto"; }
						else if (prmMotivo == "271") { sRetorno_formatado = "271 - Compromisso já autorizado ou bloqueado"; }
						else if (prmMotivo == "303") { sRetorno_formatado = "303 - Data inválida"; }
						else if (prmMotivo == "304") { sRetorno_formatado = "304 - Movimento sem Header (Agência/Conta diferente entre Header e Detalhe)"; }
						else if (prmMotivo == "312") { sRetorno_formatado = "312 - Número do documento (compromisso) inválido"; }
						else if (prmMotivo == "313") { sRetorno_formatado = "313 - Compromisso já cadastrado"; }
						else if (prmMotivo == "314") { sRetorno_formatado = "314 - Câmara de compensação inválida"; }
						else if (prmMotivo == "315") { sRetorno_formatado = "315 - Valor do abatimento inválido"; }
						else if (prmMotivo == "316") { sRetorno_formatado = "316 - Valor do juro/multa inválido"; }
						else if (prmMotivo == "317") { sRetorno_formatado = "317 - Conta corrente não numérica"; }
						else if (prmMotivo == "323") { sRetorno_formatado = "323 - Código de instrução inválido"; }
						else if (prmMotivo == "324") { sRetorno_formatado = "324 - Agência/Cliente está diferente do registro Header"; }
						else if (prmMotivo == "325") { sRetorno_formatado = "325 - Falta registro numérico XXXX."; }
						else if (prmMotivo == "326") { sRetorno_formatado = "326 - Registro fora de ordem"; }
						else if (prmMotivo == "327") { sRetorno_formatado = "327 - Numérico do registro deve ser numérico"; }
						else if (prmMotivo == "328") { sRetorno_formatado = "328 - Cliente difere em relação ao informado"; }
						else if (prmMotivo == "331") { sRetorno_formatado = "331 - Valor autorizado inválido"; }
						else if (prmMotivo == "332") { sRetorno_formatado = "332 - Compromisso inválido"; }
						else if (prmMotivo == "333") { sRetorno_formatado = "333 - Compromisso não pode ser bloqueado"; }
						else if (prmMotivo == "334") { sRetorno_formatado = "334 - Compromisso não pode ser desbloqueado"; }
						else if (prmMotivo == "335") { sRetorno_formatado = "335 - Código de alegação inválido"; }
						else if (prmMotivo == "336") { sRetorno_formatado = "336 - Descrição de alegação inválida"; }
						else if (prmMotivo == "337") { sRetorno_formatado = "337 - Cliente inválido"; }
						else if (prmMotivo == "347") { sRetorno_formatado = "347 - Valor autorizado não numérico"; }
						else if (prmMotivo == "371") { sRetorno_formatado = "371 - Agência para crédito inválida"; }
						else if (prmMotivo == "375") { sRetorno_formatado = "375 - Agência/Conta corrente inválida"; }
						else if (prmMotivo == "378") { sRetorno_formatado = "378 - Banco portador inválido"; }
						else if (prmMotivo == "379") { sRetorno_formatado = "379 - Banco destino inválido"; }
						else if (prmMotivo == "382") { sRetorno_formatado = "382 - Compromisso duplicado"; }
						else if (prmMotivo == "536") { sRetorno_formatado = "536 - Linha digitável inválida"; }
						else if (prmMotivo == "537") { sRetorno_formatado = "537 - Registro rejeitado na crítica prévia"; }
						else if (prmMotivo == "538") { sRetorno_formatado = "538 - Data inválida para tipo de pagamento 'CHQ'"; }
						else if (prmMotivo == "606") { sRetorno_formatado = "606 - Dígito do código de barras inválido"; }
						else if (prmMotivo == "654") { sRetorno_formatado = "654 - TED inferior ao valor mínimo"; }
						else if (prmMotivo == "632") { sRetorno_formatado = "632 - Conta investimento de outra titularidade"; }
						else if (prmMotivo == "633") { sRetorno_formatado = "633 - Conta destino não é conta investimento"; }
						else if (prmMotivo == "634") { sRetorno_formatado = "634 - Conta destino não é conta de investimento"; }
						else if (prmMotivo == "636") { sRetorno_formatado = "636 - Não permitido. Valor acima do limite"; }
						else if (prmMotivo == "639") { sRetorno_formatado = "639 - Tipo de DOC igual DOC para CCI"; }
						else if (prmMotivo == "640") { sRetorno_formatado = "640 - Agência ou conta investimento inválida"; }
						else if (prmMotivo == "650") { sRetorno_formatado = "650 - Inclusão invaçida para CAB"; }
						else if (prmMotivo == "651") { sRetorno_formatado = "651 - TED após o horário limite (Após 17 hrs)"; }
						else if (prmMotivo == "654") { sRetorno_formatado = "654 - TED inferior ao valor mínimo"; }
						else if (prmMotivo == "782") { sRetorno_formatado = "782 - Banco não operante"; }
						else if (prmMotivo == "786") { sRetorno_formatado = "786 - Registro não encontrado no SPB"; }
						else if (prmMotivo == "813") { sRetorno_formatado = "813 - Cliente não cretita CM"; }
						else if (prmMotivo == "860") { sRetorno_formatado = "860 - Banco de destino inválido para TED"; }
						else if (prmMotivo == "875") { sRetorno_formatado = "875 - Conta BI não aceita favorecido PF"; }
						else if (prmMotivo == "876") { sRetorno_formatado = "876 - Favorecido deve ser diferente de instrituição financeira (BI)"; }
						else if (prmMotivo == "882") { sRetorno_formatado = "882 - Contas origem e destino não são iguais"; }
						else if (prmMotivo == "883") { sRetorno_formatado = "883 - Conta destino não pertence ao titular da CCI"; }
						else if (prmMotivo == "884") { sRetorno_formatado = "884 - Fator de vencimento/código de barras inválido"; }
						else if (prmMotivo == "885") { sRetorno_formatado = "885 - Conta tipo marca 76"; }
						else if (prmMotivo == "886") { sRetorno_formatado = "886 - Valor da parcela inválido na plataforma de cobrança"; }
						else if (prmMotivo == "887") { sRetorno_formatado = "887 - Valor do boleto invalido na plataforma de cobrança"; }
						else if (prmMotivo == "888") { sRetorno_formatado = "888 - Título não encontrado na base de dados"; }
						else if (prmMotivo == "889") { sRetorno_formatado = "889 - Título bloqueado na base"; }
						else if (prmMotivo == "890") { sRetorno_formatado = "890 - Sistema em contingência - Título valor maior que referência"; }
						else if (prmMotivo == "891") { sRetorno_formatado = "891 - Sistema em contingência - Título vencido"; }
						else if (prmMotivo == "892") { sRetorno_formatado = "892 - Sistema em contingência - Título indexado"; }
						else if (prmMotivo == "893") { sRetorno_formatado = "893 - Beneficiário divergente na plataforma de boletos"; }
						else if (prmMotivo == "894") { sRetorno_formatado = "894 - Limite de pagamentos parciais excedidos"; }
						else if (prmMotivo == "895") { sRetorno_formatado = "895 - Compromisso com pagamento já efetuado / Boleto já liquidado / Boleto já baixado"; }
						else if (prmMotivo == "896") { sRetorno_formatado = "896 - Manutenção não permitida - Boleto em análise na base de dados"; }
						else if (prmMotivo == "897") { sRetorno_formatado = "897 - Base de boletos de pagamentos indisponível"; }

						if (sOcorrencias == "") { sOcorrencias = sRetorno_formatado; }
						else { sOcorrencias = sOcorrencias + "|" + sRetorno_formatado; }

						motivo_ocorrencia = motivo_ocorrencia.Remove(0, 3);
					}
				}
				// Operações válidas
				else if (cod_ocorrencia == "01") { sOcorrencias = "01 - Inclusão aceita"; }
				else if (cod_ocorrencia == "02") { sOcorrencias = "02 - Alteração aceita"; }
				else if (cod_ocorrencia == "03") { sOcorrencias = "03 - Exclusão aceita"; }
				else if (cod_ocorrencia == "04") { sOcorrencias = "04 - Autorização aceita"; }
				else if (cod_ocorrencia == "05") { sOcorrencias = "05 - Bloqueio aceito"; }
				else if (cod_ocorrencia == "06") { sOcorrencias = "06 - Desbloqueio aceito"; }
				else if (cod_ocorrencia == "11") { sOcorrencias = "11 - Inclusão rejeitada"; }
				else if (cod_ocorrencia == "12") { sOcorrencias = "12 - Alteração rejeitada"; }
				else if (cod_ocorrencia == "13") { sOcorrencias = "13 - Exclusão rejeitada"; }
				else if (cod_ocorrencia == "14") { sOcorrencias = "14 - Autorização rejeitada"; }
				else if (cod_ocorrencia == "15") { sOcorrencias = "15 - Bloqueio rejeitado"; }
				else if (cod_ocorrencia == "16") { sOcorrencias = "16 - Desbloqueio rejeitado"; }

				return sOcorrencias;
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
		/// <summary>
		/// Reads every tax-payment detail line into its own row, with no merging by launch number.
		/// </summary>
		public DataTable LeDetalhes_Arq_Retorno_Arrecadacoes(Stream Arquivo, int id_Arquivo_Retorno)
		{
			StreamReader objReader = null;
			DataTable dt = null;

			try
			{
				objReader = new StreamReader(Arquivo);
				dt = new DataTable();
				string sLine;
				int registro_detalhe = 0;
				int lancto = 0;
				int remessa = 0;
				DateTime? vencto = null;
				decimal valor = 0;
				string autenticacao = string.Empty;
				string ocorrencias_banco = string.Empty;
				string operacao = string.Empty;
				string descricao_ocorrencia = string.Empty;
				string doc_number = string.Empty;

				dt.Columns.Add("IdArquivos_Retorno", typeof(int));
				dt.Columns.Add("Lancto", typeof(int));
				dt.Columns.Add("Remessa", typeof(int));
				dt.Columns.Add("Vencto", typeof(DateTime));
				dt.Columns.Add("Valor", typeof(decimal));
				dt.Columns.Add("Autenticacao", typeof(string));
				dt.Columns.Add("Ocorrencia_Banco", typeof(string));
				dt.Columns.Add("Descricao_Ocorrencia", typeof(string));
				dt.Columns.Add("Operacao", typeof(string));
				dt.Columns.Add("Nro_Documento", typeof(string));

				while (!objReader.EndOfStream)
				{
					sLine = objReader.ReadLine();

					// Inicializa as variáveis de controle
					lancto = 0;
					vencto = null;
					valor = 0;

					if (sLine.Trim() == "") { continue; }

					if (sLine.Substring(0, 1) == "0")
					{
						// The three-digit remittance number at index 391 of the header is kept for
						// every detail line that follows.
						if (sLine.Substring(391, 3).Trim() != "")
						{
							remessa = Convert.ToInt32(sLine.Substring(391, 3));
						}
					}

					if (sLine.Substring(0, 1) == "1")
					{
						if (sLine.Substring(22, 10).Trim() != "") { lancto = Convert.ToInt32(sLine.Substring(22, 10)); }

						// A non-zero yyyyMMdd date at index 32 is rebuilt as day/month/year, so
						// 20240315 becomes 15/03/2024. A zero date leaves Vencto null.
						if (sLine.Substring(32, 8).Trim() != "" && Convert.ToInt64(sLine.Substring(32, 8).Trim()) != 0)
						{
							vencto = Convert.ToDateTime(sLine.Substring(38, 2) + "/" + sLine.Substring(36, 2) +
								"/" + sLine.Substring(32, 4));
						}

						// The 15 digits at index 40 become 13 integer digits, a comma and 2
						// decimals, for example 000000000012345 → 123.45.
						if (sLine.Substring(40, 15).Trim() != "") { valor = Convert.ToDecimal(sLine.Substring(40, 13) + "," + sLine.Substring(53, 2)); }

						doc_number = sLine.Substring(3, 7);
						operacao = sLine.Substring(1, 2).Trim();
						ocorrencias_banco = sLine.Substring(18, 2).Trim();
						descricao_ocorrencia = Descricao_Ocorrencias_Arq_Retorno_Arrecadacoes(operacao, ocorrencias_banco);

						// The operation code read at index 1 only feeds the description; the
						// Operacao column itself is stored empty.
						dt.Rows.Add(new object[] {
									id_Arquivo_Retorno,lancto,remessa,vencto,valor,autenticacao,ocorrencias_banco,descricao_ocorrencia,"",doc_number});
						registro_detalhe++;
					}
				}
				return dt;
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
			finally
			{
				objReader = null;
				if (dt != null) { dt.Dispose(); }
			}
		}
		/// <summary>
		/// Code 02 is described by the operation (01 inclusion, 04 exclusion, 05 change), and code
		/// 03 is a rejected inclusion. Every other pairing, including 02 with another operation,
		/// returns an empty string.
		/// </summary>
		protected string Descricao_Ocorrencias_Arq_Retorno_Arrecadacoes(string Tipo_Operacao, string Cod_Ocorrencia)
		{
			string s_formatado = string.Empty;

      try
			{
				if (string.IsNullOrWhiteSpace(Cod_Ocorrencia)) { return ""; }

				// Outros códigos de ocorrencias
				if (Cod_Ocorrencia == "02")
				{
					if (Tipo_Operacao == "01") { s_formatado = "01 - Inclusão aceita"; }
					else if (Tipo_Operacao == "04") { s_formatado = "04 - Exclusão aceita"; }
					else if (Tipo_Operacao == "05") { s_formatado = "05 - Alteração aceita"; }
				}
				else if (Cod_Ocorrencia == "03") { s_formatado = "Inclusão rejeitada"; }
				return s_formatado;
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

		// Remessa e retorno de débito em conta
		public DataSet LerDebitoAutomatico(StringBuilder oArquivo)
		{
			throw new Exception("Retorno de pagamento eletronico não implementado");
		}
		#endregion
		#region Membros não suportados
		// Layouts this bank has no implementation of here: every such member of the interface
		// throws NotSupportedException (the library's convention, see Somapay).
		public string Descricao_Ocorrencias_Arq_Retorno(string ocorrencias) => throw new NotSupportedException();

		public DataSet LeituraRetorno_PIX_QRCode(StringBuilder oArquivo) => throw new NotSupportedException();

		public DataTable LerArquivo(Stream Arquivo) => throw new NotSupportedException();

		public DataSet LerArquivo_CredSalario(Stream Arquivo) => throw new NotSupportedException();

		public DataSet LerArquivo_DebitoCC(Stream Arquivo) => throw new NotSupportedException();

		public List<Arquivos_Gerados> Montar_Arquivo_CredSalario(DataSet oDs) => throw new NotSupportedException();

		public StringBuilder Montar_Arquivo_DebitoCC(DataSet oDs, DateTime dataremessa, string convenio, int tipo_debito) => throw new NotSupportedException();

		public StringBuilder Montar_Arquivo_GPS(DataSet oDs) => throw new NotSupportedException();

		public StringBuilder Montar_Arquivo_GPS(DataTable oDt) => throw new NotSupportedException();

		public DateTime? Pega_Data_ArqRetorno_PIX(string linha) => throw new NotSupportedException();

		public bool Valida_Arq_Retorno_PIX(Stream oArquivo) => throw new NotSupportedException();
		#endregion
	}
}
