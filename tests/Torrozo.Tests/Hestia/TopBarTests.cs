/*
 * Checks that events reach handlers attached to the program's event source with type, level and
 * description kept, both the event raised while the program started and one the RT pushes over its
 * service. A second test reads the recipe functional alarm list through the query client and
 * expects the two alarms the RT holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torrozo.Core.RT.Event;
using Torrozo.Hestia.Common;
using Torrozo.Jet.UI;
using Xunit;

namespace Torrozo.Tests.Hestia
{
    [Collection("RT")]
    public class TopBarTests
    {
        private readonly RtFixture _rt;

        public TopBarTests(RtFixture rt)
        {
            _rt = rt;
        }

        [Fact]
        public void EventsOfTheStartAndOfTheRtReachTheBarsHandlerIntact()
        {
            Assert.True(RtFixture.HasEvent("Connected with rt."));
            var received = new List<EventItem>();
            // Events may arrive on a thread other than the test's, so every access to the list
            // takes its lock.
            Action<EventItem> handler = e => { lock (received) received.Add(e); };
            UiApplication.Instance.EV.OnEvent += handler;
            try
            {
                // This runs without waiting, so attaching the handler must already have handed it
                // the earlier startup event.
                Assert.Contains(received, e => e.Description == "Connected with rt.");

                _rt.Server.Service.SendEvent(new EventItem
                {
                    Type = EventType.Physical,
                    Level = EventLevel.Error,
                    EventEnum = EventEnum.RECIPE_FUNCIONAL_STOP.ToString(),
                    Description = "Recipe stopped by a functional alarm",
                    OccuringTime = DateTime.Now,
                });
                // The RT's event arrives asynchronously, so the test polls for it and then
                // requires exactly one, which makes a duplicate delivery fail.
                Assert.True(RtFixture.WaitFor(() => { lock (received) return received.Any(e => e.EventEnum == "RECIPE_FUNCIONAL_STOP"); }));
                EventItem item;
                lock (received) item = received.Single(e => e.EventEnum == "RECIPE_FUNCIONAL_STOP");
                Assert.Equal(EventType.Physical, item.Type);
                Assert.Equal(EventLevel.Error, item.Level);
                Assert.Equal("Recipe stopped by a functional alarm", item.Description);
            }
            finally
            {
                UiApplication.Instance.EV.OnEvent -= handler;
            }
        }

        [Fact]
        public void RecipeAlarmListIsReadBackThroughTheQueryClient()
        {
            // The query key is the System prefix plus the state name, and the as cast yields null
            // for any other type, which makes the Select below throw.
            var list = UiApplication.Instance.WCF.Query.GetData("System." + StateData.RecipeFunctionalAlarmList) as List<EventItem>;

            Assert.Equal(new[] { "Chamber pressure out of range", "RF reflected power too high" }, list.Select(e => e.Description));
        }
    }
}
