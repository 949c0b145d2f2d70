/*
 * Holds the filters for a received-cheques report and renders them as an HTML summary of labelled
 * lines separated by <br />. The constructor stores each argument as given, records the process
 * class name in NomeClasse and sets ProcessoTipo to its enum default. ToString reads the same
 * fields and prints most missing values as empty text.
 */
using DALTelmerix;
using System;
using System.Data.Common;

namespace ObteRa
{
    [Serializable]
    public class RelChequesRecebidos : Processo
    {
        #region VARIÁVEIS LOCAIS
        /// <summary>
        /// These filters are nullable. ToString prints a missing filter as empty text, except for a
        /// missing start date, which drops the period line entirely.
        /// </summary>
        protected internal Nullable<DateTime> _dtIni, _dtFin;
        protected internal Nullable<int> _SelecaoCheques, _CodTerminal;
        protected internal Nullable<DateTime> _DtTerminal;
        protected internal Nullable<int> _CodBanco, _ContaBancaria;
        protected internal string _Usuario;
        #endregion
		
        #region CONSTRUTORES
        public RelChequesRecebidos(Nullable<DateTime> Data_Inicial, Nullable<DateTime> Data_Final, Nullable<int> SelecaoCheques, Nullable<int> Terminal, Nullable<DateTime> Dt_Terminal, Nullable<int> Cod_Banco, Nullable<int> Conta_Bancaria)
        {
            _dtIni = Data_Inicial;
            _dtFin = Data_Final;
            _SelecaoCheques = SelecaoCheques;
            _CodTerminal = Terminal;
            _DtTerminal = Dt_Terminal;
            _CodBanco = Cod_Banco;
            _ContaBancaria = Conta_Bancaria;
            // default(ProcessoTipo) is the enum's zero value.
            base.ProcessoTipo = default(ProcessoTipo);
            // Records the class name that NomeClasse holds for this request.
            base.NomeClasse = "RelChequesRecebidosProcess,ObteRa";
        }
        #endregion

        #region MÉTODOS
        public override String ToString()
        {
            System.Text.StringBuilder strMsgBuilder = new System.Text.StringBuilder(String.Empty);

            // The period line appears only when a start date exists. Equal dates print as a single
            // day; otherwise a null end date prints as empty.
            if (_dtIni != null)
                if (_dtIni == _dtFin)
                {
                    strMsgBuilder.AppendFormat("<strong>Período de movimento</strong>: {0}", _dtIni.Value.ToString("dd/MM/yyyy"));
                    strMsgBuilder.Append("<br />");
                }
                else
                {
                    strMsgBuilder.AppendFormat("<strong>Período do movimento</strong>: {0} até {1}", _dtIni.Value.ToString("dd/MM/yyyy"), _dtFin.HasValue ? _dtFin.Value.ToString("dd/MM/yyyy") : "");
                    strMsgBuilder.Append("<br />");
                }
                    

            String StrSelecao = "";
            if (_SelecaoCheques == 0)
                StrSelecao = "Todos";
            else if (_SelecaoCheques == 1)
                StrSelecao = "A depositar";
            else if (_SelecaoCheques == 2)
                StrSelecao = "Depositados";

            strMsgBuilder.AppendFormat("<strong>Seleção</strong>: {0}", StrSelecao);
            strMsgBuilder.Append("<br />");

            // A null terminal prints as empty text through Nullable.ToString.
            strMsgBuilder.AppendFormat("<strong>Terminal</strong>: {0}", _CodTerminal.ToString());
            strMsgBuilder.Append("<br />");

            String StrData;
            if (_DtTerminal == null) StrData = "";
            else StrData = _DtTerminal.Value.ToString("dd/MM/yyyy");
            strMsgBuilder.AppendFormat("<strong>Data</strong>: {0}", StrData);
            strMsgBuilder.Append("<br />");

            String StrCodBanco;
            if (_CodBanco == null) StrCodBanco = "";
            else StrCodBanco = _CodBanco.ToString().Trim().PadLeft(4, '0');
            strMsgBuilder.AppendFormat("<strong>Banco</strong>: {0}", StrCodBanco);
            strMsgBuilder.Append("<br />");

            String StrContaBancaria;
            if (_ContaBancaria == null) StrContaBancaria = "";
            else StrContaBancaria = _ContaBancaria.ToString();
            strMsgBuilder.AppendFormat("<strong>Conta Bancária</strong>: {0}", StrContaBancaria);
            strMsgBuilder.Append("<br />");

            return strMsgBuilder.ToString();
        }

        #endregion
    }
}
