using System.Data;

namespace SyvaVia.Models
{
    /// <summary>
    /// Descrição de um parâmetro para csDALTelmerix.CriarComando(comando, tipo, timeout, parametros).
    /// </summary>
    public class ParametroDb
    {
        public DbType? Tipo { get; set; }
        public string Nome { get; set; }
        public object Valor { get; set; }
        public bool SetDBNull { get; set; }
        public bool? Nulavel { get; set; }
        public ParameterDirection? Direcao { get; set; }
        public int? Tamanho { get; set; }
        public string Coluna { get; set; }
    }
}
