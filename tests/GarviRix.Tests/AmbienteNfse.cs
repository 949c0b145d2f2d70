using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading;

namespace GarviRix.Tests
{
    /// <summary>
    /// What a test runs against: the SQL Server stand-in answering from a temp folder, the NFS-e
    /// stand-ins on 127.0.0.1, a self-signed A1 certificate, and the company and RPS rows of one lot.
    /// </summary>
    public sealed class AmbienteNfse : IDisposable
    {
        public const int Empresa = 7;
        public const string CnpjPrestador = PrestadorNfse.Cnpj;
        public const string CcmPrestador = PrestadorNfse.Ccm;

        public readonly string Pasta;
        public readonly servers.NfseServidor Servidor = new servers.NfseServidor();
        public readonly X509Certificate2 Certificado;

        public string StringConexao { get { return "Data Source=" + Pasta; } }

        public AmbienteNfse()
        {
            // The product reads amounts as the machine's culture does (pt-BR, "150,00").
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("pt-BR");
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");

            Pasta = Path.Combine(Path.GetTempPath(), "garvirix_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Pasta);
            SqlServer.SqlServerFactory.Registrar();
            Certificado = PrestadorNfse.Certificado(Pasta);
        }

        public void Dispose()
        {
            Servidor.Dispose();
            try { Directory.Delete(Pasta, true); } catch (Exception) { }
        }

        #region Banco (SQL Server stand-in)

        /// <summary>Answer of a procedure: the tables written as DataSet XML with schema.</summary>
        public void Tabelas(string procedure, params DataTable[] tabelas)
        {
            DataSet ds = new DataSet("NewDataSet");
            foreach (DataTable t in tabelas)
                ds.Tables.Add(t);
            ds.WriteXml(Path.Combine(Pasta, procedure + ".xml"), XmlWriteMode.WriteSchema);
        }

        public static DataTable Tabela(string nome, string[] colunas, params object[][] linhas)
        {
            DataTable t = new DataTable(nome);
            foreach (string c in colunas)
            {
                string[] p = c.Split(':');
                t.Columns.Add(p[0], p.Length > 1 && p[1] == "int" ? typeof(int) : typeof(string));
            }
            foreach (object[] l in linhas)
                t.Rows.Add(l);
            return t;
        }

        public string[] Comandos()
        {
            string log = Path.Combine(Pasta, "commands.log");
            return File.Exists(log) ? File.ReadAllLines(log) : new string[0];
        }

        /// <summary>The company (its city decides the provider) and the address of each provider service.</summary>
        public void Empresa_(int codIbge, string codDimob = "0427")
        {
            Tabelas("NFSSP_EMPRESASDADOS_LISTA", Tabela("empresa", new[] { "codigo", "cod_ibge", "cnpj", "ccm", "razao_social" },
                new object[] { Empresa.ToString(), codIbge.ToString(), CnpjPrestador, CcmPrestador, "PRESTADORA DE SERVICOS LTDA" }));

            Tabelas("NFSSP_PARAMSISTEMA_LISTA", Tabela("param", new[] { "codigo", "chave", "valor" },
                new object[] { "0", "WEBSERVICE_GINFES", FenvaNor.CryptorEngine.Encrypt(Servidor.Url + "ginfes", true) },
                new object[] { "0", "WEBSERVICE_DSFBELEM", FenvaNor.CryptorEngine.Encrypt(Servidor.Url + "dsf", true) },
                new object[] { "0", "WEBSERVICE_DSF_SOROCABA", FenvaNor.CryptorEngine.Encrypt(Servidor.Url + "dsf", true) }));

            // Lot operation: the new lot id comes back in @p_OUT.
            Tabelas("NFSSP_LOTESRPS_OPERACAO", Tabela("lote", new[] { "p_OUT:int" }, new object[] { 55 }));
        }

        /// <summary>The RPS of the lot (one row each), their service items, and the lot totals.</summary>
        public void Notas(int lote, params string[][] rps)
        {
            Tabelas("NFSSP_EXPORTACAO_DADOS_LISTA", PrestadorNfse.Notas(lote, rps));
        }

        /// <summary>Pending lots: the lot id, the protocol the prefecture gave and the city's DIMOB code.</summary>
        public void LotesPendentes(params object[][] lotes)
        {
            Tabelas("NFSSP_LOTESRPS_LISTA", Tabela("lotes", new[] { "id:int", "protocolo", "cod_dimob" }, lotes));
        }

        #endregion
    }

    /// <summary>
    /// GerarNfse as the program builds it, with the certificate the user picks in the selection
    /// dialog already chosen (the dialog itself is interactive).
    /// </summary>
    public class GerarNfseTeste : GerarNfse
    {
        private readonly X509Certificate2 _escolhido;

        public GerarNfseTeste(AmbienteNfse ambiente)
            : base(AmbienteNfse.Empresa, "", ambiente.StringConexao)
        {
            _escolhido = ambiente.Certificado;
            _Certificado = _escolhido;
        }

        /// <summary>Runs a call with the chosen certificate in place (each call drops it at the end).</summary>
        public T ComCertificado<T>(Func<GerarNfse, T> chamada)
        {
            _Certificado = _escolhido;
            return chamada(this);
        }
    }
}
