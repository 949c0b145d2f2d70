/*
 * Produces the lote report. ProcessaQuery runs CNDSP_RELATORIOLOTE for the lote and system code
 * held in RelLote and stores the result sets on it. ImprimirBase binds them to the embedded
 * RelatorioLote Stimulsoft template; Imprimir returns that report, while GerarPdf exports it to a
 * PDF in the request's output folder. Both entry points run the query again, and ArquivoGerado is
 * set only after an export.
 */
using System;
using System.Collections.Generic;
using Stimulsoft.Report;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using DALTelmerix;
using SyvaVia;

public class RelLoteProcess : IRelatorioObjProcess
{
    #region " Atributos "

    private RelLote _RelLote;
    private StiReport _Report;
    private int _IdSolicitacao;
    private StimulReportProcess oSR;
    private string _ArquivoGerado = string.Empty;

    #endregion

    #region " Construtores "

    public RelLoteProcess(object RelLote)
    {
        try
        {
            _RelLote = (RelLote)RelLote;
        }
        catch (Exception ex)
        {
            throw (new Exception(ex.Message));
        }
    }
    #endregion

    #region " Métodos Públicos "

    /// <summary>
    /// Returns the StiReport, or null when the query yields no tables or no lote rows.
    /// </summary>
    public object Imprimir()
    {
        try
        {
            ImprimirBase();
            if (_Report != null)
                return _Report;
        }
        catch (GoException oex)
        {
            throw new GoException(oex.Message);
        }
        catch (GoExceptionOperacional oex)
        {
            throw new GoExceptionOperacional(oex.Message);
        }
        catch (Exception ex)
        {
            throw (new Exception(ex.Message));
        }

        return null;
    }

    /// <summary>
    /// Leaves _Report unchanged when there is nothing to print.
    /// </summary>
    private void ImprimirBase()
    {
        try
        {
            ProcessaQuery();

            if (_RelLote.Ds.Tables.Count == 0)
                return;

            if (_RelLote.Ds.Tables[1].Rows.Count == 0)
                return;
            // Renames the three result sets to the source names the template uses; RegData then
            // registers them under those names.
            _RelLote.Ds.Tables[0].TableName = "Logo";
            _RelLote.Ds.Tables[1].TableName = "Lote";
            _RelLote.Ds.Tables[2].TableName = "Recibo";


            _Report = new StiReport();
            _Report.Load(ObteRa.Properties.Resource_Stimul.RelatorioLote);
            oSR = new StimulReportProcess(_Report);
            _Report.RegData(_RelLote.Ds, false);
            _Report.Dictionary.Synchronize();

        }
        catch (GoException oex)
        {
            throw new GoException(oex.Message);
        }
        catch (GoExceptionOperacional oex)
        {
            throw new GoExceptionOperacional(oex.Message);
        }
        catch (Exception ex)
        {
            throw (new Exception(ex.Message));
        }


    }
    private void ProcessaQuery()
    {

        DataSet Ds = new DataSet();

        // Uses the data-access default connection, unlike the import class, which passes its own
        // connection string.
        csDALTelmerix oCS = new csDALTelmerix();
        DbCommand comando = oCS.Cria_Comando("CNDSP_RELATORIOLOTE");

        comando.CommandType = CommandType.StoredProcedure;
        DbParameter[] coll = new DbParameter[2];

        coll[0] = oCS.Cria_Parametro("@p_Lote");
        coll[1] = oCS.Cria_Parametro("@p_Cod_Sistema");
        for (int x = 0; x < coll.Length; x++)
        {
            coll[x].IsNullable = true;
        }
        // The parameters are marked nullable but are always set from the RelLote values.
        coll[0].Value = _RelLote._Lote;
        coll[1].Value = _RelLote._CodigoSistema;
        comando.Parameters.AddRange(coll);

        try
        {

            oCS.ExecuteQuery(ref comando, ref Ds, "table");
            // The dataset is kept on the request object, so clearing the local Ds in finally does
            // not affect it.
            _RelLote.Ds = Ds;

        }
        catch (GoException oex)
        {
            throw new GoException(oex.Message);
        }
        catch (GoExceptionOperacional oex)
        {
            throw new GoExceptionOperacional(oex.Message);
        }
        catch (Exception ex)
        {
            throw (new Exception(ex.Message));
        }
        finally
        {
            comando = null;
            oCS = null;
            Ds = null;
        }

    }
    public void GerarPdf()
    {
        try
        {
            // The name carries day, month, year, hour, minute, second and a three-digit
            // millisecond.
            string nomeArquivo = "RelatorioLote-" + DateTime.Now.ToString("ddMMyyHHmmss") + DateTime.Now.Millisecond.ToString("00#") + ".pdf";
            ImprimirBase();
            // Exports only when a report was built; otherwise ArquivoGerado keeps its previous
            // value.
            if (_Report != null)
            {


                oSR.ExportaPdf(_RelLote.DiretorioGerado + "\\" + nomeArquivo);
                _ArquivoGerado = nomeArquivo;
            }
        }
        catch (GoException oex)
        {
            throw new GoException(oex.Message);
        }
        catch (GoExceptionOperacional oex)
        {
            throw new GoExceptionOperacional(oex.Message);
        }
        catch (Exception ex)
        {
            throw (new Exception(ex.Message));
        }
        finally
        {
            oSR = null;
        }


    }


    #endregion

    #region " Propriedades "

    public int IdSolicitacao
    {
        get { return _IdSolicitacao; }
        set { _IdSolicitacao = value; }
    }


    public int Codigo_Empresa
    {
        get { throw new Exception("The method or operation is not implemented."); }
    }

    #endregion

    public string ArquivoGerado
    {
        get { return _ArquivoGerado; }
    }
}
