using UnityEngine;
using System;

/// <summary>
/// Sound settings file name and the music and sound capabilities kept by the sound manager.
/// </summary>
public class clSoundManagerDefs
{
		public const string cSOUND_DATA_FILENAME 	= "sounds.dat";

		// ---------------------------------------------
		// CAPABILITIES --------------------------------
		// ---------------------------------------------
		public struct stCapability
		{
			public bool 		pCanPlay;
			public float 		pVolume;
		}

		/// <summary>
		/// Music and sound start alike, from the one switch and volume given.
		/// </summary>
		public struct stCapabilities
		{
			public stCapability	pMusic;
			public stCapability	pSound;

			public stCapabilities( bool aCanPlay, float aVolume )
			{
				pMusic.pCanPlay	= aCanPlay;
				pMusic.pVolume	= aVolume;
				pSound.pCanPlay	= aCanPlay;
				pSound.pVolume	= aVolume;
			}
		}
}
