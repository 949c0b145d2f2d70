using System.Data;
using System.Text;

namespace BancosTelmerix
{
    /// <summary>
    /// Banks that write a PIX QR-code remittance and list the receipts inside one.
    /// </summary>
    public interface ICobrancaPixQRCode
    {
        StringBuilder Gerar_Remessa_PIX_QRCode(ref DataSet Movimento, int id_Remessa);
        object Recibos_PIX_QRCode(string arq_remessa);
    }
}
