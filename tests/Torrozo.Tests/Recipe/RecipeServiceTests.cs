using Torrozo.Hestia.Common;
using Torrozo.Jet.UI;
using Xunit;

namespace Torrozo.Tests.Recipe
{
    [Collection("RT")]
    public class RecipeServiceTests
    {
        public RecipeServiceTests(RtFixture rt)
        {
        }

        [Fact]
        public void RecipesAndFoldersAreCreatedSavedCopiedRenamedAndDeletedOnTheRt()
        {
            var recipe = UiApplication.Instance.WCF.Recipe;
            var pm = ModuleName.PM;

            // At the root the editor's menus send names with a doubled leading separator.
            Assert.True(recipe.CreateFolder(pm, @"\\Tests"));
            Assert.True(recipe.SaveAsRecipe(pm, @"Tests\A", recipe.GetRecipeTemplate(pm)));
            Assert.False(recipe.SaveAsRecipe(pm, @"Tests\A", "<TableRecipeData />"));
            Assert.True(recipe.SaveRecipe(pm, @"Tests\A", "<TableRecipeData><Step StepNo=\"1\" /></TableRecipeData>"));
            Assert.Equal("<TableRecipeData><Step StepNo=\"1\" /></TableRecipeData>", recipe.LoadRecipe(pm, @"\\Tests\A"));
            Assert.True(recipe.SaveAsRecipe(pm, @"Tests\B", recipe.LoadRecipe(pm, @"Tests\A")));
            Assert.True(recipe.RenameRecipe(pm, @"Tests\B", @"Tests\C"));
            Assert.False(recipe.RenameRecipe(pm, @"Tests\C", @"Tests\A"));
            Assert.True(recipe.RenameFolder(pm, "Tests", @"\Tests2"));
            Assert.Equal(@"<Folder Name=""""><Folder Name=""Tests2""><File Name=""Tests2\A"" /><File Name=""Tests2\C"" /></Folder><File Name=""Standard"" /></Folder>",
                recipe.GetXmlRecipeList(pm, false));

            Assert.True(recipe.DeleteRecipe(pm, @"Tests2\C"));
            Assert.False(recipe.DeleteRecipe(pm, @"Tests2\C"));
            Assert.True(recipe.DeleteFolder(pm, "Tests2"));
            Assert.Equal(@"<Folder Name=""""><File Name=""Standard"" /></Folder>", recipe.GetXmlRecipeList(pm, false));
        }
    }
}
