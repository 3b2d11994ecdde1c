/*
 * Captures the main camera into a new Texture2D by rendering it once into a temporary
 * RenderTexture, can write the result as PNG, and saves a screen capture when G is pressed.
 */
using System;
using System.IO;
using UnityEngine;

public class ScreenShoot : MonoBehaviour
{
	public ScreenShoot()
	{
	}

	public static Texture2D TakeScreenShot()
	{
		return ScreenShoot.Screenshot();
	}

	private static Texture2D Screenshot()
	{
		int pixelWidth = UnityEngine.Camera.main.pixelWidth;
		int pixelHeight = UnityEngine.Camera.main.pixelHeight;
		UnityEngine.Camera main = UnityEngine.Camera.main;
		RenderTexture renderTexture = new RenderTexture(pixelWidth, pixelHeight, 32);
		main.targetTexture = renderTexture;
		Texture2D texture2D = new Texture2D(pixelWidth, pixelHeight, TextureFormat.ARGB32, false);
		main.Render();
		// ReadPixels copies from the active render texture, so it must be set before reading; both
		// targets are cleared afterwards so the camera draws to the screen again.
		RenderTexture.active = renderTexture;
		texture2D.ReadPixels(new Rect(0f, 0f, pixelWidth, pixelHeight), 0, 0);
		texture2D.Apply();
		main.targetTexture = null;
		RenderTexture.active = null;
		UnityEngine.Object.Destroy(renderTexture);
		return texture2D;
	}

	public static Texture2D SaveScreenshotToFile(string fileName)
	{
		Texture2D texture2D = ScreenShoot.Screenshot();
		byte[] bytes = texture2D.EncodeToPNG();
		File.WriteAllBytes(fileName, bytes);
		return texture2D;
	}

	public void Update()
	{
		if (Input.GetKeyDown(KeyCode.G))
		{
			Application.CaptureScreenshot("Test" + UnityEngine.Random.Range(0, 1000000) + ".png", 1);
		}
	}
}
