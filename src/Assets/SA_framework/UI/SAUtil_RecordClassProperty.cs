/*
 * Reactive properties whose value is saved through SAUtil_DataRecorder under a string key. The
 * base constructor gets load and save delegates from the subclass. It then waits until the
 * recorder is initialized. At that point it writes the initial value if the key is missing, or
 * otherwise loads the stored value. Only after that does it subscribe, so later value changes are
 * saved. The subclasses differ only in which typed recorder methods they return.
 */
using System;
using UnityEngine;
using UniRx;

namespace WeldaNex {
public abstract class SAUtil_RecordPropertyBase<T> : ReactiveProperty<T> {

	T initValue = default(T);

	protected delegate T loadDataDelegate(string key);
	protected delegate void saveDataDelegate(string key, T value);

	loadDataDelegate loadData;
	saveDataDelegate saveData;

	public string Key { private set; get; }
	/// <summary>
	/// Emits the current Value once the recorder reports that it is initialized.
	/// </summary>
	public IObservable<T> FirstAsObservable() { return SAUtility.waitConditionsCompleteObservable(() => SAUtil_DataRecorder.IsInit).Select(_ => Value); }


	protected abstract loadDataDelegate setupLoadDataDelegate();
	protected abstract saveDataDelegate setupSaveDataDelegate();

	public SAUtil_RecordPropertyBase (string key, T initValue) : base(initValue)
	{
		this.initValue = initValue;
		Key = key;

		// These abstract methods run inside the base constructor, before any subclass constructor
		// body. The overrides shown only return static methods, so they need no subclass state.
		loadData = setupLoadDataDelegate();
		saveData = setupSaveDataDelegate();

		SAUtility.waitConditionsComplete(
			() => { return SAUtil_DataRecorder.IsInit; },
			() =>
			{
				if(!SAUtil_DataRecorder.containsKey(key))
				{
					// The key is not stored yet, so the initial value is written. Value already
					// holds it through base(initValue).
					saveData(key, initValue);
				} else {
					reload();
				}
				
				// The subscription is made after the load or initial save, so it starts from the
				// settled value. Later assignments to Value are saved under the same key.
				this.Subscribe(newValue =>{
					saveData(key, newValue);
				});
		});
	}

	public void reload()
	{
		try {
			// If loading throws, for example because the stored data cannot be read as T, the
			// exception is logged and Value falls back to the constructor's initial value.
			Value = loadData(Key);
		} catch (Exception ex) {
			SADebug.LogException(ex);
			Value = initValue;
		}
	}
}

/// <summary>
/// Saves a custom class type. T must implement IRecordable&lt;T&gt; and have a parameterless
/// constructor.
/// </summary>
public class SAUtil_RecordClassProperty<T> : SAUtil_RecordPropertyBase<T> where T : IRecordable<T>, new()
{
	public SAUtil_RecordClassProperty (string key, T initValue) : base(key, initValue) { }

	protected override loadDataDelegate setupLoadDataDelegate()
	{
		return SAUtil_DataRecorder.loadClassData<T>;
	}
	protected override saveDataDelegate setupSaveDataDelegate()
	{
		return SAUtil_DataRecorder.saveClassData<T>;
	}
}

/// <summary>
/// This class and the ones below use the same pattern with the recorder's string, bool, int, float,
/// double and byte array methods.
/// </summary>
public class SAUtil_RecordStringProperty : SAUtil_RecordPropertyBase<string>
{
	public SAUtil_RecordStringProperty(string key, string initValue) : base(key, initValue) { }

	protected override loadDataDelegate setupLoadDataDelegate()
	{
		return SAUtil_DataRecorder.loadStringData;
	}
	protected override saveDataDelegate setupSaveDataDelegate()
	{
		return SAUtil_DataRecorder.saveStringData;
	}
}

public class SAUtil_RecordBooleanProperty : SAUtil_RecordPropertyBase<bool>
{
	public SAUtil_RecordBooleanProperty(string key, bool initValue) : base(key, initValue) { }

	protected override loadDataDelegate setupLoadDataDelegate()
	{
		return SAUtil_DataRecorder.loadBooleanData;
	}
	protected override saveDataDelegate setupSaveDataDelegate()
	{
		return SAUtil_DataRecorder.saveBooleanData;
	}
}

public class SAUtil_RecordIntegerProperty : SAUtil_RecordPropertyBase<int>
{
	public SAUtil_RecordIntegerProperty(string key, int initValue) : base(key, initValue) { }

	protected override loadDataDelegate setupLoadDataDelegate()
	{
		return SAUtil_DataRecorder.loadIntegerData;
	}
	protected override saveDataDelegate setupSaveDataDelegate()
	{
		return SAUtil_DataRecorder.saveIntegerData;
	}
}

public class SAUtil_RecordFloatProperty : SAUtil_RecordPropertyBase<float>
{
	public SAUtil_RecordFloatProperty(string key, float initValue) : base(key, initValue) { }

	protected override loadDataDelegate setupLoadDataDelegate()
	{
		return SAUtil_DataRecorder.loadFloatData;
	}
	protected override saveDataDelegate setupSaveDataDelegate()
	{
		return SAUtil_DataRecorder.saveFloatData;
	}
}

public class SAUtil_RecordDoubleProperty : SAUtil_RecordPropertyBase<double>
{
	public SAUtil_RecordDoubleProperty(string key, double initValue) : base(key, initValue) { }

	protected override loadDataDelegate setupLoadDataDelegate()
	{
		return SAUtil_DataRecorder.loadDoubleData;
	}
	protected override saveDataDelegate setupSaveDataDelegate()
	{
		return SAUtil_DataRecorder.saveDoubleData;
	}
}

public class SAUtil_RecordByteArrayProperty : SAUtil_RecordPropertyBase<byte[]>
{
	public SAUtil_RecordByteArrayProperty(string key, byte[] initValue) : base(key, initValue) { }
	
	protected override loadDataDelegate setupLoadDataDelegate()
	{
		return SAUtil_DataRecorder.loadByteArrayData;
	}
	protected override saveDataDelegate setupSaveDataDelegate()
	{
		return SAUtil_DataRecorder.saveByteArrayData;
	}
}

}
