/*
 * Signals an out-of-range register field value; the parameter name joins the field name, " в ",
 * and the register name.
 */
using System;

namespace Fenbevel
{
    internal class RegInputException : ArgumentOutOfRangeException
    {
        public RegInputException(string regname, string fieldname) : base(fieldname + " в " + regname, "Ошибка входного параметра.") { ; }
    }
}
