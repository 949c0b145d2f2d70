/*
 * Holds a number, a name and a text value, set once by the constructor and exposed through
 * get-only properties.
 */
namespace BancosTelmerix
{
    
    public class Arquivos_Gerados
    {
        public int NumeroArquivo
        {
            get { return _NumeroArquivo; }
        }

        public string NomeArquivo
        {
            get { return _NomeArquivo; }
        }

        public string Arquivo
        {
            get { return _Arquivo; }
        }

        private  int _NumeroArquivo = 0;        
        private string _NomeArquivo = string.Empty;
        private string _Arquivo = string.Empty;

        /// <summary>
        /// Stores arguments without checks, so null name or text replaces the empty-string
        /// defaults.
        /// </summary>
        public Arquivos_Gerados(int Numero, string Nome, string Arquivo)
        {
            _NumeroArquivo = Numero;
            _NomeArquivo = Nome;            
            _Arquivo = Arquivo;
        }
    }
}
