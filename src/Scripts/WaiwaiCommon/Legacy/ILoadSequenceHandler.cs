// The game's own interface, missing from the first commit, written from its callers: one step of a load sequence
// (LoadSequenceHandler chains the steps' AsObservable one after the other).
using System;
using UniRx;

public interface ILoadSequenceHandler
{
	IObservable<Unit> AsObservable();
}
