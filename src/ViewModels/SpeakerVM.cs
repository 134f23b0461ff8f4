/*
 * Loads speakers from UCC.INSTANCE, for all presentations when psp_id is null or for one
 * presentation otherwise, and keeps them in SearchSpeaker. Search rebuilds Obsv from that list,
 * sorted by last then first name and grouped under the upper-cased first letter of the last name.
 * Row colours alternate across groups. Both public constructors go through the private nullable
 * one, which starts the asynchronous load.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using ALTELIN.Util;
using ALTELIN.DataBase;
using ALTELIN.Models;

namespace ALTELIN.ViewModels
{
	/// <summary>
	/// The faculty: every speaker once, or the speakers of one presentation, grouped by the
	/// initial of the last name.
	/// </summary>
	public class SpeakerVM : INotifyPropertyChanged
	{
		public List<Program> SearchSpeaker = new List<Program>();

		#region NotifyPropertyChanged
		public event PropertyChangedEventHandler PropertyChanged;
		public void NotifyPropertyChanged(string nomPropriete)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(nomPropriete));
		}
		#endregion

		private bool _isBusy;
		public bool IsBusy
		{
			get { return this._isBusy; }
			set
			{
				if (this._isBusy == value)
					return;

				this._isBusy = value;
				NotifyPropertyChanged("IsBusy");
			}
		}

		public ObservableCollection<Grouping<string, ProgramVM>> Obsv { get; set; }

		public SpeakerVM() : this(null)
		{
		}

		public SpeakerVM(double psp_id) : this((double?)psp_id)
		{
		}

		private SpeakerVM(double? psp_id)
		{
			Obsv = new ObservableCollection<Grouping<string, ProgramVM>>();
			PopulateSpeaker(psp_id);
		}

		private async void PopulateSpeaker(double? psp_id)
		{
			try
			{
				IsBusy = true;
				SearchSpeaker.Clear();
				SearchSpeaker.AddRange(await UCC.INSTANCE.GetSpeakers(psp_id));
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

		#region SEARCH
		/// <summary>
		/// Keeps the speakers whose last name starts with p; an empty or whitespace p keeps all.
		/// </summary>
		public void Search(string p)
		{
			try
			{
				Obsv.Clear();
				// The group key takes Substring(0, 1), so a speaker with an empty or null last
				// name throws, and the catch leaves Obsv with only the groups added before.
				// Because the key is upper-cased, Dupont and durand both land under D.
				var sorted = from speaker in SearchSpeaker
							 where string.IsNullOrWhiteSpace(p) || speaker.SpeakLN.ToLower().StartsWith(p.ToLower())
							 orderby speaker.SpeakLN, speaker.SpeakFN
							 group new ProgramVM(speaker) by speaker.SpeakLN.Substring(0, 1).ToUpper() into speakerGroup
							 select new Grouping<string, ProgramVM>(speakerGroup.Key, speakerGroup);
				var b = true;

				foreach (var value in sorted)
				{
					foreach (var speaker in value.List)
					{
						speaker.ColorCell = b ? StyleApp.COLOR_PAIR : StyleApp.COLOR_IMPAIR;
						b = !b;
					}
					Obsv.Add(value);
				}
			}
			catch (Exception)
			{
			}
		}
		#endregion
	}
}
