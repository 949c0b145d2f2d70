/*
 * Reads, saves and deletes three stored settings of one functionality: a file type code, a title
 * and a description. Each is kept under a key made of the functionality's code in square brackets
 * plus a fixed suffix, built once by the constructors. LeValores fetches the three keys through
 * ParamSistema and copies any non-null values into the fields behind the properties. GravarValores
 * writes the current field values back with "U", and ExcluiValores removes the same keys with "D".
 * Every operation turns a caught exception into a new one of the same listed type that carries
 * only the message.
 */
using System;
using System.Data;
using System.Collections;
using System.Xml.Serialization;

using SyvaVia;
using static SyvaVia.BaseUtility;
/// <summary>
/// FrameWork Generico - Nivel Negocio
/// </summary>
[Serializable]
public class ParamCatalogo
{

    #region ClassVariables

    /// <summary>
    /// Source of the key prefix; only its Codigo is read, once, when the keys are built.
    /// </summary>
    private ParamCatalogoFuncionalidade _funcionalidade;
    /// <summary>
    /// Loaded from the TIPO_ARQUIVO key, saved as a decimal string, and looked up by
    /// ValidaNotasFiscais before a save.
    /// </summary>
    private int _codigo_tp_arquivo;
    /// <summary>
    /// System code given to every ParamSistema call; it may differ from the functionality's own
    /// Sistema.
    /// </summary>
    private int _Sistema;
    #endregion

    #region Properties
    /// <summary>
    /// Propriedade de acesso ao tipo de arquivo da funcionalidade.
    /// </summary>
    public int Tipo_Arquivo
    {
        get { return _codigo_tp_arquivo; }
        set { _codigo_tp_arquivo = value; }
    }
    /// <summary>
    /// Propriedade de acesso ao titulo da funcionalidade.
    /// </summary>
    public string Titulo
    {
        get { return _titulo; }
        set { _titulo = value; }
    }
    /// <summary>
    /// Propriedade de acesso a descricao da funcionalidade.
    /// </summary>
    public string Descricao
    {
        get { return _descricao; }
        set { _descricao = value; }
    }
    #endregion

    #region Variables
    /// <summary>
    /// Prefix for all three keys, for example "[37]" when the functionality code is 37.
    /// </summary>
    private string _sigla_chave_funcionalidade = string.Empty;
    private string _chave_titulo = string.Empty;
    private string _chave_descricao = string.Empty;
    private string _chave_codigo_tp_arquivo = string.Empty;
    private string _titulo = string.Empty;
    private string _descricao = string.Empty;
    private string _StringConexao = string.Empty;
    #endregion

    #region Metódos de Inicialização

    #region ParamCatalogo
    /// <summary>
    /// Construtor Padrão.
    /// </summary>
    public ParamCatalogo(ParamCatalogoFuncionalidade funcionalidade)
    {
        // This constructor gets the connection string and system code from the statically imported
        // helpers rather than from the caller.
        _StringConexao = Retorna_StringConexao();
        _Sistema = GetCodigoSistema();

        _funcionalidade = funcionalidade;
        // The keys can only be built after _funcionalidade is assigned, because they read its
        // Codigo.
        AtribuiFuncionalidade();
    }
    /// <summary>
    /// Construtor Completo.
    /// </summary>
    public ParamCatalogo(ParamCatalogoFuncionalidade funcionalidade,string StringConexao,int Sistema)
    {
        _StringConexao = StringConexao;
        _Sistema = Sistema;

        _funcionalidade = funcionalidade;
        AtribuiFuncionalidade();
    }
    //Atribui variáveis necessárias para montar as chaves de busca.
    private void AtribuiFuncionalidade()
    {
        // With Codigo 37 the keys become "[37]TITULO", "[37]DESCRICAO" and "[37]TIPO_ARQUIVO".
        _sigla_chave_funcionalidade = "["+_funcionalidade.Codigo.ToString()+"]";
        _chave_titulo = _sigla_chave_funcionalidade + "TITULO";
        _chave_descricao = _sigla_chave_funcionalidade + "DESCRICAO";
        _chave_codigo_tp_arquivo = _sigla_chave_funcionalidade + "TIPO_ARQUIVO";
    }

    #endregion

    #endregion

    #region Operações

    /// <summary>
    /// Esse documento faz a leitura dos valores.
    /// </summary>
    public void LeValores()
    {

        ParamSistema parametro;
        ArrayList lista;
        try
        {

            parametro = new ParamSistema(_StringConexao);
            // The keys are passed as one string of single-quoted, comma-separated values, for
            // example '[37]TIPO_ARQUIVO','[37]TITULO','[37]DESCRICAO'.
            lista = parametro.ListaParametrosValor(0, "'" + _chave_codigo_tp_arquivo + "','" + _chave_titulo + "','" + _chave_descricao + "'",_Sistema);
            // The result is read as flat pairs: a key at each even index and its value right after
            // it, so the index steps by 2.
            for (int i = 0; i < lista.Count; i = i + 2)
            {
                // A DBNull value, or a key that is not returned, leaves the field at its prior
                // value (0 or an empty string for a new object).
                if (lista[i].ToString() == _chave_codigo_tp_arquivo && !Convert.IsDBNull(lista[i+1]))
                {
                    // A value that is not numeric makes Convert.ToInt32 throw, and the general
                    // catch rethrows it as a plain Exception.
                    _codigo_tp_arquivo = Convert.ToInt32(lista[i + 1]);
                }
                if (lista[i].ToString() == _chave_titulo && !Convert.IsDBNull(lista[i + 1]))
                {
                    _titulo = lista[i + 1].ToString();
                }
                if (lista[i].ToString() == _chave_descricao && !Convert.IsDBNull(lista[i + 1]))
                {
                    _descricao = lista[i + 1].ToString();
                }
            }           

        }
        catch (GoException e)
        {
            throw new GoException(e.Message);
        }
        catch (GoExceptionOperacional e)
        {
            throw new GoExceptionOperacional(e.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
        finally
        {
            //No cleanUp
        }
    }
    /// <summary>
    /// Esse metodo faz a gravação do registro.
    /// </summary>
    public void GravarValores()
    {        
        ParamSistema parametro;
        try
        {
            // Saves through a ParamSistema built with the connection string and system given to
            // this object, like LeValores.
            parametro = new ParamSistema(_StringConexao);

            // validar se o tipo de arquivo é para todos os sistemas

            if (_Sistema == 89 && _funcionalidade.Codigo == 1)
            {
                // The check runs before any write, so a rejected file type leaves all three stored
                // values as they were.
                ValidaNotasFiscais();
            }

            // The three keys are written in separate calls, so if a later call fails, the earlier
            // writes have already been made.
            parametro.GravaParametros("U", 0, _chave_codigo_tp_arquivo, _codigo_tp_arquivo.ToString(), null, _Sistema);
            parametro.GravaParametros("U", 0, _chave_titulo, _titulo, null, _Sistema);
            parametro.GravaParametros("U", 0, _chave_descricao, _descricao, null, _Sistema);

        }
        catch (GoException e)
        {
            throw new GoException(e.Message);
        }
        catch (GoExceptionOperacional e)
        {
            throw new GoExceptionOperacional(e.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
        finally
        {
            //No cleanUp
        }
    }

    /// <summary>
    /// Looks up the current file type code and throws GoExceptionOperacional when the first row
    /// names a system. No row, or a blank or DBNull "sistema" value (DBNull.ToString gives an empty
    /// string), lets the save go on.
    /// </summary>
    protected void ValidaNotasFiscais()
    {
        DataTable dt = null;
        try
        {
            dt = new TipoDocumento().ListarTipoDocumento(_codigo_tp_arquivo);

            if (dt.Rows.Count > 0)
            {
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["sistema"].ToString()))
                {
                    throw new GoExceptionOperacional("Para vínculo automatizado de notas fiscais, deve ser selecionado um tipo de arquivo de uso geral dos sistemas");
                }
            }
        }
        catch (GoException e)
        {
            throw new GoException(e.Message);
        }
        catch (GoExceptionOperacional e)
        {
            throw new GoExceptionOperacional(e.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
        finally
        {
            // The table is disposed in every case, including when the validation throws.
            if (dt != null)
            {
                dt.Dispose();
            }
        }
    }

    /// <summary>
    /// Esse metodo faz a exclusão do registro.
    /// </summary>
    public void ExcluiValores()
    {
        ParamSistema parametro;
        try
        {
            parametro = new ParamSistema(_StringConexao);

            // Deletion uses the same three keys as the save, each sent with the value currently
            // held in the matching field.
            parametro.GravaParametros("D", 0, _chave_codigo_tp_arquivo, _codigo_tp_arquivo.ToString(), null, _Sistema);
            parametro.GravaParametros("D", 0, _chave_titulo, _titulo, null, _Sistema);
            parametro.GravaParametros("D", 0, _chave_descricao, _descricao, null, _Sistema);
        }
        catch (GoException e)
        {
            throw new GoException(e.Message);
        }
        catch (GoExceptionOperacional e)
        {
            throw new GoExceptionOperacional(e.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
        finally
        {
            //No cleanUp
        }
    }
    #endregion

}
