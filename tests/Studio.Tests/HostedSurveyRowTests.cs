/*
 * Checks that a hosted survey row given statistics saying open and paused shows "Paused" and an
 * automation name saying it takes no responses.
 */
using BRASATEC.LighthouseStudio.Core.ViewModels;
using Xunit;

namespace Studio.Tests
{
    public class HostedSurveyRowTests
    {
        /// <summary>
        /// A stub for the actions interface whose members all do nothing, so the row can be built
        /// without any service behind it.
        /// </summary>
        private class NoActions : IHostedSurveyActions
        {
            public void Upload(HostedSurveyViewModel survey) { }
            public void Delete(HostedSurveyViewModel survey) { }
            public void Test(HostedSurveyViewModel survey) { }
            public void TogglePaused(HostedSurveyViewModel survey) { }
            public void EditCollaborators(HostedSurveyViewModel survey) { }
            public void EditDetails(HostedSurveyViewModel survey) { }
            public void OpenLink(HostedSurveyViewModel survey, HostedSurveyLink link) { }
        }

        // The server reports the survey open but paused: the row must not say it takes responses.
        [Fact]
        public void AnOpenButPausedSurveyIsNotShownAsAcceptingResponses()
        {
            var row = new HostedSurveyViewModel(new NoActions());

            // The three leading numbers are not asserted. Only the open and paused flags drive the
            // two texts checked below.
            row.ApplyFieldStatistics(3, 1, 0, isOpen: true, isPaused: true);

            Assert.Equal("Paused", row.AcceptingResponsesText);
            Assert.Equal("This survey is not accepting responses", row.AcceptingResponsesAutomationName);
        }
    }
}
