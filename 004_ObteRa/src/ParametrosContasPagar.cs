/*
 * Reads accounts-payable parameters and finds a supplier's principal payee with Pix and bank data,
 * each returned as a DataTable. Each method creates its own csDALTelmerix connection and command,
 * fills a new table through ExecuteQuery, and rethrows errors. GoException and
 * GoExceptionOperacional keep their type and message, while anything else becomes a plain
 * Exception with the same message.
 */
using System;
using System.Data;
using System.Data.Common;
using DALTelmerix;
using System.Collections.Generic;

public class ParametrosContasPagar
{
    public ParametrosContasPagar()
    {

    }

    public DataTable ListaParametrosContasPagar()
    {
        DataTable dtbRetorno = new DataTable();
        csDALTelmerix AConexao = new csDALTelmerix();
        DbCommand AQuery = AConexao.Cria_Comando("CNDSP_PARAMETROS_CONTA_PAGAR_LISTA");
        AQuery.CommandType = CommandType.StoredProcedure;
        // The procedure takes no arguments, so an empty array is added.
        DbParameter[] AParam = new DbParameter[] {
          };
        AQuery.Parameters.AddRange(AParam);
        try
        {
            AConexao.ExecuteQuery(ref AQuery, ref dtbRetorno);
            return dtbRetorno;
        }
        catch (GoException telmerixException)
        {
            throw new GoException(telmerixException.Message);
        }
        catch (GoExceptionOperacional telmerixException)
        {
            throw new GoExceptionOperacional(telmerixException.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }


    public DataTable DadosFavorecido_Pix(string fornecedor)
    {


        DataTable dtbRetorno = new DataTable();

        // Joins creditor to the supplier link table on trimmed codes, then to the payee table,
        // keeping only links flagged principal = 1. The numbered comments give each column's
        // ordinal for callers reading by index. The parameter itself is not trimmed, so callers
        // pass the code without surrounding spaces.
        string sql = "Select " +
         " fa.codigo " + // 0
         ",fa.favorecido" + // 1
         ",fa.tipo_chave_pix " + // 2
         ",fa.chave_aleatoria_pix " + // 3
         ",fa.banco " + // 4
         ",fa.cnpj_cpf " + // 5
         ",fa.tipo_pessoa " + // 6
         " From cpcredor as cr inner join favorecidos_fornecedores as f on " +
         " ltrim(rtrim(f.codFornecedor)) =  ltrim(rtrim(cr.usualcred)) inner join cpfavor as fa on fa.codigo = f.codFavorecido Where f.principal = 1 and ltrim(rtrim(cr.usualcred))  = @p_fornecedor ";

        csDALTelmerix Conexao = new csDALTelmerix();
        DbCommand Query = Conexao.Cria_Comando(sql);

        DbParameter[] Param = new DbParameter[] {
            Conexao.Cria_Parametro("@p_fornecedor", fornecedor)};
        Param[0].IsNullable = true;
        Query.Parameters.AddRange(Param);

        Query.CommandType = CommandType.Text;

        try
        {
            Conexao.ExecuteQuery(ref Query, ref dtbRetorno);

            return dtbRetorno;
        }
        catch (GoException telmerixException)
        {
            throw new GoException(telmerixException.Message);
        }
        catch (GoExceptionOperacional telmerixException)
        {
            throw new GoExceptionOperacional(telmerixException.Message);
        }
        catch (Exception er)
        {
            throw new Exception(er.Message);
        }
        finally
        {
            // Only drops the local reference, since the connection object has no explicit close or
            // dispose call here.
            Conexao = null;
        }


    
    }


}
