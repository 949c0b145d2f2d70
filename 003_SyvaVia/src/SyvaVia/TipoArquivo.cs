namespace SyvaVia
{
    using System;
    using System.Data.Common;
    using System.IO;
    using DALTelmerix;
    using SyvaVia.Properties;


    /// <summary>
    /// Describes one file: its type, name, content and the record it belongs to.
    /// </summary>
    public class TipoArquivo
    {
        int _tipo;
        string _nome;
        /// <summary>
        /// The public field and the EmDisco property share the same value.
        /// </summary>
        public Boolean _EmDisco;
        int? _Codigo;
        int? _idLinha;
        Object _arquivo;

        /// <summary>
        /// Tipo do Documento envolvido
        /// </summary>
        public int Tipo
        {
            get { return _tipo; }
            set { _tipo = value; }
        }

        /// <summary>
        /// Nome do arquivo
        /// </summary>
        public string Nome
        {
            get { return _nome; }
            set { _nome = value; }
        }

        /// <summary>
        /// Indica se o arquivo esta em Disco
        /// </summary>
        public Boolean EmDisco
        {
            get { return _EmDisco; }
            set { _EmDisco = value; }
        }

        /// <summary>
        /// código do Documento
        /// </summary>
        public int? Codigo
        {
            get { return _Codigo; }
            set { _Codigo = value; }
        }

        /// <summary>
        /// código do cliente ou fornecedor
        /// </summary>
        public int? idLinha
        {
            get { return _idLinha; }
            set { _idLinha = value; }
        }

        /// <summary>
        /// Objeto: Memory Stream, byte[], Stream
        /// </summary>
        public Object Arquivo           
        {
            get { return _arquivo; }
            set { _arquivo = value; }
        }

        /// <summary>
        /// Texto Complementar para vai no arquivo
        /// </summary>
        public string FinalTitulo { get; set; }

        public TipoArquivo()
        {
        }

       

        public TipoArquivo(int Tipo, string Nome, Object Arquivo)
        {
            _tipo = Tipo;
            _nome = Nome;
            _arquivo = Arquivo;
        }

        /// <summary>
        /// This overload alone marks the file as on disk. The other constructors leave EmDisco
        /// false.
        /// </summary>
        public TipoArquivo(int Tipo, string Nome, Object Arquivo, int Codigo, int idLinha)
        {
            _tipo = Tipo;
            _nome = Nome;
            _arquivo = Arquivo;
            _Codigo = Codigo;
            _idLinha = idLinha;

            _EmDisco = true;

        }

      

      
    }
}
