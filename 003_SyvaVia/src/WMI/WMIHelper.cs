using System;
using System.IO;
using System.Management;

namespace WMI
{
    /// <summary>Dados do sistema operacional (classe WMI Win32_OperatingSystem).</summary>
    public class OSInformation
    {
        public string Caption { get; set; }
        /// <summary>Data de instalação no formato WMI (yyyyMMddHHmmss...).</summary>
        public string InstallDate { get; set; }
    }

    public static class WMIHelper
    {
        /// <summary>
        /// Lê Win32_OperatingSystem do computador (usuário e senha vazios: credenciais correntes).
        /// Onde não há WMI (Mono fora do Windows) dá o nome do sistema operacional e nenhuma data de
        /// instalação, e o chamador usa as alternativas dele para a data.
        /// </summary>
        public static OSInformation FillOSInformation(string computador, string usuario, string senha)
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                return new OSInformation { Caption = Environment.OSVersion.VersionString };
            var opcoes = new ConnectionOptions();
            if (!string.IsNullOrEmpty(usuario))
            {
                opcoes.Username = usuario;
                opcoes.Password = senha;
            }
            var escopo = new ManagementScope(@"\\" + computador + @"\root\cimv2", opcoes);
            escopo.Connect();
            using (var busca = new ManagementObjectSearcher(escopo, new ObjectQuery("SELECT Caption, InstallDate FROM Win32_OperatingSystem")))
            {
                foreach (ManagementObject mo in busca.Get())
                {
                    return new OSInformation
                    {
                        Caption = Convert.ToString(mo["Caption"]),
                        InstallDate = Convert.ToString(mo["InstallDate"])
                    };
                }
            }
            throw new InvalidOperationException("Win32_OperatingSystem não encontrado");
        }
    }
}
