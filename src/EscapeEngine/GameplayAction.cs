/*
 * Base asset for a gameplay step. Subclasses override Invoke to act, and the base versions do
 * nothing and report success.
 */
using UnityEngine;

using Utilities.GOID;

namespace EscapeEngine
{
	public class GameplayAction : ScriptableObject
	{
		#region Raw Data
		[SerializeField, HideInInspector]
		private GOID _goid;

		#endregion

		#region Public Properties
		/// <summary>
		/// Creates the identifier lazily when none is stored or its name is empty; after that, the
		/// stored one is returned.
		/// </summary>
		public GOID ID
		{
			get
			{
				if (_goid == null || string.IsNullOrEmpty(_goid.Name))
				{
					_goid = new GOID(this);
				}

				return _goid;
			}
		}

		#endregion

		#region Public Methods
		public virtual bool Invoke()
		{
			return true;
		}
		public virtual bool Invoke(object[] data)
		{
			return true;
		}

		#endregion
	}
}
