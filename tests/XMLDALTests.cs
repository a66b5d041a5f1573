/*
 * Writes the four XML files ReadAll needs into a fresh temporary folder and checks the error
 * raised on bad data. Only one value in each case is bad, so only that error can surface.
 */
using org.daldevel.games.JAguns.data;
using Xunit;

namespace org.daldevel.games.JAguns.Tests
{
    /// <summary>
    /// Setting the current directory affects the whole process, which is why this class shares a
    /// collection with JobTests.
    /// </summary>
    [Collection("WorkingDirectory")]
    public class XMLDALTests
    {
        [Theory]
        [InlineData(9, 1, "Unknown weapon type 9")]
        [InlineData(1, 99, "Weapon with id 99 is not known")]
        public void ReadAllThrowsOnUnknownData(int weaponType, int rlWeaponID, string message)
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            Directory.CreateDirectory(Path.Combine(folder, "files"));
            File.WriteAllText(Path.Combine(folder, "files/Weapons.xml"),
                $"<WEAPONLIST><WEAPON><uiIndex>1</uiIndex><ubWeaponType>{weaponType}</ubWeaponType></WEAPON></WEAPONLIST>");
            File.WriteAllText(Path.Combine(folder, "files/Items.xml"), "<ITEMLIST/>");
            File.WriteAllText(Path.Combine(folder, "files/Attachments.xml"), "<ATTACHMENTLIST/>");
            File.WriteAllText(Path.Combine(folder, "files/weapons_rl.xml"), $"<weapons><weapon id=\"{rlWeaponID}\"/></weapons>");
            // ReadAll finds its files under "files/" relative to the current directory.
            Directory.SetCurrentDirectory(folder);

            // Assert.Throws wants exactly Exception here, not a derived type.
            var e = Assert.Throws<Exception>(() => XMLDAL.ReadAll());

            Assert.Equal(message, e.Message);
        }
    }
}
