/*
 * Supplies a fixed, in-memory list of income nature codes ("natureza de rendimentos"), grouped
 * under group codes 10, 13, 15, 17 and 19, and checks a code against that list.
 * DadosNaturezaRendimentos builds a new DataTable on every call, and ValidaNaturezaRendimentos
 * calls it and filters on the code column. No database or file is read, so changing the accepted
 * codes means editing the rows in this class. Validation either returns quietly or throws
 * GoExceptionOperacional, and it treats a null or empty code as acceptable.
 */
using System.Data;
using System.Linq;

/// <summary>
/// Summary description for NaturezaRendimentos
/// </summary>
public class NaturezaRendimentos
{
    /// <summary>
    /// Construtor default.
    /// </summary>
    public NaturezaRendimentos()
    {
    }

    /// <summary>
    /// Gera o datatable de natureza de rendimentos
    /// </summary>
    /// <returns>datable com as naturezas de rendimentos</returns>
    public DataTable DadosNaturezaRendimentos()
    {
        // A new table is created and filled on every call, so callers may change the returned
        // table without affecting later calls or validations.
        DataTable dtNaturezaRend = new DataTable();
        // Rows.Add below fills these five columns by position, in exactly this order: group label,
        // group description, code, code description, then GRAU; adding or reordering a column
        // means changing every row to match, and a row with more values than columns makes
        // Rows.Add throw ArgumentException.
        dtNaturezaRend.Columns.Add("grupo", typeof(string));
        dtNaturezaRend.Columns.Add("grupo_denominacao", typeof(string));
        // Holds the code that ValidaNaturezaRendimentos searches; the code is stored as text, so
        // the filter compares strings and "10001" matches while "010001" or "10001 " does not.
        dtNaturezaRend.Columns.Add("naturezaRend", typeof(string));
        dtNaturezaRend.Columns.Add("div_naturezaRend", typeof(string));
        // Every row below sets this column to "2"; nothing in this class reads it.
        dtNaturezaRend.Columns.Add("GRAU", typeof(string));
        // Group 10 has ten rows, codes 10001 to 10010 with no gaps; every row repeats the group
        // label and group description next to its own code and description.
        dtNaturezaRend.Rows.Add("Grupo 10", "Rendimento do Trabalho e da Previdência Social", "10001", "Rendimento decorrente do trabalho com vínculo empregatício", "2");
        dtNaturezaRend.Rows.Add("Grupo 10", "Rendimento do Trabalho e da Previdência Social", "10002", "Rendimento decorrente do trabalho sem vínculo empregatício", "2");
        dtNaturezaRend.Rows.Add("Grupo 10", "Rendimento do Trabalho e da Previdência Social", "10003", "Rendimento decorrente do trabalho pago a trabalhador avulso", "2");
        dtNaturezaRend.Rows.Add("Grupo 10", "Rendimento do Trabalho e da Previdência Social", "10004", "Participação nos lucros ou resultados (PLR)", "2");
        dtNaturezaRend.Rows.Add("Grupo 10", "Rendimento do Trabalho e da Previdência Social", "10005", "Benefício de Regime Próprio de Previdência Social", "2");
        dtNaturezaRend.Rows.Add("Grupo 10", "Rendimento do Trabalho e da Previdência Social", "10006", "Benefício do Regime Geral de Previdência Social", "2");
        dtNaturezaRend.Rows.Add("Grupo 10", "Rendimento do Trabalho e da Previdência Social", "10007", "Rendimentos relativos a prestação de serviços de Transporte Rodoviário Internacional de Carga, Auferidos por Transportador Autônomo Pessoa Física, Residente na República do Paraguai, considerado como Sociedade Unipessoal nesse País", "2");
        dtNaturezaRend.Rows.Add("Grupo 10", "Rendimento do Trabalho e da Previdência Social", "10008", "Honorários advocatícios de sucumbência recebidos pelos advogados e procuradores públicos de que trata o art. 27 da Lei nº 13.327", "2");
        dtNaturezaRend.Rows.Add("Grupo 10", "Rendimento do Trabalho e da Previdência Social", "10009", "Auxílio moradia", "2");
        dtNaturezaRend.Rows.Add("Grupo 10", "Rendimento do Trabalho e da Previdência Social", "10010", "Bolsa ao médico residente", "2");
        // Group 13 has only code 13002, so any other 13xxx code fails validation.
        dtNaturezaRend.Rows.Add("Grupo 13", "Rendimento de Direitos (Royalties)", "13002", "Rendimentos de Locação ou Sublocação", "2");
        // Group 15 is the largest block, with 53 rows: 15001 to 15052 in sequence, then 15099;
        // codes 15053 to 15098 do not exist here and are rejected by ValidaNaturezaRendimentos.
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15001", "Importâncias pagas ou creditadas a cooperativas de trabalho relativas a serviços pessoais que lhes forem prestados por associados destas ou colocados à disposição", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15002", "Importâncias pagas ou creditadas a associações de profissionais ou assemelhadas, relativas a serviços pessoais que lhes forem prestados por associados destas ou colocados à disposição", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15003", "Remuneração de Serviços de administração de bens ou negócios em geral, exceto consórcios ou fundos mútuos para aquisição de bens", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15004", "Remuneração de Serviços de advocacia", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15005", "Remuneração de Serviços de análise clínica laboratorial", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15006", "Remuneração de Serviços de análises técnicas", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15007", "Remuneração de Serviços de arquitetura", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15008", "Remuneração de Serviços de assessoria e consultoria técnica, exceto serviço de assistência técnica prestado a terceiros e concernente a ramo de indústria ou comércio explorado pelo prestador do serviço", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15009", "Remuneração de Serviços de assistência social", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15010", "Remuneração de Serviços de auditoria", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15011", "Remuneração de Serviços de avaliação e perícia", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15012", "Remuneração de Serviços de biologia e biomedicina", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15013", "Remuneração de Serviços de cálculo em geral", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15014", "Remuneração de Serviços de consultoria", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15015", "Remuneração de Serviços de contabilidade", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15016", "Remuneração de Serviços de desenho técnico", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15017", "Remuneração de Serviços de economia", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15018", "Remuneração de Serviços de elaboração de projetos", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15019", "Remuneração de Serviços de engenharia, exceto construção de estradas, pontes, prédios e obras assemelhada", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15020", "Remuneração de Serviços de ensino e treinamento", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15021", "Remuneração de Serviços de estatística", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15022", "Remuneração de Serviços de fisioterapia", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15023", "Remuneração de Serviços de fonoaudiologia", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15024", "Remuneração de Serviços de geologia", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15025", "Remuneração de Serviços de leilão", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15026", "Remuneração de Serviços de medicina, exceto aquela prestada por ambulatório, banco de sangue, casa de saúde, casa de recuperação ou repouso sob orientação médica, hospital e pronto - socorro", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15027", "Remuneração de Serviços de nutricionismo e dietética", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15028", "Remuneração de Serviços de odontologia", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15029", "Remuneração de Serviços de organização de feiras de amostras, congressos, seminários, simpósios e congêneres", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15030", "Remuneração de Serviços de pesquisa em geral", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15031", "Remuneração de Serviços de planejamento", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15032", "Remuneração de Serviços de programação", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15033", "Remuneração de Serviços de prótese", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15034", "Remuneração de Serviços de psicologia e psicanálise", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15035", "Remuneração de Serviços de química", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15036", "Remuneração de Serviços de radiologia e radioterapia", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15037", "Remuneração de Serviços de relações públicas", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15038", "Remuneração de Serviços de serviço de despachante", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15039", "Remuneração de Serviços de terapêutica ocupacional", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15040", "Remuneração de Serviços de tradução ou interpretação comercial", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15041", "Remuneração de Serviços de urbanismo", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15042", "Remuneração de Serviços de veterinária", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15043", "Remuneração de Serviços de Limpeza", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15044", "Remuneração de Serviços de Conservação/Manutenção, exceto reformas e obras assemelhadas", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15045", "Remuneração de Serviços de Segurança / Vigilância / Transporte de valores", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15046", "Remuneração de Serviços Locação de Mão de obra", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15047", "Remuneração de Serviços de Assessoria Creditícia, Mercadológica, Gestão de Crédito, Seleção e Riscos e Administração de Contas a Pagar e a Receber", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15048", "Pagamentos Referentes à Aquisição de Autopeças", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15049", "Pagamentos a entidades imunes ou isentas – IN RFB 1.234 / 2012", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15050", "Pagamento a título de transporte internacional de valores efetuado por empresas nacionais estaleiros navais brasileiros nas atividades de conservação, modernização, conversão e reparo de embarcações pré - registradas ou registradas no Registro Especial Brasileiro(REB)", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15051", "Pagamento efetuado a empresas estrangeiras de transporte de valores", "2");
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15052", "Demais comissões, corretagens, ou qualquer outraimportância paga/creditada pela representação comercial ou pela mediação na realização de negócios civis e comerciais, que não se enquadrem nas situações listadas nos códigos do grupo 20", "2");
        // 15099 is the last group 15 row and breaks the sequence; for example 15052 is accepted,
        // 15060 throws, and 15099 is accepted.
        dtNaturezaRend.Rows.Add("Grupo 15", "Rendimento Pago/Creditado a Pessoa Jurídica", "15099", "Demais Rendimentos de serviços técnicos, de assistência técnica, de assistência administrativa e semelhantes", "2");
        // Group 17 has one code, 17004; its long group description is stored as a single string in
        // grupo_denominacao.
        dtNaturezaRend.Rows.Add("Grupo 17", "Rendimentos pagos/creditados EXCLUSIVAMENTE por órgãos da administração federal direta, autarquias e fundações federais, empresas públicas, sociedades de economia mista e demais entidades em que a União, direta ou indiretamente detenha a maioria do capital social sujeito a voto, e que recebam recursos do Tesouro Nacional", "17004", "Construção civil por empreitada com emprego de materiais", "2");
        // Group 19 has two codes, 19001 and 19009; the R-4040 wording in the description is data
        // only, and validation accepts these codes like any other.
        dtNaturezaRend.Rows.Add("Grupo 19", "Pagamento a Beneficiário não Identificado – Uso exclusivo para o evento R-4040", "19001", "Pagamento de remuneração indireta a Beneficiário não identificado", "2");
        dtNaturezaRend.Rows.Add("Grupo 19", "Pagamento a Beneficiário não Identificado – Uso exclusivo para o evento R-4040", "19009", "Pagamento a Beneficiário não identificado", "2");

        // The table holds 67 rows in total (10 + 1 + 53 + 1 + 2), ordered by code.
        return dtNaturezaRend;
    }
    /// <summary>
    /// Valida a natureza de rendimentos
    /// </summary>
    /// <param name="nroNaturezaRend"> natureza de rendimentos a ser validada</param>
    public void ValidaNaturezaRendimentos(string nroNaturezaRend)
    {
        // A null or empty code counts as valid, so an empty field passes; the only check is
        // whether a non-empty value exists in the table.
        if (string.IsNullOrEmpty(nroNaturezaRend))
        {
            return;
        }

        // Builds a filter such as naturezaRend = '15010' and counts the matching rows through LINQ
        // Count() on the DataRow array. Each single quote is doubled so that a value like A'B
        // becomes 'A''B' and is compared as text instead of breaking the filter expression; such a
        // value finds no row and leads to the exception below. The table is rebuilt on every
        // validation.
        if (DadosNaturezaRendimentos().Select("naturezaRend = '" + nroNaturezaRend.Replace("'", "''") + "'").Count() == 0)
        {
            // Reached when the code is not empty and matches no row, for example "15053" or
            // "99999"; a match on any of the 67 codes returns without doing anything else.
            throw new GoExceptionOperacional("Código da natureza de rendimentos inválido.");
        }
    }
}
