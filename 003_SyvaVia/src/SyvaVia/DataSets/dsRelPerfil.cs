using System;
using System.Data;

namespace SyvaVia.DataSets
{
    /// <summary>
    /// Dados do relatório de perfil (RelatorioPerfil*.mrt): o perfil, as funções liberadas, os
    /// usuários (colunas vindas da consulta de menu do perfil) e o logotipo.
    /// </summary>
    [Serializable]
    public class dsRelPerfil : DataSet
    {
        public dsRelPerfil()
        {
            DataSetName = "dsRelPerfil";

            DataTable perfil = Tables.Add("Perfil");
            perfil.Columns.Add("id", typeof(int));
            perfil.Columns.Add("perfil", typeof(string));
            perfil.Columns.Add("sistema", typeof(string));

            DataTable funcoes = Tables.Add("Funcoes");
            funcoes.Columns.Add("id", typeof(int));
            funcoes.Columns.Add("funcao", typeof(string));

            Tables.Add("Usuario");

            DataTable logo = Tables.Add("Logo");
            logo.Columns.Add("imagem", typeof(byte[]));

            DataTable logoCondo = Tables.Add("LOGO_CONDO");
            logoCondo.Columns.Add("origem", typeof(int));
            logoCondo.Columns.Add("imagem", typeof(byte[]));
            logoCondo.Columns.Add("posicao", typeof(int));
            logoCondo.Columns.Add("rodape", typeof(byte[]));
            logoCondo.Columns.Add("existe_rodape", typeof(bool));
        }
    }
}
