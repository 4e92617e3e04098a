/*
 * Keeps a list of on-screen notifications, updates and draws each one every frame, and returns
 * finished ones to a pool of 20 reusable Notification objects. AddNotification takes a
 * notification from the pool, resets it, builds its message from a NotifyType and gamer tag, and
 * appends it to the list.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using com.obmefen.axe;

namespace AvatarGalaxy
{
    /// <summary>
    /// On-screen message list. Notifications come from a fixed pool of 20 and go back to it once
    /// they report completion.
    /// </summary>
    public class NotifyQueue
    {
        public List<Notification> notifications = new List<Notification>();

        public static string join = " has joined!";
        public static string frag = " has met the ether!";
        public static string sessionEnd = "Session ended by Host!";
        public static string createSuccess = "Online Session created.";
        public static string createFail = "Unable to create Online Session.";

        /// <summary>
        /// Scratch list reused each Update so completed notifications are removed after the update
        /// loop rather than during it.
        /// </summary>
        public List<Notification> notificationsToRemove = new List<Notification>();

        public Pool<Notification> notificationPool = new Pool<Notification>(new Notification[20], Notification.Create);

        public void Update(GameTime gameTime)
        {
            for (int i = 0; i < notifications.Count; i++)
            {
                notifications[i].Update(gameTime);
                if (notifications[i].IsCompleted())
                    notificationsToRemove.Add(notifications[i]);
            }

            // Removal happens in a second pass because removing inside the first index loop would
            // shift the list and skip the next notification.
            for (int i = 0; i < notificationsToRemove.Count; i++)
            {
                notifications.Remove(notificationsToRemove[i]);
                notificationPool.free(notificationsToRemove[i]);
            }
            // Cleared so the same notification is not removed and freed again on the next frame.
            notificationsToRemove.Clear();
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            for (int i = 0; i < notifications.Count; i++)
            {
                // The outline is drawn first with thickness 1.5, then the fill on top at the same
                // position and scale 1.
                Fonts.DrawCenteredTextOutline(spriteBatch, Fonts.Impact18, notifications[i].message.ToString(),
                    notifications[i].Position, notifications[i].outline, 1f, 1.5f);
                Fonts.DrawCenteredText(spriteBatch, Fonts.Impact18, notifications[i].message.ToString(),
                    notifications[i].Position, notifications[i].color, 1f);
            }
        }

        public void AddNotification(NotifyType type, string gamerTag)
        {
            Notification n = notificationPool.alloc();
            n.Reset();

            // Each case empties message before appending, so text left over from the
            // notification's previous use does not show; for JOIN with tag "Player1" the result is
            // "Player1 has joined!". CREATE_FAIL, CREATE_SUCCESS and SESSIONEND ignore the tag.
            switch (type)
            {
                case NotifyType.JOIN:
                    n.message.Length = 0;
                    n.message.Append(gamerTag);
                    n.message.Append(join);
                     break;

                case NotifyType.CREATE_FAIL:
                     n.message.Length = 0;
                     n.message.Append(createFail);
                     break;

                case NotifyType.CREATE_SUCCESS:
                     n.message.Length = 0;
                     n.message.Append(createSuccess);
                     break;

                case NotifyType.SESSIONEND:
                     n.message.Length = 0;
                     n.message.Append(sessionEnd);
                     break;

                case NotifyType.FRAG:
                     n.message.Length = 0;
                     n.message.Append(gamerTag);
                     n.message.Append(frag);
                     break;
            }

            notifications.Add(n);
        }
    }
}
