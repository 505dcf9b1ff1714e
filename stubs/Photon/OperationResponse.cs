// Stand-in for Photon's ExitGames.Client.Photon.OperationResponse: a server's answer to an
// operation. The game only names the type in a callback that is never called here.
namespace ExitGames.Client.Photon
{
    public class OperationResponse
    {
    }
}
