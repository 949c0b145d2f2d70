using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;

namespace BancosTelmerix
{
    /// <summary>
    /// Banks that InstanciaBancos names but whose layouts are not in these sources. As Somapay
    /// does for what it has not, every member throws NotSupportedException.
    /// </summary>
    public abstract class BancoSemLayout : IBancos, IRemessaCobranca
    {
        #region Propriedades
        public string ErroValidacaoRetorno => throw new NotSupportedException();
        public int Codigo_Banco => throw new NotSupportedException();
        public DateTime Data_Arquivo { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public DateTime Data_Credito { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public int Tamanho_Linha { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public string Nome_Banco => throw new NotSupportedException();
        public DataSet odsBaixa { set => throw new NotSupportedException(); }
        public int Tipo_Arquivo_Retorno { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        #endregion

        #region Interface
        public List<Arquivos_Gerados> Montar_Arquivo_CredSalario(DataSet oDs) => throw new NotSupportedException();
        public DataSet LerArquivo_CredSalario(Stream Arquivo) => throw new NotSupportedException();
        public StringBuilder Montar_Arquivo_GPS(DataSet oDs) => throw new NotSupportedException();
        public StringBuilder Montar_Arquivo_GPS(DataTable oDt) => throw new NotSupportedException();
        public DataTable LerArquivo(Stream Arquivo) => throw new NotSupportedException();
        public DataSet LerArquivo_Conciliacao(Stream Arquivo, int Tam_Reg) => throw new NotSupportedException();
        public bool ValidaArquivo_Conciliacao(Stream oArquivo) => throw new NotSupportedException();
        public StringBuilder Montar_Arquivo_DebitoCC(DataSet oDs, DateTime dataremessa, string convenio, int tipo_debito) => throw new NotSupportedException();
        public DataSet LerArquivo_DebitoCC(Stream Arquivo) => throw new NotSupportedException();
        public DataSet LerRetornoCobranca(StringBuilder oArquivo) => throw new NotSupportedException();
        public DataSet LerRetornoCobranca(DataRow[] odrRetorno) => throw new NotSupportedException();
        public DataSet LerDebitoAutomatico(StringBuilder oArquivo) => throw new NotSupportedException();
        public DateTime? Pega_Data_Credito(Stream oArquivo) => throw new NotSupportedException();
        public DateTime? Pega_Data_Arquivo(string linha) => throw new NotSupportedException();
        public bool Valida_Arq_Retorno(Stream oArquivo) => throw new NotSupportedException();
        public StringBuilder Montar_Arquivo_Pagto_Eletronico(DataSet oDs) => throw new NotSupportedException();
        public List<string> LerArquivo_Rem_Pagto_Eletronico(Stream Arquivo, int tipo) => throw new NotSupportedException();
        public DateTime Retorna_DataArquivo_Arq_Retorno(string linhaHeader) => throw new NotSupportedException();
        public DataTable LeDetalhes_Arq_Retorno(Stream Arquivo, int id_Arquivo_Retorno) => throw new NotSupportedException();
        public bool Valida_Ret_Pagto_Eletronico(Stream oArquivo) => throw new NotSupportedException();
        public string Descricao_Ocorrencias_Arq_Retorno(string ocorrencias) => throw new NotSupportedException();
        public bool Valida_Arq_Retorno_PIX(Stream oArquivo) => throw new NotSupportedException();
        public DateTime? Pega_Data_ArqRetorno_PIX(string linha) => throw new NotSupportedException();
        public DataSet LeituraRetorno_PIX_QRCode(StringBuilder oArquivo) => throw new NotSupportedException();
        public StringBuilder Gerar_Remessa_Cobranca(ref DataSet Movimento, int id_Remessa) => throw new NotSupportedException();
        public object Recibos_Remetidos(string arq_remessa) => throw new NotSupportedException();
        #endregion
    }

    public class BancoDoBrasil : BancoSemLayout { }
    public class Banestes : BancoSemLayout { }
    public class Banrisul : BancoSemLayout { }
    public class Banese : BancoSemLayout { }
    public class Crefisa : BancoSemLayout { }
    public class Brasilia : BancoSemLayout { }
    public class Hsbc : BancoSemLayout { }
    public class Unibanco : BancoSemLayout { }
}
