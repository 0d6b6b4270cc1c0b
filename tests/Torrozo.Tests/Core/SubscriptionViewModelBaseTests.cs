/*
 * Checks that polling sets every property bound to one key: the nested view model puts two
 * properties on the same key, its poll answers 7 for each key asked, and the test waits until both
 * read 7.
 */
using System.Linq;
using Torrozo.Core.UI.MVVM;
using Torrozo.Hestia.Common;
using Xunit;

namespace Torrozo.Tests.Core
{
    public class SubscriptionViewModelBaseTests
    {
        /// <summary>
        /// Two properties on one key, as SystemJobViewModel's PMStatus and PmStateValue.
        /// </summary>
        private class TwoOnOneKey : SubscriptionViewModelBase
        {
            public TwoOnOneKey() : base("TwoOnOneKey")
            {
                // Every key asked gets 7, so a property still at its default 0 shows the value
                // never reached it.
                PollDataFunction = keys => keys.ToDictionary(k => k, k => (object)7);
            }

            [Subscription(StateData.PmStatus, "Chamber")]
            public int PMStatus { get; set; }

            [Subscription(StateData.PmStatus, "Chamber")]
            public int PmStateValue { get; set; }
        }

        [Fact]
        public void AKeyThatTwoPropertiesSubscribeToSetsBoth()
        {
            var vm = new TwoOnOneKey();
            vm.EnableTimer(true);

            Assert.True(RtFixture.WaitFor(() => vm.PMStatus == 7 && vm.PmStateValue == 7));
            vm.EnableTimer(false);
        }
    }
}
