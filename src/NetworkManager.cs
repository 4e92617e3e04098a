/*
 * Runs the multiplayer session: it creates a session or attaches to the current one, and keeps the
 * shared players dictionary in step with gamers joining and leaving. Update must be called each
 * frame and does nothing without a session. Otherwise it reads all pending packets for each local
 * gamer. Once the position interval has passed, it sends position, then score, avatar requests,
 * queued messages, block builds and the hit notice. Every packet starts with one identifier byte,
 * and the reader must read fields back in the order the writer put them in.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.GamerServices;
using System.Collections.Generic;
using System.Diagnostics;
using TechCraftEngine.WorldEngine;
namespace AvatarGalaxy
{
	public class NetworkManager
	{
		/// <summary>
		/// Milliseconds since the last position packet; scoreFreqCounter does the same for the
		/// score and is only checked when a position packet goes out.
		/// </summary>
		private float posFreqCounter = 0;
		private float scoreFreqCounter = 0;
		private PacketWriter packetWriter = new PacketWriter();
		private PacketReader packetReader = new PacketReader();
		/// <summary>
		/// Message bytes queued from outside this class for the next send; checkMessages sends them
		/// and clears the list.
		/// </summary>
		public List<byte> messages = new List<byte>();
		private Random random = new Random();
		
		/// <summary>
		/// Index given to the next remote player; it starts at 1, stops rising at 3, and drops by
		/// one when a known remote player leaves.
		/// </summary>
		int sessionCounter = 1;
		public NetworkManager()
		{
			// The default constructor starts a new session; the other constructor attaches to the
			// session the game already holds.
			CreateSession();
		}

		public NetworkManager(NetworkSessionProperties networkProperties)
		{
			GalaxyGame.getInstance().networkSession.GamerJoined += GamerJoinedEventHandler;
			GalaxyGame.getInstance().networkSession.GamerLeft += GamerLeftEventHandler;
			GalaxyGame.getInstance().networkSession.SessionEnded += SessionEndedEventHandler;
		}

		private void CreateSession()
		{
			try {
				GalaxyGame.getInstance().endSession();
				GalaxyGame.getInstance().networkSession = NetworkSession.Create(NetworkSessionType.PlayerMatch, Constants.MAX_LOCAL_GAMERS, GalaxyGame.getInstance().multiPlayerSettings.gamerCount);
				GalaxyGame.getInstance().networkSession.GamerJoined += GamerJoinedEventHandler;
				GalaxyGame.getInstance().networkSession.GamerLeft += GamerLeftEventHandler;
				GalaxyGame.getInstance().networkSession.SessionEnded += SessionEndedEventHandler;
				GalaxyGame.getInstance().gameManager.notifications.AddNotification(NotifyType.CREATE_SUCCESS, GalaxyGame.getInstance().controllingPlayer.gamer.Gamertag);
			} catch (Exception e) {
				GalaxyGame.getInstance().gameManager.notifications.AddNotification(NotifyType.CREATE_FAIL, GalaxyGame.getInstance().controllingPlayer.gamer.Gamertag);
				Console.Write(e.StackTrace);
			}
		}
		private void GamerJoinedEventHandler(object sender, GamerJoinedEventArgs e)
		{
			// Local gamers are skipped; only remote gamers get a Player object here.
			if (!e.Gamer.IsLocal) {
				//nothing of importance happens until we can get info from the profile
				Player player = new Player();
				player.CreateItems();
				player.gamer = e.Gamer;
				player.gamer.BeginGetProfile(new AsyncCallback(player.EndGetProfile), player.gamer);
				
				// If the gamertag is already known, the existing Player stays in the dictionary
				// and the new one can only be reached through the gamer's Tag.
				if (!GalaxyGame.getInstance().players.ContainsKey(e.Gamer.Gamertag)) {
					GalaxyGame.getInstance().players[e.Gamer.Gamertag] = player;
				}
				player.index = sessionCounter;
				// Example: the first three remote gamers get indices 1, 2 and 3, and any later
				// ones also get 3.
				if (sessionCounter < 3) {
					sessionCounter++;
				}
				e.Gamer.Tag = player;
				GalaxyGame.getInstance().gameManager.notifications.AddNotification(NotifyType.JOIN, e.Gamer.Gamertag);
			}
		}
		private void GamerLeftEventHandler(object sender, GamerLeftEventArgs e)
		{
			string gamerTag = e.Gamer.Gamertag;
			// The controlling player is never removed, but the leave notice is shown for every
			// gamer who leaves.
			if (!gamerTag.Equals(GalaxyGame.getInstance().controllingPlayer.gamer.Gamertag)) {
				if (GalaxyGame.getInstance().players.ContainsKey(gamerTag)) {
					GalaxyGame.getInstance().players.Remove(gamerTag);
					if (sessionCounter > 0) {
						sessionCounter--;
					}
				}
			}
			GalaxyGame.getInstance().gameManager.notifications.AddNotification(NotifyType.LEAVE, gamerTag);
		}
		private void SessionEndedEventHandler(object sender, NetworkSessionEndedEventArgs e)
		{
			// Remote players are gathered first and removed in a second loop, because removing
			// from the dictionary while enumerating its values would throw.
			List<Player> removePlayers = new List<Player>();
			foreach (Player player in GalaxyGame.getInstance().players.Values) {
				if (player.isRemote) {
					removePlayers.Add(player);
				}
			}
			foreach (Player player in removePlayers) {
				if (GalaxyGame.getInstance().players.ContainsKey(player.gamer.Gamertag)) {
					GalaxyGame.getInstance().players.Remove(player.gamer.Gamertag);
				}
			}
			GalaxyGame.getInstance().endSession();
			GalaxyGame.getInstance().gameManager.notifications.AddNotification(NotifyType.SESSIONEND, null);
		}
		private void ReadIncomingPackets(LocalNetworkGamer gamer)
		{
			while (gamer.IsDataAvailable) {
				NetworkGamer sender;
				gamer.ReceiveData(packetReader, out sender);
				if (sender.IsLocal) {
					//avoid our own packets
				} else {
					byte identifier = packetReader.ReadByte();
					Player remotePlayer = null;
					GalaxyGame.getInstance().players.TryGetValue(sender.Gamertag, out remotePlayer);
					if (remotePlayer == null) { //something isn't right here, what are we doing getting packets from someone we don't know about?
						// A packet from an unknown sender creates and registers a Player, so the
						// data below has a Player to go to.
						remotePlayer = new Player();
						remotePlayer.gamer = sender;
						remotePlayer.gamer.BeginGetProfile(new AsyncCallback(remotePlayer.EndGetProfile), remotePlayer.gamer);
						GalaxyGame.getInstance().players[sender.Gamertag] = remotePlayer;
					}
					
					// The identifier decides how many more bytes are read, and those fields must
					// match what the sender wrote.
					if (identifier == Constants.PLAYER_FRAGGED) {
						GalaxyGame.getInstance().gameManager.notifications.AddNotification(NotifyType.FRAG, sender.Gamertag);
					}
					if (identifier == Constants.AVATAR_REQUESTED) {
						requests.Add(new AvatarRequest(RequestType.Avatar, sender));
					}
					if (identifier == Constants.AVATAR_DESC) {
						readPlayerInfo(remotePlayer);
					}
					if (identifier == Constants.BLOCK_WORLD_BUILD) {
						World world = GalaxyGame.getInstance().gameManager.currentPlanet.world;
						// Layout: a count byte, then a type byte and a Vector3 position for each
						// block, matching checkBlockBuildEvents.
						int count = packetReader.ReadByte();
						for (int i = 0; i < count; i++) {
							int blockType = packetReader.ReadByte();
							Vector3 position = packetReader.ReadVector3();
							GalaxyGame.getInstance().blockManager.Build(position, false);
						}
					}
					if (identifier == Constants.PLAYER_HIT) {
						remotePlayer.stars();
					}
					if (identifier == Constants.PLAYER_WORLD) {
						//command representing a position update - DON'T SEND AS RELIABLE COMMAND
						remotePlayer.AvatarYaw = packetReader.ReadSingle();
						remotePlayer.NetworkTargetPosition = packetReader.ReadVector3();
						remotePlayer.Velocity = packetReader.ReadVector3();
						remotePlayer.jumpUpComplete = packetReader.ReadBoolean();
						remotePlayer.remotePlayersPlanet = (PlanetType)packetReader.ReadByte();
						remotePlayer.currentEquipState = (PlayerEquipState)packetReader.ReadByte();
						PlayerAnimationType remoteAnim = (PlayerAnimationType)packetReader.ReadByte();
						//we only want to play the animations once
						if (remotePlayer.currentAnimationType != remoteAnim) {
							//cheap way to do interupts
							if (remoteAnim == PlayerAnimationType.Throw) {
								// Throw and Faint restart their uninterruptible animations so they
								// play from the beginning; Faint also marks the player fragged,
								// and any other new animation clears that flag.
								remotePlayer.uninteruptableAnimations[(int)PlayerAnimationType.Throw].Reset();
							} else if (remoteAnim == PlayerAnimationType.Faint) {
								remotePlayer.fragged = true;
								remotePlayer.uninteruptableAnimations[(int)PlayerAnimationType.Faint].Reset();
							} else {
								remotePlayer.fragged = false;
							}
							remotePlayer.PlayAnimation(remoteAnim);
						
						}
						remotePlayer.isJumping = remotePlayer.currentAnimationType == PlayerAnimationType.Jump;
						//this is so we can interpolate instead of flat moving the player
						remotePlayer.packetThisFrame = true;
					} 
				}
			}
		}
		private void readPlayerInfo(Player player)
		{
			// A new description and renderer are built only when the player has none or the stored
			// description is invalid.
			if (player.avatarDescription == null || player.avatarRenderer == null || !player.avatarDescription.IsValid) {
				byte[] AvatarDescriptionData = packetReader.ReadBytes(Constants.AVATAR_DESCRIPTION_LENGTH);
				player.avatarDescription = new AvatarDescription(AvatarDescriptionData);
				player.avatarRenderer = new AvatarRenderer(player.avatarDescription);
			} else {
				// The bytes are still read so the reader moves past them to whatever follows in
				// the packet.
				packetReader.ReadBytes(Constants.AVATAR_DESCRIPTION_LENGTH);
			}
		}
		
		public void Update(GameTime gameTime)
		{
			if (GalaxyGame.getInstance().networkSession != null) {
				UpdateSession(gameTime);
			}
		}

		/// <summary>
		/// Avatar requests from remote gamers; each one writes its response on the position
		/// interval and is dropped by checkAndRemoveRequests once complete.
		/// </summary>
		private List<Request> requests = new List<Request>();
		private List<Request> requestsToRemove = new List<Request>();
		SendDataOptions defaultSendOptions = SendDataOptions.InOrder;
		SendDataOptions sendOptions = SendDataOptions.InOrder;
		private void UpdateSession(GameTime gameTime)
		{
			
			if (GalaxyGame.getInstance().networkSession != null) {
				posFreqCounter += gameTime.ElapsedGameTime.Milliseconds;
				scoreFreqCounter += gameTime.ElapsedGameTime.Milliseconds;
				foreach (LocalNetworkGamer gamer in GalaxyGame.getInstance().networkSession.LocalGamers) {
					//eating the carrot; let's catch all incoming packets
					ReadIncomingPackets(gamer);
					//check to see if we've hit our update interval for position
					if (posFreqCounter > Constants.POSITION_SEND_FREQ) {
						// The counter returns to 0, so any overshoot is lost; if
						// POSITION_SEND_FREQ were 100, at about 16 ms a frame a packet would go
						// out every seventh frame.
						posFreqCounter = 0;
						packetWriter.Write(Constants.PLAYER_WORLD);
						packetWriter.Write(GalaxyGame.getInstance().controllingPlayer.AvatarYaw);
						packetWriter.Write(GalaxyGame.getInstance().controllingPlayer.Position);
						packetWriter.Write(GalaxyGame.getInstance().controllingPlayer.Velocity);//this isn't really necisary but to assist in dead reckoning other players
						packetWriter.Write(GalaxyGame.getInstance().controllingPlayer.jumpUpComplete);
						packetWriter.Write((byte)GalaxyGame.getInstance().gameManager.currentPlanet.planetType);
						packetWriter.Write((byte)GalaxyGame.getInstance().controllingPlayer.currentEquipState);
						packetWriter.Write((byte)GalaxyGame.getInstance().controllingPlayer.currentAnimationType);
						// SendData sends the writer's contents as one packet and empties the
						// writer for the next write.
						gamer.SendData(packetWriter, sendOptions);
						foreach (Request r in requests) {
							r.writeResponse(gamer, packetWriter);
						}					
						// The score is only sent on a position interval, so it can be late by up
						// to one position interval.
						if (scoreFreqCounter > Constants.SCORE_SEND_FREQ) {
							scoreFreqCounter = 0;
							packetWriter.Write(Constants.PLAYER_SCORE);
							packetWriter.Write(GalaxyGame.getInstance().progressData.Score);
							gamer.SendData(packetWriter, sendOptions);
						}
						checkRequestAvatar(gamer);
						checkMessages(gamer);
						checkBlockBuildEvents(gamer);
						
						if (GalaxyGame.getInstance().controllingPlayer.Hit) {
							// The hit goes out as its own packet, like the messages above.
							packetWriter.Write(Constants.PLAYER_HIT);
							gamer.SendData(packetWriter, sendOptions);
						}
						
						sendOptions = defaultSendOptions;
						checkAndRemoveRequests();
					}
				}
			}
		}
	
		public void checkRequestAvatar(LocalNetworkGamer gamer)
		{
			foreach (Player player in GalaxyGame.getInstance().players.Values) {
				if (player.avatarDescription == null && !player.avatarRequested) { //If we don't know remote players avatar, lets ask for it.
					packetWriter.Write(Constants.AVATAR_REQUESTED);
					gamer.SendData(packetWriter, SendDataOptions.ReliableInOrder);	//send important messages in the reliable channel
					// The flag stops the request from being repeated on later intervals, even
					// before a reply arrives.
					player.avatarRequested = true;
				}	
			}
		}
		
		public void checkAndRemoveRequests()
		{
			// Completed requests are collected first and removed afterwards, so the list is not
			// changed while it is being walked.
			requestsToRemove.Clear();
			for (int i = 0; i < requests.Count; i++) {
				if (requests[i].RequestReponseComplete) {
					requestsToRemove.Add(requests[i]);
				}
			}
			for (int i = 0; i < requestsToRemove.Count; i++) {
				requests.Remove(requestsToRemove[i]);
			}
		}
		
		public void checkMessages(LocalNetworkGamer gamer)
		{
			int msgCount = messages.Count;
			if (msgCount > 0) {
				// Each Fragged byte sends its own PLAYER_FRAGGED packet; other bytes are dropped
				// when the list is cleared.
				foreach (byte b in messages) {
					if (b == (byte)NetworkMessageTypes.Fragged) {
						packetWriter.Write(Constants.PLAYER_FRAGGED);
						gamer.SendData(packetWriter, sendOptions);
					}
				}
			}
			messages.Clear();
		}
		
		public void checkBlockBuildEvents(LocalNetworkGamer gamer)
		{	
			BlockManager blockManager = GalaxyGame.getInstance().blockManager;
			int count = blockManager.networkBlockBuildEventQueue.Count;
			if (count > 0) {
				// Example: with 20 queued events and a limit of 8, the count byte says 8 and only
				// the first 8 events are written.
				if (count > Constants.MAX_BLOCK_CHANGE_PER_PACKET) {
					count = Constants.MAX_BLOCK_CHANGE_PER_PACKET;
				}
				packetWriter.Write(Constants.BLOCK_WORLD_BUILD);
				packetWriter.Write((byte)count);
				for (int i = 0; i < count; i++) { //Send up to 8 block build commands per frame.
					BlockEvent blockEvent = blockManager.networkBlockBuildEventQueue[i];
					packetWriter.Write((byte)(blockEvent.BlockType));
					packetWriter.Write(blockEvent.Position);
					// Sent events are only marked here; this method does not change the queue
					// itself.
					blockEvent.IsNetworkWritten = true;
				}
				gamer.SendData(packetWriter, sendOptions);
			}
		}
	}
}
