/*
 * Builds the fixtures for an NFS-e provider in the GarviRix tests. Certificado runs openssl twice
 * through Executar to make a throwaway self-signed key and certificate, packs them into a
 * password-protected PFX, and loads it. Executar throws with the captured stderr when a command
 * fails. Notas turns each RPS string array into one notes row and one item row that share a fiscal
 * number, and it sums the values into a totals row. Tabela builds each table from column names,
 * where a ":int" suffix marks an int column.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Security.Cryptography.X509Certificates;

namespace GarviRix.Tests
{
    /// <summary>The NFS-e provider of the tests (a company of São Caetano do Sul, a Ginfes city): its A1 certificate and the RPS of a lot as the database lists them.</summary>
    internal static class PrestadorNfse
    {
        /// <summary>
        /// The CNPJ appears both in the certificate's CN and in every notes row, so the signer and
        /// the provider in the data are the same.
        /// </summary>
        public const string Cnpj = "11444777000161";
        public const string Ccm = "1234567";
        public const string RazaoSocial = "PRESTADORA DE SERVICOS LTDA";
        public const string CodIbge = "3548807";

        /// <summary>The A1 certificate: self-signed, made with openssl in <paramref name="pasta"/>, its CN naming the CNPJ.</summary>
        public static X509Certificate2 Certificado(string pasta)
        {
            string pem = Path.Combine(pasta, "prestador");
            // -nodes writes the private key unencrypted, so the pkcs12 step that follows can read
            // it without a passphrase; the certificate is valid for 30 days.
            Executar("openssl", "req -x509 -newkey rsa:2048 -nodes -sha256 -days 30 -subj \"/CN=PRESTADOR TESTE:" + Cnpj + "\" -addext keyUsage=critical,digitalSignature,nonRepudiation -keyout \"" + pem + ".key\" -out \"" + pem + ".crt\"");
            // -legacy asks OpenSSL 3 for the older PKCS#12 encryption; the export password 1234
            // must match the one passed when the PFX is loaded below.
            Executar("openssl", "pkcs12 -export -legacy -passout pass:1234 -inkey \"" + pem + ".key\" -in \"" + pem + ".crt\" -out \"" + pem + ".pfx\"");
            // Exportable lets the private key be exported again from the loaded certificate.
            return new X509Certificate2(pem + ".pfx", "1234", X509KeyStorageFlags.Exportable);
        }

        /// <summary>
        /// The tables of NFSSP_EXPORTACAO_DADOS_LISTA: the RPS of the lot (one row each, r = número, tomador, CNPJ/CPF do
        /// tomador, valor, descrição do serviço), their service items, (unused), the lot totals, the prefecture message.
        /// </summary>
        public static DataTable[] Notas(int lote, params string[][] rps)
        {
            // Rows.Add below fills these 56 columns by position, so the order and count of this
            // array must match its argument list exactly.
            string[] colunas = {
                "numero", "nro_fiscal:int", "talao_serie", "data", "lote", "cancelado", "simples", "tipo_opt", "outromunicipio",
                "empresa_cnpj", "empresa_ccm", "razao_social", "empresa_cidade", "cod_ibge", "cod_dimob_prestador",
                "tomador", "tipo_pessoa", "cnpj_cpf", "inscr_ccm", "logradouro", "endereco", "nro_end", "complemento", "bairro", "cidade", "estado", "cep",
                "cod_ibge_tomador", "cod_dimob_tomador", "email", "valor", "valor_deducoes", "valor_menos_deducoes", "perc_iss", "perc_issSN", "valor_iss",
                "tem_iss_retido", "iss_retido", "iss_retido_ginfes", "valor_liq_nfse_ginfes", "pis_retido", "cofins_retido", "inss_retido", "ir_retido", "csll_retido",
                "aliquota_pis", "aliquota_cofins", "aliquota_Inss", "aliquota_Ir", "aliquota_Csll",
                "cod_servico", "cod_tributacao", "cod_ativ_eco", "descricao_servico", "observacao", "qtde_itens" };
            DataTable notas = Tabela("notas", colunas);
            DataTable itens = Tabela("itens", "nro_fiscal:int", "descricao", "valor");
            // Values are parsed and formatted in pt-BR, so "150,75" means 150.75.
            CultureInfo ptBr = new CultureInfo("pt-BR");
            decimal total = 0;
            // One date string, in dd/MM/yyyy, serves every row's data column and both ends of the
            // totals period.
            string hoje = DateTime.Today.ToString("dd/MM/yyyy");
            foreach (string[] r in rps)
            {
                // The fiscal number links a note to its item: RPS "3" becomes 9003. int.Parse
                // throws if r[0] is not numeric.
                int nroFiscal = 9000 + int.Parse(r[0]);
                total += decimal.Parse(r[3], ptBr);
                // tipo_pessoa is "J" when r[2] has 14 characters and "F" otherwise, so an 11-digit
                // CPF gives "F". The text of r[3] fills both valor and valor_menos_deducoes,
                // because deductions are "0,00".
                notas.Rows.Add(r[0], nroFiscal, "A", hoje, lote.ToString(), "", "0", "0", "0",
                    Cnpj, Ccm, RazaoSocial, "Cidade do Prestador", CodIbge, "0427",
                    r[1], r[2].Length == 14 ? "J" : "F", r[2], "", "Rua", "das Flores", "100", "", "Centro", "Cidade do Tomador", "SP", "09510-000",
                    CodIbge, "0427", "tomador@exemplo.com.br", r[3], "0,00", r[3], "2,00", "0,00", "0,00",
                    "0", "0,00", "0,00", "0,00", "0,00", "0,00", "0,00", "0,00", "0,00",
                    "0,00", "0,00", "0,00", "0,00", "0,00",
                    "1.05", "0105", "6201501", r[4], "", "1");
                // Each RPS gets exactly one item, which matches qtde_itens "1" in its note.
                itens.Rows.Add(nroFiscal, r[4], r[3]);
            }
            DataTable totais = Tabela("totais", "data_ini", "data_fin", "valor", "valor_deducoes", "valor_iss", "iss_retido");
            // The sum is formatted back in pt-BR; for example, "150,75" plus "99,00" gives
            // "249,75". With no RPS it gives "0,00".
            totais.Rows.Add(hoje, hoje, total.ToString("0.00", ptBr), "0,00", "0,00", "0,00");
            // Positions are fixed: index 2 is an empty one-column table, and the message table has
            // no rows.
            return new[] { notas, itens, Tabela("vazia", "x"), totais, Tabela("mensagem", "MensagemRPS_Prefeitura") };
        }

        private static DataTable Tabela(string nome, params string[] colunas)
        {
            DataTable t = new DataTable(nome);
            foreach (string c in colunas)
                t.Columns.Add(c.Replace(":int", ""), c.EndsWith(":int") ? typeof(int) : typeof(string));
            return t;
        }

        private static void Executar(string programa, string argumentos)
        {
            // UseShellExecute must be false for the streams to be redirected.
            ProcessStartInfo info = new ProcessStartInfo(programa, argumentos) { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true };
            using (Process processo = Process.Start(info))
            {
                // Stderr is read to the end before waiting, so its text is available for the
                // exception.
                string erro = processo.StandardError.ReadToEnd();
                processo.WaitForExit();
                // A non-zero exit raises an error that carries the full command line and openssl's
                // stderr.
                if (processo.ExitCode != 0)
                    throw new InvalidOperationException(programa + " " + argumentos + ": " + erro);
            }
        }
    }
}
