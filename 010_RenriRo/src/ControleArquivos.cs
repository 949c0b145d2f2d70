/*
 * Decides where the Reinf XML files are kept and moves them to and from that storage. The
 * constructor reads two parameter tables: one with shared connection credentials for system code
 * 50, and one with the Reinf storage choice and location for Global.CodSistema. It then hands
 * every value to ConfigurarArmazenamento. RetornarArquivo and GravarArquivo both build the same
 * relative path through CaminhoArquivo, so a file written with a given set of keys is read back
 * with those same keys. VerificarAcesso lets callers test the configured destination before they
 * use it.
 */
namespace RenriRo
{
    using System;
    using System.Data;
    using System.IO;
    using System.Text;
    using System.Xml;

    public class ControleArquivos: ControleArmazenamento
    {
        /// <summary>
        /// Storage type the constructor read from RE_FORM_ARMAZENAMENTO. It drives which fields are
        /// filled and whether paths get the disk base folder.
        /// </summary>
        public TipoArmazenamento? Armazenamento => _tpArmazenamento;

        /// <summary>
        /// RE_FORM_ARMAZENAMENTO 1: os arquivos vão ao web service do sistema (wsReinf.asmx), que os grava.
        /// </summary>
        public const TipoArmazenamento WebService = (TipoArmazenamento)1;

        /// <summary>
        /// Construtor - Busca os parâmetros no banco de dados e configura armazenamento padrão
        /// </summary>
        public ControleArquivos()
        {
            // Two lookups are made. The first, with code 50, gets the connection credentials. The
            // second, with the Reinf system code, gets the storage kind and its bucket, container
            // or folder.
            var paramSistema = new ParamSistema(Global.StringConexao);

            var tabParamFramework = paramSistema.ListarParametrosValorDT(
                0,
                "'ENDERECO_FTP_DOCTOS'," +
                "'PORTA_FTP_DOCTOS'," +
                "'USUARIO_FTP_DOCTOS'," +
                "'SENHA_FTP_DOCTOS'," +
                "'CONTA_AZURE_DOCTOS'," +
                "'CHAVE_AZURE_DOCTOS'," +
                "'ACESSO_AMAZON_DOCTOS'," +
                "'SEGREDO_AMAZON_DOCTOS'," +
                "'JSON_GOOGLE_DOCTOS'," +
                "'ACCESSKEYID_ORACLE_DOCTOS'," +
                "'SECRETACCESSKEY_ORACLE_DOCTOS'," +
                "'NAMESPACE_ORACLE_DOCTOS'," +
                "'REGION_ORACLE_DOCTOS'",
                50
            );

            var tabParamReinf = paramSistema.ListarParametrosValorDT(
                0,
                "'RE_FORM_ARMAZENAMENTO'," +
                "'RE_CAMINHO_ARQUIVOS'," +
                "'RE_PATH_ENDERECO_FTP'," +
                "'RE_CONTAINER_AZURE'," +
                "'RE_BUCKET_AMAZON'," +
                "'RE_REGIAO_AMAZON'," +
                "'RE_BUCKET_GOOGLE'," +
                "'RE_BUCKET_ORACLE'",
                Global.CodSistema
            );

            // Fails fast when there is no Reinf parameter row or the storage type is blank.
            // Without this check, the Convert.ToInt32 below would run on missing data.
            if (tabParamReinf.Rows.Count == 0 || string.IsNullOrEmpty(tabParamReinf.Rows[0]["RE_FORM_ARMAZENAMENTO"] as string))
            {
                throw new Exception("Tipo de armazenamento não definido nos parâmetros do Reinf.");
            }

            DataRow rowReinf = tabParamReinf.Rows[0];
            _tpArmazenamento = (TipoArmazenamento)Convert.ToInt32(rowReinf["RE_FORM_ARMAZENAMENTO"]);

            #region Formação de armazenamento

            // Reads only the location value that belongs to the chosen storage type. Fields for
            // the other types keep their default values and are still passed to
            // ConfigurarArmazenamento.
            if (_tpArmazenamento == TipoArmazenamento.Disco)
            {
                _caminhoArquivosDisco = rowReinf["RE_CAMINHO_ARQUIVOS"] as string;
            }
            else if (_tpArmazenamento == TipoArmazenamento.Ftp)
            {
                _pathEnderecoFtp = rowReinf["RE_PATH_ENDERECO_FTP"] as string;
            }
            else if (_tpArmazenamento == TipoArmazenamento.Azure)
            {
                _containerAzure = rowReinf["RE_CONTAINER_AZURE"] as string;
            }
            else if (_tpArmazenamento == TipoArmazenamento.Amazon)
            {
                _bucketAmazon = rowReinf["RE_BUCKET_AMAZON"] as string;
                _regiaoAmazon = rowReinf["RE_REGIAO_AMAZON"] as string;
            }
            else if (_tpArmazenamento == TipoArmazenamento.Google)
            {
                _bucketGoogle = rowReinf["RE_BUCKET_GOOGLE"] as string;
            }
            else if (_tpArmazenamento == TipoArmazenamento.Oracle)
            {
                _bucketOracle = rowReinf["RE_BUCKET_ORACLE"] as string;
            }

            // Disk storage needs no credentials, so the framework row is read only for remote
            // types.
            if (_tpArmazenamento != TipoArmazenamento.Disco)
            {
                DataRow rowFW = tabParamFramework.Rows[0];
                if (_tpArmazenamento == TipoArmazenamento.Ftp)
                {
                    _enderecoFtp = rowFW["ENDERECO_FTP_DOCTOS"] as string;
                    _portaEnderecoFtp = Convert.ToInt32(rowFW["PORTA_FTP_DOCTOS"]);
                    _usuarioFtp = rowFW["USUARIO_FTP_DOCTOS"] as string;
                    _senhaFtp = rowFW["SENHA_FTP_DOCTOS"] as string;
                    // A blank stored password is kept as is. Only a non-blank value is passed to
                    // SolvaDex.CryptorEngine.Decrypt.
                    if (!string.IsNullOrWhiteSpace(_senhaFtp))
                    {
                        _senhaFtp = SolvaDex.CryptorEngine.Decrypt(_senhaFtp, true);
                    }
                }
                else if (_tpArmazenamento == TipoArmazenamento.Azure)
                {
                    _contaAzure = rowFW["CONTA_AZURE_DOCTOS"] as string;
                    _chaveAzure = rowFW["CHAVE_AZURE_DOCTOS"] as string;
                    if (!string.IsNullOrWhiteSpace(_chaveAzure))
                    {
                        // The Azure, Amazon, Google and Oracle secrets go through
                        // Cryptography.Decrypt instead. Each is decoded only when non-blank.
                        _chaveAzure = Cryptography.Decrypt(_chaveAzure);
                    }
                }
                else if (_tpArmazenamento == TipoArmazenamento.Amazon)
                {
                    _acessoAmazon = rowFW["ACESSO_AMAZON_DOCTOS"] as string;
                    _segredoAmazon = rowFW["SEGREDO_AMAZON_DOCTOS"] as string;
                    if (!string.IsNullOrWhiteSpace(_segredoAmazon))
                    {
                        _segredoAmazon = Cryptography.Decrypt(_segredoAmazon);
                    }
                }
                else if (_tpArmazenamento == TipoArmazenamento.Google)
                {
                    _jsonGoogle = rowFW["JSON_GOOGLE_DOCTOS"] as string;
                    if (!string.IsNullOrWhiteSpace(_jsonGoogle))
                    {
                        _jsonGoogle = Cryptography.Decrypt(_jsonGoogle);
                    }
                }
                else if (_tpArmazenamento == TipoArmazenamento.Oracle)
                {
                    _chaveAcessoOracle = rowFW["ACCESSKEYID_ORACLE_DOCTOS"] as string;
                    _segredoChaveAcessoOracle = rowFW["SECRETACCESSKEY_ORACLE_DOCTOS"] as string;
                    _namespaceOracle = rowFW["NAMESPACE_ORACLE_DOCTOS"] as string;
                    _regiaoOracle = rowFW["REGION_ORACLE_DOCTOS"] as string;
                    if (!string.IsNullOrWhiteSpace(_segredoChaveAcessoOracle))
                    {
                        _segredoChaveAcessoOracle = Cryptography.Decrypt(_segredoChaveAcessoOracle);
                    }
                }
            }

            // Every field is passed whatever the type, so the base class gets one fixed set of
            // arguments. Values for types other than the chosen one stay at their defaults.
            ConfigurarArmazenamento(_tpArmazenamento, _caminhoArquivosDisco,
                                    _enderecoFtp, _portaEnderecoFtp, _pathEnderecoFtp, _usuarioFtp, _senhaFtp,
                                    _contaAzure, _chaveAzure, _containerAzure,
                                    _acessoAmazon, _segredoAmazon, _bucketAmazon, _regiaoAmazon,
                                    _bucketGoogle, _jsonGoogle,
                                    _chaveAcessoOracle, _segredoChaveAcessoOracle, _namespaceOracle, _regiaoOracle, _bucketOracle);

            #endregion

        }

        /// <summary>
        /// Recupera um arquivo
        /// </summary>
        /// <param name="ambiente">1-Produção, 2-Testes</param>
        /// <param name="nroInscricao">Número de inscrição do empregador</param>
        /// <param name="ano">Ano de apuração</param>
        /// <param name="etapa">Etapa do processo</param>
        /// <param name="evento">Tipo de evento</param>
        /// <param name="operacao">I (inclusão), U (alteração), D (exclusão) ou E (envio consulta ao status do lote)</param>
        /// <param name="idEnvio">id do registro no lote</param>
        /// <returns>Arquivo XML Documento</returns>
        public XmlDocument RetornarArquivo(Int32 ambiente, String nroInscricao, Int32 ano, String etapa, String evento, Char operacao, String idEnvio)
        {
            try
            {
                // The 'R' flag makes CaminhoArquivo check, on disk storage, that the folder and
                // file already exist. A missing file therefore fails here, before any read is
                // tried.
                XmlDocument xArquivo = new XmlDocument();
                string caminhoArquivo = CaminhoArquivo('R', ambiente, nroInscricao, ano, etapa, evento, operacao, idEnvio);
                // GetArquivo takes the folder and the file name separately, so the full path is
                // split into the two.
                string nomeArquivo = Path.GetFileName(caminhoArquivo);
                caminhoArquivo = Path.GetDirectoryName(caminhoArquivo);

                using (Stream ms = new MemoryStream())
                {
                    GetArquivo(caminhoArquivo, nomeArquivo, ms);
                    // The document is filled from the stream that GetArquivo wrote into. Invalid
                    // XML throws from Load and is rethrown by the catch.
                    xArquivo.Load(ms);
                }
                return (xArquivo);
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Grava um arquivo
        /// </summary>
        /// <param name="ambiente">1-Produção, 2-Testes</param>
        /// <param name="nroInscricao">Número de inscrição do empregador</param>
        /// <param name="ano">Ano de apuração</param>
        /// <param name="etapa">Etapa do processo</param>
        /// <param name="evento">Tipo de evento</param>
        /// <param name="operacao">I (inclusão), U (alteração), D (exclusão) ou E (envio consulta ao status do lote)</param>
        /// <param name="idEnvio">id do registro no lote</param>
        /// <param name="arquivo">XmlNode a ser gravado no armazenamento configurado</param>
        public void GravarArquivo(Int32 ambiente, String nroInscricao, Int32 ano, String etapa, String evento, Char operacao, String idEnvio, XmlNode arquivo)
        {
            try
            {
                // The node's OuterXml is parsed into a new document, so even a node from a larger
                // document is saved as a standalone XML document.
                XmlDocument xDoc = new XmlDocument();
                xDoc.LoadXml(arquivo.OuterXml);

                //O XmlTextWriter se encarrega de formatar todos os caracteres acentuados do XML
                //Isso é necessário para que o eSocial possa assinar o XML convenientemente
                string caminhoArquivo = CaminhoArquivo('G', ambiente, nroInscricao, ano, etapa, evento, operacao, idEnvio);
                // The 'G' flag lets CaminhoArquivo create a missing disk folder before the file is
                // sent.
                string nomeArquivo = Path.GetFileName(caminhoArquivo);
                caminhoArquivo = Path.GetDirectoryName(caminhoArquivo);
                using (MemoryStream strmDoc = new MemoryStream())
                {
                    // Output is encoded as UTF-8 into memory, and the whole buffer is sent in one
                    // call. ToArray returns every byte written, whatever the stream position.
                    using (XmlTextWriter xmlWrite = new XmlTextWriter(strmDoc, Encoding.UTF8))
                    {
                        xDoc.Save(xmlWrite);
                        xmlWrite.Formatting = Formatting.None;                        
                        strmDoc.Position = 0;

                        EnviarArquivo(strmDoc.ToArray(), caminhoArquivo, nomeArquivo);
                    }
                }
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Verificar se o caminho para salvar os arquivos está OK
        /// </summary>
        public Boolean VerificarAcesso()
        {
            try
            {
                // TemAcesso does the actual check against the configured storage.
                return TemAcesso();
            }
            catch (Exception ex)
            {
                // Only this exact message text is turned into an operational error that names the
                // configured FTP folder. Any other error is rethrown unchanged, so the text must
                // match the message that is thrown word for word.
                if (ex.Message == "Caminho do diretório FTP não encontrado")
                {
                    throw new GoExceptionOperacional(string.Format("O diretório {0} não existe no servidor FTP informado.", _pathEnderecoFtp));
                }
                throw ex;
            }
        }

        #region Controle de caminhos

        /// <summary>
        /// Retorna o caminho do arquivo; quando o armazenamento for Disco,
        /// o caminho inclui a pasta base dos arquivos.
        /// </summary>
        /// <param name="tipo">G-Gravar arquivo, R-Recuperar arquivo</param>
        /// <param name="ambiente">1-Produção, 2-Testes</param>
        /// <param name="nroInscricao">Número de inscrição do empregador</param>
        /// <param name="ano">Ano de apuração</param>
        /// <param name="etapa">Etapa do processo</param>
        /// <param name="evento">Tipo de evento</param>
        /// <param name="operacao">I (inclusão), U (alteração), D (exclusão) ou E (envio consulta ao status do lote)</param>
        /// <param name="idEnvio">id do registro no lote</param>
        /// <returns>Caminho do arquivo no servidor</returns>                
        private string CaminhoArquivo(Char tipo, Int32 ambiente, String nroInscricao, Int32 ano, String etapa, String evento, Char operacao, String idEnvio)
        {
            string pasta = String.Empty;
            string operStr = string.Empty;

            try
            {
                // Ambiente 1 maps to "Producao" and 2 to "Testes". Any other value leaves this
                // segment empty.
                switch (ambiente)
                {
                    case 1: pasta = "Producao"; break;
                    case 2: pasta = "Testes"; break;
                }
                // Only 'I', 'U' and 'D' name a folder. Any other character, such as 'E', leaves
                // the operation segment empty.
                switch (operacao)
                {
                    case 'I': operStr = "Insercao"; break;
                    case 'U': operStr = "Alteracao"; break;
                    case 'D': operStr = "Exclusao"; break;
                }

                // The relative path is built and then lowercased. For example, ambiente 2,
                // nroInscricao "ABC", ano 9, etapa "Lote", evento "Ev1", operacao 'U' and idEnvio
                // "X1" give "testes\abc\9\lote\ev1\alteracao\x1.xml". Backslashes are used as
                // separators whatever the storage type.
                string filename = string.Format(@"{0}\{1}\{2}\{3}\{4}\{5}\{6}.xml", pasta, nroInscricao, ano, etapa, evento, operStr, idEnvio).ToLower();

                // Only disk storage gets the base folder in front, and that prefix is not
                // lowercased. The other storage types receive the relative path.
                if (_tpArmazenamento == TipoArmazenamento.Disco)
                {
                    if (string.IsNullOrEmpty(_caminhoArquivosDisco))
                    {
                        throw new GoExceptionOperacional("Caminho dos arquivos do eSocial não informado.");
                    }
                    filename = _caminhoArquivosDisco + @"\" + filename;

                    // On disk storage the folder is checked or created here, so both callers get a
                    // path that is ready to read or write.
                    VerificaCaminhoDisco(tipo, filename);
                }
                return filename;
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Verificar se o caminho definido para salvar o XML esta disponível
        /// </summary>
        private void VerificaCaminhoDisco(Char tipo, String caminhoArquivo)
        {
            // A blank path is rejected at the end of this method, before any file-system call.
            if (!string.IsNullOrWhiteSpace(caminhoArquivo))
            {
                string pasta = Path.GetDirectoryName(caminhoArquivo);
                // For a read, both the folder and the file must exist. Each missing one raises its
                // own message.
                if (tipo == 'R')
                {
                    if (!Directory.Exists(pasta))
                    {
                        throw (new Exception("Caminho do arquivo não encontrado."));
                    }
                    if (!File.Exists(caminhoArquivo))
                    {
                        throw (new Exception("Arquivo não encontrado."));
                    }
                }
                else if (tipo == 'G')
                {
                    if (!Directory.Exists(pasta))
                    {
                        Directory.CreateDirectory(pasta);
                    }
                }
            }
            else
            {
                throw (new Exception("Caminho do arquivo não informado."));
            }
        }

        #endregion

    }
}
