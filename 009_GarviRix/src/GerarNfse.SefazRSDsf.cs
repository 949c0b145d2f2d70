/*
 * Builds two XML batch requests from the rows of the shared DataSet _Ds and hands each one to a
 * sender method. Gerar_Sefaz_RS turns every row of table 0 into an NFe entry with a computed
 * access key, items from table 1 and zeroed tax groups, then serializes the batch, adjusts
 * namespaces, strips accents, calls Assinar on infNFe, writes a copy to the temp folder and
 * returns EnviarXml_SefazRS's result. Gerar_Dsf maps the same rows plus header totals from table 3
 * into an RPS lote and records each RPS's net and deduction values in _Dsf_Valores.
 * StringAssintura_DSF then reads those values back to rebuild every RPS's Assinatura from
 * fixed-width fields. Both builders set _Lote, leave the final document in _Xml and append
 * processed numbers to _RpsProcessadas, while the two lookup helpers turn state and service codes
 * into generated enum members.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Web;
using NFSe;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Windows.Forms;



    public partial class GerarNfse
{


    #region Gerar_Sefaz_RS
    /// <summary>
    /// Reads table 0 of _Ds, one row per note with company identity taken from row 0, and table 1
    /// for items matched by nro_fiscal. Table 0 needs at least one row, or Rows[0] throws. Sets
    /// _Lote, replaces _Xml and appends to _RpsProcessadas, which is never cleared here, so
    /// repeated calls keep extending it. Returns whatever EnviarXml_SefazRS returns for the
    /// finished document.
    /// </summary>
    protected string Gerar_Sefaz_RS()
    {
        SefazRS_Enviar.TEnviNFe RPSs = null;
        DataRow drEmpresa = null;
        try
        {

            #region verificar inscrição NFSe
            // Only the first row's municipal inscription is checked. The emitter CNPJ used in the
            // key and in emit is also always taken from row 0, so every row is issued under one
            // company.
            if (_Ds.Tables[0].Rows[0]["empresa_ccm"].ToString().Trim() == "")
            {
                throw new Exception("inscrição municipal não encontrada");
            }
            #endregion

           
            #region Montar o Xml do NFSe
            // The lote value must be an integer string. Convert.ToInt32 throws on blank or
            // non-numeric text, and the catch below turns that into a plain Exception.
            _Lote = Convert.ToInt32(_Ds.Tables[0].Rows[0]["lote"].ToString());

            // One NFe is created per row of table 0, and the array has the same length, so the
            // loop fills every slot.
            int QtdeNotasTomados = _Ds.Tables[0].Rows.Count;
            RPSs = new SefazRS_Enviar.TEnviNFe();
            RPSs.versao = "4.00";
            RPSs.idLote = _Lote.ToString();
            RPSs.indSinc = SefazRS_Enviar.TEnviNFeIndSinc.Item0;//Item0 ASSINCRONO E Item1 SINCRONO
            SefazRS_Enviar.TNFe[] nfe = new SefazRS_Enviar.TNFe[QtdeNotasTomados];
            RPSs.NFe = nfe;

            for (int i = 0; i < QtdeNotasTomados; i++)
            {
                SefazRS_Enviar.TNFe nfs = new SefazRS_Enviar.TNFe();
                nfe[i] = nfs;
                drEmpresa = _Ds.Tables[0].Rows[i];

                SefazRS_Enviar.TNFeInfNFe infNFe = new SefazRS_Enviar.TNFeInfNFe();
                nfs.infNFe = infNFe;
                infNFe.versao = "4.00";

                string nIEResponsavel = string.Empty;
                // A blank or whitespace state registration is replaced by the literal ISENTO,
                // which is then used as the emitter IE.
                if (drEmpresa["inscr_estadual_empresa"] != null && !string.IsNullOrWhiteSpace(drEmpresa["inscr_estadual_empresa"].ToString()))
                {
                    nIEResponsavel = drEmpresa["inscr_estadual_empresa"].ToString();
                }
                else
                {
                    nIEResponsavel = "ISENTO";
                }

                //-------------------------------------------------
                //Montar a Chave da Nota Fiscal            
                string cNF = drEmpresa["nro_fiscal"].ToString().Trim();
                // cNF has to be exactly 8 characters to keep the key layout. Shorter values get
                // the text of NumeroRandom(8 - length) appended, so "1234" is followed by
                // NumeroRandom(4).
                if (cNF.Length < 8)
                {
                    cNF += NFSeHelper.NumeroRandom(8 - cNF.Length).ToString();
                }
                // This check also runs after the top-up, so any result longer than 8 is cut. For
                // example, "123456789" becomes "12345678".
                if (cNF.Length > 8)
                {
                    cNF = cNF.Substring(0, 8); //se tiver mais de 8 numeros, tem que cortar
                }

                // The key is built by plain concatenation in a fixed order: 2 + 4 (yyMM of the
                // current clock) + 14 (CNPJ) + 2 + 3 (series) + 9 (number) + 1 + 8 (cNF), which is
                // 43 characters. GerarDVMod11's digit is appended last. The widths hold only while
                // each input fits, because PadLeft never shortens longer text.
                string chaveDeAcesso = string.Empty;
                string cDV = string.Empty;
                chaveDeAcesso += "53"; //Código do Estado
                chaveDeAcesso += DateTime.Now.ToString("yyMM"); ////Ano e Mês;
                chaveDeAcesso += _Ds.Tables[0].Rows[0]["empresa_cnpj"].ToString().PadLeft(14, '0');
                chaveDeAcesso += "55"; //Modelo NFe - Usar 55
                // A blank series becomes "001" and "2" becomes "002". "12345" passes PadLeft
                // unchanged, and Substring then keeps "123".
                chaveDeAcesso += drEmpresa["talao_serie"].ToString().Trim() == "" ? "001" : drEmpresa["talao_serie"].ToString().Trim().PadLeft(3, '0').Substring(0, 3);
                // The note number is left-padded to 9 digits, so 57 becomes "000000057".
                chaveDeAcesso += drEmpresa["numero"].ToString().PadLeft(9, '0');//nota Fiscal
                chaveDeAcesso += "1";//
                chaveDeAcesso += cNF;
                // The check digit is computed over the 43 characters assembled so far. The same
                // cDV string is also written to ide.cDV below, so the key and the ide group stay
                // consistent.
                cDV = NFSeHelper.GerarDVMod11(chaveDeAcesso);
                chaveDeAcesso += cDV;
                infNFe.Id = "NFe" + chaveDeAcesso;


                //-------------------------------------------------
                // preenchimento da identificação da NFe
                SefazRS_Enviar.TNFeInfNFeIde ide = new SefazRS_Enviar.TNFeInfNFeIde();
                infNFe.ide = ide;

                ide.cUF = SefazRS_Enviar.TCodUfIBGE.Item53;
                ide.cNF = cNF;
                ide.natOp = "Serviços prestados";

                ide.mod = SefazRS_Enviar.TMod.Item55;
                // Unlike the key, the series here is "1" when blank and is otherwise kept as
                // trimmed text, with no padding or cutting.
                ide.serie = drEmpresa["talao_serie"].ToString().Trim() == "" ? "1" : drEmpresa["talao_serie"].ToString().Trim();
                ide.nNF = drEmpresa["numero"].ToString();
                // ToString("s") gives the local time in sortable form without an offset. The
                // -03:00 suffix is appended as a constant, whatever the machine's time zone is.
                ide.dhEmi = DateTime.Now.ToString("s") + "-03:00";

                ide.tpNF = SefazRS_Enviar.TNFeInfNFeIdeTpNF.Item1;

                ide.idDest = SefazRS_Enviar.TNFeInfNFeIdeIdDest.Item1;
                // The municipality code comes from the current row, and the same cod_ibge value
                // feeds the emitter address and each item's ISSQN group.
                ide.cMunFG = drEmpresa["cod_ibge"].ToString();
                ide.tpImp = SefazRS_Enviar.TNFeInfNFeIdeTpImp.Item1;
                ide.tpEmis = SefazRS_Enviar.TNFeInfNFeIdeTpEmis.Item1;//NORMAL
                ide.cDV = cDV;
                ide.tpAmb = SefazRS_Enviar.TAmb.Item1;
                ide.finNFe = SefazRS_Enviar.TFinNFe.Item1;
                ide.indFinal = SefazRS_Enviar.TNFeInfNFeIdeIndFinal.Item1;
                ide.indPres = SefazRS_Enviar.TNFeInfNFeIdeIndPres.Item1;

                ide.procEmi = SefazRS_Enviar.TProcEmi.Item0;
                ide.verProc = "1";

                //-------------------------------------------------
                // preenchimento do Emitente (a empresa que está fazendo o serviço)
                SefazRS_Enviar.TNFeInfNFeEmit emit = new SefazRS_Enviar.TNFeInfNFeEmit();
                infNFe.emit = emit;

                emit.ItemElementName = SefazRS_Enviar.ItemChoiceType2.CNPJ;//Identificação do emitente
                // Row 0's CNPJ is padded to 14 digits, which is the same value placed in the
                // access key.
                emit.Item = _Ds.Tables[0].Rows[0]["empresa_cnpj"].ToString().PadLeft(14, '0');
                emit.xNome = drEmpresa["razao_social"].ToString().Trim();

                emit.IE = nIEResponsavel;
                emit.IM = drEmpresa["empresa_ccm"].ToString().Trim();
                // A blank activity code becomes null rather than an empty string, so the
                // serializer can leave the element out instead of emitting it empty.
                emit.CNAE = !string.IsNullOrWhiteSpace(drEmpresa["cod_ativ_eco"].ToString().Trim()) ? drEmpresa["cod_ativ_eco"].ToString().Trim() : null;

                emit.CRT = SefazRS_Enviar.TNFeInfNFeEmitCRT.Item1; //Simples

                #region preenchimento do Endereço do Emitente 

                SefazRS_Enviar.TEnderEmi enderEmit = new SefazRS_Enviar.TEnderEmi();
                emit.enderEmit = enderEmit;

                enderEmit.xLgr = drEmpresa["empresa_logradouro"].ToString().Trim() + " " + drEmpresa["empresa_endereco"].ToString().Trim(); ;
                // The street number is left-padded to at least 3 characters. "7" becomes "007",
                // while "1234" stays as it is.
                enderEmit.nro = drEmpresa["empresa_nro_end"].ToString().Trim().PadLeft(3, '0');
                enderEmit.xCpl = !string.IsNullOrWhiteSpace(drEmpresa["empresa_complemento"].ToString()) ? drEmpresa["empresa_complemento"].ToString().Trim() : null;
                enderEmit.xBairro = drEmpresa["empresa_bairro"].ToString().Trim();
                enderEmit.cMun = drEmpresa["cod_ibge"].ToString().Trim();
                enderEmit.xMun = drEmpresa["munic_empresa_nome"].ToString().Trim();

                // UF, country code and country name are constants and are not read from the row.
                enderEmit.UF = SefazRS_Enviar.TUfEmi.DF;
                enderEmit.CEP = drEmpresa["empresa_cep"].ToString().Trim().PadLeft(8, '0');
                enderEmit.cPais = SefazRS_Enviar.TEnderEmiCPais.Item1058;
                enderEmit.xPais = SefazRS_Enviar.TEnderEmiXPais.BRASIL;

                // The phone number passes through SoNumerosSemZerosAEsquerda before being stored.
                enderEmit.fone = NFSeHelper.SoNumerosSemZerosAEsquerda(drEmpresa["telefone_prestador"].ToString().Trim());
                #endregion

                //-------------------------------------------------
                //preenchimento do destinatário; Ex: tomador de serviço (Quem recebeu a nota) 
                SefazRS_Enviar.TNFeInfNFeDest dest = new SefazRS_Enviar.TNFeInfNFeDest();
                infNFe.dest = dest;

                // A tipo_pessoa of "J", in any case, selects CNPJ padded to 14. Every other value,
                // blank included, selects CPF padded to 11, so "123" becomes "00000000123".
                dest.ItemElementName = (drEmpresa["tipo_pessoa"].ToString().ToUpper() == "J") ? SefazRS_Enviar.ItemChoiceType3.CNPJ : SefazRS_Enviar.ItemChoiceType3.CPF;

                dest.Item = (drEmpresa["tipo_pessoa"].ToString().ToUpper() == "J") ? drEmpresa["cnpj_cpf"].ToString().PadLeft(14, '0') : drEmpresa["cnpj_cpf"].ToString().PadLeft(11, '0');
                dest.xNome = drEmpresa["tomador"].ToString();

                #region Endereco do destinatário
                SefazRS_Enviar.TEndereco enderDest = new SefazRS_Enviar.TEndereco();
                dest.enderDest = enderDest;

                enderDest.xLgr = drEmpresa["endereco"].ToString().Trim();
                enderDest.nro = drEmpresa["nro_end"].ToString().Trim().PadLeft(3, '0');
                enderDest.xCpl = !string.IsNullOrWhiteSpace(drEmpresa["complemento"].ToString()) ? drEmpresa["complemento"].ToString().Trim() : null;
                enderDest.xBairro = drEmpresa["bairro"].ToString().Trim();
                enderDest.cMun = drEmpresa["cod_ibge_tomador"].ToString();
                enderDest.xMun = drEmpresa["cidade"].ToString();
                // RetornaEstadoTomador_Sefaz returns EX for a blank state and DF for any code it
                // does not list.
                enderDest.UF = RetornaEstadoTomador_Sefaz(drEmpresa["estado"].ToString().Trim());
                enderDest.CEP = drEmpresa["cep"].ToString().Trim().PadLeft(8, '0');
                // Country code and name are copied as stored, with no trimming.
                enderDest.cPais = drEmpresa["cod_pais"].ToString();
                enderDest.xPais = drEmpresa["pais"].ToString();

                #endregion

                // The taker is always flagged with Item9, even when an IE is present on the next
                // line.
                dest.indIEDest = SefazRS_Enviar.TNFeInfNFeDestIndIEDest.Item9; //9 = Não Contribuinte
                dest.IE = drEmpresa["inscr_estadual"] != null && !string.IsNullOrWhiteSpace(drEmpresa["inscr_estadual"].ToString()) ? drEmpresa["inscr_estadual"].ToString().Trim() : null;
                // The destination municipal inscription is sent only when inscr_ccm is non-blank
                // and outromunicipio is exactly "1". Otherwise it is null.
                dest.IM = drEmpresa["inscr_ccm"] != null && !string.IsNullOrWhiteSpace(drEmpresa["inscr_ccm"].ToString()) && drEmpresa["outromunicipio"].ToString() == "1" ? drEmpresa["inscr_ccm"].ToString().Trim() : null; //Inscrição Municipal do Destinatário
                dest.email = !string.IsNullOrWhiteSpace(drEmpresa["email"].ToString()) ? drEmpresa["email"].ToString().Trim() : null;

                //-------------------------------------------------
                //aqui comeca a descrição dos itens
                int QtdeItens = Convert.ToInt32(drEmpresa["qtde_itens"].ToString());
                // The item array is sized from qtde_itens, not from the rows that match in table
                // 1, so the two must agree. If fewer rows match, drItens[itens] throws. If more
                // rows match, the extra ones are ignored.
                SefazRS_Enviar.TNFeInfNFeDet[] det = new SefazRS_Enviar.TNFeInfNFeDet[QtdeItens];
                infNFe.det = det;
                // nro_fiscal is concatenated into the filter without quotes, so it is compared as
                // a literal in the filter expression. A blank value leaves the expression
                // incomplete, and Select throws.
                DataRow[] drItens = _Ds.Tables[1].Select("nro_fiscal = " + drEmpresa["nro_fiscal"]);//pegar os itens da NFe que está sendo processada. Estão na segunda tabela do dataset
                for (int itens = 0; itens <= QtdeItens - 1; ++itens)
                {
                    DataRow drTmp = drItens[itens];

                    // nItem counts from 1. Every item repeats the note's cod_servico as its
                    // product code, or the literal CFOP when that code is blank. Quantity is fixed
                    // at 1, and the item valor, with its comma turned into a dot, is used as both
                    // unit and total value. For example, "150,00" becomes "150.00".
                    det[itens] = new SefazRS_Enviar.TNFeInfNFeDet
                    {
                        nItem = (itens + 1).ToString(), //id do item, tem que aparecer de 1 em 1 para cada item da nota
                        prod = new SefazRS_Enviar.TNFeInfNFeDetProd
                        {
                            cProd = drEmpresa["cod_servico"].ToString().Trim() != string.Empty ? drEmpresa["cod_servico"].ToString() : "CFOP",
                            xProd = drTmp["descricao"].ToString(),
                            cEAN = "SEM GTIN",
                            NCM = "00",
                            CFOP = "5933",
                            uCom = "UNID",
                            qCom = "1.00",
                            vUnCom = drTmp["valor"].ToString().Replace(',', '.'),
                            vProd = drTmp["valor"].ToString().Replace(',', '.'),

                            cEANTrib = "SEM GTIN",
                            uTrib = "1",
                            qTrib = "1.00",
                            vUnTrib = drTmp["valor"].ToString().Replace(',', '.'),
                            indTot = SefazRS_Enviar.TNFeInfNFeDetProdIndTot.Item1,//Item1 - SIM/Item0 - NÃO
                        },
                        imposto = new SefazRS_Enviar.TNFeInfNFeDetImposto
                        {

                            Items = new System.Object[]
                                {
                                    new SefazRS_Enviar.TNFeInfNFeDetImpostoISSQN
                                    {
                                        // ISSQN, PIS and COFINS carry zero bases, rates and
                                        // amounts. Only cMunFG and cListServ vary by row, and
                                        // cListServ comes from RetornaCodServico.
                                        vBC = "0.00",
                                        vAliq = "0.0000",
                                        vISSQN="0.00",
                                        cMunFG = drEmpresa["cod_ibge"].ToString(),
                                        cListServ = RetornaCodServico(drEmpresa["cod_servico"].ToString()),
                                        indISS = SefazRS_Enviar.TNFeInfNFeDetImpostoISSQNIndISS.Item1, //1 = Exigível
                                        indIncentivo = SefazRS_Enviar.TNFeInfNFeDetImpostoISSQNIndIncentivo.Item1, //1 = incentivo fiscal

                                    }
                                },

                            PIS = new SefazRS_Enviar.TNFeInfNFeDetImpostoPIS
                            {
                                Item = new SefazRS_Enviar.TNFeInfNFeDetImpostoPISPISOutr
                                {
                                    CST = SefazRS_Enviar.TNFeInfNFeDetImpostoPISPISOutrCST.Item99, //Outras operações
                                    ItemsElementName = new SefazRS_Enviar.ItemsChoiceType1[]
                                    {
                                        SefazRS_Enviar.ItemsChoiceType1.vBC, //BASE CALCULO
                                        SefazRS_Enviar.ItemsChoiceType1.pPIS, //ALIQUOTA
                                    },
                                    Items = new String[]
                                    {   
                                        "0.00", //BASE CALCULO
                                        "0.0000", //ALIQUOTA
                                    },
                                    vPIS = "0.00"
                                },
                            },
                            COFINS = new SefazRS_Enviar.TNFeInfNFeDetImpostoCOFINS
                            {
                                Item = new SefazRS_Enviar.TNFeInfNFeDetImpostoCOFINSCOFINSOutr
                                {
                                    CST = SefazRS_Enviar.TNFeInfNFeDetImpostoCOFINSCOFINSOutrCST.Item99, //Outras operações
                                    ItemsElementName = new SefazRS_Enviar.ItemsChoiceType3[]
                                    {
                                        SefazRS_Enviar.ItemsChoiceType3.vBC, //BASE CALCULO
                                        SefazRS_Enviar.ItemsChoiceType3.pCOFINS, //ALIQUOTA
                                    },
                                    Items = new String[]
                                    {   
                                        "0.00", //BASE CALCULO
                                        "0.0000", //ALIQUOTA
                                    },
                                    vCOFINS = "0.00"
                                },
                            }
                        },
                    };
                }


                //-------------------------------------------------
                //Preenchimento do valor total das NF-E
                infNFe.total = new SefazRS_Enviar.TNFeInfNFeTotal
                {
                    //É obrigatorio esse grupo que é de calculos
                    ICMSTot = new SefazRS_Enviar.TNFeInfNFeTotalICMSTot
                    {
                        vBC = "0.00",
                        vICMS = "0.00",
                        vICMSDeson = "0.00",
                        vFCPUFDest = "0.00",
                        vICMSUFDest = "0.00",
                        vICMSUFRemet = "0.00",
                        vFCP = "0.00",
                        vBCST = "0.00",
                        vST = "0.00",
                        vFCPST = "0.00",
                        vFCPSTRet = "0.00",
                        vProd = "0.00",
                        vFrete = "0.00",
                        vSeg = "0.00",
                        vDesc = "0.00",
                        vII = "0.00",
                        vIPI = "0.00",
                        vIPIDevol = "0.00",
                        vPIS = "0.00",
                        vCOFINS = "0.00",
                        vOutro = "0.00",
                        vNF = drEmpresa["valor"].ToString().Replace(',', '.'),
                        vTotTrib = "0.00",
                    },
                    //Este grupo que vai totalizar a nota
                    //Envia o total de serviços (o valor TOTAL) e a competência. Não envia valor pis etc aqui pq este valor não é o liquido
                    ISSQNtot = new SefazRS_Enviar.TNFeInfNFeTotalISSQNtot
                    {
                        vServ = drEmpresa["valor"].ToString().Replace(',', '.'),
                        dCompet = DateTime.Now.ToString("yyyy-MM-dd"),
                    }
                };

                //-------------------------------------------------
                infNFe.transp = new SefazRS_Enviar.TNFeInfNFeTransp { modFrete = SefazRS_Enviar.TNFeInfNFeTranspModFrete.Item3 };

                // A single payment entry covers the whole note. Its amount is the row valor with
                // the comma replaced by a dot, the same text used for vNF and vServ.
                SefazRS_Enviar.TNFeInfNFePagDetPag[] docPag;
                docPag = new SefazRS_Enviar.TNFeInfNFePagDetPag[1];
                docPag[0] = new SefazRS_Enviar.TNFeInfNFePagDetPag();
                docPag[0].tPag = "99";
                docPag[0].vPag = drEmpresa["valor"].ToString().Replace(',', '.');
                docPag[0].xPag = "Outros"; //Tipo de Pagamento
                infNFe.pag = new SefazRS_Enviar.TNFeInfNFePag { detPag = docPag };


                //Gravar nota como processada
                if (string.IsNullOrWhiteSpace(_RpsProcessadas))
                {
                    // _RpsProcessadas grows as a comma-separated list of note numbers in row
                    // order. Starting empty, numbers 10 and 11 give "10,11".
                    _RpsProcessadas = drEmpresa["numero"].ToString();
                }
                else
                {
                    _RpsProcessadas = _RpsProcessadas + "," + drEmpresa["numero"].ToString();
                }


            }//fim do FOR notas



            //-------------------------------------------------
            //Transforma classe para XML
            String saida1 = FuncoesXml.ClasseParaXmlString<SefazRS_Enviar.TEnviNFe>(RPSs);

            // The serialized text is parsed into _Xml so that attributes can be edited as DOM
            // nodes.
            _Xml = new XmlDocument();
            _Xml.LoadXml(saida1);

            // Removing these two declarations from the root leaves only the namespace declaration
            // the code adds next.
            _Xml.DocumentElement.RemoveAttribute("xmlns:xsi");
            _Xml.DocumentElement.RemoveAttribute("xmlns:xsd");
            
            // Only the first element named NFe receives the attribute.
            XmlNode infNFeValidacao = _Xml.GetElementsByTagName("NFe")[0];
            // Adding xmlns as a plain attribute does not change the DOM namespace of nodes that
            // already exist. The reload below re-parses the text, and only then do NFe and its
            // unprefixed descendants without their own declaration take that namespace.
            infNFeValidacao.Attributes.Append(infNFeValidacao.OwnerDocument.CreateAttribute("xmlns"));
            infNFeValidacao.Attributes["xmlns"].Value = "http://www.portalfiscal.inf.br/nfe";

            // Remover acentuação e cedilha
            saida1 = NFSeHelper.RemoverAcentos(_Xml.InnerXml);
            // RemoverAcentos runs over the whole XML text, markup included. The result is reloaded
            // before Assinar is called with infNFe, so Assinar receives the accent-free document.
            _Xml.LoadXml(saida1);
            Assinar(_Xml, "infNFe", true, false);



            //-------------------------------------------------
            
            #region Salvar o arquivo em disco (teste)
            var endDir = System.IO.Path.GetTempPath();
            // A copy is written to a teste_nfe folder under the user temp path, and the folder is
            // created on first use.
            endDir += "teste_nfe";
            if (!System.IO.Directory.Exists(endDir))
                System.IO.Directory.CreateDirectory(endDir);

            FuncoesXml.SalvarStringXmlParaArquivoXml(_Xml.InnerXml, endDir + @"\testSefazRS.xml");
            #endregion

            // The sender receives the same _Xml instance that was just saved to disk.
            return EnviarXml_SefazRS(_Xml);
            #endregion

        }
        catch (Exception ex)
        {
            // Callers get a plain Exception carrying only the message. The original exception type
            // and stack trace are not kept.
            throw new Exception(ex.Message);
        }
    }
    #endregion

    /// <summary>
    /// Maps a two-letter state code to the TUf enum. Blank or whitespace input gives EX, each
    /// listed code gives its own member, and anything else falls to DF. Because the switch is
    /// case-sensitive, lowercase "sp" also ends in DF.
    /// </summary>
    protected SefazRS_Enviar.TUf RetornaEstadoTomador_Sefaz(string UF)
    {
        // The initial DF is overwritten on every path through the switch, so it only sets the type
        // of the variable.
        SefazRS_Enviar.TUf newUF = SefazRS_Enviar.TUf.DF;

        if (string.IsNullOrWhiteSpace(UF))
        {
            return SefazRS_Enviar.TUf.EX;
        }

        switch (UF)
        {
            case "SP":
                newUF = SefazRS_Enviar.TUf.SP;
                break;
            case "RJ":
                newUF = SefazRS_Enviar.TUf.RJ;
                break;
            case "AC":
                newUF = SefazRS_Enviar.TUf.AC;
                break;
            case "AL":
                newUF = SefazRS_Enviar.TUf.AL;
                break;
            case "AM":
                newUF = SefazRS_Enviar.TUf.AM;
                break;
            case "AP":
                newUF = SefazRS_Enviar.TUf.AP;
                break;
            case "BA":
                newUF = SefazRS_Enviar.TUf.BA;
                break;
            case "CE":
                newUF = SefazRS_Enviar.TUf.CE;
                break;
            case "DF":
                newUF = SefazRS_Enviar.TUf.DF;
                break;
            case "ES":
                newUF = SefazRS_Enviar.TUf.ES;
                break;
            case "GO":
                newUF = SefazRS_Enviar.TUf.GO;
                break;
            case "MA":
                newUF = SefazRS_Enviar.TUf.MA;
                break;
            case "MG":
                newUF = SefazRS_Enviar.TUf.MG;
                break;
            case "MS":
                newUF = SefazRS_Enviar.TUf.MS;
                break;
            case "MT":
                newUF = SefazRS_Enviar.TUf.MT;
                break;
            case "PA":
                newUF = SefazRS_Enviar.TUf.PA;
                break;
            case "PB":
                newUF = SefazRS_Enviar.TUf.PB;
                break;
            case "PE":
                newUF = SefazRS_Enviar.TUf.PE;
                break;
            case "PI":
                newUF = SefazRS_Enviar.TUf.PI;
                break;
            case "PR":
                newUF = SefazRS_Enviar.TUf.PR;
                break;
            case "RN":
                newUF = SefazRS_Enviar.TUf.RN;
                break;
            case "RO":
                newUF = SefazRS_Enviar.TUf.RO;
                break;
            case "RR":
                newUF = SefazRS_Enviar.TUf.RR;
                break;
            case "RS":
                newUF = SefazRS_Enviar.TUf.RS;
                break;
            case "SC":
                newUF = SefazRS_Enviar.TUf.SC;
                break;
            case "SE":
                newUF = SefazRS_Enviar.TUf.SE;
                break;
            case "TO":
                newUF = SefazRS_Enviar.TUf.TO;
                break;

            default:
                newUF = SefazRS_Enviar.TUf.DF;
                break;
        }

        return newUF;

    }

    /// <summary>
    /// Cleans the code with NFSeHelper.SoNumeros(value, 4) and returns the enum member whose name
    /// is "Item" followed by that text. The comparison is exact, so leading zeros must match the
    /// member name. When nothing matches, Item1719 is returned instead of an exception being
    /// thrown.
    /// </summary>
    protected SefazRS_Enviar.TCListServ RetornaCodServico(string value)
    {

        value = NFSeHelper.SoNumeros(value, 4);

        // Enum.GetValues is scanned in a linear pass. Each value's ToString gives the member name,
        // and that name is compared as a string.
        Array TpCRT = Enum.GetValues(typeof(SefazRS_Enviar.TCListServ));
        foreach (var tpTMP in TpCRT)
        {
            if (tpTMP.ToString() == "Item" + value)
            {
                return (SefazRS_Enviar.TCListServ)tpTMP;
            }
        }

        return SefazRS_Enviar.TCListServ.Item1719;
    }

    /// <summary>
    /// Builds the DSF lote request from _Ds. Header totals and dates come from table 3 row 0,
    /// header identity and city come from table 0 row 0, each row of table 0 becomes one RPS, and
    /// items come from table 1. Resets _Dsf_Valores, sets _Lote and _Xml, appends to
    /// _RpsProcessadas, and returns EnviarXml_BelemPA's result for the processed XML text.
    /// </summary>
    protected string Gerar_Dsf()
    {
        // Variável para controlar o XML no final
        Dsf.ReqEnvioLoteRPS ReqEnvioLoteRPS = null;
        DataRow drEmpresa = null;

        try
        {
            // _Dsf_Valores is recreated on each call. For every RPS it stores the number,
            // valor_menos_deducoes and valor_deducoes, and StringAssintura_DSF later looks those
            // values up by RPS number, so this table must be filled before that method runs.
            _Dsf_Valores = new DataTable();
            _Dsf_Valores.Columns.Add("rps", Type.GetType("System.Int64"));
            _Dsf_Valores.Columns.Add("valor", Type.GetType("System.Decimal"));
            _Dsf_Valores.Columns.Add("valor_deducoes", Type.GetType("System.Decimal"));


            #region verificar inscrição NFSe
            // As in Gerar_Sefaz_RS, only row 0's municipal inscription is checked.
            if (_Ds.Tables[0].Rows[0]["empresa_ccm"].ToString().Trim() == "")
            {
                throw new Exception("inscrição municipal não encontrada");
            }
            #endregion

            #region Montar o Xml do NFSe
            ReqEnvioLoteRPS = new Dsf.ReqEnvioLoteRPS();
            Int32 QtdeNotasTomados = _Ds.Tables[0].Rows.Count;
            _Lote = Convert.ToInt32(_Ds.Tables[0].Rows[0]["lote"].ToString());


            Dsf.ReqEnvioLoteRPSCabecalho Cabecalho = new Dsf.ReqEnvioLoteRPSCabecalho();

            ReqEnvioLoteRPS.Cabecalho = Cabecalho;
            // Convert.ToUInt32 throws on blank or negative codes. The same cod_dimob_prestador
            // also feeds MunicipioPrestacao on each RPS.
            Cabecalho.CodCidade = Convert.ToUInt32(_Ds.Tables[0].Rows[0]["cod_dimob_prestador"].ToString());
            Cabecalho.CPFCNPJRemetente = _Ds.Tables[0].Rows[0]["empresa_cnpj"].ToString().PadLeft(14, '0');
            Cabecalho.RazaoSocialRemetente = _Ds.Tables[0].Rows[0]["razao_social"].ToString();
            Cabecalho.transacao = true;
            // Dates and totals come from table 3 as text and are parsed with the current culture,
            // so the stored text must fit that culture. QtdRPS is the row count of table 0, not a
            // value taken from table 3.
            Cabecalho.dtInicio = Convert.ToDateTime(_Ds.Tables[3].Rows[0]["data_ini"].ToString());
            Cabecalho.dtFim = Convert.ToDateTime(_Ds.Tables[3].Rows[0]["data_fin"].ToString());
            Cabecalho.QtdRPS = QtdeNotasTomados.ToString();
            Cabecalho.ValorTotalServicos = Convert.ToDecimal(_Ds.Tables[3].Rows[0]["valor"].ToString());
            Cabecalho.ValorTotalDeducoes = Convert.ToDecimal(_Ds.Tables[3].Rows[0]["valor_deducoes"].ToString());
            Cabecalho.Versao = 1;
            Cabecalho.MetodoEnvio = Dsf.tpMetodoEnvio.WS;

            Dsf.tpLote lote = new Dsf.tpLote();
            ReqEnvioLoteRPS.Lote = lote;
            // The lote Id is "lote" followed by the number, so lote 42 gives "lote42". Each RPS Id
            // is likewise "rps" followed by its note number.
            lote.Id = "lote" + _Lote.ToString();
            Dsf.tpRPS[] RPSs = new Dsf.tpRPS[QtdeNotasTomados];
            lote.RPS = RPSs;

            #region for notas
            for (int i = 0; i < QtdeNotasTomados; i++)
            {
                Dsf.tpRPS rps = new Dsf.tpRPS();
                RPSs[i] = rps;
                drEmpresa = _Ds.Tables[0].Rows[i];
                rps.Id = "rps" + drEmpresa["numero"].ToString();
                rps.NumeroRPS = Convert.ToInt64(drEmpresa["numero"].ToString());

                if (string.IsNullOrWhiteSpace(_RpsProcessadas))
                {
                    _RpsProcessadas = rps.NumeroRPS.ToString();
                }
                else
                {
                    _RpsProcessadas = _RpsProcessadas + "," + rps.NumeroRPS.ToString();
                }


                // Padding to 7 before Convert.ToInt64 does not change the numeric value, so the
                // zeros are gone once stored as a number. StringAssintura_DSF pads the serialized
                // text again later.
                rps.InscricaoMunicipalPrestador = Convert.ToInt64(drEmpresa["empresa_ccm"].ToString().PadLeft(7, '0'));
                rps.RazaoSocialPrestador = drEmpresa["razao_social"].ToString();
                rps.TipoRPS = Dsf.tpTipoRPS.RPS;
                rps.SerieRPS = Dsf.tpSerieRPS.NF;
                rps.DataEmissaoRPS = Convert.ToDateTime(drEmpresa["data"].ToString());

                // Only the exact text "C" marks the RPS as cancelled. Any other value, blank
                // included, gives N.
                if (drEmpresa["cancelado"].ToString() == "C")//cancelado
                {
                    rps.SituacaoRPS = Dsf.tpSituacaoRPS.C;
                }
                else //senao N
                {
                    rps.SituacaoRPS = Dsf.tpSituacaoRPS.N;
                }

                rps.SeriePrestacao = 99;

                //Tomador do Serviço
                if (drEmpresa["outromunicipio"].ToString() == "1")
                {
                    // The taker's municipal inscription is assigned only when outromunicipio is
                    // "1". In that case a blank inscr_ccm gives an empty string, and any other
                    // value is padded to 7, so "1234" becomes "0001234". Otherwise the property is
                    // not assigned.
                    rps.InscricaoMunicipalTomador = !string.IsNullOrWhiteSpace(drEmpresa["inscr_ccm"].ToString().Trim()) ? drEmpresa["inscr_ccm"].ToString().Trim().PadLeft(7, '0') : "";
                }
                // CPF and CNPJ are both padded to 14 digits here, unlike the Sefaz path, which
                // pads a CPF to 11.
                rps.CPFCNPJTomador = drEmpresa["cnpj_cpf"].ToString().PadLeft(14, '0');
                // Free-text taker fields pass through RetiraCaracteresEspeciais before being
                // stored.
                rps.RazaoSocialTomador = NFSeHelper.RetiraCaracteresEspeciais(drEmpresa["tomador"].ToString());
                rps.TipoLogradouroTomador = drEmpresa["logradouro"].ToString().Trim();
                rps.LogradouroTomador = NFSeHelper.RetiraCaracteresEspeciais(drEmpresa["endereco"].ToString().Trim());
                rps.NumeroEnderecoTomador = drEmpresa["nro_end"].ToString().Trim();
                if (drEmpresa["complemento"].ToString().Trim() != "")
                {
                    rps.ComplementoEnderecoTomador = NFSeHelper.RetiraCaracteresEspeciais(drEmpresa["complemento"].ToString().Trim());
                }
                rps.TipoBairroTomador = "Bairro";
                rps.BairroTomador = NFSeHelper.RetiraCaracteresEspeciais(drEmpresa["bairro"].ToString().Trim());
                // cod_dimob_tomador must parse as an unsigned integer, so a blank value throws.
                rps.CidadeTomador = Convert.ToUInt32(drEmpresa["cod_dimob_tomador"].ToString());
                rps.CidadeTomadorDescricao = NFSeHelper.RetiraCaracteresEspeciais(drEmpresa["cidade"].ToString().Trim());
                // A stored CEP of "0" leaves CEPTomador unassigned. Any other text must parse as
                // an Int32, so a CEP containing a dash throws.
                if (drEmpresa["cep"].ToString().Trim() != "0")
                {
                    rps.CEPTomador = Convert.ToInt32(drEmpresa["cep"].ToString().Trim());
                }

                rps.EmailTomador = NFSeHelper.RetiraCaracteresEspeciais(drEmpresa["email"].ToString().Trim());

                if (drEmpresa["cod_ativ_eco"].ToString().Trim() != "")
                {
                    //CodigoAtividade -	Código de Atividade do RPS (nnnn=codigo de atividade). Obs: Campo opcional.
                    rps.CodigoAtividade = Convert.ToInt32(NFSeHelper.SoNumeros(drEmpresa["cod_ativ_eco"].ToString().Trim(), 9));
                }

                // Zero is detected by its text in either decimal notation. Other spellings of
                // zero, such as "0", go through Convert.ToDecimal and still produce 0.
                if (drEmpresa["perc_iss"].ToString() != "0.00" && drEmpresa["perc_iss"].ToString() != "0,00")
                {
                    //Aliquota serviço -	Alíquota do ISS
                    rps.AliquotaAtividade = Convert.ToDecimal(drEmpresa["perc_iss"].ToString());
                }
                else
                {
                    rps.AliquotaAtividade = Convert.ToDecimal("0.00");
                }
                //MunicipioPrestacao - Código do Municípío onde foi prestado o serviço.
                rps.MunicipioPrestacao = Convert.ToUInt32(drEmpresa["cod_dimob_prestador"].ToString());
                rps.MunicipioPrestacaoDescricao = drEmpresa["empresa_cidade"].ToString().Trim();

                //Operacao (tpOperacao)	
                rps.Operacao = Dsf.tpOperacao.A;

                //TipoRecolhimento (tpTipoRecolhimento)	R=Retido na fonte
                if (drEmpresa["tem_iss_retido"].ToString() == "1")
                {
                    // Only tem_iss_retido "1" gives R. Every other value gives A, which
                    // StringAssintura_DSF later writes as N in the signature string.
                    rps.TipoRecolhimento = Dsf.tpTipoRecolhimento.R;
                }
                else
                {
                    rps.TipoRecolhimento = Dsf.tpTipoRecolhimento.A;
                }

                //Tributacao (tpTributacao)	M = ME ou EPP                   
                if (drEmpresa["simples"].ToString() == "1")
                {
                    // With simples "1", only tipo_opt "2" assigns M, and other tipo_opt values
                    // leave Tributacao unassigned here. Any simples value other than "1" assigns
                    // T.
                    if (drEmpresa["tipo_opt"].ToString() == "2")
                    {
                        rps.Tributacao = Dsf.tpTributacao.M;
                    }
                }
                else
                {
                    rps.Tributacao = Dsf.tpTributacao.T;
                }

                //ValorPIS (tpValor)	Valor do Pis	
                rps.ValorPIS = Convert.ToDecimal(drEmpresa["pis_retido"].ToString());

                //ValorCOFINS (tpValor)	Valor do Cofins.	
                rps.ValorCOFINS = Convert.ToDecimal(drEmpresa["cofins_retido"].ToString());

                //ValorINSS (tpValor)	Valor do INSS.	
                rps.ValorINSS = Convert.ToDecimal(drEmpresa["inss_retido"].ToString());

                //ValorIR (tpValor)	Valor do IR.	
                rps.ValorIR = Convert.ToDecimal(drEmpresa["ir_retido"].ToString());

                //ValorCSLL (tpValor)	Valor do CSLL.	
                rps.ValorCSLL = Convert.ToDecimal(drEmpresa["csll_retido"].ToString());

                //AliquotaPIS (tpValor)	Alíquota de Pis
                rps.AliquotaPIS = Convert.ToDecimal(drEmpresa["aliquota_pis"].ToString());

                //AliquotaCOFINS (tpValor)	Alíquota de COFINS

                rps.AliquotaCOFINS = Convert.ToDecimal(drEmpresa["aliquota_cofins"].ToString());

                //AliquotaINSS (tpValor)	Alíquota de INSS

                rps.AliquotaINSS = Convert.ToDecimal(drEmpresa["aliquota_Inss"].ToString());

                //AliquotaIR (tpValor)	Alíquota de IR

                rps.AliquotaIR = Convert.ToDecimal(drEmpresa["aliquota_Ir"].ToString());

                //AliquotaCSLL (tpValor)	Alíquota de CSLL
                rps.AliquotaCSLL = Convert.ToDecimal(drEmpresa["aliquota_Csll"].ToString());

                //DescricaoRPS	Discriminação dos Serviços
                rps.DescricaoRPS = drEmpresa["descricao_servico"].ToString().Trim();

                //DDDPrestador	Código de Discagem. Telefone prestador. Obs: Campo opcional, enviado em branco.
                rps.DDDPrestador = "";

                //TelefonePrestador	Telefone do Prestador do Serviço. Obs: Campo opcional, enviado em branco.
                rps.TelefonePrestador = "";

                //DDDTomador	Código de Discagem do Tomador. Obs: Campo opcional, enviado em branco.
                rps.DDDTomador = "";

                //TelefoneTomador	Telefone do Tomador. Obs: Campo opcional, enviado em branco.
                rps.TelefoneTomador = "";

                // MotCancelamento is filled from observacao on every RPS, whether or not
                // SituacaoRPS is C.
                rps.MotCancelamento = drEmpresa["observacao"].ToString().Trim();

                //CPFCNPJIntermediario	CPF/CNPJ do intermediário da nota Fiscal.
                rps.CPFCNPJIntermediario = "";

                //salvar para ser usado no outro select
                _Dsf_Valores.Rows.Add(Convert.ToInt64(drEmpresa["numero"].ToString()), Convert.ToDecimal(drEmpresa["valor_menos_deducoes"].ToString()), Convert.ToDecimal(drEmpresa["valor_deducoes"].ToString()));

                #region Itens da nota Itens do XML de RPS
                // Itemns is sized from qtde_itens, while the loop below walks every matching row
                // of table 1. More matching rows than qtde_itens makes Itemns[x] throw, and fewer
                // leaves trailing null slots.
                Int32 QtdeItens = Convert.ToInt32(drEmpresa["qtde_itens"].ToString());
                Dsf.tpItens[] Itemns = new Dsf.tpItens[QtdeItens];
                rps.Itens = Itemns;
                #region Tratamento para o Itens de Deduções

                // With zero items no query runs, the item array stays empty and Deducoes is not
                // assigned. When items exist, Deducoes gets a one-element array whose element is
                // null.
                if (QtdeItens != 0)
                {
                    // The filter is built the same way as in Gerar_Sefaz_RS, with nro_fiscal
                    // concatenated without quotes.
                    DataRow[] drItens = _Ds.Tables[1].Select("nro_fiscal = " + drEmpresa["nro_fiscal"]);//pegar os itens da nota que está sendo processada
                    Int32 x = 0;
                    foreach (DataRow drTmp in drItens)
                    {
                        Dsf.tpItens Itemn = new Dsf.tpItens();
                        Itemns[x] = Itemn;

                        //DiscriminacaoServico - Descrição do Serviço.	Obrigatorio,
                        Itemn.DiscriminacaoServico = drTmp["descricao"].ToString();

                        //Quantidade - Quantidade de serviços.	Obrigatorio,
                        Itemn.Quantidade = 1;

                        //ValorUnitario -	Valor Unitário	Obrigatorio,
                        Itemn.ValorUnitario = Convert.ToDecimal(drTmp["valor"].ToString());

                        //ValorTotal -	Valor Total Bruto (Quantidade * Valor Unitário - Deduções).	Obrigatorio,	
                        Itemn.ValorTotal = Convert.ToDecimal(drTmp["valor"].ToString());

                        // Every item is marked taxable. Under the XmlSerializer Specified pattern,
                        // TributavelSpecified has to be true for Tributavel to be written.
                        Itemn.Tributavel = Dsf.tpItemTributavel.S;
                        Itemn.TributavelSpecified = true;
                        x++;
                    }

                    //tem que preencher sempre.
                    rps.Deducoes = new Dsf.tpDeducoes[1];
                }

                #endregion

                #endregion

                // Assinatura starts empty here. StringAssintura_DSF later replaces the serialized
                // node's content with the hash text.
                rps.Assinatura = new byte[0];
            }
            #endregion for notas

            // The request is serialized through a StreamWriter into a MemoryStream, which is then
            // rewound and parsed into _Xml.
            System.Xml.Serialization.XmlSerializer x1 = new System.Xml.Serialization.XmlSerializer(typeof(Dsf.ReqEnvioLoteRPS));


            MemoryStream memStr = new MemoryStream();

            System.IO.TextWriter w1 = new StreamWriter(memStr);
            x1.Serialize(w1, ReqEnvioLoteRPS);
            // Rewinding is needed because Load reads from the current position, which is at the
            // end after writing.
            memStr.Position = 0;
            _Xml = new XmlDocument();
            _Xml.Load(memStr);
            // StringAssintura_DSF edits the RPS nodes of the _Xml field itself and returns its
            // argument. Passing _Xml makes both the same document, so the returned value carries
            // the edits.
            _Xml = StringAssintura_DSF(_Xml);
            // Setting Prefix on the root writes it with ns1, and the element keeps its namespace
            // URI.
            _Xml.DocumentElement.Prefix = "ns1";

            // A schemaLocation attribute in the XMLSchema-instance namespace is added to the root
            // after the hashes are written.
            XmlAttribute preferences = _Xml.CreateAttribute("xsi", "schemaLocation", "http://www.w3.org/2001/XMLSchema-instance");
            preferences.Value = "http://localhost:8080/WsNFe2/lote http://localhost:8080/WsNFe2/xsd/ReqEnvioLoteRPS.xsd";
            _Xml.DocumentElement.SetAttributeNode(preferences);


            // The writer, and with it the stream, is closed only after the document has been
            // loaded from it.
            w1.Close();

            // RetiraCaracteresEspeciais runs over the whole XML text, markup included. The result
            // replaces _Xml's content before Assinar is called with Lote.
            var saida1 = NFSeHelper.RetiraCaracteresEspeciais(_Xml.InnerXml.ToString());

            _Xml.LoadXml(saida1);

            Assinar(_Xml, "Lote", true, false);

            #region Salvar o arquivo em disco (teste)
            var endDir = System.IO.Path.GetTempPath();
            endDir += "teste_nfe";
            if (!System.IO.Directory.Exists(endDir))
                System.IO.Directory.CreateDirectory(endDir);

            // The copy goes to the same temp folder as the Sefaz path under its own file name, and
            // it is saved before sending.
            _Xml.Save(endDir + @"\XmlEnvio_BelemPA.xml");
            #endregion Salvar o arquivo em disco

            // The sender receives text, not the XmlDocument, after a second
            // RetiraCaracteresEspeciais pass.
            return EnviarXml_BelemPA(NFSeHelper.RetiraCaracteresEspeciais(_Xml.InnerXml.ToString()));

            #endregion
        }
        catch (Exception ex)
        {
            // As in Gerar_Sefaz_RS, only the message of the original exception reaches the caller.
            throw new Exception(ex.Message);
        }
    }


    /// <summary>
    /// For each RPS node, pads InscricaoMunicipalPrestador in place and concatenates fixed-width
    /// fields with that RPS's values from _Dsf_Valores into one string. That string goes to
    /// CriarHashSHA1, and the result is stored as the Assinatura text. Nodes are read from the _Xml
    /// field, not from oXml, so the caller must pass _Xml for the returned document to hold the
    /// changes.
    /// </summary>
    protected XmlDocument StringAssintura_DSF(XmlDocument oXml)
    {
        try
        {
            XmlNodeList list = _Xml.SelectNodes("//RPS");

            foreach (XmlNode RPS in list)
            {
                string ass = string.Empty;
                string InscricaoMunicipalPrestador = string.Empty;
                string SerieRPS = string.Empty;
                string NumeroRPS = string.Empty;
                string DataEmissaoRPS = string.Empty;
                string Tributacao = string.Empty;
                string SituacaoRPS = string.Empty;
                string TipoRecolhimento = string.Empty;
                string CodigoAtividade = string.Empty;
                string CPFCNPJTomador = string.Empty;



                // The node text is padded to 7 in the document, but the local variable keeps the
                // unpadded text, which is padded to 11 below. For example, "12345" becomes
                // "0012345" in the node and "00000012345" in the string.
                XmlNode ass2 = RPS.SelectSingleNode("InscricaoMunicipalPrestador");
                InscricaoMunicipalPrestador = ass2.InnerXml;
                ass2.InnerXml = InscricaoMunicipalPrestador.PadLeft(7, '0');
                ass2.InnerText = InscricaoMunicipalPrestador.PadLeft(7, '0');

                SerieRPS = RPS.SelectSingleNode("SerieRPS").InnerXml;
                NumeroRPS = RPS.SelectSingleNode("NumeroRPS").InnerXml;
                // DataEmissaoRPS is parsed from its serialized text and reformatted as yyyyMMdd,
                // which gives 8 characters.
                DataEmissaoRPS = Convert.ToDateTime(RPS.SelectSingleNode("DataEmissaoRPS").InnerXml).ToString("yyyyMMdd");
                Tributacao = RPS.SelectSingleNode("Tributacao").InnerXml;
                SituacaoRPS = RPS.SelectSingleNode("SituacaoRPS").InnerXml;
                TipoRecolhimento = RPS.SelectSingleNode("TipoRecolhimento").InnerXml;
                CodigoAtividade = RPS.SelectSingleNode("CodigoAtividade").InnerXml;
                CPFCNPJTomador = RPS.SelectSingleNode("CPFCNPJTomador").InnerXml;

                // The values come from the _Dsf_Valores row added in Gerar_Dsf, whose valor column
                // holds valor_menos_deducoes. An RPS number with no row makes dr_vlrs[0] throw,
                // which is reported under the hash error prefix.
                DataRow[] dr_vlrs = _Dsf_Valores.Select("rps=" + NumeroRPS);
                string vlr = dr_vlrs[0]["valor"].ToString();
                string vlrded = dr_vlrs[0]["valor_deducoes"].ToString();


                // Field widths are 11 + 5 + 12 + 8 + 2 + 1 + 1 + 15 + 15 + 10 + 14, for 94
                // characters, as long as no value is longer than its width, since PadLeft and
                // PadRight never shorten. For example, serie "NF" becomes "NF   " and number 57
                // becomes "000000000057".
                ass = InscricaoMunicipalPrestador.PadLeft(11, '0');
                ass += SerieRPS.Trim().PadRight(5, ' ');
                ass += NumeroRPS.PadLeft(12, '0');
                ass += DataEmissaoRPS;
                ass += Tributacao.Trim().PadRight(2, ' ');
                ass += SituacaoRPS.Trim();
                // Only A maps to N. R, or any other value, maps to S.
                if (TipoRecolhimento == "A")
                {
                    ass += "N";
                }
                else
                {
                    ass += "S";
                }
                // The net value is formatted with the current culture and both separators are then
                // removed, so the digits include the cents. For example, a stored net valor of
                // 1300.00 (1500.00 minus deducoes 200.00) becomes "130000" and is padded to
                // "000000000130000". The deduction value below is stripped the same way from its
                // stored text.
                ass += Convert.ToDecimal(vlr).ToString().Replace(",", "").Replace(".", "").Trim().PadLeft(15, '0');
                ass += vlrded.Replace(",", "").Replace(".", "").Trim().PadLeft(15, '0');
                // The activity code is padded to 10 and the taker's CPF or CNPJ to 14, which
                // completes the layout.
                ass += CodigoAtividade.Trim().PadLeft(10, '0');
                ass += CPFCNPJTomador.PadLeft(14, '0');


                // The composed string is passed to CriarHashSHA1, and its return value replaces
                // the empty byte array set in Gerar_Dsf as the Assinatura content.
                ass = new NFSe.AssinarXML().CriarHashSHA1(ass);

                XmlNode NodeAssinatura = RPS.SelectSingleNode("Assinatura");
                NodeAssinatura.InnerXml = ass;
                NodeAssinatura.InnerText = ass;
            }

            return oXml;
        }
        catch (Exception Ex)
        {
            // Any failure in the loop is rethrown as a plain Exception with the hash-error prefix.
            // That includes a missing node, whose InnerXml access throws, an unparsable date, or a
            // missing value row.
            throw new Exception("Erro ao gerar o código hash: " + Ex.Message);
        }
    }

}
