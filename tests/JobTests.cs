using org.daldevel.games.JAguns.calc;
using org.daldevel.games.JAguns.data;
using org.daldevel.games.JAguns.export;
using Xunit;

namespace org.daldevel.games.JAguns.Tests
{
    /// <summary>
    /// Tests that change the working directory share this collection, so they never run in parallel.
    /// </summary>
    [CollectionDefinition("WorkingDirectory", DisableParallelization = true)]
    public class WorkingDirectoryCollection
    {
    }

    /// <summary>
    /// The start and export jobs, on the shipped files, joined as MainWindow joins them.
    /// </summary>
    [Collection("WorkingDirectory")]
    public class JobTests
    {
        private static List<WeaponEntity> LoadAsMainWindow()
        {
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            var weapons = new List<WeaponEntity>();
            foreach (WeaponEntity w in XMLDAL.ReadAll())
            {
                w.Score = RLScore.CalcScore(w);
                int index = 0;
                for (; index < weapons.Count; index++)
                {
                    if (w.CompareTo(weapons[index]) < 0)
                        break;
                }
                weapons.Insert(index, w);
            }
            return weapons;
        }

        [Fact]
        public void StartReadsScoresAndOrdersTheWeapons()
        {
            var weapons = LoadAsMainWindow();

            // Alt type first, then ascending score: the Beretta scores below the Glock read before it.
            Assert.Equal(new[] { 2, 1, 10, 20, 30, 40, 60 }, weapons.Select(w => w.ID));
            Assert.True(weapons[0].Score < weapons[1].Score);
            Assert.All(weapons, w => Assert.NotEqual(0.0, w.Score));

            var glock = weapons.Single(w => w.ID == 1);
            Assert.Equal(24, glock.Damage);
            Assert.Equal(0.9, glock.Weight);
            Assert.Equal(1, glock.Hands);
            Assert.Equal(WeaponAltType.LightPistol, glock.WeaponAltType);
            // A heavier weapon scores lower.
            double glockScore = glock.Score;
            glock.Weight += 1;
            Assert.True(RLScore.CalcScore(glock) < glockScore);
            // Item 207 in Items.xml is no weapon: its noise reduction reaches nobody.
            Assert.All(weapons, w => Assert.Null(w.NoiseReduction));

            var mp5 = weapons.Single(w => w.ID == 10);
            Assert.Equal(2, mp5.Hands);
            Assert.Equal(3, mp5.ShotsPerBurst);
            Assert.Equal(30, mp5.APBurst);
            // Ordered by type, file order within a type; the ignored 594 is dropped.
            Assert.Equal(new[] { 1008, 1011, 1006, 1003, 207 }, mp5.Attachments.Select(a => a.ItemID));

            Assert.Equal(WeaponAltType.AssaultCarbine, weapons.Single(w => w.ID == 20).WeaponAltType);
            // weapons_rl.xml turns the M24 from a rifle into a sniper rifle; its alt type follows.
            Assert.Equal(WeaponAltType.SniperRifle, weapons.Single(w => w.ID == 30).WeaponAltType);

            var launcher = weapons.Single(w => w.ID == 60);
            Assert.True(launcher.IsGrenadeLauncher);
            Assert.Equal(WeaponType.GrenadeLauncher, launcher.WeaponType);
            Assert.Equal(WeaponAltType.GrenadeLauncher, launcher.WeaponAltType);
        }

        [Fact]
        public void ExportWritesOneRowPerWeaponInListOrder()
        {
            var weapons = LoadAsMainWindow();
            File.Delete("weapons.html");

            Exporter.Export(weapons);

            string html = File.ReadAllText("weapons.html");
            Assert.Contains(@"<td colspan=""8"" style=""text-align: center;"">Attachments</td>", html);
            var rows = html.Split(@"<tr style=""background-color").Skip(1).ToList();
            Assert.Equal(weapons.Count, rows.Count);
            for (int i = 0; i < weapons.Count; i++)
                Assert.Contains($"<td>{weapons[i].Name}</td>", rows[i]);

            var m4 = rows[weapons.FindIndex(w => w.ID == 20)];
            Assert.Contains(">AR</td>", m4);
            Assert.Contains(">reflex</td>", m4);
            Assert.Contains(">ACOG</td>", m4);
            Assert.Contains(">grippod</td>", m4);
            Assert.Contains(">$ 2300</td>", m4);
            Assert.Contains(">2#</td>", m4);
            Assert.Contains(">1#</td>", rows[0]);
        }
    }
}
