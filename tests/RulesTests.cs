/*
 * Checks three rules on their own: looking up an attachment by item ID, choosing the preferred
 * attachment a weapon carries for a type, and the argument checks in the FireRound constructor.
 */
using org.daldevel.games.JAguns.calc;
using org.daldevel.games.JAguns.data;
using Xunit;

namespace org.daldevel.games.JAguns.Tests
{
    public class RulesTests
    {
        [Fact]
        public void GetAttachmentSkipsIgnoredAndRejectsUnknownIDs()
        {
            // Item 594 is known but ignored, so it yields null; an unknown ID such as 12345 throws
            // instead.
            Assert.Null(Attachments.GetAttachment(594));
            Assert.Throws<ArgumentException>(() => Attachments.GetAttachment(12345));
        }

        [Fact]
        public void GetBestAttachmentIDPicksTheMostPreferredCarriedOne()
        {
            var weapon = new WeaponEntity { Attachments = { Attachments.GetAttachment(1012), Attachments.GetAttachment(1003) } };

            Assert.Equal(Attachments.arSuppressorID, weapon.GetBestAttachmentID(AttachmentType.Suppressor));
            // -1 means the weapon carries no attachment of that type.
            Assert.Equal(-1, weapon.GetBestAttachmentID(AttachmentType.Scope));
            Assert.Throws<ArgumentOutOfRangeException>(() => weapon.GetBestAttachmentID(AttachmentType.Stock));
        }

        [Fact]
        public void FireRoundRejectsNegativeRangeAndAim()
        {
            // ParamName is checked so that each rejected value is reported under its own argument
            // name.
            Assert.Equal("range", Assert.Throws<ArgumentException>(() => new FireRound(Light.Day, -1, FireMode.Single, 0, 0)).ParamName);
            Assert.Equal("aim", Assert.Throws<ArgumentException>(() => new FireRound(Light.Day, 0, FireMode.Single, -1, 0)).ParamName);
        }
    }
}
