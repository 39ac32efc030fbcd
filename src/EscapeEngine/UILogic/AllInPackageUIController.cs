using UnityEngine;


namespace EscapeEngine.UILogic
{
	/// <summary>
	/// This class MUST change UI state only. No logic bout the game.
	/// </summary>
	public class AllInPackageUIController : MonoBehaviour 
	{
		//
		[SerializeField]
		public UILabel caption;
		[SerializeField]
		public UILabel text1;
		[SerializeField]
		public UILabel text2;
		[SerializeField]
		DownloadStatusUIController downloadController;
		//
		private UIPackageInState packageInState;


		/// <summary>
		/// Fires when behavior held in scene begin executions.
		/// </summary>
		void Start () 
		{
		
		}

		//
		//					   Methods						   //
		/// <summary>
		/// Sets the state of the all in package.
		/// </summary>
		/// <param name="newState">New state.</param>
		public void SetAllInPackageState(UIPackageInState newState)
		{
			// The state is stored even for values without a case, and GetPackageInState returns
			// the last requested value.
			packageInState = newState;
			switch(newState)
			{
			// The Lock and Purchased states look the same on screen: labels shown and the download
			// widget at default. Only the stored state tells them apart.
			case UIPackageInState.packageIn_Lock :
				{
				// This dereferences all three labels without a check, so they must be assigned.
				caption.enabled = true;
				text1.enabled = true;
				text2.enabled = true;
					//
					downloadController?.SetUIState(DownloadStatusUIController.DownloadStatus.state_Default);
				}
				break;
			case UIPackageInState.packageIn_Purchased:
				{
				caption.enabled = true;
				text1.enabled = true;
				text2.enabled = true;
					//
					downloadController?.SetUIState(DownloadStatusUIController.DownloadStatus.state_Default);
				}
				break;
			// The download states hide the labels so the download widget takes over. Downloading,
			// pause and fail map to Download, Pause and Retry.
			case UIPackageInState.packageIn_Downloading:
				{
				caption.enabled = false;
				text1.enabled = false;
				text2.enabled = false;
					//
					downloadController?.SetUIState(DownloadStatusUIController.DownloadStatus.state_Download);
				}
				break;
			case UIPackageInState.packageIn_DownloadingPause:
				{
				caption.enabled = false;
				text1.enabled = false;
				text2.enabled = false;
					//
					downloadController?.SetUIState(DownloadStatusUIController.DownloadStatus.state_Pause);
				}
				break;
			case UIPackageInState.packageIn_DownloadingFail:
				{
				caption.enabled = false;
				text1.enabled = false;
				text2.enabled = false;
					//
					downloadController?.SetUIState(DownloadStatusUIController.DownloadStatus.state_Retry);
				}
				break;
			}
		}

		/// <summary>
		/// Sets the downloading status.
		/// </summary>
		/// <param name="value">Value.</param>
		public void SetDownloadingProgress(int value)
		{
			// Does nothing when no downloadController is assigned.
			downloadController?.SetDownloadingValueStatus(value);
		}

		/// <summary>
		/// Gets the state of the package in.
		/// </summary>
		public UIPackageInState GetPackageInState()
		{
			return packageInState;
		}

		/// <summary>
		/// Sets the caption.
		/// </summary>
		/// <param name="strCaption">String caption.</param>
		public void SetCaption(string strCaption)
		{
			if (caption != null)
			{
				caption.text = strCaption;
			}
		}
		
	}
}
