/*
 * Loads two menu sounds from a sound bank and plays them on request. The constructor loads the
 * wave bank before the sound bank and looks up both sounds by name. Update forwards frame time to
 * the shared sound engine, and Dispose stops and releases both sounds.
 */
using Sollano.Framework.Audio;
using Sollano.Framework.Core;
using Sollano.IceAudio;
using System;

sealed class MenuSoundPlayer : IDisposable
{
    bool nukeGuis;
    IceAudioEngine audioEngine;
    SoundBank soundBank;
    Sound hoverSound;
    Sound pressSound;

    public MenuSoundPlayer(bool nukeGuis)
    {
        this.nukeGuis = nukeGuis;
        this.audioEngine = new IceAudioEngine(SoundEngine.Instance);
        this.audioEngine.LoadWaveBank(ResourceStrings2.LoadString(-1332388335));
        this.soundBank = this.audioEngine.LoadSoundBank(ResourceStrings2.LoadString(-1332388236));
        this.pressSound = this.soundBank.GetSound(ResourceStrings2.LoadString(-1332388261));
        this.hoverSound = this.soundBank.GetSound(ResourceStrings2.LoadString(-1332388276));
    }

    public void Dispose()
    {
        if (this.pressSound != null)
        {
            this.pressSound.Stop();
            this.pressSound.Dispose();
            // Nulling each sound after disposal makes later Play calls do nothing and a second
            // Dispose harmless.
            this.pressSound = null;
        }

        if (this.hoverSound != null)
        {
            this.hoverSound.Stop();
            this.hoverSound.Dispose();
            this.hoverSound = null;
        }
    }

    public void Update(GameTime gameTime)
    {
        SoundEngine.Instance.Update(gameTime);
    }

    public void PlayHover(bool changeVolumes)
    {
        // A sound that is already playing is not restarted, so repeated hover events during one
        // playback do not cut it off.
        if (this.hoverSound != null && this.hoverSound.State != BufferPlayState.Playing)
        {
            this.hoverSound.VolumeMode = VolumeMode.Decibels;
            this.hoverSound.Play(0, true);
        }
    }

    public void PlayPress(bool changeVolumes)
    {
        if ((this.pressSound != null) && (this.pressSound.State != BufferPlayState.Playing))
        {
            this.pressSound.VolumeMode = VolumeMode.Decibels;
            this.pressSound.Play(true);
        }
    }

    delegate void UpdateCallback();
}
