/*
 * Plays background music on the first AudioSource attached to this GameObject and plays sound
 * effects on the rest, using AudioClips that are loaded by name from the Resources folders
 * "Musics" and "Sounds". Slot 0 of pAudio is kept for music. Slots 1 and up form a pool for
 * sounds, and each sound that starts gets a rising ID, so a caller can later stop or query that
 * exact instance. Play flags and default volumes are held in pCapabilities, and only the two flags
 * are stored in a small binary file. Awake must run first to build the slots. mLoadAudio must then
 * be called until it returns true (three calls) before the clip lists exist, and its last step
 * loads or creates the settings file.
 */
using UnityEngine;
using System.Collections;

using System;
using System.IO;

public class clSoundManager : MonoBehaviour
{
	/// <summary>
	/// Number of calls mLoadAudio needs, one per switch case: music list, sound list, settings
	/// file. mLoadAudio returns true once pLoadStep reaches this value.
	/// </summary>
	public const int	cLOAD_AUDIO_STEP_COUNT	= 3;

	/// <summary>
	/// One playback slot. pPaused marks a slot that this class paused, so a resume restarts only
	/// slots paused here and never ones that were stopped.
	/// </summary>
	public struct stAudioSource
	{
		/// <summary>
		/// Set to -1 in Awake and by the private mStopSound. Set to 0 by mReset and mStopSound().
		/// Positive values come from pSoundID.
		/// </summary>
		public int				pID;
		public bool				pPaused;
		public AudioSource		pSource;
	}

	/// <summary>
	/// Incremented before each sound start, so the first sound gets ID 1. Valid IDs are therefore
	/// positive, and -1 means no sound was started.
	/// </summary>
	private int						pSoundID;
	private string					pFilePath;
	/// <summary>
	/// Can-play flags and default volumes for music and sounds. Only the two flags are written to
	/// and read from pFilePath; the volumes are never saved.
	/// </summary>
	private clSoundManagerDefs.stCapabilities	pCapabilities;
	/// <summary>
	/// Its length equals the number of AudioSource components present at Awake. With a single
	/// component there is only the music slot, and every sound request fails.
	/// </summary>
	private stAudioSource[]			pAudio		= null;
	/// <summary>
	/// Null until mLoadAudio step 0 (music) or step 1 (sounds) has run. Methods that index these
	/// lists throw before then.
	/// </summary>
	private UnityEngine.Object[]	pMusicList	= null;
	private UnityEngine.Object[]	pSoundList	= null;
	private	int						pLoadStep	= 0;

	// ---------------------------------------------------------------
	// Name			:	Awake
	// Description	:	This function is called when the scene start.
	// ---------------------------------------------------------------
	private void Awake ()
	{
		int	i	= 0;

		// Each struct starts with pPaused false; the loop below fills in the source and pID.
		this.pAudio	= new stAudioSource[GetComponents<AudioSource> ().Length];

		foreach ( AudioSource _source in GetComponents<AudioSource> () )
		{
			this.pAudio[i].pID		= -1;
			this.pAudio[i].pSource	= _source;

			i++;
		}

		// Only the path is built here. The file itself is first touched in mLoadAudio step 2,
		// through mInitiate.
		this.pFilePath	= clAuxFunctions.mGetApplicationSavePath () + clSoundManagerDefs.cSOUND_DATA_FILENAME;
		this.pCapabilities	= new clSoundManagerDefs.stCapabilities ( true, 1.0f );
	}

	// ---------------------------------------------------------------
	// Name			:	mFader
	// Description	:	This function fade the sound playing.
	// ---------------------------------------------------------------
	private IEnumerator mFader ( int aIdx, float aFrequency, float aAmount )
	{
		// Each pass waits aFrequency seconds, then lowers the volume by aAmount. For example,
		// volume 1.0 with aAmount 0.25 and aFrequency 0.1 reaches zero on the fourth pass, about
		// 0.4 seconds in.
		yield return new WaitForSeconds ( aFrequency );

		// A slot whose clip was cleared by a stop call ends the chain without touching the source.
		// The check tests only that some clip is present, so a new clip started in the slot keeps
		// being faded.
		if ( this.pAudio[aIdx].pSource.clip != null )
		{
			this.pAudio[aIdx].pSource.volume	-= aAmount;

			// AudioSource.volume is clamped to 0..1, so subtracting past zero gives exactly 0 and
			// takes the stop branch.
			if ( this.pAudio[aIdx].pSource.volume > 0.0f )
			{
				StartCoroutine ( this.mFader ( aIdx, aFrequency, aAmount ) );
			}
			else
			{
				this.pAudio[aIdx].pSource.Stop ();
				this.pAudio[aIdx].pSource.clip	= null;
			}
		}
	}

	// ---------------------------------------------------------------
	// Name			:	mGetMusicIndexByName
	// Description	:	Search the music in the list by the name.
	// ---------------------------------------------------------------
	private int mGetMusicIndexByName ( string aName )
	{
		// Linear ordinal search; with duplicate names the first match wins. The -1 for a missing
		// name is dropped by the range check in the play methods, so an unknown name is silently
		// ignored.
		for ( int i = 0, _count = this.pMusicList.Length; i < _count; i++ )
		{
			if ( String.CompareOrdinal ( this.pMusicList[i].name, aName ) == 0 )
			{
				return i;
			}
		}

		return -1;
	}

	// ---------------------------------------------------------------
	// Name			:	mGetSoundIndexByName
	// Description	:	Search the sound in the list by the name.
	// ---------------------------------------------------------------
	private int mGetSoundIndexByName ( string aName )
	{
		for ( int i = 0, _count = this.pSoundList.Length; i < _count; i++ )
		{
			if ( String.CompareOrdinal ( this.pSoundList[i].name, aName ) == 0 )
			{
				return i;
			}
		}

		return -1;
	}

	// ---------------------------------------------------------------
	// Name			:	mInitiate
	// Description	:	Initialize the SoundManager structures, if there is not a data file, create one.
	// ---------------------------------------------------------------
	private void mInitiate ()
	{
		// On the web player nothing is loaded or saved, so the capabilities keep the defaults set
		// in Awake.
		if ( Application.isWebPlayer )
		{
			return;
		}

		if ( System.IO.File.Exists ( this.pFilePath ) )
		{
			this.mLoadData ();
		}
		else
		{
			// On first run the file does not exist yet, so it is created holding the current
			// default flags.
			this.mSaveData ();
		}
	}

	// ---------------------------------------------------------------
	// Name			:	mReset
	// Description	:	Reset the states, variables and stop the playing.
	// ---------------------------------------------------------------
	public void mReset ()
	{
		// Only slots that hold a clip are stopped and cleared. Here pID becomes 0 rather than the
		// -1 set by the private mStopSound.
		if ( this.pAudio[0].pSource != null && this.pAudio[0].pSource.clip != null )
		{
			this.pAudio[0].pSource.Stop ();
			this.pAudio[0].pID				= 0;
			this.pAudio[0].pPaused			= false;
			this.pAudio[0].pSource.clip	= null;
		}

		for ( int i = 1, _count = this.pAudio.Length; i < _count; i++ )
		{
			if ( this.pAudio[i].pSource != null && this.pAudio[i].pSource.clip != null )
			{
				this.pAudio[i].pSource.Stop ();
				this.pAudio[i].pID				= 0;
				this.pAudio[i].pPaused			= false;
				this.pAudio[i].pSource.clip	= null;
			}
		}
	}

	// ---------------------------------------------------------------
	// Name			:	mPlayMusic
	// Description	:	Start to play a music of the list.
	// ---------------------------------------------------------------
	public void mPlayMusic ( int aIdx, bool aLoop, int aTimeSamples )
	{
		// An index of -1 from a failed name lookup, or disabled music, makes the call a no-op and
		// leaves any current music unchanged.
		if ( this.pCapabilities.pMusic.pCanPlay && aIdx > -1 && aIdx < this.pMusicList.Length )
		{
			// A paused or finished clip is not stopped first; it is simply replaced below.
			if ( this.pAudio[0].pSource.clip != null && this.pAudio[0].pSource.isPlaying )
			{
				this.pAudio[0].pSource.Stop ();
				this.pAudio[0].pSource.clip	= null;
			}

			this.pAudio[0].pPaused			= false;
			this.pAudio[0].pSource.clip		= (AudioClip)this.pMusicList[aIdx];
			this.pAudio[0].pSource.loop		= aLoop;
			this.pAudio[0].pSource.volume	= this.pCapabilities.pMusic.pVolume;
			// Start offset in samples; 0 plays from the beginning.
			this.pAudio[0].pSource.timeSamples	= aTimeSamples;
			this.pAudio[0].pSource.Play ();
		}
	}

	public void mPlayMusic ( string aName, bool aLoop, int aTimeSamples )
	{
		int		_idx	= this.mGetMusicIndexByName ( aName );

		this.mPlayMusic ( _idx, aLoop, aTimeSamples );
	}

	// ---------------------------------------------------------------
	// Name			:	mStopMusic
	// Description	:	Stop to play a music of the list.
	// ---------------------------------------------------------------
	public void mStopMusic ( string aName )
	{
		// Only the current music is stopped, and only if its clip name matches aName ordinally.
		if ( this.pAudio[0].pSource.clip != null && String.CompareOrdinal ( this.pAudio[0].pSource.clip.name, aName ) == 0 )
		{
			this.pAudio[0].pSource.Stop ();
			this.pAudio[0].pSource.clip	= null;
		}
	}

	// ---------------------------------------------------------------
	// Name			:	mStopMusic
	// Description	:	Stop to play a music.
	// ---------------------------------------------------------------
	public void mStopMusic ()
	{
		if ( this.pAudio[0].pSource.clip != null )
		{
			this.pAudio[0].pSource.Stop ();
			this.pAudio[0].pSource.clip = null;
		}
	}
	
	// ---------------------------------------------------------------
	// Name			:	mPauseMusic
	// Description	:	Stop/Resume to play a music.
	// ---------------------------------------------------------------
	public void mPauseMusic ( string aName, bool aPause )
	{
		bool	_play	= true;

		if ( this.pAudio[0].pSource.clip != null && String.CompareOrdinal ( this.pAudio[0].pSource.clip.name, aName ) == 0 )
		{
			switch ( aPause )
			{
				case false :
				{
					// Resume only restarts music this class paused, so music that was stopped or
					// has finished stays silent.
					if ( this.pAudio[0].pPaused )
					{
						this.pAudio[0].pPaused	= false;
						this.pAudio[0].pSource.Play ();
					}
				} break;

				case true :
				{
					if ( aPause == _play )
					{
						// Only music that is actually playing is paused, which keeps pPaused true
						// only for slots paused here.
						if ( this.pAudio[0].pSource.isPlaying )
						{
							this.pAudio[0].pPaused	= true;
							this.pAudio[0].pSource.Pause ();
						}
					}
				} break;
			}
		}
	}

	public void mPauseMusic ( bool aPause )
	{
		if ( this.pAudio[0].pSource.clip != null )
		{
			// Passes the current clip's own name, so the name check in the overload always
			// matches.
			this.mPauseMusic ( this.pAudio[0].pSource.clip.name, aPause );
		}
	}

	// ---------------------------------------------------------------
	// Name			:	mPlaySound
	// Description	:	Start to play a sound of the list.
	// ---------------------------------------------------------------
	private int mPlaySound ( int aIdx, bool aLoop, float aDelay, float aVolume )
	{
		if ( this.pCapabilities.pSound.pCanPlay && aIdx > -1 && aIdx < this.pSoundList.Length )
		{
			// Takes the first sound slot that is not playing. A paused slot reports isPlaying
			// false, so a new sound can take it and drop the paused one.
			for ( int i = 1; i < this.pAudio.Length ; i++ )
			{
				if ( !this.pAudio[i].pSource.isPlaying )
				{
					this.pSoundID++;
					this.pAudio[i].pID			= this.pSoundID;
					this.pAudio[i].pPaused		= false;
					this.pAudio[i].pSource.clip	= (AudioClip)this.pSoundList[aIdx];
					this.pAudio[i].pSource.loop	= aLoop;
					this.pAudio[i].pSource.volume	= aVolume;

					// A positive delay schedules the start; zero or a negative value starts at
					// once.
					if ( aDelay > 0.0 )
					{
						this.pAudio[i].pSource.PlayDelayed ( aDelay );
					}
					else
					{
						this.pAudio[i].pSource.Play ();
					}

					return this.pAudio[i].pID;
				}
			}
			
			// Reached only when every sound slot is busy. The request is dropped and -1 is
			// returned.
			Debug.Log ( "SoundManager: Need More AudioSource!!!" );
		}

		return -1;
	}

	public void mPlaySound ( int aIdx )
	{
		this.mPlaySound ( aIdx, false, 0.0f, this.pCapabilities.pSound.pVolume );
	}

	public void mPlaySound ( int aIdx, bool aLoop )
	{
		this.mPlaySound ( aIdx, aLoop, 0.0f, this.pCapabilities.pSound.pVolume );
	}

	public void mPlaySound ( int aIdx, float aDelay )
	{
		this.mPlaySound ( aIdx, false, aDelay, this.pCapabilities.pSound.pVolume );
	}

	public void mPlaySound ( int aIdx, float aDelay, float aVolume )
	{
		// aVolume is a percentage of the default sound volume. Example: default 0.8 and 50 give
		// 0.4. A value of 150 clamps to 100 and gives 0.8, and any negative value gives 0.
		aVolume	= Mathf.Clamp ( aVolume, 0, 100 );

		aVolume	= aVolume > .0f ? ( pCapabilities.pSound.pVolume * aVolume ) / 100f : 0f;

		this.mPlaySound ( aIdx, false, aDelay, aVolume );
	}

	public void mPlaySound ( string aName )
	{
		int _idx	= this.mGetSoundIndexByName ( aName );

		this.mPlaySound ( _idx, false, 0.0f, this.pCapabilities.pSound.pVolume );
	}

	public void mPlaySound ( int aIdx, bool aLoop, ref int aSoundID )
	{
		// aSoundID receives the new ID, or -1 if nothing started. It can be passed to
		// mStopSound(aIdx, id) or mIsSoundPlaying(aIdx, id).
		aSoundID	= this.mPlaySound ( aIdx, aLoop, 0.0f, this.pCapabilities.pSound.pVolume );
	}

	// ---------------------------------------------------------------
	// Name			:	mStopSound
	// Description	:	Stop to play a sound of the list.
	// ---------------------------------------------------------------
	private void mStopSound ( string aName, int aSoundID )
	{
		int		_idx	= -1;

		// A non-negative ID selects the slot by ID alone, and aName is then ignored. Otherwise the
		// first slot whose clip has that name is chosen. Either way only one slot is stopped, so
		// other instances of the same clip keep playing.
		if ( aSoundID > -1 )
		{
			for ( int i = 1, _count = this.pAudio.Length; i < _count ; i++ )
			{
				if ( this.pAudio[i].pSource != null && this.pAudio[i].pSource.clip != null && this.pAudio[i].pID == aSoundID )
				{
					_idx	= i;
					break;
				}
			}
		}
		else
		{
			for ( int i = 1, _count = this.pAudio.Length; i < _count ; i++ )
			{
				if ( this.pAudio[i].pSource != null && this.pAudio[i].pSource.clip != null && String.CompareOrdinal ( this.pAudio[i].pSource.clip.name, aName ) == 0 )
				{
					_idx	= i;
					break;
				}
			}
		}
			
		if ( _idx > -1 )
		{
			this.pAudio[_idx].pID	= -1;
			this.pAudio[_idx].pSource.Stop ();
			this.pAudio[_idx].pSource.clip	= null;
		}
	}

	public void mStopSound ( int aIdx )
	{
		// aIdx is not range-checked, so an index outside pSoundList throws.
		string	_name	= this.pSoundList[aIdx].name;

		this.mStopSound ( _name, -1 );
	}

	public void mStopSound ( int aIdx, int aSoundID )
	{
		string	_name	= this.pSoundList[aIdx].name;

		this.mStopSound ( _name, aSoundID );
	}

	/// <summary>
	/// Stops every sound slot but leaves the music slot alone.
	/// </summary>
	public void mStopSound ()
	{
		for ( int i = 1, _count = this.pAudio.Length; i < _count; i++ )
		{
			if ( this.pAudio[i].pSource != null && this.pAudio[i].pSource.clip != null )
			{
				this.pAudio[i].pSource.Stop ();
				this.pAudio[i].pID				= 0;
				this.pAudio[i].pPaused			= false;
				this.pAudio[i].pSource.clip	= null;
			}
		}
	}

	// ---------------------------------------------------------------
	// Name			:	mPauseSound
	// Description	:	Stop/Resume to play a sound.
	// ---------------------------------------------------------------
	public void mPauseSound ( bool aPause )
	{
		bool	_play	= true;

		for ( int i = 1, _count = this.pAudio.Length; i < _count; i++ )
		{
			if ( this.pAudio[i].pSource != null && this.pAudio[i].pSource.clip != null )
			{
				switch ( aPause )
				{
					case false :
					{
						// Same rule as mPauseMusic: resume only slots paused here, and pause only
						// slots that are playing.
						if ( this.pAudio[i].pPaused )
						{
							this.pAudio[i].pPaused	= false;
							this.pAudio[i].pSource.Play ();
						}
					} break;

					case true :
					{
						if ( aPause == _play )
						{
							if ( this.pAudio[i].pSource.isPlaying )
							{
								this.pAudio[i].pPaused	= true;
								this.pAudio[i].pSource.Pause ();
							}
						}
					} break;
				}
			}
		}
	}

	public void mPause ( bool aPause )
	{
		this.mPauseMusic ( aPause );
		this.mPauseSound ( aPause );
	}

	// ---------------------------------------------------------------
	// Name			:	mSoundFader
	// Description	:	Fade the volume to stop the sound playing.
	// ---------------------------------------------------------------
	public void mSoundFader ( int aIdx, float aFrequency, float aAmount )
	{
		// aIdx 0 always selects the music slot. Any other value is an index into pSoundList, not a
		// slot index.
		if ( aIdx == 0 )
		{
			if ( this.pAudio[0].pSource.clip != null )
			{
				StartCoroutine ( this.mFader ( 0, aFrequency, aAmount ) );
			}
		}
		else
		{
			string	_name	= this.pSoundList[aIdx].name;

			// Every slot currently holding that clip gets its own fade chain.
			for ( int i = 1, _count = this.pAudio.Length; i < _count; i++ )
			{
				if ( this.pAudio[i].pSource.clip != null && String.CompareOrdinal ( this.pAudio[i].pSource.clip.name, _name ) == 0 )
				{
					StartCoroutine( this.mFader ( i, aFrequency, aAmount ) );
				}
			}
		}
	}

	// ---------------------------------------------------------------
	// Name			:	mSetCapabilities
	// Description	:	Set the state capabilities that Music and Sound can play.
	// ---------------------------------------------------------------
	public void mSetCapabilities ( bool aCanPlayMusic, bool aCanPlaySound, bool aSaveData )
	{
		// Changing the flags only blocks future play calls; anything already playing keeps going.
		this.pCapabilities.pMusic.pCanPlay	= aCanPlayMusic;
		this.pCapabilities.pSound.pCanPlay	= aCanPlaySound;

		if ( aSaveData )
		{
			this.mSaveData ();
		}
	}

	// ---------------------------------------------------------------
	// Name			:	mSetMusicCapabilities
	// Description	:	Set the state capabilities that Music can play.
	// ---------------------------------------------------------------
	public void mSetMusicCapabilities ( bool aSaveData )
	{
		// Toggles the music flag and keeps the sound flag as it is.
		this.mSetCapabilities ( !this.pCapabilities.pMusic.pCanPlay, this.pCapabilities.pSound.pCanPlay, aSaveData );
	}
	
	public void mSetMusicCapabilities ( bool aCanPlayMusic, bool aSaveData )
	{
		this.mSetCapabilities ( aCanPlayMusic, this.pCapabilities.pSound.pCanPlay, aSaveData );
	}
	
	public bool mGetMusicCapabilities ()
	{
		return this.pCapabilities.pMusic.pCanPlay;
	}

	// ---------------------------------------------------------------
	// Name			:	mSetSoundCapabilities
	// Description	:	Set the state capabilities that Sound can play.
	// ---------------------------------------------------------------
	public void mSetSoundCapabilities ( bool aSaveData )
	{
		this.mSetCapabilities ( this.pCapabilities.pMusic.pCanPlay, !this.pCapabilities.pSound.pCanPlay, aSaveData );
	}
	
	public void mSetSoundCapabilities ( bool aCanPlaySound, bool aSaveData )
	{
		this.mSetCapabilities ( this.pCapabilities.pMusic.pCanPlay, aCanPlaySound, aSaveData );
	}

	public bool mGetSoundCapabilities ()
	{
		return this.pCapabilities.pSound.pCanPlay;
	}

	// ---------------------------------------------------------------
	// Name			:	mSetMusicVolume
	// Description	:	Set the default Music volume.
	// ---------------------------------------------------------------
	public void mSetMusicVolume ( float aVolume )
	{
		// Updates both the default and the live music source. pVolume stores the raw value, while
		// the source clamps its own volume to 0..1.
		this.pCapabilities.pMusic.pVolume	= aVolume;
		this.pAudio[0].pSource.volume		= aVolume;
	}

	// ---------------------------------------------------------------
	// Name			:	mSetMusicVolume
	// Description	:	Set a music volume.
	// ---------------------------------------------------------------
	public void mSetMusicVolume ( int aIdx, float aVolume )
	{
		// aIdx is a pAudio slot index, not a music list index.
		this.pAudio[aIdx].pSource.volume	= aVolume;
	}

	public float mGetMusicVolume ()
	{
		// Returns the live source volume, which a fade may have lowered, not the stored default.
		if ( this.pAudio[0].pSource.clip != null )
		{
			return this.pAudio[0].pSource.volume;
		}

		return 0.0f;
	}

	public void mSetPitchMusic ( float aValue )
	{
		// The pitch is applied only while music is playing.
		if ( this.pAudio[0].pSource != null && this.pAudio[0].pSource.clip != null && this.pAudio[0].pSource.isPlaying )
		{
			this.pAudio[0].pSource.pitch = aValue;
		}
	}

	// ---------------------------------------------------------------
	// Name			:	mSetSoundVolume
	// Description	:	Set the default Sound volume.
	// ---------------------------------------------------------------
	public void mSetSoundVolume ( float aVolume )
	{
		this.pCapabilities.pSound.pVolume	= aVolume;

		for ( int i = 1, _count = this.pAudio.Length; i < _count; i++ )
		{
			// Idle slots are set too, although mPlaySound overwrites a slot's volume when it
			// starts a sound.
			this.pAudio[i].pSource.volume	= aVolume;
		}
	}

	// ---------------------------------------------------------------
	// Name			:	mSetSoundVolume
	// Description	:	Set a sound volume.
	// ---------------------------------------------------------------
	public void mSetSoundVolume ( int aIdx, float aVolume )
	{
		string	_name	= this.pSoundList[aIdx].name;

		// Values above the default sound volume are silently ignored. Only slots currently holding
		// the named clip change.
		if ( aVolume <= this.pCapabilities.pSound.pVolume )
		{
			for ( int i = 1, _count = this.pAudio.Length; i < _count; i++ )
			{
				if ( this.pAudio[i].pSource.clip != null && String.CompareOrdinal ( this.pAudio[i].pSource.clip.name, _name ) == 0 )
				{
					this.pAudio[i].pSource.volume	= aVolume;
				}
			}
		}
	}

	// ---------------------------------------------------------------
	// Name			:	mIsSoundPlaying
	// Description	:	Check if a specific sound is playing.
	// ---------------------------------------------------------------
	public bool mIsSoundPlaying ( int aIdx )
	{
		for ( int i = 1, _count = this.pAudio.Length; i < _count; i++ )
		{
			// The first slot holding the clip decides the result, so other instances of the same
			// clip are not checked.
			if ( this.pAudio[i].pSource.clip != null && String.CompareOrdinal ( this.pAudio[i].pSource.clip.name, this.pSoundList[aIdx].name ) == 0 )
			{
				return this.pAudio[i].pSource.isPlaying;
			}
		}

		return false;
	}

	public bool mIsSoundPlaying ( int aIdx, int aSoundID )
	{
		for ( int i = 1, _count = this.pAudio.Length; i < _count; i++ )
		{
			// Both the clip name and the instance ID must match.
			if ( this.pAudio[i].pSource.clip != null && String.CompareOrdinal ( this.pAudio[i].pSource.clip.name, this.pSoundList[aIdx].name ) == 0 && this.pAudio[i].pID == aSoundID )
			{
				return this.pAudio[i].pSource.isPlaying;
			}
		}
		
		return false;
	}

	// ---------------------------------------------------------------
	// Name			:	mGetMusicPlayingTime
	// Description	:	Get the music AudioClip.time.
	// ---------------------------------------------------------------
	public float mGetMusicPlayingTime ()
	{
		if ( this.pAudio[0].pSource.clip != null && this.pAudio[0].pSource.isPlaying )
		{
			// Position in seconds. It is 0 whenever the music is paused or stopped, not only at
			// the start.
			return this.pAudio[0].pSource.time;
		}

		return 0;
	}

	// ---------------------------------------------------------------
	// Name			:	mIsMusicPlaying
	// Description	:	Check if a music is playing.
	// ---------------------------------------------------------------
	public bool mIsMusicPlaying ()
	{
		if ( this.pAudio[0].pSource.clip != null )
		{
			return this.pAudio[0].pSource.isPlaying;
		}

		return false;
	}

	public bool mIsMusicPlaying ( string aName )
	{
		if ( this.pAudio[0].pSource.clip != null && String.CompareOrdinal ( this.pAudio[0].pSource.clip.name, aName ) == 0 )
		{
			return this.pAudio[0].pSource.isPlaying;
		}

		return false;
	}

	// ---------------------------------------------------------------
	// Name			:	mLoadData
	// Description	:	Load Variables from the data binary file.
	// ---------------------------------------------------------------
	public bool mLoadData ()
	{
		// Returns true only when both flags were read. If reading fails partway, a value already
		// read is kept; the finally block closes the stream.
		bool					_result		= false;
		FileStream				_file		= null;
		BinaryReader			_reader		= null;

		try
		{
			// FileMode.Open throws when the file is missing; the exception is logged and false is
			// returned.
			_file	= new FileStream ( this.pFilePath, FileMode.Open );

			_reader	= new BinaryReader ( _file );

			if ( _reader != null )
			{
				// Configurations
				this.pCapabilities.pMusic.pCanPlay		= _reader.ReadBoolean ();
				this.pCapabilities.pSound.pCanPlay		= _reader.ReadBoolean ();


				_result	= true;
			}

			_reader.Close ();

			_file.Close ();
		}
		catch ( Exception e )
		{
			Debug.Log ( "clSoundManager::mLoadData -> Exception: " + e.ToString () );
		}
		finally
		{
			// Closing a stream that is already closed has no further effect, so this is harmless
			// after a normal close.
			_file?.Close ();
		}

		return _result;
	}

	// ---------------------------------------------------------------
	// Name			:	mSaveData
	// Description	:	Save Variables to the data binary file.
	// ---------------------------------------------------------------
	public bool mSaveData ()
	{
		bool					_result		= false;
		FileStream				_file		= null;
		BinaryWriter			_writer		= null;

		try
		{
			// FileMode.Create truncates an existing file or creates a new one.
			_file	= new FileStream ( this.pFilePath, FileMode.Create );

			_writer	= new BinaryWriter ( _file );


			// Configurations
			_writer.Write ( this.pCapabilities.pMusic.pCanPlay );
			_writer.Write ( this.pCapabilities.pSound.pCanPlay );

			
			_writer.Close ();

			_file.Close ();

			// Set only after both writes and both closes succeed.
			_result	= true;
		}
		catch ( Exception e )
		{
			Debug.Log ( "clSoundManager::mSaveData -> Exception: " + e.ToString () );
		}
		finally
		{
			_file?.Close ();
		}

		return _result;
	}

	// ---------------------------------------------------------------
	// Name			:	mLoadAudio
	// Description	:	Configure the audio list.
	// ---------------------------------------------------------------
	public bool mLoadAudio ()
	{
		// Each call runs one step. Calls after the third match no case and just return true again.
		switch ( this.pLoadStep )
		{
			case 0 :
			{
				this.pMusicList	= Resources.LoadAll ( "Musics", typeof ( AudioClip ) );

				this.pLoadStep++;
			} break;

			case 1 :
			{
				this.pSoundList	= Resources.LoadAll ( "Sounds", typeof ( AudioClip ) );

				this.pLoadStep++;
			} break;

			case 2 :
			{
				// Needs pFilePath from Awake. It either applies the saved flags or writes the
				// current ones.
				this.mInitiate ();

				this.pLoadStep++;
			} break;
		}

		return this.pLoadStep >= cLOAD_AUDIO_STEP_COUNT;
	}
}
