// Stand-in for the vendor framework's SoundPlayer: plays silent sounds on two channels (0 BGM, 1 sound effects) with volume and mute.
using System;
using System.Collections.Generic;

namespace bririlin.unity.ui
{
	// Sounds have no length here: a looping sound (SetLoop(-1)) plays until it is stopped, any other sound has
	// played to its end as soon as it starts (state END), so a jingle's wait runs from the moment it is played.
	public class SoundPlayer
	{
		private static SoundPlayer instance_;

		private int[] volume_ = { 255, 255 };
		private bool[] mute_ = new bool[2];
		private List<SoundBase> playing_ = new List<SoundBase>();

		public static SoundPlayer GetInstance()
		{
			if (instance_ == null) {
				instance_ = new SoundPlayer();
			}
			return instance_;
		}

		public void Play(SoundBase sound)
		{
			if (!sound.IsLoop()) {
				sound.state_ = SoundBase.STATE_END;
				return;
			}
			sound.state_ = SoundBase.STATE_PLAY;
			if (!playing_.Contains(sound)) {
				playing_.Add(sound);
			}
		}

		public void Stop(SoundBase sound)
		{
			sound.Stop();
			playing_.Remove(sound);
		}

		public void StopAll()
		{
			for (int i = 0; i < playing_.Count; i++) {
				playing_[i].Stop();
			}
			playing_.Clear();
		}

		// channel 0 BGM, 1 sound effects; volume 0..255
		public void SetVolume(int channel, int volume)
		{
			volume_[channel] = volume;
		}

		public void SetMute(int channel, bool mute)
		{
			mute_[channel] = mute;
		}

		// applies the channels' volume and mute to the sounds playing; with no audio output there is nothing to update
		public void ReflectVolumeAndMute()
		{
		}
	}
}
