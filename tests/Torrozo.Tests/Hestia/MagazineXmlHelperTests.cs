/*
 * Round-trips a magazine config through MagazineXmlHelper. It reads the current id, the types and
 * an item from a fixed XML string. It then changes the current id, a name and an item, and a
 * duplicate id is rejected. A second helper made from the written content sees the changes.
 */
using System.Linq;
using Torrozo.Hestia.UI.ViewModel;
using Xunit;

namespace Torrozo.Tests.Hestia
{
    public class MagazineXmlHelperTests
    {
        private const string Config = "<MagazineConfig CurrentMagazineId=\"a\">"
            + "<MagazineType Id=\"a\" Name=\"Magazine 25\" Slot=\"25\"><Item Id=\"Pitch\" Value=\"6.35\" /></MagazineType>"
            + "<MagazineType Id=\"b\" Name=\"Magazine 13\" Slot=\"13\" />"
            + "</MagazineConfig>";

        [Fact]
        public void ReadsChangesAndWritesTheMagazineConfig()
        {
            var helper = new MagazineXmlHelper();
            helper.Init(Config);
            Assert.Equal("a", helper.GetCurrentMagazineId());
            Assert.Equal(new[] { "Magazine 25:25", "Magazine 13:13" }, helper.GetAllMagazineType().Select(t => t.Name + ":" + t.Slot));
            Assert.Equal("6.35", helper.GetRecipeByName("Magazine 25").Items["Pitch"]);

            string message;
            helper.SetCurrentMagazineId("b");
            Assert.True(helper.Update("b", "Magazine 13 thin", out message));
            Assert.True(helper.UpdateProductInfo("b", "Pitch", "10", out message));
            // Id "a" is already in the config, so Add fails and says so in its message.
            Assert.False(helper.Add("a", "Other", "", 1, out message));
            Assert.Equal("Magazine type a exists already.", message);

            var written = new MagazineXmlHelper();
            written.Init(helper.GetContent());
            Assert.Equal("b", written.GetCurrentMagazineId());
            var recipe = written.GetRecipe("b");
            Assert.Equal("Magazine 13 thin", recipe.DisplayName);
            Assert.Equal("10", recipe.Items["Pitch"]);
            // Still two types, since the failed Add wrote nothing.
            Assert.Equal(2, written.GetAllMagazineType().Count);
        }
    }
}
