using System.Data;

namespace BancosTelmerix
{
    /// <summary>
    /// Banks that register a boleto online; the error code and description of the last call
    /// are read afterwards.
    /// </summary>
    public interface ICobrancaOnline
    {
        void CobrancaOnline(DataRow conta, DataRow boleto);
        string CO_Cod_Erro();
        string CO_Descr_Erro();
    }
}
