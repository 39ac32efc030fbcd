using System;
using System.Net;
using System.Threading;
using UnityEngine;
using System.Collections;

/// <summary>
/// One-shot loader. CreateLoading makes a GameObject kept across scene loads, and DownloadObject
/// or DownloadBytes destroys it after the callback.
/// </summary>
public class WWWLoading : MonoBehaviour 
{
    protected string _key;

    public static WWWLoading CreateLoading()
    {
        return new GameObject("WWWLoading", typeof (WWWLoading)).GetComponent<WWWLoading>();
    }

    public void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void DownloadObject(string link, Action<WWWLoadingObject, string> callBack, string key = "")
    {
        // An empty key means the link itself becomes the key.
        if (key == "")
        {
            _key = link;
        }
        else
        {
            _key = key;
        }
        StartCoroutine(DownloadCoroutine(link, callBack));
    }

    IEnumerator DownloadCoroutine(string link, Action<WWWLoadingObject, string> callBack)
    {
        WWW www = new WWW(link);
        yield return www;
        ObjectLoaded(www, callBack);
    }

    private void ObjectLoaded(WWW www, Action<WWWLoadingObject, string> callBack)
    {
        WWWLoadingObject loadingObject = default(WWWLoadingObject);
        loadingObject.key = _key;
        loadingObject.www = www;
        loadingObject.error = WWWLoadingError.None;
        if (www.error != null)
        {
            loadingObject.error = WWWLoadingError.WWWError;
        }

        if (callBack != null)
        {
            callBack.Invoke(loadingObject, _key);
        }

        Destroy(gameObject);
    }

    public void DownloadBytes(string link, Action<byte[], string> callBack, string key = "") 
	{
		if (key == "")
        {
			_key = link;
		}
        else
        {
			_key = key;
		}

        StartCoroutine(DownloadCoroutine(link, callBack));
    }

    /// <summary>
    /// Downloads on a background thread with WebClient; on an error the bytes handed back are null.
    /// The coroutine polls once per frame, then calls back on the main thread.
    /// </summary>
    IEnumerator DownloadCoroutine(string link, Action<byte[], string> callBack)
    {
       
        bool isLoaded = false;
        byte[] loadedData = new byte[0];
        // isLoaded and loadedData are shared between this thread and the coroutine.
        var thread = new Thread(() =>
        {
            Debug.Log("WWWLoading.DownloadCoroutine loading from link [" + link +  "] starded.");
            while(!isLoaded)
            {
                using (var client = new WebClient())
                {
                    try
                    {
                        loadedData = client.DownloadData(new Uri(link));
                        isLoaded = true;
                    }
                    catch (Exception)
                    {
                        loadedData = null;
                        isLoaded = true;
                    }
                    
                }
            }
            Debug.Log("WWWLoading.DownloadCoroutine loading from link [" + link + "] done.");
        });
        
        
        thread.Start();
        
        while(!isLoaded)
        {
            yield return 0;
        }
        // Once the thread has ended, its writes to loadedData are seen here.
        thread.Join();
        
        callBack(loadedData, _key);
        Destroy(gameObject);
        
        yield return 0;
    }
}
