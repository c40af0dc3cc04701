using UnityEngine;
using System;
using System.Text.RegularExpressions;

#if UNITY_IOS || UNITY_TVOS
using UnityEngine.iOS;
#endif

public class clAuxFunctions
{

	// Obtain our save path
	public static string mGetApplicationSavePath()
	{
		string lPath = Application.dataPath;
		
		if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			lPath = lPath.Substring(0, lPath.LastIndexOf("/")) + "/";
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			lPath = Application.persistentDataPath + "/";
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			lPath = Application.persistentDataPath + "/";
		}


		return lPath;
    }

	// Return true if its a mobile platform
	public static bool mIsMobile()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			return true;
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			return true;
		}


		return false;
	}

	// Approximately function
	public static bool mIsApproximately(float aValueA, float aValueB, float aTolerance)
	{
		return (Mathf.Abs(aValueA - aValueB) < aTolerance);
	}

	// Signed angle
	public static float mAngleSigned(Vector3 v1, Vector3 v2, Vector3 n)
	{
		return Mathf.Atan2(Vector3.Dot(n, Vector3.Cross(v1, v2)), Vector3.Dot(v1, v2)) * Mathf.Rad2Deg;
	}

	// Get signed angle on 2D plane
	public static float mGetSignedAngleOn2DPlane(Quaternion aRotationA, Quaternion aRotationB)
	{
		Vector3 lA = aRotationA * Vector3.forward;
		Vector3 lB = aRotationB * Vector3.forward;
		float lAngleA = Mathf.Atan2(lA.x, lA.z) * Mathf.Rad2Deg;
		float lAngleB = Mathf.Atan2(lB.x, lB.z) * Mathf.Rad2Deg;
		float lAngle=  Mathf.DeltaAngle(lAngleA,lAngleB);


		return lAngle;


	}

	public static bool mRaycast(Vector3 aPosition, float aDistance, Vector3 aDirection, int aLayerMask, bool aDraw)
	{
		Ray lRay = new Ray(aPosition, aDirection);
		if (aDraw)
		{
			Debug.DrawRay(lRay.origin, lRay.direction * aDistance, UnityEngine.Color.red);
		}

		return Physics.Raycast(lRay, aDistance, aLayerMask);
	}

	// Set texture on sprite renderer
	public static void mSetTextureOnSpriteRenderer(Texture2D tex, ref SpriteRenderer spRenderer)
	{
		// Get current Renderer's property block
		MaterialPropertyBlock lBlock = new MaterialPropertyBlock();

		// Assign our new value.
		lBlock.AddTexture("_MainTex", tex);

		// Apply the edited values to the renderer.
		spRenderer.SetPropertyBlock(lBlock);

	}

	// Format value
	public static string mFormatValue(int aValue)
	{
		return aValue.ToString("N0");
	}

	public static string mFormatValue(int aValue, int aNumDigits)
	{
		if (aNumDigits == 7)
		{
			return aValue.ToString("0,000,000");
		}
		else if (aNumDigits == 6)
		{
			return aValue.ToString("000,000");
		}
		else if (aNumDigits == 5)
		{
			return aValue.ToString("00,000");
		}
		else if (aNumDigits == 4)
		{
			return aValue.ToString("0,000");
		}
		else if (aNumDigits == 3)
		{
			return aValue.ToString("000");
		}
		else if (aNumDigits == 2)
		{
			return aValue.ToString("00");
		}

		return aValue.ToString();
	}

	// Box text automaticaly
	public static string mBoxStringAtCharCount(int aCharCount, string aString)
	{
		string lFinal = string.Empty;
		string[] lTokens = Regex.Split(aString, "\n");
		foreach (string lToken in lTokens)
		{
			int lCurrentCount = 0;
			for (int i=0; i< lToken.Length;i++ )
			{
				lFinal += lToken[i];
				lCurrentCount++;
				if (lToken[i]==' ' && lCurrentCount >= (aCharCount-1) && 
					i!=lToken.Length-1)
				{
					lCurrentCount = 0;
					lFinal += "\n";
				}
			}
			lFinal += "\n";
		}

		return lFinal;
	}

	// Get how much ticks remaining in this 24h period
	public static System.TimeSpan mAvaliateTime24h(System.DateTime aStartDate, int aOffset)
	{
		System.TimeSpan lTimeRemaining = new TimeSpan(0);

		// Calculate time elapsed since start
		int lIntTimeElapsed = (int)(Time.realtimeSinceStartup) - aOffset;
		System.DateTime lNextDate = aStartDate.AddSeconds(lIntTimeElapsed);

		// Get next day stamp after starting date
		System.DateTime lNextCycleDate = aStartDate.AddDays(1);
		lNextCycleDate = new DateTime(lNextCycleDate.Year, lNextCycleDate.Month, lNextCycleDate.Day); // reset to 00:00

		// A change of month means that the cycle is over
		if (aStartDate.Month != lNextDate.Month)
		{
			return lTimeRemaining;
		}

		// A change of day means that the cycle is over
		if (aStartDate.Day != lNextDate.Day)
		{
			return lTimeRemaining;
		}

		// Same cycle, just don't snap till 00:00 of next day
		lTimeRemaining = new System.TimeSpan(lNextCycleDate.Ticks - lNextDate.Ticks); 

		return lTimeRemaining;
	}

	// Avaliate network connection
	public static bool mIsNetworkAvailable()
	{
		try
		{
			var lClient = (System.Net.HttpWebRequest)System.Net.WebRequest.Create("http://www.google.com");
			using (var lResponse = (System.Net.HttpWebResponse)lClient.GetResponse())
				return (int)lResponse.StatusCode < 299
					&& (int)lResponse.StatusCode >= 200;
		}
		catch
		{
			return false;
		}

	}

	// SetChildLayerRecursively
	public static void mSetLayerRecursively(ref GameObject aGameObject, string aLayerName)
	{
		int lLayerInteger = LayerMask.NameToLayer(aLayerName);

		foreach (Transform lTransform in aGameObject.GetComponentsInChildren<Transform>(true))
		{
			lTransform.gameObject.layer = lLayerInteger;
		}
	}

	// iOS
#if UNITY_IPHONE

	// Get iOS version
	public static float mGetiOSVersion()
	{
		#if UNITY_EDITOR
		return 0.0f;
		#else
#pragma warning disable 162
		string lVersionString = UnityEngine.iOS.Device.systemVersion;
		string[] lArray = lVersionString.Split('.');
		string lConstructedVersion = lArray[0] + "." + lArray[1];

		float lVersion = 0.0f;
		bool lIsOk = float.TryParse(lConstructedVersion, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out lVersion);
		if (lIsOk == false)
		{
			return 0.0f;
		}

		return lVersion;
#pragma warning restore 162
#endif
	}

	public static DeviceGeneration mGetDeviceGeneration()
	{
		#if UNITY_EDITOR
		return 0;
		#else
#pragma warning disable 162
		return Device.generation;
#pragma warning restore 162
#endif
	}
#else

	// Get iOS version
	public static float mGetiOSVersion()
	{
		return 0.0f;
	}	

	public static UnityEngine.iOS.DeviceGeneration mGetDeviceGeneration()
	{
		return UnityEngine.iOS.DeviceGeneration.Unknown;
	}

#endif

	public static int mGetNumberCount(int aNumber)
	{
		if (aNumber < 100000)
		{
			if (aNumber < 100)
			{
				if (aNumber < 10)
				{
					return 1;
				}
				else
				{
					return 2;
				}
			}
			else if (aNumber < 1000)
			{
				return 3;
			}
			else if (aNumber < 10000)
			{
				return 4;
			}
			else
			{
				return 5;
			}
		}
		else
		{
			if (aNumber < 10000000)
			{
				if (aNumber < 1000000)
				{
					return 6;
				}
				else
				{
					return 7;
				}
			}
			else if (aNumber < 100000000)
			{
				return 8;
			}
			else if (aNumber < 1000000000)
			{
				return 9;
			}
		}

		return 10;
    }
}
