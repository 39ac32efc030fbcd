/*
 * Fixes the target platform as a compile-time constant set to Android.
 */
using System.Xml.Schema;
using System.Xml.Serialization;

using UnityEngine;

namespace EscapeEngine
{
    public class Platform
    {
        public const Platforms CurrentPlatform = Platforms.Android;
    }
}
