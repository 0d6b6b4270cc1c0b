// Stand-in for the tool's runtime controller (RT): what it does for each operation.
namespace RtController
{
    /// <summary>
    /// One method for each operation that changes the stand-in's state, named as the operation;
    /// it gets the operation's arguments. Each screen's operations are in a part of their own.
    /// </summary>
    public partial class RtOperations
    {
        private readonly RtState _state;
        private readonly RtService _events;

        public RtOperations(RtState state, RtService events)
        {
            _state = state;
            _events = events;
        }
    }
}
