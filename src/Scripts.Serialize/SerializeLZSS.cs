/*
 * Two compact encodings for Unity-serializable arrays of animation values. SerializeLZSSArray
 * stores each distinct value once: convert turns every element into a string key with the
 * subclass's valueToConvertKey, gives each new key the next table number, and keeps one table
 * number per element in keyArray. searchFromArrayIndex and toArray read values back through that
 * table. ValueLengthPair is a run-length encoding: convertFromValueArray merges adjacent elements
 * that isMatch reports equal into value-and-count pairs, revertToValueArray expands them again,
 * and the static searchFromArrayIndex finds the run covering an element index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WeldaNex.Serialize;

// 소스코드에서 클래스에 '[System.Serializable]' 특성을 붙이지 않으면, 시리얼라이즈가 되지 않습니다.

/* serialize */
#region SerializeLZSSArray
[System.Serializable]
public abstract class SerializeLZSSArray<ValueType, SerializeTable, SerializePair>
				where SerializeTable : TableBase<int, ValueType, SerializePair>, new()
				where SerializePair : KeyAndValue<int, ValueType>, new() {
	// LZSS 압축을 위해 사용되는 테이블과 키 배열.
	[SerializeField]	private SerializeTable	serializeTable;
	[SerializeField]	private List<int>		keyArray;
	// 주어진 어레이 인자에서 Dictionary에서 사용하는 것과 같은 hash 값을 가져오며, 슬라이딩 범위 검색 중에 어레이 인자의 등가성을 확인하는데 사용됩니다.
	// ValueType은 Collections.Generic.Dictionary의 Key type으로 사용될 수 있는 유형만 (예 : int, string 등) 가능합니다.
	protected abstract string valueToConvertKey(ValueType value);
	public SerializeLZSSArray() {
		serializeTable	= new SerializeTable();
		keyArray		= new List<int>();
	}

	/* 인스턴스 조작 */
	public int Length {
		get	{
			return(keyArray.Count);
		}
	}

	public static Subclass convert<Subclass>(ValueType[] valueArray) where Subclass : SerializeLZSSArray<ValueType, SerializeTable, SerializePair>, new() {
		// Example: values A, B, A, C whose keys differ except the two A's give a table of {0:A,
		// 1:B, 2:C} and keyArray [0, 1, 0, 2]. Equality is judged only by the key string, so two
		// values with equal keys but other differing fields collapse into whichever came first.
		Subclass	result		= new Subclass();
		// Maps each key string already seen to its table number; it lives only for this call.
		Dictionary<string, int>	hitTable	= new Dictionary<string, int>();
		int	tableNo	= 0;
		if(valueArray != null) {
			foreach(ValueType value in valueArray) {
				string	key;
				int		slideNoStart;
				// valueToConvertKey is an instance method, so it is called on the new result
				// object even though convert is static.
				key	= result.valueToConvertKey(value);
				if(hitTable.ContainsKey(key)) {
					slideNoStart	= hitTable[key];
				} else {
					hitTable.Add(key, tableNo);
					result.serializeTable.GetTable().Add(tableNo, value);
					slideNoStart	= tableNo;
					++tableNo;
				}
				result.keyArray.Add(slideNoStart);
			}
		}
		// Apply runs once, after every value is in the table, and also when valueArray is null or
		// empty.
		result.serializeTable.Apply();
		return(result);
	}

	public ValueType searchFromArrayIndex(int index) {
		// Only the upper bound is checked here, against the element count rather than the table
		// size.
		if(keyArray.Count <= index) {
			throw new System.IndexOutOfRangeException();
		}
		int	tableNoStart	= keyArray[index];
		// A stored number with no table entry is reported with the same exception as an index past
		// the end.
		if(serializeTable.GetTable().ContainsKey(tableNoStart) == false) {
			throw new System.IndexOutOfRangeException();
		}
		return(serializeTable.GetTable()[tableNoStart]);
	}

	public ValueType[] toArray() {
		List<ValueType>	result	= new List<ValueType>();
		// Keys missing from the table are skipped rather than raising an error, so the returned
		// array can be shorter than Length.
		foreach(int tableNo in keyArray) {
			if(serializeTable.GetTable().ContainsKey(tableNo) != false) {
				result.Add(serializeTable.GetTable()[tableNo]);
			}
		}
		return(result.ToArray());
	}
}
#endregion

#region SerializeLZSSKeyFrame.ValueCell.Data
[System.Serializable]
public class KeyFrameValueCellDataTable : TableBase<int, Library_SpriteStudio.KeyFrame.ValueCell.Data, KeyFrameValueCellDataPair> {
	public KeyFrameValueCellDataTable() {
		return;
	}
}

[System.Serializable]
public class KeyFrameValueCellDataPair : KeyAndValue<int, Library_SpriteStudio.KeyFrame.ValueCell.Data> {
	public KeyFrameValueCellDataPair() {
		return;
	}
}

[System.Serializable]
public class SerializeLZSSKeyFrameValueCellDataArray : SerializeLZSSArray<Library_SpriteStudio.KeyFrame.ValueCell.Data, KeyFrameValueCellDataTable, KeyFrameValueCellDataPair> {
	public SerializeLZSSKeyFrameValueCellDataArray() {
		return;
	}

	protected override string valueToConvertKey(Library_SpriteStudio.KeyFrame.ValueCell.Data value) {
		// The key joins texture number, rectangle, pivot, original size and name with ':'; fields
		// left out of this string do not affect deduplication.
		return(value.TextureNo.ToString()	+ ":"
			+ value.Rectangle.x.ToString()	+ ":"
			+ value.Rectangle.y.ToString()	+ ":"
			+ value.Rectangle.width.ToString()	+ ":"
			+ value.Rectangle.height.ToString()	+ ":"
			+ value.Pivot.x.ToString()	+ ":"
			+ value.Pivot.y.ToString()	+ ":"
			+ value.SizeOriginal.x.ToString()	+ ":"
			+ value.SizeOriginal.y.ToString()	+ ":"
			+ value.name
		);
	}
}
#endregion

#region SerializeLZSSKeyFrame.ValueBools
[System.Serializable]
public class KeyFrameValueBoolsTable : TableBase<int, Library_SpriteStudio.KeyFrame.ValueBools, KeyFrameValueBoolsPair> {
	public KeyFrameValueBoolsTable() {
		return;
	}
}

[System.Serializable]
public class KeyFrameValueBoolsPair : KeyAndValue<int, Library_SpriteStudio.KeyFrame.ValueBools> {
	public KeyFrameValueBoolsPair() {
		return;
	}
}

[System.Serializable]
public class SerializeLZSSKeyFrameValueBoolsArray : SerializeLZSSArray<Library_SpriteStudio.KeyFrame.ValueBools, KeyFrameValueBoolsTable, KeyFrameValueBoolsPair> {
	public SerializeLZSSKeyFrameValueBoolsArray() {
		return;
	}

	protected override string valueToConvertKey(Library_SpriteStudio.KeyFrame.ValueBools value) {
		// Only Flag takes part in the key, so values with the same Flag share one table entry.
		return(value.Flag.ToString());
	}
}
#endregion

#region SerializeLZSSKeyFrame.ValueQuadrilateral
[System.Serializable]
public class KeyFrameValueQuadrilateralTable : TableBase<int, Library_SpriteStudio.KeyFrame.ValueQuadrilateral, KeyFrameValueQuadrilateralPair> {
	public KeyFrameValueQuadrilateralTable() {
		return;
	}
}

[System.Serializable]
public class KeyFrameValueQuadrilateralPair : KeyAndValue<int, Library_SpriteStudio.KeyFrame.ValueQuadrilateral> {
	public KeyFrameValueQuadrilateralPair() {
		return;
	}
}

[System.Serializable]
public class SerializeLZSSKeyFrameValueQuadrilateralArray : SerializeLZSSArray<Library_SpriteStudio.KeyFrame.ValueQuadrilateral, KeyFrameValueQuadrilateralTable, KeyFrameValueQuadrilateralPair> {
	public SerializeLZSSKeyFrameValueQuadrilateralArray() {
		return;
	}

	protected override string valueToConvertKey(Library_SpriteStudio.KeyFrame.ValueQuadrilateral value) {
		// A null value and a value with no coordinates yield the same key and are therefore stored
		// as one entry.
		string		result	= string.Empty;
		if(value != null) {
			foreach(Vector2 position in value._coordinate) {
				result	+= position.x.ToString() + ":"
						+	position.y.ToString() + ":"
				;
			}
		}
		return(result);
	}
}
#endregion

// Animation.Fix.
#region SerializeLZSSAnimation.Fix
#region SerializeLZSSAnimation.Fix.MeshAlies
[System.Serializable]
public class MeshAliesTable : TableBase<int, Library_SpriteStudio.AnimationData.Fix.MeshAlies, MeshAliesPair> {
	public MeshAliesTable() {
		return;
	}
}

[System.Serializable]
public class MeshAliesPair : KeyAndValue<int, Library_SpriteStudio.AnimationData.Fix.MeshAlies> {
	public MeshAliesPair() {
		return;
	}
}

[System.Serializable]
public class SerializeLZSSMeshAliesArray : SerializeLZSSArray<Library_SpriteStudio.AnimationData.Fix.MeshAlies, MeshAliesTable, MeshAliesPair> {
	public SerializeLZSSMeshAliesArray() {
		return;
	}

	protected override string valueToConvertKey(Library_SpriteStudio.AnimationData.Fix.MeshAlies value) {
		string	result;
		result	= string.Empty;
		// Each of the four sections writes every element followed by ':', and the sections are
		// then joined with an extra ':' between them.
		foreach(Vector3 position in value.Coordinate) {
			result	+= (position.x.ToString() + ":"
				+	position.y.ToString() + ":"
				+	position.z.ToString() + ":"
			);
		}

		string	resultTint;
		resultTint	= string.Empty;
		foreach(Color32 tint in value.ColorOverlay) {
			resultTint	+= (tint.a.ToString() + ":"
				+	tint.r.ToString() + ":"
				+	tint.g.ToString() + ":"
				+	tint.b.ToString() + ":"
			);
		}

		string	resultUV;
		resultUV	= string.Empty;
		foreach(Vector2 UV  in value.UV) {
			resultUV	+= (UV.x.ToString() + ":"
				+	UV.y.ToString() + ":"
			);
		}

		string	resultUV2;
		resultUV2	= string.Empty;
		foreach(Vector2 UV  in value.UV2) {
			resultUV2	+= (UV.x.ToString() + ":"
				+	UV.y.ToString() + ":"
			);
		}

		return(result
			+ ":"
			+ resultTint
			+ ":"
			+ resultUV
			+ ":"
			+ resultUV2
		);
	}
}
#endregion
#endregion

/* Deserialize */
#region ValueLengthPair
[System.Serializable]
public abstract class ValueLengthPair<ValueType> {
	/// <summary>
	/// The element repeated by this run; length counts its repetitions and starts at 0 until
	/// convertFromValueArray increments it.
	/// </summary>
	public ValueType	value;
	public int		length;

	/// <summary>
	/// Decides whether the next element continues the current run; each subclass defines equality
	/// for its value type.
	/// </summary>
	public abstract bool isMatch(ValueType value);

	static public ValueLengthPair<ValueType> searchFromArrayIndex(ValueLengthPair<ValueType>[] valueLengthPairArray, int index) {
		// Example: run lengths [3, 2] and index 4: the sum is 3 after the first run (4 is not
		// below it), then 5 after the second, so the second run is returned. Indexes at or past
		// the total length give null.
		int		lengthAccumulate	= 0;
		foreach(ValueLengthPair<ValueType> valueLengthPair in valueLengthPairArray) {
			lengthAccumulate	+= valueLengthPair.length;
			if(index < lengthAccumulate) {
				return(valueLengthPair);
			}
		}
		return(null);
	}

	static public ValueType[] revertToValueArray<Subclass>(Subclass[] subclassArray) where Subclass : ValueLengthPair<ValueType>, new() {
		List<ValueType>	valueArray	= new List<ValueType>();
		// Each run adds its value length times, so the output length is the sum of all run
		// lengths.
		foreach(Subclass subclassInstance in subclassArray) {
			int		indexJ;
			for(indexJ=0; indexJ<subclassInstance.length; ++indexJ) {
				valueArray.Add(subclassInstance.value);
			}
		}
		return(valueArray.ToArray());
	}

	static public Subclass[] convertFromValueArray<Subclass>(ValueType[] valueArray) where Subclass : ValueLengthPair<ValueType>, new() {
		Subclass				instance		= null;
		List<Subclass>	subclassArrayWork	= new List<Subclass>();
		if(valueArray != null) {
			foreach(ValueType value in valueArray) {
				// Only the current run is compared, so equal values that are not adjacent start
				// separate runs: [a, a, b, a] becomes (a,2), (b,1), (a,1).
				if((instance == null) || (instance.isMatch(value) == false)) {
					instance		= new Subclass();
					instance.value	= value;
					subclassArrayWork.Add(instance);
				}
				// Runs on for both a new pair and a continued one, so a new pair ends this step
				// with length 1.
				instance.length	+= 1;
			}
		}
		Subclass[]	subclassArray	= subclassArrayWork.ToArray();
		return(subclassArray);
	}
}
#endregion

#region Animation.Fix.MeshAlies
// Vector3.
[System.Serializable]
public class Vector3ValueLengthPair : ValueLengthPair<Vector3> {
	public Vector3ValueLengthPair() {
		return;
	}

	public override bool isMatch(Vector3 value) {
		// Components are compared with exact float equality, so values differing by any rounding
		// amount start a new run.
		return((this.value.x == value.x)
			&&	(this.value.y == value.y)
			&&	(this.value.z == value.z)
		);
	}
}

// Vector2.
[System.Serializable]
public class Vector2ValueLengthPair : ValueLengthPair<Vector2> {
	public Vector2ValueLengthPair() {
		return;
	}

	public override bool isMatch(Vector2 value) {
		return((this.value.x == value.x)
			&&	(this.value.y == value.y)
		);
	}
}
#endregion

#region KeyframeValueBools
[System.Serializable]
public class KeyFrameValueBoolsValueLengthPair : ValueLengthPair<Library_SpriteStudio.KeyFrame.ValueBools> {
	public KeyFrameValueBoolsValueLengthPair() {
		return;
	}

	public override bool isMatch(Library_SpriteStudio.KeyFrame.ValueBools value) {
		// Runs are merged on Flag alone; any other data in the value is taken from the first
		// element of the run.
		return(this.value.Flag == value.Flag);
	}
}
#endregion

#region KeyFrameValueFloat
[System.Serializable]
public class FloatValueBoolsValueLengthPair : ValueLengthPair<float> {
	public FloatValueBoolsValueLengthPair() {
		return;
	}

	public override bool isMatch(float value) {
		// Exact equality, so NaN never matches itself and each NaN element starts its own run.
		return(this.value == value);
	}
}
#endregion

#region KeyFrame.Int
[System.Serializable]
public class IntegerValueBoolsValueLengthPair : ValueLengthPair<int> {
	public IntegerValueBoolsValueLengthPair() {
		return;
	}

	public override bool isMatch(int value) {
		return(this.value == value);
	}
}
#endregion

#region Animation.KeyFrame.ColorValue
// UnityEngine.Color.
[System.Serializable]
public class ColorValueLengthPair : ValueLengthPair<Color> {
	public ColorValueLengthPair() {
		return;
	}

	public override bool isMatch(Color value) {
		// All four channels must be exactly equal for the element to extend the run.
		return((this.value.a == value.a)
			&&	(this.value.r == value.r)
			&&	(this.value.g == value.g)
			&&	(this.value.b == value.b)
		);
	}
}
#endregion
