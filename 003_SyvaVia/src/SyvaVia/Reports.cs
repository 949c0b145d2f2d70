/*
 * Stores and reads report templates and their variable definitions through stored procedures, and
 * builds a Stimulsoft report from a stored template. Each data method picks a connection string,
 * creates a csDALTelmerix for System.Data.SqlClient, fills a parameter array and runs one
 * procedure. ExecutarRel ties the parts together: it loads the template bytes through Reports_Sel,
 * applies caller values with TrocaVariaveis, then registers the caller's DataSet and imports or
 * merges its schema into the report dictionary. Every caught error is rethrown as a new Exception
 * that keeps only the original message, so the inner exception and its type are lost.
 */
using System;
using System.Collections.Generic;
using Stimulsoft.Report;
using Stimulsoft.Report.Dictionary;
using System.IO;
namespace SyvaVia
{
    public class Reports
    {
        /// <summary>
        /// Left empty, every call fetches the connection string from
        /// BaseUtility.Retorna_StringConexao instead; the choice is made again on each call, not
        /// cached.
        /// </summary>
        string _StringConexao = string.Empty;

        public Reports(string StringConexao)
        {
            _StringConexao = StringConexao;
        }

        /// <summary>
        /// Equivalent to passing an empty string, so every query uses BaseUtility's connection
        /// string.
        /// </summary>
        public Reports()
        {
            _StringConexao = string.Empty;
        }

        /// <summary>
        /// Passes empty titulo and titulo_like, which the full overload leaves without a parameter
        /// value.
        /// </summary>
        public System.Data.DataTable Reports_Sel(int? id, int? sistema, String classe, String chave, bool so_descricao)
        {
            try
            {
                return Reports_Sel(id, sistema, classe, chave, so_descricao, string.Empty, string.Empty);
            }
            catch (System.Exception E)
            {
                throw new Exception(E.Message);
            }
        }


        /// <summary>
        /// Passes an empty titulo_like, so only the exact title filter can be set.
        /// </summary>
        public System.Data.DataTable Reports_Sel(int? id, int? sistema, String classe, String chave, bool so_descricao, string titulo)
        {
            try
            {
                return Reports_Sel(id, sistema, classe, chave, so_descricao, titulo, string.Empty);
            }
            catch (System.Exception E)
            {
                throw new Exception(E.Message);
            }
        }

        /// <summary>
        /// Lists report templates through GLBSP_REPORTS_LISTA. Nullable ids go through as they are,
        /// while each string filter is given a value only when it differs from string.Empty.
        /// ExecutarRel calls this with only an id to fetch one template's bytes.
        /// </summary>
        public System.Data.DataTable Reports_Sel(int? id, int? sistema, String classe, String chave, bool so_descricao,string titulo,string titulo_like)
        {
            string CnxBD = string.Empty;
            // Only an exact empty string falls back to BaseUtility; a null given to the
            // constructor differs from string.Empty and is passed on as the connection string.
            if (_StringConexao == string.Empty)
            {
                CnxBD = SyvaVia.BaseUtility.Retorna_StringConexao();
            }
            else
            {
                CnxBD = _StringConexao;
            }

            DALTelmerix.csDALTelmerix oDal = new DALTelmerix.csDALTelmerix(CnxBD, "System.Data.SqlClient", false);
            System.Data.Common.DbCommand oComando = oDal.Cria_Comando("GLBSP_REPORTS_LISTA");

            oComando.CommandType = System.Data.CommandType.StoredProcedure;

            System.Data.Common.DbParameter[] p = new System.Data.Common.DbParameter[7];
            // A null id or sistema is assigned directly as the parameter value.
            p[0] = oDal.Cria_Parametro("@p_ID"); p[0].IsNullable = true; p[0].Value = id;
            p[1] = oDal.Cria_Parametro("@p_SISTEMA"); p[1].IsNullable = true; p[1].Value = sistema;

            p[2] = oDal.Cria_Parametro("@p_CLASSE"); p[2].IsNullable = true;
            // An empty string leaves @p_CLASSE with no value set; a null classe is not equal to
            // string.Empty and is assigned as null.
            if (classe != string.Empty)
            {
                p[2].Value = classe;
            }

            p[3] = oDal.Cria_Parametro("@p_CHAVE"); p[3].IsNullable = true;
            if (chave != string.Empty)
            {
                p[3].Value = chave;
            }

            // so_descricao is a plain bool, so this parameter always carries true or false.
            p[4] = oDal.Cria_Parametro("@p_SO_DESCRICAO"); p[4].IsNullable = true; p[4].Value = so_descricao;

            p[5] = oDal.Cria_Parametro("@p_TITULO"); p[5].IsNullable = true;
            if (titulo != string.Empty)
            {
                p[5].Value = titulo;
            }
            p[6] = oDal.Cria_Parametro("@p_TITULO_LIKE"); p[6].IsNullable = true;
            if (titulo_like != string.Empty)
            {
                p[6].Value = titulo_like;
            }

            oComando.Parameters.AddRange(p);

            System.Data.DataTable OBj = new System.Data.DataTable();

            try
            {
                // ExecuteQuery fills the table through the ref argument; the same instance is
                // returned.
                oDal.ExecuteQuery(ref oComando, ref OBj);
                return OBj;
            }
            catch (System.Exception E)
            {
                throw new Exception(E.Message);
            }
            finally
            {
                // Clearing these locals does not touch the table already handed back to the
                // caller.
                oComando = null;
                OBj = null;
            }
        }

        /// <summary>
        /// Lists the variables defined for one report template through
        /// GLBSP_REPORTS_VARIAVEIS_LISTA, with idReport as the only filter.
        /// </summary>
        public System.Data.DataTable Reports_Variaveis_Sel(int idReport)
        {
            string CnxBD = string.Empty;
            if (_StringConexao == string.Empty)
            {
                CnxBD = SyvaVia.BaseUtility.Retorna_StringConexao();
            }
            else
            {
                CnxBD = _StringConexao;
            }

            DALTelmerix.csDALTelmerix oDal = new DALTelmerix.csDALTelmerix(CnxBD, "System.Data.SqlClient", false);
            System.Data.Common.DbCommand oComando = oDal.Cria_Comando("GLBSP_REPORTS_VARIAVEIS_LISTA");

            oComando.CommandType = System.Data.CommandType.StoredProcedure;

            System.Data.Common.DbParameter[] p = new System.Data.Common.DbParameter[1];
            p[0] = oDal.Cria_Parametro("@p_ID_REPORT"); p[0].IsNullable = true; p[0].Value = idReport;

            oComando.Parameters.AddRange(p);

            System.Data.DataTable dados = new System.Data.DataTable();

            try
            {
                oDal.ExecuteQuery(ref oComando, ref dados);
                return dados;
            }
            catch (System.Exception E)
            {
                throw new Exception(E.Message);
            }
            finally
            {
                if (dados != null)
                {
                    dados.Dispose();
                }
                p = null;
                // The command is disposed whether the query succeeds or throws.
                if (oComando != null)
                {
                    oComando.Dispose();
                }
            }
        }

        /// <summary>
        /// Builds a report ready for rendering. The template row is fetched by ID, variables are
        /// replaced, then oDs is registered as data. RegData's false argument and the schema step
        /// both act on the report that Load has already filled, so this order has to stay as it is.
        /// </summary>
        public StiReport ExecutarRel(int ID, System.Data.DataSet oDs, List<Reports_Variaveis> Variaveis)
        {
            StiReport sti = null;
            // A null sistema, empty class and key, and so_descricao false leave ID as the only
            // filter; the using block disposes the table once the bytes are loaded.
            using (System.Data.DataTable dtReports = Reports_Sel(ID, default(int?), string.Empty, string.Empty, false))
            {
                // An ID with no stored template stops here with a message naming that ID.
                if (dtReports.Rows.Count == 0)
                    throw new Exception(string.Format("Não foi encontrado o modelo do relatório ID: {0}", ID));

                sti = new StiReport();
                // Only the first row's "valor" column is read; a database null there fails the
                // byte array cast.
                sti.Load((Byte[])dtReports.Rows[0]["valor"]);
            }
            TrocaVariaveis(sti, Variaveis);
            sti.RegData(oDs, false);

            // A template with no data sources takes the whole DataSet schema; one that already
            // defines sources has the DataSet's schema merged into its existing dictionary.
            if (sti.Dictionary.DataSources.Count == 0)
            {
                sti.Dictionary.ImportXMLSchema(oDs);
            }
            else
            {
                using (var ms = new MemoryStream())
                {
                    oDs.WriteXmlSchema(ms);
                    // WriteXmlSchema leaves the stream positioned at its end; without rewinding,
                    // Merge would read nothing.
                    ms.Position = 0;
                    sti.Dictionary.Merge(ms);
                }
            }

            return sti;
        }

        /// <summary>
        /// Applies caller values by the Tipo string of each entry. "System.Drawing.Image" decodes a
        /// byte array into an image variable, "RichText" sets the RTF of the component with that
        /// name, and any other type assigns Valor to the dictionary variable as it is. Names that
        /// match no variable or component are skipped without error.
        /// </summary>
        void TrocaVariaveis(StiReport sti, List<Reports_Variaveis> Variaveis)
        {
            // Collected once before the loop; only the RichText branch uses it.
            var cls = sti.GetComponents();
            foreach (Reports_Variaveis Var in Variaveis)
            {
                if (Var.Tipo == "System.Drawing.Image")
                {
                    // Casting a null Valor yields null, so the entry is skipped; a Valor that is
                    // not a byte array throws InvalidCastException here.
                    if ((Byte[])Var.Valor != null && sti.Dictionary.Variables.Contains(Var.Nome))
                    {
                        System.IO.MemoryStream ms = new System.IO.MemoryStream((Byte[])Var.Valor);
                        {
                            // The variable's type is switched to Image before the value is set,
                            // whatever type the template declared.
                            sti.Dictionary.Variables[Var.Nome].Type = typeof(System.Drawing.Image);
                            sti.Dictionary.Variables[Var.Nome].ValueObject = System.Drawing.Image.FromStream(ms);

                        }
                    }
                }
                else if (Var.Tipo == "RichText")
                {
                    // RemoveAll keeps only components whose Name equals Var.Nome exactly, so a
                    // non-empty list means the name exists in the report.
                    var lst = cls.ToList();
                    lst.RemoveAll(x => x.Name != Var.Nome);
                    // Convert.ToString turns a null Valor into an empty string, which becomes the
                    // RTF text.
                    if (lst.Count > 0)
                        (sti.GetComponentByName(Var.Nome) as Stimulsoft.Report.Components.StiRichText).RtfText = Convert.ToString(Var.Valor);
                }
                else
                {
                    // Values are assigned as given, with no conversion to the variable's declared
                    // type.
                    if (sti.Dictionary.Variables.Contains(Var.Nome))
                        sti.Dictionary.Variables[Var.Nome].ValueObject = Var.Valor;
                }
            }
        }

        /// <summary>
        /// Runs GLBSP_REPORTS_VARIAVEIS_OPERACAO, with tp as the operation code read by the
        /// procedure. It sends the variable's fields together with the template bytes, title and
        /// version, and returns the id placed in the output parameter, or 0 when none comes back.
        /// </summary>
        public int Reports_Variaveis_Operacao(char tp, int? id, int? idReport, String nome, String valorPadrao, String descricao, String tipo, bool? obrigatorio, byte[] report, string tituloReport, string versaoReport)
        {
            string CnxBD = string.Empty;
            if (_StringConexao == string.Empty)
            {
                CnxBD = SyvaVia.BaseUtility.Retorna_StringConexao();
            }
            else
            {
                CnxBD = _StringConexao;
            }

            DALTelmerix.csDALTelmerix oDal = new DALTelmerix.csDALTelmerix(CnxBD, "System.Data.SqlClient", false);
            System.Data.Common.DbCommand oComando = oDal.Cria_Comando("GLBSP_REPORTS_VARIAVEIS_OPERACAO");

            oComando.CommandType = System.Data.CommandType.StoredProcedure;

            System.Data.Common.DbParameter[] p = new System.Data.Common.DbParameter[12];
            // The operation code is the only input not marked nullable; other nulls are assigned
            // directly.
            p[0] = oDal.Cria_Parametro("@p_TP"); p[0].Value = tp;
            p[1] = oDal.Cria_Parametro("@p_ID"); p[1].IsNullable = true; p[1].Value = id;
            p[2] = oDal.Cria_Parametro("@P_ID_REPORT"); p[2].IsNullable = true; p[2].Value = idReport;
            p[3] = oDal.Cria_Parametro("@p_NOME"); p[3].IsNullable = true; p[3].Value = nome;
            p[4] = oDal.Cria_Parametro("@p_VALOR_PADRAO"); p[4].IsNullable = true; p[4].Value = valorPadrao;
            p[5] = oDal.Cria_Parametro("@p_DESCRICAO"); p[5].IsNullable = true; p[5].Value = descricao;
            p[6] = oDal.Cria_Parametro("@p_TIPO"); p[6].IsNullable = true; p[6].Value = tipo;
            p[7] = oDal.Cria_Parametro("@p_Obrigatorio"); p[7].IsNullable = true; p[7].Value = obrigatorio;
            // Output-only Int32 with no input value; the procedure fills it and it is read after
            // execution.
            p[8] = oDal.Cria_Parametro("@p_ID_GERADO"); p[8].IsNullable = true; p[8].Direction = System.Data.ParameterDirection.Output; p[8].DbType = System.Data.DbType.Int32;
            p[9] = oDal.Cria_Parametro("@p_REPORT"); p[9].IsNullable = true; p[9].Value = report;
            p[10] = oDal.Cria_Parametro("@p_TITULO_REPORT"); p[10].IsNullable = true; p[10].Value = tituloReport;
            p[11] = oDal.Cria_Parametro("@p_VERSAO_REPORT"); p[11].IsNullable = true; p[11].Value = versaoReport;

            oComando.Parameters.AddRange(p);

            try
            {
                oDal.ExecuteNonQuery(ref oComando);
                // An output of 57 gives "57" and returns 57; a database null prints as "" and
                // returns 0.
                return (p[8].Value.ToString()) != "" ? Convert.ToInt32(p[8].Value) : 0;
            }
            catch (System.Exception E)
            {
                throw new Exception(E.Message);
            }
            finally
            {
                p = null;
                if (oComando != null)
                {
                    oComando.Dispose();
                }
            }
        }

        /// <summary>
        /// Runs GLBSP_COPIAR_VARIAVEIS with the source and target template ids and returns nothing;
        /// whatever is copied is decided by the procedure.
        /// </summary>
        public void CopiarVariaveis(int idModeloBase, int idNovoModelo)
        {
            string CnxBD = string.Empty;
            if (_StringConexao == string.Empty)
            {
                CnxBD = SyvaVia.BaseUtility.Retorna_StringConexao();
            }
            else
            {
                CnxBD = _StringConexao;
            }

            DALTelmerix.csDALTelmerix oDal = new DALTelmerix.csDALTelmerix(CnxBD, "System.Data.SqlClient", false);
            System.Data.Common.DbCommand oComando = oDal.Cria_Comando("GLBSP_COPIAR_VARIAVEIS");

            oComando.CommandType = System.Data.CommandType.StoredProcedure;

            System.Data.Common.DbParameter[] p = new System.Data.Common.DbParameter[2];
            p[0] = oDal.Cria_Parametro("@p_ID_MODELO_BASE"); p[0].Value = idModeloBase;
            p[1] = oDal.Cria_Parametro("@p_ID_NOVO_MODELO"); p[1].Value = idNovoModelo;

            oComando.Parameters.AddRange(p);

            try
            {
                oDal.ExecuteNonQuery(ref oComando);
            }
            catch (System.Exception E)
            {
                throw new Exception(E.Message);
            }
            finally
            {
                p = null;
                if (oComando != null)
                {
                    oComando.Dispose();
                }
            }
        }

        public int Reports_Operacao(char tp, int? id, int? sistema, String classe, String titulo, String chave, Byte[] Valor, bool? padrao, int? versao)
        {
            string CnxBD = string.Empty;
            if (_StringConexao == string.Empty)
            {
                CnxBD = SyvaVia.BaseUtility.Retorna_StringConexao();
            }
            else
            {
                CnxBD = _StringConexao;
            }

            DALTelmerix.csDALTelmerix oDal = new DALTelmerix.csDALTelmerix(CnxBD, "System.Data.SqlClient",false);
            System.Data.Common.DbCommand oComando = oDal.Cria_Comando("GLBSP_REPORTS_OPERACAO");

            oComando.CommandType = System.Data.CommandType.StoredProcedure;

            System.Data.Common.DbParameter[] p = new System.Data.Common.DbParameter[10];
            p[0] = oDal.Cria_Parametro("@p_TP"); p[0].Value = tp;
            p[1] = oDal.Cria_Parametro("@p_ID"); p[1].IsNullable = true; p[1].Value = id;
            p[2] = oDal.Cria_Parametro("@p_SISTEMA"); p[2].IsNullable = true; p[2].Value = sistema;
            p[3] = oDal.Cria_Parametro("@p_CLASSE"); p[3].IsNullable = true; p[3].Value = classe;
            p[4] = oDal.Cria_Parametro("@p_TITULO"); p[4].IsNullable = true; p[4].Value = titulo;
            p[5] = oDal.Cria_Parametro("@p_CHAVE"); p[5].IsNullable = true; p[5].Value = chave;
            p[6] = oDal.Cria_Parametro("@p_VALOR"); p[6].IsNullable = true; p[6].Value = Valor;
            p[7] = oDal.Cria_Parametro("@p_PADRAO"); p[7].IsNullable = true; p[7].Value = padrao;
            p[8] = oDal.Cria_Parametro("@p_VERSAO"); p[8].IsNullable = true; p[8].Value = versao;
            // Same output setup as in Reports_Variaveis_Operacao: Int32, filled by the procedure.
            p[9] = oDal.Cria_Parametro("@p_ID_GERADO"); p[9].IsNullable = true; p[9].Direction = System.Data.ParameterDirection.Output; p[9].DbType = System.Data.DbType.Int32;

            oComando.Parameters.AddRange(p);

            try
            {
                oDal.ExecuteNonQuery(ref oComando);
                // The procedure fills the id on inserts; for other operations a database null
                // returns 0, as in Reports_Variaveis_Operacao.
                return !Convert.IsDBNull(p[9].Value) ? Convert.ToInt32(p[9].Value) : 0;
            }
            catch (System.Exception E)
            {
                throw new Exception(E.Message);
            }
            finally
            {
                p = null;
                if (oComando != null)
                {
                    oComando.Dispose();
                }
            }
        }
 
    }

    /// <summary>
    /// Holds one name, value and type triple to be passed to ExecutarRel; the fields are set only
    /// in the constructor and exposed read-only. Serializable allows whole lists of these to be
    /// serialized.
    /// </summary>
    [Serializable]
    public class Reports_Variaveis
    {
        string _Nome = string.Empty;
        object _Valor;
        string _Tipo = string.Empty;

        public string Nome { get { return _Nome; } }
        public object Valor { get { return _Valor; } }
        public string Tipo { get { return _Tipo; } }

        /// <summary>
        /// No checks are made; a null Tipo matches neither special case in TrocaVariaveis and so
        /// takes the plain assignment branch.
        /// </summary>
        public Reports_Variaveis(string Nome, object Valor, String Tipo) 
        {
            _Nome = Nome;
            _Valor = Valor;
            _Tipo = Tipo;
        }
    }
}
