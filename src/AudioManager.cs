/*
 * Sources are kept in a static name-to-AudioEntry table, filled by RegisterAudio and shared by
 * every method here. SetMasterVolume scales each source from the volume it had when registered.
 * Start waits two frames, applies MasterVolumeStart and plays the names in StartList. Fade starts
 * the BeginFade coroutine on the singleton, which tweens the chosen sources once per frame and
 * raises the begin and end events around the fade. Awake must set the singleton before Fade does
 * anything.
 */
using UnityEngine;
using System.Collections;
using System;

//Classe auxiliar que guarda o audio
public class AudioEntry
{
	//AudioSource, para acessa-lo posteriormente
	public readonly AudioSource Source;
	
	//Variavel usada para armazenar o volume inicial da AudioSource registrada, usado para calcular o novo volume de saida apartir do volume master.
	public readonly float InitVolume;
	
	public AudioEntry(AudioSource source)
	{
		Source = source;
		// The volume is read only here, so later volume changes start from this baseline and do
		// not add up over time.
		InitVolume = source.volume;
	}
}

public class AudioManager : MonoBehaviour {
	
	//Singleton deste objeto
	private static AudioManager instance;
	
	//dicionario de audios registrados, usado no sistema de fade
	static private Hashtable registeredAudio = new Hashtable();
	
	//mestre de volume do jogo
	static private float masterVolume = 1.0f;
	
	//Volume inicial do Master volume
	public float MasterVolumeStart = 1.0f;
	
	public TweeningTypes AudioFadeType = TweeningTypes.Linear;
	
	//string dos audios que devem ser iniciados.
	public string StartList = "";

	public static AudioManager Instance
	{
		get { return instance; }
	}
	
	/// <summary>
	/// Each call copies the table's values into a new array, in the Hashtable's unspecified order.
	/// </summary>
	public static AudioEntry[] AudioEntryList
	{
		get
		{
			AudioEntry[] tmpAudioEntryList = new AudioEntry[registeredAudio.Values.Count];
			registeredAudio.Values.CopyTo( tmpAudioEntryList, 0 );
			return tmpAudioEntryList;
		}
	}
	
	void Awake()
	{
		instance = this;
	}
		
	
	public event AudioFadeEventHandler AudioFadeBegin;
	
	public event AudioFadeEventHandler AudioFadeEnd;
	
	
	public static void RegisterAudio(string name, AudioEntry audio)
	{
		// A name that is already registered is replaced, so the last registration wins.
		if(!registeredAudio.ContainsKey(name))
		{
			registeredAudio.Add(name, audio);
		}
		else
		{
			registeredAudio[name] = audio;
		}
	}
	
	public void SetMasterVolume(float volume)
	{
		//Validadores
		if(volume > 1)
		{
			volume = 1;
		}
		if(volume < 0)
		{
			volume = 0;
		}
	
		masterVolume = volume;
		
		//muda volume de cada audio registrado
		foreach(AudioEntry audio in registeredAudio.Values)
		{
			if(audio.Source != null)
			{
				audio.Source.volume = audio.InitVolume * masterVolume;
			}
		}
	}
	
	//Efeito de fade!
	public static void Fade(float beginVolume, float endVolume, float duration, string fadeList)
	{
		//verifica se o Singleton nao eh nulo
		if(Instance != null)
		{
			//Estamos usando um array de objetos para passar mais de um
			//argumentos para a Coroutine!
			object[] args = {beginVolume, endVolume, duration, fadeList};
			// StartCoroutine by name accepts only one argument, so the four values travel as an
			// array. Without a singleton the call does nothing.
			Instance.StartCoroutine("BeginFade", args);
		}
	}
	
	IEnumerator BeginFade(object args)
	{
		// The begin event fires on the first frame, before the arguments are unpacked.
		if(AudioFadeBegin != null)
		{
			AudioFadeBegin(this, Time.time);
		}
		
		//Atribuimos os parametros aqui
		object[] localArgs = (object[]) args;
		float beginVolume = (float)localArgs[0];
		float endVolume = (float)localArgs[1];
		float duration = (float)localArgs[2];
		string fadeList = (string)localArgs[3];
		
		float currentTime = 0;
		float currentfadeVolume = beginVolume;
		
		/* Valida os volumes */
		if(beginVolume > 1)
		{
			beginVolume = 1;
		} else if(beginVolume < 0)
		{
			beginVolume = 0;
		}
		
		if(endVolume > 1)
		{
			endVolume = 1;
		} else if(endVolume < 0)
		{
			endVolume = 0;
		}
		
		// The change in volume, taken from the clamped values so the tween ends on endVolume;
		// begin 0 and end 1 give 1.
		float volumeChange = endVolume-beginVolume;
		
		//parser dos audios requeridos
		AudioEntry[] audioList = GetAudioEntryList(fadeList);
		
		//atualiza cada um dos audios registrados ao volume inicial.
		foreach(AudioEntry audio in audioList)
		{
			if(audio.Source != null)
			{
				// Scaled like every later frame, from the registered volume and the master volume.
				audio.Source.volume = beginVolume * audio.InitVolume * masterVolume;
			}
		}
		
		//hora da tween!
		while(currentfadeVolume != endVolume)
		{
			currentTime += Time.deltaTime;
			
			if(currentTime > duration)
			{
				// Capping the time means the last step lands exactly on endVolume.
				currentTime = duration;
			}
			
			//Tweening!
			currentfadeVolume = currentTime < duration ? Tweening.Tween(AudioFadeType, currentTime, beginVolume, volumeChange, duration) : endVolume;
			
			//muda volume de cada audio registrado
			foreach(AudioEntry audio in audioList)
			{
				if(audio.Source != null)
				{
					audio.Source.volume = currentfadeVolume * audio.InitVolume * masterVolume;
				}
			}
			
		// Waits one frame between volume updates.
		yield return 0;
		}
		
		if(AudioFadeEnd != null)
		{
			AudioFadeEnd(this, Time.time);
		}
	}
	
	//retorna array de AudioEntrys dependendo da string e
	//dos nomes registrados.
	private static AudioEntry[] GetAudioEntryList(string audioList)
	{
		//verifica se eh all region.
		if(audioList.IndexOf("{all}") > -1)
		{
			return AudioEntryList;
		}
		
		ArrayList audioNames= new ArrayList();
		
		//separa os audios e adiciona em uma arraylist que retorna as instancias que estao de acordo com os nomes
		string[] audios = audioList.Split(new char[]{';'});
		foreach(string audioName in audios)
		{
			if(audioName.Length > 0)
			{
				audioNames.Add(audioName);
			}
		}
		
		//Converte a arraylist de string para audioEntry
		ArrayList entries = new ArrayList();
		foreach(string audioName in audioNames)
		{
			// The Hashtable indexer gives null for a missing key, so unknown names are skipped
			// without an error.
			if(registeredAudio[audioName] is AudioEntry)
			{
				entries.Add((AudioEntry)registeredAudio[audioName]);
			}
		}
		
		return (AudioEntry[])entries.ToArray(typeof(AudioEntry));
		
	}
	
	public static AudioEntry GetAudioEntryByName(string name)
	{
		// Returns null when the name was never registered.
		return (AudioEntry)registeredAudio[name];
	}
	
	void Start () 
	{
		StartCoroutine("InitAudio");
	}
	
	protected IEnumerator InitAudio()
	{
		// xD! gambiarra!
		//este sistema de audio tem tantas gambiarras
		//	que eh mais gambi que outra coisa
		for(int z = 0 ; z < 2 ; z++){
			yield return 0;
		}
		
		SetMasterVolume(MasterVolumeStart);
		
		//PLAY! baseado no parser do StartList, similar ao que a GetAudioEntryList faz
		if(StartList.Length > 0)
		{
			string[] audios;
			
			// "{all}" plays every registered name. Otherwise the same semicolon split is used, and
			// empty or unknown names are skipped below.
			if(StartList.IndexOf("{all}") > -1)
			{
				audios = new string[registeredAudio.Count];
				registeredAudio.Keys.CopyTo(audios,0);
			} else {
				audios = StartList.Split(new char[]{';'});
			}
			
			foreach(string audioName in audios)
			{
				if(audioName.Length > 0 && registeredAudio[audioName] is AudioEntry)
				{
					AudioEntry audio = (AudioEntry)registeredAudio[audioName];
					
					if(audio.Source != null)
					{
						Debug.Log("playing " + audioName);
						//start
						audio.Source.Play();
					}
				}
			}
		}
		
	}
	
}
