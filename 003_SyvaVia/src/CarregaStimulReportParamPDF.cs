/*
 * Loads the PDF export settings for StimulReport from the system parameter table and hands them to
 * StimulReportParamPDF. Either constructor fixes the connection string and then calls
 * CarregarParametros at once. That method does nothing when
 * StimulReportParamPDF.ParametroCarregado is already set. Otherwise it reads ten named parameters
 * as name/value pairs, fills an SRParamPDF with the license data and the parsed values, marks it
 * loaded and registers it. After that it calls StimulReportProcess.CarregarLicenca whether or not
 * the reading succeeded.
 */
using ControlesTelmerix;
using System;
using System.Collections;

public class CarregaStimulReportParamPDF
{
    #region Propriedades
    /// <summary>
    /// Connection used by ParamSistema; a constructor sets it before CarregarParametros runs.
    /// </summary>
    private String _StringConexao = String.Empty;
    #endregion

    public CarregaStimulReportParamPDF(String StringConexao)
    {
        this._StringConexao = StringConexao;
        this.CarregarParametros();
    }

    public CarregaStimulReportParamPDF()
    { 
        // Without an argument, the connection string comes from BaseUtility.Retorna_StringConexao.
        this._StringConexao = BaseUtility.Retorna_StringConexao();
        this.CarregarParametros();
    }

    public void CarregarParametros()
    {
        // This exit sits before the try, so on this path CarregarLicenca in the finally block is
        // not called again.
        if (StimulReportParamPDF.ParametroCarregado) return;

        ParamSistema ds = new ParamSistema(_StringConexao);

        // Names are single-quoted and comma-separated so the whole string goes to the query as one
        // list argument; a name added here also needs its own branch in the loop below.
        const string StimulReport = "'[PDF]Permitir_Alteracao','[PDF]Permitir_Impressao_Doc','[PDF]Permitir_Alt_Comp','[PDF]Permitir_Copiar','[PDF]Permitir_Anotacoes','[PDF]Permitir_Impressao_Doc_Protegido','[PDF]Permitir_Copiar_Protegido','[PDF]Modo_Resolucao','[PDF]Resolucao','[PDF]Qualidade'";
        // The catch blocks rethrow a new exception of the same type that carries only the message,
        // so the original stack trace and inner exception are not passed on.
        try
        {
            // The result is flat: each parameter name is followed directly by its value, so even
            // indexes hold names and odd indexes hold values.
            ArrayList a_resultado = ds.ListaParametrosValor(0, StimulReport, 50);

            SRParamPDF StimulReportParamTempPDF = new SRParamPDF();

            StimulReportParamTempPDF._Licenca = DadosLicenca.Licenca;
            StimulReportParamTempPDF._Cliente = DadosLicenca.Cliente;

            // Steps by two over those pairs. A name that is absent from the table leaves its field
            // untouched, and a returned name that matches no branch is ignored.
            for (int i = 0; i < a_resultado.Count; i += 2)
            {
                // A flag is true only for the exact value "1"; blank, "0", "true" or anything else
                // gives false. The three numeric settings (Modo_Resolucao, Resolucao, Qualidade)
                // become 0 when blank and go through Convert.ToInt32 otherwise, so a value such as
                // "abc" throws FormatException and aborts the load before anything is registered.
                if (a_resultado[i].ToString() == "[PDF]Permitir_Alteracao")
                    if (!String.IsNullOrWhiteSpace(a_resultado[i + 1].ToString()) && a_resultado[i + 1].ToString() == "1")
                        StimulReportParamTempPDF._PermitirAlteracao = true;
                    else
                        StimulReportParamTempPDF._PermitirAlteracao = false;

                else if (a_resultado[i].ToString() == "[PDF]Permitir_Alt_Comp")
                    if (!String.IsNullOrWhiteSpace(a_resultado[i+1].ToString()) && a_resultado[i+1].ToString() == "1")
                        StimulReportParamTempPDF._PermitirAlteracaoTexto = true;
                    else
                        StimulReportParamTempPDF._PermitirAlteracaoTexto = false;

                else if (a_resultado[i].ToString() == "[PDF]Permitir_Impressao_Doc")
                    if (!String.IsNullOrWhiteSpace(a_resultado[i+1].ToString()) && a_resultado[i+1].ToString() == "1")
                        StimulReportParamTempPDF._PermitirImpressao = true;
                    else
                        StimulReportParamTempPDF._PermitirImpressao = false;

                else if (a_resultado[i].ToString() == "[PDF]Permitir_Copiar")
                    if (!String.IsNullOrWhiteSpace(a_resultado[i+1].ToString()) && a_resultado[i+1].ToString() == "1")
                        StimulReportParamTempPDF._PermitirCopiar = true;
                    else
                        StimulReportParamTempPDF._PermitirCopiar = false;

                else if (a_resultado[i].ToString() == "[PDF]Permitir_Anotacoes")
                    if (!String.IsNullOrWhiteSpace(a_resultado[i+1].ToString()) && a_resultado[i+1].ToString() == "1")
                        StimulReportParamTempPDF._PermitirAnotacoes = true;
                    else
                        StimulReportParamTempPDF._PermitirAnotacoes = false;

                else if (a_resultado[i].ToString() == "[PDF]Permitir_Impressao_Doc_Protegido")
                    if (!String.IsNullOrWhiteSpace(a_resultado[i+1].ToString()) && a_resultado[i+1].ToString() == "1")
                        StimulReportParamTempPDF._PermitirImpressaoProtegido = true;
                    else
                        StimulReportParamTempPDF._PermitirImpressaoProtegido = false;

                else if (a_resultado[i].ToString() == "[PDF]Permitir_Copiar_Protegido")
                    if (!String.IsNullOrWhiteSpace(a_resultado[i+1].ToString()) && a_resultado[i+1].ToString() == "1")
                        StimulReportParamTempPDF._PermitirCopiarProtegido = true;
                    else
                        StimulReportParamTempPDF._PermitirCopiarProtegido = false;

                else if (a_resultado[i].ToString() == "[PDF]Modo_Resolucao")
                    if (!String.IsNullOrWhiteSpace(a_resultado[i + 1].ToString()))
                        StimulReportParamTempPDF._ModoResolucao = Convert.ToInt32(a_resultado[i + 1].ToString());
                    else
                        StimulReportParamTempPDF._ModoResolucao = 0;

                else if (a_resultado[i].ToString() == "[PDF]Resolucao")
                    if (!String.IsNullOrWhiteSpace(a_resultado[i + 1].ToString()))
                        StimulReportParamTempPDF._Resolucao = Convert.ToInt32(a_resultado[i + 1].ToString());
                    else
                        StimulReportParamTempPDF._Resolucao = 0;

                else if (a_resultado[i].ToString() == "[PDF]Qualidade")
                    if (!String.IsNullOrWhiteSpace(a_resultado[i + 1].ToString()))
                        StimulReportParamTempPDF._Qualidade = Convert.ToInt32(a_resultado[i + 1].ToString());
                    else
                        StimulReportParamTempPDF._Qualidade = 0;
            }

            //Ativado parametro carregado
            StimulReportParamTempPDF._ParametroCarregado = true;

            // The flag is set before registering, so the stored object already reports itself as
            // loaded.
            StimulReportParamPDF.AdicionarParametro(StimulReportParamTempPDF);

        }
        catch (GoException ge) { throw new GoException(ge.Message); }
        catch (GoExceptionOperacional goe) { throw new GoExceptionOperacional(goe.Message); }
        catch (Exception e) { throw new Exception(e.Message); }
        finally
        {
            // Runs after success and after any exception from the try, so license loading happens
            // even when the parameters could not be read.
            StimulReportProcess.CarregarLicenca();
        }
    }
}
