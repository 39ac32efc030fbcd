/*
 * Holds per-platform app keys read from XML attributes and uses the device's unique identifier as
 * the user id.
 */
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
public class IronSourceSettings
{
	[XmlAttribute("AndroidAppKey")]
	public string AndroidAppKey;

	[XmlAttribute("IOsAppKey")]
	public string IOsAppKey;

	public string UserId => SystemInfo.deviceUniqueIdentifier;
}
