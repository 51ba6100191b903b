/*
 * Keeps one persistent audio object that plays looping music, one-shot sound effects and ambient
 * background noise with periodic PA announcements. Awake registers the singleton and calls Init,
 * which builds three child AudioSources and then sets up music, effects and background noise in
 * that order. Until Init has completed, UpdateStep does nothing. After that, each fixed step moves
 * music to the next loaded track when the current one ends and starts a random background clip
 * when the noise source is idle. Mute flags and desired volumes are static and shared, and the
 * music and background mute setters persist to PlayerPrefsManager. Effect clips load from
 * Resources on first use and are then cached.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;
using DG.Tweening;
using DoozyUI;

public class AudioManager : MonoBehaviour
{
	/// <summary>
	/// Backing field for Instance; Awake sets it to the first manager that wakes.
	/// </summary>
	private static AudioManager instance;

	#region Properties

	/// <summary>
	/// Falls back to searching the scene when no manager has woken yet, so it returns null if none
	/// exists.
	/// </summary>
	public static AudioManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<AudioManager>();
			}

			return instance;
		}
	}

	/// <summary>
	/// Each of the three source getters rebuilds missing sources on demand. In testing mode
	/// CreateAudioSources does nothing, so these return null and callers that check for null skip
	/// playback.
	/// </summary>
	public AudioSource FxSource
	{
		get
		{
			if (this.fxSource == null)
			{
				CreateAudioSources();
			}

			return this.fxSource;
		}
		set
		{
			this.fxSource = value;
		}
	}

	public AudioSource MusicSource
	{
		get
		{
			if (this.musicSource == null)
			{
				CreateAudioSources();
			}

			return this.musicSource;
		}
		set
		{
			this.musicSource = value;
		}
	}

	public AudioSource BackgroundNoiseSource
	{
		get
		{
			if (this.backgroundNoiseSource == null)
			{
				CreateAudioSources();
			}

			return this.backgroundNoiseSource;
		}
		set
		{
			this.backgroundNoiseSource = value;
		}
	}

	/// <summary>
	/// Creates all three sources together as children of this object, so a call made because one
	/// source is missing also assigns new sources to the other two. Returns early in testing mode,
	/// leaving all three unset.
	/// </summary>
	private void CreateAudioSources()
	{
		if (GalvoviaSettings.IsTesting)
		{
			return;
		}

		var musicObject = new GameObject("Music");
		var fxObject = new GameObject("Sound FX");
		var backgroundNoiseObject = new GameObject("Background noise");

		musicObject.transform.parent = gameObject.transform;
		fxObject.transform.parent = gameObject.transform;
		backgroundNoiseObject.transform.parent = gameObject.transform;

		musicSource = musicObject.AddComponent<AudioSource>();
		fxSource = fxObject.AddComponent<AudioSource>();
		backgroundNoiseSource = backgroundNoiseObject.AddComponent<AudioSource>();
	}

	/// <summary>
	/// Returns null while no tracks are loaded or the index is outside the array. This includes the
	/// -1 set when loading finishes, until NextMusicTrack first advances it.
	/// </summary>
	public static AudioClip CurrentMusicTrack
	{
		get
		{
			if (MusicTracks != null
			    && CurrentMusicTrackIndex >= 0
			    && MusicTracks.Length > CurrentMusicTrackIndex)
			{
				return MusicTracks[CurrentMusicTrackIndex];
			}

			return null;
		}
	}

	/// <summary>
	/// Every assignment writes the mute state to PlayerPrefsManager and commits it: null when muted
	/// and "1" when not.
	/// </summary>
	public static bool MusicMuted
	{
		get
		{
			return musicMuted;
		}
		set
		{
			musicMuted = value;
			if (musicMuted)
			{
				PlayerPrefsManager.SetMusicMute(null);
			}
			else
			{
				PlayerPrefsManager.SetMusicMute("1");
			}

			PlayerPrefsManager.Commit();
		}
	}

	/// <summary>
	/// Uses the same persistence pattern as MusicMuted, through the background-noise preference.
	/// </summary>
	public static bool BackgroundNoiseMuted
	{
		get
		{
			return backgroundNoiseMuted;
		}
		set
		{
			backgroundNoiseMuted = value;
			if (backgroundNoiseMuted)
			{
				PlayerPrefsManager.SetBackgroundNoiseMute(null);
			}
			else
			{
				PlayerPrefsManager.SetBackgroundNoiseMute("1");
			}

			PlayerPrefsManager.Commit();
		}
	}


	#endregion

	/// <summary>
	/// Enables all sounds (sounds, music and background noises and doozy UI sounds).
	/// </summary>
	public void EnableAllSounds()
	{
		// Each Toggle call switches a muted channel back on. Channels that are already on are left
		// alone, because toggling them would mute them.
		if (BackgroundNoiseMuted)
		{
			Instance.ToggleBackgroundNoiseMute();
		}

		if (MusicMuted)
		{
			Instance.ToggleMusicMute();
		}

		if (SoundFxMuted)
		{
			Instance.ToggleSoundFxMute();
		}

		// Flips DoozyUI's UI sound switch only when it is currently off.
		if (!DoozyUI.UIManager.isSoundOn)
		{
			DoozyUI.UIManager.ToggleSound();
		}
	}

	public const float DefaultMusicVolume = 0.5f;
	public const float DefaultBGNoiseVolume = 0.45f;

	private AudioSource musicSource = null;
	private AudioSource fxSource = null;
	private AudioSource backgroundNoiseSource = null;
	/// <summary>
	/// Set only at the end of a non-testing Init. It gates UpdateStep and makes the play and stop
	/// methods call Init lazily.
	/// </summary>
	private bool initialized = false;
	/// <summary>
	/// Static, so the music coroutine loads tracks only once, even across manager instances.
	/// </summary>
	private static bool musicLoaded = false;
	private static bool soundFXLoaded = false;


	/// <summary>
	/// Filled in MusicTrackNames order; an entry stays null when its clip fails to load.
	/// </summary>
	public static AudioClip[] MusicTracks;

	/// <summary>
	/// Set to -1 after loading, so the first NextMusicTrack lands on 0.
	/// </summary>
	public static int CurrentMusicTrackIndex = 0;
	public TimeObject NextMusicTimer = null;
	public bool isMusicPlaying = false;

	/// <summary>
	/// Applied to the music source by SetMusicVolume. ToggleMusicMute sets it to 0.5 when unmuting
	/// and 0 when muting.
	/// </summary>
	public static float DesiredMusicVolume;
	private static bool musicMuted = false;
	public static float DesiredSoundFxVolume;
	/// <summary>
	/// Checked only by PlaySoundFX. ToggleSoundFxMute flips it without changing any volume, and
	/// sounds routed through PlayBackgoundFX ignore it.
	/// </summary>
	public static bool SoundFxMuted = false;
	/// <summary>
	/// Each name is loaded from Resources at Audio/Music/&lt;name&gt;. The array length sets both
	/// how many tracks load and the size of MusicTracks.
	/// </summary>
	public static string[] MusicTrackNames = new string[] {
		"Main loop 1 MASTER simple",
	};

	[HideInInspector]
	public static float DesiredBackgroundNoiseVolume;
	private static bool backgroundNoiseMuted = false;
	/// <summary>
	/// True while LoadMusicTracks runs, which keeps ShouldPlayNextTrack from advancing into a
	/// half-filled array.
	/// </summary>
	private bool isLoadingMusic = false;


	public enum SoundFXType
	{
		MenuButtonClickSoft,
		ButtonMouth1,
		BuildingConstruction,
		DoorSlide,
		CoinJingleMusic,
		CoinJingle,
		CoinCheckout,
		HospitalPA1,
		HospitalPA2,
		HospitalPA3,
		HospitalPA4,
		HospitalPA5,
		FemaleSelection1,
		FemaleSelection2,
		FemaleSelection3,
		FemaleSelection4,
		MaleSelection1,
		MaleSelection2,
		MaleSelection3,
		MaleSelection4,
		ItemAdd1,
		ItemAdd2,
		ItemAdd3,
		ItemClick1,
		ItemClick2,
		ItemClick3,
		ItemClick4,
		WhPackageOrdered,
		WhPackageOpened,
		WhPackageArrived,
		PatientHealed,
		BenchPlacement,
		QuestCompleted,
		QuestCompletedChoir,
		FireDoctor,
		SimpleBlip,
		RestDoctor1,
		RestDoctor2,
		DoctorBackToWork,
		InvalidPlacement,
		RoomPlacement,
		PatientGivenCure,
		DialogCompleted,
		Popup3,
		CoinTotal,
	}

	/// <summary>
	/// Paths are relative to Resources/Audio/SoundFX. CoinTotal has no entry here, so
	/// GetLoadedSoundFx returns null for it and nothing plays.
	/// </summary>
	public static Dictionary<SoundFXType, string> FxSoundTrackNames = new Dictionary<SoundFXType, string>
	{
		{ SoundFXType.MenuButtonClickSoft, "Click_Standard_00" },
		{ SoundFXType.ButtonMouth1, "Mouth_05" },
		{ SoundFXType.BuildingConstruction, "Building construction" },
		{ SoundFXType.DoorSlide, "Doors 2" },
		{ SoundFXType.CoinJingleMusic, "Coin_Money w_Music" },
		{ SoundFXType.CoinJingle, "Coin_Money" },
		{ SoundFXType.CoinCheckout, "Cash bonus doctor" },
		{ SoundFXType.HospitalPA1, "PA Female 1" },
		{ SoundFXType.HospitalPA2, "PA Female 2" },
		{ SoundFXType.HospitalPA3, "PA Female 3" },
		{ SoundFXType.HospitalPA4, "PA Female 4" },
		{ SoundFXType.HospitalPA5, "PA Female 5" },
		{ SoundFXType.FemaleSelection1, "People/Female/Selection/Patient select female 1" },
		{ SoundFXType.FemaleSelection2, "People/Female/Selection/Patient select female 2" },
		{ SoundFXType.FemaleSelection3, "People/Female/Selection/Patient select female 3" },
		{ SoundFXType.FemaleSelection4, "People/Female/Selection/Patient select female 4" },
		{ SoundFXType.MaleSelection1, "People/Male/Selection/Patient select male 1" },
		{ SoundFXType.MaleSelection2, "People/Male/Selection/Patient select male 2" },
		{ SoundFXType.MaleSelection3, "People/Male/Selection/Patient select male 3" },
		{ SoundFXType.MaleSelection4, "People/Male/Selection/Patient select male 4" },
		{ SoundFXType.ItemAdd1, "Add item to package High1" },
		{ SoundFXType.ItemAdd2, "Add item to package High2" },
		{ SoundFXType.ItemAdd3, "Add item to package High3" },
		{ SoundFXType.ItemClick1, "Add item to package Low1" },
		{ SoundFXType.ItemClick2, "Add item to package Low2" },
		{ SoundFXType.ItemClick3, "Add item to package Medium1" },
		{ SoundFXType.ItemClick4, "Add item to package Medium2" },
		{ SoundFXType.WhPackageOrdered, "Open supply store new" },
		{ SoundFXType.WhPackageOpened, "Order package" },
		{ SoundFXType.WhPackageArrived, "Package arrived" },
		{ SoundFXType.BenchPlacement, "Bench build" },
		{ SoundFXType.QuestCompleted, "Quest completed" },
		{ SoundFXType.QuestCompletedChoir, "Quest completed choir" },
		{ SoundFXType.FireDoctor, "Fire doctor" },
		{ SoundFXType.SimpleBlip, "Hire doctor" },
		{ SoundFXType.RestDoctor1, "Send doctor to rest" },
		{ SoundFXType.RestDoctor2, "Send doctor to rest v2" },
		{ SoundFXType.DoctorBackToWork, "Call doctor from rest" },
		{ SoundFXType.InvalidPlacement, "Invalid place for room" },
		{ SoundFXType.RoomPlacement, "Room placement" },
		{ SoundFXType.PatientGivenCure, "Patient takes the medicine" },
		{ SoundFXType.DialogCompleted, "Present received" },
		{ SoundFXType.PatientHealed, "Patient healed" },
		{ SoundFXType.Popup3, "Popup 3" },
	};

	/// <summary>
	/// Holds four variants per gender; PlayRandomPersonSelectionSound plays nothing for a gender
	/// missing from this map.
	/// </summary>
	private static Dictionary<PersonGender, List<SoundFXType>> PersonSelectionSounds = new Dictionary<PersonGender, List<SoundFXType>>()
	{
		{
			PersonGender.Male,
			new List<SoundFXType>()
			{
				SoundFXType.MaleSelection1,
				SoundFXType.MaleSelection2,
				SoundFXType.MaleSelection3,
				SoundFXType.MaleSelection4,
			}
		},
		{
			PersonGender.Female,
			new List<SoundFXType>()
			{
				SoundFXType.FemaleSelection1,
				SoundFXType.FemaleSelection2,
				SoundFXType.FemaleSelection3,
				SoundFXType.FemaleSelection4,
			}
		},
	};

	private static List<SoundFXType> WhItemAddSounds = new List<SoundFXType>()
	{
		SoundFXType.ItemAdd1,
		SoundFXType.ItemAdd2,
		SoundFXType.ItemAdd3,
	};

	private static List<SoundFXType> WhItemClickSounds = new List<SoundFXType>()
	{
		SoundFXType.ItemClick1,
		SoundFXType.ItemClick2,
		SoundFXType.ItemClick3,
		SoundFXType.ItemClick4,
	};

	/// <summary>
	/// Cache filled lazily by GetLoadedSoundFx. InitSoundFx creates it empty, so it is null before
	/// that runs.
	/// </summary>
	public static Dictionary<SoundFXType, AudioClip> FxSoundTracks;
	private static string backgroundTracksFolder = "Audio/Background";
	private AudioClip[] backgroundTracks;
	private bool backgroundLoaded;
	/// <summary>
	/// Seconds until the next PA announcement. It starts at 5 in InitBackgroundNoise and counts
	/// down only while background noise is unmuted.
	/// </summary>
	private float PaSystemTimer;
	private static readonly List<SoundFXType> paSystemSounds = new List<SoundFXType>()
	{
		SoundFXType.HospitalPA1,
		SoundFXType.HospitalPA2,
		SoundFXType.HospitalPA3,
		SoundFXType.HospitalPA4,
		SoundFXType.HospitalPA5,
	};

	/// <summary>
	/// Completes at most once. In testing mode it returns before setting initialized, so each later
	/// caller retries it and it returns again. Sources are created first because the mute toggles
	/// inside the Init calls skip their work when a source is null.
	/// </summary>
	public void Init()
	{
		if (initialized)
		{
			return;
		}

		if (GalvoviaSettings.IsTesting)
		{
			return;
		}

		CreateAudioSources();
		InitMusic();
		InitSoundFx();
		InitBackgroundNoise();
		initialized = true;
	}

	#region unity

	/// <summary>
	/// A later duplicate destroys its own GameObject and skips Init, so only the first manager
	/// initialises.
	/// </summary>
	private void Awake()
	{
		DontDestroyOnLoad(this);

		if (instance == null || instance == this)
		{
			instance = this;
		}
		else
		{
			Destroy(gameObject);
			return;
		}

		Init();
	}
	public void FixedUpdate()
	{
		UpdateStep(Time.deltaTime);
	}

	#endregion

	#region Music

	/// <summary>
	/// Does nothing until Init has completed, so in testing mode music and background noise never
	/// advance.
	/// </summary>
	public void UpdateStep(float deltaTime)
	{
		if (!initialized)
		{
			return;
		}

		MusicUpdateStep();
		BackgroundNoiseUpdateStep();
	}

	/// <summary>
	/// Restores the saved mute state by setting the opposite flag and then toggling. A saved mute
	/// sets false first, and the toggle then gives volume 0 with muted true. Otherwise the toggle
	/// gives volume 0.5 with muted false. Each flag assignment also writes the preference.
	/// </summary>
	public void InitMusic()
	{
		if (PlayerPrefsManager.GetIsMusicMuted())
		{
			MusicMuted = false;
			ToggleMusicMute();
		}
		else
		{
			MusicMuted = true;
			ToggleMusicMute();
		}

		// Both ends of the timer are set to the current time, so no gap is configured before the
		// first track.
		NextMusicTimer = new TimeObject(TimeManager.Now, TimeManager.Now);

		StartCoroutine(LoadMusicTracks());
	}

	/// <summary>
	/// Coroutine that loads each named clip in turn, polling every half second and pausing one
	/// second between clips. Because musicLoaded is static, later runs exit at once.
	/// </summary>
	private IEnumerator LoadMusicTracks()
	{
		if (musicLoaded)
		{
			yield break;
		}

		isLoadingMusic = true;

		MusicTracks = new AudioClip[MusicTrackNames.Length];

		for (int i = 0; i < MusicTrackNames.Length && i < MusicTracks.Length; ++i)
		{
			var trackPath = $"Audio/Music/{MusicTrackNames[i]}";
			ResourceRequest musicRequest = Resources.LoadAsync<AudioClip>(trackPath);
			while (!musicRequest.isDone)
			{
				yield return new WaitForSeconds(0.5f);
			}

			MusicTracks[i] = musicRequest.asset as AudioClip;

			yield return new WaitForSeconds(1);
		}

		isMusicPlaying = false;
		isLoadingMusic = false;

		musicLoaded = true;

		// With -1 here, MusicUpdateStep's NextMusicTrack call moves to index 0 before the first
		// track plays.
		CurrentMusicTrackIndex = -1;

		yield return null;
	}

	/// <summary>
	/// While marked as playing, clears the flag once the source has stopped. Otherwise, when
	/// ShouldPlayNextTrack allows, it advances the index and plays. A track that ends, or is
	/// stopped, therefore leads to the next one on a later step.
	/// </summary>
	private void MusicUpdateStep()
	{
		if (MusicSource != null)
		{
			if (isMusicPlaying)
			{
				if (!MusicSource.isPlaying)
				{
					isMusicPlaying = false;
				}
			}
			else
			{
				if (ShouldPlayNextTrack())
				{
					NextMusicTrack();
					PlayCurrentMusicTrack();
				}
			}
		}
	}

	/// <summary>
	/// Checks its guards in this order: no source, loading in progress, scene is not the game, game
	/// loop not running. Only when all pass does the music timer decide.
	/// </summary>
	public bool ShouldPlayNextTrack()
	{
		if (MusicSource == null)
		{
			return false;
		}

		if (isLoadingMusic)
		{
			return false;
		}

		if (!SceneController.IsCurrentSceneGame())
		{
			return false;
		}

		if (!GameLoopController.ShouldRunUpdate())
		{
			return false;
		}

		return NextMusicTimer.HasFinished;
	}

	public void ResetMusicTimer(float time = -1)
	{
		// A negative value selects the default gap from GalvoviaSettings.TimeBetweenMusicTracks.
		if (time < 0)
		{
			time = GalvoviaSettings.TimeBetweenMusicTracks;
		}

		// Creates the timer only when it is missing; otherwise it restarts the same object from
		// now to GetFutureDateTime(time).
		if (NextMusicTimer == null)
		{
			NextMusicTimer = new TimeObject(TimeManager.Now, TimeManager.GetFutureDateTime(time));
		}
		else
		{
			NextMusicTimer.InitTimer(TimeManager.Now, TimeManager.GetFutureDateTime(time));
		}
	}

	/// <summary>
	/// Wraps to 0 after the last track. With one track, the index goes from -1 to 0, then from 0 to
	/// 1 and back to 0. Does nothing when no tracks are loaded.
	/// </summary>
	public void NextMusicTrack()
	{
		if (MusicTracks == null
		    || MusicTracks.Length == 0)
		{
			return;
		}

		CurrentMusicTrackIndex++;

		if (CurrentMusicTrackIndex >= MusicTracks.Length)
		{
			CurrentMusicTrackIndex = 0;
		}
	}

	/// <summary>
	/// Leaves isMusicPlaying set. The next MusicUpdateStep sees the idle source, clears the flag
	/// and may then start the next track.
	/// </summary>
	public void StopCurrentMusicTrack()
	{
		if (!initialized)
		{
			Init();
		}

		if (MusicSource != null)
		{
			MusicSource.Stop();
		}
	}

	/// <summary>
	/// Applies DesiredMusicVolume before assigning the clip, so a muted state still plays, at
	/// volume 0, rather than skipping playback. Nothing happens while CurrentMusicTrack is null.
	/// </summary>
	public void PlayCurrentMusicTrack()
	{
		if (!initialized)
		{
			Init();
		}

		if (MusicSource != null
		    && CurrentMusicTrack != null)
		{
			SetMusicVolume();
			MusicSource.clip = CurrentMusicTrack;
			MusicSource.Play();
			isMusicPlaying = true;
		}
	}

	/// <summary>
	/// Chooses the volume from the state before flipping it: muted becomes 0.5 and unmuted becomes
	/// 0. It then inverts the flag, which also persists it. With no music source, nothing changes,
	/// including the flag.
	/// </summary>
	public void ToggleMusicMute()
	{
		if (MusicSource != null)
		{
			if (MusicMuted)
			{
				DesiredMusicVolume = 0.5f;
			}
			else
			{
				DesiredMusicVolume = 0;
			}

			SetMusicVolume();
			MusicMuted = !MusicMuted;
		}
	}

	public void SetMusicVolume()
	{
		if (MusicSource != null)
		{
			MusicSource.volume = DesiredMusicVolume;
		}
	}

	#endregion

	#region SoundFX

	/// <summary>
	/// Sets SoundFxMuted to UIManager.isSoundOn and then toggles it, so the result is the opposite:
	/// UI sound on leaves effects unmuted. The static soundFXLoaded makes this run only once.
	/// </summary>
	public void InitSoundFx()
	{
		if (soundFXLoaded)
		{
			return;
		}

		FxSoundTracks = new Dictionary<SoundFXType, AudioClip>();

		soundFXLoaded = true;

		UIManager.SoundCheck();
		SoundFxMuted = UIManager.isSoundOn;
		ToggleSoundFxMute();
	}

	/// <summary>
	/// Loads a missing clip synchronously and caches it. A null result for a failed path is cached
	/// too, so a failed load is not retried.
	/// </summary>
	private AudioClip GetLoadedSoundFx(SoundFXType soundType)
	{
		if (FxSoundTracks.ContainsKey(soundType))
		{
			return FxSoundTracks[soundType];
		}
		else if (FxSoundTrackNames.ContainsKey(soundType))
		{
			// load the requested sound
			AudioClip locationTrack = Resources.Load("Audio/SoundFX/" + FxSoundTrackNames[soundType]) as AudioClip;
			FxSoundTracks[soundType] = locationTrack;

			return locationTrack;
		}

		return null;
	}

	/// <summary>
	/// Plays the sound fx.
	/// </summary>
	/// <param name="soundType"> Sound type to play. </param>
	/// <param name="desiredVolume"> Sound playback volume. </param>
	/// <param name="worldPos"> World position, 
	/// sound volume will be affected by screen position on X axis,
	/// if value is 0 screen position will not influance the sound.
	/// </param>
	public void PlaySoundFX(SoundFXType soundType, float desiredVolume = -1, Vector3 worldPos = new Vector3())
	{
		// Nothing plays while effects are muted or while the game loop is not running.
		if (SoundFxMuted 
		    || !GameLoopController.ShouldRunUpdate())
		{
			return;
		}

		// The default of -1, or any negative value, asks GetVolumeForSoundType for a volume. An
		// explicit volume skips the camera and position scaling.
		if (desiredVolume < 0)
		{
			desiredVolume = GetVolumeForSoundType(soundType, worldPos);
		}

		PlaySound(soundType, desiredVolume);
	}

	/// <summary>
	/// Checks only the background mute flag, so PA announcements still play when effects are muted.
	/// </summary>
	public void PlayBackgoundFX(SoundFXType soundType, float desiredVolume = 1)
	{
		if (BackgroundNoiseMuted)
		{
			return;
		}

		PlaySound(soundType, desiredVolume);
	}

	/// <summary>
	/// Shared by both play paths. Testing mode, a missing source or a missing clip all end it
	/// silently. PlayOneShot layers clips on the single effects source.
	/// </summary>
	private void PlaySound(SoundFXType soundType, float desiredVolume = 1)
	{
		if (GalvoviaSettings.IsTesting)
		{
			return;
		}

		if (FxSource != null)
		{
			var locationTrack = GetLoadedSoundFx(soundType);

			if (locationTrack != null)
			{
				FxSource.PlayOneShot(locationTrack, desiredVolume);
			}
		}
	}

	/// <summary>
	/// Flips only the flag; no volume changes, and nothing happens when there is no effects source.
	/// </summary>
	public void ToggleSoundFxMute()
	{
		if (FxSource != null)
		{
			SoundFxMuted = !SoundFxMuted;
		}
	}

	/// <summary>
	/// Gets the volume for sound type.
	/// </summary>
	/// <param name="soundType"> Sound type. </param>
	/// <param name="worldPos"> World position. </param>
	/// <returns></returns>
	public float GetVolumeForSoundType(SoundFXType soundType, Vector3 worldPos = new Vector3())
	{
		// Examples: a door at screen centre, with the camera zoomed in below a quarter of
		// MaxZoomLevel, gets 0.3 × 0.7 × 1 = 0.21. A PA call with one placed room gets 0. Any
		// other type gets 0.65 regardless of position.
		switch (soundType)
		{
			case SoundFXType.DoorSlide:
				return 0.3f * GetVolumeCameraMultiplier()
				       * GetScreenPositionMultiplier(worldPos);

			case SoundFXType.HospitalPA1:
			case SoundFXType.HospitalPA2:
			case SoundFXType.HospitalPA3:
			case SoundFXType.HospitalPA4:
			case SoundFXType.HospitalPA5:
				// PA calls stay silent until at least two rooms are placed.
				var roomsCount = RoomManager.PlacedRooms.Count;
				if (roomsCount < 2)
				{
					return 0;
				}

				return 0.25f * GetVolumeCameraMultiplier();

			default:
				return 0.65f;
		}
	}

	/// <summary>
	/// Maps the main camera's orthographic size to a multiplier, so zooming farther out makes
	/// sounds quieter. With MaxZoomLevel 20: above 15 gives 0.15, above 10 gives 0.35, above 5
	/// gives 0.55, and 5 or less gives 0.7.
	/// </summary>
	private float GetVolumeCameraMultiplier()
	{
		var zoomSize = Camera.main.orthographicSize;
		if (zoomSize > 3 * GalvoviaSettings.MaxZoomLevel / 4)
		{
			return 0.15f; 
		}

		if (zoomSize > GalvoviaSettings.MaxZoomLevel / 2)
		{
			return 0.35f;
		}

		if (zoomSize > GalvoviaSettings.MaxZoomLevel / 4)
		{
			return 0.55f;
		}

		return 0.7f;
	}

	/// <summary>
	/// The zero vector counts as no position and gives 1, so a real position at the world origin is
	/// not scaled either. Otherwise the viewport x and y are compared with the screen centre, with
	/// z pinned to 0.5 so depth is ignored. The distance is then subtracted from 1: the centre
	/// gives 1, a screen corner about 0.29, and points far outside the view go below 0.
	/// </summary>
	private float GetScreenPositionMultiplier(Vector3 worldPos)
	{
		if (worldPos == new Vector3())
		{
			return 1;
		}

		var worldPoint = Camera.main.WorldToViewportPoint(worldPos);
		worldPoint.z = 0.5f;
		var screenMiddle = new Vector3(0.5f, 0.5f, 0.5f);

		var distance = ((worldPoint - screenMiddle).magnitude);
		var result = 1 - distance;

		return result; 
	}

	#endregion

	/// <summary>
	/// Choose picks the variant. Selection types fall through to the fixed 0.65 in
	/// GetVolumeForSoundType, so worldPos does not change their volume.
	/// </summary>
	public void PlayRandomPersonSelectionSound(PersonGender gender, Vector3 worldPos)
	{
		if (!PersonSelectionSounds.ContainsKey(gender))
		{
			return;
		}

		var list = PersonSelectionSounds[gender];
		SoundFXType soundType = list.Choose();
		PlaySoundFX(soundType, worldPos: worldPos);
	}

	public void PlayRandomWhItemAddSound()
	{
		// Integer Random.Range excludes its upper bound, so the index runs from 0 to Count - 1.
		var soundIndex = Random.Range(0, WhItemAddSounds.Count);
		var soundType = WhItemAddSounds[soundIndex];
		PlaySoundFX(soundType);
	}

	public void PlayRandomWhItemRemoveSound()
	{
		// Draws from the click list in the same way as the add sound.
		var soundIndex = Random.Range(0, WhItemClickSounds.Count);
		var soundType = WhItemClickSounds[soundIndex];
		PlaySoundFX(soundType);
	}

	#region BackgroundNoise

	/// <summary>
	/// Uses the same restore-by-toggle pattern as InitMusic, with 0.45 as the unmuted volume. It
	/// also loads every clip under Resources/Audio/Background at once and schedules the first PA
	/// call 5 seconds out. backgroundLoaded is per instance, unlike the static music and effect
	/// flags.
	/// </summary>
	public void InitBackgroundNoise()
	{
		if (backgroundLoaded)
		{
			return;
		}

		if (PlayerPrefsManager.GetIsBackgroundNoiseMuted())
		{
			BackgroundNoiseMuted = false;
			ToggleBackgroundNoiseMute();
		}
		else
		{
			BackgroundNoiseMuted = true;
			ToggleBackgroundNoiseMute();
		}

		backgroundTracks = Resources.LoadAll<AudioClip>(backgroundTracksFolder);
		PaSystemTimer = 5;
		backgroundLoaded = true;
	}

	/// <summary>
	/// The PA countdown runs first, even while a background clip is playing. A new random clip
	/// starts only when the source is idle and the game scene is active. Muting sets this source's
	/// volume to 0, but clips keep being picked.
	/// </summary>
	private void BackgroundNoiseUpdateStep()
	{
		PaSystemUpdateStep();

		if (backgroundNoiseSource.isPlaying)
		{
			return;
		}

		if (ShouldPlayBackgroundNoise())
		{
			int randomIndex = Random.Range(0, backgroundTracks.Length);
			AudioClip randomTrack = backgroundTracks[randomIndex];

			if (randomTrack != null)
			{
				backgroundNoiseSource.clip = randomTrack;
				backgroundNoiseSource.Play();
			}
		}
	}

	/// <summary>
	/// When the countdown reaches 0, plays a random PA clip and reschedules for its length plus 25
	/// to 45 seconds; for example, a 4-second clip and a roll of 30 give 34. If the clip was never
	/// cached, the timer stays at or below 0 and another call is tried on the next step.
	/// </summary>
	private void PaSystemUpdateStep()
	{
		if (BackgroundNoiseMuted)
		{
			return;
		}

		PaSystemTimer -= UnityEngine.Time.deltaTime;
		if (PaSystemTimer <= 0)
		{
			var sound = paSystemSounds[Random.Range(0, paSystemSounds.Count)];

			PlayBackgoundFX(sound, GetVolumeForSoundType(sound));

			if (FxSoundTracks.ContainsKey(sound))
			{
				var audioClip = FxSoundTracks[sound];
				PaSystemTimer = audioClip.length + Random.Range(25f, 45f);
			}
		}
	}

	private bool ShouldPlayBackgroundNoise()
	{
		if (!SceneController.IsCurrentSceneGame())
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Muted becomes 0.45 and unmuted becomes 0, then the flag flips and persists. It reads the
	/// field directly, so no sources are created here.
	/// </summary>
	public void ToggleBackgroundNoiseMute()
	{
		if (backgroundNoiseSource != null)
		{
			if (BackgroundNoiseMuted)
			{
				DesiredBackgroundNoiseVolume = DefaultBGNoiseVolume;
			}
			else
			{
				DesiredBackgroundNoiseVolume = 0;
			}

			SetBackgroundNoiseVolume();
			BackgroundNoiseMuted = !BackgroundNoiseMuted;
		}
	}

	public void SetBackgroundNoiseVolume()
	{
		if (backgroundNoiseSource != null)
		{
			backgroundNoiseSource.volume = DesiredBackgroundNoiseVolume;
		}
	}

	#endregion
}
