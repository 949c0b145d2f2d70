/*
 * Builds query requests for municipal invoice web services and for the SEFAZ receipt and download
 * services, turns them into XML and returns what the matching send method returns. Most methods
 * take the provider identification either from the protocolo argument with _Cnpj and _Ccm, or from
 * the first row of the first table in _Ds, where the lot number already held in _Protocolo is
 * used. They then fill a generated request class, serialize it into _XmlConsulta, and sometimes
 * sign it or add attributes before sending. Several methods also save request and response copies
 * in a teste_nfe folder under the temp directory. State shared across calls lives in _Protocolo,
 * _codCidadeDimob, _XmlConsulta, _Xml and _RetornoWebService.
 */
using System;

public partial class GerarNfse {
    /// <summary>
    /// Builds a DSF lot query. With a blank protocolo it reads the city code and CNPJ from _Ds and
    /// queries the lot in _Protocolo. Otherwise it takes the CNPJ from _Cnpj, stores protocolo in
    /// _Protocolo and keeps the _codCidadeDimob set by an earlier call. The serialized request gets
    /// prefix ns1 on its root and an xsi:schemaLocation attribute, and its text goes to
    /// EnviarXmlConsultaInfoRps_Dsf, whose result is returned.
    /// </summary>
    protected string ConsultarInfoRps_Dsf(string protocolo) {
        string strInscMercantilPrestCnpj = string.Empty;
        string strRetorno = string.Empty;

        // Consultando
        if (string.IsNullOrWhiteSpace(protocolo)) {
            // _Ds must hold at least one table with at least one row, or indexing throws before
            // any request exists; a DBNull or non-numeric cod_dimob_prestador makes
            // Convert.ToUInt32 throw.
            _codCidadeDimob = Convert.ToUInt32(_Ds.Tables[0].Rows[0]["cod_dimob_prestador"]);
            strInscMercantilPrestCnpj = Convert.ToString(_Ds.Tables[0].Rows[0]["empresa_cnpj"]);
        }
        else {
            strInscMercantilPrestCnpj = Convert.ToString(_Cnpj);
            // Storing the argument in the shared field makes NumeroLote below, and any later call
            // that reads _Protocolo, use this lot number.
            _Protocolo = protocolo;
        }

        // PadLeft only pads and never trims: a 13-digit CNPJ 1234567000189 becomes
        // "01234567000189", and a 14-digit value is unchanged. NumeroLote parses _Protocolo as a
        // long, so "000123" becomes 123, a null _Protocolo becomes 0, and text with non-digits
        // throws FormatException.
        Dsf_ConsultarLote.ReqConsultaLote oConsulta = new Dsf_ConsultarLote.ReqConsultaLote() { Cabecalho = new Dsf_ConsultarLote.ReqConsultaLoteCabecalho { CodCidade = _codCidadeDimob, CPFCNPJRemetente = strInscMercantilPrestCnpj.PadLeft(14, '0'), NumeroLote = Convert.ToInt64(_Protocolo), Versao = 1 } };

        System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(Dsf_ConsultarLote.ReqConsultaLote));
        // The writer's using block sits inside the stream's block and ends only after Load has
        // read the stream. Disposing a StreamWriter also closes the MemoryStream under it, so Load
        // must stay inside the inner block.
        using (System.IO.Stream s = new System.IO.MemoryStream()) {
            using (System.IO.TextWriter w = new System.IO.StreamWriter(s)) {
                serializer.Serialize(w, oConsulta);
                // Serializing leaves the stream position after the written bytes. Load reads from
                // the current position, so without this rewind it would find nothing to read.
                s.Position = 0;
                _XmlConsulta = new System.Xml.XmlDocument();
                _XmlConsulta.Load(s);

                // Setting Prefix keeps the root's namespace URI and changes only the name written
                // out, so InnerXml below shows the root as ns1 plus its local name.
                _XmlConsulta.DocumentElement.Prefix = "ns1";
                // The attribute is created in the XML Schema instance namespace with prefix xsi.
                // Its value is a space-separated pair, namespace first and schema location second,
                // which is the form schemaLocation expects.
                var xmlns = _XmlConsulta.CreateAttribute("xsi", "schemaLocation", "http://www.w3.org/2001/XMLSchema-instance");
                xmlns.Value = "http://localhost:8080/WsNFe2/lote http://localhost:8080/WsNFe2/xsd/ReqConsultaLote.xsd";
                _XmlConsulta.DocumentElement.SetAttributeNode(xmlns);
            }
        }

        // Only the text is sent. _XmlConsulta keeps the document, so later code can still read the
        // request that went out.
        return EnviarXmlConsultaInfoRps_Dsf(_XmlConsulta.InnerXml);
    }

    /// <summary>
    /// Follows the DSF query step for step with the BelemPA_ConsultaLoteRps classes, but the root
    /// keeps its serialized prefix and gets no schemaLocation. The text goes to
    /// EnviarXmlConsultaInfoRps_BelemPA.
    /// </summary>
    protected string ConsultarInfoRps_BelemPA(string protocolo) {
        string strInscMercantilPrestCnpj = string.Empty;
        string strRetorno = string.Empty;

        // Consultando
        if (string.IsNullOrWhiteSpace(protocolo)) {
            _codCidadeDimob = Convert.ToUInt32(_Ds.Tables[0].Rows[0]["cod_dimob_prestador"]);
            strInscMercantilPrestCnpj = Convert.ToString(_Ds.Tables[0].Rows[0]["empresa_cnpj"]);
        }
        else {
            strInscMercantilPrestCnpj = Convert.ToString(_Cnpj);
            // As in the DSF query, this branch leaves _codCidadeDimob untouched, so CodCidade
            // below carries whatever value the field already holds from an earlier call.
            _Protocolo = protocolo;
        }

        BelemPA_ConsultaLoteRps.ReqConsultaLote oConsulta = new BelemPA_ConsultaLoteRps.ReqConsultaLote() { Cabecalho = new BelemPA_ConsultaLoteRps.ReqConsultaLoteCabecalho { CodCidade = _codCidadeDimob, CPFCNPJRemetente = strInscMercantilPrestCnpj.PadLeft(14, '0'), NumeroLote = Convert.ToInt64(_Protocolo), Versao = 1 } };

        System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(BelemPA_ConsultaLoteRps.ReqConsultaLote));
        using (System.IO.Stream s = new System.IO.MemoryStream()) {
            // The writer is disposed only after Load, because disposing it earlier would close the
            // stream that Load reads.
            using (System.IO.TextWriter w = new System.IO.StreamWriter(s)) {
                serializer.Serialize(w, oConsulta);
                s.Position = 0;
                _XmlConsulta = new System.Xml.XmlDocument();
                _XmlConsulta.Load(s);
            }
        }

        return EnviarXmlConsultaInfoRps_BelemPA(_XmlConsulta.InnerXml);
    }

    /// <summary>
    /// Builds the Sorocaba lot query with the BelemPA_ConsultaLoteRps classes, so any change to
    /// those classes also changes this request. It differs from the BelemPA query only in the
    /// optional schemaLocation and in being sent through EnviarXmlConsultaInfoRps_SorocabaSP.
    /// </summary>
    protected string ConsultarInfoRps_SorocabaSP(string protocolo) {
        string strInscMercantilPrestCnpj = string.Empty;
        string strRetorno = string.Empty;

        // Consultando
        if (string.IsNullOrWhiteSpace(protocolo)) {
            // Only the blank-protocolo branch refreshes _codCidadeDimob from the data set; the
            // other branch relies on the earlier value.
            _codCidadeDimob = Convert.ToUInt32(_Ds.Tables[0].Rows[0]["cod_dimob_prestador"]);
            strInscMercantilPrestCnpj = Convert.ToString(_Ds.Tables[0].Rows[0]["empresa_cnpj"]);
        }
        else {
            strInscMercantilPrestCnpj = Convert.ToString(_Cnpj);
            _Protocolo = protocolo;
        }

        BelemPA_ConsultaLoteRps.ReqConsultaLote oConsulta = new BelemPA_ConsultaLoteRps.ReqConsultaLote() { Cabecalho = new BelemPA_ConsultaLoteRps.ReqConsultaLoteCabecalho { CodCidade = _codCidadeDimob, CPFCNPJRemetente = strInscMercantilPrestCnpj.PadLeft(14, '0'), NumeroLote = Convert.ToInt64(_Protocolo), Versao = 1 } };

        System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(BelemPA_ConsultaLoteRps.ReqConsultaLote));
        using (System.IO.Stream s = new System.IO.MemoryStream()) {
            using (System.IO.TextWriter w = new System.IO.StreamWriter(s)) {
                serializer.Serialize(w, oConsulta);
                s.Position = 0;
                _XmlConsulta = new System.Xml.XmlDocument();
                _XmlConsulta.Load(s);
            }
        }

        // Provider 59 gets a schemaLocation attribute. It is set on _XmlConsulta, the request sent
        // below.
        if (oMunicipio.Provedor == 59) {
            var xmlns = _XmlConsulta.CreateAttribute("xsi", "schemaLocation", "http://www.w3.org/2001/XMLSchema-instance");
            // The value pairs the lot namespace with a schema file location, separated by one
            // space. SetAttributeNode adds the attribute to the root, or replaces an existing
            // attribute with the same name, so calling it again does not duplicate it.
            xmlns.Value = "http://localhost:8080/WsNFe2/lote http://localhost:8080/WsNFe2/xsd/ReqEnvioLoteRPS.xsd";
            _XmlConsulta.DocumentElement.SetAttributeNode(xmlns);
        }

        return EnviarXmlConsultaInfoRps_SorocabaSP(_XmlConsulta.InnerXml);
    }

    /// <summary>
    /// Ginfes lot-status query. The branch test is the reverse of the DSF one. A non-blank
    /// protocolo takes the CNPJ from _Cnpj and the registration from _Ccm. A blank one reads
    /// empresa_cnpj and empresa_ccm from the first row of _Ds and keeps _Protocolo as it is. The
    /// document is signed, a copy is saved, the request is sent to the Ginfes or IssNetOnline
    /// sender depending on Provedor, and the response copy is saved.
    /// </summary>
    protected string ConsultarInfoRps_Ginfes(string protocolo) {
        ginfes_ConsultarSituacaoLoteRps.ConsultarSituacaoLoteRpsEnvio oConsulta = null;
        string strRetorno = string.Empty;

        try {
            // Consultando
            oConsulta = new ginfes_ConsultarSituacaoLoteRps.ConsultarSituacaoLoteRpsEnvio();
            ginfes_ConsultarSituacaoLoteRps.tcIdentificacaoPrestador oPrestador = new ginfes_ConsultarSituacaoLoteRps.tcIdentificacaoPrestador();
            oConsulta.Prestador = oPrestador;

            if (!string.IsNullOrWhiteSpace(protocolo)) {
                oPrestador.Cnpj = _Cnpj.ToString().PadLeft(14, '0');
                // _Ccm goes into InscricaoMunicipal as it is, with no padding or trimming, unlike
                // the CNPJ on the line above.
                oPrestador.InscricaoMunicipal = _Ccm;

                _Protocolo = protocolo;
            }
            else {
                oPrestador.Cnpj = _Ds.Tables[0].Rows[0]["empresa_cnpj"].ToString().PadLeft(14, '0');
                oPrestador.InscricaoMunicipal = _Ds.Tables[0].Rows[0]["empresa_ccm"].ToString();
            }
            // Set after both branches, so it uses the argument when one was given and the earlier
            // _Protocolo otherwise. If _Protocolo is still null here, Protocolo is null and the
            // Trim calls used for file names below throw NullReferenceException.
            oConsulta.Protocolo = _Protocolo;

            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(ginfes_ConsultarSituacaoLoteRps.ConsultarSituacaoLoteRpsEnvio));
            // These objects are not in using blocks. The stream is rewound and loaded before
            // w.Close, and Close also closes s, so Close must stay after Load.
            System.IO.MemoryStream s = new System.IO.MemoryStream();
            System.IO.TextWriter w = new System.IO.StreamWriter(s);
            serializer.Serialize(w, oConsulta);
            s.Position = 0;
            _XmlConsulta = new System.Xml.XmlDocument();
            _XmlConsulta.Load(s);
            w.Close();

            // AssinarConsulta runs after the document is loaded and before the copy is saved and
            // the request is sent, so anything it changes in _XmlConsulta appears in both. This
            // call passes false as its last argument, while the two Bh queries pass true.
            AssinarConsulta(_XmlConsulta, "Prestador", _Protocolo, false);

            // GetTempPath ends in a directory separator, so appending gives a teste_nfe folder
            // inside the temp directory. The folder is created on first use and reused afterwards.
            var pathOrigem = System.IO.Path.GetTempPath();
            pathOrigem += "teste_nfe";
            if (!System.IO.Directory.Exists(pathOrigem)) {
                System.IO.Directory.CreateDirectory(pathOrigem);
            }
            // The trimmed lot number is part of the file name. A protocolo of " 4567 " is saved as
            // testeConsultaInfoRpsGinfes4567.xml, and a repeated query for the same lot overwrites
            // that copy.
            _XmlConsulta.Save(pathOrigem + @"\testeConsultaInfoRpsGinfes" + _Protocolo.Trim() + ".xml");

            // When Provedor is 2, this Ginfes-format request goes through the IssNetOnline status
            // sender. Every other provider value uses the Ginfes sender.
            if (oMunicipio.Provedor != 2) {
                // Envio
                strRetorno = EnviarXmlConsultaInfoRps_Ginfes(_XmlConsulta.InnerXml);
            }
            else {
                strRetorno = EnviarXmlConsultaInfoRps_IssNetOnline(_XmlConsulta.InnerXml);
            }

            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            // The response copy is parsed from _RetornoWebService, not from strRetorno. If that
            // field does not hold well-formed XML, LoadXml throws, the catch wraps the error, and
            // the strRetorno already received is not returned.
            doc.LoadXml(_RetornoWebService);
            doc.Save(pathOrigem + @"\testeRETORNOConsultaInfoRpsGinfes" + _Protocolo.Trim() + ".xml");

            return strRetorno;
        }
        catch (Exception e) {
            // Only the message is carried over. The caller gets a plain Exception with no inner
            // exception and no original stack trace, so it cannot tell an XmlException from an
            // IOException by type.
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    /// Fortaleza lot-status query. It mirrors the Ginfes status query with the
    /// Fortaleza_ConsultarSituacaoLoteRps classes and always sends through
    /// EnviarXmlConsultaInfoRps_Ginfes, with no provider check. Request and response copies are
    /// saved under FortalezaCE names that include the trimmed lot number.
    /// </summary>
    protected string ConsultarInfoRps_FortalezaCE(string protocolo) {
        Fortaleza_ConsultarSituacaoLoteRps.ConsultarSituacaoLoteRpsEnvio oConsulta = null;
        string strRetorno = string.Empty;

        try {
            // Consultando
            oConsulta = new Fortaleza_ConsultarSituacaoLoteRps.ConsultarSituacaoLoteRpsEnvio();
            Fortaleza_ConsultarSituacaoLoteRps.tcIdentificacaoPrestador oPrestador = new Fortaleza_ConsultarSituacaoLoteRps.tcIdentificacaoPrestador();
            oConsulta.Prestador = oPrestador;

            if (!string.IsNullOrWhiteSpace(protocolo)) {
                oPrestador.Cnpj = _Cnpj.ToString().PadLeft(14, '0');
                oPrestador.InscricaoMunicipal = _Ccm;

                _Protocolo = protocolo;
            }
            else {
                oPrestador.Cnpj = _Ds.Tables[0].Rows[0]["empresa_cnpj"].ToString().PadLeft(14, '0');
                oPrestador.InscricaoMunicipal = _Ds.Tables[0].Rows[0]["empresa_ccm"].ToString();
            }
            oConsulta.Protocolo = _Protocolo;

            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(Fortaleza_ConsultarSituacaoLoteRps.ConsultarSituacaoLoteRpsEnvio));
            System.IO.MemoryStream s = new System.IO.MemoryStream();
            System.IO.TextWriter w = new System.IO.StreamWriter(s);
            serializer.Serialize(w, oConsulta);
            s.Position = 0;
            _XmlConsulta = new System.Xml.XmlDocument();
            _XmlConsulta.Load(s);
            w.Close();

            // Signed with false as the last argument, like the Ginfes status query, and before the
            // copy is written.
            AssinarConsulta(_XmlConsulta, "Prestador", _Protocolo, false);

            var pathOrigem = System.IO.Path.GetTempPath();
            pathOrigem += "teste_nfe";
            if (!System.IO.Directory.Exists(pathOrigem)) {
                System.IO.Directory.CreateDirectory(pathOrigem);
            }
            _XmlConsulta.Save(pathOrigem + @"\testeConsultaInfoRpsFortalezaCE" + _Protocolo.Trim() + ".xml");

            // Envio
            strRetorno = EnviarXmlConsultaInfoRps_Ginfes(_XmlConsulta.InnerXml);

            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            // As in the Ginfes query, a response field that cannot be parsed makes the method
            // throw after the send has already happened.
            doc.LoadXml(_RetornoWebService);
            doc.Save(pathOrigem + @"\testeRETORNOConsultaInfoRpsFortalezaCE" + _Protocolo.Trim() + ".xml");

            return strRetorno;
        }
        catch (Exception e) {
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    /// IssNetOnline lot-status query. The CNPJ is wrapped in a tcCpfCnpj choice object. The request
    /// is not signed, and no response copy is written. The request copy goes to a fixed file name.
    /// </summary>
    protected string ConsultarInfoRps_IssNetOnline(string protocolo) {
        issnetonline_ConsultarSituacaoLoteRps.ConsultarSituacaoLoteRpsEnvio oConsulta = null;
        string strRetorno = string.Empty;

        try {
            // Consultando
            oConsulta = new issnetonline_ConsultarSituacaoLoteRps.ConsultarSituacaoLoteRpsEnvio();
            issnetonline_ConsultarSituacaoLoteRps.tcIdentificacaoPrestador oPrestador = new issnetonline_ConsultarSituacaoLoteRps.tcIdentificacaoPrestador();
            oConsulta.Prestador = oPrestador;
            issnetonline_ConsultarSituacaoLoteRps.tcCpfCnpj oPrestadorCpfCnpj = new issnetonline_ConsultarSituacaoLoteRps.tcCpfCnpj();
            // Under XmlSerializer's choice pattern, ItemElementName picks the element name written
            // for Item, so the padded CNPJ is written under the Cnpj element name.
            oPrestadorCpfCnpj.ItemElementName = issnetonline_ConsultarSituacaoLoteRps.ItemChoiceType.Cnpj;

            if (!string.IsNullOrWhiteSpace(protocolo)) {
                oPrestadorCpfCnpj.Item = _Cnpj.ToString().PadLeft(14, '0');
                // Both branches attach the filled choice object, so CpfCnpj is always set before
                // serialization whichever source supplies the number.
                oPrestador.CpfCnpj = oPrestadorCpfCnpj;
                oPrestador.InscricaoMunicipal = _Ccm;

                _Protocolo = protocolo;
            }
            else {
                oPrestadorCpfCnpj.Item = _Ds.Tables[0].Rows[0]["empresa_cnpj"].ToString().PadLeft(14, '0');
                oPrestador.CpfCnpj = oPrestadorCpfCnpj;
                oPrestador.InscricaoMunicipal = _Ds.Tables[0].Rows[0]["empresa_ccm"].ToString();
            }
            oConsulta.Protocolo = _Protocolo;

            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(issnetonline_ConsultarSituacaoLoteRps.ConsultarSituacaoLoteRpsEnvio));
            System.IO.MemoryStream s = new System.IO.MemoryStream();
            System.IO.TextWriter w = new System.IO.StreamWriter(s);
            serializer.Serialize(w, oConsulta);
            s.Position = 0;
            _XmlConsulta = new System.Xml.XmlDocument();
            _XmlConsulta.Load(s);
            w.Close();

            var pathOrigem = System.IO.Path.GetTempPath();
            pathOrigem += "teste_nfe";
            if (!System.IO.Directory.Exists(pathOrigem)) {
                System.IO.Directory.CreateDirectory(pathOrigem);
            }
            // The file name has no lot number, so each call overwrites the previous request copy.
            _XmlConsulta.Save(pathOrigem + @"\testeConsultaInfoRpsIssNetOnline.xml");

            // Envio
            strRetorno = EnviarXmlConsultaInfoRps_IssNetOnline(_XmlConsulta.InnerXml);

            // Returns the sender's result as it comes back; this method writes no copy of the
            // response.
            return strRetorno;
        }
        catch (Exception e) {
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    /// BH lot-status query built from the bh classes. It signs with true as the last argument to
    /// AssinarConsulta, saves request and response copies under fixed names, and sends through
    /// EnviarXmlConsultaInfoRps_Bh.
    /// </summary>
    protected string ConsultarInfoRps_Bh(string protocolo) {
        bh.ConsultarSituacaoLoteRpsEnvio oConsulta = null;
        string strRetorno = string.Empty;

        try {
            // Consultando
            oConsulta = new bh.ConsultarSituacaoLoteRpsEnvio();
            bh.tcIdentificacaoPrestador oPrestador = new bh.tcIdentificacaoPrestador();
            oConsulta.Prestador = oPrestador;

            if (!string.IsNullOrWhiteSpace(protocolo)) {
                oPrestador.Cnpj = _Cnpj.ToString().PadLeft(14, '0');
                oPrestador.InscricaoMunicipal = _Ccm;

                _Protocolo = protocolo;
            }
            else {
                oPrestador.Cnpj = _Ds.Tables[0].Rows[0]["empresa_cnpj"].ToString().PadLeft(14, '0');
                oPrestador.InscricaoMunicipal = _Ds.Tables[0].Rows[0]["empresa_ccm"].ToString();
            }
            oConsulta.Protocolo = _Protocolo;

            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(bh.ConsultarSituacaoLoteRpsEnvio));
            System.IO.MemoryStream s = new System.IO.MemoryStream();
            System.IO.TextWriter w = new System.IO.StreamWriter(s);
            serializer.Serialize(w, oConsulta);
            s.Position = 0;
            _XmlConsulta = new System.Xml.XmlDocument();
            _XmlConsulta.Load(s);
            w.Close();

            // Passes true here, as ConsultarRpsNfse_Bh does; the Ginfes and Fortaleza queries pass
            // false.
            AssinarConsulta(_XmlConsulta, "Prestador", _Protocolo, true);

            var pathOrigem = System.IO.Path.GetTempPath();
            pathOrigem += "teste_nfe";
            if (!System.IO.Directory.Exists(pathOrigem)) {
                System.IO.Directory.CreateDirectory(pathOrigem);
            }
            // A fixed name with no lot number, so every BH status query replaces the copy saved by
            // the previous one.
            _XmlConsulta.Save(pathOrigem + @"\testeConsultaInfoRpsBH_NOVO.xml");

            // Envio
            strRetorno = EnviarXmlConsultaInfoRps_Bh(_XmlConsulta.InnerXml);

            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.LoadXml(_RetornoWebService);
            doc.Save(pathOrigem + @"\testeRETORNOConsultaInfoRpsBH_NOVO.xml");

            return strRetorno;
        }
        catch (Exception e) {
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    /// Vitoria status query. It builds VitoriaES.ConsultarLoteRpsEnvio and sends through
    /// EnviarXmlConsultaNfse_VitoriaES, so its request matches the one ConsultarRpsNfse_VitoriaES
    /// builds. Only the saved file names differ, and neither method signs the request.
    /// </summary>
    protected string ConsultarInfoRps_VitoriaES(string protocolo) {
        VitoriaES.ConsultarLoteRpsEnvio oConsulta = null;
        string strRetorno = string.Empty;

        try {
            // Consultando
            oConsulta = new VitoriaES.ConsultarLoteRpsEnvio();
            VitoriaES.tcIdentificacaoPrestador oPrestador = new VitoriaES.tcIdentificacaoPrestador();
            oConsulta.Prestador = oPrestador;
            VitoriaES.tcCpfCnpj oPrestadorCpfCnpj = new VitoriaES.tcCpfCnpj();
            // ItemElementName makes the serializer write Item under the Cnpj element name, as in
            // the IssNetOnline queries.
            oPrestadorCpfCnpj.ItemElementName = VitoriaES.ItemChoiceType.Cnpj;

            if (!string.IsNullOrWhiteSpace(protocolo)) {
                oPrestadorCpfCnpj.Item = _Cnpj.ToString().PadLeft(14, '0');
                oPrestador.CpfCnpj = oPrestadorCpfCnpj;
                oPrestador.InscricaoMunicipal = _Ccm;

                _Protocolo = protocolo;
            }
            else {
                oPrestadorCpfCnpj.Item = _Ds.Tables[0].Rows[0]["empresa_cnpj"].ToString().PadLeft(14, '0');
                oPrestador.CpfCnpj = oPrestadorCpfCnpj;
                oPrestador.InscricaoMunicipal = _Ds.Tables[0].Rows[0]["empresa_ccm"].ToString();
            }
            oConsulta.Protocolo = _Protocolo;

            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(VitoriaES.ConsultarLoteRpsEnvio));
            System.IO.MemoryStream s = new System.IO.MemoryStream();
            System.IO.TextWriter w = new System.IO.StreamWriter(s);
            serializer.Serialize(w, oConsulta);
            s.Position = 0;
            _XmlConsulta = new System.Xml.XmlDocument();
            _XmlConsulta.Load(s);
            w.Close();

            var pathOrigem = System.IO.Path.GetTempPath();
            pathOrigem += "teste_nfe";
            if (!System.IO.Directory.Exists(pathOrigem)) {
                System.IO.Directory.CreateDirectory(pathOrigem);
            }
            _XmlConsulta.Save(pathOrigem + @"\testeConsultaInfoRPSVitoria.xml");

            // Envio
            strRetorno = EnviarXmlConsultaNfse_VitoriaES(_XmlConsulta.InnerXml);

            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            // The reply must already be well-formed XML in _RetornoWebService, or this parse
            // throws and the method fails after sending.
            doc.LoadXml(_RetornoWebService);
            doc.Save(pathOrigem + @"\testeRETORNOInfoConsultaRPSVitoria.xml");

            return strRetorno;
        }
        catch (Exception e) {
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    /// SefazRS receipt query. protocolo goes straight into nRec with no blank check, and neither
    /// _Ds nor _Cnpj is read. tpAmb is TAmb.Item1 and versao is "4.00". The object becomes text
    /// through FuncoesXml.ClasseParaXmlString, is loaded into _Xml, a copy is saved, and _Xml
    /// itself is passed to EnviarXml_ConsultarInfoRps_SefazRS.
    /// </summary>
    protected string ConsultarInfoRps_SefazRS(string protocolo) {
        string strRetorno = string.Empty;
        try {
            // Consultando
            string strXml_Consulta = FuncoesXml.ClasseParaXmlString<SefazRS_Consultar.TConsReciNFe>(
                new SefazRS_Consultar.TConsReciNFe {
                    versao = "4.00",
                    tpAmb = SefazRS_Consultar.TAmb.Item1,
                    nRec = protocolo
                });

            _Xml = new System.Xml.XmlDocument();
            _Xml.LoadXml(strXml_Consulta);
            // RemoveAttribute drops these namespace declarations from the root when they are
            // present and does nothing when they are absent, so the calls cannot fail on a
            // document that lacks them.
            _Xml.DocumentElement.RemoveAttribute("xmlns:xsi");
            _Xml.DocumentElement.RemoveAttribute("xmlns:xsd");
            // RemoverAcentos works on a string. Its result is only written to the saved file,
            // while _Xml, which is the object sent, keeps its original characters.
            strXml_Consulta = NFSeHelper.RemoverAcentos(_Xml.InnerXml);
            var pathOrigem = System.IO.Path.GetTempPath();
            pathOrigem += "teste_nfe";
            if (!System.IO.Directory.Exists(pathOrigem)) {
                System.IO.Directory.CreateDirectory(pathOrigem);
            }
            // A fixed file name, so each receipt query overwrites the previous copy.
            FuncoesXml.SalvarStringXmlParaArquivoXml(strXml_Consulta, pathOrigem + @"\ConsultaReciboSefazRS.xml");
            // The document object is passed rather than its text, unlike the municipal queries,
            // which pass InnerXml.
            return this.EnviarXml_ConsultarInfoRps_SefazRS(_Xml);
        }
        catch (Exception e) {
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    /// Builds a download request for the national service. Here protocolo is used as the invoice
    /// access key (chNFe), and the requester CNPJ comes from _Cnpj. The saved copy and the document
    /// that is sent are handled in the same way as in the SefazRS query.
    /// </summary>
    public string DownloadNfe_SefazAN(string protocolo) {
        string strRetorno = string.Empty;

        try {
            // Consultando
            string strXml_Consulta = FuncoesXml.ClasseParaXmlString<SefazAN_Download.distDFeInt>(
                new SefazAN_Download.distDFeInt {
                    versao = SefazAN_Download.TVerDistDFe.Item101,
                    tpAmb = SefazAN_Download.TAmb.Item1,
                    ItemElementName = SefazAN_Download.ItemChoiceType.CNPJ,
                    Item = _Cnpj.ToString().PadLeft(14, '0'),
                    Item1 = new SefazAN_Download.distDFeIntConsChNFe { chNFe = protocolo }
                });

            // The text comes from a distDFeInt object with versao Item101 and tpAmb Item1.
            // ItemElementName CNPJ makes the padded _Cnpj appear under the CNPJ element name, and
            // Item1 carries the access key inside a distDFeIntConsChNFe object.
            _Xml = new System.Xml.XmlDocument();
            _Xml.LoadXml(strXml_Consulta);
            _Xml.DocumentElement.RemoveAttribute("xmlns:xsi");
            _Xml.DocumentElement.RemoveAttribute("xmlns:xsd");
            strXml_Consulta = NFSeHelper.RemoverAcentos(_Xml.InnerXml);
            var pathOrigem = System.IO.Path.GetTempPath();
            pathOrigem += "teste_nfe";
            if (!System.IO.Directory.Exists(pathOrigem)) {
                System.IO.Directory.CreateDirectory(pathOrigem);
            }
            // A fixed name, so each download request overwrites the previous copy.
            FuncoesXml.SalvarStringXmlParaArquivoXml(strXml_Consulta, pathOrigem + @"\ConsultaDownloadSefazAN.xml");
            return this.EnviarXml_DownloadNFe_SefazAN(_Xml);
        }
        catch (Exception e) {
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    /// Ginfes lot query. It fills the provider identification like the Ginfes status query but uses
    /// the ginfesConsultaLoteRps classes, and it signs with false. No copies are saved. When
    /// Provedor is 2 the request goes to EnviarXmlConsultaNfse_IssNetOnline, otherwise to
    /// EnviarXmlConsultaNfse_Ginfes.
    /// </summary>
    protected string ConsultarRpsNfse_Ginfes(string protocolo) {
        ginfesConsultaLoteRps.ConsultarLoteRpsEnvio oConsulta = null;
        string strRetorno = string.Empty;

        try {
            // Consultando
            oConsulta = new ginfesConsultaLoteRps.ConsultarLoteRpsEnvio();
            ginfesConsultaLoteRps.tcIdentificacaoPrestador oPrestador = new ginfesConsultaLoteRps.tcIdentificacaoPrestador();
            oConsulta.Prestador = oPrestador;

            if (!string.IsNullOrWhiteSpace(protocolo)) {
                oPrestador.Cnpj = _Cnpj.ToString().PadLeft(14, '0');
                oPrestador.InscricaoMunicipal = _Ccm;

                _Protocolo = protocolo;
            }
            else {
                oPrestador.Cnpj = _Ds.Tables[0].Rows[0]["empresa_cnpj"].ToString().PadLeft(14, '0');
                oPrestador.InscricaoMunicipal = _Ds.Tables[0].Rows[0]["empresa_ccm"].ToString();
            }
            // With a blank argument this sends whatever lot number an earlier call left in
            // _Protocolo.
            oConsulta.Protocolo = _Protocolo;

            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(ginfesConsultaLoteRps.ConsultarLoteRpsEnvio));
            System.IO.MemoryStream s = new System.IO.MemoryStream();
            System.IO.TextWriter w = new System.IO.StreamWriter(s);
            serializer.Serialize(w, oConsulta);
            s.Position = 0;
            _XmlConsulta = new System.Xml.XmlDocument();
            _XmlConsulta.Load(s);
            w.Close();

            AssinarConsulta(_XmlConsulta, "Prestador", _Protocolo, false);

            if (oMunicipio.Provedor != 2) {
                // Envio
                strRetorno = EnviarXmlConsultaNfse_Ginfes(_XmlConsulta.InnerXml);
            }
            else {
                strRetorno = EnviarXmlConsultaNfse_IssNetOnline(_XmlConsulta.InnerXml);
            }

            return strRetorno;
        }
        catch (Exception e) {
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    /// Fortaleza lot query. It uses the FortalezaCE_Consultar classes, a different namespace from
    /// the Fortaleza status query, signs with false, saves copies named with the trimmed lot
    /// number, and sends through EnviarXmlConsultaNfse_FortalezaCE.
    /// </summary>
    protected string ConsultarRpsNfse_FortalezaCE(string protocolo) {
        FortalezaCE_Consultar.ConsultarLoteRpsEnvio oConsulta = null;
        string strRetorno = string.Empty;

        try {
            // Consultando
            oConsulta = new FortalezaCE_Consultar.ConsultarLoteRpsEnvio();
            FortalezaCE_Consultar.tcIdentificacaoPrestador oPrestador = new FortalezaCE_Consultar.tcIdentificacaoPrestador();
            oConsulta.Prestador = oPrestador;

            if (!string.IsNullOrWhiteSpace(protocolo)) {
                oPrestador.Cnpj = _Cnpj.ToString().PadLeft(14, '0');
                oPrestador.InscricaoMunicipal = _Ccm;

                _Protocolo = protocolo;
            }
            else {
                oPrestador.Cnpj = _Ds.Tables[0].Rows[0]["empresa_cnpj"].ToString().PadLeft(14, '0');
                oPrestador.InscricaoMunicipal = _Ds.Tables[0].Rows[0]["empresa_ccm"].ToString();
            }
            oConsulta.Protocolo = _Protocolo;

            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(FortalezaCE_Consultar.ConsultarLoteRpsEnvio));
            System.IO.MemoryStream s = new System.IO.MemoryStream();
            System.IO.TextWriter w = new System.IO.StreamWriter(s);
            serializer.Serialize(w, oConsulta);
            s.Position = 0;
            _XmlConsulta = new System.Xml.XmlDocument();
            _XmlConsulta.Load(s);
            w.Close();

            AssinarConsulta(_XmlConsulta, "Prestador", _Protocolo, false);

            var pathOrigem = System.IO.Path.GetTempPath();
            pathOrigem += "teste_nfe";
            if (!System.IO.Directory.Exists(pathOrigem)) {
                System.IO.Directory.CreateDirectory(pathOrigem);
            }
            // The trimmed lot number keeps copies for different lots apart, while a repeated query
            // for one lot replaces its copy.
            _XmlConsulta.Save(pathOrigem + @"\testeConsultaRPSFortalezaCE" + _Protocolo.Trim() + ".xml");

            // Envio
            strRetorno = EnviarXmlConsultaNfse_FortalezaCE(_XmlConsulta.InnerXml);

            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.LoadXml(_RetornoWebService);
            doc.Save(pathOrigem + @"\testeRETORNOConsultaRPSFortalezaCE" + _Protocolo.Trim() + ".xml");

            return strRetorno;
        }
        catch (Exception e) {
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    /// IssNetOnline lot query. It builds the CNPJ choice object as the IssNetOnline status query
    /// does, with no signing and no saved copies, and returns the sender's result directly.
    /// </summary>
    protected string ConsultarRpsNfse_IssNetOnline(string protocolo) {
        issnetonlineConsultaLoteRps.ConsultarLoteRpsEnvio oConsulta = null;
        string strRetorno = string.Empty;

        try {
            // Consultando
            oConsulta = new issnetonlineConsultaLoteRps.ConsultarLoteRpsEnvio();
            issnetonlineConsultaLoteRps.tcIdentificacaoPrestador oPrestador = new issnetonlineConsultaLoteRps.tcIdentificacaoPrestador();
            oConsulta.Prestador = oPrestador;
            issnetonlineConsultaLoteRps.tcCpfCnpj oPrestadorCpfCnpj = new issnetonlineConsultaLoteRps.tcCpfCnpj();
            oPrestadorCpfCnpj.ItemElementName = issnetonlineConsultaLoteRps.ItemChoiceType.Cnpj;

            if (!string.IsNullOrWhiteSpace(protocolo)) {
                oPrestadorCpfCnpj.Item = _Cnpj.ToString().PadLeft(14, '0');
                oPrestador.CpfCnpj = oPrestadorCpfCnpj;
                oPrestador.InscricaoMunicipal = _Ccm;

                _Protocolo = protocolo;
            }
            else {
                oPrestadorCpfCnpj.Item = _Ds.Tables[0].Rows[0]["empresa_cnpj"].ToString().PadLeft(14, '0');
                oPrestador.CpfCnpj = oPrestadorCpfCnpj;
                oPrestador.InscricaoMunicipal = _Ds.Tables[0].Rows[0]["empresa_ccm"].ToString();
            }
            oConsulta.Protocolo = _Protocolo;

            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(issnetonlineConsultaLoteRps.ConsultarLoteRpsEnvio));
            System.IO.MemoryStream s = new System.IO.MemoryStream();
            System.IO.TextWriter w = new System.IO.StreamWriter(s);
            serializer.Serialize(w, oConsulta);
            s.Position = 0;
            _XmlConsulta = new System.Xml.XmlDocument();
            _XmlConsulta.Load(s);
            w.Close();

            // InnerXml is read after w.Close. The document is already loaded, so closing the
            // writer and stream does not affect it.
            return EnviarXmlConsultaNfse_IssNetOnline(_XmlConsulta.InnerXml);
        }
        catch (Exception e) {
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    /// Vitoria lot query. It builds the same VitoriaES.ConsultarLoteRpsEnvio request as
    /// ConsultarInfoRps_VitoriaES and sends it through the same sender; only the copy file names
    /// differ.
    /// </summary>
    protected string ConsultarRpsNfse_VitoriaES(string protocolo) {
        VitoriaES.ConsultarLoteRpsEnvio oConsulta = null;
        string strRetorno = string.Empty;

        try {
            // Consultando
            oConsulta = new VitoriaES.ConsultarLoteRpsEnvio();
            VitoriaES.tcIdentificacaoPrestador oPrestador = new VitoriaES.tcIdentificacaoPrestador();
            oConsulta.Prestador = oPrestador;
            VitoriaES.tcCpfCnpj oPrestadorCpfCnpj = new VitoriaES.tcCpfCnpj();
            oPrestadorCpfCnpj.ItemElementName = VitoriaES.ItemChoiceType.Cnpj;

            if (!string.IsNullOrWhiteSpace(protocolo)) {
                oPrestadorCpfCnpj.Item = _Cnpj.ToString().PadLeft(14, '0');
                oPrestador.CpfCnpj = oPrestadorCpfCnpj;
                oPrestador.InscricaoMunicipal = _Ccm;

                _Protocolo = protocolo;
            }
            else {
                oPrestadorCpfCnpj.Item = _Ds.Tables[0].Rows[0]["empresa_cnpj"].ToString().PadLeft(14, '0');
                oPrestador.CpfCnpj = oPrestadorCpfCnpj;
                oPrestador.InscricaoMunicipal = _Ds.Tables[0].Rows[0]["empresa_ccm"].ToString();
            }
            oConsulta.Protocolo = _Protocolo;

            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(VitoriaES.ConsultarLoteRpsEnvio));
            System.IO.MemoryStream s = new System.IO.MemoryStream();
            System.IO.TextWriter w = new System.IO.StreamWriter(s);
            serializer.Serialize(w, oConsulta);
            s.Position = 0;
            _XmlConsulta = new System.Xml.XmlDocument();
            _XmlConsulta.Load(s);
            w.Close();

            var pathOrigem = System.IO.Path.GetTempPath();
            pathOrigem += "teste_nfe";
            if (!System.IO.Directory.Exists(pathOrigem)) {
                System.IO.Directory.CreateDirectory(pathOrigem);
            }
            _XmlConsulta.Save(pathOrigem + @"\testeConsultaRPSVitoriaES.xml");

            // Envio
            strRetorno = EnviarXmlConsultaNfse_VitoriaES(_XmlConsulta.InnerXml);

            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.LoadXml(_RetornoWebService);
            doc.Save(pathOrigem + @"\testeRETORNOConsultaRPSVitoriaES.xml");

            return strRetorno;
        }
        catch (Exception e) {
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    /// BH lot query using bh.ConsultarLoteRpsEnvio. It signs with true as the last argument, saves
    /// request and response copies under fixed names, and sends through EnviarXmlConsultaNfse_Bh.
    /// </summary>
    protected string ConsultarRpsNfse_Bh(string protocolo) {
        bh.ConsultarLoteRpsEnvio oConsulta = null;
        string strRetorno = string.Empty;

        try {
            // Consultando
            oConsulta = new bh.ConsultarLoteRpsEnvio();
            bh.tcIdentificacaoPrestador oPrestador = new bh.tcIdentificacaoPrestador();
            oConsulta.Prestador = oPrestador;

            if (!string.IsNullOrWhiteSpace(protocolo)) {
                oPrestador.Cnpj = _Cnpj.ToString().PadLeft(14, '0');
                oPrestador.InscricaoMunicipal = _Ccm;

                _Protocolo = protocolo;
            }
            else {
                oPrestador.Cnpj = _Ds.Tables[0].Rows[0]["empresa_cnpj"].ToString().PadLeft(14, '0');
                oPrestador.InscricaoMunicipal = _Ds.Tables[0].Rows[0]["empresa_ccm"].ToString();
            }
            oConsulta.Protocolo = _Protocolo;

            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(bh.ConsultarLoteRpsEnvio));
            System.IO.MemoryStream s = new System.IO.MemoryStream();
            System.IO.TextWriter w = new System.IO.StreamWriter(s);
            serializer.Serialize(w, oConsulta);
            s.Position = 0;
            _XmlConsulta = new System.Xml.XmlDocument();
            _XmlConsulta.Load(s);
            w.Close();

            AssinarConsulta(_XmlConsulta, "Prestador", _Protocolo, true);

            var pathOrigem = System.IO.Path.GetTempPath();
            pathOrigem += "teste_nfe";
            if (!System.IO.Directory.Exists(pathOrigem)) {
                System.IO.Directory.CreateDirectory(pathOrigem);
            }
            // A fixed name, so each BH lot query overwrites the previous request copy.
            _XmlConsulta.Save(pathOrigem + @"\testeConsultaBh_NOVO.xml");

            // Envio
            strRetorno = EnviarXmlConsultaNfse_Bh(_XmlConsulta.InnerXml);

            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.LoadXml(_RetornoWebService);
            // The response copy also uses a fixed name and depends on _RetornoWebService holding
            // well-formed XML; if it does not, the parse throws after sending.
            doc.Save(pathOrigem + @"\testeRETORNOConsultaRPSBH_NOVO.xml");

            return strRetorno;
        }
        catch (Exception e) {
            throw new Exception(e.Message);
        }
    }
}
