/*
 * Converts a serializable object graph to a byte array with BinaryFormatter and back again. Each
 * method uses its own MemoryStream, so nothing is shared between calls.
 */
using System;
using System.Data.Common;
using System.IO;
using DALTelmerix;
using System.Web.Security;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using ControlesTelmerix;

public class Serializa
{
    public static byte[] SerializaObjeto(Object obj)
    {
        IFormatter formatter = new BinaryFormatter();
        Stream stream = new MemoryStream();
        try
        {
            // Serialize throws for a type not marked serializable; the catch rethrows only the
            // message as a plain Exception.
            formatter.Serialize(stream, obj);
            // ToArray copies only the bytes actually written to the stream.
            byte[] buffer = (stream as MemoryStream).ToArray();
            stream.Close();

            return buffer;
        }
        catch (Exception ex) { throw new Exception(ex.Message.ToString()); }
        finally { stream.Dispose(); formatter = null; }
    }

    public static Object DeserializaObjeto(byte[] buffer)
    {
        IFormatter formatter = new BinaryFormatter();
        // The stream reads the given buffer, which must hold BinaryFormatter output such as
        // SerializaObjeto returns; callers cast the returned object.
        Stream stream = new MemoryStream(buffer);
        try
        {
            Object n = formatter.Deserialize(stream);
            stream.Close();

            return n;
        }
        catch (Exception ex) { throw new Exception(ex.Message.ToString()); }
        finally { stream.Dispose(); formatter = null; }
    }
}
