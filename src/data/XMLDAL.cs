/*
 * Builds the full weapon list from four XML files under files/, resolved against the current
 * directory. ReadAll runs the readers in a fixed order. Weapons.xml creates one WeaponEntity per
 * WEAPON element, Items.xml adds item properties to weapons matched by uiIndex, and
 * Attachments.xml pairs attachment IDs with weapon IDs, which are then resolved and attached.
 * weapons_rl.xml finally overrides types, AP costs, damage and year. Later files write over values
 * set by earlier ones, so this order decides which value wins, and malformed numbers or unknown
 * enum values stop the load with an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace org.daldevel.games.JAguns.data
{
    internal static class XMLDAL
    {
        /// <summary>
        /// Casting an int to an enum accepts any value, so parsed IDs are checked against these
        /// lists of defined values first, and an unknown value throws instead of becoming an
        /// undefined enum member.
        /// </summary>
        private static List<int> weaponTypeIDs = Enum.GetValues(typeof(WeaponType)).Cast<int>().ToList();

        private static List<int> weaponAltTypeIDs = Enum.GetValues(typeof(WeaponAltType)).Cast<int>().ToList();

        private static List<int> ammoTypeIDs = Enum.GetValues(typeof(AmmoType)).Cast<int>().ToList();

        public static List<WeaponEntity> ReadAll()
        {
            // Weapons must exist first because every later step finds weapons by ID and never adds
            // new ones to the returned list.
            var weapons = ReadWeapons();
            ReadItems(weapons);
            var weaponAttachments = ReadAttachments(weapons);
            AddAttachments(weapons, weaponAttachments);
            // Runs last so its damage and type values replace those from Weapons.xml and
            // Items.xml, including the fixed mortar damage.
            ReadWeaponsRL(weapons);
            return weapons;
        }

        private static List<WeaponEntity> ReadWeapons()
        {
            var ret = new List<WeaponEntity>();

            // Load throws if the file is missing or is not well-formed XML; the other readers load
            // their files the same way.
            var doc = XDocument.Load("files/Weapons.xml");

            if (doc.Root == null)
                throw new Exception("No root element");

            // Only direct WEAPON children of the root are read; any other elements are ignored.
            foreach (var weaponEl in doc.Root.Elements("WEAPON"))
            {
                var weapon = new WeaponEntity();

                // The weapon is added before its fields are read, so an element without a uiIndex
                // still appears in the list, keeping the entity's default ID.
                ret.Add(weapon);

                // Child elements are matched by local name and applied in document order; unlisted
                // names are ignored, and a repeated name keeps the last value.
                foreach (var weaponItemEl in weaponEl.Elements())
                {
                    switch (weaponItemEl.Name.LocalName)
                    {
                        case "uiIndex":
                            // int.Parse throws on empty or non-numeric text, which aborts the
                            // whole load.
                            weapon.ID = int.Parse(weaponItemEl.Value);
                            break;
                        case "szWeaponName":
                            weapon.Name = weaponItemEl.Value;
                            break;
                        case "ubWeaponType":
                            var weaponTypeID = int.Parse(weaponItemEl.Value);
                            if (!weaponTypeIDs.Contains(weaponTypeID))
                                throw new Exception($"Unknown weapon type {weaponTypeID}");

                            weapon.WeaponType = (WeaponType)weaponTypeID;
                            // The alternative type is first derived from the base type; Items.xml
                            // and weapons_rl.xml may replace it later.
                            weapon.WeaponAltType = weapon.WeaponType.MapFromType();
                            break;
                        case "ubCalibre":
                            var ammoTypeID = int.Parse(weaponItemEl.Value);
                            if (!ammoTypeIDs.Contains(ammoTypeID))
                                throw new Exception($"Unknown ammo type {ammoTypeID}");

                            weapon.AmmoType = (AmmoType)ammoTypeID;
                            break;
                        case "ubMagSize":
                            weapon.Magazine = int.Parse(weaponItemEl.Value);
                            break;
                        case "usRange":
                            weapon.Range = int.Parse(weaponItemEl.Value);
                            break;
                        case "nAccuracy":
                            weapon.Accuracy = int.Parse(weaponItemEl.Value);
                            break;
                        case "ubAimLevels":
                            weapon.Aim = int.Parse(weaponItemEl.Value);
                            break;
                        case "ubShotsPerBurst":
                            weapon.ShotsPerBurst = int.Parse(weaponItemEl.Value);
                            break;
                        case "ubImpact":
                            weapon.Damage = int.Parse(weaponItemEl.Value);
                            break;
                        case "ubReadyTime":
                            weapon.APReady = int.Parse(weaponItemEl.Value);
                            break;
                        case "APsToReload":
                            weapon.APReload = int.Parse(weaponItemEl.Value);
                            break;
                        case "APsToReloadManually":
                            weapon.APManualReload = int.Parse(weaponItemEl.Value);
                            break;
                        case "bAutofireShotsPerFiveAP":
                            weapon.AutoFireShotsPerFiveAP = int.Parse(weaponItemEl.Value);
                            break;
                        case "ubBurstPenalty":
                            weapon.BurstPenalty = int.Parse(weaponItemEl.Value);
                            break;
                        case "AutoPenalty":
                            weapon.AutoPenalty = int.Parse(weaponItemEl.Value);
                            break;
                        case "ubAttackVolume":
                            weapon.Loudness = int.Parse(weaponItemEl.Value);
                            break;
                    }
                }
            }

            return ret;
        }

        private static void ReadItems(List<WeaponEntity> weapons)
        {
            var doc = XDocument.Load("files/Items.xml");

            if (doc.Root == null)
                throw new Exception("No root element");

            foreach (var itemEl in doc.Root.Elements("ITEM"))
            {
                // This placeholder receives any fields that come before uiIndex, so those values
                // never reach the returned list.
                var weapon = new WeaponEntity();

                foreach (var itemItemEl in itemEl.Elements())
                {
                    switch (itemItemEl.Name.LocalName)
                    {
                        case "uiIndex":
                            var weaponID = int.Parse(itemItemEl.Value);
                            // SingleOrDefault throws if two weapons share the ID. An item whose ID
                            // matches no weapon gets a fresh entity that is not in the list, so
                            // its fields are read and then dropped.
                            weapon = weapons.Where(w => w.ID == weaponID).SingleOrDefault();
                            if (weapon == null)
                                weapon = new WeaponEntity();
                            break;
                        case "GrenadeLauncher":
                            // Only the exact text "1" sets the flag, and any other text, "true"
                            // included, clears it. A set flag also overrides the alternative type,
                            // so if several launcher flags are 1, the last one read wins.
                            if (itemItemEl.Value == "1")
                            {
                                weapon.IsGrenadeLauncher = true;
                                weapon.WeaponAltType = WeaponAltType.GrenadeLauncher;
                            }
                            else
                                weapon.IsGrenadeLauncher = false;
                            break;
                        case "RocketLauncher":
                            if (itemItemEl.Value == "1")
                            {
                                weapon.IsRocketLauncher = true;
                                weapon.WeaponAltType = WeaponAltType.RPG;
                            }
                            else
                                weapon.IsRocketLauncher = false;
                            break;
                        case "Mortar":
                            if (itemItemEl.Value == "1")
                            {
                                weapon.IsMortar = true;
                                weapon.WeaponAltType = WeaponAltType.Mortar;
                                // Mortar damage is fixed here, but a damage element in
                                // weapons_rl.xml still replaces it later.
                                weapon.Damage = 120;
                            }
                            else
                                weapon.IsMortar = false;
                            break;
                        case "PercentReadyTimeAPReduction":
                            weapon.APReadyBonus = int.Parse(itemItemEl.Value);
                            break;
                        case "ToHitBonus":
                            weapon.SingleToHitBonus = int.Parse(itemItemEl.Value);
                            break;
                        case "BurstToHitBonus":
                            weapon.BurstToHitBonus = int.Parse(itemItemEl.Value);
                            break;
                        case "MinRangeForAimBonus":
                            weapon.MinAimBonusRange = int.Parse(itemItemEl.Value);
                            break;
                        case "AutoFireToHitBonus":
                            weapon.AutoToHitBonus = int.Parse(itemItemEl.Value);
                            break;
                        case "ubWeight":
                            // Weight is stored in tenths, so a value of 45 becomes 4.5;
                            // double.Parse uses the current culture's number format.
                            weapon.Weight = double.Parse(itemItemEl.Value) / 10.0;
                            break;
                        case "TwoHanded":
                            // Only a value of 1 changes Hands; any other value leaves whatever the
                            // entity already holds.
                            if (itemItemEl.Value == "1")
                                weapon.Hands = 2;
                            break;
                        case "DamageChance":
                            weapon.DamageChance = int.Parse(itemItemEl.Value);
                            break;
                        case "PercentNoiseReduction":
                            weapon.NoiseReduction = int.Parse(itemItemEl.Value);
                            break;
                        case "HideMuzzleFlash":
                            if (itemItemEl.Value == "1")
                                weapon.HideMuzzleFlash = true;
                            else
                                weapon.HideMuzzleFlash = false;
                            break;
                        case "bReliability":
                            weapon.Reliability = int.Parse(itemItemEl.Value);
                            break;
                        case "bRepairEase":
                            weapon.Repair = int.Parse(itemItemEl.Value);
                            break;
                        case "BestLaserRange":
                            weapon.BestLaserRange = int.Parse(itemItemEl.Value);
                            break;
                        case "Bipod":
                            weapon.Bipod = int.Parse(itemItemEl.Value);
                            break;
                        case "usPrice":
                            weapon.Price = int.Parse(itemItemEl.Value);
                            break;
                        case "SciFi":
                            if (itemItemEl.Value == "1")
                                weapon.Scifi = true;
                            else
                                weapon.Scifi = false;
                            break;
                        case "ubCoolness":
                            weapon.Coolness = int.Parse(itemItemEl.Value);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Collects attachment IDs per weapon ID from ATTACHMENT elements. Each element needs both
        /// indexes or the load fails, and pairs whose weapon ID is not in the list are skipped. An
        /// attachment listed twice for one weapon is kept twice.
        /// </summary>
        private static Dictionary<int, List<int>> ReadAttachments(List<WeaponEntity> weapons)
        {
            var ret = new Dictionary<int, List<int>>();

            var doc = XDocument.Load("files/Attachments.xml");

            if (doc.Root == null)
                throw new Exception("No root element");

            foreach (var itemEl in doc.Root.Elements("ATTACHMENT"))
            {
                // The value -1 marks an index not yet seen, so the checks below catch a missing
                // attachmentIndex or itemIndex; a parsed negative value is caught the same way.
                var attachmentID = -1;
                var weaponID = -1;

                foreach (var itemItemEl in itemEl.Elements())
                {
                    switch (itemItemEl.Name.LocalName)
                    {
                        case "attachmentIndex":
                            attachmentID = int.Parse(itemItemEl.Value);
                            break;
                        case "itemIndex":
                            weaponID = int.Parse(itemItemEl.Value);
                            break;
                    }
                }

                // The indexes are checked only after all of the element's children are read, so
                // their order inside an ATTACHMENT does not matter.
                if (weaponID < 0)
                    throw new Exception("Missing weapon id");

                if (attachmentID < 0)
                    throw new Exception("Missing attachmen id");

                var weapon = weapons.Where(w => w.ID == weaponID).SingleOrDefault();
                if (weapon != null)
                {
                    // For example, the pairs (weapon 5, attachment 10) and (weapon 5, attachment
                    // 12) give the entry 5 → [10, 12].
                    if (ret.ContainsKey(weaponID))
                        ret[weaponID].Add(attachmentID);
                    else
                        ret.Add(weaponID, new List<int> { attachmentID });
                }
            }

            return ret;
        }

        /// <summary>
        /// Resolves each weapon's collected IDs to Attachment objects and appends them to
        /// weapon.Attachments; weapons without an entry are left untouched.
        /// </summary>
        private static void AddAttachments(List<WeaponEntity> weapons, Dictionary<int, List<int>> weaponAttachments)
        {
            foreach (var weapon in weapons)
            {
                if (weaponAttachments.ContainsKey(weapon.ID))
                {
                    var attachments = new List<Attachment>();

                    foreach (var attachmentID in weaponAttachments[weapon.ID])
                    {
                        var attachment = Attachments.GetAttachment(attachmentID);
                        // Any ID for which GetAttachment returns null is dropped without an error.
                        if (attachment != null)
                            attachments.Add(attachment);
                    }

                    // Sorting by Type groups the attachments by kind, and because OrderBy is
                    // stable, attachments of the same type keep their Attachments.xml order.
                    attachments = attachments.OrderBy(a => a.Type).ToList();
                    weapon.Attachments.AddRange(attachments);
                }
            }
        }

        /// <summary>
        /// Applies overrides from weapon elements keyed by an id attribute. Unlike the other
        /// readers, this one treats an unknown weapon ID as an error, and when weapon IDs are
        /// duplicated it uses the first match.
        /// </summary>
        private static void ReadWeaponsRL(List<WeaponEntity> weapons)
        {
            var doc = XDocument.Load("files/weapons_rl.xml");

            if (doc.Root == null)
                throw new Exception("No root element");

            foreach (var weaponEl in doc.Root.Elements("weapon"))
            {
                // A weapon element without an id attribute aborts the load instead of being
                // skipped.
                var weaponIDAttr = weaponEl.Attribute("id");
                if (weaponIDAttr == null)
                    throw new Exception("Weapon is missing an id attribute");

                var weaponID = int.Parse(weaponIDAttr.Value);
                var weapon = weapons.Where(w => w.ID == weaponID).FirstOrDefault();
                if (weapon == null)
                    throw new Exception($"Weapon with id {weaponID} is not known");

                foreach (var weaponItemEl in weaponEl.Elements())
                {
                    switch (weaponItemEl.Name.LocalName)
                    {
                        case "type":
                            var weaponTypeID = int.Parse(weaponItemEl.Value);
                            if (!weaponTypeIDs.Contains(weaponTypeID))
                                throw new Exception($"Unknown weapon type {weaponTypeID}");
                            // This must be computed before the assignment below, because
                            // afterwards WeaponType already holds the new value.
                            var oldAltType = weapon.WeaponType.MapFromType();
                            weapon.WeaponType = (WeaponType)weaponTypeID;
                            // An alternative type still mapped from the old type follows the new
                            // one; a more specific one set from the item flags is kept. An
                            // explicit "alttype" element overrides it regardless, if it appears.
                            if (weapon.WeaponAltType == oldAltType)
                                weapon.WeaponAltType = weapon.WeaponType.MapFromType();
                            break;
                        case "alttype":
                            var weaponAltTypeID = int.Parse(weaponItemEl.Value);
                            if (!weaponAltTypeIDs.Contains(weaponAltTypeID))
                                throw new Exception($"Unknown weapon alternative type {weaponAltTypeID}");
                            weapon.WeaponAltType = (WeaponAltType)weaponAltTypeID;
                            break;
                        case "ap":
                            // Only attack, burst and auto children are read, and any AP value not
                            // given keeps its previous value.
                            foreach (var subAPEl in weaponItemEl.Elements())
                            {
                                switch (subAPEl.Name.LocalName)
                                {
                                    case "attack":
                                        weapon.APSingle = int.Parse(subAPEl.Value);
                                        break;
                                    case "burst":
                                        weapon.APBurst = int.Parse(subAPEl.Value);
                                        break;
                                    case "auto":
                                        weapon.APAuto = int.Parse(subAPEl.Value);
                                        break;
                                }
                            }
                            break;
                        case "damage":
                            // to normalize with vanilla data
                            weapon.Damage = int.Parse(weaponItemEl.Value) * 2;
                            break;
                        case "year":
                            weapon.Year = int.Parse(weaponItemEl.Value);
                            break;
                    }
                }
            }
        }
    }
}
