/*
 * Holds the game's XACT audio: the engine made from the settings file, the wave bank and the
 * sound bank whose cues the menu and the levels play. WaveMeGame calls Init once and Update every
 * frame.
 */
using Microsoft.Xna.Framework.Audio;

namespace Wave_me
{
    public class SoundManager
    {
        const string SettingsFile = "Resources/Audio/WaveMe.xgs";
        const string WaveBankFile = "Resources/Audio/Lvl03.xwb";
        const string SoundBankFile = "Resources/Audio/Lvl03.xsb";

        static SoundManager _mSingleton;

        public AudioEngine _mAudioEngine;
        WaveBank _mWaveBank;
        public SoundBank _mLvl03_SoundBank;

        //---------------------------------------
        SoundManager()
        {
        }

        //---------------------------------------
        public static SoundManager Singleton
        {
            get
            {
                if (_mSingleton == null)
                {
                    _mSingleton = new SoundManager();
                }

                return _mSingleton;
            }
        }

        //---------------------------------------
        // Charge le moteur audio, la banque de sons et la banque de vagues.
        public void Init()
        {
            _mAudioEngine = new AudioEngine(SettingsFile);
            _mWaveBank = new WaveBank(_mAudioEngine, WaveBankFile);
            _mLvl03_SoundBank = new SoundBank(_mAudioEngine, SoundBankFile);
        }

        //---------------------------------------
        // Met à jour.
        public void Update()
        {
            _mAudioEngine.Update();
        }
    }
}
