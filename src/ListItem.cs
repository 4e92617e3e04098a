namespace AvatarGalaxy
{
    /// <summary>
    /// An item to display in a list
    /// </summary>
    public class ListItem
    {
        /// <summary>
        /// The unique id object of the list item
        /// </summary>
        object key;
        /// <summary>
        /// Not set by this class, so uniqueness among items depends on whoever fills the list.
        /// </summary>
        public object Key
        {
            get { return this.key; }
            set { this.key = value; }
        }

        /// <summary>
        /// The bold text of the item
        /// </summary>
        string name;
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// The small text displayed under the bold text
        /// </summary>
        string subText;
        public string SubText
        {
            // Null until set, like the other properties here.
            get { return this.subText; }
            set { this.subText = value; }
        }

        /// <summary>
        /// The network session linked to this item
        /// </summary>
        Microsoft.Xna.Framework.Net.AvailableNetworkSession availableNetworkSession;
        /// <summary>
        /// Null unless assigned; callers joining from the list must check it before use.
        /// </summary>
        public Microsoft.Xna.Framework.Net.AvailableNetworkSession AvailableNetworkSession
        {
            get { return this.availableNetworkSession; }
            set { this.availableNetworkSession = value; }
        }
    }
}
