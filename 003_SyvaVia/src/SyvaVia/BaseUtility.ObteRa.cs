using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace SyvaVia
{
    /// <summary>
    /// Membros de BaseUtility usados pelo ObteRa (004).
    /// </summary>
    public static partial class BaseUtility
    {
        #region Texto e números
        /// <summary>
        /// Somente os dígitos de 0 a 9 do texto.
        /// </summary>
        public static string SoNumeros(string Origem)
        {
            if (Origem == null)
                return string.Empty;

            StringBuilder sb = new StringBuilder(Origem.Length);
            foreach (char c in Origem)
                if (c >= '0' && c <= '9')
                    sb.Append(c);
            return sb.ToString();
        }

        /// <summary>
        /// Converte o texto em bytes (ASCII, como o conteúdo dos arquivos retorno é lido de volta).
        /// </summary>
        public static byte[] StringParaByteArray(string Texto)
        {
            return new ASCIIEncoding().GetBytes(Texto ?? string.Empty);
        }

        /// <summary>
        /// Chave de uma lista de seleção (sglista): número sorteado, sempre positivo.
        /// </summary>
        public static int ChaveLista()
        {
            byte[] bytes = new byte[4];
            using (System.Security.Cryptography.RandomNumberGenerator rng = System.Security.Cryptography.RandomNumberGenerator.Create())
                rng.GetBytes(bytes);
            return (BitConverter.ToInt32(bytes, 0) & int.MaxValue) | 1;
        }

        /// <summary>
        /// Formata CPF (000.000.000-00) ou CNPJ (00.000.000/0000-00).
        /// tipo_pessoa 1: CNPJ; 2: CPF; outro: pelo tamanho (mais de 11 dígitos é CNPJ).
        /// Vazio, nulo e "0" voltam sem formatação.
        /// </summary>
        public static string ConverteCnpjCpf(string cpf_cnpj, int? tipo_pessoa)
        {
            if (string.IsNullOrEmpty(cpf_cnpj) || cpf_cnpj == "0")
                return cpf_cnpj;

            bool cnpj = tipo_pessoa == 1 || (tipo_pessoa != 2 && cpf_cnpj.Length > 11);
            if (cnpj)
                return Convert.ToUInt64(cpf_cnpj).ToString(@"00\.000\.000\/0000\-00");
            return Convert.ToUInt64(cpf_cnpj).ToString(@"000\.000\.000\-00");
        }
        #endregion

        #region Validações
        /// <summary>
        /// 'F' valida CPF e 'J' valida CNPJ; outro tipo é inválido.
        /// </summary>
        public static bool ValidarCpfCnpj(string strCpfCnpj, string cTipo_Pessoa)
        {
            if (cTipo_Pessoa == "F")
                return ValidarCpf(strCpfCnpj);
            if (cTipo_Pessoa == "J")
                return validarCnpj(strCpfCnpj);
            return false;
        }

        /// <summary>
        /// Dígitos verificadores do CPF (módulo 11; números de um só algarismo repetido são inválidos).
        /// </summary>
        public static bool ValidarCpf(string strCpf)
        {
            string cpf = SoNumeros(strCpf);
            if (cpf.Length == 0 || cpf.Length > 11)
                return false;
            cpf = cpf.PadLeft(11, '0');
            if (new string(cpf[0], 11) == cpf)
                return false;

            return DigitoModulo11(cpf.Substring(0, 9), new[] { 10, 9, 8, 7, 6, 5, 4, 3, 2 }) == cpf[9] - '0'
                && DigitoModulo11(cpf.Substring(0, 10), new[] { 11, 10, 9, 8, 7, 6, 5, 4, 3, 2 }) == cpf[10] - '0';
        }

        /// <summary>
        /// Dígitos verificadores do CNPJ (módulo 11; números de um só algarismo repetido são inválidos).
        /// </summary>
        public static bool validarCnpj(string strCnpj)
        {
            string cnpj = SoNumeros(strCnpj);
            if (cnpj.Length == 0 || cnpj.Length > 14)
                return false;
            cnpj = cnpj.PadLeft(14, '0');
            if (new string(cnpj[0], 14) == cnpj)
                return false;

            return DigitoModulo11(cnpj.Substring(0, 12), new[] { 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 }) == cnpj[12] - '0'
                && DigitoModulo11(cnpj.Substring(0, 13), new[] { 6, 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 }) == cnpj[13] - '0';
        }

        private static int DigitoModulo11(string numero, int[] pesos)
        {
            int soma = 0;
            for (int i = 0; i < pesos.Length; i++)
                soma += (numero[i] - '0') * pesos[i];
            int resto = soma % 11;
            return resto < 2 ? 0 : 11 - resto;
        }

        /// <summary>
        /// Valida o formato do e-mail (um ou vários, separados por ';' ou pelo separador informado).
        /// </summary>
        /// <param name="unico">true: aceita um só endereço</param>
        public static bool ValidarEmail(string email, bool unico, char? separador)
        {
            if (string.IsNullOrWhiteSpace(email))
                return false;

            string[] enderecos = unico ? new[] { email } : email.Split(separador ?? ';');
            foreach (string endereco in enderecos)
                if (!Regex.IsMatch(endereco.Trim(), @"^[^@\s;,]+@[^@\s;,]+\.[^@\s;,]+$"))
                    return false;
            return true;
        }
        #endregion

        #region Arquivos
        /// <summary>
        /// Grava os bytes no arquivo (substitui o existente).
        /// </summary>
        public static void ImageParaDisco(byte[] Imagem, string Path)
        {
            File.WriteAllBytes(Path, Imagem ?? new byte[0]);
        }
            /// <summary>
        /// Lê a planilha (xls ou xlsx) num DataSet: uma tabela por folha, com o nome da folha, e a
        /// primeira linha como nomes das colunas. Um arquivo que não é planilha é lido como texto,
        /// com as colunas separadas por Separador.
        /// </summary>
        public static System.Data.DataSet Excel_to_DataSet(Stream Arquivo, char Separador)
        {
            System.Data.DataSet ds = new System.Data.DataSet();
            ExcelLibrary.SpreadSheet.Workbook livro;
            Arquivo.Position = 0;
            try
            {
                livro = ExcelLibrary.SpreadSheet.Workbook.Load(Arquivo);
            }
            catch (ExcelDataReader.Exceptions.HeaderException)
            {
                Arquivo.Position = 0;
                System.Data.DataTable texto = new System.Data.DataTable("Planilha1");
                using (StreamReader leitor = new StreamReader(Arquivo, Encoding.UTF8, true, 1024, true))
                {
                    string linha;
                    while ((linha = leitor.ReadLine()) != null)
                    {
                        string[] campos = linha.Split(Separador);
                        if (texto.Columns.Count == 0)
                            foreach (string campo in campos)
                                texto.Columns.Add(campo);
                        else
                            texto.Rows.Add(campos);
                    }
                }
                ds.Tables.Add(texto);
                return ds;
            }

            foreach (ExcelLibrary.SpreadSheet.Worksheet folha in livro.Worksheets)
            {
                System.Data.DataTable tabela = FileConverter.SheetToTable(folha);
                tabela.TableName = folha.Name;
                ds.Tables.Add(tabela);
            }
            return ds;
        }
        /// <summary>
        /// Grava no diretório cada arquivo da lista (TipoArquivo: nome e conteúdo em bytes ou texto).
        /// </summary>
        public static void GravarArquivoDisco(ref System.Collections.ArrayList Lista, string Diretorio)
        {
            if (Lista == null)
                return;

            if (!Directory.Exists(Diretorio))
                Directory.CreateDirectory(Diretorio);

            foreach (object item in Lista)
            {
                TipoArquivo arquivo = item as TipoArquivo;
                if (arquivo == null || arquivo.Arquivo == null)
                    continue;
                string caminho = Path.Combine(Diretorio, arquivo.Nome);
                if (arquivo.Arquivo is byte[])
                    File.WriteAllBytes(caminho, (byte[])arquivo.Arquivo);
                else
                    File.WriteAllText(caminho, arquivo.Arquivo.ToString());
            }
        }
    #endregion
    }
}
