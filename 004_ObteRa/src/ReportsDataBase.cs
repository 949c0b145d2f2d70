using System;
using System.Data;
using System.Data.Common;
using DALTelmerix;
using SyvaVia;

/// <summary>
/// Dados de um modelo de relatório para o editor: cada linha "SP" da classe (SyvaVia.Reports,
/// chave "SP") nomeia no título uma procedure, e o resultado de cada uma vira uma tabela do
/// DataSet "Telmerix", na ordem das linhas (os editores renomeiam as tabelas pelas fontes de dados
/// do modelo, por posição).
/// </summary>
public class ReportsDataBase
{
    public ReportsDataBase()
    {
    }

    public DataSet CriarDataBase(DataTable dtSp)
    {
        DataSet ds = new DataSet("Telmerix");
        for (int i = 0; i < dtSp.Rows.Count; i++)
        {
            csDALTelmerix objBanco = new csDALTelmerix();
            DbCommand cmd = objBanco.Cria_Comando(Convert.ToString(dtSp.Rows[i]["titulo"]).Trim());
            cmd.CommandType = CommandType.StoredProcedure;
            try
            {
                objBanco.ExecuteQuery(ref cmd, ref ds, "Table" + (i + 1));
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
        return ds;
    }

    /// <summary>O DataSet base da classe: as procedures das suas linhas "SP".</summary>
    public DataSet RetornaDataSetModelo(string classe)
    {
        return CriarDataBase(new SyvaVia.Reports().Reports_Sel(null, null, classe, "SP", false));
    }
}
