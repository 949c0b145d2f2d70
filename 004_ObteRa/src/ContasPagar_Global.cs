/*
 * Builds the option lists used for payables (payment types, per-bank payment purposes, account
 * types and a tax-payment code table) and runs a few parameter and catalog lookups against the
 * database. Each list builder returns a collection whose keys are display labels and whose values
 * are the codes to store. Purpose lists come from finalidades_pagto, which branches first on
 * payment type and then on the numeric bank code. Each leaf helper appends its fixed entries to
 * the dictionary it is handed. The class keeps no fields, so every call builds fresh collections
 * and the public methods can be called in any order; the database methods create their own command
 * and rethrow failures as new exceptions built from the caught message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using SyvaVia;

/// <summary>
/// Abstract and without fields or constructors of its own. Subclasses get the protected
/// payment-type list along with the public lookups, and every method works only on locals.
/// </summary>
public abstract class ContasPagar_Global
{
    //Lista os tipos de pagamento
    protected SortedList<string, string> Lista_Tipos_Pagtos(string listatipos)
    {
        // Each code is tested with an ordinal substring check on listatipos, so "05P" yields the
        // entries for 0, 5 and P. The order of characters and repeats don't matter, since each
        // check adds at most one entry. Labels are the keys, so the SortedList orders entries by
        // label text, not by the order of these checks. A null listatipos throws on the first
        // Contains.
        SortedList<string, string> lst = new SortedList<string, string>();
        // A space anywhere in listatipos adds the not-informed entry, whose code is the empty
        // string.
        if (listatipos.Contains(" "))
            lst.Add(" Não informado", "");
        // Digits 0 through 9 each add one entry whose value is that same digit as a string.
        if (listatipos.Contains("0"))
            lst.Add("0 - Dinheiro", "0");
        if (listatipos.Contains("1"))
            lst.Add("1 - Cheque consolidado por favorecido", "1");
        if (listatipos.Contains("2"))
            lst.Add("2 - Cheque individual", "2");
        // Code 3 is left out whenever BaseUtility.GetCodigoSistema() returns 88, even if
        // listatipos contains "3".
        if (listatipos.Contains("3") && BaseUtility.GetCodigoSistema() != 88)
            lst.Add("3 - Cheque consolidado por favorecido e conta", "3");
        if (listatipos.Contains("4"))
            lst.Add("4 - Débito em conta corrente", "4");
        if (listatipos.Contains("5"))
            lst.Add("5 - Crédito em conta corrente", "5");
        if (listatipos.Contains("6"))
            lst.Add("6 - Cheque de O.P.", "6");
        if (listatipos.Contains("7"))
            lst.Add("7 - T.E.D.", "7");
        if (listatipos.Contains("8"))
            lst.Add("8 - Ficha de compensação", "8");
        if (listatipos.Contains("9"))
            lst.Add("9 - Pagamento suspenso", "9");
        // Letter checks are case-sensitive, so a lowercase "a" in listatipos matches nothing.
        if (listatipos.Contains("A"))
            lst.Add("A - Autorização débito C/C - Consolidado por favorecido", "A");
        if (listatipos.Contains("B"))
            lst.Add("B - Autorização débito C/C - Consolidado por favorecido e conta", "B");
        if (listatipos.Contains("C"))
            lst.Add("C - Autorização débito C/C - Individual", "C");
        if (listatipos.Contains("D"))
            lst.Add("D - G.P.S.", "D");
        if (listatipos.Contains("E"))
            lst.Add("E - Pagamento de concessionárias", "E");
        if (listatipos.Contains("F"))
            lst.Add("F - D.A.R.F.", "F");
        if (listatipos.Contains("G"))
            lst.Add("G - Emissão de cheque salário", "G");
        if (listatipos.Contains("H"))
            lst.Add("H - D.A.R.F. com código de barras", "H");
        if (listatipos.Contains("I"))
            lst.Add("I - F.G.T.S.", "I");
        if (listatipos.Contains("J"))
            lst.Add("J - IPTU com código de barras", "J");
        if (listatipos.Contains("K"))
            lst.Add("K - ISS com código de barras", "K");
        if (listatipos.Contains("L"))
            lst.Add("L - Autorização de débito em C/C", "L");
        if (listatipos.Contains("M"))
            lst.Add("M - DARE-SP", "M");
        if (listatipos.Contains("N"))
            lst.Add("N - DAS com código de barras", "N");
        if (listatipos.Contains("O"))
            lst.Add("O - DCTFWeb", "O");
        if (listatipos.Contains("P"))
            lst.Add("P - Pix Transferências", "P");
        if (listatipos.Contains("Q"))
            lst.Add("Q - Pix QR Code", "Q");

        // "T" adds only its own entry; it does not pull in any of the other codes.
        if (listatipos.Contains("T"))
            lst.Add("T - Todos", "T");

        // An empty listatipos, or one holding no known code, gives an empty list.
        return lst;
    }

    public Dictionary<string, string> finalidades_pagto(string codbanco, string tipo_pagto)
    {
        // This form fixes layout_pe to "0". For bank 237 it therefore yields the layout-0 credit
        // and transfer lists, and for cheque type 6 it skips the bank-237 case, which needs "1".
        return finalidades_pagto(codbanco, "0", tipo_pagto);
    }

    public Dictionary<string, string> finalidades_pagto(string codbanco, string layout_pe, string tipo_pagto)
    {

        // A fresh dictionary is made per call. The helpers receive it by ref but only call Add on
        // it, so this same instance is the one returned.
        Dictionary<string, string> lst = new Dictionary<string, string>();

        // Only types 5, 6, 7 and E have purposes. Any other tipo_pagto, null included, returns the
        // empty dictionary without converting codbanco.
        if (tipo_pagto == "5")
            fnl_credito_cc(codbanco, layout_pe, ref lst);
        else if (tipo_pagto == "6")
            fnl_cheque_OP(codbanco, layout_pe, ref lst);
        else if (tipo_pagto == "7")
            fnl_doc(codbanco, layout_pe, ref lst);
        else if (tipo_pagto == "E")
            fnl_Concessionarias(codbanco, ref lst);

        return lst;
    }

    private void fnl_credito_cc(string codbanco, string layout_pe, ref Dictionary<string, string> otipos)
    {
        // Convert.ToInt32 turns "033" into 33 and a null string into 0, and throws FormatException
        // on non-numeric text. The leading-zero literals below are plain decimals in C#, so 021 is
        // 21 and 069 is 69.
        int cod = Convert.ToInt32(codbanco);
        // Because 001 is just 1, codbanco "1", "01" or "001" all reach this branch.
        if (cod == 001)
        {
            fnl_BB(ref otipos);
        }
        else if (cod == 021)
        {
            // Bank 21's credit list has two entries and, unlike the other lists, no "Nenhum" entry
            // with an empty code.
            fnl_Banestes(ref otipos);
        }
        else if (cod == 033)
        {
            fnl_Santander(ref otipos);
        }
        else if (cod == 041)
        {
            fnl_credito_cc_Banrisul(ref otipos);
        }
        else if (cod == 069)
        {
            fnl_Crefisa(ref otipos);
        }
        else if (cod == 104)
        {
            fnl_CEF(ref otipos);
        }
        else if (cod == 136)
        {
            fnl_UnicredCoop(ref otipos);
        }
        else if (cod == 237)
        {
            // This is the only credit branch whose entries depend on layout_pe.
            fnl_credito_cc_Bradesco(ref otipos, layout_pe);
        }
        else if (cod == 399)
        {
            fnl_HSBC(ref otipos);
        }
        else if (cod == 756)
        {
            fnl_Sicoob(ref otipos);
        }
        else if (cod == 748)
        {
            fnl_Sicredi(ref otipos);
        }
        else
        {
            // Any code not matched above, including 0 from a null codbanco, gets the generic list.
            fnl_OutrosBancos(ref otipos);
        }
    }

    private void fnl_cheque_OP(string codbanco, string layout_pe, ref Dictionary<string, string> otipos)
    {
        // Banks 21 and 41 have no case in this chain, so for cheque type 6 they receive the
        // generic list.
        int cod = Convert.ToInt32(codbanco);

        if (cod == 001)
        {
            fnl_BB(ref otipos);
        }
        else if (cod == 033)
        {
            fnl_Santander(ref otipos);
        }
        else if (cod == 069)
        {
            fnl_Crefisa(ref otipos);
        }
        else if (cod == 104)
        {
            fnl_CEF(ref otipos);
        }
        else if (cod == 136)
        {
            fnl_UnicredCoop(ref otipos);
        }
        else if (cod == 399)
        {
            fnl_HSBC(ref otipos);
        }
        else if (cod == 748)
        {
            fnl_Sicredi(ref otipos);
        }
        else if (cod == 756)
        {
            fnl_Sicoob(ref otipos);
        }
        else if (cod == 237 && layout_pe == "1")
        {
            fnl_OP_Bradesco_Mult(ref otipos);
        }
        else if (cod != 422)
        {
            fnl_OutrosBancos(ref otipos); ;
        }
    }

    private void fnl_doc(string codbanco, string layout_pe, ref Dictionary<string, string> otipos)
    {
        // Bank 21 is tested late here. Order has no effect, because each test is an equality on a
        // distinct code.
        int cod = Convert.ToInt32(codbanco);
        if (cod == 001)
        {
            fnl_BB(ref otipos);
        }
        else if (cod == 033)
        {
            fnl_Santander(ref otipos);
        }
        else if (cod == 041)
        {
            fnl_doc_Banrisul(ref otipos);
        }
        else if (cod == 069)
        {
            fnl_Crefisa(ref otipos);
        }
        else if (cod == 104)
        {
            fnl_CEF(ref otipos);
        }
        else if (cod == 136)
        {
            fnl_UnicredCoop(ref otipos);
        }
        else if (cod == 237)
        {
            // For bank 237, layout "0" gives the 01 to 14 and 99 codes, while any other layout
            // gives the 10 to 99 purpose codes.
            fnl_doc_Bradesco(ref otipos, layout_pe);
        }
        else if (cod == 301 || cod == 481)
        {
            // Codes 301 and 481 share one list, and they are matched only in the transfer branch.
            fnl_PJBank(ref otipos);
        }
        else if (cod == 399)
        {
            fnl_HSBC(ref otipos);
        }
        else if (cod == 756)
        {
            fnl_Sicoob(ref otipos);
        }
        else if (cod == 021)
        {
            fnl_doc_Banestes(ref otipos);
        }
        else if (cod == 748)
        {
            fnl_Sicredi(ref otipos);
        }
        else
        {
            // Unmatched transfer codes, including 0 from a null codbanco, fall back to the generic
            // list.
            fnl_OutrosBancos(ref otipos);
        }
    }

    private void fnl_Concessionarias(string codbanco, ref Dictionary<string, string> otipos)
    {
        // Only bank 41 has concession-payment purposes, and every other code returns an empty
        // dictionary. A non-numeric codbanco still throws here before the test.
        int cod = Convert.ToInt32(codbanco);
        if (cod == 041)
        {
            fnl_Concessionarias_Banrisul(ref otipos);
        }
    }

    private void fnl_credito_cc_Bradesco(ref Dictionary<string, string> otipos, string layout_pe)
    {
        // Only the exact string "0" selects the short list. "1", null or any other value takes the
        // longer list.
        if (layout_pe == "0")
        {
            // The first entry maps the label "Nenhum" to an empty code. Most lists here open with
            // that same entry.
            otipos.Add("Nenhum", "");
            otipos.Add("0 - Crédito em conta corrente", "0");
            otipos.Add("1 - Real time", "1");
        }
        else
        {
            otipos.Add("Nenhum", "");
            otipos.Add("10 - Pagamento de dividendos", "10");
            otipos.Add("20 - Pagamento de fornecedor", "20");
            otipos.Add("22 - Pagamento de contas, tributos e impostos", "22");
            otipos.Add("30 - Pagamento de salários", "30");
            otipos.Add("32 - Pagamento de honorários", "32");
            otipos.Add("50 - Pagamento de sinistros segurados", "50");
            otipos.Add("60 - Pagamento de despesas de viajante em trânsito", "60");
            otipos.Add("90 - Pagamento de benefícios", "90");
            otipos.Add("98 - Pagamentos diversos", "98");
            otipos.Add("99 - Exclusivo Bradesco", "99");
        }
    }

    /// <summary>
    /// Fixed list for bank 69, used unchanged by the credit, cheque and transfer branches.
    /// </summary>
    private void fnl_Crefisa(ref Dictionary<string, string> otipos)
    {
        otipos.Add("Nenhum", "");
        otipos.Add("10 - Pagamento de dividendos", "10");
        otipos.Add("20 - Pagamento de fornecedor", "20");
        otipos.Add("22 - Pagamento de contas, tributos e impostos", "22");
        otipos.Add("30 - Pagamento de salários", "30");
        otipos.Add("32 - Pagamento de honorários", "32");
        otipos.Add("50 - Pagamento de sinistros segurados", "50");
        otipos.Add("60 - Pagamento de despesas de viajante em trânsito", "60");
        otipos.Add("90 - Pagamento de benefícios", "90");
        otipos.Add("98 - Pagamentos diversos", "98");
    }

    /// <summary>
    /// Reached only from the cheque branch with bank 237 and layout_pe "1". Its codes are the same
    /// as the longer bank-237 credit list.
    /// </summary>
    private void fnl_OP_Bradesco_Mult(ref Dictionary<string, string> otipos)
    {
        otipos.Add("Nenhum", "");
        otipos.Add("10 - Pagamento de dividendos", "10");
        otipos.Add("20 - Pagamento de fornecedor", "20");
        otipos.Add("22 - Pagamento de contas, tributos e impostos", "22");
        otipos.Add("30 - Pagamento de salários", "30");
        otipos.Add("32 - Pagamento de honorários", "32");
        otipos.Add("50 - Pagamento de sinistros segurados", "50");
        otipos.Add("60 - Pagamento de despesas de viajante em trânsito", "60");
        otipos.Add("90 - Pagamento de benefícios", "90");
        otipos.Add("98 - Pagamentos diversos", "98");
        otipos.Add("99 - Exclusivo Bradesco", "99");
    }

    private void fnl_doc_Bradesco(ref Dictionary<string, string> otipos, string layout_pe)
    {
        // The layout-0 codes keep their leading zero ("01"), so the stored values are
        // two-character strings.
        if (layout_pe == "0")
        {
            otipos.Add("Nenhum", "");
            otipos.Add("01 - Crédito em conta corrente", "01");
            otipos.Add("02 - Pagamento de aluguel/Condomínios", "02");
            otipos.Add("03 - Pagamento de duplicatas/Títulos", "03");
            otipos.Add("04 - Pagamento de dividendos", "04");
            otipos.Add("05 - Pagamento de mensalidade escolares", "05");
            otipos.Add("06 - Pagamento de salário", "06");
            otipos.Add("07 - Pagamento de fornecedores/Honorários.", "07");
            otipos.Add("08 - Operações de câmbio/Fundos/Bolsa de valores", "08");
            otipos.Add("09 - Repasse de arrecadação/Pagamento de tributos", "09");
            otipos.Add("10 - Transferência internacional em reais", "10");
            otipos.Add("11 - TED para poupança", "11");
            otipos.Add("12 - TED para depósito judicial", "12");
            otipos.Add("13 - Pensão alimentícia", "13");
            otipos.Add("14 - Restituição de imposto de renda", "14");
            otipos.Add("99 - Outros", "99");
        }
        else
        {
            // This list is identical to the non-"0" credit list for the same bank, so either
            // branch yields the same codes.
            otipos.Add("Nenhum", "");
            otipos.Add("10 - Pagamento de dividendos", "10");
            otipos.Add("20 - Pagamento de fornecedor", "20");
            otipos.Add("22 - Pagamento de contas, tributos e impostos", "22");
            otipos.Add("30 - Pagamento de salários", "30");
            otipos.Add("32 - Pagamento de honorários", "32");
            otipos.Add("50 - Pagamento de sinistros segurados", "50");
            otipos.Add("60 - Pagamento de despesas de viajante em trânsito", "60");
            otipos.Add("90 - Pagamento de benefícios", "90");
            otipos.Add("98 - Pagamentos diversos", "98");
            otipos.Add("99 - Exclusivo Bradesco", "99");
        }
    }

    /// <summary>
    /// Used for bank 756 in all three branches. Its labels and codes match the bank-136 list entry
    /// for entry.
    /// </summary>
    private void fnl_Sicoob(ref Dictionary<string, string> otipos)
    {
        otipos.Add("Nenhum", "");
        otipos.Add("10 - Dividendos", "10");
        otipos.Add("20 - Fornecedor", "20");
        otipos.Add("22 - Contas, tributos e Impostos", "22");
        otipos.Add("30 - Salários", "30");
        otipos.Add("40 - Vendor", "40");
        otipos.Add("50 - Sinistros segurados", "50");
        otipos.Add("60 - Despesas viajante em trânsito", "60");
        otipos.Add("80 - Representantes / vendedores autorizados", "80");
        otipos.Add("90 - Benefícios", "90");
        otipos.Add("98 - Diversos", "98");
    }

    /// <summary>
    /// Only the transfer branch reaches this list, for codes 301 and 481.
    /// </summary>
    private void fnl_PJBank(ref Dictionary<string, string> otipos)
    {
        otipos.Add("Nenhum", "");
        otipos.Add("10 - Pagamento de dividendos", "10");
        otipos.Add("20 - Pagamento de fornecedor", "20");
        otipos.Add("22 - Pagamento de contas, tributos e impostos", "22");
        otipos.Add("30 - Pagamento de salários", "30");
        otipos.Add("32 - Pagamento de honorários", "32");
        otipos.Add("50 - Pagamento de sinistros segurados", "50");
        otipos.Add("60 - Pagamento de despesas de viajante em trânsito", "60");
        otipos.Add("90 - Pagamento de benefícios", "90");
        otipos.Add("98 - Pagamentos diversos", "98");
    }

    /// <summary>
    /// Bank 136 list, used by the credit, cheque and transfer branches.
    /// </summary>
    private void fnl_UnicredCoop(ref Dictionary<string, string> otipos)
    {
        otipos.Add("Nenhum", "");
        otipos.Add("10 - Dividendos", "10");
        otipos.Add("20 - Fornecedor", "20");
        otipos.Add("22 - Contas, tributos e Impostos", "22");
        otipos.Add("30 - Salários", "30");
        otipos.Add("40 - Vendor", "40");
        otipos.Add("50 - Sinistros segurados", "50");
        otipos.Add("60 - Despesas viajante em trânsito", "60");
        otipos.Add("80 - Representantes / vendedores autorizados", "80");
        otipos.Add("90 - Benefícios", "90");
        otipos.Add("98 - Diversos", "98");
    }

    /// <summary>
    /// Transfer list for bank 21. The credit branch uses a separate two-entry list for the same
    /// bank.
    /// </summary>
    private void fnl_doc_Banestes(ref Dictionary<string, string> otipos)
    {
        otipos.Add("Nenhum", "");
        otipos.Add("01 - Pagamento de impostos, tributos e taxas", "01");
        otipos.Add("02 - Pagamento à concessionárias de serviço público", "02");
        otipos.Add("03 - Pagamentos de dividendos", "03");
        otipos.Add("04 - Pagamento de salários", "04");
        otipos.Add("05 - Pagamento de fornecedores", "05");
        otipos.Add("06 - Pagamento de honorários", "06");
        otipos.Add("10 - Crédito em conta", "10");
        otipos.Add("99 - Outros", "99");
    }

    /// <summary>
    /// Bank 1 list, shared by the credit, cheque and transfer branches.
    /// </summary>
    private void fnl_BB(ref Dictionary<string, string> otipos)
    {
        otipos.Add("Nenhum", "");
        otipos.Add("20 - Pagamento fornecedores", "20");
        otipos.Add("30 - Pagamento salários", "30");
        otipos.Add("98 - Pagamento diversos", "98");
    }
    /// <summary>
    /// Bank 399 list, shared by the three branches. It is the only list with codes 31 and 33.
    /// </summary>
    private void fnl_HSBC(ref Dictionary<string, string> otipos) 
    {
        otipos.Add("Nenhum", "");
        otipos.Add("20 - Pagamento fornecedores", "20");
        otipos.Add("30 - Pagamento salários", "30");
        otipos.Add("31 - Pagamento adiantamentos", "31");
        otipos.Add("32 - Pagamento 13º", "32");
        otipos.Add("33 - Pagamento férias", "33");
    }
    /// <summary>
    /// Bank 104 list, shared by the three branches.
    /// </summary>
    private void fnl_CEF(ref Dictionary<string, string> otipos)
    {
        otipos.Add("Nenhum", "");
        otipos.Add("20 - Pagamento fornecedores", "20");
        otipos.Add("30 - Pagamento salários", "30");
        otipos.Add("90 - Pagamento benefícios", "90");
        otipos.Add("98 - Pagamento diversos", "98");
    }
    /// <summary>
    /// Credit list for bank 41. Its transfer list below uses different codes.
    /// </summary>
    private void fnl_credito_cc_Banrisul(ref Dictionary<string, string> otipos)
    {
        otipos.Add("Nenhum", "");
        otipos.Add("20 - Pagamento fornecedores", "20");
        otipos.Add("30 - Pagamento salários", "30");
        otipos.Add("98 - Pagamento diversos", "98");
    }
    /// <summary>
    /// Transfer codes for bank 41 keep the leading zero, for example "04" for salaries.
    /// </summary>
    private void fnl_doc_Banrisul(ref Dictionary<string, string> otipos)
    {
        otipos.Add("Nenhum", "");
        otipos.Add("04 - Pagamento salários", "04");
        otipos.Add("05 - Pagamento fornecedores", "05");
        otipos.Add("06 - Pagamento honorários", "06");
        otipos.Add("07 - Pagamento aluguéis e taxas de condomínio", "07");
        otipos.Add("08 - Pagamento duplicatas e títulos", "08");
        otipos.Add("10 - Crédito em conta", "10");
        otipos.Add("12 - Pagamento de boleto bancário em cartório", "12");
    }
    /// <summary>
    /// The only list reached through tipo_pagto "E", and only for bank 41.
    /// </summary>
    private void fnl_Concessionarias_Banrisul(ref Dictionary<string, string> otipos)
    {
        otipos.Add("Nenhum", "");
        otipos.Add("94 - Pagamento de arrecadação - Prefeituras, Água, Luz, etc", "94");
        otipos.Add("95 - Telecomunicações", "95");
    }
    /// <summary>
    /// Bank 33 list, shared by the three branches. Its codes mix account credits with tax and
    /// collection items.
    /// </summary>
    private void fnl_Santander(ref Dictionary<string, string> otipos)
    {
        otipos.Add("Nenhum", "");
        otipos.Add("01 - Crédito em conta corrente", "01");
        otipos.Add("03 - Transferências para outros bancos (TED CIP e TED STR)", "03");
        otipos.Add("05 - Crédito em conta poupança", "05");
        otipos.Add("10 - Ordem de pagamento / Recibo", "10");
        otipos.Add("11 - Pagamento de contas e tributos com código de barras", "11");
        otipos.Add("16 - DARF normal", "16");
        otipos.Add("17 - GPS - Guia da previdência social", "17");
        otipos.Add("18 - DARF Simples", "18");
        // This label contains curly quotes and a trailing space, so any lookup by key must match
        // that text exactly.
        otipos.Add("20 - Caixa “Autenticação” ", "20");
        otipos.Add("22 - GARE SP ICMS", "22");
        otipos.Add("23 - GARE SP DR", "23");
        otipos.Add("24 - GARE SP ITCMD", "24");
        otipos.Add("25 - IPVA SP e MG", "25");
        otipos.Add("26 - LICENCIAMENTO SP e MG", "26");
        otipos.Add("27 - DPVAT SP e MG", "27");
        otipos.Add("30 - Liquidação de títulos em carteira de cobrança próprio Santander Banespa", "30");
        otipos.Add("31 - Liquidação de títulos outros bancos", "31");
        otipos.Add("35 - Ordem de crédito por teleprocessamento - OCT", "35");
    }
    /// <summary>
    /// Fallback for bank codes with no case of their own. It is the only list carrying 15 and the
    /// "Fundos de investimentos" label for 40.
    /// </summary>
    private void fnl_OutrosBancos(ref Dictionary<string, string> otipos)
    {
        otipos.Add("Nenhum", "");
        otipos.Add("10 - Dividendos", "10");
        otipos.Add("15 - Debêntures", "15");
        otipos.Add("20 - Fornecedores", "20");
        otipos.Add("22 - Tributos", "22");
        otipos.Add("30 - Salários", "30");
        otipos.Add("40 - Fundos de investimentos", "40");
        otipos.Add("50 - Sinistros de seguros", "50");
        otipos.Add("60 - Despesas viajante em trânsito", "60");
        otipos.Add("80 - Representantes autorizados", "80");
        otipos.Add("90 - Benefícios", "90");
        otipos.Add("98 - Diversos", "98");
    }
    /// <summary>
    /// Bank 748 list: two purposes plus "Nenhum".
    /// </summary>
    private void fnl_Sicredi(ref Dictionary<string, string> otipos)
    {
        otipos.Add("Nenhum", "");
        otipos.Add("20 - Fornecedor", "20");
        otipos.Add("30 - Salários", "30");
    }
    /// <summary>
    /// Credit-only list for bank 21, reached only from the credit branch.
    /// </summary>
    private void fnl_Banestes(ref Dictionary<string, string> otipos)
    {
        otipos.Add("01 - Crédito em conta corrente", "01");
        otipos.Add("02 - Salários", "02");
    }

    public Dictionary<string, string> rdTpConta_Tipo(string codbanco)
    {
        // Unlike the purpose lists, codbanco is compared as a string here. "301" and "481" match,
        // but "0301", " 301" or null fall to the other list, and non-numeric input never throws.
        Dictionary<string, string> lst_rd = new Dictionary<string, string>();
        //Setar rdb Tipo de conta caso for PJBank, setar opção PESSOAL(conta corrente) em sua sequencia != Outros bancos.
        if (codbanco == "301" || codbanco == "481")
            rdTpConta_PJBank(ref lst_rd);
        else
            rdTpConta_Outros(ref lst_rd);

        return lst_rd;
    }

    /// <summary>
    /// Only two account codes here, "01" and "02"; the other list also has both, labelled as
    /// individual accounts.
    /// </summary>
    private void rdTpConta_PJBank(ref Dictionary<string, string> otipos)
    {
        otipos.Add("Nenhum", "");
        otipos.Add("Conta Corrente", "01");
        otipos.Add("Poupança", "02");
    }

    /// <summary>
    /// Values come in joint/individual pairs: 11/01 for checking, 12/02 for savings and 04/05 for
    /// judicial-deposit accounts.
    /// </summary>
    private void rdTpConta_Outros(ref Dictionary<string, string> otipos)
    {
        otipos.Add("Nenhum", "");
        otipos.Add("Conta corrente conjunta", "11");
        otipos.Add("Conta corrente individual", "01");
        otipos.Add("Conta poupança conjunta", "12");
        otipos.Add("Conta poupança individual", "02");
        otipos.Add("Conta deposito judicial/Consignada conjunta", "04");
        otipos.Add("Conta deposito judicial/Consignada individual", "05");
    }

    /// <summary>
    /// Builds a new dictionary on every call through a collection initializer. The initializer
    /// calls Add for each pair, so a repeated label would throw ArgumentException at run time. Keys
    /// are full labels and values are four-digit codes, with "Não Informado" mapped to "0". A
    /// caller changing the result does not affect later calls.
    /// </summary>
    public Dictionary<string, string> CodigosPagtoGPS()
    {
        return new Dictionary<string, string>
        {
        {"Não Informado","0"},
        {"1007 - Contribuinte individual - Recolhimento mensal - NIT/PIS/PASEP","1007"},
        {"1104 - Contribuinte individual - Recolhimento trimestral NIT /PIS/PASEP ","1104"},
        {"1120 - Contribuinte individual - Recolhimento mensal - Com dedução de 45 % (Lei n.º 9.876/99) - NIT/PIS/PASEP","1120"},
        {"1147 - Contribuinte individual - Recolhimento trimestral - Com dedução de 45 % (Lei n.º 9.876/99) - NIT/PIS/PASEP","1147"},
        {"1201 - GRC contribuinte individual - DEBCAD (Preenchimento exclusivo pelo INSS)","1201"},
        {"1406 - Segurado facultativo - Recolhimento mensal - NIT/PIS/PASEP ","1406"},
        {"1457 - Segurado facultativo - Recolhimento trimestral - NIT/PIS/PASEP","1457"},
        {"1503 - Segurado especial - Recolhimento mensal - NIT/PIS/PASEP","1503"},
        {"1554 - Segurado especial - Recolhimento trimestral - NIT/PIS/PASEP","1554"},
        {"1600 - Empregado doméstico - Recolhimento mensal - NIT/PIS/PASEP","1600"},
        {"1651 - Empregado doméstico - Recolhimento trimestral - NIT/PIS/PASEP","1651"},
        {"1708 - Reclamatória trabalhista - NIT/PIS/PASEP","1708"},
        {"2003 - Empresas optantes pelo simples CNPJ","2003"},
        {"2100 - Empresas em geral CNPJ","2100"},
        {"2119 - Empresas em geral CNPJ - Recolhimento exclusivo para outras entidades","2119"},
        {"2208 - Empresas em geral CEI","2208"},
        {"2216 - Empresas em geral CEI - Recolhimento exclusivo para outras entidades (SESC, SESI, SENAI, etc.)","2216"},
        {"2305 - Entidades filantrópicas com isenção total ou parcial CNPJ","2305"},
        {"2321 - Entidades filantrópicas com isenção total ou parcial CEI","2321"},
        {"2402 - Órgãos do poder público CNPJ","2402"},
        {"2429 - Órgãos do poder público CEI","2429"},
        {"2437 - Órgãos do poder público - CNPJ - Recolhimento sobre aquisição de produto rural do produtor rural pessoa física","2437"},
        {"2445 - Orgãos do poder público - CNPJ - Recolhimento sobre contratação de transportador rodoviário autônomo.","2445"},
        {"2500 - Recolhimento sobre a receita bruta de espetáculos desportivos e contratos de patrocínio CNPJ","2500"},
        {"2607 - Recolhimento sobre a Comercialização de Produto Rural CNPJ/MF","2607"},
        {"2615 - Recolhimento sobre a comercialização de produto rural - CNPJ - exclusivo para outras entidades (SENAR)","2615"},
        {"2631 - Contribuição retida sobre a NF/Fatura da empresa prestadora de serviço CNPJ","2631"},
        {"2640 - Contribuição retida sobre NF/fatura da prestadora de serviço - CNPJ","2640"},
        {"2658 - Contribuição retida sobre a NF/Fatura da empresa prestadora de serviço CEI","2658"},
        {"2682 - Contribuição retida sobre NF/Fatura da prestadora de serviço - CEI","2682"},
        {"2704 - Recolhimento sobre a comercialização de produto rural CEI","2704"},
        {"2712 - Recolhimento sobre a comercialização de produto rural CEI - exclusivo para outras entidades (SENAR)","2712"},
        {"2801 - Reclamatória trabalhista CEI","2801"},
        {"2810 - Reclamatória trabalhista CEI recolhimento exclusivo para outras entidades (SESC, SESI, SENAI, etc.)","2810"},
        {"2909 - Reclamatória trabalhista CNPJ","2909"},
        {"2917 - Reclamatória trabalhista - CNPJ - Recolhimento exclusivo para outras entidades (SESC, SESI, SENAI, etc.)","2917"},
        {"2950 - Acordo Perante Comissão de Conciliação Prévia, Dissídio ou Acordo Coletivo e Convenção Coletiva - CNPJ","2950"},
        {"2976 - Acordo Perante Comissão de Conciliação Prévia, Dissídio ou Acordo Coletivo e Convenção Coletiva - CNPJ - Pagamento exclusivo para Outras Entidades (SESC, SESI, SENAI, etc.)","2976"},
        {"3000 - ACAL CNPJ","3000"},{"3107 - ACAL CEI","3107"},
        {"3204 - GRC Contribuição de empresa normal DEBCAD (Preenchimento exclusivo pelo INSS)","3204"},
        {"4006 - Pagamento de débito DEBCAD (Preenchimento exclusivo pelo INSS)","4006"},
        {"4103 - Pagamento de débito CNPJ (Preenchimento exclusivo pelo INSS)","4103"},
        {"4141 - PERT - Previdenciário - Pessoa Jurídica","4141"},
        {"4142 - PERT - Previdenciário - Pessoa Física","4142"},
        {"4200 - Pagamento de débito administrativo número do título de cobrança (Preenchimento exclusivo pelo INSS)","4200"},
        {"4308 - Pagamento de parcelamento administrativo número do título de cobrança (Preenchimento exclusivo pelo INSS)","4308"},
        {"4316 - Pagto de parcelamento de clube de futebol - CNPJ - (5% da receita bruta destinada ao clube de futebol)","4316"},
        {"6009 - Pagamento de Divisão Ativa Débito Referência (Preenchimento exclusivo pelo INSS)","6009"},
        {"6106 - Pagamento de dívida ativa parcelamento referência (Preenchimento exclusivo pelo INSS)","6106"},
        {"6203 - Recebimento de crédito ou de dívida Ativa - Ação judicial referência","6203"},
        {"6300 - Pagamento de dívida ativa, cobrança amigável referência (Preenchimento exclusivo pelo INSS)","6300"},
        {"6408 - Conversão em receita de depósito judicial casos anteriores à Lei n° 9.703/98 CNPJ","6408"},
        {"6432 - Conversão em receita de depósito judicial casos anteriores à Lei n° 9.703/98 CEI","6432"},
        {"6440 - Conversão em receita de depósito judicial casos anteriores à Lei No 9.703 -98 DEBCAD","6440"},
        {"6459 - Conversão em receita de depósito judicial casos anteriores à Lei No 9.703 -98 NB","6459"},
        {"6467 - Conversão em receita de depósito judicial casos anteriores à Lei No 9.703 -98 NIT/PIS/PASEP","6467"},
        {"8001 - Financiamento imobiliário referência (Preenchimento exclusivo pelo INSS)","8001"},
        {"8109 - Aluguéis referência (Preenchimento exclusivo pelo INSS)","8109"},
        {"8133 - Condomínio a título de reembolso referência (Preenchimento exclusivo pelo INSS)","8133"},
        {"8141 - Parcelamento de financiamento imobiliário referência (Preenchimento exclusivo pelo INSS)","8141"},
        {"8150 - Parcelamento de aluguéis referência (Preenchimento exclusivo pelo INSS)","8150"},
        {"8168 - Taxa de ocupação - Referência (Preenchimento exclusivo pelo INSS)","8168"},
        {"8176 - Impostos e taxas a título de reembolso referência (Preenchimento exclusivo pelo INSS)","8176"},
        {"8206 - Alienação de bens imóveis referência (Preenchimento exclusivo pelo INSS)","8206"},
        {"8257 - Alienação de bens móveis referência (Preenchimento exclusivo pelo INSS)","8257"},
        {"9008 - Devolução de benefício NB (Preenchimento exclusivo pelo INSS)","9008"}};

    }

    /// <summary>
    /// Returns the third item of the list fetched for the GLB_ContaCaixa parameter, or null when
    /// that list has fewer than three items.
    /// </summary>
    public string PesquisaContaCaixa()
    {
        ArrayList searchResult = null;
        ParamSistema paramsistema = new ParamSistema();

        try
        {
            // The parameter name is passed with single quotes inside the string itself.
            searchResult = paramsistema.ListaParametros_Sistema(0, "'GLB_ContaCaixa'", "GLB");
            // Index 2 is the value read: a three-item result returns item [2].ToString(), while a
            // two-item result returns null. A null searchResult would throw at Count and land in
            // the generic catch.
            if (searchResult.Count >= 3)
                return searchResult[2].ToString();
            else
                return null;

        }
        catch (GoException ex)
        {
            // Each catch throws a new exception of the kind it caught, carrying only the message.
            // Callers can catch the same types and read the same text, but the original exception
            // is not attached as inner.
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            // Runs on both return and throw, and only clears the local reference.
            paramsistema = null;
        }
    }

    public double Pesquisa_Valor_Ted()
    {
        ParamSistema paramsistema = new ParamSistema();
        double valor_ted = 0;

        try
        {
            return valor_ted;

        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Runs the stored procedure GLBSP_CONTAS_PAGAR_CATALOGO_INFO_LISTA with catalog id, system and
    /// user, and returns the DataSet that ExecuteQuery fills.
    /// </summary>
    public DataSet PesquisarCatalogos(double? idCatalogo, int sistema, string usuario)
    {

        DataSet dt = new DataSet();
        DALTelmerix.csDALTelmerix dao = new DALTelmerix.csDALTelmerix();
        DbCommand cmdSql = dao.Cria_Comando("GLBSP_CONTAS_PAGAR_CATALOGO_INFO_LISTA");
        cmdSql.CommandType = CommandType.StoredProcedure;

        DbParameter[] p = new DbParameter[3];
        p[0] = dao.Cria_Parametro("@p_ID_CATALOGO");
        p[1] = dao.Cria_Parametro("@p_SISTEMA");
        p[2] = dao.Cria_Parametro("@p_USUARIO");

        for (int i = 0; i < p.Length; i++)
        {
            // All three parameters are marked nullable before any value is set.
            p[i].IsNullable = true;
        }
        // A double? without a value is boxed as a null reference, not as DBNull.Value.
        p[0].Value = idCatalogo;
        p[1].Value = sistema;
        p[2].Value = usuario;

        // Parameters are added in array order 0 to 2, matching the names created above.
        cmdSql.Parameters.AddRange(p);

        try
        {
            // The DataSet and command go by ref, with "table" passed as the third argument. The
            // same dt instance is returned.
            dao.ExecuteQuery(ref cmdSql, ref dt, "table");

            return dt;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Returns false at the first required parameter whose value equals string.Empty, and true only
    /// after every check passes. Checks run in three groups: common account and date keys, then
    /// five payment keys whose prefix depends on the system code, then four supplier keys.
    /// </summary>
    public bool VerificaParametrosContas()
    {
        ParamContasPagar parametros = new ParamContasPagar();
        // Loaded once here; every check below reads from parametros.prm.
        parametros.ListarParametros();
        // Read once, so all branches below use the same system code.
        int emp = BaseUtility.GetCodigoSistema();
        if (parametros.prm["GLB_ContaCaixa"] == string.Empty)
            return false;
        if (parametros.prm["CND_DiaINSS"] == string.Empty)
            return false;
        if (parametros.prm["CND_DiaIRRF"] == string.Empty)
            return false;
        if (parametros.prm["CND_DiaCSLL_2Quinzena"] == string.Empty)
            return false;
        if (parametros.prm["CND_TipoVenctoIrrf"] == string.Empty)
            return false;
        if (parametros.prm["CND_ConfDocPagar"] == string.Empty)
            return false;
        if (parametros.prm["CND_ConfDocContabil"] == string.Empty)
            return false;
        // System 90 checks IMV_-prefixed payment keys, 88 checks GER_ keys and any other code
        // checks CND_ keys. The five suffixes are the same in each group.
        if (emp == 90)
        {
            if (parametros.prm["IMV_PagamentoISSQN"] == string.Empty)
                return false;
            if (parametros.prm["IMV_PagamentoINSS"] == string.Empty)
                return false;
            if (parametros.prm["IMV_PagamentoIRRF"] == string.Empty)
                return false;
            if (parametros.prm["IMV_PagamentoCSLL"] == string.Empty)
                return false;
            if (parametros.prm["IMV_PagamentoINSSDCTFWeb"] == string.Empty)
                return false;
        }
        else if (emp == 88)
        {
            if (parametros.prm["GER_PagamentoISSQN"] == string.Empty)
                return false;
            if (parametros.prm["GER_PagamentoINSS"] == string.Empty)
                return false;
            if (parametros.prm["GER_PagamentoIRRF"] == string.Empty)
                return false;
            if (parametros.prm["GER_PagamentoCSLL"] == string.Empty)
                return false;
            if (parametros.prm["GER_PagamentoINSSDCTFWeb"] == string.Empty)
                return false;
        }
        else
        {
            if (parametros.prm["CND_PagamentoISSQN"] == string.Empty)
                return false;
            if (parametros.prm["CND_PagamentoINSS"] == string.Empty)
                return false;
            if (parametros.prm["CND_PagamentoIRRF"] == string.Empty)
                return false;
            if (parametros.prm["CND_PagamentoCSLL"] == string.Empty)
                return false;
            if (parametros.prm["CND_PagamentoINSSDCTFWeb"] == string.Empty)
                return false;
        }

        // Supplier keys keep the CND_ prefix whatever the system code.
        if (parametros.prm["CND_FornecedorISSQN"] == string.Empty)
            return false;
        if (parametros.prm["CND_FornecedorINSS"] == string.Empty)
            return false;
        if (parametros.prm["CND_FornecedorIRRF"] == string.Empty)
            return false;
        if (parametros.prm["CND_FornecedorCSLL"] == string.Empty)
            return false;

        return true;
    }

    public DataTable ListarInfosCatalogo(int? idlancto)
    {
        // A null idlancto becomes 0 before going into the SQL text. String concatenation writes
        // the int? as its decimal digits.
        idlancto = idlancto == null ? 0 : idlancto;
        DALTelmerix.csDALTelmerix dao = new DALTelmerix.csDALTelmerix();
        DataTable dttable = new DataTable();
        // The inner query takes the single link row with the highest id_catalogo for this id_lcto
        // and tipo_lcto 'P'. The join then returns every chave/valor row of that catalog, and no
        // matching link gives an empty table. The nolock hints read without taking shared locks.
        DbCommand SQLCommand = dao.Cria_Comando("Select x.id_catalogo, g.chave, g.valor, x.id_lcto From glbCatalogo_Info as g (nolock) " +
            "Inner Join(Select top 1 id_catalogo, id_lcto From Glbcatalogo_Lcto(nolock) Where tipo_lcto = 'P' and id_lcto = "+idlancto+" Order By id_catalogo desc ) as x on x.id_catalogo = g.id_catalogo");
        SQLCommand.CommandType = CommandType.Text;

        try
        {
            // dttable is filled by ref, and the same instance is returned.
            dao.ExecuteQuery(ref SQLCommand, ref dttable);
            return dttable;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    public DataTable ListarInfosCatalogoFaturasMensais(int? idlancto)
    {
        // Same null-to-0 handling as ListarInfosCatalogo.
        idlancto = idlancto == null ? 0 : idlancto;
        DALTelmerix.csDALTelmerix dao = new DALTelmerix.csDALTelmerix();
        DataTable dttable = new DataTable();
        // Identical to ListarInfosCatalogo except that tipo_lcto is not filtered, so the newest
        // catalog linked to the id_lcto is used whatever its type. For example, if id_lcto 5 links
        // to catalog 7 with type P and catalog 9 with another type, this returns catalog 9's rows
        // while ListarInfosCatalogo returns catalog 7's.
        DbCommand SQLCommand = dao.Cria_Comando("Select x.id_catalogo, g.chave, g.valor, x.id_lcto From glbCatalogo_Info as g (nolock) " +
            "Inner Join(Select top 1 id_catalogo, id_lcto From Glbcatalogo_Lcto(nolock) Where id_lcto = " + idlancto + " Order By id_catalogo desc ) as x on x.id_catalogo = g.id_catalogo");
        SQLCommand.CommandType = CommandType.Text;

        try
        {
            // As above, the filled table is returned, with zero rows when no link matches.
            dao.ExecuteQuery(ref SQLCommand, ref dttable);
            return dttable;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }
}
