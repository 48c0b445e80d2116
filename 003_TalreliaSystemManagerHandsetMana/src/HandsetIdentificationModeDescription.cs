/*
 * Pairs an IdentificationMode value with its display text, and both can be changed after
 * construction through plain properties that raise no change notification.
 */
using APIInterfaces;


namespace Talrelia.SystemManager.HandsetManager
{
	/// <summary>
	/// Wrapper class for the handset identification modes and descriptive text.
	/// </summary>
	public class HandsetIdentificationModeDescription
	{
		private IdentificationMode _mode;
		/// <summary>
		/// The empty default is overwritten by the constructor, so a null argument leaves this
		/// null.
		/// </summary>
		private string _description = string.Empty;

		public HandsetIdentificationModeDescription(IdentificationMode mode, string description)
		{
			_description = description;
			_mode = mode;
		}

		#region Properties
		public string Description
		{
			get
			{
				return _description;
			}
			set
			{
				_description = value;
			}
		}

		public IdentificationMode Mode
		{
			get
			{
				return _mode;
			}
			set
			{
				_mode = value;
			}
		}
		#endregion


	}
}
