using System.Collections;
using System.Collections.Generic; //  Utilizado pela SortedList
using System.Diagnostics; //  Para usar o Process_GS
using System.Security.Cryptography.X509Certificates; //  Para a estrutura X509Certificate2
using System.Security.Cryptography;
using PriveLin;
using SyvaVia;
using RenriRo;

namespace RenriRo
{ /// <comstamp>31/07/2023</comstamp>
    /// <summary>
    /// Resposável pelo intercâmbio de informações entre o campo de retorno do GN_PROCESSO e as variáveis presentes no aplicativo
    /// </summary>
    public
    partial class Retorno_Processamento : Comunicacao
    {
        /// <summary>
        /// Ocorrências que representam falhas no servidor do governo
        /// </summary>
        private static List<int> ocorrenciasServidor = new List<int> { 0, 1, 2 };
    }
}
