/*
 * Holds scene-wide settings, found once and cached. The GPS last-save time is stored in
 * PlayerPrefs as a DateTime.ToBinary string, which DateTimeParse reads back. The byte form holds
 * currentLanguage alone, written as four bytes that Deserialize reads back.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.IO;

/// <summary>
/// Game settings. Dates are kept as the string of DateTime.ToBinary().
/// </summary>
public class Configuration : MonoBehaviour
{
	static private Configuration g_instance = null;

	public int coinsForVideo = 5000;
	public int currentLanguage = 0;
	public CultureInfo currentCulture = CultureInfo.CurrentCulture;

	static public Configuration Instance
	{
		get
		{
			if (g_instance == null)
				g_instance = GameObject.FindObjectOfType<Configuration>();

			return g_instance;
		}
	}

	public void setGPSLastSaveTime(DateTime time)
	{
		PlayerPrefs.SetString("GPSLastSaveTime", time.ToBinary().ToString());
	}

	/// <summary>
	/// DateTime.MinValue when the string is not a date.
	/// </summary>
	public DateTime DateTimeParse(string value)
	{
		try
		{
			return DateTime.FromBinary(Convert.ToInt64(value));
		}
		catch
		{
			return DateTime.MinValue;
		}
	}

	public byte[] SerializeToByteArray()
	{
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		writer.Write(currentLanguage);
		return stream.ToArray();
	}

	public void Deserialize(byte[] data)
	{
		BinaryReader reader = new BinaryReader(new MemoryStream(data));
		// Data shorter than four bytes makes ReadInt32 throw EndOfStreamException.
		currentLanguage = reader.ReadInt32();
	}
}
