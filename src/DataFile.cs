/*
 * Generic encrypted save file. A subclass, which is also the singleton type U, calls Init with a
 * path; that creates the binary formatter and loads the data object of type T. Save serializes the
 * whole object through a Rijndael CryptoStream into a freshly created file, and Load reverses
 * that. Init(path) must run before Save or Load, since both use the formatter and path it sets.
 */
using System;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;

public class DataFile<T, U>: SimpleSingelton<U> where T : IData, new()  where U : new()
{

	// Note: Change these to something private and unique to your game!
	static byte[] _encKey = {
		0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
		0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
	};
	static byte[] _encIV = {
		0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
		0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
	};

	private BinaryFormatter _binaryFormatter;
	private string _filePath;
	private T _data;

	public T Data
	{
		get { return _data; }
	}

	// Only for initiate instance
	public void Init()
	{
	}

	/// <summary>
	/// Resets the existing object in place through InitData rather than creating a new one, then
	/// writes it.
	/// </summary>
	public void ResetSave()
	{
		_data.InitData();
		Save();
	}

	/// <summary>
	/// Load runs here, so Data is set once Init returns, either from the file or as a new T.
	/// </summary>
	protected void Init(string filePath)
	{
		_binaryFormatter = new BinaryFormatter();
		_filePath = filePath;

		Load();
	}

	public void Save()
	{
		RijndaelManaged rm = new RijndaelManaged();
		using (FileStream fileStream = File.Create(_filePath))
		{
			using (CryptoStream cryptoStream = new CryptoStream(fileStream, rm.CreateEncryptor(_encKey, _encIV), CryptoStreamMode.Write))
			{
				_binaryFormatter.Serialize(cryptoStream, _data);
				// Writes the final padded block into the file before the streams are closed.
				cryptoStream.FlushFinalBlock();
			}
		}
	}

	public void Load()
	{
		bool isLoaded = File.Exists(_filePath);
		if (isLoaded)
		{
			RijndaelManaged rm = new RijndaelManaged();
			try
			{
				using (FileStream fileStream = File.OpenRead(_filePath))
				{
					using (CryptoStream cryptoStream = new CryptoStream(fileStream, rm.CreateDecryptor(_encKey, _encIV), CryptoStreamMode.Read))
					{
						_data = (T)_binaryFormatter.Deserialize(cryptoStream);
					}
				}
			}
			catch (Exception e)
			{
				// Any read, decrypt or deserialize error is logged and treated like a missing
				// file, so the data falls back to a fresh T.
				Debug.LogErrorFormat("Unsupported file format, reset all data.\nIn file: {0} \nException: {1}", _filePath, e);
				isLoaded = false;
			}
		}

		// A missing or unreadable file is replaced: a new T with its constructor defaults is
		// written straight back, overwriting the old file.
		if (!isLoaded)
		{
			_data = new T();
			Save();
		}
	}

}
