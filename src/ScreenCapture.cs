/*
 * Copies pixels into a new RGB24 texture, saves it as PNG under the persistent data path and
 * returns the texture; CaptureCamera first renders a camera off screen. Both methods write the
 * same Screenshot.png name, so each capture replaces the last file.
 */
using System.IO;
using UnityEngine;

public class ScreenCapture
{

    public static Texture2D CaptureScreenshot2(Rect rect)
    {
        Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        // ReadPixels copies from whatever render target is active at call time, placing the rect
        // at origin 0,0; Apply uploads the copied pixels.
        screenShot.ReadPixels(rect, 0, 0);
        screenShot.Apply();

        byte[] bytes = screenShot.EncodeToPNG();
        string filename = Application.persistentDataPath + "/Screenshot.png";
        File.WriteAllBytes(filename, bytes);
        UnityEngine.Debug.Log(string.Format("截屏了一张图片: {0}", filename));
        return screenShot;
    }

    //从摄像机中截图
    public static Texture2D CaptureCamera(Camera camera, Rect rect)
    {
        // The camera draws once into a temporary render texture, which is made active so
        // ReadPixels reads it instead of the screen.
        RenderTexture renderTexture = new RenderTexture((int)rect.width, (int)rect.height, 0);
        camera.targetTexture = renderTexture;
        camera.Render();
        RenderTexture.active = renderTexture;

        Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        screenShot.ReadPixels(rect, 0, 0);
        screenShot.Apply();

        // Both references are cleared before destroying the render texture, returning the camera
        // and later reads to the screen.
        camera.targetTexture = null;
        RenderTexture.active = null;
        GameObject.Destroy(renderTexture);
        byte[] bytes = screenShot.EncodeToPNG();
        string filename = Application.persistentDataPath + "/Screenshot.png";
        System.IO.File.WriteAllBytes(filename, bytes);
        UnityEngine.Debug.Log(string.Format("截屏了一张照片: {0}", filename));
        return screenShot;
    }
}
