using Torrozo.Core.Util;

namespace Torrozo.Core.Observer
{
    /// <summary>
    /// The program-wide observer. It keeps whether changes are raised to the host on their own,
    /// which is so while MES mode is on.
    /// </summary>
    public class GlobalObserver : Singleton<GlobalObserver>
    {
        public bool IsAutoRaise { get; private set; }

        public void IsAutoRaiseChanged(bool isAutoRaise)
        {
            IsAutoRaise = isAutoRaise;
        }
    }
}
