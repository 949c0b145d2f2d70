/*
 * Plain record of one operation on a process: which process, when, what operation code, by whom,
 * and its log id.
 */
namespace RenriRo
{
    using System;

    public class ProcessosOperacoesEntidade
    {
        /// <summary>
        /// Decimal like ProcessosEntidade.Id, but not nullable here, so it defaults to 0 when
        /// unset.
        /// </summary>
        public Decimal Id_Processo { get; set; }
        public DateTime Data { get; set; }
        public Char Operacao { get; set; }
        public String Usuario { get; set; }
        public Int32 Id_Log { get; set; }
    }
}
