/*
 * Describes one weapon attachment item: its ID, full and short names, attachment category and two
 * flags, all fixed at construction through init-only properties.
 */
using System;

namespace org.daldevel.games.JAguns.data
{
    /// <summary>
    /// JA2 Weapon attachment entity
    /// </summary>
    public class Attachment
    {
        /// <summary>
        /// Both flags default to false when omitted.
        /// </summary>
        public Attachment(int itemID, string name, string shortName, AttachmentType type, bool isBuiltIn = false, bool scifi = false)
        {
            ItemID = itemID;
            Name = name;
            ShortName = shortName;
            Type = type;
            IsBuiltIn = isBuiltIn;
            Scifi = scifi;
        }

        public int ItemID { get; init; }

        public string Name { get; init; }

        public string ShortName { get; init;}

        public AttachmentType Type { get; init; }

        public bool IsBuiltIn { get; init; }

        public bool Scifi { get; init; }
    }
}
