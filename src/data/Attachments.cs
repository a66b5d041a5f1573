/*
 * Holds the catalogue of weapon attachments: named item-ID constants, an Attachment record for
 * each attachment the program models, a list of IDs it treats as not relevant, and per-category
 * lists that rank attachments from least to most preferred. The static constructor fills every
 * list once, before any member is first used, so callers need no setup before the lookup methods
 * or the ranking lists. GetAttachment resolves a single item ID, returning null for ignored IDs
 * and throwing for unknown ones, while GetAttachments filters the catalogue by category.
 * WeaponEntity.GetBestAttachmentID reads the Sorted lists and treats a later position as a better
 * choice.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace org.daldevel.games.JAguns.data
{
	static class Attachments
	{
		/// <summary>
		/// Item IDs matched against Attachment.ItemID; the ranking lists and most catalogue entries
		/// below refer to attachments through these constants, while ammo adapters, slings and
		/// grenade launchers use literal IDs instead.
		/// </summary>
		public const int pistolSuppressorID = 207;
		public const int sniperScopeID = 208;
		public const int bipodID = 209;
		public const int laserID = 241;
		public const int duckbillID = 244;
		public const int rodAndSpringID = 307;
		public const int gunBarrelExtenderID = 310;
		public const int sniperSuppressorID = 592;
		public const int ismVirID = 946;
		public const int grippodID = 947;
		public const int oldAimPointID = 948;
		public const int rifleLamID = 949;
		public const int rifleLamFlashComboID = 950;
		public const int kobraID = 998;
		public const int pso1ID = 999;
		public const int pso3ID = 1000;
		public const int flashSuppressorID = 1003;
		public const int acogComboID = 1004;
		public const int lam200ID = 1005;
		public const int reflexSightID = 1006;
		public const int battleScopeID = 1007;
		public const int foldingStockID = 1008;
		public const int retractableStockID = 1009;
		public const int foreGripID1 = 1010;
		public const int foreGripID2 = 1011;
		public const int arSuppressorID = 1012;
		public const int smallScopeID = 1029;
		public const int acogID = 1030;
		public const int zf42ScopeID = 1180;
		public const int no32ScopeID = 1181;
		public const int pemScopeID = 1182;
		public const int matchSightsID = 1183;
		public const int improvedModifiedChokeID = 1329;
		public const int fullChokeID = 1330;
		public const int rifledChokeID = 1331;

		/// <summary>
		/// Catalogue searched by both GetAttachment and GetAttachments. Every ItemID in it is
		/// currently distinct, and GetAttachment depends on that: SingleOrDefault throws
		/// InvalidOperationException when two entries share an ID, instead of returning one of
		/// them.
		/// </summary>
		private static List<Attachment> relevantAttachments;
		/// <summary>
		/// IDs for which GetAttachment returns null before the catalogue is searched at all, so an
		/// ID listed here wins even when it also appears in relevantAttachments.
		/// </summary>
		private static List<int> irrelevantAttachments;

		/// <summary>
		/// Ranking lists ordered from least to most preferred, because GetBestAttachmentID picks
		/// the candidate with the highest index. They are public and mutable, so editing or
		/// reordering them at runtime changes every later pick.
		/// </summary>
		public static List<int> SortedSuppressors;
		public static List<int> SortedReflexSights;
		public static List<int> SortedLaserSights;
		public static List<int> SortedScopes;
		public static List<int> SortedSupports;

		static Attachments()
		{
			SortedSuppressors = new List<int>() { Attachments.flashSuppressorID, Attachments.arSuppressorID, Attachments.sniperSuppressorID, Attachments.pistolSuppressorID };
			SortedReflexSights = new List<int>() { Attachments.kobraID, Attachments.reflexSightID };
			SortedLaserSights = new List<int>() { Attachments.laserID, Attachments.lam200ID, Attachments.ismVirID, Attachments.rifleLamID, Attachments.rifleLamFlashComboID, Attachments.oldAimPointID };
			// Ordered by rising magnification, so a weapon carrying both the small scope (index 1)
			// and the ACOG (index 5) gets the ACOG as its best scope.
			SortedScopes = new List<int>()
			{
				Attachments.matchSightsID,   // all around penalty
				Attachments.smallScopeID, // 2x
				Attachments.no32ScopeID, // 2x
				Attachments.pemScopeID, // 2.5x - nostalgia
				Attachments.pso1ID, // 4x - SimIS quantum shift
				Attachments.acogID, // 4x
				Attachments.acogComboID, // 4x - lighter attachments mean your aim can settle faster
				Attachments.zf42ScopeID, // 6x - nostalgia
				Attachments.battleScopeID, // 7x
				Attachments.pso3ID, // 8x - DG/HAM quantum shift
				Attachments.sniperScopeID // 10x
			};
			// The bipod ranks lowest and the grippod highest. foreGripID1 is ranked here even
			// though GetAttachment treats it as irrelevant.
			SortedSupports = new List<int>() { Attachments.bipodID, Attachments.foreGripID1, Attachments.foreGripID2, Attachments.grippodID };

			// Entries are grouped by AttachmentType. Their order here only sets the order in which
			// GetAttachments returns them; preference between attachments comes from the Sorted
			// lists.
			relevantAttachments = new List<Attachment>();

			// stocks
			relevantAttachments.Add(new Attachment(Attachments.foldingStockID, "Folding stock", "folding", AttachmentType.Stock));
			relevantAttachments.Add(new Attachment(Attachments.retractableStockID, "Retractable stock", "retractable", AttachmentType.Stock));
			relevantAttachments.Add(new Attachment(Attachments.rodAndSpringID, "Rod & spring", "rod+spring", AttachmentType.Stock));

			// supports
			relevantAttachments.Add(new Attachment(Attachments.foreGripID1, "Foregrip", "foregrip", AttachmentType.Support));
			relevantAttachments.Add(new Attachment(Attachments.foreGripID2, "Foregrip", "foregrip", AttachmentType.Support));
			relevantAttachments.Add(new Attachment(Attachments.bipodID, "Bipod", "bipod", AttachmentType.Support));
			relevantAttachments.Add(new Attachment(Attachments.grippodID, "Grippod", "grippod", AttachmentType.Support));

			// extenders
			relevantAttachments.Add(new Attachment(Attachments.gunBarrelExtenderID, "Gun barrel extender", "extender", AttachmentType.Extender));

			// reflex sights
			relevantAttachments.Add(new Attachment(Attachments.reflexSightID, "Reflex sight", "reflex", AttachmentType.ReflexSight));
			relevantAttachments.Add(new Attachment(Attachments.kobraID, "Kobra", "kobra", AttachmentType.ReflexSight));

			// laser sight
			relevantAttachments.Add(new Attachment(Attachments.laserID, "Laser sight", "laser", AttachmentType.LaserSight));
			relevantAttachments.Add(new Attachment(Attachments.lam200ID, "LAM-200", "LAM-200", AttachmentType.LaserSight));
			relevantAttachments.Add(new Attachment(Attachments.ismVirID, "ISM-V-IR", "ISM-V-IR", AttachmentType.LaserSight));
			relevantAttachments.Add(new Attachment(Attachments.rifleLamID, "Rifle LAM", "rifle LAM", AttachmentType.LaserSight));
			relevantAttachments.Add(new Attachment(Attachments.rifleLamFlashComboID, "Rifle LAM-Flashlight Combo", "LAM-flash", AttachmentType.LaserSight));
			relevantAttachments.Add(new Attachment(Attachments.oldAimPointID, "Old Aimpoint", "aimpoint", AttachmentType.LaserSight));

			// scopes
			relevantAttachments.Add(new Attachment(Attachments.matchSightsID, "Match sights", "match", AttachmentType.Scope));
			relevantAttachments.Add(new Attachment(Attachments.zf42ScopeID, "ZF-42 scope", "ZF-42", AttachmentType.Scope));
			relevantAttachments.Add(new Attachment(Attachments.no32ScopeID, "No.32 scope", "No. 32", AttachmentType.Scope));
			relevantAttachments.Add(new Attachment(Attachments.pemScopeID, "PEM scope", "PEM", AttachmentType.Scope));
			relevantAttachments.Add(new Attachment(Attachments.smallScopeID, "Small scope 2x", "small", AttachmentType.Scope));
			relevantAttachments.Add(new Attachment(Attachments.acogID, "ACOG 4x", "ACOG", AttachmentType.Scope));
			relevantAttachments.Add(new Attachment(Attachments.acogComboID, "ACOG Combo 4x", "ACOG combo", AttachmentType.Scope));
			relevantAttachments.Add(new Attachment(Attachments.pso1ID, "PSO-1 4x", "PSO-1", AttachmentType.Scope));
			relevantAttachments.Add(new Attachment(Attachments.battleScopeID, "Battle scope 7x", "battle", AttachmentType.Scope));
			relevantAttachments.Add(new Attachment(Attachments.pso3ID, "PSO-3 8x", "PSO-3", AttachmentType.Scope));
			relevantAttachments.Add(new Attachment(Attachments.sniperScopeID, "Sniper scope 10x", "sniper", AttachmentType.Scope));

			// suppressors
			relevantAttachments.Add(new Attachment(Attachments.flashSuppressorID, "Flash suppressor", "flash", AttachmentType.Suppressor));
			relevantAttachments.Add(new Attachment(Attachments.pistolSuppressorID, "Pistol suppressor", "pistol", AttachmentType.Suppressor));
			relevantAttachments.Add(new Attachment(Attachments.arSuppressorID, "AR suppressor", "AR", AttachmentType.Suppressor));
			relevantAttachments.Add(new Attachment(Attachments.sniperSuppressorID, "Sniper suppressor", "sniper", AttachmentType.Suppressor));

			// shotguns
			relevantAttachments.Add(new Attachment(Attachments.duckbillID, "Duckbill", "duckbill", AttachmentType.Shotgun));
			relevantAttachments.Add(new Attachment(Attachments.rifledChokeID, "Rifled choke", "rifled choke", AttachmentType.Shotgun));
			relevantAttachments.Add(new Attachment(Attachments.fullChokeID, "Full choke", "full choke", AttachmentType.Shotgun));
			relevantAttachments.Add(new Attachment(Attachments.improvedModifiedChokeID, "Imp. Mod. choke", "mod. choke", AttachmentType.Shotgun));

			// ammo adapters

			relevantAttachments.Add(new Attachment(1002, "9mm C-Mag adapter", "9mm C-Mag", AttachmentType.AmmoAdapter)); // c-mag
			relevantAttachments.Add(new Attachment(1001, "5.56mm C-Mag adapter", "5.56mm C-mag", AttachmentType.AmmoAdapter)); // 5.56 c-mag
			relevantAttachments.Add(new Attachment(997, "7.62x39mm drum adapter", "7.62x39mm drum", AttachmentType.AmmoAdapter)); // 7.62x39 drum
			relevantAttachments.Add(new Attachment(1185, "G36 Rail-kit", "G36 railkit", AttachmentType.AmmoAdapter)); // G36 Rail Attachment Kit

			// slings
			relevantAttachments.Add(new Attachment(1525, "Rifle sling", "sling", AttachmentType.Sling)); // Made Rifle Sling

			// grenade launchers
			relevantAttachments.Add(new Attachment(1522, "KAC Masterkey", "KAC Masterkey", AttachmentType.GrenadeLauncher));
			relevantAttachments.Add(new Attachment(1581, "Rifle grenade", "rifle grenade", AttachmentType.GrenadeLauncher));
			// Only some launchers pass scifi: true; the rest take the Attachment constructor's
			// default for that parameter.
			relevantAttachments.Add(new Attachment(909, "AICW launcher", "AICW", AttachmentType.GrenadeLauncher, scifi: true));
			relevantAttachments.Add(new Attachment(902, "Colt M203PI launcher", "Colt M203PI", AttachmentType.GrenadeLauncher));
			relevantAttachments.Add(new Attachment(910, "F2000 launcher", "F2000", AttachmentType.GrenadeLauncher, scifi: true));
			relevantAttachments.Add(new Attachment(921, "FN EGLM launcher", "FN EGLM", AttachmentType.GrenadeLauncher));
			relevantAttachments.Add(new Attachment(911, "GP-25 Kostyor launcher", "GP-25 Kostyor", AttachmentType.GrenadeLauncher, scifi: true));
			relevantAttachments.Add(new Attachment(904, "GP-30 Obuvka launcher", "GP-30 Obuvka", AttachmentType.GrenadeLauncher));
			relevantAttachments.Add(new Attachment(913, "HK 79 launcher", "HK 79", AttachmentType.GrenadeLauncher));
			relevantAttachments.Add(new Attachment(905, "HK AG36 launcher", "HK AG36", AttachmentType.GrenadeLauncher));
			relevantAttachments.Add(new Attachment(906, "Milkor MGL-140 launcher", "Milkor MGL-140", AttachmentType.GrenadeLauncher));
			relevantAttachments.Add(new Attachment(912, "OICW launcher", "OICW", AttachmentType.GrenadeLauncher, scifi: true));
			relevantAttachments.Add(new Attachment(50, "Talon launcher", "Talon", AttachmentType.GrenadeLauncher));

			// Foregrip ID 1010 appears here as well as in the catalogue. As a result,
			// GetAttachment(1010) returns null, while GetAttachments(AttachmentType.Support) and
			// SortedSupports still include it.
			irrelevantAttachments = new List<int>()
			{
				37,   // speed loader - infinite magazine
				242,
				322,  // pellet holder - it's a minor accessory that only increases muzzle velocity
				594,  // crude suppressor - bad suppressor
				Attachments.foreGripID1,   // best attachment for shotguns because it has no negative effect
				1026, // Dane's handheld thermo - no effect in b&w
				1184, // M-203 muzzle adapter - only useful when hooking up the rifled choke - separate consideration
				1353, // Koltec 12G muzzle adapter - only useful when hooking up the rifled choke - separate consideration
				1635, // Mossberg Ghost Ring - minor aim bonus basicly means one less click
				1698  // Sig .50 AE C-Mag adapter
			};
		}

		/// <summary>
		/// Resolves one item ID in two steps: the ignored list is checked first and yields null,
		/// then the catalogue is scanned linearly. For example, 37 returns null and 1030 returns
		/// the ACOG entry. An ID in neither list, such as 5, throws ArgumentException, so callers
		/// must handle both a null result and an exception.
		/// </summary>
		public static Attachment GetAttachment(int itemID)
		{
			if (irrelevantAttachments.Contains(itemID)) return null;

			var attachment = relevantAttachments.Where(a => a.ItemID == itemID).SingleOrDefault();
			if (attachment == null)
				throw new ArgumentException($"No known attachment with item id {itemID}", nameof(itemID));

			return attachment;
		}

		/// <summary>
		/// Returns a new list on each call, holding the catalogue entries of the given type in the
		/// order they were added. A type with no entries gives an empty list rather than null, and
		/// ignored IDs are not filtered out here.
		/// </summary>
		public static List<Attachment> GetAttachments(AttachmentType attachmentType)
		{
			return relevantAttachments.Where(a => a.Type == attachmentType).ToList();
		}
	}
}
