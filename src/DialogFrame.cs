/*
 * Holds one chunk of dialog text in a public field, stored as given.
 */
using System;

namespace AvatarGalaxy
{
    /**
     *  A single dialog chunk
     */
    public class DialogFrame
    {
        public String text;
        public DialogFrame(String text)
        {
            this.text = text;
        }
    }
}
