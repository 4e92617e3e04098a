/*
 * Shows a list of online matches found with NetworkSession.Find and joins the one that is picked.
 * The constructor fills the list at once, and Update searches again every ten seconds of game
 * time. HandleInput moves the cursor and joins on Ok unless the placeholder entry is selected. On
 * Back it ends the session and leaves. A successful join stores the session and a new
 * NetworkManager on the game singleton, sets online play and hands control back to the parent
 * screen. A failure replaces every screen with a message.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;
using com.obmefen.axe;

namespace AvatarGalaxy
{
    class JoinGameScreen : MenuScreen
    {
         private MultiPlayerSelectScreen parent;
        private OkScreen messageScreen;

         /// <summary>
         /// This key marks the placeholder entry shown when no session was found or the search
         /// threw. HandleInput refuses to join an entry with this key.
         /// </summary>
         private string NO_SESSION_KEY = "no_sessions";

        /// <summary>
        /// Black at alpha 20 out of 255, so the overlay dims the screen only slightly.
        /// </summary>
        Color backgroundColor = new Color(0, 0, 0, 20);
        ListSelect sessionSelect = new ListSelect(5, 640, new Vector2(320, 200));


        /// <summary>
        /// Milliseconds between searches, matching the ten-second refresh promised in the
        /// placeholder's subtext.
        /// </summary>
        float pingTime = 10000;
        float pingTimeCounter = 0;

        Vector2 aBtnPosition = new Vector2(330, 580);
        Vector2 joinTxtPosition = new Vector2(400, 570);

        Vector2 bBtnPosition = new Vector2(700, 580);
        Vector2 backTxtPosition = new Vector2(770, 570);
        public JoinGameScreen(MultiPlayerSelectScreen parent)
        {

            sessionSelect.LoadContent(GalaxyGame.getInstance().Content);
            // NetworkSession.Find blocks until the search ends, so the constructor waits for the
            // first results before returning.
            checkSessions();
            this.parent = parent;
            
            DrawGameLogo = false;
        }
        public override void HandleInput()
        {
            if (InputManager.IsActionTriggered(InputManager.Action.CursorUp))
            {
                sessionSelect.NextItem(TransitionDirection.Down);
            }
            else if (InputManager.IsActionTriggered(InputManager.Action.CursorDown))
            {
                sessionSelect.NextItem(TransitionDirection.Up);
            }

            if (InputManager.IsActionTriggered(InputManager.Action.Ok))
            {
                ListItem selected = sessionSelect.CurrentItem();
                // The placeholder entry carries no AvailableNetworkSession, so filtering it out
                // here keeps JoinSession from reading one.
                if (!selected.Key.Equals(NO_SESSION_KEY))//If a game is selected
                {
                    AudioManager.Play(AvatarGalaxyAudio.MenuSelect, AvatarGalaxyAudio.Menu);
                    JoinSession(selected);
                }
               
            }

            //Exit screen if back
			if (InputManager.IsActionTriggered(InputManager.Action.Back))
			{
				AudioManager.Play( AvatarGalaxyAudio.MenuMove, AvatarGalaxyAudio.Menu );
                // Backing out calls endSession on the game before this screen is removed.
                GalaxyGame.getInstance().endSession();
                ExitScreen();
			}
        }

        private void JoinSession(ListItem selected)
        {
            try
            {
                // NetworkSession.Join can throw if the session has filled up or disappeared since
                // the search. The catch below clears all screens, shows why and turns online play
                // off.
                GalaxyGame.getInstance().networkSession = NetworkSession.Join(selected.AvailableNetworkSession);
                // The manager attaches to the session that was just joined; it does not read the
                // properties passed to it.
                GalaxyGame.getInstance().networkManager = new NetworkManager(selected.AvailableNetworkSession.SessionProperties);
                
                // The parent is told only after both the session and the manager have been stored
                // on the game.
                this.parent.ExitFromChild(this);

                // onlinePlay is set last, so an exception in any step above leaves it false
                // through the catch.
                GalaxyGame.getInstance().onlinePlay = true;
            }
            catch (Exception)
            {
                messageScreen = new OkScreen("Unable to join game.",Fonts.DialogFont,0);
                // All screens are removed first, so the message becomes the only screen, replacing
                // both this screen and its parent.
                ScreenManager.RemoveAllScreens();
                ScreenManager.AddScreen(messageScreen);
                GalaxyGame.getInstance().onlinePlay = false;

            }
             
        }

        public void checkSessions()
        {
            List<ListItem> listItems = new List<ListItem>();
            try
            {
                // here we set the network we wish to find, we could use the NetworkSessionType 
                // enum to select between (Local, SystemLink, and PlayerMatch) if there where 
                // more than one type of session currently running.
                AvailableNetworkSessionCollection availableSessions =
                NetworkSession.Find(NetworkSessionType.PlayerMatch, Constants.MAX_LOCAL_GAMERS, null);

                // A null result and an empty one are treated alike and give the placeholder entry.
                if (availableSessions == null || availableSessions.Count < 1)
                {
                    ListItem l = new ListItem();
                    l.Key = NO_SESSION_KEY;
                    l.Name = "No games available.";
                    l.SubText = "Session list will refresh every ten seconds...";
                    listItems.Add(l);

                }
                else
                {
                    foreach (AvailableNetworkSession session in availableSessions)
                    {

                        ListItem l = new ListItem();
                        l.Key = session.HostGamertag;
                        l.AvailableNetworkSession = session;
                        l.Name = session.HostGamertag + "  - " + session.CurrentGamerCount + " Gamers ";
                        // The ping is the average round trip measured during the search, shown
                        // with any fractional part that TotalMilliseconds gives.
                        l.SubText = "   Ping: " + session.QualityOfService.AverageRoundtripTime.TotalMilliseconds + "ms";
                        listItems.Add(l);

                    }
                }
            }
            catch (Exception)
            {
                // Any exception from the search gives a single placeholder entry with no subtext.
                ListItem l = new ListItem();
                l.Key = NO_SESSION_KEY;
                l.Name = "Connection Problem - Check Network";
                listItems.Add(l);
            }
            // The whole list is replaced on every search, so entries from an earlier search drop
            // out.
            sessionSelect.Items = listItems;
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {

            // Milliseconds is only the millisecond part of the elapsed time, which is enough for
            // frame steps shorter than one second.
            pingTimeCounter += gameTime.ElapsedGameTime.Milliseconds;
            if (pingTimeCounter > pingTime)
            {
                // The counter is reset rather than reduced, so time past 10000 ms is dropped
                // before the next search.
                pingTimeCounter = 0;
                checkSessions();
            }
            
            sessionSelect.Update(gameTime);

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            // This runs before spriteBatch.Begin, so any sprite drawing inside it needs its own
            // Begin and End.
            sessionSelect.Draw(gameTime, spriteBatch);

            spriteBatch.Begin();
            // The darkness texture is stretched 256 times from the top-left corner and drawn after
            // the list, so it tints over it.
            spriteBatch.Draw(AssetLibrary.Darkness, Vector2.Zero, null, backgroundColor, 0, Vector2.Zero, 256, SpriteEffects.None, 1);


            spriteBatch.Draw(MainMenuScreen.AButton, aBtnPosition, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 1);
            // The black outline ring is drawn first and the white text is drawn on top at the same
            // position, which gives an outlined label.
            Fonts.DrawTextOutline(spriteBatch, Fonts.Impact30, "Join", joinTxtPosition, Color.Black, 1, 3);
            spriteBatch.DrawString(Fonts.Impact30, "Join", joinTxtPosition, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 1);

            spriteBatch.Draw(MainMenuScreen.BButton, bBtnPosition, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 1);
            Fonts.DrawTextOutline(spriteBatch, Fonts.Impact30, "Back", backTxtPosition, Color.Black, 1, 3);
            spriteBatch.DrawString(Fonts.Impact30, "Back", backTxtPosition, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 1);


            spriteBatch.End();


        }




    }
}
