// Stand-in for the tool's runtime controller (RT): one service object behind all its endpoints.
using System.ServiceModel;

namespace RtController
{
    /// <summary>
    /// The services of the RT over one state: each contract is in a part of its own.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public partial class RtService
    {
        private readonly RtState _state;
        private readonly RtOperations _operations;

        public RtService(RtState state)
        {
            _state = state;
            _operations = new RtOperations(state, this);
        }
    }
}
