namespace SyraNor.wsTalsaRia {
    public partial class wsTalsaRia : System.Web.Services.Protocols.SoapHttpClientProtocol {
        /// <summary>
        /// The header attribute makes the proxy serialize the value of the member named
        /// AutenticaWsValue into the SOAP header of this request, so it must be set on the instance
        /// before calling; the document-method attribute fixes the SOAPAction and namespaces and
        /// wraps the parameters in one element named after the operation.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Modelo_Cheque_ContaBancaria", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] Modelo_Cheque_ContaBancaria(int Conta, bool Matricial, string identifCliente, string usuario) {
            // Invoke sends the request synchronously and blocks until the response is read; a SOAP
            // fault returned by the server surfaces as an exception here rather than as a return
            // value.
            object[] results = this.Invoke("Modelo_Cheque_ContaBancaria", new object[] {
                        Conta,
                        Matricial,
                        identifCliente,
                        usuario});
            // Slot 0 of the results array holds the operation's return value; the base64Binary
            // attribute on the return means the byte array arrives as base64 text and is decoded
            // back to raw bytes by the serializer.
            return ((byte[])(results[0]));
        }
        
        /// <summary>
        /// Convenience overload for callers that do not need to tell concurrent calls apart; the
        /// completion event then reports a null UserState.
        /// </summary>
        public void Modelo_Cheque_ContaBancariaAsync(int Conta, bool Matricial, string identifCliente, string usuario) {
            this.Modelo_Cheque_ContaBancariaAsync(Conta, Matricial, identifCliente, usuario, null);
        }
        
        /// <summary>
        /// Returns at once; the outcome, including any error or cancellation, is delivered only
        /// through the Modelo_Cheque_ContaBancariaCompleted event, so subscribe before calling or
        /// the result is silently lost.
        /// </summary>
        public void Modelo_Cheque_ContaBancariaAsync(int Conta, bool Matricial, string identifCliente, string usuario, object userState) {
            // The delegate is created on first use and kept in the field, so later calls reuse one
            // callback instead of allocating a new one per request.
            if ((this.Modelo_Cheque_ContaBancariaOperationCompleted == null)) {
                this.Modelo_Cheque_ContaBancariaOperationCompleted = new System.Threading.SendOrPostCallback(this.OnModelo_Cheque_ContaBancariaOperationCompleted);
            }
            // InvokeAsync captures the caller's synchronization context, so the callback, and with
            // it the completed event, runs on that context, such as the UI thread of a forms
            // application. The userState passed here can also be given to CancelAsync to cancel
            // this particular call.
            this.InvokeAsync("Modelo_Cheque_ContaBancaria", new object[] {
                        Conta,
                        Matricial,
                        identifCliente,
                        usuario}, this.Modelo_Cheque_ContaBancariaOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs after the asynchronous request ends, whether it succeeded, failed or was cancelled;
        /// arg is always the InvokeCompletedEventArgs built by the base class.
        /// </summary>
        private void OnModelo_Cheque_ContaBancariaOperationCompleted(object arg) {
            // With no subscriber the completion is dropped: no exception is rethrown and the
            // returned bytes are discarded.
            if ((this.Modelo_Cheque_ContaBancariaCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results, Error, Cancelled and UserState are passed through unchanged; reading
                // the typed result from the event argument when Error is set or Cancelled is true
                // is expected to throw, following the AsyncCompletedEventArgs pattern.
                this.Modelo_Cheque_ContaBancariaCompleted(this, new Modelo_Cheque_ContaBancariaCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same header and wrapped literal layout as the other operations; this one has no return
        /// value, so the response carries only success or a fault.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Grava_Modelo_Cheque", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void Grava_Modelo_Cheque(int Banco, int Conta, bool Matricial, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] Modelo, string identifCliente, string usuario) {
            // The Modelo byte array is declared base64Binary, so it is sent as base64 text; the
            // six values are listed in signature order, which the wrapped request element relies
            // on.
            this.Invoke("Grava_Modelo_Cheque", new object[] {
                        Banco,
                        Conta,
                        Matricial,
                        Modelo,
                        identifCliente,
                        usuario});
        }
        
        public void Grava_Modelo_ChequeAsync(int Banco, int Conta, bool Matricial, byte[] Modelo, string identifCliente, string usuario) {
            this.Grava_Modelo_ChequeAsync(Banco, Conta, Matricial, Modelo, identifCliente, usuario, null);
        }
        
        /// <summary>
        /// Follows the lazy-callback pattern above; the operation returns nothing, so completion
        /// reports only error, cancellation and user state.
        /// </summary>
        public void Grava_Modelo_ChequeAsync(int Banco, int Conta, bool Matricial, byte[] Modelo, string identifCliente, string usuario, object userState) {
            if ((this.Grava_Modelo_ChequeOperationCompleted == null)) {
                this.Grava_Modelo_ChequeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGrava_Modelo_ChequeOperationCompleted);
            }
            this.InvokeAsync("Grava_Modelo_Cheque", new object[] {
                        Banco,
                        Conta,
                        Matricial,
                        Modelo,
                        identifCliente,
                        usuario}, this.Grava_Modelo_ChequeOperationCompleted, userState);
        }
        
        /// <summary>
        /// For a void operation there is no result to unpack, so a plain AsyncCompletedEventArgs is
        /// raised instead of a typed subclass.
        /// </summary>
        private void OnGrava_Modelo_ChequeOperationCompleted(object arg) {
            if ((this.Grava_Modelo_ChequeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // A failed save is visible only through Error on this argument; callers that
                // ignore it will not notice that the model was not stored.
                this.Grava_Modelo_ChequeCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes the same four key values as Modelo_Cheque_ContaBancaria (account, Matricial flag,
        /// client identifier, user) but has no return value.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ExcluiModeloCheque", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ExcluiModeloCheque(int Conta, bool Matricial, string identifCliente, string usuario) {
            // Blocking call; the only signal of failure is an exception thrown from Invoke, since
            // nothing is returned.
            this.Invoke("ExcluiModeloCheque", new object[] {
                        Conta,
                        Matricial,
                        identifCliente,
                        usuario});
        }
        
        public void ExcluiModeloChequeAsync(int Conta, bool Matricial, string identifCliente, string usuario) {
            this.ExcluiModeloChequeAsync(Conta, Matricial, identifCliente, usuario, null);
        }
        
        /// <summary>
        /// Same lazy callback creation and context capture as the other Async methods.
        /// </summary>
        public void ExcluiModeloChequeAsync(int Conta, bool Matricial, string identifCliente, string usuario, object userState) {
            if ((this.ExcluiModeloChequeOperationCompleted == null)) {
                this.ExcluiModeloChequeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnExcluiModeloChequeOperationCompleted);
            }
            this.InvokeAsync("ExcluiModeloCheque", new object[] {
                        Conta,
                        Matricial,
                        identifCliente,
                        usuario}, this.ExcluiModeloChequeOperationCompleted, userState);
        }
        
        private void OnExcluiModeloChequeOperationCompleted(object arg) {
            if ((this.ExcluiModeloChequeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // As with Grava_Modelo_Cheque, the untyped AsyncCompletedEventArgs carries only
                // Error, Cancelled and UserState.
                this.ExcluiModeloChequeCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The parameters marked IsNullable=true are written as elements with xsi:nil when the
        /// Nullable has no value, so the server receives an explicit null instead of a missing
        /// element; Nome, Usuario and identifCliente are plain strings.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ListaCondominios", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable ListaCondominios([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<bool> Ativa, string Nome, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> cta_vinc, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> cod_plano, string Usuario, string identifCliente) {
            // Argument order here must match the signature: Ativa, Nome, cta_vinc, cod_plano,
            // Usuario, identifCliente; note that this operation takes Usuario before
            // identifCliente, unlike the cheque-model methods.
            object[] results = this.Invoke("ListaCondominios", new object[] {
                        Ativa,
                        Nome,
                        cta_vinc,
                        cod_plano,
                        Usuario,
                        identifCliente});
            // The DataTable is rebuilt from the response by its own XML serialization, which
            // carries both schema and rows; an empty listing gives a table with no rows rather
            // than null as long as the server returns a table.
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState; all four optional filters are passed through as given,
        /// including nulls.
        /// </summary>
        public void ListaCondominiosAsync(System.Nullable<bool> Ativa, string Nome, System.Nullable<int> cta_vinc, System.Nullable<int> cod_plano, string Usuario, string identifCliente) {
            this.ListaCondominiosAsync(Ativa, Nome, cta_vinc, cod_plano, Usuario, identifCliente, null);
        }
        
        /// <summary>
        /// Completion goes through ListaCondominiosCompleted, raised on the synchronization context
        /// current when this method was called.
        /// </summary>
        public void ListaCondominiosAsync(System.Nullable<bool> Ativa, string Nome, System.Nullable<int> cta_vinc, System.Nullable<int> cod_plano, string Usuario, string identifCliente, object userState) {
            if ((this.ListaCondominiosOperationCompleted == null)) {
                this.ListaCondominiosOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListaCondominiosOperationCompleted);
            }
            this.InvokeAsync("ListaCondominios", new object[] {
                        Ativa,
                        Nome,
                        cta_vinc,
                        cod_plano,
                        Usuario,
                        identifCliente}, this.ListaCondominiosOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the raw results in ListaCondominiosCompletedEventArgs so subscribers read a
        /// DataTable instead of indexing an object array.
        /// </summary>
        private void OnListaCondominiosOperationCompleted(object arg) {
            if ((this.ListaCondominiosCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListaCondominiosCompleted(this, new ListaCondominiosCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes a range given by two plain ints, CondoIni and CondoFin, both always sent, so no
        /// element is nil in this request.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ListaCondo", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable ListaCondo(int CondoIni, int CondoFin, string Usuario, string identifCliente) {
            // Order is CondoIni, CondoFin, Usuario, identifCliente; swapping the last two would
            // send each string in the other's element without any error here.
            object[] results = this.Invoke("ListaCondo", new object[] {
                        CondoIni,
                        CondoFin,
                        Usuario,
                        identifCliente});
            // Cast of slot 0 to DataTable; a response of another shape would raise an
            // InvalidCastException at this line.
            return ((System.Data.DataTable)(results[0]));
        }
        
        public void ListaCondoAsync(int CondoIni, int CondoFin, string Usuario, string identifCliente) {
            this.ListaCondoAsync(CondoIni, CondoFin, Usuario, identifCliente, null);
        }
        
        /// <summary>
        /// Same pattern: lazily created callback, then InvokeAsync with the caller's userState.
        /// </summary>
        public void ListaCondoAsync(int CondoIni, int CondoFin, string Usuario, string identifCliente, object userState) {
            if ((this.ListaCondoOperationCompleted == null)) {
                this.ListaCondoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListaCondoOperationCompleted);
            }
            this.InvokeAsync("ListaCondo", new object[] {
                        CondoIni,
                        CondoFin,
                        Usuario,
                        identifCliente}, this.ListaCondoOperationCompleted, userState);
        }
        
        /// <summary>
        /// Unpacks the asynchronous result for ListaCondoCompleted; without a subscriber the table
        /// is discarded.
        /// </summary>
        private void OnListaCondoOperationCompleted(object arg) {
            if ((this.ListaCondoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListaCondoCompleted(this, new ListaCondoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Eight of the eleven parameters are Nullable and marked IsNullable=true, so each can be
        /// sent as xsi:nil; cod_sistema, usuario and identifCliente are always sent with their
        /// values.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ListarContasBancarias", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable ListarContasBancarias([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> codigo_inicial, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> codigo_final, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> cod_banco, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> conta_lider, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> condominio, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> empresa, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> cliente, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<bool> disponiveis, int cod_sistema, string usuario, string identifCliente) {
            // The eleven values must stay in exactly this order; for example codigo_inicial 10 and
            // codigo_final 20 fill the first two elements, and a null cod_banco becomes a nil
            // third element.
            object[] results = this.Invoke("ListarContasBancarias", new object[] {
                        codigo_inicial,
                        codigo_final,
                        cod_banco,
                        conta_lider,
                        condominio,
                        empresa,
                        cliente,
                        disponiveis,
                        cod_sistema,
                        usuario,
                        identifCliente});
            // Returns the DataTable deserialized from slot 0 of the response.
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <summary>
        /// The short overload passes every filter through and adds a null userState as the twelfth
        /// argument.
        /// </summary>
        public void ListarContasBancariasAsync(System.Nullable<int> codigo_inicial, System.Nullable<int> codigo_final, System.Nullable<int> cod_banco, System.Nullable<int> conta_lider, System.Nullable<int> condominio, System.Nullable<int> empresa, System.Nullable<int> cliente, System.Nullable<bool> disponiveis, int cod_sistema, string usuario, string identifCliente) {
            this.ListarContasBancariasAsync(codigo_inicial, codigo_final, cod_banco, conta_lider, condominio, empresa, cliente, disponiveis, cod_sistema, usuario, identifCliente, null);
        }
        
        /// <summary>
        /// All eleven parameters plus userState reach InvokeAsync unchanged; only the callback
        /// field is touched here.
        /// </summary>
        public void ListarContasBancariasAsync(System.Nullable<int> codigo_inicial, System.Nullable<int> codigo_final, System.Nullable<int> cod_banco, System.Nullable<int> conta_lider, System.Nullable<int> condominio, System.Nullable<int> empresa, System.Nullable<int> cliente, System.Nullable<bool> disponiveis, int cod_sistema, string usuario, string identifCliente, object userState) {
            if ((this.ListarContasBancariasOperationCompleted == null)) {
                this.ListarContasBancariasOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListarContasBancariasOperationCompleted);
            }
            this.InvokeAsync("ListarContasBancarias", new object[] {
                        codigo_inicial,
                        codigo_final,
                        cod_banco,
                        conta_lider,
                        condominio,
                        empresa,
                        cliente,
                        disponiveis,
                        cod_sistema,
                        usuario,
                        identifCliente}, this.ListarContasBancariasOperationCompleted, userState);
        }
        
        /// <summary>
        /// Builds ListarContasBancariasCompletedEventArgs from the base class result when someone
        /// is subscribed.
        /// </summary>
        private void OnListarContasBancariasOperationCompleted(object arg) {
            if ((this.ListarContasBancariasCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListarContasBancariasCompleted(this, new ListarContasBancariasCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes a single non-nullable cod_banco followed by identifCliente and usuario, the same
        /// order the cheque-model operations use.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ListarContasBancariasModeloCheque", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable ListarContasBancariasModeloCheque(int cod_banco, string identifCliente, string usuario) {
            // Three values in signature order: cod_banco, identifCliente, usuario.
            object[] results = this.Invoke("ListarContasBancariasModeloCheque", new object[] {
                        cod_banco,
                        identifCliente,
                        usuario});
            // Slot 0 is cast to DataTable, the same way as the other listing operations.
            return ((System.Data.DataTable)(results[0]));
        }
        
        public void ListarContasBancariasModeloChequeAsync(int cod_banco, string identifCliente, string usuario) {
            this.ListarContasBancariasModeloChequeAsync(cod_banco, identifCliente, usuario, null);
        }
        
        /// <summary>
        /// Lazily creates the callback for this operation, then starts the request without
        /// blocking.
        /// </summary>
        public void ListarContasBancariasModeloChequeAsync(int cod_banco, string identifCliente, string usuario, object userState) {
            if ((this.ListarContasBancariasModeloChequeOperationCompleted == null)) {
                this.ListarContasBancariasModeloChequeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListarContasBancariasModeloChequeOperationCompleted);
            }
            this.InvokeAsync("ListarContasBancariasModeloCheque", new object[] {
                        cod_banco,
                        identifCliente,
                        usuario}, this.ListarContasBancariasModeloChequeOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises ListarContasBancariasModeloChequeCompleted with a typed argument only if a
        /// handler is attached.
        /// </summary>
        private void OnListarContasBancariasModeloChequeOperationCompleted(object arg) {
            if ((this.ListarContasBancariasModeloChequeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListarContasBancariasModeloChequeCompleted(this, new ListarContasBancariasModeloChequeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Has the longest signature in this group: eighteen values including a char, two object
        /// values and nullable ints and dates. The char Operacao is written by the XML serializer
        /// as its numeric character code, and the two object parameters are written with an
        /// xsi:type for their runtime type, so they must be types the serializer can handle.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GravarLog", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int GravarLog(bool aux_compl, int Sistema, string Usuario, string Funcao, char Operacao, object Valor_anterior, object Valor_atual, int origem, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> codigo1, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> codigo2, string codigo3, string codigo4, string codigo5, string codigo6, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<System.DateTime> data_ini, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<System.DateTime> data_fin, string ocorrencia, string identifCliente) {
            // The eighteen values go in signature order; a nullable such as codigo1 without a
            // value, or data_ini without a value, is sent as a nil element because of
            // IsNullable=true.
            object[] results = this.Invoke("GravarLog", new object[] {
                        aux_compl,
                        Sistema,
                        Usuario,
                        Funcao,
                        Operacao,
                        Valor_anterior,
                        Valor_atual,
                        origem,
                        codigo1,
                        codigo2,
                        codigo3,
                        codigo4,
                        codigo5,
                        codigo6,
                        data_ini,
                        data_fin,
                        ocorrencia,
                        identifCliente});
            // Slot 0 is cast to int, so the operation's integer result is returned unboxed; a
            // missing or non-integer value would fail at this cast.
            return ((int)(results[0]));
        }
        
        /// <summary>
        /// Forwards all eighteen arguments and appends a null userState.
        /// </summary>
        public void GravarLogAsync(bool aux_compl, int Sistema, string Usuario, string Funcao, char Operacao, object Valor_anterior, object Valor_atual, int origem, System.Nullable<int> codigo1, System.Nullable<int> codigo2, string codigo3, string codigo4, string codigo5, string codigo6, System.Nullable<System.DateTime> data_ini, System.Nullable<System.DateTime> data_fin, string ocorrencia, string identifCliente) {
            this.GravarLogAsync(aux_compl, Sistema, Usuario, Funcao, Operacao, Valor_anterior, Valor_atual, origem, codigo1, codigo2, codigo3, codigo4, codigo5, codigo6, data_ini, data_fin, ocorrencia, identifCliente, null);
        }
        
        /// <summary>
        /// The same argument list as the blocking GravarLog plus userState, handed to InvokeAsync
        /// with the shared GravarLogOperationCompleted callback.
        /// </summary>
        public void GravarLogAsync(bool aux_compl, int Sistema, string Usuario, string Funcao, char Operacao, object Valor_anterior, object Valor_atual, int origem, System.Nullable<int> codigo1, System.Nullable<int> codigo2, string codigo3, string codigo4, string codigo5, string codigo6, System.Nullable<System.DateTime> data_ini, System.Nullable<System.DateTime> data_fin, string ocorrencia, string identifCliente, object userState) {
            if ((this.GravarLogOperationCompleted == null)) {
                this.GravarLogOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGravarLogOperationCompleted);
            }
            this.InvokeAsync("GravarLog", new object[] {
                        aux_compl,
                        Sistema,
                        Usuario,
                        Funcao,
                        Operacao,
                        Valor_anterior,
                        Valor_atual,
                        origem,
                        codigo1,
                        codigo2,
                        codigo3,
                        codigo4,
                        codigo5,
                        codigo6,
                        data_ini,
                        data_fin,
                        ocorrencia,
                        identifCliente}, this.GravarLogOperationCompleted, userState);
        }
        
        /// <summary>
        /// When a handler is attached, the int result reaches it through
        /// GravarLogCompletedEventArgs rather than as a return value.
        /// </summary>
        private void OnGravarLogOperationCompleted(object arg) {
            if ((this.GravarLogCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GravarLogCompleted(this, new GravarLogCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The filters combine nullable ints and dates, which can be sent as nil, with plain
        /// strings and four bools (log, criterio1, criterio3, criterio5) that are always sent with
        /// a value.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ListarLog", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable ListarLog(string Usuario, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> Sistema, string Funcao, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<System.DateTime> DataIni, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<System.DateTime> DataFin, string Operacao, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> id, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> origem, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> codigo1, string codigo3, string codigo5, bool log, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<System.DateTime> HoraIni, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<System.DateTime> HoraFin, bool criterio1, bool criterio3, bool criterio5, string identifCliente) {
            // Eighteen values in signature order; HoraIni and HoraFin are separate nullable
            // DateTime values from DataIni and DataFin and are sent as their own elements.
            object[] results = this.Invoke("ListarLog", new object[] {
                        Usuario,
                        Sistema,
                        Funcao,
                        DataIni,
                        DataFin,
                        Operacao,
                        id,
                        origem,
                        codigo1,
                        codigo3,
                        codigo5,
                        log,
                        HoraIni,
                        HoraFin,
                        criterio1,
                        criterio3,
                        criterio5,
                        identifCliente});
            // Returns the DataTable from slot 0 of the response.
            return ((System.Data.DataTable)(results[0]));
        }
        
        public void ListarLogAsync(string Usuario, System.Nullable<int> Sistema, string Funcao, System.Nullable<System.DateTime> DataIni, System.Nullable<System.DateTime> DataFin, string Operacao, System.Nullable<int> id, System.Nullable<int> origem, System.Nullable<int> codigo1, string codigo3, string codigo5, bool log, System.Nullable<System.DateTime> HoraIni, System.Nullable<System.DateTime> HoraFin, bool criterio1, bool criterio3, bool criterio5, string identifCliente) {
            this.ListarLogAsync(Usuario, Sistema, Funcao, DataIni, DataFin, Operacao, id, origem, codigo1, codigo3, codigo5, log, HoraIni, HoraFin, criterio1, criterio3, criterio5, identifCliente, null);
        }
        
        /// <summary>
        /// Starts the ListarLog request without blocking; the result arrives via
        /// ListarLogCompleted.
        /// </summary>
        public void ListarLogAsync(string Usuario, System.Nullable<int> Sistema, string Funcao, System.Nullable<System.DateTime> DataIni, System.Nullable<System.DateTime> DataFin, string Operacao, System.Nullable<int> id, System.Nullable<int> origem, System.Nullable<int> codigo1, string codigo3, string codigo5, bool log, System.Nullable<System.DateTime> HoraIni, System.Nullable<System.DateTime> HoraFin, bool criterio1, bool criterio3, bool criterio5, string identifCliente, object userState) {
            if ((this.ListarLogOperationCompleted == null)) {
                this.ListarLogOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListarLogOperationCompleted);
            }
            this.InvokeAsync("ListarLog", new object[] {
                        Usuario,
                        Sistema,
                        Funcao,
                        DataIni,
                        DataFin,
                        Operacao,
                        id,
                        origem,
                        codigo1,
                        codigo3,
                        codigo5,
                        log,
                        HoraIni,
                        HoraFin,
                        criterio1,
                        criterio3,
                        criterio5,
                        identifCliente}, this.ListarLogOperationCompleted, userState);
        }
        
        /// <summary>
        /// Converts the base class result into ListarLogCompletedEventArgs for subscribers.
        /// </summary>
        private void OnListarLogOperationCompleted(object arg) {
            if ((this.ListarLogCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListarLogCompleted(this, new ListarLogCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes one int Codigo, then identifCliente and usuario in that order.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ListaParametros", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable ListaParametros(int Codigo, string identifCliente, string usuario) {
            // Codigo, identifCliente and usuario are sent in signature order.
            object[] results = this.Invoke("ListaParametros", new object[] {
                        Codigo,
                        identifCliente,
                        usuario});
            // Returns the DataTable deserialized from slot 0.
            return ((System.Data.DataTable)(results[0]));
        }
        
        public void ListaParametrosAsync(int Codigo, string identifCliente, string usuario) {
            this.ListaParametrosAsync(Codigo, identifCliente, usuario, null);
        }
        
        /// <summary>
        /// Creates the callback once per proxy instance and then calls InvokeAsync.
        /// </summary>
        public void ListaParametrosAsync(int Codigo, string identifCliente, string usuario, object userState) {
            if ((this.ListaParametrosOperationCompleted == null)) {
                this.ListaParametrosOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListaParametrosOperationCompleted);
            }
            this.InvokeAsync("ListaParametros", new object[] {
                        Codigo,
                        identifCliente,
                        usuario}, this.ListaParametrosOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises ListaParametrosCompleted with the typed argument when a handler is present.
        /// </summary>
        private void OnListaParametrosOperationCompleted(object arg) {
            if ((this.ListaParametrosCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListaParametrosCompleted(this, new ListaParametrosCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Unlike ListaParametros, this returns an object array; the element types are whatever the
        /// XML serializer produces for each item of the response.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ListaParam", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public object[] ListaParam(int Codigo, string Chave, int Sistema, string identifCliente, string usuario) {
            // Five values in order: Codigo, Chave, Sistema, identifCliente, usuario.
            object[] results = this.Invoke("ListaParam", new object[] {
                        Codigo,
                        Chave,
                        Sistema,
                        identifCliente,
                        usuario});
            // Slot 0 holds the returned array itself, so the cast yields the object array rather
            // than the outer results array.
            return ((object[])(results[0]));
        }
        
        public void ListaParamAsync(int Codigo, string Chave, int Sistema, string identifCliente, string usuario) {
            this.ListaParamAsync(Codigo, Chave, Sistema, identifCliente, usuario, null);
        }
        
        /// <summary>
        /// Same asynchronous pattern, keyed by ListaParamOperationCompleted.
        /// </summary>
        public void ListaParamAsync(int Codigo, string Chave, int Sistema, string identifCliente, string usuario, object userState) {
            if ((this.ListaParamOperationCompleted == null)) {
                this.ListaParamOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListaParamOperationCompleted);
            }
            this.InvokeAsync("ListaParam", new object[] {
                        Codigo,
                        Chave,
                        Sistema,
                        identifCliente,
                        usuario}, this.ListaParamOperationCompleted, userState);
        }
        
        /// <summary>
        /// The subscriber gets the object array through ListaParamCompletedEventArgs.
        /// </summary>
        private void OnListaParamOperationCompleted(object arg) {
            if ((this.ListaParamCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListaParamCompleted(this, new ListaParamCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same shape as ListaParam except that the third value is a string SiglaSistema instead of
        /// an int Sistema.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ListaParametros_Sistema", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public object[] ListaParametros_Sistema(int Codigo, string Chave, string SiglaSistema, string identifCliente, string usuario) {
            // Values in order: Codigo, Chave, SiglaSistema, identifCliente, usuario.
            object[] results = this.Invoke("ListaParametros_Sistema", new object[] {
                        Codigo,
                        Chave,
                        SiglaSistema,
                        identifCliente,
                        usuario});
            // Returns the inner object array taken from slot 0.
            return ((object[])(results[0]));
        }
        
        public void ListaParametros_SistemaAsync(int Codigo, string Chave, string SiglaSistema, string identifCliente, string usuario) {
            this.ListaParametros_SistemaAsync(Codigo, Chave, SiglaSistema, identifCliente, usuario, null);
        }
        
        /// <summary>
        /// Lazily creates the callback, then starts the request.
        /// </summary>
        public void ListaParametros_SistemaAsync(int Codigo, string Chave, string SiglaSistema, string identifCliente, string usuario, object userState) {
            if ((this.ListaParametros_SistemaOperationCompleted == null)) {
                this.ListaParametros_SistemaOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListaParametros_SistemaOperationCompleted);
            }
            this.InvokeAsync("ListaParametros_Sistema", new object[] {
                        Codigo,
                        Chave,
                        SiglaSistema,
                        identifCliente,
                        usuario}, this.ListaParametros_SistemaOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises ListaParametros_SistemaCompleted with the typed argument when subscribed.
        /// </summary>
        private void OnListaParametros_SistemaOperationCompleted(object arg) {
            if ((this.ListaParametros_SistemaCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListaParametros_SistemaCompleted(this, new ListaParametros_SistemaCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same parameter list as ListaParam but a different SOAPAction and element name, so the
        /// server treats it as a separate operation.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ListaParametrosValor", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public object[] ListaParametrosValor(int Codigo, string Chave, int Sistema, string identifCliente, string usuario) {
            // Codigo, Chave, Sistema, identifCliente, usuario, in that order.
            object[] results = this.Invoke("ListaParametrosValor", new object[] {
                        Codigo,
                        Chave,
                        Sistema,
                        identifCliente,
                        usuario});
            // Returns the object array held in slot 0 of the response.
            return ((object[])(results[0]));
        }
        
        public void ListaParametrosValorAsync(int Codigo, string Chave, int Sistema, string identifCliente, string usuario) {
            this.ListaParametrosValorAsync(Codigo, Chave, Sistema, identifCliente, usuario, null);
        }
        
        /// <summary>
        /// Follows the shared lazy-callback and InvokeAsync pattern.
        /// </summary>
        public void ListaParametrosValorAsync(int Codigo, string Chave, int Sistema, string identifCliente, string usuario, object userState) {
            if ((this.ListaParametrosValorOperationCompleted == null)) {
                this.ListaParametrosValorOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListaParametrosValorOperationCompleted);
            }
            this.InvokeAsync("ListaParametrosValor", new object[] {
                        Codigo,
                        Chave,
                        Sistema,
                        identifCliente,
                        usuario}, this.ListaParametrosValorOperationCompleted, userState);
        }
        
        /// <summary>
        /// Passes the result to ListaParametrosValorCompleted subscribers through a typed argument.
        /// </summary>
        private void OnListaParametrosValorOperationCompleted(object arg) {
            if ((this.ListaParametrosValorCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListaParametrosValorCompleted(this, new ListaParametrosValorCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same inputs as ListaParametrosValor, but the result is a DataTable instead of an object
        /// array; the third parameter is the lower-case sistema.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ListaValoresParametros", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable ListaValoresParametros(int Codigo, string Chave, int sistema, string identifCliente, string usuario) {
            // Five values in signature order, wrapped in the ListaValoresParametros request
            // element.
            object[] results = this.Invoke("ListaValoresParametros", new object[] {
                        Codigo,
                        Chave,
                        sistema,
                        identifCliente,
                        usuario});
            // Cast of slot 0 to DataTable, as in the other listing operations.
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <summary>
        /// Short overload that adds a null userState and forwards to the overload that takes
        /// userState.
        /// </summary>
        public void ListaValoresParametrosAsync(int Codigo, string Chave, int sistema, string identifCliente, string usuario) {
            this.ListaValoresParametrosAsync(Codigo, Chave, sistema, identifCliente, usuario, null);
        }
    }
}
