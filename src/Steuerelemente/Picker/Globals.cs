/*
 * Keeps the symbol name UNIT_TESTS as one shared constant.
 */
using System.Windows;
using System.Windows.Controls;
using System.Security.Cryptography;

namespace ValdeMex.Steuerelemente.Picker
{
    static class Globals
    {
        internal const string UnitTestSymbol = "UNIT_TESTS";
    }
}
