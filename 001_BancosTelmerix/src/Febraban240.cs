using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;

namespace BancosTelmerix
{
    /// <summary>
    /// Banks that InstanciaBancos names but that have no layout of their own here. They write and
    /// read the FEBRABAN CNAB 240 collection remittance and return as Sicob does, under their own
    /// code and name; Sicob's statement and electronic-payment layouts are its own, so those
    /// members throw NotSupportedException (the library's convention, see Somapay), as do the
    /// layouts Sicob has not.
    /// </summary>
    public abstract class Febraban240 : Sicob, IBancos, IRemessaCobranca
    {
        protected Febraban240(int codigo_banco, string nome_banco) : base(codigo_banco, nome_banco)
        {
        }

        #region Membros não suportados
        public new bool ValidaArquivo_Conciliacao(Stream oArquivo) => throw new NotSupportedException();

        public new DataSet LerArquivo_Conciliacao(Stream Arquivo, int Tam_Reg) => throw new NotSupportedException();

        public new StringBuilder Montar_Arquivo_Pagto_Eletronico(DataSet oDs) => throw new NotSupportedException();

        public new List<string> LerArquivo_Rem_Pagto_Eletronico(Stream Arquivo, int tipo) => throw new NotSupportedException();

        public new bool Valida_Ret_Pagto_Eletronico(Stream oArquivo) => throw new NotSupportedException();

        public new DateTime Retorna_DataArquivo_Arq_Retorno(string linhaHeader) => throw new NotSupportedException();

        public new DataTable LeDetalhes_Arq_Retorno(Stream Arquivo, int id_Arquivo_Retorno) => throw new NotSupportedException();

        public new string Descricao_Ocorrencias_Arq_Retorno(string ocorrencias) => throw new NotSupportedException();
        #endregion
    }

    public class BancoDoBrasil : Febraban240
    {
        public BancoDoBrasil() : base(1, "Banco do Brasil") { }
    }

    public class Banestes : Febraban240
    {
        public Banestes() : base(21, "Banestes") { }
    }

    public class Banrisul : Febraban240
    {
        public Banrisul() : base(41, "Banrisul") { }
    }

    public class Banese : Febraban240
    {
        public Banese() : base(47, "Banese") { }
    }

    public class Crefisa : Febraban240
    {
        public Crefisa() : base(69, "Banco Crefisa") { }
    }

    public class Brasilia : Febraban240
    {
        public Brasilia() : base(70, "BRB Banco de Brasilia") { }
    }

    public class Hsbc : Febraban240
    {
        public Hsbc() : base(399, "HSBC") { }
    }

    public class Unibanco : Febraban240
    {
        public Unibanco() : base(409, "Unibanco") { }
    }
}
