using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using DALTelmerix;
using SyvaVia;

/// <summary>
/// Municípios já integrados à exportação de notas fiscais (NFS-e): os códigos IBGE que a lista de
/// municípios dos complementos deixa de fora.
/// </summary>
public class MunicipiosIntegracaoNfse
{
    public MunicipiosIntegracaoNfse()
    {
    }

    /// <summary>Os códigos IBGE separados por vírgula, por exemplo "3525904,3513009"; vazio quando não há nenhum.</summary>
    public string ListarMunicipiosIntegracao()
    {
        DataTable dt = new DataTable();
        csDALTelmerix objBanco = new csDALTelmerix();
        DbCommand cmd = objBanco.Cria_Comando("NFSSP_MUNICIPIOS_INTEGRACAO_LISTA");
        cmd.CommandType = CommandType.StoredProcedure;

        try
        {
            objBanco.ExecuteQuery(ref cmd, ref dt);

            List<string> codigos = new List<string>();
            foreach (DataRow linha in dt.Rows)
                codigos.Add(Convert.ToString(linha["cod_ibge"]));
            return string.Join(",", codigos);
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
