#pragma warning disable 1591

namespace SyraNor.wsTalsaRia {
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    public partial class wsTalsaRia : System.Web.Services.Protocols.SoapHttpClientProtocol {

        /// <remarks/>
        public void ListaEmpresasAsync(System.Nullable<int> codigo, string nome, System.Nullable<decimal> cnpj, string Usuario, string identifCliente) {
            // Passes null as userState, so the completion event reports a null UserState and a
            // caller with several ListaEmpresas requests in flight cannot tell their results apart
            // by state.
            this.ListaEmpresasAsync(codigo, nome, cnpj, Usuario, identifCliente, null);
        }
        
        /// <remarks/>
        public void ListaEmpresasAsync(System.Nullable<int> codigo, string nome, System.Nullable<decimal> cnpj, string Usuario, string identifCliente, object userState) {
            // The callback delegate is built on the first async call and kept in the field, so
            // later calls reuse the same instance instead of allocating a new one.
            if ((this.ListaEmpresasOperationCompleted == null)) {
                // SendOrPostCallback is the delegate type InvokeAsync expects for completion; this
                // one points at the private handler just below.
                this.ListaEmpresasOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListaEmpresasOperationCompleted);
            }
            // Queues the request and returns at once. The operation name must match the server's
            // method, and the array must follow the parameter order, because each position becomes
            // the matching child element of the wrapped request. userState comes back unchanged in
            // the completion arguments.
            this.InvokeAsync("ListaEmpresas", new object[] {
                        codigo,
                        nome,
                        cnpj,
                        Usuario,
                        identifCliente}, this.ListaEmpresasOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs when the queued call finishes. The event-based async pattern posts it through the
        /// synchronization context captured when the call began, so a UI caller receives it on the
        /// thread that started the call.
        /// </summary>
        private void OnListaEmpresasOperationCompleted(object arg) {
            // When nothing is subscribed, the outcome is dropped without notice, including any
            // error.
            if ((this.ListaEmpresasCompleted != null)) {
                // InvokeAsync hands InvokeCompletedEventArgs to the callback it was given, which
                // is why this downcast from object holds.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Error and Cancelled are forwarded instead of thrown here, so a subscriber must
                // check them before it reads the results.
                this.ListaEmpresasCompleted(this, new ListaEmpresasCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ListaEmpresasNF", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable ListaEmpresasNF([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> codigo, string nome, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<decimal> cnpj, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<bool> integra_gerencial, string Usuario, string Application, string identifCliente) {
            // Blocks until the response arrives, and a SOAP fault from the server comes back as an
            // exception from Invoke, not as a result. Parameters marked IsNullable go out as nil
            // elements when null instead of being left out. For example, codigo = null and nome =
            // "A" give a nil codigo element followed by a nome element.
            object[] results = this.Invoke("ListaEmpresasNF", new object[] {
                        codigo,
                        nome,
                        cnpj,
                        integra_gerencial,
                        Usuario,
                        Application,
                        identifCliente});
            // The wrapped response holds a single return value, read from position 0. A response
            // of any other type makes this cast throw InvalidCastException.
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <remarks/>
        public void ListaEmpresasNFAsync(System.Nullable<int> codigo, string nome, System.Nullable<decimal> cnpj, System.Nullable<bool> integra_gerencial, string Usuario, string Application, string identifCliente) {
            // Forwards null as userState, so this overload suits callers that run one
            // ListaEmpresasNF request at a time or that do not need to match results to requests.
            this.ListaEmpresasNFAsync(codigo, nome, cnpj, integra_gerencial, Usuario, Application, identifCliente, null);
        }
        
        /// <remarks/>
        public void ListaEmpresasNFAsync(System.Nullable<int> codigo, string nome, System.Nullable<decimal> cnpj, System.Nullable<bool> integra_gerencial, string Usuario, string Application, string identifCliente, object userState) {
            // Each operation has its own callback field, so ListaEmpresasNF completions never
            // reach the ListaEmpresas handler even though the two take similar arguments.
            if ((this.ListaEmpresasNFOperationCompleted == null)) {
                this.ListaEmpresasNFOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListaEmpresasNFOperationCompleted);
            }
            // Sends the same seven values in the same order as the blocking ListaEmpresasNF.
            // integra_gerencial sits fourth, between cnpj and Usuario, and moving it would shift
            // every later element in the request.
            this.InvokeAsync("ListaEmpresasNF", new object[] {
                        codigo,
                        nome,
                        cnpj,
                        integra_gerencial,
                        Usuario,
                        Application,
                        identifCliente}, this.ListaEmpresasNFOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises ListaEmpresasNFCompleted with a typed argument object built from the framework's
        /// generic completion data.
        /// </summary>
        private void OnListaEmpresasNFOperationCompleted(object arg) {
            if ((this.ListaEmpresasNFCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The sender passed on is this proxy instance, so one handler can serve several
                // proxies and still tell them apart.
                this.ListaEmpresasNFCompleted(this, new ListaEmpresasNFCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/EmpresaNfse_Lista", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable EmpresaNfse_Lista(int codigo, string identifCliente, string usuario) {
            // All three arguments are plain values or strings with no IsNullable mark. codigo is
            // therefore always sent, and 0 goes out as 0, not as a nil element.
            object[] results = this.Invoke("EmpresaNfse_Lista", new object[] {
                        codigo,
                        identifCliente,
                        usuario});
            // Same single-result rule as the other DataTable calls. A null result element yields a
            // null table, not an empty one.
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <remarks/>
        public void EmpresaNfse_ListaAsync(int codigo, string identifCliente, string usuario) {
            // Convenience overload that supplies a null userState.
            this.EmpresaNfse_ListaAsync(codigo, identifCliente, usuario, null);
        }
        
        /// <remarks/>
        public void EmpresaNfse_ListaAsync(int codigo, string identifCliente, string usuario, object userState) {
            // The callback is created lazily, as in the other operations, and stays attached to
            // this proxy for its lifetime.
            if ((this.EmpresaNfse_ListaOperationCompleted == null)) {
                this.EmpresaNfse_ListaOperationCompleted = new System.Threading.SendOrPostCallback(this.OnEmpresaNfse_ListaOperationCompleted);
            }
            // Argument order is codigo, identifCliente, usuario. This differs from calls such as
            // ListaEmpresas, where the user comes before the client identifier, so copying an
            // array from another operation would swap them.
            this.InvokeAsync("EmpresaNfse_Lista", new object[] {
                        codigo,
                        identifCliente,
                        usuario}, this.EmpresaNfse_ListaOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for EmpresaNfse_Lista. Same shape as the others: it checks for
        /// subscribers, casts, and wraps.
        /// </summary>
        private void OnEmpresaNfse_ListaOperationCompleted(object arg) {
            if ((this.EmpresaNfse_ListaCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The typed event args receive the raw Results array, and the result object is at
                // position 0, just as in the blocking call.
                this.EmpresaNfse_ListaCompleted(this, new EmpresaNfse_ListaCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ListarFavorecidos", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable ListarFavorecidos(
                    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> iCodigo_ini, 
                    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> iCodigo_fin, 
                    string sNome, 
                    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<decimal> cnpj_cpf, 
                    string identifCliente, 
                    string usuario) {
            // iCodigo_ini and iCodigo_fin bound a code range and are forwarded as given, with no
            // check here that the start does not exceed the end. A null bound is sent as a nil
            // element.
            object[] results = this.Invoke("ListarFavorecidos", new object[] {
                        iCodigo_ini,
                        iCodigo_fin,
                        sNome,
                        cnpj_cpf,
                        identifCliente,
                        usuario});
            // Returns the first result as a DataTable. A fault or network failure has already
            // thrown from Invoke before this line runs.
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <remarks/>
        public void ListarFavorecidosAsync(System.Nullable<int> iCodigo_ini, System.Nullable<int> iCodigo_fin, string sNome, System.Nullable<decimal> cnpj_cpf, string identifCliente, string usuario) {
            // Delegates to the full overload with a null userState.
            this.ListarFavorecidosAsync(iCodigo_ini, iCodigo_fin, sNome, cnpj_cpf, identifCliente, usuario, null);
        }
        
        /// <remarks/>
        public void ListarFavorecidosAsync(System.Nullable<int> iCodigo_ini, System.Nullable<int> iCodigo_fin, string sNome, System.Nullable<decimal> cnpj_cpf, string identifCliente, string usuario, object userState) {
            // First async call creates the delegate, and any later ListarFavorecidosAsync call on
            // this proxy reuses it.
            if ((this.ListarFavorecidosOperationCompleted == null)) {
                this.ListarFavorecidosOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListarFavorecidosOperationCompleted);
            }
            // cnpj_cpf is a decimal here, so leading zeros are lost before sending: 0123 goes out
            // as 123. Lookups that take cnpj_cpf as a string keep them.
            this.InvokeAsync("ListarFavorecidos", new object[] {
                        iCodigo_ini,
                        iCodigo_fin,
                        sNome,
                        cnpj_cpf,
                        identifCliente,
                        usuario}, this.ListarFavorecidosOperationCompleted, userState);
        }
        
        /// <summary>
        /// Turns the framework's completion callback into the typed ListarFavorecidosCompleted
        /// event.
        /// </summary>
        private void OnListarFavorecidosOperationCompleted(object arg) {
            if ((this.ListarFavorecidosCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Cancelled is true only when the call was cancelled before it finished. In that
                // case Results should not be trusted by the subscriber.
                this.ListarFavorecidosCompleted(this, new ListarFavorecidosCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ListaFiadoresLookup", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable ListaFiadoresLookup(
                    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> iFiadorInicial, 
                    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> iFiadorFinal, 
                    string sNome, 
                    string cnpj_cpf, 
                    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<bool> bContratosBaixados, 
                    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> iCodContrato, 
                    bool bTipoLista, 
                    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<char> Tppessoa, 
                    string Usuario, 
                    string identifCliente) {
            // Ten values in fixed order. bTipoLista is a plain bool and always sent, while
            // bContratosBaixados, iCodContrato and Tppessoa may be null and then go out as nil
            // elements. A char such as Tppessoa is written by XmlSerializer as its numeric code,
            // so 'F' travels as 70.
            object[] results = this.Invoke("ListaFiadoresLookup", new object[] {
                        iFiadorInicial,
                        iFiadorFinal,
                        sNome,
                        cnpj_cpf,
                        bContratosBaixados,
                        iCodContrato,
                        bTipoLista,
                        Tppessoa,
                        Usuario,
                        identifCliente});
            // The DataTable comes from the single return value at position 0.
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <remarks/>
        public void ListaFiadoresLookupAsync(System.Nullable<int> iFiadorInicial, System.Nullable<int> iFiadorFinal, string sNome, string cnpj_cpf, System.Nullable<bool> bContratosBaixados, System.Nullable<int> iCodContrato, bool bTipoLista, System.Nullable<char> Tppessoa, string Usuario, string identifCliente) {
            // Passes null for userState, so all eleven parameters of the full overload line up
            // except the last.
            this.ListaFiadoresLookupAsync(iFiadorInicial, iFiadorFinal, sNome, cnpj_cpf, bContratosBaixados, iCodContrato, bTipoLista, Tppessoa, Usuario, identifCliente, null);
        }
        
        /// <remarks/>
        public void ListaFiadoresLookupAsync(System.Nullable<int> iFiadorInicial, System.Nullable<int> iFiadorFinal, string sNome, string cnpj_cpf, System.Nullable<bool> bContratosBaixados, System.Nullable<int> iCodContrato, bool bTipoLista, System.Nullable<char> Tppessoa, string Usuario, string identifCliente, object userState) {
            // Lazily creates the completion delegate shared by every ListaFiadoresLookupAsync call
            // on this instance.
            if ((this.ListaFiadoresLookupOperationCompleted == null)) {
                this.ListaFiadoresLookupOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListaFiadoresLookupOperationCompleted);
            }
            // Must list the values in the same order as the blocking call. cnpj_cpf is a string
            // here, unlike ListarFavorecidos, so it is sent exactly as the caller gives it.
            this.InvokeAsync("ListaFiadoresLookup", new object[] {
                        iFiadorInicial,
                        iFiadorFinal,
                        sNome,
                        cnpj_cpf,
                        bContratosBaixados,
                        iCodContrato,
                        bTipoLista,
                        Tppessoa,
                        Usuario,
                        identifCliente}, this.ListaFiadoresLookupOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for ListaFiadoresLookup.
        /// </summary>
        private void OnListaFiadoresLookupOperationCompleted(object arg) {
            if ((this.ListaFiadoresLookupCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Forwards UserState so a caller that passed its own state object can match this
                // completion to its request.
                this.ListaFiadoresLookupCompleted(this, new ListaFiadoresLookupCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/FichaPagto_ProcessaQuery", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet FichaPagto_ProcessaQuery(int ContaBancaria, string Usuario, string identifCliente) {
            // This call returns a DataSet rather than a DataTable, so the response can hold
            // several tables. ContaBancaria is a plain int and always present in the request.
            object[] results = this.Invoke("FichaPagto_ProcessaQuery", new object[] {
                        ContaBancaria,
                        Usuario,
                        identifCliente});
            // Casting to DataSet means a DataTable response would fail here. The three FichaPagto
            // calls share this return type.
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public void FichaPagto_ProcessaQueryAsync(int ContaBancaria, string Usuario, string identifCliente) {
            // Null userState overload for FichaPagto_ProcessaQuery.
            this.FichaPagto_ProcessaQueryAsync(ContaBancaria, Usuario, identifCliente, null);
        }
        
        /// <remarks/>
        public void FichaPagto_ProcessaQueryAsync(int ContaBancaria, string Usuario, string identifCliente, object userState) {
            // The callback field belongs to this operation only. The Imv and Ger variants below
            // keep their own fields.
            if ((this.FichaPagto_ProcessaQueryOperationCompleted == null)) {
                this.FichaPagto_ProcessaQueryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFichaPagto_ProcessaQueryOperationCompleted);
            }
            // Sends ContaBancaria, Usuario, identifCliente in that order, matching the blocking
            // FichaPagto_ProcessaQuery.
            this.InvokeAsync("FichaPagto_ProcessaQuery", new object[] {
                        ContaBancaria,
                        Usuario,
                        identifCliente}, this.FichaPagto_ProcessaQueryOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the completion into FichaPagto_ProcessaQueryCompletedEventArgs for subscribers.
        /// </summary>
        private void OnFichaPagto_ProcessaQueryOperationCompleted(object arg) {
            if ((this.FichaPagto_ProcessaQueryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Error carries any failure from the async request. It is not rethrown on this
                // path.
                this.FichaPagto_ProcessaQueryCompleted(this, new FichaPagto_ProcessaQueryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/FichaPagto_ProcessaQueryImv", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet FichaPagto_ProcessaQueryImv(int ContaBancaria, string Usuario, string identifCliente) {
            // Same arguments and DataSet result as FichaPagto_ProcessaQuery. Only the operation
            // name differs, and that name alone chooses which server method runs.
            object[] results = this.Invoke("FichaPagto_ProcessaQueryImv", new object[] {
                        ContaBancaria,
                        Usuario,
                        identifCliente});
            // Returns the DataSet from position 0 of the wrapped response.
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public void FichaPagto_ProcessaQueryImvAsync(int ContaBancaria, string Usuario, string identifCliente) {
            // Supplies a null userState to the full overload.
            this.FichaPagto_ProcessaQueryImvAsync(ContaBancaria, Usuario, identifCliente, null);
        }
        
        /// <remarks/>
        public void FichaPagto_ProcessaQueryImvAsync(int ContaBancaria, string Usuario, string identifCliente, object userState) {
            // Creates the FichaPagto_ProcessaQueryImv callback on first use.
            if ((this.FichaPagto_ProcessaQueryImvOperationCompleted == null)) {
                this.FichaPagto_ProcessaQueryImvOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFichaPagto_ProcessaQueryImvOperationCompleted);
            }
            // The name string here must equal the one used by the blocking call and by the
            // SoapDocumentMethod action, or the request reaches a different server method.
            this.InvokeAsync("FichaPagto_ProcessaQueryImv", new object[] {
                        ContaBancaria,
                        Usuario,
                        identifCliente}, this.FichaPagto_ProcessaQueryImvOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the Imv variant. It raises only
        /// FichaPagto_ProcessaQueryImvCompleted.
        /// </summary>
        private void OnFichaPagto_ProcessaQueryImvOperationCompleted(object arg) {
            if ((this.FichaPagto_ProcessaQueryImvCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The new args object is built for each completion, so subscribers never share
                // argument state between calls.
                this.FichaPagto_ProcessaQueryImvCompleted(this, new FichaPagto_ProcessaQueryImvCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/FichaPagto_ProcessaQueryGer", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet FichaPagto_ProcessaQueryGer(int ContaBancaria, string Usuario, string identifCliente) {
            // Third FichaPagto variant, with identical parameter and return shapes. Mixing up the
            // three names would send the same account number to a different query without any
            // error on the client side.
            object[] results = this.Invoke("FichaPagto_ProcessaQueryGer", new object[] {
                        ContaBancaria,
                        Usuario,
                        identifCliente});
            // DataSet cast, as in the other two FichaPagto calls.
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public void FichaPagto_ProcessaQueryGerAsync(int ContaBancaria, string Usuario, string identifCliente) {
            // Null userState overload for the Ger variant.
            this.FichaPagto_ProcessaQueryGerAsync(ContaBancaria, Usuario, identifCliente, null);
        }
        
        /// <remarks/>
        public void FichaPagto_ProcessaQueryGerAsync(int ContaBancaria, string Usuario, string identifCliente, object userState) {
            // Lazily builds the Ger callback and stores it for reuse.
            if ((this.FichaPagto_ProcessaQueryGerOperationCompleted == null)) {
                this.FichaPagto_ProcessaQueryGerOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFichaPagto_ProcessaQueryGerOperationCompleted);
            }
            // Queues the Ger request with the same three values in order.
            this.InvokeAsync("FichaPagto_ProcessaQueryGer", new object[] {
                        ContaBancaria,
                        Usuario,
                        identifCliente}, this.FichaPagto_ProcessaQueryGerOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for FichaPagto_ProcessaQueryGer.
        /// </summary>
        private void OnFichaPagto_ProcessaQueryGerOperationCompleted(object arg) {
            if ((this.FichaPagto_ProcessaQueryGerCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Passes Results through untouched, so the subscriber's args hold the DataSet at
                // position 0.
                this.FichaPagto_ProcessaQueryGerCompleted(this, new FichaPagto_ProcessaQueryGerCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ListarGerentes", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable ListarGerentes(
                    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> Gerente_ini, 
                    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> Gerente_Fin, 
                    string nome, 
                    string identifCliente, 
                    string usuario) {
            // Gerente_ini and Gerente_Fin form a nullable code range, and nome filters by name.
            // Here identifCliente comes before usuario, so the order must not be copied from calls
            // that put the user first.
            object[] results = this.Invoke("ListarGerentes", new object[] {
                        Gerente_ini,
                        Gerente_Fin,
                        nome,
                        identifCliente,
                        usuario});
            // Single DataTable result taken from position 0.
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <remarks/>
        public void ListarGerentesAsync(System.Nullable<int> Gerente_ini, System.Nullable<int> Gerente_Fin, string nome, string identifCliente, string usuario) {
            // Forwards with userState set to null.
            this.ListarGerentesAsync(Gerente_ini, Gerente_Fin, nome, identifCliente, usuario, null);
        }
        
        /// <remarks/>
        public void ListarGerentesAsync(System.Nullable<int> Gerente_ini, System.Nullable<int> Gerente_Fin, string nome, string identifCliente, string usuario, object userState) {
            // Creates the ListarGerentes callback once per proxy instance.
            if ((this.ListarGerentesOperationCompleted == null)) {
                this.ListarGerentesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListarGerentesOperationCompleted);
            }
            // Argument positions must match the blocking ListarGerentes exactly, with
            // identifCliente fourth and usuario fifth.
            this.InvokeAsync("ListarGerentes", new object[] {
                        Gerente_ini,
                        Gerente_Fin,
                        nome,
                        identifCliente,
                        usuario}, this.ListarGerentesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler that raises ListarGerentesCompleted when someone is listening.
        /// </summary>
        private void OnListarGerentesOperationCompleted(object arg) {
            if ((this.ListarGerentesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Builds ListarGerentesCompletedEventArgs from the four pieces of the framework's
                // completion data.
                this.ListarGerentesCompleted(this, new ListarGerentesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ImoveisListaLK", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable ImoveisListaLK(
                    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> codigoInicial, 
                    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> codigoFinal, 
                    string endereco, 
                    int tipo, 
                    bool vagos, 
                    bool alugados, 
                    bool baixados, 
                    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> locador, 
                    string Usuario, 
                    string identifCliente) {
            // tipo and the three flags vagos, alugados and baixados are non-nullable and always
            // sent, so false goes out as false, never as a nil element. Only the code range and
            // locador can be nil.
            object[] results = this.Invoke("ImoveisListaLK", new object[] {
                        codigoInicial,
                        codigoFinal,
                        endereco,
                        tipo,
                        vagos,
                        alugados,
                        baixados,
                        locador,
                        Usuario,
                        identifCliente});
            // Returns the first and only result as a DataTable.
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <remarks/>
        public void ImoveisListaLKAsync(System.Nullable<int> codigoInicial, System.Nullable<int> codigoFinal, string endereco, int tipo, bool vagos, bool alugados, bool baixados, System.Nullable<int> locador, string Usuario, string identifCliente) {
            // Eleven-argument overload reached with a null userState.
            this.ImoveisListaLKAsync(codigoInicial, codigoFinal, endereco, tipo, vagos, alugados, baixados, locador, Usuario, identifCliente, null);
        }
        
        /// <remarks/>
        public void ImoveisListaLKAsync(System.Nullable<int> codigoInicial, System.Nullable<int> codigoFinal, string endereco, int tipo, bool vagos, bool alugados, bool baixados, System.Nullable<int> locador, string Usuario, string identifCliente, object userState) {
            // First async call creates the delegate for ImoveisListaLK.
            if ((this.ImoveisListaLKOperationCompleted == null)) {
                this.ImoveisListaLKOperationCompleted = new System.Threading.SendOrPostCallback(this.OnImoveisListaLKOperationCompleted);
            }
            // The three bool flags must stay in the order vagos, alugados, baixados. Swapping two
            // of them would still compile and serialize, but it would send each value under the
            // other's element name.
            this.InvokeAsync("ImoveisListaLK", new object[] {
                        codigoInicial,
                        codigoFinal,
                        endereco,
                        tipo,
                        vagos,
                        alugados,
                        baixados,
                        locador,
                        Usuario,
                        identifCliente}, this.ImoveisListaLKOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for ImoveisListaLK.
        /// </summary>
        private void OnImoveisListaLKOperationCompleted(object arg) {
            if ((this.ImoveisListaLKCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raises the typed event with this proxy as sender.
                this.ImoveisListaLKCompleted(this, new ImoveisListaLKCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ListarTiposImoveis_LK", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable ListarTiposImoveis_LK(
                    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> codigoInicial, 
                    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> codigoFinal, 
                    string descricao, 
                    string Usuario, 
                    string identifCliente) {
            // ListarTiposImoveis_LK, ListarClassificacao and ListarTiposLK all take the same five
            // arguments in the same order: a nullable code range, a description and the two
            // identity strings. Each goes to its own server method.
            object[] results = this.Invoke("ListarTiposImoveis_LK", new object[] {
                        codigoInicial,
                        codigoFinal,
                        descricao,
                        Usuario,
                        identifCliente});
            // Casts the single result to DataTable.
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <remarks/>
        public void ListarTiposImoveis_LKAsync(System.Nullable<int> codigoInicial, System.Nullable<int> codigoFinal, string descricao, string Usuario, string identifCliente) {
            // Null userState overload.
            this.ListarTiposImoveis_LKAsync(codigoInicial, codigoFinal, descricao, Usuario, identifCliente, null);
        }
        
        /// <remarks/>
        public void ListarTiposImoveis_LKAsync(System.Nullable<int> codigoInicial, System.Nullable<int> codigoFinal, string descricao, string Usuario, string identifCliente, object userState) {
            // Callback field used only by ListarTiposImoveis_LK.
            if ((this.ListarTiposImoveis_LKOperationCompleted == null)) {
                this.ListarTiposImoveis_LKOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListarTiposImoveis_LKOperationCompleted);
            }
            // Sends codigoInicial, codigoFinal, descricao, Usuario, identifCliente in that order.
            this.InvokeAsync("ListarTiposImoveis_LK", new object[] {
                        codigoInicial,
                        codigoFinal,
                        descricao,
                        Usuario,
                        identifCliente}, this.ListarTiposImoveis_LKOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for ListarTiposImoveis_LK.
        /// </summary>
        private void OnListarTiposImoveis_LKOperationCompleted(object arg) {
            if ((this.ListarTiposImoveis_LKCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Forwards Error, Cancelled and UserState so the subscriber sees the same outcome
                // a blocking call would have thrown or returned.
                this.ListarTiposImoveis_LKCompleted(this, new ListarTiposImoveis_LKCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ListarClassificacao", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable ListarClassificacao(
                    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> codigoInicial, 
                    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> codigoFinal, 
                    string descricao, 
                    string Usuario, 
                    string identifCliente) {
            // Same argument shape as ListarTiposImoveis_LK but a different operation name, so the
            // server runs a different lookup.
            object[] results = this.Invoke("ListarClassificacao", new object[] {
                        codigoInicial,
                        codigoFinal,
                        descricao,
                        Usuario,
                        identifCliente});
            // Returns the DataTable at position 0.
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <remarks/>
        public void ListarClassificacaoAsync(System.Nullable<int> codigoInicial, System.Nullable<int> codigoFinal, string descricao, string Usuario, string identifCliente) {
            // Passes null for userState.
            this.ListarClassificacaoAsync(codigoInicial, codigoFinal, descricao, Usuario, identifCliente, null);
        }
        
        /// <remarks/>
        public void ListarClassificacaoAsync(System.Nullable<int> codigoInicial, System.Nullable<int> codigoFinal, string descricao, string Usuario, string identifCliente, object userState) {
            // Lazily creates the ListarClassificacao completion delegate.
            if ((this.ListarClassificacaoOperationCompleted == null)) {
                this.ListarClassificacaoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListarClassificacaoOperationCompleted);
            }
            // Queues the request with the five values in declared order.
            this.InvokeAsync("ListarClassificacao", new object[] {
                        codigoInicial,
                        codigoFinal,
                        descricao,
                        Usuario,
                        identifCliente}, this.ListarClassificacaoOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for ListarClassificacao.
        /// </summary>
        private void OnListarClassificacaoOperationCompleted(object arg) {
            if ((this.ListarClassificacaoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Wraps the generic completion data into ListarClassificacaoCompletedEventArgs.
                this.ListarClassificacaoCompleted(this, new ListarClassificacaoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ListarTiposLK", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable ListarTiposLK(
                    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> codigoInicial, 
                    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> codigoFinal, 
                    string descricao, 
                    string Usuario, 
                    string identifCliente) {
            // Third lookup with the shared five-argument shape. Only the operation name
            // "ListarTiposLK" separates it from the two above.
            object[] results = this.Invoke("ListarTiposLK", new object[] {
                        codigoInicial,
                        codigoFinal,
                        descricao,
                        Usuario,
                        identifCliente});
            // Single DataTable result.
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <remarks/>
        public void ListarTiposLKAsync(System.Nullable<int> codigoInicial, System.Nullable<int> codigoFinal, string descricao, string Usuario, string identifCliente) {
            // Null userState overload.
            this.ListarTiposLKAsync(codigoInicial, codigoFinal, descricao, Usuario, identifCliente, null);
        }
        
        /// <remarks/>
        public void ListarTiposLKAsync(System.Nullable<int> codigoInicial, System.Nullable<int> codigoFinal, string descricao, string Usuario, string identifCliente, object userState) {
            // Creates the ListarTiposLK callback on first use and keeps it.
            if ((this.ListarTiposLKOperationCompleted == null)) {
                this.ListarTiposLKOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListarTiposLKOperationCompleted);
            }
            // Argument array in the same order as the blocking ListarTiposLK.
            this.InvokeAsync("ListarTiposLK", new object[] {
                        codigoInicial,
                        codigoFinal,
                        descricao,
                        Usuario,
                        identifCliente}, this.ListarTiposLKOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for ListarTiposLK.
        /// </summary>
        private void OnListarTiposLKOperationCompleted(object arg) {
            if ((this.ListarTiposLKCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raises ListarTiposLKCompleted with this proxy as sender.
                this.ListarTiposLKCompleted(this, new ListarTiposLKCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ListarLocadores_Loockup", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable ListarLocadores_Loockup(
                    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> iLocadorInicial, 
                    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> iLocadorFinal, 
                    string sNome, 
                    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<char> cTipoPessoa, 
                    string cnpj_cpf, 
                    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<bool> IncluirAtivos, 
                    string Usuario, 
                    string identifCliente) {
            // Eight values in order. cTipoPessoa is a nullable char written as its numeric code,
            // and IncluirAtivos is a nullable bool sent as a nil element when null. cnpj_cpf is a
            // string and keeps any leading zeros.
            object[] results = this.Invoke("ListarLocadores_Loockup", new object[] {
                        iLocadorInicial,
                        iLocadorFinal,
                        sNome,
                        cTipoPessoa,
                        cnpj_cpf,
                        IncluirAtivos,
                        Usuario,
                        identifCliente});
            // Returns the DataTable from the single wrapped result.
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <remarks/>
        public void ListarLocadores_LoockupAsync(System.Nullable<int> iLocadorInicial, System.Nullable<int> iLocadorFinal, string sNome, System.Nullable<char> cTipoPessoa, string cnpj_cpf, System.Nullable<bool> IncluirAtivos, string Usuario, string identifCliente) {
            // Hands the eight lookup values to the full ListarLocadores_LoockupAsync overload,
            // with null as userState.
            this.ListarLocadores_LoockupAsync(iLocadorInicial, iLocadorFinal, sNome, cTipoPessoa, cnpj_cpf, IncluirAtivos, Usuario, identifCliente, null);
        }
    }
}

#pragma warning restore 1591
