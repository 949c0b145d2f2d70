/*
 * Holds PDF export settings for each license number in one shared concurrent dictionary, and
 * exposes through static properties the entry for whatever license DadosLicenca.Licenca reports at
 * the moment of the call. Callers must register an SRParamPDF with AdicionarParametro before they
 * use the other properties. Every property except ParametroCarregado throws KeyNotFoundException
 * when the current license has no entry. Getters and setters work directly on the registered
 * SRParamPDF object, so a set changes the instance stored in the dictionary and is seen by anyone
 * else holding that reference.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace SyvaVia.Telmerix.Global
{
    public static class StimulReportParamPDF
    {
        /// <summary>
        /// This is the only property that accepts a missing entry: it reads false and quietly drops
        /// writes, so it can be checked before anything has been registered.
        /// </summary>
        public static bool ParametroCarregado
        {
            get
            {
                var parametro = PegarParametro(lancarExcecao: false);
                if (parametro == null) return false;
                return parametro._ParametroCarregado;
            }
            set
            {
                var parametro = PegarParametro(lancarExcecao: false);
                if (parametro == null) return;
                parametro._ParametroCarregado = value;
            }
        }
        /// <summary>
        /// Like every property below, it throws KeyNotFoundException when the current license has
        /// no entry; reads and writes go straight to the stored object's field.
        /// </summary>
        public static bool PermitirAlteracao
        {
            get { return PegarParametro()._PermitirAlteracao; }
            set { PegarParametro()._PermitirAlteracao = value; }
        }
        public static bool PermitirAlteracaoTexto
        {
            get { return PegarParametro()._PermitirAlteracaoTexto; }
            set { PegarParametro()._PermitirAlteracaoTexto = value; }
        }
        public static bool PermitirImpressao
        {
            get { return PegarParametro()._PermitirImpressao; }
            set { PegarParametro()._PermitirImpressao = value; }
        }
        public static bool PermitirCopiar
        {
            get { return PegarParametro()._PermitirCopiar; }
            set { PegarParametro()._PermitirCopiar = value; }
        }
        public static bool PermitirAnotacoes
        {
            get { return PegarParametro()._PermitirAnotacoes; }
            set { PegarParametro()._PermitirAnotacoes = value; }
        }
        public static bool PermitirImpressaoProtegido
        {
            get { return PegarParametro()._PermitirImpressaoProtegido; }
            set { PegarParametro()._PermitirImpressaoProtegido = value; }
        }
        public static bool PermitirCopiarProtegido
        {
            get { return PegarParametro()._PermitirCopiarProtegido; }
            set { PegarParametro()._PermitirCopiarProtegido = value; }
        }
        public static int ModoResolucao
        {
            get { return PegarParametro()._ModoResolucao; }
            set { PegarParametro()._ModoResolucao = value; }
        }
        public static int Resolucao
        {
            get { return PegarParametro()._Resolucao; }
            set { PegarParametro()._Resolucao = value; }
        }
        public static float Qualidade
        {
            get { return PegarParametro()._Qualidade; }
            set { PegarParametro()._Qualidade = value; }
        }

        /// <summary>
        /// The key is the object's own _Licenca, so registering a second object with the same
        /// license replaces the first. For example, two calls with _Licenca 7 leave only the later
        /// object.
        /// </summary>
        public static void AdicionarParametro(SRParamPDF parametro)
        {
            _lista[parametro._Licenca] = parametro;
        }

        /// <summary>
        /// The lookup uses DadosLicenca.Licenca as it is at call time, so the same property can
        /// reach different entries if that value changes between calls. With lancarExcecao false, a
        /// miss returns null instead of throwing.
        /// </summary>
        private static SRParamPDF PegarParametro(bool lancarExcecao = true)
        {
            SRParamPDF parametro = null;
            if (_lista.TryGetValue(DadosLicenca.Licenca, out parametro)) return parametro;
            if (lancarExcecao) throw new KeyNotFoundException("Parâmetros do Stimul não foram carregados");
            return null;
        }

        /// <summary>
        /// Static, so the entries last for the whole process and are shared by all callers.
        /// ConcurrentDictionary lets threads add and look up concurrently, but it does not
        /// coordinate writes to the fields of an SRParamPDF already stored.
        /// </summary>
        private static ConcurrentDictionary<int, SRParamPDF> _lista = new ConcurrentDictionary<int, SRParamPDF>();
    }

    /// <summary>
    /// Mutable holder for one license's settings. Its fields are public so the static properties
    /// can write them in place. Only four flags have explicit false initializers; the rest start at
    /// the default zero or false.
    /// </summary>
    public class SRParamPDF
    {
        /// <summary>
        /// Used as the dictionary key only when AdicionarParametro is called; changing it
        /// afterwards does not move the entry to a new key.
        /// </summary>
        public int _Licenca;
        public int _Cliente;
        public bool _ParametroCarregado = false;
        public bool _PermitirAlteracao = false;
        public bool _PermitirAlteracaoTexto = false;
        public bool _PermitirImpressao;
        public bool _PermitirCopiar;
        public bool _PermitirAnotacoes = false;
        public bool _PermitirImpressaoProtegido;
        public bool _PermitirCopiarProtegido;
        public int _ModoResolucao;
        public int _Resolucao;
        public float _Qualidade;

        public SRParamPDF()
        { }

        /// <summary>
        /// Copies each argument into the field of the same name, one to one, with no checks.
        /// </summary>
        public SRParamPDF(int Licenca, int Cliente, bool ParametroCarregado, bool PermitirAlteracao, bool PermitirAlteracaoTexto, bool PermitirImpressao, bool PermitirCopiar, bool PermitirAnotacoes, bool PermitirImpressaoProtegido, bool PermitirCopiarProtegido, int ModoResolucao, int Resolucao, float Qualidade)
        {
            this._Licenca = Licenca;
            this._Cliente = Cliente;
            this._ParametroCarregado = ParametroCarregado;
            this._PermitirAlteracao = PermitirAlteracao;
            this._PermitirAlteracaoTexto = PermitirAlteracaoTexto;
            this._PermitirImpressao = PermitirImpressao;
            this._PermitirCopiar = PermitirCopiar;
            this._PermitirAnotacoes = PermitirAnotacoes;
            this._PermitirImpressaoProtegido = PermitirImpressaoProtegido;
            this._PermitirCopiarProtegido = PermitirCopiarProtegido;
            this._ModoResolucao = ModoResolucao;
            this._Resolucao = Resolucao;
            this._Qualidade = Qualidade;
        }
    }
}
