/*
 * Reads three report options for the current user and system from the parameter store and sets the
 * matching boolean properties. chavesOpcoes builds the key list that LeituraOpcoes hands to
 * ParamSistema.ListaValoresParametros, together with the stored system code. Each returned row is
 * matched to a property by searching its key text. Options with no row keep their default of
 * false. Failures are rethrown as new exceptions of the same type, carrying only the message.
 */
using DALTelmerix;
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.Security;
using SyvaVia;

public class OpcoesRelOcorrenciaCnd
{
    private int _Sistema = 0;
    private string _StringConexao = string.Empty;
    private string _NomeUsuario = string.Empty;

    public bool SepararLote { get; set; }
    public bool PagosSemMulta { get; set; }
    public bool SomenteOcorrencia { get; set; }

    public OpcoesRelOcorrenciaCnd()
    {
        // The parameterless constructor keeps the system code returned here in _Sistema for the
        // lookup.
        _StringConexao = BaseUtility.Retorna_StringConexao();
        // Needs a logged-in Membership user, because the user name becomes part of every option
        // key.
        _NomeUsuario = Membership.GetUser().UserName.ToString();
        _Sistema = BaseUtility.GetCodigoSistema();
    }

    public OpcoesRelOcorrenciaCnd(string StringConexao, string NomeUsuario, int Sistema)
    {
        _StringConexao = StringConexao;
        _NomeUsuario = NomeUsuario;
        _Sistema = Sistema;
    }

    /// <summary>
    /// Call this after construction to fill the three properties; it reads the options only and
    /// saves nothing.
    /// </summary>
    public void LeituraOpcoes()
    {
        try
        {
            ParamSistema p = new ParamSistema(_StringConexao);
            DataTable dt = p.ListaValoresParametros(0, chavesOpcoes(), _Sistema);

            foreach (DataRow drow in dt.Rows)
            {
                // Matching uses Contains on the whole key rather than equality, so the user and
                // screen prefix before the option name does not matter.
                if (drow["chave"].ToString().Contains("ckbSeparaPorLote"))
                {
                    // Convert.ToBoolean accepts a bool column or the strings "True" and "False" in
                    // any letter case.
                    SepararLote = Convert.ToBoolean(drow["valor"]);
                    continue;
                }

                if (drow["chave"].ToString().Contains("ckbImpPagosSemMulta"))
                {
                    PagosSemMulta = Convert.ToBoolean(drow["valor"]);
                    continue;
                }

                if (drow["chave"].ToString().Contains("ckbImpSomenteOcorrencia"))
                {
                    SomenteOcorrencia = Convert.ToBoolean(drow["valor"]);
                    continue;
                }

            }

            dt.Dispose();

        }
        catch (GoException gx)
        {
            throw new GoException(gx.Message);
        }
        catch (GoExceptionOperacional ogx)
        {
            throw new GoExceptionOperacional(ogx.Message);
        }
        catch (System.Exception sx)
        {
            throw new Exception(sx.Message);
        }

    }

    /// <summary>
    /// Returns a comma-separated SQL string list of three keys in the form
    /// 'user|CND@RelOcorrenciasBaixa|option'. For example, user o'neil gives
    /// 'o''neil|CND@RelOcorrenciasBaixa|ckbImpPagosSemMulta','o''neil|…|ckbImpSomenteOcorrencia','o''neil|…|ckbSeparaPorLote'.
    /// </summary>
    private string chavesOpcoes()
    {
        // Doubles single quotes so that a quote in the user name stays inside the quoted literal.
        string usuario = _NomeUsuario == null ? null : _NomeUsuario.Replace("'", "''");

        System.Text.StringBuilder sbuilder = new System.Text.StringBuilder();

        sbuilder.Append("'");
        sbuilder.Append(usuario);
        sbuilder.Append("|CND@RelOcorrenciasBaixa|ckbImpPagosSemMulta");

        sbuilder.Append("',");
        sbuilder.Append("'");
        sbuilder.Append(usuario);
        sbuilder.Append("|CND@RelOcorrenciasBaixa|ckbImpSomenteOcorrencia");

        sbuilder.Append("',");
        sbuilder.Append("'");
        sbuilder.Append(usuario);
        sbuilder.Append("|CND@RelOcorrenciasBaixa|ckbSeparaPorLote");
        sbuilder.Append("'");

        return sbuilder.ToString();
    }

}
