namespace Torrozo.Core.Util
{
    /// <summary>
    /// Holds the result of a repeated attempt; IsErrored and IsSucceeded are true only on the
    /// assignment where the result changes to false or to true.
    /// </summary>
    public class Retry
    {
        private bool _result;
        private bool _isErrored;
        private bool _isSucceeded;
        private bool _isFirst = true;

        public bool Result
        {
            get { return _result; }
            set
            {
                _isErrored = !value && (_result || _isFirst);
                _isSucceeded = value && !_result;
                _result = value;
                _isFirst = false;
            }
        }

        public bool IsErrored { get { return _isErrored; } }

        public bool IsSucceeded { get { return _isSucceeded; } }
    }
}
