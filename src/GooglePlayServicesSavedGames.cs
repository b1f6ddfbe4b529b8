/*
 * Saves and restores the game's store and configuration through the GooglePlayServicesCloud
 * singleton. The two are packed into one length-prefixed binary blob whose description is the save
 * date. Save, OpenSavedGame and LoadSavedGame each keep an external callback and start the shared
 * timeout. Each cloud answer is handled only while _waiting is true and sets it false. A request
 * is therefore answered once, by the cloud result or by CheckTimeout, and a late answer is
 * dropped.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;

public class GooglePlayServicesSavedGames : MonoBehaviour
{
	public void ShowSavedGames()
	{
		GooglePlayServicesCloud.Instance.ShowSavedGames();
	}
	
	#region Properties
	
	[SerializeField]
	float _timeout = 15f;
	/// <summary>
	/// Not serialized and true by default. When false, OpenSavedGame starts no timeout and
	/// loadCallback handles no answer.
	/// </summary>
	bool _debug = true;
	
	float _timer = 0f;
	bool _waiting = false;
	Coroutine _timeoutRoutine = null;
	
	LoginDelegate _Ext_SaveCallback = null;
	openSavedGameDelegate _Ext_openGameCallback = null;
	LoginDelegate _Ext_loadCallback = null;
	
	#endregion
	
	
	#region save delegates ---
	
	/// <summary>
	/// All requests share one timer, so starting one restarts the countdown for any other pending
	/// request; a previous wait is stopped so only one coroutine adds to the timer.
	/// </summary>
	private void InitTimeout()
	{
		_timer = 0f;
		_waiting = true;
		if (_timeoutRoutine != null)
			StopCoroutine(_timeoutRoutine);
		_timeoutRoutine = StartCoroutine(CheckTimeout());
	}
	
	/// <summary>
	/// When the limit passes, every pending callback is failed. The open callback receives
	/// TimeSpan.MinValue and the description "error".
	/// </summary>
	IEnumerator CheckTimeout()
	{
		while (_waiting)
		{
			_timer += Time.deltaTime;
			if (_timer > _timeout)
			{
				if (_Ext_SaveCallback != null)
				{
					_Ext_SaveCallback(false);
					_Ext_SaveCallback = null;
				}
				if (_Ext_openGameCallback != null)
				{
					_Ext_openGameCallback(false, System.TimeSpan.MinValue, "error");
					_Ext_openGameCallback = null;
				}
				if (_Ext_loadCallback != null)
				{
					_Ext_loadCallback(false);
					_Ext_loadCallback = null;
				}
				
				_waiting = false;
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// Writes what loadCallback reads: the date string, then the store's and Configuration's data,
	/// each after its length. The description starts with the date string.
	/// </summary>
	public void Save(LoginDelegate pCallback)
	{
		_Ext_SaveCallback = pCallback;
		InitTimeout();
		
		// ToBinary encodes the local time as a long, written here as its decimal text.
		string dateString = DateTime.Now.ToBinary().ToString();
		byte[] storeData = ZombieStore.instance.SerializeToByteArray();
		byte[] configurationData = Configuration.Instance.SerializeToByteArray();
		MemoryStream pstream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(pstream);
		writer.Write(dateString);
		writer.Write(storeData.Length);
		writer.Write(storeData);
		writer.Write(configurationData.Length);
		writer.Write(configurationData);
		
		// Time.time, the seconds since the app started, becomes the played time that conflict
		// resolution compares.
		GooglePlayServicesCloud.Instance.SaveGame(pstream.ToArray(), TimeSpan.FromSeconds(Time.time), dateString, saveCallback);
	}
	
	/// <summary>
	/// An answer that arrives after the timeout finds _waiting false and is dropped. Only a success
	/// records the save time in Configuration.
	/// </summary>
	private void saveCallback(bool pValue)
	{
		if (_waiting)
		{
			_waiting = false;
			
			if (pValue)
			{
				Configuration.Instance.setGPSLastSaveTime(DateTime.Now);
			}
			else
			{
			}
			
			if (_Ext_SaveCallback != null)
			{
				_Ext_SaveCallback(pValue);
				
				_Ext_SaveCallback = null;
			}
		}
	}
	#endregion
	
	#region opensavedgame delegates --
	
	public delegate void openSavedGameDelegate(bool pValue, TimeSpan pPlayedTime, string Description);
	
	/// <summary>
	/// With _debug false no timeout is started, so _waiting depends on an earlier request's state.
	/// </summary>
	public void OpenSavedGame(openSavedGameDelegate pOpenSavedGamecallback)
	{
		if (_debug)
		{
			InitTimeout();
		}
		
		_Ext_openGameCallback = pOpenSavedGamecallback;
		GooglePlayServicesCloud.Instance.OpenSavedGame(openSavedGameCallback);
	}
	
	public struct sSavedGameData
	{
		public TimeSpan PlayedTime;
		public DateTime LastSavedTime;
		public byte[] StoreData;
		public byte[] ConfigurationData;
	}
	
	sSavedGameData _savedGameData;
	
	/// <summary>
	/// The description is cut at the first '|' and the first part parsed as the save date. A
	/// description written by Save has no '|', so it is parsed whole. A parse that yields
	/// DateTime.MinValue turns success into failure. The caller still receives the unchanged time
	/// and description.
	/// </summary>
	private void openSavedGameCallback(bool pValue,
	                                   TimeSpan pPlayedTime, 
	                                   string pDescription)
	{
		if (_waiting)
		{
			_waiting = false;
			
			_savedGameData.PlayedTime = pPlayedTime;
			
			if (pValue)
			{
				if (pDescription != null)
					_savedGameData.LastSavedTime = Configuration.Instance.DateTimeParse(pDescription.Split('|')[0]);
				else
					_savedGameData.LastSavedTime = DateTime.MinValue;
				
				if (_savedGameData.LastSavedTime == DateTime.MinValue)
					pValue = false;
				
				if (_debug)
				{
					Debug.Log("openSavedGameCallback handler true");
				}
			}
			else
			{
				if (_debug)
				{
					Debug.Log("openSavedGameCallback handler false");
				}
			}
			
			if (_Ext_openGameCallback != null)
			{
				_Ext_openGameCallback(pValue, pPlayedTime, pDescription);
				_Ext_openGameCallback = null;
			}
		}
	}
	#endregion
	
	#region read data delegates ---
	
	public void LoadSavedGame(LoginDelegate pCallback)
	{
		_Ext_loadCallback = pCallback;
		InitTimeout();
		GooglePlayServicesCloud.Instance.LoadGameData(loadCallback);
	}
	
	/// <summary>
	/// Reads in the order Save writes. The date string is read only to move past it, and the store
	/// and configuration blocks follow, each after its Int32 length. A null or empty array answers
	/// false without touching saved data.
	/// </summary>
	private void loadCallback(byte[] pArray)
	{
		if (_debug && _waiting)
		{
			_waiting = false;
			
			// A null array is replaced by an empty one because the MemoryStream constructor throws
			// on null.
			MemoryStream pstream = new MemoryStream(pArray ?? new byte[0]);
			BinaryReader reader = new BinaryReader(pstream);
			
			if (pArray != null && pArray.Length > 0)
			{
				//BINARY SAVE / LOAD GAME BLOCK
				
				string dateString = reader.ReadString();
				int length = reader.ReadInt32();
				_savedGameData.StoreData = reader.ReadBytes(length);
				length = reader.ReadInt32();
				_savedGameData.ConfigurationData = reader.ReadBytes(length);
				
				ProcessSavedData(_savedGameData);
				if (_Ext_loadCallback != null)
				{
					_Ext_loadCallback(true);
					_Ext_loadCallback = null;
				}
			}
			else
			{
				if (_Ext_loadCallback != null)
				{
					_Ext_loadCallback(false);
					_Ext_loadCallback = null;
				}
			}
		}
	}
	
	/// <summary>
	/// Restores the store first, then the configuration, from the blocks read by loadCallback.
	/// </summary>
	public void ProcessSavedData(sSavedGameData pSavedGameData)
	{
		ZombieStore.instance.Deserialize(pSavedGameData.StoreData);
		Configuration.Instance.Deserialize(pSavedGameData.ConfigurationData);
	}
	
	#endregion
}
