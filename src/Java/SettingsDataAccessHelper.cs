using System.IO;
using UnityEngine;

namespace com.belnovo.trexhunt
{
	/// <summary>
	/// The Java side of the settings' storage, which PersistenceManager calls through
	/// AndroidJavaObject: the settings JSON lives in a file under Application.persistentDataPath.
	/// </summary>
	public class SettingsDataAccessHelper
	{
		private const string FILE_NAME = "settings.json";

		public void saveGameSettings(string settingsJson)
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(Path.Combine(Application.persistentDataPath, FILE_NAME), settingsJson);
		}

		/// <summary>The saved settings, or SettingsData's defaults when nothing is saved.</summary>
		public string getGameSettings()
		{
			string path = Path.Combine(Application.persistentDataPath, FILE_NAME);
			if (File.Exists(path))
			{
				return File.ReadAllText(path);
			}
			SettingsData defaults = new SettingsData();
			PersistenceManager.THGameSettings settings = new PersistenceManager.THGameSettings();
			settings.musicVolume = defaults.MusicVolume;
			settings.sfxVolume = defaults.SFXVolume;
			settings.sensitivity = defaults.Sensitivity;
			return LitJson.JsonMapper.ToJson(settings);
		}
	}
}
