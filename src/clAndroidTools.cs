using UnityEngine;
using System;
using System.IO;

/// <summary>
/// Static wrappers over the native Android plugin. Off Android they return fixed fallbacks instead
/// of calling it.
/// </summary>
public class clAndroidTools : MonoBehaviour {
	
	// -----------------------------------------
	// ---------------------- SDK LEVEL --------
	// -----------------------------------------
	public static int mGetSDKLevel()
	{
		// Reads android.os.Build.VERSION.SDK_INT through JNI. This only works on an Android
		// device.
		IntPtr androidVersion = AndroidJNI.FindClass("android.os.Build$VERSION"); 
		IntPtr androidSDK = AndroidJNI.GetStaticFieldID( androidVersion, "SDK_INT", "I");
		int SDK_INT = AndroidJNI.GetStaticIntField( androidVersion, androidSDK);
		
		return SDK_INT;
	}
	
	// -----------------------------------------
	// ---------------------- CONTROLES --------
	// -----------------------------------------
	
	/// <summary>
	/// Checks the connection to the net
	/// </summary>
	/// <returns><c>true</c> if this instance is connected to the net; otherwise, <c>false</c>.</returns>
	public static bool mIsConnected () 
	{
		// CHECK IF IS CONNECTED
		if (Application.platform == RuntimePlatform.Android) 
		{
			// The plugin needs the current Unity activity to reach the device's connectivity
			// state.
			AndroidJavaClass tools = new AndroidJavaClass("com.cyvivel.unityandroidtools.AndroidTools");
			AndroidJavaClass up =  new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
			AndroidJavaObject jo = up.GetStatic<AndroidJavaObject>("currentActivity");
			
			return tools.CallStatic<bool>("mIsConnected",jo);
		}
		
		// DEFAULT
		return false;
	}
	
	/// <summary>
	/// Gets the android locale language code.
	/// </summary>
	public static string mGetAndroidLocaleLanguageCode () 
	{
		if (Application.platform == RuntimePlatform.Android) 
		{
			AndroidJavaClass tools = new AndroidJavaClass("com.cyvivel.unityandroidtools.AndroidTools");
			return tools.CallStatic<string>("mGetLocaleLanguageCode");
		}
		else
			return "Not on Android Platform when requesting locale";
	}
	
	/// <summary>
	/// Gets the android locale country code.
	/// </summary>
	public static string mGetAndroidLocaleCountryCode () 
	{
		if (Application.platform == RuntimePlatform.Android) 
		{
			AndroidJavaClass tools = new AndroidJavaClass("com.cyvivel.unityandroidtools.AndroidTools");
			return tools.CallStatic<string>("mGetLocaleCountryCode");
		}
		else
			return "Not on Android Platform when requesting locale";
	}
	
	/// <summary>
	/// Off Android this returns an empty string.
	/// </summary>
	public static string mGetProductSKU(string theSku)
	{
		if (Application.platform == RuntimePlatform.Android) 
		{
			AndroidJavaClass tools = new AndroidJavaClass("com.cyvivel.unityandroidtools.AndroidTools");
			return tools.CallStatic<string>("mGetProductSKU",theSku);
		}
		else
			return string.Empty;
	}
	
	public static string mGetAppPublicKey()
	{
		if (Application.platform == RuntimePlatform.Android) 
		{
			AndroidJavaClass tools = new AndroidJavaClass("com.cyvivel.unityandroidtools.AndroidTools");
			return tools.CallStatic<string>("mGetAppPublicKey");
		}
		else
			return string.Empty;
	}
	
	public static string mGetGoogleLeaderboardID()
	{
		if (Application.platform == RuntimePlatform.Android) 
		{
			AndroidJavaClass tools = new AndroidJavaClass("com.cyvivel.unityandroidtools.AndroidTools");
			return tools.CallStatic<string>("mGetGoogleLeaderboardID");
		}
		else
			return string.Empty;
	}
	
	// -----------------------------------------
	// ---------------------- TELBETOR ---------
	// -----------------------------------------
	
	public static void mCallTelbetorFacebook()
	{
		if (Application.platform == RuntimePlatform.Android) 
		{
			AndroidJavaClass tools = new AndroidJavaClass("com.cyvivel.unityandroidtools.AndroidTools");
			AndroidJavaClass up =  new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
			AndroidJavaObject jo = up.GetStatic<AndroidJavaObject>("currentActivity");
			
			tools.CallStatic("mCallTelbetorFacebook",jo);
		}
	}
	
	public static void mCallTelbetorInterstitiel()
	{
		if (Application.platform == RuntimePlatform.Android) 
		{
			AndroidJavaClass tools = new AndroidJavaClass("com.cyvivel.unityandroidtools.AndroidTools");
			AndroidJavaClass up =  new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
			AndroidJavaObject jo = up.GetStatic<AndroidJavaObject>("currentActivity");
			
			tools.CallStatic("mCreateTelbetorInterstitiel",jo);
		}
	}
	
	// -----------------------------------------
	// ---------------------- SHARE ------------
	// -----------------------------------------
	
	public static void ShareScreenshot(Texture2D screenTexture, string messageTxt, string subjectTxt) 
	{
		
		// -------------------
		// SALVAR DENTRO DA APP - NOT DIRETORY - MAKE URL AVAILABLE
		byte[] dataToSave = screenTexture.EncodeToPNG();
   
		// The name uses the time to the second, so two shares within the same second write to the
		// same file.
		string destination = Path.Combine(Application.persistentDataPath, System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
   
		File.WriteAllBytes(destination, dataToSave);
   
		// In the editor the PNG is only saved and nothing is shared.
		if (!Application.isEditor)
		{
		   // create the Intent object
		   AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		   AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
   
		   // set the Action to ACTION_SEND, which means the intent wrapper is for sending stuff
		   intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		   AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
		   AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", @"file://" + destination);
		   // put the Image file URI in the EXTRA_STREAM field of the Intent object
		   intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
		   intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), messageTxt);
		   intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subjectTxt);
		   // set the  type of file
		   intentObject.Call<AndroidJavaObject>("setType", "image/png");
		   // Initialize the Unity Activity object
		   AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		   AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		   // Invoke the startActivity method from the currentActivity, and run it under a  wrapper of the original intent
		   currentActivity.Call("startActivity", intentObject);
		}
	}
}
