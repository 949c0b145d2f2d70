/*
 * Builds an in-memory DataTable that maps integer occurrence codes to four text columns (a
 * description, a suggested action, a position range and a list of field codes) and answers lookups
 * by code. The constructor first defines the five columns and then fills in the rows, so the table
 * is complete before any caller can reach GetOcorrencia. Each instance owns its own table, and
 * nothing is static or shared between instances. A lookup filters the table by code and returns
 * the first matching row, or null when the code is not listed.
 */
using System;
using System.Data;

/// <summary>
/// The table can be reached from outside only through the rows GetOcorrencia returns. No public
/// member adds or removes rows, so the contents are fixed once construction finishes, unless a
/// caller edits a returned row.
/// </summary>
public class OcorrenciaArquivoNIS
{
	/// <summary>
	/// Created by the constructor and never replaced afterwards. GetOcorrencia depends on this
	/// field being non-null, and that holds for any instance whose constructor completed.
	/// </summary>
	private DataTable oDtOcorrencia;
	/// <summary>
	/// All the work happens at construction: 141 rows are added to a new table each time. A caller
	/// that makes many lookups can keep one instance instead of building a table per lookup.
	/// </summary>
	public OcorrenciaArquivoNIS()
	{
		// Must run before MontarDataTable. Rows are added as five-element arrays, and Rows.Add
		// throws when an array is longer than the table's column count, so filling an empty table
		// would fail.
		CriarDataTableOcorrencia();
		// Runs once the schema exists. When it returns, the table is fully populated, and no other
		// member of this class changes its rows.
		MontarDataTable();
	}
	/// <summary>
	/// Defines the schema, and the column order matters. Each row array in MontarDataTable is
	/// mapped to columns by index: code first, then description, action, position and field.
	/// </summary>
	private void CriarDataTableOcorrencia()
	{
		// A fresh table with no primary key set. Lookups therefore use Select with a filter
		// expression; Rows.Find would throw without a key.
		oDtOcorrencia = new DataTable();
		// Type.GetType with the full name resolves to the same type as typeof(int). Because the
		// column is an integer, the filter in GetOcorrencia compares numbers: a lookup of 1307
		// matches the row added with the int 1307.
		oDtOcorrencia.Columns.Add("CodOcorrencia", System.Type.GetType("System.Int32"));
		// Every row added here has a non-empty description, so a row found by GetOcorrencia always
		// carries a message text.
		oDtOcorrencia.Columns.Add("Descricao", System.Type.GetType("System.String"));
		// Acao is an empty string, not DBNull, for codes with no suggested action (1093, for
		// example). Reading it as a string therefore works for every row here.
		oDtOcorrencia.Columns.Add("Acao", System.Type.GetType("System.String"));
		// Posicao holds ranges as text rather than numbers. Entries look like '12 a 29', '30 a
		// 40/54 a 233' or are empty, and nothing in this class parses them, so their format is
		// whatever each row supplies.
		oDtOcorrencia.Columns.Add("Posicao", System.Type.GetType("System.String"));
		// Campo is also plain text and can list several codes in one string, such as
		// '197,292,391'. It is stored exactly as given, with no splitting or validation.
		oDtOcorrencia.Columns.Add("Campo", System.Type.GetType("System.String"));

	}

	/// <summary>
	/// Fills the table with one row per code, in the order listed. Each array must hold exactly
	/// five values in column order with an int first, because Rows.Add converts each value to its
	/// column's type and throws if a value cannot be converted. No primary key or unique constraint
	/// is set, so adding a code that already exists creates a second row rather than failing or
	/// replacing the first.
	/// </summary>
	private void MontarDataTable()
	{
		// Empty strings mark columns with no content. Every text column of every row added here
		// therefore reads back as a string, never DBNull.
		oDtOcorrencia.Rows.Add(new object[] { 1021, "Código origem inválido", "Preencher com o código '000000000000000001'", "12 a 29", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1030, "Tipo operação inválido", "Informar 'I' – inclusão", "54 a 233", "902" });
		// A row can fill Campo while leaving Acao and Posicao empty, as this one does. The columns
		// are independent, so a caller cannot infer one column's presence from another's.
		oDtOcorrencia.Rows.Add(new object[] { 1093, "Data menor do que data corrente", "", "", "903" });
		oDtOcorrencia.Rows.Add(new object[] { 1108, "Código município nascimento da pessoa inválido", "", "", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1118, "Componente obrigatório do campo com erro ou não informado", "", "", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1119, "Código de campo não previsto", "Informar 'Tipo de Operação' no sequencial de registro lógico '000' do Detalhe", "54 a 233", "902" });
		oDtOcorrencia.Rows.Add(new object[] { 1120, "Operação rejeitada pela crítica do layout padrão", "Informar 'I' - inclusão", "54 a 233", "902" });
		oDtOcorrencia.Rows.Add(new object[] { 1123, "Componente não permitido do campo informado", "", "", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1124, "Número do lay-out não númerico ou zerado", "", "", "908" });
		oDtOcorrencia.Rows.Add(new object[] { 1125, "Volume para a Origem excede o limite máximo permitido", "Reduzir quantidade de registros no arquivo", "", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1128, "Total de municípios ou empresas informado não confere", "Preencher Quantidade correspondente ao Total de Empresas existentes no arquivo", "54 a 233", "420" });
		oDtOcorrencia.Rows.Add(new object[] { 1130, "Tipo de remessa inválido", "Preencher com 'O' - (original) ou 'R' - (retificadora)", "54 a 233", "413" });
		oDtOcorrencia.Rows.Add(new object[] { 1147, "Sequencial de registro lógico não zerado para o campo 0902", "O campo 0902 somente tem um sequencial e deve ser igual a 00", "50,51", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1148, "Sequencial de registro lógico fora de sequencia", "Os sequenciais de registro lógico devem ser em ordem crescente com início em 00", "43 a 45", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1150, "Tipo de vínculo inválido", "", "", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1164, "Preenchimento inválido. Informação não acatada.", "", "", "" });
        oDtOcorrencia.Rows.Add(new object[] { 1170, "Alteração/exclusão de certidão não possivel pelo número excessivo de certidões para a inscrição na base", "", "", "" });
        // Some codes describe the outcome for a whole file or record rather than a single field.
        // Rows of this kind leave Posicao and Campo empty.
        oDtOcorrencia.Rows.Add(new object[] { 1202, "Arquivo acatado para processamento, com erros restritivos", "Avaliar nas demais linhas a mensagem com o erro específico", "", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1203, "Arquivo acatado para processamento, sem erros de crítica", "Não há ação a ser realizada para essa mensagem", "", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1204, "Arquivo não compatível com o layout padrão do sistema", "Avaliar Avaliar o arquivo como um todo", "", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1209, "Código da Origem não numérico ou zerado", "Preencher com o código '000000000000000001'", "12 a 29", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1210, "Código da Origem não repetido em todos os registros do movimento", "Repetir código origem em todos os registros físicos (linha) do movimento", "12 a 29", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1211, "Código de Campo obrigatório não informado", "Preencher conforme Anexo I", "54 a 233", "416" });
		oDtOcorrencia.Rows.Add(new object[] { 1212, "Código de Município inválido (não existente na CAIXA)", "Preencher com município válido, conforme tabela IBGE", "54 a 233", "416" });
		oDtOcorrencia.Rows.Add(new object[] { 1213, "Código de Município não numérico", "Preencher com município válido, conforme tabela IBGE", "54 a 233", "416" });
		oDtOcorrencia.Rows.Add(new object[] { 1214, "Código do Campo inválido", "Preencher com com Cód. de Campo conforme Anexo I da cartilha de Instruções para Envio de Arquivo pelas Empresas", "46 a 49", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1215, "Código do Campo não numérico ou zerado", "Preencher campo com conteúdo numérico maior que zero", "46 a 49", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1216, "Conjunto de parâmetros do Processo vigente na data do movimento não encontrado", "Reenviar o arquivo no dia seguinte", "", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1221, "Conteúdo do campo não informado", "Preencher conteúdo de acordo com o Código de Campo informado", "54 a 233", "" });
		// This row and the next have the same code and the same values. GetOcorrencia uses only
		// one match, so a lookup of 1222 yields identical content whichever row it picks.
		oDtOcorrencia.Rows.Add(new object[] { 1222, "Dados de Retorno do Processamento preenchidos", "Preencher com zeros", "277 a 280", "" });
        oDtOcorrencia.Rows.Add(new object[] { 1222, "Dados de Retorno do Processamento preenchidos", "Preencher com zeros", "277 a 280", "" });
        // 1223 and 1224 share their description and action text and differ only in the Campo list.
        // A caller that needs to tell them apart must look at the code or Campo, not the text. The
        // same pattern repeats for 1228/1229, 1230/1231 and 1232/1233.
        oDtOcorrencia.Rows.Add(new object[] { 1223, "Data abaixo do limite mínimo (1850)", "O ano informado na data deverá ser maior que 1850", "54 a 233", "197,292,391" });
		oDtOcorrencia.Rows.Add(new object[] { 1224, "Data abaixo do limite mínimo (1850)", "O ano informado na data deverá ser maior que 1850", "54 a 233", "372,373,374,375,376,416,815,866" });
		oDtOcorrencia.Rows.Add(new object[] { 1225, "Data de Admissão inválida para essa operação", "A data de admissão deve estar entre a data atual menos 365 dias ou entre até 30 dias a data de hoje", "54 a 233", "292" });
		oDtOcorrencia.Rows.Add(new object[] { 1226, "Data de Remessa inválido", "Preencher data no formato DDMMAAAA", "54 a 233", "829" });
		oDtOcorrencia.Rows.Add(new object[] { 1227, "Data de Remessa não informado", "Informar data do envio do arquivo no formato DDMMAAAA", "54 a 233", "829" });
		oDtOcorrencia.Rows.Add(new object[] { 1228, "Data Inválida, Inexistente no calendário", "Preencher com data válida no formato DDMMAAAA", "54 a 233", "197,391,292,909" });
		oDtOcorrencia.Rows.Add(new object[] { 1229, "Data Inválida, Inexistente no calendário", "Preencher com data válida no formato DDMMAAAA", "54 a 233", "372,373,374,375,376,377,416,815,866" });
		oDtOcorrencia.Rows.Add(new object[] { 1230, "Data maior que a data corrente", "Informar data válida no formato DDMMAAAA maior ou igual à data corrente", "54 a 233", "197,391,292,909" });
		oDtOcorrencia.Rows.Add(new object[] { 1231, "Data maior que a data corrente", "Informar data válida no formato DDMMAAAA maior ou igual à data corrente", "54 a 233", "197,391,292,909" });
		oDtOcorrencia.Rows.Add(new object[] { 1232, "Data menor que a data de nascimento", "Informar data maior que a data do nascimento", "54 a 233", "292,391" });
		oDtOcorrencia.Rows.Add(new object[] { 1233, "Data menor que a data de nascimento", "Informar data maior que a data do nascimento", "54 a 233", "815,416,372,374,375,376,866,377,373" });
		oDtOcorrencia.Rows.Add(new object[] { 1234, "Diferença entre a Data de Nascimento e a Data de Admissão menor que 14 anos", "A diferença entre a data de admissão e a data de nascimento não pode ser inferior a 14 anos", "54 a 233", "292" });
		oDtOcorrencia.Rows.Add(new object[] { 1235, "Campo obrigatório não informado", "Informar todos os campos obrigatórios", "54 a 233", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1236, "DV do NIS informado inválido", "Preencher com NIS válido", "30 a 40", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1237, "Erro de estrutura", "Ver códigos de retorno dos Registros", "30 a 40", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1239, "Flag do Campo com conteúdo inválido", "Preencher campo com conteúdo '00'", "52 a 53", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1240, "Flag do Campo no Header Geral preenchido", "Preencher campo com conteúdo '00'", "52 a 53", "" });
		// 1241, 1242 and 1243 carry identical values apart from the code. Any mapping built from
		// Descricao alone would merge them into one entry.
		oDtOcorrencia.Rows.Add(new object[] { 1241, "Flag do Campo no Header Parcial preenchido", "Preencher campo com conteúdo '00'", "52 a 53", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1242, "Flag do Campo no Header Parcial preenchido", "Preencher campo com conteúdo '00'", "52 a 53", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1243, "Flag do Campo no Header Parcial preenchido", "Preencher campo com conteúdo '00'", "52 a 53", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1244, "Flag do Campo repetido", "Verificar a coluna flag na linha onde foi apresentada essa mensagem", "", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1245, "Flags do Campo incompatíveis entre si", "No arquivo da empresa, o conteúdo da coluna Flag deve ser sempre '00'", "", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1246, "Header Geral e Trailer Gera não informados", "O arquivo deverá constar obrigatoriamente de Tipo de Registro Lógico '00' (Header Geral) e '99' (Trailer Geral)", "41 a 42", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1247, "Header Geral fora de ordem", "O Header Geral deve ser o primeiro registro lógico do movimento", "41 a 42", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1249, "Header Geral não informado", "Informar Tipo de Registro Lógico '00' (Header Geral)", "41 a 42", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1250, "Header Geral não único no movimento", "O Header Geral deve único no movimento", "41 a 42", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1251, "Header Parcial fora de ordem", "Quando for o primeiro Header Parcial, deverá ser imediatamente precedido pelo Header Geral. Quando não for o primeiro Header Parcial, deverá ser imediatamente precedido por um Trailer Parcial (correspondente ao lote anterior)", "41 a 42", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1252, "Header Parcial informado indevidamente", "Quando o arquivo contém apenas uma empresa não é necessário header parcial", "", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1253, "Header Parcial não único no movimento", "O conteúdo do campo da primeira linha do Header Parcial não poderá ser repetido no mesmo tipo de registro lógico no arquivo", "54 a 233", "906" });
		oDtOcorrencia.Rows.Add(new object[] { 1254, "Header Parcial sem correspondente Trailer Parcial", "Para todo Header Parcial deve ser informado um Trailer Parcial contendo CNPJ da Empresa e quantidade de registros físicos", "54 a 233", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1255, "Informação de NIS não permitida para operação de Inclusão.", "", "", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1257, "Movimento sem registros (vazio)", "O arquivo está vazio. Deverá ser enviado com algum registro", "", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1258, "Múltiplas ocorrências para o documento não permitida", "", "", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1259, "Multiplicidade de documento base para localização não permitida", "O mesmo documento consta em mais de um registro. Eliminar duplicidade", "54 a 233", "370,371,372,373,374,375,376,416,866" });
		oDtOcorrencia.Rows.Add(new object[] { 1260, "Processo/Origem sem Tipo de Remessa cadastrado (parâmetro interno 92)", "", "", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1261, "Multiplicidade de registros não permitida", "O arquivo consta mais de uma vez do mesmo registro. Eliminar duplicidade", "54 a 233", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1263, "Nenhum documento informado", "Para o cadastramento de inscrição PIS, é obrigatório informa CPF e CTPS", "54 a 233", "370 e 373" });
		oDtOcorrencia.Rows.Add(new object[] { 1264, "Nenhum Header Parcial informado", "Quando o arquivo contém mais de uma empresa é necessário um header parcial no início de cada uma.", "", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1265, "Nenhum Header Parcial ou Trailer Parcial informados", "Quando o arquivo contém mais de uma empresa é necessário um header e trailer parcial, respectivamente no início e no fim de cada uma.", "", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1266, "Nenhum registro Detalhe informado", "Informar Tipo de Registro Lógico '02'", "41 a 42", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1267, "Nenhum Trailer Parcial informado", "Quando o arquivo contém mais de uma empresa é necessário um trailer parcial no início de cada uma.", "", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1272, "NIS não zerado", "Preecher com conteúdo '00000000000'", "30 a 40", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1273, "NIS diferente 99999999999", "Preecher com conteúdo '99999999999'", "30 a 40", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1274, "NIS preenchido com conteúdo não numérico", "Preencher campo com conteúdo numérico", "30 a 40/54 a 233", "418" });
		oDtOcorrencia.Rows.Add(new object[] { 1275, "Nome abreviado", "Não pode conter nome abreviado (com uma letra entre duas palavras, exceto a letra 'E')", "54 a 233", "195,200,199" });
		oDtOcorrencia.Rows.Add(new object[] { 1276, "Nome com apenas uma letra", "Não pode conter apenas uma letra no primeiro ou no último nome", "54 a 233", "195,200,199" });
		oDtOcorrencia.Rows.Add(new object[] { 1277, "Nome com mais de três letras repetidas em sequência", "Não pode conter três caracteres iguais e consecutivos numa das partes do nome", "54 a 233", "195,200,199" });
		oDtOcorrencia.Rows.Add(new object[] { 1279, "Nome composto de uma única palavra", "Não pode conter apenas uma única palavra", "54 a 233", "195,200,199" });
		oDtOcorrencia.Rows.Add(new object[] { 1281, "Nome contém expressão não permitida", "Não pode conter as expressões: não informado(a); não cadastrado(a); inexistente; omitido(1); a declarar; não declarado(a); não consta; não preenchido(a)", "54 a 233", "195,200,199" });
		oDtOcorrencia.Rows.Add(new object[] { 1282, "Nome contém palavra com mais de 20 letras", "Não pode conter palavra com mais de 20 letras", "54 a 233", "195,200,199" });
		oDtOcorrencia.Rows.Add(new object[] { 1285, "Nome Fantasia não informado", "", "", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1286, "Nome impróprio", "Não pode conter Nome impróprio", "54 a 233", "195,200,199" });
		oDtOcorrencia.Rows.Add(new object[] { 1288, "Número de Ordem Física do Registro contém falhas ou repetições", "Preencher campo em ordem ascendente a partir de número de ordem do registro físico anterior, devendo obrigatoriamente iniciar por '00000000001'", "1 a 11", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1289, "Número de Ordem Física do Registro não numérico ou zerado", "Preencher campo com conteúdo numérico e maior que zero", "1 a 11", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1296, "Operação informada não permitida para o processo", "Informar 'I' - inclusão", "54 a 233", "902" });
		oDtOcorrencia.Rows.Add(new object[] { 1297, "Preenchimento inválido", "Preencher com informação válida conforme normas de preenchimento do campo", "54 a 233", "" });
		// Campo can hold a long list in a single string. The column is an unbounded string, so
		// this class places no limit on its length.
		oDtOcorrencia.Rows.Add(new object[] { 1298, "Preenchimento inválido. Informação não acatada", "Preencher com informação válida conforme normas de preenchimento do campo", "54 a 233", "206,8,389,370,372,374,375,376,866,373,371,377,911,809,810,938,292" });
		oDtOcorrencia.Rows.Add(new object[] { 1299, "Preenchimento obrigatório", "Informar campos obrigatórios", "54 a 233", "370,373,387,390,391,401" });
		oDtOcorrencia.Rows.Add(new object[] { 1300, "Primeira/última palavra do nome com apenas uma letra", "Preencher com nome válido. Se o nome contiver realmente apenas uma letra, encaminhar processo para inclusão pela filial GIPSO de vinculação", "54 a 233", "195,200,199" });
		oDtOcorrencia.Rows.Add(new object[] { 1302, "Primeiro Sequencial do Campo não zerado", "Preencher com conteúdo numérico iniciando em zero a cada novo conjunto de componente de dados (campo)", "50 a 51", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1303, "Processo inativo ou com pendências que impedem seu processamento", "Preencher com código de processo 0003", "54 a 233", "913" });
		oDtOcorrencia.Rows.Add(new object[] { 1304, "Processo não cadastrado na base do sistema", "Preencher com código de processo 0003", "54 a 233", "913" });
		oDtOcorrencia.Rows.Add(new object[] { 1305, "Quantidade de registros com erro", "Informar a quantidade total de registros da empresa", "54 a 233", "912" });
		oDtOcorrencia.Rows.Add(new object[] { 1306, "Registro acatado para processamento, com erros restritivos", "Algumas informações da pessoa não foram acatadas, porém o NIS foi gerado. Verificar o erro nas demais linhas referentes a essa pessoa", "", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1307, "Operação realizada com sucesso", "Não há ação a ser realizada para essa mensagem", "", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1308, "Registro com erro impeditivo", "Verifique os códigos de retorno dos campos", "", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1310, "Sequencial do Campo com repetição", "Preencher com conteúdo numérico em ordem ascendente iniciado em zero a cada novo conjunto de componente de dados(campo)", "50 a 51", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1311, "Sequencial do Campo em branco", "Preencher campo com conteúdo numérico", "50 a 51", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1312, "Sequencial do Campo fora de ordem", "Preencher com conteúdo numérico em ordem ascendente iniciado em zero a cada novo conjunto de componente de dados(campo)", "50 a 51", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1313, "Sequencial do Campo inválido", "Preencher com conteúdo numérico em ordem ascendente iniciado em zero a cada novo conjunto de componente de dados(campo)", "50 a 51", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1314, "Sequencial do Campo não numérico", "Preencher com conteúdo numérico", "50 a 51", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1315, "Sequencial do Registro Lógico não numérico", "Preencher com conteúdo numérico", "50 a 51", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1317, "Tipo de Arquivo informado inválido", "Preencher com 'C'", "50 a 51", "900" });
		oDtOcorrencia.Rows.Add(new object[] { 1318, "Tipo de Arquivo não informado", "Preencher com 'C'", "54 a 233", "900" });
		oDtOcorrencia.Rows.Add(new object[] { 1319, "Tipo de Registro Lógico inválido", "Preencher com campo com tipo de registro lógico válido", "41 a 42", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1320, "Trailer Geral fora de ordem", "O Trailer Geral deve ser o último registro lógico do movimento", "41 a 42", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1322, "Trailer Geral não informado", "Informar Tipo de Registro Lógico '99' - Trailer Geral", "41 a 42", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1323, "Trailer Geral não único no movimento", "O Trailer Geral deve ser único no movimento", "41 a 42", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1324, "Trailer Parcial fora de ordem", "Deve ser imedatamente precedido por um Registro Detalhe ou Header Parcial", "41 a 42", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1325, "Trailer Parcial informado indevidamente", "", "", "" });
		oDtOcorrencia.Rows.Add(new object[] { 1326, "Trailer Parcial não único no movimento", "Não poderá haver mais de um Trailer Parcial com identificador (CNPJ/CEI da Empresa) repetido", "41 a 42", "906" });
		oDtOcorrencia.Rows.Add(new object[] { 1327, "Trailer Parcial sem correspondente Header Parcial", "Para todo Header Parcial, deve ser informado um Trailer Parcial contendo o mesmo CNPJ/CEI da empresa", "54 a 233", "906" });
		oDtOcorrencia.Rows.Add(new object[] { 1329, "Erro grave de sistema na crítica de dados da pessoa natural", "Verifique os códigos de retorno dos campos", "54 a 233", "906" });
        oDtOcorrencia.Rows.Add(new object[] { 1333, "Tipo de operação inválida", "Verifique o campo 0902. Deve conter a informação 'I', conforme anexo I", "54 a 233", "902" });
        oDtOcorrencia.Rows.Add(new object[] { 1346, "CNPJ/CEI inexistente", "Preencher com CNPJ/CEI válido", "54 a 233", "906" });
        oDtOcorrencia.Rows.Add(new object[] { 1358, "NIS informado inativo na base de dados", "Se informado no registro NIS, verificar o número válido em NIS Ativo/Retorno de Processamnto. Se informado no campo NIS Atendente, informar número ativo", "54 a 233", "906" });
        oDtOcorrencia.Rows.Add(new object[] { 1364, "Retroação  cadastral  do  vínculo superior a um ano", "Verificar ano informado", "54 a 233", "" });
        oDtOcorrencia.Rows.Add(new object[] { 1371, "Conteúdo do campo inválido", "Verificar as críticas do sistema para o campo onde a mensagem foi apresentada (Anexo I e III)", "54 a 233", "" });
        oDtOcorrencia.Rows.Add(new object[] { 1373, "Tipo de registro incompatível com o Tipo de arquivo", "Preencher campo com tipo de registro lógico válido", "41 a 42", "" });
        oDtOcorrencia.Rows.Add(new object[] { 1377, "NIS informado não existe na base de dados", "", "", "" });
        oDtOcorrencia.Rows.Add(new object[] { 1390, "Operação não acatada. Dados informados divergentes dos dados constantes na Receita Federal", "Inserir os dados conforme encontra-se na Receita Federal", "54 a 233", "" });
        oDtOcorrencia.Rows.Add(new object[] { 1391, "Operação não acatada. CPF cancelado na Receita Federal", "Verificar CPF", "54 a 233", "" });
        oDtOcorrencia.Rows.Add(new object[] { 1392, "Os dados informados não condizem com os dados constantes na Receita Federal, CPF não acatado", "Inserir os dados conforme encontra-se na Receita Federal", "54 a 233", "" });
        oDtOcorrencia.Rows.Add(new object[] { 1393, "Operação não acatada. CPF cancelado na Receita Federal", "Verificar CPF", "54 a 233", "" });
        oDtOcorrencia.Rows.Add(new object[] { 1396, "Data informada superior ao limite legal", "A data futura deve estar entre a data atual e 30 dias posteriores", "54 a 233", "" });
        oDtOcorrencia.Rows.Add(new object[] { 1397, "Vínculo inválido: CNPJ informado está baixado na Receita Federal", "Verificar CNPJ", "", "" });
        oDtOcorrencia.Rows.Add(new object[] { 1398, "Não permitido a exclusão da certidão de óbito", "", "", "" });
        oDtOcorrencia.Rows.Add(new object[] { 1404, "Inscrição Localizada", "Empregado já cadastrado no NIS", "", "" });
        oDtOcorrencia.Rows.Add(new object[] { 1413, "Os dados informados não condizem com os dados constantes na Receita Federal. Operação não acatada devido CPF ser documento obrigatório", "Verificar se os dados do empregado estão conforme SRF", "", "" });
        oDtOcorrencia.Rows.Add(new object[] { 1414, "CPF cancelado na Receita Federal. Operação não acatada devido CPF ser documento obrigatório", "Empregado deve regularizar situação na SRF", "", "" });
        oDtOcorrencia.Rows.Add(new object[] { 1415, "Inscrição Localizada. Existe informação de óbito registrada para a pessoa", "Houve óbito informado pela Previdência Social", "", "" });
        oDtOcorrencia.Rows.Add(new object[] { 1416, "Inscrição Localizada com atualização. Existe informação de óbito registrada para a pessoa.", "", "", "" });
        oDtOcorrencia.Rows.Add(new object[] { 1417, "Inscrição Localizada gerando conversão. Existe informação de óbito registrada para a pessoa", "", "", "" });
        oDtOcorrencia.Rows.Add(new object[] { 1418, "Cadastro Retroativo gerando conversão. Existe informação de óbito registrada para a pessoa", "", "", "" });
        oDtOcorrencia.Rows.Add(new object[] { 1419, "Registro acatado para processamento com erro restritivo. Inscrição Localizada.", "", "", "" });
        oDtOcorrencia.Rows.Add(new object[] { 1420, "Registro acatado para processamento com erro restritivo. Inscrição Localizada. Existe informação de óbito registrada para a pessoa.", "Houve óbito informado pela Previdência Social", "", "" });
        oDtOcorrencia.Rows.Add(new object[] { 1421, "Alteração realizada com sucesso. Existe óbito registrado para a pessoa.", "", "", "" });
        oDtOcorrencia.Rows.Add(new object[] { 1422, "Registro acatado para processamento com erro restritivo. Existe informação de óbito registrada para a pessoa", "", "", "" });
        oDtOcorrencia.Rows.Add(new object[] { 1609, "Número do processo não numérico ou zerado", "Informar '0003'", "54 a 233", "913" });
        // Last row added. New codes can go anywhere in this method, since lookup is by value and
        // not by position. Adding a row with an existing code leaves two rows for that code, and
        // GetOcorrencia returns only one of them.
        oDtOcorrencia.Rows.Add(new object[] { 2043, "CPF empregador inexistente na base da Receita Federal", "", "", ""});

    }

    /// <summary>
    /// Returns the row for a code, or null when no row has that code, so callers must check for
    /// null before reading Descricao, Acao, Posicao or Campo. The returned object is the table's
    /// own DataRow, so changing its values changes what later lookups on this instance return.
    /// Example: GetOcorrencia(1307) returns the row whose Descricao reports success, while
    /// GetOcorrencia(1) returns null.
    /// </summary>
    public System.Data.DataRow GetOcorrencia(int codOcorrencia)
	{
		// The int is appended to build a filter expression, for example 'CodOcorrencia = 1021'.
		// Because the argument is an int, the expression is always a plain number comparison, and
		// a negative value gives 'CodOcorrencia = -5', which simply matches nothing. The column
		// name in the filter must match the one defined in CriarDataTableOcorrencia.
		DataRow[] dr = oDtOcorrencia.Select("CodOcorrencia = " + codOcorrencia);
		// An empty array means the code is not in the table. More than one element occurs only for
		// a code added more than once, such as 1222, and then only the first element is used.
		if (dr.Length > 0)
		{
			// Only the first match is returned. For a duplicated code the other rows stay in the
			// table but are never handed out by this method.
			return dr[0];
		}
		else
		{
			// An unknown code is signalled by null rather than an exception, so looking up an
			// unlisted value never throws here; the caller decides how to handle it.
			return null;
		}
	}
}
