/*
 * Defines the ammunition and attachment kinds that a weapon record uses, each with a Description
 * attribute holding its display text. RLScore casts AmmoType to int to look it up in the ammo sets
 * of EnumHelpers, so those sets match against these numeric values. It also filters a weapon's
 * attachments by AttachmentType to fill each slot of a mix.
 */
using System.ComponentModel;

namespace org.daldevel.games.JAguns.data
{
    /// <summary>
    /// Explicit values run from 0 to 49, one per calibre, with None at 0, which is also the enum's
    /// default value.
    /// </summary>
    public enum AmmoType
    {
        [Description("None")]
        None = 0,
        [Description(".38 Spc")]
        SwSpecial = 1,
        [Description("9x19mm")]
        Parabellum = 2,
        [Description(".45 ACP")]
        AutoColtPistol = 3,
        [Description(".357 Mag")]
        MagnumThreeFiveSeven = 4,
        [Description("12 gauge")]
        TwelveGauge = 5,
        [Description("CAWS")]
        Caws = 6,
        [Description("5.45x39mm")]
        WpAk = 7,
        [Description("5.56x45mm")]
        NatoSmall = 8,
        [Description("7.62x51mm")]
        NatoLarge = 9,
        [Description("7.62x39mm")]
        WpWorldWar = 10,
        [Description("4.7x33mm")]
        CaseLess = 11,
        [Description("5.7x28mm")]
        Fn = 12,
        [Description("Monster")]
        Monster = 13,
        [Description("Rocket")]
        Rocket = 14,
        [Description("Dart")]
        Dart = 15,
        [Description("flame")]
        Flame = 16,
        [Description(".50 BMG")]
        BrowningMachinegun = 17,
        [Description("9x39mm")]
        WpRifle = 18,
        [Description("4.6x30mm")]
        HkPersonalDefenseWeapon = 19,
        [Description("7.62x25mm")]
        Tokarev = 20,
        [Description("12.7mm")]
        Sniper = 21,
        [Description("9x18mm")]
        Makarov = 22,
        [Description(".40 S&W")]
        SwFbi = 23,
        [Description("7.62x54R")]
        WpSniper = 24,
        [Description(".338 Lapua")]
        Lapua = 25,
        [Description(".44 Mag")]
        MagnumFourFour = 26,
        [Description("10mm")]
        Auto = 27,
        [Description("12.3x50mm")]
        Udar = 28,
        [Description("9x21mm")]
        Gyurza = 29,
        [Description("7.62x37mm")]
        HkSl = 30,
        [Description("9mm SP-5")]
        HkSpFive = 31,
        [Description("9mm SP-6")]
        HkSpSix = 32,
        [Description("5.45x18mm")]
        WpPistol = 33,
        [Description("9mm MS")]
        MsSurfZone = 34,
        [Description(".50 AE")]
        ActionExpressLarge = 35,
        [Description(".454 Casull")]
        Casull = 36,
        [Description(".45 WinMag")]
        WinMagLarge = 37,
        [Description(".50 Beowulf")]
        Beowulf = 38,
        [Description(".300 WinMag")]
        WinMagSmall = 39,
        [Description("7.92x57mm")]
        Mauser = 40,
        [Description("12.7x97mm Subsonic")]
        Vychlop = 41,
        [Description("6.8x43mm SPC")]
        Remington = 42,
        [Description("5.56x45mm SCF")]
        SteryFlechette = 43,
        [Description(".41 AE")]
        ActionExpressSmall = 44,
        [Description(".30 car")]
        MOneCarbine = 45,
        [Description(".30-06")]
        MTwoCarbine = 46,
        [Description("6x35mm")]
        Kac = 47,
        [Description("Cannon Ball")]
        CannonBall = 48,
        [Description("Pepper Spray")]
        PepperSpray = 49
    }

    /// <summary>
    /// RLScore gives Stock, Support, Scope, LaserSight and ReflexSight their own slots and puts
    /// Extender, Suppressor and Shotgun together in the muzzle slot; AmmoAdapter, Sling and
    /// GrenadeLauncher go into no slot there. Stock at 0 is the default value.
    /// </summary>
    public enum AttachmentType
    {
        [Description("Stock")]
        Stock = 0,
        [Description("Support")]
        Support = 1,
        [Description("Extender")]
        Extender = 2,
        [Description("Scope")]
        Scope = 3,
        [Description("Laser sight")]
        LaserSight = 4,
        [Description("Reflex sight")]
        ReflexSight = 5,
        [Description("Suppressor")]
        Suppressor = 6,
        [Description("Shotgun")]
        Shotgun = 7,
        [Description("Ammo adapter")]
        AmmoAdapter = 8,
        [Description("Rifle sling")]
        Sling = 9,
        [Description("Grenade launcher")]
        GrenadeLauncher = 10
    }
}
