/*
 * Checks a workbook holding a chart of accounts: plan parameters, first-degree accounts and
 * second-degree accounts. When no problem was recorded, it inserts the rows through stored
 * procedures. Valida_Arquivo drives the run: the workbook is read into _odsDados, and
 * Verifica_Estrutura identifies, renames and normalises its sheets and builds the result DataSet.
 * Verifica_Dados then runs staged checks that append messages to _odtOcorr, and Importa_Dados
 * writes only while that table is empty. All steps share instance fields, so they only work in the
 * order Valida_Arquivo calls them, and ImprimirOcorrencias turns the returned DataSet into a
 * Stimulsoft report.
 */
using DALTelmerix;
using SyvaVia;

using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Data.Common;
using System.Text;
using System.IO;
using Stimulsoft.Report;
using ObteRa.Properties;

/// <summary>
/// An instance carries one import at a time: workbook, occurrence tables and the import flag are
/// fields that the private steps read and write in turn. ExecutaParametros, ExecutaGrau1,
/// ExecutaGrau2 and ListarParamatrosPlanosCad are public, but the three writers read _odsDados by
/// the sheet and column names that Verifica_Estrutura assigns, so they depend on that preparation
/// having run.
/// </summary>
public class ImportacaoCadastroPlanoContas_Xls
{
    #region Atributos
    /// <summary>
    /// Connection string handed to the csDALTelmerix instances created by ExecutaParametros,
    /// ExecutaGrau1 and ExecutaGrau2. The lookups in ListarParamatrosPlanosCad and Codigo_Existe
    /// use the parameterless csDALTelmerix constructor instead.
    /// </summary>
    private string _string_Conexao;
    /// <summary>
    /// Workbook as returned by BaseUtility.Excel_to_DataSet. Its tables and columns are renamed in
    /// place, each gains a "linha" column and its DBNull and blank cells are replaced, and every
    /// later check and insert reads these altered values rather than the raw cells.
    /// </summary>
    private DataSet _odsDados = null;
    /// <summary>
    /// DataSet returned by Valida_Arquivo and printed by ImprimirOcorrencias;
    /// CriaDataSet_Ocorrencias creates it anew, with the Ocorrencias, Logo and Resumo tables, on
    /// each validation.
    /// </summary>
    private DataSet _odsOcorr = null;
    /// <summary>
    /// Ocorrencias table, one row per message with sheet number, sheet label, spreadsheet line and
    /// text. Dados_Corretos is true only while it is empty, so a single row here stops the later
    /// validation stages and the whole database import.
    /// </summary>
    private DataTable _odtOcorr = null;
    private DataTable _odtLogo = null;
    /// <summary>
    /// Resumo table; it receives one row with the three sheets' row counts, and only after
    /// Importa_Dados has run all inserts without throwing.
    /// </summary>
    private DataTable _odtResumo = null;
    /// <summary>
    /// Result of the latest ListarParamatrosPlanosCad call. Verifica_Colunas_Parametros reads its
    /// first row right after each call, so the value always belongs to the parameter row just
    /// checked.
    /// </summary>
    private DataTable _odtValidacoes = null;
    private StringBuilder _scripts;
    private StringBuilder _valores = null;
    private StringBuilder _colunas = null;
    /// <summary>
    /// Set true by Verifica_Tabelas when the workbook has at least one table. Verifica_Parametros,
    /// Verifica_Grau1, Verifica_Grau2, the per-column checks and Importa_Dados only do their work
    /// while it is true.
    /// </summary>
    private bool _Importa_Cadastro = false;
    /// <summary>
    /// Fixed names given to the identified sheets. Tables are fetched by these names afterwards,
    /// and Grava_Ocorrencia compares its planilha argument with them to choose the sheet number, so
    /// any sheet name passed around must be one of these three constants.
    /// </summary>
    private const string tabParam = @"Parâmetros";
    private const string tabGrau1 = @"Grau_1";
    private const string tabGrau2 = @"Grau_2";
    /// <summary>
    /// Message texts stored in the Ocorrencia column. A few carry a {0} placeholder that
    /// String.Format fills with the code of the row, and the number in parentheses in each size
    /// message matches the tam argument given to TamColuna for that column.
    /// </summary>
    private const string ce_CodigoPlano_Grau2_Enviado = @"O código da conta contábil de 2º grau ou subconta está sendo enviado mais de uma vez para a mesma conta contábil de 1º grau.";
    private const string ce_CodigoPlano_Grau1_Enviado = @"O código da conta contábil de 1º grau está sendo enviado mais de uma vez.";
    private const string ce_CodigoPlano_Param_Enviado = @"O código do plano de contas está sendo enviado mais de uma vez.";
    private const string ce_CodigoPlano_Grau1_PrimeroGrau_Invalida = @"Conta contábil informada não é de 1º grau";
    private const string ce_CodigoPlano_Grau1_SegundoGrau_Invalida = @"Código da conta contábil de 1º grau não pode ser maior ou igual que a conta contábil de 2º grau.";
    private const string ce_CodigoPlano_Utilizado = @"Código do plano de contas informado já está cadastrado";
    private const string ce_CodigoPlano_Grau1_Nao_Enviado = @"O código plano {0} não foi enviado na planilha de parâmentros";
    private const string ce_CodigoPlano_Grau2_Nao_Enviado = @"O código plano {0} não foi enviado na planilha de grau 1";
    private const string ce_Cta_Contabil_G1_Nao_Enviado = @"O código da conta contábil de 1º grau {0} não foi enviado na planilha de grau 1";
    private const string ce_Grau2_Invalida = @"O código de conta contábil de 2º grau está informada como parâmetros";
    private const string ce_Param_CodigoPlano_Invalida = @"Código do plano de contas não é válido.";
    private const string ce_Param_2_Grau_Cotas_Aberto_Invalida = @"Número da conta de cotas em aberto de segundo grau não é válido.";
    private const string ce_Param_2_Grau_Multas_Invalida = @"Número da conta de multa de segundo grau não é válido.";
    private const string ce_Param_2_Grau_Cotas_Antecipadas_Invalida = @"Número da conta de cotas antecipadas de segundo grau não é válido.";
    private const string ce_Param_2_Grau_Cotas_Descontos_Invalida = @"Número da conta de desconto de segundo grau não é válido.";
    private const string ce_Param_Cotas_Receb_Processo_Invalida = @"Número da conta de recebimentos de cotas de processo de cobranca não é válido.";
    private const string ce_Param_CodigoPlano_Nao_inf = @"Coluna nome do plano não foi informada.";
    private const string ce_Param_2_Grau_Cotas_Encargos_Nao_inf = @"Coluna nome da conta de encargos não foi informada.";
    private const string ce_Param_2_Grau_Cotas_Rend_Nao_inf = @"Coluna nome da conta de rendimentos não foi informada.";
    private const string ce_Param_2_Grau_Cotas_Encargos_Invalida = @"Número da conta de encargos de segundo grau não é válido.";
    private const string ce_Param_2_Grau_Cotas_Rend_Invalida = @"Número da conta de rendimentos de segundo grau não é válido.";
    private const string ce_Param_Cotas_Multas_Processo_Invalida = @"Número da conta de multas de processo de cobranca não é válido.";
    private const string ce_Param_Cotas_Atm_Processo_Invalida = @"Número da conta de atualização monetária de processo de cobranca não é válido.";
    private const string ce_Param_Cotas_Juros_Processo_Invalida = @"Número da conta de juros de processo de cobranca não é válido.";
    private const string ce_Param_2_Grau_TipoConta_Invalida1 = @"Tipo de conta não é válido.";
    private const string ce_Param_2_Grau_TipoConta_Invalida2 = @"O tipo da conta contábil é diferente do informado na subconta 0.";
    private const string ce_Param_2_Grau_Cotas_Aberto_Nao_inf = @"Coluna nome da conta de cotas em aberto de segundo grau não foi informada.";
    private const string ce_Param_2_Grau_Multas_Nao_inf = @"Coluna nome da conta de multa de segundo grau não foi informada.";
    private const string ce_Param_2_Grau_Cotas_Antecipadas_Nao_inf = @"Coluna nome da conta de cotas antecipadas de segundo grau não foi informada.";
    private const string ce_Param_2_Grau_Cotas_Descontos_Nao_inf = @"Coluna nome da conta de desconto não foi informada.";
    private const string ce_Param_Cotas_Receb_Processo_Nao_inf = @"Coluna nome da conta de recebimentos de cotas de processo de cobranca não foi informada.";
    private const string ce_Param_Cotas_Multas_Processo_Nao_inf = @"Coluna nome da conta de multa de processo de cobranca não foi informada.";
    private const string ce_Param_Cotas_Atm_Processo_Nao_inf = @"Coluna nome da conta de Atualização monetária de processo de cobranca não foi informada.";
    private const string ce_Param_Cotas_Juros_Processo_Nao_inf = @"Coluna nome da conta de juros de processo de cobranca não foi informada.";
    private const string ce_Param_Grau2_Nao_inf = @"Conta contábil de 1º grau não possui subconta 0 para a informada.";
    private const string ce_Param_CodigoPlano_Irregular = @"Coluna código do plano de contas excedeu tamanho máximo (4).";
    private const string ce_Param_2_Grau_Cotas_Aberto_Irregular = @"Coluna número da conta de cotas em aberto de segundo grau excedeu tamanho máximo (4).";
    private const string ce_Param_2_Grau_Multas_Irregular = @"Coluna número  da conta de multa de segundo grau excedeu tamanho máximo (4).";
    private const string ce_Param_2_Grau_Cotas_Antecipadas_Irregular = @"Coluna número  da conta de cotas antecipadas de segundo grau excedeu tamanho máximo (4).";
    private const string ce_Param_2_Grau_Cotas_Descontos_Irregular = @"Coluna número  da conta de desconto de segundo grau excedeu tamanho máximo (4).";
    private const string ce_Param_2_Grau_Cotas_Encargos_Irregular = @"Coluna número  da conta de encargos de segundo grau excedeu tamanho máximo (4).";
    private const string ce_Param_2_Grau_Cotas_Rend_Irregular = @"Coluna número  da conta de rendimentos de segundo grau excedeu tamanho máximo (4).";
    private const string ce_Param_Cotas_Receb_Processo_Irregular = @"Coluna número  da conta de recebimentos de cotas de processo de cobranca excedeu tamanho máximo (4).";
    private const string ce_Param_Cotas_Multas_Processo_Irregular = @"Coluna número  da conta de multas de processo de cobranca excedeu tamanho máximo (4).";
    private const string ce_Param_Cotas_Atm_Processo_Irregular = @"Coluna número  da conta de atualização monetária de processo de cobranca excedeu tamanho máximo (4).";
    private const string ce_Param_Cotas_Juros_Processo_Irregular = @"Coluna número  da conta de juros de processo de cobranca excedeu tamanho máximo (4).";
    private const string ce_Param_NomePlano_Irregular = @"Coluna nome do plano excedeu tamanho máximo (50).";
    private const string ce_Param_2_Grau_NomeCotas_Aberto_Irregular = @"Coluna nome da conta de cotas em aberto de segundo grau excedeu tamanho máximo (50).";
    private const string ce_Param_2_Grau_NomeMultas_Irregular = @"Coluna nome da conta de multa de segundo grau excedeu tamanho máximo (50).";
    private const string ce_Param_2_Grau_NomeCotas_Antecipadas_Irregular = @"Coluna nome da conta de cotas antecipadas de segundo grau excedeu tamanho máximo (50).";
    private const string ce_Param_2_Grau_NomeCotas_Descontos_Irregular = @"Coluna nome da conta de desconto excedeu tamanho máximo (50).";
    private const string ce_Param_2_Grau_NomeCotas_Encargos_Irregular = @"Coluna nome da conta de encargos excedeu tamanho máximo (50).";
    private const string ce_Param_2_Grau_NomeCotas_Rend_Irregular = @"Coluna nome da conta de rendimentos excedeu tamanho máximo (50).";
    private const string ce_Param_Cotas_NomeReceb_Processo_Irregular = @"Coluna nome da conta de recebimentos de cotas de processo de cobranca excedeu tamanho máximo (50).";
    private const string ce_Param_Cotas_NomeMultas_Processo_Irregular = @"Coluna nome da conta de multa de processo de cobranca excedeu tamanho máximo (50).";
    private const string ce_Param_Cotas_NomeAtm_Processo_Irregular = @"Coluna nome da conta de Atualização monetária de processo de cobranca excedeu tamanho máximo (50).";
    private const string ce_Param_Cotas_NomeJuros_Processo_Irregular = @"Coluna nome da conta de juros de processo de cobranca excedeu tamanho máximo (50).";
    private const string ce_Cta_Contabil_G1_Invalida = @"Código da conta contábil 1º grau não é válido.";
    private const string ce_Cta_Contabil_G2_Invalida = @"Código da conta contábil 2º grau não é válido.";
    private const string ce_Cta_Contabil_G1_Nao_inf = @"Código da conta contábil 1º grau não foi informada.";
    private const string ce_Cta_Contabil_G2_Nao_inf = @"Código da conta contábil 2º grau não foi informada.";
    private const string ce_Nome_Previsao_Nao_inf = @"Coluna nome previsão não foi informada.";
    private const string ce_Nome_Realizado_Nao_inf = @"Coluna nome realizado não foi informada.";
    private const string ce_Tipo_Conta_Nao_inf = @"Coluna tipo de conta não foi informada.";
    private const string ce_Conta_Ana_Sin_Nao_inf = @"Coluna conta analítica/sintética não foi informada.";
    private const string ce_SubConta_Nao_inf = @"Coluna da subconta não foi informada.";
    private const string ce_Cta_Contabil_G1_Irregular = @"Coluna conta contábil de 1º grau excedeu tamanho máximo (5).";
    private const string ce_Cta_Contabil_G2_Irregular = @"Coluna conta contábil de 2º grau excedeu tamanho máximo (5).";
    private const string ce_Sub_Conta_Irregular = @"Coluna subconta excedeu tamanho máximo (2).";
    private const string ce_Previsao_Irregular = @"Coluna nome previsão excedeu tamanho máximo (30).";
    private const string ce_Realizado_Irregular = @"Coluna nome realizado excedeu tamanho máximo (30).";
    private const string ce_Tipo_Conta_Irregular = @"Coluna tipo de conta excedeu tamanho máximo (1).";
    private const string ce_Conta_Ana_Sin_Irregular = @"Coluna analítica/sintética excedeu tamanho máximo (1).";
    private const string ce_Conta_Grau_2_Irregular = @"Código da conta contábil 2º grau não corresponde a conta contábil 1º grau.";
    #endregion

    /// <summary>
    /// Expected column counts. Verifica_Tabelas uses them both to recognise a sheet whose name
    /// gives no hint and to reject a recognised sheet of another width. NomesColunas and
    /// EliminaNulos address columns by these exact positions (22, 4 and 8), so changing a count
    /// means changing those methods and the inserts too.
    /// </summary>
    private int _columnsParam = 22;
    private int _columnsGrau1 = 4;
    private int _columnsGrau2 = 8;

    #region Construtores

    /// <summary>
    /// Construtor
    /// </summary>
    public ImportacaoCadastroPlanoContas_Xls()
    {
        // Takes the connection string from BaseUtility; the other constructor lets the caller
        // supply one.
        _string_Conexao = BaseUtility.Retorna_StringConexao();
    }

    /// <summary>
    /// Construtor
    /// </summary>
    /// <param name="string_Conexao"></param>
    public ImportacaoCadastroPlanoContas_Xls(string string_Conexao)
    {
        _string_Conexao = string_Conexao;
    }
    #endregion

    #region Validação E Importação
    /// <summary>
    /// Entry point. Structural problems, such as no tables, a sheet that cannot be identified, a
    /// wrong column count or an empty sheet, come out as GoExceptionOperacional. Data problems come
    /// back as rows of the Ocorrencias table in the returned DataSet. The catch blocks rethrow new
    /// exceptions that carry only the original message.
    /// </summary>
    public DataSet Valida_Arquivo(Stream oArq)
    {
        try
        {
            _odsDados = BaseUtility.Excel_to_DataSet(oArq, '|');
            Verifica_Estrutura();
            Verifica_Dados();

            // Checked again here because Verifica_Dados returns nothing. When any stage recorded
            // an occurrence, Importa_Dados is skipped and no row reaches the database.
            if (Dados_Corretos()) Importa_Dados();

            // After a successful import Ocorrencias is empty and Resumo holds the row counts.
            // After a failed validation Ocorrencias lists the messages, so callers tell the two
            // apart by the Ocorrencias row count, as ImprimirOcorrencias does.
            return _odsOcorr;
        }
        catch (GoExceptionOperacional e) { throw new GoExceptionOperacional(e.Message); }
        catch (Exception e) { throw new Exception(e.Message); }
    }

    #region Verificação de Estrutura
    /// <summary>
    /// Prepares the workbook before any data check, in a required order. Sheets are renamed before
    /// NomesColunas fetches them by name, and columns are renamed before EliminaNulos reads them.
    /// "linha" is created before it is filled. The occurrence DataSet is built last, so every
    /// failure in this stage is thrown rather than recorded.
    /// </summary>
    private void Verifica_Estrutura()
    {
        try
        {
            Verifica_Tabelas();
            Adiciona_Tabelas();
            NomesColunas();
            CriaColunasAdicionais();
            DadosColunasAdicionais();
            EliminaNulos();
            CriaDataSet_Ocorrencias();
             
        }
        catch (GoExceptionOperacional w) { throw new GoExceptionOperacional(w.Message); }
        catch (Exception el)
        {
            throw new Exception(el.Message);
        }
    }

    /// <summary>
    /// Assigns workbook tables to the three sheet slots. Each table is tested against every slot
    /// still open, by a name fragment or by its column count, and the first table that matches
    /// takes the slot and is renamed. Example: tables Plan1 with 22 columns, Plan2 with 4 and Plan3
    /// with 8 become Parâmetros, Grau_1 and Grau_2. A table named "Dados Grau 2" with 7 columns
    /// still takes the Grau_2 slot, then fails the width check below.
    /// </summary>
    private void Verifica_Tabelas()
    {
        bool Tem_Parametro = true;
        bool Tem_grau1 = true;
        bool Tem_grau2 = true;
        

        try
        {
            if(_odsDados.Tables.Count > 0)
            {
                _Importa_Cadastro = true;
            }

            // An empty DataSet from the reader ends the import with an operational error before
            // any table is touched.
            if (!_Importa_Cadastro)
            {
                throw new GoExceptionOperacional("Arquivo Excel de importacão não é valido");
            }
            
            foreach (DataTable dtCol in _odsDados.Tables)
            {
                if (Tem_Parametro)
                {
                    // The name test runs on the upper-cased table name, so "Parametros", "param"
                    // or any name containing PAR matches; otherwise exactly 22 columns matches.
                    // Clearing the flag keeps a later table from taking the same slot.
                    if (dtCol.TableName.ToUpper().Contains("PAR") || dtCol.Columns.Count == _columnsParam)
                    {
                        Tem_Parametro = false;
                        dtCol.TableName = tabParam;
                    }
                }

                if (Tem_grau1)
                {
                    // The name test needs "GRAU 1" with a space; a sheet already renamed to Grau_1
                    // does not match by name and is recognised by its 4 columns.
                    if (dtCol.TableName.ToUpper().Contains("GRAU 1") || dtCol.Columns.Count == _columnsGrau1)
                    {
                        Tem_grau1 = false;
                        dtCol.TableName = tabGrau1;
                    }
                }

                if (Tem_grau2)
                {
                    if (dtCol.TableName.ToUpper().Contains("GRAU 2") || dtCol.Columns.Count == _columnsGrau2)
                    {
                        Tem_grau2 = false;
                        dtCol.TableName = tabGrau2;
                    }
                }
            }

            if (_Importa_Cadastro)
            {
                // Only the first missing sheet is reported, checked in the order parameters, grau
                // 1, grau 2.
                if (Tem_Parametro || Tem_grau1 || Tem_grau2)
                {
                    if (Tem_Parametro)
                    {
                        throw new GoExceptionOperacional(@"Não foi possível identificar a planilha que contem dados dos parâmetros");
                    }
                    else if (Tem_grau1)
                    {
                        throw new GoExceptionOperacional(@"Não foi possível identificar a planilha que contem dados grau 1");
                    }
                    else if(Tem_grau2)
                    {
                        throw new GoExceptionOperacional(@"Não foi possível identificar a planilha que contem dados de grau 2");
                    }
                }

                // Width is checked for every slot, including sheets matched by name, because
                // NomesColunas renames by position and needs every expected column index to exist.
                if (_odsDados.Tables[tabParam].Columns.Count != _columnsParam)
                {
                    throw new GoExceptionOperacional(@"Planilha de parâmetros não contem quantidade de colunas correta");
                }
                if (_odsDados.Tables[tabGrau1].Columns.Count != _columnsGrau1)
                {
                    throw new GoExceptionOperacional(@"Planilha de grau 1 não contem quantidade de colunas correta");
                }
                if (_odsDados.Tables[tabGrau2].Columns.Count != _columnsGrau2)
                {
                    throw new GoExceptionOperacional(@"Planilha de grau 2 não contem quantidade de colunas correta");
                }

                if(_odsDados.Tables[tabParam].Rows.Count == 0 || _odsDados.Tables[tabGrau1].Rows.Count == 0 || _odsDados.Tables[tabGrau2].Rows.Count == 0){
                     _Importa_Cadastro = false;
                }
            }

            // Empty sheets stop the process with an operational error. All three empty gives the
            // general message; otherwise the first empty sheet, in the order parameters, grau 1,
            // grau 2, is named.
            if (_odsDados.Tables[tabParam].Rows.Count == 0 && _odsDados.Tables[tabGrau1].Rows.Count == 0 && _odsDados.Tables[tabGrau2].Rows.Count == 0)
            {
                throw new GoExceptionOperacional(@"Não foram encontrados dados para importar");
            }
            else if (_odsDados.Tables[tabParam].Rows.Count == 0)
            {
                throw new GoExceptionOperacional(@"Planilha de parâmetros não possui dados para importação");
            }
            else if (_odsDados.Tables[tabGrau1].Rows.Count == 0)
            {
                throw new GoExceptionOperacional(@"Planilha grau 1 não possui dados para importação");
            }
            else if (_odsDados.Tables[tabGrau2].Rows.Count == 0)
            {
                throw new GoExceptionOperacional(@"Planilha grau 2 não possui dados para importação");
            }
        }
        catch (GoExceptionOperacional e) { throw new GoExceptionOperacional(e.Message); }
        catch (Exception el) { throw new Exception(el.Message); }
    }

    private void Adiciona_Tabelas()
    {
        DataTable Importa;
        int[] qtdeCol = null;
        string[] nomeTabela = null;

        // se as tabelas já tiverem um tabname correto não precisa criar as abas
        if (_Importa_Cadastro) return;
        
        // insere as tabelas caso não tenha sido identificada
        if (!_Importa_Cadastro)
        {
            int[] arColNamber = { _columnsParam, _columnsGrau1,_columnsGrau2 };
            string[] arTableName = { tabParam, tabGrau1, tabGrau2 };

            qtdeCol = arColNamber;
            nomeTabela = arTableName;
        }

        for (int col = 0; col < nomeTabela.Length; col++)
        {
            Importa = new DataTable();
            
            Importa.TableName = nomeTabela[col];

            for (int ncol = 0; ncol < qtdeCol[col]; ncol++)
            {
                Importa.Columns.Add();
            }
        }
    }

    /// <summary>
    /// Names the columns used by every later step, purely by position. The spreadsheet column order
    /// is therefore fixed, and a swapped column is read as the wrong field.
    /// </summary>
    private void NomesColunas()
    {
        #region NomeCOl
        if (_odsDados.Tables[tabParam] != null)
        {
            DataTable dtRefer = _odsDados.Tables[tabParam];

            // From index 2 on, the parameter sheet alternates an account number column and its
            // description column: ten such pairs after the plan code and plan name.
            dtRefer.Columns[0].ColumnName = "CodigoPlano";
            dtRefer.Columns[1].ColumnName = "NomePlano";
            dtRefer.Columns[2].ColumnName = "Nro_Cota_Aberto";
            dtRefer.Columns[3].ColumnName = "Nome_Cota_Aberto";
            dtRefer.Columns[4].ColumnName = "Nro_Cota_Multa";
            dtRefer.Columns[5].ColumnName = "Nome_Cota_Multa";
            dtRefer.Columns[6].ColumnName = "Nro_Cota_Antecipacoes";
            dtRefer.Columns[7].ColumnName = "Nome_Cota_Antecipacoes";
            dtRefer.Columns[8].ColumnName = "Nro_Cota_Desconto";
            dtRefer.Columns[9].ColumnName = "Nome_Cota_Desconto";
            dtRefer.Columns[10].ColumnName = "Nro_Cota_Encargos";
            dtRefer.Columns[11].ColumnName = "Nome_Cota_Encargos";
            dtRefer.Columns[12].ColumnName = "Nro_Cota_Rendimentos";
            dtRefer.Columns[13].ColumnName = "Nome_Cota_Rendimentos";
            dtRefer.Columns[14].ColumnName = "Nro_Cotas_Receb_Processo";
            dtRefer.Columns[15].ColumnName = "Nome_Cotas_Receb_Processo";
            dtRefer.Columns[16].ColumnName = "Nro_Multa_Processo";
            dtRefer.Columns[17].ColumnName = "Nome_Multa_Processo";
            dtRefer.Columns[18].ColumnName = "Nro_Atm_Cota_Processo";
            dtRefer.Columns[19].ColumnName = "Nome_Atm_Cota_Processo";
            dtRefer.Columns[20].ColumnName = "Nro_Juros_Cota_Processo";
            dtRefer.Columns[21].ColumnName = "Nome_Juros_Cota_Processo";
        }

        if(_odsDados.Tables[tabGrau1] != null)
        {
            DataTable dtEntrada = _odsDados.Tables[tabGrau1];

            dtEntrada.Columns[0].ColumnName = "CodigoPlano";
            dtEntrada.Columns[1].ColumnName = "Conta_Grau_1";
            dtEntrada.Columns[2].ColumnName = "Nome_Previsao";
            dtEntrada.Columns[3].ColumnName = "Nome_Realizado";
        }
        
        if (_odsDados.Tables[tabGrau2] != null)
        {
            DataTable dtEntrada = _odsDados.Tables[tabGrau2];

            // Grau 2 repeats plan and first-degree account so each row can be tied back to Grau_1,
            // then adds second-degree account, subaccount, names, account type and the
            // analytical/synthetic flag.
            dtEntrada.Columns[0].ColumnName = "CodigoPlano";
            dtEntrada.Columns[1].ColumnName = "Conta_Grau_1";
            dtEntrada.Columns[2].ColumnName = "Conta_Grau_2";
            dtEntrada.Columns[3].ColumnName = "SubConta_Grau_2";
            dtEntrada.Columns[4].ColumnName = "Nome_Previsao";
            dtEntrada.Columns[5].ColumnName = "Nome_Realizado";
            dtEntrada.Columns[6].ColumnName = "Tipo_Conta";
            dtEntrada.Columns[7].ColumnName = "Analit_Sint";
        }
        #endregion
    }

    /// <summary>
    /// Adds an integer "linha" column to every table of the workbook, including any table that took
    /// no slot, so Grava_Ocorrencia always has a row number to report. The auto-increment settings
    /// only matter until DadosColunasAdicionais overwrites each value.
    /// </summary>
    private void CriaColunasAdicionais()
    {
        #region Planilhas
        DataColumn dcl;
        foreach (DataTable dt in _odsDados.Tables)
        {
            dcl = new DataColumn();

            dcl.ColumnName = "linha";
            dcl.DataType = typeof(int);
            dcl.AutoIncrement = true;
            dcl.AutoIncrementSeed = 99999;
            dcl.AutoIncrementStep = 1;
            dt.Columns.Add(dcl);
        }
        #endregion
    }

    private void DadosColunasAdicionais()
    {
        #region Planilhas
        foreach (DataTable dt in _odsDados.Tables)
        {
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                dt.Rows[i]["linha"] = i + 2;
            }
        }
        #endregion
    }

    /// <summary>
    /// Removes DBNull so later ToString and Convert calls always see text. Plan codes and parameter
    /// account numbers default to "0", and names and the Grau account columns default to "". This
    /// steers a blank cell to a specific message: a blank code fails NulosZeroNeg as invalid, since
    /// 0 is below 1, and a blank name fails NulosBrancos as not informed.
    /// </summary>
    private void EliminaNulos()
    {
        #region Planilhas
        if(_odsDados.Tables[tabParam] != null)
        {
            foreach (DataRow dr in _odsDados.Tables[tabParam].Rows)
            {
                if (Convert.IsDBNull(dr["CodigoPlano"])) dr["CodigoPlano"] = "0";
                if (Convert.IsDBNull(dr["NomePlano"])) dr["NomePlano"] = "";
                if (Convert.IsDBNull(dr["Nro_Cota_Aberto"])) dr["Nro_Cota_Aberto"] = "0";
                if (Convert.IsDBNull(dr["Nome_Cota_Aberto"])) dr["Nome_Cota_Aberto"] = "";
                if (Convert.IsDBNull(dr["Nro_Cota_Multa"])) dr["Nro_Cota_Multa"] = "0";
                if (Convert.IsDBNull(dr["Nome_Cota_Multa"])) dr["Nome_Cota_Multa"] = "";
                if (Convert.IsDBNull(dr["Nro_Cota_Antecipacoes"])) dr["Nro_Cota_Antecipacoes"] = "0";
                if (Convert.IsDBNull(dr["Nome_Cota_Antecipacoes"])) dr["Nome_Cota_Antecipacoes"] = "";
                if (Convert.IsDBNull(dr["Nro_Cota_Desconto"])) dr["Nro_Cota_Desconto"] = "0";
                if (Convert.IsDBNull(dr["Nome_Cota_Desconto"])) dr["Nome_Cota_Desconto"] = "";
                if (Convert.IsDBNull(dr["Nro_Cota_Encargos"])) dr["Nro_Cota_Encargos"] = "0";
                if (Convert.IsDBNull(dr["Nome_Cota_Encargos"])) dr["Nome_Cota_Encargos"] = "";
                if (Convert.IsDBNull(dr["Nro_Cota_Rendimentos"])) dr["Nro_Cota_Rendimentos"] = "0";
                if (Convert.IsDBNull(dr["Nome_Cota_Rendimentos"])) dr["Nome_Cota_Rendimentos"] = "";
                if (Convert.IsDBNull(dr["Nro_Cotas_Receb_Processo"])) dr["Nro_Cotas_Receb_Processo"] = "0";
                if (Convert.IsDBNull(dr["Nome_Cotas_Receb_Processo"])) dr["Nome_Cotas_Receb_Processo"] = "";
                if (Convert.IsDBNull(dr["Nro_Multa_Processo"])) dr["Nro_Multa_Processo"] = "0";
                if (Convert.IsDBNull(dr["Nome_Multa_Processo"])) dr["Nome_Multa_Processo"] = "";
                if (Convert.IsDBNull(dr["Nro_Atm_Cota_Processo"])) dr["Nro_Atm_Cota_Processo"] = "0";
                if (Convert.IsDBNull(dr["Nome_Atm_Cota_Processo"])) dr["Nome_Atm_Cota_Processo"] = "";
                if (Convert.IsDBNull(dr["Nro_Juros_Cota_Processo"])) dr["Nro_Juros_Cota_Processo"] = "0";
                if (Convert.IsDBNull(dr["Nome_Juros_Cota_Processo"])) dr["Nome_Juros_Cota_Processo"] = "";

                // Second pass over the number columns: a cell that exists but holds only spaces
                // also becomes "0", so it is treated exactly like an empty cell.
                if (string.IsNullOrWhiteSpace(dr["CodigoPlano"].ToString())) dr["CodigoPlano"] = "0";

                if (string.IsNullOrWhiteSpace(dr["Nro_Cota_Aberto"].ToString())) dr["Nro_Cota_Aberto"] = "0";
                if (string.IsNullOrWhiteSpace(dr["Nro_Cota_Multa"].ToString())) dr["Nro_Cota_Multa"] = "0";
                if (string.IsNullOrWhiteSpace(dr["Nro_Cota_Antecipacoes"].ToString())) dr["Nro_Cota_Antecipacoes"] = "0";

                if (string.IsNullOrWhiteSpace(dr["Nro_Cota_Desconto"].ToString())) dr["Nro_Cota_Desconto"] = "0";
                if (string.IsNullOrWhiteSpace(dr["Nro_Cota_Encargos"].ToString())) dr["Nro_Cota_Encargos"] = "0";
                if (string.IsNullOrWhiteSpace(dr["Nro_Cota_Rendimentos"].ToString())) dr["Nro_Cota_Rendimentos"] = "0";
                if (string.IsNullOrWhiteSpace(dr["Nro_Cota_Encargos"].ToString())) dr["Nro_Cota_Encargos"] = "0";
                if (string.IsNullOrWhiteSpace(dr["Nro_Multa_Processo"].ToString())) dr["Nro_Multa_Processo"] = "0";

                if (string.IsNullOrWhiteSpace(dr["Nro_Cotas_Receb_Processo"].ToString())) dr["Nro_Cotas_Receb_Processo"] = "0";
                if (string.IsNullOrWhiteSpace(dr["Nro_Atm_Cota_Processo"].ToString())) dr["Nro_Atm_Cota_Processo"] = "0";
                if (string.IsNullOrWhiteSpace(dr["Nro_Juros_Cota_Processo"].ToString())) dr["Nro_Juros_Cota_Processo"] = "0";
            }
        }

        if (_odsDados.Tables[tabGrau1] != null)
        {
            foreach (DataRow dr in _odsDados.Tables[tabGrau1].Rows)
            {
                if (Convert.IsDBNull(dr["CodigoPlano"])) dr["CodigoPlano"] = "0";
                if (Convert.IsDBNull(dr["Conta_Grau_1"])) dr["Conta_Grau_1"] = "";
                if (Convert.IsDBNull(dr["Nome_Previsao"])) dr["Nome_Previsao"] = "";
                if (Convert.IsDBNull(dr["Nome_Realizado"])) dr["Nome_Realizado"] = "";

                if (string.IsNullOrWhiteSpace(dr["CodigoPlano"].ToString())) dr["CodigoPlano"] = "0";
            }
        }

        if(_odsDados.Tables[tabGrau2] != null)
        {
            foreach (DataRow dr in _odsDados.Tables[tabGrau2].Rows)
            {
                if (Convert.IsDBNull(dr["CodigoPlano"])) dr["CodigoPlano"] = "0";
                if (Convert.IsDBNull(dr["Conta_Grau_1"])) dr["Conta_Grau_1"] = "";
                if (Convert.IsDBNull(dr["Conta_Grau_2"])) dr["Conta_Grau_2"] = "";
                if (Convert.IsDBNull(dr["SubConta_Grau_2"])) dr["SubConta_Grau_2"] = "";
                if (Convert.IsDBNull(dr["Nome_Previsao"])) dr["Nome_Previsao"] = "";
                if (Convert.IsDBNull(dr["Nome_Realizado"])) dr["Nome_Realizado"] = "";
                if (Convert.IsDBNull(dr["Tipo_Conta"])) dr["Tipo_Conta"] = "";
                if (Convert.IsDBNull(dr["Analit_Sint"])) dr["Analit_Sint"] = "";

                if (string.IsNullOrWhiteSpace(dr["CodigoPlano"].ToString())) dr["CodigoPlano"] = "0";

                if (string.IsNullOrWhiteSpace(dr["SubConta_Grau_2"].ToString())) dr["SubConta_Grau_2"] = "";
                // Subaccount 0 with type R or T is forced to S, and with type D to A, overriding
                // what the sheet sent. The comparisons are exact, so a subaccount written "00" or
                // a lower-case type leaves Analit_Sint as sent.
                if (dr["SubConta_Grau_2"].ToString() == "0")
                {
                    if (dr["Tipo_Conta"].ToString() == "R" || dr["Tipo_Conta"].ToString() == "T")
                    {
                        dr["Analit_Sint"] = "S";
                    }
                }

                if (dr["SubConta_Grau_2"].ToString() == "0" && dr["Tipo_Conta"].ToString() == "D")
                {
                  dr["Analit_Sint"] = "A";
                }
            }
        }
        
        #endregion
    }

    #endregion

    #region Verificação de Dados
    /// <summary>
    /// Runs the three lookup stages in order, each returning Dados_Corretos, so a stage runs only
    /// when no earlier stage recorded anything. The per-column checks run only after all three
    /// passed. Example: an unknown plan code in Grau_1 stops the run at Verifica_Parametros, and
    /// the user sees no Grau_1 account message until it is corrected.
    /// </summary>
    private void Verifica_Dados()
    {
        bool existe = true;

        existe = Verifica_Parametros();

        if (existe)
        {
            existe = Verifica_Grau1();
        }
        if (existe)
        {
            existe = Verifica_Grau2();
        }
        if (existe && _Importa_Cadastro)
        {
            Verifica_Colunas_Parametros();
            Verifica_Colunas_Grau1();
            Verifica_Colunas_Grau2();
        }
    }
    /// <summary>
    /// Checks each parameter row for blanks, non-positive numbers and sizes. It then cross-checks
    /// the optional encargos and rendimentos pairs and duplicate plan codes, and finally asks a
    /// database procedure for further messages. Several checks can fire on the same row, each
    /// adding its own occurrence.
    /// </summary>
    private void Verifica_Colunas_Parametros()
    {
        #region Planilhas
        if (_odsDados.Tables[tabParam] != null)
        {
            foreach (DataRow dr in _odsDados.Tables[tabParam].Rows)
            {
                int Num_Plano = 0;
                int Num_gr2_Aberto = 0;   // total de cotas em aberto 
                int Num_gr2_Multa = 0;    //  multas de acordos       
                int Num_gr2_descontos = 0;   // Desconto   
                int Num_gr2_antecipados = 0;  // Cotas antecipadas
                int Num_Gr2_Encargos = 0;    //  encargos 
                int Num_gr2_Rend = 0;       // Rendimentos  
                int Num_Proc_Receb = 0;    //   recebimentos atuais  
                int Num_Proc_Multas = 0;     //   multas  
                int Num_Proc_Atm_Mon = 0;   //   ATM Monetaria  
                int Num_Proc_Juros = 0;     //   Juros  

                // Encargos and rendimentos names are left out of these presence checks, and their
                // numbers out of NulosZeroNeg, because both accounts are optional; the pairing
                // checks further down cover them.
                NulosBrancos(dr, "NomePlano", tabParam, ce_Param_CodigoPlano_Nao_inf);
                NulosBrancos(dr, "Nome_Cota_Aberto", tabParam, ce_Param_2_Grau_Cotas_Aberto_Nao_inf);
                NulosBrancos(dr, "Nome_Cota_Multa", tabParam, ce_Param_2_Grau_Multas_Nao_inf);
                NulosBrancos(dr, "Nome_Cota_Antecipacoes", tabParam, ce_Param_2_Grau_Cotas_Antecipadas_Nao_inf);
                NulosBrancos(dr, "Nome_Cota_Desconto", tabParam, ce_Param_2_Grau_Cotas_Descontos_Nao_inf);
                NulosBrancos(dr, "Nome_Cotas_Receb_Processo", tabParam, ce_Param_Cotas_Receb_Processo_Nao_inf);
                NulosBrancos(dr, "Nome_Multa_Processo", tabParam, ce_Param_Cotas_Multas_Processo_Nao_inf);
                NulosBrancos(dr, "Nome_Atm_Cota_Processo", tabParam, ce_Param_Cotas_Atm_Processo_Nao_inf);
                NulosBrancos(dr, "Nome_Juros_Cota_Processo", tabParam, ce_Param_Cotas_Juros_Processo_Nao_inf);

                // Since EliminaNulos turned blanks into "0", a missing number is reported here as
                // invalid rather than as not informed.
                NulosZeroNeg(dr, "CodigoPlano", tabParam, ce_Param_CodigoPlano_Invalida);
                NulosZeroNeg(dr, "Nro_Cota_Aberto", tabParam, ce_Param_2_Grau_Cotas_Aberto_Invalida);
                NulosZeroNeg(dr, "Nro_Cota_Multa", tabParam, ce_Param_2_Grau_Multas_Invalida);
                NulosZeroNeg(dr, "Nro_Cota_Antecipacoes", tabParam, ce_Param_2_Grau_Cotas_Antecipadas_Invalida);
                NulosZeroNeg(dr, "Nro_Cota_Desconto", tabParam, ce_Param_2_Grau_Cotas_Descontos_Invalida);
                NulosZeroNeg(dr, "Nro_Cotas_Receb_Processo", tabParam, ce_Param_Cotas_Receb_Processo_Invalida);
                NulosZeroNeg(dr, "Nro_Multa_Processo", tabParam, ce_Param_Cotas_Multas_Processo_Invalida);
                NulosZeroNeg(dr, "Nro_Atm_Cota_Processo", tabParam, ce_Param_Cotas_Atm_Processo_Invalida);
                NulosZeroNeg(dr, "Nro_Juros_Cota_Processo", tabParam, ce_Param_Cotas_Juros_Processo_Invalida);

                // Lengths are measured after Trim, so "  12 " counts as 2 characters against the
                // limit of 4.
                TamColuna(dr, "CodigoPlano", 4, tabParam, ce_Param_CodigoPlano_Irregular);
                TamColuna(dr, "Nro_Cota_Aberto", 4, tabParam, ce_Param_2_Grau_Cotas_Aberto_Irregular);
                TamColuna(dr, "Nro_Cota_Multa", 4, tabParam, ce_Param_2_Grau_Multas_Irregular);
                TamColuna(dr, "Nro_Cota_Antecipacoes", 4, tabParam, ce_Param_2_Grau_Cotas_Antecipadas_Irregular);
                TamColuna(dr, "Nro_Cota_Desconto", 4, tabParam, ce_Param_2_Grau_Cotas_Descontos_Irregular);
                TamColuna(dr, "Nro_Cota_Encargos", 4, tabParam, ce_Param_2_Grau_Cotas_Encargos_Irregular);
                TamColuna(dr, "Nro_Cota_Rendimentos", 4, tabParam, ce_Param_2_Grau_Cotas_Rend_Irregular);
                TamColuna(dr, "Nro_Cotas_Receb_Processo", 4, tabParam, ce_Param_Cotas_Receb_Processo_Irregular);
                TamColuna(dr, "Nro_Multa_Processo", 4, tabParam, ce_Param_Cotas_Multas_Processo_Irregular);
                TamColuna(dr, "Nro_Atm_Cota_Processo", 4, tabParam, ce_Param_Cotas_Atm_Processo_Irregular);
                TamColuna(dr, "Nro_Juros_Cota_Processo", 4, tabParam, ce_Param_Cotas_Juros_Processo_Irregular);

                TamColuna(dr, "NomePlano", 50, tabParam, ce_Param_NomePlano_Irregular);
                TamColuna(dr, "Nome_Cota_Aberto", 50, tabParam, ce_Param_2_Grau_NomeCotas_Aberto_Irregular);
                TamColuna(dr, "Nome_Cota_Multa", 50, tabParam, ce_Param_2_Grau_NomeMultas_Irregular);
                TamColuna(dr, "Nome_Cota_Antecipacoes", 50, tabParam, ce_Param_2_Grau_NomeCotas_Antecipadas_Irregular);
                TamColuna(dr, "Nome_Cota_Desconto", 50, tabParam, ce_Param_2_Grau_NomeCotas_Descontos_Irregular);
                TamColuna(dr, "Nome_Cota_Encargos", 50, tabParam, ce_Param_2_Grau_NomeCotas_Encargos_Irregular);
                TamColuna(dr, "Nome_Cota_Rendimentos", 50, tabParam, ce_Param_2_Grau_NomeCotas_Rend_Irregular);
                TamColuna(dr, "Nome_Cotas_Receb_Processo", 50, tabParam, ce_Param_Cotas_NomeReceb_Processo_Irregular);
                TamColuna(dr, "Nome_Multa_Processo", 50, tabParam, ce_Param_Cotas_NomeMultas_Processo_Irregular);
                TamColuna(dr, "Nome_Atm_Cota_Processo", 50, tabParam, ce_Param_Cotas_NomeAtm_Processo_Irregular);
                TamColuna(dr, "Nome_Juros_Cota_Processo", 50, tabParam, ce_Param_Cotas_NomeJuros_Processo_Irregular);

                // Trimmed so that a name of spaces only counts as empty in the pairing checks
                // below.
                string Nome_Enc = dr["Nome_Cota_Encargos"].ToString().Trim();
                string Nome_Rend = dr["Nome_Cota_Rendimentos"].ToString().Trim();

                // Each number is converted only when BaseUtility.SoNumeros returns as many
                // characters as the trimmed text has. Otherwise the variable keeps 0, and that 0
                // is what the procedure receives.
                if (BaseUtility.SoNumeros(dr["CodigoPlano"].ToString()).Length == dr["CodigoPlano"].ToString().Trim().Length)
                {
                    Num_Plano = (dr["CodigoPlano"].ToString().Trim() != "") ? Convert.ToInt32(dr["CodigoPlano"].ToString().Trim()) : 0;
                }
                if (BaseUtility.SoNumeros(dr["Nro_Cota_Aberto"].ToString()).Length == dr["Nro_Cota_Aberto"].ToString().Trim().Length)
                {
                    Num_gr2_Aberto = (dr["Nro_Cota_Aberto"].ToString().Trim() != "") ? Convert.ToInt32(dr["Nro_Cota_Aberto"].ToString().Trim()) : 0;
                }
                if (BaseUtility.SoNumeros(dr["Nro_Cota_Multa"].ToString()).Length == dr["Nro_Cota_Multa"].ToString().Trim().Length)
                {
                    Num_gr2_Multa = (dr["Nro_Cota_Multa"].ToString().Trim() != "") ? Convert.ToInt32(dr["Nro_Cota_Multa"].ToString().Trim()) : 0;
                }
                if (BaseUtility.SoNumeros(dr["Nro_Cota_Desconto"].ToString()).Length == dr["Nro_Cota_Desconto"].ToString().Trim().Length)
                {
                    Num_gr2_descontos = (dr["Nro_Cota_Desconto"].ToString().Trim() != "") ? Convert.ToInt32(dr["Nro_Cota_Desconto"].ToString().Trim()) : 0;
                }
                if (BaseUtility.SoNumeros(dr["Nro_Cota_Antecipacoes"].ToString()).Length == dr["Nro_Cota_Antecipacoes"].ToString().Trim().Length)
                {
                    Num_gr2_antecipados = (dr["Nro_Cota_Antecipacoes"].ToString().Trim() != "") ? Convert.ToInt32(dr["Nro_Cota_Antecipacoes"].ToString().Trim()) : 0;
                }
                if (BaseUtility.SoNumeros(dr["Nro_Cota_Encargos"].ToString()).Length == dr["Nro_Cota_Encargos"].ToString().Trim().Length)
                {
                    Num_Gr2_Encargos = (dr["Nro_Cota_Encargos"].ToString().Trim() != "") ? Convert.ToInt32(dr["Nro_Cota_Encargos"].ToString().Trim()) : 0;
                }
                if (BaseUtility.SoNumeros(dr["Nro_Cota_Rendimentos"].ToString()).Length == dr["Nro_Cota_Rendimentos"].ToString().Trim().Length)
                {
                    Num_gr2_Rend = (dr["Nro_Cota_Rendimentos"].ToString().Trim() != "") ? Convert.ToInt32(dr["Nro_Cota_Rendimentos"].ToString().Trim()) : 0;
                }
                if (BaseUtility.SoNumeros(dr["Nro_Multa_Processo"].ToString()).Length == dr["Nro_Multa_Processo"].ToString().Trim().Length)
                {
                    Num_Proc_Multas = (dr["Nro_Multa_Processo"].ToString().Trim() != "") ? Convert.ToInt32(dr["Nro_Multa_Processo"].ToString().Trim()) : 0;
                }
                if (BaseUtility.SoNumeros(dr["Nro_Atm_Cota_Processo"].ToString()).Length == dr["Nro_Atm_Cota_Processo"].ToString().Trim().Length)
                {
                    Num_Proc_Atm_Mon = (dr["Nro_Atm_Cota_Processo"].ToString().Trim() != "") ? Convert.ToInt32(dr["Nro_Atm_Cota_Processo"].ToString().Trim()) : 0;
                }
                if (BaseUtility.SoNumeros(dr["Nro_Juros_Cota_Processo"].ToString()).Length == dr["Nro_Juros_Cota_Processo"].ToString().Trim().Length)
                {
                    Num_Proc_Juros = (dr["Nro_Juros_Cota_Processo"].ToString().Trim() != "") ? Convert.ToInt32(dr["Nro_Juros_Cota_Processo"].ToString().Trim()) : 0;
                }
                if (BaseUtility.SoNumeros(dr["Nro_Cotas_Receb_Processo"].ToString()).Length == dr["Nro_Cotas_Receb_Processo"].ToString().Trim().Length)
                {
                    Num_Proc_Receb = (dr["Nro_Cotas_Receb_Processo"].ToString().Trim() != "") ? Convert.ToInt32(dr["Nro_Cotas_Receb_Processo"].ToString().Trim()) : 0;
                }

                if (_odsDados.Tables[tabParam].Select("CodigoPlano = '" + dr["CodigoPlano"].ToString() + "'").Length > 1)
                {
                    Grava_Ocorrencia(dr["linha"].ToString(), tabParam, ce_CodigoPlano_Param_Enviado);
                }
                // Number and name of the encargos account must come together. Number 300 with a
                // blank name is flagged as name missing, and number 0 with a name as invalid
                // number; both present or both absent pass. The rendimentos pair below follows the
                // same rule.
                if (Num_Gr2_Encargos != 0 && Nome_Enc == "")
                {
                    Grava_Ocorrencia(dr["linha"].ToString(), tabParam, ce_Param_2_Grau_Cotas_Encargos_Nao_inf);
                }
                if (Num_Gr2_Encargos == 0 && Nome_Enc != "")
                {
                    Grava_Ocorrencia(dr["linha"].ToString(), tabParam, ce_Param_2_Grau_Cotas_Encargos_Invalida);
                }
                if (Num_gr2_Rend != 0 && Nome_Rend == "")
                {
                    Grava_Ocorrencia(dr["linha"].ToString(), tabParam, ce_Param_2_Grau_Cotas_Rend_Nao_inf);
                }
                if (Num_gr2_Rend == 0 && Nome_Rend != "")
                {
                    Grava_Ocorrencia(dr["linha"].ToString(), tabParam, ce_Param_2_Grau_Cotas_Rend_Invalida);
                }

                // The procedure is called only when every code text is under 5 characters, so
                // values already flagged by TamColuna are not sent. This length is taken without
                // Trim, so padded text of 5 or more characters also skips the call.
                if (dr["CodigoPlano"].ToString().Length < 5
                     && dr["Nro_Cota_Aberto"].ToString().Length < 5
                     && dr["Nro_Cota_Multa"].ToString().Length < 5
                     && dr["Nro_Cota_Desconto"].ToString().Length < 5
                     && dr["Nro_Cota_Antecipacoes"].ToString().Length < 5
                     && dr["Nro_Cota_Encargos"].ToString().Length < 5
                     && dr["Nro_Cota_Rendimentos"].ToString().Length < 5
                     && dr["Nro_Multa_Processo"].ToString().Length < 5
                     && dr["Nro_Atm_Cota_Processo"].ToString().Length < 5
                     && dr["Nro_Juros_Cota_Processo"].ToString().Length < 5
                     && dr["Nro_Cotas_Receb_Processo"].ToString().Length < 5)
                {
                    // Non-numeric entries reach the procedure as 0 from the parsing above. The
                    // final 1 goes to @p_TIPO, and the result lands in _odtValidacoes.
                    ListarParamatrosPlanosCad(Num_Plano, Num_gr2_Aberto, Num_gr2_Multa, Num_gr2_descontos, Num_gr2_antecipados,
                                    Num_Gr2_Encargos, Num_gr2_Rend, Num_Proc_Receb, Num_Proc_Multas, Num_Proc_Atm_Mon, Num_Proc_Juros, 1);

                    // Only the first result row is read. Each of its columns Mensagem_plano and
                    // Mensagem_2 to Mensagem_18 that is not empty becomes one occurrence on this
                    // parameter row, so the procedure decides which of those messages appear and
                    // their text.
                    if (_odtValidacoes.Rows.Count > 0)
                    {
                        if (_odtValidacoes.Rows[0]["Mensagem_plano"].ToString() != "") Grava_Ocorrencia(dr["linha"].ToString(), tabParam, _odtValidacoes.Rows[0]["Mensagem_plano"].ToString());
                        if (_odtValidacoes.Rows[0]["Mensagem_2"].ToString() != "") Grava_Ocorrencia(dr["linha"].ToString(), tabParam, _odtValidacoes.Rows[0]["Mensagem_2"].ToString());
                        if (_odtValidacoes.Rows[0]["Mensagem_3"].ToString() != "") Grava_Ocorrencia(dr["linha"].ToString(), tabParam, _odtValidacoes.Rows[0]["Mensagem_3"].ToString());
                        if (_odtValidacoes.Rows[0]["Mensagem_4"].ToString() != "") Grava_Ocorrencia(dr["linha"].ToString(), tabParam, _odtValidacoes.Rows[0]["Mensagem_4"].ToString());
                        if (_odtValidacoes.Rows[0]["Mensagem_5"].ToString() != "") Grava_Ocorrencia(dr["linha"].ToString(), tabParam, _odtValidacoes.Rows[0]["Mensagem_5"].ToString());
                        if (_odtValidacoes.Rows[0]["Mensagem_6"].ToString() != "") Grava_Ocorrencia(dr["linha"].ToString(), tabParam, _odtValidacoes.Rows[0]["Mensagem_6"].ToString());
                        if (_odtValidacoes.Rows[0]["Mensagem_7"].ToString() != "") Grava_Ocorrencia(dr["linha"].ToString(), tabParam, _odtValidacoes.Rows[0]["Mensagem_7"].ToString());
                        if (_odtValidacoes.Rows[0]["Mensagem_8"].ToString() != "") Grava_Ocorrencia(dr["linha"].ToString(), tabParam, _odtValidacoes.Rows[0]["Mensagem_8"].ToString());
                        if (_odtValidacoes.Rows[0]["Mensagem_9"].ToString() != "") Grava_Ocorrencia(dr["linha"].ToString(), tabParam, _odtValidacoes.Rows[0]["Mensagem_9"].ToString());
                        if (_odtValidacoes.Rows[0]["Mensagem_10"].ToString() != "") Grava_Ocorrencia(dr["linha"].ToString(), tabParam, _odtValidacoes.Rows[0]["Mensagem_10"].ToString());
                        if (_odtValidacoes.Rows[0]["Mensagem_11"].ToString() != "") Grava_Ocorrencia(dr["linha"].ToString(), tabParam, _odtValidacoes.Rows[0]["Mensagem_11"].ToString());
                        if (_odtValidacoes.Rows[0]["Mensagem_12"].ToString() != "") Grava_Ocorrencia(dr["linha"].ToString(), tabParam, _odtValidacoes.Rows[0]["Mensagem_12"].ToString());
                        if (_odtValidacoes.Rows[0]["Mensagem_13"].ToString() != "") Grava_Ocorrencia(dr["linha"].ToString(), tabParam, _odtValidacoes.Rows[0]["Mensagem_13"].ToString());
                        if (_odtValidacoes.Rows[0]["Mensagem_14"].ToString() != "") Grava_Ocorrencia(dr["linha"].ToString(), tabParam, _odtValidacoes.Rows[0]["Mensagem_14"].ToString());
                        if (_odtValidacoes.Rows[0]["Mensagem_15"].ToString() != "") Grava_Ocorrencia(dr["linha"].ToString(), tabParam, _odtValidacoes.Rows[0]["Mensagem_15"].ToString());
                        if (_odtValidacoes.Rows[0]["Mensagem_16"].ToString() != "") Grava_Ocorrencia(dr["linha"].ToString(), tabParam, _odtValidacoes.Rows[0]["Mensagem_16"].ToString());
                        if (_odtValidacoes.Rows[0]["Mensagem_17"].ToString() != "") Grava_Ocorrencia(dr["linha"].ToString(), tabParam, _odtValidacoes.Rows[0]["Mensagem_17"].ToString());
                        if (_odtValidacoes.Rows[0]["Mensagem_18"].ToString() != "") Grava_Ocorrencia(dr["linha"].ToString(), tabParam, _odtValidacoes.Rows[0]["Mensagem_18"].ToString());
                    }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Runs CNDSP_PARAMETROS_PLANO_CAD_LISTA_VALIDACOES with the plan code, ten account numbers and
    /// a type. It both returns the filled table and stores it in _odtValidacoes. The order of the
    /// array must match the index used for each Value assignment below.
    /// </summary>
    public DataTable ListarParamatrosPlanosCad(int? Cod_Plano,int? devedores,int? conta_multa,int? descontos,int? conta_antecipa,
                                 int? encargos, int? rendimentos,int? conta_receb_processo, int? conta_multa_processo,
                                 int? conta_atual_monet_processo,int? conta_juros_processo,int? tipo)
    {

        System.Data.DataTable dt = new System.Data.DataTable();
        DALTelmerix.csDALTelmerix db = new DALTelmerix.csDALTelmerix();
        DbCommand dbCmd = db.Cria_Comando("CNDSP_PARAMETROS_PLANO_CAD_LISTA_VALIDACOES");
        dbCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] parametros = {
            db.Cria_Parametro("@P_CODIGO_PLANO"),
            db.Cria_Parametro("@P_CONTA_DEVEDORES"),
            db.Cria_Parametro("@P_CONTA_MULTA"),
            db.Cria_Parametro("@P_CONTA_DESCONTO"),
            db.Cria_Parametro("@P_CONTA_ANTECIPAD"),
            db.Cria_Parametro("@p_Conta_Encargos"),
            db.Cria_Parametro("@p_Conta_Rendimentos"),
            db.Cria_Parametro("@P_CTA_DEV_PC"),
            db.Cria_Parametro("@P_CTA_MTA_PC"),
            db.Cria_Parametro("@P_CONTA_CM"),
            db.Cria_Parametro("@P_CONTA_JUROS"),
            db.Cria_Parametro("@p_TIPO")
        };

        for (int i = 0; i < parametros.Length; i++)
        {
            // Marked nullable because each argument is an int? and may be null when the method is
            // called from outside this class.
            parametros[i].IsNullable = true;
        }
        parametros[0].Value = Cod_Plano;
        parametros[1].Value = devedores;
        parametros[2].Value = conta_multa;
        parametros[3].Value = descontos;
        parametros[4].Value = conta_antecipa;
        parametros[5].Value = encargos;
        parametros[6].Value = rendimentos;
        parametros[7].Value = conta_receb_processo;
        parametros[8].Value = conta_multa_processo;
        parametros[9].Value = conta_atual_monet_processo;
        parametros[10].Value = conta_juros_processo;
        parametros[11].Value = tipo;

        dbCmd.Parameters.AddRange(parametros);
        try
        {
            // ExecuteQuery fills dt through its ref argument; the shared field changes only when
            // the call returns without throwing.
            db.ExecuteQuery(ref dbCmd, ref dt);
           _odtValidacoes = dt;
           return dt;
        }
        catch (GoException e) { throw new GoException(e.Message); }
        catch (GoExceptionOperacional e) { throw new GoExceptionOperacional(e.Message); }
        catch (Exception e) { throw new Exception(e.Message); }
    }

    /// <summary>
    /// Checks Grau_1 rows for presence, sizes, the first-degree format and duplicates. A
    /// first-degree account must be a multiple of 1000 written exactly as its number: integer
    /// division rounds it down to thousands and the result is compared as text. Example: 3000 gives
    /// 3000 and passes; 3050 gives 3000 and is flagged; "03000" gives 3000, whose text differs from
    /// "03000", so it is flagged too.
    /// </summary>
    private void Verifica_Colunas_Grau1()
    {
        #region Planilhas
        if (_odsDados.Tables[tabGrau1] != null)
        {
            foreach (DataRow dr in _odsDados.Tables[tabGrau1].Rows)
            {
                int Num = 0;
                int numCta = 0;

                NulosBrancos(dr, "Nome_Previsao", tabGrau1, ce_Nome_Previsao_Nao_inf);
                NulosBrancos(dr, "Nome_Realizado", tabGrau1, ce_Nome_Realizado_Nao_inf);
                NulosBrancos(dr, "Conta_Grau_1", tabGrau1, ce_Cta_Contabil_G1_Nao_inf);
                NulosZeroNeg(dr, "CodigoPlano", tabGrau1, ce_Param_CodigoPlano_Invalida);

                TamColuna(dr, "CodigoPlano", 4, tabGrau1, ce_Param_CodigoPlano_Irregular);
                TamColuna(dr, "Conta_Grau_1", 5, tabGrau1, ce_Cta_Contabil_G1_Irregular);
                TamColuna(dr, "Nome_Previsao", 30, tabGrau1, ce_Previsao_Irregular);
                TamColuna(dr, "Nome_Realizado", 30, tabGrau1, ce_Realizado_Irregular);

                if (BaseUtility.SoNumeros(dr["Conta_Grau_1"].ToString()).Length == dr["Conta_Grau_1"].ToString().Trim().Length)
                {
                    numCta = (dr["Conta_Grau_1"].ToString() != "") ? Convert.ToInt32(dr["Conta_Grau_1"].ToString()) : 0;
                }
                Num = (numCta / 1000) * 1000;
                if (dr["Conta_Grau_1"].ToString() != Num.ToString())
                {
                    Grava_Ocorrencia(dr["linha"].ToString(), tabGrau1, ce_CodigoPlano_Grau1_PrimeroGrau_Invalida);
                }

                // A plan and first-degree account pair sent on several rows flags each of those
                // rows.
                if (_odsDados.Tables[tabGrau1].Select("CodigoPlano = '" + dr["CodigoPlano"].ToString() + "' and Conta_Grau_1 = '" + dr["Conta_Grau_1"].ToString() + "'").Length > 1)
                {
                    Grava_Ocorrencia(dr["linha"].ToString(), tabGrau1, ce_CodigoPlano_Grau1_Enviado);
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Checks each Grau_2 row: required columns and sizes, the second-degree account's range under
    /// its first-degree account, and collisions with the parameter account numbers. It also checks
    /// the account type and the relation of each subaccount to the subaccount 0 row of the same
    /// account.
    /// </summary>
    private void Verifica_Colunas_Grau2()
    {
        #region Planilhas
        if (_odsDados.Tables[tabGrau2] != null)
        {
            foreach (DataRow dr in _odsDados.Tables[tabGrau2].Rows)
            {
                int Num = 0;
                // Cta1 keeps the text "0" throughout; in the queries below it is the
                // SubConta_Grau_2 value that identifies the subaccount 0 row of the same account.
                string Cta1 = "0";
                int Num_Cta1 = 0; // conta grau 1
                int Num_Cta1_Maior = 0; // conta grau 1
                int Num_Cta1_Menor = 0; // conta grau 1
                int Num_Cta2 = 0; // conta grau 2
                int Num_SubCta2 = 0; // Subconta grau 

                NulosBrancos(dr, "SubConta_Grau_2", tabGrau2, ce_SubConta_Nao_inf);
                NulosBrancos(dr, "Nome_Previsao", tabGrau2, ce_Nome_Previsao_Nao_inf);
                NulosBrancos(dr, "Nome_Realizado", tabGrau2, ce_Nome_Realizado_Nao_inf);
                NulosBrancos(dr, "Tipo_Conta", tabGrau2, ce_Tipo_Conta_Nao_inf);
                NulosBrancos(dr, "Analit_Sint", tabGrau2, ce_Conta_Ana_Sin_Nao_inf);
                NulosBrancos(dr, "Conta_Grau_1", tabGrau2, ce_Cta_Contabil_G1_Nao_inf);
                NulosBrancos(dr, "Conta_Grau_2", tabGrau2, ce_Cta_Contabil_G2_Nao_inf);
                NulosZeroNeg(dr, "CodigoPlano", tabGrau2, ce_Param_CodigoPlano_Invalida);

                TamColuna(dr, "CodigoPlano", 4, tabGrau2, ce_Param_CodigoPlano_Irregular);
                TamColuna(dr, "Conta_Grau_1", 5, tabGrau2, ce_Cta_Contabil_G1_Irregular);
                TamColuna(dr, "Conta_Grau_2", 5, tabGrau2, ce_Cta_Contabil_G2_Irregular);
                TamColuna(dr, "SubConta_Grau_2", 2, tabGrau2, ce_Sub_Conta_Irregular);
                TamColuna(dr, "Nome_Previsao", 30, tabGrau2, ce_Previsao_Irregular);
                TamColuna(dr, "Nome_Realizado", 30, tabGrau2, ce_Realizado_Irregular);
                TamColuna(dr, "Tipo_Conta", 1, tabGrau2, ce_Tipo_Conta_Irregular);
                TamColuna(dr, "Analit_Sint", 1, tabGrau2, ce_Conta_Ana_Sin_Irregular);

                string Plano = dr["CodigoPlano"].ToString();
                string Cta_G1 = dr["Conta_Grau_1"].ToString();
                string Cta_G2 = dr["Conta_Grau_2"].ToString();
                string SubCta_G2 = dr["SubConta_Grau_2"].ToString();
                string Tipo_Conta = dr["Tipo_Conta"].ToString().ToUpper();

                // Same conversion rule as on the parameter sheet: a column whose text
                // BaseUtility.SoNumeros does not keep whole stays 0 for every check below.
                if (BaseUtility.SoNumeros(dr["SubConta_Grau_2"].ToString()).Length == dr["SubConta_Grau_2"].ToString().Trim().Length)
                {
                    Num_SubCta2 = (SubCta_G2 != "") ? Convert.ToInt32(SubCta_G2) : 0;
                }
                if (BaseUtility.SoNumeros(dr["Conta_Grau_1"].ToString()).Length == dr["Conta_Grau_1"].ToString().Trim().Length)
                {
                    Num_Cta1 = (Cta_G1 == "") ? 0 : Convert.ToInt32(Cta_G1);
                }
                if (BaseUtility.SoNumeros(dr["Conta_Grau_2"].ToString()).Length == dr["Conta_Grau_2"].ToString().Trim().Length)
                {
                    Num_Cta2 = (dr["Conta_Grau_2"].ToString() == "") ? 0 : Convert.ToInt32(dr["Conta_Grau_2"].ToString());
                    // The second-degree account must fall strictly inside its first-degree block.
                    // For Conta_Grau_1 3000 the allowed range is 3001 to 3999, so 3000 or 4000 is
                    // flagged. This range check runs only when Conta_Grau_2 was converted.
                    Num_Cta1_Maior = Convert.ToInt32(Num_Cta1) + 1;
                    Num_Cta1_Menor = Convert.ToInt32(Num_Cta1) + 999;
                    if (Num_Cta2 < Num_Cta1_Maior || Num_Cta2 > Num_Cta1_Menor)
                    {
                        Grava_Ocorrencia(dr["linha"].ToString(), tabGrau2, ce_Conta_Grau_2_Irregular);
                    }
                }

                // NumCG2 is the position of the second-degree account inside its block, e.g. 3005
                // - 3000 = 5. Each parameter account number of the same plan whose text equals
                // that value flags the row with ce_Grau2_Invalida, one occurrence per matching
                // column.
                int NumCG2 = Num_Cta2 - Num_Cta1;
                Num = (Num_Cta1 / 1000) * 1000;
                if (_odsDados.Tables[tabParam].Select("CodigoPlano = '" + Plano + "' and Nro_Cota_Aberto = '" + NumCG2.ToString() + "'").Length != 0)
                {
                    Grava_Ocorrencia(dr["linha"].ToString(), tabGrau2, ce_Grau2_Invalida);
                }
                if (_odsDados.Tables[tabParam].Select("CodigoPlano = '" + Plano + "' and Nro_Cota_Multa = '" + NumCG2.ToString() + "'").Length != 0)
                {
                    Grava_Ocorrencia(dr["linha"].ToString(), tabGrau2, ce_Grau2_Invalida);
                }
                if (_odsDados.Tables[tabParam].Select("CodigoPlano = '" + Plano + "' and Nro_Cota_Desconto = '" + NumCG2.ToString() + "'").Length != 0)
                {
                    Grava_Ocorrencia(dr["linha"].ToString(), tabGrau2, ce_Grau2_Invalida);
                }
                if (_odsDados.Tables[tabParam].Select("CodigoPlano = '" + Plano + "' and Nro_Cota_Antecipacoes = '" + NumCG2.ToString() + "'").Length != 0)
                {
                    Grava_Ocorrencia(dr["linha"].ToString(), tabGrau2, ce_Grau2_Invalida);
                }
                if (_odsDados.Tables[tabParam].Select("CodigoPlano = '" + Plano + "' and Nro_Cota_Encargos = '" + NumCG2.ToString() + "'").Length != 0)
                {
                    Grava_Ocorrencia(dr["linha"].ToString(), tabGrau2, ce_Grau2_Invalida);
                }
                if (_odsDados.Tables[tabParam].Select("CodigoPlano = '" + Plano + "' and Nro_Cota_Rendimentos = '" + NumCG2.ToString() + "'").Length != 0)
                {
                    Grava_Ocorrencia(dr["linha"].ToString(), tabGrau2, ce_Grau2_Invalida);
                }
                if (_odsDados.Tables[tabParam].Select("CodigoPlano = '" + Plano + "' and Nro_Multa_Processo = '" + NumCG2.ToString() + "'").Length != 0)
                {
                    Grava_Ocorrencia(dr["linha"].ToString(), tabGrau2, ce_Grau2_Invalida);
                }
                if (_odsDados.Tables[tabParam].Select("CodigoPlano = '" + Plano + "' and Nro_Atm_Cota_Processo = '" + NumCG2.ToString() + "'").Length != 0)
                {
                    Grava_Ocorrencia(dr["linha"].ToString(), tabGrau2, ce_Grau2_Invalida);
                }
                if (_odsDados.Tables[tabParam].Select("CodigoPlano = '" + Plano + "' and Nro_Juros_Cota_Processo = '" + NumCG2.ToString() + "'").Length != 0)
                {
                    Grava_Ocorrencia(dr["linha"].ToString(), tabGrau2, ce_Grau2_Invalida);
                }
                if (_odsDados.Tables[tabParam].Select("CodigoPlano = '" + Plano + "' and Nro_Cotas_Receb_Processo = '" + NumCG2.ToString() + "'").Length != 0)
                {
                    Grava_Ocorrencia(dr["linha"].ToString(), tabGrau2, ce_Grau2_Invalida);
                }
                // Same thousands rule as on Grau_1, applied to the first-degree account repeated
                // on this row.
                if (Cta_G1 != Num.ToString())
                {
                    Grava_Ocorrencia(dr["linha"].ToString(), tabGrau2, ce_CodigoPlano_Grau1_PrimeroGrau_Invalida);
                }
                // Catches a second-degree account at or below its first-degree account. The value
                // 0, left when Conta_Grau_2 did not convert, is excluded here.
                if (Num_Cta2 <= Num_Cta1 && Num_Cta2 != 0)
                {
                    Grava_Ocorrencia(dr["linha"].ToString(), tabGrau2, ce_CodigoPlano_Grau1_SegundoGrau_Invalida);
                }
                // Between them, this check and the next flag any non-empty type other than D, R or
                // T, whatever the subaccount; an empty type was already reported by NulosBrancos.
                if (Num_SubCta2 == 0 && Tipo_Conta != "" && Tipo_Conta != "D" && Tipo_Conta != "R" && Tipo_Conta != "T")
                {
                    Grava_Ocorrencia(dr["linha"].ToString(), tabGrau2, ce_Param_2_Grau_TipoConta_Invalida1);
                }
                if (Num_SubCta2 != 0 && Tipo_Conta != "" && Tipo_Conta != "D" && Tipo_Conta != "R" && Tipo_Conta != "T")
                {
                    Grava_Ocorrencia(dr["linha"].ToString(), tabGrau2, ce_Param_2_Grau_TipoConta_Invalida1);
                }
                // For subaccounts above 0, the subaccount 0 row of the same plan and accounts must
                // carry the same type. Example: subaccount 0 of 3005 typed D and subaccount 1
                // typed R flags the subaccount 1 row. This row's type is upper-cased, but the
                // stored type is compared as sent.
                if (Num_SubCta2 > 0 && _odsDados.Tables[tabGrau2].Select("CodigoPlano = '" + Plano + "' and Conta_Grau_1 = '" + Cta_G1 + "'and Conta_Grau_2 = '" + Cta_G2 + "' and SubConta_Grau_2 = '" + Cta1 + "' and Tipo_Conta <> '" + Tipo_Conta + "'  ").Length != 0)
                {
                    Grava_Ocorrencia(dr["linha"].ToString(), tabGrau2, ce_Param_2_Grau_TipoConta_Invalida2);
                }

                // A plan, first-degree account, second-degree account and subaccount sent more
                // than once flags every copy.
                if (_odsDados.Tables[tabGrau2].Select("CodigoPlano = '" + Plano + "' and Conta_Grau_1 = '" + Cta_G1 + "' and Conta_Grau_2 = '" + Cta_G2 + "' and SubConta_Grau_2 = '" + SubCta_G2 + "'").Length > 1)
                {
                    Grava_Ocorrencia(dr["linha"].ToString(), tabGrau2, ce_CodigoPlano_Grau2_Enviado);
                }

                // Every row needs a subaccount 0 row for its account. A row whose subaccount is
                // "0" finds itself and passes, so this flags higher subaccounts whose 0 row is
                // absent.
                if (_odsDados.Tables[tabGrau2].Select("CodigoPlano = '" + Plano + "' and Conta_Grau_1 = '" + Cta_G1 + "' and Conta_Grau_2 = '" + Cta_G2 + "' and SubConta_Grau_2 = '" + Cta1 + "'").Length == 0)
                {
                    Grava_Ocorrencia(dr["linha"].ToString(), tabGrau2, ce_Param_Grau2_Nao_inf);
                }

                // Flags the row when more than one row of the same plan uses this row's
                // first-degree code as their second-degree code.
                if (_odsDados.Tables[tabGrau2].Select("CodigoPlano = '" + Plano + "' and Conta_Grau_2 = '" + Cta_G1 + "'").Length > 1)
                {
                    Grava_Ocorrencia(dr["linha"].ToString(), tabGrau2, "O código da conta segundo grau não pode ser igual ao código da conta de primeiro grau");
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Checks plan codes on all three sheets. Parameter codes must be whole numbers from 1 to 9999
    /// and not yet present in cndprpla. Grau_1 codes must appear in Parâmetros, and Grau_2 codes in
    /// both Parâmetros and Grau_1. A non-integer parameter code sets PlanoP and a non-integer
    /// Grau_1 code sets Plano1, switching off the cross-sheet lookups against that sheet so only
    /// the bad code itself is reported.
    /// </summary>
    private bool Verifica_Parametros()
    {
        string plano_lin_ant = string.Empty;
        int plano = 0;
        string PlanoP = string.Empty;
        string Plano1 = string.Empty;
        #region Planilhas
        try
        {
            if (_Importa_Cadastro)
            {
                if (_odsDados.Tables[tabParam] != null)
                {

                    foreach (DataRow drRefer in _odsDados.Tables[tabParam].Rows)
                    {
                        // A blank code already became "0" and so lands in the below-1 branch; text
                        // such as "A1" fails TryParse and is reported by the else branch.
                        if (int.TryParse(drRefer["CodigoPlano"].ToString(), out plano))
                        {
                            // TESTA SE É MENOR QUE UM OU MAIOR QUE 9999
                            if (plano < 1 || plano > 9999 )
                            {
                                Grava_Ocorrencia(drRefer["linha"].ToString(), tabParam, ce_Param_CodigoPlano_Invalida);
                            }
                            else
                            {
                                // Codigo_Existe appends the parameter name to this text, so it
                                // must end exactly where the value belongs.
                                string potential_querie = "Select codigo_plano from cndprpla where codigo_plano =  ";
                                if (Codigo_Existe(potential_querie, plano.ToString()))
                                {
                                    Grava_Ocorrencia(drRefer["linha"].ToString(), tabParam, ce_CodigoPlano_Utilizado);
                                }
                            }
                        }
                        else { Grava_Ocorrencia(drRefer["linha"].ToString(), tabParam, ce_Param_CodigoPlano_Invalida); PlanoP = "Inválido"; }
                    }
                }
                if (_odsDados.Tables[tabGrau1] != null)
                {
                    plano = 0;
                    plano_lin_ant = string.Empty;
                    foreach (DataRow drRefer in _odsDados.Tables[tabGrau1].Rows)
                    {
                        if (int.TryParse(drRefer["CodigoPlano"].ToString(), out plano))
                        {
                            // Only the first row of each run of equal consecutive codes is
                            // checked. Codes 10, 10, 20 cause lookups on the first and third rows,
                            // and an unknown code is reported once per run, on its first line. A
                            // code that reappears after another code is checked again.
                            if (drRefer["CodigoPlano"].ToString() != plano_lin_ant)
                            {
                                plano_lin_ant = drRefer["CodigoPlano"].ToString();
                                int cod_plano = plano_lin_ant != "" ? Convert.ToInt32(plano_lin_ant) : 0;
                                // cod_plano is 0 both for a code typed as 0 and for a blank that
                                // EliminaNulos replaced.
                                if (cod_plano == 0)
                                {
                                    Grava_Ocorrencia(drRefer["linha"].ToString(), tabGrau1, ce_Param_CodigoPlano_Invalida);
                                }
                                else if (_odsDados.Tables[tabParam] != null && PlanoP == "")
                                    if (_odsDados.Tables[tabParam].Select("CodigoPlano = " + plano_lin_ant).Length == 0)
                                    {
                                        Grava_Ocorrencia(drRefer["linha"].ToString(), tabGrau1, String.Format(ce_CodigoPlano_Grau1_Nao_Enviado, drRefer["CodigoPlano"].ToString()));
                                    }
                            }
                        }
                        else { Grava_Ocorrencia(drRefer["linha"].ToString(), tabGrau1, ce_Param_CodigoPlano_Invalida); Plano1 = "Inválido"; }
                    }
                }
                if (_odsDados.Tables[tabGrau2] != null)
                {
                    plano = 0;
                    plano_lin_ant = string.Empty;
                    foreach (DataRow drRefer in _odsDados.Tables[tabGrau2].Rows)
                    {
                        if (int.TryParse(drRefer["CodigoPlano"].ToString(), out plano))
                        {
                            if (drRefer["CodigoPlano"].ToString() != plano_lin_ant)
                            {
                                plano_lin_ant = drRefer["CodigoPlano"].ToString();
                                int cod_plano = plano_lin_ant != "" ? Convert.ToInt32(plano_lin_ant) : 0;
                                if (cod_plano == 0)
                                {
                                    Grava_Ocorrencia(drRefer["linha"].ToString(), tabGrau2, ce_Param_CodigoPlano_Invalida);
                                }
                                else if (_odsDados.Tables[tabParam] != null && PlanoP == "")
                                if (_odsDados.Tables[tabParam].Select("CodigoPlano = " + plano_lin_ant).Length == 0)
                                {
                                    Grava_Ocorrencia(drRefer["linha"].ToString(), tabGrau2, String.Format(ce_CodigoPlano_Grau2_Nao_Enviado, drRefer["CodigoPlano"].ToString()));
                                }
                                // Grau_2 plans must also be present in Grau_1; both missing cases
                                // use the same message text, filled with the plan code.
                                if (_odsDados.Tables[tabGrau1] != null && Plano1 == "")
                                if (_odsDados.Tables[tabGrau1].Select("CodigoPlano = " + plano_lin_ant).Length == 0)
                                {
                                    Grava_Ocorrencia(drRefer["linha"].ToString(), tabGrau2, String.Format(ce_CodigoPlano_Grau2_Nao_Enviado, drRefer["CodigoPlano"].ToString()));
                                }
                            }
                        }
                        else { Grava_Ocorrencia(drRefer["linha"].ToString(), tabGrau2, ce_Param_CodigoPlano_Invalida); }
                    }
                }
            }
            plano_lin_ant = string.Empty;
            PlanoP = string.Empty;
            Plano1 = string.Empty;

            return Dados_Corretos();
        }
        catch (GoExceptionOperacional e) { throw new GoExceptionOperacional(e.Message); }
        catch (Exception e) { throw new Exception(e.Message); }
        #endregion
    }

    /// <summary>
    /// Checks first-degree account codes on Grau_1, then that each first-degree account referenced
    /// by Grau_2 exists in Grau_1 for the same plan. Codes shorter than 4 characters or not whole
    /// numbers are flagged, e.g. "300" or "3A00". "3000" passes here, and its thousands format is
    /// left to Verifica_Colunas_Grau1.
    /// </summary>
    private bool Verifica_Grau1()
    {
        string grau1_lin_ant = string.Empty;
        int gr1 = 0;
        string numPlano = string.Empty;

        #region Planilhas
        try
        {
            if (_Importa_Cadastro)
            {
                foreach (DataRow drRefer in _odsDados.Tables[tabGrau1].Rows)
                {

                    if (int.TryParse(drRefer["Conta_Grau_1"].ToString(), out gr1))
                    {
                        grau1_lin_ant = drRefer["Conta_Grau_1"].ToString();
                            if (_odsDados.Tables[tabGrau1] != null && grau1_lin_ant.Length < 4 && !(string.IsNullOrEmpty(grau1_lin_ant)))
                            {
                                Grava_Ocorrencia(drRefer["linha"].ToString(), tabGrau1, string.Format(ce_Cta_Contabil_G1_Invalida, grau1_lin_ant));
                            }
                    }
                    else { Grava_Ocorrencia(drRefer["linha"].ToString(), tabGrau1, string.Format(ce_Cta_Contabil_G1_Invalida, grau1_lin_ant)); numPlano = "Inaválida"; }
                }
                foreach (DataRow drRefer in _odsDados.Tables[tabGrau2].Rows)
                {
                    grau1_lin_ant = drRefer["Conta_Grau_1"].ToString();
                    // Only numeric codes longer than 3 characters are looked up. Shorter or
                    // non-numeric ones are reported by Verifica_Grau2.
                    if (drRefer["CodigoPlano"].ToString() != grau1_lin_ant && grau1_lin_ant.Length > 3 && int.TryParse(grau1_lin_ant, out gr1))
                    {
                        grau1_lin_ant = drRefer["Conta_Grau_1"].ToString();
                        if (_odsDados.Tables[tabGrau1] != null && numPlano == "")
                        {
                            // An empty result means the plan and first-degree account pair of this
                            // Grau_2 row was not sent in Grau_1; the message names the account.
                            if (_odsDados.Tables[tabGrau1].Select(string.Format("CodigoPlano = " + drRefer["CodigoPlano"].ToString() + " and Conta_Grau_1 = {0}", grau1_lin_ant)).Length == 0)
                            {
                                Grava_Ocorrencia(drRefer["linha"].ToString(), tabGrau2, string.Format(ce_Cta_Contabil_G1_Nao_Enviado, grau1_lin_ant));
                            }
                        }
                    }
                }
            }
            return Dados_Corretos();
        }
        catch (GoExceptionOperacional e) { throw new GoExceptionOperacional(e.Message); }
        catch (Exception e) { throw new Exception(e.Message); }
        #endregion
    }

    /// <summary>
    /// Flags Grau_2 rows whose first- or second-degree account is not a whole number or is a number
    /// shorter than 4 characters, so a row can receive one message per column. Blank cells, which
    /// EliminaNulos left as "", fail TryParse and are reported by the else branches.
    /// </summary>
    private bool Verifica_Grau2()
    {
        string Linha_anterior_grau1 = string.Empty;
        string Linha_anterior_grau2 = string.Empty;
        int gr1 = 0;
        int gr2 = 0;
        #region Planilhas
        try
        {
            if (_Importa_Cadastro)
            {
                foreach (DataRow drRefer in _odsDados.Tables[tabGrau2].Rows)
                {
                    if (int.TryParse(drRefer["Conta_Grau_1"].ToString(), out gr1))
                    {
                        Linha_anterior_grau1 = drRefer["Conta_Grau_1"].ToString();
                        if (Linha_anterior_grau1.Length < 4 && !(string.IsNullOrEmpty(Linha_anterior_grau1)))
                        {
                            Grava_Ocorrencia(drRefer["linha"].ToString(), tabGrau2, string.Format(ce_Cta_Contabil_G1_Invalida, Linha_anterior_grau1));
                        }
                    }
                    else { Grava_Ocorrencia(drRefer["linha"].ToString(), tabGrau2, string.Format(ce_Cta_Contabil_G1_Invalida, Linha_anterior_grau1)); }

                    if (int.TryParse(drRefer["Conta_Grau_2"].ToString(), out gr2))
                    {
                        Linha_anterior_grau2 = drRefer["Conta_Grau_2"].ToString();

                        if (Linha_anterior_grau2.Length < 4 && !(string.IsNullOrEmpty(Linha_anterior_grau2)))
                        {
                            Grava_Ocorrencia(drRefer["linha"].ToString(), tabGrau2, string.Format(ce_Cta_Contabil_G2_Invalida, Linha_anterior_grau1));
                        }
                    }
                    else { Grava_Ocorrencia(drRefer["linha"].ToString(), tabGrau2, string.Format(ce_Cta_Contabil_G2_Invalida, Linha_anterior_grau1)); }
                }
            }
            return Dados_Corretos();
        }
        catch (GoExceptionOperacional e) { throw new GoExceptionOperacional(e.Message); }
        catch (Exception e) { throw new Exception(e.Message); }
        #endregion
    }

    /// <summary>
    /// Reports the row when the cell is empty or holds spaces only; used for names and other
    /// required text columns.
    /// </summary>
    private void NulosBrancos(DataRow row, string col, string tabela, string ocorrencia)
    {
        if (string.IsNullOrWhiteSpace(row[col].ToString()))
        {
            Grava_Ocorrencia(row["linha"].ToString(), tabela, ocorrencia);
        }
    }
    /// <summary>
    /// Reports the row when the cell is blank, when BaseUtility.SoNumeros does not keep its whole
    /// trimmed text, or when its value is below 1. The tests short-circuit, so Convert.ToDecimal
    /// only runs on text that passed the first two. Example: "0" is reported by the last test.
    /// </summary>
    private void NulosZeroNeg(DataRow row, string col, string tabela, string ocorrencia)
    {
        if ((string.IsNullOrWhiteSpace(row[col].ToString()) || BaseUtility.SoNumeros(row[col].ToString()).Length != row[col].ToString().Trim().Length || Convert.ToDecimal(row[col]) < 1))
        {
            Grava_Ocorrencia(row["linha"].ToString(), tabela, ocorrencia);
        }
    }
    private void Negativos(DataRow row, string col, string tabela, string ocorrencia)
    {
        if (BaseUtility.SoNumeros(row[col].ToString()).Length != row[col].ToString().Trim().Length || Convert.ToDecimal(row[col]) < 0)
        {
            Grava_Ocorrencia(row["linha"].ToString(), tabela, ocorrencia);
        }
    }
    /// <summary>
    /// Reports the row when the trimmed text is longer than tam, e.g. "12345" against tam 4; a
    /// value exactly tam long passes.
    /// </summary>
    private void TamColuna(DataRow row, string col, int tam, string tabela, string ocorrencia)
    {
        if (row[col].ToString().Trim().Length > tam)
        {
            Grava_Ocorrencia(row["linha"].ToString(), tabela, ocorrencia);
        }
    }

    private void Pesquisa_Codigo(string tabela, string coluna, string querie, string ocorrencia, string ocor_zero)
    {
        Pesquisa_Codigo(tabela, coluna, querie, ocorrencia, ocor_zero, true);
    }
    private void Pesquisa_Codigo(string tabela, string coluna, string querie, string ocorrencia, string ocor_zero, bool obrigatorio)
    {
        try
        {
            int codigo;

            foreach (DataRow dr in _odsDados.Tables[tabela].Rows)
            {
                codigo = 0;
                int.TryParse(dr[coluna].ToString(), out codigo);

                if (codigo != 0 && !Codigo_Existe(querie, codigo.ToString()))
                {
                    Grava_Ocorrencia(dr["linha"].ToString(), tabela, ocorrencia);
                }
            }
        }
        catch (GoExceptionOperacional e) { throw new GoExceptionOperacional(e.Message); }
        catch (Exception e) { throw new Exception(e.Message); }
    }

    private bool Codigo_Existe(string querie, string codigo)
    {
        querie += "@p_codigo";

        DALTelmerix.csDALTelmerix db = new DALTelmerix.csDALTelmerix();

        DbCommand dbCmd = db.Cria_Comando(querie);
        dbCmd.CommandType = CommandType.Text;

        dbCmd.Parameters.Add(db.Cria_Parametro("@p_codigo", codigo));
        try
        {
            string result = string.Empty;
            db.ExecuteQuery(ref dbCmd, ref result);

            if (string.IsNullOrWhiteSpace(result) || result == "0") return false;

            return true;
        }
        catch (Exception e)
        {
            throw new Exception(e.Message.ToString());
        }
        finally
        {
            dbCmd.Dispose();
            db = null;
        }
    }
    #endregion

    /// <summary>
    /// True while no occurrence has been recorded in the whole run, across all sheets. It reads
    /// _odtOcorr, so it is only valid after CriaDataSet_Ocorrencias.
    /// </summary>
    private bool Dados_Corretos()
    {
        return (_odtOcorr.Rows.Count == 0);
    }

    #region DataSet_Ocorrencia
    /// <summary>
    /// Builds the result DataSet: Ocorrencias for messages, Logo for the images read by
    /// Carrega_Logo, and Resumo for the imported counts. ImprimirOcorrencias finds the messages by
    /// the name Ocorrencias, so the table names must stay as they are.
    /// </summary>
    private void CriaDataSet_Ocorrencias()
    {
        _odsOcorr = new DataSet();

        _odtOcorr = new DataTable("Ocorrencias");
        // cod_plan receives the sheet number from Grava_Ocorrencia (0, 1 or 2), not a plan code.
        _odtOcorr.Columns.Add(new DataColumn("cod_plan", typeof(int)));
        _odtOcorr.Columns.Add(new DataColumn("planilha", typeof(string)));
        _odtOcorr.Columns.Add(new DataColumn("linha", typeof(int)));
        _odtOcorr.Columns.Add(new DataColumn("Ocorrencia", typeof(string)));
        _odsOcorr.Tables.Add(_odtOcorr);

        _odtLogo = new DataTable("Logo");
        _odtLogo.Columns.Add("codigo_logo", typeof(int));
        _odtLogo.Columns.Add("logo", typeof(byte[]));
        _odtLogo.Columns.Add("posicaologo", typeof(int));
        _odtLogo.Columns.Add("logorodape", typeof(byte[]));
        _odtLogo.Columns.Add("temrodape", typeof(Boolean));
        _odsOcorr.Tables.Add(_odtLogo);

        _odtResumo = new DataTable("Resumo");
        _odtResumo.Columns.Add("qtde_Param", typeof(int));
        _odtResumo.Columns.Add("qtde_grau1", typeof(int));
        _odtResumo.Columns.Add("qtde_grau2", typeof(int)); 
        _odsOcorr.Tables.Add(_odtResumo);

        Carrega_Logo();
    }

    /// <summary>
    /// Maps the sheet to its number and to its label in the report: Parâmetros keeps its name, and
    /// the others become "Conta Grau 1" and "Conta Grau 2". Example: line "7" on Grau_2 is stored
    /// as 2, "Conta Grau 2", 7 and the message. A planilha that is none of the three constants adds
    /// no row, and linha must convert to an int.
    /// </summary>
    private void Grava_Ocorrencia(string linha, string planilha, string ocorrencia)
    {
        int Num_Planilha = 0;
        if (planilha == tabParam) Num_Planilha = 0;
        else if(planilha == tabGrau1) Num_Planilha =1;
        else if(planilha == tabGrau2) Num_Planilha = 2;
        

        if (planilha == tabParam) _odtOcorr.Rows.Add(Num_Planilha, tabParam, Convert.ToInt32(linha), ocorrencia);
        else if(planilha == tabGrau1) _odtOcorr.Rows.Add(Num_Planilha, "Conta Grau 1", Convert.ToInt32(linha), ocorrencia);
        else if(planilha == tabGrau2) _odtOcorr.Rows.Add(Num_Planilha, "Conta Grau 2", Convert.ToInt32(linha), ocorrencia);
    }

    /// <summary>
    /// Reads the LOGO1, LOGORODAPE and LOGOPOSICAO system parameters into one Logo row. The list is
    /// scanned in steps of four from index 1. The item at i names the parameter, i + 1 holds the
    /// text used for the position, and i + 2 holds the image bytes, so names sit at 1, 5, 9. A
    /// footer image also sets temrodape to true.
    /// </summary>
    private void Carrega_Logo()
    {
        ParamSistema objParam = new ParamSistema();
        ArrayList objParametros = null;

        try
        {
            int CodLogo = 0;

            int PosLogo = 0;
            bool TemLogorodape = false;
            byte[] vArqLogo = null;
            byte[] vArqLogoRodape = null;
            objParametros = objParam.ListaParametros(0, "'LOGO1','LOGORODAPE','LOGOPOSICAO'");
            // With fewer than two items no Logo row is added, and the Logo table stays empty.
            if (objParametros.Count >= 2)
            {
                for (int i = 1; i < objParametros.Count; i = i + 4)
                {
                    if (objParametros[i].ToString() == "LOGO1")
                    {
                        if (!string.IsNullOrWhiteSpace(objParametros[i + 2].ToString()))
                        {
                            vArqLogo = (byte[])objParametros[i + 2];
                        }

                    }
                    else if (objParametros[i].ToString() == "LOGORODAPE")
                    {
                        if (!string.IsNullOrWhiteSpace(objParametros[i + 2].ToString()))
                        {
                            vArqLogoRodape = (byte[])objParametros[i + 2];
                            TemLogorodape = true;
                        }
                    }
                    else if (objParametros[i].ToString() == "LOGOPOSICAO")
                    {
                        if (!string.IsNullOrWhiteSpace(objParametros[i + 1].ToString()))
                        {
                            PosLogo = Convert.ToInt32(objParametros[i + 1]);
                        }
                    }

                }
                // CodLogo stays 0. Images, position and footer flag keep null, null, 0 and false
                // when their parameter was absent or blank.
                _odtLogo.Rows.Add(CodLogo, vArqLogo, PosLogo, vArqLogoRodape, TemLogorodape);
            }
            return;
        }
        catch (GoException e) { throw new GoException(e.Message); }
        catch (GoExceptionOperacional e) { throw new GoExceptionOperacional(e.Message); }
        catch (Exception e) { throw new Exception(e.Message); }
        finally
        {
            objParam = null;
            objParametros = null;

        }
    }
    #endregion
    #endregion

    #region Importa_Dados
    /// <summary>
    /// Runs the inserts in the order plans, first-degree accounts, second-degree accounts, each
    /// writer opening and closing its own connection. Resumo receives the three row counts only
    /// once all three returned without throwing, and AcceptChanges then marks the workbook rows
    /// unchanged.
    /// </summary>
    private void Importa_Dados()
    {
        try
        {
            _scripts = new StringBuilder();
            _scripts.AppendLine("Set dateformat dmy");

            if (_Importa_Cadastro)
            {
                    ExecutaParametros();
                    ExecutaGrau1();
                    ExecutaGrau2();
                    _odtResumo.Rows.Add(_odsDados.Tables[tabParam].Rows.Count,
                                        _odsDados.Tables[tabGrau1].Rows.Count,
                                        _odsDados.Tables[tabGrau2].Rows.Count);
            }
            _odsDados.AcceptChanges();
        }
        catch (Exception e) { throw new Exception(e.Message.ToString()); }
    }

    /// <summary>
    /// Altera os dados na tabela de parametros
    /// </summary>
    public void ExecutaParametros()
    {
        // Inserts each parameter row with operation "I" through CNDSP_PARAMETROS_PLANO_OPERACAO.
        // One command and one parameter array are reused, their values reassigned before each
        // execution. The connection is closed in finally whether or not a row fails.
        if (_odsDados.Tables[tabParam].Rows.Count > 0)
        {
            DALTelmerix.csDALTelmerix db = new DALTelmerix.csDALTelmerix(_string_Conexao, "System.Data.SqlClient", true);
            int CodigoPlano = 0; string NomePlano = string.Empty; int Nro_Cota_Aberto = 0; string Nome_Cota_Aberto = string.Empty; 
            int Nro_Cota_Multa = 0; int? Nro_Cota_Antecipacoes = null; int? Nro_Cota_Desconto = null;
            string Nome_Cota_Desconto = string.Empty; int? Nro_Cotas_Receb_Processo = null; int? Nro_Multa_Processo = null;
            int? Nro_Atm_Cota_Processo = null; int? Nro_Juros_Cota_Processo = null;
            string Nome_Cota_Multa = string.Empty; string Nome_Cota_Antecipacoes = string.Empty; string Nome_Cotas_Receb_Processo = string.Empty; string Nome_Multa_Processo = string.Empty;
             string Nome_Atm_Cota_Processo = string.Empty; string Nome_Juros_Cota_Processo = string.Empty;
            string Srvproc_Hist = string.Empty;
            int? Conta_Encargos = null; int? Conta_Rendimentos = null; string Nome_Cota_Encargos = string.Empty; string Nome_Cota_Rendimentos = string.Empty;

            DbCommand dbCmd_update = db.Cria_Comando("CNDSP_PARAMETROS_PLANO_OPERACAO");

            dbCmd_update.CommandType = CommandType.StoredProcedure;
            DbParameter[] parametros =
            {
                db.Cria_Parametro("@p_TP"),
                db.Cria_Parametro("@P_CODIGO_PLANO"),
                db.Cria_Parametro("@P_NOME_PLANO"),
                db.Cria_Parametro("@P_CONTA_DEVEDORES"),
                db.Cria_Parametro("@P_CONTA_MULTA"),
                db.Cria_Parametro("@P_CONTA_ANTECIPAD"),
                db.Cria_Parametro("@P_CONTA_DESCONTO"),
                db.Cria_Parametro("@P_CTA_DEV_PC"),
                db.Cria_Parametro("@P_CTA_MTA_PC"),
                db.Cria_Parametro("@P_CONTA_CM"),
                db.Cria_Parametro("@P_CONTA_JUROS"),
                db.Cria_Parametro("@P_DESC_DEVEDORES"),
                db.Cria_Parametro("@P_DESC_MULTA"),
                db.Cria_Parametro("@P_DESC_ANTECIPAD"),
                db.Cria_Parametro("@P_DESC_CONTA"),
                db.Cria_Parametro("@P_DESC_DEV_PC"),
                db.Cria_Parametro("@P_DESC_MTA_PC"),
                db.Cria_Parametro("@P_DESC_CM"),
                db.Cria_Parametro("@P_DESC_JUROS"),
                db.Cria_Parametro("@P_CONTA_ACORDO"),
                db.Cria_Parametro("@P_CTA_ACORDO_QUIT"),
                db.Cria_Parametro("@P_SRVPROC_CTA"),
                db.Cria_Parametro("@P_SRVPROC_HIST"),
                db.Cria_Parametro("@p_Conta_Encargos"),
                db.Cria_Parametro("@p_Conta_Rendimentos"),
                db.Cria_Parametro("@p_Desc_Encargos"),
                db.Cria_Parametro("@p_Desc_Rendimentos")
            };
            dbCmd_update.Parameters.AddRange(parametros);
            try
            {
                foreach (DataRow dr in _odsDados.Tables[tabParam].Rows)
                {
                    Conta_Encargos = null;
                    Conta_Rendimentos = null;

                    // An encargos or rendimentos number of 0, which is also what a blank cell
                    // became in EliminaNulos, is sent as null; any other number is sent as given.
                    if (Convert.ToInt32(dr["Nro_Cota_Encargos"].ToString()) != 0)
                        Conta_Encargos = Convert.ToInt32(dr["Nro_Cota_Encargos"].ToString());

                    if (Convert.ToInt32(dr["Nro_Cota_Rendimentos"].ToString()) != 0)
                        Conta_Rendimentos = Convert.ToInt32(dr["Nro_Cota_Rendimentos"].ToString());

                    CodigoPlano = Convert.ToInt32(dr["CodigoPlano"].ToString());
                    NomePlano = dr["NomePlano"].ToString();
                    Nro_Cota_Aberto = Convert.ToInt32(dr["Nro_Cota_Aberto"].ToString()); // Nro_Cota_Aberto é Conta_Devedores no banco
                    Nome_Cota_Aberto = dr["Nome_Cota_Aberto"].ToString();                // Nome_Cota_Aberto é Desc_Devedores no banco
                    Nro_Cota_Multa = Convert.ToInt32(dr["Nro_Cota_Multa"].ToString());
                    Nro_Cota_Antecipacoes = Convert.ToInt32(dr["Nro_Cota_Antecipacoes"].ToString());
                    Nro_Cota_Desconto = Convert.ToInt32(dr["Nro_Cota_Desconto"].ToString());
                    Nome_Cota_Desconto = dr["Nome_Cota_Desconto"].ToString();
                    Nro_Cotas_Receb_Processo = Convert.ToInt32(dr["Nro_Cotas_Receb_Processo"].ToString());
                    Nro_Multa_Processo = Convert.ToInt32(dr["Nro_Multa_Processo"].ToString());
                    Nro_Atm_Cota_Processo = Convert.ToInt32(dr["Nro_Atm_Cota_Processo"].ToString());
                    Nro_Juros_Cota_Processo = Convert.ToInt32(dr["Nro_Juros_Cota_Processo"].ToString());
                    Nome_Cota_Multa = dr["Nome_Cota_Multa"].ToString();
                    Nome_Cota_Antecipacoes = dr["Nome_Cota_Antecipacoes"].ToString();
                    Nome_Cotas_Receb_Processo = dr["Nome_Cotas_Receb_Processo"].ToString();
                    Nome_Multa_Processo = dr["Nome_Multa_Processo"].ToString();
                    Nome_Atm_Cota_Processo = dr["Nome_Atm_Cota_Processo"].ToString();
                    Nome_Juros_Cota_Processo = dr["Nome_Juros_Cota_Processo"].ToString();
                    Nome_Cota_Encargos = dr["Nome_Cota_Encargos"].ToString();
                    Nome_Cota_Rendimentos = dr["Nome_Cota_Rendimentos"].ToString();

                    for (int i = 0; i < parametros.Length; i++)                                       // torna o parametro nullable
                    {
                        parametros[i].IsNullable = true;
                    }
                    parametros[0].Value = "I";
                    parametros[1].Value = CodigoPlano;
                    parametros[2].Value = NomePlano;
                    parametros[3].Value = Nro_Cota_Aberto;
                    parametros[4].Value = Nro_Cota_Multa;
                    parametros[5].Value = Nro_Cota_Antecipacoes;
                    parametros[6].Value = Nro_Cota_Desconto;
                    parametros[7].Value = Nro_Cotas_Receb_Processo;
                    parametros[8].Value = Nro_Multa_Processo;
                    parametros[9].Value = Nro_Atm_Cota_Processo;
                    parametros[10].Value = Nro_Juros_Cota_Processo;
                    parametros[11].Value = Nome_Cota_Aberto;
                    parametros[12].Value = Nome_Cota_Multa;
                    parametros[13].Value = Nome_Cota_Antecipacoes;
                    parametros[14].Value = Nome_Cota_Desconto;
                    parametros[15].Value = Nome_Cotas_Receb_Processo;
                    parametros[16].Value = Nome_Multa_Processo;
                    parametros[17].Value = Nome_Atm_Cota_Processo;
                    parametros[18].Value = Nome_Juros_Cota_Processo;
                    // The agreement account parameters and @P_SRVPROC_CTA are sent as null;
                    // @P_SRVPROC_HIST gets a value only when Srvproc_Hist is not empty.
                    parametros[19].Value = null;
                    parametros[20].Value = null;
                    parametros[21].Value = null;
                    if(Srvproc_Hist != "") parametros[22].Value = Srvproc_Hist;
                    parametros[23].Value = Conta_Encargos;
                    parametros[24].Value = Conta_Rendimentos;
                    parametros[25].Value = Nome_Cota_Encargos;
                    parametros[26].Value = Nome_Cota_Rendimentos;


                    // Executes once per row on the same command, so an exception on one row stops
                    // the loop after the earlier rows were already sent.
                    db.ExecuteNonQuery(ref dbCmd_update);
                }
            }
            catch (GoException e) { throw new GoException(e.Message); }
            catch (GoExceptionOperacional e) { throw new GoExceptionOperacional(e.Message); }
            catch (Exception e) { throw new Exception(e.Message); }
            finally
            {
                db.FechaConexao();
                parametros = null;
                db = null;
                dbCmd_update = null;
            }
        }
    }

    /// <summary>
    /// Adiciona as contas de grau 1
    /// </summary>
    public void ExecutaGrau1()
    {
        // Inserts each Grau_1 row through CNDSP_PLANOCTA_OPERACAO as subaccount 0 with type R and
        // flag S, whatever else the sheet holds. @p_ID and the reduced-code parameters go as null,
        // @p_Id_Novo is set up as an Int32 output, and @p_DesprezaImportacao is always 1.
        if (_odsDados.Tables[tabGrau1].Rows.Count > 0)
        {
            DALTelmerix.csDALTelmerix db = new DALTelmerix.csDALTelmerix(_string_Conexao, "System.Data.SqlClient", true);

            DbCommand dbCmd_update = db.Cria_Comando("CNDSP_PLANOCTA_OPERACAO");

            dbCmd_update.CommandType = CommandType.StoredProcedure;
            DbParameter[] parametros =
            {
                db.Cria_Parametro("@p_Tp"),
                db.Cria_Parametro("@p_ID"),
                db.Cria_Parametro("@p_Plano"),
                db.Cria_Parametro("@p_Conta"),
                db.Cria_Parametro("@p_SubConta"),
                db.Cria_Parametro("@p_Nomenclatura"),
                db.Cria_Parametro("@p_NomeRealizado"),
                db.Cria_Parametro("@p_Tipo"),
                db.Cria_Parametro("@p_AnalitSintet"),
                db.Cria_Parametro("@p_ContaFinan"),
                db.Cria_Parametro("@p_CodReduzido"),
                db.Cria_Parametro("@p_DemConta"),
                db.Cria_Parametro("@p_DemSub"),
                db.Cria_Parametro("@p_Id_Novo"),
                db.Cria_Parametro("@p_DesprezaImportacao")
            };
            dbCmd_update.Parameters.AddRange(parametros);
            try
            {
                foreach (DataRow dr in _odsDados.Tables[tabGrau1].Rows)
                {

                    int CodigoPlano = Convert.ToInt32(dr["CodigoPlano"].ToString());
                    int Conta_Grau_1 = Convert.ToInt32(dr["Conta_Grau_1"].ToString());
                    string Nome_Previsao = dr["Nome_Previsao"].ToString();
                    string Nome_Realizado = dr["Nome_Realizado"].ToString();

                    for (int i = 0; i < parametros.Length; i++)                        // torna o parametro nullable
                    {
                        parametros[i].IsNullable = true;
                    }
                    parametros[0].Value = "I";
                    parametros[1].Value = null;
                    parametros[2].Value = CodigoPlano;
                    parametros[3].Value = Conta_Grau_1;
                    parametros[4].Value = 0;
                    parametros[5].Value = Nome_Previsao;
                    parametros[6].Value = Nome_Realizado;
                    parametros[7].Value = "R";
                    parametros[8].Value = "S";
                    parametros[9].Value = null;
                    parametros[10].Value = null;
                    parametros[11].Value = null;
                    parametros[12].Value = null;
                    parametros[13].DbType = System.Data.DbType.Int32; parametros[13].Direction = ParameterDirection.Output;
                    parametros[14].Value = 1;

                    db.ExecuteNonQuery(ref dbCmd_update);
                }
            }
            catch (GoException e) { throw new GoException(e.Message); }
            catch (GoExceptionOperacional e) { throw new GoExceptionOperacional(e.Message); }
            catch (Exception e) { throw new Exception(e.Message); }
            finally
            {
                db.FechaConexao();
                parametros = null;
                db = null;
                dbCmd_update = null;
            }
        }        
    }

    /// <summary>
    /// Adiciona as contas de grau 2
    /// </summary>
    public void ExecutaGrau2()
    {
        // Inserts Grau_2 rows sorted by plan, first-degree account, second-degree account and
        // subaccount, which puts the "0" subaccount of each account ahead of its others.
        // Conta_Grau_1 is not sent: @p_Conta and @p_DemConta both get the second-degree account,
        // and @p_SubConta and @p_DemSub the subaccount.
        if (_odsDados.Tables[tabGrau2].Rows.Count > 0)
        {
            DALTelmerix.csDALTelmerix db = new DALTelmerix.csDALTelmerix(_string_Conexao, "System.Data.SqlClient", true);
            DbCommand dbCmd_cota = db.Cria_Comando("CNDSP_PLANOCTA_OPERACAO");

            dbCmd_cota.CommandType = CommandType.StoredProcedure;
            DbParameter[] parametros =
            {
                db.Cria_Parametro("@p_Tp"),
                db.Cria_Parametro("@p_ID"),
                db.Cria_Parametro("@p_Plano"),
                db.Cria_Parametro("@p_Conta"),
                db.Cria_Parametro("@p_SubConta"),
                db.Cria_Parametro("@p_Nomenclatura"),
                db.Cria_Parametro("@p_NomeRealizado"),
                db.Cria_Parametro("@p_Tipo"),
                db.Cria_Parametro("@p_AnalitSintet"),
                db.Cria_Parametro("@p_ContaFinan"),
                db.Cria_Parametro("@p_CodReduzido"),
                db.Cria_Parametro("@p_DemConta"),
                db.Cria_Parametro("@p_DemSub"),
                db.Cria_Parametro("@p_Id_Novo"),
                db.Cria_Parametro("@p_DesprezaImportacao")
            };
            dbCmd_cota.Parameters.AddRange(parametros);
            try
            {
                foreach (DataRow dr in _odsDados.Tables[tabGrau2].AsEnumerable().OrderBy(o => o["CodigoPlano"]).ThenBy(o => o["Conta_Grau_1"]).ThenBy(o => o["Conta_Grau_2"]).ThenBy(o => o["SubConta_Grau_2"]))
                {
                    int CodigoPlano = Convert.ToInt32(dr["CodigoPlano"].ToString());
                    int Conta_Grau_2 = Convert.ToInt32(dr["Conta_Grau_2"].ToString());
                    int SubConta_Grau_2 = Convert.ToInt32(dr["SubConta_Grau_2"].ToString());
                    string Nome_Previsao = dr["Nome_Previsao"].ToString();
                    string Nome_Realizado = dr["Nome_Realizado"].ToString();
                    // Type and flag are upper-cased before sending, so "r" is stored as "R".
                    string Tipo_Conta = dr["Tipo_Conta"].ToString().ToUpper();
                    string Analit_Sint = dr["Analit_Sint"].ToString().ToUpper();

                    for (int i = 0; i < parametros.Length; i++)                        // torna o parametro nullable
                    {
                        parametros[i].IsNullable = true;
                    }
                    parametros[0].Value = "I";
                    parametros[1].Value = null;
                    parametros[2].Value = CodigoPlano;
                    parametros[3].Value = Conta_Grau_2;
                    parametros[4].Value = SubConta_Grau_2;
                    parametros[5].Value = Nome_Previsao;
                    parametros[6].Value = Nome_Realizado;
                    parametros[7].Value = Tipo_Conta;
                    parametros[8].Value = Analit_Sint;
                    parametros[9].Value = null;
                    parametros[10].Value = null;
                    parametros[11].Value = Conta_Grau_2;
                    parametros[12].Value = SubConta_Grau_2;
                    parametros[13].DbType = System.Data.DbType.Int32; parametros[13].Direction = ParameterDirection.Output;
                    parametros[14].Value = 1;

                    // Each sorted row runs the same command in turn; the connection is closed in
                    // finally even when a row throws.
                    db.ExecuteNonQuery(ref dbCmd_cota);
                }
            }
            catch (GoException e) { throw new GoException(e.Message); }
            catch (GoExceptionOperacional e) { throw new GoExceptionOperacional(e.Message); }
            catch (Exception e) { throw new Exception(e.Message); }
            finally
            {
                db.FechaConexao();
                parametros = null;
                db = null;
                dbCmd_cota = null;
            }
        }
    }
    #region Monta_Scripts
    #region SqlCommand_Insert
    private void incluir_coluna_Insert(string nomeColuna)
    {
        this._colunas.Append(string.Format(",{0}", nomeColuna));
    }

    private void Incluir_Coluna_String(string nomeColuna, string col, bool insert)
    {
        if (insert)
        {
            incluir_coluna_Insert(nomeColuna);
        }
        this._valores.Append(string.Format(", '{0}'", col.Trim()));
    }

    private void Incluir_Coluna_Inteira(string nomeColuna, string col, bool insert)
    {

        if (insert)
        {
            incluir_coluna_Insert(nomeColuna);
        }
        if (col != "")
        {
            this._valores.Append(string.Format(", {0}", Convert.ToInt32(col)));
        }
        else
        {
            this._valores.Append(string.Format(", null"));
        }
    }

    private void Incluir_Coluna_Decimal(string nomeColuna, string col, bool insert)
    {
        if (insert)
        {
            incluir_coluna_Insert(nomeColuna);
        }
        this._valores.Append(string.Format(", {0}", Convert.ToDecimal(col).ToString().Replace(",", ".")));
    }

    private void Incluir_Coluna_Data(string nomeColuna, string col, bool insert)
    {
        if (insert)
        {
            incluir_coluna_Insert(nomeColuna);
        }
        this._valores.Append(string.Format(", '{0}'", Convert.ToDateTime(col).ToString("dd/MM/yyyy")));
    }
    #endregion
    #endregion
    #endregion

    /// <summary>
    /// Builds the occurrence report from the DataSet returned by Valida_Arquivo, or returns null
    /// when it holds no occurrence, so a caller can print only failed validations. The layout comes
    /// from the Resource_Stimul resource and nomeArquivo is passed as variable vArquivo. RegData
    /// registers the DataSet's tables, and Synchronize with Override updates the report dictionary
    /// from them.
    /// </summary>
    public Stimulsoft.Report.StiReport ImprimirOcorrencias(DataSet oDs, string nomeArquivo)
    {
        Stimulsoft.Report.StiReport oReport = null;

        try
        {
            if (oDs.Tables["Ocorrencias"].Rows.Count == 0)
                return null;

            oReport = new StiReport();

            oReport.Load(Resource_Stimul.ImportacaoDadosPlanoContas_Xls);
            oReport.Dictionary.Variables.Add("vArquivo", nomeArquivo);
            

            StimulReportProcess srp = new StimulReportProcess(oReport);
            oReport.RegData(oDs, false);
            oReport.Dictionary.Synchronize(Stimulsoft.Report.Dictionary.StiDataSourceSynchronizationMode.Override);

            return (oReport != null) ? oReport : null;

        }
        catch (GoException e) { throw new GoException(e.Message); }
        catch (GoExceptionOperacional e) { throw new GoExceptionOperacional(e.Message); }
        catch (Exception e) { throw new Exception(e.Message); }
    }
}
