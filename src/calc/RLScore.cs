/*
 * Ranks a weapon with one number by simulating its attacks. CalcScore expands every attachment mix
 * that passes AttachmentConfig.IsValid. For each mix it builds test shots over every aim level,
 * every fire mode the weapon has, and three fixed distances, one at night and two by day. Each
 * shot's score is the attacks that fit in one 100-AP turn times their hit chance, plus damage and
 * stealth, minus a charge for extra bullets; the helpers read only the weapon, the mix and the
 * shot. The best shot at each distance is averaged, and weapon-wide traits such as magazine size
 * and weight are added.
 */
using org.daldevel.games.JAguns.data;

namespace org.daldevel.games.JAguns.calc
{
    /// <summary>
    /// Holds no per-call state: every field is only read, so CalcScore can be called for any
    /// weapons in any order.
    /// </summary>
    public static class RLScore
    {
        /// <summary>
        /// Per-mille share of the remaining aim bonus pool that each aim click takes, first click
        /// first; the eight entries cover aim levels one to eight.
        /// </summary>
        private static int[] aimProgressions = { 500, 500, 600, 600, 750, 750, 750, 1000 };
        /// <summary>
        /// Multiplies the 0.5 in the burst and auto penalties, so a weapon's penalty counts once
        /// per extra round.
        /// </summary>
        private const int aimingBurstPenalty = 2;
        /// <summary>
        /// Baseline for the close range bonus, separate from the weapon's own range.
        /// </summary>
        private const int normalRange = 90;
        /// <summary>
        /// Shooter skill that every accuracy calculation starts from.
        /// </summary>
        private const int marksmanship = 90;
        private const int experienceLevel = 8;
        /// <summary>
        /// Action points in one turn; it is also the 100 used to scale noise reduction as a
        /// percentage and to divide the final accuracy.
        /// </summary>
        private const double apPerRound = 100.0;
        /// <summary>
        /// The three test distances. CalcScore picks its best attacks by matching FireRound.Range
        /// against these same constants, so GetFireRounds must build rounds with exactly these
        /// values. longRange also sets the battle scope's ignored range, and mediumRange sets the
        /// reach of the rifle lasers at night.
        /// </summary>
        private const int nightRange = 150;
        private const int mediumRange = 300;
        private const int longRange = 450;

        public static double CalcScore(WeaponEntity weapon)
        {
            List<Attack> attacks = new List<Attack>();

            List<AttachmentConfig> attachmentConfigs = GetAttachmentConfigs(weapon);
            foreach (AttachmentConfig attachmentConfig in attachmentConfigs)
            {
                // Stealth and the aim modifier depend only on the weapon and the attachment mix,
                // so they are computed once per mix and shared by all of its fire rounds.
                double stealthScore = CalcStealthScore(weapon, attachmentConfig);
                int aimLevelModifier = CalcAimLevelModifier(weapon, attachmentConfig);
                List<FireRound> fireRounds = GetFireRounds(weapon, aimLevelModifier);
                foreach (FireRound fireRound in fireRounds)
                {
                    Attack attack = new(weapon, attachmentConfig, fireRound);
                    attack.Score = CalcBaseScore(attack);
                    attack.Score += stealthScore;
                    // Each bullet beyond the first costs one point, so a 3-round burst loses 2.
                    attack.Score -= CalcBullets(attack) - 1;
                    attacks.Add(attack);
                }
            }

            // Best attack per distance across all mixes, aim levels and modes; the three winners
            // may use different attachment mixes.
            Attack? bestNightAttack = attacks.Where(a => a.FireRound.Range == nightRange).OrderByDescending(a => a.Score).FirstOrDefault();
            Attack? bestDayAttack = attacks.Where(a => a.FireRound.Range == mediumRange).OrderByDescending(a => a.Score).FirstOrDefault();
            Attack? bestLongDayAttack = attacks.Where(a => a.FireRound.Range == longRange).OrderByDescending(a => a.Score).FirstOrDefault();
            // All three are null only when no attacks were built, which happens when the weapon
            // has none of APSingle, APBurst or APAuto.
            if (bestNightAttack == null && bestDayAttack == null && bestLongDayAttack == null)
            {
                return 0.0;
            }

            // Gives the night, medium and long shots equal weight: best scores of 12, 9 and 6
            // average to 9.
            double score = ((bestNightAttack?.Score ?? 0.0)
                            + (bestDayAttack?.Score ?? 0.0)
                            + (bestLongDayAttack?.Score ?? 0.0)) / 3;

            // Traits that do not depend on attachments or fire mode are added once, after
            // averaging.
            double secondaryFactors = CalcSecondaryFactors(weapon);
            return score + secondaryFactors;
        }

        private static List<AttachmentConfig> GetAttachmentConfigs(WeaponEntity weapon)
        {
            List<int> laserIDs = weapon.Attachments.Where(a => a.Type == AttachmentType.LaserSight).Select(a => a.ItemID).ToList();
            // -1 stands for an empty slot; every slot list gets one, so each slot can also be left
            // bare and the mix with no attachments is always a candidate.
            laserIDs.Add(-1);

            List<int> reflexSightIDs = weapon.Attachments.Where(a => a.Type == AttachmentType.ReflexSight).Select(a => a.ItemID).ToList();
            reflexSightIDs.Add(-1);

            List<int> scopeIDs = weapon.Attachments.Where(a => a.Type == AttachmentType.Scope).Select(a => a.ItemID).ToList();
            scopeIDs.Add(-1);

            // Suppressors, extenders and shotgun chokes share one muzzle slot, so a mix holds at
            // most one of them.
            List<int> muzzleIDs = weapon.Attachments.Where(a => a.Type == AttachmentType.Suppressor || a.Type == AttachmentType.Extender || a.Type == AttachmentType.Shotgun).Select(a => a.ItemID).ToList();
            muzzleIDs.Add(-1);

            // The rod and spring is kept out of the stock slot and tried only in the internal slot
            // below, so it never appears in both at once.
            List<int> stockIDs = weapon.Attachments.Where(a => a.Type == AttachmentType.Stock && a.ItemID != Attachments.rodAndSpringID).Select(a => a.ItemID).ToList();
            stockIDs.Add(-1);

            List<int> supportIDs = weapon.Attachments.Where(a => a.Type == AttachmentType.Support).Select(a => a.ItemID).ToList();
            supportIDs.Add(-1);

            List<int> internalIDs = new();
            // The internal slot can hold only the rod and spring, and only when the weapon lists
            // it.
            if (weapon.Attachments.Select(a => a.ItemID).Contains(Attachments.rodAndSpringID))
            {
                internalIDs.Add(Attachments.rodAndSpringID);
            }

            internalIDs.Add(-1);

            List<AttachmentConfig> attachmentConfigs = new();
            // Cartesian product of all seven slots, whose size is the product of the list lengths:
            // two scopes and one laser with nothing else give 3 × 2 = 6 candidates before
            // filtering.
            foreach (int laserId in laserIDs)
            {
                foreach (int reflexSightId in reflexSightIDs)
                {
                    foreach (int scopeId in scopeIDs)
                    {
                        foreach (int muzzleId in muzzleIDs)
                        {
                            foreach (int stockId in stockIDs)
                            {
                                foreach (int supportId in supportIDs)
                                {
                                    foreach (int internalId in internalIDs)
                                    {
                                        AttachmentConfig attachmentConfig = new AttachmentConfig
                                        {
                                            LaserID = laserId,
                                            ReflexSightID = reflexSightId,
                                            ScopeID = scopeId,
                                            MuzzleID = muzzleId,
                                            StockID = stockId,
                                            SupportID = supportId,
                                            InternalID = internalId
                                        };
                                        // Mixes that fail IsValid are dropped; which combinations
                                        // fail is decided there.
                                        if (attachmentConfig.IsValid())
                                        {
                                            attachmentConfigs.Add(attachmentConfig);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return attachmentConfigs;
        }

        private static double CalcStealthScore(WeaponEntity weapon, AttachmentConfig attachmentConfig)
        {
            // Louder weapons lose more score, by the noise that remains after any reduction.
            double loudness = weapon.Loudness ?? 0.0;
            int noiseReduction = weapon.NoiseReduction ?? 0;
            bool hasSuppression = false;
            // The weapon's own noise reduction takes precedence: when it is positive the muzzle
            // slot is not checked, so a suppressor adds nothing and does not earn the +5 below.
            // Reduction 40 turns loudness 80 into 80 × 60 / 100 = 48.
            if (noiseReduction > 0)
            {
                loudness *= (apPerRound - noiseReduction) / apPerRound;
            }
            else if (attachmentConfig.MuzzleID == Attachments.flashSuppressorID || attachmentConfig.MuzzleID == Attachments.pistolSuppressorID || attachmentConfig.MuzzleID == Attachments.arSuppressorID || attachmentConfig.MuzzleID == Attachments.sniperSuppressorID)
            {
                // The flash suppressor leaves loudness unchanged and only earns the flash bonus
                // below.
                if (attachmentConfig.MuzzleID == Attachments.flashSuppressorID)
                {
                    hasSuppression = true;
                }

                if (attachmentConfig.MuzzleID == Attachments.pistolSuppressorID)
                {
                    hasSuppression = true;
                    loudness *= 0.25;
                }

                if (attachmentConfig.MuzzleID == Attachments.arSuppressorID)
                {
                    hasSuppression = true;
                    loudness *= 0.45;
                }

                if (attachmentConfig.MuzzleID == Attachments.sniperSuppressorID)
                {
                    hasSuppression = true;
                    loudness *= 0.43;
                }
            }

            // Loudness 80 with the AR suppressor becomes 36, giving -1.8 here and 3.2 after the +5
            // below.
            double score = -loudness * 0.05;

            if (weapon.HideMuzzleFlash || hasSuppression)
            {
                score += 5.0;
            }

            return score;
        }

        private static int CalcAimLevelModifier(WeaponEntity weapon, AttachmentConfig attachmentConfig)
        {
            int aimLevelModifier = 0;
            // Aim-level changes from all slots are summed: a Kobra with the sniper scope gives -1
            // + 3 = 2.
            if (attachmentConfig.LaserID == Attachments.ismVirID)
            {
                aimLevelModifier -= 1;
            }

            if (attachmentConfig.ReflexSightID == Attachments.kobraID || attachmentConfig.ReflexSightID == Attachments.reflexSightID)
            {
                aimLevelModifier -= 1;
            }

            switch (attachmentConfig.ScopeID)
            {
                case Attachments.pso1ID:
                case Attachments.acogComboID:
                case Attachments.acogID:
                case Attachments.no32ScopeID:
                case Attachments.pemScopeID:
                case Attachments.matchSightsID:
                    aimLevelModifier += 1;
                    break;
                case Attachments.pso3ID:
                case Attachments.battleScopeID:
                case Attachments.zf42ScopeID:
                    aimLevelModifier += 2;
                    break;
                case Attachments.sniperScopeID:
                    aimLevelModifier += 3;
                    break;
            }

            if (attachmentConfig.StockID == Attachments.foldingStockID || attachmentConfig.StockID == Attachments.retractableStockID)
            {
                aimLevelModifier += 1;
            }

            int maxAim = weapon.Aim ?? 0;
            // Keeps weapon aim plus modifier within 0 to 8. Aim 7 with the sniper scope (+3) would
            // reach 10, so the modifier becomes 1; Aim 0 with a Kobra would reach -1, so it
            // becomes 0.
            if (maxAim + aimLevelModifier < 0)
            {
                aimLevelModifier = -maxAim;
            }

            if (maxAim + aimLevelModifier > 8)
            {
                aimLevelModifier = 8 - maxAim;
            }

            return aimLevelModifier;
        }

        // ReSharper disable once SuggestBaseTypeForParameter
        private static List<FireRound> GetFireRounds(WeaponEntity weapon, int aimLevelModifier)
        {
            // One round per aim level from 0 to the weapon's Aim, per fire mode, per distance: Aim
            // 4 with single and auto gives 5 × 2 × 3 = 30 rounds. A null Aim yields only aim 0.
            // The loop ignores aimLevelModifier and hands it unchanged to each FireRound.
            List<FireRound> fireRounds = new();
            int maxAim = weapon.Aim ?? 0;
            for (int aim = 0; aim <= maxAim; aim++)
            {
                // Rounds are made only for modes whose AP cost is set, which CalcAPShot relies on
                // when it reads those costs without a null check.
                if (weapon.APSingle != null)
                {
                    fireRounds.Add(new(Light.Night, nightRange, FireMode.Single, aim, aimLevelModifier));
                    fireRounds.Add(new(Light.Day, mediumRange, FireMode.Single, aim, aimLevelModifier));
                    fireRounds.Add(new(Light.Day, longRange, FireMode.Single, aim, aimLevelModifier));
                }

                if (weapon.APBurst != null)
                {
                    fireRounds.Add(new(Light.Night, nightRange, FireMode.Burst, aim, aimLevelModifier));
                    fireRounds.Add(new(Light.Day, mediumRange, FireMode.Burst, aim, aimLevelModifier));
                    fireRounds.Add(new(Light.Day, longRange, FireMode.Burst, aim, aimLevelModifier));
                }

                if (weapon.APAuto != null)
                {
                    fireRounds.Add(new(Light.Night, nightRange, FireMode.Auto, aim, aimLevelModifier));
                    fireRounds.Add(new(Light.Day, mediumRange, FireMode.Auto, aim, aimLevelModifier));
                    fireRounds.Add(new(Light.Day, longRange, FireMode.Auto, aim, aimLevelModifier));
                }
            }

            return fireRounds;
        }

        // ReSharper disable once SuggestBaseTypeForParameter
        private static double CalcBaseScore(Attack attack)
        {
            double apReady = CalcAPReady(attack);
            double apShot = CalcAPShot(attack);
            // Number of aimed attacks that fit in one turn after readying: ready 20, aim 20 and
            // shot 25 give floor(80 / 45) = 1.
            double bulletsPerAP = Math.Floor((apPerRound - apReady) / (attack.FireRound.APAim + apShot));
            // When not even one attack fits, the score is a flat -1 and accuracy and damage are
            // not computed.
            if (bulletsPerAP <= 0.0)
            {
                return -1.0;
            }

            double effectiveRange = CalcEffectiveRange(attack);
            double accuracy = CalcAccuracy(attack, effectiveRange);
            double damage = CalcDamage(attack);
            // CalcAccuracy returns its value divided by 100, so the first term is attacks per turn
            // scaled by hit chance; damage is added once, not per attack.
            return bulletsPerAP * accuracy + damage;
        }

        private static double CalcAPReady(Attack attack)
        {
            double apReady = attack.Weapon.APReady ?? 0.0;

            if (attack.AttachmentConfig.StockID == Attachments.foldingStockID || attack.AttachmentConfig.StockID == Attachments.retractableStockID)
            {
                // A folding or retractable stock lowers the ready cost: 40 becomes about 30.1.
                apReady /= 1.33;
            }

            return apReady;
        }

        private static double CalcAPShot(Attack attack)
        {
            double apShot;
            switch (attack.FireRound.Mode)
            {
                case FireMode.Single:
                    apShot = attack.Weapon.APSingle!.Value;
                    break;
                case FireMode.Burst:
                    apShot = attack.Weapon.APBurst!.Value;
                    break;
                case FireMode.Auto:
                    apShot = attack.Weapon.APAuto!.Value;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(attack), $"Unknown fire mode: {attack.FireRound.Mode}");
            }

            // Dividing lowers the cost: the ISM-V-IR turns 30 AP into 25, and the old aim point
            // turns it into about 27.3.
            switch (attack.AttachmentConfig.LaserID)
            {
                case Attachments.ismVirID:
                    apShot /= 1.2;
                    break;
                case Attachments.oldAimPointID:
                    apShot /= 1.1;
                    break;
            }

            if (attack.AttachmentConfig.ReflexSightID == Attachments.kobraID || attack.AttachmentConfig.ReflexSightID == Attachments.reflexSightID)
            {
                apShot /= 1.2;
            }

            // Dividing by 0.91 raises the cost, so the sniper scope turns 30 AP into about 33.
            if (attack.AttachmentConfig.ScopeID == Attachments.sniperScopeID)
            {
                apShot /= 0.91;
            }

            // These mode-specific changes come after the attachment divisors, so the ISM-V-IR on
            // single shots combines /1.2 then *0.8.
            switch (attack.FireRound.Mode)
            {
                case FireMode.Single:
                    if (attack.AttachmentConfig.LaserID == Attachments.ismVirID)
                    {
                        apShot *= 0.8;
                    }

                    break;
                case FireMode.Burst:
                    // The rod and spring cuts the burst cost to a fifth and the auto cost to half;
                    // it can only sit in the internal slot.
                    if (attack.AttachmentConfig.InternalID == Attachments.rodAndSpringID)
                    {
                        apShot *= 0.2;
                    }

                    break;
                case FireMode.Auto:
                    if (attack.AttachmentConfig.InternalID == Attachments.rodAndSpringID)
                    {
                        apShot *= 0.5;
                    }

                    break;
            }

            return apShot;
        }

        private static double CalcEffectiveRange(Attack attack)
        {
            // Everything here starts from the weapon's own range.
            double weaponRange = attack.Weapon.Range ?? 0;

            // Muzzle items add a flat amount before any multiplier, so scopes scale this extra
            // too: range 100 with the duckbill is 300, and an ACOG by day makes it 360.
            switch (attack.AttachmentConfig.MuzzleID)
            {
                case Attachments.gunBarrelExtenderID:
                    weaponRange += 100.0;
                    break;
                case Attachments.duckbillID:
                    weaponRange += 200.0;
                    break;
                case Attachments.improvedModifiedChokeID:
                    weaponRange += 300.0;
                    break;
                case Attachments.fullChokeID:
                    weaponRange += 400.0;
                    break;
                case Attachments.rifledChokeID:
                    weaponRange += 600.0;
                    break;
            }

            // Match sights occupy the scope slot but have no day or night multiplier below, so
            // their only range effect is this flat 200.
            if (attack.AttachmentConfig.ScopeID == Attachments.matchSightsID)
            {
                weaponRange += 200;
            }

            double effectiveRange = weaponRange;
            switch (attack.FireRound.Light)
            {
                case Light.Day:
                    switch (attack.AttachmentConfig.ScopeID)
                    {
                        case Attachments.smallScopeID:
                            effectiveRange *= 1.1;
                            break;
                        case Attachments.acogComboID:
                        case Attachments.acogID:
                        case Attachments.no32ScopeID:
                        case Attachments.pemScopeID:
                            effectiveRange *= 1.2;
                            break;
                        case Attachments.pso1ID:
                            effectiveRange *= 1.4;
                            break;
                        case Attachments.battleScopeID:
                            effectiveRange *= 1.5;
                            break;
                        case Attachments.pso3ID:
                            effectiveRange *= 1.7;
                            break;
                        case Attachments.sniperScopeID:
                            effectiveRange *= 1.9;
                            break;
                    }

                    break;
                case Light.Night:
                    // Night multipliers are smaller than day ones; the ZF42 has one only at night,
                    // while the No32 and PEM scopes have one only by day.
                    switch (attack.AttachmentConfig.ScopeID)
                    {
                        case Attachments.smallScopeID:
                            effectiveRange *= 1.05;
                            break;
                        case Attachments.acogComboID:
                        case Attachments.acogID:
                            effectiveRange *= 1.1;
                            break;
                        case Attachments.pso1ID:
                        case Attachments.zf42ScopeID:
                            effectiveRange *= 1.2;
                            break;
                        case Attachments.battleScopeID:
                            effectiveRange *= 1.25;
                            break;
                        case Attachments.pso3ID:
                            effectiveRange *= 1.35;
                            break;
                        case Attachments.sniperScopeID:
                            effectiveRange *= 1.45;
                            break;
                    }

                    if (attack.FireRound.Light == Light.Night)
                    {
                        int addRange = 0;
                        double addBase = 1.0;
                        // addBase is the multiplier and addRange the reach below which it applies;
                        // the plain laser and the rifle LAM set a reach but keep addBase at 1, so
                        // they leave the range unchanged.
                        switch (attack.AttachmentConfig.LaserID)
                        {
                            case Attachments.laserID:
                                addRange = 100;
                                break;
                            case Attachments.lam200ID:
                                addBase *= 1.1;
                                addRange = 130;
                                break;
                            case Attachments.ismVirID:
                                addBase *= 1.2;
                                addRange = 140;
                                break;
                            case Attachments.rifleLamID:
                                addRange = mediumRange;
                                break;
                            case Attachments.rifleLamFlashComboID:
                                addBase *= 1.2;
                                addRange = mediumRange;
                                break;
                            case Attachments.oldAimPointID:
                                addBase *= 1.2;
                                addRange = 400;
                                break;
                            case Attachments.grippodID:
                                break;
                        }

                        // A laser helps only weapons whose effective range is still below its
                        // reach; the grippod and unlisted lasers leave addRange at 0 and never
                        // apply.
                        if (effectiveRange < addRange)
                        {
                            // Range 120 at night with the LAM-200 is below 130, so it becomes 132.
                            effectiveRange *= addBase;
                        }
                    }

                    break;
            }

            return effectiveRange;
        }

        private static double CalcAccuracy(Attack attack, double effectiveRange)
        {
            double accuracy = marksmanship;
            accuracy += attack.Weapon.Accuracy ?? 0.0;
            // One-handed handguns get 5 extra.
            if (attack.Weapon.Hands == 1 && attack.Weapon.WeaponType == WeaponType.Handgun)
            {
                accuracy += 5.0;
            }

            // Integer division, capped at 10: range 300 gives 10 and range 90 gives 9.
            double rangeFactor = Math.Min(attack.FireRound.Range / 10, 10);
            accuracy += rangeFactor;

            int roundsPerClick = 0;
            int ignoredRange = 0;
            switch (attack.AttachmentConfig.ScopeID)
            {
                case Attachments.sniperScopeID:
                    ignoredRange = 700;
                    roundsPerClick = 20;
                    break;
                case Attachments.pso3ID:
                    ignoredRange = 700;
                    roundsPerClick = 17;
                    break;
                case Attachments.battleScopeID:
                    ignoredRange = longRange;
                    roundsPerClick = 15;
                    break;
            }

            // Long scopes lose accuracy past their ignored range. Example: the battle scope at range
            // 450 is not past 450, so it takes no penalty.
            if (ignoredRange > 0 && attack.FireRound.Range > ignoredRange)
            {
                // Every term is an integer, so the division truncates: a sniper scope at distance
                // 1000 gives 20 × 300 / 1000 = 6, and half of that, 3, is taken off.
                double rangePenalty = Math.Min(roundsPerClick * (attack.FireRound.Range - ignoredRange) / 1000, 20);
                accuracy -= rangePenalty / 2;
            }

            switch (attack.FireRound.Mode)
            {
                case FireMode.Single:
                    accuracy += attack.Weapon.SingleToHitBonus ?? 0.0;
                    break;
                case FireMode.Burst:
                    {
                        // A missing ShotsPerBurst counts as one shot, which makes the burst
                        // penalty zero.
                        int shotsPerBurst = attack.Weapon.ShotsPerBurst ?? 1;
                        double burstToHitBonus = attack.Weapon.BurstToHitBonus ?? 0.0;
                        switch (attack.AttachmentConfig.SupportID)
                        {
                            case Attachments.grippodID:
                                burstToHitBonus += 4.0;
                                break;
                            case Attachments.foreGripID1:
                            case Attachments.foreGripID2:
                                burstToHitBonus += 5.0;
                                break;
                        }

                        // With aimingBurstPenalty at 2 this equals (shots - 1) × BurstPenalty.
                        double burstPenalty = 0.5 * (shotsPerBurst - 1) * (attack.Weapon.BurstPenalty ?? 0.0) * aimingBurstPenalty;
                        // The cap at 0 means bonuses only offset the penalty and never raise
                        // accuracy: 3 shots with BurstPenalty 5 and a fore grip give 5 - 10 = -5,
                        // while a bonus larger than the penalty gives 0.
                        double burstModifier = Math.Min(burstToHitBonus - burstPenalty, 0.0);
                        accuracy += burstModifier;
                        break;
                    }
                case FireMode.Auto:
                    {
                        // In auto mode the aim level doubles as the count of extra rounds, so aim
                        // 3 fires 4 rounds and carries three times the AutoPenalty.
                        int shotsPerBurst = attack.FireRound.Aim + 1;
                        double autoToHitBonus = attack.Weapon.AutoToHitBonus ?? 0.0;
                        switch (attack.AttachmentConfig.SupportID)
                        {
                            case Attachments.grippodID:
                                autoToHitBonus += 4.0;
                                break;
                            case Attachments.foreGripID1:
                            case Attachments.foreGripID2:
                                autoToHitBonus += 5.0;
                                break;
                        }

                        double autoPenalty = 0.5 * (shotsPerBurst - 1) * (attack.Weapon.AutoPenalty ?? 0.0) * aimingBurstPenalty;
                        double autoModifier = Math.Min(autoToHitBonus - autoPenalty, 0.0);
                        accuracy += autoModifier;
                        break;
                    }
            }

            // Aim bonus pool shared across all clicks; a more accurate weapon gets a larger pool.
            double aimBonusPool = 52 + ((attack.Weapon.Accuracy ?? 0.0) * 2);

            for (int aim = 0; aim < attack.FireRound.Aim; aim++)
            {
                // Each click takes its share of what is left, but never less than 10, and the pool
                // may go negative. With weapon accuracy 4 the pool is 60, and the clicks add 30,
                // 15, then 10 and 10 once the shares fall below 10.
                double bonus = Math.Max(aimBonusPool * aimProgressions[aim] / 1000.0, 10.0);
                aimBonusPool -= bonus;
                // Adding 0.5 before flooring rounds halves up, so 9.5 adds 10.
                accuracy += Math.Floor(bonus + 0.5);
            }

            // The rifled choke scales everything gathered so far, including aim bonuses, but not
            // the laser, range and base terms added after it.
            if (attack.AttachmentConfig.MuzzleID == Attachments.rifledChokeID)
            {
                accuracy *= 1.2;
            }

            double laserBonus = 0;
            switch (attack.AttachmentConfig.LaserID)
            {
                case Attachments.laserID:
                case Attachments.ismVirID:
                case Attachments.rifleLamID:
                case Attachments.rifleLamFlashComboID:
                case Attachments.lam200ID:
                    laserBonus += 20;
                    break;
                case Attachments.oldAimPointID:
                    laserBonus += 25;
                    break;
            }

            if (laserBonus > 0)
            {
                double? weaponLaserRange = attack.Weapon.BestLaserRange;
                // Within the weapon's laser range the full bonus applies.
                if (effectiveRange <= weaponLaserRange)
                {
                    accuracy += laserBonus;
                }
                else
                {
                    // Darkness stretches the laser's reach. Integer division: in bright or day
                    // light the reach stays the laser range, at night or in a cave it doubles.
                    double maxRange = (weaponLaserRange ?? 0) * ((2 * attack.FireRound.Darkness + 21) / 18);
                    // Past the laser range the bonus falls linearly to zero at the stretched
                    // reach. A laser range of 200 doubled to 400 at night, with effective range
                    // 300, gives 20 × 100 / 200 = 10; Math.Max keeps it at 0 beyond the reach.
                    double partialBonus = laserBonus * (maxRange - effectiveRange);
                    laserBonus = Math.Max(partialBonus / (maxRange - (weaponLaserRange ?? 0)), 0);
                    accuracy += laserBonus;
                }
            }

            double weaponStandardRange = attack.Weapon.Range ?? 0;
            // Only negative values are applied, so this acts as a penalty that grows with the shot
            // distance: weapon range 600 at distance 150 gives (600 - 4500) / 170, about -22.9.
            double subBonus = (weaponStandardRange - (attack.FireRound.Range * 30)) / 170;
            if (subBonus < 0)
            {
                accuracy += subBonus;
            }

            // Close range
            double closeRangeBonus = 3 * ((normalRange - effectiveRange) / 10);
            // Uses the effective range, not the shot distance, and is positive only below 90:
            // effective range 60 adds 9, and 300 takes away 63.
            accuracy += closeRangeBonus;

            // Extreme range
            if (attack.FireRound.Range > attack.Weapon.Range)
            {
                // Halves everything so far when the shot goes beyond the weapon's own range, as at
                // distance 450 with range 400; a null weapon range never triggers this.
                accuracy /= 2;
            }

            // Base accuracy
            accuracy += 40;

            // Never below 1, so the returned value is at least 0.01.
            accuracy = Math.Max(accuracy, 1);

            // Converts to the scale used in CalcBaseScore: 150 becomes 1.5.
            return accuracy / apPerRound;
        }

        private static double CalcDamage(Attack attack)
        {
            double damage = attack.Weapon.Damage;
            // Ammo listed in EnumHelpers.AETAmmoTypes multiplies damage by 1.4 before the flat
            // changes.
            if (EnumHelpers.AETAmmoTypes.Contains((int)attack.Weapon.AmmoType))
            {
                damage *= 1.4;
            }

            switch (attack.AttachmentConfig.ScopeID)
            {
                case Attachments.pso3ID:
                case Attachments.battleScopeID:
                    damage += 1;
                    break;
                case Attachments.sniperScopeID:
                    damage += 2;
                    break;
            }

            if (attack.AttachmentConfig.MuzzleID == Attachments.arSuppressorID)
            {
                damage -= 1;
            }

            // AET and AP ammo types subtract 12 instead of 15: base 30 with ordinary ammo ends at
            // 15 before any burst scaling.
            if (EnumHelpers.AETAmmoTypes.Contains((int)attack.Weapon.AmmoType) || EnumHelpers.APAmmoTypes.Contains((int)attack.Weapon.AmmoType))
            {
                damage -= 12;
            }
            else
            {
                damage -= 15;
            }

            // Burst and auto damage grow with the square root of the rounds fired, so 15 in a
            // 3-round burst becomes about 26, and doubling the rounds gives about 1.41 times the
            // damage.
            switch (attack.FireRound.Mode)
            {
                case FireMode.Burst:
                    damage *= Math.Sqrt(attack.Weapon.ShotsPerBurst ?? 1);
                    break;
                case FireMode.Auto:
                    damage *= Math.Sqrt(attack.FireRound.Aim + 1);
                    break;
            }

            // Negative results are raised to 0: base 10 with ordinary ammo would otherwise be -5.
            if (damage <= 0)
            {
                damage = 0;
            }

            return damage;
        }

        // ReSharper disable once SuggestBaseTypeForParameter
        private static int CalcBullets(Attack attack)
        {
            // Rounds per attack, matching the counts CalcAccuracy and CalcDamage use: 1 for
            // single, ShotsPerBurst or 1 for burst, and aim plus 1 for auto.
            switch (attack.FireRound.Mode)
            {
                case FireMode.Single:
                    return 1;
                case FireMode.Burst:
                    return attack.Weapon.ShotsPerBurst ?? 1;
                case FireMode.Auto:
                    return attack.FireRound.Aim + 1;
                default:
                    throw new ArgumentOutOfRangeException(nameof(attack), $"Uknown fire mode: {attack.FireRound.Mode}");
            }
        }

        private static double CalcSecondaryFactors(WeaponEntity weapon)
        {
            // Magazine 30 adds about 5.5, two hands take away 1 and weight 3.5 takes away 3.5,
            // while reliability and repair are added as they stand.
            return 0
                   + Math.Sqrt(weapon.Magazine ?? 0)
                   // Difficulty for handling
                   + (1 - weapon.Hands)
                   // Portability
                   - (weapon.Weight ?? 0.0)
                   // Reliability
                   + ((weapon.Reliability ?? 0) + (weapon.Repair ?? 0));
        }
    }
}
