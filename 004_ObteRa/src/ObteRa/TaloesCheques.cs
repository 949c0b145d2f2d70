/*
 * Holds the filters for a cheque-book report and renders it as a PDF from a Stimulsoft template.
 * TaloesCheques keeps the report kind, the bank-account, cheque-book and cheque ranges, and the
 * flags, and summarises them in HTML. TaloesChequesProcess takes that object, and with
 * StringConexao and CodigoSistema set, ImprimirBase fetches a five-table DataSet through
 * TaloesCheque.RelTaloes, stores it on the parameter object, names the tables and binds them to a
 * new StiReport with three template variables. Imprimir returns that report, Relatorio exports it
 * to PDF bytes, and GerarPdf writes it under DiretorioGerado.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SyvaVia;

namespace ObteRa
{
    [Serializable]
    public class TaloesCheques : Processo
    {
        /// <summary>
        /// Report kind: 0 shows "Resumo do talão", 1 shows "Relatório de cheques", and any other
        /// value gives an empty name. It is also passed to the query and to the template as
        /// Relatorio.
        /// </summary>
        protected internal int _TpRelatorio;
        protected internal int _BancaIni;
        protected internal int _BancaFin;
        /// <summary>
        /// Nullable cheque-book range; sent to the query whatever _SelTala says, while ToString
        /// prints it only when _SelTala is set.
        /// </summary>
        protected internal int? _TalaoCheqIni;
        protected internal int? _TalaoCheqFin;
        /// <summary>
        /// Nullable cheque number range, handled like the cheque-book range but tied to _SelCheq.
        /// </summary>
        protected internal int? _CheqIni;
        protected internal int? _CheqFin;
        protected internal bool _SelTala;
        protected internal bool _SelCheq;
        /// <summary>
        /// Page-break-per-account flag; it reaches only the template, as the SepPag variable, and
        /// is not passed to the query.
        /// </summary>
        protected internal bool _SepPag;
        protected internal string _Usuario;
        /// <summary>
        /// System code given to the template as CodigoSistema; the query uses the process object's
        /// own CodigoSistema instead.
        /// </summary>
        protected internal int _Sistema;

        public TaloesCheques(int TpRelatorio, int BancaIni, int BancaFin, int? TalaoCheqIni, int? TalaoCheqFin, int? CheqIni, int? CheqFin, bool SelTala, bool SelCheq, bool SepPag, string Usuario, int Sistema)
        {
            _TpRelatorio = TpRelatorio;
            _BancaIni = BancaIni;
            _BancaFin = BancaFin;
            _TalaoCheqIni = TalaoCheqIni;
            _TalaoCheqFin = TalaoCheqFin;
            _CheqIni = CheqIni;
            _CheqFin = CheqFin;
            _SelTala = SelTala;
            _SelCheq = SelCheq;
            _SepPag = SepPag;
            _Usuario = Usuario;
            _Sistema = Sistema;

            ProcessoTipo = ProcessoTipo.RelTaloesCheques; // pega tipo da classe
            // Names TaloesChequesProcess as "type,assembly", so this string must follow any rename
            // or move of that class.
            NomeClasse = "ObteRa.TaloesChequesProcess,ObteRa";
        }

        /// <summary>
        /// Produces an HTML fragment with one labelled line per setting, each ended by &lt;br
        /// /&gt;, and booleans shown as Sim/Não. A range line keeps its label but drops the values
        /// when its flag is off. A null bound in a shown range formats as empty, so CheqIni 10 with
        /// CheqFin null gives "Cheques: 10 até ".
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder(string.Empty);

            string Relatorio = string.Empty;
            if (_TpRelatorio == 0)
                Relatorio = "Resumo do talão";
            if (_TpRelatorio == 1)
                Relatorio = "Relatório de cheques";

            sb.AppendFormat("<strong>Relatório</strong>: {0}", Relatorio);
            sb.Append("<br />");

            sb.AppendFormat("<strong>Conta bancária</strong>: {0} até {1}", _BancaIni, _BancaFin);
            sb.Append("<br />");

            string SelecionaTaloes = string.Empty;
            if (_SelTala)
                SelecionaTaloes = "Sim";
            else
                SelecionaTaloes = "Não";

            sb.AppendFormat("<strong>Selecionar talões</strong>: {0}", SelecionaTaloes);
            sb.Append("<br />");

            if (_SelTala)
                sb.AppendFormat("<strong>Talões de cheques</strong>: {0} até {1}", _TalaoCheqIni, _TalaoCheqFin);
            else
                sb.AppendFormat("<strong>Talões de cheques</strong>:");

            sb.Append("<br />");

            string SelecionaCheques = string.Empty;
            if (_SelCheq)
                SelecionaCheques = "Sim";
            else
                SelecionaCheques = "Não";

            sb.AppendFormat("<strong>Selecionar cheques</strong>: {0}", SelecionaCheques);
            sb.Append("<br />");

            if (_SelCheq)
                sb.AppendFormat("<strong>Cheques</strong>: {0} até {1}", _CheqIni, _CheqFin);
            else
                sb.AppendFormat("<strong>Cheques</strong>:");
            sb.Append("<br />");


            string SepPagina = string.Empty;
            if (_SepPag)
                SepPagina = "Sim";
            else
                SepPagina = "Não";

            sb.AppendFormat("<strong>Separar página por conta bancária</strong>: {0}", SepPagina);
            sb.Append("<br />");

            return sb.ToString();
        }
    }

    [Serializable]
    public class TaloesChequesProcess : IRelatorioObjProcess, IRelatoriosApp, IDisposable
    {
        // variáveis
        private TaloesCheques _TaloesCheques;

        private Stimulsoft.Report.StiReport _Report;
        /// <summary>
        /// Export helper around _Report; set by ImprimirBase and cleared at the end of every
        /// GerarPdf call.
        /// </summary>
        StimulReportProcess oCR;

        private int _IdSolicitacao;
        private int _CodigoSistema;

        private string _ArquivoGerado = string.Empty;
        private string _StringConexao = string.Empty;

        private string _Mensagem_Retorno_ComConteudo = string.Empty;
        private string _Mensagem_Retorno_SemConteudo = string.Empty;

        /// <summary>
        /// A wrong argument type comes back as a plain Exception with the cast message; null is
        /// accepted here and fails only when the parameters are first read.
        /// </summary>
        public TaloesChequesProcess(object TaloesCheques)
        {
            try
            {
                _TaloesCheques = (TaloesCheques)TaloesCheques;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Releases the report and drops references only when a connection string was set. An
        /// earlier Dispose call suppresses finalization, so this body then never runs.
        /// </summary>
        ~TaloesChequesProcess() //Destrutor da Classe
        {
            if (!(string.IsNullOrWhiteSpace(_StringConexao)))
            {
                if (!(_Report is null))
                    _Report.Dispose();

                if (!(oCR is null))
                    oCR = null;

                if (!(_TaloesCheques is null))
                    _TaloesCheques = null;

                Dispose();
            }
        }

        public void Dispose()
        {
            System.GC.SuppressFinalize(this);
        }

        public string ArquivoGerado
        {
            get { return _ArquivoGerado; }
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
            return "TaloesCheques.pdf";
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

        public int Codigo_Empresa
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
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

        /// <summary>
        /// Returns the built StiReport as an object, or null when the query had nothing to print;
        /// oCR is kept, so a later Relatorio call can export the same report.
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
            return null;
        }

        /// <summary>
        /// Exports the current report through oCR into PDF bytes, or returns null when no report
        /// was built. It relies on the oCR created by the last ImprimirBase, since nothing here
        /// recreates it.
        /// </summary>
        public byte[] Relatorio()
        {
            try
            {
                if (!(_Report is null))
                    return oCR.ExportaPdf();

                return null;
            }
            catch (GoException GoException)
            {
                // As elsewhere, each catch rethrows a new exception of the same kind carrying only
                // the message, so the original stack trace is not kept; other exception types
                // become a plain Exception.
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

        /// <summary>
        /// Builds the report, writes it as a PDF under DiretorioGerado when one exists, and records
        /// the bare file name in ArquivoGerado; without data no file is written.
        /// </summary>
        public void GerarPdf()
        {
            try
            {
                // Timestamp to the second followed by milliseconds padded to three digits by
                // "00#"; for example, 45 ms gives "045" and 123 ms gives "123".
                string fileName = "TaloesCheques-" + DateTime.Now.ToString("ddMMyyHHmmss") + DateTime.Now.Millisecond.ToString("00#") + ".pdf";

                ImprimirBase();

                if (!(_Report is null))
                {
                    // The directory and name are joined with a backslash, and only the name is
                    // kept in ArquivoGerado.
                    oCR.ExportaPdf(_TaloesCheques.DiretorioGerado + @"\" + fileName);
                    _ArquivoGerado = fileName;
                }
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
                // Runs on success and failure alike; _Report itself is neither disposed nor
                // cleared here.
                oCR = null;
            }
        }

        #endregion

        /// <summary>
        /// Passes the kind, the ranges, the connection string, the system code and the user to
        /// RelTaloes, and stores the DataSet in the parameter object's Ds. _SelTala, _SelCheq and
        /// _SepPag are not arguments, so the ranges are sent as they are.
        /// </summary>
        private void ProcessaQuery()
        {
            try
            {
                TaloesCheque oTalao = new TaloesCheque();

                // PEGA O DATASET ATRAVES DA FUNCTION E GUARDA NA VARIAVEL
                _TaloesCheques.Ds = oTalao.RelTaloes(_TaloesCheques._TpRelatorio, _TaloesCheques._BancaIni, _TaloesCheques._BancaFin, _TaloesCheques._TalaoCheqIni,
                                                     _TaloesCheques._TalaoCheqFin, _TaloesCheques._CheqIni, _TaloesCheques._CheqFin, _StringConexao, _CodigoSistema, _TaloesCheques._Usuario);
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

                // The fifth table, which becomes Titulos, decides whether there is anything to
                // print. With zero rows there, the method returns before a report is made,
                // whatever the other tables hold, and _Report keeps its previous value.
                if (_TaloesCheques.Ds.Tables.Count == 0)
                    return;

                if (_TaloesCheques.Ds.Tables[4].Rows.Count == 0)
                    return;

                // Order expected from RelTaloes: header/footer, bank accounts, cheque-book
                // summary, cheque list, titles; these names are the ones RegData registers the
                // tables under.
                _TaloesCheques.Ds.Tables[0].TableName = "Cabecalho_Rodape";
                _TaloesCheques.Ds.Tables[1].TableName = "ContaBancarias";
                _TaloesCheques.Ds.Tables[2].TableName = "ResumoTaloes";
                _TaloesCheques.Ds.Tables[3].TableName = "RelatorioCheques";
                _TaloesCheques.Ds.Tables[4].TableName = "Titulos";

                _Report = new Stimulsoft.Report.StiReport();
                // A fresh StiReport is created on each call, with its layout loaded from an
                // embedded resource.
                _Report.Load(Properties.Resource_Stimul.TaloesCheques);

                oCR = new StimulReportProcess(_Report);

                // The dictionary is synchronised with the registered tables before the variables
                // Relatorio, SepPag and CodigoSistema are added for the template to read.
                _Report.RegData(_TaloesCheques.Ds, false);
                _Report.Dictionary.Synchronize();
                _Report.Dictionary.Variables.Add("Relatorio", _TaloesCheques._TpRelatorio);
                _Report.Dictionary.Variables.Add("SepPag", _TaloesCheques._SepPag);
                _Report.Dictionary.Variables.Add("CodigoSistema", _TaloesCheques._Sistema);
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
