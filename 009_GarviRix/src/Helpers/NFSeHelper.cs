using System;
using System.Globalization;
using System.Text;

/// <summary>
/// Tratamento dos textos e números enviados nos lotes de RPS.
/// </summary>
public static class NFSeHelper
{
    private static readonly Random oRandom = new Random();

    /// <summary>
    /// Troca as letras acentuadas pelas letras sem acento ("São João" retorna "Sao Joao").
    /// </summary>
    public static string RemoverAcentos(string sTexto)
    {
        if (string.IsNullOrEmpty(sTexto))
            return sTexto;

        StringBuilder sb = new StringBuilder();
        foreach (char c in sTexto.Normalize(NormalizationForm.FormD))
        {
            if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                sb.Append(c);
        }
        return sb.ToString().Normalize(NormalizationForm.FormC);
    }

    /// <summary>
    /// Remove os acentos e os caracteres que as prefeituras não aceitam (fora do ASCII imprimível,
    /// como º, ª e °). A marcação XML e os espaços são mantidos.
    /// </summary>
    public static string RetiraCaracteresEspeciais(string sTexto)
    {
        if (string.IsNullOrEmpty(sTexto))
            return sTexto;

        StringBuilder sb = new StringBuilder();
        foreach (char c in RemoverAcentos(sTexto))
        {
            if ((c >= ' ' && c <= '~') || c == '\r' || c == '\n' || c == '\t')
                sb.Append(c);
        }
        return sb.ToString();
    }

    /// <summary>
    /// Mantém somente os dígitos.
    /// </summary>
    public static string SoNumeros(string sTexto)
    {
        StringBuilder sb = new StringBuilder();
        foreach (char c in (sTexto ?? string.Empty))
        {
            if (c >= '0' && c <= '9')
                sb.Append(c);
        }
        return sb.ToString();
    }

    /// <summary>
    /// Mantém somente os dígitos, completando com zeros à esquerda ou cortando no tamanho
    /// ("123.456-7" com 11 retorna "00001234567").
    /// </summary>
    public static string SoNumeros(string sTexto, int iTamanho)
    {
        string sNumeros = SoNumeros(sTexto);
        return sNumeros.Length < iTamanho ? sNumeros.PadLeft(iTamanho, '0') : sNumeros.Substring(0, iTamanho);
    }

    /// <summary>
    /// Mantém somente os dígitos e retira os zeros à esquerda.
    /// </summary>
    public static string SoNumerosSemZerosAEsquerda(string sTexto)
    {
        return SoNumeros(sTexto).TrimStart('0');
    }

    /// <summary>
    /// Número aleatório com a quantidade de dígitos informada.
    /// </summary>
    public static string NumeroRandom(int iDigitos)
    {
        StringBuilder sb = new StringBuilder();
        lock (oRandom)
        {
            for (int i = 0; i < iDigitos; i++)
                sb.Append(oRandom.Next(0, 10));
        }
        return sb.ToString();
    }

    /// <summary>
    /// Dígito verificador módulo 11 (pesos 2 a 9 da direita para a esquerda), como o da chave de
    /// acesso da NF-e: resto 0 ou 1 dá dígito 0.
    /// </summary>
    public static string GerarDVMod11(string sNumero)
    {
        int iSoma = 0;
        int iPeso = 2;
        for (int i = sNumero.Length - 1; i >= 0; i--)
        {
            iSoma += (sNumero[i] - '0') * iPeso;
            iPeso = iPeso == 9 ? 2 : iPeso + 1;
        }
        int iResto = iSoma % 11;
        return (iResto < 2 ? 0 : 11 - iResto).ToString();
    }
}
