/*
 * Drives a download status widget. SetUIState picks the icon sprite, the caption text and which
 * labels show for each status, and SetDownloadingValueStatus writes the progress percentage into
 * the status label.
 */
using UnityEngine;

public class DownloadStatusUIController : MonoBehaviour
{
	public enum DownloadStatus
	{
		state_Default,
		state_Pause,
		state_Download,
		state_Retry
	}

	[SerializeField]
	private UISprite iconStatus;

	[SerializeField]
	private UILabel caption;

	[SerializeField]
	private UILabel statusLabel;

	[SerializeField]
	private UILabel failLabel;

	public void SetUIState(DownloadStatus currentStatus)
	{
		// Default hides the whole widget, and each other state makes sure the widget is active
		// before changing its parts.
		switch (currentStatus)
		{
		case DownloadStatus.state_Default:
			gameObject.SetActive(false);
			break;
		case DownloadStatus.state_Pause:
			if (!gameObject.activeSelf)
			{
				gameObject.SetActive(true);
			}
			iconStatus.spriteName = "download_play";
			caption.text = Localization.Get("downloading_pause");
			caption.enabled = true;
			statusLabel.enabled = true;
			failLabel.enabled = false;
			break;
		case DownloadStatus.state_Download:
			if (!gameObject.activeSelf)
			{
				gameObject.SetActive(true);
			}
			iconStatus.spriteName = "download_pause";
			caption.text = Localization.Get("downloading");
			caption.enabled = true;
			statusLabel.enabled = true;
			failLabel.enabled = false;
			break;
		case DownloadStatus.state_Retry:
			if (!gameObject.activeSelf)
			{
				gameObject.SetActive(true);
			}
			// On retry the caption text is still set but hidden, so only the fail label shows.
			iconStatus.spriteName = "download_retry";
			caption.text = Localization.Get("downloading_fail");
			caption.enabled = false;
			statusLabel.enabled = false;
			failLabel.enabled = true;
			break;
		}
	}

	public void SetDownloadingValueStatus(int value)
	{
		// Out-of-range progress is clamped, so 130 shows as 100% and -5 as 0%.
		value = Mathf.Clamp(value, 0, 100);
		statusLabel.text = value + "%";
	}
}
