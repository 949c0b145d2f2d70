/*
 * Builds a throwaway copy of a web application in a unique temp folder, seeds its App_Data with
 * canned procedure answers, serves it with a local ASP.NET server and removes it all on dispose.
 * The constructor locates the source folder by walking up from the test's base directory, copies
 * the files, writes the membership and role answers, runs the caller's callback and only then
 * starts the server. Resposta and Tabela turn rows into DataSet XML files named after a procedure,
 * and Comandos reads back the command log from that same folder. Conectar points static client
 * settings at Url, so it belongs after construction.
 */
using System;
using System.Data;
using System.IO;
using AspNetHost;

namespace WebServices.Tests
{
    /// <summary>
    /// The web application of 004_ObteRa/web (its .asmx files, web.config and the bin that the
    /// ObteRa build fills) copied to a temp folder and served by the ASP.NET host stand-in; its
    /// App_Data is the SQL Server stand-in's folder.
    /// </summary>
    internal sealed class Servicos : IDisposable
    {
        private readonly AspNetServer _servidor;

        public string Pasta { get; private set; }
        public string Dados { get; private set; }
        /// <summary>
        /// Url reads from _servidor, which is set only at the end of the constructor, so it cannot
        /// be used inside the preparaDados callback.
        /// </summary>
        public string Url { get { return _servidor.Url; } }

        public Servicos(Action<Servicos> preparaDados = null)
        {
            string web = Web();
            // The "N" format gives 32 hex digits with no hyphens, so each instance gets its own
            // folder.
            Pasta = Path.Combine(Path.GetTempPath(), "ws_" + Guid.NewGuid().ToString("N"));
            Dados = Path.Combine(Pasta, "App_Data");
            Directory.CreateDirectory(Path.Combine(Pasta, "bin"));
            Directory.CreateDirectory(Dados);
            // Only top-level files are copied here, and only the DLLs from bin below; other
            // subfolders of the source are left out.
            foreach (string arquivo in Directory.GetFiles(web))
                File.Copy(arquivo, Path.Combine(Pasta, Path.GetFileName(arquivo)));
            foreach (string arquivo in Directory.GetFiles(Path.Combine(web, "bin"), "*.dll"))
                File.Copy(arquivo, Path.Combine(Pasta, "bin", Path.GetFileName(arquivo)));
            // The role provider's tables (ASP.NET schema): schema version accepted, the user in no role.
            Resposta("aspnet_CheckSchemaVersion", Tabela("Retorno", new[] { "ReturnVal" }, new[] { typeof(int) }, new object[] { 0 }));
            Resposta("aspnet_UsersInRoles_IsUserInRole", Tabela("Retorno", new[] { "ReturnVal" }, new[] { typeof(int) }, new object[] { 0 }));
            // The membership provider's tables: every user is approved, with the password "segredo" (clear), as the services check it in each call's header.
            DateTime data = new DateTime(2026, 1, 1);
            Resposta("aspnet_Membership_GetUserByName", Tabela("Usuario", new[] { "Email", "PasswordQuestion", "Comment", "IsApproved", "CreateDate", "LastLoginDate", "LastActivityDate", "LastPasswordChangedDate", "UserId", "IsLockedOut", "LastLockoutDate" },
                new[] { typeof(string), typeof(string), typeof(string), typeof(bool), typeof(DateTime), typeof(DateTime), typeof(DateTime), typeof(DateTime), typeof(Guid), typeof(bool), typeof(DateTime) },
                new object[] { "operador@exemplo.com", null, null, true, data, data, data, data, Guid.NewGuid(), false, data }));
            Resposta("aspnet_Membership_GetPasswordWithFormat", Tabela("Senha", new[] { "Password", "PasswordFormat", "PasswordSalt", "FailedPasswordAttemptCount", "FailedPasswordAnswerAttemptCount", "IsApproved", "LastLoginDate", "LastActivityDate" },
                new[] { typeof(string), typeof(int), typeof(string), typeof(int), typeof(int), typeof(bool), typeof(DateTime), typeof(DateTime) },
                new object[] { "segredo", 0, "", 0, 0, true, data, data }));
            // The callback runs after the default answers and before the server starts, so
            // whatever it writes is there from the first request and can replace a default of the
            // same name.
            if (preparaDados != null)
                preparaDados(this);
            _servidor = AspNetServer.Start(Pasta, 0);
        }

        private static string Web()
        {
            // Climbs parent by parent up to the root, and the nearest matching folder wins.
            for (DirectoryInfo d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); d != null; d = d.Parent)
            {
                string web = Path.Combine(d.FullName, "004_ObteRa", "web");
                if (Directory.Exists(web))
                    return web;
            }
            throw new DirectoryNotFoundException("004_ObteRa/web");
        }

        /// <summary>Writes the answer of a procedure (or table) as DataSet XML with schema.</summary>
        public void Resposta(string procedimento, params DataTable[] tabelas)
        {
            DataSet ds = new DataSet("Resposta");
            foreach (DataTable t in tabelas)
                ds.Tables.Add(t);
            // The schema keeps the column types for the reader, and a second call with the same
            // name overwrites the file. A DataTable can be added to only one DataSet, so each
            // table serves one call.
            ds.WriteXml(Path.Combine(Dados, procedimento + ".xml"), XmlWriteMode.WriteSchema);
        }

        public static DataTable Tabela(string nome, string[] colunas, Type[] tipos, params object[][] linhas)
        {
            DataTable t = new DataTable(nome);
            // Names and types are paired by index, so tipos must be at least as long as colunas.
            for (int i = 0; i < colunas.Length; i++)
                t.Columns.Add(colunas[i], tipos[i]);
            foreach (object[] linha in linhas)
                t.Rows.Add(linha);
            return t;
        }

        /// <summary>Points the 007 clients (SyraNor.Parametros) at these services.</summary>
        public void Conectar(string usuario = "operador", string aplicacao = "/", string cliente = "cliente1")
        {
            // These settings are static and outlive Dispose until the next Conectar.
            SyraNor.Parametros.Path_AdministracaoWeb = Url;
            SyraNor.Parametros.Usuario = usuario;
            SyraNor.Parametros.Senha = "segredo";
            SyraNor.Parametros.ApplicationName = aplicacao;
            SyraNor.Parametros.IdentifCliente = cliente;
        }

        public string Comandos()
        {
            string log = Path.Combine(Dados, "commands.log");
            // An empty string means no command has been logged yet.
            return File.Exists(log) ? File.ReadAllText(log) : string.Empty;
        }

        public void Dispose()
        {
            // The server is stopped first so it lets go of the folder's files; a failed delete is
            // ignored and leaves the folder behind.
            _servidor.Dispose();
            try { Directory.Delete(Pasta, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        }
    }
}
