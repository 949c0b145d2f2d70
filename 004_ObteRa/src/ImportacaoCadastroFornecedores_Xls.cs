/*
 * Validates an uploaded spreadsheet of supplier registrations and, when no problem is found,
 * inserts its rows into the database in one transaction. Valida_Arquivo reads the stream into
 * _odsDados. Verifica_Estrutura then finds and renames the four sheets, names their columns, adds
 * a row-number column and fills nulls with defaults. Verifica_Dados runs staged checks that write
 * each problem into the shared _odtOcorr table, and Dados_Corretos reads that table's row count to
 * decide whether later stages and the import run. Importa_Dados builds one SQL script in _scripts
 * from batched INSERTs plus update statements, and ImprimirOcorrencias turns the returned
 * occurrence DataSet into a report.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Data.Common;
using System.Collections;
using System.IO;
using System.Data.OleDb;
using Stimulsoft.Report;
using SyvaVia;

/// <summary>
/// Keeps the uploaded data, the occurrences and the SQL being built in instance fields that all the
/// private methods share, so calls on one instance must not overlap.
/// </summary>
public class ImportacaoCadastroFornecedores_Xls
{

    /// <summary>
    /// Takes the connection string from BaseUtility.Retorna_StringConexao. The string is used only
    /// by Executa_Querie, because Codigo_Existe builds its data access object without it.
    /// </summary>
    public ImportacaoCadastroFornecedores_Xls()
    {
        _string_Conexao = BaseUtility.Retorna_StringConexao();
    }

    /// <summary>
    /// Lets the caller choose the connection that Executa_Querie uses for the final import script.
    /// </summary>
    public ImportacaoCadastroFornecedores_Xls(string string_Conexao)
    {
        _string_Conexao = string_Conexao;
    }

    /// <summary>
    /// Entry point. oArq is read by BaseUtility.Excel_to_DataSet with '|' as its second argument,
    /// and then the structure and data checks run in that order, because Verifica_Dados depends on
    /// the renamed sheets, column names and linha column that Verifica_Estrutura sets up. The
    /// import happens only when Dados_Corretos reports no occurrences. The occurrence DataSet
    /// (Ocorrencias, Logo, Resumo) is returned either way, and Resumo gets a row only after an
    /// import.
    /// </summary>
    public DataSet Valida_Arquivo(Stream oArq)
    {
        try
        {
            _odsDados = BaseUtility.Excel_to_DataSet(oArq, '|');
            Verifica_Estrutura();
            Verifica_Dados();
            if (Dados_Corretos())
            {
                Importa_Dados();
            }

            // An empty Ocorrencias table in the returned set means Importa_Dados ran and its
            // script committed, since a failed script throws instead of returning.
            return _odsOcorr;
        }
        catch (GoExceptionOperacional oe)
        {
            // Both handlers rethrow a new exception of the same kind carrying only the message, so
            // callers can still catch GoExceptionOperacional separately from other errors.
            throw new GoExceptionOperacional(oe.Message);
        }
        catch (Exception erro)
        {
            throw new Exception(erro.Message);
        }
    }

    /// <summary>
    /// The steps run in a fixed order. Sheets must be found and renamed before NomesColunas can
    /// reach them by tabForn and the other names, and column names must exist before EliminaNulos
    /// reads them. The linha column must be filled before any occurrence is written.
    /// CriaDataSet_Ocorrencias runs last, so it is not reached when an earlier step throws.
    /// </summary>
    void Verifica_Estrutura()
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
        catch (GoExceptionOperacional oe)
        {
            throw new GoExceptionOperacional(oe.Message);
        }
        catch (Exception erro)
        {
            throw new Exception(erro.Message);
        }
    }

    /// <summary>
    /// Gives each of the four sheets its canonical name. It throws GoExceptionOperacional with a
    /// user message at the first structural problem: no sheets, an unidentified sheet, a wrong
    /// column count or an empty supplier sheet. The four flags start true, and each is cleared by
    /// the first sheet matched for that role, so later candidates for the same role are ignored.
    /// </summary>
    void Verifica_Tabelas()
    {
        Boolean bforn = true;
        Boolean bfavor = true;
        Boolean batv_econ = true;
        Boolean bserv_munic = true;

        try
        {
            //---------------------------------------
            // Verificar se há tabelas no arquivo enviado

            if (_odsDados.Tables.Count > 0)
            {
                // _Importa_Cadastro is set here, and only the empty-supplier-sheet check below
                // sets it false again.
                _Importa_Cadastro = true;
            }

            if (!_Importa_Cadastro)
            {
                // A file with no sheets is rejected before any sheet matching is tried.
                throw new GoExceptionOperacional("Arquivo Excel de importacão não é valido");
            }

            //---------------------------------------
            // Verificar se há tabelas no arquivo enviado
            // verificar nomes das planilhas para fornecedores, favorecidos, impostos
            foreach (DataTable dt in _odsDados.Tables)
            {
                // A sheet qualifies by name, when its upper-cased name contains FOR, or by having
                // exactly the supplier column count of 37. For example, a sheet named Plan1 with
                // 37 columns becomes tabForn. Because the four tests are independent ifs, the same
                // sheet can also pass a later test in this pass and be renamed again.
                if (bforn && (dt.TableName.ToUpper().Contains("FOR") || dt.Columns.Count == _columnsForn))
                {
                    dt.TableName = tabForn;
                    bforn = false;
                }

                // Favorecidos are matched on FAV in the upper-cased name or on exactly 15 columns.
                if (bfavor && (dt.TableName.ToUpper().Contains("FAV") || dt.Columns.Count == _columnsFavor))
                {
                    dt.TableName = tabFavor;
                    bfavor = false;
                }

                // Economic activities are matched on ATIV in the upper-cased name or on exactly 11
                // columns.
                if (batv_econ && (dt.TableName.ToUpper().Contains("ATIV") || dt.Columns.Count == _columnsAtvEcon))
                {
                    dt.TableName = tabAtvEcon;
                    batv_econ = false;
                }

                // Municipal services are matched on SERV in the upper-cased name or on exactly 4
                // columns.
                if (bserv_munic && (dt.TableName.ToUpper().Contains("SERV") || dt.Columns.Count == _columnServMunic))
                {
                    dt.TableName = tabServMunic;
                    bserv_munic = false;
                }
            }

            if (_Importa_Cadastro)
            {
                // The single | evaluates every flag. The ifs below throw for the first role still
                // unmatched, in the order suppliers, favorecidos, activities, services.
                if (bforn | bfavor | batv_econ | bserv_munic)
                {
                    if (bforn)
                    {
                        throw new GoExceptionOperacional("Não foi possível identificar a planilha que contem dados dos fornecedores");
                    }

                    if (bfavor)
                    {
                        throw new GoExceptionOperacional("Não foi possível identificar a planilha que contem dados dos favorecidos");
                    }

                    if (batv_econ)
                    {
                        throw new GoExceptionOperacional("Não foi possível identificar a planilha que contem dados de atividades econômicas");
                    }

                    if (bserv_munic)
                    {
                        throw new GoExceptionOperacional("Não foi possível identificar a planilha que contem dados de serviços municipais");
                    }
                }


                //---------------------------------------
                // Verifica as colunas e a quantidade de linhas
                if (_odsDados.Tables[tabForn].Columns.Count != _columnsForn)
                {
                    // Every role was matched above, so these lookups find the renamed sheets. A
                    // sheet matched only by its name must still have the exact column count, or
                    // the import stops here.
                    throw new GoExceptionOperacional("Planilha de fornecedores não contem quantidade de colunas correta");
                }

                if (_odsDados.Tables[tabFavor].Columns.Count != _columnsFavor)
                {
                    throw new GoExceptionOperacional("Planilha de favorecidos não contem quantidade de colunas correta");
                }

                if (_odsDados.Tables[tabAtvEcon].Columns.Count != _columnsAtvEcon)
                {
                    throw new GoExceptionOperacional("Planilha de atividades econômicas não contem quantidade de colunas correta");
                }

                if (_odsDados.Tables[tabServMunic].Columns.Count != _columnServMunic)
                {
                    throw new GoExceptionOperacional("Planilha de serviços municipais não contem quantidade de colunas correta");
                }

                if (_odsDados.Tables[tabForn].Rows.Count == 0)
                {
                    // An empty supplier sheet clears the flag, and the check just below turns that
                    // into the "no data to import" exception, even when the other sheets have
                    // rows.
                    _Importa_Cadastro = false;
                }
                else if (_odsDados.Tables[tabForn].Rows.Count == 0)
                {
                    throw new GoExceptionOperacional("Planilha de fornecedores está vazia");
                }
            }


            if (!_Importa_Cadastro)
            {
                throw new GoExceptionOperacional("Não foram encontrados dados para importar");
            }
        }
        catch (GoExceptionOperacional oe)
        {
            throw new GoExceptionOperacional(oe.Message);
        }
        catch (Exception erro)
        {
            throw new Exception(erro.Message);
        }
    }

    //---------------------------------------------------------------------------
    // Planilhas esqueleto caso alguma não esteja válida

    void Adiciona_Tabelas()
    {
        int[] numcol = { _columnsForn, _columnsFavor, _columnsAtvEcon, _columnServMunic };

        string[] porForn = { tabForn, tabFavor, tabAtvEcon, tabServMunic };


        if (_Importa_Cadastro)
        {
            return;
        }

        if (!_Importa_Cadastro)
        {
            numcol = new int[] { _columnsForn
                                ,_columnsFavor
                                , _columnsAtvEcon
                                , _columnServMunic
            };

            porForn = new string[]{tabForn
                                ,tabFavor
                                ,tabAtvEcon
                                ,tabServMunic
            };
        }

        DataTable dt;

        for (int i_newtable = 0; i_newtable < porForn.Length; i_newtable++)
        {
            dt = new DataTable();
            dt.TableName = porForn[i_newtable];

            for (int i_column = 0; i_column < numcol[i_newtable]; i_column++)
            {
                dt.Columns.Add();
            };
        };
    }

    /// <summary>
    /// Renames columns by position, so the column order of each sheet is the contract. Column 0 is
    /// the supplier code in all four sheets, and later checks and Select filters join on it. Each
    /// null check passes, because Verifica_Tabelas has already thrown if a sheet was missing. The
    /// counts checked there (37, 15, 11 and 4) equal the highest index used here plus one.
    /// </summary>
    void NomesColunas()
    {
        //--------------------------------------------------------------------
        // Nomear colunas de cada tabela fornecedores
        if (_odsDados.Tables[tabForn] != null)
        {
            DataTable dt = _odsDados.Tables[tabForn];

            dt.Columns[0].ColumnName = "Fornecedor";
            dt.Columns[1].ColumnName = "Nome";
            dt.Columns[2].ColumnName = "Nome_fantasia";
            dt.Columns[3].ColumnName = "Logradouro";
            dt.Columns[4].ColumnName = "Endereco";
            dt.Columns[5].ColumnName = "Numero";
            dt.Columns[6].ColumnName = "Complemento";
            dt.Columns[7].ColumnName = "Bairro";
            dt.Columns[8].ColumnName = "Cidade";
            dt.Columns[9].ColumnName = "Estado";
            dt.Columns[10].ColumnName = "Cep";
            dt.Columns[11].ColumnName = "Municipio";
            dt.Columns[12].ColumnName = "Reside_exterior";
            dt.Columns[13].ColumnName = "Tipo_Inscricao";
            // Tipo_Inscricao and Numero_Inscricao are checked together later. Type 1 expects
            // Tipo_pessoa J, type 2 expects F, and type 3 skips document validation.
            dt.Columns[14].ColumnName = "Numero_Inscricao";
            dt.Columns[15].ColumnName = "Optante";
            dt.Columns[16].ColumnName = "Tipo_opt";
            dt.Columns[17].ColumnName = "CCM";
            dt.Columns[18].ColumnName = "Inscricao_Estadual";
            dt.Columns[19].ColumnName = "Nro_INSS";
            dt.Columns[20].ColumnName = "Nat_Juridica";
            dt.Columns[21].ColumnName = "Telefone";
            dt.Columns[22].ColumnName = "Ramal";
            dt.Columns[23].ColumnName = "Fax";
            dt.Columns[24].ColumnName = "Celular";
            dt.Columns[25].ColumnName = "Email";
            dt.Columns[26].ColumnName = "Contato";
            dt.Columns[27].ColumnName = "Tipo_pessoa";
            dt.Columns[28].ColumnName = "Ativar_import_ctapagar";
            dt.Columns[29].ColumnName = "Obrigar_Nf";
            dt.Columns[30].ColumnName = "Mensagem";
            dt.Columns[31].ColumnName = "Cod_Receita_INSS";
            dt.Columns[32].ColumnName = "Cod_Receita_IRRF";
            dt.Columns[33].ColumnName = "Tipo_documento";
            dt.Columns[34].ColumnName = "Cod_SubItem";
            dt.Columns[35].ColumnName = "Cod_Atividade";
            dt.Columns[36].ColumnName = "Observacoes";
        }
        //--------------------------------------------------------------------
        // Nomear colunas de cada tabela favorecidos

        if (_odsDados.Tables[tabFavor] != null)
        {
            {
                DataTable dt = _odsDados.Tables[tabFavor];

                // Fornecedor links each favorecido to a supplier row. Verifica_Fornecedores
                // reports favorecidos whose code is absent from the supplier sheet.
                dt.Columns[0].ColumnName = "Fornecedor";
                dt.Columns[1].ColumnName = "Favorecido";
                dt.Columns[2].ColumnName = "Nome_favorecido";
                dt.Columns[3].ColumnName = "Tipo_pessoa";
                dt.Columns[4].ColumnName = "Nro_inscricao";
                dt.Columns[5].ColumnName = "Banco";
                dt.Columns[6].ColumnName = "Agencia";
                dt.Columns[7].ColumnName = "Conta_corrente";
                dt.Columns[8].ColumnName = "Dac_conta";
                dt.Columns[9].ColumnName = "Poupanca";
                dt.Columns[10].ColumnName = "Tipo_conta";
                dt.Columns[11].ColumnName = "Tipo_pagamento";
                dt.Columns[12].ColumnName = "Principal";
                dt.Columns[13].ColumnName = "Identificacao_pix";
                dt.Columns[14].ColumnName = "Chave_pix";
            }
        }

        //--------------------------------------------------------------------
        // Nomear colunas de cada tabela atividades econômicas

        if (_odsDados.Tables[tabAtvEcon] != null)
        {
            DataTable dt = _odsDados.Tables[tabAtvEcon];

            // Ativ_principal and Deson_folha must end up as "0" or "1", and the five Perc_ columns
            // must parse as decimals from 0 to 100, as checked by
            // Verifica_Colunas_Atividades_Economicas.
            dt.Columns[0].ColumnName = "Fornecedor";
            dt.Columns[1].ColumnName = "Cnae";
            dt.Columns[2].ColumnName = "Ativ_principal";
            dt.Columns[3].ColumnName = "Deson_folha";
            dt.Columns[4].ColumnName = "Perc_inss";
            dt.Columns[5].ColumnName = "Perc_irrf";
            dt.Columns[6].ColumnName = "Perc_csll";
            dt.Columns[7].ColumnName = "Perc_pis";
            dt.Columns[8].ColumnName = "Perc_cofins";
            dt.Columns[9].ColumnName = "Classificacao";
            dt.Columns[10].ColumnName = "Natureza_Rendimentos";
        }
        
        //--------------------------------------------------------------------
        // Nomear colunas de cada tabela serviços municipais

        if (_odsDados.Tables[tabServMunic] != null)
        {
            DataTable dt = _odsDados.Tables[tabServMunic];

            // Servico must pass Negativos and stay within 9 characters, and it is inserted as a
            // decimal.
            dt.Columns[0].ColumnName = "Fornecedor";
            dt.Columns[1].ColumnName = "Servico";
            dt.Columns[2].ColumnName = "Principal";
            dt.Columns[3].ColumnName = "Perc_iss";
        }
    }
    //--------------------------------------------------------------------
    // Adicionar a coluna linha (número da linha na planilha)

    void CriaColunasAdicionais()
    {
        // Adds an int linha column to every table in _odsDados, including any sheet that matched
        // no role. DadosColunasAdicionais overwrites every existing row's value, so the
        // AutoIncrement seed of 99999 never reaches the reported line numbers.
        DataColumn dc;

        foreach (DataTable dt in _odsDados.Tables)
        {
            dc = new DataColumn();
            dc.ColumnName = "linha";
            dc.DataType = typeof(int);
            dc.AutoIncrement = true;
            dc.AutoIncrementSeed = 99999;
            dc.AutoIncrementStep = 1;
            dt.Columns.Add(dc);
        }
    }
    /// <summary>
    /// Stores the spreadsheet row number that each occurrence will quote. DataRow index i becomes i
    /// + 2, so the first data row reads 2 and the 10th reads 11. Grava_Ocorrencia later parses this
    /// value back with Convert.ToInt32.
    /// </summary>
    void DadosColunasAdicionais()
    {
        foreach (DataTable dt in _odsDados.Tables)
        {
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                dt.Rows[i]["linha"] = i + 2;
            }
        }
    }

    /// <summary>
    /// Replaces DBNull with per-column defaults, so later ToString, Select and Convert calls see
    /// text instead of DBNull. For example, a DBNull Tipo_pessoa becomes "J" and a DBNull
    /// Tipo_Inscricao becomes "3". A second pass maps whitespace-only text in some columns to
    /// defaults, and a few numeric columns are rewritten through BaseUtility.SoNumeros.
    /// </summary>
    void EliminaNulos()
    {
        if (_odsDados.Tables[tabForn] != null)
        {
            foreach (DataRow linha in _odsDados.Tables[tabForn].Rows)
            {
                if (Convert.IsDBNull(linha["Fornecedor"])) linha["Fornecedor"] = "";
                if (Convert.IsDBNull(linha["Nome"])) linha["Nome"] = "";
                if (Convert.IsDBNull(linha["Nome_fantasia"])) linha["Nome_fantasia"] = "0";
                if (Convert.IsDBNull(linha["Logradouro"])) linha["Logradouro"] = "";
                if (Convert.IsDBNull(linha["Endereco"])) linha["Endereco"] = "";
                if (Convert.IsDBNull(linha["Numero"])) linha["Numero"] = "";
                if (Convert.IsDBNull(linha["Complemento"])) linha["Complemento"] = "";
                if (Convert.IsDBNull(linha["Bairro"])) linha["Bairro"] = "";
                if (Convert.IsDBNull(linha["Cidade"])) linha["Cidade"] = "";
                if (Convert.IsDBNull(linha["Estado"])) linha["Estado"] = "";
                if (Convert.IsDBNull(linha["Cep"])) linha["Cep"] = "0";
                if (Convert.IsDBNull(linha["Municipio"])) linha["Municipio"] = "0";
                if (Convert.IsDBNull(linha["Reside_exterior"])) linha["Reside_exterior"] = "0";
                if (Convert.IsDBNull(linha["Tipo_Inscricao"])) linha["Tipo_Inscricao"] = "3";
                if (Convert.IsDBNull(linha["Numero_Inscricao"])) linha["Numero_Inscricao"] = "0";
                if (Convert.IsDBNull(linha["Optante"])) linha["Optante"] = "0";
                if (Convert.IsDBNull(linha["Tipo_opt"])) linha["Tipo_opt"] = "0";
                if (Convert.IsDBNull(linha["Telefone"])) linha["Telefone"] = "";
                if (Convert.IsDBNull(linha["Ramal"])) linha["Ramal"] = "";
                if (Convert.IsDBNull(linha["Fax"])) linha["Fax"] = "";
                if (Convert.IsDBNull(linha["Celular"])) linha["Celular"] = "";
                if (Convert.IsDBNull(linha["Email"])) linha["Email"] = "";
                if (Convert.IsDBNull(linha["Contato"])) linha["Contato"] = "";
                if (Convert.IsDBNull(linha["Nat_Juridica"])) linha["Nat_Juridica"] = "";
                if (Convert.IsDBNull(linha["Tipo_pessoa"])) linha["Tipo_pessoa"] = "J";
                if (Convert.IsDBNull(linha["Ativar_import_ctapagar"])) linha["Ativar_import_ctapagar"] = "0";
                if (Convert.IsDBNull(linha["Obrigar_Nf"])) linha["Obrigar_Nf"] = "0";
                if (Convert.IsDBNull(linha["Mensagem"])) linha["Mensagem"] = "";
                if (Convert.IsDBNull(linha["Cod_Receita_INSS"])) linha["Cod_Receita_INSS"] = "";
                if (Convert.IsDBNull(linha["Cod_Receita_IRRF"])) linha["Cod_Receita_IRRF"] = "";
                if (Convert.IsDBNull(linha["Tipo_documento"])) linha["Tipo_documento"] = "0";
                if (Convert.IsDBNull(linha["Cod_Atividade"])) linha["Cod_Atividade"] = "";
                if (Convert.IsDBNull(linha["Observacoes"])) linha["Observacoes"] = "";

                // Numero_Inscricao goes through SoNumeros before the blank check. A result that
                // comes back blank is stored as "0", which Verifica_Colunas_Fornecedores then
                // reports with ce_InscricaoFornecedor_Invalida.
                linha["Numero_Inscricao"] = BaseUtility.SoNumeros(linha["Numero_Inscricao"].ToString());

                if (string.IsNullOrWhiteSpace(linha["Numero_Inscricao"].ToString())) linha["Numero_Inscricao"] = "0";
                if (string.IsNullOrWhiteSpace(linha["Municipio"].ToString())) linha["Municipio"] = "0";
                if (string.IsNullOrWhiteSpace(linha["Optante"].ToString())) linha["Optante"] = "0";
                if (string.IsNullOrWhiteSpace(linha["Tipo_opt"].ToString())) linha["Tipo_opt"] = "9";
                // DataRow lookup by name falls back to a case-insensitive match, so "obrigar_nf"
                // here and "cep" below reach the Obrigar_Nf and Cep columns.
                if (string.IsNullOrWhiteSpace(linha["obrigar_nf"].ToString())) linha["obrigar_nf"] = "0";
                if (string.IsNullOrWhiteSpace(linha["Tipo_documento"].ToString())) linha["Tipo_documento"] = "0";
                if (string.IsNullOrWhiteSpace(linha["Ativar_import_ctapagar"].ToString())) linha["Ativar_import_ctapagar"] = "0";

                // The Cep value read through SoNumeros is written back. A blank result becomes
                // "0", so Incluir_Coluna_Inteira inserts 0 rather than null.
                linha["cep"]= BaseUtility.SoNumeros(linha["Cep"].ToString());

                if (string.IsNullOrWhiteSpace(linha["Cep"].ToString())) linha["Cep"] = "0";

            }
        }

        if (_odsDados.Tables[tabFavor] != null)
        {
            foreach (DataRow linha in _odsDados.Tables[tabFavor].Rows)
            {
                if (Convert.IsDBNull(linha["Fornecedor"])) linha["Fornecedor"] = "";
                if (Convert.IsDBNull(linha["Favorecido"])) linha["Favorecido"] = "0";
                if (Convert.IsDBNull(linha["Nome_favorecido"])) linha["Nome_favorecido"] = "";
                if (Convert.IsDBNull(linha["Tipo_pessoa"])) linha["Tipo_pessoa"] = "";
                if (Convert.IsDBNull(linha["Nro_inscricao"])) linha["Nro_inscricao"] = "0";
                if (Convert.IsDBNull(linha["Banco"])) linha["Banco"] = "0";
                if (Convert.IsDBNull(linha["Agencia"])) linha["Agencia"] = "0";
                if (Convert.IsDBNull(linha["Conta_corrente"])) linha["Conta_corrente"] = "";
                if (Convert.IsDBNull(linha["Dac_conta"])) linha["Dac_conta"] = "";
                // Poupanca defaults to "N" whether it is DBNull or blank. The savings/current
                // pairing checks in Verifica_Colunas_Favorecidos therefore meet only S, N or other
                // text typed by the user.
                if (Convert.IsDBNull(linha["Poupanca"])) linha["Poupanca"] = "N";
                if (Convert.IsDBNull(linha["Tipo_conta"])) linha["Tipo_conta"] = "";
                if (Convert.IsDBNull(linha["Tipo_pagamento"])) linha["Tipo_pagamento"] = "";
                if (Convert.IsDBNull(linha["Principal"])) linha["Principal"] = "0";
                if (Convert.IsDBNull(linha["Principal"])) linha["Principal"] = "0";
                if (Convert.IsDBNull(linha["Principal"])) linha["Principal"] = "0";
                if (Convert.IsDBNull(linha["Identificacao_pix"])) linha["Identificacao_pix"] = "";
                if (Convert.IsDBNull(linha["Chave_pix"])) linha["Chave_pix"] = "";

                if (string.IsNullOrWhiteSpace(linha["Fornecedor"].ToString())) linha["Fornecedor"] = "";
                if (string.IsNullOrWhiteSpace(linha["Favorecido"].ToString())) linha["Favorecido"] = "0";
                if (string.IsNullOrWhiteSpace(linha["Tipo_pessoa"].ToString())) linha["Tipo_pessoa"] = "";
                if (string.IsNullOrWhiteSpace(linha["Banco"].ToString())) linha["Banco"] = "0";
                if (string.IsNullOrWhiteSpace(linha["Agencia"].ToString())) linha["Agencia"] = "0";
                if (string.IsNullOrWhiteSpace(linha["Conta_corrente"].ToString())) linha["Conta_corrente"] = "";
                if (string.IsNullOrWhiteSpace(linha["Dac_conta"].ToString())) linha["Dac_conta"] = "";
                if (string.IsNullOrWhiteSpace(linha["Poupanca"].ToString())) linha["Poupanca"] = "N";
                if (string.IsNullOrWhiteSpace(linha["Tipo_conta"].ToString())) linha["Tipo_conta"] = "";
                if (string.IsNullOrWhiteSpace(linha["Principal"].ToString())) linha["Principal"] = "0";
                if (string.IsNullOrWhiteSpace(linha["Tipo_pagamento"].ToString())) linha["Tipo_pagamento"] = "";
                if (string.IsNullOrWhiteSpace(linha["Identificacao_pix"].ToString())) linha["Identificacao_pix"] = "";
                if (string.IsNullOrWhiteSpace(linha["Chave_pix"].ToString())) linha["Chave_pix"] = "";

                // Nro_inscricao goes through SoNumeros after defaulting. A blank result is stored
                // as "0", which Verifica_Colunas_Favorecidos treats as not informed.
                linha["Nro_inscricao"] = BaseUtility.SoNumeros(linha["Nro_inscricao"].ToString());

                if (string.IsNullOrWhiteSpace(linha["Nro_inscricao"].ToString())) linha["Nro_inscricao"] = "0";
            }
        }

        if (_odsDados.Tables[tabAtvEcon] != null)
        {
           
            foreach (DataRow linha in _odsDados.Tables[tabAtvEcon].Rows)
            {
                if (Convert.IsDBNull(linha["Fornecedor"])) linha["Fornecedor"] = "";
                if (Convert.IsDBNull(linha["Cnae"])) linha["Cnae"] = "";
                if (Convert.IsDBNull(linha["Ativ_principal"])) linha["Ativ_principal"] = "0";
                if (Convert.IsDBNull(linha["Deson_folha"])) linha["Deson_folha"] = "0";
                if (Convert.IsDBNull(linha["Perc_inss"])) linha["Perc_inss"] = "0";
                if (Convert.IsDBNull(linha["Perc_irrf"])) linha["Perc_irrf"] = "0";
                if (Convert.IsDBNull(linha["Perc_csll"])) linha["Perc_csll"] = "0";
                if (Convert.IsDBNull(linha["Perc_pis"])) linha["Perc_pis"] = "0";
                if (Convert.IsDBNull(linha["Perc_cofins"])) linha["Perc_cofins"] = "0";
                if (Convert.IsDBNull(linha["Classificacao"])) linha["Classificacao"] = "";
                if (Convert.IsDBNull(linha["Natureza_Rendimentos"])) linha["Natureza_Rendimentos"] = "";

                if (string.IsNullOrWhiteSpace(linha["Fornecedor"].ToString())) linha["Fornecedor"] = "";
                if (string.IsNullOrWhiteSpace(linha["Ativ_principal"].ToString())) linha["Ativ_principal"] = "0";
                if (string.IsNullOrWhiteSpace(linha["Deson_folha"].ToString())) linha["Deson_folha"] = "0";
                if (string.IsNullOrWhiteSpace(linha["Perc_inss"].ToString())) linha["Perc_inss"] ="0";
                if (string.IsNullOrWhiteSpace(linha["Perc_irrf"].ToString())) linha["Perc_irrf"] = "0";
                if (string.IsNullOrWhiteSpace(linha["Perc_csll"].ToString())) linha["Perc_csll"] = "0";
                if (string.IsNullOrWhiteSpace(linha["Perc_pis"].ToString())) linha["Perc_pis"] = "0";
                if (string.IsNullOrWhiteSpace(linha["Perc_cofins"].ToString())) linha["Perc_cofins"] = "0";
                if (string.IsNullOrWhiteSpace(linha["Classificacao"].ToString())) linha["Classificacao"] ="";
                if (string.IsNullOrWhiteSpace(linha["Natureza_Rendimentos"].ToString())) linha["Natureza_Rendimentos"] = "";
               
                // A Perc_inss that is exactly the text "0" clears Classificacao. The comparison is
                // on text, so "0.0" does not trigger it.
                if (linha["Perc_inss"].ToString() == "0") linha["Classificacao"] = "";
                // Any percentage text containing a minus sign is replaced by "0" before
                // validation, so "-5" is stored and inserted as 0 rather than being reported.
                if (linha["Perc_inss"].ToString().ToUpper().Contains("-")) linha["Perc_inss"] = "0"; 
                if (linha["Perc_irrf"].ToString().ToUpper().Contains("-")) linha["Perc_irrf"] = "0"; 
                if (linha["Perc_csll"].ToString().ToUpper().Contains("-")) linha["Perc_csll"] = "0";
                if (linha["Perc_pis"].ToString().ToUpper().Contains("-")) linha["Perc_pis"] = "0"; 
                if (linha["Perc_cofins"].ToString().ToUpper().Contains("-")) linha["Perc_cofins"] = "0"; 
            }
        }

        if (_odsDados.Tables[tabServMunic] != null)
        {
           
            foreach (DataRow linha in _odsDados.Tables[tabServMunic].Rows)
            {
                // Only Fornecedor and Principal get the whitespace pass here; Servico and Perc_iss
                // get defaults only when they are DBNull.
                if (Convert.IsDBNull(linha["Fornecedor"])) linha["Fornecedor"] = "";
                if (Convert.IsDBNull(linha["Principal"])) linha["Principal"] = "0";
                if (Convert.IsDBNull(linha["Servico"])) linha["Servico"] = "0";
                if (Convert.IsDBNull(linha["Perc_iss"])) linha["Perc_iss"] = "0";

                if (string.IsNullOrWhiteSpace(linha["Fornecedor"].ToString())) linha["Fornecedor"] = "";
                if (string.IsNullOrWhiteSpace(linha["Principal"].ToString())) linha["Principal"] = "0";

                // A Perc_iss containing a minus sign becomes "0", in the same way as the federal
                // percentages above.
                if (linha["Perc_iss"].ToString().ToUpper().Contains("-")) linha["Perc_iss"] = "0"; 
            }
        }
    }

    //---------------------------------------------------------------------------
    // Valida Arquivo

    void Verifica_Dados()
    {
        // Runs the four database-backed code checks in sequence and stops at the first one that
        // leaves occurrences, because each returns Dados_Corretos over the shared _odtOcorr. For
        // example, if a supplier code already exists in cpcredor, the favorecido, activity and
        // service checks are skipped. Only when all four pass does it look up municipality, bank
        // and CNAE codes and run the per-column checks, whose occurrences accumulate without
        // stopping anything.
        Boolean Ret = true;

        Ret = Verifica_Fornecedores();
        if (Ret)
        {
            Ret = Verifica_Favorecidos();
        }

        if (Ret)
        {
            Ret = Verifica_Atividades_Economicas();
        }
        if (Ret)
        {
            Ret = Verifica_Servicos_Municipais();
        }

        if (Ret && _Importa_Cadastro)
        {
            // Pesquisa nas tabelas de códigos
            Pesquisa_Codigo(tabForn, "Municipio", "select codigo from ilmunic where codigo =  {0}",ce_Municipio_Inexistente
                ,ce_Municipio_Zero);

            // Municipio and Banco use an unquoted {0}, so Pesquisa_Codigo substitutes the
            // integer-parsed value. Cnae below uses '{0}', so its trimmed text is substituted
            // instead.
            Pesquisa_Codigo(tabFavor, "Banco", "select codbanco from atbancos where codbanco = {0}", ce_Banco_Inexistente
                , ce_Banco_Zero);

            // The CNAE text is compared as given, in quotes, with no numeric conversion.
            Pesquisa_Codigo(tabAtvEcon, "Cnae", "select subclasse from atividadesEconomicas where subclasse = '{0}'", ce_Cnae_Inexistente
                , ce_Cnae_Zero);

            //-----Verifica colunas

            Verifica_Colunas_Fornecedores();
            // The supplier column checks called just above run first, and none of these four
            // per-sheet checks stops the others.
            Verifica_Colunas_Favorecidos();
            Verifica_Colunas_Atividades_Economicas();
            Verifica_Colunas_Servicos_Municipais();
        }


    }

    /// <summary>
    /// Checks each supplier row for several things: required fields and maximum lengths; numeric
    /// CCM and state registration; that the person type fits the registration type; CPF/CNPJ
    /// validity; duplicates in the sheet and in cpcredor; and the IRRF code list. It also counts
    /// how many principal favorecidos, activities and services point at the supplier. Every failed
    /// rule adds its own occurrence, so one row can produce many.
    /// </summary>
    void Verifica_Colunas_Fornecedores()
    {
        if (_odsDados.Tables[tabForn] != null)
        {
            foreach (DataRow linha in _odsDados.Tables[tabForn].Rows)
            {
                String Cod_Rec_Irrf = "";
                // Verifica Nulos e brancos


                NulosBrancos(linha, "Fornecedor", tabForn, ce_Codigo_Fornecedor_Nao_inf);

                NulosBrancos(linha, "nome", tabForn, ce_Nome_Nao_inf);
                NulosBrancos(linha, "Nome_Fantasia", tabForn, ce_NomeRed_Nao_inf);
                NulosBrancos(linha, "Endereco", tabForn, ce_Endereco_Nao_inf);
                NulosBrancos(linha, "Cidade", tabForn, ce_Cidade_Nao_inf);
                NulosBrancos(linha, "Estado", tabForn, ce_Estado_Nao_inf);
                NulosBrancos(linha, "Cep", tabForn, ce_Cep_Nao_inf);
                NulosBrancos(linha, "Telefone", tabForn, ce_Telefone_Nao_inf);
                NulosBrancos(linha, "Contato", tabForn, ce_Contato_Nao_inf);
                NulosBrancos(linha, "Numero_Inscricao", tabForn, ce_Incr_Fornec_Nao_inf);
                NulosBrancos(linha, "Tipo_pessoa", tabForn, ce_Tp_Pessoa_Fornec_Nao_inf);

                // Municipio must pass the SoNumeros length test and be at least 1. A blank value
                // was turned into "0" by EliminaNulos and so fails here with ce_Municipio_Zero.
                NulosZeroNeg(linha, "Municipio", tabForn, ce_Municipio_Zero);

                // Verifica tamanho


                TamColuna(linha, "Fornecedor", 12, tabForn, ce_Codigo_Fornecedor_irregular);
                // Limits compare the trimmed text length, so "  ABC  " counts as 3 characters.
                TamColuna(linha, "Nome", 35, tabForn, ce_Nome_irregular);
                TamColuna(linha, "Nome_Fantasia", 35, tabForn, ce_Fornecedor_Nome_Red_irregular);
                TamColuna(linha, "Logradouro", 5, tabForn, ce_Logradouro_irregular);
                TamColuna(linha, "Endereco", 50, tabForn, ce_Fornecedor_Endereco_irregular);
                TamColuna(linha, "Numero", 10, tabForn, ce_Numero_irregular);
                TamColuna(linha, "Estado", 2, tabForn, ce_Estado_T_irregular);
                TamColuna(linha, "Bairro", 20, tabForn, ce_Bairro_T_irregular);
                TamColuna(linha, "Cidade", 35, tabForn, ce_Cidade_T_irregular);
                TamColuna(linha, "Complemento", 35, tabForn, ce_Complemento_T_irregular);

                TamColuna(linha, "Telefone", 35, tabForn, ce_Telefone_irregular);
                TamColuna(linha, "CCM", 12, tabForn, ce_CCM_irregular);
                TamColuna(linha, "Inscricao_Estadual", 14, tabForn, ce_Inscricao_Estadual_irregular);
                TamColuna(linha, "Nro_INSS", 11, tabForn, ce_Nro_INSS_irregular);

                decimal valor_num;
                // CCM and Inscricao_Estadual are optional. When present, they must parse with
                // decimal.TryParse under the current culture, so text such as "ABC1" is reported.
                if (linha["CCM"].ToString() != "" && !decimal.TryParse(linha["CCM"].ToString(), out valor_num))
                {
                    Grava_Ocorrencia(linha["linha"].ToString(), tabForn, "Coluna CCM não é válida.");
                }
                if (linha["Inscricao_Estadual"].ToString() != "" && !decimal.TryParse(linha["Inscricao_Estadual"].ToString(), out valor_num))
                {
                    Grava_Ocorrencia(linha["linha"].ToString(), tabForn, "Coluna inscrição estadual não é válida.");
                }

                TamColuna(linha, "Contato", 40, tabForn, ce_Contato_irregular);
                TamColuna(linha, "Mensagem", 2048, tabForn, ce_Memsagem_irregular);
                TamColuna(linha, "Cod_SubItem", 10, tabForn, ce_Cod_SubItem_irregular);
                TamColuna(linha, "Cod_Atividade", 12, tabForn, ce_Cod_Atividade_irregular);
                TamColuna(linha, "Observacoes", 2048, tabForn, ce_Observacoes_irregular);

                TamColuna(linha, "Fax", 20, tabForn, ce_Fax_irregular);
                TamColuna(linha, "Celular", 50, tabForn, ce_Celular_irregular);
                TamColuna(linha, "Email", 50, tabForn, ce_Email_irregular);
                TamColuna(linha, "Ramal", 20, tabForn, ce_Ramal_irregular);
                TamColuna(linha, "Nat_Juridica", 5, tabForn, ce_Nat_Juridica_irregular);
                Cod_Rec_Irrf = linha["Cod_Receita_IRRF"].ToString();
                String tp_pessoa = linha["Tipo_pessoa"].ToString().ToUpper();
                String tp_inscr = linha["Tipo_Inscricao"].ToString();

                // Verifica valores

                // Verificar se já existe código no cadastro (fornecedor e favorecidos)
                // Verificar se já existe mesma inscrição no cadastro
                // Verificar se já existe outra linha com mesmo código na mesma  tabela
                // Ver se outra linha com mesmo cod de favorecido na tabela de favorecidos
                // VErificar se outra linha com mesmo número de inscrição no mesmo arquivo


                if (_odsDados.Tables[tabForn].Select("Fornecedor = '" + linha["Fornecedor"].ToString() + "'").Length > 1)
                {
                    // Select counts every row with this code, including the current one, so more
                    // than one match means a duplicate. Each duplicate row gets its own
                    // occurrence: three rows sharing code X give three occurrences.
                    Grava_Ocorrencia(linha["linha"].ToString(), tabForn, "O código "+linha["Fornecedor"].ToString() + " está informado para mais de um fornecedor");
                }

                // Tipo_Inscricao 1 requires Tipo_pessoa J and type 2 requires F. The else-if means
                // at most one mismatch is reported per row.
                if (tp_inscr == "1" && tp_pessoa != "J")
                {
                    Grava_Ocorrencia(linha["linha"].ToString(), tabForn, ce_DiferencaTp_Inscricao_Invalida);
                }
                // Fisica mas o tipo de inscrição não é
                else if (tp_inscr == "2" && tp_pessoa != "F")
                {
                    Grava_Ocorrencia(linha["linha"].ToString(), tabForn, ce_DiferencaTp_Inscricao_Invalida);
                }
                // A type other than 1, 2 or 3 is reported. For type 1 or 2 the number is
                // validated, with "J" passed only for type 1 plus person J. So a type 1 row with
                // person F is validated as a CPF and also fails the pairing check above.
                if (tp_inscr != "1" && tp_inscr != "2" && tp_inscr != "3")
                {
                    Grava_Ocorrencia(linha["linha"].ToString(), tabForn, ce_Cpj_Cnpj_Fornecedor_Invalida);
                }
                else if (linha["Tipo_Inscricao"].ToString() != "3" && linha["Numero_Inscricao"].ToString() != "" && linha["Numero_Inscricao"].ToString() != null)
                {
                    string tipopessoa = "F";
                    if (linha["Tipo_Inscricao"].ToString() == "1" && tp_pessoa == "J")
                    {
                        tipopessoa = "J";
                    }
                    if (!BaseUtility.ValidarCpfCnpj(linha["Numero_Inscricao"].ToString(), tipopessoa))
                        Grava_Ocorrencia(linha["linha"].ToString(), tabForn, "Número do Cnpj não é válido");
                }

                if (linha["Numero_Inscricao"].ToString() != "" && linha["Numero_Inscricao"].ToString() != null)
                {
                    // The inscription is converted to decimal before it is quoted into the
                    // cpcredor lookup, so leading zeros are dropped: "00123" is searched as '123'.
                    // Convert.ToDecimal throws if the text is not numeric, and that exception
                    // propagates out of Valida_Arquivo.
                    if (Codigo_Existe(string.Format("Select inscricao from cpcredor where inscricao =  '{0}'", Convert.ToDecimal(linha["Numero_Inscricao"].ToString()))))
                    {
                        Grava_Ocorrencia(linha["linha"].ToString(), tabForn, "A inscrição do fornecedor  "+ linha["Fornecedor"].ToString() + " já está cadastrada.");
                    }


                    // Duplicates within the sheet are matched on the same text, so "0" values left
                    // by blank inscriptions also count as duplicates of each other.
                    if (_odsDados.Tables[tabForn].Select("Numero_Inscricao = '" + linha["Numero_Inscricao"].ToString() + "'").Length > 1)
                    {
                        Grava_Ocorrencia(linha["linha"].ToString(), tabForn, "O número de inscrição "+ linha["Numero_Inscricao"].ToString() + " está informado para mais de um fornecedor.");
                    }

                    // "0" is what EliminaNulos stores for a blank or non-numeric inscription, so
                    // this reports a missing number.
                    if (linha["Numero_Inscricao"].ToString() == "0")
                    {
                        Grava_Ocorrencia(linha["linha"].ToString(), tabForn, ce_InscricaoFornecedor_Invalida);
                    }
                    
                }

                //IRRF
                if ((Cod_Rec_Irrf != "" && Cod_Rec_Irrf != "422")
              && (Cod_Rec_Irrf != "" && Cod_Rec_Irrf != "561")
              && (Cod_Rec_Irrf != "" && Cod_Rec_Irrf != "588")
              && (Cod_Rec_Irrf != "" && Cod_Rec_Irrf != "916")
              && (Cod_Rec_Irrf != "" && Cod_Rec_Irrf != "924")
              && (Cod_Rec_Irrf != "" && Cod_Rec_Irrf != "1708")
              && (Cod_Rec_Irrf != "" && Cod_Rec_Irrf != "3208")
              && (Cod_Rec_Irrf != "" && Cod_Rec_Irrf != "9478")
              && (Cod_Rec_Irrf != "" && Cod_Rec_Irrf != "3223")
              && (Cod_Rec_Irrf != "" && Cod_Rec_Irrf != "3249")
              && (Cod_Rec_Irrf != "" && Cod_Rec_Irrf != "3251")
              && (Cod_Rec_Irrf != "" && Cod_Rec_Irrf != "3277")
              && (Cod_Rec_Irrf != "" && Cod_Rec_Irrf != "3280")
              && (Cod_Rec_Irrf != "" && Cod_Rec_Irrf != "3426")
              && (Cod_Rec_Irrf != "" && Cod_Rec_Irrf != "5204")
              && (Cod_Rec_Irrf != "" && Cod_Rec_Irrf != "5273")
              && (Cod_Rec_Irrf != "" && Cod_Rec_Irrf != "5706")
              && (Cod_Rec_Irrf != "" && Cod_Rec_Irrf != "8045")
              && (Cod_Rec_Irrf != "" && Cod_Rec_Irrf != "8053")
              && (Cod_Rec_Irrf != "" && Cod_Rec_Irrf != "8468")
              && (Cod_Rec_Irrf != "" && Cod_Rec_Irrf != "8673"))
                {
                    // Each clause is false when Cod_Rec_Irrf is empty or equals its listed code,
                    // so the whole condition is true only for a non-empty code outside the list.
                    // For example, an empty value or "561" passes, and "999" is reported.
                    Grava_Ocorrencia(linha["linha"].ToString(), tabForn, "Código da receita do IRRF inválido.");
                }

                // Verificar se a linha existe na tabela de favorecidos como favorecido principal)
                if (_odsDados.Tables[tabFavor].Select("Fornecedor = '" + linha["Fornecedor"].ToString() + "' and Principal = 1").Length > 1)
                {
                    // Reported when two or more favorecido rows of this supplier have Principal =
                    // 1. The occurrence is filed under the favorecidos sheet but carries the
                    // supplier row's line number. A supplier with no principal favorecido is not
                    // reported.
                    Grava_Ocorrencia(linha["linha"].ToString(), tabFavor, "O fornecedor "+linha["Fornecedor"].ToString() + " possui mais de um favorecido como principal.");
                }

                // Verificar se a linha existe na tabela de Atividades Econômicas principal
                if (_odsDados.Tables[tabAtvEcon].Select("Fornecedor = '" + linha["Fornecedor"].ToString() + "' and Ativ_principal = 1").Length > 1)
                {
                    // Same rule for activities marked Ativ_principal = 1, filed under the
                    // activities sheet with the supplier row's line number.
                    Grava_Ocorrencia(linha["linha"].ToString(), tabAtvEcon, "O fornecedor "+linha["Fornecedor"].ToString() + " possui mais de uma atividade econômica como principal.");
                }
                // Verificar se a linha existe na tabela de Serviços Municipais principal
                if (_odsDados.Tables[tabServMunic].Select("Fornecedor = '" + linha["Fornecedor"].ToString() + "' and Principal = 1").Length > 1)
                {
                    // Same rule for municipal services marked Principal = 1, filed under the
                    // services sheet with the supplier row's line number.
                    Grava_Ocorrencia(linha["linha"].ToString(), tabServMunic, "O fornecedor "+ linha["Fornecedor"].ToString() + " possui mais de um serviço municipal como principal.");
                }

            }
        }
    }

    /// <summary>
    /// Checks each favorecido row: required name, code and supplier; code range and lengths; pix
    /// key length by key type; the bank data cascade; payment and account types; duplicate codes;
    /// person type against CPF/CNPJ; and pix key pairing, format and uniqueness in both cpfavor and
    /// the sheet.
    /// </summary>
    void Verifica_Colunas_Favorecidos()
    {
        if (_odsDados.Tables[tabFavor] != null)
        {
            foreach (DataRow linha in _odsDados.Tables[tabFavor].Rows)
            {
                String tipo_conta = "";
                String tipo_pagto = "";
                String chave_pix = "";
                String identif_pix = "";

                // Verifica Campos nulos e brancos no cadastro de favorecidos
                NulosBrancos(linha, "Nome_favorecido", tabFavor, ce_NomeFavor_Nao_inf);
                NulosBrancos(linha, "Favorecido", tabFavor, ce_CodFavor_Nao_inf);
                NulosBrancos(linha, "Fornecedor", tabFavor, ce_Fornecedor_Invalido);

                // Favorecido must pass the SoNumeros length test and be at least 1, so "0", the
                // default for a blank code, fails here.
                NulosZeroNeg(linha, "Favorecido", tabFavor, ce_Codigo_Favorecido_Invalida);

                // Verificar tamanho

                TamColuna(linha, "Fornecedor", 12, tabFavor, ce_Codigo_Fornecedor_irregular);
                TamColuna(linha, "Favorecido", 6, tabFavor, ce_Codigo_Favor_irregular);
                TamColuna(linha, "Nome_favorecido", 50, tabFavor, ce_Nome_Favor_irregular);
                TamColuna(linha, "Favorecido", 6, tabFavor, ce_Codigo_Favor_irregular);
                TamColuna(linha, "Banco", 4, tabFavor, ce_Banco_Fav_irregular);
                TamColuna(linha, "Agencia", 6, tabFavor, ce_Agencia_Fav_irregular);
                TamColuna(linha, "Conta_corrente", 15, tabFavor, ce_cta_corrente_Fav_irregular);
                TamColuna(linha, "Dac_conta", 2, tabFavor, ce_dac_cta_Fav_irregular);
                TamColuna(linha, "Identificacao_pix", 2, tabFavor, ce_Identificacao_pix_Fav_irregular);

                // The allowed key length depends on Identificacao_pix: 13 for 01, 77 for 02, 14
                // for 03 and 32 for 04. Any other identifier gets no length limit here.
                if (linha["Identificacao_pix"].ToString() == "01")
                {
                    TamColuna(linha, "Chave_pix", 13, tabFavor, ce_Chave_Pix_Tel_Fav_irregular);
                }
                else if (linha["Identificacao_pix"].ToString() == "02")
                {
                    TamColuna(linha, "Chave_pix", 77, tabFavor, ce_Chave_Pix_Email_Fav_irregular);
                }
                else if (linha["Identificacao_pix"].ToString() == "03")
                {
                    TamColuna(linha, "Chave_pix", 14, tabFavor, ce_Chave_Pix_Cpf_Fav_irregular);
                }
                else if (linha["Identificacao_pix"].ToString() == "04")
                {

                    TamColuna(linha, "Chave_pix", 32, tabFavor, ce_Chave_Aleat_Fav_irregular);

                }

                tipo_conta = linha["Tipo_conta"].ToString();
                tipo_pagto = linha["Tipo_pagamento"].ToString();
                identif_pix = linha["Identificacao_pix"].ToString();
                chave_pix = linha["Chave_pix"].ToString();

                // Bank data is checked as a cascade. A savings account (Poupanca S) needs bank,
                // agency, account, check digit and type. Otherwise, the first field filled among
                // bank, agency and account requires every field after it. For example, bank 0 with
                // agency 123 and an empty account reports the missing account, check digit or
                // type.
                if (linha["Poupanca"].ToString() == "S")
                {
                    if (linha["Banco"].ToString() == "0" || linha["Agencia"].ToString() == "0" || linha["Conta_corrente"].ToString() == "" || linha["Dac_Conta"].ToString() == "" || (tipo_conta == ""))
                    {
                        Grava_Ocorrencia(linha["linha"].ToString(), tabFavor, "Dados do banco, agência, conta corrente, dac ou tipo da conta não foi informado.");
                    }
                }
                else
                {
                    if (linha["Banco"].ToString() != "0")
                    {
                        if (linha["Agencia"].ToString() == "0" || linha["Conta_corrente"].ToString() == "" || linha["Dac_Conta"].ToString() == "" || (tipo_conta == ""))
                        {
                            Grava_Ocorrencia(linha["linha"].ToString(), tabFavor, "Agência, conta corrente, dac ou tipo da conta não foi informado.");
                        }
                    }
                    else
                    {
                        if (linha["Agencia"].ToString() != "0")
                        {
                            if (linha["Conta_corrente"].ToString() == "" || linha["Dac_Conta"].ToString() == "" || (tipo_conta == ""))
                            {
                                Grava_Ocorrencia(linha["linha"].ToString(), tabFavor, "Conta corrente, dac ou tipo da conta não foi informado.");
                            }
                        }
                        else
                        {
                            if (linha["Conta_corrente"].ToString() != "")
                            {
                                if (linha["Dac_Conta"].ToString() == "" || (tipo_conta == ""))
                                {
                                    Grava_Ocorrencia(linha["linha"].ToString(), tabFavor, "Dac ou tipo da conta não foi informado.");
                                }
                            }
                        }
                    }
                }

                // Accepts an empty value or exactly one character among 0 to 9, A to K, M, O, P
                // and Q. Anything else is reported, including lower-case letters.
                if (tipo_pagto != "" && tipo_pagto != "0" && tipo_pagto != "1" && tipo_pagto != "2" && tipo_pagto != "3" && tipo_pagto != "4" && tipo_pagto != "5" && tipo_pagto != "6" && tipo_pagto != "7" && tipo_pagto != "8" && tipo_pagto != "9"
                    && tipo_pagto != "A" && tipo_pagto != "B" && tipo_pagto != "C" && tipo_pagto != "D" && tipo_pagto != "E" && tipo_pagto != "F" && tipo_pagto != "G" && tipo_pagto != "H" && tipo_pagto != "I"
                    && tipo_pagto != "J" && tipo_pagto != "K" && tipo_pagto != "M" && tipo_pagto != "O" && tipo_pagto != "P" && tipo_pagto != "Q")
                {
                    Grava_Ocorrencia(linha["linha"].ToString(), tabFavor, ce_Tp_Pagto_Favor_Invalida);
                }

                // Tipo_conta must be empty, 01, 02, 11 or 12. Types 01 and 11 cannot be paired
                // with Poupanca S, nor 02 and 12 with N. An empty type skips the pairing checks.
                if (tipo_conta != "" && tipo_conta != "01" && tipo_conta != "02" && tipo_conta != "11" && tipo_conta != "12")
                {
                    Grava_Ocorrencia(linha["linha"].ToString(), tabFavor, "Tipo de conta inválido.");
                }
                else if ((tipo_conta == "01" || tipo_conta == "11") && linha["Poupanca"].ToString() == "S")
                {
                    Grava_Ocorrencia(linha["linha"].ToString(), tabFavor, "Tipo de conta poupança inválido.");
                }
                else if ((tipo_conta == "02" || tipo_conta == "12") && linha["Poupanca"].ToString() == "N")
                {
                    Grava_Ocorrencia(linha["linha"].ToString(), tabFavor, "Tipo de conta corrente inválido.");
                }

                // Verificar se já existe outra linha com o mesmo código de favorecido
                if (_odsDados.Tables[tabFavor].Select("Favorecido = '" + linha["Favorecido"].ToString() + "'").Length > 1)
                {
                    // The count includes the current row, so each row sharing a favorecido code
                    // with another gets this occurrence.
                    Grava_Ocorrencia(linha["linha"].ToString(), tabFavor, "O código " + linha["Favorecido"].ToString() + " está informado para mais de um favorecido.");
                }

                // Verificar tipo de pessoa e número de inscrição do favorecido
                String tp_pessoa = linha["Tipo_Pessoa"].ToString().ToUpper();
                String nro_inscr = linha["Nro_inscricao"].ToString();

                // For F or J, the number goes to BaseUtility.ValidarCpfCnpj. A failure is reported
                // as invalid when a number was given and as not informed when the number is "0" or
                // empty. Any other non-empty type is invalid. An empty type is reported only when
                // a non-zero number was given.
                if (tp_pessoa == "F" || tp_pessoa == "J")
                {
                    if (!BaseUtility.ValidarCpfCnpj(nro_inscr, tp_pessoa))
                    {
                        if (nro_inscr != "0" && nro_inscr != "")
                        {
                            Grava_Ocorrencia(linha["linha"].ToString(), tabFavor, ce_Cpj_Cnpj_Favorecido_Invalida);
                        }
                        else
                        {
                            Grava_Ocorrencia(linha["linha"].ToString(), tabFavor, ce_Cpj_Cnpj_Favorecido_Nao_inf);
                        }
                    }
                }
                else if (tp_pessoa != "")
                {
                    Grava_Ocorrencia(linha["linha"].ToString(), tabFavor, ce_Tp_Incr_Fovorecido_Invalida);
                }

                if (tp_pessoa == "" && !string.IsNullOrEmpty(nro_inscr) && nro_inscr != "0")
                {
                    Grava_Ocorrencia(linha["linha"].ToString(), tabFavor, ce_Tp_Incr_Fovorecido_Invalida);
                }

                // Identification and key must be given together, and each missing half has its own
                // message. The checks that follow run whenever an identification is present.
                if (identif_pix != "" && chave_pix == "")
                {
                    Grava_Ocorrencia(linha["linha"].ToString(), tabFavor, ce_Identificacao_Pix_Fav_Nao_inf);
                }
                else if (identif_pix == "" && chave_pix != "")
                {
                    Grava_Ocorrencia(linha["linha"].ToString(), tabFavor, ce_Chave_Pix_Fav_Nao_inf);
                }
                if (identif_pix != "")
                {
                    // Quotes are doubled before the values go into the cpfavor lookup, so a key
                    // a'b is searched as 'a''b'.
                    if (Codigo_Existe(string.Format("Select chave_aleatoria_pix from cpfavor where tipo_chave_pix = '{0}' and chave_aleatoria_pix = '{1}'"
                    , identif_pix.Replace("'", "''"), chave_pix.Replace("'", "''"))))

                    {
                        Grava_Ocorrencia(linha["linha"].ToString(), tabFavor, "O número da chave pix informada para o fornecedor " + linha["Favorecido"].ToString() + " já está cadastrada.");
                    }

                    // The sheet filter counts the current row too, so more than one match means
                    // another favorecido has the same identification and key.
                    if (_odsDados.Tables[tabFavor].Select(                "Identificacao_pix = '" + identif_pix + "' and Chave_pix = '" + chave_pix + "'").Length > 1)
                    {
                        Grava_Ocorrencia(linha["linha"].ToString(), tabFavor, "O número da chave pix " + linha["Chave_pix"].ToString() + " está informada para mais de um favorecido.");
                    }
                    // For type 01, a key passes the digits test when SoNumeros leaves its length
                    // unchanged. A passing key shorter than 11 characters gets the area-code
                    // message, and one of 12 characters is rejected, so 11 and 13 pass (13 being
                    // the TamColuna limit above). A key that fails the digits test is rejected as
                    // well.
                    if (identif_pix == "01")
                    {
                        String ddd_chave_pix = BaseUtility.SoNumeros(chave_pix);
                       
                        if (chave_pix.Length == ddd_chave_pix.Length)
                        {
                            if (ddd_chave_pix.Length < 11)
                            {
                                Grava_Ocorrencia(linha["linha"].ToString(), tabFavor, "Informe o número do DDD da chave pix");
                            }
                            else if (chave_pix.Length == 12)
                            {
                                Grava_Ocorrencia(linha["linha"].ToString(), tabFavor, "Número de telefone da chave pix informado está incorreto");
                            }
                        }
                        else
                        {
                            Grava_Ocorrencia(linha["linha"].ToString(), tabFavor, "Número de telefone da chave pix informado está incorreto");
                        }
                    }
                    if (identif_pix == "02")
                    {
                        // ValidarEmail is called with true and null, and its result alone decides
                        // whether the occurrence is written.
                        if (!BaseUtility.ValidarEmail(chave_pix, true, null))
                        {
                            Grava_Ocorrencia(linha["linha"].ToString(), tabFavor, "A chave pix e-mail está inválido");
                        }

                    }
                    // For type 03, the length of the SoNumeros result picks the check. Up to 11
                    // characters goes to ValidarCpf and 12 to 14 goes to validarCnpj. Fifteen or
                    // more is reported as an incorrect CNPJ without further validation.
                    if (identif_pix == "03")
                    {
                        String cpfcnpj_chave_pix = BaseUtility.SoNumeros(chave_pix);
                       
                        if (cpfcnpj_chave_pix.Length < 12)
                        {
                            if(!BaseUtility.ValidarCpf(cpfcnpj_chave_pix))
                                Grava_Ocorrencia(linha["linha"].ToString(), tabFavor, "Número da chave pix CPF informado está incorreto");                                                                                              
                        }
                        else if (cpfcnpj_chave_pix.Length > 11 && cpfcnpj_chave_pix.Length<15)
                        {
                            if (!BaseUtility.validarCnpj(cpfcnpj_chave_pix))
                                Grava_Ocorrencia(linha["linha"].ToString(), tabFavor, "Número da chave pix CNPJ informado está incorreto");
                        }
                        else
                        {
                            Grava_Ocorrencia(linha["linha"].ToString(), tabFavor, "Número da chave pix CNPJ informado está incorreto");
                        }
                    }
                    // A random key (04) must be exactly 32 characters with no spaces.
                    // Importa_Favorecido relies on that length when it splits the key into groups
                    // of 8, 4, 4, 4 and 12.
                    if (identif_pix == "04")
                    {
                        if (chave_pix.Length != 32 || chave_pix.Contains(" "))
                        {
                            Grava_Ocorrencia(linha["linha"].ToString(), tabFavor, "Número da chave pix inválido");
                        }
                    }
                    
                    
                }
            }
        }
    }

    /// <summary>
    /// Checks each activity row: CNAE and supplier present; lengths; the five percentages; the
    /// service classification list; duplicate CNAE per supplier; the 0/1 flags; and the
    /// income-nature code. A NaturezaRendimentos instance is created per row to supply the valid
    /// codes.
    /// </summary>
    void Verifica_Colunas_Atividades_Economicas()
    {
        if (_odsDados.Tables[tabAtvEcon] != null)
        {
            decimal valoradept;
  
            foreach (DataRow linha in _odsDados.Tables[tabAtvEcon].Rows)
            {
                String classif = "";
                NaturezaRendimentos naturezaRend = new NaturezaRendimentos();

                // Verifica Campos nulos e brancos

                NulosBrancos(linha, "Cnae", tabAtvEcon, ce_Cnae_Nao_inf);
                NulosBrancos(linha, "Fornecedor", tabAtvEcon, ce_Fornecedor_Invalido);

                // Verificar tamanho

                TamColuna(linha, "Fornecedor", 12, tabAtvEcon, ce_Codigo_Fornecedor_irregular);
                TamColuna(linha, "Cnae", 9, tabAtvEcon, ce_Cnae_irregular);

                classif = linha["Classificacao"].ToString();
                // These parses keep values for the income-nature rule below. A failed parse leaves
                // 0, so unparsable text never makes that rule demand a nature code; it is reported
                // by the range checks instead.
                decimal perc_inss; decimal.TryParse(linha["Perc_inss"].ToString(), out perc_inss);
                decimal perc_irrf; decimal.TryParse(linha["Perc_irrf"].ToString(), out perc_irrf);
                decimal perc_csll; decimal.TryParse(linha["Perc_csll"].ToString(), out perc_csll);
                decimal perc_pis; decimal.TryParse(linha["Perc_pis"].ToString(), out perc_pis);
                decimal perc_cofins; decimal.TryParse(linha["Perc_cofins"].ToString(), out perc_cofins);

                // Each percentage must parse with the current culture and lie in the range 0 to
                // 100 inclusive. For example, "100" passes, while "abc" fails to parse and is
                // reported.
                if (decimal.TryParse(linha["Perc_inss"].ToString(), out valoradept))
                {
                    if (valoradept < 0 || valoradept > 100)
                    {
                        Grava_Ocorrencia(linha["linha"].ToString(), tabAtvEcon, ce_Perc_inss_irregular);
                    }                                  
                }
                else
                {
                    Grava_Ocorrencia(linha["linha"].ToString(), tabAtvEcon, ce_Perc_inss_irregular);
                }

                if (decimal.TryParse(linha["Perc_irrf"].ToString(), out valoradept))
                {
                    if (valoradept < 0 || valoradept > 100)
                    {
                        Grava_Ocorrencia(linha["linha"].ToString(), tabAtvEcon, ce_Perc_irrf_irregular);
                    }
                }
                else
                {
                    Grava_Ocorrencia(linha["linha"].ToString(), tabAtvEcon, ce_Perc_irrf_irregular);
                }

                if (decimal.TryParse(linha["Perc_csll"].ToString(), out valoradept))
                {
                    if (valoradept < 0 || valoradept > 100)
                    {
                        Grava_Ocorrencia(linha["linha"].ToString(), tabAtvEcon, ce_Perc_csll_irregular);
                    }
                }
                else
                {
                    Grava_Ocorrencia(linha["linha"].ToString(), tabAtvEcon, ce_Perc_csll_irregular);
                }

                if (decimal.TryParse(linha["Perc_pis"].ToString(), out valoradept))
                {
                    if (valoradept < 0 || valoradept > 100)
                    {                     
                        Grava_Ocorrencia(linha["linha"].ToString(), tabAtvEcon, ce_Perc_pis_irregular);
                    }
                }
                else
                {
                    Grava_Ocorrencia(linha["linha"].ToString(), tabAtvEcon, ce_Perc_pis_irregular);
                }

                if (decimal.TryParse(linha["Perc_cofins"].ToString(), out valoradept))
                {
                    if (valoradept < 0 || valoradept > 100)
                    {

                        Grava_Ocorrencia(linha["linha"].ToString(), tabAtvEcon, ce_Perc_cofins_irregular);
                    }
                }
                else
                {
                    Grava_Ocorrencia(linha["linha"].ToString(), tabAtvEcon, ce_Perc_cofins_irregular);
                }

                // Verifica a classificação de serviços prestados
                if (classif != "" && classif != "100000001" && classif != "100000002" && classif != "100000003" && classif != "100000004" && classif != "100000005"
                    && classif != "100000006" && classif != "100000007" && classif != "100000008" && classif != "100000009" && classif != "100000010"
                    && classif != "100000011" && classif != "100000012" && classif != "100000013" && classif != "100000014" && classif != "100000015"
                    && classif != "100000016" && classif != "100000017" && classif != "100000018" && classif != "100000019" && classif != "100000020"
                    && classif != "100000021" && classif != "100000022" && classif != "100000023" && classif != "100000024" && classif != "100000025"
                    && classif != "100000026" && classif != "100000027" && classif != "100000028" && classif != "100000029" && classif != "100000030"
                    && classif != "100000031")
                {
                    // Only an empty value or one of the 31 codes from 100000001 to 100000031
                    // passes.
                    Grava_Ocorrencia(linha["linha"].ToString(), tabAtvEcon, " Classificação de serviços prestados inválido.");
                }

                // Verifica se já existe CNAE no fornecedor
                if (_odsDados.Tables[tabAtvEcon].Select("Fornecedor = '" + linha["Fornecedor"].ToString() + "' and Cnae = '" + linha["Cnae"].ToString() + "'").Length > 1)
                {
                    // Two rows of one supplier with the same CNAE each get an occurrence; the same
                    // CNAE under different suppliers is allowed.
                    Grava_Ocorrencia(linha["linha"].ToString(), tabAtvEcon, "O número CNAE "+ linha["Cnae"].ToString() + " está informado para mais de uma atividade econômica.");
                }

                // Verificar se o código CNAE no registro principal
                if (linha["Ativ_principal"].ToString() != "0" && linha["Ativ_principal"].ToString() != "1")
                {
                    // Ativ_principal must be exactly the text "0" or "1", so "1.0" or "S" is
                    // reported.
                    Grava_Ocorrencia(linha["linha"].ToString(), tabAtvEcon, ce_Codigo_AtividadeInvalida);
                }

                // Verificar o código de deonraçãona folha
                if (linha["Deson_folha"].ToString() != "0" && linha["Deson_folha"].ToString() != "1")
                {
                    Grava_Ocorrencia(linha["linha"].ToString(), tabAtvEcon, ce_Codigo_Desoneracao_Invalida);
                }

                // A non-empty nature code must match a naturezaRend value from
                // DadosNaturezaRendimentos. An empty one is reported only when IRRF, CSLL, PIS or
                // COFINS parsed to a non-zero value; INSS alone does not require it.
                if (linha["natureza_rendimentos"].ToString() != "" && naturezaRend.DadosNaturezaRendimentos().Select("naturezaRend = '" + linha["natureza_rendimentos"].ToString() + "'").Count() == 0)
                {
                    Grava_Ocorrencia(linha["linha"].ToString(), tabAtvEcon, ce_Natureza_Rendimentos_Invalida);
                }
                else if (linha["natureza_rendimentos"].ToString() == "")
                {
                    if (perc_irrf != 0 || perc_csll != 0 || perc_pis != 0 || perc_cofins != 0)
                    {

                        Grava_Ocorrencia(linha["linha"].ToString(), tabAtvEcon, ce_Natureza_Rendimentos_Obrigatorio);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Checks each municipal service row for the service code's digits and sign, required service
    /// and supplier, and lengths of at most 12 and 9 characters.
    /// </summary>
    void Verifica_Colunas_Servicos_Municipais()
    {
        if (_odsDados.Tables[tabServMunic] != null)
        {
            foreach (DataRow linha in _odsDados.Tables[tabServMunic].Rows)
            {
                // Reports a Servico whose SoNumeros result differs in length from its trimmed
                // text, or whose value is below 0.
                Negativos(linha, "Servico", tabServMunic, ce_Ser_Munic_Invalida);
                
                // Verifica Nulos e brancos

                NulosBrancos(linha, "Servico", tabServMunic, ce_CodSerMunic_Nao_inf);
                NulosBrancos(linha, "Fornecedor", tabServMunic, ce_Fornecedor_Invalido);

                // Verificar Tamanho

                TamColuna(linha, "Fornecedor", 12, tabServMunic, ce_Codigo_Fornecedor_irregular);
                TamColuna(linha, "Servico", 9, tabServMunic, ce_SerMunic_irregular);
            }
        }
    }


    /// <summary>
    /// First stage of Verifica_Dados. Each supplier code must be 1 to 11 characters after trimming
    /// and absent from cpcredor. Every supplier code used in the other three sheets must exist in
    /// the supplier sheet. Returns Dados_Corretos, so any occurrence so far stops the later stages.
    /// </summary>
    Boolean Verifica_Fornecedores()
    {
        String usualcred = string.Empty;
        try
        {

            if (_Importa_Cadastro)
            {

                // Garantir que código fornecedor existe e não está sendo utilizado no sistema
                if (_odsDados.Tables[tabForn] != null)
                {
                    foreach (DataRow linha in _odsDados.Tables[tabForn].Rows)
                    {
                        usualcred = linha["Fornecedor"].ToString();

                        // Se fornecedor tem tamanho inválido não faz a consulta para evitar erros na busca
                        if (usualcred.Trim().Length == 0 || usualcred.Trim().Length >= 12)
                        {
                            // A blank code, or one of 12 or more characters after trimming, is
                            // reported without a query. For example, "ABC" is looked up in
                            // cpcredor, while a 12-character code is reported directly.
                            Grava_Ocorrencia(linha["linha"].ToString(), tabForn, ce_Fornecedor_Invalido);
                        }
                        else if (Codigo_Existe(string.Format("Select usualcred from cpcredor where usualcred =  '{0}'", usualcred.Replace("'", "''"))))
                        {
                            // Fornecedor deverá ter um código que não esteja sendo usado
                            Grava_Ocorrencia(linha["linha"].ToString(), tabForn, ce_Fornecedor_Utilizado);
                        }
                    }
                }

                // Verificar se no arquivo de favorecidos exitem todos fornecedores cadastrados
                if (_odsDados.Tables[tabFavor] != null)
                {
                    foreach (DataRow linha in _odsDados.Tables[tabFavor].Rows)
                    {
                        // usualcred carries the last code compared, so consecutive rows with the
                        // same supplier are checked once: codes A, A, B cost two Select calls. It
                        // starts from the last supplier sheet row, a code that is present in that
                        // sheet.
                        if (linha["Fornecedor"].ToString() != usualcred) // Se linha igual a anterior não precisa validar
                        {
                            usualcred = linha["Fornecedor"].ToString();
                            if (_odsDados.Tables[tabForn] != null)
                                if (_odsDados.Tables[tabForn].Select("Fornecedor = '" + usualcred + "'").Length == 0)
                                {
                                    // ce_Fornecedor_Nao_Enviado is a format, and the offending
                                    // code fills its {0}.
                                    Grava_Ocorrencia(linha["linha"].ToString(), tabFavor, string.Format(ce_Fornecedor_Nao_Enviado, linha["Fornecedor"].ToString()));
                                }
                        }
                    }
                }

                // Verificar se no arquivo de atividades econômicas exitem todos fornecedores cadastrados
                if (_odsDados.Tables[tabAtvEcon] != null)
                {
                    foreach (DataRow linha in _odsDados.Tables[tabAtvEcon].Rows)
                    {
                        // Same consecutive-row shortcut; usualcred continues from the favorecidos
                        // loop.
                        if (linha["Fornecedor"].ToString() != usualcred) // Se linha igual a anterior não precisa validar
                        {
                            usualcred = linha["Fornecedor"].ToString();
                            if (_odsDados.Tables[tabForn] != null)
                                if (_odsDados.Tables[tabForn].Select("Fornecedor = '" + usualcred + "'").Length == 0)
                                {
                                    Grava_Ocorrencia(linha["linha"].ToString(), tabAtvEcon, string.Format(ce_Fornecedor_Nao_Enviado, linha["Fornecedor"].ToString()));
                                }
                        }
                    }
                }

                // Verificar se no arquivo de serviços municipais exitem todos fornecedores cadastrados
                if (_odsDados.Tables[tabServMunic] != null)
                {
                    foreach (DataRow linha in _odsDados.Tables[tabServMunic].Rows)
                    {
                        // Same shortcut again; usualcred continues from the activities loop.
                        if (linha["Fornecedor"].ToString() != usualcred) // Se linha igual a anterior não precisa validar
                        {
                            usualcred = linha["Fornecedor"].ToString();
                            if (_odsDados.Tables[tabForn] != null)
                                if (_odsDados.Tables[tabForn].Select("Fornecedor = '" + usualcred + "'").Length == 0)
                                {
                                    Grava_Ocorrencia(linha["linha"].ToString(), tabServMunic, string.Format(ce_Fornecedor_Nao_Enviado, linha["Fornecedor"].ToString()));
                                }
                        }
                    }
                }
            }
            // Occurrences from every loop above count here, so one bad row stops the
            // Verifica_Dados chain.
            return Dados_Corretos();
        }
        catch (GoExceptionOperacional oe)
        {
            throw new GoExceptionOperacional(oe.Message);
        }
        catch (Exception erro)
        {
            throw new Exception(erro.Message);
        }
    }

    /// <summary>
    /// Second stage. It repeats the supplier code check on the Fornecedor column of the favorecidos
    /// sheet. It then requires each favorecido code to parse as a decimal from 0 to 999999 and,
    /// when in range, to be unused in cpfavor both as a code and as a name.
    /// </summary>
    Boolean Verifica_Favorecidos()
    {
        decimal valoradept;
        valoradept = 0;

        String usualcred = string.Empty;

        try
        {
            if (_Importa_Cadastro)
            {
                // Garantir que código fornecedor existe e não está sendo utilizado no sistema
                if (_odsDados.Tables[tabFavor] != null)
                {
                    foreach (DataRow linha in _odsDados.Tables[tabFavor].Rows)
                    {
                        usualcred = linha["Fornecedor"].ToString();

                        // Se fornecedor tem tamanho inválido não faz a consulta para evitar erros na busca
                        if (usualcred.Trim().Length == 0 || usualcred.Trim().Length >= 12)
                        {
                            Grava_Ocorrencia(linha["linha"].ToString(), tabFavor, ce_Fornecedor_Invalido);
                        }
                        else if (Codigo_Existe(string.Format("Select usualcred from cpcredor where usualcred =  '{0}'", usualcred.Replace("'", "''"))))
                        {
                            // Fornecedor deverá ter um código que não esteja sendo usado
                            Grava_Ocorrencia(linha["linha"].ToString(), tabFavor, ce_Fornecedor_Utilizado);
                        }
                    }
                }

                if (_odsDados.Tables[tabFavor] != null)
                {
                    foreach (DataRow linha in _odsDados.Tables[tabFavor].Rows)
                    {

                        // Verifica se código do favorecido inválido
                        if (Decimal.TryParse(linha["favorecido"].ToString(), out valoradept))
                        {
                            string nomefavorecido = linha["Nome_favorecido"].ToString().Trim();

                            // The parsed decimal is formatted back to text before the lookup, so
                            // "007" is searched as '7'.
                            if (valoradept < 0 || valoradept > 999999)
                            {
                                Grava_Ocorrencia(linha["linha"].ToString(), tabFavor, ce_Codigo_Favorecido_Invalida);
                            }
                            else
                            {
                                // Verificar se o código do favorecido não está sendo utilizado no sistema
                                if (Codigo_Existe(string.Format("Select codigo from cpfavor where codigo =  '{0}'", valoradept.ToString())))
                                {
                                    Grava_Ocorrencia(linha["linha"].ToString(), tabFavor, ce_Favorecido_Utilizado);
                                }
                                // The name lookup uses the trimmed name with quotes doubled, so a
                                // name already stored in cpfavor under any code is reported.
                                if (Codigo_Existe(string.Format("Select codigo from cpfavor where favorecido =  '{0}'", nomefavorecido.Replace("'", "''"))))
                                {
                                    Grava_Ocorrencia(linha["linha"].ToString(), tabFavor, ce_Nome_Favorecido_Utilizado);
                                }

                            }
                        }
                        else
                        {
                            Grava_Ocorrencia(linha["linha"].ToString(), tabFavor, ce_Codigo_Favorecido_Invalida);
                        }
                 
                    }
                }
            }
            return Dados_Corretos();
        }
        catch (GoExceptionOperacional oe)
        {
            throw new GoExceptionOperacional(oe.Message);
        }
        catch (Exception erro)
        {
            throw new Exception(erro.Message);
        }
    }

    /// <summary>
    /// Third stage. It checks only the supplier codes of the activities sheet, against the length
    /// rule and cpcredor.
    /// </summary>
    Boolean Verifica_Atividades_Economicas()
    {
        try
        {
            if (_Importa_Cadastro)
            {
                if (_odsDados.Tables[tabAtvEcon] != null)
                {
                    foreach (DataRow linha in _odsDados.Tables[tabAtvEcon].Rows)
                    {
                        String usualcred = linha["Fornecedor"].ToString();

                        // Se fornecedor tem tamanho inválido não faz a consulta para evitar erros na busca
                        if (usualcred.Trim().Length == 0 || usualcred.Trim().Length >= 12)
                        {
                            Grava_Ocorrencia(linha["linha"].ToString(), tabAtvEcon, ce_Fornecedor_Invalido);
                        }
                        else if (Codigo_Existe(string.Format("Select usualcred from cpcredor where usualcred =  '{0}'", usualcred.Replace("'", "''"))))
                        {
                            // Fornecedor deverá ter um código que não esteja sendo usado
                            Grava_Ocorrencia(linha["linha"].ToString(), tabAtvEcon, ce_Fornecedor_Utilizado);
                        }
                    }
                }
            }


            return Dados_Corretos();
        }
        catch (GoExceptionOperacional oe)
        {
            throw new GoExceptionOperacional(oe.Message);
        }
        catch (Exception erro)
        {
            throw new Exception(erro.Message);
        }
    }

    /// <summary>
    /// Fourth stage. It applies the same supplier code checks to the municipal services sheet.
    /// </summary>
    Boolean Verifica_Servicos_Municipais()
    {
        try
        {
            if (_Importa_Cadastro)
            {
                if (_odsDados.Tables[tabServMunic] != null)
                {
                    foreach (DataRow linha in _odsDados.Tables[tabServMunic].Rows)
                    {
                        String usualcred = linha["Fornecedor"].ToString();

                        // Se fornecedor tem tamanho inválido não faz a consulta para evitar erros na busca
                        if (usualcred.Trim().Length == 0 || usualcred.Trim().Length >= 12)
                        {
                            Grava_Ocorrencia(linha["linha"].ToString(), tabServMunic, ce_Fornecedor_Invalido);
                        }
                        else if (Codigo_Existe(string.Format("Select usualcred from cpcredor where usualcred =  '{0}'", usualcred.Replace("'", "''"))))
                        {
                            // Fornecedor deverá ter um código que não esteja sendo usado
                            Grava_Ocorrencia(linha["linha"].ToString(), tabServMunic, ce_Fornecedor_Utilizado);
                        }
                    }
                }
            }

            return Dados_Corretos();
        }
        catch (GoExceptionOperacional oe)
        {
            throw new GoExceptionOperacional(oe.Message);
        }
        catch (Exception erro)
        {
            throw new Exception(erro.Message);
        }
    }

    /// <summary>
    /// Reports when the column's text is empty or whitespace. A DBNull would also count, since its
    /// ToString is empty.
    /// </summary>
    void NulosBrancos(DataRow row, String col, String tabela, String ocorrencia)
    {
        if (string.IsNullOrWhiteSpace(row[col].ToString()))
        {
            Grava_Ocorrencia(row["linha"].ToString(), tabela, ocorrencia);
        }
    }

    /// <summary>
    /// Reports blank text, text whose SoNumeros result has a different length from the trimmed
    /// text, or a value below 1. The || short-circuits, so Convert.ToDecimal runs only once the
    /// length test passes, and it converts the raw cell rather than the trimmed text.
    /// </summary>
    void NulosZeroNeg(DataRow row, String col, String tabela, String ocorrencia)
    {
        if (string.IsNullOrWhiteSpace(row[col].ToString())
            || BaseUtility.SoNumeros(row[col].ToString()).Length != row[col].ToString().Trim().Length
            || Convert.ToDecimal(row[col]) < 1)
        {
            Grava_Ocorrencia(row["linha"].ToString(), tabela, ocorrencia);
        }
    }

    /// <summary>
    /// Works like NulosZeroNeg without the blank test and with 0 allowed: only the length
    /// comparison and a value below 0 are reported.
    /// </summary>
    void Negativos(DataRow row, String col, String tabela, String ocorrencia)
    {
        if (BaseUtility.SoNumeros(row[col].ToString()).Length != row[col].ToString().Trim().Length
            || Convert.ToDecimal(row[col]) < 0)
        {
            Grava_Ocorrencia(row["linha"].ToString(), tabela, ocorrencia);
        }
    }

    /// <summary>
    /// Compares the trimmed text length with tam. An equal length passes, so a 12-character code
    /// checked with tam 12 is accepted.
    /// </summary>
    void TamColuna(DataRow row, String col, int tam, String tabela, String ocorrencia)
    {
        if (row[col].ToString().Trim().Length > tam)
        {
            Grava_Ocorrencia(row["linha"].ToString(), tabela, ocorrencia);
        }
    }

    /// <summary>
    /// Overload that passes true for obrigatorio.
    /// </summary>
    void Pesquisa_Codigo(String tabela, String coluna, String querie, String ocorrencia, String ocor_zero)
    {
        Pesquisa_Codigo(tabela, coluna, querie, ocorrencia, ocor_zero, true);
    }

    /// <summary>
    /// Looks up each row's value in coluna with querie. When querie contains '{0}', the trimmed
    /// text is used with its quotes doubled. Otherwise the value goes through Int32.TryParse and
    /// its integer text is used, so non-integer text becomes "0". Values "" and "0" are skipped,
    /// and a code not found is reported with ocorrencia formatted with the value. For example,
    /// Municipio "123" runs select codigo from ilmunic where codigo = 123.
    /// </summary>
    void Pesquisa_Codigo(String tabela, String coluna, String querie, String ocorrencia, String ocor_zero, Boolean obrigatorio)
    {
        try
        {
            int codigo;
            foreach (DataRow linha in _odsDados.Tables[tabela].Rows)
            {
                codigo = 0;
                Int32.TryParse(linha[coluna].ToString(), out codigo);
                string valor = querie.Contains("'{0}'") ? linha[coluna].ToString().Trim() : codigo.ToString();
                if (valor != "" && valor != "0" && !Codigo_Existe(string.Format(querie, valor.Replace("'", "''"))))
                {
                    Grava_Ocorrencia(linha["linha"].ToString(), tabela, string.Format(ocorrencia, valor));
                }
            }
        }
        catch (GoExceptionOperacional oe)
        {
            throw new GoExceptionOperacional(oe.Message);
        }
        catch (Exception erro)
        {
            throw new Exception(erro.Message);
        }

    }

    /// <summary>
    /// Runs querie through csDALTelmerix.ExecuteQuery, which fills s_Codigo with a single string.
    /// An empty or "0" result counts as not found, so a stored code of 0 is also treated as absent.
    /// The data access object is built with its parameterless constructor, not with
    /// _string_Conexao.
    /// </summary>
    Boolean Codigo_Existe(String querie)
    {

        DALTelmerix.csDALTelmerix p_oDALTelmerix = new DALTelmerix.csDALTelmerix();
        System.Data.Common.DbCommand cmd = p_oDALTelmerix.Cria_Comando(querie);
        cmd.CommandType = CommandType.Text;
        try
        {
            string s_Codigo = string.Empty;

            p_oDALTelmerix.ExecuteQuery(ref cmd, ref s_Codigo);
            if (string.IsNullOrWhiteSpace(s_Codigo) || s_Codigo == "0")
            {
                return false;
            }
            return true;

        }
        catch (Exception erro)
        {
            throw new Exception(erro.Message.ToString());
        }
        finally
        {
            // The command is disposed whether the query succeeded or threw.
            cmd.Dispose();
            p_oDALTelmerix = null;
        }
    }

    //----------------------------------------------------------------
    // Dataset de ocorrencias do arquivo de envio
    private Boolean Dados_Corretos()
    {
        // True while _odtOcorr is empty. It relies on CriaDataSet_Ocorrencias having created the
        // table first, which Verifica_Estrutura does before Verifica_Dados runs.
        return _odtOcorr.Rows.Count == 0;
    }

    /// <summary>
    /// Builds the three-table DataSet that Valida_Arquivo returns and ImprimirOcorrencias binds:
    /// Ocorrencias (sheet code, sheet label, row, message), Logo and Resumo. The fields _odtOcorr,
    /// _odtLogo and _odtResumo point into that DataSet, so rows added later appear in the returned
    /// result.
    /// </summary>
    void CriaDataSet_Ocorrencias()
    {
        _odsOcorr = new System.Data.DataSet();
        _odtOcorr = new DataTable("Ocorrencias");

        DataColumn dc = new DataColumn("cod_plan", typeof(int));
        DataColumn dc2 = new DataColumn("planilha", typeof(string));
        DataColumn dc3 = new DataColumn("linha", typeof(int));
        DataColumn dc4 = new DataColumn("Ocorrencia", typeof(string));
        _odtOcorr.Columns.Add(dc);
        _odtOcorr.Columns.Add(dc2);
        _odtOcorr.Columns.Add(dc3);
        _odtOcorr.Columns.Add(dc4);

        _odsOcorr.Tables.Add(_odtOcorr);

        _odtLogo = new DataTable("Logo");
        _odtLogo.Columns.Add("codigo_logo", typeof(int));
        _odtLogo.Columns.Add("logo", typeof(byte[]));
        _odtLogo.Columns.Add("posicaologo", typeof(int));
        _odtLogo.Columns.Add("logorodape", typeof(byte[]));
        _odtLogo.Columns.Add("temrodape", typeof(bool));
        _odsOcorr.Tables.Add(_odtLogo);

        _odtResumo = new DataTable("Resumo");
        _odtResumo.Columns.Add("qtde_forn", typeof(int));
        _odtResumo.Columns.Add("qtde_favor", typeof(int));
        _odtResumo.Columns.Add("qtde_at_econ", typeof(int));
        _odtResumo.Columns.Add("qtde_ser_mun", typeof(int));
        _odsOcorr.Tables.Add(_odtResumo);

        // Logo is filled at once, while Resumo stays empty until Importa_Dados adds its single
        // count row.
        Carrega_Logo();
    }

    /// <summary>
    /// Maps the sheet name to cod_plan 0 to 3, in the order suppliers, favorecidos, activities,
    /// services. It then adds one row with that code, a display label, the row number parsed from
    /// linha, and the message. Favorecidos and services get the labels "Favorecido" and "Serviços
    /// municipais", and the other two get their table names. A planilha outside the four names adds
    /// nothing.
    /// </summary>
    void Grava_Ocorrencia(string linha, string planilha, string ocorrencia)
    {
        int cod_plan = 0;

        // Valores dos códigode planilha
        if (planilha == tabForn)
        {
            cod_plan = 0;
        }
        else if (planilha == tabFavor)
        {
            cod_plan = 1;
        }
        else if (planilha == tabAtvEcon)
        {
            cod_plan = 2;
        }
        else if (planilha == tabServMunic)
        {
            cod_plan = 3;
        }

        if (planilha == tabForn)
        {
            // Convert.ToInt32 needs integer text, which every caller supplies from the linha
            // column set by DadosColunasAdicionais.
            _odtOcorr.Rows.Add(cod_plan, tabForn, Convert.ToInt32(linha), ocorrencia);
        }
        else if (planilha == tabFavor)
        {
            _odtOcorr.Rows.Add(cod_plan, "Favorecido", Convert.ToInt32(linha), ocorrencia);
        }
        else if (planilha == tabAtvEcon)
        {
            _odtOcorr.Rows.Add(cod_plan, tabAtvEcon, Convert.ToInt32(linha), ocorrencia);
        }
        else if (planilha == tabServMunic)
        {
            _odtOcorr.Rows.Add(cod_plan, "Serviços municipais", Convert.ToInt32(linha), ocorrencia);
        }
    }

    /// <summary>
    /// Reads the LOGO1, LOGORODAPE and LOGOPOSICAO parameters through ParamSistema.ListaParametros
    /// and stores them in one Logo row. The list is read in groups of four starting at index 1: the
    /// name at pos, a text value at pos + 1 and a binary value at pos + 2. For example, 9 entries
    /// give names at 1 and 5. No row is added when fewer than two entries come back.
    /// </summary>
    void Carrega_Logo()
    {
        ParamSistema p_oParamSistema = new ParamSistema();
        ArrayList p_oLista = null;
        try
        {
            int _codigo_logo = 0;
            int _posicaologo = 0;
            Boolean _temrodape = false;
            byte[] _logorodape = null;
            byte[] _logo = null;

            p_oLista = p_oParamSistema.ListaParametros(0, "'LOGO1','LOGORODAPE','LOGOPOSICAO'");
            if (p_oLista.Count >= 2)
            {
                for (int pos = 1; pos < p_oLista.Count; pos += 4)
                {
                    if (p_oLista[pos].ToString() == "LOGO1")
                    {
                        // A DBNull entry has an empty ToString and is skipped. A byte array's
                        // ToString is its type name, so it passes and is cast.
                        if (!string.IsNullOrWhiteSpace(p_oLista[pos + 2].ToString()))
                        {
                            _logo = (Byte[])p_oLista[pos + 2];
                        }
                    }
                    else if (p_oLista[pos].ToString() == "LOGORODAPE")
                    {
                        if (!string.IsNullOrWhiteSpace(p_oLista[pos + 2].ToString()))
                        {
                            _logorodape = (Byte[])p_oLista[pos + 2];
                            // _temrodape becomes true only when a footer image was found.
                            _temrodape = true;
                        }
                    }
                    else if (p_oLista[pos].ToString() == "LOGOPOSICAO")
                    {
                        if (!string.IsNullOrWhiteSpace(p_oLista[pos + 1].ToString()))
                        {
                            // The position comes from the text slot at pos + 1, unlike the images,
                            // which come from pos + 2.
                            _posicaologo = Convert.ToInt32(p_oLista[pos + 1]);
                        }
                    }
                }

                // _codigo_logo is 0 in this row, since nothing above changes it.
                _odtLogo.Rows.Add(_codigo_logo, _logo, _posicaologo, _logorodape, _temrodape);
            }
            return;
        }
        catch (GoException oe)
        {
            throw new GoException(oe.Message);
        }
        catch (GoExceptionOperacional oe)
        {
            throw new GoExceptionOperacional(oe.Message);
        }
        catch (Exception err)
        {
            throw new Exception(err.Message);
        }
        finally
        {
            p_oParamSistema = null;
            p_oLista = null;
        }
    }

    /// <summary>
    /// Builds the whole import as one SQL batch in _scripts. It starts with a Set dateformat dmy
    /// line, so the dd/MM/yyyy date strings from Importa_Fornecedor are read day first. Then come
    /// the inserts for cpcredor, cpfavor, favorecidos_fornecedores, fornec_trib_fed and
    /// fornec_trib_munic, then the retention updates from Totalizacoes. The batch runs in one
    /// transaction with a 3600-second timeout, so either every statement succeeds or the rollback
    /// undoes the batch.
    /// </summary>
    void Importa_Dados()
    {
        try
        {
            _scripts = new StringBuilder();
            _scripts.AppendLine(@"Set dateformat dmy");

            if (_Importa_Cadastro)
            {
                // The call order matters: Totalizacoes appends updates that join cpcredor to the
                // fornec_trib_fed and fornec_trib_munic rows inserted earlier in the same batch.
                Importa_Fornecedor();
                Importa_Favorecido();
                Importa_Favor_Tributos();
                Importa_Atividades_Economicas();
                Importa_Servico_Municipais();
                Totalizacoes();
                // Resumo records the row counts of the four sheets. The favorecidos count covers
                // both cpfavor and favorecidos_fornecedores, since that sheet feeds both tables.
                _odtResumo.Rows.Add(_odsDados.Tables[tabForn].Rows.Count, _odsDados.Tables[tabFavor].Rows.Count, _odsDados.Tables[tabAtvEcon].Rows.Count, _odsDados.Tables[tabServMunic].Rows.Count);
            }

            Executa_Querie(_scripts.ToString(), 3600);
            // AcceptChanges runs only after the script has committed, and it marks every _odsDados
            // row as unchanged.
            _odsDados.AcceptChanges();
        }
        catch (Exception erro)
        {
            throw new Exception(erro.Message.ToString());
        }
    }

    /// <summary>
    /// Sends querie as one text command on a connection built from _string_Conexao with the
    /// SqlClient provider name, inside a transaction. On any exception it rolls back and rethrows
    /// the message.
    /// </summary>
    void Executa_Querie(string querie, int timeout)
    {
        DALTelmerix.csDALTelmerix p_oDALTelmerix =
            new DALTelmerix.csDALTelmerix(_string_Conexao, "System.Data.SqlClient", true);

        DbCommand cmd = p_oDALTelmerix.Cria_Comando(querie);

        cmd.CommandType = CommandType.Text;
        cmd.CommandTimeout = timeout;

        try
        {
            // The transaction is begun on the data access object and attached to the command
            // before execution, and Commit and Rollback go through that same object.
            cmd.Transaction = p_oDALTelmerix.BeginTransaction();
            p_oDALTelmerix.ExecuteNonQuery(ref cmd);
            p_oDALTelmerix.Commit();
            return;
        }
        catch (Exception erro)
        {
            p_oDALTelmerix.Rollback();
            throw new Exception(erro.Message.ToString());
        }
        finally
        {
            cmd.Dispose();
            p_oDALTelmerix = null;
        }
    }

    /// <summary>
    /// Appends ",name" to _colunas. Callers strip the leading comma once, when the INSERT header is
    /// written.
    /// </summary>
    void incluir_coluna_Insert(string nomeColuna)
    {
        _colunas.Append(string.Format(",{0}", nomeColuna.ToString()));
    }

    /// <summary>
    /// Quotes the trimmed value, so callers must double any embedded quotes beforehand. The column
    /// name is added only while insert is true, which is for the first row of each INSERT
    /// statement.
    /// </summary>
    void Incluir_Coluna_String(string nomeColuna, string col, Boolean insert)
    {
        if (insert)
        {
            incluir_coluna_Insert(nomeColuna);
        }
        _valores.Append(string.Format(", '{0}'", col.Trim()));
    }

    /// <summary>
    /// Empty text becomes null. Anything else goes through Convert.ToInt32, which throws on text
    /// such as "1.5" or "abc" and makes Importa_Dados fail before anything is executed.
    /// </summary>
    void Incluir_Coluna_Inteira(string nomeColuna, string col, Boolean insert)
    {
        if (insert)
        {
            incluir_coluna_Insert(nomeColuna);
        }
        if (col != "")
        {
            _valores.Append(string.Format(", {0}", Convert.ToInt32(col)));
        }
        else
        {
            _valores.Append(string.Format(", null"));
        }
    }

    /// <summary>
    /// Always converts, so empty text throws. The decimal separator of the current culture becomes
    /// ".", so 5,5 from a comma-decimal culture is written as 5.5 for SQL.
    /// </summary>
    void Incluir_Coluna_Decimal(string nomeColuna, string col, Boolean insert)
    {
        if (insert)
        {
            incluir_coluna_Insert(nomeColuna);
        }
        _valores.Append(string.Format(", {0}", Convert.ToDecimal(col).ToString().Replace(",", ".")));
    }

    /// <summary>
    /// Empty text becomes null. Other text is converted to decimal and written with the culture's
    /// formatting, without the comma replacement that Incluir_Coluna_Decimal applies.
    /// </summary>
    void Incluir_Coluna_Numerico(string nomeColuna, string col, Boolean insert)
    {
        if (insert)
        {
            incluir_coluna_Insert(nomeColuna);
        }
        if (col != "")
        {
            _valores.Append(string.Format(", {0}", Convert.ToDecimal(col).ToString()));
        }
        else
        {
            _valores.Append(string.Format(", null"));
        }
    }

    void Incluir_Coluna_Data(string nomeColuna, string col, Boolean insert)
    {
        if (insert)
        {
            incluir_coluna_Insert(nomeColuna);
        }
        _valores.Append(string.Format(", '{0}'", Convert.ToDateTime(col).ToString("dd/MM/yyyy")));
    }


    //-------------------------------------------------------------------
    //Importa Fornecedores

    void Importa_Fornecedor()
    {
        // Appends multi-row INSERT INTO cpcredor statements to _scripts, 500 rows each. The first
        // row of a statement also fills _colunas and writes the INSERT ... Values header, and
        // later rows are prefixed with a comma. For example, 1200 suppliers produce statements of
        // 500, 500 and 200 rows, each below SQL Server's 1000-row cap on a VALUES list.
        int cont = 0;
        string valores = "({0})";
        Boolean insert = true;

        _querie = new System.Text.StringBuilder();
        _colunas = new System.Text.StringBuilder();

        foreach (DataRow linha in _odsDados.Tables[tabForn].Rows)
        {
            _valores = new System.Text.StringBuilder();

            Incluir_Coluna_String("usualcred", linha["Fornecedor"].ToString().Replace("'", "''"), insert);
            Incluir_Coluna_String("nome", linha["Nome"].ToString().Replace("'", "''"), insert);
            Incluir_Coluna_String("tipo_pessoa", linha["Tipo_pessoa"].ToString().ToUpper().Replace("'", "''"), insert); 
            Incluir_Coluna_String("nome_fantasia", linha["Nome_Fantasia"].ToString().Replace("'", "''"), insert); 
            // baixado is fixed at 0 and reter_impostos at "N". Totalizacoes later recalculates
            // reter_impostos from the activity percentages for suppliers that have activity rows.
            Incluir_Coluna_Inteira("baixado", "0", insert);
            // Dates are written as dd/MM/yyyy text, which SQL Server reads day first because of
            // the Set dateformat dmy line at the top of the script.
            Incluir_Coluna_String("data_alteracao", DateTime.Now.ToString("dd/MM/yyyy"), insert);
            Incluir_Coluna_String("data_cadastro", DateTime.Now.ToString("dd/MM/yyyy"), insert);
            Incluir_Coluna_String("logradouro", linha["Logradouro"].ToString().Replace("'", "''"), insert);
            Incluir_Coluna_String("endereco", linha["Endereco"].ToString().Replace("'", "''"), insert);  
            Incluir_Coluna_String("nro_end", linha["Numero"].ToString().Replace("'", "''"), insert);
            Incluir_Coluna_String("complemento", linha["Complemento"].ToString().Replace("'", "''"), insert);
            Incluir_Coluna_String("bairro", linha["Bairro"].ToString().Replace("'", "''"), insert);
            Incluir_Coluna_String("cidade", linha["Cidade"].ToString().Replace("'", "''"), insert);
            Incluir_Coluna_String("estado", linha["Estado"].ToString().Replace("'", "''"), insert);
            Incluir_Coluna_Inteira("cod_munic", linha["Municipio"].ToString().Replace("'", "''"), insert);
            Incluir_Coluna_Inteira("reside_exterior", linha["Reside_exterior"].ToString(), insert);
            Incluir_Coluna_Inteira("cep", linha["Cep"].ToString(), insert);
            Incluir_Coluna_Inteira("tipo_inscricao", linha["Tipo_Inscricao"].ToString(), insert); 
            // Numero_Inscricao is written unquoted through Incluir_Coluna_Decimal, so leading
            // zeros are lost, just as in the cpcredor lookup in Verifica_Colunas_Fornecedores.
            Incluir_Coluna_Decimal("inscricao", linha["Numero_Inscricao"].ToString(), insert);
            Incluir_Coluna_Inteira("optante", linha["Optante"].ToString(), insert);
            Incluir_Coluna_Inteira("tipo_opt", linha["Tipo_opt"].ToString(), insert);
            Incluir_Coluna_Numerico("ccm", linha["CCM"].ToString(), insert);
            Incluir_Coluna_Numerico("inscr_estadual", linha["Inscricao_Estadual"].ToString(), insert);
            Incluir_Coluna_Numerico("nro_inss", linha["Nro_INSS"].ToString(), insert);
            Incluir_Coluna_String("est_natureza", linha["Nat_Juridica"].ToString().Replace("'", "''"), insert);
            Incluir_Coluna_String("contato", linha["Contato"].ToString().Replace("'", "''"), insert);
            Incluir_Coluna_String("telefone", linha["Telefone"].ToString().Replace("'", "''"), insert);
            Incluir_Coluna_String("fax", linha["Fax"].ToString().Replace("'", "''"), insert); 
            Incluir_Coluna_String("celular", linha["Celular"].ToString().Replace("'", "''"), insert); 
            Incluir_Coluna_String("ramal", linha["Ramal"].ToString().Replace("'", "''"), insert); 
            Incluir_Coluna_String("e_mail", linha["Email"].ToString().Replace("'", "''"), insert);
            Incluir_Coluna_Inteira("ativar_import_ctapagar", linha["Ativar_import_ctapagar"].ToString(), insert);
            Incluir_Coluna_String("reter_impostos", "N", insert);
            Incluir_Coluna_Inteira("obrigar_nf", linha["Obrigar_Nf"].ToString(), insert);   
            Incluir_Coluna_String("mensagem", linha["Mensagem"].ToString().Replace("'", "''"), insert);
            Incluir_Coluna_Inteira("codigo_receita_inss", linha["Cod_Receita_INSS"].ToString(), insert);
            Incluir_Coluna_Inteira("codigo_receita_irrf", linha["Cod_Receita_IRRF"].ToString(), insert);
            Incluir_Coluna_Inteira("tipo_documento", linha["Tipo_documento"].ToString(), insert);
            Incluir_Coluna_Inteira("codigo_sub_item", linha["Cod_SubItem"].ToString(), insert);
            Incluir_Coluna_String("cod_ativ", linha["Cod_Atividade"].ToString().Replace("'", "''"), insert);
            Incluir_Coluna_String("observacoes", linha["Observacoes"].ToString().Replace("'", "''"), insert);

            if (insert)
            {
                // Only the column list loses its leading comma here. The values lose theirs just
                // below, for every row.
                _colunas.Remove(0, 1);
                _querie.AppendLine(string.Format("INSERT INTO cpcredor({0})", _colunas.ToString()));
                _querie.AppendLine("Values");
                insert = false;
            }

            // Removes the comma of the leading ", " left by the helpers. The space that remains is
            // harmless in SQL.
            _valores.Remove(0, 1);
            _querie.AppendLine(string.Format(valores, _valores.ToString()));

            cont++;
            // After 500 rows the statement is flushed and the builders are reset, so the next row
            // starts a fresh INSERT header.
            if (cont >= 500)
            {
                _scripts.AppendLine(_querie.ToString());
                _scripts.AppendLine();

                _querie = new System.Text.StringBuilder();
                _colunas = new System.Text.StringBuilder();
                valores = "({0})";
                insert = true;
                cont = 0;
            }
            else
            {
                valores = ",({0})";
            }
        }
        // Flushes the last partial statement. With no supplier rows, nothing is appended.
        if (cont != 0)
        {
            _scripts.AppendLine(_querie.ToString());
            _scripts.AppendLine();
        }
    }
    //-------------------------------------------------------------------
    //Importa Favorecidos

    void Importa_Favorecido()
    {
        // Builds INSERT INTO cpfavor statements, one row per favorecidos sheet row, with the same
        // 500-row batching as Importa_Fornecedor.
        string valores = "({0})";
        Boolean insert = true;
        int cont = 0;

        _querie = new System.Text.StringBuilder();
        _colunas = new System.Text.StringBuilder();

        foreach (DataRow linha in _odsDados.Tables[tabFavor].Rows)
        {
            string str8CharPrefix = "";
            string chavecomhifen = "";
            _valores = new System.Text.StringBuilder();

            Incluir_Coluna_Inteira("codigo", linha["Favorecido"].ToString(), insert);
            Incluir_Coluna_String("favorecido", linha["Nome_favorecido"].ToString().Replace("'", "''"), insert);
            Incluir_Coluna_String("tipo_pessoa", linha["Tipo_pessoa"].ToString().ToUpper().Replace("'", "''"), insert);
            Incluir_Coluna_String("cnpj_cpf", linha["Nro_inscricao"].ToString().Replace("'", "''"), insert);
            Incluir_Coluna_Inteira("banco", linha["Banco"].ToString(), insert);
            Incluir_Coluna_Inteira("agencia", linha["Agencia"].ToString(), insert);
            Incluir_Coluna_String("conta_corrente", linha["Conta_corrente"].ToString().Replace("'", "''"), insert);
            Incluir_Coluna_String("dac_conta", linha["Dac_conta"].ToString().Replace("'", "''"), insert);
            // conta_poupanca stores "S" only for an exact S and "N" for anything else.
            Incluir_Coluna_String("conta_poupanca", linha["Poupanca"].ToString() != "S" ? "N" : "S", insert);
            Incluir_Coluna_String("tipo_conta", linha["Tipo_conta"].ToString().Replace("'", "''"), insert);
            Incluir_Coluna_String("tipo_chave_pix", linha["Identificacao_pix"].ToString().Replace("'", "''"), insert);

            chavecomhifen = linha["Chave_pix"].ToString().Replace("'", "''");

            // For a type 01 key of exactly 11 characters, the literal "55" is prepended, giving 13
            // characters. Keys of other lengths are stored as given.
            if (linha["Identificacao_pix"].ToString().Replace("'", "''") == "01" && chavecomhifen.Length == 11)
            {
                Incluir_Coluna_String("chave_aleatoria_pix", "55"+chavecomhifen, insert);
            }
            else if (linha["Identificacao_pix"].ToString().Replace("'", "''") == "04")
            {
                string chave1 = string.Empty;
                string chave2 = string.Empty;
                string chave3 = string.Empty;
                string chave4 = string.Empty;
                string chave5 = string.Empty;
                string chavepix = linha["Chave_pix"].ToString();
                // Splits the 32-character random key into groups of 8, 4, 4, 4 and 12 joined by
                // hyphens: 0123456789abcdef0123456789abcdef becomes
                // 01234567-89ab-cdef-0123-456789abcdef. The length check in
                // Verifica_Colunas_Favorecidos ensures 32 characters here, since the import runs
                // only when there are no occurrences.
                chave1 = chavepix.Substring(0, 8);
                chave2 = chavepix.Substring(8, 4);
                chave3 = chavepix.Substring(12, 4);
                chave4 = chavepix.Substring(16, 4);
                chave5 = chavepix.Substring(20, 12);
                str8CharPrefix = chave1 + "-" + chave2 + "-" + chave3 + "-" + chave4 + "-" + chave5;
                Incluir_Coluna_String("chave_aleatoria_pix", str8CharPrefix.Replace("'", "''"), insert);
            }
            else
            {
                Incluir_Coluna_String("chave_aleatoria_pix", linha["Chave_pix"].ToString().Replace("'", "''"), insert);
            }


            // This call and the second Remove(0, 1) below strip the comma and then the space of
            // the leading ", ".
            _valores.Remove(0, 1);

            if (insert)
            {
                _colunas.Remove(0, 1);
                _querie.AppendLine(string.Format("INSERT INTO cpfavor({0})", _colunas.ToString()));
                _querie.AppendLine("Values");
                insert = false;
            }

            _valores.Remove(0, 1);
            _querie.AppendLine(string.Format(valores, _valores.ToString()));

            cont++;
            if (cont >= 500)
            {
                _scripts.AppendLine(_querie.ToString());
                _scripts.AppendLine();

                _querie = new System.Text.StringBuilder();
                _colunas = new System.Text.StringBuilder();
                valores = "({0})";
                insert = true;
                cont = 0;
            }
            else
            {
                valores = ",({0})";
            }
        }

        if (cont != 0)
        {
            _scripts.AppendLine(_querie.ToString());
            _scripts.AppendLine();
        }
    }

    //-------------------------------------------------------------------
    //Importa Favorecidos

    void Importa_Favor_Tributos()
    {
        // Writes one favorecidos_fornecedores row per favorecidos sheet row. Each row links the
        // supplier code and the favorecido code with the payment type and the principal flag, with
        // batching as in Importa_Fornecedor.
        int cont = 0;
        string valores = "({0})";
        Boolean insert = true;

        _querie = new System.Text.StringBuilder();
        _colunas = new System.Text.StringBuilder();

        foreach (DataRow linha in _odsDados.Tables[tabFavor].Rows)
        {
            _valores = new System.Text.StringBuilder();

            Incluir_Coluna_String("codFornecedor", linha["Fornecedor"].ToString().Replace("'", "''"), insert);
            Incluir_Coluna_Inteira("codFavorecido", linha["Favorecido"].ToString(), insert);
            Incluir_Coluna_String("tipo_pagamento", linha["Tipo_pagamento"].ToString().Replace("'", "''"), insert);

            // Principal goes through Convert.ToInt32, so it must be integer text; the "0" default
            // covers blanks.
            Incluir_Coluna_Inteira("principal", linha["Principal"].ToString(), insert);

            _valores.Remove(0, 1);

            if (insert)
            {
                _colunas.Remove(0, 1);
                _querie.AppendLine(string.Format("INSERT INTO favorecidos_fornecedores({0})", _colunas.ToString()));
                _querie.AppendLine("Values");
                insert = false;
            }

            _valores.Remove(0, 1);
            _querie.AppendLine(string.Format(valores, _valores.ToString()));

            cont++;
            if (cont >= 500)
            {
                _scripts.AppendLine(_querie.ToString());
                _scripts.AppendLine();

                _querie = new System.Text.StringBuilder();
                _colunas = new System.Text.StringBuilder();
                valores = "({0})";
                insert = true;
                cont = 0;
            }
            else
            {
                valores = ",({0})";
            }
        }
        if (cont != 0)
        {
            _scripts.AppendLine(_querie.ToString());
            _scripts.AppendLine();
        }
    }

    //-------------------------------------------------------------------
    //Importa Atividades Econômicas

    void Importa_Atividades_Economicas()
    {
        // Writes one fornec_trib_fed row per activity row, with the same 500-row batching. The
        // five percentages go through Incluir_Coluna_Decimal, which needs non-empty text. The "0"
        // defaults in EliminaNulos provide that, and unparsable text was already reported as an
        // occurrence.
        int cont = 0;
        string valores = "({0})";
        Boolean insert = true;

        _querie = new System.Text.StringBuilder();
        _colunas = new System.Text.StringBuilder();

        foreach (DataRow linha in _odsDados.Tables[tabAtvEcon].Rows)
        {
            _valores = new System.Text.StringBuilder();

            Incluir_Coluna_String("fornecedor", linha["Fornecedor"].ToString().Replace("'", "''"), insert); 
            Incluir_Coluna_String("cnae", linha["Cnae"].ToString().Replace("'", "''"), insert);
            Incluir_Coluna_Inteira("principal", linha["Ativ_principal"].ToString(), insert);
            Incluir_Coluna_Inteira("des_folha_pag", linha["Deson_folha"].ToString(), insert);
            Incluir_Coluna_Decimal("perc_inss", linha["Perc_inss"].ToString(), insert);
            Incluir_Coluna_Decimal("perc_irrf", linha["Perc_irrf"].ToString(), insert);
            Incluir_Coluna_Decimal("perc_csll", linha["Perc_csll"].ToString().Replace("'", "''"), insert);
            Incluir_Coluna_Decimal("perc_pis", linha["Perc_pis"].ToString().Replace("'", "''"), insert);
            Incluir_Coluna_Decimal("perc_cofins", linha["Perc_cofins"].ToString(), insert);
            // An empty classification or income-nature code is written as null.
            Incluir_Coluna_Inteira("classif_servico", linha["Classificacao"].ToString(), insert);
            Incluir_Coluna_Inteira("natureza_rendimentos", linha["Natureza_Rendimentos"].ToString(), insert);



            _valores.Remove(0, 1);

            if (insert)
            {
                _colunas.Remove(0, 1);
                _querie.AppendLine(string.Format("INSERT INTO fornec_trib_fed({0})", _colunas.ToString()));
                _querie.AppendLine("Values");
                insert = false;
            }

            _valores.Remove(0, 1);
            _querie.AppendLine(string.Format(valores, _valores.ToString()));

            cont++;
            if (cont >= 500)
            {
                _scripts.AppendLine(_querie.ToString());
                _scripts.AppendLine();

                _querie = new System.Text.StringBuilder();
                _colunas = new System.Text.StringBuilder();
                valores = "({0})";
                insert = true;
                cont = 0;
            }
            else
            {
                valores = ",({0})";
            }
        }
        if (cont != 0)
        {
            _scripts.AppendLine(_querie.ToString());
            _scripts.AppendLine();
        }
    }

    //-------------------------------------------------------------------
    //Importa Serviços Municipais

    void Importa_Servico_Municipais()
    {
        // Writes one fornec_trib_munic row per service row, with the same 500-row batching.
        int cont = 0;
        string valores = "({0})";
        Boolean insert = true;

        _querie = new System.Text.StringBuilder();
        _colunas = new System.Text.StringBuilder();

        foreach (DataRow linha in _odsDados.Tables[tabServMunic].Rows)
        {
            _valores = new System.Text.StringBuilder();

            Incluir_Coluna_String("fornecedor", linha["Fornecedor"].ToString().Replace("'", "''"), insert);
            Incluir_Coluna_Inteira("principal", linha["Principal"].ToString(), insert);
            // servico is written unquoted through Convert.ToDecimal, so "00123" is stored as 123.
            Incluir_Coluna_Decimal("servico", linha["Servico"].ToString(), insert);
            Incluir_Coluna_Decimal("perc_iss", linha["Perc_iss"].ToString(), insert);
        
            _valores.Remove(0, 1);

            if (insert)
            {
                _colunas.Remove(0, 1);
                _querie.AppendLine(string.Format("INSERT INTO fornec_trib_munic({0})", _colunas.ToString()));
                _querie.AppendLine("Values");
                insert = false;
            }

            _valores.Remove(0, 1);
            _querie.AppendLine(string.Format(valores, _valores.ToString()));

            cont++;
            if (cont >= 500)
            {
                _scripts.AppendLine(_querie.ToString());
                _scripts.AppendLine();

                _querie = new System.Text.StringBuilder();
                _colunas = new System.Text.StringBuilder();
                valores = "({0})";
                insert = true;
                cont = 0;
            }
            else
            {
                valores = ",({0})";
            }
        }
        if (cont != 0)
        {
            _scripts.AppendLine(_querie.ToString());
            _scripts.AppendLine();
        }
    }

    /// <summary>
    /// Appends two UPDATE statements that set the cpcredor retention flags, limited to the supplier
    /// codes in this upload. The codes are joined into a quoted list for dbo.GLBSF_SPLIT: codes A
    /// and B give ",A,B", then ",A,B', ','", and finally "'A,B', ','" after the leading comma is
    /// dropped and a quote inserted. That final text supplies the function's two arguments.
    /// </summary>
    void Totalizacoes()
    {
        _querie = new StringBuilder();
        StringBuilder _codigos = new StringBuilder();

        try
        {
            //Grava fornecedores no script montado
            foreach (DataRow linha in _odsDados.Tables[tabForn].Rows)
            {
                _codigos.Append(",");
                _codigos.Append(linha["Fornecedor"].ToString().Replace("'", "''"));
            }
            // The appended text closes the quoted list and adds the second argument ',' for the
            // split function.
            _codigos.Append("', ','");
            _codigos.Remove(0, 1);
            _codigos.Insert(0, "'");

            _querie.AppendLine();

            _querie.AppendLine("Update cpcredor ");
            // reter_inss and reter_irrf become 1 when the matching fornec_trib_fed percentage is
            // above 0. reter_impostos becomes S when CSLL, COFINS and PIS add up to more than 0.
            // Null percentages count as 0.
            _querie.AppendLine("Set reter_inss = Case When (isnull(t.perc_inss, 0) > 0 ) Then 1 else 0 End ");
			_querie.AppendLine("    ,reter_irrf = Case When (isnull(t.perc_irrf, 0) > 0 ) Then 1 else 0 End ");
			_querie.AppendLine("    ,reter_impostos = Case When ( ( isnull(t.perc_csll, 0) + isnull(t.perc_cofins, 0) + isnull(t.perc_pis, 0) ) > 0 ) Then 'S' else 'N' End ");
            _querie.AppendLine("from cpcredor as b ");
			_querie.AppendLine("inner join fornec_trib_fed as t on t.fornecedor = b.usualcred");
			_querie.AppendLine("inner join dbo.GLBSF_SPLIT(" + _codigos.ToString() + ") as p  on p.item = t.fornecedor");
            _querie.AppendLine();
            _querie.AppendLine("Update cpcredor ");
            // reter_iss is set from fornec_trib_munic in the same way. Suppliers with no service
            // row are not touched by this update.
            _querie.AppendLine("Set reter_iss = Case When (isnull(t.perc_iss, 0) > 0 ) Then 1 else 0 End ");
            _querie.AppendLine("from cpcredor as b ");
            _querie.AppendLine("inner join fornec_trib_munic as t on t.fornecedor = b.usualcred");
            _querie.AppendLine("inner join dbo.GLBSF_SPLIT(" + _codigos.ToString() + ") as p  on p.item = t.fornecedor");
            
            _scripts.AppendLine(_querie.ToString());
            _scripts.AppendLine();
        }
        catch (Exception err)
        {
            throw new Exception(err.Message);
        }
    }

    //-------------------------------------------------------------------
    // Imprime Ocorrências

    public StiReport ImprimirOcorrencias(DataSet oDs, String nomeArquivo)
    {
        // Expects a DataSet shaped like the one Valida_Arquivo returns, with an Ocorrencias table.
        // When that table has no rows, null is returned. Otherwise the report definition is loaded
        // from resources and nomeArquivo is exposed as the vArquivo variable. The whole DataSet is
        // then registered, so the report can bind Ocorrencias, Logo and Resumo.
        StiReport sti = null;

        try
        {
            if (oDs.Tables["Ocorrencias"].Rows.Count == 0)
            {
                return null;
            }

            sti = new StiReport();
            sti.Load(ObteRa.Properties.Resource_Stimul.ImportacaoDadosFornecedores_Xls);           
            sti.Dictionary.Variables.Add("vArquivo", nomeArquivo);

            StimulReportProcess instance = new StimulReportProcess(sti);

            sti.RegData(oDs);
            // Synchronize updates the report dictionary from the registered data, so its data
            // sources match the tables of the DataSet.
            sti.Dictionary.Synchronize();

            if (sti != null)
            {
                return sti;
            }
            else
            {
                return null;
            }
        }
        catch (GoException oe)
        {
            throw new GoException(oe.Message);
        }
        catch (GoExceptionOperacional oe)
        {
            throw new GoExceptionOperacional(oe.Message);
        }
        catch (Exception erro)
        {
            throw new Exception(erro.Message);
        }
    }

    /// <summary>
    /// Used only by Executa_Querie.
    /// </summary>
    private string _string_Conexao;
    /// <summary>
    /// Sheets read from the upload. Verifica_Estrutura renames, extends and fills defaults in them
    /// in place before any check reads them.
    /// </summary>
    private DataSet _odsDados;
    /// <summary>
    /// Returned by Valida_Arquivo; it holds _odtOcorr, _odtLogo and _odtResumo.
    /// </summary>
    private DataSet _odsOcorr;
    /// <summary>
    /// Every validation problem lands here through Grava_Ocorrencia, and its row count is what
    /// Dados_Corretos tests.
    /// </summary>
    private DataTable _odtOcorr;
    private DataTable _odtLogo;
    private DataTable _odtResumo;

    /// <summary>
    /// _querie, _valores and _colunas are scratch builders shared by the Importa_ methods. _colunas
    /// holds one INSERT's column list, _valores holds one row's values, and _querie holds the
    /// statement being built.
    /// </summary>
    private System.Text.StringBuilder _querie;
    private System.Text.StringBuilder _valores;
    private System.Text.StringBuilder _colunas;
    /// <summary>
    /// The full script executed by Importa_Dados; each Importa_ method and Totalizacoes append
    /// their statements here.
    /// </summary>
    private StringBuilder _scripts;
    /// <summary>
    /// Set by Verifica_Tabelas when the file has sheets, and cleared when the supplier sheet is
    /// empty. The database checks and the inserts run only while it is true.
    /// </summary>
    private Boolean _Importa_Cadastro;

    /// <summary>
    /// Canonical names given to the recognised sheets. NomesColunas, every check and
    /// Grava_Ocorrencia address the sheets by these names.
    /// </summary>
    private const string tabForn = "Fornecedores";
    private const string tabFavor = "Favorecidos";
    private const string tabAtvEcon = "Atividades Econômicas";
    private const string tabServMunic = "Serviços Municipais";

    /// <summary>
    /// Occurrence messages. Those containing {0} are formats that string.Format fills with the
    /// offending code.
    /// </summary>
    private const string ce_Codigo_Favorecido_Invalida = "Código do favorecido não é válido.";
    private const string ce_Fornecedor_Invalido = "Código do fornecedor não é válido.";
    private const string ce_Codigo_Fornecedor_irregular = "Coluna fornecedor excedeu tamanho máximo (12).";
    private const string ce_Fornecedor_Utilizado = "Código do fornecedor informado já está cadastrado.";
    private const string ce_Favorecido_Invalido = "Código do favorecido não é válido.";
    private const string ce_Favorecido_Utilizado = "Código do favorecido informado já está cadastrado.";
    private const string ce_Nome_Favorecido_Utilizado = "O nome do favorecido informado já está cadastrado com outro código.";
    private const string ce_Fornecedor_Nao_Enviado = "O fornecedor {0} não foi enviado na planilha de fornecedores.";
    private const string ce_Municipio_Zero = "Código do município não é válido.";
    private const string ce_Municipio_Inexistente = "Município {0} não está cadastrado.";
    private const string ce_Banco_Zero = "Código do banco não é válido.";
    private const string ce_Banco_Inexistente = "Banco {0} não está cadastrado.";
    private const string ce_Cnae_Zero = "Código CNAE é válido.";
    private const string ce_Cnae_Inexistente = "Código CNAE {0} não está cadastrado.";
    private const string ce_Nome_irregular = "Coluna razão social excedeu tamanho máximo (35)";
    private const string ce_Fornecedor_Nome_Red_irregular = "Nome fantasia do fornecedor excedeu tamanho máximo (35).";
    private const string ce_Logradouro_irregular = "Coluna logradouro do fornecedor excedeu tamanho máximo (5).";
    private const string ce_Fornecedor_Endereco_irregular = "Endereço do fornecedor excedeu tamanho máximo (40).";
    private const string ce_Numero_irregular = "Coluna número do endereço excedeu tamanho máximo (10).";
    private const string ce_Cidade_T_irregular = "Coluna cidade excedeu tamanho máximo (35).";
    private const string ce_Estado_T_irregular = "Coluna estado excedeu tamanho máximo (2).";
    private const string ce_Bairro_T_irregular = "Coluna bairro excedeu tamanho máximo (20).";
    private const string ce_Complemento_T_irregular = "Coluna complemento excedeu tamanho máximo (35).";
    private const string ce_Nat_Juridica_irregular = "Coluna natureza jurídica excedeu tamanho máximo (5).";
    private const string ce_CCM_irregular = "Coluna complemento excedeu tamanho máximo (12).";
    private const string ce_Inscricao_Estadual_irregular = "Coluna inscrição estadual excedeu tamanho máximo (14).";
    private const string ce_Nro_INSS_irregular = "Coluna número INSS excedeu tamanho máximo (11).";
    private const string ce_Ramal_irregular = "Coluna ramal excedeu tamanho máximo (20).";
    private const string ce_Fax_irregular = "Coluna fax excedeu tamanho máximo (20).";
    private const string ce_Telefone_irregular = "Coluna telefone excedeu tamanho máximo (20).";
    private const string ce_Contato_irregular = "Coluna contato excedeu tamanho máximo (40).";
    private const string ce_Celular_irregular = "Coluna celular excedeu tamanho máximo (50).";
    private const string ce_Email_irregular = "Coluna e-mail excedeu tamanho máximo (50).";
    private const string ce_Memsagem_irregular = "Coluna mensagem excedeu tamanho máximo (2048).";
    private const string ce_Cod_SubItem_irregular = "Coluna código subitem excedeu tamanho máximo (10).";
    private const string ce_Cod_Atividade_irregular = "Coluna código atividade excedeu tamanho máximo (12).";
    private const string ce_Observacoes_irregular = "Coluna observações excedeu tamanho máximo (2048).";
    private const string ce_Codigo_Favor_irregular = "Coluna favorecido excedeu tamanho máximo (6).";
    private const string ce_Nome_Favor_irregular = "Coluna nome favorecido excedeu tamanho máximo (50).";
    private const string ce_Banco_Fav_irregular = "Coluna banco do favorecido excedeu tamanho máximo (4).";
    private const string ce_Agencia_Fav_irregular = "Coluna agência do favorecido excedeu tamanho máximo (6).";
    private const string ce_cta_corrente_Fav_irregular = "Coluna conta do favorecido excedeu tamanho máximo (15).";
    private const string ce_dac_cta_Fav_irregular = "Coluna dac da conta do favorecido excedeu tamanho máximo (2).";
    private const string ce_Codigo_Fornecedor_Nao_inf = "Coluna código do fornecedor não foi informada.";
    private const string ce_Telefone_Nao_inf = "Coluna telefone não foi informada.";
    private const string ce_Contato_Nao_inf = "Coluna contato não foi informada.";
    private const string ce_CodFavor_Nao_inf = "Coluna código do favorecido não foi informada.";
    private const string ce_NomeFavor_Nao_inf = "Coluna nome do favorecido não informada.";
    private const string ce_Nome_Nao_inf = "Coluna razão social não foi informada.";
    private const string ce_NomeRed_Nao_inf = "Coluna nome fantasia não foi informada.";
    private const string ce_Endereco_Nao_inf = "Coluna endereço não foi informada.";
    private const string ce_Cidade_Nao_inf = "Coluna cidade não foi informada.";
    private const string ce_Estado_Nao_inf = "Coluna estado não foi informada.";
    private const string ce_Cep_Nao_inf = "Coluna Cep não foi informada.";
    private const string ce_Incr_Fornec_Nao_inf = "Coluna número de inscrição do fornecedor não foi informada.";
    private const string ce_Tp_Pessoa_Fornec_Nao_inf = "Coluna tipo pessoa do fornecedor não foi informada.";
    private const string ce_Tp_Pessoa_Favor_Nao_inf = "Coluna tipo pessoa do favorecido não foi informada.";
    private const string ce_CodSerMunic_Nao_inf = "Coluna código do serviço não foi informada.";
    private const string ce_Cnae_Nao_inf = "Coluna código CNAE não foi informada.";
    private const string ce_Codigo_Desoneracao_Invalida = "Código de desoneração da folha de pagamento não é válido.";
    private const string ce_Codigo_AtividadeInvalida = "Código atividade principal não é válido.";
    private const string ce_Cpj_Cnpj_Favorecido_Invalida = "Número do Cpf/Cnpj do favorecido não é válido.";
    private const string ce_Cpj_Cnpj_Favorecido_Nao_inf = "Coluna nro. inscrição do favorecido não foi informada.";
    private const string ce_Cpj_Cnpj_Fornecedor_Invalida = "Tipo de inscrição do fornecedor não é válido.";
    private const string ce_Tp_Incr_Fovorecido_Invalida = "Tipo de inscrição do favorecido não é válido.";
    private const string ce_InscricaoFornecedor_Invalida = "Número de inscrição do fornecedor não foi informado ou não é válido";
    private const string ce_DiferencaTp_Inscricao_Invalida = "O tipo de pessoa não corresponde ao tipo de inscrição do fornecedor";
    private const string ce_Tp_Pagto_Favor_Invalida = "Tipo de pagamento não é válido";
    private const string ce_Natureza_Rendimentos_Invalida = "Código da natureza de rendimentos inválido.";
    private const string ce_Natureza_Rendimentos_Obrigatorio = "Coluna natureza de rendimentos é obrigatória ao preencher IRRF, CSLL, PIS ou COFINS";
    private const string ce_Identificacao_pix_Fav_irregular = "Coluna identificação pix do favorecido excedeu tamanho máximo (2).";
    private const string ce_Chave_Pix_Tel_Fav_irregular = "Coluna chave pix do favorecido excedeu tamanho máximo (13).";
    private const string ce_Chave_Pix_Email_Fav_irregular = "Coluna chave pix do favorecido excedeu tamanho máximo (77).";
    private const string ce_Chave_Pix_Cpf_Fav_irregular = "Coluna chave pix do favorecido excedeu tamanho máximo (14).";
    private const string ce_Chave_Aleat_Fav_irregular = "Coluna chave pix do favorecido excedeu tamanho máximo (32).";
    private const string ce_Identificacao_Pix_Fav_Nao_inf = "Coluna identificação da chave pix do favorecido não foi informada.";
    private const string ce_Chave_Pix_Fav_Nao_inf = "Coluna número da chave pix do favorecido não foi informada.";

    private const string ce_Perc_inss_irregular = "Percentual de inss não é válido";
    private const string ce_Perc_irrf_irregular = "Percentual de irrf não é válido";
    private const string ce_Perc_csll_irregular = "Percentual de csll não é válido";
    private const string ce_Perc_pis_irregular = "Percentual de pis não é válido";
    private const string ce_Perc_cofins_irregular = "Percentual de cofins não é válido";
    private const string ce_Cnae_irregular = "Coluna CNAE excedeu tamanho máximo (9).";
    private const string ce_SerMunic_irregular = "Coluna Servço excedeu tamanho máximo (9).";
    private const string ce_Ser_Munic_Invalida = "Serviço não é válido.";

    /// <summary>
    /// Expected column counts per sheet. Verifica_Tabelas uses them both to recognise sheets by
    /// shape and to reject sheets with a different count, and NomesColunas indexes up to each count
    /// minus one.
    /// </summary>
    private Int32 _columnsForn = 37;
    private Int32 _columnsFavor = 15;
    private Int32 _columnsAtvEcon = 11;
    private Int32 _columnServMunic = 4;
}
