/*
 * Holds the filters for a DIRF conference report request as a serializable Processo and describes
 * them as HTML for display. The constructor tags the request with ProcessoTipo.RelDirf and names
 * RelConferenciaDirfProcess in NomeClasse. That class takes this object in its constructor and
 * reads these fields to run its query.
 */
using System;
using System.Data.Common;
using System.Text;
using DALTelmerix;
using Stimulsoft.Report;



[Serializable]
public class RelConferenciaDirf : Processo
{
    #region "Propriedades da Classe"
    protected internal Boolean _condominio;
    protected internal Boolean _imoveis;
    protected internal Boolean _gerenContab;

    protected internal int? _condominioInicial;
    protected internal int? _condominioFinal;
    protected internal int? _locadorInicial;
    protected internal int? _locadorFinal;
    protected internal int? _empresaInicial;
    protected internal int? _empresaFinal;
    protected internal int _anoBase;
    protected internal string _codBeneficiario;
    protected internal bool _temGerencial;

    protected internal string _usuario;
    protected internal int _codSistema;
    #endregion

    #region "Construtor"
    public RelConferenciaDirf(Boolean condominio, Boolean imoveis, Boolean gerenContab,
        int? condominioInicial, int? condominioFinal,
        int? locadorInicial, int? locadorFinal,
        int? empresaInicial, int? empresaFinal,
        int anoBase, string codBeneficiario, bool temGerencial, string usuario, int codSistema)
    {
        _condominio = condominio;
        _imoveis = imoveis;
        _gerenContab = gerenContab;
        _condominioInicial = condominioInicial;
        _condominioFinal = condominioFinal;
        _locadorInicial = locadorInicial;
        _locadorFinal = locadorFinal;
        _empresaInicial = empresaInicial;
        _empresaFinal = empresaFinal;
        _anoBase = anoBase;
        _codBeneficiario = codBeneficiario;
        _temGerencial = temGerencial;
        _usuario = usuario;
        _codSistema = codSistema;
        this.ProcessoTipo = ProcessoTipo.RelDirf;
        NomeClasse = "RelConferenciaDirfProcess,ObteRa";
    }
    #endregion

    #region "Propriedade usado no BarraProcesso"
    /// <summary>
    /// Each range line appears only when its flag is set, and a null bound formats as empty text;
    /// for example, condominio true with bounds 1 and null gives "Condomínios: 1 até ". The Ano
    /// base and Beneficiário lines always appear, and each line ends in a br tag.
    /// </summary>
    public override string ToString()
    {
        StringBuilder objDesc = new StringBuilder();

        if (_condominio)
        {
            objDesc.AppendFormat("<strong>Condomínios</strong>: {0} até {1}", _condominioInicial, _condominioFinal);
            objDesc.Append("<br />");
        }
        if (_imoveis)
        {
            objDesc.AppendFormat("<strong>Locadores</strong>: {0} até {1}", _locadorInicial, _locadorFinal);
            objDesc.Append("<br />");
        }
        if (_gerenContab)
        {
            objDesc.AppendFormat("<strong>Empresas</strong>: {0} até {1}", _empresaInicial, _empresaFinal);
            objDesc.Append("<br />");
        }

        objDesc.AppendFormat("<strong>Ano base</strong>: {0}", _anoBase);
        objDesc.Append("<br />");

        objDesc.AppendFormat("<strong>Beneficiário</strong>: {0}", _codBeneficiario);
        objDesc.Append("<br />");

        return objDesc.ToString();
    }
    #endregion
}
