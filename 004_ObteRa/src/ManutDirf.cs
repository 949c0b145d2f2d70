/*
 * Wraps four stored procedures for DIRF maintenance. Two list methods return a DataTable filled by
 * their procedure, and two operation methods run a procedure whose rows are not read. Each call
 * creates its own csDALTelmerix, builds a command and a parameter array, fills the values by array
 * index, attaches the array and executes. No state is shared between calls, so the methods can be
 * called in any order. Every finally block disposes the command whether execution succeeds or
 * throws, and any exception still reaches the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using DALTelmerix;
using SyvaVia;

public class ManutDirf
{
    /// <summary>
    /// Lists DIRF records filtered by the condominio, locador and empresa ranges and by cnpjCpf.
    /// Results are also limited to the caller's user name unless that user is an administrator. The
    /// three flags go to the procedure unchanged; temGerContab is passed as a byte while the other
    /// two are booleans.
    /// </summary>
    public DataTable ListarDirf(bool temCondominio, bool temImoveis, byte temGerContab,
        int? condominioInicial, int? condominioFinal,
        int? locadorInicial, int? locadorFinal,
        int? empresaInicial, int? empresaFinal, decimal? cnpjCpf)
    {
        csDALTelmerix oDALTelmerix = new csDALTelmerix();

        DataTable d_TableMovimento = new DataTable();

        DbCommand p_Command = oDALTelmerix.Cria_Comando("GLBSP_DIRF_LISTA");

        p_Command.CommandType = CommandType.StoredProcedure;

        // Position matters here: values are assigned by index below, so indexes 0 to 10 must
        // follow this list exactly, and inserting a parameter would shift every later assignment.
        DbParameter[] arrParametros = new DbParameter[11]{
               oDALTelmerix.Cria_Parametro("@p_CondominioInicial")
               ,oDALTelmerix.Cria_Parametro("@p_CondominioFinal")
               ,oDALTelmerix.Cria_Parametro("@p_LocadorInicial")
               ,oDALTelmerix.Cria_Parametro("@p_LocadorFinal")
               ,oDALTelmerix.Cria_Parametro("@p_EmpresaInicial")
               ,oDALTelmerix.Cria_Parametro("@p_EmpresaFinal")
               ,oDALTelmerix.Cria_Parametro("@p_Cnpj_Cpf")
               ,oDALTelmerix.Cria_Parametro("@p_TemCondominio")
               ,oDALTelmerix.Cria_Parametro("@p_TemImoveis")
               ,oDALTelmerix.Cria_Parametro("@p_TemGerContab")
               ,oDALTelmerix.Cria_Parametro("@p_UserName")
            };

        // All eleven parameters are marked nullable because every range bound and cnpjCpf may be
        // null; a null int? or decimal? boxes to a null Value.
        for (int intCont = 0; intCont < arrParametros.Length; intCont++)
        {
            arrParametros[intCont].IsNullable = true;
        }

        arrParametros[0].Value = condominioInicial;
        arrParametros[1].Value = condominioFinal;
        arrParametros[2].Value = locadorInicial;
        arrParametros[3].Value = locadorFinal;
        arrParametros[4].Value = empresaInicial;
        arrParametros[5].Value = empresaFinal;
        arrParametros[6].Value = cnpjCpf;
        arrParametros[7].Value = temCondominio;
        arrParametros[8].Value = temImoveis;
        arrParametros[9].Value = temGerContab;

        // The logged-in user comes from ASP.NET Membership, and the user name decides whether the
        // listing is limited to that user.
        var user = System.Web.Security.Membership.GetUser();
        var username = user.UserName;

        // Administrators leave @p_UserName without a value, so only non-administrators have their
        // user name sent; the parameter is added to the command in both cases.
        if (!BaseUtility.GetUsuarioAdministrador(username))
        {
            arrParametros[10].Value = username;   
        }
       
        p_Command.Parameters.AddRange(arrParametros);
        try
        {
            // ExecuteQuery fills the table through the ref argument, and whatever table that
            // variable holds afterwards is returned, with no rows if nothing matched.
            oDALTelmerix.ExecuteQuery(ref p_Command, ref d_TableMovimento);


            return d_TableMovimento;
        }
        finally
        {
            arrParametros = null;
            oDALTelmerix = null;

            // The command is disposed even when ExecuteQuery throws; the exception still
            // propagates after this block.
            if (p_Command != null)
                p_Command.Dispose();
        }
    }

    /// <summary>
    /// Lists the beneficiarios of one cnpjCpf for one anoBase and codRetencao, optionally narrowed
    /// by cnpjCpfBn and nome. Unlike the other methods here, it does not mark its parameters
    /// nullable and sends no user name.
    /// </summary>
    public DataTable ListarBeneficiario(decimal cnpjCpf, decimal? cnpjCpfBn, int anoBase, string nome, decimal codRetencao)
    {
        csDALTelmerix oDALTelmerix = new csDALTelmerix();

        DataTable d_TableMovimento = new DataTable();

        DbCommand p_Command = oDALTelmerix.Cria_Comando("GLBSP_BENEFICIARIOS_LISTA");

        p_Command.CommandType = CommandType.StoredProcedure;

        DbParameter[] arrParametros = new DbParameter[5]{
               oDALTelmerix.Cria_Parametro("@p_CNPJCPF")
               ,oDALTelmerix.Cria_Parametro("@p_CNPJCPF_BN")
               ,oDALTelmerix.Cria_Parametro("@p_Ano_Base")
               ,oDALTelmerix.Cria_Parametro("@p_Nome")
               ,oDALTelmerix.Cria_Parametro("@p_Cod_Retencao")
            };

        // cnpjCpfBn is the only nullable value type among the arguments; when it is null it boxes
        // to a null parameter Value.
        arrParametros[0].Value = cnpjCpf;
        arrParametros[1].Value = cnpjCpfBn;
        arrParametros[2].Value = anoBase;
        arrParametros[3].Value = nome;
        arrParametros[4].Value = codRetencao;

        p_Command.Parameters.AddRange(arrParametros);
        try
        {
            // Same fill-and-return pattern as ListarDirf: the DataTable left in the ref variable
            // is returned, and the finally block disposes the command.
            oDALTelmerix.ExecuteQuery(ref p_Command, ref d_TableMovimento);

            return d_TableMovimento;
        }
        finally
        {
            arrParametros = null;
            oDALTelmerix = null;

            if (p_Command != null)
                p_Command.Dispose();
        }
    }

    /// <summary>
    /// Sends one declarant record to GLBSP_DIRF_OPERACAO. The method does not branch on tipo; it
    /// only passes the character on, so the procedure decides what to do with the record. Nothing
    /// is returned, so failures surface only as exceptions from ExecuteNonQuery.
    /// </summary>
    public void OperacaoDirf(Char tipo, decimal cnpjCpf, char tipoPessoa, 
        string nome, string nomeRespon, decimal cpfRespon,
        string nomeDecl, decimal cpfDecl, Int32? dddDecl, decimal? telDecl,
        Int32? ramalDecl, decimal? faxDecl, string emailDecl)
    {
        csDALTelmerix oDALTelmerix = new csDALTelmerix();

        DbCommand p_Command = oDALTelmerix.Cria_Comando("GLBSP_DIRF_OPERACAO");

        p_Command.CommandType = CommandType.StoredProcedure;

        DbParameter[] arrParametros = new DbParameter[13]{
               oDALTelmerix.Cria_Parametro("@p_TIPO")
               ,oDALTelmerix.Cria_Parametro("@p_CNPJCPF")
               ,oDALTelmerix.Cria_Parametro("@p_TIPO_PESSOA")
               ,oDALTelmerix.Cria_Parametro("@p_NOME")
               ,oDALTelmerix.Cria_Parametro("@p_NOME_RESPON")
               ,oDALTelmerix.Cria_Parametro("@p_CPF_RESPON")
               ,oDALTelmerix.Cria_Parametro("@p_NOME_DECLARANTE")
               ,oDALTelmerix.Cria_Parametro("@p_CPF_DECLARANTE")
               ,oDALTelmerix.Cria_Parametro("@p_DDD_DECLARANTE")
               ,oDALTelmerix.Cria_Parametro("@p_TEL_DECLARANTE")
               ,oDALTelmerix.Cria_Parametro("@p_RAMAL_DECLARANTE")
               ,oDALTelmerix.Cria_Parametro("@p_FAX_DECLARANTE")
               ,oDALTelmerix.Cria_Parametro("@p_EMAIL_DECLARANTE")
            };

        // All thirteen parameters are nullable so that the optional dddDecl, telDecl, ramalDecl
        // and faxDecl values and any null string can be sent.
        for (int intCont = 0; intCont < arrParametros.Length; intCont++)
        {
            arrParametros[intCont].IsNullable = true;
        }

        // Index order mirrors the parameter list above, from tipo at 0 to emailDecl at 12.
        arrParametros[0].Value = tipo;
        arrParametros[1].Value = cnpjCpf;
        arrParametros[2].Value = tipoPessoa;
        arrParametros[3].Value = nome;
        arrParametros[4].Value = nomeRespon;
        arrParametros[5].Value = cpfRespon;
        arrParametros[6].Value = nomeDecl;
        arrParametros[7].Value = cpfDecl;
        arrParametros[8].Value = dddDecl;
        arrParametros[9].Value = telDecl;
        arrParametros[10].Value = ramalDecl;
        arrParametros[11].Value = faxDecl;
        arrParametros[12].Value = emailDecl;

        p_Command.Parameters.AddRange(arrParametros);

        try
        {
            // Runs the procedure without reading results; the finally block still disposes the
            // command if this throws.
            oDALTelmerix.ExecuteNonQuery(ref p_Command);
        }
        finally
        {
            arrParametros = null;
            oDALTelmerix = null;

            if (p_Command != null)
                p_Command.Dispose();
        }
    }

    /// <summary>
    /// Sends one beneficiario row with twelve imposto and twelve rend values to
    /// GLBSP_BENEFICIARIOS_OPERACAO, again passing tipo through unchanged for the procedure to act
    /// on.
    /// </summary>
    public void OperacaoBeneficiario(Char tipo, decimal cnpjCpf, decimal cnpjCpfBn, char tipoPessoa, int anoBase, string nome, int codRetencao, decimal? imposto01, decimal? imposto02, decimal? imposto03, decimal? imposto04, decimal? imposto05, decimal? imposto06, decimal? imposto07, decimal? imposto08, decimal? imposto09, decimal? imposto10, decimal? imposto11, decimal? imposto12, decimal? rend01, decimal? rend02, decimal? rend03, decimal? rend04, decimal? rend05, decimal? rend06, decimal? rend07, decimal? rend08, decimal? rend09, decimal? rend10, decimal? rend11, decimal? rend12)
    {
        csDALTelmerix oDALTelmerix = new csDALTelmerix();

        DbCommand p_Command = oDALTelmerix.Cria_Comando("GLBSP_BENEFICIARIOS_OPERACAO");

        p_Command.CommandType = CommandType.StoredProcedure;

        // Thirty-one parameters: seven key fields at indexes 0 to 6, then imposto01 to imposto12
        // at 7 to 18, then rend01 to rend12 at 19 to 30.
        DbParameter[] arrParametros = new DbParameter[31]{
               oDALTelmerix.Cria_Parametro("@p_TIPO")
               ,oDALTelmerix.Cria_Parametro("@p_CNPJCPF")
               ,oDALTelmerix.Cria_Parametro("@p_CNPJCPF_BN")
               ,oDALTelmerix.Cria_Parametro("@p_TIPO_PESSOA")
               ,oDALTelmerix.Cria_Parametro("@p_ANO_BASE")
               ,oDALTelmerix.Cria_Parametro("@p_NOME")
               ,oDALTelmerix.Cria_Parametro("@p_COD_RETENCAO")
               ,oDALTelmerix.Cria_Parametro("@p_IMPOSTO01")
               ,oDALTelmerix.Cria_Parametro("@p_IMPOSTO02")
               ,oDALTelmerix.Cria_Parametro("@p_IMPOSTO03")
               ,oDALTelmerix.Cria_Parametro("@p_IMPOSTO04")
               ,oDALTelmerix.Cria_Parametro("@p_IMPOSTO05")
               ,oDALTelmerix.Cria_Parametro("@p_IMPOSTO06")
               ,oDALTelmerix.Cria_Parametro("@p_IMPOSTO07")
               ,oDALTelmerix.Cria_Parametro("@p_IMPOSTO08")
               ,oDALTelmerix.Cria_Parametro("@p_IMPOSTO09")
               ,oDALTelmerix.Cria_Parametro("@p_IMPOSTO10")
               ,oDALTelmerix.Cria_Parametro("@p_IMPOSTO11")
               ,oDALTelmerix.Cria_Parametro("@p_IMPOSTO12")
               ,oDALTelmerix.Cria_Parametro("@p_REND01")
               ,oDALTelmerix.Cria_Parametro("@p_REND02")
               ,oDALTelmerix.Cria_Parametro("@p_REND03")
               ,oDALTelmerix.Cria_Parametro("@p_REND04")
               ,oDALTelmerix.Cria_Parametro("@p_REND05")
               ,oDALTelmerix.Cria_Parametro("@p_REND06")
               ,oDALTelmerix.Cria_Parametro("@p_REND07")
               ,oDALTelmerix.Cria_Parametro("@p_REND08")
               ,oDALTelmerix.Cria_Parametro("@p_REND09")
               ,oDALTelmerix.Cria_Parametro("@p_REND10")
               ,oDALTelmerix.Cria_Parametro("@p_REND11")
               ,oDALTelmerix.Cria_Parametro("@p_REND12")
            };

        for (int intCont = 0; intCont < arrParametros.Length; intCont++)
        {
            arrParametros[intCont].IsNullable = true;
        }

        arrParametros[0].Value = tipo;
        arrParametros[1].Value = cnpjCpf;
        arrParametros[2].Value = cnpjCpfBn;
        arrParametros[3].Value = tipoPessoa;
        arrParametros[4].Value = anoBase;
        arrParametros[5].Value = nome;
        arrParametros[6].Value = codRetencao;
        // The index of impostoN is 6 + N and the index of rendN is 18 + N; for example, imposto12
        // lands at 18 and rend05 at 23. Keep this block and the list above in step when changing
        // either.
        arrParametros[7].Value = imposto01;
        arrParametros[8].Value = imposto02;
        arrParametros[9].Value = imposto03;
        arrParametros[10].Value = imposto04;
        arrParametros[11].Value = imposto05;
        arrParametros[12].Value = imposto06;
        arrParametros[13].Value = imposto07;
        arrParametros[14].Value = imposto08;
        arrParametros[15].Value = imposto09;
        arrParametros[16].Value = imposto10;
        arrParametros[17].Value = imposto11;
        arrParametros[18].Value = imposto12;
        arrParametros[19].Value = rend01;
        arrParametros[20].Value = rend02;
        arrParametros[21].Value = rend03;
        arrParametros[22].Value = rend04;
        arrParametros[23].Value = rend05;
        arrParametros[24].Value = rend06;
        arrParametros[25].Value = rend07;
        arrParametros[26].Value = rend08;
        arrParametros[27].Value = rend09;
        arrParametros[28].Value = rend10;
        arrParametros[29].Value = rend11;
        arrParametros[30].Value = rend12;

        p_Command.Parameters.AddRange(arrParametros);

        try
        {
            oDALTelmerix.ExecuteNonQuery(ref p_Command);
        }
        finally
        {
            arrParametros = null;
            oDALTelmerix = null;

            if (p_Command != null)
                p_Command.Dispose();
        }
    }
}
