/*
 * Holds one static boolean flag, shared by all code in the application domain.
 */
using DALTelmerix;
using System.Net.Mail;

public static class GlobalGerenciadorProcessos
{
    private static bool _SIGADMProcesso_Controle;
    public static bool SIGADMProcesso_Controle { get { return _SIGADMProcesso_Controle; } set { _SIGADMProcesso_Controle = value; } }
}
