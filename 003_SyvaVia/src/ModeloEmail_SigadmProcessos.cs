/*
 * Reads and writes e-mail template records and their images through stored procedures, and builds
 * a table of placeholder tokens, with sample values, that a template for a given process number
 * can use. Each database method creates its own data-access object and command, adds DbParameters
 * by name in a fixed order, runs the command, and in its finally block disposes the command and
 * closes the connection, so no connection or command is shared between calls or between instances.
 * The three PesquisarModelo overloads all go through ProcessaQuery and differ only in the search
 * flag and in which filters they pass. GetVariaveisProcesso uses no database: it fills a
 * three-column table from a switch on the process number, appends shared licensee, company and
 * logo rows, and takes the logo markup from RetornaLogo. Every database method rethrows failures
 * as new exceptions of the same two custom types, or as a plain Exception, carrying only the
 * original message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DALTelmerix;
using System.Data.SqlClient;
using System.Data.Common;

/// <summary>
/// Descrição resumida de ModeloEmail
/// </summary>
public class ModeloEmail_SigadmProcessos
{
    #region "Pesquisar Modelo"
    /// <summary>
    /// Pesquisar Modelo.
    /// </summary> 
    public DataTable PesquisarModelo(Int32? sistema, Int32? processo, Int32? codigo, Boolean? tipo)
    {
        // Searches by system, process, code and type with the search flag false and no id. The
        // empty table created on this line is not what callers get: the assignment inside the try
        // replaces the reference with the table ProcessaQuery produced.
        var tb_Lista = new DataTable();
        try
        {
            // Argument order must match ProcessaQuery's signature (flag, sistema, processo,
            // codigo, tipo, id). sistema and processo are both Int32?, so swapping them would
            // still compile and would send each value under the other parameter name.
            tb_Lista = ProcessaQuery(false, sistema, processo, codigo, tipo, null);
            return tb_Lista;
        }
        catch (GoException ex)
        {
            // A new GoException is built from the message alone, so the caught instance's stack
            // trace and inner exception are not carried to the caller; the same pattern repeats in
            // every method of this class.
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
        catch (Exception e)
        {
            // Any exception that is neither of the two custom types reaches the caller as a plain
            // Exception with the same message, so a caller that catches a more specific exception
            // type will not match it here.
            throw new Exception(e.Message);
        }
        finally
        {
            // The finally block runs after the return value has been taken, on both the success
            // path and the rethrow paths.
            tb_Lista.Dispose();
        }
    }
    /// <summary>
    /// Pesquisar Modelo.
    /// </summary> 
    public DataTable PesquisarModelo(Int32? id)
    {
        // Looks up by id alone: the flag is true and sistema, processo, codigo and tipo are all
        // sent null.
        var tb_Lista = new DataTable();
        try
        {
            // This overload and the processo/codigo overload send the same flag value, true; they
            // differ only in which filters are non-null. A null id therefore reaches the procedure
            // with the flag true and no filter at all.
            tb_Lista = ProcessaQuery(true, null, null, null, null, id);
            return tb_Lista;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
        finally
        {
            tb_Lista.Dispose();
        }
    }
    /// <summary>
    /// Pesquisar Modelo.
    /// </summary> 
    public DataTable PesquisarModelo(Int32? processo, Int32? codigo)
    {
        // Looks up by process and code with the flag true; sistema, tipo and id are sent null.
        // Unlike the four-filter overload, this one cannot filter by system or type.
        var tb_Lista = new DataTable();
        try
        {
            tb_Lista = ProcessaQuery(true, null, processo, codigo, null, null);
            return tb_Lista;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
        finally
        {
            tb_Lista.Dispose();
        }
    }
    /// <summary>
    /// Processa Query
    /// </summary> 
    public DataTable ProcessaQuery(Boolean tipoPesquisa, Int32? sistema, Int32? processo, Int32? codigo, Boolean? tipo, Int32? id)
    {
        // Runs the template listing procedure with six named parameters and returns the filled
        // table. It is public, so callers can also use it directly with any mix of flag and
        // filters, not only the three combinations the overloads use.
        var dt = new DataTable();
        var conexao = new csDALTelmerix();
        // The procedure name and each parameter name below must match the stored procedure's
        // declaration. The indexes 0 to 5 used in the value assignments further down must stay in
        // step with the order in which the parameters are created here.
        var cmd = conexao.Cria_Comando("GLBSP_MODELO_EMAIL_LISTA");
        cmd.CommandType = CommandType.StoredProcedure;
        var parametros = new DbParameter[6];
        // @p_Tp carries tipoPesquisa: the four-filter overload sends false, while the id and
        // processo/codigo overloads send true. How the flag selects a search is left to the stored
        // procedure.
        parametros[0] = conexao.Cria_Parametro("@p_Tp");
        parametros[1] = conexao.Cria_Parametro("@P_Sistema");
        parametros[2] = conexao.Cria_Parametro("@P_Processo");
        parametros[3] = conexao.Cria_Parametro("@P_Codigo");
        parametros[4] = conexao.Cria_Parametro("@P_Tipo");
        parametros[5] = conexao.Cria_Parametro("@P_Id");
        // Every parameter is marked nullable before any value is set, because, depending on the
        // overload, any of the five Int32?/Boolean? arguments may be null.
        foreach (var p in parametros)
        {
            p.IsNullable = true;
        }
        // Nullable arguments are boxed as they are. A null Int32? or Boolean? becomes a null
        // reference in Value, not DBNull.Value, and how that is sent is left to the data layer.
        parametros[0].Value = tipoPesquisa;
        parametros[1].Value = sistema;
        parametros[2].Value = processo;
        parametros[3].Value = codigo;
        parametros[4].Value = tipo;
        parametros[5].Value = id;
        // All six parameters are attached in one call, after their values are set and before
        // execution.
        cmd.Parameters.AddRange(parametros);
        try
        {
            // cmd and dt are passed by reference, so the data layer may fill dt or replace either
            // object. The table returned is whatever dt refers to after the call.
            conexao.ExecuteQuery(ref cmd, ref dt);
            return dt;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
        finally
        {
            // The command is disposed and the connection closed whether the query succeeded or
            // threw. The order (command first, then connection) matches every other method in the
            // class.
            cmd.Dispose();
            conexao.FechaConexao();
            dt.Dispose();
        }
    }
    /// <summary>
    /// Pesquisar Imagens de um modelo
    /// </summary> 
    public DataTable PesquisarImagens(int idModelo)
    {
        // Lists the images of one template through a single parameter, @P_Id, which carries
        // idModelo. The argument is a non-nullable int, so this parameter is never null and,
        // unlike the other searches, is not marked nullable.
        var dt = new DataTable();
        var conexao = new csDALTelmerix();
        var cmd = conexao.Cria_Comando("GLBSP_MODELO_EMAIL_IMAGENS_LISTA");
        cmd.CommandType = CommandType.StoredProcedure;
        var parametros = new DbParameter[1];
        parametros[0] = conexao.Cria_Parametro("@P_Id");
        // The template id is sent under the name @P_Id, the same name ProcessaQuery uses for its
        // id filter, so both procedures receive the template key under that name.
        parametros[0].Value = idModelo;
        cmd.Parameters.AddRange(parametros);
        try
        {
            // As in ProcessaQuery, dt is passed by reference and the table returned is whatever dt
            // refers to after the call.
            conexao.ExecuteQuery(ref cmd, ref dt);
            return dt;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
        finally
        {
            // Cleanup runs on both the success and the failure paths. Setting conexao to null
            // afterwards only clears this method's local variable.
            cmd.Dispose();
            conexao.FechaConexao();
            conexao = null;
            dt.Dispose();
        }
    }
    #endregion
    #region "CRUD de Modelo de E-mail"
    /// <summary>
    /// Runs the template operation procedure for the action code in operacao and returns, as text,
    /// the id that the procedure writes to its output parameter, or an empty string when that
    /// output is DBNull. operacao must be exactly one character, because Convert.ToChar in the
    /// audit setup throws on null or on any other length. A one-character code passes; a
    /// two-character string raises a FormatException, which reaches the caller as a plain Exception
    /// before the procedure runs.
    /// </summary>
    public String Operacao(string operacao, Int32? processo, Int32? sistema, Int32? codigo, Boolean? tipo, String descricao, byte[] modelo, Int32? id, Boolean? apagarImgs)
    {
        var conexao = new csDALTelmerix();
        var cmd = conexao.Cria_Comando("GLBSP_MODELO_EMAIL_OPERACAO");
        cmd.CommandType = CommandType.StoredProcedure;
        // Ten parameters: nine inputs in slots 0 to 8 and the output @P_Ultimo_ID in slot 9. Index
        // 9 is read again after execution to get the result, so inserting a parameter before it
        // would break that read.
        var parametros = new DbParameter[10];
        parametros[0] = conexao.Cria_Parametro("@P_Operacao");
        parametros[1] = conexao.Cria_Parametro("@P_Processo");
        parametros[2] = conexao.Cria_Parametro("@P_Sistema");
        parametros[3] = conexao.Cria_Parametro("@P_Codigo");
        parametros[4] = conexao.Cria_Parametro("@P_Tipo");
        parametros[5] = conexao.Cria_Parametro("@P_Descricao");
        parametros[6] = conexao.Cria_Parametro("@P_Modelo");
        parametros[7] = conexao.Cria_Parametro("@P_Id");
        parametros[8] = conexao.Cria_Parametro("@p_ApagarImgs");
        parametros[9] = conexao.Cria_Parametro("@P_Ultimo_ID");
        // All ten parameters are marked nullable. Any of the nullable ids, flags and the two
        // reference-type inputs (descricao and modelo) may arrive as null.
        foreach (var p in parametros)
        {
            p.IsNullable = true;
        }
        parametros[0].Value = operacao;
        parametros[1].Value = processo;
        parametros[2].Value = sistema;
        parametros[3].Value = codigo;
        parametros[4].Value = tipo;
        parametros[5].Value = descricao;
        // The template body is sent as the raw byte array the caller supplied; this method does
        // not read or convert it.
        parametros[6].Value = modelo;
        parametros[7].Value = id;
        parametros[8].Value = apagarImgs;
        // Slot 9 is output-only with an explicit Int32 type and gets no input value. What it holds
        // after ExecuteNonQuery is what the procedure writes back.
        parametros[9].Direction = ParameterDirection.Output;
        parametros[9].DbType = DbType.Int32;

        cmd.Parameters.AddRange(parametros);

        try
        {
            // The audit descriptor is set on the connection object before ExecuteNonQuery. It
            // gives the logged table, an id filter pattern with a {0} slot, the logged column
            // list, and the action character. Convert.ToChar(operacao) is evaluated here, inside
            // the try, so an operacao of the wrong length fails before any database work.
            conexao.ParamLog = new ParamLog[] {
                new ParamLog("glbModeloEmail", "id = {0}", "id,id_processo,sistema,codigo,tipo,descricao", "GLB" + "@" + "GP_ModeloEmail", Convert.ToChar(operacao), "7", "9")
            };

            // Runs the procedure. The output parameter value is read only after this call returns.
            conexao.ExecuteNonQuery(ref cmd);
            String id_retorno = string.Empty;
            // DBNull in the output means the procedure returned no id, and the method then returns
            // an empty string. Otherwise the integer is turned into text; for example, 57 becomes
            // "57".
            if (!Convert.IsDBNull(parametros[9].Value))
                id_retorno = parametros[9].Value.ToString();

            return id_retorno;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
        finally
        {
            // This method creates no data table, so only the command is disposed and the
            // connection closed, on both success and failure.
            cmd.Dispose();
            conexao.FechaConexao();
        }
    }

    /// <summary>
    /// Runs the image operation procedure with five nullable inputs and no output parameter. Unlike
    /// Operacao, it sets no audit descriptor and returns nothing, so callers learn of a failure
    /// only through the rethrown exceptions.
    /// </summary>
    public void OperacaoImagem(String operacao, Int32? idModelo, String nomeImagem, byte[] imagem, Int32? id)
    {
        DataTable tb_Dados = new DataTable();
        var conexao = new csDALTelmerix();
        var cmd = conexao.Cria_Comando("GLBSP_MODELO_EMAIL_IMAGEM_OPERACAO");
        cmd.CommandType = CommandType.StoredProcedure;
        var parametros = new DbParameter[5];
        parametros[0] = conexao.Cria_Parametro("@P_Operacao");
        parametros[1] = conexao.Cria_Parametro("@P_Id_Modelo");
        parametros[2] = conexao.Cria_Parametro("@P_Nome_Img");
        parametros[3] = conexao.Cria_Parametro("@P_Imagem");
        parametros[4] = conexao.Cria_Parametro("@P_Id");
        // All five parameters are marked nullable before values are set, because every argument
        // here, including the byte array, may be null.
        foreach (var p in parametros)
        {
            p.IsNullable = true;
        }
        parametros[0].Value = operacao;
        parametros[1].Value = idModelo;
        parametros[2].Value = nomeImagem;
        parametros[3].Value = imagem;
        parametros[4].Value = id;
        // The five parameters are attached after their values are set; slot order matches the
        // index-based assignments above.
        cmd.Parameters.AddRange(parametros);
        try
        {
            conexao.ExecuteNonQuery(ref cmd);
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
        finally
        {
            // The command and connection are released on every path; the local reference is
            // cleared after the connection is closed.
            cmd.Dispose();
            conexao.FechaConexao();
            conexao = null;
            tb_Dados.Dispose();
        }
    }
    #endregion
    #region "Variaveis de modelos de email"
    /// <summary>
    /// Variaveis de modelos de email.
    /// </summary> 
    public DataTable GetVariaveisProcesso(Int32 processo)
    {
        // mostrarImagemAlerta starts true and is cleared only by case 4000. After the switch, it
        // decides whether the nine default-logo and company rows are added.
        bool mostrarImagemAlerta = true;

        // Builds the token catalogue in memory. Each row holds the token as written in a template
        // (Variavel), a sample value (Valor) and a label (descricao). Rows.Add below fills columns
        // by position, so the three columns must keep this order.
        var tb_Variaveis = new DataTable();
        tb_Variaveis.Columns.Add("Variavel", typeof(string));
        tb_Variaveis.Columns.Add("Valor", typeof(string));
        tb_Variaveis.Columns.Add("descricao", typeof(string));

        // Each case appends the tokens for one process number. A number with no case adds nothing
        // here, but the shared rows below are still appended, so an unknown process yields 21
        // rows. The table has no key, and duplicate tokens are not rejected.
        switch (processo)
        {
            // Fourteen process-specific rows, ending with four contract-adjustment tokens. Here
            // the <% Sistema %> sample is numeric, while most later cases use a text sample.
            case 1:
                //{Boleto Bancário}
                tb_Variaveis.Rows.Add("<% Codigo %>", "9999", "Código");
                tb_Variaveis.Rows.Add("<% Recibo %>", "12345678", "Número do Recibo");
                tb_Variaveis.Rows.Add("<% Vencimento %>", "31/12/2013", "Data do Vencimento");
                tb_Variaveis.Rows.Add("<% Cliente %>", "1234", "Cliente");
                tb_Variaveis.Rows.Add("<% Sistema %>", "90", "Sistema");
                tb_Variaveis.Rows.Add("<% LinhaDigitavel %>", "99991.75009 06446.736230 80935.840001 9 59050000172347", "Linha Digitável");
                tb_Variaveis.Rows.Add("<% Link %>", "https://internos.administradora.example/boleto/default.aspx?id=11111", "Link");
                tb_Variaveis.Rows.Add("<% Mensagem %>", "MensagemTeste", "Mensagem");
                tb_Variaveis.Rows.Add("<% Contrato_Fornecedor %>", "NumeroDoContratoDoFornecedor", "Contrato de Fornecedor");
                tb_Variaveis.Rows.Add("<% Tipo_Contrato %>", "TipoDoContrato", "Tipo do Contrato");
                tb_Variaveis.Rows.Add("<% ReajusteContrato %>", "123456", "Contrato a Reajustar");
                tb_Variaveis.Rows.Add("<% ReajusteItem %>", "Condo", "Item do contrato a Reajustar");
                tb_Variaveis.Rows.Add("<% ReajusteData %>", "31/12/2022", "Data do reajuste");
                tb_Variaveis.Rows.Add("<% ReajusteIndice %>", "10%", "Índice de reajuste do contrato");
                break;
            // Eight rows. <% Imagem_Alerta %> is listed with an empty sample value, so only its
            // token and label carry information.
            case 7:
                //{Recados}
                tb_Variaveis.Rows.Add("<% Codigo %>", "9999", "Código");
                tb_Variaveis.Rows.Add("<% Vencimento %>", "31/12/2013", "Data do Vencimento");
                tb_Variaveis.Rows.Add("<% Mensagem %>", "MensagemTeste", "Mensagem");
                tb_Variaveis.Rows.Add("<% Usuario %>", "UsuarioTeste", "Usuário");
                tb_Variaveis.Rows.Add("<% Sistema %>", "99", "Sistema");
                tb_Variaveis.Rows.Add("<% Imagem_Alerta %>", "", "Imagem Alerta");
                tb_Variaveis.Rows.Add("<% Contrato_Fornecedor %>", "NumeroDoContratoDoFornecedor", "Contrato do Fornecedor");
                tb_Variaveis.Rows.Add("<% Tipo_Contrato %>", "TipoDoContrato", "Tipo do Contrato");
                break;
            // Twelve rows. It shares most tokens with case 1 but adds Descricao and Titulo and has
            // no contract-adjustment tokens.
            case 8:
                //{Alerta E-mail Condomínio}
                tb_Variaveis.Rows.Add("<% Codigo %>", "9999", "Código");
                tb_Variaveis.Rows.Add("<% Cliente %>", "NomeCliente", "Nome do Cliente");
                tb_Variaveis.Rows.Add("<% Recibo %>", "12345678", "Número do Recibo");
                tb_Variaveis.Rows.Add("<% Vencimento %>", "31/12/2013", "Data do Vencimento");
                tb_Variaveis.Rows.Add("<% Descricao %>", "DescricaoDoLembrete", "Descrição");
                tb_Variaveis.Rows.Add("<% Titulo %>", "Titulo", "Titulo");
                tb_Variaveis.Rows.Add("<% Sistema %>", "Internos", "Sistema");
                tb_Variaveis.Rows.Add("<% LinhaDigitavel %>", "99991.75009 06446.736230 80935.840001 9 59050000172347", "Linha Digitável");
                tb_Variaveis.Rows.Add("<% Link %>", "https://internos.administradora.example/boleto/default.aspx?id=11111", "Link");
                tb_Variaveis.Rows.Add("<% Mensagem %>", "MensagemTeste", "Mensagem");
                tb_Variaveis.Rows.Add("<% Contrato_Fornecedor %>", "NumeroDoContratoDoFornecedor", "Contrato do Fornecedor");
                tb_Variaveis.Rows.Add("<% Tipo_Contrato %>", "TipoDoContrato", "Tipo do Contrato");
                break;
            // Seventeen rows. The line number is offered in two forms, with and without
            // punctuation. The <% mensagem_condominio %> sample is an HTML fragment, so Valor may
            // hold markup and not only plain text.
            case 1001:
                //{Boleto Bancário}
                tb_Variaveis.Rows.Add("<% Codigo %>", "9999", "Código do condomínio");
                tb_Variaveis.Rows.Add("<% Recibo %>", "12345678", "Número do boleto bancário");
                tb_Variaveis.Rows.Add("<% Vencimento %>", "31/12/2013", "Vencimento");
                tb_Variaveis.Rows.Add("<% Cliente %>", "NomeCliente", "Nome do cliente");
                tb_Variaveis.Rows.Add("<% Sistema %>", "Administração", "Sistema");
                tb_Variaveis.Rows.Add("<% LinhaDigitavel %>", "99991.75009 06446.736230 80935.840001 9 59050000172347", "Número da linha digitável");
                tb_Variaveis.Rows.Add("<% LinhaDigitavel_SemPontuacao %>", "99991750090644673623080935840001959050000172347", "Linha digitável - Sem Pontuação");
                tb_Variaveis.Rows.Add("<% NomeCondominio %>", "Nome do Condomínio", "Nome do condomínio");
                tb_Variaveis.Rows.Add("<% Bloco %>", "A", "Código do bloco");
                tb_Variaveis.Rows.Add("<% Unidade %>", "000A18", "Código da unidade");
                tb_Variaveis.Rows.Add("<% Gerente %>", "Gerente", "Gerente");
                tb_Variaveis.Rows.Add("<% Valor %>", "valor", "Valor");
                tb_Variaveis.Rows.Add("<% Imovel_Logradouro %>", "Logradouro do Imóvel", "Logradouro do imóvel");
                tb_Variaveis.Rows.Add("<% Imovel_Endereco %>", "Endereço do Imóvel", "Endereço do imóvel");
                tb_Variaveis.Rows.Add("<% Imovel_Numero %>", "Número do endereço do imóvel", "Número do endereço do imóvel");
                tb_Variaveis.Rows.Add("<% Imovel_Complemento %>", "Complemento do endereço do imóvel", "Complemento do endereço do imóvel");
                tb_Variaveis.Rows.Add("<% mensagem_condominio %>", "Acesse <a href='http://www.administradora.example' target='_blank'><b><font color=black>aqui</font></b></a>.", "Mensagem condomínio");
                break;
            // Ten rows, starting with the alert image and alert description tokens; the image
            // token again has an empty sample.
            case 1003:
                //{Vencimento de Seguro}
                tb_Variaveis.Rows.Add("<% Imagem_Alerta %>", "", "Imagem alerta");
                tb_Variaveis.Rows.Add("<% Descricao_Alerta %>", "Alerta de vencimento de seguros", "Alerta de vencimento de seguros");
                tb_Variaveis.Rows.Add("<% Codigo %>", "9999", "Código");
                tb_Variaveis.Rows.Add("<% Vencimento %>", "31/12/2013", "Vencimento");
                tb_Variaveis.Rows.Add("<% Mensagem %>", "MensagemTeste", "Mensagem");
                tb_Variaveis.Rows.Add("<% Usuario %>", "UsuarioTeste", "Usuário");
                tb_Variaveis.Rows.Add("<% Sistema %>", "Administração", "Sistema");
                tb_Variaveis.Rows.Add("<% Contrato_Fornecedor %>", "NumeroDoContratoDoFornecedor", "Número do contrato do fornecedor");
                tb_Variaveis.Rows.Add("<% Tipo_Contrato %>", "TipoDoContrato", "Tipo do contrato");
                tb_Variaveis.Rows.Add("<% Link_CotacaoSeguro %>", "https://go.pjbank.com.br/seguros", "Link cotação de seguros PJBank");
                break;
            // Seven rows of company, union and period tokens. 1004 is also one of the numbers
            // RetornaLogo maps to a company logo.
            case 1004:
                tb_Variaveis.Rows.Add("<% Codigo_Empresa %>", "9999", "Código da empresa");
                tb_Variaveis.Rows.Add("<% Nome_Empresa %>", "NomeEmpresa", "Nome da empresa");
                tb_Variaveis.Rows.Add("<% Codigo_Sindicato %>", "00", "Código do sindicato");
                tb_Variaveis.Rows.Add("<% Nome_Sindicato %>", "Sindicato dos trabalhadores", "Nome do sindicato");
                tb_Variaveis.Rows.Add("<% Evento %>", "0", "Evento");
                tb_Variaveis.Rows.Add("<% Competencia %>", "00/0000", "Competência");
                tb_Variaveis.Rows.Add("<% Sistema %>", "Administração", "Sistema");
                break;
            // The tokens between <% #INICIO_DADOS_IMOVEL# %> and <% #FIM_DADOS_IMOVEL# %> describe
            // a single property, and both markers have empty samples. The four tokens after the
            // end marker lie outside that block.
            case 3000:
                //{Interesse Visita Imóvel}
                tb_Variaveis.Rows.Add("<% Interessado %>", "NomeDoInteressado", "Interessado");
                tb_Variaveis.Rows.Add("<% Nome_Corretor %>", "NomeDoCorretor", "Nome do corretor");
                tb_Variaveis.Rows.Add("<% Email_Corretor %>", "E-mailDoCorretor", "Email");
                tb_Variaveis.Rows.Add("<% Telefone_Corretor %>", "(xx) xxxx-xxxx", "Telefone");
                tb_Variaveis.Rows.Add("<% Cargo_Corretor %>", "CargoDoCorretor", "Cargo");
                tb_Variaveis.Rows.Add("<% #INICIO_DADOS_IMOVEL# %>", "", "Inicio dos dados do imóvel");
                tb_Variaveis.Rows.Add("<% Codigo_Imovel %>", "000000", "Código do imóvel");
                tb_Variaveis.Rows.Add("<% Logradouro %>", "Rua", "Logradouro");
                tb_Variaveis.Rows.Add("<% Endereco %>", "EnderecoDoImovel", "Endereço");
                tb_Variaveis.Rows.Add("<% Endereco_Numero %>", "00", "Número");
                tb_Variaveis.Rows.Add("<% Complemento %>", "ComplementoDoEndereco", "Complementos");
                tb_Variaveis.Rows.Add("<% Bairro %>", "NomeDoBairro", "Bairro");
                tb_Variaveis.Rows.Add("<% CEP %>", "00000-000", "CEP");
                tb_Variaveis.Rows.Add("<% Cidade %>", "NomeDaCidade", "Cidade");
                tb_Variaveis.Rows.Add("<% Estado %>", "SiglaDoEstado", "Estado");
                tb_Variaveis.Rows.Add("<% Regiao %>", "NomeDaRegiao", "Região");
                tb_Variaveis.Rows.Add("<% Tipo_Imovel %>", "TipoDoImovel", "Tipo do imóvel");
                tb_Variaveis.Rows.Add("<% Tipo_Comercializacao %>", "ClassificacaoDaComercializacao", "Tipo de comercialização");
                // <% Valor %> joins the three prices with semicolons, while <% Valor_Quebra %>
                // just below joins them with <Br> tags. The two differ only in the separator.
                tb_Variaveis.Rows.Add("<% Valor %>", "Valor Venda: 999.999,00; Valor Aluguel: 9.999,99; Valor Temporada: 9.999,99", "Valor");
                tb_Variaveis.Rows.Add("<% Valor_Quebra %>", "Valor Venda: 999.999,00<Br>Valor Aluguel: 9.999,99<Br>Valor Temporada: 9.999,99", "Valor quebra");
                tb_Variaveis.Rows.Add("<% Valor_Venda %>", "999.999.999,99", "Valor da venda");
                tb_Variaveis.Rows.Add("<% Valor_Aluguel %>", "9.999,99", "Valor do aluguel");
                tb_Variaveis.Rows.Add("<% Valor_Temporada %>", "999,99", "Valor da temporada");
                tb_Variaveis.Rows.Add("<% Dormitorios %>", "3", "Dormitorios");
                tb_Variaveis.Rows.Add("<% Suites %>", "2", "Suites");
                tb_Variaveis.Rows.Add("<% Vagas_Garagem %>", "2", "Valor da garagem");
                tb_Variaveis.Rows.Add("<% Banheiros %>", "2", "Banheiros");
                tb_Variaveis.Rows.Add("<% Area_Util %>", "102,00", "Área útil");
                tb_Variaveis.Rows.Add("<% Area_Total %>", "120,00", "Área total");
                tb_Variaveis.Rows.Add("<% Permite_Animais %>", "Sim", "Permite animais");
                tb_Variaveis.Rows.Add("<% Mobiliada %>", "Não", "Mobiliada");
                tb_Variaveis.Rows.Add("<% Piscina %>", "Sim", "Piscina");
                tb_Variaveis.Rows.Add("<% Sobrado %>", "Não", "Sobrado");
                tb_Variaveis.Rows.Add("<% Ar_Condicionado %>", "Sim", "Ar-condicionado");
                tb_Variaveis.Rows.Add("<% Depend_Empregada %>", "Sim", "Empregada");
                tb_Variaveis.Rows.Add("<% Descricao %>", "DescricaoDoImovel", "Descrição");
                tb_Variaveis.Rows.Add("<% Vender %>", "Sim", "Vender");
                tb_Variaveis.Rows.Add("<% Alugar %>", "Sim", "Alugar");
                tb_Variaveis.Rows.Add("<% Alugar_Temporada %>", "", "Alugar para temporada");
                tb_Variaveis.Rows.Add("<% Finalidade %>", "FinalidadeDoImovel", "Finalidade");
                tb_Variaveis.Rows.Add("<% #FIM_DADOS_IMOVEL# %>", "", "Final dos dados do imóvel");

                tb_Variaveis.Rows.Add("<% Codigo_Procura %>", "IdDoInteressado", "Código da procura");
                tb_Variaveis.Rows.Add("<% Mensagem %>", "MensagemTeste", "Mensagem");
                tb_Variaveis.Rows.Add("<% Contrato_Fornecedor %>", "NumeroDoContratoDoFornecedor", "Contrato do fornecedor");
                tb_Variaveis.Rows.Add("<% Tipo_Contrato %>", "TipoDoContrato", "Tipo do contrato");
                break;
            // Nine data tokens plus two marker pairs, for blocks and for units, all with empty
            // sample values.
            case 1008:
                //{Contas A Pagar/Receber}
                tb_Variaveis.Rows.Add("<% Condominio %>", "9999", "Código do condomínio");
                tb_Variaveis.Rows.Add("<% NomeCondominio %>", "Nome do Condomínio", "Nome do condomínio");
                tb_Variaveis.Rows.Add("<% Bloco %>", "A", "Código do bloco");
                tb_Variaveis.Rows.Add("<% Unidade %>", "000A18", "Código da unidade");
                tb_Variaveis.Rows.Add("<% Mes %>", "10", "Mês");
                tb_Variaveis.Rows.Add("<% MesExtenso %>", "Outubro", "Descrição do mês");
                tb_Variaveis.Rows.Add("<% Ano %>", "2016", "Ano");
                tb_Variaveis.Rows.Add("<% Cliente %>", "NomeCliente", "Nome do cliente");
                tb_Variaveis.Rows.Add("<% CargoCliente %>", "Síndico(a)", "Nome do cargo do cliente");
                tb_Variaveis.Rows.Add("<% #InicioBlocos# %>", "", "Início dos dados dos blocos");
                tb_Variaveis.Rows.Add("<% #FimBlocos# %>", "", "Fim dos dados dos blocos");
                tb_Variaveis.Rows.Add("<% #InicioUnidades# %>", "", "Início dos dados das unidades");
                tb_Variaveis.Rows.Add("<% #FimUnidades# %>", "", "Fim dos dados das unidades");
                break;
            // Three rows: the employee name, the base year and the system.
            case 1010:
                //{Envio informe rendimento}
                tb_Variaveis.Rows.Add("<% Colaborador %>", "NomeDoColaborador", "Nome do colaborador");
                tb_Variaveis.Rows.Add("<% Ano_Base %>", "2015", "Ano base");
                tb_Variaveis.Rows.Add("<% Sistema %>", "Administração", "Sistema");
                break;
            // Six rows of payroll tokens: company, employee, period, payment date, payment type
            // and system.
            case 1011:
                //{Envio Contracheque}
                tb_Variaveis.Rows.Add("<% Empresa %>", "Nome da Empresa", "Nome da Empresa");
                tb_Variaveis.Rows.Add("<% Funcionario %>", "Nome do Funcionário", "Nome do funcionário");
                tb_Variaveis.Rows.Add("<% Competencia %>", "11/2015", "Competência");
                tb_Variaveis.Rows.Add("<% Data_Pagto %>", "05/12/2015", "Data de pagamento");
                tb_Variaveis.Rows.Add("<% Tipo_Pagto %>", "Folha Mensal", "Tipo de pagamento");
                tb_Variaveis.Rows.Add("<% Sistema %>", "Administração", "Sistema");
                break;
            // Fourteen rows. The first ten match case 1051 token for token, apart from sample
            // values.
            case 1013:
                //{Emitir 2a via do boleto bancário}
                tb_Variaveis.Rows.Add("<% Condominio %>", "9999", "Código do condomínio");
                tb_Variaveis.Rows.Add("<% NomeCondominio %>", "Nome do Condomínio", "Nome do condomínio");
                tb_Variaveis.Rows.Add("<% Bloco %>", "A", "Código do bloco");
                tb_Variaveis.Rows.Add("<% Unidade %>", "000A18", "Código da unidade");
                tb_Variaveis.Rows.Add("<% Cliente %>", "NomeCliente", "Nome do cliente");
                tb_Variaveis.Rows.Add("<% Sistema %>", "Administração de Condomínios", "Sistema");

                tb_Variaveis.Rows.Add("<% Recibo %>", "12345678", "Número do boleto bancário");
                tb_Variaveis.Rows.Add("<% Vencimento %>", "01/01/2020", "Vencimento");
                tb_Variaveis.Rows.Add("<% LinhaDigitavel %>", "00000.00000 00000.000000 00000.000000 0 00000000000000", "Número da linha digitável");
                tb_Variaveis.Rows.Add("<% LinhaDigitavel_SemPontuacao %>", "00000000000000000000000000000000000000000000000", "Linha digitável - Sem Pontuação");

                // These four markers are bare #...# strings without the <% %> wrapper that every
                // other token in this method has, so they must be matched literally as written
                // here.
                tb_Variaveis.Rows.Add("#INICIOCARTA#", "", "Início do texto para a carta sem boleto");
                tb_Variaveis.Rows.Add("#FIMCARTA#", "", "Final do texto para a carta sem boleto");
                tb_Variaveis.Rows.Add("#INICIOBOLETO#", "", "Início do texto para a carta com boleto");
                tb_Variaveis.Rows.Add("#FIMBOLETO#", "", "Final do texto para a carta com boleto");
                break;
            // Three rows. The case label and its note share one line; there is no braces comment
            // above the case as in most other cases.
            case 1014: //* Extrato Locador
                tb_Variaveis.Rows.Add("<% Codigo_Locador %>", "Codigo do Locador", "Código do locador");
                tb_Variaveis.Rows.Add("<% Nome_Locador %>", "Nome do Locador", "Nome do locador");
                tb_Variaveis.Rows.Add("<% Periodo_Extrato %>", "05/12/2015", "Ano base");

                break;
            // Three rows, with the same two owner tokens as case 1014 and a base-year token.
            case 1017: //* Informe de rend. Locadores e Fiadores
                tb_Variaveis.Rows.Add("<% Codigo_Locador %>", "Codigo do Locador", "Código do Locador");
                tb_Variaveis.Rows.Add("<% Nome_Locador %>", "Nome do Locador", "Nome do Locador");
                tb_Variaveis.Rows.Add("<% Ano_Base %>", "Ano base", "Ano base");
                break;
            // Seven rows for a certificate expiry alert. Like case 1003, it starts with an alert
            // image token that has an empty sample.
            case 1018:
                tb_Variaveis.Rows.Add("<% Imagem_Alerta %>", "", "Imagem alerta");
                tb_Variaveis.Rows.Add("<% Descricao_Alerta %>", "Alerta do vencimento do certificado digital", "Alerta do vencimento do certificado digital");
                tb_Variaveis.Rows.Add("<% Nome_Certif_Dig %>", "Telmerix Informática", "Nome do certificado digital");
                tb_Variaveis.Rows.Add("<% Nro_Inscricao %>", "000.000.000-00", "Número de inscrição");
                tb_Variaveis.Rows.Add("<% Vencimento %>", "31/12/2018", "Vencimento");
                tb_Variaveis.Rows.Add("<% Mensagem %>", "MensagemTeste", "Mensagem");
                tb_Variaveis.Rows.Add("<% Usuario %>", "UsuarioTeste", "Usuário");
                break;
            // The same four block and unit markers as case 1008, but here their sample values are
            // non-empty text instead of empty strings.
            case 1021:
                //{Envio de extrato e reconciliação ao condômino}
                tb_Variaveis.Rows.Add("<% Condominio %>", "9999", "Código do condomínio");
                tb_Variaveis.Rows.Add("<% NomeCondominio %>", "Nome do Condomínio", "Nome do condomínio");
                tb_Variaveis.Rows.Add("<% Bloco %>", "A", "Código do bloco");
                tb_Variaveis.Rows.Add("<% Unidade %>", "000A18", "Código da unidade");
                tb_Variaveis.Rows.Add("<% Mes %>", "10", "Mês");
                tb_Variaveis.Rows.Add("<% MesExtenso %>", "Outubro", "Descrição do mês");
                tb_Variaveis.Rows.Add("<% Ano %>", "2016", "Ano");
                tb_Variaveis.Rows.Add("<% Cliente %>", "NomeCliente", "Nome do cliente");
                tb_Variaveis.Rows.Add("<% CargoCliente %>", "Síndico(a)", "Nome do cargo do cliente");
                tb_Variaveis.Rows.Add("<% Link %>", "http://localhost/GoControleDocumentos/PastaDigitalEnvio.aspx?&idPrestacaoEnvio=11111", "Link");
                tb_Variaveis.Rows.Add("<% #InicioBlocos# %>", "Início dos dados dos blocos", "Início dos dados dos blocos");
                tb_Variaveis.Rows.Add("<% #FimBlocos# %>", "Fim dos dados dos blocos", "Fim dos dados dos blocos");
                tb_Variaveis.Rows.Add("<% #InicioUnidades# %>", "Início dos dados das unidades", "Início dos dados das unidades");
                tb_Variaveis.Rows.Add("<% #FimUnidades# %>", "Fim dos dados das unidades", "Fim dos dados das unidades");
                break;
            // Eleven rows. <% Link_Doc %> sits between the <% #INICIO_LINKS# %> and <% #FIM_LINKS#
            // %> markers, forming a block of document links.
            case 1030: //* Alerta cadastrado de nota fiscal
                tb_Variaveis.Rows.Add("<% ID %>", "ID de controle", "ID de controle");
                tb_Variaveis.Rows.Add("<% Nome_Fornecedor %>", "Nome do Fornecedor", "Nome do Fornecedor");
                tb_Variaveis.Rows.Add("<% Contato_Fornecedor %>", "Contato do Fornecedor", "Contato do Fornecedor");
                tb_Variaveis.Rows.Add("<% Numero_NF %>", "Número da nota fiscal", "Número da nota fiscal");
                tb_Variaveis.Rows.Add("<% Emissao_NF %>", "Emissão da nota fiscal", "Emissão da nota fiscal");
                tb_Variaveis.Rows.Add("<% Valor_Pagamento %>", "Valor do pagamento", "Valor do pagamento");
                tb_Variaveis.Rows.Add("<% Motivo_Justificativa %>", "Motivo e Justificativa", "Motivo e Justificativa");
                tb_Variaveis.Rows.Add("<% Assunto %>", "Assunto", "Assunto");
                tb_Variaveis.Rows.Add("<% #INICIO_LINKS# %>", "Inicio do link", "Inicio dos Links de documentos");
                tb_Variaveis.Rows.Add("<% Link_Doc %>", "Link", "Link dos documentos");
                tb_Variaveis.Rows.Add("<% #FIM_LINKS# %>", "fim do link", "Fim dos Links de documentos");

                break;
            // Seven rows of contract and supplier tokens.
            case 1031: //* Alerta de Nota Fiscal vencida
                tb_Variaveis.Rows.Add("<% Nome_Condominio %>", "Nome do Condomínio", "Nome do Condominio");
                tb_Variaveis.Rows.Add("<% Inscricao_Condominio %>", "Número de Inscrição do Condomínio", "Número de Inscrição do Condomínio");
                tb_Variaveis.Rows.Add("<% Descricao_Contrato %>", "Descrição do Contrato", "Descrição do Contrato");
                tb_Variaveis.Rows.Add("<% Valor_Contrato %>", "Valor do Contrato", "Valor do Contrato");
                tb_Variaveis.Rows.Add("<% Vencimento %>", "31/12/2018", "Vencimento do Contrato");
                tb_Variaveis.Rows.Add("<% Nome_Fornecedor %>", "Nome do Fornecedor", "Nome do Fornecedor");
                tb_Variaveis.Rows.Add("<% Inscricao_Fornecedor %>", "Número de Inscrição do Fornecedor", "Número de Inscrição do Fornecedor");
                break;
            // Eight rows of employee communication tokens.
            case 1033:
                //* Envio de comunicados ao Empregado
                tb_Variaveis.Rows.Add("<% Empresa %>", "Nome da Empresa", "Nome da Empresa");
                tb_Variaveis.Rows.Add("<% Funcionario %>", "Nome do Funcionário", "Nome do Funcionário");
                tb_Variaveis.Rows.Add("<% Competencia %>", "11/2015", "Competência");
                tb_Variaveis.Rows.Add("<% Data_Emissao %>", "05/12/2015", "Data da Emissão");
                tb_Variaveis.Rows.Add("<% Data_Evento %>", "05/12/2015", "Data do Evento");
                tb_Variaveis.Rows.Add("<% Dias %>", "10", "Dias do Evento");
                tb_Variaveis.Rows.Add("<% Titulo %>", "Aviso Importante", "Aviso Importante");
                tb_Variaveis.Rows.Add("<% Discriminacao %>", "Conduta do funcionário", "Discriminação");
                break;
            // Five rows: company, employee, notice date and the two bounds of the acquisition
            // period.
            case 1036:
                //* Envio de Comun. da Sessão Pessoal: Informes
                tb_Variaveis.Rows.Add("<% Empresa %>", "Nome da Empresa", "Nome da Empresa");
                tb_Variaveis.Rows.Add("<% Funcionario %>", "Nome do Funcionário", "Nome do Funcionário");
                tb_Variaveis.Rows.Add("<% DataAviso %>", "05/01/2020", "Data de Aviso");
                tb_Variaveis.Rows.Add("<% Per_Aquisitivo_Ini %>", "01/01/2020", "Período Aquisitivo Inicial");
                tb_Variaveis.Rows.Add("<% Per_Aquisitivo_Fin %>", "30/01/2021", "Período Aquisitivo Final");
                break;
            // Seven rows. These are case 1036's tokens without the notice date, plus the payment
            // date and the two bounds of the leave period.
            case 1037:
                //* Envio de Comun. da Sessão Pessoal: Planej. de Férias
                tb_Variaveis.Rows.Add("<% Empresa %>", "Nome da Empresa", "Nome da Empresa");
                tb_Variaveis.Rows.Add("<% Funcionario %>", "Nome do Funcionário", "Nome do Funcionário");
                tb_Variaveis.Rows.Add("<% Data_Pagto %>", "01/01/2020", "Data de Pagamento");
                tb_Variaveis.Rows.Add("<% Per_Aquisitivo_Ini %>", "01/01/2020", "Período Aquisitivo Inicial");
                tb_Variaveis.Rows.Add("<% Per_Aquisitivo_Fin %>", "30/01/2021", "Período Aquisitivo Final");
                tb_Variaveis.Rows.Add("<% Per_Gozo_Ini %>", "01/01/2020", "Período de Gozo Inicial");
                tb_Variaveis.Rows.Add("<% Per_Gozo_Fin %>", "20/01/2020", "Período de Gozo Final");
                break;
            // Six rows for a letter. The code and name tokens are generic: their samples cover any
            // of the three party roles.
            case 1038:
                //* Carta Reajuste de Contrato de Locação (Padrão)
                tb_Variaveis.Rows.Add("<% Codigo %>", "Código do Locador / Locatário / Fiador", "Código do Locador / Locatário / Fiador");
                tb_Variaveis.Rows.Add("<% Nome %>", "Nome do Locador / Locatário / Fiador", "Nome do Locador / Locatário / Fiador");
                tb_Variaveis.Rows.Add("<% DataCarta %>", "01/01/2020", "Data da carta");
                tb_Variaveis.Rows.Add("<% Referencia %>", "Referência", "Referência");
                tb_Variaveis.Rows.Add("<% DataReajuste %>", "01/01/2020", "Data de Reajuste");
                tb_Variaveis.Rows.Add("<% EnderecoImovel %>", "Endereço do Imóvel", "Endereço do Imóvel");
                break;
            // Twelve rows for an assembly letter, each with a code token paired with a name token
            // for the block and for the unit.
            case 1039:
                //* Carta de Convocação de Assembleia
                tb_Variaveis.Rows.Add("<% Condominio %>", "9999", "Código do Condominio");
                tb_Variaveis.Rows.Add("<% NomeCondominio %>", "Nome do Condomínio", "Nome do Condomínio");
                tb_Variaveis.Rows.Add("<% Bloco %>", "A", "Bloco");
                tb_Variaveis.Rows.Add("<% NomeBloco %>", "Nome do Bloco", "Nome do Bloco");
                tb_Variaveis.Rows.Add("<% Unidade %>", "000A18", "Unidade");
                tb_Variaveis.Rows.Add("<% NomeUnidade %>", "Nome da Unidade", "Nome da Unidade");
                tb_Variaveis.Rows.Add("<% DataCarta %>", "01/01/2020", "Data da Carta");
                tb_Variaveis.Rows.Add("<% Referencia %>", "Referência", "Referência");
                tb_Variaveis.Rows.Add("<% PrazoAssemb %>", "Convocação assembleia", "Convocação assembleia");
                tb_Variaveis.Rows.Add("<% SegundaChamada %>", "Segunda Chamada", "Segunda Chamada");
                tb_Variaveis.Rows.Add("<% QuorumPrimeira %>", "Quorum primeira", "Quorum primeira");
                tb_Variaveis.Rows.Add("<% QuorumSegunda %>", "Quorum segunda", "Quorum segunda");
                break;
            // Twenty-four rows, ending with the same link block markers as case 1030. Tokens such
            // as <% Nome_condominio %> are spelled differently from <% NomeCondominio %> in other
            // cases, so each template must use the spelling of its own process.
            case 1042: //* Alerta de Nota Fiscal cadastrada
                tb_Variaveis.Rows.Add("<% ID %>", "ID de controle", "ID de controle");
                tb_Variaveis.Rows.Add("<% Nome_Administradora %>", "Nome da Administradora", "Nome da Administradora");
                tb_Variaveis.Rows.Add("<% Contato_Administradora %>", "Contato da Administradora", "Contato da Administradora");
                tb_Variaveis.Rows.Add("<% Cnpj_Administradora %>", "00.000.000/0000-00", "Cnpj da Administradora");
                tb_Variaveis.Rows.Add("<% Condominio %>", "9999", "Código do condomínio");
                tb_Variaveis.Rows.Add("<% Nome_condominio %>", "Nome do condomínio", "Nome no condomínio");
                tb_Variaveis.Rows.Add("<% Cnpj_condominio %>", "00.000.000/0000-00", "Cnpj no condomínio");
                tb_Variaveis.Rows.Add("<% Endereco_condominio %>", "Endereço do condomínio", "Endereço do condomínio");
                tb_Variaveis.Rows.Add("<% Complemento_condominio %>", "Complemento do condomínio", "Complemento do condomínio");
                tb_Variaveis.Rows.Add("<% Bloco %>", "0", "Bloco");
                tb_Variaveis.Rows.Add("<% Nome_bloco %>", "Nome do bloco", "Nome do bloco");
                tb_Variaveis.Rows.Add("<% Unidade %>", "000011", "Unidade");
                tb_Variaveis.Rows.Add("<% Nome_unidade %>", "Nome da unidade", "Nome da unidade");
                tb_Variaveis.Rows.Add("<% Cpf_cnpj_unidade %>", "000.000.000-00", "Número de inscrição da unidade");
                tb_Variaveis.Rows.Add("<% Endereco_unidade %>", "Endereço da unidade", "Endereço da unidade");
                tb_Variaveis.Rows.Add("<% Complemento_unidade %>", "Complemento da unidade", "Complemento da unidade");
                tb_Variaveis.Rows.Add("<% Recibo %>", "1234", "Número do Recibo");
                tb_Variaveis.Rows.Add("<% Imovel %>", "123456", "Imóvel");
                tb_Variaveis.Rows.Add("<% Valor_Pagamento %>", "123,45", "Valor do pagamento");
                tb_Variaveis.Rows.Add("<% Motivo_Justificativa %>", "Motivo e Justificativa", "Motivo e Justificativa");
                tb_Variaveis.Rows.Add("<% Assunto %>", "Assunto", "Assunto");
                tb_Variaveis.Rows.Add("<% #INICIO_LINKS# %>", "Inicio do link", "Inicio dos Links de documentos");
                tb_Variaveis.Rows.Add("<% Link_Doc %>", "Link", "Link dos documentos");
                tb_Variaveis.Rows.Add("<% #FIM_LINKS# %>", "fim do link", "Fim dos Links de documentos");

                break;
            // Eight rows; the first six are the same condominium, block and unit tokens as case
            // 1039.
            case 1043:
                //* Protocolo de RGI
                tb_Variaveis.Rows.Add("<% Condominio %>", "9999", "Código do Condomínio");
                tb_Variaveis.Rows.Add("<% NomeCondominio %>", "Nome do Condomínio", "Nome do Condomínio");
                tb_Variaveis.Rows.Add("<% Bloco %>", "A", "Bloco");
                tb_Variaveis.Rows.Add("<% NomeBloco %>", "Nome do Bloco", "Nome do Bloco");
                tb_Variaveis.Rows.Add("<% Unidade %>", "000A18", "Unidade");
                tb_Variaveis.Rows.Add("<% NomeUnidade %>", "Nome da Unidade", "Nome da Unidade");
                tb_Variaveis.Rows.Add("<% DataProcesso %>", "01/01/2020", "Data do Processo");
                tb_Variaveis.Rows.Add("<% AnoBase %>", "2020", "Ano Base");
                break;
            // Five rows; the first four repeat case 1038's tokens, and a contract code replaces
            // the adjustment date and address.
            case 1044:
                //* Processo de Rescisão
                tb_Variaveis.Rows.Add("<% Codigo %>", "Código do Locatário / Fiador / Locador", "Código do Locatário / Fiador / Locador");
                tb_Variaveis.Rows.Add("<% Nome %>", "Nome do Locatário / Fiador / Locador", "Nome do Locatário / Fiador / Locador");
                tb_Variaveis.Rows.Add("<% DataCarta %>", "01/01/2020", "Data da Carta");
                tb_Variaveis.Rows.Add("<% Referencia %>", "Referência", "Referência");
                tb_Variaveis.Rows.Add("<% CodigoContrato %>", "999999", "Código do Contrato");
                break;
            // Sixteen rows: the same tokens and samples as case 1001, except that <%
            // LinhaDigitavel_SemPontuacao %> is absent.
            case 1048:
                //{Envio Boleto Bancário Row}
                tb_Variaveis.Rows.Add("<% Codigo %>", "9999", "Código do condomínio");
                tb_Variaveis.Rows.Add("<% Recibo %>", "12345678", "Número do boleto bancário");
                tb_Variaveis.Rows.Add("<% Vencimento %>", "31/12/2013", "Vencimento");
                tb_Variaveis.Rows.Add("<% Cliente %>", "NomeCliente", "Nome do cliente");
                tb_Variaveis.Rows.Add("<% Sistema %>", "Administração", "Sistema");
                tb_Variaveis.Rows.Add("<% LinhaDigitavel %>", "99991.75009 06446.736230 80935.840001 9 59050000172347", "Número da linha digitável");
                tb_Variaveis.Rows.Add("<% NomeCondominio %>", "Nome do Condomínio", "Nome do condomínio");
                tb_Variaveis.Rows.Add("<% Bloco %>", "A", "Código do bloco");
                tb_Variaveis.Rows.Add("<% Unidade %>", "000A18", "Código da unidade");
                tb_Variaveis.Rows.Add("<% Gerente %>", "Gerente", "Gerente");
                tb_Variaveis.Rows.Add("<% Valor %>", "valor", "Valor");
                tb_Variaveis.Rows.Add("<% Imovel_Logradouro %>", "Logradouro do Imóvel", "Logradouro do imóvel");
                tb_Variaveis.Rows.Add("<% Imovel_Endereco %>", "Endereço do Imóvel", "Endereço do imóvel");
                tb_Variaveis.Rows.Add("<% Imovel_Numero %>", "Número do endereço do imóvel", "Número do endereço do imóvel");
                tb_Variaveis.Rows.Add("<% Imovel_Complemento %>", "Complemento do endereço do imóvel", "Complemento do endereço do imóvel");
                tb_Variaveis.Rows.Add("<% mensagem_condominio %>", "Acesse <a href='http://www.administradora.example' target='_blank'><b><font color=black>aqui</font></b></a>.", "Mensagem condomínio");
                break;
            // Ten rows, the same as the first ten of case 1013 with different block and unit
            // samples, and without that case's four bare markers.
            case 1051:
                //* Aviso de Pagto de Condomínio – e-mail Financeira
                tb_Variaveis.Rows.Add("<% Condominio %>", "9999", "Código do condomínio");
                tb_Variaveis.Rows.Add("<% NomeCondominio %>", "Nome do Condomínio", "Nome do condomínio");
                tb_Variaveis.Rows.Add("<% Bloco %>", "B", "Código do bloco");
                tb_Variaveis.Rows.Add("<% Unidade %>", "000B02", "Código da unidade");
                tb_Variaveis.Rows.Add("<% Cliente %>", "NomeCliente", "Nome do cliente");
                tb_Variaveis.Rows.Add("<% Sistema %>", "Administração de Condomínios", "Sistema");
                tb_Variaveis.Rows.Add("<% Recibo %>", "12345678", "Número do boleto bancário");
                tb_Variaveis.Rows.Add("<% Vencimento %>", "01/01/2020", "Vencimento");
                tb_Variaveis.Rows.Add("<% LinhaDigitavel %>", "00000.00000 00000.000000 00000.000000 0 00000000000000", "Número da linha digitável");
                tb_Variaveis.Rows.Add("<% LinhaDigitavel_SemPontuacao %>", "00000000000000000000000000000000000000000000000", "Linha digitável - Sem Pontuação");
                break;
            // Cases 10 through 16 each add the same twelve rows: case 1048's list without the four
            // Imovel_* address tokens. They are independent copies, so editing one does not change
            // the others.
            case 10:
                //{Envio Boleto Bancário Row}
                tb_Variaveis.Rows.Add("<% Codigo %>", "9999", "Código do condomínio");
                tb_Variaveis.Rows.Add("<% Recibo %>", "12345678", "Número do boleto bancário");
                tb_Variaveis.Rows.Add("<% Vencimento %>", "31/12/2013", "Vencimento");
                tb_Variaveis.Rows.Add("<% Cliente %>", "NomeCliente", "Nome do cliente");
                tb_Variaveis.Rows.Add("<% Sistema %>", "Administração", "Sistema");
                tb_Variaveis.Rows.Add("<% LinhaDigitavel %>", "99991.75009 06446.736230 80935.840001 9 59050000172347", "Número da linha digitável");
                tb_Variaveis.Rows.Add("<% NomeCondominio %>", "Nome do Condomínio", "Nome do condomínio");
                tb_Variaveis.Rows.Add("<% Bloco %>", "A", "Código do bloco");
                tb_Variaveis.Rows.Add("<% Unidade %>", "000A18", "Código da unidade");
                tb_Variaveis.Rows.Add("<% Gerente %>", "Gerente", "Gerente");
                tb_Variaveis.Rows.Add("<% Valor %>", "valor", "Valor");
                tb_Variaveis.Rows.Add("<% mensagem_condominio %>", "Acesse <a href='http://www.administradora.example' target='_blank'><b><font color=black>aqui</font></b></a>.", "Mensagem condomínio");
                break;
            case 11:
                //{Envio Boleto Bancário Row}
                tb_Variaveis.Rows.Add("<% Codigo %>", "9999", "Código do condomínio");
                tb_Variaveis.Rows.Add("<% Recibo %>", "12345678", "Número do boleto bancário");
                tb_Variaveis.Rows.Add("<% Vencimento %>", "31/12/2013", "Vencimento");
                tb_Variaveis.Rows.Add("<% Cliente %>", "NomeCliente", "Nome do cliente");
                tb_Variaveis.Rows.Add("<% Sistema %>", "Administração", "Sistema");
                tb_Variaveis.Rows.Add("<% LinhaDigitavel %>", "99991.75009 06446.736230 80935.840001 9 59050000172347", "Número da linha digitável");
                tb_Variaveis.Rows.Add("<% NomeCondominio %>", "Nome do Condomínio", "Nome do condomínio");
                tb_Variaveis.Rows.Add("<% Bloco %>", "A", "Código do bloco");
                tb_Variaveis.Rows.Add("<% Unidade %>", "000A18", "Código da unidade");
                tb_Variaveis.Rows.Add("<% Gerente %>", "Gerente", "Gerente");
                tb_Variaveis.Rows.Add("<% Valor %>", "valor", "Valor");
                tb_Variaveis.Rows.Add("<% mensagem_condominio %>", "Acesse <a href='http://www.administradora.example' target='_blank'><b><font color=black>aqui</font></b></a>.", "Mensagem condomínio");
                break;
            case 12:
                //{Envio Boleto Bancário Row}
                tb_Variaveis.Rows.Add("<% Codigo %>", "9999", "Código do condomínio");
                tb_Variaveis.Rows.Add("<% Recibo %>", "12345678", "Número do boleto bancário");
                tb_Variaveis.Rows.Add("<% Vencimento %>", "31/12/2013", "Vencimento");
                tb_Variaveis.Rows.Add("<% Cliente %>", "NomeCliente", "Nome do cliente");
                tb_Variaveis.Rows.Add("<% Sistema %>", "Administração", "Sistema");
                tb_Variaveis.Rows.Add("<% LinhaDigitavel %>", "99991.75009 06446.736230 80935.840001 9 59050000172347", "Número da linha digitável");
                tb_Variaveis.Rows.Add("<% NomeCondominio %>", "Nome do Condomínio", "Nome do condomínio");
                tb_Variaveis.Rows.Add("<% Bloco %>", "A", "Código do bloco");
                tb_Variaveis.Rows.Add("<% Unidade %>", "000A18", "Código da unidade");
                tb_Variaveis.Rows.Add("<% Gerente %>", "Gerente", "Gerente");
                tb_Variaveis.Rows.Add("<% Valor %>", "valor", "Valor");
                tb_Variaveis.Rows.Add("<% mensagem_condominio %>", "Acesse <a href='http://www.administradora.example' target='_blank'><b><font color=black>aqui</font></b></a>.", "Mensagem condomínio");
                break;
            case 13:
                //{Envio Boleto Bancário Row}
                tb_Variaveis.Rows.Add("<% Codigo %>", "9999", "Código do condomínio");
                tb_Variaveis.Rows.Add("<% Recibo %>", "12345678", "Número do boleto bancário");
                tb_Variaveis.Rows.Add("<% Vencimento %>", "31/12/2013", "Vencimento");
                tb_Variaveis.Rows.Add("<% Cliente %>", "NomeCliente", "Nome do cliente");
                tb_Variaveis.Rows.Add("<% Sistema %>", "Administração", "Sistema");
                tb_Variaveis.Rows.Add("<% LinhaDigitavel %>", "99991.75009 06446.736230 80935.840001 9 59050000172347", "Número da linha digitável");
                tb_Variaveis.Rows.Add("<% NomeCondominio %>", "Nome do Condomínio", "Nome do condomínio");
                tb_Variaveis.Rows.Add("<% Bloco %>", "A", "Código do bloco");
                tb_Variaveis.Rows.Add("<% Unidade %>", "000A18", "Código da unidade");
                tb_Variaveis.Rows.Add("<% Gerente %>", "Gerente", "Gerente");
                tb_Variaveis.Rows.Add("<% Valor %>", "valor", "Valor");
                tb_Variaveis.Rows.Add("<% mensagem_condominio %>", "Acesse <a href='http://www.administradora.example' target='_blank'><b><font color=black>aqui</font></b></a>.", "Mensagem condomínio");
                break;
            case 14:
                //{Envio Boleto Bancário Row}
                tb_Variaveis.Rows.Add("<% Codigo %>", "9999", "Código do condomínio");
                tb_Variaveis.Rows.Add("<% Recibo %>", "12345678", "Número do boleto bancário");
                tb_Variaveis.Rows.Add("<% Vencimento %>", "31/12/2013", "Vencimento");
                tb_Variaveis.Rows.Add("<% Cliente %>", "NomeCliente", "Nome do cliente");
                tb_Variaveis.Rows.Add("<% Sistema %>", "Administração", "Sistema");
                tb_Variaveis.Rows.Add("<% LinhaDigitavel %>", "99991.75009 06446.736230 80935.840001 9 59050000172347", "Número da linha digitável");
                tb_Variaveis.Rows.Add("<% NomeCondominio %>", "Nome do Condomínio", "Nome do condomínio");
                tb_Variaveis.Rows.Add("<% Bloco %>", "A", "Código do bloco");
                tb_Variaveis.Rows.Add("<% Unidade %>", "000A18", "Código da unidade");
                tb_Variaveis.Rows.Add("<% Gerente %>", "Gerente", "Gerente");
                tb_Variaveis.Rows.Add("<% Valor %>", "valor", "Valor");
                tb_Variaveis.Rows.Add("<% mensagem_condominio %>", "Acesse <a href='http://www.administradora.example' target='_blank'><b><font color=black>aqui</font></b></a>.", "Mensagem condomínio");
                break;
            case 15:
                //{Envio Boleto Bancário Row}
                tb_Variaveis.Rows.Add("<% Codigo %>", "9999", "Código do condomínio");
                tb_Variaveis.Rows.Add("<% Recibo %>", "12345678", "Número do boleto bancário");
                tb_Variaveis.Rows.Add("<% Vencimento %>", "31/12/2013", "Vencimento");
                tb_Variaveis.Rows.Add("<% Cliente %>", "NomeCliente", "Nome do cliente");
                tb_Variaveis.Rows.Add("<% Sistema %>", "Administração", "Sistema");
                tb_Variaveis.Rows.Add("<% LinhaDigitavel %>", "99991.75009 06446.736230 80935.840001 9 59050000172347", "Número da linha digitável");
                tb_Variaveis.Rows.Add("<% NomeCondominio %>", "Nome do Condomínio", "Nome do condomínio");
                tb_Variaveis.Rows.Add("<% Bloco %>", "A", "Código do bloco");
                tb_Variaveis.Rows.Add("<% Unidade %>", "000A18", "Código da unidade");
                tb_Variaveis.Rows.Add("<% Gerente %>", "Gerente", "Gerente");
                tb_Variaveis.Rows.Add("<% Valor %>", "valor", "Valor");
                tb_Variaveis.Rows.Add("<% mensagem_condominio %>", "Acesse <a href='http://www.administradora.example' target='_blank'><b><font color=black>aqui</font></b></a>.", "Mensagem condomínio");
                break;
            case 16:
                //{Envio Boleto Bancário Row}
                tb_Variaveis.Rows.Add("<% Codigo %>", "9999", "Código do condomínio");
                tb_Variaveis.Rows.Add("<% Recibo %>", "12345678", "Número do boleto bancário");
                tb_Variaveis.Rows.Add("<% Vencimento %>", "31/12/2013", "Vencimento");
                tb_Variaveis.Rows.Add("<% Cliente %>", "NomeCliente", "Nome do cliente");
                tb_Variaveis.Rows.Add("<% Sistema %>", "Administração", "Sistema");
                tb_Variaveis.Rows.Add("<% LinhaDigitavel %>", "99991.75009 06446.736230 80935.840001 9 59050000172347", "Número da linha digitável");
                tb_Variaveis.Rows.Add("<% NomeCondominio %>", "Nome do Condomínio", "Nome do condomínio");
                tb_Variaveis.Rows.Add("<% Bloco %>", "A", "Código do bloco");
                tb_Variaveis.Rows.Add("<% Unidade %>", "000A18", "Código da unidade");
                tb_Variaveis.Rows.Add("<% Gerente %>", "Gerente", "Gerente");
                tb_Variaveis.Rows.Add("<% Valor %>", "valor", "Valor");
                tb_Variaveis.Rows.Add("<% mensagem_condominio %>", "Acesse <a href='http://www.administradora.example' target='_blank'><b><font color=black>aqui</font></b></a>.", "Mensagem condomínio");
                break;
            // This is the only case that clears mostrarImagemAlerta, so its table has 2 case rows
            // + 11 shared rows + 1 final logo row = 14 rows.
            case 4000: //Emails administração de condomínios sem Boleto (Cobrança Judicial)
                mostrarImagemAlerta = false;
                tb_Variaveis.Rows.Add("<% Assunto %>", "Assunto do E-mail", "Assunto do E-mail");
                tb_Variaveis.Rows.Add("<% Mensagem %>", "Mensagem do E-mail", "Mensagem do E-mail");
                break;
        }

        // The shared licensee rows follow for every process number, including unknown ones.
        // RetornaLogo with 'A' returns the same tag whatever processo is.
        tb_Variaveis.Rows.Add("<% LOGO_ADM %>", RetornaLogo('A', processo), "Logo da Administradora");
        tb_Variaveis.Rows.Add("<% LICENCIADO_NOME %>", "Administradora Modelo", "Nome da Administradora");
        tb_Variaveis.Rows.Add("<% LICENCIADO_CEP %>", "00000-000", "Cep");
        tb_Variaveis.Rows.Add("<% LICENCIADO_ENDERECO %>", "Rua Exemplo, n° 100, 1° andar", "Endereço");
        tb_Variaveis.Rows.Add("<% LICENCIADO_BAIRRO %>", "Centro", "Bairro");
        tb_Variaveis.Rows.Add("<% LICENCIADO_CIDADE %>", "São Paulo", "Cidade");
        tb_Variaveis.Rows.Add("<% LICENCIADO_ESTADO %>", "SP", "Estado");
        tb_Variaveis.Rows.Add("<% LICENCIADO_INSCRICAO %>", "11.111.111/0001-11", "Número de Inscrição");
        tb_Variaveis.Rows.Add("<% LICENCIADO_EMAIL %>", "administradora@administradoramodelo.com.br", "Email");
        tb_Variaveis.Rows.Add("<% LICENCIADO_HOMEPAGE %>", "wwww.administradoramodelo.com.br", "Homepage");
        tb_Variaveis.Rows.Add("<% LICENCIADO_TELEFONE %>", "11 0000-0000", "Telefone");

        // These nine rows are added for every process except 4000. EMPRESA_LOGO is the only call
        // that depends on processo, through RetornaLogo's process groups. Its sample is empty for
        // numbers outside those groups, such as 7 or 3000.
        if (mostrarImagemAlerta == true)
        {
            tb_Variaveis.Rows.Add("<% LOGO_PADRAO %>", RetornaLogo('P', processo), "Logo Padrão");
            tb_Variaveis.Rows.Add("<% EMPRESA_LOGO %>", RetornaLogo('E', processo), "Logo da Empresa");
            tb_Variaveis.Rows.Add("<% EMPRESA_NOME %>", "Empresa Modelo", "Nome da Empresa");
            tb_Variaveis.Rows.Add("<% EMPRESA_CEP %>", "00000-000", "Cep");
            tb_Variaveis.Rows.Add("<% EMPRESA_ENDERECO %>", "Rua Exemplo, n° 100, 1° andar", "Endereço");
            tb_Variaveis.Rows.Add("<% EMPRESA_BAIRRO %>", "Centro", "Bairro");
            tb_Variaveis.Rows.Add("<% EMPRESA_CIDADE %>", "São Paulo", "Cidade");
            tb_Variaveis.Rows.Add("<% EMPRESA_ESTADO %>", "SP", "Estado");
            tb_Variaveis.Rows.Add("<% EMPRESA_INSCRICAO %>", "22.222.222/0001-22", "Número de Inscrição");
        }

        // This row is appended last for every process, so with case 4000 it directly follows the
        // licensee rows, and otherwise it follows the company rows.
        tb_Variaveis.Rows.Add("<% LOGO_TELMERIX %>", RetornaLogo('G', processo), "Logo da Telmerix");

        return tb_Variaveis;
    }

    /// <summary>
    /// Maps a one-letter kind to an HTML img tag sized 100 by 36. 'A', 'P' and 'G' return fixed
    /// tags whatever processo is. Any other letter (GetVariaveisProcesso passes only 'E') falls
    /// through to three process-number groups, and a number in none of them gets an empty string.
    /// </summary>
    private string RetornaLogo(char tp, Int32 processo)
    {
        string logo = string.Empty;
        if (tp == 'A')
        {
            logo = "<img src='https://i.imgur.com/tKx4W1J.png' width='100' height='36' alt='Telmerix'>";
        }
        else if (tp == 'P')
        {
            logo = "<img src='https://i.imgur.com/jtRscOI.png' width='100' height='36' alt='Telmerix'>";
        }
        else if (tp == 'G')
        {
            logo = "<img src='https://i.imgur.com/QupWQuh.png' width='100' height='36' alt='Telmerix'>";
        }
        else if (("'1004','1010','1011','1033','1036','1037'".Contains("'" + processo.ToString() + "'")))
        {
            //*** Processos de Pessoal
            logo = "<img src='https://i.imgur.com/cJzEtPA.png' width='100' height='36' alt='Telmerix'>";
        }
        else if (("'1001','1003','1008','1013','1021','1030','1039','1043','1048'".Contains("'" + processo.ToString() + "'")))
        {
            //*** Processos de Condomínio
            logo = "<img src='https://i.imgur.com/ogsl8Is.png' width='100' height='36' alt='Telmerix'>";
        }
        else if (("'1014','1017','1031','1038','1042'".Contains("'" + processo.ToString() + "'")))
        {
            //*** Processos de Locação
            logo = "<img src='https://i.imgur.com/bB2HNpV.png' width='100' height='36' alt='Telmerix'>";
        }
        // Returns string.Empty, never null, when no branch matched, so the caller always stores a
        // string in the Valor column.
        return logo;
    }
    #endregion

    #region "Processos sem Modelos de Email"
    /// <summary>
    /// Processos sem Modelos de Email.
    /// </summary> 
    public DataTable Listar_Processos_Sem_Modelos_Email()
    {
        // Calls the listing procedure with no parameters; the zero-length array makes AddRange add
        // nothing. Cleanup and exception handling follow the same pattern as the other searches.
        var tb_Lista = new DataTable();
        var conexao = new csDALTelmerix();
        var cmd = conexao.Cria_Comando("GLBSP_MODELO_EMAIL_SEM_PROCESSO_LISTA");
        cmd.CommandType = CommandType.StoredProcedure;
        var parametros = new DbParameter[0];
        cmd.Parameters.AddRange(parametros);
        try
        {
            // tb_Lista is passed by reference, so the table returned is whatever the data layer
            // leaves in that variable after the call.
            conexao.ExecuteQuery(ref cmd, ref tb_Lista);
            return tb_Lista;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
        finally
        {
            cmd.Dispose();
            conexao.FechaConexao();
            tb_Lista.Dispose();
        }
    }
    #endregion
}
