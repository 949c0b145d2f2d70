/*
 * Synchronises locally stored parameter keys with a remote license web service, using a version
 * number for each key. Atualiza_Chaves first makes sure every listed key exists locally, seeding a
 * missing one with an encrypted "0". It then compares each local version key's decrypted value
 * with the remote one. When the remote value is higher, it copies every remote entry of that key
 * family into the parameter table. Verifica_Chave and Chaves_Sel read the local table, and they,
 * like the writes, pass the system code only when it is above zero.
 */
using ControlesTelmerix;
using SyvaVia.wsgosoft;
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

public class Chaves
{
    /// <summary>
    /// Created on the first Atualiza_Chaves call and reused afterwards.
    /// </summary>
    private WsLicenca _WsLicenca;
    private int? _CodigoCliente = null;
    private int _CodigoSistema = 0;
    /// <summary>
    /// Comma-separated key names, each possibly wrapped in single quotes; split into single names
    /// in one place and passed whole as a list in another.
    /// </summary>
    private string _IdentificadorChaves = string.Empty;
    private string _Chave = string.Empty;

    public Chaves(string IdentificadorChaves, string Chave, int CodigoCliente, int CodigoSistema)
    {
        this._IdentificadorChaves = IdentificadorChaves;
        this._Chave = Chave;
        this._CodigoCliente = CodigoCliente;
        this._CodigoSistema = CodigoSistema;
    }

    public void Atualiza_Chaves()
    {
        DataTable table = null;
        bool ichaveNova = true;

        try
        {
            if (this._WsLicenca == null)
            {
                this._WsLicenca = new WsLicenca();
                // When the app setting exists, the configured URL replaces the proxy's own.
                if (ConfigurationManager.AppSettings["wsgosoft.wslicenca"] != null)
                {
                    this._WsLicenca.Url = ConfigurationManager.AppSettings["wsgosoft.wslicenca"].ToString();
                }

            }
            // Access value fetched once and passed to every Chaves_Lista call; the second argument
            // joins the client and system codes, each padded to four digits, e.g. client 12 and
            // system 3 give "00120003".
            var skModuloAcessoUsuario = this._WsLicenca.Get_Acesso(this._Chave, this._CodigoCliente.ToString().PadLeft(4, '0') + this._CodigoSistema.ToString().PadLeft(4, '0'));

            ParamSistema ps = new ParamSistema();
            foreach (string ichave in this._IdentificadorChaves.Split(','))
            {
                // A missing key is created with an encrypted "0" as its version, so any remote
                // version above 0 counts as newer below. The lookup uses the name with its quotes,
                // while the stored name has them stripped.
                if (!this.Verifica_Chave(ichave))
                {
                    if (this._CodigoSistema > 0)
                    {
                        ps.GravaParametros("U", 0, ichave.Replace("'", ""), SolvaDex.CryptorEngine.Encrypt("0", true), null, this._CodigoSistema);
                    }
                    else
                    {
                        ps.GravaParametros("U", 0, ichave.Replace("'", ""), SolvaDex.CryptorEngine.Encrypt("0", true), null);
                    }
                }
            }

            // Chaves_Sel yields one row per local key, holding the key name and its decrypted
            // version.
            foreach (DataRow chave_valor in this.Chaves_Sel(this._CodigoSistema, this._IdentificadorChaves).Rows)
            {
                table = this._WsLicenca.Chaves_Lista(this._CodigoSistema, chave_valor["chave"].ToString(), skModuloAcessoUsuario);

                if (table.Rows.Count > 0)
                {
                    int ichave_local = Convert.ToInt32(chave_valor["versao"].ToString());

                    // Only the first remote row is compared: local 3 with remote 5 sets
                    // ichaveNova, remote 3 or lower clears it, and an empty remote result clears
                    // it as well.
                    if (Convert.ToInt32(SolvaDex.CryptorEngine.Decrypt(table.Rows[0]["valor"].ToString(), true)) > ichave_local) ichaveNova = true;
                    else ichaveNova = false;

                }
                else
                {
                    ichaveNova = false;
                }

                if (ichaveNova)
                {
                    table = null;
                    // The follow-up query uses the key name without "_Versao" (e.g.
                    // "Relatorio_Versao" becomes "Relatorio"), and each returned row is written
                    // exactly as the service delivered it, with no encryption applied here.
                    table = this._WsLicenca.Chaves_Lista(this._CodigoSistema, chave_valor["chave"].ToString().Replace("_Versao", ""), skModuloAcessoUsuario);

                    foreach (DataRow dr in table.Rows)
                    {
                        if (this._CodigoSistema > 0)
                        {
                            ps.GravaParametros("U", 0, dr["chave"].ToString(), dr["valor"].ToString(), null, this._CodigoSistema);
                        }
                        else
                        {
                            ps.GravaParametros("U", 0, dr["chave"].ToString(), dr["valor"].ToString(), null);
                        }
                    }
                }
            }
        }
        catch (Exception err)
        {
            // Only the message is rethrown; the stack trace and inner exception are dropped.
            throw new Exception(err.Message);
        }
    }

    /// <summary>
    /// Returns true when the local table holds at least one parameter matching param, and false for
    /// a null or empty result.
    /// </summary>
    public bool Verifica_Chave(string param)
    {
        ParamSistema ds = null;
        ArrayList al_resultado = null;

        try
        {
            ds = new ParamSistema();

            if (this._CodigoSistema > 0)
            {
                al_resultado = ds.ListaParametros(0, param, this._CodigoSistema);
            }
            else
            {
                al_resultado = ds.ListaParametros(0, param);
            }
            if ((al_resultado != null) && (al_resultado.Count > 0))
            {
                return true;
            }
            else
            {
                return false;
            };
        }
        catch (Exception err)
        {
            throw new Exception(err.Message);
        }
        finally
        {
            ds = null;
            al_resultado = null;
        }
    }

    /// <summary>
    /// Returns a table of key names with their decrypted integer versions, or null when nothing is
    /// found. Each stored value must decrypt to an integer string, otherwise Convert.ToInt32
    /// throws.
    /// </summary>
    protected DataTable Chaves_Sel(int? sistema, string chaves)
    {
        ParamSistema ds = null;
        ArrayList al_resultado = null;
        DataTable dt_chaves = null;

        try
        {
            ds = new ParamSistema();

            if (this._CodigoSistema > 0)
            {
                al_resultado = ds.ListaParametrosValor(0, chaves, this._CodigoSistema);
            }
            else
            {
                al_resultado = ds.ListaParametrosValor(0, chaves);
            }
            if (al_resultado.Count == 0)
            {
                return null;
            }
            else
            {
                dt_chaves = new DataTable();
                dt_chaves.Columns.Add("chave", Type.GetType("System.String"));
                dt_chaves.Columns.Add("versao", Type.GetType("System.Int32"));

                for (int i = 0; i < al_resultado.Count; i++)
                {
                    // Only even indexes start a row, taking the name at i and its value at i+1.
                    if ((i % 2) == 0)
                    {
                        dt_chaves.Rows.Add(new object[] { al_resultado[i].ToString(), Convert.ToInt32(SolvaDex.CryptorEngine.Decrypt(al_resultado[i + 1].ToString(), true)) });
                    };
                };
                return dt_chaves;
            };
        }
        catch (Exception err)
        {
            throw new Exception(err.Message);
        }
        finally
        {
            // Clearing these locals does not affect the table already returned to the caller.
            ds = null;
            al_resultado = null;
            dt_chaves = null;
        }
    }
}
