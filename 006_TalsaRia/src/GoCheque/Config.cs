using System;
using System.IO;

namespace GoCheque
{
    /// <summary>
    /// The cheque printer chosen on this computer, kept in ConfigImpressora.txt (one value a line) in the
    /// TalsaRia folder on the drive of the temporary folder:
    /// no printing: one line; a printer of the operating system: name and continuous-form flag ("1"/"0");
    /// a serial printer: name, port, parity, stop bits, data bits, speed and model.
    /// </summary>
    public class Config
    {
        private readonly string _Path;
        private readonly string _FileName;

        public const string SemImpressao = "SemImpressao";

        public Config()
        {
            _Path = Path.GetTempPath().Substring(0, 2) + "\\TalsaRia";
            _FileName = _Path + "\\ConfigImpressora.txt";
        }

        public string Pasta { get { return _Path; } }

        public string[] LeConfig_Impressora()
        {
            if (!File.Exists(_FileName)) return new string[0];
            return File.ReadAllLines(_FileName);
        }

        public void GravarConfig_SemImpressao()
        {
            Gravar(SemImpressao);
        }

        public void GravarConfig_ImpressoraWindows(string nome, bool formularioContinuo)
        {
            Gravar(nome, formularioContinuo ? "1" : "0");
        }

        public void GravarConfig_Impressora(string nome, string modelo, string porta, string paridade, string stopBits, string bitsDados, string velocidade)
        {
            Gravar(nome, porta, paridade, stopBits, bitsDados, velocidade, modelo);
        }

        private void Gravar(params string[] valores)
        {
            Directory.CreateDirectory(_Path);
            File.WriteAllLines(_FileName, valores);
        }
    }
}
