/*
 * Calls the cheque-issuing and cheque-printing operations of a remote SOAP web service. Each
 * operation has a blocking method plus a pair of Async overloads, so the same call can be made
 * synchronously or with the result delivered later through an event. Blocking methods pass their
 * arguments to the base class Invoke and cast the first returned value. Async methods lazily
 * create one shared callback delegate per operation, start the call with InvokeAsync, and let a
 * private On...OperationCompleted handler repackage the outcome for the matching ...Completed
 * event. The operations come in parallel _GER and IMV families with matching shapes, and every
 * request carries the AutenticaWsValue SOAP header.
 */
#pragma warning disable 1591

namespace SyraNor.wsTalsaRia {
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.Data;
    
    
    public partial class wsTalsaRia : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Starts the LiberaContaBancaria_Cheque_GER operation without blocking and returns at
        /// once. The outcome, including any server fault, arrives only through
        /// LiberaContaBancaria_Cheque_GERCompleted. userState is handed back in the event args, and
        /// CancelAsync uses it to identify this call.
        /// </summary>
        public void LiberaContaBancaria_Cheque_GERAsync(int conta_bancaria, string Usuario, string identifCliente, object userState) {
            // The callback delegate is created once, on the first async call, and kept in a field
            // for later calls. Every call to this operation then posts to the same handler, and
            // userState is what tells the calls apart.
            if ((this.LiberaContaBancaria_Cheque_GEROperationCompleted == null)) {
                this.LiberaContaBancaria_Cheque_GEROperationCompleted = new System.Threading.SendOrPostCallback(this.OnLiberaContaBancaria_Cheque_GEROperationCompleted);
            }
            // The argument array must follow the parameter order of the operation. The SOAP
            // serializer maps array slots to request elements by position, so swapping two entries
            // would send each value under the other's element name.
            this.InvokeAsync("LiberaContaBancaria_Cheque_GER", new object[] {
                        conta_bancaria,
                        Usuario,
                        identifCliente}, this.LiberaContaBancaria_Cheque_GEROperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs when an async LiberaContaBancaria_Cheque_GER call ends, on the synchronization
        /// context that was current when the call started. In a UI application that means the UI
        /// thread.
        /// </summary>
        private void OnLiberaContaBancaria_Cheque_GEROperationCompleted(object arg) {
            // With no subscriber the completion is dropped silently, and so is any Error it
            // carries. Code that needs to see failures must subscribe before starting the call.
            if ((this.LiberaContaBancaria_Cheque_GERCompleted != null)) {
                // arg is always the InvokeCompletedEventArgs that the base class built for this
                // callback. That is why the cast is unconditional.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The operation returns nothing, so only Error, Cancelled and UserState are
                // forwarded. Results is left out because the plain AsyncCompletedEventArgs has no
                // place for it.
                this.LiberaContaBancaria_Cheque_GERCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// On each call the SoapHeader attribute adds the current value of the AutenticaWsValue
        /// member to the request as a SOAP header. Set that member before calling, because later
        /// changes only affect later requests. The SoapDocumentMethod attribute selects
        /// document/literal wrapped style: the parameters become child elements of one wrapper
        /// element named after the operation.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Confirma_Emissao_Cheque_GER", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int Confirma_Emissao_Cheque_GER(int id_cheque, int conta_bancaria, string serie, int numero, System.DateTime data, string Usuario, string identifCliente) {
            // Invoke blocks the calling thread until the response arrives or the client Timeout
            // expires. A SOAP fault from the server comes back as a thrown SoapException rather
            // than as a return value.
            object[] results = this.Invoke("Confirma_Emissao_Cheque_GER", new object[] {
                        id_cheque,
                        conta_bancaria,
                        serie,
                        numero,
                        data,
                        Usuario,
                        identifCliente});
            // results holds the return value followed by any out parameters. This operation has
            // none, so slot 0 is the integer the service returned, unboxed here.
            return ((int)(results[0]));
        }
        
        /// <summary>
        /// Convenience overload that passes null as userState. The call is then not tied to a
        /// caller-chosen token for matching completions or cancelling.
        /// </summary>
        public void Confirma_Emissao_Cheque_GERAsync(int id_cheque, int conta_bancaria, string serie, int numero, System.DateTime data, string Usuario, string identifCliente) {
            this.Confirma_Emissao_Cheque_GERAsync(id_cheque, conta_bancaria, serie, numero, data, Usuario, identifCliente, null);
        }
        
        /// <summary>
        /// Same flow as the other async starters: make sure the shared callback exists, then queue
        /// the request with the caller's userState.
        /// </summary>
        public void Confirma_Emissao_Cheque_GERAsync(int id_cheque, int conta_bancaria, string serie, int numero, System.DateTime data, string Usuario, string identifCliente, object userState) {
            // Created lazily, like every OperationCompleted delegate in this class, so that no
            // delegate is allocated for an operation that is never called asynchronously.
            if ((this.Confirma_Emissao_Cheque_GEROperationCompleted == null)) {
                this.Confirma_Emissao_Cheque_GEROperationCompleted = new System.Threading.SendOrPostCallback(this.OnConfirma_Emissao_Cheque_GEROperationCompleted);
            }
            // Same seven values in the same order as the blocking Confirma_Emissao_Cheque_GER, so
            // the two forms produce the same request body.
            this.InvokeAsync("Confirma_Emissao_Cheque_GER", new object[] {
                        id_cheque,
                        conta_bancaria,
                        serie,
                        numero,
                        data,
                        Usuario,
                        identifCliente}, this.Confirma_Emissao_Cheque_GEROperationCompleted, userState);
        }
        
        /// <summary>
        /// Delivers the completion of Confirma_Emissao_Cheque_GER. Unlike the void operations, it
        /// needs Results to expose the returned integer.
        /// </summary>
        private void OnConfirma_Emissao_Cheque_GEROperationCompleted(object arg) {
            if ((this.Confirma_Emissao_Cheque_GERCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // invokeArgs.Results goes into the typed event args. When Error is set or
                // Cancelled is true, the caller should not read the result from those args.
                this.Confirma_Emissao_Cheque_GERCompleted(this, new Confirma_Emissao_Cheque_GERCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Logging operation for the _GER family. It shares its SOAP header and binding style with
        /// every other method in this class.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GravarLogChq_GER", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void GravarLogChq_GER(string ContaBancaria, string Serie, string Cheque, string Nominal, string Valor, string Data, string NumeroFicha, bool Cancel, bool ChequeAvulso, string Usuario, string identifCliente) {
            // There is no return value, so the object array Invoke returns is ignored. Failures
            // still reach the caller as exceptions thrown by Invoke.
            this.Invoke("GravarLogChq_GER", new object[] {
                        ContaBancaria,
                        Serie,
                        Cheque,
                        Nominal,
                        Valor,
                        Data,
                        NumeroFicha,
                        Cancel,
                        ChequeAvulso,
                        Usuario,
                        identifCliente});
        }
        
        /// <summary>
        /// Starts GravarLogChq_GER without a userState. It is the shortest way to fire the log call
        /// in the background, but then nothing identifies this call in the completion event.
        /// </summary>
        public void GravarLogChq_GERAsync(string ContaBancaria, string Serie, string Cheque, string Nominal, string Valor, string Data, string NumeroFicha, bool Cancel, bool ChequeAvulso, string Usuario, string identifCliente) {
            this.GravarLogChq_GERAsync(ContaBancaria, Serie, Cheque, Nominal, Valor, Data, NumeroFicha, Cancel, ChequeAvulso, Usuario, identifCliente, null);
        }
        
        /// <summary>
        /// Every field except the two flags is sent as a string exactly as given. Values such as
        /// Valor and Data must already be in the text form the service expects, because this method
        /// does no formatting.
        /// </summary>
        public void GravarLogChq_GERAsync(string ContaBancaria, string Serie, string Cheque, string Nominal, string Valor, string Data, string NumeroFicha, bool Cancel, bool ChequeAvulso, string Usuario, string identifCliente, object userState) {
            if ((this.GravarLogChq_GEROperationCompleted == null)) {
                this.GravarLogChq_GEROperationCompleted = new System.Threading.SendOrPostCallback(this.OnGravarLogChq_GEROperationCompleted);
            }
            // Eleven values in signature order. Cancel and ChequeAvulso are the only non-string
            // entries and are serialized as XML booleans.
            this.InvokeAsync("GravarLogChq_GER", new object[] {
                        ContaBancaria,
                        Serie,
                        Cheque,
                        Nominal,
                        Valor,
                        Data,
                        NumeroFicha,
                        Cancel,
                        ChequeAvulso,
                        Usuario,
                        identifCliente}, this.GravarLogChq_GEROperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for GravarLogChq_GER. It runs on the captured synchronization context
        /// and does nothing if no one subscribed.
        /// </summary>
        private void OnGravarLogChq_GEROperationCompleted(object arg) {
            if ((this.GravarLogChq_GERCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Only status is forwarded, because a void operation has no result to unpack.
                this.GravarLogChq_GERCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Operation for the _GER family that returns a table. The DataTable result is read from
        /// the response by the XML serializer and not built locally.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IniciaImpressaoChequeAvulso_GER", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable IniciaImpressaoChequeAvulso_GER(System.DateTime data, int conta_bancaria, string serie, int numero, string Usuario, string identifCliente) {
            // The parameter order here (data first, then account, series, number) differs from
            // Confirma_Emissao_Cheque_GER, where id_cheque leads and data comes fifth. Check the
            // order when copying arguments between the two.
            object[] results = this.Invoke("IniciaImpressaoChequeAvulso_GER", new object[] {
                        data,
                        conta_bancaria,
                        serie,
                        numero,
                        Usuario,
                        identifCliente});
            // The cast assumes the response element deserialized into a DataTable. Any other
            // object in slot 0 would make this line throw InvalidCastException.
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <summary>
        /// Delegates to the full overload with a null userState.
        /// </summary>
        public void IniciaImpressaoChequeAvulso_GERAsync(System.DateTime data, int conta_bancaria, string serie, int numero, string Usuario, string identifCliente) {
            this.IniciaImpressaoChequeAvulso_GERAsync(data, conta_bancaria, serie, numero, Usuario, identifCliente, null);
        }
        
        public void IniciaImpressaoChequeAvulso_GERAsync(System.DateTime data, int conta_bancaria, string serie, int numero, string Usuario, string identifCliente, object userState) {
            if ((this.IniciaImpressaoChequeAvulso_GEROperationCompleted == null)) {
                this.IniciaImpressaoChequeAvulso_GEROperationCompleted = new System.Threading.SendOrPostCallback(this.OnIniciaImpressaoChequeAvulso_GEROperationCompleted);
            }
            // Queues the request. The DataTable reaches subscribers through
            // IniciaImpressaoChequeAvulso_GERCompletedEventArgs, not through a return value.
            this.InvokeAsync("IniciaImpressaoChequeAvulso_GER", new object[] {
                        data,
                        conta_bancaria,
                        serie,
                        numero,
                        Usuario,
                        identifCliente}, this.IniciaImpressaoChequeAvulso_GEROperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards the asynchronous outcome of IniciaImpressaoChequeAvulso_GER to its event,
        /// together with the raw Results array.
        /// </summary>
        private void OnIniciaImpressaoChequeAvulso_GEROperationCompleted(object arg) {
            if ((this.IniciaImpressaoChequeAvulso_GERCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The typed args receive the whole Results array. Slot 0 holds the table when the
                // call succeeded.
                this.IniciaImpressaoChequeAvulso_GERCompleted(this, new IniciaImpressaoChequeAvulso_GERCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Listing query for the _GER family. It filters by cheque id, bank account, a date range
        /// DtIni to DtFin, and a numeric range EmpresaIni to EmpreFin.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ChequeAvulso_Lista_GER", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable ChequeAvulso_Lista_GER(int id_cheque, int ContaBancaria, System.DateTime DtIni, System.DateTime DtFin, int EmpresaIni, int EmpreFin, string Usuario, string identifCliente) {
            // The range bounds are sent exactly as given, without reordering or validation. Any
            // handling of a reversed range, such as DtIni later than DtFin, happens on the server.
            object[] results = this.Invoke("ChequeAvulso_Lista_GER", new object[] {
                        id_cheque,
                        ContaBancaria,
                        DtIni,
                        DtFin,
                        EmpresaIni,
                        EmpreFin,
                        Usuario,
                        identifCliente});
            // Returns the deserialized table from response slot 0.
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <summary>
        /// Null-userState form of the asynchronous listing call.
        /// </summary>
        public void ChequeAvulso_Lista_GERAsync(int id_cheque, int ContaBancaria, System.DateTime DtIni, System.DateTime DtFin, int EmpresaIni, int EmpreFin, string Usuario, string identifCliente) {
            this.ChequeAvulso_Lista_GERAsync(id_cheque, ContaBancaria, DtIni, DtFin, EmpresaIni, EmpreFin, Usuario, identifCliente, null);
        }
        
        public void ChequeAvulso_Lista_GERAsync(int id_cheque, int ContaBancaria, System.DateTime DtIni, System.DateTime DtFin, int EmpresaIni, int EmpreFin, string Usuario, string identifCliente, object userState) {
            if ((this.ChequeAvulso_Lista_GEROperationCompleted == null)) {
                this.ChequeAvulso_Lista_GEROperationCompleted = new System.Threading.SendOrPostCallback(this.OnChequeAvulso_Lista_GEROperationCompleted);
            }
            // Eight values, positionally matched to the operation parameters. The range pairs must
            // stay adjacent and in start-then-end order.
            this.InvokeAsync("ChequeAvulso_Lista_GER", new object[] {
                        id_cheque,
                        ContaBancaria,
                        DtIni,
                        DtFin,
                        EmpresaIni,
                        EmpreFin,
                        Usuario,
                        identifCliente}, this.ChequeAvulso_Lista_GEROperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the listing. Subscribers get the table through
        /// ChequeAvulso_Lista_GERCompletedEventArgs.
        /// </summary>
        private void OnChequeAvulso_Lista_GEROperationCompleted(object arg) {
            if ((this.ChequeAvulso_Lista_GERCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ChequeAvulso_Lista_GERCompleted(this, new ChequeAvulso_Lista_GERCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// ProcessaEmissaoChequeIMV takes five optional integer filters. IsNullable=true means a
        /// null value is still sent, as an element marked xsi:nil, instead of being left out of the
        /// request.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ProcessaEmissaoChequeIMV", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable ProcessaEmissaoChequeIMV(System.DateTime DataInicial, System.DateTime DataFinal, int ContaBancariaLancamentos, int ContaBancariaEmissao, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> Gerente, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> Imovel, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> Locador, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> Contrato, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> ContaContabil, string Favorecido, string TipoPagto, System.DateTime Data_Emissao, string Usuario, string identifCliente) {
            // Fourteen arguments in declaration order. DataInicial and DataFinal define the range,
            // and the two account ids are separate values that must not be swapped.
            object[] results = this.Invoke("ProcessaEmissaoChequeIMV", new object[] {
                        DataInicial,
                        DataFinal,
                        ContaBancariaLancamentos,
                        ContaBancariaEmissao,
                        Gerente,
                        Imovel,
                        Locador,
                        Contrato,
                        ContaContabil,
                        Favorecido,
                        TipoPagto,
                        Data_Emissao,
                        Usuario,
                        identifCliente});
            // The table produced by the server comes back in response slot 0.
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <summary>
        /// The async overloads accept the same nullable filters. Here the XmlElement attributes sit
        /// only on the blocking method, whose signature the serializer reads for this operation.
        /// </summary>
        public void ProcessaEmissaoChequeIMVAsync(System.DateTime DataInicial, System.DateTime DataFinal, int ContaBancariaLancamentos, int ContaBancariaEmissao, System.Nullable<int> Gerente, System.Nullable<int> Imovel, System.Nullable<int> Locador, System.Nullable<int> Contrato, System.Nullable<int> ContaContabil, string Favorecido, string TipoPagto, System.DateTime Data_Emissao, string Usuario, string identifCliente) {
            this.ProcessaEmissaoChequeIMVAsync(DataInicial, DataFinal, ContaBancariaLancamentos, ContaBancariaEmissao, Gerente, Imovel, Locador, Contrato, ContaContabil, Favorecido, TipoPagto, Data_Emissao, Usuario, identifCliente, null);
        }
        
        /// <summary>
        /// Full async overload. It lazily sets up the ProcessaEmissaoChequeIMV callback and then
        /// queues the request.
        /// </summary>
        public void ProcessaEmissaoChequeIMVAsync(System.DateTime DataInicial, System.DateTime DataFinal, int ContaBancariaLancamentos, int ContaBancariaEmissao, System.Nullable<int> Gerente, System.Nullable<int> Imovel, System.Nullable<int> Locador, System.Nullable<int> Contrato, System.Nullable<int> ContaContabil, string Favorecido, string TipoPagto, System.DateTime Data_Emissao, string Usuario, string identifCliente, object userState) {
            if ((this.ProcessaEmissaoChequeIMVOperationCompleted == null)) {
                this.ProcessaEmissaoChequeIMVOperationCompleted = new System.Threading.SendOrPostCallback(this.OnProcessaEmissaoChequeIMVOperationCompleted);
            }
            // Positional order here must match the blocking method exactly. Several neighbouring
            // parameters share a type, so a swap would compile without error and send wrong data.
            this.InvokeAsync("ProcessaEmissaoChequeIMV", new object[] {
                        DataInicial,
                        DataFinal,
                        ContaBancariaLancamentos,
                        ContaBancariaEmissao,
                        Gerente,
                        Imovel,
                        Locador,
                        Contrato,
                        ContaContabil,
                        Favorecido,
                        TipoPagto,
                        Data_Emissao,
                        Usuario,
                        identifCliente}, this.ProcessaEmissaoChequeIMVOperationCompleted, userState);
        }
        
        /// <summary>
        /// Delivers the ProcessaEmissaoChequeIMV outcome, with the returned table inside the typed
        /// args.
        /// </summary>
        private void OnProcessaEmissaoChequeIMVOperationCompleted(object arg) {
            if ((this.ProcessaEmissaoChequeIMVCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ProcessaEmissaoChequeIMVCompleted(this, new ProcessaEmissaoChequeIMVCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Check operation for the IMV family. It returns a single boolean from the service.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ValidaImpressaoChequeIMV", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool ValidaImpressaoChequeIMV(int id_cheque, System.DateTime data, int conta_bancaria, string serie, int numero, string Usuario, string identifCliente) {
            // The seven values are sent in the order id_cheque, data, conta_bancaria, serie,
            // numero, Usuario, identifCliente. This is not the same order that
            // Confirma_Emissao_ChequeIMV uses for the same fields.
            object[] results = this.Invoke("ValidaImpressaoChequeIMV", new object[] {
                        id_cheque,
                        data,
                        conta_bancaria,
                        serie,
                        numero,
                        Usuario,
                        identifCliente});
            // Unboxes slot 0 as bool. Any other result type would make the cast throw.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Null-userState form of ValidaImpressaoChequeIMVAsync.
        /// </summary>
        public void ValidaImpressaoChequeIMVAsync(int id_cheque, System.DateTime data, int conta_bancaria, string serie, int numero, string Usuario, string identifCliente) {
            this.ValidaImpressaoChequeIMVAsync(id_cheque, data, conta_bancaria, serie, numero, Usuario, identifCliente, null);
        }
        
        public void ValidaImpressaoChequeIMVAsync(int id_cheque, System.DateTime data, int conta_bancaria, string serie, int numero, string Usuario, string identifCliente, object userState) {
            if ((this.ValidaImpressaoChequeIMVOperationCompleted == null)) {
                this.ValidaImpressaoChequeIMVOperationCompleted = new System.Threading.SendOrPostCallback(this.OnValidaImpressaoChequeIMVOperationCompleted);
            }
            this.InvokeAsync("ValidaImpressaoChequeIMV", new object[] {
                        id_cheque,
                        data,
                        conta_bancaria,
                        serie,
                        numero,
                        Usuario,
                        identifCliente}, this.ValidaImpressaoChequeIMVOperationCompleted, userState);
        }
        
        private void OnValidaImpressaoChequeIMVOperationCompleted(object arg) {
            if ((this.ValidaImpressaoChequeIMVCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ValidaImpressaoChequeIMVCompleted(this, new ValidaImpressaoChequeIMVCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Void IMV operation. Only success or an exception tells the caller how it went.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/LiberaContaBancaria_ChequeIMV", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void LiberaContaBancaria_ChequeIMV(int conta_bancaria, string Usuario, string identifCliente) {
            // There is no result to read. Invoke returning normally is the only sign the server
            // accepted the request.
            this.Invoke("LiberaContaBancaria_ChequeIMV", new object[] {
                        conta_bancaria,
                        Usuario,
                        identifCliente});
        }
        
        /// <summary>
        /// Starts LiberaContaBancaria_ChequeIMV without a userState.
        /// </summary>
        public void LiberaContaBancaria_ChequeIMVAsync(int conta_bancaria, string Usuario, string identifCliente) {
            this.LiberaContaBancaria_ChequeIMVAsync(conta_bancaria, Usuario, identifCliente, null);
        }
        
        public void LiberaContaBancaria_ChequeIMVAsync(int conta_bancaria, string Usuario, string identifCliente, object userState) {
            if ((this.LiberaContaBancaria_ChequeIMVOperationCompleted == null)) {
                this.LiberaContaBancaria_ChequeIMVOperationCompleted = new System.Threading.SendOrPostCallback(this.OnLiberaContaBancaria_ChequeIMVOperationCompleted);
            }
            // Same three-value payload as the blocking form, but sent on a background request with
            // completion routed through the shared callback.
            this.InvokeAsync("LiberaContaBancaria_ChequeIMV", new object[] {
                        conta_bancaria,
                        Usuario,
                        identifCliente}, this.LiberaContaBancaria_ChequeIMVOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards Error, Cancelled and UserState for the void IMV call.
        /// </summary>
        private void OnLiberaContaBancaria_ChequeIMVOperationCompleted(object arg) {
            if ((this.LiberaContaBancaria_ChequeIMVCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.LiberaContaBancaria_ChequeIMVCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// IMV counterpart of Confirma_Emissao_Cheque_GER, with the same parameter list and the
        /// same integer result. Only the operation name sent to the server differs.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Confirma_Emissao_ChequeIMV", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int Confirma_Emissao_ChequeIMV(int id_cheque, int conta_bancaria, string serie, int numero, System.DateTime data, string Usuario, string identifCliente) {
            // Argument order matches the _GER confirm call: id_cheque, conta_bancaria, serie,
            // numero, data, then the two identifying strings.
            object[] results = this.Invoke("Confirma_Emissao_ChequeIMV", new object[] {
                        id_cheque,
                        conta_bancaria,
                        serie,
                        numero,
                        data,
                        Usuario,
                        identifCliente});
            // Returns the integer from response slot 0.
            return ((int)(results[0]));
        }
        
        /// <summary>
        /// Convenience async overload that uses a null userState.
        /// </summary>
        public void Confirma_Emissao_ChequeIMVAsync(int id_cheque, int conta_bancaria, string serie, int numero, System.DateTime data, string Usuario, string identifCliente) {
            this.Confirma_Emissao_ChequeIMVAsync(id_cheque, conta_bancaria, serie, numero, data, Usuario, identifCliente, null);
        }
        
        public void Confirma_Emissao_ChequeIMVAsync(int id_cheque, int conta_bancaria, string serie, int numero, System.DateTime data, string Usuario, string identifCliente, object userState) {
            if ((this.Confirma_Emissao_ChequeIMVOperationCompleted == null)) {
                this.Confirma_Emissao_ChequeIMVOperationCompleted = new System.Threading.SendOrPostCallback(this.OnConfirma_Emissao_ChequeIMVOperationCompleted);
            }
            this.InvokeAsync("Confirma_Emissao_ChequeIMV", new object[] {
                        id_cheque,
                        conta_bancaria,
                        serie,
                        numero,
                        data,
                        Usuario,
                        identifCliente}, this.Confirma_Emissao_ChequeIMVOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the IMV confirm call. Subscribers read the integer from
        /// Confirma_Emissao_ChequeIMVCompletedEventArgs.
        /// </summary>
        private void OnConfirma_Emissao_ChequeIMVOperationCompleted(object arg) {
            if ((this.Confirma_Emissao_ChequeIMVCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Confirma_Emissao_ChequeIMVCompleted(this, new Confirma_Emissao_ChequeIMVCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// IMV logging operation. Its payload matches GravarLogChq_GER field for field, including
        /// the string-typed value and date.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GravarLogChqIMV", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void GravarLogChqIMV(string ContaBancaria, string Serie, string Cheque, string Nominal, string Valor, string Data, string NumeroFicha, bool Cancel, bool ChequeAvulso, string Usuario, string identifCliente) {
            // A fire-and-return call with no result. Failures surface only as exceptions from
            // Invoke.
            this.Invoke("GravarLogChqIMV", new object[] {
                        ContaBancaria,
                        Serie,
                        Cheque,
                        Nominal,
                        Valor,
                        Data,
                        NumeroFicha,
                        Cancel,
                        ChequeAvulso,
                        Usuario,
                        identifCliente});
        }
        
        /// <summary>
        /// Starts GravarLogChqIMV in the background with no userState.
        /// </summary>
        public void GravarLogChqIMVAsync(string ContaBancaria, string Serie, string Cheque, string Nominal, string Valor, string Data, string NumeroFicha, bool Cancel, bool ChequeAvulso, string Usuario, string identifCliente) {
            this.GravarLogChqIMVAsync(ContaBancaria, Serie, Cheque, Nominal, Valor, Data, NumeroFicha, Cancel, ChequeAvulso, Usuario, identifCliente, null);
        }
        
        public void GravarLogChqIMVAsync(string ContaBancaria, string Serie, string Cheque, string Nominal, string Valor, string Data, string NumeroFicha, bool Cancel, bool ChequeAvulso, string Usuario, string identifCliente, object userState) {
            if ((this.GravarLogChqIMVOperationCompleted == null)) {
                this.GravarLogChqIMVOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGravarLogChqIMVOperationCompleted);
            }
            // Eleven positional values. Cancel and ChequeAvulso come eighth and ninth, just before
            // Usuario and identifCliente.
            this.InvokeAsync("GravarLogChqIMV", new object[] {
                        ContaBancaria,
                        Serie,
                        Cheque,
                        Nominal,
                        Valor,
                        Data,
                        NumeroFicha,
                        Cancel,
                        ChequeAvulso,
                        Usuario,
                        identifCliente}, this.GravarLogChqIMVOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards only completion status for the IMV log call, because it returns no data.
        /// </summary>
        private void OnGravarLogChqIMVOperationCompleted(object arg) {
            if ((this.GravarLogChqIMVCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GravarLogChqIMVCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// IMV counterpart of IniciaImpressaoChequeAvulso_GER, taking the same six arguments and
        /// returning a DataTable.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IniciaImpressaoChequeAvulsoIMV", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable IniciaImpressaoChequeAvulsoIMV(System.DateTime data, int conta_bancaria, string serie, int numero, string Usuario, string identifCliente) {
            // The order data, conta_bancaria, serie, numero, Usuario, identifCliente must match
            // the operation's parameter list.
            object[] results = this.Invoke("IniciaImpressaoChequeAvulsoIMV", new object[] {
                        data,
                        conta_bancaria,
                        serie,
                        numero,
                        Usuario,
                        identifCliente});
            // Casts response slot 0 to DataTable.
            return ((System.Data.DataTable)(results[0]));
        }
        
        public void IniciaImpressaoChequeAvulsoIMVAsync(System.DateTime data, int conta_bancaria, string serie, int numero, string Usuario, string identifCliente) {
            this.IniciaImpressaoChequeAvulsoIMVAsync(data, conta_bancaria, serie, numero, Usuario, identifCliente, null);
        }
        
        /// <summary>
        /// Full async form. It makes sure the callback exists and then queues the request with the
        /// caller's userState.
        /// </summary>
        public void IniciaImpressaoChequeAvulsoIMVAsync(System.DateTime data, int conta_bancaria, string serie, int numero, string Usuario, string identifCliente, object userState) {
            if ((this.IniciaImpressaoChequeAvulsoIMVOperationCompleted == null)) {
                this.IniciaImpressaoChequeAvulsoIMVOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIniciaImpressaoChequeAvulsoIMVOperationCompleted);
            }
            this.InvokeAsync("IniciaImpressaoChequeAvulsoIMV", new object[] {
                        data,
                        conta_bancaria,
                        serie,
                        numero,
                        Usuario,
                        identifCliente}, this.IniciaImpressaoChequeAvulsoIMVOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler passing the returned table along in typed event args.
        /// </summary>
        private void OnIniciaImpressaoChequeAvulsoIMVOperationCompleted(object arg) {
            if ((this.IniciaImpressaoChequeAvulsoIMVCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.IniciaImpressaoChequeAvulsoIMVCompleted(this, new IniciaImpressaoChequeAvulsoIMVCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// IMV listing query. Its shape matches the _GER listing except that the second numeric
        /// range is LocaIni to LocaFin.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ChequeAvulso_ListaIMV", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable ChequeAvulso_ListaIMV(int id_cheque, int ContaBancaria, System.DateTime DtIni, System.DateTime DtFin, int LocaIni, int LocaFin, string Usuario, string identifCliente) {
            // Range bounds are passed unchanged. An empty or reversed range is for the server to
            // interpret.
            object[] results = this.Invoke("ChequeAvulso_ListaIMV", new object[] {
                        id_cheque,
                        ContaBancaria,
                        DtIni,
                        DtFin,
                        LocaIni,
                        LocaFin,
                        Usuario,
                        identifCliente});
            // Returns the listing table from slot 0.
            return ((System.Data.DataTable)(results[0]));
        }
        
        public void ChequeAvulso_ListaIMVAsync(int id_cheque, int ContaBancaria, System.DateTime DtIni, System.DateTime DtFin, int LocaIni, int LocaFin, string Usuario, string identifCliente) {
            this.ChequeAvulso_ListaIMVAsync(id_cheque, ContaBancaria, DtIni, DtFin, LocaIni, LocaFin, Usuario, identifCliente, null);
        }
        
        /// <summary>
        /// Full async listing overload, keyed by the caller's userState.
        /// </summary>
        public void ChequeAvulso_ListaIMVAsync(int id_cheque, int ContaBancaria, System.DateTime DtIni, System.DateTime DtFin, int LocaIni, int LocaFin, string Usuario, string identifCliente, object userState) {
            if ((this.ChequeAvulso_ListaIMVOperationCompleted == null)) {
                this.ChequeAvulso_ListaIMVOperationCompleted = new System.Threading.SendOrPostCallback(this.OnChequeAvulso_ListaIMVOperationCompleted);
            }
            this.InvokeAsync("ChequeAvulso_ListaIMV", new object[] {
                        id_cheque,
                        ContaBancaria,
                        DtIni,
                        DtFin,
                        LocaIni,
                        LocaFin,
                        Usuario,
                        identifCliente}, this.ChequeAvulso_ListaIMVOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the IMV listing.
        /// </summary>
        private void OnChequeAvulso_ListaIMVOperationCompleted(object arg) {
            if ((this.ChequeAvulso_ListaIMVCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ChequeAvulso_ListaIMVCompleted(this, new ChequeAvulso_ListaIMVCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// The return attribute declares the result as base64Binary. The serializer decodes the
        /// base64 text in the response into the byte array this method returns.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Modelo_Cheque_Banco", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] Modelo_Cheque_Banco(int banco, bool Matricial, string identifCliente, string usuario) {
            // Unlike every other operation here, this one sends identifCliente before usuario.
            // Keep that order when adding or copying arguments.
            object[] results = this.Invoke("Modelo_Cheque_Banco", new object[] {
                        banco,
                        Matricial,
                        identifCliente,
                        usuario});
            // The decoded bytes are returned as they are. What they contain is up to the caller.
            return ((byte[])(results[0]));
        }

        /// <summary>
        /// Null-userState form of Modelo_Cheque_BancoAsync.
        /// </summary>
        public void Modelo_Cheque_BancoAsync(int banco, bool Matricial, string identifCliente, string usuario) {
            this.Modelo_Cheque_BancoAsync(banco, Matricial, identifCliente, usuario, null);
        }

        /// <summary>
        /// Full async overload. It uses the same lazy-callback pattern and the same
        /// identifCliente-then-usuario argument order as the blocking form.
        /// </summary>
        public void Modelo_Cheque_BancoAsync(int banco, bool Matricial, string identifCliente, string usuario, object userState) {
            if ((this.Modelo_Cheque_BancoOperationCompleted == null)) {
                this.Modelo_Cheque_BancoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnModelo_Cheque_BancoOperationCompleted);
            }
            // The four values are queued in signature order for the background request.
            this.InvokeAsync("Modelo_Cheque_Banco", new object[] {
                        banco,
                        Matricial,
                        identifCliente,
                        usuario}, this.Modelo_Cheque_BancoOperationCompleted, userState);
        }

        /// <summary>
        /// Runs on the captured synchronization context when Modelo_Cheque_Banco finishes, and
        /// ignores the completion if no handler is attached.
        /// </summary>
        private void OnModelo_Cheque_BancoOperationCompleted(object arg) {
            if ((this.Modelo_Cheque_BancoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results goes into the typed args so that subscribers can get the decoded byte
                // array once the call succeeds.
                this.Modelo_Cheque_BancoCompleted(this, new Modelo_Cheque_BancoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}

#pragma warning restore 1591
