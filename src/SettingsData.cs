/*
 * Holds three user settings as plain get/set properties with no range checks, defaulting to full
 * music and effects volume (1.0) and a sensitivity of 0.5.
 */
using UnityEngine;


public class SettingsData{

    float _musicVolume;
    float _sfxVolume;
    float _sensitivity;

    public SettingsData(){
        _musicVolume = 1.0f;
        _sfxVolume = 1.0f;
        _sensitivity = 0.5f;
    }

    public float MusicVolume{
        get{
            return _musicVolume;
        }
        set{
            _musicVolume = value;
        }
    }

    public float SFXVolume{
        get{
            return _sfxVolume;
        }
        set{
            _sfxVolume = value;
        }
    }

    public float Sensitivity{
        get{
            return _sensitivity;
        }
        set{
            _sensitivity = value;
        }
    }
}
