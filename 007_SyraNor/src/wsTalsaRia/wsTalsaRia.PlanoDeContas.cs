/*
 * Exposes a set of remote SOAP operations as ordinary methods on a web service client proxy. Each
 * blocking method packs its arguments into an array in signature order, passes it with the
 * operation name to the inherited Invoke, and casts the first returned object to a DataTable, or
 * to a DataSet in one case. Each operation also has an event-based asynchronous form: a short
 * overload forwards a null user state to a full overload, which creates the completion callback on
 * first use, caches it in a field and calls InvokeAsync. When a call finishes, a private handler
 * unwraps the InvokeCompletedEventArgs and raises the public Completed event with the results,
 * error, cancellation flag and user state. Every blocking operation shown here carries a SOAP
 * header whose value is read from the AutenticaWsValue member at call time.
 */
namespace SyraNor.wsTalsaRia
{
    public partial class wsTalsaRia : System.Web.Services.Protocols.SoapHttpClientProtocol
    {
        /// <summary>
        /// Starts the lessor lookup without blocking the caller. The eight values are sent in the
        /// order listed, and userState comes back unchanged in the completion event, so a caller
        /// can match overlapping requests.
        /// </summary>
        public void ListarLocadores_LoockupAsync(int? iLocadorInicial, int? iLocadorFinal, string sNome, char? cTipoPessoa, string cnpj_cpf, bool? IncluirAtivos, string Usuario, string identifCliente, object userState)
        {
            // The callback delegate is built once and cached in this field. Later calls reuse the
            // same delegate instead of allocating a new one.
            if ((this.ListarLocadores_LoockupOperationCompleted == null))
            {
                this.ListarLocadores_LoockupOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListarLocadores_LoockupOperationCompleted);
            }
            // InvokeAsync returns at once. The callback runs later through the synchronization
            // context captured when the call began, which is usually the thread that started it.
            this.InvokeAsync("ListarLocadores_Loockup", new object[] {
                        iLocadorInicial,
                        iLocadorFinal,
                        sNome,
                        cTipoPessoa,
                        cnpj_cpf,
                        IncluirAtivos,
                        Usuario,
                        identifCliente}, this.ListarLocadores_LoockupOperationCompleted, userState);
        }

        /// <summary>
        /// Runs when the lessor lookup ends, whether it succeeded, failed or was cancelled. Its
        /// only job is to turn the generic completion data into operation-specific event arguments.
        /// </summary>
        private void OnListarLocadores_LoockupOperationCompleted(object arg)
        {
            // With no subscribers the outcome is dropped, including any error. A caller must
            // attach to ListarLocadores_LoockupCompleted before starting the call in order to see
            // the result.
            if ((this.ListarLocadores_LoockupCompleted != null))
            {
                // The cast relies on the proxy passing InvokeCompletedEventArgs to every callback
                // registered through InvokeAsync.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results, Error, Cancelled and UserState are forwarded exactly as received. The
                // subscriber decides how to handle a failure or a cancellation.
                this.ListarLocadores_LoockupCompleted(this, new ListarLocadores_LoockupCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The header attribute serializes the named member as a SOAP header on this request. The
        /// document attribute fixes the SOAPAction, the request and response namespaces, literal
        /// use and wrapped style. In wrapped style, all arguments sit inside one element named
        /// after the operation.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ListaLocatariosLookup", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable ListaLocatariosLookup([System.Xml.Serialization.XmlElementAttribute(IsNullable = true)] int? iLocatarioInicial, [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)] int? iLocatarioFinal, string sNome, string cnpj_cpf, [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)] bool? bContratosBaixados, [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)] int? iCodContrato, bool bTipoLista, [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)] char? Tppessoa, string Usuario, string identifCliente) {
            // Invoke blocks until the response arrives, and it throws a SoapException when the
            // service answers with a fault. The array must follow this method's parameter order,
            // because the serializer pairs values with parameters by position. Swapping sNome and
            // cnpj_cpf, for example, would send each value under the other's element name.
            object[] results = this.Invoke("ListaLocatariosLookup", new object[] {
                        iLocatarioInicial,
                        iLocatarioFinal,
                        sNome,
                        cnpj_cpf,
                        bContratosBaixados,
                        iCodContrato,
                        bTipoLista,
                        Tppessoa,
                        Usuario,
                        identifCliente});
            // results[0] holds the deserialized return value. If the response carries no table,
            // the cast yields null, so callers should check before reading rows.
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <summary>
        /// A convenience overload that supplies a null user state. Calls made through it cannot be
        /// told apart by UserState in the completion event.
        /// </summary>
        public void ListaLocatariosLookupAsync(int? iLocatarioInicial, int? iLocatarioFinal, string sNome, string cnpj_cpf, bool? bContratosBaixados, int? iCodContrato, bool bTipoLista, char? Tppessoa, string Usuario, string identifCliente) {
            this.ListaLocatariosLookupAsync(iLocatarioInicial, iLocatarioFinal, sNome, cnpj_cpf, bContratosBaixados, iCodContrato, bTipoLista, Tppessoa, Usuario, identifCliente, null);
        }
        
        /// <summary>
        /// The full asynchronous tenant lookup. bTipoLista is a plain bool, so it is always sent.
        /// The nullable filters may go out as empty elements.
        /// </summary>
        public void ListaLocatariosLookupAsync(int? iLocatarioInicial, int? iLocatarioFinal, string sNome, string cnpj_cpf, bool? bContratosBaixados, int? iCodContrato, bool bTipoLista, char? Tppessoa, string Usuario, string identifCliente, object userState) {
            // The first asynchronous tenant lookup wires this field to
            // OnListaLocatariosLookupOperationCompleted, and every later one reuses that delegate.
            if ((this.ListaLocatariosLookupOperationCompleted == null)) {
                this.ListaLocatariosLookupOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListaLocatariosLookupOperationCompleted);
            }
            // Sends the same ten values in the same order as the blocking ListaLocatariosLookup,
            // followed by the cached callback and the caller's state.
            this.InvokeAsync("ListaLocatariosLookup", new object[] {
                        iLocatarioInicial,
                        iLocatarioFinal,
                        sNome,
                        cnpj_cpf,
                        bContratosBaixados,
                        iCodContrato,
                        bTipoLista,
                        Tppessoa,
                        Usuario,
                        identifCliente}, this.ListaLocatariosLookupOperationCompleted, userState);
        }
        
        /// <summary>
        /// Converts the generic completion data into ListaLocatariosLookupCompletedEventArgs, but
        /// only when someone is listening.
        /// </summary>
        private void OnListaLocatariosLookupOperationCompleted(object arg) {
            if ((this.ListaLocatariosLookupCompleted != null)) {
                // The cast cannot fail for callbacks that came through InvokeAsync. Calling this
                // handler directly with another object would throw InvalidCastException.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListaLocatariosLookupCompleted(this, new ListaLocatariosLookupCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// IsNullable makes a null nullable argument appear as an element marked xsi:nil instead of
        /// being left out. empresa has no such mark and is a plain int, so it is always written.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ListaNotasFiscais", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable ListaNotasFiscais(int empresa, [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)] int? nota_ini, [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)] int? nota_fin, [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)] System.DateTime? dt_ini, [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)] System.DateTime? dt_fin, string situacao, string usuario, string identifCliente) {
            // Example: empresa 2, both note numbers null and a date range sends empresa 2, two nil
            // note elements and the two dates, followed by situacao, usuario and identifCliente in
            // that order.
            object[] results = this.Invoke("ListaNotasFiscais", new object[] {
                        empresa,
                        nota_ini,
                        nota_fin,
                        dt_ini,
                        dt_fin,
                        situacao,
                        usuario,
                        identifCliente});
            // Returns the invoice table as deserialized. Nothing here inspects, filters or copies
            // its rows.
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <summary>
        /// Forwards to the full overload with a null user state.
        /// </summary>
        public void ListaNotasFiscaisAsync(int empresa, int? nota_ini, int? nota_fin, System.DateTime? dt_ini, System.DateTime? dt_fin, string situacao, string usuario, string identifCliente) {
            this.ListaNotasFiscaisAsync(empresa, nota_ini, nota_fin, dt_ini, dt_fin, situacao, usuario, identifCliente, null);
        }
        
        /// <summary>
        /// Starts the invoice listing in the background. The result arrives only through
        /// ListaNotasFiscaisCompleted, not as a return value.
        /// </summary>
        public void ListaNotasFiscaisAsync(int empresa, int? nota_ini, int? nota_fin, System.DateTime? dt_ini, System.DateTime? dt_fin, string situacao, string usuario, string identifCliente, object userState) {
            if ((this.ListaNotasFiscaisOperationCompleted == null)) {
                this.ListaNotasFiscaisOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListaNotasFiscaisOperationCompleted);
            }
            // Passes the eight values in the same positional order as the blocking
            // ListaNotasFiscais, so both paths reach the service with identical requests.
            this.InvokeAsync("ListaNotasFiscais", new object[] {
                        empresa,
                        nota_ini,
                        nota_fin,
                        dt_ini,
                        dt_fin,
                        situacao,
                        usuario,
                        identifCliente}, this.ListaNotasFiscaisOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises ListaNotasFiscaisCompleted on the captured context. Handlers on a UI thread may
        /// therefore touch controls directly.
        /// </summary>
        private void OnListaNotasFiscaisOperationCompleted(object arg) {
            if ((this.ListaNotasFiscaisCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListaNotasFiscaisCompleted(this, new ListaNotasFiscaisCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Tipo and the two nullable codes are the query inputs. Here identifCliente comes before
        /// usuario, which is the reverse of the lessor and tenant lookups, so new call sites must
        /// follow each signature rather than a shared pattern.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Listar_PlanoDeContas", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable Listar_PlanoDeContas(string Tipo, [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)] int? Condominio, [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)] int? Cod_Plano, string identifCliente, string usuario) {
            // Five values in signature order. A null Condominio or Cod_Plano goes out as a nil
            // element rather than as zero.
            object[] results = this.Invoke("Listar_PlanoDeContas", new object[] {
                        Tipo,
                        Condominio,
                        Cod_Plano,
                        identifCliente,
                        usuario});
            // The returned table is handed back as is.
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <summary>
        /// Supplies a null user state to the full overload.
        /// </summary>
        public void Listar_PlanoDeContasAsync(string Tipo, int? Condominio, int? Cod_Plano, string identifCliente, string usuario) {
            this.Listar_PlanoDeContasAsync(Tipo, Condominio, Cod_Plano, identifCliente, usuario, null);
        }
        
        /// <summary>
        /// Runs Listar_PlanoDeContas in the background and reports completion through
        /// Listar_PlanoDeContasCompleted.
        /// </summary>
        public void Listar_PlanoDeContasAsync(string Tipo, int? Condominio, int? Cod_Plano, string identifCliente, string usuario, object userState) {
            if ((this.Listar_PlanoDeContasOperationCompleted == null)) {
                this.Listar_PlanoDeContasOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListar_PlanoDeContasOperationCompleted);
            }
            this.InvokeAsync("Listar_PlanoDeContas", new object[] {
                        Tipo,
                        Condominio,
                        Cod_Plano,
                        identifCliente,
                        usuario}, this.Listar_PlanoDeContasOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards the completion to Listar_PlanoDeContasCompleted subscribers. It does nothing if
        /// none are attached.
        /// </summary>
        private void OnListar_PlanoDeContasOperationCompleted(object arg) {
            if ((this.Listar_PlanoDeContasCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Listar_PlanoDeContasCompleted(this, new Listar_PlanoDeContasCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Three operations here differ only by where the underscore falls in the name. The string
        /// passed to Invoke must equal this method's own name, because the proxy finds the method's
        /// metadata by that name.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ListarPlano_DeContas", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable ListarPlano_DeContas([System.Xml.Serialization.XmlElementAttribute(IsNullable = true)] int? Cod_Plano, string identifCliente, string usuario) {
            // Sends only the plan code and the two identity strings. A null Cod_Plano is sent
            // explicitly as nil.
            object[] results = this.Invoke("ListarPlano_DeContas", new object[] {
                        Cod_Plano,
                        identifCliente,
                        usuario});
            // The deserialized table is returned directly.
            return ((System.Data.DataTable)(results[0]));
        }

        /// <summary>
        /// The short form. It passes a null user state.
        /// </summary>
        public void ListarPlano_DeContasAsync(int? Cod_Plano, string identifCliente, string usuario) {
            this.ListarPlano_DeContasAsync(Cod_Plano, identifCliente, usuario, null);
        }
        
        /// <summary>
        /// The asynchronous form of ListarPlano_DeContas. The callback field is created only on the
        /// first call.
        /// </summary>
        public void ListarPlano_DeContasAsync(int? Cod_Plano, string identifCliente, string usuario, object userState) {
            if ((this.ListarPlano_DeContasOperationCompleted == null)) {
                this.ListarPlano_DeContasOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListarPlano_DeContasOperationCompleted);
            }
            this.InvokeAsync("ListarPlano_DeContas", new object[] {
                        Cod_Plano,
                        identifCliente,
                        usuario}, this.ListarPlano_DeContasOperationCompleted, userState);
        }
        
        /// <summary>
        /// Unwraps the completion data into ListarPlano_DeContasCompletedEventArgs for subscribers.
        /// </summary>
        private void OnListarPlano_DeContasOperationCompleted(object arg) {
            if ((this.ListarPlano_DeContasCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListarPlano_DeContasCompleted(this, new ListarPlano_DeContasCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Like ListarPlano_DeContas, but it adds Cod_Reduzido as a second nullable filter. The two
        /// operations are separate remote calls and are not overloads of each other.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ListarPlanoDe_Contas", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable ListarPlanoDe_Contas([System.Xml.Serialization.XmlElementAttribute(IsNullable = true)] int? Cod_Plano, [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)] int? Cod_Reduzido, string identifCliente, string usuario) {
            // Cod_Plano and Cod_Reduzido are sent as independent elements, so either one, both or
            // neither can be nil.
            object[] results = this.Invoke("ListarPlanoDe_Contas", new object[] {
                        Cod_Plano,
                        Cod_Reduzido,
                        identifCliente,
                        usuario});
            // The first and only element of results is the table.
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null user state.
        /// </summary>
        public void ListarPlanoDe_ContasAsync(int? Cod_Plano, int? Cod_Reduzido, string identifCliente, string usuario) {
            this.ListarPlanoDe_ContasAsync(Cod_Plano, Cod_Reduzido, identifCliente, usuario, null);
        }
        
        /// <summary>
        /// Starts ListarPlanoDe_Contas asynchronously with the same four positional values as the
        /// blocking call.
        /// </summary>
        public void ListarPlanoDe_ContasAsync(int? Cod_Plano, int? Cod_Reduzido, string identifCliente, string usuario, object userState) {
            if ((this.ListarPlanoDe_ContasOperationCompleted == null)) {
                this.ListarPlanoDe_ContasOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListarPlanoDe_ContasOperationCompleted);
            }
            this.InvokeAsync("ListarPlanoDe_Contas", new object[] {
                        Cod_Plano,
                        Cod_Reduzido,
                        identifCliente,
                        usuario}, this.ListarPlanoDe_ContasOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises ListarPlanoDe_ContasCompleted with the unchanged results, error, cancellation
        /// flag and state.
        /// </summary>
        private void OnListarPlanoDe_ContasOperationCompleted(object arg) {
            if ((this.ListarPlanoDe_ContasCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListarPlanoDe_ContasCompleted(this, new ListarPlanoDe_ContasCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Both codes are nullable. In this operation Usuario precedes identifCliente, unlike the
        /// three operations just above it.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Listar_PlanoDeContasIMV", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable Listar_PlanoDeContasIMV([System.Xml.Serialization.XmlElementAttribute(IsNullable = true)] int? Cod_Plano, [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)] int? Tpconta, string Usuario, string identifCliente) {
            // The order Cod_Plano, Tpconta, Usuario, identifCliente mirrors the signature. Keeping
            // it identical in the asynchronous overload is what makes both paths send the same
            // request.
            object[] results = this.Invoke("Listar_PlanoDeContasIMV", new object[] {
                        Cod_Plano,
                        Tpconta,
                        Usuario,
                        identifCliente});
            // Returns the table from the response without further processing.
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <summary>
        /// Supplies null as the user state.
        /// </summary>
        public void Listar_PlanoDeContasIMVAsync(int? Cod_Plano, int? Tpconta, string Usuario, string identifCliente) {
            this.Listar_PlanoDeContasIMVAsync(Cod_Plano, Tpconta, Usuario, identifCliente, null);
        }
        
        /// <summary>
        /// Asynchronous Listar_PlanoDeContasIMV. Its completion is reported through
        /// Listar_PlanoDeContasIMVCompleted.
        /// </summary>
        public void Listar_PlanoDeContasIMVAsync(int? Cod_Plano, int? Tpconta, string Usuario, string identifCliente, object userState) {
            if ((this.Listar_PlanoDeContasIMVOperationCompleted == null)) {
                this.Listar_PlanoDeContasIMVOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListar_PlanoDeContasIMVOperationCompleted);
            }
            this.InvokeAsync("Listar_PlanoDeContasIMV", new object[] {
                        Cod_Plano,
                        Tpconta,
                        Usuario,
                        identifCliente}, this.Listar_PlanoDeContasIMVOperationCompleted, userState);
        }
        
        /// <summary>
        /// Converts the completion data into Listar_PlanoDeContasIMVCompletedEventArgs when
        /// subscribers exist.
        /// </summary>
        private void OnListar_PlanoDeContasIMVOperationCompleted(object arg) {
            if ((this.Listar_PlanoDeContasIMVCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Listar_PlanoDeContasIMVCompleted(this, new Listar_PlanoDeContasIMVCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes the same parameter list as ListarPlano_DeContas but targets a different remote
        /// operation, so the two are not interchangeable at the call site.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ListarPlano_DeContasIMV", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable ListarPlano_DeContasIMV([System.Xml.Serialization.XmlElementAttribute(IsNullable = true)] int? Cod_Plano, string identifCliente, string usuario) {
            // Three values in signature order, with identifCliente before usuario.
            object[] results = this.Invoke("ListarPlano_DeContasIMV", new object[] {
                        Cod_Plano,
                        identifCliente,
                        usuario});
            // Returns the deserialized table.
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <summary>
        /// The overload without state. It passes null.
        /// </summary>
        public void ListarPlano_DeContasIMVAsync(int? Cod_Plano, string identifCliente, string usuario) {
            this.ListarPlano_DeContasIMVAsync(Cod_Plano, identifCliente, usuario, null);
        }
        
        /// <summary>
        /// Runs ListarPlano_DeContasIMV in the background using the lazily created callback.
        /// </summary>
        public void ListarPlano_DeContasIMVAsync(int? Cod_Plano, string identifCliente, string usuario, object userState) {
            if ((this.ListarPlano_DeContasIMVOperationCompleted == null)) {
                this.ListarPlano_DeContasIMVOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListarPlano_DeContasIMVOperationCompleted);
            }
            this.InvokeAsync("ListarPlano_DeContasIMV", new object[] {
                        Cod_Plano,
                        identifCliente,
                        usuario}, this.ListarPlano_DeContasIMVOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards the outcome to ListarPlano_DeContasIMVCompleted subscribers.
        /// </summary>
        private void OnListarPlano_DeContasIMVOperationCompleted(object arg) {
            if ((this.ListarPlano_DeContasIMVCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListarPlano_DeContasIMVCompleted(this, new ListarPlano_DeContasIMVCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes the same parameter list as ListarPlanoDe_Contas and targets its own remote
        /// operation.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ListarPlanoDe_ContasIMV", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable ListarPlanoDe_ContasIMV([System.Xml.Serialization.XmlElementAttribute(IsNullable = true)] int? Cod_Plano, [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)] int? Cod_Reduzido, string identifCliente, string usuario) {
            // Cod_Plano and Cod_Reduzido may each be null independently, and each null is sent as
            // a nil element.
            object[] results = this.Invoke("ListarPlanoDe_ContasIMV", new object[] {
                        Cod_Plano,
                        Cod_Reduzido,
                        identifCliente,
                        usuario});
            // Returns the table unchanged.
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <summary>
        /// Passes a null user state.
        /// </summary>
        public void ListarPlanoDe_ContasIMVAsync(int? Cod_Plano, int? Cod_Reduzido, string identifCliente, string usuario) {
            this.ListarPlanoDe_ContasIMVAsync(Cod_Plano, Cod_Reduzido, identifCliente, usuario, null);
        }
        
        /// <summary>
        /// Asynchronous ListarPlanoDe_ContasIMV, mirroring the blocking call's argument order.
        /// </summary>
        public void ListarPlanoDe_ContasIMVAsync(int? Cod_Plano, int? Cod_Reduzido, string identifCliente, string usuario, object userState) {
            if ((this.ListarPlanoDe_ContasIMVOperationCompleted == null)) {
                this.ListarPlanoDe_ContasIMVOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListarPlanoDe_ContasIMVOperationCompleted);
            }
            this.InvokeAsync("ListarPlanoDe_ContasIMV", new object[] {
                        Cod_Plano,
                        Cod_Reduzido,
                        identifCliente,
                        usuario}, this.ListarPlanoDe_ContasIMVOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises ListarPlanoDe_ContasIMVCompleted with the fields of the generic completion data.
        /// </summary>
        private void OnListarPlanoDe_ContasIMVOperationCompleted(object arg) {
            if ((this.ListarPlanoDe_ContasIMVCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListarPlanoDe_ContasIMVCompleted(this, new ListarPlanoDe_ContasIMVCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// nrolancto is a non-nullable decimal, so a value is always sent and there is no way to
        /// send nil. The result comes back as a table, not as a flag.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/VerificaNrContasPagar", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable VerificaNrContasPagar(decimal nrolancto, string tipo, string usuario, string identifCliente) {
            // The four values go out in signature order, with usuario before identifCliente.
            object[] results = this.Invoke("VerificaNrContasPagar", new object[] {
                        nrolancto,
                        tipo,
                        usuario,
                        identifCliente});
            // The caller reads the outcome from the returned table's rows. This method does not
            // interpret them.
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <summary>
        /// The short overload. It uses a null user state.
        /// </summary>
        public void VerificaNrContasPagarAsync(decimal nrolancto, string tipo, string usuario, string identifCliente) {
            this.VerificaNrContasPagarAsync(nrolancto, tipo, usuario, identifCliente, null);
        }
        
        /// <summary>
        /// Starts VerificaNrContasPagar in the background and reports through
        /// VerificaNrContasPagarCompleted.
        /// </summary>
        public void VerificaNrContasPagarAsync(decimal nrolancto, string tipo, string usuario, string identifCliente, object userState) {
            if ((this.VerificaNrContasPagarOperationCompleted == null)) {
                this.VerificaNrContasPagarOperationCompleted = new System.Threading.SendOrPostCallback(this.OnVerificaNrContasPagarOperationCompleted);
            }
            this.InvokeAsync("VerificaNrContasPagar", new object[] {
                        nrolancto,
                        tipo,
                        usuario,
                        identifCliente}, this.VerificaNrContasPagarOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the completion data in VerificaNrContasPagarCompletedEventArgs for any
        /// subscribers.
        /// </summary>
        private void OnVerificaNrContasPagarOperationCompleted(object arg) {
            if ((this.VerificaNrContasPagarCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.VerificaNrContasPagarCompleted(this, new VerificaNrContasPagarCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// conta_bancaria is a required int. The starting cheque book, the ending one and
        /// disponiveis are nullable and sent as nil when absent.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ListarTaloesLoockup", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable ListarTaloesLoockup(int conta_bancaria, [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)] int? talao_inicial, [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)] int? talao_final, [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)] int? disponiveis, string Usuario, string identifCliente) {
            // Example: account 10 with both book bounds null and disponiveis 1 sends 10, two nil
            // elements, then 1, followed by the two identity strings.
            object[] results = this.Invoke("ListarTaloesLoockup", new object[] {
                        conta_bancaria,
                        talao_inicial,
                        talao_final,
                        disponiveis,
                        Usuario,
                        identifCliente});
            // Returns the deserialized table.
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null user state.
        /// </summary>
        public void ListarTaloesLoockupAsync(int conta_bancaria, int? talao_inicial, int? talao_final, int? disponiveis, string Usuario, string identifCliente) {
            this.ListarTaloesLoockupAsync(conta_bancaria, talao_inicial, talao_final, disponiveis, Usuario, identifCliente, null);
        }
        
        /// <summary>
        /// The asynchronous ListarTaloesLoockup, with the same six positional values as the
        /// blocking call.
        /// </summary>
        public void ListarTaloesLoockupAsync(int conta_bancaria, int? talao_inicial, int? talao_final, int? disponiveis, string Usuario, string identifCliente, object userState) {
            if ((this.ListarTaloesLoockupOperationCompleted == null)) {
                this.ListarTaloesLoockupOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListarTaloesLoockupOperationCompleted);
            }
            this.InvokeAsync("ListarTaloesLoockup", new object[] {
                        conta_bancaria,
                        talao_inicial,
                        talao_final,
                        disponiveis,
                        Usuario,
                        identifCliente}, this.ListarTaloesLoockupOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises ListarTaloesLoockupCompleted when subscribers exist. Otherwise the result is
        /// discarded.
        /// </summary>
        private void OnListarTaloesLoockupOperationCompleted(object arg) {
            if ((this.ListarTaloesLoockupCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListarTaloesLoockupCompleted(this, new ListarTaloesLoockupCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sistema is a plain int, so it is always sent. This operation has only three parameters.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ListaUsuarios", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable ListaUsuarios(int Sistema, string usuario, string identifCliente) {
            // Sistema, usuario, identifCliente in signature order.
            object[] results = this.Invoke("ListaUsuarios", new object[] {
                        Sistema,
                        usuario,
                        identifCliente});
            // The table is returned as deserialized.
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <summary>
        /// Supplies null as the user state.
        /// </summary>
        public void ListaUsuariosAsync(int Sistema, string usuario, string identifCliente) {
            this.ListaUsuariosAsync(Sistema, usuario, identifCliente, null);
        }
        
        /// <summary>
        /// Starts ListaUsuarios asynchronously with the cached completion callback.
        /// </summary>
        public void ListaUsuariosAsync(int Sistema, string usuario, string identifCliente, object userState) {
            if ((this.ListaUsuariosOperationCompleted == null)) {
                this.ListaUsuariosOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListaUsuariosOperationCompleted);
            }
            this.InvokeAsync("ListaUsuarios", new object[] {
                        Sistema,
                        usuario,
                        identifCliente}, this.ListaUsuariosOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards the completion to ListaUsuariosCompleted.
        /// </summary>
        private void OnListaUsuariosOperationCompleted(object arg) {
            if ((this.ListaUsuariosCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListaUsuariosCompleted(this, new ListaUsuariosCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// This is the one operation here that sends a table and receives a DataSet. The caller's
        /// DataTable is serialized into the request body along with the two identity strings.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/CriarDataBase", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet CriarDataBase(System.Data.DataTable oDt, string identifCliente, string usuario) {
            // oDt goes first, matching the signature. Its rows and schema are written out by the
            // XML serializer at the moment Invoke runs.
            object[] results = this.Invoke("CriarDataBase", new object[] {
                        oDt,
                        identifCliente,
                        usuario});
            // The cast targets DataSet, not DataTable. Changing the signature's return type
            // without changing this cast would throw at run time.
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <summary>
        /// Passes a null user state.
        /// </summary>
        public void CriarDataBaseAsync(System.Data.DataTable oDt, string identifCliente, string usuario) {
            this.CriarDataBaseAsync(oDt, identifCliente, usuario, null);
        }
        
        /// <summary>
        /// Asynchronous CriarDataBase. The DataTable is serialized when the request is sent, so the
        /// caller should not modify it until CriarDataBaseCompleted fires.
        /// </summary>
        public void CriarDataBaseAsync(System.Data.DataTable oDt, string identifCliente, string usuario, object userState) {
            if ((this.CriarDataBaseOperationCompleted == null)) {
                this.CriarDataBaseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCriarDataBaseOperationCompleted);
            }
            this.InvokeAsync("CriarDataBase", new object[] {
                        oDt,
                        identifCliente,
                        usuario}, this.CriarDataBaseOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises CriarDataBaseCompleted with the results, which carry the returned DataSet, plus
        /// the error, cancellation flag and state.
        /// </summary>
        private void OnCriarDataBaseOperationCompleted(object arg) {
            if ((this.CriarDataBaseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CriarDataBaseCompleted(this, new CriarDataBaseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Every filter except protocolo and the two identity strings is nullable and sent as nil
        /// when null. protocolo is a string without IsNullable, so a null protocolo is left out of
        /// the request.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/LotesRps_Lista", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable LotesRps_Lista([System.Xml.Serialization.XmlElementAttribute(IsNullable = true)] int? id, [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)] int? empresa, string protocolo, [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)] int? lote, [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)] System.DateTime? periodo_ini, [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)] System.DateTime? periodo_fin, [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)] int? situacao, [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)] bool? pendentes, string identifCliente, string usuario) {
            // Ten values in signature order: the id, the company, the protocol, the batch, the two
            // period dates, the status and the pending flag, then identifCliente and usuario.
            object[] results = this.Invoke("LotesRps_Lista", new object[] {
                        id,
                        empresa,
                        protocolo,
                        lote,
                        periodo_ini,
                        periodo_fin,
                        situacao,
                        pendentes,
                        identifCliente,
                        usuario});
            // Returns the deserialized batch table.
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <summary>
        /// Forwards all ten filters to the userState overload with a null state, so the call cannot
        /// be singled out by UserState when it completes.
        /// </summary>
        public void LotesRps_ListaAsync(int? id, int? empresa, string protocolo, int? lote, System.DateTime? periodo_ini, System.DateTime? periodo_fin, int? situacao, bool? pendentes, string identifCliente, string usuario) {
            this.LotesRps_ListaAsync(id, empresa, protocolo, lote, periodo_ini, periodo_fin, situacao, pendentes, identifCliente, usuario, null);
        }
    }
}
