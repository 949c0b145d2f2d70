/*
 * Describes one functionality by a code, a name and a system code, and builds the fixed list of
 * functionalities offered for a given system. Monta_Lista_Funcionalidade reads only the instance's
 * system code, so the instance's own code and name have no effect on the list. Every entry it
 * creates carries that same system code. The same name can have different codes in different
 * systems, for example "Dinheiro" is 15 under 85 and 13 under 90. A ParamCatalogo built from an
 * entry uses its Codigo as the key prefix for stored settings.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using SyvaVia;
using static SyvaVia.BaseUtility;
/// <summary>
/// FrameWork Generico - Nivel Negocio
/// </summary>
[Serializable]
public class ParamCatalogoFuncionalidade
{

    #region ClassVariables

    /// <summary>
    /// Set only by the constructor; it has no setter, so an instance's code never changes.
    /// </summary>
    private int _codigo;
    /// <summary>
    /// Chooses which fixed branch Monta_Lista_Funcionalidade fills; any value other than 85, 90, 88
    /// or 89 yields an empty list.
    /// </summary>
    private int _sistema;
    #endregion

    #region Properties
    /// <summary>
    /// Propriedade de acesso ao codigo da funcionalidade.
    /// </summary>
    public int Codigo
    {
        // ParamCatalogo puts this value in brackets to form its setting keys, so changing a listed
        // code points the entry at different stored settings.
        get { return _codigo; }
    }
    /// <summary>
    /// Propriedade de acesso a descricao da funcionalidade.
    /// </summary>
    public string Nome
    {
        // Returns the description given to the constructor; there is no separate name field.
        get { return _descricao; }
    }
    /// <summary>
    /// Propriedade de acesso ao Sistema.
    /// </summary>
    public int Sistema
    {
        // Read-only copy of the system code the entry was created for.
        get { return _sistema; }
    }

    #endregion

    #region Variables
    /// <summary>
    /// Holds the text shown through Nome; it starts empty, and the constructor always overwrites
    /// it.
    /// </summary>
    private string _descricao = string.Empty;
    #endregion

    #region Metódos de Inicialização

    #region ParamCatalogoFuncionalidade
    /// <summary>
    /// Construtor Completo.
    /// </summary>
    public ParamCatalogoFuncionalidade(int Codigo, String Descricao, int Sistema)
    {
        // Values are stored as given, with no checks; a null description is kept as null.
        _codigo = Codigo;
        _descricao = Descricao;
        _sistema = Sistema;
    }
    #endregion

    #endregion

    #region Operações

    /// <summary>
    /// Monta_Lista_Funcionalidade, este metodo monta e retorna uma lista generica,
    /// que associa o codigo e a descrição de cada funcionalidade cadastrada.
    /// </summary>
    public List<ParamCatalogoFuncionalidade> Monta_Lista_Funcionalidade()
    {            
        // Entries are returned in the order they are added, not sorted by code.
        List<ParamCatalogoFuncionalidade> Lista = new List<ParamCatalogoFuncionalidade>();
        // This branch adds 35 entries, each with a different code within the branch. The codes run
        // from 1 to 37, and 23 and 35 are not used.
        if (_sistema == 85)
        {
            // A code identifies a functionality only within one system, because the same code
            // means different things elsewhere (2 here is a transfer credit, under 90 a payment by
            // cheque). ParamCatalogo passes its own system code next to the bracketed key on every
            // call.
            Lista.Add(new ParamCatalogoFuncionalidade(37, "Atualização Cadastral", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(22, "Autorização débito C/C", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(19, "Autorização débito C/C - Consolidado por favorecido", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(20, "Autorização débito C/C - Consolidado por favorecido e conta contábil", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(21, "Autorização débito C/C - Individual", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(26, "Boletos bancários isentos de pagamento", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(16, "Cheque consolidado por favorecido", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(18, "Cheque consolidado por favorecido e conta contábil", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(17, "Cheque individual", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(24, "Débito em conta corrente", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(15, "Dinheiro", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(27, "Espelho lançamento – Contas a Pagar", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(2, "Lançamento de Transferência - Crédito", _sistema));
            // Code 1 under this system is a transfer debit. Under 90 and 88 the same code is an
            // electronic credit payment, and under 89 it is the only entry.
            Lista.Add(new ParamCatalogoFuncionalidade(1, "Lançamento de Transferência - Débito", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(3,  "Pagamento Eletrônico - Crédito em conta corrente", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(4,  "Pagamento Eletrônico - Cheque em O.P", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(25, "Pagamento Eletrônico - DARE-SP", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(9,  "Pagamento Eletrônico - DARF", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(11, "Pagamento Eletrônico - DARF com código de barras", _sistema));
            // Here code 5 is named "T.E.D.", while 90 and 88 use a code 3 entry named
            // "D.O.C./T.E.D.".
            Lista.Add(new ParamCatalogoFuncionalidade(5,  "Pagamento Eletrônico - T.E.D.", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(10,  "Pagamento Eletrônico - Emissão de cheque salário", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(12, "Pagamento Eletrônico - FGTS", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(6, "Pagamento Eletrônico - Ficha de compensação", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(7, "Pagamento Eletrônico - GPS", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(13, "Pagamento Eletrônico - IPTU com código de barras", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(14, "Pagamento Eletrônico - ISS com código de barras", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(8, "Pagamento Eletrônico - Pagamentos de concessionárias", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(28, "Lançamento de Notas de Débito", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(29, "Pagamento Eletrônico - Pix Transferências", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(30, "Pagamento Eletrônico - Pix QR Code", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(31, "Pagamento Eletrônico - DAS com código de barras", _sistema));
            // PayBox
            Lista.Add(new ParamCatalogoFuncionalidade(32, "PayBox", _sistema));
            // DCTFWeb
            Lista.Add(new ParamCatalogoFuncionalidade(33, "DCTFWeb", _sistema));
            // EFDReinf
            Lista.Add(new ParamCatalogoFuncionalidade(34, "Geração do Movimento EFD - Reinf", _sistema));            
            // Prontuario
            Lista.Add(new ParamCatalogoFuncionalidade(36, "Prontuário", _sistema));            
        }
        else if (_sistema == 90)
            {
            // This branch adds 27 entries, using codes 1 to 21, 24 to 28 and 33, with no code
            // repeated.
            Lista.Add(new ParamCatalogoFuncionalidade(20, "Autorização débito C/C", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(17, "Autorização débito C/C - Consolidado por favorecido", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(18, "Autorização débito C/C - Consolidado por favorecido e conta contábil", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(19, "Autorização débito C/C - Individual", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(14, "Cheque consolidado por favorecido", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(16, "Cheque consolidado por favorecido e conta contábil", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(15, "Cheque individual", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(24, "Débito em conta corrente", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(13, "Dinheiro", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(25, "Espelho lançamento – Contas a Pagar", _sistema));
            // From here the electronic payment entries use codes 1 to 12. The order of the names
            // matches the 85 branch, but the numbers are shifted, for example DARF is 7 here and 9
            // under 85.
            Lista.Add(new ParamCatalogoFuncionalidade(1, "Pagamento Eletrônico - Crédito em conta corrente", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(2, "Pagamento Eletrônico - Cheque em O.P", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(21, "Pagamento Eletrônico - DARE-SP", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(7, "Pagamento Eletrônico - DARF", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(9, "Pagamento Eletrônico - DARF com código de barras", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(3, "Pagamento Eletrônico - D.O.C./T.E.D.", _sistema));            
            Lista.Add(new ParamCatalogoFuncionalidade(8,  "Pagamento Eletrônico - Emissão de cheque salário", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(10, "Pagamento Eletrônico - FGTS", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(4, "Pagamento Eletrônico - Ficha de compensação", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(5, "Pagamento Eletrônico - GPS", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(11, "Pagamento Eletrônico - IPTU com código de barras", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(12, "Pagamento Eletrônico - ISS com código de barras", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(6, "Pagamento Eletrônico - Pagamentos de concessionárias", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(26, "Pagamento Eletrônico - Pix Transferências", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(27, "Pagamento Eletrônico - Pix QR Code", _sistema));
            // The next entry, DCTFWeb, gets code 33, the same as under 85 and 88. It is the only
            // name given one shared code in all three of those branches.
            Lista.Add(new ParamCatalogoFuncionalidade(28, "Pagamento Eletrônico - DAS com código de barras", _sistema));
            // DCTFWeb
            Lista.Add(new ParamCatalogoFuncionalidade(33, "DCTFWeb", _sistema));
        }
        else if (_sistema == 88)
        {
            // This branch adds 18 entries, using codes 1 to 14, 16, 17, 18 and 33. Cash, cheque
            // and debit authorization entries are not offered here.
            Lista.Add(new ParamCatalogoFuncionalidade(14, "Espelho lançamento – Contas a Pagar", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(1, "Pagamento Eletrônico - Crédito em conta corrente", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(2, "Pagamento Eletrônico - Cheque em O.P", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(13, "Pagamento Eletrônico - DARE-SP", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(7, "Pagamento Eletrônico - DARF", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(9, "Pagamento Eletrônico - DARF com código de barras", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(3, "Pagamento Eletrônico - D.O.C./T.E.D.", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(8, "Pagamento Eletrônico - Emissão de cheque salário", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(10, "Pagamento Eletrônico - FGTS", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(4, "Pagamento Eletrônico - Ficha de compensação", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(5, "Pagamento Eletrônico - GPS", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(11, "Pagamento Eletrônico - IPTU com código de barras", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(12, "Pagamento Eletrônico - ISS com código de barras", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(6, "Pagamento Eletrônico - Pagamentos de concessionárias", _sistema));

            // Under this system the Pix and DAS entries take codes 16 to 18, while under 90 they
            // are 26 to 28.
            Lista.Add(new ParamCatalogoFuncionalidade(16, "Pagamento Eletrônico - Pix Transferências", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(17, "Pagamento Eletrônico - Pix QR Code", _sistema));
            Lista.Add(new ParamCatalogoFuncionalidade(18, "Pagamento Eletrônico - DAS com código de barras", _sistema));

            // DCTFWeb
            Lista.Add(new ParamCatalogoFuncionalidade(33, "DCTFWeb", _sistema));
        }
        else if (_sistema == 89)
        {
            // Only entry for this system. ParamCatalogo.GravarValores validates the file type when
            // the functionality code is 1 and its own system code is 89.
            Lista.Add(new ParamCatalogoFuncionalidade(1, "Nota fiscal da prefeitura", _sistema));
        }

        // When no branch matches, the list is empty but never null, so callers can iterate it
        // without a null check.
        return Lista;            
    }
    #endregion

}
