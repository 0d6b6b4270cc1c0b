using System.Collections.Generic;
using Torrozo.Core.UI.MVVM;
using Torrozo.Hestia.Common;
using Torrozo.Jet.UI;
using Xunit;

namespace Torrozo.Tests.Hestia
{
    /// <summary>
    /// SystemJobViewModel uses WPF types and can't load here: its job commands and its poll are
    /// followed through the same calls it makes.
    /// </summary>
    [Collection("RT")]
    public class SystemJobTests
    {
        [Fact]
        public void AJobCommandChangesTheJobStateThatTheNextPollBringsBack()
        {
            string key = new SubscriptionAttribute(StateData.JobState, "System").Key;

            UiApplication.Instance.WCF.InvokeService_DoOperation(RtOperation.JobStart.ToString());
            Assert.Equal((int)ATMJobState.Running, UiApplication.Instance.WCF.Query.PollData(new List<string> { key })[key]);

            UiApplication.Instance.WCF.InvokeService_DoOperation(RtOperation.JobAbort.ToString());
            Assert.Equal((int)ATMJobState.Idle, UiApplication.Instance.WCF.Query.PollData(new List<string> { key })[key]);
        }
    }
}
