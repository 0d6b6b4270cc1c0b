using System.ComponentModel;

namespace Torrozo.Core.RT.SCCore
{
    /// <summary>
    /// The transfer module settings. They tell bindings of a change, since the view models mark
    /// the config they hold as ignored by their own change notice.
    /// </summary>
    public class TmValue : INotifyPropertyChanged
    {
        private double _speed;

        public event PropertyChangedEventHandler PropertyChanged;

        public double Speed
        {
            get { return _speed; }
            set
            {
                _speed = value;
                var handler = PropertyChanged;
                if (handler != null)
                    handler(this, new PropertyChangedEventArgs("Speed"));
            }
        }
    }
}
