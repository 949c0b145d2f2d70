using System;
using System.Collections.Generic;

namespace GoCheque
{
    /// <summary>
    /// Printers a cheque can be printed on. The screens of the three modules name the same printer
    /// under different names; those names are the same value, so the name saved by the configuration
    /// (Enum.ToString) is the one every screen compares with.
    /// </summary>
    public enum Impressoras
    {
        /// <summary>Printer of the operating system, printing through the cheque template; it may use continuous forms.</summary>
        Windows = 1,
        ImpressoraWindows = Windows,
        MatrizInkjetMonocromatica = Windows,
        ETHERNET = Windows,
        PCS171GT = Windows,
        Bematech_LASER = Windows,
        CEMAutenticacaoInvertida = Windows,
        DocPrintLaser = Windows,
        BematechMP4200TH = Windows,
        GenericoTXT = Windows,
        OutraImpressoraTextoPuro = Windows,
        OUTRAS = Windows,
        CONTINUO = Windows,

        /// <summary>Any other printer of the operating system (laser, ink jet), printing through the cheque template.</summary>
        Diversos = 2,
        FormularioContinuo = Diversos,
        MatrizInkjetColorida = Diversos,
        BEMATECH = Diversos,
        PCS171DT = Diversos,
        Bematech_FGL = Diversos,
        CEMAutenticacao = Diversos,
        DocPrintJato = Diversos,
        EpsonTMT88 = Diversos,
        GenericoPDF = Diversos,
        CHQ_SMARTDINAMICA = Diversos,
        GRAFICA = Diversos,
        LASER = Diversos,

        /// <summary>Cheque printer on a serial port; its back takes two lines.</summary>
        EpsonTMU950D = 3,
        EpsonTMT20 = EpsonTMU950D,
        HP_Laserjet_Colorida = EpsonTMU950D,
        FX810 = EpsonTMU950D,
        Sicoob = EpsonTMU950D,
        MATRICIAL = EpsonTMU950D,

        /// <summary>Cheque printer on a serial port; its back takes eight lines.</summary>
        BematechDP20 = 4
    }

    /// <summary>A printer of the list: the name saved in the configuration, the text shown, and the model (paper) of a serial printer.</summary>
    public class Impressora
    {
        public Impressora(Impressoras nome, string modelo)
        {
            Nome = nome;
            Modelo = modelo ?? string.Empty;
        }

        public Impressoras Nome { get; private set; }

        /// <summary>The screens compare the text shown with the printer's name, so both are the same.</summary>
        public string Display { get { return Nome.ToString(); } }

        public string Modelo { get; private set; }

        /// <summary>Printers of the operating system print through the cheque template.</summary>
        public bool Windows { get { return Nome == Impressoras.Windows || Nome == Impressoras.Diversos; } }

        public override string ToString() { return Display; }
    }

    public class ListaImpressora
    {
        public List<Impressora> _Lista;

        public ListaImpressora()
        {
            _Lista = new List<Impressora>();
            foreach (Impressoras nome in new[] { Impressoras.Windows, Impressoras.Diversos, Impressoras.EpsonTMU950D, Impressoras.BematechDP20 })
                _Lista.Add(new Impressora(nome, string.Empty));
        }

        /// <summary>The printer saved under this name, with the model (paper) saved with it.</summary>
        public Impressora GetImpressora(string nome, string papel)
        {
            Impressoras valor;
            if (string.IsNullOrEmpty(nome) || !Enum.TryParse(nome, out valor) || !Enum.IsDefined(typeof(Impressoras), valor))
                throw new Exception("Impressora de cheques não cadastrada: " + nome);
            return new Impressora(valor, papel);
        }
    }
}
