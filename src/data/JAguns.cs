/*
 * Declares the game's data enums: fire modes, lighting levels and two weapon classifications. Each
 * weapon member carries a DescriptionAttribute label that reflection can read, and weapon values
 * are set explicitly, so renaming or reordering members leaves their numbers unchanged.
 */
namespace org.daldevel.games.JAguns.data
{
    /// <summary>
    /// Values are implicit, so Single is 0 and is also the default of an uninitialised FireMode
    /// field.
    /// </summary>
    public enum FireMode { Single, Burst, Auto };
    /// <summary>
    /// Implicit values run from 0 to 3 in declared order, so inserting a member shifts the numbers
    /// of those after it.
    /// </summary>
    public enum Light { Bright, Day, Night, Cave };

	/// <summary>
	/// Values have gaps, for example nothing is named between 9 and 20, so an integer cast into a
	/// gap gives an unnamed value rather than an error.
	/// </summary>
	public enum WeaponType
	{
		/// <summary>
		/// Only the two non-firearm kinds are negative, which keeps them below None.
		/// </summary>
		[System.ComponentModel.Description("Hand weapon")] HandWeapon = -3,
		[System.ComponentModel.Description("Throwing weapon")] ThrowingWeapon = -2,
		[System.ComponentModel.Description("None")] None = 0,
		
		[System.ComponentModel.Description("Handgun")] Handgun = 1,
		[System.ComponentModel.Description("Machine pistol")] MachinePistol = 2,
		[System.ComponentModel.Description("Submachinegun")] Submachinegun = 3,

		[System.ComponentModel.Description("Rifle")] Rifle = 4,
		[System.ComponentModel.Description("Sniper rifle")] SniperRifle = 5,

		[System.ComponentModel.Description("Assault rifle")] AssaultRifle = 6,
		[System.ComponentModel.Description("Light machinegun")] LightMachinegun = 7,

		[System.ComponentModel.Description("Shotgun")] Shotgun = 8,

		[System.ComponentModel.Description("Grenade launcher")] GrenadeLauncher = 21,
		[System.ComponentModel.Description("Mortar")] Mortar = 22,
		[System.ComponentModel.Description("RPG")] RPG = 23,

		[System.ComponentModel.Description("Enemy")] Enemy = 30,
	}

    /// <summary>
    /// Numbering is independent of WeaponType, so Shotgun is 8 there but 90 here, and a plain cast
    /// between the two enums does not preserve names.
    /// </summary>
    public enum WeaponAltType
    {
		[System.ComponentModel.Description("None")] None = 0,
		[System.ComponentModel.Description("Enemy")] Enemy = 1,

		[System.ComponentModel.Description("Hand weapon")] HandWeapon = 10,
		[System.ComponentModel.Description("Close weapon")] CloseWeapon = 21,
		[System.ComponentModel.Description("Throwing weapon")] ThrowingWeapon = 30,

		[System.ComponentModel.Description("Light pistol")] LightPistol = 31,
		[System.ComponentModel.Description("Heavy pistol")] HeavyPistol = 32,
		[System.ComponentModel.Description("Machine pistol")] MachinePistol = 41,
		[System.ComponentModel.Description("Submachinegun")] Submachinegun = 50,

		[System.ComponentModel.Description("Assault carbine")] AssaultCarbine = 51,
		[System.ComponentModel.Description("Light assault rifle")] LightAssaultRifle = 52,
		[System.ComponentModel.Description("Heavy assault rifle")] HeavyAssaultRifle = 53,

		[System.ComponentModel.Description("Carbine rifle")] CarbineRifle = 60,
		[System.ComponentModel.Description("Rifle")] Rifle = 61,
		[System.ComponentModel.Description("Sniper rifle")] SniperRifle = 70,

		[System.ComponentModel.Description("Machinegun")] Machinegun = 81,
		[System.ComponentModel.Description("Shotgun")] Shotgun = 90,

		[System.ComponentModel.Description("RPG")] RPG = 101,
		[System.ComponentModel.Description("Grenade launcher")] GrenadeLauncher = 110,
		[System.ComponentModel.Description("Mortar")] Mortar = 121,
	}
}
