/*
 * Declares two exception types, GoException and GoExceptionOperacional, each deriving from
 * System.Exception and offering empty, message, and message-plus-inner-exception constructors.
 */
using System;

namespace BancosTelmerix
{
    public class GoException : System.Exception
    {
        public GoException()
        {}
        public GoException(string msg) : base(msg) {}
        public GoException(string msg, Exception ie) : base(msg, ie) {}
    }

    public class GoExceptionOperacional : System.Exception
    {
        public GoExceptionOperacional()
        {}
        public GoExceptionOperacional(string msg) : base(msg) {}
        public GoExceptionOperacional(string msg, Exception ie) : base(msg, ie) {}
    }
}
