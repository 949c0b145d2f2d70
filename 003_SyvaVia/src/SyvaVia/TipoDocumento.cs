using System;
using System.Data;
using System.Data.Common;
using DALTelmerix;



namespace SyvaVia
{
    /// <summary>
    /// Rotina responsável pelos processos do Tipo de Documento
    /// </summary>
    public class TipoDocumento
    {
        public TipoDocumento()
        {
        }
        /// <summary>
        /// Returns the size column for one type, filtered by the current system code.
        /// </summary>
        public DataTable ListaTamanho(string id)
        {

            DataTable dtDados = new DataTable();
            DALTelmerix.csDALTelmerix clDados = new DALTelmerix.csDALTelmerix();
            DbCommand cmdFind = null;

            string s_sql = "select tamanho from glbTipoArquivo where id = @p_id and sistema = @p_sistema";
            cmdFind = clDados.Cria_Comando(s_sql);
            cmdFind.CommandType = CommandType.Text;
            DbParameter[] paramFind = new DbParameter[2];
            paramFind[0] = clDados.Cria_Parametro("@p_id", id);
            paramFind[1] = clDados.Cria_Parametro("@p_sistema", BaseUtility.GetCodigoSistema());
            // Allows the system code to be sent as a null value.
            paramFind[1].IsNullable = true;
            cmdFind.Parameters.AddRange(paramFind);

            try
            {
                clDados.ExecuteQuery(ref cmdFind, ref dtDados);
                return dtDados;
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
                dtDados.Dispose();
                clDados = null;
                
                cmdFind.Dispose();
            }
        }

        /// <summary>
        /// Rotina responsável por popular o Table Adapter a partir da tabela ???.
        /// </summary>
        /// <param name="codigoInicial">Código do Tipo de Documento Inicial selecionado</param>
        /// <param name="codigoFinal">Código do Tipo de Documento Final selecionado</param>
        /// <param name="descricao">Descrição do Tipo de Documento</param>
        /// <returns>Lista dos dados do Tipo de Documento conforme os parâmetros passados.</returns>
        public DataTable ListarTipoDocumento(int codigoInicial, int codigoFinal, string descricao)
        {
            try
            {
                //Fazendo uma pesquisa por Intervalo.
                return ListarTipoDocumento('F', codigoInicial, codigoFinal, descricao, BaseUtility.GetCodigoSistema(), true);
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
        /// Rotina responsável por popular o Table Adapter a partir da tabela ???.
        /// </summary>
        /// <param name="codigo">Código do Tipo de Documento selecionado</param>
        /// <returns>Lista dos dados do Tipo de Documento conforme os parâmetros passados.</returns>
        public DataTable ListarTipoDocumento(int codigo)
        {
            try
            {
                //Fazendo uma pesquisa por Código.
                return ListarTipoDocumento('C', codigo, codigo, null, null, true);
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
        /// Sistema GestãoBrasil - Ferramentas
        /// Fonte válido para versão: 3.7.0.1
        /// Módulo/Funcionalidade: Gestão Brasil/Tipo de Documento
        /// Procedure: GLBSP_TIPO_ARQUIVO_LISTA
        /// Documentação:
        /// Esta rotina efetua a seleção dos dados a serem exibidos no cadastro.
        /// Sendo que a seleção de dados será realizado de acordo com o tipo de pesquisa escolhido na tela:
        /// - Código: Código do Tipo de Documento será selecionado de acordo com o código passado como parâmetro;
        /// - Intervalo de Código: Código do Tipo de Documento será selecionado de acordo com o intervalo dos códigos passados como parâmetro;
        /// - Descrição: Código do Tipo de Documento será selecionado de acordo com a descrição passada como parâmetro. Será utilizado a instrução case insensitive
        /// ver no SQL Server Books OnLine para maiores informações.
        /// Exemplo: Like %@p_Descricao%
        /// - Consultar Default: Buscar na tabela Tipo de Documento (glbTipoArquivo) os tipos de documento que ainda não foram definidas que serão utilizados nos pedidos. 
        /// </summary>
        /// <param name="tipo_pesquisa">Tipo de pesquisa realizada;-indica o tipo de filtro que será aplicado na pesquisa
        /// filtrando-a por código, descrição ou default.Os valores válidos são: 'C', 'F' ou '*'</param>
        /// <param name="codigoInicial">Indica o código do documento a ser selecionado caso o tipo de pesquisa seja 'C' (Código) ou o código inicial caso o tipo de pesquisa seja 'F' (Intervalo de Código). Caso o tipo de pesquisa seja '*' (Default) ele será ignorado. Os valores válidos são: > 0.  Esse parâmetro pode ser nulo, nesse caso será considerado o menor valor para a coluna Código da tabela Tipo de Documento (glbTipoArquivo).</param>
        /// <param name="codigoFinal">Indica o código do documento do documento a ser selecionado caso o tipo de pesquisa seja 'F' (Intervalo de Código). Caso o tipo de pesquisa seja '*' (Default) ou 'C' ele será ignorado. Os valores válidos são: > 0.  Esse parâmetro pode ser nulo, nesse caso será considerado maior valor para a coluna Código da tabela Tipo de Documento (glbTipoArquivo).</param>
        /// <param name="descricao">Indica a descrição do documento a ser selecionado caso o tipo de pesquisa seja 'D' (Descrição). Caso o tipo de pesquisa seja '*' (Default) ele será ignorado. Esse parâmetro pode ser nulo, nesse caso será ignorado, mesmo sendo informado um tipo de pesquisa válido.</param>
        /// <param name="sistema">Indica o sistema do código do documento a ser selecionado. Os valores válidos são: > 0 ou null</param>
        /// <param name="listar_tipo_geral">Indica se deve retornar os documentos do sistamas (valor true) ou os documentos do sistemas + documentos dos sistemas gerais.</param>
        /// <returns>- Retorna a lista do Tipo de Documento conforme os parâmetros passados.</returns>
        public DataTable ListarTipoDocumento(char tipo_pesquisa, int codigoInicial, int codigoFinal, string descricao, int? sistema, bool listar_tipo_geral)
        {
            // Runs GLBSP_TIPO_ARQUIVO_LISTA. All six parameters accept null, and a null descricao
            // is sent as is.
            DataTable dtDados = new DataTable();

            csDALTelmerix clDados = new csDALTelmerix();
            DbCommand cmdFind = clDados.Cria_Comando("GLBSP_TIPO_ARQUIVO_LISTA");

            cmdFind.CommandType = CommandType.StoredProcedure;

            DbParameter[] paramFind = new DbParameter[6];
            paramFind[0] = clDados.Cria_Parametro("@p_Tipo_Pesquisa");
            paramFind[1] = clDados.Cria_Parametro("@p_CodigoInicial");
            paramFind[2] = clDados.Cria_Parametro("@p_CodigoFinal");
            paramFind[3] = clDados.Cria_Parametro("@p_Descricao");
            paramFind[4] = clDados.Cria_Parametro("@p_Sistema");
            paramFind[5] = clDados.Cria_Parametro("@p_Listar_Tipo_Geral");

            for (int iPos = 0; iPos < paramFind.Length; iPos++)
                paramFind[iPos].IsNullable = true;

            paramFind[0].Value = tipo_pesquisa;
            paramFind[1].Value = codigoInicial;
            paramFind[2].Value = codigoFinal;
            paramFind[3].Value = descricao;
            paramFind[4].Value = sistema;
            paramFind[5].Value = listar_tipo_geral;

            cmdFind.Parameters.AddRange(paramFind);

            try
            {
                clDados.ExecuteQuery(ref cmdFind, ref dtDados);
                return dtDados;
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
        /// Sistema GestãoBrasil - Ferramentas
        /// Fonte válido para versão: 3.7.0.1
        /// Módulo/Funcionalidade: Gestão Brasil/Tipo de Documento
        /// Procedure: GLBSP_TIPO_ARQUIVO_OPERACAO
        /// Documentação:
        /// Essa função insere, atualiza ou exclui as configurações de cadastro do Tipo de Documentos.
        /// Insert: Será criado um novo registro utilizando os dados passados pelos parâmetros.
        /// Update: Será atualizado todos os dados referente a esse registro usando como parâmetro o código do Tipo de Documento e a descrição do Tipo de Documento será validado apenas se usado LIKE
        /// Delete: Será deletado o registro do Tipo de Documento referente ao código passado como parâmetro.
        /// </summary>
        /// <param name="operacao">Indica o tipo de operação MVC (Insert, Update ou Delete) a ser executado.Os valores válidos são: 'I', 'U' ou 'D'</param> 
        /// <param name="codigo">Indica o código do tipo de documento que será atualizado caso a operação seja Update ou Delete. Esse parâmetro é ignorado caso seja uma operação Insert.</param>
        /// <param name="descricao">Indica a descrição do tipo de documento que será utilizada como filtro caso a operação seja Insert ou como condição de atualização caso seja Update. Esse parâmetro é ignorado caso seja uma operação Delete.</param>
        /// <param name="extensoes">Indica a extensão do tipo de documento que será utilizada como filtro caso a operação seja Insert ou como condição de atualização caso seja Update. Esse parâmetro é ignorado caso seja uma operação Delete.</param>
        /// <param name="tamanho">Indica o tamanho do tipo de documento que será utilizada como filtro caso a operação seja Insert ou como condição de atualização caso seja Update. Esse parâmetro é ignorado caso seja uma operação Delete.</param>
        /// <param name="sistema">Indica o tipo de sistema que será utilizado como filtro do documento. Os valores válidos são: > 0 ou null</param>
        /// <returns>- Retorna o código do Tipo de Documento para operação de Inserção (I). Caso seja uma operação de Atualização (U) ou Deleção (D), retornará 0 (zero)</returns>
        public int TipoDocumentoOperacao(char operacao, int? codigo, string descricao, string extensoes, int? tamanho, int? sistema)
        {
            DataTable dtDados = new DataTable();
            csDALTelmerix clDados = new csDALTelmerix();
            DbCommand cmdFind = clDados.Cria_Comando("GLBSP_TIPO_ARQUIVO_OPERACAO");
            cmdFind.CommandType = CommandType.StoredProcedure;

            DbParameter[] paramFind = new DbParameter[7];
            int iTipoDocumento = 0;

            paramFind[0] = clDados.Cria_Parametro("@P_Operacao");
            paramFind[1] = clDados.Cria_Parametro("@p_Codigo");
            paramFind[2] = clDados.Cria_Parametro("@P_Descricao");
            paramFind[3] = clDados.Cria_Parametro("@P_Extensoes");
            paramFind[4] = clDados.Cria_Parametro("@P_Tamanho");
            paramFind[5] = clDados.Cria_Parametro("@P_Sistema");
            paramFind[6] = clDados.Cria_Parametro("@p_Id_Novo");

            for (int iPos = 0; iPos < paramFind.Length; iPos++)
                paramFind[iPos].IsNullable = true;

            paramFind[0].Value = operacao;
            paramFind[1].Value = codigo;
            paramFind[2].Value = descricao;
            paramFind[3].Value = extensoes;
            paramFind[4].Value = tamanho;
            paramFind[5].Value = sistema;
            // Output parameter carrying the new id, read after execution.
            paramFind[6].Direction = ParameterDirection.Output;
            paramFind[6].DbType = DbType.Int32;

            cmdFind.Parameters.AddRange(paramFind);

            try
            {
                ParamLog[] paramLog = new ParamLog[1];
                int iSistema = BaseUtility.GetCodigoSistema();

                // Only systems 82, 85, 88, 89, 90 and 99 get a log entry. For any other code the
                // log array keeps a null element.
                if (iSistema == 82)
                    paramLog[0] = new ParamLog("glbTipoArquivo", "id = {0}", "*", "FOL@CadTipoArquivo", operacao, "1", "6");
                else if (iSistema == 85)
                    paramLog[0] = new ParamLog("glbTipoArquivo", "id = {0}", "*", "CND@CadTipoArquivo", operacao, "1", "6");
                else if (iSistema == 90)
                    paramLog[0] = new ParamLog("glbTipoArquivo", "id = {0}", "*", "IMV@CadTipoArquivo", operacao, "1", "6");
                else if (iSistema == 99)
                    paramLog[0] = new ParamLog("glbTipoArquivo", "id = {0}", "*", "INT@CadTipoArquivo", operacao, "1", "6");
                else if (iSistema == 88)
                    paramLog[0] = new ParamLog("glbTipoArquivo", "id = {0}", "*", "GER@CadTipoArquivo", operacao, "1", "6");
                else if (iSistema == 89)
                    paramLog[0] = new ParamLog("glbTipoArquivo", "id = {0}", "*", "NFS@CadTipoArquivo", operacao, "1", "6");

                clDados.ParamLog = paramLog;

                clDados.ExecuteNonQuery(ref cmdFind);
                // Stays 0 when the procedure returns no id, as in update and delete.
                if (!Convert.IsDBNull(paramFind[6].Value))
                    iTipoDocumento = Convert.ToInt32(paramFind[6].Value);

                return iTipoDocumento;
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
                paramFind = null;
                clDados = null;
                cmdFind = null;
            }
        }

        /// <summary>
        /// Função inserir Tipo de Documento
        /// </summary>
        /// <param name="codigo">código do tipo de documento a ser inserido.</param>
        /// <param name="descricao">Descrição do tipo de documento a ser inserido.</param>
        /// <param name="extensoes">Extensões do tipo de documento a ser inserido.</param>
        /// <param name="tamanho">Tamanho do tipo de documento a ser inserido.</param>
        /// <returns>- Retorna o código do Tipo de Documento inserido.</returns>
        public int TipoDocumento_Inserir(int? codigo, string descricao, string extensoes, int? tamanho)
        {
            try
            {
                // System is null, so the procedure receives no system value for this insert.
                return TipoDocumentoOperacao('I', codigo, descricao, extensoes, tamanho, null);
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
        /// Função alterar Tipo de Documento
        /// </summary>
        /// <param name="codigo">código do tipo de documento a ser alterado.</param>
        /// <param name="descricao">Descrição do tipo de documento a ser alterada.</param>
        /// <param name="extensoes">Extensões do tipo de documento a ser alterada.</param>
        /// <param name="tamanho">Tamanho do tipo de documento a ser alterado.</param>
        ///<returns>- Retorna o código do Tipo de Documento atualizado.</returns>
        public int TipoDocumento_Alterar(int codigo, string descricao, string extensoes, int? tamanho)
        {
            try
            {
                return TipoDocumentoOperacao('U', codigo, descricao, extensoes, tamanho, null);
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
        /// Função inserir Tipo de Documento
        /// </summary>
        /// <param name="codigo">código do tipo de documento a ser inserido.</param>
        /// <param name="descricao">Descrição do tipo de documento a ser inserido.</param>
        /// <param name="extensoes">Extensões do tipo de documento a ser inserido.</param>
        /// <param name="tamanho">Tamanho do tipo de documento a ser inserido.</param>
        /// <param name="sistema">Sistema do tipo de documento a ser inserido.</param>
        /// <returns>- Retorna o código do Tipo de Documento inserido.</returns>
        public int TipoDocumento_Inserir(int? codigo, string descricao, string extensoes, int? tamanho, int? sistema)
        {
            try
            {
                return TipoDocumentoOperacao('I', codigo, descricao, extensoes, tamanho, sistema);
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
        /// Função alterar Tipo de Documento
        /// </summary>
        /// <param name="codigo">código do tipo de documento a ser alterado.</param>
        /// <param name="descricao">Descrição do tipo de documento a ser alterada.</param>
        /// <param name="extensoes">Extensões do tipo de documento a ser alterada.</param>
        /// <param name="tamanho">Tamanho do tipo de documento a ser alterado.</param>
        /// <param name="sistema">Sistema do tipo de documento a ser alterado.</param>
        public void TipoDocumento_Alterar(int? codigo, string descricao, string extensoes, int? tamanho, int? sistema)
        {
            try
            {
                TipoDocumentoOperacao('U', codigo, descricao, extensoes, tamanho, sistema);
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
        /// Rotina responsável por efetuar a exclusão em ??? a partir de parâmetros passados.
        /// </summary>
        /// <param name="codigo">Código do Tipo de Documento a ser excluído.</param>
        public void TipoDocumento_Excluir(int? codigo)
        {
            try
            {
                // Only the code matters for deletion; every other field is sent as null.
                TipoDocumentoOperacao('D', codigo, null, null, null, null);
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
    }
}
