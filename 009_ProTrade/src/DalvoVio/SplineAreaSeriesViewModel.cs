/*
 * Each property's setter stores the new collection and then raises a change notice under that
 * property's name.
 */
using System.Collections.ObjectModel;

namespace DalvoVio
{
    public class SplineAreaSeriesViewModel : BaseViewModel
    {
        ObservableCollection<SplineAreaSeriesModel> areaData;
        ObservableCollection<SplineAreaSeriesModel> areaData1;

        public ObservableCollection<SplineAreaSeriesModel> AreaData
        {
            get
            {
                return areaData;
            }

            set
            {
                areaData = value;
                // This fires on every assignment, even of the same instance; adding or removing
                // points only raises the collection's own events.
                OnPropertyChanged("AreaData");
            }
        }


		public ObservableCollection<SplineAreaSeriesModel> AreaData1
		{
			get
			{
				return areaData1;
			}

			set
			{
				areaData1 = value;
				OnPropertyChanged("AreaData1");
			}
		}

		/// <summary>
		/// Both collections stay null until assigned.
		/// </summary>
		public SplineAreaSeriesViewModel() { }
    }
}
