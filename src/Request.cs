/*
 * Holds a remote gamer's request and its type, and writes a network reply; the base reply is
 * empty, while the avatar request sends the local controlling player's avatar description back to
 * the requester and marks itself complete.
 */
#region Using Statements
using System.ComponentModel;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using AvatarGalaxyGameLibrary; 
#endregion

namespace AvatarGalaxy
{
    public class Request
    {
        public RequestType requestType;
        protected NetworkGamer requester;

        public bool RequestReponseComplete = false;


        public Request(RequestType requestType, NetworkGamer requester)
        {
            this.requestType = requestType;
            this.requester = requester;
        }

        public virtual void writeResponse(LocalNetworkGamer gamer, PacketWriter packetWriter)
        {
        }
    }
    public class AvatarRequest : Request
    {
        public AvatarRequest(RequestType requestType, NetworkGamer requester)
            : base(requestType, requester)
        {
        }

        public override void writeResponse(LocalNetworkGamer gamer, PacketWriter packetWriter)
        {
            // The leading packet type byte lets the receiver tell what follows before reading the
            // description.
            packetWriter.Write((byte)PacketType.AvatarDescriptionResponse);
            packetWriter.Write(GalaxyGame.getInstance().controllingPlayer.avatarDescription.Description);
            // Sent reliably and in order to the requester alone, not to every gamer in the
            // session.
            gamer.SendData(packetWriter, SendDataOptions.InOrder | SendDataOptions.Reliable, requester);

            RequestReponseComplete = true;
        }
    }
}
