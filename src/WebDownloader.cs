/*
 * Coroutine helpers that GET a URL with a 5-second timeout and pass the text or raw bytes to a
 * callback, counting in-flight requests in one static counter shared by both methods.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public class WebDownloader
{
    public delegate void StringCallback(string data);

    public delegate void BytesCallback(byte[] data);

    private static int activeRequests;

    public static int ActiveRequests
    {
        get
        {
            return activeRequests;
        }
        private set
        {
            activeRequests = value;
        }
    }

    /// <summary>
    /// Must be run as a coroutine; the callback runs only on success, and a failure is logged
    /// without calling it.
    /// </summary>
    public static IEnumerator DownloadString(string url, StringCallback onComplete)
    {
        using UnityWebRequest request = UnityWebRequest.Get(url);
        request.timeout = 5;
        ActiveRequests++;
        yield return request.SendWebRequest();
        if (request.result == UnityWebRequest.Result.Success && request.isDone)
        {
            onComplete(request.downloadHandler.text);
        }
        else
        {
            Debug.LogError(request.error);
        }
        // Runs after both outcomes, so the counter drops once the request finishes; the using
        // declaration disposes the request when the coroutine ends.
        ActiveRequests--;
    }

    public static IEnumerator DownloadBytes(string url, BytesCallback onComplete)
    {
        using UnityWebRequest request = UnityWebRequest.Get(url);
        request.timeout = 5;
        ActiveRequests++;
        yield return request.SendWebRequest();
        if (request.result == UnityWebRequest.Result.Success && request.isDone)
        {
            onComplete(request.downloadHandler.data);
        }
        else
        {
            Debug.LogError(request.error);
        }
        ActiveRequests--;
    }
}
