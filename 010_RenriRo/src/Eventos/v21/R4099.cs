/*
 * Builds the R-4099 closing event object from the first row of table 0 and from the contributor
 * and environment data in processo. Along the way it sets processo.Data_Inicial to the first day
 * of perApur, and it rethrows any error tagged with the class name.
 */
using System;
using System.Data;
using evt4099FechamentoDirf.v21;

namespace RenriRo.Eventos.v21
{
    public class R4099
    {
        /// <summary>
        /// Only dsDados.Tables[0].Rows[0] is read. A missing table or row throws, and the catch
        /// rewraps the error.
        /// </summary>
        public evt4099FechamentoDirf.v21.Reinf Gerar(DataSet dsDados, ref string idEvento, ProcessosEntidade processo)
        {
            try
            {
                DataRow dr = dsDados.Tables[0].Rows[0];
                
                evt4099FechamentoDirf.v21.Reinf reinf = new evt4099FechamentoDirf.v21.Reinf();
           
                ReinfEvtFech evtFech = new ReinfEvtFech();
                evtFech.id = idEvento;

                ReinfEvtFechIdeEvento ideEvento = new ReinfEvtFechIdeEvento();
                ideEvento.perApur = dr["perApur"].ToString();
                ideEvento.tpAmb = Convert.ToByte(processo.Ambiente_Reinf.Value);
                ideEvento.procEmi = Convert.ToByte(1u);//reinf no proprio sistema
                ideEvento.verProc = Reinf._verProc;
                evtFech.ideEvento = ideEvento;
                // As in the other events, perApur needs the year in characters 0-3 and the month
                // in characters 5-6.
                processo.Data_Inicial = new DateTime(int.Parse(dr["perApur"].ToString().Substring(0, 4)), int.Parse(dr["perApur"].ToString().Substring(5, 2)), 1) as DateTime?;

                ReinfEvtFechIdeContri ideContri = new ReinfEvtFechIdeContri();
                ideContri.tpInsc = processo.Contribuinte_Tp_Insc;
                ideContri.nrInsc = processo.Contribuinte_Nro_Insc;
                evtFech.ideContri = ideContri;

                ReinfEvtFechIdeRespInf ideRespInf = new ReinfEvtFechIdeRespInf();
                ideRespInf.nmResp = dr["nmResp"].ToString();
                ideRespInf.cpfResp = dr["cpfResp"].ToString();
                ideRespInf.telefone = dr["telefone"].ToString();
                // email is the only optional contact field; it stays unset when blank.
                if (!string.IsNullOrWhiteSpace(dr["email"].ToString()))
                    ideRespInf.email = dr["email"].ToString();
                evtFech.ideRespInf = ideRespInf;

                ReinfEvtFechInfoFech infoFech = new ReinfEvtFechInfoFech();
                // fechRet is parsed from its text form, so it must be a whole number from 0 to
                // 255. Anything else throws FormatException or OverflowException.
                infoFech.fechRet = Convert.ToByte(dr["fechRet"].ToString());
                evtFech.infoFech = infoFech;


                // The event is attached to the root only after every part is built.
                reinf.evtFech = evtFech;
                return reinf;
            }
            catch (Exception ex)
            {
                // Only the tag and the Global.errorMsg text are kept.
                throw new Exception("[R4099.MontaArquivo] " + Global.errorMsg(ex));
            }
        }
    }
}
