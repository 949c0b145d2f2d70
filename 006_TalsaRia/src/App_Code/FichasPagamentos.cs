/*
 * Builds and shows the payment-slip report for one bank account, in one of three variants chosen
 * by the system code 85, 88 or 90. The constructor fixes the output file name and sets up an
 * authenticated wsTalsaRia proxy. Imprimir runs ImprimirBase, which fetches the data set through
 * the variant's query method, renames its tables, loads the matching embedded template, reads two
 * per-user print settings from the service and renders. The result is handed to
 * StimulReportProcess for display only when that whole path completed; any other system code
 * yields no data and nothing is shown.
 */
using System;
using SyraNor;

namespace TalsaRia.App_Code
{
    public class FichasPagamentos
    {
        /// <summary>
        /// Authenticated web-service proxy created in the constructor; every query and parameter
        /// lookup in this class goes through it.
        /// </summary>
        private SyraNor.wsTalsaRia.wsTalsaRia oComplementos;
        /// <summary>
        /// Starts as an empty DataSet, so if no query runs ImprimirBase sees zero tables and stops;
        /// otherwise it is replaced by the service result.
        /// </summary>
        private System.Data.DataSet _Ds;
        private Int32 _ContaBancaria;
        /// <summary>
        /// Stays null until ImprimirBase passes its data checks; Imprimir relies on that to decide
        /// whether anything was produced.
        /// </summary>
        private Stimulsoft.Report.StiReport _Report;
        /// <summary>
        /// System code 85, 88 or 90, which selects the query, table names, template and parameter
        /// prefix.
        /// </summary>
        private Int32 _Sistema;
        private StimulReportProcess oStimul;
        /// <summary>
        /// Output file name passed to MostraRelatorio; stays empty for any system code other than
        /// 85, 88 or 90.
        /// </summary>
        private String NomeRel = "";

        public FichasPagamentos(Int32 ContaBancaria, Int32 Sistema)
        {
            // Each supported system gets its own file name, for example Sistema 88 gives
            // FichaPagamentoGer_#.pdf.
            if (Sistema == 85)
                NomeRel = "FichaPagamento_#.pdf";
            else if (Sistema == 88)
                NomeRel = "FichaPagamentoGer_#.pdf";
            else if (Sistema == 90)
                NomeRel = "FichaPagamentoImv_#.pdf";

            _ContaBancaria = ContaBancaria;
            _Sistema = Sistema;

            _Ds = new System.Data.DataSet();

            SyraNor.wsTalsaRia.AutenticaWs _Autentica = new SyraNor.wsTalsaRia.AutenticaWs();
            _Autentica.Usuario = SyraNor.Parametros.Usuario;
            // The password and a fixed control string are encrypted with CryptorEngine before
            // going into the authentication header sent with each call.
            _Autentica.Senha = new CryptorEngine().Encrypt(SyraNor.Parametros.Senha, true);
            _Autentica.Controle = new CryptorEngine().Encrypt("CONTROLE_WS_PLACEHOLDER", true);
            _Autentica.ApplicationName = SyraNor.Parametros.ApplicationName;

            // The URL is built by plain concatenation, so Path_AdministracaoWeb must already end
            // with the separator before wsTalsaRia.asmx.
            oComplementos = new SyraNor.wsTalsaRia.wsTalsaRia()
            {
                Url = SyraNor.Parametros.Path_AdministracaoWeb + "wsTalsaRia.asmx",
                AutenticaWsValue = _Autentica
            };
        }

        public void Imprimir()
        {
            try
            {
                // ImprimirBase can return early without creating _Report or oStimul (no tables, no
                // payment rows, unknown system code); the null check that follows then skips
                // display without an error.
                ImprimirBase();

                // Imprime Relatório
                if (_Report != null && oStimul != null)
                    oStimul.MostraRelatorio(NomeRel);
            }
            catch (GoException ex)
            {
                // Each catch re-raises a new exception of the same type carrying only the message,
                // so callers can still tell GoException and GoExceptionOperacional apart; the same
                // pattern is used in every method here.
                throw new GoException(ex.Message);
            }
            catch (GoExceptionOperacional ex)
            {
                throw new GoExceptionOperacional(ex.Message);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        private void ProcessaQuery()
        {
            try
            {
                // Variant 85: the service returns the whole data set for the account, with the
                // configured user and client identifier.
                _Ds = oComplementos.FichaPagto_ProcessaQuery(_ContaBancaria, SyraNor.Parametros.Usuario, SyraNor.Parametros.IdentifCliente);
            }
            catch (GoException ex)
            {
                throw new GoException(ex.Message);
            }
            catch (GoExceptionOperacional ex)
            {
                throw new GoExceptionOperacional(ex.Message);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        private void ProcessaQueryImv()
        {
            try
            {
                // Variant 90: same arguments as ProcessaQuery but a different service method.
                _Ds = oComplementos.FichaPagto_ProcessaQueryImv(_ContaBancaria, SyraNor.Parametros.Usuario, SyraNor.Parametros.IdentifCliente);
            }
            catch (GoException ex)
            {
                throw new GoException(ex.Message);
            }
            catch (GoExceptionOperacional ex)
            {
                throw new GoExceptionOperacional(ex.Message);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        private void ProcessaQueryGer()
        {
            try
            {
                // Variant 88: unlike the other two queries it sends MDIPrincipal._Usuario as the
                // user.
                _Ds = oComplementos.FichaPagto_ProcessaQueryGer(_ContaBancaria, MDIPrincipal._Usuario, SyraNor.Parametros.IdentifCliente);
            }
            catch (GoException ex)
            {
                throw new GoException(ex.Message);
            }
            catch (GoExceptionOperacional ex)
            {
                throw new GoExceptionOperacional(ex.Message);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        private void ImprimirBase()
        {
            try
            {
                // For a code other than 85, 88 or 90 no query runs and _Ds remains the empty set
                // from the constructor.
                if (_Sistema == 85)
                    ProcessaQuery();
                else if (_Sistema == 88)
                    ProcessaQueryGer();
                else if (_Sistema == 90)
                    ProcessaQueryImv();

                // No tables means nothing to print; returning here leaves _Report null, so
                // Imprimir shows nothing.
                if (_Ds.Tables.Count == 0)
                    return;

                // Table 2 holds the payments in both layouts; with no payment rows there is
                // nothing to print.
                if (_Ds.Tables[2].Rows.Count == 0)
                    return;

                // The templates bind by table name and the 88 template expects different names, so
                // the four tables are renamed by position to match the template loaded below.
                if (_Sistema != 88)
                {
                    _Ds.Tables[0].TableName = "Logotipo";
                    _Ds.Tables[1].TableName = "Copia";
                    _Ds.Tables[2].TableName = "Pagamentos";
                    _Ds.Tables[3].TableName = "ContaBancaria";
                }
                else
                {
                    _Ds.Tables[0].TableName = "Logo";
                    _Ds.Tables[1].TableName = "Fichas";
                    _Ds.Tables[2].TableName = "Pagamentos";
                    _Ds.Tables[3].TableName = "ContasBancarias";
                }

                // Created only after the data checks pass, so a non-null _Report means there is
                // data to show.
                _Report = new Stimulsoft.Report.StiReport();

                // The template comes from embedded resources, one per system code.
                if (_Sistema == 85)
                    _Report.Load(TalsaRia.Properties.Resources.FichasPagamentos);
                else if (_Sistema == 88)
                    _Report.Load(TalsaRia.Properties.Resources.FichasPagamentosGer);
                else if (_Sistema == 90)
                    _Report.Load(TalsaRia.Properties.Resources.FichasPagamentosImv);

                // Wraps the same report object; used afterwards for paper setup and, in Imprimir,
                // for display.
                oStimul = new StimulReportProcess(_Report);

                // Holds each parameter lookup result; it is reused for both settings and reset to
                // null after each read.
                Object[] oDefault = null;

                //Parametro ImprimirVencimento
                if (_Sistema == 85)
                    oDefault = oComplementos.ListaParametrosValor(0, "'" + MDIPrincipal._Usuario + "|CND@FichasPagamentos|cbImprimirVencimento'", 85, SyraNor.Parametros.IdentifCliente, SyraNor.Parametros.Usuario);
                else if (_Sistema == 88)
                    oDefault = oComplementos.ListaParametrosValor(0, "'" + MDIPrincipal._Usuario + "|GER@FichasPagamentos|cbImprimirVencimento'", 88, SyraNor.Parametros.IdentifCliente, SyraNor.Parametros.Usuario);
                else if (_Sistema == 90)
                    oDefault = oComplementos.ListaParametrosValor(0, "'" + MDIPrincipal._Usuario + "|IMV@FichasPagamentos|cbImprimirVencimento'", 90, SyraNor.Parametros.IdentifCliente, SyraNor.Parametros.Usuario);

                // The lookup key is the current user, a system prefix (CND, GER or IMV) and the
                // control name, wrapped in single quotes; the setting is read from element 1 only
                // when exactly two elements come back, and otherwise stays false.
                Boolean bImpVencimento = false;
                if (oDefault != null && oDefault.Length == 2)
                    bImpVencimento = Convert.ToBoolean(oDefault[1]);
                oDefault = null;

                //Parametro ImprimirViasFicha
                if (_Sistema == 85)
                    oDefault = oComplementos.ListaParametrosValor(0, "'" + MDIPrincipal._Usuario + "|CND@FichasPagamentos|txtVias'", 85, SyraNor.Parametros.IdentifCliente, SyraNor.Parametros.Usuario);
                else if (_Sistema == 88)
                    oDefault = oComplementos.ListaParametrosValor(0, "'" + MDIPrincipal._Usuario + "|GER@FichasPagamentos|txtVias'", 88, SyraNor.Parametros.IdentifCliente, SyraNor.Parametros.Usuario);
                else if (_Sistema == 90)
                    oDefault = oComplementos.ListaParametrosValor(0, "'" + MDIPrincipal._Usuario + "|IMV@FichasPagamentos|txtVias'", 90, SyraNor.Parametros.IdentifCliente, SyraNor.Parametros.Usuario);

                // Extra copies are enabled only when the stored count is above 1: a value of 2
                // gives true, while 1, a blank value or no result gives false.
                Boolean bImprimeVias = false;
                if (oDefault != null && oDefault.Length > 1 && !String.IsNullOrWhiteSpace(oDefault[1].ToString()) && Convert.ToInt32(oDefault[1]) > 1)
                    bImprimeVias = true;
                oDefault = null;

                // Both flags become report variables the template can read, added before the data
                // is registered.
                _Report.Dictionary.Variables.Add("imprimirVencimento", bImpVencimento);
                _Report.Dictionary.Variables.Add("imprimeVias", bImprimeVias);

                // Registers the renamed tables with the report and synchronizes its dictionary so
                // the template's data sources match the new table names.
                _Report.RegData(_Ds, false);
                _Report.Dictionary.Synchronize();

                // Paper settings depend on the system code and are applied before rendering so the
                // layout takes effect.
                oStimul.ConfigurarPapel(_Sistema);
                _Report.Render(false);
            }
            catch (GoException ex)
            {
                throw new GoException(ex.Message);
            }
            catch (GoExceptionOperacional ex)
            {
                throw new GoExceptionOperacional(ex.Message);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
    }
}
