/*
 * Holds one device record tied to a user id, with its IP, key, connection time and an optional
 * expiry time.
 */
using System;

public class A2FDispositivos
{
    #region Propriedades

    public int Id { get; set; }
    public int IdUsuario { get; set; }
    public string Dispositivo { get; set; }
    public string IP { get; set; }
    public string Chave { get; set; }
    public DateTime DiaHoraConectado { get; set; }
    /// <summary>
    /// Nullable, so a record may carry no expiry at all.
    /// </summary>
    public DateTime? DiaHoraVencimento { get; set; }

    #endregion

    #region Construtores

    public A2FDispositivos() { }

    #endregion
}
