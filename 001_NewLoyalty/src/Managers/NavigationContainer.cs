using System.Collections.Generic;
using System.Linq;
using NewLoyalty.Managers.Navigation;



namespace NewLoyalty.Managers
{
	/// <summary>
	/// NavigationContainer.
	/// </summary>
	public class NavigationContainer
	{
		/// <summary>
		/// The _ navigation models.
		/// </summary>
		private LinkedList<NavigationModel> _NavigationModels = new LinkedList<NavigationModel>();

		#region Internal Methods

		/// <summary>
		/// Adds the navigation model.
		/// </summary>
		/// <param name="nModel">The n model.</param>
		public void AddNavigationModel(NavigationModel nModel)
		{
			// The list may have been set to null elsewhere, so it is recreated on demand rather
			// than assumed.
			if (_NavigationModels == null)
			{
				_NavigationModels = new LinkedList<NavigationModel>();
			}
			_NavigationModels.AddLast(nModel);
		}

		/// <summary>
		/// Determines whether this instance is empty.
		/// </summary>
		/// <returns><c>true</c> if this instance is empty; otherwise, <c>false</c>.</returns>
		public bool IsEmpty()
		{
			return _NavigationModels == null || _NavigationModels.Count == 0;
		}

		/// <summary>
		/// Gets from index.
		/// </summary>
		/// <returns>The from index.</returns>
		/// <param name="index">Index.</param>
		public NavigationModel GetFromIndex(int index)
		{
			// Out-of-range or negative indexes return null instead of throwing. ElementAt walks
			// the linked list, so the cost grows with the index.
			if (index >= 0 && _NavigationModels != null && _NavigationModels.Count > index)
			{
				return _NavigationModels.ElementAt(index);
			}
			return null;
		}

		/// <summary>
		/// Gets the models.
		/// </summary>
		/// <returns>The models.</returns>
		public LinkedList<NavigationModel> GetModels()
		{
			// Returns the live list, not a copy; changes by the caller alter the queue.
			if (_NavigationModels == null)
			{
				_NavigationModels = new LinkedList<NavigationModel>();
			}
			return _NavigationModels;
		}

		/// <summary>
		/// Adds the arguments fron index.
		/// </summary>
		/// <param name="index">Index.</param>
		/// <param name="args">Arguments.</param>
		public void AddArgsFronIndex(int index, string[] args)
		{
			// Indexes outside the queue are ignored silently.
			if (index >= 0 && _NavigationModels != null && _NavigationModels.Count > index)
			{
				_NavigationModels.ElementAt(index).Args = args;
			}
		}

		/// <summary>
		/// Gets the next navigation.
		/// </summary>
		/// <returns>The next navigation.</returns>
		public NavigationModel GetNextNavigation()
		{
			// Removes and returns the oldest model; returns null when the queue is empty.
			if (_NavigationModels != null && _NavigationModels.Count > 0)
			{
				var model = _NavigationModels.First.Value;
				_NavigationModels.RemoveFirst();
				return model;
			}
			return null;
		}

		/// <summary>
		/// Cleans the N avigation list.
		/// </summary>
		public void CleanNAvigationList()
		{
			if (_NavigationModels != null && _NavigationModels.Count > 0)
			{
				_NavigationModels.Clear();
			}
		}

		#endregion
	}
}
