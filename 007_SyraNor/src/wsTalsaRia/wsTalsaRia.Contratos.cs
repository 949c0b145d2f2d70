/*
 * Client-side SOAP calls to a remote web service. Each remote operation has a blocking method that
 * passes its arguments to Invoke and casts the first returned element. Async overloads pass the
 * same arguments to InvokeAsync and later raise a matching Completed event. The operation name
 * string ties both paths to one operation, because the base class reads serialization settings
 * from the method with that name and its SoapDocumentMethod attribute. Each of the fourteen
 * blocking methods carries a SoapHeader attribute, so the AutenticaWsValue member is sent as a
 * SOAP header with their requests. Per-operation SendOrPostCallback fields are created on first
 * async use and then reused.
 */
namespace SyraNor.wsTalsaRia {
    public partial class wsTalsaRia : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Starts ListaValoresParametros without blocking and returns at once; the reply comes back
        /// later through OnListaValoresParametrosOperationCompleted. The name passed to InvokeAsync
        /// must match the blocking method of that name, whose attributes the base class uses to
        /// build the request. The array must follow that method's parameter order: Codigo, Chave,
        /// sistema, identifCliente, usuario.
        /// </summary>
        public void ListaValoresParametrosAsync(int Codigo, string Chave, int sistema, string identifCliente, string usuario, object userState) {
            // The callback delegate is built only on the first async call and kept in the field,
            // so later calls reuse that same instance.
            if ((this.ListaValoresParametrosOperationCompleted == null)) {
                this.ListaValoresParametrosOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListaValoresParametrosOperationCompleted);
            }
            // userState goes unchanged to the completion handler, which lets a caller that starts
            // several calls at once match each reply to its request.
            this.InvokeAsync("ListaValoresParametros", new object[] {
                        Codigo,
                        Chave,
                        sistema,
                        identifCliente,
                        usuario}, this.ListaValoresParametrosOperationCompleted, userState);
        }
        
        /// <summary>
        /// The base class runs this when the async call ends, whether it succeeded, failed or was
        /// cancelled. arg is the InvokeCompletedEventArgs that the base class built for that call.
        /// </summary>
        private void OnListaValoresParametrosOperationCompleted(object arg) {
            // With no subscriber, the outcome is discarded here, including any error; the remote
            // call has still run on the server.
            if ((this.ListaValoresParametrosCompleted != null)) {
                // The cast holds because InvokeAsync always reports completion to this callback
                // with an InvokeCompletedEventArgs.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The raw Results array is passed together with the error, the cancel flag and the
                // user state. The operation-specific args type does the reading of a typed value
                // from it.
                this.ListaValoresParametrosCompleted(this, new ListaValoresParametrosCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The SoapHeader attribute makes the base class serialize whatever the AutenticaWsValue
        /// member holds at call time as a SOAP header. The SoapDocumentMethod attribute sets the
        /// SOAPAction value and a literal document body. Its wrapped style makes the eight
        /// parameters child elements of a GravaParametros element in the given request namespace.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GravaParametros", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void GravaParametros(string Tp, int Codigo, string Chave, string Valor, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] Img, int sistema, string identifCliente, string usuario) {
            // Blocks until the reply arrives; a SOAP fault returned by the server surfaces as an
            // exception thrown from Invoke. The returned array is ignored because the operation
            // has no return value. Img is written as base64 text, as the attribute on that
            // parameter specifies.
            this.Invoke("GravaParametros", new object[] {
                        Tp,
                        Codigo,
                        Chave,
                        Valor,
                        Img,
                        sistema,
                        identifCliente,
                        usuario});
        }
        
        /// <summary>
        /// Convenience overload that forwards with a null userState, so its replies carry no state
        /// to tell them apart in GravaParametrosCompleted.
        /// </summary>
        public void GravaParametrosAsync(string Tp, int Codigo, string Chave, string Valor, byte[] Img, int sistema, string identifCliente, string usuario) {
            this.GravaParametrosAsync(Tp, Codigo, Chave, Valor, Img, sistema, identifCliente, usuario, null);
        }
        
        /// <summary>
        /// Takes the same eight arguments, in the same order, as the blocking GravaParametros.
        /// Putting them in a different order would serialize values under the wrong element names.
        /// </summary>
        public void GravaParametrosAsync(string Tp, int Codigo, string Chave, string Valor, byte[] Img, int sistema, string identifCliente, string usuario, object userState) {
            // The delegate is created once and reused, the same way it is for every other
            // operation in this class.
            if ((this.GravaParametrosOperationCompleted == null)) {
                this.GravaParametrosOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGravaParametrosOperationCompleted);
            }
            // Returns before the request completes; the outcome is reported only through
            // GravaParametrosCompleted.
            this.InvokeAsync("GravaParametros", new object[] {
                        Tp,
                        Codigo,
                        Chave,
                        Valor,
                        Img,
                        sistema,
                        identifCliente,
                        usuario}, this.GravaParametrosOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion path for GravaParametros. Unlike the operations that return data, it has no
        /// typed args class.
        /// </summary>
        private void OnGravaParametrosOperationCompleted(object arg) {
            if ((this.GravaParametrosCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // GravaParametros returns nothing, so the plain AsyncCompletedEventArgs is raised
                // with only the error, the cancel flag and the user state. A handler has to check
                // Error, because a failed call is reported here rather than thrown.
                this.GravaParametrosCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Uses the same header and the same wrapped literal binding as GravaParametros. The
        /// request element is named Excluir_Param and carries five parameters.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Excluir_Param", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void Excluir_Param(int Codigo, string Chave, int sistema, string identifCliente, string usuario) {
            // Nothing is read back from the results. Success is signalled only by Invoke returning
            // without an exception.
            this.Invoke("Excluir_Param", new object[] {
                        Codigo,
                        Chave,
                        sistema,
                        identifCliente,
                        usuario});
        }
        
        /// <summary>
        /// Forwards with a null userState to the overload below.
        /// </summary>
        public void Excluir_ParamAsync(int Codigo, string Chave, int sistema, string identifCliente, string usuario) {
            this.Excluir_ParamAsync(Codigo, Chave, sistema, identifCliente, usuario, null);
        }
        
        /// <summary>
        /// The argument order must match the blocking Excluir_Param: Codigo, Chave, sistema,
        /// identifCliente, usuario.
        /// </summary>
        public void Excluir_ParamAsync(int Codigo, string Chave, int sistema, string identifCliente, string usuario, object userState) {
            if ((this.Excluir_ParamOperationCompleted == null)) {
                this.Excluir_ParamOperationCompleted = new System.Threading.SendOrPostCallback(this.OnExcluir_ParamOperationCompleted);
            }
            this.InvokeAsync("Excluir_Param", new object[] {
                        Codigo,
                        Chave,
                        sistema,
                        identifCliente,
                        usuario}, this.Excluir_ParamOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs on completion of an Excluir_Param async call. The outcome is dropped if nobody
        /// subscribed to Excluir_ParamCompleted.
        /// </summary>
        private void OnExcluir_ParamOperationCompleted(object arg) {
            if ((this.Excluir_ParamCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // There is no return value to carry, so the plain AsyncCompletedEventArgs is
                // enough; callers learn of failure only through its Error property.
                this.Excluir_ParamCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wrapped request with two string parameters. The server's single return element is read
        /// back as a boolean.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ExisteParametrosLicenciado", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool ExisteParametrosLicenciado(string identifCliente, string usuario) {
            // In a wrapped response the return value comes back as the first element of the array
            // that Invoke returns.
            object[] results = this.Invoke("ExisteParametrosLicenciado", new object[] {
                        identifCliente,
                        usuario});
            // Unboxing straight to bool means a null first element throws a NullReferenceException
            // instead of yielding false.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Same call without a user state; the reply is told apart only by which event fires.
        /// </summary>
        public void ExisteParametrosLicenciadoAsync(string identifCliente, string usuario) {
            this.ExisteParametrosLicenciadoAsync(identifCliente, usuario, null);
        }
        
        /// <summary>
        /// The argument order is identifCliente then usuario, the same as in the blocking method.
        /// </summary>
        public void ExisteParametrosLicenciadoAsync(string identifCliente, string usuario, object userState) {
            if ((this.ExisteParametrosLicenciadoOperationCompleted == null)) {
                this.ExisteParametrosLicenciadoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnExisteParametrosLicenciadoOperationCompleted);
            }
            this.InvokeAsync("ExisteParametrosLicenciado", new object[] {
                        identifCliente,
                        usuario}, this.ExisteParametrosLicenciadoOperationCompleted, userState);
        }
        
        /// <summary>
        /// The typed args class receives the whole Results array; its boolean is taken from there
        /// by that class.
        /// </summary>
        private void OnExisteParametrosLicenciadoOperationCompleted(object arg) {
            if ((this.ExisteParametrosLicenciadoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ExisteParametrosLicenciadoCompleted(this, new ExisteParametrosLicenciadoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same binding as the other operations. The return element is read back as an untyped
        /// object array.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/SIGADMServico_CHAVE", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public object[] SIGADMServico_CHAVE(string identifCliente, string usuario) {
            // Blocks until the server answers, and throws on a SOAP fault, like every Invoke call
            // in this class.
            object[] results = this.Invoke("SIGADMServico_CHAVE", new object[] {
                        identifCliente,
                        usuario});
            // The cast expects the first result to deserialize as an object array. The types of
            // the items inside are whatever the serializer produced and are not checked here; a
            // null first result passes through the reference cast as null.
            return ((object[])(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void SIGADMServico_CHAVEAsync(string identifCliente, string usuario) {
            this.SIGADMServico_CHAVEAsync(identifCliente, usuario, null);
        }
        
        /// <summary>
        /// Uses the same two arguments, in the same order, as the blocking SIGADMServico_CHAVE.
        /// </summary>
        public void SIGADMServico_CHAVEAsync(string identifCliente, string usuario, object userState) {
            if ((this.SIGADMServico_CHAVEOperationCompleted == null)) {
                this.SIGADMServico_CHAVEOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSIGADMServico_CHAVEOperationCompleted);
            }
            this.InvokeAsync("SIGADMServico_CHAVE", new object[] {
                        identifCliente,
                        usuario}, this.SIGADMServico_CHAVEOperationCompleted, userState);
        }
        
        /// <summary>
        /// When no SIGADMServico_CHAVECompleted subscriber exists, the returned array is simply not
        /// delivered anywhere.
        /// </summary>
        private void OnSIGADMServico_CHAVEOperationCompleted(object arg) {
            if ((this.SIGADMServico_CHAVECompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SIGADMServico_CHAVECompleted(this, new SIGADMServico_CHAVECompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Three parameters, with CodSistema first. The reply is a single boolean.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Tem_Sistema", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool Tem_Sistema(int CodSistema, string identifCliente, string usuario) {
            // The order CodSistema, identifCliente, usuario must match the declared parameters,
            // because the serializer pairs values with element names by position.
            object[] results = this.Invoke("Tem_Sistema", new object[] {
                        CodSistema,
                        identifCliente,
                        usuario});
            // Uses the same unboxing as ExisteParametrosLicenciado, so the first result must be a
            // non-null boolean.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Overload with no user state.
        /// </summary>
        public void Tem_SistemaAsync(int CodSistema, string identifCliente, string usuario) {
            this.Tem_SistemaAsync(CodSistema, identifCliente, usuario, null);
        }
        
        /// <summary>
        /// The lazy delegate setup and the InvokeAsync call follow the same pattern as every other
        /// async method here.
        /// </summary>
        public void Tem_SistemaAsync(int CodSistema, string identifCliente, string usuario, object userState) {
            if ((this.Tem_SistemaOperationCompleted == null)) {
                this.Tem_SistemaOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTem_SistemaOperationCompleted);
            }
            this.InvokeAsync("Tem_Sistema", new object[] {
                        CodSistema,
                        identifCliente,
                        usuario}, this.Tem_SistemaOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps Results in Tem_SistemaCompletedEventArgs so a handler can read the boolean after
        /// checking Error and Cancelled.
        /// </summary>
        private void OnTem_SistemaOperationCompleted(object arg) {
            if ((this.Tem_SistemaCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Tem_SistemaCompleted(this, new Tem_SistemaCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Five parameters, with the integer Condominio first. The reply is deserialized as a
        /// DataTable.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ListarBlocos", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable ListarBlocos(int Condominio, string Bloco, string Nome, string Usuario, string identifCliente) {
            // Usuario comes before identifCliente here, the reverse of the earlier operations; the
            // array order has to follow this method's own signature.
            object[] results = this.Invoke("ListarBlocos", new object[] {
                        Condominio,
                        Bloco,
                        Nome,
                        Usuario,
                        identifCliente});
            // A reference cast lets a null first result through as null, so callers may receive a
            // null table rather than an empty one.
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState, keeping the Usuario-before-identifCliente order.
        /// </summary>
        public void ListarBlocosAsync(int Condominio, string Bloco, string Nome, string Usuario, string identifCliente) {
            this.ListarBlocosAsync(Condominio, Bloco, Nome, Usuario, identifCliente, null);
        }
        
        /// <summary>
        /// The array must mirror the blocking ListarBlocos signature element for element.
        /// </summary>
        public void ListarBlocosAsync(int Condominio, string Bloco, string Nome, string Usuario, string identifCliente, object userState) {
            if ((this.ListarBlocosOperationCompleted == null)) {
                this.ListarBlocosOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListarBlocosOperationCompleted);
            }
            this.InvokeAsync("ListarBlocos", new object[] {
                        Condominio,
                        Bloco,
                        Nome,
                        Usuario,
                        identifCliente}, this.ListarBlocosOperationCompleted, userState);
        }
        
        /// <summary>
        /// The DataTable is reached through ListarBlocosCompletedEventArgs, built from the raw
        /// Results array.
        /// </summary>
        private void OnListarBlocosOperationCompleted(object arg) {
            if ((this.ListarBlocosCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListarBlocosCompleted(this, new ListarBlocosCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Each Nullable parameter marked IsNullable=true is written as an element with
        /// xsi:nil="true" when it has no value, instead of being left out. For example,
        /// CodigoInicial null and CodigoFinal 100 send a nil CodigoInicial element and a
        /// CodigoFinal element of 100. A null Nome or a null trailing string has no such attribute
        /// and is omitted.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ListarClientes_Loockup", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable ListarClientes_Loockup([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> CodigoInicial, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> CodigoFinal, string Nome, char TipoPessoa, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<decimal> CnpjCpf, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<bool> Condomino, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<bool> Conselho, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<bool> Locador, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<bool> Locatario, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<bool> Fiador, string identifCliente, string usuario) {
            // Twelve values in declaration order. The five boolean flags sit between CnpjCpf and
            // identifCliente, and swapping any two would silently exchange their meaning on the
            // server.
            object[] results = this.Invoke("ListarClientes_Loockup", new object[] {
                        CodigoInicial,
                        CodigoFinal,
                        Nome,
                        TipoPessoa,
                        CnpjCpf,
                        Condomino,
                        Conselho,
                        Locador,
                        Locatario,
                        Fiador,
                        identifCliente,
                        usuario});
            // Returns the first result as a DataTable; a null result stays null.
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <summary>
        /// Passes all twelve values through unchanged and adds a null userState.
        /// </summary>
        public void ListarClientes_LoockupAsync(System.Nullable<int> CodigoInicial, System.Nullable<int> CodigoFinal, string Nome, char TipoPessoa, System.Nullable<decimal> CnpjCpf, System.Nullable<bool> Condomino, System.Nullable<bool> Conselho, System.Nullable<bool> Locador, System.Nullable<bool> Locatario, System.Nullable<bool> Fiador, string identifCliente, string usuario) {
            this.ListarClientes_LoockupAsync(CodigoInicial, CodigoFinal, Nome, TipoPessoa, CnpjCpf, Condomino, Conselho, Locador, Locatario, Fiador, identifCliente, usuario, null);
        }
        
        /// <summary>
        /// The Nullable values are boxed into the object array as they are. A value-less Nullable
        /// becomes a null entry, which the nil handling described on the blocking method then
        /// serializes.
        /// </summary>
        public void ListarClientes_LoockupAsync(System.Nullable<int> CodigoInicial, System.Nullable<int> CodigoFinal, string Nome, char TipoPessoa, System.Nullable<decimal> CnpjCpf, System.Nullable<bool> Condomino, System.Nullable<bool> Conselho, System.Nullable<bool> Locador, System.Nullable<bool> Locatario, System.Nullable<bool> Fiador, string identifCliente, string usuario, object userState) {
            if ((this.ListarClientes_LoockupOperationCompleted == null)) {
                this.ListarClientes_LoockupOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListarClientes_LoockupOperationCompleted);
            }
            this.InvokeAsync("ListarClientes_Loockup", new object[] {
                        CodigoInicial,
                        CodigoFinal,
                        Nome,
                        TipoPessoa,
                        CnpjCpf,
                        Condomino,
                        Conselho,
                        Locador,
                        Locatario,
                        Fiador,
                        identifCliente,
                        usuario}, this.ListarClientes_LoockupOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises ListarClientes_LoockupCompleted with the typed args; nothing happens if there is
        /// no subscriber.
        /// </summary>
        private void OnListarClientes_LoockupOperationCompleted(object arg) {
            if ((this.ListarClientes_LoockupCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListarClientes_LoockupCompleted(this, new ListarClientes_LoockupCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The five Nullable filters are sent as nil elements when they have no value, so the
        /// request always contains all seven parameters. Usuario is placed before identifCliente.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ContratoLista", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable ContratoLista([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> ContratoIni, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> ContratoFin, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> TipoLocacao, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> Classificacao, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<bool> Baixados, string Usuario, string identifCliente) {
            // The order here matches the signature: ContratoIni, ContratoFin, TipoLocacao,
            // Classificacao, Baixados, Usuario, identifCliente.
            object[] results = this.Invoke("ContratoLista", new object[] {
                        ContratoIni,
                        ContratoFin,
                        TipoLocacao,
                        Classificacao,
                        Baixados,
                        Usuario,
                        identifCliente});
            // The reply's first element is returned as a DataTable.
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <summary>
        /// Overload without a user state.
        /// </summary>
        public void ContratoListaAsync(System.Nullable<int> ContratoIni, System.Nullable<int> ContratoFin, System.Nullable<int> TipoLocacao, System.Nullable<int> Classificacao, System.Nullable<bool> Baixados, string Usuario, string identifCliente) {
            this.ContratoListaAsync(ContratoIni, ContratoFin, TipoLocacao, Classificacao, Baixados, Usuario, identifCliente, null);
        }
        
        /// <summary>
        /// Mirrors the blocking ContratoLista argument list and then hands it to the base class for
        /// a background request.
        /// </summary>
        public void ContratoListaAsync(System.Nullable<int> ContratoIni, System.Nullable<int> ContratoFin, System.Nullable<int> TipoLocacao, System.Nullable<int> Classificacao, System.Nullable<bool> Baixados, string Usuario, string identifCliente, object userState) {
            if ((this.ContratoListaOperationCompleted == null)) {
                this.ContratoListaOperationCompleted = new System.Threading.SendOrPostCallback(this.OnContratoListaOperationCompleted);
            }
            this.InvokeAsync("ContratoLista", new object[] {
                        ContratoIni,
                        ContratoFin,
                        TipoLocacao,
                        Classificacao,
                        Baixados,
                        Usuario,
                        identifCliente}, this.ContratoListaOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the completed call's results in ContratoListaCompletedEventArgs for subscribers.
        /// </summary>
        private void OnContratoListaOperationCompleted(object arg) {
            if ((this.ContratoListaCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ContratoListaCompleted(this, new ContratoListaCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Imovel, Cep and Baixados are Nullable and sent as nil when empty. Endereco and Bairro
        /// are plain strings and are omitted when null.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ContratoLista_Imoveis", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable ContratoLista_Imoveis([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> Imovel, string Endereco, string Bairro, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<decimal> Cep, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<bool> Baixados, string Usuario, string identifCliente) {
            // Seven arguments, ending with Usuario and then identifCliente.
            object[] results = this.Invoke("ContratoLista_Imoveis", new object[] {
                        Imovel,
                        Endereco,
                        Bairro,
                        Cep,
                        Baixados,
                        Usuario,
                        identifCliente});
            // A null first result comes back as a null table.
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void ContratoLista_ImoveisAsync(System.Nullable<int> Imovel, string Endereco, string Bairro, System.Nullable<decimal> Cep, System.Nullable<bool> Baixados, string Usuario, string identifCliente) {
            this.ContratoLista_ImoveisAsync(Imovel, Endereco, Bairro, Cep, Baixados, Usuario, identifCliente, null);
        }
        
        /// <summary>
        /// Argument order is Imovel, Endereco, Bairro, Cep, Baixados, Usuario, identifCliente, as
        /// in the blocking method.
        /// </summary>
        public void ContratoLista_ImoveisAsync(System.Nullable<int> Imovel, string Endereco, string Bairro, System.Nullable<decimal> Cep, System.Nullable<bool> Baixados, string Usuario, string identifCliente, object userState) {
            if ((this.ContratoLista_ImoveisOperationCompleted == null)) {
                this.ContratoLista_ImoveisOperationCompleted = new System.Threading.SendOrPostCallback(this.OnContratoLista_ImoveisOperationCompleted);
            }
            this.InvokeAsync("ContratoLista_Imoveis", new object[] {
                        Imovel,
                        Endereco,
                        Bairro,
                        Cep,
                        Baixados,
                        Usuario,
                        identifCliente}, this.ContratoLista_ImoveisOperationCompleted, userState);
        }
        
        /// <summary>
        /// The outcome reaches callers only through ContratoLista_ImoveisCompleted.
        /// </summary>
        private void OnContratoLista_ImoveisOperationCompleted(object arg) {
            if ((this.ContratoLista_ImoveisCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ContratoLista_ImoveisCompleted(this, new ContratoLista_ImoveisCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// This operation and the Locador and Fiador variants below share one shape: a Nullable
        /// integer identifier, a name, a Nullable decimal CnpjCpf, a Nullable Baixados flag, then
        /// Usuario and identifCliente.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ContratoLista_Locatario", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable ContratoLista_Locatario([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> Locatario, string Nome, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<decimal> CnpjCpf, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<bool> Baixados, string Usuario, string identifCliente) {
            // The first argument is the Locatario identifier; the other five keep the shared
            // order.
            object[] results = this.Invoke("ContratoLista_Locatario", new object[] {
                        Locatario,
                        Nome,
                        CnpjCpf,
                        Baixados,
                        Usuario,
                        identifCliente});
            // The first result is returned as a DataTable.
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <summary>
        /// Overload with no user state.
        /// </summary>
        public void ContratoLista_LocatarioAsync(System.Nullable<int> Locatario, string Nome, System.Nullable<decimal> CnpjCpf, System.Nullable<bool> Baixados, string Usuario, string identifCliente) {
            this.ContratoLista_LocatarioAsync(Locatario, Nome, CnpjCpf, Baixados, Usuario, identifCliente, null);
        }
        
        /// <summary>
        /// The six arguments are passed in the blocking method's order, together with the lazily
        /// created callback.
        /// </summary>
        public void ContratoLista_LocatarioAsync(System.Nullable<int> Locatario, string Nome, System.Nullable<decimal> CnpjCpf, System.Nullable<bool> Baixados, string Usuario, string identifCliente, object userState) {
            if ((this.ContratoLista_LocatarioOperationCompleted == null)) {
                this.ContratoLista_LocatarioOperationCompleted = new System.Threading.SendOrPostCallback(this.OnContratoLista_LocatarioOperationCompleted);
            }
            this.InvokeAsync("ContratoLista_Locatario", new object[] {
                        Locatario,
                        Nome,
                        CnpjCpf,
                        Baixados,
                        Usuario,
                        identifCliente}, this.ContratoLista_LocatarioOperationCompleted, userState);
        }
        
        /// <summary>
        /// Delivers the table through ContratoLista_LocatarioCompletedEventArgs.
        /// </summary>
        private void OnContratoLista_LocatarioOperationCompleted(object arg) {
            if ((this.ContratoLista_LocatarioCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ContratoLista_LocatarioCompleted(this, new ContratoLista_LocatarioCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same parameter shape and nil handling as ContratoLista_Locatario; only the leading
        /// identifier, Locador, and the operation name differ.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ContratoLista_Locador", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable ContratoLista_Locador([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> Locador, string Nome, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<decimal> CnpjCpf, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<bool> Baixados, string Usuario, string identifCliente) {
            // The argument order follows the signature, so a Locador value sits where Locatario
            // did in the previous operation.
            object[] results = this.Invoke("ContratoLista_Locador", new object[] {
                        Locador,
                        Nome,
                        CnpjCpf,
                        Baixados,
                        Usuario,
                        identifCliente});
            // The first result is cast to DataTable; null passes through.
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void ContratoLista_LocadorAsync(System.Nullable<int> Locador, string Nome, System.Nullable<decimal> CnpjCpf, System.Nullable<bool> Baixados, string Usuario, string identifCliente) {
            this.ContratoLista_LocadorAsync(Locador, Nome, CnpjCpf, Baixados, Usuario, identifCliente, null);
        }
        
        /// <summary>
        /// Builds the same six-element array as the blocking ContratoLista_Locador.
        /// </summary>
        public void ContratoLista_LocadorAsync(System.Nullable<int> Locador, string Nome, System.Nullable<decimal> CnpjCpf, System.Nullable<bool> Baixados, string Usuario, string identifCliente, object userState) {
            if ((this.ContratoLista_LocadorOperationCompleted == null)) {
                this.ContratoLista_LocadorOperationCompleted = new System.Threading.SendOrPostCallback(this.OnContratoLista_LocadorOperationCompleted);
            }
            this.InvokeAsync("ContratoLista_Locador", new object[] {
                        Locador,
                        Nome,
                        CnpjCpf,
                        Baixados,
                        Usuario,
                        identifCliente}, this.ContratoLista_LocadorOperationCompleted, userState);
        }
        
        /// <summary>
        /// No handler means the table is discarded.
        /// </summary>
        private void OnContratoLista_LocadorOperationCompleted(object arg) {
            if ((this.ContratoLista_LocadorCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ContratoLista_LocadorCompleted(this, new ContratoLista_LocadorCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Shares the Locatario and Locador shape, with Fiador as the leading Nullable identifier.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ContratoLista_Fiador", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable ContratoLista_Fiador([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> Fiador, string Nome, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<decimal> CnpjCpf, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<bool> Baixados, string Usuario, string identifCliente) {
            // Six values in signature order, beginning with Fiador.
            object[] results = this.Invoke("ContratoLista_Fiador", new object[] {
                        Fiador,
                        Nome,
                        CnpjCpf,
                        Baixados,
                        Usuario,
                        identifCliente});
            // The first element of the reply is returned as a DataTable.
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <summary>
        /// Overload without a user state.
        /// </summary>
        public void ContratoLista_FiadorAsync(System.Nullable<int> Fiador, string Nome, System.Nullable<decimal> CnpjCpf, System.Nullable<bool> Baixados, string Usuario, string identifCliente) {
            this.ContratoLista_FiadorAsync(Fiador, Nome, CnpjCpf, Baixados, Usuario, identifCliente, null);
        }
        
        /// <summary>
        /// Argument order: Fiador, Nome, CnpjCpf, Baixados, Usuario, identifCliente.
        /// </summary>
        public void ContratoLista_FiadorAsync(System.Nullable<int> Fiador, string Nome, System.Nullable<decimal> CnpjCpf, System.Nullable<bool> Baixados, string Usuario, string identifCliente, object userState) {
            if ((this.ContratoLista_FiadorOperationCompleted == null)) {
                this.ContratoLista_FiadorOperationCompleted = new System.Threading.SendOrPostCallback(this.OnContratoLista_FiadorOperationCompleted);
            }
            this.InvokeAsync("ContratoLista_Fiador", new object[] {
                        Fiador,
                        Nome,
                        CnpjCpf,
                        Baixados,
                        Usuario,
                        identifCliente}, this.ContratoLista_FiadorOperationCompleted, userState);
        }
        
        /// <summary>
        /// Passes the raw results to ContratoLista_FiadorCompletedEventArgs for subscribers.
        /// </summary>
        private void OnContratoLista_FiadorOperationCompleted(object arg) {
            if ((this.ContratoLista_FiadorCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ContratoLista_FiadorCompleted(this, new ContratoLista_FiadorCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The smallest of the contract lists. Edificio is a string, so a null value is omitted,
        /// while a Baixados flag with no value is still sent as a nil element.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ContratoLista_Edificio", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable ContratoLista_Edificio(string Edificio, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<bool> Baixados, string Usuario, string identifCliente) {
            // Four arguments: Edificio, Baixados, Usuario, identifCliente.
            object[] results = this.Invoke("ContratoLista_Edificio", new object[] {
                        Edificio,
                        Baixados,
                        Usuario,
                        identifCliente});
            // Returns the first result as a DataTable.
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void ContratoLista_EdificioAsync(string Edificio, System.Nullable<bool> Baixados, string Usuario, string identifCliente) {
            this.ContratoLista_EdificioAsync(Edificio, Baixados, Usuario, identifCliente, null);
        }
        
        /// <summary>
        /// Mirrors the blocking method's four parameters for the background request.
        /// </summary>
        public void ContratoLista_EdificioAsync(string Edificio, System.Nullable<bool> Baixados, string Usuario, string identifCliente, object userState) {
            if ((this.ContratoLista_EdificioOperationCompleted == null)) {
                this.ContratoLista_EdificioOperationCompleted = new System.Threading.SendOrPostCallback(this.OnContratoLista_EdificioOperationCompleted);
            }
            this.InvokeAsync("ContratoLista_Edificio", new object[] {
                        Edificio,
                        Baixados,
                        Usuario,
                        identifCliente}, this.ContratoLista_EdificioOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises ContratoLista_EdificioCompleted with the typed args only when someone subscribed.
        /// </summary>
        private void OnContratoLista_EdificioOperationCompleted(object arg) {
            if ((this.ContratoLista_EdificioCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ContratoLista_EdificioCompleted(this, new ContratoLista_EdificioCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Three parameters in the order sistema, identifCliente, usuario. Unlike the contract
        /// lists, identifCliente comes before usuario here.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Lista_Tipo_Arquivo", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable Lista_Tipo_Arquivo(int sistema, string identifCliente, string usuario) {
            // The values are sent in the declared order and the call blocks until the reply or a
            // fault arrives.
            object[] results = this.Invoke("Lista_Tipo_Arquivo", new object[] {
                        sistema,
                        identifCliente,
                        usuario});
            // The first result is returned as a DataTable, and a null result stays null.
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <summary>
        /// Forwards to the overload that also takes a userState, passing null for it.
        /// </summary>
        public void Lista_Tipo_ArquivoAsync(int sistema, string identifCliente, string usuario) {
            this.Lista_Tipo_ArquivoAsync(sistema, identifCliente, usuario, null);
        }
    }
}
