/*
 * Runs the DIRF processing stored procedure for the filters given to the constructor and, when the
 * procedure returns tables, builds an occurrence report from them. The constructor only stores
 * values. ProcessarDirf calls ProcessaQuery, which fills odsProcessaDirf, and then
 * GerarRelOcorrencia, which registers that data set with a report template loaded from a resource.
 * ReportOcorrencia exposes that report, which stays null until GerarRelOcorrencia has run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using DALTelmerix;

using Stimulsoft.Report;
using SyvaVia;

public class ProcessaDirf
{
    #region "Classe Report"
    /// <summary>
    /// Created by GerarRelOcorrencia and handed out untyped through ReportOcorrencia.
    /// </summary>
    private StiReport _Report = null;
    private StimulReportProcess oSR = null;

    protected DataSet odsProcessaDirf;

    protected internal Boolean _processaCondo;
    protected internal Boolean _processaImov;
    protected internal Boolean _processaContab;
    protected internal int? _condoIni;
    protected internal int? _condoFin;
    protected internal int? _locIni;
    protected internal int? _locFin;
    protected internal int? _empIni;
    protected internal int? _empFin;
    protected internal int _anoBase;
    protected internal bool _reprocessar;
    protected internal bool _temGer;

    public ProcessaDirf(int? empIni, int? empFin, int anoBase, bool reprocessar
        , bool processaCondo, bool processaImov, bool processaContab
        , int? condoIni, int? condoFin, int? locIni, int? locFin
        , bool temGer)
    {
        _processaCondo = processaCondo;
        _processaImov = processaImov;
        _processaContab = processaContab;
        _condoIni = condoIni;
        _condoFin = condoFin;
        _locIni = locIni;
        _locFin = locFin;
        _empIni = empIni;
        _empFin = empFin;
        _anoBase = anoBase;
        _reprocessar = reprocessar;
        _temGer = temGer;
    }

    public object ReportOcorrencia
    {
        get { return _Report; }
    }
    #endregion

    public void ProcessaQuery()
    {
        csDALTelmerix oDALTelmerix = new csDALTelmerix();

        DbCommand p_Command = oDALTelmerix.Cria_Comando("GLBSP_DIRF_PROCESSAMENTO");

        p_Command.CommandType = CommandType.StoredProcedure;

        DbParameter[] arrParametros = new DbParameter[16]{
               oDALTelmerix.Cria_Parametro("@p_ProcessarCondominio")
               ,oDALTelmerix.Cria_Parametro("@p_ProcessarImoveis")
               ,oDALTelmerix.Cria_Parametro("@p_ProcessarContabilidade")
               ,oDALTelmerix.Cria_Parametro("@p_CondominioInicial")
               ,oDALTelmerix.Cria_Parametro("@p_CondominioFinal")
               ,oDALTelmerix.Cria_Parametro("@p_LocadorInicial")
               ,oDALTelmerix.Cria_Parametro("@p_LocadorFinal")
               ,oDALTelmerix.Cria_Parametro("@p_EmpresaInicial")
               ,oDALTelmerix.Cria_Parametro("@p_EmpresaFinal")
               ,oDALTelmerix.Cria_Parametro("@p_Ano")
               ,oDALTelmerix.Cria_Parametro("@p_ReProcessar")
               ,oDALTelmerix.Cria_Parametro("@p_TemGerencial")
               ,oDALTelmerix.Cria_Parametro("@p_RelConferencia")
               ,oDALTelmerix.Cria_Parametro("@p_CodBeneficiario")
               ,oDALTelmerix.Cria_Parametro("@p_Sistema")
               ,oDALTelmerix.Cria_Parametro("@p_UserName")
            };

        for (int intCont = 0; intCont < arrParametros.Length; intCont++)
        {
            arrParametros[intCont].IsNullable = true;
        }

        // This is the same procedure the conference report calls in RelConferenciaDirfProcess, but
        // here @p_RelConferencia is false, @p_CodBeneficiario is null and _reprocessar is passed
        // through instead of a fixed false.
        arrParametros[0].Value = _processaCondo;
        arrParametros[1].Value = _processaImov;
        arrParametros[2].Value = _processaContab;
        arrParametros[3].Value = _condoIni;
        arrParametros[4].Value = _condoFin;
        arrParametros[5].Value = _locIni;
        arrParametros[6].Value = _locFin;
        arrParametros[7].Value = _empIni;
        arrParametros[8].Value = _empFin;
        arrParametros[9].Value = _anoBase;
        arrParametros[10].Value = _reprocessar;
        arrParametros[11].Value = _temGer;
        arrParametros[12].Value = false;
        arrParametros[13].Value = null;
        arrParametros[14].Value = BaseUtility.GetCodigoSistema();
        // The user name is sent only for non-administrators; this check takes no arguments, unlike
        // the one in ManutDirf.
        if(!BaseUtility.GetUsuarioAdministrador())
        {
            arrParametros[15].Value = System.Web.Security.Membership.GetUser().UserName;
        }
       
        p_Command.Parameters.AddRange(arrParametros);
        // A new DataSet replaces any result from an earlier call on the same instance.
        odsProcessaDirf = new DataSet();
        oDALTelmerix.ExecuteQuery(ref p_Command, ref odsProcessaDirf, "table");

        // When any table comes back, the first two are renamed OCORRENCIA and logotipo, and the
        // data set carries these names when it is registered with the report. The procedure must
        // therefore return them in that order.
        if (odsProcessaDirf.Tables.Count != 0)
        {
            odsProcessaDirf.Tables[0].TableName = "OCORRENCIA";
            odsProcessaDirf.Tables[1].TableName = "logotipo";
        }
    }

    public DataSet ProcessarDirf()
    {

        // ProcessaQuery must run first because both the check below and GerarRelOcorrencia read
        // odsProcessaDirf.
        ProcessaQuery();
        //se tiver ocorrência gera a ocorrência do processamento
        if (odsProcessaDirf.Tables.Count != 0)
        {
            GerarRelOcorrencia(odsProcessaDirf);
        }
        // The data set is returned even when it has no tables, so Tables.Count == 0 tells the
        // caller that no report was built on a fresh instance.
        return odsProcessaDirf;
    }

    #region "Criar Relatorio"
    /// <summary>
    /// Registers the data set held in odsProcessaDirf, so it must follow ProcessaQuery on the same
    /// instance. The titulo variable is added before Synchronize updates the dictionary.
    /// </summary>
    public void GerarRelOcorrencia(DataSet odsOcorrencia)
    {
        _Report = new StiReport();
        _Report.Load(ObteRa.Properties.Resource_Stimul.OcorrenciaRel);
        oSR = new StimulReportProcess(_Report);
        _Report.Dictionary.Variables.Add("titulo", "Processamento da DIRF");
        _Report.RegData(odsProcessaDirf);
        _Report.Dictionary.Synchronize();
    }
    #endregion
}
