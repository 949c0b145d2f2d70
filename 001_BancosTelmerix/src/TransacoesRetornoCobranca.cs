/*
 * Pairs an integer count with a decimal amount in one mutable object.
 */
namespace BancosTelmerix
{
    public class TransacoesRetornoCobranca
    {
        public int Qtde { get; set; }
        public decimal Valor { get; set; }

        /// <summary>
        /// Stores both arguments as given, with no check on negative values.
        /// </summary>
        public TransacoesRetornoCobranca(int qtde, decimal valor)
        {
            Qtde = qtde;
            Valor = valor;
        }
    }
}
