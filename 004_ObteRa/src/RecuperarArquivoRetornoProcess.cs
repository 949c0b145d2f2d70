/*
 * Retrieves a stored return file and exposes it as text. Imprimir calls MontarArquivo, which calls
 * LerRetorno to select the file row by the id carried in the RecuperarArquivoRetorno object. The
 * stored bytes are decoded to _Arquivo and added as one entry to the list that Imprimir returns.
 * _Arquivo is set only by MontarArquivo, so Imprimir must run before GeraArquivoZipado or the
 * ArquivoGerado getter are used. GeraArquivoZipado then writes that text into the request's work
 * directory.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using DALTelmerix;
using System.Data;
using System.Data.Common;
using System.Web.UI.WebControls;
using SyvaVia;

public class RecuperarArquivoRetornoProcess : IMultiplosRelatoriosProcess
{
    private RecuperarArquivoRetorno _RecuperarArquivoRetorno;

    private int _IdSolicitacao;
    private System.Text.StringBuilder _Arquivo;

    protected internal string _Path;

    private System.Collections.ArrayList _oList;

    protected string NomeDiretorio = string.Empty;
    protected string PathDiretorio = string.Empty;

    public int _TipoArquivo = 4;

    public string NomeArquivo = string.Empty;

    protected internal string _ArquivoZipGerado = string.Empty;

    private string _StringConexao = string.Empty;
    private string _ArquivoGerado = string.Empty; 

    /// <summary>
    /// The argument must be a RecuperarArquivoRetorno. Any other type fails the cast and is
    /// rethrown as a plain Exception with the same message.
    /// </summary>
    public RecuperarArquivoRetornoProcess(object oRecuperarArquivoRetorno)
    {
        try
        {
            this._RecuperarArquivoRetorno = (RecuperarArquivoRetorno)oRecuperarArquivoRetorno;

            this._StringConexao = BaseUtility.Retorna_StringConexao();
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    public RecuperarArquivoRetornoProcess(object oRecuperarArquivoRetorno, string StringConexao)
    {
        try
        {
            this._RecuperarArquivoRetorno = (RecuperarArquivoRetorno)oRecuperarArquivoRetorno;

            this._StringConexao = StringConexao;
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Starts a fresh list on each call, so entries from an earlier call are not carried over.
    /// </summary>
    public System.Collections.ArrayList Imprimir()
    {
        _oList = new System.Collections.ArrayList();

        try
        {
            MontarArquivo();

            _ArquivoGerado = this._Arquivo.ToString();

            return _oList;
        }
        catch (GoException gx)
        {
            throw new GoException(gx.Message);
        }
        catch (GoExceptionOperacional ogx)
        {
            throw new GoExceptionOperacional(ogx.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// The parameter shadows the public NomeArquivo field, so the file is written under the name
    /// the caller gives, not the name read from the database.
    /// </summary>
    public void GeraArquivoZipado(string NomeArquivo)
    {
        string Arquivo = NomeArquivo;

        try
        {
            // Blank or whitespace-only content writes no file at all.
            if ((this._Arquivo.ToString()).Trim() != "")
            {
                // Written to the request's work directory, like the other processes' files.
                System.IO.StreamWriter write = new System.IO.StreamWriter(this._RecuperarArquivoRetorno.DiretorioGerado + "\\" + Arquivo);
                write.Write(this._Arquivo.ToString());
                write.Close();
            }
        }
        catch (System.Exception ex)
        {
            throw new System.Exception(ex.Message);
        }
    }

    public int IdSolicitacao
    {
        get
        {
            return this._IdSolicitacao;
        }
        set
        {
            this._IdSolicitacao = value;
        }
    }

    /// <summary>
    /// The getter reads from _Arquivo, while the setter stores into _ArquivoGerado.
    /// </summary>
    public string ArquivoGerado
    {
        get { return this._Arquivo.ToString(); }
        set { this._ArquivoGerado = value; }
    }

    public string ArquivoZipGerado
    {
        get { return _ArquivoZipGerado; }
        set { this._ArquivoZipGerado = value; }
    }

    public int Codigo_Empresa
    {
        get { throw new Exception("The method or operation is not implemented."); }
    }

    public void GerarPdf()
    {

    }

    public int LinhasAfetadas
    {
        get { throw new Exception("The method or operation is not implemented."); }
    }

    public int TipoArquivo
    {
        get
        {
            return _TipoArquivo;
        }
        set
        {
            _TipoArquivo = value;
        }
    }

    private void MontarArquivo()
    {
        DataTable DadosRetorno;

        DadosRetorno = LerRetorno();

        // A missing id yields zero rows and ends retrieval with a GoException.
        if (DadosRetorno.Rows.Count == 0)
        {
            throw new GoException("Não é possível obter o arquivo de retorno");
        }
        else
        {
            // ASCII decoding turns each byte above 127 into '?', so accented characters in the
            // stored file do not survive.
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();

            // Only the first row is used; the query filters on the file id, so one row is the
            // expected case.
            this._Arquivo = new StringBuilder(encoding.GetString((byte[])DadosRetorno.Rows[0]["Conteudo_Arquivo"]));
            NomeArquivo = DadosRetorno.Rows[0]["Arquivo"].ToString();

            // Exactly one entry is added per call, holding the stored file name and its decoded
            // text.
            _oList.Add(new TipoArquivo(5, NomeArquivo, this._Arquivo.ToString()));
        }
    }

    private DataTable LerRetorno()
    {
        DataTable DadosRetorno = new DataTable();
        csDALTelmerix dal = new csDALTelmerix(this._StringConexao, "System.Data.SqlClient", false);

        DbCommand cmd = dal.Cria_Comando("select Conteudo_Arquivo," +
                                            "arquivo " +
                                            "from sgArquivos_Retorno " +
                                            "where idArquivos_Retorno = @p_id_Retorno");
        cmd.CommandType = CommandType.Text;
        DbParameter[] p = new System.Data.Common.DbParameter[1];
        p[0] = dal.Cria_Parametro("@p_id_Retorno");
        p[0].Value = this._RecuperarArquivoRetorno._idArquivo;

        cmd.Parameters.AddRange(p);

        try
        {
            dal.ExecuteQuery(ref cmd, ref DadosRetorno);
            return DadosRetorno;
        }
        catch (GoException gx)
        {
            throw new GoException(gx.Message);
        }
        catch (GoExceptionOperacional ogx)
        {
            throw new GoExceptionOperacional(ogx.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            // Only clears local references; the table is still returned to MontarArquivo, which
            // reads its first row.
            p = null;
            dal = null;
            cmd = null;
            DadosRetorno.Dispose();
        }
    }

}
