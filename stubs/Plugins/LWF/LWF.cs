// Stands in for the LWF renderer (LWF.LWF, one loaded animation): draws nothing; keeps its movies by instance
// path and their playheads, runs the handlers the code registers, and fires "End" when the root movie has
// played its length in frame time. The animation's own data is not to be had: where the code needs its root
// timeline (its length, labels, and the events its frames fire), the asset holds that in its plainest form, JSON:
// {"frames": 90, "labels": {"skip_1": 30}, "events": {"90": ["EndWait"]}}; "textures": ["name", ...] names the textures
// it uses (that the code replaces by name in the renderer's cache); "stops": [frame, ...] the frames whose own action stops
// the timeline (until the code plays it on).
using System;
using System.Collections.Generic;

namespace LWF
{
	public class LWF
	{
		/// <summary>Frames per second of the animation.</summary>
		public const float FrameRate = 30f;

		/// <summary>Length of a movie, in frames (the animation data is not to be had here).</summary>
		public const int DefaultTotalFrames = 60;

		const string RootName = "_root";

		readonly Dictionary<string, Movie> _movies = new Dictionary<string, Movie>();
		readonly Dictionary<string, List<Action<Movie, Button>>> _events = new Dictionary<string, List<Action<Movie, Button>>>();
		readonly Dictionary<string, Action<Movie>[]> _movieHandlers = new Dictionary<string, Action<Movie>[]>();
		readonly List<string> _movieHandlersToLoad = new List<string>();
		int _handlerId;

		readonly Dictionary<string, int> _labels = new Dictionary<string, int>();
		readonly Dictionary<int, List<string>> _frameEvents = new Dictionary<int, List<string>>();
		readonly List<int> _stops = new List<int>();

		/// <summary>The names of the textures the animation uses, as its data names them.</summary>
		internal readonly List<string> Textures = new List<string>();

		public LWF() : this(null)
		{
		}

		/// <summary>An animation with the root timeline that its data describes (none: the default length).</summary>
		public LWF(byte[] data)
		{
			var timeline = data == null || data.Length == 0 ? null
				: MiniJSON.Json.Deserialize(System.Text.Encoding.UTF8.GetString(data)) as Dictionary<string, object>;
			object value;
			if (timeline != null && timeline.TryGetValue("labels", out value))
				foreach (KeyValuePair<string, object> label in (Dictionary<string, object>)value) _labels[label.Key] = Convert.ToInt32(label.Value);
			if (timeline != null && timeline.TryGetValue("events", out value))
				foreach (KeyValuePair<string, object> frame in (Dictionary<string, object>)value)
					_frameEvents[int.Parse(frame.Key)] = ((List<object>)frame.Value).ConvertAll(e => (string)e);
			if (timeline != null && timeline.TryGetValue("textures", out value))
				foreach (object name in (List<object>)value) Textures.Add((string)name);
			if (timeline != null && timeline.TryGetValue("stops", out value))
				foreach (object frame in (List<object>)value) _stops.Add(Convert.ToInt32(frame));
			rootMovie = new Movie(this, RootName, timeline != null && timeline.TryGetValue("frames", out value) ? Convert.ToInt32(value) : DefaultTotalFrames);
			_movies[RootName] = rootMovie;
		}

		/// <summary>The root timeline's frame of a label, or -1.</summary>
		internal int LabelFrame(Movie movie, string label)
		{
			int frame;
			return movie == rootMovie && _labels.TryGetValue(label, out frame) ? frame : -1;
		}

		public Movie rootMovie { get; private set; }

		/// <summary>The movie at an instance path ("_root.a.b"; a path not starting with "_root" is taken under it).</summary>
		public Movie this[string instanceName]
		{
			get
			{
				string path = instanceName == RootName || instanceName.StartsWith(RootName + ".", StringComparison.Ordinal)
					? instanceName : RootName + "." + instanceName;
				Movie movie;
				if (!_movies.TryGetValue(path, out movie))
				{
					// An instance path not yet held gets a new movie of the default length, so
					// this lookup never gives null. LWF's own lookup gives null for an instance it
					// does not hold.
					movie = new Movie(this, path, DefaultTotalFrames);
					_movies[path] = movie;
				}
				return movie;
			}
		}

		/// <summary>Adds a handler of a timeline event (such as "End").</summary>
		public int AddEventHandler(string eventName, Action<Movie, Button> handler)
		{
			List<Action<Movie, Button>> list;
			if (!_events.TryGetValue(eventName, out list))
			{
				list = new List<Action<Movie, Button>>();
				_events[eventName] = list;
			}
			list.Add(handler);
			return ++_handlerId;
		}

		/// <summary>Replaces the handlers of a timeline event with this one.</summary>
		public void SetEventHandler(string eventName, Action<Movie, Button> handler)
		{
			_events.Remove(eventName);
			AddEventHandler(eventName, handler);
		}

		/// <summary>Sets the handlers of a movie: load and postLoad run on the next update, the others as their names say.</summary>
		public int AddMovieEventHandler(string instanceName, Action<Movie> load, Action<Movie> postLoad, Action<Movie> unload,
			Action<Movie> enterFrame, Action<Movie> update, Action<Movie> render)
		{
			// A second call for the same instance replaces the handlers of the first, and
			// RemoveMovieEventHandler drops them all by name. LWF keeps each set under the id it
			// returns and removes it by that id.
			_movieHandlers[instanceName] = new[] { load, postLoad, unload, enterFrame, update, render };
			if (!_movieHandlersToLoad.Contains(instanceName)) _movieHandlersToLoad.Add(instanceName);
			return ++_handlerId;
		}

		public void RemoveMovieEventHandler(string instanceName)
		{
			_movieHandlers.Remove(instanceName);
			_movieHandlersToLoad.Remove(instanceName);
		}

		/// <summary>Runs a timeline event's handlers.</summary>
		internal void DispatchEvent(string eventName, Movie movie)
		{
			List<Action<Movie, Button>> list;
			if (!_events.TryGetValue(eventName, out list)) return;
			foreach (Action<Movie, Button> handler in list.ToArray()) handler(movie, null);
		}

		/// <summary>Advances the playing movies by deltaTime seconds and runs the handlers that are due.</summary>
		internal void Exec(float deltaTime)
		{
			foreach (string name in _movieHandlersToLoad.ToArray())
			{
				CallMovieHandler(name, 0);
				CallMovieHandler(name, 1);
			}
			_movieHandlersToLoad.Clear();

			foreach (Movie movie in new List<Movie>(_movies.Values))
			{
				int before = movie.currentFrame;
				bool entered = movie.Advance(deltaTime * FrameRate);
				if (entered && movie == rootMovie)
					for (int frame = before + 1; frame <= movie.currentFrame; frame++)
					{
						List<string> names;
						if (_frameEvents.TryGetValue(frame, out names)) foreach (string name in names) DispatchEvent(name, movie);
						if (_stops.Contains(frame) && movie.playing && movie.currentFrame >= frame)
						{
							movie.GotoAndStop(frame);
							break;
						}
					}
				if (entered) CallMovieHandler(movie.InstanceName, 3);
				CallMovieHandler(movie.InstanceName, 4);
				if (entered && movie == rootMovie && movie.currentFrame >= movie.totalFrames)
				{
					movie.Stop();
					DispatchEvent("End", movie);
				}
			}
			CallMovieHandler(RootName, 5);
		}

		/// <summary>Runs the unload handlers, when the object is destroyed.</summary>
		internal void Destroy()
		{
			foreach (string name in new List<string>(_movieHandlers.Keys)) CallMovieHandler(name, 2);
		}

		void CallMovieHandler(string instanceName, int kind)
		{
			Action<Movie>[] handlers;
			if (!_movieHandlers.TryGetValue(instanceName, out handlers) || handlers[kind] == null) return;
			handlers[kind](this[instanceName]);
		}
	}
}
