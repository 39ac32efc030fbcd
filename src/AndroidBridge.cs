/*
 * Asks a native Android helper class, through a static Java call, whether this device's SDK
 * version can play YouTube video.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class AndroidBridge : MonoBehaviour
{
	public static bool AndroidSDKVersionCanPlayYoutube()
	{
		bool result;
		using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.android.custom.AndroidNativeBridge"))
		{
			result = androidJavaClass.CallStatic<bool>("IsAndroidSDKVersionCanPlayYoutube", new object[0]);
		}
		return result;
	}
}
