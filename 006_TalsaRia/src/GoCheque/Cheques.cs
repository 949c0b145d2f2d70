/*
 * Holds one cheque's data and turns it into print output by one of two paths, chosen by the
 * constructor used. The serial constructor creates _Porta, whose settings are checked there, so
 * Imprimir and ImprimirVerso write text blocks to it. The other constructor leaves _Porta null;
 * both methods then return "OK" at once, and the caller fills dtCheque with Grava_Cheque_dtCheque.
 * The Verso properties share the _Verso array, and _Impressora decides how many of its lines the
 * back sends.
 */
using System;
using System.Data;
using System.Globalization;
using System.Text;

namespace GoCheque
{
    /// <summary>
    /// One cheque: lays out its front (amount, amount in words, payee, city, date, crossing) and its back
    /// (up to eight lines). A serial cheque printer receives the texts; on a printer of the operating system
    /// the front goes to dtCheque, which the cheque template prints.
    /// </summary>
    public class Cheques
    {
        #region Declarações
        private readonly Impressora _Impressora;
        private readonly PortaImpressora _Porta;
        private readonly bool _Matricial;
        private readonly bool _FormularioContinuo;
        /// <summary>
        /// Verso1 to Verso8 read and write indexes 0 to 7; LinhasVerso is at most 8, so the back
        /// loop stays in range.
        /// </summary>
        private readonly string[] _Verso = new string[8];
        /// <summary>
        /// Fixes the number format whatever the machine's culture: 1234.5 becomes "1.234,50" in
        /// ValorFormatado.
        /// </summary>
        private static readonly CultureInfo _Cultura = new CultureInfo("pt-BR");
        #endregion

        #region Construtores
        /// <summary>A printer of the operating system; matricial picks the dot-matrix layout.</summary>
        public Cheques(bool matricial, bool formularioContinuo, Impressora impressora, int numero, int banco, string cidade, DateTime data, string favorecido, decimal valor)
        {
            _Matricial = matricial;
            _FormularioContinuo = formularioContinuo;
            _Impressora = impressora;
            Numero_Cheque = numero;
            Banco = banco;
            Cidade = cidade;
            Data = data;
            Favorecido = favorecido;
            Valor = valor;
        }

        /// <summary>A cheque printer on a serial port.</summary>
        public Cheques(string porta, string paridade, string bitsDados, string stopBits, string velocidade, Impressora impressora, int banco, string cidade, DateTime data, string favorecido, decimal valor)
        {
            // The PortaImpressora constructor throws on a blank port, a speed that is not a
            // positive integer or data bits outside 5 to 8, so no Cheques is built; Numero_Cheque,
            // Matricial and FormularioContinuo keep their defaults on this path.
            _Porta = new PortaImpressora(porta, paridade, bitsDados, stopBits, velocidade);
            _Impressora = impressora;
            Banco = banco;
            Cidade = cidade;
            Data = data;
            Favorecido = favorecido;
            Valor = valor;
        }
        #endregion

        #region Propriedades
        public int Numero_Cheque { get; set; }
        public int Banco { get; set; }
        public string Cidade { get; set; }
        public DateTime Data { get; set; }
        public string Favorecido { get; set; }
        public decimal Valor { get; set; }
        public bool AnoQuatroDigitos { get; set; }
        public bool CruzarCheque { get; set; }
        public bool Matricial { get { return _Matricial; } }
        public bool FormularioContinuo { get { return _FormularioContinuo; } }
        public DataTable dtCheque { get; private set; }

        public string Verso1 { get { return _Verso[0]; } set { _Verso[0] = value; } }
        public string Verso2 { get { return _Verso[1]; } set { _Verso[1] = value; } }
        public string Verso3 { get { return _Verso[2]; } set { _Verso[2] = value; } }
        public string Verso4 { get { return _Verso[3]; } set { _Verso[3] = value; } }
        public string Verso5 { get { return _Verso[4]; } set { _Verso[4] = value; } }
        public string Verso6 { get { return _Verso[5]; } set { _Verso[5] = value; } }
        public string Verso7 { get { return _Verso[6]; } set { _Verso[6] = value; } }
        public string Verso8 { get { return _Verso[7]; } set { _Verso[7] = value; } }

        /// <summary>Lines the printer's back takes.</summary>
        public int LinhasVerso { get { return _Impressora != null && _Impressora.Nome == Impressoras.EpsonTMU950D ? 2 : 8; } }
        #endregion

        #region Métodos
        public string ValorFormatado { get { return Valor.ToString("#,##0.00", _Cultura); } }

        public string Extenso { get { return new SyraNor.Utility().Extenso_Valor(Valor); } }

        /// <summary>
        /// Day padded to two digits: 5 gives "05".
        /// </summary>
        public string Dia { get { return Data.Day.ToString("00"); } }

        public string Mes { get { return new SyraNor.Utility().RetornaMes(Data.Month); } }

        /// <summary>
        /// Without AnoQuatroDigitos only the last two digits of the year are printed.
        /// </summary>
        public string Ano { get { return AnoQuatroDigitos ? Data.Year.ToString("0000") : Data.ToString("yy"); } }

        /// <summary>Prints the front: "OK", or the reason it could not be printed.</summary>
        public string Imprimir()
        {
            try
            {
                // A null _Porta means the operating-system constructor: nothing is sent, and the
                // front reaches the printer through dtCheque.
                if (_Porta == null)
                    return "OK";

                StringBuilder texto = new StringBuilder();
                // The bank code is padded to three digits: 1 gives "001".
                texto.AppendLine("BANCO " + Banco.ToString("000"));
                texto.AppendLine("VALOR " + ValorFormatado);
                texto.AppendLine("EXTENSO " + Extenso);
                texto.AppendLine("FAVORECIDO " + Favorecido);
                texto.AppendLine("CIDADE " + Cidade + ", " + Dia + " DE " + Mes + " DE " + Ano);
                if (CruzarCheque)
                    texto.AppendLine("CRUZADO");
                texto.AppendLine();
                _Porta.Enviar(texto.ToString());
                return "OK";
            }
            catch (Exception ex)
            {
                // Failures come back as the message rather than as an exception, so callers must
                // compare the result with "OK".
                return ex.Message;
            }
        }

        /// <summary>Prints the back lines the printer takes: "OK", or the reason it could not be printed.</summary>
        public string ImprimirVerso()
        {
            try
            {
                if (_Porta == null)
                    return "OK";

                StringBuilder texto = new StringBuilder();
                texto.AppendLine("VERSO");
                // LinhasVerso is 2 when the printer's name equals EpsonTMU950D, whose aliases
                // share its value, and 8 otherwise or with no printer; so Verso3 to Verso8 are not
                // sent to that printer, and a null line is sent empty to keep the count.
                for (int i = 0; i < LinhasVerso; i++)
                    texto.AppendLine(_Verso[i] ?? string.Empty);
                texto.AppendLine();
                _Porta.Enviar(texto.ToString());
                return "OK";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>Keeps the cheque's front in dtCheque, the table the cheque template prints.</summary>
        public void Grava_Cheque_dtCheque()
        {
            Utility oUtil = new Utility();
            DataTable tabela = new DataTable();
            oUtil.CriaEstrutua_Tabela_Cheque(tabela);
            oUtil.Adiciona_Cheque(tabela, Numero_Cheque, Banco, Valor, Favorecido, Cidade, Data, AnoQuatroDigitos, CruzarCheque);
            // The table is built completely before it is assigned, and each call replaces dtCheque
            // instead of adding to it; it stays null until the first call.
            dtCheque = tabela;
        }
        #endregion
    }
}
