/*
 * Reads, writes and reports on insurance company records through stored procedures.
 * ListarSeguradoras returns a filtered table. IncluirSeguradoras, AlterarSeguradoras and
 * ExcluirSeguradoras each delegate to OperacaoSeguradoras with the fixed operation code 'I', 'U'
 * or 'D', and that method also attaches audit-log settings to the command. Printing keeps state:
 * the four-argument constructor stores the filters that Relatorio sends, Imprimir runs
 * ImprimirBase to bind the result to a Stimulsoft template, and the built report stays in _Report
 * for the Report property.
 */
using DALTelmerix;
using Stimulsoft.Report;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using SyvaVia;

/// <summary>
/// Data access and report building for insurance companies; every call opens its own csDALTelmerix,
/// so no connection or transaction spans two methods.
/// </summary>
public class Seguradoras
{

    /// <summary>
    /// Last report built by ImprimirBase. It stays null until a call finds insurer rows, and a
    /// later call that finds no rows leaves it as it was.
    /// </summary>
    private StiReport _Report;

    private StimulReportProcess oSR;

    /// <summary>
    /// Filters read by Relatorio and set only by the four-argument constructor. With the
    /// parameterless constructor all four are still null when the report procedure runs.
    /// </summary>
    protected internal int? _CodInicial;

    protected internal int? _CodFinal;

    protected internal int? _CodSistema;

    protected internal string _NomeSeguradora;
    

    public Seguradoras()
    {

    }

    /// <summary>
    /// Cod_Sistema is a plain int here, so a report built through this constructor always sends a
    /// system code, while the code range and the name may be null.
    /// </summary>
    public Seguradoras(int? Cod_INICIAL, int? Cod_FINAL, int Cod_Sistema, string Nome_Seguradora)
    {
        _CodInicial = Cod_INICIAL;
        _CodFinal = Cod_FINAL;
        _CodSistema = Cod_Sistema;
        _NomeSeguradora = Nome_Seguradora;
    }

    /// <summary>
    /// Runs CNDSP_SEGURADORAS_LISTA with an optional code range and name and returns the table the
    /// DAL fills. The filters are forwarded as given, nulls included, and the procedure decides how
    /// they narrow the list.
    /// </summary>
    public DataTable ListarSeguradoras(int? cod_ini, int? cod_fin, string nome)
    {
        var resXml = new DataTable();
        var oDB = new csDALTelmerix();
        var oCmd = oDB.Cria_Comando("CNDSP_SEGURADORAS_LISTA");
        oCmd.CommandType = CommandType.StoredProcedure;

        var prms = new DbParameter[3];
        prms[0] = oDB.Cria_Parametro("@p_cod_ini");
        prms[1] = oDB.Cria_Parametro("@p_cod_fin");
        prms[2] = oDB.Cria_Parametro("@p_nome");
        for (int i = 0; i < 3; i++)
        {
            prms[i].IsNullable = true;
        }

        prms[0].Value = cod_ini;
        prms[1].Value = cod_fin;
        prms[2].Value = nome;

        oCmd.Parameters.AddRange(prms);

        try
        {
            oDB.ExecuteQuery(ref oCmd, ref resXml);

            return resXml;
        }
        catch (GoException goEx)
        {
            throw new GoException(goEx.Message);
        }
        catch (GoExceptionOperacional goOpeEx)
        {
            throw new GoExceptionOperacional(goOpeEx.Message);
        }
        catch (Exception ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
    }

    /// <summary>
    /// Every one of the twelve parameters is always added, so callers with nothing to send for a
    /// field pass empty strings or null, as ExcluirSeguradoras does. tp selects the operation.
    /// </summary>
    public void OperacaoSeguradoras(char tp, int? codigo, string nome, string logradouro, string endereco, decimal? cnpj,
                                    string nro_end, string complemento, string bairro, string cidade, string estado, decimal? cep)
    {
        var oDB = new csDALTelmerix();
        var oCmd = oDB.Cria_Comando("CNDSP_SEGURADORAS_OPERACAO");
        oCmd.CommandType = CommandType.StoredProcedure;

        var prms = new DbParameter[12];
        prms[0] = oDB.Cria_Parametro("@p_tp");
        prms[1] = oDB.Cria_Parametro("@p_codigo");
        prms[2] = oDB.Cria_Parametro("@p_nome");
        prms[3] = oDB.Cria_Parametro("@p_logradouro");
        prms[4] = oDB.Cria_Parametro("@p_endereco");
        prms[5] = oDB.Cria_Parametro("@p_cnpj");
        prms[6] = oDB.Cria_Parametro("@p_nro_end");
        prms[7] = oDB.Cria_Parametro("@p_complemento");
        prms[8] = oDB.Cria_Parametro("@p_bairro");
        prms[9] = oDB.Cria_Parametro("@p_cidade");
        prms[10] = oDB.Cria_Parametro("@p_estado");
        prms[11] = oDB.Cria_Parametro("@p_cep");
        for (int index = 0; index < prms.Length; index++)
        {
            prms[index].IsNullable = true;
        }

        prms[0].Value = tp;
        prms[1].Value = codigo;
        prms[2].Value = nome;
        prms[3].Value = logradouro;
        prms[4].Value = endereco;
        prms[5].Value = cnpj;
        prms[6].Value = nro_end;
        prms[7].Value = complemento;
        prms[8].Value = bairro;
        prms[9].Value = cidade;
        prms[10].Value = estado;
        prms[11].Value = cep;

        oCmd.Parameters.AddRange(prms);

        try
        {
            string ParamLOG = String.Empty;
            // The log label depends on the running system: code 85 gives "CND@Seguradoras", 90
            // gives "IMV@Seguradoras", and any other code leaves it empty.
            if (BaseUtility.GetCodigoSistema() == 85)
                ParamLOG = "CND@Seguradoras";
            else if (BaseUtility.GetCodigoSistema() == 90)
                ParamLOG = "IMV@Seguradoras";
            // The log settings are set on oDB before ExecuteNonQuery so the DAL has them when the
            // command runs. They name table ilsegur, find the row by codigo, list the columns to
            // record with CNPJ and CEP formatted by database functions, and carry the operation
            // code.
            oDB.ParamLog = new[] { new ParamLog("ilsegur", "codigo = {0}", "codigo, nome, logradouro, endereco, dbo.FOLSF_FORMATAR_CNPJ(cnpj) as cnpj, nro_end, complemento, bairro, cidade, estado, dbo.CNDSF_FORMATA_CEP (cep) as cep", ParamLOG, tp, "1", "1") };
            oDB.ExecuteNonQuery(ref oCmd);
        }
        catch (GoException goEx)
        {
            throw new GoException(goEx.Message);
        }
        catch (GoExceptionOperacional goOpeEx)
        {
            throw new GoExceptionOperacional(goOpeEx.Message);
        }
        catch (Exception ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
        finally
        {
            prms = null;
            oDB = null;
            oCmd = null;
        }
    }

    public void IncluirSeguradoras(char tp, int? codigo, string nome, string logradouro, string endereco, decimal? cnpj, string nro_end, string complemento,
                                      string bairro, string cidade, string estado, decimal? cep)
    {
        try
        {
            // Always sends operation code 'I'. AlterarSeguradoras follows the same path with 'U'.
            OperacaoSeguradoras('I', codigo, nome, logradouro, endereco, cnpj, nro_end, complemento,
                                bairro, cidade, estado, cep);
        }
        catch (GoException goEx)
        {
            throw new GoException(goEx.Message);
        }
        catch (GoExceptionOperacional goOpeEx)
        {
            throw new GoExceptionOperacional(goOpeEx.Message);
        }
        catch (Exception ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
    }

    public void AlterarSeguradoras(char tp, int? codigo, string nome, string logradouro, string endereco, decimal? cnpj, string nro_end, string complemento,
                                      string bairro, string cidade, string estado, decimal? cep)
    {
        try
        {
            OperacaoSeguradoras('U', codigo, nome, logradouro, endereco, cnpj, nro_end, complemento,
                                bairro, cidade, estado, cep);
        }
        catch (GoException goEx)
        {
            throw new GoException(goEx.Message);
        }
        catch (GoExceptionOperacional goOpeEx)
        {
            throw new GoExceptionOperacional(goOpeEx.Message);
        }
        catch (Exception ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
    }

    public void ExcluirSeguradoras(int? codigo)
    {
        try
        {
            // Only codigo carries data on delete: text fields go as empty strings, cnpj as null
            // and cep as 0.
            OperacaoSeguradoras('D', codigo, "", "", "", null, "", "",
                                "", "", "", 0);
        }
        catch (GoException goEx)
        {
            throw new GoException(goEx.Message);
        }
        catch (GoExceptionOperacional goOpeEx)
        {
            throw new GoExceptionOperacional(goOpeEx.Message);
        }
        catch (Exception ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
    }

    public StiReport Report
    {
        get
        {
            return _Report;
        }
    }

    /// <summary>
    /// Returns _Report, which is null if no call has yet found insurer rows. Unlike the list and
    /// write methods, unexpected exceptions come back here as plain Exception.
    /// </summary>
    public StiReport Imprimir()
    {
        try
        {
            ImprimirBase();

            return this.Report == null ? null : this._Report;
        }
        catch (GoException goEx)
        {
            throw new GoException(goEx.Message);
        }
        catch (GoExceptionOperacional goOpeEx)
        {
            throw new GoExceptionOperacional(goOpeEx.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    private void ImprimirBase()
    {
        DataSet ds = null;

        try
        {
            ds = Relatorio();

            // Expects three result sets in the order logo, insurers, contacts. With no tables, or
            // with no rows in the second table, it returns without building a report.
            if (ds.Tables.Count == 0)
                return;

            if (ds.Tables[1].Rows.Count == 0)
                return;

            // Stimulsoft matches data sources by these table names, so they have to agree with the
            // names used inside the RelatorioSeguradoras template.
            ds.Tables[0].TableName = "Logo";
            ds.Tables[1].TableName = "Seguradoras";
            ds.Tables[2].TableName = "Contatos";

            _Report = new StiReport();
            // A new StiReport is created and loaded from the embedded template on each build, so
            // an earlier report object is replaced rather than reused.
            _Report.Load(ObteRa.Properties.Resource_Stimul.RelatorioSeguradoras);

            oSR = new StimulReportProcess(_Report);

            // The data is registered before Synchronize so the report dictionary is brought in
            // line with the three named tables.
            _Report.RegData(ds, false);
            _Report.Dictionary.Synchronize();
        }
        catch (GoException goEx)
        {
            throw new GoException(goEx.Message);
        }
        catch (GoExceptionOperacional goOpeEx)
        {
            throw new GoExceptionOperacional(goOpeEx.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            ds = null;
            oSR = null;
        }
    }

    /// <summary>
    /// Runs CNDSP_RELATORIO_SEGURADORA with the four stored filter fields and returns every result
    /// set in one DataSet. The table indexes used by ImprimirBase depend on the order this
    /// procedure returns them in.
    /// </summary>
    private DataSet Relatorio()
    {
        var ds = new DataSet();
        var oDB = new csDALTelmerix();
        var oCmd = oDB.Cria_Comando("CNDSP_RELATORIO_SEGURADORA");
        oCmd.CommandType = CommandType.StoredProcedure;

        var prms = new DbParameter[4];
        prms[0] = oDB.Cria_Parametro("@COD_SEGURADORA_INICIAL");
        prms[1] = oDB.Cria_Parametro("@COD_SEGURADORA_FINAL");
        prms[2] = oDB.Cria_Parametro("@COD_SISTEMA");
        prms[3] = oDB.Cria_Parametro("@NOME_SEGURAGORA");
        for (int i = 0; i < prms.Length; i++) //obrigatoriamente array do tamanho dos parametros inseridos
        {
            prms[i].IsNullable = true;
        }

        prms[0].Value = _CodInicial;
        prms[1].Value = _CodFinal;
        prms[2].Value = _CodSistema;
        prms[3].Value = _NomeSeguradora;

        oCmd.Parameters.AddRange(prms);

        try
        {
            oDB.ExecuteQuery(ref oCmd, ref ds, "table");
            return ds;
        }
        catch (GoException goEx)
        {
            throw new GoException(goEx.Message);
        }
        catch (GoExceptionOperacional goOpeEx)
        {
            throw new GoExceptionOperacional(goOpeEx.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

}
