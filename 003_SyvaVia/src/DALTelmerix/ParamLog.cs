/*
 * Holds the settings for one logged change on a database table: the table and an optional mirror
 * table, a where clause, a column list, a function name, an operation code, parameter indexes,
 * optional code columns and an origin. Every constructor funnels into CarregarPropriedades. The
 * overloads taking TipoOperacao first map it to 'I', 'U' or 'D', falling back to 'P'. The instance
 * owns a DataTable created at construction and a DbCommand that can be assigned through the public
 * _cmd field; Dispose releases both.
 */
using System;
using System.Data;
using System.Data.Common;

namespace DALTelmerix
{
    public class ParamLog : IDisposable
    {
        /// <summary>
        /// Table name, taken from the text before the first ';' of the tabela argument.
        /// </summary>
        public string _tabela;
        /// <summary>
        /// Second ';'-separated segment of tabela, or an empty string, never null, when there is
        /// none.
        /// </summary>
        public string _tabela_espelho;
        public string _colunas;
        public string _where;
        public string _funcao;
        /// <summary>
        /// Operation code: 'U' from the four-argument constructor, the given character from the
        /// char overloads, or the result of the TipoOperacao mapping.
        /// </summary>
        public char _operacao;
        /// <summary>
        /// Parameter indexes are kept as strings.
        /// </summary>
        public string _index_param_update_delete;
        public string _index_param_insert;
        public DataTable _dt;
        public System.Data.Common.DbCommand _cmd;
        public string _coluna_codigo1;
        public string _coluna_codigo3;
        public string _coluna_codigo5;
        public string _coluna_codigo6;
        /// <summary>
        /// Null when a constructor without an origem argument is used.
        /// </summary>
        public int? _origem;
        /// <summary>
        /// Guards Dispose so the DataTable and command are released at most once.
        /// </summary>
        private bool _disposed = false;

        /// <summary>
        /// Alteração de um registro identificado pelo primeiro parâmetro do comando ({0} = parâmetro 0).
        /// </summary>
        public ParamLog(string tabela, string where, string colunas, string funcao)
        {
            // Defaults to an update ('U') with both parameter indexes "0", no origin and no code
            // columns.
            CarregarPropriedades(tabela, where, colunas, funcao, 'U', "0", "0", null, null, null, null, null);
        }

        public ParamLog(string tabela, string where, string colunas, string funcao, char operacao, string param_update_delete, string param_insert, int origem)
        {
            CarregarPropriedades(tabela, where, colunas, funcao, operacao, param_update_delete, param_insert, origem, null, null, null, null);
        }

        public ParamLog(string tabela, string where, string colunas, string funcao, char operacao, string param_update_delete, string param_insert)
        {
            CarregarPropriedades(tabela, where, colunas, funcao, operacao, param_update_delete, param_insert, null, null, null, null, null);
        }

        public ParamLog(string tabela, string where, string colunas, string funcao, TipoOperacao operacao, string param_update_delete, string param_insert)
        {
            // Starts as 'P', so any TipoOperacao value other than Inserir, Alterar or Excluir
            // still yields a code; the switch has no default branch.
            char operacaoAux = 'P';

            switch (operacao)
            {
                case TipoOperacao.Inserir:
                    operacaoAux = 'I';
                    break;
                case TipoOperacao.Alterar:
                    operacaoAux = 'U';
                    break;
                case TipoOperacao.Excluir:
                    operacaoAux = 'D';
                    break;
            }

            CarregarPropriedades(tabela, where, colunas, funcao, operacaoAux, param_update_delete, param_insert, null, null, null, null, null);
        }

        public ParamLog(string tabela, string where, string colunas, string funcao, char operacao, string param_update_delete, string param_insert, int origem, string coluna_codigo1, string coluna_codigo3, string coluna_codigo5)
        {
            CarregarPropriedades(tabela, where, colunas, funcao, operacao, param_update_delete, param_insert, origem, coluna_codigo1, coluna_codigo3, coluna_codigo5, null);
        }

        public ParamLog(string tabela, string where, string colunas, string funcao, TipoOperacao operacao, string param_update_delete, string param_insert, int origem, string coluna_codigo1, string coluna_codigo3, string coluna_codigo5)
        {
            // Same mapping and 'P' fallback as the other TipoOperacao overloads.
            char operacaoAux = 'P';

            switch (operacao)
            {
                case TipoOperacao.Inserir:
                    operacaoAux = 'I';
                    break;
                case TipoOperacao.Alterar:
                    operacaoAux = 'U';
                    break;
                case TipoOperacao.Excluir:
                    operacaoAux = 'D';
                    break;
            }

            CarregarPropriedades(tabela, where, colunas, funcao, operacaoAux, param_update_delete, param_insert, origem, coluna_codigo1, coluna_codigo3, coluna_codigo5, null);
        }

        public ParamLog(string tabela, string where, string colunas, string funcao, char operacao, string param_update_delete, string param_insert, int origem, string coluna_codigo1, string coluna_codigo3, string coluna_codigo5, string coluna_codigo6)
        {
            CarregarPropriedades(tabela, where, colunas, funcao, operacao, param_update_delete, param_insert, origem, coluna_codigo1, coluna_codigo3, coluna_codigo5, coluna_codigo6);
        }

        public ParamLog(string tabela, string where, string colunas, string funcao, TipoOperacao operacao, string param_update_delete, string param_insert, int origem, string coluna_codigo1, string coluna_codigo3, string coluna_codigo5, string coluna_codigo6)
        {
            char operacaoAux = 'P';

            switch (operacao)
            {
                case TipoOperacao.Inserir:
                    operacaoAux = 'I';
                    break;
                case TipoOperacao.Alterar:
                    operacaoAux = 'U';
                    break;
                case TipoOperacao.Excluir:
                    operacaoAux = 'D';
                    break;
            }

            CarregarPropriedades(tabela, where, colunas, funcao, operacaoAux, param_update_delete, param_insert, origem, coluna_codigo1, coluna_codigo3, coluna_codigo5, coluna_codigo6);
        }

        /// <summary>
        /// Copies the arguments into the fields and then splits tabela. A null tabela throws at the
        /// Split call, after the other fields are already set.
        /// </summary>
        private void CarregarPropriedades(string tabela, string where, string colunas, string funcao, char operacao, string param_update_delete, string param_insert, int? origem, string coluna_codigo1, string coluna_codigo3, string coluna_codigo5, string coluna_codigo6)
        {
            #region Definição de atributos

            _where = where;
            _colunas = colunas;
            _funcao = funcao;
            _operacao = operacao;
            _index_param_update_delete = param_update_delete;
            _index_param_insert = param_insert;
            _origem = origem;

            // A null code column leaves the field at its initial null, so the outcome equals a
            // plain assignment.
            if(coluna_codigo1 != null)
                _coluna_codigo1 = coluna_codigo1;

            if (coluna_codigo3 != null)
                _coluna_codigo3 = coluna_codigo3;

            if (coluna_codigo5 != null)
                _coluna_codigo5 = coluna_codigo5;

            if (coluna_codigo6 != null)
                _coluna_codigo6 = coluna_codigo6;
            
            // Each instance gets its own empty DataTable, released later by Dispose.
            _dt = new DataTable();
            #endregion

            string[] tabelaLog = new string[2];

            #region tabela LOG
            // For "TabA;TabB" this gives _tabela "TabA" and a mirror table "TabB". Both "TabA" and
            // "TabA;" leave the mirror empty, and any segments after the second are ignored.
            tabelaLog = tabela.Split(';');
            _tabela = tabelaLog[0];

            if (tabelaLog.Length > 1 && tabelaLog[1] != null && tabelaLog[1] != string.Empty)
            {
                _tabela_espelho = tabelaLog[1];
            }
            else
            {
                _tabela_espelho = string.Empty;
            }

            #endregion
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the DataTable and command only when called with disposing true. It clears both
        /// references and sets the flag either way, so later calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_dt != null)
                        _dt.Dispose();

                    if (_cmd != null)
                        _cmd.Dispose();
                }
                _dt = null;
                _cmd = null;

                _disposed = true;
            }
        }
    }
}
