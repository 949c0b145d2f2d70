using System;
using System.Data.Common;
using Newtonsoft.Json.Linq;


namespace SyraNor
{
    ///<summary>
    /// Excepcion por error de logica, del propio programa, con un mensaje descriptivo con detalles
    /// de lo que ocurrio y mostrara en la pantalla
    /// Pero el programa continuara funcionando
    ///</summary>
    public class GoException : Exception
    {
        /// <summary>
        /// With no message, Message falls back to the framework's default text naming this type,
        /// and InnerException stays null.
        /// </summary>
        public GoException()
        {
        }
        // Mensaje
        public GoException(string msg) : base(msg)
        {
        }
        // Mensaje y excepcion interna
        public GoException(string msg, Exception ie) : base(msg, ie)
        {
        }
    }
    // Exception personalizada
    public class GoExceptionOperacional : Exception
    {
        /// <summary>
        /// This does not derive from GoException, so a catch for GoException will not catch this
        /// type.
        /// </summary>
        public GoExceptionOperacional()
        {
        }
        // Mensaje
        public GoExceptionOperacional(string msg) : base(msg)
        {
        }
        // Mensaje y excepcion interna
        public GoExceptionOperacional(string msg, Exception ie) : base(msg, ie)
        {
        }
    }
}
