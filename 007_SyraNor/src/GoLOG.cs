/*
 * Records and queries audit log entries through the wsTalsaRia web service. The constructor builds
 * one authenticated client from the static Parametros settings. Each Listar overload fills in
 * default filters and passes them to the full overload, which calls ListarLog. Each Gravar
 * overload passes its values to the 17-argument overload, which calls GravarLog; both service
 * calls also send Parametros.IdentifCliente. Before/after text can first be marked up:
 * PrepararLogComString compares two texts line by line, and PrepararLog compares two DataTable
 * rows. Both write their results to the shared fields _Antes and _Depois, which the Gravar
 * overloads read back straight away. Calls on one instance must therefore not overlap.
 */
using System;
using System.Data;
using SolvaDex;

namespace SyraNor
{
    public class GoLOG
    {
        #region Variaveis

        /// <summary>
        /// Service client created once in the constructor with its URL and authentication header;
        /// every Listar and Gravar call goes through it.
        /// </summary>
        private wsTalsaRia.wsTalsaRia oComplementos;
        /// <summary>
        /// Before-text built by PrepararLog or PrepararLogComString; both set it to null first, and
        /// the Gravar overloads that take PrepararAntesDepois read it right after it is built.
        /// </summary>
        private object _Antes;
        /// <summary>
        /// After-text counterpart of _Antes, reset and filled in the same places.
        /// </summary>
        private object _Depois;

        #endregion

        #region Procedures/Functions Publicas

        /// <summary>
        /// Usuario, Senha, ApplicationName and Path_AdministracaoWeb are copied from Parametros
        /// here, so Parametros must be set before any GoLOG is created, and later changes to those
        /// settings do not reach an existing instance.
        /// </summary>
        public GoLOG()
        {
            wsTalsaRia.AutenticaWs wsAuthHeader = new wsTalsaRia.AutenticaWs();

            wsAuthHeader.Usuario = Parametros.Usuario;

            // The header carries the password after SolvaDex.CryptorEngine.Encrypt;
            // Parametros.Senha itself keeps the value as it was set.
            wsAuthHeader.Senha = SolvaDex.CryptorEngine.Encrypt(Parametros.Senha, true);

            // Controle is a fixed literal passed through the same Encrypt call as the password.
            wsAuthHeader.Controle =  CryptorEngine.Encrypt("#CONTROLE_PLACEHOLDER@", true);

            wsAuthHeader.ApplicationName = Parametros.ApplicationName;

            oComplementos = new wsTalsaRia.wsTalsaRia();
            // The URL is plain concatenation, so Path_AdministracaoWeb must already end with '/'
            // or the service file name is glued onto the last path segment.
            oComplementos.Url = Parametros.Path_AdministracaoWeb + "wsTalsaRia.asmx";
            oComplementos.AutenticaWsValue = wsAuthHeader;
        }

        /// <summary>
        /// Every other Listar overload ends here. The filters go through unchanged, and
        /// Parametros.IdentifCliente is read and appended at each call, so a change to it takes
        /// effect on the next query. Null nullable filters and empty strings are sent as given.
        /// </summary>
        public DataTable Listar(string Usuario, int? Sistema, string Funcao, DateTime? DataIni, DateTime? DataFin, string Operacao, int? id, int? origem, int? codigo1, string codigo3, string codigo5, bool log, DateTime? HoraIni, DateTime? HoraFin, bool criterio1, bool criterio3, bool criterio5)
        {
            try
            {
                return oComplementos.ListarLog(Usuario, Sistema, Funcao, DataIni, DataFin, Operacao, id, origem, codigo1, codigo3, codigo5, log, HoraIni, HoraFin, criterio1, criterio3, criterio5, Parametros.IdentifCliente);
            }
            catch (GoException ex)
            {
                // Each catch builds a new exception of the same type from the message alone, so
                // the caller loses the original stack trace and inner exception; any other
                // exception type arrives as a plain System.Exception. Every method in this class
                // repeats this pattern.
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


        public DataTable Listar(int id)
        {
            try
            {
                // Lookup by id only: every text filter is empty, every nullable filter null and
                // every flag false.
                return Listar(String.Empty, null, String.Empty, null, null, String.Empty, id, null, null, String.Empty, String.Empty, false, null, null, false, false, false);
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

        public DataTable Listar(string Usuario, int? Sistema, string Funcao, DateTime? DataIni, DateTime? DataFin, string Operacao, int? origem, int? codigo1, string codigo3, string codigo4, bool log, DateTime? HoraIni, DateTime? HoraFin, bool criterio1, bool criterio3, bool criterio5)
        {
            try
            {
                // The id is sent as null. This overload's codigo4 argument is passed in the
                // position the full overload names codigo5.
                return Listar(Usuario, Sistema, Funcao, DataIni, DataFin, Operacao, null, origem, codigo1, codigo3, codigo4, log, HoraIni, HoraFin, criterio1, criterio3, criterio5);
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
        /// Utilize este método para nao informar chave estrangeiras
        /// </summary>
        /// <param name="Sistema"></param>
        /// <param name="Usuario"></param>
        /// <param name="Funcao"></param>
        /// <param name="Operacao"> "I" para INSERT
        ///                         "A" para ALTERAÇÃO
        ///                         "E" para EXCLUSÃO
        /// </param>
        /// <param name="Valor_anterior"></param>
        /// <param name="Valor_atual"></param>
        /// <returns></returns>
        public int Gravar(bool aux_compl, int Sistema, string Usuario, string Funcao, char Operacao, object Valor_anterior, object Valor_atual, bool PrepararAntesDepois)
        {
            try
            {

                // When PrepararAntesDepois is true, both values are turned into text with ToString
                // and marked up line by line. A null Valor_anterior or Valor_atual makes ToString
                // throw here, and it reaches the caller as a plain Exception.
                if (PrepararAntesDepois)
                {
                    PrepararLogComString(Valor_anterior.ToString(), Valor_atual.ToString());
                    // The fields are read immediately after PrepararLogComString sets them. If
                    // either input was blank, that method stores both texts unchanged, so they go
                    // out without markup.
                    Valor_anterior = _Antes.ToString();
                    Valor_atual = _Depois.ToString();
                }
                            
                // Calls the 17-argument overload with no keys: origem 0, codigo1 to codigo6 null
                // and ocorrencia empty. DateTime.Now is evaluated twice, so data_ini and data_fin
                // can differ by a few ticks.
                return Gravar(aux_compl, Sistema, Usuario, Funcao, Operacao, Valor_anterior, Valor_atual, 0, null, null, null, null, null, null, DateTime.Now, DateTime.Now, "");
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
        /// Utilize este método se for informar chave estrangeiras
        /// </summary>
        /// <param name="Sistema"></param>
        /// <param name="Usuario"></param>
        /// <param name="Funcao"></param>
        /// <param name="Operacao"> "I" para INSERT
        ///                         "A" para ALTERAÇÃO
        ///                         "E" para EXCLUSÃO
        /// </param>
        /// <param name="Valor_anterior"> Registro anterior</param>
        /// <param name="Valor_atual"> Registro atual</param>
        /// <param name="origem"> código da tabela </param>
        /// <param name="codigo1"> Chave inteiro principal </param>
        /// <param name="codigo2"> Chave inteiro estrangeira </param>
        /// <param name="codigo3"> Chave string estrangeira </param>
        /// <param name="codigo4"> Chave string estrangeira </param>
        /// <param name="codigo5"> Chave string estrangeira e tabela</param>
        /// <param name="codigo6"> Chave string estrangeira e operadora</param>
        /// <param name="data_ini"></param>
        /// <param name="data_fin"></param>
        /// <param name="ocorrencia"> Descrição dispensar</param>
        /// <returns></returns>
        public int Gravar(bool aux_compl, int Sistema, string Usuario, string Funcao, char Operacao, object Valor_anterior, object Valor_atual, bool PrepararAntesDepois, int origem, int? codigo1, int? codigo2, string codigo3, string codigo4, string codigo5, string codigo6, DateTime? data_ini, DateTime? data_fin, string ocorrencia)
        {
            try
            {
                if (PrepararAntesDepois)
                {
                    // Same markup step as the 8-argument overload; here the keys, dates and
                    // ocorrencia pass through unchanged.
                    PrepararLogComString(Valor_anterior.ToString(), Valor_atual.ToString());
                    Valor_anterior = _Antes.ToString();
                    Valor_atual = _Depois.ToString();
                }
                
                return Gravar(aux_compl, Sistema, Usuario, Funcao, Operacao, Valor_anterior, Valor_atual, origem, codigo1, codigo2, codigo3, codigo4, codigo5, codigo6, data_ini, data_fin, ocorrencia);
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
        /// Utilize este método para nao informar chave estrangeiras
        /// </summary>
        /// <param name="Sistema"></param>
        /// <param name="Usuario"></param>
        /// <param name="Funcao"></param>
        /// <param name="Operacao"> "I" para INSERT
        ///                         "A" para ALTERAÇÃO
        ///                         "E" para EXCLUSÃO
        /// </param>
        /// <param name="Valor_anterior"></param>
        /// <param name="Valor_atual"></param>
        /// <returns></returns>
        public int Gravar(bool aux_compl, int Sistema, string Usuario, string Funcao, char Operacao, object Valor_anterior, object Valor_atual)
        {
            try
            {
                // No markup step: the values go to the service as given, with the same defaults
                // for keys and dates as the 8-argument overload.
                return Gravar(aux_compl, Sistema, Usuario, Funcao, Operacao, Valor_anterior, Valor_atual, 0, null, null, null, null, null, null, DateTime.Now, DateTime.Now, "");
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
        /// Utilize este método se for informar chave estrangeiras
        /// </summary>
        /// <param name="Sistema"></param>
        /// <param name="Usuario"></param>
        /// <param name="Funcao"></param>
        /// <param name="Operacao"> "I" para INSERT
        ///                         "A" para ALTERAÇÃO
        ///                         "E" para EXCLUSÃO
        /// </param>
        /// <param name="Valor_anterior"> Registro anterior</param>
        /// <param name="Valor_atual"> Registro atual</param>
        /// <param name="origem"> código da tabela </param>
        /// <param name="codigo1"> Chave inteiro principal </param>
        /// <param name="codigo2"> Chave inteiro estrangeira </param>
        /// <param name="codigo3"> Chave string estrangeira </param>
        /// <param name="codigo4"> Chave string estrangeira </param>
        /// <param name="codigo5"> Chave string estrangeira e tabela</param>
        /// <param name="codigo6"> Chave string estrangeira e operadora</param>
        /// <param name="data_ini"></param>
        /// <param name="data_fin"></param>
        /// <param name="ocorrencia"> Descrição dispensar</param>
        /// <returns></returns>
        public int Gravar(bool aux_compl, int Sistema, string Usuario, string Funcao, char Operacao, object Valor_anterior, object Valor_atual, int origem, int? codigo1, int? codigo2, string codigo3, string codigo4, string codigo5, string codigo6, DateTime? data_ini, DateTime? data_fin, string ocorrencia)
        {
            try
            {
                // The only Gravar that reaches the service. It appends Parametros.IdentifCliente
                // at call time and returns GravarLog's int unchanged. Operacao is sent as any
                // char; no check against 'I', 'A' or 'E' happens here.
                return oComplementos.GravarLog(aux_compl, Sistema, Usuario, Funcao, Operacao, Valor_anterior, Valor_atual, origem, codigo1, codigo2, codigo3, codigo4, codigo5, codigo6, data_ini, data_fin, ocorrencia, Parametros.IdentifCliente);                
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
        /// Builds before/after markup from a table: row 0 is the before state, row 1 the after
        /// state, and any further rows are ignored. Results go to _Antes and _Depois rather than
        /// being returned.
        /// </summary>
        public void PrepararLog(DataTable table)
        {
            _Antes = null;
            _Depois = null;

            // A null or empty table leaves both fields null. Because this return comes before the
            // try, the finally block does not run, so such a table is not disposed.
            if (table == null || table.Rows.Count == 0)
                return;
            
            int ret = 0;
            string vObjeto = string.Empty;
            DataRow drAntes = null;
            DataRow drDepois = null;
            System.Text.StringBuilder sbl_Antes = new System.Text.StringBuilder();
            System.Text.StringBuilder sbl_Depois = new System.Text.StringBuilder();

            try
            {
                string fmtB = "<b>{0}</b>: {1}";
                string fmtStrong = "<b class='alt'>{0}</b>: {1}";

                if (table.Rows.Count > 0) {
                    drAntes = table.Rows[0];
                }
            
                if (table.Rows.Count > 1) {
                    drDepois = table.Rows[1];
                }

                // Columns come from row 0's table, which is the same table, so both rows are read
                // with the same column names.
                foreach (DataColumn c in drAntes.Table.Columns)
                {

                    vObjeto = string.Empty;

                    // Byte-array columns are shown as the text "<objeto>" on both sides instead of
                    // their contents.
                    if (c.DataType.ToString() == "System.Byte[]") { 
                        vObjeto = "<objeto>"; 
                    } else { 
                        vObjeto = string.Empty; 
                    }
                    
                    // With only one row there is nothing to compare against, so every column
                    // counts as equal and no column is highlighted.
                    if (drDepois == null)
                        ret = 0;
                    else
                        ret = drAntes[c.ColumnName].ToString().CompareTo(drDepois[c.ColumnName].ToString());

                    // Example: columns Nome and Idade with rows (Ana, 30) and (Ana, 31) give
                    // before "<b>Nome</b>: Ana<br><b class='alt'>Idade</b>: 30<br>"; only the
                    // column whose text differs gets class 'alt'.
                    sbl_Antes.AppendFormat((ret != 0 ? fmtStrong : fmtB), c.ColumnName, ((vObjeto == string.Empty) ? drAntes[c.ColumnName].ToString() : vObjeto));
                    sbl_Antes.AppendFormat("<br>");

                    if (drDepois != null)
                    {
                        sbl_Depois.AppendFormat((ret != 0 ? fmtStrong : fmtB), c.ColumnName, ((vObjeto == string.Empty) ? drDepois[c.ColumnName].ToString() : vObjeto));
                        sbl_Depois.AppendFormat("<br>");
                    }
                }

                if (sbl_Antes.ToString() != string.Empty)
                {
                    _Antes = sbl_Antes.ToString();
                }

                // With a single row the after builder stays empty, so _Depois remains null.
                if (sbl_Depois.ToString() != string.Empty)
                {
                    _Depois = sbl_Depois.ToString();
                }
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
                sbl_Antes = null;
                sbl_Depois = null;
                drAntes = null;
                drDepois = null;
                // When the table had rows, it is disposed here even after an exception, so the
                // caller must not use it after this call.
                if (table != null) { table.Dispose(); }
            }
        }

        /// <summary>
        /// Adds msg to a comma-separated list unless it is already there. Example: host "a,b" with
        /// msg "c" gives "a,b,c", while msg "b" leaves "a,b". The check is a substring match, so
        /// msg "a" is also skipped when host is "ab", and an empty msg never changes host.
        /// </summary>
        public string IncluirMsg(string host, string msg)
        {
            if (!host.Contains(msg))
            {
                // The comma is added only before a second or later entry, so a list that starts
                // empty gets no leading comma.
                if(host != string.Empty)
                {
                    host = host + ",";
                }

                host = host + msg;
            }
            return host;
        }
        #endregion

        #region Procedures/Functions Privadas

        /// <summary>
        /// Compares two texts line by line and adds class 'alt' to the &lt;b&gt; and &lt;strong&gt;
        /// tags of lines that differ. Results go to _Antes and _Depois.
        /// </summary>
        private void PrepararLogComString(string pAntes, string pDepois)
        {
            _Antes = null;
            _Depois = null;

            // If either side is null or blank, there is nothing to pair, so both texts are stored
            // as given with no markup.
            if (string.IsNullOrWhiteSpace(pAntes) || string.IsNullOrWhiteSpace(pDepois))
            {
                _Antes = pAntes;
                _Depois = pDepois;
                return;
            }

            int ret = 0;
            string linhaAntes = string.Empty;
            string linhaDepois = string.Empty;
            System.Text.StringBuilder sbl_Antes = null;
            System.Text.StringBuilder sbl_Depois = null;
            System.IO.StringReader str_Antes = null;
            System.IO.StringReader str_Depois = null;

            try
            {
                sbl_Antes = new System.Text.StringBuilder();
                sbl_Depois = new System.Text.StringBuilder();
                str_Antes = new System.IO.StringReader(pAntes);
                str_Depois = new System.IO.StringReader(pDepois);
                                
                // Reads both texts in step until both run out. Once the shorter text has ended,
                // its side gets empty lines, because AppendLine(null) writes only a newline.
                while (true)
                {
                    linhaAntes = str_Antes.ReadLine();
                    linhaDepois = str_Depois.ReadLine();

                    if(linhaAntes == null && linhaDepois == null)
                    {
                        break;
                    }

                    // Lines are compared only when both are non-blank. A blank or missing line on
                    // either side counts as equal, so added or removed lines are never
                    // highlighted.
                    if (!string.IsNullOrWhiteSpace(linhaAntes) && !string.IsNullOrWhiteSpace(linhaDepois))
                    {
                        ret = linhaAntes.CompareTo(linhaDepois);
                    }
                    else
                    {
                        ret = 0;
                    }

                    // Example: "<b>Nome</b>: Ana" against "<b>Nome</b>: Bia" differ, so the before
                    // line becomes "<b class='alt'>Nome</b>: Ana" and the after line gets the same
                    // change; equal lines are copied unchanged.
                    sbl_Antes.AppendLine((ret != 0 ? linhaAntes.Replace("<b>", "<b class='alt'>").Replace("<strong>", "<strong class='alt'>") : linhaAntes));
                    sbl_Depois.AppendLine((ret != 0 ? linhaDepois.Replace("<b>", "<b class='alt'>").Replace("<strong>", "<strong class='alt'>") : linhaDepois));
                }

                if (sbl_Antes.ToString() != string.Empty)
                {
                    _Antes = sbl_Antes.ToString();
                }

                if (sbl_Depois.ToString() != string.Empty)
                {
                    _Depois = sbl_Depois.ToString();
                }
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
                sbl_Antes = null;
                sbl_Depois = null;
                // Both readers are closed in finally, so they are released even when the loop
                // throws.
                if (str_Antes != null)
                {
                    str_Antes.Close();
                    str_Antes.Dispose();
                }
                if (str_Depois != null)
                {
                    str_Depois.Close();
                    str_Depois.Dispose();
                }
            }
        }
        #endregion
    }
}
