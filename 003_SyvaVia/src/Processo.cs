/*
 * Holds the settings of one job: where its files live, the DataSet and schema it works from, a set
 * of numeric and text codes, and financial control values. ConfiguraPath should run before the
 * schema and report paths are used, since it inserts the application's physical root at the start
 * of each. GerarNovosValores and SetarNovoValor change fields by their declared field name through
 * reflection, driven by the custom property list. This makes the field names keys for outside
 * data. Every other setting is a plain property over its own backing field.
 */
using System;
using System.Web;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Net.Security;
using System.Net.NetworkInformation;
using System.Security.Cryptography.X509Certificates;

/// <summary>
/// Serializable so a job, with its DataSet and custom property list, can be serialized whole, which
/// requires each field's type to be serializable as well.
/// </summary>
[Serializable]
public class Processo
{
	private string _NomeClasse;
	private DataSet _Ds;
	private string _DataSetSchema;
	private string _ArqRelatorio;
	private string _UrlAplicacao;
	private string _PathFisico;
	private string _DiretorioGerado;
	private ProcessoTipo _ProcessoTipo;
	private bool _Zipar;
	private int? _IdLog;
	private bool _Mapeado;
	private int? _Codigo1;
	private int? _Codigo2;
	private string _Codigo3;
	private string _Codigo4;
	private string _Codigo5;
	private string _Codigo6;
	private Boolean _Habilita_Agendamento_Recorrente;
	/// <summary>
	/// A public field, not a property. GerarNovosValores walks it in order, so when two entries
	/// target the same field, the later one starts from the value the earlier one wrote.
	/// </summary>
	public List<ProcessoPropriedadeCustomizada> _ListaPropriedadesCustom;
	private Boolean _Habilitar_Agenda_Pasta_PrestacaoContas;

    #region Financeiro
    /// <summary>
    /// PegaCampo matches these private names, not the property names below. Renaming one silently
    /// stops any name-based update that uses it.
    /// </summary>
    private string _glb_controle_codigo_ini;
    private string _glb_controle_codigo_fin;
    private int _glb_tipo_periodo;
    private string _glb_controle_dtcomp_ini1;
    private string _glb_controle_dtcomp_fin1;
    private string _glb_controle_dtcomp_ini2;
    private string _glb_controle_dtcomp_fin2;
    #endregion

    public string DiretorioGerado
	{
		get
		{
			return _DiretorioGerado;
		}
		set
		{
			_DiretorioGerado = value;
		}
	}

	public string UrlAplicacao
	{
		get
		{
			return _UrlAplicacao;
		}
		set
		{
			_UrlAplicacao = value;
		}
	}

	public string PathFisico
	{
		get
		{
			return _PathFisico;
		}
		set
		{
			_PathFisico = value;
		}
	}

	public string ArqRelatorio
	{
		get
		{
			return _ArqRelatorio;
		}
		set
		{
			_ArqRelatorio = value;
		}
	}

	public string DataSetSchema
	{
		get
		{
			return _DataSetSchema;
		}
		set
		{
			_DataSetSchema = value;
		}
	}

	public DataSet Ds
	{
		get
		{
			return _Ds;
		}
		set
		{
			_Ds = value;
		}
	}

	public string NomeClasse
	{
		get
		{
			return _NomeClasse;
		}
		set
		{
			_NomeClasse = value;
		}
	}

	public ProcessoTipo ProcessoTipo
	{
		get
		{
			return _ProcessoTipo;
		}
		set
		{
			_ProcessoTipo = value;
		}
	}

	public Boolean Zipar
	{
		get
		{
			return _Zipar;
		}
		set
		{
			_Zipar = value;
		}
	}

	public Boolean Mapeado
	{
		get
		{
			return _Mapeado;
		}
		set
		{
			_Mapeado = value;
		}
	}

	public int? Codigo1
	{
		get
		{
			return _Codigo1;
		}
		set
		{
			_Codigo1 = value;
		}
	}

	public int? Codigo2
	{
		get
		{
			return _Codigo2;
		}
		set
		{
			_Codigo2 = value;
		}
	}

	public string Codigo3
	{
		get
		{
			return _Codigo3;
		}
		set
		{
			_Codigo3 = value;
		}
	}

	public string Codigo4
	{
		get
		{
			return _Codigo4;
		}
		set
		{
			_Codigo4 = value;
		}
	}

	public string Codigo5
	{
		get
		{
			return _Codigo5;
		}
		set
		{
			_Codigo5 = value;
		}
	}

	public string Codigo6
	{
		get
		{
			return _Codigo6;
		}
		set
		{
			_Codigo6 = value;
		}
	}

	public Boolean Habilita_Agendamento_Recorrente
	{
		get
		{
			return _Habilita_Agendamento_Recorrente;
		}
		set
		{
			_Habilita_Agendamento_Recorrente = value;
		}
	}

	public Boolean Habilitar_Agenda_Pasta_PrestacaoContas
	{
		get
		{
			return _Habilitar_Agenda_Pasta_PrestacaoContas;
		}
		set
		{
			_Habilitar_Agenda_Pasta_PrestacaoContas = value;
		}
	}

    #region Financeiro
    public string Controle_codigo_ini
    {
        get
        {
            return _glb_controle_codigo_ini;
        }
        set
        {
            _glb_controle_codigo_ini = value;
        }
    }

    public string Controle_codigo_fin
    {
        get
        {
            return _glb_controle_codigo_fin;
        }
        set
        {
            _glb_controle_codigo_fin = value;
        }
    }

    public int Tipo_periodo
    {
        get
        {
            return _glb_tipo_periodo;
        }
        set
        {
            _glb_tipo_periodo = value;
        }
    }

    public string Controle_dtcomp_ini1
    {
        get
        {
            return _glb_controle_dtcomp_ini1;
        }
        set
        {
            _glb_controle_dtcomp_ini1 = value;
        }
    }

    public string Controle_dtcomp_fin1
    {
        get
        {
            return _glb_controle_dtcomp_fin1;
        }
        set
        {
            _glb_controle_dtcomp_fin1 = value;
        }
    }

    public string Controle_dtcomp_ini2
    {
        get
        {
            return _glb_controle_dtcomp_ini2;
        }
        set
        {
            _glb_controle_dtcomp_ini2 = value;
        }
    }

    public string Controle_dtcomp_fin2
    {
        get
        {
            return _glb_controle_dtcomp_fin2;
        }
        set
        {
            _glb_controle_dtcomp_fin2 = value;
        }
    }
    #endregion

    public int? IdLog
	{
		get
		{
			return _IdLog;
		}
		set
		{
			_IdLog = value;
		}
	}

	#region Legados

	private bool _ocorrencias;
	public bool Ocorrencias
	{
		get
		{
			return _ocorrencias;
		}
		set
		{
			_ocorrencias = value;
		}
	}

	#endregion

	/// <summary>
	/// Leaves every field at its default: strings and nullable codes null, flags false,
	/// Tipo_periodo 0. _ListaPropriedadesCustom is left null, which GerarNovosValores treats as
	/// nothing to do.
	/// </summary>
	public Processo()
	{
	}

	/// <summary>
	/// Paths are prefixed only while PathFisico is still empty, so a second call does not prefix
	/// them twice, while Url and Diretorio are replaced on every call. Example: Path "C:\app\" and
	/// DataSetSchema "x.xsd" give "C:\app\x.xsd". A null Path with a non-null schema or report name
	/// makes Insert throw.
	/// </summary>
	public void ConfiguraPath(string Url, string Path, string Diretorio)
	{
		if (string.IsNullOrEmpty(PathFisico))
		{
			PathFisico = Path;

			//Concatenando
			if (this.DataSetSchema != null)
			{
				DataSetSchema = DataSetSchema.Insert(0, Path);
			}
			if (this._ArqRelatorio != null)
			{
				ArqRelatorio = ArqRelatorio.Insert(0, Path);
			}
		}
		UrlAplicacao = Url;
		DiretorioGerado = Diretorio;
	}

	public void ConfiguraPath()
	{
		// Reads the root from the current request, so this needs a live HttpContext. The prefixing
		// below runs on each call, whatever PathFisico held before.
		PathFisico = System.Web.HttpContext.Current.Request.PhysicalApplicationPath;

		//Concatenando
		if (this.DataSetSchema != null)
		{
			DataSetSchema = DataSetSchema.Insert(0, PathFisico);
		}
		if (this._ArqRelatorio != null)
		{
			ArqRelatorio = ArqRelatorio.Insert(0, PathFisico);
		}
	}

	public void GerarNovosValores()
	{
		if (_ListaPropriedadesCustom != null)
		{
			// Public and private instance fields are looked up by name (PegaCampo). A name that
			// matches no field is skipped silently instead of throwing.
			System.Reflection.FieldInfo fi1, fi2;
			foreach (var item in _ListaPropriedadesCustom)
			{
				// Every type except MesAno computes one new value from one field's current value.
				if (item._tipo != Tipo_PropriedadeCustomizada.MesAno)
				{
					fi1 = PegaCampo(item._nome_prop1);
					if (fi1 != null)
					{
						fi1.SetValue(this, item.NovoValor(fi1.GetValue(this)));
					}
				}
				else
				{
					// MesAno pairs two fields, and both must exist or neither is touched.
					fi1 = PegaCampo(item._nome_prop1);
					fi2 = PegaCampo(item._nome_prop2);
					if (fi1 != null && fi2 != null)
					{
						// Pegar novos valores
						List<object> val = item.NovoValor(fi1.GetValue(this), fi2.GetValue(this));
						if (val != null)
						{
							// The returned list maps by position. One item updates only the first
							// field, and exactly two update both. Three or more update only the
							// first, since the second check wants Count == 2. An empty or null
							// list leaves both fields as they were.
							if (val.Count >= 1)
							{
								fi1.SetValue(this, val[0]);
							}
							if (val.Count == 2)
							{
								fi2.SetValue(this, val[1]);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Instance field by name: public or private of this object's own type, or a private field of
	/// Processo, which a derived job's type does not return. Null when no field matches.
	/// </summary>
	private System.Reflection.FieldInfo PegaCampo(string nome)
	{
		System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
		return this.GetType().GetField(nome, flags) ?? typeof(Processo).GetField(nome, flags);
	}

	/// <summary>
	/// Sets one field by name. An empty or whitespace name, or a name that matches no instance field,
	/// does nothing. The value must be assignable to the field's type, or SetValue throws.
	/// </summary>
	public void  SetarNovoValor(string controle, object novovalor)
	{
		if (!String.IsNullOrWhiteSpace(controle))
		{
			System.Reflection.FieldInfo fi = PegaCampo(controle);
			if (fi != null)
			{
				fi.SetValue(this, novovalor);
			}
		}
	}
}
