using System;
using System.IO;
using System.Text;

namespace GoCheque
{
    /// <summary>
    /// Stand-in for the cheque printer device on a serial port: instead of sending the text to the port it
    /// appends it to the file named after the port (e.g. COM1.txt) in the configuration folder.
    /// </summary>
    public class PortaImpressora
    {
        private readonly string _Porta;

        public PortaImpressora(string porta, string paridade, string bitsDados, string stopBits, string velocidade)
        {
            int numero;
            if (string.IsNullOrWhiteSpace(porta))
                throw new Exception("Porta da impressora não informada.");
            if (!int.TryParse(velocidade, out numero) || numero <= 0)
                throw new Exception("Velocidade da porta da impressora inválida.");
            if (!int.TryParse(bitsDados, out numero) || numero < 5 || numero > 8)
                throw new Exception("Bits de dados da porta da impressora inválidos.");
            _Porta = porta.Trim();
        }

        public string Arquivo
        {
            get { return Path.Combine(new Config().Pasta, _Porta + ".txt"); }
        }

        public void Enviar(string texto)
        {
            Directory.CreateDirectory(new Config().Pasta);
            File.AppendAllText(Arquivo, texto, Encoding.UTF8);
        }
    }
}
