/*
 * Internal status values for the root manager, from none through Quit.
 */
namespace RootManagers
{
    internal enum rootStatus
    {
        none,
        Init,
        Title, // <= タイトル
        Start,
        Standby,
        End,
        Quit,
    }
}
