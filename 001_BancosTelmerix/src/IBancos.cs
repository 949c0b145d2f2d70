/*
 * Declares the members every bank implementation must supply, grouped by file type: salary credit
 * and GPS, reconciliation, account debit, collection and automatic-debit returns, electronic
 * payment and PIX QR-code returns. Builders take a DataSet or DataTable and hand back file text as
 * a StringBuilder or a list of Arquivos_Gerados. Readers take a Stream, StringBuilder, single line
 * or rows, and return a DataSet, DataTable, list or parsed date. Settable properties such as
 * Data_Arquivo, Data_Credito and Tamanho_Linha hold state alongside those calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;

namespace BancosTelmerix
{
    /// <summary>
    /// What every bank class offers to the facade Bancos. A bank that has no such layout throws
    /// NotSupportedException for the member (see Somapay).
    /// </summary>
    public interface IBancos
    {
        #region Propriedades
        string ErroValidacaoRetorno { get; }
        int Codigo_Banco { get; }
        DateTime Data_Arquivo { get; set; }
        DateTime Data_Credito { get; set; }
        int Tamanho_Linha { get; set; }
        string Nome_Banco { get; }
        /// <summary>
        /// Write-only, so a DataSet handed in here cannot be read back through this interface.
        /// </summary>
        DataSet odsBaixa { set; }
        int Tipo_Arquivo_Retorno { get; set; }
        #endregion

        #region Crédito Salário e GPS
        List<Arquivos_Gerados> Montar_Arquivo_CredSalario(DataSet oDs);
        DataSet LerArquivo_CredSalario(Stream Arquivo);
        /// <summary>
        /// The two overloads build the GPS file from either a whole DataSet or a single DataTable.
        /// </summary>
        StringBuilder Montar_Arquivo_GPS(DataSet oDs);
        StringBuilder Montar_Arquivo_GPS(DataTable oDt);
        DataTable LerArquivo(Stream Arquivo);
        #endregion

        #region Conciliação
        /// <summary>
        /// Takes the record size as an argument rather than through the Tamanho_Linha property.
        /// </summary>
        DataSet LerArquivo_Conciliacao(Stream Arquivo, int Tam_Reg);
        bool ValidaArquivo_Conciliacao(Stream oArquivo);
        #endregion

        #region Débito em Conta
        StringBuilder Montar_Arquivo_DebitoCC(DataSet oDs, DateTime dataremessa, string convenio, int tipo_debito);
        DataSet LerArquivo_DebitoCC(Stream Arquivo);
        #endregion

        #region Retorno Cobrança e Débito Automático
        /// <summary>
        /// A collection return can be read from the raw file text or from rows already split out;
        /// both forms yield a DataSet.
        /// </summary>
        DataSet LerRetornoCobranca(StringBuilder oArquivo);
        DataSet LerRetornoCobranca(DataRow[] odrRetorno);
        DataSet LerDebitoAutomatico(StringBuilder oArquivo);
        /// <summary>
        /// Returns DateTime?, so callers must handle null; the credit date comes from a whole
        /// Stream, while the file date below comes from one line.
        /// </summary>
        DateTime? Pega_Data_Credito(Stream oArquivo);
        DateTime? Pega_Data_Arquivo(string linha);
        bool Valida_Arq_Retorno(Stream oArquivo);
        #endregion

        #region Pagamento Eletrônico
        StringBuilder Montar_Arquivo_Pagto_Eletronico(DataSet oDs);
        List<string> LerArquivo_Rem_Pagto_Eletronico(Stream Arquivo, int tipo);
        /// <summary>
        /// Unlike Pega_Data_Arquivo, this returns a non-nullable DateTime read from a header line.
        /// </summary>
        DateTime Retorna_DataArquivo_Arq_Retorno(string linhaHeader);
        DataTable LeDetalhes_Arq_Retorno(Stream Arquivo, int id_Arquivo_Retorno);
        bool Valida_Ret_Pagto_Eletronico(Stream oArquivo);
        string Descricao_Ocorrencias_Arq_Retorno(string ocorrencias);
        #endregion

        #region Retorno PIX QRCode
        bool Valida_Arq_Retorno_PIX(Stream oArquivo);
        DateTime? Pega_Data_ArqRetorno_PIX(string linha);
        DataSet LeituraRetorno_PIX_QRCode(StringBuilder oArquivo);
        #endregion
    }
}
