/*
 * Wraps the cheque operations of the wsTalsaRia service: listing cheques, getting the next number,
 * cancelling, processing emission, validating and confirming printing, logging prints,
 * loose-cheque printing and storing print templates. The main operations come in three parallel
 * families: unsuffixed, _GER and IMV. They differ only in the remote method called and in their
 * filter parameters. The constructor builds one proxy with an authentication header, and every
 * later call goes through it. Template lookup tries the bank account first and the bank second.
 * ImprimirCheque loads the template it finds into a Stimulsoft report, binds the caller's cheque
 * rows and renders it.
 */
using System;
using System.Data;

namespace SyraNor
{
    /// <summary>
    /// Client wrapper for the cheque operations of the wsTalsaRia web service. Each public
    /// method forwards its arguments together with the calling user and Parametros.IdentifCliente.
    /// Each one rethrows any failure as a new exception of the same caught type, carrying only the
    /// message. The original stack trace and inner exception are not kept.
    /// </summary>
    public class Cheque
    {

        /// <summary>
        /// Proxy for wsTalsaRia, created in the constructor and shared by every method. It carries
        /// the authentication header, so each call from this instance authenticates with the values
        /// captured at construction.
        /// </summary>
        private SyraNor.wsTalsaRia.wsTalsaRia oComplementos;

        /// <summary>
        /// Proxy for the wsTelmerixAutentica service, pointed at the WebService address passed to
        /// the constructor.
        /// </summary>
        private SyraNor.wsTelmerixAutentica.wsTelmerixAutentica _Autentica = null;

        /// <summary>
        /// _Application and _WebService are kept so that VerificaModeloCheque can build a
        /// ContasBancarias with the same constructor arguments as this instance.
        /// </summary>
        private string _Application = null;

        private string _WebService = null;

        /// <summary>
        /// User name sent with most remote calls. The template methods send Parametros.Usuario
        /// instead, and so does the authentication header, so the two user values can differ.
        /// </summary>
        private string _Usuario = string.Empty;

        //-------------------------------------------------------------------------------------
        // Construtor para utilizar o ws de complemento aplicação adm e não nova
        //-------------------------------------------------------------------------------------
        public Cheque(string Usuario, string Application, string WebService)
        {
            _Usuario = Usuario;

            _WebService = WebService;
            _Application = Application;

            //---------------------------------------
            // Autenticação dos WS
            //---------------------------------------
            _Autentica = new SyraNor.wsTelmerixAutentica.wsTelmerixAutentica();
            _Autentica.Url = _WebService;

            //---------------------------------------
            // Autenticação dos WS - COMPLEMENTOS
            //---------------------------------------
            SyraNor.wsTalsaRia.AutenticaWs oAutentica = new SyraNor.wsTalsaRia.AutenticaWs();
            // The header is filled from Parametros once, here, and never refreshed. Changing
            // Parametros.Usuario or Parametros.Senha later does not affect this instance, while
            // Parametros.IdentifCliente is read again on every call.
            oAutentica.Usuario = SyraNor.Parametros.Usuario;
            // The password and the control value are encrypted with SolvaDex before being
            // placed in the header. The service receives only the encrypted form.
            oAutentica.Senha = SolvaDex.CryptorEngine.Encrypt(SyraNor.Parametros.Senha, true);
            oAutentica.Controle = SolvaDex.CryptorEngine.Encrypt("CONTROLE_WS_PLACEHOLDER", true);
            oAutentica.ApplicationName = SyraNor.Parametros.ApplicationName;

            oComplementos = new SyraNor.wsTalsaRia.wsTalsaRia();
            // The address is a plain concatenation, so Path_AdministracaoWeb must end with a path
            // separator. A base of .../adm/ gives .../adm/wsTalsaRia.asmx, while .../adm gives
            // .../admwsTalsaRia.asmx.
            oComplementos.Url = SyraNor.Parametros.Path_AdministracaoWeb + "wsTalsaRia.asmx";
            // Attaching the header object to the proxy makes it go out with calls made through
            // oComplementos.
            oComplementos.AutenticaWsValue = oAutentica;

        }

        //----------------------------------------------------------------------------
        // Lista os Cheques de condominio
        //----------------------------------------------------------------------------
        public DataTable ListarChequesLoockup(int conta_bancaria, int nro_talao, Nullable<int> cheque_inicial, Nullable<int> cheque_final, Nullable<bool> disponiveis)
        {

            // The nullable cheque bounds and the disponiveis flag are forwarded as they are, so a
            // null reaches the service unchanged and the service decides what it means.
            try
            {
                return oComplementos.ListarChequesLoockup(conta_bancaria, nro_talao, cheque_inicial, cheque_final, disponiveis, _Usuario, SyraNor.Parametros.IdentifCliente);
            }
            catch (GoException oex)
            {
                // Throwing a new GoException keeps the type that callers catch on, but the stack
                // trace now starts here and the original is not attached as an inner exception.
                throw new GoException(oex.Message);
            }
            catch (GoExceptionOperacional oex)
            {
                // The catch order matters: if the Exception catch came first, it would take every
                // failure and turn the specific types into a plain Exception.
                throw new GoExceptionOperacional(oex.Message);
            }
            catch (Exception ex)
            {
                // Any other failure, such as a SOAP or network error from the proxy, leaves as a
                // plain Exception with the same message, so callers cannot catch its original
                // type.
                throw new Exception(ex.Message);
            }

        }

        //----------------------------------------------------------------------------
        // Proximo Cheque
        //----------------------------------------------------------------------------
        public object[] ProximoCheque(int conta_bancaria, object serie, Nullable<int> numero)
        {
            try
            {
                // Returns the service's object array unchanged. The parameter serie is typed
                // object, so null or a non-string value passes straight through to the service.
                return oComplementos.ProximoCheque(conta_bancaria, serie, numero, _Usuario, Parametros.IdentifCliente);
            }
            catch (GoException oex)
            {
                throw new GoException(oex.Message);
            }
            catch (GoExceptionOperacional oex)
            {
                throw new GoExceptionOperacional(oex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        //----------------------------------------------------------------------------
        // Cancelar Cheque
        //----------------------------------------------------------------------------
        public void Cancela_Cheque(int id_cheque, int conta_bancaria, string serie, int numero)
        {

            try
            {
                // The cheque is identified both by id_cheque and by account, series and number.
                // All four values go to the service, which performs the cancellation.
                oComplementos.Cancela_Cheque(id_cheque, conta_bancaria, serie, numero, _Usuario, Parametros.IdentifCliente);
            }
            catch (GoException oex)
            {
                throw new GoException(oex.Message);
            }
            catch (GoExceptionOperacional oex)
            {
                throw new GoExceptionOperacional(oex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Sends the payee and amount for an existing cheque id. Nothing is checked here, so an
        /// empty favorecido or a zero valor reaches the service as given.
        /// </summary>
        public void Atualiza_Cheque_Aux(int id_cheque, string favorecido, decimal valor)
        {

            try
            {
                oComplementos.Atualiza_Cheque_Aux(id_cheque, favorecido, valor, _Usuario, Parametros.IdentifCliente);
            }
            catch (GoException oex)
            {
                throw new GoException(oex.Message);
            }
            catch (GoExceptionOperacional oex)
            {
                throw new GoExceptionOperacional(oex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public void Atualiza_Lanctos_Cheque_Aux(int id_cheque, int nrolancto, decimal valor)
        {

            try
            {
                // Same pattern as Atualiza_Cheque_Aux, but for a single entry number linked to the
                // cheque, carrying its amount.
                oComplementos.Atualiza_Lanctos_Cheque_Aux(id_cheque, nrolancto, valor, _Usuario, Parametros.IdentifCliente);
            }
            catch (GoException oex)
            {
                throw new GoException(oex.Message);
            }
            catch (GoExceptionOperacional oex)
            {
                throw new GoExceptionOperacional(oex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        //----------------------------------------------------------------------
        // Processa Emissão do Cheque
        //----------------------------------------------------------------------
        public DataTable ProcessaEmissaoCheque(DateTime DataInicial, DateTime DataFinal, int ContaBancariaLancamentos, int ContaBancariaEmissao, Nullable<int> Gerente, Nullable<int> Condominio, string Bloco, Nullable<int> ContaContabil, string Favorecido, string TipoPagto, DateTime Data_Emissao)
        {

            try
            {
                // Condominium-filter variant: Gerente, Condominio, Bloco and ContaContabil are
                // optional. Both account parameters are int and are forwarded by position, so
                // swapping them at a call site still compiles.
                return oComplementos.ProcessaEmissaoCheque(DataInicial, DataFinal, ContaBancariaLancamentos, ContaBancariaEmissao, Gerente, Condominio, Bloco, ContaContabil, Favorecido, TipoPagto, Data_Emissao, _Usuario, Parametros.IdentifCliente);
            }
            catch (GoException oex)
            {
                throw new GoException(oex.Message);
            }
            catch (GoExceptionOperacional oex)
            {
                throw new GoExceptionOperacional(oex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        //----------------------------------------------------------------------------------------
        // Valida se o cheque esta disponível para impressão, caso banco marcado pode imprimir
        //----------------------------------------------------------------------------------------
        public bool ValidaImpressaoCheque(int id_cheque, DateTime data, int conta_bancaria, string serie, int numero)
        {

            try
            {
                // The bool comes straight from the service; this wrapper adds no check of its own.
                return oComplementos.ValidaImpressaoCheque(id_cheque, data, conta_bancaria, serie, numero, _Usuario, Parametros.IdentifCliente);
            }
            catch (GoException oex)
            {
                throw new GoException(oex.Message);
            }
            catch (GoExceptionOperacional oex)
            {
                throw new GoExceptionOperacional(oex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        //----------------------------------------------------------
        // Libera a Conta Bancaria para Emissão de Cheque
        //----------------------------------------------------------
        public void LiberaContaBancaria_Cheque(int conta_bancaria)
        {

            try
            {
                // Takes only the account; the remote call is the whole operation.
                oComplementos.LiberaContaBancaria_Cheque(conta_bancaria, _Usuario, Parametros.IdentifCliente);
            }
            catch (GoException oex)
            {
                throw new GoException(oex.Message);
            }
            catch (GoExceptionOperacional oex)
            {
                throw new GoExceptionOperacional(oex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        //----------------------------------------------------------
        // Confirma Emissão do Cheque 
        //----------------------------------------------------------
        public int Confirma_Emissao_Cheque(int id_cheque, int conta_bancaria, string serie, int numero, DateTime data)
        {

            try
            {
                // Returns the service's int unchanged.
                return oComplementos.Confirma_Emissao_Cheque(id_cheque, conta_bancaria, serie, numero, data, _Usuario, Parametros.IdentifCliente);
            }
            catch (GoException oex)
            {
                throw new GoException(oex.Message);
            }
            catch (GoExceptionOperacional oex)
            {
                throw new GoExceptionOperacional(oex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        //----------------------------------------------------------
        // Grava Log de Impressao 
        //----------------------------------------------------------
        public void GravarLogChq(string ContaBancaria, string Serie, string Cheque, string Nominal, string Valor, string Data, string NumeroFicha, bool Cancel)
        {
            // Shortest overload: ChequeAvulso defaults to false and, through the next overload,
            // Sistema defaults to 85.
            GravarLogChq(ContaBancaria, Serie, Cheque, Nominal, Valor, Data, NumeroFicha, Cancel, false);
        }

        public void GravarLogChq(string ContaBancaria, string Serie, string Cheque, string Nominal, string Valor, string Data, string NumeroFicha, bool Cancel, bool ChequeAvulso)
        {
            // Passes 85 as Sistema. The log calls of the _GER and IMV families take no Sistema
            // value at all.
            GravarLogChq(ContaBancaria, Serie, Cheque, Nominal, Valor, Data, NumeroFicha, Cancel, ChequeAvulso, 85);
        }

        public void GravarLogChq(string ContaBancaria, string Serie, string Cheque, string Nominal, string Valor, string Data, string NumeroFicha, bool Cancel, bool ChequeAvulso, int Sistema)
        {

            try
            {
                // The log values arrive as strings and are forwarded without parsing, so the
                // format of Valor, Data and the other fields is whatever the caller produced.
                oComplementos.GravarLogChq(ContaBancaria, Serie, Cheque, Nominal, Valor, Data, NumeroFicha, Cancel, ChequeAvulso, Sistema, _Usuario, Parametros.IdentifCliente);
            }
            catch (GoException oex)
            {
                throw new GoException(oex.Message);
            }
            catch (GoExceptionOperacional oex)
            {
                throw new GoExceptionOperacional(oex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        //----------------------------------------------------------
        // Inicia a Impressão do Cheque Avulso
        //----------------------------------------------------------
        public DataTable IniciaImpressaoChequeAvulso(DateTime data, int conta_bancaria, string serie, int numero)
        {

            try
            {
                // Returns the service's table as is, for the cheque picked by date, account,
                // series and number.
                return oComplementos.IniciaImpressaoChequeAvulso(data, conta_bancaria, serie, numero, _Usuario, Parametros.IdentifCliente);
            }
            catch (GoException oex)
            {
                throw new GoException(oex.Message);
            }
            catch (GoExceptionOperacional oex)
            {
                throw new GoExceptionOperacional(oex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        //----------------------------------------------------------
        // Lista dados do Cheque Avulso
        //----------------------------------------------------------
        public DataTable ChequeAvulso_Lista(int id_cheque, int ContaBancaria, System.DateTime DtIni, System.DateTime DtFin, int CondoIni, int CondoFin)
        {

            try
            {
                // CondoIni and CondoFin are forwarded as a pair, together with the account and the
                // date range from DtIni to DtFin.
                return oComplementos.ChequeAvulso_Lista(id_cheque, ContaBancaria, DtIni, DtFin, CondoIni, CondoFin, _Usuario, Parametros.IdentifCliente);
            }
            catch (GoException oex)
            {
                throw new GoException(oex.Message);
            }
            catch (GoExceptionOperacional oex)
            {
                throw new GoExceptionOperacional(oex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        //----------------------------------------------------------
        // Verifica o saldo do Cheque Avulso
        //----------------------------------------------------------
        public string Cheque_Avulso_Verifica_Saldo(int id_cheque)
        {

            try
            {
                // The balance result is a string from the service and is not interpreted here.
                return oComplementos.Cheque_Avulso_Verifica_Saldo(id_cheque, _Usuario, Parametros.IdentifCliente);
            }
            catch (GoException oex)
            {
                throw new GoException(oex.Message);
            }
            catch (GoExceptionOperacional oex)
            {
                throw new GoExceptionOperacional(oex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        //----------------------------------------------------------------------
        // Processa Emissão do Cheque - Contas Pagar
        //----------------------------------------------------------------------
        public DataTable ProcessaEmissaoCheque_GER(DateTime DataInicial, DateTime DataFinal, int ContaBancariaLancamentos, int ContaBancariaEmissao, Nullable<int> Empresa, string Favorecido, string TipoPagto, DateTime Data_Emissao)
        {

            try
            {
                // Company-filter variant: a single optional Empresa replaces the condominium
                // filters of ProcessaEmissaoCheque, while the rest of the parameter list keeps the
                // same order.
                return oComplementos.ProcessaEmissaoCheque_GER(DataInicial, DataFinal, ContaBancariaLancamentos, ContaBancariaEmissao, Empresa, Favorecido, TipoPagto, Data_Emissao, _Usuario, Parametros.IdentifCliente);
            }
            catch (GoException oex)
            {
                throw new GoException(oex.Message);
            }
            catch (GoExceptionOperacional oex)
            {
                throw new GoExceptionOperacional(oex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        //----------------------------------------------------------------------------------------
        // Valida se o cheque esta disponível para impressão, caso banco marcado pode imprimir
        //----------------------------------------------------------------------------------------
        public bool ValidaImpressaoCheque_GER(int id_cheque, DateTime data, int conta_bancaria, string serie, int numero)
        {

            try
            {
                // Same contract as ValidaImpressaoCheque, routed to the _GER remote method.
                return oComplementos.ValidaImpressaoCheque_GER(id_cheque, data, conta_bancaria, serie, numero, _Usuario, Parametros.IdentifCliente);
            }
            catch (GoException oex)
            {
                throw new GoException(oex.Message);
            }
            catch (GoExceptionOperacional oex)
            {
                throw new GoExceptionOperacional(oex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        //----------------------------------------------------------
        // Libera a Conta Bancaria para Emissão de Cheque
        //----------------------------------------------------------
        public void LiberaContaBancaria_Cheque_GER(int conta_bancaria)
        {

            try
            {
                // Same contract as LiberaContaBancaria_Cheque, routed to the _GER remote method.
                oComplementos.LiberaContaBancaria_Cheque_GER(conta_bancaria, _Usuario, Parametros.IdentifCliente);
            }
            catch (GoException oex)
            {
                throw new GoException(oex.Message);
            }
            catch (GoExceptionOperacional oex)
            {
                throw new GoExceptionOperacional(oex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        //----------------------------------------------------------
        // Confirma Emissão do Cheque 
        //----------------------------------------------------------
        public int Confirma_Emissao_Cheque_GER(int id_cheque, int conta_bancaria, string serie, int numero, DateTime data)
        {

            try
            {
                // Same contract as Confirma_Emissao_Cheque, routed to the _GER remote method.
                return oComplementos.Confirma_Emissao_Cheque_GER(id_cheque, conta_bancaria, serie, numero, data, _Usuario, Parametros.IdentifCliente);
            }
            catch (GoException oex)
            {
                throw new GoException(oex.Message);
            }
            catch (GoExceptionOperacional oex)
            {
                throw new GoExceptionOperacional(oex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        //----------------------------------------------------------
        // Grava Log de Impressao 
        //----------------------------------------------------------
        public void GravarLogChq_GER(string ContaBancaria, string Serie, string Cheque, string Nominal, string Valor, string Data, string NumeroFicha, bool Cancel)
        {
            // ChequeAvulso defaults to false here as well, but no Sistema value exists in this
            // family.
            GravarLogChq_GER(ContaBancaria, Serie, Cheque, Nominal, Valor, Data, NumeroFicha, Cancel, false);
        }


        public void GravarLogChq_GER(string ContaBancaria, string Serie, string Cheque, string Nominal, string Valor, string Data, string NumeroFicha, bool Cancel, bool ChequeAvulso)
        {
            try
            {
                // Forwards the strings unparsed, like the unsuffixed log call.
                oComplementos.GravarLogChq_GER(ContaBancaria, Serie, Cheque, Nominal, Valor, Data, NumeroFicha, Cancel, ChequeAvulso, _Usuario, Parametros.IdentifCliente);
            }
            catch (GoException oex)
            {
                throw new GoException(oex.Message);
            }
            catch (GoExceptionOperacional oex)
            {
                throw new GoExceptionOperacional(oex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        //----------------------------------------------------------
        // Inicia a Impressão do Cheque Avulso
        //----------------------------------------------------------
        public DataTable IniciaImpressaoChequeAvulso_GER(DateTime data, int conta_bancaria, string serie, int numero)
        {

            try
            {
                // _GER counterpart of IniciaImpressaoChequeAvulso, with the same parameters.
                return oComplementos.IniciaImpressaoChequeAvulso_GER(data, conta_bancaria, serie, numero, _Usuario, Parametros.IdentifCliente);
            }
            catch (GoException oex)
            {
                throw new GoException(oex.Message);
            }
            catch (GoExceptionOperacional oex)
            {
                throw new GoExceptionOperacional(oex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        //----------------------------------------------------------
        // Lista dados do Cheque Avulso
        //----------------------------------------------------------
        public DataTable ChequeAvulso_Lista_GER(int id_cheque, int ContaBancaria, System.DateTime DtIni, System.DateTime DtFin, int EmpresaIni, int EmpreFin)
        {

            try
            {
                // The range here is by company (EmpresaIni to EmpreFin) instead of by condominium.
                return oComplementos.ChequeAvulso_Lista_GER(id_cheque, ContaBancaria, DtIni, DtFin, EmpresaIni, EmpreFin, _Usuario, Parametros.IdentifCliente);
            }
            catch (GoException oex)
            {
                throw new GoException(oex.Message);
            }
            catch (GoExceptionOperacional oex)
            {
                throw new GoExceptionOperacional(oex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        //----------------------------------------------------------------------
        // Processa Emissão do Cheque - Contas Pagar Imóveis
        //----------------------------------------------------------------------
        public DataTable ProcessaEmissaoChequeIMV(DateTime DataInicial, DateTime DataFinal, int ContaBancariaLancamentos, int ContaBancariaEmissao, Nullable<int> Gerente, Nullable<int> Imovel, Nullable<int> Locador, Nullable<int> Contrato, Nullable<int> ContaContabil, string Favorecido, string TipoPagto, DateTime Data_Emissao)
        {

            try
            {
                // IMV variant: Imovel, Locador and Contrato replace Condominio and Bloco. Gerente
                // and ContaContabil stay in the same positions.
                return oComplementos.ProcessaEmissaoChequeIMV(DataInicial, DataFinal, ContaBancariaLancamentos, ContaBancariaEmissao, Gerente, Imovel, Locador, Contrato, ContaContabil, Favorecido, TipoPagto, Data_Emissao, _Usuario, Parametros.IdentifCliente);
            }
            catch (GoException oex)
            {
                throw new GoException(oex.Message);
            }
            catch (GoExceptionOperacional oex)
            {
                throw new GoExceptionOperacional(oex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        //----------------------------------------------------------------------------------------
        // Valida se o cheque esta disponível para impressão, caso banco marcado pode imprimir
        //----------------------------------------------------------------------------------------
        public bool ValidaImpressaoChequeIMV(int id_cheque, DateTime data, int conta_bancaria, string serie, int numero)
        {

            try
            {
                // Same contract as ValidaImpressaoCheque, routed to the IMV remote method.
                return oComplementos.ValidaImpressaoChequeIMV(id_cheque, data, conta_bancaria, serie, numero, _Usuario, Parametros.IdentifCliente);
            }
            catch (GoException oex)
            {
                throw new GoException(oex.Message);
            }
            catch (GoExceptionOperacional oex)
            {
                throw new GoExceptionOperacional(oex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        //----------------------------------------------------------
        // Libera a Conta Bancaria para Emissão de Cheque
        //----------------------------------------------------------
        public void LiberaContaBancaria_ChequeIMV(int conta_bancaria)
        {

            try
            {
                // Same contract as LiberaContaBancaria_Cheque, routed to the IMV remote method.
                oComplementos.LiberaContaBancaria_ChequeIMV(conta_bancaria, _Usuario, Parametros.IdentifCliente);
            }
            catch (GoException oex)
            {
                throw new GoException(oex.Message);
            }
            catch (GoExceptionOperacional oex)
            {
                throw new GoExceptionOperacional(oex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        //----------------------------------------------------------
        // Confirma Emissão do Cheque 
        //----------------------------------------------------------
        public int Confirma_Emissao_ChequeIMV(int id_cheque, int conta_bancaria, string serie, int numero, DateTime data)
        {

            try
            {
                // Same contract as Confirma_Emissao_Cheque, routed to the IMV remote method.
                return oComplementos.Confirma_Emissao_ChequeIMV(id_cheque, conta_bancaria, serie, numero, data, _Usuario, Parametros.IdentifCliente);
            }
            catch (GoException oex)
            {
                throw new GoException(oex.Message);
            }
            catch (GoExceptionOperacional oex)
            {
                throw new GoExceptionOperacional(oex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        //----------------------------------------------------------
        // Grava Log de Impressao 
        //----------------------------------------------------------
        public void GravarLogChqIMV(string ContaBancaria, string Serie, string Cheque, string Nominal, string Valor, string Data, string NumeroFicha, bool Cancel)
        {
            // ChequeAvulso defaults to false; like the _GER family, there is no Sistema parameter.
            GravarLogChqIMV(ContaBancaria, Serie, Cheque, Nominal, Valor, Data, NumeroFicha, Cancel, false);
        }


        public void GravarLogChqIMV(string ContaBancaria, string Serie, string Cheque, string Nominal, string Valor, string Data, string NumeroFicha, bool Cancel, bool ChequeAvulso)
        {
            try
            {
                oComplementos.GravarLogChqIMV(ContaBancaria, Serie, Cheque, Nominal, Valor, Data, NumeroFicha, Cancel, ChequeAvulso, _Usuario, Parametros.IdentifCliente);
            }
            catch (GoException oex)
            {
                throw new GoException(oex.Message);
            }
            catch (GoExceptionOperacional oex)
            {
                throw new GoExceptionOperacional(oex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        //----------------------------------------------------------
        // Inicia a Impressão do Cheque Avulso
        //----------------------------------------------------------
        public DataTable IniciaImpressaoChequeAvulsoIMV(DateTime data, int conta_bancaria, string serie, int numero)
        {

            try
            {
                // IMV counterpart of IniciaImpressaoChequeAvulso, with the same parameters.
                return oComplementos.IniciaImpressaoChequeAvulsoIMV(data, conta_bancaria, serie, numero, _Usuario, Parametros.IdentifCliente);
            }
            catch (GoException oex)
            {
                throw new GoException(oex.Message);
            }
            catch (GoExceptionOperacional oex)
            {
                throw new GoExceptionOperacional(oex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        //----------------------------------------------------------
        // Lista dados do Cheque Avulso
        //----------------------------------------------------------
        public DataTable ChequeAvulso_ListaIMV(int id_cheque, int ContaBancaria, System.DateTime DtIni, System.DateTime DtFin, int LocaIni, int LocaFin)
        {

            try
            {
                // The range here is LocaIni to LocaFin instead of condominium codes.
                return oComplementos.ChequeAvulso_ListaIMV(id_cheque, ContaBancaria, DtIni, DtFin, LocaIni, LocaFin, _Usuario, Parametros.IdentifCliente);
            }
            catch (GoException oex)
            {
                throw new GoException(oex.Message);
            }
            catch (GoExceptionOperacional oex)
            {
                throw new GoExceptionOperacional(oex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        #region Obtem Modelo do Cheque

        //----------------------------------------------------------
        // Obtem o Modelo do Cheque para Impressao
        //----------------------------------------------------------
        public byte[] Modelo_Cheque(int banco, int conta, bool Matricial)
        {
            // Local only so the finally block can clear it; clearing it does not change what the
            // method returns.
            byte[] byModelo = null;

            try
            {

                #region Modelo do Cheque da Conta Bancaria

                // A template stored for the specific account takes precedence over the bank's
                // template.
                byModelo = Modelo_Cheque_ContaBancaria(conta, Matricial);

                if (byModelo != null)
                {
                    return byModelo;
                }

                #endregion

                // Fallback, reached only when the account has no template. For example, with bank
                // 7 and account 12: if account 12 has none and bank 7 has one, bank 7's bytes come
                // back; if neither has one, the result is null.
                byModelo = Modelo_Cheque_Banco(banco, Matricial);

                if (byModelo != null)
                {
                    return byModelo;
                }

                return null; //Aplicação vai utilizar o modelo da memória

            }
            catch (GoException oex)
            {
                // Failures from the two lookups arrive already rewrapped and are rewrapped once
                // more here, keeping the same type and message.
                throw new GoException(oex.Message);
            }
            catch (GoExceptionOperacional oex)
            {
                throw new GoExceptionOperacional(oex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                // This runs after the return value has been taken, so the caller still receives
                // the array.
                byModelo = null;
            }

        }


        //----------------------------------------------------------
        // Obtem o Modelo do Cheque do Banco
        //----------------------------------------------------------
        public byte[] Modelo_Cheque_Banco(int banco, bool Matricial)
        {
            try
            {
                // The argument order differs from most calls: IdentifCliente comes before the
                // user, and the user is Parametros.Usuario rather than _Usuario.
                return oComplementos.Modelo_Cheque_Banco(banco, Matricial, Parametros.IdentifCliente, Parametros.Usuario);
            }
            catch (GoException oex)
            {
                throw new GoException(oex.Message);
            }
            catch (GoExceptionOperacional oex)
            {
                throw new GoExceptionOperacional(oex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        //----------------------------------------------------------
        // Obtem o Modelo do Cheque da Conta Bancaria
        //----------------------------------------------------------
        public byte[] Modelo_Cheque_ContaBancaria(int Conta, bool Matricial)
        {
            try
            {
                // Same argument order and user as Modelo_Cheque_Banco.
                return oComplementos.Modelo_Cheque_ContaBancaria(Conta, Matricial, Parametros.IdentifCliente, Parametros.Usuario);
            }
            catch (GoException oex)
            {
                throw new GoException(oex.Message);
            }
            catch (GoExceptionOperacional oex)
            {
                throw new GoExceptionOperacional(oex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        #endregion

        #region Grava Modelo do Cheque

        //----------------------------------------------------------
        // Grava Modelo de Cheque
        //----------------------------------------------------------
        public void Grava_Modelo_Cheque(int Banco, bool Matricial, byte[] Modelo)
        {
            // Forwards 0 as Conta, so a bank-wide save goes through the same remote call as a save
            // for one account.
            Grava_Modelo_Cheque(Banco, 0, Matricial, Modelo);
        }

        //----------------------------------------------------------
        // Grava Modelo Conta Bancaria
        //----------------------------------------------------------
        public void Grava_Modelo_Cheque(int Banco, int Conta, bool Matricial, byte[] Modelo)
        {

            try
            {
                // Uses the template calls' order: IdentifCliente, then Parametros.Usuario.
                oComplementos.Grava_Modelo_Cheque(Banco, Conta, Matricial, Modelo, Parametros.IdentifCliente, Parametros.Usuario);
            }
            catch (GoException oex)
            {
                throw new GoException(oex.Message);
            }
            catch (GoExceptionOperacional oex)
            {
                throw new GoExceptionOperacional(oex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        #endregion

        #region Exclui / Verifica Modelo do Cheque

        //----------------------------------------------------------
        // Exclui o modelo do cheque para impressao especifica
        //----------------------------------------------------------
        public void ExcluiModeloCheque(int Conta, bool Matricial)
        {

            try
            {
                // Takes no bank code, only Conta and the printer kind.
                oComplementos.ExcluiModeloCheque(Conta, Matricial, Parametros.IdentifCliente, Parametros.Usuario);
            }
            catch (GoException oex)
            {
                throw new GoException(oex.Message);
            }
            catch (GoExceptionOperacional oex)
            {
                throw new GoExceptionOperacional(oex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        //----------------------------------------------------------
        // Verifica se o modelo do cheque exite
        //----------------------------------------------------------
        public bool VerificaModeloCheque(int Conta, bool Matricial, int sistema)
        {
            DataTable dtVerifica = null;

            try
            {

                // A second service wrapper is built from this instance's constructor arguments to
                // read the account's bank code.
                ContasBancarias cb = new ContasBancarias(_Usuario, _Application, _WebService);
                // Passing Conta as both the first and last code asks for that one account. Sistema
                // is forwarded, and every other filter is null.
                dtVerifica = cb.ListarContasBancarias(Conta, Conta, null, null, null, null, null, null, sistema);

                // With no row the answer is false, and no template lookup is made.
                if (dtVerifica == null || dtVerifica.Rows.Count == 0)
                {
                    return false;
                }

                // Only the first row's cod_banco is used. A DBNull there makes Convert.ToInt32
                // throw InvalidCastException, which leaves as a plain Exception. The result is
                // true when either an account or a bank template exists, checked in
                // Modelo_Cheque's order.
                if (this.Modelo_Cheque(Convert.ToInt32(dtVerifica.Rows[0]["cod_banco"]), Conta, Matricial) == null)
                {
                    return false;

                }

                return true;
            }
            catch (GoException oex)
            {
                throw new GoException(oex.Message);
            }
            catch (GoExceptionOperacional oex)
            {
                throw new GoExceptionOperacional(oex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                // The table is disposed on every path, including both early returns.
                if (dtVerifica != null)
                {
                    dtVerifica.Dispose();
                }
            }
        }

        #endregion

        #region Processo de Impressão Report

        //----------------------------------------------------------
        // Imprimir Cheque
        //----------------------------------------------------------
        public Stimulsoft.Report.StiReport ImprimirCheque(int Banco, int Conta, bool Matricial, DataTable dtCheques)
        {
            byte[] byModelo = null;
            Stimulsoft.Report.StiReport oReport = null;
            System.Data.DataSet oDataSet = null;
            System.IO.Stream oStream = null;

            try
            {

                // Uses the same account-then-bank lookup as Modelo_Cheque. With neither template
                // stored there is nothing to print with, and the user is told so.
                byModelo = this.Modelo_Cheque(Banco, Conta, Matricial);
                if (byModelo == null)
                    throw new GoExceptionOperacional("Não foi encontrado modelo de cheque para o banco no tipo de impressora selecionada.");

                #region Carrega o DataSet

                // The DataSet name and the table name Dados are the names the report dictionary
                // sees when the schema is imported or merged below.
                oDataSet = new DataSet("Telmerix");
                // A DataTable can belong to only one DataSet, so if dtCheques is already in
                // another one, Add throws ArgumentException.
                oDataSet.Tables.Add(dtCheques);
                // Renames the caller's own table object, so the caller sees TableName as Dados
                // afterwards.
                oDataSet.Tables[0].TableName = "Dados";

                #endregion

                #region Processo de Impressão

                oReport = new Stimulsoft.Report.StiReport();

                oReport.Load(byModelo);
                oReport.RegData(oDataSet, false); //Carrega somente o que preciso

                //Verifica se tem as tabelas configuradas para carregar nos campos - Prepara Relatório
                if (oReport.Dictionary.DataSources.Count == 0)
                {
                    // When the template defines no data sources, the whole DataSet schema is
                    // imported into its dictionary.
                    oReport.Dictionary.ImportXMLSchema(oDataSet);
                }
                else
                {
                    // Otherwise the schema is written to a memory stream and merged into the
                    // sources the template already has.
                    oStream = new System.IO.MemoryStream();
                    oDataSet.WriteXmlSchema(oStream);
                    // WriteXmlSchema leaves the position at the end; without rewinding, Merge
                    // would start reading at the end of the stream.
                    oStream.Position = 0;
                    oReport.Dictionary.Merge(oStream);
                }

                // Rendering happens before the return, so the pages are built while the DataSet
                // still exists. The finally block disposes it right after.
                oReport.Render(false); //Monta os dados
                #endregion

                // The report is returned rendered; this method neither shows nor prints it.
                return oReport;
            }
            catch (GoException oex)
            {
                throw new GoException(oex.Message);
            }
            catch (GoExceptionOperacional oex)
            {
                throw new GoExceptionOperacional(oex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                byModelo = null;

                // The DataSet and the stream are disposed on every path, including success. The
                // returned report is not disposed, because the caller receives it.
                if (oDataSet != null)
                {
                    oDataSet.Dispose();
                }

                if (oStream != null)
                {
                    oStream.Dispose();
                }
            }

        }

        #endregion

    }
}
