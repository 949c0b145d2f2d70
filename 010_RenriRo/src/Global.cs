using System;

namespace RenriRo
{
    public static class Global
    {
        public const int ID_PROCESSO = 1019;          //tabela processo onde o id do processo fica identificado
        #region [Propriedades]
        public static string StringConexao { get; set; }
        public static SIGADMProcessos_SyvaVia.Log Log { get; set; }
        public static int? Cliente { get; set; }
        /// <summary>
        /// Local de onde a chamada do método foi feita.
        /// </summary>
        public static string LocalChamada { get; set; } = "";
        /// <summary>
        /// Indica se a comunicação com o stws é manual ou automática.
        /// </summary>
        public static bool ComunicacaoManual { get; set; } = false;
        /// <summary>
        /// Codigo do sistema.
        /// </summary>
        public static int CodSistema { get; set; } = 2;
        /// <summary>
        /// Read once when the class is first used; a missing appSettings key throws there, which
        /// surfaces as a type initialization error.
        /// </summary>
        public static string verReinfTestes { get; set; } = System.Configuration.ConfigurationManager.AppSettings["verReinfTestes"].ToString();
        public static string verReinfProducao { get; set; } = System.Configuration.ConfigurationManager.AppSettings["verReinfProducao"].ToString();        
        public static ControleArquivos ControleArquivos { get; set; }
        #endregion

        #region [Métodos]

        #region [GravarLogan]

        /// <summary>
        /// Método para gravar log do renriro.
        /// </summary>
        /// <param name="Descricao">Descrição do log a ser gravado.</param>
        /// <exception cref="Exception">Caso aconteça algum erro ao gravar log.</exception>
        public static void GravarLog(string descricao)
        {
            try
            {
                Global.GravarLog(descricao, String.Empty, String.Empty);
            }
            catch (Exception Ex)
            {
                throw new Exception("[" + "Reinf" + ".GravarLog] " + Ex.Message);
            }
        }

        /// <summary>
        /// Método para gravar log do renriro.
        /// </summary>
        /// <param name="Descricao">Descrição do log a ser gravado.</param>
        /// <param name="Local">Local de onde o log está sendo gravado [Opcional].</param>
        /// <exception cref="Exception">Caso aconteça algum erro ao gravar log.</exception>
        public static void GravarLog(string descricao, string local)
        {
            try
            {
                Global.GravarLog(descricao, local ?? String.Empty, String.Empty);
            }
            catch (Exception Ex)
            {
                throw new Exception("[" + "Reinf" + ".GravarLog] " + Ex.Message);
            }
        }

        /// <summary>
        /// Método para gravar log do renriro.
        /// </summary>
        /// <param name="Descricao">Descrição do log a ser gravado.</param>
        /// <param name="Local">Local de onde o log está sendo gravado [Opcional].</param>
        /// <param name="StringConexao">Conexão para conectar-se ao banco que irá ser gravado o log [Opcional].</param>
        /// <exception cref="Exception">Caso aconteça algum erro ao gravar log.</exception>
        public static void GravarLog(string descricao, string local, string StringConexao)
        {
            try
            {
                // No logger set or no description means nothing is written and no error is raised.
                if (Log == null || descricao == null) return;

                // A non-empty connection string replaces the logger's connection for this call and
                // every later one, since it is stored on the shared Log object.
                if (!string.IsNullOrEmpty(StringConexao))
                {
                    Log._StringConexao = StringConexao;
                }

                // Limita valores para adequar aos limites de parâmetros da tabela LOG
                var localChamada = LocalChamada + descricao;
                // The call-site prefix and description are joined before trimming, so a long
                // LocalChamada leaves less room for the description; the result keeps at most the
                // first 6000 characters.
                string _localChamada = localChamada.Substring(0, localChamada.Length > 6000 ? 6000 : localChamada.Length);
                // The location keeps at most 200 characters; a 250-character value is stored as
                // its first 200. Passing null here fails inside the try and is rethrown with the
                // prefix.
                string _local = local.Substring(0, local.Length > 200 ? 200 : local.Length);

                Log.GravaLog(ID_PROCESSO, _localChamada, _local);
            }
            catch (Exception Ex)
            {
                // Errors are rethrown as a plain Exception carrying only the message, with this
                // prefix added each time a wrapping overload passes through.
                throw new Exception("[" + "Reinf" + ".GravarLog] " + Ex.Message);
            }
        }
        #endregion

        #region [ErrorMsg]
        /// <summary>
        /// Método para recuperar mensagem de erro do renriro.
        /// </summary>
        /// <param name="ex">Objeto exception que contém a mensagem de erro par ser recuperada.</param>
        /// <returns>Retorna mensagem de erro do objeto de exceção.</returns>
        public static string errorMsg(Exception ex)
        {
            // The inner message is used only when it exists, is not blank and is at most 6000
            // characters, matching the log text limit; otherwise the outer message is returned.
            if (ex.InnerException == null || String.IsNullOrWhiteSpace(ex.InnerException.Message) || ex.InnerException.Message.Length > 6000)
            {
                return ex.Message;
            }
            else
            {
                return ex.InnerException.Message;
            }
        }
        #endregion

        #endregion

    }
}
