/*
 * Bundles one candidate attack, a weapon with its attachment setup and its firing conditions,
 * together with a Score that callers set afterwards. FireRound checks its range and aim when
 * constructed and derives two values: a darkness level from the light, and an AP cost for aiming.
 */
using System;
using org.daldevel.games.JAguns.data;

namespace org.daldevel.games.JAguns.calc;

public class Attack
{
    public Attack(WeaponEntity weapon, AttachmentConfig attachmentConfig, FireRound fireRound)
    {
        this.Weapon = weapon;
        this.AttachmentConfig = attachmentConfig;
        this.FireRound = fireRound;
    }

    public WeaponEntity Weapon { get; }
    public AttachmentConfig AttachmentConfig { get; }
    public FireRound FireRound { get; }
    public double Score { get; set; }

    override public string ToString() =>
        $"weapon: ({this.Weapon.ID}) {this.Weapon.Name}\n" +
        $"attachments: {this.AttachmentConfig}\n" +
        $"fire round: {this.FireRound}\n" +
        $"score: {this.Score}";
}

public class FireRound
{
    public FireRound(Light light, int range, FireMode mode, int aim, int aimLevelModifier)
    {
        // Only negative range or aim is rejected, so zero is allowed; the aim level modifier is
        // not checked because it may be negative.
        if (range < 0)
            throw new ArgumentException($"Illegal range value: {range}", nameof(range));
        if (aim < 0)
            throw new ArgumentException($"Illegal aim value: {aim}", nameof(aim));

        this.Light = light;
        this.Range = range;
        this.Mode = mode;
        this.Aim = aim;
        this.AimLevelModifier = aimLevelModifier;
    }

    public Light Light { get; }

    public int Darkness
    {
        get
        {
            // A Light value outside the four listed ones is accepted by the constructor and only
            // throws when Darkness is read.
            switch (this.Light)
            {
                case Light.Bright:
                    return 1;
                case Light.Day:
                    return 3;
                case Light.Night:
                    return 12;
                case Light.Cave:
                    return 15;
                default:
                    throw new ArgumentOutOfRangeException(nameof(Light), $"Unknown light intensity value: {Light}");
            }
        }
    }

    public int Range { get; }

    public FireMode Mode { get; }

    public int Aim { get; }

    public int AimLevelModifier { get; }

    /// <summary>
    /// The modifier can push the aim below zero, so the sum is clamped before multiplying: aim 3
    /// with modifier -1 costs 8, and aim 1 with modifier -2 costs 0.
    /// </summary>
    public int APAim { get => 4 * Math.Max(this.Aim + this.AimLevelModifier, 0); }

    override public string ToString() =>
        $"light = {this.Light}, range = {this.Range}, mode = {this.Mode}, aim = {this.Aim}, aim modifier = {this.AimLevelModifier}";
}
