/*
 * Holds the filters for an available-cheques report and turns them into a PDF through a Stimulsoft
 * template. RelChequesDisponiveis keeps the bank-account range, quantity limit and flags, and
 * renders them as an HTML summary. RelChequesDisponiveisProcess receives that object, and once
 * StringConexao and CodigoSistema are set, ImprimirBase queries Cheques.ListaChequeDisponivel,
 * stores the DataSet back on the parameter object, names its tables and binds them to a new
 * StiReport. Imprimir hands back that report, Relatorio exports it to PDF bytes, and GerarPdf
 * writes it to a file under DiretorioGerado.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SyvaVia;

namespace ObteRa
{
    [Serializable]
    public class RelChequesDisponiveis : Processo
    {
        /// <summary>
        /// Start and end of the bank account range, shown as "{ini} até {fin}" and passed unchanged
        /// to the query.
        /// </summary>
        protected internal int _BancaIni;
        protected internal int _BancaFin;
        /// <summary>
        /// Nullable upper limit on the cheque count; null reaches the query as null and prints as
        /// an empty value in ToString.
        /// </summary>
        protected internal int? _Quantidade;
        protected internal bool _Disponiveis;
        protected internal bool _Baixados;
        protected internal bool _SemTalao;
        protected internal string _Usuario;
        /// <summary>
        /// System code given to the template as the CodigoSistema variable; the query uses the
        /// process object's own CodigoSistema instead.
        /// </summary>
        protected internal int _Sistema;

        public RelChequesDisponiveis(int BancaIni, int BancaFin, int? Quantidade, bool Disponiveis, bool Baixados, bool SemTalao, string Usuario, int Sistema)
        {
            _BancaIni = BancaIni;
            _BancaFin = BancaFin;
            _Quantidade = Quantidade;
            _Disponiveis = Disponiveis;
            _Baixados = Baixados;
            _SemTalao = SemTalao;
            _Usuario = Usuario;
            _Sistema = Sistema;

            ProcessoTipo = ProcessoTipo.Rel_Cheques_Disponiveis; // pega tipo da classe
            // Names RelChequesDisponiveisProcess in "type,assembly" form, so this string has to
            // follow any rename or move of that class.
            NomeClasse = "ObteRa.RelChequesDisponiveisProcess,ObteRa";
        }

        /// <summary>
        /// Builds an HTML fragment with one &lt;strong&gt;-labelled line per filter, each ended by
        /// &lt;br /&gt;, and booleans shown as Sim/Não. A null _Quantidade formats as nothing, so
        /// that line ends at "menor ou igual a: " with no number.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder(string.Empty);

            int Sistema = _Sistema;

            sb.AppendFormat("<strong>Conta bancária</strong>: {0} até {1}", _BancaIni, _BancaFin);
            sb.Append("<br />");

            string Disponiveis = string.Empty;
            if (_Disponiveis)
                Disponiveis = "Sim";
            else
                Disponiveis = "Não";

            sb.AppendFormat("<strong>Imprimir somente contas com cheques disponíveis</strong>: {0}", Disponiveis);
            sb.Append("<br />");

            sb.AppendFormat("<strong>Quantidade de cheques menor ou igual a</strong>: {0}", _Quantidade);
            sb.Append("<br />");

            // The Baixados line is listed only when the system code is 85; for any other value it
            // is left out, although the flag is still sent to the query.
            if (Sistema == 85)
            {
                string Baixados = string.Empty;
                if (_Baixados)
                    Baixados = "Sim";
                else
                    Baixados = "Não";

                sb.AppendFormat("<strong>Imprimir contas dos condomínios baixados</strong>: {0}", Baixados);
                sb.Append("<br />");
            }

            string SemTalao = string.Empty;
            if (_SemTalao)
                SemTalao = "Sim";
            else
                SemTalao = "Não";

            sb.AppendFormat("<strong>Imprimir contas sem talão de cheques cadastrados</strong>: {0}", SemTalao);
            sb.Append("<br />");

            return sb.ToString();
        }
    }

    [Serializable]
    public class RelChequesDisponiveisProcess : IRelatorioObjProcess, IRelatoriosApp, IDisposable
    {
        // variáveis
        private RelChequesDisponiveis _RelChequesDisponiveis;

        /// <summary>
        /// Built by ImprimirBase; stays null while the query has returned no tables or no cheque
        /// rows.
        /// </summary>
        private Stimulsoft.Report.StiReport _Report;
        /// <summary>
        /// Export helper wrapping _Report; created together with it, and cleared by Imprimir when
        /// no connection string is set.
        /// </summary>
        StimulReportProcess oSR;

        private int _IdSolicitacao;
        private int _CodigoSistema;

        private string _ArquivoGerado = string.Empty;
        private string _StringConexao = string.Empty;

        private string _Mensagem_Retorno_ComConteudo = string.Empty;
        private string _Mensagem_Retorno_SemConteudo = string.Empty;

        /// <summary>
        /// A wrong argument type surfaces as a plain Exception carrying the cast message; a null
        /// argument passes the cast and fails only once a method reads the parameters.
        /// </summary>
        public RelChequesDisponiveisProcess(object RelChequesDisponiveis)
        {
            try
            {
                _RelChequesDisponiveis = (RelChequesDisponiveis)RelChequesDisponiveis;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Cleanup runs only when a connection string was set; with a blank one nothing is released
        /// here. Because Dispose only suppresses finalization, calling Dispose earlier means this
        /// body never runs.
        /// </summary>
        ~RelChequesDisponiveisProcess() //Destrutor da Classe
        {
            if (!(string.IsNullOrWhiteSpace(_StringConexao)))
            {
                if (!(_Report is null))
                    _Report.Dispose();

                if (!(oSR is null))
                    oSR = null;

                if (!(_RelChequesDisponiveis is null))
                    _RelChequesDisponiveis = null;

                Dispose();
            }
        }

        public void Dispose()
        {
            System.GC.SuppressFinalize(this);
        }

        #region "IRelatorioObjProcess Members"
        public int TipoArquivoSaida()
        {
            // Tipo de arquivo de saida que será usado na geração do relatorio
            // tipo 1 = txt , 2 = pdf
            return 2;
        }

        public string NomeArqSaida()
        {
            // neste caso como pdf, uso este nome, nao usado no processo mas
            // vai no banco
            return "RelChequesDisponiveis.pdf";
        }

        public int CodigoSistema
        {
            get
            {
                return _CodigoSistema;
            }
            set
            {
                _CodigoSistema = value;
            }
        }

        public string StringConexao
        {
            get
            {
                return _StringConexao;
            }
            set
            {
                _StringConexao = value;
            }
        }

        #endregion

        #region IRelatoriosApp Members

        public string Mensagem_Retorno_ComConteudo
        {
            get
            {
                return _Mensagem_Retorno_ComConteudo;
            }
            set
            {
                _Mensagem_Retorno_ComConteudo = value;
            }
        }

        public string Mensagem_Retorno_SemConteudo
        {
            get
            {
                return _Mensagem_Retorno_SemConteudo;
            }
            set
            {
                _Mensagem_Retorno_SemConteudo = value;
            }
        }

        public byte[] Relatorio()
        {
            // After Imprimir runs with an empty connection string, oSR is null while _Report is
            // set, so the helper is built again here.
            if (!(_Report is null))
            {
                if (oSR is null) oSR = new StimulReportProcess(_Report);
                return oSR.ExportaPdf();
            }

            return null;
        }

        /// <summary>
        /// Builds the report and, if one was produced, writes it as a PDF under DiretorioGerado and
        /// records only the file name in ArquivoGerado. With no data nothing is written, and
        /// ArquivoGerado keeps its earlier value.
        /// </summary>
        public void GerarPdf()
        {
            try
            {
                string fileName = string.Empty;
                // The name is a timestamp to the second plus milliseconds padded to three digits
                // by "00#"; for example, 7 ms gives "007" and 45 ms gives "045".
                fileName = "TaloesCheques-" + DateTime.Now.ToString("ddMMyyHHmmss") + DateTime.Now.Millisecond.ToString("00#") + ".pdf";

                ImprimirBase();

                if (!(_Report is null))
                {
                    oSR.ExportaPdf(_RelChequesDisponiveis.DiretorioGerado + @"\" + fileName);
                    _ArquivoGerado = fileName;
                    // The report is disposed once the file has been written.
                    _Report.Dispose();
                }
            }
            catch (GoException GoException)
            {
                // Each catch rethrows a new exception of the same kind with only the message, so
                // the original stack trace does not travel with it; any other exception type
                // becomes a plain Exception.
                throw new GoException(GoException.Message);
            }
            catch (GoExceptionOperacional GoExceptionOperacional)
            {
                throw new GoExceptionOperacional(GoExceptionOperacional.Message);
            }
            catch (Exception Exception)
            {
                throw new Exception(Exception.Message);
            }
        }

        public int IdSolicitacao
        {
            get
            {
                return _IdSolicitacao;
            }

            set
            {
                _IdSolicitacao = value;
            }
        }

        public int Codigo_Empresa
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        public string ArquivoGerado
        {
            get
            {
                return _ArquivoGerado;
            }
        }

        /// <summary>
        /// Returns the StiReport built by ImprimirBase as an object, or null when the query gave
        /// nothing to print.
        /// </summary>
        public object Imprimir()
        {
            try
            {
                ImprimirBase();

                if (!(_Report is null))
                    return _Report;
            }
            catch (GoException GoException)
            {
                throw new GoException(GoException.Message);
            }
            catch (GoExceptionOperacional GoExceptionOperacional)
            {
                throw new GoExceptionOperacional(GoExceptionOperacional.Message);
            }
            catch (Exception Exception)
            {
                throw new Exception(Exception.Message);
            }
            finally
            {
                // Runs after success or failure alike; when a connection string is set, the helper
                // is kept so Relatorio can reuse it.
                if (string.IsNullOrWhiteSpace(_StringConexao))
                    oSR = null;
            }
            return null;
        }

        #endregion

        /// <summary>
        /// Sends the filters plus this instance's connection string, system code and user to
        /// ListaChequeDisponivel, and stores the resulting DataSet in the parameter object's Ds,
        /// where ImprimirBase reads it.
        /// </summary>
        private void ProcessaQuery()
        {
            try
            {
                Cheques oCheques = new Cheques();

                // PEGA O DATASET ATRAVES DA FUNCTION E GUARDA NA VARIAVEL
                _RelChequesDisponiveis.Ds = oCheques.ListaChequeDisponivel(_RelChequesDisponiveis._BancaIni, _RelChequesDisponiveis._BancaFin,
                                            _RelChequesDisponiveis._Quantidade, _RelChequesDisponiveis._Baixados, _RelChequesDisponiveis._SemTalao, _StringConexao, _CodigoSistema, _RelChequesDisponiveis._Usuario);
            }
            catch (GoException GoException)
            {
                throw new GoException(GoException.Message);
            }
            catch (GoExceptionOperacional GoExceptionOperacional)
            {
                throw new GoExceptionOperacional(GoExceptionOperacional.Message);
            }
            catch (Exception Exception)
            {
                throw new Exception(Exception.Message);
            }
        }

        //Método que Imprime o Relatório
        private void ImprimirBase()
        {
            try
            {
                ProcessaQuery();

                // An empty DataSet, or one with no rows in its second table, means nothing to
                // print. The method then returns without creating a report, so _Report keeps its
                // previous value, which is null on a first call.
                if (_RelChequesDisponiveis.Ds.Tables.Count == 0)
                    return;

                if (_RelChequesDisponiveis.Ds.Tables[1].Rows.Count == 0)
                    return;

                // Tables are expected in the order header/footer, cheques, titles; the names set
                // here are the ones RegData registers them under.
                _RelChequesDisponiveis.Ds.Tables[0].TableName = "Cabecalho_Rodape";
                _RelChequesDisponiveis.Ds.Tables[1].TableName = "ChequesDisponiveis";
                _RelChequesDisponiveis.Ds.Tables[2].TableName = "Titulos";

                _Report = new Stimulsoft.Report.StiReport();
                // A fresh StiReport is created on each call, and its layout is loaded from an
                // embedded resource.
                _Report.Load(Properties.Resource_Stimul.RelChequesDisponiveis);

                oSR = new StimulReportProcess(_Report);

                // Synchronize follows RegData so the dictionary reflects the registered tables
                // before the two template variables are added.
                _Report.RegData(_RelChequesDisponiveis.Ds, false);
                _Report.Dictionary.Synchronize();
                _Report.Dictionary.Variables.Add("SemTalao", _RelChequesDisponiveis._SemTalao);
                _Report.Dictionary.Variables.Add("CodigoSistema", _RelChequesDisponiveis._Sistema);
            }
            catch (GoException GoException)
            {
                throw new GoException(GoException.Message);
            }
            catch (GoExceptionOperacional GoExceptionOperacional)
            {
                throw new GoExceptionOperacional(GoExceptionOperacional.Message);
            }
            catch (Exception Exception)
            {
                throw new Exception(Exception.Message);
            }
        }
    }
}
