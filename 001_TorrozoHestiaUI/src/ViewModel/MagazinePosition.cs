/*
 * Holds four lists of position values in millimetres: push bar in, load station in, push bar at
 * the chamber and load station out. The lists are ObservableCollections, so a bound view is told
 * of each add or replace. Reset zeroes the entries in place rather than replacing the collections.
 */
using System.Collections.ObjectModel;

namespace Torrozo.Hestia.UI.ViewModel
{
    public class MagazinePosition
    {
        /// <summary>
        /// PushBar in position, unit: mm
        /// </summary>
        public ObservableCollection<double> PushBarInPosition { get; set; }

        /// <summary>
        /// Load station's in position, unit: mm
        /// </summary>
        public ObservableCollection<double> LoadStationInPosition { get; set; }

        /// <summary>
        /// PushBarChamber's position, unit: mm
        /// </summary>
        public ObservableCollection<double> PushBarChamberPosition { get; set; }

        /// <summary>
        /// Load statin's out position, unit: mm
        /// </summary>
        public ObservableCollection<double> LoadStationOutPosition { get; set; }

        public MagazinePosition()
        {
            PushBarInPosition = new ObservableCollection<double>();
            LoadStationInPosition = new ObservableCollection<double>();
            PushBarChamberPosition = new ObservableCollection<double>();
            LoadStationOutPosition = new ObservableCollection<double>();
        }

        /// <summary>
        /// Each list starts with the given number of entries, all 0.0, because a new double array
        /// is zero-filled; for example, (3, 2, 0, 1) gives counts of 3, 2, 0 and 1.
        /// </summary>
        public MagazinePosition(int capacityPushBarIn, int capacityLoadStationIn, int capacityPushBarChamber,int capacityLoadStationOut)
        {
            PushBarInPosition = new ObservableCollection<double>(new double[capacityPushBarIn]);
            LoadStationInPosition = new ObservableCollection<double>(new double[capacityLoadStationIn]);
            PushBarChamberPosition = new ObservableCollection<double>(new double[capacityPushBarChamber]);
            LoadStationOutPosition = new ObservableCollection<double>(new double[capacityLoadStationOut]);
        }

        /// <summary>
        /// Keeps each list's length and writes 0 into every slot, so each write raises a Replace
        /// change; lists from the parameterless constructor are empty and stay empty.
        /// </summary>
        public void Reset()
        {
            for (int i = 0; i < PushBarInPosition.Count; i++)
            {
                PushBarInPosition[i] = 0;
            }

            for (int i = 0; i < LoadStationInPosition.Count; i++)
            {
                LoadStationInPosition[i] = 0;
            }

            for (int i = 0; i < PushBarChamberPosition.Count; i++)
            {
                PushBarChamberPosition[i] = 0;
            }

            for (int i = 0; i < LoadStationOutPosition.Count; i++)
            {
                LoadStationOutPosition[i] = 0;
            }
        }
    }
}
