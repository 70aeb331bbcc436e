// The game's own manager, missing from the first commit, written from its callers: play recording and posting through
// Lobi (the recording settings the rec setting dialog edits, start and stop around a battle, the user's Lobi sign-up).
// The Lobi stand-in has no recorder and no account, so recording is never active and nothing is recorded or posted.
using WeldaNex;

public class LobiRecManager : SAManagerBase<LobiRecManager>
{
	/// <summary>Whether battles are recorded.</summary>
	public bool IsMovieRec { get; set; }
	/// <summary>Whether the microphone is recorded with them.</summary>
	public bool IsEnableMic { get; set; }
	/// <summary>Whether the face camera (wipe) is recorded with them.</summary>
	public bool IsEnableWipe { get; set; }

	/// <summary>Whether recording can be used on this device.</summary>
	public bool isLobiRecActive()
	{
		return false;
	}

	public void StartRecording()
	{
	}

	public void StopRecordingAndPostMovie()
	{
	}

	/// <summary>Signs the user up to the game's Lobi community.</summary>
	public void LobiSignedUp(SAUIContentManager contentRoot)
	{
	}
}
