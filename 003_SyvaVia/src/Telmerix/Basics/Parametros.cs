/*
 * Abstract base that keeps named parameter values as strings in the prm dictionary and loads,
 * saves and deletes them through ParamSistema for a code and the sistema value. Derived classes
 * set up the dictionaries in Inicializa_Dicionario, which the base constructor calls. The
 * parameterless Listar, Gravar and Excluir methods use the codigo property, so a derived class
 * must set it before calling them. Helpers read stored strings as booleans and build HTML log
 * lines that mark in red the entries whose current value differs from the one in prm_anterior.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Net;

namespace Telmerix.Basics
{
    public abstract class Parametros
    {
        public Dictionary<string, string> prm;                // dicionario estados atuais parametros
        public Dictionary<string, string> prm_anterior;       // dicionario estados anteriores parametros
        
        private int _codigo;
        private int _sistema;
        private bool _temParametro;

        /// <summary>
        /// Classe Abstrata de Parametros
        /// </summary>
        public Parametros()
        {
            // This virtual call runs the override before the derived constructor body, so the
            // override cannot rely on values set in that body.
            Inicializa_Dicionario();
        }

        /// <summary>
        /// The class never assigns prm or prm_anterior itself, so an override (or the derived
        /// class) must create them before the load, save, convert or log methods are used.
        /// </summary>
        protected virtual void Inicializa_Dicionario()
        {
        }

        /// <summary>
        /// Codigo do parametro
        /// </summary>
        protected int codigo
        {
            get
            {
                return _codigo;
            }
            set
            {
                _codigo = value;
            }
        }

        /// <summary>
        /// Sistema a ser usado na query
        /// </summary>
        protected int sistema
        {
            get
            {
                return _sistema;
            }
            set
            {
                _sistema = value;
            }
        }

        /// <summary>
        /// False until ListarParametros gets at least one row back.
        /// </summary>
        public bool tem_Parametro
        {
            get
            {
                return _temParametro;
            }
        }

        #region Listar Parametros
        public void ListarParametros()
        {
            try
            {
                // Uses the codigo set on the instance. Each catch below rethrows a new exception
                // of the same kind built from the message alone.
                ListarParametros(_codigo);
            }
            catch (GoException ex)
            {
                throw new GoException(ex.Message);
            }
            catch (GoExceptionOperacional ex)
            {
                throw new GoExceptionOperacional(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        
        /// <summary>
        /// preenche a classe com os dados valores parametros conforme codigo informado
        /// </summary>
        /// <param name="codigo"></param>
        public void ListarParametros(int codigo)
        {
            ParamSistema paramsis = new ParamSistema();
            DataTable dtb = new DataTable();

            try
            {
                // preenche campos
                dtb = paramsis.ListaValoresParametros(codigo, prm, _sistema);
                foreach (DataRow dr in dtb.Rows)
                {
                    prm[dr["chave"].ToString()] = dr["valor"].ToString();
                }

                // atualiza indicador
                _temParametro = (dtb.Rows.Count > 0);
            }
            catch (GoException ex)
            {
                throw new GoException(ex.Message);
            }
            catch (GoExceptionOperacional ex)
            {
                throw new GoExceptionOperacional(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                // Runs on success and on failure alike.
                dtb.Dispose();
            }
        }
        #endregion

        #region Gravar Parametros
        public void GravarParametros()
        {
            try
            {
                GravarParametros(_codigo);
            }
            catch (GoException ex)
            {
                throw new GoException(ex.Message);
            }
            catch (GoExceptionOperacional ex)
            {
                throw new GoExceptionOperacional(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// grava os valores parametros da classe conforme codigo informado
        /// </summary>
        /// <param name="codigo"></param>
        public void GravarParametros(int codigo)
        {
            ParamSistema paramsis = new ParamSistema();
            
            try
            {
                // regra: apago os valores antigos
                paramsis.GravaParametros("D", codigo, prm, _sistema);

                // registra os valores passados na tela se Insert
                paramsis.GravaParametros("I", codigo, prm, _sistema);
            }
            catch (GoException ex)
            {
                throw new GoException(ex.Message);
            }
            catch (GoExceptionOperacional ex)
            {
                throw new GoExceptionOperacional(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region Excluir Parametros
        public void ExcluirParametros()
        {
            try
            {
                ExcluirParametros(_codigo);
            }
            catch (GoException ex)
            {
                throw new GoException(ex.Message);
            }
            catch (GoExceptionOperacional ex)
            {
                throw new GoExceptionOperacional(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// exclui os valores parametros conforme codigo informado
        /// </summary>
        /// <param name="codigo"></param>
        public void ExcluirParametros(int codigo)
        {
            ParamSistema paramsis = new ParamSistema();
            
            try
            {
                // regra: apago os valores antigos
                paramsis.GravaParametros("D", codigo, prm, _sistema);
            }
            catch (GoException ex)
            {
                throw new GoException(ex.Message);
            }
            catch (GoExceptionOperacional ex)
            {
                throw new GoExceptionOperacional(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region Converter vaalores
        /// <summary>
        /// Converte campo 1/0 ou Verdadeiro/Falso para boolean
        /// </summary>
        /// <param name="valor"></param>
        /// <returns></returns>
        public bool ConvStrBool(string valor)
        {
            string _valor = valor;
            // Null and empty give false. "1" and any casing of "true" give true. Other text, such
            // as "0" or "sim", goes to bool.TryParse, which leaves false for anything it cannot
            // read.
            if (_valor == string.Empty || _valor == null)
            {
                return false;
            }
            else if (_valor == "1")
            {
                return true;
            }
            else if (_valor.ToUpper() == "TRUE")
            {
                return true;
            }
            else if (_valor.ToUpper() == "FALSE")
            {
                return false;
            }
            else
            {
                bool temp = false;
                bool.TryParse(_valor, out temp);
                return temp;
            }
        }
        
        /// <summary>
        /// Converte conteudo chave neste objeto em booleano => 1/0 ou Verdadeiro/falso
        /// </summary>
        /// <param name="chave"></param>
        /// <returns></returns>
        public bool ConvParBool(string chave)
        {
            // A missing key counts as false.
            if (!prm.ContainsKey(chave))
            {
                return false;
            }
            else
            {
                return ConvStrBool(prm[chave]);
            }
        }

        /// <summary>
        /// retorna sim/nao conforme parametro tipo string
        /// </summary>
        /// <param name="valor"></param>
        /// <returns></returns>
        public string CbxMarcado(string valor)
        {
            // For example, "1" gives "Sim", while "0" or null gives "Não".
            if (ConvStrBool(valor))
            {
                return "Sim";
            }
            else
            {
                return "Não";
            }
        }
        #endregion

        #region Log / Comparar
        public string LinhaLog(bool testa_cor, string chave, string descricao, string valor)
        {
            string ret_coluna = "";
            bool diferente = false;
            // The comparison happens only when testa_cor is set and chave is not blank. The
            // non-short-circuit & gives the same result here as && because both operands are bool.
            if ((!string.IsNullOrWhiteSpace(chave)) & (testa_cor))
            {
                // se um deles nao contem a chave, retorna diferente
                if ((!prm.ContainsKey(chave)) || (!prm_anterior.ContainsKey(chave)))
                {
                    diferente = true;
                }
                // se valor diferente, retorna diferente
                else if (prm[chave] != prm_anterior[chave])
                {
                    diferente = true;
                }

                // linha diferente
                if (diferente)
                {
                    // descricao is concatenated as is; valor is HTML encoded.
                    ret_coluna = "<div style='color: Red'><strong>" + descricao + "</strong>: " + WebUtility.HtmlEncode(valor) + "</div>";
                }
                else
                {
                    ret_coluna = "<strong>" + descricao + "</strong>: " + WebUtility.HtmlEncode(valor) + "<br />";
                }
            }
            else
            {
                // Without a comparison, the line has the same form as an unchanged entry.
                ret_coluna = "<strong>" + descricao + "</strong>: " + WebUtility.HtmlEncode(valor) + "<br />";
            }
            return ret_coluna;
        }
        #endregion
    }
}
