/*
 * Builds a link to a condominium insurance quotation page, prefilled from the database.
 * Cotar_Seguro calls Lista_Cotacao_Seguros, which runs a stored procedure for the condominium and
 * optional policy id. It then copies the first returned row into the nested model classes at the
 * end of the file. That model is serialized to JSON, ASCII-encoded, Base64-encoded and appended to
 * the link as the _d parameter. The connection string chosen in the constructor is the only state
 * shared between the two methods.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

using System.Data.Common;
using DALTelmerix;
using System.Net.Http;
using Microsoft.IdentityModel.Tokens;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class CotacaoSeguroPJBank
{
    /// <summary>
    /// Connection string read by Lista_Cotacao_Seguros on each call.
    /// </summary>
    private string _StringConexao = "";

    public CotacaoSeguroPJBank()
    {
        _StringConexao = BaseUtility.Retorna_StringConexao();
    }

    public CotacaoSeguroPJBank(string stringConexao)
    {
        _StringConexao = stringConexao;
    }

    /// <summary>
    /// Returns a URL, not JSON. With no matching row it returns the bare partner link, and
    /// otherwise it returns that link plus the encoded payload.
    /// </summary>
    public string Cotar_Seguro(int condominio, int? id_seguro)
    {
        PJBank_Cotacao_Seguros_Model Modelo = null;
        DataTable DtbLista = null;
        DataRow DtrRegistro;
        try
        {
            #region Lista_Cotacao_Seguros

            DtbLista = Lista_Cotacao_Seguros(condominio, id_seguro);
            // If there are no rows, the caller still gets a usable link, just without prefilled
            // data.
            if (DtbLista == null || DtbLista.Rows.Count == 0)
            {
                return "https://seguro-condominial.pjbank.com.br/?_o=YOUR_PARTNER_ID";
            }
            // Only the first row is used, and any further rows are ignored.
            DtrRegistro = DtbLista.Rows[0];

            #endregion Lista_Cotacao_Seguros

            #region Monta_Json

            Modelo = new PJBank_Cotacao_Seguros_Model();
            
            Modelo.agencia = new PJBank_Cotacao_Seguros_Agencia_Model();
            // Left-pads to 14 digits, so "1234567000189" becomes "01234567000189". PadLeft never
            // truncates a longer value.
            Modelo.agencia.cnpj = DtrRegistro["administradora_cnpj"].ToString().PadLeft(14, '0');
            Modelo.agencia.razao_social = BaseUtility.RetiraCaracteresEspeciais(DtrRegistro["administradora_nome"].ToString());

            Modelo.cliente = new PJBank_Cotacao_Seguros_Cliente_Model();
            Modelo.cliente.nome = BaseUtility.RetiraCaracteresEspeciais(DtrRegistro["nome_condo"].ToString());
            // Inscription type "1" pads to 11 digits and any other value pads to 14. For example,
            // "123456789" with type "1" becomes "00123456789".
            Modelo.cliente.cpf_cnpj = DtrRegistro["cgc"].ToString().PadLeft(DtrRegistro["tipo_inscricao"].ToString() == "1" ? 11 : 14, '0');
            // Optional fields are assigned only when non-blank, and a database null turns into an
            // empty string through ToString. Unassigned properties stay null and are left out of
            // the JSON by NullValueHandling.Ignore.
            if (!String.IsNullOrWhiteSpace(DtrRegistro["email_sindico"].ToString()))
            {
                Modelo.cliente.email = DtrRegistro["email_sindico"].ToString();
            }
            if (!String.IsNullOrWhiteSpace(DtrRegistro["tel_sindico"].ToString()))
            {
                // The phone number goes through RetiraTodosCaracteresEspeciais, the stricter
                // helper, while the name fields use RetiraCaracteresEspeciais.
                Modelo.cliente.telefone_residencial = BaseUtility.RetiraTodosCaracteresEspeciais(DtrRegistro["tel_sindico"].ToString());
            }

            Modelo.cotacao = new PJBank_Cotacao_Seguros_Cotacao_Model();
            if (!String.IsNullOrWhiteSpace(DtrRegistro["tipo_condo"].ToString()))
            {
                Modelo.cotacao.tipo_condominio = DtrRegistro["tipo_condo"].ToString();
            }

            if (!String.IsNullOrWhiteSpace(DtrRegistro["administradora_email"].ToString()))
            {
                Modelo.cotacao.email_cotacao = DtrRegistro["administradora_email"].ToString();
            }

            if (!String.IsNullOrWhiteSpace(DtrRegistro["qtde_blocos"].ToString()))
            {
                Modelo.cotacao.numero_blocos = DtrRegistro["qtde_blocos"].ToString();
            }

            if (!String.IsNullOrWhiteSpace(DtrRegistro["qtde_funcionarios"].ToString()))
            {
                Modelo.cotacao.numero_funcionarios = DtrRegistro["qtde_funcionarios"].ToString();
            }

            if (!String.IsNullOrWhiteSpace(DtrRegistro["tot_area_constr"].ToString()))
            {
                // A decimal comma is turned into a dot, so "1250,5" is sent as "1250.5".
                Modelo.cotacao.metros_construcao = DtrRegistro["tot_area_constr"].ToString().Replace(',', '.');
            }

            if (!String.IsNullOrWhiteSpace(DtrRegistro["qtde_garagens"].ToString()))
            {
                Modelo.cotacao.vagas_garagem = DtrRegistro["qtde_garagens"].ToString();
            }

            if (!String.IsNullOrWhiteSpace(DtrRegistro["endereco"].ToString()))
            {
                Modelo.cotacao.endereco_logradouro = BaseUtility.RetiraCaracteresEspeciais(DtrRegistro["endereco"].ToString());
            }

            if (!String.IsNullOrWhiteSpace(DtrRegistro["nro_end"].ToString()))
            {
                Modelo.cotacao.endereco_numero = DtrRegistro["nro_end"].ToString();
            }

            if (!String.IsNullOrWhiteSpace(DtrRegistro["complemento"].ToString()))
            {
                Modelo.cotacao.endereco_complemento = BaseUtility.RetiraCaracteresEspeciais(DtrRegistro["complemento"].ToString());
            }

            if (!String.IsNullOrWhiteSpace(DtrRegistro["bairro"].ToString()))
            {
                Modelo.cotacao.endereco_bairro = BaseUtility.RetiraCaracteresEspeciais(DtrRegistro["bairro"].ToString());
            }

            if (!String.IsNullOrWhiteSpace(DtrRegistro["cidade"].ToString()))
            {
                Modelo.cotacao.endereco_cidade = BaseUtility.RetiraCaracteresEspeciais(DtrRegistro["cidade"].ToString());
            }

            if (!String.IsNullOrWhiteSpace(DtrRegistro["estado"].ToString()))
            {
                Modelo.cotacao.endereco_uf = DtrRegistro["estado"].ToString();
            }

            if (!String.IsNullOrWhiteSpace(DtrRegistro["cep"].ToString()))
            {
                // Padding to 8 is applied to the raw value before the characters are stripped. For
                // example, "1310100" becomes "01310100".
                Modelo.cotacao.endereco_cep = BaseUtility.RetiraTodosCaracteresEspeciais(DtrRegistro["cep"].ToString().PadLeft(8, '0'));
            }

            if (!String.IsNullOrWhiteSpace(DtrRegistro["seguradora"].ToString()))
            {
                Modelo.cotacao.seguradora_anterior = BaseUtility.RetiraCaracteresEspeciais(DtrRegistro["seguradora"].ToString());
            }

            // In a custom format the '/' is replaced by the current culture's date separator.
            if (!String.IsNullOrWhiteSpace(DtrRegistro["vigencia_final"].ToString()))
            {
                Modelo.cotacao.vencimento_apolice_anterior = Convert.ToDateTime(DtrRegistro["vigencia_final"]).ToString("MM/dd/yyyy");

                // The new term starts the day after the previous policy ends and ends one year
                // after that end. A previous end of 15 March gives a start of 16 March and an end
                // of 15 March the next year.
                Modelo.cotacao.vigencia_inicio = Convert.ToDateTime(DtrRegistro["vigencia_final"]).AddDays(1).ToString("MM/dd/yyyy");
                Modelo.cotacao.vigencia_fim = Convert.ToDateTime(DtrRegistro["vigencia_final"]).AddYears(1).ToString("MM/dd/yyyy");
            }
            else
            {
                // With no previous policy, the term starts today and ends the day before the
                // anniversary. Starting on 10 June gives an end of 9 June the next year.
                Modelo.cotacao.vigencia_inicio = DateTime.Now.Date.ToString("MM/dd/yyyy");
                Modelo.cotacao.vigencia_fim = DateTime.Now.Date.AddDays(-1).AddYears(1).ToString("MM/dd/yyyy");
            }

            // These four flags are sent with the same fixed string values on every quotation.
            Modelo.cotacao.desmoronamento = "0";
            Modelo.cotacao.imovel_tombado = "0";
            Modelo.cotacao.seguro_novo = "1";
            Modelo.cotacao.tipo_estrutura = "1";

            // Indented formatting adds whitespace, and that whitespace is also Base64-encoded into
            // the link.
            string Json = JsonConvert.SerializeObject(Modelo, Formatting.Indented, new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore
            });

            // ASCIIEncoding replaces every non-ASCII character with '?', so accented text reaches
            // the payload altered unless the earlier helpers removed it.
            return "https://seguro-condominial.pjbank.com.br/?_o=YOUR_PARTNER_ID&_d=" + Convert.ToBase64String(new ASCIIEncoding().GetBytes(Json));
            #endregion Monta_Json
        }
        catch (Exception ex)
        {
            // Callers receive a plain Exception carrying only the original message, whatever type
            // was thrown.
            throw new Exception(ex.Message);
        }
    }    
    /// <summary>
    /// Runs CNDSP_COTACAO_SEGUROS_PJBANK with the condominium and policy id and returns the table
    /// it fills. Cotar_Seguro reads only its first row.
    /// </summary>
    private DataTable Lista_Cotacao_Seguros(int condominio, int? id_seguro)
    {        
        DataTable Tabela = new DataTable();
        csDALTelmerix Banco = new csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);

        DbCommand Comando = Banco.Cria_Comando("CNDSP_COTACAO_SEGUROS_PJBANK");
        Comando.CommandType = CommandType.StoredProcedure;

        DbParameter[] Parametros = new DbParameter[2];
        Parametros[0] = Banco.Cria_Parametro("@p_Condominio");
        Parametros[1] = Banco.Cria_Parametro("@p_Id_Seguro");

        for (int parametro = 0; parametro < Parametros.Length; parametro++)
        {
            // Both parameters are marked nullable, because id_seguro may have no value.
            Parametros[parametro].IsNullable = true;
        }

        Parametros[0].Value = condominio;
        // A null id_seguro boxes to a null reference as the parameter value.
        Parametros[1].Value = id_seguro;

        Comando.Parameters.AddRange(Parametros);

        try
        {
            // ExecuteQuery fills Tabela through the ref argument, and an empty result returns a
            // table with zero rows.
            Banco.ExecuteQuery(ref Comando, ref Tabela);
            return Tabela;
        }
        catch (GoException ex)
        {
            // Each catch throws a new exception of the same listed type that keeps only the
            // message.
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
            // The command is disposed on both success and failure, after the table has already
            // been filled.
            Comando.Dispose();
        }
    }
}

/// <summary>
/// Root of the quotation JSON. Property names are serialized exactly as written, so these lowercase
/// names are the JSON keys.
/// </summary>
public class PJBank_Cotacao_Seguros_Model
{
    public PJBank_Cotacao_Seguros_Agencia_Model agencia { get; set; }
    public PJBank_Cotacao_Seguros_Cliente_Model cliente { get; set; }
    public PJBank_Cotacao_Seguros_Cotacao_Model cotacao { get; set; }
}

/// <summary>
/// Administrator section: a CNPJ padded to 14 digits and a cleaned company name.
/// </summary>
public class PJBank_Cotacao_Seguros_Agencia_Model
{
    public string cnpj { get; set; }
    public string razao_social { get; set; }
}

/// <summary>
/// Client section: the condominium name, its CPF or CNPJ, and the manager's email and phone when
/// present.
/// </summary>
public class PJBank_Cotacao_Seguros_Cliente_Model
{
    public string nome { get; set; }
    public string cpf_cnpj { get; set; }
    public string email { get; set; }
    public string telefone_residencial { get; set; }
}

/// <summary>
/// Quotation section. Every value is a string, including counts, area and flags, so the JSON
/// carries them as quoted text.
/// </summary>
public class PJBank_Cotacao_Seguros_Cotacao_Model
{
    public string tipo_condominio { get; set; }
    public string email_cotacao { get; set; }
    public string numero_blocos { get; set; }
    public string unidades_total { get; set; }
    public string numero_funcionarios { get; set; }
    public string metros_construcao { get; set; }
    public string vagas_garagem { get; set; }
    public string nome_decisor { get; set; }
    public string email_decisor { get; set; }
    public string telefone_decisor { get; set; }
    public string endereco_logradouro { get; set; }
    public string endereco_numero { get; set; }
    public string endereco_complemento { get; set; }
    public string endereco_bairro { get; set; }
    public string endereco_cidade { get; set; }
    public string endereco_uf { get; set; }
    public string endereco_cep { get; set; }
    public string seguradora_anterior { get; set; }
    public string vencimento_apolice_anterior { get; set; }
    public string vigencia_inicio { get; set; }
    public string vigencia_fim { get; set; }
    public string desmoronamento { get; set; }
    public string imovel_tombado { get; set; }
    public string seguro_novo { get; set; }
    public string tipo_estrutura { get; set; }
}
