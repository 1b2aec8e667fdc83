/*
 * Defines a three-value enum whose default zero value is Brak.
 */
using System.Windows.Forms;

namespace CNNET
{
    public enum EnumLicencjaStan { Brak, Trzydziestodniowa, Odczytana }
}
