/*
 * Draws the build date from application settings as a white 20-point label near the bottom-left
 * corner, and removes itself in Awake when settings turn that display off.
 */
using UnityEngine;

class BuildDateComponent : MonoBehaviour
{
	private EscapeEngine.BuildDate _buildDate;
	private GUIStyle _style;

	private void Awake()
	{
		_buildDate = SettingsSystem.ApplicationSettings.Get(typeof(EscapeEngine.BuildDate)) as EscapeEngine.BuildDate;
		
		if (!_buildDate.Show)
		{
			Destroy(this);
		}
		
		_style = new GUIStyle();
		_style.fontSize = 20;
		_style.normal.textColor = Color.white;
	}
	
	private void OnGUI ()
	{
		// The label rectangle sits 20 units from the left and 35 above the bottom edge, measured
		// in GUI coordinates.
		GUI.Label(new Rect(20f,Screen.height-35, 200, 80), _buildDate.Date, _style);
	}
}
