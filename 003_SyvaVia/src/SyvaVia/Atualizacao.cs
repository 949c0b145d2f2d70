/*
 * Checks whether the running application and its database agree on version, using stored
 * parameters read through ParamSistema and the local licence read through Licenca.
 * ListaParametrosValor returns a flat list in which each key is followed by its value, so a key's
 * value sits at the next index. Each value is decrypted with SolvaDex.CryptorEngine.Decrypt before
 * use. PrecisaAtualizar and ComparaVersao_Aplicativo_Db compare decrypted values with the licence
 * or with each other, Verifica_Atualizacao only tests whether a parameter exists, and
 * SistemasEmAtualizacao lists system codes from a direct query. Each method creates its own
 * helpers, so the methods share no state and need no call order.
 */
using SolvaDex;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;

namespace SyvaVia
{
    public class Atualizacao
    {
        /// <summary>
        /// Verificar se aplicativo esta precisando atualizar
        /// </summary>
        /// <returns></returns>
        public bool PrecisaAtualizar()
        {
            ArrayList valores = null;
            string VersaoAtual = string.Empty;
            Licenca objLicenca = null;

            try
            {
                ParamSistema objParamSistema = new ParamSistema();
                objLicenca = new Licenca(BaseUtility.GetCodigoSistema());
                objLicenca.LeLicenca();

                // The key is passed already wrapped in quotes, in the same form as the key list
                // built in ComparaVersao_Aplicativo_Db. Because the list holds each key followed
                // by its value, index 1 is the stored value of REQUER_ATUALIZACAO.
                valores = objParamSistema.ListaParametrosValor(0, "'REQUER_ATUALIZACAO'");

                // No stored requirement, or a blank one, means no update is needed.
                if (valores == null || valores.Count == 0) return false;

                VersaoAtual = valores[1].ToString();

                if (string.IsNullOrWhiteSpace(VersaoAtual)) return false;

                // A stored value that cannot be decrypted is treated as requiring an update
                // instead of failing the call.
                try
                {
                    VersaoAtual = SolvaDex.CryptorEngine.Decrypt(VersaoAtual, true);
                }
                catch
                {
                    return true;
                }

                // An update is needed only when the licence version orders before the required
                // version; an equal or later version returns false.
                if (objLicenca.Versao.CompareTo(VersaoAtual) < 0) return true;

                return false;

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                objLicenca = null;
            }
        }

        /// <summary>
        /// verificação de integridade db x version
        /// </summary>
        /// <returns></returns>
        public bool Verifica_Atualizacao()
        {
            ArrayList valores = null;
            string VersaoAtual = string.Empty;
            try
            {
                ParamSistema objParamSistema = new ParamSistema();
                valores = objParamSistema.ListaParametrosValor(0, "'DATABASE_ATUAL'");

                // Any entry for DATABASE_ATUAL counts; its value is not read or decrypted.
                if (valores != null && valores.Count > 0)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
            }
        }

        /// <summary>
        /// verificação geral de versões
        /// </summary>
        [Obsolete("Verificação realizada diretamente no portal, atraves de app_offline de cada aplicacao")]
        public DataTable SistemasEmAtualizacao()
        {
            DALTelmerix.csDALTelmerix objDal = new DALTelmerix.csDALTelmerix();

            // The query returns the constant 50 for each DATABASE_ATUAL row, so any such row puts
            // code 50 in the result.
            System.Data.Common.DbCommand objComando = objDal.Cria_Comando("SELECT 50 AS sistema FROM dbo.paramsistema_adm WHERE CHAVE = 'DATABASE_ATUAL'");
            DataTable dt_retorno = new DataTable();

            objDal.ExecuteQuery(ref objComando, ref dt_retorno);

            // Only the keys of this map are used below, as the system codes added to the result.
            Dictionary<int, string> d_sistemas_enc = new Dictionary<int, string>();
            d_sistemas_enc[85] = "condo";
            d_sistemas_enc[82] = "folha";
            d_sistemas_enc[88] = "gerencial";
            d_sistemas_enc[90] = "imoveis";
            d_sistemas_enc[89] = "notas";
            d_sistemas_enc[50] = "config";

            // Qualquer alteração realizada no DB entra aqui, atualizado todos os sistemas
            if (dt_retorno.Rows.Count > 0 && !(dt_retorno.Rows[0]["sistema"] is System.DBNull) && dt_retorno.Rows[0]["sistema"].ToString() == "50")
            {
                // When the marker row exists, one row is added for each other code, so a single
                // marker row gives six codes in all: 50 plus 85, 82, 88, 90 and 89.
                foreach (int w in d_sistemas_enc.Where(w => w.Key != 50).Select(s => s.Key))
                {
                    DataRow drSis = dt_retorno.NewRow();
                    drSis["sistema"] = w;

                    dt_retorno.Rows.Add(drSis);
                }

                return dt_retorno;
            }

            if (!dt_retorno.Columns.Contains("sistema")) dt_retorno.Columns.Add("sistema", typeof(int));

            DataTable dt_apl = new DataTable();

            if (dt_apl.Rows.Count > 0)
            {
                foreach (DataRow dr in dt_apl.Rows)
                {
                    try
                    {
                        int codSistema = int.Parse(dr["sistema"].ToString());
                        string versao = dr["versao"].ToString();
                        string requer = dr["requer"].ToString();
                        bool WasManted = false;

                        try
                        {
                            if (!string.IsNullOrWhiteSpace(versao))
                            {
                                versao = SolvaDex.CryptorEngine.Decrypt(versao, true);
                            }
                            else
                            {
                                WasManted = true;
                            }

                            if (!WasManted)
                            {
                                if (!string.IsNullOrWhiteSpace(requer))
                                {
                                    requer = SolvaDex.CryptorEngine.Decrypt(requer, true);
                                }

                                WasManted = (versao.CompareTo(requer) < 0) ? true : false;
                            }
                        }
                        catch
                        {
                            WasManted = true;
                        }

                        if (WasManted)
                        {
                            DataRow drSis = dt_retorno.NewRow();
                            drSis["sistema"] = codSistema;

                            dt_retorno.Rows.Add(drSis);
                        }
                    }
                    catch
                    {

                    }
                }
            }

            return dt_retorno;
        }

        /// <summary>
        /// compara versao do aplicativo com o banco de dados 
        /// </summary>
        /// <returns></returns>
        public string ComparaVersao_Aplicativo_Db()
        {
            ParamSistema objParams = null; Licenca objLicenca = null;
            ArrayList valores = null;

            try
            {
                int sistema = BaseUtility.GetCodigoSistema();

                // The keys are built from the system code. For code 85, the server key is the
                // server identification followed by "@8503", and the module key is "TELMERIX8507".
                string Chave_Ident_Servidor = Licenca.GetIdentificacaoServidor() + "@" + sistema.ToString() + "03";
                string Chave_Versao = "VERSAO@DATABASE";
                string Chave_Modulo = "TELMERIX" + sistema.ToString() + "07";

                string iIdent_Servidor = string.Empty;
                string iVersao = string.Empty;
                int iModulo_sistema;


                objParams = new ParamSistema();
                objLicenca = new Licenca(BaseUtility.GetCodigoSistema());
                objLicenca.LeLicenca();

                string chaves = "'" + Chave_Ident_Servidor + "','" + Chave_Modulo + "','" + Chave_Versao + "'";
                // All three keys are read in one call, filtered by this system code.
                valores = objParams.ListaParametrosValor(0, chaves, sistema);

                if (valores.Count > 0)
                {
                    // The list alternates key and value, so i advances by two and valores[i + 1]
                    // is the encrypted value for key valores[i]. A value that fails to decrypt
                    // makes the whole method throw.
                    for (int i = 0; i < valores.Count; i++, i++)
                    {
                        if ((string)valores[i] == Chave_Ident_Servidor)
                        {
                            iIdent_Servidor = SolvaDex.CryptorEngine.Decrypt(valores[i + 1].ToString(), true);
                        }
                        else if ((string)valores[i] == Chave_Versao)
                        {
                            iVersao = SolvaDex.CryptorEngine.Decrypt(valores[i + 1].ToString(), true);
                        }
                        else if ((string)valores[i] == Chave_Modulo)
                        {
                            iModulo_sistema = Convert.ToInt32(SolvaDex.CryptorEngine.Decrypt(valores[i + 1].ToString(), true));
                        }
                    }
                }

                // Licence client codes 9999 and 9900 skip both checks and always receive an empty
                // string.
                if (objLicenca.CodigoCliente != 9999 && objLicenca.CodigoCliente != 9900)
                {
                    // Returns an HTML message (it contains <br>) when the database version is
                    // missing, or when it differs from the decrypted value stored under the server
                    // identification key. An empty string means the versions agree or the check
                    // was skipped.
                    if (string.IsNullOrWhiteSpace(iVersao))
                    {
                        return "Versão do banco de dados não encontrada.<br>Entre em contato com o suporte da Telmerix";
                    }
                    else if (!string.IsNullOrWhiteSpace(iVersao) && iVersao != iIdent_Servidor)
                    {
                        return "A versão do sistema não corresponde à versão do banco de dados.<br>Favor efetuar a atualização pendente.";
                    }
                }

                return "";
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                objParams = null;
                objLicenca = null;
            }
        }
    }
}
