/*
 * Makes transparent PNG icons by rendering the scene through two orthographic cameras, one
 * clearing to black and one to white, and taking each pixel's alpha from how much the two renders
 * differ. Start builds both cameras and must run before Capture. Capture pauses time, grabs both
 * images, builds the output texture, writes it to disk and then calls end to free the textures it
 * made.
 */
using System.IO;
using UnityEngine;

public class AnimationToPNG : MonoBehaviour
{
    Camera whiteCam; Camera blackCam;
    public string animationName = string.Empty;
    public string folder = "PNG_Animations";
    public int frameRate = 25;
    public int framesToCapture = 25;
    public float pixelsToWorldUnit = 74.48276f;
    string realFolder = string.Empty;
    bool useRenderTexture;
    int videoframe = 0;
    float originaltimescaleTime;
    bool done = false;
    bool readyToCapture = false;
    float cameraSize;
    Texture2D texb, texw, outputtex;
    RenderTexture blackCamRenderTexture, whiteCamRenderTexture;

    public void Start()
    {
        // Render textures are used only when the Pro license check passes; otherwise both cameras
        // share the screen side by side.
        useRenderTexture = Application.HasProLicense();
        Debug.Log(useRenderTexture);
        realFolder = folder;
        originaltimescaleTime = Time.timeScale;
        // The aspect term uses integer division, so a 1920x1080 screen gives 1920 / (1 * 2 *
        // 74.48) ≈ 12.9 world units of half-height.
        cameraSize = Screen.width / (Screen.width / Screen.height * 2 * pixelsToWorldUnit);

        GameObject blackcamObj = new GameObject("Black Camera");
        blackcamObj.transform.localPosition = new Vector3(0, 0, -5);
        blackCam = blackcamObj.AddComponent<Camera>();
        blackCam.near = -20;
        blackCam.backgroundColor = Color.black;
        blackCam.clearFlags = CameraClearFlags.SolidColor;
        blackCam.orthographic = true;
        blackCam.orthographicSize = cameraSize;
        blackCam.tag = "MainCamera";
        GameObject whitecamObj = new GameObject("White Camera");
        whitecamObj.transform.localPosition = new Vector3(0, 0, -5);
        whiteCam = whitecamObj.AddComponent<Camera>();
        whiteCam.near = -20;
        whiteCam.clearFlags = CameraClearFlags.SolidColor;
        whiteCam.backgroundColor = Color.white;
        whiteCam.orthographic = true;
        whiteCam.orthographicSize = cameraSize;
        if (!useRenderTexture)
        {
            // Split screen puts the black render on the left half and the white one on the right,
            // and Capture relies on this layout.
            blackCam.rect = new Rect(0f, 0f, 0.5f, 1f);
            whiteCam.rect = new Rect(0.5f, 0f, 0.5f, 1f);
        }
        readyToCapture = true;
    }

    void end()
    {
        // Textures are freed only after a finished capture; done is reset so a repeat call does
        // nothing.
        if (done)
        {
            DestroyImmediate(texb);
            DestroyImmediate(texw);
            DestroyImmediate(outputtex);
            if (useRenderTexture)
            {
                whiteCam.targetTexture = null;
                RenderTexture.active = null; // added to avoid errors 
                DestroyImmediate(whiteCamRenderTexture);
                blackCam.targetTexture = null;
                RenderTexture.active = null; // added to avoid errors
                DestroyImmediate(blackCamRenderTexture);
            }
        }
        done = false;
    }

    public void Capture(int id)
    {
        string filename = "ships_icons/" + id + ".png";
        // Time is frozen so both renders show the same frame; the saved scale is restored once the
        // file is written.
        Time.timeScale = 0;

        if (useRenderTexture)
        {
            blackCamRenderTexture = new RenderTexture(Screen.width, Screen.height, 24);
            whiteCamRenderTexture = new RenderTexture(Screen.width, Screen.height, 24);
            blackCam.targetTexture = blackCamRenderTexture;
            blackCam.Render();
            RenderTexture.active = blackCamRenderTexture;
            // ReadPixels reads from RenderTexture.active, so this must point at the camera's
            // texture after that camera renders.
            texb = GetTex2D(true);
            whiteCam.targetTexture = whiteCamRenderTexture;
            whiteCam.Render();
            RenderTexture.active = whiteCamRenderTexture;
            texw = GetTex2D(true);
        }
        else
        {
            texb = GetTex2D(true);
            texw = GetTex2D(false);
        }

        if (texw && texb)
        {
            int outputWidth = Screen.width;
            int outputHeight = Screen.height;
            if (!useRenderTexture)
            {
                outputWidth = outputWidth / 2;
            }
            outputtex = new Texture2D(outputWidth, outputHeight, TextureFormat.ARGB32, false);
            for (int y = 0; y < outputtex.height; y++)
            {
                for (int x = 0; x < outputtex.width; x++)
                {
                    float alpha;
                    if (useRenderTexture)
                    {
                        // On black a pixel is a·c and on white it is a·c + (1 − a), so the red
                        // difference is 1 − a. For example, a = 0.5 and c = 0.8 give 0.4 and 0.9,
                        // a difference of 0.5, and so alpha 0.5.
                        alpha = (texw.GetPixel(x, y).r - texb.GetPixel(x, y).r);
                    }
                    else
                    {
                        alpha = (texb.GetPixel(x + outputWidth, y).r - texb.GetPixel(x, y).r);
                    }
                    alpha = 1f - alpha;
                    Color color;
                    if (alpha == 0)
                    {
                        color = Color.clear;
                    }
                    else
                    {
                        // Dividing the black render by alpha undoes the premultiplication, so 0.4
                        // / 0.5 recovers 0.8. Fully transparent pixels skip the division by zero.
                        color = texb.GetPixel(x, y) / (alpha);
                    }
                    color.a = alpha;
                    outputtex.SetPixel(x, y, color);
                }
            }

            byte[] pngShot = outputtex.EncodeToPNG();
            // The path is relative to the working directory, and WriteAllBytes throws if the
            // ships_icons folder does not exist; the textures are freed and the time scale
            // restored before the failure goes on.
            try
            {
                System.IO.File.WriteAllBytes(filename, pngShot);
            }
            catch
            {
                done = true;
                end();
                throw;
            }
            finally
            {
                Time.timeScale = originaltimescaleTime;
            }
        }
        Debug.Log(filename + " Saved!");
        done = true;
        end();
    }

    Texture2D GetTex2D(bool renderAll)
    {
        int width = Screen.width;
        int height = Screen.height;
        if (!renderAll)
        {
            width = width / 2;
        }
        Texture2D tex2d = new Texture2D(width, height, TextureFormat.ARGB32, false);
        tex2d.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex2d.Apply();
        return tex2d;
    }
}
