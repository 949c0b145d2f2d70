/*
 * Builds the Reinf process-table event (evtTabProcesso) object tree from dsDados and processo. Row
 * 0 of table 0 supplies the process identity and validity. An optional table 1 supplies one
 * suspension entry per row, and court details are added when tpProc reads "2". processo.Operacao
 * chooses inclusion ('I'), alteration ('U') or exclusion (any other value). Inclusion and
 * alteration write the period back into processo.Data_Inicial, and alteration can also write
 * Data_Final. Errors are rethrown with a "[R1070.MontaArquivo]" prefix.
 */
using SyvaVia;
using evtTabProcesso.v15;
using System;
using System.Data;

#nullable disable
namespace RenriRo.Eventos.v15
{
  public class R1070
  {
    /// <summary>
    /// The input works as in R1000.Gerar: only Rows[0] of table 0 is read, idEvento is only read,
    /// and DBNull cells become empty strings through ToString(). There is no removal flag here, so
    /// verProc is always Reinf._verProc.
    /// </summary>
    public evtTabProcesso.v15.Reinf Gerar(DataSet dsDados, ref string idEvento, ProcessosEntidade processo)
    {
      try
      {
        DataRow row1 = dsDados.Tables[0].Rows[0];
        evtTabProcesso.v15.Reinf reinf = new evtTabProcesso.v15.Reinf();
        ReinfEvtTabProcesso reinfEvtTabProcesso = new ReinfEvtTabProcesso();
        reinfEvtTabProcesso.id = idEvento;
        ReinfEvtTabProcessoIdeEvento tabProcessoIdeEvento = new ReinfEvtTabProcessoIdeEvento();
        tabProcessoIdeEvento.tpAmb = (uint) (int) processo.Ambiente_Reinf.Value;
        // Convert.ToByte(1U) gives 1, the same fixed procEmi as R1000.
        tabProcessoIdeEvento.procEmi = Convert.ToByte(1U);
        tabProcessoIdeEvento.verProc = Reinf._verProc;
        reinfEvtTabProcesso.ideEvento = tabProcessoIdeEvento;
        reinfEvtTabProcesso.ideContri = new ReinfEvtTabProcessoIdeContri()
        {
          tpInsc = processo.Contribuinte_Tp_Insc,
          nrInsc = processo.Contribuinte_Nro_Insc
        };
        ReinfEvtTabProcessoInfoProcesso tabProcessoInfoProcesso = new ReinfEvtTabProcessoInfoProcesso();
        if (processo.Operacao == 'I')
        {
          ReinfEvtTabProcessoInfoProcessoInclusao processoInfoProcessoInclusao = new ReinfEvtTabProcessoInfoProcessoInclusao();
          ReinfEvtTabProcessoInfoProcessoInclusaoIdeProcesso processoInclusaoIdeProcesso = new ReinfEvtTabProcessoInfoProcessoInclusaoIdeProcesso();
          // Convert.ToByte on the raw cell accepts a number or numeric text in 0–255; DBNull or an
          // out-of-range value throws.
          processoInclusaoIdeProcesso.tpProc = Convert.ToByte(row1["tpProc"]);
          processoInclusaoIdeProcesso.nrProc = row1["nrProc"].ToString();
          processoInclusaoIdeProcesso.iniValid = row1["iniValid"].ToString();
          processoInclusaoIdeProcesso.indAutoria = Convert.ToByte(row1["indAutoria"]);
          // Data_Inicial is the first day of the month in iniValid, with characters 0–3 as the
          // year and 5–6 as the month, so the text needs at least seven characters.
          processo.Data_Inicial = new DateTime?(new DateTime(int.Parse(row1["iniValid"].ToString().Substring(0, 4)), int.Parse(row1["iniValid"].ToString().Substring(5, 2)), 1));
          // Suspensions are optional: with no second table, or an empty one, infoSusp stays null.
          // Otherwise the array length equals the row count. Each row fills the slot given by its
          // position from Rows.IndexOf, so the entries keep the order of table 1.
          if (dsDados.Tables.Count > 1 && dsDados.Tables[1].Rows.Count > 0)
          {
            ReinfEvtTabProcessoInfoProcessoInclusaoIdeProcessoInfoSusp[] processoInclusaoIdeProcessoInfoSuspArray = new ReinfEvtTabProcessoInfoProcessoInclusaoIdeProcessoInfoSusp[dsDados.Tables[1].Rows.Count];
            foreach (DataRow row3 in dsDados.Tables[1].Rows)
            {
              processoInclusaoIdeProcessoInfoSuspArray[dsDados.Tables[1].Rows.IndexOf(row3)] = new ReinfEvtTabProcessoInfoProcessoInclusaoIdeProcessoInfoSusp();
              processoInclusaoIdeProcessoInfoSuspArray[dsDados.Tables[1].Rows.IndexOf(row3)].codSusp = row3["codSusp"].ToString();
              processoInclusaoIdeProcessoInfoSuspArray[dsDados.Tables[1].Rows.IndexOf(row3)].indSusp = row3["indSusp"].ToString();
              // DateTime.Parse uses the current culture, so the dtDecisao text is read in the
              // thread's date format; text it cannot parse throws.
              processoInclusaoIdeProcessoInfoSuspArray[dsDados.Tables[1].Rows.IndexOf(row3)].dtDecisao = DateTime.Parse(row3["dtDecisao"].ToString());
              processoInclusaoIdeProcessoInfoSuspArray[dsDados.Tables[1].Rows.IndexOf(row3)].indDeposito = row3["indDeposito"].ToString();
            }
            processoInclusaoIdeProcesso.infoSusp = processoInclusaoIdeProcessoInfoSuspArray;
          }
          // tpProc is compared here as text, so court details are added only when the cell's
          // string form is exactly "2". Otherwise ufVara, codMunic and idVara are never read.
          if (row1["tpProc"].ToString() == "2")
          {
            ReinfEvtTabProcessoInfoProcessoInclusaoIdeProcessoDadosProcJud processoDadosProcJud = new ReinfEvtTabProcessoInfoProcessoInclusaoIdeProcessoDadosProcJud();
            processoDadosProcJud.ufVara = row1["ufVara"].ToString();
            processoDadosProcJud.codMunic = row1["codMunic"].ToString();
            processoDadosProcJud.idVara = row1["idVara"].ToString();
            processoInclusaoIdeProcesso.dadosProcJud = processoDadosProcJud;
          }
          processoInfoProcessoInclusao.ideProcesso = processoInclusaoIdeProcesso;
          tabProcessoInfoProcesso.Item = (object) processoInfoProcessoInclusao;
        }
        else if (processo.Operacao == 'U')
        {
          // Built the same way as the inclusion, with the alteration types, plus the optional
          // novaValidade block.
          ReinfEvtTabProcessoInfoProcessoAlteracao processoAlteracao = new ReinfEvtTabProcessoInfoProcessoAlteracao();
          ReinfEvtTabProcessoInfoProcessoAlteracaoIdeProcesso processoAlteracaoIdeProcesso = new ReinfEvtTabProcessoInfoProcessoAlteracaoIdeProcesso();
          processoAlteracaoIdeProcesso.tpProc = Convert.ToByte(row1["tpProc"]);
          processoAlteracaoIdeProcesso.nrProc = row1["nrProc"].ToString();
          processoAlteracaoIdeProcesso.iniValid = row1["iniValid"].ToString();
          processoAlteracaoIdeProcesso.indAutoria = Convert.ToByte(row1["indAutoria"]);
          processo.Data_Inicial = new DateTime?(new DateTime(int.Parse(row1["iniValid"].ToString().Substring(0, 4)), int.Parse(row1["iniValid"].ToString().Substring(5, 2)), 1));
          if (dsDados.Tables.Count > 1 && dsDados.Tables[1].Rows.Count > 0)
          {
            ReinfEvtTabProcessoInfoProcessoAlteracaoIdeProcessoInfoSusp[] processoAlteracaoIdeProcessoInfoSuspArray = new ReinfEvtTabProcessoInfoProcessoAlteracaoIdeProcessoInfoSusp[dsDados.Tables[1].Rows.Count];
            foreach (DataRow row5 in dsDados.Tables[1].Rows)
            {
              processoAlteracaoIdeProcessoInfoSuspArray[dsDados.Tables[1].Rows.IndexOf(row5)] = new ReinfEvtTabProcessoInfoProcessoAlteracaoIdeProcessoInfoSusp();
              processoAlteracaoIdeProcessoInfoSuspArray[dsDados.Tables[1].Rows.IndexOf(row5)].codSusp = row5["codSusp"].ToString();
              processoAlteracaoIdeProcessoInfoSuspArray[dsDados.Tables[1].Rows.IndexOf(row5)].indSusp = row5["indSusp"].ToString();
              processoAlteracaoIdeProcessoInfoSuspArray[dsDados.Tables[1].Rows.IndexOf(row5)].dtDecisao = DateTime.Parse(row5["dtDecisao"].ToString());
              processoAlteracaoIdeProcessoInfoSuspArray[dsDados.Tables[1].Rows.IndexOf(row5)].indDeposito = row5["indDeposito"].ToString();
            }
            processoAlteracaoIdeProcesso.infoSusp = processoAlteracaoIdeProcessoInfoSuspArray;
          }
          if (row1["tpProc"].ToString() == "2")
          {
            ReinfEvtTabProcessoInfoProcessoAlteracaoIdeProcessoDadosProcJud processoDadosProcJud = new ReinfEvtTabProcessoInfoProcessoAlteracaoIdeProcessoDadosProcJud();
            processoDadosProcJud.ufVara = row1["ufVara"].ToString();
            processoDadosProcJud.codMunic = row1["codMunic"].ToString();
            processoDadosProcJud.idVara = row1["idVara"].ToString();
            processoAlteracaoIdeProcesso.dadosProcJud = processoDadosProcJud;
          }
          // novaValidade is built only when iniValid_Nova is non-blank, and fimValid_Nova is added
          // to it only when that column is non-blank too.
          if (!string.IsNullOrWhiteSpace(row1["iniValid_Nova"].ToString()))
          {
            ReinfEvtTabProcessoInfoProcessoAlteracaoNovaValidade processoAlteracaoNovaValidade = new ReinfEvtTabProcessoInfoProcessoAlteracaoNovaValidade();
            processoAlteracaoNovaValidade.iniValid = row1["iniValid_Nova"].ToString();
            if (!string.IsNullOrWhiteSpace(row1["fimValid_Nova"].ToString()))
              processoAlteracaoNovaValidade.fimValid = row1["fimValid_Nova"].ToString();
            // The new end date is parsed only when fimValid_Nova is filled, and must then hold
            // "yyyy-MM" text, since the element treats it as optional.
            processo.Data_Inicial = new DateTime?(new DateTime(int.Parse(row1["iniValid_Nova"].ToString().Substring(0, 4)), int.Parse(row1["iniValid_Nova"].ToString().Substring(5, 2)), 1));
            // By this point Data_Inicial has already been replaced with the first day of the month
            // in iniValid_Nova, overriding the value taken from iniValid above. Data_Final uses
            // the same character positions from fimValid_Nova. Unlike R1000, no Tipo_Envio check
            // applies here.
            if (!string.IsNullOrWhiteSpace(row1["fimValid_Nova"].ToString()))
              processo.Data_Final = new DateTime?(new DateTime(int.Parse(row1["fimValid_Nova"].ToString().Substring(0, 4)), int.Parse(row1["fimValid_Nova"].ToString().Substring(5, 2)), 1));
            processoAlteracao.novaValidade = processoAlteracaoNovaValidade;
          }
          processoAlteracao.ideProcesso = processoAlteracaoIdeProcesso;
          tabProcessoInfoProcesso.Item = (object) processoAlteracao;
        }
        else
        {
          // Any Operacao other than 'I' or 'U' builds an exclusion carrying tpProc, nrProc and
          // iniValid; suspension rows, court data and the reporting period are not read.
          ReinfEvtTabProcessoInfoProcessoExclusao processoExclusao = new ReinfEvtTabProcessoInfoProcessoExclusao();
          ReinfEvtTabProcessoInfoProcessoExclusaoIdeProcesso processoExclusaoIdeProcesso = new ReinfEvtTabProcessoInfoProcessoExclusaoIdeProcesso();
          processoExclusaoIdeProcesso.tpProc = Convert.ToByte(row1["tpProc"]);
          processoExclusaoIdeProcesso.nrProc = row1["nrProc"].ToString();
          processoExclusaoIdeProcesso.iniValid = row1["iniValid"].ToString();
          processoExclusao.ideProcesso = processoExclusaoIdeProcesso;
          tabProcessoInfoProcesso.Item = (object) processoExclusao;
        }
        reinfEvtTabProcesso.infoProcesso = tabProcessoInfoProcesso;
        reinf.evtTabProcesso = reinfEvtTabProcesso;
        return reinf;
      }
      catch (Exception ex)
      {
        // The prefix marks the message as coming from this builder. As in R1000, the caught
        // exception is not kept as InnerException.
        throw new Exception("[R1070.MontaArquivo] " + Global.errorMsg(ex));
      }
    }
  }
}
