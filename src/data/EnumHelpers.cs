/*
 * Extension helpers for enums, plus two shared lists of ammo-type IDs. MapFromType translates a
 * WeaponType into the corresponding WeaponAltType, and GetEnumDescription returns display text for
 * any enum value by reading its attributes through reflection.
 */
using System;
using System.Collections.Generic;

namespace org.daldevel.games.JAguns.data
{
	static class EnumHelpers
    {
        /// <summary>
        /// Several types map to a differently named alternative (Handgun to LightPistol,
        /// AssaultRifle to LightAssaultRifle, LightMachinegun to Machinegun), and Enemy collapses
        /// into None. Any WeaponType value without a case, including an undefined numeric cast,
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public static WeaponAltType MapFromType(this WeaponType weaponType)
        {
            switch (weaponType)
            {
                case WeaponType.HandWeapon: return WeaponAltType.HandWeapon;
                case WeaponType.ThrowingWeapon: return WeaponAltType.ThrowingWeapon;
                case WeaponType.None: return WeaponAltType.None;
                case WeaponType.Handgun: return WeaponAltType.LightPistol;
                case WeaponType.MachinePistol: return WeaponAltType.MachinePistol;
                case WeaponType.Submachinegun: return WeaponAltType.Submachinegun;
                case WeaponType.Rifle: return WeaponAltType.Rifle;
                case WeaponType.SniperRifle: return WeaponAltType.SniperRifle;
                case WeaponType.AssaultRifle: return WeaponAltType.LightAssaultRifle;
                case WeaponType.LightMachinegun: return WeaponAltType.Machinegun;
                case WeaponType.Shotgun: return WeaponAltType.Shotgun;
                case WeaponType.GrenadeLauncher: return WeaponAltType.GrenadeLauncher;
                case WeaponType.Mortar: return WeaponAltType.Mortar;
                case WeaponType.RPG: return WeaponAltType.RPG;
                case WeaponType.Enemy: return WeaponAltType.None;
                default: throw new ArgumentOutOfRangeException(nameof(weaponType), $"Unknow weapon type: {weaponType}");
            }
        }

        /// <summary>
        /// Looks up the enum field named by value.ToString() and returns the text of its first
        /// DescriptionAttribute, falling back to that name. A combined flags value or an undefined
        /// number has no matching field, so GetField returns null and the plain ToString() text is
        /// returned.
        /// </summary>
        public static string GetEnumDescription(this Enum value)
        {
            var fi = value.GetType().GetField(value.ToString());
            if (fi != null)
            {
                var attributes = (System.ComponentModel.DescriptionAttribute[])fi.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
                if (attributes.Length > 0) return attributes[0].Description;
            }
            return value.ToString();
        }

        public static List<int> APAmmoTypes = new() { 1, 2, 3, 4, 6, 7, 8, 9, 10, 11, 12, 14, 17, 18, 19, 20, 23, 24, 25, 26, 27, 29, 33, 35, 36, 37, 38, 39, 40, 41, 42, 43, 45, 46, 47 };
        /// <summary>
        /// Every ID in this list also appears in APAmmoTypes.
        /// </summary>
        public static List<int> AETAmmoTypes = new() { 2, 3, 4, 12, 19, 20, 23, 26, 27 };
    }
}
