/*
 * Client-side SOAP calls for the remote cheque service, built on the framework's SOAP client base
 * class. Each operation follows the same pattern. A blocking method packs its arguments into an
 * object array in declared parameter order, calls Invoke, and casts the first element of the
 * reply. Two Async overloads start the same call through InvokeAsync, and a private handler turns
 * the framework's completion data into the operation's Completed event. Callback delegates live in
 * per-operation fields, created on first use and then reused. Every blocking method here sends the
 * AutenticaWsValue SOAP header, so that member must be set before calling, and a Completed handler
 * must be attached before the reply arrives or the result and any error are dropped.
 */
using System;
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace SyraNor.wsTalsaRia {
    public partial class wsTalsaRia : System.Web.Services.Protocols.SoapHttpClientProtocol {
        /// <summary>
        /// Convenience overload that forwards a null userState, so a Completed handler cannot tell
        /// this call apart from other pending Cancela_Cheque calls by its state object.
        /// </summary>
        public void Cancela_ChequeAsync(int id_cheque, int conta_bancaria, string serie, int numero, string Usuario, string identifCliente) {
            this.Cancela_ChequeAsync(id_cheque, conta_bancaria, serie, numero, Usuario, identifCliente, null);
        }

        /// <summary>
        /// Starts the remote Cancela_Cheque call without blocking. The outcome reaches
        /// OnCancela_ChequeOperationCompleted and then the Cancela_ChequeCompleted event, posted to
        /// the synchronization context that was current when this method ran (the UI thread in a
        /// Windows Forms app).
        /// </summary>
        public void Cancela_ChequeAsync(int id_cheque, int conta_bancaria, string serie, int numero, string Usuario, string identifCliente, object userState) {
            // The callback delegate is built once per proxy instance and reused by later calls.
            // Concurrent calls therefore share one completion path, and userState is the only
            // per-call marker.
            if ((this.Cancela_ChequeOperationCompleted == null)) {
                this.Cancela_ChequeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCancela_ChequeOperationCompleted);
            }
            // InvokeAsync looks the operation up by this name string, so it must match a method of
            // this class that carries the SOAP attributes. Arguments are matched by position, so
            // the array must follow that method's parameter order exactly.
            this.InvokeAsync("Cancela_Cheque", new object[] {
                        id_cheque,
                        conta_bancaria,
                        serie,
                        numero,
                        Usuario,
                        identifCliente}, this.Cancela_ChequeOperationCompleted, userState);
        }

        /// <summary>
        /// Runs once per finished call. The operation returns nothing, so only Error, Cancelled and
        /// UserState are passed on, through a plain AsyncCompletedEventArgs.
        /// </summary>
        private void OnCancela_ChequeOperationCompleted(object arg) {
            // With no subscriber the completion is discarded, including any exception held in
            // Error; nothing rethrows it.
            if ((this.Cancela_ChequeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Error is non-null when the call failed, for example a SoapException for a server
                // fault or a WebException for a transport failure. Handlers should check it before
                // treating the cancellation as done.
                this.Cancela_ChequeCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// The header attribute makes the proxy read the AutenticaWsValue member when the request
        /// is built and place it in the SOAP envelope. The method attribute fixes the SOAPAction
        /// and the wrapped literal layout: one request element named after the operation, holding
        /// one child element per parameter.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Atualiza_Cheque_Aux", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void Atualiza_Cheque_Aux(int id_cheque, string favorecido, decimal valor, string Usuario, string identifCliente) {
            // Blocks until the reply arrives, and exceptions propagate to the caller. If the
            // connection fails after the request is sent, it is unknown whether the server applied
            // the change. valor is written as xs:decimal with invariant formatting, so 1234.5 goes
            // out as 1234.5 whatever the client culture.
            this.Invoke("Atualiza_Cheque_Aux", new object[] {
                        id_cheque,
                        favorecido,
                        valor,
                        Usuario,
                        identifCliente});
        }

        /// <summary>
        /// Forwards with a null userState. Use the longer overload when several updates run at once
        /// and the handler must know which one finished.
        /// </summary>
        public void Atualiza_Cheque_AuxAsync(int id_cheque, string favorecido, decimal valor, string Usuario, string identifCliente) {
            this.Atualiza_Cheque_AuxAsync(id_cheque, favorecido, valor, Usuario, identifCliente, null);
        }

        /// <summary>
        /// Non-blocking form of Atualiza_Cheque_Aux. The server is reached with the same header and
        /// SOAPAction as the blocking method, because InvokeAsync reads that method's attributes by
        /// name.
        /// </summary>
        public void Atualiza_Cheque_AuxAsync(int id_cheque, string favorecido, decimal valor, string Usuario, string identifCliente, object userState) {
            // Lazily creates the shared callback on the first asynchronous call and keeps it for
            // the lifetime of the proxy.
            if ((this.Atualiza_Cheque_AuxOperationCompleted == null)) {
                this.Atualiza_Cheque_AuxOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAtualiza_Cheque_AuxOperationCompleted);
            }
            // Same argument order as the blocking call: id_cheque, favorecido, valor, then the two
            // user fields. Swapping favorecido and valor would fail serialization, since each slot
            // is typed by position.
            this.InvokeAsync("Atualiza_Cheque_Aux", new object[] {
                        id_cheque,
                        favorecido,
                        valor,
                        Usuario,
                        identifCliente}, this.Atualiza_Cheque_AuxOperationCompleted, userState);
        }

        /// <summary>
        /// Completion path for Atualiza_Cheque_Aux. There is no return value to carry, so a plain
        /// AsyncCompletedEventArgs is raised.
        /// </summary>
        private void OnAtualiza_Cheque_AuxOperationCompleted(object arg) {
            // Skips everything, errors included, when no handler is attached at completion time.
            if ((this.Atualiza_Cheque_AuxCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The event is raised with this proxy as sender, so one handler can serve several
                // proxy instances and tell them apart.
                this.Atualiza_Cheque_AuxCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Sends the AutenticaWsValue header and uses the wrapped literal layout under the
        /// Atualiza_Lanctos_Cheque_Aux action.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Atualiza_Lanctos_Cheque_Aux", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void Atualiza_Lanctos_Cheque_Aux(int id_cheque, int nrolancto, decimal valor, string Usuario, string identifCliente) {
            // nrolancto sits second, between id_cheque and valor. The server receives each value
            // under its parameter name, but Invoke maps array slots to names by position, so the
            // order here is what counts.
            this.Invoke("Atualiza_Lanctos_Cheque_Aux", new object[] {
                        id_cheque,
                        nrolancto,
                        valor,
                        Usuario,
                        identifCliente});
        }

        /// <summary>
        /// Forwards with a null userState, leaving the completion anonymous.
        /// </summary>
        public void Atualiza_Lanctos_Cheque_AuxAsync(int id_cheque, int nrolancto, decimal valor, string Usuario, string identifCliente) {
            this.Atualiza_Lanctos_Cheque_AuxAsync(id_cheque, nrolancto, valor, Usuario, identifCliente, null);
        }

        /// <summary>
        /// Asynchronous form. It returns as soon as the request is queued; failures surface only
        /// through the Completed event's Error.
        /// </summary>
        public void Atualiza_Lanctos_Cheque_AuxAsync(int id_cheque, int nrolancto, decimal valor, string Usuario, string identifCliente, object userState) {
            // One delegate per proxy, created here on first need.
            if ((this.Atualiza_Lanctos_Cheque_AuxOperationCompleted == null)) {
                this.Atualiza_Lanctos_Cheque_AuxOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAtualiza_Lanctos_Cheque_AuxOperationCompleted);
            }
            // Must mirror the blocking method's parameter order, as InvokeAsync serializes against
            // that method's signature.
            this.InvokeAsync("Atualiza_Lanctos_Cheque_Aux", new object[] {
                        id_cheque,
                        nrolancto,
                        valor,
                        Usuario,
                        identifCliente}, this.Atualiza_Lanctos_Cheque_AuxOperationCompleted, userState);
        }

        /// <summary>
        /// Forwards the finished Atualiza_Lanctos_Cheque_Aux call to its event without a result
        /// value.
        /// </summary>
        private void OnAtualiza_Lanctos_Cheque_AuxOperationCompleted(object arg) {
            // No subscriber means the outcome is lost silently.
            if ((this.Atualiza_Lanctos_Cheque_AuxCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Atualiza_Lanctos_Cheque_AuxCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Three Nullable&lt;int&gt; parameters are marked IsNullable. A null is sent as an element
        /// with xsi:nil="true" instead of being left out, so the server receives an explicit empty
        /// value for Gerente, Condominio or ContaContabil. The return value is a DataTable
        /// deserialized from the response.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ProcessaEmissaoCheque", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable ProcessaEmissaoCheque(System.DateTime DataInicial, System.DateTime DataFinal, int ContaBancariaLancamentos, int ContaBancariaEmissao, [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)] System.Nullable<int> Gerente, [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)] System.Nullable<int> Condominio, string Bloco, [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)] System.Nullable<int> ContaContabil, string Favorecido, string TipoPagto, System.DateTime Data_Emissao, string Usuario, string identifCliente) {
            // Thirteen arguments in declared order. The three nullable ones travel boxed, or as
            // null when they have no value, and Bloco, Favorecido and TipoPagto are sent as given,
            // with null strings left to the serializer.
            object[] results = this.Invoke("ProcessaEmissaoCheque", new object[] {
                        DataInicial,
                        DataFinal,
                        ContaBancariaLancamentos,
                        ContaBancariaEmissao,
                        Gerente,
                        Condominio,
                        Bloco,
                        ContaContabil,
                        Favorecido,
                        TipoPagto,
                        Data_Emissao,
                        Usuario,
                        identifCliente});
            // results[0] is the deserialized return value. Casting a null reference to DataTable
            // yields null rather than throwing, so callers should check before reading rows.
            return ((System.Data.DataTable)(results[0]));
        }

        /// <summary>
        /// This overload does not repeat the IsNullable attributes, but InvokeAsync serializes
        /// against the blocking ProcessaEmissaoCheque, so nulls still go out as nil elements.
        /// </summary>
        public void ProcessaEmissaoChequeAsync(System.DateTime DataInicial, System.DateTime DataFinal, int ContaBancariaLancamentos, int ContaBancariaEmissao, System.Nullable<int> Gerente, System.Nullable<int> Condominio, string Bloco, System.Nullable<int> ContaContabil, string Favorecido, string TipoPagto, System.DateTime Data_Emissao, string Usuario, string identifCliente) {
            // Appends a null userState as the fourteenth argument of the full overload.
            this.ProcessaEmissaoChequeAsync(DataInicial, DataFinal, ContaBancariaLancamentos, ContaBancariaEmissao, Gerente, Condominio, Bloco, ContaContabil, Favorecido, TipoPagto, Data_Emissao, Usuario, identifCliente, null);
        }

        /// <summary>
        /// Non-blocking emission request. The resulting table arrives only through
        /// ProcessaEmissaoChequeCompleted, not as a return value.
        /// </summary>
        public void ProcessaEmissaoChequeAsync(System.DateTime DataInicial, System.DateTime DataFinal, int ContaBancariaLancamentos, int ContaBancariaEmissao, System.Nullable<int> Gerente, System.Nullable<int> Condominio, string Bloco, System.Nullable<int> ContaContabil, string Favorecido, string TipoPagto, System.DateTime Data_Emissao, string Usuario, string identifCliente, object userState) {
            // First call creates the shared callback, and later calls reuse it.
            if ((this.ProcessaEmissaoChequeOperationCompleted == null)) {
                this.ProcessaEmissaoChequeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnProcessaEmissaoChequeOperationCompleted);
            }
            // The array follows the same thirteen-slot order as the blocking call, which keeps
            // both paths sending identical requests.
            this.InvokeAsync("ProcessaEmissaoCheque", new object[] {
                        DataInicial,
                        DataFinal,
                        ContaBancariaLancamentos,
                        ContaBancariaEmissao,
                        Gerente,
                        Condominio,
                        Bloco,
                        ContaContabil,
                        Favorecido,
                        TipoPagto,
                        Data_Emissao,
                        Usuario,
                        identifCliente}, this.ProcessaEmissaoChequeOperationCompleted, userState);
        }

        /// <summary>
        /// Unlike the void operations, this handler forwards the whole Results array, so the
        /// returned table stays reachable at index 0, the same slot the blocking method casts.
        /// </summary>
        private void OnProcessaEmissaoChequeOperationCompleted(object arg) {
            // No handler means the table and any error are discarded.
            if ((this.ProcessaEmissaoChequeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Error, Cancelled and UserState are passed through unchanged alongside the
                // results.
                this.ProcessaEmissaoChequeCompleted(this, new ProcessaEmissaoChequeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Sends the header and uses the ValidaImpressaoCheque action. The reply carries a single
        /// boolean.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ValidaImpressaoCheque", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool ValidaImpressaoCheque(int id_cheque, System.DateTime data, int conta_bancaria, string serie, int numero, string Usuario, string identifCliente) {
            // Arguments go in declared order: id_cheque, data, conta_bancaria, serie, numero, then
            // the user fields. data is written as xs:dateTime, including an offset when its Kind
            // is Local.
            object[] results = this.Invoke("ValidaImpressaoCheque", new object[] {
                        id_cheque,
                        data,
                        conta_bancaria,
                        serie,
                        numero,
                        Usuario,
                        identifCliente});
            // Unboxing cast: results[0] holds a boxed bool read from the response, and the method
            // returns it directly.
            return ((bool)(results[0]));
        }

        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void ValidaImpressaoChequeAsync(int id_cheque, System.DateTime data, int conta_bancaria, string serie, int numero, string Usuario, string identifCliente) {
            this.ValidaImpressaoChequeAsync(id_cheque, data, conta_bancaria, serie, numero, Usuario, identifCliente, null);
        }

        /// <summary>
        /// Asynchronous validation. The boolean outcome is delivered inside
        /// ValidaImpressaoChequeCompletedEventArgs rather than returned.
        /// </summary>
        public void ValidaImpressaoChequeAsync(int id_cheque, System.DateTime data, int conta_bancaria, string serie, int numero, string Usuario, string identifCliente, object userState) {
            // Callback created once, then reused for every later validation on this proxy.
            if ((this.ValidaImpressaoChequeOperationCompleted == null)) {
                this.ValidaImpressaoChequeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnValidaImpressaoChequeOperationCompleted);
            }
            // Argument order must stay in step with the blocking method, because InvokeAsync
            // serializes by position against it.
            this.InvokeAsync("ValidaImpressaoCheque", new object[] {
                        id_cheque,
                        data,
                        conta_bancaria,
                        serie,
                        numero,
                        Usuario,
                        identifCliente}, this.ValidaImpressaoChequeOperationCompleted, userState);
        }

        /// <summary>
        /// Packs Results into the typed event args so the boolean at index 0 reaches the handler.
        /// </summary>
        private void OnValidaImpressaoChequeOperationCompleted(object arg) {
            // No subscriber means the validation result is dropped.
            if ((this.ValidaImpressaoChequeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ValidaImpressaoChequeCompleted(this, new ValidaImpressaoChequeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Takes only the account number plus the user fields, and returns nothing. Success is
        /// signalled by the absence of an exception.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/LiberaContaBancaria_Cheque", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void LiberaContaBancaria_Cheque(int conta_bancaria, string Usuario, string identifCliente) {
            // Three-slot argument array in declared order.
            this.Invoke("LiberaContaBancaria_Cheque", new object[] {
                        conta_bancaria,
                        Usuario,
                        identifCliente});
        }

        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void LiberaContaBancaria_ChequeAsync(int conta_bancaria, string Usuario, string identifCliente) {
            this.LiberaContaBancaria_ChequeAsync(conta_bancaria, Usuario, identifCliente, null);
        }

        /// <summary>
        /// Non-blocking form. Completion comes through LiberaContaBancaria_ChequeCompleted,
        /// carrying only error and state.
        /// </summary>
        public void LiberaContaBancaria_ChequeAsync(int conta_bancaria, string Usuario, string identifCliente, object userState) {
            // Shared callback, built on first use.
            if ((this.LiberaContaBancaria_ChequeOperationCompleted == null)) {
                this.LiberaContaBancaria_ChequeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnLiberaContaBancaria_ChequeOperationCompleted);
            }
            // Same three arguments, same order as the blocking method.
            this.InvokeAsync("LiberaContaBancaria_Cheque", new object[] {
                        conta_bancaria,
                        Usuario,
                        identifCliente}, this.LiberaContaBancaria_ChequeOperationCompleted, userState);
        }

        /// <summary>
        /// Void operation, so only Error, Cancelled and UserState are forwarded.
        /// </summary>
        private void OnLiberaContaBancaria_ChequeOperationCompleted(object arg) {
            // Without a subscriber, errors from this call go unnoticed.
            if ((this.LiberaContaBancaria_ChequeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.LiberaContaBancaria_ChequeCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Sends the header and uses the Confirma_Emissao_Cheque action. The reply is a single
        /// integer.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Confirma_Emissao_Cheque", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int Confirma_Emissao_Cheque(int id_cheque, int conta_bancaria, string serie, int numero, System.DateTime data, string Usuario, string identifCliente) {
            // Note the order here: the date comes fifth, after numero, unlike
            // ValidaImpressaoCheque where data comes second. Each array follows its own method's
            // signature.
            object[] results = this.Invoke("Confirma_Emissao_Cheque", new object[] {
                        id_cheque,
                        conta_bancaria,
                        serie,
                        numero,
                        data,
                        Usuario,
                        identifCliente});
            // Unboxes the integer return value from the first result slot.
            return ((int)(results[0]));
        }

        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void Confirma_Emissao_ChequeAsync(int id_cheque, int conta_bancaria, string serie, int numero, System.DateTime data, string Usuario, string identifCliente) {
            this.Confirma_Emissao_ChequeAsync(id_cheque, conta_bancaria, serie, numero, data, Usuario, identifCliente, null);
        }

        /// <summary>
        /// Asynchronous confirmation. The integer arrives inside
        /// Confirma_Emissao_ChequeCompletedEventArgs.
        /// </summary>
        public void Confirma_Emissao_ChequeAsync(int id_cheque, int conta_bancaria, string serie, int numero, System.DateTime data, string Usuario, string identifCliente, object userState) {
            // One callback per proxy, created lazily.
            if ((this.Confirma_Emissao_ChequeOperationCompleted == null)) {
                this.Confirma_Emissao_ChequeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnConfirma_Emissao_ChequeOperationCompleted);
            }
            // Must keep data in fifth position, matching the blocking signature.
            this.InvokeAsync("Confirma_Emissao_Cheque", new object[] {
                        id_cheque,
                        conta_bancaria,
                        serie,
                        numero,
                        data,
                        Usuario,
                        identifCliente}, this.Confirma_Emissao_ChequeOperationCompleted, userState);
        }

        /// <summary>
        /// Passes the Results array on, so the integer at index 0 reaches the typed event args.
        /// </summary>
        private void OnConfirma_Emissao_ChequeOperationCompleted(object arg) {
            // Skipped when nothing is subscribed.
            if ((this.Confirma_Emissao_ChequeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Confirma_Emissao_ChequeCompleted(this, new Confirma_Emissao_ChequeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Most fields are strings, so Valor, Data, Cheque and the rest are sent exactly as the
        /// caller formatted them, with no culture conversion here. Cancel and ChequeAvulso go out
        /// as xs:boolean true or false, and Sistema as an integer.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GravarLogChq", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void GravarLogChq(string ContaBancaria, string Serie, string Cheque, string Nominal, string Valor, string Data, string NumeroFicha, bool Cancel, bool ChequeAvulso, int Sistema, string Usuario, string identifCliente) {
            // Twelve arguments in declared order. Mixing up adjacent string slots such as Nominal
            // and Valor would not fail locally, since all are strings, but the server would store
            // them under the wrong names.
            this.Invoke("GravarLogChq", new object[] {
                        ContaBancaria,
                        Serie,
                        Cheque,
                        Nominal,
                        Valor,
                        Data,
                        NumeroFicha,
                        Cancel,
                        ChequeAvulso,
                        Sistema,
                        Usuario,
                        identifCliente});
        }

        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void GravarLogChqAsync(string ContaBancaria, string Serie, string Cheque, string Nominal, string Valor, string Data, string NumeroFicha, bool Cancel, bool ChequeAvulso, int Sistema, string Usuario, string identifCliente) {
            this.GravarLogChqAsync(ContaBancaria, Serie, Cheque, Nominal, Valor, Data, NumeroFicha, Cancel, ChequeAvulso, Sistema, Usuario, identifCliente, null);
        }

        /// <summary>
        /// Asynchronous logging. Any failure shows up only in GravarLogChqCompleted's Error.
        /// </summary>
        public void GravarLogChqAsync(string ContaBancaria, string Serie, string Cheque, string Nominal, string Valor, string Data, string NumeroFicha, bool Cancel, bool ChequeAvulso, int Sistema, string Usuario, string identifCliente, object userState) {
            // Callback built on first use, then reused.
            if ((this.GravarLogChqOperationCompleted == null)) {
                this.GravarLogChqOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGravarLogChqOperationCompleted);
            }
            // Same twelve-slot order as the blocking call; the type checks cannot catch swapped
            // strings here either.
            this.InvokeAsync("GravarLogChq", new object[] {
                        ContaBancaria,
                        Serie,
                        Cheque,
                        Nominal,
                        Valor,
                        Data,
                        NumeroFicha,
                        Cancel,
                        ChequeAvulso,
                        Sistema,
                        Usuario,
                        identifCliente}, this.GravarLogChqOperationCompleted, userState);
        }

        /// <summary>
        /// Void operation, so only error, cancellation and state are forwarded.
        /// </summary>
        private void OnGravarLogChqOperationCompleted(object arg) {
            // With no handler, a failed log write leaves no trace on the client.
            if ((this.GravarLogChqCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GravarLogChqCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Sends the header and uses the IniciaImpressaoChequeAvulso action. Returns a DataTable
        /// built from the response.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IniciaImpressaoChequeAvulso", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable IniciaImpressaoChequeAvulso(System.DateTime data, int conta_bancaria, string serie, int numero, string Usuario, string identifCliente) {
            // Six arguments: data first, then account, serie, numero, and the user fields.
            object[] results = this.Invoke("IniciaImpressaoChequeAvulso", new object[] {
                        data,
                        conta_bancaria,
                        serie,
                        numero,
                        Usuario,
                        identifCliente});
            // A null table element casts to null, so callers should check before use.
            return ((System.Data.DataTable)(results[0]));
        }

        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void IniciaImpressaoChequeAvulsoAsync(System.DateTime data, int conta_bancaria, string serie, int numero, string Usuario, string identifCliente) {
            this.IniciaImpressaoChequeAvulsoAsync(data, conta_bancaria, serie, numero, Usuario, identifCliente, null);
        }

        /// <summary>
        /// Non-blocking start. The table arrives through IniciaImpressaoChequeAvulsoCompleted.
        /// </summary>
        public void IniciaImpressaoChequeAvulsoAsync(System.DateTime data, int conta_bancaria, string serie, int numero, string Usuario, string identifCliente, object userState) {
            // Lazily creates the shared callback.
            if ((this.IniciaImpressaoChequeAvulsoOperationCompleted == null)) {
                this.IniciaImpressaoChequeAvulsoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIniciaImpressaoChequeAvulsoOperationCompleted);
            }
            // Order matches the blocking method: data, conta_bancaria, serie, numero, Usuario,
            // identifCliente.
            this.InvokeAsync("IniciaImpressaoChequeAvulso", new object[] {
                        data,
                        conta_bancaria,
                        serie,
                        numero,
                        Usuario,
                        identifCliente}, this.IniciaImpressaoChequeAvulsoOperationCompleted, userState);
        }

        /// <summary>
        /// Forwards the full Results array so the table at index 0 reaches the typed event args.
        /// </summary>
        private void OnIniciaImpressaoChequeAvulsoOperationCompleted(object arg) {
            // Nothing is raised, and the table is lost, without a subscriber.
            if ((this.IniciaImpressaoChequeAvulsoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.IniciaImpressaoChequeAvulsoCompleted(this, new IniciaImpressaoChequeAvulsoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Takes a date range (DtIni to DtFin) and a range of integer bounds (CondoIni to
        /// CondoFin), passed to the server as given. Nothing here checks that the start of a range
        /// is not after its end.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ChequeAvulso_Lista", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable ChequeAvulso_Lista(int id_cheque, int ContaBancaria, System.DateTime DtIni, System.DateTime DtFin, int CondoIni, int CondoFin, string Usuario, string identifCliente) {
            // Eight arguments in declared order, id_cheque first.
            object[] results = this.Invoke("ChequeAvulso_Lista", new object[] {
                        id_cheque,
                        ContaBancaria,
                        DtIni,
                        DtFin,
                        CondoIni,
                        CondoFin,
                        Usuario,
                        identifCliente});
            // Returns the deserialized table from the first result slot, or null if the response
            // carried none.
            return ((System.Data.DataTable)(results[0]));
        }

        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void ChequeAvulso_ListaAsync(int id_cheque, int ContaBancaria, System.DateTime DtIni, System.DateTime DtFin, int CondoIni, int CondoFin, string Usuario, string identifCliente) {
            this.ChequeAvulso_ListaAsync(id_cheque, ContaBancaria, DtIni, DtFin, CondoIni, CondoFin, Usuario, identifCliente, null);
        }

        /// <summary>
        /// Asynchronous listing. The table is delivered inside
        /// ChequeAvulso_ListaCompletedEventArgs.
        /// </summary>
        public void ChequeAvulso_ListaAsync(int id_cheque, int ContaBancaria, System.DateTime DtIni, System.DateTime DtFin, int CondoIni, int CondoFin, string Usuario, string identifCliente, object userState) {
            // One callback per proxy, created on first use.
            if ((this.ChequeAvulso_ListaOperationCompleted == null)) {
                this.ChequeAvulso_ListaOperationCompleted = new System.Threading.SendOrPostCallback(this.OnChequeAvulso_ListaOperationCompleted);
            }
            // Keeps both ranges in start-then-end order, as in the blocking signature.
            this.InvokeAsync("ChequeAvulso_Lista", new object[] {
                        id_cheque,
                        ContaBancaria,
                        DtIni,
                        DtFin,
                        CondoIni,
                        CondoFin,
                        Usuario,
                        identifCliente}, this.ChequeAvulso_ListaOperationCompleted, userState);
        }

        /// <summary>
        /// Forwards Results so the table at index 0 reaches the handler.
        /// </summary>
        private void OnChequeAvulso_ListaOperationCompleted(object arg) {
            // No subscriber means the listing is discarded.
            if ((this.ChequeAvulso_ListaCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ChequeAvulso_ListaCompleted(this, new ChequeAvulso_ListaCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Returns a string produced by the server; its content is not interpreted here.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Cheque_Avulso_Verifica_Saldo", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string Cheque_Avulso_Verifica_Saldo(int id_cheque, string Usuario, string identifCliente) {
            // Three arguments: id_cheque, then the user fields.
            object[] results = this.Invoke("Cheque_Avulso_Verifica_Saldo", new object[] {
                        id_cheque,
                        Usuario,
                        identifCliente});
            // A reference cast, so a null string in the reply passes through as null.
            return ((string)(results[0]));
        }

        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void Cheque_Avulso_Verifica_SaldoAsync(int id_cheque, string Usuario, string identifCliente) {
            this.Cheque_Avulso_Verifica_SaldoAsync(id_cheque, Usuario, identifCliente, null);
        }

        /// <summary>
        /// Non-blocking form. The string arrives through Cheque_Avulso_Verifica_SaldoCompleted.
        /// </summary>
        public void Cheque_Avulso_Verifica_SaldoAsync(int id_cheque, string Usuario, string identifCliente, object userState) {
            // Shared callback, built lazily.
            if ((this.Cheque_Avulso_Verifica_SaldoOperationCompleted == null)) {
                this.Cheque_Avulso_Verifica_SaldoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCheque_Avulso_Verifica_SaldoOperationCompleted);
            }
            // Same three-slot order as the blocking call.
            this.InvokeAsync("Cheque_Avulso_Verifica_Saldo", new object[] {
                        id_cheque,
                        Usuario,
                        identifCliente}, this.Cheque_Avulso_Verifica_SaldoOperationCompleted, userState);
        }

        /// <summary>
        /// Passes Results on so the string at index 0 reaches the typed event args.
        /// </summary>
        private void OnCheque_Avulso_Verifica_SaldoOperationCompleted(object arg) {
            // Skipped when nothing is subscribed.
            if ((this.Cheque_Avulso_Verifica_SaldoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Cheque_Avulso_Verifica_SaldoCompleted(this, new Cheque_Avulso_Verifica_SaldoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Variant of ProcessaEmissaoCheque with its own SOAPAction. A single nullable Empresa
        /// replaces Gerente, Condominio, Bloco and ContaContabil, and a null Empresa is sent as an
        /// xsi:nil element.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ProcessaEmissaoCheque_GER", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable ProcessaEmissaoCheque_GER(System.DateTime DataInicial, System.DateTime DataFinal, int ContaBancariaLancamentos, int ContaBancariaEmissao, [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)] System.Nullable<int> Empresa, string Favorecido, string TipoPagto, System.DateTime Data_Emissao, string Usuario, string identifCliente) {
            // Ten arguments in declared order, with Empresa fifth.
            object[] results = this.Invoke("ProcessaEmissaoCheque_GER", new object[] {
                        DataInicial,
                        DataFinal,
                        ContaBancariaLancamentos,
                        ContaBancariaEmissao,
                        Empresa,
                        Favorecido,
                        TipoPagto,
                        Data_Emissao,
                        Usuario,
                        identifCliente});
            // Cast of the first result slot; null if no table came back.
            return ((System.Data.DataTable)(results[0]));
        }

        /// <summary>
        /// The async parameters lack IsNullable, but serialization follows the blocking method, so
        /// a null Empresa is still sent as nil.
        /// </summary>
        public void ProcessaEmissaoCheque_GERAsync(System.DateTime DataInicial, System.DateTime DataFinal, int ContaBancariaLancamentos, int ContaBancariaEmissao, System.Nullable<int> Empresa, string Favorecido, string TipoPagto, System.DateTime Data_Emissao, string Usuario, string identifCliente) {
            this.ProcessaEmissaoCheque_GERAsync(DataInicial, DataFinal, ContaBancariaLancamentos, ContaBancariaEmissao, Empresa, Favorecido, TipoPagto, Data_Emissao, Usuario, identifCliente, null);
        }

        /// <summary>
        /// Asynchronous form. The table arrives in ProcessaEmissaoCheque_GERCompletedEventArgs.
        /// </summary>
        public void ProcessaEmissaoCheque_GERAsync(System.DateTime DataInicial, System.DateTime DataFinal, int ContaBancariaLancamentos, int ContaBancariaEmissao, System.Nullable<int> Empresa, string Favorecido, string TipoPagto, System.DateTime Data_Emissao, string Usuario, string identifCliente, object userState) {
            // Callback created once per proxy.
            if ((this.ProcessaEmissaoCheque_GEROperationCompleted == null)) {
                this.ProcessaEmissaoCheque_GEROperationCompleted = new System.Threading.SendOrPostCallback(this.OnProcessaEmissaoCheque_GEROperationCompleted);
            }
            // Must keep the ten-slot order of the blocking method.
            this.InvokeAsync("ProcessaEmissaoCheque_GER", new object[] {
                        DataInicial,
                        DataFinal,
                        ContaBancariaLancamentos,
                        ContaBancariaEmissao,
                        Empresa,
                        Favorecido,
                        TipoPagto,
                        Data_Emissao,
                        Usuario,
                        identifCliente}, this.ProcessaEmissaoCheque_GEROperationCompleted, userState);
        }

        /// <summary>
        /// Forwards Results so the table at index 0 is available to the handler.
        /// </summary>
        private void OnProcessaEmissaoCheque_GEROperationCompleted(object arg) {
            // No subscriber means the result is dropped.
            if ((this.ProcessaEmissaoCheque_GERCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ProcessaEmissaoCheque_GERCompleted(this, new ProcessaEmissaoCheque_GERCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Same parameters and bool result as ValidaImpressaoCheque, but a different SOAPAction and
        /// request element, so the server handles it as a separate operation.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ValidaImpressaoCheque_GER", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool ValidaImpressaoCheque_GER(int id_cheque, System.DateTime data, int conta_bancaria, string serie, int numero, string Usuario, string identifCliente) {
            // Seven arguments, with data in second position as in the non-_GER validation.
            object[] results = this.Invoke("ValidaImpressaoCheque_GER", new object[] {
                        id_cheque,
                        data,
                        conta_bancaria,
                        serie,
                        numero,
                        Usuario,
                        identifCliente});
            // Unboxes the boolean from the first result slot.
            return ((bool)(results[0]));
        }

        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void ValidaImpressaoCheque_GERAsync(int id_cheque, System.DateTime data, int conta_bancaria, string serie, int numero, string Usuario, string identifCliente) {
            this.ValidaImpressaoCheque_GERAsync(id_cheque, data, conta_bancaria, serie, numero, Usuario, identifCliente, null);
        }

        /// <summary>
        /// Asynchronous form. The boolean arrives through ValidaImpressaoCheque_GERCompleted.
        /// </summary>
        public void ValidaImpressaoCheque_GERAsync(int id_cheque, System.DateTime data, int conta_bancaria, string serie, int numero, string Usuario, string identifCliente, object userState) {
            // Lazily creates the shared callback.
            if ((this.ValidaImpressaoCheque_GEROperationCompleted == null)) {
                this.ValidaImpressaoCheque_GEROperationCompleted = new System.Threading.SendOrPostCallback(this.OnValidaImpressaoCheque_GEROperationCompleted);
            }
            // Same argument order as the blocking call.
            this.InvokeAsync("ValidaImpressaoCheque_GER", new object[] {
                        id_cheque,
                        data,
                        conta_bancaria,
                        serie,
                        numero,
                        Usuario,
                        identifCliente}, this.ValidaImpressaoCheque_GEROperationCompleted, userState);
        }

        /// <summary>
        /// Packs Results into the typed args so the boolean at index 0 reaches the handler.
        /// </summary>
        private void OnValidaImpressaoCheque_GEROperationCompleted(object arg) {
            // Skipped, result included, when nothing is subscribed.
            if ((this.ValidaImpressaoCheque_GERCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ValidaImpressaoCheque_GERCompleted(this, new ValidaImpressaoCheque_GERCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Counterpart of LiberaContaBancaria_Cheque under its own action. It takes the account
        /// number and user fields, and returns nothing.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/LiberaContaBancaria_Cheque_GER", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void LiberaContaBancaria_Cheque_GER(int conta_bancaria, string Usuario, string identifCliente) {
            // Three arguments in declared order; an exception here means the server reported a
            // fault or the reply did not arrive.
            this.Invoke("LiberaContaBancaria_Cheque_GER", new object[] {
                        conta_bancaria,
                        Usuario,
                        identifCliente});
        }

        /// <summary>
        /// Forwards to the userState overload with null, so this call cannot be told apart from
        /// others of the same operation in a Completed handler.
        /// </summary>
        public void LiberaContaBancaria_Cheque_GERAsync(int conta_bancaria, string Usuario, string identifCliente) {
            this.LiberaContaBancaria_Cheque_GERAsync(conta_bancaria, Usuario, identifCliente, null);
        }
    }
}
