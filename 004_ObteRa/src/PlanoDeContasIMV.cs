using System;
using System.Data;
using System.Data.Common;
using DALTelmerix;
using SyvaVia;

/// <summary>
/// Plano de contas de Imóveis por plano e código reduzido (a lista por plano e tipo de conta está em
/// Locador.Listar_PlanoDeContasIMV).
/// </summary>
public class PlanoDeContasIMV
{
    public PlanoDeContasIMV()
    {
    }

    /// <summary>Plano e código reduzido podem ser nulos.</summary>
    public DataTable ListarPlanoDeContas(int? Cod_Plano, int? Cod_Reduzido)
    {
        DataTable dt = new DataTable();
        csDALTelmerix DALTelmerix = new csDALTelmerix();
        DbCommand cmd = DALTelmerix.Cria_Comando("IMVSP_PLANO_CONTAS_ANALISE_LISTA");
        cmd.CommandType = CommandType.StoredProcedure;
        DbParameter[] prms = new DbParameter[2];
        prms[0] = DALTelmerix.Cria_Parametro("@p_COD_PLANO");
        prms[1] = DALTelmerix.Cria_Parametro("@p_COD_REDUZIDO");
        prms[0].IsNullable = true;
        prms[1].IsNullable = true;
        prms[0].Value = Cod_Plano;
        prms[1].Value = Cod_Reduzido;

        cmd.Parameters.AddRange(prms);

        try
        {
            DALTelmerix.ExecuteQuery(ref cmd, ref dt);
            return dt;
        }
        catch (GoException ex1)
        {
            throw new GoException(ex1.Message);
        }
        catch (GoExceptionOperacional ex2)
        {
            throw new GoExceptionOperacional(ex2.Message);
        }
        catch (Exception ex3)
        {
            throw new Exception(ex3.Message);
        }
    }
}
