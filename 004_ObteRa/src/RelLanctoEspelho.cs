/*
 * Carries the filter choices of a payment-mirror report request as a Processo and turns them into
 * a readable HTML summary. One constructor takes the full filter set. The other takes only a key,
 * a batch number, a user and a system code, and sets every other filter to empty or "all". Both
 * constructors stamp the same process type, class-name string and mapping flag, and copy the
 * first/last condominium into Codigo1/Codigo2. ToString writes one "<strong>label</strong>:
 * value<br />" line per filter, and the field _Sistema decides which lines appear and how the
 * range line is labelled.
 */
using System.Collections.Generic;
using System;
using System.Text;
using SyvaVia;

/// <summary>
/// With this attribute, every field below is part of the object's runtime serialized form, so a new
/// field changes that form too.
/// </summary>
[Serializable]
public class RelLanctoEspelho : Processo
{
    /// <summary>
    /// ToString shows 0 as "Relatório" and 1 as "Modelo", and only 1 adds the model-name line; any
    /// other value prints an empty label.
    /// </summary>
    protected internal int _TipoRelatorio;
    protected internal DateTime? _DataInclusao;
    protected internal int? _Nro_Lancto_Ini;
    protected internal int? _Nro_Lancto_Fin;
    /// <summary>
    /// This pair is shown as a "Condomínio", "Locador" or "Empresa" range depending on _Sistema,
    /// and it is also copied into Codigo1/Codigo2 by both constructors.
    /// </summary>
    protected internal int? _CondominioInicial;
    protected internal int? _CondominioFinal;
    protected internal DateTime? _Vencto_Ini;
    protected internal DateTime? _Vencto_Fin;
    protected internal int? _Gerente;
    protected internal string _Usuario;
    protected internal string _TipoLancamento;
    /// <summary>
    /// ToString expects one of 'T' (all), the digits '0' to '9' or the upper-case letters 'A' to
    /// 'Q'; any other character prints an empty payment type.
    /// </summary>
    protected internal char _TipoPagto;
    protected internal int? _ContaContabil;
    protected internal string _UsuarioSegPlano;
    protected internal DateTime? _Pagto_Ini;
    protected internal DateTime? _Pagto_Fin;
    /// <summary>
    /// If either this field or _Lote_PE is greater than zero, ToString prints only the single
    /// catalog-link line and ignores every other filter.
    /// </summary>
    protected internal int? _Chave;
    protected internal int? _Lote_PE;
    protected internal int? _Id_Modelo;
    protected internal string _Nome_Modelo;
    protected internal List<Reports_Variaveis> _Variaveis;
    protected internal int? _Sistema;

    public RelLanctoEspelho(int TpRelatorio, DateTime? Data_Inclusao, int? Nro_Lancto_Ini, int? Nro_Lancto_Fin, int? Condominio_Inicial, int? Condominio_Final, DateTime? Vencto_Ini, DateTime? Vencto_Fin, int? Gerente, string Usuario, string TipoLancamento, char TipoPagto, int? ContaContabil, string usuarioSegPlano,
        DateTime? Pagto_Ini, DateTime? Pagto_Fin, int? Chave, int? Lote_PE, int? Sistema, int? _Id_Modelo, string Nome_Modelo, List<Reports_Variaveis> _Variaveis)
    {
        _TipoRelatorio = TpRelatorio;
        _DataInclusao = Data_Inclusao;
        _Nro_Lancto_Ini = Nro_Lancto_Ini;
        _Nro_Lancto_Fin = Nro_Lancto_Fin;
        _CondominioInicial = Condominio_Inicial;
        _CondominioFinal = Condominio_Final;
        _Vencto_Ini = Vencto_Ini;
        _Vencto_Fin = Vencto_Fin;
        _Gerente = Gerente;
        _Usuario = Usuario;
        _TipoLancamento = TipoLancamento;
        _TipoPagto = TipoPagto;
        _ContaContabil = ContaContabil;
        _UsuarioSegPlano = usuarioSegPlano;
        _Pagto_Ini = Pagto_Ini;
        _Pagto_Fin = Pagto_Fin;
        // The parameters _Id_Modelo and _Variaveis have the same names as the fields, so "this."
        // is required here; without it the parameter would be assigned to itself and the field
        // would stay null.
        this._Id_Modelo = _Id_Modelo;
        _Nome_Modelo = Nome_Modelo;
        this._Variaveis = _Variaveis;
        _Chave = Chave;
        _Sistema = Sistema;
        _Lote_PE = Lote_PE;
        // Both constructors set the same values for these four inherited members, so a change to
        // the class-name string has to be made in both places.
        ProcessoTipo = ProcessoTipo.Relatorios;
        NomeClasse = "RelLanctoEspelhoProcess,ObteRa";
        Mapeado = true;
        // These are copied from the fields just assigned, so they hold the condominium range given
        // to this constructor.
        Codigo1 = _CondominioInicial;
        Codigo2 = _CondominioFinal;
    }

    /// <summary>
    /// Builds the catalog-link request: only the key, batch, system and _UsuarioSegPlano are taken
    /// from the arguments, while _Usuario stays null and Codigo1/Codigo2 therefore end up null.
    /// </summary>
    public RelLanctoEspelho(int? Chave, int? Lote_PE, string usuario, int? Sistema)
    {
        _TipoRelatorio = 0;
        _DataInclusao = null;
        _Nro_Lancto_Ini = null;
        _Nro_Lancto_Fin = null;
        _CondominioInicial = null;
        _CondominioFinal = null;
        _Vencto_Ini = null;
        _Vencto_Fin = null;
        _Gerente = null;
        _Usuario = null;
        _TipoLancamento = "T";
        _TipoPagto = 'T';
        _ContaContabil = null;
        _UsuarioSegPlano = usuario;
        _Pagto_Ini = null;
        _Pagto_Fin = null;
        _Id_Modelo = null;
        _Nome_Modelo = null;
        _Variaveis = null;
        _Chave = Chave;
        _Lote_PE = Lote_PE;
        _Sistema = Sistema;
        ProcessoTipo = ProcessoTipo.Relatorios;
        NomeClasse = "RelLanctoEspelhoProcess,ObteRa";
        Mapeado = true;
        Codigo1 = _CondominioInicial;
        Codigo2 = _CondominioFinal;
    }

    public override string ToString()
    {
        StringBuilder sbSiteInfo = new StringBuilder(string.Empty);

        // These are lifted nullable comparisons, so a null value compares as false. For example,
        // Chave = null and Lote_PE = 5 takes this branch, and both null falls through to the full
        // listing.
        if (this._Chave > 0 || this._Lote_PE > 0)
        {
            sbSiteInfo.AppendFormat("<strong>{0}</strong>: {1}", "Tipo de relatório", "Vínculo do espelho de pagamentos ao catálogo de documentos");
            sbSiteInfo.Append("<br />");
        }
        else
        {
            var strTipoRelatorio = string.Empty;
            // A value other than 0 or 1 leaves strTipoRelatorio empty, and the line is still
            // written with a blank value.
            switch (this._TipoRelatorio)
            {
                case 0:
                    strTipoRelatorio = "Relatório";
                    break;
                case 1:
                    strTipoRelatorio = "Modelo";
                    break;

            }
            sbSiteInfo.AppendFormat("<strong>{0}</strong>: {1}", "Tipo de relatório", strTipoRelatorio);
            sbSiteInfo.Append("<br />");

            // A null argument to AppendFormat is formatted as empty text, so a missing date still
            // gives a "Data de inclusão:" line with nothing after it.
            sbSiteInfo.AppendFormat("<strong>{0}</strong>: {1}", "Data de inclusão", this._DataInclusao != null ? Convert.ToDateTime(_DataInclusao).ToString("dd/MM/yyyy") : null);
            sbSiteInfo.Append("<br />");

            // The accounting-account line appears only for the accounts-payable screen system; for
            // any other _Sistema, including null, it is omitted.
            if (this._Sistema == (int)EntidadeCodigo.TelaConContasPagar)
            {
                sbSiteInfo.AppendFormat("<strong>{0}</strong>: {1}", "Conta contábil", this._ContaContabil);
                sbSiteInfo.Append("<br />");
            }

            // Only the start value is tested. With start 5 and end null this prints "5 até " with
            // an empty end, and with start null the else branch prints the label with an empty
            // value.
            if (this._Nro_Lancto_Ini != null)
            {
                {
                    sbSiteInfo.AppendFormat("<strong>{0}</strong>: {1} até {2}", "Número do lançamento", this._Nro_Lancto_Ini, this._Nro_Lancto_Fin);
                    sbSiteInfo.Append("<br />");
                }
            }
            else
            {
                sbSiteInfo.AppendFormat("<strong>{0}</strong>: {1}", "Número do lançamento", this._Nro_Lancto_Ini);
                sbSiteInfo.Append("<br />");
            }

            // The same start/end pair gets a different label for each of these three systems; for
            // any other _Sistema no range line is written at all.
            if (this._Sistema == (int)EntidadeCodigo.TelaConContasPagar)
            {
                if (this._CondominioInicial != null)
                {
                    sbSiteInfo.AppendFormat("<strong>{0}</strong>: {1} até {2}", "Condomínio", this._CondominioInicial, this._CondominioFinal);
                    sbSiteInfo.Append("<br />");
                }
                else
                {
                    sbSiteInfo.AppendFormat("<strong>{0}</strong>: {1}", "Condomínio", this._CondominioInicial);
                    sbSiteInfo.Append("<br />");
                }
            }
            else if (this._Sistema == (int)EntidadeCodigo.TelaImoAluguel)
            {
                if (this._CondominioInicial != null)
                {
                    sbSiteInfo.AppendFormat("<strong>{0}</strong>: {1} até {2}", "Locador", this._CondominioInicial, this._CondominioFinal);
                    sbSiteInfo.Append("<br />");
                }
                else
                {
                    sbSiteInfo.AppendFormat("<strong>{0}</strong>: {1}", "Locador", this._CondominioInicial);
                    sbSiteInfo.Append("<br />");
                }
            }
            else if (this._Sistema == (int)EntidadeCodigo.TelaCondoEspelho)
            {
                if (this._CondominioInicial != null)
                {
                    sbSiteInfo.AppendFormat("<strong>{0}</strong>: {1} até {2}", "Empresa", this._CondominioInicial, this._CondominioFinal);
                    sbSiteInfo.Append("<br />");
                }
                else
                {
                    sbSiteInfo.AppendFormat("<strong>{0}</strong>: {1}", "Empresa", this._CondominioInicial);
                    sbSiteInfo.Append("<br />");
                }
            }

            // Same pattern as the entry-number range: the "até" form is used only when the start
            // date exists, and each date is formatted as day/month/year.
            if (this._Vencto_Ini != null)
            {
                sbSiteInfo.AppendFormat("<strong>{0}</strong>: {1} até {2}", "Vencimento", this._Vencto_Ini != null ? Convert.ToDateTime(_Vencto_Ini).ToString("dd/MM/yyyy") : null, this._Vencto_Fin != null ? Convert.ToDateTime(_Vencto_Fin).ToString("dd/MM/yyyy") : null);
                sbSiteInfo.Append("<br />");
            }
            else
            {
                sbSiteInfo.AppendFormat("<strong>{0}</strong>: {1}", "Vencimento", this._Vencto_Ini != null ? Convert.ToDateTime(_Vencto_Ini).ToString("dd/MM/yyyy") : null);
                sbSiteInfo.Append("<br />");
            }

            // The manager line is limited to the accounts-payable and rental screen systems.
            if (this._Sistema == (int)EntidadeCodigo.TelaConContasPagar || this._Sistema == (int)EntidadeCodigo.TelaImoAluguel)
            {
                sbSiteInfo.AppendFormat("<strong>{0}</strong>: {1}", "Gerente", this._Gerente);
                sbSiteInfo.Append("<br />");
            }

            sbSiteInfo.AppendFormat("<strong>{0}</strong>: {1}", "Usuário", this._Usuario);
            sbSiteInfo.Append("<br />");

            var strTipoLancamento = string.Empty;
            // If _TipoLancamento is null or not one of "T", "R" or "P", no case matches and the
            // line shows an empty value.
            switch (this._TipoLancamento)
            {
                case "T":
                    strTipoLancamento = "Todos";
                    break;
                case "R":
                    strTipoLancamento = "Real";
                    break;
                case "P":
                    strTipoLancamento = "Projetado";
                    break;
            }
            sbSiteInfo.AppendFormat("<strong>{0}</strong>: {1}", "Tipo de lançamento", strTipoLancamento);
            sbSiteInfo.Append("<br />");

            var strTipoPagamento = string.Empty;
            // The char is converted to a one-character string so it can match these string cases;
            // matching is exact, so a lower-case 'a' falls through and prints an empty value.
            switch (this._TipoPagto.ToString())
            {
                case "T":
                    strTipoPagamento = "Todos";
                    break;
                case "0":
                    strTipoPagamento = "Dinheiro";
                    break;
                case "1":
                    strTipoPagamento = "Cheque consolidado por favorecido";
                    break;
                case "2":
                    strTipoPagamento = "Cheque individual";
                    break;
                case "3":
                    strTipoPagamento = "Cheque consolidado por favorecido e conta contábil";
                    break;
                case "4":
                    strTipoPagamento = "Débito em conta corrente";
                    break;
                case "5":
                    strTipoPagamento = "Crédito em conta corrente";
                    break;
                case "6":
                    strTipoPagamento = "Cheque em O.P.";
                    break;
                case "7":
                    strTipoPagamento = "T.E.D.";
                    break;
                case "8":
                    strTipoPagamento = "Ficha de compensação";
                    break;
                case "9":
                    strTipoPagamento = "Pagamento suspenso";
                    break;
                case "A":
                    strTipoPagamento = "Autorização débito C/C - Consolidado por favorecido";
                    break;
                case "B":
                    strTipoPagamento = "Autorização débito C/C - Consolidado por favorecido e conta contábil";
                    break;
                case "C":
                    strTipoPagamento = "Autorização débito C/C - Individual";
                    break;
                case "D":
                    strTipoPagamento = "GPS";
                    break;
                case "E":
                    strTipoPagamento = "Pagamento de concessionárias";
                    break;
                case "F":
                    strTipoPagamento = "DARF";
                    break;
                case "G":
                    strTipoPagamento = "Emissão de cheque salário";
                    break;
                case "H":
                    strTipoPagamento = "DARF com código de barras";
                    break;
                case "I":
                    strTipoPagamento = "FGTS";
                    break;
                case "J":
                    strTipoPagamento = "IPTU com código de barras";
                    break;
                case "K":
                    strTipoPagamento = "ISS com código de barras";
                    break;
                case "L":
                    strTipoPagamento = "Autorização débito C/C";
                    break;
                case "M":
                    strTipoPagamento = "DARE-SP";
                    break;
                case "N":
                    strTipoPagamento = "DAS com código de barras";
                    break;
                case "O":
                    strTipoPagamento = "DCTFWeb";
                    break;
                case "P":
                    strTipoPagamento = "Pix Transferências";
                    break;
                case "Q":
                    strTipoPagamento = "Pix QR Code";
                    break;
            }
            sbSiteInfo.AppendFormat("<strong>{0}</strong>: {1}", "Tipo de pagamento", strTipoPagamento);
            sbSiteInfo.Append("<br />");

            // Payment dates follow the same rule as due dates: the range form only when the start
            // date is set.
            if (this._Pagto_Ini != null)
            {
                sbSiteInfo.AppendFormat("<strong>{0}</strong>: {1} até {2}", "Pagamento", this._Pagto_Ini != null ? Convert.ToDateTime(_Pagto_Ini).ToString("dd/MM/yyyy") : null, this._Pagto_Fin != null ? Convert.ToDateTime(_Pagto_Fin).ToString("dd/MM/yyyy") : null);
                sbSiteInfo.Append("<br />");
            }
            else
            {
                sbSiteInfo.AppendFormat("<strong>{0}</strong>: {1}", "Pagamento", this._Pagto_Ini != null ? Convert.ToDateTime(_Pagto_Ini).ToString("dd/MM/yyyy") : null);
                sbSiteInfo.Append("<br />");
            }

            // The model name is listed only for report type 1, which matches the "Modelo" label
            // chosen at the top of this branch.
            if (this._TipoRelatorio == 1)
            {
                sbSiteInfo.AppendFormat("<strong>{0}</strong>: {1}", "Modelo", this._Nome_Modelo);
                sbSiteInfo.Append("<br />");
            }
        }

        // The result always holds at least one line, because both branches write the report-type
        // line.
        return sbSiteInfo.ToString();
    }
}
