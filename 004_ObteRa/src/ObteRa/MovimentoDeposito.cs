/*
 * Carries the input for the deposit report and one query over deposits. The constructor with
 * arguments fills the fields that MovimentoDepositoProcess.ProcessaQuery sends to
 * GLBSP_MOVIMENTO_DEPOSITO_LISTA, and it stores that class's name in NomeClasse. ToString renders
 * the same fields as an HTML summary. Listar does not use them: it runs GLBSP_DEPOSITO_LISTA with
 * its own filters and returns a DataTable.
 */
using Stimulsoft.Report;
using System;
using System.Data;
using System.Data.Common;
using System.Web;


namespace ObteRa
{
    /// <summary>
	/// Classe que representa os dados de entrada para a procedure GLBSP_MOVIMENTO_DEPOSITO_LISTA
	/// </summary>
    [Serializable]
    public class MovimentoDeposito : Processo
    {
        #region CAMPOS
        protected internal Nullable<int> _Numero;
        protected internal DateTime _Data;
        protected internal Nullable<bool> _Opcoes;
        protected internal int _Selecao;
        protected internal Nullable<int> _Banco;
        protected internal Nullable<int> _ContaBancaria;
        protected internal int _Sistema;
        protected internal string _Usuario;
        #endregion

        #region CONSTRUTORES
        /// <summary>
        /// Leaves every field at its default value and sets neither NomeClasse nor ProcessoTipo.
        /// </summary>
        public MovimentoDeposito()
        {
        }

        public MovimentoDeposito(Nullable<int> Numero, DateTime Data, Nullable<bool> Opcoes, int Selecao, Nullable<int> Banco, Nullable<int> ContaBancaria, int sistema)
        {
            try
            {
                _Numero = Numero;
                _Data = Data;
                _Opcoes = Opcoes;
                _Selecao = Selecao;
                _Banco = Banco;
                _ContaBancaria = ContaBancaria;
                _Sistema = sistema;
                base.NomeClasse = "ObteRa.MovimentoDepositoProcess,ObteRa";
                base.ProcessoTipo = ProcessoTipo.PageReport;
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }
        #endregion

        #region MÉTODOS
        public override string ToString()
        {
            System.Text.StringBuilder strMsgBuilder = new System.Text.StringBuilder(string.Empty);

            // A null _Numero prints as empty text, since Nullable<int>.ToString returns an empty
            // string when there is no value.
            strMsgBuilder.AppendFormat("<strong>Número do depósito:</strong> {0}", _Numero.ToString());
            strMsgBuilder.Append("<br />");

            // The slash in this format is replaced by the current culture's date separator.
            strMsgBuilder.AppendFormat("<strong>Data do depósito:</strong> {0}", _Data.ToString("dd/MM/yyyy"));
            strMsgBuilder.Append("<br />");

            // Null and false both print Não.
            strMsgBuilder.AppendFormat("<strong>Incluir novos cheques:</strong> {0}", (_Opcoes == true ? "Sim" : "Não"));
            strMsgBuilder.Append("<br />");
			
			String selecao = "";
            // The selection value is filled in only when new cheques are included or no deposit
            // number was given. Otherwise the line prints with an empty value.
            if (_Opcoes == true || _Numero.ToString() == "")
            {
				// Selection 0 reads Conta Bancaria; every other value reads Banco.
				if(_Selecao.ToString() == "0")
					selecao = "Conta Bancaria";
				else
					selecao = "Banco";
            }
            strMsgBuilder.AppendFormat("<strong>Seleção:</strong> {0}", selecao);
            strMsgBuilder.Append("<br />");
			
			strMsgBuilder.AppendFormat("<strong>Código do banco:</strong> {0}", _Banco.ToString());
			strMsgBuilder.Append("<br />");

            strMsgBuilder.AppendFormat("<strong>Código da conta bancária:</strong> {0}", _ContaBancaria.ToString());
            strMsgBuilder.Append("<br />");
			
            return strMsgBuilder.ToString();
        }
		#endregion

		#region LIST

		/// <summary>
		/// Lista os lançamentos do relatório de depósitos, emitido como comprovante de depósito no validador de caixa
		/// </summary>
		public DataTable Listar(Nullable<int> Deposito_Ini, Nullable<int> Deposito_Fin, Nullable<DateTime> Data_Ini, Nullable<DateTime> Data_Fin, Nullable<int> Terminal, Nullable<int> ContaBancaria)
        {
			DataTable	objDataTable =	new DataTable();

			// Uses the DAL's parameterless constructor, whereas the process class passes a
			// connection string.
			DALTelmerix.csDALTelmerix	objDAL = new DALTelmerix.csDALTelmerix();

			DbCommand objComm = null;
			objComm = objDAL.Cria_Comando("GLBSP_DEPOSITO_LISTA");
			objComm.CommandType	=	CommandType.StoredProcedure;
			
			DbParameter[] colParametros	=	new DbParameter[6]; 
						 colParametros[0] = objDAL.Cria_Parametro("@p_Deposito_Ini");
						 colParametros[1] = objDAL.Cria_Parametro("@p_Deposito_Fin");
						 colParametros[2] = objDAL.Cria_Parametro("@p_Data_Ini");
						 colParametros[3] = objDAL.Cria_Parametro("@p_Data_Fin");
						 colParametros[4] = objDAL.Cria_Parametro("@p_Terminal");
						 colParametros[5] = objDAL.Cria_Parametro("@p_ContaBancaria");

			for (int i = 0; i < colParametros.Length; i++)
				colParametros[i].IsNullable = true;

			// Null arguments are assigned as they are to parameters already marked nullable.
			colParametros[0].Value = Deposito_Ini;
			colParametros[1].Value = Deposito_Fin;
			colParametros[2].Value = Data_Ini;
			colParametros[3].Value = Data_Fin;
			colParametros[4].Value = Terminal;
			colParametros[5].Value = ContaBancaria;

			objComm.Parameters.AddRange(colParametros);

			try
			{
				objDAL.ExecuteQuery(ref objComm, ref objDataTable);
				return objDataTable;
			}
			catch (GoException goex) { throw new GoException(goex.Message); }
			catch (GoExceptionOperacional goexo) { throw new GoExceptionOperacional(goexo.Message); }
			catch (Exception ex) { throw new GoExceptionOperacional(ex.Message); }
			finally
			{
				objDataTable.Dispose();
				objDAL = null;
				objComm.Dispose();
				colParametros = null;
			} 
		} 

		#endregion

	}
}
