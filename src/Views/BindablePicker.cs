/*
 * Extends the Picker so its entries come from a bound collection and its selection is exposed as a
 * bindable object. Setting ItemsSource rebuilds the entries from each item's text. If the source
 * raises collection-change events, one handler mirrors its later changes, and _sourceChanged keeps
 * that handler so it can be detached when the source is replaced. SelectedItem and SelectedIndex
 * feed each other: an index change writes the entry text to SelectedItem, and setting SelectedItem
 * looks that text up to set the index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace ALTELIN.Views
{
	public class BindablePicker : Picker
	{
		public static BindableProperty ItemsSourceProperty = BindableProperty.Create<BindablePicker, IEnumerable>(o => o.ItemsSource, null, BindingMode.OneWay, null, OnItemsSourceChanged);
		public static BindableProperty SelectedItemProperty = BindableProperty.Create<BindablePicker, object>(o => o.SelectedItem, null, BindingMode.OneWay, null, OnSelectedItemChanged);

		/// <summary>
		/// The handler attached to the current observable source, detached when the source changes.
		/// </summary>
		NotifyCollectionChangedEventHandler _sourceChanged;

		public IEnumerable ItemsSource
		{
			get { return (IEnumerable)GetValue(ItemsSourceProperty); }
			set { SetValue(ItemsSourceProperty, value); }
		}

		public object SelectedItem
		{
			get { return GetValue(SelectedItemProperty); }
			set { SetValue(SelectedItemProperty, value); }
		}

		public BindablePicker()
		{
			SelectedIndexChanged += OnSelectedIndexChanged;
		}

		static void OnItemsSourceChanged(BindableObject bindable, IEnumerable oldvalue, IEnumerable newvalue)
		{
			var picker = bindable as BindablePicker;
			var oldValueAsNotifyCollectionChanged = oldvalue as INotifyCollectionChanged;
			// Detaching from the old source before attaching to the new one stops a replaced
			// collection from still editing this picker's entries.
			if (null != oldValueAsNotifyCollectionChanged)
			{
				oldValueAsNotifyCollectionChanged.CollectionChanged -= picker._sourceChanged;
			}
			var newValueAsNotifyCollectionChanged = newvalue as INotifyCollectionChanged;

			if (null != newValueAsNotifyCollectionChanged)
			{
				// Changes in the observable source are mirrored by text: Remove drops the first entry
				// with equal text, new items go in at their index, and a reset clears the entries.
				newValueAsNotifyCollectionChanged.CollectionChanged += picker._sourceChanged = (sender, args) =>
				{
					if (args.Action == NotifyCollectionChangedAction.Reset)
					{
						picker.Items.Clear();
					}

					if (null != args.OldItems)
					{
						foreach (var item in args.OldItems)
						{
							picker.Items.Remove((item ?? "").ToString());
						}
					}

					if (null != args.NewItems)
					{
						int index = args.NewStartingIndex;
						foreach (var item in args.NewItems)
						{
							// A negative NewStartingIndex means no position was given, so each
							// item is appended; otherwise items go in at consecutive indexes, e.g.
							// two new items at index 3 land at 3 and 4.
							picker.Items.Insert(index < 0 ? picker.Items.Count : index++, (item ?? "").ToString());
						}
					}
				};
			}

			// Entries are rebuilt from scratch on every source change, and a null source leaves
			// the picker empty.
			picker.Items.Clear();
			if (null == newvalue)
			{
				return;
			}

			foreach (var item in newvalue)
			{
				picker.Items.Add((item ?? "").ToString());
			}
		}

		void OnSelectedIndexChanged(object sender, EventArgs eventArgs)
		{
			if (this.SelectedIndex < 0 || this.SelectedIndex > this.Items.Count - 1)
			{
				this.SelectedItem = null;
				return;
			}

			// SelectedItem receives the entry text, not the source object, so bindings see a
			// string even when the source held other objects.
			this.SelectedItem = this.Items[this.SelectedIndex];
		}

		static void OnSelectedItemChanged(BindableObject bindable, object oldvalue, object newvalue)
		{
			var picker = bindable as BindablePicker;
			if (null != newvalue)
			{
				// Matching is by text, so the first entry whose text equals newvalue.ToString() is
				// chosen, and with no match IndexOf yields -1, which clears the selection. A null
				// value leaves the current index unchanged.
				picker.SelectedIndex = picker.Items.IndexOf(newvalue.ToString());
			}
		}
	}
}
