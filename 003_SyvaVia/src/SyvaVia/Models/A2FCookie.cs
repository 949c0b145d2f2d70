/*
 * Holds a cookie's optional value and expiry under a fixed name.
 */
using System;

namespace SyvaVia.Models
{
    public class A2FCookie
    {
        public string Nome
        {
            get { return "talnevan_lbaf"; }
        }

        public string? Valor { get; set; }

        public DateTime? Expira { get; set; }
    }
}
