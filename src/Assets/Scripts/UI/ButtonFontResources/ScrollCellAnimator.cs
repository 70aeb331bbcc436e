// The game's own class, missing from the first commit, written from its callers: opens and closes the cells of a
// ScrollCellGenerator one after the other (in the order the order functions give, "interval" seconds apart), each with
// its own animation, and says when all are open or all are closed.
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;

public class ScrollCellAnimator<T>
{
	private ScrollCellGenerator<T> _generator;
	private Action<IScrollableCell<T>> _initialize;
	private Func<IScrollableCell<T>, int> _openOrder;
	private Func<IScrollableCell<T>, int> _closeOrder;
	private Func<IScrollableCell<T>, IObservable<Unit>> _openAnimation;
	private Func<IScrollableCell<T>, IObservable<Unit>> _closeAnimation;
	private Action _onOpened;
	private Action _onClosed;
	private float _interval;
	private IDisposable _running;

	public ScrollCellAnimator(
		ScrollCellGenerator<T> generator,
		Action<IScrollableCell<T>> initialize,
		Func<IScrollableCell<T>, int> openOrder,
		Func<IScrollableCell<T>, int> closeOrder,
		Func<IScrollableCell<T>, IObservable<Unit>> openAnimation,
		Func<IScrollableCell<T>, IObservable<Unit>> closeAnimation,
		Action onOpened,
		Action onClosed,
		float interval)
	{
		_generator = generator;
		_initialize = initialize;
		_openOrder = openOrder;
		_closeOrder = closeOrder;
		_openAnimation = openAnimation;
		_closeAnimation = closeAnimation;
		_onOpened = onOpened;
		_onClosed = onClosed;
		_interval = interval;
	}

	public void Open()
	{
		foreach (IScrollableCell<T> cell in _generator.CellList)
		{
			_initialize(cell);
		}
		Run(_openOrder, _openAnimation, _onOpened);
	}

	public void Close()
	{
		Run(_closeOrder, _closeAnimation, _onClosed);
	}

	private void Run(Func<IScrollableCell<T>, int> order, Func<IScrollableCell<T>, IObservable<Unit>> animation, Action onEnd)
	{
		if (_running != null)
		{
			_running.Dispose();
		}
		List<IObservable<Unit>> animations = _generator.CellList
			.OrderBy(order)
			.Select((cell, i) => Observable.Timer(TimeSpan.FromSeconds(i * _interval)).SelectMany(_ => animation(cell)))
			.ToList();
		_running = Observable.Merge(animations).Subscribe(_ => { }, () => onEnd());
	}
}
