// Stand-in for the vendor framework's sounds (SoundBase, SoundOGG): silent sounds that keep their type, loop, volume and play state.
using System;

namespace bririlin.unity.ui
{
	public class SoundBase
	{
		// GetState(): STOP = not playing (never played or stopped), PLAY = playing, END = played to its end
		internal const int STATE_STOP = 0;
		internal const int STATE_PLAY = 1;
		internal const int STATE_END = 3;

		// 0 = BGM (SoundPlayer channel 0), 1 = sound effect (channel 1)
		private int type_;
		// -1 = loop until stopped; otherwise the sound plays once
		private int loop_;
		private int volume_ = 255;
		private bool mute_;
		internal int state_ = STATE_STOP;

		public void SetSoundType(int type)
		{
			type_ = type;
		}

		public void SetLoop(int loop)
		{
			loop_ = loop;
		}

		internal bool IsLoop()
		{
			return loop_ < 0;
		}

		public void SetVolume(int volume, bool mute)
		{
			volume_ = volume;
			mute_ = mute;
		}

		public int GetState()
		{
			return state_;
		}

		public void Stop()
		{
			if (state_ == STATE_PLAY) {
				state_ = STATE_STOP;
			}
		}
	}

	public class SoundOGG : SoundBase
	{
	}
}
