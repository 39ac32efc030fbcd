/*
 * Holds the key names and file names used by the custom promotion feature, plus two data types
 * that read promotion entries from XML. FeatureInfo.LoadDefaultParamethersFromXml first fills Link
 * and ImageUrl through SetInfo, using the dictionary that Utilities.GetDictionaryFromXml builds.
 * It then starts a download of ImageUrl and swaps in the decoded texture when bytes arrive.
 * SaveImage writes a texture as PNG under the persistent data path, using the name
 * GetImageNameForType picks for a FeatureType. Parameters is filled by XmlSerializer, either from
 * a file or from a string.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System.IO;
using System;

namespace CustomPromotion
{
    /// <summary>
    /// These are plain static fields, not const or readonly, so any code can reassign them at
    /// runtime.
    /// </summary>
    public static class Constants
    {
        public static string XmlFileName = "CustomPromotion";
        public static string FolderName = "CustomPromotion";
        public static string MainMenuFeatureImageName = "MainMenuFeatureImage";
        public static string MoreGamesFirstFeatureImageName = "MoreGamesFirstFeatureImage";
        public static string MoreGamesSecondFeatureImageName = "MoreGamesSecondFeatureImage";
        /// <summary>
        /// Equals the number of FeatureType cases that GetImageNameForType maps to an image name.
        /// </summary>
        public static int FeatureTypeCount = 3;
        
        /// <summary>
        /// These two generic keys hold the same strings as MainMenuFeatureAndLinkTextKey and
        /// MainMenuFeatureImageKey, so SetInfo always reads the main menu entries.
        /// </summary>
        public static string FeatureLinkKey = "mangFeat_link_and";
        public static string FeatureImageKey = "mangFeat_img";        
        public static string MainMenuFeatureTextKey = "mangFeat_txt";
        public static string MainMenuFeatureImageKey = "mangFeat_img";
        public static string MainMenuFeatureAmzLinkTextKey = "mangFeat_link_amz";
        public static string MainMenuFeatureAndLinkTextKey = "mangFeat_link_and";
        public static string MainMenuFeatureIOsLinkTextKey = "mangFeat_link_ios";
        
        public static string MoreGamesFirstFeatureTextKey = "mang1_txt";
        public static string MoreGamesFirstFeatureImageKey = "mang1_img";
        public static string MoreGamesFirstFeatureAmzLinkTextKey = "mang1_link_amz";        
        public static string MoreGamesFirstFeatureAndLinkTextKey = "mang1_link_and";
        public static string MoreGamesFirstFeatureIOsLinkTextKey = "mang1_link_ios";

        public static string MoreGamesSecondFeatureTextKey = "mang2_txt";
        public static string MoreGamesSecondFeatureImageKey = "mang2_img";        
        public static string MoreGamesSecondFeatureAmzLinkTextKey = "mang2_link_amz";
        public static string MoreGamesSecondFeatureAndLinkTextKey = "mang2_link_and";
        public static string MoreGamesSecondFeatureIOsLinkTextKey = "mang2_link_ios";       
    }

    /// <summary>
    /// One promotion slot: Link and ImageUrl come from XML, and Image holds the texture once it has
    /// been downloaded.
    /// </summary>
    public class FeatureInfo
    {        
        public string ImageUrl { get; set; }
        public Texture2D Image { get; set; }        
        public string Link { get; set; }

        /// <summary>
        /// The method returns right after calling DownloadBytes, so it may return before the image
        /// arrives. onFeatureLoaded fires only from the download callback, and only when bytes were
        /// received; on a failed download it is never called and Image stays the 4x4 placeholder.
        /// </summary>
        public void LoadDefaultParamethersFromXml(string xmlFileText, Action<FeatureInfo> onFeatureLoaded = null)
        {
            Debug.Log("FeatureInfo.LoadDefaultParamethersFromXml started");

            // Throws KeyNotFoundException if the XML lacks either key that SetInfo reads, before
            // any download starts.
            SetInfo(Utilities.GetDictionaryFromXml(xmlFileText));

            // This placeholder keeps Image non-null while the download is pending or after it
            // fails.
            Image = new Texture2D(4, 4);            
            WWWLoading loading = WWWLoading.CreateLoading();

            // Runs when the download ends; the second argument is not used.
            System.Action<byte[], string> callbackHandler = (loadedBytes, imKey) =>
            {
                if (loadedBytes == null)
                {
                    Debug.LogError("FeatureInfo.LoadDefaultParamethersFromXml image from url [" + ImageUrl + "] was not loaded.");
                    return;
                }
                Debug.Log("Image was loaded.");          
                
                // LoadImage resizes the texture to the decoded image, so the 1x1 starting size
                // does not matter.
                Image = new Texture2D(1, 1);                                        
                Image.LoadImage(loadedBytes);
                Image.Apply();
                onFeatureLoaded?.Invoke(this);
            };
            
            Debug.Log("FeatureInfo.LoadDefaultParamethersFromXml stari downloading the image from url [" + ImageUrl + "].");
            
            loading.DownloadBytes(ImageUrl, callbackHandler, "");
        }


        /// <summary>
        /// Both values are read with the dictionary indexer, so a missing key throws
        /// KeyNotFoundException. If only the image key is missing, Link has already been updated
        /// when the exception is thrown.
        /// </summary>
        public void SetInfo(Dictionary<string, string> info)
        {
            Debug.Log("CustomPromotion.FeatureInfo.SetInfo ");
            Link     = info[Constants.FeatureLinkKey];
            ImageUrl = info[Constants.FeatureImageKey];
                       
            Debug.Log("CustomPromotion.FeatureInfo.SetInfoForType done!\n" +
                   "ImageUrl: " + ImageUrl + "\n" +                    
                   "Link: " + Link + "\n");
        }
        
        
        /// <summary>
        /// Overwrites any earlier file with the same name. img must be a Texture2D: otherwise the
        /// as-cast yields null and the EncodeToPNG call throws.
        /// </summary>
        public void SaveImage(FeatureType type, Texture img)
        {
            Debug.Log("FeatureInfo.SaveImage");
            string imgName = GetImageNameForType(type);
            byte[] bytes = (img as Texture2D).EncodeToPNG();
            File.WriteAllBytes(Path.Combine(Application.persistentDataPath, imgName), bytes);            
        }

        /// <summary>
        /// Any FeatureType value outside the three cases returns an empty string.
        /// </summary>
        public string GetImageNameForType(FeatureType type )
        {
            string result = "";
            switch (type)
            {   
                case FeatureType.MainMenuFeature:
                    result = Constants.MainMenuFeatureImageName;
                    break;

                case FeatureType.MoreGamesFirstFeature:
                    result = Constants.MoreGamesFirstFeatureImageName;
                    break;

                case FeatureType.MoreGamesSecondFeature:
                    result = Constants.MoreGamesSecondFeatureImageName;
                    break;
            }

            return result;
        }
    }
    
    /// <summary>
    /// Each public field maps to an XML attribute of the root element. Fields whose attribute is
    /// absent from the XML keep their default of "test".
    /// </summary>
    public class Parameters
    {        
        [XmlAttribute("mangFeat_txt")]
        public string MainMenuFeatureText = "test";
                
        [XmlAttribute("mangFeat_img")]
        public string MainMenuFeatureImage = "test";
                    
        [XmlAttribute("mangFeat_link_amz")]
        public string MainMenuFeatureAmzLink = "test";

        [XmlAttribute("mangFeat_link_and")]
        public string MainMenuFeatureAndLink = "test";

        [XmlAttribute("mangFeat_link_ios")]
        public string MainMenuFeatureIOsLink = "test";



        [XmlAttribute("mang1Feat_txt")]
        public string MoreGamesFirstFeatureText = "test";
                
        [XmlAttribute("mang1Feat_img")]
        public string MoreGamesFirstImage = "test";


        [XmlAttribute("mang1Feat_link_amz")]
        public string MoreGamesFirstFeatureAmzLink = "test";

        [XmlAttribute("mang1Feat_link_and")]
        public string MoreGamesFirstFeatureAndLink = "test";

        [XmlAttribute("mang1Feat_link_ios")]
        public string MoreGamesFirstFeatureIOsLink = "test";



        [XmlAttribute("mang2Feat_txt")]
        public string MoreGamesSecondFeatureText = "test";

        [XmlAttribute("mang2Feat_img")]
        public string MoreGamesSecondImage = "test";
         
        
        [XmlAttribute("mang2Feat_link_amz")]
        public string MoreGamesSecondFeatureAmzLink = "test";

        [XmlAttribute("mang2Feat_link_and")]
        public string MoreGamesSecondFeatureAndLink = "test";

        [XmlAttribute("mang2Feat_link_ios")]
        public string MoreGamesSecondFeatureIOsLink = "test";
 
        /// <summary>
        /// FileMode.Open throws FileNotFoundException when path does not exist. Malformed XML
        /// surfaces as an InvalidOperationException from Deserialize.
        /// </summary>
        public static Parameters Load(string path)
        {
            var serializer = new XmlSerializer(typeof(Parameters));
            using (var stream = new FileStream(path, FileMode.Open))
            {
                return serializer.Deserialize(stream) as Parameters;
            }
        }

        /// <summary>
        /// Works like Load, but parses the XML held in text instead of reading a file.
        /// </summary>
        public static Parameters LoadFromText(string text)
        {
            var serializer = new XmlSerializer(typeof(Parameters));
            return serializer.Deserialize(new StringReader(text)) as Parameters;
        }
    }
}
