/*
 * Captures the main camera's view to a PNG at Config.captureImagefilePath, one capture at a time.
 * TakeScreenShot clears the static success flag and starts a chain of coroutines. The chain
 * deletes the old file and waits until it is gone, renders and saves at the end of the frame, then
 * waits until the file exists before setting success and allowing the next capture.
 */
using System.Collections;
using System.IO;
using UnityEngine;

/**
 * ScreenShot
 */
public class ScreenShot : MonoBehaviour
{
    public static bool success {
        get;
        private set;
    }

    private byte[] imageBytes;
    private bool isCapture = false;

    public void TakeScreenShot() {
        success = false;
        // A call made during a capture still clears success but starts nothing new.
        if (isCapture)
        {
            return;
        }
        isCapture = true;

        StartCoroutine(CaptureDataInitialize());
    }

    private IEnumerator CaptureDataInitialize()
    {
        if (File.Exists(Config.captureImagefilePath))
        {
            Debug.Log("ファイルが見つかりました");
            File.Delete(Config.captureImagefilePath);
        }

        while(File.Exists(Config.captureImagefilePath))
        {
            Debug.Log("ファイル削除待ち");
            yield return null;
        }

        yield return StartCoroutine(CaptureScreenShot());
    }

    private IEnumerator CaptureScreenShot()
    {
        // Wait for End of Frame
        yield return new WaitForEndOfFrame();
        Texture2D screenShotTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.ARGB32, false);
        RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 24);
        RenderTexture prev = Camera.main.targetTexture;
        // The camera renders once into rt and then gets its old target back; rt is then made
        // active so ReadPixels copies from it.
        Camera.main.targetTexture = rt;
        Camera.main.Render();
        Camera.main.targetTexture = prev;
        RenderTexture.active = rt;

        screenShotTexture.ReadPixels(new Rect(0f, 0f, Screen.width, Screen.height), 0, 0, false);
        screenShotTexture.Apply();

        imageBytes = screenShotTexture.EncodeToPNG();
        RenderTexture.active = null;
        Destroy(rt);
        Destroy(screenShotTexture);

        File.WriteAllBytes(Config.captureImagefilePath, imageBytes);

        yield return StartCoroutine(WaitForFinishedWraiting());
    }

    private IEnumerator WaitForFinishedWraiting()
    {
        while(!File.Exists(Config.captureImagefilePath))
        {
            yield return null;
        }
        success = true;
        isCapture = false;
    }
}
