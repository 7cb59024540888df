/*
 * Reads the whole screen into one reused RGB texture; ReadPixels needs rendering to have finished,
 * and each call overwrites the texture that earlier callers got.
 */
using UnityEngine;

public class ScreenCapture {

    private static Texture2D tex;

    public static Texture2D Capture() {
        return Capture(new Rect(0.0f, 0.0f, Screen.width, Screen.height), 0, 0);
    }

    /// <summary>
    /// Size is the source size plus the destination offset, so the pixels land at destX, destY; the
    /// texture is resized only when that size changes.
    /// </summary>
    public static Texture2D Capture(Rect source, int destX, int destY) {
        int w = destX + Mathf.RoundToInt(source.width);
        int h = destY + Mathf.RoundToInt(source.height);
        if (tex == null) {
            tex = new Texture2D(w, h, TextureFormat.RGB24, false);
        } else if (tex.width != w || tex.height != h) {
            tex.Resize(w, h);
        }
        tex.ReadPixels(source, destX, destY, false);
        tex.Apply();
        return tex;
    }
}
