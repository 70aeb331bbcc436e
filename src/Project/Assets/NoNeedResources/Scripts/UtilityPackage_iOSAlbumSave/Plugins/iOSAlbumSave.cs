using UnityEngine;
using System.Runtime.InteropServices;
using System.IO;

public class iOSAlbumSave:MonoBehaviour
{
    public delegate void albumSaveCallback(bool success, string error);

    private string imagePath;
    private albumSaveCallback saveCallback;

    [DllImport("__Internal")]
    private static extern void albumSave(string path);

    public void saveAlbum(string path, albumSaveCallback callback)
    {
        if (callback != null)
        {
            if (path != null && path != string.Empty)
            {
                imagePath = path;
                saveCallback = callback;
    #if (UNITY_IOS) && (!UNITY_EDITOR)
                albumSave(path);
    #else
                saveCallback(true, null);
    #endif
            }
            else
            {
                callback(false, "IncorrectPath");
            }
        }
        else
        {
            Debug.Log("callback not found");
        }
    }

    void finishSaveAlbum(string errorDescription)
    {
        if (string.IsNullOrEmpty(errorDescription))
        {
            File.Delete(imagePath);
            saveCallback(true, null);
        }
        else
        {
            saveCallback(false, errorDescription);
        }
    }
}
