/*
 * Manages a user's two-factor authentication record. It loads the record and its remembered
 * devices from GoUsuariosA2F and GoUsuariosA2FDispositivos, saves it back, and checks six-digit
 * PINs from either an authenticator key or a code emailed to the user. The user-name constructor
 * validates the name and loads the row through GetDados; Gravar then picks UPDATE or INSERT
 * depending on whether an Id was loaded. Email codes are generated and stored with a timestamp
 * through Gravar, and ValidarA2FEmail accepts them for under three minutes. Remembered devices
 * live as encrypted keys in the database and as an encrypted JSON list in one cookie, which
 * DispositivoLembrado matches against each other.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Net.Mail;
using SyvaVia.wsgosoft;
using System.Data;
using System.Data.Common;
using DALTelmerix;
using static SyvaVia.BaseUtility;
using SyvaVia.Models;
using System.Net;
using Newtonsoft.Json;
using SyvaVia.Authenticator;
using System.Linq;

public class UsuarioA2F
{
    /// <summary>
    /// Backing field for IntervaloConectado; the raw value is kept here, but the getter hides a
    /// value with zero days, hours and minutes.
    /// </summary>
    private TimeSpan? _intervaloConectado;

    public int? Id { get; set; }
    public string Usuario { get; private set; }
    /// <summary>
    /// Authenticator key; a non-empty value makes Ativado true, and ValidarA2FPIN uses it when no
    /// key is passed.
    /// </summary>
    public Guid? Chave { get; set; }
    public bool Solicitacao { get; set; }
    public bool ManterConectado { get; set; }
    /// <summary>
    /// Time the last email code was issued; ValidarA2FEmail measures its three-minute window from
    /// this value.
    /// </summary>
    public DateTime? HoraConectado { get; set; }
    /// <summary>
    /// Intervalo que o navegador permanece conectado sem necessidade de 2FA
    /// </summary>
    public TimeSpan? IntervaloConectado
    {
        get
        {
            // Seconds are ignored, matching the six-character format, which only carries days,
            // hours and minutes. For example, 00:00:45 is treated as no interval and yields null,
            // while 1.00:00:00 is returned unchanged.
            if (!_intervaloConectado.HasValue || (_intervaloConectado.Value.Days == 0 && _intervaloConectado.Value.Hours == 0 && _intervaloConectado.Value.Minutes == 0))
            {
                return null;
            }
            return _intervaloConectado;
        }
        set
        {
            _intervaloConectado = value;
        }
    }
    public bool TemEsqueciMeuCelular { get; set; }
    /// <summary>
    /// Se Verdadeiro, o usuário permitiu lembrar o navegador utilizado
    /// </summary>
    public bool TemLembrarDispositivo { get; set; }


    /// <summary>
    /// When true, GravarParametrosGerais overwrites this user's options and may delete the user's
    /// devices, because both of its statements filter on this flag.
    /// </summary>
    public bool UsarValoresParametrosGeral { get; set; }
    /// <summary>
    /// Stored as an int, so leading zeros of the emailed code are lost; ValidarA2FEmail compares it
    /// numerically with the typed PIN.
    /// </summary>
    public int? CodEmail { get; set; }
    public string Email { get; set; }
    /// <summary>
    /// Habilita o uso de email como método A2F
    /// </summary>
    public bool PodeUsarEmail { get; set; }
    /// <summary>
    /// Se o email enviado foi confirmado com sucesso
    /// </summary>
    public bool UsarEmail { get; set; }
    /// <summary>
    /// True se qualquer método de autenticação está ativo. 
    /// </summary>
    public bool Ativado
    {
        get
        {
            // A null key and Guid.Empty both count as no authenticator key.
            if (Chave != null && Chave != Guid.Empty) // Usuário já validou Token
            {
                return true;
            }

            return UsarEmail;
        }
    }

    /// <summary>
    /// Filled only by GetDados, with device keys left encrypted as stored.
    /// </summary>
    public List<A2FDispositivos> A2FDispositivos { get; set; } = new List<A2FDispositivos>();

    #region Construtores

    public UsuarioA2F()
    { }

    /// <summary>
    /// An empty name throws ArgumentException before any query runs. When the user has no A2F row,
    /// Id stays null, so a later Gravar inserts a row instead of updating one.
    /// </summary>
    public UsuarioA2F(string usuario)
    {
        Usuario = usuario;

        ValidarUsuario();

        GetDados();
    }

    #endregion
    #region Métodos Estáticos
    /// <summary>
    /// The UPDATE has no WHERE, so it touches every A2F row. Passing false clears chave, codEmail
    /// and emailConfirmado for everyone, which makes Ativado false for all users; passing true
    /// keeps those columns as they are.
    /// </summary>
    public static void DefinirAtivacaoTodos(bool ativo)
    {
        csDALTelmerix cp = new csDALTelmerix();
        DbCommand cmd = cp.Cria_Comando("Update GoUsuariosA2F set solicitacao = @p_Ativo " +
                                                ",chave = CASE WHEN @p_Ativo = 1 THEN chave ELSE NULL END " +
                                                ",codEmail = CASE WHEN @p_Ativo = 1 THEN codEmail ELSE NULL END " +
                                                ",emailConfirmado = CASE WHEN @p_Ativo = 1 THEN emailConfirmado ELSE NULL END ");

        cmd.CommandType = CommandType.Text;
        DbParameter p1 = cp.Cria_Parametro("@p_Ativo", ativo);
        cmd.Parameters.Add(p1);

        try
        {
            cp.ExecuteNonQuery(ref cmd);
        }
        finally
        {
            cmd?.Dispose();
        }
    }


    /// <summary>
    /// The INNER JOIN returns only users that have both a goUsuarios row and an A2F row. Email
    /// comes from goUsuarios, except for one specific account name whose email is read from the A2F
    /// row.
    /// </summary>
    public static List<UsuarioA2F> GetTodosUsuarios()
    {
        List<UsuarioA2F> ListaUsuarios = new List<UsuarioA2F>();

        csDALTelmerix cp = new csDALTelmerix();
        DbCommand cmd = cp.Cria_Comando(@"SELECT a.id, a.chave, a.usuario, a.manterconectado, a.horaconectado, a.usarvaloresparametrosgeral, a.emailconfirmado, a.codemail 
                                        ,CASE WHEN ( LOWER(RTRIM(LTRIM(a.usuario))) = 'telmerix_admin' ) THEN a.email ELSE u.email END AS Email, a.solicitacao,a.temlembrardispositivo, a.temesquecimeucelular, a.podeusaremail             
                                        , a.tempomanterconectado
                                        FROM GoUsuariosA2F AS a
                                        INNER JOIN goUsuarios AS u ON u.usuario = a.usuario ");
        cmd.CommandType = CommandType.Text;

        DataTable dt = new DataTable();

        try
        {
            cp.ExecuteQuery(ref cmd, ref dt);
        }
        finally
        {
            cmd?.Dispose();
        }


        // Returns an empty list, not null, when there are no rows.
        if (dt == null || dt.Rows.Count == 0)
        {
            return ListaUsuarios;
        }

        foreach (DataRow dr in dt.Rows)
        {
            // The as-casts turn DBNull into null, and ?? then maps missing bit columns to false.
            UsuarioA2F usuario = new UsuarioA2F
            {
                Id = dr["id"] as int?,
                Usuario = dr["usuario"] as string,
                Chave = dr["chave"] as Guid?,
                ManterConectado = (dr["manterconectado"] as bool?) ?? false,
                HoraConectado = dr["horaconectado"] as DateTime?,
                UsarValoresParametrosGeral = (dr["usarvaloresparametrosgeral"] as bool?) ?? false,
                UsarEmail = (dr["emailconfirmado"] as bool?) ?? false,
                CodEmail = dr["codemail"] as int?,
                Email = dr["Email"] as string,
                Solicitacao = (dr["solicitacao"] as bool?) ?? false,
                TemLembrarDispositivo = (dr["temlembrardispositivo"] as bool?) ?? false,
                TemEsqueciMeuCelular = (dr["temesquecimeucelular"] as bool?) ?? false,
                PodeUsarEmail = (dr["podeusaremail"] as bool?) ?? false,
                IntervaloConectado = StringToTimeSpan(Convert.ToString(dr["tempomanterconectado"]))
            };

            ListaUsuarios.Add(usuario);
        }

        return ListaUsuarios;
    }

    /// <summary>
    /// Runs as one batch. It first inserts an A2F row flagged to use general parameters for every
    /// goUsuarios user that lacks one, then updates all flagged rows, so those new users receive
    /// the values too. Disabling email use also resets emailConfirmado and codEmail. The
    /// intervaloConectado argument is written as given, so it should already be in the
    /// six-character format that StringToTimeSpan reads.
    /// </summary>
    public static void GravarParametrosGerais(bool temLembrarDispositivo, bool temEsqueciCelular, bool podeUsarEmail, string intervaloConectado)
    {
        csDALTelmerix cp = new csDALTelmerix();
        string sql = @"Insert into GoUsuariosA2F (usuario, usarvaloresparametrosgeral) SELECT u.usuario, 1 from goUsuarios         as u 
                                                LEFT JOIN goUsuariosA2F as a on a.usuario = u.usuario WHERE a.usuario is null 
                    UPDATE goUsuariosA2F 
                            SET temlembrardispositivo = @p_TemLembrarDispositivo 
                            ,tempomanterconectado = @p_TempoManterConectado 
                            ,temesquecimeucelular = @p_TemEsqueciMeuCelular 
                            ,podeusaremail = @p_PodeUsarEmail 
                            ,emailConfirmado = CASE WHEN @p_PodeUsarEmail = 1 THEN emailConfirmado ELSE 0 END 
                            ,codEmail = CASE WHEN @p_PodeUsarEmail = 1 THEN codEmail ELSE 0 END 
                        WHERE usarvaloresparametrosgeral = 1 ";

        // Appended only when device remembering is turned off; it deletes the devices of users on
        // general parameters. Its text joins the batch directly, relying on the trailing space of
        // the preceding UPDATE.
        if (!temLembrarDispositivo)
        {
            sql += @"DELETE GoUsuariosA2FDispositivos 
                        FROM GoUsuariosA2FDispositivos AS d 
                        INNER JOIN GoUsuariosA2F       AS u ON u.id = d.idusuario 
                        WHERE u.usarvaloresparametrosgeral = 1 ";
        }

        DbCommand cmd = cp.Cria_Comando(sql);

        cmd.CommandType = CommandType.Text;
        DbParameter[] p_Param = new DbParameter[]
        {
            cp.Cria_Parametro("@p_TemLembrarDispositivo", temLembrarDispositivo),
            cp.Cria_Parametro("@p_TempoManterConectado", intervaloConectado, true),
            cp.Cria_Parametro("@p_TemEsqueciMeuCelular", temEsqueciCelular),
            cp.Cria_Parametro("@p_PodeUsarEmail", podeUsarEmail)
        };
        cmd.Parameters.AddRange(p_Param);

        try
        {
            cp.ExecuteNonQuery(ref cmd);
        }
        finally
        {
            cmd?.Dispose();
        }
    }

    /// <summary>
    /// Reads the four settings stored under code 0 in the system parameter table and writes them to
    /// every A2F row, also forcing every row onto general parameters. Missing boolean settings
    /// become 0 through ISNULL, while a missing interval is written as NULL. Unlike
    /// GravarParametrosGerais, it creates no rows for users without one and deletes no devices.
    /// </summary>
    public static void GravarParametrosGeraisTodos()
    {
        var tabelaParamSistema = PegaTabelaParamSistema();
        csDALTelmerix cp = new csDALTelmerix();
        string sql = $@"DECLARE @v_TemLembrarDispositivo BIT 
				            ,@v_TemEsqueciMeuCelular  BIT 
				            ,@v_PodeUsarEmail		  BIT 
				            ,@v_TempoManterConectado  VARCHAR(6) 
                            SELECT @v_TemLembrarDispositivo = valor FROM {tabelaParamSistema} WHERE codigo = 0 AND chave = 'GLB@A2F_LembrarDispositivo'
				            SELECT @v_TemEsqueciMeuCelular = valor  FROM {tabelaParamSistema} WHERE codigo = 0 AND chave = 'GLB@A2F_TemEsqueciCelular'
				            SELECT @v_PodeUsarEmail = valor	     FROM {tabelaParamSistema} WHERE codigo = 0 AND chave = 'GLB@A2F_PermitirEmail'
				            SELECT @v_TempoManterConectado = valor  FROM {tabelaParamSistema} WHERE codigo = 0 AND chave = 'GLB@A2F_Invervalo'
                        UPDATE GoUsuariosA2F SET usarvaloresparametrosgeral = 1 
                        ,temlembrardispositivo = ISNULL(@v_TemLembrarDispositivo,0) 
                        ,tempomanterconectado = @v_TempoManterConectado 
                        ,temesquecimeucelular = ISNULL(@v_TemEsqueciMeuCelular,0) 
                        ,podeusaremail = ISNULL(@v_PodeUsarEmail,0) 
                        ,emailConfirmado = CASE WHEN ISNULL(@v_PodeUsarEmail,0) = 1 THEN emailConfirmado ELSE 0 END 
                        ,codEmail = CASE WHEN ISNULL(@v_PodeUsarEmail,0) = 1 THEN codEmail ELSE 0 END ";

        DbCommand cmd = cp.Cria_Comando(sql);

        cmd.CommandType = CommandType.Text;

        try
        {
            cp.ExecuteNonQuery(ref cmd);
        }
        finally
        {
            cmd?.Dispose();
        }
    }

    /// <summary>
    /// Cada campo vale 1 somente se o valor for 1 para todos os usuários
    /// </summary>
    /// <returns>um DataTable com os seguintes campos: 
    /// [Solicitacao, UsarValoresParametrosGeral]
    /// </returns>
    public static DataTable ListarStatus()
    {
        csDALTelmerix cp = new csDALTelmerix();
        // MIN over the LEFT JOIN counts a user without an A2F row as 0. For example, three users
        // with solicitacao 1, 1 and no row give 0, so a column is 1 only when every user has it
        // set.
        DbCommand cmd = cp.Cria_Comando(@"SELECT MIN(ISNULL(CONVERT(INT,a.solicitacao),0))				  AS solicitacao 
                        						    ,MIN(ISNULL(CONVERT(INT,a.usarvaloresparametrosgeral),0)) AS usarvaloresparametrosgeral
                                                    FROM GoUsuarios			  AS u
                                                    LEFT JOIN GoUsuariosA2F AS a ON a.usuario = u.usuario");
        cmd.CommandType = CommandType.Text;

        try
        {
            DataTable dt = new DataTable();
            cp.ExecuteQuery(ref cmd, ref dt);
            
            return dt;
        }
        finally
        {
            cmd?.Dispose();
        }

    }

    /// <summary>
    /// Deletes a single remembered device by its own row id, whichever user it belongs to.
    /// </summary>
    public static void RemoverDispositivo(int id)
    {
        csDALTelmerix cp = new csDALTelmerix();
        DbCommand cmd = cp.Cria_Comando(@"DELETE FROM gousuariosA2FDispositivos where id = @p_Id");
        cmd.CommandType = CommandType.Text;

        DbParameter p_Id = cp.Cria_Parametro("@p_Id", id);

        cmd.Parameters.Add(p_Id);

        try
        {
            cp.ExecuteNonQuery(ref cmd);
        }
        finally
        {
            cmd?.Dispose();
        }
    }
    /// <summary>
    /// Parses XXYYZZ: "011230" gives 1 day, 12 hours and 30 minutes. Null, empty or any length
    /// other than six returns null, and non-digit characters make Convert.ToInt32 throw.
    /// </summary>
    private static TimeSpan? StringToTimeSpan(string x)
    {
        /* XXYYZZ
          XX = dias, 
          YY = horas,
          ZZ = minutos */
        if (!string.IsNullOrEmpty(x) && x.Length == 6)
        {
            int days = Convert.ToInt32(x.Substring(0, 2));
            int hours = Convert.ToInt32(x.Substring(2, 2));
            int minutes = Convert.ToInt32(x.Substring(4));

            return new TimeSpan(days, hours, minutes, 0);
        }
        return null;
    }

    /// <summary>
    /// Inverse of StringToTimeSpan, with two digits per part: 1 day, 2 hours and 5 minutes gives
    /// "010205". A null input returns null, which Gravar stores as is.
    /// </summary>
    private static string TimeSpanToString(TimeSpan? x)
    {
        if (x.HasValue)
        {
            return string.Format("{0:00}{1:00}{2:00}", x.Value.Days, x.Value.Hours, x.Value.Minutes);
        }
        return null;
    }

    /// <summary>
    /// Rejection sampling keeps the result uniform. uint.MaxValue % 1000000 is 967295, so draws of
    /// 4294000000 or more are repeated, and the remaining 4294 million values map evenly onto
    /// 0–999999.
    /// </summary>
    private static int GerarCodigoAleatorio()
    {
        byte[] buffer = new byte[4];
        using (System.Security.Cryptography.RandomNumberGenerator rng = System.Security.Cryptography.RandomNumberGenerator.Create())
        {
            uint valor;
            do
            {
                rng.GetBytes(buffer);
                valor = BitConverter.ToUInt32(buffer, 0);
            } while (valor >= uint.MaxValue - (uint.MaxValue % 1000000));

            return (int)(valor % 1000000);
        }
    }

    #endregion
    #region Métodos de Instância
    /// <summary>
    /// Fills this instance from the general parameters (code 0) rather than the user's own row, and
    /// saves nothing until Gravar is called. It first marks Solicitacao and
    /// UsarValoresParametrosGeral true. If no parameter row comes back, it clears Solicitacao and
    /// all options. Otherwise each flag is true only when its value is exactly the string "1".
    /// </summary>
    public void CarregarParametrosGerais()
    {
        ParamSistema pm = new ParamSistema();
        DataTable dt = pm.ListarParametrosValorDT(0, "'GLB@A2F_PermitirEmail'," +
                                                           "'GLB@A2F_LembrarDispositivo'," +
                                                           "'GLB@A2F_TemEsqueciCelular'," +
                                                           "'GLB@A2F_Invervalo'");
        Solicitacao = true;
        UsarValoresParametrosGeral = true;

        if (dt == null || dt.Rows.Count == 0)
        {
            IntervaloConectado = null;
            PodeUsarEmail = false;
            Solicitacao = false;
            TemEsqueciMeuCelular = false;
            TemLembrarDispositivo = false;
            return;
        }

        DataRow dr = dt.Rows[0];
        IntervaloConectado = StringToTimeSpan(Convert.ToString(dr["GLB@A2F_Invervalo"]));
        PodeUsarEmail = (dr["GLB@A2F_PermitirEmail"] as string) == "1";
        TemEsqueciMeuCelular = (dr["GLB@A2F_TemEsqueciCelular"] as string) == "1";
        TemLembrarDispositivo = (dr["GLB@A2F_LembrarDispositivo"] as string) == "1";
    }

    /// <summary>
    /// Device rows are deleted first because they reference the A2F row through idusuario.
    /// Afterwards the in-memory fields are reset, so Id is null and a later Gravar would insert a
    /// fresh row; Usuario is kept.
    /// </summary>
    public void Excluir()
    {
        ValidarUsuario();

        csDALTelmerix cp = new csDALTelmerix();
        DbCommand cmd = cp.Cria_Comando(@"DELETE goUsuariosA2FDispositivos 
                        FROM goUsuariosA2FDispositivos AS d 
                        INNER JOIN goUsuariosA2F       AS a ON a.id = d.idUsuario 
                        WHERE a.usuario = @p_Usuario 

                        DELETE FROM GoUsuariosA2F WHERE usuario = @p_Usuario");

        cmd.CommandType = CommandType.Text;
        DbParameter p_Usuario = cp.Cria_Parametro("@p_Usuario", Usuario);
        cmd.Parameters.Add(p_Usuario);
        try
        {
            cp.ExecuteNonQuery(ref cmd);
        }
        finally
        {
            cmd?.Dispose();
        }

        ResetarPropriedades();
    }

    /// <summary>
    /// Leaves Usuario, UsarValoresParametrosGeral and the A2FDispositivos list untouched.
    /// </summary>
    private void ResetarPropriedades()
    {
        Id = null;
        Chave = null;
        ManterConectado = false;
        UsarEmail = false;
        HoraConectado = null;
        CodEmail = null;
        Email = null;
        Solicitacao = false;
        TemLembrarDispositivo = false;
        TemEsqueciMeuCelular = false;
        PodeUsarEmail = false;
        IntervaloConectado = null;
    }
    /// <summary>
    /// Chooses UPDATE when Id was loaded and INSERT otherwise; the UPDATE matches rows by usuario,
    /// not by Id. Every column is written from the current properties. IntervaloConectado passes
    /// through its getter, so an interval with no days, hours or minutes is saved as null.
    /// UsarEmail is stored in the emailconfirmado column.
    /// </summary>
    public void Gravar()
    {
        ValidarUsuario();

        csDALTelmerix cp = new csDALTelmerix();
        string sql;

        if (Id.HasValue)
        {
            sql = @"Update GoUsuariosA2F set solicitacao = @p_Solicitacao
                                            ,chave = @p_Chave
                                            ,manterconectado = @p_ManterConectado
                                            ,horaconectado = @p_HoraConectado
                                            ,tempomanterconectado = @p_IntervaloConectado
                                            ,temesquecimeucelular = @p_TemEsqueciMeuCelular
                                            ,temlembrardispositivo = @p_TemLembrarDispositivo
                                            ,usarvaloresparametrosgeral = @p_UsarValoresParametrosGeral
                                            ,podeusaremail = @p_PodeUsarEmail
                                            ,emailconfirmado = @p_EmailConfirmado
                                            ,codemail = @p_CodeEmail
                                            ,email = @p_Email 
                                            where usuario = @p_Usuario ";
        }
        else
        {
            sql = "INSERT INTO GoUsuariosA2F (usuario, solicitacao, chave, manterconectado, horaconectado" +
                ", temesquecimeucelular, temlembrardispositivo " +
                ", tempomanterconectado, usarvaloresparametrosgeral, codemail, podeusaremail, emailConfirmado, email" +
                ") VALUES (@p_Usuario, @p_Solicitacao, @p_Chave, @p_ManterConectado, @p_HoraConectado" +
                ", @p_TemEsqueciMeuCelular, @p_TemLembrarDispositivo " +
                ", @p_IntervaloConectado, @p_UsarValoresParametrosGeral, @p_CodeEmail, @p_PodeUsarEmail, @p_EmailConfirmado, @p_Email " +
                ") ";
        }

        DbCommand cmd = cp.Cria_Comando(sql);
        cmd.CommandType = CommandType.Text;

        // One parameter set serves both statements, since they use the same names.
        DbParameter[] p_Param = new DbParameter[]
        {
            cp.Cria_Parametro("@p_ManterConectado", ManterConectado),
            cp.Cria_Parametro("@p_HoraConectado",HoraConectado, true),
            cp.Cria_Parametro("@p_IntervaloConectado",TimeSpanToString(IntervaloConectado), true),
            cp.Cria_Parametro("@p_TemEsqueciMeuCelular",TemEsqueciMeuCelular),
            cp.Cria_Parametro("@p_TemLembrarDispositivo",TemLembrarDispositivo),
            cp.Cria_Parametro("@p_UsarValoresParametrosGeral",UsarValoresParametrosGeral),
            cp.Cria_Parametro("@p_PodeUsarEmail",PodeUsarEmail),
            cp.Cria_Parametro("@p_EmailConfirmado",UsarEmail),
            cp.Cria_Parametro("@p_CodeEmail",CodEmail, true),
            cp.Cria_Parametro("@p_Email",Email, true),

            cp.Cria_Parametro("@p_Usuario",Usuario),
            cp.Cria_Parametro("@p_Solicitacao",Solicitacao),
            cp.Cria_Parametro("@p_Chave",Chave, true)
        };

        cmd.Parameters.AddRange(p_Param);

        try
        {
            cp.ExecuteNonQuery(ref cmd);
        }
        finally
        {
            cmd?.Dispose();
        }
    }


    /// <summary>
    /// Fills the alert template's placeholders with the year, the current request's environment,
    /// the time as dd/MM/yyyy HH:mm, and the user name. It needs HttpContext.Current to be set.
    /// Errors while sending, including a missing email address, are swallowed so the caller's flow
    /// continues; errors while building the body are not.
    /// </summary>
    public void EnviarEmailAcessoDetectado()
    {
        StringBuilder corpoEmail = new StringBuilder(Properties.Resources.acesso_detectado);
        DateTime hoje = DateTime.Now;
        corpoEmail.Replace("{ano}", hoje.Year.ToString());
        corpoEmail.Replace("{dispositivo}", GetUserEnvironment(HttpContext.Current.Request));
        corpoEmail.Replace("{hora}", hoje.ToString("dd/MM/yyyy 'às' HH:mm"));
        corpoEmail.Replace("{usuario}", Usuario);

        try
        {
            EnviarEmail(corpoEmail.ToString(), "Alerta de Segurança: Acesso Ahreas detectado");
        }
        catch { }


    }
    /// <summary>
    /// The code and timestamp are saved through Gravar before the email goes out, so
    /// ValidarA2FEmail can check them on a later request. If sending throws, the stored code
    /// remains. The code is padded to six digits for display, so 42 appears as "000042", which
    /// ValidarA2FEmail accepts because it compares the parsed integer.
    /// </summary>
    public void EnviarEmailCodigoAcesso()
    {
        ValidarUsuario();

        int codigo = GerarCodigoAleatorio();// valor aleatório entre 0 e 999999

        DateTime hoje = DateTime.Now;

        CodEmail = Convert.ToInt32(codigo);
        HoraConectado = hoje;
        Gravar();

        StringBuilder corpoEmail = new StringBuilder(Properties.Resources.envio_codigo_a2f);
        corpoEmail.Replace("{ano}", hoje.Year.ToString());
        corpoEmail.Replace("{codigo}", codigo.ToString("D6"));
        corpoEmail.Replace("{usuario}", Usuario);

        EnviarEmail(corpoEmail.ToString(), "Código de acesso Ahreas");
    }

    /// <summary>
    /// With enviarEmail false, it only queries the licence service with an empty code. With
    /// enviarEmail true, it generates a code and passes it to the service. Only when the service
    /// returns a non-empty result does it store the code and time and mark email as confirmed
    /// through Gravar. When marcar is false, the host is sent empty.
    /// </summary>
    public bool VerificarAcessoCliente(bool enviarEmail, bool marcar)
    {
        string host = marcar ? GetIpAddress() : string.Empty;
        if (!enviarEmail)
        {
            return VerificarAcessoCliente(string.Empty, host);
        }
        else
        {
            int codigo = GerarCodigoAleatorio();// valor aleatório entre 0 e 999999

            if (!VerificarAcessoCliente(codigo.ToString("D6"), host))
            {
                return false;
            }

            DateTime hoje = DateTime.Now;

            CodEmail = codigo;
            HoraConectado = hoje;
            UsarEmail = true;
            Gravar();

            return true;
        }
    }

    /// <summary>
    /// The licence identifier is the client code and system code, each padded to four digits:
    /// client 12 and system 7 give "00120007". A non-empty string from ExecutarAcessoCliente counts
    /// as success.
    /// </summary>
    private bool VerificarAcessoCliente(string codigoEmail, string host)
    {
        int codigoSistema = GetCodigoSistema();
        LicencaFuncionalidades lic_funcionalidadesCPD = new LicencaFuncionalidades(codigoSistema);

        int codigoCliente = lic_funcionalidadesCPD.Retorna_CodigoCliente();
        string chave_Api = lic_funcionalidadesCPD.Retorna_Chave();

        using (WsLicenca wsgosofttrava = new WsLicenca())
        {
            string registroLicenca = wsgosofttrava.Get_Acesso(chave_Api, String.Format("{0:D4}{1:D4}", codigoCliente, codigoSistema));
            string ipPlataforma = wsgosofttrava.ExecutarAcessoCliente(registroLicenca, codigoCliente, codigoSistema, host, codigoEmail);

            return !string.IsNullOrEmpty(ipPlataforma);
        }
    }

    /// <summary>
    /// Appends a new entry to the encrypted JSON list kept in one cookie, so a single browser can
    /// hold entries for several users. Each entry carries its own Expira, while the cookie itself
    /// lasts two years, which is why DispositivoLembrado checks every entry's expiry. Writing
    /// applies Encrypt, then Base64, then UrlEncode; reading the existing cookie reverses this with
    /// UrlDecode followed by Decrypt.
    /// </summary>
    public void SalvarCookie(HttpRequest httpRequest, string cookieValue)
    {
        var CookieLista = new List<A2FCookie>();

        // With no interval, the entry expires after 300 days.
        TimeSpan intervaloConectado = (IntervaloConectado == null || IntervaloConectado == TimeSpan.Zero)
                                    ? new TimeSpan(300, 00, 00, 00)
                                    : IntervaloConectado.Value;

        A2FCookie novoCookie = new A2FCookie()
        {
            Valor = cookieValue,
            Expira = DateTime.Now.Add(intervaloConectado)
        };

        HttpCookie cookie = httpRequest.Cookies.Get(novoCookie.Nome);

        if (cookie != null && !String.IsNullOrEmpty(cookie.Value))
        {
            CookieLista = Newtonsoft.Json.JsonConvert.DeserializeObject<List<A2FCookie>>(Cryptography.Decrypt(WebUtility.UrlDecode(cookie.Value)));
        }

        CookieLista.Add(novoCookie);

        var json_cookie = JsonConvert.SerializeObject(CookieLista);
        json_cookie = WebUtility.UrlEncode(Convert.ToBase64String(Cryptography.Encrypt(json_cookie)));

        var cookieZAHDUBR = new HttpCookie(novoCookie.Nome, json_cookie)
        {
            Expires = DateTime.Now.AddYears(2)
        };

        HttpResponse r = HttpContext.Current.Response;
        // Removes any cookie of the same name already added to this response, so only the new list
        // is sent.
        r.Cookies.Remove(novoCookie.Nome);
        r.Cookies.Add(cookieZAHDUBR);
    }
    /// <summary>
    /// A missing cookie gives a null value, for which the string overload returns false.
    /// </summary>
    public bool DispositivoLembrado(HttpRequest httpRequest)
    {
        string cookieValue = httpRequest.Cookies.Get(new A2FCookie().Nome)?.Value;

        cookieValue = WebUtility.UrlDecode(cookieValue);

        return DispositivoLembrado(cookieValue);
    }
    /// <summary>
    /// Requires a loaded Id. It reads this user's device keys that either have no expiry or expire
    /// after now, then decrypts them. It returns true when any cookie entry equals one of those
    /// keys and the entry's own Expira is still in the future. Entries belonging to other users in
    /// the same cookie never match.
    /// </summary>
    public bool DispositivoLembrado(string cookieValue)
    {
        if (!Id.HasValue || String.IsNullOrEmpty(cookieValue))
        {
            return false;
        }

        csDALTelmerix cp = new csDALTelmerix();
        DbCommand cmd = cp.Cria_Comando(@"SELECT chave FROM GoUsuariosA2FDispositivos WHERE 
                                            idusuario = @p_Id AND (diahoraVencimento is null OR diahoraVencimento > @p_diahoraVencimento)");
        cmd.CommandType = CommandType.Text;

        DbParameter[] p_Param = new DbParameter[]
        {
            cp.Cria_Parametro("@p_Id",Id),
            cp.Cria_Parametro("@p_diahoraVencimento",DateTime.Now)
        };
        cmd.Parameters.AddRange(p_Param);

        DataTable dt = new DataTable();

        try
        {
            cp.ExecuteQuery(ref cmd, ref dt);
        }
        finally
        {
            cmd?.Dispose();
        }

        if (dt == null || dt.Rows.Count == 0)
        {
            // Returning early here also skips decrypting the cookie.
            return false; // Não tem nenhum Dipositivo relacionado a esse usuário no Banco de dados, já removeram o dispositivo ou usuário
        }

        var listaDispositivos = new List<A2FDispositivos>();

        foreach (DataRow dr in dt.Rows)
        {
            listaDispositivos.Add(new A2FDispositivos
            {
                Chave = Cryptography.Decrypt(dr["chave"] as string)
            });
        }

        // cookieValue has already been URL-decoded by the request overload, so Decrypt receives
        // the Base64 text.
        IEnumerable<A2FCookie> CookieLista = JsonConvert.DeserializeObject<List<A2FCookie>>(Cryptography.Decrypt(cookieValue));

        return CookieLista.Any(c =>
        {
            return listaDispositivos.Any(u => u.Chave == c.Valor) && c.Expira > DateTime.Now; // Retorna verdadeiro Cookie ainda lembrado e pertencente ao usuário que esta chamando o método.
        });
    }
    /// <summary>
    /// The device key is the user name followed by the pin. It is stored in the database encrypted
    /// and Base64-encoded, and written in plain form into the cookie entry, which
    /// DispositivoLembrado compares against the decrypted database key. Expiry is now plus
    /// IntervaloConectado, or null (no expiry) when there is no interval. A null httpRequest saves
    /// only the database row. Returns the key.
    /// </summary>
    public string SalvarDispositivo(HttpRequest httpRequest, string dispositivo, string ip, string pin)
    {
        ValidarUsuario();

        string decrypt = Usuario + pin;

        DateTime hoje = DateTime.Now;
        // A null due time is matched by the "diahoraVencimento is null" branch in
        // DispositivoLembrado.
        DateTime? diahoravencimento = null; // Quando null significa que não vai aprensentar vencimento no sql
        if (IntervaloConectado != null)
        {
            diahoravencimento = hoje.Add(IntervaloConectado.Value);
        }

        csDALTelmerix cp = new csDALTelmerix();
        DbCommand cmd = cp.Cria_Comando(@"Insert into GoUsuariosA2FDispositivos (idusuario, dispositivo, ip, chave, diahoraconectado, diahoravencimento) SELECT @p_Id, @p_dispositivo,@p_ip,@p_chave,@p_diahoraconectado,@p_diahoravencimento");
        cmd.CommandType = CommandType.Text;

        DbParameter[] p_Param = new DbParameter[]
        {
            cp.Cria_Parametro("@p_Id",Id),
            cp.Cria_Parametro("@p_dispositivo",dispositivo),
            cp.Cria_Parametro("@p_ip",ip),
            cp.Cria_Parametro("@p_chave",Convert.ToBase64String(Cryptography.Encrypt(decrypt))),
            cp.Cria_Parametro("@p_diahoraconectado",hoje),
            cp.Cria_Parametro("@p_diahoravencimento",diahoravencimento)
        };
        cmd.Parameters.AddRange(p_Param);

        try
        {
            cp.ExecuteNonQuery(ref cmd);
        }
        finally
        {
            cmd?.Dispose();
        }

        if (httpRequest != null)
        {
            SalvarCookie(httpRequest, decrypt);
        }

        return decrypt;
    }

    /// <summary>
    /// Removes all of this user's remembered devices, joined by user name; the A2F row itself is
    /// kept.
    /// </summary>
    public void RemoverDispositivos()
    {
        ValidarUsuario();

        csDALTelmerix cp = new csDALTelmerix();
        DbCommand cmd = cp.Cria_Comando(@"DELETE GoUsuariosA2FDispositivos 
                        FROM GoUsuariosA2FDispositivos AS d 
                        INNER JOIN GoUsuariosA2F       AS u ON u.id = d.idusuario 
                        WHERE u.usuario = @p_Usuario");

        cmd.CommandType = CommandType.Text;
        DbParameter p_Usuario = cp.Cria_Parametro("@p_Usuario", Usuario);
        cmd.Parameters.Add(p_Usuario);
        try
        {
            cp.ExecuteNonQuery(ref cmd);
        }
        finally
        {
            cmd?.Dispose();
        }
    }
    /// <summary>
    /// Any pin not exactly six characters long is rejected at once. The stored email code is tried
    /// first, then the authenticator check using either the passed key or Chave. With Chave null,
    /// Convert.ToString yields an empty key.
    /// </summary>
    public bool ValidarA2FPIN(string pin, string chave = null)
    {
        if (pin.Length != 6)
        {
            return false;
        }

        if (string.IsNullOrEmpty(chave))
        {
            chave = Convert.ToString(Chave);
        }

        bool resultado = ValidarA2FEmail(pin) ||
                 new TwoFactorAuthenticator().ValidateTwoFactorPIN(Convert.ToString(chave), pin);

        return resultado;
    }

    /// <summary>
    /// Accepts only when a code and timestamp exist, fewer than three minutes have passed since
    /// HoraConectado, and the pin parses to the same integer. For a code issued at 10:00:00,
    /// "000042" matches CodEmail 42 until just before 10:03:00.
    /// </summary>
    public bool ValidarA2FEmail(string pin)
    {
        int pin_numerico;

        if (CodEmail != null
            && HoraConectado != null && (DateTime.Now - HoraConectado.Value).TotalMinutes < 3
            && int.TryParse(pin, out pin_numerico)
            && CodEmail == pin_numerico)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// One batch returns two result sets: the user row and the user's devices. The LEFT JOIN means
    /// a user without an A2F row still returns one row of nulls, leaving Id null. Device keys are
    /// copied still encrypted.
    /// </summary>
    private void GetDados()
    {
        csDALTelmerix cp = new csDALTelmerix();
        DbCommand cmd = cp.Cria_Comando(@"SELECT a.id, a.chave, a.usuario, a.manterconectado, a.horaconectado, a.usarvaloresparametrosgeral, a.emailconfirmado, a.codemail, 
                        CASE WHEN ( LOWER(RTRIM(LTRIM(a.usuario))) = 'telmerix_admin' ) THEN a.email ELSE u.email END AS Email, a.solicitacao,
                        a.temlembrardispositivo, a.temesquecimeucelular, a.podeusaremail            
                        , a.tempomanterconectado
                        FROM GoUsuarios AS u
                        LEFT JOIN GoUsuariosA2F AS a ON a.usuario = u.usuario
                        WHERE u.usuario = @p_Usuario

                        SELECT * FROM GoUsuariosA2FDispositivos as d 
                        INNER JOIN GoUsuariosA2F as u on u.id = d.idusuario 
                        WHERE u.usuario = @p_Usuario");
        cmd.CommandType = CommandType.Text;

        DbParameter p_Usuario = cp.Cria_Parametro("@p_Usuario", Usuario, false);
        cmd.Parameters.Add(p_Usuario);

        DataSet ds = new DataSet();

        try
        {
            cp.ExecuteQuery(ref cmd, ref ds, "Tables");
        }
        finally
        {
            cmd?.Dispose();
        }

        // No row means no goUsuarios user has this name; the instance keeps its defaults.
        if (ds.Tables == null || ds.Tables[0].Rows.Count == 0)
        {
            return;
        }

        DataRow dr = ds.Tables[0].Rows[0];
        Id = dr["id"] as int?;
        Chave = dr["chave"] as Guid?;
        ManterConectado = (dr["manterconectado"] as bool?) ?? false;
        UsarEmail = (dr["emailconfirmado"] as bool?) ?? false;
        HoraConectado = dr["horaconectado"] as DateTime?;
        CodEmail = dr["codemail"] as int?;
        Email = dr["Email"] as string;
        Solicitacao = (dr["solicitacao"] as bool?) ?? false;
        TemLembrarDispositivo = (dr["temlembrardispositivo"] as bool?) ?? false;
        TemEsqueciMeuCelular = (dr["temesquecimeucelular"] as bool?) ?? false;
        PodeUsarEmail = (dr["podeusaremail"] as bool?) ?? false;
        IntervaloConectado = StringToTimeSpan(Convert.ToString(dr["tempomanterconectado"]));
        UsarValoresParametrosGeral = (dr["usarvaloresparametrosgeral"] as bool?) ?? false;

        // dispositivos
        foreach (DataRow r in ds.Tables[1].Rows)
        {
            // A missing connection time defaults to now, and missing ids default to 0.
            A2FDispositivos.Add(new A2FDispositivos
            {
                Id = (r["id"] as int?).GetValueOrDefault(),
                IP = r["IP"] as string,
                IdUsuario = (r["idUsuario"] as int?).GetValueOrDefault(),
                Chave = r["chave"] as string,
                DiaHoraConectado = (r["diahoraconectado"] as DateTime?) ?? DateTime.Now,
                DiaHoraVencimento = r["diahoravencimento"] as DateTime?,
                Dispositivo = r["dispositivo"] as string
            });
        }
    }

    /// <summary>
    /// Throws ArgumentException when there is no email address. Otherwise it sends an HTML message
    /// only to Email, through the default account of SmtpClientEx.
    /// </summary>
    private void EnviarEmail(string corpoEmail, string assunto)
    {
        if (string.IsNullOrEmpty(Email))
        {
            throw new ArgumentException("O usuário não possui email cadastrado");
        }


        using (MailMessage mailMessage = new MailMessage())
        {
            MailAddress toAddress = new MailAddress(Email, String.Empty);
            mailMessage.To.Add(toAddress);

            mailMessage.Subject = assunto;
            mailMessage.IsBodyHtml = true;
            mailMessage.Body = corpoEmail;

            SmtpClientEx smtpObjc = new SmtpClientEx();

            smtpObjc.Enviar_Com_ContaPadrao(mailMessage);
        }
    }

    /// <summary>
    /// Guard run by every instance method that reads or writes rows by Usuario, and by the
    /// constructor.
    /// </summary>
    private void ValidarUsuario()
    {
        if (string.IsNullOrEmpty(Usuario))
        {
            throw new ArgumentException("O usuário não foi informado");
        }
    }
    #endregion

}
