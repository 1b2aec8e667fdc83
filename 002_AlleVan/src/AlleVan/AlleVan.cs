/*
 * Declares shared types for the AlleVan namespace: two event delegate signatures, a version
 * constant, an enum of database kinds and a flags enum whose bits combine into one status value.
 */
namespace AlleVan
{
    using System;
    using System.Data.SqlClient;
    using System.Windows.Forms;

    public delegate void MessageEvent(object sender, MessageEventArgs msg);
    public delegate void UserMessageEvent(object sender, UserMessageEventArgs msg);

    public static class Wersja
    {
        public const string NumerWersji = "3.03";
    }

    public enum ERodzajBazy { GSzefSQL, ChartSQL, ChartnetSQL, KantorSQL, DrararaSQL, SupportSQL };

    [Flags]
    public enum EnumVELMEFENStatus : int
    {
        /// <summary>
        /// Bits are OR-ed together, so ServerFound | SA_OK is 0x0003 and records both checks;
        /// Unknown (0) means no bit is set.
        /// </summary>
        Unknown = 0x0000,
        ServerFound = 0x0001,
        SA_OK = 0x0002,
        Login_exists = 0x0004,
        User_exists = 0x0010,
        User_dropuser = 0x0020,
        User_public = 0x0040,
        User_db_owner = 0x0080,
        User_default_db = 0x0100,
        User_OK = 0x0200,
        User_db_datareader = 0x0400,
        User_db_datawriter = 0x0800,
        DB_exists = 0x1000,
        DB_singleMode = 0x2000
    };
}
