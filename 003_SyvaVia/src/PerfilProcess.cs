/*
 * Builds the access-profile report for a Perfil. ImprimirBase loads the profile's menu functions,
 * copies them with indentation into a dsRelPerfil dataset along with the profile name, the system
 * description and the logo parameters, then loads a Stimulsoft template and registers that
 * dataset. Imprimir returns the resulting StiReport, and GerarPdf exports it as a PDF into the
 * Perfil's DiretorioGerado. Each call to either method runs ImprimirBase again, replacing the
 * _Report and oCR fields.
 */
using System;
using System.Data;
using System.Data.Common;
using SyvaVia;
using System.Collections.Generic;
using System.Collections;
using DALTelmerix;
using Stimulsoft.Report;

public class PerfilProcess : IRelatorioObjProcess
{
    StiReport _Report;
    StimulReportProcess oCR;
    Perfil _oPerfil;
    private int _idSolicitacao;
    private DataSet oDs;

    /// <summary>
    /// Reading this property always throws.
    /// </summary>
    public int Codigo_Empresa { get { throw new Exception("The method or operacion is not implemented."); } }

    private string _ArquivoGerado = string.Empty;

    /// <summary>
    /// The argument must be a Perfil; any other type fails the cast and is rethrown as a plain
    /// Exception.
    /// </summary>
    public PerfilProcess(object oPerfil)
    {
        try
        {
            _oPerfil = (Perfil)oPerfil;

        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    public string ArquivoGerado
    {
        get { return _ArquivoGerado; }
    }
    public int IdSolicitacao
    {
        get { return _idSolicitacao; }
        set { _idSolicitacao = value; }
    }

    public object Imprimir()
    {
        try
        {
            ImprimirBase();
            if (_Report != null)
            {
                return _Report;
            }

        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message);
        }
        catch (GoExceptionOperacional exO)
        {
            throw new GoExceptionOperacional(exO.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        return null;
    }

    private void ImprimirBase()
    {
        ArrayList _dados = null;
        ItensMenu oItensM = null;
        SyvaVia.DataSets.dsRelPerfil oDsP = null;

        try
        {
            string _Prefixo = string.Empty;

            oItensM = new ItensMenu();
            oDsP = new SyvaVia.DataSets.dsRelPerfil();
            oDs = new DataSet();

            oDs = oItensM.MenuPerfil(_oPerfil._Sistema, _oPerfil._idPerfil);

            // A profile with no executa = 1 rows is rejected with GoExceptionOperacional before a
            // new report is created.
            if (oDs.Tables[0].Select("executa = 1").Length == 0)
            {
                throw new GoExceptionOperacional("O perfil selecionado não possui funções cadastradas.");
            }

            oDsP.Tables["Usuario"].Merge(oDs.Tables[1]);

            oDsP.Tables["Perfil"].Rows.Add(new object[]{1,
                                                        _oPerfil._PerfilText, BaseUtility.GetDescricaoSistema(_oPerfil._Sistema)});

            foreach (DataRow dr in oDs.Tables[0].Select("executa = 1"))
            {
                if (Convert.ToInt32(dr["nivel"]) == 0)
                {
                    _Prefixo = " + ";
                }
                else
                {
                    _Prefixo = " - ";
                }

                // Indentation grows with nivel. At 0 the width 0 is shorter than the prefix, which
                // stays " + ". At 1 the prefix is padded to 10 characters, and at 2 to 20.
                _Prefixo = _Prefixo.PadLeft(10 * Convert.ToInt32(dr["nivel"]), ' ');

                oDsP.Tables["Funcoes"].Rows.Add(new object[]{1,
                                                             _Prefixo + " " + dr["titulo"].ToString() });
            }

            // These three systems use the condo template and the LOGO_CONDO table; all others use
            // the default template with a single LOGO1 image.
            if (_oPerfil._Sistema==Sigla.STM_CONDO || _oPerfil._Sistema==Sigla.STM_CONTABIL || _oPerfil._Sistema==Sigla.STM_IMOVEIS)
            {
                ParamSistema oP = new ParamSistema();
               _dados = oP.ListaParametros_Sistema(0, "'LOGOPOSICAO','LOGO_JUSTIFICADO','RODAPE_JUSTIFICADO'", BaseUtility.GetSiglaSistema(_oPerfil._Sistema));



                int OrigemLogo = 0;
                byte[] imagemLogo = null;
                int Posicaologo = 1;

                byte[] rodape = null;
                bool existeRodape = false;

                // Any key other than the three requested sets existeRodape back to false, so the
                // flag depends on the order of the returned rows.
                for (int i = 0; i < _dados.Count; i += 4)
                {
                    if (_dados[i + 1].ToString() == "LOGOPOSICAO")
                    {
                        Posicaologo = Convert.ToInt32(_dados[i + 2]);
                    }
                    else if (_dados[i + 1].ToString() == "LOGO_JUSTIFICADO")
                    {
                        imagemLogo = (byte[])_dados[i + 3];
                    }
                    else if (_dados[i + 1].ToString() == "RODAPE_JUSTIFICADO")
                    {
                        rodape = (byte[])_dados[i + 3];
                        existeRodape = true;
                    }
                    else
                    {
                        existeRodape = false;
                    }
                }
                // OrigemLogo is always 0, and Posicaologo stays 1 when LOGOPOSICAO is not
                // returned.
                oDsP.Tables["LOGO_CONDO"].Rows.Add(new object[]{ OrigemLogo, imagemLogo ,Posicaologo, rodape , existeRodape });

            }
            else
            {
                ParamSistema oP = new ParamSistema();
                _dados = oP.ListaParametros_Sistema(0, "'LOGO1'", BaseUtility.GetSiglaSistema(_oPerfil._Sistema));

                byte[] imagem = null;
                // Only the first row's image, at offset 3, is used; with no rows the Logo table
                // gets a null image.
                if (_dados.Count != 0) imagem = (Byte[])_dados[3];
                oDsP.Tables["Logo"].Rows.Add(new object[] { imagem });
                imagem = null;

            }
            _Report = new StiReport();

            if (_oPerfil._Sistema == Sigla.STM_CONDO || _oPerfil._Sistema == Sigla.STM_CONTABIL || _oPerfil._Sistema == Sigla.STM_IMOVEIS)
            {
                _Report.Load(SyvaVia.Properties.Resource_Stimul.RelatorioPerfil_condo);
            }
            else
            {
                _Report.Load(SyvaVia.Properties.Resource_Stimul.RelatorioPerfil);
            }

            // oCR wraps this report so GerarPdf can export it after the data is registered.
            oCR = new StimulReportProcess(_Report);
            _Report.RegData(oDsP, false);
            _Report.Dictionary.Synchronize();
        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message.ToString());
        }
        catch (GoExceptionOperacional exO)
        {
            throw new GoExceptionOperacional(exO.Message.ToString());
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message.ToString());
        }
        finally
        {
            _dados = null;
            oItensM = null;
            // oDs is a field, but clearing it here means it holds data only while ImprimirBase
            // runs.
            oDs = null;
            oDsP = null;
        }

    }

    public void GerarPdf()
    {
        try
        {
            //Caso a tela tenha enviado o diretorio para salvar ele grava.
            string NomeArquivoPdf = string.Empty;
            // The name carries the day, month, two-digit year and time, plus milliseconds padded
            // to three digits; 5 ms gives 005.
            NomeArquivoPdf = "Perfil-" + DateTime.Now.ToString("ddMMyyHHmmss") + DateTime.Now.Millisecond.ToString("00#") + ".pdf";
            ImprimirBase();
            //Já verifica se existe algum objeto instanciado.
            if (_Report != null)
            {
                // ArquivoGerado keeps only the file name; the full path is DiretorioGerado joined
                // with a backslash.
                oCR.ExportaPdf(_oPerfil.DiretorioGerado + "\\" + NomeArquivoPdf);
                _ArquivoGerado = NomeArquivoPdf;
            }
        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message);
        }
        catch (GoExceptionOperacional exO)
        {
            throw new GoExceptionOperacional(exO.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }
}
