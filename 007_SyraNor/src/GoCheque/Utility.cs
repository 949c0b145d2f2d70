using System;
using System.Data;

namespace GoCheque
{
    /// <summary>
    /// The cheque table that the cheque templates (.mrt) bind to: one row per cheque, in a table
    /// named "Dados" (the name Cheque.ImprimirCheque gives it before rendering). The template
    /// editor (GoRelatorio) previews a template with one sample row.
    /// </summary>
    public class Utility
    {
        /// <summary>
        /// Creates the columns of the cheque table: the cheque number, bank, amount, amount in
        /// words, payee, city, date (whole and split into day, month name and year) and the
        /// crossing mark.
        /// </summary>
        public void CriaEstrutua_Tabela_Cheque(DataTable dtCheque)
        {
            dtCheque.TableName = "Dados";
            dtCheque.Columns.Add("Numero_Cheque", typeof(int));
            dtCheque.Columns.Add("Banco", typeof(int));
            dtCheque.Columns.Add("Valor", typeof(decimal));
            dtCheque.Columns.Add("Extenso", typeof(string));
            dtCheque.Columns.Add("Favorecido", typeof(string));
            dtCheque.Columns.Add("Cidade", typeof(string));
            dtCheque.Columns.Add("Data", typeof(DateTime));
            dtCheque.Columns.Add("Dia", typeof(string));
            dtCheque.Columns.Add("Mes", typeof(string));
            dtCheque.Columns.Add("Ano", typeof(string));
            dtCheque.Columns.Add("Cruzar", typeof(bool));
        }

        /// <summary>
        /// Adds one cheque row to a table made by CriaEstrutua_Tabela_Cheque, with the amount in
        /// words and the date parts worked out from the amount and the date.
        /// </summary>
        public void Adiciona_Cheque(DataTable dtCheque, int numero, int banco, decimal valor, string favorecido, string cidade, DateTime data, bool anoQuatroDigitos, bool cruzar)
        {
            SyraNor.Utility oUtil = new SyraNor.Utility();
            DataRow row = dtCheque.NewRow();
            row["Numero_Cheque"] = numero;
            row["Banco"] = banco;
            row["Valor"] = valor;
            row["Extenso"] = oUtil.Extenso_Valor(valor);
            row["Favorecido"] = favorecido;
            row["Cidade"] = cidade;
            row["Data"] = data;
            row["Dia"] = data.Day.ToString("00");
            row["Mes"] = oUtil.RetornaMes(data.Month);
            row["Ano"] = anoQuatroDigitos ? data.ToString("yyyy") : data.ToString("yy");
            row["Cruzar"] = cruzar;
            dtCheque.Rows.Add(row);
        }

        /// <summary>Adds the sample cheque shown while a template is edited.</summary>
        public void CriaValores_Previa_Tabela_Cheque(DataTable dtCheque)
        {
            Adiciona_Cheque(dtCheque, 123456, 1, 1234.56M, "FAVORECIDO DO CHEQUE", "SÃO PAULO", DateTime.Today, true, false);
        }
    }
}
