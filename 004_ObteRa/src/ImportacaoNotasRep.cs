/*
 * Wraps the stored procedures and ad-hoc SQL around the glbRecebimentoContas records, their
 * attached URLs and documents, and the note records, and offers insert, update, delete, link,
 * merge, list, validation and import calls. Most record writes go through
 * RecebimentoContas_Operacao with a one-letter operation code. An 'I' there starts
 * atualizarCodBarras, which reads the stored barcode back through ListaImportacaoGoRepositorio,
 * derives the ld_ fields with the check-digit helpers and writes them with operation 'B'. Several
 * methods overwrite the fields for the connection string, the DAL object and the command, so calls
 * on one instance have to run one after another. The catalog, parameter-list and tax-validation
 * methods combine temporary sgLista keys with follow-up calls in a fixed order, and most methods
 * rethrow caught exceptions as new ones that carry only the message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data.Common;
using System.Data;

using DALTelmerix;
using RenriRo;
using SyvaVia;

public class ImportacaoNotasRep
{
    /// <summary>
    /// Shared DAL object. RecebimentoContas_OperacaoGer, RecebimentoContasUrl_Operacao, both
    /// SetaCatalogo methods, ProcuraRegistroNota, OperacaoRecebimentoNota and the two
    /// Paybox_Catalogo lists each replace it with a new instance. The two list methods set it back
    /// to null in their finally blocks, so any code that reads this field after them finds null.
    /// </summary>
    private DALTelmerix.csDALTelmerix ocsDALTelmerix = null;
    /// <summary>
    /// Shared command, built by RecebimentoContas_OperacaoGer, RecebimentoContasUrl_Operacao, the
    /// SetaCatalogo methods and OperacaoRecebimentoNota. Their finally blocks clear its parameter
    /// collection after every run, whether the call succeeded or threw.
    /// </summary>
    private DbCommand cmd = null;
    /// <summary>
    /// Connection string remembered from the last RecebimentoContas_Operacao or
    /// RecebimentoContas_OperacaoGer call on this instance, and empty until one of them runs.
    /// RecebimentoContas_Operacao prefers it over its own argument, and
    /// ListaImportacaoGoRepositorio reads it. Because of this, the barcode lookup that follows an
    /// insert queries the same database the insert wrote to.
    /// </summary>
    string _StringConexaoAux = string.Empty;
    /// <summary>
    /// Does no setup: each method either creates its own DAL object or replaces the shared fields
    /// when it runs.
    /// </summary>
    public ImportacaoNotasRep()
    { }

    protected int? RecebimentoContas_Operacao(char cTp, int? id, int? ano, int? mes, int? condominio, string razao_social, decimal? valor, DateTime? vencimento, int? nro_banco, decimal? nro_boleto, string produto, string linha_digital, decimal? cnpj_fornecedor, decimal? cnpj_condominio, decimal? valor_total_nf, decimal? vr_irrf, decimal? vr_iss, decimal? vr_inss, decimal? vr_csll_pis_cofins, decimal? vr_desconto, DateTime? data_emissao_nf, decimal? nro_nf, string serie_nf, string tipo_nf, string desc_produto, decimal? csll, decimal? pis, decimal? cofins, string nro_comprovante, string identificador, decimal? cnpj_remetente, bool? importar, DateTime? data_insercao, decimal? nro_identificacao, decimal? consumo, char? tipo_inscr_condo, char? tipo_inscr_fornec, decimal? base_inss, decimal? base_inss2, decimal? base_inss3, decimal? base_inss4, decimal? base_irrf, decimal? base_iss, decimal? base_federais, char? tipo_pagto, decimal? ld_campo_1, decimal? ld_campo_2, decimal? ld_campo_3, decimal? ld_campo_4, decimal? ld_valor, int? ld_dac, string _StringConexao, bool? NfVenda, int? rejeitado, string usuario, bool? NfServico, bool? alterar_tipo_pagto, int? favorecido, bool? beneficiario, bool? conf_duplicidade, int? cod_pagto, int? cod_receita, string link_pix_qrcode, decimal? vr_outros, decimal? vr_atual_monet, decimal? vr_tributo, string cod_fornecedor_log, bool? indica_obra, int? tipo_inscricao, decimal? nro_inscricao, int? tipo_empreitada, decimal? vr_bruto, string bloco, DateTime? dataPagto, string observacoes, string id_api_sl, bool? AgruparPorEmail, int? IdAgrupamentoUpload)
    {
        string strConn = string.Empty;
        // Start time passed to GravarLogExclusao, so the deletion log records when the operation
        // began.
        DateTime dtInicio = System.DateTime.Now;

        // Picks the connection in this order: a string remembered on this instance, then the
        // default from BaseUtility.Retorna_StringConexao when the argument is empty, then the
        // argument itself. Once any call has set the remembered string, later calls ignore a
        // different string passed here. Only RecebimentoContas_OperacaoGer can change the
        // remembered value in between.
        if (_StringConexaoAux != string.Empty)
        {
            strConn = _StringConexaoAux;
        }
        else if (_StringConexao == string.Empty)
        {
            strConn = BaseUtility.Retorna_StringConexao();
        }
        else
        {
            strConn = _StringConexao;
        }

        // Remembering the chosen string here is what lets ListaImportacaoGoRepositorio read from
        // the same database. That method is reached through atualizarCodBarras right after an
        // insert.
        _StringConexaoAux = strConn;

         
         // Uses a local DAL object and a local command rather than the shared fields. The barcode
         // refresh re-enters this method while the outer call is still inside its try block, so
         // the nested call must not overwrite the outer call's command or its parameters.
         csDALTelmerix obd = new csDALTelmerix(strConn, "System.Data.SqlClient", false);


        DbCommand icmd = obd.Cria_Comando("GLBSP_RECEBIMENTO_CONTAS_OPERACAO");

        icmd.CommandType = System.Data.CommandType.StoredProcedure;

        // The array has 77 slots, and the value block below addresses them by index. Adding a
        // parameter therefore means shifting every later index in both the creation block and the
        // value block. @p_id_Out sits at index 51 and is the value read back after execution.
        System.Data.Common.DbParameter[] param = new System.Data.Common.DbParameter[77];

        param[0] = obd.Cria_Parametro("@p_tp");
        param[1] = obd.Cria_Parametro("@p_id");
        param[2] = obd.Cria_Parametro("@p_ano");
        param[3] = obd.Cria_Parametro("@p_mes");
        param[4] = obd.Cria_Parametro("@p_condominio");
        param[5] = obd.Cria_Parametro("@p_razao_social");
        param[6] = obd.Cria_Parametro("@p_valor");
        param[7] = obd.Cria_Parametro("@p_vencimento");
        param[8] = obd.Cria_Parametro("@p_nro_banco");
        param[9] = obd.Cria_Parametro("@p_nro_boleto");
        param[10] = obd.Cria_Parametro("@p_produto");
        param[11] = obd.Cria_Parametro("@p_linha_digitavel");
        param[12] = obd.Cria_Parametro("@p_cnpj_fornecedor");
        param[13] = obd.Cria_Parametro("@p_cnpj_condominio");
        param[14] = obd.Cria_Parametro("@p_vr_total");
        param[15] = obd.Cria_Parametro("@p_irrf");
        param[16] = obd.Cria_Parametro("@p_iss");
        param[17] = obd.Cria_Parametro("@p_inss");
        param[18] = obd.Cria_Parametro("@p_csll_pis");
        param[19] = obd.Cria_Parametro("@p_desconto");
        param[20] = obd.Cria_Parametro("@p_dt_emissao");
        param[21] = obd.Cria_Parametro("@p_nro_nota");
        param[22] = obd.Cria_Parametro("@p_serie_nf");
        param[23] = obd.Cria_Parametro("@p_tipo_nf");
        param[24] = obd.Cria_Parametro("@p_desc_produto");
        param[25] = obd.Cria_Parametro("@p_csll");
        param[26] = obd.Cria_Parametro("@p_pis");
        param[27] = obd.Cria_Parametro("@p_cofins");
        param[28] = obd.Cria_Parametro("@p_nro_comprovante");
        param[29] = obd.Cria_Parametro("@p_nro_identificador");
        param[30] = obd.Cria_Parametro("@p_cnpj_remetente");
        param[31] = obd.Cria_Parametro("@p_data_insercao");
        param[32] = obd.Cria_Parametro("@p_importar");
        param[33] = obd.Cria_Parametro("@p_nro_identificacao");
        param[34] = obd.Cria_Parametro("@p_consumo");
        param[35] = obd.Cria_Parametro("@p_tipo_inscr_condo");
        param[36] = obd.Cria_Parametro("@p_tipo_inscr_fornec");
        param[37] = obd.Cria_Parametro("@p_base_inss");
        param[38] = obd.Cria_Parametro("@p_base_inss2");
        param[39] = obd.Cria_Parametro("@p_base_inss3");
        param[40] = obd.Cria_Parametro("@p_base_inss4");
        param[41] = obd.Cria_Parametro("@p_base_irrf");
        param[42] = obd.Cria_Parametro("@p_base_iss");
        param[43] = obd.Cria_Parametro("@p_base_federais");
        param[44] = obd.Cria_Parametro("@p_tipo_pagto");
        param[45] = obd.Cria_Parametro("@p_ld_campo_1");
        param[46] = obd.Cria_Parametro("@p_ld_campo_2");
        param[47] = obd.Cria_Parametro("@p_ld_campo_3");
        param[48] = obd.Cria_Parametro("@p_ld_campo_4");
        param[49] = obd.Cria_Parametro("@p_ld_dac");
        param[50] = obd.Cria_Parametro("@p_ld_valor");
        param[51] = obd.Cria_Parametro("@p_id_Out");
        param[52] = obd.Cria_Parametro("@p_NfVenda");
        param[53] = obd.Cria_Parametro("@p_Rejeitado");
        param[54] = obd.Cria_Parametro("@p_UserName");
        param[55] = obd.Cria_Parametro("@p_NfServico");
        param[56] = obd.Cria_Parametro("@p_alterar_tipo_pagto");
        param[57] = obd.Cria_Parametro("@p_favorecido");
        param[58] = obd.Cria_Parametro("@p_beneficiario");
        param[59] = obd.Cria_Parametro("@p_conf_duplicidade");
        param[60] = obd.Cria_Parametro("@p_cod_pagto");
        param[61] = obd.Cria_Parametro("@p_cod_receita");
        param[62] = obd.Cria_Parametro("@p_link_pix_qrcode");
        param[63] = obd.Cria_Parametro("@p_vr_outros");
        param[64] = obd.Cria_Parametro("@p_vr_atual_monet");
        param[65] = obd.Cria_Parametro("@p_vr_tributo");
        param[66] = obd.Cria_Parametro("@p_indica_obra");
        param[67] = obd.Cria_Parametro("@p_tipo_inscricao");
        param[68] = obd.Cria_Parametro("@p_nro_inscricao");
        param[69] = obd.Cria_Parametro("@p_tipo_empreitada");
        param[70] = obd.Cria_Parametro("@p_vr_bruto");
        param[71] = obd.Cria_Parametro("@p_bloco");
        param[72] = obd.Cria_Parametro("@p_data_pagto");
        param[73] = obd.Cria_Parametro("@p_observacoes");
        param[74] = obd.Cria_Parametro("@p_id_api_sl");
        param[75] = obd.Cria_Parametro("@p_AgruparPorEmail");
        param[76] = obd.Cria_Parametro("@p_IdAgrupamentoUpload");
        
        // Every parameter is marked nullable because most callers fill only a few arguments and
        // pass null for all the rest.
        for (int i = 0; i < param.Length; i++)
        {
            param[i].IsNullable = true;
        }
        // 'E' reaches the procedure as 'D', so ExcluirDuplicadosRecebimentoContas asks the
        // database for the same action as a delete. On the C# side cTp is still 'E', so the 'D'
        // check below does not write a deletion log for it.
        param[0].Value = (cTp == 'E') ? 'D' : cTp;
        param[1].Value = id;
        param[2].Value = ano;
        param[3].Value = mes;
        param[4].Value = condominio;
        param[5].Value = razao_social;
        param[6].Value = valor;
        param[7].Value = vencimento;
        param[8].Value = nro_banco;
        param[9].Value = nro_boleto;
        param[10].Value = produto;
        param[11].Value = linha_digital;
        param[12].Value = cnpj_fornecedor;
        param[13].Value = cnpj_condominio;
        param[14].Value = valor_total_nf;
        param[15].Value = vr_irrf;
        param[16].Value = vr_iss;
        param[17].Value = vr_inss;
        param[18].Value = vr_csll_pis_cofins;
        param[19].Value = vr_desconto;
        param[20].Value = data_emissao_nf;
        param[21].Value = nro_nf;
        param[22].Value = serie_nf;
        param[23].Value = tipo_nf;
        param[24].Value = desc_produto;
        param[25].Value = csll;
        param[26].Value = pis;
        param[27].Value = cofins;
        param[28].Value = nro_comprovante;
        param[29].Value = identificador;
        param[30].Value = cnpj_remetente;
        param[31].Value = data_insercao;       
        param[32].Value = importar;
        param[33].Value = nro_identificacao;
        param[34].Value = consumo;
        param[35].Value = tipo_inscr_condo;
        param[36].Value = tipo_inscr_fornec;
        param[37].Value = base_inss;
        param[38].Value = base_inss2;
        param[39].Value = base_inss3;
        param[40].Value = base_inss4;
        param[41].Value = base_irrf;
        param[42].Value = base_iss;
        param[43].Value = base_federais;
        param[44].Value = tipo_pagto;
        param[45].Value = ld_campo_1;
        param[46].Value = ld_campo_2;
        param[47].Value = ld_campo_3;
        param[48].Value = ld_campo_4;
        param[49].Value = ld_dac;
        param[50].Value = ld_valor;
        // @p_id_Out is output-only and typed Int32 and receives no input value. ExecuteNonQuery
        // fills it, and the code reads it through param[51] afterwards.
        param[51].Direction = System.Data.ParameterDirection.Output;
        param[51].DbType = System.Data.DbType.Int32;
        param[52].Value = NfVenda;
        param[53].Value = rejeitado;
        param[54].Value = usuario;
        param[55].Value = NfServico;
        param[56].Value = alterar_tipo_pagto;
        param[57].Value = favorecido;
        param[58].Value = beneficiario;
        param[59].Value = conf_duplicidade;
        param[60].Value = cod_pagto;
        param[61].Value = cod_receita;
        param[62].Value = link_pix_qrcode;
        param[63].Value = vr_outros;
        param[64].Value = vr_atual_monet;
        param[65].Value = vr_tributo;
        param[66].Value = indica_obra;
        param[67].Value = tipo_inscricao;
        param[68].Value = nro_inscricao; 
        param[69].Value = tipo_empreitada;
        param[70].Value = vr_bruto;
        param[71].Value = bloco;
        param[72].Value = dataPagto;
        param[73].Value = observacoes;
        param[74].Value = id_api_sl;
        param[75].Value = AgruparPorEmail;
        param[76].Value = IdAgrupamentoUpload;

        icmd.Parameters.AddRange(param);

        try
        {
            // A ParamLog entry for glbRecebimentoContas is attached only for letters other than
            // 'B', 'E' and 'D'. Barcode updates and both forms of delete therefore run without
            // one.
            switch (cTp)
            {
                case 'B':
                case 'E':
                    break;
                case 'D':
                    break;
                default:
                    // Chooses the operation letter for ParamLog. 'V', 'S', 'R' and 'J' are
                    // recorded as 'U', while 'I', 'U' and any other letter are recorded as they
                    // are. For example, Aprovar_Rejeitar with situacao 2 sends 'J', which is
                    // logged as 'U', and MarcaProcessamentoSegundoPlano's 'S' is logged as 'U'
                    // too.
                    obd.ParamLog = new DALTelmerix.ParamLog[] {
                    new DALTelmerix.ParamLog("glbRecebimentoContas", "id = {0}", "*", "CND@ImportacaoGoRepositorio",
                    (cTp == 'V' || cTp == 'S' || cTp == 'R' || cTp == 'J') ? 'U' : cTp, "1", "51")
                };
                    break;
            }

            // The deletion log is written before the procedure runs, so it exists even if the
            // delete then throws. A 'D' call without an id skips it. ExcluiRecebimentoContas
            // always supplies an id because its parameter is a plain int.
            if ((cTp == 'D' && id.HasValue))
            {
                GravarLogExclusao(id, dtInicio, 'D', condominio, cod_fornecedor_log, produto, vencimento, tipo_pagto, valor_total_nf, nro_identificacao);
            }

            // Runs the procedure. Once it returns, param[51] holds the output id, which may be
            // DBNull.
            obd.ExecuteNonQuery(ref icmd);
            if (!Convert.IsDBNull(param[51].Value))
            {
                // Only inserts start the barcode refresh. The refresh comes back here with 'B',
                // which does not match 'I', so the nesting stops after one level and the id is
                // returned only after the ld_ fields are written.
                if (cTp == 'I')
                {
                    atualizarCodBarras(Convert.ToInt32(param[51].Value));
                }
                // Operations other than 'I' also return whatever the procedure wrote to @p_id_Out.
                return Convert.ToInt32(param[51].Value);
            }
            else
                return null;
        }
        catch (GoException ex)
        {
            // Each catch throws a new exception of the same kind, built from the original message
            // alone. Callers see GoException, GoExceptionOperacional or a plain Exception without
            // the original inner exception.
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            // Runs whether the call succeeded or threw. It clears the command's parameter
            // collection, and the local array reference is dropped.
            param = null;
            icmd.Parameters.Clear();
        }
    }

    protected int? RecebimentoContas_OperacaoGer(char cTp, int? id, int? ano, int? mes, int? condominio, string razao_social, decimal? valor, DateTime? vencimento, int? nro_banco, decimal? nro_boleto, string produto, string linha_digital, decimal? cnpj_fornecedor, decimal? cnpj_condominio, decimal? valor_total_nf, decimal? vr_irrf, decimal? vr_iss, decimal? vr_inss, decimal? vr_csll_pis_cofins, decimal? vr_desconto, DateTime? data_emissao_nf, decimal? nro_nf, string serie_nf, string tipo_nf, string desc_produto, decimal? csll, decimal? pis, decimal? cofins, string nro_documento, string nro_comprovante, string identificador, decimal? cnpj_remetente, bool? importar, DateTime? data_insercao, decimal? nro_identificacao, decimal? consumo, char? tipo_inscr_condo, char? tipo_inscr_fornec, decimal? base_inss, decimal? base_inss2, decimal? base_inss3, decimal? base_inss4, decimal? base_irrf, decimal? base_iss, decimal? base_federais,
        string _StringConexao, int? id_nuvens, bool? nota, bool? boleto, bool? nf_venda, string link_pix_qrcode, decimal? vr_bruto, string bloco, decimal? id_catalogo, string id_mensagem, int? api_sl, string observacoes, string id_api_sl, int? AgruparPorEmail, int? IdAgrupamentoUpload)
    {
        string strConn = string.Empty;


        // Unlike RecebimentoContas_Operacao, this method does not consult the remembered string.
        // An empty argument selects the default connection, anything else is used as passed, and
        // the choice then replaces the remembered value for later calls.
        if (_StringConexao == string.Empty)
        {
            strConn = BaseUtility.Retorna_StringConexao();
        }
        else
        {
            strConn = _StringConexao;
        }

        _StringConexaoAux = strConn;

        // Works through the shared ocsDALTelmerix and cmd fields. The barcode refresh inside this
        // call goes through RecebimentoContas_Operacao, which uses its own local objects, so these
        // fields stay intact until the finally block.
        ocsDALTelmerix = new DALTelmerix.csDALTelmerix(strConn, "System.Data.SqlClient", false);


        cmd = ocsDALTelmerix.Cria_Comando("GLBSP_RECEBIMENTO_CONTAS_OPERACAO");

        cmd.CommandType = System.Data.CommandType.StoredProcedure;

        // The array has 64 slots. Here @p_id_Out is at index 45, not at 51 as in
        // RecebimentoContas_Operacao, so the read-back below uses param[45].
        System.Data.Common.DbParameter[] param = new System.Data.Common.DbParameter[64];

        param[0] = ocsDALTelmerix.Cria_Parametro("@p_tp");
        param[1] = ocsDALTelmerix.Cria_Parametro("@p_id");
        param[2] = ocsDALTelmerix.Cria_Parametro("@p_ano");
        param[3] = ocsDALTelmerix.Cria_Parametro("@p_mes");
        param[4] = ocsDALTelmerix.Cria_Parametro("@p_condominio");
        param[5] = ocsDALTelmerix.Cria_Parametro("@p_razao_social");
        param[6] = ocsDALTelmerix.Cria_Parametro("@p_valor");
        param[7] = ocsDALTelmerix.Cria_Parametro("@p_vencimento");
        param[8] = ocsDALTelmerix.Cria_Parametro("@p_nro_banco");
        param[9] = ocsDALTelmerix.Cria_Parametro("@p_nro_boleto");
        param[10] = ocsDALTelmerix.Cria_Parametro("@p_produto");
        param[11] = ocsDALTelmerix.Cria_Parametro("@p_linha_digitavel");
        param[12] = ocsDALTelmerix.Cria_Parametro("@p_cnpj_fornecedor");
        param[13] = ocsDALTelmerix.Cria_Parametro("@p_cnpj_condominio");
        param[14] = ocsDALTelmerix.Cria_Parametro("@p_vr_total");
        param[15] = ocsDALTelmerix.Cria_Parametro("@p_irrf");
        param[16] = ocsDALTelmerix.Cria_Parametro("@p_iss");
        param[17] = ocsDALTelmerix.Cria_Parametro("@p_inss");
        param[18] = ocsDALTelmerix.Cria_Parametro("@p_csll_pis");
        param[19] = ocsDALTelmerix.Cria_Parametro("@p_desconto");
        param[20] = ocsDALTelmerix.Cria_Parametro("@p_dt_emissao");
        param[21] = ocsDALTelmerix.Cria_Parametro("@p_nro_nota");
        param[22] = ocsDALTelmerix.Cria_Parametro("@p_serie_nf");
        param[23] = ocsDALTelmerix.Cria_Parametro("@p_tipo_nf");
        param[24] = ocsDALTelmerix.Cria_Parametro("@p_desc_produto");
        param[25] = ocsDALTelmerix.Cria_Parametro("@p_csll");
        param[26] = ocsDALTelmerix.Cria_Parametro("@p_pis");
        param[27] = ocsDALTelmerix.Cria_Parametro("@p_cofins");
        param[28] = ocsDALTelmerix.Cria_Parametro("@p_nro_documento");
        param[29] = ocsDALTelmerix.Cria_Parametro("@p_nro_comprovante");
        param[30] = ocsDALTelmerix.Cria_Parametro("@p_nro_identificador");
        param[31] = ocsDALTelmerix.Cria_Parametro("@p_cnpj_remetente");
        param[32] = ocsDALTelmerix.Cria_Parametro("@p_data_insercao");
        param[33] = ocsDALTelmerix.Cria_Parametro("@p_importar");
        param[34] = ocsDALTelmerix.Cria_Parametro("@p_nro_identificacao");
        param[35] = ocsDALTelmerix.Cria_Parametro("@p_consumo");
        param[36] = ocsDALTelmerix.Cria_Parametro("@p_tipo_inscr_condo");
        param[37] = ocsDALTelmerix.Cria_Parametro("@p_tipo_inscr_fornec");
        param[38] = ocsDALTelmerix.Cria_Parametro("@p_base_inss");
        param[39] = ocsDALTelmerix.Cria_Parametro("@p_base_inss2");
        param[40] = ocsDALTelmerix.Cria_Parametro("@p_base_inss3");
        param[41] = ocsDALTelmerix.Cria_Parametro("@p_base_inss4");
        param[42] = ocsDALTelmerix.Cria_Parametro("@p_base_irrf");
        param[43] = ocsDALTelmerix.Cria_Parametro("@p_base_iss");
        param[44] = ocsDALTelmerix.Cria_Parametro("@p_base_federais");
        param[45] = ocsDALTelmerix.Cria_Parametro("@p_id_Out");
        param[46] = ocsDALTelmerix.Cria_Parametro("@p_NfVenda");
        param[47] = ocsDALTelmerix.Cria_Parametro("@p_Rejeitado");
        param[48] = ocsDALTelmerix.Cria_Parametro("@p_UserName");
        param[49] = ocsDALTelmerix.Cria_Parametro("@p_NfServico");
        param[50] = ocsDALTelmerix.Cria_Parametro("@p_alterar_tipo_pagto");
        param[51] = ocsDALTelmerix.Cria_Parametro("@p_id_Nuvens");
        param[52] = ocsDALTelmerix.Cria_Parametro("@p_nota");
        param[53] = ocsDALTelmerix.Cria_Parametro("@p_boleto");
        param[54] = ocsDALTelmerix.Cria_Parametro("@p_link_pix_qrcode");
        param[55] = ocsDALTelmerix.Cria_Parametro("@p_vr_bruto");
        param[56] = ocsDALTelmerix.Cria_Parametro("@p_bloco");
        param[57] = ocsDALTelmerix.Cria_Parametro("@p_id_catalogo");
        param[58] = ocsDALTelmerix.Cria_Parametro("@p_id_mensagem");
        param[59] = ocsDALTelmerix.Cria_Parametro("@p_api_sl");
        param[60] = ocsDALTelmerix.Cria_Parametro("@p_observacoes");
        param[61] = ocsDALTelmerix.Cria_Parametro("@p_id_api_sl");
        param[62] = ocsDALTelmerix.Cria_Parametro("@p_AgruparPorEmail");
        param[63] = ocsDALTelmerix.Cria_Parametro("@p_IdAgrupamentoUpload");

        for (int i = 0; i < param.Length; i++)
        {
            param[i].IsNullable = true;
        }

        // cTp is sent as given; this variant does not turn 'E' into 'D'.
        param[0].Value = cTp;
        param[1].Value = id;
        param[2].Value = ano;
        param[3].Value = mes;
        param[4].Value = condominio;
        param[5].Value = razao_social;
        param[6].Value = valor;
        param[7].Value = vencimento;
        param[8].Value = nro_banco;
        param[9].Value = nro_boleto;
        param[10].Value = produto;
        param[11].Value = linha_digital;
        param[12].Value = cnpj_fornecedor;
        param[13].Value = cnpj_condominio;
        param[14].Value = valor_total_nf;
        param[15].Value = vr_irrf;
        param[16].Value = vr_iss;
        param[17].Value = vr_inss;
        param[18].Value = vr_csll_pis_cofins;
        param[19].Value = vr_desconto;
        param[20].Value = data_emissao_nf;
        param[21].Value = nro_nf;
        param[22].Value = serie_nf;
        param[23].Value = tipo_nf;
        param[24].Value = desc_produto;
        param[25].Value = csll;
        param[26].Value = pis;
        param[27].Value = cofins;
        param[28].Value = nro_documento;
        param[29].Value = nro_comprovante;
        param[30].Value = identificador;
        param[31].Value = cnpj_remetente;
        param[32].Value = data_insercao;
        param[33].Value = importar;
        param[34].Value = nro_identificacao;
        param[35].Value = consumo;
        param[36].Value = tipo_inscr_condo;
        param[37].Value = tipo_inscr_fornec;
        param[38].Value = base_inss;
        param[39].Value = base_inss2;
        param[40].Value = base_inss3;
        param[41].Value = base_inss4;
        param[42].Value = base_irrf;
        param[43].Value = base_iss;
        param[44].Value = base_federais;
        // The output id slot is declared the same way as in RecebimentoContas_Operacao, as Int32
        // with no input value.
        param[45].Direction = System.Data.ParameterDirection.Output;
        param[45].DbType = System.Data.DbType.Int32;
        param[46].Value = nf_venda;
        // @p_Rejeitado, @p_UserName, @p_NfServico and @p_alterar_tipo_pagto are always sent as
        // null from this variant, whatever the caller's context.
        param[47].Value = null;
        param[48].Value = null;
        param[49].Value = null;
        param[50].Value = null;
        // id_nuvens, nota, boleto and the remaining values are placed in the order set by the
        // creation block above, starting at index 51.
        param[51].Value = id_nuvens;
        param[52].Value = nota;
        param[53].Value = boleto;
        param[54].Value = link_pix_qrcode;
        param[55].Value = vr_bruto;
        param[56].Value = bloco;
        param[57].Value = id_catalogo;
        param[58].Value = id_mensagem;
        param[59].Value = api_sl;
        param[60].Value = observacoes;
        param[61].Value = id_api_sl;
        param[62].Value = AgruparPorEmail;
        param[63].Value = IdAgrupamentoUpload;
                        
        cmd.Parameters.AddRange(param);

        try
        {
            ocsDALTelmerix.ExecuteNonQuery(ref cmd);
            // Reads the output the same way as the main variant. DBNull yields null, and an 'I'
            // refreshes the barcode fields before the id is returned.
            if (!Convert.IsDBNull(param[45].Value))
            {
                if (cTp == 'I')
                {
                    atualizarCodBarras(Convert.ToInt32(param[45].Value));
                }
                return Convert.ToInt32(param[45].Value);
            }
            else
                return null;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            param = null;
            cmd.Parameters.Clear();
        }
    }

    /// <summary>
    /// Public insert: fixes the operation to 'I' with no id and fills each argument this signature
    /// lacks with null. That covers tipo_pagto, the ld_ fields, rejeitado, favorecido,
    /// beneficiario, conf_duplicidade, the indica_obra and inscription data, vr_bruto, bloco and
    /// observacoes. The returned id comes from the procedure, and the barcode refresh has already
    /// run when it comes back.
    /// </summary>
    public int? InsereRecebimentoContas(int? ano, int? mes, int? condominio, string razao_social, decimal? valor, DateTime? vencimento, int? nro_banco, decimal? nro_boleto, string produto, string linha_digital, decimal? cnpj_fornecedor, decimal? cnpj_condominio, decimal? valor_total_nf, decimal? vr_irrf, decimal? vr_iss, decimal? vr_inss, decimal? vr_csll_pis_cofins, decimal? vr_desconto, DateTime? data_emissao_nf, decimal? nro_nf, string serie_nf, string tipo_nf, string desc_produto, decimal? csll, decimal? pis, decimal? cofins, string nro_comprovante, string identificador, decimal? cnpj_remetente, string[] urls, bool? importar, DateTime? data_insercao, decimal? nro_identificacao, decimal? consumo, char? tipo_inscr_condo, char? tipo_inscr_fornec, decimal? base_inss, decimal? base_inss2, decimal? base_inss3, decimal? base_inss4, decimal? base_irrf, decimal? base_iss, decimal? base_federais, string _StringConexao, bool? NfVenda, bool? nfServico, bool? alterar_tipo_pagto, int? cod_pagto, int? cod_receita, string link_pix_qrcode, decimal? vr_outros, decimal? vr_atual_monet, decimal? vr_tributo, DateTime? dataPagto, string id_api_sl, bool? AgruparPorEmail, int? IdAgrupamentoUpload)
    {
        try
        {
            var tp = 'I';
            int? id = null;
            char? tipo_pagto = null;
            decimal? ld_campo_1 = null;
            decimal? ld_campo_2 = null;
            decimal? ld_campo_3 = null;
            decimal? ld_campo_4 = null;
            decimal? ld_valor = null;
            int? ld_dac = null;
            int? rejeitado = null;
            // usuario is sent to @p_UserName as an empty string rather than null, so the procedure
            // receives a value and not DBNull.
            var usuario = "";
            int? favorecido = null;
            bool? beneficiario = null;
            bool? conf_duplicidade = null;
            bool? indicaObra = null;
            int? tipoInscricao = null;
            decimal? nroInscricao = null;
            int? tipoEmpreitada = null;
            decimal? vr_bruto = null;
            string bloco = null;
            string observacoes = null;

            // The null after vr_tributo is cod_fornecedor_log, which only deletion logging uses.
            int? iRet = RecebimentoContas_Operacao(tp, id, ano, mes, condominio, razao_social, valor, vencimento, nro_banco, nro_boleto, produto, linha_digital, cnpj_fornecedor, cnpj_condominio, valor_total_nf, vr_irrf, vr_iss, vr_inss, vr_csll_pis_cofins, vr_desconto, data_emissao_nf, nro_nf, serie_nf, tipo_nf, desc_produto, csll, pis, cofins, nro_comprovante, identificador, cnpj_remetente, importar, data_insercao, nro_identificacao, consumo, tipo_inscr_condo, tipo_inscr_fornec, base_inss, base_inss2, base_inss3, base_inss4, base_irrf, base_iss, base_federais, tipo_pagto, ld_campo_1, ld_campo_2, ld_campo_3, ld_campo_4, ld_valor, ld_dac, _StringConexao, NfVenda, rejeitado, usuario, nfServico, alterar_tipo_pagto, favorecido, beneficiario, conf_duplicidade, cod_pagto, cod_receita, link_pix_qrcode, vr_outros, vr_atual_monet, vr_tributo, null, indicaObra, tipoInscricao, nroInscricao, tipoEmpreitada, vr_bruto, bloco, dataPagto, observacoes, id_api_sl, AgruparPorEmail, IdAgrupamentoUpload);

            
            // iRet is null when the procedure left @p_id_Out as DBNull.
            return iRet;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    public int? InsereRecebimentoContasGer(int? ano, int? mes, int? condominio, string razao_social, decimal? valor, DateTime? vencimento, int? nro_banco, decimal? nro_boleto, string produto, string linha_digital, decimal? cnpj_fornecedor, decimal? cnpj_condominio, decimal? valor_total_nf, decimal? vr_irrf, decimal? vr_iss, decimal? vr_inss, decimal? vr_csll_pis_cofins, decimal? vr_desconto, DateTime? data_emissao_nf, decimal? nro_nf, string serie_nf, string tipo_nf, string desc_produto, decimal? csll, decimal? pis, decimal? cofins, string nro_documento, string nro_comprovante, string identificador, decimal? cnpj_remetente, bool? importar, DateTime? data_insercao, decimal? nro_identificacao, decimal? consumo, char? tipo_inscr_condo, char? tipo_inscr_fornec, decimal? base_inss, decimal? base_inss2, decimal? base_inss3, decimal? base_inss4, decimal? base_irrf, decimal? base_iss, decimal? base_federais,
        string _StringConexao, int? id_nuvens, bool? nota, bool? boleto, bool? nf_venda, string link_pix_qrcode, decimal? vr_bruto, string bloco, decimal? id_catalogo, string id_mensagem, int? api_sl, string observacoes, string id_api_sl, int? AgruparPorEmail, int? idagrupamentoupload)
    {
        try
        {
            var tp = 'I';
            int? id = null;
            
            int? iRet = RecebimentoContas_OperacaoGer(tp, id, ano, mes, condominio, razao_social, valor, vencimento, nro_banco, nro_boleto, produto, linha_digital, cnpj_fornecedor, cnpj_condominio, valor_total_nf, vr_irrf, vr_iss, vr_inss, vr_csll_pis_cofins, vr_desconto, data_emissao_nf, nro_nf, serie_nf, tipo_nf, desc_produto, csll, pis, cofins, nro_documento, nro_comprovante, identificador, cnpj_remetente, importar, data_insercao, nro_identificacao, consumo, tipo_inscr_condo, tipo_inscr_fornec, base_inss, base_inss2, base_inss3, base_inss4, base_irrf, base_iss, base_federais, _StringConexao, id_nuvens, nota, boleto, nf_venda, link_pix_qrcode, vr_bruto, bloco, id_catalogo, id_mensagem, api_sl, observacoes, id_api_sl, AgruparPorEmail, idagrupamentoupload);


            return iRet;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Update with 'U' through RecebimentoContas_Operacao. The caller supplies the record id and
    /// every field, and each argument is sent exactly as given, with the procedure deciding what a
    /// null means. The id returned by the procedure is discarded. 'U' attaches a ParamLog entry
    /// recorded as 'U'.
    /// </summary>
    public void AtualizaRecebimentoContas(int? id, int? ano, int? mes, int? condominio, string razao_social, decimal? valor, DateTime? vencimento, int? nro_banco, decimal? nro_boleto, string produto, string linha_digital, decimal? cnpj_fornecedor, decimal? cnpj_condominio, decimal? valor_total_nf, decimal? vr_irrf, decimal? vr_iss, decimal? vr_inss, decimal? vr_csll_pis_cofins, decimal? vr_desconto, DateTime? data_emissao_nf, decimal? nro_nf, string serie_nf, string tipo_nf, string desc_produto, decimal? csll, decimal? pis, decimal? cofins, string nro_comprovante, string identificador, decimal? cnpj_remetente, bool? importar, DateTime? data_insercao, decimal? nro_identificacao, decimal? consumo, char? tipo_inscr_condo, char? tipo_inscr_fornec, decimal? base_inss, decimal? base_inss2, decimal? base_inss3, decimal? base_inss4, decimal? base_irrf, decimal? base_iss, decimal? base_federais, char? tipo_pagto, decimal? ld_campo_1, decimal? ld_campo_2, decimal? ld_campo_3, decimal? ld_campo_4, decimal? ld_valor, int? ld_dac, string _StringConexao, bool? NfVenda, int? rejeitado, string usuario, bool? nfServico, bool? alterar_tipo_pagto, int? favorecido, bool? beneficiario, bool? conf_duplicidade, int? cod_pagto, int? cod_receita, string link_pix_qrcode, decimal? vr_outros, decimal? vr_atual_monet, decimal? vr_tributo, bool? indicaObra, int? tipoInscricao, decimal? nroInscricao, int? tipoEmpreitada, decimal? vr_bruto, string bloco, DateTime? dataPagto, string observacoes, string id_api_sl, bool? AgruparPorEmail, int? IdAgrupamentoUpload)
    {
        try
        {
            var tp = 'U';

            RecebimentoContas_Operacao(tp, id, ano, mes, condominio, razao_social, valor, vencimento, nro_banco, nro_boleto, produto, linha_digital, cnpj_fornecedor, cnpj_condominio, valor_total_nf, vr_irrf, vr_iss, vr_inss, vr_csll_pis_cofins, vr_desconto, data_emissao_nf, nro_nf, serie_nf, tipo_nf, desc_produto, csll, pis, cofins, nro_comprovante, identificador, cnpj_remetente, importar, data_insercao, nro_identificacao, consumo, tipo_inscr_condo, tipo_inscr_fornec, base_inss, base_inss2, base_inss3, base_inss4, base_irrf, base_iss, base_federais, tipo_pagto, ld_campo_1, ld_campo_2, ld_campo_3, ld_campo_4, ld_valor, ld_dac, _StringConexao, NfVenda, rejeitado, usuario, nfServico, alterar_tipo_pagto, favorecido, beneficiario, conf_duplicidade, cod_pagto, cod_receita, link_pix_qrcode, vr_outros, vr_atual_monet, vr_tributo, null, indicaObra, tipoInscricao, nroInscricao, tipoEmpreitada, vr_bruto, bloco, dataPagto, observacoes, id_api_sl, AgruparPorEmail, IdAgrupamentoUpload);
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    public void ExcluiRecebimentoContas(int id, string usuario, int? condominio, string fornecedor, string produto, DateTime? vencimento, char? tipo_pagto, decimal? valor_bruto, decimal? nro_identificacao)
    {
        try
        {
            var tp = 'D';

            RecebimentoContas_Operacao(tp, id, null, null, condominio, null, null, vencimento, null, null,
                produto, null, null, null, valor_bruto, null, null, null, null, null,
                null, null, null, null, null, null, null, null, null, null,
                null, null, null, nro_identificacao, null, null, null, null, null, null,
                null, null, null, null, tipo_pagto, null, null, null, null, null,
                null, null, null, null, usuario, null, null, null, null, null,
                null, null, null, null, null, null, fornecedor, null, null, null,
                null, null, null, null, null, null, null, null);
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Sends only the id with 'E'. RecebimentoContas_Operacao turns that into 'D' for the procedure
    /// but writes neither the deletion log nor a ParamLog entry for it.
    /// </summary>
    public void ExcluirDuplicadosRecebimentoContas(int id)
    {
        try
        {
            var tp = 'E';

            RecebimentoContas_Operacao(tp, id, null, null, null, null, null, null, null, null,
                null, null, null, null, null, null, null, null, null, null,
                null, null, null, null, null, null, null, null, null, null,
                null, null, null, null, null, null, null, null, null, null,
                null, null, null, null, null, null, null, null, null, null,
                null, null, null, null, null, null, null, null, null, null,
                null, null, null, null, null, null, null, null, null, null,
                null, null, null, null, null, null, null, null);
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Runs GLBSP_RECEBIMENTO_CONTAS_VINCULAR on the default connection for a pair of ids and the
    /// logged-in user's name, then writes a log entry naming ID_vinculado. Membership.GetUser()
    /// must return a user here, because its UserName is read directly with no null check.
    /// </summary>
    public void VincularRecebimentoContas(int ID, int ID_vinculado)
    {
        DateTime dtInicio = System.DateTime.Now;

        csDALTelmerix oDALTelmerix = new csDALTelmerix(BaseUtility.Retorna_StringConexao(), "System.Data.SqlClient", false);

        System.Data.Common.DbCommand cmd = oDALTelmerix.Cria_Comando("GLBSP_RECEBIMENTO_CONTAS_VINCULAR");

        cmd.CommandType = System.Data.CommandType.StoredProcedure;

        System.Data.Common.DbParameter[] param = new System.Data.Common.DbParameter[3];

        param[0] = oDALTelmerix.Cria_Parametro("@p_ID");
        param[1] = oDALTelmerix.Cria_Parametro("@p_ID_vinculado");
        param[2] = oDALTelmerix.Cria_Parametro("@p_UserName");

        for (int i = 0; i < param.Length; i++)
        {
            param[i].IsNullable = true;
        }

        param[0].Value = ID;
        param[1].Value = ID_vinculado;
        // The user name comes from the web membership context, not from a parameter, so this
        // method depends on a logged-in request.
        param[2].Value = System.Web.Security.Membership.GetUser().UserName;

        cmd.Parameters.AddRange(param);

        try
        {
            oDALTelmerix.ExecuteNonQuery(ref cmd);

            // The log is written only after the procedure succeeds, so a failed link leaves no
            // entry. With origem 'V', GravarLogExclusao writes only the origin, id and user lines
            // and skips the detail section.
            GravarLogExclusao(ID_vinculado, dtInicio, 'V', null, null, null, null, null, null, null);
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            param = null;
            cmd.Parameters.Clear();
        }
    }

    /// <summary>
    /// Runs GLBSP_RECEBIMENTO_CONTAS_MERGEAR with the merge type, the main id, the merged ids as
    /// one string and the origin letter, and returns its first table. The merge is then logged. For
    /// example, Tipo 'V' with Origem 'P' is logged as Vincular with the contas-a-pagar label.
    /// </summary>
    public DataTable MergearRecebimentoContas(char Tipo, int ID, string IDs_mergeados, string Origem)
    {
        DateTime dtInicio = System.DateTime.Now;

        DataTable dtRetorno = new DataTable();


        csDALTelmerix oDALTelmerix = new csDALTelmerix(BaseUtility.Retorna_StringConexao(), "System.Data.SqlClient", false);

        System.Data.Common.DbCommand cmd = oDALTelmerix.Cria_Comando("GLBSP_RECEBIMENTO_CONTAS_MERGEAR");

        cmd.CommandType = System.Data.CommandType.StoredProcedure;

        System.Data.Common.DbParameter[] param = new System.Data.Common.DbParameter[5];

        param[0] = oDALTelmerix.Cria_Parametro("@p_Tp");
        param[1] = oDALTelmerix.Cria_Parametro("@p_ID");
        param[2] = oDALTelmerix.Cria_Parametro("@p_IDs_mergeados");
        param[3] = oDALTelmerix.Cria_Parametro("@p_Origem");
        param[4] = oDALTelmerix.Cria_Parametro("@p_UserName");

        for (int i = 0; i < param.Length; i++)
        {
            param[i].IsNullable = true;
        }

        param[0].Value = Tipo;
        param[1].Value = ID;
        param[2].Value = IDs_mergeados;
        param[3].Value = Origem;
        // As in VincularRecebimentoContas, the user name is read from the membership context.
        param[4].Value = System.Web.Security.Membership.GetUser().UserName;

        cmd.Parameters.AddRange(param);

        try
        {
            oDALTelmerix.ExecuteQuery(ref cmd, ref dtRetorno);

            // The log entry is written after the query returns but before the table is handed
            // back. If GravarLogMergeado throws, the caller gets that exception instead of the
            // table.
            GravarLogMergeado(Tipo, ID, IDs_mergeados, Origem, dtInicio);

            return dtRetorno;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            param = null;
            cmd.Parameters.Clear();
        }
    }

    /// <summary>
    /// Returns true when at least one GlbRecebimentoContasMerge row has this IdRecebimentoContas.
    /// An empty or missing result counts as false. The int id is concatenated straight into the SQL
    /// text.
    /// </summary>
    public bool PayboxPossuiVinculo(int id) 
    {
       
        DataTable dt = new DataTable();

        string cSql = string.Empty;

        cSql = "Select count(1) from GlbRecebimentoContasMerge (nolock) where IdRecebimentoContas = " + id;

        // The parameterless constructor is used, so no connection string is chosen here and
        // _StringConexaoAux plays no part.
        csDALTelmerix oDALTelmerix = new csDALTelmerix();

        DbCommand cmd = oDALTelmerix.Cria_Comando(cSql);

        cmd.CommandType = CommandType.Text;

        try
        {
            oDALTelmerix.ExecuteQuery(ref cmd, ref dt);
            if (dt == null || dt.Rows.Count == 0)
            {
                return false;
            }
            else
            {
                // count(1) always yields one row, so this compares the count. For example, 2 merge
                // rows give true and 0 gives false.
                if (Convert.ToInt32(dt.Rows[0][0]) > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            oDALTelmerix = null;
        }
    }

    /// <summary>
    /// Sends 'S' with only the id. RecebimentoContas_Operacao attaches a ParamLog entry for it,
    /// recorded as 'U'.
    /// </summary>
    public void MarcaProcessamentoSegundoPlano(int id)
    {
        try
        {
            RecebimentoContas_Operacao('S', id, null, null, null, null, null, null, null, null,
                null, null, null, null, null, null, null, null, null, null,
                null, null, null, null, null, null, null, null, null, null,
                null, null, null, null, null, null, null, null, null, null,
                null, null, null, null, null, null, null, null, null, null,
                null, null, null, null, null, null, null, null, null, null,
                null, null, null, null, null, null, null, null, null, null,
                null, null, null, null, null, null, null, null);
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Writes the barcode text and the derived ld_ values with operation 'B'. linha_digital is
    /// argument 11, and ld_campo_1 through ld_dac sit at arguments 45 to 50, matching
    /// RecebimentoContas_Operacao's signature. 'B' attaches no ParamLog, and because it is not 'I'
    /// it does not start another refresh.
    /// </summary>
    public void AtualizarCodBarras(int id, string linha_digital, decimal? ld_campo_1, decimal? ld_campo_2, decimal? ld_campo_3, decimal? ld_campo_4, decimal? ld_valor, int? ld_dac)
    {
        try
        {
            RecebimentoContas_Operacao('B', id, null, null, null, null, null, null, null, null,
                null, linha_digital, null, null, null, null, null, null, null, null,
                null, null, null, null, null, null, null, null, null, null,
                null, null, null, null, null, null, null, null, null, null,
                null, null, null, null, null, ld_campo_1, ld_campo_2, ld_campo_3, ld_campo_4, ld_valor,
                ld_dac, null, null, null, null, null, null, null, null, null,
                null, null, null, null, null, null, null, null, null, null,
                null, null, null, null, null, null, null, null);
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Sends 'R' with only the id. Aprovar_Rejeitar uses the same letter for situacao 1 but also
    /// passes a user name, which this call leaves null.
    /// </summary>
    public void CancelarRejeitado(int id)
    {
        try
        {
            RecebimentoContas_Operacao('R', id, null, null, null, null, null, null, null, null,
                null, null, null, null, null, null, null, null, null, null,
                null, null, null, null, null, null, null, null, null, null,
                null, null, null, null, null, null, null, null, null, null,
                null, null, null, null, null, null, null, null, null, null,
                null, null, null, null, null, null, null, null, null, null,
                null, null, null, null, null, null, null, null, null, null,
                null, null, null, null, null, null, null, null);
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    public void Aprovar_Rejeitar(int situacao, int id, string usuario)
    {
        try
        {
            RecebimentoContas_Operacao((situacao == 1 ? 'R' : 'J'), id, null, null, null, null, null, null, null, null,
                null, null, null, null, null, null, null, null, null, null,
                null, null, null, null, null, null, null, null, null, null,
                null, null, null, null, null, null, null, null, null, null,
                null, null, null, null, null, null, null, null, null, null,
                null, null, null, null, usuario, null, null, null, null, null,
                null, null, null, null, null, null, null, null, null, null,
                null, null, null, null, null, null, null, null);
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Runs GLBSP_IMPORTACAO_GOREPOSITORIO_LISTA with 32 filter parameters and returns every result
    /// set in one DataSet. It uses the connection remembered by the last operation call on this
    /// instance, or the default one. That is how the barcode lookup after an insert sees the row
    /// just written.
    /// </summary>
    public DataSet ListaImportacaoGoRepositorio(int? condo_ini, int? condo_fin, string nome_condo, decimal? cpfcnpj_condo, string fornec_ini, string fornec_fin, string razao_fornec, string nome_fornec, decimal? cpfcnpj_fornec, DateTime? vencto_ini, DateTime? vencto_fin, DateTime? emissao_ini, DateTime? emissao_fin, string nro_nota, char tipo_lista, int? id_info, int? gerente, bool? naoImportados, bool? somenteRejeitados, bool? visuPendAnlTrib, string listTipoPaga, char? tipoPagto, int? mes, int? ano, DateTime? pagto_ini, DateTime? pagto_fin, string usuarioImportacao, char? remetente, DateTime? data_insercao, DateTime? hora_insercao, bool? NaoIdentificados)
    {
        DataSet dsRetorno = new DataSet();
        string strConn = string.Empty;

        if (_StringConexaoAux == string.Empty)
        {
            strConn = BaseUtility.Retorna_StringConexao();
        }
        else
        {
            strConn = _StringConexaoAux;
        }

        csDALTelmerix oDALTelmerix = new csDALTelmerix(strConn, "System.Data.SqlClient", false);

        System.Data.Common.DbCommand cmd = oDALTelmerix.Cria_Comando("GLBSP_IMPORTACAO_GOREPOSITORIO_LISTA");

        cmd.CommandType = System.Data.CommandType.StoredProcedure;

        System.Data.Common.DbParameter[] param = new System.Data.Common.DbParameter[32];

        param[0] = oDALTelmerix.Cria_Parametro("@p_condo_ini");
        param[1] = oDALTelmerix.Cria_Parametro("@p_condo_fin");
        param[2] = oDALTelmerix.Cria_Parametro("@p_nome_condo");
        param[3] = oDALTelmerix.Cria_Parametro("@p_cpfcnpj_condo");
        param[4] = oDALTelmerix.Cria_Parametro("@p_fornec_ini");
        param[5] = oDALTelmerix.Cria_Parametro("@p_fornec_fin");
        param[6] = oDALTelmerix.Cria_Parametro("@p_razao_fornec");
        param[7] = oDALTelmerix.Cria_Parametro("@p_nome_fornec");
        param[8] = oDALTelmerix.Cria_Parametro("@p_cpfcnpj_fornec");
        param[9] = oDALTelmerix.Cria_Parametro("@p_vencto_ini");
        param[10] = oDALTelmerix.Cria_Parametro("@p_vencto_fin");
        param[11] = oDALTelmerix.Cria_Parametro("@p_emissao_ini");
        param[12] = oDALTelmerix.Cria_Parametro("@p_emissao_fin");
        param[13] = oDALTelmerix.Cria_Parametro("@p_nro_nota");
        param[14] = oDALTelmerix.Cria_Parametro("@p_tipo_lista");
        param[15] = oDALTelmerix.Cria_Parametro("@p_Id_Info");
        param[16] = oDALTelmerix.Cria_Parametro("@p_gerente");
        param[17] = oDALTelmerix.Cria_Parametro("@p_NImportado");
        param[18] = oDALTelmerix.Cria_Parametro("@p_somenteRejeitados");
        param[19] = oDALTelmerix.Cria_Parametro("@p_username");
        param[20] = oDALTelmerix.Cria_Parametro("@p_visuPendAnlTrib");
        param[21] = oDALTelmerix.Cria_Parametro("@p_tipoPagamento");
        param[22] = oDALTelmerix.Cria_Parametro("@p_Tipo_Pagto");
        param[23] = oDALTelmerix.Cria_Parametro("@p_Mes");
        param[24] = oDALTelmerix.Cria_Parametro("@p_Ano");
        param[25] = oDALTelmerix.Cria_Parametro("@p_pagto_ini");
        param[26] = oDALTelmerix.Cria_Parametro("@p_pagto_fin");
        param[27] = oDALTelmerix.Cria_Parametro("@p_UsuarioImportacao");
        param[28] = oDALTelmerix.Cria_Parametro("@p_Remetente");
        param[29] = oDALTelmerix.Cria_Parametro("@p_data_insercao");
        param[30] = oDALTelmerix.Cria_Parametro("@p_hora_insercao");
        param[31] = oDALTelmerix.Cria_Parametro("@p_NaoIdentificados");
                        
        for (int i = 1; i < param.Length; i++)
        {
            param[i].IsNullable = true;
        }

        param[0].Value = condo_ini;
        param[1].Value = condo_fin;
        param[2].Value = nome_condo;
        param[3].Value = cpfcnpj_condo;
        param[4].Value = fornec_ini;
        param[5].Value = fornec_fin;
        param[6].Value = razao_fornec;
        param[7].Value = nome_fornec;
        param[8].Value = cpfcnpj_fornec;
        param[9].Value = vencto_ini;
        param[10].Value = vencto_fin;
        param[11].Value = emissao_ini;
        param[12].Value = emissao_fin;
        param[13].Value = nro_nota;
        param[14].Value = tipo_lista;
        param[15].Value = id_info;
        param[16].Value = gerente;
        param[17].Value = naoImportados;
        param[18].Value = somenteRejeitados;


        // User filter. List type 'B', used by RetornaCodBarras, always sends null. Other types
        // send the user name only for non-administrators, and for administrators @p_username is
        // left without a value.
        if (tipo_lista == 'B')
        {
            param[19].Value = null;
        }
        else
        {
            // GetUser() is called twice here, and the user name also drives the administrator
            // check.
            if (!BaseUtility.GetUsuarioAdministrador(System.Web.Security.Membership.GetUser().UserName))
            {
                param[19].Value = System.Web.Security.Membership.GetUser().UserName;
            }
        }

        param[20].Value = visuPendAnlTrib;
        param[21].Value = listTipoPaga;
        param[22].Value = tipoPagto;
        param[23].Value = mes;
        param[24].Value = ano;
        param[25].Value = pagto_ini;
        param[26].Value = pagto_fin;
        param[27].Value = usuarioImportacao;
        param[28].Value = remetente;
        param[29].Value = data_insercao;
        param[30].Value = hora_insercao;
        param[31].Value = NaoIdentificados;

        cmd.Parameters.AddRange(param);

        try
        {
            // The results are loaded under the name "Table". Callers pick tables by position:
            // RetornaCodBarras uses Tables[0] and ListaHistoricoPagto uses Tables[1].
            oDALTelmerix.ExecuteQuery(ref cmd, ref dsRetorno, "Table");
            return dsRetorno;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Passes every argument unchanged to ListaImportacaoGoRepositorio and returns its DataSet.
    /// </summary>
    public DataSet ListaImportacaoGoRepositorio_SemHistorico(int? condo_ini, int? condo_fin, string nome_condo, decimal? cpfcnpj_condo, string fornec_ini, string fornec_fin, string razao_fornec, string nome_fornec, decimal? cpfcnpj_fornec, DateTime? vencto_ini, DateTime? vencto_fin, DateTime? emissao_ini, DateTime? emissao_fin, string nro_nota, char tipo_lista, int? id_info, int? gerente, bool? naoImportados, bool? somenteRejeitados, bool? visuPendAnlTrib, string listTipoPaga, char? tipoPagto, int? mes, int? ano, DateTime? pagto_ini, DateTime? pagto_fin, string usuarioImportacao, char? remetente, DateTime? data_insercao, DateTime? hora_insercao, bool? NaoIdentificados)
    {
        try
        {
            return ListaImportacaoGoRepositorio(condo_ini, condo_fin, nome_condo, cpfcnpj_condo, fornec_ini, fornec_fin, razao_fornec, nome_fornec, cpfcnpj_fornec, vencto_ini, vencto_fin, emissao_ini, emissao_fin, nro_nota, tipo_lista, id_info, gerente, naoImportados, somenteRejeitados, visuPendAnlTrib, listTipoPaga, tipoPagto, mes, ano, pagto_ini, pagto_fin, usuarioImportacao, remetente, data_insercao, hora_insercao, NaoIdentificados);
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// History for one record: list type 'C' with id_info as the record id, remetente 'T' and every
    /// other filter null. It returns the second result set. If the procedure returns fewer than two
    /// tables, Tables[1] throws, and the error surfaces as a plain Exception.
    /// </summary>
    public DataTable ListaHistoricoPagto(int? id_info)
    {
        try
        {
            return ListaImportacaoGoRepositorio(null, null, null, null, null, null, null, null, null, null, null, null, null, null, 'C', id_info, null, null, null, null, null, null, null, null, null, null, null, 'T', null, null, null).Tables[1];
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Returns one condominium row with its registration number shown two ways: formatted by
    /// dbo.CNDSF_FORMATA_CNPJ_CPF in cgc and raw in cgc_numero. tipo_inscricao '1' formats with 'F'
    /// and any other value with 'J'. For example, a condo with tipo_inscricao '2' comes back with
    /// tipo_inscricao 'J'.
    /// </summary>
    public DataTable DadosCondo(int codigo)
    {
        DataTable dt = new DataTable();
        string cSql = string.Empty;
        cSql = "Select c.codigo , c.nome , ";
        cSql += " Case When ( c.tipo_inscricao = '1' ) ";
        cSql += " Then dbo.CNDSF_FORMATA_CNPJ_CPF(c.cgc, 'F') ";
        cSql += " Else dbo.CNDSF_FORMATA_CNPJ_CPF(c.cgc, 'J') ";
        cSql += " End as cgc , ";
        cSql += " Case When ( c.tipo_inscricao = '1' ) ";
        cSql += " Then 'F' ";
        cSql += " Else 'J' ";
        cSql += " End as tipo_inscricao , ";
        cSql += " c.cgc as cgc_numero , ";
        cSql += " c.codigo_plano ";
        cSql += " From cndcondo as c (nolock) ";
        // The int code is concatenated into the SQL text. An unknown code returns an empty table.
        cSql += " Where c.codigo = " + codigo;
        csDALTelmerix oDALTelmerix = new csDALTelmerix();
        DbCommand cmd = oDALTelmerix.Cria_Comando(cSql);
        cmd.CommandType = CommandType.Text;

        try
        {
            oDALTelmerix.ExecuteQuery(ref cmd, ref dt);
            return dt;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            oDALTelmerix = null;

        }
    }

    /// <summary>
    /// Returns bank data for a condominium's account. cndcondo.cod_conta joins atbconta, and
    /// atbconta.cod_banco joins atbancos. The bank code goes through dbo.FOLSF_ZEROESQUERDA with 4,
    /// and the text columns are trimmed. Because the joins are inner joins, a condo without a
    /// matching account or bank returns no rows.
    /// </summary>
    public DataTable ListarDadosBancCondo(int condo)
    {
        DataTable dt = new DataTable();

        csDALTelmerix oDALTelmerix = new csDALTelmerix();

        DbCommand cmd = null;

        string cSql = "Select c.cod_conta , " +
                           "       dbo.FOLSF_ZEROESQUERDA(t.codbanco,4) as codbanco , " +
                           "       ltrim(rtrim(t.nomebanco)) as nomebanco , " +
                           "       ltrim(rtrim(a.cod_agencia)) as cod_agencia , " +
                           "       ltrim(rtrim(a.conta_corrente)) as conta_corrente " +
                           "From cndcondo as c (nolock) " +
                           "Inner Join atbconta as a (nolock) " +
                           "       on a.codigo   = c.cod_conta " +
                           "Inner Join atbancos as t (nolock) " +
                           "       on t.codbanco = a.cod_banco " +
                           "Where c.codigo = " + condo;

        cmd = oDALTelmerix.Cria_Comando(cSql);

        cmd.CommandType = CommandType.Text;
        try
        {
            oDALTelmerix.ExecuteQuery(ref cmd, ref dt);
            return dt;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            // The finally block disposes the table and the command after the return value has been
            // chosen.
            dt.Dispose();
            cmd.Dispose();
        }
    }    
    
    /// <summary>
    /// Returns the contact columns of cpcredor rows whose usualcred equals the supplier code, which
    /// is sent as a parameter rather than concatenated.
    /// </summary>
    public DataTable ListarContatosFornec(string fornecedor)
    {
        DataTable dt = new DataTable();

        csDALTelmerix oDALTelmerix = new csDALTelmerix();

        DbCommand cmd = null;

        string cSql = "select telefone, ramal, fax, celular, e_mail, contato " +
                        "from cpcredor (nolock) " +
                            "where usualcred = @p_fornecedor";

        cmd = oDALTelmerix.Cria_Comando(cSql);

        cmd.CommandType = CommandType.Text;

        DbParameter[] param = new DbParameter[1];

        param[0] = oDALTelmerix.Cria_Parametro("@p_fornecedor", fornecedor);
        param[0].IsNullable = true;

        cmd.Parameters.AddRange(param);


        try
        {
            oDALTelmerix.ExecuteQuery(ref cmd, ref dt);
            return dt;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            dt.Dispose();
            cmd.Dispose();
        }
    }

    /// <summary>
    /// Runs GLBSP_IMPORTACAO_GOREPOSITORIO_DADOS_FAVORECIDO_LISTA for one supplier and returns all
    /// of its result sets under the name "Table".
    /// </summary>
    public DataSet ListarComboFavorecido(string fornecedor)
    {
        csDALTelmerix oDALTelmerix = new csDALTelmerix();
        DataSet dsRetorno = new DataSet();

        DbCommand cmd = oDALTelmerix.Cria_Comando("GLBSP_IMPORTACAO_GOREPOSITORIO_DADOS_FAVORECIDO_LISTA");

        cmd.CommandType = System.Data.CommandType.StoredProcedure;

        System.Data.Common.DbParameter[] param = new System.Data.Common.DbParameter[1];

        param[0] = oDALTelmerix.Cria_Parametro("@p_Fornecedor");

        for (int i = 1; i < param.Length; i++)
        {
            param[i].IsNullable = true;
        }

        param[0].Value = fornecedor;

        cmd.Parameters.AddRange(param);

        try
        {
            oDALTelmerix.ExecuteQuery(ref cmd, ref dsRetorno, "Table");
            return dsRetorno;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Runs GLBSP_IMPORTACAO_GOREPOSITORIO_DADOS_TIPO_PAGTO_LISTA with supplier, product,
    /// condominium and identification number, and returns the table that ExecuteQuery fills.
    /// </summary>
    public DataTable DadosTipoPagto(string fornecedor, string produto, int? condominio, decimal? nro_identificacao)
    {
        csDALTelmerix oDALTelmerix = new csDALTelmerix();

        DataTable dtRetorno = new DataTable();

        DbCommand cmd = oDALTelmerix.Cria_Comando("GLBSP_IMPORTACAO_GOREPOSITORIO_DADOS_TIPO_PAGTO_LISTA");

        cmd.CommandType = System.Data.CommandType.StoredProcedure;

        System.Data.Common.DbParameter[] param = new System.Data.Common.DbParameter[4];

        param[0] = oDALTelmerix.Cria_Parametro("@p_Fornecedor");
        param[1] = oDALTelmerix.Cria_Parametro("@p_Produto");
        param[2] = oDALTelmerix.Cria_Parametro("@p_Condominio");
        param[3] = oDALTelmerix.Cria_Parametro("@p_Nro_Identificacao");

        for (int i = 1; i < param.Length; i++)
        {
            param[i].IsNullable = true;
        }

        param[0].Value = fornecedor;
        param[1].Value = produto;
        param[2].Value = condominio;
        param[3].Value = nro_identificacao;

        cmd.Parameters.AddRange(param);

        try
        {
            oDALTelmerix.ExecuteQuery(ref cmd, ref dtRetorno);
            return dtRetorno;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }

    }

    /// <summary>
    /// Reads linha_digital and tipo_pagto of one record through list type 'B', with the record id
    /// in id_info and remetente 'T'. When the first table is empty, both ref arguments keep what
    /// the caller passed. atualizarCodBarras passes nulls, so in that case it stops without writing
    /// anything.
    /// </summary>
    public void RetornaCodBarras(int? idRecebimento, ref string codigo_barras, ref string tipo_pagto)
    {
        DataSet dsRetorno = new DataSet();

        try
        {
            dsRetorno = this.ListaImportacaoGoRepositorio(null, null, null, null, null, null, null, null, null, null, null, null, null, null, 'B', idRecebimento, null, null, null, null, null, null, null, null, null, null, null, 'T', null, null, null);

            if (dsRetorno.Tables[0].Rows.Count > 0)
            {
                // Only the first row is read, and ToString turns DBNull into an empty string.
                codigo_barras = dsRetorno.Tables[0].Rows[0]["linha_digital"].ToString();
                tipo_pagto = dsRetorno.Tables[0].Rows[0]["tipo_pagto"].ToString();
            }
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            dsRetorno.Dispose();
        }
    }

    /// <summary>
    /// Reports whether the issue month of a record counts as closed for its condominium. The query
    /// returns a row only for records that have an issue date, nf_venda 0 or null, and a positive
    /// vr_inss or vr_irrf; without such a row the answer is false. The INSS check runs first, and
    /// the income check runs only if that one returned false.
    /// </summary>
    public bool CompFechadaReinf(int id)
    {
        DataTable dt = new DataTable();

        csDALTelmerix oDALTelmerix = new csDALTelmerix();

        DbCommand cmd = null;

        string cSql = "select condominio, data_emissao_nf, " +
                        "isnull(vr_inss,0) as vr_inss, isnull(vr_irrf,0) as vr_federais " +
                        "from glbrecebimentocontas (nolock) " +
                        "   where data_emissao_nf is not null " +
                        "       and isnull(nf_venda,0) = 0 " +
                        "       and ( isnull(vr_inss,0) > 0 or isnull(vr_irrf,0) > 0 ) " +
                        "       and id = " + id;

        cmd = oDALTelmerix.Cria_Comando(cSql);

        cmd.CommandType = CommandType.Text;

        try
        {
            oDALTelmerix.ExecuteQuery(ref cmd, ref dt);

            if (dt.Rows.Count == 0)
            {
                return false;
            }
            else
            {
                bool fechada = false;

                int condominio = Convert.ToInt32(dt.Rows[0]["condominio"]);
                // For example, a note issued in March with vr_inss 100 and vr_irrf 0 asks only
                // CompetenciaContribuinteFechada(condominio, 3, year). With both values positive
                // and the first check false, CompetenciaContribuinteFechada_Renda is asked as
                // well.
                DateTime data_emissao = Convert.ToDateTime(dt.Rows[0]["data_emissao_nf"]);

                if (Convert.ToDecimal(dt.Rows[0]["vr_inss"].ToString()) > 0)
                {
                    fechada = RenriRo.Integra.CompetenciaContribuinteFechada(condominio, data_emissao.Month, data_emissao.Year);
                }

                if (!fechada && Convert.ToDecimal(dt.Rows[0]["vr_federais"].ToString()) > 0)
                {
                    fechada = RenriRo.Integra.CompetenciaContribuinteFechada_Renda(condominio, data_emissao.Month, data_emissao.Year);
                }

                return fechada;
            }
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            dt.Dispose();
            cmd.Dispose();
        }
    }

    /// <summary>
    /// Returns the ids of records whose importado and rejeitado are both 0 or null.
    /// </summary>
    public DataTable RetornaIds()
    {
        DataTable dt = new DataTable();

        csDALTelmerix oDALTelmerix = new csDALTelmerix();

        DbCommand cmd = null;

        string cSql = "select id from glbrecebimentocontas (nolock) where isnull(importado,0) = 0 and isnull(rejeitado,0) = 0";

        cmd = oDALTelmerix.Cria_Comando(cSql);

        cmd.CommandType = CommandType.Text;

        try
        {

            oDALTelmerix.ExecuteQuery(ref cmd, ref dt);

            return dt;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            dt.Dispose();
            cmd.Dispose();
        }
    }

    /// <summary>
    /// Returns the merge history rows (IdMerge, Origem, Data, Usuario) for one record id, which is
    /// concatenated into the SQL text.
    /// </summary>
    public DataTable ListarPayboxMerge(int Paybox)
    {
        DataTable dt = new DataTable();

        csDALTelmerix oDALTelmerix = new csDALTelmerix();

        DbCommand cmd = null;

        string cSql = "Select IdMerge, Origem, Data, Usuario from GlbRecebimentoContasMerge (nolock) Where IdRecebimentoContas = " + Paybox.ToString();

        cmd = oDALTelmerix.Cria_Comando(cSql);

        cmd.CommandType = CommandType.Text;

        try
        {

            oDALTelmerix.ExecuteQuery(ref cmd, ref dt);

            return dt;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            dt.Dispose();
            cmd.Dispose();
        }
    }

    /// <summary>
    /// Short overload that forwards to the full form with nota, boleto, assunto_email and
    /// descricao_email set to null.
    /// </summary>
    public string RecebimentoContasUrl_Operacao(char cTp, int? id, int? id_RecConta, string url, bool? importado, decimal? catalogo, byte[] documento, string extensao, string _StringConexao, string id_file_sl, string document_type)
    {
        try
        {
            return RecebimentoContasUrl_Operacao(cTp, id, id_RecConta, url, importado, catalogo, documento, extensao, _StringConexao, null, null, id_file_sl, document_type, null, null);
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    public string RecebimentoContasUrl_Operacao(char cTp, int? id, int? id_RecConta, string url, bool? importado, decimal? catalogo, byte[] documento, string extensao, string _StringConexao, bool? nota, bool? boleto, string id_file_sl, string document_type, string assunto_email, string descricao_email)
    {
        string strConn = string.Empty;


        // Only string.Empty selects the default connection. The remembered _StringConexaoAux is
        // neither consulted nor changed here.
        if (_StringConexao == string.Empty)
        {
            strConn = BaseUtility.Retorna_StringConexao();
        }
        else
        {
            strConn = _StringConexao;
        }

        ocsDALTelmerix = new DALTelmerix.csDALTelmerix(strConn, "System.Data.SqlClient", false);


        cmd = ocsDALTelmerix.Cria_Comando("GLBSP_RECEBIMENTO_CONTAS_URL_OPERACAO");

        cmd.CommandType = System.Data.CommandType.StoredProcedure;

        System.Data.Common.DbParameter[] param = new System.Data.Common.DbParameter[15];

        param[0] = ocsDALTelmerix.Cria_Parametro("@p_tp");
        param[1] = ocsDALTelmerix.Cria_Parametro("@p_id");
        param[2] = ocsDALTelmerix.Cria_Parametro("@p_id_RecConta");
        param[3] = ocsDALTelmerix.Cria_Parametro("@p_url");
        param[4] = ocsDALTelmerix.Cria_Parametro("@p_importado");
        param[5] = ocsDALTelmerix.Cria_Parametro("@p_catalogo");
        param[6] = ocsDALTelmerix.Cria_Parametro("@p_documento");
        param[7] = ocsDALTelmerix.Cria_Parametro("@p_extensao");
        param[8] = ocsDALTelmerix.Cria_Parametro("@p_UltimoRegistro");
        param[9] = ocsDALTelmerix.Cria_Parametro("@p_nota");
        param[10] = ocsDALTelmerix.Cria_Parametro("@p_boleto");
        param[11] = ocsDALTelmerix.Cria_Parametro("@p_id_file_sl");
        param[12] = ocsDALTelmerix.Cria_Parametro("@p_document_type");
        param[13] = ocsDALTelmerix.Cria_Parametro("@p_assunto_email");
        param[14] = ocsDALTelmerix.Cria_Parametro("@p_descricao_email");

        for (int i = 0; i < param.Length; i++)
        {
            param[i].IsNullable = true;
        }

        param[0].Value = cTp;
        param[1].Value = id;
        param[2].Value = id_RecConta;
        param[3].Value = url;
        param[4].Value = importado;
        param[5].Value = catalogo;
        param[6].Value = documento;
        param[7].Value = extensao;
        // @p_UltimoRegistro is output-only and typed Int32; the procedure fills it.
        param[8].Direction = System.Data.ParameterDirection.Output;
        param[8].DbType = System.Data.DbType.Int32;
        param[9].Value = nota;
        param[10].Value = boleto;
        param[11].Value = id_file_sl;
        param[12].Value = document_type;
        param[13].Value = assunto_email;
        param[14].Value = descricao_email;
                
        cmd.Parameters.AddRange(param);

        try
        {
            ocsDALTelmerix.ExecuteNonQuery(ref cmd);

            
            string Ret;
            Ret = string.Empty;
            // For example, an output of 42 returns "42", and DBNull leaves the empty string.
            if (!Convert.IsDBNull(param[8].Value))
            {
                Ret = param[8].Value.ToString();
            }
                
            return Ret;

        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            param = null;
            cmd.Parameters.Clear();
        }
    }

    /// <summary>
    /// Adds a URL or document to a record with 'I', importado false and no catalog. The text
    /// returned by the procedure is discarded.
    /// </summary>
    public void InsereRecebimentoContasUrl(int? id_RecConta, string url, byte[] documento, string extensao, string _StringConexao, string id_file_sl, string document_type)
    {
        try
        {
            RecebimentoContasUrl_Operacao('I', null, id_RecConta, url, false, null, documento, extensao, _StringConexao, id_file_sl, document_type);
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Same insert as the overload above, but it also sends nota, boleto and the e-mail subject and
    /// description.
    /// </summary>
    public void InsereRecebimentoContasUrl(int? id_RecConta, string url, byte[] documento, string extensao, string _StringConexao, bool? nota, bool? boleto, string id_file_sl, string document_type, string assunto_email, string descricao_email)
    {
        try
        {
            RecebimentoContasUrl_Operacao('I', null, id_RecConta, url, false, null, documento, extensao, _StringConexao, nota, boleto, id_file_sl, document_type, assunto_email, descricao_email);
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    public string InsereDocumentoRecebimentoContasUrl(int id_RecConta, byte[] documento, string extensao)
    {
        try
        {
            return RecebimentoContasUrl_Operacao('I', null, id_RecConta, null, false, null, documento, extensao, null, null, null, null, null, null, null);
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Updates an attached entry by its own id with 'U'. id_RecConta is null, and importado is sent
    /// as false.
    /// </summary>
    public void AtualizaRecebimentoContasUrl(int id, string url, byte[] documento, string extensao, string _StringConexao, string id_file_sl, string document_type)
    {
        try
        {
            RecebimentoContasUrl_Operacao('U', id, null, url, false, null, documento, extensao, _StringConexao, id_file_sl, document_type);
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Same update without a connection string, id_file_sl or document_type.
    /// </summary>
    public void AtualizaRecebimentoContasUrl(int id, string url, byte[] documento, string extensao)
    {
        try
        {
            RecebimentoContasUrl_Operacao('U', id, null, url, false, null, documento, extensao, null, null, null);
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Deletes an attached entry by its own id with 'D'; only the id and importado false are sent.
    /// </summary>
    public void ExcluiDocumentoRecebimentoContasUrl(int id_Docto)
    {
        try
        {
            RecebimentoContasUrl_Operacao('D', id_Docto, null, null, false, null, null, null, null, null, null);
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Runs GLBSP_IMPORTACAO_GOREPOSITORIO_URL_LISTA. The record ids are passed as text, and
    /// importado may be null, in which case it is sent as null.
    /// </summary>
    public DataTable ListaRecebimentoContasUrl(string idRecContas, bool? importado, string _StringConexao)
    {
        DataTable dtRetorno = new DataTable();
        string strConn = string.Empty;

        if (_StringConexao == string.Empty)
        {
            strConn = BaseUtility.Retorna_StringConexao();
        }
        else
        {
            strConn = _StringConexao;
        }

        csDALTelmerix oDALTelmerix = new csDALTelmerix(strConn, "System.Data.SqlClient", false);

        System.Data.Common.DbCommand cmd = oDALTelmerix.Cria_Comando("GLBSP_IMPORTACAO_GOREPOSITORIO_URL_LISTA");

        cmd.CommandType = System.Data.CommandType.StoredProcedure;

        System.Data.Common.DbParameter[] param = new System.Data.Common.DbParameter[2];

        param[0] = oDALTelmerix.Cria_Parametro("@p_IdRecContas");
        param[1] = oDALTelmerix.Cria_Parametro("@p_Importado");

        for (int i = 1; i < param.Length; i++)
        {
            param[i].IsNullable = true;
        }

        param[0].Value = idRecContas;
        param[1].Value = importado;

        cmd.Parameters.AddRange(param);

        try
        {
            oDALTelmerix.ExecuteQuery(ref cmd, ref dtRetorno);
            return dtRetorno;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }

    }

    /// <summary>
    /// Runs GLBSP_IMPORTACAO_GOREPOSITORIO_DOCUMENTOS_VINCULADOS for a record id given as text,
    /// always on the default connection.
    /// </summary>
    public DataTable ListaIdPaybox_Docs_Vinculados(string idRecContas)
    {
        DataTable dtRetorno = new DataTable();

        csDALTelmerix oDALTelmerix = new csDALTelmerix(BaseUtility.Retorna_StringConexao(), "System.Data.SqlClient", false);

        DbCommand cmd = oDALTelmerix.Cria_Comando("GLBSP_IMPORTACAO_GOREPOSITORIO_DOCUMENTOS_VINCULADOS");

        cmd.CommandType = System.Data.CommandType.StoredProcedure;

        DbParameter[] param = new DbParameter[1];

        param[0] = oDALTelmerix.Cria_Parametro("@p_IdPaybox");

        for (int i = 1; i < param.Length; i++)
        {
            param[i].IsNullable = true;
        }

        param[0].Value = idRecContas;

        cmd.Parameters.AddRange(param);

        try
        {
            oDALTelmerix.ExecuteQuery(ref cmd, ref dtRetorno);
            return dtRetorno;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Returns assunto_email and descricao_email of one document. catalogo false searches
    /// Glbrecebimentocontasurl only, true searches glbCatalogo_Docto only, and null tries the URL
    /// table first. For example, with catalogo null and id 7 present only in glbCatalogo_Docto, the
    /// first query finds nothing and the second fills the result.
    /// </summary>
    public DataTable DoctoDetalhesEmail(bool? catalogo, int id_docto)
    {
        csDALTelmerix oDALTelmerix = new csDALTelmerix();
        DataTable dtResult = new DataTable();

        string Select_Paybox = "Glbrecebimentocontasurl";
        string Select_CatalogoDoc = "glbCatalogo_Docto";

        try
        {
            List<string> lstArquivos = new List<string>();

            if (catalogo == false)
            {
                lstArquivos.Add(Select_Paybox);
            }
            else if (catalogo == true)
            {
                lstArquivos.Add(Select_CatalogoDoc);
            }
            else
            {
                lstArquivos.Add(Select_Paybox);
                lstArquivos.Add(Select_CatalogoDoc);
            }


            foreach (string arquivoTab in lstArquivos)
            {
                // The table name comes from the two fixed strings above, and the id travels as a
                // parameter. The query returns at most one row.
                string Select = "SELECT TOP 1 assunto_email, descricao_email FROM " + arquivoTab + " (nolock) WHERE id = @p_Id_Docto";

                System.Data.Common.DbCommand cmd = oDALTelmerix.Cria_Comando(Select);

                DbParameter atualizado = oDALTelmerix.Cria_Parametro("@p_Id_Docto");
                atualizado.Value = id_docto;

                cmd.Parameters.Add(atualizado);

                oDALTelmerix.ExecuteQuery(ref cmd, ref dtResult);

                // Stops at the first table that returned a row, so a match in the URL table means
                // the catalog table is never queried.
                if (dtResult.Rows.Count > 0)
                {
                    break;
                }
            }

            return dtResult;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }
    
    public bool ValidacaoRecebimentoContas(int id_RecContas, string _StringConexao)
    {
        string strConn = string.Empty;

        if (_StringConexao == string.Empty)
        {
            strConn = BaseUtility.Retorna_StringConexao();
        }
        else
        {
            strConn = _StringConexao;
        }

        csDALTelmerix oDALTelmerix = new csDALTelmerix(strConn, "System.Data.SqlClient", false);


        System.Data.Common.DbCommand cmd = oDALTelmerix.Cria_Comando("GLBSP_RECEBIMENTO_CONTAS_VALIDACAO");

        cmd.CommandType = System.Data.CommandType.StoredProcedure;
        cmd.CommandTimeout = 100000;

        System.Data.Common.DbParameter[] param = new System.Data.Common.DbParameter[2];

        param[0] = oDALTelmerix.Cria_Parametro("@p_IdRecContas");
        param[1] = oDALTelmerix.Cria_Parametro("@p_Tem_Ocorrencia");

        for (int i = 0; i < param.Length; i++)
        {
            param[i].IsNullable = true;
        }

        param[0].Value = id_RecContas;
        param[1].Direction = System.Data.ParameterDirection.Output;
        param[1].DbType = System.Data.DbType.Int32;

        cmd.Parameters.AddRange(param);

        try
        {
            oDALTelmerix.ExecuteNonQuery(ref cmd);

            // Convert.ToBoolean throws on DBNull. That exception is caught below and reaches the
            // caller as GoExceptionOperacional.
            return Convert.ToBoolean(param[1].Value);
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            // Unlike most methods here, any other exception is rethrown as GoExceptionOperacional
            // rather than as a plain Exception.
            throw new GoExceptionOperacional(ex.Message);
        }
        finally
        {
            param = null;
            oDALTelmerix = null;
            cmd = null;
        }
    }

  
    /// <summary>
    /// Returns the mensagem column of the first row of the duplicate check for one repository id.
    /// It calls the check with tipoRetorno 0 and no other filters. An empty first table makes the
    /// row access throw, and that surfaces as a plain Exception.
    /// </summary>
    public string VerificaLancamentosDuplicados_Mensagem(int idRepositorio)
    {
        DataTable tab = new DataTable();

        try
        {
            DataSet ds = VerificaLancamentosDuplicados(null, null, null, null, null, null, 0, idRepositorio, null);

            return ds.Tables[0].Rows[0]["mensagem"].ToString();
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }

    }      
    /// <summary>
    /// Runs GLBSP_RECEBIMENTO_CONTAS_VERIFICA_PAGAR_DUPLICADO with the given filters, return mode
    /// and repository id, and returns every result set. Null filters are sent as null.
    /// </summary>
    public DataSet VerificaLancamentosDuplicados(int? condominio, decimal? valor, decimal? valor_total_nf, string credor, DateTime? vencimento, int? numero_nota, int? tipoRetorno, int? idRepositorio, string codigo_barra)
    {
        csDALTelmerix oDALTelmerix = new csDALTelmerix();

        DataSet dsRetorno = new DataSet();

        DbCommand cmd = oDALTelmerix.Cria_Comando("GLBSP_RECEBIMENTO_CONTAS_VERIFICA_PAGAR_DUPLICADO");

        cmd.CommandType = System.Data.CommandType.StoredProcedure;

        System.Data.Common.DbParameter[] param = new System.Data.Common.DbParameter[9];

        param[0] = oDALTelmerix.Cria_Parametro("@p_Condominio");
        param[1] = oDALTelmerix.Cria_Parametro("@p_Valor");
        param[2] = oDALTelmerix.Cria_Parametro("@p_Valor_total_nf");
        param[3] = oDALTelmerix.Cria_Parametro("@P_Fornecedor");
        param[4] = oDALTelmerix.Cria_Parametro("@P_Vencimento");
        param[5] = oDALTelmerix.Cria_Parametro("@p_NotaFiscal");
        param[6] = oDALTelmerix.Cria_Parametro("@p_TipoRetorno");
        param[7] = oDALTelmerix.Cria_Parametro("@p_IdRepositorio");
        param[8] = oDALTelmerix.Cria_Parametro("@p_CodigoBarras");

        for (int i = 0; i < param.Length; i++)
        {
            param[i].IsNullable = true;
        }

        param[0].Value = condominio;
        param[1].Value = valor;
        param[2].Value = valor_total_nf;
        param[3].Value = credor;
        param[4].Value = vencimento;
        param[5].Value = numero_nota;
        param[6].Value = tipoRetorno;
        param[7].Value = idRepositorio;
        param[8].Value = codigo_barra;

        cmd.Parameters.AddRange(param);

        try
        {
            oDALTelmerix.ExecuteQuery(ref cmd, ref dsRetorno, "Table");
            return dsRetorno;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }

    }

    /// <summary>
    /// Runs GLBSP_RECEBIMENTO_CONTAS_IMPORTACAO for one record with the user name and the
    /// temAuxiliadora flag, and returns the first result table. The 100000-second timeout gives the
    /// procedure room to run long.
    /// </summary>
    public DataTable ImportacaoRecebimentoContas(int id_RecContas, string usuario, string _StringConexao, bool temAuxiliadora)
    {
        string strConn = string.Empty;

        if (_StringConexao == string.Empty)
        {
            strConn = BaseUtility.Retorna_StringConexao();
        }
        else
        {
            strConn = _StringConexao;
        }

        csDALTelmerix oDALTelmerix = new csDALTelmerix(strConn, "System.Data.SqlClient", false);


        System.Data.Common.DbCommand cmd = oDALTelmerix.Cria_Comando("GLBSP_RECEBIMENTO_CONTAS_IMPORTACAO");

        cmd.CommandType = System.Data.CommandType.StoredProcedure;
        cmd.CommandTimeout = 100000;

        DataTable DtRetorno = new DataTable();

        System.Data.Common.DbParameter[] param = new System.Data.Common.DbParameter[3];

        param[0] = oDALTelmerix.Cria_Parametro("@p_idRecContas");
        param[1] = oDALTelmerix.Cria_Parametro("@p_UserName");
        param[2] = oDALTelmerix.Cria_Parametro("@p_TemAuxiliadora");

        for (int i = 0; i < param.Length; i++)
        {
            param[i].IsNullable = true;
        }

        param[0].Value = id_RecContas;
        param[1].Value = usuario;
        param[2].Value = temAuxiliadora;

        cmd.Parameters.AddRange(param);

        try
        {
            oDALTelmerix.ExecuteQuery(ref cmd, ref DtRetorno);
            return DtRetorno;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            param = null;
            oDALTelmerix = null;
            cmd = null;
        }
    } 
    
    public DataTable ImportacaoRecebimentoContasLote(string id_RecContas, string usuario, string _StringConexao)
    {
        string strConn = string.Empty;

        if (_StringConexao == string.Empty)
        {
            strConn = BaseUtility.Retorna_StringConexao();
        }
        else
        {
            strConn = _StringConexao;
        }

        csDALTelmerix oDALTelmerix = new csDALTelmerix(strConn, "System.Data.SqlClient", false);


        System.Data.Common.DbCommand cmd = oDALTelmerix.Cria_Comando("GLBSP_RECEBIMENTO_CONTAS_IMPORTACAO_LOTE");

        cmd.CommandType = System.Data.CommandType.StoredProcedure;
        cmd.CommandTimeout = 100000;

        DataTable DtRetorno = new DataTable();

        System.Data.Common.DbParameter[] param = new System.Data.Common.DbParameter[2];

        param[0] = oDALTelmerix.Cria_Parametro("@p_idsRecContas");
        param[1] = oDALTelmerix.Cria_Parametro("@p_UserName");

        for (int i = 0; i < param.Length; i++)
        {
            param[i].IsNullable = true;
        }

        param[0].Value = id_RecContas;
        param[1].Value = usuario;

        cmd.Parameters.AddRange(param);

        try
        {
            oDALTelmerix.ExecuteQuery(ref cmd, ref DtRetorno);
            return DtRetorno;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            param = null;
            oDALTelmerix = null;
            cmd = null;
        }
    }    
    
    /// <summary>
    /// Links all documents of the first processed row's record to one catalog. It lists the
    /// record's documents, and the first one creates a catalog titled by titulo, provided
    /// tipo_arquivo is filled. It links that catalog to launch nrolancto as 'P' and, when
    /// PesquisaFaturaMensais finds a non-zero invoice, links it as 'F' too; each document is then
    /// stamped with it. Only Rows[0] is read, so the table needs at least one row with id,
    /// tipo_arquivo, titulo, nrolancto and condominio.
    /// </summary>
    public void CriarCatalogos_Lancamentos(DataTable oDtProcessados)
    {
        Catalogo_Documentos oCatalogoDocumentos = null;
        System.Text.StringBuilder msg_log = null;
        GoLOG oLogTelaConsulta = new GoLOG();
        DateTime dtInicio = System.DateTime.Now;
        string Resultado = string.Empty;

        try
        {
            // Stays null until the first document creates a catalog, and later documents reuse it,
            // so one call creates at most one catalog.
            decimal? catalogo = null;           

            // caso o paybox ja possua todos os documentos vinculados apenas vincular
            DataTable dtUrls = ListaRecebimentoContasUrl(oDtProcessados.Rows[0]["id"].ToString(), null,null);

            // A record with no documents gets no catalog, no links and no updates; only the log
            // header is written.
            if (dtUrls.Rows.Count != 0)
            {
                foreach (DataRow row in dtUrls.Rows)
                {
                    int? idUrl = Convert.ToInt32(row["id"].ToString());
                    // When tipo_arquivo is empty, no catalog is created, and each document is
                    // updated with a null catalog id, which clears IdCatalogo.
                    if (catalogo == null && oDtProcessados.Rows[0]["tipo_arquivo"].ToString() != string.Empty)
                    {
                        oCatalogoDocumentos = new Catalogo_Documentos();

                        // Both the title and the description come from titulo, and the three
                        // trailing arguments are a null, an empty string and two false flags.
                        catalogo = oCatalogoDocumentos.InserirCatalogo_Documentos(Convert.ToInt32(oDtProcessados.Rows[0]["tipo_arquivo"].ToString()), oDtProcessados.Rows[0]["titulo"].ToString(), oDtProcessados.Rows[0]["titulo"].ToString(), null, "", false, false);


                        //vincular o lançamento para que ao virar um novo sera localizado o id do catalogo

                        oCatalogoDocumentos.Vincular_Documentos_Lancamento(Convert.ToInt32(oDtProcessados.Rows[0]["nrolancto"].ToString()), catalogo.ToString(), "P", "Lançamentos - Contas a Pagar", BaseUtility.GetCodigoSistema(), Convert.ToInt32(oDtProcessados.Rows[0]["condominio"].ToString()), null, null);
                        //verifica se o lançamento possui vinculos com outros tipos de catálogo, se tiver adiciona ele tb; não adiciona variável catalogo, pois tem de ser adicionado a mesma chave dele da fatura
                        int catalogoFatura = oCatalogoDocumentos.PesquisaFaturaMensais(Convert.ToInt32(oDtProcessados.Rows[0]["nrolancto"].ToString()));

                        // caso seja diferente de zero, deve inserir o catalogo na tabela glblancamentos_catalogoDocumentso
                        if (catalogoFatura != 0)
                        {
                            //insere a tabela de vinculo
                            oCatalogoDocumentos.VincCatalogoDivLanctos(catalogo.ToString());

                            // The invoice link uses the same condominium from Rows[0] as the 'P'
                            // link and the same catalog id.
                            oCatalogoDocumentos.Vincular_Documentos_Lancamento(catalogoFatura, catalogo.ToString(), "F", "Faturas Mensais", BaseUtility.GetCodigoSistema(), Convert.ToInt32(oDtProcessados.Rows[0]["condominio"].ToString()), null, null);
                        }
                    }
                    // Runs for every document, outside the creation branch. Each document is
                    // therefore stamped with the catalog created on the first pass, or with null.
                    SetaCatalogoRecebimentoContasUrl(idUrl, catalogo);
                }
            }


            //chama a rotina de log na gravação de vinculo do catalogo
            msg_log = new System.Text.StringBuilder(string.Empty);
            // The log body is HTML fragments joined by <br />, and it is built only after the
            // catalog work has succeeded. If an earlier step throws, msg_log is still null and the
            // finally block writes no log.
            msg_log.AppendFormat("<strong>Id</strong>: {0}", oDtProcessados.Rows[0]["id"].ToString());
            msg_log.Append("<br />");
            msg_log.AppendFormat("<strong>Importado pelo usuário</strong>: {0}", System.Web.Security.Membership.GetUser().UserName);
            msg_log.Append("<br />");
            msg_log.AppendFormat("<strong>Data</strong>: {0}", DateTime.Now.ToString("dd/MM/yyyy"));
            msg_log.Append("<br />");
            
            // Each document line shows its id, followed by either its URL or, for a document
            // without a URL, its extension marked as inserted through the system.
            if (dtUrls.Rows.Count > 0)
            {
                msg_log.Append("<br />");
                msg_log.AppendFormat("<strong>Documentos importados</strong>", 0);
                msg_log.Append("<br />");
                foreach (DataRow rowLog in dtUrls.Rows)
                {
                    msg_log.AppendFormat("<strong>Id documento</strong>: {0}", rowLog["id"].ToString());
                    if (!string.IsNullOrWhiteSpace(rowLog["url"].ToString()))
                        msg_log.AppendFormat("<strong> - Url</strong>: {0}", rowLog["url"].ToString());
                    else
                        msg_log.AppendFormat(" - Documento do tipo <strong>{0}</strong> inserido via sistema", rowLog["extensao"].ToString());
                    msg_log.Append("<br />");
                }
            }

        }
        catch (GoException ex)
        {
            Resultado = ex.Message;
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            Resultado = exOp.Message;
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            Resultado = ex.Message;
            throw new Exception(ex.Message);
        }
        finally
        {
            // The log is written whenever msg_log exists. Resultado holds the message of an
            // exception thrown after the log was started, and is empty otherwise.
            if (msg_log != null)
            {
                oLogTelaConsulta.Gravar(BaseUtility.GetCodigoSistema(),
                            System.Web.Security.Membership.GetUser().UserName,
                            "PayBox - Catálogos",
                            'P',
                            msg_log.ToString(),
                            null,
                            0,
                            null,
                            null,
                            null,
                            null,
                            null,
                            null,
                            dtInicio,
                            DateTime.Now,
                            Resultado);
            }

            oCatalogoDocumentos = null;
        }
    }
    /// <summary>
    /// Per-row variant. For each processed row whose id_catalogo is empty or "0", and whose merged
    /// record idMerge has documents, it creates one catalog. It links that catalog to launch
    /// nrolancto with the given tipo and to idMerge as 'R', stamps every document, and writes the
    /// id back into the row. The catalog type, title, launch and condominium are read from Rows[0]
    /// for every row.
    /// </summary>
    public void CriarCatalogos_Lancamentos(DataTable oDtProcessados, string tipo)
    {
        Catalogo_Documentos oCatalogoDocumentos = null;
        System.Text.StringBuilder msg_log = null;
        GoLOG oLogTelaConsulta = new GoLOG();
        DateTime dtInicio = System.DateTime.Now;
        string Resultado = string.Empty;

        try
        {
            decimal? catalogo;

            //Percorrendo a Tabela recebida
            foreach (DataRow Row in oDtProcessados.Rows)
            {
                // For example, rows with id_catalogo "", "0" and "15": the first two are processed
                // and the third is skipped.
                if (!string.IsNullOrEmpty(Row["id_catalogo"].ToString()) && Row["id_catalogo"].ToString() != "0") continue;


                //chama a rotina de log na gravação de vinculo do catalogo
                msg_log = new System.Text.StringBuilder(string.Empty);
                // msg_log is rebuilt for each processed row, and its header always shows Rows[0]'s
                // id. The finally block therefore logs only the text of the last processed row.
                msg_log.AppendFormat("<strong>Id</strong>: {0}", oDtProcessados.Rows[0]["id"].ToString());
                msg_log.AppendLine();
                msg_log.AppendFormat("<strong>Importado pelo usuário</strong>: {0}", System.Web.Security.Membership.GetUser().UserName);
                msg_log.AppendLine();
                msg_log.AppendFormat("<strong>Data</strong>: {0}", DateTime.Now.ToString("dd/MM/yyyy"));
                msg_log.AppendLine();

                // Reset for each row so that every merged record gets a catalog of its own.
                catalogo = null;

                // Documents are listed by idMerge, not by id, so the documents of the merged
                // record are the ones linked.
                DataTable dtUrls = ListaRecebimentoContasUrl(Row["idMerge"].ToString(), null, null);

                if (dtUrls.Rows.Count > 0)
                {
                    msg_log.AppendFormat("<strong>Documentos importados</strong>", 0);
                    msg_log.AppendLine();
                }

                // caso o paybox ja possua todos os documentos vinculados apenas vincular
                if (dtUrls.Rows.Count != 0)
                {
                    //verificar se o id do catalogo já existe em algum documento vinculado ao paybox
                    foreach (DataRow row in dtUrls.Rows)
                    {
                        msg_log.AppendFormat("<strong>Id documento</strong>: {0}", row["id"].ToString());

                        if (!string.IsNullOrWhiteSpace(row["url"].ToString()))
                            msg_log.AppendFormat("<strong> - Url</strong>: {0}", row["url"].ToString());
                        else
                            msg_log.AppendFormat(" - Documento do tipo <strong>{0}</strong> inserido via sistema", row["extensao"].ToString());

                        msg_log.AppendLine();


                        //se já tiver algum documento com o id_catalogo varificar se é um valor válido, envia ao catalogo principal;
                        if (!string.IsNullOrEmpty(Row["id_catalogo"].ToString()) && Row["id_catalogo"].ToString() != "0")
                        {
                            catalogo = Convert.ToDecimal(Row["id_catalogo"].ToString());
                        }
                        
                        // The catalog is created on the first document only. catalogo is set
                        // afterwards, so later documents reuse it. An empty tipo_arquivo in
                        // Rows[0] leaves it null for every row.
                        if (catalogo == null && oDtProcessados.Rows[0]["tipo_arquivo"].ToString() != string.Empty)
                        {
                            oCatalogoDocumentos = new Catalogo_Documentos();

                            // The title and description come from Rows[0]["titulo"] for every
                            // processed row.
                            catalogo = oCatalogoDocumentos.InserirCatalogo_Documentos(Convert.ToInt32(oDtProcessados.Rows[0]["tipo_arquivo"].ToString()), oDtProcessados.Rows[0]["titulo"].ToString(), oDtProcessados.Rows[0]["titulo"].ToString(), null, "", false, false);


                            //vincular o lançamento para que ao virar um novo sera localizado o id do catalogo
                            oCatalogoDocumentos.Vincular_Documentos_Lancamento(Convert.ToInt32(oDtProcessados.Rows[0]["nrolancto"].ToString()), catalogo.ToString(), tipo, (tipo == "P" ? "Lançamentos - Contas a Pagar" : "Lançamentos Contábeis"), BaseUtility.GetCodigoSistema(), Convert.ToInt32(oDtProcessados.Rows[0]["condominio"].ToString()), null, null);


                            //insere a tabela de vinculo
                            oCatalogoDocumentos.VincCatalogoDivLanctos(catalogo.ToString());

                            // Ties the same catalog to the merged record as type 'R'.
                            // VincCatalogoDivLanctos runs every time here, whereas the single-row
                            // overload runs it only when a monthly invoice exists.
                            oCatalogoDocumentos.Vincular_Documentos_Lancamento(Convert.ToInt32(Row["idMerge"].ToString()), catalogo.ToString(), "R", "Paybox", BaseUtility.GetCodigoSistema(), Convert.ToInt32(oDtProcessados.Rows[0]["condominio"].ToString()), null, null);
                        }

                        // Each document of the merged record is stamped with the row's catalog id.
                        SetaCatalogoRecebimentoContasUrl(Convert.ToInt32(row["id"].ToString()), catalogo);
                    }
                    // The record itself is stamped and the row updated only when the table has an
                    // id_catalogo column. The row then carries the new id (an empty string if
                    // catalogo stayed null) and LerUrls "1". The caller's table is changed in
                    // place.
                    if (Row.Table.Columns.Contains("id_catalogo"))
                    {
                        SetaCatalogoRecebimentoContas(Convert.ToInt32(Row["idMerge"].ToString()), catalogo);
                        Row["id_catalogo"] = catalogo.ToString();
                        Row["LerUrls"] = "1";
                    }
                                        
                }
            }
        }
        catch (GoException ex)
        {
            Resultado = ex.Message;
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            Resultado = exOp.Message;
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            Resultado = ex.Message;
            throw new Exception(ex.Message);
        }
        finally
        {
            // As in the single-row overload, the log is written only when msg_log was created,
            // together with any error text kept in Resultado.
            if (msg_log != null)
            {
                oLogTelaConsulta.Gravar(BaseUtility.GetCodigoSistema(),
                            System.Web.Security.Membership.GetUser().UserName,
                            "PayBox - Catálogos",
                            'P',
                            msg_log.ToString(),
                            null,
                            0,
                            null,
                            null,
                            null,
                            null,
                            null,
                            null,
                            dtInicio,
                            DateTime.Now,
                            Resultado);
            }
            oCatalogoDocumentos = null;
        }
    }

    /// <summary>
    /// Sets IdCatalogo of one GlbRecebimentoContasUrl row, and a null catalogo clears it. A null id
    /// returns before anything runs, although the shared DAL and command fields have already been
    /// replaced.
    /// </summary>
    public void SetaCatalogoRecebimentoContasUrl(int? id, decimal? catalogo)
    {
        ocsDALTelmerix = new DALTelmerix.csDALTelmerix();


        cmd = ocsDALTelmerix.Cria_Comando("Update GlbRecebimentoContasUrl Set IdCatalogo = @p_catalogo Where id = @p_id");

        cmd.CommandType = CommandType.Text;

        if (!id.HasValue)
        {
            return;
        }

        DbParameter[] param = new DbParameter[2];

        param[0] = ocsDALTelmerix.Cria_Parametro("@p_id");
        param[1] = ocsDALTelmerix.Cria_Parametro("@p_catalogo");

        for (int i = 0; i < param.Length; i++)
        {
            param[i].IsNullable = true;
        }
        param[0].Value = id;
        param[1].Value = catalogo;

        cmd.Parameters.AddRange(param);

        try
        {
            ocsDALTelmerix.ExecuteNonQuery(ref cmd);
        }

        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            param = null;
            cmd.Parameters.Clear();
        }
    }

    /// <summary>
    /// Sets id_catalogo of one GlbRecebimentoContas row, and a null catalogo clears it. A null id
    /// returns early, after the shared fields have been replaced, just as in the URL version.
    /// </summary>
    public void SetaCatalogoRecebimentoContas(int? id, decimal? catalogo)
    {
        ocsDALTelmerix = new DALTelmerix.csDALTelmerix();


        cmd = ocsDALTelmerix.Cria_Comando("Update GlbRecebimentoContas Set id_catalogo = @p_catalogo Where id = @p_id");

        cmd.CommandType = CommandType.Text;

        if (!id.HasValue)
        {
            return;
        }
        DbParameter[] param = new DbParameter[2];

        param[0] = ocsDALTelmerix.Cria_Parametro("@p_id");
        param[1] = ocsDALTelmerix.Cria_Parametro("@p_catalogo");

        for (int i = 0; i < param.Length; i++)
        {
            param[i].IsNullable = true;
        }
        param[0].Value = id;
        param[1].Value = catalogo;

        cmd.Parameters.AddRange(param);

        try
        {
            ocsDALTelmerix.ExecuteNonQuery(ref cmd);
        }

        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            param = null;
            cmd.Parameters.Clear();
        }
    }

    /// <summary>
    /// Returns the highest sequencia among the glbCatalogo_Docto rows of a catalog. isnull turns
    /// the empty MAX of a catalog without documents into 0, so the query always yields one row. The
    /// decimal is concatenated into the SQL as a quoted literal.
    /// </summary>
    public int RetornaSequenciaCatalogo(decimal catalogo)
    {
        csDALTelmerix ocsDALTelmerix = new csDALTelmerix();

        DbCommand cmd = ocsDALTelmerix.Cria_Comando("Select isnull(MAX(sequencia),0) as sequencia From glbCatalogo_Docto (nolock) where id_catalogo = '" + catalogo + "'");

        cmd.CommandType = CommandType.Text;

        DataTable dt = new DataTable();

        try
        {
            ocsDALTelmerix.ExecuteQuery(ref cmd, ref dt);

            return Convert.ToInt32(dt.Rows[0][0]);
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Returns the supplier's name, its registration number and a reter_impostos flag. The flag is
    /// 'N' only when reter_impostos is 'N' or null and reter_inss, reter_irrf and reter_iss are all
    /// 0 or null. For example, reter_impostos 'N' with reter_iss 1 returns 'S'.
    /// </summary>
    public DataTable retornaDadosFornec(string fornecedor)
    {
        csDALTelmerix ocsDALTelmerix = new csDALTelmerix();

        DbCommand cmd = ocsDALTelmerix.Cria_Comando("Select nome, inscricao, Case When ( isnull(reter_impostos,'N') = 'N' and isnull(reter_inss,0) = 0 and isnull(reter_irrf,0) = 0 and isnull(reter_iss,0) = 0 ) Then 'N' Else 'S' End as reter_impostos from cpcredor (nolock) where usualcred = @p_fornecedor");

        cmd.CommandType = CommandType.Text;
        DbParameter[] param = new DbParameter[1];
        param[0] = ocsDALTelmerix.Cria_Parametro("@p_fornecedor", fornecedor);
        param[0].IsNullable = true;
        cmd.Parameters.AddRange(param);

        DataTable dt = new DataTable();

        try
        {
            ocsDALTelmerix.ExecuteQuery(ref cmd, ref dt);

            return dt;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    public DataSet Parametros_Condominios_Lista()
    {
        csDALTelmerix oDALTelmerix = new csDALTelmerix();
        DataSet dsRetorno = new DataSet();

        DbCommand cmd = oDALTelmerix.Cria_Comando("GLBSP_IMPORTACAO_GOREPOSITORIO_PARAMETROS_LISTA");

        cmd.CommandType = System.Data.CommandType.StoredProcedure;

        System.Data.Common.DbParameter[] param = new System.Data.Common.DbParameter[1];

        param[0] = oDALTelmerix.Cria_Parametro("@p_UserName");

        System.Web.Security.MembershipUser user = System.Web.Security.Membership.GetUser();
        // This check uses the parameterless GetUsuarioAdministrador, while
        // ListaImportacaoGoRepositorio passes the user name explicitly.
        if (!BaseUtility.GetUsuarioAdministrador())
        {
            param[0].Value = user.UserName;
        }

        cmd.Parameters.AddRange(param);

        try
        {
            oDALTelmerix.ExecuteQuery(ref cmd, ref dsRetorno, "Table");
            return dsRetorno;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            cmd = null;
            oDALTelmerix = null;
            if (dsRetorno!=null)
            {
                dsRetorno.Dispose();
            }

        }

    }         

    /// <summary>
    /// Applies two sgLista selections to cndcondo.repositorio_notas: codes under chave2 are set to
    /// 0, then codes under chave are set to 1, and both lists are deleted. A code listed under both
    /// keys ends at 1 because the second update wins. For example, code 5 in both lists becomes 0,
    /// then 1.
    /// </summary>
    public void Parametros_Condominios_Operacao(int chave, int chave2)
    {
        string cSql = "Update cndcondo Set repositorio_notas = 0 Where codigo in (Select numero From sgLista(nolock) Where chave = @p_Chave2 ) " +
        " Update cndcondo Set repositorio_notas = 1 Where codigo in (Select numero From sgLista(nolock) Where chave = @p_Chave ) " +
        " Delete sgLista Where chave = @p_Chave " +
        " Delete sgLista Where chave = @p_Chave2 ";

        csDALTelmerix oDALTelmerix = new csDALTelmerix();

        DbCommand cmd = oDALTelmerix.Cria_Comando(cSql);

        cmd.CommandType = CommandType.Text;

        DbParameter[] param = new DbParameter[2];

        param[0] = oDALTelmerix.Cria_Parametro("@p_Chave");
        param[1] = oDALTelmerix.Cria_Parametro("@p_Chave2");

        // The keys are sent as parameters, and all four statements run as one batch.
        param[0].Value = chave;
        param[1].Value = chave2;

        cmd.Parameters.AddRange(param);

        try
        {
            oDALTelmerix.ExecuteNonQuery(ref cmd);
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            cmd = null;
            oDALTelmerix = null;
        }
    }

    /// <summary>
    /// Runs GLBSP_IMPORTACAO_GOREPOSITORIO_PARAMETROS_ANALISE_TRIBUTARIA_LISTA and applies the same
    /// user filter and DataSet disposal as Parametros_Condominios_Lista.
    /// </summary>
    public DataSet Parametros_Analise_Financeira_Lista()
    {
        csDALTelmerix oDALTelmerix = new csDALTelmerix();
        DataSet dsRetorno = new DataSet();

        DbCommand cmd = oDALTelmerix.Cria_Comando("GLBSP_IMPORTACAO_GOREPOSITORIO_PARAMETROS_ANALISE_TRIBUTARIA_LISTA");

        cmd.CommandType = System.Data.CommandType.StoredProcedure;

        System.Data.Common.DbParameter[] param = new System.Data.Common.DbParameter[1];

        param[0] = oDALTelmerix.Cria_Parametro("@p_UserName");

        System.Web.Security.MembershipUser user = System.Web.Security.Membership.GetUser();
        if (!BaseUtility.GetUsuarioAdministrador())
        {
            param[0].Value = user.UserName;
        }

        cmd.Parameters.AddRange(param);

        try
        {
            oDALTelmerix.ExecuteQuery(ref cmd, ref dsRetorno, "Table");
            return dsRetorno;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            cmd = null;
            oDALTelmerix = null;
            if (dsRetorno != null)
            {
                dsRetorno.Dispose();
            }
        }
    }

    /// <summary>
    /// Applies two sgLista selections to the valida_analise_tributaria value in PARAMSISTEMA_CONDO:
    /// 0 for the chave2 list, then 1 for the chave list, and then deletes both lists. Codes without
    /// an existing row are not changed. Parametros_Analise_Financeira_Chave inserts the missing
    /// rows with 0, so it has to run first for new codes to take part.
    /// </summary>
    public void Parametros_Analise_Financeira_Operacao(int chave, int chave2)
    {
        string cSql = "Update PARAMSISTEMA_CONDO Set valor = 0 Where chave = 'valida_analise_tributaria' and codigo in (Select numero From sgLista(nolock) Where chave = @p_Chave2 ) "+
            " Update PARAMSISTEMA_CONDO Set valor = 1 Where chave = 'valida_analise_tributaria' and codigo in (Select numero From sgLista(nolock) Where chave = @p_Chave ) "+
            " Delete sgLista Where chave = @p_Chave " +
            " Delete sgLista Where chave = @p_Chave2 ";

        csDALTelmerix oDALTelmerix = new csDALTelmerix();

        DbCommand cmd = oDALTelmerix.Cria_Comando(cSql);

        cmd.CommandType = CommandType.Text;

        DbParameter[] param = new DbParameter[2];

        param[0] = oDALTelmerix.Cria_Parametro("@p_Chave");
        param[1] = oDALTelmerix.Cria_Parametro("@p_Chave2");

        param[0].Value = chave;
        param[1].Value = chave2;

        cmd.Parameters.AddRange(param);

        try
        {
            oDALTelmerix.ExecuteNonQuery(ref cmd);
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            cmd = null;
            oDALTelmerix = null;
        }
    }

    /// <summary>
    /// For every code in the sgLista key that has no valida_analise_tributaria row yet, inserts one
    /// with value 0. Codes that already have a row keep their value. For example, codes 3 and 4
    /// listed with only 3 present insert a row for 4 alone.
    /// </summary>
    public void Parametros_Analise_Financeira_Chave(int chave)
    {
        string cSql = "Insert Into PARAMSISTEMA_CONDO (codigo, chave, valor) "+ 
                            "Select numero, 'valida_analise_tributaria', 0 From sgLista (nolock) Where chave = @p_Chave "+
                            "and numero not in ( Select codigo from  PARAMSISTEMA_CONDO (nolock) Where chave = 'valida_analise_tributaria' ) ";

        csDALTelmerix oDALTelmerix = new csDALTelmerix();

        DbCommand cmd = oDALTelmerix.Cria_Comando(cSql);

        cmd.CommandType = CommandType.Text;

        DbParameter[] param = new DbParameter[1];

        param[0] = oDALTelmerix.Cria_Parametro("@p_Chave");

        param[0].Value = chave;        

        cmd.Parameters.AddRange(param);

        try
        {
            oDALTelmerix.ExecuteNonQuery(ref cmd);
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            cmd = null;
            oDALTelmerix = null;
        }
    }

    /// <summary>
    /// Copies every current valida_analise_tributaria code and value into sgLista under a new key
    /// from BaseUtility.ChaveLista, with the value in aux_1, and returns that key.
    /// ValidaRepositorio later compares this snapshot with the values current at that time.
    /// </summary>
    public int ListaPayBoxAnaliseTributariaObrigatoria()
    {
        int chave = BaseUtility.ChaveLista();

        string cSql = "Insert Into sglista ( chave, numero, aux_1) " +
                            "Select @p_Chave, codigo, valor from paramsistema_condo (nolock) where chave = 'valida_analise_tributaria' ";

        csDALTelmerix oDALTelmerix = new csDALTelmerix();

        DbCommand cmd = oDALTelmerix.Cria_Comando(cSql);

        cmd.CommandType = CommandType.Text;

        DbParameter[] param = new DbParameter[1];

        param[0] = oDALTelmerix.Cria_Parametro("@p_Chave");
        // The int key is sent as its string form.
        param[0].Value = chave.ToString();

        cmd.Parameters.AddRange(param);

        try
        {
            oDALTelmerix.ExecuteNonQuery(ref cmd);

            return chave;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }      

    /// <summary>
    /// Finds the pending records (importado and rejeitado 0 or null) whose condominium's
    /// valida_analise_tributaria value now differs from the snapshot in aux_1, deletes the
    /// snapshot, and revalidates each found record. A record's condominium is matched through
    /// cnpj_condominio = cndcondo.cgc. For example, a condo snapshotted as '0' and now '1' has all
    /// of its pending records revalidated.
    /// </summary>
    public void ValidaRepositorio(int chave)
    {
        // The SELECT and the DELETE run as one batch. The selected ids come back as the result,
        // and the snapshot key is removed in the same call.
        string cSql = "Select g.id " +
                                "From Glbrecebimentocontas		as g (nolock) " +
                            "Inner Join cndcondo			as c (nolock) on c.cgc = g.cnpj_condominio " +
                            "Inner Join paramsistema_condo	as p (nolock) on p.codigo = c.codigo " +
                            "Inner Join sgLista				as s (nolock) on s.numero = p.codigo " +
                            " Where p.chave = 'valida_analise_tributaria' " +
                            "  and isnull(s.aux_1,'') <> isnull(p.valor,'') " +
                            "  and isnull(g.importado,0) = 0 and isnull(g.rejeitado,0) = 0 " +
                            "  and s.chave = @p_Chave Delete sglista where chave = @p_Chave ";

        csDALTelmerix oDALTelmerix = new csDALTelmerix();

        DbCommand cmd = oDALTelmerix.Cria_Comando(cSql);

        cmd.CommandType = CommandType.Text;

        DbParameter[] param = new DbParameter[1];

        param[0] = oDALTelmerix.Cria_Parametro("@p_Chave");
        param[0].Value = chave.ToString();

        cmd.Parameters.AddRange(param);

        DataTable dt = new DataTable();

        try
        {
            oDALTelmerix.ExecuteQuery(ref cmd, ref dt);

            foreach (DataRow row in dt.Rows)
            {                
                // Each record is revalidated on the default connection because string.Empty is
                // passed. The boolean result is not kept, and an exception from any record stops
                // the loop.
                ValidacaoRecebimentoContas(Convert.ToInt32(row["id"].ToString()),string.Empty);
            }
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    public DataTable RecalculaImpostos(int condominio, string fornecedor, DateTime data_pagto, DateTime emissao_nota, decimal? base_inss, decimal? base_inss2, decimal? base_inss3, decimal? base_inss4, decimal? base_iss, decimal? base_irrf, decimal? base_pis_cofins_csll)
    {
        DataTable dt = new DataTable();

        csDALTelmerix oDALTelmerix = new csDALTelmerix();

        System.Data.Common.DbCommand cmd = oDALTelmerix.Cria_Comando("CNDSP_PREVIA_RETENCOES_IMPOSTOS");

        cmd.CommandType = System.Data.CommandType.StoredProcedure;

        System.Data.Common.DbParameter[] param = new System.Data.Common.DbParameter[11];

        param[0] = oDALTelmerix.Cria_Parametro("@p_Condominio");
        param[1] = oDALTelmerix.Cria_Parametro("@p_Fornecedor");
        param[2] = oDALTelmerix.Cria_Parametro("@p_DataPagto");
        param[3] = oDALTelmerix.Cria_Parametro("@p_Dt_Emissao_NF");
        param[4] = oDALTelmerix.Cria_Parametro("@p_Base_INSS");
        param[5] = oDALTelmerix.Cria_Parametro("@p_Base_INSS_2");
        param[6] = oDALTelmerix.Cria_Parametro("@p_Base_INSS_3");
        param[7] = oDALTelmerix.Cria_Parametro("@p_Base_INSS_4");
        param[8] = oDALTelmerix.Cria_Parametro("@p_Base_ISSQN");
        param[9] = oDALTelmerix.Cria_Parametro("@p_Base_IRRF");
        param[10] = oDALTelmerix.Cria_Parametro("@p_Base_Federais");

        for (int i = 0; i < param.Length; i++)
        {
            param[i].IsNullable = true;
        }

        param[0].Value = condominio;
        param[1].Value = fornecedor;
        param[2].Value = data_pagto;
        param[3].Value = emissao_nota;
        param[4].Value = base_inss;
        param[5].Value = base_inss2;
        param[6].Value = base_inss3;
        param[7].Value = base_inss4;
        param[8].Value = base_iss;
        param[9].Value = base_irrf;
        param[10].Value = base_pis_cofins_csll;

        cmd.Parameters.AddRange(param);

        try
        {
            oDALTelmerix.ExecuteQuery(ref cmd, ref dt);
            return dt;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            oDALTelmerix = null;
            cmd = null;
        }
    }

    /// <summary>
    /// Runs GLBSP_RECEBIMENTO_NOTAS_LISTA with the supplier and condominium registration numbers,
    /// the issue date and the value. It replaces the shared DAL field but uses a local command, and
    /// it does not touch the remembered connection string.
    /// </summary>
    public DataTable ProcuraRegistroNota(decimal? cnpj_fornec, decimal? cnpj_condominio, DateTime? emissao, decimal valor, string _StringConexao)
    {
        string strConn = string.Empty;
        if (_StringConexao == string.Empty)
        {
            strConn = BaseUtility.Retorna_StringConexao();
        }
        else
        {
            strConn = _StringConexao;
        }

        ocsDALTelmerix = new DALTelmerix.csDALTelmerix(strConn, "System.Data.SqlClient", false);


        DataTable dtRetorno = new DataTable();

        System.Data.Common.DbCommand cmd = ocsDALTelmerix.Cria_Comando("GLBSP_RECEBIMENTO_NOTAS_LISTA");

        cmd.CommandType = System.Data.CommandType.StoredProcedure;

        System.Data.Common.DbParameter[] param = new System.Data.Common.DbParameter[4];

        param[0] = ocsDALTelmerix.Cria_Parametro("@p_cnpj_fornec");
        param[1] = ocsDALTelmerix.Cria_Parametro("@p_cnpj_condominio");
        param[2] = ocsDALTelmerix.Cria_Parametro("@p_emissao");
        param[3] = ocsDALTelmerix.Cria_Parametro("@p_valor");

        for (int i = 1; i < param.Length; i++)
        {
            param[i].IsNullable = true;
        }

        param[0].Value = cnpj_fornec;
        param[1].Value = cnpj_condominio;
        param[2].Value = emissao;
        param[3].Value = valor;

        cmd.Parameters.AddRange(param);

        try
        {
            ocsDALTelmerix.ExecuteQuery(ref cmd, ref dtRetorno);
            return dtRetorno;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }

    }

    public int? OperacaoRecebimentoNota(char tp, int? id, int? condominio, decimal? cnpj_fornec, decimal? cnpj_condominio, decimal? valor, decimal? valor_total, decimal? irrf, decimal? iss, decimal? inss, decimal? csll_pis_cofins, decimal? csll, decimal? pis, decimal? cofins, decimal? nroNfe, DateTime? data_emissao, DateTime? data_insercao, string _StringConexao)
    {
        string strConn = string.Empty;

        if (_StringConexao == string.Empty)
        {
            strConn = BaseUtility.Retorna_StringConexao();
        }
        else
        {
            strConn = _StringConexao;
        }

        ocsDALTelmerix = new DALTelmerix.csDALTelmerix(strConn, "System.Data.SqlClient", false);


        cmd = ocsDALTelmerix.Cria_Comando("GLBSP_RECEBIMENTO_NOTAS_OPERACAO");

        cmd.CommandType = System.Data.CommandType.StoredProcedure;

        System.Data.Common.DbParameter[] param = new System.Data.Common.DbParameter[18];

        param[0] = ocsDALTelmerix.Cria_Parametro("@p_tp");
        param[1] = ocsDALTelmerix.Cria_Parametro("@p_id");
        param[2] = ocsDALTelmerix.Cria_Parametro("@p_condominio");
        param[3] = ocsDALTelmerix.Cria_Parametro("@p_valor");
        param[4] = ocsDALTelmerix.Cria_Parametro("@p_cnpj_fornecedor");
        param[5] = ocsDALTelmerix.Cria_Parametro("@p_cnpj_condominio");
        param[6] = ocsDALTelmerix.Cria_Parametro("@p_vr_total");
        param[7] = ocsDALTelmerix.Cria_Parametro("@p_irrf");
        param[8] = ocsDALTelmerix.Cria_Parametro("@p_iss");
        param[9] = ocsDALTelmerix.Cria_Parametro("@p_inss");
        param[10] = ocsDALTelmerix.Cria_Parametro("@p_csll_pis");
        param[11] = ocsDALTelmerix.Cria_Parametro("@p_dt_emissao");
        param[12] = ocsDALTelmerix.Cria_Parametro("@p_nro_nota");
        param[13] = ocsDALTelmerix.Cria_Parametro("@p_csll");
        param[14] = ocsDALTelmerix.Cria_Parametro("@p_pis");
        param[15] = ocsDALTelmerix.Cria_Parametro("@p_cofins");
        param[16] = ocsDALTelmerix.Cria_Parametro("@p_data_insercao");
        param[17] = ocsDALTelmerix.Cria_Parametro("@p_id_Out");

        for (int i = 0; i < param.Length; i++)
        {
            param[i].IsNullable = true;
        }

        param[0].Value = tp;
        param[1].Value = id;
        param[2].Value = condominio;
        param[3].Value = valor;
        param[4].Value = cnpj_fornec;
        param[5].Value = cnpj_condominio;
        param[6].Value = valor_total;
        param[7].Value = irrf;
        param[8].Value = iss;
        param[9].Value = inss;
        param[10].Value = csll_pis_cofins;
        param[11].Value = data_emissao;
        param[12].Value = nroNfe;
        param[13].Value = csll;
        param[14].Value = pis;
        param[15].Value = cofins;
        param[16].Value = data_insercao;
        // The output id is at index 17 and is declared like the other output ids in this class, as
        // Int32 with no input value.
        param[17].Direction = System.Data.ParameterDirection.Output;
        param[17].DbType = System.Data.DbType.Int32;

        cmd.Parameters.AddRange(param);

        try
        {
            ocsDALTelmerix.ExecuteNonQuery(ref cmd);
            if (!Convert.IsDBNull(param[17].Value))
            {
                return Convert.ToInt32(param[17].Value);
            }
            else
                return null;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            param = null;
            cmd.Parameters.Clear();
        }
    }

    public int? InsereNota(int? condominio, decimal? cnpj_fornec, decimal? cnpj_condominio, decimal? valor, decimal? valor_total, decimal? irrf, decimal? iss, decimal? inss, decimal? csll_pis_cofins, decimal? csll, decimal? pis, decimal? cofins, decimal? nroNfe, DateTime? data_emissao, DateTime? data_carga, string _StringConexao)
    {
        try
        {
            var tp = 'I';
            int? id = null;
            int? iRet = OperacaoRecebimentoNota(tp, id, condominio, cnpj_fornec, cnpj_condominio, valor, valor_total, irrf, iss, inss, csll_pis_cofins, csll, pis, cofins, nroNfe, data_emissao, data_carga, _StringConexao);


            return iRet;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    public void AtualizaNota(int? id, int? condominio, decimal? cnpj_fornec, decimal? cnpj_condominio, decimal? valor, decimal? valor_total, decimal? irrf, decimal? iss, decimal? inss, decimal? csll_pis_cofins, decimal? csll, decimal? pis, decimal? cofins, decimal? nroNfe, DateTime? data_emissao, string _StringConexao)
    {
        try
        {
            var tp = 'U';
            OperacaoRecebimentoNota(tp, id, condominio, cnpj_fornec, cnpj_condominio, valor, valor_total, irrf, iss, inss, csll_pis_cofins, csll, pis, cofins, nroNfe, data_emissao, null, _StringConexao);

        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Recomputes the ld_ fields of a record from its stored barcode and writes them with
    /// AtualizarCodBarras. Only a 44-character barcode is processed. One starting with "8" is
    /// checked and split into four blocks; any other is split into the five boleto pieces. An empty
    /// barcode, another length, or a failed check for an "8" barcode ends the method without
    /// writing.
    /// </summary>
    public void atualizarCodBarras(int idRecContas)
    {
        try
        {
            string linha_digital = String.Empty;
            decimal? ld_campo_1 = null;
            decimal? ld_campo_2 = null;
            decimal? ld_campo_3 = null;
            decimal? ld_campo_4 = null;
            decimal? ld_valor = null;
            int? ld_dac = null;

            var id = "";
            bool ValidaIntegridade = false;
            string codigo_barras = null;
            string DigVerificador = null;
            // dv receives the record's tipo_pagto, not a check digit, and codigo_barras receives
            // linha_digital. Both stay null when RetornaCodBarras finds no row.
            String dv = String.Empty;
            RetornaCodBarras(idRecContas, ref codigo_barras, ref dv);
            if (!String.IsNullOrEmpty(codigo_barras))
            {
                System.Collections.ArrayList arrDigitaveis = new System.Collections.ArrayList();
                if (codigo_barras.Length == 44)
                {
                    if (codigo_barras.Substring(0, 1) == "8")
                    {
                        // Drops character 3, which is the position ValidaCobBarras compares with
                        // the computed digit for barcodes starting with "8". The remaining 43
                        // characters are the input for the check digit.
                        id = codigo_barras.Substring(0, 3) + codigo_barras.Substring(4, 40);
                        string tipoDigVerificacao;
                        // Mod11 is used when the barcode starts "85" and characters 15 to 18 read
                        // "0185", or when its third character is 8 or 9. The Mod11 branches
                        // reverse id first, so weight 2 falls on the last digit.
                        if (id.Substring(0, 1) == "8" && id.Substring(1, 1) == "5" && codigo_barras.Substring(15, 4) == "0185")
                        {
                            id = InverteString(id);
                            tipoDigVerificacao = "Mod11";
                            DigVerificador = DigitoVerificadorConc(id, tipoDigVerificacao).ToString();
                            // The record's tipo_pagto goes in the first slot, which the "Barra"
                            // path of ValidaCobBarras does not read.
                            ValidaIntegridade = ValidaCobBarras(dv, codigo_barras, DigVerificador, "Barra");
                        }
                        else if (id.Substring(2, 1) == "8" || id.Substring(2, 1) == "9")
                        {
                            id = InverteString(id);
                            tipoDigVerificacao = "Mod11";
                            DigVerificador = DigitoVerificadorConc(id, tipoDigVerificacao).ToString();
                            ValidaIntegridade = ValidaCobBarras(dv, codigo_barras, DigVerificador, "Barra");
                        }
                        else
                        {
                            // Any other third character uses Mod10 through DigitoVerificadorConc.
                            tipoDigVerificacao = "Mod10";
                            DigVerificador = DigitoVerificadorConc(id, "Mod10").ToString();
                            ValidaIntegridade = ValidaCobBarras(dv, codigo_barras, DigVerificador, "Barra");
                        }
                        if (ValidaIntegridade)
                        {
                            // Splits the 44-digit barcode into four 11-digit blocks. The same
                            // tipoDigVerificacao used for the whole-barcode check is then applied
                            // to each block.
                            arrDigitaveis = RetornaCampos(codigo_barras, 'D', "Concessionaria");
                            if (arrDigitaveis.Count > 0)
                            {
                                var Dv1 = DigitoVerificadorConc(InverteString(arrDigitaveis[0].ToString()), tipoDigVerificacao);
                                var Dv2 = DigitoVerificadorConc(InverteString(arrDigitaveis[1].ToString()), tipoDigVerificacao).ToString();
                                var Dv3 = DigitoVerificadorConc(InverteString(arrDigitaveis[2].ToString()), tipoDigVerificacao);
                                var Dv4 = DigitoVerificadorConc(InverteString(arrDigitaveis[3].ToString()), tipoDigVerificacao);

                                // Each block plus its check digit is 12 characters, so PadLeft(11)
                                // leaves it unchanged, and digitavel ends up with 48 digits.
                                var digitavel = (arrDigitaveis[0].ToString() + Dv1).PadLeft(11, '0') + (arrDigitaveis[1].ToString() + Dv2).PadLeft(11, '0') +
                                                (arrDigitaveis[2].ToString() + Dv3).PadLeft(11, '0') + (arrDigitaveis[3].ToString() + Dv4).PadLeft(11, '0');

                                // Each 12-digit group is divided by 1000000, giving six fractional
                                // digits. For example, "123456789012" becomes 123456.789012.
                                // ld_valor stays null on this path.
                                ld_campo_1 = Convert.ToDecimal(digitavel.Substring(0, 12)) / 1000000;
                                ld_campo_2 = Convert.ToDecimal(digitavel.Substring(12, 12)) / 1000000;
                                ld_campo_3 = Convert.ToDecimal(digitavel.Substring(24, 12)) / 1000000;
                                ld_campo_4 = Convert.ToDecimal(digitavel.Substring(36, 12)) / 1000000;

                                if (!String.IsNullOrEmpty(DigVerificador))
                                {
                                    // ld_dac holds the whole-barcode check digit computed above,
                                    // not one of the block digits.
                                    ld_dac = Convert.ToInt32(DigVerificador);
                                }
                            }
                        }
                        else
                        {
                            // A failed check leaves the record untouched.
                            return;
                        }

                    }
                    else
                    {
                        // Drops character 4 and reverses the remaining 43 characters. The result
                        // feeds the Mod11 digit computed with DigitoVerificador below. This path
                        // runs no ValidaCobBarras check.
                        id = InverteString(codigo_barras.ToString().Substring(0, 4) + codigo_barras.ToString().Substring(5, 39));
                        // The five boleto pieces come from the barcode: 4 characters, then 14, 5,
                        // 10 and 10.
                        arrDigitaveis = RetornaCampos(codigo_barras, 'D', "Boleto");
                        if (arrDigitaveis.Count > 0)
                        {
                            // The first field's digit covers pieces 0 and 2 together (9 digits).
                            // Pieces 3 and 4 get their own Mod10 digits.
                            var Dv1 = DigitoVerificador(InverteString(arrDigitaveis[0].ToString() + arrDigitaveis[2].ToString()), "Mod10");
                            var Dv2 = DigitoVerificador(InverteString(arrDigitaveis[3].ToString()), "Mod10").ToString();
                            var Dv3 = DigitoVerificador(InverteString(arrDigitaveis[4].ToString()), "Mod10").ToString();

                            DigVerificador = DigitoVerificador(id, "Mod11").ToString();
                            // Builds a dotted and spaced line: piece 0, the first character of
                            // piece 2, a dot, the rest of piece 2 and Dv1, then pieces 3 and 4
                            // each split 5+5 with their digit, then the Mod11 digit, then piece 1.
                            var digitavel = arrDigitaveis[0].ToString().Substring(0, 4) + arrDigitaveis[2].ToString().Substring(0, 1) + "." + arrDigitaveis[2].ToString().Substring(1, 4) + Dv1.ToString() + " " +
                                                arrDigitaveis[3].ToString().Substring(0, 5) + "." + arrDigitaveis[3].ToString().Substring(5, 5) + Dv2.ToString() + " " +
                                                    arrDigitaveis[4].ToString().Substring(0, 5) + "." + arrDigitaveis[4].ToString().Substring(5, 5) + Dv3.ToString() + " " +
                                                        DigVerificador + " " +
                                                            arrDigitaveis[1].ToString();

                            // Once the dots and spaces are removed, digitavel is 47 digits long:
                            // 10 + 11 + 11 + 1 + 14.
                            digitavel = digitavel.Replace(".", "");
                            digitavel = digitavel.Replace(" ", "");

                            // Characters 0 to 9 are divided by 100000, and the two 11-digit groups
                            // by 1000000. For example, "1234567890" becomes 12345.67890, and
                            // "12345678901" becomes 12345.678901. ld_campo_4 stays null on this
                            // path.
                            ld_campo_1 = Convert.ToDecimal(digitavel.Substring(0, 10)) / 100000;
                            ld_campo_2 = Convert.ToDecimal(digitavel.Substring(10, 11)) / 1000000;
                            ld_campo_3 = Convert.ToDecimal(digitavel.Substring(21, 11)) / 1000000;
                            // Character 32 is the Mod11 digit placed in the line above.
                            ld_dac = Convert.ToInt16(digitavel.Substring(32, 1));
                            // The last 14 digits contain no dots at this point, so they convert as
                            // a whole number. For example, "00000000012345" becomes 12345.
                            ld_valor = Convert.ToDecimal((digitavel.Substring(33, 14)).Replace('.', ','));
                        }
                    }

                    // Reached for every 44-character barcode except an "8" barcode that failed its
                    // check. Fields left unset go through as null.
                    AtualizarCodBarras(idRecContas, codigo_barras, ld_campo_1, ld_campo_2, ld_campo_3, ld_campo_4, ld_valor, ld_dac);
                }
            }
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Check digit over the digit string as given, with weights starting at 2 on its first
    /// character; callers reverse strings first, so the weight lands on the rightmost digit. Mod11
    /// cycles the weights 2 to 9, and any other tipo uses Mod10 with weights 2 and 1. A non-digit
    /// character makes Convert.ToInt16 throw.
    /// </summary>
    public int DigitoVerificador(string codigo, string tipo)
    {
        int produto = 0;
        int total = 0;
        int resto = 0;
        int fator = 2;
        int dv1 = 0;
        int resposta = 0;

        int numtotal = codigo.Length;

        // For example, "123" under Mod11 gives 1*2 + 2*3 + 3*4 = 20, and 20 % 11 = 9, so the
        // result is 2.
        if (tipo == "Mod11")
        {
            resposta = 1;
            for (int i = 0; i < numtotal; i++)
            {
                produto = Convert.ToInt16(codigo.Substring(i, 1)) * fator;
                total = total + produto;
                // After weight 9 the cycle restarts at 2, so the ninth digit is weighted 2 again.
                if (fator == 9)
                {
                    fator = 2;
                }
                else
                    fator++;
            }
            resto = total % 11;
            resposta = 11 - resto;

            // Results of 0, 10 or 11 become 1. For example, "6" gives 12 % 11 = 1, so 11 - 1 = 10,
            // which becomes 1.
            if (resposta == 0 || resposta == 10 || resposta == 11)
            {
                resposta = 1;
            }
        }
        else
        {
            for (int i = 0; i < numtotal; i++)
            {
                produto = Convert.ToInt16(codigo.Substring(i, 1)) * fator;
                // For a product of 10 or more, its two digits are added separately. For example,
                // "7" gives 14, which adds 1 + 4 = 5, so the result is 10 - 5 = 5.
                dv1 = produto / 10;
                resto = produto % 10;
                total = total + dv1 + resto;

                if (fator == 2)
                {
                    fator = 1;
                }
                else
                    fator = 2;
            }

            // For example, "12" gives 2 + 2 = 4, so the result is 10 - 4 = 6. "123" gives 2 + 2 +
            // 6 = 10, so the remainder is 0 and the result stays 0.
            resto = total % 10;

            if (resto != 0)
            {
                resposta = 10 - resto;
            }
        }

        return resposta;
    }

    /// <summary>
    /// Returns the characters in reverse order, for example "0185" becomes "5810". An empty string
    /// returns empty, and null throws on Length.
    /// </summary>
    public string InverteString(string codigo)
    {
        string resultado = string.Empty;

        int numtotal = codigo.Length;

        for (int i = numtotal; i > 0; i--)
        {
            resultado = resultado + codigo.Substring(i - 1, 1);
        }

        return resultado;
    }

    /// <summary>
    /// Compares one character of a barcode or typed line with the expected digit dv. "Barra" checks
    /// a 44-character barcode: index 3 when characters 15 to 18 read "0185" or the barcode starts
    /// with "8", index 4 otherwise. Any other tipo checks a line. Any other length returns false.
    /// </summary>
    public bool ValidaCobBarras(string tipo_pagto, string codigo, string dv, string tipo)
    {
        if (tipo == "Barra")
        {
            if (codigo.Length == 44)
            {
                if (codigo.Substring(15, 4) == "0185")
                {
                    if (codigo.Substring(3, 1) != dv)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    if (codigo.Substring(0, 1) != "8")
                    {
                        if (codigo.Substring(4, 1) != dv)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (codigo.Substring(3, 1) != dv)
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }
            return false;
        }
        else
        {
            // For lines starting with "8", tipo must be "Digito" or "DigitoCad" and the length
            // must be 48, and the digit sits at index 3. Any other combination returns false.
            if (codigo.Substring(0, 1) == "8")
            {
                if ((codigo.Length == 48 && tipo == "Digito") || (codigo.Length == 48 && tipo == "DigitoCad"))
                {
                    if (codigo.Substring(3, 1) != dv)
                    {
                        return false;
                    }
                    else
                    {
                        // With tipo_pagto "F", a line whose characters 16 to 19 read "0328" is
                        // rejected even when the digit matches.
                        if (tipo_pagto == "F")
                        {
                            if (codigo.Substring(16, 4) == "0328")
                            {
                                return false;
                            }
                            else
                            {
                                return true;
                            }

                        }
                        else
                        {
                            return true;
                        }
                    }
                }
                else
                {
                    if (tipo == "Digito")
                    {
                        return false;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else
            {
                // For other lines, the length must be 47, and the digit is at index 32. For
                // example, a 47-character line with '5' at index 32 and dv "5" returns true.
                if (codigo.Length == 47)
                {
                    if (codigo.Substring(32, 1) != dv)
                    {
                        return false;
                    }
                    else
                        return true;
                }
                else
                    return false;
            }
        }
    }

    /// <summary>
    /// Splits a code into pieces for the barcode helpers. "Boleto" returns five pieces (4, 14, 5,
    /// 10 and 10 characters). Any other opcao returns four 11-character blocks. With tipo 'D' the
    /// input is a 44-character barcode; any other tipo takes a typed line, whose dots and spaces
    /// are removed first.
    /// </summary>
    public System.Collections.ArrayList RetornaCampos(string codigo, char tipo, string opcao)
    {
        System.Collections.ArrayList arr = new System.Collections.ArrayList();

        if (opcao == "Boleto")
        {
            if (tipo == 'D')
            {
                // From the barcode, index 4 is skipped, so the 14-character piece starts at 5.
                arr.Add(codigo.Substring(0, 4));
                arr.Add(codigo.Substring(5, 14));
                arr.Add(codigo.Substring(19, 5));
                arr.Add(codigo.Substring(24, 10));
                arr.Add(codigo.Substring(34, 10));
            }
            else
            {
                // From a 47-digit line, the pieces are taken at 0, 33, 4, 10 and 21. Indexes 9,
                // 20, 31 and 32 are skipped, so both forms return the same five pieces in the same
                // order.
                codigo = codigo.Replace(".", "");
                codigo = codigo.Replace(" ", "");
                arr.Add(codigo.Substring(0, 4));
                arr.Add(codigo.Substring(33, 14));
                arr.Add(codigo.Substring(4, 5));
                arr.Add(codigo.Substring(10, 10));
                arr.Add(codigo.Substring(21, 10));
            }
        }
        else
        {
            if (tipo == 'D')
            {
                codigo = codigo.Replace(".", "");
                codigo = codigo.Replace(" ", "");
                for (int i = 0; i < 4; i++)
                {
                    // A 44-digit barcode gives the blocks at 0, 11, 22 and 33.
                    arr.Add(codigo.Substring(i * 11, 11));
                }
            }
            else
            {
                codigo = codigo.Replace(".", "");
                codigo = codigo.Replace(" ", "");
                // A 48-digit line drops characters 11, 23, 35 and 47 to leave 44 digits. The four
                // blocks then match what the 'D' form gives for the barcode.
                codigo = codigo.Substring(0, 11) + codigo.Substring(12, 11) + codigo.Substring(24, 11) + codigo.Substring(36, 11);
                for (int i = 0; i < 4; i++)
                {
                    arr.Add(codigo.Substring(i * 11, 11));
                }
            }
        }
        return arr;
    }

    /// <summary>
    /// Same weighting as DigitoVerificador, but Mod11 maps the remainders differently. A remainder
    /// of 0 or 1 gives 0, 10 gives 1, and others give 11 minus the remainder. Mod10 is identical to
    /// DigitoVerificador's.
    /// </summary>
    public int DigitoVerificadorConc(string codigo, string tipo)
    {
        int produto = 0;
        int total = 0;
        int resto = 0;
        int fator = 2;
        int dv1 = 0;
        int resposta = 0;

        int numtotal = codigo.Length;

        if (tipo == "Mod11")
        {
            resposta = 1;
            for (int i = 0; i < numtotal; i++)
            {
                produto = Convert.ToInt16(codigo.Substring(i, 1)) * fator;
                total = total + produto;
                if (fator == 9)
                {
                    fator = 2;
                }
                else
                    fator++;
            }
            resto = total % 11;
            // For example, "6" has remainder 1 and gives 0 here, where DigitoVerificador gives 1.
            // "123" has remainder 9 and gives 2 in both.
            if (resto != 0 && resto != 1 && resto != 10)
            {
                resposta = 11 - resto;
            }
            else if (resto == 0 || resto == 1)
            {
                resposta = 0;
            }
            else
                resposta = 1;
        }
        else
        {
            for (int i = 0; i < numtotal; i++)
            {
                produto = Convert.ToInt16(codigo.Substring(i, 1)) * fator;
                dv1 = produto / 10;
                resto = produto % 10;
                total = total + dv1 + resto;

                if (fator == 2)
                {
                    fator = 1;
                }
                else
                    fator = 2;
            }

            resto = total % 10;

            if (resto != 0)
            {
                resposta = 10 - resto;
            }
        }

        return resposta;
    }

    public DataTable ListaCondoCertificados(char tipo, int? condominio)
    {

        DataTable dtRetorno = new DataTable();

        csDALTelmerix ocsDALTelmerix = new csDALTelmerix();

        DbCommand cmd = ocsDALTelmerix.Cria_Comando("GLBSP_IMPORTACAO_GOREPOSITORIO_CERTIFICADOS_LISTA");

        cmd.CommandType = System.Data.CommandType.StoredProcedure;

        DbParameter[] param = new DbParameter[3];

        param[0] = ocsDALTelmerix.Cria_Parametro("@p_Tipo");
        param[1] = ocsDALTelmerix.Cria_Parametro("@p_Condominio");
        param[2] = ocsDALTelmerix.Cria_Parametro("@p_UserName");

        for (int i = 0; i < param.Length; i++)
        {
            param[i].IsNullable = true;
        }

        param[0].Value = tipo;
        param[1].Value = condominio;

        if (!BaseUtility.GetUsuarioAdministrador())
        {
            param[2].Value = System.Web.Security.Membership.GetUser().UserName.ToString();
        }

        cmd.Parameters.AddRange(param);

        try
        {
            ocsDALTelmerix.ExecuteQuery(ref cmd, ref dtRetorno);
            return dtRetorno;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Writes a GoLOG entry of type 'D' for a record. Origem 'D' is labelled "Exclusão do PayBox"
    /// and adds condominium, supplier, product, due date, payment type, value and identification
    /// lines. Any other origem is labelled "PayBox vinculado" and gets only the id and user lines.
    /// condominio fills two log slots.
    /// </summary>
    private void GravarLogExclusao(int? id, DateTime dtInicio, char origem, int? condominio, string cod_fornecedor_log, string produto, DateTime? vencimento, char? tipo_pagto, decimal? valor_total_nf, decimal? nro_identificacao)
    {
        try
        {
            System.Text.StringBuilder msg_log = new System.Text.StringBuilder();
            
            msg_log.AppendFormat("<strong>Origem</strong>: {0}", origem == 'D' ? "Exclusão do PayBox" : "PayBox vinculado");
            msg_log.AppendLine();
            msg_log.AppendFormat("<strong>ID do PayBox</strong>: {0}", id.ToString());
            msg_log.AppendLine();
            msg_log.AppendFormat("<strong>Usuário</strong>: {0}", System.Web.Security.Membership.GetUser().UserName);
            msg_log.AppendLine();
            if (origem == 'D')
            {
                msg_log.AppendFormat("<strong>Condomínio</strong>: {0}", condominio);
                msg_log.AppendLine();
                msg_log.AppendFormat("<strong>Fornecedor</strong>: {0}", cod_fornecedor_log);
                msg_log.AppendLine();
                msg_log.AppendFormat("<strong>Produto</strong>: {0}", produto);
                msg_log.AppendLine();
                // The due date is written as dd/MM/yyyy, and a null date leaves the value empty.
                msg_log.AppendFormat("<strong>Vencimento</strong>: {0}", vencimento.HasValue ? Convert.ToDateTime(vencimento).ToString("dd/MM/yyyy") : null);
                msg_log.AppendLine();
                msg_log.AppendFormat("<strong>Tipo de pagamento</strong>: {0}", tipo_pagto);
                msg_log.AppendLine();
                // Convert.ToDecimal turns a null value into 0, so that prints "0.00". Separators
                // follow the current culture; for example, 1234.5 prints as 1,234.50 where the
                // group separator is a comma.
                msg_log.AppendFormat("<strong>Valor do lançamento</strong>: {0}", Convert.ToDecimal(valor_total_nf).ToString("###,###,###,##0.00"));
                msg_log.AppendLine();
                msg_log.AppendFormat("<strong>Identificação</strong>: {0}", nro_identificacao);
                msg_log.AppendLine();
            }

            GoLOG oLogAuxiliadoras = new GoLOG();

            oLogAuxiliadoras.Gravar(BaseUtility.GetCodigoSistema(),
                                                System.Web.Security.Membership.GetUser().UserName,
                                                "CND@ImportacaoGoRepositorio",
                                                'D',
                                                msg_log.ToString(),
                                                null,
                                                0,
                                                condominio,
                                                condominio,
                                                null,
                                                null,
                                                null,
                                                null,
                                                dtInicio, DateTime.Now, null);

        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }    
    
    /// <summary>
    /// Writes a GoLOG entry of type 'P' for a merge. Tipo 'V' is labelled Vincular and any other
    /// letter Desvincular. Origem "R", "P" or anything else chooses among three labels, so an
    /// unknown origem is logged with the 'L' label.
    /// </summary>
    private void GravarLogMergeado(char Tipo, int id, string ids_mergeados, string Origem, DateTime dtInicio)
    {
        try
        {
            System.Text.StringBuilder msg_log = new System.Text.StringBuilder();

            msg_log.AppendFormat("<strong>Tipo</strong>: {0}", Tipo == 'V' ? "Vincular" : "Desvincular");
            msg_log.AppendLine();
            msg_log.AppendFormat("<strong>Indicação</strong>: {0}", Origem == "R" ? "'R' - ID do paybox" : Origem == "P" ? "'P' - Nro. Contas a Pagar" : "'L' - Nro. Lançamento Contabil");
            msg_log.AppendLine();
            msg_log.AppendFormat("<strong>ID principal</strong>: {0}", id.ToString());
            msg_log.AppendLine();
            msg_log.AppendFormat("<strong>ID mergeado</strong>: {0}", ids_mergeados);
            msg_log.AppendLine();
            msg_log.AppendFormat("<strong>Usuário</strong>: {0}", System.Web.Security.Membership.GetUser().UserName);
            msg_log.AppendLine();

            GoLOG oLogPayBoxmerge = new GoLOG();

            oLogPayBoxmerge.Gravar(BaseUtility.GetCodigoSistema(),
                                                System.Web.Security.Membership.GetUser().UserName,
                                                "CND@ImportacaoGoRepositorio",
                                                'P',
                                                msg_log.ToString(),
                                                null,
                                                0,
                                                null,
                                                null,
                                                null,
                                                null,
                                                null,
                                                null,
                                                dtInicio, DateTime.Now, null);

        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Runs GLBSP_PRODUTOS_SERVICOS_PAYBOX_LISTA for a supplier and condominium, passing the values
    /// when the parameters are created, and returns its table.
    /// </summary>
    public DataTable ListarDadosProduto(string Fornecedor, int Condominio)
    {
        csDALTelmerix ocsDALTelmerix = new csDALTelmerix();

        DataTable dt = new DataTable();
        DbCommand cmd = ocsDALTelmerix.Cria_Comando("GLBSP_PRODUTOS_SERVICOS_PAYBOX_LISTA");
        cmd.CommandType = System.Data.CommandType.StoredProcedure;
        DbParameter[] param = new DbParameter[2];
        param[0] = ocsDALTelmerix.Cria_Parametro("@p_Fornecedor", Fornecedor);
        param[1] = ocsDALTelmerix.Cria_Parametro("@p_Condominio", Condominio);
        for (int i = 1; i < param.Length; i++)
        {
            param[i].IsNullable = true;
        }

        cmd.Parameters.AddRange(param);

        try
        {
            ocsDALTelmerix.ExecuteQuery(ref cmd, ref dt);
            return dt;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    public void InserirProduto(string codFornecedor, string Descricao, int? CodPlano, int? CodCondominio, int? ContaContabil, int? ContaAnlFinanceira, bool? bIncideTaxa, string Historico, char? TipoPagto, int? CodFavorecido, int? ContaBancaria)
    {
        csDALTelmerix ocsDALTelmerix = new csDALTelmerix();

        DbCommand cmd = null;
        DbParameter[] param = null;

        cmd = ocsDALTelmerix.Cria_Comando("GLBSP_PRODUTOS_SERVICOS_PAYBOX_OPERACAO");
        cmd.CommandType = CommandType.StoredProcedure;

        param = new DbParameter[14];

        param[0] = ocsDALTelmerix.Cria_Parametro("@p_FORNECEDOR");
        param[1] = ocsDALTelmerix.Cria_Parametro("@p_PRODUTO");
        param[2] = ocsDALTelmerix.Cria_Parametro("@p_PLANO");
        param[3] = ocsDALTelmerix.Cria_Parametro("@p_CODIGO");
        param[4] = ocsDALTelmerix.Cria_Parametro("@p_CONTA_CONTABIL");
        param[5] = ocsDALTelmerix.Cria_Parametro("@p_CONTA_ANL_FINANC");
        param[6] = ocsDALTelmerix.Cria_Parametro("@p_INCIDE_TAXA");
        param[7] = ocsDALTelmerix.Cria_Parametro("@p_HISTORICO");
        param[8] = ocsDALTelmerix.Cria_Parametro("@p_TIPOPAGTO");
        param[9] = ocsDALTelmerix.Cria_Parametro("@p_FAVORECIDO");
        param[10] = ocsDALTelmerix.Cria_Parametro("@p_CONTA_BANCARIA");
        param[11] = ocsDALTelmerix.Cria_Parametro("@p_username");
        param[12] = ocsDALTelmerix.Cria_Parametro("@p_out");
        param[13] = ocsDALTelmerix.Cria_Parametro("@p_SISTEMA");

        for (int i = 0; i < param.Length; i++)
        {
            param[i].IsNullable = true;
        }

        if (codFornecedor != "")
        {
            param[0].Value = codFornecedor;
        }

        if (Descricao != "")
        {
            param[1].Value = Descricao;
        }

        param[2].Value = CodPlano;
        param[3].Value = CodCondominio;
        param[4].Value = ContaContabil;
        param[5].Value = ContaAnlFinanceira;
        param[6].Value = bIncideTaxa;

        if (Historico != "")
        {
            param[7].Value = Historico;
        }

        param[8].Value = TipoPagto;
        param[9].Value = CodFavorecido;
        param[10].Value = ContaBancaria;

        // Only non-administrators send their user name, as in the other list and parameter
        // methods.
        if (!BaseUtility.GetUsuarioAdministrador())
        {
            param[11].Value = System.Web.Security.Membership.GetUser().UserName.ToString();
        }

        // @p_out is declared as an Int32 output; the method itself returns nothing.
        param[12].Direction = System.Data.ParameterDirection.Output;
        param[12].DbType = System.Data.DbType.Int32;

        param[13].Value = BaseUtility.GetCodigoSistema();


        cmd.Parameters.AddRange(param);
        try
        {
            ocsDALTelmerix.ParamLog = new DALTelmerix.ParamLog[]{ 
                    new DALTelmerix.ParamLog("glbProdutos_Fornecedores", "id = {0}", "*", "Parâmetros de importação de contas a pagar", 'I', "1", "12")};
            ocsDALTelmerix.ExecuteNonQuery(ref cmd);
            return;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }
        catch (Exception ex)
        {
            // Generic exceptions are rethrown as GoExceptionOperacional, as in
            // ValidacaoRecebimentoContas.
            throw new GoExceptionOperacional(ex.Message);
        }
        finally
        {
            param = null;
            ocsDALTelmerix = null;
            cmd = null;
        }
    }

    /// <summary>
    /// Returns the glbCatalogo_Info key and value rows of a catalog, joined to a single 'R' launch
    /// of that catalog. A null id is treated as 0. A catalog without an 'R' launch returns no rows
    /// because the join is an inner join.
    /// </summary>
    public DataTable ListarInfosCatalogo(int? id_catalogo)
    {
        id_catalogo = (id_catalogo ?? 0);
        csDALTelmerix ocsDALTelmerix = new csDALTelmerix();

        DataTable dt = new DataTable();

        System.Data.Common.DbCommand cmd = ocsDALTelmerix.Cria_Comando("Select x.id_catalogo, g.chave, g.valor, x.id_lcto " +
                "From glbCatalogo_Info as g (nolock) " +
                "Inner Join(Select top 1 id_catalogo, id_lcto " +
                "From Glbcatalogo_Lcto(nolock) " +
                " Where tipo_lcto = 'R' and id_catalogo = " + id_catalogo + " ) as x " +
                "on x.id_catalogo = g.id_catalogo");

        cmd.CommandType = System.Data.CommandType.Text;

        try
        {
            ocsDALTelmerix.ExecuteQuery(ref cmd, ref dt);
            return dt;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Reads the PAYBOX_MSG_PAGTOS_PENDENTES text stored for code 0 in paramsistema_condo. Both
    /// isnull calls make the query return an empty string when the row is missing or its value is
    /// null. The value is read through the string overload of ExecuteQuery.
    /// </summary>
    public string PagtosRecepcionados()
    {
        DbCommand cmd = null;
        string PagtosRecepcionados = string.Empty;

        DALTelmerix.csDALTelmerix objDALTelmerix = new DALTelmerix.csDALTelmerix();

        cmd = objDALTelmerix.Cria_Comando("select isnull( (select isnull(valor,'') from paramsistema_condo (nolock) where codigo = 0 and chave = 'PAYBOX_MSG_PAGTOS_PENDENTES'), '') as pagto_identificado");

        try
        {
            objDALTelmerix.ExecuteQuery(ref cmd, ref PagtosRecepcionados);

            return PagtosRecepcionados;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            objDALTelmerix = null;
            cmd.Dispose();
        }
    }

    public DataTable DadosProduto(int? condominio, string fornecedor, string produto, int? plano)
    {
        csDALTelmerix ocsDALTelmerix = new csDALTelmerix();

        DataTable dt = new DataTable();

        DbCommand cmd = ocsDALTelmerix.Cria_Comando("Select top 1 x.conta_contabil, x.conta_anl_financ, isnull(p.nome,'') as conta_contabil_nome " +
                                                  "from( Select conta_contabil, conta_anl_financ " +
                                                   "       From glbProdutos_Fornecedores as g (nolock) " +
                                                   "       Where fornecedor = @p_fornecedor " +
                                                   "       and produto = @p_produto " +
                                                   "       and codigo = @p_condominio " +
                                                   "       Union All " +
                                                   "       Select g.conta_contabil, g.conta_anl_financ " +
                                                   "       From glbProdutos_Fornecedores as g (nolock) " +
                                                   "       left join cndcondo as c (nolock) on c.codigo_plano = g.plano " +
                                                   "       Where g.fornecedor = @p_fornecedor " +
                                                   "       and g.produto  = @p_produto " +
                                                   "       and g.codigo = 0 " +
                                                   "       and  ( c.codigo_plano = @p_plano " +
                                                   "              or 0 = @p_plano " +
                                                   "            ) " +
                                                   "      ) as x " +
                                                   "Left Join cndplano as p (nolock) on p.cod_reduzido = x.conta_contabil");

        cmd.CommandType = System.Data.CommandType.Text;

        DbParameter[] param = new DbParameter[4];

        param[0] = ocsDALTelmerix.Cria_Parametro("@p_fornecedor", fornecedor);
        param[1] = ocsDALTelmerix.Cria_Parametro("@p_produto", produto);
        // condominio and plano are sent as their string forms, and a null int? yields an empty
        // string.
        param[2] = ocsDALTelmerix.Cria_Parametro("@p_condominio", condominio.ToString());
        param[3] = ocsDALTelmerix.Cria_Parametro("@p_plano", plano.ToString());

        for (int i = 0; i < param.Length; i++)
        {
            param[i].IsNullable = true;
        }

        cmd.Parameters.AddRange(param);

        try
        {
            ocsDALTelmerix.ExecuteQuery(ref cmd, ref dt);
            return dt;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Lists glbRecebimentoContas ids and catalog ids, with 0 when none, by one external key.
    /// Controle 2 matches IdAgrupamentoUpload, 1 matches id_mensagem, and any other value matches
    /// id_api_sl. Only an empty StringConexao falls back to the default connection.
    /// </summary>
    public DataTable Paybox_Catalogo_Lista(string id_sl, int Controle, string StringConexao)
    {
        string strConn = string.Empty;
        string cSql = string.Empty;

        if (StringConexao == string.Empty)
        {
            StringConexao = BaseUtility.Retorna_StringConexao();
        }        

        if (Controle == 2)
        {
            // For example, Controle 2 with id_sl "10" returns every record whose
            // IdAgrupamentoUpload equals 10.
            cSql = "Select id, isnull(id_catalogo,0) as catalogo_id From glbRecebimentoContas (nolock) Where IdAgrupamentoUpload = @p_id_sl";
        }
        else if (Controle == 1) 
        {
            cSql = "Select id, isnull(id_catalogo,0) as catalogo_id From glbRecebimentoContas (nolock) Where id_mensagem = @p_id_sl";
        }
        else
        {
            cSql = "Select id, isnull(id_catalogo,0) as catalogo_id From glbRecebimentoContas (nolock) Where id_api_sl = @p_id_sl";
        }

        // Replaces the shared DAL field, which the finally block sets back to null.
        ocsDALTelmerix = new DALTelmerix.csDALTelmerix(StringConexao, "System.Data.SqlClient", false);

        DataTable dtRetorno = new DataTable();

        System.Data.Common.DbCommand cmd = ocsDALTelmerix.Cria_Comando(cSql);

        DbParameter[] param = new DbParameter[1];

        param[0] = ocsDALTelmerix.Cria_Parametro("@p_id_sl");

        param[0].Value = id_sl;

        cmd.Parameters.AddRange(param);

        try
        {
            ocsDALTelmerix.ExecuteQuery(ref cmd, ref dtRetorno);
            return dtRetorno;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            ocsDALTelmerix = null;
            cmd.Dispose();
        }
    }

    /// <summary>
    /// Lists the documents of one catalog with id_file_sl defaulted to ''. It uses the shared DAL
    /// field, which finally sets to null, and the default connection only for an empty string.
    /// </summary>
    public DataTable Paybox_Catalogo_Documentos_Lista(decimal? id_catalogo, string StringConexao)
    {
        if (StringConexao == string.Empty)
        {
            StringConexao = BaseUtility.Retorna_StringConexao();
        }

        ocsDALTelmerix = new DALTelmerix.csDALTelmerix(StringConexao, "System.Data.SqlClient", false);

        DataTable dtRetorno = new DataTable();

        System.Data.Common.DbCommand cmd = ocsDALTelmerix.Cria_Comando("Select id_catalogo, id, isnull(id_file_sl,'') as id_file_sl From glbCatalogo_Docto (nolock) Where id_catalogo = @p_id_catalogo");

        DbParameter[] param = new DbParameter[1];

        param[0] = ocsDALTelmerix.Cria_Parametro("@p_id_catalogo");

        param[0].Value = id_catalogo;

        cmd.Parameters.AddRange(param);

        try
        {
            ocsDALTelmerix.ExecuteQuery(ref cmd, ref dtRetorno);
            return dtRetorno;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            ocsDALTelmerix = null;
            cmd.Dispose();
        }
    }

    /// <summary>
    /// Runs GLBSP_RECEBIMENTO_CONTAS_DASHBOARD with a type letter, an optional date range and a
    /// dashboard name, and returns its table. Null dates are sent as null.
    /// </summary>
    public DataTable Dashboard_Lista(char tipo, DateTime? dt_inicial, DateTime? dt_final, string DashBoard)
    {
        csDALTelmerix oDALTelmerix = new csDALTelmerix();

        DataTable dtRetorno = new DataTable();

        DbCommand cmd = oDALTelmerix.Cria_Comando("GLBSP_RECEBIMENTO_CONTAS_DASHBOARD");

        cmd.CommandType = System.Data.CommandType.StoredProcedure;

        DbParameter[] param = new DbParameter[4];

        param[0] = oDALTelmerix.Cria_Parametro("@p_Tipo");
        param[1] = oDALTelmerix.Cria_Parametro("@p_Dt_Inicial");
        param[2] = oDALTelmerix.Cria_Parametro("@p_Dt_Final");
        param[3] = oDALTelmerix.Cria_Parametro("@p_Dashboard");

        for (int i = 0; i < param.Length; i++)
        {
            param[i].IsNullable = true;
        }

        param[0].Value = tipo;
        param[1].Value = dt_inicial;
        param[2].Value = dt_final;
        param[3].Value = DashBoard;

        cmd.Parameters.AddRange(param);

        try
        {
            oDALTelmerix.ExecuteQuery(ref cmd, ref dtRetorno);
            return dtRetorno;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }

        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }
}
