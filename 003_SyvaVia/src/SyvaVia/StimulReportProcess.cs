/*
 * Wraps one Stimulsoft report and turns it into PDF, Excel 2007, JPEG image or the library's own
 * saved document, written to disk, returned as a byte array or returned as a stream. The
 * constructor applies the global license and localization, makes sure the static PDF parameters in
 * StimulReportParamPDF are loaded, and builds unprotected PDF settings from them.
 * DocumentoPdf_Seguro rebuilds those settings with passwords when protection is wanted. Each PDF
 * export renders or recompiles the report, writes it, and then restores the unprotected settings,
 * so protection must be requested again before every protected export. Several exports dispose the
 * report in their finally block, which ends its use through that instance.
 */
namespace SyvaVia
{
    using global::SyvaVia.Models;
    using System;
    using System.Linq;
    using System.Windows.Forms;
    using Stimulsoft.Base;
    using Stimulsoft.Base.Drawing;
    using Stimulsoft.Report;
    using Stimulsoft.Report.Components;
    using Stimulsoft.Report.Export;
    using Stimulsoft.Report.Events;
    using Stimulsoft.Base.Localization;
    using Stimulsoft.Report.Units;
    using Stimulsoft.Report.Engine;
    using Stimulsoft.Report.BarCodes;
    using System.IO;
    using System.Text;

    //Carrega todas as configurações da licença do Stimulsoft
    public class StimulReportProcess
    {
        /// <summary>
        /// Report handed to the constructor. ExportaPdf(string), ExportaPdf(), ExportaReport and
        /// the disk exports dispose it, while the stream exports, ExportaPdf_MultiplosArquivos and
        /// ExportaParaByte_Excel leave it alive.
        /// </summary>
        StiReport _Report;
        /// <summary>
        /// PDF settings. They are replaced by a new object on every SetaParametros call, so a
        /// reference taken earlier through StiSettings no longer reflects later changes.
        /// </summary>
        StiPdfExportSettings _Settings;
        /// <summary>
        /// Image settings, created lazily by Criar_SettingImagem and then reused for every later
        /// image export of this instance.
        /// </summary>
        StiImageExportSettings _SettingsImagem;
        /// <summary>
        /// True only between DocumentoPdf_Seguro(true, ...) and the finally block of the next PDF
        /// export, which resets it; ObterExportSettings reports it as Seguro.
        /// </summary>
        bool _Seguranca;
        /// <summary>
        /// Exposes the current PDF settings object. Read it again after DocumentoPdf_Seguro,
        /// because that call swaps in a new instance.
        /// </summary>
        public StiPdfExportSettings StiSettings
        {
            get
            {
                return _Settings;
            }
        }
        /// <summary>
        /// Static, and called from every constructor, so these process-wide library options are set
        /// again each time a processor is created.
        /// </summary>
        public static void CarregarLicenca()
        {
           
             // The license key is assigned first so that the later report work runs licensed.
             Stimulsoft.Base.StiLicense.Key = "YOUR_STIMULSOFT_LICENSE_KEY";

             // isso remove o dialogo de uma thread race do stimulsoft, deu medo usar essa rotina, mas ate na recomendaçao da stimulsoft para poder funcionar o sistema;
             StiOptions.Engine.ReportCache.ThreadMode = StiReportCacheThreadMode.None;
                      
            //Carrega o arquivo de definição da linguagem
            StiOptions.Localization.Load(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(Properties.Resources.pt_BR)));
        }

        /// <summary>
        /// The report is only stored here, not rendered. Rendering happens lazily in the export
        /// methods.
        /// </summary>
        public StimulReportProcess(StiReport Report)
        {
            //Carrega o arquivo de definição da linguagem
            StimulReportProcess.CarregarLicenca();

            _Report = Report;

            // The PDF parameters are static and shared by all instances, so they are loaded once
            // and then reused, instead of being read on every construction.
            if (!StimulReportParamPDF.ParametroCarregado)
            {
                CarregaStimulReportParamPDF P = new CarregaStimulReportParamPDF();
                P.CarregarParametros();
            }

            // Starts in unprotected mode, so the permission flags and AllowEditable come from the
            // non-protected parameter set.
            SetaParametros(false);

            _Seguranca = false;            
        }

        /// <summary>
        /// Builds a fresh StiPdfExportSettings from the static parameters. Seguro picks which
        /// permission flags apply: the two "Protegido" flags when true, otherwise the editable flag
        /// plus four permission flags. The resolution settings apply in both modes.
        /// </summary>
        private void SetaParametros(bool Seguro)
        {
            //Instancia as configurações da exportação
            _Settings = new StiPdfExportSettings();

            //Configura as opções de segurança do PDF
            if (Seguro)
            {
                // Protected mode looks only at print and copy. Example: print true and copy false
                // gives PrintDocument alone. AllowEditable is not set on this path, so the new
                // settings object keeps its default.
                if (StimulReportParamPDF.PermitirImpressaoProtegido && StimulReportParamPDF.PermitirCopiarProtegido)
                {
                    _Settings.UserAccessPrivileges = StiUserAccessPrivileges.PrintDocument | StiUserAccessPrivileges.CopyTextAndGraphics;
                }
                else if (!StimulReportParamPDF.PermitirImpressaoProtegido && StimulReportParamPDF.PermitirCopiarProtegido)
                {
                    _Settings.UserAccessPrivileges = StiUserAccessPrivileges.CopyTextAndGraphics;
                }
                else if (StimulReportParamPDF.PermitirImpressaoProtegido && !StimulReportParamPDF.PermitirCopiarProtegido)
                {
                    _Settings.UserAccessPrivileges = StiUserAccessPrivileges.PrintDocument;
                }
                else
                {
                    _Settings.UserAccessPrivileges = StiUserAccessPrivileges.None;
                }
            }
            else
            {
                //Configura alteração
                if (StimulReportParamPDF.PermitirAlteracao)
                {
                    _Settings.AllowEditable = StiPdfAllowEditable.Yes;
                }
                else
                {
                    _Settings.AllowEditable = StiPdfAllowEditable.No;
                }

                //Configura opções de pemissão
                if (!StimulReportParamPDF.PermitirAlteracaoTexto && !StimulReportParamPDF.PermitirAnotacoes && !StimulReportParamPDF.PermitirCopiar && !StimulReportParamPDF.PermitirImpressao)
                {
                    _Settings.UserAccessPrivileges = StiUserAccessPrivileges.None;
                }
                else if (StimulReportParamPDF.PermitirAlteracaoTexto && StimulReportParamPDF.PermitirAnotacoes && StimulReportParamPDF.PermitirCopiar && StimulReportParamPDF.PermitirImpressao)
                {
                    _Settings.UserAccessPrivileges = StiUserAccessPrivileges.All;
                }
                else if (StimulReportParamPDF.PermitirAlteracaoTexto && !StimulReportParamPDF.PermitirAnotacoes && !StimulReportParamPDF.PermitirCopiar && !StimulReportParamPDF.PermitirImpressao)
                {
                    _Settings.UserAccessPrivileges = StiUserAccessPrivileges.ModifyContents;
                }
                else if (StimulReportParamPDF.PermitirAlteracaoTexto && StimulReportParamPDF.PermitirAnotacoes && !StimulReportParamPDF.PermitirCopiar && !StimulReportParamPDF.PermitirImpressao)
                {
                    _Settings.UserAccessPrivileges = StiUserAccessPrivileges.ModifyContents | StiUserAccessPrivileges.AddOrModifyTextAnnotations;
                }
                else if (StimulReportParamPDF.PermitirAlteracaoTexto && StimulReportParamPDF.PermitirAnotacoes && StimulReportParamPDF.PermitirCopiar && !StimulReportParamPDF.PermitirImpressao)
                {
                    _Settings.UserAccessPrivileges = StiUserAccessPrivileges.ModifyContents | StiUserAccessPrivileges.CopyTextAndGraphics | StiUserAccessPrivileges.AddOrModifyTextAnnotations;
                }
                else if (StimulReportParamPDF.PermitirAlteracaoTexto && StimulReportParamPDF.PermitirAnotacoes && !StimulReportParamPDF.PermitirCopiar && StimulReportParamPDF.PermitirImpressao)
                {
                    _Settings.UserAccessPrivileges = StiUserAccessPrivileges.PrintDocument | StiUserAccessPrivileges.ModifyContents | StiUserAccessPrivileges.AddOrModifyTextAnnotations;
                }
                else if (StimulReportParamPDF.PermitirAlteracaoTexto && !StimulReportParamPDF.PermitirAnotacoes && StimulReportParamPDF.PermitirCopiar && StimulReportParamPDF.PermitirImpressao)
                {
                    _Settings.UserAccessPrivileges = StiUserAccessPrivileges.PrintDocument | StiUserAccessPrivileges.ModifyContents | StiUserAccessPrivileges.CopyTextAndGraphics;
                }                
                else if (!StimulReportParamPDF.PermitirAlteracaoTexto && StimulReportParamPDF.PermitirAnotacoes && !StimulReportParamPDF.PermitirCopiar && !StimulReportParamPDF.PermitirImpressao)
                {
                    _Settings.UserAccessPrivileges = StiUserAccessPrivileges.AddOrModifyTextAnnotations;
                }
                else if (!StimulReportParamPDF.PermitirAlteracaoTexto && StimulReportParamPDF.PermitirAnotacoes && StimulReportParamPDF.PermitirCopiar && !StimulReportParamPDF.PermitirImpressao)
                {
                    _Settings.UserAccessPrivileges = StiUserAccessPrivileges.CopyTextAndGraphics | StiUserAccessPrivileges.AddOrModifyTextAnnotations;
                }
                else if (!StimulReportParamPDF.PermitirAlteracaoTexto && StimulReportParamPDF.PermitirAnotacoes && StimulReportParamPDF.PermitirCopiar && StimulReportParamPDF.PermitirImpressao)
                {
                    _Settings.UserAccessPrivileges = StiUserAccessPrivileges.PrintDocument | StiUserAccessPrivileges.CopyTextAndGraphics | StiUserAccessPrivileges.AddOrModifyTextAnnotations;
                }
                else if (!StimulReportParamPDF.PermitirAlteracaoTexto && StimulReportParamPDF.PermitirAnotacoes && !StimulReportParamPDF.PermitirCopiar && StimulReportParamPDF.PermitirImpressao)
                {
                    _Settings.UserAccessPrivileges = StiUserAccessPrivileges.PrintDocument | StiUserAccessPrivileges.AddOrModifyTextAnnotations;
                }
                else if (!StimulReportParamPDF.PermitirAlteracaoTexto && !StimulReportParamPDF.PermitirAnotacoes && StimulReportParamPDF.PermitirCopiar && !StimulReportParamPDF.PermitirImpressao)
                {
                    _Settings.UserAccessPrivileges = StiUserAccessPrivileges.CopyTextAndGraphics;
                }
                else if (!StimulReportParamPDF.PermitirAlteracaoTexto && !StimulReportParamPDF.PermitirAnotacoes && StimulReportParamPDF.PermitirCopiar && StimulReportParamPDF.PermitirImpressao)
                {
                    _Settings.UserAccessPrivileges = StiUserAccessPrivileges.PrintDocument | StiUserAccessPrivileges.CopyTextAndGraphics;
                }
                else if (StimulReportParamPDF.PermitirAlteracaoTexto && !StimulReportParamPDF.PermitirAnotacoes && StimulReportParamPDF.PermitirCopiar && !StimulReportParamPDF.PermitirImpressao)
                {
                    _Settings.UserAccessPrivileges = StiUserAccessPrivileges.ModifyContents | StiUserAccessPrivileges.CopyTextAndGraphics;
                }
                else if (StimulReportParamPDF.PermitirAlteracaoTexto && !StimulReportParamPDF.PermitirAnotacoes && !StimulReportParamPDF.PermitirCopiar && StimulReportParamPDF.PermitirImpressao)
                {
                    _Settings.UserAccessPrivileges = StiUserAccessPrivileges.PrintDocument | StiUserAccessPrivileges.ModifyContents;
                }
                else if (!StimulReportParamPDF.PermitirAlteracaoTexto && !StimulReportParamPDF.PermitirAnotacoes && !StimulReportParamPDF.PermitirCopiar && StimulReportParamPDF.PermitirImpressao)
                {
                    _Settings.UserAccessPrivileges = StiUserAccessPrivileges.PrintDocument;
                }
            }


            //Configura os Modos de resoluçaão
            if (StimulReportParamPDF.ModoResolucao == 0)
            {
                _Settings.ImageResolutionMode = StiImageResolutionMode.Auto;
            }
            else
            {
                _Settings.ImageResolutionMode = StiImageResolutionMode.Exactly;
                _Settings.ImageResolution = (float)StimulReportParamPDF.Resolucao;
                _Settings.ImageQuality = StimulReportParamPDF.Qualidade;
            }

           
        }

        /// <summary>
        /// Uses the same password for user and owner. If Senha is blank, the owner password becomes
        /// a random GUID string, as in the three-argument overload.
        /// </summary>
        public void DocumentoPdf_Seguro(bool sec, string Senha)
        {
            DocumentoPdf_Seguro(sec, Senha, Senha);
        }

        /// <summary>
        /// Must be called before the export it should protect. The PDF export methods call this
        /// again with false in their finally blocks, clearing the passwords and protection.
        /// </summary>
        public void DocumentoPdf_Seguro(bool sec, string Senha, string SenhaProprietario)
        {
            //Seta novamente os parâmetros passando se é seguro ou não
            SetaParametros(sec);

            //Configuração das senhas do documento
            if (sec)
            {
                _Settings.PasswordInputUser = Senha;
                // A blank or whitespace owner password is replaced by a new GUID, so the owner
                // password is never left empty when protection is on.
                _Settings.PasswordInputOwner = String.IsNullOrWhiteSpace(SenhaProprietario) ? Guid.NewGuid().ToString() : SenhaProprietario;

                _Seguranca = true;
            }
            else
            {
                _Settings.PasswordInputUser = String.Empty;
                _Settings.PasswordInputOwner = String.Empty;

                _Seguranca = false;
            }

        }
        
        //Rotina que exporta o relatório para pdf
        public void ExportaPdf(string Arquivo)
        {
            try
            {
                // Renders only when needed. A report already rendered elsewhere is exported as it
                // stands, without recompiling.
                if (!_Report.IsRendered) { _Report.Render(false); }                
                _Report.ExportDocument(StiExportFormat.Pdf, Arquivo, _Settings);
            }
            catch (Exception ex)
            {
                // Only the message is carried on. The new exception has no inner exception, and
                // the original type and stack trace are not kept.
                throw new Exception(ex.Message.ToString());
            }
            finally
            {
                // Resets to unprotected settings whether or not the export succeeded, so the next
                // export will not reuse these passwords.
                if (_Seguranca)
                {
                    DocumentoPdf_Seguro(false, String.Empty);
                }

                // The report is disposed in every outcome, so this is the last use of _Report
                // through this instance.
                _Report.Dispose();                
            }
        }

        //Rotina que salva o documento do relatório em byte[]
        public byte[] ExportaReport()
        {
            try
            {
                if (!_Report.IsRendered) { _Report.Render(false); }
                // Saves the rendered document in the library's own document format, not as PDF.
                // _Settings and the protection state are not used, so nothing is reset here.
                return _Report.SaveDocumentToByteArray();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message.ToString());
            }
            finally
            {

                // Disposes the report even when the save succeeds.
                _Report.Dispose();
            }
        }

        //Rotina que exporta o relatório para pdf
        public byte[] ExportaPdf()
        {
            // The stream is created before the try block so that the finally block can always
            // dispose it. ToArray copies the whole contents regardless of Position.
            MemoryStream sMem = new MemoryStream();

            try
            {
                if (!_Report.IsRendered) { _Report.Render(false); }                
                _Report.ExportDocument(StiExportFormat.Pdf, sMem, _Settings);
                sMem.Position = 0;

                return sMem.ToArray();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message.ToString());
            }
            finally
            {
                if (_Seguranca)
                {
                    DocumentoPdf_Seguro(false, String.Empty);
                }

                // The report and the stream are both disposed after the bytes have been copied
                // out, so the returned array does not depend on either.
                _Report.Dispose();
                sMem.Dispose();
            }
        }

        //Rotina que exporta o relatório para pdf
        public byte[] ExportaPdf_MultiplosArquivos()
        {
            MemoryStream sMem = new MemoryStream();

            try
            {
                // Always compiles and renders again, even if the report was already rendered, so
                // the output reflects the report's current state.
                _Report.Compile();
                _Report.Render(false);
                _Report.ExportDocument(StiExportFormat.Pdf, sMem, _Settings);
                sMem.Position = 0;

                return sMem.ToArray();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message.ToString());
            }
            finally
            {
                if (_Seguranca)
                {
                    DocumentoPdf_Seguro(false, String.Empty);
                }

                // Unlike ExportaPdf(), the report is not disposed here, so the same instance can
                // export again.
                sMem.Dispose();
            }
        }

        /// <summary>
        /// Returns a PDF stream rewound to position 0. The caller owns it and disposes it. The
        /// report is recompiled and re-rendered, and is left undisposed.
        /// </summary>
        public Stream ExportaStream()
        {
            MemoryStream sMem = new MemoryStream();

            try
            {
                _Report.Compile();
                _Report.Render(false);
                _Report.ExportDocument(StiExportFormat.Pdf, sMem, _Settings);
                sMem.Position = 0;

                return sMem;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message.ToString());
            }
            finally
            {
                // Protection is cleared after the stream is filled, just as in the other PDF
                // exports.
                if (_Seguranca)
                {
                    DocumentoPdf_Seguro(false, String.Empty);
                }
            }
        }

        /// <summary>
        /// Exporta o relatório para byte [] (Excel)
        /// </summary>
        /// <param name="Remontar">Indica se é necessário recarregar, caso contrario ira utilizar o _Report já carregado</param>
        /// <returns>Array de bytes (esse array será um XLSX)</returns>
        public byte [] ExportaParaByte_Excel(bool Remontar)
        {
            // Excel exports pass null settings, so the library defaults apply. _Settings and the
            // protection state play no part here.
            MemoryStream sMem = new MemoryStream();

            try
            {
                // With Remontar false, an already rendered report is exported as it stands. With
                // Remontar true, it is compiled and rendered again.
                if (!Remontar)
                {
                    if (!_Report.IsRendered) { _Report.Render(false); }
                }
                else
                {
                    _Report.Compile();                    
                    _Report.Render(false);
                }

                _Report.ExportDocument(StiExportFormat.Excel2007, sMem, null);
                sMem.Position = 0;

                return sMem.ToArray();
            }
            catch (Exception ex)
            {                
                throw new Exception(ex.Message.ToString());
            }
            finally
            {
                // Only the stream is disposed. The report stays usable after an Excel byte export.
                sMem.Dispose();
            }
        }

        /// <summary>
        /// Exporta o relatório para Stream (Excel)
        /// </summary>
        /// <param name="Remontar">Indica se é necessário recarregar, caso contrario ira utilizar o _Report já carregado</param>
        /// <returns>Stream (esse stream será um XLSX)</returns>
        public Stream ExportaParaStream_Excel(bool Remontar)
        {
            MemoryStream sMem = new MemoryStream();

            try
            {
                if (!Remontar)
                {
                    if (!_Report.IsRendered) { _Report.Render(false); }
                }
                else
                {
                    _Report.Compile();
                    _Report.Render(false);
                }

                _Report.ExportDocument(StiExportFormat.Excel2007, sMem, null);
                sMem.Position = 0;

                // On success the stream is returned open and the caller must dispose it. It is
                // disposed here only when the export throws.
                return sMem;
            }
            catch (Exception ex)
            {
                sMem.Dispose();
                throw new Exception(ex.Message.ToString());
            }
        }


        /// <summary>
        /// Exporta o relatório para disco (Excel)
        /// </summary>
        /// <param name="Remontar">Indica se é necessário recarregar, caso contrario ira utilizar o _Report já carregado</param>
        /// <returns>Salva o arquivo em disco</returns>
        public void ExportaParaDisco_Excel(string Arquivo, bool Remontar)
        {
            try
            {
                if (!Remontar)
                {
                    if (!_Report.IsRendered) { _Report.Render(false); }
                }
                else
                {
                    _Report.Compile();
                    _Report.Render(false);
                }

                _Report.ExportDocument(StiExportFormat.Excel2007, Arquivo, null);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message.ToString());
            }
            finally
            {
                // The disk export disposes the report in every outcome, unlike the byte and stream
                // Excel exports.
                _Report.Dispose();
            }
        }


        /// <summary>
        /// Exporta o relatório para byte [] (Imagem)
        /// </summary>
        /// <param name="Remontar">Indica se é necessário recarregar, caso contrario ira utilizar o _Report já carregado</param>
        /// <returns>Array de bytes da imagem</returns>
        public byte[] ExportaParaByte_Imagem(bool Remontar)
        {
            // Defaults are 200 DPI and zoom 1.
            return ExportaParaByte_Imagem(Remontar, 200, 1);
        }

        /// <summary>
        /// Exporta o relatório para byte [] (Imagem)
        /// </summary>
        /// <param name="Remontar">Indica se é necessário recarregar, caso contrario ira utilizar o _Report já carregado</param>
        /// <returns>Array de bytes da imagem</returns>
        public byte[] ExportaParaByte_Imagem(bool Remontar, int Resolucao, double Zoom)
        {
            MemoryStream sMem = new MemoryStream();

            try
            {
                // The image settings are set up before rendering. Only the first call on an
                // instance applies Resolucao and Zoom (see Criar_SettingImagem).
                Criar_SettingImagem(Resolucao, Zoom);

                if (!Remontar)
                {
                    if (!_Report.IsRendered) { _Report.Render(false); }
                }
                else
                {
                    _Report.Compile();
                    _Report.Render(false);
                }
                

                // The image export uses its own settings, not the PDF settings, so PDF protection
                // does not apply to it.
                _Report.ExportDocument(StiExportFormat.Image, sMem,_SettingsImagem);
                sMem.Position = 0;

                return sMem.ToArray();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message.ToString());
            }
            finally
            {
                sMem.Dispose();
            }
        }

        /// <summary>
        /// Exporta o relatório para disco (Imagem)
        /// </summary>
        /// <param name="Remontar">Indica se é necessário recarregar, caso contrario ira utilizar o _Report já carregado</param>
        /// <returns>Salva o arquivo em disco</returns>
        public void ExportaParaDisco_Imagem(string Arquivo, bool Remontar)
        {
            // Same defaults as the byte variant: 200 DPI and zoom 1.
            ExportaParaDisco_Imagem(Arquivo, Remontar, 200, 1);
        }

        /// <summary>
        /// Exporta o relatório para disco (Imagem)
        /// </summary>
        /// <param name="Remontar">Indica se é necessário recarregar, caso contrario ira utilizar o _Report já carregado</param>
        /// <returns>Salva o arquivo em disco</returns>
        public void ExportaParaDisco_Imagem(string Arquivo, bool Remontar, int Resolucao, double Zoom)
        {
            
            

            try
            {
                Criar_SettingImagem(Resolucao, Zoom);

                if (!Remontar)
                {
                    if (!_Report.IsRendered) { _Report.Render(false); }
                }
                else
                {
                    _Report.Compile();
                    _Report.Render(false);
                }

                _Report.ExportDocument(StiExportFormat.Image, Arquivo, _SettingsImagem);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message.ToString());
            }
            finally
            {
                // Disposes the report in every outcome, as the Excel disk export does.
                _Report.Dispose();
            }
        }

        //Cria o Setting da Imagem

        private void Criar_SettingImagem(int Resolucao, Double Zoom)
        {
            // Values are applied only when the settings object is first created. A later call,
            // such as 300 DPI after a first call with 200, reuses the existing object and keeps
            // 200.
            if (_SettingsImagem == null)
            {
                _SettingsImagem = new StiImageExportSettings();
                _SettingsImagem.ImageType = StiImageType.Jpeg;
                _SettingsImagem.ImageFormat = StiImageFormat.Color;
                _SettingsImagem.ImageResolution = (int)Resolucao;
                _SettingsImagem.ImageZoom = (double)Zoom;
            }
        }
        

        public void ConfigurarPapel()
        {
            ConfigurarPapel(0);
        }

        /// <summary>
        /// Rotina para configuração dos relatórios
        /// </summary>
        /// <param name="Orientacao">Orientação do Papel: 0- Retrato; 1- Paisagem</param>
        public void ConfigurarPapel(int Orientacao)
        {
        }

        /// <summary>
        /// Checks the report passed in, not _Report, and stops at the first rich-text component
        /// found. Pages that are not StiPage are skipped.
        /// </summary>
        public bool ContemRichText(StiReport report)
        {
            foreach (var page in report.Pages)
            {
                if (page is StiPage stiPage)
                {
                    if (ContemRichTextNaPagina(stiPage.Components))
                    {
                        return true; 
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Depth-first search. Containers are searched recursively, so a rich text nested several
        /// containers deep is still found, and an empty container is skipped.
        /// </summary>
        static bool ContemRichTextNaPagina(StiComponentsCollection components)
        {
            foreach (var component in components)
            {
                if (component is StiRichText)
                {
                    return true; // Encontrou um Rich Text
                }
                else if (component is StiContainer container && container.Components.Count > 0)
                {
                    if (ContemRichTextNaPagina(container.Components))
                    {
                        return true; // Encontrou um Rich Text
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Builds a snapshot of the current static parameters and protection state. Later changes
        /// to StimulReportParamPDF or _Seguranca do not affect the returned object.
        /// </summary>
        public PdfExportParams ObterExportSettings()
        {
            return new PdfExportParams
            {
                Seguro                    = _Seguranca,
                PermitirImpressaoProtegido = StimulReportParamPDF.PermitirImpressaoProtegido,
                PermitirCopiarProtegido    = StimulReportParamPDF.PermitirCopiarProtegido,
                PermitirAlteracao          = StimulReportParamPDF.PermitirAlteracao,
                PermitirAlteracaoTexto     = StimulReportParamPDF.PermitirAlteracaoTexto,
                PermitirAnotacoes          = StimulReportParamPDF.PermitirAnotacoes,
                PermitirCopiar             = StimulReportParamPDF.PermitirCopiar,
                PermitirImpressao          = StimulReportParamPDF.PermitirImpressao,
                ModoResolucao              = StimulReportParamPDF.ModoResolucao,
                Resolucao                  = StimulReportParamPDF.Resolucao,
                Qualidade                  = StimulReportParamPDF.Qualidade,
            };
        }
    }
}
