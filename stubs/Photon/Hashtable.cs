// Stand-in for Photon's ExitGames.Client.Photon.Hashtable: the property table of rooms and
// players. The game only names the type in a callback that is never called here.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object>
    {
    }
}
