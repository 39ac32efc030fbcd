/*
 * On Awake, sets the UI root's manual height to 1024 or 1136, depending on how close the screen's
 * height-to-width ratio is to a few reference ratios.
 */
using UnityEngine;

namespace EscapeEngine.UILogic
{
	public class UIController : MonoBehaviour 
	{
		private static class DeviceScreeAspectRatio
	    {
	        public const float _4x3 = (float)1024 / 768;    // 1.3333334
	        public const float _16x10 = (float)960 / 600;   // 1.6000000
	        public const float _16x9 = (float)1024 / 576;   // 1.7777778
	        public const float _15x9 = (float)960 / 576;    // 1.6666666
	    }
	    
	    private enum DeviceScreeHeight
	    {
	        iPhone4 = 960,
	        iPhone5 = 1136,
	        iPad2 	= 1024,
	        iPadRetina = 2048,
	    }
	    
	    private enum UIScreenHeight
	    {
	        Default = 1024,
	        iPhone5 = 1136,
	    }
	    
	    [SerializeField]
	    private UIAtlas[] refAtlases;
	       
		void Awake () 
	    {    
	        UIRoot root = GetComponent<UIRoot>();
	        root.manualHeight = (int)AspectRatio;
	    }
	       
	    /// <summary>
	    /// Screen Ratio for Height standarizing
	    /// </summary>
	    private UIScreenHeight AspectRatio
	    {
	        get
	        {
	            // Life is always easier if we have a fixed point of difference agains a number
	            float tolerance = 0.05f; 
	            // Height over width, so a portrait screen gives a value above 1. A landscape
	            // screen gives a value below 1 and falls through to Default.
	            float screenRatio = (float)Screen.height/(float)Screen.width;
	                            
	            // Each band is the reference ratio plus or minus 5%, with open ends. For 4x3 that
	            // is about 1.267 to 1.4, so a 768-wide, 1024-tall screen at 1.333 maps to 1024.
	            if (screenRatio < DeviceScreeAspectRatio._4x3 + DeviceScreeAspectRatio._4x3 * tolerance 
	                && screenRatio > DeviceScreeAspectRatio._4x3 - DeviceScreeAspectRatio._4x3 * tolerance)
	            {
	                return UIScreenHeight.Default;
	            }
	            else if(screenRatio < DeviceScreeAspectRatio._16x10 + DeviceScreeAspectRatio._16x10 * tolerance 
	                && screenRatio > DeviceScreeAspectRatio._16x10 - DeviceScreeAspectRatio._16x10 * tolerance)
	            {
	                return UIScreenHeight.iPhone5;	
	            }
	            else if(screenRatio < DeviceScreeAspectRatio._16x9 + DeviceScreeAspectRatio._16x9 * tolerance 
	                && screenRatio > DeviceScreeAspectRatio._16x9 - DeviceScreeAspectRatio._16x9 * tolerance)
	            {
	                return UIScreenHeight.iPhone5;
	            }
	            else
	            {
	                // Ratios in the gaps between bands, such as 1.5, fall back to 1024.
	                return UIScreenHeight.Default;	
	            }
	        }
	    }
	}
}
