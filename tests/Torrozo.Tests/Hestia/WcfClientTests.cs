/*
 * Exercises the WCF client singleton against the shared RT: an operation invoked through the
 * program reaches the RT with its arguments and comes back as an event, and polling answers known
 * keys. The second test stops the RT to see polling return null and operations refused locally. It
 * then restarts the RT, registers again and replaces the clients so later tests in the collection
 * find a working connection.
 */
using System.Collections.Generic;
using System.Linq;
using Torrozo.Hestia.UI.Wcf;
using Torrozo.Jet.UI;
using Xunit;

namespace Torrozo.Tests.Hestia
{
    [Collection("RT")]
    public class WcfClientTests
    {
        private readonly RtFixture _rt;

        public WcfClientTests(RtFixture rt)
        {
            _rt = rt;
        }

        [Fact]
        public void StartRegistersAndOperationsReachTheRtAndComeBackAsEvents()
        {
            Assert.True(RtFixture.HasEvent("Connected with rt."));
            Assert.True(WcfClient.Instance.IsConnectedWithRT);

            // The bool array stays one argument in what the RT records, but in the event text it
            // is spread out as True,False.
            UiApplication.Instance.WCF.InvokeService_DoOperation("PUMP", "ChamberPump", 2.5, new[] { true, false });

            var received = _rt.Server.State.Operations.Last();
            Assert.Equal("PUMP", received.Item1);
            Assert.Equal(new object[] { "ChamberPump", 2.5, new[] { true, false } }, received.Item2);
            Assert.True(RtFixture.HasEvent("RT received PUMP(ChamberPump,2.5,True,False)"));
        }

        [Fact]
        public void PollDataAnswersFromTheRtAndNullOnceItIsGone()
        {
            var values = UiApplication.Instance.WCF.Query.PollData(new List<string> { "System.PmStatus", "System.NoSuchKey" });
            // The unknown key is left out of the answer rather than mapped to null.
            Assert.Equal(new Dictionary<string, object> { { "System.PmStatus", 1 } }, values);

            // Everything up to the finally runs with no server, so the restart must happen even if
            // an assertion fails.
            _rt.Server.Stop();
            try
            {
                Assert.Null(UiApplication.Instance.WCF.Query.PollData(new List<string> { "System.PmStatus" }));
                WcfClient.Instance.Register();
                Assert.False(WcfClient.Instance.IsConnectedWithRT);
                Assert.True(RtFixture.HasEvent("connecting rt"));

                int count = _rt.Server.State.Operations.Count;
                // While disconnected, the client refuses the call: it logs an event and the RT's
                // operation count taken just before stays the same.
                WcfClient.Instance.InvokeService_DoOperation("VENT", 1, "A");
                Assert.True(RtFixture.HasEvent("未连接控制系统，无法操作VENT(1,A,)"));
                Assert.Equal(count, _rt.Server.State.Operations.Count);
            }
            finally
            {
                // Start builds a new server object, so _rt.Server refers to it for the tests that
                // follow.
                _rt.Start();
                WcfClient.Instance.Register();
            }
            Assert.True(WcfClient.Instance.IsConnectedWithRT);

            // The invoke and query channels still point at the stopped RT, and each would lose its
            // next call; fresh clients for the tests that follow.
            WcfClient.Instance.Terminate();
            WcfClient.Instance.Initialize();
        }
    }
}
