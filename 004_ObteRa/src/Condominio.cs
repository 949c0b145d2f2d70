using System;
using System.Data.Common;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Dados do condomínio usados pelas integrações (PJBank_Cobranca).
/// </summary>
public class Condominio
{
    private readonly string _stringConexao;

    public Condominio(string StringConexao)
    {
        _stringConexao = StringConexao;
    }

    /// <summary>
    /// Identificador de uma unidade para os sistemas parceiros, quando ela não tem um próprio:
    /// SHA-1 (hexadecimal) da base de dados da conexão e do código da unidade, de forma que a mesma
    /// unidade tem sempre o mesmo identificador e unidades de bases diferentes não se confundem.
    /// </summary>
    public string GetHashUnidade(int unidade)
    {
        var cs = new DbConnectionStringBuilder { ConnectionString = _stringConexao ?? string.Empty };
        object baseDados = null;
        if (!cs.TryGetValue("Initial Catalog", out baseDados) && !cs.TryGetValue("Database", out baseDados))
            cs.TryGetValue("Data Source", out baseDados);

        using (SHA1 sha = SHA1.Create())
        {
            byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(Convert.ToString(baseDados) + "|" + unidade.ToString()));
            var sb = new StringBuilder(hash.Length * 2);
            foreach (byte b in hash)
                sb.Append(b.ToString("x2"));
            return sb.ToString();
        }
    }
}
