/*
 * Builds the Reinf contributor-information event (evtInfoContri) object tree from the first row of
 * the first table in dsDados. It takes the environment, the taxpayer registration, the operation
 * code and the removal flag from processo. The identification block is filled the same way on
 * every call. Then one payload is attached as infoContri.Item: an inclusion, an alteration or an
 * exclusion. Inclusion and alteration also write processo.Data_Inicial, and alteration can write
 * processo.Data_Final, so processo is both an input and an output. Any failure is rethrown as a
 * plain Exception carrying the text from Global.errorMsg.
 */
using evtInfoContribuinte.v15;
using SyvaVia;
using System;
using System.Data;

#nullable disable
namespace RenriRo.Eventos.v15
{
  public class R1000
  {
    /// <summary>
    /// Needs at least one table with at least one row; only Rows[0] is read and any further rows
    /// are ignored. idEvento is passed by ref but is only read here, as the event id. Cell values
    /// go through ToString(), so a DBNull cell becomes an empty string, which the
    /// IsNullOrWhiteSpace checks below treat as absent.
    /// </summary>
    public evtInfoContribuinte.v15.Reinf Gerar(DataSet dsDados, ref string idEvento, ProcessosEntidade processo)
    {
      try
      {
        DataRow row = dsDados.Tables[0].Rows[0];
        evtInfoContribuinte.v15.Reinf reinf = new evtInfoContribuinte.v15.Reinf();
        ReinfEvtInfoContri reinfEvtInfoContri = new ReinfEvtInfoContri();
        reinfEvtInfoContri.id = idEvento;
        ReinfEvtInfoContriIdeEvento reinfEvtInfoContriIdeEvento = new ReinfEvtInfoContriIdeEvento();
        // tpAmb is the environment value converted through int to uint; procEmi is fixed at 1.
        reinfEvtInfoContriIdeEvento.tpAmb = (uint) (int) processo.Ambiente_Reinf.Value;
        reinfEvtInfoContriIdeEvento.procEmi = 1U;
        bool? removerContribuinteBaseTeste = processo.Remover_Contribuinte_Base_Teste;
        bool flag = true;
        // This test is true only when Remover_Contribuinte_Base_Teste holds true; null and false
        // both fall back to Reinf._verProc. The same flag also forces the inclusion branch below.
        if (removerContribuinteBaseTeste.GetValueOrDefault() == flag & removerContribuinteBaseTeste.HasValue)
          reinfEvtInfoContriIdeEvento.verProc = "RemoverContribuinte";
        else
          reinfEvtInfoContriIdeEvento.verProc = Reinf._verProc;
        reinfEvtInfoContri.ideEvento = reinfEvtInfoContriIdeEvento;
        reinfEvtInfoContri.ideContri = new ReinfEvtInfoContriIdeContri()
        {
          tpInsc = processo.Contribuinte_Tp_Insc,
          nrInsc = processo.Contribuinte_Nro_Insc
        };
        ReinfEvtInfoContriInfoContri reinfEvtInfoContriInfoContri = new ReinfEvtInfoContriInfoContri();
        // A true removal flag wins over Operacao, so the inclusion payload is built even when the
        // code is 'U' or anything else. Without the flag, 'I' includes, 'U' alters and every other
        // value excludes.
        if (processo.Operacao == 'I' || processo.Remover_Contribuinte_Base_Teste == true)
        {
          ReinfEvtInfoContriInfoContriInclusao contriInfoContriInclusao = new ReinfEvtInfoContriInfoContriInclusao();
          ReinfEvtInfoContriInfoContriInclusaoIdePeriodo contriInclusaoIdePeriodo = new ReinfEvtInfoContriInfoContriInclusaoIdePeriodo();
          contriInclusaoIdePeriodo.iniValid = row["iniValid"].ToString();
          if (!string.IsNullOrWhiteSpace(row["fimValid"].ToString()))
            contriInclusaoIdePeriodo.fimValid = row["fimValid"].ToString();
          // Data_Inicial is the first day of the month in iniValid. Characters 0–3 are read as the
          // year and 5–6 as the month, so iniValid needs at least seven characters. Shorter text,
          // non-digits or a month outside 1–12 throw and reach the catch.
          processo.Data_Inicial = new DateTime?(new DateTime(int.Parse(row["iniValid"].ToString().Substring(0, 4)), int.Parse(row["iniValid"].ToString().Substring(5, 2)), 1));
          contriInfoContriInclusao.idePeriodo = contriInclusaoIdePeriodo;
          ReinfEvtInfoContriInfoContriInclusaoInfoCadastroContato infoCadastroContato = new ReinfEvtInfoContriInfoContriInclusaoInfoCadastroContato();
          // Contact name and CPF are copied even when empty. The phones and e-mail are set only
          // when non-blank, so those optional elements stay null.
          infoCadastroContato.nmCtt = row["nmCtt"].ToString();
          infoCadastroContato.cpfCtt = row["cpfCtt"].ToString();
          if (!string.IsNullOrWhiteSpace(row["foneFixo"].ToString()))
            infoCadastroContato.foneFixo = row["foneFixo"].ToString();
          if (!string.IsNullOrWhiteSpace(row["foneCel"].ToString()))
            infoCadastroContato.foneCel = row["foneCel"].ToString();
          if (!string.IsNullOrWhiteSpace(row["email"].ToString()))
            infoCadastroContato.email = row["email"].ToString();
          // The softHouse array always has exactly one element. When softhouse_cnpj is blank, the
          // other softhouse_* columns are not read and fixed literal values fill the CNPJ, name,
          // contact and phone, with email left unset.
          ReinfEvtInfoContriInfoContriInclusaoInfoCadastroSoftHouse[] householdArray = new ReinfEvtInfoContriInfoContriInclusaoInfoCadastroSoftHouse[1];
          householdArray[0] = new ReinfEvtInfoContriInfoContriInclusaoInfoCadastroSoftHouse();
          if (!string.IsNullOrWhiteSpace(row["softhouse_cnpj"].ToString()))
          {
            householdArray[0].cnpjSoftHouse = row["softhouse_cnpj"].ToString();
            householdArray[0].nmRazao = row["softhouse_razao_social"].ToString();
            householdArray[0].nmCont = row["softhouse_contato"].ToString();
            householdArray[0].telefone = row["softhouse_telefone"].ToString();
            householdArray[0].email = row["softhouse_email"].ToString();
          }
          else
          {
            householdArray[0].cnpjSoftHouse = "00000000000191";
            householdArray[0].nmRazao = "EXEMPLO SISTEMAS LTDA";
            householdArray[0].nmCont = "Contato Exemplo";
            householdArray[0].telefone = "1100000000";
          }
          ReinfEvtInfoContriInfoContriInclusaoInfoCadastro contriInclusaoInfoCadastro1 = new ReinfEvtInfoContriInfoContriInclusaoInfoCadastro();
          // classTrib is left-padded to two characters, so "1" becomes "01"; text already two or
          // more characters long is kept as is.
          contriInclusaoInfoCadastro1.classTrib = row["classTrib"].ToString().PadLeft(2, '0');
          // Convert.ToBoolean on a string accepts only "True" or "False" in any letter case, so a
          // cell holding "1", "0" or empty text throws a FormatException. True maps to 1 and false
          // to 0.
          contriInclusaoInfoCadastro1.indEscrituracao = Convert.ToBoolean(row["indEscrituracao"].ToString()) ? uint.Parse("1") : uint.Parse("0");
          // indDesoneracao and indAcordoIsenMulta must hold unsigned integer text; a blank cell
          // throws.
          contriInclusaoInfoCadastro1.indDesoneracao = uint.Parse(row["indDesoneracao"].ToString());
          contriInclusaoInfoCadastro1.indAcordoIsenMulta = uint.Parse(row["indAcordoIsenMulta"].ToString());
          // indSitPJ is read only when the registration type is 1. Its Specified flag is set
          // alongside it so the serializer writes the element. For other types the column is never
          // touched, so it need not exist in the table.
          if (processo.Contribuinte_Tp_Insc == 1)
          {
            contriInclusaoInfoCadastro1.indSitPJSpecified = true;
            contriInclusaoInfoCadastro1.indSitPJ = uint.Parse(row["indSitPJ"].ToString());
          }
          contriInclusaoInfoCadastro1.contato = infoCadastroContato;
          contriInclusaoInfoCadastro1.softHouse = householdArray;
          contriInfoContriInclusao.infoCadastro = contriInclusaoInfoCadastro1;
          // Item is typed as object because it holds whichever of the inclusion, alteration or
          // exclusion classes was built.
          reinfEvtInfoContriInfoContri.Item = (object) contriInfoContriInclusao;
        }
        else if (processo.Operacao == 'U')
        {
          // Repeats the inclusion steps field for field with the alteration types, including the
          // Data_Inicial derivation and the software-house fallback. It then adds the optional
          // novaValidade block.
          ReinfEvtInfoContriInfoContriAlteracao infoContriAlteracao = new ReinfEvtInfoContriInfoContriAlteracao();
          ReinfEvtInfoContriInfoContriAlteracaoIdePeriodo infoContriAlteracaoIdePeriodo = new ReinfEvtInfoContriInfoContriAlteracaoIdePeriodo();
          infoContriAlteracaoIdePeriodo.iniValid = row["iniValid"].ToString();
          if (!string.IsNullOrWhiteSpace(row["fimValid"].ToString()))
            infoContriAlteracaoIdePeriodo.fimValid = row["fimValid"].ToString();
          processo.Data_Inicial = new DateTime?(new DateTime(int.Parse(row["iniValid"].ToString().Substring(0, 4)), int.Parse(row["iniValid"].ToString().Substring(5, 2)), 1));
          infoContriAlteracao.idePeriodo = infoContriAlteracaoIdePeriodo;
          ReinfEvtInfoContriInfoContriAlteracaoInfoCadastroContato alteracaoInfoCadastroContato = new ReinfEvtInfoContriInfoContriAlteracaoInfoCadastroContato();
          alteracaoInfoCadastroContato.nmCtt = row["nmCtt"].ToString();
          alteracaoInfoCadastroContato.cpfCtt = row["cpfCtt"].ToString();
          if (!string.IsNullOrWhiteSpace(row["foneFixo"].ToString()))
            alteracaoInfoCadastroContato.foneFixo = row["foneFixo"].ToString();
          if (!string.IsNullOrWhiteSpace(row["foneCel"].ToString()))
            alteracaoInfoCadastroContato.foneCel = row["foneCel"].ToString();
          if (!string.IsNullOrWhiteSpace(row["email"].ToString()))
            alteracaoInfoCadastroContato.email = row["email"].ToString();
          ReinfEvtInfoContriInfoContriAlteracaoInfoCadastroSoftHouse[] householdArray = new ReinfEvtInfoContriInfoContriAlteracaoInfoCadastroSoftHouse[1];
          householdArray[0] = new ReinfEvtInfoContriInfoContriAlteracaoInfoCadastroSoftHouse();
          if (!string.IsNullOrWhiteSpace(row["softhouse_cnpj"].ToString()))
          {
            householdArray[0].cnpjSoftHouse = row["softhouse_cnpj"].ToString();
            householdArray[0].nmRazao = row["softhouse_razao_social"].ToString();
            householdArray[0].nmCont = row["softhouse_contato"].ToString();
            householdArray[0].telefone = row["softhouse_telefone"].ToString();
            householdArray[0].email = row["softhouse_email"].ToString();
          }
          else
          {
            householdArray[0].cnpjSoftHouse = "00000000000191";
            householdArray[0].nmRazao = "EXEMPLO SISTEMAS LTDA";
            householdArray[0].nmCont = "Contato Exemplo";
            householdArray[0].telefone = "1100000000";
          }
          ReinfEvtInfoContriInfoContriAlteracaoInfoCadastro alteracaoInfoCadastro = new ReinfEvtInfoContriInfoContriAlteracaoInfoCadastro();
          alteracaoInfoCadastro.classTrib = row["classTrib"].ToString().PadLeft(2, '0');
          alteracaoInfoCadastro.indEscrituracao = Convert.ToBoolean(row["indEscrituracao"].ToString()) ? uint.Parse("1") : uint.Parse("0");
          alteracaoInfoCadastro.indDesoneracao = uint.Parse(row["indDesoneracao"].ToString());
          alteracaoInfoCadastro.indAcordoIsenMulta = uint.Parse(row["indAcordoIsenMulta"].ToString());
          if (processo.Contribuinte_Tp_Insc == 1)
          {
            alteracaoInfoCadastro.indSitPJSpecified = true;
            alteracaoInfoCadastro.indSitPJ = uint.Parse(row["indSitPJ"].ToString());
          }
          alteracaoInfoCadastro.contato = alteracaoInfoCadastroContato;
          alteracaoInfoCadastro.softHouse = householdArray;
          infoContriAlteracao.infoCadastro = alteracaoInfoCadastro;
          // novaValidade is added only when iniValid_Nova is non-blank, and its end date follows
          // the same rule that blank means absent.
          if (!string.IsNullOrWhiteSpace(row["iniValid_Nova"].ToString()))
          {
            ReinfEvtInfoContriInfoContriAlteracaoNovaValidade alteracaoNovaValidade = new ReinfEvtInfoContriInfoContriAlteracaoNovaValidade();
            alteracaoNovaValidade.iniValid = row["iniValid_Nova"].ToString();
            if (!string.IsNullOrWhiteSpace(row["fimValid_Nova"].ToString()))
              alteracaoNovaValidade.fimValid = row["fimValid_Nova"].ToString();
            infoContriAlteracao.novaValidade = alteracaoNovaValidade;
            // With Tipo_Envio 2, a filled fimValid_Nova in "yyyy-MM" form gives Data_Final.
            if (processo.Tipo_Envio == 2 && !string.IsNullOrWhiteSpace(row["fimValid_Nova"].ToString()))
              processo.Data_Final = new DateTime?(new DateTime(int.Parse(row["fimValid_Nova"].ToString().Substring(0, 4)), int.Parse(row["fimValid_Nova"].ToString().Substring(5, 2)), 1));
          }
          reinfEvtInfoContriInfoContri.Item = (object) infoContriAlteracao;
        }
        else
        {
          // An exclusion carries only the validity period. Contact, software-house and
          // classification columns are not read, and processo.Data_Inicial keeps whatever value it
          // already had.
          ReinfEvtInfoContriInfoContriExclusao infoContriExclusao = new ReinfEvtInfoContriInfoContriExclusao();
          ReinfEvtInfoContriInfoContriExclusaoIdePeriodo infoContriExclusaoIdePeriodo = new ReinfEvtInfoContriInfoContriExclusaoIdePeriodo();
          infoContriExclusaoIdePeriodo.iniValid = row["iniValid"].ToString();
          if (!string.IsNullOrWhiteSpace(row["fimValid"].ToString()))
            infoContriExclusaoIdePeriodo.fimValid = row["fimValid"].ToString();
          infoContriExclusao.idePeriodo = infoContriExclusaoIdePeriodo;
          reinfEvtInfoContriInfoContri.Item = (object) infoContriExclusao;
        }
        reinfEvtInfoContri.infoContri = reinfEvtInfoContriInfoContri;
        reinf.evtInfoContri = reinfEvtInfoContri;
        return reinf;
      }
      catch (Exception ex)
      {
        // The caught exception is not attached as InnerException, so callers receive only a plain
        // Exception whose message is built by Global.errorMsg.
        throw new Exception(Global.errorMsg(ex));
      }
    }
  }
}
