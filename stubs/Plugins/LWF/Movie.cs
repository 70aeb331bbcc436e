// Stands in for the LWF renderer (LWF.Movie, one movie clip of an animation): a playhead over its frames,
// moved by the code and by frame time. Labels are the root timeline's, where the asset describes them; a label
// that names no frame starts the movie from its first frame.
using System;

namespace LWF
{
	public class Movie
	{
		float _frame = 1f;

		internal Movie(LWF owner, string instanceName, int frames)
		{
			lwf = owner;
			InstanceName = instanceName;
			totalFrames = frames;
			playing = true;
		}

		public LWF lwf { get; private set; }
		internal string InstanceName { get; private set; }

		public int totalFrames { get; private set; }
		public int currentFrame { get { return (int)_frame; } }
		public bool playing { get; private set; }

		/// <summary>The frame of a label, or -1 when the movie has no such label.</summary>
		public int SearchFrame(string label)
		{
			return lwf.LabelFrame(this, label);
		}

		public void Play() { playing = true; }
		public void Stop() { playing = false; }

		public void GotoAndPlay(int frame) { GotoFrame(frame); playing = true; }
		public void GotoAndPlay(string label) { GotoFrame(SearchFrame(label)); playing = true; }
		public void GotoAndStop(int frame) { GotoFrame(frame); playing = false; }
		public void GotoAndStop(string label) { GotoFrame(SearchFrame(label)); playing = false; }

		void GotoFrame(int frame)
		{
			_frame = Math.Max(1, Math.Min(frame, totalFrames));
		}

		/// <summary>Moves the playhead on by the given number of frames; true when it entered a new frame.</summary>
		internal bool Advance(float frames)
		{
			if (!playing || currentFrame >= totalFrames) return false;
			int before = currentFrame;
			_frame = Math.Min(_frame + frames, totalFrames);
			return currentFrame != before;
		}
	}
}
