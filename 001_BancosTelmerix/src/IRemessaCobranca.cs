using System.Data;
using System.Text;

namespace BancosTelmerix
{
    /// <summary>
    /// Banks that write a collection (boleto) remittance and list the receipts inside one.
    /// </summary>
    public interface IRemessaCobranca
    {
        StringBuilder Gerar_Remessa_Cobranca(ref DataSet Movimento, int id_Remessa);
        object Recibos_Remetidos(string arq_remessa);
    }
}
