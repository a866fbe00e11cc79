/*
 * Defines an exception whose only constructor passes its message to the base Exception.
 */
using System;

namespace DraroVan.Automata
{
    class IllegalStateException:Exception
    {
        public IllegalStateException(string message) : base(message) { }
    }
}
