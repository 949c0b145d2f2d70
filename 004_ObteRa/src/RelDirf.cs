/*
 * Holds the filters for a DIRF report request as a serializable Processo and renders them as an
 * HTML summary. It mirrors RelConferenciaDirf but adds _Relatorio, which here only changes the
 * first summary line. NomeClasse names RelDirfProcess instead.
 */
using System;
using System.Data.Common;
using System.Text;
using DALTelmerix;
using Stimulsoft.Report;


[Serializable]
public class RelDirf : Processo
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
    /// <summary>
    /// In the summary, 0 shows as Fonte pagadora and any other value as Beneficiário.
    /// </summary>
    protected internal int _Relatorio;
    protected internal int _Ano;
    protected internal string _Beneficiario;
    protected internal bool _temGerencial;

    protected internal string _Usuario;
    protected internal int _Sistema;
    #endregion

    #region "Construtor"
    public RelDirf(Boolean condominio, Boolean imoveis, Boolean gerenContab,
         int? condominioInicial, int? condominioFinal,
         int? locadorInicial, int? locadorFinal,
         int? empresaInicial, int? empresaFinal,
         int relatorio,int anoBase, string codBeneficiario
        , bool temGerencial, string usuario, int codSistema)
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
        _Relatorio = relatorio;
        _Ano = anoBase;
        _temGerencial = temGerencial;
        _Beneficiario = codBeneficiario;
        _Usuario = usuario;
        _Sistema = codSistema;
        this.ProcessoTipo = ProcessoTipo.RelDirf;
        NomeClasse = "RelDirfProcess,ObteRa";
    }
    #endregion

    #region "Propriedade usado no BarraProcesso"
    /// <summary>
    /// Equal bounds print one singular line and different bounds print a range. For example,
    /// condominio true with 3 and 3 gives "Condomínio: 3", while 3 and 8 gives "Condomínios: 3 até
    /// 8". Because the fields are int?, two null bounds also count as equal and print an empty
    /// value.
    /// </summary>
    public override string ToString()
    {
        StringBuilder objDesc = new StringBuilder(string.Empty);

        objDesc.AppendFormat("<strong>Relatório por</strong>: {0}", _Relatorio == 0 ? "Fonte pagadora" : "Beneficiário");
        objDesc.Append("<br />");

        if (_condominio)
        {
            if (_condominioInicial == _condominioFinal)
            {
                objDesc.AppendFormat("<strong>Condomínio</strong>: {0}", _condominioInicial);
                objDesc.Append("<br />");
            }
            else
            {
                objDesc.AppendFormat("<strong>Condomínios</strong>: {0} até {1}", _condominioInicial, _condominioFinal);
                objDesc.Append("<br />");
            }
        }
        if (_imoveis)
        {
            if (_locadorInicial == _locadorFinal)
            {
                objDesc.AppendFormat("<strong>Locador</strong>: {0}", _locadorInicial);
                objDesc.Append("<br />");
            }
            else
            {
                objDesc.AppendFormat("<strong>Locadores</strong>: {0} até {1}", _locadorInicial, _locadorFinal);
                objDesc.Append("<br />");
            }
        }
        if (_gerenContab)
        {
            if (_empresaInicial == _empresaFinal)
            {
                objDesc.AppendFormat("<strong>Empresa</strong>: {0}", _empresaInicial);
                objDesc.Append("<br />");
            }
            else
            {
                objDesc.AppendFormat("<strong>Empresas</strong>: {0} até {1}", _empresaInicial, _empresaFinal);
                objDesc.Append("<br />");
            }
        }

        objDesc.AppendFormat("<strong>Ano base</strong>: {0}", _Ano);
        objDesc.Append("<br />");
        // The Beneficiário line is skipped for a null code, but the break after it is always
        // added, so the text always ends in a br tag.
        if (_Beneficiario != null)
        {
            objDesc.AppendFormat("<strong>Beneficiário</strong>: {0}", _Beneficiario);
        }
        objDesc.Append("<br />");

        return objDesc.ToString();
    }
    #endregion
}
