using System;
using System.Data;
using SyvaVia;

/// <summary>
/// Modelos de cheque (.mrt) por banco e por conta bancária, para impressora laser/jato ou matricial.
/// Ficam nos parâmetros do sistema administrativo (paramsistema_adm), coluna imagem, com as chaves
/// MODELOCHEQUE_BANCO / MODELOCHEQUE_CONTA (+ "_MATRICIAL") e o código do banco ou da conta, os
/// mesmos que TabelaBancos.BancosListaModeloCheque e ContasBancarias.ListarContasBancariasModeloCheque leem.
/// </summary>
public class ModelosCheque
{
    public ModelosCheque()
    {
    }

    private static string Chave(string tipo, bool Matricial)
    {
        return "MODELOCHEQUE_" + tipo + (Matricial ? "_MATRICIAL" : "");
    }

    /// <summary>Modelo do banco; null quando não há modelo gravado.</summary>
    public byte[] Modelo_Cheque_Banco(int banco, bool Matricial)
    {
        return Modelo(banco, Chave("BANCO", Matricial));
    }

    /// <summary>Modelo da conta bancária; null quando não há modelo gravado.</summary>
    public byte[] Modelo_Cheque_ContaBancaria(int Conta, bool Matricial)
    {
        return Modelo(Conta, Chave("CONTA", Matricial));
    }

    /// <summary>Conta 0 grava o modelo do banco; outra conta, o modelo da conta.</summary>
    public void Grava_Modelo_Cheque(int Banco, int Conta, bool Matricial, byte[] Modelo)
    {
        if (Conta != 0)
            new ParamSistema().GravaParametros("U", Conta, Chave("CONTA", Matricial), null, Modelo, Sigla.STM_ADM);
        else
            new ParamSistema().GravaParametros("U", Banco, Chave("BANCO", Matricial), null, Modelo, Sigla.STM_ADM);
    }

    /// <summary>
    /// Tira o modelo da conta: a imagem volta a nula, e a conta passa a usar o modelo do banco.
    /// </summary>
    public void ExcluiModeloCheque(int Conta, bool Matricial)
    {
        new ParamSistema().GravaParametros("U", Conta, Chave("CONTA", Matricial), null, null, Sigla.STM_ADM);
    }

    private static byte[] Modelo(int codigo, string chave)
    {
        DataTable dt = new ParamSistema().ListaValoresParametros(codigo, chave, Sigla.STM_ADM);
        if (dt == null || dt.Rows.Count == 0 || !dt.Columns.Contains("imagem") || dt.Rows[0]["imagem"] == DBNull.Value)
            return null;
        return (byte[])dt.Rows[0]["imagem"];
    }
}
