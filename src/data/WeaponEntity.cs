/*
 * Weapon record carrying its stats and the attachments it can take; most stats are nullable, so a
 * missing stat can be told apart from zero. GetBestAttachmentID uses the ranking lists in the
 * static Attachments class to choose the most preferred attachment of a category. CompareTo orders
 * weapons first by alternative type and then by Score.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace org.daldevel.games.JAguns.data
{
	public class WeaponEntity: IComparable<WeaponEntity>
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public WeaponType WeaponType { get; set; }
        public WeaponAltType WeaponAltType { get; set; }
        public AmmoType AmmoType { get; set; }
        public int? Magazine { get; set; }
        public bool IsGrenadeLauncher { get; set; }
        public bool IsRocketLauncher { get; set; }
        public bool IsMortar { get; set; }
        public int? Range { get; set; }
        public int? Accuracy { get; set; }
        public int? Aim { get; set; }
        public int? ShotsPerBurst { get; set; }
        public int Damage { get; set; }
        public int? APReady { get; set; }
        public int? APReadyBonus { get; set; }
        public int? APSingle { get; set; }
        public int? APBurst { get; set; }
        public int? APAuto { get; set; }
        public int? APReload { get; set; }
        public int? APManualReload { get; set; }
        public int? MinAimBonusRange { get; set; }
        public int? AutoFireShotsPerFiveAP { get; set; }
        public int? BurstPenalty { get; set; }
        public int? AutoPenalty { get; set; }
        public int? SingleToHitBonus { get; set; }
        public int? BurstToHitBonus { get; set; }
        public int? AutoToHitBonus { get; set; }
        public double? Weight { get; set; }
        public int Hands { get; set; }
		public int? Loudness { get; set; }
		public int? NoiseReduction { get; set; }
		public bool HideMuzzleFlash { get; set; }
		public int? DamageChance { get; set; }
		public int? Reliability { get; set; }
		public int? Repair { get; set; }
		public int? Bipod { get; set; }
		public int? BestLaserRange { get; set; }
		public int? Coolness { get; set; }
		public bool Scifi { get; set; }
		public int? Price { get; set; }

		/// <summary>
		/// Init-only, so the reference is fixed after construction, but the list itself can still
		/// be filled. The constructor starts it empty, so GetBestAttachmentID only sees null if an
		/// object initializer sets it to null.
		/// </summary>
		public List<Attachment> Attachments { get; init; }

		/// <summary>
		/// Sets defaults for the non-nullable members, with Hands starting at 1; nullable stats
		/// stay null until assigned.
		/// </summary>
		public WeaponEntity()
        {
			Name = string.Empty;
			AmmoType = AmmoType.None;
			IsGrenadeLauncher = false;
			IsRocketLauncher = false;
			IsMortar = false;
			Hands = 1;
			HideMuzzleFlash = false;
			Scifi = false;

			Attachments = new List<Attachment>();
		}

        public override string ToString()
        {
            return $"({ID}) {Name}";
        }

        /// <summary>
        /// CompareTo uses Score to break ties within a WeaponAltType; it is 0 until set.
        /// </summary>
        public double Score { get; set; }
        public int Year { get; set; }

        /// <summary>
        /// Returns the ItemID of this weapon's most preferred attachment of the given type, or -1
        /// when none of its attachments of that type are ranked. Only Suppressor, ReflexSight,
        /// LaserSight, Scope and Support have rankings; any other type throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public int GetBestAttachmentID(AttachmentType attachmentType)
        {
            List<int> sortedAttachmentIDs;

			switch (attachmentType)
			{
				// Inside this class the Attachments property hides the static class name, so the
				// ranking lists are reached through the data namespace prefix.
				case AttachmentType.Suppressor: sortedAttachmentIDs = data.Attachments.SortedSuppressors; break;
				case AttachmentType.ReflexSight: sortedAttachmentIDs = data.Attachments.SortedReflexSights; break;
				case AttachmentType.LaserSight: sortedAttachmentIDs = data.Attachments.SortedLaserSights; break;
				case AttachmentType.Scope: sortedAttachmentIDs = data.Attachments.SortedScopes; break;
				case AttachmentType.Support: sortedAttachmentIDs = data.Attachments.SortedSupports; break;
				default: throw new ArgumentOutOfRangeException(nameof(attachmentType), $"Unsupported attachment type: {attachmentType}");
			}

			// An attachment of the right type that is missing from the ranking list is dropped by
			// the Intersect and can never be chosen.
			var usableAttachmentIDs = Attachments.Where(a => a.Type == attachmentType).Select(a => a.ItemID).Intersect(sortedAttachmentIDs);
            // The highest index wins. For example, a weapon carrying the bipod (index 0) and
            // foreGripID2 (index 2) as supports returns 1011.
            if (usableAttachmentIDs.Count() == 0) return -1;
            else
                return usableAttachmentIDs
                    .OrderByDescending(i => sortedAttachmentIDs.IndexOf(i))
                    .First();
		}

		/// <summary>
		/// Equals is not overridden, so only the same instance returns 0 at this step. Two distinct
		/// weapons with equal WeaponAltType and Score still compare as 0 through the enum and
		/// double comparisons below.
		/// </summary>
		public int CompareTo(WeaponEntity other)
		{
			if (other == null)
				return 1;

			if (Equals(other))
				return 0;

			// Enum CompareTo compares the members' underlying numeric values, so the numbering of
			// WeaponAltType sets the primary sort order.
			var result = WeaponAltType.CompareTo(other.WeaponAltType);
			if (result == 0)
				result = Score.CompareTo(other.Score);

			return result;
		}
    }
}
