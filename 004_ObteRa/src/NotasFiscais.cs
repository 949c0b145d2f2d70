/*
 * Wraps the nota fiscal stored procedures behind typed methods. The methods list notas, fetch data
 * for one cnpj_cpf number, update a nota, and list, insert, update and delete its items. Every
 * method builds a fresh csDALTelmerix helper and creates a stored-procedure command. It then fills
 * a positional DbParameter array and hands it to ExecuteQuery for reads or ExecuteNonQuery for
 * writes. Most string arguments equal to "" leave their parameter unset rather than sending "".
 * The list and the update share the _usuario field, filled from the logged-in membership user on
 * first need and sent as @p_USERNAME only for non-administrators; writes attach a ParamLog before
 * executing.
 */
using BancosTelmerix;
using DALTelmerix;
using SyvaVia;
using System;
using System.Data;
using System.Data.Common;
using System.Web.Security;

// Classe de operações de Notas fiscais de serviços
public class NotasFiscais
{
    /// <summary>
    /// Username that scopes listings and updates. The parameterless constructor leaves it empty,
    /// and it is filled lazily from Membership the first time a list or update runs. After that,
    /// the same instance keeps reusing the stored name.
    /// </summary>
    protected internal string _usuario = string.Empty;

    public NotasFiscais() { }

    /// <summary>
    /// Passing a non-blank name here means the Membership lookup is skipped entirely for this
    /// instance.
    /// </summary>
    public NotasFiscais(string usuario)
    {
        _usuario = usuario;
    }

    // Lista de notas pelos parâmetros
    public DataTable ListaNotasFiscais(int empresa, int? nota_ini, int? nota_fin, DateTime? dt_ini, DateTime? dt_fin, string situacao, string protocolo)
    {
        // Passes "" for both notaFiscal bounds, which the full overload turns into unset
        // @p_NOTAFISCAL_INI and @p_NOTAFISCAL_FIN parameters.
        return ListaNotasFiscais(empresa, nota_ini, nota_fin, dt_ini, dt_fin, situacao, protocolo, "", "");
    }

    public DataTable ListaNotasFiscais(int empresa, int? nota_ini, int? nota_fin, DateTime? dt_ini, DateTime? dt_fin, string situacao, string protocolo, string notaFiscal_ini, string notaFiscal_fin)
    {
        // Each call gets its own helper and table; the only state shared between calls is
        // _usuario.
        csDALTelmerix _dbAuxiliar = new csDALTelmerix();
        DataTable tabela = new DataTable();

        DbCommand comando = _dbAuxiliar.Cria_Comando("NFSSP_NOTAS_FISCAIS_LISTA");
        comando.CommandType = CommandType.StoredProcedure;

        // Each index must line up with the Value assignment that uses it below; index 0 is the one
        // parameter not marked nullable.
        DbParameter[] parameters = new DbParameter[10];
        {
            parameters[0] = _dbAuxiliar.Cria_Parametro("@p_EMPRESA");
            parameters[1] = _dbAuxiliar.Cria_Parametro("@p_NOTA_INI");
            parameters[2] = _dbAuxiliar.Cria_Parametro("@p_NOTA_FIN");
            parameters[3] = _dbAuxiliar.Cria_Parametro("@p_DATA_INI");
            parameters[4] = _dbAuxiliar.Cria_Parametro("@p_DATA_FIN");
            parameters[5] = _dbAuxiliar.Cria_Parametro("@p_SITUACAO");
            parameters[6] = _dbAuxiliar.Cria_Parametro("@p_PROTOCOLO");
            parameters[7] = _dbAuxiliar.Cria_Parametro("@p_NOTAFISCAL_INI");
            parameters[8] = _dbAuxiliar.Cria_Parametro("@p_NOTAFISCAL_FIN");
            parameters[9] = _dbAuxiliar.Cria_Parametro("@p_USERNAME");
            // Starts at 1, so @p_EMPRESA, which always receives an int, keeps whatever nullability
            // Cria_Parametro gave it.
            for (int i = 1; i < parameters.Length; i++)
                parameters[i].IsNullable = true;

            parameters[0].Value = empresa;
            // A null int? or DateTime? boxes to null, so a missing bound is sent as a null Value
            // rather than being left unset.
            parameters[1].Value = nota_ini;
            parameters[2].Value = nota_fin;
            parameters[3].Value = dt_ini;
            parameters[4].Value = dt_fin;
            // Only the exact empty string is skipped. A null string is assigned as null, and " "
            // is sent as a space. For example, situacao "" leaves @p_SITUACAO unset, while "A"
            // sends "A".
            if (situacao != string.Empty)
                parameters[5].Value = situacao;
            // protocolo has no empty check, so "" is sent as it is.
            parameters[6].Value = protocolo;
            if (notaFiscal_ini != string.Empty)
                parameters[7].Value = notaFiscal_ini;
            if (notaFiscal_fin != string.Empty)
                parameters[8].Value = notaFiscal_fin;
            // Looks up Membership only when no name is stored yet; the result stays in the field,
            // so later calls on the same object skip the lookup.
            if (String.IsNullOrWhiteSpace(_usuario))
                _usuario = Membership.GetUser().UserName;

            // For administrators of Sistemas.NFSe_SP, @p_USERNAME is left unset; for every other
            // user, the username is sent.
            if (!BaseUtility.GetUsuarioAdministrador(_usuario, (int)Sistemas.NFSe_SP))
                parameters[9].Value = _usuario;
        }

        comando.Parameters.AddRange(parameters);
        // ExecuteQuery fills tabela through the ref argument. Any GoException,
        // GoExceptionOperacional or other exception is rethrown as a new exception of the same
        // type built from its message.
        try
        {
            _dbAuxiliar.ExecuteQuery(ref comando, ref tabela);
            return tabela;
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
        finally
        {

            // The return value is already evaluated before finally runs, so clearing these locals
            // does not affect the table the caller receives.
            comando = null;
            _dbAuxiliar = null;
            tabela = null;
        }
    }

    /// <summary>
    /// Returns the rows NFSSP_DADOS_CNPJ_CPF yields for one cnpj_cpf value, passed as a double
    /// exactly as given.
    /// </summary>
    public DataTable ListaDadosCnpj_cpf(double cnpj_cpf)
    {
        csDALTelmerix _dbAuxiliar = new csDALTelmerix();
        DataTable tabela = new DataTable();

        DbCommand comando = _dbAuxiliar.Cria_Comando("NFSSP_DADOS_CNPJ_CPF");
        comando.CommandType = CommandType.StoredProcedure;

        DbParameter[] parameters = new DbParameter[1];
        {
            parameters[0] = _dbAuxiliar.Cria_Parametro("@p_Cnpj_Cpf");
            for (int i = 1; i < parameters.Length; i++)
                parameters[i].IsNullable = true;

            parameters[0].Value = cnpj_cpf;
        }

        comando.Parameters.AddRange(parameters);
        try
        {
            _dbAuxiliar.ExecuteQuery(ref comando, ref tabela);
            return tabela;
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
        finally
        {

            comando = null;
            _dbAuxiliar = null;
            tabela = null;
        }
    }

    // Operações de NFE
    // 'I'nsert;'U'pdate;'D'elete
    private void NotasFiscais_Operacao(char Tipo, int empresa, int numero, int nro_fiscal, int cod_talao, DateTime? data, string situacao, string tomador, string endereco, string cidade, string estado, decimal? cep, decimal? cnpj_cpf, string inscr_estadual, string inscr_ccm, decimal? valor, string observacao, decimal? ir_retido, decimal? iss_retido, string cod_servico, decimal? perc_iss, string codigo_cliente, decimal? valor_itens, decimal? csll_retido, decimal? cofins_retido, decimal? pis_retido, string sistema, string tipo_pessoa, string nro_end, string logradouro, string bairro, decimal? inss_retido, int lcto_retencao, string email, string nro_rps, string data_hora_rps, string cod_rps, string complemento, int? cod_pais, bool? valida_retencoes, int? municipio, string codTributacao, string descricao_servs, string cod_nbs, string cod_trib_nacional, string cod_sit_tributaria, string cod_classif_tributaria, string cod_ind_operacao)
    {
        // Shared write path for notas. Tipo is sent as @p_TP to select the procedure's operation,
        // and NotasFiscais_Alterar reaches it with 'U'.
        csDALTelmerix _dbAuxiliar = new csDALTelmerix();
        DbCommand comando = _dbAuxiliar.Cria_Comando("NFSSP_NOTAS_FISCAIS_OPERACAO");
        comando.CommandType = CommandType.StoredProcedure;

        // The 48 method arguments map in order to indices 0–47, with @p_USERNAME last at 48. A new
        // argument needs its own slot, a matching Value line and a larger array.
        DbParameter[] parameters = new DbParameter[49];
        {
            parameters[0] = _dbAuxiliar.Cria_Parametro("@p_TP");
            parameters[1] = _dbAuxiliar.Cria_Parametro("@p_empresa");
            parameters[2] = _dbAuxiliar.Cria_Parametro("@p_numero");
            parameters[3] = _dbAuxiliar.Cria_Parametro("@p_nro_fiscal");
            parameters[4] = _dbAuxiliar.Cria_Parametro("@p_cod_talao");
            parameters[5] = _dbAuxiliar.Cria_Parametro("@p_data");
            parameters[6] = _dbAuxiliar.Cria_Parametro("@p_situacao");
            parameters[7] = _dbAuxiliar.Cria_Parametro("@p_tomador");
            parameters[8] = _dbAuxiliar.Cria_Parametro("@p_endereco");
            parameters[9] = _dbAuxiliar.Cria_Parametro("@p_cidade");
            parameters[10] = _dbAuxiliar.Cria_Parametro("@p_estado");
            parameters[11] = _dbAuxiliar.Cria_Parametro("@p_cep");
            parameters[12] = _dbAuxiliar.Cria_Parametro("@p_cnpj_cpf");
            parameters[13] = _dbAuxiliar.Cria_Parametro("@p_inscr_estadual");
            parameters[14] = _dbAuxiliar.Cria_Parametro("@p_inscr_ccm");
            parameters[15] = _dbAuxiliar.Cria_Parametro("@p_valor");
            parameters[16] = _dbAuxiliar.Cria_Parametro("@p_observacao");
            parameters[17] = _dbAuxiliar.Cria_Parametro("@p_ir_retido");
            parameters[18] = _dbAuxiliar.Cria_Parametro("@p_iss_retido");
            parameters[19] = _dbAuxiliar.Cria_Parametro("@p_cod_servico");
            parameters[20] = _dbAuxiliar.Cria_Parametro("@p_perc_iss");
            parameters[21] = _dbAuxiliar.Cria_Parametro("@p_codigo_cliente");
            parameters[22] = _dbAuxiliar.Cria_Parametro("@p_valor_itens");
            parameters[23] = _dbAuxiliar.Cria_Parametro("@p_csll_retido");
            parameters[24] = _dbAuxiliar.Cria_Parametro("@p_cofins_retido");
            parameters[25] = _dbAuxiliar.Cria_Parametro("@p_pis_retido");
            parameters[26] = _dbAuxiliar.Cria_Parametro("@p_sistema");
            parameters[27] = _dbAuxiliar.Cria_Parametro("@p_tipo_pessoa");
            parameters[28] = _dbAuxiliar.Cria_Parametro("@p_nro_end");
            parameters[29] = _dbAuxiliar.Cria_Parametro("@p_logradouro");
            parameters[30] = _dbAuxiliar.Cria_Parametro("@p_bairro");
            parameters[31] = _dbAuxiliar.Cria_Parametro("@p_inss_retido");
            parameters[32] = _dbAuxiliar.Cria_Parametro("@p_lcto_retencao");
            parameters[33] = _dbAuxiliar.Cria_Parametro("@p_email");
            parameters[34] = _dbAuxiliar.Cria_Parametro("@p_nro_rps");
            parameters[35] = _dbAuxiliar.Cria_Parametro("@p_data_hora_rps");
            parameters[36] = _dbAuxiliar.Cria_Parametro("@p_cod_rps");
            parameters[37] = _dbAuxiliar.Cria_Parametro("@p_complemento");
            parameters[38] = _dbAuxiliar.Cria_Parametro("@p_cod_pais");
            parameters[39] = _dbAuxiliar.Cria_Parametro("@p_VALIDA_RETENCOES");
            parameters[40] = _dbAuxiliar.Cria_Parametro("@p_MUNICIPIO");
            parameters[41] = _dbAuxiliar.Cria_Parametro("@p_CodTributacao");
            parameters[42] = _dbAuxiliar.Cria_Parametro("@p_descricao_servs");
            parameters[43] = _dbAuxiliar.Cria_Parametro("@p_COD_NBS");
            parameters[44] = _dbAuxiliar.Cria_Parametro("@p_COD_TRIB_NACIONAL");
            parameters[45] = _dbAuxiliar.Cria_Parametro("@p_COD_SIT_TRIBUTARIA");
            parameters[46] = _dbAuxiliar.Cria_Parametro("@p_COD_CLASSIF_TRIBUTARIA");
            parameters[47] = _dbAuxiliar.Cria_Parametro("@p_COD_IND_OPERACAO");
            parameters[48] = _dbAuxiliar.Cria_Parametro("@p_USERNAME");
            // @p_TP at index 0 stays out of the nullable loop because Tipo is always a char.
            for (int i = 1; i < parameters.Length; i++)
                parameters[i].IsNullable = true;

            parameters[0].Value = Tipo;
            parameters[1].Value = empresa;
            parameters[2].Value = numero;
            parameters[3].Value = nro_fiscal;
            parameters[4].Value = cod_talao;
            parameters[5].Value = data;
            // The string fields from situacao to complemento skip only the exact empty string; a
            // null string still reaches the parameter as null.
            if (situacao != string.Empty)
                parameters[6].Value = situacao;
            if (tomador != string.Empty)
                parameters[7].Value = tomador;
            if (endereco != string.Empty)
                parameters[8].Value = endereco;
            if (cidade != string.Empty)
                parameters[9].Value = cidade;
            if (estado != string.Empty)
                parameters[10].Value = estado;
            // Nullable numbers such as cep, cnpj_cpf, valor and the retained amounts are assigned
            // directly, so null goes through as a null Value instead of leaving the parameter
            // unset.
            parameters[11].Value = cep;
            parameters[12].Value = cnpj_cpf;
            if (inscr_estadual != string.Empty)
                parameters[13].Value = inscr_estadual;
            if (inscr_ccm != string.Empty)
                parameters[14].Value = inscr_ccm;
            parameters[15].Value = valor;
            if (observacao != string.Empty)
                parameters[16].Value = observacao;
            parameters[17].Value = ir_retido;
            parameters[18].Value = iss_retido;
            // cod_servico has no empty check, unlike its string neighbours, so "" reaches the
            // procedure.
            parameters[19].Value = cod_servico;
            parameters[20].Value = perc_iss;
            if (codigo_cliente != string.Empty)
                parameters[21].Value = codigo_cliente;
            parameters[22].Value = valor_itens;
            parameters[23].Value = csll_retido;
            parameters[24].Value = cofins_retido;
            parameters[25].Value = pis_retido;

            if (sistema != string.Empty)
                parameters[26].Value = sistema;
            if (tipo_pessoa != string.Empty)
                parameters[27].Value = tipo_pessoa;
            if (nro_end != string.Empty)
                parameters[28].Value = nro_end;
            if (logradouro != string.Empty)
                parameters[29].Value = logradouro;
            if (bairro != string.Empty)
                parameters[30].Value = bairro;

            parameters[31].Value = inss_retido;
            parameters[32].Value = lcto_retencao;
            if (email != string.Empty)
                parameters[33].Value = email;
            if (nro_rps != string.Empty)
                parameters[34].Value = nro_rps;
            if (data_hora_rps != string.Empty)
                parameters[35].Value = data_hora_rps;
            if (cod_rps != string.Empty)
                parameters[36].Value = cod_rps;
            if (complemento != string.Empty)
                parameters[37].Value = complemento;
            parameters[38].Value = cod_pais;
            parameters[39].Value = valida_retencoes;
            parameters[40].Value = municipio;
            // codTributacao and descricao_servs are assigned without any check, so both "" and
            // null go through.
            parameters[41].Value = codTributacao;
            parameters[42].Value = descricao_servs;
            // These five codes use IsNullOrWhiteSpace instead of the empty-string test. cod_nbs of
            // " " leaves @p_COD_NBS unset, whereas tomador of " " above would be sent as a single
            // space.
            if (!String.IsNullOrWhiteSpace(cod_nbs))
                parameters[43].Value = cod_nbs;
            if (!String.IsNullOrWhiteSpace(cod_trib_nacional))
                parameters[44].Value = cod_trib_nacional;
            if (!String.IsNullOrWhiteSpace(cod_sit_tributaria))
                parameters[45].Value = cod_sit_tributaria;
            if (!String.IsNullOrWhiteSpace(cod_classif_tributaria))
                parameters[46].Value = cod_classif_tributaria;
            if (!String.IsNullOrWhiteSpace(cod_ind_operacao))
                parameters[47].Value = cod_ind_operacao;
            // Same lazy username fill and administrator rule as in ListaNotasFiscais, using the
            // same field.
            if (String.IsNullOrWhiteSpace(_usuario))
                _usuario = Membership.GetUser().UserName;

            if (!BaseUtility.GetUsuarioAdministrador(_usuario, (int)Sistemas.NFSe_SP))
                parameters[48].Value = _usuario;

        }

        comando.Parameters.AddRange(parameters);

        try
        {
            // The single ParamLog names the table "nfiscal", a where template with three
            // placeholders, and the label "NFS@NotasFiscais". Its index lists "1;2;3" match the
            // array positions of empresa, numero and nro_fiscal. Tipo is passed along, so the
            // entry carries the same code as @p_TP.
            DALTelmerix.ParamLog[] paramLog = new DALTelmerix.ParamLog[1];
            {
                paramLog[0] = new DALTelmerix.ParamLog(
                    "nfiscal",
                    "empresa = {0} and numero = {1} and nro_fiscal = {2}",
                    "*",
                    "NFS@NotasFiscais",
                    Tipo,
                    "1;2;3",
                    "1;2;3");
            }
            // The log description is attached to the helper before the command runs.
            _dbAuxiliar.ParamLog = paramLog;
            _dbAuxiliar.ExecuteNonQuery(ref comando);
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
        finally
        {
            _dbAuxiliar = null;
        }
    }

    /// <summary>
    /// Public update entry point that forwards every argument unchanged with 'U', so the
    /// empty-string and whitespace rules of NotasFiscais_Operacao apply to each field.
    /// </summary>
    public void NotasFiscais_Alterar(int empresa, int numero, int nro_fiscal, int cod_talao, DateTime? data, string situacao, string tomador, string endereco, string cidade, string estado, decimal? cep, decimal? cnpj_cpf, string inscr_estadual, string inscr_ccm, decimal? valor, string observacao, decimal? ir_retido, decimal? iss_retido, string cod_servico, decimal? perc_iss, string codigo_cliente, decimal? valor_itens, decimal? csll_retido, decimal? cofins_retido, decimal? pis_retido, string sistema, string tipo_pessoa, string nro_end, string logradouro, string bairro, decimal? inss_retido, int lcto_retencao, string email, string nro_rps, string data_hora_rps, string cod_rps, string complemento, int? cod_pais, bool? valida_retencoes, int? municipio, string codTributacao, string descricao_servs, string cod_nbs, string cod_trib_nacional, string cod_sit_tributaria, string cod_classif_tributaria, string cod_ind_operacao)
    {
        try
        {
            NotasFiscais_Operacao('U', empresa, numero, nro_fiscal, cod_talao, data, situacao, tomador, endereco, cidade, estado, cep, cnpj_cpf, inscr_estadual, inscr_ccm, valor, observacao, ir_retido, iss_retido, cod_servico, perc_iss, codigo_cliente, valor_itens, csll_retido, cofins_retido, pis_retido, sistema, tipo_pessoa, nro_end, logradouro, bairro, inss_retido, lcto_retencao, email, nro_rps, data_hora_rps, cod_rps, complemento, cod_pais, valida_retencoes, municipio, codTributacao, descricao_servs, cod_nbs, cod_trib_nacional, cod_sit_tributaria, cod_classif_tributaria, cod_ind_operacao);
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
    }

    // Itens de NFE
    public DataTable ListaItensNotasFiscais(int nota, int? item)
    {
        // Lists the items of one nota; a null item is passed through as a null @p_ITEM.
        csDALTelmerix _dbAuxiliar = new csDALTelmerix();
        DataTable tabela = new DataTable();

        DbCommand comando = _dbAuxiliar.Cria_Comando("NFSSP_NOTAS_FISCAIS_ITENS_LISTA");
        comando.CommandType = CommandType.StoredProcedure;

        DbParameter[] parameters = new DbParameter[2];
        {
            parameters[0] = _dbAuxiliar.Cria_Parametro("@p_NOTA");
            // Only @p_ITEM is marked nullable here; @p_NOTA always carries an int.
            parameters[1] = _dbAuxiliar.Cria_Parametro("@p_ITEM"); parameters[1].IsNullable = true;

            parameters[0].Value = nota;
            parameters[1].Value = item;
        }

        comando.Parameters.AddRange(parameters);
        try
        {
            _dbAuxiliar.ExecuteQuery(ref comando, ref tabela);
            return tabela;
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
        finally
        {

            comando = null;
            _dbAuxiliar = null;
            tabela = null;
        }
    }

    // Operações de NFE
    // 'I'nsert;'U'pdate;'D'elete
    private void ItensNotasFiscais_Operacao(char Tipo, int nro_fiscal, int? item, string descricao, decimal? valor, decimal? perc_pis, decimal? perc_cofins, string conta_contabil, string centrocusto, int? cod_sistema)
    {
        // Shared write path for items. ItensNotasFiscais_Inserir, _Alterar and _Excluir call it
        // with 'I', 'U' and 'D'.
        csDALTelmerix _dbAuxiliar = new csDALTelmerix();
        DbCommand comando = _dbAuxiliar.Cria_Comando("NFSSP_NOTAS_FISCAIS_ITENS_OPERACAO");
        comando.CommandType = CommandType.StoredProcedure;

        // The ten inputs map to indices 0–9, plus @p_item_out at index 10.
        DbParameter[] parameters = new DbParameter[11];
        {
            parameters[0] = _dbAuxiliar.Cria_Parametro("@p_TP");
            parameters[1] = _dbAuxiliar.Cria_Parametro("@p_nro_fiscal");
            parameters[2] = _dbAuxiliar.Cria_Parametro("@p_item");
            parameters[3] = _dbAuxiliar.Cria_Parametro("@p_descricao");
            parameters[4] = _dbAuxiliar.Cria_Parametro("@p_valor");
            parameters[5] = _dbAuxiliar.Cria_Parametro("@p_perc_pis");
            parameters[6] = _dbAuxiliar.Cria_Parametro("@p_perc_cofins");
            parameters[7] = _dbAuxiliar.Cria_Parametro("@p_conta_contabil");
            parameters[8] = _dbAuxiliar.Cria_Parametro("@p_centrocusto");
            parameters[9] = _dbAuxiliar.Cria_Parametro("@p_cod_sistema");
            parameters[10] = _dbAuxiliar.Cria_Parametro("@p_item_out");
            for (int i = 1; i < parameters.Length; i++)
                parameters[i].IsNullable = true;

            parameters[0].Value = Tipo;
            parameters[1].Value = nro_fiscal;
            parameters[2].Value = item;
            // Only descricao skips ""; the other strings and the numbers are assigned as given,
            // null included.
            if (descricao != string.Empty)
                parameters[3].Value = descricao;
            parameters[4].Value = valor;
            parameters[5].Value = perc_pis;
            parameters[6].Value = perc_cofins;
            parameters[7].Value = conta_contabil;
            parameters[8].Value = centrocusto;
            parameters[9].Value = cod_sistema;
            // @p_item_out is declared as an Int32 output; its index 10 appears in the second index
            // list of the log below.
            parameters[10].Direction = ParameterDirection.Output;
            parameters[10].DbType = DbType.Int32;
        }
        comando.Parameters.AddRange(parameters);

        try
        {
            DALTelmerix.ParamLog[] paramLog = new DALTelmerix.ParamLog[1];
            {
                // The log targets "nfitens" with placeholders for nro_fiscal and item. "1;2" match
                // the positions of nro_fiscal and @p_item, and "1;10" match nro_fiscal and the
                // output @p_item_out.
                paramLog[0] = new DALTelmerix.ParamLog(
                    "nfitens",
                    "nro_fiscal = {0} and item = {1}",
                    "*",
                    "Notas Fiscais - Itens",
                    Tipo,
                    "1;2",
                    "1;10");
            }
            _dbAuxiliar.ParamLog = paramLog;
            _dbAuxiliar.ExecuteNonQuery(ref comando);
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
        finally
        {
            _dbAuxiliar = null;
        }
    }

    public void ItensNotasFiscais_Inserir(int nro_fiscal, int? item, string descricao, decimal? valor, decimal? perc_pis, decimal? perc_cofins, string conta_contabil, string centrocusto, int? cod_sistema)
    {
        try
        {
            ItensNotasFiscais_Operacao('I', nro_fiscal, item, descricao, valor, perc_pis, perc_cofins, conta_contabil, centrocusto, cod_sistema);
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
    }

    public void ItensNotasFiscais_Alterar(int nro_fiscal, int item, string descricao, decimal? valor, decimal? perc_pis, decimal? perc_cofins, string conta_contabil, string centrocusto, int? cod_sistema)
    {
        try
        {
            ItensNotasFiscais_Operacao('U', nro_fiscal, item, descricao, valor, perc_pis, perc_cofins, conta_contabil, centrocusto, cod_sistema);
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
    }

    public void ItensNotasFiscais_Excluir(int nro_fiscal, int item)
    {
        try
        {
            ItensNotasFiscais_Operacao('D', nro_fiscal, item, "", null, null, null, null, null, null);
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
    }
}
