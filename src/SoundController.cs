/*
 * A singleton kept across scene loads that plays effects on a pool of AudioSource children and
 * music on one serialized source. Play maps a SoundType to a clip in the SoundReference and sends
 * it down a one-shot, loop or music path. One-shots and loops borrow a source from the free list,
 * creating one from the prefab when it is empty, and stopAudioSource resets the source and returns
 * it. A coroutine returns one-shot sources once the clip ends, while loops run until StopPlay,
 * SoundOff or StopAllSounds. instance stays null until Awake has run.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class SoundController : MonoBehaviour {


	[SerializeField]
	private AudioSource	_musicAudioSource ;
	/// <summary>
	/// Taken from the pool in Awake and kept out of both lists below, so button clicks have their
	/// own source whose volume doubles as the effect mute.
	/// </summary>
	private AudioSource	_buttonClickAudioSource ;

	/// <summary>
	/// An idle source waits in _freeAudioSource; playClipGetSource puts a lent one into
	/// _useAudioSource, and stopAudioSource moves it back after resetting it.
	/// </summary>
	private List< AudioSource > _freeAudioSource = new List<AudioSource>();
	private List< AudioSource > _useAudioSource = new List<AudioSource>();
	
	[SerializeField]
	private SoundReference _clipList = new SoundReference();
	
	private Transform _myTransform;
	
	[SerializeField]
	private GameObject soundSourcePrefab;
	
	
	
	/// <summary>
	/// Checked by PlayButtonClick, the playOnce overload that takes a volume, and playLoop, whereas
	/// the one-argument playOnce reads GameFacade.globalValues.soundPlay instead.
	/// </summary>
	private bool _soundOn = true;
	/// <summary>
	/// Running count of sources created by getAudiosource, used only to name them "audio 1", "audio
	/// 2" and so on.
	/// </summary>
	int i;
	
	private static SoundController _instance;
	public static SoundController instance
	{
		get
		{
			return _instance;
		}
	}

	void Awake () {

		// A scene that holds the controller again keeps the one already kept across scene loads.
		if( _instance != null && _instance != this )
		{
			Destroy( gameObject ) ;
			return ;
		}
		Debug.Log ("GameFacade.globalValues.musicPlay = "+ GameFacade.globalValues.musicPlay) ;
		_myTransform = transform;

		_instance = this;
		
		// The click source is taken before SoundOn or SoundOff runs, because both set its volume.
		_buttonClickAudioSource	= getAudiosource() ;

		if( GameFacade.globalValues.soundPlay )
		{
			SoundOn() ;
		}
		else
		{
			SoundOff() ;
		}

		if( GameFacade.globalValues.musicPlay )
		{
			MusicOn() ;
		}
		else
		{
			MusicOff() ;
		}
		DontDestroyOnLoad (gameObject) ;
	}
	
	public void MusicOff()
	{
		Debug.Log ("Music off") ;
		// Music is muted by volume only; the clip keeps playing, so MusicOn brings it back at the
		// point it has reached.
		_musicAudioSource.volume = 0f ;
	}
	
	public void MusicOn()
	{
		_musicAudioSource.volume = 0.9f ;
	}
	
	public void SoundOff()
	{
		// Iterates from the end because stopAudioSource removes the entry from _useAudioSource,
		// which would otherwise shift the indices still to be visited.
		for( int i = _useAudioSource.Count - 1 ; i >= 0 ; i-- )
		{
			if( _useAudioSource != null )
			{
				if( _useAudioSource[i] != null )
				{
					Debug.Log ("index = " + i ) ;
					stopAudioSource( _useAudioSource[ i ] ) ;
				}
			}
		}
		StopPlay (SoundType.Helicopter) ;
		StopPlay (SoundType.Quadbike) ;
		StopPlay (SoundType.TankEngine) ;
		_buttonClickAudioSource.volume = 0f ;
		
		_soundOn = false ;
	}
	
	public void SoundOn()
	{
		_buttonClickAudioSource.volume = 1f ;
		_soundOn = true ;
	}
	
	public void Play(SoundType type)
	{
		switch( type )
		{
			case SoundType.MissleCollision:
			{
				// Random.Range with int bounds excludes the upper one, so with three clips i is 0,
				// 1 or 2; the array must hold at least one clip.
				int i = Random.Range( 0 , _clipList.MissleShoot.Length ) ;
				playOnce(_clipList.MissleShoot[i] , 0.005f) ;
				break ;
			}
			case SoundType.VehicleExploding:
			{
				playOnce(_clipList.VehicleExploding) ;
				break ;
			}
			case SoundType.TreeExploding:
			{	
				playOnce(_clipList.TreeExploding) ;
				break ;
			}
			case SoundType.TankStart	:  
			{
				// Both clips start in the same frame: the start clip once, the engine clip as a
				// loop.
				playOneAfterAnother(_clipList.TankStart , _clipList.TankEngine , true) ;
				break ;
			}
			case SoundType.Laser	: 
			{
				playOnce(_clipList.Laser , 0.4f) ;
				break ;
			}
			case SoundType.Shotgun	: 
			{
				playOnce(_clipList.Shotgun) ;
				break ;
			}
			case SoundType.MissleShoot	: 
			{
				// MissleShoot plays the MissleOvercharge clip, while MissleCollision draws from
				// the MissleShoot array.
				playOnce(_clipList.MissleOvercharge) ;
				break ;
			}
			case SoundType.MissleHitBuilding : 
			{
				playOnce(_clipList.MissleHitBuilding) ;
				break ;
			}
			case SoundType.ChangeWeapon	: 
			{
				playOnce(_clipList.ChangeWeapon) ;
				break ;
			}
			case SoundType.EnterWater	: 
			{
				playOnce(_clipList.EnterWater) ;
				break ;
			}
			case SoundType.FlameTrower	:  
			{
				playOnce(_clipList.FlameTrower , 0.4f) ;
				break ;
			}
			case SoundType.SmashSoldier	: 
			{
				playOnce(_clipList.SmashSoldier) ;
				break ;
			}
			case SoundType.SoldierYelling:
			{
				playOnce(_clipList.SoldierYelling ,0.6f) ;
				break ;
			}
			case SoundType.RobotStart:  
			{
				playOnce(_clipList.RobotStart ,1) ;
				break ;
			}
			case SoundType.Helicopter   : 
			{
				// Helicopter and Quadbike loop until StopPlay or SoundOff; a SoundType without a
				// case here, such as TankEngine, plays nothing.
				playLoop(_clipList.Helicopter) ;
				break ;
			}
			case SoundType.Quadbike   : 
			{
				playLoop(_clipList.Quadbike) ;
				break ;
			}
			case SoundType.FighterJet	: 
			{
				playOnce(_clipList.FighterJet) ;
				break ;
			}
			case SoundType.ButtonClick	: 
			{
				PlayButtonClick() ;
				break ;
			}
			case SoundType.CutScene	: 
			{
				playOnce(_clipList.CutScene) ;
				break ;
			}
			case SoundType.HealthPickUp	: 
			{
				playOnce(_clipList.HealthPickUp) ;
				break ;
			}
			case SoundType.HelicopterShoot	:  
			{
				playOnce(_clipList.HelicopterShoot , 0.7f) ;
				break ;
			}
			case SoundType.StartLevel	: 
			{
				playOnce(_clipList.StartLevel) ;
				break ;
			}
			case SoundType.ObjectExploding	:  
			{
				playOnce(_clipList.ObjectExploding ,0.7f )  ;
				break ;
			}
			case SoundType.QuadbikeShoot	: 
			{
				playOnce(_clipList.QuadbikeShoot ) ;
				break ;
			}
			case SoundType.SoldierCommand :
			{
				playOnce(_clipList.SoldierCommand ) ;
				break ;
			}
			case SoundType.Lose :
			{
				playOnce(_clipList.Lose ) ;
				break ;
			}
			case SoundType.Win :
			{
				playOnce(_clipList.Win ) ;
				break ;
			}
			case SoundType.TankExploding: 
			{
				playOnce( _clipList.TankExploding ) ;
				break ;
			}
			case SoundType.JungleMusic	: 
			{
				// Music types bypass both sound flags, so whether music is heard depends only on
				// the volume set by MusicOn or MusicOff.
				playMusic( _clipList.JungleMusic ) ;
				break ;
			}
			case SoundType.CityMusic:
			{
				playMusic( _clipList.CityMusic ) ;
				break ;
			}
			case SoundType.DesertMusic: 
			{
				playMusic( _clipList.DesertMusic ) ;
				break ;
			}
			case SoundType.MarsMusic: 
			{
				playMusic( _clipList.MarsMusic ) ;
				break ;
			}
			case SoundType.MenuMusic: 
			{
				playMusic( _clipList.MenuMusic ) ;
				break ;
			}
			case SoundType.SnowMusic	: 
			{
				playMusic( _clipList.SnowMusic ) ;
				break ;
			}
			case SoundType.SpaceMusic: 
			{
				playMusic( _clipList.SpaceMusic ) ;
				break ;

			}
			case SoundType.WarzoneMusic	: 
			{
				playMusic( _clipList.WarzoneMusic ) ;
				break ;
			}

		}
	}
	
	public void StopPlay(SoundType type)
	{
		// Only TankEngine, Helicopter and Quadbike map to a clip here, and in-use sources are
		// compared with it by clip name rather than by reference.
		AudioClip clip = new AudioClip() ;
		switch( type )
		{
			case SoundType.TankEngine	: 
			{
				clip = _clipList.TankEngine ;
				break ;
			}
			case SoundType.Helicopter	: 
			{
				clip = _clipList.Helicopter ;
				break ;
			}
			case SoundType.Quadbike	: 
			{
				clip = _clipList.Quadbike ;
				break ;
			}
		}
		for( int i = 0 ; i < _useAudioSource.Count ; i++ )
		{
			// An in-use source with no clip is dropped from _useAudioSource without going back to
			// the free list.
			if(  _useAudioSource[ i ].clip == null ) 
			{ 
				_useAudioSource.Remove( _useAudioSource[ i ] );
			}
			else
				if( _useAudioSource[ i ].clip.name == clip.name )
				{
					
					stopAudioSource( _useAudioSource[ i ] ) ;
				}
		}
	}
	
	public void StopAllSounds()
	{
		// Runs backwards for the same reason as in SoundOff: each stop removes the current entry.
		for( int i = _useAudioSource.Count - 1 ; i >= 0 ; i-- )
		{
			stopAudioSource( _useAudioSource[ i ] ) ;
		}
	}
	
	void playOnce( AudioClip clip )
	{
		Debug.Log ("playOnce GameFacade.globalValues.soundPlay " + GameFacade.globalValues.soundPlay);
		// This overload checks the global soundPlay flag rather than _soundOn.
		if( !GameFacade.globalValues.soundPlay )
		{
			return ;
		}
		
		AudioSource source = getAudiosource() ;
		
		source.volume = 1 ;
		playClipGetSource( clip , source ) ;
		
		
		// The source goes back to the pool after the clip's length in seconds, so a 2.5 s clip
		// frees its source 2.5 s of game time later.
		StartCoroutine( stopAfter( source , clip.length ) ) ;
	}
	
	void PlayButtonClick()
	{
		if( !_soundOn )
		{
			return ;
		}
		// The dedicated source is given the click clip each time, and Play restarts it if a click
		// is still sounding.
		_buttonClickAudioSource.clip = _clipList.ButtonClick ;
		_buttonClickAudioSource.Play() ;
	}
	void playOnce( AudioClip clip , float volume )
	{
		if( !_soundOn )
		{
			return ;
		}
		AudioSource source = getAudiosource() ;
		source.volume = volume ;
		playClipGetSource( clip , source ) ;
		StartCoroutine( stopAfter( source , clip.length ) ) ;
	}
	
	void playLoop( AudioClip clip )
	{
		if( !_soundOn )
		{
			return ;
		}
		// The call returns when an in-use source already holds a clip of the same name, so a
		// repeated Play(SoundType.Helicopter) finds the running loop and starts no second one.
		for( int i = 0 ; i < _useAudioSource.Count ; i++ )
		{
			if(  _useAudioSource[ i ].clip == null ) 
			{ 
				_useAudioSource.Remove( _useAudioSource[ i ] );
			}
			else
				if( _useAudioSource[ i ].clip.name == clip.name )
				{
					return ;
				}
		}
		AudioSource source = getAudiosource() ;
		// Loops from this overload play at half volume.
		source.volume = 0.5f ;
		playClipGetSource( clip , source ) ;
		source.loop = true ;
	}
	
	void playLoop( AudioClip clip , float volume)
	{
		if( !_soundOn )
		{
			return ;
		}
		for( int i = 0 ; i < _useAudioSource.Count ; i++ )
		{
			if( _useAudioSource[ i ].clip.name == clip.name )
			{
				return ;
			}
		}
		AudioSource source = getAudiosource() ;
		source.volume = volume ;
		Debug.Log ("Jungle plays") ;
		playClipGetSource( clip , source ) ;
		source.loop = true ;
	}


	void playMusic( AudioClip clip )
	{
		// Only the clip is replaced and the volume is left alone, so a track started after
		// MusicOff stays silent.
		_musicAudioSource.clip = clip ;
		_musicAudioSource.Play() ;
		_musicAudioSource.loop = true ;
	}
	AudioSource playClipGetSource( AudioClip _clip , AudioSource _source )
	{
		_source.clip = _clip ;
		_source.Play() ;
		// Marks the source as in use; callers pass a source just taken from getAudiosource.
		_useAudioSource.Add( _source ) ;
		return _source ;
	}
	
	void playOneAfterAnother( AudioClip _clipfirst , AudioClip _clipSecond , bool loop )
	{
		playOnce( _clipfirst ) ;
		playLoop( _clipSecond ) ;
	}
	
	IEnumerator startAfter( float time , AudioClip _clip , bool loop )
	{
		yield return new WaitForSeconds( time ) ;
		if(loop)
		{
			playLoop( _clip ) ;
		}
		else
		{
			playOnce( _clip ) ;
		}
	}
	
	/// <summary>
	/// A source stopped meanwhile (sound off, all sounds stopped) may already be free or lent out
	/// again, so it is only stopped while it still holds the clip it was lent for.
	/// </summary>
	IEnumerator stopAfter( AudioSource _source , float time )
	{
		AudioClip clip = _source.clip ;
		// WaitForSeconds counts scaled time, so while Time.timeScale is 0 (the story screen sets
		// it so before playing CutScene), the source stays lent until time runs again.
		yield return new WaitForSeconds( time ) ;
		if( _source.clip == clip )
		{
			stopAudioSource( _source ) ;
		}
	}
	
	void stopAudioSource(AudioSource _source) 
	{
		// Clearing clip and loop and restoring volume 1 gives the next borrower a clean source;
		// the null clip is also what stopAfter's comparison and the null checks in StopPlay and
		// playLoop read.
		_source.Stop() ;
		_source.loop = false ;
		_source.clip = null ;
		_source.volume = 1 ;
		_useAudioSource.Remove( _source ) ;
		_freeAudioSource.Add( _source ) ;
	}
	
	AudioSource getAudiosource()
	{
		if( _freeAudioSource.Count == 0 )
		{
			// The prefab must carry an AudioSource. New sources are parented to the controller at
			// its local origin, so they stay with it across scene loads.
			GameObject obj = Instantiate( soundSourcePrefab ) as GameObject ;
			obj.transform.parent = _myTransform ;
			obj.transform.localPosition = new Vector3( 0 , 0 , 0 ) ;
			i++ ;
			obj.name = "audio "+i;
			_freeAudioSource.Add( obj.GetComponent<AudioSource>( ) ) ;
		}
		// Lends the first free source.
		AudioSource source = _freeAudioSource[ 0 ] ;
		_freeAudioSource.Remove( source ) ;
		return source ;
	}
}
