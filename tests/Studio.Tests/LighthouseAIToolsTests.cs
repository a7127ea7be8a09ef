/*
 * Checks that the AI tool call delete_exercise leaves a name in place when the name is registered
 * as an exercise but the call asks for type CBC. The CBC manager is empty, so the reply must not
 * contain "Deleted" and the name manager must still hold the name.
 */
using BRASATEC.Desktop.Data.Lighthouse.AI;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.LighthouseStudio.Core.Classes.AI;
using BRASATEC.ZaldeVia.Classes;
using Xunit;

namespace Studio.Tests
{
    public class LighthouseAIToolsTests
    {
        [Fact]
        public void DeletingAnExerciseOfAnotherTypeKeepsItsName()
        {
            var study = new Study { NameManager = new NameManager(), CbcManager = new CbcManager() };
            study.NameManager.TryAdd("Exercise1", NameType.Exercise, out _, false);

            var reply = new LighthouseAITools(study).ExecuteTool(new AIToolCall("1", "delete_exercise", "{\"name\":\"Exercise1\",\"exerciseType\":\"CBC\"}"));

            Assert.DoesNotContain("Deleted", reply);
            Assert.True(study.NameManager.Contains("Exercise1", NameType.Exercise));
        }
    }
}
