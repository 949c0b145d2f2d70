using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using SyvaVia;

/// <summary>
/// Classe de negócio dos Materiais de Apoio.
/// </summary>
public class MateriaisApoio
{


    /// <summary>
    /// Pesquisa as funções de documentos.
    /// </summary>
    /// <returns>Dados da pesquisa.</returns>
    public DataSet Pesquisar()
    {
        // The DAL object builds and runs the command, so the command must come from this same
        // instance.
        DALTelmerix.csDALTelmerix ofun_DAL = new DALTelmerix.csDALTelmerix();
        DbCommand ocmm_Cmd = ofun_DAL.Cria_Comando("GLBSP_RETORNAR_FUNCAO_DOCTOS");

        ocmm_Cmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] arrParms = new DbParameter[1];
        // Results are limited to the current system's code; the procedure name and this parameter
        // name must match the database.
        arrParms[0] = ofun_DAL.Cria_Parametro("@p_SISTEMA"); arrParms[0].Value = BaseUtility.GetCodigoSistema();  ocmm_Cmd.Parameters.AddRange(arrParms);

        DataSet tbl_Dados = new DataSet();
        // Result tables are added to the DataSet under the name "Tables".
        ofun_DAL.ExecuteQuery(ref ocmm_Cmd, ref tbl_Dados, "Tables");

        return tbl_Dados;
    }
}
