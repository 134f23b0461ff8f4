/*
 * Loads the satellite symposia once from UCC.INSTANCE into SearchSatellite, and Search then
 * rebuilds Obsv from that cached list for each query. Matching entries are wrapped in
 * Rel_Sat_ExhVM, ordered by start time and grouped by their sort date. Row colours alternate
 * across the whole result, not per group. IsBusy is true during the load.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using ALTELIN.DataBase;
using ALTELIN.Models;
using ALTELIN.Util;

namespace ALTELIN.ViewModels
{
	/// <summary>
	/// The satellite symposia with their sponsor, grouped by day.
	/// </summary>
	public class SatellitesVM : INotifyPropertyChanged
	{
		public List<Rel_Sat_Exh> SearchSatellite = new List<Rel_Sat_Exh>();

		public ObservableCollection<Grouping<string, Rel_Sat_ExhVM>> Obsv { get; set; }

		public SatellitesVM()
		{
			Obsv = new ObservableCollection<Grouping<string, Rel_Sat_ExhVM>>();
			PopulateSatellite();
		}

		#region INotifyPropertyChanged
		public event PropertyChangedEventHandler PropertyChanged;

		public void NotifyPropertyChanged(string nomPropriete)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(nomPropriete));
			}
		}
		#endregion

		private bool _isBusy;
		public bool IsBusy
		{
			get { return _isBusy; }
			set
			{
				if (_isBusy == value)
					return;
				_isBusy = value;
				NotifyPropertyChanged("IsBusy");
			}
		}

		async void PopulateSatellite()
		{
			try
			{
				IsBusy = true;
				SearchSatellite.Clear();
				// Search reads only the cached list, so a call made while this await is pending
				// finds it empty and shows nothing.
				SearchSatellite.AddRange(await UCC.INSTANCE.GetSatellites());
				Search(string.Empty);
			}
			catch (Exception)
			{
			}
			finally
			{
				IsBusy = false;
			}
		}

		/// <summary>
		/// Keeps the symposia whose name starts with p; an empty or whitespace p keeps all.
		/// </summary>
		public void Search(string p)
		{
			try
			{
				Obsv.Clear();
				// The prefix test lowers both sides, so it ignores case, and a null p keeps
				// everything too. Ordering comes before grouping, so groups follow their earliest
				// SatFromTime and entries stay in time order inside each group.
				var sorted = from rel in SearchSatellite
							 where string.IsNullOrWhiteSpace(p) || rel.Satellite.Mee_name.ToLower().StartsWith(p.ToLower())
							 let vm = new Rel_Sat_ExhVM(rel)
							 orderby vm.SatFromTime
							 group vm by vm.Mee_DateFromSort into satelliteGroup
							 select new Grouping<string, Rel_Sat_ExhVM>(satelliteGroup.Key, satelliteGroup);
				var b = true;

				foreach (var value in sorted)
				{
					foreach (var satellite in value.List)
					{
						satellite.ColorCell = b ? StyleApp.COLOR_PAIR : StyleApp.COLOR_IMPAIR;
						b = !b;
					}
					Obsv.Add(value);
				}
			}
			catch (Exception)
			{
			}
		}
	}
}
