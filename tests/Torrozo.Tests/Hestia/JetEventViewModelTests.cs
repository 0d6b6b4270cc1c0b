/*
 * Checks that an event raised on the program's event log reaches the event view model while its
 * timer runs, by waiting for an entry with the same description.
 */
using System.Linq;
using Hestia.UI.ViewModel;
using Torrozo.Jet.UI;
using Xunit;

namespace Torrozo.Tests.Hestia
{
    [Collection("RT")]
    public class JetEventViewModelTests
    {
        [Fact]
        public void HoldsTheEventsRaisedOnTheProgramsEventLog()
        {
            var vm = new JetEventViewModel();
            vm.EnableTimer(true);
            UiApplication.Instance.EV.Event("event log view test");

            Assert.True(RtFixture.WaitFor(() => vm.Events.Any(e => e.Description == "event log view test")));
            vm.EnableTimer(false);
        }
    }
}
