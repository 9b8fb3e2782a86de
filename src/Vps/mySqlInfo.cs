/*
 * Declares mySqlInfo, an internal class in Vps with no members.
 */
namespace Vps
{
    class mySqlInfo
    {
    }
}
